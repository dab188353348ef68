using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using GalviRen.Common;
using Xunit;

namespace GalviRen.Tests
{
    public class ProgramTests
    {
        /// <summary>
        /// Runs GalviRen.exe as the start command does: its data folder is named in
        /// CommonApplicationData\Happycat21.ini (Mono: /usr/share), System.ini gives a free loopback port.
        /// </summary>
        [Fact]
        public void ServerStartsAnswersOverTcpAndEndsOnSystemTerminate()
        {
            TestData.Execute("Delete From LCodebook Where Company=1 And Key1=702 And Key2=800");
            string data = Path.Combine(Path.GetTempPath(), "galviren-server-" + Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(data, "Server"));
            File.Copy(Bf.LocalPath(Bf.Systemini), Path.Combine(data, "Server", "System.ini"));
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string ini = Path.Combine(data, "Server", "System.ini");
            Bf.PutSetting("Server Socket", "port", port, ini);
            Bf.PutSetting("System", "OptionPath", "%ExePath\\Option.ini", ini);

            string happycat = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Happycat21.ini");
            string saved = File.Exists(happycat) ? File.ReadAllText(happycat) : null;
            File.WriteAllText(happycat, "[DataFolder]\niFPos Ver2.1.0.0=" + data + "\n");
            Process server = null;
            try
            {
                string exe = Path.Combine(Path.GetDirectoryName(typeof(SConsole).Assembly.Location), "GalviRen.exe");
                server = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\"") { UseShellExecute = false });
                WaitForPort(port);
                Assert.StartsWith("System Test\tシステムテスト\tｼｽﾃﾑﾃｽﾄ\t" + Bf.SysDate() + "\t", Send(port, "SYSTEM TEST\t"));
                // 端末の要求は開始処理 (AppStart: オンライン一覧, DataCheck) の後
                for (int i = 0; i < 300 && TestData.Scalar("Select Count(*) From LCodebook Where Company=1 And Key1=702 And Key2=800") == "0"; i++) { Thread.Sleep(100); }
                Assert.StartsWith("Cs017\t\t0\t\t0\t127.0.0.1\t", Send(port, "Cs017\t0\t1\t1\t5\t\t0\tPRG01\t\t9\t1\t1\t0\t"));
                Thread.Sleep(2000);
                // 終了指令は他の端末 (このマシンの別アドレス 127.0.0.2) からは受けない
                Assert.Contains("無効なトランザクションです。SYSTEM TERMINATE", Send(port, "SYSTEM TERMINATE\t", IPAddress.Parse("127.0.0.2")));
                Assert.StartsWith("System Test\t", Send(port, "SYSTEM TEST\t"));
                Assert.Equal("Terminate Accept", Send(port, "SYSTEM TERMINATE\t"));
                Assert.True(server.WaitForExit(30000));
                // AppStart's DataCheck made the default code row, and the start log row is there
                Assert.Equal("1", TestData.Scalar("Select Count(*) From LCodebook Where Company=1 And Key1=702 And Key2=800"));
                Assert.Equal("開始", TestData.Scalar("Select Comment1 From LSystemLog Where RStep='Server' And PID=" + server.Id));
            }
            finally
            {
                if (saved == null) { File.Delete(happycat); } else { File.WriteAllText(happycat, saved); }
                if (server != null && !server.HasExited) { server.Kill(); }
            }
        }

        internal static void WaitForPort(int port)
        {
            for (int i = 0; i < 600; i++)
            {
                try
                {
                    using (var client = new TcpClient()) { client.Connect(IPAddress.Loopback, port); return; }
                }
                catch (SocketException) { Thread.Sleep(100); }
            }
            throw new TimeoutException("server did not listen on " + port);
        }

        static string Send(int port, string text, IPAddress from = null)
        {
            using (var client = new TcpClient(new IPEndPoint(from ?? IPAddress.Loopback, 0)))
            {
                client.Connect(IPAddress.Loopback, port);
                client.ReceiveTimeout = 30000;
                byte[] request = Encoding.UTF8.GetBytes(text + "/EOT");
                client.GetStream().Write(request, 0, request.Length);
                var reply = new MemoryStream();
                var buffer = new byte[8192];
                while (!Encoding.UTF8.GetString(reply.ToArray()).EndsWith("/EOT"))
                {
                    int n = client.GetStream().Read(buffer, 0, buffer.Length);
                    if (n <= 0) { break; }
                    reply.Write(buffer, 0, n);
                }
                string s = Encoding.UTF8.GetString(reply.ToArray());
                return s.EndsWith("/EOT") ? s.Substring(0, s.Length - 4) : s;
            }
        }
    }
}
