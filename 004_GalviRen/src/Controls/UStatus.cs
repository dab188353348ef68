/*
 * Builds a Windows Forms status strip that shows a message text, processing, online and error
 * indicators, lock-key states, an optional form-size readout and a date/time label, and can cover
 * its form with a dimmed snapshot while work runs. Message text goes through the SetText and
 * SetBaseText overloads; a 6-second timer uses _waitCount and _holdText so that a base message
 * stays up until the next tick before deferred text replaces it, and the same tick refreshes the
 * clock and raises TimerInterval. Lock-key states are polled on Application.Idle, and only labels
 * whose state changed are rewritten. DisplayStatus walks the form's control tree by reflection,
 * reading StatusMessage properties, and puts the joined messages into the error icon's tooltip.
 * FormLock adds a picture box and a focus-holding text box to the form, animated by timerLock, and
 * FormUnLock removes them, so the two are meant to be paired.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Reflection;

using GalviRen.Common;

namespace GalviRen.Controls
{
    /// <summary>
    /// 標準ステータスバーコントロールのクラス
    /// </summary>
    public class UStatus : StatusStrip
    {

        /// <summary>
        /// 処理ステータス
        /// </summary>
        public enum Status
        {
            /// <summary>
            /// SetText(string, int) maps the integers 0 to 3 onto these members, so their numeric
            /// values are part of that overload's contract.
            /// </summary>
            None = 0,
            Online = 1,
            Execute = 2,
            Error = 3,
        }

        /// <summary>
        /// P/Invoke into user32; FormLock passes flag 0, which asks the window to render itself,
        /// including its frame, into the given device context.
        /// </summary>
        [DllImport("user32", EntryPoint = "PrintWindow")]
        private static extern bool PrintWindow(IntPtr hwnd, IntPtr hdcBlt, uint nFlags);

        // ステータスバーの表示項目
        private ToolStripStatusLabel statusText;
        /// <summary>
        /// statusExecute, statusOnline and statusError start hidden and are shown or hidden by the
        /// status overloads, Reset and the timer.
        /// </summary>
        private ToolStripStatusLabel statusOnline;
        private ToolStripStatusLabel statusExecute;
        private ToolStripStatusLabel statusError;
        /// <summary>
        /// The four key labels are filled by Application_Idle; CapsLock, Num and Scroll become
        /// blank when off, while Insert always shows one of two texts.
        /// </summary>
        private ToolStripStatusLabel statusNum;
        private ToolStripStatusLabel statusInsert;
        private ToolStripStatusLabel statusScroll;
        private ToolStripStatusLabel statusCaps;
        private ToolStripStatusLabel statusXY;
        private ToolStripStatusLabel statusDateTime;

        /// <summary>
        /// These picture boxes load their images from the resources in InitializeComponent and lend
        /// them to the indicator labels; this class never adds them to a control collection.
        /// </summary>
        private PictureBox pictureExecute;
        private PictureBox pictureOnline;
        /// <summary>
        /// Fires every 6000 ms, as set in InitializeComponent; it drives the message hold and the
        /// clock.
        /// </summary>
        private System.Windows.Forms.Timer timer;
        private PictureBox pictureError;
        /// <summary>
        /// No Interval is set for it, so it keeps the Windows Forms default and repaints the lock
        /// animation while a lock is active.
        /// </summary>
        private System.Windows.Forms.Timer timerLock;
        private IContainer components = null;

        // 現状態を保持する
        private bool _prevInsert = false;
        /// <summary>
        /// These hold the last lock-key states seen, so Application_Idle can skip all work while
        /// nothing changes.
        /// </summary>
        private bool _prevCapsLock = false;
        private bool _prevNumLock = false;
        private bool _prevScroll = false;

        /// <summary>
        /// These hold the last values from Bf.SysDate and Bf.SysTimeHHMM; timer_Tick rebuilds the
        /// clock text only when a fresh value differs.
        /// </summary>
        private int _prevDate = 0;
        private int _prevTime = 0;

        /// <summary>
        /// Stays false until Application_Idle completes one pass, which forces that first pass to
        /// write all four key labels whatever their stored state.
        /// </summary>
        private bool _first = false;

        private bool _displayDateTime= true;
        /// <summary>
        /// 日付・時刻表示の有効無効を設定します。
        /// </summary>
        [Category("Users"), Description("日付・時刻表示の有効無効の制御を行います。"),
         DefaultValue(true)]
        public bool DisplayDateTime
        {
            // Setting this to false hides the label at once; setting it back to true does not show
            // the label again by itself.
            get { return _displayDateTime;  }
            set
            {
                _displayDateTime = value;
                // The null check covers setter calls made before the constructor has created the
                // label.
                if (_displayDateTime == false) {
                    if (statusDateTime != null) { statusDateTime.Visible = false; }
                }
            }
        }

        private bool _displayKeyStatus=true;
        /// <summary>
        /// キー状態表示の有効無効を設定します。
        /// </summary>
        [Category("Users"), Description("キー状態表示の有効無効の制御を行います。"),
         DefaultValue(true)]
        public bool DisplayKeyStatus
        {
            get { return _displayKeyStatus; }
            set
            {
                // As with DisplayDateTime, turning this off hides the four key labels but turning
                // it on does not show them again.
                _displayKeyStatus = value;
                if (_displayKeyStatus == false)
                {
                    if (statusNum != null) { statusNum.Visible = false; }
                    if (statusInsert != null) { statusInsert.Visible = false; }
                    if (statusScroll != null) { statusScroll.Visible = false; }
                    if (statusCaps != null){ statusCaps.Visible = false; }
                }
            }
        }

        private bool _xy = false;
        /// <summary>
        /// 座標軸表示の有効無効を設定します。
        /// </summary>
        [Category("Users"), Description("座標軸表示の有効無効の制御を行います。"),
         DefaultValue(false)]
        public bool XY
        {
            get { return _xy; }
            set
            {
                // When true, UStatus_Resize writes the form size into statusXY on each resize.
                _xy = value;
                if (_xy == false)
                {
                    if (statusDateTime != null) { statusXY.Visible = false; }
                }
            }
        }

        /// <summary>
        /// Raised from timer_Tick only on ticks where the date or minute value changes, not on
        /// every tick.
        /// </summary>
        public event System.EventHandler TimerInterval;

        protected virtual void OnTimerInterval(EventArgs e)
        {
            // Copying the delegate to a local first means a handler removed between the null check
            // and the call does not cause a null reference.
            EventHandler eh = TimerInterval;
            if (eh != null)
            {
                eh(this, e);
            }
        }

        // 処理ステータス表示制御フラグ
        private bool _locked = false;
        /// <summary>
        /// _holdText is the text to show when the current hold ends, and _waitCount is the number
        /// of timer ticks left in the hold; SetBaseText sets it to 1 and SetText(string, Status)
        /// clears it.
        /// </summary>
        private string _holdText = "";
        private int _waitCount = 0;

        // ステータスバーの中央のコントロール領域
        // 直近に設定した表示文字が全て表示された後・・・指定された時間後に切り替える


        //☆乗っ取りする処理開始
        private int lockAnimationCount = 0;

        /// <summary>
        /// lockScreen, lockPicture and lockTextBox are created by the first FormLock call and kept
        /// afterwards, so FormLock(false) can reuse them instead of capturing a new screenshot.
        /// </summary>
        private Bitmap lockScreen = null;
        private PictureBox lockPicture = null;
        private TextBox lockTextBox = null;
        //☆乗っ取りする処理終了

        public UStatus()
        {
            //スペシャルキー入力時の点滅を防止する
            this.DoubleBuffered = true;

            // デザイン時のコンポーネント作成
            InitializeComponent();
            // Under Global.Test the idle hook is not attached, so the key labels stay empty.
            if (!Global.Test)
            {
                Application.Idle += new EventHandler(Application_Idle);
            }

            // Layout is suspended while the ten labels are added and sized, and resumed once they
            // are all set up.
            this.SuspendLayout();

            // ファイル情報テキスト表示有効化
            statusText = new ToolStripStatusLabel();

            // 実行フラグの追加
            statusExecute = new ToolStripStatusLabel();

            // オンラインフラグの追加
            statusOnline = new ToolStripStatusLabel();

            // エラー情報の追加
            statusError = new ToolStripStatusLabel();

            // キー状態表示有効化
            statusNum = new ToolStripStatusLabel();
            // The labels are created after InitializeComponent because the indicator labels copy
            // the images of the picture boxes it creates.
            statusInsert = new ToolStripStatusLabel();
            statusScroll = new ToolStripStatusLabel();
            statusCaps = new ToolStripStatusLabel();

            // 座標表示有効化
            statusXY = new ToolStripStatusLabel();


            statusDateTime = new ToolStripStatusLabel();

            // Insertion order is display order; statusText comes first and springs, so it takes
            // whatever width the fixed-size labels leave.
            this.Items.AddRange(new ToolStripItem[] { 
                statusText,
                statusExecute,
                statusOnline,
                statusError,
                statusNum,
                statusInsert,
                statusScroll,
                statusCaps,
                statusXY,
                statusDateTime });


            this.statusText.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.statusText.Name = "statusText";
            this.statusText.Size = new System.Drawing.Size(321, 17);
            // Spring makes this label absorb the remaining strip width, so the 321-pixel size is
            // only a starting value.
            this.statusText.Spring = true;
            this.statusText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            // Execute, online and error show an image with text, and all three start hidden until
            // a status call reveals them.
            this.statusExecute.Image = pictureExecute.Image;
            this.statusExecute.Name = "statusExecute";
            this.statusExecute.Text = "  処理中 ";
            this.statusExecute.Size = new System.Drawing.Size(16, 17);
            this.statusExecute.Visible = false;

            this.statusOnline.Image = pictureOnline.Image;
            this.statusOnline.Name = "statusOnline";
            this.statusOnline.Text = "  通信中 ";
            this.statusOnline.Size = new System.Drawing.Size(16, 17);
            this.statusOnline.Visible = false;

            this.statusError.Image = pictureError.Image;
            this.statusError.Name = "statusError";
            this.statusError.Text = "   ";
            this.statusError.Size = new System.Drawing.Size(16, 17);
            this.statusError.Visible = false;
            // statusError shows only blanks as text; SetList puts the collected messages into its
            // tooltip, which AutoToolTip and ShowItemToolTips let appear on hover.
            this.statusError.AutoToolTip = true;

            this.statusNum.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.statusNum.Name = "statusNum";
            this.statusNum.Size = new System.Drawing.Size(28, 17);

            this.statusInsert.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.statusInsert.Name = "statusInsert";
            this.statusInsert.Size = new System.Drawing.Size(29, 17);

            this.statusScroll.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.statusScroll.Name = "statusScroll";
            this.statusScroll.Size = new System.Drawing.Size(34, 17);

            this.statusCaps.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.statusCaps.Name = "statusCaps";
            this.statusCaps.Size = new System.Drawing.Size(31, 17);

            this.statusXY.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.statusXY.Name = "statusXY";
            this.statusXY.Size = new System.Drawing.Size(40, 17);

            this.statusDateTime.Name = "statusDateTime";
            this.statusDateTime.Size = new System.Drawing.Size(95, 17);

            this.PerformLayout();
            this.ResumeLayout(false);


            // The stored values seed timer_Tick's change test, so the first tick only rewrites the
            // clock once a returned value differs.
            _prevDate = Bf.SysDate();
            _prevTime = Bf.SysTimeHHMM();
            if (_displayDateTime == true)
            {
                statusDateTime.Text = Bf.SetDate(20, _prevDate) + " " + Bf.SetTime(20, Bf.SysTime());
                statusDateTime.ToolTipText = Bf.SetDate(30, _prevDate);
            }
            if (_displayDateTime == false)
            {
                statusDateTime.Visible = false;
            }

            // Under Global.Test the timer is disabled, so neither the message hold nor the clock
            // ever advances.
            if (Global.Test)
            {
                timer.Enabled = false;
            }
        }

        /// <summary>
        /// Call this after the control has a non-zero size; the gradient bitmap takes the current
        /// Width and Height, and a zero size makes the Bitmap constructor throw, which is logged.
        /// </summary>
        public void Setup(bool gradation)
        {
            // アプリケーション開始時の設定
            try
            {
                // グラデーション塗りつぶし
                if (gradation)
                {
                    // The gradient is drawn once into a bitmap of the current size and used as the
                    // background image, so it is not redrawn when the strip is later resized.
                    Bitmap bfimg = new Bitmap(this.Width, this.Height);
                    Graphics g = Graphics.FromImage(bfimg);
                    LinearGradientBrush b = new LinearGradientBrush(g.VisibleClipBounds,
                                                        Color.LightGray,
                                                        Color.Snow,
                                                        LinearGradientMode.Vertical);
                    g.FillRectangle(b, g.VisibleClipBounds);
                    b.Dispose();
                    g.Dispose();

                    // A transparent BackColor lets the gradient background image show through
                    // instead of being covered by a solid fill.
                    this.BackColor = Color.Transparent;
                    this.ForeColor = Color.Blue;
                    this.BackgroundImage = bfimg;
                }
            }
            catch(Exception er)
            {
                Bf.Errorlog(er, "Setup(bool gradation)");
            }
        }

        /// <summary>
        /// Form overload, chosen when DisplayStatus passes FindForm(); any recursion into a child
        /// goes through the Control overload below, whose body is the same.
        /// </summary>
        private void CheckAll(Form objectControl, bool errorShow, ref string[] checkList)
        {
            // フォームエラーチェック呼び出し
            try
            {
                // Whatever was added to checkList before an exception stays there, because the
                // array is passed by ref and the catch only logs it.
                if (objectControl == null) { return; }

                string statusMessage = "";

                // 表示状態のチェック
                foreach (Control ctrl in objectControl.Controls)
                {
                    // Matching uses the short type name only, so a subclass with another name
                    // falls through to default and is inspected, while a listed type is skipped
                    // along with all of its children.
                    switch (ctrl.GetType().Name)
                    {
                        case "ULabel":
                        case "ULabelX":
                        case "ULabelList":
                        case "ULabels":
                        case "UButton":
                        case "UButtons":
                        case "UFunction":
                        case "UMenu":
                        case "USheet":
                        case "UStatus":
                        case "Label":
                        case "Button":
                        case "PictureBox":
                        case "SheetView":
                        case "FpSpread":
                        case "ComboBox":
                        case "CheckBox":
                        case "Text":
                        case "Edit":
                        case "RadioButton":
                        case "NumericUpDown":
                            // 処理無し
                            break;
                        default:
                            Type t = ctrl.GetType();
                            // A control that has a StatusMessage property ends the descent: its
                            // value is read, but its own children are not searched.
                            PropertyInfo p = t.GetProperty("StatusMessage");
                            if (p == null)
                            {
                                // チェックによるステータスバー表示の無し
                                // 子が居たら再帰チェックにいく
                                if (ctrl.HasChildren) { CheckAll(ctrl, errorShow, ref checkList); }
                            }
                            else
                            {
                                // チェックあり
                                statusMessage = (string)p.GetValue(ctrl, null);

                                // The array grows by one slot per non-empty message, in visit
                                // order. For example, a panel holding controls whose messages are
                                // "A", "" and "B" yields {"A","B"}.
                                if (statusMessage != "")
                                {
                                    // エラー情報表示が可能か確認する
                                    if (checkList == null)
                                    {
                                        Array.Resize(ref checkList, 1);
                                    }
                                    else
                                    {
                                        Array.Resize(ref checkList, checkList.Length + 1);
                                    }
                                    checkList[checkList.Length - 1] = statusMessage;

                                }
                            }

                            break;
                    }
                }
            }
            catch (Exception er)
            {
                Bf.Errorlog(er, "CheckAll(Form objectControl, bool errorShow, ref string[] checkList)");
                return;
            }

        }

        /// <summary>
        /// Control overload, used for DisplayStatus(Control) and for every recursive step; it
        /// follows the same skip list and StatusMessage rules as the Form overload.
        /// </summary>
        private void CheckAll(Control objectControl, bool errorShow, ref string[] checkList)
        {
            // コントロールエラーチェック呼び出し
            try
            {
                if (objectControl == null) { return; }

                string statusMessage = "";

                // 表示状態のチェック
                foreach (Control ctrl in objectControl.Controls)
                {
                    switch (ctrl.GetType().Name)
                    {
                        case "ULabel":
                        case "ULabelX":
                        case "ULabelList":
                        case "ULabels":
                        case "UButton":
                        case "UButtons":
                        case "UFunction":
                        case "UMenu":
                        case "USheet":
                        case "UStatus":
                        case "Label":
                        case "Button":
                        case "PictureBox":
                        case "SheetView":
                        case "FpSpread":
                        case "ComboBox":
                        case "CheckBox":
                        case "Text":
                        case "Edit":
                        case "RadioButton":
                        case "NumericUpDown":
                            // 処理無し
                            break;
                        default:
                            Type t = ctrl.GetType();
                            PropertyInfo p = t.GetProperty("StatusMessage");
                            if (p == null)
                            {
                                // チェックによるステータスバー表示の無し
                                // 子が居たら再帰チェックにいく
                                if (ctrl.HasChildren) { CheckAll(ctrl, errorShow, ref checkList); }
                            }
                            else
                            {
                                // チェックあり
                                statusMessage = (string)p.GetValue(ctrl, null);

                                if (statusMessage != "")
                                {
                                    // エラー情報表示が可能か確認する
                                    if (checkList == null)
                                    {
                                        Array.Resize(ref checkList, 1);
                                    }
                                    else
                                    {
                                        Array.Resize(ref checkList, checkList.Length + 1);
                                    }
                                    checkList[checkList.Length - 1] = statusMessage;

                                }
                            }

                            break;
                    }
                }
            }
            catch (Exception er)
            {
                Bf.Errorlog(er, "CheckAll(Control objectControl, bool errorShow, ref string[] checkList)");
                return;
            }

        }

        /// <summary>
        /// The error icon is hidden first, so if no control reports a message, including when the
        /// strip has no form yet, the icon ends up hidden.
        /// </summary>
        public void DisplayStatus()
        {
            try
            {
                statusError.Visible = false;

                // ステータスバーに表示できるエラー情報が存在するか？
                string[] checkList = null;
                // FindForm returns a Form, so this call binds to the Form overload of CheckAll.
                CheckAll(this.FindForm(), false, ref checkList);
                if (checkList == null) { return; }

                SetList(checkList);
            }
            catch (Exception er)
            {
                Bf.Errorlog(er, "DisplayStatus()");
            }
        }

        /// <summary>
        /// Same as DisplayStatus(), but limited to the given control's children; a null control
        /// returns before the error icon is touched.
        /// </summary>
        public void DisplayStatus(Control control)
        {
            try
            {
                if (control == null) { return; }

                statusError.Visible = false;

                // ステータスバーに表示できるエラー情報が存在するか？
                string[] checkList = null;
                CheckAll(control, false, ref checkList);
                if (checkList == null) { return; }
                SetList(checkList);
            }
            catch (Exception er)
            {
                Bf.Errorlog(er, "DisplayStatus(Control control)");
            }
        }

        /// <summary>
        /// Returns the strip to its idle look and clears any deferred text; _waitCount is left as
        /// it is, so a pending tick finds empty held text and shows "Ready" again.
        /// </summary>
        public void Reset()
        {
            // ステータスバー情報のリセット
            try
            {
                statusText.Text = "Ready";
                statusOnline.Visible = false;
                statusExecute.Visible = false;
                statusError.Visible = false;
                _holdText = "";
                // FormUnLock itself returns early when no lock is active; this check only avoids
                // the call.
                if (_locked)
                {
                    FormUnLock();
                }
            }
            catch (Exception er)
            {
                Bf.Errorlog(er, "Reset()");
            }
        }

        /// <summary>
        /// Joins the non-empty entries with CRLF, so {"A","","B"} becomes "A\r\nB"; the error icon
        /// is shown only when that joined text is not empty.
        /// </summary>
        private void SetList(string[] checkList)
        {
            try
            {
                statusError.Visible = false;
                if (checkList == null) { return; }

                string lst = ""; 
                string cr = "";
                for (int loop = 0; loop < checkList.Length; loop++)
                {
                    if (checkList[loop] != "")
                    {
                        lst = lst + cr + checkList[loop];
                        cr = "\r\n";
                    }
                }
                if (lst != "")
                {
                    // ShowItemToolTips must be on for the multi-line tooltip to appear when the
                    // pointer rests on the error icon.
                    ShowItemToolTips = true;
                    statusError.Visible = true;
                    statusError.ToolTipText = lst;
                }
            }
            catch (Exception er)
            {
                Bf.Errorlog(er, "SetList(string[] checkList)");
            }
        }

        /// <summary>
        /// Shows the text at once, or "Ready" for an empty string, and starts a one-tick hold;
        /// SetText(string) calls during the hold are stored and shown at the next timer tick
        /// instead of immediately.
        /// </summary>
        public void SetBaseText(string textData)
        {
            try
            {
                if (textData != "")
                    statusText.Text = textData;
                else
                    statusText.Text = "Ready";

                statusText.Visible = true;

                // If nothing replaces _holdText before the tick, timer_Tick passes this same text
                // back through SetText(string), which also replaces CRLF with spaces.
                _holdText = textData;
                _waitCount = 1;
            }
            catch(Exception er)
            {
                Bf.Errorlog(er, "SetBaseText(string textData)");
            }
        }


        /// <summary>
        /// Maps 0 to 3 onto the Status-based SetBaseText, so these calls start a hold; any other
        /// integer does nothing.
        /// </summary>
        public void SetText(string textData, int status)
        {
            try
            {
                switch (status)
                {
                    case 0:
                        SetBaseText(textData, Status.None);
                        break;
                    case 1:
                        SetBaseText(textData, Status.Online);
                        break;
                    case 2:
                        SetBaseText(textData, Status.Execute);
                        break;
                    case 3:
                        SetBaseText(textData, Status.Error);
                        break;
                }
            }
            catch (Exception er)
            {
                Bf.Errorlog(er, "SetText(string textData, int status)");
                return;
            }
        }

        /// <summary>
        /// Matching ignores case through ToUpper. These calls go to SetText(string, Status), which
        /// cancels any hold instead of starting one, unlike the integer overload; unknown names are
        /// ignored, and a null status throws inside the try and is logged.
        /// </summary>
        public void SetText(string textData, string status)
        {
            // SetStatus文字列型変換用
            try
            {
                switch (status.ToUpper())
                {
                    case "NONE":
                        SetText(textData, Status.None);
                        break;
                    case "ONLINE":
                        SetText(textData, Status.Online);
                        break;
                    case "EXECUTE":
                        SetText(textData, Status.Execute);
                        break;
                    case "ERROR":
                        SetText(textData, Status.Error);
                        break;
                }
            }
            catch (Exception er)
            {
                Bf.Errorlog(er, "SetText(string textData, string status)");
            }
        }

        /// <summary>
        /// Shows single-line text, with CRLF replaced by spaces, sets the indicators for the
        /// status, then starts the same one-tick hold as SetBaseText(string).
        /// </summary>
        public void SetBaseText(string textData, Status status)
        {
            try
            {
                if (textData != "")
                    statusText.Text = textData.Replace("\r\n", " ");
                else
                    statusText.Text = "Ready";

                if (status == Status.Online)
                {
                    statusOnline.Visible = true;
                    statusExecute.Visible = false;
                }
                if (status == Status.Execute)
                {
                    statusOnline.Visible = false;
                    statusExecute.Visible = true;
                }
                // Error shows the error icon but leaves its tooltip as it is, and None does not
                // hide the error icon.
                if (status == Status.Error)
                {
                    statusOnline.Visible = false;
                    statusExecute.Visible = false;
                    statusError.Visible = true;
                }
                if (status == Status.None)
                {
                    statusOnline.Visible = false;
                    statusExecute.Visible = false;
                }

                // Pumping the message queue lets the label and icons repaint before a long
                // synchronous task that follows this call blocks the UI thread.
                Application.DoEvents(); Application.DoEvents();

                _holdText = textData;
                _waitCount = 1;
            }
            catch (Exception er)
            {
                Bf.Errorlog(er, "SetBaseText(string textData, Status status)");
            }
        }

        /// <summary>
        /// Shows the text immediately without replacing CRLF and sets _waitCount to 0, which ends
        /// any hold; a _holdText stored earlier is then not shown by the timer.
        /// </summary>
        public void SetText(string textData, Status status)
        {
            try
            {
                if (textData != "")
                    statusText.Text = textData;
                else
                    statusText.Text = "Ready";
                statusText.Visible = true;
                if (status == Status.Online)
                {
                    statusOnline.Visible = true;
                    statusExecute.Visible = false;
                }
                if (status == Status.Execute)
                {
                    statusOnline.Visible = false;
                    statusExecute.Visible = true;
                }
                if (status == Status.Error)
                {
                    statusOnline.Visible = false;
                    statusExecute.Visible = false;
                    statusError.Visible = true;
                }
                if (status == Status.None)
                {
                    statusOnline.Visible = false;
                    statusExecute.Visible = false;
                }
                // The queue is pumped here for the same reason as in SetBaseText, so the new
                // status is painted before the caller continues.
                Application.DoEvents(); Application.DoEvents();
                _waitCount = 0;
            }
            catch (Exception er)
            {
                Bf.Errorlog(er, "UStatus.SetText(string textData, Status status)");
                return;
            }
        }

        /// <summary>
        /// While a hold is active, the text only replaces _holdText, so of several calls during one
        /// hold just the last is shown at the next tick.
        /// </summary>
        public void SetText(string textData)
        {
            try
            {
                // A deferred string replaces any held text, and timer_Tick will show it later with
                // CRLF replaced by spaces.
                if (_waitCount != 0) { _holdText = textData; return; }

                if (textData != "")
                    statusText.Text = textData.Replace("\r\n", " ");

                else
                    statusText.Text = "Ready";

                _waitCount = 0;
            }
            catch (Exception er)
            {
                Bf.Errorlog(er, "UStatus.SetText(string textData)");
            }
        }

        /// <summary>
        /// Runs whenever the UI thread goes idle. For example, pressing CapsLock flips only
        /// _prevCapsLock, so only statusCaps is rewritten and the other three labels are left
        /// alone.
        /// </summary>
        private void Application_Idle(object sender, EventArgs e)
        {
            // スペシャルキーの入力状態を監視
            try
            {
                // 現状態と一致していれば処理スルー
                if (_prevInsert == Control.IsKeyLocked(Keys.Insert) &&
                    _prevCapsLock == Control.IsKeyLocked(Keys.Capital) &&
                    _prevNumLock == Control.IsKeyLocked(Keys.NumLock) &&
                    _prevScroll == Control.IsKeyLocked(Keys.Scroll) && _first)
                { return; }

                // In each block the current key state is written both to its _prev field and to
                // state, so the label text and the stored state change together.
                bool state;

                // CapsLock
                if (! _first || _prevCapsLock != Control.IsKeyLocked(Keys.Capital))
                {
                    _prevCapsLock = state = Control.IsKeyLocked(Keys.Capital);
                    if (state)
                    {
                        statusCaps.Text = " CapsLock";
                    }
                    else
                    {
                        statusCaps.Text = "";
                    }
                }

                // NumLock
                if (!_first || _prevNumLock != Control.IsKeyLocked(Keys.NumLock))
                {
                    _prevNumLock = state = Control.IsKeyLocked(Keys.NumLock);
                    if (state)
                    {
                        statusNum.Text = " Num";
                    }
                    else
                    {
                        statusNum.Text = "";
                    }
                }

                // Scroll
                if (!_first || _prevScroll != Control.IsKeyLocked(Keys.Scroll))
                {
                    _prevScroll = state = Control.IsKeyLocked(Keys.Scroll);
                    if (state)
                    {
                        statusScroll.Text = " Scroll";
                    }
                    else
                    {
                        statusScroll.Text = "";
                    }
                }

                // Insert
                if (!_first || _prevInsert != Control.IsKeyLocked(Keys.Insert))
                {
                    _prevInsert = state = Control.IsKeyLocked(Keys.Insert);
                    if (state)
                    {
                        statusInsert.Text = " 挿入";
                    }
                    else
                    {
                        statusInsert.Text = " 上書";
                    }
                }

                // Setting this only after all four blocks succeed means an exception part-way
                // through makes the next idle pass write every label again.
                _first = true;
            }
            catch (NotSupportedException) { Application.Idle -= Application_Idle; }    // キー状態が取れない (Mono)
            catch (Exception er)
            {
                Bf.Errorlog(er, "Application_Idle(object sender, EventArgs e)");
            }
        }




        /// <summary>
        /// The hold countdown runs first, then the clock update. The earliest return leaves a
        /// SetBaseText hold visible for anywhere up to one interval of 6000 ms, depending on when
        /// the next tick falls.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            try
            {
                if (_waitCount != 0)
                {
                    // On the last hold tick, held text is shown through SetText(string), which now
                    // applies immediately because _waitCount was just cleared; empty held text
                    // resets the whole strip to "Ready" with all indicators hidden.
                    if (_waitCount == 1)
                    {
                        _waitCount = 0;
                        if (_holdText != "")
                        {
                            SetText(_holdText);
                            _holdText = "";
                        }
                        else
                        {
                            statusText.Text = "Ready";
                            statusOnline.Visible = false;
                            statusExecute.Visible = false;
                            statusError.Visible = false;
                            _holdText = "";
                        }
                    }
                    else
                    {
                        // Only values above 1 reach this branch, counting down one tick at a time
                        // until the branch above ends the hold.
                        _waitCount--;
                    }
                }

                // The tooltip is refreshed as soon as the date value differs from the stored one,
                // before the stored value is updated below.
                if (_prevDate != Bf.SysDate())
                {
                    statusDateTime.ToolTipText = Bf.SetDate(30, Bf.SysDate());
                }

                // Ticks where neither value changed end here, so the label rebuild and
                // TimerInterval happen only when one of them changes.
                if (_prevDate == Bf.SysDate() && _prevTime == Bf.SysTimeHHMM()) { return; }


                _prevDate = Bf.SysDate();
                _prevTime = Bf.SysTimeHHMM();
                if (_displayDateTime == true)
                {
                    // 分より細かい時間は表示しない点を勘案し
                    statusDateTime.Text = Bf.SetDate(20, _prevDate) + " " + Bf.SetTime(20, Bf.SysTime());
                }
                else
                {
                    // DisplayDateTime can be turned off after construction, so the label is hidden
                    // again on each change tick while it is off.
                    statusDateTime.Visible = false;
                }
                if (TimerInterval != null) { OnTimerInterval(e); }

            }
            catch
            {
                // Any exception during a tick is discarded, and the next tick simply tries again.
                ;
            }
        }

        /// <summary>
        /// Shows the containing form's outer width and height, not the strip's own size; an
        /// exception, such as no form yet, is ignored.
        /// </summary>
        private void UStatus_Resize(object sender, EventArgs e)
        {
            try
            {
                if (_xy)
                    statusXY.Text = "X:" + this.FindForm().Width + " Y:" + this.FindForm().Height;
            }
            catch
            {
            }
        }






        //☆乗っ取りする処理開始
        /// <summary>
        /// フォームをロックします。
        /// </summary>
        public void FormLock(bool newScreenImage)
        {
            // Each path sets _locked, which FormUnLock and Reset check before undoing the lock;
            // exceptions are logged and then rethrown to the caller.
            try
            {
                //新規スクリーンショットを作る必要がない場合
                if (!newScreenImage && lockPicture != null)
                {
                    // Reuse path: the snapshot and controls from an earlier lock are shown again,
                    // so the picture shows the form as it looked when it was last captured.
                    lockPicture.Cursor = Cursors.WaitCursor;
                    lockPicture.BackgroundImage = lockScreen;
                    lockPicture.Visible = true;
                    lockTextBox.Visible = true;

                    this.FindForm().Controls.Add(lockPicture);
                    this.FindForm().Controls.Add(lockTextBox);
                    lockPicture.BringToFront();

                    lockTextBox.Focus();
                    // Starting timerLock makes the picture box repaint repeatedly, which animates
                    // the spinning dots drawn in pctbox_Paint.
                    timerLock.Start();

                    _locked = true;

                    return;
                }

                //GDIかDirectXを使ってスクリーンショットを撮る場合、
                //過去に描画された一部も一緒に撮られていまいます。
                //さらに、スクリーンショットを撮る前に、
                //ウィンドウをalphaブレンドで描画するフォームと
                //カオス結晶を単純に置き換えるコードを追加して、
                //バグっているように見える問題も解決できます。
                //よって、PrintWindow API関数を使ってフォームの
                //最新のスクリーンショットを撮ります。
                Bitmap bmp = new Bitmap(this.FindForm().Width, this.FindForm().Height);
                Graphics g = Graphics.FromImage(bmp);
                // When Bf.GetOs() returns 4 or more the screen area under the form is copied;
                // otherwise the window renders itself through PrintWindow into the bitmap's device
                // context.
                if (Bf.GetOs() >= 4) g.CopyFromScreen(this.FindForm().Location, Point.Empty, bmp.Size);    // user32 がない (Mono)
                else { IntPtr hdc = g.GetHdc(); PrintWindow(this.FindForm().Handle, hdc, 0); g.ReleaseHdc(hdc); }
                g.Dispose();

                //フォームのクライアント領域が画面の絶対座標で矩形Rcに収められるようにする。
                Rectangle r = this.FindForm().Bounds;
                // r is the whole window at origin 0,0. r2 is the client area inside it, assuming
                // equal side borders, with the caption on top. For example, a 816x639 window with
                // an 800x600 client area and a 23-pixel caption gives r2 = (8, 31, 800, 600).
                r.X = r.Y = 0;
                Rectangle r1 = this.FindForm().ClientRectangle;
                Rectangle r2 = new Rectangle((r.Width - r1.Width) / 2, (r.Height - r1.Height - SystemInformation.CaptionHeight) / 2 + SystemInformation.CaptionHeight,
                                            r1.Width, r1.Height);

                //フォームのクライアント領域のスクリーンショットが、
                //写ビットマップ aに格納される
                int height = this.FindForm().ClientSize.Height - this.Height;
                // The snapshot is as tall as the client area minus the status strip's height, so
                // the bottom strip of that height is left uncovered and drawing past the bitmap's
                // edge is clipped.
                lockScreen = new Bitmap(this.FindForm().ClientSize.Width, height);
                g = Graphics.FromImage(lockScreen);
                g.DrawImage(bmp, this.FindForm().ClientRectangle, r2, GraphicsUnit.Pixel);
                g.Dispose();
                bmp.Dispose();

                //仮のテキストボックスを生成し、フォームに追加し、
                //分離したユーザインタフェースをロックすることが終了した
                //後で簡単に削除する。
                lockTextBox = new TextBox();
                lockTextBox.Location = new System.Drawing.Point(0, 0);
                lockTextBox.Name = "LockTextBox";
                lockTextBox.Size = new System.Drawing.Size(10, 18);
                lockTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox_KeyDown);
                lockTextBox.Leave += new System.EventHandler(this.textBox_Leave);
                this.FindForm().Controls.Add(lockTextBox);

                //ドローイング・オペレーションのスクリーンショットを、
                //フォーム（フォームのツールバー/メニューバーの高さを除く）
                //と同じ大きさのピクチャボックスにフォームに追加し、
                //ユーザインタフェースをロックします。
                lockPicture = new PictureBox();                
                // The Paint handler draws the dimming overlay and the spinner on top of the
                // snapshot, which is set as the background image.
                lockPicture.Paint += new PaintEventHandler(pctbox_Paint);
                lockPicture.Location = new System.Drawing.Point(0, 0);
                lockPicture.Size = new System.Drawing.Size(this.FindForm().Width, height);
                lockPicture.Name = "LockPicture";
                lockPicture.Cursor = Cursors.WaitCursor;
                lockPicture.BackgroundImage = lockScreen;
                this.FindForm().Controls.Add(lockPicture);
                // BringToFront places the picture box above the form's other controls, so mouse
                // input goes to it instead of to them.
                lockPicture.BringToFront();

                lockTextBox.Focus();
                timerLock.Start();

                _locked = true;
            }
            catch (Exception e)
            {
                Bf.Errorlog(e, "UStatus.FormLock");
                throw e;
            }
        }
        /// <summary>
        /// Reuses the last snapshot when one exists; only the very first call captures a new one.
        /// </summary>
        public void FormLock()
        {
            this.FormLock(false);
        }


        /// <summary>
        /// フォームをアンロックします。
        /// </summary>
        public void FormUnLock()
        {
            try
            {
                // The picture and text box are only taken out of the form's Controls and stay
                // referenced, so a later FormLock(false) can add them back.
                if (!_locked) { return; }

                this.FindForm().Controls.Remove(lockPicture);
                this.FindForm().Controls.Remove(lockTextBox);
                // The lock picture showed the wait cursor; the form's cursor is set back to
                // Default here.
                this.FindForm().Cursor = Cursors.Default;
                timerLock.Stop();

            }
            catch (Exception e)
            {
                Bf.Errorlog(e, "UStatus.FormUnlock");
                throw e;
            }
        }

        /// <summary>
        /// Each tick invalidates the lock picture, which makes pctbox_Paint run and advance the
        /// spinner by one step.
        /// </summary>
        private void timerLock_Tick(object sender, EventArgs e)
        {
            try
            {
                lockPicture.Invalidate();
            }
            catch
            {
                ;
            }
        }

        /// <summary>
        /// Each paint advances lockAnimationCount through 0 to 7 and draws a white overlay at alpha
        /// 128 of 255 over the snapshot, then eight dots around the picture's center.
        /// </summary>
        private void pctbox_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                lockAnimationCount++;
                if (lockAnimationCount == 8) lockAnimationCount = 0;

                Graphics g = e.Graphics;
                g.SmoothingMode = SmoothingMode.AntiAlias;

                //ドローイング・オペレーション全体をalphaブレンドで描画し、
                //元のピクチャボックスの背景を置き換える。
                SolidBrush alphaBrush = new SolidBrush(Color.FromArgb(128, Color.White));
                g.FillRectangle(alphaBrush, lockPicture.ClientRectangle);
                alphaBrush.Dispose();

                SolidBrush balckBrush = new SolidBrush(Color.Black);

                //カオス結晶
                float x = (lockPicture.Width - 32) / 2f;
                float y = (lockPicture.Height - 32) / 2f;
                for (int i = 0; i < 8; i++)
                {
                    // Dot sizes grow with i: i=0 gives radius 3*0.2 = 0.6, and i=7 gives
                    // 3*(0.8+0.2) = 3.
                    float r = 3f * (i * (1 - 0.2f) / 7 + 0.2f);
                    Matrix m = new Matrix();
                    // Each dot is placed 10 pixels from the center and turned 45 degrees per
                    // index. Adding lockAnimationCount shifts the whole ring by one position per
                    // paint, so the largest dot appears to circle.
                    m.Translate(10, 0, MatrixOrder.Append);
                    m.Rotate(45 * (i + lockAnimationCount), MatrixOrder.Append);
                    m.Translate(16 + x, 16 + y, MatrixOrder.Append);
                    g.Transform = m;

                    g.FillEllipse(balckBrush, -r, -r, r * 2, r * 2);
                }

                g.ResetTransform();
                balckBrush.Dispose();
            }
            catch { ;}
        }

        //フォーカスを失わぬよう
        private void textBox_Leave(object sender, EventArgs e)
        {
            try
            {
                // Pulling focus back keeps keyboard input on the hidden text box, so Tab or clicks
                // cannot move it to the locked controls.
                lockTextBox.Focus();
            }
            catch { ;}
        }

        //このフォームのテキストボックスの文字登録を無効にする
        private void textBox_KeyDown(object sender, KeyEventArgs e)
        {
            // SuppressKeyPress stops the character from being typed into the text box; the KeyDown
            // event still fires.
            try { e.SuppressKeyPress = true; }
            catch { ;}
        }
        //☆乗っ取りする処理終了

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Application.Idle is a static event, so without removing the handler it would
                // keep this control reachable and keep running after disposal.
                Application.Idle -= Application_Idle;
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the three image holders from resources, the 6000 ms message timer, which is
        /// enabled at once, and the lock timer, which starts stopped; it also hooks Resize to
        /// UStatus_Resize.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UStatus));
            this.pictureExecute = new System.Windows.Forms.PictureBox();
            this.pictureOnline = new System.Windows.Forms.PictureBox();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.pictureError = new System.Windows.Forms.PictureBox();
            this.timerLock = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pictureExecute)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureOnline)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureError)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureExecute
            // 
            this.pictureExecute.Image = ((System.Drawing.Image)(resources.GetObject("pictureExecute.Image")));
            this.pictureExecute.Location = new System.Drawing.Point(392, 196);
            this.pictureExecute.MaximumSize = new System.Drawing.Size(16, 16);
            this.pictureExecute.Name = "pictureExecute";
            this.pictureExecute.Size = new System.Drawing.Size(16, 16);
            this.pictureExecute.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureExecute.TabIndex = 61;
            this.pictureExecute.TabStop = false;
            // 
            // pictureOnline
            // 
            this.pictureOnline.Image = ((System.Drawing.Image)(resources.GetObject("pictureOnline.Image")));
            this.pictureOnline.Location = new System.Drawing.Point(392, 196);
            this.pictureOnline.MaximumSize = new System.Drawing.Size(16, 16);
            this.pictureOnline.Name = "pictureOnline";
            this.pictureOnline.Size = new System.Drawing.Size(16, 16);
            this.pictureOnline.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureOnline.TabIndex = 61;
            this.pictureOnline.TabStop = false;
            // 
            // timer
            // 
            this.timer.Enabled = true;
            this.timer.Interval = 6000;
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // pictureError
            // 
            this.pictureError.Image = ((System.Drawing.Image)(resources.GetObject("pictureError.Image")));
            this.pictureError.Location = new System.Drawing.Point(392, 196);
            this.pictureError.MaximumSize = new System.Drawing.Size(16, 16);
            this.pictureError.Name = "pictureError";
            this.pictureError.Size = new System.Drawing.Size(16, 16);
            this.pictureError.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureError.TabIndex = 61;
            this.pictureError.TabStop = false;
            // 
            // timerLock
            // 
            this.timerLock.Tick += new System.EventHandler(this.timerLock_Tick);
            // 
            // UStatus
            // 
            this.ShowItemToolTips = true;
            this.Size = new System.Drawing.Size(600, 150);
            this.Resize += new System.EventHandler(this.UStatus_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.pictureExecute)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureOnline)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureError)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
