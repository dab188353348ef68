using System;

using System.Text;
using GalviRen.Common;
using GalviRen.Data;
using GalviRen.Interface;

namespace GalviRen.Server
{
    /// <summary>
    /// 災害情報取得要求 データ処理クラス
    /// </summary>
    public class Mx950s
    {
        private String _currAddress = "";
        private String _currPort = "";
        private int _currDate = 0;
        private int _currTime = 0;

        /// <summary>
        /// 災害情報取得要求 データ処理クラス  生成
        /// </summary>
        public Mx950s()
        {
            //現在年月日・時・分・秒取得
            _currDate = Bf.SysDate();
            _currTime = Bf.SysTime();
        }

        /// <summary>
        /// 災害情報取得要求ＳＯＣＫＥＴ連絡を受信する。
        /// </summary>
        /// <param name="ssocket"> ソケット通信用基底クラス </param>
        /// <param name="requestData"> リクエストデータ（文字列の可変長として引数定義) </param>
        public void Mx950Socket(Sockets ssocket, StringBuilder requestData)
        {
            BData update = new BData();

            Mx950i mx950i = new Mx950i();

            try
            {
                //ソケット情報取得
                _currAddress = ((System.Net.IPEndPoint)ssocket.WorkSockets.RemoteEndPoint).Address.ToString();
                _currPort = ((System.Net.IPEndPoint)ssocket.WorkSockets.RemoteEndPoint).Port.ToString();

                //要求電文展開
                mx950i.Mx950tToStruct(requestData);

                //処理応答電文設定
                mx950i.h.B.Transaction = mx950i.t.B.Transaction;
                mx950i.h.B.ResultType = "";
                mx950i.h.B.ResultCode = 0;
                mx950i.h.B.ResultMessage = "";

                //アップデートログイン情報
                CSLogin.Update(mx950i.t.B.X1, _currAddress, _currPort, mx950i.t.B.ExecCompany,
                    mx950i.t.B.ExecShop, mx950i.t.B.ExecUser, OnlineDefine.RequestPort, (int)mx950i.t.B.ExecuteMode);

                //トランザクション開始
                update.Open();
                update.BeginTransaction();

                bool completed = Mx950Proc(ssocket, update, mx950i);

                if (completed)
                {
                    update.Commit();
                    update.Close();
                }
                else
                {
                    update.Rollback();
                    update.Close();
                }

                //処理応答電文
                ssocket.Send(mx950i.Mx950hToString(), false);
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex);

                ssocket.Send(mx950i.SetResultString("Mx950", "S", 9999, ex.Message), false);
            }
        }

        /// <summary>
        /// 災害情報取得要求の処理。
        /// Program.FolderCheck からはソケット無し(null)で呼ばれる。
        /// 取得元・取得内容はコードに無いため、正常終了を返すのみ。
        /// </summary>
        /// <param name="ssocket"> ソケット（null 可） </param>
        /// <param name="update"> サーバーＤＢトランザクションクラス </param>
        /// <param name="mx950i"> 災害情報取得要求 </param>
        public bool Mx950Proc(Sockets ssocket, BData update, Mx950i mx950i)
        {
            try
            {
                return true;
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex);
                mx950i.h.B = mx950i.SetResult("Mx950", "S", 9999, ex.Message);
                return false;
            }
        }
    }
}
