/*
 * Shows a modal dialog over a caller's FarPoint spread that prints or previews its sheets, or
 * writes them to an Excel or XML file. Start stores the spread and titles, then calls Initialize
 * to fill in the printer name, default output path, sheet list, Excel preview checkbox and
 * rank-based Excel visibility, and only then opens the dialog. The shared PrintInfo field
 * PrintSettings collects margins, orientation, page range and printer from the page and printer
 * buttons. PrintSetting then adds the header, smart print rules and zoom, and hands each sheet a
 * clone. Before printing, previewing or creating a file, the user must pass CFUser and then the
 * Cs010c server check, and the handler stops if either fails.
 */
using System;
using System.Windows.Forms;
using GalviRen.Controls;
using GalviRen.Common;
using static GalviRen.Forms.Login;
using static GalviRen.Forms.App;
using System.Xml;
using System.Text;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;

namespace GalviRen
{
	/// <summary>
	/// FarPointを利用したスプレッドのデーターを印刷をおこないます。
	/// </summary>
	public class CFPrint : System.Windows.Forms.Form
	{
		#region	添字(Indexers)の宣言
		/// <summary>
		/// Supplied by Start and read by every print and export path; this form never creates it.
		/// </summary>
		private FarPoint.Win.Spread.FpSpread SpreadList;
		private System.Windows.Forms.RadioButton radioXML;
		private System.Windows.Forms.RadioButton radioPrint;
		private System.Windows.Forms.SaveFileDialog saveFileDialog;
		private System.Windows.Forms.Label labelPasswordx;
		private System.Windows.Forms.GroupBox groupParam;
		private System.Windows.Forms.RadioButton radioExcel;
		private System.Windows.Forms.RadioButton radioPDF;
		private System.Windows.Forms.RadioButton radioAccess;
		private System.Windows.Forms.PrintDialog printDialog;
		private GalviRen.Controls.UStatus uStatus;
		private GalviRen.Controls.UText inputExcelPassword;
		private System.Windows.Forms.Panel panelPrint;
		private System.Windows.Forms.PageSetupDialog pageSetupDialog;
        private GalviRen.Controls.UButton buttonPage;
        private GalviRen.Controls.UButton buttonPrinter;
        private GalviRen.Controls.UButton buttonPrint;
        private GalviRen.Controls.UButton buttonPreview;
        private GalviRen.Controls.UButton buttonCreate;
        private GalviRen.Controls.UButton buttonPath;
        private GalviRen.Controls.UButton buttonEnd;
        private Panel panelExcel;
        private Label labelPrintSheetx;
        private ComboBox comboBoxSheet;
        private ULabels labelExcelPath;
        private ULabels labelPrinter;
        private UCheckBox checkBoxPreview;
    
		/// <summary>
		/// 印刷タイトルの文字間に全角スペースを挿入するかを設定します。
		/// </summary>
		public bool EditTitle
		{
			// Write-only flag that SetTitle reads when it builds the header title; it defaults to
			// true.
			set{_editTitle	= value;}
		}

		private	Uc						_uc				= new Uc();
		private	bool					_editTitle		= true;
		/// <summary>
		/// The title as given, kept with its spaces. It is used for the header, the print job name
		/// and the default file name.
		/// </summary>
		private string					_printTitle		= "";
		private	string					_printCompanyName	= "";
		private	string					_printParam		= "";
		/// <summary>
		/// Number of copies chosen in the printer dialog. buttonPrint_Click calls PrintSheet this
		/// many times, and it stays 1 if the printer dialog is never opened.
		/// </summary>
		private	int						_printCopies	= 1;
		private	string					_formTitle		= "";
		#endregion

		/// <summary>
		/// Formatted as four digits plus "Print" or "Output" to name the permission passed to
		/// CFUser.Start; a value of 12 gives "0012Print".
		/// </summary>
		private FunctionID				_function		= FunctionID.None;
		/// <summary>
		/// Shared across handlers: buttonPage_Click and buttonPrinter_Click update it, and
		/// PrintSetting completes it and clones it for each sheet.
		/// </summary>
		private FarPoint.Win.Spread.PrintInfo PrintSettings = new FarPoint.Win.Spread.PrintInfo();
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// コンストラクタ。
		/// </summary>
		public CFPrint()
		{
			// 必要なデザイナ サポートに使用します。
			InitializeComponent();

			// 様々なツールチップのイベントを作成します。
			_uc.Setup(this,true);
		}
		/// <summary>
		/// 印刷フォームを表示します。
		/// </summary>
		/// <param name="title">印刷するタイトル。</param>
		/// <param name="param">抽出条件を文字列として必要最低限に記述。</param>
		/// <param name="spreadList">FarPointを利用して表示されたスプレッドシート</param>
		public void Start(System.Windows.Forms.Form ownerForm
			,FarPoint.Win.Spread.FpSpread spreadList
			,string formCaption
			,string title
			,string param
			,string companyName
			,string subTitle
			,FunctionID function)
		{
			try
			{
				SpreadList			= spreadList;
				_formTitle			= title.Replace("　",null).Replace(" ",null);
				_function			= function;
				this.Text			= "印刷 - " + _formTitle;
				_printTitle			= title;
				_printParam			= param;
				_printCompanyName	= companyName;
                // Must run after the fields above are set, because Initialize reads SpreadList and
                // _printTitle. ShowDialog then blocks until the form closes.
                this.Initialize();
				ShowDialog(ownerForm);
			}
			catch(Exception fatal)
			{
				Bf.Errorlog(fatal);
			}
		}
		/// <summary>
		/// フォーム初期化。
		/// </summary>
		public void Initialize()
		{
			try
			{
				_uc.Initialize(this);
				// Printerインスタンスの生成
				System.Drawing.Printing.PrintDocument pd = new System.Drawing.Printing.PrintDocument();
				// プリンター名を表示
				labelPrinter.Text		= pd.PrinterSettings.PrinterName;
				// Default output path is the Personal folder plus the title with all spaces
				// removed plus ".xls", so "売上 一覧" gives "...\売上一覧.xls".
				labelExcelPath.Text		= Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\" + _printTitle.Trim().Replace(" ","").Replace("　","") + ".xls";
                PrintSettings.Margin = new FarPoint.Win.Spread.PrintMargin();
				PrintSettings.Orientation = FarPoint.Win.Spread.PrintOrientation.Landscape;
				//スプレッドのシート数。
                if (SpreadList.Sheets.Count == 1)
                {
                    // With a single sheet the selector is hidden, and the print and preview
                    // handlers treat a hidden combo as "all sheets" or sheet 0.
                    labelPrintSheetx.Visible = false;
                    comboBoxSheet.Visible = false;
                }
                else
                {
                    // Index 0 means all sheets and index i+1 maps to sheet i, which is why the
                    // handlers subtract one from SelectedIndex.
                    comboBoxSheet.Items.Add("すべて対象");
                    for (int i = 0; i < SpreadList.Sheets.Count; i++)
                    {
                        comboBoxSheet.Items.Add(SpreadList.Sheets[i].SheetName.Trim());
                    }
                    comboBoxSheet.SelectedIndex = 0;
                }
                //Excelプレビュー
                string excelPathetc = Bf.GetDefaultExePath(".xls");
                // The open-after-create checkbox is offered only when GetDefaultExePath finds a
                // program for ".xls". Its last state is read back from the option ini, where
                // buttonCreate_Click stores it.
                if (excelPathetc != null && excelPathetc != "")
                {
                    checkBoxPreview.Visible = true;
                    //Excelプレビューにチェックが入っていたら自動チェック
                    if (1 == Bf.GetSetting(this.Name , "ExcelPreview" , 0 , Bf.Optionini))
                    {
                        checkBoxPreview.Checked = true;
                    }
                    else
                    {
                        checkBoxPreview.Checked = false;
                    }

                }
                else
                {
                    checkBoxPreview.Visible = false;
                    checkBoxPreview.Checked = false;
                }

                //管理者以上でエクセルのラジオボタンを表示する様に変更
                if (GalviRen.Forms.Login.User.F.Rank == 1 || GalviRen.Forms.Login.User.F.Special == 1)
                {
                    radioExcel.Visible = true; panelExcel.Visible = true;
                }
                else
                {
                    radioExcel.Visible = false; panelExcel.Visible = false;
                }

                radioPrint.Checked = true;
                // Puts the panels in the same state that OutputSelect sets for printer output.
                _uc.DisplayOnlys(panelExcel, true);
				// A fresh PageSettings lets PrintSetting read paper size and margins even if page
				// setup was never opened.
				pageSetupDialog.PageSettings = new System.Drawing.Printing.PageSettings();
			}
			catch(Exception fatal)
			{
				Bf.Errorlog(fatal);
			}
		}

		/// <summary>
		/// スプレッドの印刷を処理します。
		/// </summary>
		private FarPoint.Win.Spread.PrintInfo PrintSetting(bool preview , int sheetNo)
		{
			try
			{
				FarPoint.Win.Spread.SmartPrintRulesCollection ruleCollection;
				ruleCollection = new FarPoint.Win.Spread.SmartPrintRulesCollection();
				// These rules take effect because UseSmartPrint is set to true further down.
				ruleCollection.Add(new FarPoint.Win.Spread.BestFitColumnRule(FarPoint.Win.Spread.ResetOption.All));
				ruleCollection.Add(new FarPoint.Win.Spread.LandscapeRule(FarPoint.Win.Spread.ResetOption.All));
				ruleCollection.Add(new FarPoint.Win.Spread.ScaleRule(FarPoint.Win.Spread.ResetOption.All, 1, 0.4f, 0.1f));
				// Title spaced by SetTitle and padded to 60 characters.
				string title		= SetTitle(_printTitle,60);

				string cmdset		= "";
				char chr		= '"';
				// fs is a header fragment: a FarPoint new line (/n) followed by font (/fn) and
				// size (/fz) codes for 7 point. It serves as the line separator, so each following
				// line keeps the small font.
				string fs		= "/n/fn" + chr + "ＭＳ ゴシック" + chr + "/fz" + chr + "7" + chr;
				cmdset			= cmdset + "/fn" + chr + "ＭＳ ゴシック" + chr;
				cmdset			= cmdset + "/fz" + chr + "11" + chr;
				// Title printed at 11 point with underline (/fu1) and bold (/fb1) switched on,
				// then switched off again.
				cmdset			= cmdset + "    /fu1/fb1" + title + "/fu0/fb0";
				cmdset			= cmdset + "/fn" + chr + "ＭＳ ゴシック" + chr;
				cmdset			= cmdset + "/fz" + chr + "7" + chr;
				System.Text.Encoding		srcEnc	= System.Text.Encoding.GetEncoding("Shift_JIS");
				int			size	= srcEnc.GetByteCount(title);
                int length = 100;
                // Padding between the title and the date is 100 spaces, or 120 when the title has
                // fewer than 10 characters; an 8-character title gets 120.
                if (_printTitle.Length < 10)
                {
                    length = 120;
                }
                cmdset = cmdset + this.AddSpace("", length);
                // /p and /pc are FarPoint codes for the page number and the page count.
                cmdset = cmdset + Bf.SetDate(20) + " " + Bf.SetTime(20) + " PAGE: /p // /pc 頁";
                cmdset = cmdset + fs + "  " + fs;
                // Each newline in _printParam becomes fs, so every condition line starts on a new
                // header line at 7 point.
                cmdset = cmdset + _printParam.Replace("\n",fs) + fs + "  " + fs;
				PrintSettings.UseSmartPrint				= true;
				PrintSettings.SmartPrintRules			= ruleCollection;
				PrintSettings.Orientation				= FarPoint.Win.Spread.PrintOrientation.Landscape;
				PrintSettings.Header					= cmdset;
				PrintSettings.JobName					= _printTitle;
				// buttonPrint_Click switches this off on each sheet's copy afterwards, so only the
				// preview path keeps the dialog.
				PrintSettings.ShowPrintDialog			= true;
				PrintSettings.ShowShadows				= false;
				PrintSettings.ShowColor					= false;
				PrintSettings.Preview					= preview;
				PrintSettings.ShowRowHeaders			= SpreadList.Sheets[sheetNo].RowHeader.Visible;
				PrintSettings.BestFitCols				= false;
				PrintSettings.BestFitRows				= false;
				PrintSettings.RepeatColStart			= 1;
				// Columns 1 through ColumnCount are set to repeat on every page.
				PrintSettings.RepeatColEnd				= SpreadList.Sheets[sheetNo].ColumnCount;
				PrintSettings.UseMax					= false;
				//スプレッドに列ヘッダが表示されていなかったら
				if (!SpreadList.Sheets[sheetNo].ColumnHeader.Visible)
				{
					PrintSettings.ShowColumnHeaders = false;
				}
				//アクティブシートの列の列幅を計算してデフォルトのままで印刷スケールを設定する
				Single cellWidth = 0;					//セル幅計算用
				Single printScale = 0;					//印刷スケール算出用
				// Sums the sheet's column widths so the zoom can be compared with the printable
				// width; a sheet with no columns sums to 0 and gets zoom 1.
				for(int i = 0; i < SpreadList.Sheets[sheetNo].ColumnCount; i++)
				{
					cellWidth = cellWidth + SpreadList.Sheets[sheetNo].Columns[i].Width;
				}
				if (PrintSettings.Orientation == FarPoint.Win.Spread.PrintOrientation.Landscape)
				{
					// In landscape the paper height, the long edge, is the available width, less
					// the right margin. For example, height 1169 and margin 100 give 1069; column
					// widths totalling 1500 then give a zoom of 1069/1500, about 0.71.
					printScale = pageSetupDialog.PageSettings.PaperSize.Height - pageSetupDialog.PageSettings.Margins.Right;
					if (cellWidth > printScale)
					{
						PrintSettings.ZoomFactor = printScale / cellWidth;
					}
					else
					{
						PrintSettings.ZoomFactor = 1;
					}
				}
				else
				{
					printScale = pageSetupDialog.PageSettings.PaperSize.Width - pageSetupDialog.PageSettings.Margins.Right;
					if (cellWidth > printScale)
					{
						PrintSettings.ZoomFactor = printScale / cellWidth;
					}
					else
					{
						PrintSettings.ZoomFactor = 1;
					}
				}
				// A preview dialog is prepared on every call, even when printing. Its caption is
				// the form title, and its closing goes to Preview_FormClosed so its position can
				// be saved.
				System.Windows.Forms.PrintPreviewDialog ppd		= new System.Windows.Forms.PrintPreviewDialog();
				Form form								= ppd.FindForm();		//印刷プレビュー画面フォームへのハンドル取得
				form.Text								= this._formTitle;		//印刷プレビューのタイトルを設定
				form.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Preview_FormClosed);
				Bf.LoadFormLocation(form);
				SpreadList.SetPrintPreview(ppd);		//ppdオブジェクトへ送る
				Application.DoEvents();
				if (preview)
				{
					//画面へアナウンス表示
					this.uStatus.SetText("プレビューを表示しました。.....",GalviRen.Controls.UStatus.Status.None);
				}
				// Returns a clone so each sheet gets its own copy, and per-sheet changes do not
				// reach the shared PrintSettings.
				return (FarPoint.Win.Spread.PrintInfo)PrintSettings.Clone();
			}	
			catch(Exception fatal)
			{
				throw fatal;
			}
		}
		private string SetTitle(string source, int length)
		{
			try
			{
				string st = source.Trim();
				string dt = "";
				if(_editTitle)
				{
					for (int i = 0; i <  st.Length; i++)
					{
						dt += st.Substring(i,1);
						if (i + 1 != st.Length)
						{
							dt += "　";
						}
					}
				}
				else
				{
					dt = st;
				}
				// Pads with full-width spaces up to length. A longer string is neither padded nor
				// cut.
				for (int i = dt.Length; i <  length; i++)
				{
					dt += "　";
				}
				return dt;
			}
			catch(Exception fatal)
			{
				throw fatal;
			}
		}
		private string AddSpace(string source, int length)
		{
			try
			{
				string dt = source;
				// Pads with half-width spaces; with "" and 100 it returns 100 spaces.
				for (int i = source.Length; i <  length; i++)
				{
					dt += " ";
				}
				return dt;
			}
			catch(Exception fatal)
			{
				throw fatal;
			}
		}
		private void buttonEnd_Click(object sender, System.EventArgs e)
		{
			try
			{
				Close();
			}
			catch(Exception fatal)
			{
				Bf.Errorlog(fatal);
			}
		}
		
		private void buttonPrint_Click(object sender, System.EventArgs e)
		{
			try
			{
				CFUser frm							= new CFUser();
				// Asks for a user with this function's print permission; cancelling ends the
				// handler.
				if(frm.Start((Convert.ToInt32(_function)).ToString("0000") + "Print") != DialogResult.OK)return;
				UStatusBar.SetText(this.FindForm(), "担当者のチェックをサーバーへ要求しています。.....", GalviRen.Controls.UStatus.Status.Online);
				Cs010c					cs					= new Cs010c();
				// The server check on the entered user and password must pass before anything is
				// printed.
				if(!cs.Cs010Client(this.FindForm(),frm.User , frm.Password))return;
				// Lets the status text and the closed dialogs repaint before the long print call
				// blocks the UI thread.
				for (int i = 0; i < 10; i++)
				{
					Application.DoEvents();Application.DoEvents();
				}
				_uc.FormEnabled(this, false);
				uStatus.SetBaseText("印刷しています。.....",GalviRen.Controls.UStatus.Status.Execute);
				for (int i = 0; i < 10; i++)
				{
					Application.DoEvents();Application.DoEvents();
				}
				// Every sheet gets its own settings even when only one sheet is printed.
				for (int i = 0; i < SpreadList.Sheets.Count; i++)
				{
					SpreadList.Sheets[i].PrintInfo						= PrintSetting(false , i);
					SpreadList.Sheets[i].PrintInfo.ShowPrintDialog		= false;
				}
                // A hidden combo or index 0 prints all sheets through PrintSheet(-1); any other
                // index prints sheet SelectedIndex - 1. Each case repeats _printCopies times.
                if (comboBoxSheet.Visible == false)
                {
                    for (int i = 0; i < _printCopies; i++)
                    {
                        SpreadList.PrintSheet(-1);
                        Application.DoEvents();
                        Application.DoEvents();
                    }
                }
                else
                {
                    if (comboBoxSheet.SelectedIndex == 0)
                    {
                        for (int i = 0; i < _printCopies; i++)
                        {
                            SpreadList.PrintSheet(-1);
                            Application.DoEvents();
                            Application.DoEvents();
                        }
                    }
                    else
                    {
                        int no = comboBoxSheet.SelectedIndex - 1;
                        for (int i = 0; i < _printCopies; i++)
                        {
                            SpreadList.PrintSheet(no);
                            Application.DoEvents();
                            Application.DoEvents();
                        }
                    }
                }
				//印刷画面を表示した時に印刷が終わるとForm_Enterイベントが発動してしまう対策。
				Close();
				for (int i = 0; i < 10; i++)
				{
					Application.DoEvents();Application.DoEvents();
				}
			}
			catch(Exception fatal)
			{
				UForm.MessageError(this,fatal);
				// Restores the printer-output panel state after an error.
				_uc.DisplayOnlys(panelPrint, false);
				_uc.DisplayOnlys(panelExcel, true);
			}
		}

		private void buttonPreview_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Preview needs one sheet, so "all sheets" is rejected before any permission
				// prompt.
				if (comboBoxSheet.Visible == true)
                {
                    if (comboBoxSheet.SelectedIndex == 0)
                    {
                        UForm.MessageError(this, "プレビューの場合はシートを「すべて対象」以外を指定して下さい。");
                        return;
                    }
                }
				CFUser frm							= new CFUser();
				if(frm.Start((Convert.ToInt32(_function)).ToString("0000") + "Print") != DialogResult.OK)return;
				Application.DoEvents();Application.DoEvents();
				UStatusBar.SetText(this.FindForm(), "担当者のチェックをサーバーへ要求しています。.....", GalviRen.Controls.UStatus.Status.Online);
				Cs010c					cs					= new Cs010c();
				if(!cs.Cs010Client(this.FindForm(),frm.User , frm.Password))return;
				_uc.FormEnabled(this, false);
				uStatus.SetText("プレビュー処理中.....",GalviRen.Controls.UStatus.Status.Execute);

                // A hidden combo means there is only one sheet, so index 0 is used.
                int no = 0;
                if (comboBoxSheet.Visible == true)
                {
                    no = comboBoxSheet.SelectedIndex - 1;
                }
				// Only the previewed sheet's PrintInfo is rebuilt, with preview on; PrintSheet
				// then shows the preview.
				SpreadList.Sheets[no].PrintInfo		= PrintSetting(true , no);
				SpreadList.PrintSheet(no);
			}
			catch(Exception fatal)
			{
				UForm.MessageError(this,fatal);
			}
			finally
			{
				// Runs on every exit from the try, including the early returns, so the form is
				// re-enabled and the panels reset.
				uStatus.Reset();
				_uc.FormEnabled(this, true);
				_uc.DisplayOnlys(panelPrint, false);
				_uc.DisplayOnlys(panelExcel, true);
			}
		}

		private void buttonPage_Click(object sender, System.EventArgs e)
		{
			try
			{
				System.Drawing.Printing.PrintDocument pd = new System.Drawing.Printing.PrintDocument();
				pageSetupDialog.Document = pd;
				// The dialog opens in landscape each time. Its paper size and margins are what
				// PrintSetting later reads to compute the zoom.
				pageSetupDialog.PageSettings.Landscape = true;
				pageSetupDialog.ShowDialog(this);
				// Margins in PrintSettings are replaced by a new PrintMargin, and only the
				// orientation is copied from the dialog.
				FarPoint.Win.Spread.PrintMargin margin	= new FarPoint.Win.Spread.PrintMargin();
				PrintSettings.Margin	= margin;
				if (pageSetupDialog.PageSettings.Landscape)
				{
					PrintSettings.Orientation = FarPoint.Win.Spread.PrintOrientation.Landscape;
				}
				else
				{
					PrintSettings.Orientation = FarPoint.Win.Spread.PrintOrientation.Portrait;
				}
			}
			catch(Exception fatal)
			{
				UForm.MessageError(this,fatal);
			}
		}
		
		private void buttonPrinter_Click(object sender, System.EventArgs e)
		{
			try
			{
				System.Drawing.Printing.PrintDocument pd = new System.Drawing.Printing.PrintDocument();
				printDialog.Document = pd;
				printDialog.AllowSomePages = true;
				if (printDialog.ShowDialog(this) == DialogResult.Cancel)
				{
					return;
				}
				//印刷ページ設定
				if (printDialog.PrinterSettings.PrintRange != System.Drawing.Printing.PrintRange.AllPages) 
				{
					PrintSettings.PageStart = printDialog.PrinterSettings.FromPage;
					PrintSettings.PageEnd = printDialog.PrinterSettings.ToPage;
				}
				//プリンタの設定を変更
				PrintSettings.Printer		= printDialog.PrinterSettings.PrinterName;
				labelPrinter.Text			= PrintSettings.Printer;
				// The copy count is kept for buttonPrint_Click's loop.
				_printCopies				= printDialog.PrinterSettings.Copies;
			}
			catch(Exception fatal)
			{
				UForm.MessageError(this,fatal);
			}
		}

		/// <summary>
		/// Wired to the CheckedChanged of four radio buttons. It fires for both the radio being
		/// unchecked and the one being checked, so each branch tests Checked.
		/// </summary>
		private void OutputSelect(object sender, System.EventArgs e)
		{
			try
			{
				if (radioPrint.Checked)
				{
					_uc.DisplayOnlys(panelPrint, false);
					_uc.DisplayOnlys(panelExcel, true);
				}
				if (radioExcel.Checked)
				{
					_uc.DisplayOnlys(panelPrint, true);
					_uc.DisplayOnlys(panelExcel, false);
					inputExcelPassword.Visible	= true;
					// Resets the path to the default name with ".xls"; the XML branch uses ".xml"
					// and hides the password box.
					labelExcelPath.Text			= Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\" + _printTitle.Trim().Replace(" ","").Replace("　","") + ".xls";
				}
				if (radioXML.Checked)
				{
					_uc.DisplayOnlys(panelPrint, true);
					_uc.DisplayOnlys(panelExcel, false);
					inputExcelPassword.Visible	= false;
					labelExcelPath.Text			= Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\" + _printTitle.Trim().Replace(" ","").Replace("　","") + ".xml";
				}
			}
			catch(Exception fatal)
			{
				UForm.MessageError(this,fatal);
			}
		}

		private void buttonPath_Click(object sender, System.EventArgs e)
		{
			try
			{
				this.saveFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
				this.saveFileDialog.FileName		  = _printTitle;
				this.saveFileDialog.AddExtension	  = true;
				this.saveFileDialog.CheckFileExists  = false;
				this.saveFileDialog.CheckPathExists  = true;
				// The filter follows the chosen output type.
				if (radioExcel.Checked)
				{
					this.saveFileDialog.Filter		  = "Microsoft Office Excel ファイル (*.xls)|*.xls|すべてのファイル(*.*)|*.*";
				}
				if (radioXML.Checked)
				{
					this.saveFileDialog.Filter		  = "XMLファイル (*.xml)|*.xml|すべてのファイル(*.*)|*.*";
				}
				this.saveFileDialog.FilterIndex	  = 1;
				this.saveFileDialog.Title			  = _formTitle + " - 保存先の指定";
				DialogResult resultPath;
				resultPath = saveFileDialog.ShowDialog();
				if (resultPath == DialogResult.OK)
				{
					Application.DoEvents();
					// The chosen name becomes the path that buttonCreate_Click writes to.
					labelExcelPath.Text = saveFileDialog.FileName;
				}
			}
			catch(Exception fatal)
			{
				UForm.MessageError(this,fatal);
			}
		}
		
		private void buttonCreate_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Only Excel output asks for confirmation, with a different question when no
				// password is set.
				if (radioExcel.Checked)
				{
					if (inputExcelPassword.Text == "")
					{
						if(!UForm.MessageYesNo(this , "パスワードを設定していません。Excelファイルの作成を行いますか？"))return;
					}
					else
					{
						if(!UForm.MessageYesNo(this , "Excelファイルの作成を開始します。よろしいですか？"))return;
					}
				}
				CFUser frm							= new CFUser();
				// File output checks the "Output" permission rather than "Print".
				if(frm.Start((Convert.ToInt32(_function)).ToString("0000") + "Output") != DialogResult.OK)return;
				Application.DoEvents();Application.DoEvents();
				UStatusBar.SetText(this.FindForm(), "担当者のチェックをサーバーへ要求しています。.....", GalviRen.Controls.UStatus.Status.Online);
				Cs010c					cs					= new Cs010c();
				if(!cs.Cs010Client(this.FindForm(),frm.User , frm.Password))return;
				uStatus.FormLock();
				bool					blnResult;
				blnResult			= true;
				if (radioExcel.Checked)
				{
					CSExcel				csExcel	= new CSExcel();
					// CSExcel reports progress through EventAction, which shows it in the status
					// bar.
					csExcel.Action				+= new CSExcel.ActionEventHandler(this.EventAction);
					csExcel.Initialize();
					blnResult					= csExcel.SpreadToExcel(this,SpreadList,"",9,labelExcelPath.Text , inputExcelPassword.Text);
					csExcel.Terminate();
					if (blnResult)
					{
						UForm.MessageInformation(this,"Excelファイルの作成は正常に行われました。\r\n( " + labelExcelPath.Text + " )");
					}
					else
					{
						UForm.MessageInformation(this , "Excelファイルの作成でエラーが発生しました。\r\n( " + labelExcelPath.Text + " )");
					}
                    //出力したファイルを開いて表示を行う
                    if (checkBoxPreview.Checked)
                    {
                        // Opens the created file with the program associated with its extension.
                        Process process = System.Diagnostics.Process.Start(labelExcelPath.Text);
                    }
                    // Saves the checkbox state to the option ini, where Initialize reads it next
                    // time.
                    if (checkBoxPreview.Checked)
                    {
                        Bf.PutSetting(this.Name , "ExcelPreview" , 1, Bf.Optionini);
                    }
                    else
                    {
                        Bf.PutSetting(this.Name , "ExcelPreview" , 0, Bf.Optionini);
                    }
				}
				if (radioXML.Checked)
				{
					// Writes the XML to the path shown in labelExcelPath.
					this.CreateXML(labelExcelPath.Text);	//XML出力
					if (radioXML.Checked)
					{
						UForm.MessageInformation(this,"XMLファイルの作成は正常に行われました。\r\n( " + labelExcelPath.Text + " )");
					}
				}
				GC.Collect();
				Close();
			}
			catch(Exception fatal)
			{
				UForm.MessageError(this,fatal);
			}
		}
		private bool CreateXML(string filePath)
		{
			try
			{
				// Writes UTF-8 with four-space indentation.
				XmlTextWriter xtr				= new XmlTextWriter(filePath,System.Text.Encoding.UTF8);
				xtr.Formatting					= Formatting.Indented;
				xtr.IndentChar					= ' ';
				xtr.Indentation					= 4;
				xtr.WriteStartDocument();
				xtr.WriteStartElement(_formTitle);
				
				// Only sheet 0 is exported. Each row becomes a 明細 element holding 通番 and Column1
				// to ColumnN.
				for(int i = 0; i < SpreadList.Sheets[0].RowCount; i++)
				{
					xtr.WriteStartElement("明細");
					xtr.WriteStartElement("通番");
					// Row 5 is written as "00000005".
					xtr.WriteString(i.ToString("00000000"));
					xtr.WriteEndElement();
					for(int j = 0; j < SpreadList.Sheets[0].ColumnCount; j++)
					{
						xtr.WriteStartElement("Column" + Convert.ToString(j + 1));
						// GetText gives the displayed text of the cell.
						xtr.WriteString(SpreadList.Sheets[0].GetText(i , j));
						xtr.WriteEndElement();
					}
					xtr.WriteEndElement();
					uStatus.SetText("XMLデータを作成中....." + i + "件");
					Application.DoEvents();
				}
				xtr.WriteEndElement();
				xtr.WriteWhitespace("\r\n");
				xtr.WriteEndDocument();
				xtr.Close();
				return true;
			}
			catch(Exception fatal)
			{
				// Returns whatever MessageError returns after showing the error.
				return UForm.MessageError(this,fatal);
			}
		}

		//エクセル出力用コールバック
		private void EventAction(object sender, ActionEventArgs e)
		{
			try
			{
				uStatus.SetText(e.Message);
			}
			catch(Exception fatal)
			{
				UForm.MessageError(this,fatal);
			}
		}

		private void CFPrint_Load(object sender, System.EventArgs e)
		{
			try
			{

                // Restores the saved position of this form.
                Bf.LoadFormLocation(this, true);

			}
			catch(Exception fatal)
			{
				Bf.Errorlog(fatal);
			}
		}

		private void CFPrint_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
		{
			try
			{
			}
			catch(Exception fatal)
			{
				Bf.Errorlog(fatal);
			}
		}

		//FarPointの印刷プレビュー用フォームクローズ
		private void Preview_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
		{
			try
			{
				// Saves the preview window's position, which LoadFormLocation restores when the
				// next preview is prepared.
				Bf.SaveFormLocation((Form) sender);
			}
			catch(Exception fatal)
			{
				Bf.Errorlog(fatal);
			}
		}

		/// <summary>
		/// リソースをクリーンアップします
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{				
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows フォーム デザイナで生成されたコード 
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで修正しないでください。
		/// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
		private void InitializeComponent()
		{
            this.groupParam = new System.Windows.Forms.GroupBox();
            this.radioXML = new System.Windows.Forms.RadioButton();
            this.radioPrint = new System.Windows.Forms.RadioButton();
            this.buttonEnd = new GalviRen.Controls.UButton();
            this.panelExcel = new System.Windows.Forms.Panel();
            this.checkBoxPreview = new GalviRen.Controls.UCheckBox();
            this.labelPasswordx = new System.Windows.Forms.Label();
            this.buttonPath = new GalviRen.Controls.UButton();
            this.labelExcelPath = new GalviRen.Controls.ULabels();
            this.inputExcelPassword = new GalviRen.Controls.UText();
            this.buttonCreate = new GalviRen.Controls.UButton();
            this.panelPrint = new System.Windows.Forms.Panel();
            this.labelPrinter = new GalviRen.Controls.ULabels();
            this.labelPrintSheetx = new System.Windows.Forms.Label();
            this.comboBoxSheet = new System.Windows.Forms.ComboBox();
            this.buttonPreview = new GalviRen.Controls.UButton();
            this.buttonPrint = new GalviRen.Controls.UButton();
            this.buttonPage = new GalviRen.Controls.UButton();
            this.buttonPrinter = new GalviRen.Controls.UButton();
            this.radioAccess = new System.Windows.Forms.RadioButton();
            this.radioPDF = new System.Windows.Forms.RadioButton();
            this.radioExcel = new System.Windows.Forms.RadioButton();
            this.printDialog = new System.Windows.Forms.PrintDialog();
            this.pageSetupDialog = new System.Windows.Forms.PageSetupDialog();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.uStatus = new GalviRen.Controls.UStatus();
            this.groupParam.SuspendLayout();
            this.panelExcel.SuspendLayout();
            this.panelPrint.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupParam
            // 
            this.groupParam.Controls.Add(this.radioXML);
            this.groupParam.Controls.Add(this.radioPrint);
            this.groupParam.Controls.Add(this.buttonEnd);
            this.groupParam.Controls.Add(this.panelExcel);
            this.groupParam.Controls.Add(this.panelPrint);
            this.groupParam.Controls.Add(this.radioAccess);
            this.groupParam.Controls.Add(this.radioPDF);
            this.groupParam.Controls.Add(this.radioExcel);
            this.groupParam.Location = new System.Drawing.Point(3, -1);
            this.groupParam.Name = "groupParam";
            this.groupParam.Size = new System.Drawing.Size(605, 381);
            this.groupParam.TabIndex = 0000;
            this.groupParam.TabStop = false;
            // 
            // radioXML
            // 
            this.radioXML.Location = new System.Drawing.Point(132, 236);
            this.radioXML.Name = "radioXML";
            this.radioXML.Size = new System.Drawing.Size(116, 16);
            this.radioXML.TabIndex = 0002;
            this.radioXML.Text = "XMLファイルを作成";
            this.radioXML.Visible = false;
            this.radioXML.CheckedChanged += new System.EventHandler(this.OutputSelect);
            // 
            // radioPrint
            // 
            this.radioPrint.Checked = true;
            this.radioPrint.Location = new System.Drawing.Point(8, 36);
            this.radioPrint.Name = "radioPrint";
            this.radioPrint.Size = new System.Drawing.Size(184, 16);
            this.radioPrint.TabIndex = 0000;
            this.radioPrint.TabStop = true;
            this.radioPrint.Text = "プリンタへ出力";
            this.radioPrint.CheckedChanged += new System.EventHandler(this.OutputSelect);
            // 
            // buttonEnd
            // 
            this.buttonEnd.ButtonColor = GalviRen.Controls.UButton.ButtonType.Pink;
            this.buttonEnd.ButtonStyle = GalviRen.Controls.UButton.ButtonStyles.Gradation;
            this.buttonEnd.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonEnd.ForeColor = System.Drawing.Color.White;
            this.buttonEnd.Gaidance = "このフォームを閉じます。";
            this.buttonEnd.Location = new System.Drawing.Point(496, 12);
            this.buttonEnd.Name = "buttonEnd";
            this.buttonEnd.Size = new System.Drawing.Size(100, 36);
            this.buttonEnd.TabIndex = 0005;
            this.buttonEnd.Text = "終了(&E)";
            this.buttonEnd.Click += new System.EventHandler(this.buttonEnd_Click);
            // 
            // panelExcel
            // 
            this.panelExcel.Controls.Add(this.checkBoxPreview);
            this.panelExcel.Controls.Add(this.labelPasswordx);
            this.panelExcel.Controls.Add(this.buttonPath);
            this.panelExcel.Controls.Add(this.labelExcelPath);
            this.panelExcel.Controls.Add(this.inputExcelPassword);
            this.panelExcel.Controls.Add(this.buttonCreate);
            this.panelExcel.Location = new System.Drawing.Point(16, 255);
            this.panelExcel.Name = "panelExcel";
            this.panelExcel.Size = new System.Drawing.Size(584, 121);
            this.panelExcel.TabIndex = 7;
            this.panelExcel.Visible = false;
            // 
            // checkBoxPreview
            // 
            this.checkBoxPreview.AutoEllipsis = true;
            this.checkBoxPreview.Location = new System.Drawing.Point(8, 100);
            this.checkBoxPreview.Name = "checkBoxPreview";
            this.checkBoxPreview.Size = new System.Drawing.Size(208, 16);
            this.checkBoxPreview.TabIndex = 0005;
            this.checkBoxPreview.Text = "作成後にExcelを開いて表示する。";
            this.checkBoxPreview.UseVisualStyleBackColor = true;
            // 
            // labelPasswordx
            // 
            this.labelPasswordx.Location = new System.Drawing.Point(128, 76);
            this.labelPasswordx.Name = "labelPasswordx";
            this.labelPasswordx.Size = new System.Drawing.Size(324, 18);
            this.labelPasswordx.TabIndex = 0004;
            this.labelPasswordx.Tag = "*";
            this.labelPasswordx.Text = "( パスワードは半角英数字で32文字まで設定できます。 )";
            this.labelPasswordx.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // buttonPath
            // 
            this.buttonPath.ButtonColor = GalviRen.Controls.UButton.ButtonType.Silver;
            this.buttonPath.ButtonStyle = GalviRen.Controls.UButton.ButtonStyles.Gradation;
            this.buttonPath.ForeColor = System.Drawing.Color.White;
            this.buttonPath.Gaidance = "格納先フォルダの変更を行います。";
            this.buttonPath.Location = new System.Drawing.Point(88, 8);
            this.buttonPath.Name = "buttonPath";
            this.buttonPath.Size = new System.Drawing.Size(36, 36);
            this.buttonPath.TabIndex = 0001;
            this.buttonPath.Text = "...";
            this.buttonPath.UseVisualStyleBackColor = true;
            this.buttonPath.Click += new System.EventHandler(this.buttonPath_Click);
            // 
            // labelExcelPath
            // 
            this.labelExcelPath.Caption = "保存先ファイル";
            this.labelExcelPath.CaptionWidth = 120;
            this.labelExcelPath.Location = new System.Drawing.Point(8, 12);
            this.labelExcelPath.Name = "labelExcelPath";
            this.labelExcelPath.Size = new System.Drawing.Size(460, 24);
            this.labelExcelPath.TabIndex = 0002;
            this.labelExcelPath.TabStop = false;
            // 
            // inputExcelPassword
            // 
            this.inputExcelPassword.AliasName = "パスワード";
            this.inputExcelPassword.Caption = "パスワード";
            this.inputExcelPassword.CaptionWidth = 120;
            this.inputExcelPassword.DisplayOnly = true;
            this.inputExcelPassword.Gaidance = "作成するファイルにパスワードを設定します。";
            this.inputExcelPassword.InputType = GalviRen.Controls.UText.Type.Password;
            this.inputExcelPassword.Location = new System.Drawing.Point(8, 48);
            this.inputExcelPassword.Name = "inputExcelPassword";
            this.inputExcelPassword.Size = new System.Drawing.Size(316, 24);
            this.inputExcelPassword.TabIndex = 0003;
            this.inputExcelPassword.TabStop = false;
            this.inputExcelPassword.TextLength = 32;
            // 
            // buttonCreate
            // 
            this.buttonCreate.ButtonColor = GalviRen.Controls.UButton.ButtonType.Orange;
            this.buttonCreate.ButtonStyle = GalviRen.Controls.UButton.ButtonStyles.Gradation;
            this.buttonCreate.ForeColor = System.Drawing.Color.White;
            this.buttonCreate.Gaidance = "ファイルの作成を開始します。";
            this.buttonCreate.Location = new System.Drawing.Point(480, 8);
            this.buttonCreate.Name = "buttonCreate";
            this.buttonCreate.Size = new System.Drawing.Size(100, 36);
            this.buttonCreate.TabIndex = 0000;
            this.buttonCreate.Text = "作成(&U)";
            this.buttonCreate.Click += new System.EventHandler(this.buttonCreate_Click);
            // 
            // panelPrint
            // 
            this.panelPrint.Controls.Add(this.labelPrinter);
            this.panelPrint.Controls.Add(this.labelPrintSheetx);
            this.panelPrint.Controls.Add(this.comboBoxSheet);
            this.panelPrint.Controls.Add(this.buttonPreview);
            this.panelPrint.Controls.Add(this.buttonPrint);
            this.panelPrint.Controls.Add(this.buttonPage);
            this.panelPrint.Controls.Add(this.buttonPrinter);
            this.panelPrint.Location = new System.Drawing.Point(16, 56);
            this.panelPrint.Name = "panelPrint";
            this.panelPrint.Size = new System.Drawing.Size(584, 168);
            this.panelPrint.TabIndex = 6;
            // 
            // labelPrinter
            // 
            this.labelPrinter.Caption = "既定のプリンタ";
            this.labelPrinter.CaptionWidth = 120;
            this.labelPrinter.Location = new System.Drawing.Point(8, 12);
            this.labelPrinter.Name = "labelPrinter";
            this.labelPrinter.Size = new System.Drawing.Size(408, 24);
            this.labelPrinter.TabIndex = 0000;
            this.labelPrinter.TabStop = false;
            // 
            // labelPrintSheetx
            // 
            this.labelPrintSheetx.Location = new System.Drawing.Point(9, 53);
            this.labelPrintSheetx.Name = "labelPrintSheetx";
            this.labelPrintSheetx.Size = new System.Drawing.Size(84, 16);
            this.labelPrintSheetx.TabIndex = 0001;
            this.labelPrintSheetx.Tag = "*";
            this.labelPrintSheetx.Text = "印刷するシート";
            // 
            // comboBoxSheet
            // 
            this.comboBoxSheet.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSheet.Location = new System.Drawing.Point(128, 52);
            this.comboBoxSheet.Name = "comboBoxSheet";
            this.comboBoxSheet.Size = new System.Drawing.Size(288, 20);
            this.comboBoxSheet.TabIndex = 0002;
            // 
            // buttonPreview
            // 
            this.buttonPreview.ButtonColor = GalviRen.Controls.UButton.ButtonType.RoyalBlue;
            this.buttonPreview.ButtonStyle = GalviRen.Controls.UButton.ButtonStyles.Gradation;
            this.buttonPreview.ForeColor = System.Drawing.Color.White;
            this.buttonPreview.Gaidance = "画面に印刷イメージを表示します。";
            this.buttonPreview.Location = new System.Drawing.Point(480, 44);
            this.buttonPreview.Name = "buttonPreview";
            this.buttonPreview.Size = new System.Drawing.Size(100, 36);
            this.buttonPreview.TabIndex = 0004;
            this.buttonPreview.Text = "プレビュー(&V)";
            this.buttonPreview.Click += new System.EventHandler(this.buttonPreview_Click);
            // 
            // buttonPrint
            // 
            this.buttonPrint.ButtonColor = GalviRen.Controls.UButton.ButtonType.RoyalBlue;
            this.buttonPrint.ButtonStyle = GalviRen.Controls.UButton.ButtonStyles.Gradation;
            this.buttonPrint.ForeColor = System.Drawing.Color.White;
            this.buttonPrint.Gaidance = "プリンターに出力を行います。";
            this.buttonPrint.Location = new System.Drawing.Point(480, 4);
            this.buttonPrint.Name = "buttonPrint";
            this.buttonPrint.Size = new System.Drawing.Size(100, 36);
            this.buttonPrint.TabIndex = 0003;
            this.buttonPrint.Text = "印刷(&P)";
            this.buttonPrint.Click += new System.EventHandler(this.buttonPrint_Click);
            // 
            // buttonPage
            // 
            this.buttonPage.ButtonColor = GalviRen.Controls.UButton.ButtonType.Orange;
            this.buttonPage.ButtonStyle = GalviRen.Controls.UButton.ButtonStyles.Gradation;
            this.buttonPage.ForeColor = System.Drawing.Color.White;
            this.buttonPage.Gaidance = "ページ設定を行います。";
            this.buttonPage.Location = new System.Drawing.Point(480, 124);
            this.buttonPage.Name = "buttonPage";
            this.buttonPage.Size = new System.Drawing.Size(100, 36);
            this.buttonPage.TabIndex = 0006;
            this.buttonPage.Text = "ページ設定.....";
            this.buttonPage.Click += new System.EventHandler(this.buttonPage_Click);
            // 
            // buttonPrinter
            // 
            this.buttonPrinter.ButtonColor = GalviRen.Controls.UButton.ButtonType.Orange;
            this.buttonPrinter.ButtonStyle = GalviRen.Controls.UButton.ButtonStyles.Gradation;
            this.buttonPrinter.ForeColor = System.Drawing.Color.White;
            this.buttonPrinter.Gaidance = "プリンターの切り替え，設定を行います。";
            this.buttonPrinter.Location = new System.Drawing.Point(480, 84);
            this.buttonPrinter.Name = "buttonPrinter";
            this.buttonPrinter.Size = new System.Drawing.Size(100, 36);
            this.buttonPrinter.TabIndex = 0005;
            this.buttonPrinter.Text = "プリンタ.....";
            this.buttonPrinter.Click += new System.EventHandler(this.buttonPrinter_Click);
            // 
            // radioAccess
            // 
            this.radioAccess.Location = new System.Drawing.Point(372, 236);
            this.radioAccess.Name = "radioAccess";
            this.radioAccess.Size = new System.Drawing.Size(152, 16);
            this.radioAccess.TabIndex = 0004;
            this.radioAccess.Text = "Accessデータベースへ出力";
            this.radioAccess.Visible = false;
            this.radioAccess.CheckedChanged += new System.EventHandler(this.OutputSelect);
            // 
            // radioPDF
            // 
            this.radioPDF.Location = new System.Drawing.Point(251, 236);
            this.radioPDF.Name = "radioPDF";
            this.radioPDF.Size = new System.Drawing.Size(116, 16);
            this.radioPDF.TabIndex = 0003;
            this.radioPDF.Text = "PDFファイルを作成";
            this.radioPDF.Visible = false;
            this.radioPDF.CheckedChanged += new System.EventHandler(this.OutputSelect);
            // 
            // radioExcel
            // 
            this.radioExcel.Location = new System.Drawing.Point(8, 235);
            this.radioExcel.Name = "radioExcel";
            this.radioExcel.Size = new System.Drawing.Size(120, 16);
            this.radioExcel.TabIndex = 0001;
            this.radioExcel.Text = "Excelファイルを作成";
            this.radioExcel.Visible = false;
            this.radioExcel.CheckedChanged += new System.EventHandler(this.OutputSelect);
            // 
            // uStatus
            // 
            this.uStatus.DisplayDateTime = false;
            this.uStatus.Location = new System.Drawing.Point(0, 386);
            this.uStatus.Name = "uStatus";
            this.uStatus.ShowItemToolTips = true;
            this.uStatus.Size = new System.Drawing.Size(614, 22);
            this.uStatus.TabIndex = 0001;
            this.uStatus.Text = "uStatus1";
            // 
            // CFPrint
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
            this.CancelButton = this.buttonEnd;
            this.ClientSize = new System.Drawing.Size(614, 408);
            this.Controls.Add(this.groupParam);
            this.Controls.Add(this.uStatus);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CFPrint";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "印刷";
            this.Load += new System.EventHandler(this.CFPrint_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.CFPrint_FormClosed);
            this.groupParam.ResumeLayout(false);
            this.panelExcel.ResumeLayout(false);
            this.panelPrint.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion
	}
}
