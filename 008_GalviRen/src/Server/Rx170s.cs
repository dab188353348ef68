/*
 * Serves a request that maintains a payee customer and records a payment slip for it. Rx170Socket
 * parses the request, opens a transaction and calls Rx170Proc, then commits or rolls back and
 * always replies with the rx170i header. Rx170Proc checks the company, and then inserts, updates
 * or deletes the customer depending on CUpdate. When SUpdate is 1, it writes a summary slip and a
 * customer log row, then copies the latest log values back into the customer. Rx170Proc commits
 * and restarts the transaction after the customer step and after the log write, so a later failure
 * does not undo earlier steps. Rx170Check looks for other auto-numbered customers with the same
 * CNamexx.
 */
using System;
using System.Text;
using System.Net;
using GalviRen.Interface;
using GalviRen.Common;
using GalviRen.Data;

namespace GalviRen.Server
{
    /// <summary>
    /// Rx170 出金先画面部品取得
    /// </summary>
    public class Rx170s
    {
        #region 構造体定義
        private string _currAddress = "";
        private string _currPort = "";
        private int _currDate = 0;
        private int _currTime = 0;
        private System.Diagnostics.Stopwatch _sw = null;
        #endregion
        /// <summary>ロック用オブジェクト</summary>
        public static object thisLock = new object();

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public Rx170s()
        {
            this._currDate = Bf.SysDate();
            this._currTime = Bf.SysTime();
        }
        #endregion

        #region 売上計上
        /// <summary>
        /// 売上計上
        /// </summary>
        /// <param name="ssocket"></param>
        /// <param name="requestData"></param>
        public void Rx170Socket(Sockets ssocket, StringBuilder requestData)
        {
            BData bData = new BData();
            LSecurityLog security = new LSecurityLog();
            Rx170i rx170i = new Rx170i();

            try
            {
                if (OnlineDefine.DebugWatch)
                {
                    this._sw = new System.Diagnostics.Stopwatch();
                    this._sw.Start();
                }

                StringBuilder response = new StringBuilder("");

                this._currDate = Bf.SysDate();
                this._currTime = Bf.SysTime();

                // The cast assumes an IPEndPoint remote end; a failure here is caught below and
                // answered with a 9999 result string.
                this._currAddress = ((IPEndPoint)ssocket.WorkSockets.RemoteEndPoint).Address.ToString();
                this._currPort = ((IPEndPoint)ssocket.WorkSockets.RemoteEndPoint).Port.ToString();

                OnlineDefine.Console.Display("Rx170.Proc Start   " + ".IP=" + this._currAddress + ".Port=" + this._currPort);
                Bf.Putfile(Bf.EventType.Sign, "Rx170.Proc Start   " + ".IP=" + this._currAddress + ".Port=" + this._currPort);

                // The header echoes the request's Transaction with an empty result, so success is
                // reported as no result code.
                rx170i.Rx170tToStruct(requestData); // BDataへのデータ設定
                rx170i.h.B.Transaction = rx170i.t.B.Transaction;
                rx170i.h.B.ResultType = "";
                rx170i.h.B.ResultCode = 0;
                rx170i.h.B.ResultMessage = "";

                CSLogin.Update(rx170i.t.B.X1, this._currAddress, this._currPort,
                    rx170i.t.B.ExecCompany, rx170i.t.B.ExecShop, rx170i.t.B.ExecUser,
                    OnlineDefine.RequestPort, (int)rx170i.t.B.ExecuteMode);

                // トランザクション･オープン
                bData.Open();
                // Rx170Proc may commit and begin again on this same connection, so the rollback
                // below only undoes work done after its last commit.
                bData.BeginTransaction();

                bool bRet = false;
                bRet = Rx170Proc(ssocket, bData, rx170i);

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

                // 結果電文検査用
                ssocket.Send(rx170i.Rx170hToString(), false);

                string Elaps = "";
                if (OnlineDefine.DebugWatch)
                {
                    this._sw.Stop();
                    Elaps = "/Elaps(mmSec) = " + this._sw.ElapsedMilliseconds;
                }

                OnlineDefine.Console.Display("Rx170.Proc Complete" + ".IP=" + this._currAddress + ".Port=" + this._currPort + Elaps);
                Bf.Putfile(Bf.EventType.Sign, "Rx170.Proc Complete" + ".IP=" + this._currAddress + ".Port=" + this._currPort + Elaps);
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex);
                // Exceptions raised in this method are logged and answered with a 9999 result
                // carrying the exception message.
                ssocket.Send(rx170i.SetResultString("Rx170", "S", 9999, ex.Message), false);
            }
        }
        #endregion

        #region Rx170Proc
        /// <summary>
        /// Rx170Proc
        /// </summary>
        /// <param name="ssocket"></param>
        /// <param name="update"></param>
        /// <param name="rx170i"></param>
        /// <returns></returns>
        public bool Rx170Proc(Sockets ssocket, BData update, Rx170i rx170i)
        {
            // Returns true when every requested step succeeds. A failed step writes a result into
            // rx170i.h.B and returns false; errors use type "S" or "E", and a suspected duplicate
            // returns a "W" warning. bData is used only for the latest-log query and is closed in
            // the finally block.
            bool bRet = true;
            BData bData = new BData();

            try
            {
                LCompany company = new LCompany();
                LShop shop = new LShop();
                ICustomer customer = new ICustomer();
                string sql = "";

                //================
                // パラメータチェック
                //================
                if (!company.Get(update, rx170i.t.B.ExecCompany))
                {
                    rx170i.h.B = rx170i.SetResult("Rx170", "S", 40, "(Rx170Proc:0) ( 会社:" + rx170i.t.B.ExecCompany + " )");
                    return bRet = false;   //データベース障害 Errorlog
                }

                // 顧客コード自動採番
                if (rx170i.t.CUpdate == 1)
                {
                    // A new customer without a number is checked for a similar existing one unless
                    // the request sets Duplicate to a non-zero value; a match returns a warning
                    // and stops the request.
                    if (rx170i.t.Duplicate == 0 && rx170i.t.Data.CustNo == 0)
                    {
                        if (Rx170Check(rx170i))
                        {
                            rx170i.h.B = rx170i.SetResult("Rx170", "W", 9999, "類似で既に顧客が登録されています。このまま登録を続けますか？");
                            return bRet = false;
                        }
                    }
                    
                    if (rx170i.t.Data.CustNo == 0)
                    {
                        // 顧客コードの自動採番を行う
                        int custNo=0;
                        // The new number comes back through custNo; it is taken from Data.Company,
                        // while the similarity check and the deletes below use ExecCompany.
                        if (!company.UpdateCustNo(update, rx170i.t.Data.Company, ref custNo))
                        {
                            rx170i.h.B = rx170i.SetResult("Rx170", "S", 42, "(Rx170Proc:1)");
                            return bRet = false;   //データベース障害 Errorlog
                        }

                        // Rx170Check only looks at customers with Attr 8, so only numbers assigned
                        // here take part in later duplicate checks.
                        rx170i.t.Data.CustNo = custNo;

                        // 自動採番分は摘要種別を"＠"とする
                        rx170i.t.Data.Attr = 8;
                    }
                    else
                    {
                        // 顧客情報存在チェック
                        if (!customer.Get(update, rx170i.t.Data.Company, rx170i.t.Data.CustNo))
                        {
                            rx170i.h.B = rx170i.SetResult("Rx170", "S", 140, "(Rx170Proc:2) ( 顧客番号:" + rx170i.t.Data.CustNo.ToString(Global.EditOrderNo) + " )");
                            return bRet = false;   //データベース障害 Errorlog
                        }

                        // Because of the &&, the check is skipped when either value equals its
                        // all-nines value; for example, UpdateDate 99999999 with a real time skips
                        // it.
                        if (rx170i.t.Data.UpdateDate != 99999999 && rx170i.t.Data.UpdateTime != 999999)
                        {
                            // 更新前データチェック
                            if (customer.F.UpdateDate != rx170i.t.Data.UpdateDate || customer.F.UpdateTime != rx170i.t.Data.UpdateTime)
                            {
                                rx170i.h.B = rx170i.SetResult("Rx170", "E", 10, "(顧客情報)");
                                return bRet = false;    //違うユーザでデータ更新されている Worning
                            }
                        }
                    }

                    if (customer.GetStatus)
                    {
                        // 顧客情報編集
                        customer.F = rx170i.t.Data;
                        customer.F.UpdateDate = this._currDate;
                        customer.F.UpdateTime = this._currTime;
                        customer.F.UpdateUser = rx170i.t.B.ExecUser;

                        if (!customer.Update(update, customer.F))
                        {
                            rx170i.h.B = rx170i.SetResult("Rx170", "S", 142, "(Rx170Proc:3) ( 顧客番号:" + rx170i.t.Data.CustNo.ToString(Global.EditOrderNo) + " )");
                            return bRet = false;    //データベース障害 Errorlog
                        }
                    }
                    else
                    {
                        // 顧客情報編集
                        customer.F = rx170i.t.Data;
                        // A new customer gets today's date as both entry and creation date, with
                        // the create stamps set here.
                        customer.F.EntryDate = this._currDate;
                        customer.F.CreateDate = this._currDate;
                        customer.F.CreateTime = this._currTime;
                        customer.F.CreateUser = rx170i.t.B.ExecUser;

                        if (!customer.Insert(update, customer.F))
                        {
                            rx170i.h.B = rx170i.SetResult("Rx170", "S", 141, "(Rx170Proc:4) ( 顧客番号:" + rx170i.t.Data.CustNo.ToString(Global.EditOrderNo) + " )");
                            return bRet = false;    //データベース障害 Errorlog
                        }
                    }

                    // The saved record is returned to the client in the reply header.
                    rx170i.h.Data = customer.F;

                    // The customer change is committed here, so a failure in the slip steps below
                    // cannot roll it back.
                    update.Commit();
                    update.BeginTransaction();
                }

                if (rx170i.t.CUpdate == 9)
                {
                    // CUpdate 9 removes the customer and all its log rows; if the second delete
                    // fails, the first is rolled back by the caller.
                    sql = "Delete From iCustomer ";
                    sql += " Where iCustomer.Company=" + rx170i.t.B.ExecCompany;
                    sql += " And   iCustomer.CustNo=" + rx170i.t.Data.CustNo;

                    if (!update.Execute(sql))
                    {
                        rx170i.h.B = rx170i.SetResult("Rx170", "S", 9999, "出金先情報の削除でエラーが発生しました。");
                        return bRet = false;
                    }

                    sql = "Delete From iCustLog ";
                    sql += " Where iCustLog.Company=" + rx170i.t.B.ExecCompany;
                    sql += " And   iCustLog.CustNo=" + rx170i.t.Data.CustNo;

                    if (!update.Execute(sql))
                    {
                        rx170i.h.B = rx170i.SetResult("Rx170", "S", 9999, "出金先取引履歴の削除でエラーが発生しました。");
                        return bRet = false;
                    }
                }

                //================
                // 仕入伝票作成
                //================
                if (rx170i.t.SUpdate == 1)
                {
                    ISummary summary = new ISummary(); // 仕入伝票
                    ICustLog custLog=new ICustLog(); // 出金先顧客別売上履歴

                    // 出金番号が指定されていない場合は自動採番を行う
                    if (rx170i.t.SNo == 0)
                    {
                        // 仕入番号更新用処理
                        int invoice = 0;

                        // 仕入番号更新
                        if (!shop.UpdateInvoice(update, rx170i.t.B.ExecCompany, rx170i.t.B.ExecShop, ref invoice))
                        {
                            rx170i.h.B = rx170i.SetResult("Rx170", "S", 45, "(Rx170Proc:5)");
                            return bRet = false;
                        }

                        rx170i.t.SNo = invoice;
                    }

                    // 存在チェック
                    summary.Get(rx170i.t.B.ExecCompany, company.F.TDate, rx170i.t.B.ExecShop, 11, rx170i.t.SNo);
                    if (rx170i.t.Function == 9)
                    {
                        // With Function 9 only Recid is set to 1 and the other fields stay as
                        // read; otherwise the slip fields are filled from the request.
                        summary.F.Recid = 1;
                    }
                    else
                    {
                        // 仕入データエリア構成
                        summary.F.Field1 = rx170i.t.SDate;
                        summary.F.Field2 = rx170i.t.STime;
                        summary.F.Field4 = rx170i.t.SUser;
                        summary.F.TotalK = rx170i.t.SKin;
                        summary.F.Sum[0].C = rx170i.t.STaxKbn;
                        summary.F.Sum[0].K = rx170i.t.STax;
                        summary.F.Filler1 = rx170i.t.Data.CustNo;
                        summary.F.FillerX1 = rx170i.t.SMemo;
                    }

                    if (summary.GetStatus)
                    {
                        //編集した仕入伝票の登録
                        summary.F.UpdateDate = this._currDate;
                        summary.F.UpdateTime = this._currTime;
                        summary.F.UpdateUser = rx170i.t.B.ExecUser;

                        // A failed update returns code 692 and a failed insert code 691, each with
                        // the formatted SNo.
                        if (!summary.Update(update, summary.F))
                        {
                            rx170i.h.B = rx170i.SetResult("Rx170", "S", 692, "(Rx170Proc:6) ( 出金番号:" + rx170i.t.SNo.ToString(Global.EditOrderNo) + " )");
                            return bRet = false;   //データベース障害 Errorlog
                        }
                    }
                    else
                    {
                        //編集した仕入伝票の登録
                        summary.F.CreateDate = this._currDate;
                        summary.F.CreateTime = this._currTime;
                        summary.F.CreateUser = rx170i.t.B.ExecUser;

                        if (!summary.Insert(update, summary.F))
                        {
                            rx170i.h.B = rx170i.SetResult("Rx170", "S", 691, "(Rx170Proc:7) ( 出金番号:" + rx170i.t.SNo.ToString(Global.EditOrderNo) + " )");
                            return bRet = false;   //データベース障害 Errorlog
                        }
                    }

                    // 出金先が設定されている場合
                    if (rx170i.t.Data.CustNo != 0)
                    {
                        // 出金先顧客別売上履歴存在確認
                        custLog.Get(rx170i.t.B.ExecCompany, rx170i.t.Data.CustNo, 5, rx170i.t.SNo);
                        if (rx170i.t.Function == 9)
                        {
                            custLog.F.Recid = 1;
                        }

                        // 出金先顧客別売上履歴編集
                        custLog.F.TDate = company.F.TDate;
                        custLog.F.Shop = rx170i.t.B.ExecShop;
                        custLog.F.TKin = rx170i.t.SKin;
                        custLog.F.Filler1 = rx170i.t.STaxKbn;
                        custLog.F.Filler2 = rx170i.t.STax;
                        custLog.F.Filler4 = rx170i.t.SUser;
                        custLog.F.FillerX1 = rx170i.t.SMemo;
                        // SDate and STime are stored as text; the latest-log query below sorts on
                        // these two columns.
                        custLog.F.FillerX3 = rx170i.t.SDate.ToString();
                        custLog.F.FillerX4 = rx170i.t.STime.ToString();

                        if (custLog.GetStatus)
                        {
                            // 更新処理
                            custLog.F.UpdateDate = this._currDate;
                            custLog.F.UpdateTime = this._currTime;
                            custLog.F.UpdateUser = rx170i.t.B.ExecUser;

                            if (!custLog.Update(update, custLog.F))
                            {
                                rx170i.h.B = rx170i.SetResult("Rx170", "S", 692, "(Rx170Proc:8) ( 出金番号:" + rx170i.t.SNo.ToString(Global.EditOrderNo) + " )");
                                return bRet = false;    //データベース障害 Errorlog
                            }
                        }
                        else
                        {
                            // 挿入処理
                            custLog.F.CreateDate = this._currDate;
                            custLog.F.CreateTime = this._currTime;
                            custLog.F.CreateUser = rx170i.t.B.ExecUser;

                            if (!custLog.Insert(update, custLog.F))
                            {
                                rx170i.h.B = rx170i.SetResult("Rx170", "S", 691, "(Rx170Proc:9) ( 出金番号:" + rx170i.t.SNo.ToString(Global.EditOrderNo) + " )");
                                return bRet = false;    //データベース障害 Errorlog
                            }
                        }

                        // The log write is committed before the customer is refreshed from the
                        // logs.
                        update.Commit();
                        update.BeginTransaction();

                        // 顧客情報更新
                        sql = "Select iCustLog.* From iCustLog";
                        sql += " Where iCustLog.Company=" + rx170i.t.B.ExecCompany;
                        sql += " And   iCustLog.CustNo=" + rx170i.t.Data.CustNo;
                        sql += " And   iCustLog.Recid=0";
                        // Sorting FillerX4 by length first makes the time text sort like numbers.
                        // For example, "103000" has length 6 and comes before "93000" with length
                        // 5, although "93000" is larger as plain text. Rows with Recid 1 are
                        // excluded, so a slip marked by Function 9 no longer counts as the latest.
                        sql += " Order By iCustLog.FillerX3 desc, LENGTH(iCustLog.FillerX4) desc, iCustLog.FillerX4 desc LIMIT 1";
                        bData.ExecuteReader(sql);
                        if (bData.Read())
                        {
                            custLog.F = custLog.DataToStruct(bData);

                            // The latest row's amount, date, time and Filler4 are copied into the
                            // customer's total and point columns; if no row qualifies, the
                            // customer is left unchanged.
                            sql = "Update iCustomer Set";
                            sql += " iCustomer.TotalKin=" + custLog.F.TKin;
                            sql += ",iCustomer.PointDateF=" + custLog.F.FillerX3;
                            sql += ",iCustomer.PointDateT=" + custLog.F.FillerX4;
                            sql += ",iCustomer.PointCount=" + custLog.F.Filler4;
                            sql += ",iCustomer.UpdateDate=" + this._currDate;
                            sql += ",iCustomer.UpdateTime=" + this._currTime;
                            sql += ",iCustomer.UpdateUser=" + rx170i.t.B.ExecUser;
                            sql += " Where iCustomer.Company=" + rx170i.t.B.ExecCompany;
                            sql += " And   iCustomer.CustNo=" + rx170i.t.Data.CustNo;

                            if (!update.Execute(sql))
                            {
                                rx170i.h.B = rx170i.SetResult("Rx170", "S", 9999, "顧客情報の更新でエラーが発生しました。(直近出金情報)");
                                return bRet = false;    //データベース障害 Errorlog
                            }
                        }
                    }
                }

                return bRet;
            }
            catch (Exception ex)
            {
                rx170i.h.B = rx170i.SetResult("Rx170", "S", 9999, ex.Message);
                // The method returns whatever Bf.Errorlog returns, and that value decides commit
                // or rollback in Rx170Socket.
                return bRet = Bf.Errorlog(ex);
            }
            finally
            {
                bData.Close();
            }
        }
        /// <summary>
        /// Returns true when a customer of ExecCompany other than this request's CustNo has Attr 8,
        /// Recid 0 and, if CNamexx is given, the same CNamexx. With an empty CNamexx any such
        /// customer counts. Single quotes in the name are doubled before being placed in the SQL
        /// text. Exceptions go up to Rx170Proc's catch, and bData is closed in both cases.
        /// </summary>
        public bool Rx170Check(Rx170i rx170i)
        {
            BData bData = new BData();
            bool bRet = false;

            try
            {
                ICustomer customer = new ICustomer();
                string sql = "";

                sql = "Select * From iCustomer ";
                sql += "Where iCustomer.Company=" + rx170i.t.B.ExecCompany;
                sql += "  And iCustomer.Attr=8";
                sql += "  And iCustomer.Recid=0";
                if (rx170i.t.Data.CNamexx != null && rx170i.t.Data.CNamexx != "")
                {
                    sql += "  And iCustomer.CNamexx='" + rx170i.t.Data.CNamexx.Replace("'", "''") + "'";
                }

                bData.ExecuteReader(sql);
                while (bData.Read())
                {
                    customer.F = customer.DataToStruct(bData);

                    // Rx170Proc calls this only when CustNo is 0, so here rows with CustNo 0 are
                    // the ones skipped.
                    if (customer.F.CustNo == rx170i.t.Data.CustNo)
                    {
                        // 自分自身は省く
                        continue;
                    }

                    // 類似する仕入先が存在する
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
