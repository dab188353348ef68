/*
 * Checks whether a goods item can be ordered for a company, returning false at the first failed
 * check with the reason left in ResultMessage. Checks run in this order: the goods must exist, its
 * status must not be 2 or 7, the company must exist, the company's TDate must fall within the
 * goods' sale period, and its GGroup must not be 2. Any exception sets a system-error message and
 * is rethrown.
 */
using System;

namespace GalviRen
{
    public class OrderCheck
    {

        /// <summary>
        /// Holds the reason for the most recent false result; read it right after Check returns.
        /// </summary>
        public string ResultMessage;

        /// <summary>
        /// 商品チェック
        /// </summary>
        public bool Check(short company, short goods)
        {

            try
            {
                // Cleared first so a message from an earlier failed call does not survive a
                // passing check.
                ResultMessage = "";

                GalviRen.Data.LGoods _goodsMaster = new GalviRen.Data.LGoods();
                GalviRen.Data.LCompany _companyMaster = new GalviRen.Data.LCompany();

                //存在チェック
                if (_goodsMaster.Get(company, goods) == false)
                {
                    ResultMessage = "未登録商品";
                    return false;
                }
                else
                {
                    //登録チェック
                    if (_goodsMaster.F.GStatus != 1)
                    {
                        if (_goodsMaster.F.GStatus == 2)
                        {
                            ResultMessage = "欠品中商品";
                            return false;
                        }
                        else if (_goodsMaster.F.GStatus == 7)
                        {
                            ResultMessage = "停止中商品";
                            return false;
                        }
                    }
                }

                // This lookup runs after the goods checks, so an unknown goods item is reported as
                // unregistered even when the company is also missing.
                if (_companyMaster.Get(company) == false)
                {
                    ResultMessage = "システムエラー(会社情報未登録)";
                    return false;
                }

                //販売期間
                if (_goodsMaster.F.TFDate > _companyMaster.F.TDate)
                {
                    ResultMessage = "期間外商品(" + Common.Bf.SetDate(20, _goodsMaster.F.TFDate) + "～)";
                    return false;
                }

                if (_goodsMaster.F.TTDate < _companyMaster.F.TDate)
                {
                    ResultMessage = "期間外商品(～" + Common.Bf.SetDate(20, _goodsMaster.F.TTDate) + ")";
                    return false;
                }

                // 商品区分がサービスはエラー
                if (_goodsMaster.F.GGroup == 2)
                {
                    ResultMessage = "非提供品";
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                // The message is set before rethrowing, so a caller that catches the exception can
                // still read it.
                ResultMessage = "システムエラー";
                throw ex;
            }
        }
    }
}
