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
    /// サーバー日時とマスタ更新日時 (Cs012)
    /// </summary>
    public class Cs012s
    {
        private string _currAddress = "";
        private string _currPort = "";
        private int _currDate = 0;
        private int _currTime = 0;

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public Cs012s()
        {
            _currDate = Bf.SysDate();
            _currTime = Bf.SysTime();
        }

        /// <summary>
        /// サーバの処理本体を起動
        /// </summary>
        public void Cs012Socket(Sockets ssocket, StringBuilder requestData)
        {
            Cs012i cs012i = new Cs012i();

            try
            {
                _currAddress = ((IPEndPoint)(ssocket.WorkSockets.RemoteEndPoint)).Address.ToString();
                _currPort = ((IPEndPoint)(ssocket.WorkSockets.RemoteEndPoint)).Port.ToString();

                cs012i.Cs012tToStruct(requestData);
                cs012i.h.B.Transaction = cs012i.t.B.Transaction;
                cs012i.h.B.ResultType = "";
                cs012i.h.B.ResultCode = 0;
                cs012i.h.B.ResultMessage = "";

                CSLogin.Update(cs012i.t.B.X1, _currAddress, _currPort, cs012i.t.B.ExecCompany, cs012i.t.B.ExecShop, cs012i.t.B.ExecUser, OnlineDefine.RequestPort, (int)cs012i.t.B.ExecuteMode);

                Cs012Proc(cs012i);

                ssocket.Send(cs012i.Cs012hToString(), false);
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex);
                ssocket.Send(cs012i.SetResultString("Cs012", "S", 9999, ex.Message), false);
            }
        }

        /// <summary>
        ///  内部処理関数 (起動時に Program が CommonEx へ読み込んだ更新日時)
        /// </summary>
        /// <param name="cs012i"></param>
        /// <returns></returns>
        public bool Cs012Proc(Cs012i cs012i)
        {
            try
            {
                cs012i.h.Date = _currDate;
                cs012i.h.Time = _currTime;
                cs012i.h.Company = cs012i.t.B.ExecCompany;
                cs012i.h.Shop = cs012i.t.B.ExecShop;
                cs012i.h.CompanyUpdateDate = CommonEx.LCompany_UpdateDate;
                cs012i.h.CompanyUpdateTime = CommonEx.LCompany_UpdateTime;
                cs012i.h.GoodsUpdateDate = CommonEx.LGoods_UpdateDate;
                cs012i.h.GoodsUpdateTime = CommonEx.LGoods_UpdateTime;
                cs012i.h.CodeUpdateDate = CommonEx.LCodebook_UpdateDate;
                cs012i.h.CodeUpdateTime = CommonEx.LCodebook_UpdateTime;
                cs012i.h.TableUpdateDate = CommonEx.ITable_UpdateDate;
                cs012i.h.TableUpdateTime = CommonEx.ITable_UpdateTime;
                cs012i.h.ImageUpdateDate = CommonEx.Image_UpdateDate;
                cs012i.h.ImageUpdateTime = CommonEx.Image_UpdateTime;
                return true;
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex);
                cs012i.h.B = cs012i.SetResult("Cs012", "S", 9999, ex.Message);
                return false;
            }
        }
    }
}
