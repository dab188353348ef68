/*
 * A WinForms user control for memo entry: a multiline text editor above a bottom strip of fourteen
 * colour labels. Clicking a label stores that label's Tag code in the editor's Tag. It also
 * recolours the editor text through Bf.SetForeColor and raises InputResult named "MemoColor". Text
 * edits raise InputResult named "Memo": on every change, and again at validation when the text
 * differs from its value on entry. DisplayOnly makes the editor read-only and silences these
 * events. Mouse and focus handlers put a guidance line in the form's status bar, and ResizeControl
 * re-spreads the colour strip whenever the control is resized.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using GalviRen.Common;

#region コメント
//　■DisplayOnlyプロパティ
//　　このコントロールをデータ表示だけに使用する場合はTrueにする。
//      使用時の注意
//        スクリーン上に配置するか配置しないかを決定した段階でDisplayOnly(表示のみ)
//        か使用可能かを決めておく。未使用時はFalseにしておく。
#endregion

namespace GalviRen.Controls
{
	/// <summary>
	/// ･メモクラスです。
	/// </summary>
	public class UMemo : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Status bar of the hosting form, looked up on first need through UStatusBar.FindUStatus
        /// and then reused by the guidance handlers.
        /// </summary>
        UStatus _uStatus;
        [Category("Users")]
        [Description("入力結果を通知します。")]
        public event InputResultEventHandler InputResult;
        /// <summary>
        /// Handlers receive this control as sender plus an InputResultEventArgs carrying the
        /// changed value and the name of the property it belongs to ("Memo" or "MemoColor").
        /// </summary>
        public delegate void InputResultEventHandler(object sender, InputResultEventArgs e);
        /// <summary>
        /// Raises InputResult with this control as sender; with no subscriber the call does
        /// nothing.
        /// </summary>
        protected virtual void OnInputResult(InputResultEventArgs e)
        {
            if (InputResult != null)
                InputResult(this, e);
        }
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Panel panelColor;
        private System.Windows.Forms.Label labelColorK;
        private System.Windows.Forms.Label labelColorI;
        private System.Windows.Forms.Label labelColorT;
        private System.Windows.Forms.Label labelColorC;
        private System.Windows.Forms.Label labelColorR;
        private System.Windows.Forms.Label labelColorS;
        private System.Windows.Forms.Label labelColorY;
        private System.Windows.Forms.Label labelColorG;
        private System.Windows.Forms.Label labelColorL;
        private System.Windows.Forms.Label labelColorA;
        private System.Windows.Forms.Label labelColorB;
        private System.Windows.Forms.Label labelColorN;
        private System.Windows.Forms.Label labelColorM;
        private System.Windows.Forms.Label labelColorV;
        private GrapeCity.Win.Input.Edit inputMemo;
        private string _gaidance = "";
        private bool _displayOnly = false;
        private bool _colorHidden = false ;
        private bool _errorNoInput = false;
		private string _aliasName = "";
        /// <summary>
        /// Editor text captured when the editor gains focus; inputMemo_Validating compares against
        /// it so leaving without an edit raises no event.
        /// </summary>
        private string _saveValue = "";

        /// <summary>
        /// アクション(フォーカス取得,マウスがコントロール内にはいった時に通知するメッセ－ジです。
        /// </summary>
        [Description("アクション(フォーカス取得,マウスがコントロール内にはいった時に通知するメッセージです。")]
        [DefaultValue("")]
        [Category("Users")]
        public string Gaidance
        {
            get { return _gaidance; }
            set { _gaidance = value; }
        }

        /// <summary>
		/// タイトル(別名)を取得又は設定する
		/// </summary>
		[Category("Users")]
		[Description("タイトル(別名)を設定します")]
		[DefaultValue("")]
		public string AliasName
		{
			get{return _aliasName;}
			set{_aliasName = value;}
		}

        #region public プロパテイ定義
        /// <summary>
        /// 表示専用を取得又は設定します。
        /// </summary>
        [Description("表示のみで入力を行わない場合に指定します。")]
        [Category("Users")]
        [DefaultValue(false)]
        public bool DisplayOnly
        {
        	get{return _displayOnly;}
            set
            {
                try
                {
                    // Assigning the current value returns at once, so the default false never runs
                    // the branch below; the initial look comes from InitializeComponent.
                    if (_displayOnly == value)
                        return;

                    _displayOnly = value;
                    if (_displayOnly == false)
                    {
                        this.TabStop = true;
                        // Both modes keep the editor Enabled; display-only relies on ReadOnly plus
                        // TabStop false, so the text stays selectable and keeps the colour chosen
                        // by the Tag code.
                        this.inputMemo.Enabled = true;
                        this.inputMemo.ReadOnly = false;
                        this.inputMemo.BackColor = SystemColors.Window;
                        // The text colour is recomputed from the stored colour code (the editor's
                        // Tag), so the chosen memo colour survives the mode switch.
                        this.inputMemo.DisabledForeColor = GalviRen.Common.Bf.SetForeColor((string)this.inputMemo.Tag);
                    }
                    else
                    {
                        this.TabStop = false;
                        this.inputMemo.Enabled = true;
                        this.inputMemo.ReadOnly = true;
                        this.inputMemo.BackColor = Global.DisableBackColor;
                        this.inputMemo.DisabledForeColor = GalviRen.Common.Bf.SetForeColor((string)this.inputMemo.Tag);
                    }
                }
                catch (System.Exception ex)
                {
                    Bf.Errorlog(ex);
                }
            }
        }

        /// <summary>
        /// メモ内容を取得又は設定する。
        /// </summary>
        [DefaultValue("")]
        [Category("Users")]
        [Description("メモ内容を取得または設定します。")]
        public string Memo
        {
            get
            {
                // Reading applies Bf.CharPack with true, writing applies it with false, so Memo
                // need not equal the raw editor text that the InputResult events carry.
                return Bf.CharPack((string)this.inputMemo.Text, true);
            }
            set
            {
                try
                {
                    // Assigning the text here also fires inputMemo_TextChanged, which raises
                    // InputResult when the editor is enabled and not display-only.
                    this.inputMemo.Text = Bf.CharPack((string)value, false);
                }
                catch (System.Exception ex)
                {
                    Bf.Errorlog(ex);
                }
            }
        }

        /// <summary>
        ///　色を指定した文字色セットを取得又は設定します。
        /// </summary>
        [DefaultValue("")]
        [Description("メモの色を取得または設定します。")]
        [Category("Users")]
        public string MemoColor
        {
            get
            {
                // The colour code lives only in the editor's Tag. ColorChange and the DisplayOnly
                // setter both read it back from there.
                return (string)this.inputMemo.Tag;
            }
            set
            {
                try
                {
                    this.inputMemo.Tag = (string)value;
                    // Unlike a label click, setting MemoColor raises no InputResult, so code can
                    // restore a saved colour without reporting it as user input.
                    this.inputMemo.ForeColor = Bf.SetForeColor(value);

                    if (_displayOnly == false)
                    {
                        this.inputMemo.DisabledForeColor = Bf.SetForeColor((string)this.inputMemo.Tag);
                    }
                    else
                    {
                        // DisabledForeColor follows the same code whichever DisplayOnly mode is
                        // active.
                        this.inputMemo.DisabledForeColor =  Bf.SetForeColor((string)this.inputMemo.Tag);
                    }
                }
                catch (System.Exception ex)
                {
                    Bf.Errorlog(ex);
                }
            }
        }

        //　　データチェック関係
        //未入力をｴﾗｰとみなす
        [Description("チェックポリシー：未入力をエラーとして認識するか指定します。")]
        [Category("Users")]
        [DefaultValue(false)]
        public bool ErrorNoInput
        {
            get { return _errorNoInput; }
            set { _errorNoInput = value; }
        }

        /// <summary>
        /// 色コントロールの表示・非表示を指定します。
        /// </summary>
        [Description("色選択パネルを非表示するか指定又は取得します。")]
        [Category("Users")]
        [DefaultValue(false)]
        public bool ColorHidden
        {
            get { return _colorHidden; }
            set
            {
                try
                {
                    // Only the strip's visibility changes here. The editor is stretched over the
                    // freed space by ResizeControl on the next resize, and any exception is
                    // swallowed.
                    _colorHidden = value;
                    if (value == false)
                        this.panelColor.Visible = true;
                    else
                        this.panelColor.Visible = false;
                }
                catch
                { }
            }
        }

        /// <summary>
        /// このコントロールの有効、無効を指定又は取得します。
        /// </summary>
        [Browsable(false)]
        [Category("Users")]
        [Description("このコントロールの有効無効の制御を行います。ラベルなどは無効にしないためのプロパテイです。")]
        public bool EnabledControl
        {
            set
            {
                // Unlike DisplayOnly, this disables the editor outright, and the status-bar and
                // InputResult handlers then skip it because they check Enabled.
                this.inputMemo.Enabled = value ;
                //フォーカスがこのコントロールにある場合にフォーカスを解除できないので・・・
                if (value && this.Focused == true)
                    this.inputMemo.Focus();
            }
        }
        #endregion

	

		public UMemo()
		{
			InitializeComponent();
			
			try
			{
				// Insert mode is used when Bf.GetOs() is 4 or more or the Insert key is not
				// locked. Only with a lower value and Insert locked does the editor start in
				// Replace mode.
				if(Bf.GetOs() >= 4 || Control.IsKeyLocked(System.Windows.Forms.Keys.Insert) == false)	// Insert キーの状態が取れない (Mono)
					this.inputMemo.EditMode=GrapeCity.Win.Input.EditMode.Insert;
				else
					this.inputMemo.EditMode = GrapeCity.Win.Input.EditMode.Replace;

				// Whole-text highlighting on entry is turned on only when the logged-in user's
				// Flg3 equals 1.
				if(GalviRen.Forms.Login.User.F.Flg3 == (int)1)
					this.inputMemo.HighlightText = true;
			}
			catch(System.Exception ex)
			{
				Bf.Errorlog(ex);
			}
        }

        #region 共通メソッド
        public void Initialize()
        {
            try
            {
                // Clearing the text fires TextChanged, so an enabled, editable memo reports an
                // empty "Memo" value to InputResult subscribers.
                this.inputMemo.Text = "";
            }
            catch (System.Exception ex)
            {
                Bf.Errorlog(ex);
            }
        }

        public bool Check()
        {
            // Delegates to Check(bool) with errorShow set to true.
            return Check(true);
        }

        public bool Check(bool errorShow)
        {
            try
            {
                return true;
            }
            catch (System.Exception ex)
            {
                return Bf.Errorlog(ex);
            }
        }
        #endregion

        #region プライべートメソッド
        private void ResizeControl()
        {
            try
            {
                // Fifteen width units for fourteen labels, because the black label takes two
                // units.
                int ContolNum = 15;
                // When the colour strip is hidden, the editor is stretched to the whole control
                // height.
                if (_colorHidden == true)
                    this.inputMemo.Height = this.Height ;

                // Integer division, e.g. a 488-pixel strip gives wid = 32. The black label then
                // spans 64 and the next twelve labels span 32 each, ending at 448.
                int wid = this.panelColor.Width / ContolNum;
                int lft = 0;

                //色表示パネル(黒色)
                this.labelColorK.Left= lft;
                this.labelColorK.Width=wid * 2;
                lft = lft + (wid * 2);

                //色表示パネル(ﾌﾞﾙｰﾊﾞｲｵﾚｯﾄ)
                this.labelColorV.Left= lft;
                this.labelColorV.Width=wid;
                lft = lft + wid;

                //色表示パネル(マゼンダ)
                this.labelColorM.Left= lft;
                this.labelColorM.Width=wid;
                lft = lft + wid;

                //色表示パネル(ﾈｲﾋﾞｰ)
                this.labelColorN.Left= lft;
                this.labelColorN.Width=wid;
                lft = lft + wid;

                //色表示パネル(青)
                this.labelColorB.Left= lft;
                this.labelColorB.Width=wid;
                lft = lft + wid;

                //色表示パネル(ﾄﾞｼﾞｬｰﾌﾞﾙｰ)
                this.labelColorA.Left= lft;
                this.labelColorA.Width=wid;
                lft = lft + wid;

                //色表示パネル(ﾗｲﾑ)
                this.labelColorL.Left= lft;
                this.labelColorL.Width=wid;
                lft = lft + wid;

                //色表示パネル(緑)
                this.labelColorG.Left= lft;
                this.labelColorG.Width=wid;
                lft = lft + wid;

                //色表示パネル(ｵﾚﾝｼﾞ)
                this.labelColorY.Left= lft;
                this.labelColorY.Width=wid;
                lft = lft + wid;

                //色表示パネル(ｻﾄﾞﾙﾌﾞﾚｳﾝ)
                this.labelColorS.Left= lft;
                this.labelColorS.Width=wid;
                lft = lft + wid;

                //色表示パネル(赤)
                this.labelColorR.Left= lft;
                this.labelColorR.Width=wid;
                lft = lft + wid;

                //色表示パネル(ｼｱﾝ)
                this.labelColorC.Left= lft;
                this.labelColorC.Width=wid;
                lft = lft + wid;

                //色表示パネル(ﾄﾏﾄ)
                this.labelColorT.Left= lft;
                this.labelColorT.Width=wid;
                lft = lft + wid;

                //色表示パネル(ｲﾝﾃﾞｺﾞ)
                this.labelColorI.Left= lft;
                // The last label takes the remainder of the control width, e.g. 488 - 448 = 40, so
                // the integer-division loss lands there; the strip is docked to the bottom and so
                // has the control's width.
                this.labelColorI.Width=this.Width - lft;
            }
            catch(System.Exception ex)
            {
                Bf.Errorlog(ex);
            }
        }

        private void ColorChange(System.Object sender, System.EventArgs e)
        {
            try
            {
                // Clicks are ignored in display-only mode, although the strip itself stays
                // visible.
                if (_displayOnly == true)
                    return;

                // Every colour label's Click is wired here, so sender is always one of the labels,
                // whose Tag holds its colour code.
                Label UColor = (Label)sender;
                // Clicking the colour already in use changes nothing and raises no event.
                if ((string)UColor.Tag == (string)this.inputMemo.Tag)
                    return;
                this.inputMemo.ForeColor = GalviRen.Common.Bf.SetForeColor((string)UColor.Tag);
                this.inputMemo.Tag = (string)UColor.Tag;

                if (InputResult != null)
                {
                    // The reported value is the colour code, not a Color, and the last argument is
                    // false as in TextChanged, while Validating passes true.
                    InputResultEventArgs aa = new InputResultEventArgs(true, "", (string)UColor.Tag, "MemoColor", false);
                    OnInputResult(aa);
                }
            }
            catch (System.Exception ex)
            {
                Bf.Errorlog(ex);
            }
        }
        #endregion

		#region コンポーネント デザイナの生成コード 
        /// <summary>
        /// Releases the designer component container, then lets the base class dispose the child
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.panelColor = new System.Windows.Forms.Panel();
            this.labelColorK = new System.Windows.Forms.Label();
            this.labelColorI = new System.Windows.Forms.Label();
            this.labelColorT = new System.Windows.Forms.Label();
            this.labelColorC = new System.Windows.Forms.Label();
            this.labelColorR = new System.Windows.Forms.Label();
            this.labelColorS = new System.Windows.Forms.Label();
            this.labelColorY = new System.Windows.Forms.Label();
            this.labelColorG = new System.Windows.Forms.Label();
            this.labelColorL = new System.Windows.Forms.Label();
            this.labelColorA = new System.Windows.Forms.Label();
            this.labelColorB = new System.Windows.Forms.Label();
            this.labelColorN = new System.Windows.Forms.Label();
            this.labelColorM = new System.Windows.Forms.Label();
            this.labelColorV = new System.Windows.Forms.Label();
            this.inputMemo = new GrapeCity.Win.Input.Edit();
            this.panelColor.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.inputMemo)).BeginInit();
            this.SuspendLayout();
            // 
            // panelColor
            // 
            this.panelColor.Controls.Add(this.labelColorK);
            this.panelColor.Controls.Add(this.labelColorI);
            this.panelColor.Controls.Add(this.labelColorT);
            this.panelColor.Controls.Add(this.labelColorC);
            this.panelColor.Controls.Add(this.labelColorR);
            this.panelColor.Controls.Add(this.labelColorS);
            this.panelColor.Controls.Add(this.labelColorY);
            this.panelColor.Controls.Add(this.labelColorG);
            this.panelColor.Controls.Add(this.labelColorL);
            this.panelColor.Controls.Add(this.labelColorA);
            this.panelColor.Controls.Add(this.labelColorB);
            this.panelColor.Controls.Add(this.labelColorN);
            this.panelColor.Controls.Add(this.labelColorM);
            this.panelColor.Controls.Add(this.labelColorV);
            this.panelColor.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelColor.Location = new System.Drawing.Point(0, 120);
            this.panelColor.Name = "panelColor";
            this.panelColor.Size = new System.Drawing.Size(488, 12);
            this.panelColor.TabIndex = 1;
            this.panelColor.Enter += new System.EventHandler(this.panelColor_Enter);
            this.panelColor.Leave += new System.EventHandler(this.panelColor_Leave);
            this.panelColor.MouseEnter += new System.EventHandler(this.UMemo_MouseEnter);
            this.panelColor.MouseLeave += new System.EventHandler(this.UMemo_MouseLeave);
            // 
            // labelColorK
            // 
            this.labelColorK.BackColor = System.Drawing.SystemColors.ControlText;
            this.labelColorK.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelColorK.Location = new System.Drawing.Point(0, 1);
            this.labelColorK.Name = "labelColorK";
            this.labelColorK.Size = new System.Drawing.Size(50, 11);
            this.labelColorK.TabIndex = 0;
            this.labelColorK.Tag = "K";
            this.labelColorK.Click += new System.EventHandler(this.ColorChange);
            // 
            // labelColorI
            // 
            this.labelColorI.BackColor = System.Drawing.Color.Indigo;
            this.labelColorI.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelColorI.Location = new System.Drawing.Point(338, 1);
            this.labelColorI.Name = "labelColorI";
            this.labelColorI.Size = new System.Drawing.Size(24, 11);
            this.labelColorI.TabIndex = 13;
            this.labelColorI.Tag = "I";
            this.labelColorI.Click += new System.EventHandler(this.ColorChange);
            // 
            // labelColorT
            // 
            this.labelColorT.BackColor = System.Drawing.Color.Tomato;
            this.labelColorT.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelColorT.Location = new System.Drawing.Point(314, 1);
            this.labelColorT.Name = "labelColorT";
            this.labelColorT.Size = new System.Drawing.Size(24, 11);
            this.labelColorT.TabIndex = 12;
            this.labelColorT.Tag = "T";
            this.labelColorT.Click += new System.EventHandler(this.ColorChange);
            // 
            // labelColorC
            // 
            this.labelColorC.BackColor = System.Drawing.Color.Cyan;
            this.labelColorC.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelColorC.Location = new System.Drawing.Point(290, 1);
            this.labelColorC.Name = "labelColorC";
            this.labelColorC.Size = new System.Drawing.Size(24, 11);
            this.labelColorC.TabIndex = 11;
            this.labelColorC.Tag = "C";
            this.labelColorC.Click += new System.EventHandler(this.ColorChange);
            // 
            // labelColorR
            // 
            this.labelColorR.BackColor = System.Drawing.Color.Red;
            this.labelColorR.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelColorR.Location = new System.Drawing.Point(266, 1);
            this.labelColorR.Name = "labelColorR";
            this.labelColorR.Size = new System.Drawing.Size(24, 11);
            this.labelColorR.TabIndex = 10;
            this.labelColorR.Tag = "R";
            this.labelColorR.Click += new System.EventHandler(this.ColorChange);
            // 
            // labelColorS
            // 
            this.labelColorS.BackColor = System.Drawing.Color.SaddleBrown;
            this.labelColorS.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelColorS.Location = new System.Drawing.Point(242, 1);
            this.labelColorS.Name = "labelColorS";
            this.labelColorS.Size = new System.Drawing.Size(24, 11);
            this.labelColorS.TabIndex = 9;
            this.labelColorS.Tag = "S";
            this.labelColorS.Click += new System.EventHandler(this.ColorChange);
            // 
            // labelColorY
            // 
            this.labelColorY.BackColor = System.Drawing.Color.Orange;
            this.labelColorY.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelColorY.Location = new System.Drawing.Point(218, 1);
            this.labelColorY.Name = "labelColorY";
            this.labelColorY.Size = new System.Drawing.Size(24, 11);
            this.labelColorY.TabIndex = 8;
            this.labelColorY.Tag = "O";
            this.labelColorY.Click += new System.EventHandler(this.ColorChange);
            // 
            // labelColorG
            // 
            this.labelColorG.BackColor = System.Drawing.Color.Green;
            this.labelColorG.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelColorG.Location = new System.Drawing.Point(194, 1);
            this.labelColorG.Name = "labelColorG";
            this.labelColorG.Size = new System.Drawing.Size(24, 11);
            this.labelColorG.TabIndex = 7;
            this.labelColorG.Tag = "G";
            this.labelColorG.Click += new System.EventHandler(this.ColorChange);
            // 
            // labelColorL
            // 
            this.labelColorL.BackColor = System.Drawing.Color.Lime;
            this.labelColorL.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelColorL.Location = new System.Drawing.Point(170, 1);
            this.labelColorL.Name = "labelColorL";
            this.labelColorL.Size = new System.Drawing.Size(24, 11);
            this.labelColorL.TabIndex = 6;
            this.labelColorL.Tag = "L";
            this.labelColorL.Click += new System.EventHandler(this.ColorChange);
            // 
            // labelColorA
            // 
            this.labelColorA.BackColor = System.Drawing.Color.DodgerBlue;
            this.labelColorA.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelColorA.Location = new System.Drawing.Point(146, 1);
            this.labelColorA.Name = "labelColorA";
            this.labelColorA.Size = new System.Drawing.Size(24, 11);
            this.labelColorA.TabIndex = 5;
            this.labelColorA.Tag = "A";
            this.labelColorA.Click += new System.EventHandler(this.ColorChange);
            // 
            // labelColorB
            // 
            this.labelColorB.BackColor = System.Drawing.Color.Blue;
            this.labelColorB.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelColorB.Location = new System.Drawing.Point(122, 1);
            this.labelColorB.Name = "labelColorB";
            this.labelColorB.Size = new System.Drawing.Size(24, 11);
            this.labelColorB.TabIndex = 4;
            this.labelColorB.Tag = "B";
            this.labelColorB.Click += new System.EventHandler(this.ColorChange);
            // 
            // labelColorN
            // 
            this.labelColorN.BackColor = System.Drawing.Color.Navy;
            this.labelColorN.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelColorN.Location = new System.Drawing.Point(98, 1);
            this.labelColorN.Name = "labelColorN";
            this.labelColorN.Size = new System.Drawing.Size(24, 11);
            this.labelColorN.TabIndex = 3;
            this.labelColorN.Tag = "N";
            this.labelColorN.Click += new System.EventHandler(this.ColorChange);
            // 
            // labelColorM
            // 
            this.labelColorM.BackColor = System.Drawing.Color.Magenta;
            this.labelColorM.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelColorM.Location = new System.Drawing.Point(74, 1);
            this.labelColorM.Name = "labelColorM";
            this.labelColorM.Size = new System.Drawing.Size(24, 11);
            this.labelColorM.TabIndex = 2;
            this.labelColorM.Tag = "M";
            this.labelColorM.Click += new System.EventHandler(this.ColorChange);
            // 
            // labelColorV
            // 
            this.labelColorV.BackColor = System.Drawing.Color.BlueViolet;
            this.labelColorV.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelColorV.Location = new System.Drawing.Point(50, 1);
            this.labelColorV.Name = "labelColorV";
            this.labelColorV.Size = new System.Drawing.Size(24, 11);
            this.labelColorV.TabIndex = 1;
            this.labelColorV.Tag = "V";
            this.labelColorV.Click += new System.EventHandler(this.ColorChange);
            // 
            // inputMemo
            // 
            this.inputMemo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.inputMemo.ControlEffect = GrapeCity.Win.Input.ControlEffect.Exclusive;
            this.inputMemo.DisabledForeColor = System.Drawing.SystemColors.ControlText;
            this.inputMemo.ImeMode = System.Windows.Forms.ImeMode.On;
            this.inputMemo.Location = new System.Drawing.Point(0, 0);
            this.inputMemo.Multiline = true;
            this.inputMemo.Name = "inputMemo";
            this.inputMemo.ScrollBarMode = GrapeCity.Win.Input.ScrollBarMode.Considering;
            this.inputMemo.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.inputMemo.Shortcuts = new GrapeCity.Win.Input.ShortcutCollection(new string[] {
            "Enter"}, new GrapeCity.Win.Input.KeyActions[] {
            GrapeCity.Win.Input.KeyActions.GoToNextControl});
            this.inputMemo.ShowHistory = true;
            this.inputMemo.Size = new System.Drawing.Size(488, 120);
            this.inputMemo.TabIndex = 0;
            this.inputMemo.TextHAlign = GrapeCity.Win.Input.AlignHorizontal.Left;
            this.inputMemo.TextVAlign = GrapeCity.Win.Input.AlignVertical.Top;
            this.inputMemo.WordWrap = false;
            this.inputMemo.TextChanged += new System.EventHandler(this.inputMemo_TextChanged);
            this.inputMemo.KeyDown += new System.Windows.Forms.KeyEventHandler(this.inputMemo_KeyDown);
            this.inputMemo.Enter += new System.EventHandler(this.inputMemo_Enter);
            this.inputMemo.MouseEnter += new System.EventHandler(this.UMemo_MouseEnter);
            this.inputMemo.MouseLeave += new System.EventHandler(this.UMemo_MouseLeave);
            this.inputMemo.Validating += new System.ComponentModel.CancelEventHandler(this.inputMemo_Validating);
            // 
            // UMemo
            // 
            this.Controls.Add(this.panelColor);
            this.Controls.Add(this.inputMemo);
            this.Name = "UMemo";
            this.Size = new System.Drawing.Size(488, 132);
            this.Resize += new System.EventHandler(this.UMemo_Resize);
            this.Leave += new System.EventHandler(this.UMemo_Leave);
            this.Enter += new System.EventHandler(this.UMemo_Enter);
            this.panelColor.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.inputMemo)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        #region Control Event Method

        private void inputMemo_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    // F2 clears the editor, which in turn fires TextChanged and may raise a "Memo"
                    // InputResult.
                    case Keys.F2:
                        this.inputMemo.Text = "";
                        break;
                }
            }
            catch (System.Exception ex)
            {
                Bf.Errorlog(ex);
            }
        }

        private void inputMemo_TextChanged(object sender, System.EventArgs e)
        {
            try
            {
                // Programmatic changes while the editor is disabled or display-only raise nothing.
                if (this.inputMemo.Enabled == false)
                    return;
                if (_displayOnly == true)
                    return;

                if (InputResult != null)
                {
                    // Fires on every keystroke with the raw editor text and the last argument
                    // false. The Validating handler sends true for the committed value.
                    InputResultEventArgs aa = new InputResultEventArgs(true, "", this.inputMemo.Text, "Memo", false);
                    OnInputResult(aa);
                }
            }
            catch (System.Exception ex)
            {
                Bf.Errorlog(ex);
            }
        }

        private void inputMemo_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                if (this.inputMemo.Enabled == false)
                    return;
                if (_displayOnly == true)
                    return;

                // Unchanged text since entry produces no event. Validation is never cancelled
                // here, so focus always moves on.
                if (this.inputMemo.Text == _saveValue)
                    return;

                if (InputResult != null)
                {
                    InputResultEventArgs aa = new InputResultEventArgs(true, "", this.inputMemo.Text, "Memo", true);
                    OnInputResult(aa);
                }
            }
            catch (System.Exception ex)
            {
                Bf.Errorlog(ex);
            }
        }

        /// <summary>
        /// 入力項目に入った時のイベント
        /// </summary>
        private void inputMemo_Enter(Object sender, System.EventArgs e)
        {
            // Snapshot used by inputMemo_Validating to detect whether the user actually changed
            // the memo.
            _saveValue = this.inputMemo.Text;
        }

        private void UMemo_Enter(object sender, System.EventArgs e)
        {
            try
            {
                if (_displayOnly)
                    return;

                // Keyboard entry reuses the mouse-hover guidance, so tabbing in shows the same
                // status-bar message.
                UMemo_MouseEnter(sender, e);
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex);
            }
        }

        private void UMemo_Leave(object sender, System.EventArgs e)
        {
            try
            {
                // Clearing is skipped by UMemo_MouseLeave while the editor still holds focus.
                UMemo_MouseLeave(sender, e);
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex);
            }
        }

        private void UMemo_Resize(object sender, System.EventArgs e)
        {
        // Called for every size change, including the one during InitializeComponent, so the
        // colour strip is laid out before first display.
        ResizeControl();
        }

        private void UMemo_MouseEnter(object sender, System.EventArgs e)
        {
            try
            {
                if (_displayOnly == true)
                    return;
                if (this.inputMemo.Enabled == false)
                    return;

                // Priority order: an explicit Gaidance wins. Otherwise, with ErrorNoInput set and
                // an AliasName, a required-input notice is shown. Otherwise the AliasName yields a
                // plain input prompt; with no alias and no guidance nothing is shown.
                string msg = "";
                if (_gaidance != "")
                {
                    msg = _gaidance;
                }
                else
                {
                    if (_errorNoInput == true)
                    {
                        if (_aliasName != "")
                        {
                            msg = _aliasName + "は入力必須です。";
                        }
                    }
                    if (msg == "")
                    {
                        if (_aliasName != "")
                        {
                            msg = _aliasName + "を入力して下さい。";
                        }
                    }
                }
                if (msg != "")
                {
                    // The status bar is searched from the containing form only once; if none is
                    // found the lookup repeats on each later hover.
                    if (_uStatus == null) _uStatus = UStatusBar.FindUStatus(this.FindForm());
                    if (_uStatus != null)
                        _uStatus.SetText( msg );
                }
            }
            catch
            {
            }
        }

        private void UMemo_MouseLeave(object sender, System.EventArgs e)
        {
            try
            {
                if (_displayOnly == true)
                    return;

                if (this.inputMemo.Enabled == false)
                    return;

                // Moving the mouse away while the editor has focus keeps the guidance visible for
                // as long as the user is typing.
                if (this.inputMemo.Focused == true)
                    return;

                // Here the lookup runs again only when a status bar is already cached; with
                // nothing cached the message is left as it is.
                if (_uStatus != null)
                    _uStatus = UStatusBar.FindUStatus(this.FindForm());
                if (_uStatus != null)
                    _uStatus.SetText("");
            }
            catch
            {
            }
        }

        //空パネルのEnterとLeaveはステータスバーの
        private void panelColor_Enter(object sender, System.EventArgs e)
        {
            try
            {
                // Only an explicit Gaidance is shown for the strip; the AliasName prompts are left
                // to UMemo_MouseEnter.
                if (_gaidance != "")
                {
                    if (_uStatus == null) _uStatus = UStatusBar.FindUStatus(this.FindForm());
                    if (_uStatus != null)
                        _uStatus.SetText( _gaidance );
                }
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex);
            }
        }

        private void panelColor_Leave(object sender, System.EventArgs e)
        {
            try
            {
                // Clearing happens only when a Gaidance exists, matching panelColor_Enter, so text
                // set by other controls is not wiped for nothing.
                if (_gaidance != "")
                {
                    if (_uStatus == null) _uStatus = UStatusBar.FindUStatus(this.FindForm());
                    if (_uStatus != null)
                        _uStatus.SetText("");
                }
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex);
            }
        }
        #endregion
    }
}
