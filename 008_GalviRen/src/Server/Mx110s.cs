/*
 * Handles one goods-master request from a socket client. Mx110Socket parses the request, records
 * the caller with CSLogin and runs Mx110Proc inside one BData transaction, which it commits or
 * rolls back depending on the returned flag. Mx110Proc deletes, inserts or updates the LGoods row
 * and keeps LGMenu rows and the goods image folder in step. It then rebuilds the goods' LGListHead
 * and LGList rows, either copied from the goods number in CFlg2 or taken from the request. Every
 * statement it runs is also queued in a Cs970Send; the queued statements become the response
 * records and are finally run through cs.Execute.
 */
using System;
using System.Text;
using GalviRen.Common;
using GalviRen.Data;
using GalviRen.Interface;
using GalviRen.Compute;

namespace GalviRen.Server
{
    public class Mx110s
    {
        /// <summary>
        /// Client address and port, filled by Mx110Socket; the address is later passed to
        /// cs.Execute at the end of Mx110Proc.
        /// </summary>
        private string _currAddress = "";
        private string _currPort = "";
        /// <summary>
        /// Taken once from Bf.SysDate and Bf.SysTime at construction, so every create and update
        /// stamp and every saved setting written by this instance carries the same values, even
        /// across later calls.
        /// </summary>
        private int _currDate = 0;
        private int _currTime = 0;
        //
        public Mx110s()
        {
            _currDate = Bf.SysDate();
            _currTime = Bf.SysTime();
        }
        //
        private static string SqlText(string value)
        {
            // Doubles each single quote so the value can sit inside a quoted SQL literal, e.g.
            // it's becomes it''s; null is turned into an empty string instead of failing on
            // Replace.
            if (value == null)
                return "";
            return value.Replace("'","''");
        }
        //
        public void Mx110Socket(Sockets ssocket, StringBuilder requestData)
        {
            // update carries the transaction that Mx110Proc writes through; mx110i holds the
            // parsed request in t and the response header in h.
            BData        update = new BData();
            LSecurityLog log = new LSecurityLog();
            Mx110i       mx110i = new Mx110i();
            //
            try
            {
                // Filled by Mx110Proc with one record per executed statement; it is sent only on
                // success, otherwise the header with its result code is sent instead.
                StringBuilder response = new StringBuilder("");
                //
                _currAddress = ((System.Net.IPEndPoint)ssocket.WorkSockets.RemoteEndPoint).Address.ToString();
                // The cast assumes an IP endpoint; any other endpoint type throws and lands in the
                // catch below.
                _currPort    = ((System.Net.IPEndPoint)ssocket.WorkSockets.RemoteEndPoint).Port.ToString();
                mx110i.Mx110tToStruct(requestData);
                // The reply echoes the request's Transaction and starts with an empty result, so a
                // run that sets no result returns code 0.
                mx110i.h.B.Transaction  = mx110i.t.B.Transaction;
                mx110i.h.B.ResultType   = "";
                mx110i.h.B.ResultCode   = 0;
                mx110i.h.B.ResultMessage= "";
                //
                CSLogin.Update(mx110i.t.B.X1,_currAddress,_currPort,mx110i.t.B.ExecCompany,mx110i.t.B.ExecShop,mx110i.t.B.ExecUser,OnlineDefine.RequestPort,(int)mx110i.t.B.ExecuteMode);
                //
                update.Open();
                // Every write in Mx110Proc shares this transaction, so a failure at any step also
                // undoes the earlier statements of the same request.
                update.BeginTransaction();
                bool ret = Mx110Proc(ssocket,update,mx110i,response);
                //
                if (ret == true)
                {
                    update.Commit();
                    update.Close();
                }
                else
                {
                    update.Rollback();
                    update.Close();
                }
                //
                if (ret == true)
                    ssocket.Send(response,false);
                else
                    ssocket.Send(mx110i.Mx110hToString(),false);
            }
            catch (Exception ex)
            {
                // Exceptions that reach here come from parsing, the endpoint cast, CSLogin, the
                // connection or sending; Mx110Proc catches its own. They are logged and answered
                // with code 9999 and the exception message.
                Bf.Errorlog(ex);
                ssocket.Send(mx110i.SetResultString("Mx110","S",(short)9999,ex.Message),false);
            }
        }
        //
        public bool Mx110Proc(Sockets ssocket,BData update,Mx110i mx110i,StringBuilder response)
        {
            // Applies the request and returns false after setting mx110i.h.B at the first failed
            // step, which makes the caller roll back. Each successful statement is queued in cs so
            // the same changes can be listed in the response and replayed through cs.Execute.
            bool        ret = true;
            BData       list0=new BData();
            LGoods      goods=new LGoods();
            LGListHead  head =new LGListHead();
            LGList      list =new LGList();
            string      sqlv ="";
            Cs970Send   cs   =new Cs970Send();
            //
            try
            {
                if (mx110i.t.Mode == 9)
                {
                    if (goods.Delete(update,mx110i.t.Data,0) == false)
                    {
                        mx110i.h.B = mx110i.SetResult("Mx110","S",(short)53,"(Mx110Proc:1) ( 商品:"+mx110i.t.Data.Goods.ToString()+" )");
                        return ret=false;
                    }
                    // DeleteSQL rebuilds, with the same arguments, the statement that goods.Delete
                    // ran, so the queue holds what was executed.
                    cs.AddQuery(goods.DeleteSQL(mx110i.t.Data,0).ToString());
                    // Only Company and Goods are filtered, so menu entries of the deleted goods go
                    // for every shop and time slot.
                    sqlv = "Delete From LGMenu ";
                    sqlv+= " Where Company=" + mx110i.t.Data.Company;
                    sqlv+= " And   Goods="   + mx110i.t.Data.Goods;
                    if (update.Execute(sqlv) == false)
                    {
                        mx110i.h.B = mx110i.SetResult("Mx110","S",(short)573,"(Mx110Proc:2) ( LGMenu:"+ mx110i.t.Data.Goods+" )");
                        return ret=false;
                    }
                    cs.AddQuery(sqlv);
                    //
                    string sf = OnlineDefine.Console.GetGoodsFolder();
                    // The folder name is the goods number padded to four digits, e.g. goods 37
                    // gives 0037 under the goods folder; numbers above 9999 keep all their digits.
                    string sd = sf + "\\" + mx110i.t.Data.Goods.ToString("0000");
                    // The folder is removed at once, before the list deletions below and before
                    // the caller commits.
                    Bf.DeleteFolder(sd);
                }
                else
                {
                    // An existing row is replaced by the request's Data as a whole; only Image is
                    // carried over from the stored row, and the update stamps are set here.
                    if (goods.Get(mx110i.t.Data.Company,mx110i.t.Data.Goods) == true)
                    {
                        string image = goods.F.Image;
                        goods.F            = mx110i.t.Data;
                        goods.F.Image      = image;
                        goods.F.UpdateDate = _currDate;
                        goods.F.UpdateTime = _currTime;
                        goods.F.UpdateUser = mx110i.t.B.ExecUser;
                        if (goods.Update(update,goods.F) == false)
                        {
                            mx110i.h.B = mx110i.SetResult("Mx110","S",(short)52,"(Mx110Proc:3) ( 商品:"+mx110i.t.Data.Goods.ToString()+" )");
                            return ret=false;
                        }
                        cs.AddQuery(goods.UpdateSQL(goods.F,mx110i.t.Data.Goods).ToString());
                    }
                    else
                    {
                        // In mode 2 with a changed number this is the usual path, because Get
                        // looked up the new number; create and update stamps both get this
                        // instance's time and user.
                        goods.F            = mx110i.t.Data;
                        goods.F.CreateDate = _currDate;
                        goods.F.CreateTime = _currTime;
                        goods.F.CreateUser = mx110i.t.B.ExecUser;
                        goods.F.UpdateDate = _currDate;
                        goods.F.UpdateTime = _currTime;
						goods.F.UpdateUser = mx110i.t.B.ExecUser;
                        if (goods.Insert(update,goods.F) == false)
                        {
                            mx110i.h.B = mx110i.SetResult("Mx110","S",(short)51,"(Mx110Proc:4) ( 商品:"+mx110i.t.Data.Goods.ToString()+" )");
                            return ret=false;
                        }
                        cs.AddQuery(goods.InsertSQL(goods.F).ToString());
                    }
                    //商品番号変更
                    if (mx110i.t.Mode == 2)
                    {
                        // Renumbering: the row under the new number has already been written
                        // above, so the old row is deleted and its menu entries and image folder
                        // are moved over.
                        if (mx110i.t.Data.Goods != mx110i.t.OldGoods)
                        {
                            sqlv = "Delete From LGoods";
                            sqlv+= " Where Company=" + mx110i.t.Data.Company;
                            sqlv+= " And   Goods="   + mx110i.t.OldGoods;
                            if (update.Execute(sqlv) == false)
                            {
                                mx110i.h.B = mx110i.SetResult("Mx110","S",(short)53,"(Mx110Proc:5) ( LGoods:"+ mx110i.t.OldGoods+" )");
                                return ret=false;
                            }
                            cs.AddQuery(sqlv);
                            //
                            sqlv = "Update LGMenu Set ";
                            // Menu rows of the old number are pointed at the new one, and their
                            // name and four language fields are refreshed from the request through
                            // SqlText.
                            sqlv+= " Goods="       + mx110i.t.Data.Goods;
                            sqlv+= ",GGroupName='" + SqlText(mx110i.t.Data.GoodsName)  +"'";
                            sqlv+= ",GGroupLang1='"+ SqlText(mx110i.t.Data.GoodsLang1) +"'";
                            sqlv+= ",GGroupLang2='"+ SqlText(mx110i.t.Data.GoodsLang2) +"'";
                            sqlv+= ",GGroupLang3='"+ SqlText(mx110i.t.Data.GoodsLang3) +"'";
                            sqlv+= ",GGroupLang4='"+ SqlText(mx110i.t.Data.GoodsLang4) +"'";
                            sqlv+= ",UpdateDate=" + _currDate;
                            sqlv+= ",UpdateTime=" + _currTime;
                            sqlv+= ",UpdateUser=" + mx110i.t.B.ExecUser;
                            sqlv+= " Where Company=" + mx110i.t.Data.Company;
                            sqlv+= " And   Goods="   + mx110i.t.OldGoods;
                            if (update.Execute(sqlv) == false)
                            {
                                mx110i.h.B = mx110i.SetResult("Mx110","S",(short)572,"(Mx110Proc:6) ( LGMenu:"+ mx110i.t.Data.Goods +" )");
                                return ret=false;
                            }
                            cs.AddQuery(sqlv);
                            //
                            string srcd = OnlineDefine.Console.GetGoodsFolder() + "\\" + mx110i.t.OldGoods.ToString("0000");
                            string dsdd = OnlineDefine.Console.GetGoodsFolder() + "\\" + mx110i.t.Data.Goods.ToString("0000");
                            // The image folder follows the number, e.g. 0012 becomes 0034 when
                            // goods 12 is renumbered to 34.
                            Bf.MoveFolder(srcd,dsdd);
                        }
                        else
                        {
                            sqlv = "Update LGMenu Set ";
                            sqlv+= " GGroupName='" + SqlText(mx110i.t.Data.GoodsName)  +"'";
                            sqlv+= ",GGroupLang1='"+ SqlText(mx110i.t.Data.GoodsLang1) +"'";
                            sqlv+= ",GGroupLang2='"+ SqlText(mx110i.t.Data.GoodsLang2) +"'";
                            sqlv+= ",GGroupLang3='"+ SqlText(mx110i.t.Data.GoodsLang3) +"'";
                            sqlv+= ",GGroupLang4='"+ SqlText(mx110i.t.Data.GoodsLang4) +"'";
                            sqlv+= ",UpdateDate=" + _currDate;
                            sqlv+= ",UpdateTime=" + _currTime;
                            sqlv+= ",UpdateUser=" + mx110i.t.B.ExecUser;
                            sqlv+= " Where Company=" + mx110i.t.Data.Company;
                            sqlv+= " And   Goods="   + mx110i.t.Data.Goods;
                            if (update.Execute(sqlv) == false)
                            {
                                mx110i.h.B = mx110i.SetResult("Mx110","S",(short)572,"(Mx110Proc:7) ( LGMenu:"+ mx110i.t.Data.Goods +" )");
                                return ret=false;
                            }
                            cs.AddQuery(sqlv);
                        }
                    }
                }
                //
                sqlv = "Delete From LGListHead ";
                // The list rows of the goods are cleared in every mode, so the steps below always
                // rebuild them from nothing and a deleted goods keeps none.
                sqlv+= " Where Company=" + mx110i.t.Data.Company;
                sqlv+= " And   Goods="   + mx110i.t.Data.Goods;
                if (update.Execute(sqlv) == false)
                {
                    mx110i.h.B = mx110i.SetResult("Mx110","S",(short)583,"(Mx110Proc:8) ( 商品:"+mx110i.t.Data.Goods.ToString()+" )");
                    return ret=false;
                }
                cs.AddQuery(sqlv);
                //
                sqlv = "Delete From LGList ";
                sqlv+= " Where Company=" + mx110i.t.Data.Company;
                sqlv+= " And   Goods="   + mx110i.t.Data.Goods;
                if (update.Execute(sqlv) == false)
                {
                    mx110i.h.B = mx110i.SetResult("Mx110","S",(short)593,"(Mx110Proc:9) ( 商品:"+mx110i.t.Data.Goods.ToString()+" )");
                    return ret=false;
                }
                cs.AddQuery(sqlv);
                //
                if (mx110i.t.Data.CFlg2 != 0 && mx110i.t.Mode != 9)
                {
                    // A non-zero CFlg2 is read as another goods number whose LGListHead and LGList
                    // rows are copied under this goods with fresh create and update stamps; in
                    // mode 9 nothing is copied.
                    LGListHead.StructLGListHead[] headsV = new LGListHead.StructLGListHead[0];
                    LGList.StructLGList[]         listsV = new LGList.StructLGList[0];
                    //
                    sqlv = "Select * From LGListHead ";
                    sqlv+= " Where Company=" + mx110i.t.Data.Company;
                    sqlv+= " And   Goods="   + mx110i.t.Data.CFlg2;
                    // Both reads go through list0, a BData apart from update, and all rows are
                    // buffered into the arrays before any insert runs; zero rows leave the arrays
                    // empty and the insert loops do nothing.
                    list0.ExecuteReader(sqlv);
                    while (list0.Read() == true)
                    {
                        Array.Resize(ref headsV,headsV.Length+1);
                        headsV[headsV.Length-1] = head.DataToStruct(list0);
                        headsV[headsV.Length-1].Goods      = mx110i.t.Data.Goods;
                        headsV[headsV.Length-1].CreateDate = _currDate;
                        headsV[headsV.Length-1].CreateTime = _currTime;
                        headsV[headsV.Length-1].CreateUser = mx110i.t.B.ExecUser;
                        headsV[headsV.Length-1].UpdateDate = _currDate;
                        headsV[headsV.Length-1].UpdateTime = _currTime;
                        headsV[headsV.Length-1].UpdateUser = mx110i.t.B.ExecUser;
                    }
                    //
                    sqlv = "Select * From LGList ";
                    sqlv+= " Where Company=" + mx110i.t.Data.Company;
                    sqlv+= " And   Goods="   + mx110i.t.Data.CFlg2;
                    list0.ExecuteReader(sqlv);
                    while (list0.Read() == true)
                    {
                        Array.Resize(ref listsV,listsV.Length+1);
                        listsV[listsV.Length-1] = list.DataToStruct(list0);
                        listsV[listsV.Length-1].Goods      = mx110i.t.Data.Goods;
                        listsV[listsV.Length-1].CreateDate = _currDate;
                        listsV[listsV.Length-1].CreateTime = _currTime;
                        listsV[listsV.Length-1].CreateUser = mx110i.t.B.ExecUser;
                        listsV[listsV.Length-1].UpdateDate = _currDate;
                        listsV[listsV.Length-1].UpdateTime = _currTime;
                        listsV[listsV.Length-1].UpdateUser = mx110i.t.B.ExecUser;
                    }
                    //
                    for (int i=0; i<headsV.Length; i++)
                    {
                        // Each copied row is inserted through the transaction and its SQL queued;
                        // the first failure stops the copy with code 581.
                        if (head.Insert(update,headsV[i]) == false)
                        {
                            mx110i.h.B = mx110i.SetResult("Mx110","S",(short)581,"(Mx110Proc:10) ( 商品:"+mx110i.t.Data.Goods.ToString(Global.EditGoods)+" )");
                            return ret=false;
                        }
                        cs.AddQuery(head.InsertSQL(headsV[i]).ToString());
                    }
                    //
                    for (int i=0; i<listsV.Length; i++)
                    {
                        if (list.Insert(update,listsV[i]) == false)
                        {
                            mx110i.h.B = mx110i.SetResult("Mx110","S",(short)581,"(Mx110Proc:11) ( 商品:"+mx110i.t.Data.Goods.ToString(Global.EditGoods)+" )");
                            return ret=false;
                        }
                        cs.AddQuery(list.InsertSQL(listsV[i]).ToString());
                    }
                }
                //
                if (mx110i.t.Data.GGroup == 8)
                {
                    // For GGroup 8 the list rows are cleared again, which also removes anything
                    // just copied from CFlg2, so the request's own Head and List take their place.
                    sqlv = "Delete From LGListHead ";
                    sqlv+= " Where Company=" + mx110i.t.Data.Company;
                    sqlv+= " And   Goods="   + mx110i.t.Data.Goods;
                    if (update.Execute(sqlv) == false)
                    {
                        mx110i.h.B = mx110i.SetResult("Mx110","S",(short)583,"(Mx110Proc:12) ( 商品:"+mx110i.t.Data.Goods.ToString(Global.EditGoods)+" )");
                        return ret=false;
                    }
                    cs.AddQuery(sqlv);
                    //
                    sqlv = "Delete From LGList ";
                    sqlv+= " Where Company=" + mx110i.t.Data.Company;
                    sqlv+= " And   Goods="   + mx110i.t.Data.Goods;
                    if (update.Execute(sqlv) == false)
                    {
                        mx110i.h.B = mx110i.SetResult("Mx110","S",(short)593,"(Mx110Proc:13) ( 商品:"+mx110i.t.Data.Goods.ToString(Global.EditGoods)+" )");
                        return ret=false;
                    }
                    cs.AddQuery(sqlv);
                    //
                    if (mx110i.t.List.Length > 0 && mx110i.t.Mode != 9)
                    {
                        // The head is written only when the request brings at least one List entry
                        // and the mode is not 9; in mode 9 this branch ends after the deletes.
                        head.F            = mx110i.t.Head;
                        head.F.CreateDate = _currDate;
                        head.F.CreateTime = _currTime;
                        head.F.CreateUser = mx110i.t.B.ExecUser;
                        head.F.UpdateDate = _currDate;
                        head.F.UpdateTime = _currTime;
                        head.F.UpdateUser = mx110i.t.B.ExecUser;
                        head.F.UpdateUser = mx110i.t.B.ExecUser;
                        //
                        if (head.Insert(update,head.F) == false)
                        {
                            mx110i.h.B = mx110i.SetResult("Mx110","S",(short)581,"(Mx110Proc:14) ( 商品:"+mx110i.t.Head.Goods.ToString(Global.EditGoods)+" )");
                            return ret=false;
                        }
                        cs.AddQuery(head.InsertSQL(head.F).ToString());
                        //
                        for (int i=0; i<mx110i.t.List.Length; i++)
                        {
                            // Entries with Attr 0, or with a zero Goods or SubGoods, are skipped
                            // without error, so a List made only of such entries still writes the
                            // head but no detail rows.
                            if (mx110i.t.List[i].Attr == 0)
                            {
                                continue;
                            }
                            if (mx110i.t.List[i].Goods==0 || mx110i.t.List[i].SubGoods==0)
                            {
                                continue;
                            }
                            list.F            = mx110i.t.List[i];
                            list.F.CreateDate = _currDate;
                            list.F.CreateTime = _currTime;
                            list.F.CreateUser = mx110i.t.B.ExecUser;
                            list.F.UpdateDate = _currDate;
                            list.F.UpdateTime = _currTime;
                            list.F.UpdateUser = mx110i.t.B.ExecUser;
                            if (list.Insert(update,list.F) == false)
                            {
                                mx110i.h.B = mx110i.SetResult("Mx110","S",(short)591,"(Mx110Proc:15) ( 商品:"+mx110i.t.List[i].Goods.ToString(Global.EditGoods)+"-"+mx110i.t.List[i].SubGoods.ToString(Global.EditGoods)+" )");
                                return ret=false;
                            }
                            cs.AddQuery(list.InsertSQL(list.F).ToString());
                        }
                    }
                }
                //
                for (int i=0; i<cs.Query.Length; i++)
                {
                    // Each queued statement becomes one response record: the header is reused with
                    // its Query set, serialized, and closed with SplitChar followed by /LF.
                    mx110i.h.Query = cs.Query[i];
                    response.Append(mx110i.Mx110hToString());
                    response.Append(Global.SplitChar+"/LF");
                    // Only ExecuteMode 0 flushes in pieces: past 65000 characters the buffer is
                    // sent with flag true and emptied, e.g. with 1,000-character records the 66th
                    // append reaches 66,000 and triggers a send. These pieces leave before the
                    // caller commits; other modes keep everything for the single send in
                    // Mx110Socket.
                    if (mx110i.t.B.ExecuteMode == 0)
                    {
                        if (response.Length > 65000)
                        {
                            ssocket.Send(response,true);
                            response.Length = 0;
                        }
                    }
                }
                //
                CommonEx.UpdateDate       = _currDate;
                CommonEx.UpdateTime       = _currTime;
                CommonEx.LGoods_UpdateDate= _currDate;
                CommonEx.LGoods_UpdateTime= _currTime;
                Bf.PutSetting("Update","LGoods_UpdateDate",CommonEx.LGoods_UpdateDate,Bf.Optionini);
                Bf.PutSetting("Update","LGoods_UpdateTime",CommonEx.LGoods_UpdateTime,Bf.Optionini);
                Bf.PutSetting("Update","UpdateDate"       ,CommonEx.UpdateDate       ,Bf.Optionini);
                Bf.PutSetting("Update","UpdateTime"       ,CommonEx.UpdateTime       ,Bf.Optionini);
                //
                OrderCompute.Loading = false;
                //
                cs.Load       = 2;
                // The queued statements go to cs.Execute with the client address only after every
                // database step has succeeded, though still before the caller commits.
                cs.Table      = 90;
                cs.Execute(1,_currAddress);
                //
                return ret;
            }
            catch (Exception ex)
            {
                // An exception from any step is logged and reported as code 9999 with its message;
                // returning false makes the caller roll back.
                Bf.Errorlog(ex);
                mx110i.h.B = mx110i.SetResult("Mx110","S",(short)9999,ex.Message);
                return ret=false;
            }
            finally
            {
                // list0 is closed on every exit, including the early returns after a failed step.
                list0.Close();
            }
        }
    }
}
