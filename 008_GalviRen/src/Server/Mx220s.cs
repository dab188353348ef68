using System;
using System.Text;
using GalviRen.Common;
using GalviRen.Data;
using GalviRen.Interface;

namespace GalviRen.Server
{
    /// <summary>Mx220sクラス（テーブル使用状況）</summary>
    public class Mx220s
    {
        #region 変数定義
        private string      _currAddress = "";
        private string      _currPort = "";
        private Int32       _currDate = (int)0;
        private Int32       _currTime = (int)0;
        private bool        _online = false;      // クライアントからの要求
        #endregion

        /// <summary>コンストラクタ</summary>
        public Mx220s()
        {
            _currDate = Bf.SysDate();
            _currTime = Bf.SysTime();
        }

        /// <summary>処理</summary>
        /// <param name="ssocket"></param>
        /// <param name="requestData"></param>
        public void Mx220Socket(Sockets ssocket, StringBuilder requestData)
        {
            BData dat = new BData();        // DBクラス

            Mx220i mx220i = new Mx220i();
            try {
                _online = true;

                // 相手先IPアドレスの取得
                _currAddress = ((System.Net.IPEndPoint)(ssocket.WorkSockets.RemoteEndPoint)).Address.ToString();
                _currPort = ((System.Net.IPEndPoint)(ssocket.WorkSockets.RemoteEndPoint)).Port.ToString();

                OnlineDefine.Console.Display("Mx220.Proc Start   .IP=" + _currAddress + ".Port=" + _currPort);
                Bf.Putfile(Bf.EventType.Event, "Mx220.Proc Start   .IP=" + _currAddress + ".Port=" + _currPort);

                // 受信文字列のデータ構造への展開(mx220)
                mx220i.Mx220tToStruct(requestData);

                // [Mx220h]初期化--------------------
                mx220i.h.B.Transaction = mx220i.t.B.Transaction;
                mx220i.h.B.ResultType = "";
                mx220i.h.B.ResultCode = 0;
                mx220i.h.B.ResultMessage = "";

                // オンラインテーブルに登録
                CSLogin.Update(mx220i.t.B.X1, _currAddress, _currPort, mx220i.t.B.ExecCompany, mx220i.t.B.ExecShop, mx220i.t.B.ExecUser, OnlineDefine.RequestPort, (int)mx220i.t.B.ExecuteMode);

                dat.Open();
                dat.BeginTransaction();

                // メイン処理
                bool result = Mx220Proc(ssocket, dat, mx220i);

                if (result == true)
                {
                    dat.Commit();
                    dat.Close();
                }
                else
                {
                    dat.Rollback();
                    dat.Close();
                }

                // [Mx220h]-----------------------------
                ssocket.Send(mx220i.Mx220hToString(), false);

                OnlineDefine.Console.Display("Mx220.Proc Complete.IP=" + _currAddress + ".Port=" + _currPort);
                Bf.Putfile(Bf.EventType.Event, "Mx220.Proc Complete.IP=" + _currAddress + ".Port=" + _currPort);
            }
            catch (Exception e) {
                Bf.Errorlog(e);
                ssocket.Send(mx220i.SetResultString("Mx220", "S", 9999, e.Message), false);
            }
        }

        /// <summary>Mx220iの処理
        /// テーブル使用状況の更新
        /// （２：着席　７：予約　９：精算後の解放）
        /// 旧テーブルは OldUsing の状態で解放し、新テーブルは Status で使用中にする。
        /// 実行したSQLは h.Query に返す。</summary>
        /// <param name="ssocket"></param>
        /// <param name="update"></param>
        /// <param name="mx220i"></param>
        /// <returns></returns>
        public bool Mx220Proc(Sockets ssocket, BData update, Mx220i mx220i)
        {
            bool result = true;
            ITable ttb = new ITable();
            TableHandle th = new TableHandle();
            TableHandle.TableMap[] tableMap = null;
            string sqlv = "";

            try {
                mx220i.h.Count = 0;
                mx220i.h.Query = new string[0];
                mx220i.h.Company = mx220i.t.Company;
                mx220i.h.Shop = mx220i.t.Shop;
                mx220i.h.OrderNo = mx220i.t.OrderNo;
                mx220i.h.OldFloorNo = mx220i.t.OldFloorNo;
                mx220i.h.OldTableNo = mx220i.t.OldTableNo;
                mx220i.h.NewFloorNo = 0;
                mx220i.h.NewTableNo = "";
                mx220i.h.NewAreaNo = 0;

                // 旧テーブルの解放
                tableMap = th.SetTable(mx220i.t.OldTableNo);
                for (int i = 0; tableMap != null && i < tableMap.Length; i++) {
                    if (!ttb.Get(update, mx220i.t.Company, mx220i.t.Shop, mx220i.t.OldFloorNo, tableMap[i].Table)) {
                        continue;
                    }

                    ttb.F.SeatUsing = (tableMap[i].Seat.Length == 0) ? "" : ttb.SetSeatUsing(false, tableMap[i].Seat);
                    if (ttb.F.SeatUsing == "") {
                        ttb.F.Status = mx220i.t.OldUsing;
                    }

                    ttb.F.UpdateDate = _currDate;
                    ttb.F.UpdateTime = _currTime;
                    ttb.F.UpdateUser = mx220i.t.B.ExecUser;

                    sqlv = ttb.UpdateSQL(ttb.F).ToString();
                    if (update.Execute(sqlv) == false) {
                        mx220i.h.B = mx220i.SetResult("Mx220", "S", 612, "(Mx220Proc:1) ( フロア:" + mx220i.t.OldFloorNo + ".テーブル№" + tableMap[i].Table + " )");
                        return result = false;
                    }
                    Array.Resize(ref mx220i.h.Query, mx220i.h.Query.Length + 1);
                    mx220i.h.Query[mx220i.h.Query.Length - 1] = sqlv;
                    mx220i.h.Count++;
                }

                // 新テーブルの使用（着席・予約）
                if (mx220i.t.Mode != 9) {
                    mx220i.h.NewFloorNo = mx220i.t.FloorNo;
                    mx220i.h.NewTableNo = mx220i.t.TableNo;

                    tableMap = th.SetTable(mx220i.t.TableNo);
                    for (int i = 0; tableMap != null && i < tableMap.Length; i++) {
                        if (!ttb.Get(update, mx220i.t.Company, mx220i.t.Shop, mx220i.t.FloorNo, tableMap[i].Table)) {
                            continue;
                        }

                        if (i == 0) {
                            mx220i.h.NewAreaNo = ttb.F.Area;
                        }

                        ttb.F.Status = mx220i.t.Status;
                        ttb.F.SeatUsing = ttb.SetSeatUsing(true, tableMap[i].Seat);

                        ttb.F.UpdateDate = _currDate;
                        ttb.F.UpdateTime = _currTime;
                        ttb.F.UpdateUser = mx220i.t.B.ExecUser;

                        sqlv = ttb.UpdateSQL(ttb.F).ToString();
                        if (update.Execute(sqlv) == false) {
                            mx220i.h.B = mx220i.SetResult("Mx220", "S", 612, "(Mx220Proc:2) ( フロア:" + mx220i.t.FloorNo + ".テーブル№" + tableMap[i].Table + " )");
                            return result = false;
                        }
                        Array.Resize(ref mx220i.h.Query, mx220i.h.Query.Length + 1);
                        mx220i.h.Query[mx220i.h.Query.Length - 1] = sqlv;
                        mx220i.h.Count++;
                    }
                }

                // クライアントからの要求時は更新情報を端末に送信
                if (_online && mx220i.h.Count > 0) {
                    Mx220Send mx220Send = new Mx220Send();
                    mx220Send.Mx220iSend = mx220i;
                    System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(mx220Send.Execute));
                }

                return result;
            }
            catch (Exception e) {
                Bf.Errorlog(e);
                mx220i.h.B = mx220i.SetResult("Mx220", "S", 9999, e.Message);
                return false;
            }
        }
    }
}
