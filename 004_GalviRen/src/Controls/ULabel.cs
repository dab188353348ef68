using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GalviRen.Controls
{
	/// <summary>
	/// 枠線の色を指定できるラベル
	/// </summary>
	public class ULabel : Label
	{
		/// <summary>
		/// 枠の形 (Panel: 枠線で囲む)
		/// </summary>
		public enum LabelStyles
		{
			None,
			Panel
		}

		/// <summary>
		/// 用途 (Header: 見出し。下線を引く)
		/// </summary>
		public enum LabelUsages
		{
			None,
			Header
		}

		private Color _borderColor = Color.Gray;
		private LabelStyles _labelStyle = LabelStyles.None;
		private LabelUsages _labelUsage = LabelUsages.None;

		[Category("Users"), Description("枠線の色を指定します。")]
		public Color BorderColor
		{
			get { return _borderColor; }
			set { _borderColor = value; Invalidate(); }
		}

		[Category("Users"), Description("枠の形を指定します。"), DefaultValue(LabelStyles.None)]
		public LabelStyles LabelStyle
		{
			get { return _labelStyle; }
			set { _labelStyle = value; Invalidate(); }
		}

		[Category("Users"), Description("ラベルの用途を指定します。"), DefaultValue(LabelUsages.None)]
		public LabelUsages LabelUsage
		{
			get { return _labelUsage; }
			set { _labelUsage = value; Invalidate(); }
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			using (Pen pen = new Pen(_borderColor))
			{
				if (_labelStyle == LabelStyles.Panel)
				{
					e.Graphics.DrawRectangle(pen, 0, 0, this.Width - 1, this.Height - 1);
				}
				else if (_labelUsage == LabelUsages.Header)
				{
					e.Graphics.DrawLine(pen, 0, this.Height - 1, this.Width - 1, this.Height - 1);
				}
			}
		}
	}
}
