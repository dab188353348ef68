/*
 * Packs and unpacks a query request for a general table and its reply. The request is the common
 * header, then company, shop, memo, Load, Table, Key, query mode, maximum count, a query count and
 * exactly that many query strings. The reply is the common header followed by all remaining fields
 * rejoined into ResultQuery. The writer sends t.QueryCount entries of t.Query, and the reader
 * rebuilds t.Query with exactly t.QueryCount entries, rejecting counts that cannot fit in the
 * packet. Failures are logged through Bf.Errorlog and rethrown.
 */
using System;

namespace GalviRen.Interface
{
    /// <summary>
    /// クエリ実行処理（汎用テーブル用）
    /// </summary>
    public class Cs9xxi : CSInterface
    {
        public struct Cs9xxt
        {
            public Baset B;					//基本送信パラメーター
            public Int16 Company;			//会社コード
            public Int16 Shop;              //事業所コード
            public string Memo;			    //ＳＱＬ取得時・申込伝知時備考
            public int Load;
            public int Table;               //テーブル名
            public string Key;
            public int QueryMode;		    //取得モード
            public int QueryMaxCount;	    //最大取得件数 
            public int QueryCount;          //クエリ件数
            public string[] Query;		    //ＳＱＬ文字列
        };

        public struct Cs9xxh
        {
            public Baseh B;					//基本受信パラメーター
            public string ResultQuery;      //取得結果SQL
        };
        public Cs9xxt t;
        public Cs9xxh h;
        
        /// <summary>
        /// Memo starts empty and Query as a zero-length array, so a fresh instance serializes with
        /// QueryCount 0. Any positive QueryCount needs Query filled first.
        /// </summary>
        public Cs9xxi()
        {
            t.Memo = "";
            t.Query = new string[0];
        }

        /// <summary>
        /// Cs9xxtToString sql指示
        /// </summary>
        /// <returns>sql指示文字列</returns>
        public System.Text.StringBuilder Cs9xxtToString()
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
                // QueryCount is written just before the queries so the reader knows how many of
                // the following fields belong to Query.
                buf.Append(t.QueryCount.ToString() + GalviRen.Common.Global.SplitChar);
                // Loops to t.QueryCount, not t.Query.Length. An array shorter than the count
                // throws IndexOutOfRangeException, and extra array entries are not sent.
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
        /// Cs9xxtToStruct パケット受け取り
        /// </summary>
        /// <param name="arrivalData">パケット文字列</param>
        public void Cs9xxtToStruct(System.Text.StringBuilder arrivalData)
        {
            try
            {
                string packetString = arrivalData.ToString();
                string[] datas = packetString.Split('\t');
                int fieldCount = 0;
                t.B = BasetToStruct(ref datas, ref fieldCount);
                // Numbers here go through Bf.ToInt16 and Bf.ToInt32 rather than System.Convert. A
                // packet that ends early leaves the rest at 0 or "".
                t.Company = datas.Length == fieldCount ? (Int16)0 : Common.Bf.ToInt16(datas[fieldCount++]);
                t.Shop = datas.Length == fieldCount ? (Int16)0 : Common.Bf.ToInt16(datas[fieldCount++]);
                t.Memo = datas.Length == fieldCount ? "" : datas[fieldCount++];
                t.Load = datas.Length == fieldCount ? 0 : Common.Bf.ToInt32(datas[fieldCount++]);
                t.Table = datas.Length == fieldCount ? 0 : Common.Bf.ToInt32(datas[fieldCount++]);
                t.Key = datas.Length == fieldCount ? "" : datas[fieldCount++];
                t.QueryMode = datas.Length == fieldCount ? 0 : Common.Bf.ToInt32(datas[fieldCount++]);
                t.QueryMaxCount = datas.Length == fieldCount ? 0 : Common.Bf.ToInt32(datas[fieldCount++]);
                t.QueryCount = datas.Length == fieldCount ? 0 : Common.Bf.ToInt32(datas[fieldCount++]);
                // Rejects a negative count or one larger than the fields left. For example, 4
                // remaining fields with QueryCount 5 throw FormatException before any array is
                // allocated.
                if (t.QueryCount < 0 || t.QueryCount > datas.Length - fieldCount)
                {
                    throw new System.FormatException("QueryCount is out of range: " + t.QueryCount.ToString());
                }
                // A new array replaces the old one, so queries from an earlier parse do not carry
                // over.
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
        /// Cs9xxhToString レスポンス作成
        /// </summary>
        /// <returns>レスポンス文字列</returns>
        public System.Text.StringBuilder Cs9xxhToString()
        {
            System.Text.StringBuilder buf = new System.Text.StringBuilder();
            try
            {
                buf.Append(base.BasehToString(h.B));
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
        /// Cs9xxhToStruct レスポンス分解
        /// </summary>
        public void Cs9xxhToStruct(string response)
        {
            try
            {
                string packetString = response.ToString();
                string[] datas = packetString.Split('\t');
                int fieldCount = 0;
                h.B = BasehToStruct(ref datas, ref fieldCount);

                string QueryResult = "";
                // Everything after the header is copied back with a separator after each field, so
                // ResultQuery holds the rejoined tail; an empty tail gives "".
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
