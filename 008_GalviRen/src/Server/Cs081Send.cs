/*
 * Pushes a Cs081 message built from cs081i to every session in CSLogin.Online except those whose
 * Terminal is 0, 6, 7, 8 or 9. Callers fill cs081i.h first, as Cs080Proc does, and then call
 * Execute. Each send is queued on the thread pool, and ExecuteResult later receives each outcome,
 * passing failed targets to CSLogin.Remove.
 */
namespace GalviRen.Server
{
    using System;
    using System.Threading;
    using GalviRen.Common;
    using GalviRen.Data;
    using GalviRen.Interface;

    public class Cs081Send
    {
        /// <summary>
        /// One instance is shared by all targets of an Execute call; its text is serialized once
        /// per target when that target's client is created.
        /// </summary>
        public Cs081i cs081i = new Cs081i();

        public Cs081Send()
        {
        }

        /// <summary>
        /// Matches the WaitCallback signature; it returns at once when no session is online,
        /// otherwise runs the mode 1 broadcast, and logs any exception instead of throwing it.
        /// </summary>
        public void Execute(object obj)
        {
            try
            {
                if (CSLogin.Online.Count == 0)
                {
                    return;
                }

                Execute(1, "");
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex);
            }
        }

        /// <summary>
        /// 業務系端末に対し、Cs081.Senが送信を行う
        /// </summary>
        /// <param name="mode">0:商品データ更新, 1:業態関連データ</param>
        /// <param name="ipAddress"></param>
        /// <returns></returns>
        public void Execute(int mode, string ipAddress)
        {
            try
            {
                // The loop only queues work and does not wait for it, so Execute returns before
                // the sends finish; an exception stops the loop and later entries get no message.
                for (int i = 0; i < CSLogin.Online.Count; i++)
                {
                    if (CSLogin.Online[i].Terminal == 0 ||
                         CSLogin.Online[i].Terminal == 6 ||
                        CSLogin.Online[i].Terminal == 7 ||
                        CSLogin.Online[i].Terminal == 8 ||
                         CSLogin.Online[i].Terminal == 9)
                    {
                        continue;
                    }

                    // The transaction name is set on every pass, before the message is serialized
                    // for this entry's IpAddress and RequestPort.
                    cs081i.h.B.Transaction = "Cs081";
                    SocketClient socketClient = new SocketClient(CSLogin.Online[i].IpAddress, CSLogin.Online[i].RequestPort, cs081i.Cs081hToString());
                    // The handler is attached before the work item is queued, so it is already in
                    // place when the send starts.
                    socketClient.OnlineAction += new SocketClient.OnlineActionEventHandler(this.ExecuteResult);
                    ThreadPool.QueueUserWorkItem(new WaitCallback(socketClient.OnlineSendOnly));

                    // Console output and file output are switched separately by SToC and SToCLog.
                    if (OnlineDefine.Display.SToC == 1)
                    {
                        OnlineDefine.Console.Display("Cs081.Send Complete.IP=" + CSLogin.Online[i].IpAddress + ".Port=" + OnlineDefine.RequestPort);
                    }

                    if (OnlineDefine.Display.SToCLog == 1)
                    {
                        Bf.Putfile(Bf.EventType.DEBUG, "Cs081.Send Complete.IP=" + CSLogin.Online[i].IpAddress + ".Port=" + OnlineDefine.RequestPort);
                    }
                }
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex);
            }
        }

        /// <summary>
        /// クライアントへ送信した時の応答
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExecuteResult(object sender, OnlineActionEventArgs e)
        {
            try
            {
                // Only SendError and SendOK are handled; any other action is ignored.
                switch (e.Action)
                {
                    case OnlineActionEventArgs.Type.SendError:

                        if (OnlineDefine.Display.SToC == 1)
                        {
                            OnlineDefine.Console.Display("Cs081.Send Error   .Termid=" + e.SendIpAddress + ".Port=" + e.SendPort);
                        }

                        if (OnlineDefine.Display.SToCLog == 1)
                        {
                            Bf.Putfile(Bf.EventType.ERROR, "Cs081.Send Error   .Termid=" + e.SendIpAddress + ".Port=" + e.SendPort);
                        }

                        // The failed target is passed to CSLogin.Remove by its address and port.
                        CSLogin.Remove(e.SendIpAddress, e.SendPort);
                        e.Cancel = true;
                        break;

                    case OnlineActionEventArgs.Type.SendOK:
                        if (OnlineDefine.Display.SToC == 1)
                        {
                            OnlineDefine.Console.Display("Cs081.Send OK      .Termid=" + e.SendIpAddress + ".Port=" + e.SendPort);
                        }

                        if (OnlineDefine.Display.SToCLog == 1)
                        {
                            Bf.Putfile(Bf.EventType.ERROR, "Cs081.Send OK      .Termid=" + e.SendIpAddress + ".Port=" + e.SendPort);
                        }

                        e.Cancel = true;
                        break;

                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged here and not rethrown.
                Bf.Errorlog(ex);
            }
        }
    }
}
