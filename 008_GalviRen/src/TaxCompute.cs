/*
 * Splits a price into a pre-tax price, tax and total at a fixed 5% rate. The rounding mode comes
 * from the first flag of company record 1. Tax category 9 is tax-free, 1 treats the input as
 * tax-included, and any other value treats it as tax-excluded. Exceptions, including a missing
 * company record, propagate to the caller.
 */
using System;
using GalviRen.Common;
using GalviRen.Data;

namespace GalviRen
{
    /// <summary>TaxComputeクラス</summary>
    public class TaxCompute
    {
        /// <summary>
        /// Price is the pre-tax amount and TotalPrice is the price including tax.
        /// </summary>
        public struct Result
        {
            public long TotalPrice;
            public long Price;
            public long Tax;
        }
        /// <summary>消費税計算</summary>
        public Result ComputeTax(Int16 taxKbn, long price)
        {
            Result compute = new Result();

            try {
                // 非課税の場合
                if (taxKbn == 9) {
                    // The tax-free path returns before the company record is read, so it works
                    // even without company data.
                    compute.Tax = 0;
                    compute.Price = price;
                    compute.TotalPrice = price;
                    return compute;
                }

                // 会社マスタから計算方法(注文品目単位 消費税計算方法)を確認
                LCompany company = new LCompany();
                // Company record 1 is read on every taxable call, whatever company the goods
                // belong to.
                if (company.Get((short)1) == false) {
                    // 消費税の計算ができません。(会社情報未登録:01)
                    throw new Exception("消費税の計算ができません。(会社情報未登録:01)");
                }

                // Example, tax-included 1000: 1000 * 5/105 is about 47.62. Example, tax-excluded
                // 1000: 1000 * 1.05 - 1000 is exactly 50.
                decimal tax = 0;
                decimal ftax = 0;

                // 税込みの場合
                if (taxKbn == 1) {
                    // 5% ＝ 実価格 * 5/105
                    tax = price * (decimal)5 / (decimal)105;
                } else {
                    // 5% ＝ 実価格 * 1.05 - 実価格
                    tax = price * (decimal)1.05 - price;
                }
                // 会社マスタのFLG1の端数処理で計算する
                switch (company.F.Flg[0]) {
                    // 切捨て
                    case 0:
                        // Flag 0 truncates down, 1 rounds halves away from zero and 2 rounds up;
                        // any other flag value leaves ftax at 0.
                        ftax = System.Math.Floor(tax);
                        break;
                    // 四捨五入
                    case 1:
                        ftax = System.Math.Round(tax, 0, MidpointRounding.AwayFromZero);
                        break;
                    // 切り上げ
                    case 2:
                        ftax = System.Math.Ceiling(tax);
                        break;
                }
                // For tax-included 1000, the tax is 47 when truncating and 48 when rounding or
                // rounding up.
                compute.Tax = (long)ftax;
                // 税込みの場合
                if (taxKbn == 1)
                {
                    // 価格 = 総合計 - 消費税
                    compute.Price = price - compute.Tax;
                    // For tax-included input, the total stays the given price and the pre-tax
                    // price absorbs the rounding, for example 1000 - 48 = 952.
                    compute.TotalPrice = price;
                }
                else
                {
                    // 価格 = 現状のまま
                    compute.Price = price;
                    // 総合計 = 価格 + 消費税
                    compute.TotalPrice = price + compute.Tax;
                }
                return compute;
            }
            catch (Exception e) {
                throw e;
            }
        }
    }
}
