/*
 * A user control that pairs an optional caption label with a button showing the display name for a
 * stored integer code. Setting Code or Code32 resolves the button text from the items added with
 * AddItem first, and otherwise from a lookup chosen by InputType. A click opens either the shared
 * CFCodeList2 picker or, for the numeric types, a CFCalc pad. Their callbacks, CodeSelected and
 * NumericSelected, store the chosen code, rewrite the button text and raise InputResult. Enter and
 * leave handlers toggle the caption highlight, the button color and the status bar guidance. Check
 * reports a missing entry only when ErrorNoInput is set and the code is 0.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using FarPoint.Win.Spread;
using System.Runtime.CompilerServices;
using GalviRen.Common;
using static GalviRen.Forms.Login;

namespace GalviRen.Controls {
	public class UButtonX : UserControl {
		/// <summary>
		/// Signature of InputResult, which is raised after a choice is confirmed in the picker or
		/// the calculator.
		/// </summary>
		public delegate void InputResultEventHandler( object sender, InputResultEventArgs e );

		/// <summary>
		/// One entry of the local item list: Code is matched against the current code in SetText
		/// and Text is shown on the button; the whole array, Color included, is handed to
		/// CFCodeList2.Start.
		/// </summary>
		public struct ItemStruct {
			public int Code;
			public string Text;
			public string Color;
		}

		public enum State {
			Normal = 0,
			NotInput = 1,
			Initialize = 7,
			Users = 8,
			InternalError = 9,
		}

		/// <summary>
		/// Typeプロパティ値
		/// </summary>
		public enum Type {
			/// <summary>
			/// Codebook through ShopCode and Manual are resolved by lookup or item list and edited
			/// in CFCodeList2; People, Money and Count are numeric and edited with CFCalc.
			/// </summary>
			Codebook = 0,
			Company = 1,
			Shop = 2,
			Goods = 4,
			User = 5,
			Manual = 6,
			ShopCode = 9,
			People = 21,
			Money = 22,
			Count = 23
		}
		private UButton buttonSelect;
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Read by SetText, the click handler and the DisplayOnly setter, so InputType should be
		/// set before DisplayOnly for the forced read-only rules to see the right type.
		/// </summary>
		private UButtonX.Type _type = Type.Codebook;	//!< Type
		/// <summary>
		/// Held as Int32; the Code getter casts it to Int16, so values outside the Int16 range are
		/// not returned intact there, while Code32 returns the full value. A value of 0 counts as
		/// no input in Check.
		/// </summary>
		private int _code = 0;   //!< Code
		/// <summary>
		/// Secondary key passed to the SCodebook and SShopCode lookups and to the picker.
		/// </summary>
		private System.Int16 _codeKey1 = 0;		//!< CodeKey
		private bool _displayOnly = false;  //!< DisplayOnly
		private bool _errorNoInput = false;  //!< ErrorNoInput
		private string _aliasName = "";   //!< AliasName
		private string _gaidance = "";   //!< Gaidance

		private System.Drawing.Color _focusColor = System.Drawing.Color.Blue;  //!< FocusColor
		/// <summary>
		/// Stored by SetMaxRow and forwarded to CFCodeList2.SetMaxRow at each click.
		/// </summary>
		private int _maxRow = 0;    //!< ＭａｘＲｏｗ

		private string _captionText = "";	//!< タイトル
		/// <summary>
		/// Non-highlighted caption color chosen by CreateCaption, restored by
		/// CaptionHighlight(false).
		/// </summary>
		private System.Drawing.Color _captionForeColor = System.Drawing.Color.Empty;	//!< タイトル色
		private System.Drawing.Color _captionBackColor = System.Drawing.Color.Empty;
		/// <summary>
		/// The button starts at this x offset, and the label is made 4 pixels narrower, leaving a
		/// small gap.
		/// </summary>
		private int _captionWidth = 70;    //!< タイトル幅
		private ULabel _labelCaption = null;   //!< ラベル

		/// <summary>
		/// Starts empty and grows one element per AddItem; Initialize empties it again.
		/// </summary>
		private ItemStruct[] _itemList = new ItemStruct[0];
		/// <summary>
		/// Found on the first enter or leave; the lookup is retried while it stays null.
		/// </summary>
		private UStatus _uStatus = null;

		public UButtonX() {
			InitializeComponent();

			try {
				// The font comes from Global settings only at run time, leaving the designer with
				// the default font.
				if (!this.DesignMode) {
					if (Global.Style == 2) {
						this.Font = new System.Drawing.Font( Global.DefaultFontName, Global.DefaultFontSize, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (System.Byte)( 128 ) ) );
					}
					else {
						this.Font = new System.Drawing.Font( Global.DefaultFontName, Global.DefaultFontSize, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (System.Byte)( 128 ) ) );
					}
				}
				buttonSelect.ButtonColor = UButton.ButtonType.Silver;
				buttonSelect.ButtonStyle = UButton.ButtonStyles.Gradation;
				buttonSelect.ForeColor = System.Drawing.Color.White;
				this.ErrorNoInput = _errorNoInput;

			} catch( Exception ex ) {
				Bf.Errorlog( ex );
			}
		}

		/// <summary>
		/// スタイル設定
		/// </summary>
		public void Setup( bool gradation ) {
			try {
				// Copies the global focus color that CaptionHighlight(true) gives the caption
				// text.
				_focusColor = Global.Input3DFocusColor;
			} catch( Exception ex ) {
				Bf.Errorlog( ex );
			}
		}

		/// <summary>
		/// ボタンの用途テキストを設定
		/// </summary>
		public void Initialize() {
			try {
				// Only the items and button text are cleared; _code is left as it was, so Check
				// still sees the previous code.
				_itemList = new ItemStruct[ 0 ];
				buttonSelect.Text = "";
			} catch( Exception ex ) {
				Bf.Errorlog( ex );
			}
		}

		/// <summary>
		/// 一度にかえる行数
		/// </summary>
		public void SetMaxRow( int maxRow ) {
			this._maxRow = maxRow;
		}

		/// <summary>
		/// ボタンのタイトル用ラベルの作成
		/// </summary>
		private void CreateCaption() {
			try {
				// A width of zero or less means no caption: any label is removed and disposed, and
				// the button is docked to fill the control again.
				if( this.CaptionWidth <= 0 ) {
					if( this._labelCaption != null ) {
						this.Controls.Remove( this._labelCaption );
						this.buttonSelect.Dock = System.Windows.Forms.DockStyle.Fill;
						this._labelCaption.Dispose();
						this._labelCaption = null;
					}
					return;
				}

				if( this._labelCaption != null ) {
					if( this._labelCaption.Width == this.CaptionWidth ) {
						return;
					}
				}

				// The label is created once and wired to the same enter and leave handlers, so
				// hovering over the caption highlights the control like the button does.
				if( this._labelCaption == null ) {
					this._labelCaption = new ULabel();
					this._labelCaption.Location = new Point( 0, 0 );
					this._labelCaption.LabelStyle = ULabel.LabelStyles.None;
					this._labelCaption.LabelUsage = ULabel.LabelUsages.Header;
					this._labelCaption.BorderColor = Color.RoyalBlue;
					this._labelCaption.TextAlign = ContentAlignment.MiddleLeft;
					this._labelCaption.MouseEnter += new EventHandler( UButtonX_Enter );
					this._labelCaption.MouseLeave += new EventHandler( UButtonX_Leave );
					this.Controls.Add( this._labelCaption );
				}
				// With a control 200 wide and CaptionWidth 70, the label is 66 wide and the button
				// sits at x = 70 with width 130.
				_labelCaption.Size = new Size( this.CaptionWidth - 4, this.Height );
				if( this._errorNoInput )  this._labelCaption.ForeColor = this._captionForeColor = Color.Blue;
				else                      this._labelCaption.ForeColor = this._captionForeColor = SystemColors.ControlText;

				this._labelCaption.BackColor = System.Drawing.Color.Transparent;

				// Dock has to be cleared before Location and Width take effect, since a
				// Fill-docked button is sized by its parent; the four-side anchor keeps it
				// stretched on resize.
				this.buttonSelect.Dock = System.Windows.Forms.DockStyle.None;
				this.buttonSelect.Location = new System.Drawing.Point( this.CaptionWidth, 0 );
				this.buttonSelect.Width = this.Width - this.CaptionWidth;
				this.buttonSelect.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;

			} catch( Exception ex ) {
				Bf.Errorlog( ex );
			}
		}

		/// <summary>
		/// ボタンのタイトル用ラベルのハイライト
		/// </summary>
		public void CaptionHighlight( bool bold ) {
			try {
				if( this._labelCaption == null ) return;

				// A display-only control never gets the bold focus style; a new Font is built on
				// each call.
				if( bold && !this._displayOnly ) {
					this._labelCaption.Font = new System.Drawing.Font( Global.DefaultFontName, Global.DefaultFontSize, FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( (System.Byte)( 128 ) ) );
					this._labelCaption.ForeColor = _focusColor;
				}
				else {
					this._labelCaption.Font = new System.Drawing.Font( Global.DefaultFontName, Global.DefaultFontSize, FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (System.Byte)( 128 ) ) );
					this._labelCaption.ForeColor = this._captionForeColor;
				}
			} catch( Exception ex ) {
				Bf.Errorlog( ex );
			}
		}

		public void AddItem( int code, string text ) {
			AddItem( code, text, "" );
		}

		public void AddItem( int code, string text, string foreColor ) {
			try {
				// Each call appends, so duplicate codes are kept, and SetText uses the first
				// match.
				Array.Resize<ItemStruct>( ref this._itemList, this._itemList.Length + 1 );
				this._itemList[ this._itemList.Length - 1 ] = new ItemStruct();
				this._itemList[ this._itemList.Length - 1 ].Code = code;
				this._itemList[ this._itemList.Length - 1 ].Text = text;
				this._itemList[ this._itemList.Length - 1 ].Color = foreColor;

			} catch( Exception ex ) {
				Bf.Errorlog( ex );
			}
		}

		public string GetText() {
			return buttonSelect.Text;
		}

		/// <summary>
		/// Items win over lookups: the first matching code sets the text and returns. With no
		/// match, the non-numeric types clear the text and try their lookup, leaving it empty if
		/// the lookup fails. The numeric types keep their current text, so setting Code does not
		/// reformat a suffix such as 円.
		/// </summary>
		private void SetText() {
			try {
				for( int i = 0; i < _itemList.Length; i++ ) {
					if( this._code == _itemList[ i ].Code ) {
						buttonSelect.Text = _itemList[ i ].Text;
						return;
					}
				}

				if( this._type != Type.Money && this._type != Type.People && this._type != Type.Count ) buttonSelect.Text = "";
				switch( this._type ) {
					case Type.Codebook:
						// Codebook entries are keyed by the current company, CodeKey and the code.
						if( SCodebook.Get( Global.Company, this._codeKey1, this._code ) ) {
							buttonSelect.Text = SCodebook.F.Name;
						}
						break;
					case Type.Company:
						if( SCompany.Get( ( System.Int16 )this._code ) ) {
							buttonSelect.Text = SCompany.F.CompanyName;
						}
						break;
					case Type.Shop:
						if( SShop.Get( Global.Company, ( System.Int16 )this._code ) ) {
							buttonSelect.Text = SShop.F.ShopName;
						}
						break;
					case Type.ShopCode:
						// ShopCode also uses the current shop from Global.
						if( SShopCode.Get( Global.Company, Global.Shop, this._codeKey1, this._code ) ) {
							buttonSelect.Text = SShopCode.F.Name;
						}
						break;
					case Type.Goods:
						if( SGoods.Get( Global.Company, ( System.Int16 )this._code ) ) {
							buttonSelect.Text = SGoods.F.GoodsName;
						}
						break;
					case Type.User:
						if( SUser.Get( this._code ) ) {
							buttonSelect.Text = SUser.F.Name;
						}
						break;
					case Type.Manual:
						// The item list was already scanned above, so this is reached only without
						// a match and the text stays empty.
						for( int i = 0; i < _itemList.Length; i++ ) {
							if( _itemList[ i ].Code == this._code ) {
								buttonSelect.Text = _itemList[ i ].Text;
								break;
							}
						}
						break;
				}
			} catch( Exception ex ) {
				Bf.Errorlog( ex );
			}
		}

		#region Disposeメソッドのオーバーライド

		/// <summary>
		/// コンポ[ネントにより使用されているリソースをクリーンア]シます。
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if( this.components != null ) {
					this.components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion

		#region コンポーネント デザイナで生成されたコード

		/// <summary>
		/// The enter and leave handlers are hooked on both the control and the inner button, so the
		/// mouse leaving the button also removes the highlight.
		/// </summary>
		private void InitializeComponent() {
			this.buttonSelect = new UButton();
			this.SuspendLayout();

			this.buttonSelect.ButtonColor = UButton.ButtonType.Silver;
			this.buttonSelect.Dock = System.Windows.Forms.DockStyle.Fill;
			this.buttonSelect.Location = new System.Drawing.Point( 0, 0 );
			this.buttonSelect.Name = "buttonSelect";
			this.buttonSelect.Size = new System.Drawing.Size( 200, 36 );
			this.buttonSelect.TabIndex = 0;
			this.buttonSelect.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonSelect.UseVisualStyleBackColor = true;
			this.buttonSelect.MouseLeave += new System.EventHandler( this.UButtonX_Leave );
			this.buttonSelect.Click += new System.EventHandler( this.buttonSelect_Click );
			this.buttonSelect.MouseEnter += new System.EventHandler( this.UButtonX_Enter );
			this.BackColor = Color.Transparent;
			this.Controls.Add( this.buttonSelect );
			this.Name = "UButtonX";
			this.Size = new System.Drawing.Size( 200, 36 );
			this.MouseLeave += new System.EventHandler( this.UButtonX_Leave );
			this.Leave += new System.EventHandler( this.UButtonX_Leave );
			this.Enter += new System.EventHandler( this.UButtonX_Enter );
			this.MouseEnter += new System.EventHandler( this.UButtonX_Enter );
			this.ResumeLayout( false );

		}
		#endregion

		/// <summary>
		/// 入力結果を通知するイベント
		/// </summary>
		[Category( "Users" ), Description( "入力結果を通知します。" )]
		public event UButtonX.InputResultEventHandler InputResult;

		/// <summary>
		/// 入力結果を通知するイベントを起こす
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnInputResult( InputResultEventArgs e ) {
			// Raised only when a subscriber exists.
			if( this.InputResult != null ) {
				this.InputResult( this, e );
			}
		}

		#region Publicプロパティ

		//// <summary>
		/// アクション
		/// </summary>
		[Category( "Users" )]
		[Description( "アクション(フォーカス取得,マウスがコントロール内にはいった時に通知するメッセージです。" )]
		[DefaultValue( "" )]
		public string Gaidance {
			// Shown in the form's status bar when the control is entered and cleared when it is
			// left.
			get {
				return _gaidance;
			}
			set {
				_gaidance = value;
			}
		}

		/// <summary>
		/// タイトル
		/// </summary>
		[Category( "Users" ), DefaultValue( "" ), Description( "タイトル(別名)を設定します" )]
		public string AliasName {
			get {
				return _aliasName;
			}
			set {
				_aliasName = value;
			}
		}

		/// <summary>
		/// Captionプロパティ
		/// </summary>
		[Category( "Users" ), DefaultValue( "" ), Description( "タイトルを設定します" )]
		public string Caption {
			get {
				return this._captionText;
			}
			set {
				// CreateCaption runs first so the label exists before its text is set; with
				// CaptionWidth at 0 or below the text stays only in the field. CreateCaption
				// itself never sets text, so a label created later by CaptionWidth is blank until
				// Caption is assigned again.
				this._captionText = value;
				this.CreateCaption();
				if( _labelCaption != null ) _labelCaption.Text = this._captionText;
			}
		}

		/// <summary>
		/// Captionキャプション横幅

		/// </summary>
		[Category( "Users" ), DefaultValue( 70 ), Description( "タイトルの幅を指定します" )]
		public int CaptionWidth {
			get {
				return _captionWidth;
			}
			set {
				_captionWidth = value;
				this.CreateCaption();
			}
		}

		/// <summary>
		/// Typeプロパティ値
		/// </summary>
		[Category( "Users" ), DefaultValue( (System.Int16)0 ), Description( "入力種別(0:Codebook 1:Company 2:Shop 4:Goods 5:User" )]
		public UButtonX.Type InputType {
			get {
				return _type;
			}
			set {
				_type = value;
			}
		}

		/// <summary>
		/// Code:コード
		/// </summary>
		[Category( "Users" ), DefaultValue( (System.Int16)0 ), Description( "コード値を指定します。" ), Browsable( false )]
		public Int16 Code {
			get {
				return ( System.Int16 )_code;
			}
			set {
				try {
					// The text is resolved only at run time, because SetText calls data lookups.
					_code = value;
					if( !DesignMode ) {
						SetText();
					}
				} catch( Exception ex ) {
					Bf.Errorlog( ex, "Code.Caption.Value=" + this._code );
				}
			}
		}

		/// <summary>
		/// Code32 コード
		/// </summary>
		[Category( "Users" ), DefaultValue( (System.Int16)0 ), Description( "コード値を指定します。integer(32bit)型です。" ), Browsable( false )]
		public Int32 Code32 {
			get {
				return _code;
			}
			set {
				try {
					// Same as Code but keeps the full 32-bit value.
					_code = value;
					if( !DesignMode ) {
						SetText();
					}
				} catch( Exception ex ) {
					Bf.Errorlog( ex, "Code32.Caption.Value=" + this._code );
				}
			}
		}

		/// <summary>
		/// CodeName
		/// </summary>
		public string CodeName {
			get {
				return this.buttonSelect.Text;
			}
		}

		/// <summary>
		/// CodeKeyプロパティ値
		/// </summary>
		[DefaultValue( (System.Int16)0 ), Category( "Users" ), Description( "Type=Codebook/ShopCodeの時，対象のキーを指定します。" )]
		public System.Int16 CodeKey {
			get {
				return _codeKey1;
			}
			set {
				_codeKey1 = value;
			}
		}

		/// <summary>
		/// DisplayOnly:表示のみ
		/// </summary>
		[Category( "Users" ), DefaultValue( false ), Description( "表示のみで入力を行わない場合に指定します。" )]
		public bool DisplayOnly {
			get {
				return _displayOnly;
			}
			set {
				try {
					// The stored value can be overridden: a Shop control is forced read-only when
					// the logged-in user's OtherShop is 1, and a Company control when
					// Global.Companys is false. Read-only removes the tab stop and disables the
					// button.
					_displayOnly = value;
					if( (this._type == UButtonX.Type.Shop) && ( Forms.Login.User.F.OtherShop == 1 ) ) {
						_displayOnly = true;
					}
					if( ( this._type == UButtonX.Type.Company ) && ( !Global.Companys ) ) {
						_displayOnly = true;
					}

					if( !_displayOnly ) {
						this.TabStop = true;
						buttonSelect.Enabled = true;
					} else {
						this.TabStop = false;
						buttonSelect.Enabled = false;
					}

				} catch( Exception ex ) {
					Bf.Errorlog( ex );
				}
			}
		}

		/// <summary>
		/// ErrorNoInput:未入力時エラースタイル
		/// </summary>
		[Category( "Users" ), DefaultValue( false ), Description( "チェックポリシー：未入力をエラーとして認識するか指定します。" )]
		public bool ErrorNoInput {
			get {
				return _errorNoInput;
			}
			set {
				// Only stored here; CreateCaption and OnPaint read it for the caption color and
				// Check reads it for validation.
				this._errorNoInput = value;
			}
		}
		#endregion
		#region global
		/// <summary>
		/// チェック
		/// </summary>
		public bool Check() {
			return Check( true );
		}

		/// <summary>
		/// チェック
		/// </summary>
		public bool Check( bool errorShow ) {
			try {
				// A disabled or hidden control always passes. With ErrorNoInput set, a code of 0
				// gives false and a code of 5 gives true; the errorShow flag plays no part.
				if( !this.Enabled || !this.Visible ) return true;

				if( _errorNoInput ) {
					if( _code == 0 ) return false;
				}
				return true;

			} catch( Exception ex ) {
				// On an exception the result is whatever Bf.Errorlog returns.
				return Bf.Errorlog( ex ); ;
			}
		}
		#endregion

		/// <summary>
		/// ボタンClick
		/// </summary>
		private void buttonSelect_Click( object sender, EventArgs e ) {
			try {
				// The button's top-left corner in screen coordinates anchors both popups; the
				// picker is placed just below the button and matches its width.
				Point clientPoint = buttonSelect.ClientRectangle.Location;
				Point screenPoint = buttonSelect.PointToScreen( clientPoint );

				if( this._type == UButtonX.Type.Codebook ||
				    this._type == UButtonX.Type.Company ||
				    this._type == UButtonX.Type.Shop ||
					this._type == UButtonX.Type.ShopCode ||
				    this._type == UButtonX.Type.Goods ||
				    this._type == UButtonX.Type.Manual ||
					this._type == UButtonX.Type.User ) {
					//コードブック検索
					CFCodeList2.Type type;
					// Codebook is the default, so it has no case of its own.
					switch( this._type ) {
						case UButtonX.Type.Company:
							type = CFCodeList2.Type.Company; break;
						case UButtonX.Type.Shop:
							type = CFCodeList2.Type.Shop; break;
						case UButtonX.Type.ShopCode:
							type = CFCodeList2.Type.ShopCode; break;
						case UButtonX.Type.Goods:
							type = CFCodeList2.Type.Goods; break;
						case UButtonX.Type.User:
							type = CFCodeList2.Type.User; break;
						case UButtonX.Type.Manual:
							type = CFCodeList2.Type.Manual; break;
						default:
							type = CFCodeList2.Type.Codebook; break;
					}

					CFCodeList2.Single.Multi = false;
					CFCodeList2.Single.X = screenPoint.X;
					CFCodeList2.Single.Y = screenPoint.Y + buttonSelect.Height;
					CFCodeList2.Single.Width = buttonSelect.Width;
					// CodeSelected receives the picker's choice.
					CFCodeList2.Single.InputSelected += new CFCodeList2.InputSelectedEventHandler( CodeSelected );
					CFCodeList2.Single.SetMaxRow( this._maxRow );
					// The current key, code and item list go to the picker.
					CFCodeList2.Single.Start( this.buttonSelect.Width, type, this._codeKey1, this._code, _itemList );
				}
				if( this._type == UButtonX.Type.Money || this._type == UButtonX.Type.People || this._type == UButtonX.Type.Count ) {
					CFCalc cf = new CFCalc();
					// The calculator starts from the current code, passed by reference.
					Int64 value = this._code;
					cf.InputResult += new CFCalc.InputResultEventHandler( NumericSelected );
					cf.Start( this.FindForm(), this.buttonSelect, screenPoint.X, screenPoint.Y, "", "確\r\n\r\n定", ref value );
				}

			} catch( Exception ex ) {
				Bf.Errorlog( ex );
			}
		}

		/// <summary>
		/// コード選択結果の取得
		/// </summary>
		private void CodeSelected( object sender, InputSelectedEventArgs e ) {
			try {
				// The picker's code and name replace the stored code and the button text, then
				// InputResult carries the code and this control's Name.
				if( this._code != e.Code ) {
					this._code = e.Code;
				}

				this.buttonSelect.Text = e.Name;

				// デリゲートが設定されていたら、
				if( this.InputResult != null ) {
					//イベントを起こす！
					InputResultEventArgs eventArgs = new InputResultEventArgs( true, "", this._code, this.Name, true );
					//イベントを起こす
					this.OnInputResult( eventArgs );
				}
			} catch( Exception ex ) {
				Bf.Errorlog( ex );
			}
		}

		/// <summary>
		/// 金額入力結果の取得
		/// </summary>
		private void NumericSelected( object sender, InputResultEventArgs e ) {
			try {
				if( sender is CFCalc ) {
					// Only an Enter result is accepted; any other result leaves the code and text
					// unchanged.
					if( e.ResultMessage == "Enter" ) {
						// A value outside the Int32 range makes Convert throw, which is logged by
						// the catch. For Money, a value of 1500 shows as "1500 円".
						this._code = Convert.ToInt32( e.Value );
						if( this._type == UButtonX.Type.Money ) {
							this.buttonSelect.Text = this._code.ToString() + " 円";
						}
						if( this._type == UButtonX.Type.People ) {
							this.buttonSelect.Text = this._code.ToString() + " 名";
						}
						if( this._type == UButtonX.Type.Count ) {
							this.buttonSelect.Text = this._code.ToString() + "";
						}

						// デリゲートが設定されていたら、
						if( this.InputResult != null ) {
							//イベントを起こす！
							InputResultEventArgs eventArgs = new InputResultEventArgs( true, "", this._code, this.Name, true );
							//イベントを起こす
							this.OnInputResult( eventArgs );
						}
					}
				}

			} catch( Exception ex ) {
				Bf.Errorlog( ex );
			}
		}

		/// <summary>
		/// Highlights the caption, turns the button blue, moves focus to the inner button and shows
		/// Gaidance.
		/// </summary>
		private void UButtonX_Enter( object sender, EventArgs e ) {
			try {
				CaptionHighlight( true );
				this.buttonSelect.ButtonColor = UButton.ButtonType.Blue;
				this.buttonSelect.Focus();
				if( this._uStatus == null ) this._uStatus = UStatusBar.FindUStatus( this.FindForm() );
				if( this._uStatus != null ) this._uStatus.SetText( this._gaidance );

			} catch( Exception ex ) {
				Bf.Errorlog( ex );
			}
		}

		/// <summary>
		/// Undoes the enter styling and clears the status bar text.
		/// </summary>
		private void UButtonX_Leave( object sender, EventArgs e ) {
			try {
				this.CaptionHighlight( false );
				this.buttonSelect.ButtonColor = UButton.ButtonType.Silver;
				if( this._uStatus == null ) this._uStatus = UStatusBar.FindUStatus( this.FindForm() );
				if( this._uStatus != null ) this._uStatus.SetText( "" );

			} catch( Exception ex ) {
				Bf.Errorlog( ex );
			}
		}

		/// <summary>
		/// Paintの再定義
		/// </summary>
		/// <param name="pe"></param>
		protected override void OnPaint( PaintEventArgs pe ) {
			try {
				if( this._labelCaption != null ) {
					// The caption color is reapplied from ErrorNoInput on every paint, so a
					// highlight color set by CaptionHighlight(true) is replaced at the next
					// repaint.
					if( this._errorNoInput ) this._labelCaption.ForeColor = Color.Blue;
					else                     this._labelCaption.ForeColor = SystemColors.ControlText;
				}

				base.OnPaint( pe );

			} catch( Exception ex ) {
				Bf.Errorlog( ex );
			}
		}
	}
}
