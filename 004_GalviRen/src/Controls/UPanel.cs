/*
 * A panel that paints itself: a diagonal gradient from BackColor to white inset by two pixels, a
 * white inner border and a BackColor outer border, with TitleText drawn at (10,10). Resizes are
 * batched: the first resize hooks Application.Idle, and the idle handler redraws once and unhooks.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace GalviRen.Controls
{
	public class UPanel : Panel
	{
		private System.ComponentModel.IContainer components = null;

		public UPanel()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}

		/// ------------------------------------------------------------
		/// <summary>
		/// 画面に表示するテキストを取得/設定します。
		/// </summary>
		/// <value>
		/// 表示する文字列です。</value>
		/// ------------------------------------------------------------
        [Category("表示")]
        [DefaultValue("")]
        [Description("パネル上に表示するテキストです。")]

		public string TitleText
		{
			get
			{
				return panelTitleText;
			}
			set
			{
				panelTitleText = value;
				// Triggers a repaint so the new text shows.
				this.Invalidate();
			}
		}
		private string panelTitleText = "";

		protected override void OnPaint(PaintEventArgs pe)
		{
			DrawPanel(pe.Graphics);
        }

		private void DrawPanel(Graphics g)
		{
			Rectangle r = ClientRectangle;
			// A panel 4 pixels or smaller in either direction draws nothing.
			if((r.Width <= 4) || (r.Height <= 4))
			{
				return;
			}
			
			r.Inflate(-2, -2);

			// パネル内
			LinearGradientBrush panelBrush = new LinearGradientBrush(r, BackColor, Color.White, LinearGradientMode.ForwardDiagonal);
			g.FillRectangle(panelBrush, r);
			panelBrush.Dispose();

			// 外枠
			r.Width -= 1;
			r.Height -= 1;
			r.Inflate(1, 1);
			g.DrawRectangle(new Pen(Color.White, 1), r);
			r.Inflate(1, 1);
			g.DrawRectangle(new Pen(BackColor, 1), r);

			// 文字
			SolidBrush stringBrush = new SolidBrush(ForeColor);
			g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

			g.DrawString(TitleText, Font, stringBrush, 10, 10);

			stringBrush.Dispose();
		}

		private EventArgs resizeEeventArgs = null;

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			// A non-null value means an idle redraw is already pending, so later resizes add no
			// extra handlers.
			if(resizeEeventArgs == null)
			{
				resizeEeventArgs = e;
				Application.Idle += new EventHandler(OnIdleInvalidate);
			}
		}

		private void OnIdleInvalidate(object s, EventArgs e)
		{
			if(resizeEeventArgs != null)
			{
				Invalidate();
				resizeEeventArgs = null;
				Application.Idle -= new EventHandler(OnIdleInvalidate);
			}
		}
	}
} // GalviRen.Controls
