using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using GalviRen.Common;
using GalviRen.Data;
using Xunit;

namespace GalviRen.Tests
{
    /// <summary>Order-line handlers RX030/032/040/041/042/120/140 on company 31, shop 1.</summary>
    public class OrderLineHandlerTests
    {
        const string Today = "Select CAST(DATE_FORMAT(CURDATE(), '%Y%m%d') AS SIGNED)";

        public OrderLineHandlerTests()
        {
            TestData.Initialize();
            foreach (string table in new[] { "iOrderHead", "iOrderDetail", "iOrderStockH", "LCompany", "LGoods", "ITable" })
            {
                TestData.Execute("Delete From " + table + " Where Company=31");
            }
            TestData.Execute("Insert into LCompany (Company, TDate) Values(31, 20240501)");
        }

        static string Header(string code, int mode, string serial)
        {
            return code + "\t" + mode + "\t31\t1\t3101\t\t0\t" + serial + "\t\t";
        }

        static void Head(int orderNo, string columns = "", string values = "")
        {
            TestData.Execute("Insert into iOrderHead (Company, Shop, OrderNo, OStatus, GDate" + columns + ")"
                + " Values(31, 1, " + orderNo + ", 1, 20240501" + values + ")");
        }

        static void Line(int orderNo, int no2, int no3, int dStatus, int gGroup = 1, int goods = 1, string name = "G", string columns = "", string values = "")
        {
            TestData.Execute("Insert into iOrderDetail (Company, Shop, OrderNo, OrderNo2, OrderNo3, DStatus, GGroup, DGoods, DGoodsName" + columns + ")"
                + " Values(31, 1, " + orderNo + ", " + no2 + ", " + no3 + ", " + dStatus + ", " + gGroup + ", " + goods + ", '" + name + "'" + values + ")");
        }

        static string Detail(int orderNo, int no2, int no3, string column)
        {
            return TestData.Scalar("Select " + column + " From iOrderDetail Where Company=31 And Shop=1 And OrderNo=" + orderNo
                + " And OrderNo2=" + no2 + " And OrderNo3=" + no3);
        }

        static string HeadValue(int orderNo, string column, string table = "iOrderHead")
        {
            return TestData.Scalar("Select " + column + " From " + table + " Where Company=31 And Shop=1 And OrderNo=" + orderNo);
        }

        static string[] Rows(string reply)
        {
            return reply.Split(new[] { "/LF" }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>OrderNo.OrderNo2.OrderNo3 of each Rx030 row (detail fields start at 4).</summary>
        static string[] LineKeys(string reply)
        {
            return Rows(reply).Select(r => r.Split('\t')).Select(f => f[7] + "." + f[8] + "." + f[9]).ToArray();
        }

        [Fact]
        public void Rx030ListsOpenLinesOrAllLinesOfOneStatusInTheAskedOrder()
        {
            Head(310001);
            Head(310002);
            TestData.Execute("Update iOrderHead Set OStatus=7 Where Company=31 And OrderNo=310002");    // 確定済: 除外
            Line(310001, 1, 0, 1, name: "B");
            Line(310001, 2, 0, 7, name: "A");
            Line(310001, 3, 0, 3, name: "C");
            Line(310001, 4, 0, 1, gGroup: 8);    // キャンセル伝票
            Line(310002, 1, 0, 1);

            string open = TestServer.Request(Header("Rx030", 1, "TC01") + "1\t0\t0\t0\t");
            Assert.All(Rows(open), r => Assert.StartsWith("Rx030\t\t0\t\t", r));
            Assert.Equal(new[] { "310001.1.0", "310001.3.0" }, LineKeys(open).OrderBy(k => k).ToArray());

            string done = TestServer.Request(Header("Rx030", 1, "TC01") + "0\t7\t0\t3\t");
            Assert.Equal(new[] { "310001.2.0" }, LineKeys(done));

            string byName = TestServer.Request(Header("Rx030", 1, "TC01") + "0\t0\t0\t1\t");
            Assert.Equal(new[] { "310001.2.0", "310001.1.0", "310001.3.0" }, LineKeys(byName));
        }

        [Fact]
        public void Rx032ListsOpenLinesWithTheirOrderHead()
        {
            Head(310011, ", TableNo, Total", ", '№7', 1500");
            Line(310011, 1, 0, 2, name: "天丼");
            Line(310011, 2, 0, 7);

            string reply = TestServer.Request(Header("RX032", 1, "TC01") + "1\t0\t0\t0\t");
            string[] rows = Rows(reply);
            Assert.Single(rows);
            string[] f = rows[0].Split('\t');
            Assert.Equal(new[] { "Rx032", "", "0", "" }, f.Take(4).ToArray());
            Assert.Equal("310011", f[7]);        // Head.OrderNo
            Assert.Equal("№7", f[24]);           // Head.TableNo
            int d = 4 + 83;
            Assert.Equal(new[] { "310011", "1", "0", "2", "天丼" }, new[] { f[d + 3], f[d + 4], f[d + 5], f[d + 6], f[d + 13] });
        }

        internal static string ReadToEot(TcpClient client)
        {
            client.ReceiveTimeout = 30000;
            var bytes = new System.Collections.Generic.List<byte>();
            var buffer = new byte[8192];
            NetworkStream stream = client.GetStream();
            while (true)
            {
                int n = stream.Read(buffer, 0, buffer.Length);
                if (n <= 0) { break; }
                bytes.AddRange(buffer.Take(n));
                string text = Encoding.UTF8.GetString(bytes.ToArray());
                if (text.EndsWith("/EOT")) { return text.Substring(0, text.Length - 4); }
            }
            return Encoding.UTF8.GetString(bytes.ToArray());
        }

        [Fact]
        public void Rx040CompletingTheLastSubLineCompletesItsParentAndSetsTheHeadLimit()
        {
            Head(310101, ", LimitCount", ", 30");
            Line(310101, 1, 0, 1);
            Line(310101, 1, 1, 7);
            Line(310101, 1, 2, 1);
            Line(310101, 2, 0, 1, columns: ", DDate, DTime", values: ", 20240501, 101500");

            string reply = TestServer.Request(Header("Rx040", 1, "TC02") + "31\t1\t310101\t1\t2\t7\t0\t20240501\t120000\t");

            Assert.Equal("Rx040\t\t0\t\t", reply);
            string today = TestData.Scalar(Today);
            Assert.Equal(new[] { "7", today, "20240501", "120000" },
                new[] { Detail(310101, 1, 2, "DStatus"), Detail(310101, 1, 2, "CompDate"), Detail(310101, 1, 2, "PrintDate"), Detail(310101, 1, 2, "PrintTime") });
            Assert.Equal("7", Detail(310101, 1, 0, "DStatus"));
            Assert.Equal(today, HeadValue(310101, "FDeliveryDate"));
            Assert.NotEqual("0", HeadValue(310101, "LimitDate"));
            Assert.Equal(new[] { "20240501", "101500" }, new[] { HeadValue(310101, "UDeliveryDate"), HeadValue(310101, "UDeliveryTime") });
        }

        [Fact]
        public void Rx040ServingAMainLineAlsoServesItsParentAndTheLinesOfTheSubGoods()
        {
            Head(310111);
            Line(310111, 1, 0, 0);
            Line(310111, 1, 1, 1, goods: 11);
            Line(310111, 2, 0, 1, goods: 22);
            Line(310111, 3, 0, 1, goods: 33);

            string reply = TestServer.Request(Header("Rx040", 1, "TC02") + "31\t1\t310111\t1\t1\t2\t22\t0\t0\t");

            Assert.Equal("Rx040\t\t0\t\t", reply);
            Assert.Equal(new[] { "2", "2", "2", "1" },
                new[] { Detail(310111, 1, 1, "DStatus"), Detail(310111, 1, 0, "DStatus"), Detail(310111, 2, 0, "DStatus"), Detail(310111, 3, 0, "DStatus") });
        }

        [Fact]
        public void Rx041CompletesParentsAfterTheLastSubLineOrAllSubLinesOfAMainDish()
        {
            TestData.Execute("Insert into LGoods (Company, Goods, GGroup) Values(31, 55, 5)");
            Head(310201);
            Line(310201, 1, 0, 1, gGroup: 5);           // 親（主食）
            Line(310201, 1, 1, 7);
            Line(310201, 1, 2, 1);
            Line(310201, 2, 0, 0);
            Line(310201, 2, 1, 1, goods: 55);           // 主食の商品
            Line(310201, 2, 2, 1);
            Line(310201, 3, 0, 1, columns: ", DDate, DTime, DDateTime", values: ", 20240501, 93000, 20240501093000");

            string reply = TestServer.Request(Header("Rx041", 0, "TC03") + "31\t1\t20240501\t110000\t2\t"
                + "310201\t1\t2\t7\t0\t" + "310201\t2\t1\t7\t0\t");

            Assert.Equal("Rx041\t\t0\t\t", reply);
            string today = TestData.Scalar(Today);
            Assert.Equal(new[] { "7", "2", "20240501" }, new[] { Detail(310201, 1, 2, "DStatus"), Detail(310201, 1, 2, "SKbn"), Detail(310201, 1, 2, "PrintDate") });
            Assert.Equal(new[] { "7", today, today }, new[] { Detail(310201, 1, 0, "DStatus"), Detail(310201, 1, 0, "CCompDate"), Detail(310201, 1, 0, "FCompDate") });
            Assert.Equal(new[] { "7", "7", "0" }, new[] { Detail(310201, 2, 1, "DStatus"), Detail(310201, 2, 2, "DStatus"), Detail(310201, 2, 0, "DStatus") });
            Assert.Equal(new[] { "20240501", "93000" }, new[] { HeadValue(310201, "UDeliveryDate"), HeadValue(310201, "UDeliveryTime") });
        }

        [Fact]
        public void Rx042CancelsLinesWithTheirParentAndPushesTheOrderToPosTerminals()
        {
            Head(310301);
            Line(310301, 1, 0, 1);
            Line(310301, 1, 1, 9);
            Line(310301, 1, 2, 1);

            var pos = new TcpListener(IPAddress.Loopback, 0);
            pos.Start();
            lock (CSLogin.Online) { CSLogin.Online.RemoveAll(o => o.IpAddress == "127.0.0.1"); }
            CSLogin.Insert("TC04", "127.0.0.1", "0", 31, 1, 3101, ((IPEndPoint)pos.LocalEndpoint).Port.ToString(), 4);
            string reply, push;
            try
            {
                reply = TestServer.Request(Header("Rx042", 4, "TC04") + "31\t1\t310301\t3150\t0\t0\t20240501\t130000\t1\t"
                    + "310301\t1\t2\t9\t0\t");
                DateTime deadline = DateTime.Now.AddSeconds(10);
                while (!pos.Pending() && DateTime.Now < deadline) { System.Threading.Thread.Sleep(50); }
                Assert.True(pos.Pending(), "no Rx110 push");
                using (TcpClient terminal = pos.AcceptTcpClient()) { push = ReadToEot(terminal); }
            }
            finally
            {
                pos.Stop();
                lock (CSLogin.Online) { CSLogin.Online.RemoveAll(o => o.IpAddress == "127.0.0.1"); }
            }

            Assert.Equal("Rx042\t\t0\t\t", reply);
            Assert.Equal(new[] { "9", "0", "9" }, new[] { Detail(310301, 1, 2, "DStatus"), Detail(310301, 1, 2, "PrintDate"), Detail(310301, 1, 0, "DStatus") });
            Assert.Equal("3150", HeadValue(310301, "Filler2"));
            string[] f = push.Split('\t');
            Assert.Equal(new[] { "Rx110", "2", "310301" }, new[] { f[0], f[4], f[8] });
            Assert.Contains("\tRx040\t", push);

            // 印刷前改札 (ExecuteMode 9) はプリント日時も記録する
            reply = TestServer.Request(Header("Rx042", 9, "TC04") + "31\t1\t310301\t0\t0\t0\t20240502\t140000\t1\t"
                + "310301\t1\t2\t1\t0\t");
            Assert.Equal("Rx042\t\t0\t\t", reply);
            Assert.Equal(new[] { "1", "20240502", "140000" }, new[] { Detail(310301, 1, 2, "DStatus"), Detail(310301, 1, 2, "PrintDate"), Detail(310301, 1, 2, "PrintTime") });
            Assert.Equal("3150", HeadValue(310301, "Filler2"));
        }

        static string Rx120Request(int mode, int dataKbn, int orderNo)
        {
            var head = new IOrderHead();
            head.StructInitialize(31, 1, orderNo);
            head.F.ReceiptCode = 3;
            head.F.ReceiptUser = 3102;
            head.F.ReceiptKin = 4800;
            head.F.ReceiptCount = 2;
            head.F.DetailUser = 3103;
            head.F.DetailCount = 1;
            return Header("Rx120", 1, "TC05") + mode + "\t" + dataKbn + "\t" + head.FieldsToString(head.F);
        }

        [Fact]
        public void Rx120StampsTheReceiptOrTheDetailPrintOnTheCurrentOrArchivedHead()
        {
            Head(310401);
            TestData.Execute("Insert into iOrderStockH (Company, Shop, OrderNo, GDate) Values(31, 1, 310402, 20240430)");
            string today = TestData.Scalar(Today);

            Assert.Equal("Rx120\t\t0\t\t", TestServer.Request(Rx120Request(1, 0, 310401)));
            Assert.Equal(new[] { today, "3", "3102", "4800", "2", "0", "0" },
                new[] { "ReceiptDate", "ReceiptCode", "ReceiptUser", "ReceiptKin", "ReceiptCount", "DetailDate", "DetailUser" }.Select(c => HeadValue(310401, c)).ToArray());

            Assert.Equal("Rx120\t\t0\t\t", TestServer.Request(Rx120Request(2, 1, 310402)));
            Assert.Equal(new[] { today, "3103", "1", "0" },
                new[] { "DetailDate", "DetailUser", "DetailCount", "ReceiptDate" }.Select(c => HeadValue(310402, c, "iOrderStockH")).ToArray());
        }

        [Fact]
        public void Rx140ReturnsTheBillOfOneOrderAsHeadAndLineRows()
        {
            Head(310501, ", TableNo, Total", ", '№3', 2400");
            Line(310501, 1, 0, 1);
            Line(310501, 2, 0, 7);
            Line(310501, 2, 101, 1);   // OrderNo3>100 は請求書に出さない

            string[] rows = Rows(TestServer.Request(Header("Rx140", 1, "TC06") + "31\t1\t1\t310501\t"));

            Assert.Equal(3, rows.Length);
            string[] h = rows[0].Split('\t');
            Assert.Equal(new[] { "Rx140", "", "0", "", "1", "310501", "№3", "2400" }, new[] { h[0], h[1], h[2], h[3], h[4], h[8], h[25], h[55] });
            Assert.Equal(new[] { "2\t0\t31\t1\t310501\t1\t0", "2\t0\t31\t1\t310501\t2\t0" },
                rows.Skip(1).Select(r => string.Join("\t", r.Split('\t').Skip(4).Take(7))).ToArray());
        }

        [Fact]
        public void Rx140MergesOrdersIntoOneBillWithJoinedTablesAndRenumberedLines()
        {
            TestData.Execute("Insert into ITable (Company, Shop, FloorNo, TableNo, SeatCount) Values(31, 1, 1, 5, 2)");
            Head(310511, ", Floor, TableNo, Total, ComingAdultM", ", 1, '№5(1)', 1000, 1");
            Head(310512, ", Floor, TableNo, Total, ComingAdultM", ", 1, '№5(2),№6', 500, 2");
            Line(310511, 1, 0, 1);
            Line(310511, 2, 0, 1);
            Line(310512, 1, 0, 1);
            Line(310512, 1, 1, 1);

            string[] rows = Rows(TestServer.Request(Header("Rx140", 1, "TC06") + "31\t1\t2\t310511\t310512\t"));

            Assert.Equal(5, rows.Length);
            string[] h = rows[0].Split('\t');
            Assert.Equal(new[] { "1", "0", "20240501", "3", "№5, №6", "1500", "合算精算" },
                new[] { h[4], h[8], h[10], h[14], h[25], h[55], h[76] });
            Assert.Equal(new[] { "0.1.0", "0.2.0", "0.3.0", "0.3.1" },
                rows.Skip(1).Select(r => r.Split('\t')).Select(f => f[8] + "." + f[9] + "." + f[10]).ToArray());

            Head(310513, ", Floor, TableNo", ", 1, '№7'");       // 1行だけの注文同士
            Head(310514, ", Floor, TableNo", ", 1, '№8'");
            Line(310513, 1, 0, 1);
            Line(310514, 1, 0, 1);
            rows = Rows(TestServer.Request(Header("Rx140", 1, "TC06") + "31\t1\t2\t310513\t310514\t"));
            Assert.Equal(new[] { "0.1.0", "0.2.0" },
                rows.Skip(1).Select(r => r.Split('\t')).Select(f => f[8] + "." + f[9] + "." + f[10]).ToArray());
        }

        [Theory]
        [InlineData("Rx040", "31\t1\t319999\t1\t0\t7\t0\t0\t0\t")]
        [InlineData("Rx041", "31\t1\t0\t0\t1\t319999\t1\t0\t7\t0\t")]
        [InlineData("Rx042", "31\t1\t319999\t0\t0\t0\t0\t0\t1\t319999\t1\t0\t7\t0\t")]
        [InlineData("Rx140", "31\t1\t1\t319999\t")]
        public void UnknownOrderAnswersCode10(string code, string fields)
        {
            string reply = TestServer.Request(Header(code, 1, "TC07") + fields);
            Assert.StartsWith(code + "\tS\t10\t", reply);
        }

        [Fact]
        public void Rx120UnknownOrderAnswersCode10AndABadRequestAnswersTheSystemError()
        {
            Assert.StartsWith("Rx120\tS\t10\t", TestServer.Request(Rx120Request(1, 0, 319999)));
            Assert.StartsWith("Rx030\tS\t9999\t", TestServer.Request(Header("Rx030", 1, "TC07") + "x\t"));
        }
    }
}
