using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using GalviRen.Common;
using GalviRen.Data;

/***********************************************
 *  商品メニュー・商品 ダウンロードファイル作成
 *  Rip900s.cs
 * *********************************************/
namespace GalviRen.Server
{
    public class Rip900s
    {
        /// <summary>商品メニュー(LGMenu)のダウンロードファイル作成要求</summary>
        public static bool ExecLGMenu = false;
        /// <summary>商品(LGoods)のダウンロードファイル作成要求</summary>
        public static bool ExecLGoods = false;

        /// <summary>ダウンロードファイル名 (ファイルグループ 4:商品メニュー 追加キー=店舗)</summary>
        public const string LGMenuFile = "LGMenu.txt";
        /// <summary>ダウンロードファイル名 (ファイルグループ 3:商品 追加キー=0)</summary>
        public const string LGoodsFile = "LGoods.txt";

        private static object _lock = new object();

        private int _currDate = 0;
        private int _currTime = 0;

        public Rip900s()
        {
            _currDate = Bf.SysDate();
            _currTime = Bf.SysTime();
        }

        public void Execute(object obj)
        {
            try
            {
                Execute(1, 0);
            }
            catch (Exception e)
            {
                Bf.Errorlog(e, "Rip900s.Execute");
            }
        }

        public void Execute(int mode, int user)
        {
            BData get = new BData();
            LGMenu lgmenu = new LGMenu();
            LGoods lgoods = new LGoods();

            try
            {
                lock (_lock)
                {
                    if (ExecLGMenu)
                    {
                        ExecLGMenu = false;
                        Bf.Putfile(Bf.EventType.Information, "Rip900s.Execute LGMenu Start.");

                        // 会社・店舗ごとのファイル
                        Dictionary<string, StringBuilder> files = new Dictionary<string, StringBuilder>();
                        get.ExecuteReader("Select * From LGMenu Order by Company, Shop, TimeKbn, GGroup1, GGroup2, GGroup3, Goods");
                        while (get.Read())
                        {
                            lgmenu.F = lgmenu.DataToStruct(get);
                            string folder = Rip100s.FileFolder(lgmenu.F.Company, 4, lgmenu.F.Shop);
                            if (!files.ContainsKey(folder))
                            {
                                files.Add(folder, new StringBuilder());
                            }
                            files[folder].Append(lgmenu.FieldsToString().ToString() + "\r\n");
                        }
                        get.Close();
                        WriteFiles(files, LGMenuFile);

                        Bf.Putfile(Bf.EventType.Information, "Rip900s.Execute LGMenu End  .Files=" + files.Count);
                    }

                    if (ExecLGoods)
                    {
                        ExecLGoods = false;
                        Bf.Putfile(Bf.EventType.Information, "Rip900s.Execute LGoods Start.");

                        // 商品フォルダ\0000 のファイル (商品のファイルは会社で分けない: Rip100s.FileFolder)
                        Dictionary<string, StringBuilder> files = new Dictionary<string, StringBuilder>();
                        get.ExecuteReader("Select * From LGoods Order by Company, Goods");
                        while (get.Read())
                        {
                            lgoods.F = lgoods.DataToStruct(get);
                            string folder = Rip100s.FileFolder(lgoods.F.Company, 3, 0);
                            if (!files.ContainsKey(folder))
                            {
                                files.Add(folder, new StringBuilder());
                            }
                            files[folder].Append(lgoods.FieldsToString(lgoods.F).ToString() + "\r\n");
                        }
                        get.Close();
                        WriteFiles(files, LGoodsFile);

                        Bf.Putfile(Bf.EventType.Information, "Rip900s.Execute LGoods End  .Files=" + files.Count);
                    }
                }
            }
            catch (Exception e)
            {
                Bf.Errorlog(e);
            }
            finally
            {
                get.Close();
            }
        }

        private void WriteFiles(Dictionary<string, StringBuilder> files, string fileName)
        {
            foreach (KeyValuePair<string, StringBuilder> file in files)
            {
                Directory.CreateDirectory(Bf.LocalPath(file.Key));
                File.WriteAllBytes(Bf.LocalPath(file.Key + "\\" + fileName), Encoding.UTF8.GetBytes(file.Value.ToString()));
            }
        }
    }
}
