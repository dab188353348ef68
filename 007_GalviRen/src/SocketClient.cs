/*
 * Runs one TCP request and reply exchange with a server using the Socket Begin/End asynchronous
 * calls, and turns each step into a blocking wait or an OnlineAction event. ConnectStart, Send and
 * Receive start the asynchronous operations, and their callbacks set ConnectDone, SendDone
 * together with the static LockDone, and ReceiveDone. The Online* methods reset each event, start
 * the step and wait on it before moving to the next. The Status flag is shared by all of them and
 * holds the outcome of the latest step. Text replies are split at "/LF" and end at "/EOT", while a
 * reply starting with '#' carries a header, a 15-byte length field and a binary payload.
 */
using System;
using System.Threading;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Collections;


namespace GalviRen
{
	/// <summary>
	/// ソケットクライアントコンポーネント
	/// </summary>
	public class SocketClient
	{
		//ソケット
		public Socket Sock;
		//同期のためのパラメータ設定
		public static ManualResetEvent LockDone = new ManualResetEvent( false );
		/// <summary>
		/// Each event is reset by the caller before its operation starts and set by the matching
		/// callback or catch block. The three instance events are per client, but LockDone above is
		/// static, so one LockDone is shared by every SocketClient instance and a Reset in one
		/// client affects waiters in another.
		/// </summary>
		public ManualResetEvent ConnectDone = new ManualResetEvent( false );
		public ManualResetEvent SendDone = new ManualResetEvent( false );
		public ManualResetEvent ReceiveDone = new ManualResetEvent( false );
		/// <summary>
		/// 戻り値。True:正常,false:異常
		/// </summary>
		public bool Status = false;
		/// <summary>
		/// ステータスメッセージ
		/// </summary>
		public string  StatusMessage = "";

		/// <summary>
		/// データ送信のためのパラメータ設定
		/// </summary>
		private StringBuilder _sendData;
		/// <summary>
		/// Payload for OnlineBinary(object), filled by the byte[] constructor; the StringBuilder
		/// constructor fills _sendData instead.
		/// </summary>
		private byte[] _sendBinary;
		/// <summary>
		/// 実行モード。
		/// 0=同期(一括)
		/// 1=非同期(単純)
		/// 2=非同期(バッファリング)
		/// </summary>
		private int _runMode = 1;
		/// <summary>
		/// ReceiveCallback reads this only in text mode. OnlineSecondary, OnlineBinary and
		/// OnlineSendBinary set it to 0 and leave it at 0 after they return, so a later Online call
		/// also runs in mode 0.
		/// </summary>
		public int RunMode
		{ get{ return _runMode; }
		  set{ _runMode = value; }
		}
		//通信制御関連
		private string _ipaddress = "";
		private string _port = "";
		/// <summary>
		/// These counters carry one receive across many ReceiveCallback calls. Receive resets
		/// _recvCount, and the first chunk, when _recvCount is 0, sets _textMode and, for binary
		/// replies, the three lengths. Only one receive per instance can therefore be in progress
		/// at a time.
		/// </summary>
		private long _recvCount = 0;
		private bool _textMode = true;
		private int _textLength = 0;
		private int _allLength = 0;
		private int _recvLength = 0;
		/// <summary>
		/// The decoder is stateful, so a UTF-8 character split between two chunks is completed when
		/// the next chunk arrives. Receive replaces it so bytes left over from an earlier reply are
		/// not carried forward.
		/// </summary>
		private System.Text.Decoder _decoder = System.Text.Encoding.UTF8.GetDecoder();




		/// <summary>
		/// コンストラクタ
		/// </summary>
		public SocketClient()
		{
		}
		/// <summary>
		/// Stores the target and text payload for the thread entry points Online and
		/// OnlineSendOnly, which read only these fields.
		/// </summary>
		public SocketClient( string ipaddress , string port , System.Text.StringBuilder sendData )
		{
			_ipaddress = ipaddress;
			_port = port;
			_sendData = sendData;
		}
		/// <summary>
		/// Stores the target and byte payload that OnlineBinary(object) sends.
		/// </summary>
		public SocketClient( string ipaddress , string port , Byte[] sendData )
		{
			_ipaddress = ipaddress;
			_port = port;
			_sendBinary = sendData;
		}
		/// <summary>
		/// 接続処理
		/// </summary>
		/// <param name="ipaddress">送信先IPアドレス</param>
		/// <param name="port">送信先ポート</param>
		/// <returns>実行結果 True:成功,False:失敗</returns>
		public bool ConnectStart(string ipaddress, string port)
		{
			OnlineActionEventArgs action = new OnlineActionEventArgs();
			try
			{
				//送信するためのIPEndPointを作成
				IPAddress ipAddress = System.Net.IPAddress.Parse(ipaddress);
				IPEndPoint ipEnd = new IPEndPoint( ipAddress , Int32.Parse(port) );
				_ipaddress = ipaddress;
				_port = port;

				//アドレスファミリ、ソケットの種類、プロトコルの種類を指定して、
				//Socketインスタンスを作成
				Sock = new System.Net.Sockets.Socket(
					System.Net.Sockets.AddressFamily.InterNetwork ,
					System.Net.Sockets.SocketType.Stream ,
					System.Net.Sockets.ProtocolType.Tcp
				);
				// Reset before BeginConnect so that the wait below sees only this attempt's
				// completion and not one left from an earlier connect.
				ConnectDone.Reset();
				Sock.BeginConnect( ipEnd, new AsyncCallback( ConnectCallback), Sock );
				// These timeouts apply to the synchronous Send and Receive calls; Send and Receive
				// later overwrite them with 1000 and 2000 milliseconds.
				Sock.SendTimeout = 3000;
				Sock.ReceiveTimeout = 3000;
				int buffersize = Sock.SendBufferSize;
				//リモート・ホストへの接続を待つ
				bool ret = ConnectDone.WaitOne(3000,false);
				// A timeout leaves Status false, but ConnectCallback may still run later and set
				// it true. Status is the only success signal; ret is used only to raise the error
				// event.
				if (! ret){
					Status = false;
					//オンラインイベント
					SendEvent( OnlineActionEventArgs.Type.Error , "" , null , null , 0 , 0 , "","サーバーコンピュータに接続できませんでした。\r\n(サーバーコンピュータが準備できていないか又はこのコンピュータの通信先設定の不正が考えられます。)");
				}
				// The Initialized event is raised after the wait whether or not the connection
				// succeeded, so handlers must check the preceding Error event or Status.
				if ( OnlineAction != null )
				{
					action.Action = OnlineActionEventArgs.Type.Initialized;
					action.Gaidance = "" ;
					action.Data = "" ;
					action.Length = 0 ;
					OnlineAction( this , action );
				}
			}
			catch(Exception ex)
			{
				// Status takes the value returned by the error-log call rather than being forced
				// to false.
				Status = GalviRen.Common.Bf.Errorlog( ex , "SocketClient.ConnectStart");
				//オンラインイベント
				SendEvent( OnlineActionEventArgs.Type.Error , "" , null , null , 0 , 0 , "","サーバーコンピュータに接続できませんでした。\r\n(サーバーコンピュータが準備できていないか又はこのコンピュータの通信先設定の不正が考えられます。)");
			}
			return Status;
		}

		/// <summary>
		/// Runs on the thread that completes the connect. Status is set here, and ConnectStart
		/// reads it after the wait returns.
		/// </summary>
		private void ConnectCallback(IAsyncResult ar){
			OnlineActionEventArgs action = new OnlineActionEventArgs();
			try{
				Socket sock = (Socket)ar.AsyncState;
				sock.EndConnect(ar);
				Status = true;
				//失敗した際の処理
			}catch (SocketException wsakey)
			{
				// Codes 10060 and 10061 only write a debug line and set Status false; any other
				// socket error code goes through the error log, whose return value becomes Status.
				if (wsakey.ErrorCode == 10060)
				{
					//このエラーの場合エラーログを出力しません。
					GalviRen.Common.Bf.Putfile(GalviRen.Common.Bf.EventType.Debug, "接続エラー(Server->Client).Connection Error." + _ipaddress + ":" + _port + ".Code=" + wsakey.ErrorCode );
					Status = false;
				}
				else
				{
					if (wsakey.ErrorCode == 10061)
					{
						GalviRen.Common.Bf.Putfile(GalviRen.Common.Bf.EventType.Debug, "接続エラー(Server->Client).Connection Error." + _ipaddress + ":" + _port + ".Code=" + wsakey.ErrorCode );
						Status = false;
					}
					else
					{
						Status = GalviRen.Common.Bf.Errorlog( wsakey , "SocketClient.Winsock ErrorCode:" + wsakey.ErrorCode );
					}
				}
				//オンラインイベント
				SendEvent( OnlineActionEventArgs.Type.Error , "" , null , null , 0 , 0 , "" , "サーバーコンピュータに接続できませんでした。\r\n(サーバーコンピュータが準備できていないか又はこのコンピュータの通信先設定の不正が考えられます。)" );
			}
			catch(Exception ex)
			{
				//エラーを受け取る
				Status = GalviRen.Common.Bf.Errorlog(ex , "SocketClient.ConnectCallback");
				//オンラインイベント
				SendEvent( OnlineActionEventArgs.Type.Error , "" , null , null , 0 , 0 , "","サーバーコンピュータに接続できませんでした。\r\n(サーバーコンピュータが準備できていないか又はこのコンピュータの通信先設定の不正が考えられます。)");
			}
			finally
			{
				// Set in finally so that ConnectStart is released on success and on every failure
				// path, and never waits the full 3 seconds after a callback has already run.
				ConnectDone.Set();
			}
		}

		/// <summary>
		/// オンライン送受信を実行(戻り値の取得終了まで)
		/// </summary>
		/// <param name="ipaddress">接続先IPアドレス</param>
		/// <param name="port">接続先ポート</param>
		/// <param name="sendData">送信データ</param>
		/// <returns>実行結果 True:成功,False:失敗</returns>
		public bool OnlinePrimary( string ipaddress , string port , StringBuilder sendData , ref ArrayList response )
		{
			try
			{
				// A true Status is taken to mean the socket is still connected, so the connect
				// step is skipped and Sock is reused. This method never calls Disconnect, so the
				// connection stays open for the next call.
				if ( !Status )
				{
					//サーババーに接続
					ConnectStart( ipaddress , port );
					if ( ! Status )
					{
						StatusMessage = "サーバーコンピュータに接続できませんでした。\r\n(サーバーコンピュータが準備できていないか又はこのコンピュータの通信先設定の不正が考えられます。)";
						return Status = false;
					}
					Status = true;
				}

				// A new state object per call keeps buffered text and lines from an earlier reply
				// out of this one.
				GalviRen.Socketc ss = new Socketc();
				ss.ReceiveArray = new ArrayList(128);

				//データ送信
				SendDone.Reset();
				// Both events are waited on because SendCallback sets both; Send also sets both
				// when BeginSend throws, so these waits do not hang on a send that never started.
				LockDone.Reset();
				Send( sendData );
				SendDone.WaitOne();
				LockDone.WaitOne();

				ReceiveDone.Reset();
				//受信
				Receive( Sock , ss );
				ReceiveDone.WaitOne();
				// The run mode is not changed here. With the default mode 1, ReceiveCallback
				// clears the list after each Receive event, so lines reach the caller through
				// OnlineAction and response is handed back after those clears.
				response = ss.ReceiveArray;
				Status = true;
			}
			catch(Exception ex)
			{
				Status = GalviRen.Common.Bf.Errorlog(ex , "SocketClient.OnlinePrimary");
			}
			return Status;
		}
		/// <summary>
		/// オンライン送受信を実行(戻り値の複数取得)
		/// </summary>
		/// <param name="ipaddress">接続先IPアドレス</param>
		/// <param name="port">接続先ポート</param>
		/// <param name="sendData">送信データ</param>
		/// <returns>実行結果 True:成功,False:失敗</returns>
		public bool OnlineSecondary( string ipaddress , string port , StringBuilder sendData , ref ArrayList response )
		{
			try
			{
				// Mode 0 raises no per-line events and never clears the list, so every line of the
				// reply stays in response.
				_runMode = 0;
				if ( !Status )
				{
					//サーババーに接続
					ConnectStart( ipaddress , port );
					if ( ! Status )
					{
						StatusMessage = "サーバーコンピュータに接続できませんでした。\r\n(サーバーコンピュータが準備できていないか又はこのコンピュータの通信先設定の不正が考えられます。)";
						return Status = false;
					}
					Status = true;
				}
				LockDone.Reset();

				SendDone.Reset();
				//送信
				Send( sendData );
				SendDone.WaitOne();
				LockDone.WaitOne();
	
				//受信用の配列オブジェクトを作成
				GalviRen.Socketc ss = new Socketc();
				// The caller's list becomes the receive list itself, so it is filled in place and
				// must not be null when lines arrive.
				ss.ReceiveArray = response;
				//受信
				ReceiveDone.Reset();
				Receive( Sock , ss );
				ReceiveDone.WaitOne();

				//切断
				Disconnect();
				Status = true;
			}
			catch(Exception ex)
			{
				Status = GalviRen.Common.Bf.Errorlog(ex , "SocketClient.OnlineSecondary");
			}
			return Status;
		}
		/// <summary>
		/// オンライン送受信を実行(戻り値のバイナリ受信取得)
		/// </summary>
		/// <param name="ipaddress">接続先IPアドレス</param>
		/// <param name="port">接続先ポート</param>
		/// <param name="sendData">送信データ</param>
		/// <returns>実行結果 True:成功,False:失敗</returns>
		public bool OnlineBinary( string ipaddress , string port , StringBuilder sendData , ref byte[] recvText , ref byte[] recvData )
		{
			try
			{
				// Mode 0 is forced as in OnlineSecondary, although a '#' reply takes the binary
				// path, where the run mode is not read.
				_runMode = 0;
				if ( !Status )
				{
					//サーババーに接続
					ConnectStart( ipaddress , port );
					if ( ! Status )
					{
						StatusMessage = "サーバーコンピュータに接続できませんでした。\r\n(サーバーコンピュータが準備できていないか又はこのコンピュータの通信先設定の不正が考えられます。)";
						return Status = false;
					}
					Status = true;
				}
				LockDone.Reset();

				SendDone.Reset();
				//送信
				Send( sendData );
				SendDone.WaitOne();
				LockDone.WaitOne();
	
				//受信用の配列オブジェクトを作成
				GalviRen.Socketc ss = new Socketc();
				// ReceiveCallback replaces both arrays with new ones sized from the reply, so the
				// values passed in are not reused; the results are copied back to the ref
				// parameters after the receive.
				ss.ReceiveBinaryText = recvText;
				ss.ReceiveBinaryData = recvData;
				//受信
				ReceiveDone.Reset();
				Receive( Sock , ss );
				ReceiveDone.WaitOne();

				//切断
				Disconnect();
				// If the reply was text rather than '#' binary, the two arrays keep whatever the
				// caller passed in.
				recvText = ss.ReceiveBinaryText;
				recvData = ss.ReceiveBinaryData;
				Status = true;
			}
			catch(Exception ex)
			{
				Status = GalviRen.Common.Bf.Errorlog(ex , "SocketClient.OnlineSecondary");
			}
			return Status;
		}

		/// <summary>
		/// オンライン送信のみ(Binary転送)
		/// </summary>
		/// <param name="ipaddress">接続先IPアドレス</param>
		/// <param name="port">接続先ポート</param>
		/// <param name="sendText">送信Binary</param>
		/// <param name="response">応答data</param>
		/// <returns>実行結果 True:成功,False:失敗</returns>
		public bool OnlineSendBinary( string ipaddress , string port , ref byte[] sendText , ref ArrayList response)
		{
			try
			{
				if ( !Status )
				{
					// sendText is sent as is; unlike the StringBuilder overload, no "/EOT"
					// terminator is added, so the bytes must already hold whatever framing the
					// server expects.
					ConnectStart( ipaddress , port );
					if ( ! Status )
					{
						StatusMessage = "サーバーコンピュータに接続できませんでした。\r\n(サーバーコンピュータが準備できていないか又はこのコンピュータの通信先設定の不正が考えられます。)";
						return Status = false;
					}
					Status = true;
				}
				//受信用の配列オブジェクトを作成
				GalviRen.Socketc ss = new Socketc();
				ss.ReceiveArray = new ArrayList(128);

				// Set after the connect but before Receive; only the receive reads the run mode.
				_runMode = 0;
				SendDone.Reset();
				LockDone.Reset();
				// Send returns right after BeginSend, so success is known only once both events
				// have been set by SendCallback.
				Send( sendText );
				SendDone.WaitOne();
				LockDone.WaitOne();
				//受信
				ReceiveDone.Reset();
				Receive( Sock , ss );
				ReceiveDone.WaitOne();
				response = ss.ReceiveArray;
				Disconnect();
				Status = true;
			}
			catch(Exception ex)
			{
				Status = GalviRen.Common.Bf.Errorlog(ex , "SocketClient.SendBinary");
			}
			return Status;
		}


		/// <summary>
		/// オンライン送受信をマルチスレッド実行(受信データ有) 非同期処理
		/// </summary>
		/// <param name="obj"></param>
		public void Online( object obj )
		{
			// This and the next two entry points take an object argument they never read, so they
			// match the ParameterizedThreadStart shape. Received data leaves this method only
			// through OnlineAction events, because the state object is local.
			try
			{
				//サーババーに接続
				ConnectStart( _ipaddress , _port );
				if ( ! Status )
				{
					StatusMessage = "サーバーコンピュータに接続できませんでした。\r\n(サーバーコンピュータが準備できていないか又はこのコンピュータの通信先設定の不正が考えられます。)";
					return;
				}
				//データ送信
				LockDone.Reset();
				SendDone.Reset();
				Send( _sendData );
				SendDone.WaitOne();
				LockDone.WaitOne();
				if ( ! Status )
				{
					Disconnect();
					return;
				}
				//受信用の配列オブジェクトを作成
				GalviRen.Socketc ss = new Socketc();
				// With the default run mode 1, lines are delivered one event at a time and then
				// removed from this list.
				ss.ReceiveArray = new ArrayList(128);

				ReceiveDone.Reset();
				//受信
				Receive( Sock , ss );
				ReceiveDone.WaitOne();
				if ( ! Status )
				{
					Disconnect();
					return;
				}

				Disconnect();
				Status = true;
			}
			catch(Exception ex)
			{
				Status = GalviRen.Common.Bf.Errorlog(ex , "SocketClient.Online");
			}
		}
		/// <summary>
		/// オンライン送受信をマルチスレッド実行(受信データ：バイナリ) 非同期処理
		/// </summary>
		/// <param name="obj"></param>
		public void OnlineBinary( object obj )
		{
			try
			{
				//サーババーに接続
				ConnectStart( _ipaddress , _port );
				if ( ! Status )
				{
					StatusMessage = "サーバーコンピュータに接続できませんでした。\r\n(サーバーコンピュータが準備できていないか又はこのコンピュータの通信先設定の不正が考えられます。)";
					return;
				}
				//データ送信
				LockDone.Reset();
				SendDone.Reset();
				// Sends the byte payload from the byte[] constructor without adding a terminator;
				// a null payload fails inside Send and is reported through an Error event.
				Send( _sendBinary );
				SendDone.WaitOne();
				LockDone.WaitOne();
				if ( ! Status )
				{
					Disconnect();
					return;
				}
				//受信用の配列オブジェクトを作成
				GalviRen.Socketc ss = new Socketc();
				ss.ReceiveArray = new ArrayList(128);

				ReceiveDone.Reset();
				//受信
				Receive( Sock , ss );
				ReceiveDone.WaitOne();
				if ( ! Status )
				{
					Disconnect();
					return;
				}

				Disconnect();
				Status = true;
			}
			catch(Exception ex)
			{
				Status = GalviRen.Common.Bf.Errorlog(ex , "SocketClient.OnlineBinary");
			}
		}

		/// <summary>
		/// オンライン送信のみ(マルチスレッド実行(受信データ無)) 非同期処理
		/// </summary>
		/// <param name="obj"></param>
		public void OnlineSendOnly( object obj)
		{

			try
			{
				//サーババーに接続
				ConnectStart( _ipaddress , _port );
				if ( ! Status )
				{
					StatusMessage = "サーバーコンピュータに接続できませんでした。\r\n(サーバーコンピュータが準備できていないか又はこのコンピュータの通信先設定の不正が考えられます。)";
					return;
				}
				//データ送信
				LockDone.Reset();
				SendDone.Reset();
				// Status after the waits reflects SendCallback: a failed EndSend sets it from the
				// error log before the events are set.
				Send(_sendData);
				SendDone.WaitOne();
				LockDone.WaitOne();
				if ( ! Status )
				{
					Disconnect();
					return;
				}

				Disconnect();
				Status = true;
			}
			catch(Exception ex)
			{
				Status = GalviRen.Common.Bf.Errorlog(ex , "SocketClient.OnlineSendOnly");
			}
		}
		/// <summary>
		/// オンライン送信のみ(マルチスレッド実行(受信データ無)).シフトJIS非対応
		/// </summary>
		/// <param name="SendData">送信データ</param>
		/// <returns>実行結果 True:成功,False:失敗</returns>
		public bool Send( System.Text.StringBuilder SendData )
		{
			// Always appends the "/EOT" terminator that ReceiveCallback on the other side of this
			// protocol uses to find the end of a message.
			return Send( SendData , true );
		}
		/// <summary>
		/// オンライン送信のみ(マルチスレッド実行(受信データ無)).シフトJIS非対応
		/// </summary>
		/// <param name="SendData">送信データ</param>
		/// <param name="ControlCharacterSet">制御コードを使用するかどうか</param>
		/// <returns>実行結果 True:成功,False:失敗</returns>
		public bool Send( System.Text.StringBuilder SendData , bool ControlCharacterSet )
		{
			OnlineActionEventArgs action = new OnlineActionEventArgs();
			try
			{
				string Strings = SendData.ToString();
				Byte[] ByteSendData ;
				if ( ControlCharacterSet == true )
				{
					// For example, "ABC" becomes "ABC/EOT" and is encoded to 7 UTF-8 bytes.
					Strings += "/EOT" ;
				}
				ByteSendData = System.Text.Encoding.UTF8.GetBytes(Strings);
				Sock.SendTimeout = 1000;
				// The send buffer grows when it is smaller than the message. For example, a
				// 100000-byte message raises it to 100064 bytes, while a smaller message leaves it
				// unchanged.
				if ( Sock.SendBufferSize < ByteSendData.Length )
				{
					Sock.SendBufferSize = ByteSendData.Length + 64;
				}
				// The call returns before the data is sent. The returned Status is whatever it
				// held before the call, and completion is signalled only through SendCallback.
				Sock.BeginSend( ByteSendData , 0 , ByteSendData.Length , System.Net.Sockets.SocketFlags.None ,new AsyncCallback(SendCallback), Sock);

			}
			catch (Exception ex)
			{
				Status = GalviRen.Common.Bf.Errorlog(ex , "SocketClient.Send(StringBuilder SendData, bool ControlCharacterSet)");
				// Both events are set here so that a caller already waiting on them is released
				// when BeginSend itself fails.
				SendDone.Set();
				LockDone.Set();
				//オンラインイベント
				SendEvent( OnlineActionEventArgs.Type.Error , "" , null , null , 0 , 0 , "","サーバーコンピュータへの送信でエラーが発生しました。\r\n ("+ ex.Message + ")");
			}
			return Status;
		}
		/// <summary>
		/// オンライン送信のみ(マルチスレッド実行(受信データ無)).byte配列データ送信
		/// </summary>
		/// <param name="bytearray">送信データ(byte配列)</param>
		/// <returns>実行結果 True:成功,False:失敗</returns>
		public bool Send( Byte[] bytearray )
		{
			OnlineActionEventArgs action = new OnlineActionEventArgs();
			try
			{
				Sock.SendTimeout = 1000;
				if ( Sock.SendBufferSize < bytearray.Length )
				{
					// Same growth rule as the text overload: the buffer grows to the array length
					// plus 64 bytes only when it is smaller.
					Sock.SendBufferSize = bytearray.Length + 64;
				}
				Sock.BeginSend( bytearray , 0 , bytearray.Length , System.Net.Sockets.SocketFlags.None ,new AsyncCallback(SendCallback), Sock);

			}
			catch (Exception ex)
			{
				Status = GalviRen.Common.Bf.Errorlog(ex , "SocketClient.Send(byte[] bytearray");
				SendDone.Set();
				LockDone.Set();
				//オンラインイベント
				SendEvent( OnlineActionEventArgs.Type.Error , "" , null , null , 0 , 0 , "","サーバーコンピュータへの送信でエラーが発生しました。\r\n ("+ ex.Message + ")");
			}
			return Status;
		}

		/// <summary>
		/// 送信用コールバック
		/// </summary>
		/// <param name="ar"></param>
		private void SendCallback(IAsyncResult ar)
		{
			try
			{
				Socket sock = (Socket)ar.AsyncState;
				// EndSend rethrows any error from the asynchronous send, and that error is
				// reported by the catch below.
				int count = sock.EndSend(ar);
				SendDone.Set();
				LockDone.Set();
				//オンラインイベント
				SendEvent( OnlineActionEventArgs.Type.Send , "" , null , null , 0 , 0 , "","");
			}
			catch(Exception ex)
			{
				Status = GalviRen.Common.Bf.Errorlog(ex , "SocketClient.SendCallback");
				//オンラインイベント
				SendEvent( OnlineActionEventArgs.Type.Error , "" , null , null , 0 , 0 , "","サーバーコンピュータへの送信でエラーが発生しました。\r\n ("+ ex.Message + ")");
			}
			// Reached on both success and failure, so the waiting caller is always released; on
			// success the events are already set and setting them again has no effect.
			SendDone.Set();
			LockDone.Set();
		}

		/// <summary>
		/// オンライン受信(バイナリ&amp;テキスト対応版)
		/// </summary>
		/// <param name="client">受信するソケット</param>
		/// <param name="State">受信データ</param>
		/// <returns>実行結果 True:成功,False:失敗</returns>
		public bool Receive( Socket client , Socketc State)
		{
			try
			{
				// These values apply to this connection from now on. The buffer size matches
				// Socketc.BufferSize, so one chunk fills at most one state buffer.
				client.ReceiveTimeout = 2000;
				client.ReceiveBufferSize = 65534;
				State.WorkSockets = client;
				// Resetting the chunk counter makes the first chunk of this reply decide again
				// between text and '#' binary mode.
				_recvCount = 0;
				_decoder = System.Text.Encoding.UTF8.GetDecoder();

				//1つのTCP/IP接続で受信し得る最大バイト数。
				//asyncCallback：非同期操作に関連付けられたコールバック。
				//client：ソケットオブジェクト
				SendEvent( OnlineActionEventArgs.Type.ReceiveWait , "" , null , null , 0 , 0 , "" , "");
				// BeginReceive is started on Sock while the callback reads State.WorkSockets; all
				// callers in this class pass Sock as client, so both refer to the same socket.
				Sock.BeginReceive(State.Buffer, 0 , Socketc.BufferSize , SocketFlags.None , new AsyncCallback(ReceiveCallback) , State );
			}
			catch(Exception ex)
			{
				Status = GalviRen.Common.Bf.Errorlog(ex , "SocketClient.Receive");
				ReceiveDone.Set();
				//オンラインイベント
				SendEvent( OnlineActionEventArgs.Type.Error , "" , null , null , 0 , 0 , "","サーバーコンピュータからの受信でエラーが発生しました。\r\n ("+ ex.Message + ")");
			}
			return Status;
		}

		/// <summary>
		/// 受信用コールバック(単一受信・バイナリ可)
		/// </summary>
		/// <param name="ar"></param>
		private void ReceiveCallback(IAsyncResult ar)
		{
			try
			{
				// Each call handles one chunk and either starts the next BeginReceive or finishes
				// the reply by setting ReceiveDone. Exactly one of these happens on every path,
				// including the catch blocks.
				Socketc State = (Socketc)ar.AsyncState;
				Socket so = State.WorkSockets;
				string buffer = "";
				int numRead;
				int recvcount = 0;
				int recvlength = 0;
				Byte[] Buffer;

				// Read data from the remote device.
				numRead = so.EndReceive(ar);
				// The chunk is copied out because State.Buffer is reused by the next BeginReceive.
				Buffer = new byte[numRead];
				System.Array.Copy( State.Buffer , Buffer , numRead );
				// Only the first non-empty chunk decides the mode; a '#' in a later chunk has no
				// effect.
				if ( numRead > 0 && _recvCount == 0)
				{
					if ( Buffer[0] != '#' )
					{
						//遠隔側から#が送られてくる場合はバイナリ送信に切り替わる
						_textMode = true;
					}
					else
					{
						_textMode = false;
					}
				}
				_recvCount ++;

				// There might be more data, so store the data received so far.
				if ( numRead > 0)
				{
					if ( _textMode )
					{
						//文字列データ
						char[] chars = new char[_decoder.GetCharCount( Buffer , 0 , Buffer.Length )];
						// recvcount and recvlength are locals, so the counts passed in the events
						// below cover only the lines found in this chunk and not the whole reply.
						_decoder.GetChars( Buffer , 0 , Buffer.Length , chars , 0 );
						State.ReceiveData.Append( chars );
						// コードを探す
						while ( true )
						{
							// Lines are split at "/LF". For example, with "A/LFB/LFC/EOT"
							// buffered, this loop takes "A" and "B" and leaves "C/EOT" for the
							// end-of-text check below.
							int i = State.ReceiveData.ToString().IndexOf("/LF" , 0 );
							recvcount ++;
							if ( i == -1 )
								break;
							buffer = State.ReceiveData.ToString().Substring( 0 , i);
							recvlength += buffer.Length;
							State.ReceiveArray.Add( buffer );
							// Mode 0 keeps every line in the list. Mode 1 raises one Receive event
							// per line and then clears the list. Mode 2 raises an event once 100
							// lines have gathered and then clears it.
							if ( _runMode == 0)
							{
								//バッファリングは行わない。
							}
							if ( _runMode == 1)
							{
								//シンプル
								SendEvent( OnlineActionEventArgs.Type.Receive , buffer , State.ReceiveArray , null , recvlength , State.ReceiveArray.Count , "","");
								State.ReceiveArray.Clear();
							}
							if ( _runMode == 2)
							{
								//バッファリング
								if ( State.ReceiveArray.Count >= 100 )
								{
									SendEvent( OnlineActionEventArgs.Type.Receive , "" , State.ReceiveArray , null , recvlength , State.ReceiveArray.Count , "","");
									State.ReceiveArray.Clear();
								}
							}
							// Removes the line together with its 3-character "/LF" marker, so
							// IndexOf finds the next line on the next pass.
							State.ReceiveData.Remove( 0 , i + 3 );
						}
						// 不完全なデータを受信した場合は受信を続ける
						{
							// Without "/EOT" the reply is incomplete: the text left after the last
							// "/LF" stays in ReceiveData and the next chunk is appended to it.
							int i = State.ReceiveData.ToString().IndexOf("/EOT" , 0 );
							if ( i == -1 )
							{
								// Starts the next read with this same state, so ReceiveCallback
								// runs again for the next chunk.
								so.BeginReceive(State.Buffer, 0, Socketc.BufferSize, 0, new AsyncCallback(ReceiveCallback), State);
							}
							// 全てのデータをStringBuilderに取得。
							else
							{
								buffer = State.ReceiveData.ToString().Substring( 0 , i);
								recvlength += buffer.Length;
								recvcount ++;
								// An empty final piece, or one of only one or two tabs, adds no
								// line. In mode 2 it still flushes the lines left over from fewer
								// than 100.
								if ( buffer == "" || buffer == "\t" || buffer == "\t\t" )
								{
									buffer = ""; 
									if ( _runMode == 2)
									{
										//バッファリングの場合、EOTが分断されて入ってきたらここに抜ける。
										SendEvent( OnlineActionEventArgs.Type.Receive , "" , State.ReceiveArray , null , 0 , State.ReceiveArray.Count , "","");
										State.ReceiveArray.Clear();
									}
								}
								else
								{
									State.ReceiveArray.Add(buffer);
									if ( _runMode == 0)
									{
										//何もしない
									}
									if ( _runMode == 2)
									{
										//バッファリングが完了するが最後は以下のイベントが有効。
										SendEvent( OnlineActionEventArgs.Type.Receive , buffer , State.ReceiveArray , null , recvlength , State.ReceiveArray.Count , "","");
										State.ReceiveArray.Clear();
									}
									// The mode 1 event passes the list count as the length and the
									// local recvcount as the count, unlike the other Receive
									// events.
									if ( _runMode == 1)
									{
										//受信完了。データをイベントで返す
										SendEvent( OnlineActionEventArgs.Type.Receive , buffer , State.ReceiveArray , null , State.ReceiveArray.Count , recvcount , "","");
										State.ReceiveArray.Clear();
									}
									State.ReceiveData.Remove( 0 , i + 4 );
								}
								// In text mode ReceiveDone is set before the ReceiveEnd event, so
								// the waiting caller may resume while ReceiveEnd handlers are
								// still running.
								ReceiveDone.Set();
								SendEvent( OnlineActionEventArgs.Type.ReceiveEnd , "" , null , null , 0 , 0 , "","");
							}
						}
						Status = true;
					}
					else
					{
						//バイナリデータの受信処理
						if ( _textMode == false && _recvCount == 1 )
						{
							//最初に文字データを受け取る
							for ( int i = 1; i < Buffer.Length - 2; i ++ )
							{
								// Scans from index 1 for the first "/LF". Stopping at Length - 2
								// keeps i + 2 inside the chunk.
								if ( Buffer[i] == '/' && Buffer[i + 1] == 'L' && Buffer[i + 2] == 'F')
								{
									//データがまたがる場合は別途処理
									State.ReceiveBinaryText = new byte[i + 1];
									// The header keeps bytes 0 through i, so it starts with '#'
									// and ends with the '/' of the marker.
									System.Array.Copy( Buffer , 0 , State.ReceiveBinaryText , 0 , i + 1 );
									//以後、受信するデータのサイズを取得
									Byte[] bytesize = new byte[15];
									// The 15 bytes right after "/LF" hold the payload length as
									// text; they are read from this first chunk only.
									System.Array.Copy( Buffer , i + 3 , bytesize , 0 , 15);
									int binaryLength = GalviRen.Common.Bf.ToInt32( System.Text.Encoding.UTF8.GetString( bytesize ) );
									// Rejects a negative length, or one so large that i + 18 +
									// length would overflow an int.
									if ( binaryLength < 0 || binaryLength > Int32.MaxValue - ( i + 18 ) )
									{
										throw new ArgumentOutOfRangeException( "bytesize" );
									}
									// The header is i bytes, plus 3 for "/LF", plus 15 for the
									// length field, so the payload starts at i + 18. For example,
									// with i = 10 and a length of 1000, _textLength is 28 and
									// _allLength is 1028.
									_allLength = i + 18 + binaryLength;
									_recvLength = 0;
									_textLength = i + 18;

									//それぞれの変数に値を格納します。(領域は受信量に応じて拡張)
									State.ReceiveBinaryData = new Byte[ Math.Min( binaryLength , Buffer.Length - _textLength ) ];
									// The first array holds only what this chunk carries and grows
									// in later chunks. For example, a 65534-byte chunk with a
									// 28-byte header gets 65506 bytes for a 200000-byte payload.
									break;
								}
							}
							try
							{
								// When no marker was found, the array stays null and the chunk is
								// kept as text and logged instead.
								if ( State.ReceiveBinaryData != null )
								{
									System.Array.Copy( Buffer , _textLength , State.ReceiveBinaryData , _recvLength , Buffer.Length - _textLength );
								}
								else
								{
									State.ReceiveData.Append(System.Text.Encoding.UTF8.GetString( Buffer ) );
									GalviRen.Common.Bf.Errorlog("SocketClient.不正なデータを受信しました。Data='" + State.ReceiveData.ToString() + "'");
								}
							}
							catch ( Exception ex )
							{
								GalviRen.Common.Bf.Errorlog( ex , "SocketClient.ReceiveEdit/1" );
							}
							// _recvLength counts every byte received, header included, so it is
							// compared with _allLength and not with the payload length.
							_recvLength += Buffer.Length;
						}
						else
						{
							try
							{
								// offset is the number of payload bytes already stored, since
								// _recvLength includes the _textLength header bytes.
								int offset = _recvLength - _textLength;
								int binaryLength = _allLength - _textLength;
								if ( State.ReceiveBinaryData != null && State.ReceiveBinaryData.Length < (long)offset + Buffer.Length && State.ReceiveBinaryData.Length < binaryLength )
								{
									// Grows to at least what this chunk needs, doubling when that
									// is larger, but never past the payload length. For example,
									// with 65506 bytes stored and a 65534-byte chunk, the size
									// becomes min(200000, max(131040, 131012)) = 131040.
									int size = (int)Math.Min( (long)binaryLength , Math.Max( (long)offset + Buffer.Length , (long)State.ReceiveBinaryData.Length * 2 ) );
									System.Array.Resize( ref State.ReceiveBinaryData , size );
								}
								// Bytes beyond the declared payload length do not fit, so the copy
								// throws; the error is logged, and the count below still advances.
								System.Array.Copy( Buffer , 0 , State.ReceiveBinaryData , offset , Buffer.Length );
							}
							catch ( Exception ex )
							{
								GalviRen.Common.Bf.Errorlog( ex , "SocketClient.ReceiveEdit/1" );
							}
							_recvLength += Buffer.Length;
						}
						// The reply is complete once the total count reaches the header size plus
						// the declared length. The header text is then passed as Data and the
						// payload as ArrivalData.
						if ( _recvLength >= _allLength )
						{
							State.ReceiveData.Append(System.Text.Encoding.UTF8.GetString( State.ReceiveBinaryText ) );
							SendEvent( OnlineActionEventArgs.Type.Receive , State.ReceiveData.ToString() , null , State.ReceiveBinaryData , 0 , 0 , "" , "" );
							SendEvent( OnlineActionEventArgs.Type.ReceiveEnd , "" , null , null , 0 , 0 , "" , "" );
							ReceiveDone.Set();
						}
						else
						{
							so.BeginReceive(State.Buffer, 0, Socketc.BufferSize, 0, new AsyncCallback(ReceiveCallback), State);
						}
					}
				}
				else
				{
					// A zero-byte read means the remote side closed the connection before the
					// reply ended, so the receive is finished as a failure and the waiter is
					// released.
					SendEvent( OnlineActionEventArgs.Type.Error , "" , null , null , 0 , 0 , "OffLine","接続はリモートより強制的に切断されました。");
					Status = false;
					ReceiveDone.Set();
				}
			}
			catch(NullReferenceException ex1)
			{
				// A NullReferenceException, for example from a null receive list, is reported only
				// through the event and not through the error log, and Status is forced to false.
				Status = false;
				//オンラインイベント
				SendEvent( OnlineActionEventArgs.Type.Error , "" , null , null , 0 , 0 , "","サーバーコンピュータからの受信でエラーが発生しました。\r\n ("+ ex1.Message + ")");
				ReceiveDone.Set();
			}
			catch(Exception ex)
			{
				Status = GalviRen.Common.Bf.Errorlog( ex , "SocketClient.ReceiveCallback");
				//オンラインイベント
				SendEvent( OnlineActionEventArgs.Type.Error , "" , null , null , 0 , 0 , "","サーバーコンピュータからの受信でエラーが発生しました。\r\n ("+ ex.Message + ")");
				ReceiveDone.Set();
			}
		}

		/// <summary>
		/// 切断処理
		/// </summary>
		public void Disconnect()
		{
			try
			{
				// Status false makes the next OnlinePrimary or OnlineSecondary call connect again
				// instead of reusing the closed socket.
				Sock.Close();
				Status = false;
			}
			catch(Exception ex)
			{
				Status = GalviRen.Common.Bf.Errorlog(ex , "SocketClient.Disconnect");
			}
		}

		//delegate
		public delegate void OnlineActionEventHandler( object sender , OnlineActionEventArgs e );
		/// <summary>
		/// Handlers are called from the socket callbacks as well as from the calling thread, so
		/// they can run on a thread other than the one that started the exchange.
		/// </summary>
		public event OnlineActionEventHandler OnlineAction;

		/// <summary>
		/// オンライン・アクションイベントを発生させる
		/// </summary>
		/// <param name="e">イベント引数</param>
		protected virtual void OnOnlineAction( OnlineActionEventArgs e )
		{
			// SendEvent calls OnlineAction directly and not through this method, so an override
			// here does not see the events that SendEvent raises.
			if ( OnlineAction != null )
			{
				OnlineAction( this , e );
			}
		}

		/// <summary>
		/// オンライン・アクションイベント作成
		/// </summary>
		/// <param name="action">アクション ＊リスト表示</param>
		/// <param name="data">受信した文字列</param>
		/// <param name="dataArray">受信した文字列の配列</param>
		/// <param name="arrivalData">受信したバイナリデータ</param>
		/// <param name="length">受信した文字列の長さ</param>
		/// <param name="count">受信した文字列の行数</param>
		/// <param name="status">送受信のステータス文字列</param>
		/// <param name="gaidance">案内メッセージ</param>
		private void SendEvent( OnlineActionEventArgs.Type action  , string data , ArrayList dataArray , object arrivalData , long length , int count , string status , string gaidance)
		{
			try
			{
				// With no subscriber, nothing is built or raised, so received lines and binary
				// data raised this way are dropped.
				if ( OnlineAction != null )
				{
					OnlineActionEventArgs e = new OnlineActionEventArgs();
					e.Action = action;
					e.Length = length;
					e.Data = data;
					e.DataArray = dataArray;
					e.Count  = count;
					e.ArrivalData = arrivalData;
					e.Status = status;
					e.Gaidance = gaidance;
					// Every event carries the last target stored by a constructor or ConnectStart.
					e.SendIpAddress = _ipaddress;
					e.SendPort = _port;
					OnlineAction( this , e );
				}
			}
			catch(Exception ex)
			{
				// An exception thrown by a handler is caught here, and its logged result
				// overwrites Status, which can change the outcome seen by the waiting caller.
				Status = GalviRen.Common.Bf.Errorlog(ex , "SocketClient.SendEvent");
			}
		}


	}
}
