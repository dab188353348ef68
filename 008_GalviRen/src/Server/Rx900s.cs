/*
 * Runs a shop's daily open and close, plus stand-alone backup and restore, either for a socket
 * request or from the automatic start and close entry points. Rx900Socket decodes a request,
 * checks the user, opens a transactional BData connection and dispatches on rx900i.t.Mode to
 * Rx900Open, Rx900Close, Rx900Backup or Rx900Restore. Each of those works through a fixed series
 * of steps and reports every step through Rx900Send and the console. Open and close commit and
 * close the caller's connection before compaction and backup, which act on the database file and
 * data folder directly, and then open a fresh connection for the remaining steps. Results travel
 * back in rx900i.h, and the static NowExecuting flag stays true while an open or close runs.
 */
namespace GalviRen.Server
{
    using GalviRen.Common;
    using GalviRen.Compute;
    using GalviRen.Data;
    using GalviRen.Interface;
    using System;
    using System.IO;
    using System.Net;
    using System.Text;
    using System.Windows.Forms;

    /// <summary>
    /// Each instance captures its stamp date and time once, in the constructor. Rx900AutoClose and
    /// Rx900AutoStart create one instance before their shop loop, so every shop processed in one
    /// run carries the same UpdateDate and UpdateTime.
    /// </summary>
    public class Rx900s
    {
        /// <summary>
        /// _currAddress and _currPort are filled from the remote endpoint in Rx900Socket and passed
        /// on to CSLogin.Update; no other method here reads them.
        /// </summary>
        private string _currAddress = "";
        /// <summary>
        /// _currDate and _currTime feed every UpdateDate/UpdateTime written by the open and close
        /// updates, the OpenTime and CloseTime set on LShop, and the customer history rows, so
        /// these values do not move while a long run executes.
        /// </summary>
        private int _currDate = 0;
        private string _currPort = "";
        private int _currTime = 0;
        /// <summary>
        /// Static and public, so every instance shares it. Rx900Open and Rx900Close set it on entry
        /// and clear it in their finally blocks, so it returns to false after early returns and
        /// exceptions as well as after success.
        /// </summary>
        public static bool NowExecuting = false;

        public Rx900s()
        {
            this._currDate = Bf.SysDate();
            this._currTime = Bf.SysTime();
        }

        /// <summary>
        /// Copies the data folder into rx900i.t.Backup, replacing whatever that folder held. A null
        /// or empty Backup value skips all work and returns true. The folder must resolve inside
        /// the executable folder (InExePath); otherwise rx900i.h.B gets an error result and false
        /// is returned before anything on disk is touched. The update and response parameters are
        /// not used, which lets callers pass a connection they have already closed and set to null.
        /// </summary>
        public bool Backup(Sockets ssocket, BData update, Rx900i rx900i, StringBuilder response)
        {
            try
            {
                bool flag = true;
                string backupFolder = rx900i.t.Backup;
                if ((backupFolder != null) && (backupFolder != ""))
                {
                    if (!this.InExePath(backupFolder))
                    {
                        rx900i.h.B = rx900i.SetResult("Rx900", "S", 0x270f, "(Backup) バックアップフォルダは実行フォルダの中を指定して下さい。( " + backupFolder + " )");
                        return false;
                    }
                    // The setting is written with the folder text as received, before %ExePath is
                    // expanded on the next line, so Common.ini keeps the token rather than the
                    // resolved path. The key name is used exactly as spelled.
                    Bf.PutSetting("BackupService", "LocakBackupFolder", rx900i.t.Backup, Bf.DataFolder + @"\Common.ini");
                    backupFolder = backupFolder.Replace("%ExePath", Application.StartupPath);
                    string dataFolder = Bf.DataFolder;
                    // The target folder is removed before the data folder is copied into it, so
                    // the order of these two calls matters for what the backup folder holds
                    // afterwards.
                    Bf.DeleteFolder(backupFolder);
                    Bf.CopyFoler(dataFolder, backupFolder + @"\", true);
                    // BsRequest.LocalBackupFolder receives the expanded path only after the copy
                    // has returned without an exception.
                    BsRequest.LocalBackupFolder = backupFolder;
                }
                return flag;
            }
            catch (Exception exception)
            {
                // An exception from any step, including the delete or copy, is placed in
                // rx900i.h.B with its message, and the return value comes from Bf.Errorlog.
                rx900i.h.B = rx900i.SetResult("Rx900", "S", 0x270f, exception.Message);
                return Bf.Errorlog(exception);
            }
        }

        // バックアップフォルダは実行フォルダ(%ExePath)の中に限る
        private bool InExePath(string folder)
        {
            // The startup path is normalised and given exactly one trailing separator, so a
            // sibling folder with a longer name cannot pass the prefix test. Example: startup
            // C:\App becomes C:\App\; %ExePath\Bak resolves to C:\App\Bak and passes,
            // C:\AppOld\Bak fails, and C:\App itself fails because it lacks the trailing
            // separator.
            string exePath = Path.GetFullPath(Application.StartupPath).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // GetFullPath collapses .. segments before the test, so %ExePath\..\Other resolves
            // outside the folder and is rejected. This StartsWith overload is culture-sensitive
            // and case-sensitive, so a path that differs from the startup path only in letter case
            // does not match.
            return Path.GetFullPath(Bf.LocalPath(folder.Replace("%ExePath", Application.StartupPath))).StartsWith(exePath);
        }

        /// <summary>
        /// Fails the close when live orders remain for the shop on the company's current business
        /// date (LCompany TDate). It counts iOrderHead rows with Recid 0 whose OStatus is neither 7
        /// nor 9. A count of 0 passes and returns true; any positive count is sent to the client in
        /// an error line and false is returned. Rx900Close calls this only when rx900i.t.Exec8 is
        /// 0.
        /// </summary>
        public bool CloseCheck(Sockets ssocket, BData update, Rx900i rx900i, StringBuilder response)
        {
            string str = "";
            BData data = new BData();
            LCompany company = new LCompany();
            try
            {
                if (!company.Get(data, rx900i.t.Company))
                {
                    this.Rx900Send(ssocket, rx900i, 9, 1, 100, "E", "会社情報の取得ができません。( Company=" + rx900i.t.Company + " )");
                    rx900i.h.B = rx900i.SetResult("Rx900", "S", 9600, "(TableSet:1) (会社情報取得エラー/LCompany:" + rx900i.t.Company + ")");
                    return false;
                }
                str = "Select Count(*) From iOrderHead";
                str = str + " Where Company=" + rx900i.t.Company;
                str = str + " And   Shop=" + rx900i.t.Shop;
                str = str + " And   GDate=" + company.F.TDate;
                str = (str + " And  (OStatus<>7 And OStatus<>9)") + " And   Recid=0";
                data.ExecuteReader(str);
                // When Read returns false no count is available, and that case passes like a count
                // of zero.
                if (data.Read() && (data.ToInt32(0) > 0))
                {
                    this.Rx900Send(ssocket, rx900i, 9, 1, 100, "E", "未清算の注文があります。( " + data.ToInt32(0) + " )");
                    rx900i.h.B = rx900i.SetResult("Rx900", "S", 0x2591, "");
                    return false;
                }
                this.Rx900Send(ssocket, rx900i, 9, 1, 10, "I", "未清算の注文はありません。( 正常 )");
                data.Close();
                return true;
            }
            catch (Exception exception)
            {
                rx900i.h.B = rx900i.SetResult("Rx900", "S", 0x270f, exception.Message);
                return Bf.Errorlog(exception, "Rx900s.CloseCheck");
            }
            finally
            {
                // The finally block closes data on every path, including the early returns and
                // exceptions, in addition to the close before the normal return.
                data.Close();
                data = null;
            }
        }

        /// <summary>
        /// Compacts the database through JRO's CompactDatabase, which writes a compacted copy to a
        /// second file whose name has Old inserted before the .mdb extension. The copy is then
        /// swapped into place: delete the original, copy the compacted file over the original name,
        /// delete the temporary file. Rx900Open, Rx900Close and Rx900Backup commit and close their
        /// own connection before calling this. An exception, for example from a file still in use,
        /// is placed in rx900i.h.B and the Errorlog result is returned.
        /// </summary>
        public bool Compact(Sockets ssocket, BData update, Rx900i rx900i, StringBuilder response)
        {
            try
            {
                string dBConnection = Bf.GetDBConnection();
                string dBName = Bf.DBName;
                // Two Replace calls cover both letter cases of the extension; for example Shop.mdb
                // becomes ShopOld.mdb in the destination connection text.
                string str3 = dBConnection.Replace(".MDB", "Old.MDB");
                str3 = str3.Replace(".mdb", "Old.mdb");
                string path = dBName.Replace(".MDB", "OLD.MDB");
                path = path.Replace(".mdb", "Old.mdb");
                // A temporary file left by an earlier run is removed first, because
                // CompactDatabase will not write over an existing destination; File.Delete does
                // nothing when the file is absent.
                File.Delete(path);
                // The engine-type setting is appended to the destination connection string, so the
                // compacted copy is written in that Jet format.
                new JRO.JetEngineClass().CompactDatabase(dBConnection, str3 + "Jet OLEDB:Engine Type=5");
                // Between these steps the data exists only in the compacted copy; if the copy
                // throws, the temporary file stays in place and the catch below reports the error.
                File.Delete(dBName);
                File.Copy(path, dBName, true);
                File.Delete(path);
                return true;
            }
            catch (Exception exception)
            {
                rx900i.h.B = rx900i.SetResult("Rx900", "S", 0x270f, exception.Message);
                return Bf.Errorlog(exception);
            }
        }

        /// <summary>
        /// Rebuilds the customer transaction log for the company's business date. It deletes
        /// iCustLog rows whose TDate equals LCompany TDate, commits, and then adds one log row per
        /// live order (Recid 0) that carries a customer number. All writes go through the caller's
        /// update connection. At the end it commits and begins a new transaction so the caller can
        /// keep using update.
        /// </summary>
        public bool ExecuteHistory(Sockets ssocket, BData update, Rx900i rx900i, StringBuilder response)
        {
            BData data = new BData();
            try
            {
                string str = "";
                LCompany company = new LCompany();
                IOrderHead head = new IOrderHead();
                ICustomer customer = new ICustomer();
                ICustLog log = new ICustLog();
                if (!company.Get(rx900i.t.Company))
                {
                    this.Rx900Send(ssocket, rx900i, 9, 1, 100, "E", "会社情報の取得ができません。( Company=" + rx900i.t.Company + " )");
                    rx900i.h.B = rx900i.SetResult("Rx900", "S", 9600, "(ExecuteHistory:1) (会社情報取得エラー/LCompany:" + rx900i.t.Company + ")");
                    return false;
                }
                // The delete filters on TDate only, so it removes that date's rows for every
                // company in the table.
                str = "Delete From iCustLog Where TDate=" + company.F.TDate;
                if (!update.Execute(str))
                {
                    this.Rx900Send(ssocket, rx900i, 9, 1, 100, "E", "取引履歴の削除処理でエラーが発生しました。");
                    rx900i.h.B = rx900i.SetResult("Rx900", "S", 0x2580, "(ExecuteHistory:2) (取引履歴の削除処理でエラーが発生しました。)");
                    return false;
                }
                // The delete is committed before any insert runs, so a later insert failure still
                // leaves the old rows removed.
                update.Commit();
                update.BeginTransaction();
                // The rows are read through the separate BData data, so this reader stays open
                // while the inserts go through update.
                str = "Select * From iOrderHead Where Recid=0 And CustNo<>0";
                data.ExecuteReader(str);
                while (data.Read())
                {
                    head.F = head.DataToStruct(data);
                    log.StructInitialize(head.F.Company, head.F.CustNo, 1, head.F.OrderNo);
                    log.F.Shop = head.F.Shop;
                    log.F.Version = 1;
                    // Example: ComingAdultM 2, ComingAdultW 1, ComingChildM 1 and ComingChildW 0
                    // give People 4.
                    log.F.People = ((head.F.ComingAdultM + head.F.ComingAdultW) + head.F.ComingChildM) + head.F.ComingChildW;
                    // The log's TDate comes from each order's own GDate, not from the company date
                    // used for the delete above.
                    log.F.TDate = head.F.GDate;
                    log.F.TKin = (int) head.F.AdjustKin;
                    // Stamps come from the instance fields, so every row written by one run
                    // carries the same date and time; UpdateUser is fixed at 0.
                    log.F.UpdateDate = this._currDate;
                    log.F.UpdateTime = this._currTime;
                    log.F.UpdateUser = 0;
                    // On a failed insert the method returns false with the rows inserted so far
                    // still pending in update's open transaction; Rx900Close commits update after
                    // this call whatever it returns.
                    if (!log.Insert(update, log.F))
                    {
                        this.Rx900Send(ssocket, rx900i, 9, 1, 100, "E", "取引履歴の作成処理でエラーが発生しました。");
                        rx900i.h.B = rx900i.SetResult("Rx900", "S", 0x2580, "(ExecuteHistory:3) (取引履歴の作成処理でエラーが発生しました。)");
                        return false;
                    }
                }
                update.Commit();
                update.BeginTransaction();
                return true;
            }
            catch (Exception exception)
            {
                // The exception is logged under the label ExecuteSummary, and rx900i.h.B is not
                // changed on this path.
                return Bf.Errorlog(exception, "ExecuteSummary");
            }
        }

        /// <summary>
        /// Runs up to 63 SQL statements read from the section named by key in Server\Batch.ini,
        /// under entry names 0001 to 0063. Each statement has its date placeholders filled in and
        /// then runs on its own open, transaction, commit and close, with a console line
        /// afterwards. Blank or missing entries are skipped, so the numbering may have gaps. An
        /// exception from any statement stops the loop and returns the Errorlog result, leaving the
        /// statements before it committed.
        /// </summary>
        public bool ExecuteQuery(string key)
        {
            try
            {
                BData data = new BData();
                CSDate date = new CSDate();
                string setting = Bf.GetSetting(key, "Run", "", Bf.DataFolder + @"\Server\Batch.ini");
                // Run set to NO, in any letter case, skips every entry and returns true.
                if (setting.ToUpper() == "NO")
                {
                    OnlineDefine.Console.DisplayMessage("BackUp Skip....");
                    return true;
                }
                string str2 = "";
                // 0x40 is the exclusive bound, so i runs from 1 to 63 and is formatted as 0001 to
                // 0063.
                for (int i = 1; i < 0x40; i++)
                {
                    int num4;
                    int num5;
                    int num6;
                    str2 = Bf.GetSetting(key, i.ToString("0000"), "", Bf.DataFolder + @"\Server\Batch.ini");
                    if (str2 != "")
                    {
                        // Each @Days-nnn placeholder becomes the value date.DaySub returns for the
                        // current Bf.SysDate() value and that offset; only the seven offsets
                        // listed are recognised, and any other @Days text stays in the SQL as
                        // written.
                        str2 = str2.Replace("@SysDate", Bf.SysDate().ToString());
                        str2 = str2.Replace("@SysTime", Bf.SysTime().ToString());
                        str2 = str2.Replace("@Days-001", date.DaySub(Bf.SysDate(), 1).ToString());
                        str2 = str2.Replace("@Days-015", date.DaySub(Bf.SysDate(), 15).ToString());
                        str2 = str2.Replace("@Days-030", date.DaySub(Bf.SysDate(), 30).ToString());
                        str2 = str2.Replace("@Days-090", date.DaySub(Bf.SysDate(), 90).ToString());
                        str2 = str2.Replace("@Days-120", date.DaySub(Bf.SysDate(), 120).ToString());
                        str2 = str2.Replace("@Days-360", date.DaySub(Bf.SysDate(), 360).ToString());
                        str2 = str2.Replace("@Days-390", date.DaySub(Bf.SysDate(), 390).ToString());
                        // The @Month-03 tokens use the value from date.MonthSub(Bf.SysDate(), 4,
                        // 0) and its MonthFirst and MonthLast values. The f and t forms are
                        // replaced before the bare token because @Month-03 is a prefix of both; in
                        // the other order @Month-03f would turn into the month value followed by a
                        // stray f.
                        if (str2.IndexOf("@Month-03") > 0)
                        {
                            num4 = date.MonthSub(Bf.SysDate(), 4, 0);
                            num5 = date.MonthFirst(num4);
                            num6 = date.MonthLast(num4);
                            str2 = str2.Replace("@Month-03f", num5.ToString());
                            str2 = str2.Replace("@Month-03t", num6.ToString());
                            str2 = str2.Replace("@Month-03", num4.ToString());
                        }
                        if (str2 != "")
                        {
                            data.Open();
                            data.BeginTransaction();
                            // CommandTimeout is measured in seconds, so a single statement may run
                            // for up to five minutes before the command times out.
                            data.cmd.CommandTimeout = 300;
                            data.Execute(str2);
                            data.Commit();
                            data.BeginTransaction();
                            data.Close();
                            OnlineDefine.Console.DisplayMessage("Query Complete.=" + str2);
                        }
                    }
                }
                return true;
            }
            catch (Exception exception)
            {
                return Bf.Errorlog(exception, "ExecuteQuery");
            }
        }

        /// <summary>
        /// Exports rows to tab-separated text files and runs delete statements, driven by up to 98
        /// numbered entries in the key section of Server\Batch.ini. For number nnnn, nnnnSave holds
        /// a SELECT, nnnnFileName the output file name and nnnnDelete a statement to execute.
        /// Within each number the export runs before the delete, so rows can be written out before
        /// they are removed. Either half may be blank and is then skipped on its own. Placeholders
        /// are filled the same way as in ExecuteQuery, and an exception ends the whole run through
        /// the catch.
        /// </summary>
        public bool ExecuteSaveAndDelete(string key)
        {
            try
            {
                BData data = new BData();
                CSDate date = new CSDate();
                string str = "";
                // SaveFilePath defaults to C: when the entry is absent. Here %ExePath expands to
                // Bf.DataFolder, while Backup and Restore expand it to the application startup
                // path.
                string str2 = Bf.GetSetting(key, "SaveFilePath", @"C:", Bf.DataFolder + @"\Server\Batch.ini");
                string fileName = "";
                string path = "";
                str2 = str2.Replace("%ExePath", Bf.DataFolder);
                // The output folder is created when it does not exist yet.
                if (!Directory.Exists(Bf.LocalPath(str2)))
                {
                    Bf.CreateFolder(str2);
                }
                int num = 0;
                StringBuilder builder = new StringBuilder();
                // 0x63 is the exclusive bound, so entries 0001 to 0098 are read.
                for (int i = 1; i < 0x63; i++)
                {
                    int num3;
                    str = Bf.GetSetting(key, i.ToString("0000") + "Save", "", Bf.DataFolder + @"\Server\Batch.ini");
                    if (str != "")
                    {
                        StreamWriter writer;
                        int num4;
                        int num5;
                        int num6;
                        fileName = Bf.GetSetting(key, i.ToString("0000") + "FileName", "", Bf.DataFolder + @"\Server\Batch.ini");
                        // Example: if MonthSub returns 12345678, the eight-digit form keeps its
                        // first six characters, so @Month-03 in the file name becomes 123456. The
                        // test looks at the query text, so the file name token is replaced only
                        // when the Save query contains @Month-03 as well.
                        if (str.IndexOf("@Month-03") > 0)
                        {
                            num3 = date.MonthSub(Bf.SysDate(), 4, 0);
                            fileName = fileName.Replace("@Month-03", num3.ToString("00000000").Substring(0, 6));
                        }
                        path = str2 + @"\" + fileName;
                        // The writer opens in append mode, so running the same entry again adds
                        // lines to an existing file instead of replacing it.
                        writer = new StreamWriter(Bf.LocalPath(path), true);
                        str = str.Replace("@SysDate", Bf.SysDate().ToString());
                        str = str.Replace("@SysTime", Bf.SysTime().ToString());
                        str = str.Replace("@Days-001", date.DaySub(Bf.SysDate(), 1).ToString());
                        str = str.Replace("@Days-015", date.DaySub(Bf.SysDate(), 15).ToString());
                        str = str.Replace("@Days-030", date.DaySub(Bf.SysDate(), 30).ToString());
                        str = str.Replace("@Days-090", date.DaySub(Bf.SysDate(), 90).ToString());
                        str = str.Replace("@Days-120", date.DaySub(Bf.SysDate(), 120).ToString());
                        str = str.Replace("@Days-360", date.DaySub(Bf.SysDate(), 360).ToString());
                        str = str.Replace("@Days-390", date.DaySub(Bf.SysDate(), 390).ToString());
                        if (str.IndexOf("@Month-03") > 0)
                        {
                            num3 = date.MonthSub(Bf.SysDate(), 4, 0);
                            num4 = date.MonthFirst(num3);
                            num5 = date.MonthLast(num3);
                            str = str.Replace("@Month-03f", num4.ToString());
                            str = str.Replace("@Month-03t", num5.ToString());
                            str = str.Replace("@Month-03", num3.ToString());
                        }
                        // num counts the rows exported for this entry only and is reset for each
                        // Save entry.
                        num = 0;
                        data.ExecuteReader(str);
                        while (data.Read())
                        {
                            num++;
                            // Columns are joined with tabs after conversion by data.ConvString,
                            // one output line per row; the builder is emptied after each line and
                            // reused for the next.
                            for (num6 = 0; num6 < data.dr.FieldCount; num6++)
                            {
                                if (num6 != 0)
                                {
                                    builder.Append("\t");
                                }
                                builder.Append(data.ConvString(num6));
                            }
                            writer.WriteLine(builder.ToString());
                            builder.Remove(0, builder.Length);
                        }
                        // Reader and writer are closed once every row is written, and the console
                        // gets the file name, the row count and the executed query.
                        data.Close();
                        writer.Close();
                        OnlineDefine.Console.DisplayMessage("SaveAndDelete fileName=" + fileName + " Count=" + num.ToString());
                        OnlineDefine.Console.DisplayMessage("Save   Query Complete.=" + str);
                    }
                    // The Delete entry is read for every number, even when its Save entry was
                    // blank.
                    str = Bf.GetSetting(key, i.ToString("0000") + "Delete", "", Bf.DataFolder + @"\Server\Batch.ini");
                    if (str != "")
                    {
                        int num7;
                        int num8;
                        str = str.Replace("@SysDate", Bf.SysDate().ToString());
                        str = str.Replace("@SysTime", Bf.SysTime().ToString());
                        str = str.Replace("@Days-001", date.DaySub(Bf.SysDate(), 1).ToString());
                        str = str.Replace("@Days-015", date.DaySub(Bf.SysDate(), 15).ToString());
                        str = str.Replace("@Days-030", date.DaySub(Bf.SysDate(), 30).ToString());
                        str = str.Replace("@Days-090", date.DaySub(Bf.SysDate(), 90).ToString());
                        str = str.Replace("@Days-120", date.DaySub(Bf.SysDate(), 120).ToString());
                        str = str.Replace("@Days-360", date.DaySub(Bf.SysDate(), 360).ToString());
                        str = str.Replace("@Days-390", date.DaySub(Bf.SysDate(), 390).ToString());
                        if (str.IndexOf("@Month-03") > 0)
                        {
                            num3 = date.MonthSub(Bf.SysDate(), 4, 0);
                            num7 = date.MonthFirst(num3);
                            num8 = date.MonthLast(num3);
                            str = str.Replace("@Month-03f", num7.ToString());
                            str = str.Replace("@Month-03t", num8.ToString());
                            str = str.Replace("@Month-03", num3.ToString());
                        }
                        // Each delete commits in its own transaction on a freshly opened
                        // connection.
                        data.Open();
                        data.BeginTransaction();
                        data.Execute(str);
                        data.Commit();
                        data.Close();
                        OnlineDefine.Console.DisplayMessage("Delete Query Complete.=" + str);
                    }
                }
                return true;
            }
            catch (Exception exception)
            {
                return Bf.Errorlog(exception, "ExecuteSaveAndDelete");
            }
        }

        /// <summary>
        /// Moves the day's orders into the stock tables and produces the day's results. It deletes
        /// the company's iOrderStockH and iOrderStockD rows for LCompany TDate, copies every
        /// iOrderHead and iOrderDetail row across, runs Rx930Proc four times, and then empties
        /// iOrderHead and iOrderDetail. The steps commit one by one through the caller's update, so
        /// a failure part-way leaves the earlier steps committed. Rx900Open moves these stock rows
        /// back when a shop is reopened for the same business date.
        /// </summary>
        public bool ExecuteSummary(Sockets ssocket, BData update, Rx900i rx900i, StringBuilder response)
        {
            try
            {
                string str = "";
                LCompany comp = new LCompany();
                if (!comp.Get(rx900i.t.Company))
                {
                    this.Rx900Send(ssocket, rx900i, 9, 1, 100, "E", "会社情報の取得ができません。( Company=" + rx900i.t.Company + " )");
                    rx900i.h.B = rx900i.SetResult("Rx900", "S", 9600, "(ExecuteSummary:1) (会社情報取得エラー/LCompany:" + rx900i.t.Company + ")");
                    return false;
                }
                str = "Delete From iOrderStockH ";
                str = str + " Where Company=" + rx900i.t.Company;
                str = str + " And   GDate=" + comp.F.TDate;
                if (!update.Execute(str))
                {
                    this.Rx900Send(ssocket, rx900i, 9, 1, 100, "E", "注文蓄積テーブル(ヘッダ)への削除処理でエラーが発生しました。");
                    rx900i.h.B = rx900i.SetResult("Rx900", "S", 0x2580, "(ExecuteSummary:2) (注文蓄積テーブル(ヘッダ)への削除処理でエラーが発生しました。)");
                    return false;
                }
                update.Commit();
                update.BeginTransaction();
                // The copy has no Where clause and takes every row in iOrderHead; only the delete
                // before it is limited to the company and date.
                str = "Insert Into iOrderStockH Select * From iOrderHead";
                if (!update.Execute(str))
                {
                    this.Rx900Send(ssocket, rx900i, 9, 1, 100, "E", "注文蓄積テーブル(ヘッダ)の転記処理でエラーが発生しました。");
                    rx900i.h.B = rx900i.SetResult("Rx900", "S", 0x2580, "(ExecuteSummary:2) (注文蓄積テーブル(ヘッダ)への転記処理でエラーが発生しました。)");
                    return false;
                }
                update.Commit();
                update.BeginTransaction();
                // The detail delete and the detail copy share one transaction and are committed
                // together after the copy.
                str = "Delete From iOrderStockD ";
                str = str + " Where Company=" + rx900i.t.Company;
                str = str + " And   GDate=" + comp.F.TDate;
                if (!update.Execute(str))
                {
                    this.Rx900Send(ssocket, rx900i, 9, 1, 100, "E", "注文蓄積テーブル(ヘッダ)への削除処理でエラーが発生しました。");
                    rx900i.h.B = rx900i.SetResult("Rx900", "S", 0x2580, "(ExecuteSummary:2) (注文蓄積テーブル(ヘッダ)への削除処理でエラーが発生しました。)");
                    return false;
                }
                str = "Insert Into iOrderStockD Select * From iOrderDetail";
                if (!update.Execute(str))
                {
                    this.Rx900Send(ssocket, rx900i, 9, 1, 100, "E", "注文蓄積テーブル(明細)への転記処理でエラーが発生しました。");
                    rx900i.h.B = rx900i.SetResult("Rx900", "S", 0x2580, "(ExecuteSummary:3) (注文蓄積テーブル(明細)への転記処理でエラーが発生しました。)");
                    return false;
                }
                update.Commit();
                update.BeginTransaction();
                // The four Rx930Proc calls happen while iOrderHead and iOrderDetail still hold the
                // day's rows; those tables are cleared only after the last call succeeds.
                Rx930s rxs = new Rx930s();
                Rx930i requestData = new Rx930i();
                // The same request object is reused for all four calls; every field is set again
                // before each call and only Mode changes, in the order 3, 4, 2, 5. Each call gets
                // the shared update connection and the caller's response builder.
                requestData.t.B.ExecuteMode = 1;
                requestData.t.B.Transaction = "Rx930";
                requestData.t.Function = 3;
                requestData.t.Mode = 3;
                requestData.t.Company = rx900i.t.Company;
                requestData.t.Shop = rx900i.t.Shop;
                requestData.t.GDateF = comp.F.TDate;
                requestData.t.GDateT = comp.F.TDate;
                requestData.t.TimeKbn = 0;
                if (!rxs.Rx930Proc(ssocket, update, requestData, response))
                {
                    // On failure the result header Rx930Proc produced is copied into rx900i.h.B,
                    // so the client sees that error.
                    rx900i.h.B = requestData.h.B;
                    return false;
                }
                update.Commit();
                update.BeginTransaction();
                requestData.t.B.ExecuteMode = 1;
                requestData.t.B.Transaction = "Rx930";
                requestData.t.Function = 3;
                requestData.t.Mode = 4;
                requestData.t.Company = rx900i.t.Company;
                requestData.t.Shop = rx900i.t.Shop;
                requestData.t.GDateF = comp.F.TDate;
                requestData.t.GDateT = comp.F.TDate;
                requestData.t.TimeKbn = 0;
                if (!rxs.Rx930Proc(ssocket, update, requestData, response))
                {
                    rx900i.h.B = requestData.h.B;
                    return false;
                }
                update.Commit();
                update.BeginTransaction();
                requestData.t.B.ExecuteMode = 1;
                requestData.t.B.Transaction = "Rx930";
                requestData.t.Function = 3;
                requestData.t.Mode = 2;
                requestData.t.Company = rx900i.t.Company;
                requestData.t.Shop = rx900i.t.Shop;
                requestData.t.GDateF = comp.F.TDate;
                requestData.t.GDateT = comp.F.TDate;
                requestData.t.TimeKbn = 0;
                if (!rxs.Rx930Proc(ssocket, update, requestData, response))
                {
                    rx900i.h.B = requestData.h.B;
                    return false;
                }
                update.Commit();
                update.BeginTransaction();
                requestData.t.B.ExecuteMode = 1;
                requestData.t.B.Transaction = "Rx930";
                requestData.t.Function = 3;
                requestData.t.Mode = 5;
                requestData.t.Company = rx900i.t.Company;
                requestData.t.Shop = rx900i.t.Shop;
                requestData.t.GDateF = comp.F.TDate;
                requestData.t.GDateT = comp.F.TDate;
                requestData.t.TimeKbn = 0;
                if (!rxs.Rx930Proc(ssocket, update, requestData, response))
                {
                    rx900i.h.B = requestData.h.B;
                    return false;
                }
                update.Commit();
                update.BeginTransaction();
                // These deletes have no Where clause and clear both order tables completely, after
                // the copies and the Rx930Proc runs above have been committed.
                str = "Delete From iOrderHead";
                if (!update.Execute(str))
                {
                    this.Rx900Send(ssocket, rx900i, 9, 1, 100, "E", "注文情報(ヘッダ)へクリアでエラーが発生しました。");
                    rx900i.h.B = rx900i.SetResult("Rx900", "S", 0x2580, "(ExecuteSummary:4) (注文情報(ヘッダ)へクリアでエラーが発生しました。)");
                    return false;
                }
                update.Commit();
                update.BeginTransaction();
                str = "Delete From iOrderDetail";
                if (!update.Execute(str))
                {
                    this.Rx900Send(ssocket, rx900i, 9, 1, 100, "E", "注文情報(明細)へクリアでエラーが発生しました。");
                    rx900i.h.B = rx900i.SetResult("Rx900", "S", 0x2580, "(ExecuteSummary:5) (注文情報(明細)へクリアでエラーが発生しました。)");
                    return false;
                }
                update.Commit();
                update.BeginTransaction();
                return true;
            }
            catch (Exception exception)
            {
                return Bf.Errorlog(exception, "ExecuteSummary");
            }
        }

        /// <summary>
        /// Creates five orders through Rx100Proc without a socket, for company 1, shop 1 and floor
        /// 1, with no detail lines. Each order runs in its own transaction; the first failure rolls
        /// that order back and returns false, leaving earlier orders committed. After all five,
        /// GStatus is set to 1 on every LGoods row. Rx900AutoStart calls this only when
        /// Bf.GetPassword() is non-empty and equals Global.PasswordFix.
        /// </summary>
        private bool Rx900AutoOrder()
        {
            try
            {
                BData dat = new BData();
                Rx100i rx100i = new Rx100i();
                Rx100s rxs = new Rx100s();
                Rx110Send send = new Rx110Send();
                for (int i = 0; i < 5; i++)
                {
                    rx100i.t.B.Transaction = "Rx100";
                    rx100i.t.B.ExecuteMode = 1;
                    rx100i.t.B.ExecCompany = 1;
                    rx100i.t.B.ExecShop = 1;
                    rx100i.t.B.ExecUser = 1;
                    rx100i.t.Update = 1;
                    rx100i.t.Mode = 1;
                    rx100i.t.Count = 0;
                    // An empty detail array with Count 0 means each order is created with its
                    // header only.
                    rx100i.t.Detail = new IOrderDetail.StructIOrderDetail[0];
                    rx100i.t.Head.Company = 1;
                    rx100i.t.Head.Shop = 1;
                    rx100i.t.Head.OStatus = 1;
                    rx100i.t.Head.ComingNo = 0;
                    rx100i.t.Head.ComingDate = Bf.SysDate();
                    rx100i.t.Head.ComingTime = Bf.SysTime();
                    rx100i.t.Head.ComingAdultM = (short) (i + 1);
                    rx100i.t.Head.ComingAdultW = 0;
                    rx100i.t.Head.ComingChildM = 0;
                    rx100i.t.Head.ComingChildW = 0;
                    rx100i.t.Head.ComingUser = 1;
                    rx100i.t.Head.ReserveNo = 0;
                    rx100i.t.Head.ReserveDate = 0;
                    rx100i.t.Head.ReserveTime = 0;
                    rx100i.t.Head.CustNo = 0;
                    rx100i.t.Head.CustName = "";
                    rx100i.t.Head.Floor = 1;
                    // Table numbers follow the loop index: i = 2 gives TableNo №3 together with
                    // ComingAdultM 3.
                    if (i == 0)
                    {
                        rx100i.t.Head.TableNo = "№1";
                    }
                    if (i == 1)
                    {
                        rx100i.t.Head.TableNo = "№2";
                    }
                    if (i == 2)
                    {
                        rx100i.t.Head.TableNo = "№3";
                    }
                    if (i == 3)
                    {
                        rx100i.t.Head.TableNo = "№4";
                    }
                    if (i == 4)
                    {
                        rx100i.t.Head.TableNo = "№5";
                    }
                    rx100i.t.Head.Weather = 1;
                    rx100i.t.Head.Temp = 1;
                    rx100i.t.Head.Age = 1;
                    rx100i.t.Head.Client = 1;
                    rx100i.t.Head.RegisterNo = 0;
                    rx100i.t.Head.TimeKbn = 1;
                    rx100i.t.Head.Memo = "";
                    bool flag = false;
                    dat.Open();
                    dat.BeginTransaction();
                    if (!rxs.Rx100Proc(null, dat, rx100i, send, ref flag))
                    {
                        dat.Rollback();
                        dat.Close();
                        return false;
                    }
                    dat.Commit();
                    dat.Close();
                }
                string sql = "";
                // This update has no Where clause and applies to every goods row of every company.
                sql = "Update LGoods Set";
                sql = sql + " GStatus=1";
                dat.Open();
                dat.BeginTransaction();
                dat.Execute(sql);
                dat.Commit();
                dat.Close();
                return true;
            }
            catch (Exception exception)
            {
                return Bf.Errorlog(exception, "Rx900AutoOrder");
            }
        }

        /// <summary>
        /// Closes every open shop of Global.Company, in shop order, without a client connection;
        /// the obj argument is not used. Mail processing runs first with MailMode 2. Shops with
        /// OpenDate 0 are reported and skipped. Each close sets Exec1 and Exec2 to 1, so backup and
        /// compaction run, and Exec8 to 1, so Rx900Close skips the open-order check. After the
        /// loop, if the Password entry in Bf.Systemini equals Global.Password, UpdateDate and
        /// UpdateTime are zeroed in thirteen tables in one transaction.
        /// </summary>
        public void Rx900AutoClose(object obj)
        {
            try
            {
                BData data = new BData();
                BData dat = new BData();
                LShop[] lshopArray = new LShop[0];
                Rx900i rx900i = new Rx900i();
                Rx900s rxs = new Rx900s();
                Mx930s mxs = new Mx930s();
                Mx930s.MailMode = 2;
                mxs.Mx930Timer(null);
                // Only shop rows with recid 0 are loaded.
                string sql = "Select * From LShop Where Company=" + Global.Company + " And recid=0 Order by Shop";
                dat.ExecuteReader(sql);
                while (dat.Read())
                {
                    // The array grows by one element per row read, so it ends exactly as long as
                    // the number of rows; with no rows the loop below does nothing.
                    Array.Resize<LShop>(ref lshopArray, lshopArray.Length + 1);
                    lshopArray[lshopArray.Length - 1] = new LShop();
                    lshopArray[lshopArray.Length - 1].F = lshopArray[lshopArray.Length - 1].DataToStruct(dat);
                }
                dat.Close();
                dat = null;
                string str2;
                for (int i = 0; i < lshopArray.Length; i++)
                {
                    if (lshopArray[i].F.OpenDate != 0)
                    {
                        OnlineDefine.Console.DisplayMessage("閉店処理開始。(" + lshopArray[i].F.Shop.ToString(Global.EditShop) + " : " + lshopArray[i].F.ShopName + ")");
                        // One rx900i is reused for every shop; the fields this loop relies on are
                        // set again before each call.
                        rx900i.t.B = rx900i.SetHeader("Rx900", lshopArray[i].F.Company, lshopArray[i].F.Shop, 0, "", 0x3f2);
                        rx900i.t.Mode = 0x3f2;
                        rx900i.t.Company = lshopArray[i].F.Company;
                        rx900i.t.Shop = lshopArray[i].F.Shop;
                        // GDate is the current Bf.SysDate() value, so Rx900Close refuses a shop
                        // whose CloseDate already equals it.
                        rx900i.t.GDate = Bf.SysDate();
                        rx900i.t.Exec1 = 1;
                        rx900i.t.Exec2 = 1;
                        rx900i.t.Exec8 = 1;
                        // data is opened with a transaction before each call because Rx900Close
                        // commits and closes the connection it receives; the next shop reopens it
                        // here.
                        data.Open();
                        data.BeginTransaction();
                        // With a null socket every Rx900Send inside returns without sending, so
                        // progress appears only on the console.
                        if (rxs.Rx900Close(null, data, rx900i, new StringBuilder()))
                        {
                            OnlineDefine.Console.DisplayMessage("閉店処理正常終了。(" + lshopArray[i].F.Shop.ToString(Global.EditShop) + " : " + lshopArray[i].F.ShopName + ")");
                        }
                        else
                        {
                            OnlineDefine.Console.DisplayMessage("閉店処理異常終了。(" + lshopArray[i].F.Shop.ToString(Global.EditShop) + " : " + lshopArray[i].F.ShopName + ")");
                        }
                    }
                    else
                    {
                        OnlineDefine.Console.DisplayMessage("既に閉店状態です。処理をスキップします。(" + lshopArray[i].F.Shop.ToString(Global.EditShop) + " : " + lshopArray[i].F.ShopName + ")");
                    }
                }
                str2 = Bf.GetSetting("System", "Password", "", Bf.Systemini);
                if (str2 == Global.Password)
                {
                    data.Open();
                    data.BeginTransaction();
                    // All thirteen updates share one transaction committed after the last; an
                    // exception from any of them goes to the catch without a commit.
                    data.Execute("Update iTable     Set UpdateDate=0,UpdateTime=0");
                    data.Execute("Update LCodebook  Set UpdateDate=0,UpdateTime=0");
                    data.Execute("Update LCompany   Set UpdateDate=0,UpdateTime=0");
                    data.Execute("Update LControl   Set UpdateDate=0,UpdateTime=0");
                    data.Execute("Update LGList     Set UpdateDate=0,UpdateTime=0");
                    data.Execute("Update LGListHead Set UpdateDate=0,UpdateTime=0");
                    data.Execute("Update LGMenu     Set UpdateDate=0,UpdateTime=0");
                    data.Execute("Update LGoods     Set UpdateDate=0,UpdateTime=0");
                    data.Execute("Update LSetting   Set UpdateDate=0,UpdateTime=0");
                    data.Execute("Update LShop      Set UpdateDate=0,UpdateTime=0");
                    data.Execute("Update LShopCode  Set UpdateDate=0,UpdateTime=0");
                    data.Execute("Update LTerminal  Set UpdateDate=0,UpdateTime=0");
                    data.Execute("Update LUser      Set UpdateDate=0,UpdateTime=0");
                    data.Commit();
                    data.Close();
                }
            }
            catch (Exception exception)
            {
                Bf.Errorlog(exception);
            }
        }

        /// <summary>
        /// Opens every closed shop (OpenDate 0) of Global.Company, in shop order, with backup and
        /// compaction enabled; shops already open are reported and skipped, and obj is not used.
        /// After each successful open it clears CSLogin, may create orders through Rx900AutoOrder,
        /// and runs mail processing with MailMode 1, so here mail runs once per opened shop, while
        /// Rx900AutoClose runs it once before its loop.
        /// </summary>
        public void Rx900AutoStart(object obj)
        {
            try
            {
                BData data = new BData();
                BData dat = new BData();
                LShop[] lshopArray = new LShop[0];
                Rx900i rx900i = new Rx900i();
                Rx900s rxs = new Rx900s();
                string sql = "Select * From LShop Where Company=" + Global.Company + " And recid=0 Order by Shop";
                dat.ExecuteReader(sql);
                while (dat.Read())
                {
                    Array.Resize<LShop>(ref lshopArray, lshopArray.Length + 1);
                    lshopArray[lshopArray.Length - 1] = new LShop();
                    lshopArray[lshopArray.Length - 1].F = lshopArray[lshopArray.Length - 1].DataToStruct(dat);
                }
                dat.Close();
                dat = null;
                for (int i = 0; i < lshopArray.Length; i++)
                {
                    if (lshopArray[i].F.OpenDate == 0)
                    {
                        OnlineDefine.Console.DisplayMessage("開店処理開始。(" + lshopArray[i].F.Shop.ToString(Global.EditShop) + " : " + lshopArray[i].F.ShopName + ")");
                        rx900i.t.B = rx900i.SetHeader("Rx900", lshopArray[i].F.Company, lshopArray[i].F.Shop, 0, "", 0x3e8);
                        rx900i.t.Mode = 0x3e8;
                        rx900i.t.Company = lshopArray[i].F.Company;
                        rx900i.t.Shop = lshopArray[i].F.Shop;
                        rx900i.t.GDate = Bf.SysDate();
                        rx900i.t.Exec1 = 1;
                        rx900i.t.Exec2 = 1;
                        // Rx900Open commits and closes the connection it receives at its end, so
                        // it is reopened here for each shop.
                        data.Open();
                        data.BeginTransaction();
                        if (rxs.Rx900Open(null, data, rx900i, new StringBuilder()))
                        {
                            // CSLogin.RemoveAll runs only after a successful open.
                            CSLogin.RemoveAll();
                            if ((Bf.GetPassword() != "") && (Bf.GetPassword() == Global.PasswordFix))
                            {
                                // The return value of Rx900AutoOrder is not checked; the open is
                                // still reported as finished normally.
                                this.Rx900AutoOrder();
                            }
                            Mx930s mxs = new Mx930s();
                            Mx930s.MailMode = 1;
                            mxs.Mx930Timer(null);
                            OnlineDefine.Console.DisplayMessage("開店処理正常終了。(" + lshopArray[i].F.Shop.ToString(Global.EditShop) + " : " + lshopArray[i].F.ShopName + ")");
                        }
                        else
                        {
                            OnlineDefine.Console.DisplayMessage("開店処理異常終了。(" + lshopArray[i].F.Shop.ToString(Global.EditShop) + " : " + lshopArray[i].F.ShopName + ")");
                        }
                    }
                    else
                    {
                        OnlineDefine.Console.DisplayMessage("");
                        OnlineDefine.Console.DisplayMessage("既に開店状態です。処理をスキップします。(" + lshopArray[i].F.Shop.ToString(Global.EditShop) + " : " + lshopArray[i].F.ShopName + ")");
                        OnlineDefine.Console.DisplayMessage("");
                    }
                }
            }
            catch (Exception exception)
            {
                Bf.Errorlog(exception);
            }
        }

        /// <summary>
        /// Handles a stand-alone backup request: it clears the result header, commits and closes
        /// the caller's connection, compacts the database when Exec2 is 1, and then runs Backup.
        /// Here the backup step does not depend on Exec1, unlike in Rx900Open and Rx900Close. flag
        /// is overwritten by the Backup call, so the return value reflects only the backup, and the
        /// closing banner lines are sent in both outcomes.
        /// </summary>
        public bool Rx900Backup(Sockets ssocket, BData update, Rx900i rx900i, StringBuilder response)
        {
            bool flag = true;
            try
            {
                rx900i.h.B.Transaction = "Rx900";
                rx900i.h.B.ResultCode = 0;
                rx900i.h.B.ResultType = "";
                rx900i.h.B.ResultMessage = "";
                this.Rx900Send(ssocket, rx900i, 2, 0, 0, "M", "バックアップ処理を開始しました。");
                this.Rx900Send(ssocket, rx900i, 2, 0, 0, "M", "");
                // The connection is committed and closed before Compact so the database file is
                // not held open by it; the local becomes null and is passed as null to Compact and
                // Backup, which do not use it.
                update.Commit();
                update.Close();
                update = null;
                if (rx900i.t.Exec2 == 1)
                {
                    OnlineDefine.Console.DisplayMessage("");
                    OnlineDefine.Console.DisplayMessage("データベース最適化開始");
                    this.Rx900Send(ssocket, rx900i, 2, 1, 10, "I", "データベースの最適化を開始します。");
                    if (!(flag = this.Compact(ssocket, update, rx900i, response)))
                    {
                        this.Rx900Send(ssocket, rx900i, 2, 1, 50, "E", "データベースの最適化でエラー発生。他で使用中の可能性があります。");
                        OnlineDefine.Console.DisplayMessage("データベース最適化異常終了");
                    }
                    else
                    {
                        this.Rx900Send(ssocket, rx900i, 2, 1, 50, "I", "データベースの最適化が完了しました。");
                        OnlineDefine.Console.DisplayMessage("データベース最適化完了");
                    }
                }
                OnlineDefine.Console.DisplayMessage("");
                OnlineDefine.Console.DisplayMessage("データベースバックアップ開始");
                this.Rx900Send(ssocket, rx900i, 2, 2, 50, "I", "データベースのバックアップを開始します。");
                if (!(flag = this.Backup(ssocket, update, rx900i, response)))
                {
                    this.Rx900Send(ssocket, rx900i, 2, 2, 100, "E", "データベースのバックアップでエラー発生。");
                    OnlineDefine.Console.DisplayMessage("データベースバックアップ異常終了");
                }
                else
                {
                    this.Rx900Send(ssocket, rx900i, 2, 2, 100, "I", "データベースのバックアップが完了しました。");
                    OnlineDefine.Console.DisplayMessage("データベースバックアップ完了");
                }
                this.Rx900Send(ssocket, rx900i, 2, 2, 100, "M", "");
                this.Rx900Send(ssocket, rx900i, 2, 2, 100, "M", "バックアップ処理は正常に完了しました。");
                return flag;
            }
            catch (Exception exception)
            {
                // The exception is logged and also placed in rx900i.h.B with its message.
                Bf.Errorlog(exception);
                rx900i.h.B = rx900i.SetResult("Rx900", "S", 0x270f, exception.Message);
                return false;
            }
        }

        /// <summary>
        /// Closes a shop for business date rx900i.t.GDate. After the company and shop lookups it
        /// may check for open orders, records the closing cash count, commits and closes, and
        /// compacts and backs up as requested. On a new connection it then builds the customer
        /// history and the summary, stamps LCompany and LShop, runs the batch maintenance and
        /// export-and-delete, and removes the subfolders of the etc folder. Failures in compaction,
        /// backup, history, summary, maintenance and folder removal are reported but do not stop
        /// the run. Failures in a lookup, the open-order check, the cash insert or either date
        /// update return false at once.
        /// </summary>
        public bool Rx900Close(Sockets ssocket, BData update, Rx900i rx900i, StringBuilder response)
        {
            NowExecuting = true;
            bool flag = true;
            string str = "";
            try
            {
                LShop lsh = new LShop();
                LCompany lco = new LCompany();
                ISummary summary;
                if (!lco.Get(rx900i.t.Company))
                {
                    rx900i.h.B = rx900i.SetResult("Rx900", "S", 9600, "(Rx900Open:0) (会社情報取得エラー/LCompany:" + rx900i.t.Company + ")");
                    return false;
                }
                if (!lsh.Get(rx900i.t.Company, rx900i.t.Shop))
                {
                    this.Rx900Send(ssocket, rx900i, 10, 1, 0, "E", "店情報が見つかりませんでした。");
                    OnlineDefine.Console.DisplayMessage("店情報が見つかりませんでした。");
                    rx900i.h.B = rx900i.SetResult("Rx900", "S", 380, "(Rx900Open:1)");
                    return flag = false;
                }
                // A shop counts as already closed only when CloseDate is non-zero and equals the
                // requested GDate; a CloseDate from another date lets the close go ahead.
                if ((lsh.F.CloseDate != 0) && (lsh.F.CloseDate == rx900i.t.GDate))
                {
                    this.Rx900Send(ssocket, rx900i, 0, 0, 0, "E", "既に閉店しています。画面を閉じて下さい。");
                    rx900i.h.B = rx900i.SetResult("Rx900", "E", 0x2c9, "画面を閉じて下さい。");
                    return flag = false;
                }
                rx900i.h.B.Transaction = "Rx900";
                rx900i.h.B.ResultCode = 0;
                rx900i.h.B.ResultType = "";
                rx900i.h.B.ResultMessage = "";
                this.Rx900Send(ssocket, rx900i, 0, 0, 0, "M", "閉店処理を開始しました。");
                this.Rx900Send(ssocket, rx900i, 0, 0, 0, "M", "");
                // Exec8 equal to 0 turns the open-order check on; Rx900AutoClose passes 1 to skip
                // it.
                if (rx900i.t.Exec8 == 0)
                {
                    this.Rx900Send(ssocket, rx900i, 9, 1, 0, "I", "未清算注文の存在チェックを開始します。");
                    OnlineDefine.Console.DisplayMessage("");
                    OnlineDefine.Console.DisplayMessage("未清算注文存在チェック開始");
                    if (!this.CloseCheck(ssocket, update, rx900i, response))
                    {
                        this.Rx900Send(ssocket, rx900i, 9, 1, 10, "E", "未清算注文の存在チェックが完了しました。( エラー )");
                        return false;
                    }
                    this.Rx900Send(ssocket, rx900i, 9, 1, 10, "I", "未清算注文の存在チェックが完了しました。");
                    OnlineDefine.Console.DisplayMessage("未清算注文存在チェック完了");
                }
                Bf.LogfilePath = "";
                summary = new ISummary();
                this.Rx900Send(ssocket, rx900i, 9, 1, 10, "I", "現金有高更新を開始しました。");
                OnlineDefine.Console.DisplayMessage("現金有高更新開始");
                int date = Bf.SysDate();
                int num3 = Bf.SysTime();
                summary.F.Company = rx900i.t.Company;
                summary.F.GDate = rx900i.t.GDate;
                summary.F.Shop = rx900i.t.Shop;
                summary.F.Group1 = 7;
                // Group2 is 90000 plus the first four digits of the time padded to six digits: for
                // a Bf.SysTime() value of 93512 the text is 093512, its first four characters are
                // 0935, and Group2 becomes 90935. Rx900Open uses 10000 in the same formula, so its
                // records get a different Group2.
                summary.F.Group2 = 90000 + Bf.ToInt32(num3.ToString("000000").Substring(0, 4));
                // Delete is called once Company, GDate, Shop, Group1 and Group2 are set and before
                // the remaining fields are filled in, and the insert follows with the same values.
                summary.Delete(update, summary.F, 0);
                summary.F.GroupName = "閉店時現金有高";
                summary.F.Field1 = date;
                summary.F.Field2 = num3;
                summary.F.Field3 = rx900i.t.B.ExecUser;
                summary.F.Field4 = rx900i.t.Riyu;
                summary.F.TotalK = rx900i.t.Total;
                // The request's fields go into the Sum slots in pairs, C then K: C10000 and C5000
                // in Sum[0], C2000 and C1000 in Sum[1], 0 and C500 in Sum[2], C100 and C50 in
                // Sum[3], C10 and C5 in Sum[4], C1 and 0 in Sum[5]. Only the close record also
                // fills Sum[6], with Compute and Balance.
                summary.F.Sum[0].C = rx900i.t.C10000;
                summary.F.Sum[0].K = rx900i.t.C5000;
                summary.F.Sum[1].C = rx900i.t.C2000;
                summary.F.Sum[1].K = rx900i.t.C1000;
                summary.F.Sum[2].C = 0;
                summary.F.Sum[2].K = rx900i.t.C500;
                summary.F.Sum[3].C = rx900i.t.C100;
                summary.F.Sum[3].K = rx900i.t.C50;
                summary.F.Sum[4].C = rx900i.t.C10;
                summary.F.Sum[4].K = rx900i.t.C5;
                summary.F.Sum[5].C = rx900i.t.C1;
                summary.F.Sum[5].K = 0;
                summary.F.Sum[6].C = rx900i.t.Compute;
                summary.F.Sum[6].K = rx900i.t.Balance;
                summary.F.CreateDate = date;
                summary.F.CreateTime = num3;
                summary.F.CreateUser = rx900i.t.B.ExecUser;
                if (!summary.Insert(update, summary.F))
                {
                    this.Rx900Send(ssocket, rx900i, 9, 1, 15, "E", "現金有高更新でエラーが発生しました。( エラー )");
                    OnlineDefine.Console.DisplayMessage("現金有高更新異常終了");
                    return false;
                }
                this.Rx900Send(ssocket, rx900i, 9, 1, 15, "I", "現金有高更新が完了しました。");
                OnlineDefine.Console.DisplayMessage("現金有高更新完了");
                // Committing and closing here writes the cash record before the file-level
                // compaction and backup; update becomes null, and a new BData is created once
                // those finish.
                update.Commit();
                update.Close();
                update = null;
                if (rx900i.t.Exec2 == 1)
                {
                    OnlineDefine.Console.DisplayMessage("");
                    OnlineDefine.Console.DisplayMessage("データベース最適化開始");
                    this.Rx900Send(ssocket, rx900i, 9, 2, 20, "I", "データベースの最適化を開始します。");
                    // flag takes the result of Compact and then of Backup when each runs, so the
                    // value returned at the end is the result of the last of these two that ran;
                    // the later steps do not change it.
                    if (!(flag = this.Compact(ssocket, update, rx900i, response)))
                    {
                        this.Rx900Send(ssocket, rx900i, 9, 2, 30, "E", "データベースの最適化でエラー発生。他で使用中の可能性があります。");
                        OnlineDefine.Console.DisplayMessage("データベース最適化異常終了");
                    }
                    else
                    {
                        this.Rx900Send(ssocket, rx900i, 9, 2, 30, "I", "データベースの最適化が完了しました。");
                        OnlineDefine.Console.DisplayMessage("データベース最適化完了");
                    }
                }
                if (rx900i.t.Exec1 == 1)
                {
                    OnlineDefine.Console.DisplayMessage("");
                    OnlineDefine.Console.DisplayMessage("データベースバックアップ開始");
                    this.Rx900Send(ssocket, rx900i, 9, 3, 30, "I", "データベースのバックアップを開始します。");
                    if (!(flag = this.Backup(ssocket, update, rx900i, response)))
                    {
                        this.Rx900Send(ssocket, rx900i, 9, 3, 50, "E", "データベースのバックアップでエラー発生。");
                        OnlineDefine.Console.DisplayMessage("データベースバックアップ異常終了");
                    }
                    else
                    {
                        this.Rx900Send(ssocket, rx900i, 9, 3, 50, "I", "データベースのバックアップが完了しました。");
                        OnlineDefine.Console.DisplayMessage("データベースバックアップ完了");
                    }
                }
                // A new connection is needed because the previous one was closed and dropped
                // before the file operations.
                update = new BData();
                update.Open();
                update.BeginTransaction();
                this.Rx900Send(ssocket, rx900i, 9, 4, 50, "I", "取引履歴の作成を開始します。　(" + Bf.SetDate(10, rx900i.t.GDate) + ")");
                OnlineDefine.Console.DisplayMessage("");
                OnlineDefine.Console.DisplayMessage("取引履歴作成開始 (" + Bf.SetDate(10, rx900i.t.GDate) + ")");
                if (!this.ExecuteHistory(ssocket, update, rx900i, response))
                {
                    this.Rx900Send(ssocket, rx900i, 9, 4, 70, "E", "取引履歴の作成でエラー発生。");
                    OnlineDefine.Console.DisplayMessage("取引履歴作成異常終了");
                }
                else
                {
                    this.Rx900Send(ssocket, rx900i, 9, 4, 70, "I", "取引履歴の作成が完了しました。");
                    OnlineDefine.Console.DisplayMessage("取引履歴作成完了");
                }
                // update is committed whatever ExecuteHistory returned, then closed and reopened
                // so the summary starts on a fresh transaction.
                update.Commit();
                update.Close();
                update.Open();
                update.BeginTransaction();
                this.Rx900Send(ssocket, rx900i, 9, 4, 50, "I", "業績集計を開始します。　(" + Bf.SetDate(10, rx900i.t.GDate) + ")");
                OnlineDefine.Console.DisplayMessage("");
                OnlineDefine.Console.DisplayMessage("業績集計開始 (" + Bf.SetDate(10, rx900i.t.GDate) + ")");
                if (!this.ExecuteSummary(ssocket, update, rx900i, response))
                {
                    this.Rx900Send(ssocket, rx900i, 9, 4, 70, "E", "業績集計でエラー発生。");
                    OnlineDefine.Console.DisplayMessage("業績集計異常終了");
                }
                else
                {
                    this.Rx900Send(ssocket, rx900i, 9, 4, 70, "I", "業績集計が完了しました。");
                    OnlineDefine.Console.DisplayMessage("業績集計完了");
                }
                update.Commit();
                update.Close();
                update.Open();
                update.BeginTransaction();
                this.Rx900Send(ssocket, rx900i, 9, 5, 70, "I", "閉店日の更新を開始します。　(" + Bf.SetDate(10, rx900i.t.GDate) + ")");
                OnlineDefine.Console.DisplayMessage("");
                OnlineDefine.Console.DisplayMessage("閉店日更新開始 (" + Bf.SetDate(10, rx900i.t.GDate) + ")");
                // ZDate takes the value of TDate; TDate itself stays as it is until the next
                // Rx900Open moves it.
                str = "Update LCompany Set ";
                str = str + " ZDate     =TDate";
                str = str + ",UpdateDate=" + this._currDate;
                str = str + ",UpdateTime=" + this._currTime;
                str = str + ",UpdateUser=" + rx900i.t.B.ExecUser;
                str = str + " Where Company =" + rx900i.t.Company;
                if (!update.Execute(str))
                {
                    this.Rx900Send(ssocket, rx900i, 9, 5, 75, "E", "前回日のセットでエラー発生/LCompany");
                    OnlineDefine.Console.DisplayMessage("前回日更新異常終了");
                    rx900i.h.B = rx900i.SetResult("Rx900", "S", 0x2581, "(SOpenProc:2) ( 前回日のセットでエラー発生/LCompany )");
                    return flag = false;
                }
                str = "Update LShop Set ";
                str = str + " OpenDate  =0";
                str = str + ",OpenTime  =0";
                // Open date and time are zeroed and the close date and time set, which are the
                // values Rx900AutoStart's OpenDate test and the already-open and already-closed
                // checks read later; Flg15 and Flg16 are reset to 0.
                str = (((str + ",CloseDate =" + rx900i.t.GDate) + ",CloseTime =" + this._currTime) + ",Flg15 = 0") + ",Flg16 = 0";
                str = (str + ",UpdateDate=" + this._currDate) + ",UpdateTime=" + this._currTime;
                str = str + ",UpdateUser=" + rx900i.t.B.ExecUser;
                str = str + " Where Company =" + rx900i.t.Company;
                str = str + " And   Shop    =" + rx900i.t.Shop;
                if (!update.Execute(str))
                {
                    this.Rx900Send(ssocket, rx900i, 9, 5, 75, "E", "閉店日のセットでエラー発生/LShop");
                    OnlineDefine.Console.DisplayMessage("閉店日更新異常終了");
                    rx900i.h.B = rx900i.SetResult("Rx900", "S", 0x2581, "(SOpenProc:2) ( 閉店日のセットでエラー発生/LShop )");
                    return flag = false;
                }
                // With a socket present, the next Rx900Send clears h.Query again after sending, so
                // the statement stays in h.Query only when no socket is given.
                rx900i.h.Query = str;
                this.Rx900Send(ssocket, rx900i, 9, 5, 75, "I", "閉店日の更新が完了しました。(" + Bf.SetDate(10, rx900i.t.GDate) + ")");
                OnlineDefine.Console.DisplayMessage("閉店日更新完了");
                update.Commit();
                update.Close();
                update.Open();
                update.BeginTransaction();
                this.Rx900Send(ssocket, rx900i, 9, 6, 75, "I", "データメンテナンス(1)を開始します。");
                OnlineDefine.Console.DisplayMessage("");
                OnlineDefine.Console.DisplayMessage("データメンテナンス開始");
                // ExecuteQuery and ExecuteSaveAndDelete open their own connections, so the
                // transaction begun just above holds no work while they run.
                if (!this.ExecuteQuery("Maintenance"))
                {
                    this.Rx900Send(ssocket, rx900i, 9, 6, 80, "E", "データメンテナンス(1)でエラー発生。");
                    OnlineDefine.Console.DisplayMessage("データメンテナンス異常終了");
                }
                else
                {
                    this.Rx900Send(ssocket, rx900i, 9, 6, 80, "I", "データメンテナンス(1)が完了しました。");
                    OnlineDefine.Console.DisplayMessage("データメンテナンス完了");
                }
                this.Rx900Send(ssocket, rx900i, 9, 7, 80, "I", "データメンテナンス(2)を開始します。");
                OnlineDefine.Console.DisplayMessage("");
                OnlineDefine.Console.DisplayMessage("データ有効期間チェック開始");
                if (!this.ExecuteSaveAndDelete("SaveAndDelete"))
                {
                    this.Rx900Send(ssocket, rx900i, 9, 7, 90, "E", "データメンテナンス(2)でエラー発生。");
                    OnlineDefine.Console.DisplayMessage("データ有効期間チェック異常終了");
                }
                else
                {
                    this.Rx900Send(ssocket, rx900i, 9, 7, 90, "I", "データメンテナンス(2)が完了しました。");
                    OnlineDefine.Console.DisplayMessage("データ有効期間チェック完了");
                }
                this.Rx900Send(ssocket, rx900i, 9, 8, 90, "I", "イメージフォルダ再構成を開始します。");
                OnlineDefine.Console.DisplayMessage("");
                OnlineDefine.Console.DisplayMessage("イメージフォルダ再構成開始");
                // Only subdirectories of the etc folder are listed and removed, so files directly
                // inside it are kept. GetDirectories sits outside the inner try, so an exception
                // from it goes to the outer catch rather than to the folder-removal message.
                string[] directories = Directory.GetDirectories(Bf.LocalPath(OnlineDefine.Console.GetEtcFolder() + @"\"));
                try
                {
                    foreach (string str3 in directories)
                    {
                        Bf.DeleteFolder(str3);
                    }
                    this.Rx900Send(ssocket, rx900i, 9, 8, 100, "I", "イメージフォルダ再構成が完了しました。");
                    OnlineDefine.Console.DisplayMessage("イメージフォルダ再構成完了");
                }
                catch (Exception exception)
                {
                    Bf.Errorlog(exception, "Rx900Close.Delete Folder(イメージフォルダ再構成)");
                    this.Rx900Send(ssocket, rx900i, 9, 8, 100, "E", "イメージフォルダ再構成でエラー発生。");
                    OnlineDefine.Console.DisplayMessage("イメージフォルダ再構成異常終了");
                }
                update.Commit();
                update.Close();
                this.Rx900Send(ssocket, rx900i, 10, 10, 100, "M", "");
                this.Rx900Send(ssocket, rx900i, 10, 10, 100, "M", "閉店処理は正常に完了しました。");
                return flag;
            }
            catch (Exception exception2)
            {
                Bf.Errorlog(exception2);
                rx900i.h.B = rx900i.SetResult("Rx900", "S", 0x270f, exception2.Message);
                return false;
            }
            finally
            {
                // NowExecuting is cleared on every exit from this method, including the early
                // returns.
                NowExecuting = false;
            }
        }

        /// <summary>
        /// Opens a shop for business date rx900i.t.GDate. After the lookups it records the opening
        /// cash count, commits and closes, and compacts and backs up as requested. On a new
        /// connection it then clears the event log, moves LCompany TDate to GDate, sets the LShop
        /// open date and resets table states. For a new business date it resets goods counters; for
        /// a reopening on the same date it moves that date's stock rows back into the order tables.
        /// lco is read at the start, so its TDate is the business date from before this open.
        /// </summary>
        public bool Rx900Open(Sockets ssocket, BData update, Rx900i rx900i, StringBuilder response)
        {
            NowExecuting = true;
            bool flag = true;
            string str = "";
            try
            {
                ISummary summary;
                LShop lsh = new LShop();
                LCompany lco = new LCompany();
                if (!lco.Get(rx900i.t.Company))
                {
                    rx900i.h.B = rx900i.SetResult("Rx900", "S", 9600, "(Rx900Open:0) (会社情報取得エラー/LCompany:" + rx900i.t.Company + ")");
                    return false;
                }
                if (!lsh.Get(rx900i.t.Company, rx900i.t.Shop))
                {
                    this.Rx900Send(ssocket, rx900i, 10, 1, 0, "E", "店情報が見つかりませんでした。");
                    OnlineDefine.Console.DisplayMessage("店情報が見つかりませんでした。");
                    rx900i.h.B = rx900i.SetResult("Rx900", "S", 380, "(Rx900Open:1)");
                    return flag = false;
                }
                // Already open means OpenDate is non-zero and equals GDate; an open date from
                // another day does not block the open.
                if ((lsh.F.OpenDate != 0) && (lsh.F.OpenDate == rx900i.t.GDate))
                {
                    this.Rx900Send(ssocket, rx900i, 10, 1, 0, "E", "既に開店しています。画面を閉じて下さい。");
                    rx900i.h.B = rx900i.SetResult("Rx900", "E", 0x2ca, "画面を閉じて下さい。");
                    return flag = false;
                }
                rx900i.h.B.Transaction = "Rx900";
                rx900i.h.B.ResultCode = 0;
                rx900i.h.B.ResultType = "";
                rx900i.h.B.ResultMessage = "";
                this.Rx900Send(ssocket, rx900i, 0, 0, 0, "M", "開店処理を開始しました。");
                this.Rx900Send(ssocket, rx900i, 0, 0, 0, "M", "");
                summary = new ISummary();
                this.Rx900Send(ssocket, rx900i, 9, 1, 10, "I", "現金有高更新を開始しました。");
                OnlineDefine.Console.DisplayMessage("現金有高更新開始");
                int date = Bf.SysDate();
                int num3 = Bf.SysTime();
                summary.F.Company = rx900i.t.Company;
                summary.F.GDate = rx900i.t.GDate;
                summary.F.Shop = rx900i.t.Shop;
                summary.F.Group1 = 7;
                // Same formula as in Rx900Close with a base of 10000: a time value of 93512 gives
                // 10935.
                summary.F.Group2 = 10000 + Bf.ToInt32(num3.ToString("000000").Substring(0, 4));
                summary.Delete(update, summary.F, 0);
                summary.F.GroupName = "開店時現金有高";
                summary.F.Field1 = date;
                summary.F.Field2 = num3;
                summary.F.Field3 = rx900i.t.B.ExecUser;
                summary.F.Field4 = rx900i.t.Riyu;
                summary.F.TotalK = rx900i.t.Total;
                summary.F.Sum[0].C = rx900i.t.C10000;
                summary.F.Sum[0].K = rx900i.t.C5000;
                summary.F.Sum[1].C = rx900i.t.C2000;
                summary.F.Sum[1].K = rx900i.t.C1000;
                summary.F.Sum[2].C = 0;
                summary.F.Sum[2].K = rx900i.t.C500;
                summary.F.Sum[3].C = rx900i.t.C100;
                summary.F.Sum[3].K = rx900i.t.C50;
                summary.F.Sum[4].C = rx900i.t.C10;
                summary.F.Sum[4].K = rx900i.t.C5;
                summary.F.Sum[5].C = rx900i.t.C1;
                summary.F.Sum[5].K = 0;
                // Unlike the close, the create stamp calls Bf.SysDate() and Bf.SysTime() again
                // instead of reusing date and num3, and Sum[6] is not filled.
                summary.F.CreateDate = Bf.SysDate();
                summary.F.CreateTime = Bf.SysTime();
                summary.F.CreateUser = rx900i.t.B.ExecUser;
                if (!summary.Insert(update, summary.F))
                {
                    this.Rx900Send(ssocket, rx900i, 9, 1, 15, "E", "現金有高更新でエラーが発生しました。( エラー )");
                    OnlineDefine.Console.DisplayMessage("現金有高更新異常終了");
                    return false;
                }
                this.Rx900Send(ssocket, rx900i, 9, 1, 15, "I", "現金有高更新が完了しました。");
                OnlineDefine.Console.DisplayMessage("現金有高更新完了");
                update.Commit();
                update.Close();
                update = null;
                if (rx900i.t.Exec2 == 1)
                {
                    OnlineDefine.Console.DisplayMessage("");
                    OnlineDefine.Console.DisplayMessage("データベース最適化開始");
                    this.Rx900Send(ssocket, rx900i, 10, 1, 0, "I", "データベースの最適化を開始します。");
                    if (!(flag = this.Compact(ssocket, update, rx900i, response)))
                    {
                        this.Rx900Send(ssocket, rx900i, 10, 1, 15, "E", "データベースの最適化でエラー発生。他で使用中の可能性があります。");
                        OnlineDefine.Console.DisplayMessage("データベース最適化異常終了");
                    }
                    else
                    {
                        this.Rx900Send(ssocket, rx900i, 10, 1, 15, "I", "データベースの最適化が完了しました。");
                        OnlineDefine.Console.DisplayMessage("データベース最適化完了");
                    }
                }
                if (rx900i.t.Exec1 == 1)
                {
                    OnlineDefine.Console.DisplayMessage("");
                    OnlineDefine.Console.DisplayMessage("データベースバックアップ開始");
                    this.Rx900Send(ssocket, rx900i, 10, 2, 15, "I", "データベースのバックアップを開始します。");
                    if (!(flag = this.Backup(ssocket, update, rx900i, response)))
                    {
                        this.Rx900Send(ssocket, rx900i, 10, 2, 30, "E", "データベースのバックアップでエラー発生。");
                        OnlineDefine.Console.DisplayMessage("データベースバックアップ異常終了");
                    }
                    else
                    {
                        this.Rx900Send(ssocket, rx900i, 10, 2, 30, "I", "データベースのバックアップが完了しました。");
                        OnlineDefine.Console.DisplayMessage("データベースバックアップ完了");
                    }
                }
                update = new BData();
                update.Open();
                update.BeginTransaction();
                OnlineDefine.Console.DisplayMessage("");
                OnlineDefine.Console.DisplayMessage("イベントログクリア開始");
                this.Rx900Send(ssocket, rx900i, 10, 3, 30, "I", "イベントログをクリアします。");
                int os = Bf.GetOs();
                // The event log is cleared only when Bf.GetOs() returns less than 4; otherwise
                // this step is skipped with no further message.
                if (os < 4)
                {
                    if (!Bf.EventClear())
                    {
                        this.Rx900Send(ssocket, rx900i, 10, 3, 35, "E", "イベントログのクリアでエラー発生。");
                        OnlineDefine.Console.DisplayMessage("イベントログクリア異常終了");
                    }
                    else
                    {
                        this.Rx900Send(ssocket, rx900i, 10, 3, 35, "I", "イベントログのクリアが完了しました。");
                        OnlineDefine.Console.DisplayMessage("イベントログクリア完了");
                    }
                }
                this.Rx900Send(ssocket, rx900i, 10, 4, 35, "I", "営業日の更新を開始します。　(" + Bf.SetDate(10, rx900i.t.GDate) + ")");
                OnlineDefine.Console.DisplayMessage("");
                OnlineDefine.Console.DisplayMessage("営業日更新開始 (" + Bf.SetDate(10, rx900i.t.GDate) + ")");
                str = "Update LCompany Set ";
                // ZDate receives the old TDate and TDate becomes GDate in the same statement.
                str = str + " ZDate     =TDate";
                str = str + ",TDate     =" + rx900i.t.GDate;
                str = str + ",UpdateDate=" + this._currDate;
                str = str + ",UpdateTime=" + this._currTime;
                str = str + ",UpdateUser=" + rx900i.t.B.ExecUser;
                str = str + " Where Company =" + rx900i.t.Company;
                if (!(flag = update.Execute(str)))
                {
                    this.Rx900Send(ssocket, rx900i, 10, 4, 40, "E", "営業日のセットでエラー発生/LCompany");
                    OnlineDefine.Console.DisplayMessage("営業日更新異常終了");
                    rx900i.h.B = rx900i.SetResult("Rx900", "S", 0x2581, "(Rx900Open:3) ( 業務日のセットでエラー発生/LCompany )");
                    return flag = false;
                }
                rx900i.h.Query = str;
                this.Rx900Send(ssocket, rx900i, 10, 4, 40, "I", "営業日の更新が完了しました。(" + Bf.SetDate(10, rx900i.t.GDate) + ")");
                OnlineDefine.Console.DisplayMessage("営業日更新完了");
                this.Rx900Send(ssocket, rx900i, 10, 5, 40, "I", "開店日の更新を開始します。　(" + Bf.SetDate(10, rx900i.t.GDate) + ")");
                OnlineDefine.Console.DisplayMessage("");
                OnlineDefine.Console.DisplayMessage("開店日更新開始 (" + Bf.SetDate(10, rx900i.t.GDate) + ")");
                str = "Update LShop Set ";
                str = (((str + " OpenDate  =" + rx900i.t.GDate) + ",OpenTime  =" + this._currTime) + ",CloseDate =0") + ",CloseTime =0";
                // Flg15 and Flg16 are set only when Bf.GetPassword() is non-empty and equals
                // Global.PasswordFix; otherwise those columns keep their values.
                if ((Bf.GetPassword() != "") && (Bf.GetPassword() == Global.PasswordFix))
                {
                    str = (str + ",Flg15 =1") + ",Flg16 =0";
                }
                str = (str + ",UpdateDate=" + this._currDate) + ",UpdateTime=" + this._currTime;
                str = str + ",UpdateUser=" + rx900i.t.B.ExecUser;
                str = str + " Where Company =" + rx900i.t.Company;
                str = str + " And   Shop    =" + rx900i.t.Shop;
                if (!(flag = update.Execute(str)))
                {
                    this.Rx900Send(ssocket, rx900i, 10, 5, 45, "E", "開店日のセットでエラー発生/LShop");
                    OnlineDefine.Console.DisplayMessage("開店日更新異常終了");
                    rx900i.h.B = rx900i.SetResult("Rx900", "S", 0x2581, "(Rx900Open:4) ( 開店日のセットでエラー発生/LShop )");
                    return flag = false;
                }
                rx900i.h.Query = str;
                this.Rx900Send(ssocket, rx900i, 10, 5, 45, "I", "開店日の更新が完了しました。(" + Bf.SetDate(10, rx900i.t.GDate) + ")");
                OnlineDefine.Console.DisplayMessage("開店日更新完了");
                update.Commit();
                update.Close();
                update.Open();
                update.BeginTransaction();
                this.Rx900Send(ssocket, rx900i, 10, 6, 45, "I", "テーブル情報初期化を開始します。");
                OnlineDefine.Console.DisplayMessage("");
                OnlineDefine.Console.DisplayMessage("テーブル情報初期化開始");
                str = "Update ITable Set ";
                str = ((str + " Status    =0") + ",SeatUsing =''") + ",UpdateDate=" + this._currDate;
                str = (str + ",UpdateTime=" + this._currTime) + ",UpdateUser=" + rx900i.t.B.ExecUser;
                str = (str + " Where Company =" + rx900i.t.Company) + " And   Shop    =" + rx900i.t.Shop;
                // Only tables whose Status or SeatUsing differs from the reset values are touched;
                // a failure is reported but the open carries on.
                str = str + " And ((Status<>0) or (SeatUsing<>''))";
                rx900i.h.Query = str;
                if (!(flag = update.Execute(str)))
                {
                    this.Rx900Send(ssocket, rx900i, 10, 6, 50, "E", "テーブル情報初期化でエラー発生/iTable)");
                    OnlineDefine.Console.DisplayMessage("テーブル情報初期化異常終了");
                }
                else
                {
                    this.Rx900Send(ssocket, rx900i, 10, 6, 50, "I", "テーブル情報初期化が完了しました。");
                    OnlineDefine.Console.DisplayMessage("テーブル情報初期化完了");
                }
                update.Commit();
                update.Close();
                update.Open();
                update.BeginTransaction();
                this.Rx900Send(ssocket, rx900i, 10, 8, 60, "I", "商品情報リセットを開始します。");
                // lco.F.TDate was read before the LCompany update above, so this compares the new
                // date with the previous business date. Example: previous 100 and GDate 101 resets
                // the goods; previous 101 and GDate 101 skips the reset and runs the restore block
                // below instead.
                if (rx900i.t.GDate != lco.F.TDate)
                {
                    OnlineDefine.Console.DisplayMessage("");
                    OnlineDefine.Console.DisplayMessage("商品情報リセット開始");
                    str = "Update LGoods Set ";
                    str = (((str + " LGoods.NowCount  =0") + ",LGoods.UpdateDate=" + this._currDate) + ",LGoods.UpdateTime=" + this._currTime) + ",LGoods.UpdateUser=" + rx900i.t.B.ExecUser;
                    // Only the company's goods with LimitMode 0 and a non-zero NowCount are set
                    // back to 0.
                    str = (str + " Where LGoods.Company=" + rx900i.t.Company) + " And   LGoods.LimitMode=0";
                    str = str + " And   LGoods.NowCount<>0";
                    if (!(flag = update.Execute(str)))
                    {
                        this.Rx900Send(ssocket, rx900i, 10, 8, 65, "E", "商品情報リセットでエラー発生/LGoods)");
                        OnlineDefine.Console.DisplayMessage("商品情報リセット異常終了");
                    }
                    else
                    {
                        this.Rx900Send(ssocket, rx900i, 10, 8, 65, "I", "商品情報リセットが完了しました。");
                        OnlineDefine.Console.DisplayMessage("商品情報リセット完了");
                    }
                    update.Commit();
                    update.Close();
                    update.Open();
                    update.BeginTransaction();
                    this.Rx900Send(ssocket, rx900i, 10, 8, 60, "I", "商品情報リセット(2)を開始します。");
                    // KReset 1 on the shop also turns GStatus 2 back to 1 for the company's goods.
                    // On failure that work is rolled back and a fresh transaction opened, so the
                    // later steps still run.
                    if (lsh.F.KReset == 1)
                    {
                        str = "Update LGoods Set ";
                        str = ((str + " LGoods.GStatus   =1") + ",LGoods.UpdateDate=" + this._currDate) + ",LGoods.UpdateTime=" + this._currTime;
                        str = str + ",LGoods.UpdateUser=" + rx900i.t.B.ExecUser;
                        str = (str + " Where LGoods.Company\t =" + rx900i.t.Company);
                        str = str + " And   LGoods.GStatus=2";
                        if (!(flag = update.Execute(str)))
                        {
                            this.Rx900Send(ssocket, rx900i, 10, 8, 70, "E", "商品情報リセット(2)でエラー発生/LGoods(2))");
                            OnlineDefine.Console.DisplayMessage("商品情報リセット(2)異常終了");
                            update.Rollback();
                            update.Close();
                            update.Open();
                            update.BeginTransaction();
                        }
                        else
                        {
                            this.Rx900Send(ssocket, rx900i, 10, 8, 70, "I", "商品情報リセット(2)が完了しました。");
                            OnlineDefine.Console.DisplayMessage("商品情報リセット(2)完了");
                            update.Commit();
                            update.Close();
                            update.Open();
                            update.BeginTransaction();
                        }
                    }
                }
                else
                {
                    OnlineDefine.Console.DisplayMessage("");
                    OnlineDefine.Console.DisplayMessage("商品情報リセットはスキップしました。");
                    this.Rx900Send(ssocket, rx900i, 10, 8, 70, "I", "商品情報リセットはスキップしました。");
                    OnlineDefine.Console.DisplayMessage("商品情報リセット完了");
                }
                // For a same-date reopen, the rows ExecuteSummary copied into iOrderStockH and
                // iOrderStockD for this company and date go back to iOrderHead and iOrderDetail
                // and are then removed from the stock tables. Any failure here returns false,
                // leaving the steps already committed in place.
                if (rx900i.t.GDate == lco.F.TDate)
                {
                    this.Rx900Send(ssocket, rx900i, 10, 9, 60, "I", "注文情報リセットを開始します。。");
                    str = "Insert Into iOrderHead Select * From iOrderStockH";
                    str = str + " Where Company=" + rx900i.t.Company;
                    str = str + " And   GDate=" + rx900i.t.GDate;
                    if (!(flag = update.Execute(str)))
                    {
                        this.Rx900Send(ssocket, rx900i, 10, 10, 100, "E", "注文情報(ヘッダ)への戻し転記処理でエラーが発生しました。");
                        rx900i.h.B = rx900i.SetResult("Rx900", "S", 9600, "(Rx900Open:5) (注文情報(ヘッダ)への戻し転記処理でエラーが発生しました。)");
                        return false;
                    }
                    update.Commit();
                    update.BeginTransaction();
                    str = "Insert Into iOrderDetail Select * From iOrderStockD";
                    str = str + " Where Company=" + rx900i.t.Company;
                    str = str + " And   GDate=" + rx900i.t.GDate;
                    if (!(flag = update.Execute(str)))
                    {
                        this.Rx900Send(ssocket, rx900i, 10, 10, 100, "E", "注文情報(明細)への戻し転記処理でエラーが発生しました。");
                        rx900i.h.B = rx900i.SetResult("Rx900", "S", 9600, "(Rx900Open:6) (注文情報(明細)への戻し転記処理でエラーが発生しました。)");
                        return false;
                    }
                    update.Commit();
                    update.BeginTransaction();
                    str = "Delete From iOrderStockH ";
                    str = str + " Where Company=" + rx900i.t.Company;
                    str = str + " And   GDate=" + rx900i.t.GDate;
                    // The two stock deletes share one transaction that is committed only after
                    // both succeed.
                    if (!(flag = update.Execute(str)))
                    {
                        this.Rx900Send(ssocket, rx900i, 10, 10, 100, "E", "注文蓄積情報(ヘッダ)の削除処理でエラーが発生しました。");
                        rx900i.h.B = rx900i.SetResult("Rx900", "S", 9600, "(Rx900Open:7) (注文蓄積情報(ヘッダ)の削除処理でエラーが発生しました。)");
                        return false;
                    }
                    str = "Delete From iOrderStockD ";
                    str = str + " Where Company=" + rx900i.t.Company;
                    str = str + " And   GDate=" + rx900i.t.GDate;
                    if (!(flag = update.Execute(str)))
                    {
                        this.Rx900Send(ssocket, rx900i, 10, 10, 100, "E", "注文蓄積情報(明細)の削除処理でエラーが発生しました。");
                        rx900i.h.B = rx900i.SetResult("Rx900", "S", 9600, "(Rx900Open:8) (注文蓄積情報(明細)の削除処理でエラーが発生しました。)");
                        return false;
                    }
                    update.Commit();
                    update.Close();
                    update.Open();
                    update.BeginTransaction();
                }
                // The final commit and close leave the caller's connection closed; neither
                // Rx900Socket nor Rx900AutoStart closes it again.
                update.Commit();
                update.Close();
                this.Rx900Send(ssocket, rx900i, 10, 10, 70, "M", "");
                this.Rx900Send(ssocket, rx900i, 10, 10, 70, "M", "開店処理は正常に完了しました。");
                return true;
            }
            catch (Exception exception2)
            {
                Bf.Errorlog(exception2);
                rx900i.h.B = rx900i.SetResult("Rx900", "S", 0x270f, exception2.Message);
                return false;
            }
            finally
            {
                NowExecuting = false;
            }
        }

        /// <summary>
        /// Handles a stand-alone restore request: it clears the result header, commits and closes
        /// the caller's connection, and calls Restore with a null connection. The return value is
        /// Restore's result, and the closing banner lines are sent in both outcomes.
        /// </summary>
        public bool Rx900Restore(Sockets ssocket, BData update, Rx900i rx900i, StringBuilder response)
        {
            bool flag = true;
            try
            {
                rx900i.h.B.Transaction = "Rx900";
                rx900i.h.B.ResultCode = 0;
                rx900i.h.B.ResultType = "";
                rx900i.h.B.ResultMessage = "";
                this.Rx900Send(ssocket, rx900i, 2, 0, 0, "M", "データベース復旧処理を開始しました。");
                this.Rx900Send(ssocket, rx900i, 2, 0, 0, "M", "");
                update.Commit();
                update.Close();
                update = null;
                OnlineDefine.Console.DisplayMessage("");
                OnlineDefine.Console.DisplayMessage("データベースリストア開始");
                this.Rx900Send(ssocket, rx900i, 2, 2, 50, "I", "データベースのリストアを開始します。");
                if (!(flag = this.Restore(ssocket, update, rx900i, response)))
                {
                    this.Rx900Send(ssocket, rx900i, 2, 2, 100, "E", "データベースのリストアでエラー発生。");
                    OnlineDefine.Console.DisplayMessage("データベースリストア異常終了");
                }
                else
                {
                    this.Rx900Send(ssocket, rx900i, 2, 2, 100, "I", "データベースのリストアが完了しました。");
                    OnlineDefine.Console.DisplayMessage("データベースリストア完了");
                }
                this.Rx900Send(ssocket, rx900i, 2, 2, 100, "M", "");
                this.Rx900Send(ssocket, rx900i, 2, 2, 100, "M", "データベース復旧処理は正常に完了しました。");
                return flag;
            }
            catch (Exception exception)
            {
                Bf.Errorlog(exception);
                rx900i.h.B = rx900i.SetResult("Rx900", "S", 0x270f, exception.Message);
                return false;
            }
        }

        public bool Rx900Send(Sockets ssocket, Rx900i rx900i, int aCount, int sCount, int percent, string color, string message)
        {
            try
            {
                if (ssocket != null)
                {
                    rx900i.h.ACount = aCount;
                    rx900i.h.SCount = sCount;
                    rx900i.h.Percent = percent;
                    rx900i.h.Message = message;
                    rx900i.h.Color = color;
                    ssocket.Send(rx900i.Rx900hToString() + "/LF", true);
                    rx900i.h.ACount = 0;
                    rx900i.h.SCount = 0;
                    rx900i.h.Percent = 0;
                    rx900i.h.Message = "";
                    rx900i.h.Color = "";
                    rx900i.h.Query = "";
                    Bf.Putfile(Bf.EventType.jxFormShow, message);
                }
                return true;
            }
            catch (Exception exception)
            {
                rx900i.h.B = rx900i.SetResult("Rx900", "S", 0x270f, exception.Message);
                return Bf.Errorlog(exception);
            }
        }

        /// <summary>
        /// Handles one socket request. It records the remote address and port, parses requestData
        /// into rx900i, registers the login with CSLogin and checks the user through LSecurityLog;
        /// a non-zero code is sent straight back and nothing else runs. Otherwise it opens update
        /// with a transaction and dispatches on rx900i.t.Mode: 0x3e8 runs Rx900Open, 0x3f2
        /// Rx900Close, 0x3fc Rx900Backup and 0x3fd Rx900Restore. Any other mode leaves flag true
        /// and sends the empty response. On success the response builder is sent, on failure the
        /// result header.
        /// </summary>
        public void Rx900Socket(Sockets ssocket, StringBuilder requestData)
        {
            BData update = new BData();
            LSecurityLog log = new LSecurityLog();
            Rx900i rx900i = new Rx900i();
            try
            {
                StringBuilder response = new StringBuilder("");
                // RemoteEndPoint is cast to IPEndPoint, so an endpoint of another type throws here
                // and the catch sends an error result.
                this._currAddress = ((IPEndPoint) ssocket.WorkSockets.RemoteEndPoint).Address.ToString();
                this._currPort = ((IPEndPoint) ssocket.WorkSockets.RemoteEndPoint).Port.ToString();
                rx900i.Rx900tToStruct(requestData);
                // The result header starts with the request's transaction name and an empty
                // result, which the steps overwrite when they fail.
                rx900i.h.B.Transaction = rx900i.t.B.Transaction;
                rx900i.h.B.ResultType = "";
                rx900i.h.B.ResultCode = 0;
                rx900i.h.B.ResultMessage = "";
                CSLogin.Update(rx900i.t.B.X1, this._currAddress, this._currPort, rx900i.t.B.ExecCompany, rx900i.t.B.ExecShop, rx900i.t.B.ExecUser, OnlineDefine.RequestPort, (int) rx900i.t.B.ExecuteMode);
                short num = log.CheckUser(rx900i.t.B.ExecUser, rx900i.t.B.ExecPassword);
                // The user check runs before update is opened, so a rejected user leads to no
                // connection being opened by this method.
                if (0 != num)
                {
                    ssocket.Send(rx900i.SetResultString("Rx900", "S", num, ""), false);
                    return;
                }
                update.Open();
                update.BeginTransaction();
                bool flag = true;
                if (rx900i.t.Mode == 0x3e8)
                {
                    flag = this.Rx900Open(ssocket, update, rx900i, response);
                    if (flag)
                    {
                        // Open and close are written to the security log with 1 or 9 as the third
                        // argument and 0 as the status on success; on failure the status is 8 and
                        // the text is the serialised result header.
                        log.Write(rx900i.t.B.ExecCompany, rx900i.t.B.ExecShop, 1, rx900i.t.B.ExecUser, 0, 0, 0, 0, 0, "開店", rx900i.t.B.Transaction);
                    }
                    else
                    {
                        log.Write(rx900i.t.B.ExecCompany, rx900i.t.B.ExecShop, 1, rx900i.t.B.ExecUser, 0, 0, 0, 0, 8, rx900i.BasehToString(rx900i.h.B).ToString(), rx900i.t.B.Transaction);
                    }
                    // Mail processing runs after the open whether or not it succeeded; the close
                    // below does the same with MailMode 2.
                    Mx930s mxs = new Mx930s();
                    Mx930s.MailMode = 1;
                    mxs.Mx930Timer(null);
                }
                if (rx900i.t.Mode == 0x3f2)
                {
                    flag = this.Rx900Close(ssocket, update, rx900i, response);
                    if (flag)
                    {
                        log.Write(rx900i.t.B.ExecCompany, rx900i.t.B.ExecShop, 9, rx900i.t.B.ExecUser, 0, 0, 0, 0, 0, "閉店", rx900i.t.B.Transaction);
                    }
                    else
                    {
                        log.Write(rx900i.t.B.ExecCompany, rx900i.t.B.ExecShop, 9, rx900i.t.B.ExecUser, 0, 0, 0, 0, 8, rx900i.BasehToString(rx900i.h.B).ToString(), rx900i.t.B.Transaction);
                    }
                    Mx930s mxs2 = new Mx930s();
                    Mx930s.MailMode = 2;
                    mxs2.Mx930Timer(null);
                }
                if (rx900i.t.Mode == 0x3fc)
                {
                    flag = this.Rx900Backup(ssocket, update, rx900i, response);
                }
                if (rx900i.t.Mode == 0x3fd)
                {
                    flag = this.Rx900Restore(ssocket, update, rx900i, response);
                }
                // CommonEx.CompanyGet and ShopGet are set to true after every request that passed
                // the user check, including failed ones.
                CommonEx.CompanyGet = true;
                CommonEx.ShopGet = true;
                if (flag)
                {
                    ssocket.Send(response, false);
                }
                else
                {
                    ssocket.Send(rx900i.Rx900hToString(), false);
                }
                // After an open or close, an RxXXXSend carrying the mode is run with arguments 1
                // and 0, once the reply has gone to this client.
                if ((rx900i.t.Mode == 0x3e8) || (rx900i.t.Mode == 0x3f2))
                {
                    RxXXXSend send = new RxXXXSend();
                    send.Mode = rx900i.t.Mode;
                    send.Execute(1, 0);
                }
            }
            catch (Exception exception)
            {
                Bf.Errorlog(exception);
                ssocket.Send(rx900i.SetResultString("Rx900", "S", 0x270f, exception.Message), false);
            }
        }

        /// <summary>
        /// Mirrors Backup in the other direction: after the same null, empty and InExePath checks,
        /// it deletes the data folder and copies the backup folder into it. Nothing is written to
        /// Common.ini or BsRequest here. The data folder is removed before the copy starts, and an
        /// exception from either step puts its message in rx900i.h.B and returns the Errorlog
        /// result.
        /// </summary>
        public bool Restore(Sockets ssocket, BData update, Rx900i rx900i, StringBuilder response)
        {
            try
            {
                bool flag = true;
                string backupFolder = rx900i.t.Backup;
                if ((backupFolder != null) && (backupFolder != ""))
                {
                    if (!this.InExePath(backupFolder))
                    {
                        rx900i.h.B = rx900i.SetResult("Rx900", "S", 0x270f, "(Restore) バックアップフォルダは実行フォルダの中を指定して下さい。( " + backupFolder + " )");
                        return false;
                    }
                    backupFolder = backupFolder.Replace("%ExePath", Application.StartupPath);
                    string dataFolder = Bf.DataFolder;
                    Bf.DeleteFolder(dataFolder);
                    Bf.CopyFoler(backupFolder, dataFolder + @"\", true);
                }
                return flag;
            }
            catch (Exception exception)
            {
                rx900i.h.B = rx900i.SetResult("Rx900", "S", 0x270f, exception.Message);
                return Bf.Errorlog(exception);
            }
        }

        /// <summary>
        /// Assigns tables for the shop's pending reservations. Each live iReserve row (Recid 0)
        /// whose ReserveDate equals the shop's OpenDate and whose ComingDate is 0 is passed to
        /// Mx220Proc with mode 7 and status 7, along with its floor, table, reservation number,
        /// date, time and the four RAdult/RChild counts. Each successful assignment is committed
        /// and reported. The first failure returns false, leaving earlier assignments committed.
        /// </summary>
        public bool TableSet(Sockets ssocket, BData update, Rx900i rx900i, StringBuilder response)
        {
            string str = "";
            BData data = new BData();
            LShop shop = new LShop();
            IReserve reserve = new IReserve();
            try
            {
                if (!shop.Get(rx900i.t.Company, rx900i.t.Shop))
                {
                    rx900i.h.B = rx900i.SetResult("Rx900", "S", 9600, "(TableSet:1) (店舗情報取得エラー/LShop:" + rx900i.t.Shop + ")");
                    return false;
                }
                str = "Select * From iReserve";
                str = str + " Where Company=" + rx900i.t.Company;
                str = str + " And   Shop=" + rx900i.t.Shop;
                // When the shop is not open its OpenDate is 0, so only reservations stored with
                // ReserveDate 0 match.
                str = str + " And   ReserveDate=" + shop.F.OpenDate;
                str = str + " And   ComingDate=0";
                str = str + " And   Recid=0";
                data.ExecuteReader(str);
                while (data.Read())
                {
                    reserve.F = reserve.DataToStruct(data);
                    // A new request and processor are created for each reservation, so no field
                    // carries over from the previous row.
                    Mx220i ri = new Mx220i();
                    Mx220s rxs = new Mx220s();
                    ri.t.B.ExecuteMode = 1;
                    ri.t.Mode = 7;
                    ri.t.Company = reserve.F.Company;
                    ri.t.Shop = reserve.F.Shop;
                    ri.t.FloorNo = reserve.F.Floor;
                    ri.t.TableNo = reserve.F.TableNo;
                    ri.t.Status = 7;
                    ri.t.OrderNo = 0;
                    ri.t.ReserveNo = reserve.F.ReserveNo;
                    ri.t.ReserveDate = reserve.F.ReserveDate;
                    ri.t.ReserveTime = reserve.F.ReserveTime;
                    ri.t.ComingDate = 0;
                    ri.t.ComingTime = 0;
                    ri.t.ComingAdultM = reserve.F.RAdultM;
                    ri.t.ComingAdultW = reserve.F.RAdultW;
                    ri.t.ComingChildM = reserve.F.RChildM;
                    ri.t.ComingChildW = reserve.F.RChildW;
                    ri.t.Age = 0;
                    ri.t.Client = 0;
                    ri.t.LimitDate = 0;
                    ri.t.LimitTime = 0;
                    ri.t.OldFloorNo = 0;
                    ri.t.OldTableNo = "";
                    ri.t.OldUsing = 0;
                    if (!rxs.Mx220Proc(ssocket, update, ri))
                    {
                        rx900i.h.B = rx900i.SetResult("Rx900", "S", 9600, "(TableSet:2) (テーブル割当エラー/予約№:" + reserve.F.ReserveNo + ")");
                        return false;
                    }
                    // Committing after each reservation keeps completed assignments even if a
                    // later one fails.
                    update.Commit();
                    update.BeginTransaction();
                    this.Rx900Send(ssocket, rx900i, 5, 4, 0, "I", "予約情報⇒テーブル割当 ( 予約№:" + reserve.F.ReserveNo.ToString(Global.EditOrderNo) + " )");
                }
                data.Close();
                return true;
            }
            catch (Exception exception)
            {
                rx900i.h.B = rx900i.SetResult("Rx900", "S", 0x270f, exception.Message);
                return Bf.Errorlog(exception);
            }
        }
    }
}
