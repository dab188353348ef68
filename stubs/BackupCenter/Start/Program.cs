// The start of the backup centre stand-in (BackupCenter.cs beside it): it sets up what Bs000s needs as
// Program does for the server (the data folder named in Happycat21.ini, its System.ini, a console
// window), listens on System.ini [Backup Center] port and runs until the window is closed.
using System;
using System.Windows.Forms;
using GalviRen;
using GalviRen.Common;
using GalviRen.Server;

static class Program
{
    [STAThread]
    static void Main()
    {
        string common = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
        Bf.DataFolder = Bf.GetSetting("DataFolder", "iFPos Ver2.1.0.0", common + "\\iFPos", common + "\\Happycat21.ini");
        Bf.Systemini = Bf.DataFolder + "\\Server\\System.ini";
        OnlineDefine.Console = new SConsole();
        OnlineDefine.Console.Title = "Backup Center";
        OnlineDefine.Console.StartOnline(true);
        new BackupCenter().Start();
        OnlineDefine.Console.DisplayMessage("Backup Center Start.Port=" + Bf.GetSetting("Backup Center", "port", 7780, Bf.Systemini));
        Application.Run(OnlineDefine.Console);
    }
}
