/*
 * Computes the figures for an add-on loan and splits each payment into principal and interest.
 * Total interest is flat on the original principal, and the monthly payment spreads principal plus
 * that interest evenly. Each installment's principal part is the drop in the closed-form remaining
 * balance from GetZansai, and GetRisoku takes the rest of the payment as interest.
 */
using System;

namespace GalviRen.Compute.Compute
{
    public class AddonHensai
    {
        /// <summary>
        /// 利息総額を取得する
        /// </summary>
        /// <param name="Ganpon">元金</param>
        /// <param name="HensaiKaisu">返済回数</param>
        /// <param name="Geturi">月利</param>
        /// <returns>利息総額</returns>
        public static int GetRisokuSum(int Ganpon, int HensaiKaisu, double Geturi)
        {
            //利息総額の計算(切捨)
            double Risoku = (double)Ganpon * Geturi * HensaiKaisu;
            // The cast truncates toward zero; for example, 100000 × 0.01 × 12 gives 12000.
            return (int)Risoku;
        }

        public static int GetHensai(int Ganpon, int HensaiKaisu, int RisokuSum)
        {
            //返済月額の計算(切捨)
            return (Ganpon + RisokuSum) / HensaiKaisu;
        }


        /// <summary>
        /// 元金計算
        /// </summary>
        /// <param name="Ganpon">元金</param>
        /// <param name="Hensai">返済額</param>
        /// <param name="Kaisu">今回返済回数</param>
        /// <param name="Geturi">月利</param>
        /// <returns>今回の元金返済額</returns>
        public static int GetGankin(int Ganpon, int Hensai, int Kaisu, double Geturi)
        {
            int Gankin;

            if (Kaisu > 1)
            {
                // The principal repaid in installment Kaisu is the balance after the previous
                // installment minus the balance after this one.
                Gankin = GetZansai(Ganpon, Hensai, (Kaisu - 1), Geturi) - GetZansai(Ganpon, Hensai, Kaisu, Geturi);
            }
            else
            {
                Gankin = Ganpon - GetZansai(Ganpon, Hensai, Kaisu, Geturi);
            }

            return Gankin;
        }



        /// <summary>
        /// 残債計算
        /// </summary>
        public static int GetZansai(int Ganpon, int Hensai, int Kaisu, double Geturi)
        {
            // 計算式
            // 残債=(1+月利)^回数*(元金-返済額/月利)+返済額/月利
            double Zansai = Math.Pow((1 + Geturi), Kaisu) * ((double)Ganpon - (double)Hensai / Geturi) + ((double)Hensai / Geturi);
            // Rounds to the nearest integer. A zero Geturi makes the expression NaN, and this
            // conversion then throws OverflowException.
            return Convert.ToInt32(Zansai);
        }





        /// <summary>
        /// 利息計算
        /// </summary>
        public static int GetRisoku(int Hensai, int Gankin)
        {
            return Hensai - Gankin;

        }


    }
}
