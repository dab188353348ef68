/*
 * Converts a stock-record message between structs and delimited text, holding the outgoing side in
 * field t and the reply in field h. The ToString methods write the base part, then each value
 * followed by Common.Global.SplitChar, with a record count placed ahead of the records. The
 * ToStruct methods split on a tab and advance one cursor through the pieces in that same order.
 * Parsing overwrites the instance fields, and each conversion method hands exceptions to
 * Bf.Errorlog before rethrowing them.
 */
using System;
using System.Text;
using GalviRen.Common;

namespace GalviRen.Interface
{
    /// <summary>
    /// 在庫情報マスター
    /// </summary>
    public class Mx170i : CSInterface
    {

        /// <summary>
        /// 在庫情報マスター
        /// </summary>
        public struct PriceStruct
        {
            /// <summary>
            /// Numeric fields are read with the Convert method of their declared width, so a value
            /// too large for it throws OverflowException when parsed, such as 40000 for the short
            /// Goods.
            /// </summary>
            public int Mode;		    /* モード − ３：修正 */
            public short Goods;		    /* 対象商品 */
            public int Stock;			/* 現在庫数 */
            public int NewCount;        /* 前日在庫 */
            public int NowCount;        /* 現販売数 */
            public short GStatus;		/* 商品のステータス　１：取扱停止商品 */
            public short GAttr;         /* 商品のフォーマット　３：２品目 */
            /// <summary>
            /// Names are appended unchanged. A null name writes as an empty field and reads back as
            /// "", and a tab inside a name shifts every later field on parse.
            /// </summary>
            public string GoodsName;	/* 商品名１ */
            public string GoodsName2;	/* 商品名２ */
            public string GoodsNamex;	/* 略称 */
            public string GoodsLang1;	/* 言語情報１ */
            public string GoodsLang2;	/* 言語情報２ */
            public string GoodsLang3;	/* 言語情報３ */
            public string GoodsLang4;	/* 言語情報４ */
        }

        /// <summary>
        /// Count is written before the detail records and bounds the serializing loop, so Detail
        /// needs at least Count elements.
        /// </summary>
        public struct Mx170t
        {
            public CSInterface.Baset B;		/* ベース部												*/
            public short Company;	        /* 法人区分												*/
            public int Count;		        /* レコード数											*/
            public PriceStruct[] Detail;	/* 在庫情報マスター										*/
        }

        public struct Mx170h
        {
            public CSInterface.Baseh B;		/* ベース部												*/
            public int QueryCount;			/* 照会数												*/
            public string[] Query;			/* 照会有り（０：なし　１：あり）						*/
        }

        //送信データ
        public Mx170t t = new Mx170t();
        //応答データ
        public Mx170h h = new Mx170h();

        /// <summary>
        /// Empty arrays let a fresh instance with zero counts serialize. Raising Count without
        /// assigning a matching Detail array makes Mx170tToString throw IndexOutOfRangeException.
        /// </summary>
        public Mx170i()
        {
            //送信データの照会数分のPriceStruct配列確保
            t.Detail = new PriceStruct[0];

            //応答データの照会数分のQuery配列確保
            h.Query = new string[0];
        }

        /// <summary>
        ///送信データ用配列を作成
        /// </summary> 
        public StringBuilder Mx170tToString()
        {
            // The wire order is the base part, Company, Count, then 14 values per record. For
            // example, Count 3 yields 42 detail values, each followed by SplitChar.
            StringBuilder creditData = new StringBuilder("");
            try
            {
                //ベースをセット
                creditData.Append(BasetToString(t.B));

                //法人区分をセット
                creditData.Append(t.Company.ToString() + Common.Global.SplitChar);

                //レコード数
                creditData.Append(t.Count.ToString() + Common.Global.SplitChar);

                // Elements of Detail at index Count or beyond are not written.
                for (int i = 0; i < t.Count; i++)
                {
                    //モード
                    creditData.Append(t.Detail[i].Mode.ToString() + Common.Global.SplitChar);
                    //対象商品
                    creditData.Append(t.Detail[i].Goods.ToString() + Common.Global.SplitChar);
                    //現在庫数
                    creditData.Append(t.Detail[i].Stock.ToString() + Common.Global.SplitChar);
                    //前日在庫
                    creditData.Append(t.Detail[i].NewCount.ToString() + Common.Global.SplitChar);
                    //現販売数
                    creditData.Append(t.Detail[i].NowCount.ToString() + Common.Global.SplitChar);
                    //商品のステータス
                    creditData.Append(t.Detail[i].GStatus.ToString() + Common.Global.SplitChar);
                    //商品のフォーマット
                    creditData.Append(t.Detail[i].GAttr.ToString() + Common.Global.SplitChar);
                    //商品名１
                    creditData.Append(t.Detail[i].GoodsName + Common.Global.SplitChar);
                    //商品名２
                    creditData.Append(t.Detail[i].GoodsName2 + Common.Global.SplitChar);
                    //略称
                    creditData.Append(t.Detail[i].GoodsNamex + Common.Global.SplitChar);
                    //言語情報１
                    creditData.Append(t.Detail[i].GoodsLang1 + Common.Global.SplitChar);
                    //言語情報２
                    creditData.Append(t.Detail[i].GoodsLang2 + Common.Global.SplitChar);
                    //言語情報３
                    creditData.Append(t.Detail[i].GoodsLang3 + Common.Global.SplitChar);
                    //言語情報４
                    creditData.Append(t.Detail[i].GoodsLang4 + Common.Global.SplitChar);
                }

                return creditData;

            }
            catch (Exception e)
            {
                // Logs through Bf.Errorlog and rethrows, leaving the failure to the caller.
                Bf.Errorlog(e);
                throw e;
            }
        }


        /// <summary> 
        /// 送信データ配列分解
        ///	取引データをStructureに分解する
        /// </summary> 
        public void Mx170tToStruct(StringBuilder arrivalData)
        {
            try
            {
                //タブで分割
                string d = arrivalData.ToString();
                // The split uses a literal tab rather than Common.Global.SplitChar, so text from
                // Mx170tToString parses here only when that separator is a tab.
                string[] strAry = d.Split('\t');
                int i;
                // The read cursor is shared with BasetToStruct through ref. The fields below
                // continue from the index that call leaves, and each read advances it by one.
                int start = 0;

                //ベースをセット
                t.B = BasetToStruct(ref strAry, ref start);

                //法人区分
                t.Company = (strAry.Length == start) ? (short)0 : Convert.ToInt16(strAry[start++]);
                //レコード数
                t.Count = (strAry.Length == start) ? 0 : Convert.ToInt32(strAry[start++]);

                //レコード数だけ配列を確保
                t.Detail = new PriceStruct[t.Count];

                // Reaching the end of strAry yields 0 or "" for the remaining fields, but an empty
                // or non-numeric element throws FormatException from Convert, and a negative Count
                // throws OverflowException at the array allocation. Example: Count 1 with only 5
                // values left fills Mode through NowCount, while GStatus, GAttr and the seven
                // names take defaults.
                for (i = 0; i < t.Count; i++)
                {
                    //モード
                    t.Detail[i].Mode = (strAry.Length == start) ? (int)0 : Convert.ToInt32(strAry[start++]);
                    //対象商品
                    t.Detail[i].Goods = (strAry.Length == start) ? (short)0 : Convert.ToInt16(strAry[start++]);
                    //現在庫数
                    t.Detail[i].Stock = (strAry.Length == start) ? (int)0 : Convert.ToInt32(strAry[start++]);
                    //前日在庫数
                    t.Detail[i].NewCount = (strAry.Length == start) ? 0 : Convert.ToInt32(strAry[start++]);
                    //現販売数
                    t.Detail[i].NowCount = (strAry.Length == start) ? 0 : Convert.ToInt32(strAry[start++]);
                    //商品のステータス
                    t.Detail[i].GStatus = (strAry.Length == start) ? (short)0 : Convert.ToInt16(strAry[start++]);
                    //商品のフォーマット
                    t.Detail[i].GAttr = (strAry.Length == start) ? (short)0 : Convert.ToInt16(strAry[start++]);
                    //商品名１
                    t.Detail[i].GoodsName = (strAry.Length == start) ? "" : strAry[start++];
                    //商品名２
                    t.Detail[i].GoodsName2 = (strAry.Length == start) ? "" : strAry[start++];
                    //略称
                    t.Detail[i].GoodsNamex = (strAry.Length == start) ? "" : strAry[start++];
                    //言語情報１
                    t.Detail[i].GoodsLang1 = (strAry.Length == start) ? "" : strAry[start++];
                    //言語情報２
                    t.Detail[i].GoodsLang2 = (strAry.Length == start) ? "" : strAry[start++];
                    //言語情報３
                    t.Detail[i].GoodsLang3 = (strAry.Length == start) ? "" : strAry[start++];
                    //言語情報４
                    t.Detail[i].GoodsLang4 = (strAry.Length == start) ? "" : strAry[start++];
                }

            }
            catch (Exception e)
            {
                Bf.Errorlog(e);
                throw e;
            }
        }

        /// <summary> 
        ///受信データ用配列を作成
        /// </summary> 
        public StringBuilder Mx170hToString()
        {
            // This local builder is also named t and hides the outgoing-message field within the
            // method.
            StringBuilder t = new StringBuilder();
            try
            {
                //ベースをセット
                t.Append(BasehToString(h.B));

                //照会数
                t.Append(h.QueryCount.ToString() + Common.Global.SplitChar);

                // The loop is bounded by QueryCount, so Query must have at least QueryCount
                // entries or indexing throws.
                for (int i = 0; i < h.QueryCount; i++)
                {
                    //照会有無
                    t.Append(h.Query[i] + Common.Global.SplitChar);
                }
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
        public Mx170h Mx170hToStruct(string response)
        {
            try
            {
                //タブで分割
                string d = response;
                // The reply is split on a tab, the same way as the outgoing text.
                string[] strAry = d.Split('\t');
                int i;
                int start = 0;

                //ベースをセット
                h.B = BasehToStruct(ref strAry, ref start);

                // QueryCount and Query are read only when ResultType trims to empty or "W".
                // Otherwise they keep their previous values while h.B is replaced.
                if (h.B.ResultType.Trim() == "" || h.B.ResultType.Trim() == "W")
                {

                    //照会数
                    h.QueryCount = (strAry.Length == start) ? 0 : Convert.ToInt32(strAry[start++]);

                    //照会数分動的に配列を確保して設定
                    h.Query = new string[h.QueryCount];

                    for (i = 0; i < h.QueryCount; i++)
                    {
                        //照会の有無
                        h.Query[i] = (strAry.Length == start) ? "" : strAry[start++];
                    }
                }
                // Returns a copy of the struct h, so later parses do not alter what the caller
                // holds.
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
