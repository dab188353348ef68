/*
 * Converts a request that carries only the base header, and a reply made of a base header plus a
 * counted list of log records, to and from delimited text. Fields t and h hold the request and
 * reply; the ToString methods read them and the ToStruct methods overwrite them. Log records are
 * written and parsed by an LSystemLog instance. The running index cx is shared between the header
 * parse and each record parse, so records are read back to back.
 */
using System;
using System.Text;
using GalviRen.Common;
using GalviRen.Data;

namespace GalviRen.Interface
{
    //---------------------------------------------------------------------
    // デバッグデータ取得要求
    //---------------------------------------------------------------------
    public class Dv010i : CSInterface
    {
        public Dv010i()
        {
        }

        //------------------------------------------------
        //  送信データ作成Function
        //------------------------------------------------
        public StringBuilder Dv010tToString()
        {
            StringBuilder wk = new StringBuilder("");

            try
            {
                wk.Append(BasetToString(t.B));
                return (wk);
            }
            catch (Exception)
            {
                // These catch blocks only rethrow, so errors here reach the caller without passing
                // through Bf.Errorlog.
                throw;
            }
        }

        //------------------------------------------------
        //  送信データ設定Function
        //------------------------------------------------
        public void Dv010tToStruct(StringBuilder arrivalData)
        {
            try
            {
                string[] array;
                int cx;

                String dataString = arrivalData.ToString();
                array = dataString.Split('\t');
                cx = 0;
                t.B = BasetToStruct(ref array, ref cx);
            }
            catch (Exception)
            {
                throw;
            }
        }

        //------------------------------------------------
        //  送信データ作成Function
        //------------------------------------------------
        public StringBuilder Dv010hToString()
        {
            StringBuilder wk = new StringBuilder();
            LSystemLog log = new LSystemLog();

            try
            {
                wk.Append(BasehToString(h.B));
                wk.Append(h.LogCount + Global.SplitChar);								//ログ数

                // Writes LogCount records from h.Log, so h.Log needs at least that many entries;
                // each record's text comes from LSystemLog.FToString.
                for (int cx = 0; cx < h.LogCount; cx++)
  					{
                  wk.Append(log.FToString(h.Log[cx]));
					}
                return (wk);
            }
            catch (Exception)
            {
                throw;
            }
        }

        //------------------------------------------------
        //  送信データ設定Function
        //------------------------------------------------
        public Dv010h Dv010hToStruct(string response)
        {
            LSystemLog log = new LSystemLog();

            try
            {
                string[] array;
                int cx;

                array = response.ToString().Split('\t');
                cx = 0;
                h.B = BasehToStruct(ref array, ref cx);
                // Log records are read only when the trimmed result type is empty or W; otherwise
                // only the header is new.
                if (h.B.ResultType.Trim() == "" || h.B.ResultType.Trim() == "W")
                {
                    h.LogCount = array.Length == cx ? 0 : Convert.ToInt32(array[cx++]);
                    // The clamp counts the pieces remaining, not whole records, so it only caps
                    // LogCount at the number of pieces left after the count.
                    h.LogCount = Math.Max(0, Math.Min(h.LogCount, array.Length - cx));
                    for (int cx2 = 0; cx2 < h.LogCount; cx2++)
                    {
                        // StringToF gets the whole response and the shared index cx, so each
                        // record starts where the previous one stopped.
                        log.StringToF(response, ref cx);
                        // h.Log grows by one slot per record, and Array.Resize creates the array
                        // when h.Log is null. With LogCount 0 the loop is skipped and h.Log keeps
                        // its earlier contents.
                        Array.Resize(ref h.Log, cx2 + 1);
                        h.Log[cx2] = log.F;
                    }
                    return h;
                }

                return h;
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Request state; Dv010tToStruct replaces only its header.
        /// </summary>
        public Dv010t t = new Dv010t();				//ヘッダ

        //-------------------------------------------------
        // 戻り値構造体
        //-------------------------------------------------
        public Dv010h h = new Dv010h();				//ヘッダ
        /// <summary>
        /// After a parse with an empty or W result, Log holds LogCount records.
        /// </summary>
        public struct Dv010h
        {
            public Baseh B;
            public int LogCount;								//ログ数
            public LSystemLog.StructLSystemLog[] Log;
        }

        //-------------------------------------------------
        //  送信構造体
        //-------------------------------------------------
        public struct Dv010t
        {
            public Baset B;
        }
    }
}
