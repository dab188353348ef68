using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using GalviRen.Common;

namespace GalviRen.Controls
{
	/// <summary>
	/// タイトル付きの 1 行入力 (入力種別で入力できる文字を制限する)
	/// </summary>
	public class UText : UserControl
	{
		public delegate void InputResultEventHandler(object sender, InputResultEventArgs e);
		public delegate void CsInputFuriganaEventHandler(object sender, CsInputFuriganaEventArgs e);

		/// <summary>
		/// 入力結果を通知します (入力中は Complete=false, 確定時は true)
		/// </summary>
		[Category("Users"), Description("入力結果を通知します。")]
		public event InputResultEventHandler InputResult;
		/// <summary>
		/// かなで入力された読みを通知します (Furigana=true の時)
		/// </summary>
		[Category("Users"), Description("入力された読みを通知します。")]
		public event CsInputFuriganaEventHandler InputFurigana;

		/// <summary>
		/// 入力種別
		/// </summary>
		public enum Type
		{
			Default,		// 制限なし
			EMail,			// メールアドレス (半角)
			_Mail,
			Numeric,		// 数字
			Password,		// パスワード
			Password9,		// 数字のパスワード
			XK,				// 半角カナ
			_Kana90カナ,	// カナ
			Z,				// 全角
			ZenkakuMixed,	// 全角主体
			_String剰余		// 文字列
		}

		protected Label labelCaption;
		protected TextBox inputText;
		private ErrorProvider _errorProvider = null;
		private UStatus _uStatus = null;

		private Type _type = Type.Default;
		private string _aliasName = "";
		private string _gaidance = "";
		private bool _displayOnly = false;
		private bool _furigana = false;
		private bool _sound = true;
		private int _textLength = 0;
		private string _saveValue = "";
		private string _lastText = "";
		private string _statusMessage = "";

		public UText()
		{
			this.labelCaption = new Label();
			this.inputText = new TextBox();
			this.SuspendLayout();
			this.labelCaption.Location = new Point(0, 0);
			this.labelCaption.Size = new Size(70, 18);
			this.labelCaption.TextAlign = ContentAlignment.MiddleLeft;
			this.labelCaption.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
			this.inputText.Location = new Point(70, 0);
			this.inputText.Size = new Size(130, 18);
			this.inputText.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.inputText.TextChanged += new EventHandler(this.inputText_TextChanged);
			this.inputText.KeyPress += new KeyPressEventHandler(this.inputText_KeyPress);
			this.inputText.KeyDown += new KeyEventHandler(this.inputText_KeyDown);
			this.inputText.Enter += new EventHandler(this.inputText_Enter);
			this.inputText.Validating += new CancelEventHandler(this.inputText_Validating);
			this.inputText.MouseEnter += new EventHandler(this.UserEnter);
			this.inputText.MouseLeave += new EventHandler(this.UserLeave);
			this.Controls.Add(this.inputText);
			this.Controls.Add(this.labelCaption);
			this.Size = new Size(200, 18);
			this.Layout += new LayoutEventHandler(this.UText_Resize);	// 縮尺 (Scale) 中の Resize では子が縮尺前なので、レイアウト時に並べる
			this.ResumeLayout(false);
		}

		#region プロパティ
		[Category("Users"), Description("タイトルを設定します"), DefaultValue("")]
		public string Caption
		{
			get { return labelCaption.Text; }
			set { labelCaption.Text = value; }
		}

		[Category("Users"), Description("タイトルの幅を指定します"), DefaultValue(70)]
		public int CaptionWidth
		{
			get { return labelCaption.Width; }
			set { labelCaption.Width = value; ResizeControl(); }
		}

		[Category("Users"), Description("タイトル(別名)を設定します"), DefaultValue("")]
		public string AliasName
		{
			get { return _aliasName; }
			set { _aliasName = value; }
		}

		[Category("Users"), Description("フォーカス取得,マウスがコントロール内にはいった時にステータスバーに表示するメッセージです。"), DefaultValue("")]
		public string Gaidance
		{
			get { return _gaidance; }
			set { _gaidance = value; }
		}

		[Category("Users"), Description("入力種別を指定します。"), DefaultValue(Type.Default)]
		public Type InputType
		{
			get { return _type; }
			set
			{
				_type = value;
				inputText.PasswordChar = (_type == Type.Password || _type == Type.Password9) ? '*' : '\0';
				switch (_type)
				{
					case Type.EMail:
					case Type._Mail:
					case Type.Numeric:
					case Type.Password:
					case Type.Password9:
						inputText.ImeMode = ImeMode.Disable;
						break;
					case Type.XK:
						inputText.ImeMode = ImeMode.KatakanaHalf;
						break;
					case Type._Kana90カナ:
						inputText.ImeMode = ImeMode.Katakana;
						break;
					case Type.Z:
					case Type.ZenkakuMixed:
					case Type._String剰余:
						inputText.ImeMode = ImeMode.Hiragana;
						break;
					default:
						inputText.ImeMode = ImeMode.NoControl;
						break;
				}
			}
		}

		[Category("Users"), Description("入力できる長さ (半角で数えたバイト数) を指定します。0 は制限なし。"), DefaultValue(0)]
		public int TextLength
		{
			get { return _textLength; }
			set { _textLength = value; inputText.MaxLength = value > 0 ? value : 32767; }
		}

		[Category("Users"), Description("表示のみで入力を行わない場合に指定します。"), DefaultValue(false)]
		public bool DisplayOnly
		{
			get { return _displayOnly; }
			set
			{
				_displayOnly = value;
				inputText.ReadOnly = value;
				inputText.BackColor = value ? Global.DisableBackColor : SystemColors.Window;
				this.TabStop = !value;
			}
		}

		[Category("Users"), Description("かなで入力された読みを InputFurigana で通知します。"), DefaultValue(false)]
		public bool Furigana
		{
			get { return _furigana; }
			set { _furigana = value; }
		}

		[Browsable(false), Description("このコントロールの有効無効の制御を行います。")]
		public bool EnabledControl
		{
			set { inputText.Enabled = value; }
		}

		[Category("Users"), Description("入力値")]
		public override string Text
		{
			get { return inputText.Text; }
			set { inputText.Text = value ?? ""; }
		}
		#endregion

		#region メソッド
		/// <summary>
		/// 入力値とエラーをクリアします
		/// </summary>
		public void Initialize()
		{
			try
			{
				inputText.Text = "";
				_saveValue = "";
				ResetError();
			}
			catch (Exception ex)
			{
				Bf.Errorlog(ex);
			}
		}

		/// <summary>
		/// エラー時に音を鳴らすか指定します
		/// </summary>
		public void SetSound(bool sound)
		{
			_sound = sound;
		}

		/// <summary>
		/// エラーを表示します (常に false を返す)
		/// </summary>
		public bool SetError(string errorMessage)
		{
			try
			{
				_statusMessage = errorMessage;
				if (_errorProvider == null)
				{
					_errorProvider = new ErrorProvider();
					_errorProvider.ContainerControl = this;
					_errorProvider.SetIconAlignment(inputText, ErrorIconAlignment.MiddleLeft);
				}
				_errorProvider.SetError(inputText, errorMessage);
				if (_sound && errorMessage != "") Bf.BeepSound(Bf.SoundType.Error);
				if (_uStatus == null) _uStatus = UStatusBar.FindUStatus(FindForm());
				if (_uStatus != null) _uStatus.SetText(errorMessage);
				return false;
			}
			catch (Exception ex)
			{
				return Bf.Errorlog(ex);
			}
		}

		/// <summary>
		/// エラー表示を消します
		/// </summary>
		public void ResetError()
		{
			try
			{
				_statusMessage = "";
				if (_errorProvider != null) _errorProvider.Clear();
				if (_uStatus == null) _uStatus = UStatusBar.FindUStatus(FindForm());
				if (_uStatus != null) _uStatus.SetText("");
			}
			catch (Exception ex)
			{
				Bf.Errorlog(ex);
			}
		}

		/// <summary>
		/// 入力値のチェック (Uc.Check から呼ばれる)
		/// </summary>
		public bool Check(bool errorShow)
		{
			if (this.Enabled == false || this.Visible == false || _displayOnly) return true;
			string message = CheckText(inputText.Text);
			if (message == "")
			{
				if (errorShow) ResetError();
				return true;
			}
			if (errorShow) SetError(message);
			else _statusMessage = message;
			return false;
		}

		/// <summary>
		/// 入力種別と長さのチェック。エラーの時はメッセージを返す
		/// </summary>
		protected virtual string CheckText(string text)
		{
			string name = _aliasName != "" ? _aliasName : labelCaption.Text;
			if (_textLength > 0 && ByteLength(text) > _textLength)
			{
				return name + "は半角" + _textLength.ToString() + "文字以内で入力して下さい。";
			}
			foreach (char c in text)
			{
				if (!Allowed(c)) return name + "に入力できない文字があります。";
			}
			return "";
		}

		/// <summary>
		/// 入力種別で使える文字か
		/// </summary>
		protected virtual bool Allowed(char c)
		{
			switch (_type)
			{
				case Type.Numeric:
				case Type.Password9:
					return c >= '0' && c <= '9';
				case Type.EMail:
				case Type._Mail:
				case Type.Password:
					return c > ' ' && c < 0x7f;
				case Type.XK:
					return c < 0x7f || (c >= '\uff61' && c <= '\uff9f');
				case Type.Z:
					return !(c < 0x7f || (c >= '\uff61' && c <= '\uff9f'));
				default:
					return true;
			}
		}

		/// <summary>
		/// 半角 1・全角 2 で数えた長さ
		/// </summary>
		private static int ByteLength(string text)
		{
			int length = 0;
			foreach (char c in text)
			{
				length += (c < 0x80 || (c >= '\uff61' && c <= '\uff9f')) ? 1 : 2;
			}
			return length;
		}

		protected virtual void ResizeControl()
		{
			inputText.Left = labelCaption.Width;
			inputText.Width = Math.Max(0, this.Width - labelCaption.Width);
		}

		protected virtual void OnInputResult(InputResultEventArgs e)
		{
			if (InputResult != null) InputResult(this, e);
		}
		#endregion

		#region イベント
		private void UText_Resize(object sender, EventArgs e)
		{
			ResizeControl();
		}

		private void inputText_Enter(object sender, EventArgs e)
		{
			_saveValue = inputText.Text;
			UserEnter(sender, e);
		}

		private void inputText_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (char.IsControl(e.KeyChar)) return;
			if (!Allowed(e.KeyChar))
			{
				e.Handled = true;
				if (_sound) Bf.BeepSound(Bf.SoundType.Error);
			}
		}

		private void inputText_KeyDown(object sender, KeyEventArgs e)
		{
			if (_displayOnly) return;
			switch (e.KeyCode)
			{
				case Keys.F2:
					inputText.Text = "";
					break;
				case Keys.Enter:
					e.Handled = true;
					e.SuppressKeyPress = true;
					Complete();
					if (this.Parent != null) this.Parent.SelectNextControl(this, true, true, true, true);
					break;
			}
		}

		private void inputText_TextChanged(object sender, EventArgs e)
		{
			try
			{
				string text = inputText.Text;
				string added = text.StartsWith(_lastText) ? text.Substring(_lastText.Length) : "";
				_lastText = text;
				if (_displayOnly || inputText.Enabled == false) return;

				if (_furigana && added != "" && InputFurigana != null && IsKana(added))
				{
					InputFurigana(this, new CsInputFuriganaEventArgs(ToKatakana(added)));
				}
				OnInputResult(new InputResultEventArgs(true, "", text, this.Name, false));
			}
			catch (Exception ex)
			{
				Bf.Errorlog(ex);
			}
		}

		private void inputText_Validating(object sender, CancelEventArgs e)
		{
			if (_displayOnly || inputText.Enabled == false) return;
			if (inputText.Text == _saveValue) return;
			Complete();
		}

		/// <summary>
		/// 入力確定: チェックして InputResult (Complete=true) を通知
		/// </summary>
		private void Complete()
		{
			try
			{
				_saveValue = inputText.Text;
				bool result = Check(true);
				OnInputResult(new InputResultEventArgs(result, _statusMessage, inputText.Text, this.Name, true));
			}
			catch (Exception ex)
			{
				Bf.Errorlog(ex);
			}
		}

		private static bool IsKana(string text)
		{
			foreach (char c in text)
			{
				if (!((c >= '\u3041' && c <= '\u3096') || (c >= '\u30a1' && c <= '\u30fc') || (c >= '\uff66' && c <= '\uff9f') || c == ' ' || c == '\u3000')) return false;
			}
			return true;
		}

		private static string ToKatakana(string text)
		{
			char[] chars = text.ToCharArray();
			for (int i = 0; i < chars.Length; i++)
			{
				if (chars[i] >= '\u3041' && chars[i] <= '\u3096') chars[i] = (char)(chars[i] + 0x60);
			}
			return new string(chars);
		}

		private void UserEnter(object sender, EventArgs e)
		{
			try
			{
				if (_displayOnly || inputText.Enabled == false) return;
				string text = _statusMessage != "" ? _statusMessage : _gaidance;
				if (text == "") return;
				if (_uStatus == null) _uStatus = UStatusBar.FindUStatus(FindForm());
				if (_uStatus != null) _uStatus.SetText(text);
			}
			catch { }
		}

		private void UserLeave(object sender, EventArgs e)
		{
			try
			{
				if (_displayOnly || inputText.Focused) return;
				if (_uStatus == null) _uStatus = UStatusBar.FindUStatus(FindForm());
				if (_uStatus != null) _uStatus.SetText("");
			}
			catch { }
		}
		#endregion
	}
}
