/*
 * A modal dialog that lets the logged-in user change their shop and three on/off preferences, then
 * saves them through a "Cs011" online transaction. Start shows the form. Load checks the user's
 * rank and fills the controls from Login.User.F. Update builds the request and starts OnlineExec,
 * and ExecuteUpdateResult applies the reply. On success the sent values are copied back into the
 * login record and the calling menu form is told about them. Throughout, buttonUpdate.Enabled
 * serves as the unsaved-changes flag that FormClosing reads.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using GalviRen.Forms;

namespace GalviRen
{
	/// <summary>
	/// 外観設定ダイアログ
	/// </summary>
	public class CFSetting : System.Windows.Forms.Form
	{
		private GalviRen.Controls.UButton buttonEnd;
		private GalviRen.Controls.UButton buttonUpdate;
		private System.Windows.Forms.Label labelComment;
		private GalviRen.Controls.UCode inputCompany;
		private GalviRen.Controls.UCode inputShop;
		private GalviRen.Controls.UStatus uStatus;
		Uc _uc = new Uc();
		/// <summary>
		/// Holds both the outgoing request (t) and the decoded reply (h); the result handler reads
		/// t back to apply the values it sent.
		/// </summary>
		GalviRen.Interface.Cs011i _cs011i = new GalviRen.Interface.Cs011i();
		/// <summary>
		/// Set only by Start; ExecuteUpdateResult reads its Name after a successful reply, so the
		/// dialog must be opened through Start.
		/// </summary>
		private System.Windows.Forms.Form _objectForm;
		private System.Windows.Forms.Label labelPasswordDate;
		private GalviRen.Controls.ULabels labelRank;
		private GalviRen.Controls.UCheckBox checkDropDown;
		private GalviRen.Controls.UCheckBox checkHighLightText;
		private GalviRen.Controls.UCheckBox checkArrival;

		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// 初期化
		/// </summary>
		public CFSetting()
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();

			// ユーザーコントロール ライブラリ
			_uc.Setup(this, true);
		}


		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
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

		#region Windows フォーム デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。
		/// </summary>
		private void InitializeComponent()
		{
			this.buttonEnd = new GalviRen.Controls.UButton();
			this.buttonUpdate = new GalviRen.Controls.UButton();
			this.labelComment = new System.Windows.Forms.Label();
			this.checkHighLightText = new GalviRen.Controls.UCheckBox();
			this.labelPasswordDate = new System.Windows.Forms.Label();
			this.checkArrival = new GalviRen.Controls.UCheckBox();
			this.checkDropDown = new GalviRen.Controls.UCheckBox();
			this.labelRank = new GalviRen.Controls.ULabels();
			this.inputCompany = new GalviRen.Controls.UCode();
			this.inputShop = new GalviRen.Controls.UCode();
			this.uStatus = new GalviRen.Controls.UStatus();
			this.SuspendLayout();
			//
			// buttonEnd
			//
			this.buttonEnd.ButtonColor = GalviRen.Controls.UButton.ButtonType.Pink;
			this.buttonEnd.ButtonStyle = GalviRen.Controls.UButton.ButtonStyles.Gradation;
			this.buttonEnd.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonEnd.ForeColor = System.Drawing.Color.White;
			this.buttonEnd.Gaidance = "このフォームを閉じます。内容は保存されません。";
			this.buttonEnd.Location = new System.Drawing.Point(460, 52);
			this.buttonEnd.Name = "buttonEnd";
			this.buttonEnd.Size = new System.Drawing.Size(113, 36);
			this.buttonEnd.TabIndex = 13;
			this.buttonEnd.Text = "終了(&E)";
			this.buttonEnd.Click += new System.EventHandler(this.buttonEnd_Click);
			//
			// buttonUpdate
			//
			this.buttonUpdate.ButtonColor = GalviRen.Controls.UButton.ButtonType.RoyalBlue;
			this.buttonUpdate.ButtonStyle = GalviRen.Controls.UButton.ButtonStyles.Gradation;
			this.buttonUpdate.ForeColor = System.Drawing.Color.White;
			this.buttonUpdate.Gaidance = "入力した内容で設定を行います。";
			this.buttonUpdate.Location = new System.Drawing.Point(460, 8);
			this.buttonUpdate.Name = "buttonUpdate";
			this.buttonUpdate.Size = new System.Drawing.Size(113, 36);
			this.buttonUpdate.TabIndex = 12;
			this.buttonUpdate.Text = "設定(&U)";
			this.buttonUpdate.Click += new System.EventHandler(this.buttonUpdate_Click);
			//
			// labelComment
			//
			this.labelComment.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.labelComment.ForeColor = System.Drawing.Color.BlueViolet;
			this.labelComment.Location = new System.Drawing.Point(10, 15);
			this.labelComment.Name = "labelComment";
			this.labelComment.Size = new System.Drawing.Size(338, 15);
			this.labelComment.TabIndex = 0;
			this.labelComment.Tag = "*";
			this.labelComment.Text = "現在ログインしている担当者の設定を変更します。";
			//
			// checkHighLightText
			//
			this.checkHighLightText.AutoEllipsis = true;
			this.checkHighLightText.Location = new System.Drawing.Point(10, 145);
			this.checkHighLightText.Name = "checkHighLightText";
			this.checkHighLightText.Size = new System.Drawing.Size(226, 18);
			this.checkHighLightText.TabIndex = 5;
			this.checkHighLightText.Text = "入力値を選択状態(上書モード)にする。";
			this.checkHighLightText.UseVisualStyleBackColor = false;
			this.checkHighLightText.CheckedChanged += new System.EventHandler(this.CheckBoxChanged);
			//
			// labelPasswordDate
			//
			this.labelPasswordDate.BackColor = System.Drawing.SystemColors.Control;
			this.labelPasswordDate.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.labelPasswordDate.ForeColor = System.Drawing.Color.BlueViolet;
			this.labelPasswordDate.Location = new System.Drawing.Point(4, 216);
			this.labelPasswordDate.Name = "labelPasswordDate";
			this.labelPasswordDate.Size = new System.Drawing.Size(432, 16);
			this.labelPasswordDate.TabIndex = 9;
			this.labelPasswordDate.Tag = "*";
			this.labelPasswordDate.Text = "( パスワードの有効期限は 9999年99月99日\u3000です。）";
			//
			// checkArrival
			//
			this.checkArrival.AutoEllipsis = true;
			this.checkArrival.Location = new System.Drawing.Point(10, 165);
			this.checkArrival.Name = "checkArrival";
			this.checkArrival.Size = new System.Drawing.Size(386, 18);
			this.checkArrival.TabIndex = 6;
			this.checkArrival.Text = "進捗が他クライアントで変更された時はタスクトレイからお知らせを表示";
			this.checkArrival.CheckedChanged += new System.EventHandler(this.CheckBoxChanged);
			//
			// checkDropDown
			//
			this.checkDropDown.AutoEllipsis = true;
			this.checkDropDown.Location = new System.Drawing.Point(10, 186);
			this.checkDropDown.Name = "checkDropDown";
			this.checkDropDown.Size = new System.Drawing.Size(386, 18);
			this.checkDropDown.TabIndex = 7;
			this.checkDropDown.Text = "コード選択時に自動ドロップダウンする。  ( リスト選択時のみ有効 )";
			this.checkDropDown.CheckedChanged += new System.EventHandler(this.CheckBoxChanged);
			//
			// labelRank
			//
			this.labelRank.BackColor = System.Drawing.Color.Transparent;
			this.labelRank.Caption = "権限・ランク";
			this.labelRank.CaptionWidth = 80;
			this.labelRank.Location = new System.Drawing.Point(6, 238);
			this.labelRank.Name = "labelRank";
			this.labelRank.Size = new System.Drawing.Size(569, 18);
			this.labelRank.TabIndex = 10;
			this.labelRank.TabStop = false;
			//
			// inputCompany
			//
			this.inputCompany.BackColor = System.Drawing.SystemColors.Control;
			this.inputCompany.Caption = "会社";
			this.inputCompany.Code32 = 0;
			this.inputCompany.DisplayOnly = true;
			this.inputCompany.InputType = GalviRen.Controls.UCode.Type.Company;
			this.inputCompany.Location = new System.Drawing.Point(11, 45);
			this.inputCompany.Name = "inputCompany";
			this.inputCompany.Size = new System.Drawing.Size(299, 18);
			this.inputCompany.TabIndex = 1;
			this.inputCompany.TabStop = false;
			this.inputCompany.InputResult += new GalviRen.Controls.UCode.InputResultEventHandler(this.InputComplete);
			//
			// inputShop
			//
			this.inputShop.Caption = "店";
			this.inputShop.Code32 = 0;
			this.inputShop.Gaidance = "この担当者の所属店を指定します。";
			this.inputShop.InputType = GalviRen.Controls.UCode.Type.Shop;
			this.inputShop.Location = new System.Drawing.Point(11, 68);
			this.inputShop.Name = "inputShop";
			this.inputShop.Size = new System.Drawing.Size(299, 18);
			this.inputShop.TabIndex = 2;
			this.inputShop.InputResult += new GalviRen.Controls.UCode.InputResultEventHandler(this.InputComplete);
			//
			// uStatus
			//
			this.uStatus.Location = new System.Drawing.Point(0, 266);
			this.uStatus.Name = "uStatus";
			this.uStatus.ShowItemToolTips = true;
			this.uStatus.Size = new System.Drawing.Size(587, 22);
			this.uStatus.TabIndex = 11;
			this.uStatus.Text = "uStatus1";
			//
			// CFSetting
			//
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.CancelButton = this.buttonEnd;
			this.ClientSize = new System.Drawing.Size(587, 288);
			this.Controls.Add(this.checkDropDown);
			this.Controls.Add(this.labelRank);
			this.Controls.Add(this.checkArrival);
			this.Controls.Add(this.labelPasswordDate);
			this.Controls.Add(this.inputCompany);
			this.Controls.Add(this.inputShop);
			this.Controls.Add(this.checkHighLightText);
			this.Controls.Add(this.labelComment);
			this.Controls.Add(this.buttonUpdate);
			this.Controls.Add(this.buttonEnd);
			this.Controls.Add(this.uStatus);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CFSetting";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "担当者設定";
			this.Load += new System.EventHandler(this.CFSetting_Load);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CFSetting_FormClosing);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		/// <summary>
		/// 開始
		/// </summary>
		/// <param name="objectForm">このフォームを呼び出したフォーム</param>
		/// <returns>処理結果</returns>
		public DialogResult Start(Form objectForm)
		{
			try
			{
				_objectForm = objectForm;

				// Blocks until the form closes; DialogResult is OK only after a successful reply
				// and Cancel from the end button.
				this.ShowDialog();
				Application.DoEvents();
				Application.DoEvents();
				return DialogResult;
			}
			catch(Exception e)
			{
				Common.Bf.Errorlog(e);
				// Any exception while showing the dialog is logged and reported to the caller as
				// Abort.
				return DialogResult.Abort;
			}
		}

		/// <summary>
		/// オンライン通信の事前準備
		/// </summary>
		private void Initialize()
		{
			try
			{
        // アイコンのセット
        Common.Bf.LoadIcon(this);

        //　フォーム共通の初期化処理をここに
				_uc.Initialize(this);

				inputCompany.Code = GalviRen.Common.Global.Company;
				inputShop.Code    = Login.User.F.Shop;
				// Each flag is stored as 1 for on, so any other value shows the box unchecked.
				checkHighLightText.Checked = (Login.User.F.Flg3 == 1);
				checkArrival.Checked       = (Login.User.F.Flg4 == 1);
				checkDropDown.Checked      = (Login.User.F.Flg6 == 1);

        // Builds a one-line summary of rights, for example "<rank name>  全店照会可能  使用Menu : 3
        // 他店照会可能 "; the company-wide part is added only when Global.Companys is true.
        string buf = Be.DispName(Common.Global.Company, 104, Login.User.F.Rank);
				if(Common.Global.Companys) {
					if(Login.User.F.AllCompany == 1)
					{
						buf += "  全社照会可能";
					}
					else
					{
						buf += "  全社照会不可";
					}
				}
				if(Login.User.F.AllShop == 1)
				{
					buf += "  全店照会可能";
				}
				else
				{
					buf += "  全店照会不可";
				}
				if(Login.User.F.Special == 1)
				{
					buf += "  特権者";
				}
				if(Login.User.F.Sys == 1)
				{
					buf += "  システム管理";
				}
				buf += "  使用Menu : " + Login.User.F.Menuid;
				// A nonzero OtherShop means viewing other shops is forbidden.
				if(Login.User.F.OtherShop != 0)
				{
					buf += "  他店照会禁止 ";
				}
				else
				{
					buf += "  他店照会可能 ";
				}
				// InqShop of zero means there is no restricted shop, so nothing is appended.
				if(Login.User.F.InqShop != 0)
				{
					buf += "  照会禁止店 : " + Be.DispShop(Common.Global.Company, Login.User.F.InqShop, 3);
				}
				labelRank.Text = buf;
				Common.Bf.SetForeColor(labelRank, Login.User.F.Color);

				inputCompany.SetCheck(true);
				inputShop.SetCheck(true);

				// Reset after the controls are filled, so the form opens with no pending change
				// and closing does not prompt.
				buttonUpdate.Enabled = false;
        
				if(Login.User.F.User == 9998) {
					labelComment.Text = "自動認証時の設定を変更します。";
				}	else {
					labelComment.Text = "現在ログインしている " + Login.User.F.Name + " さんの設定を変更します。";
            }

				labelPasswordDate.Text = "（ パスワードの有効期限は " + Common.Bf.SetDate(10, Login.User.F.PasswordDate) + " です。 ）";

				// 担当者のランクチェック。権限が無ければ入力不可にして照会のみとする。
				if(! _uc.CheckRank("0901Company")) { inputCompany.DisplayOnly = true; }
				// Shop editability follows the rank check, while the company field is only ever
				// made display-only.
				if(! _uc.CheckRank("0901Shop"))    { inputShop.DisplayOnly    = true; }  else  { inputShop.DisplayOnly = false; }

			}
			catch(Exception e)
			{
				GalviRen.Common.Bf.Errorlog(e);
			}
		}

		/// <summary>
		/// 設定
		/// </summary>
		/// <returns></returns>
		private bool ExecuteUpdate()
		{
			try
			{
				// The form stays disabled while the request is in flight and is re-enabled by the
				// result handler or by the catch below.
				_uc.FormEnabled(this, false);

				// リアルタイム通信の事前準備
				_cs011i.t.Function     = 2;
				// Apart from shop and the three checkbox flags, every value comes from the current
				// login record, so it is sent back unchanged.
				_cs011i.t.User         = GalviRen.Forms.Login.User.F.User;
				_cs011i.t.Company      = inputCompany.Code;
				_cs011i.t.Shop         = inputShop.Code;
				_cs011i.t.Desk         = Login.User.F.Desk;
				_cs011i.t.Flg1         = Login.User.F.Flg1;
				_cs011i.t.Flg2         = Login.User.F.Flg2;
				_cs011i.t.Flg5         = Login.User.F.Flg5;
				_cs011i.t.Flg7         = Login.User.F.Flg7;
				_cs011i.t.Flg8         = Login.User.F.Flg8;
				_cs011i.t.Flg3         = (checkHighLightText.Checked ? (short) 1 : (short) 0);
				_cs011i.t.Flg4         = (checkArrival.Checked       ? (short) 1 : (short) 0);
				_cs011i.t.Flg6         = (checkDropDown.Checked      ? (short) 1 : (short) 0);
				_cs011i.t.RequestPort  = OnlineDefine.MyPort;
				_cs011i.t.B.Transaction   = "Cs011";
				_cs011i.t.B.ExecuteMode   = 0;
				_cs011i.t.B.ExecCompany   = Common.Global.Company;
				_cs011i.t.B.ExecShop   = Login.User.F.Shop;
				_cs011i.t.B.ExecUser   = Login.User.F.User;
				_cs011i.t.B.ExecPassword = Login.User.F.Password;
				_cs011i.t.B.ExecFunction = 901;
				_cs011i.t.B.X1         = Login.SerialNo;

				// オンライン通信開始
				OnlineExec f = new OnlineExec();
				f.OnlineAction += new OnlineExec.OnlineActionEventHandler(ExecuteUpdateResult);
				// The reply arrives later through ExecuteUpdateResult; returning true here only
				// means the request was started.
				f.Online(this, "担当者設定", _cs011i.Cs011tToString());
				return true;
			}
			catch(Exception e)
			{
				_uc.FormEnabled(this, true);
				return UForm.MessageError(this, e);
			}
		}

		/// <summary>
		/// リアルタイム終了反映
		/// </summary>
		private void ExecuteUpdateResult(object sender, OnlineActionEventArgs e)
		{
			try
			{
				// ｼｽﾃﾑﾒｯｾｰｼﾞより後処理を行う
				if((e.Action != OnlineActionEventArgs.Type.Strucrecive))
				{ return; }

				// Only the structured-receive action reaches this point; every other action was
				// ignored above.
				_cs011i.Cs011hToStruct(e.Data);

				// 出力情報が戻ってきた
				if(_cs011i.h.B.ResultType != "")
				{
					// A non-empty ResultType means the server returned a message instead of
					// success, so the form is re-enabled for another attempt.
					UForm.Message(this, _cs011i.h.B);
					_uc.FormEnabled(this, true);
					buttonUpdate.Enabled = true;
					return;
				}

				// 会社により担当者マスタが異なるため、
				// 別のフォームで入力を行っている時に、
				// 正しい担当者マスタにアクセスできるように
				// 情報を保存して置く
				GalviRen.Common.Global.Company = _cs011i.t.Company;
				// The login record is updated from the sent request t, not from the reply, once
				// the reply reports no message.
				Login.User.F.Shop            = _cs011i.t.Shop;
				Login.User.F.Desk            = _cs011i.t.Desk;
				Login.User.F.Flg1            = _cs011i.t.Flg1;
				Login.User.F.Flg2            = _cs011i.t.Flg2;
				Login.User.F.Flg3            = _cs011i.t.Flg3;
				Login.User.F.Flg4            = _cs011i.t.Flg4;
				Login.User.F.Flg5            = _cs011i.t.Flg5;
				Login.User.F.Flg6            = _cs011i.t.Flg6;
				Login.User.F.Flg7            = _cs011i.t.Flg7;
				Login.User.F.Flg8            = _cs011i.t.Flg8;

				// フォーム入力可能
				_uc.FormEnabled(this, true);

				// フォーム終了
				uStatus.SetText("担当者設定が正常に完了しました。", 0);
				UForm.MessageInformation(this, "担当者設定が正常に完了しました。\r\n\r\n既に開いているフォームには更新内容が反映されていません。\r\nフォームをいったん閉じてから操作を行って下さい。");

				// 外観設定の結果を伝える
				if(_objectForm.Name == "CFMenu")
				{
					Type t  = _objectForm.GetType();

					// Looks up a public SetShop(short, short, short) on the caller and invokes it
					// with company, shop and desk only if such a method exists.
					System.Reflection.MethodInfo methodInfo = t.GetMethod("SetShop", new Type[]{ typeof(short), typeof(short), typeof(short) });

					if(methodInfo != null) {
						methodInfo.Invoke(_objectForm, new object[]{ Common.Global.Company, Login.User.F.Shop, Login.User.F.Desk });
        	}
        }

        // Clears the pending-change flag that FormClosing checks.
        buttonUpdate.Enabled = false;

				// Setting DialogResult on a modal form closes it, which ends ShowDialog in Start
				// with OK.
				this.DialogResult = DialogResult.OK;

			}
			catch(Exception err0)
			{
				UForm.MessageError(this, err0);
				// None keeps the dialog open after a failure.
				this.DialogResult = DialogResult.None;
			}
		}

		/// <summary>
		/// 終了入力
		/// </summary>
		private void buttonEnd_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Turned off so that control validation cannot block the close.
				this.CausesValidation = false;
				this.DialogResult = DialogResult.Cancel;
        this.Close();
			}
			catch
			{}
		}

		/// <summary>
		/// 設定入力
		/// </summary>
		private void buttonUpdate_Click(object sender, System.EventArgs e)
		{
			try
			{
				// When validation fails, an error and the status text are shown, and the update
				// button keeps its current state.
				if(! _uc.CheckAll(this, true))
				{
					UForm.MessageError(this, Common.Global.MESSAGE_I_011);
					uStatus.DisplayStatus();
					return;
				}

				// Disabled before sending to prevent a second submission while the request runs.
				buttonUpdate.Enabled = false;

				// 入力チェック
				if(! _uc.CheckAll(this, true))
				{
					UForm.MessageError(this, inputCompany, "入力内容に誤りがあります。再入力して下さい。");
					buttonUpdate.Enabled = true;
					return;
				}

				// オンライン通信処理開始
				ExecuteUpdate();

				// 再入力禁止
				buttonUpdate.Enabled = false;

			}
			catch(Exception err0)
			{
				UForm.MessageError(this, err0);
			}
		}

		/// <summary>
		/// 入力制御
		/// </summary>
		private void InputComplete(object sender, InputResultEventArgs e)
		{
			bool oldResult = e.Result;

			try
			{
				// 検索失敗
				if(! e.Result)
				{
					// After a failed lookup the form is re-enabled, but the update button stays
					// off until a later input succeeds.
					_uc.FormEnabled(this, true);
					if(e.Complete)
					{
						uStatus.DisplayStatus(this);
					}
					buttonUpdate.Enabled = false;
					return;
				}

				if (oldResult)
				{
					// The update button is enabled only when every input passes the
					// non-interactive check.
					buttonUpdate.Enabled = _uc.CheckAll(this, false);
				}

				if(e.Complete)
				{
					uStatus.DisplayStatus(this);
				}

			}
			catch(Exception err0)
			{
				UForm.MessageError(this, err0);
			}
		}

		/// <summary>
		/// LOAD時
		/// </summary>
		private void CFSetting_Load(object sender, System.EventArgs e)
		{
			try
			{
				// Without the 0901 rank the form closes at once and Initialize never runs.
				if(! _uc.CheckRank(this, "0901", true))
				{
					buttonUpdate.Enabled = false;
					Close();
					return;
				}

				Initialize();
			}
			catch
			{}
		}

		#region 「閉じるボタン」による終了
		private void CFSetting_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			try
			{
				switch(e.CloseReason)
				{
				case CloseReason.UserClosing:         //ユーザーが、フォームの「閉じるボタン」をクリックする。
					// The user is asked to confirm only when changes are pending, and answering No
					// cancels the close.
					if(buttonUpdate.Enabled)  // 入力可能な初期状態では無かったら
					{
						if(! UForm.MessageYesNo(this, Common.Global.MESSAGE_Q_End))
						{
							e.Cancel = true;
						}
					}
					break;
				}
			}
			catch(Exception err0)
			{
				Common.Bf.Errorlog(err0);
			}
		}
		#endregion

		private void CheckBoxChanged(object sender, System.EventArgs e)
		{
			// Any checkbox toggle marks the form as changed, which enables saving and makes
			// closing ask for confirmation.
			buttonUpdate.Enabled = true;
		}

	}
}
