using System;
using System.IO;
using GalviRen.Common;
using GalviRen.Data;

namespace GalviRen.Tests
{
    /// <summary>A data folder whose System.ini points BData at the MariaDB that scripts/db.sh starts.</summary>
    public static class TestData
    {
        static readonly object initLock = new object();
        static bool ready;

        public static void Initialize()
        {
            lock (initLock)
            {
                if (ready) { return; }
                string folder = Path.Combine(Path.GetTempPath(), "galviren-test-" + Path.GetRandomFileName());
                Bf.DataFolder = folder;
                Bf.Systemini = folder + "\\Server\\System.ini";
                Bf.Optionini = folder + "\\Option.ini";
                Bf.LogfilePath = "";
                string port = Environment.GetEnvironmentVariable("GALVIREN_DB_PORT") ?? "3307";
                Bf.PutSetting("System", "databaseproduct", 7, Bf.Systemini);
                Bf.PutSetting("System", "connection", "Driver={MariaDB Unicode};Server=127.0.0.1;Port=" + port
                    + ";Database=ifpos;Uid=ifpos;Pwd=ifpos;CharSet=utf8mb4;"
                    + "InitStmt={SET SESSION sql_mode='STRICT_TRANS_TABLES,NO_ENGINE_SUBSTITUTION,NO_BACKSLASH_ESCAPES'}", Bf.Systemini);
                Bf.PutSetting("Server Socket", "mode", 1, Bf.Systemini);
                // 外部のライセンスサーバー・バックアップセンターはこのマシンの閉じたポート
                Bf.PutSetting("License Server", "ipaddress", "127.0.0.1", Bf.Systemini);
                Bf.PutSetting("License Server", "port", "9", Bf.Systemini);
                Bf.PutSetting("Backup Center", "ipaddress", "127.0.0.1", Bf.Systemini);
                Bf.PutSetting("Backup Center", "port", "9", Bf.Systemini);
                ready = true;
            }
        }

        /// <summary>Runs one statement on its own connection.</summary>
        public static void Execute(string sql)
        {
            Initialize();
            using (BData data = new BData())
            {
                data.Open();
                data.Execute(sql);
            }
        }

        /// <summary>First column of the first row, as a string ("" when there is no row).</summary>
        public static string Scalar(string sql)
        {
            Initialize();
            using (BData data = new BData())
            {
                data.ExecuteReader(sql);
                string result = data.Read() ? Convert.ToString(data.dr.GetValue(0)) : "";
                data.Close();
                return result;
            }
        }
    }
}
