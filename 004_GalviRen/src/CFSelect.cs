/*
 * A modal dialog that lets the user pick a filter condition (everything, a from/to code range, or
 * up to six individual codes) with an optional "all except these" flag, and returns it in a
 * USelect.DataStruct. Start stores the caller's struct, sets the title and radio button from it,
 * sets the type and key on every code input in both panels, fills the inputs and shows the dialog.
 * The radio handlers decide which panel is editable, and InputComplete enables the confirm button
 * only when the form-wide check passes. buttonUpdate_Click builds and validates a new struct,
 * sorts its codes and closes with OK, after which Start copies it back to the ref argument.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using GalviRen.Common;
using GalviRen.Controls;

namespace GalviRen
{
	/// <summary>
	/// CFSelect の概要の説明です。
	/// </summary>
	public class CFSelect : System.Windows.Forms.Form
	{
		/// <summary>
		/// Picks the caption in SetData and is cast to UCode.Type for every code input in
		/// SetControl, so its values must be valid for that enum.
		/// </summary>
		private short _type = 0;
		/// <summary>
		/// Passed as CodeKey to every code input, and used for the caption lookup when _type is 0.
		/// </summary>
		private short _codeKey1 = 0;
		private string _caption = "";

		/// <summary>
		/// Read by Start and by the range/select radio handlers to decide whether the invert
		/// checkbox is shown, so it must be set before Start.
		/// </summary>
		private bool _notSelectVisible = true;
		
		private System.Windows.Forms.RadioButton radioButtonAll;
		private System.Windows.Forms.RadioButton radioButtonRange;
		private System.Windows.Forms.RadioButton radioButtonSelect;
		private System.Windows.Forms.Panel panelRange;
		private System.Windows.Forms.Panel panelSelect;
		private GalviRen.Controls.UStatus uStatus;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckBox checkBoxNotSelect;
		private GalviRen.Controls.UButton buttonUpdate;
		private GalviRen.Controls.UButton buttonEnd;
		private GalviRen.Controls.UCode inputFrom;
		private GalviRen.Controls.UCode inputTo;
		private GalviRen.Controls.UCode inputSelect1;
		private GalviRen.Controls.UCode inputSelect2;
		private GalviRen.Controls.UCode inputSelect3;
		private GalviRen.Controls.UCode inputSelect4;
		private GalviRen.Controls.UCode inputSelect5;
		private GalviRen.Controls.UCode inputSelect6;

        /// <summary>
        /// Working copy of the condition; buttonUpdate_Click replaces it on success, and Start
        /// hands it back to the caller only when the dialog ends with OK.
        /// </summary>
        private USelect.DataStruct _data;

		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Used to set the panels read-only (DisplayOnlys) and to validate every input (CheckAll).
		/// </summary>
		private Uc _uc = new Uc();

		public CFSelect()
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();

			// Initialize failures are logged and not rethrown, so the dialog can still be created.
			try
			{
				Initialize();
			}
			catch(Exception ex)
			{
				Bf.Errorlog(ex);
			}
		}

		/// <summary>
		/// 使用するリソースをすべてクリーンアップします。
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
		
		#region Windows Form Designer generated code
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
            this.uStatus = new GalviRen.Controls.UStatus();
            this.radioButtonAll = new System.Windows.Forms.RadioButton();
            this.radioButtonRange = new System.Windows.Forms.RadioButton();
            this.radioButtonSelect = new System.Windows.Forms.RadioButton();
            this.panelRange = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.inputTo = new GalviRen.Controls.UCode();
            this.inputFrom = new GalviRen.Controls.UCode();
            this.panelSelect = new System.Windows.Forms.Panel();
            this.inputSelect6 = new GalviRen.Controls.UCode();
            this.inputSelect5 = new GalviRen.Controls.UCode();
            this.inputSelect4 = new GalviRen.Controls.UCode();
            this.inputSelect3 = new GalviRen.Controls.UCode();
            this.inputSelect2 = new GalviRen.Controls.UCode();
            this.inputSelect1 = new GalviRen.Controls.UCode();
            this.buttonUpdate = new GalviRen.Controls.UButton();
            this.buttonEnd = new GalviRen.Controls.UButton();
            this.checkBoxNotSelect = new System.Windows.Forms.CheckBox();
            this.panelRange.SuspendLayout();
            this.panelSelect.SuspendLayout();
            this.SuspendLayout();
            // 
            // uStatus
            // 
            this.uStatus.DisplayDateTime = false;
            this.uStatus.Location = new System.Drawing.Point(0, 276);
            this.uStatus.Name = "uStatus";
            this.uStatus.ShowItemToolTips = true;
            this.uStatus.Size = new System.Drawing.Size(508, 22);
            this.uStatus.TabIndex = 3;
            this.uStatus.Text = "uStatus1";
            // 
            // radioButtonAll
            // 
            this.radioButtonAll.Checked = true;
            this.radioButtonAll.Location = new System.Drawing.Point(12, 16);
            this.radioButtonAll.Name = "radioButtonAll";
            this.radioButtonAll.Size = new System.Drawing.Size(148, 16);
            this.radioButtonAll.TabIndex = 0;
            this.radioButtonAll.TabStop = true;
            this.radioButtonAll.Text = "全てを対象";
            this.radioButtonAll.CheckedChanged += new System.EventHandler(this.radioButtonAll_CheckedChanged);
            // 
            // radioButtonRange
            // 
            this.radioButtonRange.Location = new System.Drawing.Point(12, 37);
            this.radioButtonRange.Name = "radioButtonRange";
            this.radioButtonRange.Size = new System.Drawing.Size(148, 23);
            this.radioButtonRange.TabIndex = 1;
            this.radioButtonRange.Text = "範囲で指定";
            this.radioButtonRange.CheckedChanged += new System.EventHandler(this.radioButtonRange_CheckedChanged);
            // 
            // radioButtonSelect
            // 
            this.radioButtonSelect.Location = new System.Drawing.Point(12, 111);
            this.radioButtonSelect.Name = "radioButtonSelect";
            this.radioButtonSelect.Size = new System.Drawing.Size(148, 23);
            this.radioButtonSelect.TabIndex = 2;
            this.radioButtonSelect.Text = "選択";
            this.radioButtonSelect.CheckedChanged += new System.EventHandler(this.radioButtonSelect_CheckedChanged);
            // 
            // panelRange
            // 
            this.panelRange.Controls.Add(this.label1);
            this.panelRange.Controls.Add(this.inputTo);
            this.panelRange.Controls.Add(this.inputFrom);
            this.panelRange.Location = new System.Drawing.Point(27, 61);
            this.panelRange.Name = "panelRange";
            this.panelRange.Size = new System.Drawing.Size(393, 44);
            this.panelRange.TabIndex = 18;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(72, 21);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(24, 18);
            this.label1.TabIndex = 1;
            this.label1.Tag = "*";
            this.label1.Text = "～";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // inputTo
            // 
            this.inputTo.CaptionWidth = 0;
            this.inputTo.Code32 = 0;
            this.inputTo.DisplayOnly = true;
            this.inputTo.InputType = GalviRen.Controls.UCode.Type.Codebook;
            this.inputTo.Location = new System.Drawing.Point(123, 21);
            this.inputTo.Name = "inputTo";
            this.inputTo.Size = new System.Drawing.Size(229, 18);
            this.inputTo.TabIndex = 2;
            this.inputTo.TabStop = false;
            this.inputTo.InputResult += new GalviRen.Controls.UCode.InputResultEventHandler(this.InputComplete);
            // 
            // inputFrom
            // 
            this.inputFrom.Caption = "債権状態";
            this.inputFrom.Code32 = 0;
            this.inputFrom.DisplayOnly = true;
            this.inputFrom.InputType = GalviRen.Controls.UCode.Type.Codebook;
            this.inputFrom.Location = new System.Drawing.Point(0, 0);
            this.inputFrom.Name = "inputFrom";
            this.inputFrom.Size = new System.Drawing.Size(300, 18);
            this.inputFrom.TabIndex = 0;
            this.inputFrom.TabStop = false;
            this.inputFrom.InputResult += new GalviRen.Controls.UCode.InputResultEventHandler(this.InputComplete);
            // 
            // panelSelect
            // 
            this.panelSelect.Controls.Add(this.inputSelect6);
            this.panelSelect.Controls.Add(this.inputSelect5);
            this.panelSelect.Controls.Add(this.inputSelect4);
            this.panelSelect.Controls.Add(this.inputSelect3);
            this.panelSelect.Controls.Add(this.inputSelect2);
            this.panelSelect.Controls.Add(this.inputSelect1);
            this.panelSelect.Location = new System.Drawing.Point(27, 131);
            this.panelSelect.Name = "panelSelect";
            this.panelSelect.Size = new System.Drawing.Size(393, 121);
            this.panelSelect.TabIndex = 19;
            // 
            // inputSelect6
            // 
            this.inputSelect6.Code32 = 0;
            this.inputSelect6.DisplayOnly = true;
            this.inputSelect6.InputType = GalviRen.Controls.UCode.Type.Codebook;
            this.inputSelect6.Location = new System.Drawing.Point(0, 100);
            this.inputSelect6.Name = "inputSelect6";
            this.inputSelect6.Size = new System.Drawing.Size(300, 18);
            this.inputSelect6.TabIndex = 5;
            this.inputSelect6.TabStop = false;
            this.inputSelect6.InputResult += new GalviRen.Controls.UCode.InputResultEventHandler(this.InputComplete);
            // 
            // inputSelect5
            // 
            this.inputSelect5.Code32 = 0;
            this.inputSelect5.DisplayOnly = true;
            this.inputSelect5.InputType = GalviRen.Controls.UCode.Type.Codebook;
            this.inputSelect5.Location = new System.Drawing.Point(0, 80);
            this.inputSelect5.Name = "inputSelect5";
            this.inputSelect5.Size = new System.Drawing.Size(300, 18);
            this.inputSelect5.TabIndex = 4;
            this.inputSelect5.TabStop = false;
            this.inputSelect5.InputResult += new GalviRen.Controls.UCode.InputResultEventHandler(this.InputComplete);
            // 
            // inputSelect4
            // 
            this.inputSelect4.Code32 = 0;
            this.inputSelect4.DisplayOnly = true;
            this.inputSelect4.InputType = GalviRen.Controls.UCode.Type.Codebook;
            this.inputSelect4.Location = new System.Drawing.Point(0, 60);
            this.inputSelect4.Name = "inputSelect4";
            this.inputSelect4.Size = new System.Drawing.Size(300, 18);
            this.inputSelect4.TabIndex = 3;
            this.inputSelect4.TabStop = false;
            this.inputSelect4.InputResult += new GalviRen.Controls.UCode.InputResultEventHandler(this.InputComplete);
            // 
            // inputSelect3
            // 
            this.inputSelect3.Code32 = 0;
            this.inputSelect3.DisplayOnly = true;
            this.inputSelect3.InputType = GalviRen.Controls.UCode.Type.Codebook;
            this.inputSelect3.Location = new System.Drawing.Point(0, 40);
            this.inputSelect3.Name = "inputSelect3";
            this.inputSelect3.Size = new System.Drawing.Size(300, 18);
            this.inputSelect3.TabIndex = 2;
            this.inputSelect3.TabStop = false;
            this.inputSelect3.InputResult += new GalviRen.Controls.UCode.InputResultEventHandler(this.InputComplete);
            // 
            // inputSelect2
            // 
            this.inputSelect2.Code32 = 0;
            this.inputSelect2.DisplayOnly = true;
            this.inputSelect2.InputType = GalviRen.Controls.UCode.Type.Codebook;
            this.inputSelect2.Location = new System.Drawing.Point(0, 20);
            this.inputSelect2.Name = "inputSelect2";
            this.inputSelect2.Size = new System.Drawing.Size(300, 18);
            this.inputSelect2.TabIndex = 1;
            this.inputSelect2.TabStop = false;
            this.inputSelect2.InputResult += new GalviRen.Controls.UCode.InputResultEventHandler(this.InputComplete);
            // 
            // inputSelect1
            // 
            this.inputSelect1.Code32 = 0;
            this.inputSelect1.DisplayOnly = true;
            this.inputSelect1.InputType = GalviRen.Controls.UCode.Type.Codebook;
            this.inputSelect1.Location = new System.Drawing.Point(0, 0);
            this.inputSelect1.Name = "inputSelect1";
            this.inputSelect1.Size = new System.Drawing.Size(300, 18);
            this.inputSelect1.TabIndex = 0;
            this.inputSelect1.TabStop = false;
            this.inputSelect1.InputResult += new GalviRen.Controls.UCode.InputResultEventHandler(this.InputComplete);
            // 
            // buttonUpdate
            // 
            this.buttonUpdate.ButtonColor = GalviRen.Controls.UButton.ButtonType.RoyalBlue;
            this.buttonUpdate.ButtonStyle = GalviRen.Controls.UButton.ButtonStyles.Gradation;
            this.buttonUpdate.Enabled = false;
            this.buttonUpdate.ForeColor = System.Drawing.Color.White;
            this.buttonUpdate.Gaidance = "押下すると入力した条件で確定を行います。";
            this.buttonUpdate.Location = new System.Drawing.Point(284, 4);
            this.buttonUpdate.Name = "buttonUpdate";
            this.buttonUpdate.Size = new System.Drawing.Size(104, 36);
            this.buttonUpdate.TabIndex = 20;
            this.buttonUpdate.Text = "確定(&U)";
            this.buttonUpdate.Click += new System.EventHandler(this.buttonUpdate_Click);
            // 
            // buttonEnd
            // 
            this.buttonEnd.ButtonColor = GalviRen.Controls.UButton.ButtonType.Pink;
            this.buttonEnd.ButtonStyle = GalviRen.Controls.UButton.ButtonStyles.Gradation;
            this.buttonEnd.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonEnd.ForeColor = System.Drawing.Color.White;
            this.buttonEnd.Gaidance = "このフォームを閉じます。";
            this.buttonEnd.Location = new System.Drawing.Point(396, 4);
            this.buttonEnd.Name = "buttonEnd";
            this.buttonEnd.Size = new System.Drawing.Size(104, 36);
            this.buttonEnd.TabIndex = 21;
            this.buttonEnd.Text = "取消(&C)";
            this.buttonEnd.Click += new System.EventHandler(this.buttonEnd_Click);
            // 
            // checkBoxNotSelect
            // 
            this.checkBoxNotSelect.Location = new System.Drawing.Point(13, 259);
            this.checkBoxNotSelect.Name = "checkBoxNotSelect";
            this.checkBoxNotSelect.Size = new System.Drawing.Size(272, 16);
            this.checkBoxNotSelect.TabIndex = 22;
            this.checkBoxNotSelect.Text = "指定した条件以外を対象にする。";
            this.checkBoxNotSelect.Visible = false;
            this.checkBoxNotSelect.CheckedChanged += new System.EventHandler(this.checkBoxNotSelect_CheckedChanged);
            // 
            // CFSelect
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
            this.CancelButton = this.buttonEnd;
            this.ClientSize = new System.Drawing.Size(508, 298);
            this.Controls.Add(this.checkBoxNotSelect);
            this.Controls.Add(this.buttonEnd);
            this.Controls.Add(this.buttonUpdate);
            this.Controls.Add(this.panelSelect);
            this.Controls.Add(this.panelRange);
            this.Controls.Add(this.radioButtonSelect);
            this.Controls.Add(this.radioButtonRange);
            this.Controls.Add(this.radioButtonAll);
            this.Controls.Add(this.uStatus);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CFSelect";
            this.Text = "条件選択";
            this.Load += new System.EventHandler(this.CFSelect_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.CFSelect_FormClosed);
            this.panelRange.ResumeLayout(false);
            this.panelSelect.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
		
		/// ------------------------------------------------------------
		/// <summary>
		/// 「指定した条件以外を対象にする」チェックボックスを
		/// 表示するかを取得/設定します。
		/// </summary>
		///
		/// <value>
		/// 表示する場合は true です。 </value>
		///
		/// <remarks>
		/// 特にありません。 </remarks>
		/// ------------------------------------------------------------
		public bool NotSelectVisible
		{
			get
			{
				return _notSelectVisible;
			}
			set
			{
				_notSelectVisible = value;
			}
		}
		
		public void Initialize()
		{
			try
			{
				_uc.Initialize(this);
			}
			catch (Exception ex)
			{
				Bf.Errorlog(ex);
			}
		}

		/// <summary>
		/// 詳細選択
		/// </summary>
		public DialogResult Start(short type, short codeKey1, ref USelect.DataStruct data)
		{
			try
			{
				_type = type;
				_codeKey1 = codeKey1;
				_data = data;
				// SetData may check a radio button, and that runs its handler, which sets which
				// panel is read-only; the checkbox block below runs afterwards and sets the final
				// checkbox visibility.
				SetData();
				SetControl(panelRange);
				SetControl(panelSelect);

				inputFrom.Code = data.From;
				inputTo.Code = data.To;

				// Indexes 0–5 are read directly, so data.Select must hold at least six entries.
				inputSelect1.Code = data.Select[0];
				inputSelect2.Code = data.Select[1];
				inputSelect3.Code = data.Select[2];
				inputSelect4.Code = data.Select[3];
				inputSelect5.Code = data.Select[4];
				inputSelect6.Code = data.Select[5];

				if (_notSelectVisible)
				{
					checkBoxNotSelect.Visible = true;
					// Any non-zero NotSelect shows as checked.
					if (data.NotSelect == 0)
					{
						checkBoxNotSelect.Checked = false;
					}
					else
					{
						checkBoxNotSelect.Checked = true;
					}
				}
				else
				{
					checkBoxNotSelect.Visible = false;
				}

				Application.DoEvents();

				ShowDialog();

				Application.DoEvents();
				Application.DoEvents();

				// Only OK copies _data back. Cancel, from the button or Esc through CancelButton,
				// leaves the caller's struct as it was. An exception is logged and returns Abort.
				if(DialogResult == DialogResult.OK)
				{
					data = _data;
				}
				return DialogResult;
			}
			catch (Exception ex)
			{
				Bf.Errorlog(ex);
				return DialogResult.Abort;
			}
		}

		private void SetData()
		{
			try
			{
				// _type 3 or any value outside 0–5 matches no case and leaves _caption unchanged,
				// which is an empty string on first use.
				switch(_type)
				{
					case 0:
						_caption = Forms.Be.DispName(Common.Global.Company, 10, _codeKey1);
						break;
					case 1:
						_caption = "会社";
						break;
					case 2:
						_caption = "店";
						break;
					case 4:
						_caption = "商品";
						break;
					case 5:
						_caption = "担当者";
						break;
				}

				this.Text = "条件設定 - " + _caption;

				// Mode 0 is all, 1 is individual selection and 2 is range, the same values
				// buttonUpdate_Click writes. Any other value leaves the current radio state, which
				// is All on a new form.
				switch (_data.Mode)
				{
					case 0:
						radioButtonAll.Checked = true;
						break;

					case 1:
						radioButtonSelect.Checked = true;
						break;

					case 2:
						radioButtonRange.Checked = true;
						break;
				}
			}
			catch(Exception ex)
			{
				Bf.Errorlog(ex);
			}
		}

		private void SetControl(Control ownerControl)
		{
			try
			{
				UCode wcUCode;
				foreach(Control wcControl in ownerControl.Controls)
				{
					// Compares the exact runtime type name, so a subclass of UCode would not
					// match. Only direct children of the panel are visited.
					switch(wcControl.GetType().Name)
					{
						case "UCode":
							wcUCode = (UCode)wcControl;

							wcUCode.InputType = (UCode.Type)_type;
							wcUCode.CodeKey = _codeKey1;
							break;
					}
				}
			}
			catch(Exception ex)
			{
				Bf.Errorlog(ex);
			}
		}

		/// <summary>
		/// Exchange sort of Select into ascending order that skips zero entries and moves
		/// SelectName with each code. Zero slots keep their positions. For example, {30, 0, 10}
		/// compares 30 with 10 and becomes {10, 0, 30}.
		/// </summary>
		private void EditSort(ref USelect.DataStruct data)
		{
			try
			{
				short wd1;
				string wd2 = "";
				for(int i = 0; i < data.Select.Length; i ++)
				{
					if(data.Select[i] == 0) continue;

					for(int i2 = i + 1; i2 < data.Select.Length; i2 ++)
					{
						if(data.Select[i2] == 0) continue;

						if(data.Select[i] > data.Select[i2])
						{
							wd1 = data.Select[i];
							wd2 = data.SelectName[i];

							data.Select[i] = data.Select[i2];
							data.SelectName[i] = data.SelectName[i2];

							data.Select[i2] = wd1;
							data.SelectName[i2] = wd2;
						}
					}
				}
			}
			catch(Exception ex)
			{
				Bf.Errorlog(ex);
			}
		}

		private void radioButtonAll_CheckedChanged(object sender, System.EventArgs e)
		{
			try
			{
				// In All mode neither panel accepts input, and no input is needed, so confirm is
				// enabled at once.
				this._uc.DisplayOnlys(panelRange, true);
				this._uc.DisplayOnlys(panelSelect, true);

				if (radioButtonAll.Checked) checkBoxNotSelect.Visible =true;

				buttonUpdate.Enabled = true;

				// The checkbox is cleared and hidden, so All mode always produces NotSelect 0.
				checkBoxNotSelect.Checked = false;
				checkBoxNotSelect.Visible =false;
			}
			catch(Exception ex)
			{
				UForm.MessageError(this, ex);
			}
		}
        
		private void radioButtonRange_CheckedChanged(object sender, System.EventArgs e)
		{
			try
			{
				// Only the range inputs become editable. Confirm is not enabled here; that comes
				// from InputComplete or from the checkbox.
				this._uc.DisplayOnlys(panelRange, false);
				this._uc.DisplayOnlys(panelSelect, true);
				checkBoxNotSelect.Visible = _notSelectVisible;
			}
			catch(Exception ex)
			{
				UForm.MessageError(this, ex);
			}
		}
        
		private void radioButtonSelect_CheckedChanged(object sender, System.EventArgs e)
		{
			try
			{
				this._uc.DisplayOnlys(panelRange, true);
				this._uc.DisplayOnlys(panelSelect, false);
				checkBoxNotSelect.Visible = _notSelectVisible;
			}
			catch(Exception ex)
			{
				UForm.MessageError(this, ex);
			}
		}

		private void buttonUpdate_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Builds a new struct, so codes from modes that are not selected never carry over.
				// The arrays hold 12 entries, but only the first six can be filled.
				USelect.DataStruct wcData   = new USelect.DataStruct();
				wcData.Select     = new short[12];
				wcData.SelectName = new string[12];
				wcData.From = 0;
				wcData.FromName = "";
				wcData.To = 0;
				wcData.ToName = "";

				if(radioButtonAll.Checked)
				{
					wcData.Mode = 0;
					wcData.NotSelect = 0;
				}

				if(radioButtonSelect.Checked)
				{
					wcData.Mode = 1;
					// cnt packs the non-zero inputs to the front. For example, inputs 1 and 3
					// holding 7 and 4 give Select {7, 4, 0, …} with SelectCount 2, and EditSort
					// later turns this into {4, 7}.
					int cnt = 0;
					if(inputSelect1.Code != 0)
					{
						wcData.Select[cnt]     = inputSelect1.Code;
						wcData.SelectName[cnt] = inputSelect1.CodeName;
						cnt += 1;
					}

					if(inputSelect2.Code != 0)
					{
						wcData.Select[cnt]     = inputSelect2.Code;
						wcData.SelectName[cnt] = inputSelect2.CodeName;
						cnt += 1;
					}

					if(inputSelect3.Code != 0)
					{
						wcData.Select[cnt]     = inputSelect3.Code;
						wcData.SelectName[cnt] = inputSelect3.CodeName;
						cnt += 1;
					}

					if(inputSelect4.Code != 0)
					{
						wcData.Select[cnt]     = inputSelect4.Code;
						wcData.SelectName[cnt] = inputSelect4.CodeName;
						cnt += 1;
					}

					if(inputSelect5.Code != 0)
					{
						wcData.Select[cnt]     = inputSelect5.Code;
						wcData.SelectName[cnt] = inputSelect5.CodeName;
						cnt += 1;
					}

					if(inputSelect6.Code != 0)
					{
						wcData.Select[cnt]     = inputSelect6.Code;
						wcData.SelectName[cnt] = inputSelect6.CodeName;
						cnt += 1;
					}

					if(checkBoxNotSelect.Checked)
						wcData.NotSelect = 1;
					else
						wcData.NotSelect = 0;

					wcData.SelectCount = (short)cnt;

				}

				if(radioButtonRange.Checked)
				{
					wcData.Mode = 2;
					wcData.From = inputFrom.Code;
					wcData.FromName = inputFrom.CodeName;
					wcData.To   = inputTo.Code;
					wcData.ToName = inputTo.CodeName;

					if(checkBoxNotSelect.Checked)
						wcData.NotSelect = 1;
					else
						wcData.NotSelect = 0;

				}

				if(radioButtonRange.Checked)
				{
					// Rejects a reversed range such as From 5, To 3. Each error returns without
					// setting DialogResult, so the dialog stays open.
					if(wcData.From > wcData.To)
					{
						UForm.MessageError(this, inputFrom, "入力した範囲の大小関係に誤りがあります。");
						return ;
					}

					// Only a range where both ends are zero is rejected; From 0, To 5 passes.
					if(wcData.From == 0 && wcData.To == 0)
					{
						UForm.MessageError(this, inputFrom, "選択されていません。選択して下さい。");
						return ;
					}
				}

				if(radioButtonSelect.Checked)
				{
					// Duplicate codes are rejected first; is1st then records whether any code was
					// entered at all.
					bool is1st = false;
					for(int i = 0; i < wcData.Select.Length; i ++)
					{
						if(wcData.Select[i] == 0) continue;
						is1st = true;

						for(int i2 = i + 1; i2 < wcData.Select.Length; i2 ++)
						{
							if(wcData.Select[i2] == 0) continue;

                            if(wcData.Select[i] == wcData.Select[i2])
							{
								UForm.MessageError(this, "選択した内容に重複があります。");
								return ;
							}
						}
					}

					if(is1st == false)
					{
						UForm.MessageError(this, inputSelect1, "選択されていません。選択して下さい。");
						return ;
					}
				}

				// Runs in every mode. For All and range the Select array is all zeros, so it
				// changes nothing.
				EditSort(ref wcData);

				this._data = wcData;
				// Setting DialogResult closes the modal dialog, and ShowDialog in Start returns.
				this.DialogResult = DialogResult.OK;
			}
			catch(Exception ex)
			{
				UForm.MessageError(this, ex);
			}
		}

		private void buttonEnd_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}
        
		private void CFSelect_Load(object sender, System.EventArgs e)
		{
			try
			{
				// Restores the saved window position; FormClosed saves it again.
				Bf.LoadFormLocation(this);
			}
			catch (Exception ex)
			{
				Bf.Errorlog(ex);
			}
		}
						
		private void CFSelect_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
		{
			try
			{
				Bf.SaveFormLocation(this);
			}
			catch (Exception ex)
			{
				Bf.Errorlog(ex);
			}
		}
		
		/// <summary>
		/// 入力したコードが正であるかをチェックしデータを再設定します。
		/// </summary>
		/// <param name="sender">イベント始動オブジェクト</param>
		/// <param name="e">UCode.InputResultEventArgs型のイベント引数</param>
		/// <returns>なし</returns>
		private void InputComplete(object sender, InputResultEventArgs e)
		{
			bool IsOkay = true;
			try
			{
				Control ctl = (Control)sender;

				if(IsOkay == true)
				{
					// Validates the whole form, not only the sender, and enables confirm only if
					// CheckAll passes.
					if(this._uc.CheckAll(this, false) == false)
					{
						IsOkay = false;
					}
				}

				buttonUpdate.Enabled = IsOkay;

			}
			catch(Exception ex)
			{
				UForm.MessageError(this, ex);
			}
		}

		private void checkBoxNotSelect_CheckedChanged(object sender, System.EventArgs e)
		{
			// Changing only the invert flag is enough to allow confirming.
			buttonUpdate.Enabled =true;
		}
	}
}
