/*
 * Packs and unpacks the Cs900 query request and its reply. The request carries the common header,
 * then company, shop, slip and customer numbers, a memo, a query mode, a fixed block of query
 * strings, a maximum count and message-sending fields. The reply is the common header plus
 * everything after it rejoined as ResultQuery. The constructor sizes Query to 12, and both
 * Cs900tToString and Cs900tToStruct walk t.Query.Length entries, so sender and receiver must hold
 * arrays of the same length for later fields to line up. Fields are written with Global.SplitChar
 * but split on '\t', so the two must agree.
 */
using System;

namespace GalviRen.Interface
{
    public class Cs900i : CSInterface
    {
        public struct Cs900t
        {
            public Baset B;                                 //基本送信パラメーター
            public Int16 Company;                           //会社コード
            public Int16 CreditShop;                        //事業所コード
            public Int64 CreditNo;                          //伝票番号　NO
            public Int64 CustNo;		                    //顧客番号
            public string Memo;			                    //ＳＱＬ取得時・申込伝知時備考
            public int QueryMode;		                    //取得モード
            public string[] Query;		                    //ＳＱＬ文字列
            public int QueryMaxCount;	                    //最大取得件数
            public Int16 SendCompany;                       //メール送信先会社
            public Int16 SendShop;		                    //メール送信先事業所
            public int SendUser;                            //メール送信先者
            public string SendId;                           //メール送信ＩＤ
            public string SendText;		                    //メール送信先メッセージ表示域
            public string SendMessage;	                    //デフォルトメッセージ　イエス・ノー形式
        };

        public struct Cs900h
        {
            public Baseh B;                                 //基本受信パラメーター
            public string ResultQuery;                      //取得結果SQL
        };
        public Cs900t t;
        public Cs900h h;
        
        /// <summary>
        /// Sets Memo and all 12 Query slots to empty strings so a fresh request can be serialized.
        /// SendId, SendText and SendMessage stay null, which string concatenation writes as empty
        /// fields.
        /// </summary>
        public Cs900i()
        {
            t.Memo = "";
            t.Query = new string[12];
            for (int i = 0; i < 12; i++)
            {
                t.Query[i] = "";
            }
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
                // Field order here must match Cs900tToStruct exactly, and every value, the last
                // included, is followed by the separator.
                buf.Append(base.BasetToString(t.B));
                buf.Append(t.Company.ToString() + GalviRen.Common.Global.SplitChar);
                buf.Append(t.CreditShop.ToString() + GalviRen.Common.Global.SplitChar);
                buf.Append(t.CreditNo.ToString() + GalviRen.Common.Global.SplitChar);
                buf.Append(t.CustNo.ToString() + GalviRen.Common.Global.SplitChar);
                // Strings are written as is. A Memo or query text containing the separator splits
                // into extra fields on receipt and shifts every later field by one.
                buf.Append(t.Memo + GalviRen.Common.Global.SplitChar);
                buf.Append(t.QueryMode.ToString() + GalviRen.Common.Global.SplitChar);
                // Writes t.Query.Length entries (12 with the constructor's array), so the wire
                // layout depends on that length.
                for(int i = 0; i < t.Query.Length; i++){
                    buf.Append(t.Query[i] + GalviRen.Common.Global.SplitChar);
                }
                buf.Append(t.QueryMaxCount.ToString() + GalviRen.Common.Global.SplitChar);
                buf.Append(t.SendCompany.ToString() + GalviRen.Common.Global.SplitChar);
                buf.Append(t.SendShop.ToString() + GalviRen.Common.Global.SplitChar);
                buf.Append(t.SendUser.ToString() + GalviRen.Common.Global.SplitChar);
                buf.Append(t.SendId + GalviRen.Common.Global.SplitChar);
                buf.Append(t.SendText + GalviRen.Common.Global.SplitChar);
                buf.Append(t.SendMessage + GalviRen.Common.Global.SplitChar);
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
                // Each field falls back to 0 or "" once fieldCount reaches datas.Length, so a
                // packet cut short leaves every later field at its default. For example, a packet
                // holding only the header yields Company 0 and empty strings throughout.
                t.Company = datas.Length == fieldCount ? (Int16)0 : Common.Bf.ToInt16(datas[fieldCount++]);
                t.CreditShop = datas.Length == fieldCount ? (Int16)0 : Common.Bf.ToInt16(datas[fieldCount++]);
                t.CreditNo = datas.Length == fieldCount ? 0 : Common.Bf.ToInt64(datas[fieldCount++]);
                t.CustNo = datas.Length == fieldCount ? 0 : Common.Bf.ToInt64(datas[fieldCount++]);
                t.Memo = datas.Length == fieldCount ? "" : datas[fieldCount++];
                t.QueryMode = datas.Length == fieldCount ? 0 : Common.Bf.ToInt32(datas[fieldCount++]);
                // Reads as many query slots as the local array holds, 12 from the constructor,
                // consuming one field per slot.
                for (int cnt = 0; cnt < t.Query.Length; cnt++)
                {
                    t.Query[cnt] = datas.Length == fieldCount ? "" : datas[fieldCount++];
                }
                t.QueryMaxCount = datas.Length == fieldCount ? 0 : Common.Bf.ToInt32(datas[fieldCount++]);
                t.SendCompany = datas.Length == fieldCount ? (Int16)0 : Common.Bf.ToInt16(datas[fieldCount++]);
                t.SendShop = datas.Length == fieldCount ? (Int16)0 : Common.Bf.ToInt16(datas[fieldCount++]);
                t.SendUser = datas.Length == fieldCount ? 0 : Common.Bf.ToInt32(datas[fieldCount++]);
                t.SendId = datas.Length == fieldCount ? "" : datas[fieldCount++];
                t.SendText = datas.Length == fieldCount ? "" : datas[fieldCount++];
                t.SendMessage = datas.Length == fieldCount ? "" : datas[fieldCount++];	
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
                // ResultQuery is appended whole, so any separators inside it become separate
                // fields; Cs900hToStruct rejoins them.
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

                string QueryResult = "";
                // Every field after the header is appended back with a separator after each one,
                // and cnt and fieldCount advance together. For remaining fields "a" and "b",
                // ResultQuery becomes "a", separator, "b", separator.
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
