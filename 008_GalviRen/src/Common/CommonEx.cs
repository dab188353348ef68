using GalviRen.Data;

namespace GalviRen.Common
{
    //*************************************************
    //* サーバー共通（マスタキャッシュ・更新日時）
    //*************************************************
    public static class CommonEx
    {
        // 会社・店舗マスタ（Get～ で読込、～Get が true なら再読込）
        public static LCompany Company;
        public static LShop Shop;
        public static bool CompanyGet = true;
        public static bool ShopGet = true;

        // マスタ更新日時（Option ini [Update]）
        public static int UpdateDate;
        public static int UpdateTime;
        public static int LCodebook_UpdateDate;
        public static int LCodebook_UpdateTime;
        public static int LCompany_UpdateDate;
        public static int LCompany_UpdateTime;
        public static int LGoods_UpdateDate;
        public static int LGoods_UpdateTime;
        public static int ITable_UpdateDate;
        public static int ITable_UpdateTime;
        public static int Image_UpdateDate;
        public static int Image_UpdateTime;

        public static void GetCompany(short company)
        {
            if (Company != null && !CompanyGet && Company.F.Company == company) { return; }
            Company = new LCompany();
            Company.Get(company);
            CompanyGet = false;
        }

        public static void GetShop(short company, short shop)
        {
            if (Shop != null && !ShopGet && Shop.F.Company == company && Shop.F.Shop == shop) { return; }
            Shop = new LShop();
            Shop.Get(company, shop);
            ShopGet = false;
        }
    }
}
