/*
 * Handles a socket request that rebuilds one shop's product menu for a single time slot (TimeKbn)
 * in the LGMenu table, then sends a response string back on the same socket. Mx141Socket parses
 * the request into an Mx141i object and prepares the response header. It opens a transaction,
 * calls Mx141Proc, and commits or rolls back depending on the boolean that call returns. Mx141Proc
 * deletes the existing rows for the slot and inserts a slot heading row, one row per detail group
 * and one per product. It collects the statement texts in the response header and in a Cs970Send
 * client. It then stamps update dates into CommonEx and the option ini file, and in execute mode 0
 * hands the collected statements to the client.
 */
using System;
using System.Text;
using GalviRen.Common;
using GalviRen.Data;
using GalviRen.Interface;

namespace GalviRen.Server
{
    /// <summary>
    /// 商品メニュー情報 データ処理クラス
    /// </summary>
    public class Mx141s
    {
        /// <summary>
        /// Filled per request from the socket's remote endpoint; the address is also passed to
        /// client.Execute when the statements are forwarded.
        /// </summary>
        private String _currAddress = "";
        private String _currPort = "";
        /// <summary>
        /// Captured once in the constructor, so every row written by this instance carries the same
        /// create date and time, and the same values go into CommonEx and the ini file.
        /// </summary>
        private int _currDate = 0;
        private int _currTime = 0;

        /// <summary>
        /// 商品メニュー情報 データ処理クラス  生成
        /// </summary>
        public Mx141s()
        {
            //現在年月日・時・分・秒取得
            _currDate = Bf.SysDate();
            _currTime = Bf.SysTime();
        }

        /// <summary>
        /// 商品メニュー情報をサーバに登録ＳＯＣＫＥＴ連絡を受信し、サーバに商品メニュー情報を登録する。
        /// </summary>
        /// <param name="ssocket"> ソケット通信用基底クラス </param>
        /// <param name="requestData"> リクエストデータ（文字列の可変長として引数定義) </param>
        public void Mx141Socket(Sockets ssocket, StringBuilder requestData)
        {
            // BData connection that carries the whole menu rebuild; Mx141Proc runs every delete,
            // insert and shop update on it so that a single Commit or Rollback covers them all.
            BData update = new BData();
            LSecurityLog lSecurityLog = new LSecurityLog();

            Mx141i mx141i = new Mx141i();

            try
            {
                //ソケット情報取得
                _currAddress = ((System.Net.IPEndPoint)ssocket.WorkSockets.RemoteEndPoint).Address.ToString();
                _currPort = ((System.Net.IPEndPoint)ssocket.WorkSockets.RemoteEndPoint).Port.ToString();

                //要求電文展開
                mx141i.Mx141tToStruct(requestData);

                //処理応答電文設定
                mx141i.h.B.Transaction = mx141i.t.B.Transaction;
                mx141i.h.B.ResultType = "";
                mx141i.h.B.ResultCode = 0;
                mx141i.h.B.ResultMessage = "";

                //アップデートログイン情報
                CSLogin.Update(mx141i.t.B.X1, _currAddress, _currPort, mx141i.t.B.ExecCompany,
                    mx141i.t.B.ExecShop, mx141i.t.B.ExecUser, OnlineDefine.RequestPort, (int)mx141i.t.B.ExecuteMode);

                //トランザクション開始
                update.Open();
                update.BeginTransaction();

                //商品メニュー情報の更新
                bool completed = Mx141Proc(ssocket, update, mx141i);
                // The response is sent on both branches; after a rollback it carries the result
                // code and message that Mx141Proc put into h.B.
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
                ssocket.Send(mx141i.Mx141hToString(), false);
            }
            catch (Exception ex)
            {
                // Any exception from parsing, the login update, opening the database or sending
                // lands here and is logged. The client then gets a result string with type S and
                // code 9999 built from the exception message.
                Bf.Errorlog(ex);

                ssocket.Send(mx141i.SetResultString("Mx141", "S", 9999, ex.Message), false);
            }
        }

        /// <summary>
        /// 商品メニュー情報をサーバに登録する。
        /// </summary>
        /// <param name="update"> サーバーＤＢトランザクションクラス </param>
        /// <param name="mx141i"> 商品メニュー情報 </param>
        public bool Mx141Proc(Sockets ssocket, BData update, Mx141i mx141i)
        {
            // Only ever returned as true; each failure path sets it to false and returns at once,
            // leaving the rollback to the caller.
            bool success = true;            //成功（True）・失敗(False)
            LGMenu lGMenu = new LGMenu();    //商品メニュー情報 データアクセスクラス
            LGoods lGoods = new LGoods();  //商品情報データアクセスクラス
            LShop lShop = new LShop();

            // Separate BData instance passed to lGoods.Get below, so product master lookups do not
            // go through the update transaction.
            BData updateSend = new BData();
            // Accumulates every statement text through AddQuery; it is only executed at the end
            // when ExecuteMode is 0.
            Cs970Send client = new Cs970Send();
            try
            {
                string query = "";
                int iCount = 0;
                int jCount = 0;

                //既存商品メニュー情報の削除
                if (mx141i.t.Mode != 9)
                {
                    // Removes every existing menu row for this company, shop and time slot,
                    // including the heading, group and product rows, so the inserts that follow
                    // fully replace the slot.
                    query = "Delete From LGMenu ";
                    query += " Where Company=" + mx141i.t.Company;
                    query += " And   Shop=" + mx141i.t.Shop;
                    query += " And   TimeKbn=" + mx141i.t.TimeKbn;

                    if (!update.Execute(query))
                    {
                        mx141i.h.B = mx141i.SetResult("Mx141", "S", 573, "(Mx141Proc:1) ( 時間帯:" + mx141i.t.TimeKbn + " )");
                        return success = false;
                    }
                    // The response's Query array grows by one slot for each recorded statement,
                    // and h.Count is kept in step with it.
                    Array.Resize<String>(ref mx141i.h.Query, mx141i.h.Query.Length + 1);
                    mx141i.h.Query[mx141i.h.Query.Length - 1] = query;
                    mx141i.h.Count++;
                    client.AddQuery(query);

                    // Loads the shop record into lShop.F. Its LastSNo[2] counter is advanced below
                    // to name new image folders and is written back at the end of the block.
                    if (!lShop.Get(mx141i.t.Company, mx141i.t.Shop))
                    {
                        mx141i.h.B = mx141i.SetResult("Mx141", "S", 380, "(Mx141Proc:2)");
                        return success = false;
                    }

                    //(見出)店商品メニューデータの登録
                    lGMenu = new LGMenu();

                    // Heading row for the time slot: both group keys and the goods key are 0, and
                    // the name and language fields come from the slot-level TimeKbnName and
                    // TimeKbnLang fields.
                    lGMenu.StructInitialize(mx141i.t.Company, mx141i.t.Shop, mx141i.t.TimeKbn, 0, 0, 0, 0);
                    lGMenu.F.Company = mx141i.t.Company;
                    lGMenu.F.Shop = mx141i.t.Shop;
                    lGMenu.F.TimeKbn = mx141i.t.TimeKbn;
                    lGMenu.F.GGroupName = mx141i.t.TimeKbnName;
                    lGMenu.F.GGroupLang1 = mx141i.t.TimeKbnLang1;
                    lGMenu.F.GGroupLang2 = mx141i.t.TimeKbnLang2;
                    lGMenu.F.GGroupLang3 = mx141i.t.TimeKbnLang3;
                    lGMenu.F.GGroupLang4 = mx141i.t.TimeKbnLang4;
                    lGMenu.F.Sort = mx141i.t.Sort;
                    lGMenu.F.CreateDate = _currDate;
                    lGMenu.F.CreateTime = _currTime;
                    lGMenu.F.CreateUser = mx141i.t.B.ExecUser;
                    query = lGMenu.InsertSQL(lGMenu.F).ToString();
                    client.AddQuery(query);

                    if (!lGMenu.Insert(update, lGMenu.F))
                    {
                        mx141i.h.B = mx141i.SetResult("Mx141", "S", 571, "(Mx141Proc:3) ( 時間帯:" + mx141i.t.TimeKbn + " )");
                        return success = false;
                    }

                    // Loops over t.Count detail groups. Each group produces one group row and then
                    // one row for each of its items whose Goods value is nonzero.
                    for (iCount = 0; iCount < mx141i.t.Count; iCount++)
                    {
                        //(見出)店商品メニューデータの登録
                        lGMenu.StructInitialize(mx141i.t.Company, mx141i.t.Shop, mx141i.t.TimeKbn
                                    , mx141i.t.Detail[iCount].GGroup1, mx141i.t.Detail[iCount].GGroup2, 0, 0);

                        lGMenu.F.Company = mx141i.t.Company;
                        lGMenu.F.Shop = mx141i.t.Shop;
                        lGMenu.F.TimeKbn = mx141i.t.TimeKbn;
                        lGMenu.F.GGroup1 = mx141i.t.Detail[iCount].GGroup1;
                        lGMenu.F.GGroup2 = mx141i.t.Detail[iCount].GGroup2;
                        lGMenu.F.Goods = 0;
                        lGMenu.F.GGroupName = mx141i.t.Detail[iCount].GGroupName;
                        lGMenu.F.GGroupLang1 = mx141i.t.Detail[iCount].GGroupLang1;
                        lGMenu.F.GGroupLang2 = mx141i.t.Detail[iCount].GGroupLang2;
                        lGMenu.F.GGroupLang3 = mx141i.t.Detail[iCount].GGroupLang3;
                        lGMenu.F.GGroupLang4 = mx141i.t.Detail[iCount].GGroupLang4;
                        lGMenu.F.Sort = mx141i.t.Detail[iCount].Sort;
                        // The detail's STerminal and OTerminal values are stored in the numeric
                        // filler columns Filler1 and Filler2.
                        lGMenu.F.Filler1 = mx141i.t.Detail[iCount].STerminal;
                        lGMenu.F.Filler2 = mx141i.t.Detail[iCount].OTerminal;
                        // Only a first-level group row (GGroup1 nonzero, GGroup2 zero) that
                        // arrives with an empty ImageFolder gets a new folder name. For example,
                        // if LastSNo[2] is 41 it becomes 42, and the folder is "00000000000042",
                        // zero-padded to 14 digits. The name is also written back into the request
                        // detail.
                        if (lGMenu.F.GGroup1 != 0 && lGMenu.F.GGroup2 == 0)
                        {
                            if (mx141i.t.Detail[iCount].ImageFolder == "")
                            {
                                lShop.F.LastSNo[2] += 1;
                                mx141i.t.Detail[iCount].ImageFolder = lShop.F.LastSNo[2].ToString("00000000000000");
                            }
                        }
                        lGMenu.F.FillerX1 = mx141i.t.Detail[iCount].ImageFolder;
                        lGMenu.F.FillerX2 = mx141i.t.Detail[iCount].ImageFile;
                        lGMenu.F.CreateDate = _currDate;
                        lGMenu.F.CreateTime = _currTime;
                        lGMenu.F.CreateUser = mx141i.t.B.ExecUser;
                        Array.Resize<String>(ref mx141i.h.Query, mx141i.h.Query.Length + 1);
                        query = lGMenu.InsertSQL(lGMenu.F).ToString();
                        mx141i.h.Query[mx141i.h.Query.Length - 1] = query;
                        mx141i.h.Count++;
                        client.AddQuery(query);

                        // The statement text is recorded in h.Query and in the client before the
                        // insert runs; on failure false is returned and the caller's rollback
                        // undoes every earlier row.
                        if (!lGMenu.Insert(update, lGMenu.F))
                        {
                            mx141i.h.B = mx141i.SetResult("Mx141", "S", 571, "(Mx140Proc:4)"
                             + " ( 時間帯:" + mx141i.t.TimeKbn + ".分類(1):" + mx141i.t.Detail[iCount].GGroup1
                                        + ".分類(2):" + mx141i.t.Detail[iCount].GGroup2 + " )");
                            return success = false;
                        }

                        // Items whose Goods is 0 are headings and produce no row. Every other item
                        // becomes a product row whose name and language fields are taken from the
                        // product master, not from the request.
                        for (jCount = 0; jCount < mx141i.t.Detail[iCount].Count; jCount++)
                        {
                            //見出しは登録しない
                            if (mx141i.t.Detail[iCount].Item[jCount].Goods == 0)
                            {
                                //処理なし
                            }
                            else
                            {
                                //商品マスター取得
                                lGoods.Get(updateSend, mx141i.t.Company, mx141i.t.Detail[iCount].Item[jCount].Goods);

                                //(明細)店商品メニューデータの登録
                                lGMenu.StructInitialize(mx141i.t.Company, mx141i.t.Shop, mx141i.t.TimeKbn
                                        , mx141i.t.Detail[iCount].GGroup1, mx141i.t.Detail[iCount].GGroup2, 0
                                        , mx141i.t.Detail[iCount].Item[jCount].Goods);

                                lGMenu.F.Company = mx141i.t.Company;
                                lGMenu.F.Shop = mx141i.t.Shop;
                                lGMenu.F.TimeKbn = mx141i.t.TimeKbn;
                                lGMenu.F.GGroup1 = mx141i.t.Detail[iCount].GGroup1;
                                lGMenu.F.GGroup2 = mx141i.t.Detail[iCount].GGroup2;
                                lGMenu.F.GGroup3 = 0;
                                lGMenu.F.Goods = mx141i.t.Detail[iCount].Item[jCount].Goods;
                                lGMenu.F.GGroupName = lGoods.F.GoodsName;
                                lGMenu.F.GGroupLang1 = lGoods.F.GoodsLang1;
                                lGMenu.F.GGroupLang2 = lGoods.F.GoodsLang2;
                                lGMenu.F.GGroupLang3 = lGoods.F.GoodsLang3;
                                lGMenu.F.GGroupLang4 = lGoods.F.GoodsLang4;
                                lGMenu.F.Sort = mx141i.t.Detail[iCount].Item[jCount].Sort;
                                lGMenu.F.Filler1 = 0;
                                lGMenu.F.Filler2 = 0;
                                lGMenu.F.FillerX1 = "";
                                lGMenu.F.FillerX2 = "";
                                lGMenu.F.CreateDate = _currDate;
                                lGMenu.F.CreateTime = _currTime;
                                lGMenu.F.CreateUser = mx141i.t.B.ExecUser;
                                Array.Resize<String>(ref mx141i.h.Query, mx141i.h.Query.Length + 1);
                                query = lGMenu.InsertSQL(lGMenu.F).ToString();
                                mx141i.h.Query[mx141i.h.Query.Length - 1] = query;
                                mx141i.h.Count++;
                                client.AddQuery(query);

                                if (!lGMenu.Insert(update, lGMenu.F))
                                {
                                    mx141i.h.B = mx141i.SetResult("Mx141", "S", 571, "(Mx140Proc:5)"
                                     + " ( 時間帯:" + mx141i.t.TimeKbn + ".商品:" + mx141i.t.Detail[iCount].Item[jCount].Goods.ToString(Global.EditGoods) + " )");
                                    return success = false;
                                }
                            }
                        }
                    }

                    //店オーダー情報最終番号の更新
                    if (!lShop.Update(update, lShop.F, 0))
                    {
                        mx141i.h.B = mx141i.SetResult("Mx141", "S", 382, "(Mx141Proc:6)");
                        return success = false;
                    }
                }

                // Runs after the table changes but before the caller commits. The same date and
                // time go into the in-memory CommonEx values and the "Update" section of the
                // option ini file.
                CommonEx.UpdateDate = _currDate;
                CommonEx.UpdateTime = _currTime;
                CommonEx.LGoods_UpdateDate = _currDate;
                CommonEx.LGoods_UpdateTime = _currTime;
                Bf.PutSetting("Update", "LGoods_UpdateDate", CommonEx.LGoods_UpdateDate
                                                                        , Bf.Optionini);
                Bf.PutSetting("Update", "LGoods_UpdateTime", CommonEx.LGoods_UpdateTime
                                                                        , Bf.Optionini);
                Bf.PutSetting("Update", "UpdateDate", CommonEx.UpdateDate, Bf.Optionini);
                Bf.PutSetting("Update", "UpdateTime", CommonEx.UpdateTime, Bf.Optionini);
                // Only when ExecuteMode is 0 are the collected statements passed on; the client is
                // set to transaction load and to all tables.
                if (mx141i.t.B.ExecuteMode == 0)
                {
                    client.Load = 2;        //ロード方法(0:処理無, 1:一単語ずつ, 2:トランスアクション)

                    client.Table = 0;       //ADO対象テーブル(0:全テーブル, 1:displan 2:board 3:goods 4:hall 5:hpayout)

                    //商品情報の同期
                    client.Execute(1, _currAddress);
                }

                // Clears OrderCompute.Loading and sets the static Rip900s.ExecLGMenu flag, the
                // same flag Mx142s sets before running Rip900s.
                OrderCompute.Loading= false;
                Rip900s.ExecLGMenu = true;

                return success;
            }
            catch (Exception ex)
            {
                // Any exception logs, writes code 9999 with the exception message into the
                // response header, and returns false so the caller rolls back.
                Bf.Errorlog(ex);
                mx141i.h.B = mx141i.SetResult("Mx141", "S", 9999, ex.Message);
                return false;
            }
        }
    }
}
