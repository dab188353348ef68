using System;
using System.Drawing;
using System.Windows.Forms;

using GalviRen.Common;

namespace GalviRen
{
	/// <summary>
	/// 数値入力の電卓 (テンキー・四則演算)。確定で InputResult (ResultMessage="Enter") を通知する
	/// </summary>
	public class CFCalc : Form
	{
		public delegate void InputResultEventHandler(object sender, InputResultEventArgs e);

		/// <summary>
		/// 確定 ("Enter") ・取消 ("Cancel") を通知します
		/// </summary>
		public event InputResultEventHandler InputResult;

		private Label labelTitle;
		private Label labelValue;
		private long _value = 0;		// 表示中の値
		private long _memory = 0;		// 演算の左辺
		private char _operator = ' ';	// 保留中の演算子
		private bool _newEntry = true;	// 次の数字で入力をやり直す
		private string _controlName = "";

		public CFCalc()
		{
			this.labelTitle = new Label();
			this.labelValue = new Label();
			this.labelTitle.Location = new Point(4, 4);
			this.labelTitle.Size = new Size(212, 16);
			this.labelValue.Name = "labelValue";
			this.labelValue.Location = new Point(4, 22);
			this.labelValue.Size = new Size(212, 30);
			this.labelValue.BorderStyle = BorderStyle.Fixed3D;
			this.labelValue.BackColor = Color.White;
			this.labelValue.TextAlign = ContentAlignment.MiddleRight;
			this.labelValue.Font = new Font(Global.DefaultFontName, 14F, FontStyle.Bold);
			this.Controls.Add(this.labelTitle);
			this.Controls.Add(this.labelValue);

			// キー配置: 4 行 x 4 列 + 確定ボタン (右端の列・2 行分)
			string[] keys = { "7", "8", "9", "÷", "4", "5", "6", "×", "1", "2", "3", "－", "0", "C", "BS", "＋" };
			for (int i = 0; i < keys.Length; i++)
			{
				AddKey(keys[i], keys[i], new Rectangle(4 + (i % 4) * 44, 56 + (i / 4) * 44, 42, 42));
			}
			AddKey("Enter", "確定", new Rectangle(180, 56, 36, 86));
			AddKey("Cancel", "取消", new Rectangle(180, 144, 36, 86));

			this.Font = new Font(Global.DefaultFontName, Global.DefaultFontSize + 2);
			this.ClientSize = new Size(220, 234);
			this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			this.ControlBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.Manual;
			this.KeyPreview = true;
			this.KeyPress += new KeyPressEventHandler(this.CFCalc_KeyPress);
			this.KeyDown += new KeyEventHandler(this.CFCalc_KeyDown);
		}

		private Button AddKey(string key, string text, Rectangle bounds)
		{
			Button button = new Button();
			button.Name = "button" + key;
			button.Text = text;
			button.Tag = key;
			button.Bounds = bounds;
			button.TabStop = false;
			button.Click += new EventHandler(this.Key_Click);
			this.Controls.Add(button);
			return button;
		}

		/// <summary>
		/// 電卓を表示 (x, y: 表示位置。enterCaption: 確定ボタンの文字)。確定した時は value に値を返す
		/// </summary>
		public void Start(Form owner, Control control, int x, int y, string title, string enterCaption, ref long value)
		{
			try
			{
				_controlName = control != null ? control.Name : "";
				_value = value;
				_memory = 0;
				_operator = ' ';
				_newEntry = true;
				this.labelTitle.Text = title;
				if (!string.IsNullOrEmpty(enterCaption)) this.Controls["buttonEnter"].Text = enterCaption;
				this.Location = new Point(x, y);
				ShowValue();
				DialogResult result = (owner != null && owner.Visible) ? this.ShowDialog(owner) : this.ShowDialog();
				if (result == DialogResult.OK) value = _value;
			}
			catch (Exception ex)
			{
				Bf.Errorlog(ex);
			}
		}

		/// <summary>
		/// キー 1 つを処理
		/// </summary>
		public void Press(string key)
		{
			switch (key)
			{
				case "C":
					_value = 0; _memory = 0; _operator = ' '; _newEntry = true;
					break;
				case "BS":
					_value /= 10;
					break;
				case "÷": case "×": case "－": case "＋":
					Compute();
					_operator = key[0];
					_newEntry = true;
					break;
				case "Enter":
					Compute();
					_operator = ' ';
					this.DialogResult = DialogResult.OK;
					Notify("Enter");
					break;
				case "Cancel":
					this.DialogResult = DialogResult.Cancel;
					Notify("Cancel");
					break;
				default:
					if (key.Length == 1 && key[0] >= '0' && key[0] <= '9')
					{
						if (_newEntry) { _value = 0; _newEntry = false; }
						if (_value < 100000000000L) _value = _value * 10 + (key[0] - '0');
					}
					break;
			}
			ShowValue();
		}

		// 保留中の演算を実行
		private void Compute()
		{
			switch (_operator)
			{
				case '＋': _value = _memory + _value; break;
				case '－': _value = _memory - _value; break;
				case '×': _value = _memory * _value; break;
				case '÷': _value = _value == 0 ? 0 : _memory / _value; break;
			}
			_memory = _value;
			_operator = ' ';
		}

		private void ShowValue()
		{
			this.labelValue.Text = _value.ToString("#,##0");
		}

		private void Notify(string message)
		{
			if (InputResult != null) InputResult(this, new InputResultEventArgs(true, message, _value, _controlName, true));
		}

		private void Key_Click(object sender, EventArgs e)
		{
			Press((string)((Button)sender).Tag);
		}

		private void CFCalc_KeyPress(object sender, KeyPressEventArgs e)
		{
			switch (e.KeyChar)
			{
				case '+': Press("＋"); break;
				case '-': Press("－"); break;
				case '*': Press("×"); break;
				case '/': Press("÷"); break;
				default:
					if (e.KeyChar >= '0' && e.KeyChar <= '9') Press(e.KeyChar.ToString());
					break;
			}
			e.Handled = true;
		}

		private void CFCalc_KeyDown(object sender, KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Enter: Press("Enter"); e.Handled = true; break;
				case Keys.Escape: Press("Cancel"); e.Handled = true; break;
				case Keys.Back: Press("BS"); e.Handled = true; break;
				case Keys.Delete: Press("C"); e.Handled = true; break;
			}
		}
	}
}
