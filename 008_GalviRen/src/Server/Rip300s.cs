using System;
using System.IO;
using System.Text;
using GalviRen.Common;
using GalviRen.Interface;

namespace GalviRen.Server
{
    /// <summary>
    /// ファイル属性訂正 データ処理クラス (RIP300)
    /// </summary>
    public class Rip300s
    {
        private String _currAddress = "";
        private String _currPort = "";
        private int _currDate = 0;
        private int _currTime = 0;

        /// <summary>
        /// ファイル属性訂正 データ処理クラス  生成
        /// </summary>
        public Rip300s()
        {
            //現在年月日・時・分・秒取得
            _currDate = Bf.SysDate();
            _currTime = Bf.SysTime();
        }

        /// <summary>
        /// ファイル属性訂正ＳＯＣＫＥＴ連絡を受信し、ファイルの属性を変更する。
        /// </summary>
        /// <param name="ssocket"> ソケット通信用基底クラス </param>
        /// <param name="requestData"> リクエストデータ（文字列の可変長として引数定義) </param>
        public void Rip300Socket(Sockets ssocket, StringBuilder requestData)
        {
            Rip300i rip300i = new Rip300i();

            try
            {
                //ソケット情報取得
                _currAddress = ((System.Net.IPEndPoint)ssocket.WorkSockets.RemoteEndPoint).Address.ToString();
                _currPort = ((System.Net.IPEndPoint)ssocket.WorkSockets.RemoteEndPoint).Port.ToString();

                //要求電文展開
                rip300i.Rip300tToStruct(requestData);

                //処理応答電文設定
                rip300i.h.B.Transaction = rip300i.t.B.Transaction;
                rip300i.h.B.ResultType = "";
                rip300i.h.B.ResultCode = 0;
                rip300i.h.B.ResultMessage = "";

                //アップデートログイン情報
                CSLogin.Update(rip300i.t.B.X1, _currAddress, _currPort, rip300i.t.B.ExecCompany,
                    rip300i.t.B.ExecShop, rip300i.t.B.ExecUser, OnlineDefine.RequestPort, (int)rip300i.t.B.ExecuteMode);

                Rip300Proc(ssocket, rip300i);

                //処理応答電文
                ssocket.Send(rip300i.Rip300hToString(), false);
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex);

                ssocket.Send(rip300i.SetResultString("Rip300", "S", 9999, ex.Message), false);
            }
        }

        /// <summary>
        /// ファイルの属性を変更する。
        /// </summary>
        /// <param name="rip300i"> ファイル属性訂正情報 </param>
        public bool Rip300Proc(Sockets ssocket, Rip300i rip300i)
        {
            try
            {
                string folder = Rip100s.FileFolder(rip300i.t.Company, rip300i.t.Group, rip300i.t.Key);
                string fileName = Rip200s.KeyFile(folder, "");
                if (fileName == "")
                {
                    rip300i.h.B = rip300i.SetResult("Rip300", "E", 1, "(Rip300Proc:1) ( 会社:" + rip300i.t.Company + ".ファイルグループ:" + rip300i.t.Group + ".キー:" + rip300i.t.Key + " )");
                    return false;
                }

                File.SetAttributes(Bf.LocalPath(folder + "\\" + fileName), (FileAttributes)rip300i.t.Attr);

                rip300i.h.Company = rip300i.t.Company;
                rip300i.h.Group = rip300i.t.Group;
                rip300i.h.Key = rip300i.t.Key;
                rip300i.h.FileName = fileName;

                return true;
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex);
                rip300i.h.B = rip300i.SetResult("Rip300", "S", 9999, ex.Message);
                return false;
            }
        }
    }
}
