/*
 * Serves one print request for billing: it reads a set of orders and sends back a header record
 * and then that order's detail lines. Rx140Socket parses the request into rx140i, opens a
 * transaction on its BData and passes it to Rx140Proc. It commits or rolls back depending on the
 * result and then sends the reply. Rx140Proc reads the company and each requested order head with
 * its detail rows. When more than one order is given, it merges them into one combined head with
 * renumbered detail lines. GetTable and GetSeatX turn the merged table and seat map into the
 * head's TableNo text.
 */
using System;
using System.Text;
using System.Net;
using GalviRen.Interface;
using GalviRen.Common;
using GalviRen.Data;

namespace GalviRen.Server
{
    /// <summary>
    /// Rx140 請求印刷
    /// </summary>
    public class Rx140s
    {
        #region 構造体定義
        private string _currAddress = "";
        private string _currPort = "";
        private int _currDate = 0;
        private int _currTime = 0;
        /// <summary>
        /// Created and started only when OnlineDefine.DebugWatch is on; it is stopped later under
        /// the same flag, so it stays null otherwise.
        /// </summary>
        private System.Diagnostics.Stopwatch _sw = null;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public Rx140s()
        {
            this._currDate = Bf.SysDate();
            this._currTime = Bf.SysTime();
        }
        #endregion

        #region 請求印刷
        /// <summary>
        /// 請求印刷
        /// </summary>
        /// <param name="ssocket"></param>
        /// <param name="requestData"></param>
        public void Rx140Socket(Sockets ssocket, StringBuilder requestData)
        {
            BData bData = new BData();
            LSecurityLog security = new LSecurityLog();
            Rx140i rx140i = new Rx140i();

            try
            {
                if (OnlineDefine.DebugWatch)
                {
                    this._sw = new System.Diagnostics.Stopwatch();
                    this._sw.Start();
                }

                StringBuilder response = new StringBuilder("");

                this._currDate = Bf.SysDate();
                this._currTime = Bf.SysTime();

                // The cast assumes the socket's remote end is an IPEndPoint; an
                // InvalidCastException here goes to the catch below and is answered with a 9999
                // result string.
                this._currAddress = ((IPEndPoint)ssocket.WorkSockets.RemoteEndPoint).Address.ToString();
                this._currPort = ((IPEndPoint)ssocket.WorkSockets.RemoteEndPoint).Port.ToString();

                OnlineDefine.Console.Display("Rx140.Proc Start   " + ".IP=" + this._currAddress + ".Port=" + this._currPort);
                Bf.Putfile(Bf.EventType.Sign, "Rx140.Proc Start   " + ".IP=" + this._currAddress + ".Port=" + this._currPort);

                // The reply header echoes the request's Transaction and starts with an empty
                // result, so a successful reply carries no result code or message.
                rx140i.Rx140tToStruct(requestData); // BDataへのデータ設定
                rx140i.h.B.Transaction = rx140i.t.B.Transaction;
                rx140i.h.B.ResultType = "";
                rx140i.h.B.ResultCode = 0;
                rx140i.h.B.ResultMessage = "";

                CSLogin.Update(rx140i.t.B.X1, this._currAddress, this._currPort, rx140i.t.B.ExecCompany, rx140i.t.B.ExecShop, rx140i.t.B.ExecUser, OnlineDefine.RequestPort, (int)rx140i.t.B.ExecuteMode);

                // トランザクション･オープン
                bData.Open();
                // This transaction is passed to Rx140Proc as its update argument; the company and
                // order-head lookups go through it.
                bData.BeginTransaction();

                bool bRet = false;
                bRet = Rx140Proc(ssocket, bData, rx140i, response);

                // Rx140Proc returns false after it has written an error into rx140i.h.B, so its
                // result alone decides commit or rollback, and the connection is closed in both
                // cases.
                if (bRet)
                {
                    // コミット
                    bData.Commit();
                    bData.Close();
                }
                else
                {
                    // ロールバック
                    bData.Rollback();
                    bData.Close();
                }

                // On success the reply is the head and detail records built into response; on
                // failure only the header is sent, carrying the result set by Rx140Proc.
                if (bRet)
                {
                    // 結果電文検査用
                    ssocket.Send(response, false);
                }
                else
                {
                    // 結果電文検査用
                    ssocket.Send(rx140i.Rx140hToString(), false);
                }

                string Elaps = "";
                // Elaps stays empty unless DebugWatch is on, so the completion log line then has
                // no timing part.
                if (OnlineDefine.DebugWatch)
                {
                    this._sw.Stop();
                    Elaps = "/Elaps(mmSec) = " + this._sw.ElapsedMilliseconds;
                }

                OnlineDefine.Console.Display("Rx140.Proc Complete" + ".IP=" + this._currAddress + ".Port=" + this._currPort + Elaps);
                Bf.Putfile(Bf.EventType.Sign, "Rx140.Proc Complete" + ".IP=" + this._currAddress + ".Port=" + this._currPort + Elaps);
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex);
                // Any exception raised in this method is logged, and the client gets a 9999 result
                // with the exception message instead of a normal reply.
                ssocket.Send(rx140i.SetResultString("Rx140", "S", 9999, ex.Message), false);
            }
        }
        #endregion

        #region Rx140Proc
        /// <summary>
        /// Rx140Proc
        /// </summary>
        /// <param name="ssocket"></param>
        /// <param name="update"></param>
        /// <param name="rx140i"></param>
        /// <param name="response"></param>
        /// <returns></returns>
        public bool Rx140Proc(Sockets ssocket, BData update, Rx140i rx140i, StringBuilder response)
        {
            // Returns true after appending one Kubun 1 head record and one Kubun 2 record per
            // detail row to response. Any failure leaves rx140i.h.B set and returns false, so the
            // caller rolls back and sends only the header.
            bool bRet = true;
            string sql = "";
            // A separate BData from the update transaction is used for the detail queries; it is
            // closed after each order's rows are read.
            BData bData = new BData();
            IOrderHead orderHead = new IOrderHead();
            IOrderHead orderHead1 = new IOrderHead();
            ITable table = new ITable();
            LCompany company = new LCompany();

            try
            {
                // The company's TDate is needed below as the GDate of the head that is returned.
                if (!company.Get(update, rx140i.t.Company))
                {
                    rx140i.h.B = rx140i.SetResult("Rx140", "S", 40, "(Rx140Proc:0) ( 会社:" + rx140i.t.Company.ToString() + " )");
                    return bRet = false;   //データベース障害 Errorlog
                }

                // Grows by one element per row read, collecting the detail lines of every
                // requested order in request order.
                IOrderDetail[] detail = new IOrderDetail[0];
                TableHandle th = new TableHandle();
                // 注文伝票編集
                orderHead1.F.Company = rx140i.t.Company;
                orderHead1.F.Shop = rx140i.t.Shop;
                orderHead1.F.OrderNo = 0;
                orderHead1.F.OStatus = 1;
                orderHead1.F.GDate = company.F.TDate;

                // テーブル領域展開
                TableHandle.TableMap[] tableMap = new TableHandle.TableMap[0];
                // tableMap holds the current order's table map, and tableMap1 holds the map merged
                // over all orders so far.
                TableHandle.TableMap[] tableMap1 = new TableHandle.TableMap[0];

                // With Count 0 the loop is skipped: no details are read and the reply holds only
                // the preset head.
                for (int i = 0; i < rx140i.t.Count; i++)
                {
                    // 注文伝票存在チェック
                    if (!orderHead.Get(update, rx140i.t.Company, rx140i.t.Shop, rx140i.t.OrderNo[i]))
                    {
                        rx140i.h.B = rx140i.SetResult("Rx140", "S", 10, "(Rx140Proc:3) ( 注文番号:" + rx140i.t.OrderNo[i].ToString(Global.EditOrderNo) + " )");
                        return bRet = false;    //データベース障害 Errorlog
                    }

                    if (rx140i.t.Count == 1)
                    {
                        // For a single order, orderHead1 now refers to the fetched head, so that
                        // head is returned as stored.
                        orderHead1 = orderHead;
                    }
                    else
                    {
                        // 注文伝票編集
                        orderHead1.F.Recid = 0;
                        orderHead1.F.Company = orderHead.F.Company;
                        orderHead1.F.Shop = orderHead.F.Shop;
                        orderHead1.F.OrderNo = 0;
                        orderHead1.F.OStatus = 1;
                        orderHead1.F.GDate = company.F.TDate;
                        // Each of these fields keeps the first non-zero value seen across the
                        // orders; for example, ComingNo values 0, 5 and 7 give 5.
                        if (orderHead1.F.ComingNo == 0) orderHead1.F.ComingNo = orderHead.F.ComingNo;
                        if (orderHead1.F.ComingDate == 0) orderHead1.F.ComingDate = orderHead.F.ComingDate;
                        if (orderHead1.F.ComingTime == 0) orderHead1.F.ComingTime = orderHead.F.ComingTime;
                        if (orderHead1.F.ComingUser == 0) orderHead1.F.ComingUser = orderHead.F.ComingUser;
                        // Guest counts are summed over all orders and cast back to short.
                        orderHead1.F.ComingAdultM = (short)(orderHead1.F.ComingAdultM + orderHead.F.ComingAdultM);
                        orderHead1.F.ComingAdultW = (short)(orderHead1.F.ComingAdultW + orderHead.F.ComingAdultW);
                        orderHead1.F.ComingChildM = (short)(orderHead1.F.ComingChildM + orderHead.F.ComingChildM);
                        orderHead1.F.ComingChildW = (short)(orderHead1.F.ComingChildW + orderHead.F.ComingChildW);
                        if (orderHead1.F.ReserveNo == 0) orderHead1.F.ReserveNo = orderHead.F.ReserveNo;
                        if (orderHead1.F.ReserveDate == 0) orderHead1.F.ReserveDate = orderHead.F.ReserveDate;
                        if (orderHead1.F.ReserveTime == 0) orderHead1.F.ReserveTime = orderHead.F.ReserveTime;
                        if (orderHead1.F.CustNo == 0) orderHead1.F.CustNo = orderHead.F.CustNo;
                        if (orderHead1.F.CustName == null || orderHead1.F.CustName == "") orderHead1.F.CustName = orderHead.F.CustName;
                        if (orderHead1.F.Weather == 0) orderHead1.F.Weather = orderHead.F.Weather;
                        if (orderHead1.F.Temp == 0) orderHead1.F.Temp = orderHead.F.Temp;
                        if (orderHead1.F.Age == 0) orderHead1.F.Age = orderHead.F.Age;
                        if (orderHead1.F.Client == 0) orderHead1.F.Client = orderHead.F.Client;

                        // TimeKbn, TaxKbn and Floor take the value of the last order read, while
                        // the amount fields below are summed.
                        orderHead1.F.TimeKbn = orderHead.F.TimeKbn;

                        orderHead1.F.Total += orderHead.F.Total;
                        orderHead1.F.TaxKbn = orderHead.F.TaxKbn;
                        orderHead1.F.SKin += orderHead.F.SKin;
                        orderHead1.F.STax += orderHead.F.STax;
                        orderHead1.F.UKin += orderHead.F.UKin;
                        orderHead1.F.UTax += orderHead.F.UTax;
                        orderHead1.F.HKin += orderHead.F.HKin;

                        orderHead1.F.Floor = orderHead.F.Floor;

                        // The map returned for this order's TableNo is merged into tableMap1 entry
                        // by entry.
                        tableMap = th.SetTable(orderHead.F.TableNo);

                        // テーブル配列セット
                        for (int j = 0; j < tableMap.Length; j++)
                        {
                            bool bl = false;

                            // When the table is already in the merged map, this order's seats are
                            // appended to it. If the table record's SeatCount then equals the
                            // number of merged seats, the seat list is emptied so GetTable prints
                            // the table without seats. For example, table 3 with SeatCount 4 and
                            // seats {1,2} plus {3,4} ends with no seats and prints as "№3".
                            for (int k = 0; k < tableMap1.Length; k++)
                            {
                                if (tableMap1[k].Table == tableMap[j].Table)
                                {
                                    for (int l = 0; l < tableMap[j].Seat.Length; l++)
                                    {
                                        System.Array.Resize(ref tableMap1[k].Seat, tableMap1[k].Seat.Length + 1);

                                        tableMap1[k].Seat[tableMap1[k].Seat.Length - 1] = tableMap[j].Seat[l];
                                    }

                                    if (table.Get(orderHead.F.Company, orderHead.F.Shop, orderHead.F.Floor, tableMap1[k].Table))
                                    {
                                        if (table.F.SeatCount == tableMap1[k].Seat.Length)
                                        {
                                            tableMap1[k].Seat = new short[0];
                                        }
                                    }

                                    bl = true;
                                }
                            }

                            // A table not yet in the merged map is appended as a new entry, seats
                            // included.
                            if (!bl)
                            {
                                System.Array.Resize(ref tableMap1, tableMap1.Length + 1);

                                tableMap1[tableMap1.Length - 1] = tableMap[j];
                            }
                        }
                    }

                    // Only this order's rows with OrderNo3 up to 100 and Recid 0 are read, sorted
                    // by OrderNo2 and then OrderNo3 so the renumbering below sees them in line
                    // order.
                    sql = "Select * From IOrderDetail";
                    sql += " Where IOrderDetail.Company=" + rx140i.t.Company.ToString() + "";
                    sql += "   And IOrderDetail.Shop=" + rx140i.t.Shop.ToString() + "";
                    sql += "   And IOrderDetail.OrderNo=" + rx140i.t.OrderNo[i].ToString() + "";
                    sql += "   And IOrderDetail.OrderNo3<=100";
                    sql += "   And IOrderDetail.Recid=0";
                    sql += " Order By IOrderDetail.OrderNo2, IOrderDetail.OrderNo3";

                    bData.ExecuteReader(sql);
                    while (bData.Read())
                    {
                        System.Array.Resize(ref detail, detail.Length + 1);
                        detail[detail.Length - 1] = new IOrderDetail();
                        detail[detail.Length - 1].F = detail[detail.Length - 1].DataToStruct(bData);
                    }
                    bData.Close();
                }

                // 合算精算
                if (rx140i.t.Count > 1)
                {
                    // 明細番号振り直し
                    short orderNo2 = 0;
                    short prevNo2 = 0;
                    long prevNo = 0;
                    // Consecutive rows with the same OrderNo and OrderNo2 share one new number,
                    // and numbering runs across orders. For example, order 10 with OrderNo2 1,1,2
                    // followed by order 11 with OrderNo2 1 becomes 1,1,2,3. OrderNo is set to 0 to
                    // match the merged head.
                    for (int i = 0; i < detail.Length; i++)
                    {
                        if (prevNo2 != detail[i].F.OrderNo2 || prevNo != detail[i].F.OrderNo)
                        {
                            orderNo2++;
                            prevNo2 = detail[i].F.OrderNo2;
                            prevNo = Convert.ToInt64(detail[i].F.OrderNo);
                        }

                        detail[i].F.OrderNo = 0;
                        detail[i].F.OrderNo2 = orderNo2;
                    }

                    // The merged map becomes a text such as "№3, №5(1,2)", and the fixed memo text
                    // marks the head as a combined settlement.
                    orderHead1.F.TableNo = GetTable(tableMap1);
                    orderHead1.F.Memo = "合算精算";
                }

                rx140i.h.Kubun = 1;
                // rx140i.h is reused for every record: Kubun and Data are overwritten before each
                // Rx140hToString call, and "/LF" separates the records.
                rx140i.h.Data = orderHead1.FieldsToString(orderHead1.F).ToString();

                response.Append(rx140i.Rx140hToString() + "/LF");

                for (int i = 0; i < detail.Length; i++)
                {
                    rx140i.h.Kubun = 2;
                    rx140i.h.Data = detail[i].FieldsToString().ToString();

                    response.Append(rx140i.Rx140hToString() + "/LF");
                }

                return bRet;
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex);

                // The exception message goes into the header with code 9999, and the false return
                // makes the caller roll back.
                rx140i.h.B = rx140i.SetResult("Rx140", "S", 9999, ex.Message);

                return false;
            }
        }
        
        /// <summary>
        /// Joins the tables with ", ", each prefixed with "№" and followed by its seat list when
        /// seats remain; an empty array gives "".
        /// </summary>
        public string GetTable(TableHandle.TableMap[] table)
        {
            try
            {
                string tableno = "";

                for (int i = 0; i < table.Length; i++)
                {
                    if (tableno != "")
                    {
                        tableno += ", ";
                    }

                    tableno += "№" + table[i].Table.ToString();

                    // 座席番号設定
                    if (table[i].Seat.Length > 0)
                    {
                        tableno += GetSeatX(table[i]);
                    }
                }

                return tableno;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Joins the seat numbers with "," and wraps them in parentheses, so seats 1 and 2 give
        /// "(1,2)" and an empty list gives "".
        /// </summary>
        public string GetSeatX(TableHandle.TableMap table)
        {
            try
            {
                string seat = "";

                for (int i = 0; i < table.Seat.Length; i++)
                {
                    if (seat != "")
                    {
                        seat += ",";
                    }

                    seat += table.Seat[i];
                }

                if (seat != "")
                {
                    seat = "(" + seat + ")";
                }

                return seat;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
    }
}
