using System;
using System.Drawing;
using System.Windows.Forms;
using GalviRen;
using GalviRen.Common;
using GalviRen.Controls;
using GalviRen.Data;
using GalviRen.Forms;

// クライアントプログラムの役目だけを行う例:
// 設定を読み、サーバー経由でログインし (Cs010)、Login をデータベースから埋め、001/004 の部品とダイアログを開く窓を出す。
//   mono ClientExample.exe [担当者 パスワード [端末シリアル]]   (担当者を省くと CFUser で尋ねる)
static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        // 設定: サーバーと同じデータフォルダ (Happycat21.ini) の System.ini
        string common = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
        Bf.DataFolder = Bf.GetSetting("DataFolder", "iFPos Ver2.1.0.0", common + "\\iFPos", common + "\\Happycat21.ini");
        Bf.Systemini = Bf.DataFolder + "\\Server\\System.ini";
        Bf.Optionini = Bf.GetSetting("System", "OptionPath", Bf.DataFolder, Bf.Systemini).Replace("%ExePath", Bf.DataFolder);
        Global.DocumentBase = Bf.GetSetting("Document", "DocumentBase", Bf.DataFolder + "\\DocumentBase", Bf.Systemini);
        Global.Document = Bf.GetSetting("Document", "Document", Bf.DataFolder + "\\Document", Bf.Systemini);
        Global.Company = (short)Bf.GetSetting("Common", "Company", 1, Bf.DataFolder + "\\Common.ini");
        Global.Shop = (short)Bf.GetSetting("Common", "Shop", 1, Bf.DataFolder + "\\Common.ini");
        // クライアントの部品は OnlineDefine.Secondary* へ送る: System.ini の primary ipaddress/port を使う
        OnlineDefine.SecondaryIpAddress = Bf.GetSetting("System", "primary ipaddress", "127.0.0.1", Bf.Systemini);
        OnlineDefine.SecondaryPort = Bf.GetSetting("System", "primary port", "7788", Bf.Systemini);
        // このクライアントのポート (ログインで登録され、サーバーからの押し込みの宛先になる)
        OnlineDefine.MyPort = Bf.GetSetting("Client Socket", "Port", "7789", Bf.Systemini);
        Login.SerialNo = args.Length > 2 ? args[2] : Environment.MachineName;

        // ログイン (Cs010c) と Login の中身
        CFUser cfUser = new CFUser();
        int user = args.Length > 1 ? Bf.ToInt32(args[0]) : 0;
        string password = args.Length > 1 ? args[1] : "";
        if (user == 0)
        {
            if (cfUser.Start("Login") != DialogResult.OK) return;
            user = cfUser.User;
            password = cfUser.Password;
        }
        if (!new Cs010c().Cs010Client(cfUser, user, password)) return;
        Login.User.Get(user);
        Global.Company = Login.User.F.Company;
        Global.Shop = Login.User.F.Shop;
        Login.Company.Get(Global.Company);
        Login.Shop.Get(Global.Company, Global.Shop);
        // 部品とダイアログが引くメモリテーブル
        Login.SCodebook.Load();
        Login.SCompany.Load();
        Login.SShop.Load();

        Application.Run(new MainForm());
    }
}

class MainForm : Form
{
    FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 96 };
    UStatus status = new UStatus();

    public MainForm()
    {
        Text = "GalviRen クライアント例  " + Login.User.F.Name + " (" + Global.Company + "-" + Global.Shop + ")";
        Font = new Font(Global.DefaultFontName, Global.DefaultFontSize);
        ClientSize = new Size(1000, 700);
        Add("CFBank 銀行検索", () =>
        {
            CFBank f = new CFBank { Input = true };     // UBank と同じく入力ありのダイアログ
            if (f.Start(1) == DialogResult.OK) status.SetText("CFBank = " + f.BankName + " " + f.ShopName + " " + f.TypeName + " " + f.Account);
        });
        Add("CFPassword パスワード変更", () => new CFPassword().Start(this, Login.User.F.User));
        Add("CFSetting 利用者設定", () => new CFSetting().Start(this));
        Add("CFSelect 詳細選択", () =>
        {
            var d = new USelect.DataStruct { Select = new short[6], SelectName = new string[6] };
            if (new CFSelect().Start(0, 151, ref d) == DialogResult.OK)
                status.SetText("CFSelect = " + (d.Mode == 2 ? d.FromName + "～" + d.ToName : string.Join(",", d.SelectName, 0, d.SelectCount)));
        });
        Add("CFCalendar 日時", () =>
        {
            CFCalendar f = new CFCalendar();
            f.InputResult += (s, e) => status.SetText("CFCalendar = " + e.Value);
            int d = Bf.SysDate(), t = Bf.SysTime();
            f.Start(this, buttons, 100, 100, "日時", 1, ref d, ref t);
        });
        Add("CFCalendar2 期間", () =>
        {
            CFCalendar2 f = new CFCalendar2();
            f.InputResult += (s, e) => status.SetText("CFCalendar2 = " + e.Value);
            int from = Bf.SysDate(), to = Bf.SysDate();
            f.Start(this, buttons, 100, 100, "期間", "期間", ref from, ref to);
        });
        Add("CFCalc 電卓", () =>
        {
            CFCalc f = new CFCalc();
            f.InputResult += (s, e) => status.SetText("CFCalc = " + e.Value);
            long v = 0;
            f.Start(this, buttons, 100, 100, "電卓", "確定", ref v);
        });
        Add("CFVersion", () => CFVersion.Single.ShowDialog(this));
        Add("GCustomer 顧客検索 (USheet 印刷・Excel)", () => Window("顧客検索", new GCustomer { Height = 480 }, c => ((GCustomer)c).Initialize()));
        Add("CS300/GCS100 顧客登録", () => new CS300().Start(false, 1, 0));
        Add("CSCustomer/GEnvelope 封筒", () =>
        {
            ICustomer customer = new ICustomer();
            if (customer.Get(Global.Company, 1)) new CSCustomer().Start(this, 1, customer.F, null);
            else UForm.MessageError(this, "顧客№ 1 がありません。");
        });
        Add("GGoodsBarcode バーコード", () => Window("バーコード", new GGoodsBarcode(), c =>
            ((GGoodsBarcode)c).InputResult += (s, e) => status.SetText(e.Value is LGoods.StructLGoods ? "商品 " + ((LGoods.StructLGoods)e.Value).Goods : e.ControlName)));

        // 入力部品 (値はステータスバーに出す)
        FlowLayoutPanel parts = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true };
        UText text = new UText { Caption = "UText", CaptionWidth = 80, Width = 240 };
        UNumeric numeric = new UNumeric { Caption = "UNumeric", CaptionWidth = 80, Width = 200, Format = "#,##0" };
        UTel tel = new UTel { Caption = "UTel", CaptionWidth = 80, Width = 200 };
        UZip zip = new UZip { Caption = "UZip", CaptionWidth = 80, Width = 200 };
        UCombo combo = new UCombo { Caption = "UCombo", CaptionWidth = 80, Width = 240, InputType = UCombo.Type.Shop };
        UDate date = new UDate { Caption = "UDate", CaptionWidth = 80, Width = 220 };
        UMemo memo = new UMemo { Width = 300, Height = 60 };
        UButtons radio = new UButtons { Caption = "UButtons", CaptionWidth = 80, ButtonType = UButtons.ButtonClass.RadioButton, ButtonCount = 3 };
        UCheckBox check = new UCheckBox { Text = "UCheckBox", Width = 120 };
        UBank bank = new UBank();
        ULabels labels = new ULabels { Caption = "ULabels", CaptionWidth = 80, Width = 240, Text = Login.Shop.F.ShopName };
        UButtonX amount = new UButtonX { Caption = "UButtonX", CaptionWidth = 80, Width = 240, InputType = UButtonX.Type.Money };
        UButtonX type = new UButtonX { Caption = "UButtonX", CaptionWidth = 80, Width = 240, InputType = UButtonX.Type.Codebook, CodeKey = 151 };
        UPanel panel = new UPanel { TitleText = "UPanel", Size = new Size(240, 60) };
        UMenu menu = new UMenu { Row = 3, Col = 2, Size = new Size(240, 200) };
        parts.Controls.AddRange(new Control[] { text, numeric, tel, zip, combo, date, radio, check, labels, amount, type, memo, bank, panel, menu });
        menu.SetMenu(Global.Company, "M131", Login.User.F.Rank);
        menu.ButtonSelected += (s, e) => status.SetText("UMenu = " + e.Name + " (" + e.Function + ")");
        for (int i = 0; i < 3; i++) radio.SetText(i, new[] { "店内", "持帰", "配達" }[i]);
        foreach (Control c in parts.Controls)
        {
            var e = c.GetType().GetEvent("InputResult");
            if (e != null) e.AddEventHandler(c, Delegate.CreateDelegate(e.EventHandlerType, this, "Shown"));
        }
        Controls.Add(parts);
        Controls.Add(buttons);
        Controls.Add(status);
        Load += (s, e) => status.SetText("ログインしました: " + OnlineDefine.SecondaryIpAddress + ":" + OnlineDefine.SecondaryPort);
    }

    void Shown(object sender, InputResultEventArgs e)
    {
        if (e.Complete) status.SetText(((Control)sender).GetType().Name + " = " + e.Value + (e.Result ? "" : "  " + e.ResultMessage));
    }

    void Add(string title, Action open)
    {
        Button b = new Button { Text = title, AutoSize = true };
        b.Click += (s, e) => { try { open(); } catch (Exception ex) { UForm.MessageError(this, ex); } };
        buttons.Controls.Add(b);
    }

    void Window(string title, Control control, Action<Control> start)
    {
        Form form = new Form { Text = title, Font = Font, ClientSize = new Size(Math.Max(control.Width, 480), control.Height + 24) };
        control.Dock = DockStyle.Fill;
        form.Controls.Add(control);
        form.Controls.Add(new UStatus());
        form.Show(this);
        start(control);
    }
}
