namespace GalviRen.Common
{
    //*************************************************
    //* 共通変数
    //*************************************************
    public static class Global
    {
        // 電文の項目区切り (数値に加算して文字列にするので string)
        public static string SplitChar = "\t";

        // 会社・店舗
        public static short Company = 1;
        public static short Shop = 1;
        public static short HeadShop = 700;

        // 動作環境（System.ini）
        public static int Os;
        public static int GF_Function;
        public static bool BatchRun = false;
        public static string Temp = "";
        public static string DocumentBase = "";
        public static string Document = "";

        // 端末区分（Baset.ExecuteMode）
        public class ExecuteMode
        {
            public const short Terminal = 2;
        }

        // バックアップサービス（Common.ini [BackupService]）
        public static bool BackupCenter = false;
        public static bool BackupLocalSync = false;
        public static string GlobalUserid = "";

        // システム名
        public static string SystemName = "iFPos";

        // 保守用パスワード (この版のソースには値がない。GetPassword と一致することはない)
        public static string PasswordFix = null;
        public static string Password { get { return PasswordFix; } }

        // 番号の表示書式
        public static string EditShop = "000";
        public static string EditOrderNo = "0000";
        public static string EditOrderNo2 = "00";
        public static string EditOrderNo3 = "00";
        public static string EditGoods = "0000";
        public static string EditUser = "0000";
    }
}
