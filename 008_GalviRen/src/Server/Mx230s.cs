/*
 * Handles an Mx230 floor-table request received on a server socket and forwards the change to
 * other terminals. Mx230Socket parses the request, records the sender in the online login table,
 * and opens a database transaction around Mx230Proc. It commits or rolls back according to
 * Mx230Proc's result, then replies with the header string. Mx230Proc sets or clears the
 * Preparation flag of each listed table and, if every update succeeds, hands the request to
 * Mx230Send on the thread pool. Mx230Send forwards the header to guest tabletop terminals (type 8)
 * in the online table, skipping any at the sender's address.
 */
using System;
using System.Diagnostics;             // 処理時間調査用
using System.Text;
using GalviRen.Common;
using GalviRen.Data;
using GalviRen.Interface;

namespace GalviRen.Server
{
    /// <summary>Mx230sクラス</summary>
    public class Mx230s
    {
        #region 変数定義
        /// <summary>
        /// The remote address and port of the request being handled are used in log lines, and the
        /// address is passed to Mx230Send so the sender is skipped.
        /// </summary>
        private string      _currAddress = "";
        private string      _currPort = "";
        /// <summary>
        /// Date and time stamped onto every table row updated by Mx230Proc.
        /// </summary>
        private Int32       _currDate = (int)0;
        private Int32       _currTime = (int)0;
        /// <summary>
        /// Created only when OnlineDefine.DebugWatch is on; the stop near the end is guarded by the
        /// same flag.
        /// </summary>
        private Stopwatch   _sw = null;           // 処理時間調査用
        #endregion

        /// <summary>コンストラクタ</summary>
        public Mx230s()
        {
            _currDate = Bf.SysDate();
            _currTime = Bf.SysTime();
        }

        /// <summary>処理</summary>
        /// <param name="ssocket"></param>
        /// <param name="requestData"></param>
        public void Mx230Socket(Sockets ssocket, StringBuilder requestData)
        {
            BData dat = new BData();        // DBクラス
            LSecurityLog sec = new LSecurityLog();

            // Declared outside the try so the catch block can still build the error reply from it.
            Mx230i mx230i = new Mx230i();
            try {
                // 処理時間を見る場合
                if (OnlineDefine.DebugWatch)
                {
                    _sw = new Stopwatch();
                    _sw.Start();
                }

                // 変数の初期化
                _currDate = Bf.SysDate();
                // Refreshed per request so the update stamps reflect this request, not when the
                // object was constructed.
                _currTime = Bf.SysTime();

                // 相手先IPアドレスの取得
                _currAddress = ((System.Net.IPEndPoint)(ssocket.WorkSockets.RemoteEndPoint)).Address.ToString();
                // Both values come from the accepted socket's remote endpoint, which is cast to an
                // IP endpoint.
                _currPort = ((System.Net.IPEndPoint)(ssocket.WorkSockets.RemoteEndPoint)).Port.ToString();

                // 画面に"処理開始"表示と、ログファイル出力
                OnlineDefine.Console.Display("Mx230.Proc Start   .IP=" + _currAddress + ".Port=" + _currPort);
                Bf.Putfile(Bf.EventType.Event, "Mx230.Proc Start   .IP=" + _currAddress + ".Port=" + _currPort);

                // 受信文字列のデータ構造への展開(mx230)
                mx230i.Mx230tToStruct(requestData);

                // [Mx230h]初期化--------------------
                mx230i.h.B.Transaction = mx230i.t.B.Transaction;                              // 取引名(コードで指定の場合は[CS_00]～)

                // Cleared so a successful reply carries an empty type, code 0 and no message;
                // Mx230Proc replaces h.B only on failure.
                mx230i.h.B.ResultType = "";                                                 // 処理結果区分
                mx230i.h.B.ResultCode = 0;                                                  // 処理結果コード区分
                mx230i.h.B.ResultMessage = "";

                // オンラインテーブルに登録
                CSLogin.Update(mx230i.t.B.X1, _currAddress, _currPort, mx230i.t.B.ExecCompany, mx230i.t.B.ExecShop, mx230i.t.B.ExecUser, OnlineDefine.RequestPort, (int)mx230i.t.B.ExecuteMode);


                // 開いて
                dat.Open();

                // トランザクション開始
                dat.BeginTransaction();

                // メイン処理
                bool result = Mx230Proc(ssocket, dat, mx230i);

                // コミットしてクローズ
                if (result == true)
                {
                    // Commit only when Mx230Proc reports that every table update succeeded.
                    dat.Commit();
                    dat.Close();
                }
                else
                {
                    // On failure, all updates made so far are undone, so a request failing on its
                    // third table leaves the first two unchanged.
                    dat.Rollback();
                    dat.Close();
                }

                // [Mx230h]-----------------------------
                ssocket.Send(mx230i.Mx230hToString(), false);      // 本体処理終了後・・

                // 画面に"処理終了"表示と、ログファイル出力
                string spwatch = "";
                if (OnlineDefine.DebugWatch)
                {
                    // Elapsed milliseconds are appended to the completion log only in debug-watch
                    // mode.
                    _sw.Stop();
                    spwatch = "/Elaps(mmSec) = " + _sw.ElapsedMilliseconds;
                }
                OnlineDefine.Console.Display("Mx230.Proc Complete.IP=" + _currAddress + ".Port=" + _currPort + spwatch);
                Bf.Putfile(Bf.EventType.Event, "Mx230.Proc Complete.IP=" + _currAddress + ".Port=" + _currPort + spwatch);
            }
            catch (Exception e) {
                Bf.Errorlog(e);
                // Any exception replaces the normal reply with a result string of type S, code
                // 9999 and the exception text.
                ssocket.Send(mx230i.SetResultString("Mx230", "S", 9999, e.Message), false);
            }
        }

        /// <summary>Mx230iの処理
        /// フロアステータス変更</summary>
        /// <param name="ssocket"></param>
        /// <param name="update"></param>
        /// <param name="mx230i"></param>
        /// <returns></returns>
        public bool Mx230Proc(Sockets ssocket, BData update, Mx230i mx230i)
        {
            bool result = true;
            // One ITable instance is reused for every table in the request, and Get reloads its F
            // record on each pass.
            ITable ttb = new ITable();

            try {
                // Walks the first TableCount entries of TableNo; a table that Get cannot find is
                // skipped silently and does not fail the request.
                for (int index = 0; index < mx230i.t.TableCount; index++) {
                    // 対象テーブルデータを取得する
                    if (ttb.Get(mx230i.t.Company, mx230i.t.Shop, mx230i.t.FloorNo, (short)mx230i.t.TableNo[index])) {
                        // 1:手配
                        if (mx230i.t.Mode == 1) {
                            // Mode 1 sets the flag to 1 and mode 2 sets it to 0; any other mode
                            // leaves it as stored but still rewrites the update stamps.
                            ttb.F.Preparation = 1;
                        }
                        // 2:撤去
                        if (mx230i.t.Mode == 2) {
                            ttb.F.Preparation = 0;
                        }

                        // テーブルマスタの更新
                        ttb.F.UpdateDate = _currDate;
                        ttb.F.UpdateTime = _currTime;
                        ttb.F.UpdateUser = mx230i.t.B.ExecUser;

                        // The first failed update records a type S, code 612 result naming the
                        // floor and table, and returns false so the caller rolls back; later
                        // tables are not processed.
                        if (ttb.Update(update, ttb.F) == false) {
                            mx230i.h.B = mx230i.SetResult("Mx230", "S", 612, "(Mx230Proc:1) ( フロア:" + mx230i.t.FloorNo + ".テーブル№" + mx230i.t.TableNo[index] + " )");
                            return result = false;
                        }
                    }
                }

                // 更新情報をメインソケットに送信
                mx230i.h.Mode = mx230i.t.Mode;
                // The header echoes the request's mode, company, shop, floor and table list so
                // receivers know which tables changed.
                mx230i.h.Company = mx230i.t.Company;
                mx230i.h.Shop = mx230i.t.Shop;
                mx230i.h.FloorNo = mx230i.t.FloorNo;
                mx230i.h.TableCount = mx230i.t.TableCount;
                mx230i.h.TableNo = mx230i.t.TableNo;

                Mx230Send Mx230Send = new Mx230Send();
                Mx230Send.Mx230i = mx230i;
                Mx230Send.IPAddress = this._currAddress;
                // The broadcast is queued here, before the caller commits or replies, and runs
                // independently of both.
                System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(Mx230Send.Execute));

                return result;
            }
            catch (Exception e) {
                Bf.Errorlog(e);
                mx230i.h.B = mx230i.SetResult("Mx230", "S", 9999, e.Message);
                return false;
            }
        }
    }

    /// <summary>Mx230クラス</summary>
    public class Mx230Send
    {
        /// <summary>
        /// Filled by Mx230Proc with the processed request, and IPAddress holds the requester's
        /// address for exclusion.
        /// </summary>
        public Mx230i Mx230i = new Mx230i();
        public string IPAddress = "";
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
                Execute(Mx230i);
            }
            catch (Exception e) {
                Bf.Errorlog(e, "Mx230Send.Execute");
            }
        }

        /// <summary>指定されたインターフェースで送信</summary>
        /// <param name="mx230i"></param>
        public void Execute(Mx230i mx230i)
        {
            try {
                // オンラインテーブルの数だけ繰り返す
                for (int i = 0; i < CSLogin.Online.Count; i++)
                {
                    // ゲスト卓上端末(store)のみ
                    if (CSLogin.Online[i].Terminal == 8)
                    {
                        // オーダーして来たIPアドレスには送らない(画面のIPアドレスと比較)
                        if (CSLogin.Online[i].IpAddress == this.IPAddress)
                        {
                            continue;
                        }

                        //[Mx230h]---------------------
                        mx230i.h.B.Transaction = "Mx230";                                           // 取引名

                        OnlineDefine.Console.Display("Mx230.Send Start   .IP=" + CSLogin.Online[i].IpAddress +
                            ".Port=" + CSLogin.Online[i].RequestPort);
                        Bf.Putfile(Bf.EventType.Event, "Mx230.Send Start   .IP=" + CSLogin.Online[i].IpAddress +
                            ".Port=" + CSLogin.Online[i].RequestPort);

                        //------オンラインメッセージ送信------
                        SocketClient so = new SocketClient(CSLogin.Online[i].IpAddress, CSLogin.Online[i].RequestPort, mx230i.Mx230hToString());
                        // 完了確認無し
                        so.OnlineAction += new SocketClient.OnlineActionEventHandler(ExecuteResult);
                        // Each send runs on its own thread-pool item; ExecuteResult later logs the
                        // outcome and drops terminals that closed abnormally.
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
                        OnlineDefine.Console.Display("Mx230.Send Error   .Termid=" + e.SendIpAddress + ".Port=" + e.SendPort);
                        Bf.Putfile(Bf.EventType.Error, "Mx230.Send Error   .Termid=" + e.SendIpAddress + ".Port=" + e.SendPort);
                        // Removing the terminal keyed by address and port means later broadcasts
                        // no longer try it.
                        CSLogin.Remove(e.SendIpAddress, e.SendPort);
                        e.Cancel = true;
                        break;
                    case OnlineActionEventArgs.Type.CompleteArrverNormalClosed:
                        OnlineDefine.Console.Display("Mx230.Send Normal  .Termid=" + e.SendIpAddress + ".Port=" + e.SendPort);
                        Bf.Putfile(Bf.EventType.Event, "Mx230.Send Normal  .Termid=" + e.SendIpAddress + ".Port=" + e.SendPort);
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
