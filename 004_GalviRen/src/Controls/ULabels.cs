/*
 * A read-only field for a form: a caption label on the left and a GrapeCity Edit box on the right
 * that shows the value. Caption and CaptionWidth go to the label; Text, ForeColor and TextHAlign
 * go to the edit box. ResizeControl puts the edit box at the label's right edge and gives it the
 * rest of the width. It runs on every Layout pass, and in design mode also whenever the caption or
 * its width changes. Most setters and helpers catch exceptions and pass them to Bf.Errorlog
 * instead of rethrowing.
 */
using FarPoint.Win.Spread.CellType;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GalviRen.Common;
using static GalviRen.Forms.Login;
using GrapeCity.Win.Input;
using Edit = GrapeCity.Win.Input.Edit;

namespace GalviRen.Controls {
    /// <summary>
    /// ラベルコントロールを作ります
    /// </summary>
    public class ULabels : UserControl {

        /// <summary>
        /// Holds the displayed value. InitializeComponent makes it read-only and keeps it out of
        /// the tab order.
        /// </summary>
        private Edit TextData;
        private Label labelCaption;

        /// <summary>
        /// The getter returns this cached value, not the edit box's colour, so it reports the last
        /// value that was set.
        /// </summary>
        private Color _foreColor = SystemColors.ControlText;
        private Color _backColor = SystemColors.Control;
        /// <summary>
        /// Keeps the raw number. A value other than 0, 1 or 2 is still stored, but the edit box
        /// keeps its previous alignment; for example, setting 5 makes the getter return 5 while the
        /// box stays left-aligned.
        /// </summary>
        private int _textHAlign = 0;
        /// <summary>
        /// タイトル部分に表示するテキストを指定します
        /// </summary>
        [Category("Users"),
        DefaultValue(""),
        Description("タイトルを設定します")]
        public string Caption {
            get {
                return labelCaption.Text;
            }
            set {
                try {
                    this.labelCaption.Text = value;
                    // At run time the Layout handler repositions the children; in the designer
                    // they are repositioned at once so the edit box follows the new caption.
                    if (this.DesignMode == true) {
                        this.ResizeControl();
                    }
                }
                catch (Exception ex) {
                    Bf.Errorlog(ex);
                }
            }
        }
        /// <summary>
        /// タイトル幅を指定します
        /// </summary>
        [Category("Users"),
        DefaultValue(70),
        Description("タイトルの幅を指定します")]
        public int CaptionWidth {
            get {
                return this.labelCaption.Size.Width;
            }
            set {
                try {
                    // ResizeControl uses this width as the edit box's left edge. For example, with
                    // caption width 70 and control width 150, the edit box sits at x=70 and is 80
                    // wide.
                    this.labelCaption.Width = value;
                    if (this.DesignMode == true) {
                        this.ResizeControl();
                    }
                }
                catch (Exception ex) {
                    Bf.Errorlog(ex);
                }
            }
        }

        /// <summary>
        /// このコントロールの有効無効の設定を行います
        /// Enabledはそのまま使用すると、Label等の不必要な物も
        /// 無効状態になってしまいます
        /// </summary>
        [Category("Users"),
        Browsable(false),
        Description("このコントロールの有効無効の制御を行います。ラベルなどは無効にしないためのプロパテイです。")]
        public bool EnabledControl {
            // Only the edit box is switched, so the caption keeps its normal colour. There is no
            // getter.
            set {
                this.TextData.Enabled = value;
            }
        }

        /// <summary>
        /// オーバーライト。
        /// 入力初期値を指定します
        /// </summary>
        [Category("Users"),
        DefaultValue(""),
        Description("オーバーライト。入力初期値を指定します")]
        public override string Text {
            get {
                return this.TextData.Text;
            }
            set {
                this.TextData.Text = value;
            }
        }
        /// <summary>
        /// オーバーライト。
        /// 文字色を指定します
        /// </summary>
        [Description("オーバーライト。文字色を指定します")]
        public override Color ForeColor {
            get {
                return this._foreColor;
            }
            set {
                // The chained assignment updates both the cached field and the edit box in one
                // step.
                this.TextData.ForeColor = this._foreColor = value;
            }
        }

        /// <summary>
        /// テキスト部分の文字位置合わせを行います(0:左 1:右 2:中央)
        /// </summary>
        [Category("Users"),
        DefaultValue(0),
        Description("テキスト部分の文字寄せを指定します。(0:Left 1:Right 2:Center)")
        ]
        public int TextHAlign {
            get {
                return this._textHAlign;
            }
            set {
                try {
                    this._textHAlign = value;
                    switch (value) {
                        case 0:
                            this.TextData.TextHAlign = AlignHorizontal.Left;
                            break;
                        case 1:
                            this.TextData.TextHAlign = AlignHorizontal.Right;
                            break;
                        case 2:
                            this.TextData.TextHAlign = AlignHorizontal.Center;
                            break;
                    }
                }
                catch (Exception ex) {
                    Bf.Errorlog(ex);
                }
            }
        }

        private bool _gradation = false;

        public ULabels() {
            InitializeComponent();
        }

        /// <summary>
        /// 0が通常モードで1がグラデーションモード1です
        /// </summary>
        /// <param name="gradation">グラデーションかの設定</param>
        public void Setup(bool gradation) {
            try {
                // Sets the colour used while the edit box is disabled; the Load handler separately
                // paints its normal background the same colour.
                this.TextData.DisabledBackColor = Global.DisableBackColor;
                this._gradation = gradation;
                // A transparent caption lets whatever the parent paints show behind the title
                // text.
                this.labelCaption.BackColor = Color.Transparent;
                this.labelCaption.ForeColor = Global.Input3DNormalColor;
            }
            catch (Exception ex) {
                Bf.Errorlog(ex);
            }
        }

        /// <summary>
        /// フォームに貼り付けたULabelsコントロールの初期化を行います
        /// 非常にシンプルに作っています
        /// 共通の初期化関数です
        /// </summary>
        public void Initialize() {
            try {
                // Clears only the value; the caption and colours stay as they were.
                this.TextData.Text = "";
            }
            catch (Exception ex) {
                Bf.Errorlog(ex);
            }
        }

        /// <summary>
        /// コードブックより名称と色条件を取得して名称を表示を行います。
        /// </summary>
        /// <param name="company"></param>
        /// <param name="key1"></param>
        /// <param name="key2"></param>
        public void DispName(Int16 company, Int16 key1, int key2) {
            try {

                // Get must run first because the next two lines read the result it leaves in the
                // shared SCodebook.F. If it throws, the old text and colour remain.
                SCodebook.Get(company, key1, key2);
                this.Text = SCodebook.F.Name;
                this.ForeColor = Bf.SetForeColor(SCodebook.F.Color);

            }
            catch (Exception ex) {
                Bf.Errorlog(ex);
            }
        }

        private System.ComponentModel.IContainer components = null;/// <summary>
        /// 使用されているリソースに後処理を実行します。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void ResizeControl() {
            try {

                // For example, with height 18, caption width 70 and control width 150, the caption
                // becomes 70x18 and the edit box is placed at x=70 with size 80x18.
                int heigh = this.Height;
                int x1 = this.labelCaption.Width;
                this.labelCaption.Height = heigh;
                this.TextData.Left = x1;
                this.TextData.Width = this.Width - x1;
                this.TextData.Height = heigh;
            }
            catch (Exception ex) {
                Bf.Errorlog(ex);
            }
        }

        /// <summary>
        /// Wired to Layout rather than Resize; it accepts LayoutEventArgs through its EventArgs
        /// parameter.
        /// </summary>
        private void ULabels_Resize(object sender, EventArgs e) {
            this.ResizeControl();
        }

        private void ULabels_Load(object sender, EventArgs e) {
            // The whole control is skipped when tabbing, and its value is always shown on the
            // disabled background, which marks it as display-only.
            this.TabStop = false;
            this.TextData.BackColor = Global.DisableBackColor;
        }

        /// <summary>
        /// WinForms draws the first child added in front, so the label stays on top if the two ever
        /// overlap.
        /// </summary>
        private void InitializeComponent() {
            this.TextData = new GrapeCity.Win.Input.Edit();
            this.labelCaption = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.TextData)).BeginInit();
            this.SuspendLayout();
            // 
            // TextData
            // 
            this.TextData.BackColor = System.Drawing.SystemColors.Control;
            this.TextData.Ellipsis = GrapeCity.Win.Input.EllipsisMode.Character;
            this.TextData.Location = new System.Drawing.Point(70, 0);
            this.TextData.Name = "TextData";
            this.TextData.ReadOnly = true;
            this.TextData.Size = new System.Drawing.Size(100, 18);
            this.TextData.TabIndex = 1;
            this.TextData.TabStop = false;
            this.TextData.TextHAlign = GrapeCity.Win.Input.AlignHorizontal.Left;
            this.TextData.TextVAlign = GrapeCity.Win.Input.AlignVertical.Center;
            // 
            // labelCaption
            // 
            this.labelCaption.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.labelCaption.Location = new System.Drawing.Point(0, 0);
            this.labelCaption.Name = "labelCaption";
            this.labelCaption.Size = new System.Drawing.Size(70, 18);
            this.labelCaption.TabIndex = 3;
            this.labelCaption.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ULabels
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelCaption);
            this.Controls.Add(this.TextData);
            this.Name = "ULabels";
            this.Size = new System.Drawing.Size(150, 18);
            this.Load += new System.EventHandler(this.ULabels_Load);
            this.Layout += new System.Windows.Forms.LayoutEventHandler(this.ULabels_Resize);   // 縮尺 (Scale) 中の Resize では子が縮尺前なので、レイアウト時に並べる
            ((System.ComponentModel.ISupportInitialize)(this.TextData)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
