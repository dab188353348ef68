using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace GalviRen.Tests
{
    /// <summary>
    /// The server's online layer as the program starts it: the console window on its own UI thread,
    /// CSLogin's online list, and a SocketServer listening on a free loopback port whose requests
    /// go through OnlineReceive and FunctionExecute to their handlers.
    /// </summary>
    public static class TestServer
    {
        static readonly object startLock = new object();
        public static int Port;

        public static void Start()
        {
            lock (startLock)
            {
                if (Port != 0) { return; }
                TestData.Initialize();
                var ready = new ManualResetEvent(false);
                var ui = new Thread(() =>
                {
                    OnlineDefine.Console = new SConsole();
                    OnlineDefine.Console.StartOnline(true);
                    ready.Set();
                    Application.Run();
                });
                ui.IsBackground = true;
                ui.SetApartmentState(ApartmentState.STA);
                ui.Start();
                ready.WaitOne();
                CSLogin.Online = new List<CSLogin.OnlineStruct>();
                OnlineDefine.ArrivedMethod = new GalviRen.Server.OnlineReceive();
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                new SocketServer().ListenerStart(port.ToString());
                Port = port;
            }
        }

        /// <summary>Runs code on the console window's UI thread, where client controls and dialogs live.</summary>
        public static T OnUi<T>(Func<T> code)
        {
            Start();
            return (T)OnlineDefine.Console.Invoke(code);
        }

        /// <summary>Sends one request (the /EOT is added) and returns the reply up to its /EOT.</summary>
        public static string Request(string text)
        {
            Start();
            return Exchange(Encoding.UTF8.GetBytes(text + "/EOT"));
        }

        public static string Exchange(byte[] request)
        {
            using (var client = new TcpClient())
            {
                client.Connect(IPAddress.Loopback, Port);
                client.ReceiveTimeout = 30000;
                NetworkStream stream = client.GetStream();
                stream.Write(request, 0, request.Length);
                var reply = new List<byte>();
                var buffer = new byte[8192];
                while (true)
                {
                    int n = stream.Read(buffer, 0, buffer.Length);
                    if (n <= 0) { break; }
                    reply.AddRange(buffer.Take(n));
                    string text = Encoding.UTF8.GetString(reply.ToArray());
                    if (text.EndsWith("/EOT")) { return text.Substring(0, text.Length - 4); }
                }
                return Encoding.UTF8.GetString(reply.ToArray());
            }
        }
    }
}
