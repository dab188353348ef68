using System;
using System.Text;
using System.Net;
using GalviRen.Interface;
using GalviRen.Common;
using GalviRen.Data;

namespace GalviRen.Server
{
    /// <summary>
    /// Cs900 クエリ実行（ＳＱＬ取得）
    /// </summary>
    public class Cs900s
    {
        #region 構造体定義
        private string _currAddress = "";
        private string _currPort = "";
        private int _currDate = 0;
        private int _currTime = 0;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public Cs900s()
        {
            this._currDate = Bf.SysDate();
            this._currTime = Bf.SysTime();
        }
        #endregion

        #region クエリ実行
        /// <summary>
        /// クエリ実行
        /// </summary>
        /// <param name="ssocket"></param>
        /// <param name="requestData"></param>
        public void Cs900Socket(Sockets ssocket, StringBuilder requestData)
        {
            Cs900i cs900i = new Cs900i();

            try
            {
                StringBuilder response = new StringBuilder("");

                this._currDate = Bf.SysDate();
                this._currTime = Bf.SysTime();

                this._currAddress = ((IPEndPoint)ssocket.WorkSockets.RemoteEndPoint).Address.ToString();
                this._currPort = ((IPEndPoint)ssocket.WorkSockets.RemoteEndPoint).Port.ToString();

                OnlineDefine.Console.Display("Cs900.Proc Start   " + ".IP=" + this._currAddress + ".Port=" + this._currPort);
                Bf.Putfile(Bf.EventType.Sign, "Cs900.Proc Start   " + ".IP=" + this._currAddress + ".Port=" + this._currPort);

                cs900i.Cs900tToStruct(requestData);
                cs900i.h.B.Transaction = cs900i.t.B.Transaction;
                cs900i.h.B.ResultType = "";
                cs900i.h.B.ResultCode = 0;
                cs900i.h.B.ResultMessage = "";

                CSLogin.Update(cs900i.t.B.X1, this._currAddress, this._currPort,
                    cs900i.t.B.ExecCompany, cs900i.t.B.ExecShop, cs900i.t.B.ExecUser,
                    OnlineDefine.RequestPort, (int)cs900i.t.B.ExecuteMode);

                bool bRet = Cs900Proc(ssocket, cs900i, response);

                // 正常時は取得データ、エラー時は結果を送信
                if (bRet)
                {
                    ssocket.Send(response, false);
                }
                else
                {
                    ssocket.Send(cs900i.Cs900hToString(), false);
                }

                OnlineDefine.Console.Display("Cs900.Proc Complete" + ".IP=" + this._currAddress + ".Port=" + this._currPort);
                Bf.Putfile(Bf.EventType.Sign, "Cs900.Proc Complete" + ".IP=" + this._currAddress + ".Port=" + this._currPort);
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex);
                ssocket.Send(cs900i.SetResultString("Cs900", "S", 9999, ex.Message), false);
            }
        }
        #endregion

        #region Cs900Proc
        /// <summary>
        /// Query[] のＳＱＬを実行し、取得行を１行ずつ(/LF区切り)返す（最大取得件数まで）
        /// </summary>
        /// <param name="ssocket"></param>
        /// <param name="cs900i"></param>
        /// <param name="response"></param>
        /// <returns></returns>
        public bool Cs900Proc(Sockets ssocket, Cs900i cs900i, StringBuilder response)
        {
            BData bData = new BData();

            try
            {
                int count = 0;

                for (int i = 0; i < cs900i.t.Query.Length; i++)
                {
                    if (cs900i.t.Query[i] == null || cs900i.t.Query[i].Trim() == "")
                    {
                        continue;
                    }

                    bData.ExecuteReader(cs900i.t.Query[i]);
                    while (bData.Read())
                    {
                        // 取得結果（最終項目の区切りは Cs900hToString が付ける）
                        StringBuilder row = bData.FieldToString(Global.SplitChar);
                        cs900i.h.ResultQuery = (row.Length == 0) ? "" : row.ToString(0, row.Length - 1);

                        response.Append(cs900i.Cs900hToString().ToString() + "/LF");
                        if (response.Length > 65000)
                        {
                            ssocket.Send(response, true);
                            response.Length = 0;
                        }

                        // 最大取得件数
                        count++;
                        if (cs900i.t.QueryMaxCount != 0 && count >= cs900i.t.QueryMaxCount)
                        {
                            return true;
                        }
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex);
                cs900i.h.B = cs900i.SetResult("Cs900", "S", 9999, ex.Message);
                cs900i.h.ResultQuery = "";
                return false;
            }
            finally
            {
                bData.Close();
            }
        }
        #endregion
    }
}
