using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using GalviRen.Data;
using GalviRen.Server;
using Xunit;

namespace GalviRen.Tests
{
    public class FileHandlerTests
    {
        // Baset: Transaction, ExecuteMode, ExecCompany, ExecShop, ExecUser, ExecPassword, ExecFunction, X1, X2
        const string Head = "\t1\t81\t1\t8101\t\t0\tTH01\t\t";

        internal static string Upload(short group, long key, string fileName, byte[] data)
        {
            TestServer.Start();
            byte[] head = Encoding.UTF8.GetBytes("#Rip100" + Head + "81\t1\t" + group + "\t" + key + "\t" + fileName + "\t0\t/LF" + data.Length.ToString("000000000000000"));
            return TestServer.Exchange(head.Concat(data).ToArray());
        }

        /// <summary>RIP200: returns the text up to /LF+length, and the bytes after it (or the text reply up to /EOT).</summary>
        internal static string Download(string fields, out byte[] data)
        {
            TestServer.Start();
            data = null;
            using (var client = new TcpClient())
            {
                client.Connect(IPAddress.Loopback, TestServer.Port);
                client.ReceiveTimeout = 30000;
                NetworkStream stream = client.GetStream();
                byte[] request = Encoding.UTF8.GetBytes("RIP200" + Head + fields + "/EOT");
                stream.Write(request, 0, request.Length);
                var reply = new MemoryStream();
                var buffer = new byte[8192];
                while (true)
                {
                    int n = stream.Read(buffer, 0, buffer.Length);
                    if (n <= 0) { break; }
                    reply.Write(buffer, 0, n);
                    byte[] all = reply.ToArray();
                    string text = Encoding.UTF8.GetString(all);
                    if (text.EndsWith("/EOT")) { return text.Substring(0, text.Length - 4); }
                    int lf = text.IndexOf("/LF");
                    if (lf < 0) { continue; }
                    int headLength = Encoding.UTF8.GetByteCount(text.Substring(0, lf)) + 3;
                    if (all.Length < headLength + 15) { continue; }
                    int length = int.Parse(Encoding.ASCII.GetString(all, headLength, 15));
                    if (all.Length < headLength + 15 + length) { continue; }
                    data = all.Skip(headLength + 15).ToArray();
                    return text.Substring(0, lf);
                }
                return Encoding.UTF8.GetString(reply.ToArray());
            }
        }

        [Fact]
        public void Rip100UploadIsStoredAndRip200DownloadsTheSameBytes()
        {
            byte[] data = Enumerable.Range(0, 20000).Select(i => (byte)(i * 7)).ToArray();
            Encoding.ASCII.GetBytes("\t/LF/EOT").CopyTo(data, 100);
            string path = Path.Combine(OnlineDefine.Console.GetEtcFolder(), "0081", "00000000000123", "photo.bin");
            if (File.Exists(path)) { File.SetAttributes(path, FileAttributes.Normal); File.Delete(path); }

            Assert.Equal("Rip100\t\t0\t\tphoto.bin\t", Upload(6, 123, "photo.bin", data));
            Assert.Equal(data, File.ReadAllBytes(path));

            byte[] got;
            Assert.Equal("#Rip200\t\t0\t\t81\t6\t123\tphoto.bin\t", Download("81\t6\t123\tphoto.bin\t", out got));
            Assert.Equal(data, got);
        }

        [Fact]
        public void Rip300SetsTheAttributeOfTheKeysFile()
        {
            Upload(5, 124, "screen.png", new byte[] { 1, 2, 3 });
            string path = Path.Combine(OnlineDefine.Console.GetScreenFolder(), "0081", "00000000000124", "screen.png");
            File.SetAttributes(path, FileAttributes.Normal);

            string reply = TestServer.Request("RIP300" + Head + "81\t5\t124\t" + (int)FileAttributes.ReadOnly + "\t");
            Assert.Equal("RIP300\t\t0\t\t81\t5\t124\tscreen.png", reply);
            Assert.True((File.GetAttributes(path) & FileAttributes.ReadOnly) != 0);
            File.SetAttributes(path, FileAttributes.Normal);
        }

        [Fact]
        public void MissingFilesAndUnknownGroupsAnswerTextErrors()
        {
            byte[] got;
            Assert.StartsWith("Rip200\tE\t1\t", Download("81\t6\t99999\tnone.bin\t", out got));
            Assert.Null(got);
            Assert.StartsWith("Rip300\tE\t1\t", TestServer.Request("RIP300" + Head + "81\t6\t99999\t1\t"));
            Assert.StartsWith("Rip100\tE\t1\t", Upload(7, 125, "x.bin", new byte[] { 1 }));
        }

        [Fact]
        public void Mx140MenuChangeIsWrittenToTheDownloadFileByTheTimersRip900s()
        {
            TestServer.Start();
            TestData.Execute("Delete From LGMenu Where Company=81");
            TestData.Execute("Delete From LGoods Where Company=81");
            LGoods goods = new LGoods();
            goods.StructInitialize(81, 101);
            goods.F.GoodsName = "天ぷら";
            TestData.Execute(goods.InsertSQL(goods.F).ToString());
            string path = Path.Combine(OnlineDefine.Console.GetGoodsMenuFolder(), "0081", "00000000000002", Rip900s.LGMenuFile);
            if (File.Exists(path)) { File.Delete(path); }
            Rip900s.ExecLGMenu = false;

            // Mode, Company, Shop, TimeKbn, GGroup1..3, Sort, GGroupName, Memo, ImageFile, Count, (Goods, Sort)
            string reply = TestServer.Request("Mx140" + Head + "0\t81\t2\t1\t3\t0\t0\t1\tフライ\t\t\t1\t101\t1\t");
            Assert.StartsWith("Mx140\t\t0\t\t3\t", reply);
            Assert.Equal("2", TestData.Scalar("Select Count(*) From LGMenu Where Company=81 And Shop=2 And TimeKbn=1 And GGroup1=3"));
            Assert.True(Rip900s.ExecLGMenu);
            Assert.False(File.Exists(path));

            new Rip900s().Execute(null);

            Assert.False(Rip900s.ExecLGMenu);
            string[] lines = File.ReadAllLines(path, Encoding.UTF8);
            Assert.Equal(2, lines.Length);
            Assert.StartsWith("0\t81\t2\t1\t3\t0\t0\t0\tフライ\t", lines[0]);
            Assert.StartsWith("0\t81\t2\t1\t3\t0\t0\t101\t天ぷら\t", lines[1]);

            byte[] got;
            Assert.Equal("#Rip200\t\t0\t\t81\t4\t2\t" + Rip900s.LGMenuFile + "\t", Download("81\t4\t2\t\t", out got));
            Assert.Equal(File.ReadAllBytes(path), got);
        }
    }
}
