/*
 * Shows a pop-up form for picking a from/to date range, with one calendar and one date box for
 * each end, placed just below a calling control. Start loads the initial dates, sets up the
 * calendars and shows the form non-modally. Date-box edits and calendar clicks keep _datef and
 * _datet in step with the visible values and turn the confirm button on or off. Confirm checks
 * that the range is in order, closes the form and raises InputResult with both dates. Cancel, or
 * the form losing focus, closes it without that event.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

using GalviRen;
using GalviRen.Common;
using GalviRen.Controls;

namespace GalviRen
{
    /// <summary>チェックフォーム用のカレンダフォーム</summary>
    public class CFCalendar2 : System.Windows.Forms.Form
    {

        #region "define"

        /// <summary>
        /// Designer container; Dispose releases it together with the form.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private GalviRen.Controls.UStatus uStatus;
        private GalviRen.Controls.UCalendar uCalendarF;
        private GalviRen.Controls.UCalendar uCalendarT;
        private GalviRen.Controls.UDate inputDateF;
        private GalviRen.Controls.UDate inputDateT;
        private Label label1;
        private GalviRen.Controls.UButton buttonEnd;
        private Label label2;
        private GalviRen.Controls.UButton buttonUpdate;

        /// <summary>入力結果の呼出しイベント</summary>
        public delegate void InputResultEventHandler(object sender, InputResultEventArgs e);

        // ローカル変数
        private Uc _uc = new Uc();
        private int _x = 0;
        private int _y = 0;
        private System.Windows.Forms.Form _form;
        private System.Windows.Forms.Control _control;
        /// <summary>
        /// Dates are yyyyMMdd integers, so comparing the numbers gives their order in time. These
        /// fields, not the input boxes, supply the text sent by buttonUpdate_Click.
        /// </summary>
        private int _datef = 0;
        private int _datet = 0;
        /// <summary>
        /// While true, losing focus does not close the form. This lets an error message box take
        /// focus without dismissing the picker.
        /// </summary>
        private bool _stopDeactive = false;

        #endregion

        public CFCalendar2()
        {
            //
            // Windows フォーム デザイナ サポートに必要です。
            //
            InitializeComponent();
        }

        #region "イベント"

        /// <summary>
        /// Backing delegate for InputResult, which buttonUpdate_Click checks for null directly
        /// before building its arguments.
        /// </summary>
        private InputResultEventHandler ae;

        [global::System.ComponentModel.Category("Users")]
        [global::System.ComponentModel.Description("入力結果を通知します。")]
        public event InputResultEventHandler InputResult
        {
            // Synchronized makes add and remove lock on this form instance, so concurrent
            // subscribers cannot lose each other's handlers.
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                ae += value;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                ae -= value;
            }
        }
        /// <summary>
        /// Raises InputResult with this form as sender if anyone has subscribed.
        /// </summary>
        protected virtual void OnInputResult(InputResultEventArgs e)
        {
            if (ae != null)
            {
                ae(this, e);
            }
        }

        #endregion

        #region "メソッド"

        /// <summary>開始</summary>
        public System.Windows.Forms.DialogResult Start(System.Windows.Forms.Form objForm, Control control, int x, int y, string caption, string inputCaption, ref int datef, ref int datet)
        {
            DialogResult result = DialogResult.None;

            try
            {
                _x = x;
                _y = y;
                _form = objForm;
                _control = control;
                _datef = datef;
                _datet = datet;

                // The form-wide Uc helper is set up before the calendars are configured. Each
                // calendar then highlights its starting date.
                _uc.Initialize(this);
                _uc.Setup(this, true);
                uCalendarF.SetupLayout();
                uCalendarF.SetupMonthDay();
                uCalendarF.SetHoliday(_datef, true);
                uCalendarT.SetupLayout();
                uCalendarT.SetupMonthDay();
                uCalendarT.SetHoliday(_datet, true);
                inputDateF.Value = datef;
                inputDateT.Value = datet;
                inputDateF.Caption = inputCaption;
                inputDateF.Gaidance = inputCaption + "を入力して下さい。";
                inputDateT.Gaidance = inputCaption + "を入力して下さい。";
                inputDateF.AliasName = inputCaption;
                inputDateT.AliasName = inputCaption;
                Text = caption;
                // Show(owner) is non-modal and returns at once. The caller gets the final choice
                // through InputResult, not from this return value.
                this.Show(objForm);

                // Two message-pump passes let Load and the first paint run before DialogResult is
                // read. That value is usually still None here.
                Application.DoEvents();
                Application.DoEvents();

                // ダイアログを返す
                result = DialogResult;
            }
            catch (Exception e)
            {
                // Any setup failure is logged and reported as Abort.
                Bf.Errorlog(e);
                result = DialogResult.Abort;
            }

            return result;
        }

        #endregion

        #region "フォーム イベント"

        /// <summary>
        /// Places the form under the calling control and keeps it inside the primary screen.
        /// </summary>
        private void CFCalendar2_Load(object sender, EventArgs e)
        {
            try
            {
                // 呼出し元フォームからアイコン抽出
                Bf.LoadIcon(this);

                // 呼出し元コントロール位置
                Point location;
                location = new Point(0, 0);
                location = _control.PointToScreen(location);

                // Moves the point from the control's top-left corner to its bottom edge.
                location.Y += _control.Height;

                // 表示ウィンドウの位置
                if (location.X < 0)
                {
                    location.X = 0;
                }
                else if (location.X + this.Width > Screen.PrimaryScreen.Bounds.Width)
                {
                    location.X = Screen.PrimaryScreen.Bounds.Width - this.Width;
                }

                // 表示ウィンドウの位置
                if (location.Y < 0)
                {
                    location.Y = 0;
                }
                else if (location.Y + this.Height > Screen.PrimaryScreen.Bounds.Height)
                {
                    // For example, a 768-pixel-high screen, a point at Y 728 and a form 350 high
                    // give 1078 > 768, so Y becomes 418 and the form sits flush with the bottom.
                    location.Y = Screen.PrimaryScreen.Bounds.Height - this.Height;
                }

                this.Location = new Point(location.X, location.Y);
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex);
            }
        }

        /// <summary>
        /// Clicking outside the form cancels and closes it, unless _stopDeactive is set.
        /// </summary>
        private void CFCalendar2_Deactivate(object sender, EventArgs e)
        {
            try
            {
                if (_stopDeactive == true)
                {
                    return;
                }

                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex);
            }
        }

        /// <summary>
        /// Confirms the range.
        /// </summary>
        private void buttonUpdate_Click(object sender, EventArgs e)
        {
            try
            {
                // Both values are yyyyMMdd integers, so a larger number means a later day.
                if (inputDateF.Value > inputDateT.Value)
                {
                    // Set before the message box opens, because that box takes focus and would
                    // otherwise trigger the closing Deactivate handler. A later valid input clears
                    // it.
                    _stopDeactive = true;
                    UForm.MessageError(this, (System.Windows.Forms.Control)inputDateF, "選択した日付の大小関係(いつから～いつまで)に誤りがあります。");
                    return;
                }

                // The form closes before subscribers are notified. They read the dates from the
                // event, not from the form's controls.
                DialogResult = DialogResult.OK;
                Close();

                // 呼出し先フォームでの情報は InputResult(msg)で取得する。
                if (ae != null)
                {
                    // Payload is the from-date and to-date joined by a tab.
                    string value = _datef + "\t" + _datet;
                    InputResultEventArgs p = new InputResultEventArgs(true, "", value, "CFCalendar2", true);
                    OnInputResult(p);
                }
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex);
            }

        }

        /// <summary>
        /// The designer also sets this button as the form's CancelButton, so pressing Esc comes
        /// here too.
        /// </summary>
        private void buttonEnd_Click(object sender, EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex);
            }
        }
        #endregion

        #region "inputDate"

        /// <summary>
        /// Shared handler for both date boxes. It copies an accepted value into the matching field
        /// and calendar, then revalidates the form.
        /// </summary>
        private void InputComplete(object sender, InputResultEventArgs e)
        {
            bool result = e.Result;

            try
            {
                // A rejected entry leaves the fields, the calendars and the button state as they
                // were.
                if (e.Result == false)
                {
                    return;
                }

                if (sender is UDate)
                {
                    UDate inputmask = (UDate)sender;
                    // The control name decides which end of the range the value updates.
                    if (inputmask.Name == "inputDateF")
                    {
                        _datef = inputDateF.Value;
                        uCalendarF.SetHoliday(_datef, true);
                    }
                    if (inputmask.Name == "inputDateT")
                    {
                        _datet = inputDateT.Value;
                        uCalendarT.SetHoliday(_datet, true);
                    }
                    // A valid entry ends the suppression set after a range error, so losing focus
                    // closes the form again.
                    _stopDeactive = false;
                }

                // チェックフォームでのチェック処理(項目にエラー文字を設定する)
                uStatus.SetText("");
                if (result == true)
                {
                    // Runs the shared check over every input. Any failure shows a status message
                    // and keeps Confirm disabled.
                    if (_uc.Check(this, false) == false)
                    {
                        uStatus.SetText("入力内容に誤りがあります。");
                        result = false;
                    }
                }

                buttonUpdate.Enabled = result;

                // The status bar is refreshed only when the date box reports the entry as
                // complete.
                if (e.Complete == true)
                {
                    uStatus.DisplayStatus();
                }
            }
            catch (Exception ex)
            {
                UForm.MessageError(this, ex);
            }
        }

        #endregion

        #region "uCalendar"

        /// <summary>
        /// Shared by both calendars. It redraws the month grid for the year and month asked for
        /// when the user scrolls.
        /// </summary>
        private void RequestCalendar(object sender, RequestCalendarEventArgs e)
        {
            try
            {
                UCalendar inputmask = (UCalendar)sender;

                inputmask.SetupMonthDay((short)e.StartYear, (short)e.StartMonth);
            }
            catch (Exception ex)
            {
                UForm.MessageError(this, ex);
            }
        }

        /// <summary>
        /// Copies a clicked calendar day into the matching date box and field. This path turns
        /// Confirm on without running the Uc check.
        /// </summary>
        private void uCalendar_InputResult(object sender, InputResultEventArgs e)
        {
            try
            {
                UCalendar inputmask = (UCalendar)sender;
                UCalendar.StructDay day = (UCalendar.StructDay)e.Value;

                if (inputmask.Name == "uCalendarF")
                {
                    // Builds the number from a four-digit year, a two-digit month and a two-digit
                    // day. A single-digit month or day is zero-padded, so the digits always read
                    // as yyyyMMdd.
                    inputDateF.Value = _datef = Bf.ToInt32(day.Year.ToString("0000") + day.Month.ToString("00") + day.Day.ToString("00"));
                }
                if (inputmask.Name == "uCalendarT")
                {
                    inputDateT.Value = _datet = Bf.ToInt32(day.Year.ToString("0000") + day.Month.ToString("00") + day.Day.ToString("00"));
                }

                // Confirm is enabled only when both boxes hold a nonzero value.
                if (inputDateF.Value != 0 && inputDateT.Value != 0)
                {
                    buttonUpdate.Enabled = true;
                    _stopDeactive = false;
                }
                else
                {
                    buttonUpdate.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                UForm.MessageError(this, ex);
            }
        }

        #endregion

        #region "Component Designer generated code"

        /// <summary>
        /// 使用されているリソースに後処理を実行します。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed resources are released only on an explicit Dispose, not during finalization.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CFCalendar2));
            this.uStatus = new GalviRen.Controls.UStatus();
            this.uCalendarF = new GalviRen.Controls.UCalendar();
            this.uCalendarT = new GalviRen.Controls.UCalendar();
            this.inputDateF = new GalviRen.Controls.UDate();
            this.inputDateT = new GalviRen.Controls.UDate();
            this.label1 = new System.Windows.Forms.Label();
            this.buttonEnd = new GalviRen.Controls.UButton();
            this.label2 = new System.Windows.Forms.Label();
            this.buttonUpdate = new GalviRen.Controls.UButton();
            this.SuspendLayout();
            // 
            // uStatus
            // 
            this.uStatus.DisplayDateTime = false;
            this.uStatus.DisplayKeyStatus = false;
            this.uStatus.Location = new System.Drawing.Point(0, 304);
            this.uStatus.Name = "uStatus";
            this.uStatus.ShowItemToolTips = true;
            this.uStatus.Size = new System.Drawing.Size(597, 22);
            this.uStatus.TabIndex = 5;
            // 
            // uCalendarF
            // 
            this.uCalendarF.CalendarScroll = true;
            this.uCalendarF.CloseddayBackColor = System.Drawing.Color.Pink;
            this.uCalendarF.DayBackColor = System.Drawing.Color.White;
            this.uCalendarF.DayHeaderFont = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.uCalendarF.DayHeight = 32;
            this.uCalendarF.DayWidth = 38;
            this.uCalendarF.EverydayBackColor = System.Drawing.Color.White;
            this.uCalendarF.HolidayForeColor = System.Drawing.Color.Red;
            this.uCalendarF.Location = new System.Drawing.Point(8, 8);
            this.uCalendarF.MonthBackColor = System.Drawing.Color.DodgerBlue;
            this.uCalendarF.MonthForeColor = System.Drawing.Color.White;
            this.uCalendarF.MonthHeaderFont = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.uCalendarF.MonthHeaderHeight = 28;
            this.uCalendarF.MonthHeaderYear = true;
            this.uCalendarF.Name = "uCalendarF";
            this.uCalendarF.RequestMode = GalviRen.Controls.UCalendar.Request.YearMonth;
            this.uCalendarF.SaturdayForeColor = System.Drawing.Color.Blue;
            this.uCalendarF.Size = new System.Drawing.Size(272, 216);
            this.uCalendarF.SpanBackColor = System.Drawing.Color.White;
            this.uCalendarF.SpanWidth = 8;
            this.uCalendarF.SundayForeColor = System.Drawing.Color.Red;
            this.uCalendarF.TabIndex = 6;
            this.uCalendarF.WeekBackColor = System.Drawing.Color.White;
            this.uCalendarF.WeekHeaderFont = null;
            this.uCalendarF.RequestCalendar += new GalviRen.Controls.UCalendar.RequestCalendarEventHandler(this.RequestCalendar);
            this.uCalendarF.InputResult += new GalviRen.Controls.UCalendar.InputResultEventHandler(this.uCalendar_InputResult);
            // 
            // uCalendarT
            // 
            this.uCalendarT.CalendarScroll = true;
            this.uCalendarT.CloseddayBackColor = System.Drawing.Color.Pink;
            this.uCalendarT.DayBackColor = System.Drawing.Color.White;
            this.uCalendarT.DayHeaderFont = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.uCalendarT.DayHeight = 32;
            this.uCalendarT.DayWidth = 38;
            this.uCalendarT.EverydayBackColor = System.Drawing.Color.White;
            this.uCalendarT.HolidayForeColor = System.Drawing.Color.Red;
            this.uCalendarT.Location = new System.Drawing.Point(320, 8);
            this.uCalendarT.MonthBackColor = System.Drawing.Color.DodgerBlue;
            this.uCalendarT.MonthForeColor = System.Drawing.Color.White;
            this.uCalendarT.MonthHeaderFont = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.uCalendarT.MonthHeaderHeight = 28;
            this.uCalendarT.MonthHeaderYear = true;
            this.uCalendarT.Name = "uCalendarT";
            this.uCalendarT.RequestMode = GalviRen.Controls.UCalendar.Request.YearMonth;
            this.uCalendarT.SaturdayForeColor = System.Drawing.Color.Blue;
            this.uCalendarT.Size = new System.Drawing.Size(276, 216);
            this.uCalendarT.SpanBackColor = System.Drawing.Color.White;
            this.uCalendarT.SpanWidth = 8;
            this.uCalendarT.SundayForeColor = System.Drawing.Color.Red;
            this.uCalendarT.TabIndex = 7;
            this.uCalendarT.WeekBackColor = System.Drawing.Color.White;
            this.uCalendarT.WeekHeaderFont = null;
            this.uCalendarT.RequestCalendar += new GalviRen.Controls.UCalendar.RequestCalendarEventHandler(this.RequestCalendar);
            this.uCalendarT.InputResult += new GalviRen.Controls.UCalendar.InputResultEventHandler(this.uCalendar_InputResult);
            // 
            // inputDateF
            // 
            this.inputDateF.ErrorNoInput = true;
            this.inputDateF.InputType = GalviRen.Controls.UDate.Type.SDate;
            this.inputDateF.Location = new System.Drawing.Point(4, 260);
            this.inputDateF.Name = "inputDateF";
            this.inputDateF.Size = new System.Drawing.Size(200, 28);
            this.inputDateF.TabIndex = 8;
            this.inputDateF.InputResult += new GalviRen.Controls.UDate.InputResultEventHandler(this.InputComplete);
            // 
            // inputDateT
            // 
            this.inputDateT.CaptionWidth = 0;
            this.inputDateT.ErrorNoInput = true;
            this.inputDateT.InputType = GalviRen.Controls.UDate.Type.SDate;
            this.inputDateT.Location = new System.Drawing.Point(244, 260);
            this.inputDateT.Name = "inputDateT";
            this.inputDateT.Size = new System.Drawing.Size(132, 28);
            this.inputDateT.TabIndex = 9;
            this.inputDateT.InputResult += new GalviRen.Controls.UDate.InputResultEventHandler(this.InputComplete);
            // 
            // label1
            // 
            this.label1.Image = ((System.Drawing.Image)(resources.GetObject("label1.Image")));
            this.label1.Location = new System.Drawing.Point(208, 260);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(32, 28);
            this.label1.TabIndex = 10;
            // 
            // buttonEnd
            // 
            this.buttonEnd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonEnd.BackColor = System.Drawing.Color.Navy;
            this.buttonEnd.ButtonColor = GalviRen.Controls.UButton.ButtonType.Pink;
            this.buttonEnd.ButtonStyle = GalviRen.Controls.UButton.ButtonStyles.Gradation;
            this.buttonEnd.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonEnd.ForeColor = System.Drawing.Color.White;
            this.buttonEnd.Gaidance = "このフォームを閉じます。内容は保存されません。";
            this.buttonEnd.Location = new System.Drawing.Point(491, 256);
            this.buttonEnd.Name = "buttonEnd";
            this.buttonEnd.Size = new System.Drawing.Size(96, 36);
            this.buttonEnd.TabIndex = 11;
            this.buttonEnd.TabStop = false;
            this.buttonEnd.Text = "終了(&E)";
            this.buttonEnd.UseVisualStyleBackColor = true;
            this.buttonEnd.Click += new System.EventHandler(this.buttonEnd_Click);
            // 
            // label2
            // 
            this.label2.Image = ((System.Drawing.Image)(resources.GetObject("label2.Image")));
            this.label2.Location = new System.Drawing.Point(280, 108);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(40, 36);
            this.label2.TabIndex = 12;
            // 
            // buttonUpdate
            // 
            this.buttonUpdate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonUpdate.ButtonColor = GalviRen.Controls.UButton.ButtonType.RoyalBlue;
            this.buttonUpdate.ButtonStyle = GalviRen.Controls.UButton.ButtonStyles.Gradation;
            this.buttonUpdate.Enabled = false;
            this.buttonUpdate.ForeColor = System.Drawing.Color.White;
            this.buttonUpdate.Gaidance = "指定された日時で確定します。";
            this.buttonUpdate.Location = new System.Drawing.Point(387, 256);
            this.buttonUpdate.Name = "buttonUpdate";
            this.buttonUpdate.Size = new System.Drawing.Size(96, 36);
            this.buttonUpdate.TabIndex = 13;
            this.buttonUpdate.Text = "確定";
            this.buttonUpdate.Click += new System.EventHandler(this.buttonUpdate_Click);
            // 
            // CFCalendar2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonEnd;
            this.ClientSize = new System.Drawing.Size(597, 326);
            this.Controls.Add(this.buttonUpdate);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.uCalendarF);
            this.Controls.Add(this.buttonEnd);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.inputDateT);
            this.Controls.Add(this.inputDateF);
            this.Controls.Add(this.uCalendarT);
            this.Controls.Add(this.uStatus);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "CFCalendar2";
            this.ShowInTaskbar = false;
            this.Deactivate += new System.EventHandler(this.CFCalendar2_Deactivate);
            this.Load += new System.EventHandler(this.CFCalendar2_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
