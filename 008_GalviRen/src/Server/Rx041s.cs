/*
 * Applies a batch of order-detail status changes received over a socket and sends back the result.
 * Rx041Socket handles one request at a time on a static lock: it parses requestData into an
 * Rx041i, refreshes the login record, opens one BData transaction and passes it to Rx041Proc, then
 * commits or rolls back depending on the return value and sends the reply built from rx041i.
 * Rx041Proc writes each listed detail row and carries the new status over to related rows of the
 * same OrderNo and OrderNo2. It then updates the order header and queues an Rx110Send job on the
 * thread pool with every row it wrote. It commits after each step, so a later failure rolls back
 * only the work done since the last commit.
 */
using System;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Diagnostics;

using GalviRen.Common;
using GalviRen.Interface;
using GalviRen.Data;
namespace GalviRen.Server
{
    /// <summary>
    /// Rx041Socket overwrites the instance fields below at the start of every call, and Rx041Proc
    /// reads them, so they describe only the request currently being served.
    /// </summary>
    public class Rx041s
    {
        /// <summary>
        /// Remote address of the socket being served, read from its RemoteEndPoint and used in the
        /// login update and the log lines.
        /// </summary>
        string _currAddress = "";
        /// <summary>
        /// Remote port of the same endpoint, kept as text for the login update and the log lines.
        /// </summary>
        string _currPort = "";
        /// <summary>
        /// Value from Bf.SysDate, taken once per request. Rx041Proc stamps every row it writes in
        /// that request with this value and _currTime, in both the completion and the update
        /// fields.
        /// </summary>
        int _currDate;
        int _currTime;
        /// <summary>
        /// Created and started only when OnlineDefine.DebugWatch is set. The elapsed milliseconds
        /// are appended to the completion log line.
        /// </summary>
        Stopwatch _sw = null;

        public Rx041s()
        {
            // These first values are replaced at the start of every Rx041Socket call, so they
            // matter only until the first request.
            _currDate = Bf.SysDate();
            _currTime = Bf.SysTime();
        }

        //クライアント処理  Tx041
        static Object thisLock = new Object();

        /// <summary>
        /// Entry point for one request. The result and any error go back to the client through
        /// ssocket. Nothing is returned to the caller, and exceptions raised inside the try are
        /// caught and answered.
        /// </summary>
        public void Rx041Socket(Sockets ssocket, StringBuilder requestData)
        {
            // thisLock is static, so calls on every Rx041s instance run one after another. Because
            // of this, the shared fields of one instance are not overwritten partway through a
            // request.
            lock (thisLock)
            {
                // Carries the request's transaction. Rx041Proc commits it and begins a new one
                // several times, so the Commit or Rollback below covers only the last part.
                BData update = new BData();
                // Created before the try so that the catch block can still build an error reply
                // from it.
                Rx041i rx041i = new Rx041i();

                try
                {
                    if (OnlineDefine.DebugWatch)
                    {
                        _sw = new Stopwatch();
                        _sw.Start();
                    }

                    bool retCode = false;
                    StringBuilder sb = new StringBuilder("");
                    // Refreshes the stamp pair for this request, so that all rows written below
                    // share one date and time.
                    _currDate = Bf.SysDate();
                    _currTime = Bf.SysTime();
                    // The remote endpoint is cast to IPEndPoint to split it into the address and
                    // port strings used for logging and the login update.
                    _currAddress = ((System.Net.IPEndPoint)ssocket.WorkSockets.RemoteEndPoint).Address.ToString();
                    _currPort = ((System.Net.IPEndPoint)ssocket.WorkSockets.RemoteEndPoint).Port.ToString();
                    OnlineDefine.Console.Display("Rx041.Proc Start   .IP=" + _currAddress + ".Port=" + _currPort);
                    Bf.Putfile(Bf.EventType.SCREEN, "Rx041.Proc Start   .IP=" + _currAddress + ".Port=" + _currPort);
                    // Fills rx041i.t from the raw request text. Every later step reads its keys
                    // and values from there.
                    rx041i.Rx041tToStruct(requestData);
                    // Echoes the Transaction value and resets the result fields, so a request with
                    // no failure replies with code 0 and an empty type and message. Rx041Proc
                    // replaces rx041i.h.B through SetResult when a step fails.
                    rx041i.h.B.Transaction = rx041i.t.B.Transaction;
                    rx041i.h.B.ResultType = "";
                    rx041i.h.B.ResultCode = 0;
                    rx041i.h.B.ResultMessage = "";

                    //ログイン情報更新
                    CSLogin.Update(rx041i.t.B.X1, _currAddress, _currPort, rx041i.t.B.ExecCompany, rx041i.t.B.ExecShop, rx041i.t.B.ExecUser, OnlineDefine.RequestPort, (int)rx041i.t.B.ExecuteMode);


                    //DBオープン 開始
                    update.Open();
                    // This transaction is the one Rx041Proc commits and reopens after each step.
                    update.BeginTransaction();

                    //W/Sに展開
                    retCode = Rx041Proc(ssocket, update, rx041i);
                    // True commits the remaining open work. False is returned after a failed
                    // lookup or update, or after an exception caught inside Rx041Proc, and rolls
                    // back only what was written since the last intermediate commit.
                    if (retCode)
                    {
                        update.Commit();
                        update.Close();
                    }
                    else
                    {
                        update.Rollback();
                        update.Close();
                    }

                    //送信
                    ssocket.Send(rx041i.Rx041hToString(), false);

                    // Stays empty unless DebugWatch is on, so the log line then carries no timing
                    // part.
                    string sw = "";
                    if (OnlineDefine.DebugWatch)
                    {
                        _sw.Stop();
                        sw = "/Elaps(mmSec) = " + _sw.ElapsedMilliseconds; ;
                    }

                    // Logs completion to the console and through Bf.Putfile, together with the
                    // request's OrderCount.
                    OnlineDefine.Console.Display("Rx041.Proc Complete.IP=" + _currAddress + ".Port=" + _currPort + ".OrderCount=" + rx041i.t.OrderCount + sw);
                    Bf.Putfile(Bf.EventType.SCREEN, "Rx041.Proc Complete.IP=" + _currAddress + ".Port=" + _currPort + ".OrderCount=" + rx041i.t.OrderCount + sw);
                }
                catch (Exception e)
                {
                    // An exception not caught inside Rx041Proc, for example from parsing the
                    // request or opening the database, is logged and answered through
                    // SetResultString with type S, code 9999 and the exception message.
                    Bf.Errorlog(e);
                    //レスポンス返送
                    ssocket.Send(rx041i.SetResultString("Rx041", "S", 9999, e.Message), false);
                }
                finally
                {
                }
            }

        }

        /// <summary>
        /// 指定注文の処理
        /// </summary>
        /// <param name="ssocket"></param>
        /// <param name="update"></param>
        /// <returns></returns>
        public bool Rx041Proc(Sockets ssocket, BData update, Rx041i rx041i)
        {
            // Nothing ever sets this to false. Every failure returns false directly, so reaching
            // the end means every step succeeded.
            bool retCode = true;
            string mySql = "";

            // inqGGroup runs the ad hoc SELECTs over sibling detail rows, and inqDStatus serves
            // the goods lookup. Every write goes through update instead, and the finally block
            // closes both readers.
            BData inqGGroup = new BData();
            BData inqDStatus = new BData();
            // head, idtl and idtl1 are created once and reused in every loop pass rather than
            // created per order.
            IOrderHead head = new IOrderHead();
            // Holds only the row read by the latest- and earliest-completion queries in the status
            // 7 branch.
            IOrderDetail up_idtl = new IOrderDetail();
            IOrderDetail idtl = new IOrderDetail();
            IOrderDetail idtl1 = new IOrderDetail();
            LCompany company = new LCompany();
            LGoods goods = new LGoods();
            
            try
            {
                //通信用Strucuteクリア
                Rx110Send Tx110s = new Rx110Send();
                // Payload for Rx110Send. Detail starts empty and grows by one slot for each row
                // written. ReserveUpdate and TableUpdate start at 1, and only the status 7 and 9
                // branches set them to 0.
                Tx110s.Head = new IOrderHead.StructIOrderHead();
                Tx110s.Detail = new IOrderDetail.StructIOrderDetail[0];
                Tx110s.ReserveUpdate = 1;
                Tx110s.TableUpdate = 1;


                //店舗系マスタを参照
                if (!company.Get(update, rx041i.t.B.ExecCompany))
                {
                    // The company is looked up by ExecCompany, while the orders below use
                    // rx041i.t.Company. A missing company stops the request with code 40 before
                    // any row is touched.
                    rx041i.h.B = rx041i.SetResult("rx041i", "S", 40, "(rx041iProc:0) ( 会社:" + rx041i.t.B.ExecCompany + " )");
                    return false;
                }

                // Each pass fetches the header and the detail row named by OrderNo, OrderNo2 and
                // OrderNo3, writes the requested status to that row and commits. It then runs the
                // follow-up for that status and commits again.
                for(int i = 0 ; i < rx041i.t.OrderCount ; i++)
                {
                    //ヘッダファイル参照
                    if (!head.Get(update, rx041i.t.Company, rx041i.t.Shop, rx041i.t.Order[i].OrderNo))
                    {
                        // A missing header ends the whole request with code 10. Rows written in
                        // earlier passes were already committed and stay written.
                        rx041i.h.B = rx041i.SetResult("Rx041", "S", 10, "(rx041iProc:1) ( 注文番号:" + head.DispOrderNo(rx041i.t.Order[i].OrderNo) + " )");
                        return false;
                    }

                    //明細ファイル参照
                    if (!idtl.Get(update, rx041i.t.Company, rx041i.t.Shop, rx041i.t.Order[i].OrderNo, rx041i.t.Order[i].OrderNo2, rx041i.t.Order[i].OrderNo3))
                    {
                        // A missing detail row ends the request with code 20, after the header
                        // check for the same order has passed.
                        rx041i.h.B = rx041i.SetResult("Rx041", "S", 20, "(rx041iProc:2) ( 注文番号:" + idtl.DispOrderNo(rx041i.t.Order[i].OrderNo, rx041i.t.Order[i].OrderNo2, rx041i.t.Order[i].OrderNo3) + " )");
                        return false;
                    }
                    // The row takes the requested DStatus as sent, with no check of its previous
                    // status. SKbn 2 is the value the code's comments mark as an outside
                    // operation.
                    idtl.F.DStatus = rx041i.t.Order[i].DStatus;
                    idtl.F.SKbn = 2;            //外部操作
                    // Print date and time are copied only when ExecuteMode is 0, which the code's
                    // comment marks as kitchen cooking-complete. Any other mode leaves the stored
                    // print values unchanged.
                    if (rx041i.t.B.ExecuteMode == 0)	//調理完了（厨房）
                    {
                        idtl.F.PrintDate = rx041i.t.PrintDate;
                        idtl.F.PrintTime = rx041i.t.PrintTime;
                    }
                    // CompDateTime joins the 8-digit date and the zero-padded 6-digit time into
                    // one number. A CompTime of 93015 becomes "093015" after the date digits, so
                    // the result equals CompDate * 1000000 + CompTime.
                    if (rx041i.t.Order[i].DStatus == 7)	//完了
                    {
                        idtl.F.CompDate = _currDate;
                        idtl.F.CompTime = _currTime;
                        idtl.F.CompDateTime = Bf.ToInt64(idtl.F.CompDate.ToString("00000000") + idtl.F.CompTime.ToString("000000"));
                    }
                    else
                    {
                        // Any status other than 7 clears the completion fields. A row moved back
                        // out of the completed status therefore loses its completion stamp.
                        idtl.F.CompDate = 0;
                        idtl.F.CompTime = 0;
                        idtl.F.CompDateTime = 0;
                    }
                    // Every row written in this request gets the same update date and time taken
                    // at the start of Rx041Socket, plus the requesting user.
                    idtl.F.UpdateDate = _currDate;         //更新日付
                    idtl.F.UpdateTime = _currTime;     　　//更新時間
                    idtl.F.UpdateUser = rx041i.t.B.ExecUser; //更新オペレータ
                    if (!idtl.Update(update, idtl.F))
                    {
                        // A failed write of the requested row ends the request with code 22.
                        rx041i.h.B = rx041i.SetResult("Rx041", "S", 22, "(rx041iProc:3) ( 注文番号:" + idtl.DispOrderNo(rx041i.t.Order[i].OrderNo, rx041i.t.Order[i].OrderNo2, rx041i.t.Order[i].OrderNo3) + " )");
                        return false;
                    }

                    //ＲＸ１１０用
                    Array.Resize(ref Tx110s.Detail, Tx110s.Detail.Length + 1);
                    // Growing the array by one each time keeps Detail exactly as long as the
                    // number of rows written so far, in write order. The same two lines follow
                    // every later successful row update.
                    Tx110s.Detail[Tx110s.Detail.Length - 1] = idtl.F;

                    //中間コミット
                    update.Commit();
                    // Commits the row just written before the follow-up queries, which read
                    // sibling rows through inqGGroup instead of update, then starts a fresh
                    // transaction for the follow-up writes.
                    update.BeginTransaction();


                    // The follow-up depends on the requested status. For 1, 2, 7 and 9 it may
                    // update other rows of the same OrderNo and OrderNo2, while 8 and any other
                    // value add nothing.
                    switch (rx041i.t.Order[i].DStatus)
                    {
                        case 1:
                            //調理済処理
                            mySql = "Select * From IOrderDetail";
                            // Looks for any row with Recid 0 of the same OrderNo and OrderNo2,
                            // other than the OrderNo3 0 row, whose status is not yet 1. Only
                            // whether a first row exists is tested, so the ordering has no effect.
                            mySql = mySql + " Where IOrderDetail.Company=" + rx041i.t.Company;
                            mySql = mySql + "   And IOrderDetail.Shop=" + rx041i.t.Shop;
                            mySql = mySql + "   And IOrderDetail.OrderNo=" + rx041i.t.Order[i].OrderNo;
                            mySql = mySql + "   And IOrderDetail.OrderNo2=" + rx041i.t.Order[i].OrderNo2;
                            mySql = mySql + "   And(IOrderDetail.OrderNo3<>0)";
                            mySql = mySql + "   And IOrderDetail.DStatus<>1";  //調理済
                            mySql = mySql + "   And IOrderDetail.Recid=0";
                            mySql = mySql + " Order By IOrderDetail.OrderNo3";
                            inqGGroup.ExecuteReader(mySql);
                            // If no such row is found, every nonzero-OrderNo3 row with Recid 0 is
                            // at status 1, so the OrderNo3 0 row is set to 1 too, with its
                            // completion fields cleared. If that row cannot be read, nothing is
                            // written.
                            if (!inqGGroup.Read())
                            {
                                if (idtl1.Get(update, rx041i.t.Company, rx041i.t.Shop, rx041i.t.Order[i].OrderNo, rx041i.t.Order[i].OrderNo2, 0))
                                {
                                    idtl1.F.DStatus = 1;    //調理済
                                    idtl1.F.SKbn = 2;           //外部操作
                                    idtl1.F.CompDate = 0;        //完了日付
                                    idtl1.F.CompTime = 0;        //完了時間
                                    idtl1.F.CompDateTime = 0;    //完了日時Time
                                    idtl1.F.UpdateDate = _currDate;         //更新日付
                                    idtl1.F.UpdateTime = _currTime;         //更新時間
                                    idtl1.F.UpdateUser = rx041i.t.B.ExecUser;   //更新オペレータ
                                    if (!idtl1.Update(update, idtl1.F))
                                    {
                                        // All follow-up write failures use code 12, and the
                                        // Rx041Proc step label in the message tells them apart.
                                        rx041i.h.B = rx041i.SetResult("Rx041", "S", 12, "(Rx041Proc:4) ( 注文番号:" + idtl1.DispOrderNo(rx041i.t.Order[i].OrderNo, rx041i.t.Order[i].OrderNo2, 0) + " )");
                                        return false;
                                    }
                                    //ＲＸ１１０用
                                    Array.Resize(ref Tx110s.Detail, Tx110s.Detail.Length + 1);
                                    Tx110s.Detail[Tx110s.Detail.Length - 1] = idtl1.F;
                                }
                            }
                            inqGGroup.Close();
                            break;

                        case 2: //配膳済
                            // Unlike status 1, this branch makes no sibling check: the OrderNo3 0
                            // row moves to 2 as soon as any request carries status 2. This happens
                            // only while that row is still at 0 or 1, so a row at any other status
                            // is left as it is.
                            if (idtl1.Get(update, rx041i.t.Company, rx041i.t.Shop, rx041i.t.Order[i].OrderNo, rx041i.t.Order[i].OrderNo2, 0))
                            {
                                if (idtl1.F.DStatus == 0 || idtl1.F.DStatus == 1)
                                {
                                    idtl1.F.DStatus = 2;    //配膳済
                                    idtl1.F.SKbn = 2;           //外部操作
                                    idtl1.F.CompDate = 0;        //完了日付
                                    idtl1.F.CompTime = 0;        //完了時間
                                    idtl1.F.CompDateTime = 0;    //完了日時Time
                                    idtl1.F.UpdateDate = _currDate;         //更新日付
                                    idtl1.F.UpdateTime = _currTime;         //更新時間
                                    idtl1.F.UpdateUser = rx041i.t.B.ExecUser;   //更新オペレータ
                                    if (!idtl1.Update(update, idtl1.F))
                                    {
                                        rx041i.h.B = rx041i.SetResult("Rx041", "S", 12, "(Rx041Proc:5) ( 注文番号:" + idtl1.DispOrderNo(rx041i.t.Order[i].OrderNo, rx041i.t.Order[i].OrderNo2, 0) + " )");
                                        return false;
                                    }
                                    //ＲＸ１１０用
                                    Array.Resize(ref Tx110s.Detail, Tx110s.Detail.Length + 1);
                                    Tx110s.Detail[Tx110s.Detail.Length - 1] = idtl1.F;
                                }
                            }
                            break;

                        case 7://完了処理
                            // ReserveUpdate drops to 0 only when the header has a nonzero
                            // ReserveNo, while TableUpdate always drops to 0. Both values travel
                            // to Rx110Send.
                            if (head.F.ReserveNo != 0)
                            {
                                Tx110s.ReserveUpdate = 0;
                            }
                            Tx110s.TableUpdate = 0;

                            //配膳時間がゼロの場合
                            if (head.F.FDeliveryDate == 0)
                            {
                                // A header without a first delivery date takes the request's stamp
                                // pair, which gives the limit computation below a base to start
                                // from.
                                head.F.FDeliveryDate = _currDate;
                                head.F.FDeliveryTime = _currTime;
                            }

                            // The limit is computed at most once. It needs a positive LimitCount,
                            // both LimitDate and LimitTime still 0, and company flag Flg[4] at 0,
                            // which the code's comment marks as automatic limit computation.
                            // Otherwise any existing limit is kept.
                            if (head.F.LimitCount > 0)
                            {
                                if (head.F.LimitDate == 0 && head.F.LimitTime == 0)
                                {
                                    if (company.F.Flg[4] == 0)    //制限時間を自動算出する
                                    {
                                        // Parses the text that Bf.SetDate and Bf.SetTime build
                                        // from the delivery pair, then adds LimitCount minutes.
                                        // For example, a delivery time of 093015 with LimitCount
                                        // 90 gives 11:00:15, which is stored below as LimitTime
                                        // 110059. The date part rolls over when the minutes pass
                                        // midnight.
                                        DateTime normalOut = DateTime.Parse(Bf.SetDate(20, head.F.FDeliveryDate) + " " + Bf.SetTime(20, head.F.FDeliveryTime));
                                        DateTime normalLimit = normalOut.AddMinutes(head.F.LimitCount);
                                        // Set only while SFlg6 is still 0. SFlg7 keeps the
                                        // delivery time with its seconds zeroed: 93015 is padded
                                        // to "093015", cut to "0930" and extended to "093000",
                                        // giving 93000.
                                        if (head.F.SFlg6 == 0)  //遅延コード適用日 
                                        {
                                            head.F.SFlg6 = head.F.FDeliveryDate;  //遅延コード適用日
                                            head.F.SFlg7 = Bf.ToInt32(head.F.FDeliveryTime.ToString("000000").Substring(0, 4) + "00");  //遅延コード適用時間
                                        }
                                        // LimitDate takes the year, month and day digits of the
                                        // computed moment. LimitTime takes its hour and minute
                                        // followed by a fixed 59, so the seconds of the computed
                                        // moment are dropped.
                                        head.F.LimitDate = Bf.ToInt32(normalLimit.Year.ToString("0000") + normalLimit.Month.ToString("00") + normalLimit.Day.ToString("00"));//制　服時間　日付
                                        head.F.LimitTime = Bf.ToInt32(normalLimit.Hour.ToString("00") + normalLimit.Minute.ToString("00") + "59");   //制限時間　時刻
                                    }
                                }
                            }
                            // Reads the goods record of the requested row's DGoods through
                            // inqDStatus. The return value is not checked.
                            goods.Get(inqDStatus, idtl.F.Company, idtl.F.DGoods);
                            // When the requested row's goods group is 5 or 6, which the code's
                            // comments mark as staple or side dish, every other nonzero-OrderNo3
                            // row of the same OrderNo and OrderNo2 not yet at 7 is completed too,
                            // with the requested row's completion stamp.
                            if (goods.F.GGroup == 5 || goods.F.GGroup == 6)    //商品集計区分=主食or副食の場合
                            {
                                mySql = "Select *From IOrderDetail";
                                mySql = mySql + " Where IOrderDetail.Company=" + rx041i.t.Company;
                                mySql = mySql + "   And IOrderDetail.Shop=" + rx041i.t.Shop;
                                mySql = mySql + "   And IOrderDetail.OrderNo=" + rx041i.t.Order[i].OrderNo;
                                mySql = mySql + "   And IOrderDetail.OrderNo2=" + rx041i.t.Order[i].OrderNo2;
                                mySql = mySql + "   And(IOrderDetail.OrderNo3<>0)";
                                mySql = mySql + "   And IOrderDetail.DStatus<>7";
                                mySql = mySql + "   And IOrderDetail.Recid=0";
                                inqGGroup.ExecuteReader(mySql);
                                while (inqGGroup.Read())
                                {
                                    // Each matched row is rebuilt from the reader, stamped and
                                    // written through update while inqGGroup stays positioned on
                                    // its result set. If an update fails, the finally block closes
                                    // the reader.
                                    idtl1.F = idtl1.DataToStruct(inqGGroup);
                                    idtl1.F.DStatus = 7;    //完了 
                                    idtl1.F.SKbn = 2;           //外部操作
                                    idtl1.F.CompDate = idtl.F.CompDate;        //完了日付
                                    idtl1.F.CompTime = idtl.F.CompTime;        //完了時間
                                    // Uses the same 14-digit join as the requested row, so for
                                    // every row in this batch CompDateTime equals CompDate *
                                    // 1000000 + CompTime.
                                    idtl1.F.CompDateTime = Bf.ToInt64(idtl1.F.CompDate.ToString("00000000") + idtl1.F.CompTime.ToString("000000"));    //完了日時Time
                                    idtl1.F.UpdateDate = _currDate;         //更新日付
                                    idtl1.F.UpdateTime = _currTime;         //更新時間
                                    idtl1.F.UpdateUser = rx041i.t.B.ExecUser;   //更新オペレータ
                                    if (!idtl1.Update(update, idtl1.F))
                                    {
                                        rx041i.h.B = rx041i.SetResult("Rx041", "S", 12, "(Rx041Proc:5) ( 注文番号:" + idtl1.DispOrderNo(rx041i.t.Order[i].OrderNo, rx041i.t.Order[i].OrderNo2, 0) + " )");
                                        return false;
                                    }
                                    //ＲＸ１１０用
                                    Array.Resize(ref Tx110s.Detail, Tx110s.Detail.Length + 1);
                                    Tx110s.Detail[Tx110s.Detail.Length - 1] = idtl1.F;
                                }
                                inqGGroup.Close();
                            }
                            else
                            {
                                // For any other goods group, the follow-up concerns only the
                                // OrderNo3 0 row, and it is skipped when the request itself names
                                // that row.
                                if (rx041i.t.Order[i].OrderNo3 != 0)
                                {
                                    // The result of this Get is not checked here. idtl1.GetStatus
                                    // decides further down whether anything is written.
                                    idtl1.Get(update, rx041i.t.Company, rx041i.t.Shop, rx041i.t.Order[i].OrderNo, rx041i.t.Order[i].OrderNo2, 0);
                                    // Checks whether any nonzero-OrderNo3 row other than the
                                    // requested one is still not at 7.
                                    mySql = "Select *From IOrderDetail";
                                    mySql = mySql + " Where IOrderDetail.Company=" + rx041i.t.Company;
                                    mySql = mySql + "   And IOrderDetail.Shop=" + rx041i.t.Shop;
                                    mySql = mySql + "   And IOrderDetail.OrderNo=" + rx041i.t.Order[i].OrderNo;
                                    mySql = mySql + "   And IOrderDetail.OrderNo2=" + rx041i.t.Order[i].OrderNo2;
                                    mySql = mySql + "   And(IOrderDetail.OrderNo3<>0 And IOrderDetail.OrderNo3<>" + rx041i.t.Order[i].OrderNo3 + ")";
                                    mySql = mySql + "   And IOrderDetail.DStatus<>7";
                                    mySql = mySql + "   And IOrderDetail.Recid=0";
                                    inqGGroup.ExecuteReader(mySql);
                                    // If none remains and the OrderNo3 0 row is itself in group 5
                                    // or 6, it is completed with the requested row's stamp.
                                    // Otherwise its status stays, though it is still rewritten
                                    // below with fresh update fields.
                                    if (!inqGGroup.Read())
                                    {
                                        if (idtl1.F.GGroup == 5 || idtl1.F.GGroup == 6)    //商品集計区分=主食or副食の場合
                                        {
                                            idtl1.F.DStatus = 7;    //完了 
                                            idtl1.F.SKbn = 2;           //外部操作
                                            idtl1.F.CompDate = idtl.F.CompDate;        //完了日付
                                            idtl1.F.CompTime = idtl.F.CompTime;        //完了時間
                                            idtl1.F.CompDateTime = idtl.F.CompDateTime;    //完了日時
                                        }
                                    }
                                    inqGGroup.Close();

                                    // The latest completion goes into CCompDate and CCompTime.
                                    // They start from the requested row's stamp, and then the
                                    // first row of the completed siblings, ordered by CompDate
                                    // descending, replaces them if it is later.
                                    mySql = "Select *From IOrderDetail";
                                    mySql = mySql + " Where IOrderDetail.Company=" + rx041i.t.Company;
                                    mySql = mySql + "   And IOrderDetail.Shop=" + rx041i.t.Shop;
                                    mySql = mySql + "   And IOrderDetail.OrderNo=" + rx041i.t.Order[i].OrderNo;
                                    mySql = mySql + "   And IOrderDetail.OrderNo2=" + rx041i.t.Order[i].OrderNo2;
                                    mySql = mySql + "   And(IOrderDetail.OrderNo3<>0 And IOrderDetail.OrderNo3<>" + rx041i.t.Order[i].OrderNo3 + ")";
                                    mySql = mySql + "   And IOrderDetail.DStatus=7";
                                    mySql = mySql + "   And IOrderDetail.Recid=0";
                                    mySql = mySql + "   And IOrderDetail.CompDate<>0";
                                    mySql = mySql + " Order By CompDate desc";
                                    if (idtl1.F.GGroup == 5 || idtl1.F.GGroup == 6)    //商品集計区分=主食or副食の場合
                                    {
                                        idtl1.F.CCompDate = idtl.F.CompDate;        //最遅完了日付
                                        idtl1.F.CCompTime = idtl.F.CompTime;        //最遅完了時間
                                    }
                                    inqGGroup.ExecuteReader(mySql);
                                    if (inqGGroup.Read())
                                    {
                                        up_idtl.F = up_idtl.DataToStruct(inqGGroup);
                                        if (idtl1.F.GGroup == 5 || idtl1.F.GGroup == 6)    //商品集計区分=主食or副食の場合
                                        {
                                            // The date is compared first, and the time only breaks
                                            // a tie. For example, with equal dates a sibling
                                            // CompTime of 103000 replaces a start value of 101500.
                                            if (idtl1.F.CCompDate < up_idtl.F.CompDate || (idtl1.F.CCompDate == up_idtl.F.CompDate && idtl1.F.CCompTime < up_idtl.F.CompTime))
                                            {
                                                idtl1.F.CCompDate = up_idtl.F.CompDate;        //最遅完了日付
                                                idtl1.F.CCompTime = up_idtl.F.CompTime;        //最遅完了時間
                                            }
                                        }
                                    }
                                    inqGGroup.Close();

                                    // The same pattern in ascending order fills FCompDate and
                                    // FCompTime with the earliest completion. A sibling replaces
                                    // the requested row's stamp only when its date is earlier, or
                                    // when the dates are equal and its time is earlier.
                                    mySql = "Select *From IOrderDetail";
                                    mySql = mySql + " Where IOrderDetail.Company=" + rx041i.t.Company;
                                    mySql = mySql + "   And IOrderDetail.Shop=" + rx041i.t.Shop;
                                    mySql = mySql + "   And IOrderDetail.OrderNo=" + rx041i.t.Order[i].OrderNo;
                                    mySql = mySql + "   And IOrderDetail.OrderNo2=" + rx041i.t.Order[i].OrderNo2;
                                    mySql = mySql + "   And(IOrderDetail.OrderNo3<>0 And IOrderDetail.OrderNo3<>" + rx041i.t.Order[i].OrderNo3 + ")";
                                    mySql = mySql + "   And IOrderDetail.DStatus=7";
                                    mySql = mySql + "   And IOrderDetail.Recid=0";
                                    mySql = mySql + "   And IOrderDetail.CompDate<>0";
                                    mySql = mySql + " Order By IOrderDetail.CompDate";
                                    if (idtl1.F.GGroup == 5 || idtl1.F.GGroup == 6)    //商品集計区分=主食or副食の場合
                                    {
                                        idtl1.F.FCompDate = idtl.F.CompDate;        //最早完了日付
                                        idtl1.F.FCompTime = idtl.F.CompTime;        //最早完了時間
                                    }
                                    inqGGroup.ExecuteReader(mySql);
                                    if (inqGGroup.Read())
                                    {
                                        up_idtl.F = up_idtl.DataToStruct(inqGGroup);
                                        if (idtl1.F.GGroup == 5 || idtl1.F.GGroup == 6)    //商品集計区分=主食or副食の場合
                                        {
                                            if (idtl1.F.FCompDate > up_idtl.F.CompDate || (idtl1.F.FCompDate == up_idtl.F.CompDate && idtl1.F.FCompTime > up_idtl.F.CompTime))
                                            {
                                                idtl1.F.FCompDate = up_idtl.F.CompDate;        //最早完了日付
                                                idtl1.F.FCompTime = up_idtl.F.CompTime;        //最早完了時間
                                            }
                                        }
                                    }
                                    inqGGroup.Close();

                                    // The OrderNo3 0 row is written only when idtl1.GetStatus is
                                    // true. SKbn and the update fields are refreshed even when no
                                    // status or completion value changed.
                                    if (idtl1.GetStatus)
                                    {
                                        idtl1.F.SKbn = 2;           //外部操作
                                        idtl1.F.UpdateDate = _currDate;         //更新日付
                                        idtl1.F.UpdateTime = _currTime;         //更新時間
                                        idtl1.F.UpdateUser = rx041i.t.B.ExecUser;   //更新オペレータ
                                        if (!idtl1.Update(update, idtl1.F))
                                        {
                                            rx041i.h.B = rx041i.SetResult("Rx041", "S", 12, "(Rx041Proc:6) ( 注文番号:" + idtl1.DispOrderNo(rx041i.t.Order[i].OrderNo, rx041i.t.Order[i].OrderNo2, 0) + " )");
                                            return false;
                                        }
                                        //ＲＸ１１０用
                                        Array.Resize(ref Tx110s.Detail, Tx110s.Detail.Length + 1);
                                        Tx110s.Detail[Tx110s.Detail.Length - 1] = idtl1.F;
                                    }
                                }
                            }
                            break;

                        case 9:
                            // Handles ReserveUpdate and TableUpdate the same way as status 7. The
                            // OrderNo3 0 row is set to 9 only when no nonzero-OrderNo3 row other
                            // than the requested one is still at a status other than 9. Its
                            // completion fields are left untouched.
                            if (head.F.ReserveNo != 0)
                            {
                                Tx110s.ReserveUpdate = 0;
                            }
                            Tx110s.TableUpdate = 0;

                            mySql = "Select * From IOrderDetail";
                            mySql = mySql + " Where IOrderDetail.Company=" + rx041i.t.Company;
                            mySql = mySql + "   And IOrderDetail.Shop=" + rx041i.t.Shop;
                            mySql = mySql + "   And IOrderDetail.OrderNo=" + rx041i.t.Order[i].OrderNo;
                            mySql = mySql + "   And IOrderDetail.OrderNo2=" + rx041i.t.Order[i].OrderNo2;
                            mySql = mySql + "   And(IOrderDetail.OrderNo3<>0 And IOrderDetail.OrderNo3<>" + rx041i.t.Order[i].OrderNo3 + ")";
                            mySql = mySql + "   And IOrderDetail.DStatus<>9";   //取下げ済以外
                            mySql = mySql + "   And Recid=0";
                            mySql = mySql + " Order By OrderNo3";
                            inqGGroup.ExecuteReader(mySql);
                            if (!inqGGroup.Read())
                            {
                                if (idtl1.Get(update, rx041i.t.Company, rx041i.t.Shop, rx041i.t.Order[i].OrderNo, rx041i.t.Order[i].OrderNo2, 0))
                                {
                                    idtl1.F.DStatus = 9;    //取下済
                                    idtl1.F.SKbn = 2;           //外部操作
                                    idtl1.F.UpdateDate = _currDate;         //更新日付
                                    idtl1.F.UpdateTime = _currTime;         //更新時間
                                    idtl1.F.UpdateUser = rx041i.t.B.ExecUser;   //更新オペレータ
                                    if (!idtl1.Update(update, idtl1.F))
                                    {
                                        rx041i.h.B = rx041i.SetResult("Rx041", "S", 12, "(Rx041Proc:7) ( 注文番号:" + idtl1.DispOrderNo(rx041i.t.Order[i].OrderNo, rx041i.t.Order[i].OrderNo2, 0) + " )");
                                        return false;
                                    }
                                    //ＲＸ１１０用
                                    Array.Resize(ref Tx110s.Detail, Tx110s.Detail.Length + 1);
                                    Tx110s.Detail[Tx110s.Detail.Length - 1] = idtl1.F;
                                }
                            }
                            inqGGroup.Close();
                            break;

                        // Status 8 needs no follow-up beyond the row update already done above.
                        case 8:
                            break;
                    }

                    //中間コミット
                    update.Commit();
                    // Commits each order's follow-up writes before the next order starts, so a
                    // failure on a later order keeps the earlier orders' changes.
                    update.BeginTransaction();
                }


                //最遅完了時刻更新
                if (rx041i.t.Order.Length > 0)
                {
                    // Runs only when the Order array is non-empty. head still holds the header
                    // read in the loop's last pass, while this query keys on the first order's
                    // OrderNo. It picks the row with the smallest DDateTime among rows with Recid
                    // 0, GGroup not 7 and status 1 or 2.
                    mySql = "Select IOrderDetail.DDate, IOrderDetail.DTime From IOrderDetail";
                    mySql = mySql + " Where IOrderDetail.Company=" + rx041i.t.Company;
                    mySql = mySql + "   And IOrderDetail.Shop=" + rx041i.t.Shop;
                    mySql = mySql + "   And IOrderDetail.OrderNo=" + rx041i.t.Order[0].OrderNo;
                    mySql = mySql + "   And(IOrderDetail.GGroup<>7)";
                    mySql = mySql + "   And(IOrderDetail.DStatus In(1, 2))";
                    mySql = mySql + "   And IOrderDetail.Recid=0";
                    mySql = mySql + " Order By IOrderDetail.DDateTime LIMIT 1";
                    inqGGroup.ExecuteReader(mySql);
                    if (inqGGroup.Read())
                    {
                        head.F.UDeliveryDate = inqGGroup.ToInt32(0);	//予測配膳日付
                        head.F.UDeliveryTime = inqGGroup.ToInt32(1);	//予測配膳時間
                    }
                    else
                    {
                        // With no such row, both predicted delivery fields are cleared to 0.
                        head.F.UDeliveryDate = 0;	//予測配膳日付
                        head.F.UDeliveryTime = 0;	//予測配膳時間
                    }
                    inqGGroup.Close();

                    head.F.UpdateDate = _currDate;         //更新日付
                    head.F.UpdateTime = _currTime;         //更新時間
                    head.F.UpdateUser = rx041i.t.B.ExecUser;   //更新オペレータ
                    // This header write also saves the FDeliveryDate, LimitDate, LimitTime, SFlg6
                    // and SFlg7 values set in the status 7 branch.
                    if (!head.Update(update, head.F))
                    {
                        rx041i.h.B = rx041i.SetResult("Rx041", "S", 12, "(Rx041Proc:8) ( 注文番号:" + head.DispOrderNo() + " )");
                        return false;
                    }

                    //中間コミット
                    update.Commit();
                    update.BeginTransaction();
                }


                //ＲＸ１１０用
                Tx110s.Head = head.F;
                // Tx110s gets the final header, an empty Query array and the transaction name
                // Rx040, and runs on a thread pool thread. Rx041Proc returns without waiting for
                // it, and only this success path queues it.
                Tx110s.Query = new string[0];
                Tx110s.Trans = "Rx040";
                ThreadPool.QueueUserWorkItem(new WaitCallback(Tx110s.Execute));

                return retCode;
            }
            catch (Exception e)
            {
                // Any exception during processing is logged and reported with code 9999 and its
                // message. Returning false makes Rx041Socket roll back the uncommitted part.
                Bf.Errorlog(e);
                rx041i.h.B = rx041i.SetResult("Rx041", "S", 9999, e.Message);	//要求元
                return false;
            }
            finally
            {
                // Both readers are closed on every exit, including the early false returns, even
                // when a branch has already closed inqGGroup.
                inqGGroup.Close();
                inqDStatus.Close();
            }
        }
    }
}
