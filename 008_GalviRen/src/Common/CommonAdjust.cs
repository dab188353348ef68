/*
 * Converts a set of amounts to and from one '~'-delimited string. ToStringData writes thirteen
 * positional fields. ToStructData reads them back by position and recomputes the combined Total,
 * Accept and Oturi. Both methods log exceptions through Bf.Errorlog instead of throwing.
 */
using System;

namespace GalviRen.Common
{
    public class CommonAdjust
    {
        /// <summary>
        /// Amounts are grouped by the suffixes G, C, K and R. ToStringData does not write Adjust,
        /// Total, Accept, Oturi, AcceptC or AcceptR, and ToStructData derives the unsuffixed totals
        /// by summing the suffixed ones.
        /// </summary>
        public struct AMount
        {
            public int Adjust;
            public long Total;
            public long Accept;
            public long Oturi;
            public long TotalG;
            public long AcceptG;
            public long OturiG;
            public int AdjustC;
            public long TotalC;
            public long AcceptC;
            public int AdjustK;
            public long TotalK;
            public long AcceptK;
            public long OturiK;
            public int CustNo;
            public long TotalR;
            public long AcceptR;
        }

        /// <summary>
        /// データ領域を文字列に置き換え
        /// </summary>
        /// <param Name="kingaku"></param>
        /// <returns>データ文字列</returns>
        public string ToStringData(AMount kingaku)
        {
            try
            {
                string result = "";
                result = "";

                // The order of these lines fixes the positions ToStructData reads. For example,
                // TotalG=1000, AcceptG=1500, OturiG=500, TotalC=200, CustNo=7 and TotalR=300, with
                // everything else zero, give "1000~1500~500~0~200~0~0~0~0~7~300~0~0~".
                result = result + kingaku.TotalG + "~";
                result = result + kingaku.AcceptG + "~";
                result = result + kingaku.OturiG + "~";
                result = result + kingaku.AdjustC + "~";
                result = result + kingaku.TotalC + "~";
                result = result + kingaku.AdjustK + "~";
                result = result + kingaku.TotalK + "~";
                result = result + kingaku.AcceptK + "~";
                result = result + kingaku.OturiK + "~";
                result = result + kingaku.CustNo + "~";
                result = result + kingaku.TotalR + "~";
                // These two constant zero fields fill positions 11 and 12, which ToStructData
                // never reads.
                result = result + "0~";
                result = result + "0~";

                return result;
            }
            catch (System.Exception ex)
            {
                Bf.Errorlog(ex, "CommonAdjust.ToStringData");
                return "";
            }
        }

        /// <summary>
        /// データ領域を構造体に置き換え
        /// </summary>
        /// <param Name="detail"></param>
        /// <returns>データ構造体(AMount)</returns>
        public AMount ToStructData(string detail)
        {
            AMount result = new AMount();
            try
            {
                // Blank input returns the all-zero struct. A null string throws inside the try, is
                // logged, and also returns the zero struct.
                if (detail.Trim() == "") return result;

                // The trailing '~' adds an empty last element that is never read. Input with fewer
                // than eleven fields throws on the index, is logged, and returns only the fields
                // set before the failure, with no totals.
                string[] dt = detail.Split('~');

                result.TotalG = Bf.ToInt64(dt[0]);
                result.AcceptG = Bf.ToInt64(dt[1]);
                result.OturiG = Bf.ToInt64(dt[2]);
                result.AdjustC = Bf.ToInt32(dt[3]);
                result.TotalC = Bf.ToInt64(dt[4]);
                // Position 4 supplies both TotalC and AcceptC, and position 10 below supplies both
                // TotalR and AcceptR.
                result.AcceptC = Bf.ToInt64(dt[4]);
                result.AdjustK = Bf.ToInt32(dt[5]);
                result.TotalK = Bf.ToInt64(dt[6]);
                result.AcceptK = Bf.ToInt64(dt[7]);
                result.OturiK = Bf.ToInt64(dt[8]);
                result.CustNo = Bf.ToInt32(dt[9]);
                result.TotalR = Bf.ToInt64(dt[10]);
                result.AcceptR = Bf.ToInt64(dt[10]);

                // Using the example string: Total = 1000+200+300+0 = 1500, Accept = 1500+200+300+0
                // = 2000, and Oturi = 500+0 = 500.
                result.Total = result.TotalG + result.TotalC + result.TotalR + result.TotalK;
                result.Accept = result.AcceptG + result.AcceptC + result.AcceptR + result.AcceptK;
                result.Oturi = result.OturiG + result.OturiK;

                return result;
            }
            catch (System.Exception ex)
            {
                Bf.Errorlog(ex, "CommonAdjust.ToStructData");
                return result;
            }
        }
    }
}
