/*
 * Processes a logoff request inside one database transaction. Cs019Socket parses the request,
 * seeds the reply header from it, opens a transaction and calls Cs019Proc. Cs019Proc drops the
 * session from CSLogin, stamps the user row, writes the terminal row with a cleared status and
 * close time, and adds a system log entry. Cs019Socket then writes a security log entry for
 * success or for the failure header, commits or rolls back, and sends the header back. The _online
 * flag that Cs019Socket sets is what makes Cs019Proc remove the CSLogin entry.
 */
namespace GalviRen.Server
{
    using System;
    using System.Net.Sockets;
    using System.Net;
    using System.Text;
    using GalviRen.Common;
    using GalviRen.Data;
    using GalviRen.Interface;

    /// <summary>
    /// スレッドモードのサーバ機能
    /// </summary>
    public class Cs019s
    {
        private string _currAddress = "";
        private string _currPort = "";
        /// <summary>
        /// Taken once in the constructor, so every update stamp that Cs019Proc writes uses that
        /// moment, not the time of the call.
        /// </summary>
        private int _currDate = 0;
        private int _currTime = 0;
        private bool _online = false;

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public Cs019s()
        {
            _currDate = Bf.SysDate();
            _currTime = Bf.SysTime();
        }

        /// <summary>
        /// サーバの処理本体を起動
        /// </summary>
        public void Cs019Socket(Sockets ssocket, StringBuilder requestData)
        {
            BData bData = new BData();
            LSecurityLog lSecurityLog = new LSecurityLog();
            Cs019i cs019i = new Cs019i();

            try
            {
                _online = true;
                _currAddress = ((IPEndPoint)(ssocket.WorkSockets.RemoteEndPoint)).Address.ToString();
                _currPort = ((IPEndPoint)(ssocket.WorkSockets.RemoteEndPoint)).Port.ToString();

                cs019i.Cs019tToStruct(requestData);
                // The header starts with the request's transaction and a cleared result, so a
                // successful run replies with no error; Cs019Proc replaces B when a step fails.
                cs019i.h.B.Transaction = cs019i.t.B.Transaction;
                cs019i.h.B.ResultType = "";
                cs019i.h.B.ResultCode = 0;
                cs019i.h.B.ResultMessage = "";

                bData.Open();
                bData.BeginTransaction();

                bool ret = Cs019Proc(ssocket, bData, cs019i);

                // Both security log entries use code 19 and are written through bData before
                // Commit or Rollback; the failure entry passes 8 and the error header text instead
                // of the logoff message.
                if (ret)
                {
                    lSecurityLog.Write(bData, cs019i.t.B.ExecCompany, cs019i.t.B.ExecShop, 19, cs019i.t.User, 0, 0, 0, 0, 0, "ログオフ (" + _currAddress + ")", cs019i.t.B.Transaction);
                }
                else
                {
                    lSecurityLog.Write(bData, cs019i.t.B.ExecCompany, cs019i.t.B.ExecShop, 19, cs019i.t.User, 0, 0, 0, 0, 8, "(" + _currAddress + ") " + cs019i.BasehToString(cs019i.h.B), cs019i.t.B.Transaction);
                }

                if (ret)
                {
                    bData.Commit();
                    bData.Close();
                }
                else
                {
                    bData.Rollback();
                    bData.Close();
                }

                ssocket.Send(cs019i.Cs019hToString(), false);
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex);
                // Any exception, including one from Open, Commit or Send, is logged and answered
                // with a 9999 error reply.
                ssocket.Send(cs019i.SetResultString("Cs019", "S", 9999, ex.Message), false);
            }
        }

        /// <summary>
        ///  内部処理関数
        /// </summary>
        /// <param name="update"></param>
        /// <param name="cs019i"></param>
        /// <returns></returns>
        public bool Cs019Proc(Sockets ssocket, BData update, Cs019i cs019i)
        {
            bool flg = false;
            try
            {
                LUser lUser = new LUser();
                LTerminal lTerminal = new LTerminal();
                LSystemLog lSystemLog = new LSystemLog();

                // An unknown user is rejected with result type E and code 1 before anything
                // changes, so the CSLogin entry is kept.
                if (!lUser.Get(update, cs019i.t.User))
                {
                    cs019i.h.B = cs019i.SetResult("Cs019", "E", 1, "Cs019s.Cs019Proc:0");
                    return false;
                }

                // The session removal comes before any database update, so it has already happened
                // if a later step fails.
                if (_online)
                {
                    CSLogin.Remove(cs019i.t.B.X1);
                }


                // The user is stamped as its own updater, using the constructor's captured date
                // and time.
                lUser.F.UpdateDate = _currDate;
                lUser.F.UpdateTime = _currTime;
                lUser.F.UpdateUser = lUser.F.User;

                // flg records the outcome; a failed user update sets code 8 and skips the whole
                // terminal step.
                if (!(flg = lUser.Update(update)))
                {
                    cs019i.h.B = cs019i.SetResult("Cs019", "S", 8, "Cs019s.Cs019Proc:1");
                    flg = false;
                }

                if (flg)
                {
                    // The terminal row is looked up by the request's X1 value; if it is not found,
                    // code 9 is set and the fields below are still filled and written.
                    lTerminal.Get(update, cs019i.t.B.X1);

                    if (!lTerminal.GetStatus)
                    {
                        cs019i.h.B = cs019i.SetResult("Cs019", "S", 9, "Cs019s.Cs019Proc:2");
                        flg = false;
                    }

                    lTerminal.F.Company = lUser.F.Company;
                    lTerminal.F.Shop = lUser.F.Shop;
                    lTerminal.F.User = lUser.F.User;
                    // OnlineStatus is set to 0, and ClosDate and ClosTime take the captured date
                    // and time.
                    lTerminal.F.OnlineStatus = 0;

                    lTerminal.F.ClosDate = _currDate;
                    lTerminal.F.ClosTime = _currTime;

                    lTerminal.F.UpdateDate = _currDate;
                    lTerminal.F.UpdateTime = _currTime;

                    lTerminal.F.UpdateUser = lUser.F.User;

                    // flg now takes the result of the terminal update; a failure sets code 5.
                    if (!(flg = lTerminal.Update(update, lTerminal.F)))
                    {
                        cs019i.h.B = cs019i.SetResult("Cs019", "S", 5, "Cs019s.Cs019Proc:3");
                        flg = false;
                    }

                    // The system log entry is written whenever the user update succeeded, whatever
                    // the terminal outcome.
                    lSystemLog.Write(update, 0, 1, 7, "Logoff", "ログオフ", "User=" + lUser.F.User.ToString(Global.EditUser), "", "", "", 0);
                }

                return flg;
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex);
                cs019i.h.B = cs019i.SetResult("Cs019", "S", 9999, ex.Message);
                return false;
            }
        }
    }
}
