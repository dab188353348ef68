using System;
using System.Text;
using System.Net;
using GalviRen.Common;
using GalviRen.Interface;
using GalviRen.Data;

namespace GalviRen.Server
{
    /// <summary>
    /// 予約の新規・変更・取消
    /// </summary>
    public class Rx200s
    {
        //--- defines -------------------
        private string _currAddress = "";
        private string _currPort = "";
        private int _currDate = 0;
        private int _currTime = 0;
        //-------------------------------

        public Rx200s()
        {
            _currDate = Bf.SysDate();
            _currTime = Bf.SysTime();
        }

        /// <summary>
        /// Rx200受信
        /// </summary>
        /// <param name="ssocket"></param>
        /// <param name="requestData"></param>
        public void Rx200Socket(Sockets ssocket, StringBuilder requestData)
        {
            BData update = new BData();
            Rx200i rx200i = new Rx200i();
            try
            {
                _currDate = Bf.SysDate();
                _currTime = Bf.SysTime();
                _currAddress = ((IPEndPoint)ssocket.WorkSockets.RemoteEndPoint).Address.ToString();
                _currPort = ((IPEndPoint)ssocket.WorkSockets.RemoteEndPoint).Port.ToString();
                OnlineDefine.Console.Display("Rx200.Proc Start   .IP=" + _currAddress + ".Port=" + _currPort);
                Bf.Putfile(Bf.EventType.MsgNORMAL, "Rx200.Proc Start   .IP=" + _currAddress + ".Port=" + _currPort);
                rx200i.Rx200tToStruct(requestData);
                rx200i.h.B.Transaction = rx200i.t.B.Transaction;
                rx200i.h.B.ResultType = "";
                rx200i.h.B.ResultCode = 0;
                rx200i.h.B.ResultMessage = "";

                CSLogin.Update(rx200i.t.B.X1, _currAddress, _currPort,
                                rx200i.t.B.ExecCompany, rx200i.t.B.ExecShop,
                                rx200i.t.B.ExecUser, OnlineDefine.RequestPort, (int)rx200i.t.B.ExecuteMode);
                update.Open();
                update.BeginTransaction();

                if (Rx200Proc(ssocket, update, rx200i) == true)
                {
                    update.Commit();
                    update.Close();
                }
                else
                {
                    update.Rollback();
                    update.Close();
                }

                ssocket.Send(rx200i.Rx200hToString(), false);

                OnlineDefine.Console.Display("Rx200.Proc Complete.IP=" + _currAddress + ".Port=" + _currPort + ".ReserveNo=" + rx200i.h.Head.ReserveNo);
                Bf.Putfile(Bf.EventType.MsgNORMAL, "Rx200.Proc Complete.IP=" + _currAddress + ".Port=" + _currPort + ".ReserveNo=" + rx200i.h.Head.ReserveNo);
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex);
                ssocket.Send(rx200i.SetResultString("Rx200", "S", (short)9999, ex.Message), false);
            }
        }

        /// <summary>
        /// Rx200 Proc
        /// 0:新規 1:変更 2:取消
        /// </summary>
        /// <param name="ssocket"></param>
        /// <param name="update"></param>
        /// <param name="rx200i"></param>
        /// <returns></returns>
        public bool Rx200Proc(Sockets ssocket, BData update, Rx200i rx200i)
        {
            IReserve reserve = new IReserve();
            LShop shop = new LShop();
            try
            {
                if (rx200i.t.Mode < 0 || rx200i.t.Mode > 2)
                {
                    rx200i.h.B = rx200i.SetResult("Rx200", "E", 9, "(Rx200Proc:0) ( モード:" + rx200i.t.Mode + " )");
                    return false;
                }

                if (rx200i.t.Mode == 0)
                {
                    int reserveNo = 0;

                    // 予約番号採番
                    if (!shop.UpdateInvoice(update, rx200i.t.Head.Company, rx200i.t.Head.Shop, ref reserveNo))
                    {
                        rx200i.h.B = rx200i.SetResult("Rx200", "S", 45, "(Rx200Proc:1) ( 会社:" + rx200i.t.Head.Company + "/店舗:" + rx200i.t.Head.Shop + " )");
                        return false;
                    }

                    reserve.F = rx200i.t.Head;
                    reserve.F.ReserveNo = reserveNo;
                    reserve.F.CreateDate = _currDate;
                    reserve.F.CreateTime = _currTime;
                    reserve.F.CreateUser = rx200i.t.B.ExecUser;
                    reserve.F.UpdateDate = _currDate;
                    reserve.F.UpdateTime = _currTime;
                    reserve.F.UpdateUser = rx200i.t.B.ExecUser;

                    if (!reserve.Insert(update, reserve.F))
                    {
                        rx200i.h.B = rx200i.SetResult("Rx200", "S", 621, "(Rx200Proc:2) ( 予約番号:" + reserveNo.ToString(Global.EditOrderNo) + " )");
                        return false;
                    }
                }
                else
                {
                    if (!reserve.Get(update, rx200i.t.Head.Company, rx200i.t.Head.Shop, rx200i.t.Head.ReserveNo))
                    {
                        rx200i.h.B = rx200i.SetResult("Rx200", "E", 620, "(Rx200Proc:3) ( 予約番号:" + rx200i.t.Head.ReserveNo.ToString(Global.EditOrderNo) + " )");
                        return false;
                    }

                    if (rx200i.t.Mode == 1)
                    {
                        int createDate = reserve.F.CreateDate;
                        int createTime = reserve.F.CreateTime;
                        int createUser = reserve.F.CreateUser;

                        reserve.F = rx200i.t.Head;
                        reserve.F.CreateDate = createDate;
                        reserve.F.CreateTime = createTime;
                        reserve.F.CreateUser = createUser;
                    }
                    else
                    {
                        // 取消（論理削除）
                        reserve.F.Recid = 1;
                    }

                    reserve.F.UpdateDate = _currDate;
                    reserve.F.UpdateTime = _currTime;
                    reserve.F.UpdateUser = rx200i.t.B.ExecUser;

                    if (!reserve.Update(update, reserve.F))
                    {
                        rx200i.h.B = rx200i.SetResult("Rx200", "S", 622, "(Rx200Proc:4) ( 予約番号:" + rx200i.t.Head.ReserveNo.ToString(Global.EditOrderNo) + " )");
                        return false;
                    }
                }

                rx200i.h.Head = reserve.F;
                return true;
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex);
                rx200i.h.B = rx200i.SetResult("Rx200", "S", (short)9999, ex.Message);
                return false;
            }
        }
    }
}
