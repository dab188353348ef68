using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using GalviRen.Common;
using GalviRen.Controls;
using GalviRen.Data;
using GalviRen.Forms;
using Xunit;

namespace GalviRen.Tests
{
    /// <summary>004 dialogs that talk to the server: CFBank (CS900), CFPassword (CS010, CS011), CFSetting (CS011), CFPrint (CS010 + Excel).</summary>
    public class UiServerDialogTests : IDisposable
    {
        const short Company = 101;

        /// <summary>The client's memory tables share this process with the server, which reads the database.</summary>
        public void Dispose()
        {
            LUser.ArrayUsing = false;
            LCodebook.ArrayUsing = false;
            LShop.ArrayList = null;
            LShop.ArrayIndex = 0;
        }

        /// <summary>An LUser row of company 101 (shop 1, rank 1).</summary>
        static void User(int user, string password)
        {
            TestData.Execute("Delete From LUser Where UserCode=" + user);
            TestData.Execute("Insert into LUser (UserCode,Name,Company,Shop,Password,PasswordDate,Rank) Values ("
                + user + ",'Test" + user + "'," + Company + ",1,'" + password + "',20991231,1)");
        }

        /// <summary>A client logged in as the user on the terminal, talking to the test server.</summary>
        static void Client(int user, string password, string serial)
        {
            TestServer.Start();
            User(user, password);
            TestData.Execute("Delete From LTerminal Where TermId='" + serial + "'");
            TestData.Execute("Insert into LTerminal (TermId) Values ('" + serial + "')");
            Global.Company = Company;
            Global.Shop = 1;
            Login.User = new LUser();
            Login.User.Get(user);
            Login.SerialNo = serial;
            OnlineDefine.SecondaryIpAddress = "127.0.0.1";
            OnlineDefine.SecondaryPort = TestServer.Port.ToString();
            OnlineDefine.MyPort = "7788";       // OnlineInitialize の既定値 ([Server Socket] port)
        }

        static T Find<T>(Control owner, string name) where T : Control { return (T)owner.Controls.Find(name, true).Single(); }

        /// <summary>A double click on a cell of the list, as the grid inside the spread reports it.</summary>
        static void DoubleClick(USheet sheet, int row, int col)
        {
            DataGridView grid = sheet.GetSheet().Controls.OfType<DataGridView>().Single();
            typeof(DataGridView).GetMethod("OnCellMouseDoubleClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(grid, new object[] { new DataGridViewCellMouseEventArgs(col, row, 5, 5, new MouseEventArgs(MouseButtons.Left, 2, 5, 5, 0)) });
        }

        static void Until(Func<bool> done)
        {
            DateTime deadline = DateTime.Now.AddSeconds(20);
            while (!TestServer.OnUi(done))
            {
                Assert.True(DateTime.Now < deadline, "timed out; open: " + TestServer.OnUi(() => string.Join("; ", Application.OpenForms.Cast<Form>()
                    .Where(f => f.Visible).Select(f => f.GetType().Name + " " + string.Join(" ", f.Controls.Find("labelMessage", true).Select(c => c.Text))))));
                Thread.Sleep(50);
            }
        }

        /// <summary>Runs start (which shows a modal T) on the UI thread; returns the open T and a wait for start's result.</summary>
        static T Modal<T, R>(Func<R> start, out Func<R> result) where T : Form
        {
            R value = default(R);
            bool done = false;
            TestServer.OnUi(() => OnlineDefine.Console.BeginInvoke(new MethodInvoker(() => { value = start(); done = true; })));
            Until(() => Application.OpenForms.OfType<T>().Any(f => f.Visible));
            result = () => { Until(() => done); return value; };
            return TestServer.OnUi(() => Application.OpenForms.OfType<T>().Last());
        }

        /// <summary>Answers the modal boxes a user would: messages are noted and confirmed, CFUser gets the user and password.</summary>
        sealed class Answers : IDisposable
        {
            readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            readonly List<string> messages = new List<string>();
            public int User;
            public string Password = "";
            public string No = "";      // この問い合わせには「いいえ」と答える

            public static Answers Start(int user = 0, string password = "")
            {
                return TestServer.OnUi(() =>
                {
                    var a = new Answers { User = user, Password = password };
                    a.timer.Tick += a.Tick;
                    a.timer.Start();
                    return a;
                });
            }

            void Tick(object sender, EventArgs e)
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal).ToList())
                {
                    if (f is CFMessage)
                    {
                        string text = Find<Label>(f, "labelMessage").Text;
                        messages.Add(text);
                        f.BeginInvoke(new MethodInvoker(() => Find<Button>(f, text == No ? "buttonNo" : "buttonYes").PerformClick()));
                    }
                    if (f is CFUser)
                    {
                        Find<TextBox>(f, "inputUser").Text = User.ToString();
                        Find<TextBox>(f, "inputPassword").Text = Password;
                        f.BeginInvoke(new MethodInvoker(() => Find<Button>(f, "buttonOK").PerformClick()));
                    }
                }
            }

            public string[] Messages { get { return TestServer.OnUi(() => messages.ToArray()); } }

            public void Dispose() { TestServer.OnUi(() => { timer.Dispose(); return 0; }); }
        }

        static void Setting(string key1, string key2, string value)
        {
            TestData.Execute("Delete From LSetting Where SCompany=" + Company + " And SKey1='" + key1 + "' And SKey2='" + key2 + "'");
            TestData.Execute("Insert into LSetting (SCompany,SSection,SKey1,SKey2,SValue) Values (" + Company + ",'Sheet','" + key1 + "','" + key2 + "','" + value + "')");
        }

        /// <summary>The columns of the bank list (function 0900).</summary>
        static void BankLayout()
        {
            Setting("0900", "Fields01", "銀行,BANK,50,,R");
            Setting("0900", "Fields02", "銀行名,BANKNAME,150,,L");
            Setting("0900", "Fields03", "支店,SHOP,50,,R");
            Setting("0900", "Fields04", "支店名,SHOPNAME,150,,L");
        }

        static void Bank(short bank, short shop, string bankNamex, string bankName, string shopNamex, string shopName)
        {
            TestData.Execute("Delete From LBank Where Bank=" + bank + " And Shop=" + shop);
            TestData.Execute("Insert into LBank (Bank,Shop,BankNamex,BankName,ShopNamex,ShopName) Values (" + bank + "," + shop
                + ",'" + bankNamex + "','" + bankName + "','" + shopNamex + "','" + shopName + "')");
        }

        [Fact]
        public void CFBankSearchesBanksThroughCs900AndPicksOne()
        {
            Client(10101, "PW101", "UA01");
            BankLayout();
            Bank(101, 1, "ｷﾞﾝｺｳA", "銀行Ａ", "ﾎﾝﾃﾝ", "本店");
            Bank(101, 2, "ｷﾞﾝｺｳA", "銀行Ａ", "ｴｷﾏｴ", "駅前");
            Bank(102, 2, "ｷﾞﾝｺｳB", "銀行Ｂ", "ｴｷﾏｴ", "駅前");
            TestData.Execute("Delete From LCodebook Where Key1=151");     // LCodebook.Load の索引は Key1 ごと: 他社の 151 (例示データ) を除く
            TestData.Execute("Insert into LCodebook (Company,Key1,Key2,CName) Values (" + Company + ",151,1,'普通'),(" + Company + ",151,2,'当座')");
            Login.SCodebook.Load();

            using (var answers = Answers.Start())
            {
                CFBank f = TestServer.OnUi(() => new CFBank());
                Func<DialogResult> result;
                Modal<CFBank, DialogResult>(() => f.Start(1), out result);
                TestServer.OnUi(() =>
                {
                    Find<UNumeric>(f, "inputBank").Text = "101";
                    Find<UText>(f, "inputShopNamex").Text = "ｴｷ";
                    Find<UButton>(f, "buttonSearch").PerformClick();
                    return 0;
                });
                USheet sheet = Find<USheet>(f, "uSheet");
                Until(() => Find<UButton>(f, "buttonSearch").Enabled && sheet.RowCount > 0);
                Assert.Empty(answers.Messages);
                Assert.Equal(new[] { "101", "ｷﾞﾝｺｳA\r\n銀行Ａ", "2", "ｴｷﾏｴ\r\n駅前" }, TestServer.OnUi(() =>
                    Enumerable.Range(0, 4).Select(c => sheet.GetText(0, c)).ToArray()));
                Assert.Equal(1, TestServer.OnUi(() => sheet.RowCount));

                // 行をダブルクリックして選び、預金種別・口座・名義人を入れて確定
                TestServer.OnUi(() =>
                {
                    DoubleClick(sheet, 0, 1);
                    var type = Find<GrapeCity.Win.Input.Combo>(Find<UCode>(f, "inputType"), "inputCode");
                    type.SelectedIndex = type.FindObject(1, -1, GrapeCity.Win.Input.TargetMember.Value);
                    Find<UText>(f, "inputAccount").Text = "1234567";
                    Find<UText>(f, "inputName").Text = "ﾃｽﾄ";
                    Find<UButton>(f, "buttonUpdate").PerformClick();
                    return 0;
                });
                Assert.Equal(DialogResult.OK, result());
                Assert.Empty(answers.Messages);
                Assert.Equal("101|銀行Ａ|2|駅前|1|1234567|ﾃｽﾄ", f.Bank + "|" + f.BankName + "|" + f.Shop + "|" + f.ShopName + "|" + f.Type + "|" + f.Account + "|" + f.AccountName);
            }
        }

        /// <summary>Dark pixels in the lowest quarter of a cell as the grid paints it, where a two-line cell has its second line.</summary>
        static int InkAtTheBottom(USheet sheet, int row, int col)
        {
            DataGridView grid = sheet.GetSheet().Controls.OfType<DataGridView>().Single();
            Rectangle cell = grid.GetCellDisplayRectangle(col, row, false);
            using (var bitmap = new Bitmap(grid.Width, grid.Height))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    typeof(Control).GetMethod("OnPaint", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                        .Invoke(grid, new object[] { new PaintEventArgs(g, grid.ClientRectangle) });
                }
                int ink = 0;
                for (int y = cell.Bottom - cell.Height / 4; y < cell.Bottom - 1; y++)
                {
                    for (int x = cell.Left; x < cell.Right - 1; x++) { ink += bitmap.GetPixel(x, y).R + bitmap.GetPixel(x, y).G + bitmap.GetPixel(x, y).B < 600 ? 1 : 0; }
                }
                return ink;
            }
        }

        [Fact]
        public void CFBankShowsTheTypedBankCodeAndBothLinesOfTheBankName()
        {
            Client(10109, "PW109", "UA08");
            BankLayout();
            Bank(103, 1, "ｷﾞﾝｺｳC", "銀行Ｃ", "ﾎﾝﾃﾝ", "本店");

            using (var answers = Answers.Start())
            {
                CFBank f = TestServer.OnUi(() => new CFBank());
                Func<DialogResult> result;
                Modal<CFBank, DialogResult>(() => f.Start(1), out result);
                USheet sheet = Find<USheet>(f, "uSheet");
                TestServer.OnUi(() =>
                {
                    Find<UNumeric>(f, "inputBank").Text = "103";
                    Find<UNumeric>(f, "inputShop").Text = "1";
                    Find<UButton>(f, "buttonSearch").PerformClick();
                    return 0;
                });
                Until(() => Find<UButton>(f, "buttonSearch").Enabled && sheet.RowCount > 0);
                // 銀行コードの入力欄は銀行の枠の内にあり (右寄せの数字が見える)、銀行名のセルは二行目 (銀行Ｃ) も描く
                UNumeric bank = Find<UNumeric>(f, "inputBank");
                Assert.InRange(TestServer.OnUi(() => bank.Controls.OfType<TextBox>().Single().Right), 1, TestServer.OnUi(() => bank.ClientSize.Width));
                Assert.True(TestServer.OnUi(() => InkAtTheBottom(sheet, 0, 1)) > 10);
                // 行を選ぶと、現在の銀行内容の銀行・支店コード (ULabels、右寄せ) も枠の内に見える
                TestServer.OnUi(() => { DoubleClick(sheet, 0, 1); return 0; });
                foreach (string name in new[] { "labelBank", "labelShop" })
                {
                    ULabels label = Find<ULabels>(f, name);
                    GrapeCity.Win.Input.Edit code = Find<GrapeCity.Win.Input.Edit>(label, "TextData");
                    Assert.Equal(name == "labelBank" ? "0103" : "001", TestServer.OnUi(() => label.Text));
                    Assert.InRange(TestServer.OnUi(() => code.Right), 1, TestServer.OnUi(() => label.ClientSize.Width));
                }
                TestServer.OnUi(() => { f.Close(); return 0; });
                Assert.Empty(answers.Messages);
            }
        }

        [Fact]
        public void CFBankSearchesWithoutALimitOnceTheCountIsZero()
        {
            Client(10110, "PW110", "UA09");
            BankLayout();
            Bank(104, 1, "ｷﾞﾝｺｳD", "銀行Ｄ", "ﾎﾝﾃﾝ", "本店");
            Bank(104, 2, "ｷﾞﾝｺｳD", "銀行Ｄ", "ﾎｸﾌﾞ", "北部");
            Bank(104, 3, "ｷﾞﾝｺｳD", "銀行Ｄ", "ﾎﾘｴ", "堀江");

            using (var answers = Answers.Start())
            {
                CFBank f = TestServer.OnUi(() => new CFBank());
                Func<DialogResult> result;
                Modal<CFBank, DialogResult>(() => f.Start(1), out result);
                USheet sheet = Find<USheet>(f, "uSheet");
                var rows = new List<int>();
                foreach (int count in new[] { 2, 0 })
                {
                    TestServer.OnUi(() =>
                    {
                        Find<UNumeric>(f, "inputCount").Value = count;
                        Find<UNumeric>(f, "inputBank").Text = "104";
                        Find<UText>(f, "inputShopNamex").Text = "ﾎ";
                        Find<UButton>(f, "buttonSearch").PerformClick();
                        return 0;
                    });
                    Until(() => Find<UButton>(f, "buttonSearch").Enabled && sheet.RowCount > 0);
                    rows.Add(TestServer.OnUi(() => sheet.RowCount));
                }
                TestServer.OnUi(() => { f.Close(); return 0; });
                Assert.Equal(new[] { 2, 3 }, rows);
                Assert.Empty(answers.Messages);
            }
        }

        [Fact]
        public void CFPasswordChecksTheUserThroughCs010AndChangesThePasswordThroughCs011()
        {
            Client(10102, "PW102", "UA02");
            User(10103, "OLD103");

            using (var answers = Answers.Start(10102, "PW102"))
            {
                Func<int> result;
                CFPassword f = Modal<CFPassword, int>(() => new CFPassword().Start(null, 0), out result);
                TestServer.OnUi(() =>
                {
                    Find<UText>(f, "inputUser").Text = "10103";
                    Find<UButton>(f, "buttonLogin").PerformClick();
                    return 0;
                });
                Until(() => Find<Label>(f, "labelGaidance").Text == "Test10103 さんのパスワードを変更します。");
                answers.No = "パスワードを消去しますか？";
                TestServer.OnUi(() =>
                {
                    Find<UButton>(f, "buttonReset").PerformClick();     // 消去を取りやめる
                    Find<UText>(f, "inputNewPassword").Text = "new103";
                    Find<UText>(f, "inputNewPassword2").Text = "new103";
                    Find<UButton>(f, "buttonUpdate").PerformClick();
                    return 0;
                });
                Assert.Equal(0, result());
                string expires = new Compute.CSDate().DayAdd(Bf.SysDate(), 90).ToString();
                Assert.Equal("NEW103|" + expires, TestData.Scalar("Select Concat(Password,'|',PasswordDate) From LUser Where UserCode=10103"));
                Assert.Equal(Bf.SysDate().ToString(), TestData.Scalar("Select LastDate From LUser Where UserCode=10103"));
                Assert.Equal(new[] { "パスワードを消去しますか？" }, answers.Messages.Take(1));
                Assert.StartsWith("パスワードを変更しました。", answers.Messages.Skip(1).Single());
            }
        }

        /// <summary>Opened for the logged-in user (no CFUser): refused while the two entries differ, changed by that user once they match.</summary>
        [Fact]
        public void CFPasswordOfTheLoggedInUserChangesOnlyWhenTheTwoEntriesMatch()
        {
            Client(10108, "PW108", "UA07");

            using (var answers = Answers.Start())
            {
                Func<int> result;
                CFPassword f = Modal<CFPassword, int>(() => new CFPassword().Start(null, 10108), out result);
                string kept = TestServer.OnUi(() =>
                {
                    Find<UText>(f, "inputNewPassword").Text = "new108";
                    Find<UText>(f, "inputNewPassword2").Text = "new180";
                    Find<UButton>(f, "buttonUpdate").PerformClick();
                    string password = TestData.Scalar("Select Password From LUser Where UserCode=10108");
                    Find<UText>(f, "inputNewPassword2").Text = "new108";
                    Find<UButton>(f, "buttonUpdate").PerformClick();
                    return password;
                });
                Assert.Equal(0, result());
                Assert.Equal("PW108", kept);
                Assert.Equal("パスワードが一致しません。入力して下さい。", answers.Messages.First());
                Assert.StartsWith("パスワードを変更しました。", answers.Messages.Last());
            }
            Assert.Equal("NEW108", TestData.Scalar("Select Password From LUser Where UserCode=10108"));
        }

        [Fact]
        public void CFSettingSavesTheUsersShopAndFlagsThroughCs011()
        {
            Client(10104, "PW104", "UA03");
            TestData.Execute("Update LUser Set Desk=3, Flg7=1 Where UserCode=10104");
            Login.User.Get(10104);
            TestData.Execute("Delete From LShop Where Company=" + Company);
            TestData.Execute("Insert into LShop (Company,Shop,ShopName) Values (" + Company + ",1,'本店'),(" + Company + ",2,'駅前店')");
            Assert.True(Login.SShop.Load());      // クライアントの開始時の読込

            using (var answers = Answers.Start())
            {
                var menu = TestServer.OnUi(() => new Form { Name = "CFMenu" });
                Func<DialogResult> result;
                CFSetting f = Modal<CFSetting, DialogResult>(() => new CFSetting().Start(menu), out result);
                bool usable = TestServer.OnUi(() =>
                {
                    var shop = Find<GrapeCity.Win.Input.Combo>(Find<UCode>(f, "inputShop"), "inputCode");
                    shop.SelectedIndex = -1;        // 店舗が選べない間もフォームは使える
                    bool enabled = f.ControlBox && !Find<UCode>(f, "inputShop").DisplayOnly && Find<UButton>(f, "buttonEnd").Enabled;
                    shop.SelectedIndex = shop.FindObject(2, -1, GrapeCity.Win.Input.TargetMember.Value);
                    Find<UCheckBox>(f, "checkHighLightText").Checked = true;
                    Find<UCheckBox>(f, "checkDropDown").Checked = true;
                    Find<UButton>(f, "buttonUpdate").PerformClick();
                    return enabled;
                });
                Assert.True(usable);
                Assert.Equal(DialogResult.OK, result());
                Assert.Equal("101|2|0|1|0|1|3|1", TestData.Scalar("Select Concat(Company,'|',Shop,'|',Flg1,'|',Flg3,'|',Flg4,'|',Flg6,'|',Desk,'|',Flg7) From LUser Where UserCode=10104"));
                Assert.Equal(2, Login.User.F.Shop);
                Assert.StartsWith("担当者設定が正常に完了しました。", answers.Messages.Single());
            }
        }

        /// <summary>A client form listing two banks in a USheet (function 0900) that can be printed as "銀行一覧".</summary>
        static USheet BankList()
        {
            BankLayout();
            return TestServer.OnUi(() =>
            {
                var host = new Form { Text = "銀行検索" };
                var sheet = new USheet { Dock = DockStyle.Fill, Function = App.FunctionID.Cs900 };
                host.Controls.Add(sheet);
                host.Show();
                sheet.SetupLayout();
                sheet.Initialize();
                foreach (string[] row in new[] { new[] { "101", "銀行Ａ", "1", "本店" }, new[] { "102", "銀行Ｂ", "2", "駅前" } })
                {
                    for (int c = 0; c < 4; c++) { sheet.AddItem(c, "", c % 2 == 0 ? "R" : "L", false, false, row[c]); }
                    sheet.RowInsert("");
                }
                sheet.Final();
                sheet.SetPrint(true, "銀行一覧", "");
                return sheet;
            });
        }

        /// <summary>CFPrint opened from the list, Excel chosen, the file path picked and 作成 pressed.</summary>
        static void ExportToExcel(USheet sheet, string file)
        {
            Func<int> closed;
            CFPrint f = Modal<CFPrint, int>(() =>
            {
                UiSheetDialogTests.GridClick(sheet, 0, 0, true, true);      // 左上の角を右クリックし、メニューの印刷
                UiSheetDialogTests.MenuClick(sheet, "contextMenuHead", "toolStripPrint");
                return 0;
            }, out closed);
            TestServer.OnUi(() =>
            {
                Find<RadioButton>(f, "radioExcel").Checked = true;
                Find<ULabels>(f, "labelExcelPath").Text = file;       // 保存先ダイアログで選んだファイル
                Find<UButton>(f, "buttonCreate").PerformClick();
                if (f.Visible) { Find<UButton>(f, "buttonEnd").PerformClick(); }
                return 0;
            });
            closed();
            TestServer.OnUi(() => { sheet.ParentForm.Close(); return 0; });
        }

        [Fact]
        public void CFPrintWritesNothingWhenTheServerRefusesThePassword()
        {
            Client(10106, "PW106", "UA05");
            USheet sheet = BankList();
            string file = Path.Combine(Path.GetTempPath(), "t1-" + Guid.NewGuid().ToString("N") + ".xls");

            using (var answers = Answers.Start(10106, "BAD"))
            {
                ExportToExcel(sheet, file);
                Assert.Equal(2, answers.Messages.Length);
                Assert.Contains("9971", answers.Messages[1]);
            }
            Assert.False(File.Exists(file));
        }
    }
}
