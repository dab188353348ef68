using System.Collections.Generic;
using System.Threading;
using GalviRen.Data;
using GalviRen.Server;

namespace GalviRen.Common
{
    //*************************************************
    //* サーバー共通（マスタキャッシュ・更新日時・Rx110送信待ち）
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

        // 画像付き注文の Rx110 送信待ち（時報で送信）
        public static List<Rx110Send> Rx110Q = new List<Rx110Send>();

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

        public static void AddRx110Send(Rx110Send rx110Send)
        {
            lock (Rx110Q)
            {
                rx110Send.QueueDate = Bf.SysDate();
                rx110Send.QueueTime = Bf.SysTime();
                Rx110Q.Add(rx110Send);
            }
        }

        public static void CheckRx110Send()
        {
            lock (Rx110Q)
            {
                foreach (Rx110Send rx110Send in Rx110Q)
                {
                    ThreadPool.QueueUserWorkItem(rx110Send.Execute);
                }
                Rx110Q.Clear();
            }
        }
    }
}
