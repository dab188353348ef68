using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using GalviRen.Common;
using GalviRen.Data;
using GalviRen.Interface;
using GalviRen.Server;
using Xunit;

namespace GalviRen.Tests
{
    /// <summary>CS019 (logoff), CS080 (shop flags + Cs081 push), CS910 (security log), LIC100 (local paths only).</summary>
    public class SessionHandlerTests
    {
        static string Today { get { return DateTime.Today.ToString("yyyyMMdd"); } }

        static void SeedUserAndTerminal(int user, short company, string termId)
        {
            TestData.Execute("Delete From LUser Where UserCode=" + user);
            TestData.Execute("Insert into LUser (UserCode, Name, Company, Shop) Values (" + user + ", 'テスト', " + company + ", 1)");
            TestData.Execute("Delete From LTerminal Where TermId='" + termId + "'");
            TestData.Execute("Insert into LTerminal (TermId, OnlineStatus, OpenDate) Values ('" + termId + "', 1, 20240401)");
        }

        [Fact]
        public void Cs019LogsOffTheTerminalWritesTheLogsAndDropsTheOnlineEntry()
        {
            TestServer.Start();
            SeedUserAndTerminal(1101, 11, "TA01");
            TestData.Execute("Delete From LSecurityLog Where Company=11 And SMode=19");
            TestData.Execute("Delete From LSystemLog Where RStep='Logoff' And Comment1='User=1101'");
            CSLogin.Online.Add(new CSLogin.OnlineStruct { SerialNo = "TA01", IpAddress = "127.0.0.1", RequestPort = "9", Terminal = 0 });

            string reply = TestServer.Request("Cs019\t3\t11\t1\t1101\t\t0\tTA01\t\t1101\t");

            Assert.Equal("Cs019\t\t0\t\t", reply);
            Assert.Equal("0|11|1|1101|" + Today, TestData.Scalar(
                "Select Concat(OnlineStatus,'|',Company,'|',Shop,'|',UserCode,'|',ClosDate) From LTerminal Where TermId='TA01'"));
            Assert.Equal("1101", TestData.Scalar("Select UpdateUser From LUser Where UserCode=1101"));
            Assert.Equal("0|ログオフ (127.0.0.1)", TestData.Scalar(
                "Select Concat(Result,'|',Comment) From LSecurityLog Where Company=11 And SMode=19 And UserCode=1101"));
            Assert.Equal("1", TestData.Scalar("Select Count(*) From LSystemLog Where RStep='Logoff' And Comment1='User=1101'"));
            Assert.Equal(-1, CSLogin.GetSerialNo("TA01"));
        }

        [Fact]
        public void Cs019UnknownUserAnswersE1AndLeavesTheTerminalOnline()
        {
            TestServer.Start();
            SeedUserAndTerminal(1101, 11, "TA01");
            TestData.Execute("Delete From LUser Where UserCode=1199");

            string reply = TestServer.Request("Cs019\t3\t11\t1\t1199\t\t0\tTA01\t\t1199\t");

            Assert.Equal("Cs019\tE\t1\tCs019s.Cs019Proc:0\t", reply);
            Assert.Equal("1", TestData.Scalar("Select OnlineStatus From LTerminal Where TermId='TA01'"));
        }

        [Fact]
        public void Cs080SetsFlg16OrFlg15ByFunctionAndPushesTheShopFlagsAsCs081()
        {
            TestServer.Start();
            TestData.Execute("Delete From LShop Where Company=11 And Shop=1");
            TestData.Execute("Insert into LShop (Company, Shop, ShopName, OpenDate, OpenTime, CloseDate, CloseTime, Flg15, Flg16)"
                + " Values (11, 1, 'テスト店', 20240401, 90000, 20240402, 230000, 4, 0)");
            var terminal = new TcpListener(IPAddress.Loopback, 0);
            terminal.Start();
            string port = ((IPEndPoint)terminal.LocalEndpoint).Port.ToString();
            CSLogin.Online.Add(new CSLogin.OnlineStruct { SerialNo = "TA02", IpAddress = "127.0.0.1", RequestPort = port, Terminal = 3 });
            try
            {
                Assert.Equal("Cs080\t\t0\t\t", TestServer.Request("Cs080\t3\t11\t1\t1102\t\t0\tTA02\t\t1\t6\t5\t"));
                Assert.Equal("4|5|1102", TestData.Scalar("Select Concat(Flg15,'|',Flg16,'|',UpdateUser) From LShop Where Company=11 And Shop=1"));
                Assert.Equal("Cs081\t\t0\t\t11\t1\t4\t5\t20240401\t90000\t20240402\t230000\t", ReadPush(terminal));

                // 届かない端末はオンライン一覧から外れる
                terminal.Stop();
                Assert.Equal("Cs080\t\t0\t\t", TestServer.Request("Cs080\t3\t11\t1\t1102\t\t0\tTA02\t\t2\t6\t9\t"));
                Assert.Equal("6|5", TestData.Scalar("Select Concat(Flg15,'|',Flg16) From LShop Where Company=11 And Shop=1"));
                for (int i = 0; i < 100 && CSLogin.Online.Exists(o => o.RequestPort == port); i++) { Thread.Sleep(100); }
                Assert.False(CSLogin.Online.Exists(o => o.RequestPort == port));
            }
            finally
            {
                terminal.Stop();
                CSLogin.Remove("127.0.0.1", port);
            }
        }

        static string ReadPush(TcpListener terminal)
        {
            var accept = terminal.AcceptTcpClientAsync();
            Assert.True(accept.Wait(10000), "no Cs081 push arrived");
            using (TcpClient client = accept.Result)
            {
                client.ReceiveTimeout = 10000;
                NetworkStream stream = client.GetStream();
                var text = new StringBuilder();
                var buffer = new byte[8192];
                while (!text.ToString().EndsWith("/EOT"))
                {
                    int n = stream.Read(buffer, 0, buffer.Length);
                    if (n <= 0) { break; }
                    text.Append(Encoding.UTF8.GetString(buffer, 0, n));
                }
                string push = text.ToString();
                return push.EndsWith("/EOT") ? push.Substring(0, push.Length - 4) : push;
            }
        }

        [Fact]
        public void Cs080UnknownShopAnswersS380()
        {
            TestServer.Start();
            TestData.Execute("Delete From LShop Where Company=11 And Shop=9");
            Assert.Equal("Cs080\tS\t380\t\t", TestServer.Request("Cs080\t3\t11\t9\t1102\t\t0\tTA02\t\t1\t0\t1\t"));
        }

        [Fact]
        public void Cs910WritesTheSecurityLogAndSetsTheTerminalNoOnlyWhenTNoIsGiven()
        {
            TestServer.Start();
            TestData.Execute("Delete From LSecurityLog Where Company=12");
            TestData.Execute("Delete From LTerminal Where TermId='TA04'");
            TestData.Execute("Insert into LTerminal (TermId, Filler1) Values ('TA04', 0)");
            const string head = "Cs910\t3\t12\t1\t1104\t\t0\tTA04\t\t";

            Assert.Equal("Cs910\t\t0\t\t", TestServer.Request(head + "5\t7\t1104\t2\t10000\t3000\t7000\t1\tレジ点検\t"));
            Assert.Equal("1|5|1104|2|10000|3000|7000|1|レジ点検", TestData.Scalar(
                "Select Concat(Shop,'|',SMode,'|',UserCode,'|',RegiNo,'|',JKin,'|',RKin,'|',Oturi,'|',Result,'|',Comment)"
                + " From LSecurityLog Where Company=12"));
            Assert.Equal("7|1104", TestData.Scalar("Select Concat(Filler1,'|',UpdateUser) From LTerminal Where TermId='TA04'"));

            Assert.Equal("Cs910\t\t0\t\t", TestServer.Request(head + "6\t0\t1104\t2\t0\t0\t0\t0\t\t"));
            Assert.Equal("2", TestData.Scalar("Select Count(*) From LSecurityLog Where Company=12"));
            Assert.Equal("7", TestData.Scalar("Select Filler1 From LTerminal Where TermId='TA04'"));
        }

        [Fact]
        public void Cs910UnknownTerminalAnswersS9ButKeepsTheSecurityLog()
        {
            TestServer.Start();
            TestData.Execute("Delete From LSecurityLog Where Company=12");
            TestData.Execute("Delete From LTerminal Where TermId='TA05'");

            string reply = TestServer.Request("Cs910\t3\t12\t1\t1105\t\t0\tTA05\t\t5\t3\t1105\t1\t0\t0\t0\t0\t\t");

            Assert.Equal("Cs910\tS\t9\t(Cs910Proc:1) ( Termid:TA05 )\t", reply);
            Assert.Equal("1", TestData.Scalar("Select Count(*) From LSecurityLog Where Company=12 And UserCode=1105"));
        }

        static string Lic100Request(short mode, string serialNo, string license, short company, int user, string termId)
        {
            var data = new ILicense();
            data.F.SerialNo = serialNo;
            data.F.License = license;
            data.F.Company = company;
            return "Lic100\t3\t" + company + "\t1\t" + user + "\t\t0\t" + termId + "\t\t" + mode + "\t" + data.FieldsToString() + "\t\t";
        }

        [Fact]
        public void Lic100SearchUWithoutALicenceServerRegistersTheTerminalAndAnswersOffline()
        {
            TestServer.Start();
            TestData.Execute("Delete From LTerminal Where TermId='TA06'");
            // ローカルのライセンスが無い時は15日の試用
            string saved = Bf.GetRegistory("License");
            Bf.PutRegistory("License", "");
            var lic100i = new Lic100i();
            try
            {
                lic100i.Lic100hToStruct(TestServer.Request(Lic100Request((short)MODENO.SEARCH_U, "TA06", "", 13, 1106, "TA06")));
            }
            finally
            {
                Bf.PutRegistory("License", saved);
            }

            Assert.Equal("1", TestData.Scalar("Select Count(*) From LTerminal Where TermId='TA06'"));
            Assert.Equal("", lic100i.h.B.ResultType);
            Assert.Equal(9, lic100i.h.Online);
            Assert.Equal(DateTime.Today.AddDays(15).ToString("yyyyMMdd"), lic100i.h.Data.LimitDate.ToString());
            Assert.Equal(new[] { 1, 3, 3 }, new[] { lic100i.h.Data.LimitPC, lic100i.h.Data.LimitHTerm, lic100i.h.Data.LimitSOrder });
        }

        [Fact]
        public void Lic100SearchLRecordsAnUnknownLicenceAsE701AndCountsTheNextAccess()
        {
            TestServer.Start();
            TestData.Execute("Delete From ILicense Where License='TA07-TEST'");
            string request = Lic100Request((short)MODENO.SEARCH_L, "TA07", "TA07-TEST", 13, 1107, "TA07");

            Assert.StartsWith("Lic100\tE\t701\t", TestServer.Request(request));
            Assert.Equal("1|TA07|127.0.0.1|0", TestData.Scalar(
                "Select Concat(AccessCount,'|',SerialNo,'|',IPAddress,'|',LimitDate) From ILicense Where License='TA07-TEST'"));

            Assert.StartsWith("Lic100\t\t0\t", TestServer.Request(request));
            Assert.Equal("2", TestData.Scalar("Select AccessCount From ILicense Where License='TA07-TEST'"));
        }
    }
}
