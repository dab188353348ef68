using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using GalviRen.Common;
using GalviRen.Data;
using GalviRen.Interface;
using GalviRen.Server;
using Xunit;

namespace GalviRen.Tests
{
    /// <summary>RX170/172 (payee and payout slip), RX400/410/420 (in-store ordering link), RX480/485 (customer call),
    /// RX930 (sales summary), Rx940s (auto delivery) and the RX900 close. Companies 41..46 (49 = missing company), terminal TD01, user 4101.</summary>
    public class SalesHandlerTests
    {
        const int TDate = 20240501;

        public SalesHandlerTests() { TestData.Initialize(); }

        // ---------------------------------------------------------------- seeding

        static void Clean(short company)
        {
            foreach (string table in new[] { "LCompany", "LShop", "LGoods", "LShopCode", "ITable", "iOrderHead", "iOrderDetail", "iSummary", "iCustomer", "iCustLog" })
            {
                TestData.Execute("Delete From " + table + " Where Company=" + company);
            }
        }

        static void Company(short company, int lastCustNo = 0)
        {
            TestData.Execute("Insert into LCompany (Company, CompanyName, LastCustNo, TDate) Values(" + company + ", 'C" + company + "', " + lastCustNo + ", " + TDate + ")");
        }

        static void Shop(short company, int lastSNo1 = 0, int flg15 = 0, int flg16 = 0, int closeDate = 0)
        {
            TestData.Execute("Insert into LShop (Company, Shop, ShopName, OpenDate, CloseDate, LastSNo1, Flg15, Flg16) Values("
                + company + ", 1, 'S', " + TDate + ", " + closeDate + ", " + lastSNo1 + ", " + flg15 + ", " + flg16 + ")");
        }

        static void Goods(short company, short goods, string name, short gGroup)
        {
            TestData.Execute("Insert into LGoods (Company, Goods, GoodsName, Shop, GGroup) Values(" + company + ", " + goods + ", '" + name + "', 0, " + gGroup + ")");
        }

        static void Head(short company, int orderNo, int oStatus, int gDate = TDate, int fDeliveryDate = 0, string tableNo = "")
        {
            TestData.Execute("Insert into iOrderHead (Company, Shop, OrderNo, OStatus, GDate, ComingAdultM, ComingChildW, Floor, TableNo, FDeliveryDate, FDeliveryTime) Values("
                + company + ", 1, " + orderNo + ", " + oStatus + ", " + gDate + ", 2, 1, 3, '" + tableNo + "', " + fDeliveryDate + ", " + (fDeliveryDate == 0 ? 0 : 120000) + ")");
        }

        static void Detail(short company, int orderNo, int orderNo2, int dStatus, short goods, int count, int fixedPrice, int total,
            int gGroup = 1, int timeKbn = 1, DateTime? ordered = null)
        {
            DateTime at = ordered ?? new DateTime(2024, 5, 1, 12, 0, 0);
            TestData.Execute("Insert into iOrderDetail (Company, Shop, OrderNo, OrderNo2, OrderNo3, DStatus, DDate, DTime, DDateTime, DGoods, DCount, GDate, GGroup, TimeKbn, DFixedPrice, DPrice, DTotal, TaxKbn) Values("
                + company + ", 1, " + orderNo + ", " + orderNo2 + ", 0, " + dStatus + ", " + at.ToString("yyyyMMdd") + ", " + at.ToString("HHmmss") + ", " + at.ToString("yyyyMMddHHmmss")
                + ", " + goods + ", " + count + ", " + TDate + ", " + gGroup + ", " + timeKbn + ", " + fixedPrice + ", " + (total == 0 ? 0 : fixedPrice) + ", " + total + ", 0)");
        }

        static string Header(string code, short company, int mode = 3)
        {
            return code + "\t" + mode + "\t" + company + "\t1\t4101\t\t0\tTD01\t\t";
        }

        static string[] Rows(string reply)
        {
            return reply.Split(new[] { "/LF" }, StringSplitOptions.RemoveEmptyEntries);
        }

        static string Q(string sql) { return TestData.Scalar(sql); }

        // ---------------------------------------------------------------- RX170 / RX172

        static string Rx170(int function, int duplicate, int cUpdate, int sUpdate, ICustomer.StructICustomer data, int sNo, int sKin)
        {
            var i = new Rx170i();
            int n = 0;
            string[] h = Header("Rx170", 41).Split('\t');
            i.t.B = i.BasetToStruct(ref h, ref n);
            i.t.Function = function;
            i.t.Duplicate = duplicate;
            i.t.CUpdate = cUpdate;
            i.t.SUpdate = sUpdate;
            i.t.Data = data;
            i.t.SNo = sNo;
            i.t.SDate = TDate;
            i.t.STime = 93000;
            i.t.SKin = sKin;
            i.t.STaxKbn = 1;
            i.t.STax = 47;
            i.t.SUser = 4101;
            i.t.SMemo = "文具";
            i.t.FillerX1 = "";
            i.t.FillerX2 = "";
            return i.Rx170tToString().ToString();
        }

        static ICustomer.StructICustomer Customer(int custNo, string cNamexx, int attr = 0)
        {
            var c = new ICustomer();
            c.StructInitialize(41, custNo);
            c.F.CName = "山田商店";
            c.F.CNamexx = cNamexx;
            c.F.Attr = (short)attr;
            c.F.UpdateDate = 20240101;
            c.F.UpdateTime = 100000;
            return c.F;
        }

        static void InsertCustomer(ICustomer.StructICustomer f)
        {
            using (var data = new BData())
            {
                data.Open();
                Assert.True(new ICustomer().Insert(data, f));
            }
        }

        [Fact]
        public void Rx170NumbersANewPayeeAndItsPayoutSlipAndPostsTheSlipToThePayee()
        {
            Clean(41);
            Company(41, lastCustNo: 100);
            Shop(41, lastSNo1: 500);

            string reply = TestServer.Request(Rx170(1, 0, 1, 1, Customer(0, "ﾔﾏﾀﾞ"), 0, 1200));

            string[] f = reply.Split('\t');
            Assert.Equal(new[] { "Rx170", "", "0", "" }, f.Take(4));
            Assert.Equal("101", f[6]);                                   // h.Data.CustNo
            Assert.Equal("101", Q("Select LastCustNo From LCompany Where Company=41"));
            Assert.Equal("501", Q("Select LastSNo1 From LShop Where Company=41 And Shop=1"));
            Assert.Equal("8", Q("Select Attr From iCustomer Where Company=41 And CustNo=101"));
            Assert.Equal("1200|101|0|文具", Q("Select Concat(TotalK,'|',Filler1,'|',Recid,'|',FillerX1) From iSummary Where Company=41 And GDate=" + TDate + " And Shop=1 And Group1=11 And Group2=501"));
            Assert.Equal("1200", Q("Select TKin From iCustLog Where Company=41 And CustNo=101 And Attr=5 And TNo=501"));
            Assert.Equal("1200|" + TDate + "|4101", Q("Select Concat(TotalKin,'|',PointDateF,'|',PointCount) From iCustomer Where Company=41 And CustNo=101"));
        }

        [Fact]
        public void Rx170RefusesASimilarNewPayeeAndAStaleUpdateWithoutWriting()
        {
            Clean(41);
            Company(41, lastCustNo: 100);
            Shop(41);
            InsertCustomer(Customer(7, "ﾀﾅｶ", attr: 8));

            string similar = TestServer.Request(Rx170(1, 0, 1, 0, Customer(0, "ﾀﾅｶ"), 0, 0));
            Assert.StartsWith("Rx170\tW\t9999\t", similar);
            Assert.Equal("100", Q("Select LastCustNo From LCompany Where Company=41"));
            Assert.Equal("1", Q("Select Count(*) From iCustomer Where Company=41"));

            ICustomer.StructICustomer stale = Customer(7, "ﾀﾅｶ", attr: 8);
            stale.CName = "別名";
            stale.UpdateDate = 20231231;
            string conflict = TestServer.Request(Rx170(1, 0, 1, 0, stale, 0, 0));
            Assert.StartsWith("Rx170\tE\t10\t", conflict);
            Assert.Equal("山田商店", Q("Select CName From iCustomer Where Company=41 And CustNo=7"));
        }

        [Fact]
        public void Rx170DeletesThePayeeWithItsHistoryAndFunction9MarksTheSlipDeleted()
        {
            Clean(41);
            Company(41);
            Shop(41);
            InsertCustomer(Customer(7, "ﾀﾅｶ", attr: 8));
            TestData.Execute("Insert into iCustLog (Company, CustNo, Attr, TNo, TKin) Values(41, 7, 5, 300, 800)");
            TestData.Execute("Insert into iSummary (Company, GDate, Shop, Group1, Group2, TotalK) Values(41, " + TDate + ", 1, 11, 300, 800)");

            Assert.StartsWith("Rx170\t\t0\t", TestServer.Request(Rx170(0, 0, 9, 0, Customer(7, ""), 0, 0)));
            Assert.Equal("0", Q("Select Count(*) From iCustomer Where Company=41"));
            Assert.Equal("0", Q("Select Count(*) From iCustLog Where Company=41"));

            Assert.StartsWith("Rx170\t\t0\t", TestServer.Request(Rx170(9, 0, 0, 1, Customer(0, ""), 300, 0)));
            Assert.Equal("1|800", Q("Select Concat(Recid,'|',TotalK) From iSummary Where Company=41 And Group1=11 And Group2=300"));
        }

        [Fact]
        public void Rx172ListsThePayoutSlipsOfTheDateRangeWithThePayeeName()
        {
            Clean(41);
            InsertCustomer(Customer(7, "ﾀﾅｶ"));
            TestData.Execute("Insert into iSummary (Company, GDate, Shop, Group1, Group2, Field1, Field2, TotalK, Filler1) Values"
                + "(41, 20240502, 1, 11, 2, 20240502, 90000, 300, 0),"
                + "(41, 20240501, 1, 11, 1, 20240501, 80000, 800, 7),"
                + "(41, 20240501, 1, 1, 5, 20240501, 70000, 999, 0),"     // 商品集計: 対象外
                + "(41, 20240503, 1, 11, 3, 20240503, 70000, 999, 0)");   // 期間外

            string[] rows = Rows(TestServer.Request("Rx172\t3\t41\t1\t4101\t\t0\tTD01\t\t0\t20240501\t20240502\t"));

            Assert.Equal(2, rows.Length);
            string[] first = rows[0].Split('\t');
            string[] second = rows[1].Split('\t');
            Assert.Equal(new[] { "Rx172", "", "0", "" }, first.Take(4));
            Assert.Equal(new[] { "1", "800" }, new[] { first[9], first[16] });     // Group2, TotalK
            Assert.Equal("山田商店", first[first.Length - 3]);
            Assert.Equal(new[] { "2", "" }, new[] { second[9], second[second.Length - 3] });
        }

        // ---------------------------------------------------------------- RX400 / RX410 / RX420

        static void SeedStore()
        {
            Clean(42);
            Company(42);
            Shop(42, flg15: 1, flg16: 2);
            CommonEx.CompanyGet = true;
            CommonEx.ShopGet = true;
            Head(42, 1, 1, tableNo: "A1");
            Detail(42, 1, 1, 7, 1, 1, 500, 500);
            Detail(42, 1, 2, 1, 1, 1, 500, 500, ordered: new DateTime(2024, 5, 1, 12, 30, 0));
            Head(42, 2, 1, tableNo: "A2");                 // 明細なし
            Head(42, 3, 7, tableNo: "A3");                 // 配膳済み
            Detail(42, 3, 1, 7, 1, 1, 500, 500);
        }

        [Fact]
        public void Rx400Mode1ListsEveryOrderWithItsLastLineAndMode2OnlyTheOpenOnesWithTheFirstLineInProgress()
        {
            SeedStore();
            int headLength = new IOrderHead().FieldsToString(new IOrderHead.StructIOrderHead()).ToString().Split('\t').Length - 1;

            string[] all = Rows(TestServer.Request(Header("Rx400", 42) + "1\t42\t1\t0\t"));
            Assert.Equal(3, all.Length);
            string[] first = all.Select(r => r.Split('\t')).Single(r => r[13] == "1");
            Assert.Equal(new[] { "Rx400", "", "0", "", "2", "1", TDate.ToString() }, first.Take(7));
            Assert.Equal("2", first[10 + headLength + 4]);                   // 最後の明細 OrderNo2

            string[] open = Rows(TestServer.Request(Header("Rx400", 42) + "2\t42\t1\t0\t"));
            Assert.Equal(new[] { "1", "2" }, open.Select(r => r.Split('\t')[13]));
            string[] line = open[0].Split('\t');
            Assert.Equal(new[] { "2", "1" }, new[] { line[10 + headLength + 4], line[10 + headLength + 6] });   // OrderNo2, DStatus
            Assert.Equal("0", open[1].Split('\t')[10 + headLength + 3]);     // 明細なし: OrderNo 0
        }

        [Fact]
        public void Rx420ListsTheOpenOrdersWithGuestsAndTheFirstLineInProgressTime()
        {
            SeedStore();

            string[] rows = Rows(TestServer.Request(Header("Rx420", 42) + "1\t42\t1\t0\t"));

            Assert.Equal(2, rows.Length);
            string[] f = rows[0].Split('\t');
            Assert.Equal(new[] { "Rx420", "", "0", "", "2", "1", TDate.ToString() }, f.Take(7));
            Assert.Equal(new[] { "1", "3", "A1", "3", "20240501123000" }, new[] { f[10], f[11], f[13], f[14], f[26] });
            string[] g = rows[1].Split('\t');
            Assert.Equal(new[] { "2", "0" }, new[] { g[10], g[26] });
        }

        [Fact]
        public void Rx410RecomputesTheOrderLinesAndTotals()
        {
            SeedStore();
            TestData.Execute("Delete From iOrderDetail Where Company=42 And OrderNo=1");
            Detail(42, 1, 1, 1, 1, 3, 400, 0);           // 未計算
            Detail(42, 1, 2, 9, 1, 1, 700, 700);         // 取消: 集計外

            string reply = TestServer.Request(Header("Rx410", 42) + "0\t42\t1\t1\t");

            string[] f = reply.Split('\t');
            Assert.Equal(new[] { "Rx410", "", "0", "" }, f.Take(4));
            Assert.Equal("400|1200", Q("Select Concat(DPrice,'|',DTotal) From iOrderDetail Where Company=42 And OrderNo=1 And OrderNo2=1"));
            Assert.Equal("0|0|1200|1200", Q("Select Concat(UKin,'|',SKin,'|',HKin,'|',Total) From iOrderHead Where Company=42 And OrderNo=1"));
            Assert.Contains("\t1200\t", reply);

            Assert.StartsWith("Rx410\tS\t10\t", TestServer.Request(Header("Rx410", 42) + "0\t42\t1\t99\t"));

            // セット (GGroup 7) の対象商品はセット内 (NTotal) になる
            TestData.Execute("Delete From LGListHead Where Company=42");
            TestData.Execute("Delete From LGList Where Company=42");
            TestData.Execute("Insert into LGoods (Company, Goods, GoodsName, GGroup) Values(42, 70, 'セット', 7)");
            TestData.Execute("Insert into LGListHead (Company, Goods, Attr, DLimitCount) Values(42, 70, 41, 1)");
            TestData.Execute("Insert into LGList (Company, Goods, Attr, SubGoods) Values(42, 70, 41, 1)");
            TestData.Execute("Delete From iOrderDetail Where Company=42 And OrderNo=1");
            Detail(42, 1, 1, 1, 70, 1, 1000, 0, gGroup: 7);
            Detail(42, 1, 2, 1, 1, 1, 500, 0);
            OrderCompute.Loading = false;
            Assert.StartsWith("Rx410\t\t0\t", TestServer.Request(Header("Rx410", 42) + "0\t42\t1\t1\t"));
            Assert.Equal("0|500", Q("Select Concat(DTotal,'|',NTotal) From iOrderDetail Where Company=42 And OrderNo=1 And OrderNo2=2"));
        }

        // ---------------------------------------------------------------- RX480 / RX485

        [Fact]
        public void Rx480SetsAndClearsACallAndRx485ListsThePendingOnesWithFloorAndTableNames()
        {
            Clean(45);
            TestData.Execute("Insert into LShopCode (Company, Shop, Key1, Key2, CName) Values(45, 1, 160, 41, '2階')");
            TestData.Execute("Insert into ITable (Company, Shop, FloorNo, TableNo, TableName) Values(45, 1, 41, 4101, 'T-1')");
            lock (Rx480s.Call) { Rx480s.Call.Clear(); }

            Assert.Equal("Rx480\t\t0\t\t", TestServer.Request(Header("Rx480", 45) + "41\t4101\t77\t1\t0\t0\t0\t0\t"));
            TestServer.Request(Header("Rx480", 45) + "41\t4101\t77\t1\t0\t0\t0\t0\t");
            string[] rows = Rows(TestServer.Request(Header("Rx485", 45)));
            Assert.Single(rows);
            string[] f = rows[0].Split('\t');
            Assert.Equal(new[] { "Rx485", "", "0", "", "41", "2階", "4101", "T-1", "77", "1" }, f.Take(10));
            Assert.Equal("2", f[12]);                                                   // CallCount

            Assert.Equal("Rx480\t\t0\t\t", TestServer.Request(Header("Rx480", 45) + "41\t4101\t0\t2\t0\t0\t0\t0\t"));
            Assert.Equal("", TestServer.Request(Header("Rx485", 45)));
            Assert.Empty(Rx480s.Call);
        }

        [Fact]
        public void Rx480PushesTheCallToTheOnlineTerminals()
        {
            lock (Rx480s.Call) { Rx480s.Call.Clear(); }
            TestServer.Request(Header("Rx485", 45, mode: 0));        // 127.0.0.1 を端末(0)として登録
            int index = CSLogin.Online.FindIndex(o => o.IpAddress == "127.0.0.1");
            CSLogin.OnlineStruct saved = CSLogin.Online[index];
            var terminal = new TcpListener(IPAddress.Loopback, 0);
            terminal.Start();
            try
            {
                CSLogin.OnlineStruct patched = saved;
                patched.RequestPort = ((IPEndPoint)terminal.LocalEndpoint).Port.ToString();
                CSLogin.Online[index] = patched;

                TestServer.Request(Header("Rx480", 45, mode: 0) + "41\t4102\t78\t1\t0\t0\t0\t0\t");

                Assert.True(terminal.Server.Poll(10000000, SelectMode.SelectRead));
                using (TcpClient pushed = terminal.AcceptTcpClient())
                {
                    pushed.ReceiveTimeout = 10000;
                    var text = new StringBuilder();
                    var buffer = new byte[4096];
                    int n;
                    while (!text.ToString().EndsWith("/EOT") && (n = pushed.GetStream().Read(buffer, 0, buffer.Length)) > 0)
                    {
                        text.Append(Encoding.UTF8.GetString(buffer, 0, n));
                    }
                    string[] f = text.ToString().Split('\t');
                    Assert.Equal("Rx480", f[0]);
                    Assert.Equal(new[] { "41", "4102", "78", "1", "1", "1" }, new[] { f[9], f[10], f[11], f[12], f[15], f[16] });  // Floor, Table, Order, Flg, CallCount, AllCount
                }
            }
            finally
            {
                terminal.Stop();
                index = CSLogin.Online.FindIndex(o => o.IpAddress == "127.0.0.1");
                if (index >= 0) { CSLogin.Online[index] = saved; }
                lock (Rx480s.Call) { Rx480s.Call.Clear(); }
            }
        }

        // ---------------------------------------------------------------- RX930

        [Fact]
        public void Rx930RebuildsTheGoodsSummaryOfTheBusinessDayAndAnswersItsTotals()
        {
            Clean(43);
            Company(43);
            Shop(43);
            Goods(43, 1, "ラーメン", 2);
            Goods(43, 2, "餃子", 3);
            Head(43, 1, 9);
            Detail(43, 1, 1, 7, 1, 2, 500, 1000, timeKbn: 1);
            Detail(43, 1, 2, 7, 1, 1, 500, 500, timeKbn: 2);
            Detail(43, 1, 3, 7, 2, 3, 300, 900, timeKbn: 1);
            Head(43, 2, 9, gDate: 20240430);                 // 別の営業日
            Detail(43, 2, 1, 7, 1, 5, 500, 2500);
            TestData.Execute("Insert into iSummary (Company, GDate, Shop, Group1, Group2, TotalK) Values(43, " + TDate + ", 1, 1, 9, 1)");   // 古い集計

            string[] rows = Rows(TestServer.Request("Rx930\t0\t43\t1\t4101\t\t0\tTD01\t\t1\t2\t43\t1\t" + TDate + "\t" + TDate + "\t0\t0\t"));

            string key = " From iSummary Where Company=43 And GDate=" + TDate + " And Shop=1 And Group1=1 And Group2=";
            Assert.Equal("ラーメン|3|1500|2|1000|1|500", Q("Select Concat(GroupName,'|',TotalC,'|',TotalK,'|',C1,'|',K1,'|',C2,'|',K2)" + key + "1"));
            Assert.Equal("3|900", Q("Select Concat(TotalC,'|',TotalK)" + key + "2"));
            Assert.Equal("0", Q("Select Count(*) From iSummary Where Company=43 And Group2=9"));

            Assert.Equal(2, rows.Length);
            string[] f = rows[0].Split('\t');
            Assert.Equal(new[] { "Rx930", "", "0", "", "1" }, f.Take(5));
            Assert.Equal(new[] { "1", "ラーメン", "3", "1500" }, new[] { f[15], f[16], f[21], f[22] });   // Group2, GroupName, TotalC, TotalK

            TestData.Execute("Delete From LCompany Where Company=49");
            Assert.StartsWith("Rx930\tS\t40\t", TestServer.Request("Rx930\t0\t49\t1\t4101\t\t0\tTD01\t\t1\t2\t49\t1\t" + TDate + "\t" + TDate + "\t0\t0\t"));
        }

        // ---------------------------------------------------------------- Rx940s

        [Fact]
        public void Rx940MovesStaleOpenLinesOfDeliveredOrdersToDoneOrderByOrder()
        {
            TestServer.Start();
            Clean(44);
            Company(44);
            Shop(44);
            Goods(44, 1, "ラーメン", 1);
            DateTime old = DateTime.Now.AddMinutes(-45);
            Head(44, 1, 1, fDeliveryDate: TDate);
            Detail(44, 1, 1, 1, 1, 1, 500, 500, ordered: old);
            Detail(44, 1, 2, 1, 1, 1, 500, 500, ordered: DateTime.Now);           // まだ20分以内
            Detail(44, 1, 3, 1, 1, 1, 500, 500, gGroup: 7, ordered: old);         // セット
            Head(44, 2, 1);                                                       // 初回配膳なし
            Detail(44, 2, 1, 1, 1, 1, 500, 500, ordered: old);
            Head(44, 3, 7, fDeliveryDate: TDate);                                 // 配膳済み伝票
            Detail(44, 3, 1, 2, 1, 1, 500, 500, ordered: old);
            Head(44, 4, 1, fDeliveryDate: TDate);                                 // 次の伝票
            Detail(44, 4, 1, 1, 1, 1, 500, 500, ordered: old);
            var pos = new TcpListener(IPAddress.Loopback, 0);                     // 伝票ごとの Rx110 を受ける POS
            pos.Start();
            lock (CSLogin.Online) { CSLogin.Online.RemoveAll(o => o.IpAddress == "127.0.0.1"); }
            CSLogin.Insert("TD02", "127.0.0.1", "0", 44, 1, 4101, ((IPEndPoint)pos.LocalEndpoint).Port.ToString(), 4);

            short company = Global.Company, shop = Global.Shop;
            Bf.PutSetting("Batch", "AutoDelivery", 1, Bf.Systemini);
            var pushes = new List<string>();
            try
            {
                Global.Company = 44;
                Global.Shop = 1;
                new Rx940s().Execute(null);
                for (int i = 0; i < 2 && pos.Server.Poll(10000000, SelectMode.SelectRead); i++)
                {
                    using (TcpClient terminal = pos.AcceptTcpClient()) { pushes.Add(OrderLineHandlerTests.ReadToEot(terminal)); }
                }
            }
            finally
            {
                Global.Company = company;
                Global.Shop = shop;
                Bf.PutSetting("Batch", "AutoDelivery", 0, Bf.Systemini);
                pos.Stop();
                lock (CSLogin.Online) { CSLogin.Online.RemoveAll(o => o.IpAddress == "127.0.0.1"); }
            }

            Assert.Equal("1:7,2:1,3:1", Q("Select Group_Concat(OrderNo2, ':', DStatus Order By OrderNo2) From iOrderDetail Where Company=44 And OrderNo=1"));
            Assert.NotEqual("0", Q("Select CompDate From iOrderDetail Where Company=44 And OrderNo=1 And OrderNo2=1"));
            Assert.Equal("1", Q("Select DStatus From iOrderDetail Where Company=44 And OrderNo=2"));
            Assert.Equal("2", Q("Select DStatus From iOrderDetail Where Company=44 And OrderNo=3"));
            Assert.Equal("7", Q("Select DStatus From iOrderDetail Where Company=44 And OrderNo=4"));
            // 伝票ごとに自分の行だけ (OrderNo:DetailCount)
            Assert.Equal(new[] { "1:1", "4:1" }, pushes.Select(p => p.Split('\t')).Select(f => f[8] + ":" + f[4]).OrderBy(x => x));
        }

        // ---------------------------------------------------------------- RX900

        /// <summary>Company 46 with its shop and the user 4601 (password PW) who runs RX900.</summary>
        static void Rx900Shop()
        {
            TestServer.Start();
            Clean(46);
            Company(46);
            Shop(46);
            TestData.Execute("Delete From LUser Where UserCode=4601");
            TestData.Execute("Insert into LUser (UserCode, Name, Company, Shop, Password, PasswordDate) Values (4601, 'T', 46, 1, 'PW', 20991231)");
        }

        /// <summary>The close (Mode 1010) runs to its last step: the Batch.ini save file in its folder, the image folders cleared.</summary>
        [Fact]
        public void Rx900CloseWritesTheBatchSaveFileAndClearsTheImageFolders()
        {
            Rx900Shop();
            string batch = Bf.DataFolder + "\\Server\\Batch.ini";
            Bf.PutSetting("SaveAndDelete", "SaveFilePath", "%ExePath\\Save", batch);
            Bf.PutSetting("SaveAndDelete", "0001Save", "Select ShopName From LShop Where Company=46", batch);
            Bf.PutSetting("SaveAndDelete", "0001FileName", "shop46.txt", batch);
            string save = Path.Combine(Bf.LocalPath(Bf.DataFolder), "Save", "shop46.txt");
            string image = Path.Combine(Bf.LocalPath(OnlineDefine.Console.GetEtcFolder()), "0046");
            Directory.CreateDirectory(image);
            string reply;
            try
            {
                // Mode, Company, Shop, GDate, Backup, Exec1..8 (Exec8=1: 未清算チェックなし)
                reply = TestServer.Request("Rx900\t3\t46\t1\t4601\tPW\t0\tTD01\t\t1010\t46\t1\t" + TDate + "\t\t0\t0\t0\t0\t0\t0\t0\t1");
            }
            finally
            {
                File.Delete(Bf.LocalPath(batch));
            }

            Assert.Contains("\t閉店処理は正常に完了しました。\t", reply);
            Assert.Equal(TDate + "", Q("Select CloseDate From LShop Where Company=46"));
            Assert.Equal("S", File.ReadAllText(save).Trim());
            Assert.False(Directory.Exists(image));
            File.Delete(save);
        }

        /// <summary>The backup (Mode 1020) copies the data folder into a folder of the program (%ExePath); a folder
        /// elsewhere is left as it is and not saved as the backup folder.</summary>
        [Fact]
        public void Rx900BackupCopiesTheDataFolderIntoAFolderOfTheProgramOnly()
        {
            Rx900Shop();
            string name = "galviren-backup-" + Path.GetRandomFileName();
            string inside = Path.Combine(System.Windows.Forms.Application.StartupPath, name);
            string outside = Path.Combine(Path.GetTempPath(), name);
            Directory.CreateDirectory(outside);
            File.WriteAllText(Path.Combine(outside, "keep.txt"), "keep");
            Func<string, string> backup = folder => TestServer.Request("Rx900\t3\t46\t1\t4601\tPW\t0\tTD01\t\t1020\t46\t1\t" + TDate + "\t" + folder + "\t0\t0\t0\t0\t0\t0\t0\t1");
            try
            {
                Assert.Contains("\tバックアップ処理は正常に完了しました。\t", backup("%ExePath\\" + name));
                Assert.True(File.Exists(Path.Combine(inside, "Server", "System.ini")));

                Assert.Contains("\tデータベースのバックアップでエラー発生。\t", backup(outside));
                Assert.Equal("keep", File.ReadAllText(Path.Combine(outside, "keep.txt")));
                Assert.False(File.Exists(Path.Combine(outside, "Server", "System.ini")));
                Assert.Equal("%ExePath\\" + name, Bf.GetSetting("BackupService", "LocakBackupFolder", "", Bf.DataFolder + "\\Common.ini"));
            }
            finally
            {
                BsRequest.LocalBackupFolder = "";
                Directory.Delete(inside, true);
                Directory.Delete(outside, true);
            }
        }
    }
}
