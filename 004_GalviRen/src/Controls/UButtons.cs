/*
 * A Windows Forms user control that shows a caption label followed by a row of up to 16 check
 * boxes or radio buttons, each paired with a text label. Setting ButtonCount (or ButtonType
 * afterwards) rebuilds the child controls, and ResizeControl lays them out across the width left
 * after the caption. Each button's Tag holds its zero-based position, which the click, focus and
 * leave handlers turn into the shared _index. Callers then fill labels with SetText and read or
 * set check states by position or by label Tag. Clicks raise InputResult unless the control is
 * display-only, and focus changes highlight labels and update a status bar found on the parent
 * form. Almost every member catches its own exceptions and passes them to Bf.Errorlog instead of
 * letting them propagate.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GalviRen;
using GalviRen.Common;


namespace GalviRen.Controls
{
	/// <summary>
	/// 選択ボタンを表示するコントロール。
	/// </summary>
	public class UButtons : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Caption shown at the left edge; its width is subtracted before the buttons share out the
		/// remaining width.
		/// </summary>
		private System.Windows.Forms.Label labelCaption;
		private System.ComponentModel.IContainer components = null;
    /// <summary>
    /// When true, the generated buttons are disabled, the control leaves the tab order, and clicks
    /// raise no InputResult.
    /// </summary>
    private bool _displayOnly = false;
	private bool _errorNoInput = false;
	private System.Drawing.Color _captionColor = Color.Empty;
    private System.Windows.Forms.ErrorProvider errorProvider;
    /// <summary>
    /// Text pushed to the form's status bar whenever one of the inner buttons receives focus.
    /// </summary>
    private string _gaidance = "";
    /// <summary>
    /// Decides the runtime type of every element in _button, so each cast elsewhere picks
    /// RadioButton or CheckBox from this field.
    /// </summary>
    private ButtonClass _buttonType = ButtonClass.CheckBox;
    /// <summary>
    /// Stays 0 until ButtonCount is first set. ResizeControl does nothing while it is 0, and
    /// accepted values are 1 to 16.
    /// </summary>
    private int _buttonCount = 0;
    /// <summary>
    /// Typed as object because it holds either RadioButton or CheckBox instances, matching
    /// _buttonType at the time of the last rebuild.
    /// </summary>
    private object[] _button;
    /// <summary>
    /// Text labels drawn beside each button. Their Tag starts as the position string but SetText
    /// can replace it with caller data.
    /// </summary>
    private System.Windows.Forms.Label[] _label;
    /// <summary>
    /// Position of the last clicked, focused or selected button; -1 means none.
    /// </summary>
    private int _index = -1;
    /// <summary>
    /// Status bar, looked up on first focus and then reused.
    /// </summary>
    private UStatus _uStatus;

		public enum State
		{
			Normal = 0,
			NotInput = 1,
			InternalError = 9,
		}
		/// <summary>
		/// Reset to Normal by Initialize.
		/// </summary>
		public State Status = State.Normal;
		public string StatusMessage = "";

		/// <summary>
		/// The layout call here returns at once because no buttons exist yet; buttons appear only
		/// once ButtonCount is set.
		/// </summary>
		public UButtons()
		{
			InitializeComponent();
            try
            {
                labelCaption.Top = 0;
                labelCaption.Left = 0;
                Initialize();
                ResizeControl();
            }
            catch (Exception err)
            {
                Bf.Errorlog(err);
            }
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

		// 入力チェック結果イベント ---------------------------------------------------
		[Description("入力結果を通知します。")]
		[Category("Users")]
		public event InputResultEventHandler InputResult;
		/// <summary>
		/// Signature of InputResult handlers; the sender is always this UButtons, not the inner
		/// button that was clicked.
		/// </summary>
		public delegate void InputResultEventHandler(object sender, InputResultEventArgs e);

		protected virtual void OnInputResult(InputResultEventArgs e) 
		{
			if (InputResult != null)
			{
				InputResult(this, e);
			}
		}
		//-----------------------------------------------------------------------------
		[Category("Users")]
		[Description("アクション(フォーカス取得,マウスがコントロール内にはいった時に通知するメッセージです。")]
    [DefaultValue("")]
		public string Gaidance
		{
			// Only stored here; it is shown by ControlEnter.
			get{return _gaidance;}
			set{_gaidance = value;}
		}
       
        /// <summary>
        /// 表示ラベルの値を取得又は設定する。
        /// </summary>
        [Category("Users"),Description("タイトルを設定します")]
        [DefaultValue("")]
        public string Caption
        {
            get { return labelCaption.Text; }
            set { labelCaption.Text = value; }
        }
        [Category("Users"),Description("タイトルの幅を指定します")]
        public int CaptionWidth
        {
            get { return labelCaption.Size.Width; }
            // At run time only the caption is resized here. The buttons move on the next Resize
            // event or ButtonCount change, while in the designer they are laid out immediately.
            set
            {
                try
                {
                    labelCaption.Size = new Size(value, labelCaption.Size.Height);
                    if (DesignMode) ResizeControl();
                }
                catch (Exception ex)
                {
                    Bf.Errorlog(ex);
                }
            }
        }
		//-----------------------------------------------------------------------------
		/// <summary>
		/// ボタンの種類。
		/// </summary>
		[Category("Users")]
        [Description("ボタンの種類です。")]
        [DefaultValue(ButtonClass.CheckBox)]
        public ButtonClass ButtonType
		{
            get { return _buttonType; }
            set
            {
                try 
                { 
                    _buttonType = value;
                    // Re-assigning the current count rebuilds every button with the new type, so
                    // casts in other members keep matching _buttonType. Before any count is set
                    // there is nothing to rebuild.
                    if (_buttonCount != 0) ButtonCount = _buttonCount;
                } 
                catch (Exception err) 
                { 
                    Bf.Errorlog(err); 
                }
            }
		}
		//-----------------------------------------------------------------------------
		/// <summary>
		/// ボタンの数。
		/// </summary>
		[Category("Users")]
        [Description("ボタンの数を指定します。ボタン数は16個まで指定できます。")]
		public int ButtonCount
		{
			get{return _buttonCount;}
			set
            {
                try 
                {
                    // Out-of-range values are ignored silently, leaving the existing buttons and
                    // count untouched.
                    if (value > 16 || value < 1) return;
				    // The count is stored before the type check, so ResizeControl and the error
				    // messages see the new value even when no buttons are built.
				    _buttonCount = value;
                    if (_buttonType != ButtonClass.RadioButton && _buttonType != ButtonClass.CheckBox) return;
                    // All children are removed, including earlier buttons and labels, and the
                    // caption is added back so only it survives the rebuild.
                    this.Controls.Clear();
                    this.Controls.Add(labelCaption);
                    // Fresh arrays replace the old ones, so any check states, label texts and tags
                    // set earlier are lost and must be set again.
                    _button = new object[value];
                    _label = new Label[value];
                    int i;
                    if (_buttonType == ButtonClass.RadioButton)
                    {
                        // Loop counter is 1-based only for the Name suffix ("newButton1" for the
                        // first); j is the zero-based position stored in Tag and used as the array
                        // index.
                        for (i = 1; i < value + 1; i++)
                        {
                            int j = i - 1;
                            RadioButton newButton = new RadioButton();
                            newButton.Name = "newButton" + i.ToString();
                            newButton.Text = " ";
                            // Button_Click, ControlEnter and ControlLeave parse this string back
                            // to recover the position.
                            newButton.Tag = j.ToString();
                            newButton.Top = 0;
                            newButton.TabIndex = j;
                            newButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                            newButton.Click += new EventHandler(Button_Click);
                            // A press of the Enter key on any button is routed to ControlKeyUp.
                            newButton.KeyPress += new KeyPressEventHandler(ControlKeyUp);
                            newButton.Enter += new EventHandler(ControlEnter);
                            newButton.Leave += new EventHandler(ControlLeave);
                            this.Controls.Add(newButton);
                            _button[j] = newButton;
                        }
                    }
                    else
                    {
                        for (i = 1; i < value + 1; i++)
                        {
                            int j = i - 1;
                            CheckBox newButton = new CheckBox();
                            newButton.Name = "newButton" + i.ToString();
                            newButton.Text = " ";
                            newButton.Tag = j.ToString();
                            newButton.Top = 0;
                            newButton.TabIndex = j;
                            newButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                            newButton.Click += new EventHandler(Button_Click);
                            newButton.KeyPress += new KeyPressEventHandler(ControlKeyUp);
                            newButton.Enter += new EventHandler(ControlEnter);
                            newButton.Leave += new EventHandler(ControlLeave);
                            this.Controls.Add(newButton);
                            _button[j] = newButton;
                        }
                    }
                    for (i = 1; i < value + 1; i++)
                    {
                        int j = i - 1;
                        Label newLabel = new Label();
                        // All labels share one name, which DisplayOnly relies on to tell them
                        // apart from buttons by the first eight characters.
                        newLabel.Name = "newLabel";
                        newLabel.Text = "";
                        newLabel.Top = 0;
                        newLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                        newLabel.Tag = j.ToString();
                        newLabel.Font = new System.Drawing.Font(Global.DefaultFontName, 
                                                            Global.DefaultFontSize, 
                                                            System.Drawing.FontStyle.Regular, 
                                                            System.Drawing.GraphicsUnit.Point, (System.Byte)(128));
                        this.Controls.Add(newLabel);
                        _label[j] = newLabel;
                    }
                    // Re-applying the flag enables or disables the buttons just created, since new
                    // buttons start enabled.
                    DisplayOnly = _displayOnly;
                    ResizeControl();
                } 
                catch (Exception err) 
                { 
                    Bf.Errorlog(err);  
                }
            }
        }

      /// <summary>
      /// Builds the caption (84 by 22 at the origin), the error provider, and the control's default
      /// 336 by 22 size, and wires Enter, Leave and Resize to the handlers below.
      /// </summary>
      private void InitializeComponent()
      {
        this.components = new System.ComponentModel.Container();
        this.labelCaption = new System.Windows.Forms.Label();
        this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
        ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
        this.SuspendLayout();
        // 
        // labelCaption
        // 
        this.labelCaption.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
        this.labelCaption.Location = new System.Drawing.Point(0, 0);
        this.labelCaption.Name = "labelCaption";
        this.labelCaption.Size = new System.Drawing.Size(84, 22);
        this.labelCaption.TabIndex = 4;
        this.labelCaption.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // errorProvider
        // 
        this.errorProvider.ContainerControl = this;
        // 
        // UButtons
        // 
        this.Controls.Add(this.labelCaption);
        this.Name = "UButtons";
        this.Size = new System.Drawing.Size(336, 22);
        this.Enter += new System.EventHandler(this.UButtons_Enter);
        this.Leave += new System.EventHandler(this.UButtons_Leave);
        this.Resize += new System.EventHandler(this.UButtons_Resize);
        ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
        this.ResumeLayout(false);

      }

			/// <summary>
			/// ボタンの表示位置、サイズをコントロール全体に拡大縮小する。
			/// </summary>
		private void ResizeControl()
		{
            try
            {
				// ボタンがないときは何もしない
                if (_buttonCount == 0) return;
                int buttonWidth = 0;
                // Radio buttons use 15 pixels for the glyph when placing the label and check boxes
                // use 16. Both button kinds are still given a width of 16 below.
                if (_buttonType == ButtonClass.RadioButton) buttonWidth = 15;
                else buttonWidth = 16;
                // タイトルの位置
                labelCaption.Top = 0;

                int height = Height;
                // Integer share of the remaining width per button. Example: width 336, caption 84,
                // 4 buttons gives (336 - 84) / 4 = 63.
                int spanWidth = (this.Width - labelCaption.Width) / _buttonCount;
                int left = labelCaption.Width;
                labelCaption.Height = height;
                // ボタンの位置、サイズの変更
                for (int i = 0; i < _buttonCount; i++)
                {
                    if (_buttonType == ButtonClass.RadioButton)
                    {
                        RadioButton newButton = (RadioButton)_button[i];
                        // The first button sits 2 pixels right of the caption. With the default
                        // 84-pixel caption it is at 86.
                        newButton.Left = left + 2;
                        newButton.Width = 16;
                        newButton.Height = height;
                    }
                    else
                    {
                        CheckBox newButton = (CheckBox)_button[i];
                        newButton.Left = left + 2;
                        newButton.Width = 16;
                        newButton.Height = height;
                    }
                    Label newLabel = _label[i];
                    // Continuing the example with check boxes, the first label starts at 84 + 16 +
                    // 2 = 102 and is 63 - 16 - 2 - 1 = 44 wide.
                    newLabel.Left = left + buttonWidth + 2;
                    newLabel.Top = 0;
                    newLabel.Width = spanWidth - buttonWidth - 2 - 1;
                    newLabel.Height = height;
                    // The next slot starts after the fixed 16 + 2 + 2 + 1 pixels plus the label
                    // width. In the check box example this is 84 + 65 = 149.
                    left = left + 16 + 2 + 2 + newLabel.Width + 1;
                }
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex);
            }
        }
		//-----------------------------------------------------------------------------
		/// <summary>
		/// ボタンをクリックした時の処理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Button_Click(object sender, System.EventArgs e)
		{
			try 
			{
				// Both branches do the same thing for the two button kinds, because the sender
				// type depends on _buttonType.
				if (sender is RadioButton)
				{
					RadioButton button = (RadioButton)sender;
					// The index is recorded even in display-only mode, where clicks are otherwise
					// not reported.
					_index = Convert.ToInt32((string)button.Tag);
					if (!_displayOnly) 
					{
						if (InputResult != null)
						{
							InputResultEventArgs arg1 = new InputResultEventArgs(true, "", _index, this.Name, true);
							OnInputResult(arg1);
						}
					}
				}
				if (sender is CheckBox)
				{
					CheckBox button = (CheckBox)sender;
					_index = Convert.ToInt32((string)button.Tag);
					if (!_displayOnly) 
					{
						if (InputResult != null)
						{
							InputResultEventArgs arg1 = new InputResultEventArgs(true, "", _index, this.Name, true);
							OnInputResult(arg1);
						}
					}
				}
			}
			catch (Exception err)
			{
				Bf.Errorlog(err);
			}

		}
		//-----------------------------------------------------------------------------
		// 初期状態にする。
		public void Initialize()
		{
			try
			{
				// Resets only the status fields and the selected position. Check states and label
				// texts are left as they are.
				Status = State.Normal;
				StatusMessage =  "";
				_index = -1;
			}
			catch(Exception err)
			{
				Bf.Errorlog(err);
			}

		}
		//-----------------------------------------------------------------------------
		/// <summary>
		/// Displayのみで入力を行わない時に指定します。
		/// </summary>
		[Category("Users")]
        [Description("表示のみで入力を行わない場合に指定します。")]
        [DefaultValue(false)]
        public bool DisplayOnly
		{
			get{return _displayOnly;}
            set
            {
                try
                {

                    _displayOnly = value;
                    // Keeps a display-only control out of the Tab order as well as disabling its
                    // buttons.
                    this.TabStop = !_displayOnly;
			        foreach (Control control in this.Controls)
			        {
					    // Only generated buttons match this prefix. The caption ("labelCaption")
					    // and labels ("newLabel", exactly eight characters) do not match, so they
					    // stay enabled.
					    if (control.Name.Substring(0, 8) == "newButto")
					    {
                            if (!_displayOnly) control.Enabled = true;
                            else control.Enabled = false;
                        }
			        }
                }
                catch (Exception ex)
                {
                    Bf.Errorlog(ex);
                }
            }
		}
		//-----------------------------------------------------------------------------
		// 背景、文字色を選択されたように変える。
		public void CaptionHighlight(bool bold)
		{
			try
			{
				// When bold is true the caption turns bold blue. When false it goes back to
				// regular and, unless _errorNoInput applies, to the system text colour.
				if (bold)
				{
					this.labelCaption.Font = new System.Drawing.Font(Global.DefaultFontName, 
						Global.DefaultFontSize, 
						System.Drawing.FontStyle.Bold, 
						System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
                    this.labelCaption.ForeColor = System.Drawing.Color.Blue;
				}
				else
				{
					this.labelCaption.Font = new System.Drawing.Font(Global.DefaultFontName, 
						Global.DefaultFontSize,
						System.Drawing.FontStyle.Regular, 
						System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
					if (_errorNoInput && !_displayOnly)
                        this.labelCaption.ForeColor = System.Drawing.Color.Blue;
					else this.labelCaption.ForeColor = SystemColors.ControlText;
				}
			}
			catch (Exception err)
			{
                Bf.Errorlog(err);
			}
		}
		//-----------------------------------------------------------------------------
		// ラベルテキストをセットする。
		public void SetText(int index, string caption)
		{
			SetText(index, caption, "");
		}
		public  void SetText(int index, string caption, string tag)
		{
			try
			{
				// The guard allows 0 to 15 whatever the current count. An index at or above
				// ButtonCount throws on the array and is logged instead.
				if (index < 0 || index > 15)  return;
                Label newLabel = _label[index];
                newLabel.Text = caption;
                // This replaces the position string set at creation, and the value stored here is
                // what SetValueFromTag matches and GetTag returns. The two-argument overload
                // stores an empty string.
                newLabel.Tag = tag;
                newLabel.Visible = true;			
            }
			catch(Exception err)
			{
                Bf.Errorlog(err);
			}
		}
		//-----------------------------------------------------------------------------
		/// <summary>
		/// ボタンの値をセットする。
		/// </summary>
		public void SetValue(int index, short checkValue)
		{
			try
			{
                if (_buttonType == ButtonClass.RadioButton)
                {
                    RadioButton newButton = (RadioButton)_button[index];
                    // Any value other than 1 unchecks the button. With radio buttons, checking one
                    // clears the others because they share this control as their container.
                    if (checkValue == 1) newButton.Checked = true;
                    else newButton.Checked = false;
                }
                else
                {
                    CheckBox newButton = (CheckBox)_button[index];
                    if (checkValue == 1) newButton.Checked = true;
                    else newButton.Checked = false;
                }
			}
			catch (Exception err) 
			{ 
                Bf.Errorlog(err,"uButtons:SetValue:インデックス値は" + (_buttonCount - 1).ToString() + "迄が有効です。"); 
            }

		}
        /// <summary>
        /// Tag値からボタンの値をセットする。
        /// </summary>
        /// <param name="tag">Tag値</param>
        /// <param name="checkValue">ボタンの状態,1:ON 1以外:OFF</param>
        public void SetValueFromTag(int tag, short checkValue)
        {
            try
            {
                // Finds the first label whose Tag converts to the requested number and sets only
                // the button at that position, so duplicate tags affect only the earliest one.
                for (int i = 0; i < _label.Length; i++)
                {
                    Label newLabel = _label[i];
                    if (newLabel.Tag != null)
                    {
                        if (tag == Bf.ToInt32((string)newLabel.Tag))
                        {
                            if (checkValue == 1)
                            {
                                if (_buttonType == ButtonClass.RadioButton)
                                {
                                    RadioButton newButton = (RadioButton)_button[i];
                                    newButton.Checked = true;
                                }
                                else
                                {
                                    CheckBox newButton = (CheckBox)_button[i];
                                    newButton.Checked = true;
                                }
                            }
                            else
                            {
                                if (_buttonType == ButtonClass.RadioButton)
                                {
                                    RadioButton newButton = (RadioButton)_button[i];
                                    newButton.Checked = false;
                                }
                                else
                                {
                                    CheckBox newButton = (CheckBox)_button[i];
                                    newButton.Checked = false;
                                }
                            }
                            break;
                        }
                    }
                }
            }
            catch (Exception err)
            {
                Bf.Errorlog(err, "uButtons:SetValue:インデックス値は" + (_buttonCount - 1).ToString() + "迄が有効です。");
            }

        }
        /// <summary>
        /// ボタンのインデックス値を設定する
        /// </summary>
        [Category("Users"),Browsable(false),Description("インデックスを設定又は取得します。")]
        [DefaultValue(-1)]
        public int SelectedIndex {
            get{return _index;}
            set
            {
                try
                {
                    // Values outside 0 to ButtonCount - 1 are ignored. With check boxes, setting
                    // the index checks that box without clearing any others.
                    if (_buttonCount <= value) return;
                    if (value < 0) return;
                    _index = value;
                    if (_buttonType == ButtonClass.RadioButton)
                    {
                        RadioButton newButton = (RadioButton)_button[_index];
                        newButton.Checked = true;
                    }
                    else
                    {
                        CheckBox newButton = (CheckBox)_button[_index];
                        newButton.Checked = true;
                    }
                }
                catch (Exception err)
                {
                    Bf.Errorlog(err);
                }
            }
        }
		//-----------------------------------------------------------------------------
		/// <summary>
		/// ボタンの値を返す。
		/// </summary>
		public short GetValue(int index)
		{
			try
			{
                if (_buttonType == ButtonClass.RadioButton)
                {
                    RadioButton newButton = (RadioButton)_button[index];
                    // Returns 1 for checked and 0 for unchecked. The catch below returns -1, for
                    // example for a bad index or before any buttons exist.
                    if (newButton.Checked == true) return 1;
                    else return 0;
                }
                else
                {
                    CheckBox newButton = (CheckBox)_button[index];
                    if (newButton.Checked == true) return 1;
                    else return 0;
                }
			}
			catch(Exception err)
			{
                Bf.Errorlog(err, "uButtons:GetValue:インデックス値は" + (_buttonCount - 1).ToString() + "迄が有効です。");
                return -1;
            }
		}
		//-----------------------------------------------------------------------------
		/// <summary>
		/// ラベルのテキストを返す
		/// </summary>
		public string GetName(int index)
		{
            try
            {
                // A bad index or no buttons yet lands in the catch, which returns an empty string.
                Label newLabel = _label[index];
                return newLabel.Text;
            }
            catch (Exception err)
            {
                Bf.Errorlog(err, "uButtons:GetName:インデックス値は" + (_buttonCount - 1).ToString() + "迄が有効です。");
                return "";
            }
		}
        /// <summary>
        /// Tagプロパティを返す。
        /// </summary>
        public string GetTag(int index)
        {
            try
            {
                Label newLabel = _label[index];
                // Returns whatever SetText last stored, or the position string if SetText was
                // never called for that label.
                return (string)newLabel.Tag;
            }
            catch (Exception err)
            {
                Bf.Errorlog(err, "uButtons:GetValue:インデックス値は" + (_buttonCount - 1).ToString() + "迄が有効です。");
                return "";
            }
        }
        //-----------------------------------------------------------------------------
		private void UButtons_Resize(object sender, System.EventArgs e)
		{
            // Re-lays out the buttons whenever the control's size changes.
            ResizeControl();
		}
        //-----------------------------------------------------------------------------
        /// <summary>
        /// フォーカスを取得した時にタイトルを強調表示する。
        /// </summary>
        private void UButtons_Enter(object sender, System.EventArgs e)
        {
            // A disabled control keeps its caption unhighlighted.
            if (!this.Enabled) return;
            CaptionHighlight(true);
        }
        //-----------------------------------------------------------------------------
        /// <summary>
        /// フォーカスを離れた時にタイトルの強調表示を解除する
        /// </summary>
        private void UButtons_Leave(object sender, System.EventArgs e)
        {
			CaptionHighlight(false);
		}
        //-----------------------------------------------------------------------------
        private void ControlKeyUp(object sender, KeyPressEventArgs e)
        {
            try
            {
                // On the Enter key the control is disabled and then re-enabled. Disabling a
                // control that holds focus makes Windows Forms move focus to the next control, and
                // re-enabling keeps this one usable afterwards.
                if (e.KeyChar == '\r')
                {
                    this.Enabled = false;
                    this.Enabled = true;
                }
            }
            catch (Exception err)
            {
                Bf.Errorlog(err);
            }
        }
        private void ControlEnter(object sender, EventArgs e)
        {
            try
            {
                if (sender is RadioButton)
                {
                    RadioButton button = (RadioButton)sender;
                    // Focus alone changes _index, so SelectedIndex reports the focused button as
                    // well as the clicked one.
                    _index = Convert.ToInt32((string)button.Tag);
                }
                if (sender is CheckBox)
                {
                    CheckBox button = (CheckBox)sender;
                    _index = Convert.ToInt32((string)button.Tag);
                }
                // Highlights the label next to the focused button in bold blue.
                Label newLabel= _label[_index];
                newLabel.Font = new System.Drawing.Font(Global.DefaultFontName,
                                                        Global.DefaultFontSize,
                                                        System.Drawing.FontStyle.Bold,
                                                        System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
                newLabel.ForeColor = Color.Blue;
                           
                // Display-only controls highlight the label but show no guidance.
                if (_displayOnly) return;
                if (_uStatus == null)
                    _uStatus = UStatusBar.FindUStatus(this.FindForm());
                if (_uStatus != null)
                    _uStatus.SetText(_gaidance);
            }
            catch (Exception err)
            {
                Bf.Errorlog(err);
            }
        }
        private void ControlLeave(object sender, EventArgs e)
        {
            try
            {
                if (sender is RadioButton)
                {
                    RadioButton button = (RadioButton)sender;
                    _index = Convert.ToInt32((string)button.Tag);
                }
                if (sender is CheckBox)
                {
                    CheckBox button = (CheckBox)sender;
                    _index = Convert.ToInt32((string)button.Tag);
                }
                // Restores the label to regular weight and the system text colour.
                Label newLabel = _label[_index];
                newLabel.Font = new System.Drawing.Font(Global.DefaultFontName,
                                                        Global.DefaultFontSize,
                                                        System.Drawing.FontStyle.Regular,
                                                        System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
                newLabel.ForeColor = SystemColors.ControlText;

                if (_displayOnly) return;
                if (_uStatus != null)
                    _uStatus = UStatusBar.FindUStatus(this.FindForm());
                // Clears the guidance text shown by ControlEnter.
                if (_uStatus != null)
                    _uStatus.SetText("");
            }
            catch (Exception err)
            {
                Bf.Errorlog(err);
            }

        }
        /// <summary>
        /// Chooses which kind of button ButtonCount builds; ButtonType uses CheckBox unless it is
        /// set otherwise.
        /// </summary>
        public enum ButtonClass
        {
            CheckBox = 0,
            RadioButton = 1
        }
	}
}
