using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using GalviRen.Common;
using GalviRen.Controls;
using GalviRen.Data;
using GalviRen.Forms;
using OfficeOpenXml;
using Xunit;

namespace GalviRen.Tests
{
    /// <summary>The 001 controls as a client program drives them: customer search, customer panel, barcode, envelope, table.</summary>
    public class ClientControlTests
    {
        // クライアントのログイン後の状態 (会社131・担当13101・端末UD01、サーバーは TestServer)
        static void Client()
        {
            TestServer.Start();
            Global.Company = 131;
            Global.Shop = 1;
            Login.User.F.User = 13101;
            Login.User.F.Company = 131;
            Login.User.F.Password = "PW";
            Login.SerialNo = "UD01";
            OnlineDefine.SecondaryIpAddress = "127.0.0.1";
            OnlineDefine.SecondaryPort = TestServer.Port.ToString();
        }

        static Form Host(Control control)
        {
            Form form = new Form { Text = "test", Width = 960, Height = 640 };
            control.Dock = DockStyle.Fill;
            form.Controls.Add(control);
            form.Show();
            return form;
        }

        static T Find<T>(Control owner, string name) where T : Control
        {
            return (T)owner.Controls.Find(name, true)[0];
        }

        // 入力して Enter を押す
        static void Type(UText input, string text)
        {
            TextBox box = input.Controls.OfType<TextBox>().First();
            box.Text = text;
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box, new object[] { new KeyEventArgs(Keys.Enter) });
        }

        // code の間に出たメッセージダイアログを「はい」で閉じ、その文面を返す
        static List<string> Answering(Action code)
        {
            var shown = new List<string>();
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += delegate
            {
                foreach (CFMessage m in Application.OpenForms.OfType<CFMessage>().Where(f => f.Visible).ToList())
                {
                    shown.Add(m.Controls["labelMessage"].Text);
                    ((Button)m.Controls.Find("buttonYes", true)[0]).PerformClick();
                }
            };
            timer.Start();
            try { code(); } finally { timer.Stop(); timer.Dispose(); }
            return shown;
        }

        static void Wait(Func<bool> done)
        {
            for (int i = 0; i < 100 && !done(); i++) { Thread.Sleep(100); }
        }

        [Fact]
        public void GCustomerSearchesThroughCs300AndDeletesOnlyUnusedCustomers()
        {
            Client();
            TestData.Execute("Delete From ICustomer Where Company=131");
            TestData.Execute("Delete From IOrderHead Where Company=131");
            TestData.Execute("Delete From LSetting Where SCompany=131 And SKey1='0300'");
            string[] layout = { "顧客№,CustNo,60,T,C", "氏名,Name,160,T,L", "連絡先,Tel,160,T,L", "住所,Address,200,T,L", "店舗,Shop,80,T,L", "ランク,Rank,60,T,C", "更新,Update,120,T,C" };
            for (int i = 0; i < layout.Length; i++)
            {
                TestData.Execute("Insert into LSetting (SCompany,SSection,SKey1,SKey2,SValue) Values (131,'Sheet','0300','Fields" + (i + 1).ToString("00") + "','" + layout[i] + "')");
            }
            TestData.Execute("Insert into ICustomer (Company,CustNo,PName,PNamex,JTel) Values (131,1,'山田 太郎','ヤマダ タロウ','03-1111-2222'),(131,2,'山本 花子','ヤマモト ハナコ',''),(131,3,'佐藤 一郎','サトウ イチロウ','')");
            TestData.Execute("Insert into IOrderHead (Company,Shop,OrderNo,CustNo,Recid) Values (131,1,1,2,0)");

            GCustomer customer = TestServer.OnUi(() => new GCustomer());
            USheet sheet = Find<USheet>(customer, "uSheet");
            TestServer.OnUi(() =>
            {
                Host(customer);
                customer.Initialize();
                Type(Find<UText>(customer, "inputPNamex"), "ヤマ");
                Find<UButton>(customer, "buttonSearch").PerformClick();
                return 0;
            });
            Wait(() => TestServer.OnUi(() => sheet.RowCount) == 2);

            var rows = TestServer.OnUi(() => Enumerable.Range(0, sheet.RowCount).Select(r => sheet.GetText(r, 0) + "|" + sheet.GetText(r, 1) + "|" + sheet.GetText(r, 2)).OrderBy(s => s).ToArray());
            Assert.Equal(new[] { "0001|ヤマダ タロウ\r\n山田 太郎|自宅   : 03-1111-2222", "0002|ヤマモト ハナコ\r\n山本 花子|" }, rows);

            // 来店中 (IOrderHead) の顧客は CS9ZZ の存在チェックで止まり、そうでない顧客は削除 (Recid=1) される
            var tags = TestServer.OnUi(() => Enumerable.Range(0, 2).Select(r => (ICustomer.StructICustomer)sheet.GetTag(r, 0)).OrderBy(t => t.CustNo).ToArray());
            bool used = true, unused = false, deleted = false;
            var messages = TestServer.OnUi(() => Answering(() =>
            {
                used = customer.ExecuteDeleteCheck(tags[1], 13101, "PW");
                unused = customer.ExecuteDeleteCheck(tags[0], 13101, "PW");
                deleted = customer.ExecuteDelete(tags[0], 13101, "PW");
            }));
            Assert.False(used);
            Assert.True(unused);
            Assert.True(deleted);
            Assert.Equal(new[] { "この顧客はご来店中又は予約中で使用されている顧客なので削除できません。" }, messages);
            Assert.Equal("1|0|0", TestData.Scalar("Select Concat(Sum(CustNo=1 And Recid=1),'|',Sum(CustNo=2 And Recid=1),'|',Sum(CustNo=3 And Recid=1)) From ICustomer Where Company=131"));
            Assert.Equal("13101", TestData.Scalar("Select UpdateUser From ICustomer Where Company=131 And CustNo=1"));
            TestServer.OnUi(() => { customer.ParentForm.Close(); return 0; });
        }

        [Fact]
        public void GCS100ShowsACustomerGivesBackTheEditAndChecksTheName()
        {
            Client();
            var shown = new ICustomer.StructICustomer { HKKbn = 0, PName = "鈴木 次郎", PNamex = "スズキ ジロウ", Birthday = 19800405, JZip = "113-0001",
                JAddress1 = "文京区1-1", JAddress2 = "ビル2F", JTel = "03-1234-5678", CName = "", CNamex = "", EMail = "jiro@example.com", PTel = "090-1111-2222", Memo = "メモ" };
            var got = new ICustomer.StructICustomer();
            bool complete = false, noName = true, noCompany = true;
            TestServer.OnUi(() =>
            {
                GCS100 panel = new GCS100();
                Form form = Host(panel);
                panel.Initialize();
                panel.SetData(ref shown);
                complete = panel.Check(true);
                Find<UText>(panel, "inputJTel").Text = "03-9999-0000";
                panel.GetData(ref got);
                Find<UText>(panel, "inputPName").Text = "";
                noName = panel.Check(true);
                Find<RadioButton>(panel, "radioCompany").Checked = true;
                Find<UText>(panel, "inputPName").Text = "鈴木 次郎";
                noCompany = panel.Check(true);
                form.Close();
                return 0;
            });
            Assert.True(complete);
            Assert.False(noName);
            Assert.False(noCompany);
            Assert.Equal(new object[] { (short)0, "鈴木 次郎", "スズキ ジロウ", 19800405, "113-0001", "文京区1-1", "ビル2F", "03-9999-0000", "0399990000", "jiro@example.com", "JIRO@EXAMPLE.COM", "09011112222", "メモ" },
                new object[] { got.HKKbn, got.PName, got.PNamex, got.Birthday, got.JZip, got.JAddress1, got.JAddress2, got.JTel, got.JTelX, got.EMail, got.EMailx, got.PTelX, got.Memo });
        }

        [Fact]
        public void CS300SavesANewCustomerTypedIntoItsFieldsThroughCs320()
        {
            Client();
            TestData.Execute("Delete From ICustomer Where Company=131");
            TestData.Execute("Delete From LCompany Where Company=131");
            TestData.Execute("Insert into LCompany (Company, LastCustNo) Values (131, 40)");
            var messages = TestServer.OnUi(() => Answering(() =>
            {
                CS300 cs = new CS300();
                cs.Start(false, 1, 0);
                // 氏名・カナ・電話をキーで入力し、登録を押す
                foreach (string[] field in new[] { new[] { "inputPName", "小林 四郎\r" }, new[] { "inputPNamex", "ｺﾊﾞﾔｼ ｼﾛｳ\r" }, new[] { "inputJTel", "03-5555-6666\r" } })
                {
                    Find<Control>(cs, field[0]).Controls.OfType<TextBox>().First().Focus();
                    UiControlTests.Type(field[1]);
                }
                cs.Controls.OfType<Panel>().SelectMany(p => p.Controls.OfType<Button>()).First(b => b.Text == "登録(&U)").PerformClick();
            }));
            Assert.Equal(new[] { "顧客№ : 0041 を登録しました。" }, messages);
            ICustomer saved = new ICustomer();
            Assert.True(saved.Get(131, 41));
            Assert.Equal(new object[] { "小林 四郎", "ｺﾊﾞﾔｼ ｼﾛｳ", "03-5555-6666", 13101 }, new object[] { saved.F.PName, saved.F.PNamex, saved.F.JTel, saved.F.CreateUser });
        }

        [Fact]
        public void GGoodsBarcodeFindsTheGoodsOfAScannedBarcode()
        {
            Client();
            TestData.Execute("Delete From LGoods Where Company=131");
            TestData.Execute("Insert into LGoods (Company,Goods,GoodsName,FillerX2) Values (131,1311,'生ビール','4901234567894'),(131,1312,'烏龍茶','4901234567900')");
            object scanned = null;
            var seen = TestServer.OnUi(() =>
            {
                GGoodsBarcode barcode = new GGoodsBarcode();
                barcode.InputResult += (s, e) => scanned = e.Value;
                Form form = Host(barcode);
                barcode.Initialize();
                Type(Find<UText>(barcode, "inputBarcode"), "4901234567894");
                UNumeric goods = Find<UNumeric>(barcode, "inputGoods");
                string result = Find<ULabel>(barcode, "labelGoods").Text + "|" + goods.Value + "|" + Find<UText>(barcode, "inputBarcode").Text
                    + "|" + (goods.Controls.OfType<TextBox>().Single().Right <= goods.ClientSize.Width);     // 右寄せの商品コードが枠の内に見える
                form.Close();
                return result;
            });
            Assert.Equal("生ビール|1311||True", seen);
            Assert.Equal((short)1311, ((LGoods.StructLGoods)scanned).Goods);
        }

        [Fact]
        public void CSCustomerSavesTheEnvelopeFromTheShippedTemplateInAFreshDataFolder()
        {
            Client();
            // 出荷したデータフォルダ (002_GalviRen/iFPos) をそのまま置いた新しい環境
            string shipped = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../002_GalviRen/iFPos"));
            string data = Path.Combine(Path.GetTempPath(), "galviren-envelope-" + Path.GetRandomFileName());
            foreach (string file in Directory.GetFiles(shipped, "*", SearchOption.AllDirectories))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(data + file.Substring(shipped.Length)));
                File.Copy(file, data + file.Substring(shipped.Length));
            }
            Global.DocumentBase = data + "\\DocumentBase";
            Global.Document = data + "\\Document";
            var customer = new ICustomer.StructICustomer { CustNo = 7, HKKbn = 1, PName = "高橋 三郎", JZip = "100-0001", JAddress1 = "千代田区1-1",
                CName = "株式会社テスト", CZip = "105-0011", CAddress1 = "港区芝公園4-2", CAddress2 = "8F" };

            TestServer.OnUi(() => Answering(() =>
            {
                CSCustomer window = new CSCustomer();
                window.Start(null, 1, customer, null);
                window.Controls.OfType<Button>().First(b => b.Text == "Excel(&X)").PerformClick();
            }));

            string[] files = Directory.GetFiles(data + "/Document", "封筒宛名_*.xls");
            Assert.Single(files);
            using (var package = new ExcelPackage(new FileInfo(files[0])))
            {
                var sheet = package.Workbook.Worksheets["Sheet1"];
                Assert.Equal(new[] { "105-0011", "港区芝公園4-2", "8F", "株式会社テスト", "高橋 三郎  様", "C0007" }, Enumerable.Range(1, 6).Select(r => sheet.Cells[r, 1].Text));
            }
        }
    }
}
