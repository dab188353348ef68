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

        // システム名
        public static string SystemName = "iFPos";

        // 保守用パスワード (この版のソースには値がない。GetPassword と一致することはない)
        public static string PasswordFix = null;

        // 番号の表示書式
        public static string EditOrderNo = "0000";
        public static string EditOrderNo2 = "00";
        public static string EditOrderNo3 = "00";
    }
}
