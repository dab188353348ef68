using System;
using System.IO;
using System.Text;
using GalviRen.Common;
using GalviRen.Interface;

namespace GalviRen.Server
{
    /// <summary>
    /// ファイルアップロード データ処理クラス (#RIP100)
    /// </summary>
    public class Rip100s
    {
        private String _currAddress = "";
        private String _currPort = "";
        private int _currDate = 0;
        private int _currTime = 0;

        /// <summary>
        /// ファイルアップロード データ処理クラス  生成
        /// </summary>
        public Rip100s()
        {
            //現在年月日・時・分・秒取得
            _currDate = Bf.SysDate();
            _currTime = Bf.SysTime();
        }

        /// <summary>
        /// ファイルグループの保存フォルダ (Program.FolderCheck が作成するフォルダ)
        /// 1:会社 2:店舗 3:商品 4:商品メニュー 5:スクリーンセイバー 6:その他
        /// </summary>
        /// <param name="group"> ファイルグループ </param>
        /// <returns> フォルダ (該当しない場合は "") </returns>
        public static string GroupFolder(short group)
        {
            switch (group)
            {
                case 1: return OnlineDefine.Console.GetCompanyFolder();
                case 2: return OnlineDefine.Console.GetShopFolder();
                case 3: return OnlineDefine.Console.GetGoodsFolder();
                case 4: return OnlineDefine.Console.GetGoodsMenuFolder();
                case 5: return OnlineDefine.Console.GetScreenFolder();
                case 6: return OnlineDefine.Console.GetEtcFolder();
            }
            return "";
        }

        /// <summary>
        /// ファイルの保存フォルダ  (グループのフォルダ\会社\追加キー)
        /// 商品 (グループ 3) は Mx110s が削除・移動する商品フォルダ\商品番号 (キー = 商品番号)
        /// </summary>
        /// <returns> フォルダ (グループが不正な場合は "") </returns>
        public static string FileFolder(short company, short group, long key)
        {
            string folder = GroupFolder(group);
            if (folder == "")
            {
                return "";
            }
            if (group == 3)
            {
                return folder + "\\" + key.ToString("0000");
            }
            return folder + "\\" + company.ToString("0000") + "\\" + key.ToString("00000000000000");
        }

        /// <summary>
        /// ファイルアップロードＳＯＣＫＥＴ連絡を受信し、ファイルを保存する。
        /// </summary>
        /// <param name="ssocket"> ソケット通信用基底クラス </param>
        /// <param name="requestData"> リクエストデータ（文字列の可変長として引数定義) </param>
        /// <param name="binaryData"> ファイルのデータ </param>
        public void Rip100Socket(Sockets ssocket, StringBuilder requestData, byte[] binaryData)
        {
            Rip100i rip100i = new Rip100i();

            try
            {
                //ソケット情報取得
                _currAddress = ((System.Net.IPEndPoint)ssocket.WorkSockets.RemoteEndPoint).Address.ToString();
                _currPort = ((System.Net.IPEndPoint)ssocket.WorkSockets.RemoteEndPoint).Port.ToString();

                //要求電文展開
                rip100i.Rip100tToStruct(requestData);

                //処理応答電文設定 (先頭が # の応答はクライアントがバイナリとして受信するので付けない)
                rip100i.h.B.Transaction = "Rip100";
                rip100i.h.B.ResultType = "";
                rip100i.h.B.ResultCode = 0;
                rip100i.h.B.ResultMessage = "";
                rip100i.h.Query = "";

                //アップデートログイン情報
                CSLogin.Update(rip100i.t.B.X1, _currAddress, _currPort, rip100i.t.B.ExecCompany,
                    rip100i.t.B.ExecShop, rip100i.t.B.ExecUser, OnlineDefine.RequestPort, (int)rip100i.t.B.ExecuteMode);

                Rip100Proc(ssocket, rip100i, binaryData);

                //処理応答電文
                ssocket.Send(rip100i.Rip100hToString(), false);
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex);

                ssocket.Send(rip100i.SetResultString("Rip100", "S", 9999, ex.Message), false);
            }
        }

        /// <summary>
        /// ファイルを保存する。
        /// </summary>
        /// <param name="rip100i"> ファイルアップロード情報 </param>
        /// <param name="binaryData"> ファイルのデータ </param>
        public bool Rip100Proc(Sockets ssocket, Rip100i rip100i, byte[] binaryData)
        {
            try
            {
                string folder = FileFolder(rip100i.t.Company, rip100i.t.Group, rip100i.t.Key);
                if (folder == "")
                {
                    rip100i.h.B = rip100i.SetResult("Rip100", "E", 1, "(Rip100Proc:1) ( ファイルグループ:" + rip100i.t.Group + " )");
                    return false;
                }

                Directory.CreateDirectory(Bf.LocalPath(folder));
                File.WriteAllBytes(Bf.LocalPath(folder + "\\" + Path.GetFileName(rip100i.t.FileName.Replace('\\', '/'))), binaryData);

                rip100i.h.Query = rip100i.t.FileName;
                Bf.Putfile(Bf.EventType.File, "Rip100s.Upload " + folder + "\\" + rip100i.t.FileName + " L:" + binaryData.Length + " (" + _currAddress + ")");

                return true;
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex);
                rip100i.h.B = rip100i.SetResult("Rip100", "S", 9999, ex.Message);
                return false;
            }
        }
    }
}
