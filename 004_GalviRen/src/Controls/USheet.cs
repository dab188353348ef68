/*
 * Wraps a FarPoint Spread grid in a Windows Forms user control. It lays out a sheet from
 * comma-separated field specs, which come either from caller arrays or from Forms.Login.SSetting,
 * and turns clicks, keys and context-menu choices into four events. SetupLayout clears the current
 * sheet, builds columns (or rows when DisplayRow is false), optionally fills ParamList, and
 * finally calls SheetHandling.Initialize. AddItem, RowInsert, RowUpdate, Final and the status
 * calls all forward to the SheetHandling chosen by _sheetNo. _operationMode is shared by the
 * layout code and the event handlers: 1 turns on manual highlighting of the active cell, and 9
 * makes the selection handlers return early.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.Model;
using FarPoint.Win.Spread.CellType;
using GalviRen.Common;

namespace GalviRen.Controls
{
	/// <summary>
	/// Owns the grid, two context menus and optional status and date labels that are placed above
	/// the grid on demand. Most members act either on the sheet index in _sheetNo or on
	/// SpreadList.ActiveSheet. These two can differ, because setting ActiveSheetNo does not switch
	/// the grid's active sheet.
	/// </summary>
	public class USheet : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components = null;
		private FarPoint.Win.Spread.FpSpread SpreadList;
		private FarPoint.Win.Spread.SheetView SpreadList_Sheet1;
		/// <summary>
		/// One SheetHandling per sheet number, both created in the constructor. It is indexed by
		/// _sheetNo throughout, so sheet numbers 0 and 1 are the only ones with a handler.
		/// </summary>
		private SheetHandling[] _sheet;

		/// <summary>
		/// Handler signatures for the four public events below. Each event is raised only through
		/// its On... method, which skips the call when there are no subscribers.
		/// </summary>
		public delegate void SheetSelectedEventHandler(object sender,SheetSelectedEventArgs e);
		public delegate void SheetDoubleClickEventHandler(object sender,SheetDoubleClickEventArgs e);
		public delegate void SheetSettingCompleteEventHandler(object sender,SheetSettingCompleteEventArgs e);
		public delegate void SheetMenuItemSelectedEventHandler(object sender,SheetMenuItemSelectedEventArgs e);

		[Category("Users")]
		[Description("シートで行の選択(クリックまたはEnterキー)が行われた場合に発生します。")]
		public event SheetSelectedEventHandler SheetSelected;
		/// <summary>
		/// Raised from cell clicks, the Enter key, arrow and page keys, editor button clicks, and
		/// mouse-down on an empty list. Subscribers should allow for Row and Col being -1 and Tag
		/// being null.
		/// </summary>
		protected virtual void OnSheetSelected(SheetSelectedEventArgs e){
			if(SheetSelected != null){
				SheetSelected(this,e);
			}
		}

		[Category("Users")]
		[Description("シートで行に対してダブルクリックが行われた場合に発生します。")]
		public event SheetDoubleClickEventHandler SheetDoubleClick;
		/// <summary>
		/// Raised on a cell double-click and also on a right-click in the column header, just after
		/// the column menu has been shown.
		/// </summary>
		protected virtual void OnSheetDoubleClick(SheetDoubleClickEventArgs e){
			if(SheetDoubleClick != null){
				SheetDoubleClick(this,e);
			}
		}

		[Category("Users")]
		[Description("シートで設定が行われた場合に発生します。")]
		public event SheetSettingCompleteEventHandler SheetSettingComplete;
		/// <summary>
		/// Raised after the settings dialog closes with OK. The args carry the parameter block the
		/// dialog returned.
		/// </summary>
		protected virtual void OnSheetSettingComplete(SheetSettingCompleteEventArgs e){
			if(SheetSettingComplete != null){
				SheetSettingComplete(this,e);
			}
		}

		[Category("Users")]
		[Description("固有メニューが選択された場合に発生します。")]
		public event SheetMenuItemSelectedEventHandler SheetMenuItemSelected;
		/// <summary>
		/// Raised when one of the four user menu items is chosen. MenuId is the string that
		/// SetMenuItem stored in the item's Tag.
		/// </summary>
		protected virtual void OnSheetMenuItemSelected(SheetMenuItemSelectedEventArgs e){
			if(SheetMenuItemSelected != null){
				SheetMenuItemSelected(this,e);
			}
		}

		/// <summary>
		/// One entry per field, filled by SetupLayout when makeParamList is true. FieldName comes
		/// from spec item 1, Type, Table and TableKey from the colon-separated item 3, and Align,
		/// IColumn, ColFunction and TotalType from items 4 to 7.
		/// </summary>
		public struct SetFields{
			public string FieldName;
			public string Type;
			public short Table;
			public short TableKey;
			public string Align;
			public short IColumn;
			public string ColFunction;
			public string TotalType;
			/// <summary>
			/// Set to 0 whenever a layout builds the entry; the layout code itself never adds to
			/// it.
			/// </summary>
			public double Total;
		}
		/// <summary>
		/// Allocated as [2, 99] by the first layout that asks for it. The first index is the sheet
		/// number and the second the field position. It stays null until some layout passes
		/// makeParamList true.
		/// </summary>
		public SetFields[,] ParamList;
		private string _gaidance = "";
		private bool _displayOnly = false;
		private bool _displayDateTime = false;
		private bool _displayColumnHeader = true;
		private bool _displayRow = true;
		/// <summary>
		/// Upper limit handed to the settings dialog together with _setMaxCount; the default is 0.
		/// </summary>
		private int _displayMaxCount = 0;
		private bool _displayMessage = true;
		private bool _setEditShow = true;
		private bool _setPrintShow = true;
		private bool _setMaxCount = true;
		private bool _setSort = true;
		/// <summary>
		/// 0 means single select, 1 means row mode with manual highlight of the active cell, and 9
		/// means read-only. It is written by SetRowMode and forced to 1 when a layout meets a
		/// check-box column; it then stays 1 for later layouts until SetRowMode changes it.
		/// </summary>
		private int _operationMode = 0;
		/// <summary>
		/// The click paths beep only while this is false and EasyInput is on; the key path beeps
		/// only while it is true. SetSelection clears it.
		/// </summary>
		private bool _stopBeep = false;
		/// <summary>
		/// Current sheet number, used as the index into _sheet, ColMax, ParamList and
		/// SpreadList.Sheets.
		/// </summary>
		private int _sheetNo = 0;
		/// <summary>
		/// Record the cell last right-clicked to open a menu. The filter and sort commands act on
		/// _currCol.
		/// </summary>
		private int _currRow = 0;
		private int _currCol = 0;
		/// <summary>
		/// 0 means no sort has run yet. Together with _sortCol, this lets a repeated sort on the
		/// same column flip direction.
		/// </summary>
		private int _sortOrder = 0;	//1:Asc	2:Desc
		private int _sortCol = 0;
		private string _printTitle = "";
		private string _printCondition = "";
		/// <summary>
		/// Number of field specs laid out per sheet number, counted by SetupLayout up to the first
		/// empty spec.
		/// </summary>
		public int[] ColMax = new int[2];
		/// <summary>
		/// Function id. SetupLayout() formats it as the settings key, and it is also passed to
		/// SheetHandling.Initialize and to CFPrint.
		/// </summary>
		private Forms.App.FunctionID _function;

		private System.Windows.Forms.ContextMenuStrip contextMenuCol;
		private System.Windows.Forms.ToolStripMenuItem toolStripFilter;
		private System.Windows.Forms.ToolStripMenuItem toolStripSort;
		private System.Windows.Forms.ToolStripMenuItem toolStripSearch;
		private System.Windows.Forms.ContextMenuStrip contextMenuHead;
		private System.Windows.Forms.ToolStripMenuItem toolStripSetting;
		private System.Windows.Forms.ToolStripSeparator toolStripSettingx;
		private System.Windows.Forms.ToolStripMenuItem toolStripPrint;
		private System.Windows.Forms.ToolStripMenuItem toolStripUser1;
		private System.Windows.Forms.ToolStripMenuItem toolStripUser2;
		private System.Windows.Forms.ToolStripMenuItem toolStripUser3;
		private System.Windows.Forms.ToolStripMenuItem toolStripUser4;
		private System.Windows.Forms.ToolStripSeparator toolStripUserx1;

		/// <summary>
		/// Position and original back colour of the cell currently painted with
		/// Global.SheetSelectionBackColor in mode 1. The saved colour is written back before
		/// another cell is painted. The initial state is cell (0,0) with Color.Empty.
		/// </summary>
		private System.Drawing.Color _selectionSaveColor = System.Drawing.Color.Empty;
		private int _selectionSaveCol = 0;
		private int _selectionSaveRow = 0;
		/// <summary>
		/// Created lazily: _uLabelStatus by DisplayStatus, _labelDateTime by Final when
		/// DisplayDateTime is on, and _uStatus looked up from the form on the first mouse enter.
		/// </summary>
		private ULabelList _uLabelStatus;
		private System.Windows.Forms.Label _labelDateTime;
		private UStatus _uStatus;

		/// <summary>
		/// Disposes the designer container, which owns both context menus. The grid is a child
		/// control, so the base call disposes it.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Designer setup. It creates the grid with one sheet that starts with no rows or columns
		/// in RowMode, plus two context menus. contextMenuCol holds filter, sort and search.
		/// contextMenuHead holds four user slots (hidden and disabled), the settings item, and the
		/// print item (hidden). Every menu item routes to ToolStripClick. The sheet's reference
		/// style ends as A1 after the R1C1 step.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.SpreadList = new FarPoint.Win.Spread.FpSpread();
			this.SpreadList_Sheet1 = new FarPoint.Win.Spread.SheetView();
			this.contextMenuCol = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.toolStripFilter = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSort = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSearch = new System.Windows.Forms.ToolStripMenuItem();
			this.contextMenuHead = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.toolStripUser1 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripUser2 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripUser3 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripUser4 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripUserx1 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripSetting = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSettingx = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripPrint = new System.Windows.Forms.ToolStripMenuItem();
			((System.ComponentModel.ISupportInitialize)(this.SpreadList)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.SpreadList_Sheet1)).BeginInit();
			this.contextMenuCol.SuspendLayout();
			this.contextMenuHead.SuspendLayout();
			this.SuspendLayout();
			// 
			// SpreadList
			// 
			this.SpreadList.About = "3.0.2006.2005";
			this.SpreadList.AccessibleDescription = "SpreadList, Sheet1, Row 0, Column 0, ";
			this.SpreadList.AllowUndo = false;
			this.SpreadList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.SpreadList.BackColor = SystemColors.Control;
			this.SpreadList.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.SpreadList.HorizontalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
			this.SpreadList.Location = new System.Drawing.Point(0, 0);
			this.SpreadList.Name = "SpreadList";
			this.SpreadList.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.SpreadList.SelectionBlockOptions = FarPoint.Win.Spread.SelectionBlockOptions.Rows;
			this.SpreadList.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] {
            this.SpreadList_Sheet1});
			this.SpreadList.Size = new System.Drawing.Size(768, 240);
			this.SpreadList.TabIndex = 1;
			this.SpreadList.VerticalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
			this.SpreadList.MouseDown += new System.Windows.Forms.MouseEventHandler(this.SpreadList_MouseDown);
			this.SpreadList.ButtonClicked += new FarPoint.Win.Spread.EditorNotifyEventHandler(this.SpreadList_ButtonClicked);
			this.SpreadList.Leave += new System.EventHandler(this.SpreadList_Leave);
			this.SpreadList.MouseEnter += new System.EventHandler(this.USheet_MouseEnter);
			this.SpreadList.CellDoubleClick += new FarPoint.Win.Spread.CellClickEventHandler(this.SpreadList_CellDoubleClick);
			this.SpreadList.CellClick += new FarPoint.Win.Spread.CellClickEventHandler(this.SpreadList_CellClick);
			this.SpreadList.SearchDialogClosing += new System.ComponentModel.CancelEventHandler(this.SpreadList_SearchDialogClosing);
			this.SpreadList.SelectionChanged += new FarPoint.Win.Spread.SelectionChangedEventHandler(this.SpreadList_SelectionChanged);
			this.SpreadList.MouseLeave += new System.EventHandler(this.USheet_MouseLeave);
			this.SpreadList.Enter += new System.EventHandler(this.SpreadList_Enter);
			this.SpreadList.MouseUp += new System.Windows.Forms.MouseEventHandler(this.SpreadList_MouseUp);
			this.SpreadList.LeaveCell += new FarPoint.Win.Spread.LeaveCellEventHandler(this.SpreadList_LeaveCell);
			this.SpreadList.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.SpreadList_KeyPress);
			this.SpreadList.EnterCell += new FarPoint.Win.Spread.EnterCellEventHandler(this.SpreadList_EnterCell);
			this.SpreadList.KeyUp += new System.Windows.Forms.KeyEventHandler(this.SpreadList_KeyUp);
			// 
			// SpreadList_Sheet1
			// 
			this.SpreadList_Sheet1.Reset();
			this.SpreadList_Sheet1.SheetName = "Sheet1";
			// Formulas and custom names must be loaded with R1C1 reference style
			this.SpreadList_Sheet1.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.R1C1;
			this.SpreadList_Sheet1.ColumnCount = 0;
			this.SpreadList_Sheet1.RowCount = 0;
			this.SpreadList_Sheet1.AutoCalculation = false;
			this.SpreadList_Sheet1.OperationMode = FarPoint.Win.Spread.OperationMode.RowMode;
			this.SpreadList_Sheet1.PrintInfo.ZoomFactor = 1F;
			this.SpreadList_Sheet1.RowHeader.Columns.Default.Resizable = true;
			this.SpreadList_Sheet1.RowHeader.Columns.Get(0).Width = 34F;
			this.SpreadList_Sheet1.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(215)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
			this.SpreadList_Sheet1.SelectionStyle = FarPoint.Win.Spread.SelectionStyles.Both;
			this.SpreadList_Sheet1.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.A1;
			this.SpreadList.SetActiveViewport(0, 1, 1);
			// 
			// contextMenuCol
			// 
			this.contextMenuCol.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripFilter,
            this.toolStripSort,
            this.toolStripSearch});
			this.contextMenuCol.Name = "contextMenuStrip";
			this.contextMenuCol.Size = new System.Drawing.Size(125, 70);
			// 
			// toolStripFilter
			// 
			this.toolStripFilter.Name = "toolStripFilter";
			this.toolStripFilter.Size = new System.Drawing.Size(124, 22);
			this.toolStripFilter.Text = "フィルタ";
			this.toolStripFilter.Click += new System.EventHandler(this.ToolStripClick);
			// 
			// toolStripSort
			// 
			this.toolStripSort.Name = "toolStripSort";
			this.toolStripSort.Size = new System.Drawing.Size(124, 22);
			this.toolStripSort.Text = "並べ替え";
			this.toolStripSort.Click += new System.EventHandler(this.ToolStripClick);
			// 
			// toolStripSearch
			// 
			this.toolStripSearch.Name = "toolStripSearch";
			this.toolStripSearch.Size = new System.Drawing.Size(124, 22);
			this.toolStripSearch.Text = "検索.....";
			this.toolStripSearch.Click += new System.EventHandler(this.ToolStripClick);
			// 
			// contextMenuHead
			// 
			this.contextMenuHead.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripUser1,
            this.toolStripUser2,
            this.toolStripUser3,
            this.toolStripUser4,
            this.toolStripUserx1,
            this.toolStripSetting,
            this.toolStripSettingx,
            this.toolStripPrint});
			this.contextMenuHead.Name = "contextMenuStrip";
			this.contextMenuHead.Size = new System.Drawing.Size(121, 148);
			// 
			// toolStripUser1
			// 
			this.toolStripUser1.Enabled = false;
			this.toolStripUser1.Name = "toolStripUser1";
			this.toolStripUser1.Size = new System.Drawing.Size(120, 22);
			this.toolStripUser1.Visible = false;
			this.toolStripUser1.Click += new System.EventHandler(this.ToolStripClick);
			// 
			// toolStripUser2
			// 
			this.toolStripUser2.Enabled = false;
			this.toolStripUser2.Name = "toolStripUser2";
			this.toolStripUser2.Size = new System.Drawing.Size(120, 22);
			this.toolStripUser2.Visible = false;
			this.toolStripUser2.Click += new System.EventHandler(this.ToolStripClick);
			// 
			// toolStripUser3
			// 
			this.toolStripUser3.Enabled = false;
			this.toolStripUser3.Name = "toolStripUser3";
			this.toolStripUser3.Size = new System.Drawing.Size(120, 22);
			this.toolStripUser3.Visible = false;
			this.toolStripUser3.Click += new System.EventHandler(this.ToolStripClick);
			// 
			// toolStripUser4
			// 
			this.toolStripUser4.Enabled = false;
			this.toolStripUser4.Name = "toolStripUser4";
			this.toolStripUser4.Size = new System.Drawing.Size(120, 22);
			this.toolStripUser4.Visible = false;
			this.toolStripUser4.Click += new System.EventHandler(this.ToolStripClick);
			// 
			// toolStripUserx1
			// 
			this.toolStripUserx1.Name = "toolStripUserx1";
			this.toolStripUserx1.Size = new System.Drawing.Size(117, 6);
			this.toolStripUserx1.Visible = false;
			// 
			// toolStripSetting
			// 
			this.toolStripSetting.Name = "toolStripSetting";
			this.toolStripSetting.Size = new System.Drawing.Size(120, 22);
			this.toolStripSetting.Text = "設定.....";
			this.toolStripSetting.Click += new System.EventHandler(this.ToolStripClick);
			// 
			// toolStripSettingx
			// 
			this.toolStripSettingx.Name = "toolStripSettingx";
			this.toolStripSettingx.Size = new System.Drawing.Size(117, 6);
			this.toolStripSettingx.Visible = false;
			// 
			// toolStripPrint
			// 
			this.toolStripPrint.Name = "toolStripPrint";
			this.toolStripPrint.Size = new System.Drawing.Size(120, 22);
			this.toolStripPrint.Text = "印刷.....";
			this.toolStripPrint.Visible = false;
			this.toolStripPrint.Click += new System.EventHandler(this.ToolStripClick);
			// 
			// USheet
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.SpreadList);
			this.Name = "USheet";
			this.Size = new System.Drawing.Size(768, 240);
			((System.ComponentModel.ISupportInitialize)(this.SpreadList)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.SpreadList_Sheet1)).EndInit();
			this.contextMenuCol.ResumeLayout(false);
			this.contextMenuHead.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#region アプリケーション固有
		/// <summary>
		/// Runs the designer setup and then creates one SheetHandling for each of sheet numbers 0
		/// and 1.
		/// </summary>
		public USheet()
		{
			// この呼び出しはデザイナ用です。
			InitializeComponent();
			// Two slots, matching the length of ColMax and the first dimension of ParamList.
			_sheet = new SheetHandling[2];
			_sheet[0] = new SheetHandling();
			_sheet[1] = new SheetHandling();
		}
		/// <summary>
		/// Prepares for a new load. It resets the current sheet's handler, blanks the date label if
		/// one exists, and hides the user menu items and their separator.
		/// </summary>
		public void Initialize()
		{
			try
			{
				if(_sheet != null){
					// Only the handler for the current sheet number is reset; the other keeps its
					// state.
					_sheet[_sheetNo].Reset();
				}
				if(_labelDateTime != null){
					_labelDateTime.Text = "";
				}
				// The items are hidden but their Enabled flags are left as they were.
				// SetMenuItemEnabled's separator check reads Enabled, so it still counts them.
				toolStripUserx1.Visible = false;
				toolStripUser1.Visible = false;
				toolStripUser2.Visible = false;
				toolStripUser3.Visible = false;
				toolStripUser4.Visible = false;
			}
			catch(Exception e)
			{
				throw e;
			}
		}
		/// <summary>
		/// Loads the layout from stored settings under keyId "Sheet" and a keyName made of the
		/// function id as four digits; for example, function value 12 gives "0012". No ParamList is
		/// built.
		/// </summary>
		public void SetupLayout()
		{
			SetupLayout("Sheet" , Convert.ToInt64((int)_function).ToString("0000") , false);
		}
		/// <summary>
		/// Builds the layout from caller-supplied arrays instead of stored settings. Header count,
		/// sheet name, header visibility and header heights come from the parameters. The field and
		/// group parsing is the same as in the settings-based overload.
		/// </summary>
		public void SetupLayout(string[] colData , string[] groupData , bool makeParamList, int headerCount,
									String sheetName, int rowHeaderVisible, int columnHeaderVisible,
									string fontName, int rowHeaderHeight1, int rowHeaderHeight2, int rowHeaderWidth)
		{
			try
			{
				// Layout stays suspended for the whole rebuild and is resumed in finally, even
				// when parsing throws.
				this.SuspendLayout();
				// Allocated only once. Later layouts overwrite entries in place, so entries beyond
				// a smaller new field count keep their old contents.
				if(makeParamList && ParamList == null){
					ParamList = new SetFields[2 , 99];
				}
				// For sheet numbers above 0, a new SheetView is appended through AddSheet before
				// the layout is built.
				if(_sheetNo != 0)
				{
					AddSheet(_sheetNo);
				}
				string[] wColData , wResult , wSizingItems;
				string[] wGroupData;

				wColData = new string[99];
				wResult = new string[20];
				wGroupData = new string[10];
				// Reset so the copy loop below counts fields from zero.
				ColMax[_sheetNo] = 0;
				//Spread基本設定
				if(Global.Style == 2){
					SpreadList.Font = new System.Drawing.Font(Global.DefaultFontName, Global.DefaultFontSize, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
				}else{
					SpreadList.Font = new System.Drawing.Font(Global.DefaultFontName, Global.DefaultFontSize, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
				}
				// All existing columns and rows are removed, so the sheet is rebuilt from nothing.
				if(SpreadList.Sheets[_sheetNo].ColumnCount != 0)SpreadList.Sheets[_sheetNo].RemoveColumns(0 , SpreadList.Sheets[_sheetNo].ColumnCount);
				if(SpreadList.Sheets[_sheetNo].RowCount != 0)SpreadList.Sheets[_sheetNo].RemoveRows(0 , SpreadList.Sheets[_sheetNo].RowCount);
				// In row display mode, fields become columns and headerCount sets the number of
				// column-header rows. Otherwise fields become rows and headerCount sets the number
				// of row-header columns.
				if(_displayRow){
					SpreadList.Sheets[_sheetNo].ColumnHeader.RowCount = headerCount;
				}else{
					SpreadList.Sheets[_sheetNo].RowHeader.ColumnCount = headerCount;
				}
				SpreadList.Sheets[_sheetNo].SheetName = sheetName;
				// A value of 1 hides the header. Any other value leaves the current visibility as
				// it is rather than showing the header.
				if(rowHeaderVisible == 1)SpreadList.Sheets[_sheetNo].RowHeaderVisible = false;
				if(columnHeaderVisible == 1)SpreadList.Sheets[_sheetNo].ColumnHeader.Visible = false;

				if(fontName != ""){
					SpreadList.Font = new System.Drawing.Font(Global.DefaultFontName, Global.DefaultFontSize, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
				}

				//
				//物理的なカラムサイズ
				//
				for(int p = 0;p<colData.Length;p++){
					wColData[ColMax[_sheetNo]] = colData[p];
					if((wColData[ColMax[_sheetNo]] == null) || (wColData[ColMax[_sheetNo]] == "")){
						break;
					}
					ColMax[_sheetNo]++;
				}
				if(_displayRow){
					SpreadList.Sheets[_sheetNo].ColumnCount  = ColMax[_sheetNo];
				}else{
					SpreadList.Sheets[_sheetNo].RowCount  = ColMax[_sheetNo];
				}
				FarPoint.Win.Spread.Column cNewColumn;
				FarPoint.Win.Spread.Row cNewRow;
				// Three shared cell types: read-only text up to 8192 characters, read-only
				// whole-number currency with a thousands separator, and the same numeric range
				// without a separator and with LeadingZero set.
				FarPoint.Win.Spread.CellType.TextCellType cCellType = new FarPoint.Win.Spread.CellType.TextCellType();
				FarPoint.Win.Spread.CellType.CurrencyCellType cCountCellType = new FarPoint.Win.Spread.CellType.CurrencyCellType();
				FarPoint.Win.Spread.CellType.CurrencyCellType cCountCellType1 = new FarPoint.Win.Spread.CellType.CurrencyCellType();
				FarPoint.Win.Spread.CellType.CheckBoxCellType cCheckBox = new FarPoint.Win.Spread.CellType.CheckBoxCellType();
				FarPoint.Win.Spread.SheetView wSpreadList = SpreadList.Sheets[_sheetNo];
				
				cCellType.Multiline = false;
				cCellType.MaxLength = 8192;
				cCellType.ReadOnly = true;

				cCountCellType.DecimalPlaces = 0;
				cCountCellType.MaximumValue = 99999999999999;
				cCountCellType.MinimumValue = -9999999999999;
				cCountCellType.Separator = ",";
				cCountCellType.ShowSeparator = true;
				cCountCellType.ShowCurrencySymbol = false;
				cCountCellType.ReadOnly = true;

				cCountCellType1.DecimalPlaces = 0;
				cCountCellType1.MaximumValue = 99999999999999;
				cCountCellType1.MinimumValue = -9999999999999;
				cCountCellType1.ShowSeparator = false;
				cCountCellType1.ShowCurrencySymbol = false;
				cCountCellType1.LeadingZero = LeadingZero.Yes;
				cCountCellType1.ReadOnly = true;
				
				int wID;
				int StartIndex;
				int EndIndex;
				int Index;
				if(_displayRow){
					for(int p = 0;p<ColMax[_sheetNo];p++){
						
						// A spec is comma-separated: 0 header text, 1 field name, 2 width, 3 colon
						// list, 4 align, 5 IColumn, 6 function ("G" merges equal cells down the
						// column), 7 total type, 8 cell type, 9 "V" to hide. Items 0 to 3 must be
						// present because they are indexed unconditionally. Example:
						// "Qty,QTY,60,N:1:2,R,0,,,N" gives a 60-wide, right-aligned,
						// comma-formatted column.
						wResult=wColData[p].Split(Convert.ToChar(","));
						wSizingItems = wResult[3].Split(Convert.ToChar(":"));
						//===============================================
						cNewColumn = SpreadList.Sheets[_sheetNo].Columns[p];
						cNewColumn.Width = Bf.ToInt32(wResult[2]);
						cNewColumn.VerticalAlignment = CellVerticalAlignment.Center;
						if(wResult.Length > 6){
							if(wResult[6].ToUpper().Trim() == "G"){
								wSpreadList.SetColumnMerge(cNewColumn.Index, MergePolicy.Always);
							}
						}
						// A blank header becomes a single space before it is written to the header
						// cell.
						if(wResult[0] == ""){
							wResult[0] = " ";
						}
						// Only C and R are recognised; any other item-4 value gives left
						// alignment. With no item 4, the column keeps its default alignment.
						if(wResult.Length > 4){
							switch (wResult[4].ToUpper().Trim()){
								case "C":
									cNewColumn.HorizontalAlignment = CellHorizontalAlignment.Center;
									break;
								case "R":
									cNewColumn.HorizontalAlignment = CellHorizontalAlignment.Right;
									break;
								default:
									cNewColumn.HorizontalAlignment = CellHorizontalAlignment.Left;
									break;
							}
						}
						//Paramに転送項目インデックス作成
						if(makeParamList){
							// wID walks the colon list, and missing parts default to "" or 0. For
							// example, "S" alone gives Type S, Table 0 and TableKey 0. Table and
							// TableKey must be numeric when present, or Convert.ToInt16 throws.
							wID = 0;	//プロパティ位置
							ParamList[_sheetNo , p].FieldName = wResult[1].ToUpper().Trim();
							ParamList[_sheetNo , p].Type = wSizingItems.Length == wID ? "" : wSizingItems[wID++].ToUpper().Trim();
							ParamList[_sheetNo , p].Table = wSizingItems.Length == wID ? (short)0 : Convert.ToInt16(wSizingItems[wID++]);
							ParamList[_sheetNo , p].TableKey = wSizingItems.Length == wID ? (short)0 : Convert.ToInt16(wSizingItems[wID++]);
							ParamList[_sheetNo , p].Total = 0;	//再計算エリア
							if(wResult.Length >= 5)ParamList[_sheetNo , p].Align = wResult[4].ToUpper().Trim();
							if(wResult.Length >= 6)ParamList[_sheetNo , p].IColumn = Bf.ToInt16(wResult[5]);
							if(wResult.Length >= 7)ParamList[_sheetNo , p].ColFunction = wResult[6].ToUpper().Trim();
							if(wResult.Length >= 8)ParamList[_sheetNo , p].TotalType = wResult[7].ToUpper().Trim();
						}
						if(wResult.Length > 9){
							switch (wResult[9].ToUpper().Trim()){
								case "V":
									cNewColumn.Visible = false;
									break;
							}
						}
						// Item 8 picks the cell type: N gives separated numbers, Z gives the
						// leading-zero numeric type, C gives a check box, and anything else gives
						// text. Tag records the same letter on the column. A check-box column
						// switches the control to mode 1.
						if(wResult.Length >  8){
							switch (wResult[8].ToUpper().Trim()){
								case "N":
									cNewColumn.Tag = "N";
									cNewColumn.CellType = cCountCellType;
									break;
								case "Z":
									cNewColumn.Tag = "Z";
									cNewColumn.CellType = cCountCellType1;
									break;
								case "C":
									cNewColumn.Tag = "C";
									cNewColumn.CellType = cCheckBox;
									_operationMode = 1;
									break;
								default:
									cNewColumn.Tag = "T";
									cNewColumn.CellType = cCellType;
									break;
							}
						}else{
							cNewColumn.Tag = "T";
							cNewColumn.CellType = cCellType;
						}
						//Header作成
						switch (SpreadList.Sheets[_sheetNo].ColumnHeader.RowCount){
							case 1:
								SpreadList.Sheets[_sheetNo].ColumnHeader.Cells[0, p].Text = wResult[0].ToUpper().Replace("CRLF" , "\r\n");
								SpreadList.Sheets[_sheetNo].ColumnHeader.Rows[0].Height = rowHeaderHeight1;
								break;
							case 2:
								SpreadList.Sheets[_sheetNo].AddColumnHeaderSpanCell(0, p, 2, 1);
								SpreadList.Sheets[_sheetNo].ColumnHeader.Cells[0, p].Text = wResult[0].ToUpper().Replace("CRLF" , "\r\n");
								SpreadList.Sheets[_sheetNo].ColumnHeader.Rows[0].Height = rowHeaderHeight1;
								SpreadList.Sheets[_sheetNo].ColumnHeader.Rows[0].Height = rowHeaderHeight2;
								break;
						}
					}
					// Applied only after every column is built, so a check-box column anywhere in
					// the spec list selects mode 1.
					SetRowMode(_operationMode);

					// Group specs are "start,count,caption". Clearing wResult[0] first makes the
					// comparison a stop at the first empty entry. For example, "2,3,Amounts" moves
					// the captions of columns 2 to 4 down to header row 1, writes Amounts in row 0
					// of column 2, and spans it over three columns. Header row 1 must exist.
					for(int p = 0;p<groupData.Length;p++){
						wResult[0] = "";
						wGroupData[0] = groupData[p];
						if(wResult[0] == wGroupData[0]){
							break;
						}
						wResult = wGroupData[0].Split(Convert.ToChar(","));
						if(wResult[2] == "") wResult[2] = " ";
						StartIndex = Bf.ToInt32(wResult[0]);
						EndIndex = Bf.ToInt32(wResult[0]) + Bf.ToInt32(wResult[1]);
						for(Index = StartIndex; Index < EndIndex; Index++){
							SpreadList.Sheets[_sheetNo].ColumnHeader.Cells[1, Index].Text = SpreadList.Sheets[_sheetNo].ColumnHeader.Cells[0, Index].Text;
							if (Index == StartIndex) {
								SpreadList.Sheets[_sheetNo].ColumnHeader.Cells[0, Index].Text = wResult[2];
								SpreadList.Sheets[_sheetNo].ColumnHeader.Cells[0, Index].ColumnSpan = Bf.ToInt32(wResult[1]);
							}else{
								SpreadList.Sheets[_sheetNo].ColumnHeader.Cells[0, Index].Text = "";

							}

						}
						SpreadList.Sheets[_sheetNo].AddColumnHeaderSpanCell(0, Bf.ToInt32(wResult[0]), 1, Bf.ToInt32(wResult[1]));
					}
				}
				else{

					// Column-oriented display: each spec becomes a row whose height comes from
					// item 2 and whose caption goes into the row header. Cell types, hiding and
					// ParamList are not applied in this branch.
					for(int p = 0;p<ColMax[_sheetNo];p++){
						
						cNewRow = SpreadList.Sheets[_sheetNo].Rows[p];
						//===============================================
						wResult=wColData[p].Split(Convert.ToChar(","));
						wSizingItems = wResult[3].Split(Convert.ToChar(":"));
						cNewRow.Height = Bf.ToInt32(wResult[2]);
						switch (SpreadList.Sheets[_sheetNo].RowHeader.ColumnCount){
							case 1:
								SpreadList.Sheets[_sheetNo].RowHeader.Cells[p, 0].Text = wResult[0];
								break;
							case 2:
								SpreadList.Sheets[_sheetNo].AddRowHeaderSpanCell(p, 0, 1, 2);
								SpreadList.Sheets[_sheetNo].RowHeader.Cells[p, 0].Text = wResult[0];
								break;
						}

						if(wResult[0] == ""){
							wResult[0] = " ";
						}
						
						if(wResult.Length > 4){
							switch (wResult[4].ToUpper().Trim()){
								case "C":
									cNewRow.HorizontalAlignment = CellHorizontalAlignment.Center;
									break;
								case "R":
									cNewRow.HorizontalAlignment = CellHorizontalAlignment.Right;
									break;
								default:
									cNewRow.HorizontalAlignment = CellHorizontalAlignment.Left;
									break;
							}
						}
			
					}
					// The same group format applied to the row header. Captions of the grouped
					// rows move to header column 1, and the group caption spans count rows in
					// column 0. At most 98 groups are read.
					for(int p = 1;p<99 && p <= groupData.Length;p++){
						wResult[0] = "";
						wGroupData[0] = groupData[p - 1];
						if(wResult[0] == wGroupData[0]){
							break;
						}
						wResult = wGroupData[0].Split(Convert.ToChar(","));
						if(wResult[2] == "") wResult[2] = " ";
						StartIndex = Bf.ToInt32(wResult[0]);
						EndIndex = Bf.ToInt32(wResult[0]) + Bf.ToInt32(wResult[1]);
						for(Index = StartIndex; Index < EndIndex; Index++){
							SpreadList.Sheets[_sheetNo].RowHeader.Cells[Index, 1].Text = SpreadList.Sheets[_sheetNo].RowHeader.Cells[Index, 0].Text;
							if (Index == StartIndex) {
								SpreadList.Sheets[_sheetNo].RowHeader.Cells[Index, 0].Text = wResult[2];
								SpreadList.Sheets[_sheetNo].RowHeader.Cells[Index, 0].ColumnSpan = Bf.ToInt32(wResult[1]);
							}else{
								SpreadList.Sheets[_sheetNo].RowHeader.Cells[Index, 0].Text = "";

							}

						}
						SpreadList.Sheets[_sheetNo].AddRowHeaderSpanCell(StartIndex, 0, Bf.ToInt32(wResult[1]), 1);
					}
				}
				// The handler is initialised last, once the grid has its final shape, with insert
				// mode on and the display direction copied in.
				_sheet[_sheetNo].DisplayRow = _displayRow;
				_sheet[_sheetNo].InsertMode = true;
				_sheet[_sheetNo].Initialize(SpreadList , _sheetNo , (int)_function , false);

			}
			catch (Exception e)
			{
				throw e;
			}
			finally
			{
				this.ResumeLayout();
			}
		}
		/// <summary>
		/// Reads every layout value through Forms.Login.SSetting.Get, keyed by Global.Company,
		/// keyId and keyName. When a key is absent, the defaults are one header row, a sheet name
		/// of "Sheet" plus the sheet number plus one, visible headers and header heights of 20.
		/// </summary>
		public void SetupLayout(string keyId , string keyName , bool makeParamList)
		{
			try
			{
				this.SuspendLayout();
				if(makeParamList && ParamList == null){
					ParamList = new SetFields[2 , 99];
				}
				if(_sheetNo != 0)
				{
					AddSheet(_sheetNo);
				}
				string[] wColData , wResult , wSizingItems;
				string[] wGroupData;

				wColData = new string[99];
				wResult = new string[20];
				wGroupData = new string[10];
				ColMax[_sheetNo] = 0;
				if(SpreadList.Sheets[_sheetNo].ColumnCount != 0)SpreadList.Sheets[_sheetNo].RemoveColumns(0 , SpreadList.Sheets[_sheetNo].ColumnCount);
				if(SpreadList.Sheets[_sheetNo].RowCount != 0)SpreadList.Sheets[_sheetNo].RemoveRows(0 , SpreadList.Sheets[_sheetNo].RowCount);
				if(_displayRow){
					SpreadList.Sheets[_sheetNo].ColumnHeader.RowCount = Forms.Login.SSetting.Get(Global.Company , keyId , keyName , "RowHeaderCount" , 1);	
				}else{
					SpreadList.Sheets[_sheetNo].RowHeader.ColumnCount = Forms.Login.SSetting.Get(Global.Company , keyId , keyName , "RowHeaderCount" , 1);
				}
				SpreadList.Sheets[_sheetNo].SheetName = Forms.Login.SSetting.Get(Global.Company , keyId , keyName , "SheetName" , "Sheet" + (_sheetNo + 1));
				// A stored value of "1" hides the header; anything else leaves it as it is.
				if(Forms.Login.SSetting.Get(Global.Company , keyId , keyName , "RowHeaderVisible" , "0").Equals("1")){
					SpreadList.Sheets[_sheetNo].RowHeaderVisible = false;
				}
				if(Forms.Login.SSetting.Get(Global.Company , keyId , keyName , "ColumnHeaderVisible" , "0").Equals("1")){
					SpreadList.Sheets[_sheetNo].ColumnHeader.Visible = false;
				}

				// Only the presence of a FontName value is tested. The font applied is built from
				// Global.DefaultFontName and Global.DefaultFontSize.
				if(Forms.Login.SSetting.Get(Global.Company , keyId , keyName , "FontName" , "") != ""){
					SpreadList.Font = new System.Drawing.Font(Global.DefaultFontName, Global.DefaultFontSize, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
				}

				//
				//物理的なカラムサイズ
				//
				for(int p = 1;p<99;p++){
					wColData[ColMax[_sheetNo]] = Forms.Login.SSetting.Get(Global.Company , keyId , keyName , "Fields" + p.ToString("00") , "");
					if(wColData[ColMax[_sheetNo]] == ""){
						break;
					}
					ColMax[_sheetNo]++;
				}
				if(_displayRow){
					SpreadList.Sheets[_sheetNo].ColumnCount  = ColMax[_sheetNo];
				}else{
					SpreadList.Sheets[_sheetNo].RowCount  = ColMax[_sheetNo];
				}
				FarPoint.Win.Spread.Column cNewColumn;
				FarPoint.Win.Spread.Row cNewRow;
				FarPoint.Win.Spread.CellType.TextCellType cCellType = new FarPoint.Win.Spread.CellType.TextCellType();
				FarPoint.Win.Spread.CellType.CurrencyCellType cCountCellType = new FarPoint.Win.Spread.CellType.CurrencyCellType();
				FarPoint.Win.Spread.CellType.CurrencyCellType cCountCellType1 = new FarPoint.Win.Spread.CellType.CurrencyCellType();
				FarPoint.Win.Spread.CellType.CheckBoxCellType cCheckBox = new FarPoint.Win.Spread.CellType.CheckBoxCellType();
				FarPoint.Win.Spread.SheetView wSpreadList = SpreadList.Sheets[_sheetNo];
				
				cCellType.Multiline = false;
				cCellType.MaxLength = 8192;
				cCellType.ReadOnly = true;

				cCountCellType.DecimalPlaces = 0;
				cCountCellType.MaximumValue = 99999999999999;
				cCountCellType.MinimumValue = -9999999999999;
				cCountCellType.Separator = ",";
				cCountCellType.ShowSeparator = true;
				cCountCellType.ShowCurrencySymbol = false;
				cCountCellType.ReadOnly = true;

				cCountCellType1.DecimalPlaces = 0;
				cCountCellType1.MaximumValue = 99999999999999;
				cCountCellType1.MinimumValue = -9999999999999;
				cCountCellType1.ShowSeparator = false;
				cCountCellType1.ShowCurrencySymbol = false;
				cCountCellType1.LeadingZero = LeadingZero.Yes;
				cCountCellType1.ReadOnly = true;
				
				int wID;
				int StartIndex;
				int EndIndex;
				int Index;
				if(_displayRow){
					for(int p = 0;p<ColMax[_sheetNo];p++){
						
						wResult=wColData[p].Split(Convert.ToChar(","));
						wSizingItems = wResult[3].Split(Convert.ToChar(":"));
						//===============================================
						cNewColumn = SpreadList.Sheets[_sheetNo].Columns[p];
						cNewColumn.Width = Bf.ToInt32(wResult[2]);
						cNewColumn.VerticalAlignment = CellVerticalAlignment.Center;
						if(wResult.Length > 6){
							if(wResult[6].ToUpper().Trim() == "G"){
								wSpreadList.SetColumnMerge(cNewColumn.Index, MergePolicy.Always);
							}
						}
						if(wResult[0] == ""){
							wResult[0] = " ";
						}
						if(wResult.Length > 4){
							switch (wResult[4].ToUpper().Trim()){
								case "C":
									cNewColumn.HorizontalAlignment = CellHorizontalAlignment.Center;
									break;
								case "R":
									cNewColumn.HorizontalAlignment = CellHorizontalAlignment.Right;
									break;
								default:
									cNewColumn.HorizontalAlignment = CellHorizontalAlignment.Left;
									break;
							}
						}
						//Paramに転送項目インデックス作成
						if(makeParamList){
							wID = 0;	//プロパティ位置
							ParamList[_sheetNo , p].FieldName = wResult[1].ToUpper().Trim();
							ParamList[_sheetNo , p].Type = wSizingItems.Length == wID ? "" : wSizingItems[wID++].ToUpper().Trim();
							ParamList[_sheetNo , p].Table = wSizingItems.Length == wID ? (short)0 : Convert.ToInt16(wSizingItems[wID++]);
							ParamList[_sheetNo , p].TableKey = wSizingItems.Length == wID ? (short)0 : Convert.ToInt16(wSizingItems[wID++]);
							ParamList[_sheetNo , p].Total = 0;	//再計算エリア
							if(wResult.Length >= 5)ParamList[_sheetNo , p].Align = wResult[4].ToUpper().Trim();
							if(wResult.Length >= 6)ParamList[_sheetNo , p].IColumn = Bf.ToInt16(wResult[5]);
							if(wResult.Length >= 7)ParamList[_sheetNo , p].ColFunction = wResult[6].ToUpper().Trim();
							if(wResult.Length >= 8)ParamList[_sheetNo , p].TotalType = wResult[7].ToUpper().Trim();
						}
						if(wResult.Length > 9){
							switch (wResult[9].ToUpper().Trim()){
								case "V":
									cNewColumn.Visible = false;
									break;
							}
						}
						if(wResult.Length >  8){
							switch (wResult[8].ToUpper().Trim()){
								case "N":
									cNewColumn.Tag = "N";
									cNewColumn.CellType = cCountCellType;
									break;
								case "Z":
									cNewColumn.Tag = "Z";
									cNewColumn.CellType = cCountCellType1;
									break;
								case "C":
									cNewColumn.Tag = "C";
									cNewColumn.CellType = cCheckBox;
									_operationMode = 1;
									break;
								default:
									cNewColumn.Tag = "T";
									cNewColumn.CellType = cCellType;
									break;
							}
						}else{
							cNewColumn.Tag = "T";
							cNewColumn.CellType = cCellType;
						}
						//Header作成
						switch (SpreadList.Sheets[_sheetNo].ColumnHeader.RowCount){
							case 1:
								SpreadList.Sheets[_sheetNo].ColumnHeader.Cells[0, p].Text = wResult[0].ToUpper().Replace("CRLF" , "\r\n");
								SpreadList.Sheets[_sheetNo].ColumnHeader.Rows[0].Height = Forms.Login.SSetting.Get(Global.Company , keyId , keyName , "RowHeaderHeight1" , 20);
								break;
							case 2:
								SpreadList.Sheets[_sheetNo].AddColumnHeaderSpanCell(0, p, 2, 1);
								SpreadList.Sheets[_sheetNo].ColumnHeader.Cells[0, p].Text = wResult[0].ToUpper().Replace("CRLF" , "\r\n");
								SpreadList.Sheets[_sheetNo].ColumnHeader.Rows[0].Height = Forms.Login.SSetting.Get(Global.Company , keyId , keyName , "RowHeaderHeight1" , 20);
								SpreadList.Sheets[_sheetNo].ColumnHeader.Rows[0].Height = Forms.Login.SSetting.Get(Global.Company , keyId , keyName , "RowHeaderHeight2" , 20);
								break;
						}
					}
					SetRowMode(_operationMode);

					// Group keys are FieldGroup1, FieldGroup2 and so on, without zero padding
					// unlike the Fields keys. Reading stops at the first empty one.
					for(int p = 1;p<99;p++){
						wResult[0] = "";
						wGroupData[0] = Forms.Login.SSetting.Get(Global.Company , keyId , keyName , "FieldGroup" + p.ToString() , "");
						if(wResult[0] == wGroupData[0]){
							break;
						}
						wResult = wGroupData[0].Split(Convert.ToChar(","));
						if(wResult[2] == "") wResult[2] = " ";
						StartIndex = Bf.ToInt32(wResult[0]);
						EndIndex = Bf.ToInt32(wResult[0]) + Bf.ToInt32(wResult[1]);
						for(Index = StartIndex; Index < EndIndex; Index++){
							SpreadList.Sheets[_sheetNo].ColumnHeader.Cells[1, Index].Text = SpreadList.Sheets[_sheetNo].ColumnHeader.Cells[0, Index].Text;
							if (Index == StartIndex) {
								SpreadList.Sheets[_sheetNo].ColumnHeader.Cells[0, Index].Text = wResult[2];
								SpreadList.Sheets[_sheetNo].ColumnHeader.Cells[0, Index].ColumnSpan = Bf.ToInt32(wResult[1]);
							}else{
								SpreadList.Sheets[_sheetNo].ColumnHeader.Cells[0, Index].Text = "";

							}

						}
						SpreadList.Sheets[_sheetNo].AddColumnHeaderSpanCell(0, Bf.ToInt32(wResult[0]), 1, Bf.ToInt32(wResult[1]));
					}
				}
				else{
					// Each row-header column takes its width and alignment from RowHeaderWidth1,
					// RowHeaderWidth2 and so on, in the form "width,align". For example, "80,C"
					// gives width 80, centred; a value with no align part is left-aligned.
					for (int p = 0;p < SpreadList.Sheets[_sheetNo].RowHeader.ColumnCount;p++){
						wResult = Forms.Login.SSetting.Get(Global.Company , keyId , keyName , "RowHeaderWidth" + (p + 1), "").Split(Convert.ToChar(","));
						SpreadList.Sheets[_sheetNo].RowHeader.Columns[p].Width = Bf.ToInt32(wResult[0]);
						switch ((wResult.Length > 1 ? wResult[1] : "").Trim().ToUpper())
						{
							case "C":
								SpreadList.Sheets[_sheetNo].RowHeader.Columns[p].HorizontalAlignment = CellHorizontalAlignment.Center;
								break;
							case "R":
								SpreadList.Sheets[_sheetNo].RowHeader.Columns[p].HorizontalAlignment = CellHorizontalAlignment.Right;
								break;
							default:
								SpreadList.Sheets[_sheetNo].RowHeader.Columns[p].HorizontalAlignment = CellHorizontalAlignment.Left;
								break;
						}
					}
					for(int p = 0;p<ColMax[_sheetNo];p++){
						
						cNewRow = SpreadList.Sheets[_sheetNo].Rows[p];
						//===============================================
						wResult=wColData[p].Split(Convert.ToChar(","));
						wSizingItems = wResult[3].Split(Convert.ToChar(":"));
						cNewRow.Height = Bf.ToInt32(wResult[2]);
						switch (SpreadList.Sheets[_sheetNo].RowHeader.ColumnCount){
							case 1:
								SpreadList.Sheets[_sheetNo].RowHeader.Cells[p, 0].Text = wResult[0];
								break;
							case 2:
								SpreadList.Sheets[_sheetNo].AddRowHeaderSpanCell(p, 0, 1, 2);
								SpreadList.Sheets[_sheetNo].RowHeader.Cells[p, 0].Text = wResult[0];
								break;
						}

						if(wResult[0] == ""){
							wResult[0] = " ";
						}
						
						if(wResult.Length > 4){
							switch (wResult[4].ToUpper().Trim()){
								case "C":
									cNewRow.HorizontalAlignment = CellHorizontalAlignment.Center;
									break;
								case "R":
									cNewRow.HorizontalAlignment = CellHorizontalAlignment.Right;
									break;
								default:
									cNewRow.HorizontalAlignment = CellHorizontalAlignment.Left;
									break;
							}
						}
			
					}
					// Row-header grouping read from the same FieldGroup keys as the column case;
					// the captions move to row-header column 1 as in the array overload.
					for(int p = 1;p<99;p++){
						wResult[0] = "";
						wGroupData[0] = Forms.Login.SSetting.Get(Global.Company , keyId , keyName , "FieldGroup" + p.ToString() , "");
						if(wResult[0] == wGroupData[0]){
							break;
						}
						wResult = wGroupData[0].Split(Convert.ToChar(","));
						if(wResult[2] == "") wResult[2] = " ";
						StartIndex = Bf.ToInt32(wResult[0]);
						EndIndex = Bf.ToInt32(wResult[0]) + Bf.ToInt32(wResult[1]);
						for(Index = StartIndex; Index < EndIndex; Index++){
							SpreadList.Sheets[_sheetNo].RowHeader.Cells[Index, 1].Text = SpreadList.Sheets[_sheetNo].RowHeader.Cells[Index, 0].Text;
							if (Index == StartIndex) {
								SpreadList.Sheets[_sheetNo].RowHeader.Cells[Index, 0].Text = wResult[2];
								SpreadList.Sheets[_sheetNo].RowHeader.Cells[Index, 0].ColumnSpan = Bf.ToInt32(wResult[1]);
							}else{
								SpreadList.Sheets[_sheetNo].RowHeader.Cells[Index, 0].Text = "";

							}

						}
						SpreadList.Sheets[_sheetNo].AddRowHeaderSpanCell(StartIndex, 0, Bf.ToInt32(wResult[1]), 1);
					}
				}
				_sheet[_sheetNo].DisplayRow = _displayRow;
				_sheet[_sheetNo].InsertMode = true;
				_sheet[_sheetNo].Initialize(SpreadList , _sheetNo , (int)_function , false);

			}
			catch (Exception e)
			{
				throw e;
			}
			finally
			{
				this.ResumeLayout();
			}
		}
		/// <summary>
		/// The numeric overloads format the value to fixed-width text before storing it: short to 5
		/// digits, int to 9 and long to 14. For example, int 42 becomes "000000042".
		/// </summary>
		public void AddItem(int col , string foreColor , string align , bool multiLine , bool overFlow , short value)
		{
			AddItem(col , foreColor , align , multiLine , overFlow , value.ToString("00000"));
		}
		public void AddItem(int col , string foreColor , string align , bool multiLine , bool overFlow , int value)
		{
			AddItem(col , foreColor , align , multiLine , overFlow , value.ToString("000000000"));
		}
		public void AddItem(int col , string foreColor , string align , bool multiLine , bool overFlow , long value)
		{
			AddItem(col , foreColor , align , multiLine , overFlow , value.ToString("00000000000000"));
		}
		/// <summary>
		/// Only fills the Cell slot for column col on the current SheetHandling, covering value,
		/// colour, alignment, multiline and overflow. SpreadList itself is not touched here.
		/// </summary>
		public void AddItem(int col , string foreColor , string align , bool multiLine , bool overFlow , string value)
		{
			try
			{
				_sheet[_sheetNo].Cell[col].Value = value;
				_sheet[_sheetNo].Cell[col].Color = foreColor;
				_sheet[_sheetNo].Cell[col].Align = align;
				_sheet[_sheetNo].Cell[col].MultiLine = multiLine;
				_sheet[_sheetNo].Cell[col].CellOverFlow = overFlow;
			}
			catch (Exception e)
			{
				throw e;
			}
		}
		/// <summary>
		/// Makes sheetNo current. For sheet 0 nothing else happens. For higher numbers an empty
		/// view is appended, and mode 0 or 1 is applied to SpreadList.ActiveSheet, whichever sheet
		/// that is at the time.
		/// </summary>
		public void AddSheet(int sheetNo)
		{
			try
			{
				_sheetNo = sheetNo;
				if(sheetNo > 0)
				{
					FarPoint.Win.Spread.SheetView sheetView = new FarPoint.Win.Spread.SheetView();
					sheetView.ColumnCount  = 0;	//spreadに合わせる
					sheetView.RowCount = 0;		//spreadに合わせる
					SpreadList.Sheets.Add(sheetView);
					//
					switch (_operationMode){
						case 0:
							SpreadList.ActiveSheet.OperationMode = OperationMode.SingleSelect;
							SpreadList.SelectionBlockOptions =SelectionBlockOptions.Rows;
							break;
						case 1:
							SpreadList.ActiveSheet.OperationMode = OperationMode.RowMode;
							SpreadList.SelectionBlockOptions =SelectionBlockOptions.Rows;
							break;
					}
				}
			}
			catch (Exception e)
			{
				throw e;
			}
		}
		/// <summary>
		/// All RowInsert overloads forward to the current SheetHandling. This one passes 0 as the
		/// first argument along with the colour.
		/// </summary>
		public void RowInsert(string foreColor)
		{
			try
			{
				_sheet[_sheetNo].RowInsert(0 , foreColor);
			}
			catch (Exception e)
			{
				throw e;
			}
		}
		/// <summary>
		/// Forwards height and colour with false as the extra flag.
		/// </summary>
		public void RowInsert(int rowHeight , string foreColor)
		{
			try
			{
				_sheet[_sheetNo].RowInsert(rowHeight , foreColor , false);
			}
			catch (Exception e)
			{
				throw e;
			}
		}
		/// <summary>
		/// Forwards an explicit row position, passing false and an empty string for the remaining
		/// arguments.
		/// </summary>
		public void RowInsert(int row , int rowHeight , string foreColor)
		{
			try
			{
				_sheet[_sheetNo].RowInsert(row , rowHeight , foreColor , false , "");
			}
			catch (Exception e)
			{
				throw e;
			}
		}
		/// <summary>
		/// The shorter RowUpdate overloads fill defaults: bold false, height -1, and an empty
		/// colour for the one-argument form.
		/// </summary>
		public void RowUpdate(int row , int rowHeight , string rowColor , bool bold)
		{
			try
			{
				_sheet[_sheetNo].RowUpdate(row , rowHeight , rowColor , bold);
			}
			catch (Exception e)
			{
				throw e;
			}
		}
		public void RowUpdate(int row , int rowHeight , string rowColor)
		{
			try
			{
				_sheet[_sheetNo].RowUpdate(row , rowHeight , rowColor , false);
			}
			catch (Exception e)
			{
				throw e;
			}
		}
		public void RowUpdate(int row , string rowColor)
		{
			try
			{
				_sheet[_sheetNo].RowUpdate(row , -1 , rowColor);
			}
			catch (Exception e)
			{
				throw e;
			}
		}
		public void RowUpdate(int row)
		{
			try
			{
				_sheet[_sheetNo].RowUpdate(row , -1 , "");
			}
			catch (Exception e)
			{
				throw e;
			}
		}
		/// <summary>
		/// Removes a single row through the handler; the two-argument overload removes removeCount
		/// rows starting at row.
		/// </summary>
		public void RowRemove(int row)
		{
			try
			{
				_sheet[_sheetNo].RowRemove(row , 1);
			}
			catch (Exception e)
			{
				throw e;
			}
		}
		/// <summary>
		/// Acts on the grid directly. An empty sheet is skipped, but a row index outside the sheet
		/// still throws.
		/// </summary>
		public void RowVisible(int row ,bool visible)
		{
			try
			{
				if(SpreadList.Sheets[_sheetNo].RowCount > 0){
					SpreadList.Sheets[_sheetNo].Rows[row].Visible = visible;
				}
			}
			catch (Exception e)
			{
				throw e;
			}
		}
		public void RowRemove(int row , int removeCount)
		{
			try
			{
				_sheet[_sheetNo].RowRemove(row , removeCount);
			}
			catch (Exception e)
			{
				throw e;
			}
		}
		public void RowHeaderVisible(bool visible)
		{
			try
			{
				SpreadList.Sheets[_sheetNo].RowHeaderVisible = visible;
			}
			catch (Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// The ColInsert overloads have no try block, so exceptions from the handler propagate to
		/// the caller unchanged.
		/// </summary>
		public void ColInsert(int colWidth , string colColor)
		{
			_sheet[_sheetNo].ColInsert(colWidth , colColor);
		}
		public void ColInsert(int colWidth , string colColor , bool locked)
		{
			_sheet[_sheetNo].ColInsert(colWidth , colColor , locked);
		}
		public void ColInsert(int colWidth , string colColor , bool locked , string colHeaderText)
		{
			_sheet[_sheetNo].ColInsert(colWidth , colColor , locked , colHeaderText);
		}
		/// <summary>
		/// Tags the row at the handler's RowCount minus one; for example, RowCount 5 tags row 4.
		/// The sheet used is the one at _sheetNo.
		/// </summary>
		public void SetTag(int col , object storeObject)
		{
			try
			{
				SpreadList.Sheets[_sheetNo].SetTag(_sheet[_sheetNo].RowCount - 1 , col , storeObject);
			}
			catch (Exception e)
			{
				throw e;
			}
		}
		public void SetTag(int row , int col , object storeObject)
		{
			try
			{
				SpreadList.Sheets[_sheetNo].SetTag(row , col , storeObject);
			}
			catch (Exception e)
			{
				throw e;
			}
		}
		/// <summary>
		/// Does nothing on a sheet without columns; otherwise it indexes the column directly.
		/// </summary>
		public void ColumnVisible(int col ,bool visible)
		{
			try
			{
				if(SpreadList.Sheets[_sheetNo].ColumnCount > 0){
					SpreadList.Sheets[_sheetNo].Columns[col].Visible = visible;
				}
			}
			catch (Exception e)
			{
				throw e;
			}
		}
		/// <summary>
		/// The range is inclusive: col 2 and col2 4 change columns 2, 3 and 4. There is no
		/// empty-sheet check here.
		/// </summary>
		public void ColumnVisible(int col , int col2 , bool visible)
		{
			try
			{
				for(int p = col ; p <= col2 ; p++){
					SpreadList.Sheets[_sheetNo].Columns[p].Visible = visible;
				}
			}
			catch (Exception e)
			{
				throw e;
			}
		}
		/// <summary>
		/// The value is stored even when it is not 0, 1 or 9. In that case the grid is left
		/// unchanged, but the event handlers still read the stored value.
		/// </summary>
		public void SetRowMode(int rowMode)
		{
			try
			{
				_operationMode = rowMode;
				switch(rowMode)
				{
					case 0:
						SpreadList.ActiveSheet.OperationMode = OperationMode.SingleSelect;
						SpreadList.SelectionBlockOptions =SelectionBlockOptions.Rows;
						break;
					case 1:
						SpreadList.ActiveSheet.OperationMode = OperationMode.RowMode;
						SpreadList.SelectionBlockOptions =SelectionBlockOptions.Rows;
						break;
					case 9:
						SpreadList.ActiveSheet.OperationMode = OperationMode.ReadOnly;
						SpreadList.SelectionBlockOptions =SelectionBlockOptions.None;
						break;
				}
			}
			catch (Exception e)
			{
				throw e;
			}
		}
		/// <summary>
		/// Always sets the font on sheet 0's handler, whatever _sheetNo is.
		/// </summary>
		public void SetFont(System.Drawing.Font font)
		{
			_sheet[0].SelectFont = font;
		}
		/// <summary>
		/// Colours the whole row of the active sheet, from column 0 to the last column. An empty
		/// string sets Color.Empty so the default colour shows.
		/// </summary>
		public void SetForeColor(int row , string color)
		{
			try{
				if (color != ""){
					SpreadList.ActiveSheet.Cells[row , 0 , row , SpreadList.ActiveSheet.ColumnCount - 1].ForeColor = Bf.SetForeColor(color);
				}else{
					SpreadList.ActiveSheet.Cells[row , 0 , row , SpreadList.ActiveSheet.ColumnCount - 1].ForeColor = System.Drawing.Color.Empty;
				}
			}catch(Exception e){
				throw e;
			}
		}
		public void SetForeColor(int row , int col , string color)
		{
			try{
				if (color != ""){
					SpreadList.ActiveSheet.Cells[row , col , row , col].ForeColor = Bf.SetForeColor(color);
				}else{
					SpreadList.ActiveSheet.Cells[row , col , row , col].ForeColor = System.Drawing.Color.Empty;
				}
			}catch(Exception e){
				throw e;
			}
		}
		/// <summary>
		/// String colours are converted with the same Bf.SetForeColor helper the fore-colour
		/// setters use; an empty string clears the row to Color.Empty.
		/// </summary>
		public void SetBackColor(int row , string color)
		{
			try{
				if (color != ""){
					SpreadList.ActiveSheet.Cells[row , 0 , row , SpreadList.ActiveSheet.ColumnCount - 1].BackColor = Bf.SetForeColor(color);
				}else{
					SpreadList.ActiveSheet.Cells[row , 0 , row , SpreadList.ActiveSheet.ColumnCount - 1].BackColor = System.Drawing.Color.Empty;
				}
			}catch(Exception e){
				throw e;
			}
		}
		public void SetBackColor(int row , int col , string color)
		{
			try{
				if (color != ""){
					SpreadList.ActiveSheet.Cells[row , col , row , col].BackColor = Bf.SetForeColor(color);
				}else{
					SpreadList.ActiveSheet.Cells[row , col , row , col].BackColor = System.Drawing.Color.Empty;
				}
			}catch(Exception e){
				throw e;
			}
		}
		/// <summary>
		/// The Color overloads apply the value as given, with no empty-string rule.
		/// </summary>
		public void SetBackColor(int row , Color color)
		{
			try{
				SpreadList.ActiveSheet.Cells[row , 0 , row , SpreadList.ActiveSheet.ColumnCount - 1].BackColor = color;
			}catch(Exception e){
				throw e;
			}
		}
		public void SetBackColor(int row , int col , Color color)
		{
			try{
				SpreadList.ActiveSheet.Cells[row , col , row , col].BackColor = color;
			}catch(Exception e){
				throw e;
			}
		}
		/// <summary>
		/// Writes header row row of the active sheet. Row 1 only exists when the layout has two
		/// header rows.
		/// </summary>
		public void SetHeaderText(int row , int col , string text)
		{
			try{
				SpreadList.ActiveSheet.ColumnHeader.Cells[row , col].Text = text;
			}catch(Exception e){
				throw e;
			}
		}
		public void SetText(int row , int col , string text)
		{
			try
			{
				SpreadList.ActiveSheet.SetText(row , col , text);
			}
			catch (Exception e)
			{
				throw e;
			}
		}
		public void SetSelection(int row)
		{
			try
			{
				SetSelection(row , true);
			}
			catch (Exception e)
			{
				throw e;
			}
		}
		/// <summary>
		/// Does nothing on an empty sheet. Otherwise it makes the row active and selects all its
		/// columns. With eventCall true, it runs the click handler with a null sender as a left
		/// click on column 1. That raises SheetSelected and applies mode-1 highlighting, but skips
		/// the beep because the beep requires a sender.
		/// </summary>
		public void SetSelection(int row , bool eventCall)
		{
			try
			{
				if(SpreadList.ActiveSheet.RowCount > 0){
					SpreadList.ActiveSheet.ActiveRowIndex = row;
					SpreadList.ActiveSheet.ClearSelection();
					SpreadList.ActiveSheet.AddSelection(row , 0 , 1 , SpreadList.ActiveSheet.ColumnCount);
					_stopBeep = false;
					if(eventCall)SpreadList_CellClick(null, new CellClickEventArgs(null, row, 1, 1, 1, MouseButtons.Left, false, false));
				}
			}
			catch (Exception e)
			{
				throw e;
			}
		}
		public object GetTag(int row , int col)
		{
			try
			{
				return SpreadList.ActiveSheet.GetTag(row , col);
			}
			catch (Exception e)
			{
				throw e;
			}
		}
		public FarPoint.Win.Spread.Cell GetCell(int row , int col)
		{
			try
			{
				return SpreadList.ActiveSheet.Cells[row , col];
			}
			catch (Exception e)
			{
				throw e;
			}
		}
		/// <summary>
		/// Returns "" for a sheet with no rows or no columns instead of indexing into it.
		/// </summary>
		public String GetText(int row , int col)
		{
			try
			{
				if(SpreadList.ActiveSheet.RowCount == 0)return "";
				if(SpreadList.ActiveSheet.ColumnCount == 0)return "";
				return SpreadList.ActiveSheet.GetText(row , col);
			}
			catch (Exception e)
			{
				throw e;
			}
		}
		/// <summary>
		/// Returns the grid itself. Changes made through it do not update this control's fields
		/// such as _operationMode or _sheetNo.
		/// </summary>
		public FpSpread GetSheet()
		{
			try
			{
				return SpreadList;
			}
			catch (Exception e)
			{
				throw e;
			}
		}
		/// <summary>
		/// Registers status flag index on the current handler. This overload always marks the flag
		/// as visible; the next one lets the caller choose.
		/// </summary>
		public void AddStatus(int index , string flagName , string color , string alias)
		{
			_sheet[_sheetNo].SetFlag(index , true , flagName , color , alias);
		}
		public void AddStatus(int index , bool visible , string flagName , string color , string alias)
		{
			_sheet[_sheetNo].SetFlag(index , visible , flagName , color , alias);
		}
		/// <summary>
		/// Shows and enables user slot 1 to 4 with the given caption and keeps menuId in the item's
		/// Tag. ToolStripClick later returns that Tag as MenuId. Indexes above 4 or below 0 are
		/// logged and ignored.
		/// </summary>
		public void SetMenuItem(int index , string menuTitle  , string menuId)
		{
			try
			{
				if(index < 0 || index > 4){
					Bf.Putfile(Bf.EventType.LOGICERROR , "(USheet.SetMenuItemEnabled)Indexは1～4(ユーザ指定)を指定してください。index=" + index);
					return;
				}

				switch (index)
				{
					case 1:
						toolStripUser1.Visible = true;
						toolStripUser1.Enabled = true;
						toolStripUser1.Text = menuTitle;
						toolStripUser1.Tag  = menuId;
						// The separator above the settings item becomes visible once any user slot
						// has been set.
						toolStripUserx1.Visible = true;
						break;
					case 2:
						toolStripUser2.Visible = true;
						toolStripUser2.Enabled = true;
						toolStripUser2.Text = menuTitle;
						toolStripUser2.Tag  = menuId;
						toolStripUserx1.Visible = true;
						break;
					case 3:
						toolStripUser3.Visible = true;
						toolStripUser3.Enabled = true;
						toolStripUser3.Text = menuTitle;
						toolStripUser3.Tag  = menuId;
						toolStripUserx1.Visible = true;
						break;
					case 4:
						toolStripUser4.Visible = true;
						toolStripUser4.Enabled = true;
						toolStripUser4.Text = menuTitle;
						toolStripUser4.Tag  = menuId;
						toolStripUserx1.Visible = true;
						break;
				}
			}
			catch (Exception e)
			{
				throw e;
			}
		}
		public void SetMenuItemColumnHeader(bool visible)
		{
			try
			{
				_displayColumnHeader = visible;
			}
			catch (Exception e)
			{
				throw e;
			}
		}
		/// <summary>
		/// Index 0 is print, 1 to 4 are the user items and 9 is settings; each is shown and enabled
		/// together. After the switch, the user separator is shown only while at least one of the
		/// four user items is enabled.
		/// </summary>
		public void SetMenuItemEnabled(int index , bool enabled)
		{
			try
			{
				if(index > 4 && index != 9){
					Bf.Putfile(Bf.EventType.LOGICERROR , "(USheet.SetMenuItemEnabled)Indexは0(印刷),1～4(ユーザ指定),9(設定)を指定してください。index=" + index);
					return;
				}
				switch (index)
				{
					case 0:
						toolStripPrint.Visible = enabled;
						toolStripPrint.Enabled = enabled;
						break;
					case 1:
						toolStripUser1.Visible = enabled;
						toolStripUser1.Enabled = enabled;
						break;
					case 2:
						toolStripUser2.Visible = enabled;
						toolStripUser2.Enabled = enabled;
						break;
					case 3:
						toolStripUser3.Visible = enabled;
						toolStripUser3.Enabled = enabled;
						break;
					case 4:
						toolStripUser4.Visible = enabled;
						toolStripUser4.Enabled = enabled;
						break;
					case 9:
						toolStripSetting.Visible = enabled;
						toolStripSetting.Enabled = enabled;
						// The separator after the settings item follows the settings item's state.
						if(!enabled){
							toolStripSettingx.Visible = false;
						}else{
							toolStripSettingx.Visible = true;
						}
						break;
				}
				if(!toolStripUser1.Enabled && !toolStripUser2.Enabled && !toolStripUser3.Enabled && !toolStripUser4.Enabled){
					toolStripUserx1.Visible = false;
				}else{
					toolStripUserx1.Visible = true;
				}
			}
			catch (Exception e)
			{
				throw e;
			}
		}
		/// <summary>
		/// The title and the packed condition are kept for both PrintRequest and the header menu's
		/// print item.
		/// </summary>
		public void SetPrint(bool print , string title , string condition)
		{
			try
			{
				toolStripPrint.Visible = print;
				_printTitle = title;
				_printCondition = Bf.CharPack(condition , false);
			}
			catch (Exception e)
			{
				throw e;
			}
		}
		/// <summary>
		/// Opens the print dialog for the whole grid. The control must be on a form, because
		/// ParentForm.Text is read.
		/// </summary>
		public void PrintRequest()
		{
			try
			{
				CFPrint f = new CFPrint();
				f.Start(this.ParentForm , SpreadList , this.ParentForm.Text , _printTitle , _printCondition , "" , "" , _function);
			}catch(Exception e){
				throw e;
			}
		}
		/// <summary>
		/// The first call adds the status strip at x 190 along the top, 18 pixels high and
		/// stretching right, and moves the grid down 20 pixels. The left 190 pixels line up with
		/// the date label that Final creates. Every call refreshes the strip from the current
		/// handler's parameter block.
		/// </summary>
		public void DisplayStatus()
		{
			try
			{
				if(_uLabelStatus == null){
					_uLabelStatus = new ULabelList();

					_uLabelStatus.BackColor = Global.FormBackColor;
					_uLabelStatus.Location = new Point(190 , 0);
					_uLabelStatus.Size = new Size(this.Width - 190 , 18);
					_uLabelStatus.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
					_uLabelStatus.LabelClick += new ULabelList.CsLabelClickEventHandler(this.uLabelStatus_LabelClick);

					this.Controls.Add(_uLabelStatus);
					SpreadList.Top = 20;
					SpreadList.Height = this.Height - 20;
				}
				_uLabelStatus.SetData(_sheet[_sheetNo].P , true);
			}
			catch (Exception e)
			{
				throw e;
			}
		}
		public SheetHandling.StructPara GetParam()
		{
			return _sheet[_sheetNo].P;
		}
		/// <summary>
		/// Same as Final with a row header width of 0.
		/// </summary>
		public void Final()
		{
			try
			{
				Final(0);
			}
			catch (Exception e)
			{
				throw e;
			}
		}
		/// <summary>
		/// Finishes the current sheet through the handler. If DisplayDateTime is on, it then
		/// creates the date label once, shifts the grid down 20 pixels, and stamps the label with
		/// the current date and time.
		/// </summary>
		public void Final(int rowHeaderWidth)
		{
			try
			{
				_sheet[_sheetNo].Final(rowHeaderWidth);
				if(_displayDateTime){
					if(_labelDateTime == null){
						_labelDateTime = new Label();
						_labelDateTime.Location = new Point(0, 1);
						_labelDateTime.Size = new Size(190, 16);
						_labelDateTime.TextAlign = ContentAlignment.MiddleLeft;
						_labelDateTime.AutoEllipsis = true;
						this.Controls.Add(_labelDateTime);
						SpreadList.Top = 20;
						SpreadList.Height = this.Height - 20;
					}
					_labelDateTime.Text = "[ " + Bf.SetDate(10) + " " + Bf.SetTime(10) + "現在 ]";
					_labelDateTime.ForeColor = System.Drawing.Color.DarkBlue;
				}
			}
			catch (Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// Unlike most members here, failures are logged rather than rethrown.
		/// </summary>
		public void SaveTopRow()
		{
			try
			{
				_sheet[_sheetNo].SaveTopRow();
			}
			catch (Exception e)
			{
				Bf.Errorlog(e);
			}
		}
		public void RestoreTopRow()
		{
			try
			{
				_sheet[_sheetNo].RestoreTopRow();
			}
			catch (Exception e)
			{
				Bf.Errorlog(e);
			}
		}

		#endregion

		#region イベント

		/// <summary>
		/// Single handler for every menu item. It branches on the item's Name string, so renaming
		/// an item changes which branch, if any, it reaches.
		/// </summary>
		private void ToolStripClick(object sender, EventArgs e)
		{
			try{
				ToolStripMenuItem toolStrip = (ToolStripMenuItem)sender;

				if(toolStrip.Name == "toolStripSetting"){
					// The dialog edits the current handler's settings, and anything other than OK
					// leaves everything unchanged. On OK the returned parameters replace P, the
					// status strip is refreshed if shown, and SheetSettingComplete fires. Errors
					// in that follow-up are swallowed.
					CFSheet childForm = new CFSheet(_sheet[_sheetNo]);
					if(DialogResult.OK != childForm.Start(this.ParentForm , _displayMessage , _setMaxCount , _displayMaxCount , _setSort , false , true , true)){
						return;
					}
					_sheet[_sheetNo].P = childForm.GetParameter();
					try{
						if(_uLabelStatus != null){
							_uLabelStatus.SetData(_sheet[_sheetNo].P , true);
						}
						if(SheetSettingComplete != null){
							SheetSettingCompleteEventArgs e1 = new SheetSettingCompleteEventArgs();
							e1.P = _sheet[_sheetNo].P;
							OnSheetSettingComplete(e1);
						}
					}catch{}
				
				}

				// Toggles auto-filter on the column last right-clicked. The filter row is header
				// row 0 when that column's header cell spans two rows, and row 1 otherwise.
				// Turning the filter off also resets it.
				if(toolStrip.Name == "toolStripFilter"){
					int index = SpreadList.ActiveSheet.ActiveColumnIndex;
					if(!SpreadList.ActiveSheet.Columns[_currCol].AllowAutoFilter){
						if(SpreadList.ActiveSheet.ColumnHeader.Cells[0 , _currCol].RowSpan == 2){
							SpreadList.ActiveSheet.ColumnHeader.AutoFilterIndex = 0 ;
						}else{
							SpreadList.ActiveSheet.ColumnHeader.AutoFilterIndex = 1 ;
						}
						SpreadList.ActiveSheet.Columns[_currCol].AllowAutoFilter = true;
					}else{
						SpreadList.ActiveSheet.Columns[_currCol].AllowAutoFilter = false;
						SpreadList.ActiveSheet.AutoFilterReset(_currCol);
					}
				}
				// Repeated sorts on the same column alternate: the first is ascending (0 to 1),
				// the next descending (1 to 2), then ascending again (2 to 1). Picking a different
				// column restarts at ascending.
				if(toolStrip.Name == "toolStripSort"){
					bool ascending = true;
					if(_sortCol == _currCol){
						if(_sortOrder == 0){
							_sortOrder = 1;
						}else if(_sortOrder == 1){
							_sortOrder = 2;
						}else{
							_sortOrder = 1;
						}
						if(_sortOrder == 1){	//Asc
							ascending = true;
						}else{
							ascending = false;	//Desc
						}
					}else{
						_sortOrder = 1;
						_sortCol = _currCol;
						ascending = true;
					}
					SpreadList.ActiveSheet.SortRows(_currCol , ascending , false);

				}
				// Places the search dialog's corner at the point that would centre the parent form
				// on the primary screen. For example, a screen 1920 wide and a form 1000 wide give
				// x 460.
				if(toolStrip.Name == "toolStripSearch"){
					FarPoint.Win.Spread.SearchDialog searchDialog;
					searchDialog =  (FarPoint.Win.Spread.SearchDialog)SpreadList.SearchDialog;
					if(searchDialog != null){
						int x = (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width - this.ParentForm.Width) / 2;
						int y = (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height - this.ParentForm.Height) / 2;
						searchDialog.SetDesktopLocation(x ,y);
					}
					SpreadList.SearchWithDialog("");
				}

				if(toolStrip.Name == "toolStripPrint"){
					CFPrint f = new CFPrint();
					f.Start(this.ParentForm , SpreadList , this.ParentForm.Text , _printTitle , _printCondition , "" , "" , _function);
				}
				//
				if(toolStrip.Name == "toolStripUser1" ||
				   toolStrip.Name == "toolStripUser2" ||
				   toolStrip.Name == "toolStripUser3" ||
				   toolStrip.Name == "toolStripUser4"){
					if(SheetMenuItemSelected != null){
						SheetMenuItemSelectedEventArgs e1 = new SheetMenuItemSelectedEventArgs();
						e1.MenuId =(string)toolStrip.Tag;
						OnSheetMenuItemSelected(e1);
					}

				}
			}catch (Exception ex){
				throw ex;
			}
		}

		/// <summary>
		/// First decides whether the click should open the header menu, then handles column-header
		/// right-clicks, and then handles ordinary cell clicks with highlighting, row selection and
		/// SheetSelected. SetSelection also calls it with a null sender.
		/// </summary>
		private void SpreadList_CellClick(object sender, FarPoint.Win.Spread.CellClickEventArgs e)
		{
			try{
				bool contextMenuShow = false;
				// A right-click on the corner cell, where both header flags are set.
				if(e.ColumnHeader == true && e.RowHeader == true && e.Button == MouseButtons.Right){
					contextMenuShow = true;
				}

				//行ヘッダを非表示にしていたら認識する
				if(!contextMenuShow && SpreadList.ActiveSheet.RowHeader.Visible == false){
					if(SpreadList.ActiveSheet.Columns.Count > 0){
						if(SpreadList.ActiveSheet.Columns[0].Visible == true && e.Column == 0){
							contextMenuShow = true;
						}
					}
					if(!contextMenuShow && SpreadList.ActiveSheet.Columns.Count > 1){
						if(SpreadList.ActiveSheet.Columns[0].Visible == false && SpreadList.ActiveSheet.Columns[1].Visible == true && e.Column == 1){
							contextMenuShow = true;
						}
					}
					if(!contextMenuShow && SpreadList.ActiveSheet.Columns.Count > 2){
						if(SpreadList.ActiveSheet.Columns[0].Visible == false && SpreadList.ActiveSheet.Columns[1].Visible == false && SpreadList.ActiveSheet.Columns[2].Visible == true && e.Column == 2){
							contextMenuShow = true;
						}
					}
					if(!contextMenuShow && SpreadList.ActiveSheet.Columns.Count > 3){
						if(SpreadList.ActiveSheet.Columns[0].Visible == false && SpreadList.ActiveSheet.Columns[1].Visible == false && SpreadList.ActiveSheet.Columns[2].Visible == false && SpreadList.ActiveSheet.Columns[3].Visible == true && e.Column == 3){
							contextMenuShow = true;
						}
					}
				}
				// With the column header hidden, any row-header click counts.
				if(!contextMenuShow && e.RowHeader == true && SpreadList.ActiveSheet.ColumnHeader.Visible == false){
					contextMenuShow = true;
				}


				// Menu item visibility is refreshed every time: settings follows SetEditShow,
				// print follows SetPrintShow and is hidden for an empty sheet, and the separator
				// shows if either item does.
				if(contextMenuShow == true){
					_currRow = e.Row;
					_currCol = e.Column;
					if(!_setEditShow){
						toolStripSetting.Visible = false;
					}else{
						toolStripSetting.Visible = true;
					}
					if(_setPrintShow){
						if(SpreadList.ActiveSheet.RowCount == 0){
							toolStripPrint.Visible = false;
						}else{
							toolStripPrint.Visible = true;
							toolStripPrint.Enabled = true;
						}
					}else{
						toolStripPrint.Visible = false;
					}
					if(!toolStripSetting.Visible && !toolStripPrint.Visible){
						toolStripSettingx.Visible = false;
					}else{
						toolStripSettingx.Visible = true;
					}
					// The menu only opens for header clicks. A data-cell click that qualified
					// above falls through to normal selection below.
					if(e.ColumnHeader == true || e.RowHeader == true){
						contextMenuHead.Show(SpreadList, e.X, e.Y);
						if(Global.GF_EasyInput && !_stopBeep){
							if(sender != null)Bf.BeepSound(Bf.SoundType.Click);
						}
						return;
					}
				}
				// Read-only mode ignores everything except the header menu handled above.
				if(_operationMode == 9){
					return;
				}
				//
				//Save current data
				//
				if(_displayColumnHeader && e.ColumnHeader == true && e.RowHeader == false && e.Button == MouseButtons.Right){
					_currRow = e.Row;
					_currCol = e.Column;
					if(SpreadList.ActiveSheet.RowCount == 0){
						toolStripFilter.Visible = false;
						toolStripSearch.Visible = false;
						toolStripSort.Visible = false;
					}else{
						toolStripSearch.Visible = true;
						toolStripSort.Visible = true;
					}
					contextMenuCol.Show(SpreadList, e.X, e.Y);
					if(SheetDoubleClick != null){
						SheetDoubleClickEventArgs e1 = new SheetDoubleClickEventArgs();
						e1.Button = e.Button;
						e1.RowHeader = e.RowHeader;
						e1.ColumnHeader = e.ColumnHeader;
						e1.Row = e.Row;
						e1.Col = e.Column;
						if(_displayRow){
							e1.Tag = SpreadList.ActiveSheet.GetTag(e.Row , 0);
						}else{
							e1.Tag = SpreadList.ActiveSheet.GetTag(0 , e.Column);
						}
						e1.X = e.X;
						e1.Y = e.Y;
						OnSheetDoubleClick(e1);
					}
					return;
				}
				// Any other header click ends here.
				if(e.ColumnHeader == true || e.RowHeader == true){
					return;
				}


				//
				int rowchk = e.Row;
				if(rowchk < 0)
				{
					return;
				}

				//
				if(_operationMode == 1){
						SpreadList.ActiveSheet.Cells[_selectionSaveRow , _selectionSaveCol].BackColor = _selectionSaveColor;
					_selectionSaveRow = e.Row;
					_selectionSaveCol = e.Column;
					_selectionSaveColor = SpreadList.ActiveSheet.Cells[e.Row , e.Column].BackColor;
					SpreadList.ActiveSheet.Cells[e.Row , e.Column].BackColor = Global.SheetSelectionBackColor;
				}
				int row = SpreadList.ActiveSheet.ActiveRowIndex;
				SpreadList.ActiveSheet.ActiveRowIndex = e.Row;
				SpreadList.ActiveSheet.ClearSelection();
				SpreadList.ActiveSheet.AddSelection(e.Row, -1, 1, SpreadList.ActiveSheet.ColumnCount - 1);
				
				if(Global.GF_EasyInput && !_stopBeep){
					if(sender != null)Bf.BeepSound(Bf.SoundType.Click);
				}
				// Row is the clicked row. Tag follows the same column-0 or row-0 rule as the
				// header branch above.
				if(SheetSelected != null){
					SheetSelectedEventArgs e1 = new SheetSelectedEventArgs();
					e1.Button = e.Button;
					e1.RowHeader = e.RowHeader;
					e1.ColumnHeader = e.ColumnHeader;
					e1.Row = rowchk;
					e1.Col = e.Column;
					if(_displayRow){
						e1.Tag = SpreadList.ActiveSheet.GetTag(e.Row , 0);
					}else{
						e1.Tag = SpreadList.ActiveSheet.GetTag(0 , e.Column);
					}
					e1.X = e.X;
					e1.Y = e.Y;
					OnSheetSelected(e1);
				}

			}
			catch(IndexOutOfRangeException){
				//スプレッドから行タグを取得するときに存在しない場合は通知なし
				;

			}
			catch(Exception ex){
				throw ex;
			}
		}

		/// <summary>
		/// Reports the double-clicked cell and position. Tag is always read from column 0 of the
		/// clicked row, whatever DisplayRow is.
		/// </summary>
		private void SpreadList_CellDoubleClick(object sender, FarPoint.Win.Spread.CellClickEventArgs e)
		{
			try
			{
				int row = SpreadList.ActiveSheet.ActiveRowIndex;
				
				//
				if(SheetDoubleClick != null){
					SheetDoubleClickEventArgs e1 = new SheetDoubleClickEventArgs();
					e1.Row = e.Row;
					e1.Col = e.Column;
					e1.X = e.X;
					e1.Y = e.Y;
					e1.RowHeader = e.RowHeader;
					e1.ColumnHeader = e.ColumnHeader;
					e1.Tag = SpreadList.ActiveSheet.GetTag(e.Row , 0);
					OnSheetDoubleClick(e1);
				}

			}
			catch (Exception ex)
			{
				throw ex;
			}
		}
		
		private void SpreadList_KeyPress(object sender, KeyPressEventArgs e)
		{
			//シートなどで更新した場合（Enter ｷｰ）
			try{
				// Enter (0x0d) raises SheetSelected for the active row as a right-button
				// selection. It first moves the active column to 2 and reselects the row, then
				// reports X as 100 and Y from the handler's GetPointRow. Errors in this block are
				// swallowed.
				if(e.KeyChar == 0x0d){
					try{
						int wactiveRowIndex = SpreadList.ActiveSheet.ActiveRowIndex;
						if(SheetSelected != null ){
							SheetSelectedEventArgs ex = new SheetSelectedEventArgs();
							SpreadList.ActiveSheet.ActiveColumnIndex = 2;
							SpreadList.ActiveSheet.ClearSelection();
							SpreadList.ActiveSheet.AddSelection(SpreadList.ActiveSheet.ActiveRowIndex , -1 , 1 , SpreadList.ActiveSheet.ColumnCount - 1);
							ex.Button = MouseButtons.Right;
							ex.Row = SpreadList.ActiveSheet.ActiveRowIndex;
							ex.Col = SpreadList.ActiveSheet.ActiveColumnIndex;
							ex.Tag = SpreadList.ActiveSheet.GetTag(ex.Row , 0);
							ex.X = 100;
							ex.Y = _sheet[_sheetNo].GetPointRow();
							OnSheetSelected(ex);
						}
					}catch{
					}
				}
			}
			catch(Exception ex){
				throw ex;
			}
		}

		private void SpreadList_KeyUp(object sender, KeyEventArgs e)
		{
			try{
				// Once Up, Down, PageUp or PageDown has moved the active row, reports it through
				// SheetSelected as a left-button selection, using the same X and Y convention as
				// Enter. Here the beep requires _stopBeep to be true, the opposite of the click
				// path.
				if(e.KeyCode == Keys.Up || e.KeyCode == Keys.Down
					|| e.KeyCode == Keys.PageUp || e.KeyCode == Keys.PageDown){
						if(Global.GF_EasyInput && _stopBeep){
							Bf.BeepSound(Bf.SoundType.Click);
						}
						SheetSelectedEventArgs e1 = new SheetSelectedEventArgs();
						if(SheetSelected != null){
							e1.Button = MouseButtons.Left;
							e1.Row = SpreadList.ActiveSheet.ActiveRowIndex;
							e1.Col = SpreadList.ActiveSheet.ActiveColumnIndex;
							e1.Tag = SpreadList.ActiveSheet.GetTag(e1.Row , 0);
							e1.X = 100;
							e1.Y = _sheet[_sheetNo].GetPointRow();
							OnSheetSelected(e1);
						}
				}
			}
			catch(Exception ex){
				throw ex;
			}
		}
		private void SpreadList_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			try
			{
				// Only in row display mode: a click on a list with no rows and no selection raises
				// SheetSelected with Row and Col -1 and a null Tag.
				if(_displayRow){
					if(SpreadList.ActiveSheet.RowCount == 0 && SpreadList.ActiveSheet.SelectionCount == 0){
						if(SheetSelected != null){
							SheetSelectedEventArgs e1 = new SheetSelectedEventArgs();
							e1.Button = e.Button;
							e1.Row = -1;
							e1.Col = -1;
							e1.Tag = null;
							e1.X = e.X;
							e1.Y = e.Y;
							OnSheetSelected(e1);
						}
					}
				}
			}
			catch(Exception ex){
				Bf.Errorlog(ex);
				throw ex;
			}
			
		}
		private void SpreadList_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			try{
			}
			catch(Exception ex){
				Bf.Errorlog(ex);
				throw ex;
			}
		}

		/// <summary>
		/// Fired by editor buttons such as check boxes. It applies the same mode-1 highlight swap
		/// as a click and raises SheetSelected as a left click with X and Y set to 0. Read-only
		/// mode ignores it.
		/// </summary>
		private void SpreadList_ButtonClicked(object sender, FarPoint.Win.Spread.EditorNotifyEventArgs e)
		{
			try{
				if(_operationMode == 9){
					return;
				}
				//チェックボックス使用時
				//シート読み込み時の設定はしてくれず、クリック時では遅れるので対応
				if(_operationMode == 1){
					SpreadList.ActiveSheet.Cells[_selectionSaveRow , _selectionSaveCol].BackColor = _selectionSaveColor;
					_selectionSaveRow = e.Row;
					_selectionSaveCol = e.Column;
					_selectionSaveColor = SpreadList.ActiveSheet.Cells[e.Row , e.Column].BackColor;
					SpreadList.ActiveSheet.Cells[e.Row , e.Column].BackColor = Global.SheetSelectionBackColor;
				}
				if(SheetSelected != null){
					SheetSelectedEventArgs e1 = new SheetSelectedEventArgs();
					e1.Button = MouseButtons.Left;
					e1.RowHeader = false;
					e1.ColumnHeader = false;
					e1.Row = e.Row;
					e1.Col = e.Column;
					e1.Tag = SpreadList.ActiveSheet.GetTag(e.Row , 0);
					e1.X = 0;
					e1.Y = 0;
					OnSheetSelected(e1);
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// This event carries no cell, so the highlight follows the grid's active row and column
		/// instead.
		/// </summary>
		private void SpreadList_SelectionChanged(object sender, FarPoint.Win.Spread.SelectionChangedEventArgs e)
		{
			try{
				if(_operationMode == 9){
					return;
				}
				//チェックボックス使用時
				if(_operationMode == 1){
					SpreadList.ActiveSheet.Cells[_selectionSaveRow , _selectionSaveCol].BackColor = _selectionSaveColor;
					_selectionSaveRow = SpreadList.ActiveSheet.ActiveRowIndex;
					_selectionSaveCol = SpreadList.ActiveSheet.ActiveColumnIndex;
					_selectionSaveColor = SpreadList.ActiveSheet.Cells[_selectionSaveRow , _selectionSaveCol].BackColor;
					SpreadList.ActiveSheet.Cells[SpreadList.ActiveSheet.ActiveRowIndex , SpreadList.ActiveSheet.ActiveColumnIndex].BackColor = Global.SheetSelectionBackColor;
				}
			}
			catch(Exception ex){
				throw ex;
			}
		}

		/// <summary>
		/// Same highlight swap when the active cell moves. Errors are logged, not thrown.
		/// </summary>
		private void SpreadList_EnterCell(object sender, FarPoint.Win.Spread.EnterCellEventArgs e)
		{
			try{
				if(_operationMode == 9){
					return;
				}
				//チェックボックス使用時
				if(_operationMode == 1){
					SpreadList.ActiveSheet.Cells[_selectionSaveRow , _selectionSaveCol].BackColor = _selectionSaveColor;
					_selectionSaveRow = e.Row;
					_selectionSaveCol = e.Column;
					_selectionSaveColor = SpreadList.ActiveSheet.Cells[e.Row , e.Column].BackColor;
					SpreadList.ActiveSheet.Cells[e.Row , e.Column].BackColor = Global.SheetSelectionBackColor;
				}
			}
			catch(Exception ex){
				Bf.Errorlog(ex);
			}
		}

		/// <summary>
		/// Restores the highlighted cell and clears the saved colour to Color.Empty. A later
		/// restore at that same saved position therefore writes Color.Empty.
		/// </summary>
		private void SpreadList_LeaveCell(object sender, FarPoint.Win.Spread.LeaveCellEventArgs e)
		{
			try{
				if(_operationMode == 1){
					SpreadList.ActiveSheet.Cells[_selectionSaveRow , _selectionSaveCol].BackColor = _selectionSaveColor;
					_selectionSaveColor = Color.Empty;
				}
			}
			catch(Exception ex){
				Bf.Errorlog(ex);
			}
		}

		/// <summary>
		/// After the search dialog closes, the whole active row is selected again.
		/// </summary>
		private void SpreadList_SearchDialogClosing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try{
				SpreadList.ActiveSheet.ClearSelection();
				SpreadList.ActiveSheet.AddSelection(SpreadList.ActiveSheet.ActiveRowIndex , -1 , 1 , SpreadList.ActiveSheet.ColumnCount - 1);
			}
			catch(Exception ex){
				Bf.Errorlog(ex);
			}
		}

		/// <summary>
		/// Shows Gaidance on the form's status bar unless the control is display-only, the grid is
		/// disabled, or the text is empty. The status bar is looked up once and then reused. Errors
		/// are ignored.
		/// </summary>
		private void USheet_MouseEnter(object sender, System.EventArgs e)
		{
			try{
				if(_displayOnly){
					return;
				}
				if(!SpreadList.Enabled){
					return;
				}
				if(_gaidance != ""){
					if(_uStatus == null){
						_uStatus = UStatusBar.FindUStatus(this.FindForm());
					}
					if(_uStatus != null){
						_uStatus.SetText(_gaidance);
					}
				}
			}catch{
			}
		}

		/// <summary>
		/// Clears the status text unless the grid has focus, so guidance stays while the grid is
		/// focused. Leave routes here as well.
		/// </summary>
		private void USheet_MouseLeave(object sender, System.EventArgs e)
		{
			try{
				if(_displayOnly){
					return;
				}
				if(!SpreadList.Enabled){
					return;
				}
				if(SpreadList.Focused){
					return;
				}
				if(_uStatus != null){
					_uStatus = UStatusBar.FindUStatus(this.FindForm());
				}
				if(_uStatus != null){
					_uStatus.SetText("");
				}
			}catch{
			}
		}

		/// <summary>
		/// Index 99 is skipped. Any other label click stores the new status in the flag array,
		/// saves the parameters through PutParam, and tells the user the setting applies from the
		/// next query.
		/// </summary>
		private void uLabelStatus_LabelClick(object sender, Controls.CsLabelClickEventArgs e)
		{
			try
			{
				if(e.Index != 99){
					_sheet[_sheetNo].P.Flag[e.Index] = e.Status;
					_sheet[_sheetNo].PutParam();
					UStatusBar.SetText(this.ParentForm , "表示条件の設定を行いました。次の照会から有効になります。");
				}
			}
			catch (Exception ex)
			{
				Bf.Errorlog(ex);
			}		
		}

		/// <summary>
		/// Focus entering the grid shows the same guidance as the mouse entering, unless the
		/// control is display-only.
		/// </summary>
		private void SpreadList_Enter(object sender, System.EventArgs e)
		{
			try
			{
				if(_displayOnly){
					return;
				}
				USheet_MouseEnter(sender , e);
			}
			catch (Exception ex)
			{
				Bf.Errorlog(ex);
			}
		}

		private void SpreadList_Leave(object sender, System.EventArgs e)
		{
			try
			{
				USheet_MouseLeave(sender , e);
			}
			catch (Exception ex)
			{
				Bf.Errorlog(ex);
			}
		}

		#endregion

		#region プロパティ
		[Category("Users")]
		[Description("アクション(フォーカス取得,マウスがコントロール内にはいった時に通知するメッセージです。")]
		[DefaultValue("")]
		public string Gaidance{
			get{
				return _gaidance;
			}
			set{
				_gaidance  = value;
			}
		}
		[Category("Users")]
		[Description("このコントロールの機能IDを設定、取得します。")]
		[DefaultValue(Forms.App.FunctionID.NONE)]
		public Forms.App.FunctionID Function{
			get{
				return _function;
			}
			set{
				_function  = value;
			}
		}
		[Category("Users")]
		[Description("表示のみで入力を行わない場合に指定します。")]
		[DefaultValue(false)]
		public bool DisplayOnly{
			get{
				return _displayOnly;
			}
			set{
				try{
					if(_displayOnly == value){
						return;
					}
					_displayOnly = value;
				}catch(Exception ex){
					Bf.Errorlog(ex);
				}
			}
		}
		[Category("Users")]
		[Description("データ表示モードを指定します。(true:行挿入して表示  false:列挿入して表示)")]
		[DefaultValue(true)]
		public bool DisplayRow{
			get{
				return _displayRow;
			}
			set{
				_displayRow  = value;
			}
		}
		[Category("Users")]
		[Description("日付時刻表示の設定・取得を行います。(true:表示  false:非表示)")]
		[DefaultValue(false)]
		public bool DisplayDateTime{
			get{
				return _displayDateTime;
			}
			set{
				_displayDateTime  = value;
			}
		}
		[Category("Users")]
		[Description("設定画面の表示最大件数(行数)の指定可・指定不可を行います。")]
		[DefaultValue(true)]
		public bool SetMaxCount{
			set{
				_setMaxCount  = value;
			}
			get{
				return _setMaxCount;
			}
		}
		[Category("Users")]
		[Description("設定画面のソート順序の指定可・指定不可を行います。")]
		[DefaultValue(true)]
		public bool SetSort{
			set{
				_setSort  = value;
			}
			get{
				return _setSort;
			}
		}
		[Category("Users")]
		[Description("設定画面の表示・非表示の設定を行います。")]
		[DefaultValue(true)]
		public bool SetEditShow{
			set{
				toolStripSetting.Visible = _setEditShow = value;
			}
			get{
				return _setEditShow;
			}
		}
		[Category("Users")]
		[Description("設定完了後のメッセージ出力を指定します。(true:表示  false:非表示)")]
		[DefaultValue(true)]
		public bool SetMessage{
			set{
				_displayMessage = value;
			}
			get{
				return _displayMessage;
			}
		}
		[Category("Users")]
		[Description("印刷画面の表示・非表示の設定を行います。(true:表示  false:非表示)")]
		[DefaultValue(true)]
		public bool SetPrintShow{
			set{
				toolStripPrint.Visible = _setPrintShow = value;
			}
			get{
				return _setPrintShow;
			}
		}
		[Category("Users")]
		[Description("SetMaxCountがtrueの時有効です。設定画面での最大表示件数を指定します。この値以上に表示件数の入力はできません。")]
		[DefaultValue(0)]
		public int MaxCount{
			set{
				_displayMaxCount = value;
			}
			get{
				return _displayMaxCount;
			}
		}
		[Category("Users")]
		[Description("現在のカレントシート№の取得・設定を行います。")]
		[Browsable(false)]
		[DefaultValue(0)]
		public int ActiveSheetNo{
			set{
				_sheetNo = value;
			}
			get{
				return _sheetNo;
			}
		}
		[Category("Users")]
		[Description("現在のカレント行を返します。")]
		[Browsable(false)]
		public int ActiveRowIndex{
			// Reads and writes the grid's active sheet directly, not the sheet chosen by
			// ActiveSheetNo.
			set{
				SpreadList.ActiveSheet.ActiveRowIndex = value;
			}
			get{
				return SpreadList.ActiveSheet.ActiveRowIndex;
			}
		}
		[Category("Users")]
		[Description(" 現在のカレント列を返します。")]
		[Browsable(false)]
		public int ActiveColumnIndex{
			set{
				SpreadList.ActiveSheet.ActiveColumnIndex = value;
			}
			get{
				return SpreadList.ActiveSheet.ActiveColumnIndex;
			}
		}
		[Category("Users")]
		[Description("このコントロールの有効無効の制御を行います。ラベルなどは無効にしないためのプロパテイです。")]
		[Browsable(false)]
		public bool EnabledControl{
			set{
				if(value){
					SpreadList.SetCursor(CursorType.Normal, Cursors.Default);
					SpreadList.SetCursor(CursorType.Split, Cursors.Default);
					SpreadList.SetCursor(CursorType.Move, Cursors.Default);

				}else{
					SpreadList.SetCursor(CursorType.Normal, Cursors.WaitCursor);
					SpreadList.SetCursor(CursorType.Split, Cursors.WaitCursor);
					SpreadList.SetCursor(CursorType.Move, Cursors.WaitCursor);
				}
				if(value && this.Focused){
					SpreadList.Focus();
				}
			}
		}
		[Category("Users")]
		[Description("現在表示されているシートの最大行数を返します。")]
		[Browsable(false)]
		public int RowCount{
			// Counts come from SpreadList.ActiveSheet, which can differ from the sheet chosen by
			// ActiveSheetNo.
			get{
				return SpreadList.ActiveSheet.RowCount;
			}
		}
		[Category("Users")]
		[Description("現在表示されているシートの最大列数を返します。")]
		[Browsable(false)]
		public int ColumnCount{
			get{
				return SpreadList.ActiveSheet.ColumnCount;
			}
		}
		[Category("Users")]
		[Description("現在表示されているシート数を返します。")]
		[Browsable(false)]
		public int SheetCount{
			// Counts every view in the grid, including those appended by AddSheet.
			get{
				return SpreadList.Sheets.Count;
			}
		}
		#endregion


	}
}
