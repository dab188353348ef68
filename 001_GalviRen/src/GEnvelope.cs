/*
 * A user control that shows one customer's name, postal code and two address lines, taken from
 * either the home or the workplace fields, and prints them on an envelope or postcard through
 * CSExcel. The host calls Initialize, then SetData, which stores the record, picks a radio button
 * and fills the labels. ExecuteUpdate later reads those labels back to build the print call.
 * Status text reaches the host through the Action event, and once printing starts the parent form
 * is closed on every outcome.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;

using GalviRen.Controls;
using GalviRen.Common;
using GalviRen.Data;

namespace GalviRen {
    public class GEnvelope : UserControl {
        public delegate void ActionEventHandler(object sender, ActionEventArgs e);
        [Category("Users"), Description("ユーザーからのアクションを通知します。")]
        public event ActionEventHandler Action;
        protected virtual void OnAction(ActionEventArgs e) {
            if(Action != null) Action(this, e);
        }
        public bool DisplayOnly {
            get { return _displayOnly; } set { _displayOnly = value; }
        }
        /// <summary>
        /// このコントロールの有効無効の制御を行います。ラベルなどは無効にしないためのプロパテイです。
        /// </summary>
        [Category("Users"), Description("このコントロールの有効無効の制御を行います。ラベルなどは無効にしないためのプロパテイです。"), Browsable(false)]
        public bool EnabledControl {
            // Write-only; _uc.FormEnabled applies the value to this control.
            set {
                _uc.FormEnabled(this, value);
            }
        }
        private System.ComponentModel.IContainer components = null;
        private Uc _uc = new Uc();
        private Boolean _displayOnly = false;
        /// <summary>
        /// Read by RadioButtonChecked and ExecuteUpdate, so SetData must run before the labels or
        /// printout hold real data.
        /// </summary>
        private ICustomer.StructICustomer _iCustomer = new ICustomer.StructICustomer();

        public GEnvelope() {InitializeComponent();}
        public void Initialize() {
            try {_uc.Initialize(this);
            } catch(Exception ex){
                Bf.Errorlog(ex);
            }
        }
        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }
        public bool SetData(ICustomer.StructICustomer iCustomer) {
            try {
                _iCustomer = iCustomer;
                // Each SetData call resets DisplayOnly to false.
                DisplayOnly = false;
                // HKKbn 0 selects home; any other value selects workplace.
                if(_iCustomer.HKKbn == 0) {
                    radioButtonJ.Checked = true;
                } else {
                    radioButtonK.Checked = true;
                }
                // Setting Checked to its current value raises no CheckedChanged, so the labels are
                // refreshed explicitly. Passing radioButtonJ works in both cases: J checked gives
                // a=0 (home), J unchecked gives a=1 (workplace).
                RadioButtonChecked(radioButtonJ,new System.EventArgs());
                ToParentForm("Message","送付先(自宅または勤務先)を指定後,印刷ボタンを押下します。","");
                return true;
            }
            catch(Exception ex) {
                return UForm.MessageError(this.ParentForm, ex);
            }
        }
        /// <summary>
        /// 親フォームにメッセージを送る
        /// </summary>
        /// <param name="action">アクション</param>
        /// <param name="message">メッセージ</param>
        /// <param name="status">ステータス</param>
        private void ToParentForm(string action, string message, string status)
        {
            // Without subscribers no event args are built and the message is dropped.
            if (Action != null)
            {
                ActionEventArgs aea = new ActionEventArgs(ActionEventArgs.Request.メッセージ ,action, message, status);
                OnAction(aea);
            }
        }
        public bool ExecuteUpdate(int inputUser, string inputPassword, int mode, int documentMode) {
            try {
                CSExcel csExcel = new CSExcel();
                string excelFile = "";
                // Mode 1 prints an envelope and mode 2 a postcard. Any other mode leaves excelFile
                // empty and still goes on to print.
                if(mode == 1) { excelFile = GalviRen.Forms.Login.SSetting.Get(GalviRen.Forms.Login.User.F.Company,"Setting","PrintFile","Envelope","封筒宛名");
                    ToParentForm("Message","封筒宛名を印刷中.....","");
                }
                if(mode == 2) { excelFile = GalviRen.Forms.Login.SSetting.Get(GalviRen.Forms.Login.User.F.Company,"Setting","PrintFile","Letter","葉書宛名");
                    ToParentForm("Message","葉書宛名を印刷中.....","");
                }
                try {
                    csExcel.Initialize();
                    // 印刷
                    string atena = ""; string atena2 = "";
                    // For home, the name label gets the honorific. For workplace, the label
                    // (company name) is the first line and the person's name with the honorific is
                    // the second.
                    if(radioButtonJ.Checked) {
                        atena = labelAtena.Text.Trim() + "  様";
                    } else {
                        atena = labelAtena.Text.Trim();
                        atena2 = _iCustomer.PName.Trim() + "  様";
                    }
                    if(!csExcel.PrintEnvelope(this.ParentForm, excelFile, documentMode, atena, atena2, labelZip.Text.Trim(), labelAddress1.Text.Trim(), labelAddress2.Text.Trim(), _iCustomer.CustNo,inputUser,inputPassword)) {
                        // Terminate is called before every return, including the exception path.
                        csExcel.Terminate();
                        return false;
                    }
                    csExcel.Terminate();
                    // For documentMode 7 the produced file is opened through the shell after Excel
                    // is terminated.
                    if(documentMode == 7) {
                        Process p = System.Diagnostics.Process.Start(csExcel.ExcelFile);
                    }
                    return true;
                }
                catch(Exception ex1) {
                    csExcel.Terminate();
                    return UForm.MessageError(this.ParentForm,ex1);
                }
                finally {
                    // Runs even after a false return or an error, so the hosting form is gone
                    // after any print attempt.
                    this.ParentForm.Close();
                }
            }
            catch(Exception ex) {
                return UForm.MessageError(this.ParentForm,ex);
            }
        }
        /// <summary>
        /// Changing the selection fires this once for each button. Switching J to K: J's event
        /// (unchecked) gives a=1, then K's (checked) gives a=1, so the workplace fields are written
        /// twice with the same result.
        /// </summary>
        private void RadioButtonChecked(object sender,EventArgs e) {
            try {
                RadioButton rb=(RadioButton)sender;
                int a=0;
                if(rb.Name == "radioButtonJ") { a = rb.Checked ? 0 : 1; }
                if(rb.Name == "radioButtonK") { a = rb.Checked ? 1 : 0; }
                if(a == 0) {
                    labelAtena.Text = _iCustomer.PName;
                    labelZip.Text = _iCustomer.JZip;
                    labelAddress1.Text = _iCustomer.JAddress1;
                    labelAddress2.Text = _iCustomer.JAddress2;
                } else {
                    labelAtena.Text = _iCustomer.CName;
                    labelZip.Text = _iCustomer.CZip;
                    labelAddress1.Text = _iCustomer.CAddress1;
                    labelAddress2.Text = _iCustomer.CAddress2;
                }
            }
            catch(Exception ex) {
                UForm.MessageError(this.ParentForm, ex);
            }
        }
        /// <summary>
        /// Both radio buttons sit in panelSelect, so only one can be checked at a time.
        /// </summary>
        private void InitializeComponent() {
            this.panelSelect = new System.Windows.Forms.Panel();
            this.radioButtonK = new System.Windows.Forms.RadioButton();
            this.labelSelect = new System.Windows.Forms.Label();
            this.radioButtonJ = new System.Windows.Forms.RadioButton();
            this.labelAddress2 = new GalviRen.Controls.ULabels();
            this.labelAddress1 = new GalviRen.Controls.ULabels();
            this.labelZip = new GalviRen.Controls.ULabels();
            this.labelAtena = new GalviRen.Controls.ULabels();
            this.panelSelect.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelSelect
            // 
            this.panelSelect.Controls.Add(this.radioButtonK);
            this.panelSelect.Controls.Add(this.labelSelect);
            this.panelSelect.Controls.Add(this.radioButtonJ);

            this.panelSelect.Location = new System.Drawing.Point(0, 0);
            this.panelSelect.Name = "panelSelect";
            this.panelSelect.Size = new System.Drawing.Size(288, 28);
            this.panelSelect.TabIndex = 0;
            // 
            // radioButtonK
            // 
            this.radioButtonK.Location = new System.Drawing.Point(147, 5);
            this.radioButtonK.Name = "radioButtonK";
            this.radioButtonK.Size = new System.Drawing.Size(76, 20);
            this.radioButtonK.TabIndex = 2;
            this.radioButtonK.TabStop = true;
            this.radioButtonK.Text = "勤務先";
            this.radioButtonK.UseVisualStyleBackColor = true;
            this.radioButtonK.CheckedChanged += new System.EventHandler(this.RadioButtonChecked);
            //     
            // labelSelect
            // 
            this.labelSelect.Location = new System.Drawing.Point(4, 4);
            this.labelSelect.Name = "labelSelect";
            this.labelSelect.Size = new System.Drawing.Size(64, 20);
            this.labelSelect.TabIndex = 1;
            this.labelSelect.Tag = "*";
            this.labelSelect.Text = "印字対象";
            this.labelSelect.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //     
            // radioButtonJ
            // 
            this.radioButtonJ.Location = new System.Drawing.Point(76, 5);
            this.radioButtonJ.Name = "radioButtonJ";
            this.radioButtonJ.Size = new System.Drawing.Size(64, 20);
            this.radioButtonJ.TabIndex = 0;
            this.radioButtonJ.TabStop = true;
            this.radioButtonJ.Text = "自宅";
            this.radioButtonJ.UseVisualStyleBackColor = true;
            this.radioButtonJ.CheckedChanged += new System.EventHandler(this.RadioButtonChecked);
            // 
            // labelAddress2
            // 
            this.labelAddress2.Location = new System.Drawing.Point(4, 108);
            this.labelAddress2.Name = "labelAddress2";
            this.labelAddress2.Size = new System.Drawing.Size(372, 18);
            this.labelAddress2.TabIndex = 4;
            this.labelAddress2.TabStop = false;
            // 
            // labelAddress1
            // 
            this.labelAddress1.Caption = "住所";
            this.labelAddress1.Location = new System.Drawing.Point(4, 88);
            this.labelAddress1.Name = "labelAddress1";
            this.labelAddress1.Size = new System.Drawing.Size(372, 18);
            this.labelAddress1.TabIndex = 3;
            this.labelAddress1.TabStop = false;
            // 
            // labelZip
            // 
            this.labelZip.Caption = "〒";
            this.labelZip.Location = new System.Drawing.Point(4, 66);
            this.labelZip.Name = "labelZip";
            this.labelZip.Size = new System.Drawing.Size(156, 18);
            this.labelZip.TabIndex = 2;
            this.labelZip.TabStop = false;
            // 
            // labelAtena
            // 
            this.labelAtena.Caption = "宛名";
            this.labelAtena.Location = new System.Drawing.Point(4, 44);
            this.labelAtena.Name = "labelAtena";
            this.labelAtena.Size = new System.Drawing.Size(308, 18);
            this.labelAtena.TabIndex = 1;
            this.labelAtena.TabStop = false;
            // 
            // GEnvelope
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelAddress2);
            this.Controls.Add(this.labelAddress1);
            this.Controls.Add(this.labelZip);
            this.Controls.Add(this.labelAtena);
            this.Controls.Add(this.panelSelect);
            this.Name = "GEnvelope";
            this.Size = new System.Drawing.Size(456, 159);
            this.panelSelect.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        private Panel panelSelect;
        private RadioButton radioButtonK;
        private Label labelSelect;
        private RadioButton radioButtonJ;
        private ULabels labelAtena;
        private ULabels labelZip;
        private ULabels labelAddress1;
        private ULabels labelAddress2;
    }
}
