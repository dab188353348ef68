/*
 * Packs a per-unit scrap adjustment record (weight, centimetre and container totals, scrap and
 * change amounts) into a tilde-separated string and parses it back. ToStringData writes nine
 * fields in a fixed order followed by four zero placeholders, and ToStructData reads them by the
 * same positions, so the two methods must change together. The overall Adjust, Total, Accept and
 * Oturi fields are never stored; the last three are recomputed from the per-unit parts on reading.
 */
using System;
using System.Windows.Forms;

namespace GalviRen.Common
{
    /// <summary>
    /// ｱｼｽﾄ商品の屑調整クラス
    /// </summary>
    public class CommonAdjust
    {
        /// <summary>
        /// 屑調整項目を文字列に変換する
        /// </summary>
        /// <param name="kingaku"></param>
        /// <returns></returns>
        public string ToStringData(AMount kingaku)
        {
            try
            {
                string data = "";

                //ｸﾞﾗﾑ分
                data = "";
                // Each value is followed by "~", so the string ends with a separator; for example
                // TotalG 100, AcceptG 80 and OturiG 20 start the string as "100~80~20~".
                data += kingaku.TotalG + "~";
                data += kingaku.AcceptG + "~";
                data += kingaku.OturiG + "~";

                //ｾﾝﾁﾒｰﾄﾙ分
                data += kingaku.AdjustC + "~";
                data += kingaku.TotalC + "~";

                //ｺﾝﾃﾅ分
                data += kingaku.AdjustK + "~";
                data += kingaku.TotalK + "~";
                data += kingaku.AcceptK + "~";
                data += kingaku.OturiK + "~";

                // Positions 9 to 12 are always written as zero and ToStructData does not read
                // them.
                data += "0~";
                data += "0~";
                data += "0~";
                data += "0~";

                return data;
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex, "CommonAdjust.ToStringData");
                return "";
            }
        }

        /// <summary>
        /// 文字列を屑調整項目に変換する
        /// </summary>
        /// <param name="detail"></param>
        /// <returns></returns>
        public AMount ToStructData(string detail)
        {
            AMount kingaku = new AMount();

            try
            {
                // A blank string gives an all-zero record instead of reaching the split.
                if (detail.Trim() == "")
                {
                    return kingaku;
                }

                // A string with fewer than nine fields throws while indexing, and the catch
                // returns the record with only the fields filled so far.
                string[] dtldat = detail.Split('~');

                //ｸﾞﾗﾑ分
                kingaku.TotalG = Bf.ToInt64(dtldat[0]);
                kingaku.AcceptG = Bf.ToInt64(dtldat[1]);
                kingaku.OturiG = Bf.ToInt64(dtldat[2]);

                //ｾﾝﾁﾒｰﾄﾙ分
                kingaku.AdjustC = Bf.ToInt32(dtldat[3]);
                kingaku.TotalC = Bf.ToInt64(dtldat[4]);
                // The string carries one centimetre total, so AcceptC receives the same value as
                // TotalC.
                kingaku.AcceptC = Bf.ToInt64(dtldat[4]);

                //ｺﾝﾃﾅ分
                kingaku.AdjustK = Bf.ToInt32(dtldat[5]);
                kingaku.TotalK = Bf.ToInt64(dtldat[6]);
                kingaku.AcceptK = Bf.ToInt64(dtldat[7]);
                kingaku.OturiK = Bf.ToInt64(dtldat[8]);

                kingaku.Total = kingaku.TotalG + kingaku.TotalC + kingaku.TotalK;
                kingaku.Accept = kingaku.AcceptG + kingaku.AcceptC + kingaku.AcceptK;
                // Change sums only the weight and container parts; for example OturiG 20 and
                // OturiK 5 give Oturi 25.
                kingaku.Oturi = kingaku.OturiG + kingaku.OturiK;

                return kingaku;
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex, "CommonAdjust.ToStructData");
                return kingaku;
            }
        }

        public struct AMount
        {
            public Int32 Adjust;    //純重量を調整し、品目に割戻したもの
            public Int64 Total;     //売上総計
            public Int64 Accept;    //屑計
            public Int64 Oturi;     //おつり

            public Int64 TotalG;    //売上総計 重量
            public Int64 AcceptG;   //屑計    重量
            public Int64 OturiG; //おつり  重量
            public Int32 AdjustC; //調整  ｾﾝﾁﾒｰﾄﾙ
            public Int64 TotalC;  //売上総計 ｾﾝﾁﾒｰﾄﾙ
            public Int64 AcceptC; //屑計    ｾﾝﾁﾒｰﾄﾙ

            public Int32 AdjustK;//調整  ｺﾝﾃﾅ
            public Int64 TotalK; //売上総計 ｺﾝﾃﾅ
            public Int64 AcceptK;//屑計    ｺﾝﾃﾅ
            public Int64 OturiK;//おつり  ｺﾝﾃﾅ
        }
    }
}
