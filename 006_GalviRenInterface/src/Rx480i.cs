/*
 * Converts a message pair between structs and delimited text. The send side carries a base part
 * plus floor, table, order number, a flag and call date, time and count values. The receive side
 * carries only a base part. The send methods write and read their fields in one fixed order using
 * a running index, while the receive methods only pass the base part through BasehToString and
 * BasehToStruct. Parsed results replace the contents of the instance fields t and h.
 */
using System;
using System.Text;
using GalviRen.Common;
using GalviRen.Data;

namespace GalviRen.Interface
{
    /// <summary>
    /// 配膳・呼び出しｸﾘｱ
    /// </summary>
    public class Rx480i : CSInterface
    {
        #region 送信、受信用構造体
        // ------------------------------------------
        // 送信側
        // ------------------------------------------
        public Rx480t t = new Rx480t();                             //送信用構造体
        public struct Rx480t
        {
            public Baset    B;
            /// <summary>
            /// FloorNo and TableNo are Int16 here, so only values from -32768 to 32767 survive
            /// Rx480tToStruct.
            /// </summary>
            public Int16    FloorNo;            // フロア番号
            public Int16    TableNo;            // テーブル番号
            public Int32    OrderNo;            // 注文番号
            public Int32    Flg;                // 取消フラグ
            public Int32    CallDate;           // 呼出日
            public Int32    CallTime;           // 呼出時刻
            public Int32    CallCount;          // 呼出回数
            public Int32    AllCount;           // 全体呼出回数
        }

        // ------------------------------------------
        // 受信側
        // ------------------------------------------
        public Rx480h h = new Rx480h();                             //受信用構造体
        public struct Rx480h
        {
            public Baseh    B;
        }
        #endregion

        #region TransToString
        /// <summary>
        /// 送信用構造体を文字列化する
        /// </summary>
        /// <returns>送信文字列</returns>
        public StringBuilder Rx480tToString()
        {
            StringBuilder SendData = new StringBuilder("");                                 //要求データ
            try
            {
                //基底部をセット
                SendData.Append(BasetToString(t.B));
                //固有部
                SendData.Append(t.FloorNo.ToString()            + Global.SplitChar);
                SendData.Append(t.TableNo.ToString()            + Global.SplitChar);
                SendData.Append(t.OrderNo.ToString()            + Global.SplitChar);
                SendData.Append(t.Flg.ToString()                + Global.SplitChar);
                SendData.Append(t.CallDate.ToString()           + Global.SplitChar);
                SendData.Append(t.CallTime.ToString()           + Global.SplitChar);
                SendData.Append(t.CallCount.ToString()          + Global.SplitChar);
                SendData.Append(t.AllCount.ToString()           + Global.SplitChar);
                return SendData;
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex);
                throw ex;
            }
        }
        #endregion
        #region TransToStruct
        /// <summary>
        /// 送信文字列を送信用構造体に格納
        /// </summary>
        /// <param name="arrivalData">送信文字列</param>
        public void Rx480tToStruct(StringBuilder arrivalData)
        {
            try
            {
                //基底部をとる
                string[] SendSplit = arrivalData.ToString().Split('\t');
                int i = 0;                                                  // 末尾までのカウンター
                // BasetToStruct advances i past the base tokens, so the specific reads start right
                // after them.
                t.B = BasetToStruct(ref SendSplit, ref i);
                //固有部
                t.FloorNo       = SendSplit.Length == i ? (short)0 : Convert.ToInt16(SendSplit[i++]);
                // Convert.ToInt16 throws OverflowException on a table number such as "40000" and
                // FormatException on an empty or non-numeric token.
                t.TableNo       = SendSplit.Length == i ? (short)0 : Convert.ToInt16(SendSplit[i++]);
                t.OrderNo       = SendSplit.Length == i ? 0 : Convert.ToInt32(SendSplit[i++]);
                t.Flg           = SendSplit.Length == i ? 0 : Convert.ToInt32(SendSplit[i++]);
                t.CallDate      = SendSplit.Length == i ? 0 : Convert.ToInt32(SendSplit[i++]);
                t.CallTime      = SendSplit.Length == i ? 0 : Convert.ToInt32(SendSplit[i++]);
                t.CallCount     = SendSplit.Length == i ? 0 : Convert.ToInt32(SendSplit[i++]);
                t.AllCount      = SendSplit.Length == i ? 0 : Convert.ToInt32(SendSplit[i++]);
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex);
                throw ex;
            }
        }
        #endregion

        #region ResposeToString
        /// <summary>
        /// 受信電文を作る(固有部)
        /// </summary>
        /// <returns>受信電文へ追加する文字列</returns>
        public StringBuilder Rx480hToString()                 //受信用構造体から文字列に変換
        {
            StringBuilder SendData = new StringBuilder();                       //送信文字列
            IOrderHead ioh = new IOrderHead();
            try
            {
                //基底部をセット
                SendData.Append(BasehToString(h.B));
                return SendData;
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex);
                throw ex;
            }
        }
        #endregion
        #region ResposeToStruct
        /// <summary>
        /// 受信した文字列を構造体に格納する
        /// </summary>
        /// <param name="response">受信した文字列</param>
        public Rx480h Rx480hToStruct(string response)
        {
            IOrderHead ioh = new IOrderHead();
            try
            {
                string[] recSplit = response.Split('\t');   //レスポンスを分解する
                int i = 0;                                  // 末尾までのカウンター
                //基底部をとる
                h.B = BasehToStruct(ref recSplit, ref i);
                if (h.B.ResultType.Trim() != "" && h.B.ResultType.Trim() != "W")
                {
                    return h;
                }
                // The returned value is a copy of the struct h.
                return h;
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex);
                throw ex;
            }
        }
        #endregion

    }
}
