/*
 * Packs and unpacks a message-sending request and its reply. The request holds the common header
 * followed by send company, shop, user, ID, text and default message, and the reply holds only the
 * common header. Cs905tToString and Cs905tToStruct must keep the same six-field order after the
 * header. The two request methods and Cs905hToString rethrow failures without calling Bf.Errorlog,
 * while Cs905hToStruct logs before rethrowing.
 */
using System;

namespace GalviRen.Interface
{
    public class Cs905i : CSInterface
    {
        public struct Cs905t
        {
            public Baset B;                 //基本送信パラメーター
            public Int16 SendCompany;       //メール送信先会社
            public Int16 SendShop;          //メール送信先事業所
            public int SendUser;            //メール送信先者
            public string SendId;           //メール送信ＩＤ
            public string SendText;         //メール送信先メッセージ表示域
            public string SendMessage;      //デフォルトメッセージ　イエス・ノー形式
        }

        public struct Cs905h
        {
            public Baseh B;                 //基本受信パラメーター
        }
        public Cs905t t;
        public Cs905h h;

        /// <summary>
        /// Cs905tToString 送信データ作成
        /// </summary>
        /// <returns>送信文字列</returns>
        public System.Text.StringBuilder Cs905tToString()
        {
            System.Text.StringBuilder buf = new System.Text.StringBuilder("");
            try
            {
                buf.Append(base.BasetToString(t.B));
                // Six fields follow the header, each closed by Global.SplitChar, in the order
                // Cs905tToStruct reads them.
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
                throw ex;
            }
        }

        /// <summary>
        /// Cs905tToStruct パケット受け取り
        /// </summary>
        /// <param name="arrivalData">パケット文字列</param>
        public void Cs905tToStruct(System.Text.StringBuilder arrivalData)
        {
            try
            {
                string packetString = arrivalData.ToString();
                string[] datas = packetString.Split('\t');
                int fieldCount = 0;
                t.B = BasetToStruct(ref datas, ref fieldCount);
                // Convert.ToInt16 throws on blank or non-numeric text and on values outside the
                // Int16 range, so a present but blank send company fails the whole parse. Only a
                // packet that ends before this field gives 0.
                t.SendCompany = datas.Length == fieldCount ? (Int16)0 : System.Convert.ToInt16(datas[fieldCount++]);
                t.SendShop = datas.Length == fieldCount ? (Int16)0 : System.Convert.ToInt16(datas[fieldCount++]);
                t.SendUser = datas.Length == fieldCount ? 0 : System.Convert.ToInt32(datas[fieldCount++]);
                // The three text fields are trimmed of surrounding white space on receipt, so
                // padding added by the sender does not survive.
                t.SendId = datas.Length == fieldCount ? "" : datas[fieldCount++].Trim();
                t.SendText = datas.Length == fieldCount ? "" : datas[fieldCount++].Trim();
                t.SendMessage = datas.Length == fieldCount ? "" : datas[fieldCount++].Trim();
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Cs905hToString レスポンス作成
        /// </summary>
        /// <returns>レスポンス文字列</returns>
        public System.Text.StringBuilder Cs905hToString()
        {
            System.Text.StringBuilder buf = new System.Text.StringBuilder();
            try
            {
                buf.Append(base.BasehToString(h.B));
                return buf;
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Cs905hToStruct レスポンス分解
        /// </summary>
        public Cs905i.Cs905h Cs905hToStruct(string response)
        {
            try
            {
                string packetString = response.ToString();
                string[] datas = packetString.Split('\t');
                int fieldCount = 0;
                h.B = BasehToStruct(ref datas, ref fieldCount);
                // Returns a copy of h, because Cs905h is a struct; changes to the returned value
                // do not reach this instance's h.
                return h;
            }
            catch (System.Exception ex)
            {
                Common.Bf.Errorlog(ex);
                throw ex;
            }
        }
    }
}
