using System;

namespace GalviRen.Controls
{
	/// <summary>
	/// 電話番号の入力 (数字・ハイフン・括弧)
	/// </summary>
	public class UTel : UText
	{
		public UTel()
		{
			this.inputText.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.TextLength = 20;
		}

		protected override bool Allowed(char c)
		{
			return (c >= '0' && c <= '9') || c == '-' || c == '(' || c == ')';
		}
	}
}
