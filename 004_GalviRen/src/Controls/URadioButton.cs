using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace GalviRen.Controls
{
	/// <summary>
	/// マウスが入るとステータスバーに案内を表示するラジオボタン
	/// </summary>
	public class URadioButton : RadioButton
	{
		private string _gaidance = "";
		private UStatus _uStatus = null;

		public URadioButton()
		{
			this.MouseEnter += new EventHandler(this.UserEnter);
			this.MouseLeave += new EventHandler(this.UserLeave);
			this.Enter += new EventHandler(this.UserEnter);
			this.Leave += new EventHandler(this.UserLeave);
		}

		[Category("Users"), Description("マウスがコントロール内にはいった時にステータスバーに表示するメッセージです。"), DefaultValue("")]
		public string Gaidance
		{
			get { return _gaidance; }
			set { _gaidance = value; }
		}

		private void UserEnter(object sender, EventArgs e)
		{
			try
			{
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
				if (_gaidance == "") return;
				if (_uStatus == null) _uStatus = UStatusBar.FindUStatus(FindForm());
				if (_uStatus != null) _uStatus.SetText("");
			}
			catch { }
		}
	}
}
