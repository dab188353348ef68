/*
 * Handles an Rx120 request that records receipt or detail printing on an order head, then answers
 * the client over the same socket. Rx120Socket parses the request, records the sender in CSLogin
 * and wraps Rx120Proc in one BData transaction. It commits or rolls back according to Rx120Proc's
 * result, then sends the response built in rx120i.h. Rx120Proc looks up the company and order,
 * stamps the print fields chosen by the request mode and saves the head. When the company's TDate
 * equals the order's GDate, it also queues an Rx110Send broadcast of the updated head.
 */
using System;
using System.Text;
using System.Net.Sockets;
using System.Net;
using System.Threading;
using GalviRen.Common;
using GalviRen.Interface;
using GalviRen.Data;
using System.Diagnostics;
using System.Windows.Forms;

namespace GalviRen.Server
{
    /// <summary>
    /// 領収書印刷データをサーバーに登録する
    /// </summary>
    public class Rx120s
    {
        //--- defines -------------------
        public static object thisLock = new object();

        private string _currAddress = "";
        private string _currPort = "";
        /// <summary>
        /// Captured in the constructor and again at every request, so all stamps written by one
        /// Rx120Proc call share the same date and time.
        /// </summary>
        private int _currDate = 0;
        private int _currTime = 0;
        /// <summary>
        /// Created only when OnlineDefine.DebugWatch is on; otherwise the elapsed time is left out
        /// of the completion log.
        /// </summary>
        Stopwatch _sw = null;
        //-------------------------------

        public Rx120s()
        {
            _currDate = GalviRen.Common.Bf.SysDate();
            _currTime = GalviRen.Common.Bf.SysTime();
        }

        /// <summary>
        /// Rx120受信
        /// </summary>
        /// <param name="ssocket"></param>
        /// <param name="requestData"></param>
        public void Rx120Socket(Sockets ssocket, StringBuilder requestData)
        {
            BData update = new BData();
            LSecurityLog security = new LSecurityLog();
            Rx120i rx120i = new Rx120i();
            try
            {
                if (OnlineDefine.DebugWatch)
                {
                    _sw = new System.Diagnostics.Stopwatch();
                    _sw.Start();
                }

                StringBuilder sb = new StringBuilder("");

                _currDate = GalviRen.Common.Bf.SysDate();
                _currTime = GalviRen.Common.Bf.SysTime();
                _currAddress = ((IPEndPoint)ssocket.WorkSockets.RemoteEndPoint).Address.ToString();
                _currPort = ((IPEndPoint)ssocket.WorkSockets.RemoteEndPoint).Port.ToString();
                OnlineDefine.Console.Display("Rx120.Proc Start   .IP=" + _currAddress + ".Port=" + _currPort);
                GalviRen.Common.Bf.Putfile(GalviRen.Common.Bf.EventType.MsgNORMAL, "Rx120.Proc Start   .IP=" + _currAddress + ".Port=" + _currPort);
                rx120i.Rx120tToStruct(requestData);
                // The response echoes the request's transaction name and starts with an empty
                // result type and message and code 0; Rx120Proc replaces h.B only when it fails.
                rx120i.h.B.Transaction = rx120i.t.B.Transaction;
                rx120i.h.B.ResultType = "";
                rx120i.h.B.ResultCode = 0;
                rx120i.h.B.ResultMessage = "";

                // Records the sender in CSLogin with its address, port, company, shop, user and
                // execute mode, together with this server's request port.
                CSLogin.Update(rx120i.t.B.X1, _currAddress, _currPort,
                                rx120i.t.B.ExecCompany, rx120i.t.B.ExecShop,
                                rx120i.t.B.ExecUser, OnlineDefine.RequestPort, (int)rx120i.t.B.ExecuteMode);
                update.Open();
                update.BeginTransaction();

                // A false result means Rx120Proc has already written an error into rx120i.h.B, so
                // the whole transaction, including any head update, is rolled back.
                if (Rx120Proc(ssocket, update, rx120i) == true)
                {
                    update.Commit();
                    update.Close();
                }
                else
                {
                    update.Rollback();
                    update.Close();
                }

                ssocket.Send(rx120i.Rx120hToString(), false);

                string strElapse = "";
                if (OnlineDefine.DebugWatch)
                {
                    _sw.Stop();
                    strElapse = "/Elaps(mmSec) = " + _sw.ElapsedMilliseconds;
                }

                OnlineDefine.Console.Display("Rx120.Proc Complete.IP=" + _currAddress + ".Port=" + _currPort + ".OrderNo=" + rx120i.t.Head.OrderNo + strElapse);
                GalviRen.Common.Bf.Putfile(GalviRen.Common.Bf.EventType.MsgNORMAL, "Rx120.Proc Complete.IP=" + _currAddress + ".Port=" + _currPort + ".OrderNo=" + rx120i.t.Head.OrderNo + strElapse);
            }
			catch (Exception ex)
			{
				GalviRen.Common.Bf.Errorlog(ex);
                // Any exception here, including a parse failure, is answered with result code 9999
                // and the exception message instead of the normal response.
                ssocket.Send(rx120i.SetResultString("Rx120", "S", (short)9999, ex.Message), false);
			}
        }

        /// <summary>
        /// Rx120 Proc 
        /// </summary>
        /// <param name="ssocket"></param>
        /// <param name="update"></param>
        /// <param name="rx120i"></param>
        /// <returns></returns>
        public bool Rx120Proc(Sockets ssocket, BData update, Rx120i rx120i)
        {
            bool ret = true;
            IOrderHead head;
            LCompany company = new LCompany();
            try
            {
                // DataKbn 0 uses the default IOrderHead, while any other value passes iOrderStockH
                // to the IOrderHead constructor.
                if (rx120i.t.DataKbn == 0)
                {
                    head = new IOrderHead();
                }
                else
                {
                    head = new IOrderHead("iOrderStockH");
                }

                GalviRen.Server.Rx110Send rx110Send = new GalviRen.Server.Rx110Send();
                rx110Send.Head = new IOrderHead.StructIOrderHead();
                // An empty detail array, rather than null, keeps Rx110Send.Execute from failing on
                // Detail.Length.
                rx110Send.Detail = new IOrderDetail.StructIOrderDetail[0];

                # region 会社の取得 
                // Each failure sets result type S with its own code and returns false so the
                // caller rolls back: 40 for an unknown company, 10 for a missing order and 12 for
                // a failed update.
                if (company.Get(update, rx120i.t.Head.Company) == false)
                {
                    rx120i.h.B = rx120i.SetResult("Rx120", "S", (short)40, "(Rx120Proc:0) ( 会社:" + rx120i.t.Head.Company + " )");
                    return ret = false;
                }
                # endregion

                # region 該当注文番号のレコードがあるかどうか
                if (head.Get(update, rx120i.t.Head.Company, rx120i.t.Head.Shop, rx120i.t.Head.OrderNo) == false)
                {
                    rx120i.h.B = rx120i.SetResult("Rx120", "S", (short)10, "(Rx120Proc:1) ( 注文番号:" + head.DispOrderNo(rx120i.t.Head.OrderNo) + " )");
                    return ret = false;
                }
                # endregion

                // Mode 1 stamps the receipt fields, mode 2 the detail fields and mode 3 both; any
                // other mode changes nothing, but the head is still written back below.
                switch (rx120i.t.Mode)
                {
                    case 1:
                        head.F.ReceiptDate = _currDate;
                        head.F.ReceiptTime = _currTime;
                        head.F.ReceiptCode = rx120i.t.Head.ReceiptCode;
                        head.F.ReceiptUser = rx120i.t.Head.ReceiptUser;
                        head.F.ReceiptKin = rx120i.t.Head.ReceiptKin;
                        head.F.ReceiptCount = rx120i.t.Head.ReceiptCount;
                        break;
                    case 2:
                        head.F.DetailDate = _currDate;
                        head.F.DetailTime = _currTime;
                        head.F.DetailUser = rx120i.t.Head.DetailUser;
                        head.F.DetailCount = rx120i.t.Head.DetailCount;
                        break;
                    case 3:
                        head.F.ReceiptDate = _currDate;
                        head.F.ReceiptTime = _currTime;
                        head.F.ReceiptCode = rx120i.t.Head.ReceiptCode;
                        head.F.ReceiptUser = rx120i.t.Head.ReceiptUser;
                        head.F.ReceiptKin = rx120i.t.Head.ReceiptKin;
                        head.F.ReceiptCount = rx120i.t.Head.ReceiptCount;
                        head.F.DetailDate = _currDate;
                        head.F.DetailTime = _currTime;
                        head.F.DetailUser = rx120i.t.Head.DetailUser;
                        head.F.DetailCount = rx120i.t.Head.DetailCount;
                        break;
                }


                # region 該当注⽂番号のヘッダーが更新されたら
                if (head.Update(update, head.F) == false)
                {
                    rx120i.h.B = rx120i.SetResult("Rx120", "S", (short)12, "(Rx120Proc:2) ( 注文番号:" + head.DispOrderNo() + " )");
                    return ret = false;
                }
                #region 先読みを行う【LastRead Area】
                // Only when the company's TDate equals the order's GDate is the updated head
                // broadcast; otherwise the change is saved without notifying any terminal.
                if (company.F.TDate == head.F.GDate)
                {
                    rx110Send.Head = head.F;
                    rx110Send.TableUpdate = 1;
                    rx110Send.ReserveUpdate = 1;
                    // An empty query array makes Rx110Send send a query count of 0, and
                    // TableUpdate and ReserveUpdate of 1 are passed along in the header.
                    rx110Send.Query = new string[0];
                    rx110Send.Trans = "ReceiptPrint";
                    //クライアントデーモンへ注文データを送信する
                    ThreadPool.QueueUserWorkItem(new WaitCallback(rx110Send.Execute));
                }
                #endregion
                # endregion


                return ret;
            }
            catch (Exception ex)
            {
                GalviRen.Common.Bf.Errorlog(ex);
                // An exception becomes result code 9999 with its message, and the false return
                // makes Rx120Socket roll back.
                rx120i.h.B = rx120i.SetResult("Rx120", "S", (short)9999, ex.Message);
                return false;
            }
        }
    }
}
