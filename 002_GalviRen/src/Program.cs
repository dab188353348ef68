/*
 * Starts a Windows Forms server that has no main window. It reads ini settings into shared static
 * state, refuses to start when a named mutex already exists, and probes the database. It then
 * wires the online receiver and the console clock, and runs a message loop until Application.Exit
 * is called. AppInitialize must run before GlobalInitialize, because it sets Bf.DataFolder and
 * Bf.Systemini, which every later setting read and the mutex name depend on. AppStart loads
 * further settings and calls DataCheck, which normalizes product names, applies a one-shot
 * maintenance script through UpdateData and inserts missing default rows. After that, TimeChanged
 * handles each console clock event: it creates folders on the first event, then queues background
 * jobs to the thread pool in rotation.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.IO;
using System.Threading;
using GalviRen.Data;
using GalviRen.Common;
using GalviRen.Interface;
using GalviRen.Compute;
using GalviRen.Server;

namespace GalviRen
{
    /// <summary>
    /// All state here is static: Main, AppStart and TimeChanged share Password, FirstRun and
    /// RunCycle, and TimeChanged keeps running on console clock events for the life of the process.
    /// </summary>
    public static class Program
    {

        /// <summary>
        /// Held in a static field so the mutex stays referenced for the whole process lifetime and
        /// the single-instance lock is not lost once Main's setup code has finished.
        /// </summary>
        private static Mutex _mutex;

        /// <summary>
        /// Loaded from the Password key of System.ini in AppStart; it stays empty until then, or
        /// when the key is absent.
        /// </summary>
        public static string Password = "";
        /// <summary>
        /// True until the first TimeChanged event, which uses it to run FolderCheck once and to
        /// skip the scheduled jobs on that event.
        /// </summary>
        public static bool FirstRun = true;
        /// <summary>
        /// Rotation index for TimeChanged, cycling 0, 1, 2, 3 and back to 0. It advances only on
        /// events where a rotation job is chosen, so it holds its value while Rx900s.NowExecuting
        /// is set or a Rip900s job takes priority.
        /// </summary>
        public static int RunCycle = 0;

        [STAThread]
        static void Main()
        {
            // ------------------------------------------------------------------------
            // 多重起動チェック
            // ------------------------------------------------------------------------
            try
            {
                string[] args = System.Environment.GetCommandLineArgs();

                // Visual styles and the text rendering default must be set before any window is
                // created; SetCompatibleTextRenderingDefault throws if called after the first
                // window exists.
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                //初期化
                if (!AppInitialize())
                {
                    // AppInitialize returns Bf.Errorlog's result from its catch, so whether
                    // start-up stops after an exception there depends on that method's return
                    // value.
                    Application.Exit();
                    return;
                }
                // GlobalInitialize reads from Bf.Systemini and expands paths with Bf.DataFolder,
                // both of which AppInitialize has just set, so this order is required.
                if (!GlobalInitialize())
                {
                    Application.Exit();
                    return;
                }

                bool createdNew;
                // The name joins the console caption from the Server Socket section of System.ini
                // (default "Online Server") with " Ver" and the product version. Instances with a
                // different caption or version therefore get different names and do not block each
                // other.
                string MutexName = Bf.GetSetting("Server Socket", "console caption", "Online Server", Bf.Systemini) + " Ver" + Application.ProductVersion;

                // Requesting initial ownership with createdNew reports whether this call created
                // the mutex; false means another process already holds a mutex of this name.
                _mutex = new Mutex(true, MutexName, out createdNew);

                if (!createdNew)
                {
                    // The duplicate-start notice goes only to the error log, framed by blank
                    // lines, with the executable path and mutex name; no window is shown before
                    // exiting.
                    Bf.Putfile(Bf.EventType.Error, "");
                    Bf.Putfile(Bf.EventType.Error, "");
                    Bf.Putfile(Bf.EventType.Error, Application.ExecutablePath);
                    Bf.Putfile(Bf.EventType.Error, "既に起動されています。終了します。(Mutex:" + MutexName + ")");
                    Bf.Putfile(Bf.EventType.Error, "");
                    Bf.Putfile(Bf.EventType.Error, "");

                    Application.Exit();
                    return;
                }

                // Opening and at once closing a connection means an exception from Open surfaces
                // here, during start-up, and reaches the catch below, which shows it in a message
                // box.
                BData D = new BData();
                D.Open();
                D.Close();
            
                OnlineReceive Receive = new OnlineReceive();

                // The receiver is assigned before OnlineInitialize(true) runs, so it is already
                // set when initialization starts.
                OnlineDefine.ArrivedMethod = Receive;

                OnlineDefine.OnlineInitialize(true);

                // From here on, each console clock event calls TimeChanged; the first one runs
                // FolderCheck instead of any job.
                OnlineDefine.Console.TimeChanged += new GalviRen.SConsole.TimeChangedEventHandler(TimeChanged);

                LSystemLog A = new LSystemLog();
                // Records the online start in the system log before AppStart loads the remaining
                // settings.
                A.Write(0, 1, 0, "Server", "オンライン", "開始", "", "", "", 0);
            
                // AppStart catches and logs its own exceptions, so a failure there does not stop
                // the message loop from starting.
                AppStart();

                Application.EnableVisualStyles();
                // Run without a form keeps this thread's message loop going, raising
                // Application.Idle for the backup handler, until Application.Exit or ExitThread is
                // called; only then does AppTerminate run.
                Application.Run();

                AppTerminate();

            }
            catch (Exception E)
            {
                // Any exception that escapes setup lands here and is reported in a modal error box
                // with its message and the location Program.Main; Main then returns and the
                // process ends.
                string S = "";
                S += "アプリケーションで内部エラーが発生しました。";
                S += "\r\n" + "\r\n" + "( " + E.Message + " )";
                S += "\r\n" + "\r\n" + "( 異常発生場Program.Main )";

                MessageBox.Show
                (
                  (IWin32Window)null,
                  S,
                  "アプリケーションエラー",
                  MessageBoxButtons.OK,
                  MessageBoxIcon.Hand,
                  MessageBoxDefaultButton.Button1
                );
            }
        }

        /// <summary>
        /// Resolves paths from System.ini into Bf and Global, expanding the %ExePath token to
        /// Bf.DataFolder, and logs the results; it returns true, or Bf.Errorlog's result on an
        /// exception.
        /// </summary>
        public static bool GlobalInitialize()
        {
            try
            {
                Global.Os = Bf.GetOs();

                // オプションファイルのパス取得
                Bf.Optionini = Bf.GetSetting("System", "OptionPath", Bf.DataFolder, Bf.Systemini);
                // For example, an OptionPath of "%ExePath\Option.ini" becomes the data folder
                // followed by "\Option.ini"; when the key is absent the default is the data folder
                // itself.
                Bf.Optionini = Bf.Optionini.Replace("%ExePath", Bf.DataFolder);

                // Temporary defaults to the common application data folder and accepts the same
                // %ExePath token.
                Global.Temp = Bf.GetSetting("System", "Temporary", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), Bf.Systemini);
                Global.Temp = Global.Temp.Replace("%ExePath", Bf.DataFolder);

                Global.DocumentBase = Bf.GetSetting("Document", "DocumentBase",  Bf.DataFolder + "\\DocumentBase", Bf.Systemini);
                Global.Document = Bf.GetSetting("Document", "Document",  Bf.DataFolder + "\\Document", Bf.Systemini);
                // The current Global.SystemName serves as the default, so an absent key keeps the
                // value it already holds.
                Global.SystemName = Bf.GetSetting("System", "SystemName", Global.SystemName, Bf.Systemini);

                // An empty Document value falls back to the temporary folder; an absent key
                // instead gets the DataFolder\Document default above.
                if (Global.Document == "")
                {
                    Global.Document = Global.Temp;
                }

                Bf.Putfile(Bf.EventType.Comment, "Option File = " + Bf.Optionini);
                Bf.Putfile(Bf.EventType.Comment, "Temporary   = " + Global.Temp);
                Bf.Putfile(Bf.EventType.Comment, "DocumentBase= " + Global.DocumentBase);
                Bf.Putfile(Bf.EventType.Comment, "Document    = " + Global.Document);
                Bf.Putfile(Bf.EventType.Comment, "");

                return (true);
            }
            catch (System.Exception Ex)
            {
                // Main treats a false return as fatal, so the outcome on an exception is whatever
                // Bf.Errorlog returns.
                return (Bf.Errorlog(Ex));
            }
        }

        //-------------------------------------------------------------------
        // 動作環境の初期化
        //-------------------------------------------------------------------
        private static bool AppInitialize()
        {
            try
            {
                // The data folder location comes from an ini file in the common application data
                // folder, defaulting to a subfolder there. Systemini is then fixed at
                // DataFolder\Server\System.ini, and Common.ini is read from the data folder root.
                string DataFile = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Happycat21.ini";
                Bf.DataFolder = Bf.GetSetting("DataFolder", "iFPos Ver2.1.0.0", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\iFPos", DataFile);
                Bf.Systemini = Bf.DataFolder + "\\Server\\System.ini";

                // Company, Shop and HeadShop are read as integers and cast to short, defaulting to
                // 1, 1 and 700; in the default unchecked context a value outside the short range
                // wraps instead of throwing.
                Global.Company = (short)Bf.GetSetting("Common", "Company", 1 , Bf.DataFolder + "\\Common.ini");
                Global.Shop = (short)Bf.GetSetting("Common", "Shop", 1 , Bf.DataFolder + "\\Common.ini");
                Global.HeadShop = (short)Bf.GetSetting("Common", "HeadShop", 700, Bf.DataFolder + "\\Common.ini");
                // Global.SystemName is only overridden from System.ini later, in GlobalInitialize,
                // so this line logs the value held before that override.
                Bf.Putfile(Bf.EventType.Comment, Global.SystemName + " Server Start....." + "Version " + Application.ProductVersion);
                Bf.Putfile(Bf.EventType.Comment, "");
                Bf.Putfile(Bf.EventType.Comment, "System File = " + Bf.Systemini);
                Bf.Putfile(Bf.EventType.Comment, "Data Folder = " + Bf.DataFolder);
                Bf.Putfile(Bf.EventType.Comment, "");

                // ToUpper makes the test case-insensitive, so "true" or "True" enable center
                // backup; any other value, including an empty one, disables it. The journal list
                // is created only when the service is enabled.
                string S = (string)Bf.GetSetting("BackupService", "CenterBackup", "FALSE", Bf.DataFolder + "\\Common.ini");
                if (S.ToUpper() == "TRUE")
                {
                    BData.JournalCenter = new List<BData.QueryStock>();
                    Global.BackupCenter = true;
                }
                else
                {
                    Global.BackupCenter = false;
                }

                // Same rule for local backup: only a case-insensitive "TRUE" creates the local
                // journal list and sets the flag.
                S = (string)Bf.GetSetting("BackupService", "LocalBackup", "FALSE", Bf.DataFolder + "\\Common.ini");
                if (S.ToUpper() == "TRUE")
                {
                    BData.JournalLocal = new List<BData.QueryStock>();
                    Global.BackupLocalSync = true;
                }
                else
                {
                    Global.BackupLocalSync = false;
                }

                // The Idle handler is added before Application.Run, so once the loop starts it
                // fires whenever the loop goes idle; with both services off, no handler is
                // attached.
                if ((Global.BackupLocalSync) || (Global.BackupCenter))
                {
                    BsRequest B = new BsRequest();
                    Application.Idle += new EventHandler(B.BackupIdleEvent);
                    Bf.Putfile(Bf.EventType.Comment, "Backup Service Plug-in Complete.");
                }

                return (true);
            }
            catch (System.Exception Ex)
            {
                return (Bf.Errorlog(Ex));
            }
        }

        //-------------------------------------------------------------------
        // 動作環境の終了
        //-------------------------------------------------------------------
        public static bool AppTerminate()
        {
            try
            {
                // Runs after Application.Run has returned, so it mainly logs the shutdown; the
                // Exit call here comes after the loop has already ended.
                Bf.Putfile(Bf.EventType.Comment, "");
                Bf.Putfile(Bf.EventType.Comment, Global.SystemName + " Server Terminate.....");

                Application.Exit();

                return (true);
            }
            catch (System.Exception Ex)
            {
                return (Bf.Errorlog(Ex));
            }

        }

        //-------------------------------------------------------------------
        // プログラム開始時の処理を記述
        //-------------------------------------------------------------------
        public static void AppStart()
        {
            try
            {
                // DoEvents processes any window messages already queued on this thread, even
                // though Application.Run has not started yet.
                Application.DoEvents();
                // The online login list starts empty on every start, before any connection can be
                // recorded.
                CSLogin.Online = new List<CSLogin.OnlineStruct>();

                Application.DoEvents();

                // 機能設定
                Global.GF_Function = Bf.GetSetting("System", "Function", 0, Bf.Systemini);

                // Logの削除
                Bf.DeleteLogFiles();

                Password = Bf.GetSetting("System", "Password", "", Bf.Systemini);

                // A registry Version value that converts to 0 triggers a conversion through
                // CommonEtc, before the data check reads any rows.
                int A = Bf.ToInt32(Bf.GetRegistory("Version"));
                if (A == 0)
                {
                    CommonEtc Con = new CommonEtc();
                    Con.ConvertionExecute();
                }

                // Only a BatchRun value of exactly 1 enables batch mode; 0, 2 or any other value
                // leaves it off.
                if (Bf.GetSetting("Batch", "BatchRun", 0, Bf.Systemini) == 1)
                {
                    Global.BatchRun = true;
                }
                else
                {
                    Global.BatchRun = false;
                }

                // DataCheck runs synchronously on this thread, so name normalization, the
                // maintenance script and the default rows are complete before any batch job is
                // queued below.
                DataCheck();

                if (Global.BatchRun)
                {
                    Rx900s X = new Rx900s();
                    // The auto start runs on a pool thread, and AppStart continues without waiting
                    // for it.
                    ThreadPool.QueueUserWorkItem(X.Rx900AutoStart);
                }

                //Common Update
                CommonEx.UpdateDate = Bf.GetSetting("Update", "UpdateDate", Bf.SysDate(), Bf.Optionini);
                // Each update date and time pair defaults to the current system date and time when
                // Optionini has no stored value, so an absent key is read as the current moment.
                CommonEx.UpdateTime = Bf.GetSetting("Update", "UpdateTime", Bf.SysTime(), Bf.Optionini);
                CommonEx.LCodebook_UpdateDate = Bf.GetSetting("Update", "LCodebook_UpdateDate", Bf.SysDate(), Bf.Optionini);
                CommonEx.LCodebook_UpdateTime = Bf.GetSetting("Update", "LCodebook_UpdateTime", Bf.SysTime(), Bf.Optionini);
                CommonEx.LCompany_UpdateDate = Bf.GetSetting("Update", "LCompany_UpdateDate", Bf.SysDate(), Bf.Optionini);
                CommonEx.LCompany_UpdateTime = Bf.GetSetting("Update", "LCompany_UpdateTime", Bf.SysTime(), Bf.Optionini);
                CommonEx.LGoods_UpdateDate = Bf.GetSetting("Update", "LGoods_UpdateDate", Bf.SysDate(), Bf.Optionini);
                CommonEx.LGoods_UpdateTime = Bf.GetSetting("Update", "LGoods_UpdateTime", Bf.SysTime(), Bf.Optionini);
                CommonEx.ITable_UpdateDate = Bf.GetSetting("Update", "ITable_UpdateDate", Bf.SysDate(), Bf.Optionini);
                CommonEx.ITable_UpdateTime = Bf.GetSetting("Update", "ITable_UpdateTime", Bf.SysTime(), Bf.Optionini);
                CommonEx.Image_UpdateDate = Bf.GetSetting("Update", "Image_UpdateDate", Bf.SysDate(), Bf.Optionini);
                CommonEx.Image_UpdateTime = Bf.GetSetting("Update", "Image_UpdateTime", Bf.SysTime(), Bf.Optionini);
            }
            catch (System.Exception Ex)
            {
                // An exception ends AppStart early, and the settings after the failing step keep
                // their previous values; Main still goes on to the message loop.
                Bf.Errorlog(Ex);
            }
        }


        /// <summary>
        /// Rewrites LGoods names that contain listed half-width characters into full-width forms
        /// inside one transaction on DR. It then runs UpdateData, inserts the LGoods and LCodebook
        /// rows looked up by fixed keys when they are missing, and commits everything at the end.
        /// </summary>
        private static void DataCheck()
        {
            // X and XX serve as row buffers: X.F is overwritten by every row read, and later by
            // the default product row.
            LGoods X = new LGoods();
            LCodebook XX = new LCodebook();
            // DU streams the LGoods rows while DR, a separate BData object, holds the transaction
            // that receives the updates and inserts.
            BData DR = new BData();
            BData DU = new BData();

            try
            {
                // OnlineDefine.Console is already used in Main before AppStart calls this method,
                // so progress messages can go to it here.
                OnlineDefine.Console.DisplayMessage("データチェックを開始しました。");

                DR.Open();
                // The transaction begins before the scan, so every name rewrite and both default
                // inserts are committed together at the end.
                DR.BeginTransaction();

                string SS = "";
                bool BB = false;



                // Reads every LGoods row with no filter, so the start-up cost grows with the size
                // of the table.
                DU.ExecuteReader("Select * From LGoods ");
                while (DU.Read())
                {
                    X.F = X.DataToStruct(DU);
                    // BB is reset for each row. It becomes true when GoodsName or GoodsName2
                    // contains a half-width space, one of the listed brackets or punctuation
                    // marks, a digit or an uppercase letter A to Z, or when GoodsNamex contains
                    // one of the listed small half-width kana. Lowercase letters are not checked.
                    BB = false;
                    if (X.F.GoodsName.IndexOf(" ") > -1) { BB = true; }
                    if (X.F.GoodsName.IndexOf("(") > -1) { BB = true; }
                    if (X.F.GoodsName.IndexOf(")") > -1) { BB = true; }
                    if (X.F.GoodsName.IndexOf("[") > -1) { BB = true; }
                    if (X.F.GoodsName.IndexOf("]") > -1) { BB = true; }
                    if (X.F.GoodsName.IndexOf("<") > -1) { BB = true; }
                    if (X.F.GoodsName.IndexOf(">") > -1) { BB = true; }
                    if (X.F.GoodsName.IndexOf("/") > -1) { BB = true; }
                    if (X.F.GoodsName.IndexOf(".") > -1) { BB = true; }
                    if (X.F.GoodsName.IndexOf(",") > -1) { BB = true; }
                    if (X.F.GoodsName.IndexOf("-") > -1) { BB = true; }
                    if (X.F.GoodsName.IndexOf("0") > -1) { BB = true; }
                    if (X.F.GoodsName.IndexOf("1") > -1) { BB = true; }
                    if (X.F.GoodsName.IndexOf("2") > -1) { BB = true; }
                    if (X.F.GoodsName.IndexOf("3") > -1) { BB = true; }
                    if (X.F.GoodsName.IndexOf("4") > -1) { BB = true; }
                    if (X.F.GoodsName.IndexOf("5") > -1) { BB = true; }
                    if (X.F.GoodsName.IndexOf("6") > -1) { BB = true; }
                    if (X.F.GoodsName.IndexOf("7") > -1) { BB = true; }
                    if (X.F.GoodsName.IndexOf("8") > -1) { BB = true; }
                    if (X.F.GoodsName.IndexOf("9") > -1) { BB = true; }
                    if (X.F.GoodsName.IndexOf("A") > -1) { BB = true; }
                    if (X.F.GoodsName.IndexOf("B") > -1) { BB = true; }
                    if (X.F.GoodsName.IndexOf("C") > -1) { BB = true; }
                    if (X.F.GoodsName.IndexOf("D") > -1) { BB = true; }
                    if (X.F.GoodsName.IndexOf("E") > -1) { BB = true; }
                    if (X.F.GoodsName.IndexOf("F") > -1) { BB = true; }
                    if (X.F.GoodsName.IndexOf("G") > -1) { BB = true; }
                    if (X.F.GoodsName.IndexOf("H") > -1) { BB = true; }
                    if (X.F.GoodsName.IndexOf("I") > -1) { BB = true; }
                    if (X.F.GoodsName.IndexOf("J") > -1) { BB = true; }
                    if (X.F.GoodsName.IndexOf("K") > -1) { BB = true; }
                    if (X.F.GoodsName.IndexOf("L") > -1) { BB = true; }
                    if (X.F.GoodsName.IndexOf("M") > -1) { BB = true; }
                    if (X.F.GoodsName.IndexOf("N") > -1) { BB = true; }
                    if (X.F.GoodsName.IndexOf("O") > -1) { BB = true; }
                    if (X.F.GoodsName.IndexOf("P") > -1) { BB = true; }
                    if (X.F.GoodsName.IndexOf("Q") > -1) { BB = true; }
                    if (X.F.GoodsName.IndexOf("R") > -1) { BB = true; }
                    if (X.F.GoodsName.IndexOf("S") > -1) { BB = true; }
                    if (X.F.GoodsName.IndexOf("T") > -1) { BB = true; }
                    if (X.F.GoodsName.IndexOf("U") > -1) { BB = true; }
                    if (X.F.GoodsName.IndexOf("V") > -1) { BB = true; }
                    if (X.F.GoodsName.IndexOf("W") > -1) { BB = true; }
                    if (X.F.GoodsName.IndexOf("X") > -1) { BB = true; }
                    if (X.F.GoodsName.IndexOf("Y") > -1) { BB = true; }
                    if (X.F.GoodsName.IndexOf("Z") > -1) { BB = true; }
                    if (X.F.GoodsName2.IndexOf(" ") > -1) { BB = true; }
                    if (X.F.GoodsName2.IndexOf("(") > -1) { BB = true; }
                    if (X.F.GoodsName2.IndexOf(")") > -1) { BB = true; }
                    if (X.F.GoodsName2.IndexOf("[") > -1) { BB = true; }
                    if (X.F.GoodsName2.IndexOf("]") > -1) { BB = true; }
                    if (X.F.GoodsName2.IndexOf("<") > -1) { BB = true; }
                    if (X.F.GoodsName2.IndexOf(">") > -1) { BB = true; }
                    if (X.F.GoodsName2.IndexOf("/") > -1) { BB = true; }
                    if (X.F.GoodsName2.IndexOf(".") > -1) { BB = true; }
                    if (X.F.GoodsName2.IndexOf(",") > -1) { BB = true; }
                    if (X.F.GoodsName2.IndexOf("-") > -1) { BB = true; }
                    if (X.F.GoodsName2.IndexOf("0") > -1) { BB = true; }
                    if (X.F.GoodsName2.IndexOf("1") > -1) { BB = true; }
                    if (X.F.GoodsName2.IndexOf("2") > -1) { BB = true; }
                    if (X.F.GoodsName2.IndexOf("3") > -1) { BB = true; }
                    if (X.F.GoodsName2.IndexOf("4") > -1) { BB = true; }
                    if (X.F.GoodsName2.IndexOf("5") > -1) { BB = true; }
                    if (X.F.GoodsName2.IndexOf("6") > -1) { BB = true; }
                    if (X.F.GoodsName2.IndexOf("7") > -1) { BB = true; }
                    if (X.F.GoodsName2.IndexOf("8") > -1) { BB = true; }
                    if (X.F.GoodsName2.IndexOf("9") > -1) { BB = true; }
                    if (X.F.GoodsName2.IndexOf("A") > -1) { BB = true; }
                    if (X.F.GoodsName2.IndexOf("B") > -1) { BB = true; }
                    if (X.F.GoodsName2.IndexOf("C") > -1) { BB = true; }
                    if (X.F.GoodsName2.IndexOf("D") > -1) { BB = true; }
                    if (X.F.GoodsName2.IndexOf("E") > -1) { BB = true; }
                    if (X.F.GoodsName2.IndexOf("F") > -1) { BB = true; }
                    if (X.F.GoodsName2.IndexOf("G") > -1) { BB = true; }
                    if (X.F.GoodsName2.IndexOf("H") > -1) { BB = true; }
                    if (X.F.GoodsName2.IndexOf("I") > -1) { BB = true; }
                    if (X.F.GoodsName2.IndexOf("J") > -1) { BB = true; }
                    if (X.F.GoodsName2.IndexOf("K") > -1) { BB = true; }
                    if (X.F.GoodsName2.IndexOf("L") > -1) { BB = true; }
                    if (X.F.GoodsName2.IndexOf("M") > -1) { BB = true; }
                    if (X.F.GoodsName2.IndexOf("N") > -1) { BB = true; }
                    if (X.F.GoodsName2.IndexOf("O") > -1) { BB = true; }
                    if (X.F.GoodsName2.IndexOf("P") > -1) { BB = true; }
                    if (X.F.GoodsName2.IndexOf("Q") > -1) { BB = true; }
                    if (X.F.GoodsName2.IndexOf("R") > -1) { BB = true; }
                    if (X.F.GoodsName2.IndexOf("S") > -1) { BB = true; }
                    if (X.F.GoodsName2.IndexOf("T") > -1) { BB = true; }
                    if (X.F.GoodsName2.IndexOf("U") > -1) { BB = true; }
                    if (X.F.GoodsName2.IndexOf("V") > -1) { BB = true; }
                    if (X.F.GoodsName2.IndexOf("W") > -1) { BB = true; }
                    if (X.F.GoodsName2.IndexOf("X") > -1) { BB = true; }
                    if (X.F.GoodsName2.IndexOf("Y") > -1) { BB = true; }
                    if (X.F.GoodsName2.IndexOf("Z") > -1) { BB = true; }
                    // GoodsNamex is tested only for these six small half-width kana, not for the
                    // ASCII characters tested above.
                    if (X.F.GoodsNamex.IndexOf("ｧ") > -1) { BB = true; }
                    if (X.F.GoodsNamex.IndexOf("ｨ") > -1) { BB = true; }
                    if (X.F.GoodsNamex.IndexOf("ｪ") > -1) { BB = true; }
                    if (X.F.GoodsNamex.IndexOf("ｬ") > -1) { BB = true; }
                    if (X.F.GoodsNamex.IndexOf("ｭ") > -1) { BB = true; }
                    if (X.F.GoodsNamex.IndexOf("ｮ") > -1) { BB = true; }
                    
                    // Rows with nothing to convert are skipped, so names already in full-width
                    // form are not rewritten and their update stamps stay unchanged.
                    if (!BB) { continue; }
                    X.F.GoodsName = X.F.GoodsName.Trim();
                    X.F.GoodsName = X.F.GoodsName.Replace(" ", "　");
                    X.F.GoodsName = X.F.GoodsName.Replace("(", "（");
                    X.F.GoodsName = X.F.GoodsName.Replace(")", "）");
                    // Square brackets become the corner brackets 「 and 」 rather than full-width
                    // square brackets.
                    X.F.GoodsName = X.F.GoodsName.Replace("[", "「");
                    X.F.GoodsName = X.F.GoodsName.Replace("]", "」");
                    X.F.GoodsName = X.F.GoodsName.Replace("<", "＜");
                    X.F.GoodsName = X.F.GoodsName.Replace(">", "＞");
                    X.F.GoodsName = X.F.GoodsName.Replace("/", "／");
                    X.F.GoodsName = X.F.GoodsName.Replace(".", "．");
                    // A comma becomes the ideographic comma "、", not a full-width comma.
                    X.F.GoodsName = X.F.GoodsName.Replace(",", "、");
                    X.F.GoodsName = X.F.GoodsName.Replace("-", "－");
                    X.F.GoodsName = X.F.GoodsName.Replace("0", "０");
                    X.F.GoodsName = X.F.GoodsName.Replace("1", "１");
                    X.F.GoodsName = X.F.GoodsName.Replace("2", "２");
                    X.F.GoodsName = X.F.GoodsName.Replace("3", "３");
                    X.F.GoodsName = X.F.GoodsName.Replace("4", "４");
                    X.F.GoodsName = X.F.GoodsName.Replace("5", "５");
                    X.F.GoodsName = X.F.GoodsName.Replace("6", "６");
                    X.F.GoodsName = X.F.GoodsName.Replace("7", "７");
                    X.F.GoodsName = X.F.GoodsName.Replace("8", "８");
                    X.F.GoodsName = X.F.GoodsName.Replace("9", "９");
                    X.F.GoodsName = X.F.GoodsName.Replace("A", "Ａ");
                    X.F.GoodsName = X.F.GoodsName.Replace("B", "Ｂ");
                    X.F.GoodsName = X.F.GoodsName.Replace("C", "Ｃ");
                    X.F.GoodsName = X.F.GoodsName.Replace("D", "Ｄ");
                    X.F.GoodsName = X.F.GoodsName.Replace("E", "Ｅ");
                    X.F.GoodsName = X.F.GoodsName.Replace("F", "Ｆ");
                    X.F.GoodsName = X.F.GoodsName.Replace("G", "Ｇ");
                    X.F.GoodsName = X.F.GoodsName.Replace("H", "Ｈ");
                    X.F.GoodsName = X.F.GoodsName.Replace("I", "Ｉ");
                    X.F.GoodsName = X.F.GoodsName.Replace("J", "Ｊ");
                    X.F.GoodsName = X.F.GoodsName.Replace("K", "Ｋ");
                    X.F.GoodsName = X.F.GoodsName.Replace("L", "Ｌ");
                    X.F.GoodsName = X.F.GoodsName.Replace("M", "Ｍ");
                    X.F.GoodsName = X.F.GoodsName.Replace("N", "Ｎ");
                    X.F.GoodsName = X.F.GoodsName.Replace("O", "Ｏ");
                    X.F.GoodsName = X.F.GoodsName.Replace("P", "Ｐ");
                    X.F.GoodsName = X.F.GoodsName.Replace("Q", "Ｑ");
                    X.F.GoodsName = X.F.GoodsName.Replace("R", "Ｒ");
                    X.F.GoodsName = X.F.GoodsName.Replace("S", "Ｓ");
                    X.F.GoodsName = X.F.GoodsName.Replace("T", "Ｔ");
                    X.F.GoodsName = X.F.GoodsName.Replace("U", "Ｕ");
                    X.F.GoodsName = X.F.GoodsName.Replace("V", "Ｖ");
                    X.F.GoodsName = X.F.GoodsName.Replace("W", "Ｗ");
                    X.F.GoodsName = X.F.GoodsName.Replace("X", "Ｘ");
                    X.F.GoodsName = X.F.GoodsName.Replace("Y", "Ｙ");
                    X.F.GoodsName = X.F.GoodsName.Replace("Z", "Ｚ");

                    // GoodsName2 receives the same trim and the same character mapping as
                    // GoodsName.
                    X.F.GoodsName2 = X.F.GoodsName2.Trim();
                    X.F.GoodsName2 = X.F.GoodsName2.Replace(" ", "　");
                    X.F.GoodsName2 = X.F.GoodsName2.Replace("(", "（");
                    X.F.GoodsName2 = X.F.GoodsName2.Replace(")", "）");
                    X.F.GoodsName2 = X.F.GoodsName2.Replace("[", "「");
                    X.F.GoodsName2 = X.F.GoodsName2.Replace("]", "」");
                    X.F.GoodsName2 = X.F.GoodsName2.Replace("<", "＜");
                    X.F.GoodsName2 = X.F.GoodsName2.Replace(">", "＞");
                    X.F.GoodsName2 = X.F.GoodsName2.Replace("/", "／");
                    X.F.GoodsName2 = X.F.GoodsName2.Replace(".", "．");
                    X.F.GoodsName2 = X.F.GoodsName2.Replace(",", "、");
                    X.F.GoodsName2 = X.F.GoodsName2.Replace("-", "－");
                    X.F.GoodsName2 = X.F.GoodsName2.Replace("0", "０");
                    X.F.GoodsName2 = X.F.GoodsName2.Replace("1", "１");
                    X.F.GoodsName2 = X.F.GoodsName2.Replace("2", "２");
                    X.F.GoodsName2 = X.F.GoodsName2.Replace("3", "３");
                    X.F.GoodsName2 = X.F.GoodsName2.Replace("4", "４");
                    X.F.GoodsName2 = X.F.GoodsName2.Replace("5", "５");
                    X.F.GoodsName2 = X.F.GoodsName2.Replace("6", "６");
                    X.F.GoodsName2 = X.F.GoodsName2.Replace("7", "７");
                    X.F.GoodsName2 = X.F.GoodsName2.Replace("8", "８");
                    X.F.GoodsName2 = X.F.GoodsName2.Replace("9", "９");
                    X.F.GoodsName2 = X.F.GoodsName2.Replace("A", "Ａ");
                    X.F.GoodsName2 = X.F.GoodsName2.Replace("B", "Ｂ");
                    X.F.GoodsName2 = X.F.GoodsName2.Replace("C", "Ｃ");
                    X.F.GoodsName2 = X.F.GoodsName2.Replace("D", "Ｄ");
                    X.F.GoodsName2 = X.F.GoodsName2.Replace("E", "Ｅ");
                    X.F.GoodsName2 = X.F.GoodsName2.Replace("F", "Ｆ");
                    X.F.GoodsName2 = X.F.GoodsName2.Replace("G", "Ｇ");
                    X.F.GoodsName2 = X.F.GoodsName2.Replace("H", "Ｈ");
                    X.F.GoodsName2 = X.F.GoodsName2.Replace("I", "Ｉ");
                    X.F.GoodsName2 = X.F.GoodsName2.Replace("J", "Ｊ");
                    X.F.GoodsName2 = X.F.GoodsName2.Replace("K", "Ｋ");
                    X.F.GoodsName2 = X.F.GoodsName2.Replace("L", "Ｌ");
                    X.F.GoodsName2 = X.F.GoodsName2.Replace("M", "Ｍ");
                    X.F.GoodsName2 = X.F.GoodsName2.Replace("N", "Ｎ");
                    X.F.GoodsName2 = X.F.GoodsName2.Replace("O", "Ｏ");
                    X.F.GoodsName2 = X.F.GoodsName2.Replace("P", "Ｐ");
                    X.F.GoodsName2 = X.F.GoodsName2.Replace("Q", "Ｑ");
                    X.F.GoodsName2 = X.F.GoodsName2.Replace("R", "Ｒ");
                    X.F.GoodsName2 = X.F.GoodsName2.Replace("S", "Ｓ");
                    X.F.GoodsName2 = X.F.GoodsName2.Replace("T", "Ｔ");
                    X.F.GoodsName2 = X.F.GoodsName2.Replace("U", "Ｕ");
                    X.F.GoodsName2 = X.F.GoodsName2.Replace("V", "Ｖ");
                    X.F.GoodsName2 = X.F.GoodsName2.Replace("W", "Ｗ");
                    X.F.GoodsName2 = X.F.GoodsName2.Replace("X", "Ｘ");
                    X.F.GoodsName2 = X.F.GoodsName2.Replace("Y", "Ｙ");
                    X.F.GoodsName2 = X.F.GoodsName2.Replace("Z", "Ｚ");

                    // Small half-width kana in GoodsNamex are mapped to their full-size half-width
                    // forms, for example ｬ to ﾔ.
                    X.F.GoodsNamex = X.F.GoodsNamex.Replace("ｧ", "ｱ");
                    X.F.GoodsNamex = X.F.GoodsNamex.Replace("ｨ", "ｲ");
                    X.F.GoodsNamex = X.F.GoodsNamex.Replace("ｪ", "ｴ");
                    X.F.GoodsNamex = X.F.GoodsNamex.Replace("ｬ", "ﾔ");
                    X.F.GoodsNamex = X.F.GoodsNamex.Replace("ｭ", "ﾕ");
                    X.F.GoodsNamex = X.F.GoodsNamex.Replace("ｮ", "ﾖ");

                    SS = "Update LGoods Set ";
                    // Single quotes are doubled so that a name containing ' stays a valid SQL
                    // string literal. The statement writes GoodsName, GoodsName2 and the update
                    // stamps to the row matched by Company and Goods.
                    SS = SS + " GoodsName='" + X.F.GoodsName.Replace("'", "''") + "'";
                    SS = SS + ",GoodsName2='" + X.F.GoodsName2.Replace("'", "''") + "'";
                    // The date and time are concatenated without quotes, so they are written as
                    // numeric values.
                    SS = SS + ",UpdateDate=" + Bf.SysDate();
                    SS = SS + ",UpdateTime=" + Bf.SysTime();
                    SS = SS + " Where Company=" + X.F.Company;
                    SS = SS + " And   Goods=" + X.F.Goods;


                    // A failed update ends DataCheck immediately, which skips UpdateData and the
                    // default-row inserts.
                    if (!DR.Execute(SS))
                    {
                        OnlineDefine.Console.DisplayMessage
                        (
                            "LGoods  .Data Convert Error   .Company=" +
                            X.F.Company +
                            ".Goods=" + X.F.Goods
                        );
                        return;
                    }
                    // Each converted row is reported on the console with its Company and Goods
                    // keys.
                    OnlineDefine.Console.DisplayMessage
                    (
                        "LGoods  .Data Convert Complete.Company=" +
                        X.F.Company +
                        ".Goods=" + X.F.Goods
                    );
                }

                // DU is closed before UpdateData runs; UpdateData opens its own BData connections.
                DU.Close();

                // UpdateData's return value is not used here; its own catch logs any failure, and
                // the check goes on to the default rows.
                UpdateData();
                // When X.Get finds no LGoods row for the arguments 1 and 9999, a default product
                // row is built in X.F and inserted through DR's transaction.
                if (!X.Get(1, 9999))
                {
                    X.F.GoodsName = "フリー商品";
                    X.F.GoodsName2 = "フリー商品";
                    X.F.GoodsNamex = "ﾌﾘｰｼﾖｳﾋﾝ";
                    X.F.GoodsNamex = "ﾌﾘｰｼﾖｳﾋﾝ";
                    X.F.GStatus = 1;
                    X.F.GGroup = 1;
                    X.F.GAttr = 90;
                    X.F.TaxKbn = 1;
                    // An insert failure is only reported on the console; the commit below still
                    // runs and saves the converted names.
                    if (!X.Insert(DR, X.F))
                    {
                        OnlineDefine.Console.DisplayMessage
                        (
                            "LGoods  .Data Insert  Error   .Company=" +
                            X.F.Company +
                            ".Goods=" + X.F.Goods
                        );
                    }
                    else
                    {
                        OnlineDefine.Console.DisplayMessage
                        (
                            "LGoods  .Data Insert  Complete.Company=" +
                            X.F.Company +
                            ".Goods=" + X.F.Goods
                        );
                    }
                }

                // Likewise, when XX.Get finds no LCodebook row for 1, 702 and 800, a row with Name
                // "1" is inserted through DR.
                if (!XX.Get(1, 702, 800))
                {
                    XX.F.Name = "1";
                    if (!XX.Insert(DR, XX.F))
                    {
                        OnlineDefine.Console.DisplayMessage
                        (
                            "lCodebook.Data Insert  Error   .Company=" +
                            XX.F.Company +
                            ".Key1=" + XX.F.Key1 +
                            ".Key2=" + XX.F.Key2
                        );
                    }
                    else
                    {
                        OnlineDefine.Console.DisplayMessage
                        (
                            "lCodebook.Data Insert  Complete.Company=" +
                            XX.F.Company +
                            ".Key1=" + XX.F.Key1 +
                            ".Key2=" + XX.F.Key2
                        );
                    }

                }

                // The name conversions and both inserts become visible together at this commit.
                DR.Commit();
                DR.Close();
                OnlineDefine.Console.DisplayMessage("データチェックを終了しました。");

            }
            catch (System.Exception Ex)
            {
                // On an exception the error is logged with the method name and both BData objects
                // are closed, without reaching the commit above.
                Bf.Errorlog(Ex, "Program.DataCheck");
                DU.Close();
                DR.Close();
            }
        }

        /// <summary>
        /// Runs a one-shot maintenance script. It reads queries from UpdateData.txt, fills in
        /// placeholders and runs each query in its own transaction, then archives and deletes the
        /// file. It returns true at once when the file is absent.
        /// </summary>
        private static bool UpdateData()
        {
            try
            {
                // Without the file there is nothing to do, which is the normal case after an
                // earlier run has archived it.
                if (!File.Exists(Bf.LocalPath(Bf.DataFolder + "\\Server\\UpdateData.txt"))) { return (true); }

                BData D = new BData();
                CSDate Date = new CSDate();

                string Query = "";

                // Reads keys 0001 to 0063 of the Maintenance section in order. Empty or missing
                // keys are skipped, so gaps in the numbering are allowed, and a key of 0064 or
                // higher is never read.
                for (int i = 1; i < 64 ; i++)
                {
                    Query = Bf.GetSetting("Maintenance", i.ToString("0000"), "", Bf.DataFolder + "\\Server\\UpdateData.txt");
                    if (Query != "")
                    {
                        // Placeholders are plain text substitutions. @Shop becomes Global.Shop,
                        // and @SysDate and @SysTime become the current stamps. Each @Days-NNN
                        // becomes the value CSDate.DaySub returns for today minus NNN.
                        Query = Query.Replace("@Shop", Global.Shop.ToString());
                        Query = Query.Replace("@SysDate", Bf.SysDate().ToString());
                        Query = Query.Replace("@SysTime", Bf.SysTime().ToString());
                        Query = Query.Replace("@Days-001", Date.DaySub(Bf.SysDate(), 1).ToString());
                        Query = Query.Replace("@Days-015", Date.DaySub(Bf.SysDate(), 15).ToString());
                        Query = Query.Replace("@Days-030", Date.DaySub(Bf.SysDate(), 30).ToString());
                        Query = Query.Replace("@Days-090", Date.DaySub(Bf.SysDate(), 90).ToString());
                        Query = Query.Replace("@Days-120", Date.DaySub(Bf.SysDate(), 120).ToString());
                        Query = Query.Replace("@Days-360", Date.DaySub(Bf.SysDate(), 360).ToString());
                        Query = Query.Replace("@Days-390", Date.DaySub(Bf.SysDate(), 390).ToString());

                        // The month tokens are replaced longest first; replacing "@Month-03" first
                        // would turn "@Month-03f" into the month value followed by a literal "f".
                        if (Query.IndexOf("@Month-03") > 0)
                        {
                            int  m;
                            int FD;
                            int LD;
                            // m is CSDate.MonthSub of today with arguments 4 and 0. FD and LD are
                            // the values MonthFirst and MonthLast return for m, and they are
                            // substituted for the f and t tokens.
                            m  = Date.MonthSub(Bf.SysDate(), 4, 0);
                            FD = Date.MonthFirst(m);
                            LD = Date.MonthLast(m);

                            Query = Query.Replace("@Month-03f", FD.ToString());
                            Query = Query.Replace("@Month-03t", LD.ToString());
                            Query = Query.Replace("@Month-03", m.ToString());
                        }

                        if (Query != "")
                        {
                            // Each query opens its own connection and transaction with a
                            // 300-second command timeout, so a single statement may run for up to
                            // five minutes before timing out.
                            D.Open();
                            D.BeginTransaction();
                            D.cmd.CommandTimeout = 300;
                            try
                            {
                                D.Execute(Query);

                                D.Commit();
                            }
                            catch
                            {
                                // An exception rolls back only this query. The loop carries on
                                // with the next key, and the completion message below is shown in
                                // either case.
                                D.Rollback();
                            }
                            D.Close();
                            OnlineDefine.Console.DisplayMessage("Query Complete.=" + Query);
                        }
                    }
                }

                if (File.Exists(Bf.LocalPath(Bf.DataFolder + "\\Server\\UpdateData.txt")))
                {
                    // The script is copied to a name stamped with the current date and time and
                    // then deleted, so it runs once; placing a new UpdateData.txt triggers another
                    // run on the next start.
                    Bf.CopyFile(Bf.DataFolder + "\\Server\\UpdateData.txt", Bf.DataFolder + "\\Server\\UpdateData_" + Bf.SysDate() + "_" + Bf.SysTime() + ".txt");
                    Bf.DeleteFile(Bf.DataFolder + "\\Server\\UpdateData.txt");
                }
                return (true);
            }
            catch (System.Exception Ex)
            {
                // Errors are logged with the method name, and the caller receives Bf.Errorlog's
                // return value.
                return (Bf.Errorlog(Ex, "UpdateData"));
            }
        }

        ///  <summary>フォルダの存在確認と作成</summary>
        private static void FolderCheck()
        {
            try
            {
                string ALLS = "";
                string FolderName = "";

                //----------------------------------------------------------------
                // 会社関連保存フォルダ
                //----------------------------------------------------------------
                FolderName = OnlineDefine.Console.GetCompanyFolder();
                // Each folder path comes from the console. A missing folder is created and its
                // path is written to the Folder section of Optionini, while an existing folder is
                // left as it is and not written back.
                if (!Directory.Exists(FolderName))
                {
                    Bf.CreateFolder(FolderName);
                    Bf.PutSetting("Folder", "Company", FolderName, Bf.Optionini);
                    OnlineDefine.Console.DisplayMessage("会社関連保存フォルダを作成しました。" + FolderName);
                }
                ALLS = ALLS  + "\r\n" + FolderName;

                //----------------------------------------------------------------
                // 店舗関連保存フォルダ
                //----------------------------------------------------------------
                FolderName =  OnlineDefine.Console.GetShopFolder();
                if (!Directory.Exists(FolderName))
                {
                    Bf.CreateFolder(FolderName);
                    Bf.PutSetting("Folder", "Shop", FolderName, Bf.Optionini);
                    OnlineDefine.Console.DisplayMessage("店舗関連保存フォルダを作成しました。" + FolderName);
                }
                ALLS = ALLS  + "\r\n" + FolderName;

                //----------------------------------------------------------------
                // 商品関連保存フォルダ
                //----------------------------------------------------------------
                FolderName = OnlineDefine.Console.GetGoodsFolder();
                if (!Directory.Exists(FolderName))
                {
                    Bf.CreateFolder(FolderName);
                    Bf.PutSetting("Folder", "Goods", FolderName, Bf.Optionini);
                    OnlineDefine.Console.DisplayMessage("商品関連保存フォルダを作成しました。" + FolderName);
                }
                ALLS = ALLS  + "\r\n" + FolderName;

                //----------------------------------------------------------------
                // 商品メニュー関連保存フォルダ
                //----------------------------------------------------------------
                FolderName = OnlineDefine.Console.GetGoodsMenuFolder();
                if (!Directory.Exists(FolderName))
                {
                    Bf.CreateFolder(FolderName);
                    Bf.PutSetting("Folder", "GoodsMenu", FolderName, Bf.Optionini);
                    OnlineDefine.Console.DisplayMessage("商品メニュー関連保存フォルダを作成しました。" + FolderName);
                }
                ALLS = ALLS  + "\r\n" + FolderName;

                //----------------------------------------------------------------
                // スクリーンセイバー保存フォルダ
                //----------------------------------------------------------------
                FolderName = OnlineDefine.Console.GetScreenFolder();
                if (!Directory.Exists(FolderName))
                {
                    Bf.CreateFolder(FolderName);
                    Bf.PutSetting("Folder", "Screen", FolderName, Bf.Optionini);
                    OnlineDefine.Console.DisplayMessage("スクリーンセイバー保存フォルダを作成しました。" + FolderName);
                }
                ALLS = ALLS  + "\r\n" + FolderName;

                //----------------------------------------------------------------
                // その他保存フォルダ
                //----------------------------------------------------------------
                FolderName = OnlineDefine.Console.GetEtcFolder();
                if (!Directory.Exists(FolderName))
                {
                    Bf.CreateFolder(FolderName);
                    Bf.PutSetting("Folder", "Etc", FolderName, Bf.Optionini);
                    OnlineDefine.Console.DisplayMessage("その他保存フォルダを作成しました。" + FolderName);
                }
                ALLS = ALLS  + "\r\n" + FolderName;


                // After the folders, Mx950Proc runs with the configured company and shop,
                // ExecuteMode 1 and Mode 0, inside a transaction on D that is committed here.
                Mx950i M = new Mx950i();
                Mx950s S = new Mx950s();
                M.t.B.ExecCompany = Global.Company;
                M.t.B.ExecShop = Global.Shop;
                M.t.B.ExecuteMode = 1;
                M.t.Mode = 0;

                BData D = new BData();
                D.Open();
                D.BeginTransaction();

                S.Mx950Proc(null, D, M);

                D.Commit();
                D.Close();
            }
            catch (Exception Ex)
            {
                // Any failure, whether in creating a folder or in Mx950Proc, is logged and the
                // remaining steps are skipped; TimeChanged still clears FirstRun, so FolderCheck
                // is not attempted again.
                Bf.Errorlog(Ex, "Program.FolderCheck");
            }
        }

        /// <summary>時報処理（毎分）</summary>
        public static void TimeChanged(object sender, EventArgs e)
        {
            try
            {
                int HHMM;

                // Because the first event only runs FolderCheck, the folders exist before any
                // scheduled job; later events skip this branch, since FirstRun stays false.
                if (FirstRun)
                {
                    FolderCheck();
                    FirstRun = false;
                    return;
                }

                // Auto close runs when HHMM equals 400 and auto start when it equals 410, each
                // only if Bf.GetPassword() is non-empty and equals Global.PasswordFix. When the
                // password test fails at 400 or 410, the event falls through to the normal
                // rotation.
                HHMM = Bf.SysTimeHHMM();

                if ((HHMM == 400) && (Bf.GetPassword() != "") && (Bf.GetPassword() == Global.PasswordFix))
                {
                    Rx900s X = new Rx900s();
                    ThreadPool.QueueUserWorkItem(X.Rx900AutoClose);
                }
                else if ((HHMM == 410) && (Bf.GetPassword() != "") && (Bf.GetPassword() == Global.PasswordFix))
                {
                    Rx900s X = new Rx900s();
                    ThreadPool.QueueUserWorkItem(X.Rx900AutoStart);
                }
                else
                {
                    // While an Rx900s job is running nothing new is queued and RunCycle keeps its
                    // value; a pending Rip900s job takes priority over the rotation without
                    // advancing it.
                    if (!Rx900s.NowExecuting)
                    {
                        if ((Rip900s.ExecLGMenu) || (Rip900s.ExecLGoods))
                        {
                            Rip900s I = new Rip900s();
                            ThreadPool.QueueUserWorkItem(I.Execute);
                        }
                        else
                        {
                            // With AutoDelivery 1, successive events queue Rx240s, Rx940s,
                            // Mx930Timer and Rx940s, then Rx240s again. With AutoDelivery 0, the
                            // second and fourth events queue nothing but still advance RunCycle.
                            if (RunCycle == 0)
                            {
                                Rx240s X = new Rx240s();
                                ThreadPool.QueueUserWorkItem(X.Execute);
                                RunCycle = 1;
                            }
                            else if (RunCycle == 1)
                            {
                                // AutoDelivery is re-read from System.ini on each of these turns,
                                // so a change takes effect without a restart; only the values 1
                                // and 2 enable delivery.
                                int S = Bf.GetSetting("Batch", "AutoDelivery", 0, Bf.Systemini);
                                if ((S == 1) || (S == 2))
                                {
                                    Rx940s X = new Rx940s();
                                    // Jobs are queued to the thread pool and this handler does not
                                    // wait for them, so a job may still be running when a later
                                    // event queues another.
                                    ThreadPool.QueueUserWorkItem(X.Execute);
                                }
                                RunCycle = 2;
                            }
                            else if (RunCycle == 2)
                            {
                                Mx930s X = new Mx930s();
                                ThreadPool.QueueUserWorkItem(X.Mx930Timer);
                                RunCycle = 3;
                            }
                            else if (RunCycle == 3)
                            {
                                int S = Bf.GetSetting("Batch", "AutoDelivery", 0, Bf.Systemini);
                                if ((S == 1) || (S == 2))
                                {
                                    Rx940s X = new Rx940s();
                                    ThreadPool.QueueUserWorkItem(X.Execute);
                                }
                                RunCycle = 0;
                            }
                        }
                    }

                    // The queue list is created on first use so the Count check cannot hit a null.
                    // Pending Rx110 sends are checked on every event except the 400 and 410
                    // matches, including while Rx900s is running.
                    if (CommonEx.Rx110Q == null) { CommonEx.Rx110Q = new List<Rx110Send>(); }

                    // 送信不要はRx110Qのカウントが無くなる
                    if (CommonEx.Rx110Q.Count > 0) { CommonEx.CheckRx110Send(); }
                }
            }
            catch (Exception Ex)
            {
                // Exceptions are logged with the method name, and the next clock event runs
                // normally.
                Bf.Errorlog(Ex, "Program.TimeChanged");
            }
        }
    }
}
