// Stand-in for the backup centre, which is another server (not part of this code) that receives the
// Bs000 requests BsRequest.BackupCenterRequest sends. For runs here it listens on 127.0.0.1 at
// System.ini [Backup Center] port, reads one request up to /EOT per connection and hands it to Bs000s,
// the centre's receiver in this code, which applies the queries to Common.ini
// [BackupService] CenterConnection and answers the Bs000 reply.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using GalviRen.Common;

namespace GalviRen.Server
{
    public class BackupCenter
    {
        TcpListener listener;

        public void Start()
        {
            listener = new TcpListener(IPAddress.Loopback, Bf.GetSetting("Backup Center", "port", 7780, Bf.Systemini));
            listener.Start();
            Thread accept = new Thread(Accept);
            accept.IsBackground = true;
            accept.Start();
        }

        public void Stop()
        {
            listener.Stop();
        }

        void Accept()
        {
            try
            {
                while (true) { ThreadPool.QueueUserWorkItem(Answer, listener.AcceptSocket()); }
            }
            catch (SocketException) { }            // Stop
            catch (ObjectDisposedException) { }
        }

        void Answer(object state)
        {
            Socket socket = (Socket)state;
            try
            {
                socket.ReceiveTimeout = 30000;
                MemoryStream text = new MemoryStream();
                byte[] buffer = new byte[8192];
                string request = "";
                int n;
                while (request.IndexOf("/EOT") < 0 && (n = socket.Receive(buffer)) > 0)
                {
                    text.Write(buffer, 0, n);
                    request = Encoding.UTF8.GetString(text.ToArray());
                }
                if (request.IndexOf("/EOT") < 0) { return; }
                new Bs000s().Bs000Socket(new Sockets { WorkSockets = socket }, new StringBuilder(request.Substring(0, request.IndexOf("/EOT"))));
                while (socket.Receive(buffer) > 0) { }   // 送信側が切るまで待つ
            }
            catch (Exception ex) { Bf.Errorlog(ex, "BackupCenter"); }
            // 閉じない: 応答は非同期送信で、その完了 (Sockets.SendCallback) がソケットを使う (SocketServer も閉じない)
        }
    }
}
