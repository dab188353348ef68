/*
 * Converts a request made of the base header plus four numeric settings, and a reply made of the
 * base header plus one IOrderDetail record, to and from delimited text. Fields t and h hold the
 * request and reply; the ToString methods read them and the ToStruct methods overwrite them. The
 * reply record is written by IOrderDetail.FieldsToString and read by IOrderDetail.StringToFields.
 * StringToFields takes the whole response and the shared index cx, so it continues right after the
 * header.
 */
using System;
using System.Text;
using GalviRen.Common;
using GalviRen.Data;

namespace GalviRen.Interface
{
    //------------------------------------
    // 出荷指示要求データクラス
    //------------------------------------
    public class Rx030i : CSInterface
    {
        public Rx030i()
        {
        }

        //------------------------------------------------
        //  送信データ作成Function
        //------------------------------------------------
        public StringBuilder Rx030tToString()
        {
            StringBuilder wk = new StringBuilder("");

            try
            {
                wk.Append(BasetToString(t.B));
                // The order First, DStatus, Open, Sort must match Rx030tToStruct exactly, or every
                // later field lands in the wrong member.
                wk.Append(t.First + Global.SplitChar);
                wk.Append(t.DStatus + Global.SplitChar);
                wk.Append(t.Open + Global.SplitChar);
                wk.Append(t.Sort + Global.SplitChar);
                return (wk);
            }
            catch (Exception e)
            {
                Bf.Errorlog(e);
                throw;
            }
        }

        //------------------------------------------------
        //  送信データ設定Function
        //------------------------------------------------
        public void Rx030tToStruct(StringBuilder arrivalData)
        {
            try
            {
                string[] array;
                int cx;

                String dataString = arrivalData.ToString();
                array = dataString.Split('\t');
                cx = 0;
                t.B = BasetToStruct(ref array, ref cx);
                // First and DStatus are 16-bit, so values outside -32768 to 32767 make
                // Convert.ToInt16 throw OverflowException; any field past the end of the text
                // reads as 0.
                t.First = array.Length == cx ? (short)0 : Convert.ToInt16(array[cx++]);
                t.DStatus = array.Length == cx ? (short)0 : Convert.ToInt16(array[cx++]);
                t.Open = array.Length == cx ? 0 : Convert.ToInt32(array[cx++]);
                t.Sort = array.Length == cx ? 0 : Convert.ToInt32(array[cx++]);
            }
            catch (Exception e)
            {
                Bf.Errorlog(e);
                throw;
            }
        }

        //------------------------------------------------
        //  送信データ作成Function
        //------------------------------------------------
        public StringBuilder Rx030hToString()
        {
            StringBuilder wk = new StringBuilder();
            IOrderDetail id = new IOrderDetail();

            try
            {
                wk.Append(BasehToString(h.B));
                // h.Detail is a single struct and no count is written before it, so the reply text
                // always carries one detail record.
                wk.Append(id.FieldsToString(h.Detail));
                return (wk);
            }
            catch (Exception e)
            {
                Bf.Errorlog(e);
                throw;
            }
        }

        //------------------------------------------------
        //  送信データ設定Function
        //------------------------------------------------
        public Rx030h Rx030hToStruct(string response)
        {
            IOrderDetail id = new IOrderDetail();

            try
            {
                string[] array;
                int cx;

                array = response.Split('\t');
                cx = 0;
                h.B = BasehToStruct(ref array, ref cx);
                // Detail is read only when the trimmed result type is empty or W. For other
                // results h.Detail keeps its earlier value, and only the header is new.
                if (h.B.ResultType.Trim() == "" || h.B.ResultType.Trim() == "W")
                {
                    // cx is passed by reference, so the detail parse begins exactly where the
                    // header parse stopped.
                    h.Detail = id.StringToFields(response, ref cx);
                    return h;
                }

                return h;
            }
            catch (Exception e)
            {
                Bf.Errorlog(e);
                throw;
            }
        }
        //---------------------------------------------------
        //  Structure definition
        //---------------------------------------------------
        public Rx030t t = new Rx030t();											//ヘッダ
        //---------------------------------------------------
        //  戻り値構造体
        //---------------------------------------------------
        public Rx030h h = new Rx030h();											//ヘッダ
        public struct Rx030h
        {
            public Baseh B;
            public IOrderDetail.StructIOrderDetail Detail;
        }
        public struct Rx030t
        {
            public Baset B;
            public short First;								// First only
            public short DStatus;								// Reserve
            public int Open;										// オープン値
            public int Sort;										// 開始位置
        }
    }
}
