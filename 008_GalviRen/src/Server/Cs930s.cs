/*
 * Handles a license-management request. LSecurityLog.CheckUser checks the user and password parsed
 * into Cs930i before anything else. A non-zero result is sent back as the result code, with no
 * login update and no transaction. Otherwise the connection is recorded through CSLogin.Update and
 * Cs930Proc runs in a BData transaction that commits only when it returns true. Cs930Proc switches
 * the static Cs010s.LicenseEntry flag, so the change is seen by every other user of that flag in
 * the process.
 */
using System;
using System.Net;
using System.Data.SqlClient;
using System.Text;

using GalviRen.Common;
using GalviRen.Data;
using GalviRen.Interface;
using GalviRen.Compute;

/***********************************************
 *  ライセンス管理
 *  Cs930s.cs
 * *********************************************/
namespace GalviRen.Server
{
    public class Cs930s
    {
        private string _currAddress = "";
        private string _currPort = "";
        private int _currDate = 0;
        private int _currTime = 0;

        public Cs930s()
        {
            _currDate = Bf.SysDate();
            _currTime = Bf.SysTime();
        }

        public void Cs930Socket(Sockets ssocket, StringBuilder requestData)
        {
            BData baseData = new BData();
            LSecurityLog slog = new LSecurityLog();
            Cs930i cs930i = new Cs930i();
            try
            {
                _currAddress = ((IPEndPoint)ssocket.WorkSockets.RemoteEndPoint).Address.ToString();
                _currPort = ((IPEndPoint)ssocket.WorkSockets.RemoteEndPoint).Port.ToString();
                cs930i.Cs930tToStruct(requestData);

                short ret = 0;
                // The assignment inside the condition keeps CheckUser's code in ret so it can be
                // sent unchanged. The return skips the reply from Cs930hToString.
                if ( 0 != (ret=slog.CheckUser(cs930i.t.B.ExecUser, cs930i.t.B.ExecPassword)) )
                {
                    ssocket.Send(cs930i.SetResultString("Cs930", "S", ret, ""), false);
                    return;
                }
               CSLogin.Update(cs930i.t.B.X1        , 
                              _currAddress         ,
                              _currPort            ,
                              cs930i.t.B.ExecCompany  , 
                              cs930i.t.B.ExecShop     ,
                              cs930i.t.B.ExecUser     ,
                              OnlineDefine.RequestPort,
                            (int)cs930i.t.B.ExecuteMode ) ;

               baseData.Open();
                baseData.BeginTransaction();
                if ( Cs930Proc(baseData, cs930i) )
                {
                    baseData.Commit();
                    baseData.Close();
                }
                else
                {
                    baseData.Rollback();
                    baseData.Close();
                }

                ssocket.Send(cs930i.Cs930hToString(), false);
            }
            catch (Exception e)
            {
                ssocket.Send(cs930i.SetResultString("Cs930", "S", (short)9999, e.Message), false);
                Bf.Errorlog(e);
            }
        }
        
        public bool Cs930Proc(BData update, Cs930i cs930i)
        {
            try
            {
                LControl lcontrol = new LControl();
            
                // Only the transaction name is set on the success path, and the rest of the result
                // keeps its existing values.
                cs930i.h.B.Transaction = "Cs930";
                // Id 100 turns LicenseEntry on and 109 turns it off. Any other Id changes nothing
                // and still returns true, so the caller commits.
                switch( cs930i.t.Id )
                {
                    case 100  :  //ライセンスの自動登録を開始する 
                        Cs010s.LicenseEntry = true; 
                        OnlineDefine.Console.Display("ライセンスの自動登録を開始しました。");
                        break;
                    case 109  :  //ライセンスの自動登録を終了する
                        Cs010s.LicenseEntry = false; 
                        OnlineDefine.Console.Display("ライセンスの自動登録を終了しました。");
                        break;
                }
                return true;
            }
            catch (Exception e)
            {
                cs930i.h.B = cs930i.SetResult( "Cs930", "S", (short)9999, e.Message );
                return Bf.Errorlog(e);
            }
        }
   }
}
