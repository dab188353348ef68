/*
 * Sends one request to the secondary server and shows its progress on a form. Online or
 * OnlineBinary resets the per-request counters, builds a SocketClient for OnlineDefine's secondary
 * address and port, and runs it on a thread-pool thread. The client's OnlineAction callbacks reach
 * OnlineStatus on that worker thread, which hands them to the form's UI thread with Invoke when
 * needed. OnlineExecute then turns each action into status text and running totals, passes the
 * event on to this class's own OnlineAction subscribers, and stops handling further events once it
 * sees ReceiveEnd or a subscriber sets Cancel. Because the counters are instance fields, one
 * instance should drive one request at a time.
 */
using System;
using System.Text;
using System.Threading;
using System.Collections;
using System.Windows.Forms;
using System.Reflection;

using GalviRen.Common;

namespace GalviRen
{
	/// <summary>
	/// OnlineExec の概要の説明です。
	/// </summary>
	public class OnlineExec
	{

		#region 変数定義

		/// <summary>
		/// _receiveCount is the total record count, _receiveCount2 counts records since the last
		/// progress message, and _length sums received bytes. All three are reset at the start of
		/// each request.
		/// </summary>
		private string			_onlineName			= "";
		private long			_receiveCount		= 0;
		private long			_receiveCount2		= 0;
		private long			_length				= 0;
		private Form			_form				= null;
		/// <summary>
		/// Once set, later events for the request are ignored in OnlineExecute.
		/// </summary>
		private bool			_cancel				= false;
		/// <summary>
		/// Copied onto each SocketClient. A value of 2 also makes error text go into DataArray
		/// instead of Data.
		/// </summary>
		private int				_runMode			= 1;
		private bool			_displayStatus		= true;

		#endregion

		
		#region イベント定義

		public delegate void OnlineActionEventHandler(object sender, OnlineActionEventArgs e);
		public event OnlineActionEventHandler OnlineAction;

		protected virtual void OnOnlineAction(OnlineActionEventArgs e)
		{
			if(OnlineAction != null)
			{
				OnlineAction(this, e);
			}
		}

		#endregion

		#region プロパティ定義

		public int RunMode
		{
			get
			{
				return _runMode;
			}
			set
			{
				_runMode = value;
			}
		}

		public bool DisplayStatus
		{
			get
			{
				return _displayStatus;
			}
			set
			{
				_displayStatus = value;
			}
		}

		#endregion

		#region メソッド定義

		#region オンライン通信処理(OnlineExec.Online)

		/// <summary>
		/// オンライン通信処理（サーバーへ送信）
		/// </summary>
		/// <param name="form">対象フォーム</param>
		/// <param name="onlineName">通信名称</param>
		/// <param name="sendData"></param>
		/// <returns></returns>
		public void Online(Form form, string onlineName ,StringBuilder sendData)
		{
			try
			{
				_form = form;
				_cancel = false;
				_onlineName = onlineName;
				_receiveCount = 0;
				_receiveCount2 = 0;
				_length = 0;

				// Requests always go to the secondary address and port, which
				// OnlineDefine.OnlineInitialize must have filled.
				SocketClient online = new SocketClient(OnlineDefine.SecondaryIpAddress, OnlineDefine.SecondaryPort, sendData);
				online.RunMode = _runMode;

				online.OnlineAction += new SocketClient.OnlineActionEventHandler(OnlineStatus);

				// The send runs on a pool thread, so this method returns at once. Results arrive
				// only through OnlineStatus.
				ThreadPool.QueueUserWorkItem(new WaitCallback(online.Online));
			}
			catch(Exception ex)
			{
				Bf.Errorlog(ex, "Online");
				throw ex;
			}
		}

		/// <summary>
		/// オンライン通信処理（バイナリ送信）
		/// </summary>
		/// <param name="form">対象フォーム</param>
		/// <param name="onlineName">通信名称</param>
		/// <param name="sendData"></param>
		/// <returns></returns>
		public void OnlineBinary(Form form, string onlineName ,Byte[] sendData)
		{
			try
			{
				_form = form;
				_cancel = false;
				_onlineName = onlineName;
				_receiveCount = 0;
				_receiveCount2 = 0;
				_length = 0;

				SocketClient online = new SocketClient(OnlineDefine.SecondaryIpAddress, OnlineDefine.SecondaryPort, sendData);
				online.RunMode = _runMode;

				online.OnlineAction += new SocketClient.OnlineActionEventHandler(OnlineStatus);

				ThreadPool.QueueUserWorkItem(new WaitCallback(online.OnlineBinary));
			}
			catch(Exception ex)
			{
				Bf.Errorlog(ex, "OnlineBinary");
				throw ex;
			}
		}

		#endregion

		#region オンラインステータス通知(OnlineExec.OnlineStatus)

		/// <summary>
		/// オンラインの状態通知
		/// </summary>
		private void OnlineStatus(object sender, OnlineActionEventArgs e)
		{
			try
			{
				// Events that arrive after the form has closed are dropped, because Invoke on a
				// disposed form would fail.
				if(_form != null)
				{
					if(_form.IsDisposed) return;
					if(_form.Disposing) return;
				}

				// Events with no guidance, status or data carry nothing to show and are skipped.
				if(e.Gaidance == null && e.Status == null && e.Data == null) return;

				// Invoke blocks the worker thread until OnlineExecute finishes on the UI thread,
				// so events are handled in the order they were sent.
				if(_form != null && _form.InvokeRequired == true)
				{
					OnlineDelegate onlineDelegate = new OnlineDelegate(OnlineExecute);
					_form.Invoke(onlineDelegate, new object[]{sender, e});
				}
				else
				{
					OnlineExecute(sender, e);
				}
			}
			catch(ObjectDisposedException)
			{
				return;
			}
			catch(Exception ex)
			{
				Bf.Errorlog(ex, "OnlineStatus");
				throw ex;
			}
		}

		private delegate void OnlineDelegate(object sender, OnlineActionEventArgs e);

		private void OnlineExecute(object sender, OnlineActionEventArgs e)
		{
			try
			{
				if(_cancel == true) return;

				string	status				= "";
				string	statusMessage		= "";
				string	errMessage			= "";
				double	dMBytes				= 0;
				double	dGBytes				= 0;
				
				switch (e.Action)
				{
					case OnlineActionEventArgs.Type.Initialized	 	:	// 初期化
						e.Status = "送信中";
						break;
					case OnlineActionEventArgs.Type.Send 			:	// 送信開始
						statusMessage = _onlineName + "をサーバーへ要求しています.....";
						status = "Online";
						break;
					case OnlineActionEventArgs.Type.ReceiveWait	 	:	// 受信待ち
						e.Status = "応答待";
						statusMessage = _onlineName + "の応答を待っています。.....";
						status = "Online";
						break;
					case OnlineActionEventArgs.Type.Receive			:	// 受信中
						e.Status = "受信中";
						// The test runs before this event's count is added, so the first receiving
						// message shows only when the running total is exactly 1.
						if(_receiveCount == 1)
						{
							statusMessage = _onlineName + "をサーバーより受信しています。.....";
							status = "Online";
						}
						_receiveCount += e.Count;
						_receiveCount2 += e.Count;
						_length += e.Length;

						// Progress text is rebuilt once at least 100 records have come in since
						// the last update. Example: with 5000 bytes in total, 5000/1024 gives 4
						// and the text reads "4KBytes".
						if(_receiveCount2 >= 100)
						{
							_receiveCount2 = 0;

							if(_length < 1024)
							{//0k
								errMessage = _length.ToString("#,###") + "Bytes";
							}
							else
							{
								dMBytes = _length / 1024;
								
								if(dMBytes > 1024)
								{
									dGBytes = dMBytes / 1024;
									errMessage = dGBytes.ToString("###,###,###.###") + "MBytes";
								}
								else
								{
									errMessage = dMBytes.ToString("###,###,###,###") + "KBytes";
								}
							}

							statusMessage = _onlineName +
											"をサーバーより受信しています。....." +
											_receiveCount + "件  (" +
											errMessage + ")";
							status = "Online";
						}
						break;
					// An error is sent on as a Receive event with the guidance as a tab-prefixed
					// row, so subscribers show it like received data.
					case OnlineActionEventArgs.Type.Error			:	// 通信エラー
						e.Status = "通信障害";
						e.Action = OnlineActionEventArgs.Type.Receive;

						if(_runMode == 2)
						{
							ArrayList al = new ArrayList(2);
							al.Add("\t*\t\t" + e.Gaidance);

							e.DataArray = al;
							e.Count = al.Count;
						}
						else
						{
							string str = "\t*\t\t" + e.Gaidance;
							e.Data = str;
						}
						statusMessage = e.Gaidance;
						status = "Error";
						break;
					// e.Count is set to the running total so subscribers get the full record
					// count, and _cancel then blocks any later events.
					case OnlineActionEventArgs.Type.ReceiveEnd		:	// 受信完了
						e.Status = "受信完了";
						e.Count = _receiveCount;

						if(_receiveCount <= 1)
						{
							statusMessage = _onlineName + "の結果を受信しました。.....";
							status = "None";
						}
						else
						{
							statusMessage = _onlineName + "の結果を受信しました。.....";
							status = "None";
						}

						_cancel = true;
						
						break;
				}
				SetStatus(statusMessage, status);

				// The event goes to subscribers after the status bar update. A subscriber that
				// sets e.Cancel stops this instance from handling further events.
				if(OnlineAction != null)
				{
					OnOnlineAction(e);
				}
				if(e.Cancel)
				{
					_cancel = true;
				}
			}
			catch(Exception ex)
			{
				Bf.Errorlog(ex, "OnlineExecute");
				throw ex;
			}
		}

		#endregion

		#region ステータス表示(OnlineExec.SetStatus)

		/// <summary>
		/// ステータス表示
		/// </summary>
		/// <param name="statusMessage"></param>
		/// <param name="status"></param>
		private void SetStatus(string statusMessage, string status)
		{
			try
			{
				// Nothing is shown when DisplayStatus is off or the event produced no message.
				if(!_displayStatus) return;
				if(statusMessage == "") return;

				Control	control2;

				if(_form != null)
				{
					foreach (Control cle in _form.Controls)
					{
						control2 = cle;
						// Only the first top-level control on the form whose type name is
						// "USTATUS", in any letter case, is updated.
						if(control2.GetType().Name.ToUpper() == "USTATUS")
						{
							Type	t = control2.GetType();
							// SetText is called by reflection only when the lookup finds it. A
							// failure here is logged and not rethrown, so status display never
							// stops the transfer.
							MethodInfo m = t.GetMethod("SetText", new Type[]{typeof(string), Type.GetType("System.Int32")});
						
							// オブジェクトの中のメソッドを起動
							if( m != null ) 
							{
								t.InvokeMember("SetText", BindingFlags.InvokeMethod, null, control2, new object[]{statusMessage, status});
							}
							break;
						}
					}
				}
			}
			catch(Exception ex)
			{
				Bf.Errorlog(ex, "SetStatus");
				return;
			}
		}

		#endregion

		#endregion
	}
}
