/*
 * Converts another message pair between structs and delimited text. The send side is only the base
 * part. The receive side adds a previous reservation date, a reservation header, a table update
 * value and a counted list of query strings. Writers append the fields in a fixed order, and the
 * readers take the tab-split tokens back in that same order through a shared index i. Parsed
 * values land in the instance fields t and h, which stay in place between calls.
 */
using System;
using System.Text;
using GalviRen.Common;
using GalviRen.Data;

namespace GalviRen.Interface
{
    public class Rx210i : CSInterface
    {
        #region 送信、受信用構造体
        // ------------------------------------------
        // 送信側
        // ------------------------------------------
        public Rx210t t = new Rx210t();                             //送信用構造体
        public struct Rx210t
        {
            public Baset    B;
        }

        // ------------------------------------------
        // 受信側
        // ------------------------------------------
        public Rx210h h = new Rx210h();                             //受信用構造体
        public struct Rx210h
        {
            public Baseh    B;
            public Int32    OldReserveDate;     // 変更前予約日
            public IReserve.StructIReserve Head;
            public Int32    TableUpdate;        // テーブル更新区分
            public Int32    QueryCount;         // 更新SQL文字列の数
            public string[] Query;              // 更新SQL文字列
        }
        #endregion

        /// <summary>
        /// Query starts as an empty array so it is not null before the first parse, and
        /// Array.Resize in Rx210hToStruct can grow it from length 0.
        /// </summary>
        public Rx210i()
        {
            h.Query = new string[0];
        }

        #region TransToString
        /// <summary>
        /// 送信用構造体を文字列化する
        /// </summary>
        /// <returns>送信文字列</returns>
        public StringBuilder Rx210tToString()
        {
            StringBuilder SendData = new StringBuilder("");                                 //送信文字列
            try
            {
                //基底部をセット
                SendData.Append(BasetToString(t.B));
                return SendData;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
        #region TransToStruct
        /// <summary>
        /// 送信文字列を送信用構造体に格納
        /// </summary>
        /// <param name="arrivalData">送信文字列</param>
        public void Rx210tToStruct(StringBuilder arrivalData)
        {
            try
            {
                //基底部をとる
                string[] SendSplit = arrivalData.ToString().Split('\t');
                int i = 0;                                  // 末尾までのカウンター
                t.B = BasetToStruct(ref SendSplit, ref i);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region ResposeToString
        /// <summary>
        /// 受信電文を作る(固有部)
        /// </summary>
        /// <returns>受信電文へ追加する文字列</returns>
        public StringBuilder Rx210hToString()                 //受信用構造体から文字列に変換
        {
            StringBuilder SendData = new StringBuilder();                       //送信文字列
            IReserve ir = new IReserve();
            try
            {
                //基底部をセット
                SendData.Append(BasehToString(h.B));
                //固有部
                SendData.Append(h.OldReserveDate.ToString()       + Global.SplitChar);
                SendData.Append(ir.FieldsToString(h.Head));
                SendData.Append(h.TableUpdate.ToString()          + Global.SplitChar);
                // QueryCount is written before the strings so the reader knows how many tokens to
                // take; Query must hold at least QueryCount entries, or the loop throws
                // IndexOutOfRangeException.
                SendData.Append(h.QueryCount.ToString()           + Global.SplitChar);
                for (int i = 0; i < h.QueryCount; i++)
                {
                    SendData.Append(h.Query[i] + Global.SplitChar);
                }
                return SendData;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
        #region ResposeToStruct
        /// <summary>
        /// 受信した文字列を構造体に格納する
        /// </summary>
        /// <param name="response">受信した文字列</param>
        public Rx210h Rx210hToStruct(string response)
        {
            IReserve ir = new IReserve();
            try
            {
                string[] recSplit = response.ToString().Split('\t');   //レスポンスを分解する
                int i = 0;                                  // 末尾までのカウンター
                //基底部をとる
                h.B = BasehToStruct(ref recSplit, ref i);
                // The specific fields are read only when the trimmed result type is blank or "W";
                // otherwise h keeps, apart from B, the values of any earlier parse.
                if (h.B.ResultType.Trim() == "" || h.B.ResultType.Trim() == "W")
                {
                    h.OldReserveDate        = recSplit.Length == i ? 0 : Convert.ToInt32(recSplit[i++]);
                    h.Head                  = ir.StringToFields(response, ref i);
                    h.TableUpdate           = recSplit.Length == i ? 0 : Convert.ToInt32(recSplit[i++]);
                    h.QueryCount            = recSplit.Length == i ? 0 : Convert.ToInt32(recSplit[i++]);
                    for (int j = 0; j < h.QueryCount; j++)
                    {
                        // Query grows by one slot per entry: with QueryCount 3 it is resized to
                        // lengths 1, 2 and 3, and each new slot is filled in turn. If the tokens
                        // run out early, the remaining entries become empty strings. With
                        // QueryCount 0 the loop does not run and Query keeps its current length.
                        Array.Resize(ref h.Query, j + 1);
                        h.Query[j]          = recSplit.Length == i ? "" : recSplit[i++];
                    }
                }
                return h;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

    }
}
