// Replacement for FarPoint Spread (see Types.cs): the control. FpSpread hosts a DataGridView in
// virtual mode that shows the active SheetView (values, colours, fonts, alignment, spans of the
// column headers, merged columns, auto-filters, check boxes) and turns the grid's mouse, key and
// edit events into the Spread events the callers handle. A strip of sheet tabs shows when there are
// several sheets. Printing is in Print.cs.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using FarPoint.Win.Spread.CellType;

namespace FarPoint.Win.Spread
{
    public class SheetViewCollection
    {
        private readonly List<SheetView> _list = new List<SheetView>();
        private readonly FpSpread _owner;
        internal SheetViewCollection(FpSpread owner) { _owner = owner; }
        public int Count { get { return _list.Count; } }
        public SheetView this[int index] { get { return _list[index]; } }
        public void Add(SheetView sheet) { sheet.Owner = _owner; _list.Add(sheet); _owner.SheetsChanged(); }
        public void AddRange(SheetView[] sheets) { foreach (var s in sheets) Add(s); }
    }

    public class FpSpread : Control, ISupportInitialize
    {
        private readonly SpreadGrid _grid;
        private readonly ToolStrip _tabs;
        private int _active;
        private bool _dirty = true, _queued, _syncing;
        private int? _pendingTop;
        private PrintPreviewDialog _preview;
        private SearchDialog _search;
        private bool _editPermanent;
        private ScrollBarPolicy _hPolicy, _vPolicy;

        public FpSpread()
        {
            Sheets = new SheetViewCollection(this);
            _grid = new SpreadGrid(this)
            {
                Dock = DockStyle.Fill, VirtualMode = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
                ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing,
                RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing,
            };
            _tabs = new ToolStrip { Dock = DockStyle.Bottom, GripStyle = ToolStripGripStyle.Hidden, Visible = false };
            Controls.Add(_grid);
            Controls.Add(_tabs);
            _grid.CellValueNeeded += Grid_CellValueNeeded;
            _grid.CellValuePushed += Grid_CellValuePushed;
            _grid.CellFormatting += Grid_CellFormatting;
            _grid.CellPainting += Grid_CellPainting;
            _grid.CellBeginEdit += (o, e) => e.Cancel = _dirty || ActiveSheet == null || !ActiveSheet.Editable(e.RowIndex, e.ColumnIndex);
            _grid.CurrentCellDirtyStateChanged += (o, e) =>
            {
                if (_grid.IsCurrentCellDirty && _grid.CurrentCell is DataGridViewCheckBoxCell) _grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
            };
            _grid.CellMouseClick += (o, e) => CellClick?.Invoke(this, ClickArgs(e));
            _grid.MouseClick += (o, e) =>
            {
                // Mono's grid raises its cell events for data cells only: the corner and the headers are reported here
                var hit = _grid.HitTest(e.X, e.Y);
                if (hit.Type == DataGridViewHitTestType.TopLeftHeader || hit.Type == DataGridViewHitTestType.ColumnHeader || hit.Type == DataGridViewHitTestType.RowHeader)
                    CellClick?.Invoke(this, new CellClickEventArgs(this, Math.Max(0, hit.RowIndex), Math.Max(0, hit.ColumnIndex), e.X, e.Y, e.Button, hit.RowIndex < 0, hit.ColumnIndex < 0));
            };
            _grid.CellMouseDoubleClick += (o, e) => CellDoubleClick?.Invoke(this, ClickArgs(e));
            _grid.CellEnter += (o, e) =>
            {
                if (_syncing || _dirty) return;
                ActiveSheet.SetActive(e.RowIndex, e.ColumnIndex);
                EnterCell?.Invoke(this, new EnterCellEventArgs(e.RowIndex, e.ColumnIndex));
            };
            _grid.CellLeave += (o, e) => { if (!_syncing && !_dirty) LeaveCell?.Invoke(this, new LeaveCellEventArgs(e.RowIndex, e.ColumnIndex)); };
            _grid.SelectionChanged += Grid_SelectionChanged;
            _grid.ColumnWidthChanged += (o, e) => { if (!_syncing && !_dirty) ActiveSheet.Columns[e.Column.Index].Width = e.Column.Width; };
            _grid.RowHeightChanged += (o, e) => { if (!_syncing && !_dirty) ActiveSheet.Rows[e.Row.Index].Height = e.Row.Height; };
            _grid.ColumnHeaderMouseClick += Grid_ColumnHeaderMouseClick;
            _grid.MouseDown += (o, e) => OnMouseDown(e);
            _grid.MouseUp += (o, e) => OnMouseUp(e);
            _grid.MouseEnter += (o, e) => OnMouseEnter(e);
            _grid.MouseLeave += (o, e) => OnMouseLeave(e);
            _grid.KeyDown += (o, e) => OnKeyDown(e);
            _grid.KeyUp += (o, e) => OnKeyUp(e);
            _grid.KeyPress += (o, e) => OnKeyPress(e);
        }

        // ---- properties the callers set ----
        public SheetViewCollection Sheets { get; }
        public SheetView ActiveSheet { get { return Sheets.Count == 0 ? null : Sheets[Math.Min(_active, Sheets.Count - 1)]; } }
        public string About { get; set; }
        public bool AllowUndo { get; set; }
        public bool AutoClipboard { get; set; }
        public bool AllowUserZoom { get; set; }
        public bool AllowCellOverflow { get; set; }
        public bool MoveActiveOnFocus { get; set; }
        public ClipboardOptions ClipboardOptions { get; set; }
        public SelectionBlockOptions SelectionBlockOptions { get; set; }
        public TextTipPolicy TextTipPolicy { get { return _grid.ShowCellToolTips ? TextTipPolicy.Fixed : TextTipPolicy.Off; } set { _grid.ShowCellToolTips = value != TextTipPolicy.Off; } }
        public int TextTipDelay { get; set; }
        public ScrollTipPolicy ScrollTipPolicy { get; set; }
        public BorderCollapse BorderCollapse { get; set; }
        public bool EditModePermanent { get { return _editPermanent; } set { _editPermanent = value; _grid.EditMode = value ? DataGridViewEditMode.EditOnEnter : DataGridViewEditMode.EditOnKeystrokeOrF2; } }
        public ScrollBarPolicy HorizontalScrollBarPolicy { get { return _hPolicy; } set { _hPolicy = value; SetScrollBars(); } }
        public ScrollBarPolicy VerticalScrollBarPolicy { get { return _vPolicy; } set { _vPolicy = value; SetScrollBars(); } }

        private void SetScrollBars()
        {
            _grid.ScrollBars = (_hPolicy != ScrollBarPolicy.Never ? ScrollBars.Horizontal : 0) | (_vPolicy != ScrollBarPolicy.Never ? ScrollBars.Vertical : 0);
        }

        // ---- events ----
        public event CellClickEventHandler CellClick;
        public event CellClickEventHandler CellDoubleClick;
        public event EditorNotifyEventHandler ButtonClicked;
        public event ChangeEventHandler Change;
        public event EnterCellEventHandler EnterCell;
        public event LeaveCellEventHandler LeaveCell;
        public event SelectionChangedEventHandler SelectionChanged;
        public event CancelEventHandler SearchDialogClosing;

        public void BeginInit() { }
        public void EndInit() { MarkDirty(); }

        /// <summary>Sets the cursor shown over the cells (Normal); the grid draws the resize cursors itself.</summary>
        public void SetCursor(CursorType type, Cursor cursor) { if (type == CursorType.Normal) _grid.Cursor = cursor; }

        // There is one viewport: the viewport numbers are accepted and ignored.
        public void SetActiveViewport(int viewport, int row, int column) { }
        public int GetViewportTopRow(int viewport)
        {
            return !_dirty && _grid.RowCount > 0 && _grid.FirstDisplayedScrollingRowIndex >= 0 ? _grid.FirstDisplayedScrollingRowIndex : (_pendingTop ?? 0);
        }
        public void SetViewportTopRow(int viewport, int row)
        {
            if (_dirty) { _pendingTop = row; return; }
            if (row >= 0 && row < _grid.RowCount && (_grid.Rows.GetRowState(row) & DataGridViewElementStates.Visible) != 0)
                try { _grid.FirstDisplayedScrollingRowIndex = row; } catch (InvalidOperationException) { }
        }
        public int GetViewportLeftColumn(int viewport)
        {
            return !_dirty && _grid.ColumnCount > 0 ? Math.Max(0, _grid.FirstDisplayedScrollingColumnIndex) : 0;
        }

        /// <summary>The dialog used by SearchWithDialog (made when first asked for).</summary>
        public SearchDialog SearchDialog
        {
            get
            {
                if (_search == null || _search.IsDisposed) _search = new SearchDialog(this);
                return _search;
            }
        }

        public void SearchWithDialog(string text)
        {
            var d = SearchDialog;
            if (!string.IsNullOrEmpty(text)) d.SearchText = text;
            if (!d.Visible) d.Show(FindForm());
            d.Activate();
        }

        internal bool RaiseSearchClosing()
        {
            var e = new CancelEventArgs();
            SearchDialogClosing?.Invoke(this, e);
            return e.Cancel;
        }

        public void SetPrintPreview(PrintPreviewDialog dialog) { _preview = dialog; }

        /// <summary>Prints one sheet, or every sheet for -1, as each sheet's PrintInfo says.</summary>
        public void PrintSheet(int sheet)
        {
            for (int i = sheet < 0 ? 0 : sheet; i < (sheet < 0 ? Sheets.Count : sheet + 1); i++)
            {
                var info = Sheets[i].PrintInfo ?? new PrintInfo();
                using (var doc = SheetPrinter.CreateDocument(this, Sheets[i]))
                {
                    if (info.Preview)
                    {
                        var p = _preview ?? new PrintPreviewDialog();
                        p.Document = doc;
                        p.ShowDialog(FindForm());
                        if (p != _preview) p.Dispose();
                        continue;
                    }
                    if (info.ShowPrintDialog)
                        using (var pd = new PrintDialog { Document = doc, AllowSomePages = true })
                            if (pd.ShowDialog(FindForm()) != DialogResult.OK) continue;
                    doc.Print();
                }
            }
        }

        // ---- keeping the grid in step with the model ----

        internal void SheetsChanged()
        {
            _tabs.Items.Clear();
            for (int i = 0; i < Sheets.Count; i++)
            {
                int n = i;
                var b = new ToolStripButton(Sheets[i].SheetName) { Checked = i == _active };
                b.Click += (o, e) =>
                {
                    _active = n;
                    foreach (ToolStripButton t in _tabs.Items) t.Checked = t == b;
                    MarkDirty();
                };
                _tabs.Items.Add(b);
            }
            _tabs.Visible = Sheets.Count > 1;
            MarkDirty();
        }

        private void MarkDirty()
        {
            _dirty = true;
            if (_queued || !IsHandleCreated) return;
            _queued = true;
            BeginInvoke((MethodInvoker)Sync);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            if (_dirty) { _queued = false; MarkDirty(); }
        }

        /// <summary>Called by the model: row and column -1 = layout changed, -2 = repaint, else that row/column/cell.</summary>
        internal void SheetChanged(SheetView s, int row, int col)
        {
            if (s != ActiveSheet) return;
            if (row == -1 && col == -1) { MarkDirty(); return; }
            if (_dirty) return;
            if (row == -2) { _grid.Invalidate(); return; }
            if (row >= _grid.RowCount || col >= _grid.ColumnCount) { MarkDirty(); return; }
            if (row >= 0 && col >= 0)
            {
                _grid.InvalidateCell(col, row);
                if (s.MergedColumns.Contains(col)) _grid.InvalidateColumn(col);
                return;
            }
            bool was = _syncing;
            _syncing = true;
            try { if (row >= 0) ApplyRow(s, row, false); else ApplyColumn(s, col); }
            finally { _syncing = was; }
        }

        internal void BandChanged(SheetView s, Band b)
        {
            if (s != ActiveSheet) return;
            if (b.Owner != (b.IsRow ? s.RowList : s.ColList)) MarkDirty();
            else if (!_dirty) SheetChanged(s, b.IsRow ? b.Index : -1, b.IsRow ? -1 : b.Index);
        }

        private void Sync()
        {
            _queued = false;
            if (!_dirty || IsDisposed) return;
            var s = ActiveSheet;
            _syncing = true;
            try
            {
                int top = _pendingTop ?? (_grid.RowCount > 0 ? _grid.FirstDisplayedScrollingRowIndex : 0);
                _pendingTop = null;
                if (_grid.IsCurrentCellInEditMode) _grid.CancelEdit();
                _grid.CurrentCell = null;
                _grid.RowCount = 0;
                _grid.Columns.Clear();
                _dirty = false;
                if (s == null) return;
                _grid.BackgroundColor = s.GrayAreaBackColor.IsEmpty ? SystemColors.AppWorkspace : s.GrayAreaBackColor;
                _grid.DefaultCellStyle.SelectionBackColor = s.SelectionBackColor;
                _grid.DefaultCellStyle.SelectionForeColor = s.SelectionBackColor == SystemColors.Highlight ? SystemColors.HighlightText : SystemColors.ControlText;
                _grid.RowHeadersVisible = s.RowHeader.Visible;
                _grid.RowHeadersWidth = Math.Max(4, (int)s.RowHeader.ColList.Where(b => b.Visible).Sum(b => b.Size));
                _grid.ColumnHeadersVisible = s.ColumnHeader.Visible;
                _grid.ColumnHeadersHeight = Math.Max(4, (int)s.ColumnHeader.RowList.Where(b => b.Visible).Sum(b => b.Size));
                _grid.RowTemplate.Height = Math.Max(3, (int)s.Rows.Default.Size);
                _grid.SelectionMode = s.OperationMode == OperationMode.Normal ? DataGridViewSelectionMode.CellSelect : DataGridViewSelectionMode.FullRowSelect;
                _grid.MultiSelect = s.OperationMode == OperationMode.Normal;
                _grid.AllowUserToResizeRows = s.Rows.Default.Resizable;
                _grid.AllowUserToResizeColumns = s.Columns.Default.Resizable;
                for (int c = 0; c < s.ColumnCount; c++)
                {
                    int col = c;
                    bool check = s.ColList[c].CellType is CheckBoxCellType
                        || s.RowList.Any(b => col < b.Cells.Count && b.Cells[col] != null && b.Cells[col].CellType is CheckBoxCellType);
                    DataGridViewColumn gc = check ? (DataGridViewColumn)new DataGridViewCheckBoxColumn() : new DataGridViewTextBoxColumn();
                    gc.SortMode = DataGridViewColumnSortMode.NotSortable;
                    gc.MinimumWidth = 2;
                    _grid.Columns.Add(gc);
                    ApplyColumn(s, c);
                }
                if (s.FrozenColumnCount > 0 && s.FrozenColumnCount <= s.ColumnCount) _grid.Columns[s.FrozenColumnCount - 1].Frozen = true;
                if (s.ColumnCount == 0) return;
                _grid.RowCount = s.RowCount;
                for (int r = 0; r < s.RowCount; r++) ApplyRow(s, r, true);
                if (top >= 0 && top < _grid.RowCount && (_grid.Rows.GetRowState(top) & DataGridViewElementStates.Visible) != 0)
                    try { _grid.FirstDisplayedScrollingRowIndex = top; } catch (InvalidOperationException) { }
                ShowActiveCore(s);
                ShowSelectionCore(s);
            }
            finally { _syncing = false; }
        }

        private void ApplyRow(SheetView s, int r, bool fresh)
        {
            int h = Math.Max(3, (int)s.RowList[r].Size);
            bool v = s.RowShown(r);
            if (fresh && v && h == _grid.RowTemplate.Height) return;
            var gr = _grid.Rows[r];
            if (gr.Height != h) gr.Height = h;
            gr.Resizable = s.RowList[r].Resizable ? DataGridViewTriState.True : DataGridViewTriState.False;
            if (gr.Visible == v) return;
            if (!v && _grid.CurrentCell != null && _grid.CurrentCell.RowIndex == r) _grid.CurrentCell = null;
            gr.Visible = v;
        }

        private void ApplyColumn(SheetView s, int c)
        {
            var m = s.ColList[c];
            var gc = _grid.Columns[c];
            gc.Width = Math.Max(2, (int)m.Size);
            gc.Resizable = m.Resizable ? DataGridViewTriState.True : DataGridViewTriState.False;
            gc.ReadOnly = s.OperationMode == OperationMode.ReadOnly || s.OperationMode == OperationMode.SingleSelect
                || (m.CellType != null && m.CellType.ReadOnly) || (s.Protect && m.Locked);
            var text = m.CellType as TextCellType;
            if (text != null && gc is DataGridViewTextBoxColumn) ((DataGridViewTextBoxColumn)gc).MaxInputLength = text.MaxLength;
            bool v = m.Visible && m.Size >= 1;
            if (gc.Visible == v) return;
            if (!v && _grid.CurrentCell != null && _grid.CurrentCell.ColumnIndex == c) _grid.CurrentCell = null;
            gc.Visible = v;
        }

        internal void ShowActive(SheetView s)
        {
            if (s != ActiveSheet || _dirty) return;
            bool was = _syncing;
            _syncing = true;
            try { ShowActiveCore(s); } finally { _syncing = was; }
        }

        private void ShowActiveCore(SheetView s)
        {
            int r = s.ActiveRowIndex, c = s.ActiveColumnIndex;
            if (r < 0 || r >= _grid.RowCount || (_grid.Rows.GetRowState(r) & DataGridViewElementStates.Visible) == 0) return;
            if (c < 0 || c >= _grid.ColumnCount || !_grid.Columns[c].Visible)
                c = Enumerable.Range(0, _grid.ColumnCount).FirstOrDefault(i => _grid.Columns[i].Visible);
            if (c < _grid.ColumnCount && _grid.Columns[c].Visible)
                try { _grid.CurrentCell = _grid[c, r]; } catch (InvalidOperationException) { }
        }

        internal void ShowSelection(SheetView s)
        {
            if (s != ActiveSheet || _dirty) return;
            bool was = _syncing;
            _syncing = true;
            try { ShowSelectionCore(s); } finally { _syncing = was; }
        }

        private void ShowSelectionCore(SheetView s)
        {
            _grid.ClearSelection();
            foreach (var sel in s.Selections)
                for (int r = Math.Max(0, sel.Y); r < sel.Y + sel.Height && r < _grid.RowCount; r++)
                {
                    if (sel.X < 0 || sel.X + sel.Width >= _grid.ColumnCount)
                    {
                        if (_grid.SelectionMode == DataGridViewSelectionMode.FullRowSelect) { _grid.Rows[r].Selected = true; continue; }
                    }
                    int c1 = Math.Max(0, sel.X), c2 = sel.X < 0 ? _grid.ColumnCount : Math.Min(_grid.ColumnCount, sel.X + sel.Width);
                    for (int c = c1; c < c2; c++) _grid[c, r].Selected = true;
                }
        }

        // ---- grid events ----

        private void Grid_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            var s = ActiveSheet;
            if (_dirty || s == null || e.RowIndex >= s.RowCount || e.ColumnIndex >= s.ColumnCount) return;
            if (_grid.Columns[e.ColumnIndex] is DataGridViewCheckBoxColumn)
                e.Value = CheckBoxCellType.IsChecked(s.Data(0, e.RowIndex, e.ColumnIndex, false)?.Value);
            else
                e.Value = s.DisplayText(e.RowIndex, e.ColumnIndex);
        }

        private void Grid_CellValuePushed(object sender, DataGridViewCellValueEventArgs e)
        {
            var s = ActiveSheet;
            if (_dirty || s == null) return;
            int r = e.RowIndex, c = e.ColumnIndex;
            bool check = _grid.Columns[c] is DataGridViewCheckBoxColumn;
            if (check) s.Cells[r, c].Value = CheckBoxCellType.IsChecked(e.Value);
            else
            {
                string text = Convert.ToString(e.Value) ?? "";
                var type = s.CellTypeAt(r, c);
                object v = type != null ? type.Parse(text) : text;
                if (type is CurrencyCellType && v is string) return; // not a number in range: the old value stays
                s.Cells[r, c].Value = v;
            }
            if (check) ButtonClicked?.Invoke(this, new EditorNotifyEventArgs(r, c));
            Change?.Invoke(this, new ChangeEventArgs(r, c));
        }

        private void Grid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            var s = ActiveSheet;
            int r = e.RowIndex, c = e.ColumnIndex;
            if (_dirty || s == null || r < 0 || c < 0 || r >= s.RowCount || c >= s.ColumnCount) return;
            var st = e.CellStyle;
            var fore = s.ForeColorAt(r, c);
            if (!fore.IsEmpty) st.ForeColor = fore;
            var back = s.BackColorAt(r, c);
            if (!back.IsEmpty) st.BackColor = back;
            st.Font = s.FontAt(r, c);
            var type = s.CellTypeAt(r, c);
            st.Alignment = Alignment(s.HAlignAt(r, c), s.VAlignAt(r, c), type is CurrencyCellType);
            if (type is CheckBoxCellType && ((CheckBoxCellType)type).Caption.Length > 0) st.Alignment = DataGridViewContentAlignment.MiddleLeft;
            if (type is TextCellType && ((TextCellType)type).Multiline) st.WrapMode = DataGridViewTriState.True;
        }

        private static DataGridViewContentAlignment Alignment(CellHorizontalAlignment h, CellVerticalAlignment v, bool number)
        {
            int x = h == CellHorizontalAlignment.Center ? 1 : h == CellHorizontalAlignment.Right || (h == CellHorizontalAlignment.General && number) ? 2 : 0;
            int y = v == CellVerticalAlignment.Top ? 0 : v == CellVerticalAlignment.Bottom ? 2 : 1;
            return (DataGridViewContentAlignment)(1 << (y * 4 + x));
        }

        private void Grid_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            var s = ActiveSheet;
            if (_dirty || s == null) return;
            int r = e.RowIndex, c = e.ColumnIndex;
            var g = e.Graphics;
            var b = e.CellBounds;
            if (r < 0 || c < 0)
            {
                var font = _grid.ColumnHeadersDefaultCellStyle.Font ?? Font;
                if (r < 0 && c < 0)
                    PaintHeaderCell(g, b, "", s.SheetCornerStyle.Renderer, s.SheetCornerStyle.Border, Color.Empty, font);
                else if (c < 0 && r < s.RowCount)
                    PaintHeaderCell(g, b, s.RowHeaderText(r), s.RowHeader.Columns.Default.Renderer, s.RowHeader.Columns.Default.Border, s.RowHeader.DefaultStyle.ForeColor, font);
                else if (r < 0 && c < s.ColumnCount)
                    PaintColumnHeader(s, g, b, c, font, i => _grid.Columns[i].Visible ? _grid.Columns[i].Width : 0);
                e.Handled = true;
                return;
            }
            if (r >= s.RowCount || c >= s.ColumnCount) return;
            var text = s.CellTypeAt(r, c) as TextCellType;
            if (text != null && text.Multiline)
            {
                // Mono's grid draws with an ellipsis in the cell less 2 pixels, which leaves out a line that does not fit whole.
                // Each line is drawn here; lines taller than the cell allows (the fallback font's, for Japanese) are set closer.
                bool sel = (e.State & DataGridViewElementStates.Selected) != 0;
                e.PaintBackground(e.ClipBounds, sel);
                int a = (int)Math.Log((int)e.CellStyle.Alignment, 2);     // 1 << (y * 4 + x), as Alignment() makes it
                string[] lines = Convert.ToString(e.FormattedValue).Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
                float line = lines.Max(l => g.MeasureString(l + " ", e.CellStyle.Font).Height), pitch = Math.Min(line, (b.Height - 1f) / lines.Length);
                float top = b.Y + (b.Height - 1 - pitch * lines.Length) * (a / 4) / 2f - (line - pitch) / 2;
                var state = g.Save();
                g.SetClip(b, CombineMode.Intersect);
                using (var br = new SolidBrush(sel ? e.CellStyle.SelectionForeColor : e.CellStyle.ForeColor))
                using (var f = new StringFormat(StringFormatFlags.NoWrap | StringFormatFlags.NoClip) { Alignment = (StringAlignment)(a % 4), Trimming = StringTrimming.EllipsisCharacter })
                    for (int i = 0; i < lines.Length; i++) g.DrawString(lines[i], e.CellStyle.Font, br, new RectangleF(b.X, top + i * pitch, b.Width, line), f);
                g.Restore(state);
                e.Handled = true;
                return;
            }
            var check = s.CellTypeAt(r, c) as CheckBoxCellType;
            if (check == null || check.Caption.Length == 0) return;
            bool selected = (e.State & DataGridViewElementStates.Selected) != 0;
            e.PaintBackground(e.ClipBounds, selected);
            int size = Math.Min(13, b.Height - 4);
            var box = new Rectangle(b.X + 4, b.Y + (b.Height - size) / 2, size, size);
            ControlPaint.DrawCheckBox(g, box, CheckBoxCellType.IsChecked(s.Data(0, r, c, false)?.Value) ? ButtonState.Checked | ButtonState.Flat : ButtonState.Flat);
            DrawText(g, check.Caption, e.CellStyle.Font, selected ? e.CellStyle.SelectionForeColor : e.CellStyle.ForeColor,
                new RectangleF(box.Right + 4, b.Y, b.Right - box.Right - 4, b.Height), StringAlignment.Near, StringAlignment.Center);
            e.Handled = true;
        }

        /// <summary>Draws the column header of column c: each header row's span that covers it, clipped to the cell.</summary>
        internal static void PaintColumnHeader(SheetView s, Graphics g, RectangleF b, int c, Font font, Func<int, float> width)
        {
            int rows = s.ColumnHeader.RowList.Count;
            var map = s.HeaderSpanMap();
            var ys = new float[rows + 1];
            float total = s.ColumnHeader.RowList.Where(x => x.Visible).Sum(x => x.Size);
            float k = total > 0 ? b.Height / total : 1;
            ys[0] = b.Y;
            for (int i = 0; i < rows; i++) ys[i + 1] = ys[i] + (s.ColumnHeader.RowList[i].Visible ? s.ColumnHeader.RowList[i].Size * k : 0);
            var state = g.Save();
            g.SetClip(b, CombineMode.Intersect);
            var done = new HashSet<int>();
            for (int hr = 0; hr < rows; hr++)
            {
                int o = map[hr, c];
                if (!s.ColumnHeader.RowList[hr].Visible || !done.Add(o)) continue;
                int orow = o / 1000, ocol = o % 1000;
                var d = s.Data(1, orow, ocol, false);
                float x = b.X, w = 0;
                for (int i = ocol; i < c; i++) x -= width(i);
                for (int i = ocol; i < ocol + (d?.ColumnSpan ?? 1) && i < s.ColumnCount; i++) w += width(i);
                float y = ys[orow], h = ys[Math.Min(rows, orow + (d?.RowSpan ?? 1))] - y;
                var band = s.ColumnHeader.RowList[orow];
                PaintHeaderCell(g, new RectangleF(x, y, w, h), s.ColumnHeaderText(orow, ocol),
                    band.Renderer ?? s.ColumnHeader.Rows.Default.Renderer, band.Border ?? s.ColumnHeader.Rows.Default.Border,
                    s.ColumnHeader.DefaultStyle.ForeColor, font);
            }
            if (s.Columns[c].AllowAutoFilter)
                DrawText(g, s.Filters.ContainsKey(c) ? "▼*" : "▼", font, SystemColors.ControlText,
                    new RectangleF(b.Right - 20, ys[rows] - 18, 18, 16), StringAlignment.Far, StringAlignment.Center);
            g.Restore(state);
        }

        internal static void PaintHeaderCell(Graphics g, RectangleF rf, string text, GradientHeaderRenderer renderer, LineBorder border, Color fore, Font font)
        {
            var r = Rectangle.Round(rf);
            if (renderer != null) renderer.Paint(g, r, false);
            else using (var br = new SolidBrush(SystemColors.Control)) g.FillRectangle(br, r);
            if (border != null) border.Paint(g, r);
            else using (var p = new Pen(SystemColors.ControlDark))
                {
                    g.DrawLine(p, r.Right - 1, r.Top, r.Right - 1, r.Bottom - 1);
                    g.DrawLine(p, r.Left, r.Bottom - 1, r.Right - 1, r.Bottom - 1);
                }
            DrawText(g, text, font, fore.IsEmpty ? SystemColors.ControlText : fore, rf, StringAlignment.Center, StringAlignment.Center);
        }

        internal static void DrawText(Graphics g, string text, Font font, Color color, RectangleF r, StringAlignment h, StringAlignment v)
        {
            if (string.IsNullOrEmpty(text) || r.Width <= 0 || r.Height <= 0) return;
            using (var br = new SolidBrush(color))
            using (var f = new StringFormat { Alignment = h, LineAlignment = v, Trimming = StringTrimming.EllipsisCharacter })
                g.DrawString(text, font, br, r, f);
        }

        private CellClickEventArgs ClickArgs(DataGridViewCellMouseEventArgs e)
        {
            bool ch = e.RowIndex < 0, rh = e.ColumnIndex < 0;
            Point p;
            try { var rc = _grid.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, false); p = new Point(rc.X + e.X, rc.Y + e.Y); }
            catch (ArgumentException) { p = PointToClient(MousePosition); }
            return new CellClickEventArgs(this, ch ? 0 : e.RowIndex, rh ? 0 : e.ColumnIndex, p.X, p.Y, e.Button, ch, rh);
        }

        private void Grid_SelectionChanged(object sender, EventArgs e)
        {
            var s = ActiveSheet;
            if (_syncing || _dirty || s == null) return;
            s.Selections.Clear();
            if (_grid.SelectionMode == DataGridViewSelectionMode.FullRowSelect)
                foreach (DataGridViewRow row in _grid.SelectedRows) s.Selections.Add(new Rectangle(-1, row.Index, s.ColumnCount, 1));
            else
                foreach (DataGridViewCell cell in _grid.SelectedCells) s.Selections.Add(new Rectangle(cell.ColumnIndex, cell.RowIndex, 1, 1));
            SelectionChanged?.Invoke(this, new SelectionChangedEventArgs());
        }

        /// <summary>Left click on the header of a column that allows auto-filter: a menu of its values.</summary>
        private void Grid_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            var s = ActiveSheet;
            int c = e.ColumnIndex;
            if (_dirty || s == null || e.Button != MouseButtons.Left || c < 0 || c >= s.ColumnCount || !s.Columns[c].AllowAutoFilter) return;
            var menu = new ContextMenuStrip();
            menu.Items.Add("(すべて)", null, (o, a) => s.SetFilter(c, null));
            foreach (var t in Enumerable.Range(0, s.RowCount).Where(r => s.RowList[r].Visible).Select(r => s.GetText(r, c))
                         .Distinct().OrderBy(x => x, StringComparer.Ordinal).Take(200))
            {
                string text = t;
                menu.Items.Add(text.Length == 0 ? "(空白)" : text, null, (o, a) => s.SetFilter(c, text));
            }
            var rc = _grid.GetCellDisplayRectangle(c, -1, false);
            menu.Show(_grid, new Point(rc.Left, rc.Bottom));
        }

        internal void RaiseKeyPress(char c) { OnKeyPress(new KeyPressEventArgs(c)); }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _search != null) _search.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>The grid: Enter outside editing is reported as a key press and does not move the cell.</summary>
        private class SpreadGrid : DataGridView
        {
            private readonly FpSpread _owner;
            public SpreadGrid(FpSpread owner) { _owner = owner; }
            protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
            {
                if (keyData == Keys.Enter && !IsCurrentCellInEditMode) { _owner.RaiseKeyPress('\r'); return true; }
                return base.ProcessCmdKey(ref msg, keyData);
            }
        }
    }

    /// <summary>Find dialog: looks for a text in the active sheet from the cell after the active one.</summary>
    public class SearchDialog : Form
    {
        private readonly FpSpread _spread;
        private readonly TextBox _text = new TextBox();
        private readonly Label _result = new Label();

        internal SearchDialog(FpSpread spread)
        {
            _spread = spread;
            Text = "検索";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            ClientSize = new Size(330, 70);
            _text.SetBounds(8, 10, 220, 20);
            _result.SetBounds(8, 40, 220, 20);
            var find = new Button { Text = "次を検索", Bounds = new Rectangle(236, 8, 86, 24) };
            var close = new Button { Text = "閉じる", Bounds = new Rectangle(236, 38, 86, 24), DialogResult = DialogResult.Cancel };
            find.Click += (o, e) => FindNext();
            close.Click += (o, e) => Close();
            Controls.AddRange(new Control[] { _text, _result, find, close });
            AcceptButton = find;
            CancelButton = close;
        }

        internal string SearchText { get { return _text.Text; } set { _text.Text = value; } }

        /// <summary>Moves to the next cell whose text contains the search text (ignoring case); false when none.</summary>
        internal bool FindNext()
        {
            var s = _spread.ActiveSheet;
            string key = _text.Text;
            int rows = s.RowCount, cols = s.ColumnCount, n = rows * cols;
            int start = s.ActiveRowIndex * cols + s.ActiveColumnIndex;
            for (int i = 1; key.Length > 0 && i <= n; i++)
            {
                int p = ((start + i) % n + n) % n, r = p / cols, c = p % cols;
                if (!s.RowShown(r) || !s.ColList[c].Visible) continue;
                if (s.GetText(r, c).IndexOf(key, StringComparison.OrdinalIgnoreCase) < 0) continue;
                s.ActiveRowIndex = r;
                s.ActiveColumnIndex = c;
                s.ClearSelection();
                s.AddSelection(r, c, 1, 1);
                _result.Text = "";
                return true;
            }
            _result.Text = "見つかりませんでした。";
            return false;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (_spread.RaiseSearchClosing()) e.Cancel = true;
            base.OnFormClosing(e);
        }
    }
}
