/*
 * Converts one message pair between typed structs and delimited text. The send side carries a base
 * part, a mode, a reservation header, a contact value and a phone number. The receive side carries
 * a base part and a reservation header. The caller fills t or h and calls the matching ToString
 * method, or passes text to the matching ToStruct method, which overwrites that same instance
 * field. Base parts go through the inherited base helpers and the header goes through IReserve,
 * with one running index shared by every reader, so each writer and its reader must list the
 * fields in the same order.
 */
using System;
using System.Text;
using GalviRen.Common;
using GalviRen.Data;

namespace GalviRen.Interface
{
    public class Rx200i : CSInterface
    {
        #region 送信、受信用構造体
        // ------------------------------------------
        // 送信側
        // ------------------------------------------
        public Rx200t t = new Rx200t();                             //送信用構造体
        public struct Rx200t
        {
            public Baset    B;
            public Int32    Mode;               //モード 0:新規 1:変更 2:取消
            public IReserve.StructIReserve Head;
            public Int32    Renraku;            //連絡
            public string   Tel;                //電話番号
        }

        // ------------------------------------------
        // 受信側
        // ------------------------------------------
        public Rx200h h = new Rx200h();                             //受信用構造体
        public struct Rx200h
        {
            public Baseh    B;
            public IReserve.StructIReserve Head;
        }
        #endregion

        /// <summary>
        /// Both headers get a 16-entry goods list on construction, so code that fills t.Head.List
        /// or h.Head.List by index has arrays to write into; an index above 15 would throw
        /// IndexOutOfRangeException.
        /// </summary>
        public Rx200i()
        {
            t.Head.List = new IReserve.StructGoods[16];
            h.Head.List = new IReserve.StructGoods[16];
        }

        #region TransToString
        /// <summary>
        /// 送信用構造体を文字列化する
        /// </summary>
        /// <returns>送信文字列</returns>
        public StringBuilder Rx200tToString()
        {
            StringBuilder SendData = new StringBuilder("");                                 //送信文字列
            IReserve ir = new IReserve();
            try
            {
                //基底部をセット
                SendData.Append(BasetToString(t.B));
                //固有部
                SendData.Append(t.Mode.ToString()               + Global.SplitChar);
                // IReserve writes the reservation header in the middle of the message, so Renraku
                // and Tel come after all of its fields.
                SendData.Append(ir.FieldsToString(t.Head));
                SendData.Append(t.Renraku.ToString()            + Global.SplitChar);
                // A null Tel adds nothing before the separator, which leaves an empty last field.
                SendData.Append(t.Tel                           + Global.SplitChar);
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
        public void Rx200tToStruct(StringBuilder arrivalData)
        {
            IReserve ir = new IReserve();
            try
            {
                //基底部をとる
                string[] SendSplit = arrivalData.ToString().Split('\t');
                int i = 0;                                  // 末尾までのカウンター
                // BasetToStruct advances i past the base tokens, so the specific reads start at
                // the first unread token.
                t.B = BasetToStruct(ref SendSplit, ref i);
                //固有部
                t.Mode              = SendSplit.Length == i ? 0 : Convert.ToInt32(SendSplit[i++]);
                // IReserve gets the whole text and the shared index, and the Renraku and Tel reads
                // resume at whatever i it leaves.
                t.Head              = ir.StringToFields(arrivalData.ToString(), ref i);
                t.Renraku           = SendSplit.Length == i ? 0 : Convert.ToInt32(SendSplit[i++]);
                t.Tel               = SendSplit.Length == i ? "" : SendSplit[i++];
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
        public StringBuilder Rx200hToString()                 //受信用構造体から文字列に変換
        {
            StringBuilder SendData = new StringBuilder();                       //送信文字列
            IReserve ir = new IReserve();
            try
            {
                //基底部をセット
                SendData.Append(BasehToString(h.B));
                //固有部
                SendData.Append(ir.FieldsToString(h.Head));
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
        public Rx200h Rx200hToStruct(string response)
        {
            IReserve ir = new IReserve();
            try
            {
                string[] recSplit = response.Split('\t');   //レスポンスを分解する
                int i = 0;                                  // 末尾までのカウンター
                //基底部をとる
                h.B = BasehToStruct(ref recSplit, ref i);
                // Only a blank or "W" result type leads to parsing the header; any other value
                // returns with just B refreshed, so h.Head keeps what an earlier call left in it.
                if (h.B.ResultType.Trim() != "" && h.B.ResultType.Trim() != "W")
                {
                    return h;
                }
                //固有部
                h.Head              = ir.StringToFields(response, ref i);
                // Rx200h is a struct, so the caller gets a copy, and changing the returned value
                // does not change this.h.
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
