using System;
using System.Text;
using System.Net;
using GalviRen.Interface;
using GalviRen.Common;
using GalviRen.Data;

namespace GalviRen.Server
{
    /// <summary>
    /// Cs9zz クエリ実行処理（汎用清算テーブル用）
    /// </summary>
    public class Cs9zzs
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
        public Cs9zzs()
        {
            this._currDate = Bf.SysDate();
            this._currTime = Bf.SysTime();
        }
        #endregion

        #region クエリ実行
        /// <summary>
        /// クエリ実行 (QueryMode 0:更新 1:存在チェック)。応答は１件。
        /// </summary>
        /// <param name="ssocket"></param>
        /// <param name="requestData"></param>
        public void Cs900Socket(Sockets ssocket, StringBuilder requestData)
        {
            BData bData = new BData();
            Cs9zzi cs9zzi = new Cs9zzi();

            try
            {
                this._currDate = Bf.SysDate();
                this._currTime = Bf.SysTime();

                this._currAddress = ((IPEndPoint)ssocket.WorkSockets.RemoteEndPoint).Address.ToString();
                this._currPort = ((IPEndPoint)ssocket.WorkSockets.RemoteEndPoint).Port.ToString();

                OnlineDefine.Console.Display("Cs9zz.Proc Start   " + ".IP=" + this._currAddress + ".Port=" + this._currPort);
                Bf.Putfile(Bf.EventType.Sign, "Cs9zz.Proc Start   " + ".IP=" + this._currAddress + ".Port=" + this._currPort);

                cs9zzi.Cs900tToStruct(requestData);
                cs9zzi.h.B.Transaction = cs9zzi.t.B.Transaction;
                cs9zzi.h.B.ResultType = "";
                cs9zzi.h.B.ResultCode = 0;
                cs9zzi.h.B.ResultMessage = "";

                CommonEx.GetCompany(cs9zzi.t.B.ExecCompany);
                CommonEx.GetShop(cs9zzi.t.B.ExecCompany, cs9zzi.t.B.ExecShop);
                CSLogin.Update(cs9zzi.t.B.X1, this._currAddress, this._currPort,
                    cs9zzi.t.B.ExecCompany, cs9zzi.t.B.ExecShop, cs9zzi.t.B.ExecUser,
                    OnlineDefine.RequestPort, (int)cs9zzi.t.B.ExecuteMode);

                // 状態項目（Rx420 と同じ）
                cs9zzi.h.StatusOrder = CommonEx.Shop.F.Flg16;
                cs9zzi.h.StatusTimeKbn = CommonEx.Shop.F.Flg15;
                cs9zzi.h.StatusTDate = CommonEx.Company.F.TDate;
                cs9zzi.h.Status1 = 0;
                cs9zzi.h.Status2 = 0;
                cs9zzi.h.Filler = 0;
                cs9zzi.h.Fillerx = "";
                cs9zzi.h.Index = 0;
                cs9zzi.h.ResultQuery = "";

                if (cs9zzi.t.QueryMode == 0)
                {
                    // 更新：１トランザクションで実行
                    bData.Open();
                    bData.BeginTransaction();

                    Cs970Send client = new Cs970Send();
                    bool bRet = Cs900Update(ssocket, bData, cs9zzi, client);

                    if (bRet)
                    {
                        // コミット
                        bData.Commit();
                        bData.Close();

                        // 他の端末へ同じクエリを送信
                        if (cs9zzi.t.B.ExecuteMode == 0)
                        {
                            client.Load = cs9zzi.t.Load;
                            client.Table = cs9zzi.t.Table;
                            client.Key = cs9zzi.t.Key;
                            client.Execute(2, this._currAddress);
                        }
                    }
                    else
                    {
                        // ロールバック
                        bData.Rollback();
                        bData.Close();
                    }

                    ssocket.Send(cs9zzi.Cs900hToString(), false);
                }
                else
                {
                    // 存在チェック：最初の取得行を１件返す。該当なしは空の応答（ResultQuery="")
                    if (Cs900Proc(ssocket, cs9zzi))
                    {
                        ssocket.Send(cs9zzi.Cs900hToString(), false);
                    }
                    else if (cs9zzi.h.B.ResultType != "")
                    {
                        ssocket.Send(cs9zzi.Cs900hToString(), false);
                    }
                    else
                    {
                        ssocket.Send("", false);
                    }
                }

                OnlineDefine.Console.Display("Cs9zz.Proc Complete" + ".IP=" + this._currAddress + ".Port=" + this._currPort);
                Bf.Putfile(Bf.EventType.Sign, "Cs9zz.Proc Complete" + ".IP=" + this._currAddress + ".Port=" + this._currPort);
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex);
                ssocket.Send(cs9zzi.SetResultString("Cs9zz", "S", 9999, ex.Message), false);
            }
        }
        #endregion

        #region Cs900Proc
        /// <summary>
        /// 存在チェック：Query[] を順に実行し、最初に取得できた行を ResultQuery に、そのクエリ位置を Index に設定する
        /// </summary>
        /// <param name="ssocket"></param>
        /// <param name="cs9zzi"></param>
        /// <returns>true:取得行あり false:該当なし又はエラー(h.B.ResultType)</returns>
        public bool Cs900Proc(Sockets ssocket, Cs9zzi cs9zzi)
        {
            BData bData = new BData();

            try
            {
                for (int i = 0; i < cs9zzi.t.Query.Length; i++)
                {
                    cs9zzi.h.Index = i;
                    if (cs9zzi.t.Query[i] == null || cs9zzi.t.Query[i].Trim() == "")
                    {
                        continue;
                    }

                    bData.ExecuteReader(cs9zzi.t.Query[i]);
                    if (bData.Read())
                    {
                        // 取得結果（最終項目の区切りは Cs900hToString が付ける）
                        StringBuilder row = bData.FieldToString(Global.SplitChar);
                        cs9zzi.h.ResultQuery = (row.Length == 0) ? "" : row.ToString(0, row.Length - 1);
                        return true;
                    }
                }

                return false;
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex);
                cs9zzi.h.B = cs9zzi.SetResult("Cs9zz", "S", 9999, ex.Message);
                cs9zzi.h.ResultQuery = "";
                return false;
            }
            finally
            {
                bData.Close();
            }
        }

        /// <summary>
        /// 更新：Query[] のＳＱＬを実行し、端末送信用に Cs970Send へ積む。エラー時の Index はそのクエリ位置
        /// </summary>
        /// <param name="ssocket"></param>
        /// <param name="update"></param>
        /// <param name="cs9zzi"></param>
        /// <param name="client"></param>
        /// <returns></returns>
        public bool Cs900Update(Sockets ssocket, BData update, Cs9zzi cs9zzi, Cs970Send client)
        {
            try
            {
                for (int i = 0; i < cs9zzi.t.Query.Length; i++)
                {
                    cs9zzi.h.Index = i;
                    if (cs9zzi.t.Query[i] == null || cs9zzi.t.Query[i].Trim() == "")
                    {
                        continue;
                    }

                    if (!update.Execute(cs9zzi.t.Query[i]))
                    {
                        cs9zzi.h.B = cs9zzi.SetResult("Cs9zz", "S", 9999, "(Cs900Update:" + i + ")");
                        return false;
                    }
                    client.AddQuery(cs9zzi.t.Query[i]);
                }

                cs9zzi.h.Index = cs9zzi.t.Query.Length;
                return true;
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex);
                cs9zzi.h.B = cs9zzi.SetResult("Cs9zz", "S", 9999, ex.Message);
                return false;
            }
        }
        #endregion
    }
}
