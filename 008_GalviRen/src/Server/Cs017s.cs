/*
 * Answers a request for the sessions held in CSLogin.Online. Cs017Socket reads the caller's remote
 * address and port, parses the request into cs017i and calls CSLogin.Update with the caller's
 * details before handing off to Cs017Proc. Cs017Proc filters the session list by the request's
 * Mode and appends one record per matching entry to a shared buffer through Cs017MakeData. A true
 * result sends that buffer as the reply. A false result sends the header from cs017i, which holds
 * the error Cs017Proc set.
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
    public class Cs017s
    {
        private string _currAddress = "";
        private string _currPort = "";
        private int _currDate = 0;
        private int _currTime = 0;

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public Cs017s()
        {
            _currDate = Bf.SysDate();
            _currTime = Bf.SysTime();
        }

        /// <summary>
        /// サーバの処理本体を起動
        /// </summary>
        public void Cs017Socket(Sockets ssocket, StringBuilder requestData)
        {
            LSecurityLog lSecurityLog = new LSecurityLog();
            Cs017i cs017i = new Cs017i();
            try
            {
                // Collects the concatenated records; if no entry matches it stays empty and is
                // still what Cs017Socket passes to Send.
                StringBuilder buffer = new StringBuilder("");

                _currAddress = ((IPEndPoint)ssocket.WorkSockets.RemoteEndPoint).Address.ToString();
                _currPort = ((IPEndPoint)ssocket.WorkSockets.RemoteEndPoint).Port.ToString();

                cs017i.Cs017tToStruct(requestData);

                // CSLogin.Update runs before the listing is built, using the request's X1 value
                // and the caller's address, port, company, shop, user and execute mode.
                CSLogin.Update(cs017i.t.B.X1, _currAddress, _currPort, cs017i.t.B.ExecCompany, cs017i.t.B.ExecShop, cs017i.t.B.ExecUser, OnlineDefine.RequestPort, (int)cs017i.t.B.ExecuteMode);

                bool ret = Cs017Proc(ssocket, cs017i, buffer);

                if (ret == true)
                {
                    ssocket.Send(buffer, false);
                }
                else
                {
                    ssocket.Send(cs017i.Cs017hToString(), false);
                }
            }
            catch (Exception ex)
            {
                // Any exception from parsing, the update, the listing or sending is answered with
                // a 9999 error reply carrying the exception message.
                ssocket.Send(cs017i.SetResultString("Cs017", "S", 9999, ex.Message), false);
            }
        }

        /// <summary>
        /// オンライン端末設定情報の一覧を返すための内部処理関数
        /// </summary>
        /// <param name="ssocket"></param>
        /// <param name="cs017i"></param>
        /// <param name="response">返送電文作業領域</param>
        /// <returns></returns>
        public bool Cs017Proc(Sockets ssocket, Cs017i cs017i, StringBuilder response)
        {
            try
            {
                // Mode picks the filter: 0 matches Company, 1 matches Company and Shop, 2 matches
                // Terminal, and 9 takes every entry. For example, mode 1 with company 1 and shop 5
                // appends only entries whose Company is 1 and whose Shop is 5.
                switch (cs017i.t.Mode)
                {
                    case 0:
                        for (int i = 0; i < CSLogin.Online.Count; i++)
                        {
                            if (CSLogin.Online[i].Company == cs017i.t.Company)
                            {
                                response.Append(Cs017MakeData(i));
                            }
                        }
                        break;

                    case 1:
                        for (int i = 0; i < CSLogin.Online.Count; i++)
                        {
                            if (CSLogin.Online[i].Company == cs017i.t.Company)
                            {
                                if (CSLogin.Online[i].Shop == cs017i.t.Shop)
                                {
                                    response.Append(Cs017MakeData(i));
                                }
                            }
                        }
                        break;

                    case 2:
                        for (int i = 0; i < CSLogin.Online.Count; i++)
                        {
                            if (CSLogin.Online[i].Terminal == cs017i.t.Terminal)
                            {
                                response.Append(Cs017MakeData(i));
                            }
                        }
                        break;

                    case 9:
                        for (int i = 0; i < CSLogin.Online.Count; i++)
                        {
                            response.Append(Cs017MakeData(i));
                        }
                        break;

                    // Any other mode sets error 9999 in the header and returns false, so
                    // Cs017Socket replies with that header rather than the buffer.
                    default:
                        cs017i.h.B = cs017i.SetResult("Cs017", "S", 9999, "照会モードに誤りがあります。");
                        return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                // The header error is set first, and the value returned by Bf.Errorlog then
                // decides whether Cs017Socket sends the buffer or this header.
                cs017i.h.B = cs017i.SetResult("Cs017", "S", 9999, ex.Message);
                return Bf.Errorlog(ex);
            }
        }

        /// <summary>
        /// 返信値生成
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        private string Cs017MakeData(int index)
        {
            string ret = "";

            try
            {
                // Each record is "Cs017", an empty field, "0", another empty field, then twelve
                // session fields from KeyNo to Terminal, and finally "/LF", all joined by
                // Global.SplitChar; numeric fields use their default ToString form.
                ret = "Cs017"
              + Global.SplitChar + ""
              + Global.SplitChar + "0"
              + Global.SplitChar + ""
              + Global.SplitChar + CSLogin.Online[index].KeyNo.ToString()
              + Global.SplitChar + CSLogin.Online[index].IpAddress
              + Global.SplitChar + CSLogin.Online[index].Port
              + Global.SplitChar + CSLogin.Online[index].Company.ToString()
              + Global.SplitChar + CSLogin.Online[index].Shop.ToString()
              + Global.SplitChar + CSLogin.Online[index].User.ToString()
              + Global.SplitChar + CSLogin.Online[index].LoginDate.ToString()
              + Global.SplitChar + CSLogin.Online[index].LoginTime.ToString()
              + Global.SplitChar + CSLogin.Online[index].AccessDate.ToString()
              + Global.SplitChar + CSLogin.Online[index].AccessTime.ToString()
              + Global.SplitChar + CSLogin.Online[index].RequestPort.ToString()
              + Global.SplitChar + CSLogin.Online[index].Terminal.ToString()
              + Global.SplitChar + "/LF";
            }
            catch (Exception ex)
            {
                // Rethrowing hands a failure up to Cs017Proc, which turns it into a 9999 header
                // result.
                throw ex;
            }

            return ret;
        }
    }
}
