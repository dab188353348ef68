using System;
using System.Text;
using System.Net;
using GalviRen.Interface;
using GalviRen.Common;
using GalviRen.Data;

namespace GalviRen.Server
{
    /// <summary>
    /// Cs9xx クエリ実行処理（汎用テーブル用）
    /// </summary>
    public class Cs9xxs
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
        public Cs9xxs()
        {
            this._currDate = Bf.SysDate();
            this._currTime = Bf.SysTime();
        }
        #endregion

        #region クエリ実行
        /// <summary>
        /// クエリ実行 (QueryMode 0:更新 1:取得)
        /// </summary>
        /// <param name="ssocket"></param>
        /// <param name="requestData"></param>
        public void Cs9xxSocket(Sockets ssocket, StringBuilder requestData)
        {
            BData bData = new BData();
            Cs9xxi cs9xxi = new Cs9xxi();

            try
            {
                StringBuilder response = new StringBuilder("");

                this._currDate = Bf.SysDate();
                this._currTime = Bf.SysTime();

                this._currAddress = ((IPEndPoint)ssocket.WorkSockets.RemoteEndPoint).Address.ToString();
                this._currPort = ((IPEndPoint)ssocket.WorkSockets.RemoteEndPoint).Port.ToString();

                OnlineDefine.Console.Display("Cs9xx.Proc Start   " + ".IP=" + this._currAddress + ".Port=" + this._currPort);
                Bf.Putfile(Bf.EventType.Sign, "Cs9xx.Proc Start   " + ".IP=" + this._currAddress + ".Port=" + this._currPort);

                cs9xxi.Cs9xxtToStruct(requestData);
                cs9xxi.h.B.Transaction = cs9xxi.t.B.Transaction;
                cs9xxi.h.B.ResultType = "";
                cs9xxi.h.B.ResultCode = 0;
                cs9xxi.h.B.ResultMessage = "";

                CSLogin.Update(cs9xxi.t.B.X1, this._currAddress, this._currPort,
                    cs9xxi.t.B.ExecCompany, cs9xxi.t.B.ExecShop, cs9xxi.t.B.ExecUser,
                    OnlineDefine.RequestPort, (int)cs9xxi.t.B.ExecuteMode);

                if (cs9xxi.t.QueryMode == 0)
                {
                    // 更新：１トランザクションで実行
                    bData.Open();
                    bData.BeginTransaction();

                    Cs970Send client = new Cs970Send();
                    bool bRet = Cs9xxUpdate(ssocket, bData, cs9xxi, client);

                    if (bRet)
                    {
                        // コミット
                        bData.Commit();
                        bData.Close();

                        // 他の端末へ同じクエリを送信
                        if (cs9xxi.t.B.ExecuteMode == 0)
                        {
                            client.Load = cs9xxi.t.Load;
                            client.Table = cs9xxi.t.Table;
                            client.Key = cs9xxi.t.Key;
                            client.Execute(2, this._currAddress);
                        }
                    }
                    else
                    {
                        // ロールバック
                        bData.Rollback();
                        bData.Close();
                    }

                    ssocket.Send(cs9xxi.Cs9xxhToString(), false);
                }
                else
                {
                    // 取得：正常時は取得データ、エラー時は結果を送信
                    if (Cs9xxProc(ssocket, cs9xxi, response))
                    {
                        ssocket.Send(response, false);
                    }
                    else
                    {
                        ssocket.Send(cs9xxi.Cs9xxhToString(), false);
                    }
                }

                OnlineDefine.Console.Display("Cs9xx.Proc Complete" + ".IP=" + this._currAddress + ".Port=" + this._currPort);
                Bf.Putfile(Bf.EventType.Sign, "Cs9xx.Proc Complete" + ".IP=" + this._currAddress + ".Port=" + this._currPort);
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex);
                ssocket.Send(cs9xxi.SetResultString("Cs9xx", "S", 9999, ex.Message), false);
            }
        }
        #endregion

        #region Cs9xxProc
        /// <summary>
        /// 取得：Query[] のＳＱＬを実行し、取得行を１行ずつ(/LF区切り)返す（最大取得件数まで）
        /// </summary>
        /// <param name="ssocket"></param>
        /// <param name="cs9xxi"></param>
        /// <param name="response"></param>
        /// <returns></returns>
        public bool Cs9xxProc(Sockets ssocket, Cs9xxi cs9xxi, StringBuilder response)
        {
            BData bData = new BData();

            try
            {
                int count = 0;

                for (int i = 0; i < cs9xxi.t.Query.Length; i++)
                {
                    if (cs9xxi.t.Query[i] == null || cs9xxi.t.Query[i].Trim() == "")
                    {
                        continue;
                    }

                    bData.ExecuteReader(cs9xxi.t.Query[i]);
                    while (bData.Read())
                    {
                        // 取得結果（最終項目の区切りは Cs9xxhToString が付ける）
                        StringBuilder row = bData.FieldToString(Global.SplitChar);
                        cs9xxi.h.ResultQuery = (row.Length == 0) ? "" : row.ToString(0, row.Length - 1);

                        response.Append(cs9xxi.Cs9xxhToString().ToString() + "/LF");
                        if (response.Length > 65000)
                        {
                            ssocket.Send(response, true);
                            response.Length = 0;
                        }

                        // 最大取得件数
                        count++;
                        if (cs9xxi.t.QueryMaxCount != 0 && count >= cs9xxi.t.QueryMaxCount)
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
                cs9xxi.h.B = cs9xxi.SetResult("Cs9xx", "S", 9999, ex.Message);
                cs9xxi.h.ResultQuery = "";
                return false;
            }
            finally
            {
                bData.Close();
            }
        }

        /// <summary>
        /// 更新：Query[] のＳＱＬを実行し、端末送信用に Cs970Send へ積む
        /// </summary>
        /// <param name="ssocket"></param>
        /// <param name="update"></param>
        /// <param name="cs9xxi"></param>
        /// <param name="client"></param>
        /// <returns></returns>
        public bool Cs9xxUpdate(Sockets ssocket, BData update, Cs9xxi cs9xxi, Cs970Send client)
        {
            try
            {
                for (int i = 0; i < cs9xxi.t.Query.Length; i++)
                {
                    if (cs9xxi.t.Query[i] == null || cs9xxi.t.Query[i].Trim() == "")
                    {
                        continue;
                    }

                    if (!update.Execute(cs9xxi.t.Query[i]))
                    {
                        cs9xxi.h.B = cs9xxi.SetResult("Cs9xx", "S", 9999, "(Cs9xxUpdate:" + i + ")");
                        return false;
                    }
                    client.AddQuery(cs9xxi.t.Query[i]);
                }

                cs9xxi.h.ResultQuery = "";
                return true;
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex);
                cs9xxi.h.B = cs9xxi.SetResult("Cs9xx", "S", 9999, ex.Message);
                cs9xxi.h.ResultQuery = "";
                return false;
            }
        }
        #endregion
    }
}
