/*
 * A bank and branch picker form. The user types a bank and a branch, each as a code, a kana name
 * or a full-width name. The search builds SQL against the LBank table and sends it through an
 * online request. Result rows come back through an event and are added to the sheet, each tagged
 * with its record. Double-clicking or right-clicking a row copies that record into the _bank/_shop
 * fields and the labels. In input mode, the confirm button also needs a deposit type, an account
 * number and a holder name. Set the properties and Input before calling Start, because Start reads
 * them to prefill the labels and lay out the form.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using GalviRen.Controls;
using GalviRen.Common;
using GalviRen.Forms;
using static GalviRen.Forms.Login;
using GalviRen.Data;
using GalviRen.Interface;
using GalviRen.Compute;

namespace GalviRen
{
	/// <summary>
	/// 銀行選択
	/// ダイアログ
	/// </summary>
	public class CFBank : System.Windows.Forms.Form
	{
		// 内部変数
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Shared helper for this form: it initialises the controls, enables or disables the whole
		/// form around a search, toggles display-only on panels, and runs the full validation used
		/// by the confirm button.
		/// </summary>
		private Uc _uc = new Uc();					// 初期化クラス
		/// <summary>
		/// Set by Start(int). A value of 1 shows the form modally with the input panel; any other
		/// value shows it modelessly with the input panel and confirm button hidden.
		/// </summary>
		private int _mode = 0;						// 開始時のフォームのモード
		/// <summary>
		/// Cleared only by the parameterless Start. While false, double-click and right-click
		/// selection return without copying anything.
		/// </summary>
		private bool _dialog = true;				// ダイアログ起動か否か
		/// <summary>
		/// When false, Start hides the input panel and enlarges the sheet, and a row selection
		/// closes the form with OK at once.
		/// </summary>
		private bool _input = true;					// 入力画面ありか否か

		// 抽出条件
		private short _bank					= 0;	// 銀行
		/// <summary>
		/// The kana (x) and full-width name pairs are prefilled through the properties and
		/// overwritten when a row is selected or the clear button is pressed.
		/// </summary>
		private string _bankNamex		= "";	// 銀行名
		private string _bankName		= "";	// 銀行名

		/// <summary>
		/// The branch code is an int, while the bank code is a short.
		/// </summary>
		private int _shop						= 0;	// 銀行支店
		private string _shopNamex		= "";	// 銀行支店名
		private string _shopName		= "";	// 銀行支店名

		// インスタンス
		private GalviRen.Data.LBank _lBank				= new GalviRen.Data.LBank();
		/// <summary>
		/// Reused for every search: ExecuteSearch fills its request part t, and ExecuteSearchResult
		/// parses each reply row into its part h.
		/// </summary>
		private GalviRen.Interface.Cs900i _cs900i = new GalviRen.Interface.Cs900i();

		// 印刷用
		private string _printCondition = "";			// 検索条件

		//パラメータ設定用クラス
		GalviRen.Controls.SheetHandling.StructPara _p;


		private System.Windows.Forms.GroupBox groupBoxCondition;
		private GalviRen.Controls.UStatus uStatus;
		private GalviRen.Controls.UText inputName;
		private GalviRen.Controls.UText inputAccount;
		private GalviRen.Controls.UCode inputType;
		private GalviRen.Controls.UNumeric inputCount;
		private GalviRen.Controls.UText inputBankName;
		private GalviRen.Controls.UText inputBankNamex;
		private GalviRen.Controls.UNumeric inputBank;
		private GalviRen.Controls.UText inputShopName;
		private GalviRen.Controls.UText inputShopNamex;
		private GalviRen.Controls.UNumeric inputShop;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Panel panelInput;
		private GalviRen.Controls.UButton buttonClear;
		private GalviRen.Controls.UButton buttonSearch;
		private GalviRen.Controls.UButton buttonCancel;
		private GalviRen.Controls.UButton buttonUpdate;
		private System.Windows.Forms.Panel panelCond;
		private GalviRen.Controls.ULabels labelShop;
		private GalviRen.Controls.ULabels labelBank;
		private GalviRen.Controls.ULabel labelShopName;
		private GalviRen.Controls.ULabel labelBankName;
		/// <summary>
		/// Each result row carries its LBank record as a tag, which the double-click handler reads
		/// back.
		/// </summary>
		private GalviRen.Controls.USheet uSheet;

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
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

		/// <summary>
		/// Besides the layout, this wires each of the six search-criteria controls to its own
		/// InputResult handler, and the deposit type, account and holder-name inputs to
		/// UpdateEnabled.
		/// </summary>
		private void InitializeComponent()
		{
			#region Windows フォーム デザイナで生成されたコード 
			this.buttonSearch = new GalviRen.Controls.UButton();
			this.panelInput = new System.Windows.Forms.Panel();
			this.labelShopName = new GalviRen.Controls.ULabel();
			this.labelBankName = new GalviRen.Controls.ULabel();
			this.labelShop = new GalviRen.Controls.ULabels();
			this.labelBank = new GalviRen.Controls.ULabels();
			this.buttonClear = new GalviRen.Controls.UButton();
			this.label2 = new System.Windows.Forms.Label();
			this.inputName = new GalviRen.Controls.UText();
			this.inputAccount = new GalviRen.Controls.UText();
			this.inputType = new GalviRen.Controls.UCode();
			this.buttonCancel = new GalviRen.Controls.UButton();
			this.buttonUpdate = new GalviRen.Controls.UButton();
			this.groupBoxCondition = new System.Windows.Forms.GroupBox();
			this.inputCount = new GalviRen.Controls.UNumeric();
			this.label1 = new System.Windows.Forms.Label();
			this.panelCond = new System.Windows.Forms.Panel();
			this.inputShopName = new GalviRen.Controls.UText();
			this.inputShopNamex = new GalviRen.Controls.UText();
			this.inputShop = new GalviRen.Controls.UNumeric();
			this.inputBankName = new GalviRen.Controls.UText();
			this.inputBankNamex = new GalviRen.Controls.UText();
			this.inputBank = new GalviRen.Controls.UNumeric();
			this.uSheet = new GalviRen.Controls.USheet();
			this.uStatus = new GalviRen.Controls.UStatus();
			this.panelInput.SuspendLayout();
			this.groupBoxCondition.SuspendLayout();
			this.panelCond.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonSearch
			// 
			this.buttonSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.buttonSearch.ButtonColor = GalviRen.Controls.UButton.ButtonType.None;
			this.buttonSearch.Gaidance = "入力した検索条件に合致する銀行・支店を照会します。";
			this.buttonSearch.Location = new System.Drawing.Point(566, 8);
			this.buttonSearch.Name = "buttonSearch";
			this.buttonSearch.Size = new System.Drawing.Size(103, 24);
			this.buttonSearch.TabIndex = 2;
			this.buttonSearch.Text = "照会(&S)";
			this.buttonSearch.Click += new System.EventHandler(this.buttonSearch_Click);
			// 
			// panelInput
			// 
			this.panelInput.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                 this.labelShopName,
                                                                 this.labelBankName,
                                                                 this.labelShop,
                                                                 this.labelBank,
                                                                 this.buttonClear,
                                                                 this.label2,
                                                                 this.inputName,
                                                                 this.inputAccount,
                                                                 this.inputType});
			this.panelInput.Location = new System.Drawing.Point(4, 88);
			this.panelInput.Name = "panelInput";
			this.panelInput.Size = new System.Drawing.Size(504, 84);
			this.panelInput.TabIndex = 6;
			// 
			// labelShopName
			// 
			this.labelShopName.Location = new System.Drawing.Point(114, 40);
			this.labelShopName.Name = "labelShopName";
			this.labelShopName.Size = new System.Drawing.Size(230, 18);
			this.labelShopName.TabIndex = 13;
			this.labelShopName.TabStop = false;
			// 
			// labelBankName
			// 
			this.labelBankName.Location = new System.Drawing.Point(114, 20);
			this.labelBankName.Name = "labelBankName";
			this.labelBankName.Size = new System.Drawing.Size(230, 18);
			this.labelBankName.TabIndex = 12;
			this.labelBankName.TabStop = false;
			// 
			// labelShop
			// 
			this.labelShop.Caption = "支店";
			this.labelShop.Location = new System.Drawing.Point(5, 40);
			this.labelShop.Name = "labelShop";
			this.labelShop.Size = new System.Drawing.Size(107, 18);
			this.labelShop.TabIndex = 11;
			this.labelShop.TabStop = false;
			this.labelShop.TextHAlign = 1; // HorizontalAlignment.Right
			// 
			// labelBank
			// 
			this.labelBank.Caption = "銀行";
			this.labelBank.Location = new System.Drawing.Point(5, 20);
			this.labelBank.Name = "labelBank";
			this.labelBank.Size = new System.Drawing.Size(107, 18);
			this.labelBank.TabIndex = 10;
			this.labelBank.TabStop = false;
			this.labelBank.TextHAlign = 1; // HorizontalAlignment.Right
			// 
			// buttonClear
			// 
			this.buttonClear.ButtonColor = GalviRen.Controls.UButton.ButtonType.None;
			this.buttonClear.Gaidance = "この顧客の銀行登録内容を消去します。";
			this.buttonClear.Location = new System.Drawing.Point(348, 19);
			this.buttonClear.Name = "buttonClear";
			this.buttonClear.Size = new System.Drawing.Size(68, 20);
			this.buttonClear.TabIndex = 6;
			this.buttonClear.Text = "消去";
			this.buttonClear.Click += new System.EventHandler(this.buttonClear_Click);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(-2, 0);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(122, 16);
			this.label2.TabIndex = 0;
			this.label2.Tag = "*";
			this.label2.Text = "[ 現在の銀行内容 ]";
			// 
			// inputName
			// 
			this.inputName.AliasName = "銀行名義人";
			this.inputName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.inputName.Caption = "名義人";
			this.inputName.CaptionWidth = 60;
			this.inputName.Gaidance = "銀行口座の名義人を半角カナで入力して下さい。";
			this.inputName.InputType = GalviRen.Controls.UText.Type.XK; // InputPatternKana;
			this.inputName.Location = new System.Drawing.Point(273, 63);
			this.inputName.Name = "inputName";
			this.inputName.Size = new System.Drawing.Size(215, 18);
			this.inputName.TabIndex = 9;
			this.inputName.TextLength = 40;
			this.inputName.InputResult += new GalviRen.Controls.UText.InputResultEventHandler(this.UpdateEnabled);
			// 
			// inputAccount
			// 
			this.inputAccount.AliasName = "銀行口座番号";
			this.inputAccount.Caption = "口座番号";
			this.inputAccount.CaptionWidth = 60;
			this.inputAccount.Gaidance = "銀行口座番号を数字で入力して下さい。";
			this.inputAccount.InputType = GalviRen.Controls.UText.Type.Numeric; // InputPatternNumber;
			this.inputAccount.Location = new System.Drawing.Point(150, 63);
			this.inputAccount.Name = "inputAccount";
			this.inputAccount.Size = new System.Drawing.Size(120, 18);
			this.inputAccount.TabIndex = 8;
			this.inputAccount.InputResult += new GalviRen.Controls.UText.InputResultEventHandler(this.UpdateEnabled);
			// 
			// inputType
			// 
			this.inputType.Caption = "預金種別";
			this.inputType.Code32 = 0;
			this.inputType.CodeKey = 151; // 預金種別
			this.inputType.InputType = GalviRen.Controls.UCode.Type.Codebook;
			this.inputType.Location = new System.Drawing.Point(5, 63);
			this.inputType.Name = "inputType";
			this.inputType.Size = new System.Drawing.Size(139, 18);
			this.inputType.TabIndex = 7;
			this.inputType.InputResult += new GalviRen.Controls.UCode.InputResultEventHandler(this.UpdateEnabled);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.buttonCancel.ButtonColor = GalviRen.Controls.UButton.ButtonType.None;
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel; // DialogResult.Cancel;
			this.buttonCancel.Gaidance = "このフォームを閉じます。内容は変更されません。";
			this.buttonCancel.Location = new System.Drawing.Point(566, 58);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(103, 24);
			this.buttonCancel.TabIndex = 4;
			this.buttonCancel.Text = "終了(&E)";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// buttonUpdate
			// 
			this.buttonUpdate.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.buttonUpdate.ButtonColor = GalviRen.Controls.UButton.ButtonType.None;
			this.buttonUpdate.Gaidance = "入力した内容で確定します。";
			this.buttonUpdate.Location = new System.Drawing.Point(566, 33);
			this.buttonUpdate.Name = "buttonUpdate";
			this.buttonUpdate.Size = new System.Drawing.Size(103, 24);
			this.buttonUpdate.TabIndex = 3;
			this.buttonUpdate.Text = "確定(&U)";
			this.buttonUpdate.Click += new System.EventHandler(this.buttonUpdate_Click);
			// 
			// groupBoxCondition
			// 
			this.groupBoxCondition.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.groupBoxCondition.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                    this.inputCount});
			this.groupBoxCondition.Location = new System.Drawing.Point(512, 141);
			this.groupBoxCondition.Name = "groupBoxCondition";
			this.groupBoxCondition.Size = new System.Drawing.Size(156, 33);
			this.groupBoxCondition.TabIndex = 7;
			this.groupBoxCondition.TabStop = false;
			// 
			// inputCount
			// 
			this.inputCount.BackColor = System.Drawing.SystemColors.Control;
			this.inputCount.Caption = "検索件数";
			this.inputCount.CaptionWidth = 60;
			this.inputCount.DisplayOnly = true;
			this.inputCount.Format = "#,###";
			this.inputCount.InputType = GalviRen.Controls.UNumeric.Type.Code;
			this.inputCount.Location = new System.Drawing.Point(16, 10);
			this.inputCount.Name = "inputCount";
			this.inputCount.Size = new System.Drawing.Size(132, 18);
			this.inputCount.TabIndex = 0;
			this.inputCount.TabStop = false;
			this.inputCount.UnitCaption = " 件";
			this.inputCount.UnitWidth = 25;
			this.inputCount.Value = new System.Decimal(new int[] {
                                                             0,
                                                             0,
                                                             0,
                                                             0});
			// 
			// label1
			// 
			this.label1.BackColor = System.Drawing.SystemColors.Control;
			this.label1.Location = new System.Drawing.Point(3, 9);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(72, 16);
			this.label1.TabIndex = 0;
			this.label1.Tag = "*";
			this.label1.Text = "[ 検索条件 ]";
			// 
			// panelCond
			// 
			this.panelCond.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                this.inputShopName,
                                                                this.inputShopNamex,
                                                                this.inputShop,
                                                                this.inputBankName,
                                                                this.inputBankNamex,
                                                                this.inputBank});
			this.panelCond.Location = new System.Drawing.Point(80, 2);
			this.panelCond.Name = "panelCond";
			this.panelCond.Size = new System.Drawing.Size(380, 84);
			this.panelCond.TabIndex = 1;
			// 
			// inputShopName
			// 
			this.inputShopName.AliasName = "銀行支店名(全角)";
			this.inputShopName.Caption = "( 全角 )";
			this.inputShopName.Gaidance = "銀行支店名を全角で入力して下さい。";
			this.inputShopName.InputType = GalviRen.Controls.UText.Type.Z; // InputPatternKanjiKana;
			this.inputShopName.Location = new System.Drawing.Point(104, 62);
			this.inputShopName.Name = "inputShopName";
			this.inputShopName.Size = new System.Drawing.Size(260, 18);
			this.inputShopName.TabIndex = 5;
			this.inputShopName.TextLength = 80;
			this.inputShopName.InputResult += new GalviRen.Controls.UText.InputResultEventHandler(this.inputShopName_InputResult);
			// 
			// inputShopNamex
			// 
			this.inputShopNamex.AliasName = "銀行支店名(カナ)";
			this.inputShopNamex.Caption = "( カ ナ )";
			this.inputShopNamex.Gaidance = "銀行支店名を半角カナで入力して下さい。";
			this.inputShopNamex.InputType = GalviRen.Controls.UText.Type.XK; // InputPatternKana;
			this.inputShopNamex.Location = new System.Drawing.Point(104, 43);
			this.inputShopNamex.Name = "inputShopNamex";
			this.inputShopNamex.Size = new System.Drawing.Size(260, 18);
			this.inputShopNamex.TabIndex = 4;
			this.inputShopNamex.TextLength = 80;
			this.inputShopNamex.InputResult += new GalviRen.Controls.UText.InputResultEventHandler(this.inputShopNamex_InputResult);
			// 
			// inputShop
			// 
			this.inputShop.AliasName = "銀行支店";
			this.inputShop.BackColor = System.Drawing.SystemColors.Control;
			this.inputShop.Caption = "支店";
			this.inputShop.CaptionWidth = 50;
			this.inputShop.Format = "###";
			this.inputShop.Gaidance = "銀行支店コードを入力して下さい。";
			this.inputShop.InputType = GalviRen.Controls.UNumeric.Type.Code;
			this.inputShop.Location = new System.Drawing.Point(4, 43);
			this.inputShop.Name = "inputShop";
			this.inputShop.Size = new System.Drawing.Size(88, 18);
			this.inputShop.TabIndex = 3;
			this.inputShop.Value = new System.Decimal(new int[] {
                                                           0,
                                                           0,
                                                           0,
                                                           0});
			this.inputShop.InputResult += new GalviRen.Controls.UNumeric.InputResultEventHandler(this.inputShop_InputResult);
			// 
			// inputBankName
			// 
			this.inputBankName.AliasName = "銀行名(全角)";
			this.inputBankName.Caption = "( 全角 )";
			this.inputBankName.Gaidance = "銀行名を全角で入力して下さい。";
			this.inputBankName.InputType = GalviRen.Controls.UText.Type.Z; // InputPatternKanjiKana;
			this.inputBankName.Location = new System.Drawing.Point(104, 23);
			this.inputBankName.Name = "inputBankName";
			this.inputBankName.Size = new System.Drawing.Size(260, 18);
			this.inputBankName.TabIndex = 2;
			this.inputBankName.TextLength = 80;
			this.inputBankName.InputResult += new GalviRen.Controls.UText.InputResultEventHandler(this.inputBankName_InputResult);
			// 
			// inputBankNamex
			// 
			this.inputBankNamex.AliasName = "銀行名(カナ)";
			this.inputBankNamex.Caption = "( カ ナ )";
			this.inputBankNamex.Gaidance = "銀行名を半角カナで入力して下さい。";
			this.inputBankNamex.InputType = GalviRen.Controls.UText.Type.XK; // InputPatternKana;
			this.inputBankNamex.Location = new System.Drawing.Point(104, 4);
			this.inputBankNamex.Name = "inputBankNamex";
			this.inputBankNamex.Size = new System.Drawing.Size(260, 18);
			this.inputBankNamex.TabIndex = 1;
			this.inputBankNamex.TextLength = 80;
			this.inputBankNamex.InputResult += new GalviRen.Controls.UText.InputResultEventHandler(this.inputBankNamex_InputResult);
			// 
			// inputBank
			// 
			this.inputBank.BackColor = System.Drawing.SystemColors.Control;
			this.inputBank.Caption = "銀行";
			this.inputBank.CaptionWidth = 50;
			this.inputBank.Format = "####";
			this.inputBank.Gaidance = "銀行コードを入力して下さい。";
			this.inputBank.InputType = GalviRen.Controls.UNumeric.Type.Code;
			this.inputBank.Location = new System.Drawing.Point(4, 4);
			this.inputBank.Name = "inputBank";
			this.inputBank.Size = new System.Drawing.Size(88, 18);
			this.inputBank.TabIndex = 0;
			this.inputBank.Value = new System.Decimal(new int[] {
                                                          0,
                                                          0,
                                                          0,
                                                          0});
			this.inputBank.InputResult += new GalviRen.Controls.UNumeric.InputResultEventHandler(this.inputBank_InputResult);
			// 
			// uSheet
			// 
			this.uSheet.ActiveColumnIndex = 0;
			this.uSheet.ActiveRowIndex = 0;
			this.uSheet.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.uSheet.Location = new System.Drawing.Point(4, 177);
			this.uSheet.Name = "uSheet";
			this.uSheet.Size = new System.Drawing.Size(664, 104);
			this.uSheet.TabIndex = 9;
			this.uSheet.SheetDoubleClick += new GalviRen.Controls.USheet.SheetDoubleClickEventHandler(this.uSheet_SheetDoubleClick);
			this.uSheet.SheetSettingComplete += new GalviRen.Controls.USheet.SheetSettingCompleteEventHandler(this.uSheet_SheetSettingComplete);
			this.uSheet.SheetSelected += new GalviRen.Controls.USheet.SheetSelectedEventHandler(this.uSheet_SheetSelected);
			// 
			// uStatus
			// 
			this.uStatus.Location = new System.Drawing.Point(0, 284);
			this.uStatus.Name = "uStatus";
			this.uStatus.ShowItemToolTips = true;
			this.uStatus.Size = new System.Drawing.Size(672, 22);
			this.uStatus.TabIndex = 8;
			this.uStatus.Text = "uStatus1";
			// 
			// CFBank
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(672, 306);
			this.Controls.Add(this.uSheet);
			this.Controls.Add(this.panelCond);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.buttonUpdate);
			this.Controls.Add(this.groupBoxCondition);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.panelInput);
			this.Controls.Add(this.buttonSearch);
			this.Controls.Add(this.uStatus);
			this.KeyPreview = true;
			this.MinimumSize = new System.Drawing.Size(672, 304);
			this.Name = "CFBank";
			this.ShowInTaskbar = false;
			this.Text = "銀行検索";
			this.Load += new System.EventHandler(this.CFBank_Load);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.CFBank_FormClosed);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CFBank_FormClosing);
			this.panelInput.ResumeLayout(false);
			this.groupBoxCondition.ResumeLayout(false);
			this.panelCond.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		///  検索する銀行
		///  </summary>
		public short Bank
		{
			get
			{
				return _bank;
			}
			set
			{
				_bank = value;
			}
		}
		/// <summary>
		///  検索する銀行名カナ
		///  </summary>
		public string BankNamex
		{
			get
			{
				return _bankNamex;
			}
			set
			{
				_bankNamex = value;
			}
		}
		/// <summary>
		///  検索する銀行名全角
		///  </summary>
		public string BankName
		{
			get
			{
				return _bankName;
			}
			set
			{
				_bankName = value;
			}
		}
		/// <summary>
		///  検索する支店
		///  </summary>
		public int Shop
		{
			get
			{
				return _shop;
			}
			set
			{
				_shop = value;
			}
		}
		/// <summary>
		///  検索する支店名カナ
		///  </summary>
		public string ShopNamex
		{
			get
			{
				return _shopNamex;
			}
			set
			{
				_shopNamex = value;
			}
		}
		/// <summary>
		///  検索する支店名全角
		///  </summary>
		public string ShopName
		{
			get
			{
				return _shopName;
			}
			set
			{
				_shopName = value;
			}
		}
		/// <summary>
		/// 預金種別
		/// </summary>
		public short Type
		{
			// Unlike Bank and Shop, this reads and writes the input control directly, so it always
			// reflects what is on screen.
			get
			{
				return inputType.Code;
			}
			set
			{
				inputType.Code = value;
			}
		}
		/// <summary>
		/// 預金種別名
		/// </summary>
		public string TypeName
		{
			get
			{
				return inputType.CodeName;
			}
		}
		/// <summary>
		/// 銀行口座番号
		/// </summary>
		public string Account
		{
			// Account and AccountName also go straight to their text controls, so a caller can
			// prefill them before Start.
			get
			{
				return inputAccount.Text;
			}
			set
			{
				inputAccount.Text = value;
			}
		}
		/// <summary>
		/// 銀行名義人
		/// </summary>
		public string AccountName
		{
			get
			{
				return inputName.Text;
			}
			set
			{
				inputName.Text = value;
			}
		}


		/// <summary>
		///  入力画面ありか否か
		///  </summary>
		public bool Input
		{
			// Read by Start(int) and by the double-click handler, so set it before showing the
			// form.
			get
			{
				return _input;
			}
			set
			{
				_input = value;
			}
		}

		public CFBank()
		{
			// 
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
			// An initialisation failure is only logged, so the constructor still returns a usable
			// form.
			try
			{
				// 初期化
				_uc.Initialize(this);
			}
			catch (Exception e)
			{
				// エラー処理
				Bf.Errorlog(e);
			}
		}

		/// <summary>
		/// フォーム起動時の情報を設定して表示する
		/// </summary>
		/// <param name="startMode">フォームの開始モード
		/// 1 = ダイアログ、0 = モードレスダイアログ
		/// </param>
		/// <returns>表示後のダイアログの結果</returns>
		public DialogResult Start(int startMode)
		{
			// Any exception here is logged and reported to the caller as DialogResult.Abort.
			try
			{
				// 開始モードを保存する
				_mode = startMode;

				// フォーム初期化以下、定型の処理
				FormInitialize();

				// A nonzero bank code is shown zero-padded to four digits (for example 5 shows as
				// "0005"); a code of 0 shows as blank.
				if (_bank != 0)
				{
					labelBank.Text = _bank.ToString("0000");
				}
				else
				{
					labelBank.Text = "";
				}
				labelBankName.Text = _bankName;
				if (_shop != 0)
				{
					labelShop.Text = _shop.ToString(Global.EditShop);
				}
				else
				{
					labelShop.Text = "";
				}
				labelShopName.Text = _shopName;

				// Without input, the condition group moves up to where the input panel was and the
				// sheet takes the freed space.
				if (!_input)
				{
					// 検索条件・移動
					groupBoxCondition.Top = panelInput.Top;
					// 検索結果・領域拡大
					uSheet.Top = panelInput.Top + 40;
					// Example: with a form height of 306 and the panel top at 88, the sheet starts
					// at 128 and is 306 - 128 - 60 = 118 high.
					uSheet.Height = this.Height - uSheet.Top - 60;
					uSheet.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
					// 入力条件・非表示
					panelInput.Visible = false;
					// 確定・非表示
					buttonUpdate.Visible = false;
				}

				// ShowDialog blocks until the form closes, so the returned DialogResult is final.
				// Show returns at once, so in modeless mode the value is read before the user has
				// done anything.
				if (_mode == 1)
				{
					// ダイアログとして表示する
					// ※カーソル位置は呼び出し側で明示的に変更
					ShowDialog();

				}
				else
				{
					// モードレスダイアログとして表示する
					// ※カーソル位置は呼び出し側で明示的に変更
					Show();
				}
				// Processes pending window messages before the result is read and returned.
				Application.DoEvents();
				Application.DoEvents();

				return DialogResult;
			}
			catch (Exception e)
			{
				// エラー処理
				Bf.Errorlog(e);
				// 開始失敗
				return DialogResult.Abort;
			}
		}

		/// <summary>
		/// 検索専用
		/// </summary>
		public void Start()
		{
			// This search-only entry point does not go through FormInitialize. It hides the input
			// area and clears _dialog, so rows can be browsed but not picked.
			try
			{
				panelInput.Visible = false;
				buttonUpdate.Visible = false;
				_dialog = false;
				Show();
			}
			catch (Exception e)
			{
				Bf.Errorlog(e);
			}
		}


		// フォーム初期化
		// 起動モードによって、以下の処理を行います。
		private void FormInitialize()
		{
			// The search button starts disabled and is enabled only by SearchEnabled once both a
			// bank criterion and a branch criterion are present.
			try
			{
				// ボタンの初期値設定
				buttonSearch.Enabled = false;
				buttonUpdate.Enabled = false;

				// フォームの表示パターン変更
				if (_mode == 1)
				{
					panelInput.Visible = true;
				}
				else
				{
					// Modeless layout: the input panel is hidden, the condition group moves to top
					// 90, and the form gets a taskbar entry.
					this.SuspendLayout();

					panelInput.Visible = false;
					groupBoxCondition.Top = 90;

					buttonUpdate.Enabled = false;
					this.ShowInTaskbar = true;
					buttonUpdate.Visible = false;
					this.ResumeLayout();

				}


				// USheetの初期化
				uSheet.Function = GalviRen.Forms.App.FunctionID.Cs900;
				// Function is assigned first because SetupLayout is called after it for this
				// function ID.
				uSheet.SetupLayout();
			}
			catch (Exception e)
			{
				// エラー処理
				Bf.Errorlog(e);
			}
		}

		// 検索クエリの発行
		private bool ExecuteSearch()
		{
			// The form stays disabled until ExecuteSearchResult re-enables it on the End action,
			// on an error reply or on an exception, or until the catch below does.
			try
			{
				// ctl_Form.FormEnabled関数を利用して、フォーム内のコントロールを使用不可
				_uc.FormEnabled(this, false);

				// USheetの初期化
				uSheet.Initialize();

				// 1:Query(SQL)
				_cs900i.t.QueryMode = 1;
				// The SQL text from MakeQuery passes through Bf.ChangeName before it is stored as
				// the single query.
				_cs900i.t.Query[0] = Bf.ChangeName(MakeQuery());

				// B:起動情報
				_cs900i.t.B.Transaction = "Cs900";			// オンライン起動名
				// The request also carries the current company, shop, user and password as
				// execution context.
				_cs900i.t.B.ExecuteMode = 0;						// 1. 通常起動 2. F5値置換起動
				_cs900i.t.B.ExecCompany = Global.Company;
				_cs900i.t.B.ExecShop = User.F.Shop;
				_cs900i.t.B.ExecUser = User.F.User;
				_cs900i.t.B.ExecPassword = User.F.Password;
				_cs900i.t.B.ExecFunction = (int)GalviRen.Forms.App.FunctionID.Cs900;

				// オンラインを宣言し、クエリを推奨する
				OnlineExec online = new OnlineExec();
				// Results are not returned here: OnlineExec raises OnlineAction, and
				// ExecuteSearchResult handles each batch and then the End action.
				online.RunMode = 2;
				online.OnlineAction += new OnlineExec.OnlineActionEventHandler(ExecuteSearchResult);
				online.Online(this, "銀行検索", _cs900i.Cs900tToString());

				// True means only that the request was issued, not that any rows were found.
				return true;

			}
			catch (Exception e)
			{
				// １入力項目のデフォルト設定
				_uc.FormEnabled(this, true);					// フォームをEnable
				_uc.DisplayOnlys(panelCond, false);		// 条件パネルを表示
				_uc.DisplayOnlys(panelInput, false);	// 項目入力パネルを表示

				// On failure the form is re-enabled first, so the user is not left with a locked
				// form; the return value is whatever Bf.Errorlog gives back.
				return Bf.Errorlog(e);
			}
		}

		// 検索クエリ作成
		/// <summary>
		///  検索条件作成SQL
		///  </summary>
		public string MakeQuery()
		{
			// isWhere records whether " Where " has already been written, so every later condition
			// is joined with " And ".
			bool isWhere = false;
			string where = "";
			string col = "";
			string ord = "";
			try
			{

				//////////////////////////////////
				//  条件部分作成
				//////////////////////////////////
				_p = uSheet.GetParam();

				//  全表示
				if (inputCount.Value == 0)
				{
					// 何も条件を入力しない場合
					col = "Select * From LBank ";
					// Both branches select the same columns; they differ only in the maximum row
					// count passed with the request.
					_cs900i.t.QueryMaxCount = 0;
				}
				else
				{
					// 件数のみ入力された場合
					col = "Select * From LBank ";
					_cs900i.t.QueryMaxCount = (int)inputCount.Value;
				}

				//  01 銀行名
				if (Bf.ToInt16(inputBank.Text) != 0)
				{
					// Example: bank 5 and branch 12 give " Where (Bank=5) And (Shop=12)".
					if (isWhere)
					{
						where += " And ";
					}
					else
					{
						where += " Where ";
					}
					isWhere = true;

					where += "(Bank=" + Bf.ToInt16(inputBank.Text) + ")";
				}
				//  銀行支店
				if (Bf.ToInt16(inputShop.Text) != 0)
				{
					if (isWhere)
					{
						where += " And ";
					}
					else
					{
						where += " Where ";
					}
					isWhere = true;

					where += "(Shop=" + Bf.ToInt16(inputShop.Text) + ")";
				}

				// 銀行コードか銀行支店コードのどちらかが指定されたない場合、カナ名称のみ検索可
				if ((Bf.ToInt16(inputBank.Text) == 0)
					|| (Bf.ToInt16(inputShop.Text) == 0))
				{

					//  銀行名カナ
					if (inputBankNamex.Text != "")
					{
						// Name conditions are added only when at least one code is zero. Example:
						// bank 5 with kana branch name ｼﾝ gives " Where (Bank=5) And (ShopNameX
						// Like 'ｼﾝ%')".
						if (isWhere)
						{
							where += " And ";
						}
						else
						{
							where += " Where ";
						}
						// Single quotes are doubled so the name stays inside the SQL literal. The
						// trailing % makes each name a prefix match.
						isWhere = true;

						where += "(BankNameX Like '" + inputBankNamex.Text.Replace("'", "''") + "%')";
					}
					//  銀行名
					if (inputBankName.Text != "")
					{
						if (isWhere)
						{
							where += " And ";
						}
						else
						{
							where += " Where ";
						}
						isWhere = true;

						where += "(BankName Like '" + inputBankName.Text.Replace("'", "''") + "%')";
					}
					//  銀行支店名カナ
					if (inputShopNamex.Text != "")
					{
						if (isWhere)
						{
							where += " And ";
						}
						else
						{
							where += " Where ";
						}
						isWhere = true;

						where += "(ShopNameX Like '" + inputShopNamex.Text.Replace("'", "''") + "%')";
					}
					//  銀行支店名
					if (inputShopName.Text != "")
					{
						if (isWhere)
						{
							where += " And ";
						}
						else
						{
							where += " Where ";
						}
						isWhere = true;

						where += "(ShopName Like '" + inputShopName.Text.Replace("'", "''") + "%')";
					}
				}

				//////////////////////////
				//  印刷用検索条件保存
				//  表示順は、検索条件には入れない
				//////////////////////////

				/// 表示順ord
				if (_p.Sort == 0)			// 1:昇順、2:降順
				{
					// A Sort value of 0 orders ascending by Bank, then Shop; any other value
					// orders both descending.
					ord = " Order by Bank, Shop";
				}
				else
				{
					ord = " Order by Bank desc, Shop desc";
				}

			}
			catch (Exception e)
			{
				Bf.Errorlog(e);
				// The exception is rethrown after logging so that ExecuteSearch's catch re-enables
				// the form.
				throw e;
			}

			// Example result: "Select * From LBank  Where (Bank=5) Order by Bank, Shop", with the
			// double space coming from the trailing space in col.
			return col + where + ord;
		}

		/// <summary>
		/// Called by OnlineExec. It may receive several Cs900h batches of e.Count rows each,
		/// followed by one End action.
		/// </summary>
		private void ExecuteSearchResult(object sender, OnlineActionEventArgs e)
		{
			try
			{
				switch (e.Action)
				{
					case OnlineActionEventArgs.Type.Cs900h:

						// ｃｓ９００ｈの文字列配列をチェック用構造体７数の配列化
						for (int lp = 0; lp < e.Count; lp++)
						{
							// Parses one reply string into _cs900i.h, overwriting the previous
							// row.
							_cs900i.Cs900hToStruct((string)e.DataArray[lp]);

							// エラー情報チェック
							if (_cs900i.h.B.ResultType != "")
							{
								// ctl_Form.FormEnabled 関数を利用して、フォーム内のコントロールを使用可に戻す
								_uc.FormEnabled(this, true);					// フォームをEnable
								_uc.DisplayOnlys(panelCond, false);		// 条件パネルを表示
								_uc.DisplayOnlys(panelInput, false);	// 項目入力パネルを表示

								UForm.Message(this, _cs900i.h.B);
								// A nonempty ResultType shows the reply message and stops
								// processing the rest of this batch.
								return;
							}

							// The row's query result fills _lBank.F, and that data becomes the
							// sheet row and its tag.
							_lBank.StringToFields(_cs900i.h.ResultQuery);

							// シートへの結果行データ挿入
							uSheet.AddItem(0, "", "R", false, false, _lBank.F.Bank.ToString());
							// Name columns show the kana name on the first line and the full-width
							// name on the second.
							uSheet.AddItem(1, "", "L", true, false, _lBank.F.BankNamex + "\r\n" + _lBank.F.BankName);
							uSheet.AddItem(2, "", "R", false, false, _lBank.F.Shop.ToString());
							uSheet.AddItem(3, "", "L", true, false, _lBank.F.ShopNamex + "\r\n" + _lBank.F.ShopName);

							// The inserted row is tagged with the whole record so the double-click
							// handler can cast it back to StructLBank.
							uSheet.RowInsert(28, "B");
							uSheet.SetTag(0, _lBank.F);
						}
						break;

						//---------------
					case OnlineActionEventArgs.Type.End:
						//---------------
						// オンライン通信終了
						// ctl_Form.FormEnabled 関数を利用して、フォーム内のコントロールを使用可に戻す

						// USheetの最終処理
						uSheet.Final();
						// Finishes the sheet and enables printing under the title 銀行検索.
						uSheet.SetPrint(true, "銀行検索", _printCondition);

						// USheet表示と状態表示
						uSheet.Focus();
						// The status text and the sheet guidance tell the user either that nothing
						// matched or how to pick a row.
						if (uSheet.RowCount == 0)
						{
							uStatus.SetText("指定した条件の銀行・支店は存在しませんでした。");
							uSheet.Gaidance = "";
						}
						else
						{
							uStatus.SetText("Enterキー又はダブルクリックで銀行・支店を選択できます。");
							uSheet.Gaidance = "Enterキー又はダブルクリックで銀行・銀行支店が選択できます。";
						}

						_uc.FormEnabled(this, true);					// フォームをEnable
						_uc.DisplayOnlys(panelCond, false);		// 条件パネルを表示
						_uc.DisplayOnlys(panelInput, false);	// 項目入力パネルを表示

						// Confirm stays disabled after a new search until a row is picked and the
						// input checks pass again.
						buttonUpdate.Enabled = false;


						break;
				}
			}
			catch (Exception _e)
			{
				// Any failure while handling the reply re-enables the form so it is not left
				// locked.
				_uc.FormEnabled(this, true);					// フォームをEnable
				_uc.DisplayOnlys(panelCond, false);		// 条件パネルを表示
				_uc.DisplayOnlys(panelInput, false);	// 項目入力パネルを表示

				// エラー処理
				UForm.MessageError(this, _e);
			}
		}

		#region フォームのイベント
		//--------------------------------------
		// フォーム外 Sub Routine
		//--------------------------------------
		// Form Load 処理
		private void CFBank_Load(object sender, System.EventArgs e)
		{
			// Restores the window position and the saved search count, which defaults to 300 when
			// no setting exists.
			try
			{
				// 位置復元
				Bf.LoadFormLocation(this);

				// データ表示件数の回復
				inputCount.Value = Convert.ToInt32(Bf.GetSetting(this.Name, "SearchCount", "300", Bf.Optionini));

			}
			catch (Exception _e)
			{
				Bf.Errorlog(_e);
			}
		}

		// Form Closed 処理
		private void CFBank_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
		{
			// Saves the window position and the search count, for example 300 as "300" and 0 as
			// "0".
			try
			{
				// 位置保存
				Bf.SaveFormLocation(this);

				// データ表示件数の保存
				Bf.PutSetting(this.Name, "SearchCount", inputCount.Value.ToString("#####0"), Bf.Optionini);


			}
			catch (Exception _e)
			{
				Bf.Errorlog(_e);
			}
		}

		// Form Closing処理
		// 更新可能を破棄終了した場合
		//  DialogResult.Cancle とする
		private void CFBank_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			try
			{
				// The question is asked only while confirm is enabled. Yes closes with Cancel; No
				// sets OK. In both cases the form still closes.
				if (buttonUpdate.Enabled)
				{
					if (UForm.MessageYesNo(this, "データは確定可能状態です。終了しますか？\r\n" + 
								"( 「はい」を押下すると内容は破棄されます。確定の時は「いいえ」を押下します。)"))
					{
						DialogResult = DialogResult.Cancel;
					}
					else
					{
						DialogResult = DialogResult.OK;
					}
				}
			}
			catch (Exception _e)
			{
				Bf.Errorlog(_e);
			}

		}

		// 終了ボタン選択処理
		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Sets Cancel before closing so a modal caller sees the form as cancelled.
				DialogResult = DialogResult.Cancel;
				Close();
			}
			catch (Exception _e)
			{
				Bf.Errorlog(_e);
			}
		}

		// 照会ボタン選択処理
		private void buttonSearch_Click(object sender, System.EventArgs e)
		{
			try
			{
				ExecuteSearch();
				// Setting None after the search keeps a modal form open.
				DialogResult = DialogResult.None;
			}
			catch (Exception _e)
			{
				Bf.Errorlog(_e);
			}
		}

		// 確定ボタン選択処理
		private void buttonUpdate_Click(object sender, System.EventArgs e)
		{
			// Full-form validation must pass before closing with OK; on failure the error is shown
			// and the status bar lists the problem.
			try
			{
				// 正常終了
				if (!_uc.CheckAll(this, true))
				{
					// エラー
					UForm.MessageError(this, Global.MESSAGE_I_011);
					uStatus.DisplayStatus();
					return;
				}

				uStatus.Reset();
				// Disabled before Close so FormClosing does not ask its discard question.
				buttonUpdate.Enabled = false;
				DialogResult = DialogResult.OK;
				Close();
			}
			catch (Exception _e)
			{
				Bf.Errorlog(_e);
			}
		}

		// 銀行無選択設定処理
		//  銀行への未選択設定
		private void buttonClear_Click(object sender, System.EventArgs e)
		{
			try
			{

				// Clears both the displayed and the stored bank, branch and account data, then
				// enables confirm so an empty selection can be confirmed.
				labelBank.Text = "";
				labelBankName.Text = "";
				labelShop.Text = "";
				labelShopName.Text = "";
				inputType.Code = 0;
				inputAccount.Text = "";
				inputName.Text = "";
				buttonUpdate.Enabled = true;

				_bank						= 0;	// 銀行
				_bankName				= "";	// 銀行名
				_bankNamex			= "";	// 銀行名

				_shop						= 0;	// 銀行支店
				_shopName				= "";	// 銀行支店名
				_shopNamex			= "";	// 銀行支店名
			}
			catch (Exception _e)
			{
				Bf.Errorlog(_e);
			}
		}

		// 銀行コード入力後の処理
		private void inputBank_InputResult(object sender, InputResultEventArgs e)
		{
			try
			{
				// Bank code, kana name and full-width name are exclusive: a nonzero code clears
				// and locks both name fields, and a zero code unlocks them.
				if (inputBank.Value != 0)
				{
					inputBankNamex.Text = "";
					inputBankName.Text = "";

					inputBankNamex.DisplayOnly = true;
					inputBankName.DisplayOnly = true;
				}
				else
				{
					inputBankNamex.DisplayOnly = false;
					inputBankName.DisplayOnly = false;
				}
				SearchEnabled(sender, e);

			}
			catch (Exception _e)
			{
				Bf.Errorlog(_e);
			}
		}

		// 銀行名カナ入力後の処理
		private void inputBankNamex_InputResult(object sender, InputResultEventArgs e)
		{
			try
			{
				// A nonblank kana name zeroes the code and clears the full-width name, locking
				// both; a blank one unlocks them.
				if (inputBankNamex.Text != "")
				{
					inputBank.Value = 0;
					inputBankName.Text = "";

					inputBank.DisplayOnly = true;
					inputBankName.DisplayOnly = true;
				}
				else
				{
					inputBank.DisplayOnly = false;
					inputBankName.DisplayOnly = false;
				}
				SearchEnabled(sender, e);

			}
			catch (Exception _e)
			{
				Bf.Errorlog(_e);
			}
		}

		// 銀行名全角入力後の処理
		private void inputBankName_InputResult(object sender, InputResultEventArgs e)
		{
			try
			{
				// The same exclusion applies for the full-width bank name.
				if (inputBankName.Text != "")
				{
					inputBank.Value = 0;
					inputBankNamex.Text = "";

					inputBank.DisplayOnly = true;
					inputBankNamex.DisplayOnly = true;
				}
				else
				{
					inputBank.DisplayOnly = false;
					inputBankNamex.DisplayOnly = false;
				}
				SearchEnabled(sender, e);

			}
			catch (Exception _e)
			{
				Bf.Errorlog(_e);
			}
		}

		// 支店コード入力後の処理
		private void inputShop_InputResult(object sender, InputResultEventArgs e)
		{
			try
			{
				// The branch inputs follow the same exclusion as the bank inputs.
				if (inputShop.Value != 0)
				{
					inputShopNamex.Text = "";
					inputShopName.Text = "";

					inputShopNamex.DisplayOnly = true;
					inputShopName.DisplayOnly = true;
				}
				else
				{
					inputShopNamex.DisplayOnly = false;
					inputShopName.DisplayOnly = false;
				}
				SearchEnabled(sender, e);

			}
			catch (Exception _e)
			{
				Bf.Errorlog(_e);
			}
		}

		// 支店名カナ入力後の処理
		private void inputShopNamex_InputResult(object sender, InputResultEventArgs e)
		{
			try
			{
				// A nonblank kana branch name zeroes the branch code and clears the full-width
				// name.
				if (inputShopNamex.Text != "")
				{
					inputShop.Value = 0;
					inputShopName.Text = "";

					inputShop.DisplayOnly = true;
					inputShopName.DisplayOnly = true;
				}
				else
				{
					inputShop.DisplayOnly = false;
					inputShopName.DisplayOnly = false;
				}
				SearchEnabled(sender, e);

			}
			catch (Exception _e)
			{
				Bf.Errorlog(_e);
			}
		}

		// 支店名全角入力後の処理
		private void inputShopName_InputResult(object sender, InputResultEventArgs e)
		{
			try
			{
				// A nonblank full-width branch name zeroes the branch code and clears the kana
				// name.
				if (inputShopName.Text != "")
				{
					inputShop.Value = 0;
					inputShopNamex.Text = "";

					inputShop.DisplayOnly = true;
					inputShopNamex.DisplayOnly = true;
				}
				else
				{
					inputShop.DisplayOnly = false;
					inputShopNamex.DisplayOnly = false;
				}
				SearchEnabled(sender, e);

			}
			catch (Exception _e)
			{
				Bf.Errorlog(_e);
			}
		}

		private void SearchEnabled(object sender, EventArgs e)
		{
			try
			{
				// Search needs at least one nonblank bank criterion and one nonblank branch
				// criterion. Example: a bank code alone leaves the button disabled.
				if ((inputBank.Text.Trim() != "" 
					||inputBankNamex.Text.Trim() != "" 
					||inputBankName.Text.Trim() != "")
					&&(inputShop.Text.Trim() != "" 
					||inputShopNamex.Text.Trim() != "" 
					||inputShopName.Text.Trim() != ""))
				{
					buttonSearch.Enabled = true;
				}
				else
				{
					buttonSearch.Enabled = false;
				}
			}
			catch (Exception _e)
			{
				Bf.Errorlog(_e);
			}
		}

		// 確定ボタン有効・無効設定処理
		private void UpdateEnabled(object sender, InputResultEventArgs e)
		{
			// A failed input check disables confirm regardless of the other values.
			try
			{
				// 入力エラー
				if (!e.Result)
				{
					buttonUpdate.Enabled = false;
					return;
				}

				// 可能
				if (_bank != 0 && _shop != 0 && inputType.Code != 0 	&& inputAccount.Text != "" && inputName.Text != "")
				{
					// Bank and branch are checked from the selected-record fields, not from the
					// search inputs, so a row must have been picked.
					buttonUpdate.Enabled = true;
				}
				else
				{
					buttonUpdate.Enabled = false;
				}
			}
			catch (Exception _e)
			{
				Bf.Errorlog(_e);
			}
		}
		#endregion

		#region uSheet
		//--------------------------------------
		// uSheet Sub Routine
		//--------------------------------------
		//------------------------------
		// ダブルクリック
		//------------------------------
		private void uSheet_SheetDoubleClick(object sender, GalviRen.Controls.SheetDoubleClickEventArgs e)
		{
			try
			{
				// ダイアログ指定時の場合のみ有効化する
				if (!_dialog)
				{
					// In search-only mode, selection is ignored.
					return;
				}

				// リスト０件時の動作
				if (uSheet.RowCount == 0)
				{
					return;
				}

				/////////////////////////////////////	
				// 数値の取得・表示
				/////////////////////////////////////
				GalviRen.Data.LBank.StructLBank f = (GalviRen.Data.LBank.StructLBank)uSheet.GetTag(e.Row, 0);
				// Copies the picked record into the fields that the properties expose and that
				// UpdateEnabled checks.
				_bank = f.Bank;
				_bankName = f.BankName;
				_bankNamex = f.BankNamex;

				_shop = f.Shop;
				_shopName = f.ShopName;
				_shopNamex = f.ShopNamex;
	
				// 銀行コード表示
				if (_bank != 0)
				{
					labelBank.Text = _bank.ToString("0000");
				}
				else
				{
					labelBank.Text = "";
				}
				// 銀行名表示
				labelBankName.Text = _bankName;

				if (_shop != 0)
				{
					labelShop.Text = _shop.ToString(Global.EditShop);
				}
				else
				{
					labelShop.Text = "";
				}

				// The labels use the same formatting as in Start: four digits for the bank, and
				// blank when the code is zero.
				labelShopName.Text = _shopName;

				// 入力画面なしの時は戻る
				if (!_input)
				{
					// With no input screen, picking a row closes the form with OK at once.
					DialogResult = DialogResult.OK;
					Close();
					return;
				}

				// ダイアログ時のカーソル
				if (_mode == 1)
				{
					// 預金種別へ移動
					inputType.Focus();
				}

				// 更新可能にできるか否か
				UpdateEnabled(sender, new InputResultEventArgs(true, "uSheet"));

			}
			catch (Exception _e)
			{
				// エラー処理
				UForm.MessageError(this, _e);
			}

		}

		//------------------------------
		// 行選択
		//------------------------------
		private void uSheet_SheetSelected(object sender, GalviRen.Controls.SheetSelectedEventArgs e)
		{
			try
			{
				// Any row click clears the status text.
				uStatus.SetText("");
				// 右クリック処理の権限付け（右クリック時はダブルクリック処理を行う）
				if (e.Button == MouseButtons.Right)
				{
					// A right-click is turned into double-click arguments for the same row and
					// column, so it selects that row.
					GalviRen.Controls.SheetDoubleClickEventArgs f = new GalviRen.Controls.SheetDoubleClickEventArgs();
					f.Button = System.Windows.Forms.MouseButtons.Right;
					f.Row = e.Row;
					f.Col = e.Col;
					uSheet_SheetDoubleClick(sender, f);
				}
			}
			catch (Exception _e)
			{
				// エラー処理
				UForm.MessageError(this, _e);
			}

		}

		//------------------------------
		// シート条件の取得
		//------------------------------
		private void uSheet_SheetSettingComplete(object sender, GalviRen.Controls.SheetSettingCompleteEventArgs e)
		{
			try
			{
				// Keeps the sheet's latest parameters; MakeQuery also fetches them again before
				// building the query.
				_p = e.P;
				// Copies the sheet's current count into the search-count input.
				inputCount.Value = _p.NowCount;

			}
			catch (Exception _e)
			{
				// エラー処理
				UForm.MessageError(this, _e);
			}
		}


		#endregion

	}
}
