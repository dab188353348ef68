// Stand-in for Excel's COM interop (Microsoft.Office.Interop.Excel), for CSExcel. Excel is a host
// program and there is none here, so only the members CSExcel calls are given. A workbook is kept in
// memory as an EPPlus 4.5.3.3 package (cells, merges, styles, column widths, page setup):
// Workbooks.Open really reads the file and Workbook.SaveAs really writes it (Office Open XML, whatever
// the extension; encrypted when a password is given). With no host, Workbook.PrintOut cannot print
// and throws NotSupportedException, and the file dialog (OfficeCore.cs) shows nothing. Windows
// paths ("\") use the local separator; a relative file name is taken from the Documents folder, as
// Excel's default folder.
using System;
using System.Collections.Generic;
using System.IO;
using OfficeOpenXml;
using OfficeOpenXml.Style;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlSaveAsAccessMode { xlNoChange }
    public enum XlPattern { xlPatternSolid }
    public enum XlHAlign { xlHAlignLeft, xlHAlignCenter, xlHAlignRight }
    public enum XlVAlign { xlVAlignTop, xlVAlignCenter, xlVAlignBottom }
    public enum XlLineStyle { xlContinuous }
    public enum XlBorderWeight { xlThin }
    public enum XlPageOrientation { xlLandscape }

    public class ApplicationClass : Application { }

    public class Application
    {
        public Application() { Workbooks = new Workbooks(); DisplayAlerts = true; }

        public Workbooks Workbooks { get; private set; }
        public Workbook ActiveWorkbook { get { return Workbooks.Active; } }
        // Nothing here asks or shows progress, so these are only kept.
        public bool DisplayAlerts { get; set; }
        public bool DisplayInfoWindow { get; set; }

        public Microsoft.Office.Core.FileDialog get_FileDialog(Microsoft.Office.Core.MsoFileDialogType fileDialogType)
        {
            return new Microsoft.Office.Core.FileDialog(this);
        }

        public void Quit() { Workbooks.Close(); }

        internal static FileInfo File(string name)
        {
            string path = Path.DirectorySeparatorChar == '\\' ? name : name.Replace('\\', Path.DirectorySeparatorChar);
            return new FileInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), path));
        }
    }

    public class Workbooks
    {
        readonly List<Workbook> books = new List<Workbook>();
        int added;

        internal Workbook Active { get { return books.Count == 0 ? null : books[books.Count - 1]; } }

        /// <summary>By position from 1, or by name.</summary>
        public Workbook this[object index]
        {
            get
            {
                if (index is int) { return books[(int)index - 1]; }
                foreach (Workbook book in books)
                {
                    if (string.Equals(book.Name, index as string, StringComparison.OrdinalIgnoreCase)) { return book; }
                }
                throw new ArgumentException("no open workbook " + index);
            }
        }

        /// <summary>A new workbook of three sheets, or a copy of the template file.</summary>
        public Workbook Add(object Template)
        {
            ExcelPackage package;
            if (Template is string) { package = Load(Template as string, null); }
            else
            {
                package = new ExcelPackage();
                for (int i = 1; i <= 3; i++) { package.Workbook.Worksheets.Add("Sheet" + i); }
            }
            added++;
            return Opened(new Workbook(this, package, "Book" + added, null));
        }

        public Workbook Open(object Filename, object UpdateLinks, object ReadOnly, object Format, object Password,
            object WriteResPassword, object IgnoreReadOnlyRecommended, object Origin, object Delimiter, object Editable,
            object Notify, object Converter, object AddToMru, object Local, object CorruptLoad)
        {
            FileInfo file = Application.File((string)Filename);
            return Opened(new Workbook(this, Load(file.FullName, Password as string), file.Name, file.FullName));
        }

        /// <summary>Closes every workbook without saving.</summary>
        public void Close()
        {
            while (books.Count > 0) { books[books.Count - 1].Close(false, Type.Missing, Type.Missing); }
        }

        internal void Remove(Workbook book) { books.Remove(book); }

        Workbook Opened(Workbook book)
        {
            books.Add(book);
            return book;
        }

        static ExcelPackage Load(string name, string password)
        {
            FileInfo file = Application.File(name);
            if (!file.Exists) { throw new FileNotFoundException("no workbook " + file.FullName, file.FullName); }
            return string.IsNullOrEmpty(password) ? new ExcelPackage(file) : new ExcelPackage(file, password);
        }
    }

    public class Workbook
    {
        readonly Workbooks books;
        readonly ExcelPackage package;
        string fullName;

        internal Workbook(Workbooks books, ExcelPackage package, string name, string fullName)
        {
            this.books = books;
            this.package = package;
            this.fullName = fullName;
            Name = name;
            Worksheets = new Sheets(package);
        }

        public string Name { get; private set; }
        public Sheets Worksheets { get; private set; }

        public void SaveAs(object Filename, object FileFormat, object Password, object WriteResPassword,
            object ReadOnlyRecommended, object CreateBackup, XlSaveAsAccessMode AccessMode, object ConflictResolution,
            object AddToMru, object TextCodepage, object TextVisualLayout, object Local)
        {
            FileInfo file = Application.File((string)Filename);
            string password = Password as string;
            if (string.IsNullOrEmpty(password)) { package.SaveAs(file); }
            else { package.SaveAs(file, password); }
            Name = file.Name;
            fullName = file.FullName;
        }

        public void PrintOut(object From, object To, object Copies, object Preview, object ActivePrinter,
            object PrintToFile, object Collate, object PrToFileName)
        {
            throw new NotSupportedException("Printing a workbook needs Excel, which is not here: save the workbook and print the file.");
        }

        public void Close(object SaveChanges, object Filename, object RouteWorkbook)
        {
            if (SaveChanges is bool && (bool)SaveChanges)
            {
                SaveAs(Filename as string ?? fullName, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                    XlSaveAsAccessMode.xlNoChange, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
            }
            books.Remove(this);
            package.Dispose();
        }
    }

    public class Sheets
    {
        readonly ExcelPackage package;

        internal Sheets(ExcelPackage package) { this.package = package; }

        /// <summary>By position from 1, or by name.</summary>
        public Worksheet this[object index]
        {
            get
            {
                int position = 0;
                foreach (ExcelWorksheet sheet in package.Workbook.Worksheets)
                {
                    position++;
                    if ((index is int && (int)index == position) ||
                        string.Equals(sheet.Name, index as string, StringComparison.OrdinalIgnoreCase))
                    {
                        return new Worksheet(sheet);
                    }
                }
                throw new ArgumentException("no worksheet " + index);
            }
        }
    }

    public class Worksheet
    {
        readonly ExcelWorksheet sheet;

        internal Worksheet(ExcelWorksheet sheet) { this.sheet = sheet; }

        /// <summary>"A1" or "A1:C3"; with Cell2, the range from Cell1 to Cell2.</summary>
        public Range get_Range(object Cell1, object Cell2)
        {
            string address = (string)Cell1;
            if (Cell2 is string) { address += ":" + Cell2; }
            return new Range(sheet, address);
        }

        public PageSetup PageSetup { get { return new PageSetup(sheet.PrinterSettings); } }
    }

    public class Range
    {
        readonly ExcelWorksheet sheet;
        readonly ExcelAddress address;

        internal Range(ExcelWorksheet sheet, string address)
        {
            this.sheet = sheet;
            this.address = new ExcelAddress(address);
        }

        ExcelRange Cells { get { return sheet.Cells[address.Address]; } }

        /// <summary>One value for every cell, or a two-dimensional array laid from the top left cell.</summary>
        public object Value2
        {
            set
            {
                object[,] values = value as object[,];
                for (int row = address.Start.Row; row <= address.End.Row; row++)
                {
                    for (int col = address.Start.Column; col <= address.End.Column; col++)
                    {
                        if (values == null) { sheet.Cells[row, col].Value = value; continue; }
                        int i = row - address.Start.Row + values.GetLowerBound(0);
                        int j = col - address.Start.Column + values.GetLowerBound(1);
                        if (i <= values.GetUpperBound(0) && j <= values.GetUpperBound(1)) { sheet.Cells[row, col].Value = values[i, j]; }
                    }
                }
            }
        }

        /// <summary>The top left cell as shown.</summary>
        public string Text { get { return sheet.Cells[address.Start.Row, address.Start.Column].Text; } }

        /// <summary>Merges the range (with Across, each row of it); merges it overlaps are undone first.</summary>
        public void Merge(object Across)
        {
            List<string> overlapped = new List<string>();
            foreach (string merged in sheet.MergedCells)
            {
                ExcelAddress m = new ExcelAddress(merged);
                if (m.Start.Row <= address.End.Row && address.Start.Row <= m.End.Row &&
                    m.Start.Column <= address.End.Column && address.Start.Column <= m.End.Column) { overlapped.Add(merged); }
            }
            foreach (string merged in overlapped) { sheet.Cells[merged].Merge = false; }
            if (address.Start.Column == address.End.Column && (address.Start.Row == address.End.Row || Across is true)) { return; }
            if (Across is true)
            {
                for (int row = address.Start.Row; row <= address.End.Row; row++)
                {
                    sheet.Cells[row, address.Start.Column, row, address.End.Column].Merge = true;
                }
            }
            else { Cells.Merge = true; }
        }

        /// <summary>Width of every column of the range, in characters.</summary>
        public double ColumnWidth
        {
            set
            {
                for (int col = address.Start.Column; col <= address.End.Column; col++) { sheet.Column(col).Width = value; }
            }
        }

        public XlHAlign HorizontalAlignment
        {
            set
            {
                Cells.Style.HorizontalAlignment = value == XlHAlign.xlHAlignCenter ? ExcelHorizontalAlignment.Center
                    : value == XlHAlign.xlHAlignRight ? ExcelHorizontalAlignment.Right : ExcelHorizontalAlignment.Left;
            }
        }

        public XlVAlign VerticalAlignment
        {
            set
            {
                Cells.Style.VerticalAlignment = value == XlVAlign.xlVAlignCenter ? ExcelVerticalAlignment.Center
                    : value == XlVAlign.xlVAlignBottom ? ExcelVerticalAlignment.Bottom : ExcelVerticalAlignment.Top;
            }
        }

        public Borders Borders { get { return new Borders(Cells); } }
        public Font Font { get { return new Font(Cells); } }
        public Interior Interior { get { return new Interior(Cells); } }
    }

    /// <summary>Every edge of every cell of a range: its outline and inside lines.</summary>
    public class Borders
    {
        readonly ExcelRange cells;

        internal Borders(ExcelRange cells) { this.cells = cells; }

        // A continuous thin line is the one kind there is.
        public XlLineStyle LineStyle { set { Draw(ExcelBorderStyle.Thin); } }
        public XlBorderWeight Weight { set { Draw(ExcelBorderStyle.Thin); } }

        void Draw(ExcelBorderStyle style)
        {
            Border border = cells.Style.Border;
            border.Top.Style = style;
            border.Bottom.Style = style;
            border.Left.Style = style;
            border.Right.Style = style;
        }
    }

    public class Font
    {
        readonly ExcelRange cells;

        internal Font(ExcelRange cells) { this.cells = cells; }

        public double Size { set { cells.Style.Font.Size = (float)value; } }
    }

    public class Interior
    {
        readonly ExcelRange cells;

        internal Interior(ExcelRange cells) { this.cells = cells; }

        /// <summary>Colour 1..56 of the workbook's palette (entries 8..63 of the file's indexed colours); the fill becomes solid.</summary>
        public int ColorIndex
        {
            set
            {
                cells.Style.Fill.PatternType = ExcelFillStyle.Solid;
                cells.Style.Fill.BackgroundColor.Indexed = value + 7;
            }
        }

        public XlPattern Pattern { set { cells.Style.Fill.PatternType = ExcelFillStyle.Solid; } }
    }

    /// <summary>Margins in points.</summary>
    public class PageSetup
    {
        readonly ExcelPrinterSettings settings;

        internal PageSetup(ExcelPrinterSettings settings) { this.settings = settings; }

        public XlPageOrientation Orientation { set { settings.Orientation = eOrientation.Landscape; } }
        public double TopMargin { set { settings.TopMargin = Inches(value); } }
        public double BottomMargin { set { settings.BottomMargin = Inches(value); } }
        public double LeftMargin { set { settings.LeftMargin = Inches(value); } }
        public double RightMargin { set { settings.RightMargin = Inches(value); } }

        static decimal Inches(double points) { return (decimal)points / 72; }
    }
}
