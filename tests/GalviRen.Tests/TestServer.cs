using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using GalviRen.Common;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace GalviRen.Tests
{
    /// <summary>
    /// The server's online layer as the program starts it: the console window on its own UI thread,
    /// CSLogin's online list, and a SocketServer listening on a free loopback port whose requests
    /// go to the handler class named by the transaction code (GalviRen.Server.Xxx00s.Xxx00Socket).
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
                OnlineDefine.ArrivedMethod = new Dispatcher();
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                new SocketServer().ListenerStart(port.ToString());
                Port = port;
            }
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

        /// <summary>Receives as the server's OnlineReceive does and calls the handler of the code.</summary>
        public class Dispatcher
        {
            public void Receive(Sockets handler, StringBuilder arrivalData)
            {
                string code = arrivalData.ToString().Split('\t')[0].Trim();
                Type type = typeof(SConsole).Assembly.GetTypes().FirstOrDefault(t =>
                    t.Namespace == "GalviRen.Server" && string.Equals(t.Name, code + "s", StringComparison.OrdinalIgnoreCase));
                MethodInfo method = type == null ? null : type.GetMethods().FirstOrDefault(m =>
                    string.Equals(m.Name, code + "Socket", StringComparison.OrdinalIgnoreCase) && m.GetParameters().Length == 2);
                if (method == null)
                {
                    handler.Send(code + "\t*\t0\tno handler");
                    return;
                }
                object instance = Activator.CreateInstance(type);
                ThreadPool.QueueUserWorkItem(_ => method.Invoke(instance, new object[] { handler, new StringBuilder(arrivalData.ToString()) }));
            }
        }
    }
}
