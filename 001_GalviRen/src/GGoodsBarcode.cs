/*
 * Looks up a goods record from a scanned barcode and reports it to the host through the
 * InputResult event. When the barcode input reports a successful, complete entry, InputCompute
 * queries LGoods for the current company by matching FillerX2 to the scanned text. It shows the
 * goods code and name, raises InputResult with the record, then clears and refocuses the barcode
 * input. Failed input results are passed on unchanged, and the close button raises a result named
 * "End". Entering the control focuses the barcode input and hides the start button; leaving shows
 * the button again so a click can return focus.
 */
namespace GalviRen
{
    using GalviRen.Common;
    using GalviRen.Controls;
    using GalviRen.Data;
    using GalviRen.Interface;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    public class GGoodsBarcode : UserControl
    {
        private ULabel labelGidance;
        private Label labelGoodsx;
        private ULabel labelGoods;
        private UButton buttonClose;
        private UNumeric inputGoods;
        private UText inputBarcode;
        private UButton buttonStart;
        private System.ComponentModel.IContainer components = null;
        private Uc _uc = new Uc();

        [Category("Users"), Description("入力結果を通知します。")]
        public event InputResultEventHandler InputResult;

        public GGoodsBarcode()
        {
            this.InitializeComponent();
            // Sound, numeric setup and _uc initialization are skipped in the designer, where the
            // host environment is not running.
            if (!this.DesignMode)
            {
                this.inputBarcode.SetSound(false);
                this.inputGoods.Setup(true);
                this._uc.Initialize(this);
            }
        }

        /// <summary>
        /// Clears the barcode input and the goods name; any exception is shown as an error message
        /// over the parent form.
        /// </summary>
        public void Initialize()
        {
            try
            {
                this.inputBarcode.Initialize();
                this.labelGoods.Text = "";
            }
            catch (Exception exception)
            {
                UForm.MessageError(base.ParentForm, exception);
            }
        }

        private void InputCompute(object sender, InputResultEventArgs e)
        {
            try
            {
                if (e.Result)
                {
                    Control control = (Control) sender;
                    if (sender is UText)
                    {
                        UText text = (UText) sender;
                        string str2;
                        // Results from other text inputs and partial (not yet complete) barcode
                        // entries return without querying.
                        if (!(text.Name == "inputBarcode") || !e.Complete)
                        {
                            return;
                        }
                        string cmdText = "";
                        cmdText = "Select * From LGoods ";
                        cmdText = cmdText + " Where Company=" + Global.Company.ToString();
                        str2 = cmdText;
                        // Single quotes are doubled so the scanned text stays inside the SQL
                        // string literal, e.g. A'1 becomes 'A''1'; a null text is treated as
                        // empty.
                        cmdText = str2 + " And   FillerX2='" + (text.Text ?? "").Replace("'", "''") + "'";
                        BData data = new BData();
                        LGoods goods = new LGoods();
                        data.ExecuteReader(cmdText);
                        // Only the first matching row is used; with no match the display is left
                        // as it was and no event is raised.
                        if (data.Read())
                        {
                            goods.F = goods.DataToStruct(data);
                            this.inputGoods.Value = goods.F.Goods;
                            this.labelGoods.Text = goods.F.GoodsName;
                            // The clear-and-refocus for the next scan happens only when a handler
                            // is subscribed.
                            if (this.InputResult != null)
                            {
                                InputResultEventArgs args = new InputResultEventArgs(true, "", goods.F, base.Name, true);
                                this.OnInputResult(args);
                                this.inputBarcode.Initialize();
                                this.inputBarcode.Focus();
                            }
                        }
                    }
                }
                else if (this.InputResult != null)
                {
                    // A failed result is forwarded with all of its original fields copied.
                    InputResultEventArgs args2 = new InputResultEventArgs(e.Result, e.ResultMessage, e.Value, e.ControlName, e.Complete);
                    this.OnInputResult(args2);
                }
            }
            catch (Exception exception)
            {
                UForm.MessageError(base.ParentForm, exception);
            }
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            if (this.InputResult != null)
            {
                // "End" as the control name with a null value tells the host to close this
                // selection.
                InputResultEventArgs args = new InputResultEventArgs(true, "", null, "End", true);
                this.OnInputResult(args);
            }
        }

        private void GGoodsBarcode_Leave(object sender, EventArgs e)
        {
            this.buttonStart.Visible = true;
        }

        private void GGoodsBarcode_Enter(object sender, EventArgs e)
        {
            this.inputBarcode.Focus();
            this.buttonStart.Visible = false;
        }

        private void buttonStart_Click(object sender, EventArgs e)
        {
            this.inputBarcode.Focus();
        }

        private void InitializeComponent()
        {
            this.labelGoodsx = new System.Windows.Forms.Label();
            this.labelGoods = new GalviRen.Controls.ULabel();
            this.labelGidance = new GalviRen.Controls.ULabel();
            this.buttonClose = new GalviRen.Controls.UButton();
            this.inputGoods = new GalviRen.Controls.UNumeric();
            this.inputBarcode = new GalviRen.Controls.UText();
            this.buttonStart = new GalviRen.Controls.UButton();
            base.SuspendLayout();
            this.labelGoodsx.Font = new System.Drawing.Font("MS UI Gothic", 9F, ((System.Drawing.FontStyle)(System.Drawing.FontStyle.Regular)), ((System.Drawing.GraphicsUnit)(System.Drawing.GraphicsUnit.Point)), ((byte)(128)));
            this.labelGoodsx.Location = new System.Drawing.Point(4, 148);
            this.labelGoodsx.Name = "labelGoodsx";
            this.labelGoodsx.Size = new System.Drawing.Size(72, 24);
            this.labelGoodsx.TabIndex = 3;
            this.labelGoodsx.Tag = "*";
            this.labelGoodsx.Text = "商品";
            this.labelGoodsx.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelGoods.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.labelGoods.BackColor = System.Drawing.Color.White;
            this.labelGoods.BorderColor = System.Drawing.Color.SteelBlue;
            this.labelGoods.Font = new System.Drawing.Font("MS UI Gothic", 9F, ((System.Drawing.FontStyle)(System.Drawing.FontStyle.Regular)), ((System.Drawing.GraphicsUnit)(System.Drawing.GraphicsUnit.Point)), ((byte)(128)));
            this.labelGoods.ForeColor = System.Drawing.Color.RoyalBlue;
            this.labelGoods.LabelStyle = GalviRen.Controls.ULabel.LabelStyles.Panel;
            this.labelGoods.Location = new System.Drawing.Point(84, 148);
            this.labelGoods.Name = "labelGoods";
            this.labelGoods.Size = new System.Drawing.Size(484, 24);
            this.labelGoods.TabIndex = 4;
            this.labelGoods.Text = "商品名";
            this.labelGoods.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelGidance.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.labelGidance.BackColor = System.Drawing.Color.White;
            this.labelGidance.BorderColor = System.Drawing.Color.OrangeRed;
            this.labelGidance.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, ((System.Drawing.FontStyle)(System.Drawing.FontStyle.Regular | System.Drawing.FontStyle.Bold)), ((System.Drawing.GraphicsUnit)(System.Drawing.GraphicsUnit.Point)), ((byte)(128)));
            this.labelGidance.ForeColor = System.Drawing.Color.OrangeRed;
            this.labelGidance.LabelStyle = GalviRen.Controls.ULabel.LabelStyles.Panel;
            this.labelGidance.Location = new System.Drawing.Point(4, 4);
            this.labelGidance.Name = "labelGidance";
            this.labelGidance.Size = new System.Drawing.Size(460, 36);
            this.labelGidance.TabIndex = 0;
            this.labelGidance.Text = "バーコードリーダーで注文商品の読み取りを行って下さい。";
            this.labelGidance.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonClose.AutoChange = true;
            this.buttonClose.ButtonColor = GalviRen.Controls.UButton.ButtonType.Cancel;
            this.buttonClose.ForeColor = System.Drawing.Color.Green;
            this.buttonClose.Gaidance = "この選択リストの表示を終了します。";
            this.buttonClose.Location = new System.Drawing.Point(470, 4);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(100, 36);
            this.buttonClose.TabIndex = 5;
            this.buttonClose.Text = "商品メニュー";
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            this.inputGoods.BackColor = System.Drawing.Color.Transparent;
            this.inputGoods.Caption = "商品コード";
            this.inputGoods.CaptionWidth = 80;
            this.inputGoods.DisplayOnly = true;
            this.inputGoods.Format = "#####";
            this.inputGoods.Gaidance = "読み込んだバーコードの商品コードです。";
            this.inputGoods.InputType = GalviRen.Controls.UNumeric.Type.Numeral;
            this.inputGoods.Location = new System.Drawing.Point(4, 112);
            this.inputGoods.Name = "inputGoods";
            this.inputGoods.Size = new System.Drawing.Size(128, 24);
            this.inputGoods.TabIndex = 2;
            this.inputGoods.TabStop = false;
            this.inputGoods.Value = 0M;
            this.inputBarcode.AliasName = "バーコード";
            this.inputBarcode.BackColor = System.Drawing.Color.Transparent;
            this.inputBarcode.Caption = "バーコード";
            this.inputBarcode.CaptionWidth = 80;
            this.inputBarcode.InputType = GalviRen.Controls.UText.Type.Default;
            this.inputBarcode.Location = new System.Drawing.Point(4, 60);
            this.inputBarcode.Name = "inputBarcode";
            this.inputBarcode.Size = new System.Drawing.Size(168, 24);
            this.inputBarcode.TabIndex = 1;
            this.inputBarcode.TextLength = 20;
            this.inputBarcode.InputResult += new GalviRen.Controls.UText.InputResultEventHandler(this.InputCompute);
            this.buttonStart.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonStart.AutoChange = true;
            this.buttonStart.ButtonColor = GalviRen.Controls.UButton.ButtonType.Cancel;
            this.buttonStart.ForeColor = System.Drawing.Color.Green;
            this.buttonStart.Gaidance = "この選択リストの表示を終了します。";
            this.buttonStart.Location = new System.Drawing.Point(188, 48);
            this.buttonStart.Name = "buttonStart";
            this.buttonStart.Size = new System.Drawing.Size(200, 44);
            this.buttonStart.TabIndex = 6;
            this.buttonStart.Text = "バーコード読み取り開始";
            this.buttonStart.Visible = false;
            this.buttonStart.Click += new System.EventHandler(this.buttonStart_Click);
            base.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            base.Controls.Add(this.buttonStart);
            base.Controls.Add(this.inputBarcode);
            base.Controls.Add(this.inputGoods);
            base.Controls.Add(this.buttonClose);
            base.Controls.Add(this.labelGoods);
            base.Controls.Add(this.labelGoodsx);
            base.Controls.Add(this.labelGidance);
            base.Name = "GGoodsBarcode";
            base.Size = new System.Drawing.Size(570, 418);
            base.Leave += new System.EventHandler(this.GGoodsBarcode_Leave);
            base.Enter += new System.EventHandler(this.GGoodsBarcode_Enter);
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Virtual, so derived controls can intercept results; it checks for subscribers before
        /// invoking.
        /// </summary>
        protected virtual void OnInputResult(InputResultEventArgs e)
        {
            if (this.InputResult != null)
            {
                this.InputResult(this, e);
            }
        }

        public void SetFocus()
        {
            try
            {
                this.inputBarcode.Focus();
            }
            catch (Exception exception)
            {
                // Unlike Initialize, focus failures are only logged, not shown to the user.
                Bf.Errorlog(exception);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        public delegate void InputResultEventHandler(object sender, InputResultEventArgs e);
    }
}
