/*
 * Holds the online settings in static fields and starts the socket side of the program once at
 * startup. OnlineInitialize resolves the primary and secondary addresses and ports from
 * Bf.Systemini. These come from the machine's first IPv4 address, from loopback, or from explicit
 * entries. It then works out the listening ports, resets the Display flags, opens the SConsole
 * window and starts one or two SocketServer listeners. Other code reads the static fields it
 * fills, such as SecondaryIpAddress and SecondaryPort in OnlineExec, so OnlineInitialize has to
 * run before any request is sent.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

using GalviRen.Common;

namespace GalviRen
{
	/// <summary>
	/// OnlineDefine の概要の説明です。
	/// </summary>
	public class OnlineDefine
	{
		#region フィールド定義

		// オンラインデバグ機能ＦＬＧ
        public static bool DebugErrorSend = false;       // エラー発生フラグ
        public static bool DebugDelay     = false;       // ディレイテストフラグ
        public static bool DebugWatch     = false;       // 時間計測フラグ

        public static object ArrivedMethod = null;
		/// <summary>
		/// Filled by OnlineInitialize. Each address is the local IPv4 address, loopback, or the
		/// System.ini entry, depending on the Local and mode settings.
		/// </summary>
		public static string PrimaryIpAddress   ;        			// プライマリＩＰ設定
		public static string PrimaryPort        ;        			// プライマリポート設定

        /// <summary>
        /// The secondary pair is the one OnlineExec passes to SocketClient for every request.
        /// </summary>
        public static string SecondaryIpAddress;        			// セカンダリＩＰ設定
        public static string SecondaryPort     ;        			// セカンダリポート設定

		public static string MyIpAddress;        					// サーバーＩＰ設定
        /// <summary>
        /// Listening port for Server; it may have the current minutes and seconds added when
        /// portSetting is 1.
        /// </summary>
        public static string MyPort     ;        					// クライアントポート設定
        /// <summary>
        /// Optional second listening port; an empty string means Server2 is not created.
        /// </summary>
        public static string MyPort2    ;        					// クライアントポート２設定

        public static string FTPAddress         ;
        public static string FTPUser            ;
        public static string FTPPassword        ;

		/// <summary>
		/// Server is always created by a successful OnlineInitialize; Server2 is created only when
		/// port2 is configured.
		/// </summary>
		public static SocketServer Server;
		public static SocketServer Server2;

		/// <summary>
		/// Keeps this default only when the Client Socket section gives no Port.
		/// </summary>
		public static string RequestPort = "7788"; 					// その都度設定ファイルより取得
		public static OnlineDefine.StructDisplay Display = new StructDisplay(); 	// デフォルトは全て０

        public static SConsole Console;

        /// <summary>端末区分（CSLogin.Terminal）</summary>
        public class Terminal
        {
            /// <summary>
            /// Terminal code 1 marks processing done inside the server itself.
            /// </summary>
            public const int Task = 1;          // サーバー内部の処理
        }

		#endregion

		#region メソッド定義

		/// <summary>
		/// オンラインの初期化処理
		/// </summary>
		/// <param name="isServer"></param>
		/// <returns></returns>
		public static bool OnlineInitialize(bool isServer)
		{
			try
			{
                // An empty Local entry selects the numeric "Server Socket" mode switch; any other
                // value falls through to the YES/NO choice in the else branch.
                if(Bf.GetSetting("System", "Local", "", Bf.Systemini).ToUpper() == "")
                {
					int mode = Bf.GetSetting("Server Socket", "mode", 0, Bf.Systemini);				// サーバーネットワーク設定
					
					// Default
					IPHostEntry localHost = Dns.GetHostEntry(Dns.GetHostName());
					IPAddress hostIP = null;
					// Takes the first InterNetwork (IPv4) entry in the host's address list and
					// ignores IPv6 entries; hostIP stays null if none is found.
					for (int i = 0; i < localHost.AddressList.Length; i++)
					{

					    if (localHost.AddressList[i].AddressFamily == AddressFamily.InterNetwork)
					    {
					        hostIP = localHost.AddressList[i];
					        break;
					    }
					}
									
					switch(mode)
					{
						case 0:				// System.ini default
							PrimaryIpAddress = hostIP.ToString();
							PrimaryPort      = Bf.GetSetting("System", "primary port",   "4012", Bf.Systemini);
							SecondaryIpAddress = hostIP.ToString();
							SecondaryPort      = Bf.GetSetting("System", "secondary port",   "4012", Bf.Systemini);
							break;
						case 1:				// Default loopback
							hostIP = new IPAddress( IPAddress.Loopback.GetAddressBytes() );
							PrimaryIpAddress = hostIP.ToString();
							PrimaryPort      = Bf.GetSetting("System", "primary port",   "4012", Bf.Systemini);
							SecondaryIpAddress = hostIP.ToString();
							SecondaryPort      = Bf.GetSetting("System", "secondary port",   "4012", Bf.Systemini);
							break;
						case 2:				// System.ini 設定値
							PrimaryIpAddress   = Bf.GetSetting("System", "primary ipaddress",   "127.0.0.1", Bf.Systemini);
							PrimaryPort        = Bf.GetSetting("System", "primary port",        "4012", Bf.Systemini);
							SecondaryIpAddress = Bf.GetSetting("System", "secondary ipaddress", "127.0.0.1", Bf.Systemini);
							SecondaryPort      = Bf.GetSetting("System", "secondary port",      "4012", Bf.Systemini);
							break;
						// Any other mode value is logged and initialization stops with false
						// before any listener or console is created.
						default :
							Bf.Putfile(Bf.EventType.ERROR,"");
							Bf.Putfile(Bf.EventType.ERROR,"オンラインモードが不正です。Value=" + mode);
							Bf.Putfile(Bf.EventType.ERROR,"");
							return false;
					}
				}
				else
				{
					// "YES", in any letter case, uses the local IPv4 address for both servers.
					// Unlike mode 0 above, the addresses stay unset here when no IPv4 address
					// exists.
					if(Bf.GetSetting("System", "Local", "YES", Bf.Systemini).ToUpper() == "YES") //YES
					{
						// Default
						IPHostEntry localHost = Dns.GetHostEntry(Dns.GetHostName());
						IPAddress hostIP = null;
						for (int i = 0; i < localHost.AddressList.Length; i++)
						{
							if (localHost.AddressList[i].AddressFamily == AddressFamily.InterNetwork)
							{
								hostIP = localHost.AddressList[i];
								break;
							}
						}

						if(hostIP != null)
						{
							PrimaryIpAddress = hostIP.ToString();
							PrimaryPort      = Bf.GetSetting("System", "primary port",   "4012", Bf.Systemini);
							SecondaryIpAddress = hostIP.ToString();
							SecondaryPort      = Bf.GetSetting("System", "secondary port",   "4012", Bf.Systemini);
						}
					}
					else //NO
					{
						// 現行定義
						PrimaryIpAddress   = Bf.GetSetting("System", "primary ipaddress",   "127.0.0.1", Bf.Systemini);
						PrimaryPort        = Bf.GetSetting("System", "primary port",        "4012", Bf.Systemini);
						SecondaryIpAddress = Bf.GetSetting("System", "secondary ipaddress", "127.0.0.1", Bf.Systemini);
						SecondaryPort      = Bf.GetSetting("System", "secondary port",      "4012", Bf.Systemini);
					}
				}

                #region サーバーポート設定

                // 0 keeps the configured port fixed; 1 offsets it by the current time, as
                // described below.
                int customPort = Bf.GetSetting("Server Socket","portSetting", 0, Bf.Systemini);						// サーバーＰＯＲＴ設定

                MyPort = Bf.GetSetting("Server Socket", "port", "7788", Bf.Systemini);

				//customPort -> 0:固定ポート 1:ポートに時刻（分秒）をたす
                if(customPort == 1)
                {
                    // Example: if port is 7788 and Bf.SysTimeMMSS returns 1230, MyPort becomes
                    // "9018". The "0000" format pads smaller results to four digits.
                    MyPort = (Bf.ToInt32(MyPort) + Bf.SysTimeMMSS()).ToString("0000");
				}

                MyPort2 = Bf.GetSetting("Server Socket", "port2","",Bf.Systemini);
				// The same time offset is applied to port2 only when one is configured.
				if(MyPort2 != "")
				{
					if(customPort == 1)
					{
                        MyPort2 = (Bf.ToInt32(MyPort2) + Bf.SysTimeMMSS()).ToString("0000");
					}
				}

                RequestPort = Bf.GetSetting("Client Socket", "Port", RequestPort, Bf.Systemini);
                #endregion

                #region コンソール画面

                // Turns off all console and log packet display for send/receive, server-to-client
                // and connection traffic. The size and count limits are set to 256.
                Display.SendReceive = 0;
                Display.SendReceiveLog = 0;
                Display.SToC = 0;
                Display.SToCLog = 0;
                Display.Connection = 0;
                Display.ConnectionLog = 0;
                Display.MaxLength = 256;
                Display.MaxCount = 256;

                // The console is started before the listeners so that it exists when they run.
                Console = new SConsole();
                Console.StartOnline(isServer);

                // The second listener starts before the main one when port2 is set.
                if(MyPort2 != "")
                {
                    Server2 = new SocketServer();
                    Server2.ListenerStart(MyPort2);
                }

                Server = new SocketServer();
                Server.ListenerStart(MyPort);

                // Builds the port part of the title, for example "7788/7789" when both ports are
                // set, or just "7788" otherwise.
                string port = "";

                if(MyPort != "")
                {
                    port = MyPort;
                }

                if(MyPort2 != "")
                {
                    if(port != "")  port = port + "/";
                    port = port + MyPort2;
                }

                Console.Title = Console.Text + " (" + MyIpAddress + " : " + port  + ")";

                #endregion

                return true;
			}
			catch(Exception ex)
			{
				// Any exception during setup is logged, and the result of Bf.Errorlog becomes the
				// return value.
				return Bf.Errorlog(ex);
			}
		}

		#endregion

		#region 構造体定義

		/// <summary>
		/// The fields are Int16, and their comments give 0/1/2 as the display levels.
		/// OnlineInitialize sets every level to 0.
		/// </summary>
		public struct StructDisplay
		{
			/// <summary>パケットコンソール画面送信受信表示　０／１／２</summary>
			public Int16 SendReceive          ;
			
			/// <summary>パケットログファイル送信受信表示　０／１／２</summary>			
			public Int16 SendReceiveLog     ;
			
			/// <summary>パケットコンソール画面通信表示実行サーバ　０／１／２</summary>				
			public Int16 SToC               ;
			
			/// <summary>パケットログファイル通信表示実行サーバ　０／１／２</summary>					
			public Int16 SToCLog            ;
			
			/// <summary>パケットコンソール画面コネクション表示　０／１／２</summary>
			public Int16 Connection            ;
			
			/// <summary>パケットログファイルコネクション表示　０／１／２</summary>
			public Int16 ConnectionLog         ;
			
			/// <summary>パケット送受信サイズ制限値（ＭＡＸ３００）　ｘ＊１０２４</summary>
			public Int16 MaxLength             ;
			
			/// <summary>パケット送受信処理件数制限値（ＭＡＸ３００）</summary>
			public Int16 MaxCount              ;
		}

		#endregion
	}

    /// <summary>
    /// イベントクラス
    /// </summary>
    public class DataArrivedEventArgs : EventArgs
    {
        public Sockets Sockets;
        public StringBuilder ArrivalData;

        /// <summary>
        /// Both references are stored as given, so handlers see the same StringBuilder the sender
        /// filled.
        /// </summary>
        public DataArrivedEventArgs(Sockets sockets, StringBuilder arrivalData)
        {
            this.Sockets = sockets;
            ArrivalData = arrivalData;
        }
    }

}
