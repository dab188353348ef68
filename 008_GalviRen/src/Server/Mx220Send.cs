/*
 * Broadcasts an Mx220 header message to every terminal in the online login table whose terminal
 * type is 0, without waiting for replies. Execute(object) has the WaitCallback shape so it can be
 * queued on the thread pool. It does nothing when the online table is empty; otherwise it sends
 * the public Mx220iSend. Each send is queued on its own thread-pool item, and ExecuteResult is
 * called back per connection. An abnormal close logs an error and drops that terminal from the
 * online table, while a normal close is only logged. Errors at every level are logged and not
 * rethrown.
 */
using System;
using GalviRen.Common;
using GalviRen.Interface;

namespace GalviRen.Server
{
    /// <summary>Mx220クラス</summary>
    public class Mx220Send
    {
        /// <summary>
        /// The caller fills this before queuing Execute(object); only its header part is serialized
        /// and sent.
        /// </summary>
        public Mx220i Mx220iSend = new Mx220i();

        /// <summary>処理</summary>
        /// <param name="obj"></param>
        public void Execute(object obj)
        {
            try {
                // オンラインテーブルに登録が1件も無い場合は処理しない
                if (CSLogin.Online.Count == 0)
                {
                    return;
                }
                // 指定されたインターフェースで送信
                Execute(Mx220iSend);
            }
            catch (Exception e) {
                Bf.Errorlog(e, "Mx220Send.Execute");
            }
        }

        /// <summary>指定されたインターフェースで送信</summary>
        /// <param name="mx220i"></param>
        public void Execute(Mx220i mx220i)
        {
            // The loop reads CSLogin.Online.Count on each pass, so the bound tracks the table as
            // it is at each step.
            try {
                // オンラインテーブルの数だけ繰り返す
                for (int i = (int)0; i < CSLogin.Online.Count; i++)
                {
                    // 端末区分0の端末のみ
                    if (CSLogin.Online[i].Terminal == 0)
                    {
                        //[Mx220h]---------------------
                        mx220i.h.B.Transaction = "Mx220";                                           // 取引名

                        OnlineDefine.Console.Display("Mx220.Send Start   .IP=" + CSLogin.Online[i].IpAddress +
                            ".Port=" + CSLogin.Online[i].RequestPort + ".OrderNo=" + mx220i.h.OrderNo);
                        Bf.Putfile(Bf.EventType.Event, "Mx220.Send Start   .IP=" + CSLogin.Online[i].IpAddress +
                            ".Port=" + CSLogin.Online[i].RequestPort + ".OrderNo=" + mx220i.h.OrderNo);

                        //------オンラインメッセージ送信------
                        SocketClient so = new SocketClient(CSLogin.Online[i].IpAddress, CSLogin.Online[i].RequestPort, mx220i.Mx220hToString());
                        // 完了確認無し
                        so.OnlineAction += new SocketClient.OnlineActionEventHandler(ExecuteResult);
                        // Queued rather than sent inline, so the loop never waits on a slow
                        // terminal; outcomes arrive later through ExecuteResult.
                        System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(so.OnlineSendOnly));
                    }
                }
            }
            catch (Exception e) {
                Bf.Errorlog(e);
            }
        }

        #region 送信終了通知
        /// <summary>送信終了通知</summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExecuteResult(object sender, OnlineActionEventArgs e)
        {
            try {
                switch (e.Action) {
                    case OnlineActionEventArgs.Type.CompleteArrverAbnormalClosed:
                        OnlineDefine.Console.Display("Mx220.Send Error   .Termid=" + e.SendIpAddress + ".Port=" + e.SendPort);
                        Bf.Putfile(Bf.EventType.Error, "Mx220.Send Error   .Termid=" + e.SendIpAddress + ".Port=" + e.SendPort);
                        // Removing the terminal keyed by address and port means later broadcasts
                        // no longer try it.
                        CSLogin.Remove(e.SendIpAddress, e.SendPort);
                        e.Cancel = true;
                        break;
                    case OnlineActionEventArgs.Type.CompleteArrverNormalClosed:
                        OnlineDefine.Console.Display("Mx220.Send Normal  .Termid=" + e.SendIpAddress + ".Port=" + e.SendPort);
                        Bf.Putfile(Bf.EventType.Event, "Mx220.Send Normal  .Termid=" + e.SendIpAddress + ".Port=" + e.SendPort);
                        // Both handled outcomes set e.Cancel; any other action type is ignored
                        // here and leaves it untouched.
                        e.Cancel = true;
                        break;
                }
            }
            catch (Exception o) {
                Bf.Errorlog(o);
            }
        }
        #endregion
    }
}
