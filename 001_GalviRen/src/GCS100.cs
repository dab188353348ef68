/*
 * Shows and edits one customer record, either a person or a company, by moving values between a
 * Data.ICustomer.StructICustomer and the child input controls. SetData fills the controls from a
 * struct, GetData writes them back and adds derived search fields, and Check enforces the required
 * names for whichever customer type is selected. Every child event (input result, radio change,
 * furigana, postal-code lookup) is routed through InputComplete, which re-raises it as this
 * control's InputResult unless the control is display-only. The shared _uc helper handles
 * initialisation, display-only switching and the generic per-control checks. Exceptions are caught
 * and logged or shown, never rethrown.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace GalviRen
{
    /// <summary>
    /// 顧客登録
    /// </summary>
    public partial class GCS100 : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Released by Dispose when disposing and non-null.
        /// </summary>
        private IContainer components = null;
        /// <summary>
        /// Helper that acts on this control as a whole; it is used by Initialize, SetData,
        /// DisplayOnly and Check.
        /// </summary>
        private Uc _uc = new Uc();
        /// <summary>
        /// Backing value for DisplayOnly; while true, InputComplete returns at once, so no
        /// InputResult is raised.
        /// </summary>
        private bool _displayOnly = false;

        /// <summary>
        /// Receives the struct passed to SetData; GetData does not read it and builds its output
        /// from the controls instead.
        /// </summary>
        private Data.ICustomer.StructICustomer _iCustomer = new Data.ICustomer.StructICustomer();

        /// <summary>
        /// 新規作成時のインスタンスを生成します。
        /// </summary>
        public GCS100()
        {
            // Creates the child controls, all starting as DisplayOnly with TabStop off, and wires
            // their events to the handlers below.
            InitializeComponent();

        }

        /// <summary>
        /// 初期化します。
        /// </summary>
        public void Initialize()
        {
            try
            {
                // Any failure is only logged, so the caller cannot tell whether initialisation
                // succeeded.
                _uc.Initialize(this);

            }
            catch (Exception ex)
            {
                Common.Bf.Errorlog(ex);
            }
        }

        /// <summary>
        /// 表示のみで入力を行わない場合に指定します。
        /// </summary>
        [DefaultValue(false), Category("Users"), Description("表示のみで入力を行わない場合に指定します。")]
        public bool DisplayOnly
        {
            get { return _displayOnly; }
            set
            {
                try
                {
                    // The flag is stored before the children are switched, so InputComplete sees
                    // the new mode even if the switch raises events.
                    _displayOnly = value;

                    if (!_displayOnly)
                    {
                        this.TabStop = true;
                        _uc.DisplayOnlys(this, false);
                    }
                    else
                    {
                        this.TabStop = false;
                        _uc.DisplayOnlys(this, true);
                    }
                }
                catch (Exception ex)
                {
                    Common.Bf.Errorlog(ex);
                }
            }
        }

        /// <summary>
        /// データを設定します。SQLクラスは不要です。
        /// </summary>
        /// <param name="fields">表示を行いたいデータのSQLのFIELDSの構造体</param>
        /// <returns>処理結果の有無</returns>
        /// <remarks>
        /// static Data.ICustomer.StructICustomer fields = new Data.ICustomer.StructICustomer();
        /// 
        /// fields.HKKbn = (short)DSE_Sample.CustomerType;
        /// fields.PName = "テスト";
        /// fields.PNamex = "テスト";
        /// 
        /// fields.Birthday = 20100602;
        /// fields.Sex = 1;
        /// 
        /// fields.JZip = "555-0013";
        /// fields.JAddress1 = "文京区1-1";
        /// fields.JAddress2 = "文京区2-1";
        /// fields.JTel = "03(1234)1234";
        /// fields.CName = "テスト会社";
        /// fields.CNamex = "テスト会社";
        /// fields.CType = 1;
        /// fields.CDisplay = 0;
        /// 
        /// fields.CZip = "555-0012";
        /// fields.CAddress1 = "港区1-1";
        /// fields.CAddress2 = "港区2-1";
        /// fields.CTel = "03(3333)3333";
        /// fields.EMailSend = 1;
        /// fields.PTel = "09011112222";
        /// fields.Fax = "03(4444)4444";
        /// fields.Rank = 1;
        /// 
        /// fields.Renraku = 1;
        /// fields.LastContactYMD = Bf.SysDate();
        /// fields.Memo = "テストメモ";
        /// 
        /// gCS100.SetData(ref fields);
        /// </remarks>
        public bool SetData(ref Data.ICustomer.StructICustomer fields)
        {
            try
            {
                // Re-initialises the child controls through _uc before filling them.
                _uc.Initialize(this);

                _iCustomer = fields;

                // HKKbn 0 selects the personal button; any other value, e.g. 1 or 2, selects the
                // company button. Changing Checked raises CheckedChanged, which relabels the side
                // captions and goes through InputComplete.
                radioPersonal.Checked = _iCustomer.HKKbn == 0 ? true : false;
                radioCompany.Checked = _iCustomer.HKKbn == 0 ? false : true;

                inputPName.Text = _iCustomer.PName;
                inputPNamex.Text = _iCustomer.PNamex;

                inputBirthday.Value = _iCustomer.Birthday;
                // Coded fields such as sex, corporate type and rank are assigned through Code32 on
                // the combo controls.
                inputSex.Code32 = _iCustomer.Sex;

                inputJZip.Text = _iCustomer.JZip;
                inputJAddress1.Text = _iCustomer.JAddress1;
                inputJAddress2.Text = _iCustomer.JAddress2;
                inputJTel.Text = _iCustomer.JTel;

                inputCName.Text = _iCustomer.CName;
                inputCNamex.Text = _iCustomer.CNamex;
                inputCType.Code32 = _iCustomer.CType;
                inputCDisplay.Code32 = _iCustomer.CDisplay;

                inputCZip.Text = _iCustomer.CZip;
                inputCAddress1.Text = _iCustomer.CAddress1;
                inputCAddress2.Text = _iCustomer.CAddress2;
                inputCTel.Text = _iCustomer.CTel;
                inputEMail.Text = _iCustomer.EMail;
                inputEMailSend.Code32 = _iCustomer.EMailSend;
                inputPTel.Text = _iCustomer.PTel;
                inputFax.Text = _iCustomer.Fax;
                inputRank.Code32 = _iCustomer.Rank;

                inputRenraku.Code32 = _iCustomer.Renraku;
                inputMemo.Memo = _iCustomer.Memo;

                // Runs after Birthday has been assigned so that the age label reflects the new
                // value.
                SetBirhdayInfo();


                return true;
            }
            catch (Exception ex)
            {
                // Shows the exception over the parent form and returns whatever MessageError
                // returns.
                return UForm.MessageError(this.ParentForm, ex);
            }
        }
        /// <summary>
        /// データを取得します。
        /// </summary>
        /// <param name="fields">表示を行いたいデータのSQLのFIELDSの構造体</param>
        /// <returns>処理結果</returns>
        /// <remarks>
        /// static Data.ICustomer.StructICustomer fields = new Data.ICustomer.StructICustomer();
        /// gCS100.GetData(ref fields);
        /// </remarks>
        public bool GetData(ref Data.ICustomer.StructICustomer fields)
        {
            try
            {
                //顧客区分
                fields.HKKbn = radioPersonal.Checked ? (short)0 : (short)1;

                // Personal and company fields are all read no matter which customer type is
                // selected.
                fields.PName = inputPName.Text;
                fields.PNamex = inputPNamex.Text;
                // The kana name is passed through ChangeName and every half-width space is then
                // removed from the result.
                fields.PNamexx = Common.Bf.ChangeName(fields.PNamex).Replace(" ", "");

                fields.Birthday = inputBirthday.Value;
                fields.Sex = inputSex.Code;

                fields.JZip = inputJZip.Text;
                fields.JAddress1 = inputJAddress1.Text;
                fields.JAddress2 = inputJAddress2.Text;
                fields.JTel = inputJTel.Text;
                // Hyphens are stripped and the result is trimmed, e.g. "03-1234-5678 " becomes
                // "0312345678"; brackets stay, so "03(1234)1234" is unchanged.
                fields.JTelX = fields.JTel.Replace("-", "").Trim();

                fields.CName = inputCName.Text;
                fields.CNamex = inputCNamex.Text;
                fields.CNamexx = Common.Bf.ChangeName(fields.CNamex).Replace(" ", "");
                fields.CType = inputCType.Code;
                fields.CDisplay = inputCDisplay.Code;

                fields.CZip = inputCZip.Text;
                fields.CAddress1 = inputCAddress1.Text;
                fields.CAddress2 = inputCAddress2.Text;
                fields.CTel = inputCTel.Text;
                fields.CTelX = fields.CTel.Replace("-", "").Trim();

                fields.Rank = inputRank.Code32;

                fields.EMail = inputEMail.Text;
                fields.EMailx = fields.EMail.ToUpper();
                fields.EMailSend = inputEMailSend.Code32;

                fields.PTel = inputPTel.Text;
                fields.PTelX = fields.PTel.Replace("-", "").Trim();
                fields.Fax = inputFax.Text;
                fields.FaxX = fields.Fax.Replace("-", "").Trim();

                fields.Renraku = inputRenraku.Code32;

                fields.Memo = inputMemo.Memo;

                return true;
            }
            catch (Exception ex)
            {
                // The failure is logged rather than shown, and Errorlog's result is returned.
                return Common.Bf.Errorlog(ex);
            }
        }


        /// <summary>
        /// 生年月日情報を表示する
        /// </summary>
        public void SetBirhdayInfo()
        {
            try
            {
                Compute.CSDate cSDate = new Compute.CSDate();

                // A birthday value of 0 means none was entered, so the age label is cleared.
                if (inputBirthday.Value == 0)
                {
                    labelAge.Text = "";
                }
                else
                {
                    // DaySpan receives mode 1, the birthday and the system date, and its string
                    // result is shown as is.
                    labelAge.Text = cSDate.DaySpan(1, inputBirthday.Value, Common.Bf.SysDate());

                }


            }
            catch (Exception ex)
            {
                Common.Bf.Errorlog(ex);
            }
        }


        /// <summary>
        /// 入力フィールドのチェックを行います。  
        /// </summary>
        /// <param name="errorShow">エラーメッセージを表示するかどうか。</param>
        /// <returns>入力チェックの結果を返します。</returns>
        public bool Check(bool errorShow)
        {
            try
            {
                // A hidden control always passes, so a form can check it unconditionally.
                if (!this.Visible) return true; //Visibleプロパティがfalseならスキップ

                // The generic checks on every child control run first; the required-name rules
                // below apply only if those pass.
                if (_uc.CheckAll(this, errorShow) == false) return false;

                if (radioPersonal.Checked)
                {
                    // With errorShow, the first empty field receives the error through SetError
                    // and that call's result is returned; the kana message is built from
                    // inputPNamex.Caption.
                    if (errorShow == true)
                    {
                        if (inputPName.Text == "")
                            return inputPName.SetError(inputPName.Caption + "を入力して下さい。");
                        if (inputPNamex.Text == "")
                            return inputPNamex.SetError(inputPNamex.Caption + "を入力して下さい。");
                    }
                    // Without errorShow, the same empty-name condition fails silently.
                    if (inputPName.Text == "" || inputPNamex.Text == "") return false;
                }

                if (radioCompany.Checked)
                {
                    if (errorShow == true)
                    {
                        if (inputCName.Text == "")
                            return inputCName.SetError(inputCName.Caption + "を入力して下さい。");
                        // This message uses AliasName, "会社名(カナ)", rather than the indented
                        // Caption.
                        if (inputCNamex.Text == "")
                            return inputCNamex.SetError(inputCNamex.AliasName + "を入力して下さい。");
                    }
                    if (inputCName.Text == "" || inputCNamex.Text == "") return false;
                }


                return true;
            }
            catch (Exception ex)
            {
                return Common.Bf.Errorlog(ex);
            }
        }

        /// <summary>
        /// 入力結果を通知します。
        /// </summary>
        [Category("Users"), Description("入力結果を通知します。")]
        public event InputResultEventHandler InputResult;
        public delegate void InputResultEventHandler(object sender, InputResultEventArgs e);

        /// <summary>
        /// 入力結果を通知します。
        /// </summary>
        /// <param name="e">入力結果</param>
        protected virtual void OnInputResult(InputResultEventArgs e)
        {
            // Raises the event only when at least one handler is attached.
            if (InputResult != null)
            {
                InputResult(this, e);
            }
        }

        /// <summary>
        /// Central handler for all child notifications: it filters out display-only mode, refreshes
        /// derived display and re-raises the event as this control's own InputResult.
        /// </summary>
        private void InputComplete(object sender, InputResultEventArgs e)
        {

            // Taken before the try so that the success path forwards the original result flag.
            bool result = e.Result;

            try
            {
                //表示のみ場合はスキップ
                if (_displayOnly) return;

                // A failed input is forwarded unchanged with no side effects; only successful
                // inputs can refresh the age label.
                if (e.Result == false)
                {
                    if (InputResult != null)
                    {
                        InputResultEventArgs ex = new InputResultEventArgs(e.Result, e.ResultMessage, e.Value, e.ControlName, e.Complete);
                        OnInputResult(ex);
                    }

                    return;
                }

                System.Windows.Forms.Control c = (System.Windows.Forms.Control)sender;
                GalviRen.Controls.UDate cUDate;
                // Only the birthday date control triggers an age recalculation; other date inputs
                // are just forwarded.
                if (sender is GalviRen.Controls.UDate)
                {
                    cUDate = (GalviRen.Controls.UDate)sender;
                    if (cUDate.Name == "inputBirthday")
                    {
                        //生年月日      
                        SetBirhdayInfo();
                    }
                }

                if (InputResult != null)
                {
                    // Builds a fresh copy of the arguments so that listeners receive this control
                    // as the sender.
                    InputResultEventArgs ex = new InputResultEventArgs(result, e.ResultMessage, e.Value, e.ControlName, e.Complete);
                    OnInputResult(ex);
                }


            }
            catch (Exception ex)
            {
                UForm.MessageError(this.ParentForm, ex);
            }
        }
        /// <summary>
        /// 個人・法人の選択が変わった場合
        /// </summary>
        private void CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // The captions are chosen by which button raised the event, not by its Checked
                // value; the Checked state travels on as the Value of the notification.
                System.Windows.Forms.RadioButton c = (System.Windows.Forms.RadioButton)sender;

                if (c.Name == "radioPersonal")
                {
                    labelPersonal.Text = "個　　　人";
                    labelCompany.Text = "会　　　社";
                }
                if (c.Name == "radioCompany")
                {
                    // In company mode the personal section is relabelled as the representative or
                    // contact person.
                    labelPersonal.Text = "代表者　／　担当者";
                    labelCompany.Text = "法　　　人";

                }
                // A radio change is reported as a successful, complete input whose Value is the
                // new Checked state.
                this.InputComplete(sender, new InputResultEventArgs(true, "", c.Checked, c.Name, true));
            }
            catch (Exception ex)
            {
                UForm.MessageError(this.ParentForm, ex);
            }
        }

        private void InputFurigana(object sender, GalviRen.Controls.CsInputFuriganaEventArgs e)
        {
            try
            {
                GalviRen.Controls.UText c = (GalviRen.Controls.UText)sender;

                // The furigana is appended with +=, so each conversion adds to whatever kana is
                // already in the field; any error shown on that field is cleared first.
                if (c.Name == "inputPName")
                {
                    inputPNamex.ResetError();
                    inputPNamex.Text += e.Furigana;
                }
                if (c.Name == "inputCName")
                {
                    inputCNamex.ResetError();
                    inputCNamex.Text += e.Furigana;
                }

                this.InputComplete(sender, new InputResultEventArgs(true, "", null, c.Name, true));

            }
            catch (Exception ex)
            {
                UForm.MessageError(this.ParentForm, ex);
            }
        }

        private void SelectedAddress(object sender, GalviRen.Controls.SelectedAddressEventArgs e)
        {
            try
            {
                GalviRen.Controls.UZip c = (GalviRen.Controls.UZip)sender;
                // The three parts of the looked-up address are joined into the first address line
                // only; the second line is left unchanged.
                if (c.Name == "inputJZip")
                {
                    inputJAddress1.Text = e.Address1 + e.Address2 + e.Address3;
                }
                if (c.Name == "inputCZip")
                {
                    inputCAddress1.Text = e.Address1 + e.Address2 + e.Address3;
                }
                // The lookup is reported as a successful, complete input with a null Value.
                this.InputComplete(sender, new InputResultEventArgs(true, "", null, c.Name, true));

            }
            catch (Exception ex)
            {
                UForm.MessageError(this.ParentForm, ex);
            }
        }



    }
}
