/*
 * Handles one aggregation request end to end. It parses the request, rebuilds the iSummary rows
 * for the company's TDate from order data, and in item, group or attribute mode returns totals
 * over a date range through the socket. Rx930Socket opens a connection with a transaction and
 * calls Rx930Proc, which checks the company and shop and then calls Rx930Create before
 * Rx930Summary, so the rows for TDate are rebuilt before the range read picks them up. In mode 5,
 * Rx930Create totals order heads into instance fields through SummayAdjust and SummaySyukkin, then
 * writes them out. On success the response is committed and sent; on failure the work is rolled
 * back and the result header set by the failing step is sent.
 */
using System;
using System.Text;

using GalviRen.Interface;
using GalviRen.Data;
using GalviRen.Server;
using GalviRen.Common;

namespace GalviRen.Server
{
    /// <summary>
    /// Methods pass results to one another through instance fields rather than parameters:
    /// SummayAdjust and SummaySyukkin write into _summary and CompZan, which Rx930Create then
    /// reads. Calls on one instance must therefore not overlap.
    /// </summary>
    public class Rx930s
    {
        /// <summary>
        /// Client address and port, read from the socket's remote endpoint in Rx930Socket and
        /// passed to the login update as strings.
        /// </summary>
        private string _currAddress = "";
        private string _currPort = "";
        /// <summary>
        /// Captured once in the constructor and used as CreateDate and CreateTime for every row
        /// this instance builds, so all rows from one instance carry the same stamp however long
        /// the processing takes.
        /// </summary>
        private int _currDate = 0;
        private int _currTime = 0;

        /// <summary>
        /// Mode 5 tallies of order heads. Count is the number of heads counted and Total the sum of
        /// their Total. People is the sum of the four Coming fields. NCount and NKin count and sum
        /// the heads whose NKin is positive.
        /// </summary>
        public struct Avr
        {
            public long Count;
            public long CountAvr;
            public long People;
            public long PeopleAvr;
            public long Total;
            public long NCount;
            public long NKin;
        }

        /// <summary>
        /// One mode 5 adjustment line. Type 1 lines come from codebook rows; three fixed lines
        /// follow with AdjustKbn 9998 (Type 3), 9999 (Type 2) and 10000 (Type 5). TotalCount and
        /// TotalKin become TotalC and TotalK of the inserted row. UKin and UTax accumulate the
        /// Price and Tax returned by ComputeTax.
        /// </summary>
        public struct Summary
        {
            public int Type;
            public short AdjustKbn;
            public string AdjustName;
            public int TotalCount;
            public long TotalKin;
            public long UKin;
            public long UTax;
        }
        /// <summary>
        /// Mode 5 lines in append order. That order matters: SummayAdjust credits the 9999 line
        /// only when it comes after the line it matched.
        /// </summary>
        private Summary[] _summary = new Summary[0];

        /// <summary>
        /// Accumulator for one item, group or attribute entry: the key fields used for matching, a
        /// count and amount total, and six time slots. The slots map one-to-one onto the Sum
        /// entries of an iSummary row and are indexed by TimeKbn minus one.
        /// </summary>
        private struct SummaryG
        {
            public short Goods;
            public string GoodsName;
            public short GGroup;
            public short GAttr;
            /// <summary>
            /// Field3 and Field4 are either set to zero or left at the default of zero, then copied
            /// into Field3 and Field4 of the inserted row.
            /// </summary>
            public int Field3;
            public int Field4;
            public int TotalCount;
            public int TotalKin;
            public int[] TimeCount;
            public int[] TimeKin;
        }

        /// <summary>
        /// Holds each Group1=11 row that SummaySyukkin reads, including rows whose Recid is
        /// nonzero; emptied at the start of each mode 5 pass.
        /// </summary>
        ISummary.StructISummary[] _syukkin = new ISummary.StructISummary[0];
        Avr _avr = new Avr();
        /// <summary>
        /// Timestamp of the newest Group1=7 row found in mode 5. It is kept as a date, a time, and
        /// a 14-digit string of an 8-digit date followed by a 6-digit time. Comparing such strings
        /// as Int64 orders by date first and then by time.
        /// </summary>
        int _zanDate = 0;
        int _zanTime = 0;
        string _zanDateTime = "";
        /// <summary>
        /// Running balance. It starts at TotalK of the newest Group1=7 row and is then adjusted
        /// only by amounts whose timestamps are later than that row's: TotalG adds, while OturiK
        /// and Group1=11 amounts subtract.
        /// </summary>
        public int CompZan = 0;

        public Rx930s()
        {
            _currDate = Bf.SysDate();
            _currTime = Bf.SysTime();
        }

        /// <summary>
        /// Entry point for one request. It parses requestData into rx930i and records the login. It
        /// then runs Rx930Proc on its own connection inside a transaction, and commits or rolls
        /// back and closes before sending the reply. On success the built response is sent; on
        /// failure the header that the failing step filled through SetResult is sent.
        /// </summary>
        public void Rx930Socket(Sockets ssocket, StringBuilder requestData)
        {
            BData update = new BData();
            LSecurityLog CSLogin = new LSecurityLog();

            Rx930i rx930i = new Rx930i();
            try
            {
                bool opens = true;
                StringBuilder response = new StringBuilder("");

                // The remote endpoint is cast to IPEndPoint only to read the address and port for
                // the login record.
                _currAddress = ((System.Net.IPEndPoint)ssocket.WorkSockets.RemoteEndPoint).Address.ToString();
                _currPort = ((System.Net.IPEndPoint)ssocket.WorkSockets.RemoteEndPoint).Port.ToString();

                // Fills rx930i.t from the request. The header h starts from the request's
                // Transaction with an empty result so that any failure path can overwrite it.
                rx930i.Rx930tToStruct(requestData);
                rx930i.h.B.Transaction = rx930i.t.B.Transaction;
                rx930i.h.B.ResultType = "";
                rx930i.h.B.ResultCode = 0;
                rx930i.h.B.ResultMessage = "";
                GalviRen.CSLogin.Update(rx930i.t.B.X1, _currAddress, _currPort, rx930i.t.B.ExecCompany, rx930i.t.B.ExecShop, rx930i.t.B.ExecUser, OnlineDefine.RequestPort, rx930i.t.B.ExecuteMode);

                // A transaction must be open before Rx930Proc runs, because Rx930Create commits on
                // this same connection and immediately begins another one.
                update.Open();
                update.BeginTransaction();

                // Rx930Proc returns false only after storing an error result in rx930i.h.B, and
                // that stored result is what the else branch below sends.
                opens = Rx930Proc(ssocket, update, rx930i, response);

                // Rx930Create has already committed its deletes and inserts by the time control
                // returns here. The Rollback therefore undoes only work done after its last
                // commit.
                if (opens) { update.Commit(); update.Close(); }
                else { update.Rollback(); update.Close(); }
                // Rx930Summary may already have sent part of the response with the true flag; the
                // remainder goes out here with false.
                if (opens) { ssocket.Send(response, false); }
                else { ssocket.Send(rx930i.Rx930hToString(), false); }
            }
            catch (System.Exception err)
            {
                // Any exception, whether from parsing, the login update or the connection, is
                // logged and answered with result code 9999 and the exception message.
                Bf.Errorlog(err);
                ssocket.Send(rx930i.SetResultString("Rx930", "S", (short)9999, err.Message), false);
            }
        }

        /// <summary>
        /// Validates the company and shop, then decides whether to rebuild the summary rows for
        /// TDate and whether to return range totals. It returns true only when every step it ran
        /// succeeded; otherwise rx930i.h.B carries the error. Mode 5 appends nothing to response,
        /// so a successful mode 5 reply is empty.
        /// </summary>
        public bool Rx930Proc(Sockets ssocket, BData update, Rx930i rx930i, StringBuilder response)
        {
            bool opens = true;
            BData read = new BData();
            ISummary CSISummary = new ISummary();
            LCompany CSCompany = new LCompany();
            LShop CSShop = new LShop();

            try
            {
                // Resets the header to this transaction with an empty result before any lookup can
                // fail.
                rx930i.h.B.Transaction = "Rx930";
                rx930i.h.B.ResultCode = 0;
                rx930i.h.B.ResultType = "";
                rx930i.h.B.ResultMessage = "";

                // Fails with code 40 when the company cannot be read and with code 380 when the
                // shop cannot be read. CSCompany.F.TDate is used in the range check below.
                opens = CSCompany.Get(rx930i.t.Company);
                if (!opens)
                {
                    rx930i.h.B = rx930i.SetResult("Rx930", "S", (short)40, "(Rx930Proc:1) (会社情報取得エラー/LCompany:" + rx930i.t.Company.ToString() + ")");
                    return false;
                }
                opens = CSShop.Get(rx930i.t.Company, rx930i.t.Shop);
                if (!opens)
                {
                    rx930i.h.B = rx930i.SetResult("Rx930", "S", (short)380, "(Rx930Proc:2) (店情報取得エラー/LShop:" + rx930i.t.Company.ToString() + "-" + rx930i.t.Shop.ToString() + ")");
                    return false;
                }
                // Rebuilding happens only while the shop's CloseDate is zero. Function 1 or 3
                // always rebuilds. Any other Function rebuilds only when TDate lies within
                // GDateF..GDateT and the shop's OpenDate is nonzero. Example: GDateF 100, GDateT
                // 110 and TDate 105 rebuild; TDate 111 goes straight to the range read.
                if (CSShop.F.CloseDate == 0)
                {
                    if (rx930i.t.Function == 1 || rx930i.t.Function == 3)
                    {
                        opens = Rx930Create(ssocket, update, rx930i, response);
                        if (!opens)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        if (rx930i.t.GDateF <= CSCompany.F.TDate && CSCompany.F.TDate <= rx930i.t.GDateT)
                        {
                            // CloseDate is already known to be zero here, so only OpenDate
                            // decides.
                            if (CSShop.F.CloseDate == 0 && CSShop.F.OpenDate != 0)
                            {
                                opens = Rx930Create(ssocket, update, rx930i, response);
                                if (!opens)
                                {
                                    return false;
                                }
                            }
                        }
                    }
                }

                // Range totals are returned only when ExecuteMode is 0 and Mode is 2, 3 or 4; mode
                // 5 work ends after the rebuild.
                if (rx930i.t.B.ExecuteMode == 0)
                {
                    if (rx930i.t.Mode == 2 || rx930i.t.Mode == 3 || rx930i.t.Mode == 4)
                    {
                        opens = Rx930Summary(ssocket, update, rx930i, response);
                        if (!opens)
                        {
                            return false;
                        }
                    }
                }
                return opens;
            }
            catch (System.Exception err)
            {
                Bf.Errorlog(err);
                rx930i.h.B = rx930i.SetResult("Rx930", "S", (short)9999, err.Message);
                return false;
            }
        }

        /// <summary>
        /// Rebuilds the iSummary rows for the company's TDate under one Group1 value. Modes 2 to 4
        /// total order details per item, group or attribute entry; mode 5 totals order heads into
        /// adjustment lines. The delete is committed before any insert, and the inserts are
        /// committed again before returning true, so the caller's commit or rollback covers only
        /// later work.
        /// </summary>
        public bool Rx930Create(Sockets ssocket, BData update, Rx930i rx930i, StringBuilder response)
        {
            bool opens = true;
            int mode = 0;
            string query = "";

            BData read = new BData();
            LGoods CSGoods = new LGoods();
            LCodebook CSCodebook = new LCodebook();
            LCompany CSCompany = new LCompany();
            ISummary CSISummary = new ISummary();
            IOrderHead CSIOrderHead = new IOrderHead();
            IOrderDetail CSIOrderDetail = new IOrderDetail();

            try
            {
                // Maps the request Mode to the Group1 value stored in iSummary: 2 to 1, 3 to 2, 4
                // to 3 and 5 to 5. Any other Mode leaves it at 0.
                if (rx930i.t.Mode == 2) { mode = 1; }                               // 商品
                if (rx930i.t.Mode == 3) { mode = 2; }                               // 中分類
                if (rx930i.t.Mode == 4) { mode = 3; }                               // 接客モード
                if (rx930i.t.Mode == 5) { mode = 5; }                               // 客単価

                opens = CSCompany.Get(rx930i.t.Company);
                if (!opens)
                {
                    rx930i.h.B = rx930i.SetResult("Rx930", "S", (short)9600, "(Rx930Create:1) (会社情報取得エラー/LCompany:" + rx930i.t.Company.ToString() + ")");
                    return false;
                }

                // Removes existing rows for the same company, TDate and Group1, so the inserts
                // below replace them rather than duplicate them. When Shop is nonzero the delete
                // is limited to that shop; with Shop 0 it covers every shop of the company.
                query = "Delete From iSummary";
                query = query + " Where Company=" + rx930i.t.Company.ToString();
                query = query + " And iSummary.GDate=" + CSCompany.F.TDate.ToString();
                if (rx930i.t.Shop != 0)
                {
                    query = query + " And iSummary.Shop=" + rx930i.t.Shop.ToString();
                }
                query = query + " And iSummary.Group1=" + mode.ToString();
                opens = update.Execute(query);
                if (!opens)
                {
                    rx930i.h.B = rx930i.SetResult("Rx930", "S", (short)693, "(Rx930Create:2)");
                    return opens = false;
                }
                // Commits the delete at once and starts a new transaction. From here on, neither a
                // later failure nor the caller's Rollback can restore the deleted rows.
                update.Commit();
                update.BeginTransaction();

                // Entries to total into. Each reader row appends one element through Array.Resize,
                // so the entries keep the query's order.
                SummaryG[] goods = new SummaryG[0];

                // Mode 2 entries are the items visible to the shop (Shop 0 or the requested shop)
                // with Recid 0, ordered by Goods.
                if (rx930i.t.Mode == 2)
                {
                    query = "Select * From LGoods";
                    query = query + " Where Company=" + rx930i.t.Company.ToString();
                    query = query + "   And(Shop=0 or Shop=" + rx930i.t.Shop + ")";
                    query = query + "   And Recid=0";
                    query = query + " Order by Goods";
                    read.ExecuteReader(query);
                    while (read.Read())
                    {
                        CSGoods.F = CSGoods.DataToStruct(read);
                        Array.Resize(ref goods, goods.Length + 1);
                        goods[goods.Length - 1].Goods = CSGoods.F.Goods;
                        goods[goods.Length - 1].GoodsName = CSGoods.F.GoodsName;
                        goods[goods.Length - 1].GGroup = CSGoods.F.GGroup;
                        goods[goods.Length - 1].GAttr = CSGoods.F.GAttr;
                        goods[goods.Length - 1].Field3 = 0;
                        goods[goods.Length - 1].Field4 = 0;
                        goods[goods.Length - 1].TotalCount = 0;
                        goods[goods.Length - 1].TotalKin = 0;
                        goods[goods.Length - 1].TimeCount = new int[6];
                        goods[goods.Length - 1].TimeKin = new int[6];
                    }
                    read.Close();
                }
                // Mode 3 entries come from codebook rows with Key1 111. Key2 serves as both Goods
                // and GGroup, because details are matched on GGroup in this mode; GAttr stays 0.
                if (rx930i.t.Mode == 3)
                {
                    query = "Select * From LCodebook";
                    query = query + " Where Company=" + rx930i.t.Company.ToString();
                    query = query + "   And Key1=111";
                    query = query + "   And Recid=0";
                    query = query + " Order by Key2";
                    read.ExecuteReader(query);
                    while (read.Read())
                    {
                        CSCodebook.F = CSCodebook.DataToStruct(read);
                        Array.Resize(ref goods, goods.Length + 1);
                        goods[goods.Length - 1].Goods = (short)CSCodebook.F.Key2;
                        goods[goods.Length - 1].GoodsName = CSCodebook.F.Name;
                        goods[goods.Length - 1].GGroup = (short)CSCodebook.F.Key2;
                        goods[goods.Length - 1].GAttr = 0;
                        goods[goods.Length - 1].Field3 = 0;
                        goods[goods.Length - 1].Field4 = 0;
                        goods[goods.Length - 1].TotalCount = 0;
                        goods[goods.Length - 1].TotalKin = 0;
                        goods[goods.Length - 1].TimeCount = new int[6];
                        goods[goods.Length - 1].TimeKin = new int[6];
                    }
                    read.Close();
                }
                // Mode 4 entries come from codebook rows with Key1 112. Key2 is copied into Goods,
                // GGroup and GAttr, because details are matched on GAttr in this mode.
                if (rx930i.t.Mode == 4)
                {
                    query = "Select * From LCodebook";
                    query = query + " Where Company=" + rx930i.t.Company.ToString();
                    query = query + "   And Key1=112";
                    query = query + "   And Recid=0";
                    query = query + " Order by Key2";
                    read.ExecuteReader(query);
                    while (read.Read())
                    {
                        CSCodebook.F = CSCodebook.DataToStruct(read);
                        Array.Resize(ref goods, goods.Length + 1);
                        goods[goods.Length - 1].Goods = (short)CSCodebook.F.Key2;
                        goods[goods.Length - 1].GoodsName = CSCodebook.F.Name;
                        goods[goods.Length - 1].GGroup = (short)CSCodebook.F.Key2;
                        goods[goods.Length - 1].GAttr = (short)CSCodebook.F.Key2;
                        goods[goods.Length - 1].Field3 = 0;
                        goods[goods.Length - 1].Field4 = 0;
                        goods[goods.Length - 1].TotalCount = 0;
                        goods[goods.Length - 1].TotalKin = 0;
                        goods[goods.Length - 1].TimeCount = new int[6];
                        goods[goods.Length - 1].TimeKin = new int[6];
                    }
                    read.Close();
                }

                // Mode 5 starts from empty accumulators so that nothing carries over from an
                // earlier call on this instance.
                if (rx930i.t.Mode == 5)
                {
                    _avr = new Avr();
                    _summary = new Summary[0];
                    _syukkin = new ISummary.StructISummary[0];

                    // 残高情報
                    query = "Select * From iSummary";
                    query = query + " Where ";
                    query = query + "     iSummary.Company=" + rx930i.t.Company.ToString();
                    query = query + " And iSummary.GDate=" + CSCompany.F.TDate.ToString();
                    query = query + " And iSummary.Shop=" + rx930i.t.Shop.ToString();
                    query = query + " And iSummary.Group1=7";
                    // Descending order puts the row with the latest Field1, then the latest
                    // Field2, first, and only that first row is read.
                    query = query + " Order by iSummary.Field1 desc, iSummary.Field2 desc";
                    read.ExecuteReader(query);
                    if (read.Read())
                    {
                        CSISummary.F = CSISummary.DataToStruct(read);
                        _zanDate = CSISummary.F.Field1;
                        _zanTime = CSISummary.F.Field2;
                        // Pads the row's date and time into the 14-digit form. Example: Field1 5
                        // and Field2 30 give 00000005000030, and any later timestamp converts to a
                        // larger Int64.
                        _zanDateTime = CSISummary.F.Field1.ToString("00000000") + CSISummary.F.Field2.ToString("000000");
                        CompZan = CSISummary.F.TotalK;
                    }

                    // Adjustment lines from codebook rows with Key1 143 and InputStop 0. Each
                    // becomes a Type 1 line keyed by Key2 and named by Name2.
                    query = "Select * From LCodebook";
                    query = query + " Where Company=" + rx930i.t.Company.ToString();
                    query = query + "   And Key1=143";
                    query = query + "   And Recid=0";
                    query = query + "   And InputStop=0";
                    query = query + " Order by Key2";
                    read.ExecuteReader(query);
                    while (read.Read())
                    {
                        CSCodebook.F = CSCodebook.DataToStruct(read);
                        Array.Resize(ref _summary, _summary.Length + 1);
                        _summary[_summary.Length - 1].Type = 1;
                        _summary[_summary.Length - 1].AdjustKbn = (short)CSCodebook.F.Key2;
                        _summary[_summary.Length - 1].AdjustName = CSCodebook.F.Name2;
                    }
                    // The three fixed lines are appended after the codebook lines in this order.
                    // SummayAdjust relies on the 9999 line coming after any codebook line or the
                    // 9998 line it credits.
                    Array.Resize(ref _summary, _summary.Length + 1);
                    _summary[_summary.Length - 1].Type = 3;
                    _summary[_summary.Length - 1].AdjustKbn = 9998;
                    _summary[_summary.Length - 1].AdjustName = "未清算分";
                    Array.Resize(ref _summary, _summary.Length + 1);
                    _summary[_summary.Length - 1].Type = 2;
                    _summary[_summary.Length - 1].AdjustKbn = 9999;
                    _summary[_summary.Length - 1].AdjustName = "売上合計";
                    Array.Resize(ref _summary, _summary.Length + 1);
                    _summary[_summary.Length - 1].Type = 5;
                    _summary[_summary.Length - 1].AdjustKbn = 10000;
                    _summary[_summary.Length - 1].AdjustName = "現金出金";
                    read.Close();
                }

                // Modes 2 to 4 read detail rows joined to their head on Company, Shop and OrderNo.
                // The head must be for TDate with Recid 0, and the shop filter applies only when
                // Shop is nonzero. The detail's own Recid is checked per row in the loop.
                if (rx930i.t.Mode == 2 || rx930i.t.Mode == 3 || rx930i.t.Mode == 4)
                {
                    query = "Select iOrderDetail.*, iOrderHead.GDate, iOrderHead.Company, iOrderHead.Shop, iOrderHead.OrderNo From iOrderDetail, iOrderHead ";
                    query = query + " Where iOrderHead.Company=" + rx930i.t.Company.ToString();
                    if (rx930i.t.Shop != 0)
                    {
                        query = query + "   And iOrderHead.Shop=" + rx930i.t.Shop.ToString();
                    }
                    query = query + "   And iOrderHead.GDate=" + CSCompany.F.TDate.ToString();
                    query = query + "   And iOrderHead.Recid=0";
                    query = query + "   And(iOrderHead.Company=iOrderDetail.Company";
                    query = query + "   And iOrderHead.Shop=iOrderDetail.Shop";
                    query = query + "   And iOrderHead.OrderNo=iOrderDetail.OrderNo)";
                    query = query + " Order by iOrderDetail.DGoods";
                }

                // Mode 5 reads heads whose OStatus is 1, 3, 7 or 9, ordered by OrderNo; heads with
                // OStatus 9 are selected but skipped in the loop.
                if (rx930i.t.Mode == 5)
                {
                    // 請求書
                    query = "Select iOrderHead.* From iOrderHead";
                    query = query + " Where ";
                    query = query + "     iOrderHead.Company=" + rx930i.t.Company.ToString();
                    if (rx930i.t.Shop != 0)
                    {
                        query = query + " And iOrderHead.Shop=" + rx930i.t.Shop.ToString();
                    }
                    query = query + " And iOrderHead.GDate=" + CSCompany.F.TDate.ToString();
                    query = query + " And(iOrderHead.OStatus=1 or iOrderHead.OStatus=3 or iOrderHead.OStatus=7 or iOrderHead.OStatus=9)";
                    query = query + " Order by iOrderHead.OrderNo";
                }


                _syukkin = new ISummary.StructISummary[0];
                CommonAdjust CSAdjust = new CommonAdjust();
                string sDateTime = "";

                // Function 3 runs the same query against the stock tables by renaming the tables
                // in the query text. Replace is case-sensitive and also rewrites the column
                // qualifiers, which use the same names.
                if (rx930i.t.Function == 3)             // 在庫データがある場合
                {
                    query = query.Replace("iOrderHead", "iOrderStockH");
                    query = query.Replace("iOrderDetail", "IOrderStockD");
                }

                // A single pass over the reader: each row is a head in mode 5 and a detail in
                // modes 2 to 4.
                read.ExecuteReader(query);
                while (read.Read())
                {
                    if (rx930i.t.Mode == 5)
                    {
                        CSIOrderHead.F = CSIOrderHead.DataToStruct(read);
                        // Heads with OStatus 9 or a nonzero Recid add to none of the totals.
                        if (CSIOrderHead.F.OStatus == 9 || CSIOrderHead.F.Recid != 0) { continue; }
                        _avr.Total += CSIOrderHead.F.Total;
                        _avr.Count++;
                        _avr.People += CSIOrderHead.F.ComingAdultM + CSIOrderHead.F.ComingAdultW + CSIOrderHead.F.ComingChildM + CSIOrderHead.F.ComingChildW;

                        // Pads the head's AdjustDate and AdjustTime into the same 14-digit form as
                        // _zanDateTime so the two compare as numbers.
                        sDateTime = CSIOrderHead.F.AdjustDate.ToString("00000000") + CSIOrderHead.F.AdjustTime.ToString("000000");

                        // ToStructData turns FillerX1 into the payment split (TotalG, TotalK,
                        // TotalC, TotalR and OturiK) used below.
                        CommonAdjust.AMount amount = CSAdjust.ToStructData(CSIOrderHead.F.FillerX1);

                        if (CSIOrderHead.F.OStatus == 1 || CSIOrderHead.F.OStatus == 3)
                        {
                            SummayAdjust(9998, CSIOrderHead.F.Total);
                        }
                        else
                        {
                            if (amount.TotalG != 0)
                            {                                // 現金
                                SummayAdjust(1, amount.TotalG);
                                if (Bf.ToInt64(_zanDateTime) < Bf.ToInt64(sDateTime))
                                {
                                    CompZan += (int)amount.TotalG;
                                }
                            }
                            if (amount.TotalK != 0)
                            {                                // 請求金
                                SummayAdjust(7, amount.TotalK);
                                // OturiK is subtracted only when TotalK is nonzero and OturiK is
                                // positive, and only for heads adjusted after the balance row.
                                if (amount.OturiK > 0)          // お釣り分を請求側から減算
                                {
                                    if (Bf.ToInt64(_zanDateTime) < Bf.ToInt64(sDateTime))
                                    {
                                        CompZan -= (int)amount.OturiK;
                                    }
                                }
                            }
                            if (amount.TotalC != 0)
                            {                                // クレジット
                                SummayAdjust(10, amount.TotalC);
                            }
                            if (amount.TotalR != 0)
                            {                                // 内消費税金
                                SummayAdjust(70, amount.TotalR);
                            }
                            // OStatus 7 heads with a positive NKin are counted and summed into
                            // _avr, apart from the adjustment lines.
                            if (CSIOrderHead.F.NKin > 0)     // 入金
                            {
                                _avr.NCount++;
                                _avr.NKin += CSIOrderHead.F.NKin;
                            }
                        }
                    }
                    else if (rx930i.t.Mode == 2 || rx930i.t.Mode == 3 || rx930i.t.Mode == 4)
                    {
                        CSIOrderDetail.F = CSIOrderDetail.DataToStruct(read);
                        // Details with a nonzero Recid are skipped. Each remaining detail credits
                        // the first entry whose key matches; a detail that matches no entry adds
                        // to nothing.
                        if (CSIOrderDetail.F.Recid != 0) { continue; }
                        int pos = 0;
                        for (pos = 0; pos < goods.Length; pos++)
                        {
                            if (rx930i.t.Mode == 2)
                            {
                                if (goods[pos].Goods == CSIOrderDetail.F.DGoods)
                                {
                                    goods[pos].TotalCount += CSIOrderDetail.F.DCount;
                                    goods[pos].TotalKin += (int)CSIOrderDetail.F.DTotal;
                                    // TimeKbn 1 to 6 selects slot TimeKbn minus 1, while 0, a
                                    // negative value or a value above 6 updates only the totals.
                                    // Example: TimeKbn 3 with DCount 2 adds 2 to TotalCount and to
                                    // TimeCount[2].
                                    if (CSIOrderDetail.F.TimeKbn > 0 && CSIOrderDetail.F.TimeKbn - 1 < goods[pos].TimeCount.Length)
                                    {
                                        goods[pos].TimeCount[CSIOrderDetail.F.TimeKbn - 1] += CSIOrderDetail.F.DCount;
                                        goods[pos].TimeKin[CSIOrderDetail.F.TimeKbn - 1] += (int)CSIOrderDetail.F.DTotal;
                                    }
                                    break;
                                }
                            }
                            // Mode 3 matches on the detail's GGroup, so every item of a group adds
                            // to one entry.
                            if (rx930i.t.Mode == 3)
                            {
                                if (goods[pos].GGroup == CSIOrderDetail.F.GGroup)
                                {
                                    goods[pos].TotalCount += CSIOrderDetail.F.DCount;
                                    goods[pos].TotalKin += (int)CSIOrderDetail.F.DTotal;
                                    if (CSIOrderDetail.F.TimeKbn > 0 && CSIOrderDetail.F.TimeKbn - 1 < goods[pos].TimeCount.Length)
                                    {
                                        goods[pos].TimeCount[CSIOrderDetail.F.TimeKbn - 1] += CSIOrderDetail.F.DCount;
                                        goods[pos].TimeKin[CSIOrderDetail.F.TimeKbn - 1] += (int)CSIOrderDetail.F.DTotal;
                                    }
                                    break;
                                }
                            }
                            // Mode 4 matches on the detail's GAttr.
                            if (rx930i.t.Mode == 4)
                            {
                                if (goods[pos].GAttr == CSIOrderDetail.F.GAttr)
                                {
                                    goods[pos].TotalCount += CSIOrderDetail.F.DCount;
                                    goods[pos].TotalKin += (int)CSIOrderDetail.F.DTotal;
                                    if (CSIOrderDetail.F.TimeKbn > 0 && CSIOrderDetail.F.TimeKbn - 1 < goods[pos].TimeCount.Length)
                                    {
                                        goods[pos].TimeCount[CSIOrderDetail.F.TimeKbn - 1] += CSIOrderDetail.F.DCount;
                                        goods[pos].TimeKin[CSIOrderDetail.F.TimeKbn - 1] += (int)CSIOrderDetail.F.DTotal;
                                    }
                                    break;
                                }
                            }
                        }
                    }
                }
                read.Close();

                // Writes one row per entry, including entries whose totals are zero, so every
                // item, group or attribute has a row for TDate.
                if (rx930i.t.Mode == 2 || rx930i.t.Mode == 3 || rx930i.t.Mode == 4)
                {
                    for (int pos = 0; pos < goods.Length; pos++)
                    {
                        // Each row is keyed by company, TDate, shop, the Group1 value and the
                        // entry's Goods. Field1 and Field2 hold GGroup and GAttr, and Rx930Summary
                        // later orders by Field1.
                        CSISummary.StructInitialize(rx930i.t.Company, CSCompany.F.TDate, rx930i.t.Shop, (short)mode, goods[pos].Goods);
                        CSISummary.F.GroupName = goods[pos].GoodsName;
                        CSISummary.F.Field1 = goods[pos].GGroup;
                        CSISummary.F.Field2 = goods[pos].GAttr;
                        CSISummary.F.Field3 = goods[pos].Field3;
                        CSISummary.F.Field4 = goods[pos].Field4;
                        CSISummary.F.TotalC = goods[pos].TotalCount;
                        CSISummary.F.TotalK = goods[pos].TotalKin;
                        CSISummary.F.CreateDate = _currDate;
                        CSISummary.F.CreateTime = _currTime;
                        CSISummary.F.CreateUser = rx930i.t.B.ExecUser;
                        // The six time slots are copied into Sum[0] to Sum[5], so Sum must hold at
                        // least six entries.
                        for (int pos2 = 0; pos2 < goods[pos].TimeCount.Length; pos2++)
                        {
                            CSISummary.F.Sum[pos2].C = goods[pos].TimeCount[pos2];
                            CSISummary.F.Sum[pos2].K = goods[pos].TimeKin[pos2];
                        }
                        // A failed insert returns false with code 691. Rows inserted since the
                        // last commit are then undone by the caller's Rollback, but the delete
                        // stays committed.
                        opens = CSISummary.Insert(update, CSISummary.F);
                        if (!opens)
                        {
                            rx930i.h.B = rx930i.SetResult("Rx930", "S", (short)691, "(Rx930Proc:1)");
                            return opens = false;
                        }
                    }
                }

                // Adds the Group1=11 amounts to the 10000 line first, because the lines are
                // inserted only once all totals are final.
                if (rx930i.t.Mode == 5)
                {
                    // 請求書情報
                    SummaySyukkin(rx930i, CSCompany.F.TDate, sDateTime);

                    for (int pos = 0; pos < _summary.Length; pos++)
                    {
                        // Each line is stored under Group1 5 with AdjustKbn as its key and also in
                        // Field1 and Field2. TotalKin is narrowed to int for TotalK.
                        CSISummary.StructInitialize(rx930i.t.Company, CSCompany.F.TDate, rx930i.t.Shop, (short)mode, _summary[pos].AdjustKbn);
                        CSISummary.F.GroupName = _summary[pos].AdjustName;
                        CSISummary.F.Field1 = _summary[pos].AdjustKbn;
                        CSISummary.F.Field2 = _summary[pos].AdjustKbn;
                        CSISummary.F.Field3 = 0;
                        CSISummary.F.Field4 = 0;
                        CSISummary.F.TotalC = _summary[pos].TotalCount;
                        CSISummary.F.TotalK = (int)_summary[pos].TotalKin;
                        CSISummary.F.CreateDate = _currDate;
                        CSISummary.F.CreateTime = _currTime;
                        CSISummary.F.CreateUser = rx930i.t.B.ExecUser;
                        opens = CSISummary.Insert(update, CSISummary.F);
                        if (!opens)
                        {
                            rx930i.h.B = rx930i.SetResult("Rx930", "S", (short)691, "(Rx930Proc:2)");
                            return opens = false;
                        }
                    }
                }
                // Commits the inserts and reopens a transaction, leaving one open for the caller's
                // Commit or Rollback.
                update.Commit();
                update.BeginTransaction();
                return opens;
            }
            catch (System.Exception err)
            {
                Bf.Errorlog(err);
                rx930i.h.B = rx930i.SetResult("Rx930", "S", (short)9999, err.Message);
                return false;
            }
        }

        private void SummayAdjust(int adjustKbn, long adjustKin)
        {
            try
            {
                TaxCompute CSTax = new TaxCompute();
                TaxCompute.Result taxResult = new TaxCompute.Result();
                taxResult = new TaxCompute.Result();

                bool find = false;

                taxResult = CSTax.ComputeTax(1, adjustKin);
                for (int pos = 0; pos < _summary.Length; pos++)
                {
                    if (_summary[pos].AdjustKbn == adjustKbn)
                    {
                        _summary[pos].TotalCount += 1;
                        _summary[pos].TotalKin += adjustKin;
                        _summary[pos].UKin += taxResult.Price;
                        _summary[pos].UTax += taxResult.Tax;
                        find = true;
                    }
                    // Once find is set it stays true for the rest of the loop. The 9999 line is
                    // therefore credited only if it sits after the matched line, which the append
                    // order in Rx930Create ensures.
                    if (find)
                    {
                        if (_summary[pos].AdjustKbn == 9999)
                        {
                            _summary[pos].TotalCount += 1;
                            _summary[pos].TotalKin += adjustKin;
                            _summary[pos].UKin += taxResult.Price;
                            _summary[pos].UTax += taxResult.Tax;
                        }
                    }
                }
                if (!find)
                {
                    for (int pos = 0; pos < _summary.Length; pos++)
                    {
                        if (_summary[pos].AdjustKbn == 10000)
                        {
                            _summary[pos].TotalCount += 1;
                            _summary[pos].TotalKin += adjustKin;
                            _summary[pos].UKin += taxResult.Price;
                            _summary[pos].UTax += taxResult.Tax;
                        }
                        if (_summary[pos].AdjustKbn == 9999)
                        {
                            _summary[pos].TotalCount += 1;
                            _summary[pos].TotalKin += adjustKin;
                            _summary[pos].UKin += taxResult.Price;
                            _summary[pos].UTax += taxResult.Tax;
                        }
                    }
                }
            }
            catch (System.Exception err)
            {
                Bf.Errorlog(err);
            }
        }

        /// <summary>
        /// Reads the Group1=11 rows for the company, TDate and shop into _syukkin. For each row
        /// with Recid 0, it adds TotalK to the Type 5 line and subtracts it from CompZan when the
        /// row's Field1/Field2 timestamp is later than the balance row's. Errors are logged and
        /// swallowed, and the reader is also closed in finally.
        /// </summary>
        private void SummaySyukkin(Rx930i rx930i, int tDate, string sDateTime)
        {
            BData read = new BData();
            try
            {
                string query = "";
                ISummary CSISummary = new ISummary();
                query = "";
                query = "Select * From iSummary";
                query = query + " Where ";
                query = query + "     iSummary.Company=" + rx930i.t.Company.ToString();
                query = query + " And iSummary.GDate=" + tDate.ToString();
                query = query + " And iSummary.Shop=" + rx930i.t.Shop.ToString();
                query = query + " And iSummary.Group1=11";
                read.ExecuteReader(query);
                while (read.Read())
                {
                    CSISummary.F = CSISummary.DataToStruct(read);
                    Array.Resize(ref _syukkin, _syukkin.Length + 1);
                    _syukkin[_syukkin.Length - 1] = CSISummary.F;

                    if (CSISummary.F.Recid == 0)
                    {
                        for (int pos = 0; pos < _summary.Length; pos++)
                        {
                            // Only the first Type 5 line is credited; in Rx930Create that is the
                            // 10000 line, the only Type 5 line appended. No price or tax split is
                            // recorded for these amounts.
                            if (_summary[pos].Type == 5)
                            {
                                _summary[pos].TotalCount += 1;
                                _summary[pos].TotalKin += CSISummary.F.TotalK;
                                _summary[pos].UKin += 0;
                                _summary[pos].UTax += 0;
                                break;
                            }
                        }

                        // Same date-then-time form as _zanDateTime. Example: Field1 5 and Field2
                        // 50 give 00000005000050, which is later than 00000005000030, so TotalK is
                        // subtracted.
                        sDateTime = CSISummary.F.Field1.ToString("00000000") + CSISummary.F.Field2.ToString("000000");

                        if (Bf.ToInt64(_zanDateTime) < Bf.ToInt64(sDateTime))
                        {
                            CompZan -= CSISummary.F.TotalK;
                        }
                    }
                }
                read.Close();
            }
            catch (System.Exception err)
            {
                Bf.Errorlog(err);
            }
            finally
            {
                read.Close();
            }
        }
        /// <summary>
        /// Sums the stored iSummary rows for one Group1 value over the requested range and writes
        /// one tab-separated line per entry into response, without writing to the database. Entries
        /// are built as in Rx930Create, except that mode 2 items are ordered by GGroup then Goods,
        /// which sets the output order.
        /// </summary>
        public bool Rx930Summary(Sockets ssocket, BData update, Rx930i rx930i, StringBuilder response)
        {
            bool opens = true;
            int group = 0;
            string query = "";

            BData read = new BData();
            LGoods CSGoods = new LGoods();
            LCodebook CSCodebook = new LCodebook();
            LCompany CSCompany = new LCompany();
            ISummary CSISummary = new ISummary();

            try
            {
                // Same Mode to Group1 mapping as in Rx930Create. Any other Mode leaves group at 0
                // and builds no entries, so no lines are written.
                if (rx930i.t.Mode == 2) { group = 1; }                              // 商品
                if (rx930i.t.Mode == 3) { group = 2; }                              // 中分類
                if (rx930i.t.Mode == 4) { group = 3; }                              // 接客モード

                SummaryG[] goods = new SummaryG[0];

                if (rx930i.t.Mode == 2)
                {
                    query = "Select * From LGoods";
                    query = query + " Where Company=" + rx930i.t.Company.ToString();
                    query = query + "   And(Shop=0 or Shop=" + rx930i.t.Shop + ")";
                    query = query + "   And Recid=0";
                    query = query + " Order by GGroup, Goods";
                    read.ExecuteReader(query);
                    while (read.Read())
                    {
                        CSGoods.F = CSGoods.DataToStruct(read);
                        Array.Resize(ref goods, goods.Length + 1);
                        goods[goods.Length - 1].Goods = CSGoods.F.Goods;
                        goods[goods.Length - 1].GoodsName = CSGoods.F.GoodsName;
                        goods[goods.Length - 1].GGroup = CSGoods.F.GGroup;
                        goods[goods.Length - 1].GAttr = CSGoods.F.GAttr;
                        goods[goods.Length - 1].TotalCount = 0;
                        goods[goods.Length - 1].TotalKin = 0;
                        goods[goods.Length - 1].TimeCount = new int[6];
                        goods[goods.Length - 1].TimeKin = new int[6];
                    }
                    read.Close();
                }
                if (rx930i.t.Mode == 3)
                {
                    query = "Select * From LCodebook";
                    query = query + " Where Company=" + rx930i.t.Company.ToString();
                    query = query + "   And Key1=111";
                    query = query + "   And Recid=0";
                    query = query + " Order by Key2";
                    read.ExecuteReader(query);
                    while (read.Read())
                    {
                        CSCodebook.F = CSCodebook.DataToStruct(read);
                        Array.Resize(ref goods, goods.Length + 1);
                        goods[goods.Length - 1].Goods = (short)CSCodebook.F.Key2;
                        goods[goods.Length - 1].GoodsName = CSCodebook.F.Name;
                        goods[goods.Length - 1].GGroup = (short)CSCodebook.F.Key2;
                        goods[goods.Length - 1].GAttr = 0;
                        goods[goods.Length - 1].TotalCount = 0;
                        goods[goods.Length - 1].TotalKin = 0;
                        goods[goods.Length - 1].TimeCount = new int[6];
                        goods[goods.Length - 1].TimeKin = new int[6];
                    }
                    read.Close();
                }
                if (rx930i.t.Mode == 4)
                {
                    query = "Select * From LCodebook";
                    query = query + " Where Company=" + rx930i.t.Company.ToString();
                    query = query + "   And Key1=112";
                    query = query + "   And Recid=0";
                    query = query + " Order by Key2";
                    read.ExecuteReader(query);
                    while (read.Read())
                    {
                        CSCodebook.F = CSCodebook.DataToStruct(read);
                        Array.Resize(ref goods, goods.Length + 1);
                        goods[goods.Length - 1].Goods = (short)CSCodebook.F.Key2;
                        goods[goods.Length - 1].GoodsName = CSCodebook.F.Name;
                        goods[goods.Length - 1].GGroup = (short)CSCodebook.F.Key2;
                        goods[goods.Length - 1].GAttr = (short)CSCodebook.F.Key2;
                        goods[goods.Length - 1].TotalCount = 0;
                        goods[goods.Length - 1].TotalKin = 0;
                        goods[goods.Length - 1].TimeCount = new int[6];
                        goods[goods.Length - 1].TimeKin = new int[6];
                    }
                    read.Close();
                }

                query = "Select * From iSummary ";
                query = query + " Where iSummary.Company=" + rx930i.t.Company.ToString();
                // The date filter applies only when both bounds are nonzero; if either bound is
                // zero, rows from all dates are summed.
                if (rx930i.t.GDateF != 0 && rx930i.t.GDateT != 0)
                {
                    query = query + "   And(iSummary.GDate>=" + rx930i.t.GDateF.ToString();
                    query = query + "   And iSummary.GDate<=" + rx930i.t.GDateT.ToString() + ")";
                }
                // With Shop 0, rows from every shop of the company are summed.
                if (rx930i.t.Shop != 0)
                {
                    query = query + "   And iSummary.Shop=" + rx930i.t.Shop.ToString();
                }
                query = query + "   And iSummary.Group1=" + group.ToString();
                query = query + "   And iSummary.Recid=0";
                query = query + " Order by iSummary.Field1, iSummary.Group2";
                read.ExecuteReader(query);
                // Each stored row is credited to the first entry whose key equals the row's
                // Group2: Goods in mode 2, GGroup in mode 3 and GAttr in mode 4. All six Sum slots
                // are added. A row that matches no entry is ignored.
                while (read.Read())
                {
                    CSISummary.F = CSISummary.DataToStruct(read);

                    for (int pos = 0; pos < goods.Length; pos++)
                    {

                        if (rx930i.t.Mode == 2)
                        {
                            if (goods[pos].Goods == CSISummary.F.Group2)
                            {
                                goods[pos].TotalCount += CSISummary.F.TotalC;
                                goods[pos].TotalKin += CSISummary.F.TotalK;
                                for (int pos2 = 0; pos2 < goods[pos].TimeCount.Length; pos2++)
                                {
                                    goods[pos].TimeCount[pos2] += CSISummary.F.Sum[pos2].C;
                                    goods[pos].TimeKin[pos2] += CSISummary.F.Sum[pos2].K;
                                }
                                break;
                            }
                        }
                        if (rx930i.t.Mode == 3)
                        {
                            if (goods[pos].GGroup == CSISummary.F.Group2)
                            {
                                goods[pos].TotalCount += CSISummary.F.TotalC;
                                goods[pos].TotalKin += CSISummary.F.TotalK;
                                for (int pos2 = 0; pos2 < goods[pos].TimeCount.Length; pos2++)
                                {
                                    goods[pos].TimeCount[pos2] += CSISummary.F.Sum[pos2].C;
                                    goods[pos].TimeKin[pos2] += CSISummary.F.Sum[pos2].K;
                                }
                                break;
                            }
                        }
                        if (rx930i.t.Mode == 4)
                        {
                            if (goods[pos].GAttr == CSISummary.F.Group2)
                            {
                                goods[pos].TotalCount += CSISummary.F.TotalC;
                                goods[pos].TotalKin += CSISummary.F.TotalK;
                                for (int pos2 = 0; pos2 < goods[pos].TimeCount.Length; pos2++)
                                {
                                    goods[pos].TimeCount[pos2] += CSISummary.F.Sum[pos2].C;
                                    goods[pos].TimeKin[pos2] += CSISummary.F.Sum[pos2].K;
                                }
                                break;
                            }
                        }
                    }
                }
                read.Close();

                for (int pos = 0; pos < goods.Length; pos++)
                {
                    // The output row is dated GDateF, the start of the range, and is only
                    // formatted here, never inserted.
                    CSISummary.StructInitialize(rx930i.t.Company, rx930i.t.GDateF, rx930i.t.Shop, (short)group, goods[pos].Goods);
                    CSISummary.F.GroupName = goods[pos].GoodsName;
                    CSISummary.F.Field1 = goods[pos].GGroup;
                    CSISummary.F.Field2 = goods[pos].GAttr;
                    CSISummary.F.TotalC = goods[pos].TotalCount;
                    CSISummary.F.TotalK = goods[pos].TotalKin;
                    CSISummary.F.CreateDate = _currDate;
                    CSISummary.F.CreateTime = _currTime;
                    CSISummary.F.CreateUser = rx930i.t.B.ExecUser;
                    for (int pos2 = 0; pos2 < goods[pos].TimeCount.Length; pos2++)
                    {
                        CSISummary.F.Sum[pos2].C = goods[pos].TimeCount[pos2];
                        CSISummary.F.Sum[pos2].K = goods[pos].TimeKin[pos2];
                    }

                    // Each line holds the transaction name, a 0 and a 1, followed by empty
                    // columns, all separated by double tabs. The row's fields come next, and the
                    // line ends with the literal text /LF.
                    response.Append("Rx930" + "\t\t" + "0" + "\t\t");
                    response.Append("1" + "\t\t" + "\t\t" + "\t\t");
                    response.Append(CSISummary.FieldsToString() + "/LF");
                    // Once the buffer passes 65000 characters it is sent with the true flag and
                    // cleared, so long replies go out in chunks. Whatever remains is sent by
                    // Rx930Socket after the commit.
                    if (response.Length > 65000)
                    {
                        ssocket.Send(response, true);
                        response.Length = 0;
                    }
                }
                return opens;
            }
            catch (System.Exception err)
            {
                Bf.Errorlog(err);
                rx930i.h.B = rx930i.SetResult("Rx930", "S", (short)9999, err.Message);
                return false;
            }
        }
    }
}
