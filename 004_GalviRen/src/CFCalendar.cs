/*
 * A small tool-window form that lets the user pick a day on a calendar control and, in modes 1 and
 * 2, an hour and a minute from two combo boxes. It reports the pick through the InputResult event
 * as the date and a six-digit time joined by a tab. Start stores the caller's form, anchor
 * control, date and mode, fills the calendar and time lists, preselects the given time and shows
 * the form modelessly; Load then places it under the anchor control. Calendar clicks set _date and
 * combo changes enable or disable the confirm button, while the close button or losing focus
 * cancels. When the owning form is named "Rx200", hour codes are in HHMMSS units and minute codes
 * are the minute plus one; other owners get plain hour and minute codes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using GalviRen.Data;
using GalviRen.Common;
using GalviRen.Controls;

namespace GalviRen {
    public class CFCalendar : Form {
        /// <summary>
        /// 1 or 2 turns on the time combos and their checks in Start and buttonUpdate_Click; any
        /// other value leaves them unfilled and unchecked.
        /// </summary>
        private int _mode;

        /// <summary>
        /// Owner form passed to Start; its Name decides which time encoding is used.
        /// </summary>
        private Form _form;

        /// <summary>
        /// Anchor control: the form is placed below it, and its Name is sent with the result.
        /// </summary>
        private Control _control;

        private GalviRen.Controls.UStatus uStatus;
        private GalviRen.Controls.UCalendar uCalendar;
        private GalviRen.Controls.UCombo inputHH;
        private GalviRen.Controls.UCombo inputMM;
        private GalviRen.Controls.UButton buttonEnd;
        private GalviRen.Controls.UButton buttonUpdate;

        private Uc _uc = new Uc();

        private int _x = 0;

        private int _y = 0;

        /// <summary>
        /// Picked day as year, month and day digits concatenated into one int; 0 means no day is
        /// chosen yet, which blocks confirming in modes 1 and 2.
        /// </summary>
        private int _date = 0;

        public delegate void InputResultEventHandler(System.Object sender, InputResultEventArgs e);

        /// <summary>
        /// Backing delegate for InputResult; add and remove are synchronized on the instance.
        /// </summary>
        private InputResultEventHandler InputResultEvent;

        [Category("Users"), Description("入力結果を通知します。")]
        public event InputResultEventHandler InputResult {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add {
                InputResultEvent += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                InputResultEvent -= value;
            }
        }

        protected virtual void OnInputResult(InputResultEventArgs e) {
            if (InputResultEvent != null) {
                InputResultEvent(this, e);
            }
        }

        private System.ComponentModel.IContainer components = null;

        public CFCalendar() {
            InitializeComponent();
        }

        /// <summary>
        /// The incoming date and time are only read here; the pick comes back through InputResult.
        /// Show is modeless, so the returned DialogResult is whatever was set during the two
        /// DoEvents calls, and any exception is logged and turned into Abort.
        /// </summary>
        public System.Windows.Forms.DialogResult Start(Form objForm, Control control, int x, int y, string caption, int mode, ref int date, ref int time) {
            try {
                _x = x;
                _y = y;
                _form = objForm;
                _control = control;
                _date = date;
                _mode = mode;

                _uc.Initialize(this);
                _uc.Setup(this, true);

                uCalendar.SetupLayout();
                uCalendar.SetupMonthDay();
                uCalendar.SetHoliday(_date, true);
                if (_mode == 1 || _mode == 2) {
                    // The combos must be filled before their codes are set, so the preselection
                    // finds a matching item.
                    InitializeRTime();
                    if (_form.Name == "Rx200") {
                        // time is padded to HHMMSS, e.g. 93000 becomes "093000": hour "09" gives
                        // code 90000, and minute "30" gives code 31, matching the Rx200 codes
                        // built in InitializeRTime.
                        inputHH.Code32 = Bf.ToInt32(time.ToString("000000").Substring(0, 2)) * 10000;
                        inputMM.Code32 = Bf.ToInt32(time.ToString("000000").Substring(2, 2)) + 1;
                    } else {
                        // Other owners use the raw hour and minute as codes.
                        Int16 hh = Bf.ToInt16(time.ToString("000000").Substring(0, 2));
                        Int16 mm = Bf.ToInt16(time.ToString("000000").Substring(2, 2));
                        inputHH.Code = hh;
                        inputMM.Code = mm;
                    }
                }

                this.Text = caption;
                Show(objForm);
                Application.DoEvents();
                Application.DoEvents();
                return this.DialogResult;
            } catch (Exception ex) {
                Bf.Errorlog(ex);
                return System.Windows.Forms.DialogResult.Abort;
            }
        }

        /// <summary>
        /// Rebuilds both time lists from scratch; the codes written here are what Start preselects
        /// and buttonUpdate_Click turns back into a time.
        /// </summary>
        private void InitializeRTime() {
            try {
                inputHH.Clear();
                inputMM.Clear();
                int itm = 0;
                int hh = 0;
                int mm = 0;
                int pos = 0;

                if (_form.Name == "Rx200") {
                    // Start hour as an HHMMSS value from settings, default 100000, so the list
                    // begins at hour 10.
                    itm = Bf.GetSetting("Rx200", "表示開始時間", 100000, Bf.Optionini);
                    hh = 0;
                    mm = Bf.GetSetting("Rx200", "予約時間単位", 5, Bf.Optionini);
                    pos = 0;
                    // Adds 24 hours in order from the start hour and wraps past midnight: from
                    // 100000 the codes run 100000 to 230000, then 240000 exceeds 235959 and resets
                    // to 0, then 10000 to 90000.
                    for (int idx = 0; idx < 24; idx++) {
                        hh = itm / 10000;
                        inputHH.AddItem(itm, hh.ToString("00") + "時");
                        itm += 10000;
                        if (itm > 235959) {
                            itm = 0;
                        }
                    }

                    // The minute step comes from settings, and each code is the minute plus one
                    // (code 1 is "00分"). A step other than 1, 5, 10, 15, 20 or 30 leaves the
                    // minute list empty.
                    if (mm == 1) {
                        for (int idx = 1; idx < 60; idx++) {
                            pos = idx - 1;
                            inputMM.AddItem(idx, pos.ToString("00") + "分");
                        }
                    }
                    if (mm == 5) {
                        inputMM.AddItem(1, "00分");
                        inputMM.AddItem(6, "05分");
                        inputMM.AddItem(11, "10分");
                        inputMM.AddItem(16, "15分");
                        inputMM.AddItem(21, "20分");
                        inputMM.AddItem(26, "25分");
                        inputMM.AddItem(31, "30分");
                        inputMM.AddItem(36, "35分");
                        inputMM.AddItem(41, "40分");
                        inputMM.AddItem(46, "45分");
                        inputMM.AddItem(51, "50分");
                        inputMM.AddItem(56, "55分");
                    }
                    if (mm == 10) {
                        inputMM.AddItem(1, "00分");
                        inputMM.AddItem(11, "10分");
                        inputMM.AddItem(21, "20分");
                        inputMM.AddItem(31, "30分");
                        inputMM.AddItem(41, "40分");
                        inputMM.AddItem(51, "50分");
                    }
                    if (mm == 15) {
                        inputMM.AddItem(1, "00分");
                        inputMM.AddItem(16, "15分");
                        inputMM.AddItem(31, "30分");
                        inputMM.AddItem(46, "45分");
                    }
                    if (mm == 20) {
                        inputMM.AddItem(1, "00分");
                        inputMM.AddItem(21, "20分");
                        inputMM.AddItem(41, "40分");
                    }
                    if (mm == 30) {
                        inputMM.AddItem(1, "00分");
                        inputMM.AddItem(31, "30分");
                    }
                } else {
                    // Other owners get every hour 0 to 23 and every minute 0 to 59, each code
                    // equal to its value.
                    for (int idx = 0; idx < 24; idx++) {
                        inputHH.AddItem(idx, idx.ToString("00") + " 時");
                    }

                    for (int idx = 0; idx < 60; idx++) {
                        inputMM.AddItem(idx, idx.ToString("00") + " 分");
                    }
                }
            } catch (Exception ex) {
                // Rethrown to Start, whose catch logs it and returns Abort.
                throw ex;
            }
        }

        /// <summary>
        /// Puts the form's top-left corner at the anchor control's bottom-left corner on screen,
        /// then moves it back inside the primary screen.
        /// </summary>
        private void CFCalendar_Load(System.Object sender, System.EventArgs e) {
            try {
                Bf.LoadIcon(this);

                Point pt = new Point(0, 0);
                pt = _control.PointToScreen(pt);
                pt.Y += _control.Height;
                // Each axis is clamped separately. For example, with a 1920-pixel-wide screen, a
                // 300-pixel-wide form and an anchor at x 1800, X becomes 1620.
                if (pt.X < 0) {
                    //左
                    pt.X = 0;
                } else {
                    if (pt.X + this.Width > Screen.PrimaryScreen.Bounds.Width) {
                        //右
                        pt.X = Screen.PrimaryScreen.Bounds.Width - this.Width;
                    }
                }
                if (pt.Y < 0) {
                    //上
                    pt.Y = 0;
                } else {
                    if (pt.Y + this.Height > Screen.PrimaryScreen.Bounds.Height) {
                        //下
                        pt.Y = Screen.PrimaryScreen.Bounds.Height - this.Height;
                    }
                }

                this.Location = new Point(pt.X, pt.Y);
            } catch (Exception ex) {
                Bf.Errorlog(ex);
            }
        }

        /// <summary>
        /// Any loss of focus, such as clicking outside the form, closes it as Cancel without
        /// raising InputResult.
        /// </summary>
        private void CFCalendar_Deactivate(System.Object sender, System.EventArgs e) {
            try {
                DialogResult = System.Windows.Forms.DialogResult.Cancel;
                Close();
            } catch (Exception ex) {
                Bf.Errorlog(ex);
            }
        }

        /// <summary>
        /// In modes 1 and 2, a missing day, hour or minute shows a message and keeps the form open;
        /// otherwise the form closes as OK and then reports the result.
        /// </summary>
        private void buttonUpdate_Click(System.Object sender, System.EventArgs e) {
            try {
                if (_mode == 1 || _mode == 2) {
                    if (_date == 0) {
                        UForm.MessageError(this, inputHH, "日付をを選択して下さい。");
                        return;
                    }

                    if (inputHH.SelectedIndex == -1) {
                        UForm.MessageError(this, inputHH, "時間(時)を選択して下さい。");
                        return;
                    }
                    if (inputMM.SelectedIndex == -1) {
                        UForm.MessageError(this, inputMM, "時間(分)を選択して下さい。");
                        return;
                    }
                }

                // DialogResult and Close come before the event is raised, so subscribers see a
                // form that is already closing.
                DialogResult = System.Windows.Forms.DialogResult.OK;
                Close();

                // Rx200 time is the hour code plus (minute code − 1) × 100, e.g. 90000 + (31 − 1)
                // × 100 = 93000, which is formatted as "093000".
                int mmss = 0;
                mmss = inputHH.Code32;
                mmss += (inputMM.Code32 - 1) * 100;
                string time = "000000";
                if (_form.Name == "Rx200") {
                    time = mmss.ToString("000000");
                } else {
                    // Other owners build HH and MM from the raw codes, with the seconds fixed at
                    // "01".
                    time = inputHH.Code.ToString("00") + inputMM.Code.ToString("00") + "01";
                }

                InputResultEventArgs arg;
                if (InputResultEvent != null) {
                    // The value is the date, a tab, then the time, and the anchor control's Name
                    // tells the subscriber which field asked.
                    arg = new InputResultEventArgs(true, "", _date + "\t" + time, _control.Name, true);
                    OnInputResult(arg);
                }


            } catch (Exception ex) {
                Bf.Errorlog(ex);
            }
        }

        /// <summary>
        /// Same outcome as losing focus: Cancel with no InputResult.
        /// </summary>
        private void buttonEnd_Click(System.Object sender, System.EventArgs e) {
            try {
                DialogResult = System.Windows.Forms.DialogResult.Cancel;
                Close();
            } catch (Exception ex) {
                Bf.Errorlog(ex);
            }
        }

        /// <summary>
        /// Handles InputResult from both time combos. It enables confirm only when a day, an hour
        /// and a minute are all set, re-runs the form-wide check from Uc and shows an error line in
        /// the status bar when the check fails.
        /// </summary>
        private void InputComplete(System.Object sender, InputResultEventArgs e) {
            Boolean result = true;
            try {
                if (!e.Result) {
                    return;
                }

                if (sender is GalviRen.Controls.UCombo) {
                    GalviRen.Controls.UCombo objCombo = (GalviRen.Controls.UCombo)sender;
                    if (_date > 0 && inputHH.SelectedIndex != -1 && inputMM.SelectedIndex != -1) {
                        buttonUpdate.Enabled = true;
                    } else {
                        buttonUpdate.Enabled = false;
                    }
                }

                uStatus.SetText("");

                if (result) {
                    if (!_uc.Check(this, false)) {
                        uStatus.SetText("入力内容に誤りがあります。");
                        result = false;
                    }
                }

                // The status bar is only refreshed when the combo reports the input as complete.
                if (e.Complete) {
                    uStatus.DisplayStatus();
                }

            } catch (Exception ex) {
                UForm.MessageError(this, ex);
            }
        }

        /// <summary>
        /// Rebuilds the day grid for the year and month the calendar asks for, e.g. when it scrolls
        /// to another month.
        /// </summary>
        private void RequestCalendar(System.Object sender, RequestCalendarEventArgs e) {
            try {
                uCalendar.SetupMonthDay((short)e.StartYear, (short)e.StartMonth);
            } catch (Exception ex) {
                UForm.MessageError(this, ex);
            }
        }

        /// <summary>
        /// Turns the clicked day into the concatenated int kept in _date, then applies the same
        /// enabling rule as InputComplete.
        /// </summary>
        private void uCalendar_InputResult(System.Object sender, InputResultEventArgs e) {
            try {
                GalviRen.Controls.UCalendar.StructDay sday = (GalviRen.Controls.UCalendar.StructDay)e.Value;
                _date = Bf.ToInt32(sday.Year.ToString("0000") + sday.Month.ToString("00") + sday.Day.ToString("00"));
                if (_date > 0 && inputHH.SelectedIndex != -1 && inputMM.SelectedIndex != -1) {
                    buttonUpdate.Enabled = true;
                } else {
                    buttonUpdate.Enabled = false;
                }
            } catch (Exception ex) {
                UForm.MessageError(this, ex);
            }
        }

        private void uCalendar_Load(System.Object sender, System.EventArgs e) {

        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Wires the calendar and both combos to the handlers above. buttonEnd is the CancelButton,
        /// so Esc closes the form as Cancel. The fixed tool window stays out of the taskbar.
        /// </summary>
        private void InitializeComponent() {
            this.uStatus = new GalviRen.Controls.UStatus();
            this.uCalendar = new GalviRen.Controls.UCalendar();
            this.inputHH = new GalviRen.Controls.UCombo();
            this.inputMM = new GalviRen.Controls.UCombo();
            this.buttonEnd = new GalviRen.Controls.UButton();
            this.buttonUpdate = new GalviRen.Controls.UButton();
            this.SuspendLayout();
            //
            // uStatus
            //
            this.uStatus.DisplayDateTime = false;
            this.uStatus.DisplayKeyStatus = false;
            this.uStatus.Location = new System.Drawing.Point(0, 302);
            this.uStatus.Name = "uStatus";
            this.uStatus.ShowItemToolTips = true;
            this.uStatus.Size = new System.Drawing.Size(293, 22);
            this.uStatus.TabIndex = 4;
            //
            // uCalendar
            //
            this.uCalendar.CalendarScroll = true;
            this.uCalendar.CloseddayBackColor = System.Drawing.Color.Pink;
            this.uCalendar.DayBackColor = System.Drawing.Color.White;
            this.uCalendar.DayHeaderFont = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.uCalendar.DayHeight = 32;
            this.uCalendar.DayWidth = 38;
            this.uCalendar.EverydayBackColor = System.Drawing.Color.White;
            this.uCalendar.HolidayForeColor = System.Drawing.Color.Red;
            this.uCalendar.Location = new System.Drawing.Point(12, 4);
            this.uCalendar.MonthBackColor = System.Drawing.Color.DodgerBlue;
            this.uCalendar.MonthForeColor = System.Drawing.Color.White;
            this.uCalendar.MonthHeaderFont = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.uCalendar.MonthHeaderHeight = 28;
            this.uCalendar.MonthHeaderYear = true;
            this.uCalendar.Name = "uCalendar";
            this.uCalendar.RequestMode = GalviRen.Controls.UCalendar.Request.YearMonth;
            this.uCalendar.SaturdayForeColor = System.Drawing.Color.Blue;
            this.uCalendar.Size = new System.Drawing.Size(271, 212);
            this.uCalendar.SpanBackColor = System.Drawing.Color.White;
            this.uCalendar.SpanWidth = 8;
            this.uCalendar.SundayForeColor = System.Drawing.Color.Red;
            this.uCalendar.TabIndex = 0;
            this.uCalendar.WeekBackColor = System.Drawing.Color.White;
            this.uCalendar.WeekHeaderFont = null;
            this.uCalendar.Load += new System.EventHandler(this.uCalendar_Load);
            this.uCalendar.RequestCalendar += new GalviRen.Controls.UCalendar.RequestCalendarEventHandler(this.RequestCalendar);
            this.uCalendar.InputResult += new GalviRen.Controls.UCalendar.InputResultEventHandler(this.uCalendar_InputResult);
            //
            // inputHH
            //
            this.inputHH.BackColor = System.Drawing.Color.Transparent;
            this.inputHH.Caption = "時間";
            this.inputHH.CaptionWidth = 40;
            this.inputHH.Code32 = 0;
            this.inputHH.DisplayCode = false;
            this.inputHH.ForeColor = System.Drawing.SystemColors.ControlText;
            this.inputHH.Gaidance = "時を指定します。";
            this.inputHH.InputType = GalviRen.Controls.UCombo.Type.Manual;
            this.inputHH.Location = new System.Drawing.Point(12, 224);
            this.inputHH.Name = "inputHH";
            this.inputHH.SelectedIndex = -1;
            this.inputHH.Size = new System.Drawing.Size(116, 31);
            this.inputHH.TabIndex = 1;
            this.inputHH.InputResult += new GalviRen.Controls.UCombo.InputResultEventHandler(this.InputComplete);
            //
            // inputMM
            //
            this.inputMM.BackColor = System.Drawing.Color.Transparent;
            this.inputMM.Caption = "時間";
            this.inputMM.CaptionWidth = 0;
            this.inputMM.Code32 = 0;
            this.inputMM.DisplayCode = false;
            this.inputMM.ForeColor = System.Drawing.SystemColors.ControlText;
            this.inputMM.Gaidance = "分を指定します。";
            this.inputMM.InputType = GalviRen.Controls.UCombo.Type.Manual;
            this.inputMM.Location = new System.Drawing.Point(134, 224);
            this.inputMM.Name = "inputMM";
            this.inputMM.SelectedIndex = -1;
            this.inputMM.Size = new System.Drawing.Size(68, 31);
            this.inputMM.TabIndex = 2;
            this.inputMM.InputResult += new GalviRen.Controls.UCombo.InputResultEventHandler(this.InputComplete);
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
            this.buttonEnd.Location = new System.Drawing.Point(86, 264);
            this.buttonEnd.Name = "buttonEnd";
            this.buttonEnd.Size = new System.Drawing.Size(98, 35);
            this.buttonEnd.TabIndex = 15;
            this.buttonEnd.TabStop = false;
            this.buttonEnd.Text = "閉じる";
            this.buttonEnd.UseVisualStyleBackColor = true;
            this.buttonEnd.Click += new System.EventHandler(this.buttonEnd_Click);
            //
            // buttonUpdate
            //
            this.buttonUpdate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonUpdate.ButtonColor = GalviRen.Controls.UButton.ButtonType.RoyalBlue;
            this.buttonUpdate.ButtonStyle = GalviRen.Controls.UButton.ButtonStyles.Gradation;
            this.buttonUpdate.ForeColor = System.Drawing.Color.White;
            this.buttonUpdate.Gaidance = "指定された日時で確定します。";
            this.buttonUpdate.Location = new System.Drawing.Point(190, 264);
            this.buttonUpdate.Name = "buttonUpdate";
            this.buttonUpdate.Size = new System.Drawing.Size(98, 35);
            this.buttonUpdate.TabIndex = 3;
            this.buttonUpdate.Text = "確定";
            this.buttonUpdate.Click += new System.EventHandler(this.buttonUpdate_Click);
            //
            // CFCalendar
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonEnd;
            this.ClientSize = new System.Drawing.Size(293, 324);
            this.Controls.Add(this.buttonUpdate);
            this.Controls.Add(this.uCalendar);
            this.Controls.Add(this.buttonEnd);
            this.Controls.Add(this.inputMM);
            this.Controls.Add(this.inputHH);
            this.Controls.Add(this.uStatus);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.KeyPreview = true;
            this.Name = "CFCalendar";
            this.ShowInTaskbar = false;
            this.Deactivate += new System.EventHandler(this.CFCalendar_Deactivate);
            this.Load += new System.EventHandler(this.CFCalendar_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
