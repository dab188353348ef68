/*
 * Handles a socket request that updates prices and descriptive fields of product master records
 * and copies each new product name into the matching LGMenu rows, all inside one transaction.
 * Mx160Socket parses the request, updates the login information and commits or rolls back
 * according to what Mx160Proc returns. For each non-heading detail, Mx160Proc loads the product
 * and sets the price for the detail's time slot. It overwrites names, limits, status and date
 * range, updates the row, and then runs an UPDATE on LGMenu. Both statement texts are kept in the
 * response header and in a Cs970Send client, the update timestamps are stored in CommonEx and the
 * option ini file, and in execute mode 0 the client is run for the goods table.
 */
using System;
using System.Text;
using GalviRen.Common;
using GalviRen.Data;
using GalviRen.Interface;

namespace GalviRen.Server
{
    /// <summary>
    /// 商品メニュー情報価格更新 データ処理クラス
    /// </summary>
    public class Mx160s
    {
        private String _currAddress = "";
        private String _currPort = "";
        /// <summary>
        /// Set once in the constructor and used as the update date and time for every product and
        /// menu row changed by this instance.
        /// </summary>
        private int _currDate = 0;
        private int _currTime = 0;

        /// <summary>
        /// 商品メニュー情報価格更新 データ処理クラス  生成
        /// </summary>
        public Mx160s()
        {
            //現在年月日・時・分・秒取得
            _currDate = Bf.SysDate();
            _currTime = Bf.SysTime();
        }

        /// <summary>
        /// 商品メニュー情報価格更新サーバに登録ＳＯＣＫＥＴ連絡を受信し、サーバに商品メニュー情報を更新する。
        /// </summary>
        /// <param name="ssocket"> ソケット通信用基底クラス </param>
        /// <param name="requestData"> リクエストデータ（文字列の可変長として引数定義) </param>
        public void Mx160Socket(Sockets ssocket, StringBuilder requestData)
        {
            BData update = new BData();
            LSecurityLog lSecurityLog = new LSecurityLog();

            Mx160i mx160i = new Mx160i();

            Cs970Send client = new Cs970Send();

            try
            {
                //ソケット情報取得
                _currAddress = ((System.Net.IPEndPoint)ssocket.WorkSockets.RemoteEndPoint).Address.ToString();
                _currPort = ((System.Net.IPEndPoint)ssocket.WorkSockets.RemoteEndPoint).Port.ToString();

                //要求電文展開
                mx160i.Mx160tToStruct(requestData);
                
                //処理応答電文設定
                mx160i.h.B.Transaction = mx160i.t.B.Transaction;
                mx160i.h.B.ResultType = "";
                mx160i.h.B.ResultCode = 0;
                mx160i.h.B.ResultMessage = "";

                //アップデートログイン情報
                CSLogin.Update(mx160i.t.B.X1, _currAddress, _currPort, mx160i.t.B.ExecCompany,
                    mx160i.t.B.ExecShop, mx160i.t.B.ExecUser, OnlineDefine.RequestPort, (int)mx160i.t.B.ExecuteMode);

                //トランザクション開始
                update.Open();
                update.BeginTransaction();

                bool completed = Mx160Proc(ssocket, update, mx160i);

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
                ssocket.Send(mx160i.Mx160hToString(), false);
            }
            catch (Exception ex)
            {
                // Any exception outside Mx160Proc is logged and answered with a result string
                // carrying code 9999.
                Bf.Errorlog(ex);

                ssocket.Send(mx160i.SetResultString("Rx160", "S", 9999, ex.Message), false);
            }
        }

        /// <summary>
        /// 商品メニュー情報価格更新サーバに登録する。
        /// </summary>
        /// <param name="update"> サーバーＤＢトランザクションクラス </param>
        /// <param name="mx160i"> 商品メニュー情報価格更新価格更新情報 </param>
        public bool Mx160Proc(Sockets ssocket, BData update, Mx160i mx160i)
        {
            bool success = true;            //成功（True）・失敗(False)
            LGoods lGoods = new LGoods();    //商品情報データアクセスクラス
            LGMenu lGMenu = new LGMenu();  //商品メニュー情報 データアクセスクラス
            Cs970Send client = new Cs970Send();
            string query = "";

            try
            {
                // Runs over the full Detail array. An empty array changes no rows but still writes
                // the timestamps and the ini settings.
                for (int iCount = 0; iCount < mx160i.t.Detail.Length; iCount++)
                {
                    //見出しは登録しない
                    if (mx160i.t.Detail[iCount].Goods == 0)
                    {
                        //処理なし
                    }
                    else
                    {
                        // A fresh LGoods is used for each item so that fields loaded for the
                        // previous product cannot carry over.
                        lGoods = new LGoods();

                        //商品マスター取得
                        if (!lGoods.Get(mx160i.t.Company,mx160i.t.Detail[iCount].Goods))
                        {
                            mx160i.h.B = mx160i.SetResult("Mx160", "S", 50,  "(Mx160Proc:1)"
                                 + " ( 商品:" + mx160i.t.Detail[iCount].Goods.ToString(Global.EditGoods) + " )");
                            return success = false;
                        }

                        //商品価格情報の更新
                        lGoods.SetPrice(mx160i.t.Detail[iCount].TimeKbn, mx160i.t.Detail[iCount].Price);

                        lGoods.F.GoodsName = mx160i.t.Detail[iCount].GoodsName;
                        lGoods.F.GoodsName2 = mx160i.t.Detail[iCount].GoodsName2;
                        lGoods.F.GoodsLang1 = mx160i.t.Detail[iCount].GoodsLang1;
                        lGoods.F.GoodsLang2 = mx160i.t.Detail[iCount].GoodsLang2;
                        lGoods.F.GoodsLang3 = mx160i.t.Detail[iCount].GoodsLang3;
                        lGoods.F.GoodsLang4 = mx160i.t.Detail[iCount].GoodsLang4;
                        lGoods.F.LimitCount = mx160i.t.Detail[iCount].LimitCount;
                        lGoods.F.LimitMode = mx160i.t.Detail[iCount].LimitMode;
                        lGoods.F.GStatus = mx160i.t.Detail[iCount].GStatus;
                        lGoods.F.GAttr = mx160i.t.Detail[iCount].GAttr;
                        lGoods.F.SelectMode = mx160i.t.Detail[iCount].SelectMode;
                        lGoods.F.TFDate = mx160i.t.Detail[iCount].TFDate;
                        lGoods.F.TTDate = mx160i.t.Detail[iCount].TTDate;
                        lGoods.F.UpdateDate = _currDate;
                        lGoods.F.UpdateTime = _currTime;
                        lGoods.F.UpdateUser = mx160i.t.B.ExecUser;
                        // The product row is written on the transaction first; the matching SQL
                        // text is only generated after this succeeds.
                        if (!lGoods.Update(update, lGoods.F))
                        {
                            mx160i.h.B = mx160i.SetResult("Mx160", "S", 52, "(Mx160Proc:2)"
                                 + " ( 商品:" + mx160i.t.Detail[iCount].Goods.ToString(Global.EditGoods) + " )");
                            return success = false;
                        }

                        //サーバDBでは既にアップされている

                        query = lGoods.UpdateSQL(lGoods.F, lGoods.F.Goods).ToString();
                        client.AddQuery(query);
                        // QueryCount is incremented first and the array is resized to exactly that
                        // length. For example, with a count of 0, QueryCount becomes 1, the array
                        // has length 1 and the text is stored at index 0.
                        mx160i.h.QueryCount++;
                        Array.Resize<string>(ref mx160i.h.Query, mx160i.h.QueryCount);
                        mx160i.h.Query[mx160i.h.QueryCount - 1] = query;

                        query = "Update LGMenu Set ";
                        // A null name becomes empty, and single quotes are doubled for the SQL
                        // literal; for example O'Neil is written as 'O''Neil'.
                        query += " GGroupName='" + (mx160i.t.Detail[iCount].GoodsName ?? "").Replace("'", "''") + "'";  //商品名称
                        query += "," + "UpdateDate=" + _currDate ;     //システム更新日付
                        query += "," + "UpdateTime=" + _currTime;     //システム更新時刻
                        query += "," + "UpdateUser=" + mx160i.t.B.ExecUser;    //更新ユーザー
                        // The filter is only Company and Goods, so every menu row for this product
                        // in every shop and time slot of the company gets the new name.
                        query += " Where Company=" + lGoods.F.Company;
                        query += "   And Goods=" + lGoods.F.Goods;
                        // A failure returns code 572; only after success is the statement added to
                        // h.Query and the client.
                        if (!update.Execute(query))
                        {
                            mx160i.h.B = mx160i.SetResult("Mx160", "S", 572, "(Mx160Proc:3)"
                                 + " ( 商品:" + mx160i.t.Detail[iCount].Goods.ToString(Global.EditGoods) + " )");
                            return success = false;
                        }
                        mx160i.h.QueryCount++;
                        Array.Resize<string>(ref mx160i.h.Query, mx160i.h.QueryCount);
                        mx160i.h.Query[mx160i.h.QueryCount - 1] = query;

                        client.AddQuery(query);
                    }
                }

                // Clears OrderCompute.Loading once all items have been processed, before the
                // caller commits.
                OrderCompute.Loading = false;

                // The same date and time go into the CommonEx values and the "Update" section of
                // the option ini file.
                CommonEx.UpdateDate = _currDate;
                CommonEx.UpdateTime = _currTime;
                CommonEx.LGoods_UpdateDate = _currDate;
                CommonEx.LGoods_UpdateTime = _currTime;
                Bf.PutSetting("Update", "UpdateDate", CommonEx.UpdateDate, Bf.Optionini);
                Bf.PutSetting("Update", "UpdateTime", CommonEx.UpdateTime, Bf.Optionini);
                Bf.PutSetting("Update", "LGoods_UpdateDate", CommonEx.LGoods_UpdateDate
                                                                        , Bf.Optionini);
                Bf.PutSetting("Update", "LGoods_UpdateTime", CommonEx.LGoods_UpdateTime
                                                                        , Bf.Optionini);

                // Only when ExecuteMode is 0 are the statements passed on, with transaction load
                // and table 3.
                if (mx160i.t.B.ExecuteMode == 0)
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
                // Any exception logs, puts code 9999 with the message into the response header,
                // and returns false so the caller rolls back.
                Bf.Errorlog(ex);
                mx160i.h.B = mx160i.SetResult("Mx160", "S", 9999, ex.Message);
                return false;
            }
        }
    }
}
