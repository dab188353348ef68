/*
 * Handles one delivery-report request arriving on a socket and writes the result back to the
 * sender. Rx040Socket parses the request into an Rx040i, copies its transaction id into the reply
 * header and records the caller's login. It then opens a BData transaction and hands it to
 * Rx040Proc, which updates the reported order-detail row, cascades the status to the order's base
 * row (OrderNo3 = 0) where the status allows, and recalculates delivery fields on the order head.
 * Rx040Proc commits after each stage and starts a new transaction, so the caller's final commit or
 * rollback covers only the last stage. Once the head is saved, Rx040Proc queues an Rx110Send on
 * the thread pool.
 */
using System;
using System.Diagnostics;
using System.IO.Ports;
using System.Text;
using GalviRen;
using GalviRen.Data;
using GalviRen.Common;
using GalviRen.Interface;

namespace GalviRen.Server
{
//	加盟店納品報告
//
	public class Rx040s
    {
		/// <summary>
		/// Caller's address and port, kept for the start and completion log lines.
		/// </summary>
		private string _currAddress = "";
		private string _currPort    = "";
		/// <summary>
		/// Timestamp for the current request, refreshed when each request starts; used for every
		/// Update, Comp and FDelivery stamp.
		/// </summary>
		private int    _currDate    = 0;
		private int    _currTime    = 0;
		/// <summary>
		/// Created only when OnlineDefine.DebugWatch is on, and read again only under the same
		/// flag.
		/// </summary>
		private Stopwatch _sw       = null;
        /// <summary>
        /// Static, so requests on every instance of this class run one at a time; this also keeps
        /// the shared timestamp and address fields consistent for the request in progress.
        /// </summary>
        private static object thisLock = new object();

        public Rx040s()
		{
           // Gives the timestamp fields a value before the first request; Rx040Socket overwrites
           // them.
           _currDate=Bf.SysDate();
		   _currTime=Bf.SysTime();
		}
//
//		UDP受信
//
		public void Rx040Socket(Sockets ssocket,StringBuilder requestData)
		{
            // The whole request, including the reply send, runs inside the lock.
            lock (thisLock)
            {
                if (OnlineDefine.DebugWatch)
                {
                    _sw = new Stopwatch();
                    _sw.Start();
                }
                BData update = new BData();
                Rx040i rx040i = new Rx040i();

                try
                {
                    StringBuilder inxString = new StringBuilder("");

                    _currDate = Bf.SysDate();
                    _currTime = Bf.SysTime();
                    // Both casts throw if the remote endpoint is not an IPEndPoint; the catch
                    // below then sends a 9999 reply.
                    _currAddress = ((System.Net.IPEndPoint)ssocket.WorkSockets.RemoteEndPoint).Address.ToString();
                    _currPort = ((System.Net.IPEndPoint)ssocket.WorkSockets.RemoteEndPoint).Port.ToString();
                    OnlineDefine.Console.Display("Rx040.Proc Start   .IP=" + _currAddress + ".Port=" + _currPort);
                    Bf.Putfile(Bf.EventType.Normal, "Rx040.Proc Start   .IP=" + _currAddress + ".Port=" + _currPort);
                    //
                    rx040i.Rx040tToStruct(requestData);
                    // The reply header echoes the request's transaction, and its result fields
                    // start empty. A successful reply therefore carries empty result fields, and a
                    // failure overwrites them through SetResult.
                    rx040i.h.B.Transaction = rx040i.t.B.Transaction;
                    rx040i.h.B.ResultType = "";
                    rx040i.h.B.ResultCode = 0;
                    rx040i.h.B.ResultMessage = "";
                    //
                    CSLogin.Update(rx040i.t.B.X1,
                        _currAddress,
                        _currPort,
                        rx040i.t.B.ExecCompany,
                        rx040i.t.B.ExecShop,
                        rx040i.t.B.ExecUser,
                        OnlineDefine.RequestPort,
                        (int)rx040i.t.B.ExecuteMode);
                    //
                    update.Open();
                    // Rx040Proc commits and reopens this transaction several times, so the commit
                    // or rollback below reaches only the work done after its last
                    // BeginTransaction.
                    update.BeginTransaction();
                    //
                    //処理の実行
                    //
                    bool blRC = false;
                    // On false, Rx040Proc has already written the error result into rx040i.h.B.
                    blRC = Rx040Proc(ssocket, update, rx040i);
                    if (blRC)
                    {
                        update.Commit();
                        update.Close();
                    }
                    else
                    {
                        update.Rollback();
                        // The connection is closed on both paths before the reply is sent.
                        update.Close();
                    }
                    //
                    //データの返信
                    //
                    ssocket.Send(rx040i.Rx040hToString(), false);
                    //
                    string elapsed = "";
                    if (OnlineDefine.DebugWatch)
                    {
                        _sw.Stop();
                        elapsed = "/Elaps(mmSec) = " + _sw.ElapsedMilliseconds;
                    }
                    OnlineDefine.Console.Display("Rx040.Proc Complete.IP=" + _currAddress + ".Port=" + _currPort + ".OrderNo=" + rx040i.t.OrderNo + elapsed);
                    Bf.Putfile(Bf.EventType.Normal, "Rx040.Proc Complete.IP=" + _currAddress + ".Port=" + _currPort + ".OrderNo=" + rx040i.t.OrderNo + elapsed);
                }
                catch (Exception ex)
                {
                    Bf.Errorlog(ex);
                    // Replies with result type S and code 9999, using the exception message as the
                    // text.
                    ssocket.Send(rx040i.SetResultString("Rx040", "S", 9999, ex.Message), false);
                }
            }
       }
//
//		Rx040(納品報告)
//
		public bool Rx040Proc(Sockets ssocket,BData update,Rx040i rx040i)
		{
			// Each step overwrites blRC, and every failure returns at once after writing a result
			// with its own code and step tag into rx040i.h.B.
			bool blRC = true;
			string sql = "";
			// Separate BData used only for the select queries; writes go through the caller's
			// update.
			BData inxRead = new BData();
			IOrderHead ioh = new IOrderHead();
			IOrderDetail iod = new IOrderDetail();
			// Holds the order's base row (OrderNo3 = 0), which the status cascade below may
			// update.
			IOrderDetail iodb = new IOrderDetail();
			LCompany lc = new LCompany();
			LGoods  lg = new LGoods();
			try
            {
                Rx110Send rx110 = new Rx110Send();
                rx110.Head = new IOrderHead.StructIOrderHead();
                // Starts empty and gains one element for each detail row appended below; the
                // finished array is sent by the queued Rx110Send.
                rx110.Detail = new IOrderDetail.StructIOrderDetail[0];
                //
                //会社レコードの取得
                //
                blRC = lc.Get(update, rx040i.t.B.ExecCompany);
                // An unknown executing company stops processing with code 40 before any order data
                // is read.
                if (!blRC)
                {
                    rx040i.h.B = rx040i.SetResult("Rx040", "S", 40, "(Rx040Proc:0) ( 会社:" + rx040i.t.B.ExecCompany + " )");
                    return blRC = false;
                }
                //
                //Head取得
                //
                blRC = ioh.Get(update,
                    rx040i.t.Company,
                    rx040i.t.Shop,
                    rx040i.t.OrderNo);
                if (!blRC)
                {
                    rx040i.h.B = rx040i.SetResult("Rx040", "S", 10, "(Rx040Proc:1) ( 注文番号:" + ioh.DispOrderNo(rx040i.t.OrderNo) + " )");
                    return blRC = false;
                }
                //
                //明細を取得する
                //
                blRC = iod.Get(update,
                    rx040i.t.Company,
                    rx040i.t.Shop,
                    rx040i.t.OrderNo,
                    rx040i.t.OrderNo2,
                    rx040i.t.OrderNo3);
                if (!blRC)
                {
                    rx040i.h.B = rx040i.SetResult("Rx040", "S", 20, "(Rx040Proc:2) ( 注文番号:" + iod.DispOrderNo(rx040i.t.OrderNo, rx040i.t.OrderNo2, rx040i.t.OrderNo3) + " )");
                    return blRC = false;
                }
                //
                //明細を更新する
                //
                iod.F.DStatus = rx040i.t.DStatus;
                iod.F.PrintDate = rx040i.t.PrintDate;
                iod.F.PrintTime = rx040i.t.PrintTime;

                //納品を完了するで、完了うぃつけます。
                if (rx040i.t.DStatus == 7)
                {
                    // Only status 7 stamps completion fields, so a later report with another
                    // status keeps whatever completion stamp the row already holds.
                    iod.F.CompDate = _currDate;
                    iod.F.CompTime = _currTime;
                    // The date and time are zero-padded to 8 and 6 digits and joined into one
                    // 14-digit number; for example, time 93005 becomes "093005" after the eight
                    // date digits.
                    iod.F.CompDateTime = Bf.ToInt64(_currDate.ToString("00000000") + _currTime.ToString("000000"));
                }


                iod.F.UpdateDate = _currDate;
                iod.F.UpdateTime = _currTime;
                iod.F.UpdateUser = rx040i.t.B.ExecUser;

                blRC = iod.Update(update, iod.F);
                if (!blRC)
                {
                    rx040i.h.B = rx040i.SetResult("Rx040", "S", 22, "(Rx040Proc:3) ( 注文番号:" + iod.DispOrderNo(rx040i.t.OrderNo, rx040i.t.OrderNo2, rx040i.t.OrderNo3) + " )");
                    return blRC = false;
                }

                // The array grows by one for each saved row, so it lists rows in the order they
                // were written.
                Array.Resize(ref rx110.Detail, rx110.Detail.Length + 1);
                rx110.Detail[rx110.Detail.Length - 1] = iod.F;

                //
                //発注伝票を更新する(一括トランザクション)
                //
                update.Commit();
                update.BeginTransaction();
                switch (rx040i.t.DStatus)
                {
                    // Status 1: the base row is set to 1 only when no other numbered row in the
                    // same OrderNo/OrderNo2 still has a different status.
                    case 1:
                        //
                        //他倉庫行の取得
                        //
                        sql = "Select * From IOrderDetail";
                        sql += " Where IOrderDetail.Company=" + rx040i.t.Company;
                        sql += "   And IOrderDetail.Shop=" + rx040i.t.Shop;
                        sql += "   And IOrderDetail.OrderNo=" + rx040i.t.OrderNo;
                        sql += "   And IOrderDetail.OrderNo2=" + rx040i.t.OrderNo2;
                        // The reported row has just been set to 1, so this filter does not match
                        // it.
                        sql += "   And(IOrderDetail.OrderNo3<>0)";
                        sql += "   And IOrderDetail.DStatus<>1";
                        sql += "   And Recid=0";
                        sql += " Order By OrderNo3";
                        inxRead.ExecuteReader(sql);
                        // If the read finds a row, some branch row is still not at status 1, and
                        // the base row is left unchanged.
                        if (inxRead.Read() == false)
                        {
                            //
                            //仕入時本ステータスを商品ステータスに設定する。
                            //
                            blRC = iodb.Get(update,
                                rx040i.t.Company,
                                rx040i.t.Shop,
                                rx040i.t.OrderNo,
                                rx040i.t.OrderNo2,
                                0);
                            // A missing base row is skipped without an error; blRC is reassigned
                            // later by the head update.
                            if (blRC)
                            {
                                iodb.F.DStatus = 1;
                                iodb.F.UpdateDate = _currDate;
                                iodb.F.UpdateTime = _currTime;
                                iodb.F.UpdateUser = rx040i.t.B.ExecUser;
                                blRC = iodb.Update(update, iodb.F);
                                if (!blRC)
                                {
                                    rx040i.h.B = rx040i.SetResult("Rx040", "S", 12, "(Rx040Proc:4) ( 注文番号:" + iodb.DispOrderNo(rx040i.t.OrderNo, rx040i.t.OrderNo2, 0) + " )");
                                    return blRC = false;
                                }

                                Array.Resize(ref rx110.Detail, rx110.Detail.Length + 1);
                                rx110.Detail[rx110.Detail.Length - 1] = iodb.F;
                            }
                        }
                        inxRead.Close();
                        break;
                    // Status 2 sets the base row to 2 at once, without checking the other branch
                    // rows.
                    case 2:
                        blRC = iodb.Get(update,
                            rx040i.t.Company,
                            rx040i.t.Shop,
                            rx040i.t.OrderNo,
                            rx040i.t.OrderNo2,
                            0);
                        if (blRC)
                        {
                            iodb.F.DStatus = 2;
                            iodb.F.UpdateDate = _currDate;
                            iodb.F.UpdateTime = _currTime;
                            iodb.F.UpdateUser = rx040i.t.B.ExecUser;
                            blRC = iodb.Update(update, iodb.F);
                            if (!blRC)
                            {
                                rx040i.h.B = rx040i.SetResult("Rx040", "S", 12, "(Rx040Proc:5) ( 注文番号:" + iodb.DispOrderNo(rx040i.t.OrderNo, rx040i.t.OrderNo2, 0) + " )");
                                return blRC = false;
                            }

                            Array.Resize(ref rx110.Detail, rx110.Detail.Length + 1);
                            rx110.Detail[rx110.Detail.Length - 1] = iodb.F;
                        }
                        //
                        //副商品を主商品ステータスに合わせる
                        if (rx040i.t.SGoods != 0)
                        {
                            sql = "Update iOrderDetail Set ";
                            sql += " DStatus=2";
                            sql += ",UpdateDate=" + _currDate;
                            sql += ",UpdateTime=" + _currTime;
                            sql += ",UpdateUser=" + rx040i.t.B.ExecUser;
                            sql += " Where Company=" + rx040i.t.Company;
                            sql += "   And Shop=" + rx040i.t.Shop;
                            sql += "   And OrderNo=" + rx040i.t.OrderNo;
                            sql += "   And DGoods=" + rx040i.t.SGoods;
                            blRC = update.Execute(sql);
                            if (!blRC)
                            {
                                rx040i.h.B = rx040i.SetResult("Rx040", "S", 12, "(Rx040Proc:5) ( 注文番号:" + iodb.DispOrderNo(rx040i.t.OrderNo, rx040i.t.OrderNo2, 0) + " )");
                                return blRC = false;
                            }

                            Array.Resize(ref rx110.Detail, rx110.Detail.Length + 1);
                            rx110.Detail[rx110.Detail.Length - 1] = iodb.F;
                        }
                        //
                        break;
                    // Status 7 first sets the head's first-delivery stamp and time limit, then may
                    // complete the base row.
                    case 7:
                        //
                        //自動納品基準日時を立てる
                        //
                        if (ioh.F.FDeliveryDate == 0)
                        {
                            ioh.F.FDeliveryDate = _currDate;
                            ioh.F.FDeliveryTime = _currTime;

                            // A limit is computed only when LimitCount is positive and no limit
                            // date or time is set yet.
                            if (ioh.F.LimitCount > 0)
                            {
                                if (ioh.F.LimitDate == 0 && ioh.F.LimitTime == 0)
                                {
                                    //納品完了時間設定が０なら、
                                    if (lc.F.Flg[4] == 0)
                                    {
                                        DateTime t = DateTime.Parse(Bf.SetDate(20, ioh.F.FDeliveryDate) + " " + Bf.SetTime(20, ioh.F.FDeliveryTime));
                                        // LimitCount is added as minutes, so DateTime handles any
                                        // day rollover. For example, a start of 23:50:00 plus 30
                                        // gives 00:20:00 on the next day, and LimitTime is stored
                                        // as the integer 2000 because leading zeros are lost in
                                        // the int.
                                        DateTime t2 = t.AddMinutes(ioh.F.LimitCount);
                                        // Rebuilt as yyyyMMdd and HHmmss digit strings and then
                                        // converted to integers.
                                        ioh.F.LimitDate = Bf.ToInt32(t2.Year.ToString("0000") + t2.Month.ToString("00") + t2.Day.ToString("00"));
                                        ioh.F.LimitTime = Bf.ToInt32(t2.Hour.ToString("00") + t2.Minute.ToString("00") + t2.Second.ToString("00"));
                                    }
                                    if (lc.F.Flg[4] == 1)
                                    {
                                        DateTime t = DateTime.Parse(Bf.SetDate(20, ioh.F.ComingDate) + " " + Bf.SetTime(20, ioh.F.ComingTime));
                                        DateTime t2 = t.AddMinutes(ioh.F.LimitCount);
                                        ioh.F.LimitDate = Bf.ToInt32(t2.Year.ToString("0000") + t2.Month.ToString("00") + t2.Day.ToString("00"));
                                        ioh.F.LimitTime = Bf.ToInt32(t2.Hour.ToString("00") + t2.Minute.ToString("00") + t2.Second.ToString("00"));
                                    }
                                }
                            }
                        }
                        //
                        //商品が出庫したら、発注商品を確認して、同じに処理する。発注商品もこっちの商品も出庫したら、
                        //相手を完了に処理する。
                        //
                        //便ヘッドへ反映
                        sql = "Select *From IOrderDetail" +
                            " Where IOrderDetail.Company=" + rx040i.t.Company +
                            "   And IOrderDetail.Shop=" + rx040i.t.Shop +
                            "   And IOrderDetail.OrderNo=" + rx040i.t.OrderNo +
                            "   And IOrderDetail.OrderNo2=" + rx040i.t.OrderNo2 +
                            "   And(IOrderDetail.OrderNo3<>0 And IOrderDetail.OrderNo3<>" + rx040i.t.OrderNo3 + ")" +
                            "   And IOrderDetail.DStatus<>7" +
                            "   And Recid=0" +
                            " Order By OrderNo3";
                        inxRead.ExecuteReader(sql);
                        // The base row is completed only when every other branch row already has
                        // status 7.
                        if (inxRead.Read() == false)
                        {
                            blRC = iodb.Get(update,
                                rx040i.t.Company,
                                rx040i.t.Shop,
                                rx040i.t.OrderNo,
                                rx040i.t.OrderNo2,
                                0);
                            if (blRC)
                            {
                                // A base row whose GGroup is 7 is never set to 7 here.
                                if (iodb.F.GGroup != 7)
                                {
                                    iodb.F.DStatus = 7;
                                    // Copies the completion stamp that was set on the reported row
                                    // earlier in this method, since DStatus 7 takes that branch.
                                    iodb.F.CompDate = iod.F.CompDate;
                                    iodb.F.CompTime = iod.F.CompTime;
                                    iodb.F.CompDateTime = Bf.ToInt64(iodb.F.CompDate.ToString("00000000") + iodb.F.CompTime.ToString("000000"));
                                    iodb.F.UpdateDate = _currDate;
                                    iodb.F.UpdateTime = _currTime;
                                    iodb.F.UpdateUser = rx040i.t.B.ExecUser;
                                    blRC = iodb.Update(update, iodb.F);
                                    if (!blRC)
                                    {
                                        rx040i.h.B = rx040i.SetResult("Rx040", "S", 12, "(Rx040Proc:6) ( 注文番号:" + iodb.DispOrderNo(rx040i.t.OrderNo, rx040i.t.OrderNo2, 0) + " )");
                                        return blRC = false;
                                    }

                                    Array.Resize(ref rx110.Detail, rx110.Detail.Length + 1);
                                    rx110.Detail[rx110.Detail.Length - 1] = iodb.F;
                                }
                            }
                        }
                        inxRead.Close();
                        break;
                    // Status 9 follows the same pattern as 7: the base row is set to 9 once no
                    // other branch row differs. It has no GGroup check and no completion stamp.
                    case 9:
                        sql = "Select *From IOrderDetail" +
                            " Where IOrderDetail.Company=" + rx040i.t.Company +
                            "   And IOrderDetail.Shop=" + rx040i.t.Shop +
                            "   And IOrderDetail.OrderNo=" + rx040i.t.OrderNo +
                            "   And IOrderDetail.OrderNo2=" + rx040i.t.OrderNo2 +
                            "   And(IOrderDetail.OrderNo3<>0 And IOrderDetail.OrderNo3<>" + rx040i.t.OrderNo3 + ")" +
                            "   And IOrderDetail.DStatus<>9" +
                            "   And Recid=0" +
                            " Order By OrderNo3";
                        inxRead.ExecuteReader(sql);
                        if (inxRead.Read() == false)
                        {
                            blRC = iodb.Get(update,
                                rx040i.t.Company,
                                rx040i.t.Shop,
                                rx040i.t.OrderNo,
                                rx040i.t.OrderNo2,
                                0);
                            if (blRC)
                            {
                                iodb.F.DStatus = 9;
                                iodb.F.UpdateDate = _currDate;
                                iodb.F.UpdateTime = _currTime;
                                iodb.F.UpdateUser = rx040i.t.B.ExecUser;
                                blRC = iodb.Update(update, iodb.F);
                                if (!blRC)
                                {
                                    rx040i.h.B = rx040i.SetResult("Rx040", "S", 12, "(Rx040Proc:7) ( 注文番号:" + iodb.DispOrderNo(rx040i.t.OrderNo, rx040i.t.OrderNo2, 0) + " )");
                                    return blRC = false;
                                }

                                Array.Resize(ref rx110.Detail, rx110.Detail.Length + 1);
                                rx110.Detail[rx110.Detail.Length - 1] = iodb.F;
                            }
                        }
                        inxRead.Close();
                        break;
                    // Statuses 8 and any others change only the reported row; no cascade applies.
                    case 8:
                        break;
                    default:
                        break;
                }
                //
                //自動処理のステータスを画面のそれへ合わせて修正を行う。 
                //
                update.Commit();
                update.BeginTransaction();
                //
                sql = "Select IOrderDetail.DDate, IOrderDetail.DTime From IOrderDetail";
                sql += " Where IOrderDetail.Company=" + rx040i.t.Company;
                sql += "   And IOrderDetail.Shop=" + rx040i.t.Shop;
                sql += "   And IOrderDetail.OrderNo=" + rx040i.t.OrderNo;
                // Unlike the cascade queries, this search covers every OrderNo2 of the order and
                // only rows at status 1 or 2.
                sql += "   And(IOrderDetail.DStatus=1 or IOrderDetail.DStatus=2)";
                sql += "   And Recid=0";
                sql += " Order By IOrderDetail.DDate, IOrderDetail.DTime";
                inxRead.ExecuteReader(sql);
                // The ascending sort means the first row read holds the earliest DDate/DTime among
                // those rows.
                if (inxRead.Read())
                {
                    ioh.F.UDeliveryDate = inxRead.ToInt32(0);
                    ioh.F.UDeliveryTime = inxRead.ToInt32(1);
                }
                else
                {
                    // When no row is at status 1 or 2, the head's UDelivery fields are cleared to
                    // zero.
                    ioh.F.UDeliveryDate = 0;
                    ioh.F.UDeliveryTime = 0;
                }
                inxRead.Close();

                // Saves UDelivery together with any FDelivery and Limit values set in the status-7
                // branch.
                blRC = ioh.Update(update, ioh.F);
                if (!blRC)
                {
                    rx040i.h.B = rx040i.SetResult("Rx040", "S", 12, "(Rx040Proc:8) ( 注文番号:" + ioh.DispOrderNo() + " )");
                    return blRC = false;
                }
                //
                //一括トランザクション
                //
                update.Commit();
                // After this commit, the transaction the caller receives holds no work from this
                // method.
                update.BeginTransaction();

                // The async sender receives the head as saved and every detail row appended above.
                rx110.Head = ioh.F;
                rx110.TableUpdate = 0;
                rx110.Query = new string[0];
                rx110.Trans = "Rx040";
                //Async execute
                System.Threading.ThreadPool.QueueUserWorkItem(rx110.Execute);

				// blRC is true here, because every failure above has already returned.
				return blRC;
            }
			catch (Exception ex)
			{
				// Any exception becomes code 9999, and the false return makes the caller roll back
				// the open transaction.
				Bf.Errorlog(ex,"Rx040Proc");
				rx040i.h.B = rx040i.SetResult("Rx040", "S", 9999, ex.Message);
				return false;
			}
		}
    }
}
