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
    /// 担当者の更新 (Cs011) Function 1=パスワード変更 2=担当者設定
    /// </summary>
    public class Cs011s
    {
        private string _currAddress = "";
        private string _currPort = "";
        private int _currDate = 0;
        private int _currTime = 0;

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public Cs011s()
        {
            _currDate = Bf.SysDate();
            _currTime = Bf.SysTime();
        }

        /// <summary>
        /// サーバの処理本体を起動
        /// </summary>
        public void Cs011Socket(Sockets ssocket, StringBuilder requestData)
        {
            BData bData = new BData();
            LSecurityLog lSecurityLog = new LSecurityLog();
            Cs011i cs011i = new Cs011i();

            try
            {
                _currAddress = ((IPEndPoint)(ssocket.WorkSockets.RemoteEndPoint)).Address.ToString();
                _currPort = ((IPEndPoint)(ssocket.WorkSockets.RemoteEndPoint)).Port.ToString();

                cs011i.Cs011tToStruct(requestData);
                cs011i.h.B.Transaction = cs011i.t.B.Transaction;
                cs011i.h.B.ResultType = "";
                cs011i.h.B.ResultCode = 0;
                cs011i.h.B.ResultMessage = "";

                CSLogin.Update(cs011i.t.B.X1, _currAddress, _currPort, cs011i.t.B.ExecCompany, cs011i.t.B.ExecShop, cs011i.t.B.ExecUser, OnlineDefine.RequestPort, (int)cs011i.t.B.ExecuteMode);

                // 実行する担当者のパスワード確認
                short ret = lSecurityLog.CheckUser(cs011i.t.B.ExecUser, cs011i.t.B.ExecPassword);
                if (ret != 0)
                {
                    ssocket.Send(cs011i.SetResultString("Cs011", "S", ret, ""), false);
                    return;
                }

                bData.Open();
                bData.BeginTransaction();

                if (Cs011Proc(ssocket, bData, cs011i))
                {
                    bData.Commit();
                    bData.Close();
                }
                else
                {
                    bData.Rollback();
                    bData.Close();
                }

                ssocket.Send(cs011i.Cs011hToString(), false);
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex);
                ssocket.Send(cs011i.SetResultString("Cs011", "S", 9999, ex.Message), false);
            }
        }

        /// <summary>
        ///  内部処理関数
        /// </summary>
        /// <param name="update"></param>
        /// <param name="cs011i"></param>
        /// <returns></returns>
        public bool Cs011Proc(Sockets ssocket, BData update, Cs011i cs011i)
        {
            try
            {
                LUser lUser = new LUser();

                // 他の担当者の更新はパスワード管理権限 (CFPassword の 0902OtherUser) を確認
                if (cs011i.t.User != cs011i.t.B.ExecUser)
                {
                    LControl lControl = new LControl();
                    if (lUser.Get(update, cs011i.t.B.ExecUser) && lControl.Get(update, cs011i.t.B.ExecCompany, (short)100, "0902OtherUser")
                        && lControl.F.Data1 != 0 && lUser.F.Rank > lControl.F.Data1)
                    {
                        cs011i.h.B = cs011i.SetResult("Cs011", "E", 1, "Cs011s.Cs011Proc:3");
                        return false;
                    }
                }

                if (!lUser.Get(update, cs011i.t.User))
                {
                    cs011i.h.B = cs011i.SetResult("Cs011", "E", 1, "Cs011s.Cs011Proc:0");
                    return false;
                }

                switch (cs011i.t.Function)
                {
                    case 1:     // パスワード変更 (CFPassword)
                        lUser.F.Password = cs011i.t.Password;
                        lUser.F.PasswordDate = cs011i.t.PasswordDate;
                        break;
                    case 2:     // 担当者設定 (CFSetting)
                        lUser.F.Company = cs011i.t.Company;
                        lUser.F.Shop = cs011i.t.Shop;
                        lUser.F.Desk = cs011i.t.Desk;
                        lUser.F.Flg1 = cs011i.t.Flg1;
                        lUser.F.Flg2 = cs011i.t.Flg2;
                        lUser.F.Flg3 = cs011i.t.Flg3;
                        lUser.F.Flg4 = cs011i.t.Flg4;
                        lUser.F.Flg5 = cs011i.t.Flg5;
                        lUser.F.Flg6 = cs011i.t.Flg6;
                        lUser.F.Flg7 = cs011i.t.Flg7;
                        lUser.F.Flg8 = cs011i.t.Flg8;
                        break;
                    default:
                        cs011i.h.B = cs011i.SetResult("Cs011", "E", 2, "Cs011s.Cs011Proc:1");
                        return false;
                }

                lUser.F.UpdateDate = _currDate;
                lUser.F.UpdateTime = _currTime;
                lUser.F.UpdateUser = cs011i.t.B.ExecUser;

                if (!lUser.Update(update))
                {
                    cs011i.h.B = cs011i.SetResult("Cs011", "S", 8, "Cs011s.Cs011Proc:2");
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex);
                cs011i.h.B = cs011i.SetResult("Cs011", "S", 9999, ex.Message);
                return false;
            }
        }
    }
}
