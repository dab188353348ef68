/*
 * Handles one bulk status-update request from a socket client. Rx042Socket serializes requests on
 * a static lock, parses the request into an Rx042i, opens one BData connection and transaction,
 * and hands both to Rx042Proc. Rx042Proc loads the company and order head, then writes the
 * requested DStatus onto each listed IOrderDetail line. Depending on that status, it carries the
 * change over to the group row whose OrderNo3 is 0 or to the sibling lines. It commits after every
 * line, recomputes the head's UDeliveryDate/UDeliveryTime, updates the head and queues an
 * Rx110Send holding the written rows on the thread pool. The result fields Rx042Proc sets in
 * rx042i.h.B are what Rx042Socket serializes and sends back.
 */
namespace GalviRen.Server
{
    using GalviRen.Common;
    using GalviRen.Data;
    using GalviRen.Interface;
    using System;
    using System.Diagnostics;
    using System.Text;
    using System.Threading;

    /// <summary>
    /// オンライン：一括改札（サーバー側）
    /// </summary>
    public class Rx042s
    {
        /// <summary>
        /// Remote address and port of the client being served, refreshed on each request, passed to
        /// CSLogin.Update and written into the start and completion log lines.
        /// </summary>
        private string _currAddress = "";
        private string _currPort = "";
        /// <summary>
        /// Stamp for the current request, set in the constructor and again at the start of each
        /// Rx042Socket call, so every row written in one request carries the same
        /// UpdateDate/UpdateTime, and the same CompDate/CompTime where one is taken from it.
        /// </summary>
        private int _currDate = 0;
        private int _currTime = 0;
        /// <summary>
        /// Created only when OnlineDefine.DebugWatch is on, to time one request for the completion
        /// log.
        /// </summary>
        private Stopwatch _sw = null;

        /// <summary>
        /// 一括改札
        /// </summary>
        public Rx042s()
        {
            // Initial stamp only; Rx042Socket overwrites both before Rx042Proc reads them.
            this._currDate = Bf.SysDate();
            this._currTime = Bf.SysTime();
        }

        /// <summary>
        /// 一括改札
        /// </summary>
        public void Rx042Socket(Sockets ssocket, StringBuilder requestData)
        {
            // thisLock is static, so requests run one at a time across all Rx042s instances, and
            // the instance fields are written only while it is held; Rx042Proc takes no lock
            // itself.
            Monitor.Enter(thisLock);
            try
            {
                BData update = new BData();
                Rx042i rx042i = new Rx042i();
                try
                {
                    if (OnlineDefine.DebugWatch)
                    {
                        this._sw = new Stopwatch();
                        this._sw.Start();
                    }
                    bool _isLoginFlag = false;
                    StringBuilder _data = new StringBuilder("");
                    string _elaps;

                    this._currDate = Bf.SysDate();
                    this._currTime = Bf.SysTime();
                    this._currAddress = ((System.Net.IPEndPoint)ssocket.WorkSockets.RemoteEndPoint).Address.ToString();
                    this._currPort = ((System.Net.IPEndPoint)ssocket.WorkSockets.RemoteEndPoint).Port.ToString();
                    OnlineDefine.Console.Display("Rx042.Proc Start   .IP=" + this._currAddress + ".Port=" + this._currPort);
                    Bf.Putfile(Bf.EventType.Debug, "Rx042.Proc Start   .IP=" + this._currAddress + ".Port=" + this._currPort);

                    // After parsing, the transaction id is echoed into rx042i.h.B and the result
                    // fields are cleared, so a successful reply carries an empty type, code 0 and
                    // an empty message unless Rx042Proc sets them.
                    rx042i.Rx042tToStruct(requestData);
                    rx042i.h.B.Transaction = rx042i.t.B.Transaction;
                    rx042i.h.B.ResultType = "";
                    rx042i.h.B.ResultCode = 0;
                    rx042i.h.B.ResultMessage = "";

                    // Runs before update is opened and is not given that connection, so it is
                    // outside the order transaction.
                    CSLogin.Update(rx042i.t.B.X1, this._currAddress, this._currPort, rx042i.t.B.ExecCompany, rx042i.t.B.ExecShop, rx042i.t.B.ExecUser, OnlineDefine.RequestPort, (int)rx042i.t.B.ExecuteMode);

                    // The reads and writes in Rx042Proc that go through update all share this one
                    // connection and its transaction.
                    update.Open();
                    update.BeginTransaction();
                    // Rx042Proc commits after each order line and after the head update, so a
                    // false return rolls back only what was written since the last of those
                    // commits; on success this Commit closes the empty transaction Rx042Proc began
                    // last.
                    _isLoginFlag = this.Rx042Proc(ssocket, update, rx042i);
                    if (_isLoginFlag)
                    {
                        update.Commit();
                        update.Close();
                    }
                    else
                    {
                        update.Rollback();
                        update.Close();
                    }

                    // The reply is sent whether Rx042Proc succeeded or not; on failure rx042i.h.B
                    // holds the code and message it set.
                    ssocket.Send(rx042i.Rx042hToString(), false);

                    // _elaps stays empty unless the stopwatch was started above.
                    _elaps = "";
                    if (OnlineDefine.DebugWatch)
                    {
                        this._sw.Stop();
                        _elaps = "/Elaps(mmSec) = " + this._sw.ElapsedMilliseconds;
                    }
                    OnlineDefine.Console.Display("Rx042.Proc Complete.IP=" + this._currAddress + ".Port=" + this._currPort + ".OrderCount=" + rx042i.t.OrderCount + _elaps);
                    Bf.Putfile(Bf.EventType.Debug, "Rx042.Proc Complete.IP=" + this._currAddress + ".Port=" + this._currPort + ".OrderCount=" + rx042i.t.OrderCount + _elaps);
                }
                catch (Exception ex)
                {
                    // Exceptions from parsing, login recording, the transaction calls or sending
                    // end up here, and the client gets result type S, code 9999 and the exception
                    // message in place of the normal reply.
                    Bf.Errorlog(ex);
                    ssocket.Send(rx042i.SetResultString("Rx042", "S", (short)9999, ex.Message), false);
                }
            }
            finally
            {
                // Released on every path, including when the Send in the catch block throws.
                Monitor.Exit(thisLock);
            }
        }

        /// <summary>
        /// 一括改札
        /// </summary>
        /// <param name="update"></param>
        /// <param name="rx042i"></param>
        /// <returns></returns>
        public bool Rx042Proc(Sockets ssocket, BData update, Rx042i rx042i)
        {
            // _rc is only set to false on a return path, so reaching the end returns true.
            bool _rc = true;
            string _queryString = "";

            // _bData1 and _bData2 run the sibling queries and the goods lookup apart from update;
            // both are closed in the finally block.
            BData _bData1 = new BData();
            BData _bData2 = new BData();

            // _iOrderDetail1 holds the line named in the request, _iOrderDetail2 the group row
            // (OrderNo3 0) or a sibling being changed with it, and _iOrderDetail3 the row read
            // back when comparing completion times.
            IOrderHead _iOrderHead = new IOrderHead();
            IOrderDetail _iOrderDetail1 = new IOrderDetail();
            IOrderDetail _iOrderDetail2 = new IOrderDetail();
            IOrderDetail _iOrderDetail3 = new IOrderDetail();
            LCompany _lCompany = new LCompany();
            LGoods _lGoods = new LGoods();

            try
            {
                // Collects each detail row written in this request plus, at the end, the head;
                // both update flags start at 1 and are cleared by status 7 and 9 lines.
                Rx110Send _send = new Rx110Send();
                _send.Head = default(IOrderHead.StructIOrderHead);
                _send.Detail = new IOrderDetail.StructIOrderDetail[0];
                _send.ReserveUpdate = 1;
                _send.TableUpdate = 1;

                //会社情報読込
                if (!_lCompany.Get(update, rx042i.t.B.ExecCompany))
                {
                    // Result codes tell the failing step apart: 40 company, 10 head, 20 line read,
                    // 22 line update, 12 any group, sibling or head update, 9999 an exception; the
                    // tag inside the message narrows it further.
                    rx042i.h.B = rx042i.SetResult("Rx042", "S", 40, "(" + "Rx042iProc:0" + ") ( 会社:" + rx042i.t.B.ExecCompany + " )");
                    return _rc = false;
                }

                //ヘッド読込
                if (!_iOrderHead.Get(update, rx042i.t.Company, rx042i.t.Shop, rx042i.t.OrderNo))
                {
                    // The head is read by rx042i.t.OrderNo alone, while each line below is keyed
                    // by its own OrderNo, OrderNo2 and OrderNo3.
                    rx042i.h.B = rx042i.SetResult("Rx042", "S", 10, "(" + "Rx042iProc:1" + ") ( 注文番号:" + _iOrderHead.DispOrderNo(rx042i.t.OrderNo) + " )");
                    return _rc = false;
                }

                //各セル保存
                for (int i = 0; i < rx042i.t.OrderCount; i++)
                {
                    // A line that cannot be read stops the request, but lines handled before it
                    // stay committed.
                    if (!_iOrderDetail1.Get(update, rx042i.t.Company, rx042i.t.Shop, rx042i.t.Order[i].OrderNo, rx042i.t.Order[i].OrderNo2, rx042i.t.Order[i].OrderNo3))
                    {
                        rx042i.h.B = rx042i.SetResult("Rx042", "S", 20, "(" + "Rx042iProc:2" + ") ( 注文番号:" + _iOrderDetail1.DispOrderNo(rx042i.t.Order[i].OrderNo, rx042i.t.Order[i].OrderNo2, rx042i.t.Order[i].OrderNo3) + " )");
                        return _rc = false;
                    }
                    // DStatus comes straight from the request; SKbn is set to 2 on every detail
                    // row this method writes.
                    _iOrderDetail1.F.DStatus = rx042i.t.Order[i].DStatus;
                    _iOrderDetail1.F.SKbn = 2;
                    // PrintDate/PrintTime are overwritten only in 印刷前改札 mode; in other modes the
                    // stored values are kept.
                    if (rx042i.t.B.ExecuteMode == Rx042i.StructRx042Head.ExecMode.印刷前改札)
                    {
                        _iOrderDetail1.F.PrintDate = rx042i.t.PrintDate;
                        _iOrderDetail1.F.PrintTime = rx042i.t.PrintTime;
                    }
                    // CompDateTime joins the eight-digit CompDate and the six-digit CompTime: a
                    // CompTime of 93005 is padded to 093005, so the number reads as the date
                    // digits followed by 093005 and sorts by date, then time.
                    if (rx042i.t.Order[i].DStatus == 7)
                    {
                        _iOrderDetail1.F.CompDate = _currDate;
                        _iOrderDetail1.F.CompTime = _currTime;
                        _iOrderDetail1.F.CompDateTime = Bf.ToInt64(_iOrderDetail1.F.CompDate.ToString("00000000") + _iOrderDetail1.F.CompTime.ToString("000000"));
                    }
                    else
                    {
                        // Any status other than 7 clears the completion stamp, so moving a line
                        // out of 7 erases its completion time.
                        _iOrderDetail1.F.CompDate = 0;
                        _iOrderDetail1.F.CompTime = 0;
                        _iOrderDetail1.F.CompDateTime = 0;
                    }
                    _iOrderDetail1.F.UpdateDate = _currDate;
                    _iOrderDetail1.F.UpdateTime = _currTime;
                    _iOrderDetail1.F.UpdateUser = rx042i.t.B.ExecUser;
                    if (!_iOrderDetail1.Update(update, _iOrderDetail1.F))
                    {
                        rx042i.h.B = rx042i.SetResult("Rx042", "S", 22, "(" + "rx042iProc:3" + ") ( 注文番号:" + _iOrderDetail1.DispOrderNo(rx042i.t.Order[i].OrderNo, rx042i.t.Order[i].OrderNo2, rx042i.t.Order[i].OrderNo3) + " )");
                        return _rc = false;
                    }
                    // The array grows by one per written row, keeping the order of the writes.
                    Array.Resize(ref _send.Detail, _send.Detail.Length + 1);
                    _send.Detail[_send.Detail.Length - 1] = _iOrderDetail1.F;
                    // The line's own update is committed before the group or sibling changes, so a
                    // later failure in those steps or in another line does not undo it.
                    update.Commit();
                    update.BeginTransaction();

                    // Values other than 1, 2, 7, 8 and 9 get nothing beyond the line update above.
                    switch (rx042i.t.Order[i].DStatus)
                    {
                        case 1:
                            //アイテム処理待ち
                            _queryString = "Select * From IOrderDetail";
                            _queryString += " Where IOrderDetail.Company=" + rx042i.t.Company;
                            _queryString += "   And IOrderDetail.Shop=" + rx042i.t.Shop;
                            _queryString += "   And IOrderDetail.OrderNo=" + rx042i.t.Order[i].OrderNo;
                            _queryString += "   And IOrderDetail.OrderNo2=" + rx042i.t.Order[i].OrderNo2;
                            // Looks for any other child line (OrderNo3 not 0) of the same
                            // OrderNo/OrderNo2 that is not yet in status 1; the line just
                            // committed is already 1, so it cannot match itself.
                            _queryString += "   And(IOrderDetail.OrderNo3<>0)";
                            _queryString += "   And IOrderDetail.DStatus<>1";
                            _queryString += "   And IOrderDetail.Recid=0";
                            _queryString += " Order By IOrderDetail.OrderNo3";

                            _bData1.ExecuteReader(_queryString);
                            // Only when every child is in status 1 is the group row put back to 1
                            // with its completion stamp cleared; a missing group row is skipped
                            // without error.
                            if (!_bData1.Read())
                            {
                                if (_iOrderDetail2.Get(update, rx042i.t.Company, rx042i.t.Shop, rx042i.t.Order[i].OrderNo, rx042i.t.Order[i].OrderNo2, 0))
                                {
                                    _iOrderDetail2.F.DStatus = 1;
                                    _iOrderDetail2.F.SKbn = 2;
                                    _iOrderDetail2.F.CompDate = 0;
                                    _iOrderDetail2.F.CompTime = 0;
                                    _iOrderDetail2.F.CompDateTime = 0;
                                    _iOrderDetail2.F.UpdateDate = _currDate;
                                    _iOrderDetail2.F.UpdateTime = _currTime;
                                    _iOrderDetail2.F.UpdateUser = rx042i.t.B.ExecUser;
                                    if (!_iOrderDetail2.Update(update, _iOrderDetail2.F))
                                    {
                                        rx042i.h.B = rx042i.SetResult("Rx042", "S", 12, "(" + "Rx042Proc:4" + ") ( 注文番号:" + _iOrderDetail2.DispOrderNo(rx042i.t.Order[i].OrderNo, rx042i.t.Order[i].OrderNo2, 0) + " )");
                                        return _rc = false;
                                    }
                                    Array.Resize(ref _send.Detail, _send.Detail.Length + 1);
                                    _send.Detail[_send.Detail.Length - 1] = _iOrderDetail2.F;
                                }
                            }
                            _bData1.Close();
                            break;

                        case 2:
                            //ポスター印刷待ち
                            if (_iOrderDetail2.Get(update, rx042i.t.Company, rx042i.t.Shop, rx042i.t.Order[i].OrderNo, rx042i.t.Order[i].OrderNo2, 0))
                            {
                                // The group row is raised to 2 only from status 0 or 1, so a group
                                // row already past those is left alone; no sibling check is made.
                                if (_iOrderDetail2.F.DStatus == 0 || _iOrderDetail2.F.DStatus == 1)
                                {
                                    _iOrderDetail2.F.DStatus = 2;
                                    _iOrderDetail2.F.SKbn = 2;
                                    _iOrderDetail2.F.CompDate = 0;
                                    _iOrderDetail2.F.CompTime = 0;
                                    _iOrderDetail2.F.CompDateTime = 0;
                                    _iOrderDetail2.F.UpdateDate = _currDate;
                                    _iOrderDetail2.F.UpdateTime = _currTime;
                                    _iOrderDetail2.F.UpdateUser = rx042i.t.B.ExecUser;
                                    if (!_iOrderDetail2.Update(update, _iOrderDetail2.F))
                                    {
                                        rx042i.h.B = rx042i.SetResult("Rx042", "S", 12, "(" + "Rx042Proc:5" + ") ( 注文番号:" + _iOrderDetail2.DispOrderNo(rx042i.t.Order[i].OrderNo, rx042i.t.Order[i].OrderNo2, 0) + " )");
                                        return _rc = false;
                                    }
                                    Array.Resize(ref _send.Detail, _send.Detail.Length + 1);
                                    _send.Detail[_send.Detail.Length - 1] = _iOrderDetail2.F;
                                }
                            }
                            break;

                        case 7:
                            //処理済み
                            if (_iOrderHead.F.ReserveNo != 0)
                            {
                                _send.ReserveUpdate = 0;
                            }
                            _send.TableUpdate = 0;

                            // FDeliveryDate/FDeliveryTime are stamped by a status 7 line only
                            // while the head has no FDeliveryDate, and are not moved afterwards.
                            if (_iOrderHead.F.FDeliveryDate == 0)
                            {
                                _iOrderHead.F.FDeliveryDate = _currDate;
                                _iOrderHead.F.FDeliveryTime = _currTime;
                            }

                            // The limit is computed only once: LimitCount must be above 0,
                            // LimitDate and LimitTime both still 0, and the fifth company flag
                            // (Flg index 4) 0.
                            if (_iOrderHead.F.LimitCount > 0)
                            {
                                if (_iOrderHead.F.LimitDate == 0 && _iOrderHead.F.LimitTime == 0)
                                {
                                    if (_lCompany.F.Flg[(5 - 1)] == 0)
                                    {
                                        try
                                        {
                                            DateTime _tempDate1 = DateTime.Parse(Bf.SetDate(20, _iOrderHead.F.FDeliveryDate) + " " + Bf.SetTime(20, _iOrderHead.F.FDeliveryTime));
                                            // If the parsed delivery time is 13:50 and LimitCount
                                            // is 30, the limit is 14:20, stored as LimitTime
                                            // 142059 with the seconds forced to 59; DateTime
                                            // arithmetic carries LimitDate into the next day when
                                            // needed.
                                            DateTime _tempDate2 = _tempDate1.AddMinutes(_iOrderHead.F.LimitCount);
                                            if (_iOrderHead.F.SFlg6 == 0)
                                            {
                                                // Only while SFlg6 is 0, SFlg6/SFlg7 take the
                                                // delivery date and the delivery time cut to the
                                                // minute: FDeliveryTime 93045 pads to 093045,
                                                // becomes 093000 and is stored as 93000.
                                                _iOrderHead.F.SFlg6 = _iOrderHead.F.FDeliveryDate;
                                                _iOrderHead.F.SFlg7 = Bf.ToInt32(_iOrderHead.F.FDeliveryTime.ToString("000000").Substring(0, 4) + "00");
                                            }
                                            _iOrderHead.F.LimitDate = Bf.ToInt32(_tempDate2.Year.ToString("0000") + _tempDate2.Month.ToString("00") + _tempDate2.Day.ToString("00"));
                                            _iOrderHead.F.LimitTime = Bf.ToInt32(_tempDate2.Hour.ToString("00") + _tempDate2.Minute.ToString("00") + "59");
                                        }
                                        catch (Exception ex)
                                        {
                                            // A parse failure is logged and the limit stays unset;
                                            // the request continues.
                                            Bf.Errorlog(ex);
                                        }
                                    }
                                }
                            }
                            // The goods group of the line just written decides which branch
                            // follows; this lookup reads through _bData2, not update.
                            _lGoods.Get(_bData2, _iOrderDetail1.F.Company, _iOrderDetail1.F.DGoods);
                            // For goods group 5 or 6, every other child line not yet in 7 is
                            // forced to 7 with this line's CompDate/CompTime, and each is written
                            // and added to _send.Detail.
                            if (_lGoods.F.GGroup == 5 || _lGoods.F.GGroup == 6)
                            {
                                //Group 5,6　アイテムステータス完了
                                _queryString = "Select *From IOrderDetail";
                                _queryString += " Where IOrderDetail.Company=" + rx042i.t.Company;
                                _queryString += "   And IOrderDetail.Shop=" + rx042i.t.Shop;
                                _queryString += "   And IOrderDetail.OrderNo=" + rx042i.t.Order[i].OrderNo;
                                _queryString += "   And IOrderDetail.OrderNo2=" + rx042i.t.Order[i].OrderNo2;
                                _queryString += "   And(IOrderDetail.OrderNo3<>0)";
                                _queryString += "   And IOrderDetail.DStatus<>7";
                                _queryString += "   And IOrderDetail.Recid=0";

                                _bData2.ExecuteReader(_queryString);
                                while (_bData2.Read())
                                {
                                    _iOrderDetail2.F = _iOrderDetail2.DataToStruct(_bData2);
                                    _iOrderDetail2.F.DStatus = 7;
                                    _iOrderDetail2.F.SKbn = 2;
                                    _iOrderDetail2.F.CompDate = _iOrderDetail1.F.CompDate;
                                    _iOrderDetail2.F.CompTime = _iOrderDetail1.F.CompTime;
                                    _iOrderDetail2.F.CompDateTime = Bf.ToInt64(_iOrderDetail2.F.CompDate.ToString("00000000") + _iOrderDetail2.F.CompTime.ToString("000000"));
                                    _iOrderDetail2.F.UpdateDate = _currDate;
                                    _iOrderDetail2.F.UpdateTime = _currTime;
                                    _iOrderDetail2.F.UpdateUser = rx042i.t.B.ExecUser;
                                    if (!_iOrderDetail2.Update(update, _iOrderDetail2.F))
                                    {
                                        rx042i.h.B = rx042i.SetResult("Rx042", "S", 12, "(" + "Rx042Proc:5" + ") ( 注文番号:" + _iOrderDetail2.DispOrderNo(rx042i.t.Order[i].OrderNo, rx042i.t.Order[i].OrderNo2, 0) + " )");
                                        return _rc = false;
                                    }
                                    Array.Resize(ref _send.Detail, _send.Detail.Length + 1);
                                    _send.Detail[_send.Detail.Length - 1] = _iOrderDetail2.F;
                                }

                            }
                            else
                            {
                                // For other goods groups only a child line (OrderNo3 not 0)
                                // changes the group row; status 7 on the group row itself stops
                                // here.
                                if (rx042i.t.Order[i].OrderNo3 != 0)
                                {
                                    // Get's result is not checked here; GetStatus is tested before
                                    // the group row is written below.
                                    _iOrderDetail2.Get(update, rx042i.t.Company, rx042i.t.Shop, rx042i.t.Order[i].OrderNo, rx042i.t.Order[i].OrderNo2, 0);

                                    _queryString = "Select * From IOrderDetail";
                                    _queryString += " Where IOrderDetail.Company=" + rx042i.t.Company;
                                    _queryString += "   And IOrderDetail.Shop=" + rx042i.t.Shop;
                                    _queryString += "   And IOrderDetail.OrderNo=" + rx042i.t.Order[i].OrderNo;
                                    _queryString += "   And IOrderDetail.OrderNo2=" + rx042i.t.Order[i].OrderNo2;
                                    // Excludes the group row and the current line and looks for
                                    // any other child not yet in 7.
                                    _queryString += "   And(IOrderDetail.OrderNo3<>0 And IOrderDetail.OrderNo3<>" + rx042i.t.Order[i].OrderNo3 + ")";
                                    _queryString += "   And IOrderDetail.DStatus<>7";
                                    _queryString += "   And IOrderDetail.Recid=0";

                                    _bData1.ExecuteReader(_queryString);
                                    if (_bData1.Read() == false)
                                    {
                                        // When no such child remains and the group row is in group
                                        // 5 or 6, the group row is completed with this line's
                                        // stamp.
                                        if (_iOrderDetail2.F.GGroup == 5 || _iOrderDetail2.F.GGroup == 6)
                                        {
                                            _iOrderDetail2.F.DStatus = 7;
                                            _iOrderDetail2.F.SKbn = 2;
                                            _iOrderDetail2.F.CompDate = _iOrderDetail1.F.CompDate;
                                            _iOrderDetail2.F.CompTime = _iOrderDetail1.F.CompTime;
                                            _iOrderDetail2.F.CompDateTime = _iOrderDetail1.F.CompDateTime;
                                        }
                                    }
                                    _bData1.Close();

                                    //最終オーダー時間取得
                                    _queryString = "Select *From IOrderDetail";
                                    _queryString += " Where IOrderDetail.Company=" + rx042i.t.Company;
                                    _queryString += "   And IOrderDetail.Shop=" + rx042i.t.Shop;
                                    _queryString += "   And IOrderDetail.OrderNo=" + rx042i.t.Order[i].OrderNo;
                                    _queryString += "   And IOrderDetail.OrderNo2=" + rx042i.t.Order[i].OrderNo2;
                                    _queryString += "   And(IOrderDetail.OrderNo3<>0 And IOrderDetail.OrderNo3<>" + rx042i.t.Order[i].OrderNo3 + ")";
                                    _queryString += "   And IOrderDetail.DStatus=7";
                                    _queryString += "   And IOrderDetail.Recid=0";
                                    _queryString += "   And IOrderDetail.CompDate<>0";
                                    _queryString += " Order By CompDate desc";

                                    // CCompDate/CCompTime start from this line's completion and
                                    // are replaced by the first row of the CompDate-descending
                                    // list when that row is later, comparing date and then time;
                                    // for the same date, this line at 093000 against a row at
                                    // 101500 keeps 101500.
                                    if (_iOrderDetail2.F.GGroup == 5 || _iOrderDetail2.F.GGroup == 6)
                                    {
                                        _iOrderDetail2.F.CCompDate = _iOrderDetail1.F.CompDate;
                                        _iOrderDetail2.F.CCompTime = _iOrderDetail1.F.CompTime;
                                    }
                                    _bData1.ExecuteReader(_queryString);
                                    if (_bData1.Read())
                                    {
                                        _iOrderDetail3.F = _iOrderDetail3.DataToStruct(_bData1);
                                        if (_iOrderDetail2.F.GGroup == 5 || _iOrderDetail2.F.GGroup == 6)
                                        {
                                            if (_iOrderDetail2.F.CCompDate < _iOrderDetail3.F.CompDate
                                                    || (_iOrderDetail2.F.CCompDate == _iOrderDetail3.F.CompDate && _iOrderDetail2.F.CCompTime < _iOrderDetail3.F.CompTime))
                                            {
                                                _iOrderDetail2.F.CCompDate = _iOrderDetail3.F.CompDate;
                                                _iOrderDetail2.F.CCompTime = _iOrderDetail3.F.CompTime;
                                            }
                                        }
                                    }
                                    _bData1.Close();
                                    //最初オーダー時間取得
                                    _queryString = "Select *From IOrderDetail";
                                    _queryString += " Where IOrderDetail.Company=" + rx042i.t.Company;
                                    _queryString += "   And IOrderDetail.Shop=" + rx042i.t.Shop;
                                    _queryString += "   And IOrderDetail.OrderNo=" + rx042i.t.Order[i].OrderNo;
                                    _queryString += "   And IOrderDetail.OrderNo2=" + rx042i.t.Order[i].OrderNo2;
                                    _queryString += "   And(IOrderDetail.OrderNo3<>0 And IOrderDetail.OrderNo3<>" + rx042i.t.Order[i].OrderNo3 + ")";
                                    _queryString += "   And IOrderDetail.DStatus=7";
                                    _queryString += "   And IOrderDetail.Recid=0";
                                    _queryString += "   And IOrderDetail.CompDate<>0";
                                    _queryString += " Order By IOrderDetail.CompDate";

                                    // FCompDate/FCompTime do the same for the earliest completion,
                                    // starting from this line, reading the ascending list and
                                    // keeping the earlier value.
                                    if (_iOrderDetail2.F.GGroup == 5 || _iOrderDetail2.F.GGroup == 6)
                                    {
                                        _iOrderDetail2.F.FCompDate = _iOrderDetail1.F.CompDate;
                                        _iOrderDetail2.F.FCompTime = _iOrderDetail1.F.CompTime;
                                    }
                                    _bData1.ExecuteReader(_queryString);
                                    if (_bData1.Read())
                                    {
                                        _iOrderDetail3.F = _iOrderDetail3.DataToStruct(_bData1);
                                        if (_iOrderDetail2.F.GGroup == 5 || _iOrderDetail2.F.GGroup == 6)
                                        {
                                            if (_iOrderDetail2.F.FCompDate > _iOrderDetail3.F.CompDate
                                                    || (_iOrderDetail2.F.FCompDate == _iOrderDetail3.F.CompDate && _iOrderDetail2.F.FCompTime > _iOrderDetail3.F.CompTime))
                                            {
                                                _iOrderDetail2.F.FCompDate = _iOrderDetail3.F.CompDate;
                                                _iOrderDetail2.F.FCompTime = _iOrderDetail3.F.CompTime;
                                            }
                                        }
                                    }
                                    _bData1.Close();

                                    // The group row is written whenever it was read, even when
                                    // none of the fields above changed, so any completed child
                                    // refreshes its SKbn and update stamps.
                                    if (_iOrderDetail2.GetStatus)
                                    {
                                        _iOrderDetail2.F.SKbn = 2;
                                        _iOrderDetail2.F.UpdateDate = _currDate;
                                        _iOrderDetail2.F.UpdateTime = _currTime;
                                        _iOrderDetail2.F.UpdateUser = rx042i.t.B.ExecUser;
                                        if (!_iOrderDetail2.Update(update, _iOrderDetail2.F))
                                        {
                                            rx042i.h.B = rx042i.SetResult("Rx042", "S", 12, "(" + "Rx042Proc:6" + ") ( 注文番号:" + _iOrderDetail2.DispOrderNo(rx042i.t.Order[i].OrderNo, rx042i.t.Order[i].OrderNo2, 0) + " )");
                                            return _rc = false;
                                        }
                                        Array.Resize(ref _send.Detail, _send.Detail.Length + 1);
                                        _send.Detail[_send.Detail.Length - 1] = _iOrderDetail2.F;
                                    }
                                }
                            }
                            break;

                        case 9:
                            //キャンセル
                            if (_iOrderHead.F.ReserveNo != 0)
                            {
                                _send.ReserveUpdate = 0;
                            }
                            _send.TableUpdate = 0;

                            // Looks for any other child line not yet cancelled; only when none
                            // remains is the group row set to 9, and its completion stamp is left
                            // as it was.
                            _queryString = "Select *From IOrderDetail";
                            _queryString += " Where IOrderDetail.Company=" + rx042i.t.Company;
                            _queryString += "   And IOrderDetail.Shop=" + rx042i.t.Shop;
                            _queryString += "   And IOrderDetail.OrderNo=" + rx042i.t.Order[i].OrderNo;
                            _queryString += "   And IOrderDetail.OrderNo2=" + rx042i.t.Order[i].OrderNo2;
                            _queryString += "   And(IOrderDetail.OrderNo3<>0 And IOrderDetail.OrderNo3<>" + rx042i.t.Order[i].OrderNo3 + ")";
                            _queryString += "   And IOrderDetail.DStatus<>9";
                            _queryString += "   And Recid=0";
                            _queryString += " Order By OrderNo3";

                            _bData1.ExecuteReader(_queryString);
                            if (!_bData1.Read())
                            {
                                if (_iOrderDetail2.Get(update, rx042i.t.Company, rx042i.t.Shop, rx042i.t.Order[i].OrderNo, rx042i.t.Order[i].OrderNo2, 0))
                                {
                                    _iOrderDetail2.F.DStatus = 9;
                                    _iOrderDetail2.F.SKbn = 2;
                                    _iOrderDetail2.F.UpdateDate = _currDate;
                                    _iOrderDetail2.F.UpdateTime = _currTime;
                                    _iOrderDetail2.F.UpdateUser = rx042i.t.B.ExecUser;
                                    if (!_iOrderDetail2.Update(update, _iOrderDetail2.F))
                                    {
                                        rx042i.h.B = rx042i.SetResult("Rx042", "S", 12, "(" + "Rx042Proc:7" + ") ( 注文番号:" + _iOrderDetail2.DispOrderNo(rx042i.t.Order[i].OrderNo, rx042i.t.Order[i].OrderNo2, 0) + " )");
                                        return _rc = false;
                                    }
                                    Array.Resize(ref _send.Detail, _send.Detail.Length + 1);
                                    _send.Detail[_send.Detail.Length - 1] = _iOrderDetail2.F;
                                }
                            }
                            _bData1.Close();
                            break;

                        // Status 8 changes nothing beyond the line update.
                        case 8:
                            //入金
                            break;
                    }
                    // Commits the group or sibling writes for this line and opens a new
                    // transaction for the next one.
                    update.Commit();
                    update.BeginTransaction();
                }

                //最も早いアイテムの出荷時刻を取得
                _queryString = "Select IOrderDetail.DDate, IOrderDetail.DTime From IOrderDetail";
                _queryString += " Where IOrderDetail.Company=" + rx042i.t.Company;
                _queryString += "   And IOrderDetail.Shop=" + rx042i.t.Shop;
                _queryString += "   And IOrderDetail.OrderNo=" + rx042i.t.OrderNo;
                _queryString += "   And(IOrderDetail.GGroup<>7)";
                _queryString += "   And(IOrderDetail.DStatus In(1, 2))";
                _queryString += "   And Recid=0";
                _queryString += " Order By IOrderDetail.DDateTime LIMIT 1";

                _bData1.ExecuteReader(_queryString);
                if (_bData1.Read())
                {
                    _iOrderHead.F.UDeliveryDate = _bData1.ToInt32(0);
                    _iOrderHead.F.UDeliveryTime = _bData1.ToInt32(1);
                }
                else
                {
                    // With no line in status 1 or 2 left, the head's UDeliveryDate/UDeliveryTime
                    // are cleared to 0.
                    _iOrderHead.F.UDeliveryDate = 0;
                    _iOrderHead.F.UDeliveryTime = 0;
                }
                _bData1.Close();

                // A UNo of 0 leaves Filler2 unchanged.
                if (rx042i.t.UNo != 0)
                {
                    _iOrderHead.F.Filler2 = rx042i.t.UNo;
                }

                _iOrderHead.F.UpdateDate = _currDate;
                _iOrderHead.F.UpdateTime = _currTime;
                _iOrderHead.F.UpdateUser = rx042i.t.B.ExecUser;
                if (!_iOrderHead.Update(update, _iOrderHead.F))
                {
                    rx042i.h.B = rx042i.SetResult("Rx042", "S", 12, "(" + "Rx042Proc:8" + ") ( 注文番号:" + _iOrderHead.DispOrderNo() + " )");
                    return _rc = false;
                }

                // The transaction begun here stays empty, and Rx042Socket commits it on success.
                update.Commit();
                update.BeginTransaction();

                // _send.Head is taken after the head update, so it carries the new stamps and
                // delivery fields.
                _send.Head = _iOrderHead.F;
                _send.Query = new string[0];
                _send.Trans = "Rx040";

                // Execute runs on a pool thread with a null state argument and is not awaited, so
                // this method returns, and the reply can be sent, before it finishes.
                ThreadPool.QueueUserWorkItem(new WaitCallback(_send.Execute));

                return _rc;
            }
            catch (Exception ex)
            {
                // An exception here becomes code 9999 with its message, while lines already
                // committed stay written.
                Bf.Errorlog(ex);
                rx042i.h.B = rx042i.SetResult("Rx042", "S", 9999, ex.Message);
                return _rc = false;
            }
            finally
            {
                // Both readers are closed on every exit, including the early returns.
                _bData1.Close();
                _bData2.Close();
            }
        }

        private static object thisLock = new object();
    }
}
