using System;
using System.Text;
using GalviRen.Common;
using GalviRen.Data;
using GalviRen.Interface;

namespace GalviRen.Server
{
    /// <summary>Mx200sクラス（テーブルマスタ）</summary>
    public class Mx200s
    {
        private string _currAddress = "";
        private string _currPort = "";
        private int _currDate = 0;
        private int _currTime = 0;
        //
        public Mx200s()
        {
            _currDate = Bf.SysDate();
            _currTime = Bf.SysTime();
        }
        //
        public void Mx200Socket(Sockets ssocket, StringBuilder requestData)
        {
            BData        update = new BData();
            Mx200i       mx200i = new Mx200i();
            //
            try
            {
                _currAddress = ((System.Net.IPEndPoint)ssocket.WorkSockets.RemoteEndPoint).Address.ToString();
                _currPort    = ((System.Net.IPEndPoint)ssocket.WorkSockets.RemoteEndPoint).Port.ToString();
                mx200i.Mx200tToStruct(requestData);
                mx200i.h.B.Transaction  = mx200i.t.B.Transaction;
                mx200i.h.B.ResultType   = "";
                mx200i.h.B.ResultCode   = 0;
                mx200i.h.B.ResultMessage= "";
                //
                CSLogin.Update(mx200i.t.B.X1,_currAddress,_currPort,mx200i.t.B.ExecCompany,mx200i.t.B.ExecShop,mx200i.t.B.ExecUser,OnlineDefine.RequestPort,(int)mx200i.t.B.ExecuteMode);
                //
                update.Open();
                update.BeginTransaction();
                bool ret = Mx200Proc(ssocket,update,mx200i);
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
                ssocket.Send(mx200i.Mx200hToString(),false);
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex);
                ssocket.Send(mx200i.SetResultString("Mx200","S",(short)9999,ex.Message),false);
            }
        }
        //
        public bool Mx200Proc(Sockets ssocket,BData update,Mx200i mx200i)
        {
            bool        ret = true;
            ITable      table=new ITable();
            string      sqlv ="";
            Cs970Send   cs   =new Cs970Send();
            //
            try
            {
                // 会社・店舗のテーブルを送られた明細で置き換える
                sqlv = "Delete From ITable ";
                sqlv+= " Where Company=" + mx200i.t.B.ExecCompany;
                sqlv+= " And   Shop="    + mx200i.t.B.ExecShop;
                if (update.Execute(sqlv) == false)
                {
                    mx200i.h.B = mx200i.SetResult("Mx200","S",(short)613,"(Mx200Proc:1) ( 会社:"+mx200i.t.B.ExecCompany+"/店舗:"+mx200i.t.B.ExecShop+" )");
                    return ret=false;
                }
                cs.AddQuery(sqlv);
                //
                for (int i=0; i<mx200i.t.Count; i++)
                {
                    table.F = mx200i.t.Detail[i];
                    table.F.CreateDate = _currDate;
                    table.F.CreateTime = _currTime;
                    table.F.CreateUser = mx200i.t.B.ExecUser;
                    table.F.UpdateDate = _currDate;
                    table.F.UpdateTime = _currTime;
                    table.F.UpdateUser = mx200i.t.B.ExecUser;
                    //
                    sqlv=table.InsertSQL(table.F).ToString();
                    cs.AddQuery(sqlv);
                    //
                    if (update.Execute(sqlv) == false)
                    {
                        mx200i.h.B = mx200i.SetResult("Mx200","S",(short)611,"(Mx200Proc:2) ( フロア:"+table.F.FloorNo+".テーブル№"+table.F.TableNo+" )");
                        return ret=false;
                    }
                }
                //
                CommonEx.ITable_UpdateDate = _currDate;
                CommonEx.ITable_UpdateTime = _currTime;
                Bf.PutSetting("Update","ITable_UpdateDate",CommonEx.ITable_UpdateDate,Bf.Optionini);
                Bf.PutSetting("Update","ITable_UpdateTime",CommonEx.ITable_UpdateTime,Bf.Optionini);
                //
                if (mx200i.t.B.ExecuteMode == 0)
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
                Bf.Errorlog(ex);
                mx200i.h.B = mx200i.SetResult("Mx200","S",(short)9999,ex.Message);
                return false;
            }
        }
    }
}
