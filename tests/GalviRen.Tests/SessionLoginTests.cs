using System;
using System.Linq;
using GalviRen.Common;
using GalviRen.Server;
using Xunit;

namespace GalviRen.Tests
{
    /// <summary>CS010 login, CS011 user update, CS012 stamps, CS000 download, CS930 licence switch.</summary>
    public class SessionLoginTests
    {
        // Baset: Transaction, ExecuteMode, ExecCompany, ExecShop, ExecUser, ExecPassword, ExecFunction, X1, X2
        static string Head(string code, int execUser, string execPassword, string terminal)
        {
            return code + "\t0\t51\t1\t" + execUser + "\t" + execPassword + "\t0\t" + terminal + "\t\t";
        }

        static void User(int user, string password, int passwordDate, int updateDate = 0, int updateTime = 0)
        {
            TestData.Execute("Delete From LUser Where UserCode=" + user);
            TestData.Execute("Insert into LUser Values (0," + user + ",'Test" + user + "','',51,1,0,'','','" + password + "'," + passwordDate
                + ",'',0,0,0,0,0,0,0,0,'',0,0,0,0,0,0,0,0,0,0,0,0,0,0,0,0,'',0,0,'',''"
                + ",20200102,101010,'10.1.1.1',0,0,'',0,0,0," + updateDate + "," + updateTime + ",0)");
            TestData.Execute("Delete From LSecurityLog Where UserCode=" + user);
        }

        static string Q(string sql) { return TestData.Scalar(sql); }

        [Fact]
        public void Cs010LoginStampsTheUserOpensTheTerminalAndLogs()
        {
            User(5101, "PW51", 20991231);
            TestData.Execute("Delete From LTerminal Where TermId='TE01'");
            TestData.Execute("Insert into LTerminal (TermId) Values ('TE01')");
            TestData.Execute("Delete From LSystemLog Where RStep='Login' And Comment1='User=5101'");
            string login = Head("Cs010", 0, "", "TE01") + "2\t5101\tPW51\t0\t\t1.0\t";
            string today = Bf.SysDate().ToString();

            string[] f = TestServer.Request(login).Split('\t');
            Assert.Equal(new[] { "Cs010", "", "0", "" }, f.Take(4));
            Assert.Equal(today, f[8]);                       // SystemDate
            Assert.Equal(new[] { "0", "5101", "Test5101" }, f.Skip(10).Take(3));   // Data = LUser row
            Assert.Equal(today + "|127.0.0.1|20200102|10.1.1.1", Q("Select Concat(LastDate,'|',LastAddress,'|',BeforeDate,'|',BeforeAddress) From LUser Where UserCode=5101"));
            Assert.Equal("1|51|5101|" + today, Q("Select Concat(OnlineStatus,'|',Company,'|',UserCode,'|',OpenDate) From LTerminal Where TermId='TE01'"));
            Assert.Equal("1", Q("Select Count(*) From LSecurityLog Where UserCode=5101 And SMode=10 And Result=0"));
            Assert.Equal("1", Q("Select Count(*) From LSystemLog Where RStep='Login' And Comment1='User=5101'"));

            // 2回目: 前回ログインを Before へ
            TestData.Execute("Update LTerminal Set OnlineStatus=0 Where TermId='TE01'");
            Assert.StartsWith("Cs010\t\t0\t", TestServer.Request(login));
            Assert.Equal(today + "|127.0.0.1", Q("Select Concat(BeforeDate,'|',BeforeAddress) From LUser Where UserCode=5101"));
            Assert.Equal("1|1", Q("Select Concat(Count(*),'|',Max(OnlineStatus)) From LTerminal Where TermId='TE01'"));
        }

        [Fact]
        public void Cs010WrongOrExpiredPasswordIsRefusedAndOnlyLogged()
        {
            User(5104, "PW51", 20991231);
            User(5105, "PW51", 20200101);
            TestData.Execute("Delete From LTerminal Where TermId In ('TE02','TE03')");

            Assert.StartsWith("Cs010\tS\t9971\t", TestServer.Request(Head("Cs010", 0, "", "TE02") + "2\t5104\tBAD\t0\t\t1.0\t"));
            Assert.StartsWith("Cs010\tS\t9972\t", TestServer.Request(Head("Cs010", 0, "", "TE03") + "2\t5105\tPW51\t0\t\t1.0\t"));

            Assert.Equal("20200102", Q("Select LastDate From LUser Where UserCode=5104"));
            Assert.Equal("0", Q("Select Count(*) From LTerminal Where TermId In ('TE02','TE03')"));
            Assert.Equal("1", Q("Select Count(*) From LSecurityLog Where UserCode=5104 And SMode=10 And Result=8"));
            Assert.Equal("0", Q("Select Count(*) From LSecurityLog Where UserCode=5104 And Result=0"));
        }

        [Fact]
        public void Cs011Function1SetsThePasswordAndFunction2TheUserSettings()
        {
            User(5102, "OLD", 20991231);
            // User, Function, Password, PasswordDate, Company, Shop, Desk, Flg1..8, RequestPort
            Assert.Equal("Cs011\t\t0\t\t", TestServer.Request(Head("Cs011", 5102, "OLD", "TE04") + "5102\t1\tNEWPW\t20990101\t0\t0\t0\t0\t0\t0\t0\t0\t0\t0\t0\t\t"));
            Assert.Equal("NEWPW|20990101|51|1", Q("Select Concat(Password,'|',PasswordDate,'|',Company,'|',Shop) From LUser Where UserCode=5102"));

            Assert.Equal("Cs011\t\t0\t\t", TestServer.Request(Head("Cs011", 5102, "NEWPW", "TE04") + "5102\t2\t\t0\t52\t3\t4\t1\t2\t3\t4\t5\t6\t7\t8\t\t"));
            Assert.Equal("NEWPW|52|3|4|12345678", Q("Select Concat(Password,'|',Company,'|',Shop,'|',Desk,'|',Flg1,Flg2,Flg3,Flg4,Flg5,Flg6,Flg7,Flg8) From LUser Where UserCode=5102"));

            Assert.StartsWith("Cs011\tE\t2\t", TestServer.Request(Head("Cs011", 5102, "NEWPW", "TE04") + "5102\t3\tX\t0\t0\t0\t0\t0\t0\t0\t0\t0\t0\t0\t0\t\t"));
            // 実行する担当者のパスワードが違えば変えない
            Assert.StartsWith("Cs011\tS\t9971\t", TestServer.Request(Head("Cs011", 5102, "WRONG", "TE04") + "5102\t1\tBADPW\t20990101\t0\t0\t0\t0\t0\t0\t0\t0\t0\t0\t0\t\t"));
            Assert.Equal("NEWPW", Q("Select Password From LUser Where UserCode=5102"));
        }

        [Fact]
        public void Cs012RepliesTheServerDateAndTheMasterStamps()
        {
            CommonEx.LCompany_UpdateDate = 20240101; CommonEx.LCompany_UpdateTime = 101;
            CommonEx.LGoods_UpdateDate = 20240102; CommonEx.LGoods_UpdateTime = 102;
            CommonEx.LCodebook_UpdateDate = 20240103; CommonEx.LCodebook_UpdateTime = 103;
            CommonEx.ITable_UpdateDate = 20240104; CommonEx.ITable_UpdateTime = 104;
            CommonEx.Image_UpdateDate = 20240105; CommonEx.Image_UpdateTime = 105;

            string[] f = TestServer.Request(Head("Cs012", 5101, "", "TE05")).Split('\t');
            Assert.Equal(new[] { "Cs012", "", "0", "", Bf.SysDate().ToString() }, f.Take(5));
            Assert.Equal(new[] { "51", "1", "20240101", "101", "20240102", "102", "20240103", "103", "20240104", "104", "20240105", "105" }, f.Skip(6).Take(12));
        }

        [Fact]
        public void Cs000ReturnsTheRowsChangedSinceTheOpenStampWithDeleteAndInsert()
        {
            User(5106, "PW", 0, 20300101, 120000);
            User(5107, "PW", 0, 20300101, 115959);
            string download = "LUser\t" + string.Concat(Enumerable.Repeat("\t", 23));

            string reply = TestServer.Request(Head("Cs000", 5101, "", "TE06") + "1\t20300101\t120000\t" + download);
            string[] rows = reply.Split(new[] { "/LF" }, StringSplitOptions.RemoveEmptyEntries);
            string[] mine = rows.Select(r => r.Split('\t')).Where(r => r.Length > 8 && (r[8] == "5106" || r[8] == "5107")).Single();
            Assert.Equal(new[] { "Cs000", "", "0", "", "1", "LUser", "Delete From LUser Where UserCode=5106", "0", "5106", "Test5106" }, mine.Take(10));
        }

        /// <summary>A login from a terminal that has no LTerminal row registers it only while CS930 has the auto entry on.</summary>
        [Fact]
        public void Cs930TurnsTheLicenceAutoEntryForLoginsOnAndOff()
        {
            User(5103, "PW51", 20991231);
            TestData.Execute("Delete From LTerminal Where TermId In ('TE08','TE09')");
            string tail = "\t\t\t\t0\t0\t0\t0\t0\t0\t";

            Assert.StartsWith("Cs930\t\t0\t", TestServer.Request(Head("Cs930", 5103, "PW51", "TE07") + "100" + tail));
            Assert.StartsWith("Cs010\t\t0\t", TestServer.Request(Head("Cs010", 0, "", "TE08") + "2\t5103\tPW51\t0\t\t1.0\t"));
            Assert.StartsWith("Cs930\tS\t9971\t", TestServer.Request(Head("Cs930", 5103, "BAD", "TE07") + "109" + tail));
            Assert.True(Cs010s.LicenseEntry);
            Assert.StartsWith("Cs930\t\t0\t", TestServer.Request(Head("Cs930", 5103, "PW51", "TE07") + "109" + tail));
            Assert.StartsWith("Cs010\tS\t9\t", TestServer.Request(Head("Cs010", 0, "", "TE09") + "2\t5103\tPW51\t0\t\t1.0\t"));

            Assert.Equal("TE08", Q("Select Group_Concat(TermId) From LTerminal Where TermId In ('TE08','TE09')"));
            Assert.Equal("1|1", Q("Select Concat(Sum(Result=0),'|',Sum(Result=8)) From LSecurityLog Where UserCode=5103 And SMode=10"));
        }
    }
}
