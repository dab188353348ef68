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
    /// ログイン (Cs010)
    /// </summary>
    public class Cs010s
    {
        /// <summary>
        /// ライセンスの自動登録中 (Cs930 Id=100 で開始、Id=109 で終了)
        /// </summary>
        public static bool LicenseEntry = false;

        private string _currAddress = "";
        private string _currPort = "";
        private int _currDate = 0;
        private int _currTime = 0;
        private bool _online = false;

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public Cs010s()
        {
            _currDate = Bf.SysDate();
            _currTime = Bf.SysTime();
        }

        /// <summary>
        /// サーバの処理本体を起動
        /// </summary>
        public void Cs010Socket(Sockets ssocket, StringBuilder requestData)
        {
            BData bData = new BData();
            LSecurityLog lSecurityLog = new LSecurityLog();
            Cs010i cs010i = new Cs010i();

            try
            {
                _online = true;
                _currAddress = ((IPEndPoint)(ssocket.WorkSockets.RemoteEndPoint)).Address.ToString();
                _currPort = ((IPEndPoint)(ssocket.WorkSockets.RemoteEndPoint)).Port.ToString();

                cs010i.Cs010tToStruct(requestData);
                cs010i.h.B.Transaction = cs010i.t.B.Transaction;
                cs010i.h.B.ResultType = "";
                cs010i.h.B.ResultCode = 0;
                cs010i.h.B.ResultMessage = "";

                // ログインする担当者のパスワード確認 (CFPassword の照会 "********" は実行担当者で確認)
                short ret = (cs010i.t.Password == "********")
                    ? lSecurityLog.CheckUser(cs010i.t.B.ExecUser, cs010i.t.B.ExecPassword)
                    : lSecurityLog.CheckUser(cs010i.t.User, cs010i.t.Password);
                if (ret != 0)
                {
                    cs010i.h.B = cs010i.SetResult("Cs010", "S", ret, "");
                    lSecurityLog.Write(cs010i.t.B.ExecCompany, cs010i.t.B.ExecShop, 10, cs010i.t.User, 0, 0, 0, 0, 8, "(" + _currAddress + ") " + cs010i.BasehToString(cs010i.h.B), cs010i.t.B.Transaction);
                    ssocket.Send(cs010i.SetResultString("Cs010", "S", ret, ""), false);
                    return;
                }

                bData.Open();
                bData.BeginTransaction();

                bool flg = Cs010Proc(ssocket, bData, cs010i);

                if (flg)
                {
                    lSecurityLog.Write(bData, cs010i.t.B.ExecCompany, cs010i.t.B.ExecShop, 10, cs010i.t.User, 0, 0, 0, 0, 0, "ログイン (" + _currAddress + ")", cs010i.t.B.Transaction);
                    bData.Commit();
                    bData.Close();
                }
                else
                {
                    bData.Rollback();
                    bData.Close();
                    lSecurityLog.Write(cs010i.t.B.ExecCompany, cs010i.t.B.ExecShop, 10, cs010i.t.User, 0, 0, 0, 0, 8, "(" + _currAddress + ") " + cs010i.BasehToString(cs010i.h.B), cs010i.t.B.Transaction);
                }

                ssocket.Send(cs010i.Cs010hToString(), false);
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex);
                ssocket.Send(cs010i.SetResultString("Cs010", "S", 9999, ex.Message), false);
            }
        }

        /// <summary>
        ///  内部処理関数
        /// </summary>
        /// <param name="update"></param>
        /// <param name="cs010i"></param>
        /// <returns></returns>
        public bool Cs010Proc(Sockets ssocket, BData update, Cs010i cs010i)
        {
            bool flg = false;
            try
            {
                LUser lUser = new LUser();
                LTerminal lTerminal = new LTerminal();
                LSystemLog lSystemLog = new LSystemLog();

                cs010i.h.SystemDate = _currDate;
                cs010i.h.SystemTime = _currTime;
                cs010i.h.FTPAddress = OnlineDefine.FTPAddress;
                cs010i.h.FTPUser = OnlineDefine.FTPUser;
                cs010i.h.FTPPassword = OnlineDefine.FTPPassword;

                if (!lUser.Get(update, cs010i.t.User))
                {
                    cs010i.h.B = cs010i.SetResult("Cs010", "E", 1, "Cs010s.Cs010Proc:0");
                    return false;
                }

                // ログイン日時 (前回分を退避)
                lUser.F.BeforeDate = lUser.F.LastDate;
                lUser.F.BeforeTime = lUser.F.LastTime;
                lUser.F.BeforeAddress = lUser.F.LastAddress;
                lUser.F.LastDate = _currDate;
                lUser.F.LastTime = _currTime;
                lUser.F.LastAddress = _currAddress;

                lUser.F.UpdateDate = _currDate;
                lUser.F.UpdateTime = _currTime;
                lUser.F.UpdateUser = lUser.F.User;

                if (!(flg = lUser.Update(update)))
                {
                    cs010i.h.B = cs010i.SetResult("Cs010", "S", 8, "Cs010s.Cs010Proc:1");
                    return false;
                }

                // 端末 (無ければ登録)
                lTerminal.Get(update, cs010i.t.B.X1);

                lTerminal.F.Company = lUser.F.Company;
                lTerminal.F.Shop = lUser.F.Shop;
                lTerminal.F.User = lUser.F.User;
                lTerminal.F.OnlineStatus = 1;

                lTerminal.F.OpenDate = _currDate;
                lTerminal.F.OpenTime = _currTime;

                lTerminal.F.UpdateDate = _currDate;
                lTerminal.F.UpdateTime = _currTime;
                lTerminal.F.UpdateUser = lUser.F.User;

                if (lTerminal.GetStatus)
                {
                    flg = lTerminal.Update(update, lTerminal.F);
                }
                else
                {
                    // 未登録の端末はライセンスの自動登録中だけ登録する
                    if (!LicenseEntry)
                    {
                        cs010i.h.B = cs010i.SetResult("Cs010", "S", 9, "(Cs010Proc:3) ( Termid:" + cs010i.t.B.X1 + " )");
                        return false;
                    }
                    lTerminal.F.Attr = cs010i.t.B.ExecuteMode;
                    lTerminal.F.CreateDate = _currDate;
                    lTerminal.F.CreateTime = _currTime;
                    lTerminal.F.CreateUser = lUser.F.User;
                    flg = lTerminal.Insert(update, lTerminal.F);
                }
                if (!flg)
                {
                    cs010i.h.B = cs010i.SetResult("Cs010", "S", 9, "Cs010s.Cs010Proc:2");
                    return false;
                }

                if (_online)
                {
                    CSLogin.Remove(cs010i.t.B.X1);
                    CSLogin.Insert(cs010i.t.B.X1, _currAddress, _currPort, lUser.F.Company, lUser.F.Shop, lUser.F.User, cs010i.t.RequestPort, (int)cs010i.t.B.ExecuteMode);
                }

                lSystemLog.Write(update, 0, 1, 7, "Login", "ログイン", "User=" + lUser.F.User.ToString(Global.EditUser), "", "", "", 0);

                cs010i.h.Data = lUser.F;
                return flg;
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex);
                cs010i.h.B = cs010i.SetResult("Cs010", "S", 9999, ex.Message);
                return false;
            }
        }
    }
}
