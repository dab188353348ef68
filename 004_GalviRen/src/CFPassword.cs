/*
 * Shows a modal dialog that changes or clears a staff member's password through two online
 * transactions. A caller runs Start, and the Load handler chooses the mode. With the
 * "0902OtherUser" rank and no user argument, the operator types a staff number: buttonLogin_Click
 * checks it in LUser, then ExecuteSearch sends Cs010, and ExecuteSearchResult opens the password
 * fields. Otherwise the target is fixed to the argument or the logged-in user, and the password
 * fields open at once. The set and clear buttons both end in ExecuteUpdate (Cs011); on success,
 * ExecuteUpdateResult refreshes the session, the LUser row and Login.SUser, and sets DialogResult
 * OK. _save.passwordDate and the Cs010 reply in _cs010i are shared between the lookup and update
 * steps.
 */
using System;
using System.Windows.Forms;
using GalviRen;
using GalviRen.Common;
using GalviRen.Controls;
using GalviRen.Data;
using GalviRen.Forms;
using GalviRen.Interface;

namespace GalviRen
{
    /// <summary>
    /// CFPassword の概要の説明です。
    /// </summary>
    public class CFPassword : Form
    {
        /// <summary>
        /// Holds the expiry date that SetPasswordDate computes and ExecuteUpdate sends;
        /// buttonReset_Click sets it to 0, and ExecuteUpdateResult reads 0 as "password cleared".
        /// </summary>
        private struct Save
        {
            //業務用変数
            public int passwordDate;
        }
        private System.ComponentModel.IContainer components = null;
        private GalviRen.Controls.UText inputUser;
        private GalviRen.Controls.UText inputNewPassword;
        private GalviRen.Controls.UText inputNewPassword2;
        private GalviRen.Controls.UStatus uStatus;
        /// <summary>
        /// groupBoxLogin holds the staff number and lookup button, and groupBoxPassword holds the
        /// two new-password fields and the expiry label; _uc.DisplayOnlys swaps which group is
        /// editable.
        /// </summary>
        private System.Windows.Forms.GroupBox groupBoxLogin;
        private System.Windows.Forms.GroupBox groupBoxPassword;
        private System.Windows.Forms.Label labelPasswordDate;
        private System.Windows.Forms.Label labelGaidance;
        private System.Windows.Forms.GroupBox groupControl;
        private GalviRen.Controls.UButton buttonReset;
        private GalviRen.Controls.UButton buttonLogin;
        private GalviRen.Controls.UButton buttonCancel;
        private GalviRen.Controls.UButton buttonUpdate;
        private GalviRen.Controls.UButton buttonEnd;
        private UHeader uHeader;
        
        #region 初期処理

        private Uc _uc = new Uc();
        /// <summary>
        /// The t members are the outgoing request and h the parsed reply; _cs010i must persist
        /// after the lookup because ExecuteUpdateResult reuses h.Data.Name in the cleared message.
        /// </summary>
        private Cs010i _cs010i = new Cs010i();
        private Cs011i _cs011i = new Cs011i();

        private Save _save = new Save();

        //呼び出したユーザ
        private int _user = 0;
        /// <summary>
        /// _user is 0 when no user was passed and Load did not fix one; _inputUser and
        /// _inputPassword are the credentials of whoever performs the update, sent as ExecUser and
        /// ExecPassword in Cs011, and can differ from the target in inputUser.
        /// </summary>
        private int _inputUser = 0;
        private string _inputPassword = "";


        //**********************************************************
        // 生成子
        //**********************************************************
        public CFPassword()
        {
            //
            // Windows フォーム デザイナ サポートに必要です。
            //
            InitializeComponent();

            // Setup runs on the helper before FormInitialize calls Initialize and DisplayOnlys on
            // the same instance.
            _uc.Setup(this, true);

            // 初期画面設定
            FormInitialize();
        }

        //********************************************************************
        // フォーム初期化
        //********************************************************************
        private void FormInitialize()
        {
            try
            {
                _uc.Initialize(this);

                // Starting state: only the staff number is editable, and the password group stays
                // display-only until a lookup succeeds or Load opens it directly.
                _uc.DisplayOnlys(groupBoxLogin, false);
                _uc.DisplayOnlys(groupBoxPassword, true);

                buttonLogin.Visible = true;
                //照会ボタンを無効にする
                buttonLogin.Enabled = false;
                // The lookup button waits for inputUser_InputResult to see text, and the set
                // button waits for NewPassword_InputResult to see both password fields filled.
                buttonUpdate.Enabled = false;
                // FormInitialize is also the Cancel handler, so these lines return the form to the
                // lookup state; ExecuteSearchResult shows Cancel and Reset again only when someone
                // is logged in.
                buttonCancel.Visible = false;
                buttonReset.Visible = false;
                labelPasswordDate.Text = "";
                labelGaidance.Text = "担当者パスワードの設定を行います。";
                uStatus.SetText("パスワードを変更する担当者を指定して下さい。");
                inputUser.Focus();
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }
        
        //**********************************************************
        // 起動
        //**********************************************************
        public int Start(
            Form ownerForm,
            int user
            )
        {
            //--------------------
            // 引数取得
            //--------------------
            try
            {
                // Returns 0 only when the dialog closed with DialogResult OK, which only
                // ExecuteUpdateResult sets. Returns 1 for any other close, such as buttonEnd,
                // whose DialogResult is Cancel. Returns 9 when an exception was logged.
                _user = user;
                // Prefills the target; CFPassword_Load also writes _user back into inputUser when
                // it locks the form to one user.
                if (user != 0) inputUser.Text = user.ToString();
                Application.DoEvents();
                this.ShowDialog(ownerForm);
                if (this.DialogResult == DialogResult.OK)
                    return (0);
                else
                    return (1);
            }
            catch (System.Exception ex)
            {
                Bf.Errorlog(ex);
            }
            
            return (9);
        }

        //********************************************************************
        // パスワード日時の設定
        //********************************************************************
        private void SetPasswordDate()
        {
            try
            {
                //パスワードの有効期間を求める。
                LSetting lSetting = new LSetting();
                // The interval is read from the company settings in days, with "90" as the
                // default. Convert.ToInt16 throws on non-numeric text or values above 32767; that
                // error is reported, and _save.passwordDate keeps its previous value (0 at first).
                // Example: with 90, the expiry is the system date plus 90 days via DayAdd.
                short iPasswordDate = Convert.ToInt16(lSetting.Get(Global.Company, "Setting", "Password", "Interval", "90"));
                _save.passwordDate = new Compute.CSDate().DayAdd(Bf.SysDate(), iPasswordDate);
                //初期画面にパスワードの有効返期限を表示する。
                this.labelPasswordDate.Text = "（ パスワードの有効期限は " + Bf.SetDate(10, _save.passwordDate) + " です。 ）";
            }
            catch (System.Exception ex)
            {
                UForm.MessageError(this, ex);
            }
        }

        //********************************************************************
        // 照会実行
        //********************************************************************
        private bool ExecuteSearch()
        {
            try
            {
                // Locks the form while the request is out; ExecuteSearchResult unlocks it on
                // success.
                uStatus.FormLock();

                _cs010i.t.Login = 2;
                // Convert.ToInt32 throws on an empty or non-numeric staff number, and the catch
                // below turns that into an error message.
                _cs010i.t.User = System.Convert.ToInt32(inputUser.Text);
                _cs010i.t.OldUser = Login.User.F.User;
                _cs010i.t.Password = "********";
                _cs010i.t.RequestPort = OnlineDefine.MyPort;
                _cs010i.t.Version = System.Windows.Forms.Application.ProductVersion.Trim();

                // The B block carries the logged-in user's credentials as the executing user,
                // while User above is the staff member being looked up.
                _cs010i.t.B.Transaction = "Cs010";
                _cs010i.t.B.ExecuteMode = 0;
                _cs010i.t.B.ExecCompany = Global.Company;
                _cs010i.t.B.ExecShop = Login.User.F.Shop;
                _cs010i.t.B.ExecUser = Login.User.F.User;
                _cs010i.t.B.ExecPassword = Login.User.F.Password;
                _cs010i.t.B.ExecFunction = 993;
                _cs010i.t.B.X1 = Login.SerialNo;

                OnlineExec exec = new OnlineExec();
                exec.OnlineAction += new OnlineExec.OnlineActionEventHandler(ExecuteSearchResult);
                // The reply arrives through the OnlineAction event in ExecuteSearchResult; the
                // true returned next only means the request was handed to Online, not that the
                // lookup succeeded.
                exec.Online(this, "ログイン認証",_cs010i.Cs010tToString());
                return (true);
            }
            catch (System.Exception ex) {
                return (UForm.MessageError(this, ex));
            }
        }

        //********************************************************************
        // 照会結果
        //********************************************************************
        private void ExecuteSearchResult(object sender, OnlineActionEventArgs e)
        {
            try
            {
                // Only EndConnect is handled; any other action type falls through unchanged.
                switch (e.Action)
                {
                    case OnlineActionEventArgs.Type.EndConnect:
                        _cs010i.Cs010hToStruct(e.Data);
                        // An empty result type or "W" lets the flow go on. Any other type shows
                        // the server message, keeps Update disabled and returns focus to the staff
                        // number, so the form stays in the lookup state.
                        if (_cs010i.h.B.ResultType != "" && _cs010i.h.B.ResultType != "W")
                        {
                            UForm.Message(this, _cs010i.h.B);
                            buttonUpdate.Enabled = false;
                            inputUser.Focus();
                            e.Cancel = true;
                            break;
                        }

                        uStatus.FormUnLock();

                        //Access担当者からパスワード日数を求めて設定する。
                        SetPasswordDate();

                        labelGaidance.Text = _cs010i.h.Data.Name + " さんのパスワードを変更します。";

                        uStatus.FormUnLock();
                        // The swap: the staff number becomes display-only so the target cannot
                        // change after the lookup, and the password fields become editable.
                        _uc.DisplayOnlys(groupBoxPassword, false);
                        _uc.DisplayOnlys(groupBoxLogin, true);
                        // Reset and Cancel appear only when a user is logged in, because
                        // buttonReset_Click sends the logged-in user's credentials.
                        if (Login.User.F.User != 0)
                        {
                            buttonReset.Visible = true;
                            buttonReset.Enabled = true;
                            buttonCancel.Visible = true;
                            buttonCancel.Enabled = true;
                        }

                        uStatus.SetText("新パスワードを入力して下さい。", UStatus.Status.None);
                        inputNewPassword.Gaidance = "新パスワードを入力して下さい。";
                        inputNewPassword2.Gaidance = "誤り防止の為にパスワードをもう一回入力します。";
                        // Hiding the lookup button leaves Update as the next step; it stays
                        // disabled until both password fields have text.
                        buttonLogin.Visible = false;
                        buttonUpdate.Enabled = false;
                        inputNewPassword.Focus();
                        e.Cancel = true;
                        break;
                }
            }
            catch (System.Exception ex) {
                UForm.MessageError(this, ex);
            }
        }

        //********************************************************************
        // 更新実行
        //********************************************************************
        private bool ExecuteUpdate(int inputUser,string inputPassword)
        {
            try
            {
                // The target is read again from the control (this.inputUser), not from the
                // inputUser parameter, which is the executor. Convert.ToInt16 limits it to 32767:
                // the field allows 6 digits, so "123456" throws OverflowException, which the catch
                // reports.
                short user = System.Convert.ToInt16(this.inputUser.Text);
                Application.DoEvents();
                uStatus.FormLock();

                _cs011i.t.Function = 1;
                _cs011i.t.User = user;
                // The password is uppercased before sending, so "abc1" and "ABC1" are stored the
                // same.
                _cs011i.t.Password = inputNewPassword.Text.ToUpper();
                // 0 after buttonReset_Click, otherwise the date computed by SetPasswordDate.
                _cs011i.t.PasswordDate = _save.passwordDate;

                _cs011i.t.B.Transaction = "Cs011";
                _cs011i.t.B.ExecuteMode = 0;
                _cs011i.t.B.ExecCompany = Global.Company;
                _cs011i.t.B.ExecShop = Login.User.F.Shop;
                // The executing user and password come from the parameters: either the credentials
                // entered in CFUser or the logged-in user's.
                _cs011i.t.B.ExecUser = inputUser;
                _cs011i.t.B.ExecPassword = inputPassword;
                _cs011i.t.B.ExecFunction = 902;
                _cs011i.t.B.X1 = Login.SerialNo;

                OnlineExec exec = new OnlineExec();
                exec.OnlineAction += new OnlineExec.OnlineActionEventHandler(ExecuteUpdateResult);
                exec.Online(this, "パスワード更新",  _cs011i.Cs011tToString());
                return (true);
            }
            catch (System.Exception ex) {
                return (UForm.MessageError(this, ex));
            }
        }

        //********************************************************************
        // 更新結果
        //********************************************************************
        private void ExecuteUpdateResult(object sender, OnlineActionEventArgs e)
        {
            try
            {
                switch (e.Action)
                {
                    case OnlineActionEventArgs.Type.EndConnect:
                        _cs011i.Cs011hToStruct(e.Data);
                        // Unlike the lookup, any non-empty result type, "W" included, stops here
                        // and shows the message.
                        if (_cs011i.h.B.ResultType != "")
                        {
                            UForm.Message(this, _cs011i.h.B);
                            e.Cancel = true;
                            break;
                        }

                        // When the target is the logged-in user, the session copy is updated.
                        // Later requests send Login.User.F.Password as ExecPassword, for example
                        // in ExecuteSearch and buttonUpdate_Click, so they would otherwise send
                        // the old value.
                        if (Login.User.F.User == _cs011i.t.User)
                        {
                            Login.User.F.Password = _cs011i.t.Password;
                            Login.User.F.PasswordDate = _cs011i.t.PasswordDate;
                        }
                        //SQL担当者ファイル(LUser)のパスワード更新
                        BData data = new BData();
                        // Only PasswordDate is written to the local LUser table, in its own
                        // transaction; Login.SUser is then reloaded after that change.
                        data.Open();
                        data.BeginTransaction();
                        data.Execute("Update LUser Set PasswordDate=" + _save.passwordDate + " Where USerCode=" + _cs011i.t.User);
                        data.Commit();
                        data.Close();

                        Login.SUser.Load();

                        string s = "";
                        // A non-zero date produces the "changed, expires on" text. Zero produces
                        // the "cleared" text with the name from the Cs010 reply, which is present
                        // because Reset is only shown after a successful lookup.
                        if (_save.passwordDate != 0)
                        {
                            s += "パスワードを変更しました。\r\nパスワードの有効期限は " + Bf.SetDate(10, _save.passwordDate) + " です。";
                        }
                        else
                        {
                            s += _cs010i.h.Data.Name + " さんのパスワードを消去しました。";
                        }
                        // Appends a notice that other computers must restart or download the
                        // application before they use this staff member's new state.
                        s += "\r\n\r\n( 他のコンピュータでこの担当者を使用する場合はそのコンピュータでこのアプリケーションの再起動またはダウンロードを行う必要があります。)";
                        UForm.MessageInformation(this, s);

                        buttonUpdate.Enabled = false;
                        // Disabling Update first means FormClosing, which asks for confirmation
                        // only while that button is enabled, closes without a prompt. Setting
                        // DialogResult on the modal form closes it, and Start returns 0.
                        this.DialogResult = DialogResult.OK;
                        break;
                }
            }
            catch (System.Exception ex) {
                UForm.MessageError(this, ex);
            }
        }
        #endregion
        #region ボタン
        //********************************************************************
        // 終了ボタン
        //********************************************************************
        private void buttonEnd_Click(
            object sender,
            System.EventArgs e)
        {
            this.CausesValidation = false;

            // buttonEnd's designer DialogResult is Cancel, so closing this way makes Start return
            // 1.
            this.Close();
        }

        //********************************************************************
        // 照会ボタン
        //********************************************************************
        private void buttonLogin_Click(object sender, System.EventArgs e)
        {
            try
            {
                LUser lUser = new LUser();
                // A local pre-check before any online request: an unknown staff number or one with
                // InputStop non-zero shows an error on inputUser and never reaches ExecuteSearch.
                if (!lUser.Get(Bf.ToInt32(inputUser.Text)))
                {
                    UForm.MessageError(this, inputUser, "未登録の担当者です。");
                    return;
                }
                else
                {
                    if (lUser.F.InputStop != 0)
                    {
                        UForm.MessageError(this, inputUser, "入力した担当者は使用禁止状態です。");
                        return;
                    }
                }
                ExecuteSearch();
            }
            catch (System.Exception ex) {
                UForm.MessageError(this, ex);
            }
        }

        //********************************************************************
        // 設定ボタン
        //********************************************************************
        private void buttonUpdate_Click(object sender, System.EventArgs e)
        {
            try
            {
                // An exact, case-sensitive comparison made before ExecuteUpdate uppercases the
                // text, so "abc" and "ABC" are rejected here as a mismatch.
                if (this.inputNewPassword.Text != this.inputNewPassword2.Text)
                {
                    UForm.MessageError(this, "パスワードが一致しません。入力して下さい。");
                    return;
                }

                // _user is still 0 only when Load left the target selectable, so the executor must
                // identify themselves in CFUser. Any result but OK aborts without sending
                // anything.
                if (_user == 0)
                {
                    CFUser cfUser = new CFUser();
                    if (cfUser.Start("0920") != System.Windows.Forms.DialogResult.OK) return;
                    _inputUser = cfUser.User;
                    _inputPassword = cfUser.Password;

                }
                else
                {
                    //ログイン担当者が実行する (消去ボタンと同じ)
                    _inputUser = Login.User.F.User;
                    // Otherwise the logged-in session's credentials are used.
                    _inputPassword = Login.User.F.Password;
                }

                //パスワードを新規登録または置き換える場合
                if (ExecuteUpdate(_inputUser,_inputPassword) == false) return;
            }
            catch (System.Exception ex) {
                UForm.MessageError(this, ex);
            }
        }

        //********************************************************************
        // 取消ボタン
        //********************************************************************
        private void buttonCancel_Click(object sender, System.EventArgs e)
        {
            try
            {
                FormInitialize();
            }
            catch (Exception ex)
            {
                UForm.MessageError(this, ex);
            }
        }

        //********************************************************************
        // 消去ボタン
        //********************************************************************
        private void buttonReset_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (UForm.MessageYesNo(this, "パスワードを消去しますか？") == false) return;
                // A zero date marks the clear. ExecuteUpdate still sends whatever inputNewPassword
                // holds; the zero date is what selects the "cleared" message in
                // ExecuteUpdateResult.
                _save.passwordDate = 0;
                if (ExecuteUpdate(Login.User.F.User,Login.User.F.Password) == false) return;
            }
            catch (System.Exception ex)
            {
                UForm.MessageError(this, ex);
            }
        }
        #endregion
        #region イベント処理
        //********************************************************************
        // ロード時
        //********************************************************************
        private void CFPassword_Load(object sender, System.EventArgs e)
        {
            try
            {
                Bf.LoadIcon(this);

                //パスワード管理権限が無い又は引数が有る場合
                if (!_uc.CheckRank("0902OtherUser") || _user != 0)
                {
                    //ログイン担当者のパスワードだけを更新可能にする。
                    _uc.DisplayOnlys(groupBoxLogin, true);
                    // This branch skips the lookup entirely. The staff number is made
                    // display-only, the password fields are opened, and the target is taken from
                    // inputUser as filled below.
                    _uc.DisplayOnlys(groupBoxPassword, false);
                    if (Login.User.F.User != 0)
                    {
                        labelGaidance.Text = "現在ログインしている " + GalviRen.Forms.Login.User.F.Name + " さんのパスワードを変更します。";
                    }
                    else
                    {
                        labelGaidance.Text = "パスワードを入力して下さい。";
                    }
                    // With no argument, the target falls back to the logged-in user. Writing it
                    // into inputUser is what ExecuteUpdate later reads as the target.
                    if (_user == 0)
                    {
                        _user = Login.User.F.User;
                    }
                    inputUser.Text = _user.ToString();

                    // Fills the expiry label and _save.passwordDate before the user can press
                    // Update.
                    SetPasswordDate();
                    uStatus.SetText("新パスワードを入力して下さい。誤り防止の為にパスワードは2回入力します。");
                }
            }
            catch (System.Exception ex)
            {
                // Errors are only logged; the form still opens in whatever state was reached.
                Bf.Errorlog(ex);
            }
        }

        //********************************************************************
        // キー
        //********************************************************************
        private void CFPassword_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            try
            {
                // KeyPreview is set in InitializeComponent, so these function keys reach the form
                // from any focused control and call the matching button handlers directly.
                if (e.KeyCode == Keys.F10)
                {
                    this.buttonLogin_Click(buttonLogin, new System.EventArgs());
                    e.SuppressKeyPress = true;
                    return;
                }
                else if (e.KeyCode == Keys.F11)
                {
                    this.buttonUpdate_Click(buttonUpdate, new System.EventArgs());
                    e.SuppressKeyPress = true;
                    return;
                }
                else if (e.KeyCode == Keys.F12)
                {
                    this.buttonEnd_Click(buttonEnd, new System.EventArgs());
                    e.SuppressKeyPress = true;
                    return;
                }
            }
            catch (System.Exception ex)
            {
                Bf.Errorlog(ex);
            }
        }

        //********************************************************************
        // フォームを閉じる前
        //********************************************************************
        private void CFPassword_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                switch (e.CloseReason)
                {
                    case CloseReason.UserClosing:	//ユーザによって閉じられている場合	(×で終了時)
                        // Confirmation is asked only while Update is enabled, that is, while both
                        // password fields hold unsent input. Answering No keeps the form open.
                        if (this.buttonUpdate.Enabled)
                        {
                            if (UForm.MessageYesNo(this, Global.MESSAGE_Q_End) == false)
                            {
                                e.Cancel = true;
                                return;
                            }
                        }
                        break;
                }
            }
            catch (System.Exception ex)
            {
                Bf.Errorlog(ex);
            }
        }
        #endregion
        #region 入力抑止制御
        //********************************************************************
        // 使用者
        //********************************************************************
        private void inputUser_InputResult(object sender, InputResultEventArgs e)
        {
            // Lookup is possible only while a staff number is typed.
            if (inputUser.Text != "")
            {
                buttonLogin.Enabled = true;
            }
            else
            {
                buttonLogin.Enabled = false;
            }

        }
        #endregion

        private void NewPassword_InputResult(object sender, InputResultEventArgs e)
        {
            // Both password fields share this handler, so the set button follows whichever field
            // changed last and needs both to be non-empty.
            if (inputNewPassword.Text != "" && inputNewPassword2.Text != "")
            {
                buttonUpdate.Enabled = true;
            }
            else
            {
                buttonUpdate.Enabled = false;
            }
        }

        /// <summary>
        /// Builds the layout and wires the events: both password fields use NewPassword_InputResult
        /// and allow 12 characters, and the form's Load, KeyUp and FormClosing go to the handlers
        /// above.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelGaidance = new System.Windows.Forms.Label();
            this.groupBoxLogin = new System.Windows.Forms.GroupBox();
            this.inputUser = new GalviRen.Controls.UText();
            this.buttonLogin = new GalviRen.Controls.UButton();
            this.groupBoxPassword = new System.Windows.Forms.GroupBox();
            this.inputNewPassword2 = new GalviRen.Controls.UText();
            this.inputNewPassword = new GalviRen.Controls.UText();
            this.labelPasswordDate = new System.Windows.Forms.Label();
            this.groupControl = new System.Windows.Forms.GroupBox();
            this.buttonCancel = new GalviRen.Controls.UButton();
            this.buttonReset = new GalviRen.Controls.UButton();
            this.buttonUpdate = new GalviRen.Controls.UButton();
            this.buttonEnd = new GalviRen.Controls.UButton();
            this.uHeader = new GalviRen.Controls.UHeader();
            this.uStatus = new GalviRen.Controls.UStatus();
            this.groupBoxLogin.SuspendLayout();
            this.groupBoxPassword.SuspendLayout();
            this.groupControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelGaidance
            // 
            this.labelGaidance.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.labelGaidance.ForeColor = System.Drawing.Color.BlueViolet;
            this.labelGaidance.Location = new System.Drawing.Point(4, 44);
            this.labelGaidance.Name = "labelGaidance";
            this.labelGaidance.Size = new System.Drawing.Size(444, 16);
            this.labelGaidance.TabIndex = 0;
            this.labelGaidance.Tag = "*";
            this.labelGaidance.Text = "担当者パスワードの設定を行います。";
            // 
            // groupBoxLogin
            // 
            this.groupBoxLogin.Controls.Add(this.inputUser);
            this.groupBoxLogin.Controls.Add(this.buttonLogin);
            this.groupBoxLogin.Location = new System.Drawing.Point(5, 64);
            this.groupBoxLogin.Name = "groupBoxLogin";
            this.groupBoxLogin.Size = new System.Drawing.Size(527, 168);
            this.groupBoxLogin.TabIndex = 1;
            this.groupBoxLogin.TabStop = false;
            // 
            // inputUser
            // 
            this.inputUser.AliasName = "担当者";
            this.inputUser.Caption = "担当者";
            this.inputUser.CaptionWidth = 80;
            this.inputUser.InputType = GalviRen.Controls.UText.Type.Numeric;
            this.inputUser.Location = new System.Drawing.Point(12, 18);
            this.inputUser.Name = "inputUser";
            this.inputUser.Size = new System.Drawing.Size(136, 24);
            this.inputUser.TabIndex = 0;
            this.inputUser.TextLength = 6;
            this.inputUser.InputResult += new GalviRen.Controls.UText.InputResultEventHandler(this.inputUser_InputResult);
            // 
            // buttonLogin
            // 
            this.buttonLogin.ButtonColor = GalviRen.Controls.UButton.ButtonType.RoyalBlue;
            this.buttonLogin.ButtonStyle = GalviRen.Controls.UButton.ButtonStyles.Gradation;
            this.buttonLogin.ForeColor = System.Drawing.Color.White;
            this.buttonLogin.Gaidance = "担当者番号のチェックを行います。";
            this.buttonLogin.Location = new System.Drawing.Point(156, 12);
            this.buttonLogin.Name = "buttonLogin";
            this.buttonLogin.Size = new System.Drawing.Size(108, 36);
            this.buttonLogin.TabIndex = 1;
            this.buttonLogin.Text = "F10 照会(&S)";
            this.buttonLogin.Click += new System.EventHandler(this.buttonLogin_Click);
            // 
            // groupBoxPassword
            // 
            this.groupBoxPassword.Controls.Add(this.inputNewPassword2);
            this.groupBoxPassword.Controls.Add(this.inputNewPassword);
            this.groupBoxPassword.Controls.Add(this.labelPasswordDate);
            this.groupBoxPassword.Location = new System.Drawing.Point(4, 232);
            this.groupBoxPassword.Name = "groupBoxPassword";
            this.groupBoxPassword.Size = new System.Drawing.Size(664, 80);
            this.groupBoxPassword.TabIndex = 2;
            this.groupBoxPassword.TabStop = false;
            // 
            // inputNewPassword2
            // 
            this.inputNewPassword2.AliasName = "新パスワード再入力";
            this.inputNewPassword2.Caption = "新パスワード再入力";
            this.inputNewPassword2.CaptionWidth = 120;
            this.inputNewPassword2.Gaidance = "誤入力防止の為，新しいパスワードを再度入力して下さい。";
            this.inputNewPassword2.InputType = GalviRen.Controls.UText.Type.Password9;
            this.inputNewPassword2.Location = new System.Drawing.Point(203, 21);
            this.inputNewPassword2.Name = "inputNewPassword2";
            this.inputNewPassword2.Size = new System.Drawing.Size(201, 23);
            this.inputNewPassword2.TabIndex = 1;
            this.inputNewPassword2.TextLength = 12;
            this.inputNewPassword2.InputResult += new UText.InputResultEventHandler(NewPassword_InputResult);
            // 
            // inputNewPassword
            // 
            this.inputNewPassword.AliasName = "新パスワード";
            this.inputNewPassword.Caption = "新パスワード";
            this.inputNewPassword.CaptionWidth = 80;
            this.inputNewPassword.Gaidance = "新しいパスワードを入力して下さい。";
            this.inputNewPassword.InputType = GalviRen.Controls.UText.Type.Password9;
            this.inputNewPassword.Location = new System.Drawing.Point(12, 21);
            this.inputNewPassword.Name = "inputNewPassword";
            this.inputNewPassword.Size = new System.Drawing.Size(168, 23);
            this.inputNewPassword.TabIndex = 0;
            this.inputNewPassword.TextLength = 12;
            this.inputNewPassword.InputResult += new UText.InputResultEventHandler(NewPassword_InputResult);
            // 
            // labelPasswordDate
            // 
            this.labelPasswordDate.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.labelPasswordDate.ForeColor = System.Drawing.Color.BlueViolet;
            this.labelPasswordDate.Location = new System.Drawing.Point(40, 60);
            this.labelPasswordDate.Name = "labelPasswordDate";
            this.labelPasswordDate.Size = new System.Drawing.Size(404, 16);
            this.labelPasswordDate.TabIndex = 2;
            this.labelPasswordDate.Tag = "*";
            this.labelPasswordDate.Text = "( パスワードの有効期限は 9999年99月99日　です。）";
            // 
            // groupControl
            // 
            this.groupControl.Controls.Add(this.buttonCancel);
            this.groupControl.Controls.Add(this.buttonReset);
            this.groupControl.Controls.Add(this.buttonUpdate);
            this.groupControl.Controls.Add(this.buttonEnd);
            this.groupControl.Location = new System.Drawing.Point(536, 64);
            this.groupControl.Name = "groupControl";
            this.groupControl.Size = new System.Drawing.Size(133, 168);
            this.groupControl.TabIndex = 4;
            this.groupControl.TabStop = false;
            // 
            // buttonCancel
            // 
            this.buttonCancel.ButtonColor = GalviRen.Controls.UButton.ButtonType.Pink;
            this.buttonCancel.ButtonStyle = GalviRen.Controls.UButton.ButtonStyles.Gradation;
            this.buttonCancel.ForeColor = System.Drawing.Color.White;
            this.buttonCancel.Gaidance = "入力内容を破棄して最初の入力状態にします。";
            this.buttonCancel.Location = new System.Drawing.Point(12, 92);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(108, 36);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "取消(&C)";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonReset
            // 
            this.buttonReset.ButtonColor = GalviRen.Controls.UButton.ButtonType.Pink;
            this.buttonReset.ButtonStyle = GalviRen.Controls.UButton.ButtonStyles.Gradation;
            this.buttonReset.ForeColor = System.Drawing.Color.White;
            this.buttonReset.Gaidance = "パスワードをクリアします。クリア後は,この担当者のログイン時にパスワード設定要求が行われます。";
            this.buttonReset.Location = new System.Drawing.Point(12, 52);
            this.buttonReset.Name = "buttonReset";
            this.buttonReset.Size = new System.Drawing.Size(108, 36);
            this.buttonReset.TabIndex = 1;
            this.buttonReset.Text = "消去(&K)";
            this.buttonReset.Visible = false;
            this.buttonReset.Click += new System.EventHandler(this.buttonReset_Click);
            // 
            // buttonUpdate
            // 
            this.buttonUpdate.ButtonColor = GalviRen.Controls.UButton.ButtonType.RoyalBlue;
            this.buttonUpdate.ButtonStyle = GalviRen.Controls.UButton.ButtonStyles.Gradation;
            this.buttonUpdate.ForeColor = System.Drawing.Color.White;
            this.buttonUpdate.Gaidance = "押下すると新パスワードに変更されます。";
            this.buttonUpdate.Location = new System.Drawing.Point(12, 12);
            this.buttonUpdate.Name = "buttonUpdate";
            this.buttonUpdate.Size = new System.Drawing.Size(108, 36);
            this.buttonUpdate.TabIndex = 0;
            this.buttonUpdate.Text = "F11 設定(&U)";
            this.buttonUpdate.Click += new System.EventHandler(this.buttonUpdate_Click);
            // 
            // buttonEnd
            // 
            this.buttonEnd.ButtonColor = GalviRen.Controls.UButton.ButtonType.Pink;
            this.buttonEnd.ButtonStyle = GalviRen.Controls.UButton.ButtonStyles.Gradation;
            this.buttonEnd.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonEnd.ForeColor = System.Drawing.Color.White;
            this.buttonEnd.Gaidance = "このフォームを閉じます。内容は保存されません。";
            this.buttonEnd.Location = new System.Drawing.Point(12, 132);
            this.buttonEnd.Name = "buttonEnd";
            this.buttonEnd.Size = new System.Drawing.Size(108, 36);
            this.buttonEnd.TabIndex = 3;
            this.buttonEnd.Text = "F12 終了(&E)";
            this.buttonEnd.Click += new System.EventHandler(this.buttonEnd_Click);
            // 
            // uHeader
            // 
            this.uHeader.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.uHeader.Location = new System.Drawing.Point(0, 0);
            this.uHeader.Name = "uHeader";
            this.uHeader.Size = new System.Drawing.Size(677, 32);
            this.uHeader.TabIndex = 5;
            // 
            // uStatus
            // 
            this.uStatus.DisplayDateTime = false;
            this.uStatus.Location = new System.Drawing.Point(0, 316);
            this.uStatus.Name = "uStatus";
            this.uStatus.ShowItemToolTips = true;
            this.uStatus.Size = new System.Drawing.Size(674, 22);
            this.uStatus.TabIndex = 3;
            // 
            // CFPassword
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
            this.ClientSize = new System.Drawing.Size(674, 338);
            this.Controls.Add(this.uHeader);
            this.Controls.Add(this.groupControl);
            this.Controls.Add(this.groupBoxLogin);
            this.Controls.Add(this.labelGaidance);
            this.Controls.Add(this.uStatus);
            this.Controls.Add(this.groupBoxPassword);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CFPassword";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "パスワード設定";
            this.Load += new System.EventHandler(this.CFPassword_Load);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.CFPassword_KeyUp);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CFPassword_FormClosing);
            this.groupBoxLogin.ResumeLayout(false);
            this.groupBoxPassword.ResumeLayout(false);
            this.groupControl.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Disposes the components container only on an explicit dispose and only when it was
        /// created, then lets the base Form release its own resources.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

    }
}
