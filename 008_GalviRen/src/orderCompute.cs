/*
 * Prices the detail rows of one order and returns totals split by tax class. Compute reads the
 * master rows once into static caches, then calls the Load*Goods methods for each qualifying row
 * to build per-order allowance heads with linked detail entries. It then runs the pack, set,
 * per-item discount and total-discount passes, which price rows by consuming each head's SCount.
 * The rows are handled in a working array reordered by descending fixed price, so dearer rows
 * claim limited allowances first, and are written back to their original positions at the end.
 */
using System;
using GalviRen.Data;
using GalviRen.Common;
namespace GalviRen
{
    /// <summary>
    /// Per-call state lives in the instance head and goods arrays, which Compute rebuilds at its
    /// start, so two Compute calls must not run on one instance at the same time.
    /// </summary>
    public class OrderCompute
    {
        /// <summary>
        /// Result of Compute. SubTotal sums DTotal and NKin sums NTotal over rows that pass the
        /// status filters, and the Kin/Tax pairs split the DTotal amounts by tax class.
        /// </summary>
        public struct ComputeStruct
        {
            public long NKin;
            /// <summary>
            /// Recomputed after the total discount whenever that pass runs, so it then includes the
            /// negative DTotal of discount rows.
            /// </summary>
            public long SubTotal;
            /// <summary>
            /// Sum of TaxKbn 1 rows plus every negative DTotal row. It is reported as 0 when that
            /// sum is negative, while UTax still holds the tax computed on the negative sum.
            /// </summary>
            public long UKin;
            public long UTax;
            /// <summary>
            /// Sum of TaxKbn 2 rows. STax is the only tax added into GrandTotal.
            /// </summary>
            public long SKin;
            public long STax;
            /// <summary>
            /// Rows with any other TaxKbn, including 0. No tax is computed for this bucket.
            /// </summary>
            public long HKin;
            /// <summary>
            /// SubTotal plus STax. UTax is not included.
            /// </summary>
            public long GrandTotal;
            /// <summary>
            /// 0 unless a step sets it: 9 for a negative grand total or an unmet total-discount
            /// threshold, and 2 when a total-discount count was clamped. A later assignment
            /// replaces an earlier one.
            /// </summary>
            public int ResultCode;
            public string ResultMessage;
            public int[] Update;
        }
        /// <summary>
        /// One set allowance per distinct master header (company, Attr, goods). SCount starts as
        /// the ordered quantity times DLimitCount, and ComputeSGoods lowers it as rows are covered.
        /// </summary>
        public struct SHeadStruct
        {
            public LGListHead.StructLGListHead Head;
            public string GoodsName;
            public short GGroup;
            public int SCount;
        }
        /// <summary>
        /// Discount allowance. LoadDGoods fills SCount according to LimitCode, and both passes of
        /// ComputeDGoods share it, so units used in the first pass are unavailable to the second.
        /// </summary>
        public struct DHeadStruct
        {
            public LGListHead.StructLGListHead Head;
            public string GoodsName;
            public short GGroup;
            public int SCount;
        }
        /// <summary>
        /// Entries come either from master headers, with linked TGoods entries and an SCount, or
        /// straight from a goods master with GGroup 8 and DKbn 1. The latter keep SCount 0, have no
        /// TGoods entries and are reached only through ComputeTGoodsTotal.
        /// </summary>
        public struct THeadStruct
        {
            public LGListHead.StructLGListHead Head;
            public string GoodsName;
            public short GGroup;
            public int SCount;
        }
        /// <summary>
        /// TCount accumulates the ordered quantity of the pack goods. SCount is the number of units
        /// to price specially, derived from TCount in LoadPGoods.
        /// </summary>
        public struct PHeadStruct
        {
            public LGListHead.StructLGListHead Head;
            public string GoodsName;
            public short GGroup;
            public int SCount;
            public int TCount;
        }
        /// <summary>
        /// A master detail row tied to its head through HeadIndex, an index into the matching head
        /// array. Data.SubGoods is compared with an order row's DGoods, and Data.Goods is what the
        /// set pass stores into the row's SGoods.
        /// </summary>
        public struct GoodsStruct
        {
            public LGList.StructLGList Data;
            public int HeadIndex;
        }
        /// <summary>
        /// The four head/goods pairs are emptied at the start of every Compute call, so they hold
        /// only allowances from the current order. The public heads can be read after Compute to
        /// see how much SCount is left.
        /// </summary>
        public SHeadStruct[] SHead = new SHeadStruct[0];
        GoodsStruct[] SGoods = new GoodsStruct[0];
        public DHeadStruct[] DHead = new DHeadStruct[0];
        GoodsStruct[] DGoods = new GoodsStruct[0];
        public THeadStruct[] THead = new THeadStruct[0];
        GoodsStruct[] TGoods = new GoodsStruct[0];
        public PHeadStruct[] PHead = new PHeadStruct[0];
        GoodsStruct[] PGoods = new GoodsStruct[0];
 
        /// <summary>
        /// Shared by all instances. Once it is true, Compute does not call Load again, so master
        /// rows stay as first read until other code sets the flag back to false.
        /// </summary>
        public static bool Loading = false;
        /// <summary>
        /// Static caches of master header and detail rows for the company passed to Load. Each
        /// Load*Goods call scans them linearly.
        /// </summary>
        private static LGListHead[] _lGListHead = new LGListHead[0];
        private static LGList[] _lGList = new LGList[0];

        /// <summary>
        /// 計算
        /// </summary>
        /// <param name="head">予約ヘッダ情報</param>
        /// <param name="order">予約明細情報</param>
        /// <returns>計算結果と再計算された予約の明細情報</returns>
        public ComputeStruct Compute(ref IOrderHead.StructIOrderHead head, ref IOrderDetail.StructIOrderDetail[] order)
        {
            // bs is handed to every Load*Goods call for goods master lookups. Both objects are
            // closed in the finally block on every exit path, including the early return for a
            // negative total.
            BData bs = new BData();
            BData b = new BData();
            

              try
              {
                  // Every total starts at 0, and ResultCode 0 stands unless a later step sets it.
                  ComputeStruct result = new ComputeStruct();
                  // Emptying these arrays keeps allowances left from an earlier order on this
                  // instance out of this one.
                  SGoods = new GoodsStruct[0];
                  DGoods = new GoodsStruct[0];
                  PGoods = new GoodsStruct[0];
                  TGoods = new GoodsStruct[0];
                  SHead = new SHeadStruct[0];
                  DHead = new DHeadStruct[0];
                  PHead = new PHeadStruct[0];
                  THead = new THeadStruct[0];
                  int i, j;
                  IOrderDetail.StructIOrderDetail[] ex;
                   
                  // カレント店舗指定オーダーの再マスター情報の読込
                  if (Loading == false)
                  {
                      // Runs only while Loading is false. The cache therefore holds rows for the
                      // company of the first call, and later calls on any instance reuse it.
                      // Load's return value is not checked.
                      Load(head.Company);
                      Loading = true;
                  }
                  // 飲放ヘッダの集計
                  for (i = 0; i < order.Length; i++)
                  {
                      // Rows with DStatus 9, a non-zero Recid or SKbn 9 are skipped here and in
                      // every later pass, so they keep the NCount, NTotal, DTotal and Memo they
                      // arrived with.
                      if (order[i].DStatus == 9) continue;
                      if (order[i].Recid != 0) continue;
                      if (order[i].SKbn == 9) continue;
                      // A row of group 5, 6 or 7 may add to the set, discount and pack allowances.
                      // Each Load method repeats this group check itself.
                      if (order[i].GGroup == 7 || order[i].GGroup == 5 || order[i].GGroup == 6)
                      {
                          LoadSGoods(bs, ref head, ref order, i);
                          LoadDGoods(bs, ref head, ref order, i);
                          LoadPGoods(bs, ref head, ref order, i);
                      }
                      // Group 8 rows supply the total-discount heads.
                      if (order[i].GGroup == 8)
                      {

                          LoadTGoods(bs, ref head, ref order, i);
                      }
                      // Resetting the computed fields lets Compute run again on the same rows.
                      // Every pass below starts from these values, not from an earlier result.
                      order[i].NCount = 0;
                      order[i].NTotal = 0;
                      order[i].Memo = "";
                      // アラカルトなら定価を仕切値としてセット
                      order[i].DPrice = order[i].DFixedPrice;
                      // DTotal starts at the full price, e.g. DFixedPrice 500 × DCount 3 = 1,500,
                      // and the later passes reduce it from there.
                      order[i].DTotal = order[i].DFixedPrice * order[i].DCount;
                  }

                  // 明細の作業用コピーの作成 
                  ex = new IOrderDetail.StructIOrderDetail[order.Length];
                  // Filler1 records each row's original index so the results can be written back
                  // after reordering.
                  for (i = 0; i < ex.Length; i++)
                  {
                      ex[i] = order[i];
                      ex[i].Filler1 = i;
                  }
                  // 明細行のソート
                  for (i = 0; i < ex.Length - 1; i++)
                  {
                      // Exchange sort by descending DFixedPrice: prices 300, 500, 800 end up as
                      // 800, 500, 300. The inner scan stops at the first row whose DTotal is 0, so
                      // rows beyond it are not compared with position i in that round.
                      for (j = i + 1; j < ex.Length; j++)
                      {
                          if (ex[j].DTotal == 0)
                              break;
                          if (ex[i].DFixedPrice < ex[j].DFixedPrice)
                          {
                              IOrderDetail.StructIOrderDetail w;
                              w = ex[i];
                              ex[i] = ex[j];
                              ex[j] = w;
                          }
                      }
                  }
                 
                  // パックの計算
                    for (i = 0; i < ex.Length; i++)
                  {
                      // Packs run first, so their NCount, NTotal and DTotal are already in place
                      // when the set pass moves a row's current DTotal into NTotal.
                      if (ex[i].DStatus == 9) continue;
                      if (ex[i].Recid != 0) continue;
                      if (ex[i].SKbn == 9) continue;
                      ComputePGoods(ref head, ref ex, i);
                  }
                  // セットの計算
                  for (i = 0; i < ex.Length; i++)
                  {
                      if (ex[i].DStatus == 9) continue;
                      if (ex[i].Recid != 0) continue;
                      if (ex[i].SKbn == 9) continue;
                      // Rows of groups 5, 6 and 7 create allowances in the Load methods and are
                      // not themselves priced as set items.
                      if (ex[i].GGroup == 5 || ex[i].GGroup == 6 || ex[i].GGroup == 7) continue;
                      if (ex[i].DStatus == 9) continue;
                      if (ex[i].Recid != 0) continue;
                      if (ex[i].SKbn == 9) continue;
                      ComputeSGoods(ref head, ref ex, i);
                  }
                  // セット品の割引計算
                  ComputeDGoods(ref head, ref ex);
                  // 総額割引の計算
                  ComputeTGoods(ref head, ref ex);
                  // 合計額の集計
                  for (i = 0; i < ex.Length; i++)
                  {
                      // The first sums decide whether the total-discount pass runs and give it its
                      // base.
                      if (ex[i].DStatus == 9) continue;
                      if (ex[i].Recid != 0) continue;
                      if (ex[i].SKbn == 9) continue;
                      // DTotal of every active row counts, including rows priced at 0 by the set
                      // pass.
                      result.SubTotal += ex[i].DTotal;
                      result.NKin += ex[i].NTotal;
                  }
                  // 総額割引有りの場合は再集計
                  if (THead != null && THead.Length > 0 && result.SubTotal > 0)
                  {
                      // The total discount turns discount rows into negative DTotal amounts based
                      // on this first SubTotal. Both sums are therefore zeroed and rebuilt to
                      // include those rows. This is skipped when SubTotal is 0 or less.
                      ComputeTGoodsTotal(ref head, ref ex, ref result);
                      result.SubTotal = 0; result.NKin = 0;
                      for (i = 0; i < ex.Length; i++)
                      {
                          if (ex[i].DStatus == 9) continue;
                          if (ex[i].Recid != 0) continue;
                          if (ex[i].SKbn == 9) continue;
                          result.SubTotal += ex[i].DTotal;
                          result.NKin += ex[i].NTotal;
                      }
                  }
                  // 消費税の計算 
                  long Ukin = 0;
                  long Skin = 0;
                  long Hkin = 0;
                  for (i = 0; i < ex.Length; i++)
                  {
                      if (ex[i].DStatus == 9) continue;
                      if (ex[i].Recid != 0) continue;
                      if (ex[i].SKbn == 9) continue;

                      // A negative row, such as a total-discount row, goes to the TaxKbn 1 bucket
                      // whatever its own TaxKbn, so the discount reduces that bucket.
                      if (ex[i].DTotal < 0)
                      {
                          Ukin += ex[i].DTotal;
                          continue;
                      }

                      // TaxKbn 1 and 2 feed the two taxed buckets. Every other value lands in
                      // Hkin, for which no tax is computed.
                      switch (ex[i].TaxKbn)
                      {
                          case 1:
                              Ukin += ex[i].DTotal;
                              break;
                          case 2:
                              Skin += ex[i].DTotal;
                              break;
                          default:
                              Hkin += ex[i].DTotal;
                              break;
                      }
                  }
                  // One TaxCompute serves both taxed buckets. Its first argument selects the class
                  // that matches the bucket.
                  TaxCompute tax = new TaxCompute();
                  TaxCompute.Result rTaxation = new TaxCompute.Result();
                  // ComputeTax runs only for a non-zero bucket, so an empty bucket leaves its Kin
                  // and Tax fields at 0.
                  if (Ukin != 0)
                  {
                      rTaxation = tax.ComputeTax(1, Ukin);
                      result.UKin = Ukin;
                      result.UTax = rTaxation.Tax;
                      // A negative bucket is reported as UKin 0, but UTax keeps the tax that
                      // TaxCompute returned for the negative amount.
                      if (Ukin < 0)
                      {
                          result.UKin = 0;
                      }
                  }
                  if (Skin != 0)
                  {
                      // STax is the tax that flows into GrandTotal.
                      rTaxation = tax.ComputeTax(2, Skin);
                      result.SKin = Skin;
                      result.STax = rTaxation.Tax;
                  }
                  if (Hkin != 0)
                  {
                      result.HKin = Hkin;
                  }
                  // Only STax is added: SubTotal 5,000 with STax 400 gives 5,400, whatever UTax
                  // holds.
                  result.GrandTotal = result.SubTotal + result.STax;
                  // ソートをもとに戻す
                  for (i = 0; i < ex.Length; i++)
                  {
                      // Each row goes back to its original position via Filler1. Any DCount
                      // clamped by ComputeTGoodsTotal is written back with it.
                      order[ex[i].Filler1] = ex[i];
                  }
                  // 再度の計算の場合は０円以下のものが発生していないかのチェック
                  if (result.GrandTotal < 0)
                  {
                      // Only a strictly negative total fails. The rows are already written back,
                      // so the caller gets the priced rows together with code 9.
                      result.ResultCode = 9;
                      result.ResultMessage = "合計金額が０円以下になりました。注文内容を確認して下さい。";
                      return result;
                  }
                  return result;
              }
              catch (Exception e)
              {
                  throw e;
              }
              finally 
              {
                  bs.Close();
                  b.Close();
              }
          }
        /// <summary>
        /// カレント店舗次の再マスター情報の読込
        /// </summary>
        /// <param name="company">会社コード</param>
        private static bool Load(short company)
        {
              // One reader serves both queries and is closed in finally whether the load succeeds
              // or not.
              BData bs = new BData();
            
              try
              {
                  // Start and end of every load are logged, the end from the finally block.
                  Bf.Putfile(Bf.EventType.Send, "OrderCompute.Load Started...");
                  string q = "";
                  int i = 0;
                  // Both caches are emptied before reading. If a query throws they are left empty
                  // or partly filled, and the error path returns instead of true.
                  _lGListHead = new LGListHead[0];
                  _lGList = new LGList[0];

                  // 飲放ヘッダ情報
                  q = "Select LGListHead.* From LGListHead ";
                  // Only rows of the given company with Recid 0 are read into the header cache.
                  q += "Where  LGListHead.Company=" + company;
                  q += "  And  LGListHead.Recid=0";
                  bs.ExecuteReader(q);
                  while (bs.Read())
                  {
                      // The array grows by one slot per row read. DataToStruct converts the
                      // current reader row into the F field of a fresh wrapper.
                      Array.Resize(ref _lGListHead, _lGListHead.Length + 1);
                      i = _lGListHead.Length - 1;
                      _lGListHead[i] = new LGListHead();
                      _lGListHead[i].F = _lGListHead[i].DataToStruct(bs);
                  }

                  // 飲放詳細情報
                  q = "Select LGList.* From LGList ";
                  // The detail query applies the same company and Recid 0 filter.
                  q += "Where LGList.Company=" + company;
                  q += "  And LGList.Recid=0";
                  bs.ExecuteReader(q);
                  while (bs.Read())
                  {
                      Array.Resize(ref _lGList, _lGList.Length + 1);
                      i = _lGList.Length - 1;
                      _lGList[i] = new LGList();
                      _lGList[i].F = _lGList[i].DataToStruct(bs);
                  }
                  return true;

              }
              catch (Exception e1)
              {
                  // The exception goes to Bf.Errorlog, and its return value becomes Load's result.
                  return Bf.Errorlog(e1, "OrderCompute.Load");
              }
              finally
              {
                  bs.Close();
                  Bf.Putfile(Bf.EventType.Send, "OrderCompute.Load Ended...");
              }
         }
        /// <summary>
        /// セット品の計算
        /// </summary>
        /// <param name="head">予約ヘッダ情報</param>
        /// <param name="order">予約明細情報</param>
        /// <param name="i">明細行番号</param>              
        private void ComputeSGoods(ref IOrderHead.StructIOrderHead head, ref IOrderDetail.StructIOrderDetail[] order, int i)
          {
              try
              {
                  int j=0;
                  // Scans set detail entries whose SubGoods equals this row's DGoods. The first
                  // entry whose head still has allowance and whose time window admits the row
                  // prices it, and then the loop stops.
                  for (int m = 0; m < SGoods.Length; m++)
                  {
                      if (order[i].DGoods == SGoods[m].Data.SubGoods)
                      {
                          j = SGoods[m].HeadIndex;

                          // An exhausted head is skipped, so another head offering the same goods
                          // can still cover the row.
                          if (SHead[j].SCount == 0)
                              continue;


                         //セットイン最終注文時刻
                        // GList.Head.LimitTime == "0000" と指定していますが、
                        //  GList.Head.LimitDate == 0 と同じ
                          if (head.LimitDate != 0)
                          {
                            // When LimitDate is set, rows ordered after LimitDate/LimitTime are
                            // excluded; the time is compared only on the same date. With LimitDate
                            // 0 no window applies at all, including the SFlg6/SFlg7 start bound
                            // below.
                            if (order[i].DDate > head.LimitDate)
                                 continue;
                            if ((order[i].DDate == head.LimitDate)
                                      && (order[i].DTime > head.LimitTime))
                                 continue;
                            // セットアウト
                            if (head.SFlg8 == 1)
                            {
                                // With SFlg8 1, rows ordered before date SFlg6, time SFlg7 are
                                // excluded too. This gives an inclusive window from SFlg6/SFlg7 to
                                // LimitDate/LimitTime.
                                if (order[i].DDate < head.SFlg6)
                                    continue;
                                if (order[i].DDate == head.SFlg6)
                                {
                                    if (order[i].DTime < head.SFlg7)
                                        continue;
                                }
                            }

                          }
                          // 商品の数がサービス数以下の場合
                          if (order[i].DCount <= SHead[j].SCount)
                          {
                              // Whole row covered: its current DTotal moves into NTotal and DTotal
                              // becomes 0, so a row already reduced by a pack moves only the
                              // reduced amount. DCount 2 against SCount 5 leaves SCount 3.
                              order[i].SGoods = SGoods[m].Data.Goods;
                              order[i].NCount = order[i].DCount;
                              order[i].NTotal = order[i].DTotal;
                              order[i].DTotal = 0;
                              // サービス品お得商品ではない場合はグループコードを明細にセット
                              if (order[i].SGoods != 0 && order[i].SGGroup == 0)
                              {
                                  // SGGroup is filled only when empty, so a group recorded earlier
                                  // on the row is kept.
                                  order[i].SGGroup = SHead[j].GGroup;
                              }
                              // 備考の修正 
                              if (order[i].Memo != "")
                              {
                                  order[i].Memo += "\r\n";
                              }
                              // Memo lines are joined with CRLF. The head's goods name comes from
                              // the goods master read in LoadSGoods.
                              order[i].Memo += "選択(" + SHead[j].GoodsName + ")";
                              SHead[j].SCount -= order[i].DCount;


                              break;
                          }
                            // 商品数がサービス品の数よりも大きい場合
                          else
                          {
                              if (order[i].DCount > SHead[j].SCount)
                              {
                                  // Partial cover: the remaining allowance units are free and the
                                  // rest stay at full price. With SCount 3, DCount 5 and
                                  // DFixedPrice 500 this gives NCount 3, NTotal 1,500 and DTotal
                                  // 1,000, and the head is exhausted.
                                  order[i].SGoods = SGoods[m].Data.Goods;
                                  order[i].NCount = SHead[j].SCount;
                                  order[i].NTotal = order[i].NCount * order[i].DFixedPrice;
                                  order[i].DTotal = (order[i].DCount - order[i].NCount) * order[i].DFixedPrice;
                                  // サービス品がお得商品でない場合はグループコードを明細にセット
                                  if (order[i].SGoods != 0 && order[i].SGGroup == 0)
                                  {
                                      order[i].SGGroup = SHead[j].GGroup;
                                  }
                                  // 備考の修正
                                  if (order[i].Memo != "")
                                  {
                                      order[i].Memo += "\r\n";
                                  }
                                  order[i].Memo += "選択(" + SHead[j].GoodsName + ")";
                                  SHead[j].SCount = 0;
                                  break;
                              }
                          }
                      }
                  }
              }
              catch (Exception e)
              {
                  throw e;
              }
          }
        /// <summary>
        /// セット品の割引の計算
        /// </summary>
        /// <param name="head">予約ヘッダ情報</param>
        /// <param name="order">予約明細情報</param>
        private void ComputeDGoods(ref IOrderHead.StructIOrderHead head, ref IOrderDetail.StructIOrderDetail[] order)
          {
              try
              {
                  int m = 0;
                  int i;
                  int j;
                  // 定番品の単品割引の計算
                  for (j = 0; j < order.Length; j++)
                  {
                      // First pass: only rows the set pass already linked, where SGoods equals the
                      // entry's Goods and DGoods equals its SubGoods.
                      for (i = 0; i < DGoods.Length; i++)
                      {
                          if (order[j].DStatus == 9) continue;
                          if (order[j].Recid != 0) continue;
                          if (order[j].SKbn == 9) continue;

                          //セットイン最終注文時刻
                          // GList.Head.LimitTime == "0000" と指定していますが、
                          //  GList.Head.LimitDate == 0 と同じ
                          if (head.LimitDate != 0)
                          {
                              // This is the same date window as ComputeSGoods, so a row outside it
                              // gets no discount from either pass.
                              if (order[j].DDate > head.LimitDate)
                                  continue;
                              if ((order[j].DDate == head.LimitDate)
                                  && (order[j].DTime > head.LimitTime))
                                  continue;
                              // セットアウト
                              if (head.SFlg8 == 1)
                              {
                                  if (order[j].DDate < head.SFlg6)
                                      continue;
                                  if (order[j].DDate == head.SFlg6)
                                  {
                                      if (order[j].DTime < head.SFlg7)
                                          continue;
                                  }
                              }

                          }
                          if (order[j].DGoods == DGoods[i].Data.SubGoods && order[j].SGoods == DGoods[i].Data.Goods)
                          {
                              m = DGoods[i].HeadIndex;
                              // An exhausted head is passed over and the next DGoods entry is
                              // tried.
                              if (DHead[m].SCount == 0)
                                  continue;

                              //値引-個数計算
                              int v = order[j].DCount - order[j].NCount;
                              // v counts units not yet covered, so units made free by the set pass
                              // are not discounted again. DCount 4 with NCount 1 gives v 3.
                              decimal r = 0;
                              int nc = 0;
                              int dc = 0;
                              long p = 0; // 単品割定額の計算の為
                              // p is the discount per unit. Code 1 is a percentage, 2 a fixed
                              // amount off, 3 a fixed selling price of DPrice, and 9 no discount.
                              // Any other code also leaves p at 0.
                              switch (DHead[m].Head.Discount)
                              {
                                  case 1:
                                      // The long cast truncates the discounted price, so the
                                      // discount rounds up. DFixedPrice 999 at 15% gives 849.15,
                                      // truncated to 849, so p is 150.
                                      r = 1 - (decimal)DHead[m].Head.DPercent / 100;
                                      p = order[j].DFixedPrice - (long)(((decimal)order[j].DFixedPrice) * r);
                                      break;
                                  case 2:
                                      p = DHead[m].Head.DPrice;
                                      break;
                                  case 3:
                                      p = order[j].DFixedPrice - DHead[m].Head.DPrice;
                                      break;
                                  case 9:
                                      p = 0;
                                      break;
                              }
                              //値引適用数が割引可能数よりも小さい場合
                              if (v <= DHead[m].SCount)
                              {
                                  // Enough allowance: all v units are discounted and consumed. A v
                                  // of 0 still enters this branch, setting DPrice and SFlg4
                                  // without consuming anything.
                                  nc = v;
                                  dc = 0;
                                  DHead[m].SCount -= v;
                                  //
                                  order[j].NCount += nc;
                                  order[j].NTotal += nc * p;
                                  // DPrice becomes the discounted unit price. The DTotal set here
                                  // is overwritten by the reconciliation loop at the end of this
                                  // method.
                                  order[j].DPrice = order[j].DFixedPrice - p;
                                  order[j].DTotal = nc *( order[j].DFixedPrice - p);
                                  order[j].DTotal += dc * order[j].DFixedPrice;

                                  // No memo is written for code 9 or for zero units. DispNumeric
                                  // mode 10 prints 0 as an empty string, so a fully discounted
                                  // price shows nothing after the arrow.
                                  if (DHead[m].Head.Discount != 9 && nc > 0)
                                  {
                                      if (order[j].Memo != "")
                                      {
                                          order[j].Memo += "\r\n";
                                      }
                                      order[j].Memo += "割引(" + DHead[m].GoodsName + ")";
                                      order[j].Memo += "×" + nc + " ";
                                      order[j].Memo += DispNumeric(10, order[j].DFixedPrice) + "⇒";
                                      order[j].Memo += DispNumeric(10, order[j].DFixedPrice - p);
                                      //割引内容の明細
                                      switch (DHead[m].Head.Discount)
                                      {
                                          case 1:
                                              order[j].Memo += " (" + DHead[m].Head.DPercent + "%引 "
                                                  + DispNumeric(10, p) + ")";
                                              break;
                                          case 2:
                                              order[j].Memo += " (" + DispNumeric(10, p) + "引 )";
                                              break;
                                      }
                                  }

                                  // SFlg4 is 0 while the head still has allowance and 1 once it is
                                  // used up.
                                  if (DHead[m].SCount > 0)
                                  {
                                      order[j].SFlg4 = 0;
                                  }
                                  else
                                  {
                                      order[j].SFlg4 = 1;
                                  }
                                  // The search for this row stops at the first head that covers
                                  // all its remaining units.
                                  break;
                              }
                              //値引適用数が割引可能数よりも大きい場合
                              else if (v > DHead[m].SCount)
                              {
                                  // The allowance runs out partway through the row: nc units are
                                  // discounted, the head is exhausted and SFlg4 becomes 1.
                                  // continue lets another DGoods entry discount the rest, with v
                                  // recomputed from the raised NCount. With v 3, SCount 2 and 100
                                  // off a price of 500, NCount rises by 2 and NTotal by 200.
                                  nc = DHead[m].SCount;
                                  dc = v - DHead[m].SCount;
                                  DHead[m].SCount = 0;
                                  //
                                  order[j].NCount += nc;
                                  order[j].NTotal += nc * p;
                                  order[j].DPrice = order[j].DFixedPrice - p;
                                  order[j].DTotal = nc * (order[j].DFixedPrice - p);
                                  order[j].SFlg4 = 1;
                                  if (DHead[m].Head.Discount != 9 && nc > 0)
                                  {
                                      if (order[j].Memo != "")
                                      {
                                          order[j].Memo += "\r\n";
                                      }
                                      order[j].Memo += "割引(" + DHead[m].GoodsName + ")";
                                      order[j].Memo += "×" + nc + " ";
                                      order[j].Memo += DispNumeric(10, order[j].DFixedPrice) + "⇒";
                                      order[j].Memo += DispNumeric(10, order[j].DFixedPrice - p);
                                      //割引内容の明細
                                      switch (DHead[m].Head.Discount)
                                      {
                                          case 1:
                                              order[j].Memo += " (" + DHead[m].Head.DPercent + "%引 "
                                                  + DispNumeric(10, p) + ")";
                                              break;
                                          case 2:
                                              order[j].Memo += " (" + DispNumeric(10, p) + "引 )";

                                              break;
                                      }
                                  }
                                  continue;
                              }
                          }
                      }
                  }


                  // セット商品の単品割引の計算
                  for (j = 0; j < order.Length; j++)
                  {
                      // Second pass: rows matched by DGoods alone, whether or not the set pass
                      // linked them. Allowance left from the first pass is shared, and v is
                      // recomputed from NCount, so units discounted there are not discounted
                      // twice.
                      for (i = 0; i < DGoods.Length; i++)
                      {
                          if (order[j].DStatus == 9) continue;
                          if (order[j].Recid != 0) continue;
                          if (order[j].SKbn == 9) continue;

                          //セットイン最終注文時刻
                          // GList.Head.LimitTime == "0000" と指定していますが、
                          //  GList.Head.LimitDate == 0 と同じ
                          if (head.LimitDate != 0)
                          {
                              if (order[j].DDate > head.LimitDate)
                                  continue;
                              if ((order[j].DDate == head.LimitDate)
                                  && (order[j].DTime > head.LimitTime))
                                  continue;
                              // セットアウト
                              if (head.SFlg8 == 1)
                              {
                                  if (order[j].DDate < head.SFlg6)
                                      continue;
                                  if (order[j].DDate == head.SFlg6)
                                  {
                                      if (order[j].DTime < head.SFlg7)
                                          continue;
                                  }
                              }

                          }
                          if (order[j].DGoods == DGoods[i].Data.SubGoods)
                          {
                              m = DGoods[i].HeadIndex;
                              if (DHead[m].SCount == 0)
                                  continue;

                              //値引-個数計算
                              int v = order[j].DCount - order[j].NCount;

                              decimal r = 0;
                              int nc = 0;
                              int dc = 0;
                              long p = 0; // 単品割定額の計算の為
                              switch (DHead[m].Head.Discount)
                              {
                                  case 1:
                                      r = 1 - (decimal)DHead[m].Head.DPercent / 100;
                                      // Same truncating percentage formula as the first pass.
                                      p = order[j].DFixedPrice - (long)(((decimal)order[j].DFixedPrice) * r);
                                      break;
                                  case 2:
                                      p = DHead[m].Head.DPrice;
                                      break;
                                  case 3:
                                      p = order[j].DFixedPrice - DHead[m].Head.DPrice;
                                      break;
                                  case 9:
                                      p = 0;
                                      break;
                              }
                              //値引適用数が割引可能数よりも小さい場合
                              if (v <= DHead[m].SCount)
                              {
                                  nc = v;
                                  dc = 0;
                                  DHead[m].SCount -= v;
                                  order[j].NCount += nc;
                                  order[j].NTotal += nc * p;
                                  order[j].DPrice = order[j].DFixedPrice - p;
                                  // As in the first pass, this DTotal is replaced by the
                                  // reconciliation below.
                                  order[j].DTotal = nc * (order[j].DFixedPrice - p);
                                  order[j].DTotal += dc * order[j].DFixedPrice;
                                  if (DHead[m].Head.Discount != 9 && nc > 0)
                                  {
                                      if (order[j].Memo != "")
                                      {
                                          order[j].Memo += "\r\n";
                                      }
                                      order[j].Memo += "割引(" + DHead[m].GoodsName + ")";
                                      order[j].Memo += "×" + nc + " ";
                                      order[j].Memo += DispNumeric(10, order[j].DFixedPrice) + "⇒";
                                      order[j].Memo += DispNumeric(10, order[j].DFixedPrice - p);
                                      //割引内容の明細
                                      switch (DHead[m].Head.Discount)
                                      {
                                          case 1:
                                              order[j].Memo += " (" + DHead[m].Head.DPercent + "%引 "
                                                  + DispNumeric(10, p) + ")";
                                              break;
                                          case 2:
                                              order[j].Memo += " (" + DispNumeric(10, p) + "引 )";
                                              break;
                                      }
                                  }
                                  if (DHead[m].SCount > 0)
                                  {
                                      order[j].SFlg4 = 0;
                                  }
                                  else
                                  {
                                      order[j].SFlg4 = 1;
                                  }
                                  break;
                              }
                              //値引適用数が割引可能数よりも大きい場合
                              else if (v > DHead[m].SCount)
                              {
                                  // As in the first pass, continue lets a further entry for the
                                  // same goods pick up the units still undiscounted.
                                  nc = DHead[m].SCount;
                                  dc = v - DHead[m].SCount;
                                  DHead[m].SCount = 0;
                                  order[j].NCount += nc;
                                  order[j].NTotal += nc * p;
                                  order[j].DPrice = order[j].DFixedPrice - p;
                                  order[j].DTotal = nc * (order[j].DFixedPrice - p);
                                  order[j].SFlg4 = 1;
                                  if (DHead[m].Head.Discount != 9 && nc > 0)
                                  {
                                      if (order[j].Memo != "")
                                      {
                                          order[j].Memo += "\r\n";
                                      }
                                      order[j].Memo += "割引(" + DHead[m].GoodsName + ")";
                                      order[j].Memo += "×" + nc + " ";
                                      order[j].Memo += DispNumeric(10, order[j].DFixedPrice) + "⇒";
                                      order[j].Memo += DispNumeric(10, order[j].DFixedPrice - p);
                                      //割引内容の明細
                                      switch (DHead[m].Head.Discount)
                                      {
                                          case 1:
                                              order[j].Memo += " (" + DHead[m].Head.DPercent + "%引 "
                                                  + DispNumeric(10, p) + ")";
                                              break;
                                          case 2:
                                              order[j].Memo += " (" + DispNumeric(10, p) + "引 )";
                                              break;
                                      }
                                  }
                                  continue;
                              }
                          }
                      }
                  }

                  // 値引き終了の為備考欄と明細部の計算の辻褄(つじつま)を合わせる  
                  for (j = 0; j < order.Length; j++)
                  {
                      // Reconciliation runs on every active row, even when DGoods is empty. DTotal
                      // becomes full price minus all discounts in NTotal.
                      if (order[j].DStatus == 9) continue;
                      if (order[j].Recid != 0) continue;
                      if (order[j].SKbn == 9) continue;
                      // DCount 4 at 500 with NTotal 700 (500 from the set pass, 200 from this
                      // method) gives 2,000 − 700 = 1,300.
                      order[j].DTotal = order[j].DFixedPrice * order[j].DCount - order[j].NTotal;
                  }
              }
              catch (Exception e)
              {
                  throw e;
              }
          }
        /// <summary>
        /// 総額割引前の計算
        /// </summary>
        /// <param name="head">予約ヘッダ情報</param>
        /// <param name="order">予約明細情報</param>
        private void ComputeTGoods(ref IOrderHead.StructIOrderHead head, ref IOrderDetail.StructIOrderDetail[] order)
        {
              try
              {
                  int m = 0;
                  int i;
                  int j;
                  // Applies total-discount detail entries unit by unit to rows that still have a
                  // positive DTotal. Unlike ComputeDGoods there is no date window and no break, so
                  // several matching entries can price one row in turn.
                  for (j = 0; j < order.Length; j++)
                  {
                      for (i = 0; i < TGoods.Length; i++)
                      {
                          if (order[j].DStatus == 9) continue;
                          if (order[j].Recid != 0) continue;
                          if (order[j].SKbn == 9) continue;

                          // Rows already free or negative are left alone.
                          if (order[j].DTotal <= 0)
                              continue;

                          if (order[j].DGoods == TGoods[i].Data.SubGoods)
                          {
                              // The head is reached through HeadIndex. Heads built straight from
                              // the goods master have no TGoods entries and are never reached
                              // here.
                              m = TGoods[i].HeadIndex;
                              if (THead[m].SCount == 0)
                                  continue;

                              decimal r = 0;
                              int nc = 0;
                              int dc = 0;
                              long p = 0; // 単品割定額の計算の為
                              // Codes 1 to 3 work as in ComputeDGoods. Any other Discount leaves p
                              // at 0, yet the row still consumes allowance and gets a memo.
                              switch (THead[m].Head.Discount)
                              {
                                  case 1:
                                      r = 1 - (decimal)THead[m].Head.DPercent / 100;
                                      p = order[j].DFixedPrice - (long)(((decimal)order[j].DFixedPrice) * r);
                                      break;
                                  case 2:
                                      p = THead[m].Head.DPrice;
                                      break;
                                  case 3:
                                      p = order[j].DFixedPrice - THead[m].Head.DPrice;
                                      break;
                              }

                              //値引適用数が割引可能数よりも小さい場合
                              if (order[j].DCount <= THead[m].SCount)
                              {
                                  // Allowance is measured against the whole DCount, not against
                                  // units left uncovered by earlier passes.
                                  nc = order[j].DCount;
                                  dc = 0;
                                  THead[m].SCount -= order[j].DCount;
                                  

                              }
                              //値引適用数が割引可能数よりも大きい場合
                              else if (order[j].DCount > THead[m].SCount)
                              {
                                  nc = THead[m].SCount;
                                  dc = order[j].DCount - THead[m].SCount;
                                  THead[m].SCount = 0;
                                  
                              }

                              // DTotal is rebuilt from DCount on each match, with earlier
                              // discounts subtracted via NTotal. For DCount 3 at 1,000, NTotal 0,
                              // SCount 2 and 200 off: DTotal = 1,000 + 1,600 = 2,600 and NTotal =
                              // 400.
                              order[j].DTotal = dc * order[j].DFixedPrice;
                              order[j].DTotal += nc * (order[j].DFixedPrice - p);
                              order[j].DTotal -= order[j].NTotal;

                              order[j].NCount += nc;
                              order[j].NTotal += nc * p;
                              // 備考の修正
                              if (order[j].Memo != "")
                              {
                                  order[j].Memo += "\r\n";
                              }
                              // A memo line is added on every match, even when p is 0.
                              order[j].Memo += "割引(" + THead[m].GoodsName + ")";
                              order[j].Memo += "×" + nc + " ";
                              order[j].Memo += DispNumeric(10, order[j].DFixedPrice) + "⇒";
                              order[j].Memo += DispNumeric(10, order[j].DFixedPrice - p);
                              //割引内容の明細
                              switch (THead[m].Head.Discount)
                              {
                                  case 1:
                                      order[j].Memo += " (" + THead[m].Head.DPercent + "%引 "
                                          + DispNumeric(10, p) + ")";
                                      break;
                                  case 2:
                                      order[j].Memo += " (" + DispNumeric(10, p) + "引 )";
                                      break;
                              }
                          }
                      }
                  }
              }
              catch (Exception e)
              {
                  throw e;
              }
          }
        /// <summary>
        /// 総額割引の計算
        /// </summary>
        /// <param name="head">予約ヘッダ情報</param>
        /// <param name="order">予約明細情報</param>
        /// <param name="result">直前までの計算結果</param>
        private void ComputeTGoodsTotal(ref IOrderHead.StructIOrderHead head, ref IOrderDetail.StructIOrderDetail[] order ,
            ref ComputeStruct result)
        {
              try
              {
                  int j;
                  int i;
                  // Each active row whose DGoods equals a THead's Goods with DKbn 1 becomes a
                  // negative discount row sized from result.SubTotal. SubTotal is lowered after
                  // each one, so a later percentage discount uses the reduced base.
                  for (j = 0; j < order.Length; j++)
                  {
                      if (order[j].DStatus == 9) continue;
                      if (order[j].Recid != 0) continue;
                      if (order[j].SKbn == 9) continue;

                      // Rows with DTotal 0 or less are skipped unless they are group 8, so a
                      // zero-priced group 8 row can still carry the discount.
                      if (order[j].DTotal <= 0 && order[j].GGroup != 8)
                          continue;

                      for (i = 0; i < THead.Length; i++)
                      {

                          if (order[j].DGoods != THead[i].Head.Goods)
                          continue;

                          if (THead[i].Head.DKbn == 1)
                          {
                              // Below the DLine threshold no discount is applied and ResultCode 9
                              // is set, but the loop goes on. A DLine of 0 turns off both this
                              // check and the count limit below.
                              if (THead[i].Head.DLine > 0 && result.SubTotal < THead[i].Head.DLine)
                              {
                                  result.ResultCode = 9;
                                  result.ResultMessage = "割引適用外です。( " + THead[i].Head.DLine.ToString("###,###,###,##0") + "円以上 )";
                                  continue;
                              }

                              if (THead[i].Head.DLine > 0 && order[j].DCount > THead[i].Head.DLimitCount)
                              {
                                  result.ResultCode = 2;
                                  result.ResultMessage = "総額割引は " + THead[i].Head.DLimitCount + "枚 まで有効です。";
                                  // Above the limit, the row's own DCount is cut to DLimitCount
                                  // and written back to the caller's order. Code 2 can replace an
                                  // earlier 9 set for another head.
                                  order[j].DCount = THead[i].Head.DLimitCount;
                              }

                              decimal r = 0;
                              long p = 0; // 総額割引額の計算の為
                              // Percentage: p = SubTotal − truncated SubTotal × (1 −
                              // DPercent/100). SubTotal 12,345 at 10% gives 11,110.5, truncated to
                              // 11,110, so p is 1,235. Code 2 takes DPrice off, and code 3 brings
                              // the total to DPrice. p applies per unit of DCount.
                              switch (THead[i].Head.Discount)
                              {
                                  case 1:
                                      r = 1 - (decimal)THead[i].Head.DPercent / 100;
                                      p = result.SubTotal - (long)(((decimal)result.SubTotal) * r);
                                      break;
                                  case 2:
                                      p = THead[i].Head.DPrice;
                                      break;
                                  case 3:
                                      p = result.SubTotal - THead[i].Head.DPrice;
                                      break;
                              }
                           
                              // NTotal is DCount × p and DTotal is its negative. With DCount 1 and
                              // p 1,000 against SubTotal 10,000, DTotal is −1,000 and SubTotal
                              // becomes 9,000.
                              order[j].NCount = order[j].DCount;
                              order[j].NTotal = order[j].DCount * p;
                              order[j].DTotal = order[j].DCount * p * -1;
                              result.SubTotal -= order[j].NTotal;
                              if (order[j].Memo != "")
                              {
                                  order[j].Memo += "\r\n";
                              }
                              // This memo has no goods name. Code 3 shows the target total DPrice
                              // rather than p.
                              order[j].Memo += "割引";
                              switch (THead[i].Head.Discount)
                              {
                                  case 1:
                                      order[j].Memo += " (" + THead[i].Head.DPercent + "%引 "
                                          + DispNumeric(10, p) + ")";
                                      break;
                                  case 2:
                                      order[j].Memo += " (" + DispNumeric(10, p) + "引 )";

                                      break;
                                  case 3:
                                      order[j].Memo += " (" + DispNumeric(10, THead[i].Head.DPrice) + "定額 )";

                                      break;

                              }
                          }
                      }
                  }
              }
              catch (Exception e1)
              {
                  throw e1;
              }
          }
        /// <summary>
        /// パック商品の計算
        /// </summary>
        /// <param name="head">予約ヘッダ情報</param>
        /// <param name="order">予約明細情報</param>
        /// <param name="i">明細行番号</param>
         private void ComputePGoods(ref IOrderHead.StructIOrderHead head, ref IOrderDetail.StructIOrderDetail[] order, int i)
          {
              try
              {
                  // Prices one row. If the row is a pack's own goods, the first loop prices it and
                  // returns. Otherwise the second loop prices it as a pack detail item.
                  int j;
                  int k;
                  int m;
                  int v;
                  decimal r = 0;
                  int nc = 0;
                  int dc = 0;
                  long p = 0; // 単品割定額の計算の為
                  // パックヘッダ商品の場合
                  for (j = 0; j < PHead.Length; j++)
                  {
                      // Header case: the row's DGoods is a pack head's goods. Only DFreeDiscount
                      // codes 1 to 4 apply, and heads with other codes are passed over.
                      if (order[i].DGoods == PHead[j].Head.Goods)
                      {
                          k = j;
                          if (PHead[k].Head.DFreeDiscount != 1 && PHead[k].Head.DFreeDiscount != 2
                              && PHead[k].Head.DFreeDiscount != 3 && PHead[k].Head.DFreeDiscount != 4)
                          {
                              continue;
                          }
                          // An exhausted matching head ends the header search, and the row falls
                          // through to the detail search.
                          if (PHead[k].SCount == 0)
                          {
                              break;
                          }
                          // Code 1 makes the unit free, 2 takes a truncated percentage off, 3
                          // takes DFreePrice off, and 4 sets the unit price to DFreePrice. With
                          // code 4 and DFreePrice above the fixed price, p is negative and DTotal
                          // rises.
                          switch (PHead[k].Head.DFreeDiscount)
                          {
                              case 1:
                                  p = order[i].DFixedPrice;
                                  break;
                              case 2:
                                  r = 1 - (decimal)PHead[k].Head.DFreePercent / 100;
                                  p = order[i].DFixedPrice - (long)(((decimal)order[i].DFixedPrice) * r);
                                  break;
                              case 3:
                                  p = PHead[k].Head.DFreePrice;
                                  break;
                              case 4:
                                  p = order[i].DFixedPrice - PHead[k].Head.DFreePrice;
                                  break;
                          }
                          v = order[i].DCount - PHead[k].SCount;
                          // 処理数がパック商品数よりも小さい場合
                          if (order[i].DCount <= PHead[k].SCount)
                          {
                              // The whole row fits within the allowance. SFlg4 0 means allowance
                              // remains and 1 that it is used up.
                              nc = order[i].DCount;
                              dc = 0;
                              PHead[k].SCount -= order[i].DCount;

                              if ((PHead[k].SCount) > 0)
                              {
                                  order[i].SFlg4 = 0;
                              }
                              else
                              {
                                  order[i].SFlg4 = 1;
                              }
                          }
                          // 処理数がパック商品数よりも大きい場合
                          else
                          {
                              if (order[i].DCount > PHead[k].SCount)
                              {
                                  nc = PHead[k].SCount;
                                  dc = order[i].DCount - PHead[k].SCount;
                                  PHead[k].SCount = 0;
                                  order[i].SFlg4 = 1;
                              }
                          }
                          // Free mode, price 3,000, DCount 5, SCount 1 gives NCount 1, NTotal
                          // 3,000 and DTotal 4 × 3,000 = 12,000.
                          order[i].NCount = nc;
                          order[i].NTotal = nc * p;
                          order[i].DTotal = dc * order[i].DFixedPrice;
                          order[i].DTotal += nc * (order[i].DFixedPrice - p);
                          // 備考の修正
                          if (order[i].Memo != "")
                          {
                              order[i].Memo += "\r\n";
                          }
                          // The memo wording depends on the code. Code 4 shows only the before and
                          // after prices.
                          switch (PHead[k].Head.DFreeDiscount)
                          {
                              case 1: // 無料の場合
                                  order[i].Memo += "人数割引 " + nc + "名様分無料";
                                  break;
                              case 2: // 割引(パーセント)の場合
                                  order[i].Memo += "人数割引 " + nc + "名様分 ";
                                  order[i].Memo += DispNumeric(10, order[i].DFixedPrice) + "⇒";
                                  order[i].Memo += DispNumeric(10, order[i].DFixedPrice - p);
                                  //割引内容の明細
                                  order[i].Memo += " (" + PHead[k].Head.DFreePercent + "%引 "
                                      + DispNumeric(10, p) + ")";
                                  break;
                              case 3: // 定額の場合
                                  order[i].Memo += "人数割引 " + nc + "名様分 ";
                                  order[i].Memo += DispNumeric(10, order[i].DFixedPrice) + "⇒";
                                  order[i].Memo += DispNumeric(10, order[i].DFixedPrice - p);
                                  //割引内容の明細
                                  order[i].Memo += " (" + DispNumeric(10, p) + "引 )";
                                  break;
                              case 4: // 割増の場合
                                  order[i].Memo += "人数割引 " + nc + "名様分 ";
                                  order[i].Memo += DispNumeric(10, order[i].DFixedPrice) + "⇒";
                                  order[i].Memo += DispNumeric(10, order[i].DFixedPrice - p);
                                  break;
                          }
                          // Returning here means a row priced by a head is not also priced as a
                          // detail item.
                          return;
                      }
                  }
                  // パック明細商品の場合
                  for (j = 0; j < PGoods.Length; j++)
                  {
                      if (PGoods.Length == 0)
                          continue;
                      // Detail case: the first matching entry starts an inner pass over every
                      // entry for this goods, each repricing the row from its own head. The outer
                      // loop then stops.
                      if (order[i].DGoods == PGoods[j].Data.SubGoods)
                      {
                          for (k = 0; k < PGoods.Length; k++)
                          {
                              if (order[i].DGoods == PGoods[k].Data.SubGoods)
                              {
                                  m = PGoods[k].HeadIndex;
                                  // Exhausted heads are skipped.
                                  if (PHead[m].SCount == 0)
                                      continue;
                                  // Codes 6 to 9 mirror 1 to 4 of the header case: free,
                                  // percentage, amount off and fixed price.
                                  switch (PHead[m].Head.DFreeDiscount)
                                  {
                                      case 6: // 無料ヨリの場合
                                          p = order[i].DFixedPrice;
                                          break;
                                      case 7: // 割引(パーセント)よりの場合
                                          r = 1 - (decimal)PHead[m].Head.DFreePercent / 100;
                                          p = order[i].DFixedPrice - (long)(((decimal)order[i].DFixedPrice) * r);
                                          break;
                                      case 8:
                                          // 定額よりの場合
                                          p = PHead[m].Head.DFreePrice;
                                          break;
                                      case 9:
                                          // 割増よりの場合
                                          p = order[i].DFixedPrice - PHead[m].Head.DFreePrice;
                                          break;
                                  }
                                  // 処理数がパック商品数よりも小さい場合
                                  if (order[i].DCount <= PHead[m].SCount)
                                  {
                                      nc = order[i].DCount;
                                      dc = 0;
                                      PHead[m].SCount -= order[i].DCount;

                                      if ((PHead[m].SCount) > 0)
                                      {
                                          order[i].SFlg4 = 0;
                                      }
                                      else
                                      {
                                          order[i].SFlg4 = 1;
                                      }
                                  }
                                  // 処理数がパック商品数よりも大きい場合
                                  else
                                  {
                                      if (order[i].DCount > PHead[m].SCount)
                                      {
                                          nc = PHead[m].SCount;
                                          dc = order[i].DCount - PHead[m].SCount;
                                          PHead[m].SCount = 0;
                                      }
                                  }
                                  // Each applied entry replaces NCount, NTotal and DTotal, so with
                                  // several usable entries the last one sets the price. Every one
                                  // of them still consumes its own head's allowance.
                                  order[i].NCount = nc;
                                  order[i].NTotal = nc * p;
                                  order[i].DTotal = dc * order[i].DFixedPrice;
                                  order[i].DTotal += nc * (order[i].DFixedPrice - p);
                                  // SFlg4 is set to 1 here, overriding what the branch above
                                  // chose.
                                  order[i].SFlg4 = 1;
                                  // 備考の修正
                                  switch (PHead[m].Head.DFreeDiscount)
                                  {
                                      case 6: // 無料の場合
                                          // The memo is replaced rather than appended, so earlier
                                          // memo text on the row is dropped.
                                          order[i].Memo = "商品サービス " + nc + "品分無料";
                                          break;
                                      case 7: // 割引(パーセント)の場合
                                          order[i].Memo = "商品サービス " + nc + "品分 ";
                                          order[i].Memo += DispNumeric(10, order[i].DFixedPrice) + "⇒";
                                          order[i].Memo += DispNumeric(10, order[i].DFixedPrice - p);
                                          //割引内容の明細
                                          order[i].Memo += " (" + PHead[m].Head.DFreePercent + "%引 "
                                              + DispNumeric(10, p) + ")";
                                          break;
                                      case 8: // 定額の場合
                                          order[i].Memo = "商品サービス " + nc + "品分 ";
                                          order[i].Memo += DispNumeric(10, order[i].DFixedPrice) + "⇒";
                                          order[i].Memo += DispNumeric(10, order[i].DFixedPrice - p);
                                          //割引内容の明細
                                          order[i].Memo += " (" + DispNumeric(10, p) + "引 )";
                                          break;
                                      case 9: // 割増の場合
                                          order[i].Memo = "商品サービス " + nc + "品分 ";
                                          order[i].Memo += DispNumeric(10, order[i].DFixedPrice) + "⇒";
                                          order[i].Memo += DispNumeric(10, order[i].DFixedPrice - p);
                                          break;
                                  }
                              }

                          }
                          break;
                      }
                  }
              }
              catch (Exception e1)
              {
                  throw e1;
              }
          }
       /// <summary>
       /// セット品マスター情報のコレクション
       /// </summary>
       /// <param name="search">検索用</param>
       /// <param name="head">予約ヘッダ情報</param>
       /// <param name="order">予約明細情報</param>
       /// <param name="i">明細行番号</param>        
        private void LoadSGoods(BData search, ref IOrderHead.StructIOrderHead head, ref IOrderDetail.StructIOrderDetail[] order, int i)
          {
              try
              {
                  LGoods mg = new LGoods();
                  LGListHead gh = new LGListHead();
                  LGList g = new LGList();

                  int j = 0;

            

                  // 対象外のグループの場合は関数コール抜け
                  if (order[i].GGroup != 7 && order[i].GGroup != 5 && order[i].GGroup != 6)
                  {
                      return;
                  }
                  // Reads the goods master for the row's DGoods through the shared reader. When
                  // Get returns false, the row adds no allowance.
                  if (mg.Get(search, order[i].Company, order[i].DGoods) == false)
                  {
                      return;
                  }
                  // Scans cached headers of this company and goods whose Attr is 41 to 49, the
                  // range GetService maps to 4.
                  for (int h = 0; h < _lGListHead.Length; h++)
                  {
                      if (_lGListHead[h].F.Company != order[i].Company)
                      {
                          continue;
                      }
                      if (_lGListHead[h].F.Goods != mg.F.Goods)
                      {
                          continue;
                      }
                      if (_lGListHead[h].F.Attr < 41 || _lGListHead[h].F.Attr > 49)
                      {
                          continue;
                      }
                      j = -1;
                      gh.F = _lGListHead[h].F;
                      // Looks for an existing head with the same company, Attr and goods, so
                      // repeated order rows add to one allowance instead of creating duplicates.
                      for (int k = 0; k < SHead.Length; k++)
                      {
                          if (SHead[k].Head.Company != gh.F.Company
                              || SHead[k].Head.Attr != gh.F.Attr)
                          {
                              continue;
                          }
                          if (SHead[k].Head.Goods != gh.F.Goods)
                          {
                              continue;
                          }
                          j = k;
                          break;
                      }
                      // A missing head is appended with SCount 0. Either way the allowance then
                      // grows by DCount × DLimitCount: 2 ordered × 3 gives 6, and a second row of
                      // 1 adds 3 more.
                      if (j == -1)
                      {
                          // 飲放メインデータのヘッダ部の情報のセット
                          Array.Resize(ref SHead, SHead.Length + 1);
                          j = SHead.Length - 1;
                          SHead[j].Head = gh.F;
                          SHead[j].GoodsName = mg.F.GoodsName;
                          SHead[j].GGroup = mg.F.GGroup;
                          // 飲放メインデータの明細部の情報のセット
                          for (int n = 0; n < _lGList.Length; n++)
                          {
                              // Detail entries with the same company, goods and Attr are attached
                              // once, when the head is created, and point back to it through
                              // HeadIndex.
                              if (_lGList[n].F.Company != order[i].Company)
                              {
                                  continue;
                              }
                              if (_lGList[n].F.Goods != mg.F.Goods)
                              {
                                  continue;
                              }
                              // 飲放品+セット品
                              if (_lGList[n].F.Attr != SHead[j].Head.Attr)
                              {
                                  continue;
                              }
                              Array.Resize(ref SGoods, SGoods.Length + 1);
                              SGoods[SGoods.Length - 1].Data = _lGList[n].F;
                              SGoods[SGoods.Length - 1].HeadIndex = j;
                          }
                      }
                      // サービス数加算
                      SHead[j].SCount += order[i].DCount * SHead[j].Head.DLimitCount;
                  }


              }
              catch (Exception e1)
              {
                  throw e1;
              }
          }
        /// <summary>
        /// セット後の割引マスター情報のコレクション
        /// </summary>
        /// <param name="search">検索用</param>
        /// <param name="head">予約ヘッダ情報</param>
        /// <param name="order">予約明細情報</param>
        /// <param name="i">明細行番号</param>        
        private void LoadDGoods(BData search, ref IOrderHead.StructIOrderHead head, ref IOrderDetail.StructIOrderDetail[] order, int i)
          {
              try
              {
                  LGoods mg1 = new LGoods();
                  LGoods mg2 = new LGoods();
                  LGListHead gh = new LGListHead();
                  LGList g = new LGList();

                  int j = 0;
              
                  // 対象外のグループの場合は関数コール抜け
                  if (order[i].GGroup != 7 && order[i].GGroup != 5 && order[i].GGroup != 6)
                  {
                      return;
                  }
                  // Same lookup as LoadSGoods, but headers with Attr 21 to 29 feed DHead and
                  // DGoods.
                  if (mg1.Get(search, order[i].Company, order[i].DGoods) == false)
                  {
                      return;
                  }
                  for (int n = 0; n < _lGListHead.Length; n++)
                  {
                      if (_lGListHead[n].F.Company != order[i].Company)
                      {
                          continue;
                      }
                      if (_lGListHead[n].F.Goods != mg1.F.Goods)
                      {
                          continue;
                      }
                      if (_lGListHead[n].F.Attr < 21 || _lGListHead[n].F.Attr > 29)
                      {
                          continue;
                      }
                      // Deduplication and detail attachment follow LoadSGoods.
                      j = -1;
                      gh.F = _lGListHead[n].F;
                      for (int k = 0; k < DHead.Length; k++)
                      {
                          if (DHead[k].Head.Company != gh.F.Company
                              || DHead[k].Head.Attr != gh.F.Attr)
                          {
                              continue;
                          }
                          if (DHead[k].Head.Goods != gh.F.Goods)
                          {
                              continue;
                          }

                          j = k;
                          break;
                      }
                      // ヘッダー

                      if (j == -1)
                      {
                          Array.Resize(ref DHead, DHead.Length + 1);
                          j = DHead.Length - 1;
                          DHead[j].Head = gh.F;
                          DHead[j].GoodsName = mg1.F.GoodsName;
                          DHead[j].GGroup = mg1.F.GGroup;

                          // 飲放メインデータの明細部の情報のセット
                          for (int h = 0; h < _lGList.Length; h++)
                          {
                              if (_lGList[h].F.Company != order[i].Company)
                              {
                                  continue;
                              }
                              if (_lGList[h].F.Goods != mg1.F.Goods)
                              {
                                  continue;
                              }
                              // 飲放品+セット品
                              if (_lGList[h].F.Attr != DHead[j].Head.Attr)
                              {
                                  continue;
                              }
                              Array.Resize(ref DGoods, DGoods.Length + 1);
                              DGoods[DGoods.Length - 1].Data = _lGList[h].F;
                              DGoods[DGoods.Length - 1].HeadIndex = j;
                          }
                      }
                      //割引数加算
                      switch (DHead[j].Head.LimitCode)
                      {
                          // LimitCode 1 scales with the ordered quantity as DCount × DLimitCount.
                          // Code 2 and any other value add DLimitCount once per order row, so two
                          // rows of the same goods with DLimitCount 4 give 8.
                          case 1:		// 商品数
                              DHead[j].SCount += order[i].DCount * DHead[j].Head.DLimitCount;
                              break;
                          case 2:		// 人数
                              DHead[j].SCount += DHead[j].Head.DLimitCount;
                              break;
                          default:	// 指定なし
                              DHead[j].SCount += DHead[j].Head.DLimitCount;
                              break;
                      }

                  }
              }
              catch (Exception e1)
              {
                  throw e1;
              }
          }
        /// <summary>
        /// 総額割引マスター情報のコレクション
        /// </summary>
        /// <param name="search">検索用</param>
        /// <param name="head">予約ヘッダ情報</param>
        /// <param name="order">予約明細情報</param>
        /// <param name="i">明細行番号</param>
         private void LoadTGoods(BData search, ref IOrderHead.StructIOrderHead head, ref IOrderDetail.StructIOrderDetail[] order, int i)
          {
              try
              {
                  LGoods mg1 = new LGoods();
                  LGListHead gh = new LGListHead();
                  LGList g = new LGList();

                  int j = 0;
                       
                  // 対象外のグループの場合は関数コール抜け
                  if (order[i].GGroup != 8)
                  {
                      return;
                  }
                  // Only group 8 rows reach this lookup.
                  if (mg1.Get(search, order[i].Company, order[i].DGoods) == false)
                  {
                      return;
                  }

                  // --おためしプラン---------------------------

                  if (mg1.F.GGroup == 8 && mg1.F.DKbn == 1)//割引
                  {
                      // A goods master with GGroup 8 and DKbn 1 becomes a THead built from its own
                      // discount fields, with no TGoods entries and SCount 0. No duplicate check
                      // is made, so each such row adds its own entry.
                      Array.Resize(ref THead, THead.Length + 1);
                      j = THead.Length - 1;
                      THead[j].Head = new LGListHead.StructLGListHead();
                      THead[j].GoodsName = mg1.F.GoodsName;
                      THead[j].GGroup = mg1.F.GGroup;
                      THead[j].Head.Goods = mg1.F.Goods;
                      THead[j].Head.DKbn = mg1.F.DKbn;
                      THead[j].Head.DLine = mg1.F.DLine;
                      THead[j].Head.Discount = mg1.F.Discount;
                      THead[j].Head.DPercent = mg1.F.DPercent;
                      THead[j].Head.DPrice = mg1.F.DPrice;
                      THead[j].Head.DLimitCount = mg1.F.DLimitCount;
                      return;
                  }

                  for (int n = 0; n < _lGListHead.Length; n++)
                  {
                      if (_lGListHead[n].F.Company != order[i].Company)
                      {
                          continue;
                      }
                      if (_lGListHead[n].F.Goods != mg1.F.Goods)
                      {
                          continue;
                      }
                      // Other group 8 goods use the Attr 21 to 29 range, as LoadDGoods does.
                      // Deduplication and detail attachment follow LoadSGoods.
                      if (_lGListHead[n].F.Attr < 21 || _lGListHead[n].F.Attr > 29)
                      {
                          continue;
                      }
                      j = -1;
                      gh.F = _lGListHead[n].F;
                      for (int k = 0; k < THead.Length; k++)
                      {
                          if (THead[k].Head.Company != gh.F.Company
                              || THead[k].Head.Attr != gh.F.Attr)
                          {
                              continue;
                          }
                          if (THead[k].Head.Goods != gh.F.Goods)
                          {
                              continue;
                          }
                          j = k;
                          break;
                      }
                      if (j == -1)
                      {
                          Array.Resize(ref THead, THead.Length + 1);
                          j = THead.Length - 1;
                          THead[j].Head = gh.F;
                          THead[j].GoodsName = mg1.F.GoodsName;
                          THead[j].GGroup = mg1.F.GGroup;
                          for (int k = 0; k < _lGList.Length; k++)
                          {
                              if (_lGList[k].F.Company != order[i].Company)
                              {
                                  continue;
                              }
                              if (_lGList[k].F.Goods != mg1.F.Goods)
                              {
                                  continue;
                              }
                              // 飲放品+セット品
                              if (_lGList[k].F.Attr != THead[j].Head.Attr)
                              {
                                  continue;
                              }
                              Array.Resize(ref TGoods, TGoods.Length + 1);
                              TGoods[TGoods.Length - 1].Data = _lGList[k].F;
                              TGoods[TGoods.Length - 1].HeadIndex = j;
                          }
                      }            
                      // サービス数加算
                      switch (THead[j].Head.DLimitCheck)
                      {
                          // DLimitCheck 1 multiplies the header's four Coming guest counts by
                          // DLimitCount: 2 + 1 + 1 + 0 = 4 guests × 2 = 8. Code 3 uses DCount ×
                          // DLimitCount, and 2 or any other value adds DLimitCount per row.
                          case 1:		// 商品数
                              THead[j].SCount += (head.ComingAdultM + head.ComingAdultW
                                  + head.ComingChildM + head.ComingChildW) * THead[j].Head.DLimitCount;
                              break;
                          case 2:		// 人数
                              THead[j].SCount += THead[j].Head.DLimitCount;
                              break;
                          case 3:		// 商品単位ごと
                              THead[j].SCount += order[i].DCount * THead[j].Head.DLimitCount;
                              break;
                          default:	// 指定なし
                              THead[j].SCount += THead[j].Head.DLimitCount;
                              break;
                      }
                  }
              }
              catch (Exception e1)
              {
                  throw e1;
              }
          }
        /// <summary>
        /// パック商品後のパック商品マスター情報のコレクション
        /// </summary>
        /// <param name="search">検索用</param>
        /// <param name="head">予約ヘッダ情報</param>
        /// <param name="order">予約明細情報</param>
        /// <param name="i">明細行番号</param>
         private void LoadPGoods(BData search, ref IOrderHead.StructIOrderHead head, ref IOrderDetail.StructIOrderDetail[] order, int i)
          {
              try
              {
                  LGoods mg = new LGoods();
                  LGListHead gh = new LGListHead();
                  LGList g = new LGList();

                  int j = 0;

   

                  // 対象外のグループの場合は関数コール抜け
                  if (order[i].GGroup != 7 && order[i].GGroup != 5 && order[i].GGroup != 6)
                  {
                      return;
                  }
                  if (mg.Get(search, order[i].Company, order[i].DGoods) == false)
                  {
                      return;
                  }
                  for (int n = 0; n < _lGListHead.Length; n++)
                  {
                      if (_lGListHead[n].F.Company != order[i].Company)
                      {
                          continue;
                      }
                      if (_lGListHead[n].F.Goods != mg.F.Goods)
                      {
                          continue;
                      }
                      // Pack headers use Attr 61 to 69.
                      if (_lGListHead[n].F.Attr < 61 || _lGListHead[n].F.Attr > 69)
                      {
                          continue;
                      }
                      j = -1;
                      gh.F = _lGListHead[n].F;
                      for (int k = 0; k < PHead.Length; k++)
                      {
                          if (PHead[k].Head.Company != gh.F.Company
                              || PHead[k].Head.Attr != gh.F.Attr)
                          {
                              continue;
                          }
                          if (PHead[k].Head.Goods != gh.F.Goods)
                          {
                              continue;
                          }
                          j = k;
                          break;
                      }
                      if (j == -1)
                      {
                          // 飲放メインデータのヘッダ部の情報のセット
                          Array.Resize(ref PHead, PHead.Length + 1);
                          j = PHead.Length - 1;
                          PHead[j].Head = gh.F;
                          PHead[j].GoodsName = mg.F.GoodsName;
                          PHead[j].GGroup = mg.F.GGroup;

                          // 飲放メインデータの明細部の情報のセット
                          for (int k = 0; k < _lGList.Length; k++)
                          {
                              if (_lGList[k].F.Company != order[i].Company)
                              {
                                  continue;
                              }
                              if (_lGList[k].F.Goods != mg.F.Goods)
                              {
                                  continue;
                              }
                              // 飲放品+セット品
                              if (_lGList[k].F.Attr != PHead[j].Head.Attr)
                              {
                                  continue;
                              }
                              Array.Resize(ref PGoods, PGoods.Length + 1);
                              PGoods[PGoods.Length - 1].Data = _lGList[k].F;
                              PGoods[PGoods.Length - 1].HeadIndex = j;
                          }
                      }            
                      // パック商品と取得したジーリストをもとに、セット品の数を加算
                      PHead[j].TCount += order[i].DCount;
                      // 数量がパック商品を無料（割引）にする数よりも以上の場合
                      if (PHead[j].TCount >= PHead[j].Head.DFreeBase)
                      {
                          // モードが１はセットでの計算
                          if (PHead[j].Head.DFreeMode == 1)
                          {
                              // Mode 1 grants DFree units per full DFreeBase ordered, using
                              // integer division: DFreeBase 4, DFree 1 and a running TCount of 9
                              // give 2. SCount is assigned, not added, so each row recomputes it
                              // from the running TCount. A DFreeBase of 0 passes the threshold
                              // test for any non-negative TCount, and the division then throws
                              // DivideByZeroException.
                              PHead[j].SCount = PHead[j].TCount / PHead[j].Head.DFreeBase;
                              if (PHead[j].SCount > 0)
                              {
                                  PHead[j].SCount = PHead[j].SCount * PHead[j].Head.DFree;
                              }
                          }
                          // モードが１以外は固定数
                          else
                          {
                              // Other modes grant a fixed DFree once the threshold is reached,
                              // however far TCount exceeds it. Below the threshold SCount keeps
                              // its previous value.
                              PHead[j].SCount = PHead[j].Head.DFree;
                          }
                      }
                  }


              }
              catch (Exception e1)
              {
                  throw e1;
              }
         }

        /// <summary>
        /// Returns Key2 of the first shop-code row, in Key2 order, whose N1 to N2 range contains
        /// time / 100, or 0 when no row does. The query uses Global.Company and Global.Shop.
        /// </summary>
        public short GetTimeKbn(short shop, int time)
        {
              BData b = null;
              try
              {
                  // Integer division drops the last two digits, e.g. 1845 gives 18, and t is
                  // compared with N1 and N2 as stored.
                  int t = time / 100;

                  int s1 = 0;
                  int s2 = 0;
                  short i = 0;


                  string w;
            
                  w = "Select * From LShopCode Where Company=" + Global.Company;
                  w += " And Shop=" + Global.Shop;
                  w += " And Key1=154 order by Key2";

                  b = new BData();
                  b.ExecuteReader(w);

                  while (b.Read())
                  {
                      s1 = (short)b.ToInt32("N1");
                      s2 = (short)b.ToInt32("N2");
                      // A range whose start is not below its end wraps: 2400 is added to the end,
                      // so N1 2200 and N2 200 become 2200 to 2600. Equal N1 and N2 wrap as well,
                      // and both ends are inclusive.
                      if (s1 >= s2)
                          s2 = s2 + 24 * 100;
                      if (s1 <= t && s2 >= t)
                      {
                          return (short)b.ToInt32("Key2");
                      }
                  }
                  // No row matched, so 0 is returned.
                  return i;
              }
              catch (Exception e)
              {
                  throw e;
              }
              finally
              {
                  if (b != null)
                      b.Close();
              }
        }
        /// <summary>
        /// サービス品区分取得
        /// </summary>
        /// <param name="attr">飲放区分</param>
        /// <returns>サービス品区分</returns>
        public short GetService(int attr)
        {
              try
              {
                  // Maps Attr codes onto the ranges the Load methods use: 21 to 29 (LoadDGoods,
                  // LoadTGoods) give 2, 41 to 49 (LoadSGoods) give 4, and 61 to 69 (LoadPGoods)
                  // give 6. An Attr of 1 gives 1, and anything else gives 0.
                  if (attr == 1)
                      return 1;
                  if (attr >= 21 && attr <= 29)
                      return 2;
                  if (attr >= 41 && attr <= 49)
                      return 4;
                  if (attr >= 61 && attr <= 69)
                      return 6;
                  return 0;
              }
              catch (Exception e)
              {
                  throw e;
              }

         }

        #region 数値表示
        /// <summary>
        /// 数値表示
        /// </summary>
        /// <param name="mode">モード</param>
        /// <param name="numeric">double型数値</param>
        /// <returns>数値の文字列</returns>
        public string DispNumeric(short mode, double numeric)
         {
              try
              {
                  // The custom patterns have no decimal places, so fractions are rounded to a
                  // whole number, and a negative value gets a leading minus sign.
                  switch (mode)
                  {
                      case 0:
                          // A pattern made only of # prints nothing for 0, so modes 0 and 2 and
                          // the default return an empty string for zero. Modes 1 and 3 end in 0
                          // and print "0".
                          return numeric.ToString("###,###,###,###,###");
                      case 1:
                          return numeric.ToString("###,###,###,###,##0");
                      case 2:
                          return numeric.ToString("###############");
                      case 3:
                          return numeric.ToString("##############0");
                      case 10:
                          // Mode 10 formats every memo amount: 0 gives an empty string and 1500
                          // gives "1,500 円".
                          if (numeric == 0)
                              return "";
                          else
                              return (numeric).ToString("###,###,###,###,### 円");
                      case 11:
                          if (numeric == 0)
                              return "";
                          else
                              return (numeric).ToString("###,###,###,###,### 回");
                      case 12:
                          if (numeric == 0)
                              return "";
                          else
                              return (numeric).ToString("###,### 日");
                      case 13:
                          if (numeric == 0)
                              return "";
                          else
                              return (numeric).ToString("###,### 件");
                      case 20:
                          // Modes 20 to 24 return an explicit zero text, such as "0 円", instead of
                          // an empty string.
                          if (numeric == 0)
                              return "0 円";
                          else
                              return (numeric).ToString("###,###,###,###,##0 円");
                      // The 万円 and 千円 suffixes are appended to the value as given, and the number
                      // is not scaled.
                      case 21:
                          if (numeric == 0)
                              return "0 万円";
                          else
                              return (numeric).ToString("###,###,###,###,### 万円");
                      case 22:
                          if (numeric == 0)
                              return "0 日";
                          else
                              return (numeric).ToString("###,### 日");
                      case 23:
                          if (numeric == 0)
                              return "0 件";
                          else
                              return (numeric).ToString("###,### 件");
                        case 24:
                          if (numeric == 0)
                              return "0 千円";
                          else
                              return (numeric).ToString("###,###,###,###,### 千円");
                      default:
                          return numeric.ToString("###,###,###,###,###");
                  }
              }
              catch (Exception e)
              {
                  // Formatting errors are logged and turned into an empty string.
                  Bf.Errorlog(e);
                  return "";
              }
          }
        /// <summary>
        /// 数値表示
        /// </summary>
        /// <param name="mode">モード</param>
        /// <param name="numeric">decimal型数値</param>
        /// <returns>数値の文字列</returns>
        public string DispNumeric(short mode, decimal numeric)
          {
              // decimal is converted to double first, so digits beyond double precision can
              // change.
              return DispNumeric(mode, (double)numeric);
          }
        /// <summary>
        /// 数値表示
        /// </summary>
        /// <param name="mode">モード</param>
        /// <param name="numeric">long型数値</param>
        /// <returns>数値の文字列</returns>
        public string DispNumeric(short mode, long numeric)
          {
              // Converted to double, so longs larger than 2^53 can lose their lowest digits.
              return DispNumeric(mode, (double)numeric);
          }
        /// <summary>
        /// 数値表示
        /// </summary>
        /// <param name="mode">モード</param>
        /// <param name="numeric">int型数値</param>
        /// <returns>数値の文字列</returns>
        public string DispNumeric(short mode, int numeric)
          {
              return DispNumeric(mode, (double)numeric);
          }
        /// <summary>
        /// 数値表示
        /// </summary>
        /// <param name="mode">モード</param>
        /// <param name="numeric">short型数値</param>
        /// <returns>数値の文字列</returns>
        public string DispNumeric(short mode, short numeric)
          {
              return DispNumeric(mode, (double)numeric);
          }
        /// <summary>
        /// 数値表示
        /// </summary>
        /// <param name="mode">モード</param>
        /// <param name="numeric">float型数値</param>
        /// <returns>数値の文字列</returns>
        public string DispNumeric(short mode, float numeric)
          {
              return DispNumeric(mode, (double)numeric);

          }
        /// <summary>
        /// 数値表示
        /// </summary>
        /// <param name="mode">モード</param>
        /// <param name="numeric">string型数値</param>
        /// <returns>数値の文字列</returns>
        public string DispNumeric(short mode, string numeric)
          {
              if (numeric == "")
              {
                  return DispNumeric(mode, 0);
              }
              else
              {
                  return DispNumeric(mode, Convert.ToDouble(numeric));
              }
          }
        #endregion
    }
}
