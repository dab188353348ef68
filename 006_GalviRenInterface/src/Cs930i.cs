/*
 * Packs and unpacks a request carrying an ID, a memo, two text values and six integer values, plus
 * a reply that holds only the common header. Cs930tToString writes the header and then these ten
 * fields in declaration order, and Cs930tToStruct reads them back in that order. Text fields are
 * trimmed when read and numbers go through Convert.ToInt32. Each method logs failures through
 * Bf.Errorlog before rethrowing.
 */
using System;

namespace GalviRen.Interface
{
    public class Cs930i : CSInterface
    {
        public struct Cs930t
        {
            public Baset B;			//基本送信パラメーター
            public Int32 Id;		//ＩＤ
            public string Memo;		//ＳＱＬ取得時・申込伝知時備考
            public string DataX1;			
            public string DataX2;			
            public Int32 Dataint1;			
            public Int32 Dataint2;			
            public Int32 Dataint3;			
            public Int32 Dataint4;			
            public Int32 Dataint5;			
            public Int32 Dataint6;			
        }

        public struct Cs930h
        {
            public Baseh B;	//基本受信パラメーター
        }
        public Cs930t t;
        public Cs930h h;

        /// <summary>
        /// Cs930tToString 送信伝票データ取得sql指示
        /// </summary>
        /// <returns>sql指示文字列</returns>
        public System.Text.StringBuilder Cs930tToString()
        {
            System.Text.StringBuilder buf = new System.Text.StringBuilder("");
            try
            {
                buf.Append(base.BasetToString(t.B));
                // Ten fields follow the header, each closed by Global.SplitChar. Memo, DataX1 and
                // DataX2 are written untrimmed, and a null one becomes an empty field.
                buf.Append(t.Id.ToString() + GalviRen.Common.Global.SplitChar);
                buf.Append(t.Memo + GalviRen.Common.Global.SplitChar);
                buf.Append(t.DataX1 + GalviRen.Common.Global.SplitChar);
                buf.Append(t.DataX2 + GalviRen.Common.Global.SplitChar);
                buf.Append(t.Dataint1.ToString() + GalviRen.Common.Global.SplitChar);
                buf.Append(t.Dataint2.ToString() + GalviRen.Common.Global.SplitChar);
                buf.Append(t.Dataint3.ToString() + GalviRen.Common.Global.SplitChar);
                buf.Append(t.Dataint4.ToString() + GalviRen.Common.Global.SplitChar);
                buf.Append(t.Dataint5.ToString() + GalviRen.Common.Global.SplitChar);
                buf.Append(t.Dataint6.ToString() + GalviRen.Common.Global.SplitChar);
                return buf;
            }
            catch (System.Exception ex)
            {
                Common.Bf.Errorlog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Cs930tToStruct パケット受け取り
        /// </summary>
        /// <param name="arrivalData">パケット文字列</param>
        public void Cs930tToStruct(System.Text.StringBuilder arrivalData)
        {
            try
            {
                string packetString = arrivalData.ToString();
                string[] datas = packetString.Split('\t');
                int fieldCount = 0;
                t.B = BasetToStruct(ref datas, ref fieldCount);
                // A field missing because the packet ended gives 0 or "", but a field that is
                // present and empty throws from Convert.ToInt32. The sender must therefore write
                // every integer, as Cs930tToString does with ToString.
                t.Id = datas.Length == fieldCount ? 0 : System.Convert.ToInt32(datas[fieldCount++]);
                // Trimming means leading or trailing spaces written by Cs930tToString do not come
                // back, so a round trip is exact only for text without them.
                t.Memo = datas.Length == fieldCount ? "" : datas[fieldCount++].Trim();
                t.DataX1 = datas.Length == fieldCount ? "" : datas[fieldCount++].Trim();
                t.DataX2 = datas.Length == fieldCount ? "" : datas[fieldCount++].Trim();
                // The six integers are read in order from Dataint1 to Dataint6. For example, a
                // packet ending after Dataint2 leaves Dataint3 to Dataint6 at 0.
                t.Dataint1 = datas.Length == fieldCount ? 0 : System.Convert.ToInt32(datas[fieldCount++]);
                t.Dataint2 = datas.Length == fieldCount ? 0 : System.Convert.ToInt32(datas[fieldCount++]);
                t.Dataint3 = datas.Length == fieldCount ? 0 : System.Convert.ToInt32(datas[fieldCount++]);
                t.Dataint4 = datas.Length == fieldCount ? 0 : System.Convert.ToInt32(datas[fieldCount++]);
                t.Dataint5 = datas.Length == fieldCount ? 0 : System.Convert.ToInt32(datas[fieldCount++]);
                t.Dataint6 = datas.Length == fieldCount ? 0 : System.Convert.ToInt32(datas[fieldCount++]);
            }
            catch (System.Exception ex)
            {
                Common.Bf.Errorlog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Cs930hToString レスポンス作成
        /// </summary>
        /// <returns>レスポンス文字列</returns>
        public System.Text.StringBuilder Cs930hToString()
        {
            System.Text.StringBuilder buf = new System.Text.StringBuilder();
            try
            {
                buf.Append(base.BasehToString(h.B));
                return buf;
            }
            catch (System.Exception ex)
            {
                Common.Bf.Errorlog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Cs930hToStruct レスポンス分解
        /// </summary>
        public Cs930i.Cs930h Cs930hToStruct(string response)
        {
            try
            {
                string packetString = response.ToString();
                string[] datas = packetString.Split('\t');
                int fieldCount = 0;
                h.B = BasehToStruct(ref datas, ref fieldCount);
                // Returns a copy of the struct h, while h itself also keeps the parsed header.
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
