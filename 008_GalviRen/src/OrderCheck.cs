/*
 * Decides whether a company's goods item may be ordered. It checks, in order, that the item is
 * registered, that it is not out of stock or suspended, that the company's current date lies
 * within the item's handling period, and that the item is not in the non-provided group. Check
 * returns false at the first failed test and leaves a short Japanese reason in ResultMessage. It
 * returns true with ResultMessage empty.
 */
using System;
using System.Diagnostics;                       // 処理時間調査用
using GalviRen.Common;
using GalviRen.Data;
using GalviRen.Interface;

namespace GalviRen
{
    /// <summary>注文商品チェッククラス</summary>
    public class OrderCheck
    {
        /// <summary>
        /// Each Check clears this first and leaves it empty on success, so callers read it only
        /// after a false result or an exception.
        /// </summary>
        public string ResultMessage;

        /// <summary></summary>
        /// <param name="company"></param>
        /// <param name="goods"></param>
        /// <returns></returns>
        public bool Check(Int16 company, Int16 goods)
        {
            try {
                ResultMessage = "";

                LGoods lgs = new LGoods();
                LCompany com = new LCompany();

                if (lgs.Get(company, goods) == false) {
                    // 登録されていない商品です。
                    ResultMessage = "未登録商品";
                    return false;
                }

                //ステータスチェック
                if (lgs.F.GStatus != 1) {      // 取扱以外
                    // Status 1 means the item is handled; statuses 2 and 7 fail, and any other
                    // status falls through and passes this stage.
                    if (lgs.F.GStatus == 2) {    // 欠品
                        ResultMessage = "欠品中商品";
                        return false;
                    } else if (lgs.F.GStatus == 7) { // 一時停止
                        ResultMessage = "停止中商品";
                        return false;
                    }
                }

                // 期間チェック
                if (com.Get(company) == false) {
                    // 会社情報が登録されていません。
                    ResultMessage = "システムエラー(会社情報未登録)";
                    return false;
                }
                // 取扱開始日付
                if (lgs.F.TFDate > com.F.TDate) {
                    // 商品取扱開始日付、期間外yyyy/mm/dd
                    ResultMessage = "期間外商品(" + Bf.SetDate(20, lgs.F.TFDate) + "～)";
                    return false;
                }
                // 取扱終了日付
                if (lgs.F.TTDate < com.F.TDate) {
                    // 商品取扱終了日付、期間外yyyy/mm/dd
                    ResultMessage = "期間外商品(～" + Bf.SetDate(20, lgs.F.TTDate) + ")";
                    return false;
                }
                // This test runs only after the item has passed the status and period checks.
                if (lgs.F.GGroup == 2) {   // 非提供品
                    // 非提供品のため、提供できません。
                    ResultMessage = "非提供品";
                    return false;
                }
                return true;
            }
            catch (Exception e) {
                ResultMessage = "システムエラー";
                // The generic error text is set before the exception goes back to the caller, so
                // ResultMessage is never left stale on failure.
                throw e;
            }
        }
    }
}
