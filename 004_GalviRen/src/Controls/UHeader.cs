using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using GalviRen.Common;

namespace GalviRen.Controls
{
	/// <summary>
	/// フォームの上端に置く見出し帯 (グラデーションの上にフォームのタイトルを描く)
	/// </summary>
	public class UHeader : UserControl
	{
		public UHeader()
		{
			this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
			this.Size = new Size(400, 32);
			this.TabStop = false;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Rectangle rect = this.ClientRectangle;
			if (rect.Width <= 0 || rect.Height <= 0) return;
			using (LinearGradientBrush brush = new LinearGradientBrush(rect, Color.RoyalBlue, Color.LightSteelBlue, LinearGradientMode.Horizontal))
			{
				e.Graphics.FillRectangle(brush, rect);
			}
			Form form = this.FindForm();
			string title = form != null ? form.Text : "";
			using (Font font = new Font(Global.DefaultFontName, Global.DefaultFontSize + 3, FontStyle.Bold))
			{
				TextRenderer.DrawText(e.Graphics, title, font, new Rectangle(8, 0, rect.Width - 8, rect.Height), Color.White, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
			}
		}
	}
}
