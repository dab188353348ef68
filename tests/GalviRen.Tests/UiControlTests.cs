using System;
using System.Collections.Generic;
using System.Drawing;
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
    /// 004 input controls and their small dialogs, created and driven on the UI thread as a client program
    /// would (keys and clicks go through the controls' message handling). Companies 111-119.
    /// </summary>
    public class UiControlTests : IDisposable
    {
        readonly short savedCompany = Global.Company;

        public UiControlTests()
        {
            TestServer.Start();
            Login.User = new LUser();
            Login.SCalendar = new LCalendar();
        }

        public void Dispose()
        {
            Global.Company = savedCompany;
            // the server reads these tables from the database: drop the client's memory copies
            LCodebook.ArrayUsing = false;
            LShop.ArrayList = null;
            LShop.ArrayIndex = 0;
            Login.User = new LUser();
            Login.SCalendar = new LCalendar();
            TestServer.OnUi(() =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Tag as string == "test").ToList()) { f.Dispose(); }
                return 0;
            });
        }

        #region user input

        static readonly MethodInfo wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance);

        /// <summary>A shown form holding the controls one under another, plus a text box to move on to.</summary>
        static Form Host(params Control[] controls)
        {
            var form = new Form { Tag = "test", Name = "Rx100", ClientSize = new Size(700, 600) };
            int top = 0;
            foreach (Control c in controls.Concat(new Control[] { new TextBox { Name = "next" } }))
            {
                c.Top = top;
                top += c.Height + 4;
                form.Controls.Add(c);
            }
            form.Show();
            Application.DoEvents();
            return form;
        }

        /// <summary>Delivers a message as the message loop would; true when PreProcessMessage took a key.</summary>
        static bool Send(Control c, int msg, int wParam, int lParam)
        {
            var m = Message.Create(c.Handle, msg, (IntPtr)wParam, (IntPtr)lParam);
            if (msg >= 0x100 && msg <= 0x102 && c.PreProcessMessage(ref m)) { return true; }
            wndProc.Invoke(c, new object[] { m });
            return false;
        }

        /// <summary>Types into the focused control; "\r" is the Enter key (no WM_CHAR when a key handler took it).</summary>
        internal static void Type(string text)
        {
            foreach (char ch in text)
            {
                Control c = Focused();
                if (ch != '\r' || !Send(c, 0x100, (int)Keys.Enter, 0)) { Send(c, 0x102, ch, 0); }
                if (ch == '\r') { Send(c, 0x101, (int)Keys.Enter, 0); }
                Application.DoEvents();
            }
        }

        static Control Focused()
        {
            foreach (Form f in Application.OpenForms)
            {
                Control c = Descendants(f).FirstOrDefault(x => x.Focused);
                if (c != null) { return c; }
            }
            throw new InvalidOperationException("nothing has focus");
        }

        static void Click(Control c)
        {
            int point = (c.Height / 2) << 16 | (c.Width / 2);
            Send(c, 0x201, 1, point);
            Send(c, 0x202, 0, point);
            Application.DoEvents();
        }

        static IEnumerable<Control> Descendants(Control root)
        {
            foreach (Control c in root.Controls)
            {
                yield return c;
                foreach (Control d in Descendants(c)) { yield return d; }
            }
        }

        static T Inner<T>(Control root) where T : Control
        {
            return Descendants(root).OfType<T>().First();
        }

        /// <summary>The user picks the item with this text from a UCombo's list.</summary>
        static void Pick(UCombo combo, string content)
        {
            var list = Inner<GrapeCity.Win.Input.Combo>(combo);
            list.Focus();
            ((ComboBox)list).SelectedIndex = list.Items.Cast<GrapeCity.Win.Input.ComboItem>().ToList().FindIndex(i => i.Content == content);
            Application.DoEvents();
        }

        static Label Day(UCalendar calendar, int day)
        {
            return Descendants(calendar).OfType<Label>().First(l => l.Name == "labelDate" && ((UCalendar.StructDay)l.Tag).Day == day);
        }

        /// <summary>Runs <paramref name="action"/> once the modal dialog opened next is showing.</summary>
        static void WhenDialogOpens(Action<Form> action)
        {
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
                if (dialog == null) { return; }
                timer.Dispose();
                action(dialog);
            };
            timer.Start();
        }

        #endregion

        #region data

        static string Month(params int[] closed)
        {
            char[] days = new string(' ', 31).ToCharArray();
            foreach (int d in closed) { days[d - 1] = '*'; }
            return new string(days);
        }

        /// <summary>An LCalendar year (attr 0) with the given closed days in one month.</summary>
        static void SeedCalendar(int company, int year, int month, params int[] closed)
        {
            TestData.Execute("Delete From LCalendar Where Company=" + company);
            string months = string.Join(",", Enumerable.Range(1, 12).Select(m => "'" + (m == month ? Month(closed) : Month()) + "'"));
            TestData.Execute("Insert into LCalendar (Company, CYear, Attr, Month1, Month2, Month3, Month4, Month5, Month6, Month7, Month8, Month9, Month10, Month11, Month12)"
                + " Values (" + company + "," + year + ",0," + months + ")");
        }

        static void SeedCodebook(int company, int key1, params string[] rows)
        {
            TestData.Execute("Delete From LCodebook Where Company=" + company);
            foreach (string row in rows)
            {
                TestData.Execute("Insert into LCodebook (Company, Key1, Key2, CName, InputStop, Color) Values (" + company + "," + key1 + "," + row + ")");
            }
        }

        #endregion

        [Fact]
        public void UCalendar_MonthShowsNationalHolidaysAndTheCompanysClosedDays()
        {
            SeedCalendar(111, 2026, 1, 5, 31);
            var picked = new List<UCalendar.StructDay>();
            var result = TestServer.OnUi(() =>
            {
                // the calendar maintenance screen: closed days from LCalendar, a click toggles a day
                var calendar = new UCalendar { HolidayForeColor = Color.Red };
                Form form = Host(calendar);
                form.Name = "MCalendar";
                calendar.InputResult += (s, e) => picked.Add((UCalendar.StructDay)e.Value);
                calendar.SetupLayout();
                calendar.SetupMonthDay(2026, 1);
                for (short d = 1; d <= 31; d++)
                {
                    if (Login.SCalendar.IsHoliday(111, 0, 2026, 1, d)) { calendar.SetHoliday(2026, 1, d, true); }
                }
                Click(Day(calendar, 6));
                // 99 は月末日
                return new { Month = calendar.GetMonthCalendar(2026, 1), NewYear = calendar.GetDayData(20260101), NewYearColor = Day(calendar, 1).ForeColor,
                    MonthEnd = Login.SCalendar.IsHoliday(111, 0, 2026, 1, 99) };
            });
            Assert.Equal(Month(5, 6, 31), result.Month);
            Assert.True(result.MonthEnd);
            Assert.Equal("元旦", result.NewYear.HolidayName);
            Assert.Equal(Color.Red, result.NewYearColor);
            Assert.Equal(6, Assert.Single(picked).Day);
            Assert.True(picked[0].Holiday);
        }

        [Fact]
        public void CFCalendar_ReturnsThePickedDayAndTime()
        {
            var results = new List<InputResultEventArgs>();
            var result = TestServer.OnUi(() =>
            {
                var visit = new TextBox { Name = "inputVisit" };
                Form form = Host(visit);
                var dialog = new CFCalendar();
                dialog.InputResult += (s, e) => results.Add(e);
                int date = 0, time = 0;
                dialog.Start(form, visit, 0, 0, "来店日時", 1, ref date, ref time);
                Click(Day(Inner<UCalendar>(dialog), 15));
                Pick((UCombo)dialog.Controls["inputHH"], "14 時");
                Pick((UCombo)dialog.Controls["inputMM"], "30 分");
                ((Button)dialog.Controls["buttonUpdate"]).PerformClick();
                Application.DoEvents();
                return new { dialog.DialogResult, dialog.Visible };
            });
            Assert.Equal(DialogResult.OK, result.DialogResult);
            Assert.False(result.Visible);
            InputResultEventArgs picked = Assert.Single(results);
            Assert.Equal(DateTime.Today.ToString("yyyyMM") + "15\t143001", picked.Value);
            Assert.Equal("inputVisit", picked.ControlName);
        }

        [Fact]
        public void CFCalendar2_ReturnsTheRangeWithATypedEndDate()
        {
            var results = new List<InputResultEventArgs>();
            TestServer.OnUi(() =>
            {
                var period = new TextBox { Name = "inputPeriod" };
                Form form = Host(period);
                var dialog = new CFCalendar2();
                dialog.InputResult += (s, e) => results.Add(e);
                int from = 20260101, to = 20260131;
                dialog.Start(form, period, 0, 0, "期間指定", "売上日", ref from, ref to);
                var end = Inner<GrapeCity.Win.Input.Date>(dialog.Controls["inputDateT"]);
                end.Focus();
                Application.DoEvents();
                end.SelectAll();
                Type("20260120\r");
                ((Button)dialog.Controls["buttonUpdate"]).PerformClick();
                Application.DoEvents();
                return 0;
            });
            Assert.Equal("20260101\t20260120", Assert.Single(results).Value);
        }

        [Fact]
        public void UDate_RefusesADayTheCompanyIsClosed()
        {
            SeedCalendar(112, 2026, 3, 20);
            Global.Company = 112;
            var results = new List<InputResultEventArgs>();
            TestServer.OnUi(() =>
            {
                var date = new UDate { Name = "inputReserve", Caption = "予約日", AliasName = "予約日", ErrorHoliday = true };
                date.InputResult += (s, e) => results.Add(e);
                Host(date);
                Inner<GrapeCity.Win.Input.Date>(date).Focus();
                Application.DoEvents();
                Type("20260320\r");
                return 0;
            });
            InputResultEventArgs done = results.Last();
            Assert.True(done.Complete);
            Assert.False(done.Result);
            Assert.Equal(20260320, done.Value);
            Assert.Equal("予約日は休日の入力はできません。", done.ResultMessage);
        }

        [Fact]
        public void UCombo_ListsTheCodebookCacheAndReturnsThePickedCode()
        {
            SeedCodebook(113, 811, "1,'ランチ',0,''", "2,'ディナー',0,'R'", "3,'廃止',1,''");
            SeedCodebook(114, 700, "1,'他社',0,''");       // 後の会社にも同じ区分
            TestData.Execute("Insert into LCodebook (Company, Key1, Key2, CName) Values (114, 811, 1, '他社')");
            Global.Company = 113;
            new LCodebook().Load();
            var results = new List<InputResultEventArgs>();
            var result = TestServer.OnUi(() =>
            {
                var combo = new UCombo { Name = "inputKind", InputType = UCombo.Type.Codebook, CodeKey = 811, DisplayCode = true };
                combo.InputResult += (s, e) => results.Add(e);
                Host(combo);
                combo.Initialize();
                var shown = Inner<GrapeCity.Win.Input.Combo>(combo).Items.Cast<GrapeCity.Win.Input.ComboItem>().Where(i => i.Visible).Select(i => i.Content).ToList();
                Pick(combo, "002 : ディナー");
                return new { Shown = shown, combo.Code, combo.CodeName, combo.Text };
            });
            Assert.Equal(new[] { "　", "001 : ランチ", "002 : ディナー" }, result.Shown);
            Assert.Equal(2, result.Code);
            Assert.Equal("ディナー", result.CodeName);
            Assert.Equal("002 : ディナー", result.Text);
            Assert.Equal(2, Assert.Single(results).Value);
        }

        [Fact]
        public void UCode_ListsTheCompanysShopsFromTheShopCache()
        {
            TestData.Execute("Delete From LShop Where Company In (114, 115)");
            TestData.Execute("Insert into LShop (Company, Shop, ShopName) Values (114, 1, '本店'), (114, 2, '駅前店'), (115, 1, '他社店')");
            // the client's shop memory table
            var shops = new List<LShop.StructLShop>();
            using (var data = new BData())
            {
                data.ExecuteReader("Select * From LShop Where Recid=0 Order By Company, Shop");
                while (data.Read()) { shops.Add(new LShop().DataToStruct(data)); }
                data.Close();
            }
            LShop.ArrayList = shops.ToArray();
            LShop.ArrayIndex = shops.Count;
            Global.Company = 114;
            var result = TestServer.OnUi(() =>
            {
                var code = new UCode { Name = "inputShop", InputType = UCombo.Type.Shop };
                Host(code);
                code.Initialize();
                var listed = Inner<GrapeCity.Win.Input.Combo>(code).Items.Cast<GrapeCity.Win.Input.ComboItem>().Select(i => i.Content).ToList();
                Pick(code, "駅前店");
                return new { Listed = listed, code.Code, code.CodeName };
            });
            Assert.Equal(new[] { "　", "本店", "駅前店" }, result.Listed);
            Assert.Equal(2, result.Code);
            Assert.Equal("駅前店", result.CodeName);
        }

        [Fact]
        public void UText_EnterReportsTextLongerThanItsLengthInHalfWidthUnits()
        {
            var results = new List<InputResultEventArgs>();
            TestServer.OnUi(() =>
            {
                var text = new UText { Name = "inputName", Caption = "氏名", TextLength = 4 };
                text.InputResult += (s, e) => results.Add(e);
                Host(text);
                Inner<TextBox>(text).Focus();
                Type("山田花\r");
                return 0;
            });
            Assert.Equal(new[] { "山", "山田", "山田花" }, results.Where(e => !e.Complete).Select(e => e.Value));
            InputResultEventArgs done = results.Last();
            Assert.True(done.Complete);
            Assert.False(done.Result);
            Assert.Equal("氏名は半角4文字以内で入力して下さい。", done.ResultMessage);
        }

        [Fact]
        public void UNumeric_TakesDigitsOnlyAndShowsTheValueInItsFormat()
        {
            var results = new List<InputResultEventArgs>();
            var shown = TestServer.OnUi(() =>
            {
                var number = new UNumeric { Name = "inputPrice", Caption = "単価", Format = "#,##0" };
                number.InputResult += (s, e) => results.Add(e);
                Host(number);
                TextBox box = Inner<TextBox>(number);
                box.Focus();
                box.SelectAll();
                Type("12a-345\r");
                return box.Text;
            });
            Assert.Equal("12,345", shown);
            InputResultEventArgs done = results.Last();
            Assert.True(done.Complete && done.Result);
            Assert.Equal(12345m, done.Value);
        }

        [Fact]
        public void UTel_TakesOnlyTelephoneCharacters()
        {
            var results = new List<InputResultEventArgs>();
            TestServer.OnUi(() =>
            {
                var tel = new UTel { Name = "inputTel", Caption = "電話" };
                tel.InputResult += (s, e) => results.Add(e);
                Host(tel);
                Inner<TextBox>(tel).Focus();
                Type("03-1234 x5678\r");
                return 0;
            });
            InputResultEventArgs done = results.Last();
            Assert.True(done.Complete && done.Result);
            Assert.Equal("03-12345678", done.Value);
        }

        [Fact]
        public void UZip_EnterLooksUpTheAddress()
        {
            TestData.Execute("Delete From LAddress Where Zip='1110011'");
            TestData.Execute("Insert into LAddress (Zip, Address1, Address2, Address3, AddressX1, AddressX2, AddressX3)"
                + " Values ('1110011', '東京都', '台東区', '寿', 'トウキョウト', 'タイトウク', 'コトブキ')");
            var found = new List<SelectedAddressEventArgs>();
            var address = TestServer.OnUi(() =>
            {
                var zip = new UZip { Name = "inputZip", Caption = "郵便番号" };
                zip.SelectedAddress += (s, e) => found.Add(e);
                Host(zip);
                Inner<TextBox>(zip).Focus();
                Type("111-0011\r");
                return zip.Address;
            });
            SelectedAddressEventArgs e1 = Assert.Single(found);
            Assert.Equal("1110011", e1.Zip);
            Assert.Equal("東京都台東区寿", e1.Address);
            Assert.Equal("トウキョウトタイトウクコトブキ", e1.Addressx);
            Assert.Equal("東京都台東区寿", address);
        }

        [Fact]
        public void UMemo_KeepsLinesPackedAndTakesTheClickedColour()
        {
            var results = new List<InputResultEventArgs>();
            var result = TestServer.OnUi(() =>
            {
                var memo = new UMemo { Name = "inputMemo" };
                memo.InputResult += (s, e) => results.Add(e);
                Host(memo);
                memo.Memo = "アレルギー\\nそば";
                TextBox box = Inner<GrapeCity.Win.Input.Edit>(memo);
                box.Focus();
                box.Select(box.TextLength, 0);
                Type("・えび\r");
                Click(memo.Controls["panelColor"].Controls["labelColorR"]);
                return new { box.Lines, memo.Memo, memo.MemoColor, box.ForeColor };
            });
            Assert.Equal(new[] { "アレルギー", "そば・えび" }, result.Lines);
            Assert.Equal("アレルギー\\nそば・えび", result.Memo);
            InputResultEventArgs typed = results.Single(e => e.Complete);
            Assert.Equal("アレルギー\r\nそば・えび", typed.Value);
            Assert.Equal("R", result.MemoColor);
            Assert.Equal(Color.Red, result.ForeColor);
            Assert.Equal("R", results.Last().Value);
        }

        [Fact]
        public void ULabels_ShowsTheCodebookNameInItsColour()
        {
            SeedCodebook(116, 812, "7,'雨天',0,'B'");
            new LCodebook().Load();
            var result = TestServer.OnUi(() =>
            {
                var label = new ULabels { Caption = "天候" };
                Host(label);
                label.DispName(116, 812, 7);
                return new { label.Text, label.ForeColor };
            });
            Assert.Equal("雨天", result.Text);
            Assert.Equal(Color.Blue, result.ForeColor);
        }

        [Fact]
        public void UButtonX_TakesTheCodePickedFromCFCodeList2()
        {
            SeedCodebook(117, 813, "1,'カウンター',0,''", "2,'座敷',0,''");
            Global.Company = 117;
            new LCodebook().Load();
            var results = new List<InputResultEventArgs>();
            var result = TestServer.OnUi(() =>
            {
                var button = new UButtonX { Name = "inputSeat", InputType = UButtonX.Type.Codebook, CodeKey = 813, CaptionWidth = 0 };
                button.InputResult += (s, e) => results.Add(e);
                Host(button);
                WhenDialogOpens(list =>
                {
                    var box = (ListBox)list.Controls["listCode"];
                    box.SelectedIndex = 1;
                    Send(box, 0x100, (int)Keys.Enter, 0);
                });
                Inner<UButton>(button).PerformClick();
                return new { button.Code, button.CodeName };
            });
            Assert.Equal(2, result.Code);
            Assert.Equal("座敷", result.CodeName);
            Assert.Equal(2, Assert.Single(results).Value);
        }

        [Fact]
        public void UButtonX_TakesTheAmountEnteredOnCFCalc()
        {
            var results = new List<InputResultEventArgs>();
            var result = TestServer.OnUi(() =>
            {
                var button = new UButtonX { Name = "inputDeposit", InputType = UButtonX.Type.Money, CaptionWidth = 0 };
                button.InputResult += (s, e) => results.Add(e);
                Host(button);
                WhenDialogOpens(calc =>
                {
                    foreach (string key in new[] { "1", "2", "0", "0", "＋", "3", "0", "0", "Enter" }) { ((Button)calc.Controls["button" + key]).PerformClick(); }
                });
                Inner<UButton>(button).PerformClick();
                return new { button.Code32, button.CodeName };
            });
            Assert.Equal(1500, result.Code32);
            Assert.Equal("1500 円", result.CodeName);
            Assert.Equal(1500, Assert.Single(results).Value);
        }

        [Fact]
        public void UButtons_ReportsTheClickedRadioButton()
        {
            var results = new List<InputResultEventArgs>();
            var result = TestServer.OnUi(() =>
            {
                var buttons = new UButtons { Name = "inputSmoking", ButtonType = UButtons.ButtonClass.RadioButton, ButtonCount = 3 };
                buttons.SetText(0, "禁煙");
                buttons.SetText(1, "喫煙");
                buttons.SetText(2, "指定なし");
                buttons.InputResult += (s, e) => results.Add(e);
                Host(buttons);
                Click(buttons.Controls["newButton2"]);
                return new { buttons.SelectedIndex, Values = Enumerable.Range(0, 3).Select(i => buttons.GetValue(i)).ToArray(), Name = buttons.GetName(1) };
            });
            Assert.Equal(1, result.SelectedIndex);
            Assert.Equal(new short[] { 0, 1, 0 }, result.Values);
            Assert.Equal("喫煙", result.Name);
            Assert.Equal(1, Assert.Single(results).Value);
        }

        [Fact]
        public void UCheckBox_ReportsTheClickedState()
        {
            var results = new List<InputResultEventArgs>();
            var check = TestServer.OnUi(() =>
            {
                var box = new UCheckBox { Name = "inputPreview", Text = "印刷前に確認", Height = 24 };
                box.InputResult += (s, e) => results.Add(e);
                Host(box);
                Click(box);
                return box.Checked;
            });
            Assert.True(check);
            Assert.Equal(true, Assert.Single(results).Value);
        }
    }
}
