using System;
using System.IO;
using System.Text;
using GalviRen.Common;
using GalviRen.Interface;

namespace GalviRen.Server
{
    /// <summary>
    /// ファイルダウンロード データ処理クラス (RIP200)
    /// </summary>
    public class Rip200s
    {
        private String _currAddress = "";
        private String _currPort = "";
        private int _currDate = 0;
        private int _currTime = 0;

        /// <summary>
        /// ファイルダウンロード データ処理クラス  生成
        /// </summary>
        public Rip200s()
        {
            //現在年月日・時・分・秒取得
            _currDate = Bf.SysDate();
            _currTime = Bf.SysTime();
        }

        /// <summary>
        /// 追加キーのファイル名  (ファイル名の指定が無い場合はフォルダのファイルの名前順で最初のファイル)
        /// </summary>
        /// <param name="folder"> ファイルの保存フォルダ (Rip100s.FileFolder) </param>
        /// <param name="fileName"> 指定したファイル名 </param>
        /// <returns> ファイル名 (ファイルが無い場合は "") </returns>
        public static string KeyFile(string folder, string fileName)
        {
            if (folder == "" || !Directory.Exists(Bf.LocalPath(folder)))
            {
                return "";
            }
            if (fileName != "")
            {
                if (Path.GetFileName(fileName.Replace('\\', '/')) != fileName)
                {
                    return "";
                }
                return File.Exists(Bf.LocalPath(folder + "\\" + fileName)) ? fileName : "";
            }
            string[] files = Directory.GetFiles(Bf.LocalPath(folder));
            if (files.Length == 0)
            {
                return "";
            }
            Array.Sort(files, StringComparer.Ordinal);
            return Path.GetFileName(files[0]);
        }

        /// <summary>
        /// ファイルダウンロードＳＯＣＫＥＴ連絡を受信し、ファイルを送信する。
        /// </summary>
        /// <param name="ssocket"> ソケット通信用基底クラス </param>
        /// <param name="requestData"> リクエストデータ（文字列の可変長として引数定義) </param>
        public void Rip200Socket(Sockets ssocket, StringBuilder requestData)
        {
            Rip200i rip200i = new Rip200i();

            try
            {
                //ソケット情報取得
                _currAddress = ((System.Net.IPEndPoint)ssocket.WorkSockets.RemoteEndPoint).Address.ToString();
                _currPort = ((System.Net.IPEndPoint)ssocket.WorkSockets.RemoteEndPoint).Port.ToString();

                //要求電文展開
                rip200i.Rip200tToStruct(requestData);

                //処理応答電文設定 (先頭が # の応答をクライアントはバイナリとして受信する)
                rip200i.h.B.Transaction = "#Rip200";
                rip200i.h.B.ResultType = "";
                rip200i.h.B.ResultCode = 0;
                rip200i.h.B.ResultMessage = "";

                //アップデートログイン情報
                CSLogin.Update(rip200i.t.B.X1, _currAddress, _currPort, rip200i.t.B.ExecCompany,
                    rip200i.t.B.ExecShop, rip200i.t.B.ExecUser, OnlineDefine.RequestPort, (int)rip200i.t.B.ExecuteMode);

                byte[] binaryData = null;
                if (!Rip200Proc(ssocket, rip200i, ref binaryData))
                {
                    //エラー応答は文字列
                    ssocket.Send(rip200i.BasehToString(rip200i.h.B), false);
                    return;
                }

                //処理応答電文 (ヘッダー + /LF + 長さ15桁 + ファイルのデータ)
                byte[] header = Encoding.UTF8.GetBytes(rip200i.Rip200hToString().ToString());
                byte[] sendData = new byte[header.Length + binaryData.Length];
                Array.Copy(header, 0, sendData, 0, header.Length);
                Array.Copy(binaryData, 0, sendData, header.Length, binaryData.Length);
                ssocket.Send(sendData);
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex);

                ssocket.Send(rip200i.SetResultString("Rip200", "S", 9999, ex.Message), false);
            }
        }

        /// <summary>
        /// 送信するファイルを読み込む。
        /// </summary>
        /// <param name="rip200i"> ファイルダウンロード情報 </param>
        /// <param name="binaryData"> ファイルのデータ </param>
        public bool Rip200Proc(Sockets ssocket, Rip200i rip200i, ref byte[] binaryData)
        {
            try
            {
                string folder = Rip100s.FileFolder(rip200i.t.Company, rip200i.t.Group, rip200i.t.Key);
                string fileName = KeyFile(folder, rip200i.t.FileName);
                if (fileName == "")
                {
                    rip200i.h.B = rip200i.SetResult("Rip200", "E", 1, "(Rip200Proc:1) ( 会社:" + rip200i.t.Company + ".ファイルグループ:" + rip200i.t.Group + ".キー:" + rip200i.t.Key + ".ファイル:" + rip200i.t.FileName + " )");
                    return false;
                }

                binaryData = File.ReadAllBytes(Bf.LocalPath(folder + "\\" + fileName));

                rip200i.h.Company = rip200i.t.Company;
                rip200i.h.Group = rip200i.t.Group;
                rip200i.h.Key = rip200i.t.Key;
                rip200i.h.FileName = fileName;
                rip200i.h.Length = binaryData.Length;

                return true;
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex);
                rip200i.h.B = rip200i.SetResult("Rip200", "S", 9999, ex.Message);
                return false;
            }
        }
    }
}
