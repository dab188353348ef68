/*
 * Fills and formats one sheet of a FarPoint Spread control from a staging array, either one record
 * per row (DisplayRow true) or one record per column, and keeps per-screen layout settings in an
 * ini section. The caller runs Initialize, which may load settings through GetParam and sizes
 * Cell. Then, for each record, the caller fills the Cell entries and calls RowInsert, ColInsert or
 * RowUpdate. Each of these writes the staged values to the sheet and blanks them again with
 * CellClear. The first RowInsert on an empty sheet suspends layout, and Final resumes it, restores
 * the saved top row and sizes the row header. The RowCount and ColumnCount fields shadow the
 * sheet's own counts and serve as the index of the next row or column, so they must stay in step
 * with the sheet.
 */
using System;
using System.Collections.Generic;
using GalviRen.Common;
using System.Drawing;

// Spread
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using FarPoint.Win;

namespace GalviRen.Controls
{
    /// <summary>
    /// One instance drives one sheet at a time, chosen by SheetNo, and the settings in P belong to
    /// the screen numbered by Function.
    /// </summary>
    public class SheetHandling
	{
        /// <summary>
        /// Set by Initialize; the other methods dereference it, so they need Initialize first,
        /// except Reset, which returns early while it is null.
        /// </summary>
        public FpSpread SpreadList;
        /// <summary>
        /// Scratch reference to whichever cell is being configured; it holds no state between
        /// calls.
        /// </summary>
        private Cell _cell;
        /// <summary>
        /// A single TextCellType instance is assigned to every cell that gets multi-line or
        /// overflow handling, so any setting changed on it applies to all of those cells at once.
        /// </summary>
        private TextCellType _cellText = new TextCellType();
        /// <summary>
        /// Kept on the instance after Initialize assigns them to the column header, row header and
        /// sheet corner.
        /// </summary>
        private GradientHeaderRenderer gc1, gc2, gc3;
        private LineBorder lBorder1, lBorder2, lBorder3;
        /// <summary>
        /// Viewport top row captured by SaveTopRow and scrolled back to by RestoreTopRow.
        /// </summary>
        private int _saveRow = 0;
        /// <summary>
        /// In row mode, this is the number of rows added through this class and also the index
        /// where the next appended row is written. Reset and a clearing Initialize set it to zero,
        /// and RowRemove resyncs it from the sheet.
        /// </summary>
        public int RowCount = 0;
        /// <summary>
        /// In column mode, this is the index where ColInsert writes the next column. Initialize in
        /// row mode reads it from the sheet to size Cell.
        /// </summary>
        public int ColumnCount = 0;
        public int MaxMultiLine = 0;
        /// <summary>
        /// True means each record is a row and Cell is indexed by column; false means each record
        /// is a column and Cell is indexed by row. Set it before Initialize, because it decides how
        /// Cell is sized and what a clear resets.
        /// </summary>
        public bool DisplayRow = true;
        public int SheetNo = 0;
        public bool Sort = true;
        public Font SelectFont = null;
        /// <summary>
        /// When true, RowInsert fills a row by pasting one tab-separated string instead of calling
        /// SetText per cell.
        /// </summary>
        private bool _insertMode = false;
        /// <summary>
        /// Number that names the ini section read and written by GetParam and PutParam; Initialize
        /// loads settings only when it is non-zero.
        /// </summary>
        public int Function = 0;
        /// <summary>
        /// Staging entries the caller fills before each insert or update; they are blanked again
        /// after every write.
        /// </summary>
        public StructCell[] Cell;
        public StructPara P;
        public bool InsertMode
        {
            get
            {
                return _insertMode;
            }
            set
            {
                _insertMode = value;
            }
        }

        /// <summary>
        /// Value is the cell text, except that "true" and "false" are also assigned as booleans. A
        /// non-blank Color goes through Bf.SetForeColor. Align takes "L", "R" or "C", and any other
        /// value leaves alignment as it is.
        /// </summary>
        public struct StructCell
        {
            public string Value;
            public string Color;
            public string Align;
            public bool CellOverFlow;
            public bool MultiLine;
        }
        /// <summary>
        /// Settings persisted per Function. RowSave 0 sizes each row on its own, while 1 or 2 uses
        /// the fixed RowHeight. ColSave 1 or 2 applies ColWidth. TopRow 1 restores the scroll
        /// position. The four flag arrays are parallel by index.
        /// </summary>
        public struct StructPara
        {
            public int Sort;
            public int NowCount;
            public int FixedCol;
            public int ColSave;
            public int[] ColWidth;
            public int RowSave;
            public int RowHeight;
            public int TopRow;
            public string[] FlagName;
            public string[] FlagAlias;
            public string[] FlagColor;
            public int[] Flag;
            public bool[] Visible;
            public string Display;
        }

        /// <summary>
        /// Gives ColWidth 36 slots and the flag arrays 14 slots each; GetParam later replaces
        /// ColWidth and Flag with arrays sized from the sheet and the ini.
        /// </summary>
        public SheetHandling()
        {
            P.ColWidth = new int[36];
            P.FlagName = new string[14];
            P.FlagAlias = new string[14];
            P.FlagColor = new string[14];
            P.Flag = new int[14];
            P.Visible = new bool[14];
        }
        /// <summary>
        /// Uses sheet 0 and function 0, so no settings are loaded, and empties the sheet.
        /// </summary>
        public void Initialize(FpSpread spreadList)
        {
            Initialize(spreadList, 0, true);
        }
        public void Initialize(FpSpread spreadList, int sheetNo)
        {
            Initialize(spreadList, sheetNo, 0, true);
        }
        public void Initialize(FpSpread spreadList, int sheetNo, bool clear)
        {
            Initialize(spreadList, sheetNo, 0, clear);
        }
        /// <summary>
        /// Binds the control and sheet, optionally empties it, loads settings, sizes and blanks
        /// Cell, then applies the colour scheme, tooltips, saved column widths and header styling.
        /// The order matters: GetParam must run before the width loop below, because it supplies
        /// ColSave and ColWidth.
        /// </summary>
        public void Initialize(FpSpread spreadList, int sheetNo, int function, bool clear)
		{
			try
            {
                SheetNo = sheetNo;
                Function = function;
                SpreadList = spreadList;
                // Only the dimension that records are added along is reset, so the header shape in
                // the other direction survives; for example, row mode keeps its columns and drops
                // all rows.
                if (clear == true)
                {
                    if (DisplayRow == true)
                    {
                        SpreadList.Sheets[sheetNo].RowCount = RowCount = 0;
                    }
                    else
                    {
                        SpreadList.Sheets[sheetNo].ColumnCount = ColumnCount = 0;
                    }
                }
                // With function 0, P keeps whatever it held, including the constructor's zeroed
                // arrays.
                if (function != 0)
                {
                    GetParam();
                }
				// Cell gets five spare entries beyond the sheet's current count; for example, 10
				// columns give 15 entries, and CellClear blanks only the first 10.
				if (DisplayRow == true)
				{
					ColumnCount = SpreadList.Sheets[sheetNo].ColumnCount;
                    Cell = new StructCell[ColumnCount + 5];
				}
				else
				{
					RowCount = SpreadList.Sheets[sheetNo].RowCount;
                    Cell = new StructCell[RowCount + 5];
				}
				CellClear();
                // Only the first alternating-row style is changed, giving alternate rows a
                // Lavender background.
                AlternatingRow wOption = SpreadList.Sheets[sheetNo].AlternatingRows[0];
                wOption.BackColor = Color.Lavender;
                SpreadList.Sheets[sheetNo].SelectionStyle = SelectionStyles.SelectionColors;
                SpreadList.Sheets[sheetNo].SelectionBackColor = Global.SheetSelectionBackColor;
                SpreadList.Sheets[sheetNo].GrayAreaBackColor = Global.FormBackColor;
                SpreadList.TextTipPolicy = TextTipPolicy.Fixed;
                SpreadList.TextTipDelay = 100;
				SpreadList.AllowUserZoom = false;
                SpreadList.ScrollTipPolicy = ScrollTipPolicy.Both;

                if (DisplayRow == true)
				{
					// Stored widths are applied by column position. GetParam sized ColWidth to the
					// sheet's column count, so entry i belongs to column i.
					if ((P.ColSave == 1 || P.ColSave == 2) && (P.ColWidth.Length != 0))
					{
						for (int i = 0; i < SpreadList.Sheets[sheetNo].ColumnCount; i++)
						{
                            SpreadList.Sheets[sheetNo].Columns[i].Width = P.ColWidth[i];
						}
					}
				}
                SpreadList.BorderCollapse = BorderCollapse.Separate;

                // The three Global.Style branches build identical gradient renderers and Silver
                // borders, so changing one branch alters only that style.
                if (Global.Style == 2)
                {
                    gc1 = new GradientHeaderRenderer(Color.Lavender, Color.GhostWhite, Color.Lavender, Color.GhostWhite, System.Drawing.Drawing2D.LinearGradientMode.Vertical);
                    SpreadList.Sheets[sheetNo].ColumnHeader.Rows.Default.Renderer = gc1;
                    lBorder1 = new LineBorder(Color.Silver, 1, false, false, true, true);
					SpreadList.Sheets[sheetNo].ColumnHeader.Rows.Default.Border = lBorder1;

                    gc2 = new GradientHeaderRenderer(Color.Lavender, Color.White, Color.Lavender, Color.GhostWhite, System.Drawing.Drawing2D.LinearGradientMode.Horizontal);
                    SpreadList.Sheets[sheetNo].RowHeader.Columns.Default.Renderer = gc2;
                    lBorder2 = new LineBorder(Color.Silver, 1, false, false, true, true);
                    SpreadList.Sheets[sheetNo].RowHeader.Columns.Default.Border = lBorder2;

                    gc3 = new GradientHeaderRenderer(Color.Lavender, Color.White, Color.Lavender, Color.GhostWhite, System.Drawing.Drawing2D.LinearGradientMode.Horizontal);
                    SpreadList.Sheets[sheetNo].SheetCornerStyle.Renderer = gc3;
                    lBorder3 = new LineBorder(Color.Silver, 1, false, false, true, true);
                    SpreadList.Sheets[sheetNo].SheetCornerStyle.Border = lBorder3;
                 }
                else if (Global.Style == 1)
                {
                    gc1 = new GradientHeaderRenderer(Color.Lavender, Color.GhostWhite, Color.Lavender, Color.GhostWhite, System.Drawing.Drawing2D.LinearGradientMode.Vertical);
                    SpreadList.Sheets[sheetNo].ColumnHeader.Rows.Default.Renderer = gc1;
                    lBorder1 = new LineBorder(Color.Silver, 1, false, false, true, true);
                    SpreadList.Sheets[sheetNo].ColumnHeader.Rows.Default.Border = lBorder1;

                    gc2 = new GradientHeaderRenderer(Color.Lavender, Color.White, Color.Lavender, Color.GhostWhite, System.Drawing.Drawing2D.LinearGradientMode.Horizontal);
                    SpreadList.Sheets[sheetNo].RowHeader.Columns.Default.Renderer = gc2;
                    lBorder2 = new LineBorder(Color.Silver, 1, false, false, true, true);
                    SpreadList.Sheets[sheetNo].RowHeader.Columns.Default.Border = lBorder2;

                    gc3 = new GradientHeaderRenderer(Color.Lavender, Color.White, Color.Lavender, Color.GhostWhite, System.Drawing.Drawing2D.LinearGradientMode.Horizontal);
                    SpreadList.Sheets[sheetNo].SheetCornerStyle.Renderer = gc3;
                    lBorder3 = new LineBorder(Color.Silver, 1, false, false, true, true);
                    SpreadList.Sheets[sheetNo].SheetCornerStyle.Border = lBorder3;
                }
                else
                {
                    gc1 = new GradientHeaderRenderer(Color.Lavender, Color.GhostWhite, Color.Lavender, Color.GhostWhite, System.Drawing.Drawing2D.LinearGradientMode.Vertical);
                    SpreadList.Sheets[sheetNo].ColumnHeader.Rows.Default.Renderer = gc1;
                    lBorder1 = new LineBorder(Color.Silver, 1, false, false, true, true);
					SpreadList.Sheets[sheetNo].ColumnHeader.Rows.Default.Border = lBorder1;

                    gc2 = new GradientHeaderRenderer(Color.Lavender, Color.White, Color.Lavender, Color.GhostWhite, System.Drawing.Drawing2D.LinearGradientMode.Horizontal);
                    SpreadList.Sheets[sheetNo].RowHeader.Columns.Default.Renderer = gc2;
                    lBorder2 = new LineBorder(Color.Silver, 1, false, false, true, true);
                    SpreadList.Sheets[sheetNo].RowHeader.Columns.Default.Border = lBorder2;

                    gc3 = new GradientHeaderRenderer(Color.Lavender, Color.White, Color.Lavender, Color.GhostWhite, System.Drawing.Drawing2D.LinearGradientMode.Horizontal);
                    SpreadList.Sheets[sheetNo].SheetCornerStyle.Renderer = gc3;
                    lBorder3 = new LineBorder(Color.Silver, 1, false, false, true, true);
                    SpreadList.Sheets[sheetNo].SheetCornerStyle.Border = lBorder3;
                }

                ((FarPoint.Win.Spread.Column)SpreadList.Sheets[sheetNo].RowHeader.Columns.Default).Resizable = true;

                ((FarPoint.Win.Spread.Column)SpreadList.Sheets[sheetNo].RowHeader.Columns.Default).Resizable = true;
                ((FarPoint.Win.Spread.Row)SpreadList.Sheets[sheetNo].RowHeader.Rows.Default).Height = 24F;
                ((FarPoint.Win.Spread.Row)SpreadList.Sheets[sheetNo].RowHeader.Rows.Default).Resizable = true;
                ((FarPoint.Win.Spread.Row)SpreadList.Sheets[sheetNo].ColumnHeader.Rows.Default).Resizable = true;
                ((FarPoint.Win.Spread.Row)SpreadList.Sheets[sheetNo].ColumnHeader.Rows.Default).Height = 24F;
                // Header text colours come from Global, and the horizontal grid line in the sheet
                // corner is removed.
                SpreadList.Sheets[sheetNo].ColumnHeader.DefaultStyle.ForeColor = Global.SheetHeaderForeColor;
                SpreadList.Sheets[sheetNo].RowHeader.DefaultStyle.ForeColor = Global.SheetHeaderForeColor;
                SpreadList.Sheets[sheetNo].SheetCornerHorizontalGridLine = new FarPoint.Win.Spread.GridLine(GridLineType.None);
            }
			catch (System.Exception excep)
			{
                throw (excep);
			}
		}
        /// <summary>
        /// Shorthand that makes the flag visible with an empty alias.
        /// </summary>
        public void SetFlag(int index, string flagName, string color)
        {
            SetFlag(index, true, flagName, color, "");
        }
        /// <summary>
        /// Writes one slot of the parallel FlagName, FlagAlias, FlagColor and Visible arrays. These
        /// arrays hold 14 slots, so an index outside 0–13 throws and the exception is rethrown. The
        /// Flag values themselves are not touched here; they come from GetParam.
        /// </summary>
        public void SetFlag(int index, bool visible, string flagName, string color, string alias)
        {
            try
            {
                P.FlagName[index] = flagName;
                P.FlagAlias[index] = alias;
                P.FlagColor[index] = color;
                P.Visible[index] = visible;
            }
            catch (System.Exception excep)
            {
                throw (excep);
            }
        }
        /// <summary>
        /// Prepares the sheet for a reload. It saves the current scroll position first, so that
        /// Final can return to it through RestoreTopRow, applies the stored number of frozen
        /// columns, and empties rows or columns according to DisplayRow. Cell is left as it is.
        /// </summary>
        public void Reset()
		{
			try
			{
				if (SpreadList == null) return;
				SaveTopRow();
                SpreadList.Sheets[SheetNo].FrozenColumnCount = P.FixedCol;
                if (DisplayRow == true)
				{
                    SpreadList.Sheets[SheetNo].RowCount = RowCount = 0;
				}
				else
				{
                    SpreadList.Sheets[SheetNo].ColumnCount = ColumnCount = 0;
				}
			}
			catch (System.Exception excep)
			{
				throw (excep);
            }
        }
        /// <summary>
        /// Blanks only the first ColumnCount (row mode) or RowCount (column mode) entries, and the
        /// spare entries keep their values. After this, Color is "" rather than null, which the
        /// Trim calls in the insert methods rely on.
        /// </summary>
        public void CellClear()
        {
            try
            {
                int i;
                if (DisplayRow == true)
                {
                    for (i = 0; i < ColumnCount; i++)
                    {
                        Cell[i].Value = "";
                        Cell[i].Color = "";
                        Cell[i].Align = "";
                        Cell[i].CellOverFlow = false;
                        Cell[i].MultiLine = false;
                    }
                }
                else
                {
                    for (i = 0; i < RowCount; i++)
                    {
                        Cell[i].Value = "";
                        Cell[i].Color = "";
                        Cell[i].Align = "";
                        Cell[i].CellOverFlow = false;
                        Cell[i].MultiLine = false;
                    }
                }
            }
            catch (System.Exception excep)
            {
                throw (excep);
            }
        }
        /// <summary>
        /// Inserts an unlocked row with no row-header label.
        /// </summary>
        public void RowInsert(int rowHeight, string rowColor)
        {
            try
            {
                RowInsert(rowHeight, rowColor, false, "");
            }
            catch (System.Exception excep)
            {
                throw (excep);
            }
        }
        public void RowInsert(int rowHeight, string rowColor, bool locked)
        {
            try
            {
                RowInsert(rowHeight, rowColor, locked, "");
            }
            catch (System.Exception excep)
            {
                throw (excep);
            }
        }
        /// <summary>
        /// Appends one row built from Cell, styles it, sizes it and advances RowCount. Cell values
        /// are read for every sheet column, so Cell must have at least as many entries as the sheet
        /// has columns.
        /// </summary>
        public void RowInsert(int rowHeight, string rowColor, bool locked, string rowHeaderText)
        {
            try
            {
                // Layout is suspended only when the first row goes in; Final must follow to resume
                // it.
                if (RowCount == 0)
                {
                    SpreadList.SuspendLayout();
                }
                // The sheet grows by one, but writes target the row at index RowCount. For
                // example, if the sheet had 3 rows and RowCount is 3, the sheet now has 4 and row
                // 3 is filled; this holds only while the field matches the sheet.
                SpreadList.Sheets[SheetNo].RowCount++;
                int cc = SpreadList.Sheets[SheetNo].ColumnCount;
                string s = "";
                // In insert mode, values "A" and "B" become "A\tB\t". Line breaks are removed so
                // the paste stays in one row, and a column count of -1 lets SetClipValue spread it
                // from column 0 across the row.
                if (_insertMode == true)
                {
                    for (int i = 0; i < cc; i++)
                    {
                        s += Cell[i].Value + "\t";
                    }
                    s = s.Replace("\r\n", "");
                    SpreadList.Sheets[SheetNo].SetClipValue(RowCount, 0, 1, -1, s);
                }
                for (int i = 0; i < cc; i++)
                {
                    // The literal strings "true" and "false" are stored as booleans, for example
                    // for checkbox cells.
                    if (Cell[i].Value == "true" || Cell[i].Value == "false")
                    {
                        _cell = SpreadList.Sheets[SheetNo].Cells[RowCount, i];
                        if (Cell[i].Value == "true")
                        {
                            _cell.Value = true;
                        }
                        else
                        {
                            _cell.Value = false;
                        }
                    }
                    // These cells get the shared multi-line text type, a 4092-character limit,
                    // left alignment and their value.
                    if (Cell[i].MultiLine == true || Cell[i].CellOverFlow == true)
                    {
                        _cellText.Multiline = true;
                        _cellText.MaxLength = 4092;
                        _cell = SpreadList.Sheets[SheetNo].Cells[RowCount, i];
                        _cell.HorizontalAlignment = CellHorizontalAlignment.Left;
                        _cell.CellType = _cellText;
                        _cell.Value = Cell[i].Value;
                    }
                    // Overflow is switched on for the whole control, not just this cell, and the
                    // cell's Align code is then ignored.
                    if (Cell[i].CellOverFlow == true)
                    {
                        SpreadList.AllowCellOverflow = true;
                    }
                    else
                    {
                        switch (Cell[i].Align)
                        {
                            case "":
                                break;
                            case "L":
                                SpreadList.Sheets[SheetNo].Cells[RowCount, i].HorizontalAlignment = CellHorizontalAlignment.Left;
                                break;
                            case "R":
                                SpreadList.Sheets[SheetNo].Cells[RowCount, i].HorizontalAlignment = CellHorizontalAlignment.Right;
                                break;
                            case "C":
                                SpreadList.Sheets[SheetNo].Cells[RowCount, i].HorizontalAlignment = CellHorizontalAlignment.Center;
                                break;
                        }
                    }
                    // When SelectFont is non-null, the cell receives the Global default regular
                    // font; when it is null, the cell font is left unchanged.
                    if (SelectFont != null)
                    {
                        SpreadList.Sheets[SheetNo].Cells[RowCount, i].Font = new Font(Global.DefaultFontName, Global.DefaultFontSize, FontStyle.Regular, GraphicsUnit.Point, ((System.Byte)(128)));
                    }
                    // Outside insert mode each cell's text is set here, after any boolean
                    // assignment above.
                    if (_insertMode == false)
                    {
                        SpreadList.Sheets[SheetNo].SetText(RowCount, i, Cell[i].Value);
                    }
                    if (Cell[i].Color.Trim() != "")
                    {
                        SpreadList.Sheets[SheetNo].Cells[RowCount, i].ForeColor = Bf.SetForeColor(Cell[i].Color);
                    }
                }
                // The row colour is applied after the cell loop; an empty string leaves the row
                // colour unchanged.
                if (rowColor != "")
                {
                    SpreadList.Sheets[SheetNo].Rows[RowCount].ForeColor = Bf.SetForeColor(rowColor);
                }
                if (locked == true)
                {
                    SpreadList.Sheets[SheetNo].Rows[RowCount].Locked = locked;
                }
                if (rowHeaderText != "")
                {
                    SpreadList.Sheets[SheetNo].RowHeader.Rows[RowCount].Label = rowHeaderText;
                }
                float height;
                // With RowSave 0, a non-zero rowHeight is used as given; otherwise the preferred
                // height is stretched. For example, a preferred height of 40 gives (40/16 + 0.5) ×
                // 18 = 54, while any height up to 32 becomes 32. RowSave 1 or 2 uses P.RowHeight,
                // and any other value leaves the height alone.
                switch (P.RowSave)
                {
                    case 0:
                        if (rowHeight != 0)
                        {
                            SpreadList.Sheets[SheetNo].Rows[RowCount].Height = (float)rowHeight;
                        }
                        else
                        {
                            height = SpreadList.Sheets[SheetNo].Rows[RowCount].GetPreferredHeight();
                            if (height > 32)
                            {
                                height = (float)((float)(height / 16) + 0.5) * 18;
                            }
                            else
                            {
                                height = 32;
                            }
                            SpreadList.Sheets[SheetNo].Rows[RowCount].Height = height;
                        }
                        break;
                    case 1:
                    case 2:
                        SpreadList.Sheets[SheetNo].Rows[RowCount].Height = (float)P.RowHeight;
                        break;
                }
                // Advancing the counter before CellClear keeps it equal to the sheet's row count
                // for the next append.
                RowCount++;
                CellClear();
            }
			catch (System.Exception excep)
			{
				throw (excep);
			}
		}
		/// <summary>
		/// Same as the appending overload, but the new row goes in at the given position. Cells use
		/// SelectFont itself when it is set, or the Global default font otherwise. RowCount is
		/// still incremented, so it continues to track the total number of rows.
		/// </summary>
		public void RowInsert(int row, int rowHeight, string rowColor, bool locked, string rowHeaderText)
		{
			try
			{
                if (RowCount == 0)
                {
                    SpreadList.SuspendLayout();
                }
                // AddRows inserts one row at that index and moves the existing rows from there
                // downward.
                SpreadList.Sheets[SheetNo].AddRows(row, 1);
                int cc = SpreadList.Sheets[SheetNo].ColumnCount;
                string s = "";
                if (_insertMode == true)
                {
                    for (int i = 0; i < cc; i++)
                    {
                        s += Cell[i].Value + "\t";
                    }
                    s = s.Replace("\r\n", "");
                    SpreadList.Sheets[SheetNo].SetClipValue(row, 0, 1, -1, s);
                }
				for (int i = 0; i < cc; i++)
				{
                    if (Cell[i].Value == "true" || Cell[i].Value == "false")
                    {
                        _cell = SpreadList.Sheets[SheetNo].Cells[row, i];
						if (Cell[i].Value == "true")
						{
							_cell.Value = true;
						}
						else
						{
							_cell.Value = false;
						}
                    }
                    if (Cell[i].MultiLine == true || Cell[i].CellOverFlow == true)
                    {
                        _cellText.Multiline = true;
                        _cellText.MaxLength = 4092;
                        _cell = SpreadList.Sheets[SheetNo].Cells[row, i];
                        _cell.HorizontalAlignment = CellHorizontalAlignment.Left;
                        _cell.CellType = _cellText;
                        _cell.Value = Cell[i].Value;
                    }
					if (Cell[i].CellOverFlow == true)
					{
						SpreadList.AllowCellOverflow = true;
					}
					else
					{
						switch (Cell[i].Align)
						{
							case "":
								break;
							case "L":
                                SpreadList.Sheets[SheetNo].Cells[row, i].HorizontalAlignment = CellHorizontalAlignment.Left;
								break;
							case "R":
                                SpreadList.Sheets[SheetNo].Cells[row, i].HorizontalAlignment = CellHorizontalAlignment.Right;
								break;
							case "C":
                                SpreadList.Sheets[SheetNo].Cells[row, i].HorizontalAlignment = CellHorizontalAlignment.Center;
								break;
						}
					}
					if (SelectFont != null)
					{
                        SpreadList.Sheets[SheetNo].Cells[row, i].Font = SelectFont;
					}
					else
					{
                        SpreadList.Sheets[SheetNo].Cells[row, i].Font = new Font(Global.DefaultFontName, Global.DefaultFontSize, FontStyle.Regular, GraphicsUnit.Point, ((System.Byte)(128)));
					}
					if (_insertMode == false)
					{
                        SpreadList.Sheets[SheetNo].SetText(row, i, Cell[i].Value);
					}
					if (Cell[i].Color.Trim() != "")
					{
                        SpreadList.Sheets[SheetNo].Cells[row, i].ForeColor = Bf.SetForeColor(Cell[i].Color);
					}
				}
				if (rowColor != "")
				{
                    SpreadList.Sheets[SheetNo].Rows[row].ForeColor = Bf.SetForeColor(rowColor);
				}
				if (locked == true)
				{
                    SpreadList.Sheets[SheetNo].Rows[row].Locked = locked;
				}
				if (rowHeaderText != "")
				{
                    SpreadList.Sheets[SheetNo].RowHeader.Rows[row].Label = rowHeaderText;
				}
				float height;
				switch (P.RowSave)
				{
					case 0:
						if (rowHeight != 0)
						{
                            SpreadList.Sheets[SheetNo].Rows[row].Height = (float)rowHeight;
						}
						else
						{
                            height = SpreadList.Sheets[SheetNo].Rows[row].GetPreferredHeight();
							if (height > 32)
							{
								height = (float)((float)(height / 16) + 0.5) * 18;
							}
							else
							{
								height = 32;
							}
                            SpreadList.Sheets[SheetNo].Rows[row].Height = height;
						}
						break;
					case 1:
					case 2:
                        SpreadList.Sheets[SheetNo].Rows[row].Height = (float)P.RowHeight;
						break;
                }
                RowCount++;
                CellClear();
            }
            catch (System.Exception excep)
            {
                throw (excep);
            }
        }
		/// <summary>
		/// Updates the row without making it bold.
		/// </summary>
		public void RowUpdate(int row, int rowHeight, string rowColor)
		{
            RowUpdate(row, rowHeight, rowColor, false);
		}
        /// <summary>
        /// Rewrites an existing row from the first ColumnCount Cell entries. Every column gets
        /// SetText, so a blank staged value blanks the cell. Bold, when requested, sets the whole
        /// row in the Global default font.
        /// </summary>
        public void RowUpdate(int row, int rowHeight, string rowColor, bool bold)
        {
			try 
            {
                if (rowColor != "")
                {
                    SpreadList.Sheets[SheetNo].Rows[row].ForeColor = Bf.SetForeColor(rowColor);
                }
                if (bold == true)
                {
                    Row wRow = SpreadList.Sheets[SheetNo].Rows[row];
                    wRow.Font = new Font(Global.DefaultFontName, Global.DefaultFontSize, FontStyle.Bold, GraphicsUnit.Point, ((System.Byte)(128)));
                }
                for (int i = 0; i < ColumnCount; i++)
                {
                    SpreadList.Sheets[SheetNo].SetText(row, i, Cell[i].Value);
                    // A null Color is passed to Bf.SetForeColor here, whereas a blank one skips
                    // the call.
                    if (Cell[i].Color == null || Cell[i].Color.Trim() != "")
                    {
                        SpreadList.Sheets[SheetNo].Cells[row, i].ForeColor = Bf.SetForeColor(Cell[i].Color);
                    }
                }
                // A rowHeight of -1 keeps the current height, and 0 recomputes it. For example, a
                // preferred height of 32 gives (32/16 + 0.5) × 17 = 42.5, while a height of 20 or
                // less is simply raised by 2.
                if (rowHeight != -1)
                {
                    if (rowHeight != 0)
                    {
                        SpreadList.Sheets[SheetNo].Rows[row].Height = rowHeight;
                    }
                    else
                    {
                        float height = SpreadList.Sheets[SheetNo].Rows[row].GetPreferredHeight();
                        if (height > 20)
                        {
                            height = (float)((float)(height / 16) + 0.5) * 17;
                        }
                        else
                        {
                            height += 2;
                        }
                        SpreadList.Sheets[SheetNo].Rows[row].Height = height;
                    }
                }
                CellClear();
            }
            catch (System.Exception excep)
            {
                throw (excep);
            }
        }
        public void RowRemove(int row)
        {
            RowRemove(row, 1);
        }
        /// <summary>
        /// Removes removeCount rows starting at row, then copies the sheet's row count back into
        /// RowCount so that later appends land at the end.
        /// </summary>
        public void RowRemove(int row, int removeCount)
        {
            try
            {
                SpreadList.Sheets[SheetNo].Rows.Remove(row, removeCount);
                RowCount = SpreadList.Sheets[SheetNo].RowCount;
            }
            catch (System.Exception excep)
            {
                throw (excep);
            }
        }
		/// <summary>
		/// Unlike RowInsert, this shorthand locks the new column by default.
		/// </summary>
		public void ColInsert(int colWidth, string colColor)
		{
            ColInsert(colWidth, colColor, true);
		}
		public void ColInsert(int colWidth, string colColor, bool locked)
		{
            ColInsert(colWidth, colColor, locked, "");
        }
		/// <summary>
		/// Column-mode counterpart of RowInsert. It appends one column at index ColumnCount and
		/// fills it from Cell, which is indexed by row, for the first RowCount rows. Errors are
		/// logged through Bf.Errorlog and then rethrown.
		/// </summary>
		public void ColInsert(int colWidth, string colColor, bool locked, string colHeaderText)
		{
			try
			{
                SpreadList.Sheets[SheetNo].ColumnCount++;
				if (colColor != "")
				{
                    SpreadList.Sheets[SheetNo].Columns[ColumnCount].ForeColor = Bf.SetForeColor(colColor);
				}
				if (locked == true)
				{
                    SpreadList.Sheets[SheetNo].Columns[ColumnCount].Locked = locked;
				}
				if (colHeaderText != "")
				{
                    SpreadList.Sheets[SheetNo].ColumnHeader.Columns[ColumnCount].Label = colHeaderText;
				}
				for (int i = 0; i < RowCount; i++)
				{
					// Every cell in the new column gets the shared text type. Overflow cells are
					// left-aligned and switch overflow on for the control; the others are centred
					// vertically and take their Align code, unless they are multi-line, in which
					// case they are left-aligned.
					if (Cell[i].CellOverFlow == true)
					{
                        _cell = SpreadList.Sheets[SheetNo].Cells[i, ColumnCount];
                        _cell.HorizontalAlignment = CellHorizontalAlignment.Left;
                        _cell.CellType = _cellText;
                        SpreadList.AllowCellOverflow = true;
					}
					else
					{
                        SpreadList.Sheets[SheetNo].Cells[i, ColumnCount].VerticalAlignment = CellVerticalAlignment.Center;
                        _cell = SpreadList.Sheets[SheetNo].Cells[i, ColumnCount];
                        _cell.CellType = _cellText;
                        if (Cell[i].MultiLine == true)
                        {
                            _cellText.Multiline = true;
                            SpreadList.Sheets[SheetNo].Cells[i, ColumnCount].HorizontalAlignment = CellHorizontalAlignment.Left;
                        }
                        else
                        {
                            switch (Cell[i].Align)
                            {
                                case "L":
                                    SpreadList.Sheets[SheetNo].Cells[i, ColumnCount].HorizontalAlignment = CellHorizontalAlignment.Left;
                                    break;
                                case "R":
                                    SpreadList.Sheets[SheetNo].Cells[i, ColumnCount].HorizontalAlignment = CellHorizontalAlignment.Right;
                                    break;
                                case "C":
                                    SpreadList.Sheets[SheetNo].Cells[i, ColumnCount].HorizontalAlignment = CellHorizontalAlignment.Center;
                                    break;
                            }
                        }
					}
					if (SelectFont != null)
					{
                        SpreadList.Sheets[SheetNo].Cells[i, ColumnCount].Font = new Font(Global.DefaultFontName, Global.DefaultFontSize, FontStyle.Regular, GraphicsUnit.Point, ((System.Byte)(128)));
					}
                    SpreadList.Sheets[SheetNo].SetText(i, ColumnCount, Cell[i].Value);
					if (Cell[i].Color.Trim() != "")
					{
                        SpreadList.Sheets[SheetNo].Cells[i, ColumnCount].ForeColor = Bf.SetForeColor(Cell[i].Color);
					}
				}
				// A width of 0 keeps the sheet's default column width.
				if (colWidth != 0)
				{
                    SpreadList.Sheets[SheetNo].Columns[ColumnCount].Width = colWidth;
				}
                // The field is taken back from the sheet instead of being incremented, so it
                // matches the sheet even if the sheet's count differs.
                ColumnCount = SpreadList.Sheets[SheetNo].ColumnCount;
                CellClear();
			}
			catch (System.Exception excep)
			{
                Bf.Errorlog(excep);
                throw (excep);
			}
		}
        /// <summary>
        /// Returns the pixel offset of the active row's bottom edge below the control's top. It
        /// adds up row heights from the viewport's top row through the active row, then adds the
        /// column-header heights. For example, with top row 5, active row 7, 24-pixel rows and one
        /// 24-pixel header row, the result is 3 × 24 + 24 = 96. If the active row is above the
        /// viewport, only the header heights are counted. Errors are logged and give 0.
        /// </summary>
        public int GetPointRow()
        {
            try
            {
                int sheetY;
                int topRow = SpreadList.GetViewportTopRow(0);
                sheetY = 0;
                for (int i = topRow; i <= SpreadList.ActiveSheet.ActiveRowIndex; i++)
                {
                    sheetY += SpreadList.ActiveSheet.GetRowHeight(i);
                }
                ColumnHeader columnHeader = SpreadList.ActiveSheet.ColumnHeader;
                for (int i = 0; i < columnHeader.Rows.Count; i++)
                {
                    sheetY += Convert.ToInt32((columnHeader.Rows[i].Height));
                }

                return sheetY;
            }
            catch (System.Exception excep)
            {
                Bf.Errorlog(excep);
                return 0;
            }
        }
        /// <summary>
        /// Returns the left edge of the active column, measured from the viewport's first column.
        /// The row-header width is not included. For example, with left column 2, active column 4
        /// and 80-pixel columns, the result is 160. Errors give 0.
        /// </summary>
        public int GetPointCol()
        {
            try
            {
                int sheetX;
                int leftCol = SpreadList.GetViewportLeftColumn(0);
                sheetX = 0;
                for (int i = leftCol; i < SpreadList.ActiveSheet.ActiveColumnIndex; i++)
                {
                    sheetX += SpreadList.ActiveSheet.GetColumnWidth(i);
                }

                return sheetX;
            }
            catch (System.Exception excep)
            {
                Bf.Errorlog(excep);
                return 0;
            }
        }

        /// <summary>
        /// Records the top row of viewport 0; failures are logged and not rethrown.
        /// </summary>
        public void SaveTopRow()
        {
            try
            {
                _saveRow = SpreadList.GetViewportTopRow(0);
            }
            catch (System.Exception excep)
            {
                Bf.Errorlog(excep);
            }
        }
        /// <summary>
        /// Scrolls back only when the loaded TopRow setting is 1; with function 0 it stays 0, so
        /// nothing happens.
        /// </summary>
        public void RestoreTopRow()
        {
            try
            {
                if (P.TopRow == 1)
                {
                    SpreadList.SetViewportTopRow(0, _saveRow);
                }
            }
            catch (System.Exception excep)
            {
                Bf.Errorlog(excep);
            }
        }
        /// <summary>
        /// Loads P from the ini section for Function. It returns true on success, or whatever
        /// Bf.Errorlog returns on failure, in which case the fields read so far stay loaded.
        /// </summary>
        public bool GetParam()
		{
			try
			{
				// The ID is zero-padded to four digits, so Function 12 reads section "Sheet-0012".
				string section = "Sheet-" + Function.ToString("0000");
                P.Sort = Bf.GetSetting(section, "Sort", 0, Bf.Optionini);
                P.NowCount = Bf.GetSetting(section, "NowCount", 0, Bf.Optionini);
                P.FixedCol = Bf.GetSetting(section, "FixedCol", 0, Bf.Optionini);
                P.ColSave = Bf.GetSetting(section, "ColSave", 0, Bf.Optionini);
                // ColWidth is rebuilt to the sheet's current column count. Missing list entries
                // stay 0, and entries beyond the column count are ignored.
                P.ColWidth = new int[SpreadList.Sheets[SheetNo].ColumnCount];
                string sColWidth = Bf.GetSetting(section, "ColWidth", "", Bf.Optionini);
                if (sColWidth != "")
                {
                    string[] wArray = sColWidth.Split(',');
                    for (int i = 0; i < P.ColWidth.Length; i++)
                    {
                        if (wArray.Length > i)
                        {
                            P.ColWidth[i] = Bf.ToInt32(wArray[i]);
                        }
                    }
                }
                P.RowSave = Bf.GetSetting(section, "RowSave", 0, Bf.Optionini);
                P.RowHeight = Bf.GetSetting(section, "RowHeight", 0, Bf.Optionini);
                P.TopRow = Bf.GetSetting(section, "TopRow", 0, Bf.Optionini);
                // The ConditionCount key defaults to 12. Flag is replaced by a new array of at
                // least its previous length, so values set before this call are lost, and slots
                // past the stored count are 0.
                int ctrlCount = Bf.GetSetting(section, "ConditionCount", 12, Bf.Optionini);
                P.Flag = new int[Math.Max(ctrlCount, P.Flag.Length)];
                for (int i = 0; i < ctrlCount; i++)
                {
                    P.Flag[i] = Bf.GetSetting(section, "Condition" + i.ToString(), 0, Bf.Optionini);
                }
                P.Display = Bf.GetSetting(section, "Display", "", Bf.Optionini);
				return (true);
			}
			catch (System.Exception excep)
			{
                return (Bf.Errorlog(excep));
			}        		
        }
        /// <summary>
        /// Writes P back to the same section GetParam reads. Arrays are flattened into a comma list
        /// and numbered keys, and the result is true or the value from Bf.Errorlog.
        /// </summary>
        public bool PutParam()
		{
			try
			{
                string section = "Sheet-" + Function.ToString("0000");
                if (section == null || section == "")
                {
                    throw new Exception("機能IDがnullまたは0です。\r\nSheetHandling.PutParam");
                }
                Bf.PutSetting(section, "Sort", P.Sort, Bf.Optionini);
                Bf.PutSetting(section, "NowCount", P.NowCount, Bf.Optionini);
                Bf.PutSetting(section, "FixedCol", P.FixedCol, Bf.Optionini);
				Bf.PutSetting(section, "ColSave", P.ColSave, Bf.Optionini);
                // Each width is followed by a comma, so widths 80 and 120 are stored as "80,120,".
                // When GetParam splits this, the trailing empty element lies beyond ColWidth's
                // length and is ignored.
                string sColWidth = "";
                for (int i = 0; i < P.ColWidth.Length; i++)
                {
                    sColWidth = sColWidth + P.ColWidth[i] + ",";
                }
                Bf.PutSetting(section, "ColWidth", sColWidth, Bf.Optionini);
                Bf.PutSetting(section, "RowSave", P.RowSave, Bf.Optionini);
				Bf.PutSetting(section, "RowHeight", P.RowHeight, Bf.Optionini);
				Bf.PutSetting(section, "TopRow", P.TopRow, Bf.Optionini);
                // The count is written as the array length, so GetParam reads every stored
                // Condition key back.
                Bf.PutSetting(section, "ConditionCount", P.Flag.Length, Bf.Optionini);
                for (int i = 0; i < P.Flag.Length; i++)
                {
                    Bf.PutSetting(section, "Condition" + i.ToString(), P.Flag[i], Bf.Optionini);
                }
                Bf.PutSetting(section, "Display", P.Display, Bf.Optionini);
                return true;
			}
			catch (System.Exception excep)
			{
                return (Bf.Errorlog(excep));
			}
        } 
        /// <summary>
        /// Finishes a load by sizing the row header to the number of digits in the row count. With
        /// 0 rows the "#" format gives an empty string and the width becomes 32, as it does for up
        /// to 2 digits. With 150 rows the width is 8 + 3 × 8 = 32, and with 1000 rows it is 40. In
        /// column mode the width stays 0, which leaves the header width unchanged.
        /// </summary>
        public void Final()
        {
            try
            {
                int rowHeaderWidth = 0;
                if (DisplayRow == true)
                {
                    string cnt = SpreadList.Sheets[SheetNo].RowCount.ToString("#########");
                    if (cnt.Length <= 2)
                    {
                        rowHeaderWidth = 32;
                    }
                    else
                    {
                        rowHeaderWidth = 8 + (cnt.Length * 8);
                    }
                }
                Final(rowHeaderWidth);
            }
            catch (System.Exception excep)
            {
                Bf.Errorlog(excep);
            }
        }
        /// <summary>
        /// Resumes the layout suspended by the first RowInsert, restores the scroll position when
        /// TopRow is 1, and applies a non-zero header width. Errors are logged and not rethrown.
        /// </summary>
        public void Final(int rowHeaderWidth)
        {
            try
            {
                SpreadList.ResumeLayout();
                RestoreTopRow();
                if (rowHeaderWidth != 0)
                {
                    SpreadList.Sheets[SheetNo].RowHeader.Columns[0].Width = rowHeaderWidth;
                }
            }
            catch (System.Exception excep)
            {
                Bf.Errorlog(excep);
            }
        }
    }
}
