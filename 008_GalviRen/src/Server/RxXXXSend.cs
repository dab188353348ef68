/*
 * Broadcasts an "RxXXX" transaction to every logged-in client except Task terminals, queuing one
 * send-only socket job per client on the thread pool. Execute(object) returns early when nobody is
 * online, then calls the broadcasting overload. Each send reports back through ExecuteResult,
 * which logs the outcome and, on a send timeout, removes that client from the online list.
 */
namespace GalviRen.Server
{
	using System;
	using System.Net.Sockets;
	using System.Threading;

	using GalviRen.Common;
	using GalviRen.Interface;

	/// <summary>
	///1Set送信
	/// </summary>
	public class RxXXXSend
	{
		public void Execute(object obj)
		{
			try
			{
				if(CSLogin.Online.Count == 0)
				{
					return;
				}

				Execute(1, 0);

			}
			catch(Exception e)
			{
				Bf.Errorlog(e, "RxXXXSend.Execute");
			}
		}

		public int Mode = 1;
		public void Execute(int mode, int user)
		{
			try
			{
				// One message object is shared by all clients in the loop; its header fields are
				// set again before each send.
				RxXXXi ti = new RxXXXi();

				for(int i = 0; i < CSLogin.Online.Count; i ++)
				{
					if(CSLogin.Online[i].Terminal == OnlineDefine.Terminal.Task)
					{
						continue;
					}

					ti.h.B.Transaction = "RxXXX";
					ti.h.Mode = Mode;

					// The message is serialized to text here, so each queued job holds its own
					// copy of the header as it stood when queued.
					SocketClient so = new SocketClient(CSLogin.Online[i].IpAddress, CSLogin.Online[i].RequestPort, ti.RxXXXhToString());
					so.OnlineAction += new SocketClient.OnlineActionEventHandler(ExecuteResult);
					ThreadPool.QueueUserWorkItem(new WaitCallback(so.OnlineSendOnly));
				}
			}
			catch(Exception e)
			{
				Bf.Errorlog(e, "RxXXXSend.Execute(2)");
			}
		}

		/// <summary>
		///応答電文処理
		/// </summary>
		private void ExecuteResult(object sender, OnlineActionEventArgs e)
		{
			try
			{
				switch(e.Action)
				{
					case OnlineActionEventArgs.Type.SendTimeOut:
						if(OnlineDefine.Display.SToC == 1)
						{
							OnlineDefine.Console.Display("RxXXX.Send Error   .Termid=" + e.SendIpAddress + ".Port=" + e.SendPort);
						}
						if(OnlineDefine.Display.SToCLog == 1)
						{
							Bf.Putfile(Bf.EventType.Error, "RxXXX.Send Error   .Termid=" + e.SendIpAddress + ".Port=" + e.SendPort);
						}
						// The timed-out client leaves the online list, so later broadcasts no
						// longer try to reach it.
						CSLogin.Remove(e.SendIpAddress, e.SendPort);
						e.Cancel = true;
						break;

					case OnlineActionEventArgs.Type.SendEnd:
						if(OnlineDefine.Display.SToC == 1)
						{
							OnlineDefine.Console.Display("RxXXX.Send Normal  .Termid=" + e.SendIpAddress + ".Port=" + e.SendPort);
						}
						if(OnlineDefine.Display.SToCLog == 1)
						{
							Bf.Putfile(Bf.EventType.None, "RxXXX.Send Normal  .Termid=" + e.SendIpAddress + ".Port=" + e.SendPort);
						}
						e.Cancel = true;
						break;
				}
			}
			catch(Exception exception)
			{
				Bf.Errorlog(exception);
			}
		}
	}
}
