using System;
using System.Text;
using System.Net;
using GalviRen.Interface;
using GalviRen.Common;
using GalviRen.Data;

namespace GalviRen.Server
{
    /// <summary>
    /// Cs320 顧客情報照会更新
    /// </summary>
    public class Cs320s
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
        public Cs320s()
        {
            this._currDate = Bf.SysDate();
            this._currTime = Bf.SysTime();
        }
        #endregion

        #region 顧客情報更新
        /// <summary>
        /// 顧客情報更新
        /// </summary>
        /// <param name="ssocket"></param>
        /// <param name="requestData"></param>
        public void Cs320Socket(Sockets ssocket, StringBuilder requestData)
        {
            BData bData = new BData();
            Cs320i cs320i = new Cs320i();

            try
            {
                this._currDate = Bf.SysDate();
                this._currTime = Bf.SysTime();

                this._currAddress = ((IPEndPoint)ssocket.WorkSockets.RemoteEndPoint).Address.ToString();
                this._currPort = ((IPEndPoint)ssocket.WorkSockets.RemoteEndPoint).Port.ToString();

                OnlineDefine.Console.Display("Cs320.Proc Start   " + ".IP=" + this._currAddress + ".Port=" + this._currPort);
                Bf.Putfile(Bf.EventType.Sign, "Cs320.Proc Start   " + ".IP=" + this._currAddress + ".Port=" + this._currPort);

                cs320i.Cs320tToStruct(requestData);
                cs320i.h.B.Transaction = cs320i.t.B.Transaction;
                cs320i.h.B.ResultType = "";
                cs320i.h.B.ResultCode = 0;
                cs320i.h.B.ResultMessage = "";

                CSLogin.Update(cs320i.t.B.X1, this._currAddress, this._currPort,
                    cs320i.t.B.ExecCompany, cs320i.t.B.ExecShop, cs320i.t.B.ExecUser,
                    OnlineDefine.RequestPort, (int)cs320i.t.B.ExecuteMode);

                // トランザクション･オープン
                bData.Open();
                bData.BeginTransaction();

                bool bRet = Cs320Proc(ssocket, bData, cs320i);

                if (bRet)
                {
                    // コミット
                    bData.Commit();
                    bData.Close();
                }
                else
                {
                    // ロールバック
                    bData.Rollback();
                    bData.Close();
                }

                ssocket.Send(cs320i.Cs320hToString(), false);

                OnlineDefine.Console.Display("Cs320.Proc Complete" + ".IP=" + this._currAddress + ".Port=" + this._currPort);
                Bf.Putfile(Bf.EventType.Sign, "Cs320.Proc Complete" + ".IP=" + this._currAddress + ".Port=" + this._currPort);
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex);
                ssocket.Send(cs320i.SetResultString("Cs320", "S", 9999, ex.Message), false);
            }
        }
        #endregion

        #region Cs320Proc
        /// <summary>
        /// Cs320Proc (Function 1:登録・更新 9:削除)
        /// </summary>
        /// <param name="ssocket"></param>
        /// <param name="update"></param>
        /// <param name="cs320i"></param>
        /// <returns></returns>
        public bool Cs320Proc(Sockets ssocket, BData update, Cs320i cs320i)
        {
            bool bRet = true;

            try
            {
                LCompany company = new LCompany();
                ICustomer customer = new ICustomer();
                string sql = "";

                // 登録・更新
                if (cs320i.t.Function == 1)
                {
                    if (cs320i.t.Duplicate == 0 && cs320i.t.Data.CustNo == 0)
                    {
                        if (Cs320Check(cs320i))
                        {
                            cs320i.h.B = cs320i.SetResult("Cs320", "W", 9999, "類似で既に顧客が登録されています。このまま登録を続けますか？");
                            return bRet = false;
                        }
                    }

                    if (cs320i.t.Data.CustNo == 0)
                    {
                        // 顧客コードの自動採番を行う
                        int custNo = 0;
                        if (!company.UpdateCustNo(update, cs320i.t.Data.Company, ref custNo))
                        {
                            cs320i.h.B = cs320i.SetResult("Cs320", "S", 42, "(Cs320Proc:1)");
                            return bRet = false;   //データベース障害 Errorlog
                        }

                        cs320i.t.Data.CustNo = custNo;
                    }
                    else
                    {
                        // 顧客情報存在チェック
                        if (!customer.Get(update, cs320i.t.Data.Company, cs320i.t.Data.CustNo))
                        {
                            cs320i.h.B = cs320i.SetResult("Cs320", "S", 140, "(Cs320Proc:2) ( 顧客番号:" + cs320i.t.Data.CustNo.ToString(Global.EditOrderNo) + " )");
                            return bRet = false;   //データベース障害 Errorlog
                        }

                        if (cs320i.t.Data.UpdateDate != 99999999 && cs320i.t.Data.UpdateTime != 999999)
                        {
                            // 更新前データチェック
                            if (customer.F.UpdateDate != cs320i.t.Data.UpdateDate || customer.F.UpdateTime != cs320i.t.Data.UpdateTime)
                            {
                                cs320i.h.B = cs320i.SetResult("Cs320", "E", 10, "(顧客情報)");
                                return bRet = false;    //違うユーザでデータ更新されている Worning
                            }
                        }
                    }

                    if (customer.GetStatus)
                    {
                        // 顧客情報編集
                        customer.F = cs320i.t.Data;
                        customer.F.UpdateDate = this._currDate;
                        customer.F.UpdateTime = this._currTime;
                        customer.F.UpdateUser = cs320i.t.B.ExecUser;

                        if (!customer.Update(update, customer.F))
                        {
                            cs320i.h.B = cs320i.SetResult("Cs320", "S", 142, "(Cs320Proc:3) ( 顧客番号:" + cs320i.t.Data.CustNo.ToString(Global.EditOrderNo) + " )");
                            return bRet = false;    //データベース障害 Errorlog
                        }
                    }
                    else
                    {
                        // 顧客情報編集
                        customer.F = cs320i.t.Data;
                        customer.F.EntryDate = this._currDate;
                        customer.F.CreateDate = this._currDate;
                        customer.F.CreateTime = this._currTime;
                        customer.F.CreateUser = cs320i.t.B.ExecUser;

                        if (!customer.Insert(update, customer.F))
                        {
                            cs320i.h.B = cs320i.SetResult("Cs320", "S", 141, "(Cs320Proc:4) ( 顧客番号:" + cs320i.t.Data.CustNo.ToString(Global.EditOrderNo) + " )");
                            return bRet = false;    //データベース障害 Errorlog
                        }
                    }

                    cs320i.h.Data = customer.F;
                }

                // 削除
                if (cs320i.t.Function == 9)
                {
                    sql = "Delete From iCustomer ";
                    sql += " Where iCustomer.Company=" + cs320i.t.B.ExecCompany;
                    sql += " And   iCustomer.CustNo=" + cs320i.t.Data.CustNo;

                    if (!update.Execute(sql))
                    {
                        cs320i.h.B = cs320i.SetResult("Cs320", "S", 9999, "顧客情報の削除でエラーが発生しました。");
                        return bRet = false;
                    }

                    sql = "Delete From iCustLog ";
                    sql += " Where iCustLog.Company=" + cs320i.t.B.ExecCompany;
                    sql += " And   iCustLog.CustNo=" + cs320i.t.Data.CustNo;

                    if (!update.Execute(sql))
                    {
                        cs320i.h.B = cs320i.SetResult("Cs320", "S", 9999, "顧客取引履歴の削除でエラーが発生しました。");
                        return bRet = false;
                    }

                    cs320i.h.Data = cs320i.t.Data;
                }

                return bRet;
            }
            catch (Exception ex)
            {
                cs320i.h.B = cs320i.SetResult("Cs320", "S", 9999, ex.Message);
                return bRet = Bf.Errorlog(ex);
            }
        }

        /// <summary>
        /// 類似顧客チェック（個人は氏名カナ、法人は会社名カナが同じ顧客）
        /// </summary>
        /// <param name="cs320i"></param>
        /// <returns>true:類似する顧客が存在する</returns>
        public bool Cs320Check(Cs320i cs320i)
        {
            BData bData = new BData();
            bool bRet = false;

            try
            {
                ICustomer customer = new ICustomer();
                string sql = "";
                string name = (cs320i.t.Data.HKKbn == 0) ? cs320i.t.Data.PNamexx : cs320i.t.Data.CNamexx;

                if (name == null || name == "")
                {
                    return bRet;
                }

                sql = "Select * From iCustomer ";
                sql += "Where iCustomer.Company=" + cs320i.t.Data.Company;
                sql += "  And iCustomer.Recid=0";
                if (cs320i.t.Data.HKKbn == 0)
                {
                    sql += "  And iCustomer.PNamexx='" + name.Replace("'", "''") + "'";
                }
                else
                {
                    sql += "  And iCustomer.CNamexx='" + name.Replace("'", "''") + "'";
                }

                bData.ExecuteReader(sql);
                while (bData.Read())
                {
                    customer.F = customer.DataToStruct(bData);

                    if (customer.F.CustNo == cs320i.t.Data.CustNo)
                    {
                        // 自分自身は省く
                        continue;
                    }

                    // 類似する顧客が存在する
                    bRet = true;
                }

                return bRet;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                bData.Close();
            }
        }
        #endregion
    }
}
