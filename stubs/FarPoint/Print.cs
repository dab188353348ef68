// Replacement for FarPoint Spread (see Types.cs): printing. PrintInfo holds a sheet's print settings;
// SheetPrinter lays the sheet out in pages (row pages, then column bands when it is too wide) and
// draws them on a System.Drawing.Printing.PrintDocument: header text, column and row headers, cells.
// Mono's printer Graphics places text in points whatever the page unit (lines and fills follow the unit), so a
// printed page is set in points, scaled to 1/100 inch, with its fonts larger by as much and kept in the proportion
// to the sheet that the screen and the preview show (PageFont). A preview is drawn on an image in 1/100 inch.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Text.RegularExpressions;
using FarPoint.Win.Spread.CellType;

namespace FarPoint.Win.Spread
{
    public enum PrintOrientation { Auto, Portrait, Landscape }
    public enum ResetOption { None, All }

    /// <summary>Page margins in hundredths of an inch.</summary>
    public class PrintMargin
    {
        public int Left { get; set; } = 50;
        public int Top { get; set; } = 50;
        public int Right { get; set; } = 50;
        public int Bottom { get; set; } = 50;
    }

    public abstract class SmartPrintRule
    {
        protected SmartPrintRule(ResetOption option) { Option = option; }
        public ResetOption Option { get; }
    }

    /// <summary>Widens columns to their longest text.</summary>
    public class BestFitColumnRule : SmartPrintRule { public BestFitColumnRule(ResetOption option) : base(option) { } }
    /// <summary>Turns the page to landscape when the sheet is wider than a portrait page.</summary>
    public class LandscapeRule : SmartPrintRule { public LandscapeRule(ResetOption option) : base(option) { } }

    /// <summary>Shrinks from Start to End by Interval until the sheet fits the page width.</summary>
    public class ScaleRule : SmartPrintRule
    {
        public ScaleRule(ResetOption option, float start, float end, float interval) : base(option)
        {
            Start = start; End = end; Interval = interval;
        }
        public float Start { get; }
        public float End { get; }
        public float Interval { get; }
    }

    public class SmartPrintRulesCollection : List<SmartPrintRule> { }

    public class PrintInfo : ICloneable
    {
        public PrintMargin Margin { get; set; } = new PrintMargin();
        public PrintOrientation Orientation { get; set; }
        public float ZoomFactor { get; set; } = 1F;
        public bool UseSmartPrint { get; set; }
        public SmartPrintRulesCollection SmartPrintRules { get; set; } = new SmartPrintRulesCollection();
        /// <summary>Header text; codes: /n new line, /p page, /pc page count, /fn"font", /fz"size", /fb1 /fb0 bold, /fu1 /fu0 underline.</summary>
        public string Header { get; set; } = "";
        public string JobName { get; set; } = "";
        public string Printer { get; set; } = "";
        public bool ShowPrintDialog { get; set; }
        public bool Preview { get; set; }
        public bool ShowShadows { get; set; }
        public bool ShowColor { get; set; } = true;
        public bool ShowRowHeaders { get; set; } = true;
        public bool ShowColumnHeaders { get; set; } = true;
        public bool BestFitCols { get; set; }
        public bool BestFitRows { get; set; }
        public bool UseMax { get; set; }
        public int RepeatColStart { get; set; } = -1;
        public int RepeatColEnd { get; set; } = -1;
        public int PageStart { get; set; }
        public int PageEnd { get; set; }

        public object Clone() { return MemberwiseClone(); }
    }

    internal class SheetPrinter
    {
        private readonly FpSpread _spread;
        private readonly SheetView _s;
        private readonly PrintInfo _pi;
        private List<int[]> _pages;  // { first row, last row + 1, first column, last column + 1 }
        private float[] _widths;
        private float _scale;
        private int _next, _total;
        private readonly Dictionary<Font, Font> _fonts = new Dictionary<Font, Font>();
        private const float PointsPerUnit = 0.72F;     // points in 1/100 inch
        private float _fontSize = 1;                   // on a printed page 96 / 72: a font's pixels at 96 to the inch, as 1/100 inch

        private SheetPrinter(FpSpread spread, SheetView sheet)
        {
            _spread = spread; _s = sheet; _pi = sheet.PrintInfo ?? new PrintInfo();
        }

        internal static PrintDocument CreateDocument(FpSpread spread, SheetView sheet)
        {
            var p = new SheetPrinter(spread, sheet);
            var doc = new PrintDocument { DocumentName = p._pi.JobName.Length > 0 ? p._pi.JobName : sheet.SheetName };
            if (p._pi.Printer.Length > 0) doc.PrinterSettings.PrinterName = p._pi.Printer;
            var m = p._pi.Margin ?? new PrintMargin();
            doc.DefaultPageSettings.Margins = new Margins(m.Left, m.Right, m.Top, m.Bottom);
            doc.DefaultPageSettings.Landscape = p.Landscape(doc);
            doc.BeginPrint += (o, e) => { p._pages = null; p._next = 0; };
            doc.EndPrint += (o, e) => { foreach (var f in p._fonts.Values) f.Dispose(); p._fonts.Clear(); };
            doc.PrintPage += p.PrintPage;
            return doc;
        }

        /// <summary>
        /// f for a printed page, in points scaled by 0.72 to 1/100 inch: as large to the sheet (whose sizes are pixels,
        /// printed as 1/100 inch) as on the screen and in the preview, which draw fonts at 96 pixels to the inch.
        /// </summary>
        private Font PageFont(Font f)
        {
            if (_fontSize == 1) return f;
            Font page;
            if (!_fonts.TryGetValue(f, out page)) _fonts[f] = page = new Font(f.FontFamily, f.SizeInPoints * _fontSize, f.Style, GraphicsUnit.Point, f.GdiCharSet);
            return page;
        }

        private bool HasRule<T>() { return _pi.UseSmartPrint && _pi.SmartPrintRules != null && _pi.SmartPrintRules.OfType<T>().Any(); }

        private bool Landscape(PrintDocument doc)
        {
            if (_pi.Orientation != PrintOrientation.Auto) return _pi.Orientation == PrintOrientation.Landscape;
            if (!HasRule<LandscapeRule>()) return false;
            var paper = doc.DefaultPageSettings.PaperSize;
            var m = doc.DefaultPageSettings.Margins;
            return SheetWidth(Widths()) > Math.Min(paper.Width, paper.Height) - m.Left - m.Right;
        }

        private float[] Widths()
        {
            var w = new float[_s.ColumnCount];
            bool fit = _pi.BestFitCols || HasRule<BestFitColumnRule>();
            for (int c = 0; c < w.Length; c++)
            {
                if (!_s.ColList[c].Visible) continue;
                w[c] = _s.ColList[c].Size;
                for (int r = 0; fit && r < _s.RowCount; r++)
                    if (_s.RowShown(r)) w[c] = Math.Max(w[c], System.Windows.Forms.TextRenderer.MeasureText(_s.GetText(r, c), _s.FontAt(r, c)).Width + 6);
            }
            return w;
        }

        private float RowHeaderWidth { get { return _pi.ShowRowHeaders && _s.RowHeader.Visible ? _s.RowHeader.ColList.Where(b => b.Visible).Sum(b => b.Size) : 0; } }
        private float ColumnHeaderHeight { get { return _pi.ShowColumnHeaders && _s.ColumnHeader.Visible ? _s.ColumnHeader.RowList.Where(b => b.Visible).Sum(b => b.Size) : 0; } }
        private float SheetWidth(float[] w) { return RowHeaderWidth + w.Sum(); }

        /// <summary>Splits the sheet into pages for the printable area (in 1/100 inch, the units of the sheet sizes).</summary>
        private void Layout(Graphics g, RectangleF area)
        {
            _widths = Widths();
            _scale = _pi.ZoomFactor > 0 ? _pi.ZoomFactor : 1F;
            var rule = _pi.UseSmartPrint ? _pi.SmartPrintRules?.OfType<ScaleRule>().FirstOrDefault() : null;
            if (rule != null)
                for (_scale = rule.Start; _scale - rule.Interval >= rule.End - 0.0001F && SheetWidth(_widths) * _scale > area.Width; _scale -= rule.Interval) { }
            float header = HeaderHeight(g, 1, 1);
            float width = area.Width / _scale - RowHeaderWidth, height = (area.Height - header) / _scale - ColumnHeaderHeight;
            var bands = new List<int[]>();
            for (int c = 0; c < _widths.Length;)
            {
                int first = c;
                float x = 0;
                while (c < _widths.Length && (c == first || x + _widths[c] <= width)) x += _widths[c++];
                bands.Add(new[] { first, c });
            }
            var rowPages = new List<int[]>();
            for (int r = 0; r < _s.RowCount;)
            {
                int first = r;
                float y = 0;
                while (r < _s.RowCount)
                {
                    float h = _s.RowShown(r) ? _s.RowList[r].Size : 0;
                    if (r > first && h > 0 && y + h > height) break;
                    y += h;
                    r++;
                }
                rowPages.Add(new[] { first, r });
            }
            if (rowPages.Count == 0) rowPages.Add(new[] { 0, 0 });
            if (bands.Count == 0) bands.Add(new[] { 0, 0 });
            var all = bands.SelectMany(b => rowPages.Select(p => new[] { p[0], p[1], b[0], b[1] })).ToList();
            _total = all.Count;
            int from = _pi.PageStart > 0 ? _pi.PageStart : 1, to = _pi.PageEnd > 0 ? _pi.PageEnd : _total;
            _pages = all.Where((p, i) => i + 1 >= from && i + 1 <= to).ToList();
            _next = 0;
        }

        private void PrintPage(object sender, PrintPageEventArgs e)
        {
            var g = e.Graphics;
            var state = g.Save();
            bool printer = !((PrintDocument)sender).PrintController.IsPreview;
            _fontSize = printer ? 96F / 72 : 1;
            g.PageUnit = printer ? GraphicsUnit.Point : GraphicsUnit.Display;
            if (printer) g.ScaleTransform(PointsPerUnit, PointsPerUnit);
            RectangleF area = e.MarginBounds;
            if (_pages == null) Layout(g, area);
            if (_pages.Count == 0) { e.HasMorePages = false; return; }
            var page = _pages[_next];
            int number = _next + 1 + Math.Max(0, (_pi.PageStart > 0 ? _pi.PageStart : 1) - 1);
            float top = area.Y + DrawHeader(g, area, number, _total);
            g.TranslateTransform(area.X, top);
            g.ScaleTransform(_scale, _scale);
            DrawSheet(g, page);
            g.Restore(state);
            e.HasMorePages = ++_next < _pages.Count;
        }

        private void DrawSheet(Graphics g, int[] page)
        {
            float rhw = RowHeaderWidth, chh = ColumnHeaderHeight;
            var font = PageFont(_spread.Font);
            Func<int, float> width = i => i >= page[2] && i < page[3] ? _widths[i] : 0;
            if (chh > 0)
            {
                if (rhw > 0) FpSpread.PaintHeaderCell(g, new RectangleF(0, 0, rhw, chh), "", null, null, Color.Empty, font);
                float x = rhw;
                for (int c = page[2]; c < page[3]; c++)
                {
                    if (_widths[c] <= 0) continue;
                    FpSpread.PaintColumnHeader(_s, g, new RectangleF(x, 0, _widths[c], chh), c, font, width);
                    x += _widths[c];
                }
            }
            float y = chh;
            using (var grid = new Pen(Color.Silver))
                for (int r = page[0]; r < page[1]; r++)
                {
                    if (!_s.RowShown(r)) continue;
                    float h = _s.RowList[r].Size, x = rhw;
                    if (rhw > 0) FpSpread.PaintHeaderCell(g, new RectangleF(0, y, rhw, h), _s.RowHeaderText(r), null, null, Color.Empty, font);
                    for (int c = page[2]; c < page[3]; c++)
                    {
                        if (_widths[c] <= 0) continue;
                        var rect = new RectangleF(x, y, _widths[c], h);
                        DrawCell(g, r, c, rect);
                        g.DrawRectangle(grid, rect.X, rect.Y, rect.Width, rect.Height);
                        x += _widths[c];
                    }
                    y += h;
                }
        }

        private void DrawCell(Graphics g, int r, int c, RectangleF rect)
        {
            var back = _s.BackColorAt(r, c);
            if (_pi.ShowColor && !back.IsEmpty) using (var b = new SolidBrush(back)) g.FillRectangle(b, rect);
            var fore = _pi.ShowColor ? _s.ForeColorAt(r, c) : Color.Black;
            if (fore.IsEmpty) fore = Color.Black;
            var font = PageFont(_s.FontAt(r, c));
            var type = _s.CellTypeAt(r, c);
            var inner = RectangleF.Inflate(rect, -2, -1);
            if (type is CheckBoxCellType)
            {
                float size = Math.Min(11, rect.Height - 4);
                var box = new RectangleF(inner.X, rect.Y + (rect.Height - size) / 2, size, size);
                using (var p = new Pen(fore))
                {
                    g.DrawRectangle(p, box.X, box.Y, box.Width, box.Height);
                    if (CheckBoxCellType.IsChecked(_s.Data(0, r, c, false)?.Value))
                    {
                        g.DrawLine(p, box.X + 2, box.Y + size / 2, box.X + size / 2.5F, box.Bottom - 2);
                        g.DrawLine(p, box.X + size / 2.5F, box.Bottom - 2, box.Right - 2, box.Y + 2);
                    }
                }
                FpSpread.DrawText(g, ((CheckBoxCellType)type).Caption, font, fore, new RectangleF(box.Right + 3, rect.Y, inner.Right - box.Right - 3, rect.Height), StringAlignment.Near, StringAlignment.Center);
                return;
            }
            var h = _s.HAlignAt(r, c);
            var v = _s.VAlignAt(r, c);
            FpSpread.DrawText(g, _s.DisplayText(r, c), font, fore, inner,
                h == CellHorizontalAlignment.Center ? StringAlignment.Center : h == CellHorizontalAlignment.Right || (h == CellHorizontalAlignment.General && type is CurrencyCellType) ? StringAlignment.Far : StringAlignment.Near,
                v == CellVerticalAlignment.Top ? StringAlignment.Near : v == CellVerticalAlignment.Bottom ? StringAlignment.Far : StringAlignment.Center);
        }

        // ---- header text ----

        private class Run { public string Text; public Font Font; }

        /// <summary>Parses the header codes into lines of runs, each run with its own font.</summary>
        private List<List<Run>> HeaderLines(int page, int count)
        {
            var lines = new List<List<Run>> { new List<Run>() };
            string name = _spread.Font.Name, text = _pi.Header ?? "";
            float size = 9;
            bool bold = false, under = false;
            var sb = new System.Text.StringBuilder();
            Action flush = () =>
            {
                if (sb.Length == 0) return;
                var style = (bold ? FontStyle.Bold : 0) | (under ? FontStyle.Underline : 0);
                lines[lines.Count - 1].Add(new Run { Text = sb.ToString(), Font = new Font(name, size * _fontSize, style) });
                sb.Clear();
            };
            var code = new Regex("\\G/(?:(fn|fz)\"([^\"]*)\"|(fb|fu)([01])|(pc)|(p)|(n)|(/))");
            for (int i = 0; i < text.Length;)
            {
                var m = code.Match(text, i);
                if (!m.Success) { sb.Append(text[i++]); continue; }
                i += m.Length;
                if (m.Groups[8].Success) { sb.Append('/'); continue; }
                if (m.Groups[5].Success) { sb.Append(count); continue; }
                if (m.Groups[6].Success) { sb.Append(page); continue; }
                flush();
                if (m.Groups[7].Success) lines.Add(new List<Run>());
                else if (m.Groups[1].Value == "fn") name = m.Groups[2].Value;
                else if (m.Groups[1].Value == "fz") { float z; if (float.TryParse(m.Groups[2].Value, out z) && z > 0) size = z; }
                else if (m.Groups[3].Value == "fb") bold = m.Groups[4].Value == "1";
                else under = m.Groups[4].Value == "1";
            }
            flush();
            return lines;
        }

        private float HeaderHeight(Graphics g, int page, int count)
        {
            if (string.IsNullOrEmpty(_pi.Header)) return 0;
            float h = 0;
            foreach (var line in HeaderLines(page, count))
            {
                h += line.Count == 0 ? PageFont(_spread.Font).GetHeight(g) : line.Max(x => x.Font.GetHeight(g));
                line.ForEach(x => x.Font.Dispose());
            }
            return h + 8;
        }

        private float DrawHeader(Graphics g, RectangleF area, int page, int count)
        {
            if (string.IsNullOrEmpty(_pi.Header)) return 0;
            float y = area.Y;
            var state = g.Save();
            g.SetClip(area);
            foreach (var line in HeaderLines(page, count))
            {
                float x = area.X, h = line.Count == 0 ? PageFont(_spread.Font).GetHeight(g) : line.Max(r => r.Font.GetHeight(g));
                foreach (var run in line)
                {
                    float w = g.MeasureString(run.Text, run.Font, PointF.Empty, StringFormat.GenericTypographic).Width;
                    g.DrawString(run.Text, run.Font, Brushes.Black, new PointF(x, y + h - run.Font.GetHeight(g)), StringFormat.GenericTypographic);
                    x += w;
                    run.Font.Dispose();
                }
                y += h;
            }
            g.Restore(state);
            return y - area.Y + 8;
        }
    }
}
