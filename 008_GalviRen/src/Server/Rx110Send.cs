/*
 * Broadcasts one order's head, details and optional queries as an Rx110 message to every logged-in
 * terminal of the ANZ, HHT, POS or VirtualPOS kind. A caller fills the public fields first, then
 * runs Execute directly or as a thread-pool callback through the one-argument overload, which
 * returns at once when CSLogin.Online is empty. The message string is built once, and each
 * terminal gets its own SocketClient whose send runs on the thread pool, so Execute returns before
 * any delivery. ExecuteResult is the callback for each client: it logs the outcome and drops a
 * terminal from CSLogin when its send fails.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net.Sockets;
using GalviRen.Common;
using GalviRen.Interface;
using GalviRen.Data;
using JRO;
using System.Threading;
using System.Windows.Forms;

namespace GalviRen.Server
{
    /// <summary>
    /// RT110 REALTIME Online Server Send Class
    /// </summary>
    public class Rx110Send
    {
        /// <summary>
        /// Copied unchanged into the message header, together with Head, Detail, TableUpdate and
        /// ReserveUpdate, each time Execute runs.
        /// </summary>
        public string Trans;
        public GalviRen.Data.IOrderHead.StructIOrderHead Head;
        /// <summary>
        /// Must not be null when Execute runs: its Length is read unconditionally, and a null array
        /// ends the call in the catch block before any terminal is contacted.
        /// </summary>
        public GalviRen.Data.IOrderDetail.StructIOrderDetail[] Detail;
        /// <summary>
        /// Optional: when null, the query count and list are not set on the header, while an empty
        /// array sends a query count of 0.
        /// </summary>
        public string[] Query;

        public bool Delete = false;
        public int QueueDate = 0;
        public int QueueTime = 0;
        public int QueueCount = 0;
        public int QueueArraival = 0;

        public int TableUpdate = 0;
        public int ReserveUpdate = 0;
        private Object thisLock = new Object();

        private static int DeliveryDate = 0;
        private static int DeliveryTime = 0;

        /// <summary>
        /// POS手動送信
        /// </summary>
        public void Execute(Object obj)
        {
            try
            {
                // With no terminal logged in there is nobody to send to, so the message is not
                // even built.
                if (CSLogin.Online.Count == 0) { return; }

                Execute(1, 0);
            }
            catch (Exception ex)
            {
                GalviRen.Common.Bf.Errorlog(ex, "Rx110Send.Execute");
            }
        }

        public void Execute(int mode, int user)
        {
            try
            {
                Rx110i rx110i = new Rx110i();
                StringBuilder str;

                //--- Send Request Data ---
                rx110i.h.B.Transaction = "Rx110";
                //Query送信時
                if (Query != null)
                {
                    rx110i.h.QueryCount = Query.Length;
                    rx110i.h.Query = Query;
                }
                rx110i.h.DetailCount = Detail.Length;
                rx110i.h.Head = Head;
                rx110i.h.Detail = Detail;
                rx110i.h.TableUpdate = TableUpdate;
                rx110i.h.ReserveUpdate = ReserveUpdate;
                rx110i.h.Trans = Trans;

                // Serialised once here, and the same string goes to every terminal in the loop
                // below, so field changes made after this point reach none of them.
                str = rx110i.Rx110hToString();    //送信文字列結合

                DeliveryDate = GalviRen.Common.Bf.SysDate();
                DeliveryTime = GalviRen.Common.Bf.SysTime();
                //--- Send Request Data ---
                for (int i = 0; i < CSLogin.Online.Count; i++)
                {
                    // Only these four terminal kinds receive Rx110, and any other kind in CSLogin
                    // is skipped without a log line.
                    if (!(CSLogin.Online[i].Terminal == (int)ExecModeKbn.Anz ||
                        CSLogin.Online[i].Terminal == (int)ExecModeKbn.Hht ||
                        CSLogin.Online[i].Terminal == (int)ExecModeKbn.POS ||
                        CSLogin.Online[i].Terminal == (int)ExecModeKbn.VirtualPos))
                    {
                        //ANZ、HHT、POS、VirtualPOS以外のとき、送信しない
                        continue;
                    }

                    OnlineDefine.Console.Display("Rx110.Send Start   .IP=" + CSLogin.Online[i].IpAddress + ".Port=" + CSLogin.Online[i].RequestPort + ".OrderNo=" + rx110i.h.Head.OrderNo + ".Count=" + rx110i.h.DetailCount + " " + rx110i.h.Trans);
                    GalviRen.Common.Bf.Putfile(GalviRen.Common.Bf.EventType.MsgNORMAL, "Rx110.Send Start   .IP=" + CSLogin.Online[i].IpAddress + ".Port=" + CSLogin.Online[i].RequestPort + ".OrderNo=" + rx110i.h.Head.OrderNo + ".Count=" + rx110i.h.DetailCount + " " + rx110i.h.Trans);

                    //送信
                    SocketClient sclient = new SocketClient(CSLogin.Online[i].IpAddress, CSLogin.Online[i].RequestPort, str);
                    // The callback is subscribed before the send is queued, so it is already
                    // attached when the worker thread raises a result.
                    sclient.OnlineAction +=new SocketClient.OnlineActionEventHandler(ExecuteResult);
                    ThreadPool.QueueUserWorkItem(new WaitCallback(sclient.OnlineSendOnly));

                    // This is logged right after the send is queued, so it marks dispatch only;
                    // the real outcome is reported later through ExecuteResult.
                    OnlineDefine.Console.Display("Rx110.Send Complete.IP=" + CSLogin.Online[i].IpAddress + ".Port=" + CSLogin.Online[i].RequestPort + ".OrderNo=" + rx110i.h.Head.OrderNo + ".Count=" + rx110i.h.DetailCount + " " + rx110i.h.Trans);
                    GalviRen.Common.Bf.Putfile(GalviRen.Common.Bf.EventType.MsgNORMAL, "Rx110.Send Complete.IP=" + CSLogin.Online[i].IpAddress + ".Port=" + CSLogin.Online[i].RequestPort + ".OrderNo=" + rx110i.h.Head.OrderNo + ".Count=" + rx110i.h.DetailCount + " " + rx110i.h.Trans);
                }
            }
            catch (Exception ex)
            {
                GalviRen.Common.Bf.Errorlog(ex, "Rx110Send.Execute(2)");
            }
        }

        /// <summary>
        /// POS手動送信 Call back
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExecuteResult(object sender, OnlineActionEventArgs e)
        {
            try
            {
                switch (e.Action)
                {
                    case OnlineActionEventArgs.Type.SendErr:        //POS送信エラー
                        if (OnlineDefine.Display.SToC == 1)
                        {
                            OnlineDefine.Console.Display("Rx110.Send Error   .Termid=" + e.SendIpAddress + ".Port=" + e.SendPort);
                        }
                        if (OnlineDefine.Display.SToCLog == 1)
                        {
                            GalviRen.Common.Bf.Putfile(GalviRen.Common.Bf.EventType.MsgERR, "Rx110.Send Error   .Termid=" + e.SendIpAddress + ".Port=" + e.SendPort);
                        }

                        // A failed send removes the terminal from CSLogin, so later broadcasts
                        // skip it until it appears there again; Cancel is also set on the event
                        // arguments.
                        CSLogin.Remove(e.SendIpAddress, e.SendPort);
                        e.Cancel = true;
                        break;

                    // Both reply kinds count as a successful delivery and only produce log output;
                    // unlike the error case, Cancel is left as it is.
                    case OnlineActionEventArgs.Type.Recv100:        //POS受信
                    case OnlineActionEventArgs.Type.Recv101:
                        if (OnlineDefine.Display.SToC == 1)
                        {
                            OnlineDefine.Console.Display("Rx110.Send OK      .Termid=" + e.SendIpAddress + ".Port=" + e.SendPort);
                        }

                        if (OnlineDefine.Display.SToCLog == 1)
                        {
                            GalviRen.Common.Bf.Putfile(GalviRen.Common.Bf.EventType.MsgERR, "Rx110.Send OK      .Termid=" + e.SendIpAddress + ".Port=" + e.SendPort);
                        }

                        break;
                }
            }
            catch (Exception ex)
            {
                GalviRen.Common.Bf.Errorlog(ex);
            }
        }
    }
}
