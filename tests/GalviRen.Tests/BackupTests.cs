using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using GalviRen.Common;
using GalviRen.Data;
using GalviRen.Interface;
using GalviRen.Server;
using Xunit;

namespace GalviRen.Tests
{
    /// <summary>
    /// The backup service (companies 91-92): a committed MX170 change journaled, then the idle event replays it
    /// on the local backup database (ifposbackup) or sends it as Bs000 to the centre stand-in (ifposcenter).
    /// </summary>
    public class BackupTests
    {
        const string GoodsSql = "Select Concat_WS(',', GoodsName, NowCount, Filler3, Filler4, GStatus) From LGoods Where Goods=601 And Company=";

        static string Connection(string database)
        {
            TestData.Initialize();
            return Bf.GetDBConnection().Replace("Database=ifpos;", "Database=" + database + ";");
        }

        static void Execute(string database, string sql)
        {
            using (BData data = new BData())
            {
                data.Open(Connection(database));
                data.Execute(sql);
            }
        }

        static string Scalar(string database, string sql)
        {
            using (BData data = new BData())
            {
                data.Open(Connection(database));
                data.ExecuteReader(sql);
                string result = data.Read() ? Convert.ToString(data.dr.GetValue(0)) : "";
                data.Close();
                return result;
            }
        }

        /// <summary>The goods row 'old' in ifpos and in the backup database, then MX170 renames it through the socket.</summary>
        static void ChangeGoods(string database, short company, string x1, string goodsName = "限定")
        {
            foreach (string db in new[] { "ifpos", database })
            {
                Execute(db, "Delete From LGoods Where Company=" + company);
                Execute(db, "Insert into LGoods (Company, Goods, GoodsName) Values (" + company + ", 601, 'old')");
            }
            var m = new Mx170i();
            m.t.B = new CSInterface.Baset { Transaction = "Mx170", ExecuteMode = 1, ExecCompany = company, ExecShop = 1,
                ExecUser = 9101, ExecPassword = "", X1 = x1, X2 = "" };
            m.t.Company = company;
            m.t.Count = 1;
            m.t.Detail = new[] { new Mx170i.PriceStruct { Mode = 3, Goods = 601, Stock = 30, NewCount = 12, NowCount = 4, GStatus = 1, GoodsName = goodsName } };

            string reply = TestServer.Request(m.Mx170tToString().ToString());

            Assert.StartsWith("Mx170\t\t0\t\t1\tUpdate LGoods", reply, StringComparison.OrdinalIgnoreCase);
            Assert.Equal(goodsName + ",4,30,12,1", TestData.Scalar(GoodsSql + company));
        }

        /// <summary>Reads until the value is expected or 20 seconds have passed.</summary>
        static string Poll(Func<string> read, string expected)
        {
            var watch = Stopwatch.StartNew();
            string value = read();
            while (value != expected && watch.ElapsedMilliseconds < 20000)
            {
                Thread.Sleep(200);
                value = read();
            }
            return value;
        }

        [Fact]
        public void LocalBackupReplaysTheCommittedChangeOnTheBackupDatabase()
        {
            TestServer.Start();
            string ini = Bf.DataFolder + "\\Common.ini";
            Bf.PutSetting("BackupService", "LocakBackupFolder", Bf.LocalPath(Bf.DataFolder), ini);
            Bf.PutSetting("BackupService", "LocalBackupConnection", Connection("ifposbackup"), ini);
            BData.JournalLocal = new List<BData.QueryStock>();      // Program.AppInitialize (LocalBackup=TRUE)
            Global.BackupLocalSync = true;
            try
            {
                ChangeGoods("ifposbackup", 91, "TI01");

                new BsRequest().BackupIdleEvent(null, EventArgs.Empty);

                Assert.Equal("限定,4,30,12,1", Poll(() => Scalar("ifposbackup", GoodsSql + 91), "限定,4,30,12,1"));
                Assert.Equal("True", Poll(() => { lock (BData.SyncLock) { return BData.JournalLocal.TrueForAll(q => q.LocalStatus == 7).ToString(); } }, "True"));

                // バックアップ側が変更を受けられない間は、その取引が残って次回に反映される
                ChangeGoods("ifposbackup", 91, "TI01", "再開");
                Execute("ifposbackup", "Rename Table LGoods To LGoodsAway");
                try { new BsRequest().BackupLocalRequest(null); }
                finally { Execute("ifposbackup", "Rename Table LGoodsAway To LGoods"); }
                Assert.Equal("old", Scalar("ifposbackup", "Select GoodsName From LGoods Where Goods=601 And Company=91"));
                new BsRequest().BackupLocalRequest(null);
                Assert.Equal("再開,4,30,12,1", Scalar("ifposbackup", GoodsSql + 91));
            }
            finally
            {
                BData.JournalLocal = null;
                Global.BackupLocalSync = false;
            }
        }

        /// <summary>
        /// The centre started as its user starts it (stubs/BackupCenter/Start, the data folder named in Happycat21.ini)
        /// gets each committed change: the program's one BsRequest sends the next journal once the last reply is in.
        /// </summary>
        [Fact]
        public void CenterBackupSendsEachCommittedChangeToTheStartedCentre()
        {
            TestServer.Start();
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Bf.PutSetting("Backup Center", "port", port, Bf.Systemini);
            Bf.PutSetting("BackupService", "CenterConnection", Connection("ifposcenter"), Bf.DataFolder + "\\Common.ini");
            string happycat = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Happycat21.ini");
            string saved = File.Exists(happycat) ? File.ReadAllText(happycat) : null;
            File.WriteAllText(happycat, "[DataFolder]\niFPos Ver2.1.0.0=" + Bf.LocalPath(Bf.DataFolder) + "\n");
            string exe = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
                "../../../../../stubs/BackupCenter/Start/bin/Debug/net48/BackupCenterStart.exe"));
            Process center = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\"") { UseShellExecute = false });
            BData.JournalCenter = new List<BData.QueryStock>();     // Program.AppInitialize (CenterBackup=TRUE)
            Global.BackupCenter = true;
            var backup = new BsRequest();                           // Application.Idle の処理
            try
            {
                ProgramTests.WaitForPort(port);
                foreach (string name in new[] { "限定", "限定二" })
                {
                    ChangeGoods("ifposcenter", 92, "TI02", name);
                    Assert.Equal(name + ",4,30,12,1", Poll(() =>
                    {
                        backup.BackupIdleEvent(null, EventArgs.Empty);
                        return Scalar("ifposcenter", GoodsSql + 92);
                    }, name + ",4,30,12,1"));
                }
                // the centre's success reply takes the sent queries off the journal
                Assert.Equal("0", Poll(() => { lock (BData.SyncLock) { return BData.JournalCenter.Count.ToString(); } }, "0"));
            }
            finally
            {
                BData.JournalCenter = null;
                Global.BackupCenter = false;
                if (!center.HasExited) { center.Kill(); }
                if (saved == null) { File.Delete(happycat); } else { File.WriteAllText(happycat, saved); }
                Bf.PutSetting("Backup Center", "port", "9", Bf.Systemini);
            }
        }
    }
}
