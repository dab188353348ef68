/*
 * Processes customer call and call-cancel requests. Rx480s parses the incoming packet, records the
 * sender in CSLogin, updates the shared static Call list by floor and table, and replies with the
 * result header. Rx480Send then takes the single changed entry and wraps it in a new Rx480 request
 * together with the count of active calls. It pushes that request on thread-pool work items to
 * each online client whose Terminal is 0, 6, 7 or 8. A cancelled entry is dropped from Call after
 * that broadcast. Rx485s reads the same list to answer call queries.
 */
#region Using

using System;
using System.Text;
using System.Net;
using System.Collections.Generic;
using System.Diagnostics;
using GalviRen.Common;
using GalviRen.Data;
using GalviRen.Interface;

#endregion

namespace GalviRen.Server
{
    /// <summary>
    /// 顧客呼出リクエスト解析クラス
    /// </summary>
    public class Rx480s
    {
        #region Private

        /// <summary>
        /// Remote address and port of the current requester, captured per request; _currAddress is
        /// also passed on to Rx480Send.Execute.
        /// </summary>
        private string _currAddress = "";
        private string _currPort = "";

        /// <summary>
        /// Date and time from Bf.SysDate and Bf.SysTime, refreshed on each request and stamped on
        /// newly created call entries as CallDate and CallTime.
        /// </summary>
        private int _currDate = 0;
        private int _currTime = 0;

        #endregion

        #region Struct

        /// <summary>
        /// One table's call record. Because it is a struct, reading it from the list yields a copy,
        /// so changes must be written back into Call to take effect.
        /// </summary>
        public struct CallStruct
        {
            public Int16 FloorNo;
            public Int16 TableNo;
            public Int32 OrderNo;
            /// <summary>
            /// Status 1 marks an active call and 2 a cancelled one, taken from the request Flg;
            /// CallCount counts repeated calls for the same floor and table.
            /// </summary>
            public Int32 Status;
            public Int32 CallDate;
            public Int32 CallTime;
            public Int32 CallCount;
            public Boolean CallSend;
        }

        #endregion

        #region Public

        /// <summary>
        /// Static list of call records shared by every Rx480s instance, Rx480Send and Rx485s.
        /// Rx480Proc updates the first entry matching FloorNo and TableNo and adds a new one only
        /// when none matches.
        /// </summary>
        public static List<CallStruct> Call = new List<CallStruct>();

        #endregion

        #region Construction

        public Rx480s()
        {
            // Initial stamp only; Rx480Socket overwrites both values before they are used.
            _currDate = Bf.SysDate();
            _currTime = Bf.SysTime();
        }

        #endregion

        #region Function

        /// <summary>
        /// Rx480_ソケットリクエスト
        /// </summary>
        /// <param name="ssocket">Sockets</param>
        /// <param name="requestData">StringBuilder(RequestData)</param>
        public void Rx480Socket(Sockets ssocket, StringBuilder requestData)
        {
            Rx480i rx480i = new Rx480i();

            try
            {
                StringBuilder response = new StringBuilder("");

                _currDate = Bf.SysDate();
                _currTime = Bf.SysTime();

                // RemoteEndPoint is cast to IPEndPoint; address and port are kept as strings for
                // logging, CSLogin.Update and the later broadcast.
                _currAddress = ((IPEndPoint)ssocket.WorkSockets.RemoteEndPoint).Address.ToString();
                _currPort = ((IPEndPoint)ssocket.WorkSockets.RemoteEndPoint).Port.ToString();

                OnlineDefine.Console.Display("Rx480.Proc Start   .IP=" + _currAddress + ".Port=" + _currPort);
                Bf.Putfile(Bf.EventType.Debug, "Rx480.Proc Start   .IP=" + _currAddress + ".Port=" + _currPort);

                //リクエストパケット取得
                rx480i.Rx480tToStruct(requestData);

                // The response header echoes the request's transaction and starts with an empty
                // result. Rx480Proc overwrites it through SetResult only on failure, so the header
                // sent afterwards carries either success or the error.
                rx480i.h.B.Transaction = rx480i.t.B.Transaction;
                rx480i.h.B.ResultType = "";
                rx480i.h.B.ResultCode = 0;
                rx480i.h.B.ResultMessage = "";

                // Registers or refreshes the requester in CSLogin with its request port and
                // execute mode; Rx480Send.Execute later broadcasts to the clients listed in
                // CSLogin.Online.
                CSLogin.Update(rx480i.t.B.X1, _currAddress, _currPort, rx480i.t.B.ExecCompany, rx480i.t.B.ExecShop, rx480i.t.B.ExecUser, OnlineDefine.RequestPort, (int)rx480i.t.B.ExecuteMode);

                //処理実行
                Boolean ret = Rx480Proc(ssocket, rx480i);

                //レスポンスデータ送信
                ssocket.Send(rx480i.Rx480hToString(), false);

                OnlineDefine.Console.Display("Rx480.Proc Complete.IP=" + _currAddress + ".Port=" + _currPort);
                Bf.Putfile(Bf.EventType.Debug, "Rx480.Proc Complete.IP=" + _currAddress + ".Port=" + _currPort);
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex);
                // Any exception, including a failed cast or parse, is logged and answered with a
                // result string of type S and code 9999 carrying the exception message.
                ssocket.Send(rx480i.SetResultString("Rx480", "S", 9999, ex.Message), false);
            }
        }

        /// <summary>
        /// Rx480 実処理
        /// </summary>
        /// <param name="ssocket">Sockets</param>
        /// <param name="rx480i">Rx480i</param>
        /// <returns>true:正常終了 false:異常終了</returns>
        public Boolean Rx480Proc(Sockets ssocket, Rx480i rx480i)
        {
            try
            {
                // Collects the one entry changed by this request. If Flg is neither 1 nor 2,
                // SendData stays default with CallDate 0 and nothing is broadcast.
                Rx480Send ns = new Rx480Send();

                Boolean chgsts = false;

                //自動選択・要請呼出
                if (rx480i.t.Flg == 1)
                {
                    // Searches for an existing call from the same floor and table. A repeat call
                    // reactivates it and bumps CallCount, e.g. 2 becomes 3, while the original
                    // CallDate, CallTime and OrderNo are kept.
                    for (int i = 0; i < Call.Count; i++)
                    {
                        if (Call[i].FloorNo == rx480i.t.FloorNo && Call[i].TableNo == rx480i.t.TableNo)
                        {
                            CallStruct wk = Call[i];

                            wk.Status = 1;
                            wk.CallCount = wk.CallCount + 1;
                            wk.CallSend = false;

                            // Remove compares structs by value and finds the element at i, since
                            // the loop stops at the first floor/table match and no earlier entry
                            // shares that pair; re-inserting at i keeps the list order.
                            Call.Remove(Call[i]);
                            Call.Insert(i, wk);

                            ns.AddSendData(wk);

                            chgsts = true;
                            break;
                        }
                    }

                    if (chgsts == false)
                    {
                        // No entry exists yet, so a new active call is stamped with the current
                        // date and time and a count of 1.
                        CallStruct rdata = new CallStruct();

                        rdata.FloorNo = rx480i.t.FloorNo;
                        rdata.TableNo = rx480i.t.TableNo;
                        rdata.OrderNo = rx480i.t.OrderNo;
                        rdata.Status = 1;
                        rdata.CallDate = _currDate;
                        rdata.CallTime = _currTime;
                        rdata.CallCount = 1;
                        rdata.CallSend = false;

                        Call.Add(rdata);

                        ns.AddSendData(rdata);
                    }
                }

                //呼出キャンセル
                if (rx480i.t.Flg == 2)
                {
                    // A cancel marks the matching entry Status 2 without changing CallCount;
                    // Rx480Send.Execute removes it from Call after broadcasting.
                    for (int i = 0; i < Call.Count; i++)
                    {
                        if (Call[i].FloorNo == rx480i.t.FloorNo && Call[i].TableNo == rx480i.t.TableNo)
                        {
                            CallStruct wk = Call[i];

                            wk.Status = 2;
                            wk.CallSend = false;

                            Call.Remove(Call[i]);
                            Call.Insert(i, wk);

                            ns.AddSendData(wk);

                            chgsts = true;
                            break;
                        }
                    }

                    if (chgsts == false)
                    {
                        // A cancel for a table with no entry still adds a Status 2 entry so it can
                        // be broadcast; Execute then removes it again by floor, table and order
                        // number.
                        CallStruct rdata = new CallStruct();

                        rdata.FloorNo = rx480i.t.FloorNo;
                        rdata.TableNo = rx480i.t.TableNo;
                        rdata.OrderNo = rx480i.t.OrderNo;
                        rdata.Status = 2;
                        rdata.CallDate = _currDate;
                        rdata.CallTime = _currTime;
                        rdata.CallCount = 1;
                        rdata.CallSend = false;

                        Call.Add(rdata);

                        ns.AddSendData(rdata);
                    }
                }

                //顧客呼出リクエスト送信
                if (ns.SendData.CallDate != 0)
                {
                    // A zero CallDate means neither branch called AddSendData. The broadcast is
                    // set up before the reply is sent, while the per-client sends run on the
                    // thread pool.
                    ns.Execute(1, _currAddress);
                }

                return (true);
            }
            catch (Exception e)
            {
                // The failure is written into the response header, so Rx480Socket still sends a
                // normally shaped reply that carries code 9999.
                Bf.Errorlog(e, "Rx480s.Rx480Proc");
                rx480i.h.B = rx480i.SetResult("Rx480", "S", 9999, e.Message);

                return (false);
            }
        }

        #endregion
    }
    /// <summary>
    /// 顧客呼出リクエスト送信クラス
    /// </summary>
    public class Rx480Send
    {
        #region Public

        /// <summary>
        /// Holds only the last entry given to AddSendData; each call overwrites it.
        /// </summary>
        public Rx480s.CallStruct SendData;


        #endregion

        #region Construction

        public Rx480Send()
        {
        }

        #endregion

        #region Function

        /// <summary>
        /// 送信データ設定
        /// </summary>
        /// <param name="callData">呼出データ</param>
        public void AddSendData(Rx480s.CallStruct callData)
        {
            try
            {
                SendData = callData;
            }
            catch (Exception e)
            {
                throw (e);
            }
        }

        /// <summary>
        /// ソケットスレッド
        /// </summary>
        public void Execute(Object obj)
        {
            try
            {
                // Thread-pool style entry point that does nothing when no client is online and
                // otherwise broadcasts the current SendData.
                if (CSLogin.Online.Count == 0)
                {
                    return;
                }

                Execute(1, "");
            }
            catch (Exception e)
            {
                Bf.Errorlog(e);
            }
        }

        /// <summary>
        /// ソケットスレッド
        /// </summary>
        /// <param name="mode">モード</param>
        /// <param name="ipAddress">ipAddress</param>
        public void Execute(int mode, string ipAddress)
        {
            try
            {
                Rx480i rx480i = new Rx480i();

                // Builds a fresh Rx480 request for clients with fixed company 1, shop 1 and user
                // 0. Flg comes from SendData.Status, so receivers see 1 for a call and 2 for a
                // cancel.
                rx480i.t.B.Transaction = "Rx480";

                rx480i.t.B.ExecCompany = 1;
                rx480i.t.B.ExecShop = 1;
                rx480i.t.B.ExecUser = 0;
                rx480i.t.B.ExecPassword = "";
                rx480i.t.B.ExecuteMode = (int)Bf.ExecMode.Normal;

                rx480i.t.FloorNo = SendData.FloorNo;
                rx480i.t.TableNo = SendData.TableNo;
                rx480i.t.OrderNo = SendData.OrderNo;
                rx480i.t.Flg = SendData.Status;
                rx480i.t.CallDate = SendData.CallDate;
                rx480i.t.CallTime = SendData.CallTime;
                rx480i.t.CallCount = SendData.CallCount;
                rx480i.t.AllCount = 0;

                // AllCount is the number of active (Status 1) entries at send time; e.g. three
                // entries with statuses 1, 2 and 1 give 2.
                for (int i = 0; i < Rx480s.Call.Count; i++)
                {
                    if (Rx480s.Call[i].Status == 1)
                    {
                        rx480i.t.AllCount += 1;
                    }
                }

                // Each matching online client gets its own SocketClient on a thread-pool item, so
                // the sends run in parallel and this method returns without waiting; their
                // outcomes arrive through ExecuteResult.
                for (int i = 0; i < CSLogin.Online.Count; i++)
                {
                    //端末なら
                    if (CSLogin.Online[i].Terminal == 0 || (CSLogin.Online[i].Terminal == 6)
                        || (CSLogin.Online[i].Terminal == 7) || (CSLogin.Online[i].Terminal == 8))
                    {
                        // The request string is serialized from the same rx480i for each client.
                        SocketClient client = new SocketClient(CSLogin.Online[i].IpAddress, CSLogin.Online[i].RequestPort, rx480i.Rx480tToString());
                        client.OnlineAction += ExecuteResult;

                        System.Threading.ThreadPool.QueueUserWorkItem(client.OnlineSendOnly);
                    }
                }

                // Removal runs after the sends are queued, so a cancelled entry is still in Call
                // while the request is built. Matching also uses OrderNo, which for an existing
                // entry is the stored value copied into SendData.
                if (SendData.Status == 2)
                {
                    //呼出リストから削除
                    for (int i = 0; i < Rx480s.Call.Count; i++)
                    {
                        if (Rx480s.Call[i].FloorNo == SendData.FloorNo && Rx480s.Call[i].TableNo == SendData.TableNo && Rx480s.Call[i].OrderNo == SendData.OrderNo)
                        {
                            Rx480s.Call.Remove(Rx480s.Call[i]);
                            break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Bf.Errorlog(e);
            }
        }

        /// <summary>
        /// ソケットスレッド完了イベント
        /// </summary>
        /// <param name="sender">イベントを発生させたオブジェクト</param>
        /// <param name="e">データ</param>
        private void ExecuteResult(Object sender, OnlineActionEventArgs e)
        {
            try
            {
                switch (e.Action)
                {
                    // A failed send removes that client's address and port from CSLogin.
                    case OnlineActionEventArgs.Type.SendError:
                        // Console output and file logging each depend on their own display switch.
                        if (OnlineDefine.Display.SToC == 1)
                        {
                            OnlineDefine.Console.Display("CallRequest Send Error .Termid=" + e.SendIpAddress + ".Port=" + e.SendPort);
                        }
                        if (OnlineDefine.Display.SToCLog == 1)
                        {
                            Bf.Putfile(Bf.EventType.Error, "CallRequest Send Error .Termid=" + e.SendIpAddress + ".Port=" + e.SendPort);
                        }

                        CSLogin.Remove(e.SendIpAddress, e.SendPort);
                        e.Cancel = true;
                        break;

                    // SendNomal is the success case, and only logging happens here.
                    case OnlineActionEventArgs.Type.SendNomal:
                        if (OnlineDefine.Display.SToC == 1)
                        {
                            OnlineDefine.Console.Display("CallRequest Send Normal.Termid=" + e.SendIpAddress + ".Port=" + e.SendPort);
                        }
                        if (OnlineDefine.Display.SToCLog == 1)
                        {
                            Bf.Putfile(Bf.EventType.Debug, "CallRequest Send Normal.Termid=" + e.SendIpAddress + ".Port=" + e.SendPort);
                        }

                        e.Cancel = true;
                        break;
                }
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex);
            }
        }

        #endregion
    }
}
