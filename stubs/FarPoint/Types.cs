// Replacement for FarPoint Spread for Windows Forms (FarPoint.Win, FarPoint.Win.Spread), which is a
// commercial Windows library that cannot be had here. Only what 004_GalviRen calls: header painting
// parts, enums, cell types, event arguments. The sheet model is in SheetView.cs, the control (a
// DataGridView showing the active sheet) in FpSpread.cs, printing in Print.cs.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Windows.Forms;

namespace FarPoint.Win
{
    /// <summary>Paints a header cell with a gradient (first pair normal, second pair for the active one).</summary>
    public class GradientHeaderRenderer
    {
        private readonly Color _c1, _c2, _a1, _a2;
        private readonly LinearGradientMode _mode;

        public GradientHeaderRenderer(Color normal1, Color normal2, Color active1, Color active2, LinearGradientMode mode)
        {
            _c1 = normal1; _c2 = normal2; _a1 = active1; _a2 = active2; _mode = mode;
        }

        internal void Paint(Graphics g, Rectangle r, bool active)
        {
            if (r.Width <= 0 || r.Height <= 0) return;
            using (var b = new LinearGradientBrush(r, active ? _a1 : _c1, active ? _a2 : _c2, _mode)) g.FillRectangle(b, r);
        }
    }

    /// <summary>Lines on the chosen sides of a cell.</summary>
    public class LineBorder
    {
        private readonly Color _color;
        private readonly int _width;
        private readonly bool _left, _top, _right, _bottom;

        public LineBorder(Color color, int thickness, bool left, bool top, bool right, bool bottom)
        {
            _color = color; _width = Math.Max(1, thickness); _left = left; _top = top; _right = right; _bottom = bottom;
        }

        internal void Paint(Graphics g, Rectangle r)
        {
            using (var p = new Pen(_color, _width))
            {
                if (_left) g.DrawLine(p, r.Left, r.Top, r.Left, r.Bottom - 1);
                if (_top) g.DrawLine(p, r.Left, r.Top, r.Right - 1, r.Top);
                if (_right) g.DrawLine(p, r.Right - 1, r.Top, r.Right - 1, r.Bottom - 1);
                if (_bottom) g.DrawLine(p, r.Left, r.Bottom - 1, r.Right - 1, r.Bottom - 1);
            }
        }
    }
}

namespace FarPoint.Win.Spread.Model
{
    public enum ReferenceStyle { A1, R1C1 }
    public enum MergePolicy { None, Always }
}

namespace FarPoint.Win.Spread.CellType
{
    public enum LeadingZero { No, Yes }

    /// <summary>Common part of the cell types: how a value is shown and read back.</summary>
    public abstract class BaseCellType
    {
        public bool ReadOnly { get; set; }
        internal virtual string Format(object value) { return Convert.ToString(value, CultureInfo.CurrentCulture) ?? ""; }
        internal virtual object Parse(string text) { return text; }
    }

    public class TextCellType : BaseCellType
    {
        public int MaxLength { get; set; } = 255;
        public bool Multiline { get; set; }
    }

    public class CurrencyCellType : BaseCellType
    {
        public int DecimalPlaces { get; set; }
        public LeadingZero LeadingZero { get; set; } = LeadingZero.Yes;
        public decimal MaximumValue { get; set; } = 99999999999999m;
        public decimal MinimumValue { get; set; } = -99999999999999m;
        public string Separator { get; set; } = ",";
        public bool ShowSeparator { get; set; }
        public bool ShowCurrencySymbol { get; set; } = true;

        internal static bool TryNumber(object v, out decimal d)
        {
            d = 0;
            if (v == null || v is bool) return false;
            if (v is string s)
                return decimal.TryParse(s.Replace(",", "").Replace(NumberFormatInfo.CurrentInfo.CurrencySymbol, "").Trim(),
                    NumberStyles.Number, CultureInfo.InvariantCulture, out d);
            try { d = Convert.ToDecimal(v, CultureInfo.InvariantCulture); return true; } catch { return false; }
        }

        internal override string Format(object value)
        {
            decimal d;
            if (!TryNumber(value, out d)) return base.Format(value);
            var nfi = (NumberFormatInfo)CultureInfo.InvariantCulture.NumberFormat.Clone();
            nfi.NumberGroupSeparator = Separator ?? ",";
            string t = Math.Round(Math.Abs(d), Math.Max(0, DecimalPlaces), MidpointRounding.AwayFromZero)
                .ToString((ShowSeparator ? "#,##0" : "0") + (DecimalPlaces > 0 ? "." + new string('0', DecimalPlaces) : ""), nfi);
            if (LeadingZero == LeadingZero.No && t.StartsWith("0.")) t = t.Substring(1);
            if (ShowCurrencySymbol) t = NumberFormatInfo.CurrentInfo.CurrencySymbol + t;
            return d < 0 ? "-" + t : t;
        }

        internal override object Parse(string text)
        {
            decimal d;
            if (string.IsNullOrWhiteSpace(text)) return null;
            if (TryNumber(Separator != null && Separator != "," ? text.Replace(Separator, "") : text, out d)
                && d >= MinimumValue && d <= MaximumValue) return d;
            return text;
        }
    }

    public class CheckBoxCellType : BaseCellType
    {
        public string Caption { get; set; } = "";

        internal static bool IsChecked(object v)
        {
            if (v is bool b) return b;
            string s = Convert.ToString(v)?.Trim().ToLowerInvariant();
            return s == "true" || s == "1";
        }

        internal override string Format(object value) { return value == null ? "" : IsChecked(value).ToString(); }
        internal override object Parse(string text) { return IsChecked(text); }
    }
}

namespace FarPoint.Win.Spread
{
    public enum ScrollBarPolicy { AsNeeded, Always, Never }
    [Flags] public enum SelectionBlockOptions { None = 0, Cells = 1, Rows = 2 }
    public enum OperationMode { Normal, ReadOnly, RowMode, SingleSelect }
    public enum SelectionStyles { SelectionColors, Both }
    public enum CellHorizontalAlignment { General, Left, Center, Right }
    public enum CellVerticalAlignment { General, Top, Center, Bottom }
    public enum ClipboardOptions { AllHeaders, NoHeaders }
    public enum CursorType { Normal, Split, Move, Modifier, VBorderResize }
    public enum TextTipPolicy { Off, Fixed }
    public enum ScrollTipPolicy { Off, Both }
    public enum BorderCollapse { Collapse, Separate }
    public enum GridLineType { Flat, None }

    public class GridLine
    {
        public GridLine(GridLineType type) { Type = type; }
        public GridLineType Type { get; }
    }

    /// <summary>Colours and painting parts of a header area or the sheet corner.</summary>
    public class StyleInfo
    {
        public Color ForeColor { get; set; } = Color.Empty;
        public GradientHeaderRenderer Renderer { get; set; }
        public LineBorder Border { get; set; }
    }

    public class AlternatingRow
    {
        public Color BackColor { get; set; } = Color.Empty;
    }

    public delegate void CellClickEventHandler(object sender, CellClickEventArgs e);
    public delegate void EditorNotifyEventHandler(object sender, EditorNotifyEventArgs e);
    public delegate void ChangeEventHandler(object sender, ChangeEventArgs e);
    public delegate void EnterCellEventHandler(object sender, EnterCellEventArgs e);
    public delegate void LeaveCellEventHandler(object sender, LeaveCellEventArgs e);
    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);

    public class CellClickEventArgs : EventArgs
    {
        public CellClickEventArgs(FpSpread view, int row, int column, int x, int y, MouseButtons button, bool columnHeader, bool rowHeader)
        {
            View = view; Row = row; Column = column; X = x; Y = y; Button = button; ColumnHeader = columnHeader; RowHeader = rowHeader;
        }
        public FpSpread View { get; }
        public int Row { get; }
        public int Column { get; }
        public int X { get; }
        public int Y { get; }
        public MouseButtons Button { get; }
        public bool ColumnHeader { get; }
        public bool RowHeader { get; }
    }

    /// <summary>Base of the arguments that name one cell.</summary>
    public class CellEventArgs : EventArgs
    {
        public CellEventArgs(int row, int column) { Row = row; Column = column; }
        public int Row { get; }
        public int Column { get; }
    }

    public class EditorNotifyEventArgs : CellEventArgs { public EditorNotifyEventArgs(int row, int column) : base(row, column) { } }
    public class ChangeEventArgs : CellEventArgs { public ChangeEventArgs(int row, int column) : base(row, column) { } }
    public class EnterCellEventArgs : CellEventArgs { public EnterCellEventArgs(int row, int column) : base(row, column) { } }
    public class LeaveCellEventArgs : CellEventArgs { public LeaveCellEventArgs(int row, int column) : base(row, column) { } }
    public class SelectionChangedEventArgs : EventArgs { }
}
