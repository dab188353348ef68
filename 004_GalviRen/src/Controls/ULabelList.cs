using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using GalviRen.Common;

namespace GalviRen.Controls
{
	/// <summary>
	/// 表示条件 (SheetHandling.StructPara の FlagName/Flag) をラベルで並べる。
	/// クリックで表示・非表示を切り替えて LabelClick で通知する
	/// </summary>
	public class ULabelList : UserControl
	{
		public delegate void CsLabelClickEventHandler(object sender, CsLabelClickEventArgs e);

		[Category("Users"), Description("ラベルがクリックされた時に通知します。")]
		public event CsLabelClickEventHandler LabelClick;

		private int[] _flag = new int[0];
		private bool _click = true;

		public ULabelList()
		{
			this.Size = new Size(400, 18);
		}

		/// <summary>
		/// 条件を表示します (click: クリックで切り替えられるか)
		/// </summary>
		public void SetData(SheetHandling.StructPara p, bool click)
		{
			try
			{
				_click = click;
				_flag = p.Flag == null ? new int[0] : (int[])p.Flag.Clone();
				this.SuspendLayout();
				this.Controls.Clear();
				int x = 0;
				for (int i = 0; p.FlagName != null && i < p.FlagName.Length; i++)
				{
					if (p.FlagName[i] == null || p.FlagName[i] == "") break;
					Label label = new Label();
					label.AutoSize = true;
					label.Text = p.FlagName[i];
					label.Tag = i;
					label.Location = new Point(x, 2);
					label.ForeColor = Bf.SetForeColor(p.FlagColor != null && i < p.FlagColor.Length ? p.FlagColor[i] : "");
					if (_click) label.Cursor = Cursors.Hand;
					label.Click += new EventHandler(this.label_Click);
					SetStyle(label);
					this.Controls.Add(label);
					x += label.PreferredWidth + 8;
				}
				this.ResumeLayout(false);
			}
			catch (Exception ex)
			{
				Bf.Errorlog(ex);
			}
		}

		// 表示しない条件 (Flag=1) は取り消し線
		private void SetStyle(Label label)
		{
			int i = (int)label.Tag;
			bool on = i >= _flag.Length || _flag[i] == 0;
			label.Font = new Font(this.Font, on ? FontStyle.Regular : FontStyle.Strikeout);
		}

		private void label_Click(object sender, EventArgs e)
		{
			try
			{
				if (!_click) return;
				Label label = (Label)sender;
				int i = (int)label.Tag;
				if (i >= _flag.Length) return;
				_flag[i] = _flag[i] == 0 ? 1 : 0;
				SetStyle(label);
				if (LabelClick != null) LabelClick(this, new CsLabelClickEventArgs(i, _flag[i]));
			}
			catch (Exception ex)
			{
				Bf.Errorlog(ex);
			}
		}
	}

	/// <summary>
	/// ULabelList のクリックの引数 (Index: 条件の番号, Status: 0 表示 1 非表示)
	/// </summary>
	public class CsLabelClickEventArgs : EventArgs
	{
		public int Index;
		public int Status;

		public CsLabelClickEventArgs(int index, int status)
		{
			Index = index;
			Status = status;
		}
	}
}
