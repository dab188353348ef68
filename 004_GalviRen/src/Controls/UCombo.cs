/*
 * A labelled code picker that pairs a caption label with a GrapeCity Combo whose items carry
 * integer codes in Value. ListLoad fills the list from in-memory master arrays chosen by
 * InputType, or leaves filling to the caller through AddItem when the type is Manual. Code and
 * Code32 then select the item whose Value matches. The list is loaded lazily on Initialize or the
 * first Enter, so InputType, CodeKey, DisplayCode and the SetCodeN filters must be set before
 * that. User selections pass through inputCode_SelectedIndexChanged, which runs Check and raises
 * InputResult; the _internal flag silences this path whenever the control changes the selection
 * itself. Error state is kept in _status and _statusMessage and is shown through an ErrorProvider
 * and a UStatus found on the parent form.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace GalviRen.Controls
{

	public class UCombo:UserControl
	{
			#region "event"
        /// <summary>
        /// Handlers receive the args built in inputCode_SelectedIndexChanged: the Check result, the
        /// status message, the current code, the control's Name and a true flag.
        /// </summary>
        public delegate void InputResultEventHandler(object sender, InputResultEventArgs e);

        /// <summary>
        /// Backing delegate for InputResult. It is null while nobody is subscribed, and the
        /// selection handler tests it before building any args.
        /// </summary>
        private InputResultEventHandler _inputResult;

        [Category("Users"), Description("入力結果を通知します。")]
			 public event InputResultEventHandler InputResult
			 {
				 // Synchronized makes add and remove lock on the instance, so two subscriptions
				 // made at the same time cannot overwrite each other's combined delegate.
				 [MethodImpl(MethodImplOptions.Synchronized)]
				 add
				 {
					 _inputResult += value;
				 }
				 [MethodImpl(MethodImplOptions.Synchronized)]
				 remove
				 {
					 _inputResult -= value;
				 }
			 }
			/// <summary>
			/// Virtual so a derived control can intercept the notification. It invokes the handlers
			/// with this control as sender and does nothing when there are none.
			/// </summary>
			protected virtual void OnInputResult (InputResultEventArgs e)
			{
            if (_inputResult != null)
            {
                _inputResult(this, e);
            }
        }
			#endregion

			/// <summary>
			/// Records the caption colour last assigned by ErrorNoInput or SetCheck.
			/// </summary>
			private Color _saveColor;
			/// <summary>
			/// Created by the first SetError on an editable control. Until then it stays null, and
			/// Check and ResetError skip the icon.
			/// </summary>
			private System.Windows.Forms.ErrorProvider _errorProvider;
			/// <summary>
			/// Looked up on the parent form the first time it is needed. If the form has no status
			/// control it stays null and every status-text update is skipped.
			/// </summary>
			private UStatus _uStatus;
			private System.Windows.Forms.Label labelCaption;
			private GrapeCity.Win.Input.Combo inputCode;

			/// <summary>
			/// Chooses both the data source ListLoad reads and the default code format set in the
			/// InputType setter.
			/// </summary>
			private Type _type=Type.Codebook;
			/// <summary>
			/// Current code kept as an int. Check writes 0 here when nothing is selected, but the
			/// selection handler writes -1; Code narrows it to short.
			/// </summary>
			private int _code=0;
			/// <summary>
			/// Key1 of the codebook or shop-code entries to list. It is also the index into
			/// key1Array and part of the GetCodebook/GetShopCode lookups.
			/// </summary>
			private short _codeKey1=0;
			private bool _displayOnly=false;
			private bool _displayCode=false;
			private bool _errorNoInput=false;
			/// <summary>
			/// True while the control changes SelectedIndex itself. The selection handler still
			/// syncs _code but then returns before Check and InputResult.
			/// </summary>
			private bool _internal=false;
			private string _aliasName="";
			private string _gaidance="";

			/// <summary>
			/// Numeric format for the code prefix shown when DisplayCode is on; "000" turns code 7
			/// into "007".
			/// </summary>
			private string _edit="000";
			/// <summary>
			/// Stays false until ListLoad completes. Setting InputType clears it again, so the next
			/// Initialize or Enter rebuilds the list.
			/// </summary>
			private bool _firstLoad=false;                          //リストロードフラグ

			#region "名称マスター属性"
			/// <summary>
			/// A value of -1 means no filter on that field. Any other value must equal the entry's
			/// N1..N6 for codebook and shop-code entries to be listed. Initialize resets all six to
			/// -1 only when the status is not Initialize.
			/// </summary>
			private double _codeN1=-1;
			private double _codeN2=-1;
			private double _codeN3=-1;
			private double _codeN4=-1;
			private double _codeN5=-1;
			private double _codeN6=-1;
			#endregion
			/// <summary>
			/// Becomes true only through Setup(true).
			/// </summary>
			private bool _gradation=false;
			/// <summary>
			/// Caption colour while the control has focus, applied by CaptionHighlight(true).
			/// </summary>
			private Color _focusColor=Color.Blue;
			/// <summary>
			/// Caption colour for required fields (ErrorNoInput true and editable); _normalColor
			/// below is used otherwise. Setup may replace both.
			/// </summary>
			private Color _forceColor=Color.Blue;
			private Color _normalColor=SystemColors.ControlText;
			/// <summary>
			/// Colour that CaptionHighlight(false) restores on leave. ErrorNoInput sets it, and it
			/// is Color.Empty until then.
			/// </summary>
			private Color _captionColor=Color.Empty;
			/// <summary>
			/// Used by ResizeControl as the combo's left edge and as the width taken from the
			/// control.
			/// </summary>
			private int _captionWidth=70;

			/// <summary>
			/// Check sets Normal or NotInput, SetError sets Users, and ResetError and the Code
			/// setters put it back to Initialize.
			/// </summary>
			private State _status=State.Initialize;
			private string _statusMessage="";

			#region "プロパティ"

			/// <summary>
			/// Shown in the status bar on focus or mouse entry, but only when no status message is
			/// pending.
			/// </summary>
			[Category("Users"),Description("アクション(フォーカス取得,マウスがコントロール内にはいった時に通知するメッセージです。")]
			[DefaultValue("")]
			public string Gaidance{
				get{
					return _gaidance;
				}
				set{
					_gaidance=value;
				}
			}

			/// <summary>
			/// Name used in status and error messages. At run time UCombo_Load copies the caption
			/// into it if it is still empty.
			/// </summary>
			[Category("Users"),Description("タイトル(別名)を設定します"),DefaultValue("")]
			public string AliasName{
				get{
					return _aliasName;
				}
				set{
					_aliasName=value;
				}
			}
                [Category("Users"), Description("タイトルを設定します"), DefaultValue("")]
                public string Caption {
				get{ 
					return labelCaption.Text ;
				}
				set{
					labelCaption.Text=value;
				}
			}
			/// <summary>
			/// The getter reads the label's actual width. The setter re-lays out the combo only in
			/// design mode; at run time the layout catches up on the next Resize.
			/// </summary>
			[Category("Users"),Description("タイトルの幅を指定します"),DefaultValue(70)]
			public int CaptionWidth{
				get{
					return labelCaption.Size.Width;
				}
				set{
					try{
						labelCaption.Width=_captionWidth=value;
						if (this.DesignMode==true){
							ResizeControl();
						}
					}catch{
					}
				}
			}

			/// <summary>
			/// The setter picks a default _edit and clears _firstLoad. ListLoad sets _edit again
			/// for every listed type, so the value chosen here matters mainly before a load or for
			/// Manual.
			/// </summary>
			[Category("Users"),Description("入力種別(0:Codebook 1:Company 2:Shop 4:Goods 5:User"),DefaultValue((short)0)]
			public Type InputType{
				get{
					return _type;
				}
				set{
					try{
						_type=(Type)value;
						// Clearing the flag forces the next Initialize or Enter to rebuild the
						// list for the new type.
						_firstLoad=false;                                   //入力種別をセットしたら，入力項目を変更
						//入力コードのフォーマット
						switch (_type){
							case Type.Codebook:
								_edit="000";
                                break;
							case Type.Company:
								_edit=Common.Global.EditCompany;
								break;
							case Type.Shop:
								_edit=Common.Global.EditShop;
								break;
							case Type.Goods:
                            _edit=Common.Global.EditGoods;
                            break;
							case Type.User:
								_edit=Common.Global.EditUser;
								break;
							case Type.ShopCode:
								_edit="000";
								break;
							// For Manual, _edit is left as it was and the items come from AddItem.
							case Type.Manual:
								//手入力はListLoadでいれておく．
								break;
						}
					}catch(Exception ex){
						Common.Bf.Errorlog(ex);
					}
				}
			}
			/// <summary>
			/// A selection made through this property is internal: _code follows it, but no Check
			/// and no InputResult take place.
			/// </summary>
			[Description("選択中のインデックスを設定・取得します。")]
			[Category("Users"),DefaultValue(0),Browsable(false)]
			public int SelectedIndex{
				get{
					return this.inputCode.SelectedIndex ;
				}
				set{
					_internal=true;

					this.inputCode.SelectedIndex = value ;

					_internal=false;
				}
			}
			/// <summary>
			/// The getter casts _code to short, so a code outside the short range wraps. The setter
			/// always stores the value, and once the list is loaded selects the index FindObject
			/// returns when searching item Values, without raising InputResult.
			/// </summary>
			[Category("Users"),Description("コード値を指定します。"),DefaultValue((short)0)]
			[Browsable(false)]
			public short Code{
				get{
					return (short)_code;
				}
				set{
					try{
						_code=value;
						// Before the first load, only the value is stored and the selection is
						// untouched. Manual is exempt because its items come straight from
						// AddItem.
						if ((_firstLoad==false && _type!=Type.Manual)==true)return;

						_internal=true;
						// With no items there is nothing to search, and the selection is left as
						// is.
						if (this.inputCode.Items.Count !=0){
							this.inputCode.SelectedIndex = this.inputCode.FindObject(_code, -1, GrapeCity.Win.Input.TargetMember.Value);
					    }
						// A programmatic code change clears any earlier Normal/NotInput/Users
						// result.
						_status=State.Initialize;

						_internal=false;
					}catch(Exception ex){
                    Common.Bf.Errorlog(ex, "Code.Caption" + this.labelCaption.Text + ",Value=" + this._code);
					}
				}
			}
			
			/// <summary>
			/// Same as Code but keeps the full int. It skips the selection whenever the list has
			/// not been loaded, Manual included.
			/// </summary>
			[Description("コード値を指定します。integer(32bit)型です。"),Category("Users"),DefaultValue((short)0)]
			[Browsable(false)]
			public int Code32{
				get{
					return _code;
				}
				set{
					try{
						_code=value;
						if (_firstLoad==false)return;

						_internal=true;
						if (this.inputCode.Items.Count !=0){
							this.inputCode.SelectedIndex = this.inputCode.FindObject(_code, -1, GrapeCity.Win.Input.TargetMember.Value);
					    }
						_status=State.Initialize;

						_internal=false;
					}catch(Exception ex){
                    Common.Bf.Errorlog(ex, "Code32.Caption" + this.labelCaption.Text + ",Value=" + this._code);
					}
				}
			}
			/// <summary>
			/// Used only by the Codebook and ShopCode lists and lookups. Nothing here reloads the
			/// list when it changes, so set it before the first load or reset InputType.
			/// </summary>
			[Category("Users"),Description("Type=Codebook/ShopCodeの時，対象のキーを指定します。"),DefaultValue((short)0)]
			public short CodeKey{
				get{
					return _codeKey1;
				}
				set{
					_codeKey1=value;
				}
			}
			/// <summary>
			/// Whatever value is passed, Shop is forced to display-only when Login.User.F.OtherShop
			/// is 1, and Company is forced when Common.Global.Companys is false. The final value
			/// drives ReadOnly, TabStop and the background colour.
			/// </summary>
			[Category("Users"),Description("表示のみで入力を行わない場合に指定します。"),DefaultValue(false)]
			public bool DisplayOnly{
				get{
					return _displayOnly;
				}
				set{
					try{
						_displayOnly=value;
                    if (this._type == Type.Shop && GalviRen.Forms.Login.User.F.OtherShop == 1)
                    {
							_displayOnly=true;
						}
                    if (this._type == Type.Company && Common.Global.Companys == false)
                    {
							_displayOnly=true;
						}
						inputCode.ReadOnly=_displayOnly;
						if (_displayOnly==false)
						{
							this.TabStop=true;
						}
						else
							this.TabStop=false;
				
						if (_displayOnly==false)
						{
                            this.inputCode.BackColor = SystemColors.Window;
						}
						else
                            this.inputCode.BackColor = Common.Global.DisableBackColor;
					}catch(Exception ex){
						Common.Bf.Errorlog(ex);
					}
				}
			}
			/// <summary>
			/// Read only by ListLoad, so it affects items built after it is set; when true each
			/// item shows "formatted code : name".
			/// </summary>
			[Category("Users"),Description("表示状態の時,コードも合わせて表示するか指定します。(true:表示  false:非表示)")]
			public bool DisplayCode{
				get{
					return _displayCode;
				}
				set{
					_displayCode=value;
				}
			}
			/// <summary>
			/// Disables only the combo, so the caption keeps its normal look. When enabling while
			/// this control holds focus, focus moves into the combo.
			/// </summary>
			[Category("Users"),Browsable(false),Description("このコントロールの有効無効の制御を行います。ラベルなどは無効にしないためのプロパテイです。")]
			public bool EnabledControl{
				set{
					inputCode.Enabled=value;

					if (value==true && this.Focused==true){
						inputCode.Focus();
					}
				}
			}
			/// <summary>
			/// The caption colour changes only in design mode or when Common.Global.InputHighLight
			/// is true. The flag also hides the blank item, but only for lists built after it is
			/// set.
			/// </summary>
			[Category("Users"),Description("チェックポリシー：未入力をエラーとして認識するか指定します。"),DefaultValue(false)]
			public bool ErrorNoInput{
				get{
					return _errorNoInput;
				}
				set{
					try{
						_errorNoInput=value;
                    if (DesignMode == true || Common.Global.InputHighLight == true)
                    {
							if ((_errorNoInput==true)&&(_displayOnly==false))
							{
								labelCaption.ForeColor = _saveColor = _captionColor = _forceColor;
							}
							else
							{
								labelCaption.ForeColor = _saveColor = _captionColor =  _normalColor; 
							}
						}
					}catch(Exception ex){
						Common.Bf.Errorlog(ex);
					}
				}
			}

			/// <summary>
			/// Prefers Description, which ListLoad sets to the plain name without the code prefix,
			/// and falls back to Content. AddItem sets no Description, so its items return Content;
			/// an empty selection returns "".
			/// </summary>
			[Category("Users"),Description("コード名称を返します。コード値は付加されません。"),Browsable(false)]
			public string CodeName{
                get
                {
                    string codename = "";
                    if (this.inputCode.SelectedIndex != -1)
                    {
                        GrapeCity.Win.Input.ComboItem li = (GrapeCity.Win.Input.ComboItem)this.inputCode.SelectedItem;
                        if (li.Description != null && (string)li.Description!="")
                        {
                            codename = Convert.ToString(li.Description);
                        }
                        else
                        {
                            if (li.Content != null && (string)li.Content!="")
                            {
                                codename = Convert.ToString(li.Content);
                            }
                        }
                    }
                    return codename;
                }
            }
			/// <summary>
			/// Only the getter is overridden. It returns the item's Content, which includes the
			/// "code : " prefix when DisplayCode was on at load time.
			/// </summary>
			[Category("Users"),Description("コード名称を表示イメージで返します。"),Browsable(false)]
			public override string Text
			{
				get
                {
                    string str;
                    if (this.inputCode.SelectedIndex != -1)
                    {
                        GrapeCity.Win.Input.ComboItem li = (GrapeCity.Win.Input.ComboItem)this.inputCode.SelectedItem;
                        str = Convert.ToString(li.Content);
                    }
                    else str = "";
					return str;
				}
			}
            
			[Category("Users"),Description("このコントロールの入力結果ステータスを返します。"),Browsable(false)]
			public State Status{
				get{
					return _status;
				}
			}
			/// <summary>
			/// Returns empty when there is no message, when the control is display-only or when it
			/// is hidden. Otherwise it returns the alias (or caption) passed through
			/// Common.Bf.SEditZL with 10, followed by a tab and the message.
			/// </summary>
			[Category("Users"),Description("このコントロールの入力結果メッセージを返します。"),Browsable(false)]
			public string StatusMessage{
				get{
					string retStatus="";
					if (_statusMessage==""){
                    retStatus = "";
                }
                else if (this._displayOnly == true)
                {
                    retStatus = "";
                }
                else if (this.Visible == false)
                {
                        retStatus="";
                }
                else 
					{
						if (_aliasName!=""){
							retStatus = Common.Bf.SEditZL(_aliasName,10);
						}else{
							retStatus = Common.Bf.SEditZL(labelCaption.Text,10);
						}
						retStatus+="\t"+_statusMessage;
					}
					return retStatus;
				}
			}
			#endregion
			private System.ComponentModel.IContainer components = null;

			/// <summary>
			/// Builds the designer controls only; no list is loaded until Initialize or Enter.
			/// </summary>
			public UCombo()
			{
				///<summary>
				///Designerサポートのメソッド
				///</summary>
				InitializeComponent();
			}
            #region "メソッド"

			/// <summary>
			/// Does nothing when gradation is false. When true, it takes the 3D colours and font
			/// from Common.Global.
			/// </summary>
			public void Setup(bool gradation)
			{
				try{
					if (gradation==false)
						return;
                    

					_gradation = gradation;
                    _focusColor = Common.Global.Input3DFocusColor;
                    _forceColor = Common.Global.Input3DForceColor;
                    _normalColor = Common.Global.Input3DNormalColor;
                    if (Common.Global.Style == 2)
                    {
                        this.Font = new Font(Common.Global.DefaultFontName,Common.Global.DefaultFontSize, FontStyle.Regular, GraphicsUnit.Point, ((System.Byte)(128)));    
                    }
                    else
                    {
                        this.Font = new Font(Common.Global.DefaultFontName, Common.Global.DefaultFontSize, FontStyle.Regular, GraphicsUnit.Point, ((System.Byte)(128)));
                    }

					this.ForeColor=_normalColor;
					
					this.labelCaption.BackColor=System.Drawing.Color.Transparent;

					// Assigning the property to itself re-runs its setter, so the caption picks up
					// the new _forceColor or _normalColor just loaded.
					ErrorNoInput= _errorNoInput;
				}catch(Exception ex){
                    Common.Bf.Errorlog(ex);
				}
			}

			/// <summary>
			/// Loads the list if needed, clears the selection and _code without raising events,
			/// conditionally drops the N filters, applies AutoDropDown and clears any error. The
			/// list is loaded first so that clearing the selection works on the real items.
			/// </summary>
			public void Initialize()
			{
				try{
					if (_firstLoad==false){
						ListLoad();
					}
					if (_code!=0){
						_code=0;
                    this._internal = true;
                    this.inputCode.SelectedIndex = -1;
                    this._internal = false;
                }
                if (_status != State.Initialize)
                {
						// Filters are cleared only if a check or error happened since the last
						// reset. Because ListLoad already ran above, clearing them affects only a
						// later reload.
						_codeN1=-1; _codeN2=-1; _codeN3=-1; _codeN4=-1; _codeN5=-1; _codeN6=-1;
					}
                    if (GalviRen.Forms.Login.User.F.Flg6 == 1)
                    {
                        this.inputCode.AutoDropDown = true;
                    }
                    ResetError();
                }catch(Exception ex){
                    Common.Bf.Errorlog(ex);
				}
			}

			/// <summary>
			/// Removes the items but leaves _firstLoad set, so Initialize and Enter will not reload
			/// them.
			/// </summary>
			public void Clear()
			{
				try{
                    this.inputCode.Items.Clear() ;
				}catch(Exception ex){
                    Common.Bf.Errorlog(ex);
				}
			}

			/// <summary>
			/// For Manual it only marks the list as loaded. Otherwise it clears the items, adds a
			/// blank item, appends the entries of the chosen master, then sizes the drop-down and
			/// marks the list as loaded.
			/// </summary>
			public void ListLoad()
			{
				try{
					if (_type==Type.Manual){
						_firstLoad=true;
						return;
					}

                    this.inputCode.Items.Clear();    //アイテムクリア

                    // The blank item has Value 0, a full-width space as text and red text, so
                    // selecting it gives code 0. It is hidden when ErrorNoInput is set, so a
                    // required field cannot pick it.
                    GrapeCity.Win.Input.ComboItem li = new GrapeCity.Win.Input.ComboItem();
                    li.Value = 0;
                    li.Description = "　";
                    li.Content = "　";
                    li.ForeColor = Color.Red;

					if (_errorNoInput==true)
                    {
                        li.Visible = false;
                    }
                    this.inputCode.Items.Add(li);

					if (_type==Type.Codebook)
                    {
                    // With no key index, only the blank item is added and _firstLoad stays false,
                    // so the next Initialize or Enter tries again.
                    if (GalviRen.Data.LCodebook.key1Array == null)
                    {
                        return;
                    }
								
                    // The scan starts at key1Array[_codeKey1] and relies on ArrayList being
                    // ordered by Company then Key1. The check at the end of the loop stops at the
                    // first entry past this company and key.
                    Int32 i1=Data.LCodebook.key1Array[this._codeKey1];
                    _edit = "000";
                    // If the codebook record for (Company, 10, key) exists and its N1 is positive,
                    // the format becomes N1 zeros; for example N1=5 gives "00000", which shows
                    // Key2 7 as "00007".
                    if (GalviRen.Forms.Login.SCodebook.Get(Common.Global.Company, 10, this._codeKey1) == true)
                    {
                        if (GalviRen.Forms.Login.SCodebook.F.N1 > 0)
                        {
                            _edit = "";
                            for (int c = 0; c < GalviRen.Forms.Login.SCodebook.F.N1; c++)
                            {
                                _edit += "0";
                            }
                        }
                    }


                    for (int i = i1; i < Data.LCodebook.ArrayIndex; i++)
                    {
                        if (Data.LCodebook.ArrayList[i].Company == Common.Global.Company && Data.LCodebook.ArrayList[i].Key1 == this._codeKey1)
                        {

                            Data.LCodebook F = new Data.LCodebook();
                            F.F = Data.LCodebook.ArrayList[i];
                            bool bret = true;
                            // Each filter other than -1 must match exactly; one mismatch drops the
                            // entry.
                            if (_codeN1 != -1 && F.F.N1 != this._codeN1) bret = false;
                            if (_codeN2 != -1 && F.F.N2 != this._codeN2) bret = false;
                            if (_codeN3 != -1 && F.F.N3 != this._codeN3) bret = false;
                            if (_codeN4 != -1 && F.F.N4 != this._codeN4) bret = false;
                            if (_codeN5 != -1 && F.F.N5 != this._codeN5) bret = false;
                            if (_codeN6 != -1 && F.F.N6 != this._codeN6) bret = false;

                            if (bret == true)
                            {
                                GrapeCity.Win.Input.ComboItem li1 = new GrapeCity.Win.Input.ComboItem();
                                li1.Value = F.F.Key2 ;
                                li1.Description = F.F.Name ;
                                if (this._displayCode == true)
                                {
                                    li1.Content = F.F.Key2.ToString(this._edit) + " : " + F.F.Name;
                                }
                                else
                                {
                                    li1.Content = F.F.Name;
                                }
                                li1.ForeColor = Common.Bf.SetForeColor(F.F.Color);
                                // Entries with a non-zero Recid or InputStop stay in the list, so
                                // Code can still select them, but they are hidden from the
                                // drop-down.
                                if (F.F.Recid != 0 || F.F.InputStop != 0)
                                {
                                    li1.Visible = false;
                                }
                                this.inputCode.Items.Add(li1);
                            }
                        }
                        // The ordering lets the scan end early: a later company, or the same
                        // company with a larger Key1, means no more matches follow.
                        if (Data.LCodebook.ArrayList[i].Company > Common.Global.Company || (Data.LCodebook.ArrayList[i].Company == Common.Global.Company && Data.LCodebook.ArrayList[i].Key1 > this._codeKey1))
                        {
                            break;
                        }
                    }
                }
                else if (_type == Type.ShopCode)
                {
                    Data.LShopCode F = new Data.LShopCode();

                    if (GalviRen.Data.LShopCode.key1Array == null)
                    {
                        return;
                    }

                    // A negative start means this key has no entries, so the start is moved to
                    // ArrayIndex and the loop does not run.
                    int i1 = Data.LShopCode.key1Array[this._codeKey1];
                    if (i1 < 0) i1 = Data.LShopCode.ArrayIndex;

                            _edit = "000";
                            // Same width rule as the codebook, using the record kept for the
                            // logged-in user's shop and this key.
                            if (GalviRen.Forms.Login.SShopCode.Get(Common.Global.Company, GalviRen.Forms.Login.User.F.Shop, 10, this._codeKey1) == true)
                            {
                                if (GalviRen.Forms.Login.SShopCode.F.N1 > 0)
                                {
                                    _edit = "";
                                    for (int c = 0; c < GalviRen.Forms.Login.SShopCode.F.N1; c++)
                                    {
                                        _edit += "0";
                                    }
                                }
                            }
                            for (int i = i1; i < Data.LShopCode.ArrayIndex; i++)
                            {
                                if (Data.LShopCode.ArrayList[i].Company == Common.Global.Company &&
                                    Data.LShopCode.ArrayList[i].Shop == GalviRen.Forms.Login.User.F.Shop &&
                                    Data.LShopCode.ArrayList[i].Key1 == this._codeKey1)
                                {

                                    F.F = Data.LShopCode.ArrayList[i];
                                    bool bret = true;
                                    if (_codeN1 != -1 && F.F.N1 != this._codeN1) bret = false;
                                    if (_codeN2 != -1 && F.F.N2 != this._codeN2) bret = false;
                                    if (_codeN3 != -1 && F.F.N3 != this._codeN3) bret = false;
                                    if (_codeN4 != -1 && F.F.N4 != this._codeN4) bret = false;
                                    if (_codeN5 != -1 && F.F.N5 != this._codeN5) bret = false;
                                    if (_codeN6 != -1 && F.F.N6 != this._codeN6) bret = false;

                                    if (bret == true)
                                    {
                                        GrapeCity.Win.Input.ComboItem li1 = new GrapeCity.Win.Input.ComboItem();
                                        li1.Value = F.F.Key2 ;
                                        li1.Description = F.F.Name ;
                                        if (this._displayCode == true)
                                        {
                                            li1.Content = F.F.Key2.ToString(_edit) + " : " + F.F.Name;
                                        }
                                        else
                                        {
                                            li1.Content = F.F.Name;
                                        }
                                        li1.ForeColor = Common.Bf.SetForeColor(F.F.Color);
                                        if (F.F.Recid != 0 || F.F.InputStop != 0)
                                        {
                                            li1.Visible = false;
                                        }
                                        this.inputCode.Items.Add(li1);

                                    }
                                }
                                // Ordering here is Company, Shop, then Key1; the scan stops at the
                                // first entry beyond the current company, shop and key.
                                if (Data.LShopCode.ArrayList[i].Company > Common.Global.Company || (Data.LShopCode.ArrayList[i].Company == Common.Global.Company
                                    && (Data.LShopCode.ArrayList[i].Shop > GalviRen.Forms.Login.User.F.Shop || (Data.LShopCode.ArrayList[i].Shop == GalviRen.Forms.Login.User.F.Shop && Data.LShopCode.ArrayList[i].Key1 > this._codeKey1))))
                                {
                                    break;
                                }
                            }
                    }else  if (_type==Type.Company){
								
                    // Every company in the array is listed with no filter, using a fixed
                    // three-digit format.
                    _edit = "000";
                    for (int i = 0; i < Data.LCompany.ArrayIndex; i++)
                    {

                        Data.LCompany.StructLCompany F;
                        F = Data.LCompany.ArrayList[i];
                        {
                            GrapeCity.Win.Input.ComboItem li1 = new GrapeCity.Win.Input.ComboItem();
                            li1.Value = (int)F.Company;
                            li1.Description = F.CompanyName;
                            if (this._displayCode == true)
                            {
                                li1.Content = F.Company.ToString(_edit) + " : " + F.CompanyName;
                            }
                            else
                            {
                                li1.Content = F.CompanyName;
                            }
                            li1.ForeColor = Common.Bf.SetForeColor(F.Color);
                            if (F.Recid != 0 || F.InputStop != 0)
                            {
                                li1.Visible = false;
                            }
						    this.inputCode.Items.Add(li1);
                        }
                    }

                }else  if (_type==Type.Shop){
                    // Lists only shops of the current company, formatted with
                    // Common.Global.EditShop.
                    _edit = Common.Global.EditShop;
					
                    for (int i = 0; i < Data.LShop.ArrayIndex; i++)
                    {
                        if (Data.LShop.ArrayList[i].Company == Common.Global.Company)
                        {
                                Data.LShop.StructLShop F = Data.LShop.ArrayList[i];
                                GrapeCity.Win.Input.ComboItem li2 = new GrapeCity.Win.Input.ComboItem();
                                li2.Value = (int)F.Shop;
                                li2.Description = F.ShopName;
                                if (this._displayCode == true)
                                {
                                    li2.Content = F.Shop.ToString(_edit) + " : " + F.ShopName;
                                }
                                else
                                {
                                    li2.Content = F.ShopName;
                                }
                                li2.ForeColor = Common.Bf.SetForeColor(F.Color);
                                if (F.Recid != 0 || F.InputStop != 0)
                                {
                                    li2.Visible = false;
                                }
						        // When OtherShop is 1, every other shop is disabled with a suffix
						        // saying only the user's own shop can be entered. The InqShop
						        // check below can also apply, and its suffix then replaces this
						        // one.
						        if (GalviRen.Forms.Login.User.F.OtherShop==1 && F.Shop != GalviRen.Forms.Login.User.F.Shop) 
						           {
						            li2.Enabled=false;
						            li2.Content = F.Shop.ToString(this._edit) + " : " + F.ShopName + "    .....自店以外入力できません。";
						        }
                                if (GalviRen.Forms.Login.User.F.InqShop==F.Shop) 
						           {
						            li2.Enabled=false;
						            li2.Content = F.Shop.ToString(this._edit) + " : " + F.ShopName + "    .....入力禁止店番です。";
						        }
						        this.inputCode.Items.Add(li2);
                        }
                    }
							
                }else  if (_type==Type.Goods){
                    // Goods of the current company, using a fixed four-digit format.
                    _edit = "0000";
					
                    for (int i = 0; i < Data.LGoods.ArrayIndex; i++)
                    {
                        if (Data.LGoods.ArrayList[i].Company == Common.Global.Company)
                        {
                                    Data.LGoods.StructLGoods F = Data.LGoods.ArrayList[i];
                                GrapeCity.Win.Input.ComboItem li2 = new GrapeCity.Win.Input.ComboItem();
                                li2.Value = (int)F.Goods;
                                li2.Description = F.GoodsName;
                                if (this._displayCode == true)
                                {
                                    li2.Content = F.Goods.ToString(_edit) + " : " + F.GoodsName;
                                }
                                else
                                {
                                    li2.Content = F.GoodsName;
                                }
                                li2.ForeColor = Common.Bf.SetForeColor(F.Color);
                                if (F.Recid != 0 || F.InputStop != 0)
                                {
                                    li2.Visible = false;
                                }
						        this.inputCode.Items.Add(li2);
                        }
                    }
                }else  if (_type==Type.User)
                {
				
				
                    // Every user in the array is listed; no company filter is applied.
                    _edit = Common.Global.EditUser;
                    for (int i = 0; i < Data.LUser.ArrayIndex; i++)
                    {
                        {
                            Data.LUser.StructLUser F = Data.LUser.ArrayList[i];
                            GrapeCity.Win.Input.ComboItem li2 = new GrapeCity.Win.Input.ComboItem();
                            li2.Value = F.User;
                            li2.Description = F.Name;
                            if (this._displayCode == true)
                            {
                                li2.Content = F.User.ToString(_edit) + " : " + F.Name;
                            }
                            else
                            {
                                li2.Content = F.Name;
                            }
                            li2.ForeColor = Common.Bf.SetForeColor(F.Color);
                            if (F.Recid != 0 || F.InputStop != 0)
                            {
                                li2.Visible = false;
                            }
						    this.inputCode.Items.Add(li2);

                        }
                    }
                }
					
					
				// Over 30 items caps the drop-down at 30, and 9 to 30 shows all of them; 8 or
				// fewer leaves the existing setting. For example, 12 items including the blank one
				// give 12 visible rows.
				if (this.inputCode.Items.Count > 30) {
					this.inputCode.MaxDropDownItems=30 ;
				}else if (this.inputCode.Items.Count > 8) {
					this.inputCode.MaxDropDownItems=this.inputCode.Items.Count ;
				}
				
                    if (GalviRen.Forms.Login.User.F.Flg6 == 1)
                    {
                        this.inputCode.AutoDropDown = true;
                    }
                    // Reached only when nothing above threw, so a failed load leaves the flag
                    // false and is retried.
                    _firstLoad=true;
				}catch(Exception ex){
                    Common.Bf.Errorlog(ex);
				}
			}

            /// <summary>
            /// Adds an item with the default text colour by passing an empty colour string.
            /// </summary>
            public void AddItem(int code, string text)
            {
                AddItem(code, text, "");
            }

			/// <summary>
			/// The item gets no Description, so CodeName falls back to its Content. The drop-down
			/// height is not updated here, which is why SetDropDownItem exists.
			/// </summary>
			public void AddItem(int code,string text,string foreColor)
			{
				try{
                    GrapeCity.Win.Input.ComboItem li = new GrapeCity.Win.Input.ComboItem();
                    li.Value = code;
                    li.Content = text;
                    li.ForeColor = Common.Bf.SetForeColor(foreColor);
                    this.inputCode.Items.Add(li);
				}catch(Exception ex){
                    Common.Bf.Errorlog(ex);
				}
			}
            /// <summary>
            /// 手入力後、アイテム数をセットするためコール
            /// </summary>
            public void SetDropDownItem()
            {
                try
                {


                    // Same sizing rule and AutoDropDown setting as at the end of ListLoad, for
                    // lists filled through AddItem.
                    if (this.inputCode.Items.Count > 30)
                    {
                        this.inputCode.MaxDropDownItems = 30;
                    }
                    else if (this.inputCode.Items.Count > 8)
                    {
                        this.inputCode.MaxDropDownItems = this.inputCode.Items.Count;
                    }

                    if (GalviRen.Forms.Login.User.F.Flg6 == 1)
                    {
                        this.inputCode.AutoDropDown = true;
                    }
                }
                catch (Exception ex)
                {
                    Common.Bf.Errorlog(ex);
                }

            }
			/// <summary>
			/// Same effect as Clear: only the items go, and _firstLoad is untouched.
			/// </summary>
			public void RemoveItem(){
				try{
                    this.inputCode.Items.Clear();
				}catch(Exception ex){
                    Common.Bf.Errorlog(ex);
				}
			}

			/// <summary>
			/// These filters take effect only when ListLoad runs, which happens once unless
			/// InputType resets _firstLoad.
			/// </summary>
			public void SetCodeN1(double n1){this._codeN1=n1;}
			public void SetCodeN2(double n2){this._codeN2=n2;}
			public void SetCodeN3(double n3){this._codeN3=n3;}
			public void SetCodeN4(double n4){this._codeN4=n4;}
			public void SetCodeN5(double n5){this._codeN5=n5;}
			public void SetCodeN6(double n6){this._codeN6=n6;}
                
			/// <summary>
			/// Called from Enter and Leave. Display-only controls never get the bold focus style,
			/// and leaving restores _captionColor in regular weight.
			/// </summary>
			public void CaptionHighlight(bool bold)
			{
				try{
                    if (bold == true && _displayOnly == false)
                    {
                        labelCaption.Font = new System.Drawing.Font(Common.Global.DefaultFontName, Common.Global.DefaultFontSize, FontStyle.Bold, GraphicsUnit.Point, ((System.Byte)(128)));
                        labelCaption.ForeColor = _focusColor;
                    }
                    else
                    {
                        labelCaption.Font = new System.Drawing.Font(Common.Global.DefaultFontName, Common.Global.DefaultFontSize,  FontStyle.Regular, GraphicsUnit.Point, ((System.Byte)(128)));
                        labelCaption.ForeColor = this._captionColor;
                    }
				}catch(Exception ex){
                    Common.Bf.Errorlog(ex);
				}
			}

			/// <summary>
			/// Records a Users status with the message, shows the error icon and pushes the message
			/// to the status bar. The normal path returns false; after an exception it returns
			/// whatever Errorlog gives back.
			/// </summary>
			public bool SetError(string errorMessage){
				try{
					this._status=State.Users;
					this._statusMessage=errorMessage;
                    if (_displayOnly == false)
                    {

                        if (this._errorProvider == null)
                        {
                            this._errorProvider = new System.Windows.Forms.ErrorProvider();
                            this._errorProvider.ContainerControl = this;
                            this._errorProvider.SetIconAlignment(this.inputCode, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
                        }
                    }
					// A display-only control shows the icon only if its provider was created
					// earlier while it was editable.
					if (_errorProvider!=null){
						_errorProvider.SetError(inputCode,this._statusMessage);
					}
					if (this._uStatus==null){
						_uStatus=UStatusBar.FindUStatus(this.FindForm());
					}
					if (this._uStatus!=null){
						_uStatus.SetText(this._statusMessage);
					}
					return false;
				}catch(Exception ex){
                    return Common.Bf.Errorlog(ex);
				}
			}

			/// <summary>
			/// Puts the status back to Initialize, removes the icon and blanks the status-bar text.
			/// </summary>
			public void ResetError(){
				try{
					this._status=State.Initialize;
					this._statusMessage="";
					
					if (_errorProvider!=null){
						_errorProvider.Clear();
					}
					if (this._uStatus==null){
						_uStatus=UStatusBar.FindUStatus(this.FindForm());
					}
					if (this._uStatus!=null){
						_uStatus.SetText(this._statusMessage);
					}
				}catch(Exception ex){
                    Common.Bf.Errorlog(ex);
				}
			}
			/// <summary>
			/// Sets _errorNoInput directly, not through the property. The caption therefore gets
			/// fixed Blue or ControlText rather than the Setup colours, _captionColor is not
			/// updated, and the blank item's visibility waits for a reload.
			/// </summary>
			public void SetCheck(bool noInput){
				try{
					this.ResetError();


					this._errorNoInput=noInput;
                    if (Common.Global.InputHighLight == true)
                    {
						if (this._errorNoInput==true)
						{
							labelCaption.ForeColor = _saveColor = Color.Blue;
						}
						else
						{
							this.labelCaption.ForeColor = _saveColor = SystemColors.ControlText;
						}
					}
				}catch(Exception ex){
                    Common.Bf.Errorlog(ex);
				}

			}
			public bool Check(){
				return Check(true);
			}
			
			/// <summary>
			/// Disabled, hidden or display-only controls always pass. Otherwise it copies the
			/// selected Value into _code, fails with NotInput when the field is required and
			/// nothing is selected, and returns true only when the status ends as Normal.
			/// </summary>
			public bool Check(bool errorShow){
				try{
					if (this.Enabled==false)return true;
					if (this.Visible==false)return true;
					if (this._displayOnly==true)return true;
					
					_statusMessage="";
					bool ret=true;

					if (this.inputCode.SelectedIndex == -1)
                    {
                        // Here no selection gives code 0, whereas the selection handler uses -1
                        // for the same case.
                        _code = 0;
                    }
                    else
                    {
                        GrapeCity.Win.Input.ComboItem li = (GrapeCity.Win.Input.ComboItem)this.inputCode.SelectedItem;
                        _code = Convert.ToInt32(li.Value);
                    }
                    if (_errorNoInput == true)
                    {
						if (this.inputCode.SelectedIndex == -1)
                        {
							this._status=State.NotInput;
							// When the caption has text the message is built from _aliasName,
							// which UCombo_Load fills from the caption at run time.
							if (labelCaption.Text.Trim()!="")
							{
								this._statusMessage=this._aliasName+"は選択必須です。";
								
							}
							else
								this._statusMessage="選択必須です。";
							ret=false;
						}
					}
					// With errorShow false the status and message are still updated; only the icon
					// is skipped. A passing check sends an empty message, which clears the icon.
					if (errorShow==true){
						if (this._errorProvider!=null){
							_errorProvider.SetError(this.inputCode,this._statusMessage);
						}
					}
					// For example, an optional field with nothing selected keeps ret true and ends
					// as Normal.
					if (ret==true){
						this._status=State.Normal;
					}
					if (this._status==State.Normal)
						return true;
					else
						return false;
				}catch(Exception ex){
                    return Common.Bf.Errorlog(ex);
				}
			}


			/// <summary>
			/// The combo starts where the caption width ends and fills the rest. For example, a
			/// width of 322 with a caption of 70 places the combo at 70 with a width of 252.
			/// </summary>
			private void ResizeControl()
			{
				try{
					this.inputCode.Left=_captionWidth;
					this.inputCode.Width=this.Width-_captionWidth;
				}catch(Exception ex){
                    Common.Bf.Errorlog(ex);
				}
			}

			/// <summary>
			/// Looks up the codebook record for the current company, CodeKey and current code, then
			/// returns the record buffer as it stands after the call. Exceptions are logged and
			/// rethrown.
			/// </summary>
			public GalviRen.Data.LCodebook.StructLCodebook GetCodebook()
			{
				try{
                    GalviRen.Forms.Login.SCodebook.Get(Common.Global.Company, this._codeKey1, this._code);
                return GalviRen.Forms.Login.SCodebook.F;

                }catch(Exception ex){
                    Common.Bf.Errorlog(ex);
					throw ex;
				}

			}
			/// <summary>
			/// Same as GetCodebook, but also keyed by the logged-in user's shop.
			/// </summary>
			public GalviRen.Data.LShopCode.StructLShopCode GetShopCode()
			{
				try{
                    GalviRen.Forms.Login.SShopCode.Get(Common.Global.Company, GalviRen.Forms.Login.User.F.Shop, this._codeKey1, this._code);
                    return GalviRen.Forms.Login.SShopCode.F;
                }catch(Exception ex){
                    Common.Bf.Errorlog(ex);
					throw ex;
				}

			}
			/// <summary>
			/// The code is narrowed to short for the lookup.
			/// </summary>
			public GalviRen.Data.LCompany.StructLCompany GetCompany()
			{
				try{
                    GalviRen.Forms.Login.SCompany.Get((short)this._code);
                return GalviRen.Forms.Login.SCompany.F;

                }catch(Exception ex){
                    Common.Bf.Errorlog(ex);
					throw ex;
				}

			}
			/// <summary>
			/// Looks up goods by current company and the code narrowed to short.
			/// </summary>
			public GalviRen.Data.LGoods.StructLGoods GetGoods()
			{
				try{
                    GalviRen.Forms.Login.SGoods.Get(Common.Global.Company, (short)this._code);
                return GalviRen.Forms.Login.SGoods.F;

                }
                catch (Exception ex)
                {
                    Common.Bf.Errorlog(ex);
					throw ex;
				}

			}
            #endregion
            #region "イベント"
            /// <summary>
            /// Loads the list on first entry, bolds the caption and moves focus into the combo.
            /// Editable controls then show their guidance as if the mouse had entered.
            /// </summary>
            private void UCombo_Enter(object sender, System.EventArgs e)
        {
            try{
                if (_firstLoad==false){
                    ListLoad();
                }
                this.CaptionHighlight(true);
                inputCode.Focus();
                
                if (this._displayOnly==true)return;
                UCombo_MouseEnter(sender,e);
            }catch(Exception ex){
                Common.Bf.Errorlog(ex);
            }

        }

        /// <summary>
        /// Restores the caption style and clears the status bar unless the combo still has focus.
        /// </summary>
        private void UCombo_Leave(object sender, System.EventArgs e)
        {
            try{
                CaptionHighlight(false);
                UCombo_MouseLeave(sender,e);
            }catch(Exception ex){
                Common.Bf.Errorlog(ex);
            }
        }

        private void UCombo_Resize(object sender, System.EventArgs e)
        {
            ResizeControl();

        }

        /// <summary>
        /// Setting DisplayOnly through the property, not the field, also updates ReadOnly, TabStop
        /// and the background.
        /// </summary>
        private void UCombo_Load(object sender, System.EventArgs e)
        {
            try{
                if (this._type==Type.Shop && GalviRen.Forms.Login.User.F.OtherShop == 1){
                    this.DisplayOnly=true;
                }
                if (this.DesignMode==false){
                    if (this._aliasName==""){
                        this._aliasName=this.labelCaption.Text;
                    }
                }
            }catch(Exception ex){
                Common.Bf.Errorlog(ex);
            }
        }
        /// <summary>
        /// F2 clears the selection and then runs Check, which shows the required-field error at
        /// once. Because _internal is false, clearing also goes through the selection handler,
        /// which raises InputResult.
        /// </summary>
        private void inputCode_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            try{
                if (this._displayOnly==true)return;
                switch (e.KeyCode){
                        
                    case System.Windows.Forms.Keys.F2:
                        inputCode.SelectedIndex = -1;
                        Check();
                        break;
                }
            }catch(Exception ex){
                Common.Bf.Errorlog(ex);
            }
        }

        /// <summary>
        /// Copies the item's colour to the combo text and turns the selection into a code (-1 when
        /// empty). Unless the change is internal, it beeps when EasyInput is on, runs Check and
        /// raises InputResult.
        /// </summary>
        private void inputCode_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            try{
                int Code = -1;
                if (this.inputCode.SelectedIndex != -1)
                {
                    GrapeCity.Win.Input.ComboItem li = (GrapeCity.Win.Input.ComboItem)this.inputCode.SelectedItem;
                    this.inputCode.ForeColor = li.ForeColor;
                    Code = Convert.ToInt32(li.Value);
                }
                // Re-selecting the current code fires nothing. For example, after Code=5 selects
                // an item, choosing code 5 again raises no InputResult.
                if (_code == Code) return;
                this._code = Code;


                // The code stays in sync with internal changes, but events are kept for user
                // changes.
                if (this._internal==true)return;
                if (Common.Global.GF_EasyInput == true)
                {
                    Common.Bf.BeepSound(Common.Bf.SoundType.MesDefaultSound);
                }

                bool ret = Check();

                if (_inputResult != null)
                {

                    var args = new InputResultEventArgs(ret, this._statusMessage, this._code, this.Name, true);
                    OnInputResult(args);
                }

            }catch(Exception ex){
                Common.Bf.Errorlog(ex);
            }
        }

        /// <summary>
        /// The status-bar text is chosen in order: a pending status message, then Gaidance, then a
        /// "required" text for mandatory fields, then a generic "please enter" prompt. Spaces are
        /// removed from the caption in the prompts, and any exception is ignored.
        /// </summary>
        private void UCombo_MouseEnter(object sender, System.EventArgs e)
        {
            try{
                if (this._displayOnly==true)return; 
                if (inputCode.Enabled==false)return; 

                System.String strComment="";
                if (this._statusMessage!="")
                {
                    strComment=this._statusMessage;
                }
                else if (this._gaidance!="")
                {
                    strComment=this._gaidance;
                }
                else
                {
                    System.String strKS="";
                    if (_errorNoInput==true)
                    {
                        if (this._aliasName=="")
                        {
                            strComment=labelCaption.Text.Trim().Replace(" ","") + "は入力必須です。";
                        }
                        else
                        {
                            strComment=this._aliasName + "は入力必須です。";
                        }
                    }
                    if (strComment=="")
                    {
                        if (this._aliasName==""){
                            strComment=labelCaption.Text.Trim().Replace(" ","") + "を" +strKS + "入力して下さい。";
                        }else{
                            strComment=this._aliasName + "を"+strKS + "入力して下さい。";
                        }
                    }
                }
                if (_uStatus == null)
                {
                    this._uStatus = UStatusBar.FindUStatus(this.FindForm());
                }
                if (_uStatus != null)
                {
                    _uStatus.SetText(strComment);
                }

            }catch{
            }
        }

        private void UCombo_MouseLeave(object sender, System.EventArgs e)
        {
            try{
                if (this._displayOnly==true)return;
                if (inputCode.Enabled==false)return;

                // The text is cleared only when the combo is not focused, so the guidance stays
                // visible while the user is editing.
                if (inputCode.Focused==false){
                    if (_uStatus!=null){
                        _uStatus=UStatusBar.FindUStatus(this.FindForm());
                    }
                    if (_uStatus!=null){
                        this._uStatus.SetText("");
                    }
                }

            }catch{
            }
        }
        #endregion

            #region Windows フォーム デザイナで生成されたコード 

        /// <summary>
        /// 使用されているリソースに後処理を実行します。
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }


        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.labelCaption = new System.Windows.Forms.Label();
            this.inputCode = new GrapeCity.Win.Input.Combo();
            ((System.ComponentModel.ISupportInitialize)(this.inputCode)).BeginInit();
            this.SuspendLayout();
            // 
            // labelCaption
            // 
            this.labelCaption.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.labelCaption.Location = new System.Drawing.Point(0, 0);
            this.labelCaption.Name = "labelCaption";
            this.labelCaption.Size = new System.Drawing.Size(70, 18);
            this.labelCaption.TabIndex = 2;
            this.labelCaption.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelCaption.MouseLeave += new System.EventHandler(this.UCombo_MouseLeave);
            this.labelCaption.MouseEnter += new System.EventHandler(this.UCombo_MouseEnter);
            // 
            // inputCode
            // 
            this.inputCode.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.inputCode.DropDown = new GrapeCity.Win.Input.DropDown(GrapeCity.Win.Input.ButtonPosition.Right, true, GrapeCity.Win.Input.Visibility.Auto, System.Windows.Forms.FlatStyle.System);
            this.inputCode.DropDownAutoSize = true;
            this.inputCode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.inputCode.DropDownWidth = 300;
            this.inputCode.ItemHeight = 20;
            this.inputCode.Location = new System.Drawing.Point(74, 0);
            this.inputCode.Name = "inputCode";
            this.inputCode.Shortcuts = new GrapeCity.Win.Input.ShortcutCollection(new string[] {
            "F2",
            "Enter"}, new GrapeCity.Win.Input.KeyActions[] {
            GrapeCity.Win.Input.KeyActions.Delete,
            GrapeCity.Win.Input.KeyActions.Down});
            this.inputCode.Size = new System.Drawing.Size(246, 18);
            this.inputCode.TabIndex = 3;
            this.inputCode.TextVAlign = GrapeCity.Win.Input.AlignVertical.Bottom;
            this.inputCode.Value = "";
            this.inputCode.MouseLeave += new System.EventHandler(this.UCombo_MouseLeave);
            this.inputCode.SelectedIndexChanged += new System.EventHandler(this.inputCode_SelectedIndexChanged);
            this.inputCode.MouseEnter += new System.EventHandler(this.UCombo_MouseEnter);
            this.inputCode.KeyUp += new System.Windows.Forms.KeyEventHandler(this.inputCode_KeyUp);
            // 
            // UCombo
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.inputCode);
            this.Controls.Add(this.labelCaption);
            this.Name = "UCombo";
            this.Size = new System.Drawing.Size(322, 18);
            this.Load += new System.EventHandler(this.UCombo_Load);
            this.Leave += new System.EventHandler(this.UCombo_Leave);
            this.Resize += new System.EventHandler(this.UCombo_Resize);
            this.Enter += new System.EventHandler(this.UCombo_Enter);
            ((System.ComponentModel.ISupportInitialize)(this.inputCode)).EndInit();
            this.ResumeLayout(false);

        }
            #endregion
			/// <summary>
			/// The numbers skip 3, 7 and 8. The three alias names at the end equal Codebook, so
			/// InputType's switch and ListLoad treat them as the CodeKey-driven codebook list.
			/// </summary>
			public enum Type{
				Codebook=0,
				Company=1,
				Shop=2,
				Goods=4,
				User=5,
				Manual=6,
				ShopCode=9,
				_マスタ検索=Codebook, Structure=Codebook, CodeDialog=Codebook	// 顧客画面での名前 (どれも CodeKey のコードブック)
			}

			/// <summary>
			/// Check produces Normal and NotInput, SetError produces Users, and ResetError and the
			/// Code setters return to Initialize.
			/// </summary>
			public enum State{
				Normal=0,
				NotInput=1,
				Initialize=7,
				Users=8,
				InternalError=9
			}
	}
}
