using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Microsoft.Win32;

namespace GalviRen.Common
{
    //*************************************************
    //* 共通関数 (設定ファイル・ログ・日付・変換)
    //*************************************************
    public static class Bf
    {
        // ログ・イベントの種類
        public enum EventType
        {
            None, Normal, NORMAL, NOMAL_FLG,
            Comment, Information, Info, Event, Status, System, Sign, Send, File,
            Debug, DEBUG, Trace, PG, SCREEN, ApplicationStart, ApplicationRun,
            Warning, Error, ERROR, Err, ER, Exception, EXCEPTION, Abnormal, Critical,
            MsgNORMAL, MsgERR, WARN, jxFormShow,
            동작중이벤트, 시스템오류
        }

        // 実行モード
        public enum ExecMode
        {
            Normal = 0
        }

        // データフォルダ・設定ファイル
        public static string DataFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\iFPos";
        public static string Systemini = DataFolder + "\\Server\\System.ini";
        public static string Optionini = DataFolder + "\\Option.ini";
        public static string LogfilePath = "";

        static object logLock = new object();

        //*************************************************
        //* "\" 区切りのパスを実行環境のパスに変換
        //*************************************************
        public static string LocalPath(string path)
        {
            if (path == null || Path.DirectorySeparatorChar == '\\') { return path; }
            return path.Replace('\\', Path.DirectorySeparatorChar);
        }

        //*************************************************
        //* 設定ファイル (ini) の読込
        //*************************************************
        public static string GetSetting(string section, string key, string defaultValue, string iniFile)
        {
            try
            {
                string file = LocalPath(iniFile);
                if (!System.IO.File.Exists(file)) { return defaultValue; }
                bool inSection = false;
                foreach (string line in System.IO.File.ReadAllLines(file, Encoding.UTF8))
                {
                    string s = line.Trim();
                    if (s.StartsWith("["))
                    {
                        inSection = string.Compare(s.Trim('[', ']').Trim(), section, true) == 0;
                        continue;
                    }
                    int eq = s.IndexOf('=');
                    if (!inSection || eq <= 0 || string.Compare(s.Substring(0, eq).Trim(), key, true) != 0) { continue; }
                    string value = s.Substring(eq + 1).Trim();
                    if (value.Length >= 2 && value[0] == '"' && value[value.Length - 1] == '"')
                    {
                        value = value.Substring(1, value.Length - 2);
                    }
                    return value;
                }
                return defaultValue;
            }
            catch (System.Exception ex) { Errorlog(ex, "GetSetting"); return defaultValue; }
        }
        public static int GetSetting(string section, string key, int defaultValue, string iniFile)
        {
            int value;
            return int.TryParse(GetSetting(section, key, "", iniFile), out value) ? value : defaultValue;
        }

        //*************************************************
        //* 設定ファイル (ini) の書込
        //*************************************************
        public static void PutSetting(string section, string key, string value, string iniFile)
        {
            try
            {
                string file = LocalPath(iniFile);
                List<string> lines = new List<string>();
                if (System.IO.File.Exists(file)) { lines.AddRange(System.IO.File.ReadAllLines(file, Encoding.UTF8)); }
                int sectionLine = -1;
                int insertLine = -1;
                for (int i = 0; i < lines.Count; i++)
                {
                    string s = lines[i].Trim();
                    if (s.StartsWith("["))
                    {
                        if (sectionLine >= 0) { break; }
                        if (string.Compare(s.Trim('[', ']').Trim(), section, true) == 0) { sectionLine = i; insertLine = i + 1; }
                        continue;
                    }
                    if (sectionLine < 0) { continue; }
                    if (s.Length > 0) { insertLine = i + 1; }
                    int eq = s.IndexOf('=');
                    if (eq > 0 && string.Compare(s.Substring(0, eq).Trim(), key, true) == 0)
                    {
                        lines[i] = key + "=" + value;
                        System.IO.File.WriteAllLines(file, lines.ToArray());
                        return;
                    }
                }
                if (sectionLine < 0)
                {
                    lines.Add("[" + section + "]");
                    insertLine = lines.Count;
                }
                lines.Insert(insertLine, key + "=" + value);
                string folder = Path.GetDirectoryName(file);
                if (folder != "" && !Directory.Exists(folder)) { Directory.CreateDirectory(folder); }
                System.IO.File.WriteAllLines(file, lines.ToArray());
            }
            catch (System.Exception ex) { Errorlog(ex, "PutSetting"); }
        }
        public static void PutSetting(string section, string key, int value, string iniFile)
        {
            PutSetting(section, key, value.ToString(), iniFile);
        }

        //*************************************************
        //* レジストリ (HKEY_CURRENT_USER\Software\<SystemName>)
        //*************************************************
        public static string GetRegistory(string name)
        {
            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\" + Global.SystemName))
                {
                    return Convert.ToString(key.GetValue(name, ""));
                }
            }
            catch (System.Exception ex) { Errorlog(ex, "GetRegistory"); return ""; }
        }
        public static void PutRegistory(string name, string value)
        {
            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\" + Global.SystemName))
                {
                    key.SetValue(name, value);
                }
            }
            catch (System.Exception ex) { Errorlog(ex, "PutRegistory"); }
        }

        //*************************************************
        //* フォルダ操作
        //*************************************************
        public static void DeleteFolder(string folder)
        {
            try
            {
                if (Directory.Exists(LocalPath(folder))) { Directory.Delete(LocalPath(folder), true); }
            }
            catch (System.Exception ex) { Errorlog(ex, "DeleteFolder"); }
        }
        public static void MoveFolder(string source, string dest)
        {
            try
            {
                Directory.Move(LocalPath(source), LocalPath(dest));
            }
            catch (System.Exception ex) { Errorlog(ex, "MoveFolder"); }
        }
        public static void CreateFolder(string folder)
        {
            try
            {
                Directory.CreateDirectory(LocalPath(folder));
            }
            catch (System.Exception ex) { Errorlog(ex, "CreateFolder"); }
        }
        public static void CopyFile(string source, string dest)
        {
            try
            {
                System.IO.File.Copy(LocalPath(source), LocalPath(dest), true);
            }
            catch (System.Exception ex) { Errorlog(ex, "CopyFile"); }
        }
        public static void DeleteFile(string file)
        {
            try
            {
                System.IO.File.Delete(LocalPath(file));
            }
            catch (System.Exception ex) { Errorlog(ex, "DeleteFile"); }
        }
        // フォルダをサブフォルダごとコピー
        public static void CopyFoler(string source, string dest, bool overwrite)
        {
            try
            {
                string from = LocalPath(source);
                string to = LocalPath(dest);
                Directory.CreateDirectory(to);
                foreach (string file in Directory.GetFiles(from))
                {
                    System.IO.File.Copy(file, Path.Combine(to, Path.GetFileName(file)), overwrite);
                }
                foreach (string folder in Directory.GetDirectories(from))
                {
                    CopyFoler(folder, Path.Combine(to, Path.GetFileName(folder)), overwrite);
                }
            }
            catch (System.Exception ex) { Errorlog(ex, "CopyFoler"); }
        }

        //*************************************************
        //* データベース接続文字列 (System.ini [System] connection)
        //*************************************************
        public static string GetDBConnection()
        {
            return GetSetting("System", "connection",
                "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + DataFolder + "\\Server\\Data\\iFPos.mdb;", Systemini);
        }

        //*************************************************
        //* Jet データベースファイル (GetDBConnection の既定と同じ)
        //*************************************************
        public static string DBName
        {
            get { return DataFolder + "\\Server\\Data\\iFPos.mdb"; }
        }

        //*************************************************
        //* OS 種別 (PlatformID: 0-3 Windows, 4 以上 Unix 等)
        //*************************************************
        public static int GetOs()
        {
            return (int)Environment.OSVersion.Platform;
        }

        //*************************************************
        //* Windows イベントログ (Application) のクリア
        //*************************************************
        public static bool EventClear()
        {
            try
            {
                using (System.Diagnostics.EventLog log = new System.Diagnostics.EventLog("Application"))
                {
                    log.Clear();
                }
                return true;
            }
            catch (System.Exception ex) { return Errorlog(ex, "EventClear"); }
        }

        //*************************************************
        //* 保守用パスワード (System.ini [System] Password)
        //*************************************************
        public static string GetPassword()
        {
            return GetSetting("System", "Password", "", Systemini);
        }

        //*************************************************
        //* ログ出力 (DataFolder\Log\yyyyMMdd.log)
        //*************************************************
        public static void Putfile(EventType type, string message)
        {
            try
            {
                lock (logLock)
                {
                    string file = LogfilePath;
                    if (string.IsNullOrEmpty(file))
                    {
                        file = DataFolder + "\\Log\\" + SysDate().ToString() + ".log";
                        LogfilePath = file;
                    }
                    file = LocalPath(file);
                    Directory.CreateDirectory(Path.GetDirectoryName(file));
                    System.IO.File.AppendAllText(file, DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + " [" + type.ToString() + "] " + message + Environment.NewLine);
                }
            }
            catch { }
        }

        //*************************************************
        //* 古いログの削除 (30 日より前)
        //*************************************************
        public static void DeleteLogFiles()
        {
            try
            {
                string folder = LocalPath(DataFolder + "\\Log");
                if (!Directory.Exists(folder)) { return; }
                DateTime limit = DateTime.Now.AddDays(-30);
                foreach (string file in Directory.GetFiles(folder, "*.log"))
                {
                    if (System.IO.File.GetLastWriteTime(file) < limit) { System.IO.File.Delete(file); }
                }
            }
            catch (System.Exception ex) { Errorlog(ex, "DeleteLogFiles"); }
        }

        //*************************************************
        //* エラーログ出力 (常に false を返す)
        //*************************************************
        public static bool Errorlog(System.Exception ex)
        {
            return Errorlog(ex, "");
        }
        public static bool Errorlog(System.Exception ex, string where)
        {
            Putfile(EventType.Error, (where == "" ? "" : where + " : ") + ex.ToString());
            return false;
        }
        public static bool Errorlog(string message)
        {
            Putfile(EventType.Error, message);
            return false;
        }

        //*************************************************
        //* システム日付・時刻
        //*************************************************
        public static int SysDate()
        {
            return Convert.ToInt32(DateTime.Now.ToString("yyyyMMdd"));
        }
        public static int SysTime()
        {
            return Convert.ToInt32(DateTime.Now.ToString("HHmmss"));
        }
        public static int SysTimeHHMM()
        {
            return Convert.ToInt32(DateTime.Now.ToString("HHmm"));
        }
        public static int SysTimeMMSS()
        {
            return Convert.ToInt32(DateTime.Now.ToString("mmss"));
        }

        //*************************************************
        //* 日付・時刻の編集 (20: yyyy/MM/dd, HH:mm:ss)
        //*************************************************
        public static string SetDate(int format, int date)
        {
            if (format == 20) { return (date / 10000).ToString("0000") + "/" + (date / 100 % 100).ToString("00") + "/" + (date % 100).ToString("00"); }
            return date.ToString();
        }
        public static string SetTime(int format, int time)
        {
            if (format == 20) { return (time / 10000).ToString("00") + ":" + (time / 100 % 100).ToString("00") + ":" + (time % 100).ToString("00"); }
            return time.ToString();
        }
        // 現在の日付・時刻を編集
        public static string SetDate(int format)
        {
            return SetDate(format, SysDate());
        }
        public static string SetTime(int format)
        {
            return SetTime(format, SysTime());
        }

        //*************************************************
        //* 桁揃え (XR: 半角の右寄せ, ZL: 全角の左寄せ)
        //*************************************************
        public static string SEditXR(string value, int length)
        {
            return (value ?? "").PadLeft(length);
        }
        public static string SEditZL(string value, int length)
        {
            return (value ?? "").PadRight(length, '\u3000');
        }

        //*************************************************
        //* 文字列からの変換 (変換できない時は 0)
        //*************************************************
        public static decimal ToDecimal(string value)
        {
            decimal result;
            if (value == null || !decimal.TryParse(value.Trim(), NumberStyles.Any, CultureInfo.InvariantCulture, out result)) { return 0; }
            return result;
        }
        public static double ToDouble(string value)
        {
            return (double)ToDecimal(value);
        }
        public static Int16 ToInt16(string value)
        {
            try { return Convert.ToInt16(ToDecimal(value)); }
            catch (OverflowException) { return 0; }
        }
        public static Int32 ToInt32(string value)
        {
            try { return Convert.ToInt32(ToDecimal(value)); }
            catch (OverflowException) { return 0; }
        }
        public static Int64 ToInt64(string value)
        {
            try { return Convert.ToInt64(ToDecimal(value)); }
            catch (OverflowException) { return 0; }
        }
        public static string ToString(string value)
        {
            return value ?? "";
        }

        //*************************************************
        //* 改行を含む文字列の圧縮 (pack=true) / 復元 (pack=false)
        //*************************************************
        public static string CharPack(string value, bool pack)
        {
            if (value == null) { return ""; }
            if (pack)
            {
                return value.Replace("\r\n", "\\n").Replace("\n", "\\n").Replace("\t", " ");
            }
            return value.Replace("\\n", "\r\n");
        }
    }
}
