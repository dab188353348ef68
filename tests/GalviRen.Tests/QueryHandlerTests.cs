using System;
using System.Linq;
using System.Text;
using System.Threading;
using GalviRen.Data;
using GalviRen.Interface;
using GalviRen.Server;
using Xunit;

namespace GalviRen.Tests
{
    /// <summary>CS300, CS320, CS900, CS9XX and CS9ZZ (companies 61-65, terminals TF01-TF05, users 6101-6105).</summary>
    public class QueryHandlerTests
    {
        static CSInterface.Baset Header(string code, short company, string serial, int user)
        {
            var b = new CSInterface.Baset();
            b.Transaction = code;
            b.ExecuteMode = 0;
            b.ExecCompany = company;
            b.ExecShop = 1;
            b.ExecUser = user;
            b.ExecPassword = "";
            b.X1 = serial;
            b.X2 = "";
            return b;
        }

        static string[] Rows(string reply)
        {
            return reply.Split(new[] { "/LF" }, StringSplitOptions.RemoveEmptyEntries);
        }

        static void Customer(short company, int custNo, string columns, string values)
        {
            TestData.Execute("Insert into ICustomer (Company, CustNo" + columns + ") Values(" + company + ", " + custNo + values + ")");
        }

        // ---------------------------------------------------------------- CS300

        [Fact]
        public void Cs300FindsTheTelInAnyOfTheThreeNumbersInTheRequestedOrderUpToMaxCount()
        {
            TestData.Execute("Delete From ICustomer Where Company=61");
            Customer(61, 1, ", PNamex, JTel", ", 'ウエダ', '03-1111-0000'");
            Customer(61, 2, ", PNamex, CTel", ", 'アベ', '03-2222-1111'");
            Customer(61, 3, ", PNamex, PTel", ", 'イノウエ', '080-1111-9999'");
            Customer(61, 4, ", PNamex, JTel", ", 'アオキ', '03-9999-0000'");

            var cs300i = new Cs300i();
            cs300i.t.B = Header("Cs300", 61, "TF01", 6101);
            cs300i.t.PNamex = cs300i.t.Zip = cs300i.t.CNamex = cs300i.t.EMail = cs300i.t.FillerX1 = cs300i.t.FillerX2 = "";
            cs300i.t.Tel = "1111";
            cs300i.t.Sort = 1;
            cs300i.t.ASKbn = 2;
            Func<int[]> search = () => Rows(TestServer.Request(cs300i.Cs300tToString().ToString())).Select(row =>
            {
                var h = new Cs300i();
                h.Cs300hToStruct(row);
                Assert.Equal("", h.h.B.ResultType);
                return h.h.Data.CustNo;
            }).ToArray();

            Assert.Equal(new[] { 3, 2, 1 }, search());          // 顧客番号 降順
            cs300i.t.Sort = 2;
            cs300i.t.ASKbn = 1;
            Assert.Equal(new[] { 2, 3, 1 }, search());          // 氏名⇒顧客番号 昇順
            cs300i.t.MaxCount = 2;
            Assert.Equal(new[] { 2, 3 }, search());
        }

        // ---------------------------------------------------------------- CS320

        static Cs320i Cs320Request(int function, int duplicate, ICustomer.StructICustomer data)
        {
            var cs320i = new Cs320i();
            cs320i.t.B = Header("Cs320", 62, "TF02", 6102);
            cs320i.t.Function = function;
            cs320i.t.Duplicate = duplicate;
            cs320i.t.Data = data;
            return cs320i;
        }

        static ICustomer.StructICustomer NewCustomer(int custNo, string pNamexx)
        {
            var customer = new ICustomer();
            customer.StructInitialize(62, custNo);
            customer.F.PName = "山田太郎";
            customer.F.PNamexx = pNamexx;
            return customer.F;
        }

        [Fact]
        public void Cs320WarnsOfASimilarNameAndOnConfirmationRegistersUnderTheNextCompanyNumber()
        {
            TestData.Execute("Delete From LCompany Where Company=62");
            TestData.Execute("Insert into LCompany (Company, LastCustNo) Values(62, 100)");
            TestData.Execute("Delete From ICustomer Where Company=62");
            Customer(62, 50, ", PNamexx", ", 'ヤマダタロウ'");

            string warned = TestServer.Request(Cs320Request(1, 0, NewCustomer(0, "ヤマダタロウ")).Cs320tToString().ToString());
            Assert.StartsWith("Cs320\tW\t9999\t", warned);
            Assert.Equal("100", TestData.Scalar("Select LastCustNo From LCompany Where Company=62"));
            Assert.Equal("1", TestData.Scalar("Select Count(*) From ICustomer Where Company=62"));

            var reply = new Cs320i();
            reply.Cs320hToStruct(TestServer.Request(Cs320Request(1, 1, NewCustomer(0, "ヤマダタロウ")).Cs320tToString().ToString()));
            Assert.Equal("", reply.h.B.ResultType);
            Assert.Equal(101, reply.h.Data.CustNo);
            Assert.Equal("101", TestData.Scalar("Select LastCustNo From LCompany Where Company=62"));
            Assert.Equal("山田太郎|6102", TestData.Scalar("Select Concat(PName, '|', CreateUser) From ICustomer Where Company=62 And CustNo=101"));
        }

        [Fact]
        public void Cs320UpdateRefusesAStaleRowStampAndDeleteRemovesTheCustomerAndItsLog()
        {
            TestData.Execute("Delete From ICustomer Where Company=62 And CustNo=60");
            TestData.Execute("Delete From ICustLog Where Company=62 And CustNo=60");
            Customer(62, 60, ", PName, UpdateDate, UpdateTime", ", '旧名', 20240101, 120000");
            TestData.Execute("Insert into ICustLog (Company, CustNo, Attr, TNo) Values(62, 60, 5, 1)");
            var data = NewCustomer(60, "");
            data.PName = "新名";
            data.UpdateDate = 20230101;
            data.UpdateTime = 120000;

            Assert.StartsWith("Cs320\tE\t10\t", TestServer.Request(Cs320Request(1, 0, data).Cs320tToString().ToString()));
            Assert.Equal("旧名", TestData.Scalar("Select PName From ICustomer Where Company=62 And CustNo=60"));

            data.UpdateDate = 20240101;
            Assert.StartsWith("Cs320\t\t0\t", TestServer.Request(Cs320Request(1, 0, data).Cs320tToString().ToString()));
            Assert.Equal("新名|6102", TestData.Scalar("Select Concat(PName, '|', UpdateUser) From ICustomer Where Company=62 And CustNo=60"));

            Assert.StartsWith("Cs320\t\t0\t", TestServer.Request(Cs320Request(9, 0, data).Cs320tToString().ToString()));
            Assert.Equal("0", TestData.Scalar("Select Count(*) From ICustomer Where Company=62 And CustNo=60"));
            Assert.Equal("0", TestData.Scalar("Select Count(*) From ICustLog Where Company=62 And CustNo=60"));
        }

        // ---------------------------------------------------------------- CS900

        static string Cs900(params string[] queries)
        {
            var cs900i = new Cs900i();
            cs900i.t.B = Header("Cs900", 63, "TF03", 6103);
            cs900i.t.QueryMode = 1;
            queries.CopyTo(cs900i.t.Query, 0);
            cs900i.t.QueryMaxCount = 3;
            return TestServer.Request(cs900i.Cs900tToString().ToString());
        }

        [Fact]
        public void Cs900ReturnsOneRowPerResultRowOfTheQueriesUpToQueryMaxCount()
        {
            TestData.Execute("Delete From ICustomer Where Company=63");
            Customer(63, 1, ", PName", ", 'A'");
            Customer(63, 2, ", PName", ", 'B'");

            string reply = Cs900("Select CustNo, PName From ICustomer Where Company=63 Order By CustNo",
                                 "Select CustNo, PName From ICustomer Where Company=63 Order By CustNo Desc");

            Assert.Equal(new[] { "Cs900\t\t0\t\t1\tA\t", "Cs900\t\t0\t\t2\tB\t", "Cs900\t\t0\t\t2\tB\t" }, Rows(reply));
        }

        [Fact]
        public void Cs900AnswersNoRowsWithAnEmptyReplyAndBadSqlWithTheErrorReply()
        {
            TestData.Execute("Delete From ICustomer Where Company=63 And CustNo=99");
            Assert.Equal("", Cs900("Select * From ICustomer Where Company=63 And CustNo=99"));
            Assert.StartsWith("Cs900\tS\t9999\t", Cs900("Select * Form ICustomer"));
        }

        // ---------------------------------------------------------------- CS9XX

        static string Cs9xx(int queryMode, params string[] queries)
        {
            var cs9xxi = new Cs9xxi();
            cs9xxi.t.B = Header("Cs9xx", 64, "TF04", 6104);
            cs9xxi.t.Load = 2;
            cs9xxi.t.Table = 0;
            cs9xxi.t.Key = "";
            cs9xxi.t.QueryMode = queryMode;
            cs9xxi.t.QueryCount = queries.Length;
            cs9xxi.t.Query = queries;
            return TestServer.Request(cs9xxi.Cs9xxtToString().ToString());
        }

        [Fact]
        public void Cs9xxUpdatesInUpdateModeAndReturnsRowsInSelectMode()
        {
            TestData.Execute("Delete From ICustomer Where Company=64");
            Customer(64, 1, ", Rank", ", 0");
            Customer(64, 2, ", Rank", ", 0");

            Assert.Equal("Cs9xx\t\t0\t\t\t", Cs9xx(0, "Update ICustomer Set Rank=3 Where Company=64 And CustNo=1",
                                                     "Update ICustomer Set Rank=4 Where Company=64 And CustNo=2"));
            Assert.Equal("7", TestData.Scalar("Select Sum(Rank) From ICustomer Where Company=64"));

            Assert.Equal(new[] { "Cs9xx\t\t0\t\t1\t3\t", "Cs9xx\t\t0\t\t2\t4\t" },
                Rows(Cs9xx(1, "Select CustNo, Rank From ICustomer Where Company=64 Order By CustNo")));
        }

        [Fact]
        public void Cs9xxBadSqlInUpdateModeRollsBackTheQueriesBeforeIt()
        {
            TestData.Execute("Delete From ICustomer Where Company=64 And CustNo=9");
            Customer(64, 9, ", Rank", ", 0");

            string reply = Cs9xx(0, "Update ICustomer Set Rank=5 Where Company=64 And CustNo=9", "Update NoSuchTable Set Rank=1");

            Assert.StartsWith("Cs9xx\tS\t9999\t", reply);
            Assert.Equal("0", TestData.Scalar("Select Rank From ICustomer Where Company=64 And CustNo=9"));
        }

        // ---------------------------------------------------------------- CS9ZZ

        static Cs9zzi Cs9zz(int queryMode, params string[] queries)
        {
            var request = new Cs9zzi();
            request.t.B = Header("Cs9zz", 65, "TF05", 6105);
            request.t.Company = 65;
            request.t.Shop = 1;
            request.t.Key = "";
            request.t.QueryMode = queryMode;
            request.t.QueryCount = queries.Length;
            request.t.Query = queries;

            var reply = new Cs9zzi();
            reply.Cs900hToStruct(TestServer.Request(request.Cs900tToString().ToString()));
            return reply;
        }

        [Fact]
        public void Cs9zzChecksExistenceWithOneReplyCarryingTheShopStatus()
        {
            TestData.Execute("Delete From LCompany Where Company=65");
            TestData.Execute("Insert into LCompany (Company, TDate) Values(65, 20240315)");
            TestData.Execute("Delete From LShop Where Company=65");
            TestData.Execute("Insert into LShop (Company, Shop, Flg15, Flg16) Values(65, 1, 2, 1)");
            TestData.Execute("Delete From iOrderHead Where Company=65");
            TestData.Execute("Delete From IReserve Where Company=65");
            TestData.Execute("Insert into IReserve (Company, Shop, ReserveNo, CustNo) Values(65, 1, 7, 501)");
            Func<int, string[]> inUse = custNo => new[] {
                "Select * From IOrderHead Where Company=65 And CustNo=" + custNo + " And Recid=0",
                "Select * From IReserve Where Company=65 And CustNo=" + custNo + " And Recid=0" };

            Cs9zzi found = Cs9zz(1, inUse(501));
            Assert.Equal("", found.h.B.ResultType);
            Assert.Equal(new[] { 1, 2, 20240315, 1 }, new[] { found.h.StatusOrder, found.h.StatusTimeKbn, found.h.StatusTDate, found.h.Index });
            Assert.StartsWith("0\t65\t1\t7\t", found.h.ResultQuery);

            Cs9zzi none = Cs9zz(1, inUse(502));
            Assert.Equal("", none.h.B.ResultType);
            Assert.Equal("", none.h.ResultQuery);
        }

        [Fact]
        public void Cs9zzUpdateModeRunsTheQueriesAndBadSqlAnswersTheErrorWithItsIndex()
        {
            TestData.Execute("Delete From ICustomer Where Company=65");
            Customer(65, 501, ", Recid", ", 0");
            Customer(65, 502, ", Recid", ", 0");

            Cs9zzi done = Cs9zz(0, "Update ICustomer Set Recid=1, UpdateUser=6105 Where Company=65 And CustNo=501");
            Assert.Equal("", done.h.B.ResultType);
            Assert.Equal("1|6105", TestData.Scalar("Select Concat(Recid, '|', UpdateUser) From ICustomer Where Company=65 And CustNo=501"));

            Cs9zzi failed = Cs9zz(0, "Update ICustomer Set Recid=1 Where Company=65 And CustNo=502", "Update ICustomer Set Nothing=1");
            Assert.Equal(new object[] { "S", (short)9999, 1 }, new object[] { failed.h.B.ResultType, failed.h.B.ResultCode, failed.h.Index });
            Assert.Equal("0", TestData.Scalar("Select Recid From ICustomer Where Company=65 And CustNo=502"));
        }
    }
}
