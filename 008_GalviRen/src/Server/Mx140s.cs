/*
 * Replaces the menu entries of one shop and time slot for a socket client. Mx140Socket parses the
 * request, records the caller with CSLogin and runs Mx140Proc inside one BData transaction,
 * committing or rolling back on its result. Mx140Proc deletes the matching LGMenu rows, then,
 * unless the mode is 9, inserts a group row and one row per listed goods. Each statement is added
 * both to the reply header's Query list and to a Cs970Send, which is executed afterwards only in
 * ExecuteMode 0.
 */
using System;
using System.Text;
using GalviRen.Common;
using GalviRen.Data;
using GalviRen.Interface;
using GalviRen.Compute;

namespace GalviRen.Server
{
    public class Mx140s
    {
        private string _currAddress = "";
        private string _currPort = "";
        /// <summary>
        /// Taken once at construction, so every row written by this instance carries the same
        /// create stamps.
        /// </summary>
        private int _currDate = 0;
        private int _currTime = 0;
        //
        public Mx140s()
        {
            _currDate = Bf.SysDate();
            _currTime = Bf.SysTime();
        }
        //
        public void Mx140Socket(Sockets ssocket, StringBuilder requestData)
        {
            BData        update = new BData();
            LSecurityLog log = new LSecurityLog();
            Mx140i       mx140i = new Mx140i();
            //
            try
            {
                // The cast assumes an IP endpoint; any other type throws into the catch below.
                _currAddress = ((System.Net.IPEndPoint)ssocket.WorkSockets.RemoteEndPoint).Address.ToString();
                _currPort    = ((System.Net.IPEndPoint)ssocket.WorkSockets.RemoteEndPoint).Port.ToString();
                mx140i.Mx140tToStruct(requestData);
                mx140i.h.B.Transaction  = mx140i.t.B.Transaction;
                mx140i.h.B.ResultType   = "";
                mx140i.h.B.ResultCode   = 0;
                mx140i.h.B.ResultMessage= "";
                //
                CSLogin.Update(mx140i.t.B.X1,_currAddress,_currPort,mx140i.t.B.ExecCompany,mx140i.t.B.ExecShop,mx140i.t.B.ExecUser,OnlineDefine.RequestPort,(int)mx140i.t.B.ExecuteMode);
                //
                update.Open();
                // The delete and all inserts share this transaction, so a failed insert also
                // undoes the delete.
                update.BeginTransaction();
                bool ret = Mx140Proc(ssocket,update,mx140i);
                //
                if (ret == true)
                {
                    update.Commit();
                    update.Close();
                }
                else
                {
                    // Unlike Mx110Socket, the header is sent whether or not Mx140Proc succeeded;
                    // after a failure it holds the result code set there.
                    update.Rollback();
                    update.Close();
                }
                //
                ssocket.Send(mx140i.Mx140hToString(),false);
            }
            catch (Exception ex)
            {
                // Exceptions outside Mx140Proc are logged and answered with code 9999 and the
                // exception message.
                Bf.Errorlog(ex);
                ssocket.Send(mx140i.SetResultString("Rx140","S",(short)9999,ex.Message),false);
            }
        }
        //
        public bool Mx140Proc(Sockets ssocket,BData update,Mx140i mx140i)
        {
            bool        ret = true;
            LGMenu      gmenu=new LGMenu();
            LGoods      goods=new LGoods();
            string      sqlv ="";
            Cs970Send   cs   =new Cs970Send();
            //
            try
            {
                sqlv = "Delete From LGMenu ";
                sqlv+= " Where Company=" + mx140i.t.Company;
                sqlv+= " And   Shop="    + mx140i.t.Shop;
                sqlv+= " And   TimeKbn=" + mx140i.t.TimeKbn;
                // A group level of 0 adds no filter, so zero widens the delete: with GGroup1 3 and
                // GGroup2 and GGroup3 0, every row of group 3 for that shop and slot is removed,
                // whatever its lower levels.
                if (mx140i.t.GGroup1 != 0)
                    sqlv+= " And   GGroup1=" + mx140i.t.GGroup1;
                if (mx140i.t.GGroup2 != 0)
                    sqlv+= " And   GGroup2=" + mx140i.t.GGroup2;
                if (mx140i.t.GGroup3 != 0)
                    sqlv+= " And   GGroup3=" + mx140i.t.GGroup3;
                if (update.Execute(sqlv) == false)
                {
                    mx140i.h.B = mx140i.SetResult("Mx140","S",(short)573,"(Mx140Proc:1) ( 時間帯:"+mx140i.t.TimeKbn+" )");
                    return ret=false;
                }
                // Each statement is appended to h.Query and Count is raised with it, so the reply
                // lists what was run.
                Array.Resize(ref mx140i.h.Query,mx140i.h.Query.Length+1);
                mx140i.h.Query[mx140i.h.Query.Length-1]=sqlv;
                mx140i.h.Count ++;
                cs.AddQuery(sqlv);
                //
                if (mx140i.t.Mode != 9)
                {
                    // The first row written describes the group itself: Goods 0, with the
                    // request's name, sort, memo and image file, the last stored in FillerX2.
                    gmenu = new LGMenu();
                    gmenu.F.Company  =mx140i.t.Company;
                    gmenu.F.Shop     =mx140i.t.Shop;
                    gmenu.F.TimeKbn  =mx140i.t.TimeKbn;
                    gmenu.F.GGroup1  =mx140i.t.GGroup1;
                    gmenu.F.GGroup2  =mx140i.t.GGroup2;
                    gmenu.F.GGroup3  =mx140i.t.GGroup3;
                    gmenu.F.Goods    =0; //分類情報
                    gmenu.F.GGroupName  =mx140i.t.GGroupName;
                    gmenu.F.Sort     =mx140i.t.Sort;
                    gmenu.F.Memo     =mx140i.t.Memo;
                    gmenu.F.FillerX2 =mx140i.t.ImageFile;
                    gmenu.F.CreateDate =_currDate;
                    gmenu.F.CreateTime =_currTime;
                    gmenu.F.CreateUser =mx140i.t.B.ExecUser;
                    //
                    Array.Resize(ref mx140i.h.Query,mx140i.h.Query.Length+1);
                    // The statement is recorded before Insert runs, so after a failed insert the
                    // reply still lists it even though the transaction is rolled back.
                    sqlv=gmenu.InsertSQL(gmenu.F).ToString();
                    mx140i.h.Query[mx140i.h.Query.Length-1]=sqlv;
                    mx140i.h.Count ++;
                    cs.AddQuery(sqlv);
                    //
                    if (gmenu.Insert(update,gmenu.F) == false)
                    {
                        mx140i.h.B = mx140i.SetResult("Mx140","S",(short)571,"(Mx140Proc:3) ( 時間帯:"+mx140i.t.TimeKbn+".分類(1):"+mx140i.t.GGroup1+".分類(2):"+mx140i.t.GGroup2+" )");
                        return ret=false;
                    }
                    //
                    for (int i=0; i<mx140i.t.Detail.Length; i++)
                    {
                        // Detail entries with Goods 0 are skipped without error.
                        if (mx140i.t.Detail[i].Goods == 0)
                        {
                            continue;
                        }
                        //
                        goods.Get(mx140i.t.Company,mx140i.t.Detail[i].Goods);
                        //
                        gmenu = new LGMenu();
                        // A fresh LGMenu per row; its name is copied from the LGoods record that
                        // goods.Get loaded just before.
                        gmenu.F.Company    =mx140i.t.Company;
                        gmenu.F.Shop       =mx140i.t.Shop;
                        gmenu.F.TimeKbn    =mx140i.t.TimeKbn;
                        gmenu.F.GGroup1    =mx140i.t.GGroup1;
                        gmenu.F.GGroup2    =mx140i.t.GGroup2;
                        gmenu.F.GGroup3    =mx140i.t.GGroup3;
                        gmenu.F.Goods      =mx140i.t.Detail[i].Goods;
                        gmenu.F.GGroupName =goods.F.GoodsName;         
                        gmenu.F.Sort       =mx140i.t.Detail[i].Sort;
                        gmenu.F.Memo       =mx140i.t.Memo;
                        gmenu.F.CreateDate =_currDate;
                        gmenu.F.CreateTime =_currTime;
                        gmenu.F.CreateUser =mx140i.t.B.ExecUser;
                        //
                        Array.Resize(ref mx140i.h.Query,mx140i.h.Query.Length+1);
                        sqlv=gmenu.InsertSQL(gmenu.F).ToString();
                        mx140i.h.Query[mx140i.h.Query.Length-1]=sqlv;
                        mx140i.h.Count ++;
                        cs.AddQuery(sqlv);
                        //
                        if (gmenu.Insert(update,gmenu.F) == false)
                        {
                            mx140i.h.B = mx140i.SetResult("Mx140","S",(short)571,"(Mx140Proc:3) ( 時間帯:"+mx140i.t.TimeKbn+".商品:"+mx140i.t.Detail[i].Goods.ToString(Global.EditGoods)+" )");
                            return ret=false;
                        }
                    }
                }
                // Set after the rows are written in any mode, including a plain delete in mode 9.
                Rip900s.ExecLGMenu = true;
                OrderCompute.Loading = false;
                // Only ExecuteMode 0 replays the queued statements through cs.Execute with the
                // client address.
                if (mx140i.t.B.ExecuteMode == 0)
                {
                    cs.Load       = 2;
                    cs.Table      = 0;
                    cs.Execute(1,_currAddress);
                }
                //
                return ret;
            }
            catch (Exception ex)
            {
                // Returns false directly after setting code 9999, so the caller rolls back and
                // sends this header.
                Bf.Errorlog(ex);
                mx140i.h.B = mx140i.SetResult("Mx140","S",(short)9999,ex.Message);
                return false;
            }
        }
    }
}
