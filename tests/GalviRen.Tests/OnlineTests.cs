using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

namespace GalviRen.Tests
{
    public class OnlineTests
    {
        const string Cs017Request = "Cs017\t3\t1\t1\t5\t\t0\tONL01\t\t9\t1\t1\t0\t";

        [Fact]
        public void Cs017ListsTheCallerAmongTheOnlineTerminalsAsLfRows()
        {
            TestServer.Start();
            CSLogin.RemoveAll();
            string reply = TestServer.Request(Cs017Request);
            string[] rows = reply.Split(new[] { "/LF" }, System.StringSplitOptions.RemoveEmptyEntries);
            string mine = System.Array.Find(rows, r => r.Contains("\t127.0.0.1\t") && r.Split('\t')[7] == "1");
            Assert.NotNull(mine);
            string[] f = mine.Split('\t');
            Assert.Equal(new[] { "Cs017", "", "0", "" }, new[] { f[0], f[1], f[2], f[3] });
            Assert.Equal("1", f[7]);      // Company
            Assert.Equal("5", f[9]);      // User
            Assert.Equal("3", f[15]);     // Terminal = ExecuteMode
        }

        [Fact]
        public void RequestsSplitAcrossReadsAndSharingOneWriteAreEachAnswered()
        {
            TestServer.Start();
            using (var client = new TcpClient())
            {
                client.Connect(IPAddress.Loopback, TestServer.Port);
                client.ReceiveTimeout = 30000;
                NetworkStream stream = client.GetStream();
                byte[] first = Encoding.UTF8.GetBytes(Cs017Request.Substring(0, 10));
                byte[] rest = Encoding.UTF8.GetBytes(Cs017Request.Substring(10) + "/EOT");
                stream.Write(first, 0, first.Length);
                Thread.Sleep(300);
                stream.Write(rest, 0, rest.Length);
                Assert.Equal(1, CountReplies(stream, 1));

                byte[] two = Encoding.UTF8.GetBytes(Cs017Request + "/EOT" + Cs017Request + "/EOT");
                stream.Write(two, 0, two.Length);
                Assert.Equal(2, CountReplies(stream, 2));

                byte[] trailing = Encoding.UTF8.GetBytes(Cs017Request + "/EOT\t/EOT");      // 後続データが /EOT のみ
                stream.Write(trailing, 0, trailing.Length);
                Assert.Equal(1, CountReplies(stream, 1));
                Thread.Sleep(300);
                byte[] next = Encoding.UTF8.GetBytes(Cs017Request + "/EOT");
                stream.Write(next, 0, next.Length);
                Assert.Equal(1, CountReplies(stream, 1));
            }
        }

        static int CountReplies(NetworkStream stream, int expected)
        {
            var text = new StringBuilder();
            var buffer = new byte[8192];
            int count = 0;
            while (count < expected)
            {
                int n = stream.Read(buffer, 0, buffer.Length);
                if (n <= 0) { break; }
                text.Append(Encoding.UTF8.GetString(buffer, 0, n));
                count = text.ToString().Split(new[] { "/EOT" }, System.StringSplitOptions.None).Length - 1;
            }
            return count;
        }
    }
}
