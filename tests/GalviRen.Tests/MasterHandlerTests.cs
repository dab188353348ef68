using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using GalviRen.Common;
using GalviRen.Data;
using GalviRen.Interface;
using Xunit;

namespace GalviRen.Tests
{
    /// <summary>Master maintenance handlers: MX100, MX110, MX160, MX170, MX230, MX900 (companies 21-26).</summary>
    public class MasterHandlerTests
    {
        static CSInterface.Baset Base(string code, short mode, short company, string x1)
        {
            return new CSInterface.Baset { Transaction = code, ExecuteMode = mode, ExecCompany = company, ExecShop = 1,
                ExecUser = 2101, ExecPassword = "", X1 = x1, X2 = "" };
        }

        static void Clear(int company, params string[] tables)
        {
            foreach (string table in tables) { TestData.Execute("Delete From " + table + " Where Company=" + company); }
        }

        static string[] Rows(string reply)
        {
            return reply.Split(new[] { "/LF" }, StringSplitOptions.RemoveEmptyEntries);
        }

        static string Count(string sql)
        {
            return TestData.Scalar("Select Count(*) From " + sql);
        }

        static LGList.StructLGList Line(short company, short attr, short subGoods)
        {
            return new LGList.StructLGList { Company = company, Attr = attr, SubGoods = subGoods, SeqNo = subGoods };
        }

        /// <summary>
        /// Sends a request with OnlineDefine.RequestPort on a loopback listener, so that the caller's online entry
        /// points there, and returns the reply and the first push the listener receives.
        /// </summary>
        static string[] RequestAndPush(string request)
        {
            TestServer.Start();
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            string port = ((IPEndPoint)listener.LocalEndpoint).Port.ToString();
            string saved = OnlineDefine.RequestPort;
            try
            {
                OnlineDefine.RequestPort = port;
                CSLogin.Online.RemoveAll(o => o.IpAddress == "127.0.0.1");
                string reply = TestServer.Request(request);
                Task<TcpClient> accept = listener.AcceptTcpClientAsync();
                Assert.True(accept.Wait(10000), "no push arrived");
                using (TcpClient client = accept.Result)
                {
                    client.ReceiveTimeout = 10000;
                    var text = new StringBuilder();
                    var buffer = new byte[8192];
                    int n;
                    while (!text.ToString().EndsWith("/EOT") && (n = client.GetStream().Read(buffer, 0, buffer.Length)) > 0)
                    {
                        text.Append(Encoding.UTF8.GetString(buffer, 0, n));
                    }
                    return new[] { reply, text.ToString() };
                }
            }
            finally
            {
                OnlineDefine.RequestPort = saved;
                CSLogin.Online.RemoveAll(o => o.RequestPort == port);
                listener.Stop();
            }
        }

        // ---- MX100 構成（セットメニュー）----

        Mx100i Mx100Request(int mode, int config, string name)
        {
            var m = new Mx100i();
            m.t.B = Base("Mx100", 0, 21, "TB01");
            m.t.Mode = mode;
            m.t.Company = 21;
            m.t.Shop = 1;
            m.t.Config = config;
            m.t.CName = name;
            m.t.Count = 1;
            m.t.Detail = new Mx100i.Detail[1];
            m.t.Detail[0].Head = new LGListHead.StructLGListHead { Company = 21, Goods = (short)config, Attr = 1, ListName = "主菜" };
            m.t.Detail[0].Count = 2;
            m.t.Detail[0].List = new[] { Line(21, 1, 11), Line(21, 1, 0) };
            m.t.Detail[0].List[0].Goods = (short)config;
            m.t.Detail[0].List[1].Goods = (short)config;
            return m;
        }

        [Fact]
        public void Mx100NewSetTakesTheNextNumberAndWritesListsForItAndForGoodsLinkedByCFlg2()
        {
            Clear(21, "LShopCode", "LGListHead", "LGList", "LGoods");
            TestData.Execute("Insert into LShopCode (Company, Shop, Key1, Key2, CName) Values (21, 1, 118, 9905, 'old')");
            TestData.Execute("Insert into LGoods (Company, Goods, CFlg2) Values (21, 501, 9906)");
            TestData.Execute("Insert into LGListHead (Company, Goods, Attr) Values (21, 501, 7)");

            string reply = TestServer.Request(Mx100Request(1, 0, "セット'A").Mx100tToString().ToString());

            string[] rows = Rows(reply);
            Assert.All(rows, r => Assert.StartsWith("Mx100\t\t0\t\t", r));
            Assert.StartsWith("Mx100\t\t0\t\tDelete From LGListHead  Where Company=21 And   Goods=9906", rows[0]);
            Assert.Equal("セット'A", TestData.Scalar("Select CName From LShopCode Where Company=21 And Shop=1 And Key1=118 And Key2=9906"));
            Assert.Equal("主菜", TestData.Scalar("Select ListName From LGListHead Where Company=21 And Goods=9906 And Attr=1"));
            Assert.Equal("1", Count("LGList Where Company=21 And Goods=9906 And SubGoods=11"));
            Assert.Equal("0", Count("LGList Where Company=21 And SubGoods=0"));
            // CFlg2=9906 の商品 501 は自分のリストを構成のリストで置き換える
            Assert.Equal("1", Count("LGListHead Where Company=21 And Goods=501"));
            Assert.Equal("1", Count("LGListHead Where Company=21 And Goods=501 And Attr=1"));
            Assert.Equal("1", Count("LGList Where Company=21 And Goods=501 And SubGoods=11"));
            Assert.Equal(9, rows.Length);
        }

        [Fact]
        public void Mx100ChangeRenamesTheSetAndDeleteRemovesItWithItsLists()
        {
            Clear(21, "LShopCode", "LGListHead", "LGList", "LGoods");
            TestServer.Request(Mx100Request(1, 0, "before").Mx100tToString().ToString());   // 9901: 最初の番号

            string changed = TestServer.Request(Mx100Request(2, 9901, "after").Mx100tToString().ToString());
            Assert.StartsWith("Mx100\t\t0\t\t", changed);
            Assert.Equal("after", TestData.Scalar("Select CName From LShopCode Where Company=21 And Key1=118 And Key2=9901"));
            Assert.Equal("1", Count("LGListHead Where Company=21 And Goods=9901"));

            string deleted = TestServer.Request(Mx100Request(9, 9901, "").Mx100tToString().ToString());
            Assert.Equal(3, Rows(deleted).Length);
            Assert.Contains("Delete From LShopCode", deleted);
            Assert.Equal("0", Count("LShopCode Where Company=21 And Key1=118"));
            Assert.Equal("0", Count("LGListHead Where Company=21"));
            Assert.Equal("0", Count("LGList Where Company=21"));
        }

        // ---- MX110 商品マスター ----

        static Mx110i Mx110Request(int mode, short goods, short oldGoods, string name)
        {
            var m = new Mx110i();
            m.t.B = Base("Mx110", 3, 22, "TB02");
            m.t.Mode = mode;
            m.t.Company = 22;
            m.t.Shop = 1;
            m.t.Data = new LGoods.StructLGoods { Company = 22, Goods = goods, GoodsName = name, Price1 = 800 };
            m.t.OldGoods = oldGoods;
            m.t.Head = new LGListHead.StructLGListHead { Company = 22, Goods = goods, Attr = 1 };
            m.t.List = new LGList.StructLGList[0];
            return m;
        }

        static string GoodsFolder(int goods)
        {
            return Path.Combine(Bf.LocalPath(OnlineDefine.Console.GetGoodsFolder()), goods.ToString("0000"));
        }

        [Fact]
        public void Mx110NewDiscountGoodsIsInsertedWithItsListAndPushedToTheTerminals()
        {
            Clear(22, "LGoods", "LGListHead", "LGList", "LGMenu");
            Mx110i m = Mx110Request(1, 201, 0, "値引");
            m.t.Data.GGroup = 8;
            m.t.Count = 2;
            m.t.List = new[] { Line(22, 1, 31), Line(22, 0, 32) };
            m.t.List[0].Goods = 201;
            m.t.List[1].Goods = 201;

            string[] result = RequestAndPush(m.Mx110tToString().ToString());

            string[] rows = Rows(result[0]);
            Assert.StartsWith("Mx110\t\t0\t\tInsert into LGoods", rows[0], StringComparison.OrdinalIgnoreCase);
            Assert.Equal(7, rows.Length);
            Assert.Equal("800", TestData.Scalar("Select Price1 From LGoods Where Company=22 And Goods=201"));
            Assert.Equal("1", Count("LGListHead Where Company=22 And Goods=201 And Attr=1"));
            Assert.Equal("1", Count("LGList Where Company=22 And Goods=201"));
            // Cs970 の押し込み: Load 欄にテーブル 90、応答と同じクエリ群
            Assert.Equal("Cs970\t\t0\t\t90\t7\t" + string.Join("\t", rows.Select(r => r.Split('\t')[4])) + "\t\t/EOT", result[1]);
        }

        [Fact]
        public void Mx110ChangeOfAnExistingGoodsKeepsItsImageAndCopiesTheListsOfItsCFlg2Goods()
        {
            Clear(22, "LGoods", "LGListHead", "LGList", "LGMenu");
            TestData.Execute("Insert into LGoods (Company, Goods, GoodsName, Image) Values (22, 202, 'old', 'a.jpg')");
            TestData.Execute("Insert into LGListHead (Company, Goods, Attr, ListName) Values (22, 250, 2, 'copy')");
            TestData.Execute("Insert into LGList (Company, Goods, Attr, SubGoods) Values (22, 250, 2, 41)");
            Mx110i m = Mx110Request(1, 202, 0, "new");
            m.t.Data.CFlg2 = 250;
            m.t.Data.Image = "b.jpg";

            string reply = TestServer.Request(m.Mx110tToString().ToString());

            Assert.StartsWith("Mx110\t\t0\t\tUpdate LGoods", reply, StringComparison.OrdinalIgnoreCase);
            Assert.Equal("new", TestData.Scalar("Select GoodsName From LGoods Where Company=22 And Goods=202"));
            Assert.Equal("a.jpg", TestData.Scalar("Select Image From LGoods Where Company=22 And Goods=202"));
            Assert.Equal("copy", TestData.Scalar("Select ListName From LGListHead Where Company=22 And Goods=202 And Attr=2"));
            Assert.Equal("1", Count("LGList Where Company=22 And Goods=202 And SubGoods=41"));
        }

        [Fact]
        public void Mx110NumberChangeMovesTheMenuRowsAndTheImageFolderAndDeleteRemovesThem()
        {
            Clear(22, "LGoods", "LGListHead", "LGList", "LGMenu");
            TestData.Execute("Insert into LGoods (Company, Goods, GoodsName) Values (22, 203, 'old')");
            TestData.Execute("Insert into LGMenu (Company, Shop, TimeKbn, Goods, GGroupName) Values (22, 1, 1, 203, 'old')");
            // 商品の画像 (RIP100 グループ 3, キー = 商品番号)
            Assert.Equal("Rip100\t\t0\t\tgoods.png\t", FileHandlerTests.Upload(3, 203, "goods.png", new byte[] { 1, 2, 3 }));
            if (Directory.Exists(GoodsFolder(204))) { Directory.Delete(GoodsFolder(204), true); }

            string moved = TestServer.Request(Mx110Request(2, 204, 203, "it's new").Mx110tToString().ToString());

            Assert.StartsWith("Mx110\t\t0\t\t", moved);
            byte[] image;
            Assert.Equal("#Rip200\t\t0\t\t81\t3\t204\tgoods.png\t", FileHandlerTests.Download("81\t3\t204\tgoods.png\t", out image));
            Assert.Equal(new byte[] { 1, 2, 3 }, image);
            Assert.Equal("204", TestData.Scalar("Select Group_Concat(Goods) From LGoods Where Company=22"));
            Assert.Equal("it's new", TestData.Scalar("Select GGroupName From LGMenu Where Company=22 And Goods=204"));
            Assert.Equal("0", Count("LGMenu Where Company=22 And Goods=203"));
            Assert.False(Directory.Exists(GoodsFolder(203)));
            Assert.True(Directory.Exists(GoodsFolder(204)));

            string deleted = TestServer.Request(Mx110Request(9, 204, 0, "").Mx110tToString().ToString());

            Assert.StartsWith("Mx110\t\t0\t\tDelete From LGoods", deleted, StringComparison.OrdinalIgnoreCase);
            Assert.Equal("0", Count("LGoods Where Company=22"));
            Assert.Equal("0", Count("LGMenu Where Company=22"));
            Assert.False(Directory.Exists(GoodsFolder(204)));
        }

        // ---- MX160 価格 / MX170 在庫・予約数 ----

        static Mx160i.PriceStruct Price(short goods, short timeKbn, long price, string name)
        {
            return new Mx160i.PriceStruct { Mode = 2, Goods = goods, TimeKbn = timeKbn, Price = price, GoodsName = name, LimitCount = 5 };
        }

        [Fact]
        public void Mx160SetsThePriceOfTheTimeKbnAndTheMenuNameAndAnswersTheQueries()
        {
            Clear(23, "LGoods", "LGMenu");
            TestData.Execute("Insert into LGoods (Company, Goods, Price1, Price2) Values (23, 401, 100, 200)");
            TestData.Execute("Insert into LGMenu (Company, Shop, TimeKbn, Goods, GGroupName) Values (23, 1, 2, 401, 'old')");
            var m = new Mx160i();
            m.t.B = Base("Mx160", 0, 23, "TB03");
            m.t.Company = 23;
            m.t.Count = 2;
            m.t.Detail = new[] { new Mx160i.PriceStruct(), Price(401, 2, 550, "かけ'そば") };   // 見出し(Goods 0)は飛ばす

            string reply = TestServer.Request(m.Mx160tToString().ToString());

            string[] f = reply.Split('\t');
            Assert.Equal(new[] { "Mx160", "", "0", "", "2" }, f.Take(5).ToArray());
            Assert.StartsWith("Update LGoods", f[5], StringComparison.OrdinalIgnoreCase);
            Assert.StartsWith("Update LGMenu Set  GGroupName='かけ''そば'", f[6]);
            Assert.Equal("100,550,5", TestData.Scalar("Select Concat_WS(',', Price1, Price2, LimitCount) From LGoods Where Company=23 And Goods=401"));
            Assert.Equal("かけ'そば", TestData.Scalar("Select GGroupName From LGMenu Where Company=23 And Goods=401"));
        }

        [Fact]
        public void Mx160UnknownGoodsAnswersError50AndRollsBackTheEarlierLines()
        {
            Clear(23, "LGoods", "LGMenu");
            TestData.Execute("Insert into LGoods (Company, Goods, Price1) Values (23, 401, 100)");
            var m = new Mx160i();
            m.t.B = Base("Mx160", 0, 23, "TB03");
            m.t.Company = 23;
            m.t.Count = 2;
            m.t.Detail = new[] { Price(401, 1, 999, "x"), Price(409, 1, 999, "y") };

            string reply = TestServer.Request(m.Mx160tToString().ToString());

            Assert.StartsWith("Mx160\tS\t50\t(Mx160Proc:1) ( 商品:0409 )", reply);
            Assert.Equal("100", TestData.Scalar("Select Price1 From LGoods Where Company=23 And Goods=401"));
        }

        [Fact]
        public void Mx170SetsTheStockCountsAndNamesOfTheGoods()
        {
            Clear(24, "LGoods");
            TestData.Execute("Insert into LGoods (Company, Goods, GoodsName) Values (24, 601, 'old')");
            var m = new Mx170i();
            m.t.B = Base("Mx170", 0, 24, "TB04");
            m.t.Company = 24;
            m.t.Count = 1;
            m.t.Detail = new[] { new Mx170i.PriceStruct { Mode = 3, Goods = 601, Stock = 30, NewCount = 12, NowCount = 4, GStatus = 1, GoodsName = "限定" } };

            string reply = TestServer.Request(m.Mx170tToString().ToString());

            Assert.StartsWith("Mx170\t\t0\t\t1\tUpdate LGoods", reply, StringComparison.OrdinalIgnoreCase);
            // Stock -> Filler3, StockCount(NewCount) -> Filler4
            Assert.Equal("限定,4,30,12,1", TestData.Scalar(
                "Select Concat_WS(',', GoodsName, NowCount, Filler3, Filler4, GStatus) From LGoods Where Company=24 And Goods=601"));
        }

        // ---- MX230 テーブル手配 ----

        [Fact]
        public void Mx230PreparesAndClearsTheListedTablesOnly()
        {
            Clear(25, "ITable");
            for (int table = 1; table <= 3; table++)
            {
                TestData.Execute("Insert into ITable (Company, Shop, FloorNo, TableNo) Values (25, 1, 2, " + table + ")");
            }
            const string head = "Mx230\t0\t25\t1\t2101\t\t0\tTB05\t\t";

            string reply = TestServer.Request(head + "1\t25\t1\t2\t2\t1\t3\t");

            Assert.Equal("Mx230\t\t0\t\t1\t25\t1\t2\t2\t1\t3\t", reply);
            Assert.Equal("1,0,1", TestData.Scalar("Select Group_Concat(Filler2 Order By TableNo) From ITable Where Company=25"));
            Assert.Equal("2101", TestData.Scalar("Select UpdateUser From ITable Where Company=25 And TableNo=1"));

            TestServer.Request(head + "2\t25\t1\t2\t1\t3\t");
            Assert.Equal("1,0,0", TestData.Scalar("Select Group_Concat(Filler2 Order By TableNo) From ITable Where Company=25"));
        }

        // ---- MX900 システム設定 ----

        static Mx900i Mx900Request(string password)
        {
            var m = new Mx900i();
            m.t.B = Base("Mx900", 0, 26, "TB06");
            m.t.B.ExecPassword = password;
            m.t.TaxMode = 2; m.t.Tax = 10; m.t.LimitStart = 3; m.t.Insi = 4;
            m.t.Flg1 = 1; m.t.Order2 = 2; m.t.SFormat = 5; m.t.Preparation = 1; m.t.Lang1 = 81;
            m.t.Comment1 = "O'Hara";
            m.t.User = 2102; m.t.Flg3 = 3; m.t.Flg6 = 6;
            m.t.Shop = 3; m.t.Register = 7; m.t.MainSub = 1;
            return m;
        }

        static void SeedMx900()
        {
            Clear(26, "LCompany", "LShop");
            TestData.Execute("Delete From LUser Where UserCode In (2101, 2102)");
            TestData.Execute("Delete From LTerminal Where TermId='TB06'");
            TestData.Execute("Insert into LUser (UserCode, Password, PasswordDate) Values (2101, 'pw', 20991231)");
            TestData.Execute("Insert into LUser (UserCode) Values (2102)");
            TestData.Execute("Insert into LCompany (Company) Values (26)");
            TestData.Execute("Insert into LShop (Company, Shop) Values (26, 1)");
            TestData.Execute("Insert into LTerminal (TermId, UpdateDate) Values ('TB06', 1)");
        }

        [Fact]
        public void Mx900WritesCompanyShopUserAndTerminalSettingsAndCommonIni()
        {
            SeedMx900();
            short company = Global.Company, shop = Global.Shop;
            try
            {
                string reply = TestServer.Request(Mx900Request("pw").Mx900tToString().ToString());

                Assert.Equal("Mx900\t\t0\t\t", reply);
                Assert.Equal("2,10,3,4", TestData.Scalar("Select Concat_WS(',', Flg1, Flg3, Flg5, Filler1) From LCompany Where Company=26"));
                Assert.Equal("1,2,5,1,81,O'Hara", TestData.Scalar(
                    "Select Concat_WS(',', Flg1, Flg2, Flg17, Flg23, Lang1, Comment1) From LShop Where Company=26 And Shop=1"));
                Assert.Equal("3,6", TestData.Scalar("Select Concat_WS(',', Flg3, Flg6) From LUser Where UserCode=2102"));
                Assert.Equal("7,3,2102,1,0", TestData.Scalar(
                    "Select Concat_WS(',', TNo, Shop, UserCode, MainSub, UpdateDate) From LTerminal Where TermId='TB06'"));
                string ini = Bf.DataFolder + "\\Common.ini";
                Assert.Equal("1", Bf.GetSetting("Common", "Company", "", ini));
                Assert.Equal("3", Bf.GetSetting("Common", "Shop", "", ini));
            }
            finally
            {
                Global.Company = company;
                Global.Shop = shop;
            }
        }

        [Fact]
        public void Mx900WrongPasswordAnswers9971AndChangesNothing()
        {
            SeedMx900();

            string reply = TestServer.Request(Mx900Request("bad").Mx900tToString().ToString());

            Assert.Equal("Mx900\tS\t9971\t\t", reply);
            Assert.Equal("0", TestData.Scalar("Select Flg1 From LCompany Where Company=26"));
        }
    }
}
