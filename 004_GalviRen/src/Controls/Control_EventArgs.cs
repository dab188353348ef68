/*
 * Event argument types for a sheet control: the select and double-click types record header flags,
 * mouse button, row, column, click position and a tag, while the others carry a settings structure
 * or a menu id.
 */
using System;
using System.Windows.Forms;

namespace GalviRen.Controls
{
    #region SheetSelectedEventArgs
    public class SheetSelectedEventArgs: EventArgs
	{
		public bool RowHeader = false;		//行ヘッダーかどうか
		public bool ColumnHeader = false;	//列ヘッダーかどうか
		public MouseButtons Button;	//どのマウスボタンが押されたか
		public int Row = 0;		//選択された行
		public int Col = 0;		//選択された列
		public int X;			//クリックされた位置
		public int Y;			//クリックされた位置
		public object Tag = null;

		/// <summary>
		/// Copies every argument into the public field of the same meaning.
		/// </summary>
		public SheetSelectedEventArgs(bool rowHeader, bool columnHeader, MouseButtons button, int row, int col, int x, int y, object tag)
		{
			this.RowHeader = rowHeader;
			this.ColumnHeader = columnHeader;
			this.Button = button;
			this.Row = row;
			this.Col = col;
			this.X = x;
			this.Y = y;
			this.Tag = tag;
		}

        /// <summary>
        /// Fields keep their defaults: false flags, row and column 0, null tag.
        /// </summary>
        public SheetSelectedEventArgs()
        {
        }
    }
    #endregion

    /// <summary>
    /// Same fields as SheetSelectedEventArgs but no constructors, so callers fill them by object
    /// initializer.
    /// </summary>
    public class SheetDoubleClickEventArgs: EventArgs
    {
		public bool RowHeader = false;
		public bool ColumnHeader = false;
		public MouseButtons Button;
		public int Row = 0;
		public int Col = 0;
		public int X;
		public int Y;
		public object Tag = null;
    }

    public class SheetSettingCompleteEventArgs: EventArgs
    {
        public SheetHandling.StructPara P;
    }

    public class SheetMenuItemSelectedEventArgs : EventArgs
    {
        public string MenuId;
    }
}
