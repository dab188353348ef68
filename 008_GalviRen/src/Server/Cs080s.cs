/*
 * Changes one of two flags on the caller's shop row and then broadcasts the shop's state to
 * connected terminals. Cs080Socket parses the request, clears the reply header, opens a
 * transaction, calls CSLogin.Update for the caller and runs Cs080Proc. Afterwards it sets
 * CommonEx.CompanyGet and ShopGet, commits or rolls back, and sends the header. Cs080Proc loads
 * the shop by the caller's company and shop, applies the flag chosen by Function, stamps and
 * writes the row, and passes the row's values to Cs081Send.
 */
namespace GalviRen.Server
{
    using System;
    using System.Net;
    using System.Text;
    using GalviRen.Common;
    using GalviRen.Data;
    using GalviRen.Interface;

    /// <summary>
    /// スレッドモードのサーバ機能
    /// </summary>
    public class Cs080s
    {
        private string _currAddress = "";
        private string _currPort = "";
        private int _currDate = 0;
        private int _currTime = 0;

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public Cs080s()
        {
            _currDate = Bf.SysDate();
            _currTime = Bf.SysTime();
        }

        /// <summary>
        /// サーバの処理本体を起動
        /// </summary>
        public void Cs080Socket(Sockets ssocket, StringBuilder requestData)
        {
            BData bData = new BData();
            LSecurityLog lSecurityLog = new LSecurityLog();
            Cs080i cs080i = new Cs080i();

            try
            {
                _currAddress = ((IPEndPoint)(ssocket.WorkSockets.RemoteEndPoint)).Address.ToString();
                _currPort = ((IPEndPoint)(ssocket.WorkSockets.RemoteEndPoint)).Port.ToString();
                cs080i.Cs080tToStruct(requestData);
                cs080i.h.B.Transaction = cs080i.t.B.Transaction;
                cs080i.h.B.ResultType = "";
                cs080i.h.B.ResultCode = 0;
                cs080i.h.B.ResultMessage = "";

                bData.Open();
                bData.BeginTransaction();

                CSLogin.Update(cs080i.t.B.X1, _currAddress, _currPort, cs080i.t.B.ExecCompany, cs080i.t.B.ExecShop, cs080i.t.B.ExecUser, OnlineDefine.RequestPort, (int)cs080i.t.B.ExecuteMode);

                bool ret = Cs080Proc(ssocket, bData, cs080i);

                // Both flags are set whether Cs080Proc succeeded or not, and before the commit or
                // rollback.
                CommonEx.CompanyGet = true;
                CommonEx.ShopGet = true;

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

                ssocket.Send(cs080i.Cs080hToString(), false);
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex);
                ssocket.Send(cs080i.SetResultString("Cs080", "S", 9999, ex.Message), false);
            }
        }

        /// <summary>
        ///  内部処理関数
        /// </summary>
        /// <param name="update"></param>
        /// <param name="cs080i"></param>
        /// <returns></returns>
        public bool Cs080Proc(Sockets ssocket, BData update, Cs080i cs080i)
        {
            bool flg = false;

            try
            {
                LShop lShop = new LShop();

                // A missing shop returns code 380 at once, so neither the update nor the broadcast
                // takes place.
                if (!lShop.Get(update, cs080i.t.B.ExecCompany, cs080i.t.B.ExecShop))
                {
                    cs080i.h.B = cs080i.SetResult("Cs080", "S", 380, "");
                    return false;
                }

                // Function 1 copies Flg16 and Function 2 copies Flg15; any other value changes
                // neither flag, but the row is still stamped and written.
                if (cs080i.t.Function == 1)
                {
                    lShop.F.Flg16 = cs080i.t.Flg16;
                }

                if (cs080i.t.Function == 2)
                {
                    lShop.F.Flg15 = cs080i.t.Flg15;
                }

                lShop.F.UpdateDate = _currDate;
                lShop.F.UpdateTime = _currTime;
                lShop.F.UpdateUser = cs080i.t.B.ExecUser;

                // A failed update sets code 232 without returning, so the broadcast below still
                // runs.
                if (!(flg = lShop.Update(update, lShop.F)))
                {
                    cs080i.h.B = cs080i.SetResult("Cs080", "S", 232, "Cs080s.Cs080Proc:1");
                }

                // The broadcast carries the row values as held in memory, and it starts while the
                // transaction is still open, before Cs080Socket commits or rolls back.
                Cs081Send cs081Send = new Cs081Send();
                cs081Send.cs081i.h.Company = lShop.F.Company;
                cs081Send.cs081i.h.Shop = lShop.F.Shop;
                cs081Send.cs081i.h.Flg15 = lShop.F.Flg15;
                cs081Send.cs081i.h.Flg16 = lShop.F.Flg16;
                cs081Send.cs081i.h.OpenDate = lShop.F.OpenDate;
                cs081Send.cs081i.h.OpenTime = lShop.F.OpenTime;
                cs081Send.cs081i.h.CloseDate = lShop.F.CloseDate;
                cs081Send.cs081i.h.CloseTime = lShop.F.CloseTime;
                cs081Send.Execute(1, _currAddress);
            }
            catch (Exception ex)
            {
                // flg takes the value returned by Bf.Errorlog, which then decides between commit
                // and rollback in Cs080Socket.
                flg = Bf.Errorlog(ex);
                cs080i.h.B = cs080i.SetResult("Cs080", "S", 9999, ex.Message);
            }

            return flg;
        }
    }
}
