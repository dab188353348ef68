namespace GalviRen
{
    partial class GCS100
    {
        /// <summary> 
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナで生成されたコード

        private void InitializeComponent()
        {
            this.radioPersonal = new GalviRen.Controls.URadioButton();
            this.radioCompany = new GalviRen.Controls.URadioButton();
            this.labelPersonal = new System.Windows.Forms.Label();
            this.labelCompany = new System.Windows.Forms.Label();
            this.labelCommon = new System.Windows.Forms.Label();
            this.labelMemox = new System.Windows.Forms.Label();
            this.inputMemo = new GalviRen.Controls.UMemo();
            this.inputFax = new GalviRen.Controls.UTel();
            this.inputCTel = new GalviRen.Controls.UTel();
            this.inputCAddress2 = new GalviRen.Controls.UText();
            this.inputCAddress1 = new GalviRen.Controls.UText();
            this.inputCDisplay = new GalviRen.Controls.UCombo();
            this.inputCType = new GalviRen.Controls.UCombo();
            this.inputCNamex = new GalviRen.Controls.UText();
            this.inputCName = new GalviRen.Controls.UText();
            this.labelAge = new GalviRen.Controls.ULabel();
            this.inputBirthday = new GalviRen.Controls.UDate();
            this.inputSex = new GalviRen.Controls.UCombo();
            this.inputJZip = new GalviRen.Controls.UZip();
            this.inputPNamex = new GalviRen.Controls.UText();
            this.inputEMail = new GalviRen.Controls.UText();
            this.inputPTel = new GalviRen.Controls.UTel();
            this.inputJTel = new GalviRen.Controls.UTel();
            this.inputJAddress2 = new GalviRen.Controls.UText();
            this.inputJAddress1 = new GalviRen.Controls.UText();
            this.inputPName = new GalviRen.Controls.UText();
            this.inputCZip = new GalviRen.Controls.UZip();
            this.inputRenraku = new GalviRen.Controls.UCombo();
            this.inputEMailSend = new GalviRen.Controls.UCombo();
            this.inputRank = new GalviRen.Controls.UCombo();
            this.SuspendLayout();
            // 
            // radioPersonal
            // 
            this.radioPersonal.Gaidance = "お客様が個人の場合にチェックします。";
            this.radioPersonal.Location = new System.Drawing.Point(0, 0);
            this.radioPersonal.Name = "radioPersonal";
            this.radioPersonal.Size = new System.Drawing.Size(76, 16);
            this.radioPersonal.TabIndex = 0;
            this.radioPersonal.TabStop = true;
            this.radioPersonal.Text = "個人";
            this.radioPersonal.UseVisualStyleBackColor = true;
            this.radioPersonal.CheckedChanged += new System.EventHandler(this.CheckedChanged);
            // 
            // radioCompany
            // 
            this.radioCompany.Gaidance = "お客様が法人の場合にチェックします。";
            this.radioCompany.Location = new System.Drawing.Point(80, 0);
            this.radioCompany.Name = "radioCompany";
            this.radioCompany.Size = new System.Drawing.Size(76, 16);
            this.radioCompany.TabIndex = 1;
            this.radioCompany.TabStop = true;
            this.radioCompany.Text = "法人";
            this.radioCompany.UseVisualStyleBackColor = true;
            this.radioCompany.CheckedChanged += new System.EventHandler(this.CheckedChanged);
            // 
            // labelPersonal
            // 
            this.labelPersonal.BackColor = System.Drawing.Color.SlateBlue;
            this.labelPersonal.ForeColor = System.Drawing.Color.White;
            this.labelPersonal.Location = new System.Drawing.Point(0, 24);
            this.labelPersonal.Name = "labelPersonal";
            this.labelPersonal.Size = new System.Drawing.Size(22, 188);
            this.labelPersonal.TabIndex = 2;
            this.labelPersonal.Tag = "&";
            this.labelPersonal.Text = "個　　　人";
            this.labelPersonal.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelCompany
            // 
            this.labelCompany.BackColor = System.Drawing.Color.SlateBlue;
            this.labelCompany.ForeColor = System.Drawing.Color.White;
            this.labelCompany.Location = new System.Drawing.Point(0, 216);
            this.labelCompany.Name = "labelCompany";
            this.labelCompany.Size = new System.Drawing.Size(22, 164);
            this.labelCompany.TabIndex = 13;
            this.labelCompany.Tag = "&";
            this.labelCompany.Text = "会　　　社";
            this.labelCompany.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelCommon
            // 
            this.labelCommon.BackColor = System.Drawing.Color.SlateBlue;
            this.labelCommon.ForeColor = System.Drawing.Color.White;
            this.labelCommon.Location = new System.Drawing.Point(0, 384);
            this.labelCommon.Name = "labelCommon";
            this.labelCommon.Size = new System.Drawing.Size(22, 168);
            this.labelCommon.TabIndex = 22;
            this.labelCommon.Tag = "&";
            this.labelCommon.Text = "共　　　通";
            this.labelCommon.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelMemox
            // 
            this.labelMemox.Location = new System.Drawing.Point(28, 508);
            this.labelMemox.Name = "labelMemox";
            this.labelMemox.Size = new System.Drawing.Size(48, 16);
            this.labelMemox.TabIndex = 28;
            this.labelMemox.Tag = "*";
            this.labelMemox.Text = "顧客メモ";
            // 
            // inputMemo
            // 
            this.inputMemo.AutoScroll = true;
            this.inputMemo.ColorHidden = true;
            this.inputMemo.DisplayOnly = true;
            this.inputMemo.Gaidance = "Shiftキーを押しながらEnterキーを押すと改行できます。";
            this.inputMemo.Location = new System.Drawing.Point(108, 504);
            this.inputMemo.MemoColor = null;
            this.inputMemo.Name = "inputMemo";
            this.inputMemo.Size = new System.Drawing.Size(308, 44);
            this.inputMemo.TabIndex = 29;
            this.inputMemo.TabStop = false;
            this.inputMemo.InputResult += new GalviRen.Controls.UMemo.InputResultEventHandler(this.InputComplete);
            // 
            // inputFax
            // 
            this.inputFax.AliasName = "Fax";
            this.inputFax.Caption = "Fax";
            this.inputFax.CaptionWidth = 80;
            this.inputFax.DisplayOnly = true;
            this.inputFax.Location = new System.Drawing.Point(28, 432);
            this.inputFax.Name = "inputFax";
            this.inputFax.Size = new System.Drawing.Size(228, 20);
            this.inputFax.TabIndex = 25;
            this.inputFax.TabStop = false;
            this.inputFax.InputResult += new GalviRen.Controls.UTel.InputResultEventHandler(this.InputComplete);
            // 
            // inputCTel
            // 
            this.inputCTel.AliasName = "代表電話";
            this.inputCTel.Caption = "代表電話";
            this.inputCTel.CaptionWidth = 80;
            this.inputCTel.DisplayOnly = true;
            this.inputCTel.Location = new System.Drawing.Point(28, 360);
            this.inputCTel.Name = "inputCTel";
            this.inputCTel.Size = new System.Drawing.Size(228, 20);
            this.inputCTel.TabIndex = 21;
            this.inputCTel.TabStop = false;
            this.inputCTel.InputResult += new GalviRen.Controls.UTel.InputResultEventHandler(this.InputComplete);
            // 
            // inputCAddress2
            // 
            this.inputCAddress2.AliasName = "住所";
            this.inputCAddress2.CaptionWidth = 80;
            this.inputCAddress2.DisplayOnly = true;
            this.inputCAddress2.InputType = GalviRen.Controls.UText.Type._String剰余;
            this.inputCAddress2.Location = new System.Drawing.Point(28, 336);
            this.inputCAddress2.Name = "inputCAddress2";
            this.inputCAddress2.Size = new System.Drawing.Size(388, 20);
            this.inputCAddress2.TabIndex = 20;
            this.inputCAddress2.TabStop = false;
            this.inputCAddress2.TextLength = 100;
            this.inputCAddress2.InputResult += new GalviRen.Controls.UText.InputResultEventHandler(this.InputComplete);
            // 
            // inputCAddress1
            // 
            this.inputCAddress1.AliasName = "住所";
            this.inputCAddress1.Caption = "住所";
            this.inputCAddress1.CaptionWidth = 80;
            this.inputCAddress1.DisplayOnly = true;
            this.inputCAddress1.InputType = GalviRen.Controls.UText.Type._String剰余;
            this.inputCAddress1.Location = new System.Drawing.Point(28, 312);
            this.inputCAddress1.Name = "inputCAddress1";
            this.inputCAddress1.Size = new System.Drawing.Size(388, 20);
            this.inputCAddress1.TabIndex = 19;
            this.inputCAddress1.TabStop = false;
            this.inputCAddress1.TextLength = 100;
            this.inputCAddress1.InputResult += new GalviRen.Controls.UText.InputResultEventHandler(this.InputComplete);
            // 
            // inputCDisplay
            // 
            this.inputCDisplay.Caption = "表記";
            this.inputCDisplay.CaptionWidth = 50;
            this.inputCDisplay.Code32 = 0;
            this.inputCDisplay.CodeKey = ((short)(235));
            this.inputCDisplay.DisplayCode = false;
            this.inputCDisplay.DisplayOnly = true;
            this.inputCDisplay.Gaidance = "書類発行時は会社名と法人格，表記を組み合わせて印刷されます。";
            this.inputCDisplay.InputType = GalviRen.Controls.UCombo.Type._マスタ検索;
            this.inputCDisplay.Location = new System.Drawing.Point(264, 264);
            this.inputCDisplay.Name = "inputCDisplay";
            this.inputCDisplay.SelectedIndex = -1;
            this.inputCDisplay.Size = new System.Drawing.Size(100, 20);
            this.inputCDisplay.TabIndex = 17;
            this.inputCDisplay.TabStop = false;
            this.inputCDisplay.InputResult += new GalviRen.Controls.UCombo.InputResultEventHandler(this.InputComplete);
            // 
            // inputCType
            // 
            this.inputCType.Caption = "法人格";
            this.inputCType.CaptionWidth = 80;
            this.inputCType.Code32 = 0;
            this.inputCType.CodeKey = ((short)(233));
            this.inputCType.DisplayCode = false;
            this.inputCType.DisplayOnly = true;
            this.inputCType.Gaidance = "書類発行時は会社名と法人格，表記を組み合わせて印刷されます。";
            this.inputCType.InputType = GalviRen.Controls.UCombo.Type._マスタ検索;
            this.inputCType.Location = new System.Drawing.Point(28, 264);
            this.inputCType.Name = "inputCType";
            this.inputCType.SelectedIndex = -1;
            this.inputCType.Size = new System.Drawing.Size(228, 20);
            this.inputCType.TabIndex = 16;
            this.inputCType.TabStop = false;
            this.inputCType.InputResult += new GalviRen.Controls.UCombo.InputResultEventHandler(this.InputComplete);
            // 
            // inputCNamex
            // 
            this.inputCNamex.AliasName = "会社名(カナ)";
            this.inputCNamex.Caption = "　　( カナ )";
            this.inputCNamex.CaptionWidth = 80;
            this.inputCNamex.DisplayOnly = true;
            this.inputCNamex.InputType = GalviRen.Controls.UText.Type._Kana90カナ;
            this.inputCNamex.Location = new System.Drawing.Point(28, 240);
            this.inputCNamex.Name = "inputCNamex";
            this.inputCNamex.Size = new System.Drawing.Size(336, 20);
            this.inputCNamex.TabIndex = 15;
            this.inputCNamex.TabStop = false;
            this.inputCNamex.TextLength = 100;
            this.inputCNamex.InputResult += new GalviRen.Controls.UText.InputResultEventHandler(this.InputComplete);
            // 
            // inputCName
            // 
            this.inputCName.AliasName = "会社名";
            this.inputCName.Caption = "会社名";
            this.inputCName.CaptionWidth = 80;
            this.inputCName.DisplayOnly = true;
            this.inputCName.Furigana = true;
            this.inputCName.Gaidance = "会社屋号は「法人格」「表記」の入力フィールドで行います。例：「あいうえお株式会" +
                "社」⇒「あいうえお」と入力します。";
            this.inputCName.InputType = GalviRen.Controls.UText.Type._String剰余;
            this.inputCName.Location = new System.Drawing.Point(28, 216);
            this.inputCName.Name = "inputCName";
            this.inputCName.Size = new System.Drawing.Size(336, 20);
            this.inputCName.TabIndex = 14;
            this.inputCName.TabStop = false;
            this.inputCName.TextLength = 100;
            this.inputCName.InputFurigana += new GalviRen.Controls.UText.CsInputFuriganaEventHandler(this.InputFurigana);
            this.inputCName.InputResult += new GalviRen.Controls.UText.InputResultEventHandler(this.InputComplete);
            // 
            // labelAge
            // 
            this.labelAge.Location = new System.Drawing.Point(252, 72);
            this.labelAge.Name = "labelAge";
            this.labelAge.Size = new System.Drawing.Size(44, 20);
            this.labelAge.TabIndex = 6;
            this.labelAge.TabStop = false;
            // 
            // inputBirthday
            // 
            this.inputBirthday.Caption = "生年月日";
            this.inputBirthday.CaptionWidth = 80;
            this.inputBirthday.DisplayOnly = true;
            this.inputBirthday.ErrorAfterDate = true;
            this.inputBirthday.InputType = GalviRen.Controls.UDate.Type._情報;
            this.inputBirthday.Location = new System.Drawing.Point(28, 72);
            this.inputBirthday.Name = "inputBirthday";
            this.inputBirthday.Size = new System.Drawing.Size(220, 20);
            this.inputBirthday.TabIndex = 5;
            this.inputBirthday.TabStop = false;
            this.inputBirthday.InputResult += new GalviRen.Controls.UDate.InputResultEventHandler(this.InputComplete);
            // 
            // inputSex
            // 
            this.inputSex.Caption = "性別";
            this.inputSex.CaptionWidth = 50;
            this.inputSex.Code32 = 0;
            this.inputSex.CodeKey = ((short)(201));
            this.inputSex.DisplayCode = false;
            this.inputSex.DisplayOnly = true;
            this.inputSex.InputType = GalviRen.Controls.UCombo.Type._マスタ検索;
            this.inputSex.Location = new System.Drawing.Point(316, 72);
            this.inputSex.Name = "inputSex";
            this.inputSex.SelectedIndex = -1;
            this.inputSex.Size = new System.Drawing.Size(100, 20);
            this.inputSex.TabIndex = 7;
            this.inputSex.TabStop = false;
            this.inputSex.InputResult += new GalviRen.Controls.UCombo.InputResultEventHandler(this.InputComplete);
            // 
            // inputJZip
            // 
            this.inputJZip.Address = "";
            this.inputJZip.Address1 = "";
            this.inputJZip.Address2 = "";
            this.inputJZip.Address3 = "";
            this.inputJZip.Addressx = "";
            this.inputJZip.Addressx1 = "";
            this.inputJZip.Addressx2 = "";
            this.inputJZip.Addressx3 = "";
            this.inputJZip.Caption = "〒";
            this.inputJZip.CaptionWidth = 80;
            this.inputJZip.DisplayOnly = true;
            this.inputJZip.HelpButton = true;
            this.inputJZip.Location = new System.Drawing.Point(28, 96);
            this.inputJZip.Name = "inputJZip";
            this.inputJZip.Size = new System.Drawing.Size(188, 20);
            this.inputJZip.TabIndex = 8;
            this.inputJZip.TabStop = false;
            this.inputJZip.SelectedAddress += new GalviRen.Controls.UZip.SelectedAddressEventHandler(this.SelectedAddress);
            this.inputJZip.InputResult += new GalviRen.Controls.UZip.InputResultEventHandler(this.InputComplete);
            // 
            // inputPNamex
            // 
            this.inputPNamex.AliasName = "氏名(カナ)";
            this.inputPNamex.Caption = "　　( カナ )";
            this.inputPNamex.CaptionWidth = 80;
            this.inputPNamex.DisplayOnly = true;
            this.inputPNamex.InputType = GalviRen.Controls.UText.Type._Kana90カナ;
            this.inputPNamex.Location = new System.Drawing.Point(28, 48);
            this.inputPNamex.Name = "inputPNamex";
            this.inputPNamex.Size = new System.Drawing.Size(268, 20);
            this.inputPNamex.TabIndex = 4;
            this.inputPNamex.TabStop = false;
            this.inputPNamex.TextLength = 25;
            this.inputPNamex.InputResult += new GalviRen.Controls.UText.InputResultEventHandler(this.InputComplete);
            // 
            // inputEMail
            // 
            this.inputEMail.AliasName = "e-mail";
            this.inputEMail.Caption = "e-mail";
            this.inputEMail.CaptionWidth = 80;
            this.inputEMail.DisplayOnly = true;
            this.inputEMail.InputType = GalviRen.Controls.UText.Type._Mail;
            this.inputEMail.Location = new System.Drawing.Point(28, 384);
            this.inputEMail.Name = "inputEMail";
            this.inputEMail.Size = new System.Drawing.Size(388, 20);
            this.inputEMail.TabIndex = 23;
            this.inputEMail.TabStop = false;
            this.inputEMail.TextLength = 100;
            this.inputEMail.InputResult += new GalviRen.Controls.UText.InputResultEventHandler(this.InputComplete);
            // 
            // inputPTel
            // 
            this.inputPTel.AliasName = "携帯電話";
            this.inputPTel.Caption = "携帯電話";
            this.inputPTel.CaptionWidth = 80;
            this.inputPTel.DisplayOnly = true;
            this.inputPTel.Location = new System.Drawing.Point(28, 192);
            this.inputPTel.Name = "inputPTel";
            this.inputPTel.Size = new System.Drawing.Size(228, 20);
            this.inputPTel.TabIndex = 12;
            this.inputPTel.TabStop = false;
            this.inputPTel.InputResult += new GalviRen.Controls.UTel.InputResultEventHandler(this.InputComplete);
            // 
            // inputJTel
            // 
            this.inputJTel.AliasName = "電話番号";
            this.inputJTel.Caption = "電話番号";
            this.inputJTel.CaptionWidth = 80;
            this.inputJTel.DisplayOnly = true;
            this.inputJTel.Location = new System.Drawing.Point(28, 168);
            this.inputJTel.Name = "inputJTel";
            this.inputJTel.Size = new System.Drawing.Size(228, 20);
            this.inputJTel.TabIndex = 11;
            this.inputJTel.TabStop = false;
            this.inputJTel.InputResult += new GalviRen.Controls.UTel.InputResultEventHandler(this.InputComplete);
            // 
            // inputJAddress2
            // 
            this.inputJAddress2.AliasName = "住所";
            this.inputJAddress2.CaptionWidth = 80;
            this.inputJAddress2.DisplayOnly = true;
            this.inputJAddress2.InputType = GalviRen.Controls.UText.Type._String剰余;
            this.inputJAddress2.Location = new System.Drawing.Point(28, 144);
            this.inputJAddress2.Name = "inputJAddress2";
            this.inputJAddress2.Size = new System.Drawing.Size(388, 20);
            this.inputJAddress2.TabIndex = 10;
            this.inputJAddress2.TabStop = false;
            this.inputJAddress2.TextLength = 100;
            this.inputJAddress2.InputResult += new GalviRen.Controls.UText.InputResultEventHandler(this.InputComplete);
            // 
            // inputJAddress1
            // 
            this.inputJAddress1.AliasName = "住所";
            this.inputJAddress1.Caption = "住所";
            this.inputJAddress1.CaptionWidth = 80;
            this.inputJAddress1.DisplayOnly = true;
            this.inputJAddress1.InputType = GalviRen.Controls.UText.Type._String剰余;
            this.inputJAddress1.Location = new System.Drawing.Point(28, 120);
            this.inputJAddress1.Name = "inputJAddress1";
            this.inputJAddress1.Size = new System.Drawing.Size(388, 20);
            this.inputJAddress1.TabIndex = 9;
            this.inputJAddress1.TabStop = false;
            this.inputJAddress1.TextLength = 100;
            this.inputJAddress1.InputResult += new GalviRen.Controls.UText.InputResultEventHandler(this.InputComplete);
            // 
            // inputPName
            // 
            this.inputPName.AliasName = "氏名";
            this.inputPName.Caption = "氏名";
            this.inputPName.CaptionWidth = 80;
            this.inputPName.DisplayOnly = true;
            this.inputPName.Furigana = true;
            this.inputPName.InputType = GalviRen.Controls.UText.Type._String剰余;
            this.inputPName.Location = new System.Drawing.Point(28, 24);
            this.inputPName.Name = "inputPName";
            this.inputPName.Size = new System.Drawing.Size(268, 20);
            this.inputPName.TabIndex = 3;
            this.inputPName.TabStop = false;
            this.inputPName.TextLength = 25;
            this.inputPName.InputFurigana += new GalviRen.Controls.UText.CsInputFuriganaEventHandler(this.InputFurigana);
            this.inputPName.InputResult += new GalviRen.Controls.UText.InputResultEventHandler(this.InputComplete);
            // 
            // inputCZip
            // 
            this.inputCZip.Address = "";
            this.inputCZip.Address1 = "";
            this.inputCZip.Address2 = "";
            this.inputCZip.Address3 = "";
            this.inputCZip.Addressx = "";
            this.inputCZip.Addressx1 = "";
            this.inputCZip.Addressx2 = "";
            this.inputCZip.Addressx3 = "";
            this.inputCZip.Caption = "〒";
            this.inputCZip.CaptionWidth = 80;
            this.inputCZip.DisplayOnly = true;
            this.inputCZip.HelpButton = true;
            this.inputCZip.Location = new System.Drawing.Point(28, 288);
            this.inputCZip.Name = "inputCZip";
            this.inputCZip.Size = new System.Drawing.Size(188, 20);
            this.inputCZip.TabIndex = 18;
            this.inputCZip.TabStop = false;
            this.inputCZip.SelectedAddress += new GalviRen.Controls.UZip.SelectedAddressEventHandler(this.SelectedAddress);
            this.inputCZip.InputResult += new GalviRen.Controls.UZip.InputResultEventHandler(this.InputComplete);
            // 
            // inputRenraku
            // 
            this.inputRenraku.Caption = "連絡先";
            this.inputRenraku.CaptionWidth = 80;
            this.inputRenraku.Code32 = 0;
            this.inputRenraku.CodeKey = ((short)(230));
            this.inputRenraku.DisplayCode = false;
            this.inputRenraku.DisplayOnly = true;
            this.inputRenraku.InputType = GalviRen.Controls.UCombo.Type._マスタ検索;
            this.inputRenraku.Location = new System.Drawing.Point(28, 456);
            this.inputRenraku.Name = "inputRenraku";
            this.inputRenraku.SelectedIndex = -1;
            this.inputRenraku.Size = new System.Drawing.Size(172, 20);
            this.inputRenraku.TabIndex = 26;
            this.inputRenraku.TabStop = false;
            this.inputRenraku.InputResult += new GalviRen.Controls.UCombo.InputResultEventHandler(this.InputComplete);
            // 
            // inputEMailSend
            // 
            this.inputEMailSend.Caption = "e-mail送信";
            this.inputEMailSend.CaptionWidth = 80;
            this.inputEMailSend.Code32 = 0;
            this.inputEMailSend.CodeKey = ((short)(232));
            this.inputEMailSend.DisplayCode = false;
            this.inputEMailSend.DisplayOnly = true;
            this.inputEMailSend.InputType = GalviRen.Controls.UCombo.Type._マスタ検索;
            this.inputEMailSend.Location = new System.Drawing.Point(28, 408);
            this.inputEMailSend.Name = "inputEMailSend";
            this.inputEMailSend.SelectedIndex = -1;
            this.inputEMailSend.Size = new System.Drawing.Size(172, 20);
            this.inputEMailSend.TabIndex = 24;
            this.inputEMailSend.TabStop = false;
            this.inputEMailSend.InputResult += new GalviRen.Controls.UCombo.InputResultEventHandler(this.InputComplete);
            // 
            // inputRank
            // 
            this.inputRank.Caption = "顧客ランク";
            this.inputRank.CaptionWidth = 80;
            this.inputRank.Code32 = 0;
            this.inputRank.CodeKey = ((short)(203));
            this.inputRank.DisplayCode = false;
            this.inputRank.DisplayOnly = true;
            this.inputRank.InputType = GalviRen.Controls.UCombo.Type._マスタ検索;
            this.inputRank.Location = new System.Drawing.Point(28, 480);
            this.inputRank.Name = "inputRank";
            this.inputRank.SelectedIndex = -1;
            this.inputRank.Size = new System.Drawing.Size(172, 20);
            this.inputRank.TabIndex = 27;
            this.inputRank.TabStop = false;
            this.inputRank.InputResult += new GalviRen.Controls.UCombo.InputResultEventHandler(this.InputComplete);
            // 
            // GCS100
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.inputRank);
            this.Controls.Add(this.inputEMailSend);
            this.Controls.Add(this.inputRenraku);
            this.Controls.Add(this.inputCZip);
            this.Controls.Add(this.inputMemo);
            this.Controls.Add(this.labelMemox);
            this.Controls.Add(this.labelCommon);
            this.Controls.Add(this.inputFax);
            this.Controls.Add(this.inputCTel);
            this.Controls.Add(this.inputCAddress2);
            this.Controls.Add(this.inputCAddress1);
            this.Controls.Add(this.inputCDisplay);
            this.Controls.Add(this.inputCType);
            this.Controls.Add(this.inputCNamex);
            this.Controls.Add(this.inputCName);
            this.Controls.Add(this.labelAge);
            this.Controls.Add(this.inputBirthday);
            this.Controls.Add(this.inputSex);
            this.Controls.Add(this.inputJZip);
            this.Controls.Add(this.inputPNamex);
            this.Controls.Add(this.labelCompany);
            this.Controls.Add(this.labelPersonal);
            this.Controls.Add(this.radioCompany);
            this.Controls.Add(this.radioPersonal);
            this.Controls.Add(this.inputEMail);
            this.Controls.Add(this.inputPTel);
            this.Controls.Add(this.inputJTel);
            this.Controls.Add(this.inputJAddress2);
            this.Controls.Add(this.inputJAddress1);
            this.Controls.Add(this.inputPName);
            this.Name = "GCS100";
            this.Size = new System.Drawing.Size(418, 552);
            this.ResumeLayout(false);

        }

        #endregion

        private GalviRen.Controls.UText inputEMail;
        private GalviRen.Controls.UTel inputPTel;
        private GalviRen.Controls.UTel inputJTel;
        private GalviRen.Controls.UText inputJAddress2;
        private GalviRen.Controls.UText inputJAddress1;
        private GalviRen.Controls.UText inputPName;
        private GalviRen.Controls.URadioButton radioPersonal;
        private GalviRen.Controls.URadioButton radioCompany;
        private System.Windows.Forms.Label labelPersonal;
        private System.Windows.Forms.Label labelCompany;
        private GalviRen.Controls.UText inputPNamex;
        private GalviRen.Controls.UZip inputJZip;
        private GalviRen.Controls.UCombo inputSex;
        private GalviRen.Controls.UDate inputBirthday;
        private GalviRen.Controls.ULabel labelAge;
        private GalviRen.Controls.UText inputCName;
        private GalviRen.Controls.UText inputCNamex;
        private GalviRen.Controls.UCombo inputCType;
        private GalviRen.Controls.UCombo inputCDisplay;
        private GalviRen.Controls.UText inputCAddress2;
        private GalviRen.Controls.UText inputCAddress1;
        private GalviRen.Controls.UTel inputCTel;
        private GalviRen.Controls.UTel inputFax;
        private System.Windows.Forms.Label labelCommon;
        private GalviRen.Controls.UMemo inputMemo;
        private System.Windows.Forms.Label labelMemox;
        private GalviRen.Controls.UZip inputCZip;
        private GalviRen.Controls.UCombo inputRenraku;
        private GalviRen.Controls.UCombo inputEMailSend;
        private GalviRen.Controls.UCombo inputRank;
    }
}
