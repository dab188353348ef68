/*
 * Handles a socket request that updates reservation and stock fields of product master records
 * inside one transaction. It uses the same socket, login and commit-or-rollback flow as the other
 * handlers. Mx170Proc loads each non-heading product and overwrites its names, current count,
 * stock flag, stock count and status. It updates the row and records the resulting UPDATE text in
 * the response header and a Cs970Send client, which runs it for the goods table when ExecuteMode
 * is 0. Unlike the price update, no LGMenu rows, CommonEx timestamps or ini settings are changed.
 */
using System;

using System.Text;
using GalviRen.Common;
using GalviRen.Data;
using GalviRen.Interface;

namespace GalviRen.Server
{
    /// <summary>
    /// 商品メニュー情報予約数更新 データ処理クラス
    /// </summary>
    public class Mx170s
    {
        private String _currAddress = "";
        private String _currPort = "";
        /// <summary>
        /// Captured once in the constructor and used as the update date and time for every product
        /// row changed by this instance.
        /// </summary>
        private int _currDate = 0;
        private int _currTime = 0;

        /// <summary>
        /// 商品メニュー情報予約数更新 データ処理クラス  生成
        /// </summary>
        public Mx170s()
        {
            //現在年月日・時・分・秒取得
            _currDate = Bf.SysDate();
            _currTime = Bf.SysTime();
        }

        /// <summary>
        /// 商品メニュー情報予約数更新サーバに登録ＳＯＣＫＥＴ連絡を受信し、サーバに商品メニュー情報を更新する。
        /// </summary>
        /// <param name="ssocket"> ソケット通信用基底クラス </param>
        /// <param name="requestData"> リクエストデータ（文字列の可変長として引数定義) </param>
        public void Mx170Socket(Sockets ssocket, StringBuilder requestData)
        {
            BData update = new BData();
            LSecurityLog lSecurityLog = new LSecurityLog();

            Mx170i mx170i = new Mx170i();

            Cs970Send client = new Cs970Send();
            try
            {
                //ソケット情報取得
                _currAddress = ((System.Net.IPEndPoint)ssocket.WorkSockets.RemoteEndPoint).Address.ToString();
                _currPort = ((System.Net.IPEndPoint)ssocket.WorkSockets.RemoteEndPoint).Port.ToString();

                //要求電文展開
                mx170i.Mx170tToStruct(requestData);

                //処理応答電文設定
                mx170i.h.B.Transaction = mx170i.t.B.Transaction;
                mx170i.h.B.ResultType = "";
                mx170i.h.B.ResultCode = 0;
                mx170i.h.B.ResultMessage = "";

                //アップデートログイン情報
                CSLogin.Update(mx170i.t.B.X1, _currAddress, _currPort, mx170i.t.B.ExecCompany,
                    mx170i.t.B.ExecShop, mx170i.t.B.ExecUser, OnlineDefine.RequestPort, (int)mx170i.t.B.ExecuteMode);

                //トランザクション開始
                update.Open();
                update.BeginTransaction();

                bool completed = Mx170Proc(ssocket, update, mx170i);

                //商品メニュー情報の更新
                if (completed)
                {
                    update.Commit();
                    update.Close();
                }
                else
                {
                    update.Rollback();
                    update.Close();
                }

                //処理応答電文
                ssocket.Send(mx170i.Mx170hToString(), false);
            }
            catch (Exception ex)
            {
                // Exceptions outside Mx170Proc are logged and answered with code 9999 and the
                // exception message.
                Bf.Errorlog(ex);

                ssocket.Send(mx170i.SetResultString("Rx170", "S", 9999, ex.Message), false);
            }
        }
        /// <summary>
        /// 商品メニュー情報予約数更新サーバに登録する。
        /// </summary>
        /// <param name="update"> サーバーＤＢトランザクションクラス </param>
        /// <param name="mx170i"> 商品メニュー情報予約数更新予約数更新情報 </param>
        public bool Mx170Proc(Sockets ssocket, BData update, Mx170i mx170i)
        {
            bool success = true;            //成功（True）・失敗(False)
            LGoods lGoods = new LGoods();    //商品情報データアクセスクラス
            LGMenu lGMenu = new LGMenu();  //商品メニュー情報 データアクセスクラス
            Cs970Send client = new Cs970Send();

            string query = "";

            try
            {
                // Iterates over every entry of Detail; entries whose Goods is 0 are headings and
                // are skipped.
                for (int iCount = 0; iCount < mx170i.t.Detail.Length; iCount++)
                {
                    //見出しは登録しない
                    if (mx170i.t.Detail[iCount].Goods == 0)
                    {
                        //処理なし
                    }
                    else
                    {
                        // A fresh LGoods per item keeps the previous product's loaded fields from
                        // leaking into this one.
                        lGoods = new LGoods();

                        //商品マスター取得
                        if (!lGoods.Get(mx170i.t.Company, mx170i.t.Detail[iCount].Goods))
                        {
                            mx170i.h.B = mx170i.SetResult("Mx170", "S", 50, "(Mx160Proc:1)"
                                + " ( 商品:" + mx170i.t.Detail[iCount].Goods.ToString(Global.EditGoods) + " )");
                            return success = false;
                        }
                        lGoods.F.GoodsName = mx170i.t.Detail[iCount].GoodsName;
                        lGoods.F.GoodsName2 = mx170i.t.Detail[iCount].GoodsName2;
                        lGoods.F.GoodsLang1 = mx170i.t.Detail[iCount].GoodsLang1;
                        lGoods.F.GoodsLang2 = mx170i.t.Detail[iCount].GoodsLang2;
                        lGoods.F.GoodsLang3 = mx170i.t.Detail[iCount].GoodsLang3;
                        lGoods.F.GoodsLang4 = mx170i.t.Detail[iCount].GoodsLang4;
                        lGoods.F.NowCount = mx170i.t.Detail[iCount].NowCount;
                        lGoods.F.Stock = mx170i.t.Detail[iCount].Stock;
                        // The detail's NewCount is stored as the product's StockCount, while
                        // NowCount and Stock are copied as they are.
                        lGoods.F.StockCount = mx170i.t.Detail[iCount].NewCount;
                        lGoods.F.GStatus = mx170i.t.Detail[iCount].GStatus;
                        lGoods.F.UpdateDate = _currDate;
                        lGoods.F.UpdateTime = _currTime;
                        lGoods.F.UpdateUser = mx170i.t.B.ExecUser;
                        // The row is written on the transaction first; a failure returns code 52.
                        if (!lGoods.Update(update, lGoods.F))
                        {
                            mx170i.h.B = mx170i.SetResult("Mx170", "S", 52, "(Mx170Proc:2)"
                                + " ( 商品:" + mx170i.t.Detail[iCount].Goods.ToString(Global.EditGoods) + " )");
                            return success = false;
                        }

                        //サーバDBでは既にアップされている

                        query = lGoods.UpdateSQL(lGoods.F, lGoods.F.Goods).ToString();
                        client.AddQuery(query);
                        mx170i.h.QueryCount++;
                        Array.Resize<string>(ref mx170i.h.Query, mx170i.h.QueryCount);
                        mx170i.h.Query[mx170i.h.QueryCount - 1] = query;
                    }
                }

                // Clears OrderCompute.Loading after all items, before the caller commits.
                OrderCompute.Loading= false;

                // Only when ExecuteMode is 0 are the collected statements passed on, with
                // transaction load and table 3.
                if (mx170i.t.B.ExecuteMode == 0)
                {
                    client.Load = 2;        //ロード方法(0:処理無, 1:一単語ずつ, 2:トランスアクション)

                    client.Table = 3;       //ADO対象テーブル(0:全テーブル, 1:displan 2:board 3:goods 4:hall 5:hpayout)

                    //商品情報の同期
                    client.Execute(1, _currAddress);
                }

                return success;
            }
            catch (Exception ex)
            {
                // Any exception logs, puts code 9999 into the response header, and returns false
                // so the caller rolls back.
                Bf.Errorlog(ex);
                mx170i.h.B = mx170i.SetResult("Mx170", "S", 9999, ex.Message);
                return false;
            }
        }
    }
}
