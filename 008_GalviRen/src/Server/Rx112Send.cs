/*
 * Broadcasts an array of order heads as an Rx112 message to each logged-in HHT, POS or VirtualPOS
 * terminal, with ANZ terminals left out. The one-argument Execute is the thread-pool entry point:
 * it returns early when no terminal is online and otherwise calls the two-argument overload. Each
 * matching terminal gets its own SocketClient whose send is queued on the thread pool, and
 * ExecuteResult handles the reply or failure for each one.
 */
using System;
using System.Collections.Generic;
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
    /// RT112 REALTIME Online Server Send Class
    /// </summary>
    public class Rx112Send
    {
        /// <summary>
        /// Must be set before Execute. It is read only inside the loop, so a null array goes
        /// unnoticed when no matching terminal is online, but with one or more it ends the run in
        /// the catch block.
        /// </summary>
        public GalviRen.Data.IOrderHead.StructIOrderHead[] Head;

        /// <summary>
        /// POS手動送信
        /// </summary>
        public void Execute(Object obj)
        {
            try
            {
                if (CSLogin.Online.Count == 0) { return; }

                Execute(1, 0);
            }
            catch (Exception ex)
            {
                GalviRen.Common.Bf.Errorlog(ex, "Rx112Send.Execute");
            }
        }

        public void Execute(int mode, int user)
        {
            try
            {
                // One request object serves every terminal: its header is reassigned with the same
                // values on each pass and serialised afresh for each SocketClient.
                Rx112i rx112i = new Rx112i();
                //--- Send Request Data ---
                for (int i = 0; i < CSLogin.Online.Count; i++)
                {
                    // With, say, one POS and one ANZ terminal online, only the POS gets the
                    // message.
                    if (!(CSLogin.Online[i].Terminal == (int)ExecModeKbn.Hht ||
                        CSLogin.Online[i].Terminal == (int)ExecModeKbn.POS ||
                        CSLogin.Online[i].Terminal == (int)ExecModeKbn.VirtualPos))
                    {
                        //HHT、POS、VirtualPOS以外のとき、送信しない
                        continue;
                    }                    
                    rx112i.h.B.Transaction = "Rx112";
                    rx112i.h.HeadCount = Head.Length;
                    rx112i.h.Head = Head;

                    //送信
                    SocketClient sclient = new SocketClient(CSLogin.Online[i].IpAddress, CSLogin.Online[i].RequestPort, rx112i.Rx112hToString());
                    sclient.OnlineAction += new SocketClient.OnlineActionEventHandler(ExecuteResult);
                    // The send runs on a pool thread, so Execute returns without waiting for any
                    // reply.
                    ThreadPool.QueueUserWorkItem(new WaitCallback(sclient.OnlineSendOnly));
                }
            }
            catch (Exception ex)
            {
                GalviRen.Common.Bf.Errorlog(ex, "Rx112Send.Execute(2)");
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
                            OnlineDefine.Console.Display("Rx112.Send Error   .Termid=" + e.SendIpAddress + ".Port=" + e.SendPort);
                        }
                        if (OnlineDefine.Display.SToCLog == 1)
                        {
                            GalviRen.Common.Bf.Putfile(GalviRen.Common.Bf.EventType.MsgERR, "Rx112.Send Error   .Termid=" + e.SendIpAddress + ".Port=" + e.SendPort);
                        }

                        // A failed terminal is removed from CSLogin, and Cancel is set on the
                        // event arguments.
                        CSLogin.Remove(e.SendIpAddress, e.SendPort);
                        e.Cancel = true;
                        break;

                    // Only Recv100 is handled as success here; any other action, including
                    // Recv101, is ignored by this switch.
                    case OnlineActionEventArgs.Type.Recv100:        //POS受信
                        if (OnlineDefine.Display.SToC == 1)
                        {
                            OnlineDefine.Console.Display("Rx112.Send Normal  .Termid=" + e.SendIpAddress + ".Port=" + e.SendPort);
                        }

                        if (OnlineDefine.Display.SToCLog == 1)
                        {
                            GalviRen.Common.Bf.Putfile(GalviRen.Common.Bf.EventType.MsgNORMAL, "Rx112.Send Normal  .Termid=" + e.SendIpAddress + ".Port=" + e.SendPort);
                        }
                        e.Cancel = true;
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
