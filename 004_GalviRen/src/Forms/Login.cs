using GalviRen.Data;

namespace GalviRen.Forms
{
    //*************************************************
    //* クライアントのログイン情報とマスターのキャッシュ
    //*************************************************
    public static class Login
    {
        // ログイン中のユーザー・端末のシリアル番号
        public static LUser User = new LUser();
        public static string SerialNo = "";

        // マスター (Load 済みのメモリテーブルを引く)
        public static LCodebook SCodebook = new LCodebook();
        public static LCompany SCompany = new LCompany();
        public static LShop SShop = new LShop();
        public static LShopCode SShopCode = new LShopCode();
        public static LControl SControl = new LControl();
        public static LSetting SSetting = new LSetting();
        public static LGoods SGoods = new LGoods();
        public static LUser SUser = new LUser();
        public static LCalendar SCalendar = new LCalendar();

        // ログイン中の会社・店舗
        public static LCompany Company = new LCompany();
        public static LShop Shop = new LShop();
    }
}
