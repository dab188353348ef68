using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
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
            MsgNORMAL, MsgERR, WARN, jxFormShow, LOGICERROR,
            동작중이벤트, 시스템오류
        }

        // 効果音の種類
        public enum SoundType
        {
            Click, MesDefaultSound, Error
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
        public static short SysDateYear()
        {
            return (short)DateTime.Now.Year;
        }
        public static short SysDateMonth()
        {
            return (short)DateTime.Now.Month;
        }
        public static short SysDateDay()
        {
            return (short)DateTime.Now.Day;
        }

        //*************************************************
        //* 日付・時刻の編集
        //*   日付 10: yyyy年MM月dd日, 20: yyyy/MM/dd, 30: yyyy年MM月dd日(曜), 31: 和暦 令和n年MM月dd日
        //*   時刻 10: HH時mm分, 20: HH:mm:ss
        //*************************************************
        public static string SetDate(int format, int date)
        {
            int year = date / 10000, month = date / 100 % 100, day = date % 100;
            if (format == 10) { return year.ToString("0000") + "年" + month.ToString("00") + "月" + day.ToString("00") + "日"; }
            if (format == 20) { return (date / 10000).ToString("0000") + "/" + (date / 100 % 100).ToString("00") + "/" + (date % 100).ToString("00"); }
            if (format == 30 && month >= 1 && month <= 12 && day >= 1 && day <= DateTime.DaysInMonth(Math.Max(year, 1), month))
            {
                return SetDate(10, date) + "(" + "日月火水木金土"[SetWeek((short)year, (short)month, (short)day)] + ")";
            }
            if (format == 31)
            {
                // 元号の開始日 (yyyyMMdd) と名前
                int[] start = { 20190501, 19890108, 19261225, 19120730, 18680125 };
                string[] name = { "令和", "平成", "昭和", "大正", "明治" };
                for (int i = 0; i < start.Length; i++)
                {
                    if (date < start[i]) { continue; }
                    int y = year - start[i] / 10000 + 1;
                    return name[i] + (y == 1 ? "元" : y.ToString()) + "年" + month.ToString("00") + "月" + day.ToString("00") + "日";
                }
            }
            return date.ToString();
        }
        public static string SetTime(int format, int time)
        {
            if (format == 10) { return (time / 10000).ToString("00") + "時" + (time / 100 % 100).ToString("00") + "分"; }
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

        //*************************************************
        //* 曜日 (0: 日曜 - 6: 土曜)
        //*************************************************
        public static int SetWeek(short year, short month, short day)
        {
            return (int)new DateTime(year, month, day).DayOfWeek;
        }

        //*************************************************
        //* 月の名前 (X: 英語, J: 和風月名)
        //*************************************************
        public static string SetMonthNameX(int month)
        {
            return CultureInfo.InvariantCulture.DateTimeFormat.GetMonthName(month);
        }
        public static string SetMonthNameJ(int month)
        {
            string[] names = { "睦月", "如月", "弥生", "卯月", "皐月", "水無月", "文月", "葉月", "長月", "神無月", "霜月", "師走" };
            return (month >= 1 && month <= 12) ? names[month - 1] : "";
        }

        //*************************************************
        //* 半角カナの小書き文字を並字に (ｧ→ｱ, ｯ→ﾂ 等。銀行のカナ名義と同じ表記にする)
        //*************************************************
        public static string ChangeName(string value)
        {
            if (value == null) { return ""; }
            StringBuilder result = new StringBuilder(value);
            const string small = "ｧｨｩｪｫｬｭｮｯ";
            const string large = "ｱｲｳｴｵﾔﾕﾖﾂ";
            for (int i = 0; i < result.Length; i++)
            {
                int ix = small.IndexOf(result[i]);
                if (ix >= 0) { result[i] = large[ix]; }
            }
            return result.ToString();
        }

        //*************************************************
        //* ファイル名の拡張子 (".xls" の形) と拡張子を除いた名前
        //*************************************************
        public static string GetFileExtension(string file)
        {
            return Path.GetExtension(LocalPath(file ?? ""));
        }
        public static string GetFileNameWithoutExtension(string file)
        {
            return Path.GetFileNameWithoutExtension(LocalPath(file ?? ""));
        }

        //*************************************************
        //* 拡張子に関連付けられたプログラム (なければ "")
        //*************************************************
        public static string GetDefaultExePath(string extension)
        {
            try
            {
                using (RegistryKey ext = Registry.ClassesRoot.OpenSubKey(extension))
                {
                    string progId = ext == null ? "" : Convert.ToString(ext.GetValue(""));
                    if (progId == "") { return ""; }
                    using (RegistryKey command = Registry.ClassesRoot.OpenSubKey(progId + "\\shell\\open\\command"))
                    {
                        return command == null ? "" : Convert.ToString(command.GetValue(""));
                    }
                }
            }
            catch (System.Exception ex) { Errorlog(ex, "GetDefaultExePath"); return ""; }
        }

        //*************************************************
        //* 色の記号 (UMemo の色見本と同じ 1 文字: K 黒 R 赤 B 青 … W 白) を Color に。空は標準の文字色
        //* 記号以外は名前 "Red", "#RRGGBB", "R,G,B", OLE 色の数値
        //*************************************************
        public static Color SetForeColor(string color)
        {
            try
            {
                string s = (color ?? "").Trim();
                if (s == "") { return SystemColors.ControlText; }
                switch (s.ToUpper())
                {
                    case "K": return SystemColors.ControlText;
                    case "I": return Color.Indigo;
                    case "T": return Color.Tomato;
                    case "C": return Color.Cyan;
                    case "R": return Color.Red;
                    case "S": return Color.SaddleBrown;
                    case "O": return Color.Orange;
                    case "G": return Color.Green;
                    case "L": return Color.Lime;
                    case "A": return Color.DodgerBlue;
                    case "B": return Color.Blue;
                    case "N": return Color.Navy;
                    case "M": return Color.Magenta;
                    case "V": return Color.BlueViolet;
                    case "W": return Color.White;
                }
                if (s.StartsWith("#")) { return ColorTranslator.FromHtml(s); }
                string[] rgb = s.Split(',');
                if (rgb.Length == 3) { return Color.FromArgb(ToInt32(rgb[0]) & 255, ToInt32(rgb[1]) & 255, ToInt32(rgb[2]) & 255); }
                int ole;
                if (int.TryParse(s, out ole)) { return ColorTranslator.FromOle(ole); }
                Color named = Color.FromName(s);
                return named.IsKnownColor ? named : SystemColors.ControlText;
            }
            catch (System.Exception ex) { Errorlog(ex, "SetForeColor"); return SystemColors.ControlText; }
        }
        public static void SetForeColor(Control control, string color)
        {
            control.ForeColor = SetForeColor(color);
        }
        public static void SetForeColor(Control control, string color, string text)
        {
            control.ForeColor = SetForeColor(color);
            control.Text = text;
        }

        //*************************************************
        //* フォームの位置・大きさ (Option.ini [FormLocation] 名前=X,Y,幅,高さ)
        //*************************************************
        public static void LoadFormLocation(Form form)
        {
            LoadFormLocation(form, FormName(form), false);
        }
        public static void LoadFormLocation(Form form, string name)
        {
            LoadFormLocation(form, name, false);
        }
        public static void LoadFormLocation(Form form, bool locationOnly)
        {
            LoadFormLocation(form, FormName(form), locationOnly);
        }
        public static void LoadFormLocation(Form form, string name, bool locationOnly)
        {
            try
            {
                string[] value = GetSetting("FormLocation", name, "", Optionini).Split(',');
                if (value.Length < 4) { return; }
                Rectangle bounds = new Rectangle(ToInt32(value[0]), ToInt32(value[1]), ToInt32(value[2]), ToInt32(value[3]));
                if (locationOnly || form.FormBorderStyle == FormBorderStyle.FixedDialog || form.FormBorderStyle == FormBorderStyle.FixedSingle)
                {
                    bounds.Size = form.Size;
                }
                // 画面の外に出る位置は使わない
                if (!Screen.GetWorkingArea(bounds).IntersectsWith(bounds) || bounds.Width <= 0 || bounds.Height <= 0) { return; }
                form.StartPosition = FormStartPosition.Manual;
                form.Bounds = bounds;
            }
            catch (System.Exception ex) { Errorlog(ex, "LoadFormLocation"); }
        }
        public static void SaveFormLocation(Form form)
        {
            SaveFormLocation(form, FormName(form));
        }
        static string FormName(Form form)
        {
            return form.Name != "" ? form.Name : form.GetType().Name;
        }
        public static void SaveFormLocation(Form form, string name)
        {
            try
            {
                if (form.WindowState != FormWindowState.Normal) { return; }
                Rectangle r = form.Bounds;
                PutSetting("FormLocation", name, r.X + "," + r.Y + "," + r.Width + "," + r.Height, Optionini);
            }
            catch (System.Exception ex) { Errorlog(ex, "SaveFormLocation"); }
        }

        //*************************************************
        //* フォームのアイコン (メインフォームのアイコンを使う)
        //*************************************************
        public static void LoadIcon(Form form)
        {
            try
            {
                foreach (Form open in Application.OpenForms)
                {
                    if (open != form && open.Icon != null) { form.Icon = open.Icon; return; }
                }
            }
            catch (System.Exception ex) { Errorlog(ex, "LoadIcon"); }
        }

        //*************************************************
        //* 効果音 (Windows の既定の音。音の出せない環境では鳴らさない)
        //*************************************************
        public static void BeepSound()
        {
            BeepSound(SoundType.MesDefaultSound);
        }
        public static void BeepSound(SoundType type)
        {
            try
            {
                if (GetOs() >= 4) { return; }
                switch (type)
                {
                    case SoundType.Error: System.Media.SystemSounds.Hand.Play(); break;
                    case SoundType.Click: System.Media.SystemSounds.Beep.Play(); break;
                    default: System.Media.SystemSounds.Asterisk.Play(); break;
                }
            }
            catch { }
        }
    }
}
