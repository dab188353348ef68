/*
 * Replays two shared journal queues, BData.JournalLocal and BData.JournalCenter, when the idle
 * event fires. Local entries are run against a backup database on a thread-pool worker. Center
 * entries are packed into one Bs000i message and sent through SocketClient, and the reply comes
 * back in BackupCenterRequestResult. The flags _nowLocalProcessing and _nowCenterProcessing allow
 * one run per queue at a time; for the center queue the flag stays set until the socket callback
 * clears it. Reads and writes of the queues are guarded by BData.SyncLock.
 */
using System;
using System.IO;
using System.Threading;
using System.Net.Sockets;

using GalviRen.Data;
using GalviRen.Common;
using GalviRen.Interface;

namespace GalviRen.Server
{
	/// <summary>
	///Bs000
	/// </summary>
	public class BsRequest
	{
		public static string LocalBackupFolder = "";

		#region BackupIdle
		/// <summary>
		/// バックアップ処理
		/// </summary>
		/// <param name="sender">Object: システム情報</param>
		/// <param name="e">EventArgs</param>
		public void BackupIdleEvent(Object sender,EventArgs e)
		{
			try
			{
				//ﾊﾞｯｸｱｯﾌﾟ・ｼﾞｬｰﾅﾙ・ﾌｧｲﾙが無ければ・・・①ｾﾝﾀｰ取得②ﾛｰｶﾙ取得は無視して帰る
				if (BData.JournalCenter == null && BData.JournalLocal == null)
				{
					return;
				}
				//ﾛｰｶﾙ取得が有効・・・①ﾙｰﾌﾟ処理中②ｼﾞｬｰﾅﾙ・ﾃﾞｰﾀが0件の場合は無視
				if (Global.BackupLocalSync && BData.JournalLocal != null && BData.JournalLocal.Count > 0) 
				{
					try
					{
						//常駐しているのでﾘﾝｸﾞﾊﾞｯﾌｧﾘﾝｸﾞ中は実行しない
						if (_nowLocalProcessing)  return;
						// The flag is set before queuing so that the next idle event sees the run
						// as already started; the worker clears it on each way out.
						_nowLocalProcessing = true;
						ThreadPool.QueueUserWorkItem(new WaitCallback(BackupLocalRequest));
					}
					catch (Exception err)
					{
						Bf.Errorlog(err,"BackupIdleEvent.LocalProcessing");
						_nowLocalProcessing = false;
					}
				}
				//ｾﾝﾀｰ取得が有効・・・①ﾙｰﾌﾟ処理中②ｼﾞｬｰﾅﾙ・ﾃﾞｰﾀが0件の場合は無視
				if (Global.BackupCenter && BData.JournalCenter != null && BData.JournalCenter.Count > 0) 
				{
					try
					{
						//常駐しているのでﾘﾝｸﾞﾊﾞｯﾌｧﾘﾝｸﾞ中は実行しない
						if (_nowCenterProcessing)   return;
						_nowCenterProcessing = true;
						ThreadPool.QueueUserWorkItem(new WaitCallback(BackupCenterRequest));
					}
					catch(Exception err)
					{
						Bf.Errorlog(err,"BackupIdleEvent.CenterProcessing");
						_nowCenterProcessing = false;
					}
				}
				
			}
			catch(Exception err)
			{
				Bf.Errorlog(err);
			}
		}
		/// <summary>
		/// These flags are shared between the idle event, the pool workers and the socket callback.
		/// </summary>
		private bool _nowLocalProcessing = false;
		private bool _nowCenterProcessing = false;
		#endregion

		#region Local
		/// <summary>
		/// ﾛｰｶﾙ・ﾊﾞｯｸｱｯﾌﾟDBへｼﾞｬｰﾅﾙを反映する
		/// </summary>
		/// <param name="obj"></param>
		public void BackupLocalRequest(Object obj) 
		{
			BData odata = new BData();
			try
			{
				bool			res = true;
				bool 			bTran = false;
				string			url;
				int 			ii;
			
				//リンクバッファから実行中のものをとる
				lock(BData.SyncLock)
				{
					//すでに送信したものと送信処理をしていないものを削除する
					bTran = false;
					// The loop walks backwards so that RemoveAt does not shift entries it has not
					// visited yet. Entries marked 7 were applied in an earlier run.
					for (ii=BData.JournalLocal.Count-1; ii>=0; ii--)
					{
						bTran = false;
						if (BData.JournalLocal[ii].LocalStatus == 7) 
						{
							bTran = true;
						}
						if (bTran)
						{
							BData.JournalLocal.RemoveAt(ii);
						}
					}

					
					//実行するべきものがない場合は終わり
					if (BData.JournalLocal.Count == 2)
					{
						if (BData.JournalLocal[0].Query.ToUpper() == "BEGINTRANSACTION" && BData.JournalLocal[1].Query.ToUpper() == "COMMIT") 
						{
							BData.JournalLocal.Clear();
						}
					}
				}
				//ﾘﾝｸﾟﾊﾞｯﾌｧが0件だった場合
				if (BData.JournalLocal.Count == 0)
				{
					_nowLocalProcessing = false;
					return;
				}
				//IPﾌｫﾙﾀﾞがｾｯﾄされていない場合はｾｯﾄしようとする
				if (LocalBackupFolder == "") 
				{
					// The folder setting is read once and cached in the static field. If it is
					// empty or the folder does not exist, the whole local journal is discarded.
					LocalBackupFolder = Bf.GetSetting("BackupService", "LocakBackupFolder", "", Bf.DataFolder+"\\Common.ini");
					if (LocalBackupFolder == "") 
					{
						lock(BData.SyncLock)
						{
							BData.JournalLocal.Clear();
						}

						_nowLocalProcessing = false;

						return;
					}

					if (!Directory.Exists(LocalBackupFolder))
					{
						lock(BData.SyncLock)
						{
							BData.JournalLocal.Clear();
						}

						_nowLocalProcessing = false;

						return;
					}
					
				}
				url = Bf.GetSetting("BackupService", "LocalBackupConnection", "Provider=Microsoft.Jet.OLEDB.4.0;"
					+ "Data Source=" + LocalBackupFolder + "\\Server\\Data\\iFPos.mdb "
					+ ";"
					+ "Jet OLEDB:Database Password=YOUR_DB_PASSWORD;", Bf.DataFolder+"\\Common.ini");
				//接続確立
				odata.JournalOutput = false;
				odata.Open(url);

				lock(BData.SyncLock)
				{
				// Each entry that succeeds is marked 7 so that the next run prunes it. The whole
				// pass runs under the lock.
				for (ii=0; ii < BData.JournalLocal.Count; ii++)
				{
					try 
					{
						if (BData.JournalLocal[ii].Query.ToUpper() == "BEGINTRANSACTION")
						{
							res = odata.BeginTransaction();
						}
						else if (BData.JournalLocal[ii].Query.ToUpper() == "COMMIT")
						{
							res = odata.Commit();
						}
						else if (BData.JournalLocal[ii].Query.ToUpper() == "ROLLBACK")
						{
							res = odata.Rollback();
						}
						else 
						{
							res = odata.Execute(BData.JournalLocal[ii].Query);
						}
					}
					catch
					{
						//反映できなかった取引は未処理に戻してﾛｰﾙﾊﾞｯｸし、次回その開始から再実行する
						for (int jj = ii - 1; jj >= 0 && BData.JournalLocal[jj + 1].Query.ToUpper() != "BEGINTRANSACTION"; jj--)
						{
							BData.QueryStock wBack = BData.JournalLocal[jj];
							wBack.LocalStatus = 0;
							BData.JournalLocal[jj] = wBack;
						}
						odata.Rollback();
						break;
					}
					BData.QueryStock wQry = BData.JournalLocal[ii];
					wQry.LocalStatus = 7;
					BData.JournalLocal[ii] = wQry;

					// Once past index 60, the pass stops at the next COMMIT or ROLLBACK. This
					// bounds one run while ending on a transaction boundary.
					if (ii > 60)
					{
						if (BData.JournalLocal[ii].Query.ToUpper() == "COMMIT" || BData.JournalLocal[ii].Query.ToUpper() == "ROLLBACK")
						{
							break;
						}
					}
				}
				}

				_nowLocalProcessing = false;
			}
			catch(Exception err)
			{
				_nowLocalProcessing = false;
				Bf.Errorlog(err);
			}
			finally
			{
				// This also runs on the early returns, where Open was never called.
				odata.Close();
				odata.JournalOutput = true;
			}
		}
		#endregion

		#region Center
		/// <summary>
		/// ｾﾝﾀｰへｼﾞｬｰﾅﾙを送信する
		/// </summary>
		/// <param name="obj"></param>
		public void BackupCenterRequest(Object obj)
		{
			try
			{
				lock(BData.SyncLock)
				{
				// An empty BEGINTRANSACTION/COMMIT pair is discarded, as in the local path.
				if (BData.JournalCenter.Count == 2)
				{
					if (BData.JournalCenter[0].Query.ToUpper() == "BEGINTRANSACTION" && BData.JournalCenter[1].Query.ToUpper() == "COMMIT") 
					{
						BData.JournalCenter.Clear();
					}
				}
				}

				//送信するクエリがなかったらそのまま帰る
				if (BData.JournalCenter.Count == 0)
				{
					_nowCenterProcessing = false;
					return;
				}
				Bs000i sendData = new Bs000i();
				sendData.t.B.Transaction = "Bs000";
				sendData.t.B.ExecCompany = Global.Company;
				sendData.t.B.ExecShop    = Global.Shop;
				sendData.t.B.ExecuteMode = 0;
				sendData.t.User		 = Global.GlobalUserid;
				//リンクバッファから実行中のものをとる
				lock(BData.SyncLock)
				{
					// Only pending entries (status 0) with a query are packed; each packed entry
					// is marked 3. Packing stops after the first COMMIT or ROLLBACK, so a message
					// carries at most one transaction end.
					for (int ii=0; ii < BData.JournalCenter.Count; ii++)
					{
						if (BData.JournalCenter[ii].OnlineStatus != 0)		continue;
						
						if (BData.JournalCenter[ii].Query == null || BData.JournalCenter[ii].Query == "")	continue;

						sendData.t.Count ++;
						BData.QueryStock wqry = BData.JournalCenter[ii];
						// The array is sized to Count+1, so after the first entry Count is 1 and
						// the length is 2.
						Array.Resize(ref sendData.t.Query, sendData.t.Count+1);
						sendData.t.Query[sendData.t.Count-1].Query   = wqry.Query;
						sendData.t.Query[sendData.t.Count-1].QueryNo = wqry.QueryNo;
						wqry.OnlineStatus = 3;
						BData.JournalCenter[ii] = wqry;

						if (BData.JournalCenter[ii].Query.ToUpper() == "COMMIT" || BData.JournalCenter[ii].Query.ToUpper() == "ROLLBACK")
						{
							break;
						}
					}
				}
				if (sendData.t.Count > 0)
				{
					//Online送信処理
					SocketClient scc = new SocketClient(Bf.GetSetting("Backup Center", "ipaddress", "192.168.11.8", Bf.Systemini), Bf.GetSetting("Backup Center", "port", "7780", Bf.Systemini), sendData.Bs000tToString());
					// The handler is attached before Online is queued, so no socket event is
					// missed.
					scc.OnlineAction += new SocketClient.OnlineActionEventHandler(BackupCenterRequestResult);
					ThreadPool.QueueUserWorkItem(new WaitCallback(scc.Online));
				}
				else
				{
					// No socket callback will follow, so the flag must be cleared here.
					_nowCenterProcessing = false;
				}
			}
			catch(Exception err)
			{
				_nowCenterProcessing = false;
				Bf.Errorlog(err);
			}
		}
		private void BackupCenterRequestResult(object sender, OnlineActionEventArgs e)
		{
			try
			{
				switch (e.Action)
				{
					case OnlineActionEventArgs.Type.Connect:			
						break;
					case OnlineActionEventArgs.Type.Receive:			
						Bs000i recieveData = new Bs000i();
						recieveData.Bs000hToStruct(e.Data);
						// When ResultType is not empty, the entries stay marked 3. The packing
						// loop skips them, so they are not sent again.
						if (recieveData.h.B.ResultType != "")
						{
							Bf.Putfile(Bf.EventType.Warning,"From BackupServer - " + recieveData.h.B.ResultCode + ":" + recieveData.h.B.ResultMessage);
							break;
						}
						lock(BData.SyncLock)
						{
							for (int ii=BData.JournalCenter.Count-1; ii>=0; ii--)
							{
								// On success, every entry marked 3 (the batch just sent) is
								// removed.
								if (BData.JournalCenter[ii].OnlineStatus == 3) 
								{
									BData.JournalCenter.Remove(BData.JournalCenter[ii]); 
								}
							}
						}
						break;
					case OnlineActionEventArgs.Type.Complete:			
						_nowCenterProcessing = false;
						break;
					// On a socket error the whole center journal is dropped, not only the batch
					// that was sent.
					case OnlineActionEventArgs.Type.Error:			
						_nowCenterProcessing = false;
						lock(BData.SyncLock)
						{
							BData.JournalCenter.Clear();
						}
						break;
				}
			}
			catch(Exception err)
			{
				_nowCenterProcessing = false;
				Bf.Errorlog(err);
			}
		}
		#endregion
	}
}
