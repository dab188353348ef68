/*
 * Handles one socket request end to end. Cs910tToStruct parses the incoming text into a Cs910i,
 * and the remote address and port go with the parsed values to CSLogin.Update. Cs910Proc then runs
 * inside one BData transaction, and its boolean result alone picks commit or rollback. A reply
 * from Cs910hToString is sent either way, while an exception anywhere sends a result string with
 * code 9999 instead.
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
 *  端末操作時刻登録
 *  Cs910s.cs
 * *********************************************/
namespace GalviRen.Server
{
    public class Cs910s
    {
        private string _currAddress = "";
        private string _currPort = "";
        private int _currDate = 0;
        private int _currTime = 0;

        /// <summary>
        /// _currDate and _currTime are set once here. Every terminal update made by this instance
        /// is stamped with these values, not fresh ones per request.
        /// </summary>
        public Cs910s()
        {
            _currDate = Bf.SysDate();
            _currTime = Bf.SysTime();
        }

        public void Cs910Socket(Sockets ssocket, StringBuilder requestData)
        {
            BData baseData = new BData();
            Cs910i cs910i = new Cs910i();
            try
            {
                // The remote endpoint is cast to IPEndPoint to split address and port, and both
                // are kept only to be passed to CSLogin.Update.
                _currAddress = ((IPEndPoint)ssocket.WorkSockets.RemoteEndPoint).Address.ToString();
                _currPort = ((IPEndPoint)ssocket.WorkSockets.RemoteEndPoint).Port.ToString();

                cs910i.Cs910tToStruct( requestData );
                CSLogin.Update( cs910i.t.B.X1        , 
                                _currAddress         ,
                                _currPort            ,
                                cs910i.t.B.ExecCompany  , 
                                cs910i.t.B.ExecShop     ,
                                cs910i.t.B.ExecUser     ,
                                OnlineDefine.RequestPort,
                              (int)cs910i.t.B.ExecuteMode ) ;

                baseData.Open();
                // Commit or rollback depends only on what Cs910Proc returns, and Close follows
                // either outcome.
                baseData.BeginTransaction();
                if ( Cs910Proc(cs910i, baseData) )
                {
                    baseData.Commit();
                    baseData.Close();
                }
                else
                {
                    baseData.Rollback();
                    baseData.Close();
                }

                // The reply is sent after the transaction ends, so it carries whatever result
                // Cs910Proc last stored through SetResult, including failure codes 9 or 6.
                ssocket.Send( cs910i.Cs910hToString(), false );
            }
            catch (Exception e)
            {
                ssocket.Send( cs910i.SetResultString("Cs910", "S", (short)9999, e.Message), false);
                Bf.Errorlog(e);
            }
        }

        public bool Cs910Proc( Cs910i cs910i, BData update)
        {
            try
            {
                // The result starts as code 0 with blank texts and is replaced only on a failure
                // path, so success needs no further SetResult call.
                cs910i.h.B = cs910i.SetResult("Cs910", "", (short)0, "");
                LSecurityLog securitylog = new LSecurityLog();
                securitylog.Write( cs910i.t.B.ExecCompany ,
                                   cs910i.t.B.ExecShop    ,
                                   cs910i.t.SMode         ,
                                   cs910i.t.User          ,
                                   cs910i.t.RegiNo        ,
                                   cs910i.t.JKin          ,
                                   cs910i.t.RKin          ,
                                   cs910i.t.Oturi         ,
                                   cs910i.t.Result        ,
                                   cs910i.t.Comment       ,
                                   cs910i.t.B.Transaction);

                // When TNo is 0, only the security log entry is written and the terminal row is
                // left untouched.
                if (cs910i.t.TNo != 0)
                {
                    LTerminal lterminal = new LTerminal();
                    // A missing terminal row gives code 9 and a failed update gives code 6. Both
                    // return false so the caller rolls back, and the message includes the X1
                    // value.
                    if ( ! lterminal.Get(update, cs910i.t.B.X1) )
                    {
                        cs910i.h.B = cs910i.SetResult("Cs910", "S", (short)9, "(Cs910Proc:1) ( Termid:" + cs910i.t.B.X1 + " )");
                        return false;
                    }
                    lterminal.F.Filler1 = cs910i.t.TNo;
                    lterminal.F.UpdateDate = _currDate;
                    lterminal.F.UpdateTime = _currTime;
                    lterminal.F.UpdateUser = cs910i.t.B.ExecUser;
                    if ( ! lterminal.Update(update, lterminal.F) )
                    {
                        cs910i.h.B = cs910i.SetResult("Cs910", "S", (short)6, "(Cs910Proc:2) ( Termid:" + cs910i.t.B.X1 + " )");
                        return false;
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                // The return value of Errorlog becomes this method's result, so it decides commit
                // versus rollback in Cs910Socket.
                cs910i.h.B = cs910i.SetResult("Cs910", "S", (short)9999, e.Message );
                return Bf.Errorlog(e);
            }
        }
   }
}
