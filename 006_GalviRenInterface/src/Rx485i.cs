/*
 * Converts a message pair between structs and delimited text. The send side is only a base part.
 * The receive side returns one floor and table entry with names, an order number, a flag and call
 * date, time and count. The send methods pass the base part through BasetToString and
 * BasetToStruct. The receive methods append nine specific fields after the base part and read them
 * back in the same order with a running index, stopping after the base part when the result type
 * is neither blank nor "W". Parsed values are kept in the instance fields t and h.
 */
using System;
using System.Text;
using GalviRen.Common;
using GalviRen.Data;

namespace GalviRen.Interface
{
    /// <summary>
    /// 配膳・呼び出し状況確認
    /// </summary>
    public class Rx485i : CSInterface
    {
        #region 送信、受信用構造体
        // ------------------------------------------
        // 送信側
        // ------------------------------------------
        public Rx485t t = new Rx485t();                             //送信用構造体
        public struct Rx485t
        {
            public Baset    B;
        }

        // ------------------------------------------
        // 受信側
        // ------------------------------------------
        public Rx485h h = new Rx485h();                             //受信用構造体
        public struct Rx485h
        {
            public Baseh    B;
            public Int16    FloorNo;            // フロア番号
            public string   FloorName;          // フロア名称
            public Int16    TableNo;            // テーブル番号
            public string   TableName;          // テーブル名称
            public Int32    OrderNo;            // 注文番号
            public Int32    Flg;                // 取消フラグ
            public Int32    CallDate;           // 呼出日
            public Int32    CallTime;           // 呼出時刻
            public Int32    CallCount;          // 呼出回数
        }
        #endregion

        #region TransToString
        /// <summary>
        /// 送信用構造体を文字列化する
        /// </summary>
        /// <returns>送信文字列</returns>
        public StringBuilder Rx485tToString()
        {
            StringBuilder SendData = new StringBuilder("");                                 //要求データ
            try
            {
                //基底部をセット
                SendData.Append(BasetToString(t.B));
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
        public void Rx485tToStruct(StringBuilder arrivalData)
        {
            try
            {
                //基底部をとる
                string[] SendSplit = arrivalData.ToString().Split('\t');
                int i = 0;                                                  // 末尾までのカウンター
                t.B = BasetToStruct(ref SendSplit, ref i);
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
        public StringBuilder Rx485hToString()                 //受信用構造体から文字列に変換
        {
            StringBuilder SendData = new StringBuilder();                       //送信文字列
            IOrderHead ioh = new IOrderHead();
            try
            {
                //基底部をセット
                SendData.Append(BasehToString(h.B));
                //固有部
                SendData.Append(h.FloorNo.ToString()            + Global.SplitChar);
                // Names are appended as raw strings; a null name adds nothing and leaves an empty
                // field, and a tab inside a name would become two tokens when read and shift every
                // later field.
                SendData.Append(h.FloorName                     + Global.SplitChar);
                SendData.Append(h.TableNo.ToString()            + Global.SplitChar);
                SendData.Append(h.TableName                     + Global.SplitChar);
                SendData.Append(h.OrderNo.ToString()            + Global.SplitChar);
                SendData.Append(h.Flg.ToString()                + Global.SplitChar);
                SendData.Append(h.CallDate.ToString()           + Global.SplitChar);
                SendData.Append(h.CallTime.ToString()           + Global.SplitChar);
                SendData.Append(h.CallCount.ToString()          + Global.SplitChar);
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
        public Rx485h Rx485hToStruct(string response)
        {
            IOrderHead ioh = new IOrderHead();
            try
            {
                string[] recSplit = response.Split('\t');   //レスポンスを分解する
                int i = 0;                                  // 末尾までのカウンター
                //基底部をとる
                h.B = BasehToStruct(ref recSplit, ref i);
                // Any non-blank result type other than "W" returns here, which leaves the floor,
                // table and call fields from an earlier parse in h.
                if (h.B.ResultType.Trim() != "" && h.B.ResultType.Trim() != "W")
                {
                    return h;
                }
                //固有部
                h.FloorNo       = recSplit.Length == i ? (short)0 : Convert.ToInt16(recSplit[i++]);
                h.FloorName     = recSplit.Length == i ? "" : recSplit[i++];
                // Convert.ToInt16 limits TableNo to -32768 to 32767; it throws OverflowException
                // above that and FormatException on empty or non-numeric text.
                h.TableNo       = recSplit.Length == i ? (short)0 : Convert.ToInt16(recSplit[i++]);
                h.TableName     = recSplit.Length == i ? "" : recSplit[i++];
                h.OrderNo       = recSplit.Length == i ? 0 : Convert.ToInt32(recSplit[i++]);
                h.Flg           = recSplit.Length == i ? 0 : Convert.ToInt32(recSplit[i++]);
                h.CallDate      = recSplit.Length == i ? 0 : Convert.ToInt32(recSplit[i++]);
                h.CallTime      = recSplit.Length == i ? 0 : Convert.ToInt32(recSplit[i++]);
                h.CallCount     = recSplit.Length == i ? 0 : Convert.ToInt32(recSplit[i++]);

                // Returns a copy of the struct h, while the instance field keeps the parsed
                // values.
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
