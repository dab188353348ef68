/*
 * Turns a request made of a base header, a user string and a counted list of numbered query
 * strings into delimited text and back, and does the same for a reply made of a base header and a
 * counted list of error numbers. The request lives in field t and the reply in field h. Each
 * ToString method reads one of them and each ToStruct method overwrites it in place, so a sender
 * fills t before calling Bs000tToString and a receiver reads t after Bs000tToStruct. Every field
 * is written with a trailing Global.SplitChar, and the parsers split on a tab and walk the pieces
 * with one running index.
 */
using System;
using System.Text;
using GalviRen.Common;
using GalviRen.Data;

namespace GalviRen.Interface
{
    //------------------------------------
    //  在庫照会要求
    //------------------------------------
    public class Bs000i : CSInterface
    {
        //---------------------------------------------------
        //  構造体定義
        //---------------------------------------------------
        public struct Bs000t
        {
            public Baset B;
            public string User;
            public int Count;
            /// <summary>
            /// Only the first Count entries are written; Bs000tToStruct allocates this array to
            /// exactly the clamped count.
            /// </summary>
            public QueryStock[] Query;
        }
        /// <summary>
        /// One numbered query entry, carried as two consecutive fields with QueryNo first.
        /// </summary>
        public struct QueryStock
        {
            public int QueryNo;
            public string Query;
        }
        public struct Bs000h
        {
            public Baseh B;
            public int ErrorCount;
            public int[] ErrorNo;
        }
        public Bs000i()
        {
        }

        //------------------------------------------------
        //  送信データ作成Function
        //------------------------------------------------
        public StringBuilder Bs000tToString()
        {
            StringBuilder wk = new StringBuilder("");

            try
            {
                wk.Append(BasetToString(t.B));
                wk.Append(t.User + Global.SplitChar);
                wk.Append(t.Count + Global.SplitChar);
                // The loop goes by t.Count, so Query must hold at least Count entries when this
                // runs; the order here (count, then QueryNo and Query for each entry) must match
                // Bs000tToStruct.
                for (int cx = 0; cx < t.Count; cx++)
                {
                    wk.Append(t.Query[cx].QueryNo + Global.SplitChar);
                    wk.Append(t.Query[cx].Query + Global.SplitChar);
                }

                return (wk);
            }
            catch (Exception e)
            {
                Bf.Errorlog(e);
                // The exception goes to Bf.Errorlog first, and the bare throw then rethrows it
                // with its original stack trace.
                throw;
            }
        }

        //------------------------------------------------
        //  送信データ設定Function
        //------------------------------------------------
        public void Bs000tToStruct(StringBuilder arrivalData)
        {
            try
            {
                string[] array;
                int cx, cx2;

                String dataString = arrivalData.ToString();
                array = dataString.Split('\t');
                cx = 0;
                // The base header comes first, and reading resumes at whatever index the header
                // parser leaves in cx.
                t.B = BasetToStruct(ref array, ref cx);
                // A field past the end of the array reads as an empty string or zero instead of
                // throwing, but a present non-numeric piece still makes Convert.ToInt32 throw.
                t.User = array.Length == cx ? "" : array[cx++];
                t.Count = array.Length == cx ? 0 : Convert.ToInt32(array[cx++]);
                // Clamps the declared count to the pairs actually present. With Count 5 and three
                // pieces left, 3/2 gives 1, so only one entry is read; a negative count becomes 0.
                t.Count = Math.Max(0, Math.Min(t.Count, (array.Length - cx) / 2));
                t.Query = new Bs000i.QueryStock[t.Count];
                for (cx2 = 0; cx2 < t.Count; cx2++)
                {
                    t.Query[cx2].QueryNo = array.Length == cx ? 0 : Convert.ToInt32(array[cx++]);
                    t.Query[cx2].Query = array.Length == cx ? "" : array[cx++];
                }
            }
            catch (Exception e)
            {
                // The raw text goes to the log along with the exception, so the failing input can
                // be seen.
                Bf.Errorlog(e,"Data=" + arrivalData.ToString());
                throw;
            }
        }

        //------------------------------------------------
        //  送信データ作成Function
        //------------------------------------------------
        public StringBuilder Bs000hToString()
        {
            StringBuilder wk = new StringBuilder();

            try
            {
                wk.Append(BasehToString(h.B));
                wk.Append(h.ErrorCount + Global.SplitChar);								//エラー数
                for (int cx = 0; cx < h.ErrorCount; cx++)
                {
                    wk.Append(h.ErrorNo[cx] + Global.SplitChar);						//エラー番号
                }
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
        public Bs000h Bs000hToStruct(string response)
        {
            try
            {
                string[] array;
                int cx;

                array = response.Split('\t');
                cx = 0;
                h.B = BasehToStruct(ref array, ref cx);
                // Body fields are parsed only when the trimmed result type is empty or W. For any
                // other result, ErrorCount and ErrorNo keep the values they held from earlier use
                // of h.
                if (h.B.ResultType.Trim() == "" || h.B.ResultType.Trim() == "W")
                {
                    h.ErrorCount = array.Length == cx ? 0 : Convert.ToInt32(array[cx++]);
                    // Caps the count at the pieces left: a count of 4 with two pieces remaining
                    // yields 2.
                    h.ErrorCount = Math.Max(0, Math.Min(h.ErrorCount, array.Length - cx));
                    h.ErrorNo = new int[h.ErrorCount];
                    for (int cx2 = 0; cx2 < h.ErrorCount; cx2++)
                    {
                        h.ErrorNo[cx2] = array.Length == cx ? 0 : Convert.ToInt32(array[cx++]);
                    }
                    // Returns a copy of the struct h; the field itself keeps the same values.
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
        public Bs000t t = new Bs000t();					                    //ヘッダ
        //---------------------------------------------------
        //  戻り値構造体
        //---------------------------------------------------
        public Bs000h h = new Bs000h();					                    //ヘッダ
    }
}
