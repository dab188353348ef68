/*
 * Handles one order-entry request received over a socket. Rx100Socket parses the request into an
 * Rx100i, opens a BData transaction and hands it to Rx100Proc. Rx100Proc validates the shop,
 * creates or reloads the order head, writes or cancels lines, expands set items into child rows,
 * adjusts goods stock and updates reservation and table state. For Mode 2, Rx100Check prices and
 * renumbers lines first. Rx100Proc commits at several checkpoints, so the final commit or rollback
 * in Rx100Socket settles only later work. A static lock serializes every Rx100Socket call across
 * all instances.
 */
using System;
using System.Text;
using GalviRen.Common;
using GalviRen.Data;
using GalviRen.Interface;
using System.Threading;

namespace GalviRen.Server
{
    /// <summary>
    /// The instance fields hold per-request context (client address, timestamp, stopwatch). Each
    /// Rx100Socket call overwrites them inside the static lock, so two calls never interleave on
    /// them, even when they share one instance.
    /// </summary>
    public class Rx100s
    {
        /// <summary>
        /// Remote IP and port of the socket being served. They are captured inside the lock and
        /// used for CSLogin.Update and the start and completion log lines.
        /// </summary>
        private string _currAddress = "";
        private string _currPort = "";

        /// <summary>
        /// Timestamp of the current request as numbers. Every row created or updated by one request
        /// gets these same values. Wherever the time is formatted it is zero-padded to six digits,
        /// so 93045 becomes "093045".
        /// </summary>
        private int _currDate = 0;
        private int _currTime = 0;

        /// <summary>
        /// Process-wide flag, set to 9 at the start of Rx100Socket and back to 1 in its finally
        /// block.
        /// </summary>
        public static int OrderEntry = 0;
        /// <summary>
        /// Static, so that every Rx100s instance contends for the same monitor. All database work
        /// of Rx100Socket runs under it, one request at a time.
        /// </summary>
        public static Object thisLock = new Object();

        /// <summary>
        /// Created and started only when OnlineDefine.DebugWatch is set. The elapsed milliseconds
        /// are then appended to the completion log line.
        /// </summary>
        private System.Diagnostics.Stopwatch _sw = null;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public Rx100s()
        {
            // Seeds the timestamp. Rx100Socket refreshes it for every request, so these values are
            // used only when Rx100Proc is called directly rather than through Rx100Socket.
            _currDate = Bf.SysDate();
            _currTime = Bf.SysTime();
        }

        /// <summary>
        /// 注文登録処理
        /// </summary>
        /// <param name="ssocket"></param>
        /// <param name="data"></param>
        public void Rx100Socket(Sockets ssocket, StringBuilder requestData)
        {
            // Entry point for one request. It sets the busy flag and then serializes on thisLock.
            // Inside the lock it parses requestData, records the client login and runs Rx100Proc
            // inside a BData transaction. It commits or rolls back according to the result, and
            // only then sends the reply. rx110Send is dispatched after the reply and only on
            // success.
            OrderEntry = 9;
            lock (thisLock)
            {
                // update is the transactional connection shared with Rx100Proc and everything it
                // calls. rx110Send is filled by Rx100Proc and dispatched at the end.
                BData update = new BData();
                Rx100i rx100i = new Rx100i();
                Rx110Send rx110Send = new Rx110Send();

                try
                {
                    if (OnlineDefine.DebugWatch)
                    {
                        _sw = new System.Diagnostics.Stopwatch();
                        _sw.Start();
                    }
                    // Refreshed per request, so rows written by Rx100Proc carry this call's time
                    // and not the time the instance was built.
                    _currDate = Bf.SysDate();
                    _currTime = Bf.SysTime();
                    // The remote endpoint is cast to IPEndPoint, and its address and port are kept
                    // as strings.
                    _currAddress = ((System.Net.IPEndPoint)(ssocket.WorkSockets.RemoteEndPoint)).Address.ToString();
                    _currPort = ((System.Net.IPEndPoint)(ssocket.WorkSockets.RemoteEndPoint)).Port.ToString();

                    OnlineDefine.Console.Display("Rx100.Proc Start" + "   " + ".IP=" + _currAddress + ".Port=" + _currPort);
                    Bf.Putfile(Bf.EventType.NORMAL, "Rx100.Proc Start" + "   " + ".IP=" + _currAddress + ".Port=" + _currPort);

                    bool result = false;
                    bool image = false;

                    // Parses the raw request into rx100i.t. Everything after this reads the
                    // request from rx100i.t and writes the reply into rx100i.h.
                    rx100i.Rx100tToStruct(requestData);

                    // The reply echoes the request's transaction id and starts with an empty
                    // result. Rx100Proc overwrites h.B through SetResult when it fails.
                    rx100i.h.B.Transaction = rx100i.t.B.Transaction;
                    rx100i.h.B.ResultType = "";
                    rx100i.h.B.ResultCode = 0;
                    rx100i.h.B.ResultMessage = "";

                    //★ CSログイン記録を更新（CS再起動対応）２０１２／１２／２８追加
                    CSLogin.Update(rx100i.t.B.X1, _currAddress, _currPort, rx100i.t.B.ExecCompany, rx100i.t.B.ExecShop, rx100i.t.B.ExecUser, OnlineDefine.RequestPort, rx100i.t.B.ExecuteMode);

                    // The transaction is opened here because Rx100Proc does not open or close the
                    // connection itself. At each checkpoint it only commits and begins a new
                    // transaction.
                    update.Open();
                    update.BeginTransaction();

                    // image comes back true when any stock-affecting line carried a non-empty
                    // FillerX1. It decides below which dispatch path rx110Send takes.
                    result = Rx100Proc(ssocket, update, rx100i, rx110Send, ref image);

                    // When the request's Update value is 3, a security log entry is written
                    // whatever the outcome. On success it records value 0 and a fixed text. On
                    // failure it records value 8 and the serialized result block, so the error
                    // returned to the client is logged with the amounts from the request head.
                    if (rx100i.t.Update == 3)
                    {
                        LSecurityLog sLog = new LSecurityLog();
                        if (result)
                        {
                            sLog.Write(update, rx100i.t.B.ExecCompany, rx100i.t.B.ExecShop, 25, rx100i.t.B.ExecUser, rx100i.t.Head.RegisterNo, (int)rx100i.t.Head.AcceptKin, (int)rx100i.t.Head.ReceiptKin, (int)rx100i.t.Head.Oturi, 0, "売上", rx100i.t.B.Transaction);
                        }
                        else
                        {
                            sLog.Write(update, rx100i.t.B.ExecCompany, rx100i.t.B.ExecShop, 25, rx100i.t.B.ExecUser, rx100i.t.Head.RegisterNo, (int)rx100i.t.Head.AcceptKin, (int)rx100i.t.Head.ReceiptKin, (int)rx100i.t.Head.Oturi, 8, rx100i.BasehToString(rx100i.h.B).ToString(), rx100i.t.B.Transaction);
                        }
                    }

                    // Rx100Proc commits at its checkpoints, so this rollback discards only changes
                    // made after its last checkpoint. For example, an order number already taken
                    // by UpdateInvoice stays consumed.
                    if (result == true)
                    {
                        update.Commit();
                        update.Close();
                    }
                    else
                    {
                        update.Rollback();
                        update.Close();
                    }

                    // The reply is sent whether Rx100Proc succeeded or not. On failure h.B holds
                    // the error set by SetResult.
                    ssocket.Send(rx100i.Rx100hToString(), false);

                    // rx110Send goes out only after a successful commit. When a line carried an
                    // image it is handed to CommonEx.AddRx110Send; otherwise its Execute runs on a
                    // thread-pool thread.
                    if (result == true)
                    {
                        if (image == true)
                        {
                            CommonEx.AddRx110Send(rx110Send);
                        }
                        else
                        {
                            ThreadPool.QueueUserWorkItem(rx110Send.Execute);
                        }
                    }

                    // elapTime stays empty unless the stopwatch was started above.
                    string elapTime = "";

                    if (OnlineDefine.DebugWatch)
                    {
                        _sw.Stop();
                        elapTime = "/Elaps(mmSec) = " + _sw.ElapsedMilliseconds;
                    }

                    OnlineDefine.Console.Display("Rx100.Proc Complete" + "." + "IP=" + _currAddress + ".Port=" + _currPort + ".OrderNo=" + rx100i.h.Head.OrderNo + elapTime);
                    Bf.Putfile(Bf.EventType.NORMAL, "Rx100.Proc Complete" + "." + "IP=" + _currAddress + ".Port=" + _currPort + ".OrderNo=" + rx100i.h.Head.OrderNo + elapTime);

                }
                catch (Exception ex)
                {
                    // Any exception raised in the try block, including during parsing or Send, is
                    // logged. The client then receives an "S" result with code 9999 carrying the
                    // exception message, and rx110Send is not dispatched.
                    Bf.Errorlog(ex, "Rx100s.Rx100Socket");

                    ssocket.Send(rx100i.SetResultString("Rx100", "S", 9999, ex.Message), false);
                }
                finally
                {
                   
                    // Runs whether or not an exception occurred.
                    OrderEntry = 1;
                }
            }

        }

        /// <summary>
        /// 注文登録処理
        /// １−新規注文
        /// ２−追加注文
        /// ９−注文全取消
        /// </summary>
        /// <param name="ssocket">ソケット</param>
        /// <param name="update">ＤＢ</param>
        /// <param name="rx100i">引数</param>
        /// <param name="rx110Send">オーダ情報送信</param>
        /// <returns>true:正常 false:異常</returns>
        public bool Rx100Proc
            (
                Sockets ssocket,
                BData update,
                Rx100i rx100i,
                Rx110Send rx110Send,
                ref bool image
            )
        {
            // Applies one request to the database and returns true when every step succeeded. On a
            // failure it stores an error in rx100i.h.B through SetResult and returns false at
            // once. Stock changes are tallied per goods code and applied at the end as NowCount
            // increments. rx110Send collects the written lines, the stock and table SQL, and a
            // Trans label. bData is a separate connection used for read queries and is closed in
            // the finally block; all writes go through update.
            BData bData = new BData();
            bool result = true;
            string sqlString = "";
            IOrderHead wHead = new IOrderHead();
            IOrderDetail wDetail = new IOrderDetail();
            IOrderDetail cDetail = new IOrderDetail();
            IReserve iReserve = new IReserve();
            // wGoods is reused for goods lookups in the line loop and again for the stock-shortage
            // readback. p1Goods holds the sub-goods of a generated child row.
            LGoods wGoods = new LGoods();
            LGoods p1Goods = new LGoods();
            LGList cList = new LGList();
            LCompany wCompany = new LCompany();
            LShop wShop = new LShop();
            Cs970Send refresh = new Cs970Send();

            // Running OrderNo3 for child rows generated from a set item. It is reset to 100 for
            // each parent, so the first child becomes 101.
            short cOrderNo2 = 0;
            // Parallel arrays: gGoods holds each goods code touched by this request once, and
            // gCount at the same index holds the net amount to add to that goods' NowCount.
            // Cancellations make it negative, so cancelling 2 of one goods and newly ordering 3 of
            // it leaves +1.
            short[] gGoods = new short[0];
            int[] gCount = new int[0];
            // Counts the lines processed in the non-cancel loop, so it equals rx100i.t.Count
            // there. The later cFee > 0 checks are therefore true exactly when Mode is not 9 and
            // the request has at least one line.
            int cFee = 0;
            // When true, the table update through Mx220 runs near the end. It starts true, so new
            // orders always run it. For existing orders it is cleared when the table number is
            // unchanged, and set again when the final status is 7 or 9.
            bool wBillPrint = true;
            // Set when a stored GGroup 7 line is cancelled. The head update then checks whether
            // any live GGroup 7 line remains.
            bool cMemo = false;
            // Set by a new order, an all-cancel, a guest-count change or a table update. When true
            // and ExecuteMode is not 1, the list of open order heads is sent through Rx112Send
            // near the end.
            bool wCheckInsert = false;

            try
            {
                // Reset so that an early return never carries over a previous head or line list.
                rx110Send.Head = new IOrderHead.StructIOrderHead();
                rx110Send.Detail = new IOrderDetail.StructIOrderDetail[0];

                // A missing shop row and an OpenTime of 0 both fail with code 711 and the same
                // message text.
                if (wShop.Get(update, rx100i.t.Head.Company, rx100i.t.Head.Shop) == false)
                {
                    rx100i.h.B = rx100i.SetResult("Rx100", "E", 711, "(Rx100Proc:1) ( 会社:" + rx100i.t.Head.Company + "/店舗:" + rx100i.t.Head.Shop + " )");
                    return result = false;
                }

                if (wShop.F.OpenTime == 0)
                {
                    rx100i.h.B = rx100i.SetResult("Rx100", "E", 711, "(Rx100Proc:1) ( 会社:" + rx100i.t.Head.Company + "/店舗:" + rx100i.t.Head.Shop + " )");
                    return result = false;
                }

                ///////////////////////////////////////
                //　注文受付可否
                ///////////////////////////////////////
                if (rx100i.t.B.ExecuteMode == 2 || rx100i.t.B.ExecuteMode == 6 || rx100i.t.B.ExecuteMode == 7 || rx100i.t.B.ExecuteMode == 8)
                {
                    // Only for ExecuteMode 2, 6, 7 and 8: a shop with Flg16 set to 1 refuses the
                    // request with code 712. Other execute modes skip this check.
                    if (wShop.F.Flg16 == 1)
                    {
                        rx100i.h.B = rx100i.SetResult("Rx100", "E", 712, "(Rx100Proc:1) ( 会社:" + rx100i.t.Head.Company + "/店舗:" + rx100i.t.Head.Shop + " )");
                        return result = false;
                    }
                }

                // A shop in test mode forces Test on the head and SFlg3 on every incoming line, so
                // every row written from this request carries those marks.
                if (wShop.F.TestMode != 0)
                {
                    rx100i.t.Head.Test = 1;
                    for (int y = 0; y < rx100i.t.Count; y++)
                    {
                        rx100i.t.Detail[y].SFlg3 = 1;
                    }
                }

                // Only Mode 2 goes through Rx100Check. When it fails, its error is already in h.B.
                if (rx100i.t.Mode == 2)
                {
                    if (Rx100Check(ssocket, update, wShop, ref rx100i) == false)
                    {
                        return result = false;
                    }
                }

                // The company row supplies TDate for new orders and Flg[4] for the serving-target
                // calculation further down.
                if (wCompany.Get(update, rx100i.t.Head.Company) == false)
                {
                    rx100i.h.B = rx100i.SetResult("Rx100", "S", 40, "(Rx100Proc:0) ( 会社:" + rx100i.t.Head.Company + " )");
                    return result = false;
                }

                // New order: a number is allocated and stamped onto the head and onto every line
                // before anything else is written.
                if (rx100i.t.Mode == 1)
                {
                    int wOrderNo = 0;

                    rx110Send.Trans = "NewOrder";

                    ///////////////////////////////////////
                    //　伝票番号採番
                    ///////////////////////////////////////
                    if (wShop.UpdateInvoice(update, rx100i.t.Head.Company, rx100i.t.Head.Shop, ref wOrderNo) == false)
                    {
                        rx100i.h.B = rx100i.SetResult("Rx100", "S", 45, "(Rx100Proc:2)");
                        return result = false;
                    }

                    // GDate comes from the company's TDate, and ComingDate/Time from this
                    // request's timestamp. FOrderDate/Time are set only when the request carries
                    // lines. An order opened with none keeps 0 until a later request fills it
                    // after the line loop.
                    rx100i.t.Head.GDate = wCompany.F.TDate;
                    rx100i.t.Head.OrderNo = wOrderNo;
                    rx100i.t.Head.ComingDate = _currDate;
                    rx100i.t.Head.ComingTime = _currTime;

                    ///////////////////////////////////////
                    //　初オーダ実施時刻
                    ///////////////////////////////////////
                    if (rx100i.t.Count > 0)
                    {
                        rx100i.t.Head.FOrderDate = _currDate;
                        rx100i.t.Head.FOrderTime = _currTime;
                    }
                    else
                    {
                        rx100i.t.Head.FOrderDate = 0;
                        rx100i.t.Head.FOrderTime = 0;
                    }

                    // Lines of a new order arrive without an order number, so it is copied in here
                    // for the inserts below.
                    for (int i = 0; i < rx100i.t.Count; i++)
                    {
                        rx100i.t.Detail[i].OrderNo = rx100i.t.Head.OrderNo;
                    }

                    // This commit makes the number allocation permanent even if a later step
                    // fails.
                    wCheckInsert = true;
                    update.Commit();
                    update.BeginTransaction();
                }
                else
                {
                    ///////////////////////////////////////
                    //　ヘッダーの更新
                    ///////////////////////////////////////
                    if (wHead.Get(update, rx100i.t.Head.Company, rx100i.t.Head.Shop, rx100i.t.Head.OrderNo) == false)
                    {
                        // Any Mode other than 1 needs the stored head; this includes Mode 9. An
                        // unknown order fails with code 10.
                        rx100i.h.B = rx100i.SetResult("Rx100", "S", 10, "(Rx100Proc:3) ( 注文番号:" + rx100i.t.Head.OrderNo.ToString(Global.EditOrderNo) + " )");
                        return result = false;
                    }

                    ///////////////////////////////////////
                    //　精算済もしくは端末の修正チェックがあって且つ
                    //　入力モードが修正モード（０）の場合 or 全取消の時は修正チェックを行わない
                    ///////////////////////////////////////
                    if (wHead.F.OStatus != 7 && rx100i.t.B.ExecuteMode == 0)
                    {
                        // The stamp check applies only when the stored head is not at status 7,
                        // ExecuteMode is 0 and Bf.GetPassword() returns an empty string. The
                        // client's UpdateDate/UpdateTime must then equal the stored ones. A
                        // mismatch means the head was updated after the stamps the client sent,
                        // and the request fails with 9996.
                        if (Bf.GetPassword() == "")
                        {
                            if (wHead.F.UpdateDate != rx100i.t.Head.UpdateDate || wHead.F.UpdateTime != rx100i.t.Head.UpdateTime)
                            {
                                rx100i.h.B = rx100i.SetResult("Rx100", "S", 9996, "( 注文番号:" + rx100i.t.Head.OrderNo.ToString(Global.EditOrderNo) + " )");
                                return result = false;
                            }
                        }
                    }

                    // This Trans label is provisional. Later steps may overwrite it with
                    // "CompleteOrder" or "CancelOrder".
                    if (rx100i.t.Head.TableNo == wHead.F.TableNo)
                    {
                        rx110Send.Trans = "AddOrder";
                    }
                    else
                    {
                        rx110Send.Trans = "AddOrder/TableChange";
                    }

                    ///////////////////////////////////////
                    //　テーブルナンバー未入力で且つ
                    //　発生済みテーブルナンバーが有効の場合
                    ///////////////////////////////////////
                    if (wHead.F.TableNo == rx100i.t.Head.TableNo)
                    {
                        // An unchanged table number skips the table update, unless the final
                        // status turns out to be 7 or 9.
                        wBillPrint = false;
                    }

                    // For these execute modes, a change in any of the four guest counts marks the
                    // open-orders list for resending.
                    if (rx100i.t.B.ExecuteMode == 0 || rx100i.t.B.ExecuteMode == 2 || rx100i.t.B.ExecuteMode == 6 || rx100i.t.B.ExecuteMode == 7 || rx100i.t.B.ExecuteMode == 8)
                    {
                        if (rx100i.t.Head.ComingAdultM != wHead.F.ComingAdultM || rx100i.t.Head.ComingAdultW != wHead.F.ComingAdultW ||
                            rx100i.t.Head.ComingChildM != wHead.F.ComingChildM || rx100i.t.Head.ComingChildW != wHead.F.ComingChildW)
                        {
                            wCheckInsert = true;
                        }
                    }
                }

                ///////////////////////////////////////
                //　端末の修正もしくは全取消の場合
                ///////////////////////////////////////
                if ((rx100i.t.B.ExecuteMode == 2 || rx100i.t.B.ExecuteMode == 6 || rx100i.t.B.ExecuteMode == 7 || rx100i.t.B.ExecuteMode == 8)
                    && rx100i.t.Mode == 2)
                {
                    // For ExecuteMode 2, 6, 7 or 8 with Mode 2, the request head replaces the
                    // stored one except for LimitCount, SFlg6, SFlg7, SFlg8 and Filler2. Those
                    // keep their stored values, so a limit count and base stamp set by earlier
                    // requests survive. In every other case, including Modes 1 and 9, the request
                    // head is used as sent.
                    IOrderHead wHead2 = new IOrderHead();
                    wHead2.F = wHead.F;
                    wHead.F = rx100i.t.Head;

                    wHead.F.LimitCount = wHead2.F.LimitCount;
                    wHead.F.SFlg6 = wHead2.F.SFlg6;
                    wHead.F.SFlg7 = wHead2.F.SFlg7;
                    wHead.F.SFlg8 = wHead2.F.SFlg8;
                    wHead.F.Filler2 = wHead2.F.Filler2;
                }
                else
                {
                    wHead.F = rx100i.t.Head;
                }

                // All-cancel: the head gets Recid 1 and OStatus 9. Every line read with Recid 0 is
                // rewritten with Recid 2, DStatus 9 and SKbn 9. Each line's DCount is subtracted
                // from its goods tally, lowering that goods' NowCount in the stock update below.
                if (rx100i.t.Mode == 9)
                {
                    rx110Send.Trans = "AllCancel";

                    wCheckInsert = true;
                    wHead.F.Recid = 1;

                    wHead.F.OStatus = 9;

                    sqlString = "Select * From IOrderDetail";
                    sqlString += " Where Company=" + rx100i.t.Head.Company;
                    sqlString += " And   Shop=" + rx100i.t.Head.Shop;
                    sqlString += " And OrderNo=" + rx100i.t.Head.OrderNo;
                    sqlString += " And Recid=0";

                    // Rows are read on bData while each one is rewritten through update, so the
                    // reader and the writes use separate connections.
                    bData.ExecuteReader(sqlString);
                    while (bData.Read())
                    {
                        cDetail.F = cDetail.DataToStruct(bData);
                        if (cDetail.F.Recid == 1)
                        {
                            continue;
                        }

                        cDetail.F.Recid = 2;

                        cDetail.F.DStatus = 9;
                        cDetail.F.SKbn = 9;

                        cDetail.F.UpdateDate = _currDate;
                        cDetail.F.UpdateTime = _currTime;
                        cDetail.F.UpdateUser = rx100i.t.B.ExecUser;
                        // Linear search for the goods code in gGoods. A code not yet present grows
                        // both arrays by one, keeping the indexes of goods and count aligned.
                        int xFind = -1;
                        for (int y = 0; y < gGoods.Length; y++)
                        {
                            if (gGoods[y] == cDetail.F.DGoods)
                            {
                                xFind = y;
                                break;
                            }
                        }
                        if (xFind == -1)
                        {
                            Array.Resize(ref gGoods, gGoods.Length + 1);
                            Array.Resize(ref gCount, gCount.Length + 1);
                            xFind = gGoods.Length - 1;
                            gGoods[xFind] = cDetail.F.DGoods;
                        }

                        gCount[xFind] -= cDetail.F.DCount;

                        if (cDetail.Update(update, cDetail.F) == false)
                        {
                            rx100i.h.B = rx100i.SetResult("Rx100", "S", 22, "(Rx100Proc:4) ( 注文番号:" + cDetail.F.OrderNo.ToString(Global.EditOrderNo) + "-" + cDetail.F.OrderNo3 + " )");
                            return result = false;
                        }

                        // Every cancelled line is forwarded in rx110Send.Detail.
                        Array.Resize(ref rx110Send.Detail, rx110Send.Detail.Length + 1);
                        rx110Send.Detail[rx110Send.Detail.Length - 1] = cDetail.F;
                    }
                    bData.Close();
                }

                // Checkpoint: the all-cancel line rewrites, if any, are committed before the
                // per-line loop.
                update.Commit();
                update.BeginTransaction();

                if (rx100i.t.Mode != 9)
                {
                    // Each request line is matched to its stored row by OrderNo2 and OrderNo3.
                    // pCount keeps the stored quantity, so modifications and cancellations can
                    // adjust stock by the difference. GetStatus keeps the result of this Get even
                    // after F is replaced, and it later decides between Update and Insert.
                    for (int i = 0; i < rx100i.t.Count; i++)
                    {
                        cFee++;
                        cDetail.Get(update, wHead.F.Company, wHead.F.Shop, wHead.F.OrderNo, rx100i.t.Detail[i].OrderNo2, rx100i.t.Detail[i].OrderNo3);
                        int pCount = 0;
                        if (cDetail.GetStatus)
                        {
                            pCount = cDetail.F.DCount;
                        }
                        cDetail.F = rx100i.t.Detail[i];

                        // Order number, time class and business date always follow the head,
                        // whatever the line carried.
                        cDetail.F.OrderNo = wHead.F.OrderNo;
                        cDetail.F.TimeKbn = wHead.F.TimeKbn;
                        cDetail.F.GDate = wHead.F.GDate;

                        // Entry stamps are set only for lines not yet stored, so a re-sent line
                        // keeps its original entry time. DDateTime concatenates the 8-digit date
                        // and the zero-padded 6-digit time into one 14-digit number.
                        if (cDetail.GetStatus == false)
                        {
                            cDetail.F.DDate = _currDate;
                            cDetail.F.DTime = _currTime;
                            cDetail.F.DDateTime = Bf.ToInt64(_currDate.ToString("00000000") + _currTime.ToString("000000"));
                        }

                        // When the head arrives at status 7, each request line with Recid 0 is
                        // forced to DStatus 7 and SKbn 2, and the transmission is labelled
                        // CompleteOrder.
                        if (wHead.F.OStatus == 7 && cDetail.F.Recid == 0)
                        {
                            rx110Send.Trans = "CompleteOrder";
                            cDetail.F.DStatus = 7;
                            cDetail.F.SKbn = 2;
                        }

                        int xFind = -1;
                        ///////////////////////////////////////
                        //　商品在庫数减算処理
                        ///////////////////////////////////////
                        if (rx100i.t.Detail[i].SKbn != 0)
                        {
                            // Only lines whose incoming SKbn is nonzero affect stock, image
                            // detection and serving order. Lines with SKbn 0 are still written
                            // below but leave gCount untouched. A GGroup 8 line is set straight to
                            // DStatus 7.
                            if (cDetail.F.GGroup == 8)
                            {
                                cDetail.F.DStatus = 7;
                            }

                            // The literal text "(null)" is treated as empty. Any other non-empty
                            // FillerX1 sets image, which makes Rx100Socket pass rx110Send to
                            // CommonEx.AddRx110Send instead of the thread pool.
                            if (cDetail.F.FillerX1 == "(null)")
                            {
                                cDetail.F.FillerX1 = "";
                            }

                            if (cDetail.F.FillerX1 != "")
                            {
                                image = true;
                            }

                            // Same find-or-append on gGoods/gCount as in the all-cancel loop.
                            for (int y = 0; y < gGoods.Length; y++)
                            {
                                if (gGoods[y] == cDetail.F.DGoods)
                                {
                                    xFind = y;
                                    break;
                                }
                            }
                            if (xFind == -1)
                            {
                                Array.Resize(ref gGoods, gGoods.Length + 1);
                                Array.Resize(ref gCount, gCount.Length + 1);
                                xFind = gGoods.Length - 1;
                                gGoods[xFind] = cDetail.F.DGoods;
                            }

                            // The incoming SKbn chooses the stock delta. Value 1 adds the new
                            // quantity, 2 swaps the stored quantity for the new one, and 9 removes
                            // the stored quantity; other values add nothing. Example: stored 3
                            // with SKbn 2 and DCount 5 gives 0 - 3 + 5 = +2.
                            if (rx100i.t.Detail[i].SKbn == 1)
                            {
                                gCount[xFind] += cDetail.F.DCount;
                            }
                            if (rx100i.t.Detail[i].SKbn == 2)
                            {
                                gCount[xFind] -= pCount;
                                gCount[xFind] += cDetail.F.DCount;
                            }
                            if (rx100i.t.Detail[i].SKbn == 9)
                            {
                                gCount[xFind] -= pCount;
                            }

                            // A child line (OrderNo3 not 0) without a SeqNo takes its serving
                            // order from LGList.Filler1, looked up by parent goods SGoods, list
                            // type Attr and its own goods. When Attr or SGoods is 0, only a
                            // warning is logged. In that case, or when no list row matches, SeqNo
                            // stays 0.
                            if (cDetail.F.OrderNo3 != 0 && cDetail.F.SeqNo == 0)
                            {
                                if (cDetail.F.Attr == 0)
                                {
                                    Bf.Putfile(Bf.EventType.WARN, "提供順番をセットしようとしましたがリスト種別がセットされていません。");
                                }
                                else if (cDetail.F.SGoods == 0)
                                {
                                    Bf.Putfile(Bf.EventType.WARN, "提供順番をセットしようとしましたが親商品コードがセットされていません。");
                                }
                                else
                                {
                                    sqlString = "Select Filler1 From LGList";
                                    sqlString += " Where Company=" + cDetail.F.Company;
                                    sqlString += " And   Goods=" + cDetail.F.SGoods;
                                    sqlString += " And   Attr=" + cDetail.F.Attr;
                                    sqlString += " And   SubGoods=" + cDetail.F.DGoods;

                                    bData.ExecuteReader(sqlString);
                                    if (bData.Read())
                                    {
                                        cDetail.F.SeqNo = (short)bData.ToInt32(0);
                                    }
                                    bData.Close();
                                }
                            }

                            ///////////////////////////////////////
                            //　取消でない場合
                            ///////////////////////////////////////
                            if (rx100i.t.Detail[i].SKbn != 9)
                            {
                                // For GGroup 7 lines that are not cancelled, the goods master
                                // decides several things. When Print is 1, the head is not at
                                // status 7 and the line is not cancelled, the line becomes DStatus
                                // 2 and SKbn 1. The master also raises the head's LimitCount and
                                // can fix the head's serving target.
                                if (rx100i.t.Detail[i].GGroup == 7)
                                {
                                    if (wGoods.Get(update, cDetail.F.Company, cDetail.F.DGoods) == true)
                                    {
                                        if (wGoods.F.Print == 1)
                                        {
                                            if (wHead.F.OStatus != 7)
                                            {
                                                if (cDetail.F.SKbn != 9)
                                                {
                                                    cDetail.F.DStatus = 2;
                                                    cDetail.F.SKbn = 1;
                                                }
                                            }
                                        }
                                        // LimitCount grows to the largest LimitTime among such
                                        // goods: goods with 60 and 90 leave it at 90.
                                        if (wHead.F.LimitCount < wGoods.F.LimitTime)
                                        {
                                            wHead.F.LimitCount = wGoods.F.LimitTime;
                                        }

                                        /////////////////////////////////////////////////
                                        //　料理の提供予告目標時刻が未設定の場合は注文時刻を採用
                                        ////////////////////////////////////////////////
                                        if ((wGoods.F.LimitTime > 0 && wHead.F.LimitDate == 0) && wHead.F.LimitTime == 0)
                                        {
                                            /////////////////////////////////////////////////
                                            //　目標時刻基準：０は注文時刻の場合のみ
                                            ////////////////////////////////////////////////
                                            if (wCompany.F.Flg[4] == 0 && wHead.F.FDeliveryDate == 0 && cDetail.F.DStatus == 7)
                                            {
                                                // The target is computed only when the goods has a
                                                // LimitTime and the head has neither LimitDate nor
                                                // LimitTime yet, so the first qualifying line fixes
                                                // it. With Flg[4] 0 the base is the head's order
                                                // time. This applies only while FDeliveryDate is
                                                // still 0 and only for a line already at DStatus 7;
                                                // FDeliveryDate/Time are filled from it.
                                                wHead.F.FDeliveryDate = wHead.F.OrderDate;
                                                wHead.F.FDeliveryTime = wHead.F.OrderTime;
                                                // dTo is the base time plus LimitTime minutes.
                                                // SFlg6/SFlg7 record the base date and
                                                // minute-truncated time, but only while SFlg6 is 0.
                                                // LimitTime is dTo's hour and minute followed by 59.
                                                // Example: base 183012 with LimitTime 90 gives SFlg7
                                                // 183000 and LimitTime 200059. A base late enough to
                                                // cross midnight moves LimitDate to dTo's next day.
                                                DateTime dFrom = DateTime.Parse(Bf.SetDate(20, wHead.F.FDeliveryDate) + " " + Bf.SetTime(20, wHead.F.FDeliveryTime));
                                                DateTime dTo = dFrom.AddMinutes(wGoods.F.LimitTime);
                                                if (wHead.F.SFlg6 == 0)
                                                {
                                                    wHead.F.SFlg6 = wHead.F.FDeliveryDate;
                                                    wHead.F.SFlg7 = Bf.ToInt32(wHead.F.FDeliveryTime.ToString("000000").Substring(0, 4) + "00");
                                                }
                                                wHead.F.LimitDate = Bf.ToInt32(dTo.Year.ToString("0000") + dTo.Month.ToString("00") + dTo.Day.ToString("00"));
                                                wHead.F.LimitTime = Bf.ToInt32(dTo.Hour.ToString("00") + dTo.Minute.ToString("00") + "59");
                                            }

                                            /////////////////////////////////////////////////
                                            //　目標時刻基準：１は提供時刻の場合のみ
                                            ////////////////////////////////////////////////
                                            if (wCompany.F.Flg[4] == 1)
                                            {
                                                // With Flg[4] 1 the base is the line's own
                                                // DDate/DTime, which for a new line is this
                                                // request's timestamp.
                                                DateTime dFrom = DateTime.Parse(Bf.SetDate(20, cDetail.F.DDate) + " " + Bf.SetTime(20, cDetail.F.DTime));
                                                DateTime dTo = dFrom.AddMinutes(wGoods.F.LimitTime);
                                                if (wHead.F.SFlg6 == 0)
                                                {
                                                    wHead.F.SFlg6 = cDetail.F.DDate;
                                                    wHead.F.SFlg7 = Bf.ToInt32(cDetail.F.DTime.ToString("000000").Substring(0, 4) + "00");
                                                }
                                                wHead.F.LimitDate = Bf.ToInt32(dTo.Year.ToString("0000") + dTo.Month.ToString("00") + dTo.Day.ToString("00"));
                                                wHead.F.LimitTime = Bf.ToInt32(dTo.Hour.ToString("00") + dTo.Minute.ToString("00") + "59");
                                            }

                                            /////////////////////////////////////////////////
                                            //　目標時刻基準：２はオーダの時刻
                                            ////////////////////////////////////////////////
                                            if (wCompany.F.Flg[4] == 2)
                                            {
                                                // With Flg[4] 2 the base is the head's
                                                // ComingDate/ComingTime. Any other Flg[4] value
                                                // leaves the target unset.
                                                DateTime dFrom = DateTime.Parse(Bf.SetDate(20, wHead.F.ComingDate) + " " + Bf.SetTime(20, wHead.F.ComingTime));
                                                DateTime dTo = dFrom.AddMinutes(wGoods.F.LimitTime);
                                                if (wHead.F.SFlg6 == 0)
                                                {
                                                    wHead.F.SFlg6 = wHead.F.ComingDate;
                                                    wHead.F.SFlg7 = Bf.ToInt32(wHead.F.ComingTime.ToString("000000").Substring(0, 4) + "00");
                                                }
                                                wHead.F.LimitDate = Bf.ToInt32(dTo.Year.ToString("0000") + dTo.Month.ToString("00") + dTo.Day.ToString("00"));
                                                wHead.F.LimitTime = Bf.ToInt32(dTo.Hour.ToString("00") + dTo.Minute.ToString("00") + "59");
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Stored rows are updated and new ones inserted. A stored line now at SKbn
                        // 9 gets Recid 1 and DStatus 9, and the transmission is relabelled
                        // CancelOrder. Cancelling a GGroup 7 line sets cMemo.
                        if (cDetail.GetStatus)
                        {
                            if (cDetail.F.SKbn == 9 || rx100i.t.Mode == 9)
                            {
                                rx110Send.Trans = "CancelOrder";
                                cDetail.F.Recid = 1;
                                cDetail.F.DStatus = 9;
                                if (cDetail.F.GGroup == 7)
                                {
                                    cMemo = true;
                                }
                            }

                            cDetail.F.UpdateDate = _currDate;
                            cDetail.F.UpdateTime = _currTime;
                            cDetail.F.UpdateUser = rx100i.t.B.ExecUser;

                            if (cDetail.Update(update, cDetail.F) == false)
                            {
                                rx100i.h.B = rx100i.SetResult("Rx100", "S", 22, "(Rx100Proc:6) ( 注文番号:" + rx100i.t.Detail[i].OrderNo.ToString(Global.EditOrderNo) + "-" + rx100i.t.Detail[i].OrderNo2 + "-" + rx100i.t.Detail[i].OrderNo3 + " )");
                                return result = false;
                            }
                        }
                        else
                        {
                            // Create stamps are set only for rows being inserted.
                            cDetail.F.CreateDate = _currDate;
                            cDetail.F.CreateTime = _currTime;
                            cDetail.F.CreateUser = rx100i.t.B.ExecUser;

                            if (cDetail.Insert(update, cDetail.F) == false)
                            {
                                rx100i.h.B = rx100i.SetResult("Rx100", "S", 21, "(Rx100Proc:7) ( 注文番号:" + rx100i.t.Detail[i].OrderNo.ToString(Global.EditOrderNo) + "-" + rx100i.t.Detail[i].OrderNo2 + "-" + rx100i.t.Detail[i].OrderNo3 + " )");
                                return result = false;
                            }
                        }

                        // Each line is committed on its own. A failure on a later line therefore
                        // leaves earlier lines written, even though Rx100Socket then rolls back.
                        update.Commit();
                        update.BeginTransaction();

                        // Lines ending with SKbn 0 are written but not forwarded in
                        // rx110Send.Detail.
                        if (cDetail.F.SKbn != 0)
                        {
                            Array.Resize(ref rx110Send.Detail, rx110Send.Detail.Length + 1);
                            rx110Send.Detail[rx110Send.Detail.Length - 1] = cDetail.F;
                        }

                        // A newly ordered set item (incoming SKbn 1 with GGroup 5, 6 or 7) is
                        // expanded into child rows. The rows come from LGList entries with Attr 1,
                        // ordered by SeqNo and then Goods. Nothing is expanded when the goods
                        // master lookup fails.
                        if (rx100i.t.Detail[i].SKbn == 1)
                        {
                            if (rx100i.t.Detail[i].GGroup == 7 || rx100i.t.Detail[i].GGroup == 5 || rx100i.t.Detail[i].GGroup == 6)
                            {
                                if (wGoods.Get(update, cDetail.F.Company, cDetail.F.DGoods) == true)
                                {
                                    sqlString = "Select * From LGList";
                                    sqlString += " Where Company=" + rx100i.t.Head.Company;
                                    sqlString += "   And Goods=" + wGoods.F.Goods + " And Attr=1 And Recid=0 Order By SeqNo, Goods";
                                    bData.ExecuteReader(sqlString);
                                    // Children are numbered by OrderNo3 from 101 upward under the
                                    // parent's OrderNo2. List entries the client already sent as
                                    // Attr 1 lines with the same OrderNo2 are skipped without
                                    // using a number. Example: list A, B, C with B already in the
                                    // request gives A 101 and C 102.
                                    cOrderNo2 = 100;
                                    bool fBreak = false;
                                    while (bData.Read())
                                    {
                                        fBreak = false;

                                        cList.F = cList.DataToStruct(bData);

                                        for (int zi = 0; zi < rx100i.t.Count; zi++)
                                        {
                                            if ((rx100i.t.Detail[zi].OrderNo2 == rx100i.t.Detail[i].OrderNo2) &&
                                                (rx100i.t.Detail[zi].Attr == 1) &&
                                                (rx100i.t.Detail[zi].DGoods == cList.F.SubGoods))
                                            {
                                                fBreak = true;
                                                break;
                                            }
                                        }

                                        if (fBreak)
                                        {
                                            continue;
                                        }

                                        cOrderNo2++;

                                        // Each child starts from the parent line's values. It then
                                        // takes goods code, names, group, attributes and tax class
                                        // from the sub-goods master, and the parent's quantity. It
                                        // records the parent as SGoods/SGGroup, with zero prices
                                        // and SeqNo from the list's Filler1.
                                        wDetail = new IOrderDetail();

                                        wDetail.Get(update, wHead.F.Company, wHead.F.Shop, wHead.F.OrderNo, cDetail.F.OrderNo2, cOrderNo2);
                                        p1Goods.Get(update, cDetail.F.Company, cList.F.SubGoods);
                                        wDetail.F = cDetail.F;
                                        wDetail.F.OrderNo3 = cOrderNo2;
                                        wDetail.F.DGoods = p1Goods.F.Goods;
                                        wDetail.F.DGoodsName = p1Goods.F.GoodsName;
                                        wDetail.F.DGoodsName2 = p1Goods.F.GoodsName2;
                                        wDetail.F.DCount = cDetail.F.DCount;
                                        wDetail.F.GGroup = p1Goods.F.GGroup;
                                        wDetail.F.GAttr = p1Goods.F.GAttr;
                                        wDetail.F.SGoods = cDetail.F.DGoods;
                                        wDetail.F.SGGroup = cDetail.F.GGroup;
                                        wDetail.F.DFixedPrice = 0;
                                        wDetail.F.DPrice = 0;
                                        wDetail.F.DTotal = 0;
                                        wDetail.F.NCount = 0;
                                        wDetail.F.NTotal = 0;
                                        wDetail.F.TaxKbn = p1Goods.F.TaxKbn;
                                        wDetail.F.SeqNo = (short)cList.F.Filler1;
                                        wDetail.F.Attr = cList.F.Attr;
                                        wDetail.F.FillerX1 = "";

                                        // Get on the child key decides between Update and Insert,
                                        // so re-sending the same set item rewrites its children
                                        // instead of adding new rows.
                                        if (wDetail.GetStatus)
                                        {
                                            if (wDetail.F.SKbn == 9 || rx100i.t.Mode == 9)
                                            {
                                                wDetail.F.Recid = 1;
                                            }

                                            wDetail.F.UpdateDate = _currDate;
                                            wDetail.F.UpdateTime = _currTime;
                                            wDetail.F.UpdateUser = rx100i.t.B.ExecUser;

                                            if (wDetail.Update(update, wDetail.F) == false)
                                            {
                                                rx100i.h.B = rx100i.SetResult("Rx100", "S", 22, "(Rx100Proc:8) ( 注文番号:" + rx100i.t.Detail[i].OrderNo.ToString(Global.EditOrderNo) + "-" + rx100i.t.Detail[i].OrderNo3 + " )");
                                                return result = false;
                                            }
                                        }
                                        else
                                        {
                                            wDetail.F.CreateDate = _currDate;
                                            wDetail.F.CreateTime = _currTime;
                                            wDetail.F.CreateUser = rx100i.t.B.ExecUser;

                                            if (wDetail.Insert(update, wDetail.F) == false)
                                            {
                                                rx100i.h.B = rx100i.SetResult("Rx100", "S", 21, "(Rx100Proc:9) ( 注文番号:" + rx100i.t.Detail[i].OrderNo.ToString(Global.EditOrderNo) + "-" + rx100i.t.Detail[i].OrderNo3 + " )");
                                                return result = false;
                                            }
                                        }

                                        Array.Resize(ref rx110Send.Detail, rx110Send.Detail.Length + 1);
                                        rx110Send.Detail[rx110Send.Detail.Length - 1] = wDetail.F;

                                        // Children count toward stock like ordinary lines: their
                                        // quantity is added to their own goods' tally.
                                        xFind = -1;

                                        for (int y = 0; y < gGoods.Length; y++)
                                        {
                                            if (gGoods[y] == wDetail.F.DGoods)
                                            {
                                                xFind = y;
                                                break;
                                            }
                                        }
                                        if (xFind == -1)
                                        {
                                            Array.Resize(ref gGoods, gGoods.Length + 1);
                                            Array.Resize(ref gCount, gCount.Length + 1);
                                            xFind = gGoods.Length - 1;
                                            gGoods[xFind] = wDetail.F.DGoods;
                                        }

                                        gCount[xFind] += wDetail.F.DCount;

                                    }
                                    bData.Close();
                                } // IF （LGoods）
                            }
                        }
                    }
                }

                // OrderDate/Time move to this request whenever it carries lines. FOrderDate and
                // UDeliveryDate are filled only while they are still 0.
                if (rx100i.t.Mode != 9)
                {
                    if (rx100i.t.Count > 0 && cFee > 0)
                    {
                        wHead.F.OrderDate = _currDate;
                        wHead.F.OrderTime = _currTime;
                    }

                    if (wHead.F.FOrderDate == 0 && rx100i.t.Count > 0 && cFee > 0)
                    {
                        wHead.F.FOrderDate = _currDate;
                        wHead.F.FOrderTime = _currTime;
                    }

                    if (wHead.F.UDeliveryDate == 0 && rx100i.t.Count > 0 && cFee > 0)
                    {
                        wHead.F.UDeliveryDate = _currDate;
                        wHead.F.UDeliveryTime = _currTime;
                    }
                }

                // A new order's head is inserted only now, after its lines. In both branches the
                // head's Memo is cleared before writing.
                if (rx100i.t.Mode == 1)
                {
                    wHead.F.Memo = "";
                    wHead.F.CreateDate = _currDate;
                    wHead.F.CreateTime = _currTime;
                    wHead.F.CreateUser = rx100i.t.B.ExecUser;

                    if (wHead.Insert(update, wHead.F) == false)
                    {
                        rx100i.h.B = rx100i.SetResult("Rx100", "S", 11, "(Rx100Proc:10) ( 注文番号:" + rx100i.t.Head.OrderNo.ToString(Global.EditOrderNo) + " )");
                        return result = false;
                    }
                }
                else
                {
                    wHead.F.Memo = "";
                    wHead.F.UpdateDate = _currDate;
                    wHead.F.UpdateTime = _currTime;
                    wHead.F.UpdateUser = rx100i.t.B.ExecUser;

                    // After a GGroup 7 line was cancelled, the order is checked for any remaining
                    // live GGroup 7 line. If none remains, the head's LimitDate, LimitTime and
                    // LimitCount go back to 0.
                    if (cMemo == true)
                    {
                        sqlString = "Select * From IOrderDetail ";
                        sqlString += " Where Company=" + rx100i.t.Head.Company;
                        sqlString += " And   Shop=" + rx100i.t.Head.Shop;
                        sqlString += " And   OrderNo=" + rx100i.t.Head.OrderNo;
                        sqlString += " And   GGroup=" + (short)7;
                        sqlString += " And   Recid=0";

                        bData.ExecuteReader(sqlString);
                        if (bData.Read() == false)
                        {
                            wHead.F.LimitDate = 0;
                            wHead.F.LimitTime = 0;
                            wHead.F.LimitCount = 0;
                        }
                    }

                    if (wHead.Update(update, wHead.F) == false)
                    {
                        rx100i.h.B = rx100i.SetResult("Rx100", "S", 12, "(Rx100Proc:11) ( 注文番号:" + rx100i.t.Head.OrderNo.ToString(Global.EditOrderNo) + " )");
                        return result = false;
                    }
                }

                // The reply carries the head as written here. It may be replaced again after the
                // table update and the amount recalculation.
                rx100i.h.Head = wHead.F;

                update.Commit();
                update.BeginTransaction();

                // One UPDATE per touched goods adds gCount to NowCount; a negative tally produces
                // text such as "NowCount=NowCount + -2". Each statement is also stored in
                // rx110Send.Query at the same index.
                Array.Resize(ref rx110Send.Query, gGoods.Length);

                for (int i = 0; i < gGoods.Length; i++)
                {
                    sqlString = "Update LGoods Set ";
                    sqlString += " NowCount=NowCount + " + gCount[i];
                    sqlString += ",UpdateDate=" + _currDate;
                    sqlString += ",UpdateTime=" + _currTime;
                    sqlString += ",UpdateUser=" + rx100i.t.B.ExecUser;
                    sqlString += "  Where Company=" + rx100i.t.Head.Company;
                    sqlString += "    And Goods=" + gGoods[i];

                    if (update.Execute(sqlString) == false)
                    {
                        rx100i.h.B = rx100i.SetResult("Rx100", "S", 52, "(Rx100Proc:12) ( 商品番号:" + gGoods[i].ToString(Global.EditGoods) + " )");
                        return result = false;
                    }
                    rx110Send.Query[i] = sqlString;
                }

                update.Commit();
                update.BeginTransaction();

                // ReserveUpdate stays 1 unless a new order is linked to a reservation just below.
                rx110Send.ReserveUpdate = 1;

                // A new order that names a reservation writes its order number and arrival time
                // back to that reservation. A missing reservation fails with 620 and a failed
                // update with 622.
                if (rx100i.t.Mode == 1)
                {
                    if (rx100i.t.Head.ReserveNo != 0)
                    {
                        if (iReserve.Get(update, rx100i.t.Head.Company, rx100i.t.Head.Shop, rx100i.t.Head.ReserveNo) == false)
                        {
                            rx100i.h.B = rx100i.SetResult("Rx100", "S", 620, "(Rx100Proc:13) ( 予約番号:" + rx100i.t.Head.ReserveNo.ToString(Global.EditOrderNo) + " )");
                            return result = false;
                        }

                        iReserve.F.OrderNo = rx100i.t.Head.OrderNo;
                        iReserve.F.ComingDate = rx100i.t.Head.ComingDate;
                        iReserve.F.ComingTime = rx100i.t.Head.ComingTime;

                        iReserve.F.UpdateDate = _currDate;
                        iReserve.F.UpdateTime = _currTime;
                        iReserve.F.UpdateUser = rx100i.t.B.ExecUser;

                        if (iReserve.Update(update, iReserve.F) == false)
                        {
                            rx100i.h.B = rx100i.SetResult("Rx100", "S", 622, "(Rx100Proc:14) ( 予約番号:" + rx100i.t.Head.ReserveNo.ToString(Global.EditOrderNo) + " )");
                            return result = false;
                        }

                        rx110Send.ReserveUpdate = 0;
                    }
                }

                // Status 7 on the final head overrides earlier labels with CompleteOrder.
                if (wHead.F.OStatus == 7)
                {
                    rx110Send.Trans = "CompleteOrder";
                }

                // TableUpdate is 0 on every path below.
                rx110Send.TableUpdate = 0;
                if (wHead.F.OStatus == 7 || wHead.F.OStatus == 9)
                {
                    wBillPrint = true;
                }

                // Table update through Mx220. For status 7 or 9 it runs Mode 9 on the old floor
                // and table, with OldUsing 6 when the shop's Preparation is 1 and ComingNo is 0,
                // otherwise 0. For other statuses Mode 2 places the order on its floor and table
                // with Status 1 plus the guest, limit and arrival data, and no old table.
                if (wBillPrint)
                {
                    wCheckInsert = true;
                    Mx220i mx220i = new Mx220i();
                    Mx220s mx220 = new Mx220s();
                    mx220i.SetHeader("Mx220", wHead.F.Company, wHead.F.Shop, rx100i.t.B.ExecUser, rx100i.t.B.ExecPassword, rx100i.t.B.ExecFunction);

                    if (wHead.F.OStatus == 7 || wHead.F.OStatus == 9)
                    {
                        mx220i.t.B.ExecuteMode = 1;
                        mx220i.t.Mode = 9;
                        mx220i.t.Company = wHead.F.Company;
                        mx220i.t.Shop = wHead.F.Shop;
                        mx220i.t.OldFloorNo = wHead.F.Floor;
                        mx220i.t.OldTableNo = wHead.F.TableNo;
                        if (wShop.F.Preparation == 1 && wHead.F.ComingNo == 0)
                        {
                            mx220i.t.OldUsing = 6;
                        }
                        else
                        {
                            mx220i.t.OldUsing = 0;
                        }
                    }
                    else
                    {
                        mx220i.t.B.ExecuteMode = 1;
                        mx220i.t.Mode = 2;
                        mx220i.t.Company = wHead.F.Company;
                        mx220i.t.Shop = wHead.F.Shop;

                        mx220i.t.FloorNo = wHead.F.Floor;
                        mx220i.t.TableNo = wHead.F.TableNo;
                        mx220i.t.Status = 1;
                        mx220i.t.OrderNo = wHead.F.OrderNo;
                        mx220i.t.ReserveNo = wHead.F.ReserveNo; ;
                        mx220i.t.ReserveDate = 0;
                        mx220i.t.ReserveTime = 0;
                        mx220i.t.ComingDate = wHead.F.ComingDate;
                        mx220i.t.ComingTime = wHead.F.ComingTime;
                        mx220i.t.ComingAdultM = wHead.F.ComingAdultM;
                        mx220i.t.ComingAdultW = wHead.F.ComingAdultW;
                        mx220i.t.ComingChildM = wHead.F.ComingChildM;
                        mx220i.t.ComingChildW = wHead.F.ComingChildW;
                        mx220i.t.Age = wHead.F.Age;
                        mx220i.t.Client = wHead.F.Client;
                        mx220i.t.LimitDate = wHead.F.LimitDate;
                        mx220i.t.LimitTime = wHead.F.LimitTime;

                        //★ 詰替
                        mx220i.t.OldFloorNo = 0;
                        mx220i.t.OldTableNo = "";
                        mx220i.t.OldUsing = 0;
                    }

                    // A failed table update fails the whole request with code 612.
                    if (mx220.Mx220Proc(ssocket, update, mx220i) == false)
                    {
                        rx100i.h.B = rx100i.SetResult("Rx100", "S", 612, "(Rx100Proc:15)");
                        return result = false;
                    }
                    //■■ＭＸ２２０の行を追記			
                    if (mx220i.h.Count > 0)
                    {
                        // Mx220's queries are appended after the stock statements. With 2 stock
                        // statements and 3 table queries, indexes 0-1 hold stock and 2-4 hold
                        // table SQL.
                        int xno = 0;
                        if (rx110Send.Query.Length > 0)
                        {
                            xno = rx110Send.Query.Length;
                        }

                        Array.Resize(ref rx110Send.Query, rx110Send.Query.Length + mx220i.h.Count);
                        for (int i = 0; i < mx220i.h.Count; i++)
                        {
                            rx110Send.Query[xno] = mx220i.h.Query[i];
                            xno++;
                        }

                        rx110Send.TableUpdate = 0;
                    }
                    else
                    {
                        rx110Send.TableUpdate = 0;
                    }

                    // SFlg2 takes the area number Mx220 returns, and the head is written again so
                    // the stored head and the reply both carry it.
                    wHead.F.SFlg2 = mx220i.h.NewAreaNo;
                    rx100i.h.Head = wHead.F;
                    if (wHead.Update(update, wHead.F) == false)
                    {
                        rx100i.h.B = rx100i.SetResult("Rx100", "S", 12, "(Rx100Proc:16) ( 注文番号:" + rx100i.t.Head.OrderNo.ToString(Global.EditOrderNo) + " )");
                        return result = false;
                    }
                }

                // The stock-shortage list for the reply is built only when stock was touched and
                // Mode is not 9.
                if (rx100i.t.Mode != 9)
                {
                    ///////////////////////////////////////
                    //　在庫凡例リターン作成
                    ///////////////////////////////////////
                    if (gGoods.Length > 0)
                    {
                        // For each goods, limitCount is the master's LimitCount and nowCount is
                        // the remainder LimitCount - NowCount. Both are read through bData after
                        // the stock update was committed.
                        int[] nowCount = new int[gGoods.Length];
                        int[] limitCount = new int[gGoods.Length];
                        int zCount = 0;

                        for (int i = 0; i < gGoods.Length; i++)
                        {
                            wGoods.Get(bData, rx100i.t.B.ExecCompany, gGoods[i]);
                            limitCount[i] = wGoods.F.LimitCount;
                            nowCount[i] = wGoods.F.LimitCount - wGoods.F.NowCount;
                        }

                        // Forwarded lines with SKbn not 0 consume the remainder of their goods in
                        // order; goods with LimitCount 0 are skipped. A line that takes the
                        // remainder to 0 or below adds a KList entry with ZCount, the quantity it
                        // could still take. Example: remainder 1 and DCount 3 give ZCount 1;
                        // remainder 5 and DCount 2 leave 3 and add no entry.
                        for (int i = 0; i < rx110Send.Detail.Length; i++)
                        {
                            if (rx110Send.Detail[i].SKbn == 0)
                            {
                                continue;
                            }
                            for (int x = 0; x < gGoods.Length; x++)
                            {
                                if (rx110Send.Detail[i].DGoods == gGoods[x])
                                {
                                    if (limitCount[x] == 0)
                                    {
                                        break;
                                    }

                                    if (nowCount[x] < rx110Send.Detail[i].DCount)
                                    {
                                        if (nowCount[x] != 0)
                                        {
                                            zCount = nowCount[x];
                                        }
                                        else
                                        {
                                            zCount = 0;
                                        }
                                        nowCount[x] = 0;
                                    }
                                    else
                                    {
                                        nowCount[x] -= rx110Send.Detail[i].DCount;
                                        zCount = rx110Send.Detail[i].DCount;
                                    }
                                    if (nowCount[x] <= 0)
                                    {
                                        rx100i.h.KGoodsCount++;
                                        Array.Resize(ref rx100i.h.KList, rx100i.h.KGoodsCount);

                                        rx100i.h.KList[rx100i.h.KGoodsCount - 1].OrderNo2 = rx110Send.Detail[i].OrderNo2;
                                        rx100i.h.KList[rx100i.h.KGoodsCount - 1].OrderNo3 = rx110Send.Detail[i].OrderNo3;
                                        rx100i.h.KList[rx100i.h.KGoodsCount - 1].Goods = gGoods[x];
                                        rx100i.h.KList[rx100i.h.KGoodsCount - 1].ZCount = zCount;
                                    }
                                    break;
                                }
                            }
                        }
                    }
                }
                update.Commit();
                update.BeginTransaction();

                ///////////////////////////////////////
                //　金額再計算
                ///////////////////////////////////////
                //★　テーブル情報に表示するため追加　12/09/06
                if ((rx100i.t.B.ExecuteMode == 2 || rx100i.t.B.ExecuteMode == 6 || rx100i.t.B.ExecuteMode == 7 || rx100i.t.B.ExecuteMode == 8) && rx100i.t.Head.OStatus != 7 && rx100i.t.Count > 0)
                {
                    // Amounts are recalculated through Rx410 in two cases. One is ExecuteMode 2,
                    // 6, 7 or 8 when the request head is not at status 7 and has lines; the other
                    // is a request whose Update is 7. Both branches do the same work. A failure is
                    // only logged and leaves result unchanged, so the order still commits with the
                    // amounts written above.
                    Rx410s rx410 = new Rx410s();
                    Rx410i rx410i = new Rx410i();

                    rx410i.t.B = rx100i.t.B;
                    rx410i.t.B.ExecuteMode = rx100i.t.B.ExecuteMode;

                    rx410i.t.Mode = 0;
                    rx410i.t.Company = rx100i.h.Head.Company;
                    rx410i.t.Shop = rx100i.h.Head.Shop;
                    rx410i.t.OrderNo = rx100i.h.Head.OrderNo;

                    if (rx410.Rx410Proc(ssocket, update, rx410i) == false)
                    {
                        Bf.Putfile(Bf.EventType.ERROR, "");
                        Bf.Putfile(Bf.EventType.ERROR, "金額計算でエラーが発生しました。(Rx100Proc:17).OrderNo=" + rx100i.h.Head.OrderNo);
                        Bf.Putfile(Bf.EventType.ERROR, "");
                    }
                    else
                    {
                        // On success the reply head and the head used by later steps take Rx410's
                        // values. Forwarded lines are replaced by Rx410's rows matched on OrderNo,
                        // OrderNo2 and OrderNo3.
                        rx100i.h.Head = rx410i.h.Head;

                        for (int x = 0; x < rx410.wDetail.Length; x++)
                        {
                            for (int y = 0; y < rx110Send.Detail.Length; y++)
                            {
                                if (rx410.wDetail[x].OrderNo == rx110Send.Detail[y].OrderNo &&
                                                rx410.wDetail[x].OrderNo2 == rx110Send.Detail[y].OrderNo2 &&
                                                rx410.wDetail[x].OrderNo3 == rx110Send.Detail[y].OrderNo3)
                                {
                                    rx110Send.Detail[y] = rx410.wDetail[x];
                                }
                            }
                        }

                        wHead.F = rx410i.h.Head;
                        update.Commit();
                        update.BeginTransaction();
                    }
                }
                else if (rx100i.t.Update == 7)
                {
                    Rx410s rx410 = new Rx410s();
                    Rx410i rx410i = new Rx410i();

                    rx410i.t.B = rx100i.t.B;
                    rx410i.t.B.ExecuteMode = rx100i.t.B.ExecuteMode;

                    rx410i.t.Mode = 0;
                    rx410i.t.Company = rx100i.h.Head.Company;
                    rx410i.t.Shop = rx100i.h.Head.Shop;
                    rx410i.t.OrderNo = rx100i.h.Head.OrderNo;

                    if (rx410.Rx410Proc(ssocket, update, rx410i) == false)
                    {
                        Bf.Putfile(Bf.EventType.ERROR, "");
                        Bf.Putfile(Bf.EventType.ERROR, "金額計算でエラーが発生しました。(Rx100Proc:17).OrderNo=" + rx100i.h.Head.OrderNo);
                        Bf.Putfile(Bf.EventType.ERROR, "");
                    }
                    else
                    {
                        // Same replacement as in the branch above.
                        rx100i.h.Head = rx410i.h.Head;

                        for (int x = 0; x < rx410.wDetail.Length; x++)
                        {
                            for (int y = 0; y < rx110Send.Detail.Length; y++)
                            {
                                if (rx410.wDetail[x].OrderNo == rx110Send.Detail[y].OrderNo &&
                                                rx410.wDetail[x].OrderNo2 == rx110Send.Detail[y].OrderNo2 &&
                                                rx410.wDetail[x].OrderNo3 == rx110Send.Detail[y].OrderNo3)
                                {
                                    rx110Send.Detail[y] = rx410.wDetail[x];
                                }
                            }
                        }

                        wHead.F = rx410i.h.Head;
                        update.Commit();
                        update.BeginTransaction();
                    }
                }

                ///////////////////////////////////////
                //　満卓データ作成
                ///////////////////////////////////////
                if (wCheckInsert && rx100i.t.B.ExecuteMode != 1)
                {
                    // Collects every live head with OStatus 1 for the company, across all of its
                    // shops, ordered by OrderNo. The list is sent on a thread-pool thread before
                    // Rx100Socket commits the remaining work.
                    Rx112Send rx112Send = new Rx112Send();
                    IOrderHead wOrder = new IOrderHead();
                    rx112Send.Head = new IOrderHead.StructIOrderHead[0];
                    sqlString = "Select * From iOrderHead Where Company=" + rx100i.t.Head.Company;
                    sqlString += "   And OStatus=1 And Recid=0 Order By OrderNo";
                    bData.ExecuteReader(sqlString);
                    while (bData.Read())
                    {
                        wOrder.F = wHead.DataToStruct(bData);

                        Array.Resize(ref rx112Send.Head, rx112Send.Head.Length + 1);
                        rx112Send.Head[rx112Send.Head.Length - 1] = wOrder.F;
                    }
                    bData.Close();

                    ThreadPool.QueueUserWorkItem(rx112Send.Execute);
                }

                ///////////////////////////////////////
                //　飲み放題データ作成
                ///////////////////////////////////////
                if (rx100i.t.B.ExecuteMode != 1)
                {
                    // Request lines with GGroup 7 and SKbn not 0 are forwarded through Rx114Send
                    // as they arrived, not as rewritten above. Nothing is queued when there are no
                    // such lines.
                    Rx114Send rx114Send = new Rx114Send();

                    rx114Send.Detail = new IOrderDetail.StructIOrderDetail[0];

                    for (int i = 0; i < rx100i.t.Count; i++)
                    {
                        if (rx100i.t.Detail[i].SKbn == 0)
                        {
                            continue;
                        }

                        if (rx100i.t.Detail[i].GGroup == 7)
                        {
                            Array.Resize(ref rx114Send.Detail, rx114Send.Detail.Length + 1);
                            rx114Send.Detail[rx114Send.Detail.Length - 1] = rx100i.t.Detail[i];
                        }
                    }

                    if (rx114Send.Detail.Length > 0)
                    {
                        ThreadPool.QueueUserWorkItem(rx114Send.Execute);
                    }

                }

                ///////////////////////////////////////
                //　合算精算情報の取消処理
                ///////////////////////////////////////
                if (rx100i.t.Head.Memo != null && rx100i.t.Head.Memo != "" && rx100i.t.Head.Memo.IndexOf('/') != -1)
                {
                    // A head Memo containing '/' lists other order numbers, so "12/15" names
                    // orders 12 and 15. Each one is loaded (code 10 if missing) and marked Recid 1
                    // and OStatus 9 with a memo naming this order. One UPDATE sets all its lines
                    // to Recid 1, DStatus 9 and SKbn 9, and an AllCancel Rx110Send is queued for
                    // it.
                    string[] orderList = rx100i.t.Head.Memo.Split('/');

                    for (int i = 0; i < orderList.Length; i++)
                    {
                        Rx110Send rx110Send3 = new Rx110Send();
                        IOrderHead wHead2 = new IOrderHead();
                        if (wHead2.Get(update, rx100i.t.Head.Company, rx100i.t.Head.Shop, Bf.ToInt32(orderList[i])) == false)
                        {
                            rx100i.h.B = rx100i.SetResult("Rx100", "S", 10, "(Rx100Proc:18) ( 注文番号:" + Bf.ToInt32(orderList[i]).ToString(Global.EditOrderNo) + " )");
                            return result = false;
                        }

                        wHead2.F.Recid = 1;
                        wHead2.F.OStatus = 9;
                        wHead2.F.Memo = "合算精算取消(合算先№ " + wHead.F.OrderNo.ToString(Global.EditOrderNo) + ")";

                        wHead2.F.UpdateDate = _currDate;
                        wHead2.F.UpdateTime = _currTime;
                        wHead2.F.UpdateUser = rx100i.t.B.ExecUser;

                        if (wHead2.Update(update, wHead2.F) == false)
                        {
                            rx100i.h.B = rx100i.SetResult("Rx100", "S", 12, "(Rx100Proc:19) ( 注文番号:" + Bf.ToInt32(orderList[i]).ToString(Global.EditOrderNo) + " )");
                            return result = false;
                        }

                        rx110Send3.Head = wHead2.F;
                        rx110Send3.Detail = new IOrderDetail.StructIOrderDetail[0];
                        rx110Send3.ReserveUpdate = 1;
                        rx110Send3.TableUpdate = 0;
                        rx110Send3.Trans = "AllCancel";

                        sqlString = "Update IOrderDetail Set";
                        sqlString += " IOrderDetail.Recid=1";
                        sqlString += ",IOrderDetail.DStatus=9";
                        sqlString += ",IOrderDetail.SKbn=9";
                        sqlString += ",IOrderDetail.Memo='合算精算取消(合算先№ " + wHead.F.OrderNo.ToString(Global.EditOrderNo) + ")'";
                        sqlString += ",IOrderDetail.UpdateDate=" + _currDate;
                        sqlString += ",IOrderDetail.UpdateTime=" + _currTime;
                        sqlString += ",IOrderDetail.UpdateUser=" + rx100i.t.B.ExecUser;
                        sqlString += " Where IOrderDetail.Company=" + wHead.F.Company;
                        sqlString += "   And IOrderDetail.Shop=" + wHead.F.Shop;
                        sqlString += "   And IOrderDetail.OrderNo=" + Bf.ToInt32(orderList[i]);

                        if (update.Execute(sqlString) == false)
                        {
                            rx100i.h.B = rx100i.SetResult("Rx100", "S", 12, "(Rx100Proc:20) ( 注文番号:" + wHead.DispOrderNo() + " )");
                            return result = false;
                        }

                        ThreadPool.QueueUserWorkItem(rx110Send3.Execute);
                        // Between queued cancellations, the Windows Forms message queue is pumped
                        // three times, with a 10 ms sleep after each of the first two.
                        System.Windows.Forms.Application.DoEvents();
                        System.Threading.Thread.Sleep(10);
                        System.Windows.Forms.Application.DoEvents();
                        System.Threading.Thread.Sleep(10);
                        System.Windows.Forms.Application.DoEvents();
                    }
                }
                // rx110Send carries the final head, including any Rx410 recalculation.
                rx110Send.Head = wHead.F;
                return result;
            }
            catch (Exception ex)
            {
                // Any exception becomes an "S" result with code 9999 and the exception text. The
                // finally block closes bData on every exit, including the early returns.
                Bf.Errorlog(ex, "Rx100s.Rx100Proc");
                rx100i.h.B = rx100i.SetResult("Rx100", "S", 9999, ex.Message);
                return result = false;
            }
            finally
            {
                bData.Close();
            }
        }

        /// <summary>
        /// 注文入力作成処理
        /// </summary>
        /// <param name="update">トランザクションオブジェクト</param>
        /// <param name="lShop">店舗情報</param>
        /// <param name="rx100i">引数の構造体</param> 
        /// <returns></returns>
        public bool Rx100Check(Sockets ssocket, BData update, LShop lShop, ref Rx100i rx100i)
        {
            // Prepares Mode 2 lines before they are written. It rejects any line with quantity 0,
            // reprices lines from the goods master and renumbers new lines so their OrderNo2 does
            // not collide with numbers already stored for the order. Exceptions are rethrown, and
            // Rx100Proc turns them into a 9999 result.
            LGoods lGoods = new LGoods();
            BData bData = new BData();

            try
            {
                short w = 0;
                string sqlString = "";

                // The first row of the descending query is the highest stored OrderNo2. w stays 0
                // for an order with no lines.
                sqlString = "Select OrderNo2 From IOrderDetail";
                sqlString += " Where Company=" + rx100i.t.Head.Company;
                sqlString += " And   Shop=" + rx100i.t.Head.Shop;
                sqlString += " And OrderNo=" + rx100i.t.Head.OrderNo;
                sqlString += " Order by OrderNo2 desc";

                bData.ExecuteReader(sqlString);

                if (bData.Read())
                {
                    w = bData.ToInt16(0);
                }

                //　追加注文の場合
                for (int i = 0; i < rx100i.t.Count; i++)
                {
                    // A zero quantity on any line rejects the whole request with 9999, naming that
                    // goods.
                    if (rx100i.t.Detail[i].DCount == 0)
                    {
                        rx100i.h.B = rx100i.SetResult("Rx100", "S", 9999, "数量０の注文がありました。(" + rx100i.t.Detail[i].DGoodsName + ")");
                        return false;
                    }

                    // The price is refreshed only when the goods is found and its code is below
                    // 9999. DFixedPrice comes from GetPrice with the shop's Flg15, and DPrice is
                    // DCount times DFixedPrice, so 3 × 450 gives 1350. Other lines keep the prices
                    // the client sent.
                    if (lGoods.Get(rx100i.t.Head.Company, rx100i.t.Detail[i].DGoods) == true)
                    {
                        ///////////////////////////////////////
                        //　合算金額を取得
                        ///////////////////////////////////////

                        if (rx100i.t.Detail[i].DGoods < 9999)
                        {
                            rx100i.t.Detail[i].DFixedPrice = lGoods.GetPrice(lShop.F.Flg15, false);
                            rx100i.t.Detail[i].DPrice = rx100i.t.Detail[i].DCount * rx100i.t.Detail[i].DFixedPrice;
                        }
                    }

                    // Only new lines (SKbn 1) are renumbered, in request order, and w tracks the
                    // highest OrderNo2 used so far. A parent (OrderNo3 0) not above w gets w + 1,
                    // and a child not above w takes the current w, following its parent. A line
                    // above w keeps its number and raises w. Example: stored maximum 5, lines
                    // (5,0), (5,1), (7,0) become 6, 6, 7.
                    if (rx100i.t.Detail[i].SKbn == 1)
                    {
                        if (w >= rx100i.t.Detail[i].OrderNo2)
                        {
                            if (rx100i.t.Detail[i].OrderNo3 == 0)
                            {
                                w++;
                                // The reassignment is logged with the original key and the new
                                // OrderNo2.
                                Bf.Putfile(Bf.EventType.NORMAL, "Rx100.注文明細№重複の可能性.OrderNo=" + rx100i.t.Head.OrderNo + "-" + rx100i.t.Detail[i].OrderNo2 + "-" + rx100i.t.Detail[i].OrderNo3 + " .New OrderNo2=" + w);
                            }

                            rx100i.t.Detail[i].OrderNo2 = w;
                        }
                        else
                        {
                            w = rx100i.t.Detail[i].OrderNo2;
                        }
                    }
                } // FOR

                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                bData.Close();
            }
        }
    }
}
