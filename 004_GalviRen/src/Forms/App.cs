namespace GalviRen.Forms
{
    //*************************************************
    //* アプリケーション共通の定義
    //*************************************************
    public static class App
    {
        // 機能番号 (Baset.ExecFunction)
        public enum FunctionID : short
        {
            None = 0,
            NONE = 0,
            Cs900 = 900,
            CUSTOMER_VIEW = 300
        }
    }
}
