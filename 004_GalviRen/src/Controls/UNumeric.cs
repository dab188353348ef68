using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using GalviRen.Common;

namespace GalviRen.Controls
{
	/// <summary>
	/// タイトル・単位付きの数値入力。Value は Format で表示する
	/// </summary>
	public class UNumeric : UText
	{
		/// <summary>
		/// 入力種別 (Code: 0 以上の整数, Numeral: 整数, Numeric: 小数を含む数値)
		/// </summary>
		public new enum Type
		{
			Code,
			Numeral,
			Numeric
		}

		private Label labelUnit;
		private Type _type = Type.Code;
		private decimal _value = 0;
		private string _format = "";
		private bool _internal = false;

		public UNumeric()
		{
			this.labelUnit = new Label();
			this.labelUnit.TextAlign = ContentAlignment.MiddleLeft;
			this.labelUnit.Size = new Size(0, 18);
			this.labelUnit.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
			this.Controls.Add(this.labelUnit);
			this.inputText.TextAlign = HorizontalAlignment.Right;
			this.inputText.ImeMode = ImeMode.Disable;
			this.inputText.Leave += new EventHandler(this.inputText_Leave);
		}

		[Category("Users"), Description("入力種別を指定します。"), DefaultValue(Type.Code)]
		public new Type InputType
		{
			get { return _type; }
			set { _type = value; }
		}

		[Category("Users"), Description("数値の表示書式 (decimal.ToString の書式)"), DefaultValue("")]
		public string Format
		{
			get { return _format; }
			set { _format = value ?? ""; ShowValue(); }
		}

		[Category("Users"), Description("数値")]
		public decimal Value
		{
			get { return _value; }
			set { _value = value; ShowValue(); }
		}

		[Category("Users"), Description("単位 (入力欄の右に表示する文字)"), DefaultValue("")]
		public string UnitCaption
		{
			get { return labelUnit.Text; }
			set { labelUnit.Text = value; }
		}

		[Category("Users"), Description("単位の幅を指定します"), DefaultValue(0)]
		public int UnitWidth
		{
			get { return labelUnit.Width; }
			set { labelUnit.Width = value; ResizeControl(); }
		}

		/// <summary>
		/// スタイル設定 (Uc.Setup から呼ばれる)
		/// </summary>
		public void Setup(bool gradation)
		{
			try
			{
				if (gradation == false) return;
				this.Font = new Font(Global.DefaultFontName, Global.DefaultFontSize, FontStyle.Regular, GraphicsUnit.Point, ((System.Byte)(128)));
				this.ForeColor = Global.Input3DNormalColor;
			}
			catch (Exception ex)
			{
				Bf.Errorlog(ex);
			}
		}

		protected override bool Allowed(char c)
		{
			if (c >= '0' && c <= '9') return true;
			if (_type == Type.Code) return false;
			return c == '-' || c == ',' || (_type == Type.Numeric && c == '.');
		}

		protected override string CheckText(string text)
		{
			decimal value;
			string name = this.AliasName != "" ? this.AliasName : this.Caption;
			if (!TryParse(text, out value)) return name + "は数値で入力して下さい。";
			if (_type != Type.Numeric && value != decimal.Truncate(value)) return name + "は整数で入力して下さい。";
			if (_type == Type.Code && value < 0) return name + "は 0 以上で入力して下さい。";
			return "";
		}

		protected override void OnInputResult(InputResultEventArgs e)
		{
			if (_internal) return;
			decimal value;
			if (TryParse(this.Text, out value)) _value = value;
			base.OnInputResult(new InputResultEventArgs(e.Result, e.ResultMessage, _value, e.ControlName, e.Complete));
		}

		protected override void ResizeControl()
		{
			base.ResizeControl();
			if (labelUnit == null) return;
			inputText.Width = Math.Max(0, this.Width - inputText.Left - labelUnit.Width);
			labelUnit.Location = new Point(inputText.Right, 0);
			labelUnit.Height = this.Height;
		}

		private static bool TryParse(string text, out decimal value)
		{
			text = (text ?? "").Replace(",", "").Trim();
			if (text == "") { value = 0; return true; }
			return decimal.TryParse(text, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out value);
		}

		/// <summary>
		/// Value を Format で表示 (InputResult は出さない)
		/// </summary>
		private void ShowValue()
		{
			_internal = true;
			try
			{
				this.Text = _format == "" ? _value.ToString(CultureInfo.InvariantCulture) : _value.ToString(_format, CultureInfo.InvariantCulture);
			}
			finally
			{
				_internal = false;
			}
		}

		private void inputText_Leave(object sender, EventArgs e)
		{
			decimal value;
			if (TryParse(this.Text, out value)) { _value = value; ShowValue(); }
		}
	}
}
