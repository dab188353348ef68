using System;
using System.Text;
using System.Net;
using GalviRen.Interface;
using GalviRen.Common;
using GalviRen.Data;

namespace GalviRen.Server
{
    /// <summary>
    /// Cs300 顧客情報検索
    /// </summary>
    public class Cs300s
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
        public Cs300s()
        {
            this._currDate = Bf.SysDate();
            this._currTime = Bf.SysTime();
        }
        #endregion

        #region 顧客情報検索
        /// <summary>
        /// 顧客情報検索
        /// </summary>
        /// <param name="ssocket"></param>
        /// <param name="requestData"></param>
        public void Cs300Socket(Sockets ssocket, StringBuilder requestData)
        {
            Cs300i cs300i = new Cs300i();

            try
            {
                StringBuilder response = new StringBuilder("");

                this._currDate = Bf.SysDate();
                this._currTime = Bf.SysTime();

                this._currAddress = ((IPEndPoint)ssocket.WorkSockets.RemoteEndPoint).Address.ToString();
                this._currPort = ((IPEndPoint)ssocket.WorkSockets.RemoteEndPoint).Port.ToString();

                OnlineDefine.Console.Display("Cs300.Proc Start   " + ".IP=" + this._currAddress + ".Port=" + this._currPort);
                Bf.Putfile(Bf.EventType.Sign, "Cs300.Proc Start   " + ".IP=" + this._currAddress + ".Port=" + this._currPort);

                cs300i.Cs300tToStruct(requestData);
                cs300i.h.B.Transaction = cs300i.t.B.Transaction;
                cs300i.h.B.ResultType = "";
                cs300i.h.B.ResultCode = 0;
                cs300i.h.B.ResultMessage = "";

                CSLogin.Update(cs300i.t.B.X1, this._currAddress, this._currPort,
                    cs300i.t.B.ExecCompany, cs300i.t.B.ExecShop, cs300i.t.B.ExecUser,
                    OnlineDefine.RequestPort, (int)cs300i.t.B.ExecuteMode);

                bool bRet = Cs300Proc(ssocket, cs300i, response);

                // 正常時は取得データ、エラー時は結果を送信
                if (bRet)
                {
                    ssocket.Send(response, false);
                }
                else
                {
                    ssocket.Send(cs300i.Cs300hToString(), false);
                }

                OnlineDefine.Console.Display("Cs300.Proc Complete" + ".IP=" + this._currAddress + ".Port=" + this._currPort);
                Bf.Putfile(Bf.EventType.Sign, "Cs300.Proc Complete" + ".IP=" + this._currAddress + ".Port=" + this._currPort);
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex);
                ssocket.Send(cs300i.SetResultString("Cs300", "S", 9999, ex.Message), false);
            }
        }
        #endregion

        #region Cs300Proc
        /// <summary>
        /// 条件に合う顧客を１件１行(/LF区切り)で返す
        /// </summary>
        /// <param name="ssocket"></param>
        /// <param name="cs300i"></param>
        /// <param name="response"></param>
        /// <returns></returns>
        public bool Cs300Proc(Sockets ssocket, Cs300i cs300i, StringBuilder response)
        {
            BData bData = new BData();

            try
            {
                ICustomer customer = new ICustomer();
                string sql = "";
                string desc = (cs300i.t.ASKbn == 2) ? " desc" : "";
                int count = 0;

                sql = "Select * From iCustomer";
                sql += " Where iCustomer.Company=" + cs300i.t.B.ExecCompany;
                // 顧客名寄カナ
                if (cs300i.t.PNamex != "")
                {
                    sql += " And iCustomer.PNamex Like '%" + SqlText(cs300i.t.PNamex) + "%'";
                }
                // 電話番号（自宅・会社・携帯）
                if (cs300i.t.Tel != "")
                {
                    sql += " And(iCustomer.JTel Like '%" + SqlText(cs300i.t.Tel) + "%'";
                    sql += "  Or iCustomer.CTel Like '%" + SqlText(cs300i.t.Tel) + "%'";
                    sql += "  Or iCustomer.PTel Like '%" + SqlText(cs300i.t.Tel) + "%')";
                }
                // 郵便番号（自宅・会社）
                if (cs300i.t.Zip != "")
                {
                    sql += " And(iCustomer.JZip Like '" + SqlText(cs300i.t.Zip) + "%'";
                    sql += "  Or iCustomer.CZip Like '" + SqlText(cs300i.t.Zip) + "%')";
                }
                // 漢字名称
                if (cs300i.t.CNamex != "")
                {
                    sql += " And iCustomer.CNamex Like '%" + SqlText(cs300i.t.CNamex) + "%'";
                }
                // Ｅ－Ｍａｉｌアドレス
                if (cs300i.t.EMail != "")
                {
                    sql += " And iCustomer.EMail Like '%" + SqlText(cs300i.t.EMail) + "%'";
                }
                // 生年月日
                if (cs300i.t.BirthdayF != 0)
                {
                    sql += " And iCustomer.Birthday>=" + cs300i.t.BirthdayF;
                }
                if (cs300i.t.BirthdayT != 0)
                {
                    sql += " And iCustomer.Birthday<=" + cs300i.t.BirthdayT;
                }
                // 属性区分
                if (cs300i.t.Attr != 0)
                {
                    sql += " And iCustomer.Attr=" + cs300i.t.Attr;
                }
                // 顧客コード
                if (cs300i.t.CustNoF != 0)
                {
                    sql += " And iCustomer.CustNo>=" + cs300i.t.CustNoF;
                }
                if (cs300i.t.CustNoT != 0)
                {
                    sql += " And iCustomer.CustNo<=" + cs300i.t.CustNoT;
                }
                // ランク
                if (cs300i.t.Rank != 0)
                {
                    sql += " And iCustomer.Rank=" + cs300i.t.Rank;
                }
                // 購入金額
                if (cs300i.t.TotalKinF != 0)
                {
                    sql += " And iCustomer.TotalKin>=" + cs300i.t.TotalKinF;
                }
                if (cs300i.t.TotalKinT != 0)
                {
                    sql += " And iCustomer.TotalKin<=" + cs300i.t.TotalKinT;
                }
                // 店別区分
                if (cs300i.t.Shop != 0)
                {
                    sql += " And iCustomer.Shop=" + cs300i.t.Shop;
                }
                // ソート区分 (1:顧客番号 2:氏名⇒顧客番号)、asのリターン区分 (1:昇順 2:降順)
                if (cs300i.t.Sort == 2)
                {
                    sql += " Order By iCustomer.PNamex" + desc + ", iCustomer.CustNo" + desc;
                }
                else
                {
                    sql += " Order By iCustomer.CustNo" + desc;
                }

                bData.ExecuteReader(sql);
                while (bData.Read())
                {
                    cs300i.h.Data = customer.DataToStruct(bData);

                    response.Append(cs300i.Cs300hToString().ToString() + "/LF");
                    if (response.Length > 65000)
                    {
                        ssocket.Send(response, true);
                        response.Length = 0;
                    }

                    // 読込み件数
                    count++;
                    if (cs300i.t.MaxCount != 0 && count >= cs300i.t.MaxCount)
                    {
                        break;
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex);
                cs300i.h.B = cs300i.SetResult("Cs300", "S", 9999, ex.Message);
                return false;
            }
            finally
            {
                bData.Close();
            }
        }

        private string SqlText(string text)
        {
            return text.Replace("'", "''");
        }
        #endregion
    }
}
