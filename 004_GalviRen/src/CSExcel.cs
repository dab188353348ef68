/*
 * Generates reports in Excel through COM interop. It either fills the placeholder cells of an
 * envelope template, or exports every sheet of a FarPoint Spread grid (visible header rows and
 * columns, merged headers, detail data, formatting) into a new workbook. Both paths end in
 * PrintChange, which picks an action by numeric mode: print the first workbook, save it with or
 * without a password, or save it through Excel's Save As dialog, then close Excel. One Excel
 * Application and the shared workbooks, worksheet and range fields are reused by all methods, so
 * SetValue works only after one of the report methods has set worksheet. Progress and errors are
 * reported through the status bar and the Action event.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing.Printing;
using Microsoft.Win32;
using GalviRen.Common;

namespace GalviRen
{
    /// <summary>
    /// 帳票制御クラス
    /// </summary>
    class CSExcel
    {
        #region イベント定義

        /// <summary>
        ///  応答イベントハンドラ
        /// </summary>
        public delegate void ActionEventHandler(object sender, ActionEventArgs e);
        /// <summary>
        ///  応答イベント定義
        /// </summary>
        public event ActionEventHandler Action;
        /// <summary>
        ///  信頼性のある質問応答処理(詳細) 
        /// </summary>
        /// <param name="e">
        ///  オブジェクトのアイドル処理に渡されるイベント引数
        /// </param>
        protected virtual void OnAction(ActionEventArgs e)
        {
            // Raising with no subscribers does nothing, so callers need not check Action
            // themselves.
            if (Action != null)
            {
                // Handlers run synchronously on the caller's thread, with this instance as sender.
                Action(this, e);
            }
        }
        #endregion

        #region プロパティ定義

        /// <summary>
        /// プリンター名
        /// </summary>
        public string PrinterName
        {
            // Filled with the default printer's name by the constructor; PrintChange mode 1 passes
            // it to PrintOut as the active printer.
            get { return _printerName; }
            set { _printerName = value; }
        }
        /// <summary>
        /// Excelブック名
        /// </summary>
        public string ExcelFile
        {
            // Overwritten by BookOpen and FullPath each time they build a path, so it holds the
            // last path built rather than one set by the caller.
            get { return _excelFile; }
            set { _excelFile = value; }
        }
        /// <summary>
        /// 実行結果メッセージ
        /// </summary>
        public string ResultMessage
        {
            // Empty until PrintEnvelope or SpreadToExcel fails; it then holds that exception's
            // message and is not cleared by later successful runs.
            get { return _resultMessage; }
        }
        #endregion
        

        #region 定数・変数定義

        /// <summary>
        ///  ExcelClassのインスタンスを生成
        /// </summary>
        private Microsoft.Office.Interop.Excel.Application excel =
            new Microsoft.Office.Interop.Excel.ApplicationClass();
        /// <summary>
        /// Excelブック
        /// </summary>
        private Microsoft.Office.Interop.Excel.Workbooks books = null;
        /// <summary>
        /// Excelワークシート
        /// </summary>
        private Microsoft.Office.Interop.Excel.Worksheet worksheet = null;
        /// <summary>
        /// Excelセル
        /// </summary>
        private Microsoft.Office.Interop.Excel.Range range = null;

        /// <summary>
        /// Stored by PrintEnvelope and SpreadToExcel from their form argument.
        /// </summary>
        private System.Windows.Forms.Form _form;                //呼び出し元オブジェクト
        /// <summary>
        /// Name of the workbook that SpreadToExcel adds; later worksheets are looked up by this
        /// name rather than by index.
        /// </summary>
        private string _bookName = "";                          //ブック名
        private string _printerName = "";                       //印刷（プリンター）
        private string _excelFile = "";                         //保存する帳票ファイル名
        /// <summary>
        /// Only the catch blocks of PrintEnvelope and SpreadToExcel write to it.
        /// </summary>
        private string _resultMessage = "";                     //実行結果メッセージ格納

        /// <summary>
        /// ヘッダー列構成（列）
        /// </summary>
        private struct HeaderColStruct
        {
            /// <summary>
            /// Copied from the Spread column's visibility; the compaction step in SpreadToExcel
            /// keeps only entries where this is true.
            /// </summary>
            public bool Visible;        // 列の表示状態
            /// <summary>
            /// Original Spread column index; it is kept after compaction so detail text and
            /// alignment can still be read from the right source column.
            /// </summary>
            public int Col;             // 対象列
            /// <summary>
            /// Spread column width; SpreadToExcel divides it by 6 to get the Excel ColumnWidth.
            /// </summary>
            public float ColWidth;      // 列幅
            /// <summary>
            /// Number of columns a header cell spans; SpreadToExcel reduces it by the hidden
            /// columns inside the span before merging.
            /// </summary>
            public int ColSpan;         // スパン数
            /// <summary>
            /// Only checked for being greater than 1, which makes the header column merge over
            /// every header row.
            /// </summary>
            public int RowSpan;         // スパン数
            public string Value;        // 表示値
        }
        /// <summary>
        /// ヘッダー列構成（行）
        /// </summary>
        private struct HeaderRowStruct
        {
            public bool Visible;        // 行の表示状態
            /// <summary>
            /// One entry per column; the compaction step drops hidden columns, so array positions
            /// then match the Excel output columns.
            /// </summary>
            public HeaderColStruct[] Cols;     // 列配列
        }
        #endregion


        #region 初期化処理

        /// <summary>
        /// The excel field initializer has already started an Excel instance before this body runs,
        /// because field initializers run first.
        /// </summary>
        public CSExcel()
        {
            try
            {
                //プリンター名を取得
                PrintDocument pd = new PrintDocument();
                // Takes the printer name from a fresh PrinterSettings, which holds the system
                // default printer. If this fails, the error is logged and PrinterName stays empty.
                _printerName = pd.PrinterSettings.PrinterName;
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex);
            }
        }
        #endregion

        #region Excelオブジェクト初期化

        /// <summary>
        /// Replaces the Application held in excel with a new instance; the instance it replaces is
        /// not released here.
        /// </summary>
        public void Initialize()
        {
            try
            {
                excel = new Microsoft.Office.Interop.Excel.ApplicationClass();
            }
            catch(Exception ex)
            {
                // A failure is cleaned up with BookClose before it is rethrown to the caller.
                BookClose();
                throw ex;
            }
        }
        #endregion

        #region Excelオブジェクト終了
        /// <summary>
        /// Shuts down in child-to-parent order: close the workbooks, quit, then release range,
        /// worksheet, books and the application itself.
        /// </summary>
        public void Terminate()
        {
            try
            {
                // 保存せずにファイルを閉じる
                try
                {
                    // Each step has its own try so that an InvalidComObjectException from an
                    // object already released does not skip the remaining releases.
                    excel.Workbooks.Close();
                }
                catch (System.Runtime.InteropServices.InvalidComObjectException) { }
                // Excelアプリケーション終了
                try
                {
                    excel.Quit();
                }
                catch (System.Runtime.InteropServices.InvalidComObjectException) { }
                // rangeオブジェクト解放
                try
                {
                    // The fields still hold their references after this, so calling Terminate a
                    // second time goes through the same catches.
                    ReleaseComObject(range);
                }
                catch (System.Runtime.InteropServices.InvalidComObjectException) { }
                // worksheetオブジェクト解放
                try
                {
                    ReleaseComObject(worksheet);
                }
                catch (System.Runtime.InteropServices.InvalidComObjectException) { }
                // booksオブジェクト解放
                try
                {
                    ReleaseComObject(books);
                }
                catch (System.Runtime.InteropServices.InvalidComObjectException) { }
                // excelオブジェクト解放
                try
                {
                    ReleaseComObject(excel);
                }
                catch (System.Runtime.InteropServices.InvalidComObjectException) { }
            }
            catch(Exception ex)
            {
                BookClose();
                Bf.Errorlog(ex);
            }
        }
        #endregion

        #region COMオブジェクト破棄
        /// <summary>
        /// Releases one reference count of a runtime callable wrapper; null and non-COM objects are
        /// ignored.
        /// </summary>
        public void ReleaseComObject(object obj)
        {
            try
            {
                int length = 0;
                // Marshal.IsComObject guards the release, because Marshal.ReleaseComObject throws
                // ArgumentException for objects that are not COM wrappers.
                if (obj != null && Marshal.IsComObject(obj))
                {
                    // The returned remaining reference count is stored but not checked, so one
                    // call may leave the COM object alive if other references exist.
                    length = Marshal.ReleaseComObject(obj);
                    // obj is a by-value parameter, so this clears only the local copy; the
                    // caller's variable or field keeps its reference.
                    obj = null;
                }
            }
            catch(Exception ex) 
            {
                BookClose();
                Bf.Errorlog(ex);
            }
        }
        #endregion

        #region Book処理

        #region Bookオープン
        public bool BookOpen(string fileName, string filePath)
        {
            try
            {
                // The name is used as given (unlike FullPath, no characters are removed) and
                // ".xls" is appended; for example, "Env" in folder "base" gives "base\Env.xls".
                _excelFile = (filePath + ("\\" + (fileName + ".xls")));
                books = excel.Workbooks;
                // Every optional argument of Workbooks.Open is passed as Type.Missing so that
                // Excel uses its defaults.
                books.Open(_excelFile, Type.Missing, Type.Missing,
                                        Type.Missing, Type.Missing, Type.Missing,
                                        Type.Missing, Type.Missing, Type.Missing,
                                        Type.Missing, Type.Missing, Type.Missing,
                                        Type.Missing, Type.Missing, Type.Missing);
                // Returns true on success; failures are rethrown, never returned as false.
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region Book保存
        /// <summary>
        ///  指定のファイル名で上書きする。
        /// </summary>
        public bool BookSave(string fileName, string filePath, string password)
        {
            try
            {
                // FullPath removes invalid characters, appends ".xls" and sets _excelFile before
                // the save.
                string xlFile = FullPath(fileName, filePath);
                // Delegates to the overload that takes a full path, so both overloads end up
                // saving and closing the first workbook in the same way.
                return BookSave(xlFile, password);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        ///  指定のファイル名で上書きする。
        /// </summary>
        public bool BookSave(string filePath, string password)
        {
            try
            {
                string xlFile = filePath;

                //保存する前にファイルが存在していたら無条件に削除する
                Bf.DeleteFile(xlFile);

                // Turning alerts off stops Excel from showing confirmation prompts during SaveAs,
                // which would otherwise block this call.
                excel.DisplayAlerts = false;
                // Workbooks is a 1-based COM collection, so index 1 is the first open workbook;
                // any other open workbooks are not saved.
                Microsoft.Office.Interop.Excel.Workbook wb = excel.Workbooks[1];
                // An empty password saves without a Password argument; any other value goes into
                // SaveAs's third parameter as the open password.
                if (password == "")
                {
                    wb.SaveAs(xlFile, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                        Type.Missing, Microsoft.Office.Interop.Excel.XlSaveAsAccessMode.xlNoChange,
                        Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                }
                else
                {
                    wb.SaveAs(xlFile, Type.Missing, password, Type.Missing, Type.Missing,
                            Type.Missing, Microsoft.Office.Interop.Excel.XlSaveAsAccessMode.xlNoChange,
                            Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                }
                // Closes without saving again (SaveChanges false) and releases the wrapper, so
                // after a successful save no workbook from this call remains open.
                wb.Close(false, Type.Missing, Type.Missing);
                ReleaseComObject(wb);
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region Bookクローズ
        /// <summary>
        /// Used as the cleanup step in many catch blocks, so it catches every exception itself and
        /// never throws.
        /// </summary>
        public bool BookClose()
        {
            try
            {
                // If no workbook has been opened or added, books is null; the
                // NullReferenceException goes to the catch, and Excel is then not quit by this
                // call.
                books.Close();
                // Closes any workbooks still open through the application object, then quits
                // Excel. The COM references themselves are released only by Terminate.
                excel.Workbooks.Close();
                excel.Quit();

                return true;
            }
            catch(Exception ex)
            {
                // On failure, returns whatever value Bf.Errorlog gives for the logged exception
                // instead of true.
                return Bf.Errorlog(ex, "CsExcel.cs:BoolClose()");
            }
        }
        #endregion

        #region 保存フルパスの取得
        /// <summary>
        /// Builds a save path from a display name by removing characters Windows does not allow in
        /// file names, plus spaces, then appending ".xls".
        /// </summary>
        public string FullPath(string fileName, string filePath)
        {
            try
            {

                // Both half-width spaces and, further down, full-width spaces are removed; for
                // example "Sales List?" with folder "out" becomes "out\SalesList.xls".
                string fName = fileName.Replace(" ", "");
                fName = fName.Replace("/", "");
                fName = fName.Replace("*", "");
                fName = fName.Replace(":", "");
                fName = fName.Replace("?", "");
                fName = fName.Replace("<", "");
                fName = fName.Replace(">", "");
                fName = fName.Replace("|", "");
                fName = fName.Replace("\\", "");
                fName = fName.Replace("　", "");

                // Also stored in _excelFile, so the ExcelFile property reflects the last path
                // built here.
                _excelFile = (filePath + ("\\" + (fName + ".xls")));
                return _excelFile;
            }
            catch(Exception ex)
            {
                BookClose();
                throw ex;
            }
        }
        #endregion

        #endregion
        
        #region 印刷・プレビュー
        /// <summary>
        /// 印刷処理
        /// </summary>
        public void PrintChange(int documentMode, string savefile, string password)
        {
            try
            {
                // Modes handled: 1 prints, 7 saves to the Global.Document folder, 8 opens the Save
                // As dialog, 9 saves to a given full path with a password. Any other value does
                // nothing and leaves the workbook open.
                switch (documentMode)
                {
                    case 1:     /*シート印刷*/
                        Microsoft.Office.Interop.Excel.Workbook targetSheet =
                            excel.Workbooks[1];
                        //アラート表示を無視する
                        excel.DisplayAlerts = false;
                        //印刷中ダイアログを表示しない
                        excel.DisplayInfoWindow = false;
                        // The fifth PrintOut argument is ActivePrinter, so output goes to
                        // PrinterName. The wrapper is then released and Excel is closed.
                        targetSheet.PrintOut(Type.Missing, Type.Missing, Type.Missing,
                                            Type.Missing, _printerName, Type.Missing,
                                            Type.Missing, Type.Missing);
                        ReleaseComObject(targetSheet);
                        BookClose();
                        break;
                    case 7:     /*保存して開く*/
                        // Uses the overload that runs FullPath, so savefile is stripped of invalid
                        // characters and placed in Global.Document with ".xls", without a
                        // password.
                        BookSave(savefile, Global.Document, "");
                        BookClose();
                        break;
                    case 8:     /*Excelに保存*/
                        Microsoft.Office.Core.FileDialog file =
                            excel.get_FileDialog(
                            Microsoft.Office.Core.MsoFileDialogType.msoFileDialogSaveAs);
                        excel.DisplayAlerts = false;
                        
                        file.InitialFileName = savefile;
                        // FileDialog.Show returns 0 when the user cancels; any other value means
                        // confirmed, and Execute then performs the save. On cancel, Excel is not
                        // closed here.
                        if (file.Show() != 0)
                        {
                            file.Execute();
                            BookClose();
                        }
                        ReleaseComObject(file);
                        break;
                    case 9:     /*パスワードを付けて保存*/
                        // savefile is used as a complete path here, with no character removal and
                        // no extension added.
                        BookSave(savefile, password);
                        
                        BookClose();
                        break;

                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // Any failure closes Excel before the exception is passed back to the caller.
                BookClose();
                throw ex;
            }
        }
        #endregion
        
        #region 封筒印刷

        /// <summary>
        /// Fills placeholders in an envelope template from the given address fields, then hands the
        /// workbook to PrintChange with documentMode.
        /// </summary>
        public bool PrintEnvelope(Form form, string reportFile, int documentMode,
            string atena, string atena2, string zip, string address1, string address2,
            int custNo, int printUser, string printPassword)
        {
            try
            {
                _form = form;

                //帳票選択
                string xlFile1 = reportFile;

                // reportFile is opened from Global.DocumentBase with ".xls" added, so it is
                // expected without an extension.
                BookOpen(xlFile1, Global.DocumentBase);
                string TXT = "";
                string V = "";

                // アクティブシートを取得(Sheet1)
                worksheet = (Microsoft.Office.Interop.Excel.Worksheet)
                    excel.Workbooks[1].Worksheets["Sheet1"];
                // Scans columns A to J (i from 0 to 9) and rows 1 to 30 (j + 1) of Sheet1. Range
                // keeps the row as given, so i = 0, j = 0 reads "A1".
                for (int i = 0; i < 10; i++)
                {
                    // DoEvents is called on every iteration so the calling form keeps repainting
                    // during the 300 COM reads.
                    Application.DoEvents();
                    for (int j = 0; j < 30; j++)
                    {
                        Application.DoEvents();
                        //値が埋め込まれたセルの位置を設定
                        range = (Microsoft.Office.Interop.Excel.Range)
                                            worksheet.get_Range(Range((j + 1), i), Type.Missing);
                        TXT = (string)range.Text;

                        // Empty or whitespace-only cells are skipped.
                        if (TXT == null || TXT.Trim() == "")
                        {

                        }
                        else
                        {
                            // Only the first character of the untrimmed text is checked, so a
                            // placeholder must begin with '#' in its first position.
                            if (TXT.Substring(0, 1) == "#")
                            {
                                // 特定の文字は置き換えです。
                                V = "^-^";
                                // Matching uses the trimmed, upper-cased text, so "#zip " matches
                                // "#ZIP". "^-^" marks that nothing matched; such '#' cells are
                                // emptied instead of printing the tag.
                                switch (TXT.Trim().ToUpper())
                                {
                                    case "#ZIP":
                                        V = zip;
                                        break;
                                    case "#ADDRESS1":
                                        V = address1;
                                        break;
                                    case "#ADDRESS2":
                                        V = address2;
                                        break;
                                    case "#NAME":
                                        V = atena;
                                        break;
                                    case "#NAME2":
                                        V = atena2;
                                        break;
                                    case "#CUSTNO":
                                        // The customer number is formatted with Global.EditOrderNo
                                        // and prefixed with "C".
                                        V = "C" + custNo.ToString(Global.EditOrderNo);
                                        break;
                                }
                                // 置き換え対象外のものは空にする
                                if (V != "^-^")
                                {
                                    // Writes the replacement; a null address argument sets Value2
                                    // to null, which empties the cell.
                                    range.Value2 = V;
                                }
                                else
                                {
                                    range.Value2 = "";
                                }
                            }
                            //オブジェクト開放
                            ReleaseComObject(range);
                        }
                    }
                }

                //印刷  
                string ext = Bf.GetFileExtension(xlFile1);
                // Save name is the base name plus date and time stamps, each joined with "_", plus
                // the original extension. This keeps repeated saves of the same template from
                // sharing a name.
                string wFile = Bf.GetFileNameWithoutExtension(xlFile1);
                string saveFile1 = wFile + "_" + Bf.SysDate() + "_" + Bf.SysTime() + ext;
                // Unlike SpreadToExcel, no password is passed, so modes 7 and 9 save without
                // protection.
                this.PrintChange(documentMode, saveFile1, "");
                return true;
            }
            catch (Exception ex)
            {
                // Informs the owner through the Action event (only if a handler is attached),
                // records and logs the error, then rethrows it to the caller.
                this.MessageToOwner("Message", reportFile + "の印刷でエラーが発生しました。.....\r\n( "
                    + ex.Message + " )", "");
                _resultMessage = ex.Message;
                Bf.Errorlog(ex);
                throw ex;
            }
        }

        #endregion

        #region 帳票出力

        /// <summary>
        /// 一覧印刷
        /// </summary>
        public bool SpreadToExcel(Form form, FarPoint.Win.Spread.FpSpread SpreadList, string headerText, int documentMode,
            string filePath, string password)
        {
            // Exports each Spread sheet to the matching "SheetN" worksheet of a new workbook:
            // header rows with merges, then detail data, formatting and landscape page setup, and
            // finally PrintChange.
            string SHEET = "";                      //シート名
            int firstRow = 0;                       //先頭行
            int firstCol = 0;                       //先頭列
            int j2 = 0;                             //明細開始セル
            int lastRow = 0;                        //Spread最終行
            int lastCol = 0;                        //Spread最終列
            int maxRow = 0;                         //表示行数
            int maxCol = 0;                         //表示列数
            int maxSwp = 0;                         //Enterで改行された最大数
            string setTxt = "";                     //取得値格納用
            _form = form;                         //呼び出し元オブジェクト

            try
            {
                //Excel帳票作成処理
                excel.Workbooks.Add(Type.Missing);
                // Alerts stay off for the whole export, including the save or print step in
                // PrintChange.
                excel.DisplayAlerts = false;
                books = excel.Workbooks;
                // The name of the workbook just added is kept so that worksheets are looked up in
                // this workbook even if other workbooks are open.
                _bookName = Convert.ToString(excel.ActiveWorkbook.Name);

                #region ワークシートごとに一覧表を作成

                //Excelに書き出し処理 ４．一覧表を作成する
                for (int sw = 0; sw < SpreadList.Sheets.Count; sw++)
                {
                    #region データがない場合は処理しない

                    FarPoint.Win.Spread.SheetView sheetData = SpreadList.Sheets[sw];
                    // The first sheet with no rows ends the whole loop, so sheets after it are not
                    // exported even if they contain data.
                    if (sheetData.RowCount == 0) break;

                    #endregion

                    #region 一覧表の作成(Excelにデータを書き出し処理)

                    int wSheet = sw + 1;
                    // Spread sheet index sw goes to worksheet "Sheet" + (sw + 1), for example
                    // index 0 to "Sheet1". If the new workbook has no sheet with that name, the
                    // lookup throws and the outer catch handles it.
                    SHEET = "Sheet" + wSheet.ToString();
                    worksheet = (Microsoft.Office.Interop.Excel.Worksheet)
                        excel.Workbooks[_bookName].Worksheets[SHEET];

                    UStatusBar.SetText(form, "データを編集しています。....." + SHEET,
                        Controls.UStatus.Status.Execute);

                    firstRow = -1;
                    firstCol = -1;
                    j2 = 0;
                    // Starts from the total count and is reduced by one for each hidden row or
                    // column in the two loops below.
                    lastRow = sheetData.RowCount + sheetData.ColumnHeader.RowCount;
                    lastCol = sheetData.ColumnCount;
                    maxRow = sheetData.RowCount;
                    maxCol = sheetData.ColumnCount;
                    maxSwp = 0;

                    //改行処理用
                    int count2 = 0;
                    int count3 = 0;

                    //ヘッダー情報取得 
                    for (int i = 0; i < sheetData.ColumnCount; i++)
                    {
                        // Counts visible columns and records the first visible column index.
                        if (sheetData.Columns[i].Visible == false)
                        {
                            lastCol--;
                            maxCol--;
                            continue;
                        }
                        if (firstCol == -1)
                        {
                            firstCol = i;
                        }
                    }
                    for (int i = 0; i < SpreadList.Sheets[sw].RowCount; i++)
                    {
                        if (SpreadList.Sheets[sw].Rows[i].Visible == false)
                        {
                            lastRow--;
                            continue;
                        }
                        if (firstRow == -1)
                        {
                            firstRow = i;
                        }
                    }

                    // The first pass copies every column header row and column, including hidden
                    // ones, so that span sizes can be corrected before hidden entries are dropped.
                    HeaderRowStruct[] headerArray = new HeaderRowStruct[sheetData.ColumnHeader.Rows.Count];
                    HeaderRowStruct[] headerArray2 = new HeaderRowStruct[0];

                    for (int i = 0; i < sheetData.ColumnHeader.Rows.Count; i++)
                    {
                        headerArray[i].Visible = true;
                        headerArray[i].Cols = new HeaderColStruct[sheetData.ColumnHeader.Columns.Count];

                        // 行表示有無を判定
                        if (sheetData.ColumnHeader.Rows[i].Visible == false)
                        {
                            headerArray[i].Visible = false;
                        }
                        for (int j = 0; j < sheetData.ColumnHeader.Columns.Count; j++)
                        {
                            headerArray[i].Cols[j].Col = j;
                            headerArray[i].Cols[j].ColWidth = sheetData.ColumnHeader.Columns[j].Width;
                            headerArray[i].Cols[j].Visible = sheetData.ColumnHeader.Columns[j].Visible;
                            // Both half-width and full-width spaces are removed from header text.
                            headerArray[i].Cols[j].Value = sheetData.ColumnHeader.Cells[i, j].Text.Replace("　", "").Replace(" ", "").Trim();
                            headerArray[i].Cols[j].ColSpan = sheetData.ColumnHeader.Cells[i, j].ColumnSpan;
                            headerArray[i].Cols[j].RowSpan = sheetData.ColumnHeader.Cells[i, j].RowSpan;
                        }
                    }

                    // 表示指定している連結列のMax値を非表示分設定しなおす
                    for (int iRow = 0; iRow < headerArray.Length; iRow++)
                    {
                        for (int iCol = 0; iCol < headerArray[iRow].Cols.Length; iCol++)
                        {
                            // A span is shrunk by the hidden columns it covers. For example,
                            // ColSpan 3 starting at column 2 with column 3 hidden becomes 2, so
                            // the Excel merge covers only output columns.
                            if (headerArray[iRow].Cols[iCol].ColSpan > 1)
                            {
                                int spanEnd = iCol + headerArray[iRow].Cols[iCol].ColSpan;
                                // 連結範囲内の右の列探査
                                for (int j = iCol + 1; j < spanEnd && j < headerArray[iRow].Cols.Length; j++)
                                {
                                    if (headerArray[iRow].Cols[j].Visible == false)
                                    {
                                        // 非表示があれば表示分としてスパン数を減らす
                                        headerArray[iRow].Cols[iCol].ColSpan--;
                                    }
                                }

                            }
                        }
                    }

                    // 完全に隠れた行を削除する
                    for (int i = 0; i < headerArray.Length; i++)
                    {
                        // Copies only visible header rows, and within them only visible columns,
                        // into headerArray2. From here on, an array index j equals the 0-based
                        // Excel column.
                        if (headerArray[i].Visible)
                        {
                            Array.Resize(ref headerArray2, headerArray2.Length + 1);
                            headerArray2[headerArray2.Length - 1] = new HeaderRowStruct();
                            headerArray2[headerArray2.Length - 1].Visible = headerArray[i].Visible;
                            headerArray2[headerArray2.Length - 1].Cols = new HeaderColStruct[0];

                            for (int j = 0; j < headerArray[i].Cols.Length; j++)
                            {
                                if (headerArray[i].Cols[j].Visible)
                                {
                                    Array.Resize(ref headerArray2[headerArray2.Length - 1].Cols, headerArray2[headerArray2.Length - 1].Cols.Length + 1);
                                    headerArray2[headerArray2.Length - 1].Cols[headerArray2[headerArray2.Length - 1].Cols.Length - 1] = new HeaderColStruct();
                                    headerArray2[headerArray2.Length - 1].Cols[headerArray2[headerArray2.Length - 1].Cols.Length - 1].Col = headerArray[i].Cols[j].Col;
                                    headerArray2[headerArray2.Length - 1].Cols[headerArray2[headerArray2.Length - 1].Cols.Length - 1].ColWidth = headerArray[i].Cols[j].ColWidth;
                                    headerArray2[headerArray2.Length - 1].Cols[headerArray2[headerArray2.Length - 1].Cols.Length - 1].Visible = headerArray[i].Cols[j].Visible;
                                    headerArray2[headerArray2.Length - 1].Cols[headerArray2[headerArray2.Length - 1].Cols.Length - 1].Value = headerArray[i].Cols[j].Value;
                                    headerArray2[headerArray2.Length - 1].Cols[headerArray2[headerArray2.Length - 1].Cols.Length - 1].ColSpan = headerArray[i].Cols[j].ColSpan;
                                    headerArray2[headerArray2.Length - 1].Cols[headerArray2[headerArray2.Length - 1].Cols.Length - 1].RowSpan = headerArray[i].Cols[j].RowSpan;
                                }
                            }
                        }
                    }

                    // ヘッダー部分を作成する
                    for (int i = 0; i < headerArray2.Length; i++)
                    {
                        for (int j = 0; j < headerArray2[i].Cols.Length; j++)
                        {
                            // Header row i goes to Excel row i + 1 through Range2. A span widens
                            // the range by ColSpan − 1 columns, and the width is ColWidth / 6; for
                            // example, 90 gives 15.
                            if (headerArray2[i].Cols[j].ColSpan == 1)
                            {
                                range = (Microsoft.Office.Interop.Excel.Range)
                                                worksheet.get_Range(Range2(i, j) + ":" + Range2(i, j), Type.Missing);
                            }
                            else
                            {
                                range = (Microsoft.Office.Interop.Excel.Range)
                                                worksheet.get_Range(Range2(i, j) + ":" +
                                                Range2(i, j + (headerArray2[i].Cols[j].ColSpan - 1)), Type.Missing);
                            }

                            Microsoft.Office.Interop.Excel.Interior excelInterior = range.Interior;
                            excelInterior.ColorIndex = 6;
                            excelInterior.Pattern = Microsoft.Office.Interop.Excel.XlPattern.xlPatternSolid;
                            ReleaseComObject(excelInterior);

                            // Every header cell, merged or not, is centered, given a fill and
                            // outlined with thin borders.
                            range.HorizontalAlignment = Microsoft.Office.Interop.Excel.XlHAlign.xlHAlignCenter;
                            range.VerticalAlignment = Microsoft.Office.Interop.Excel.XlVAlign.xlVAlignCenter;

                            // 列幅を設定する
                            range.ColumnWidth = headerArray2[i].Cols[j].ColWidth / (float)6;

                            // Valueを設定する
                            if (headerArray2[i].Cols[j].Value != "")
                            {
                                range.Value2 = headerArray2[i].Cols[j].Value;
                            }

                            // 結合を設定する
                            if (headerArray2[i].Cols[j].ColSpan > 1)
                            {
                                // Merge(false) makes one merged cell over the whole range instead
                                // of one merge per row.
                                range.Merge(false);
                            }

                            // 罫線を引く
                            Microsoft.Office.Interop.Excel.Borders excelBorder = range.Borders;
                            excelBorder.LineStyle = Microsoft.Office.Interop.Excel.XlLineStyle.xlContinuous;
                            excelBorder.Weight = Microsoft.Office.Interop.Excel.XlBorderWeight.xlThin;
                            ReleaseComObject(excelBorder);

                            // The range wrapper is released on every iteration so that COM
                            // references do not pile up over large headers.
                            ReleaseComObject(range);
                            Application.DoEvents();
                        }
                    }

                    // 縦（行）連結の処理（行と列を計算させて実施する）
                    for (int i = 0; i < headerArray2.Length; i++)
                    {
                        for (int j = 0; j < headerArray2[i].Cols.Length; j++)
                        {
                            // Any header cell with RowSpan above 1 merges its column from the
                            // first to the last visible header row. For example, with two header
                            // rows, column 3 becomes D1:D2.
                            if (headerArray2[i].Cols[j].RowSpan > 1)
                            {
                                range = (Microsoft.Office.Interop.Excel.Range)
                                                worksheet.get_Range(Range2(0, j) + ":" + Range2(headerArray2.Length - 1, j), Type.Missing);
                                range.Merge(false);
                                ReleaseComObject(range);
                            }
                        }
                    }


                    //明細データを取得し一時配列に保存 
                    object[,] dataArray = new object[sheetData.RowCount, headerArray2[0].Cols.Length];

                    // Copies every Spread row, hidden rows included, for each visible column.
                    // Columns are taken from the first visible header row, so a sheet whose header
                    // rows are all hidden throws IndexOutOfRangeException here.
                    for (int j = 0; j < sheetData.RowCount; j++)
                    {
                        for (int i = 0; i < headerArray2[0].Cols.Length; i++)
                        {
                            setTxt = sheetData.GetText(j, headerArray2[0].Cols[i].Col);

                            // Both branches store the same text, so values containing ':' or '/'
                            // are written exactly like other text.
                            if (setTxt.IndexOf(':') != -1 ||
                                setTxt.IndexOf('/') != -1)
                            {
                                dataArray[j, i] = setTxt;
                            }
                            else
                            {
                                dataArray[j, i] = setTxt;
                            }

                            // Counts carriage returns per cell and keeps the sheet maximum in
                            // count3; for example, "a\rb\rc" counts 2.
                            if (setTxt.IndexOf('\r', 0) != -1)
                            {
                                count2 = 0;
                                for (int k = 0; k < setTxt.Length; k++)
                                {
                                    if (setTxt.Substring(k, 1) == "\r")
                                    {
                                        count2++;
                                    }
                                }
                                if (count2 > count3)
                                {
                                    count3 = count2;
                                }
                            }
                        }
                        Application.DoEvents();
                    }

                    UStatusBar.SetText(form, "Excelにデータを書き出しています。....." + SHEET,
                        Controls.UStatus.Status.Execute);

                    // Detail rows start right below the header. With 1 header row, 50 data rows
                    // and 4 columns the range is Range2(1,0) to Range2(50,3), which is A2:D51, and
                    // it is filled by one Value2 assignment.
                    range = (Microsoft.Office.Interop.Excel.Range)
                                                worksheet.get_Range(Range2(headerArray2.Length, 0)
                                                + ":" +
                                                Range2(headerArray2.Length + dataArray.GetLength(0) - 1, headerArray2[0].Cols.Length - 1), Type.Missing);

                    //明細データをExcelに書き出しする
                    range.Value2 = dataArray;
                    // Released only after the Value2 assignment, because the whole array goes to
                    // Excel in that one call.
                    ReleaseComObject(range);

                    //Excel印刷設定を行う
                    //出力先シートオブジェクトを取得
                    Microsoft.Office.Interop.Excel.PageSetup excelPage = worksheet.PageSetup;

                    //用紙を横向きに設定
                    excelPage.Orientation = Microsoft.Office.Interop.Excel.XlPageOrientation.xlLandscape;

                    //PageSetup.TopMargin =上余白(ポイント単位)
                    excelPage.TopMargin = 10;

                    //PageSetup.BottomMargin =下余白(ポイント単位)
                    excelPage.BottomMargin = 10;

                    //PageSetup.LeftMargin =左余白(ポイント単位)
                    excelPage.LeftMargin = 10;

                    //PageSetup.RightMargin =右余白(ポイント単位)
                    excelPage.RightMargin = 10;

                    ReleaseComObject(excelPage);

                    //書式設定を行う
                    for (int i = 0; i < dataArray.GetLength(1); i++)
                    {
                        UStatusBar.SetText(form, "Excelにデータを書き出しています。(列設定:" + (j2 + 1).ToString() + ")....." + SHEET,
                            Controls.UStatus.Status.Execute);

                        // 列全体の横幅を調整する
                        range = (Microsoft.Office.Interop.Excel.Range)
                                                worksheet.get_Range(Range2(headerArray2.Length, i)
                                                + ":" +
                                                Range2(headerArray2.Length + dataArray.GetLength(0) - 1, i), Type.Missing);

                        // The column width for the detail rows comes from the first visible header
                        // row, using the same division by 6 as the header.
                        range.ColumnWidth = headerArray2[0].Cols[i].ColWidth / (float)6;
                        ReleaseComObject(range);

                        // 列単位で書式を設定する
                        range = (Microsoft.Office.Interop.Excel.Range)
                                                worksheet.get_Range(Range2(headerArray2.Length, i)
                                                + ":" +
                                                Range2(headerArray2.Length + dataArray.GetLength(0) - 1, i), Type.Missing);

                        // スプレッドの表示を見る
                        switch (SpreadList.Sheets[sw].Cells[0,headerArray2[0].Cols[i].Col].HorizontalAlignment)
                        {
                            // Alignment is copied from the source column's cell in the first
                            // Spread row, which sets it for the whole output column. Left, Right
                            // and Center map directly; any other value falls back to left.
                            case FarPoint.Win.Spread.CellHorizontalAlignment.Left:
                                range.HorizontalAlignment = Microsoft.Office.Interop.Excel.XlHAlign.xlHAlignLeft;
                                break;
                            case FarPoint.Win.Spread.CellHorizontalAlignment.Right:
                                range.HorizontalAlignment = Microsoft.Office.Interop.Excel.XlHAlign.xlHAlignRight;
                                break;
                            case FarPoint.Win.Spread.CellHorizontalAlignment.Center:
                                range.HorizontalAlignment = Microsoft.Office.Interop.Excel.XlHAlign.xlHAlignCenter;
                                break;
                            default:
                                range.HorizontalAlignment = Microsoft.Office.Interop.Excel.XlHAlign.xlHAlignLeft;
                                break;
                        }
                        switch (SpreadList.Sheets[sw].Cells[0, headerArray2[0].Cols[i].Col].VerticalAlignment)
                        {
                            // For vertical alignment, any value other than Bottom, Top or Center
                            // falls back to center.
                            case FarPoint.Win.Spread.CellVerticalAlignment.Bottom:
                                range.VerticalAlignment = Microsoft.Office.Interop.Excel.XlVAlign.xlVAlignBottom;
                                break;
                            case FarPoint.Win.Spread.CellVerticalAlignment.Top:
                                range.VerticalAlignment = Microsoft.Office.Interop.Excel.XlVAlign.xlVAlignTop;
                                break;
                            case FarPoint.Win.Spread.CellVerticalAlignment.Center:
                                range.VerticalAlignment = Microsoft.Office.Interop.Excel.XlVAlign.xlVAlignCenter;
                                break;
                            default:
                                range.VerticalAlignment = Microsoft.Office.Interop.Excel.XlVAlign.xlVAlignCenter;
                                break;
                        }

                        // 罫線を設定する
                        Microsoft.Office.Interop.Excel.Borders excelBorder = range.Borders;

                        // Thin continuous borders are set on the whole detail column range.
                        excelBorder.LineStyle = Microsoft.Office.Interop.Excel.XlLineStyle.xlContinuous;
                        excelBorder.Weight = Microsoft.Office.Interop.Excel.XlBorderWeight.xlThin;
                        ReleaseComObject(excelBorder);

                        // フォント(9)を設定する
                        Microsoft.Office.Interop.Excel.Font excelFont = range.Font;
                        excelFont.Size = 9;
                        ReleaseComObject(excelFont);

                        ReleaseComObject(range);
                        Application.DoEvents();

                        Application.DoEvents();
                        Application.DoEvents();
                        // j2 counts processed columns only for the status text, where it is shown
                        // 1-based.
                        j2++;
                        Application.DoEvents();
                        Application.DoEvents();
                    }
                    #endregion
                }

                #endregion

                // Reached once every sheet has been exported or the loop stopped at an empty
                // sheet.
                UStatusBar.SetText(form, "Excelを保存しています。.....",
                    Controls.UStatus.Status.Execute);
                
                //帳票の単独印刷
                this.PrintChange(documentMode, filePath, password);
                // Reported as success even if PrintChange received a mode it ignores.
                UStatusBar.SetText(form, "Excelファイルの作成が正常に完了しました。.....",
                    Controls.UStatus.Status.None);
                return true;
            }
            catch (Exception ex)
            {
                // Failures are shown on the status bar and recorded in ResultMessage. Unlike
                // PrintEnvelope, nothing is rethrown; the return value comes from Bf.Errorlog.
                UStatusBar.SetText(form, "Excelファイルの作成でエラーが発生しました。.....\r\n( "
                + ex.Message + " )", Controls.UStatus.Status.None);
                _resultMessage = ex.Message;
                return Bf.Errorlog(ex);
            }
        }
        #endregion

        #region セル関連
        /// <summary>
        /// セル指定の文字列化
        /// </summary>
        /// <param name="row">行</param>
        /// <param name="col">列</param>
        /// <returns></returns>
        public string Range(int row, int col)
        {

            // Turns a 0-based column and a row that is used as given into an A1 cell address; for
            // example, Range(5, 27) gives "AB5".
            string alphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
            string output = "";
            string a = "";
            string b = "";

            // Columns 0 to 25 become one letter, from A to Z.
            if (col < 26)
            {
                output = alphabet.Substring(col, 1);
            }
            else
            {
                // For two letters, col / 26 − 1 picks the first letter and col % 26 the second;
                // for example, col 52 gives "BA". Columns 0 to 701 (A to ZZ) are covered, and
                // higher values make Substring throw.
                if ((col % 26) == 0)
                {
                    a = alphabet.Substring((col / 26) - 1, 1);
                    b = "A";
                }
                else
                {
                    a = alphabet.Substring((col / 26) - 1, 1);
                    b = alphabet.Substring((col % 26), 1);
                }
                output = a + b;
            }
            // The row is appended without adjustment, so callers pass 1-based rows here.
            return (output + row.ToString());

        }
        public string Range2(int row, int col)
        {
            
            // Uses the same column-letter rules as Range, but takes a 0-based row; for example,
            // Range2(0, 0) gives "A1".
            string alphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
            string output = "";
            string a = "";
            string b = "";

            if (col < 26)
            {
                output = alphabet.Substring(col, 1);
            }
            else
            {
                if ((col % 26) == 0)
                {
                    a = alphabet.Substring((col / 26) - 1, 1);
                    b = "A";
                }
                else
                {
                    a = alphabet.Substring((col / 26) - 1, 1);
                    b = alphabet.Substring((col % 26), 1);
                }
                output = a + b;
            }
            // Adding 1 lets the 0-based header and detail indices used in SpreadToExcel map
            // directly onto Excel rows.
            return (output + (row + 1).ToString());

        }

        public void SetValue(int row, int col, bool border, string cellValue)
        {
            // Goes through Range, so row is used as given (1-based) while col is 0-based.
            SetValue(Range(row, col), border, cellValue);
        }
        /// <summary>
        /// 値を設定する
        /// </summary>
        /// <param name="cell">セル</param>
        /// <param name="border">枠の表示可否</param>
        /// <param name="cellValue">設定値</param>
        public void SetValue(string cell, bool border, string cellValue)
        {
            try
            {
                // Writes to the shared worksheet field, so PrintEnvelope or SpreadToExcel must
                // have set it first.
                range = (Microsoft.Office.Interop.Excel.Range)worksheet.get_Range(cell, Type.Missing);
                range.Value2 = cellValue;
                // 枠表示が有効な場合設定を行う
                if (border)
                {
                    Microsoft.Office.Interop.Excel.Borders excelBorder = range.Borders;

                    excelBorder.LineStyle = Microsoft.Office.Interop.Excel.XlLineStyle.xlContinuous;
                    excelBorder.Weight = Microsoft.Office.Interop.Excel.XlBorderWeight.xlThin;

                    ReleaseComObject(excelBorder);
                }
                ReleaseComObject(range);
            }
            catch(Exception ex)
            {
                // Errors are not passed on: Excel is closed and the error is logged, so later
                // calls on this instance work without open workbooks.
                BookClose();
                Bf.Errorlog(ex);
            }
        }
        #endregion

        #region メッセージ出力
        private void MessageToOwner(string action, string message, string status)
        {
            try
            {
                // A Message request is raised only when a handler is attached.
                if (Action != null)
                {
                    ActionEventArgs ea = new ActionEventArgs(
                        ActionEventArgs.Request.Message, action, message, status);
                    OnAction(ea);
                }
                // DoEvents lets the owner form repaint after the message; exceptions from handlers
                // are swallowed by the empty catch.
                System.Windows.Forms.Application.DoEvents();
            }
            catch
            {
            }
        }
        #endregion
    }
}
