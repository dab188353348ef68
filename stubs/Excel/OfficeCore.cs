// Stand-in for Microsoft.Office.Core's file dialog, as Excel's get_FileDialog (Excel.cs) gives it to
// CSExcel. There is no host to show a dialog: Show takes the proposed InitialFileName as the choice,
// as pressing Save at once would (nothing proposed: cancelled), and Execute saves the active workbook
// under it, adding the workbook's own extension (.xlsx for a new one) to a name that has none.
using System;
using System.IO;

namespace Microsoft.Office.Core
{
    public enum MsoFileDialogType { msoFileDialogSaveAs }

    public class FileDialog
    {
        readonly Microsoft.Office.Interop.Excel.Application application;

        internal FileDialog(Microsoft.Office.Interop.Excel.Application application) { this.application = application; }

        public string InitialFileName { get; set; }

        /// <summary>-1: a file name was chosen; 0: cancelled.</summary>
        public int Show() { return string.IsNullOrEmpty(InitialFileName) ? 0 : -1; }

        public void Execute()
        {
            Microsoft.Office.Interop.Excel.Workbook book = application.ActiveWorkbook;
            string name = InitialFileName;
            if (Path.GetExtension(name) == "") { name += Path.GetExtension(book.Name) == "" ? ".xlsx" : Path.GetExtension(book.Name); }
            book.SaveAs(name, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                Microsoft.Office.Interop.Excel.XlSaveAsAccessMode.xlNoChange, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
        }
    }
}
