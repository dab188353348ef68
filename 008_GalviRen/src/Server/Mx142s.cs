/*
 * Handles a menu download request with the same socket flow as the other menu handlers: parse the
 * request, update the login information, run the work inside an opened transaction, then send the
 * response header. Mx142Proc changes no tables itself. It sets the static Rip900s.ExecLGMenu flag
 * and calls Execute(1, 0) on a new Rip900s instance, and reports true unless that call throws.
 */
using System;

using System.Text;
using GalviRen.Common;
using GalviRen.Data;
using GalviRen.Interface;

namespace GalviRen.Server
{
    /// <summary>
    /// 商品メニュー情報ダウンロード データ処理クラス
    /// </summary>
    public class Mx142s
    {
        /// <summary>
        /// Address and port are filled per request and are used only for the login update.
        /// </summary>
        private String _currAddress = "";
        private String _currPort = "";
        private int _currDate = 0;
        private int _currTime = 0;

        /// <summary>
        /// 商品メニュー情報ダウンロード データ処理クラス  生成
        /// </summary>
        public Mx142s()
        {
            //現在年月日・時・分・秒取得
            _currDate = Bf.SysDate();
            _currTime = Bf.SysTime();
        }

        /// <summary>
        /// 商品メニュー情報ダウンロード登録ＳＯＣＫＥＴ連絡を受信し、ダウンロードファイルを作成する。
        /// </summary>
        /// <param name="ssocket"> ソケット通信用基底クラス </param>
        /// <param name="requestData"> リクエストデータ（文字列の可変長として引数定義) </param>
        public void Mx142Socket(Sockets ssocket, StringBuilder requestData)
        {
            BData update = new BData();
            LSecurityLog lSecurityLog = new LSecurityLog();

            Mx142i mx142i = new Mx142i();

            try
            {
                //ソケット情報取得
                _currAddress = ((System.Net.IPEndPoint)ssocket.WorkSockets.RemoteEndPoint).Address.ToString();
                _currPort = ((System.Net.IPEndPoint)ssocket.WorkSockets.RemoteEndPoint).Port.ToString();
                
                //要求電文展開
                mx142i.Mx142tToStruct(requestData);

                //処理応答電文設定
                mx142i.h.B.Transaction = mx142i.t.B.Transaction;
                mx142i.h.B.ResultType = "";
                mx142i.h.B.ResultCode = 0;
                mx142i.h.B.ResultMessage = "";

                //アップデートログイン情報
                CSLogin.Update(mx142i.t.B.X1, _currAddress, _currPort, mx142i.t.B.ExecCompany,
                    mx142i.t.B.ExecShop, mx142i.t.B.ExecUser, OnlineDefine.RequestPort, (int)mx142i.t.B.ExecuteMode);

                //トランザクション開始
                update.Open();
                update.BeginTransaction();

                // The commit or rollback below covers whatever the Rip900s run leaves on this
                // connection.
                bool completed = Mx142Proc(ssocket, update, mx142i);

                //商品メニュー情報の更新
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
                ssocket.Send(mx142i.Mx142hToString(), false);
            }
            catch (Exception ex)
            {
                // Exceptions from parsing, the login update, the database or sending are logged
                // and answered with code 9999 and the exception message.
                Bf.Errorlog(ex);

                ssocket.Send(mx142i.SetResultString("Mx142", "S", 9999, ex.Message), false);
            }
        }

        /// <summary>
        /// 商品メニュー情報をダウンロードする。
        /// </summary>
        /// <param name="update"> サーバーＤＢトランザクションクラス </param>
        /// <param name="mx142i"> 商品メニュー情報ダウンロード情報 </param>
        public bool Mx142Proc(Sockets ssocket, BData update, Mx142i mx142i)
        {
            try
            {
                Rip900s rip900 = new Rip900s();

                // The static flag is set before Execute is called; Mx141s sets the same flag after
                // a menu rebuild.
                Rip900s.ExecLGMenu = true;

                rip900.Execute(1, 0);

                // Success depends only on Execute not throwing; no result from it is inspected.
                return true;
            }
            catch (Exception ex)
            {
                // A failure here puts code 9999 into the response header, and the false result
                // makes the caller roll back.
                Bf.Errorlog(ex);
                mx142i.h.B = mx142i.SetResult("Mx142", "S", 9999, ex.Message);
                return false;
            }
        }
    }
}
