/*
 * Parses request strings shaped like a code, a slash, then comma-separated pairs of two
 * dash-separated numbers. CheckRequest compares the sum of each pair's second number with an
 * expected total, while EditRequest looks the code up in LCodebook and renders each pair as a
 * label and a formatted count.
 */
using System;

namespace GalviRen
{
    public class RequestHandle
    {
        public bool CheckRequest(Int16 company, string request, int allCount)
        {
            try
            {
                // The text before the first slash is ignored here; a request with no slash, or a
                // pair with no dash, raises IndexOutOfRangeException, which the catch rethrows.
                string[] tmp = request.Split('/');
                string[] subTMP = tmp[1].Split(',');
                int sum = 0;
                for (int i = 0; i < subTMP.Length; i++)
                {
                    string[] subTMP1 = subTMP[i].Split('-');
                    sum += GalviRen.Common.Bf.ToInt32(subTMP1[1]);
                }
                // Example: "3/2-10,1-5" sums 10 and 5 to 15, so only an allCount of 15 returns
                // true.
                if (allCount != sum) return (false);
                return (true);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public string EditRequest(Int16 company, string request)
        {
            try
            {
                if (request == null || request == "")
                {
                    return "";
                }
                string result = "";
                string[] tmp = request.Split('/');
                string[] subTMP = tmp[1].Split(',');
                string subText = "";
                Int32 q = 0;
                Int32 c = 0;
                GalviRen.Data.LCodebook code = new GalviRen.Data.LCodebook();
                // The lookup uses category 180 with the leading number; on a miss the method
                // returns an error text instead of throwing, so callers get a string either way.
                if (!code.Get(company, 180, GalviRen.Common.Bf.ToInt32(tmp[0])))
                {
                    return ("LCodebook Not Found.180-" + tmp[0]);
                };
                for (int i = 0; i < subTMP.Length; i++)
                {
                    string[] subTMP1 = subTMP[i].Split('-');
                    q = GalviRen.Common.Bf.ToInt32(subTMP1[0]);
                    c = GalviRen.Common.Bf.ToInt32(subTMP1[1]);
                    string[] sting2 = code.F.X1.Split('/');
                    for (int j = 0; j < sting2.Length; j++)
                    {
                        // q is a 1-based position in the slash-separated X1 list, and the label is
                        // that entry's first comma field with every B removed.
                        if (j + 1 == q)
                        {
                            string[] dom = sting2[j].Split(',');
                            subText = dom[0].Replace("B", "");
                            break;
                        }
                    }
                    if (result != "") result += " / ";
                    // Example: with X1 "B1,x/B2,y" and request "3/2-1500", the result is "2×1,500"
                    // under a culture that groups digits with commas.
                    result = result + subText + "×" + c.ToString("###,##0");
                }
                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
