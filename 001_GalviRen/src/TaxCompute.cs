/*
 * Splits a price into pre-tax amount, tax and tax-included total at a fixed 5% rate. A taxKbn of 9
 * returns the price untaxed without reading company data. A taxKbn of 1 treats the price as
 * tax-included, and any other value treats it as tax-excluded. The fractional tax is rounded
 * according to Flg[0] of company record 01, and an exception is thrown if that record cannot be
 * loaded.
 */
using System;

namespace GalviRen
{
    public class TaxCompute
    {
        /// <summary>
        /// In every path, Price + Tax equals TotalPrice.
        /// </summary>
        public struct Result
        {
            public Int64 TotalPrice;
            public Int64 Price;
            public Int64 Tax;
        }

        /// <summary>
        /// 消費税計算
        /// </summary>
        public Result ComputeTax(Int16 taxKbn, Int64 price)
        {
            Result rslt = new Result();

            try
            {
				// 非課税商品
				if (taxKbn == 9)
				{
					rslt.Tax = 0;
					rslt.Price = price;
					rslt.TotalPrice = price;
					return rslt;
				}

                GalviRen.Data.LCompany _Company = new GalviRen.Data.LCompany();

                // 会社情報取得
                if (_Company.Get(01) == false)
                {
                    throw new Exception("消費税の計算ができません。(会社情報未登録:01)");
                }

                decimal ret = 0;
                decimal decFinal = 0;
                // For a tax-included price of 1050, the tax is 1050*5/105 = 50 exactly, but for
                // 1000 it is 47.619…, which is left for rounding.
                if (taxKbn == 1)
                {
                    // 内税の場合
                    ret = (price * (Decimal)5) / 105;
                }
                else
                {
                    // 外税の場合
                    ret = (price * (decimal)1.05) - price;
                }

                // For 47.619…, case 0 gives 47, and cases 1 and 2 give 48. Any other flag value
                // leaves decFinal at 0, so the tax becomes 0.
                switch (_Company.F.Flg[0])
                {
                    case 0:
                        // 切り捨て
                        decFinal = Math.Floor(ret);
                        break;

                    case 1:
                        // 四捨五入
                        decFinal = Math.Round(ret, 0, MidpointRounding.AwayFromZero);
                        break;

                    case 2:
                        // 切り上げ
                        decFinal = Math.Ceiling(ret);
                        break;

                }

                rslt.Tax     = Convert.ToInt64(decFinal);    // 消費税

                // With a tax-included 1000 and floor rounding, Price is 953 and TotalPrice is
                // 1000. With a tax-excluded 1000, the tax is 50 and TotalPrice is 1050.
                if (taxKbn == 1)
                {
                    // 内税の場合
                    rslt.Price      = price - rslt.Tax;     // 本体価格
                    rslt.TotalPrice = price;                // 税込み合計
                }
                else
                {
                    // 外税の場合
                    rslt.Price      = price;                // 本体価格
                    rslt.TotalPrice = price + rslt.Tax;     // 税込み合計
                }

                return rslt;

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

    }
}
