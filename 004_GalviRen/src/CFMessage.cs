using System;
using System.Drawing;
using System.Windows.Forms;

using GalviRen.Common;

namespace GalviRen
{
	/// <summary>
	/// メッセージダイアログ (UForm のメッセージ表示)
	/// </summary>
	public class CFMessage : Form
	{
		public enum Icons
		{
			Error,
			Information,
			Question,
			Warning
		}

		public enum Buttons
		{
			Yes,
			YesNo,
			YesNoCancel
		}

		public enum Result
		{
			Yes,
			No,
			Cancel
		}

		private PictureBox pictureIcon;
		private Label labelMessage;
		private FlowLayoutPanel panelButtons;
		private Result _result = Result.Cancel;

		public CFMessage()
		{
			this.pictureIcon = new PictureBox();
			this.labelMessage = new Label();
			this.panelButtons = new FlowLayoutPanel();

			this.pictureIcon.Location = new Point(12, 12);
			this.pictureIcon.Size = new Size(32, 32);
			this.pictureIcon.SizeMode = PictureBoxSizeMode.CenterImage;

			this.labelMessage.Name = "labelMessage";
			this.labelMessage.Location = new Point(56, 12);
			this.labelMessage.AutoSize = true;
			this.labelMessage.MaximumSize = new Size(560, 0);

			this.panelButtons.FlowDirection = FlowDirection.RightToLeft;
			this.panelButtons.Dock = DockStyle.Bottom;
			this.panelButtons.Height = 40;
			this.panelButtons.Padding = new Padding(8, 6, 8, 6);

			this.Font = new Font(Global.DefaultFontName, Global.DefaultFontSize);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.KeyPreview = true;
			this.Controls.Add(this.labelMessage);
			this.Controls.Add(this.pictureIcon);
			this.Controls.Add(this.panelButtons);
		}

		/// <summary>
		/// 選ばれたボタン
		/// </summary>
		public Result Answer
		{
			get { return _result; }
		}

		/// <summary>
		/// メッセージを表示
		/// </summary>
		public Result Show(Form owner, string title, Icons icon, string message, Buttons buttons)
		{
			try
			{
				this.Text = title;
				this.labelMessage.Text = message;
				SetIcon(icon);
				AddButtons(buttons);
				this.ClientSize = new Size(Math.Max(300, this.labelMessage.PreferredSize.Width + 80),
					Math.Max(this.pictureIcon.Bottom, this.labelMessage.Top + this.labelMessage.PreferredSize.Height) + 12 + this.panelButtons.Height);
				Bf.BeepSound(icon == Icons.Error ? Bf.SoundType.Error : Bf.SoundType.MesDefaultSound);
				if (owner != null && owner.Visible && !owner.IsDisposed)
				{
					this.ShowDialog(owner);
				}
				else
				{
					this.StartPosition = FormStartPosition.CenterScreen;
					this.ShowDialog();
				}
			}
			catch (Exception ex)
			{
				Bf.Errorlog(ex);
			}
			return _result;
		}

		/// <summary>
		/// サーバーの処理結果 (区分・コード・メッセージ) を表示
		/// </summary>
		public Result Show(Form owner, string title, Icons icon, Buttons buttons, string resultType, short resultCode, string message)
		{
			return Show(owner, title, icon, message + "\r\n\r\n( " + (resultType ?? "").Trim() + "-" + resultCode.ToString("0000") + " )", buttons);
		}

		/// <summary>
		/// 確認メッセージを表示して選ばれたボタンを返す
		/// </summary>
		public Result Show(Form owner, Icons icon, string message, Buttons buttons)
		{
			return Show(owner, owner != null ? owner.Text : Global.SystemName, icon, message, buttons);
		}

		private void SetIcon(Icons icon)
		{
			switch (icon)
			{
				case Icons.Error: this.pictureIcon.Image = SystemIcons.Error.ToBitmap(); break;
				case Icons.Question: this.pictureIcon.Image = SystemIcons.Question.ToBitmap(); break;
				case Icons.Warning: this.pictureIcon.Image = SystemIcons.Warning.ToBitmap(); break;
				default: this.pictureIcon.Image = SystemIcons.Information.ToBitmap(); break;
			}
		}

		private void AddButtons(Buttons buttons)
		{
			this.panelButtons.Controls.Clear();
			// RightToLeft に並ぶので右端のボタンから追加する
			if (buttons == Buttons.YesNoCancel) this.CancelButton = AddButton("buttonCancel", "キャンセル", Result.Cancel);
			if (buttons != Buttons.Yes)
			{
				Button no = AddButton("buttonNo", "いいえ(&N)", Result.No);
				if (buttons == Buttons.YesNo) this.CancelButton = no;
			}
			Button yes = AddButton("buttonYes", buttons == Buttons.Yes ? "OK" : "はい(&Y)", Result.Yes);
			this.AcceptButton = yes;
			if (buttons == Buttons.Yes) this.CancelButton = yes;
			this.ActiveControl = yes;
			_result = buttons == Buttons.Yes ? Result.Yes : (buttons == Buttons.YesNo ? Result.No : Result.Cancel);
		}

		private Button AddButton(string name, string text, Result result)
		{
			Button button = new Button();
			button.Name = name;
			button.Text = text;
			button.Size = new Size(96, 26);
			button.Click += delegate(object sender, EventArgs e)
			{
				_result = result;
				this.DialogResult = DialogResult.OK;
				this.Close();
			};
			this.panelButtons.Controls.Add(button);
			return button;
		}
	}
}
