// Replacement for FarPoint Spread (see Types.cs): the sheet model. A SheetView holds rows and columns
// (Row, Column: size, visibility, style), the cells of each row, the column and row headers, the
// selections, sorting, merging and auto-filters. Every change is reported to the FpSpread showing it.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FarPoint.Win.Spread.CellType;
using FarPoint.Win.Spread.Model;

namespace FarPoint.Win.Spread
{
    internal class CellData
    {
        public object Value, Tag;
        public Color ForeColor = Color.Empty, BackColor = Color.Empty;
        public Font Font;
        public BaseCellType CellType;
        public CellHorizontalAlignment HorizontalAlignment;
        public CellVerticalAlignment VerticalAlignment;
        public int ColumnSpan = 1, RowSpan = 1;
    }

    /// <summary>Common part of Row and Column: size, visibility and the style their cells inherit.</summary>
    public abstract class Band
    {
        internal SheetView Sheet;
        internal List<Band> Owner;      // the list the band is in (null for a Default)
        internal Band Default;
        internal bool IsRow;
        internal float? OwnSize;
        internal List<CellData> Cells = new List<CellData>();       // cells of a row, by column
        internal List<CellData> HeaderCells = new List<CellData>(); // row header cells of a row, by header column
        private Color _fore = Color.Empty, _back = Color.Empty;
        private Font _font;
        private bool _locked, _visible = true, _resizable = true;
        private BaseCellType _cellType;
        private CellHorizontalAlignment _h;
        private CellVerticalAlignment _v;
        private string _label = "";

        internal float Size
        {
            get { return OwnSize ?? (Default != null ? Default.Size : (IsRow ? 20F : 60F)); }
            set { OwnSize = value; Changed(); }
        }
        public int Index { get { return Owner == null ? -1 : Owner.IndexOf(this); } }
        public Color ForeColor { get { return _fore; } set { _fore = value; Changed(); } }
        public Color BackColor { get { return _back; } set { _back = value; Changed(); } }
        public Font Font { get { return _font; } set { _font = value; Changed(); } }
        public bool Locked { get { return _locked; } set { _locked = value; Changed(); } }
        public bool Visible { get { return _visible; } set { _visible = value; Changed(); } }
        public bool Resizable { get { return _resizable; } set { _resizable = value; Changed(); } }
        public BaseCellType CellType { get { return _cellType; } set { _cellType = value; Changed(); } }
        public CellHorizontalAlignment HorizontalAlignment { get { return _h; } set { _h = value; Changed(); } }
        public CellVerticalAlignment VerticalAlignment { get { return _v; } set { _v = value; Changed(); } }
        public string Label { get { return _label; } set { _label = value ?? ""; Changed(); } }
        public object Tag { get; set; }
        public GradientHeaderRenderer Renderer { get; set; }
        public LineBorder Border { get; set; }

        internal void Changed() { Sheet?.Owner?.BandChanged(Sheet, this); }
    }

    public class Row : Band
    {
        internal Row(SheetView sheet, List<Band> owner, Band def) { Sheet = sheet; Owner = owner; Default = def; IsRow = true; }
        public float Height { get { return Size; } set { Size = value; } }

        /// <summary>Height the row's texts need at their column widths and fonts.</summary>
        public float GetPreferredHeight()
        {
            int h = 0, r = Index;
            for (int c = 0; Sheet != null && r >= 0 && c < Sheet.ColumnCount; c++)
            {
                if (!Sheet.ColList[c].Visible) continue;
                string t = Sheet.GetText(r, c);
                Font f = Sheet.FontAt(r, c);
                var size = TextRenderer.MeasureText(t.Length == 0 ? " " : t, f, new Size(Math.Max(1, (int)Sheet.ColList[c].Size - 4), 0),
                    TextFormatFlags.WordBreak | TextFormatFlags.TextBoxControl);
                h = Math.Max(h, size.Height + 4);
            }
            return h == 0 ? Size : h;
        }
    }

    public class Column : Band
    {
        internal Column(SheetView sheet, List<Band> owner, Band def) { Sheet = sheet; Owner = owner; Default = def; IsRow = false; }
        public float Width { get { return Size; } set { Size = value; } }
        private bool _filter;
        public bool AllowAutoFilter { get { return _filter; } set { _filter = value; Sheet?.Notify(-2, -2); } }
    }

    public class Rows
    {
        internal readonly List<Band> List;
        private readonly SheetView _sheet;
        internal Rows(SheetView sheet, List<Band> list, float defaultHeight)
        {
            _sheet = sheet; List = list; Default = new Row(sheet, null, null) { OwnSize = defaultHeight };
        }
        public Row Default { get; }
        public int Count { get { return List.Count; } }
        public Row this[int index] { get { return (Row)List[index]; } }
        public Row Get(int index) { return this[index]; }
        public void Remove(int row, int count) { _sheet.RemoveRows(row, count); }
        internal void Resize(int n)
        {
            while (List.Count > n) List.RemoveAt(List.Count - 1);
            while (List.Count < n) List.Add(new Row(_sheet, List, Default));
        }
    }

    public class Columns
    {
        internal readonly List<Band> List;
        private readonly SheetView _sheet;
        internal Columns(SheetView sheet, List<Band> list, float defaultWidth)
        {
            _sheet = sheet; List = list; Default = new Column(sheet, null, null) { OwnSize = defaultWidth };
        }
        public Column Default { get; }
        public int Count { get { return List.Count; } }
        public Column this[int index] { get { return (Column)List[index]; } }
        public Column Get(int index) { return this[index]; }
        internal void Resize(int n)
        {
            while (List.Count > n) List.RemoveAt(List.Count - 1);
            while (List.Count < n) List.Add(new Column(_sheet, List, Default));
        }
    }

    /// <summary>One cell or a block of cells; reading gives the first cell, writing sets them all.</summary>
    public class Cell
    {
        private readonly SheetView _s;
        private readonly int _area, _r1, _c1, _r2, _c2; // area 0 data, 1 column header, 2 row header

        internal Cell(SheetView s, int area, int r1, int c1, int r2, int c2)
        {
            _s = s; _area = area; _r1 = r1; _c1 = c1; _r2 = Math.Max(r1, r2); _c2 = Math.Max(c1, c2);
        }

        private CellData First { get { return _s.Data(_area, _r1, _c1, false) ?? new CellData(); } }

        private void Set(Action<CellData, int, int> set)
        {
            for (int r = _r1; r <= _r2; r++)
                for (int c = _c1; c <= _c2; c++)
                {
                    var d = _s.Data(_area, r, c, true);
                    if (d == null) continue;
                    set(d, r, c);
                    if (_area == 0) _s.Notify(r, c);
                }
            if (_area != 0) _s.Notify(-2, -2);
        }

        public object Value { get { return First.Value; } set { Set((d, r, c) => d.Value = value); } }
        public string Text
        {
            get { return _area == 0 ? _s.GetText(_r1, _c1) : Convert.ToString(First.Value) ?? ""; }
            set { Set((d, r, c) => d.Value = _area == 0 && _s.CellTypeAt(r, c) != null ? _s.CellTypeAt(r, c).Parse(value) : value); }
        }
        public object Tag { get { return First.Tag; } set { Set((d, r, c) => d.Tag = value); } }
        public Color ForeColor { get { return First.ForeColor; } set { Set((d, r, c) => d.ForeColor = value); } }
        public Color BackColor { get { return First.BackColor; } set { Set((d, r, c) => d.BackColor = value); } }
        public Font Font { get { return First.Font; } set { Set((d, r, c) => d.Font = value); } }
        public BaseCellType CellType { get { return First.CellType; } set { Set((d, r, c) => d.CellType = value); } }
        public int ColumnSpan { get { return First.ColumnSpan; } set { Set((d, r, c) => d.ColumnSpan = Math.Max(1, value)); } }
        public int RowSpan { get { return First.RowSpan; } set { Set((d, r, c) => d.RowSpan = Math.Max(1, value)); } }

        /// <summary>The alignment in effect: the cell's own, else its row's, else its column's.</summary>
        public CellHorizontalAlignment HorizontalAlignment
        {
            get { return _area == 0 ? _s.HAlignAt(_r1, _c1) : First.HorizontalAlignment; }
            set { Set((d, r, c) => d.HorizontalAlignment = value); }
        }
        public CellVerticalAlignment VerticalAlignment
        {
            get { return _area == 0 ? _s.VAlignAt(_r1, _c1) : First.VerticalAlignment; }
            set { Set((d, r, c) => d.VerticalAlignment = value); }
        }
    }

    public class Cells
    {
        private readonly SheetView _s;
        private readonly int _area;
        internal Cells(SheetView s, int area) { _s = s; _area = area; }
        public Cell this[int row, int column] { get { return new Cell(_s, _area, row, column, row, column); } }
        public Cell this[int row, int column, int row2, int column2] { get { return new Cell(_s, _area, row, column, row2, column2); } }
        public Cell Get(int row, int column) { return this[row, column]; }
    }

    public class ColumnHeader
    {
        private readonly SheetView _s;
        internal readonly List<Band> RowList = new List<Band>();
        private bool _visible = true;
        internal ColumnHeader(SheetView s)
        {
            _s = s; Rows = new Rows(s, RowList, 20F); Cells = new Cells(s, 1); Rows.Resize(1);
        }
        public Rows Rows { get; }
        public Columns Columns { get { return _s.Columns; } }
        public Cells Cells { get; }
        public StyleInfo DefaultStyle { get; } = new StyleInfo();
        public int AutoFilterIndex { get; set; }
        public int RowCount { get { return RowList.Count; } set { Rows.Resize(Math.Max(0, value)); _s.Notify(-1, -1); } }
        public bool Visible { get { return _visible; } set { _visible = value; _s.Notify(-1, -1); } }
    }

    public class RowHeader
    {
        private readonly SheetView _s;
        internal readonly List<Band> ColList = new List<Band>();
        private bool _visible = true;
        internal RowHeader(SheetView s)
        {
            _s = s; Columns = new Columns(s, ColList, 35F); Cells = new Cells(s, 2); Columns.Resize(1);
        }
        public Columns Columns { get; }
        public Rows Rows { get { return _s.Rows; } }
        public Cells Cells { get; }
        public StyleInfo DefaultStyle { get; } = new StyleInfo();
        public int ColumnCount { get { return ColList.Count; } set { Columns.Resize(Math.Max(0, value)); _s.Notify(-1, -1); } }
        public bool Visible { get { return _visible; } set { _visible = value; _s.Notify(-1, -1); } }
    }

    public class AlternatingRows
    {
        private readonly AlternatingRow[] _rows = { new AlternatingRow(), new AlternatingRow() };
        public AlternatingRow this[int index] { get { return _rows[index]; } }
        internal Color BackColorOf(int row) { return _rows[row % _rows.Length].BackColor; }
    }

    public class SheetView : ISupportInitialize
    {
        internal FpSpread Owner;
        internal List<Band> RowList, ColList;
        internal List<Rectangle> Selections; // X = column (-1 all), Y = row, Width = columns, Height = rows
        internal Dictionary<int, string> Filters;
        internal HashSet<int> MergedColumns;
        private int _activeRow, _activeCol, _frozen;
        private OperationMode _mode;

        public SheetView() { Reset(); }

        /// <summary>Puts the sheet back to an empty one with default settings.</summary>
        public void Reset()
        {
            RowList = new List<Band>(); ColList = new List<Band>();
            Rows = new Rows(this, RowList, 20F); Columns = new Columns(this, ColList, 60F);
            Cells = new Cells(this, 0);
            ColumnHeader = new ColumnHeader(this); RowHeader = new RowHeader(this);
            AlternatingRows = new AlternatingRows();
            SheetCornerStyle = new StyleInfo();
            PrintInfo = new PrintInfo();
            Selections = new List<Rectangle>(); Filters = new Dictionary<int, string>(); MergedColumns = new HashSet<int>();
            _activeRow = _activeCol = _frozen = 0; _mode = OperationMode.Normal;
            SheetName = "Sheet1"; Protect = true; AutoCalculation = true;
            SelectionBackColor = SystemColors.Highlight; GrayAreaBackColor = SystemColors.ControlDark;
            Notify(-1, -1);
        }

        public void BeginInit() { }
        public void EndInit() { Notify(-1, -1); }

        public Cells Cells { get; private set; }
        public Rows Rows { get; private set; }
        public Columns Columns { get; private set; }
        public ColumnHeader ColumnHeader { get; private set; }
        public RowHeader RowHeader { get; private set; }
        public AlternatingRows AlternatingRows { get; private set; }
        public StyleInfo SheetCornerStyle { get; private set; }
        public GridLine SheetCornerHorizontalGridLine { get; set; }
        public PrintInfo PrintInfo { get; set; }
        public string SheetName { get; set; }
        public bool AutoCalculation { get; set; }
        public bool Protect { get; set; }
        public ReferenceStyle ReferenceStyle { get; set; }
        public SelectionStyles SelectionStyle { get; set; }
        public Color SelectionBackColor { get; set; }
        public Color GrayAreaBackColor { get; set; }
        public OperationMode OperationMode { get { return _mode; } set { _mode = value; Notify(-1, -1); } }
        public int FrozenColumnCount { get { return _frozen; } set { _frozen = Math.Max(0, value); Notify(-1, -1); } }
        public bool RowHeaderVisible { get { return RowHeader.Visible; } set { RowHeader.Visible = value; } }

        public int RowCount
        {
            get { return RowList.Count; }
            set { Rows.Resize(Math.Max(0, value)); Selections.Clear(); Notify(-1, -1); }
        }

        public int ColumnCount
        {
            get { return ColList.Count; }
            set
            {
                int n = Math.Max(0, value);
                if (n < ColList.Count) RemoveColumns(n, ColList.Count - n);
                else { Columns.Resize(n); Notify(-1, -1); }
            }
        }

        public int ActiveRowIndex { get { return _activeRow; } set { _activeRow = value; Owner?.ShowActive(this); } }
        public int ActiveColumnIndex { get { return _activeCol; } set { _activeCol = value; Owner?.ShowActive(this); } }
        internal void SetActive(int row, int col) { _activeRow = row; _activeCol = col; }

        public int SelectionCount { get { return Selections.Count; } }

        /// <summary>Selects a block; column -1 (or a column count reaching past the end) selects whole rows.</summary>
        public void AddSelection(int row, int column, int rowCount, int columnCount)
        {
            Selections.Add(new Rectangle(column, row, columnCount, rowCount));
            Owner?.ShowSelection(this);
        }

        public void ClearSelection() { Selections.Clear(); Owner?.ShowSelection(this); }

        public void AddRows(int row, int count)
        {
            for (int i = 0; i < count; i++) RowList.Insert(Math.Min(row, RowList.Count), new Row(this, RowList, Rows.Default));
            Notify(-1, -1);
        }

        public void RemoveRows(int row, int count)
        {
            if (row < 0 || row >= RowList.Count) return;
            RowList.RemoveRange(row, Math.Min(count, RowList.Count - row));
            Selections.Clear();
            Notify(-1, -1);
        }

        public void RemoveColumns(int column, int count)
        {
            if (column < 0 || column >= ColList.Count) return;
            count = Math.Min(count, ColList.Count - column);
            ColList.RemoveRange(column, count);
            foreach (var b in RowList.Concat(ColumnHeader.RowList))
                if (b.Cells.Count > column) b.Cells.RemoveRange(column, Math.Min(count, b.Cells.Count - column));
            Filters.Clear(); MergedColumns.Clear(); Selections.Clear();
            Notify(-1, -1);
        }

        public void AddColumnHeaderSpanCell(int row, int column, int rowCount, int columnCount)
        {
            var d = Data(1, row, column, true);
            if (d != null) { d.RowSpan = Math.Max(1, rowCount); d.ColumnSpan = Math.Max(1, columnCount); }
            Notify(-2, -2);
        }

        public void AddRowHeaderSpanCell(int row, int column, int rowCount, int columnCount)
        {
            var d = Data(2, row, column, true);
            if (d != null) { d.RowSpan = Math.Max(1, rowCount); d.ColumnSpan = Math.Max(1, columnCount); }
            Notify(-2, -2);
        }

        public void SetColumnMerge(int column, MergePolicy policy)
        {
            if (policy == MergePolicy.Always) MergedColumns.Add(column); else MergedColumns.Remove(column);
            Notify(-2, -2);
        }

        public void AutoFilterReset(int column) { Filters.Remove(column); Notify(-1, -1); }

        internal void SetFilter(int column, string text)
        {
            if (text == null) Filters.Remove(column); else Filters[column] = text;
            Notify(-1, -1);
        }

        public string GetText(int row, int column)
        {
            var d = Data(0, row, column, false);
            if (d == null || d.Value == null) return "";
            var t = CellTypeAt(row, column);
            return t != null ? t.Format(d.Value) : Convert.ToString(d.Value) ?? "";
        }

        public void SetText(int row, int column, string value) { Cells[row, column].Text = value; }
        public object GetTag(int row, int column) { return Data(0, row, column, false)?.Tag; }
        public void SetTag(int row, int column, object value) { Cells[row, column].Tag = value; }
        public int GetColumnWidth(int column) { return (int)Columns[column].Width; }
        public int GetRowHeight(int row) { return (int)Rows[row].Height; }

        /// <summary>Sets cells from clipboard-style text: rows by line, columns by tab; -1 counts reach to the end.</summary>
        public void SetClipValue(int row, int column, int rowCount, int columnCount, string value)
        {
            string[] lines = (value ?? "").Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
            if (rowCount < 0) rowCount = lines.Length;
            if (columnCount < 0) columnCount = ColumnCount - column;
            for (int i = 0; i < rowCount && i < lines.Length; i++)
            {
                string[] f = lines[i].Split('\t');
                for (int j = 0; j < columnCount && j < f.Length; j++) SetText(row + i, column + j, f[j]);
            }
        }

        /// <summary>Sorts the rows by one column: numbers by value, other texts in character order.</summary>
        public void SortRows(int column, bool ascending, bool showIndicator)
        {
            Func<Band, object> key = b =>
            {
                var d = column < b.Cells.Count ? b.Cells[column] : null;
                decimal n;
                if (d == null || d.Value == null) return null;
                if (CurrencyCellType.TryNumber(d.Value, out n)) return n;
                return Convert.ToString(d.Value);
            };
            var cmp = Comparer<object>.Create((a, b) =>
            {
                if (a == null || b == null) return a == null ? (b == null ? 0 : -1) : 1;
                if (a is decimal && b is decimal) return ((decimal)a).CompareTo((decimal)b);
                return string.CompareOrdinal(Convert.ToString(a), Convert.ToString(b));
            });
            var sorted = (ascending ? RowList.OrderBy(key, cmp) : RowList.OrderByDescending(key, cmp)).ToList();
            RowList.Clear(); RowList.AddRange(sorted);
            Selections.Clear();
            Notify(-1, -1);
        }

        // ---- helpers for the control and the printer ----

        internal void Notify(int row, int col) { Owner?.SheetChanged(this, row, col); }

        internal CellData Data(int area, int r, int c, bool create)
        {
            List<CellData> list = null;
            if (area == 0 && r >= 0 && r < RowList.Count && c >= 0 && c < ColList.Count) list = RowList[r].Cells;
            else if (area == 1 && r >= 0 && r < ColumnHeader.RowList.Count && c >= 0 && c < ColList.Count) list = ColumnHeader.RowList[r].Cells;
            else if (area == 2 && r >= 0 && r < RowList.Count && c >= 0 && c < RowHeader.ColList.Count) list = RowList[r].HeaderCells;
            if (list == null) return create ? new CellData() : null;
            if (!create) return c < list.Count ? list[c] : null;
            while (list.Count <= c) list.Add(null);
            return list[c] ?? (list[c] = new CellData());
        }

        internal BaseCellType CellTypeAt(int r, int c)
        {
            return Data(0, r, c, false)?.CellType ?? (r < RowList.Count ? RowList[r].CellType : null) ?? (c < ColList.Count ? ColList[c].CellType : null);
        }

        internal CellHorizontalAlignment HAlignAt(int r, int c)
        {
            var a = Data(0, r, c, false)?.HorizontalAlignment ?? CellHorizontalAlignment.General;
            if (a == CellHorizontalAlignment.General && r >= 0 && r < RowList.Count) a = RowList[r].HorizontalAlignment;
            if (a == CellHorizontalAlignment.General && c >= 0 && c < ColList.Count) a = ColList[c].HorizontalAlignment;
            return a;
        }

        internal CellVerticalAlignment VAlignAt(int r, int c)
        {
            var a = Data(0, r, c, false)?.VerticalAlignment ?? CellVerticalAlignment.General;
            if (a == CellVerticalAlignment.General && r >= 0 && r < RowList.Count) a = RowList[r].VerticalAlignment;
            if (a == CellVerticalAlignment.General && c >= 0 && c < ColList.Count) a = ColList[c].VerticalAlignment;
            return a;
        }

        private static Color Pick(params Color[] colors) { return colors.FirstOrDefault(x => !x.IsEmpty); }

        internal Color ForeColorAt(int r, int c)
        {
            return Pick(Data(0, r, c, false)?.ForeColor ?? Color.Empty, RowList[r].ForeColor, ColList[c].ForeColor, Rows.Default.ForeColor, Columns.Default.ForeColor);
        }

        internal Color BackColorAt(int r, int c)
        {
            return Pick(Data(0, r, c, false)?.BackColor ?? Color.Empty, RowList[r].BackColor, ColList[c].BackColor, AlternatingRows.BackColorOf(r));
        }

        internal Font FontAt(int r, int c)
        {
            return Data(0, r, c, false)?.Font ?? RowList[r].Font ?? ColList[c].Font ?? Owner?.Font ?? Control.DefaultFont;
        }

        internal bool Editable(int r, int c)
        {
            if (_mode == OperationMode.ReadOnly || _mode == OperationMode.SingleSelect) return false;
            var t = CellTypeAt(r, c);
            if (t != null && t.ReadOnly) return false;
            return !(Protect && (RowList[r].Locked || ColList[c].Locked));
        }

        /// <summary>Whether a row is shown: visible and passing the column filters.</summary>
        internal bool RowShown(int r)
        {
            if (!RowList[r].Visible) return false;
            foreach (var f in Filters) if (f.Key < ColList.Count && GetText(r, f.Key) != f.Value) return false;
            return true;
        }

        /// <summary>The text shown for a cell; in a merged column a repeat of the row above is blank.</summary>
        internal string DisplayText(int r, int c)
        {
            string t = GetText(r, c);
            if (MergedColumns.Contains(c))
            {
                int p = r - 1;
                while (p >= 0 && !RowShown(p)) p--;
                if (p >= 0 && t.Length > 0 && GetText(p, c) == t) return "";
            }
            return t;
        }

        internal string RowHeaderText(int r)
        {
            if (RowList[r].Label.Length > 0) return RowList[r].Label;
            string t = string.Join(" ", RowList[r].HeaderCells.Where(d => d != null && d.Value != null)
                .Select(d => Convert.ToString(d.Value)).Where(s => s.Trim().Length > 0));
            return t.Length > 0 ? t : (r + 1).ToString();
        }

        internal string ColumnHeaderText(int hr, int c)
        {
            string t = Convert.ToString(Data(1, hr, c, false)?.Value) ?? "";
            if (t.Length == 0 && hr == ColumnHeader.RowList.Count - 1)
            {
                t = ColList[c].Label;
                if (t.Length == 0 && Enumerable.Range(0, hr).All(i => Data(1, i, c, false)?.Value == null))
                    for (int n = c + 1; n > 0; n = (n - 1) / 26) t = (char)('A' + (n - 1) % 26) + t;
            }
            return t;
        }

        /// <summary>For each column header cell, the cell whose span covers it (row * 1000 + column).</summary>
        internal int[,] HeaderSpanMap()
        {
            int rows = ColumnHeader.RowList.Count, cols = ColList.Count;
            var map = new int[rows, cols];
            for (int r = 0; r < rows; r++) for (int c = 0; c < cols; c++) map[r, c] = -1;
            for (int r = 0; r < rows; r++)
                for (int c = 0; c < cols; c++)
                {
                    if (map[r, c] >= 0) continue;
                    var d = Data(1, r, c, false);
                    int rs = d?.RowSpan ?? 1, cs = d?.ColumnSpan ?? 1;
                    for (int i = r; i < rows && i < r + rs; i++)
                        for (int j = c; j < cols && j < c + cs; j++)
                            if (map[i, j] < 0) map[i, j] = r * 1000 + c;
                }
            return map;
        }
    }
}
