using System;
using System.Drawing;
using System.Windows.Forms;

using GalviRen.Common;

namespace GalviRen
{
	/// <summary>
	/// 担当者の確認 (担当者番号とパスワードを入力させる。照合は呼び出し側がサーバーに要求する)
	/// </summary>
	public class CFUser : Form
	{
		private TextBox inputUser;
		private TextBox inputPassword;
		private Button buttonOK;
		private Button buttonCancel;
		private int _user = 0;
		private string _password = "";

		public CFUser()
		{
			Label labelUser = new Label();
			Label labelPassword = new Label();
			this.inputUser = new TextBox();
			this.inputPassword = new TextBox();
			this.buttonOK = new Button();
			this.buttonCancel = new Button();

			labelUser.Text = "担当者";
			labelUser.Location = new Point(12, 15);
			labelUser.Size = new Size(80, 18);
			this.inputUser.Name = "inputUser";
			this.inputUser.Location = new Point(96, 12);
			this.inputUser.Size = new Size(100, 20);
			this.inputUser.MaxLength = 9;
			this.inputUser.ImeMode = ImeMode.Disable;
			this.inputUser.KeyPress += new KeyPressEventHandler(this.inputUser_KeyPress);
			labelPassword.Text = "パスワード";
			labelPassword.Location = new Point(12, 43);
			labelPassword.Size = new Size(80, 18);
			this.inputPassword.Name = "inputPassword";
			this.inputPassword.Location = new Point(96, 40);
			this.inputPassword.Size = new Size(160, 20);
			this.inputPassword.PasswordChar = '*';
			this.inputPassword.ImeMode = ImeMode.Disable;
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Text = "確認(&U)";
			this.buttonOK.Location = new Point(96, 74);
			this.buttonOK.Size = new Size(80, 26);
			this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Text = "取消(&E)";
			this.buttonCancel.Location = new Point(180, 74);
			this.buttonCancel.Size = new Size(80, 26);
			this.buttonCancel.DialogResult = DialogResult.Cancel;

			this.Font = new Font(Global.DefaultFontName, Global.DefaultFontSize);
			this.Text = "担当者の確認";
			this.ClientSize = new Size(272, 112);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.Controls.AddRange(new Control[] { labelUser, this.inputUser, labelPassword, this.inputPassword, this.buttonOK, this.buttonCancel });
		}

		/// <summary>
		/// 入力された担当者
		/// </summary>
		public int User
		{
			get { return _user; }
		}

		/// <summary>
		/// 入力されたパスワード
		/// </summary>
		public string Password
		{
			get { return _password; }
		}

		/// <summary>
		/// 担当者の入力 (callKey: 確認を求める処理の ID。タイトルに出す)
		/// </summary>
		public DialogResult Start(string callKey)
		{
			try
			{
				this.Text = "担当者の確認 [" + callKey + "]";
				if (Forms.Login.User.F.User != 0)
				{
					this.inputUser.Text = Forms.Login.User.F.User.ToString();
					this.ActiveControl = this.inputPassword;
				}
				return this.ShowDialog();
			}
			catch (Exception ex)
			{
				Bf.Errorlog(ex);
				return DialogResult.Abort;
			}
		}

		private void inputUser_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (!char.IsControl(e.KeyChar) && (e.KeyChar < '0' || e.KeyChar > '9')) e.Handled = true;
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			_user = Bf.ToInt32(this.inputUser.Text);
			_password = this.inputPassword.Text;
			if (_user == 0)
			{
				this.inputUser.Focus();
				return;
			}
			this.DialogResult = DialogResult.OK;
			this.Close();
		}
	}
}
