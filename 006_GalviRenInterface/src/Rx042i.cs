/*
 * Converts a message with header values and a variable list of order entries between a struct and
 * delimited text. Field t holds the outgoing side and h the reply, which carries only the base
 * part. The writer emits the base part, nine header values and five values per entry, each
 * followed by Common.Global.SplitChar. The parser splits on a tab and reads the same sequence with
 * one cursor. Entries are written for every element of Order but read back for OrderCount entries,
 * so both must agree.
 */
using System;
using System.Text;
using GalviRen.Common;

namespace GalviRen.Interface
{
    /// <summary>
    /// プリント完了(共用領域を追加)
    /// </summary>
    public class Rx042i : CSInterface
    {
        /// <summary>
        /// 伝票明細
        /// </summary>
        public struct OrderTable
        {
            /// <summary>
            /// Each entry occupies five consecutive values on the wire, in this field order.
            /// </summary>
            public int OrderNo;		        /* 売上伝票番号											*/
            public short OrderNo2;		    /* 〃 ２（連番）										*/
            public short OrderNo3;		    /* 〃 ３（ハンディフラグ)								*/
            public short DStatus;		    /* 伝票状況												*/
            public int SGoods;              /* 受付商品                                             */
        }

        /// <summary>
        /// 実行モード（Baset.ExecuteMode）
        /// </summary>
        public struct StructRx042Head
        {
            /// <summary>
            /// The class is nested inside a struct and holds one short constant, reached as
            /// StructRx042Head.ExecMode.印刷前改札.
            /// </summary>
            public class ExecMode
            {
                public const short 印刷前改札 = 9;
            }
        }

        /// <summary>
        /// プリント完了送信データ
        /// </summary>
        public struct Rx042t
        {
            public CSInterface.Baset B;		/* ベース部												*/
            public short Company;	        /* 法人区分												*/
            public short Shop;		        /* 店区分(-1:本部)										*/
            public int OrderNo;		        /* 売上伝票番号											*/
            /// <summary>
            /// UNo and both Filler fields are written and parsed as plain ints in these positions,
            /// so the text carries them even when they are 0.
            /// </summary>
            public int UNo;		            /* 会員番号                                             */
            public int Filler1;		        /* フィラー													*/
            public int Filler2;		        /* フィラー													*/
            public int PrintDate;		    /* プリント日												*/
            public int PrintTime;		    /* プリント時間											*/
            /// <summary>
            /// OrderCount is written as the entry count, and Rx042tToStruct uses it to size Order
            /// and bound its read loop.
            /// </summary>
            public int OrderCount;          /* 伝票枚数                                             */
            public OrderTable[] Order;      /* 伝票情報                                             */
        }

        /// <summary>
        /// プリント完了応答データ
        /// </summary>
        public struct Rx042h
        {
            public CSInterface.Baseh B;     /* ベース部												*/
        }

        //送信データ
        public Rx042t t = new Rx042t();
        //応答データ
        public Rx042h h = new Rx042h();

        /// <summary>
        /// Order starts empty, so a fresh instance serializes with zero entries rather than failing
        /// on a null array.
        /// </summary>
        public Rx042i()
        {
            //送信データの伝票枚数だけ配列を確保
            t.Order = new OrderTable[0];
        }

        /// <summary>
        ///送信データ用配列を作成
        /// </summary> 
        public StringBuilder Rx042tToString()
        {
            // The output order is the base part, Company, Shop, OrderNo, UNo, Filler1, Filler2,
            // PrintDate, PrintTime, OrderCount, then five values per entry.
            StringBuilder creditData = new StringBuilder("");
            // The entry loop uses Order.Length, not OrderCount. With OrderCount 2 and two entries
            // the text has 9 header values and 10 entry values, but with Order empty it has only
            // the 9 header values while still stating 2.
            try
            {
                //ベースをセット
                creditData.Append(BasetToString(t.B));

                //法人区分
                creditData.Append(t.Company.ToString() + Common.Global.SplitChar);

                //店
                creditData.Append(t.Shop.ToString() + Common.Global.SplitChar);

                //売上伝票番号
                creditData.Append(t.OrderNo.ToString() + Common.Global.SplitChar);

                //会員番号
                creditData.Append(t.UNo.ToString() + Common.Global.SplitChar);

                //フィラー
                creditData.Append(t.Filler1.ToString() + Common.Global.SplitChar);

                //フィラー
                creditData.Append(t.Filler2.ToString() + Common.Global.SplitChar);

                //プリント日
                creditData.Append(t.PrintDate.ToString() + Common.Global.SplitChar);

                //プリント時間
                creditData.Append(t.PrintTime.ToString() + Common.Global.SplitChar);

                //伝票枚数
                creditData.Append(t.OrderCount.ToString() + Common.Global.SplitChar);

                //伝票数
                for (int i = 0; i < t.Order.Length; i++)
                {
                    //売上伝票番号
                    creditData.Append(t.Order[i].OrderNo.ToString() + Common.Global.SplitChar);

                    //売上伝票番号連番
                    creditData.Append(t.Order[i].OrderNo2.ToString() + Common.Global.SplitChar);

                    //売上伝票番号ハンディフラグ
                    creditData.Append(t.Order[i].OrderNo3.ToString() + Common.Global.SplitChar);

                    //伝票ステータス
                    creditData.Append(t.Order[i].DStatus.ToString() + Common.Global.SplitChar);

                    //受付商品
                    creditData.Append(t.Order[i].SGoods.ToString() + Common.Global.SplitChar);
                }

                return creditData;

            }
            catch (Exception e)
            {
                Bf.Errorlog(e);
                throw e;
            }
        }


        /// <summary> 
        /// 送信データ配列分解
        ///	取引データをStructureに分解する
        /// </summary> 
        public void Rx042tToStruct(StringBuilder arrivalData)
        {
            try
            {
                //タブで分割
                string d = arrivalData.ToString();
                // The split uses a tab rather than Common.Global.SplitChar, so it matches
                // Rx042tToString only when that separator is a tab.
                string[] strAry = d.Split('\t');
                int i;
                // The cursor is passed by ref to BasetToStruct and advanced once per field
                // afterward. Once it reaches the end of strAry, every remaining field is 0.
                int start = 0;

                //ベースをセット
                t.B = BasetToStruct(ref strAry, ref start);

                //法人区分
                t.Company = (strAry.Length == start) ? (short)0 : Convert.ToInt16(strAry[start++]);
                //店区分
                t.Shop = (strAry.Length == start) ? (short)0 : Convert.ToInt16(strAry[start++]);
                //売上伝票番号
                t.OrderNo = (strAry.Length == start) ? 0 : Convert.ToInt32(strAry[start++]);
                //会員番号
                t.UNo = (strAry.Length == start) ? 0 : Convert.ToInt32(strAry[start++]);
                //フィラー
                t.Filler1 = (strAry.Length == start) ? 0 : Convert.ToInt32(strAry[start++]);
                //フィラー
                t.Filler2 = (strAry.Length == start) ? 0 : Convert.ToInt32(strAry[start++]);
                //処理日
                t.PrintDate = (strAry.Length == start) ? 0 : Convert.ToInt32(strAry[start++]);
                //処理時間
                t.PrintTime = (strAry.Length == start) ? 0 : Convert.ToInt32(strAry[start++]);
                //伝票枚数
                t.OrderCount = (strAry.Length == start) ? 0 : Convert.ToInt32(strAry[start++]);

                //伝票枚数分動的に配列を確保
                t.Order = new OrderTable[t.OrderCount];

                // OrderCount alone sets how many entries are read. With OrderCount 2 but only 7
                // values left after it, the first entry is full and the second gets OrderNo and
                // OrderNo2, with zeros for the rest. Empty or non-numeric elements throw
                // FormatException, and a negative OrderCount throws OverflowException at the
                // allocation.
                for (i = 0; i < t.OrderCount; i++)
                {
                    //売上伝票番号
                    t.Order[i].OrderNo = (strAry.Length == start) ? 0 : Convert.ToInt32(strAry[start++]);
                    //売上伝票番号(連番)
                    t.Order[i].OrderNo2 = (strAry.Length == start) ? (short)0 : Convert.ToInt16(strAry[start++]);
                    //ハンディフラグ
                    t.Order[i].OrderNo3 = (strAry.Length == start) ? (short)0 : Convert.ToInt16(strAry[start++]);
                    // 伝票状態
                    t.Order[i].DStatus = (strAry.Length == start) ? (short)0 : Convert.ToInt16(strAry[start++]);
                    //受付商品
                    t.Order[i].SGoods = (strAry.Length == start) ? 0 : Convert.ToInt32(strAry[start++]);
                }

            }
            catch (Exception e)
            {
                // Logs through Bf.Errorlog and rethrows. If a field failed partway, t is left
                // partly updated.
                Bf.Errorlog(e);
                throw e;
            }
        }

        /// <summary> 
        ///受信データ用配列を作成
        /// </summary> 
        public StringBuilder Rx042hToString()
        {
            // The local named t hides the outgoing-message field here.
            StringBuilder t = new StringBuilder();
            try
            {
                //ベースをセット
                t.Append(BasehToString(h.B));

                return t;

            }
            catch (Exception e)
            {
                Bf.Errorlog(e);
                throw e;
            }
        }



        /// <summary> 
        /// 応答データ配列分解
        ///	応答データをStructureに分解する
        /// </summary> 
        public Rx042h Rx042hToStruct(string response)
        {
            try
            {
                //タブで分割
                string d = response;
                // Only the base part is read from the reply.
                string[] strAry = d.Split('\t');
                int start = 0;

                //ベースをセット
                h.B = BasehToStruct(ref strAry, ref start);
                // Returns a copy of the struct h, which later parses do not affect.
                return h;
            }
            catch (Exception e)
            {
                Bf.Errorlog(e);
                throw e;
            }
        }
    }
}
