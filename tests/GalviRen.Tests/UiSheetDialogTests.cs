using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GalviRen.Common;
using GalviRen.Controls;
using GalviRen.Data;
using GalviRen.Forms;
using Xunit;

namespace GalviRen.Tests
{
    /// <summary>
    /// The list grid (USheet/SheetHandling with CFSheet, CFPrint's Excel export through CSExcel) and the small
    /// dialogs and controls around it, driven as a client program does, on the UI thread.
    /// </summary>
    public class UiSheetDialogTests
    {
        const short Company = 121;

        /// <summary>A client logged in as user 12101 (rank 1) on terminal UC01, talking to the test server.</summary>
        static void Client()
        {
            TestServer.Start();
            Global.Company = Company;
            Global.Shop = 1;
            Login.User = new LUser();
            Login.User.F.User = 12101;
            Login.User.F.Password = "PW121";
            Login.User.F.Company = Company;
            Login.User.F.Shop = 1;
            Login.User.F.Rank = 1;
            Login.SerialNo = "UC01";
            Bf.PutSetting("System", "secondary ipaddress", "127.0.0.1", Bf.Systemini);
            Bf.PutSetting("System", "secondary port", TestServer.Port.ToString(), Bf.Systemini);
            OnlineDefine.SecondaryIpAddress = "127.0.0.1";
            OnlineDefine.SecondaryPort = TestServer.Port.ToString();
            OnlineDefine.MyPort = "7788";       // OnlineInitialize の既定値 ([Server Socket] port)
        }

        static void Setting(string section, string key1, string key2, string value)
        {
            TestData.Execute("Delete From LSetting Where SCompany=" + Company + " And SKey1='" + key1 + "' And SKey2='" + key2 + "'");
            TestData.Execute("Insert into LSetting Values (0," + Company + ",'" + section + "','" + key1 + "','" + key2 + "','" + value
                + "','','','','','','','','','','','',0,0,0,0,0,0)");
        }

        static T Find<T>(Control owner, string name) where T : Control { return (T)owner.Controls.Find(name, true).Single(); }

        static void Click(Control owner, string name) { Find<Button>(owner, name).PerformClick(); }

        static Form Host(Control content)
        {
            var form = new Form { Text = "UC01 Host", ClientSize = new Size(640, 360), StartPosition = FormStartPosition.Manual, Location = new Point(0, 0) };
            content.Dock = DockStyle.Fill;
            form.Controls.Add(content);
            form.Show();
            Application.DoEvents();
            return form;
        }

        /// <summary>Answers modal dialogs in order: each step waits for a new visible modal form of its type.</summary>
        sealed class Dialogs : IDisposable
        {
            readonly Queue<KeyValuePair<Type, Action<Form>>> steps = new Queue<KeyValuePair<Type, Action<Form>>>();
            readonly HashSet<Form> seen = new HashSet<Form>();
            readonly Timer timer = new Timer { Interval = 100 };
            readonly DateTime deadline = DateTime.Now.AddSeconds(30);
            public string Unexpected = "";

            public Dialogs On<T>(Action<T> step) where T : Form
            {
                steps.Enqueue(new KeyValuePair<Type, Action<Form>>(typeof(T), f => step((T)f)));
                return this;
            }

            public Dialogs Start() { timer.Tick += Tick; timer.Start(); return this; }

            public int Left { get { return steps.Count; } }

            void Tick(object sender, EventArgs e)
            {
                var open = Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal && !seen.Contains(f)).ToList();
                if (steps.Count == 0) { return; }
                var next = steps.Peek();
                Form form = open.LastOrDefault(f => next.Key.IsInstanceOfType(f));
                if (form == null)
                {
                    if (DateTime.Now < deadline) { return; }
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                    {
                        Unexpected += f.GetType().Name + ": " + f.Text + " " + string.Join(" ", f.Controls.Find("labelMessage", true).Select(c => c.Text)) + "; ";
                        f.Close();
                    }
                    steps.Clear();
                    return;
                }
                steps.Dequeue();
                seen.Add(form);
                form.BeginInvoke((MethodInvoker)(() => next.Value(form)));
            }

            public void Dispose() { timer.Stop(); timer.Dispose(); }
        }

        /// <summary>A list of function 0300 whose layout (two columns) is defined in LSetting, filled with rows "code|name".</summary>
        static USheet Sheet(params string[] rows)
        {
            Setting("Sheet", "0300", "Fields01", "コード,CODE,60,,R");
            Setting("Sheet", "0300", "Fields02", "名前,NAME,100,,L");
            var sheet = new USheet();
            sheet.Function = App.FunctionID.CUSTOMER_VIEW;
            Host(sheet);
            sheet.SetupLayout();
            sheet.Initialize();
            foreach (string row in rows)
            {
                string[] f = row.Split('|');
                sheet.AddItem(0, "", "R", false, false, f[0]);
                sheet.AddItem(1, "", "L", false, false, f[1]);
                sheet.RowInsert("");
            }
            sheet.Final();
            Application.DoEvents();
            return sheet;
        }

        static string[] Column(USheet sheet, int col) { return Enumerable.Range(0, sheet.RowCount).Select(r => sheet.GetText(r, col)).ToArray(); }

        /// <summary>A right click on the grid inside the spread: on the column header and/or the row header of the cell.</summary>
        internal static void GridClick(USheet sheet, int row, int col, bool columnHeader, bool rowHeader)
        {
            DataGridView grid = sheet.GetSheet().Controls.OfType<DataGridView>().Single();
            int x = rowHeader ? grid.RowHeadersWidth / 2 : grid.GetColumnDisplayRectangle(col, true).X + 5;
            int y = columnHeader ? grid.ColumnHeadersHeight / 2 : grid.GetRowDisplayRectangle(row, true).Y + 5;
            MethodInfo wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance);
            foreach (int msg in new[] { 0x204, 0x205 })     // WM_RBUTTONDOWN, WM_RBUTTONUP
            {
                wndProc.Invoke(grid, new object[] { Message.Create(grid.Handle, msg, (IntPtr)(msg == 0x204 ? 2 : 0), (IntPtr)(y << 16 | x)) });
            }
        }

        internal static void MenuClick(USheet sheet, string menu, string item)
        {
            var strip = (ContextMenuStrip)typeof(USheet).GetField(menu, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(sheet);
            Assert.True(strip.Visible, menu + " is not shown");
            strip.Close();
            strip.Items[item].PerformClick();
        }

        [Fact]
        public void ListShowsTheRowsAndTheColumnHeaderMenuSortsThemUpAndDown()
        {
            Client();
            string[][] result = TestServer.OnUi(() =>
            {
                USheet sheet = Sheet("2|Banana", "10|Apple", "1|Cherry");
                try
                {
                    var shown = new List<string[]> { new[] { sheet.GetSheet().ActiveSheet.ColumnHeader.Cells[0, 1].Text }, Column(sheet, 1) };
                    GridClick(sheet, 0, 1, true, false);
                    MenuClick(sheet, "contextMenuCol", "toolStripSort");
                    shown.Add(Column(sheet, 1));
                    shown.Add(Column(sheet, 0));
                    GridClick(sheet, 0, 1, true, false);
                    MenuClick(sheet, "contextMenuCol", "toolStripSort");
                    shown.Add(Column(sheet, 1));
                    return shown.ToArray();
                }
                finally { sheet.FindForm().Close(); }
            });
            Assert.Equal(new[] { "名前" }, result[0]);
            Assert.Equal(new[] { "Banana", "Apple", "Cherry" }, result[1]);
            Assert.Equal(new[] { "Apple", "Banana", "Cherry" }, result[2]);
            Assert.Equal(new[] { "10", "2", "1" }, result[3]);
            Assert.Equal(new[] { "Cherry", "Banana", "Apple" }, result[4]);
        }

        [Fact]
        public void SettingsDialogSavesTheColumnWidthsToOptionIniAndTheNextListUsesThem()
        {
            Client();
            string message = "";
            var outcome = TestServer.OnUi(() =>
            {
                USheet sheet = Sheet("1|Apple");
                using (var d = new Dialogs()
                    .On<CFSheet>(f => { Find<RadioButton>(f, "radioButtonColSave").Checked = true; Click(f, "buttonUpdate"); })
                    .On<CFMessage>(m => { message = Find<Label>(m, "labelMessage").Text; Click(m, "buttonYes"); })
                    .Start())
                {
                    sheet.GetSheet().ActiveSheet.Columns[1].Width = 150;     // the user widens the name column
                    GridClick(sheet, 0, 0, true, true);
                    MenuClick(sheet, "contextMenuHead", "toolStripSetting");
                    sheet.FindForm().Close();
                    Assert.True(d.Left == 0, d.Unexpected);
                }
                USheet next = Sheet();
                float width = next.GetSheet().ActiveSheet.Columns[1].Width;
                next.FindForm().Close();
                return width;
            });
            Assert.Equal("設定内容を保存しました。次回の照会から適用されます。", message);
            Assert.Equal("1", Bf.GetSetting("Sheet-0300", "ColSave", "", Bf.Optionini));
            Assert.Equal("60,150,", Bf.GetSetting("Sheet-0300", "ColWidth", "", Bf.Optionini));
            Assert.Equal(150f, outcome);
        }

        /// <summary>The user 12101 and the terminal UC01 that CFPrint's user check (CS010) asks the server for.</summary>
        static void PrintUser()
        {
            Client();
            TestData.Execute("Delete From LUser Where UserCode=12101");
            TestData.Execute("Insert into LUser Values (0,12101,'UC User','',121,1,0,'','','PW121',20991231"
                + ",'',0,0,0,0,0,0,0,0,'',0,0,0,0,0,0,0,0,0,0,0,0,0,0,0,0,'',0,0,'',''"
                + ",20200102,101010,'10.1.1.1',0,0,'',0,0,0,0,0,0)");
            TestData.Execute("Delete From LTerminal Where TermId='UC01'");
            TestData.Execute("Insert into LTerminal (TermId) Values ('UC01')");
        }

        [Fact]
        public void PrintDialogExportsTheListToAnExcelFileAfterTheUserIsCheckedByTheServer()
        {
            PrintUser();
            string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "UC01一覧.xls");
            File.Delete(file);
            var messages = new List<string>();
            try
            {
                int left = TestServer.OnUi(() =>
                {
                    USheet sheet = Sheet("2|Banana", "10|Apple");
                    sheet.SetPrint(true, "UC01一覧", "");
                    using (var d = new Dialogs()
                        .On<CFPrint>(f => { Find<RadioButton>(f, "radioExcel").Checked = true; Click(f, "buttonCreate"); })
                        .On<CFMessage>(m => { messages.Add(Find<Label>(m, "labelMessage").Text); Click(m, "buttonYes"); })
                        .On<CFUser>(u => { messages.Add(Find<TextBox>(u, "inputUser").Text); Find<TextBox>(u, "inputPassword").Text = "PW121"; Click(u, "buttonOK"); })
                        .On<CFMessage>(m => { messages.Add(Find<Label>(m, "labelMessage").Text); Click(m, "buttonYes"); })
                        .Start())
                    {
                        GridClick(sheet, 0, 0, true, true);
                        MenuClick(sheet, "contextMenuHead", "toolStripPrint");
                        sheet.FindForm().Close();
                        if (d.Left != 0) { messages.Add(d.Unexpected); }
                        return d.Left;
                    }
                });
                Assert.True(left == 0, string.Join(" / ", messages));
                Assert.Equal("パスワードを設定していません。Excelファイルの作成を行いますか？", messages[0]);
                Assert.Equal("12101", messages[1]);
                Assert.StartsWith("Excelファイルの作成は正常に行われました。", messages[2]);
                using (var package = new OfficeOpenXml.ExcelPackage(new FileInfo(file)))
                {
                    var cells = package.Workbook.Worksheets.First().Cells.Where(c => c.Value != null).Select(c => c.Text).ToList();
                    Assert.Equal(new[] { "コード", "名前", "2", "Banana", "10", "Apple" }, cells);
                }
                Assert.Equal("1", TestData.Scalar("Select OnlineStatus From LTerminal Where TermId='UC01'"));
            }
            finally { File.Delete(file); }
        }

        /// <summary>
        /// 印刷(P): the list goes to the default printer, a cups-pdf queue (.ci/run sets it up), whose page lands as
        /// a PDF in ~/PDF; its text holds the page header, every column header and both rows.
        /// </summary>
        [Fact]
        public void PrintDialogPrintsTheWholeListOnTheDefaultPrinter()
        {
            PrintUser();
            var folder = new DirectoryInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "PDF"));
            DateTime start = DateTime.Now.AddSeconds(-1);
            int left = TestServer.OnUi(() =>
            {
                USheet sheet = Sheet("4711|Banana", "5822|Apple");
                sheet.SetPrint(true, "UC01一覧", "");
                using (var d = new Dialogs()
                    .On<CFPrint>(f => Click(f, "buttonPrint"))
                    .On<CFUser>(u => { Find<TextBox>(u, "inputPassword").Text = "PW121"; Click(u, "buttonOK"); })
                    .Start())
                {
                    GridClick(sheet, 0, 0, true, true);
                    MenuClick(sheet, "contextMenuHead", "toolStripPrint");
                    sheet.FindForm().Close();
                    return d.Left;
                }
            });
            Assert.Equal(0, left);
            string[] expected = { "PAGE:", "コード", "名前", "4711", "Banana", "5822", "Apple" };
            string text = "";
            // cups-pdf writes the file a while after the job: read it until it holds the list, or the time is up
            for (DateTime deadline = DateTime.Now.AddSeconds(30); DateTime.Now < deadline && !expected.All(text.Contains); System.Threading.Thread.Sleep(200))
            {
                folder.Refresh();
                FileInfo pdf = folder.Exists ? folder.GetFiles("*.pdf").Where(f => f.LastWriteTime >= start).OrderBy(f => f.LastWriteTime).LastOrDefault() : null;
                if (pdf == null) { continue; }
                using (var p = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("pdftotext", "-layout \"" + pdf.FullName + "\" -")
                    { UseShellExecute = false, RedirectStandardOutput = true }))
                {
                    text = p.StandardOutput.ReadToEnd();
                    p.WaitForExit();
                }
            }
            foreach (string seen in expected)
            {
                Assert.True(text.Contains(seen), "not on the printed page: " + seen + "\n" + text);
            }
        }

        [Fact]
        public void MessageYesNoReturnsTheButtonTheUserPressed()
        {
            Client();
            var answers = TestServer.OnUi(() =>
            {
                var owner = Host(new Panel());
                var got = new List<string>();
                using (var d = new Dialogs()
                    .On<CFMessage>(m => { got.Add(m.Text + "|" + Find<Label>(m, "labelMessage").Text); Click(m, "buttonNo"); })
                    .On<CFMessage>(m => Click(m, "buttonYes"))
                    .Start())
                {
                    got.Add(UForm.MessageYesNo(owner, "削除しますか？").ToString());
                    got.Add(UForm.MessageYesNo(owner, "削除しますか？").ToString());
                }
                owner.Close();
                return got;
            });
            Assert.Equal(new[] { "UC01 Host|削除しますか？", "False", "True" }, answers);
        }

        [Fact]
        public void UserDialogAsksAgainForTheLoggedInUserAndStaysOpenWithoutAUser()
        {
            Client();
            var result = TestServer.OnUi(() =>
            {
                var got = new List<string>();
                var user = new CFUser();
                using (var d = new Dialogs()
                    .On<CFUser>(u =>
                    {
                        got.Add(u.Text + "|" + Find<TextBox>(u, "inputUser").Text);
                        Find<TextBox>(u, "inputUser").Text = "";
                        Click(u, "buttonOK");
                        got.Add(u.Visible.ToString());
                        Find<TextBox>(u, "inputUser").Text = "12102";
                        Find<TextBox>(u, "inputPassword").Text = "PW";
                        Click(u, "buttonOK");
                    })
                    .Start())
                {
                    got.Add(user.Start("0300Print").ToString());
                }
                got.Add(user.User + "|" + user.Password);
                return got;
            });
            Assert.Equal(new[] { "担当者の確認 [0300Print]|12101", "True", "OK", "12102|PW" }, result);
        }

        static void Codes()
        {
            TestData.Execute("Delete From LCodebook Where Key1 In (10,1210)");     // LCodebook.Load の索引は Key1 ごと: 他社の行を除く
            foreach (var c in new[] { "10,1210,'取引区分'", "1210,1,'現金'", "1210,3,'掛'", "1210,5,'カード'" })
            {
                TestData.Execute("Insert into LCodebook Values (0," + Company + "," + c
                    + ",'','',0,0,'','','','','','','','','',0,0,0,0,0,0,0,0,0,0,0,0,0,0,0,0,'',0,0,0,0,0,0)");
            }
            new LCodebook().Load();
            LCodebook.ArrayUsing = false;     // the server in this process keeps reading the table
        }

        static USelect.DataStruct NoSelection()
        {
            return new USelect.DataStruct { Select = new short[12], SelectName = new string[12], FromName = "", ToName = "" };
        }

        static void Pick(Form f, string name, short code)
        {
            var input = Find<UCode>(f, name);
            input.Focus();
            input.Code = code;
        }

        [Fact]
        public void SelectDialogReturnsTheChosenCodesInOrder()
        {
            Client();
            Codes();
            var data = NoSelection();
            var result = TestServer.OnUi(() =>
            {
                var select = new CFSelect();
                using (var d = new Dialogs()
                    .On<CFSelect>(f =>
                    {
                        Find<RadioButton>(f, "radioButtonSelect").Checked = true;
                        Pick(f, "inputSelect1", 5);
                        Pick(f, "inputSelect2", 1);
                        Click(f, "buttonUpdate");
                    })
                    .Start())
                {
                    var answer = select.Start(0, 1210, ref data);
                    return select.Text + "|" + answer;
                }
            });
            Assert.Equal("条件設定 - 取引区分|OK", result);
            Assert.Equal(1, data.Mode);
            Assert.Equal(2, data.SelectCount);
            Assert.Equal(new short[] { 1, 5, 0 }, data.Select.Take(3));
            Assert.Equal(new[] { "現金", "カード" }, data.SelectName.Take(2));
        }

        [Fact]
        public void SelectDialogRefusesAReversedRangeAndReturnsTheCorrectedOne()
        {
            Client();
            Codes();
            var data = NoSelection();
            string error = "";
            var result = TestServer.OnUi(() =>
            {
                var select = new CFSelect();
                using (var d = new Dialogs()
                    .On<CFSelect>(f =>
                    {
                        Find<RadioButton>(f, "radioButtonRange").Checked = true;
                        Pick(f, "inputFrom", 5);
                        Pick(f, "inputTo", 1);
                        Click(f, "buttonUpdate");
                        Pick(f, "inputFrom", 3);
                        Pick(f, "inputTo", 5);
                        Click(f, "buttonUpdate");
                    })
                    .On<CFMessage>(m => { error = Find<Label>(m, "labelMessage").Text; Click(m, "buttonYes"); })
                    .Start())
                {
                    return select.Start(0, 1210, ref data);
                }
            });
            Assert.Equal("入力した範囲の大小関係に誤りがあります。", error);
            Assert.Equal(DialogResult.OK, result);
            Assert.Equal("2|3|掛|5|カード", data.Mode + "|" + data.From + "|" + data.FromName + "|" + data.To + "|" + data.ToName);
        }

        [Fact]
        public void AboutBoxShowsTheCompanySettingsAndComesBackAfterClosing()
        {
            Client();
            Setting("Setting", "Common", "UserName", "UC商事");
            Setting("Setting", "Common", "CopyRight", "UC 2026");
            var result = TestServer.OnUi(() =>
            {
                CFVersion about = CFVersion.Single;
                about.Show();
                Application.DoEvents();
                var got = new List<string> { about.Text, Find<Label>(about, "labelUser").Text, Find<Label>(about, "labelCopyRight").Text };
                Click(about, "buttonEnd");
                got.Add(about.IsDisposed.ToString());
                CFVersion again = CFVersion.Single;
                got.Add((again != about).ToString());
                again.Dispose();
                return got;
            });
            Assert.Equal(new[] { Global.SystemName + " バージョン情報", "UC商事", "CopyRight(c) UC 2026", "True", "True" }, result);
        }

        [Fact]
        public void MenuBuildsPagesOfButtonsFromLMenuAndReportsThePressedOne()
        {
            Client();
            TestData.Execute("Delete From LMenu Where Company=" + Company);
            foreach (string row in new[]
            {
                "0,'M121',1,0,'B','F1 受付',0,0,'','','',''",
                "0,'M121',1,1,'R','注文',2,101,'G101','F5','注文メモ','注文を入力します'",
                "0,'M121',1,2,'B','会計',0,102,'G102','F6','',''",
                "1,'M121',1,3,'B','削除済',0,103,'G103','F7','',''",
                "0,'M121',2,0,'B','F2 管理',0,0,'','','',''",
                "0,'M121',2,1,'G','売上',0,201,'G201','F5','',''",
            })
            {
                string[] f = row.Split(new[] { ',' }, 2);
                TestData.Execute("Insert into LMenu Values (" + f[0] + "," + Company + "," + f[1] + ")");
            }
            var result = TestServer.OnUi(() =>
            {
                var menu = new UMenu { Row = 3, Col = 2 };
                Host(menu);
                var pressed = new List<CSButtonSelectedEventArgs>();
                menu.ButtonSelected += (s, e) => pressed.Add(e);
                menu.SetMenu(Company, "M121", 1);
                var heads = menu.Controls.Find("panelHead", false).Single().Controls.OfType<UButton>().ToList();
                var pages = heads.Select(h => (Panel)h.Tag).ToList();
                var got = new List<string>
                {
                    string.Join(",", heads.Select(h => h.Text)),
                    string.Join(",", pages.Select(p => p.Visible + ":" + string.Join("/", p.Controls.OfType<UButton>().Select(b => b.Text)))),
                };
                pages[0].Controls.OfType<UButton>().First().PerformClick();
                heads[1].PerformClick();
                got.Add(pages[0].Visible + "," + pages[1].Visible);
                got.Add(menu.UMenuFunction("F5").ToString());
                got.AddRange(pressed.Select(e => e.Index + "|" + e.Page + "|" + e.Seq + "|" + e.Color + "|" + e.Attr + "|" + e.Function + "|" + e.Path + "|" + e.Name + "|" + e.Param + "|" + e.Memo + "|" + e.TooltipText));
                menu.FindForm().Close();
                return got;
            });
            Assert.Equal(new[]
            {
                "F1 受付,F2 管理",
                "True:注文/会計,False:売上",
                "False,True",
                "True",
                "1|1|1|R|2|101|G101|注文|F5|注文メモ|注文を入力します",
                "3|2|1|G|0|201|G201|売上|F5||",
            }, result);
        }

        [Fact]
        public void StatusBarShowsTheTextAndLocksAndUnlocksTheForm()
        {
            Client();
            var result = TestServer.OnUi(() =>
            {
                var status = new UStatus();
                var form = Host(new Panel());
                form.Controls.Add(status);
                Application.DoEvents();
                var got = new List<string>();
                UStatusBar.SetText(form, "検索しています。", UStatus.Status.Online);
                got.Add(status.Items["statusText"].Text + "|" + status.Items["statusOnline"].Visible);
                UStatusBar.FormLock(form);
                got.Add(string.Join(",", form.Controls.Cast<Control>().Select(c => c.Name).Where(n => n.StartsWith("Lock")).OrderBy(n => n)));
                UStatusBar.FormUnLock(form);
                got.Add(string.Join(",", form.Controls.Cast<Control>().Select(c => c.Name).Where(n => n.StartsWith("Lock"))));
                UStatusBar.Reset(form);
                got.Add(status.Items["statusText"].Text + "|" + status.Items["statusOnline"].Visible);
                form.Close();
                GC.Collect();
                GC.WaitForPendingFinalizers();
                return got;
            });
            Assert.Equal(new[] { "検索しています。|True", "LockPicture,LockTextBox", "", "Ready|False" }, result);
        }

        [Fact]
        public void PanelDrawsItsGradientAndTitle()
        {
            Client();
            var pixels = TestServer.OnUi(() =>
            {
                var panel = new UPanel { BackColor = Color.Blue, ForeColor = Color.Yellow, TitleText = "MENU", Font = new Font(FontFamily.GenericSansSerif, 20f, FontStyle.Bold) };
                var form = Host(panel);
                form.Activate();
                panel.Refresh();
                Application.DoEvents();
                var shot = new Bitmap(panel.Width, panel.Height);
                using (var g = Graphics.FromImage(shot)) { g.CopyFromScreen(panel.PointToScreen(Point.Empty), Point.Empty, shot.Size); }
                form.Close();
                bool title = false;
                for (int x = 10; x < 80; x++)
                    for (int y = 10; y < 40; y++)
                    {
                        Color c = shot.GetPixel(x, y);
                        if (c.R > 180 && c.G > 180 && c.B < 100) { title = true; }
                    }
                return new[] { shot.GetPixel(4, panel.Height - 40), shot.GetPixel(panel.Width - 5, panel.Height - 5), title ? Color.Yellow : Color.Empty };
            });
            Assert.True(pixels[0].B > 200 && pixels[0].R < 120, "near the top-left corner: " + pixels[0]);
            Assert.True(pixels[1].R > 230 && pixels[1].G > 230 && pixels[1].B > 230, "bottom-right corner: " + pixels[1]);
            Assert.Equal(Color.Yellow, pixels[2]);
        }
    }
}
