using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using GalviRen.Common;

namespace GalviRen.Controls
{
	/// <summary>
	/// 色付きのボタン (グラデーション・テーマ色)。マウスが入るとステータスバーに案内を表示する
	/// </summary>
	public class UButton : Button
	{
		/// <summary>
		/// ボタンの色
		/// </summary>
		public enum ButtonType
		{
			None,
			Cancel,
			Blue,
			DarkRed,
			LightSeaGreen,
			Navy,
			Orange,
			Pink,
			RoyalBlue,
			Silver
		}

		/// <summary>
		/// ボタンの描画方法
		/// </summary>
		public enum ButtonStyles
		{
			Gradation,
			ThemeColor
		}

		private ButtonType _buttonColor = ButtonType.None;
		private ButtonStyles _buttonStyle = ButtonStyles.Gradation;
		private string _gaidance = "";
		private bool _autoChange = false;
		private bool _mouseOver = false;
		private UStatus _uStatus = null;

		public UButton()
		{
			this.MouseEnter += new EventHandler(this.UserEnter);
			this.MouseLeave += new EventHandler(this.UserLeave);
			this.Enter += new EventHandler(this.UserEnter);
			this.Leave += new EventHandler(this.UserLeave);
		}

		[Category("Users"), Description("ボタンの色を指定します。"), DefaultValue(ButtonType.None)]
		public ButtonType ButtonColor
		{
			get { return _buttonColor; }
			set { _buttonColor = value; Invalidate(); }
		}

		[Category("Users"), Description("ボタンの描画方法を指定します。"), DefaultValue(ButtonStyles.Gradation)]
		public ButtonStyles ButtonStyle
		{
			get { return _buttonStyle; }
			set { _buttonStyle = value; Invalidate(); }
		}

		[Category("Users"), Description("マウスがコントロール内にはいった時にステータスバーに表示するメッセージです。"), DefaultValue("")]
		public string Gaidance
		{
			get { return _gaidance; }
			set { _gaidance = value; }
		}

		[Category("Users"), Description("マウスがはいった時に色を明るくします。"), DefaultValue(false)]
		public bool AutoChange
		{
			get { return _autoChange; }
			set { _autoChange = value; }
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
			}
			catch (Exception ex)
			{
				Bf.Errorlog(ex);
			}
		}

		/// <summary>
		/// ButtonColor の色 (None は普通のボタン)
		/// </summary>
		private Color BaseColor()
		{
			switch (_buttonColor)
			{
				case ButtonType.Cancel: return Color.Gray;
				case ButtonType.Blue: return Color.Blue;
				case ButtonType.DarkRed: return Color.DarkRed;
				case ButtonType.LightSeaGreen: return Color.LightSeaGreen;
				case ButtonType.Navy: return Color.Navy;
				case ButtonType.Orange: return Color.Orange;
				case ButtonType.Pink: return Color.HotPink;
				case ButtonType.RoyalBlue: return Color.RoyalBlue;
				case ButtonType.Silver: return Color.Silver;
				default: return Color.Empty;
			}
		}

		protected override void OnPaint(PaintEventArgs pe)
		{
			Color color = BaseColor();
			if (color.IsEmpty)
			{
				base.OnPaint(pe);
				return;
			}
			if (this.Enabled == false) color = Color.FromArgb(160, 160, 160);
			else if (_autoChange && _mouseOver) color = ControlPaint.Light(color);

			Rectangle rect = this.ClientRectangle;
			if (rect.Width <= 0 || rect.Height <= 0) return;
			Graphics g = pe.Graphics;
			if (_buttonStyle == ButtonStyles.Gradation)
			{
				using (LinearGradientBrush brush = new LinearGradientBrush(rect, ControlPaint.LightLight(color), color, LinearGradientMode.Vertical))
				{
					g.FillRectangle(brush, rect);
				}
			}
			else
			{
				using (SolidBrush brush = new SolidBrush(color))
				{
					g.FillRectangle(brush, rect);
				}
			}
			using (Pen pen = new Pen(this.Focused ? Color.Black : ControlPaint.Dark(color)))
			{
				g.DrawRectangle(pen, 0, 0, rect.Width - 1, rect.Height - 1);
			}
			TextRenderer.DrawText(g, this.Text, this.Font, rect, this.Enabled ? this.ForeColor : SystemColors.GrayText, TextFlags());
		}

		/// <summary>
		/// TextAlign を TextRenderer の指定に変換
		/// </summary>
		private TextFormatFlags TextFlags()
		{
			TextFormatFlags flags = TextFormatFlags.WordBreak;
			int align = (int)this.TextAlign;
			if ((align & 0x007) != 0) flags |= TextFormatFlags.Top;
			else if ((align & 0x070) != 0) flags |= TextFormatFlags.VerticalCenter;
			else flags |= TextFormatFlags.Bottom;
			if ((align & 0x111) != 0) flags |= TextFormatFlags.Left;
			else if ((align & 0x222) != 0) flags |= TextFormatFlags.HorizontalCenter;
			else flags |= TextFormatFlags.Right;
			return flags;
		}

		private void UserEnter(object sender, EventArgs e)
		{
			try
			{
				_mouseOver = true;
				if (_autoChange) Invalidate();
				if (_gaidance == "" || this.Enabled == false) return;
				if (_uStatus == null) _uStatus = UStatusBar.FindUStatus(FindForm());
				if (_uStatus != null) _uStatus.SetText(_gaidance);
			}
			catch { }
		}

		private void UserLeave(object sender, EventArgs e)
		{
			try
			{
				_mouseOver = false;
				if (_autoChange) Invalidate();
				if (_gaidance == "") return;
				if (_uStatus == null) _uStatus = UStatusBar.FindUStatus(FindForm());
				if (_uStatus != null) _uStatus.SetText("");
			}
			catch { }
		}
	}
}
