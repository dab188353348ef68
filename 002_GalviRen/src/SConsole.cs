using System;
using System.Drawing;
using System.Windows.Forms;
using GalviRen.Common;

namespace GalviRen
{
    //*************************************************
    //* オンラインサーバーのコンソール画面
    //*************************************************
    public class SConsole : Form
    {
        public delegate void TimeChangedEventHandler(object sender, EventArgs e);
        /// <summary>時報（毎分）</summary>
        public event TimeChangedEventHandler TimeChanged;

        ListBox listLog = new ListBox();
        Timer timerClock = new Timer();
        int lastMinute = -1;

        public SConsole()
        {
            Text = Bf.GetSetting("Server Socket", "console caption", "Online Server", Bf.Systemini);
            ClientSize = new Size(640, 400);
            listLog.Dock = DockStyle.Fill;
            listLog.IntegralHeight = false;
            Controls.Add(listLog);
            timerClock.Interval = 1000;
            timerClock.Tick += timerClock_Tick;
            FormClosed += delegate { Application.Exit(); };
        }

        /// <summary>タイトル</summary>
        public string Title
        {
            get { return Text; }
            set { Text = value; }
        }

        /// <summary>コンソール画面の表示と時計の開始</summary>
        public void StartOnline(bool isServer)
        {
            lastMinute = DateTime.Now.Minute;
            Show();
            timerClock.Start();
        }

        private void timerClock_Tick(object sender, EventArgs e)
        {
            if (DateTime.Now.Minute == lastMinute) { return; }
            lastMinute = DateTime.Now.Minute;
            if (TimeChanged != null) { TimeChanged(this, EventArgs.Empty); }
        }

        //*************************************************
        //* メッセージ表示（どのスレッドからも呼べる）
        //*************************************************
        public void Display(string message)
        {
            DisplayMessage(message);
        }
        public void DisplayMessage(string message)
        {
            string line = DateTime.Now.ToString("HH:mm:ss ") + message;
            if (line.Length > OnlineDefine.Display.MaxLength && OnlineDefine.Display.MaxLength > 0)
            {
                line = line.Substring(0, OnlineDefine.Display.MaxLength);
            }
            if (IsHandleCreated && InvokeRequired)
            {
                BeginInvoke(new Action<string>(AddLine), line);
                return;
            }
            AddLine(line);
        }
        public void DisplayError(string message, Exception ex)
        {
            Bf.Errorlog(ex, message);
            DisplayMessage(message + " : " + ex.Message);
        }

        private void AddLine(string line)
        {
            listLog.Items.Add(line);
            while (OnlineDefine.Display.MaxCount > 0 && listLog.Items.Count > OnlineDefine.Display.MaxCount)
            {
                listLog.Items.RemoveAt(0);
            }
            listLog.TopIndex = listLog.Items.Count - 1;
        }

        //*************************************************
        //* データ保存フォルダ（Option ini [Folder]）
        //*************************************************
        public string GetCompanyFolder() { return GetFolder("Company"); }
        public string GetShopFolder() { return GetFolder("Shop"); }
        public string GetGoodsFolder() { return GetFolder("Goods"); }
        public string GetGoodsMenuFolder() { return GetFolder("GoodsMenu"); }
        public string GetScreenFolder() { return GetFolder("Screen"); }
        public string GetEtcFolder() { return GetFolder("Etc"); }

        private string GetFolder(string name)
        {
            return Bf.LocalPath(Bf.GetSetting("Folder", name, Bf.DataFolder + "\\" + name, Bf.Optionini));
        }
    }
}
