/*
 * A composite input control that pairs a caption label with a date/time input box and keeps the
 * entry as an integer in _value. That integer is yyyyMMdd-shaped for the date types and
 * HHmmss-shaped for Time. InputType picks the box's edit and display pattern. The Value, Text and
 * InputType setters push data into the box while the _internal flag is raised, so the box's
 * TextChanged handler ignores those changes. User edits go through TextChanged and Validating,
 * which turn the box contents back into _value, run CheckValue against the
 * required/future/past/holiday flags and raise InputResult. Results appear through Status,
 * StatusMessage, an ErrorProvider icon and a status bar found on the parent form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using GalviRen.Common;
using static GalviRen.Forms.Login;

namespace GalviRen.Controls
{
	/// <summary>
	/// uDate の概要の説明。
	/// </summary>
	/// 
	/// <history>
	///		R3.2.3: C# mplneのコンバート
	///			   
	/// </history>
	public class UDate : UserControl
	{
        #region 部品定義 ------------------------------------------------------------------------------
        /// <summary>
        /// Caption shown at the left; its width decides where inputDate starts (see ResizeControl).
        /// </summary>
        private System.Windows.Forms.Label labelCaption;
        /// <summary>
        /// The actual entry box; its Number and Value are read back into _value, and Number == 0 is
        /// treated throughout as "nothing entered".
        /// </summary>
        private GrapeCity.Win.Input.Date inputDate;
        /// <summary> 
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
		#endregion ==============================================================================================

		#region コンポーネントデザイナで生成されたコード 
		/// <summary> 
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
            this.labelCaption = new System.Windows.Forms.Label();
            this.inputDate = new GrapeCity.Win.Input.Date();
            ((System.ComponentModel.ISupportInitialize)(this.inputDate)).BeginInit();
            this.SuspendLayout();
            // 
            // labelCaption
            // 
            this.labelCaption.Location = new System.Drawing.Point(0, 0);
            this.labelCaption.Name = "labelCaption";
            this.labelCaption.Size = new System.Drawing.Size(70, 18);
            this.labelCaption.TabIndex = 3;
            this.labelCaption.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelCaption.MouseLeave += new System.EventHandler(this.UDate_MouseLeave);
            this.labelCaption.MouseEnter += new System.EventHandler(this.UDate_MouseEnter);
            // 
            // inputDate
            // 
            this.inputDate.DisplayFormat = new GrapeCity.Win.Input.DateDisplayFormat("yyyy 年 MM 月 dd 日", "", "");
            this.inputDate.DropDown = new GrapeCity.Win.Input.DropDown(GrapeCity.Win.Input.ButtonPosition.Right, true, GrapeCity.Win.Input.Visibility.Visible, System.Windows.Forms.FlatStyle.System);
            this.inputDate.Format = new GrapeCity.Win.Input.DateFormat("yyyy 年 MM 月 dd 日", "", "");
            this.inputDate.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.inputDate.Location = new System.Drawing.Point(70, 0);
            this.inputDate.Name = "inputDate";
            this.inputDate.Size = new System.Drawing.Size(128, 18);
            this.inputDate.TabIndex = 4;
            this.inputDate.TextHAlign = GrapeCity.Win.Input.AlignHorizontal.Center;
            this.inputDate.TextVAlign = GrapeCity.Win.Input.AlignVertical.Center;
            this.inputDate.Value = null;
            this.inputDate.MouseEnter += new System.EventHandler(this.UDate_MouseEnter);
            this.inputDate.MouseLeave += new System.EventHandler(this.UDate_MouseLeave);
            // 
            // UDate
            // 
            this.Controls.Add(this.inputDate);
            this.Controls.Add(this.labelCaption);
            this.Name = "UDate";
            this.Size = new System.Drawing.Size(201, 18);
            this.Load += new System.EventHandler(this.UDate_Load);
            this.Leave += new System.EventHandler(this.UDate_Leave);
            this.Resize += new System.EventHandler(this.UDate_Resize);
            this.Enter += new System.EventHandler(this.UDate_Enter);
            ((System.ComponentModel.ISupportInitialize)(this.inputDate)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion ==============================================================================================

		#region 宣言 ----------------------------------------------------------------------------------
		/// <summary> 
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Only managed cleanup happens when disposing is true; base.Dispose must still run in
			// both cases.
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}

        /// <summary>
        /// Signature of InputResult subscribers; the args carry the check result, the status
        /// message, _value, the control's Name and a flag that is false from TextChanged and true
        /// from Validating.
        /// </summary>
        public delegate void InputResultEventHandler(object sender, InputResultEventArgs e);
        [Category("Users"), Description("入力結果を通知します。")]
        public event InputResultEventHandler InputResult;
        /// <summary>
        /// Raises InputResult with this control as sender; the null check lets it be called when
        /// nothing is subscribed.
        /// </summary>
        protected virtual void OnInputResult(InputResultEventArgs e)
        {
            if (InputResult != null)
            {
                InputResult(this, e);
            }
        }

		#region 構成プロパテイ

        /// <summary>
        /// Text shown on the status bar by UDate_MouseEnter in place of the composed prompt when no
        /// status message is pending.
        /// </summary>
        [Category("Users"), DefaultValue(""), Description("アクション(フォーカス取得,マウスがコントロール内にはいった時に通知するメッセージです。")]
        public string Gaidance
        {
            get
            {
                return _gaidance;
            }
            set
            {
                _gaidance = value;
            }
        }

        /// <summary>
        /// Name used as the subject of every CheckValue message; when left empty, UDate_Load fills
        /// it from the caption at runtime.
        /// </summary>
        [Category("Users"), DefaultValue(""), Description("タイトル(別名)を設定します")]
        public string AliasName
        {
            get
            {
                return _aliasName;
            }
            set
            {
                _aliasName = value;
            }
        }

		/// <summary>
		///	表題の表示テキストを取得、設定します。
		/// </summary>
		[Category("Users"), DefaultValue(""), Description("タイトルを設定します")]
		public string Caption
		{
			get
			{
				// Reads straight from the label, so Caption and the label text can never differ.
				return labelCaption.Text;
			}
			set
			{
                labelCaption.Text = value;
			}
		}

		/// <summary>
		///	表題の横幅を取得、設定します。
		/// </summary>
		[Category("Users"), DefaultValue(70), Description("タイトルの幅を指定します")]
		public int CaptionWidth
		{
			get
			{
				// Returns the label's live width, not _captionWidth, so a width changed elsewhere
				// shows here.
				return labelCaption.Size.Width;
			}
			set
			{
                try
                {
                    // Stores the width in both the label and _captionWidth in one chained
                    // assignment.
                    labelCaption.Width = _captionWidth = value;
                    // At runtime the input box is moved only on the next Resize event; in the
                    // designer it is repositioned at once so the layout preview follows the
                    // property.
                    if (DesignMode) { ResizeControl(); }
                }
                catch (Exception ex)
                {
                    Bf.Errorlog(ex);
                }
			}
		}

        /// <summary>
        /// Each enum member maps to one edit/display pattern below; the same _type also decides how
        /// _value is encoded and which checks CheckValue runs.
        /// </summary>
        [Category("Users"), DefaultValue((short)0), Description("入力種別(0:西暦(yyyymmdd) 1:和暦(yyyymmdd) 2:時刻 3:西暦(yyyymm) 4:和暦(yyyymm) 5:西暦(yyyy) 6:和暦(yyyy) ")]
        public Type InputType
		{
			get
			{
                return _type;
			}
			set
			{
                try
                {
                    // _type is stored before the switch, so even a value with no matching case
                    // becomes the current type.
                    _type = value;

                    // Changing the format can alter the box's text; with _internal set,
                    // inputDate_TextChanged returns early and leaves _value and the error state
                    // alone.
                    _internal = true;

                    switch (value)
                    {
                        case Type.SDate:
                            // Format is the pattern used while editing and DisplayFormat the one
                            // shown otherwise; each case sets both to the same pattern.
                            inputDate.Format = new GrapeCity.Win.Input.DateFormat("yyyy 年 MM 月 dd 日", string.Empty, "");
                            inputDate.DisplayFormat = new GrapeCity.Win.Input.DateDisplayFormat("yyyy 年 MM 月 dd 日", string.Empty, "");
                            break;
                        case Type.WDate:
                            // The "ggg ee" pattern used by the W types shows an era name with an
                            // era year instead of a four-digit year.
                            inputDate.Format = new GrapeCity.Win.Input.DateFormat("ggg ee 年 MM 月 dd 日", string.Empty, "");
                            inputDate.DisplayFormat = new GrapeCity.Win.Input.DateDisplayFormat("ggg ee 年 MM 月 dd 日", string.Empty, "");
                            break;
                        case Type.Time:
                            inputDate.Format = new GrapeCity.Win.Input.DateFormat("HH 時 mm 分", string.Empty, "");
                            inputDate.DisplayFormat = new GrapeCity.Win.Input.DateDisplayFormat("HH 時 mm 分", string.Empty, "");
                            break;
                        case Type.SYYYYMM:
                            inputDate.Format = new GrapeCity.Win.Input.DateFormat("yyyy 年 MM 月", string.Empty, "");
                            inputDate.DisplayFormat = new GrapeCity.Win.Input.DateDisplayFormat("yyyy 年 MM 月", string.Empty, "");
                            break;
                        case Type.WYYYYMM:
                            inputDate.Format = new GrapeCity.Win.Input.DateFormat("ggg ee 年 MM 月", string.Empty, "");
                            inputDate.DisplayFormat = new GrapeCity.Win.Input.DateDisplayFormat("ggg ee 年 MM 月", string.Empty, "");
                            break;
                        case Type.SYYYY:
                            inputDate.Format = new GrapeCity.Win.Input.DateFormat("yyyy 年", string.Empty, "");
                            inputDate.DisplayFormat = new GrapeCity.Win.Input.DateDisplayFormat("yyyy 年", string.Empty, "");
                            break;
                        case Type.WYYYY:
                            inputDate.Format = new GrapeCity.Win.Input.DateFormat("ggg ee 年", string.Empty, "");
                            inputDate.DisplayFormat = new GrapeCity.Win.Input.DateDisplayFormat("ggg ee 年", string.Empty, "");
                            break;
                        case Type.SDate2:
                            inputDate.Format = new GrapeCity.Win.Input.DateFormat("yyyy/MM/dd", string.Empty, "");
                            inputDate.DisplayFormat = new GrapeCity.Win.Input.DateDisplayFormat("yyyy/MM/dd", string.Empty, "");
                            break;
                        // An unmatched Type leaves the previous formats in place and only reports
                        // through Bf.Putfile.
                        default:
                            Bf.Putfile(Bf.EventType.ERROR, "UDate Type MissMattching.");
                            break;
                    }

                    _internal = false;
                }
                catch (Exception ex)
                {
                    // Cleared again here so an exception cannot leave TextChanged handling
                    // switched off for good.
                    _internal = false;
                    Bf.Errorlog(ex);
                }
			}
		}

		/// <summary>
        /// Date の値を取得設定を行います。
		/// </summary>
        [Browsable(false), Category("Users"), DefaultValue(""), Description("オーバーライト。入力初期値を指定します")]
        public override string Text
		{
			get
			{
                // Returns the box's formatted text, not the numeric _value.
                return inputDate.Text;
			}
			set
			{
                try
                {
                    // Because TextChanged returns early while _internal is set, _value is not
                    // recomputed here; Value keeps its old number until the user edits or Value is
                    // set.
                    _internal = true;
                    inputDate.Text = value;
                    _internal = false;
                }
                catch (Exception ex)
                {
                    _internal = false;
                    Bf.Errorlog(ex);
                }
			}
		}

		/// <summary>
		/// Date の値を取得設定を行います。
		/// </summary>
        [Category("Users"), DefaultValue(0), Description("オーバーライト。入力初期値を指定します")]
        public int Value
		{
			// Returns the cached integer, which is updated by the Value setter, TextChanged,
			// Validating and Initialize, not read live from the box.
			get
			{
				return _value;
			}
			set
			{
                try
                {
                    // The cache is set before conversion, so _value keeps the new number even if
                    // writing it to the box throws below.
                    _value = value;

                    _internal = true;

                    // The box's Number is a 14-digit yyyyMMddHHmmss value, so the integer is
                    // padded into that shape.
                    if (_type == UDate.Type.Time)
                    {
                        if (value == 0)
                        {
                            // A zero time gets a Number ending in one second, so Number is not 0
                            // for Time even when the value is zero.
                            inputDate.Number = Convert.ToInt64("20100101000001");
                        }
                        else
                        {
                            // The time goes into the last six digits after a fixed date prefix;
                            // for example 93000 is formatted "093000", giving a Number ending in
                            // 093000.
                            inputDate.Number = Convert.ToInt64("20100101" + value.ToString("000000"));
                        }
                    }
                    else
                    {
                        // An 8-digit yyyyMMdd value gets six zeros appended for the time part; a
                        // value of 0 yields Number 0, the "empty" state the readers test for.
                        inputDate.Number = Convert.ToInt64(value.ToString("00000000") + "000000");
                    }

                    // A value set from code counts as unchecked: any earlier status is dropped,
                    // although the message, error icon and status bar text are left as they were.
                    _status = State.Initialize;

                    _internal = false;
                }
                catch (Exception ex)
                {
                    Bf.Errorlog(ex);
                    // On a failed conversion the box is set to Number 0 while _value keeps the
                    // number that failed.
                    inputDate.Number = 0;
                    _internal = false;
                }
			}
		}

        /// <summary>
        /// Only the year-month and year types report a year; every other type, an empty box or an
        /// exception gives 0.
        /// </summary>
        [Browsable(false), Category("Users"), DefaultValue(0), Description("年を取得します")]
        public int Year
        {
            get
            {
                try
                {
                    switch (_type)
                    {
                        case Type.SYYYYMM:
                        case Type.WYYYYMM:
                            if (inputDate.Number == 0) { return 0; }
                            // Reads the year from the box's DateTime rather than from _value, so
                            // it reflects what is shown.
                            return Convert.ToInt32(inputDate.Value.ToString("yyyy"));
                        case Type.SYYYY:
                        case Type.WYYYY:
                            if (inputDate.Number == 0) { return 0; }
                            return Convert.ToInt32(inputDate.Value.ToString("yyyy"));
                        default:
                            return 0;
                    }
                }
                catch (Exception ex)
                {
                    Bf.Errorlog(ex);
                    return 0;
                }
            }
        }

        [Category("Users"), DefaultValue(false), Description("表示のみで入力を行わない場合に指定します。")]
        public bool DisplayOnly
        {
            get
            {
                return _displayOnly;
            }
            set
            {
                try
                {
                    // Setting the same value again does nothing, so TabStop and colors are touched
                    // only on a real change.
                    if (_displayOnly == value) { return; }

                    _displayOnly = value;

                    // Editable mode restores tab stop, window background and writing; display-only
                    // drops the tab stop, greys the box with Global.DisableBackColor and makes it
                    // read-only.
                    if (!_displayOnly)
                    {
                        TabStop = true;
                        inputDate.BackColor = System.Drawing.SystemColors.Window;
                        inputDate.ReadOnly = false;
                    }
                    else
                    {
                        TabStop = false;
                        inputDate.BackColor = Global.DisableBackColor;
                        inputDate.ReadOnly = true;
                    }
                }
                catch (Exception ex)
                {
                    Bf.Errorlog(ex);
                }
            }
        }

        /// <summary>
        /// Write-only switch that enables or disables only inputDate, leaving the caption label as
        /// it is.
        /// </summary>
        [Browsable(false), Category("Users"), Description("このコントロールの有効無効の制御を行います。ラベルなどは無効にしないためのプロパテイです。")]
        public bool EnabledControl
        {
            set
            {
                inputDate.Enabled = value;
                if (value)
                {
                    // After re-enabling, focus is handed back to the box only if this control is
                    // reported as focused.
                    if (Focused) { inputDate.Focus(); }
                }
            }
        }

        /// <summary>
        /// Also feeds the caption color: a required field gets _forceColor, others _normalColor.
        /// </summary>
        [Category("Users"), DefaultValue(false), Description("チェックポリシー：未入力をエラーとして認識するか指定します。")]
        public bool ErrorNoInput
        {
            get
            {
                return _errorNoInput;
            }
            set
            {
                try
                {
                    _errorNoInput = value;

                    // The caption color changes only in the designer or when Global.InputHighLight
                    // is on; otherwise only the flag is stored.
                    if (DesignMode || Global.InputHighLight)
                    {
                        if (_errorNoInput && !_displayOnly)
                        {
                            // _captionColor is what CaptionHighlight(false) restores, so this
                            // choice outlasts focus changes; display-only controls always get the
                            // normal color.
                            _saveColor = _captionColor = _forceColor;
                            labelCaption.ForeColor = _saveColor;
                        }
                        else
                        {
                            _saveColor = _captionColor = _normalColor;
                            labelCaption.ForeColor = _saveColor;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Bf.Errorlog(ex);
                }
            }
        }

        /// <summary>
        /// When set, CheckValue rejects a _value greater than Bf.SysDate() (or Bf.SysTime() for
        /// Time).
        /// </summary>
        [Category("Users"), DefaultValue(false), Description("チェックポリシー：未来日入力をエラーとして認識するか指定します。")]
        public bool ErrorAfterDate
        {
            get
            {
                return _errorAfterDate;
            }
            set
            {
                _errorAfterDate = value;
            }
        }

        /// <summary>
        /// When set, CheckValue rejects a _value less than Bf.SysDate() (or Bf.SysTime() for Time).
        /// </summary>
        [Category("Users"), DefaultValue(false), Description("チェックポリシー：過去日入力をエラーとして認識するか指定します。")]
        public bool ErrorBeforeDate
        {
            get
            {
                return _errorBeforeDate;
            }
            set
            {
                _errorBeforeDate = value;
            }
        }

        /// <summary>
        /// When set, CheckValue rejects a date for which SCalendar.IsHoliday returns true; it is
        /// not checked for Time.
        /// </summary>
        [Category("Users"), DefaultValue(false), Description("チェックポリシー：休日入力をエラーとして認識するか指定します。")]
        public bool ErrorHoliday
        {
            get
            {
                return _errorHoliday;
            }
            set
            {
                _errorHoliday = value;
            }
        }
        
        /// <summary>
        /// Independent of ErrorHoliday: it only paints the box text red or ControlText during
        /// CheckValue and never fails the check.
        /// </summary>
        [Category("Users"), DefaultValue(false), Description("休日入力をした場合強調表示するか指定します。")]
        public bool HolidayHighlight
        {
            get
            {
                return _holidayHighlight;
            }
            set
            {
                _holidayHighlight = value;
            }
        }

        /// <summary>
        /// Read-only; it changes through the Value setter, CheckValue, SetError and ResetError.
        /// </summary>
        [Browsable(false), Category("Users"), Description("このコントロールの入力結果ステータスを返します。")]
        public State Status
        {
            get
            {
                return _status;
            }
        }

        /// <summary>
        /// Builds a "name&lt;TAB&gt;message" line for collecting errors from several controls.
        /// </summary>
        [Browsable(false), Category("Users"), Description("このコントロールの入力結果メッセージを返します。")]
        public string StatusMessage
        {
            get
            {
                // Returns empty when there is no message, when the control is display-only or when
                // it is hidden, matching the cases Check treats as passing.
                if (_statusMessage == "") { return ""; }
                if (_displayOnly) { return ""; }
                if (!Visible) { return ""; }

                string _val;

                // Prefers the alias over the caption text; either one goes through Bf.SEditZL with
                // 10 before the tab and message are appended.
                if (_aliasName != "")
                {
                    _val = Bf.SEditZL(_aliasName, 10);
                }
                else
                {
                    _val = Bf.SEditZL(labelCaption.Text, 10);
                }

                _val = _val + "\t" + _statusMessage;

                return _val;
            }
        }
		#endregion
		#endregion ==============================================================================================

		#region ローカル変数 --------------------------------------------------------------------------------
        /// <summary>
        /// Current entry kind; drives formats, the _value encoding and the check branch.
        /// </summary>
        private UDate.Type _type = Type.SDate;
        private string _aliasName = "";
        private string _gaidance = "";
        private bool _displayOnly = false;
        private bool _errorNoInput = false;
        private bool _errorAfterDate = false;
        private bool _errorBeforeDate = false;
        private bool _errorHoliday = false;
        /// <summary>
        /// Caption color restored on leaving focus; set only by the ErrorNoInput setter, so it
        /// stays Color.Empty until that setter runs.
        /// </summary>
        private System.Drawing.Color _captionColor = Color.Empty;
        private bool _holidayHighlight = false;

        /// <summary>
        /// The entry as an integer: yyyyMMdd for dates (year-month types store day 01, year types
        /// store 0101), HHmm00 for Time, 0 for an empty date and 1 for an empty time.
        /// </summary>
        private int _value = 0;
        /// <summary>
        /// Raised around code-driven changes to inputDate so TextChanged and Validating skip them.
        /// </summary>
        private bool _internal = false;
        /// <summary>
        /// Set on the first Enter so the inputDate handlers and editing options are wired only
        /// once.
        /// </summary>
        private bool _firstInput = false;
        /// <summary>
        /// Written by the CaptionWidth setter; the CaptionWidth getter and ResizeControl read the
        /// label width instead.
        /// </summary>
        private int _captionWidth = 70;
        /// <summary>
        /// Last height applied to the children; starts at the designer height 18, so heights are
        /// copied only after Height changes.
        /// </summary>
        private int _controlHeight = 18;
        private bool _gradation = false;
        /// <summary>
        /// Caption color while focused; _forceColor marks a required caption; _normalColor marks an
        /// optional one. Setup replaces all three.
        /// </summary>
        private Color _focusColor = Color.Blue;
        private Color _forceColor = Color.Blue;
        private Color _normalColor = System.Drawing.SystemColors.ControlText;
        private Color _saveColor;
        /// <summary>
        /// _value as it was when inputDate got focus, in the same encoding, so Validating can skip
        /// an unchanged entry.
        /// </summary>
        private int _saveValue = 0;
        /// <summary>
        /// Created lazily by the first SetError; ResetError uses it only once it exists.
        /// </summary>
        private ErrorProvider _errorProvider;
        private State _status = State.Initialize;
        private string _statusMessage = "";
        /// <summary>
        /// Status bar of the parent form, looked up on demand and cached once found.
        /// </summary>
        private UStatus _uStatus;
        #endregion

        #region  ステータス
        /// <summary>
        /// Numeric values match the list in the InputType description; SDate2 (7) uses a
        /// slash-separated date.
        /// </summary>
        public enum Type
        {
            SDate = 0,
            WDate = 1,
            Time = 2,
            SYYYYMM = 3,
            WYYYYMM = 4,
            SYYYY = 5,
            WYYYY = 6,
            SDate2 = 7,
            /// <summary>
            /// Second name for SDate with the same value 0.
            /// </summary>
            _情報 = SDate    // 顧客画面での名前 (生年月日)
        };

        /// <summary>
        /// Status values set by the checks; Normal is the only one for which Check returns true.
        /// </summary>
        public enum State
        {
            Normal = 0,
            NotInput = 1,
            After = 2,
            Before = 3,
            Holiday = 4,
            /// <summary>
            /// Set by the Value setter and ResetError to mean "not checked yet".
            /// </summary>
            Initialize = 7,
            /// <summary>
            /// Set by SetError; while Status is Users, Check does not re-run CheckValue, so a
            /// manual error stays until ResetError.
            /// </summary>
            Users = 8,
            InternalError = 9
        };
        #endregion ==============================================================================================

        #region メッソド ------------------------------------------------------------------------------
        /// <summary>
        /// Builds the children and event wiring only; the inputDate edit handlers wait for the
        /// first Enter.
        /// </summary>
        public UDate()
        {
            //
            // Windows フォーム デザイナ サポートに必要です。
            //
            InitializeComponent();
        }

        /// <summary>
        /// Passing false does nothing; passing true switches to the Global colors and font and
        /// makes the background transparent.
        /// </summary>
        public void Setup(bool gradation)
        {
            try
            {
                if (gradation == false) { return; }

                _gradation = gradation;

                // Replaces the three caption colors that the ErrorNoInput setter and
                // CaptionHighlight read.
                _focusColor = Global.Input3DFocusColor;
                _forceColor = Global.Input3DForceColor;
                _normalColor = Global.Input3DNormalColor;

                ForeColor = _normalColor;
                BackColor = Color.Transparent;

                labelCaption.BackColor = Color.Transparent;

                if (Global.Style == 2)
                {
                    Font = new System.Drawing.Font(Global.DefaultFontName, Global.DefaultFontSize, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)(128));
                }
                else
                {
                    Font = new System.Drawing.Font(Global.DefaultFontName, Global.DefaultFontSize, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)(128));
                }

                // Re-runs the ErrorNoInput setter with its current value so the caption takes the
                // new required or normal color.
                ErrorNoInput = _errorNoInput;
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex);
            }
        }

        /// <summary>
        /// Clears the entry and every error indication, for example before reusing a form for a new
        /// record.
        /// </summary>
        public void Initialize()
        {
            try
            {
                // The text is cleared only when _value is non-zero; an empty Time (_value 1) is
                // cleared too, while a date already at 0 is left as is.
                if (_value != 0)
                {
                    _value = 0;
                    // Suppresses TextChanged so clearing does not recompute _value or run the
                    // checks.
                    _internal = true;
                    inputDate.Text = "";
                    _internal = false;
                }
                // Runs even when nothing was cleared, so the status and message are always reset.
                ResetError();
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex);
            }
        }

        /// <summary>
        /// Called with true on Enter and false on Leave; a display-only control always gets the
        /// regular style.
        /// </summary>
        public void CaptionHighlight(bool bold)
        {
            try
            {
                if (bold && !_displayOnly)
                {
                    labelCaption.Font = new System.Drawing.Font(Global.DefaultFontName, Global.DefaultFontSize, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (byte)(128));
                    labelCaption.ForeColor = _focusColor;
                }
                else
                {
                    labelCaption.Font = new System.Drawing.Font(Global.DefaultFontName, Global.DefaultFontSize, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)(128));
                    // Restores _captionColor, which carries the required/optional color from the
                    // ErrorNoInput setter.
                    labelCaption.ForeColor = _captionColor;
                }
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex);
            }
        }

        /// <summary>
        /// Applied to both the UserControl and the box, so a right-click on either shows the same
        /// menu.
        /// </summary>
        public void SetContextMenu(System.Windows.Forms.ContextMenu contextMenu)
        {
            try
            {
                ContextMenu = contextMenu;
                inputDate.ContextMenu = contextMenu;
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex);
            }
        }

		#region メッソド(動的プロパテイ)

        /// <summary>
        /// Replaces all four check flags at once and clears the current error first.
        /// </summary>
        public void SetCheck(bool noInput, bool afterDate, bool beforeDate, bool holiday)
        {
            try
            {
                ResetError();

                _errorNoInput = noInput;
                _errorAfterDate = afterDate;
                _errorBeforeDate = beforeDate;
                _errorHoliday = holiday;

                // Changes only the label's current color; _captionColor is not updated, so the
                // next CaptionHighlight(false) brings back the color from the ErrorNoInput setter.
                if (Global.InputHighLight)
                {
                    if (_errorNoInput)
                    {
                        labelCaption.ForeColor = _forceColor;
                    }
                    else
                    {
                        // Uses the system text color here, not _normalColor as the ErrorNoInput
                        // setter does.
                        labelCaption.ForeColor = System.Drawing.SystemColors.ControlText;
                    }
                }
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex);
            }
        }
        #endregion

        /// <summary>
        /// Shows a message as this control's error: sets Status to Users, puts the icon beside the
        /// box and writes the message to the status bar. An empty message clears the icon.
        /// </summary>
        public bool SetError(string errorMessage)
        {
            try
            {
                // Setting Users stops Check from running CheckValue again until ResetError, so
                // this error survives later Check calls.
                _status = State.Users;
                _statusMessage = errorMessage;

                // The provider is created once and attached to this control, with its icon to the
                // left of the box.
                if (_errorProvider == null)
                {
                    _errorProvider = new ErrorProvider();
                    _errorProvider.ContainerControl = this;
                    _errorProvider.SetIconAlignment(inputDate, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
                }
                if (_errorProvider != null) { _errorProvider.SetError(inputDate, _statusMessage); }
                // The status bar is found through the form this control sits on and then cached;
                // if none is found, only the icon shows the message.
                if (_uStatus == null) { _uStatus = UStatusBar.FindUStatus(FindForm()); }
                if (_uStatus != null) { _uStatus.SetText(_statusMessage); }

                // Returns false on the normal path; on an exception it returns the result of
                // Bf.Errorlog.
                return false;
            }
            catch (Exception ex)
            {
                return Bf.Errorlog(ex);
            }
        }

        /// <summary>
        /// Shorthand that checks and shows the error.
        /// </summary>
        public bool Check()
        {
            return Check(true);
        }

        public bool Check(bool errorShow)
        {
            try
            {
                // A disabled, hidden or display-only control always passes without being checked.
                if (Enabled == false || Visible == false || _displayOnly) { return true; }

                // A pending Users error from SetError is kept as is; otherwise the value is
                // validated again.
                if (_status != State.Users) { CheckValue(errorShow); }

                // Only Normal passes, so a Users status set by SetError or by a shown error makes
                // Check return false.
                if (_status == State.Normal) { return true; }

                return false;
            }
            catch (Exception ex)
            {
                return Bf.Errorlog(ex);
            }
        }

        /// <summary>
        /// Returns to the unchecked state and blanks the message, the icon (if the provider exists)
        /// and the status bar text.
        /// </summary>
        public void ResetError()
        {
            try
            {
                _status = State.Initialize;
                _statusMessage = "";

                if (_errorProvider != null) { _errorProvider.SetError(inputDate, ""); }

                // May find the status bar here even if SetError has never run.
                if (_uStatus == null) { _uStatus = UStatusBar.FindUStatus(FindForm()); }
                if (_uStatus != null) { _uStatus.SetText(_statusMessage); }
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex);
            }
        }

        /// <summary>
        /// Checks _value against the flags in order (required, then future, then past, then
        /// holiday) and stops at the first failure. On failure it sets Status and a message built
        /// from _aliasName. With errorShow set and the box enabled, the message is also shown
        /// through SetError.
        /// </summary>
        public bool CheckValue(bool errorShow)
        {
            try
            {
                bool result = true;
                // The message is cleared at the start, so a passing check leaves it empty.
                _statusMessage = "";

                switch (_type)
                {
                    // The Time branch compares with Bf.SysTime() and has no holiday check.
                    case Type.Time:
                        if (!_displayOnly)
                        {
                            // Only _value 0 counts as missing here; an empty box read by
                            // TextChanged or Validating gives 1, so it passes this test.
                            if (_value == 0)
                            {
                                if (ErrorNoInput)
                                {
                                    _status = State.NotInput;
                                    _statusMessage = _aliasName + "は入力必須です。";
                                    result = false;
                                }
                            }
                            // Unlike the date branch, there is no else here, so a zero time that
                            // passes the required test still goes through the future and past
                            // checks.
                            if (result)
                            {
                                if (_errorAfterDate && _value > Bf.SysTime())
                                {
                                    _status = State.After;
                                    _statusMessage = _aliasName + "は未来時間は入力できません。";
                                    result = false;
                                }
                            }
                            if (result)
                            {
                                if (_errorBeforeDate && _value < Bf.SysTime())
                                {
                                    _status = State.Before;
                                    _statusMessage = _aliasName + "は過去時間は入力できません。";
                                    result = false;
                                }
                            }
                        }
                        break;
                    // All date types share this branch, since _value is normalised to a yyyyMMdd
                    // number for each of them.
                    default:
                        if (!_displayOnly)
                        {
                            // An empty date (_value 0) skips the future, past and holiday checks;
                            // it fails only when input is required.
                            if (_value == 0)
                            {
                                if (ErrorNoInput)
                                {
                                    _status = State.NotInput;
                                    _statusMessage = _aliasName + "は入力必須です。";
                                    result = false;
                                }
                            }
                            else
                            {
                                if (result)
                                {
                                    if (_errorAfterDate && _value > Bf.SysDate())
                                    {
                                        _status = State.After;
                                        _statusMessage = _aliasName + "は未来日は入力できません。";
                                        result = false;
                                    }
                                }
                                if (result)
                                {
                                    if (_errorBeforeDate && _value < Bf.SysDate())
                                    {
                                        _status = State.Before;
                                        _statusMessage = _aliasName + "は過去日は入力できません。";
                                        result = false;
                                    }
                                }
                                if (result)
                                {
                                    if (_errorHoliday)
                                    {
                                        // Holiday lookup uses Global.Company, 0 and the yyyyMMdd
                                        // value; year-month and year types are checked on day 01
                                        // and 0101.
                                        if (SCalendar.IsHoliday(Global.Company, 0, _value))
                                        {
                                            _status = State.Holiday;
                                            _statusMessage = _aliasName + "は休日の入力はできません。";
                                            result = false;
                                        }
                                    }
                                }
                            }
                        }
                        // The highlight runs even for display-only controls, an empty value or an
                        // earlier failure, and is not part of the result.
                        if (_holidayHighlight)
                        {
                            if (SCalendar.IsHoliday(Global.Company, 0, _value))
                            {
                                inputDate.ForeColor = System.Drawing.Color.Red;
                            }
                            else
                            {
                                inputDate.ForeColor = System.Drawing.SystemColors.ControlText;
                            }
                        }
                        break;
                }


                // SetError runs here even when the check passes, which clears the icon with an
                // empty message; it also sets Status to Users, so a failed shown check ends with
                // Status Users instead of the specific state.
                if (errorShow && inputDate.Enabled) { SetError(_statusMessage); }

                // A pass sets Normal after SetError, so a shown passing check still ends in
                // Normal.
                if (result) { _status = State.Normal; }
                return result;
            }
            catch (Exception ex)
            {
                _status = State.InternalError;
                _statusMessage = "(UDate)\r\n入力データの検証で内部エラーが発生しました。\r\n( " + ex.Message + " )";
                // SetError overwrites the InternalError status with Users.
                SetError(_statusMessage);
                // The box text is passed along with the exception; the method returns the result
                // of Bf.Errorlog.
                return Bf.Errorlog(ex, ".Text=" + inputDate.Text);
            }
        }

        /// <summary>
        /// Fills the width to the right of the caption with the box; for example a width of 201 and
        /// a caption of 70 put the box at 70 with width 131.
        /// </summary>
        private void ResizeControl()
        {
            try
            {
                int stlWidth = Width;
                int cptWidth = labelCaption.Width;

                inputDate.Left = cptWidth;
                inputDate.Width = stlWidth - cptWidth;

                // Heights are copied only when the control's height differs from the last applied
                // one, so a width-only resize leaves them alone.
                if (_controlHeight != Height)
                {
                    _controlHeight = Height;
                    inputDate.Height = _controlHeight;
                    labelCaption.Height = _controlHeight;
                }
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex);
            }
        }

		#region イベント

        /// <summary>
        /// Records the value as it was on focus, in the same encoding as _value, for the comparison
        /// in Validating.
        /// </summary>
        private void inputDate_Enter(object sender, System.EventArgs e)
        {
            try
            {
                switch (_type)
                {
                    case Type.Time:
                        // An empty Time is recorded as 1, matching what TextChanged and Validating
                        // store, so leaving an empty time untouched is not treated as a change.
                        if (inputDate.Number == 0)
                        {
                            _saveValue = 1;
                        }
                        else
                        {
                            // For example 09:30 becomes "0930" + "00", that is 93000.
                            _saveValue = Convert.ToInt32(inputDate.Value.ToString("HHmm") + "00");
                        }
                        break;
                    case Type.SYYYYMM:
                    case Type.WYYYYMM:
                        if (inputDate.Number == 0)
                        {
                            _saveValue = 0;
                        }
                        else
                        {
                            // Year-month entries store day 01, so they compare equal to the value
                            // Validating computes.
                            _saveValue = Convert.ToInt32(inputDate.Value.ToString("yyyyMM") + "01");
                        }
                        break;
                    case Type.SYYYY:
                    case Type.WYYYY:
                        if (inputDate.Number == 0)
                        {
                            _saveValue = 0;
                        }
                        else
                        {
                            // Year entries store 0101 as month and day.
                            _saveValue = Convert.ToInt32(inputDate.Value.ToString("yyyy") + "0101");
                        }
                        break;
                    default:
                        if (inputDate.Number == 0)
                        {
                            _saveValue = 0;
                        }
                        else
                        {
                            _saveValue = Convert.ToInt32(inputDate.Value.ToString("yyyyMMdd"));
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex);
            }
        }

        /// <summary>
        /// Turns a user edit into _value; when Global.RealCheck is set it also checks the value on
        /// every keystroke without showing the error icon.
        /// </summary>
        private void inputDate_TextChanged(object sender, System.EventArgs e)
        {
            try
            {
                // Changes while the box is disabled, hidden or display-only are ignored.
                if (inputDate.Enabled == false) { return; }
                if (inputDate.Visible == false) { return; }

                if (_displayOnly) { return; }
                // Skips changes made by the Value, Text and InputType setters and by Initialize.
                if (_internal) { return; }

                // Calls Bf.BeepSound on each accepted edit only when Global.GF_EasyInput is set.
                if (Global.GF_EasyInput) { Bf.BeepSound(); }

                // Same encoding as inputDate_Enter and Validating; the three switches must stay
                // identical or the unchanged-value test in Validating breaks.
                switch (_type)
                {
                    case Type.Time:
                        if (inputDate.Number == 0)
                        {
                            _value = 1;
                        }
                        else
                        {
                            _value = Convert.ToInt32(inputDate.Value.ToString("HHmm") + "00");
                        }
                        break;
                    case Type.SYYYYMM:
                    case Type.WYYYYMM:
                        if (inputDate.Number == 0)
                        {
                            _value = 0;
                        }
                        else
                        {
                            _value = Convert.ToInt32(inputDate.Value.ToString("yyyyMM") + "01");
                        }
                        break;
                    case Type.SYYYY:
                    case Type.WYYYY:
                        if (inputDate.Number == 0)
                        {
                            _value = 0;
                        }
                        else
                        {
                            _value = Convert.ToInt32(inputDate.Value.ToString("yyyy") + "0101");
                        }
                        break;
                    default:
                        if (inputDate.Number == 0)
                        {
                            _value = 0;
                        }
                        else
                        {
                            _value = Convert.ToInt32(inputDate.Value.ToString("yyyyMMdd"));
                        }
                        break;
                }

                // The live check runs only when Global.RealCheck is set; otherwise only _value is
                // updated.
                if (Global.RealCheck)
                {
                    ResetError();

                    // false keeps the icon and SetError out of the typing path, so Status ends at
                    // the specific failure state or Normal.
                    bool result = CheckValue(false);

                    {
                        if (InputResult != null)
                        {
                            // The last argument false marks this as an intermediate result, not
                            // the final one from Validating.
                            InputResultEventArgs myArgs = new InputResultEventArgs(result, _statusMessage, _value, this.Name, false);
                            OnInputResult(myArgs);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex);
            }
        }

        /// <summary>
        /// Final check when focus leaves the box; it recomputes _value, returns early when nothing
        /// changed since Enter, and otherwise checks with the error shown and raises InputResult.
        /// e.Cancel is never set, so focus can leave even when the check fails.
        /// </summary>
        private void inputDate_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                if (inputDate.Enabled == false) { return; }
                if (inputDate.Visible == false) { return; }

                // Ignores validation triggered during code-driven changes and for display-only
                // controls.
                if (_internal) { return; }
                if (_displayOnly) { return; }

                switch (_type)
                {
                    case Type.Time:
                        if (inputDate.Number == 0)
                        {
                            _value = 1;
                        }
                        else
                        {
                            _value = Convert.ToInt32(inputDate.Value.ToString("HHmm") + "00");
                        }
                        break;
                    case Type.SYYYYMM:
                    case Type.WYYYYMM:
                        if (inputDate.Number == 0)
                        {
                            _value = 0;
                        }
                        else
                        {
                            _value = Convert.ToInt32(inputDate.Value.ToString("yyyyMM") + "01");
                        }
                        break;
                    case Type.SYYYY:
                    case Type.WYYYY:
                        if (inputDate.Number == 0)
                        {
                            _value = 0;
                        }
                        else
                        {
                            _value = Convert.ToInt32(inputDate.Value.ToString("yyyy") + "0101");
                        }
                        break;
                    default:
                        if (inputDate.Number == 0)
                        {
                            _value = 0;
                        }
                        else
                        {
                            _value = Convert.ToInt32(inputDate.Value.ToString("yyyyMMdd"));
                        }
                        break;
                }

                // An unchanged entry keeps its earlier status and message and raises no event.
                if (_value == _saveValue) { return; }

                // Clears any SetError status so CheckValue runs fresh instead of keeping a Users
                // error.
                ResetError();

                // true shows the result through SetError; after a failure Status is Users, as
                // explained in CheckValue.
                bool result = CheckValue(true);
                if (InputResult != null)
                {
                    // The last argument true marks this as the final result for the edit.
                    InputResultEventArgs myArgs = new InputResultEventArgs(result, _statusMessage, _value, this.Name, true);
                    OnInputResult(myArgs);
                }
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex);
            }
        }

        /// <summary>
        /// At runtime, copies the caption into an empty alias so the check messages have a subject.
        /// </summary>
        private void UDate_Load(object sender, System.EventArgs e)
        {
            try
            {
                if (DesignMode) { return; }

                // Takes the caption as it is at load; a later Caption change does not update the
                // alias.
                if (_aliasName == "") { _aliasName = labelCaption.Text; }
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex);
            }
        }

        /// <summary>
        /// Highlights the caption, wires the box on first entry and shows guidance on the status
        /// bar.
        /// </summary>
        private void UDate_Enter(object sender, System.EventArgs e)
        {
            try
            {
                // Runs before the display-only test; CaptionHighlight itself keeps display-only
                // captions regular.
                CaptionHighlight(true);

                if (_displayOnly) { return; }

                // Everything in this block happens once per control, so the handlers below are
                // never attached twice.
                if (!_firstInput)
                {
                    _firstInput = true;

                    // Insert mode is used when Bf.GetOs() returns 4 or more or the Insert key is
                    // not locked; otherwise typing replaces characters.
                    if (Bf.GetOs() >= 4 || System.Windows.Forms.Control.IsKeyLocked(System.Windows.Forms.Keys.Insert) == false) { inputDate.EditMode = GrapeCity.Win.Input.EditMode.Insert; }    // Insert キーの状態が取れない (Mono)
                    else { inputDate.EditMode = GrapeCity.Win.Input.EditMode.Replace; }

                    if (User.F.Flg3 == 1) { inputDate.HighlightText = GrapeCity.Win.Input.HighlightText.Select; }

                    // Enter moves to the next field position, F2 opens the drop-down and F5 opens
                    // the menu.
                    inputDate.Shortcuts = new GrapeCity.Win.Input.ShortcutCollection(new string[] { "Enter", "F2", "F5" }, new GrapeCity.Win.Input.KeyActions[] { GrapeCity.Win.Input.KeyActions.Right, GrapeCity.Win.Input.KeyActions.PopUp, GrapeCity.Win.Input.KeyActions.Menu });

                    // Attaching these only here means edits, validation and the saved value are
                    // tracked only after the control has first received focus.
                    inputDate.TextChanged += new System.EventHandler(this.inputDate_TextChanged);
                    inputDate.Validating += new System.ComponentModel.CancelEventHandler(this.inputDate_Validating);
                    inputDate.Enter += new System.EventHandler(this.inputDate_Enter);
                }
                // Reuses the mouse-over logic so keyboard focus shows the same status bar
                // guidance.
                UDate_MouseEnter(sender, e);
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex);
            }
        }

        /// <summary>
        /// Keeps the box sized to the space beside the caption whenever the control is resized.
        /// </summary>
        private void UDate_Resize(object sender, System.EventArgs e)
        {
            ResizeControl();
        }

        /// <summary>
        /// Restores the caption style and clears the status bar guidance when focus leaves.
        /// </summary>
        private void UDate_Leave(object sender, System.EventArgs e)
        {
            try
            {
                CaptionHighlight(false);
                UDate_MouseLeave(sender, e);
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex);
            }
        }

        /// <summary>
        /// Puts one line on the status bar. In order of preference it shows a pending status
        /// message, the Gaidance text, a required-field message with the blocked kinds of date, or
        /// an input prompt for the type. Exceptions are swallowed.
        /// </summary>
        private void UDate_MouseEnter(object sender, System.EventArgs e)
        {
            try
            {
                if (_displayOnly) { return; }
                if (!inputDate.Enabled) { return; }

                // Display-only and disabled boxes return above, leaving the status bar unchanged.
                string message = "";
                if (_statusMessage != "")
                {
                    message = _statusMessage;
                }
                else if (_gaidance != "")
                {
                    message = _gaidance;
                }
                else
                {
                    string _val = "";
                    string _wk = "";

                    // The required-field text uses the caption with spaces removed when there is
                    // no alias.
                    if (_errorNoInput)
                    {
                        if (_aliasName == "")
                        {
                            message = labelCaption.Text.Trim().Replace(" ", "") + "は入力必須です。";
                        }
                        else
                        {
                            message = _aliasName + "は入力必須です。";
                        }
                    }
                    // The list of blocked kinds is added only to a required-field message; for
                    // example required plus future and holiday gives "…は入力必須です。未来日/休日は入力できません。".
                    if (message != "")
                    {
                        if (_errorAfterDate)
                        {
                            _val = _val + _wk + "未来日";
                            _wk = "/";
                        }
                        if (_errorBeforeDate)
                        {
                            _val = _val + _wk + "過去日";
                            _wk = "/";
                        }
                        if (_errorHoliday)
                        {
                            _val = _val + _wk + "休日";
                            _wk = "/";
                        }
                        if (_val != "") { message = message + _val + "は入力できません。"; }
                    }

                    // Reached only when the field is not required; the prompt adds an era-entry
                    // hint for the W types.
                    if (message == "")
                    {
                        switch (_type)
                        {
                            case Type.SDate:
                            case Type.SYYYYMM:
                            case Type.SYYYY:
                            case Type.SDate2:
                                _val = "";
                                break;
                            case Type.WDate:
                            case Type.WYYYYMM:
                            case Type.WYYYY:
                                _val = "和暦(平成=4又はH, 昭和=3又はS, 大正=2又はT )で";
                                break;
                            case Type.Time:
                                _val = "";
                                break;
                        }
                        if (_aliasName == "")
                        {
                            message = labelCaption.Text.Trim().Replace(" ", "") + "を" + _val + "入力して下さい。";
                        }
                        else
                        {
                            message = _aliasName + "を" + _val + "入力して下さい。";
                        }
                    }
                }

                // Looks up and caches the status bar if needed; with no status bar on the form,
                // nothing is shown.
                if (_uStatus == null) { _uStatus = UStatusBar.FindUStatus(FindForm()); }
                if (_uStatus != null) { _uStatus.SetText(message); }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Clears the status bar text when the mouse leaves, unless the box still has focus, so
        /// guidance for the focused field stays visible.
        /// </summary>
        private void UDate_MouseLeave(object sender, System.EventArgs e)
        {
            try
            {
                if (_displayOnly) { return; }
                if (!inputDate.Enabled) { return; }
                if (inputDate.Focused) { return; }

                // The lookup runs only when a status bar was already cached; with none cached, the
                // text is not cleared here.
                if (_uStatus != null) { _uStatus = UStatusBar.FindUStatus(FindForm()); }
                if (_uStatus != null) { _uStatus.SetText(""); }
            }
            catch
            {
            }
        }
		#endregion
		#endregion
	}
}
