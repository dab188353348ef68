/*
 * Handles an exchange whose request is only the common header and whose reply carries a start
 * position, a count, that many query strings and a key. Cs970hToString writes h.QueryCount entries
 * of h.Query, so h.Query must hold at least that many. Cs970hToStruct reads the count, rejects any
 * count that cannot fit in the remaining fields with a FormatException, and resizes h.Query one
 * slot per query. The reply body is parsed only when the header's ResultType trims to "0" or "W".
 */
namespace GalviRen.Interface
{
    public class Cs970i : CSInterface
    {
        public struct Cx970t
        {
            public Baset B;             //基本送信パラメーター
        }

        public struct Cx970h
        {
            public Baseh B;		        //基本受信パラメーター
            public int Load;            //開始位置
            public int QueryCount;		//取得結果数
            public string[] Query;		//取得結果SQL
            public string Key;
        }

        //送受信データ
        public Cs970i.Cx970t t;
        public Cs970i.Cx970h h;

        /// <summary>
        /// Starts h.Query as an empty array, so the resize in Cs970hToStruct has an array to grow
        /// and a reply with QueryCount 0 writes nothing from it.
        /// </summary>
        public Cs970i()
	    {
            h.Query = new string[0];
	    }

        /// <summary>
        /// Cx970tToString 送信伝票データ取得sql指示
        /// </summary>
        /// <returns>sql指示文字列</returns>
        public System.Text.StringBuilder Cx970tToString()
        {
            System.Text.StringBuilder buf = new System.Text.StringBuilder("");
            try
            {
                buf.Append(BasetToString(t.B));
                return buf;
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Cs970tToStruct パケット受け取り
        /// </summary>
        /// <param name="arrivalData">パケット文字列</param>
        public void Cs970tToStruct(System.Text.StringBuilder arrivalData)
        {
            try
            {
                string packetString = arrivalData.ToString();
                string[] datas = packetString.Split('\t');
                int fieldCount = 0;
                t.B = BasetToStruct(ref datas, ref fieldCount);
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Cs970hToString レスポンス作成
        /// </summary>
        /// <returns>レスポンス文字列</returns>
        public System.Text.StringBuilder Cs970hToString()
        {
            System.Text.StringBuilder buf = new System.Text.StringBuilder();
            try
            {
                buf.Append(base.BasehToString(h.B));
                buf.Append(h.Load.ToString() + GalviRen.Common.Global.SplitChar);
                buf.Append(h.QueryCount.ToString() + GalviRen.Common.Global.SplitChar);
                // Loops to h.QueryCount, not h.Query.Length, so a count larger than the array
                // throws IndexOutOfRangeException.
                for (int i = 0; i < h.QueryCount; i++)
                {
                    buf.Append(h.Query[i] + GalviRen.Common.Global.SplitChar);
                }
                buf.Append(h.Key + Common.Global.SplitChar);
                return buf;
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Cs970hToStruct レスポンス分解
        /// </summary>
        public Cs970i.Cx970h Cs970hToStruct(string response)
        {
            try
            {
                string packetString = response.ToString();
                string[] datas = packetString.Split('\t');
                int fieldCount = 0;
                h.B = BasehToStruct(ref datas, ref fieldCount);
                // For any other ResultType, Load, QueryCount, Query and Key are left as they were
                // before this call.
                if (h.B.ResultType.Trim() == "0" || h.B.ResultType.Trim() == "W")
                {
                    h.Load = datas.Length == fieldCount ? 0 : System.Convert.ToInt32(datas[fieldCount++]);
                    h.QueryCount = datas.Length == fieldCount ? 0 : System.Convert.ToInt32(datas[fieldCount++]);
                    // The count may not exceed the fields left after it. For example, 9 split
                    // fields with fieldCount at 6 allow at most 3 queries, and with exactly 3 the
                    // Key read runs past the end and becomes "".
                    if (h.QueryCount < 0 || h.QueryCount > datas.Length - fieldCount)
                    {
                        throw new System.FormatException("QueryCount is out of range: " + h.QueryCount.ToString());
                    }
                    int cnt = 0;
                    while (cnt < h.QueryCount)
                    {
                        // The array is resized to one element per query read, so after the loop
                        // its length equals QueryCount whenever QueryCount is positive.
                        System.Array.Resize(ref h.Query, cnt + 1);
                        h.Query[cnt] = datas.Length == fieldCount ? "" : datas[fieldCount++];
                        cnt++;
                    }
                    h.Key = datas.Length == fieldCount ? "" : datas[fieldCount++];
                }
                return h;
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }

    }
}
