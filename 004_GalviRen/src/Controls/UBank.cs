/*
 * A WinForms user control that shows a bank, branch, deposit type, account number and account
 * holder on two read-only label rows beside a caption, and lets the user edit them through a
 * dialog opened by the "..." button. After the dialog returns OK, its values are copied into the
 * private fields and rendered into the labels. They are then compared with a snapshot taken before
 * the dialog opened, and any difference raises InputResult. Callers load values with Display,
 * validate with Check (which reports through SetError to an error icon and a status object looked
 * up from the containing form), and query Result, which runs Check once before answering. Layout
 * depends on DisplayOnly and the caption width and is recomputed on every Resize.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using GalviRen.Common;
using GalviRen.Data;

namespace GalviRen.Controls
{
	///<summary>
	///UBankクラスの実装です。
	///</summary>
	public class UBank : System.Windows.Forms.UserControl
	{
		#region 変数の宣言

		//--（フレームワーク変数の宣言）--

		private System.Windows.Forms.ErrorProvider _errorProvider;	//表示プロパティによりインスタンス化
		/// <summary>
		/// Filled lazily by UStatusBar.FindUStatus the first time a message must be shown; it stays
		/// null when no status object is found, and every writer checks for null before calling
		/// SetText.
		/// </summary>
		private UStatus _uStatus;									//ステータスバーの自動検索で用いる．（必要に応じて使用する）

		//--（外部プロパティ用の宣言）--

		/// <summary>
		/// 表示のみ（データ入力を行わない）場合に指定します．
		/// </summary>
		private bool _displayOnly = false;

		/// <summary>
		/// アクション（フォーカス取得,マウスがコントロール内にはいった時）に通知するメッセージ．
		/// </summary>
		private string _gaidance = "";

		/// <summary>
		/// チェックポリシー：未入力をエラーとして認識するか．
		/// </summary>
		private bool _errorNoInput = false;
		/// <summary>
		/// Result uses this flag so that Check(true) runs only on its first call; later calls
		/// report whatever status the last Check, SetError or ResetError left.
		/// </summary>
		private bool _firstCheck = false;	//Resizeイベント発行時に初期化が完了していない場合があるため不具合防止

		/// <summary>
		/// true：コントロールの制御を行う。
		/// </summary>
		private bool _input = true;		

		/// <summary>
		/// _copy remembers the requested Copy setting so that turning DisplayOnly off can restore
		/// the copy button, which DisplayOnly true hides.
		/// </summary>
		private bool _copy = false;			// true：コピーボタン使用
		/// <summary>
		/// Set by the copy button click and cleared only when the bank dialog actually changes one
		/// of the compared values.
		/// </summary>
		private bool _copyRequest = false;	// true：コピーが押下された

		private string _copyGaidance = "";		// （コピーボタン用）アクション（フォーカス取得,マウスがコントロール内にはいった時）に通知するメッセージ．

		/// <summary>
		/// 入力データ入力・変更を通知するためのイベントを追加する．
		/// </summary>
		[System.ComponentModel.Category("Users"),Description("入力結果を通知します。")]
		public event InputResultEventHandler InputResult;
		/// <summary>
		/// Raises the event only when a handler is attached; both click handlers in this class also
		/// test InputResult before building the arguments.
		/// </summary>
		protected virtual void OnInputResult(InputResultEventArgs e) 
		{
			if (this.InputResult != null) 
			{
				this.InputResult(this, e);
			}
		}

		/// <summary>
		/// 入力データ入力を通知するイベントが用いる処理。
		/// </summary>
		public delegate void InputResultEventHandler(object sender, InputResultEventArgs e);

		/// <summary>
		/// 各入力状態を定数で定義する
		/// </summary>
		public enum State 
		{
			Normal = 0,				//正常
			NotInput = 1,			//未入力.
			/// <summary>
			/// ResetError (and so Initialize) leaves the status here; it is neither Normal nor
			/// NotInput, so Result returns true for it.
			/// </summary>
			Initialize = 7,
			User = 8,				//関数(ユーザ)が設定したエラー
			InternalError = 9,		//内部エラー
		} 

		private int _captionWidth = 70;						//ラベルの大きさ（タイトル）
		private int _controlHeight  = 18;					//初期設定時のComboBoxコントロールの高さの保存

		//--------------(本体)-------------------------------------------------

		/// <summary>
		/// アクション（フォーカス取得,マウスがコントロール内にはいった時）に通知するメッセージを指定します。
		/// </summary>
		[System.ComponentModel.Category("Users"),Description("アクション(フォーカス取得,マウスがコントロール内にはいった時に通知するメッセージです。"),DefaultValue("")]
		public string Gaidance
		{
			get{return _gaidance;}
			set {_gaidance = value;}
		}		

		private string _aliasName = "";						//Caption.Left(4)を用いて名称作成

		/// <summary>
		/// タイトル(別名)を設定して下さい．
		/// </summary>
		[System.ComponentModel.Category("Users"),Description("タイトル(別名)を設定します"),DefaultValue("")]
		public string AliasName
		{
			get {return _aliasName;}
			set {_aliasName = value;}
		}
		/// <summary>
		/// ラベル（表示）のタイトルを指定します．
		/// </summary>
		[System.ComponentModel.Category("Users"),Description("タイトルを設定します"),DefaultValue("")]
		public string Caption
		{
			// The caption text also serves as the fallback name for AliasName in UBank_Load and
			// for the generated guidance prompts.
			get {return labelCaption.Text;}
			set {labelCaption.Text = value;}
		}		

		/// <summary>
		/// ラベル（表示）のタイトルの横幅を指定します．
		/// </summary>
		[System.ComponentModel.Category("Users"),Description("タイトルの幅を指定します")]
		public int CaptionWidth
		{
			get {return labelCaption.Size.Width;}
			// At run time only the label width changes here; the other children are repositioned
			// on the next Resize event, because ResizeControl reads labelCaption.Width.
			set {labelCaption.Width = _captionWidth = value;; if(this.DesignMode){ResizeControl();}}
		}		

		//----------------(銀行、支店、口座)-------------------------------------------------

		private short _bank = 0;
		private string _bankNamex = "";
		/// <summary>
		/// The plain name is the one rendered into inputBank1; the "x" variant is only passed to
		/// and from the dialog and cleared by Initialize.
		/// </summary>
		private string _bankName = "";

		/// <summary>
		/// 銀行を指定・取得します。
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.Category("Users"),Description("銀行を指定・取得します"),DefaultValue((short)0)]
		public short Bank
		{
			get {return _bank;}
			set
			{
				_bank = value;
			}
		}	

		/// <summary>
		/// 銀行名を指定・取得してください。
		/// </summary>
		[System.ComponentModel.Category("Users"),Description("銀行名を指定・取得します"),Browsable(false),DefaultValue("")]
		public string BankName
		{
			get {return _bankName;}
			set {_bankName = value;}
		}	

		/// <summary>
		/// 銀行名を指定・取得してください。
		/// </summary>
		[System.ComponentModel.Category("Users"),Description("銀行名を指定・取得します"),Browsable(false),DefaultValue("")]
		public string BankNamex
		{
			get {return _bankNamex;}
			set {_bankNamex = value;}
		}

		private int _shop = 0;
		private string _shopNamex = "";
		private string _shopName = "";

		/// <summary>
		/// 支店を指定・取得してください。
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.Category("Users"),Description("支店を指定・取得します"),DefaultValue((int)0)]
		public int Shop
		{
			get {return _shop;}
			set
			{
				_shop = value;
			}
		}	

		/// <summary>
		/// 支店名を指定・取得してください。
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.Category("Users"),Description("支店名を指定・取得します"),DefaultValue("")]
		public string ShopNamex
		{
			get {return _shopNamex;}
			set {_shopNamex = value;}
		}

		/// <summary>
		/// 支店名を指定・取得してください。
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.Category("Users"),Description("支店名を指定・取得します"),DefaultValue("")]
		public string ShopName
		{
			get {return _shopName;}
			set {_shopName = value;}
		}

		private short _type = 0;
		private string _account = "";
		private string _accountName = "";

		/// <summary>
		/// 預金種別を指定してください。
		/// </summary>　
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.Category("Users"),Description("預金種別を指定・取得します(1:普通 2:当座)"),DefaultValue((short)0)]
		public short Type
		{
			get {return _type;}
			set {_type = value;}
		}

		/// <summary>
		/// 預金口座番号を指定してください。
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.Category("Users"),Description("預金口座番号を指定・取得します"),DefaultValue("")]
		public string Account
		{
			get {return _account;}
			set
			{
				_account = value;
			}
		}	

		/// <summary>
		/// 預金口座名義人を指定してください。
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.Category("Users"),Description("預金口座名義人を指定・取得します"),DefaultValue("")]
		public string AccountName
		{
			get
			{
				// While bank and branch are both 0, an empty string is returned even if a name was
				// stored, e.g. after Display(0,…,0,…,"X") this getter gives "".
				if((_bank == 0) && (_shop == 0))
				{
					return "";
				}

				return _accountName;
			}
			set {_accountName = value;}
		}	

		/// <summary>
		/// コピーボタンを有効にします。
		/// </summary>
		[System.ComponentModel.Category("Users"),Description("コピーボタンを有効にするか設定・取得します。"),DefaultValue(false)]
		public bool Copy
		{
			get
			{
				// Reports the button's actual visibility rather than _copy, so it reads false
				// while DisplayOnly hides the button or while the control itself is not shown.
				if(buttonCopy.Visible == true)
				{
					return true;
				}
				else
				{
					return false;
				}

			}
			set
			{
				buttonCopy.Visible = _copy = value;
			}
		}
		/// <summary>
		/// コピーボタンが押下されたかどうか取得します。
		/// </summary>
		[System.ComponentModel.Category("Users"),Description("コピーボタンが押下されたかどうか取得します。"),Browsable(false),DefaultValue(false)]
		public bool CopyRequest
		{
			get{return _copyRequest;}
		}

		/// <summary>
		/// （コピーボタン用）アクション（フォーカス取得,マウスがコントロール内にはいった時）に通知するメッセージを指定します．
		/// </summary>
		[System.ComponentModel.Category("Users"),Description("コピーボタンのガイダンスメッセージの取得・設定を行います。"),DefaultValue("")]
		public string CopyGaidance
		{
			get{return _copyGaidance;}
			set
			{
				// Sets both the field and the button's own guidance in one assignment.
				buttonCopy.Gaidance = _copyGaidance = value;			
			}
		}

		/// <summary>
		/// データ入力を行わせる場合はtrue(初期設定)，行わない場合はfalseとしてください．
		/// </summary>
		[System.ComponentModel.Category("Users"),Description("預金内容を入力させるか否か指定又は取得を行います。"),DefaultValue(true)]
		public bool Input
		{
			get {return _input;}
			set
			{
				_input = value;
				
				// In the designer the second row always stays visible; at run time Input false
				// hides inputBank2. The value is also handed to the bank dialog.
				if(!this.DesignMode)
				{
					if(_input != true)
					{
						//入力結果表示部を見えなくする
						inputBank2.Visible = false;
						
					}
					else
					{
						//入力結果表示部を見えるようにする
						inputBank2.Visible = true;

					}
				}
			}
		}


		/// <summary>
		/// 表示のみ（データ入力を行わない）場合に指定します．
		/// </summary>
		[System.ComponentModel.Category("Users"),Description("表示のみで入力を行わない場合に指定します。"),DefaultValue(false)]
		public bool DisplayOnly
		{
			set
			{
				try
				{
					// An unchanged value returns early so no relayout happens. Only inputBank1 is
					// moved here; inputBank2 is repositioned by ResizeControl.
					if(_displayOnly == value){return;}
					_displayOnly = value;

					if(_displayOnly == true)
					{
						this.TabStop = false;
						buttonBank.Visible = false;
						buttonCopy.Visible = false;
						inputBank1.Left = labelCaption.Width;
						inputBank1.Width = this.Width - labelCaption.Width;
					}
					else
					{
						this.TabStop = true;
						buttonBank.Visible = true;
						buttonCopy.Visible = _copy;
						// Leaves a 2-pixel gap after the bank button, e.g. caption 70 and button
						// 20 put inputBank1 at 92, giving width 424 − 92 = 332 at the default
						// size.
						inputBank1.Left = labelCaption.Width + buttonBank.Width + 2;
						inputBank1.Width = this.Width - inputBank1.Left;
					}
				}
				catch(Exception e)
				{
					Bf.Errorlog(e);
				}
			}
			get {return _displayOnly;}
		}

		public bool EnabledControl
		{
			get
			{
				return buttonBank.Enabled;
			}
			set
			{
				buttonBank.Enabled = value;
				buttonCopy.Enabled = value;
				// Enabling while the UserControl itself holds focus hands focus to the bank
				// button.
				if(value && this.Focused)
				{
					buttonBank.Focus();
				}
			}
		}

		/// <summary>
		/// チェックポリシー：未入力をエラーとして認識するか指定します．
		/// </summary>
		[System.ComponentModel.Category("Users"),Description("チェックポリシー：未入力をエラーとして認識するか指定します。"),DefaultValue(false)]
		public bool ErrorNoInput
		{
			set
			{
				_errorNoInput = value;
				// A blue caption marks a required field, but only when it is editable;
				// CaptionHighlight(false) applies the same rule when restoring colour.
				if((_errorNoInput == true) && (_displayOnly == false))
				{
					labelCaption.ForeColor = Color.Blue;
				}
				else
				{
					labelCaption.ForeColor = SystemColors.ControlText;
				}
			}
			get {return _errorNoInput;}
		}
	
		/// <summary>
		/// このコントロールの入力結果ステータスを返します．
		/// </summary>
		[System.ComponentModel.Category("Users"),Description("このコントロールの入力結果ステータスを返します。"),Browsable(false)]
		public State Status
		{
			get {return _status;}
		}	

		/// <summary>
		/// このコントロールの入力結果メッセージを返します．
		/// </summary>
		[System.ComponentModel.Category("Users"),Description("このコントロールの入力結果メッセージを返します。"),Browsable(false)]
		public string StatusMessage
		{
			get
			{
				// Returns "" when there is no message, when the control is display-only, or when
				// it is hidden. Otherwise it returns the alias (or caption) passed through
				// Bf.SEditZL with 10, then a tab, then the message.
				if(_statusMessage == "")
				{
					return "";
				}
				
				if(_displayOnly == true)
				{
					return "";
				}

				if(this.Visible == false)
				{
					return "";
				}

				string tm;
				if(_aliasName != "")
				{
					tm = Bf.SEditZL(_aliasName,10);
				}
				else
				{
					tm = Bf.SEditZL(labelCaption.Text,10);
				}
				tm = tm + "\t" +_statusMessage;
				return tm;
			}
		}


		//--（外部プロパティ用の宣言）--

		//--（内部作業用変数の宣言）--

		private State _status = State.Normal;	//この部品の入力状態を取得する際に用いる．以下状態に応じて初期化が行われる．
		// Normal：通常初期化（関数未使用）
		// User：ユーザがSetErrorを使用してエラーメッセージを表示した場合．
		// NotInput:データが入力されていない場合（但し _errorNoInput が true）
		// InternalError：プログラム内一般状態

		private string _statusMessage = "";	//ステータスバーに出力するメッセージ
		
		/// <summary>
		/// Snapshot taken in buttonBank_Click before the dialog opens and compared after OK to
		/// decide whether InputResult is raised.
		/// </summary>
		private short saveBank = 0;
		private int saveShop = 0;
		private short saveType = 0;
		private string saveAccount = "";
		private string saveAccountName = "";
		#endregion
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label labelCaption;
		private UButton buttonBank;
		private UButton buttonCopy;
		private ULabel inputBank1;
		private ULabel inputBank2;

		public UBank()
		{
			// この呼び出しは、Windows.Forms フォーム デザイナで必要です。
			InitializeComponent();
		}

		#region アプリケーションの振る舞いに影響を及ぼす関連メソッド
	
		/// <summary>
		/// Clears all nine values and both label rows, then calls ResetError, so the status ends as
		/// Initialize rather than Normal.
		/// </summary>
		public void Initialize()
		{
			try
			{
				_bank = 0;
				_bankName = "";
				_bankNamex = "";
				_shop = 0;
				_shopName = "";
				_shopNamex = "";
				_type = 0;
				_account = "";
				_accountName = "";

				inputBank1.Text ="";
				inputBank2.Text ="";

				this.ForeColor = SystemColors.ControlText;

				ResetError();
			}
			catch(Exception e)
			{
				Bf.Errorlog(e);
			}
		}

		/// <summary>
		/// Copies the nine arguments without validating them and rebuilds both rows. The type name
		/// is looked up through LCodebook.GetName with Global.Company and the fixed code 151. It
		/// neither changes the status nor raises InputResult; on an exception it returns
		/// Bf.Errorlog's result.
		/// </summary>
		public bool Display(short bank,string bankName,string bankNamex,int shop,string shopName,string shopNamex,short type,string account,string accountName)
		{
			try
			{
				LCodebook pCodebook = new LCodebook();
			
				_bank = bank;
				_bankName = bankName;
				_bankNamex = bankNamex;

				_shop = shop;
				_shopName = shopName;
				_shopNamex = shopNamex;

				_type = type;
				_account = account;
				_accountName = accountName;

				inputBank1.Text = _bankName + "  " + _shopName;   //銀行IDを入力
				string name = pCodebook.GetName(Common.Global.Company,(short)151,(int)_type);
				inputBank2.Text = name+ "  "+_account +"  "+ _accountName;   //イニシャル入力結果

				return true;
			}
			catch(Exception ex)
			{
				return Bf.Errorlog(ex);
			}
		}


		/// <summary>
		/// 入力データの検証を行い，その入力データの状態により，true/falseを返します．
		/// </summary>
		public bool Result()
		{
			try
			{
				//表示のみの場合．
				if(_displayOnly == true){return true;}	//データ入力でない為入力結果はtrue(初期設定通り)
 
				// Only the first call runs Check(true), which may show the error icon and
				// overwrites any status set earlier, including a User status from SetError.
				if(_firstCheck == false)
				{
					Check(true);
					_firstCheck = true;
				}

				if(_status == State.Normal){return true;}

				// False only for a required field left empty. Any other state, including User from
				// SetError or InternalError, still yields true.
				if(_errorNoInput && (_status == State.NotInput))
				{
					return false;
				}

				return true;
			}
			catch(Exception ex)
			{
				return Bf.Errorlog(ex);
			}
		}

		/// <summary>
		/// タイトルを強調するメソッド（Boldにします）
		/// </summary>
		public void CaptionHighlight(bool bold)
		{
			try
			{
				if(bold == true)
				{

					labelCaption.Font = new Font(Common.Global.DefaultFontName,Common.Global.DefaultFontSize, FontStyle.Bold, GraphicsUnit.Point, ((System.Byte)(128)));;
					labelCaption.ForeColor = Color.Blue;
				}
				else
				{

					labelCaption.Font = new Font(Common.Global.DefaultFontName,Common.Global.DefaultFontSize, FontStyle.Regular, GraphicsUnit.Point, ((System.Byte)(128)));;
					
					if((_errorNoInput == true) && (_displayOnly == false))
					{
						labelCaption.ForeColor = Color.Blue;
					}
					else
					{
						labelCaption.ForeColor = SystemColors.ControlText;
					}
				}
			}
			catch(Exception ex)
			{
				Bf.Errorlog(ex);
			}
		}

		/// <summary>
		/// エラーメッセージを指定します．アイコンはユーザにより指定されたコントロールに右寄せで表示されます．
		/// </summary>
		/// <param name="errorMessage">エラーメッセージを指定します</param>
		public bool	SetError(string errorMessage)
		{
			try
			{	
				// The status becomes User for any message, even an empty one, and the method
				// returns false after a successful run.
				_status = State.User;
				_statusMessage = errorMessage;

				// The error provider is created on first use only when the control is editable,
				// with its icon left of the bank button. Once created, it is updated even if
				// DisplayOnly is turned on later.
				if(_displayOnly == false)
				{
					if(_errorProvider == null)
					{
						_errorProvider = new System.Windows.Forms.ErrorProvider(this);
						_errorProvider.ContainerControl = this;
						_errorProvider.SetIconAlignment(buttonBank,ErrorIconAlignment.MiddleLeft);
					}
				}
				if(_errorProvider != null)
				{
					_errorProvider.SetError(buttonBank,_statusMessage);
				}

				if(_uStatus == null) 
				{
					_uStatus = UStatusBar.FindUStatus(this.FindForm());
				}	
				
				if(_uStatus != null)
				{
					_uStatus.SetText(_statusMessage);
				}

				return false;
			}
			catch(Exception ex)
			{
				return Bf.Errorlog(ex);
			}
		}

		//--------------(入力結果「エラー状態」を解除するためのメソッド)---------------
		/// <summary>
		/// エラー状態を解除します．このメソッドを使用しない場合，エラー解除は初期化完了後自動で行われます．
		/// </summary>
		public void ResetError()
		{
			try
			{
				// Clears the message, the icon text and the status bar text, and leaves the status
				// as Initialize.
				_status = State.Initialize;
				_statusMessage = "";

				if(_errorProvider != null)
				{
					_errorProvider.SetError(buttonBank,"");
				}

				if(_uStatus == null) 
				{
					_uStatus = UStatusBar.FindUStatus(this.FindForm());
				}	
				
				if(_uStatus != null)
				{
					_uStatus.SetText(_statusMessage);
				}
			}
			catch(Exception ex)
			{
				Bf.Errorlog(ex);
			}
		}	

		//--------------(入力結果の「検証」を行うためのメソッド)---------------
		/// <summary>
		/// 入力データの検証を行います．
		/// </summary>
		public bool Check(bool errorShow)
		{
			try
			{
				bool ret = true;

				// The status starts from Normal on every call, so earlier User errors are
				// discarded.
				_status = State.Normal;
				_statusMessage = "";

				// Counts as empty only when all four values are unset. For example, bank 0, branch
				// 0 and type 1 is not empty, so the rows are rebuilt. Empty but not required stays
				// Normal and returns true with the rows untouched.
				if((_bank == 0) && (_shop == 0) && (_type == 0) && (_account == ""))
				{
					if(_errorNoInput)
					{
						_status = State.NotInput;
						_statusMessage = _aliasName + "は入力必須です。";
						ret = false;
					}
				}
				else
				{
					LCodebook pCodebook = new LCodebook();

					inputBank1.Text = _bankName + "  " + _shopName;                   //銀行を入力
					string name = pCodebook.GetName(Common.Global.Company,(short)151,(int)_type);
					inputBank2.Text = name+ "  "+_account +"  "+ _accountName;   //入力結果
				}

                // SetError would force the status to User, so the status computed above is saved
                // and restored. On success the empty message clears the icon and writes "" to the
                // status bar.
                if (_displayOnly == false){State checkStatus = _status; SetError(_statusMessage); _status = checkStatus;};
				return ret;
			}
			catch(Exception ex)
			{
				// Any exception leaves status InternalError with the exception text in the
				// message; the return value comes from Bf.Errorlog.
				_status = State.InternalError;
				_statusMessage ="(UBank)\r\n入力データの検証で内部エラーが発生しました。\r\n( "+ex.Message+" )";
				return Bf.Errorlog(ex);
			}
		}

		//------------( コントロールの大きさを設定します。)----------------

		private void ResizeControl()
		{
			try
			{
				int width = this.Width;
				int caption = labelCaption.Width;

                if (_displayOnly == false)
				{
					buttonBank.Visible = true;

					buttonBank.Left = caption;
					// The copy button sits inside the caption area, left of the bank button, e.g.
					// caption 70 minus width 20 minus 2 gives Left 48. inputBank2 starts at the
					// caption edge on the second row.
					buttonCopy.Left = caption - buttonCopy.Width - 2;
					inputBank1.Left = caption + buttonBank.Width + 2;
					inputBank1.Width = width -inputBank1.Left;

					inputBank2.Left = caption;
					inputBank2.Width = width -inputBank2.Left;
				}
				else
				{
					buttonBank.Visible = false;

					inputBank1.Left = caption;
					inputBank1.Width = width - caption;

					inputBank2.Left = caption;
					inputBank2.Width = width - caption;
				}	
				
				if(_controlHeight != this.Height){_controlHeight = this.Height;}
			}
			catch{}
		}

		#region コントロールイベント用メソッド

		//----------------( ユーザによるコントロールイベント用メソッド )--------------------

		//----------------( UBank_Loadは、コントロールがロードされるときに発生します。)----------------
		private void UBank_Load(object sender, System.EventArgs e)
		{
			try
			{
				// Empty AliasName falls back to the caption text at load, so required-field and
				// status messages built later carry a name.
				if(_aliasName == ""){_aliasName = labelCaption.Text;}
			}
			catch(Exception ex)
			{
				Bf.Errorlog(ex);
			}
		}

		//----------------( UBank_Resizeは、コントロールがサイズ変更されるときに発生します。)----------------
		private void UBank_Resize(object sender, System.EventArgs e)
		{
			ResizeControl();
		}

		//----------------( UBank_Enterは、コントロールに入力フォーカスが入ったときに発生します。)----------------
		private void UBank_Enter(object sender, System.EventArgs e)
		{
			try
			{
				if(_displayOnly == true){return;}

				// Focus entering reuses the mouse-enter guidance, except when display-only.
				UBank_MouseEnter(sender,e);
			}
			catch(Exception ex)
			{
				Bf.Errorlog(ex);
			}
		}

		//----------------( UBank_Leaveは、コントロールからフォーカスが離れたときに発生します。)----------------
		private void UBank_Leave(object sender, System.EventArgs e)
		{
			try
			{
				UBank_MouseLeave(sender,e);
			}
			catch(Exception ex)
			{
				Bf.Errorlog(ex);
			}
		}	

		//--------------------( ユーザが定義したイベント実行メソッド )----------------------

		//---------------------( UBank_MouseEnter、コントロール内にマウスポインタが入ったときに発生します。 )-------------------
		private void UBank_MouseEnter(object sender, System.EventArgs e)
		{
			try
			{
				if(_displayOnly == true){return;}
				if(buttonBank.Enabled == false){return;}

				//メッセージ作成
				string guide = "";
				// Priority is the current status message, then Gaidance, then a generated prompt
				// using AliasName or the caption with spaces removed. The required wording applies
				// when ErrorNoInput is set; opt stays empty, so the plain prompt reads name +
				// "を入力して下さい。…".
				if(_statusMessage != "")
				{
					guide = _statusMessage;
				}
				else if(_gaidance != "")
				{
					guide = _gaidance;
				}
				else
				{
					string opt = "";
					if(_errorNoInput)
					{
						if(_aliasName == "")
						{
							guide = labelCaption.Text.Trim().Replace(" ","") + "は入力必須です。(「…」ボタンで銀行検索，銀行口座入力が行えます。)";
						}
						else
						{
							guide = _aliasName + "は入力必須です。(「…」ボタンで銀行検索，銀行口座入力が行えます。)";
						}
					}

					if(guide == "")
					{
						if(_aliasName == "")
						{
							guide = labelCaption.Text.Trim().Replace(" ","") + "を" + opt + "入力して下さい。(「…」ボタンで銀行検索，銀行口座入力が行えます。)";
						}
						else
						{
							guide = _aliasName + "を" + opt + "入力して下さい。(「…」ボタンで銀行検索，銀行口座入力が行えます。)";
						}
					}
				}

				//-------------------
				if(_uStatus == null) 
				{
					_uStatus = UStatusBar.FindUStatus(this.FindForm());
				}	
				
				if(_uStatus != null)
				{
					_uStatus.SetText(guide);
				}
			}
			catch{}
		}


		//-----------------( UBank_MouseLeave、マウスポインタがコントロール内にある状態から外に移動したときに発生します。 )--------------
		private void UBank_MouseLeave(object sender, System.EventArgs e)
		{
			try
			{
				if(_displayOnly == true){return;}
				if(buttonBank.Enabled == false){return;}

				//---------------
				if(_uStatus != null) 
				{
					_uStatus = UStatusBar.FindUStatus(this.FindForm());
				}	
				
				// Leaving the control clears the status bar text; nothing happens when
				// display-only or when the bank button is disabled.
				if(_uStatus != null)
				{
					_uStatus.SetText("");
				}
			}
			catch{}
		}

		//---------------------( buttonBank_Enter、コントロールに入力フォーカスが入ったときに発生します。 )-------------------
		private void buttonBank_Enter(object sender, System.EventArgs e)
		{
			if(_displayOnly == true){return;}	

			// The copy button shares these handlers, so the caption turns bold and blue while
			// either button has focus.
			CaptionHighlight(true);
		}

		//---------------------( buttonBank_Leave、コントロールからフォーカスが離れたときに発生します。 )---------------------
		private void buttonBank_Leave(object sender, System.EventArgs e)
		{
			if(_displayOnly == true){return;}	

			CaptionHighlight(false);
		}

		//---------------------( buttonBank_Click、ユーザが定義したマウスクリックイベント )-------------------
		private void buttonBank_Click(object sender, System.EventArgs e)
		{
			try
			{
				//変更前の内容を保存
				saveBank = _bank;
				saveShop = _shop;
				saveType = _type;
				saveAccount = _account;
				saveAccountName = _accountName;

				//銀行入力用フォームを開く。
				CFBank FBank = new CFBank();
			
				FBank.Bank = _bank;
				FBank.BankNamex = _bankNamex;
				FBank.BankName = _bankName;

				FBank.Shop = _shop;
				FBank.ShopNamex = _shopNamex;
				FBank.ShopName = _shopName;

				FBank.Type = _type;
				FBank.Account = _account;
				FBank.AccountName = _accountName;
				FBank.Input = _input;

				//銀行入力用フォーム起動開始
				if(DialogResult.OK == FBank.Start(1))
				{
					//フォーム正常終了(入力したデータを外部変数に入力)
					_bank = FBank.Bank;
					_bankNamex = FBank.BankNamex;
					_bankName = FBank.BankName;

					_shop = FBank.Shop;
					_shopNamex = FBank.ShopNamex;
					_shopName = FBank.ShopName;
					
					_type = FBank.Type;
					_account = FBank.Account;
					_accountName = FBank.AccountName;

					//画面表示時の内容書き換え
					inputBank1.Text = FBank.BankName + "  " + FBank.ShopName;   //銀行IDを入力
					// This row uses the dialog's TypeName, whereas Display and Check look the type
					// name up through LCodebook.
					inputBank2.Text = FBank.TypeName+ "  "+FBank.Account +"  "+ FBank.AccountName;   //結果格納欄

					
					//前後で変数の内容が異なる場合に、入力結果を通知する
					if(_bank!= saveBank || _shop != saveShop || _type != saveType || _account != saveAccount || _accountName != saveAccountName)
					{
						// A real change clears any pending copy request before notifying
						// listeners.
						_copyRequest = false;
						if(InputResult != null)	
						{
							InputResultEventArgs rv = new InputResultEventArgs(true,"","",this.Name,true);
							OnInputResult(rv);
						}
					}
				}
			}
			catch(Exception ex)
			{
				Bf.Errorlog(ex);
			}
		}

		//---------------------( buttonCopy_Click、ユーザが定義したマウスクリックイベント( このボタンは、Copy外部プロパティがtrue時のみ有効　))-------------------
		private void buttonCopy_Click(object sender, System.EventArgs e)
		{
			try
			{
				//コピーボタンが押下された
				_copyRequest = true;

				if(InputResult != null)	
				{
					InputResultEventArgs rv = new InputResultEventArgs(true,"","CopyRequest",this.Name,true);
					OnInputResult(rv);
				}
			}
			catch(Exception ex)
			{
				Bf.Errorlog(ex);
			}
		}

		#endregion

		#endregion

		#region リソースの使用

		/// <summary>
		/// Releases only the designer components container before the base disposal; the error
		/// provider is created with this control as its container.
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

		#endregion

		#region コンポーネント デザイナで生成されたコード 

		/// <summary>
		/// The top row holds the caption, the bank button and inputBank1; the copy button and
		/// inputBank2 sit on the second row at Y 20. inputBank2's mouse events go through
		/// UBank_Enter and UBank_Leave, which reach the same guidance handlers.
		/// </summary>
		private void InitializeComponent()
		{
			this.labelCaption = new System.Windows.Forms.Label();
			this.inputBank2 = new GalviRen.Controls.ULabel();
			this.inputBank1 = new GalviRen.Controls.ULabel();
			this.buttonCopy = new GalviRen.Controls.UButton();
			this.buttonBank = new GalviRen.Controls.UButton();
			this.SuspendLayout();
			// 
			// labelCaption
			// 
			this.labelCaption.Location = new System.Drawing.Point(0, 0);
			this.labelCaption.Name = "labelCaption";
			this.labelCaption.Size = new System.Drawing.Size(70, 18);
			this.labelCaption.TabIndex = 3;
			this.labelCaption.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.labelCaption.MouseLeave += new System.EventHandler(this.UBank_MouseLeave);
			this.labelCaption.MouseEnter += new System.EventHandler(this.UBank_MouseEnter);
			// 
			// inputBank2
			// 
			this.inputBank2.Location = new System.Drawing.Point(77, 20);
			this.inputBank2.Name = "inputBank2";
			this.inputBank2.Size = new System.Drawing.Size(347, 18);
			this.inputBank2.TabIndex = 36;
			this.inputBank2.TabStop = false;
			this.inputBank2.MouseLeave += new System.EventHandler(this.UBank_Leave);
			this.inputBank2.MouseEnter += new System.EventHandler(this.UBank_Enter);
			// 
			// inputBank1
			// 
			this.inputBank1.Location = new System.Drawing.Point(97, 0);
			this.inputBank1.Name = "inputBank1";
			this.inputBank1.Size = new System.Drawing.Size(327, 18);
			this.inputBank1.TabIndex = 35;
			this.inputBank1.TabStop = false;
			this.inputBank1.MouseLeave += new System.EventHandler(this.UBank_MouseLeave);
			this.inputBank1.MouseEnter += new System.EventHandler(this.UBank_MouseEnter);
			// 
			// buttonCopy
			// 
			this.buttonCopy.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonCopy.Location = new System.Drawing.Point(54, 20);
			this.buttonCopy.Name = "buttonCopy";
			this.buttonCopy.Size = new System.Drawing.Size(20, 18);
			this.buttonCopy.TabIndex = 8;
			this.buttonCopy.Text = "↑";
			this.buttonCopy.Visible = false;
			this.buttonCopy.Click += new System.EventHandler(this.buttonCopy_Click);
			this.buttonCopy.Leave += new System.EventHandler(this.buttonBank_Leave);
			this.buttonCopy.Enter += new System.EventHandler(this.buttonBank_Enter);
			// 
			// buttonBank
			// 
			this.buttonBank.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonBank.Gaidance = "銀行検索フォームを開きます。";
			this.buttonBank.Location = new System.Drawing.Point(76, 0);
			this.buttonBank.Name = "buttonBank";
			this.buttonBank.Size = new System.Drawing.Size(20, 18);
			this.buttonBank.TabIndex = 4;
			this.buttonBank.Text = "...";
			this.buttonBank.Click += new System.EventHandler(this.buttonBank_Click);
			this.buttonBank.Leave += new System.EventHandler(this.buttonBank_Leave);
			this.buttonBank.Enter += new System.EventHandler(this.buttonBank_Enter);
			// 
			// UBank
			// 
			this.Controls.Add(this.inputBank2);
			this.Controls.Add(this.inputBank1);
			this.Controls.Add(this.buttonCopy);
			this.Controls.Add(this.buttonBank);
			this.Controls.Add(this.labelCaption);
			this.Name = "UBank";
			this.Size = new System.Drawing.Size(424, 39);
			this.Load += new System.EventHandler(this.UBank_Load);
			this.Leave += new System.EventHandler(this.UBank_Leave);
			this.Resize += new System.EventHandler(this.UBank_Resize);
			this.Enter += new System.EventHandler(this.UBank_Enter);
			this.ResumeLayout(false);

		}

		#endregion

	}
}
