/*
 * Carries data about a selected table: a request code, the table as object and as GTable, and a
 * Left/Top position.
 */
using System;

namespace GalviRen
{
    public class TableSelectedEventArgs : System.EventArgs
    {
        public object Table;
        public GTable GTable;
        public int Request = 0;
        public int Left = 0;
        public int Top = 0;

        /// <summary>
        /// Request and Table are set to their defaults again; GTable stays null and Left and Top
        /// stay 0.
        /// </summary>
        public TableSelectedEventArgs()
        {
            this.Request = 0;
            this.Table = null;
        }

        public TableSelectedEventArgs(int request, object table, GTable gTable, int left, int top)
        {
            this.Request = request;
            this.Table = table;
            this.GTable = gTable;
            this.Left = left;
            this.Top = top;
        }
    }
}
