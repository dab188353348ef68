/*
 * Answers a customer call query by listing every active call in the shared Rx480s.Call list.
 * Rx485Socket parses the request, registers the sender in CSLogin and has Rx485Proc build the
 * reply, then sends that text on success or the error header on failure. Each active entry becomes
 * one record that includes floor and table names read from shop code and table data, ending with
 * /LF. An empty or all-cancelled list produces an empty reply.
 */
#region Using

using System;
using System.Text;
using System.Net;
using System.Diagnostics;
using GalviRen.Common;
using GalviRen.Data;
using GalviRen.Interface;

#endregion

namespace GalviRen.Server
{
    /// <summary>
    /// 顧客呼出問合せリクエスト解析クラス
    /// </summary>
    public class Rx485s
    {
        #region Private

        private string _currAddress = "";
        private string _currPort = "";

        private int _currDate = 0;
        private int _currTime = 0;

        /// <summary>
        /// Timer used only when OnlineDefine.DebugWatch is set. It measures the whole request and
        /// appends the elapsed milliseconds to the completion log.
        /// </summary>
        private Stopwatch _sw = null;

        #endregion

        #region Construction

        public Rx485s()
        {
            _currDate = Bf.SysDate();
            _currTime = Bf.SysTime();
        }

        #endregion

        #region Function

        /// <summary>
        /// Rx485_ソケットリクエスト
        /// </summary>
        /// <param name="ssocket">Sockets</param>
        /// <param name="requestData">StringBuilder(RequestData)</param>
        public void Rx485Socket(Sockets ssocket, StringBuilder requestData)
        {
            Rx485i rx485i = new Rx485i();

            try
            {
                if (OnlineDefine.DebugWatch)
                {
                    _sw = new Stopwatch();
                    _sw.Start();
                }

                StringBuilder response = new StringBuilder("");

                _currDate = Bf.SysDate();
                _currTime = Bf.SysTime();

                _currAddress = ((IPEndPoint)ssocket.WorkSockets.RemoteEndPoint).Address.ToString();
                _currPort = ((IPEndPoint)ssocket.WorkSockets.RemoteEndPoint).Port.ToString();

                OnlineDefine.Console.Display("Rx485.Proc Start   .IP=" + _currAddress + ".Port=" + _currPort);
                Bf.Putfile(Bf.EventType.Debug, "Rx485.Proc Start   .IP=" + _currAddress + ".Port=" + _currPort);

                //リクエストパケット取得
                rx485i.Rx485tToStruct(requestData);

                // Refreshes the requester in CSLogin, which puts it among the clients Rx480Send
                // considers for broadcasts.
                CSLogin.Update(rx485i.t.B.X1, _currAddress, _currPort, rx485i.t.B.ExecCompany, rx485i.t.B.ExecShop, rx485i.t.B.ExecUser, OnlineDefine.RequestPort, (int)rx485i.t.B.ExecuteMode);

                //処理実行
                Boolean ret = Rx485Proc(ssocket, rx485i, response);

                // On success the built records form the whole reply; otherwise the header carrying
                // the 9999 result is sent instead.
                if (ret)
                {
                    //レスポンスデータ送信
                    ssocket.Send(response, false);
                }
                else
                {
                    //レスポンスデータ送信
                    ssocket.Send(rx485i.Rx485hToString(), false);
                }

                string diff = "";
                // The same flag is checked again here, so _sw has been created whenever it is
                // stopped.
                if (OnlineDefine.DebugWatch)
                {
                    _sw.Stop();
                    diff = "/Elaps(mmSec) = " + _sw.ElapsedMilliseconds;
                }

                OnlineDefine.Console.Display("Rx485.Proc Complete.IP=" + _currAddress + ".Port=" + _currPort + diff);
                Bf.Putfile(Bf.EventType.Debug, "Rx485.Proc Complete.IP=" + _currAddress + ".Port=" + _currPort + diff);
            }
            catch (Exception ex)
            {
                // Exceptions here are answered with a result string of type S and code 9999
                // carrying the exception message.
                ssocket.Send(rx485i.SetResultString("Rx485", "S", 9999, ex.Message), false);
            }
        }

        /// <summary>
        /// Rx485 実処理
        /// </summary>
        /// <param name="ssocket">Sockets</param>
        /// <param name="rx485i">Rx485i</param>
        /// <param name="response">StringBuilder(応答電文)</param>
        /// <returns>true:正常終了 false:異常終了</returns>
        public Boolean Rx485Proc(Sockets ssocket, Rx485i rx485i, StringBuilder response)
        {
            // One data connection is shared by both lookups for every record and is closed when
            // the list is done.
            BData bData = new BData();

            try
            {
                LShopCode lshopCode = new LShopCode();
                ITable iTable = new ITable();

                for (int i=0; i<Rx480s.Call.Count; i++)
                {
                    Rx480s.CallStruct rdata = Rx480s.Call[i];

                    // Only Status 1 (active) calls are reported; cancelled entries are skipped.
                    if (rdata.Status != 1)
                    {
                        continue;
                    }

                    // Each record starts with four fixed fields: the transaction name, an empty
                    // value, 0 and another empty value, followed by the call data. Every field is
                    // followed by Global.SplitChar.
                    response.Append("Rx485" + Global.SplitChar);
                    response.Append("" + Global.SplitChar);
                    response.Append("0" + Global.SplitChar);
                    response.Append("" + Global.SplitChar);

                    response.Append(rdata.FloorNo.ToString() + Global.SplitChar);
                    // Looks up the floor name by FloorNo under code 160 for the requester's
                    // company and shop. The same LShopCode object is reused, so its F reflects the
                    // latest Get.
                    lshopCode.Get(bData, rx485i.t.B.ExecCompany, rx485i.t.B.ExecShop, 160, rdata.FloorNo);
                    response.Append(lshopCode.F.Name + Global.SplitChar);

                    response.Append(rdata.TableNo + Global.SplitChar);
                    // The table name is looked up by the floor and table pair.
                    iTable.Get(bData, rx485i.t.B.ExecCompany, rx485i.t.B.ExecShop, rdata.FloorNo, rdata.TableNo);
                    response.Append(iTable.F.TableName + Global.SplitChar);

                    response.Append(rdata.OrderNo.ToString() + Global.SplitChar);
                    response.Append(rdata.Status.ToString() + Global.SplitChar);
                    response.Append(rdata.CallDate.ToString() + Global.SplitChar);
                    response.Append(rdata.CallTime.ToString() + Global.SplitChar);
                    response.Append(rdata.CallCount.ToString() + Global.SplitChar);
                    // /LF ends each record, so two active calls yield two records one after the
                    // other.
                    response.Append("/LF");
                }

                bData.Close();

                return (true);
            }
            catch (Exception e)
            {
                // The header receives the S/9999 result, and the value returned by Bf.Errorlog
                // becomes this method's result. That value decides whether Rx485Socket sends the
                // partly built response or this header.
                rx485i.h.B = rx485i.SetResult("Rx485", "S", 9999, e.Message);

                return (Bf.Errorlog(e));
            }
            finally
            {
                bData.Close();
            }
        }

        #endregion
    }
}
