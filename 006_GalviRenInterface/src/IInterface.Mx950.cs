/*
 * Converts a request made of the base header and one mode value, and a reply made of the base
 * header alone, to and from delimited text. The request is held in field t and the reply in field
 * h. The ToString methods read them and the ToStruct methods overwrite them in place. Parsing
 * splits on a tab and uses a running index cx, which the base header parser receives by reference.
 */
using System;
using System.Text;
using GalviRen.Common;
using GalviRen.Data;

namespace GalviRen.Interface
{
    //---------------------------------------------------------------------
    //  災害情報取得要求
    //---------------------------------------------------------------------
    public class Mx950i : CSInterface
    {
        public Mx950i()
        {
        }

        //------------------------------------------------
        //  送信データ作成Function
        //------------------------------------------------
        public StringBuilder Mx950tToString()
        {
            StringBuilder wk = new StringBuilder("");

            try
            {
                wk.Append(BasetToString(t.B));
                // Mode is the only body field; it is written right after the header, where
                // Mx950tToStruct reads it back.
                wk.Append(t.Mode + Global.SplitChar);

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
        public void Mx950tToStruct(StringBuilder arrivalData)
        {
            try
            {
                string[] array;
                int cx;

                String dataString = arrivalData.ToString();
                array = dataString.Split('\t');
                cx = 0;
                t.B = BasetToStruct(ref array, ref cx);
                // If the text ends after the header, Mode becomes 0; a non-numeric piece makes
                // Convert.ToInt32 throw.
                t.Mode = array.Length == cx ? 0 : Convert.ToInt32(array[cx++]);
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
        public StringBuilder Mx950hToString()
        {
            StringBuilder wk = new StringBuilder();

            try
            {
                // The reply has no body, so its text is just the base header.
                wk.Append(BasehToString(h.B));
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
        public Mx950h Mx950hToStruct(string response)
        {
            IReserve id = new IReserve();

            try
            {
                string[] array;
                int cx;

                array = response.Split('\t');
                cx = 0;
                h.B = BasehToStruct(ref array, ref cx);
                // Both branches return h after the header parse, so the result type does not
                // change what is read.
                if (h.B.ResultType.Trim() == "" || h.B.ResultType.Trim() == "W")
                {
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
        public Mx950t t = new Mx950t();					//ヘッダ
        //---------------------------------------------------
        //  戻り値構造体
        //---------------------------------------------------
        public Mx950h h = new Mx950h();					//ヘッダ
        /// <summary>
        /// The reply carries nothing beyond the shared header.
        /// </summary>
        public struct Mx950h
        {
            public Baseh B;
        }
        //---------------------------------------------------
        //  送信構造体
        //---------------------------------------------------
        public struct Mx950t
        {
            public Baset B;
            public int Mode;										//モード
        }
    }
}
