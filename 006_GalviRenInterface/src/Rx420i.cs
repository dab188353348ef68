/*
 * Converts a message pair between structs and delimited text. The send side carries a base part, a
 * mode, a company and shop code pair and an order number. The receive side carries a base part
 * followed by a long flat list of status, order, table, expected-visit, weather, limit and
 * reservation values. The t methods handle the send side and the h methods the receive side, each
 * appending or reading one field per position in a fixed order through a shared index i. Results
 * are stored in the instance fields t and h, which persist across calls, so each ToStruct call
 * overwrites the previous contents.
 */
using System;
using System.Text;
using GalviRen.Common;
using GalviRen.Data;

namespace GalviRen.Interface
{
    /// <summary>
    /// 注文取込＆引落
    /// </summary>
    public class Rx420i : CSInterface
    {
        #region 送信、受信用構造体
        // ------------------------------------------
        // 送信側
        // ------------------------------------------
        public Rx420t t = new Rx420t();                             //送信用構造体
        /// <summary>
        /// Four specific fields follow the base part on the wire, in the order Mode, Company, Shop,
        /// OrderNo.
        /// </summary>
        public struct Rx420t
        {
            public Baset    B;
            public Int32    Mode;               //モード 0:オーダー登録＆引落、0以外：引落
            /// <summary>
            /// Company and Shop are Int16, so text outside -32768 to 32767, such as "40000", makes
            /// Convert.ToInt16 throw OverflowException when the message is read back.
            /// </summary>
            public Int16    Company;            //社店コード:会社
            public Int16    Shop;               //社店コード:店
            public Int32    OrderNo;            // 注文番号
        }

        // ------------------------------------------
        // 受信側
        // ------------------------------------------
        public Rx420h h = new Rx420h();                             //受信用構造体
        /// <summary>
        /// Thirty specific fields follow the base part, in declaration order, in both
        /// Rx420hToString and Rx420hToStruct; inserting a field means changing both methods at the
        /// same position.
        /// </summary>
        public struct Rx420h
        {
            public Baseh    B;
            public Int32    StatusOrder;        // オーダー状態状態情報
            public Int32    StatusTimeKbn;      // 時間帯状態情報に追加
            public Int32    StatusTDate;        // 特別日状態情報に追加
            public Int32    Status1;            // お刺身包丁状態
            public Int32    Status2;            // お椀蓋状態
            public Int32    Result;             // 結果
            public Int32    OrderNo;            // 注文番号
            public Int16    Floor;              // 注文フロア
            public Int16    Area;               // 注文エリア
            /// <summary>
            /// TableNo is the only text field in the receive part; a tab inside it would become two
            /// tokens when read back and shift every later field by one.
            /// </summary>
            public string   TableNo;            // 注文テーブル
            public Int32    Coming;             // 来店予定日時取得用
            public Int16    ComingAdultM;       // 来店予定人数(大人男性)取得用
            public Int16    ComingAdultW;       // 来店予定人数(大人女性)取得用
            public Int16    ComingChildM;       // 来店予定人数(子供男性)取得用
            public Int16    ComingChildW;       // 来店予定人数(子供女性)取得用
            public Int16    Weather;            // 天候
            public Int16    Temp;               // 気温情報
            public Int16    Age;                // 年齢層
            public Int16    Client;             // 客属性
            public Int32    LimitCount;         // 来店予定変更上限回数(0:上限なし)
            public Int32    LimitDate;          // 来店予定変更下限日付(0:下限時間まで)
            public Int32    LimitTime;          // 来店予定変更下限時間(0:チェックしない)
            /// <summary>
            /// DDateTime is the only Int64 field; it is written with ToString and parsed with
            /// Convert.ToInt64, so it can hold values beyond the Int32 range.
            /// </summary>
            public Int64    DDateTime;          // 注文基準日時
            public Int32    DZCount1;           // 自由区分コード回数１
            public Int32    DZCount2;           // 自由区分コード回数２
            public Int32    ComingDate;         // 来店日
            public Int32    ComingTime;         // 来店時刻
            public Int32    ReserveNo;          // 予約番号
            public Int32    ReserveDate;        // 予約日
            public Int32    ReserveTime;        // 予約時刻
        }
        #endregion

        #region TransToString
        /// <summary>
        /// 送信用構造体を文字列化する
        /// </summary>
        /// <returns>送信文字列</returns>
        public StringBuilder Rx420tToString()
        {
            StringBuilder SendData = new StringBuilder("");                                 //要求データ
            try
            {
                //基底部をセット
                SendData.Append(BasetToString(t.B));
                //固有部
                SendData.Append(t.Mode.ToString()               + Global.SplitChar);
                SendData.Append(t.Company.ToString()            + Global.SplitChar);
                SendData.Append(t.Shop.ToString()               + Global.SplitChar);
                SendData.Append(t.OrderNo.ToString()            + Global.SplitChar);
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
        public void Rx420tToStruct(StringBuilder arrivalData)
        {
            try
            {
                //基底部をとる
                string[] SendSplit = arrivalData.ToString().Split('\t');
                int i = 0;                                                  // 末尾までのカウンター
                t.B = BasetToStruct(ref SendSplit, ref i);
                //固有部
                t.Mode              = SendSplit.Length == i ? 0 : Convert.ToInt32(SendSplit[i++]);
                // The (short)0 cast makes both branches of the conditional Int16; an empty or
                // non-numeric token throws FormatException.
                t.Company           = SendSplit.Length == i ? (short)0 : Convert.ToInt16(SendSplit[i++]);
                t.Shop              = SendSplit.Length == i ? (short)0 : Convert.ToInt16(SendSplit[i++]);
                t.OrderNo           = SendSplit.Length == i ? 0 : Convert.ToInt32(SendSplit[i++]);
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
        public StringBuilder Rx420hToString()                 //受信用構造体から文字列に変換
        {
            StringBuilder SendData = new StringBuilder();                       //送信文字列
            IOrderHead ioh = new IOrderHead();
            IOrderDetail iod = new IOrderDetail();
            try
            {
                //基底部をセット
                SendData.Append(BasehToString(h.B));
                //固有部
                SendData.Append(h.StatusOrder.ToString()        + Global.SplitChar);
                SendData.Append(h.StatusTimeKbn.ToString()      + Global.SplitChar);
                SendData.Append(h.StatusTDate.ToString()        + Global.SplitChar);
                SendData.Append(h.Status1.ToString()            + Global.SplitChar);
                SendData.Append(h.Status2.ToString()            + Global.SplitChar);
                SendData.Append(h.Result.ToString()             + Global.SplitChar);
                SendData.Append(h.OrderNo.ToString()            + Global.SplitChar);
                SendData.Append(h.Floor.ToString()              + Global.SplitChar);
                SendData.Append(h.Area.ToString()               + Global.SplitChar);
                // TableNo is already a string and is appended as it is; a null TableNo adds
                // nothing and leaves an empty field.
                SendData.Append(h.TableNo                       + Global.SplitChar);
                SendData.Append(h.Coming.ToString()             + Global.SplitChar);
                SendData.Append(h.ComingAdultM.ToString()       + Global.SplitChar);
                SendData.Append(h.ComingAdultW.ToString()       + Global.SplitChar);
                SendData.Append(h.ComingChildM.ToString()       + Global.SplitChar);
                SendData.Append(h.ComingChildW.ToString()       + Global.SplitChar);
                SendData.Append(h.Weather.ToString()            + Global.SplitChar);
                SendData.Append(h.Temp.ToString()               + Global.SplitChar);
                SendData.Append(h.Age.ToString()                + Global.SplitChar);
                SendData.Append(h.Client.ToString()             + Global.SplitChar);
                SendData.Append(h.LimitCount.ToString()         + Global.SplitChar);
                SendData.Append(h.LimitDate.ToString()          + Global.SplitChar);
                SendData.Append(h.LimitTime.ToString()          + Global.SplitChar);
                // DDateTime is written in its full Int64 form.
                SendData.Append(h.DDateTime.ToString()          + Global.SplitChar);
                SendData.Append(h.DZCount1.ToString()           + Global.SplitChar);
                SendData.Append(h.DZCount2.ToString()           + Global.SplitChar);
                SendData.Append(h.ComingDate.ToString()         + Global.SplitChar);
                SendData.Append(h.ComingTime.ToString()         + Global.SplitChar);
                SendData.Append(h.ReserveNo.ToString()          + Global.SplitChar);
                SendData.Append(h.ReserveDate.ToString()        + Global.SplitChar);
                SendData.Append(h.ReserveTime.ToString()        + Global.SplitChar);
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
        public Rx420h Rx420hToStruct(string response)
        {
            IOrderHead ioh = new IOrderHead();
            IOrderDetail iod = new IOrderDetail();
            try
            {
                string[] recSplit = response.Split('\t');   //レスポンスを分解する
                int i = 0;                                  // 末尾までのカウンター
                //基底部をとる
                h.B = BasehToStruct(ref recSplit, ref i);
                // Any non-blank result type other than "W" returns right after the base part;
                // every specific field of h then keeps the value from the previous parse, or 0 and
                // null on a fresh instance.
                if (h.B.ResultType.Trim() != "" && h.B.ResultType.Trim() != "W")
                {
                    return h;
                }
                //固有部
                h.StatusOrder   = recSplit.Length == i ? 0 : Convert.ToInt32(recSplit[i++]);
                h.StatusTimeKbn = recSplit.Length == i ? 0 : Convert.ToInt32(recSplit[i++]);
                h.StatusTDate   = recSplit.Length == i ? 0 : Convert.ToInt32(recSplit[i++]);
                h.Status1       = recSplit.Length == i ? 0 : Convert.ToInt32(recSplit[i++]);
                h.Status2       = recSplit.Length == i ? 0 : Convert.ToInt32(recSplit[i++]);
                h.Result        = recSplit.Length == i ? 0 : Convert.ToInt32(recSplit[i++]);
                h.OrderNo       = recSplit.Length == i ? 0 : Convert.ToInt32(recSplit[i++]);
                h.Floor         = recSplit.Length == i ? (short)0 : Convert.ToInt16(recSplit[i++]);
                h.Area          = recSplit.Length == i ? (short)0 : Convert.ToInt16(recSplit[i++]);
                // TableNo takes the raw token with no conversion, so an empty token gives "" and
                // does not throw.
                h.TableNo       = recSplit.Length == i ? "" : recSplit[i++];
                h.Coming        = recSplit.Length == i ? 0 : Convert.ToInt32(recSplit[i++]);
                h.ComingAdultM  = recSplit.Length == i ? (short)0 : Convert.ToInt16(recSplit[i++]);
                h.ComingAdultW  = recSplit.Length == i ? (short)0 : Convert.ToInt16(recSplit[i++]);
                h.ComingChildM  = recSplit.Length == i ? (short)0 : Convert.ToInt16(recSplit[i++]);
                h.ComingChildW  = recSplit.Length == i ? (short)0 : Convert.ToInt16(recSplit[i++]);
                h.Weather       = recSplit.Length == i ? (short)0 : Convert.ToInt16(recSplit[i++]);
                h.Temp          = recSplit.Length == i ? (short)0 : Convert.ToInt16(recSplit[i++]);
                h.Age           = recSplit.Length == i ? (short)0 : Convert.ToInt16(recSplit[i++]);
                h.Client        = recSplit.Length == i ? (short)0 : Convert.ToInt16(recSplit[i++]);
                h.LimitCount    = recSplit.Length == i ? 0 : Convert.ToInt32(recSplit[i++]);
                h.LimitDate     = recSplit.Length == i ? 0 : Convert.ToInt32(recSplit[i++]);
                h.LimitTime     = recSplit.Length == i ? 0 : Convert.ToInt32(recSplit[i++]);
                // The (long)0 literal keeps the conditional typed as Int64 for DDateTime.
                h.DDateTime     = recSplit.Length == i ? (long)0 : Convert.ToInt64(recSplit[i++]);
                h.DZCount1      = recSplit.Length == i ? 0 : Convert.ToInt32(recSplit[i++]);
                h.DZCount2      = recSplit.Length == i ? 0 : Convert.ToInt32(recSplit[i++]);
                h.ComingDate    = recSplit.Length == i ? 0 : Convert.ToInt32(recSplit[i++]);
                h.ComingTime    = recSplit.Length == i ? 0 : Convert.ToInt32(recSplit[i++]);
                h.ReserveNo     = recSplit.Length == i ? 0 : Convert.ToInt32(recSplit[i++]);
                h.ReserveDate   = recSplit.Length == i ? 0 : Convert.ToInt32(recSplit[i++]);
                h.ReserveTime   = recSplit.Length == i ? 0 : Convert.ToInt32(recSplit[i++]);


                // Returns a copy of h, since Rx420h is a struct; the instance field keeps the
                // parsed values.
                return h;                       //受信データ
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
