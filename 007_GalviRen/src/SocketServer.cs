/*
 * Runs a TCP listener: it reads settings to pick one IPv4 address, binds and listens on it, then
 * starts a background thread that loops on asynchronous accepts. SocketEvent paces that loop. It
 * is reset before each BeginAccept and set in the accept callback, so only one accept is pending
 * at a time. Each accepted connection gets a Sockets object whose buffer is filled by repeated
 * receives, and each completed read is handed to ReceiveEdit. ListenerTerminate uses the thread
 * and socket that ListenerStart creates, so it expects ListenerStart to have run first.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using GalviRen;
using GalviRen.Common;
namespace GalviRen
{
	//Server
	public class SocketServer
	{
		//接続待機Socket
		private Socket Sock;
		/// <summary>
		/// Static, so every instance and other code share the value last read from the "code"
		/// setting (default 0).
		/// </summary>
		public static System.Int32 OnlineCode = 0;

		private String _myPort = "";
		private String _myAddress = "";

		/// <summary>
		/// Starts unsignaled; the accept loop blocks on it until the accept callback signals.
		/// </summary>
		private ManualResetEvent SocketEvent = new ManualResetEvent(false);

		private Thread tMain;
		//****************************************
		//Listenerスレッド起動メソッド
		//****************************************
		public void ListenerStart(String port)
		{

			try
			{

				OnlineCode = GalviRen.Common.Bf.GetSetting("Server Socket", "code", 0, GalviRen.Common.Bf.Systemini);
				if (OnlineCode == 3)
				{
					OnlineDefine.Console.DisplayMessage("");
					OnlineDefine.Console.DisplayMessage("コード体系:EBCDIC");
				}

				//IP設定方法を取得
				Int32 mode = GalviRen.Common.Bf.GetSetting("Server Socket", "mode", 0, GalviRen.Common.Bf.Systemini);

				//IP取得
				IPHostEntry myAdr = Dns.GetHostEntry(Dns.GetHostName());

				IPAddress getip = null;
				// Mode 0 binds the first IPv4 address of the host, 1 binds loopback, 2 binds the
				// configured address; any other value prints an error and returns without creating
				// a socket or thread.
				switch (mode)
				{
					case 0: //全て

						for (Int32 cnt = 0; cnt < myAdr.AddressList.Length; ++cnt)
						{
							if (myAdr.AddressList[cnt].AddressFamily == AddressFamily.InterNetwork)
							{
								getip = myAdr.AddressList[cnt];
								if (getip == null)
								{
									return;
								}
								Sock = new Socket(
										AddressFamily.InterNetwork,
										SocketType.Stream,
										ProtocolType.Tcp);
								OnlineDefine.MyIpAddress = getip.ToString();
								_myAddress = getip.ToString();
								_myPort = port;
								Sock.Bind(new IPEndPoint(getip, System.Convert.ToInt32(_myPort)));
								// The backlog comes from the "listener" setting, default "10"; the
								// next message reads the same setting again only to display it.
								Sock.Listen(
									System.Convert.ToInt32(GalviRen.Common.Bf.GetSetting(
										"Server Socket", "listener", "10", GalviRen.Common.Bf.Systemini)));
								OnlineDefine.Console.DisplayMessage(
										"Listener IpAddress:" + _myAddress + " ( Port:" + _myPort + " )");
								OnlineDefine.Console.DisplayMessage(
										"Listener WaitingQueue = " + System.Convert.ToInt32(
											GalviRen.Common.Bf.GetSetting(
												"Server Socket", "listener", "10", GalviRen.Common.Bf.Systemini)));
								tMain = new Thread(new ThreadStart(ListenerAcceptWaiting));
								// A background thread does not keep the process alive at shutdown.
								tMain.IsBackground = true;
								tMain.Name = "Listener Thread " + _myAddress + " (" + _myPort + ")";
								tMain.Start();
								// Leaves the for loop after the first IPv4 match, so later
								// addresses are never bound; the break below leaves the switch.
								break;
							}

						}

						// With no IPv4 address in the list, nothing is bound and no thread starts.
						break;


					case 1: //LoopBack

						getip = new IPAddress(IPAddress.Loopback.GetAddressBytes());
						if (getip == null)
						{
							return;
						}
						Sock = new Socket(
							AddressFamily.InterNetwork,
							SocketType.Stream,
							ProtocolType.Tcp);
						OnlineDefine.MyIpAddress = getip.ToString();
						_myAddress = getip.ToString();
						_myPort = port;
						Sock.Bind(new IPEndPoint(getip, System.Convert.ToInt32(_myPort)));
						Sock.Listen(
							System.Convert.ToInt32(GalviRen.Common.Bf.GetSetting(
								"Server Socket", "listener", "10", GalviRen.Common.Bf.Systemini)));
						OnlineDefine.Console.DisplayMessage(
								"Listener IpAddress:" + _myAddress + " ( Port:" + _myPort + " )");
						OnlineDefine.Console.DisplayMessage(
								"Listener WaitingQueue = " + System.Convert.ToInt32(
									GalviRen.Common.Bf.GetSetting(
										"Server Socket", "listener", "10", GalviRen.Common.Bf.Systemini)));
						tMain = new Thread(new ThreadStart(ListenerAcceptWaiting));
						tMain.IsBackground = true;
						tMain.Name = "Listener Thread " + _myAddress + " (" + _myPort + ")";
						tMain.Start();

						break;

					case 2: //指定IP
						String ip =
							GalviRen.Common.Bf.GetSetting("Server Socket", "ipaddress", "", GalviRen.Common.Bf.Systemini);
						Boolean foundip = false;

						for (Int32 cnt = 0; cnt < myAdr.AddressList.Length; ++cnt)
						{
							if (myAdr.AddressList[cnt].AddressFamily == AddressFamily.InterNetwork)
							{
								getip = myAdr.AddressList[cnt];
								if (getip.ToString() == ip)
								{
									foundip = true;
									break;
								}
							}

						}
						// Without a match, getip still holds the last IPv4 address scanned, so
						// after this warning that address is bound; with no IPv4 address at all it
						// stays null and the method returns below.
						if (!foundip)
						{
							OnlineDefine.Console.DisplayMessage("");
							OnlineDefine.Console.DisplayMessage("");
							OnlineDefine.Console.DisplayMessage("");
							OnlineDefine.Console.DisplayMessage("指定されたアドレス " + ip + " が見つかりませんでした。");
							OnlineDefine.Console.DisplayMessage("");
							OnlineDefine.Console.DisplayMessage("");
							OnlineDefine.Console.DisplayMessage("");
						}
						if (getip == null)
						{
							return;
						}
						Sock = new Socket(
							AddressFamily.InterNetwork,
							SocketType.Stream,
							ProtocolType.Tcp);
						OnlineDefine.MyIpAddress = getip.ToString();
						_myAddress = getip.ToString();
						_myPort = port;
						Sock.Bind(new IPEndPoint(getip, System.Convert.ToInt32(_myPort)));
						Sock.Listen(
							System.Convert.ToInt32(GalviRen.Common.Bf.GetSetting(
								"Server Socket", "listener", "10", GalviRen.Common.Bf.Systemini)));
						OnlineDefine.Console.DisplayMessage(
								"Listener IpAddress:" + _myAddress + " ( Port:" + _myPort + " )");
						OnlineDefine.Console.DisplayMessage(
								"Listener WaitingQueue = " + System.Convert.ToInt32(
									GalviRen.Common.Bf.GetSetting(
										"Server Socket", "listener", "10", GalviRen.Common.Bf.Systemini)));
						tMain = new Thread(new ThreadStart(ListenerAcceptWaiting));
						tMain.IsBackground = true;
						tMain.Name = "Listener Thread " + _myAddress + " (" + _myPort + ")";
						tMain.Start();
						break;
					default: // エラー
						OnlineDefine.Console.DisplayMessage("");
						OnlineDefine.Console.DisplayMessage("リスナーモードが不正です。Value=" + mode);
						OnlineDefine.Console.DisplayMessage("");
						return;


				}
			}
			catch (Exception ex)
			{
				// DNS, bind, listen and number-conversion failures all end here, leaving the
				// listener unstarted.
				OnlineDefine.Console.DisplayError("ListenerStart", ex);
			}
		}

		//****************************************
		//受信応答待ちループ
		//****************************************
		private void ListenerAcceptWaiting()
		{
			OnlineDefine.Console.DisplayMessage("Listener Thread Start." + _myPort);

			while (true)
			{
				try
				{
					// Reset must come before BeginAccept; resetting afterwards could clear a Set
					// from a callback that already ran, and WaitOne would then block forever.
					SocketEvent.Reset();
					Sock.BeginAccept(
						new AsyncCallback(ListenerConnectRequest), Sock);

					SocketEvent.WaitOne();


				}
				catch (SocketException socketEx)
				{
					// The error is logged and the loop issues a new accept.
					OnlineDefine.Console.DisplayError(
						"ListenerAcceptWaiting:Winsock ErrorCode:" + socketEx.ErrorCode.ToString(), socketEx);
				}
				catch (ThreadAbortException)
				{
				}
				catch (Exception ex)
				{
					OnlineDefine.Console.DisplayError("ListenerAcceptWaiting", ex);
				}
			}

		}

		//***************************************
		//受信応答待ち
		//***************************************
		private void ListenerConnectRequest(IAsyncResult ar)
		{

			try
			{
				// Signals first so the loop can post the next accept while this connection is set
				// up, even if EndAccept throws.
				SocketEvent.Set();

				// AsyncState is the listening socket passed to BeginAccept.
				Socket tmpSock = (Socket)ar.AsyncState;
				Socket wkSocket = tmpSock.EndAccept(ar);
				if (OnlineDefine.Display.Connection == 1)
				{
					OnlineDefine.Console.Display(wkSocket.RemoteEndPoint.ToString()
						+ Global.SplitChar + "Connect");
				}

				if (OnlineDefine.Display.ConnectionLog == 1)
				{
					Bf.Putfile(Bf.EventType.NOMAL_FLG, wkSocket.RemoteEndPoint.ToString()
						+ Global.SplitChar + "Connect");
				}

				//送受信用socket情報作成
				Sockets myRcvSkt = new Sockets();
				//送受信用socket情報にsocket設定が済んだら代入可能になる
				myRcvSkt.WorkSockets = wkSocket;


				// Starts the receive chain for this connection, with the Sockets object carried as
				// state to ReceiveCallback.
				wkSocket.BeginReceive(myRcvSkt.Buffer, 0, Sockets.BufferSize, 0,
					new AsyncCallback(ReceiveCallback), myRcvSkt);

			}
			catch (SocketException socketEx)
			{
				OnlineDefine.Console.DisplayError(
					"ListenerConnectRequest:Winsock ErrorCode:" + socketEx.ErrorCode.ToString(), socketEx);
			}
			catch (ObjectDisposedException)
			{
				// but not an error
			}
			catch (Exception ex)
			{
				OnlineDefine.Console.DisplayError("ListenerConnectRequest", ex);
			}
		}

		//*******************************************
		//Listenerスレッド終了
		//*******************************************
		public void ListenerTerminate()
		{
			try
			{
				// Aborts the accept loop, then waits at most one second for it to finish before
				// closing the socket.
				if (tMain.IsAlive)
				{
					tMain.Abort();
					tMain.Join(1000);
				}
				// Closing completes any pending accept, which then ends in the
				// ObjectDisposedException catch above.
				Sock.Close();
				OnlineDefine.Console.DisplayMessage("Listener Thread Terminate:Normal." + _myPort);

			}
			catch (Exception ex)
			{
				OnlineDefine.Console.DisplayError("Listener Thread Terminate", ex);
			}
		}


		//データ取得
		private void ReceiveCallback(IAsyncResult ar)
		{
			Sockets myRcvSkt = (Sockets)ar.AsyncState;
			Socket wkSocket = myRcvSkt.WorkSockets;

			try
			{
				// ReceiveEdit completes the read and processes the buffer; a return of 9 stops the
				// chain for this connection.
				Int32 myReadSize = myRcvSkt.ReceiveEdit(ar);

				if (myReadSize == 9)
				{ // 終了の場合。
					return;
				}

				// Reuses the same buffer from offset 0, so ReceiveEdit must be done with the
				// previous data before this read overwrites it.
				wkSocket.BeginReceive(
					myRcvSkt.Buffer,
					0,
					Sockets.BufferSize,
					SocketFlags.None,
					new AsyncCallback(ReceiveCallback),
					myRcvSkt);
			}
			catch (SocketException)
			{
			}
			catch (Exception ex)
			{
				// Other errors are logged with the remote endpoint, and receiving stops for this
				// connection.
				OnlineDefine.Console.DisplayError(wkSocket.RemoteEndPoint.ToString()
					+ Global.SplitChar + "ReadCallback", ex);
			}
		}
	}
}
