/*
 * Packs and unpacks a query request for a settlement table and its reply. The request layout
 * matches Cs9xxi's: header, company, shop, memo, Load, Table, Key, query mode, maximum count,
 * query count and that many query strings, read back into a Query array of exactly that size. The
 * reply adds eight status fields after the common header, then rejoins every remaining field into
 * ResultQuery. The nested types are named Cs900t and Cs900h but are distinct from the ones in
 * Cs900i, so code using both must qualify them by the outer class.
 */
using System;

namespace GalviRen.Interface
{
    /// <summary>
    /// クエリ実行処理（汎用清算テーブル用）
    /// </summary>
    public class Cs9zzi : CSInterface
    {
        public struct Cs900t
        {
            public Baset B;					//基本送信パラメーター
            public Int16 Company;			//会社コード
            public Int16 Shop;              //事業所コード
            public string Memo;			    //ＳＱＬ取得時・申込伝知時備考
            public int Load;
            public int Table;               //テーブル
            public string Key;
            public int QueryMode;		    //取得モード
            public int QueryMaxCount;	    //最大取得件数 
            public int QueryCount;          //クエリ件数
            public string[] Query;		    //ＳＱＬ文字列

        };

        /// <summary>
        /// Reply fields in wire order are StatusOrder, StatusTimeKbn, StatusTDate, Status1,
        /// Status2, Filler, Fillerx and Index, then ResultQuery as the open-ended tail.
        /// </summary>
        public struct Cs900h
        {
            public Baseh B;                 //基本受信パラメーター
            public int StatusOrder;
            public int StatusTimeKbn;       //時間区分
            public int StatusTDate;         //処理日
            public int Status1;             //売上件数
            public int Status2;             //精算件数
            public int Filler;
            public string Fillerx;
            public int Index;               //処理インデックス
            public string ResultQuery;      //取得結果SQL
        };
        public Cs900t t;
        public Cs900h h;
        
        /// <summary>
        /// Memo starts empty and Query at length zero, so QueryCount must stay 0 until Query is
        /// filled.
        /// </summary>
        public Cs9zzi()
        {
            t.Memo = "";
            t.Query = new string[0];
        }

        /// <summary>
        /// Cs900tToString sql指示
        /// </summary>
        /// <returns>sql指示文字列</returns>
        public System.Text.StringBuilder Cs900tToString()
        {
            System.Text.StringBuilder buf = new System.Text.StringBuilder("");
            try
            {
                buf.Append(base.BasetToString(t.B));
                buf.Append(t.Company.ToString() + GalviRen.Common.Global.SplitChar);
                buf.Append(t.Shop.ToString() + GalviRen.Common.Global.SplitChar);
                buf.Append(t.Memo + GalviRen.Common.Global.SplitChar);
                buf.Append(t.Load.ToString() + GalviRen.Common.Global.SplitChar);
                buf.Append(t.Table.ToString() + GalviRen.Common.Global.SplitChar);
                buf.Append(t.Key + GalviRen.Common.Global.SplitChar);
                buf.Append(t.QueryMode.ToString() + GalviRen.Common.Global.SplitChar);
                buf.Append(t.QueryMaxCount.ToString() + GalviRen.Common.Global.SplitChar);
                buf.Append(t.QueryCount.ToString() + GalviRen.Common.Global.SplitChar);
                // Writes t.QueryCount entries; if Query holds fewer, indexing throws
                // IndexOutOfRangeException.
                for (int cnt = 0; cnt < t.QueryCount; cnt++)
                {
                    buf.Append(t.Query[cnt] + GalviRen.Common.Global.SplitChar);
                }
                return buf;
            }
            catch (System.Exception ex)
            {
                Common.Bf.Errorlog(ex);
                throw ex;
            }
        }
        /// <summary>
        /// Cs900tToStruct パケット受け取り
        /// </summary>
        /// <param name="arrivalData">パケット文字列</param>
        public void Cs900tToStruct(System.Text.StringBuilder arrivalData)
        {
            try
            {
                string packetString = arrivalData.ToString();
                string[] datas = packetString.Split('\t');
                int fieldCount = 0;
                t.B = BasetToStruct(ref datas, ref fieldCount);
                t.Company = datas.Length == fieldCount ? (Int16)0 : Common.Bf.ToInt16(datas[fieldCount++]);
                t.Shop = datas.Length == fieldCount ? (Int16)0 : Common.Bf.ToInt16(datas[fieldCount++]);
                t.Memo = datas.Length == fieldCount ? "" : datas[fieldCount++];
                t.Load = datas.Length == fieldCount ? 0 : Common.Bf.ToInt32(datas[fieldCount++]);
                t.Table = datas.Length == fieldCount ? 0 : Common.Bf.ToInt32(datas[fieldCount++]);
                t.Key = datas.Length == fieldCount ? "" : datas[fieldCount++];
                t.QueryMode = datas.Length == fieldCount ? 0 : Common.Bf.ToInt32(datas[fieldCount++]);
                t.QueryMaxCount = datas.Length == fieldCount ? 0 : Common.Bf.ToInt32(datas[fieldCount++]);
                t.QueryCount = datas.Length == fieldCount ? 0 : Common.Bf.ToInt32(datas[fieldCount++]);
                // A count that is negative or larger than the remaining fields throws
                // FormatException. For example, with 2 fields left after QueryCount is read, a
                // count of 3 fails while 2 fills both slots.
                if (t.QueryCount < 0 || t.QueryCount > datas.Length - fieldCount)
                {
                    throw new System.FormatException("QueryCount is out of range: " + t.QueryCount.ToString());
                }
                // Allocating exactly QueryCount slots discards any queries kept from an earlier
                // parse.
                t.Query = new string[t.QueryCount];
                for (int cnt = 0; cnt < t.QueryCount; cnt++)
                {
                    t.Query[cnt] = datas.Length == fieldCount ? "" : datas[fieldCount++];
                }
            }
            catch (System.Exception ex)
            {
                Common.Bf.Errorlog(ex);
                throw ex;
            }
        }
        /// <summary>
        /// Cs900hToString レスポンス作成
        /// </summary>
        /// <returns>レスポンス文字列</returns>
        public System.Text.StringBuilder Cs900hToString()
        {
            System.Text.StringBuilder buf = new System.Text.StringBuilder();
            try
            {
                buf.Append(base.BasehToString(h.B));
                // The eight status fields are written in the order Cs900hToStruct reads them.
                // ResultQuery goes last because the reader takes everything after Index as its
                // value.
                buf.Append(h.StatusOrder.ToString() + GalviRen.Common.Global.SplitChar);
                buf.Append(h.StatusTimeKbn.ToString() + GalviRen.Common.Global.SplitChar);
                buf.Append(h.StatusTDate.ToString() + GalviRen.Common.Global.SplitChar);
                buf.Append(h.Status1.ToString() + GalviRen.Common.Global.SplitChar);
                buf.Append(h.Status2.ToString() + GalviRen.Common.Global.SplitChar);
                buf.Append(h.Filler.ToString() + GalviRen.Common.Global.SplitChar);
                buf.Append(h.Fillerx + GalviRen.Common.Global.SplitChar);
                buf.Append(h.Index.ToString() + GalviRen.Common.Global.SplitChar);
                // Separators inside ResultQuery become separate fields on the wire, and the reader
                // rejoins them with a separator after each, the last included.
                buf.Append(h.ResultQuery + GalviRen.Common.Global.SplitChar);
                return buf;
            }
            catch (System.Exception ex)
            {
                Common.Bf.Errorlog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Cs900hToStruct レスポンス分解
        /// </summary>
        public void Cs900hToStruct(string response)
        {
            try
            {
                string packetString = response.ToString();
                string[] datas = packetString.Split('\t');
                int fieldCount = 0;
                h.B = BasehToStruct(ref datas, ref fieldCount);
                // Convert.ToInt32 throws on blank or non-numeric text, so each status number must
                // be present as digits. Only a packet that ends before it leaves 0.
                h.StatusOrder = datas.Length == fieldCount ? (int)0 : System.Convert.ToInt32(datas[fieldCount++]);
                h.StatusTimeKbn = datas.Length == fieldCount ? (int)0 : System.Convert.ToInt32(datas[fieldCount++]);
                h.StatusTDate = datas.Length == fieldCount ? (int)0 : System.Convert.ToInt32(datas[fieldCount++]);
                h.Status1 = datas.Length == fieldCount ? (int)0 : System.Convert.ToInt32(datas[fieldCount++]);
                h.Status2 = datas.Length == fieldCount ? (int)0 : System.Convert.ToInt32(datas[fieldCount++]);
                h.Filler = datas.Length == fieldCount ? (int)0 : System.Convert.ToInt32(datas[fieldCount++]);
                // Fillerx is the only text status field and is taken untrimmed.
                h.Fillerx = datas.Length == fieldCount ? "" : datas[fieldCount++];
                h.Index = datas.Length == fieldCount ? (int)0 : System.Convert.ToInt32(datas[fieldCount++]);

                string QueryResult = "";
                // cnt and fieldCount advance together, so each remaining field is appended once.
                // For remaining fields "x", "y" and "z", ResultQuery is "x", separator, "y",
                // separator, "z", separator.
                for (int cnt = fieldCount; cnt < datas.Length; cnt++)
                {
                    QueryResult = QueryResult + datas[fieldCount++] + GalviRen.Common.Global.SplitChar;
                }

                h.ResultQuery = QueryResult;
            }
            catch (System.Exception ex)
            {
                Common.Bf.Errorlog(ex);
                throw ex;
            }
		}
    }
}
