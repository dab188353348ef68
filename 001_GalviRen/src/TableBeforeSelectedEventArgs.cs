/*
 * Carries data about a table about to be selected; its fields are public and writable, so any
 * handler holding this object can change Cancel.
 */
using System;

namespace GalviRen
{
    public class TableBeforeSelectedEventArgs : System.EventArgs
    {
        public int Request = 0;
        public object Table = null;
        public GTable GTable = null;
        public bool Cancel = false;

        /// <summary>
        /// All fields keep their initializer values: Request 0, Table and GTable null, Cancel
        /// false.
        /// </summary>
        public TableBeforeSelectedEventArgs()
        {

        }

        public TableBeforeSelectedEventArgs(int request, object table, GTable gTable, bool cancel)
        {
            this.Request = request;
            this.Table = table;
            this.GTable = gTable;
            this.Cancel = cancel;
        }
    }
}
