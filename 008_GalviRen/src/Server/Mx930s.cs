/*
 * Sends store performance e-mails on a timer. Each tick loads the mail settings once from the
 * registry, then checks each configured entry for a due open, close, immediate, interval or
 * scheduled-time mail. For a due mail it refreshes the day's summary rows and then builds and
 * sends the report. Mx930Summary must run before Mx930Send, because the report reads the iSummary
 * rows it writes and the CompZan value it copies. The static MailMode, the last-send date and
 * time, and the last sent body are shared across calls and decide what is sent next.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Net.Mail;
using System.IO;
using System.Data.SqlClient;
using System.Windows.Forms;

using GalviRen.Common;
using GalviRen.Data;
using GalviRen.Interface;
using GalviRen.Compute;

namespace GalviRen.Server
{
	/// <summary>
	/// Holds mail configuration and send state in static fields, so every instance shares them,
	/// while CompZan is per instance.
	/// </summary>
	public class Mx930s
	{
		/// <summary>
		/// Selects the kind of mail: 0 timed, 1 open, 2 close, 7 immediate, as the subject labels
		/// in Mx930Send show. Nothing in this class sets it to a nonzero value.
		/// </summary>
		public static int MailMode = 0;
		public static Mx920i.MailInfo[] Mail = new Mx920i.MailInfo[0];
		/// <summary>
		/// Set before the registry is read, so initialization is attempted only once even when no
		/// settings exist.
		/// </summary>
		public static bool MailFlg = false;
		public static int MailCount = 0;
		/// <summary>
		/// Date and time of the last send. Interval mails measure elapsed time from this point.
		/// </summary>
		public static int BeforeSendDate = 0;
		public static int BeforeSendTime = 0;

		private static int BeforeMailMode = 0;
		/// <summary>
		/// Body of the last successful send, used to skip an unchanged report when Update is 1.
		/// </summary>
		private static string BeforeBody = "";
		/// <summary>
		/// SMTP timeout in milliseconds, which is 100 seconds.
		/// </summary>
		private int MAIL_Timeout = (100 * 1000);
		/// <summary>
		/// Calculated cash balance copied from the last Mx930Summary run on this instance.
		/// Mx930Send subtracts it from the counted cash.
		/// </summary>
		public int CompZan = 0;

		//メール送信タイマー
		public Mx930s()
		{}
		/// <summary>
		/// Timer callback; the obj argument is unused. Exceptions are logged, so a failing tick
		/// does not stop later ticks.
		/// </summary>
		public void Mx930Timer(object obj)
		{

			try 
			{
				if (MailFlg == false)	Mx930Initialize();															//初期化
				// After initialization the array has one slot even when nothing was loaded, so it
				// is MailCount that stops sending in that case.
				if (Mail.Length == 0)	return;																		//メール情報

				if (MailCount ==0)	return;																			//メールカウント０なら送信しない
				if (Rx100s.OrderEntry == 0)
				{
					// In timed mode, when no order has arrived since the flag was last cleared and
					// the entry sends only on change, the tick does nothing.
					if (MailMode == 0 && Mail[0].Update == 1) return;												//オーダ未受信＆時間以外送信なしの場合は送らない
				}

				if (Mx930Check(0,0) == false)	return;
				// Clears the order-arrival flag only after a completed timed or immediate check,
				// whether or not a mail actually went out.
				if (MailMode == 0 || MailMode == 7) Rx100s.OrderEntry = 0;
				// Any pending mode request is consumed here, even when no entry matched it.
				MailMode = 0;

			} 
			catch ( Exception e ) 
			{
				Bf.Errorlog(e, "Mx9320s.Mx930Timer");
			}

		}
		/// <summary>
		/// Fills slot 0 from the "MailSend" registry string and decrypts the credentials, with
		/// Global.SystemName as the key. Returns true when the string is empty, leaving MailCount
		/// at 0.
		/// </summary>
		public bool Mx930Initialize()
		{
			
			try
			{
				Mail		= new Mx920i.MailInfo[1];
				MailCount	= 0;
				MailFlg     = true;																					//初期化完了フラグ
				int Len = 0;

				string Tbl = Bf.GetRegistory("MailSend");
				if (Tbl !=null && Tbl !="")
				{
					Mx920i Mx920i = new Mx920i();
					Mail[0] = Mx920i.MailStringToStruct(Tbl, ref Len);
					MailCount++;

					//メール認証情報復号化
					if (Mail[0].User !=null && Mail[0].User !="") 
					{
						// The user and password are decrypted only when non-empty, so blank
						// credentials stay blank.
						Mail[0].User = CsLicense.DecryptString(Mail[0].User, Global.SystemName);
					}
					if (Mail[0].Password !=null && Mail[0].Password !="") 
					{
						Mail[0].Password = CsLicense.DecryptString(Mail[0].Password, Global.SystemName);
					}

					OnlineDefine.Console.DisplayMessage("Mail Infomation Load Complete.Mail Send Ready");
				}
				return true;
			}
			catch ( Exception e) 
			{
				return Bf.Errorlog(e, "Mx9320s.Mx930Initialize");
			}
		}
		/// <summary>
		/// Walks the entries and sends at most what each mode or timing allows. It returns true
		/// even when nothing was sent, and false only through the error log.
		/// </summary>
		public bool Mx930Check(int mode, short shop)
		{
			int SysDate = Bf.SysDate();
			int SysTime = Bf.SysTime();

			try 
			{
				int ElapsMinute = 0;
				// Cuts the time to HHMM for matching scheduled times. For example, 93015 becomes
				// "093015" and then "0930".
				string Time = SysTime.ToString("000000").Substring(0,4);
				bool Flg=false;

				// On the first call the baseline is set to now, so an interval mail waits one full
				// interval after startup.
				if (BeforeSendTime == 0)
				{
					BeforeSendDate = SysDate;
					BeforeSendTime = SysTime;
				}

				for (int i=0; i < Mail.Length; i++) 
				{
					if (Mail[i].Status == 0) continue;

					//開店メール
					if (Mail[i].Open ==1 && MailMode == 1) 
					{
						// Open and immediate mails send only when the summary succeeds. The close
						// branch sends without a fresh summary.
						if (Mx930Summary(mode, Mail[i].Company, Mail[i].Shop, Mail[i]) == false)  continue;
								Mx930Send(mode, Mail[i].Company, Mail[i].Shop, Mail[i]); 
						// MailMode must stay set until Mx930Send has run, because the subject and
						// queries depend on it. The reset then stops later entries from matching
						// the same request.
						MailMode = 0;
						BeforeSendDate = SysDate;
						BeforeSendTime = SysTime;
					}
					//閉店メール
					else if (Mail[i].Close ==1 && MailMode == 2) 
					{
						Mx930Send(mode, Mail[i].Company, Mail[i].Shop, Mail[i]);
						MailMode = 0;
						BeforeSendDate = SysDate;
						BeforeSendTime = SysTime;
					}
					//即時メール
					else if (MailMode == 7)
					{
						if (Mx930Summary(mode, Mail[i].Company, Mail[i].Shop, Mail[i]) == false)  continue;
								Mx930Send(mode, Mail[i].Company, Mail[i].Shop, Mail[i]); 
						MailMode = 0;
						BeforeSendDate = SysDate;
						BeforeSendTime = SysTime;
					}
					//間隔メール
					else if (Mail[i].Timing == 0) 
					{
						// From and To are compared with the full HHMMSS time, so the window is
						// inclusive to the second.
						if (Mail[i].From > SysTime) continue;
						if (Mail[i].To   < SysTime)	continue;
					
						CSDate Date = new CSDate();
						CSDate.StructElaps Elaps = Date.ComputeElapsTime(BeforeSendDate, BeforeSendTime, SysDate, SysTime);
						// Turns the elapsed span into minutes. For example, 1 day, 2 hours and 5
						// minutes gives (1*24+2)*60+5 = 1565.
						ElapsMinute = (Elaps.Days*24+Elaps.HH)*60+Elaps.MM;

						// Sends only once the elapsed minutes reach Interval. The baseline moves
						// only on an attempted send.
						if (Mail[i].Interval > ElapsMinute)	continue;
						if (Mx930Summary(mode, Mail[i].Company, Mail[i].Shop, Mail[i]) == false)  continue;
								Mx930Send(mode, Mail[i].Company, Mail[i].Shop, Mail[i]); 
						BeforeSendDate = SysDate;
						BeforeSendTime = SysTime;
					}
					//設定時間メール
					else if (Mail[i].Timing == 1) 
					{
						Flg = false;
						// Each of the twelve slots matches at minute precision. A zero slot is
						// excluded, because "0000" would otherwise match midnight.
						if (Mail[i].Time1.ToString("000000").Substring(0,4) == Time) { if (Mail[i].Time1  != 0){ Flg = true;}}
						if (Mail[i].Time2.ToString("000000").Substring(0,4) == Time) { if (Mail[i].Time2  != 0){ Flg = true;}}
						if (Mail[i].Time3.ToString("000000").Substring(0,4) == Time) { if (Mail[i].Time3  != 0){ Flg = true;}}
						if (Mail[i].Time4.ToString("000000").Substring(0,4) == Time) { if (Mail[i].Time4  != 0){ Flg = true;}}
						if (Mail[i].Time5.ToString("000000").Substring(0,4) == Time) { if (Mail[i].Time5  != 0){ Flg = true;}}
						if (Mail[i].Time6.ToString("000000").Substring(0,4) == Time) { if (Mail[i].Time6  != 0){ Flg = true;}}
						if (Mail[i].Time7.ToString("000000").Substring(0,4) == Time) { if (Mail[i].Time7  != 0){ Flg = true;}}
						if (Mail[i].Time8.ToString("000000").Substring(0,4) == Time) { if (Mail[i].Time8  != 0){ Flg = true;}}
						if (Mail[i].Time9.ToString("000000").Substring(0,4) == Time) { if (Mail[i].Time9  != 0){ Flg = true;}}
						if (Mail[i].Time10.ToString("000000").Substring(0,4) == Time) { if (Mail[i].Time10 != 0){ Flg = true;}}
						if (Mail[i].Time11.ToString("000000").Substring(0,4) == Time) { if (Mail[i].Time11 != 0){ Flg = true;}}
						if (Mail[i].Time12.ToString("000000").Substring(0,4) == Time) { if (Mail[i].Time12 != 0){ Flg = true;}}
						if (Flg == false)  continue;
						if (Mx930Summary(mode, Mail[i].Company, Mail[i].Shop, Mail[i]) == false)  continue;
								Mx930Send(mode, Mail[i].Company, Mail[i].Shop, Mail[i]);
						BeforeSendDate = SysDate;
						BeforeSendTime = SysTime;
					}
				}
				return true;
			} 
			catch ( Exception e) 
			{
				return Bf.Errorlog(e, "Mx9320s.Mx930Check");
			}
		}
		/// <summary>
		/// Rebuilds the day's summary for one shop by running Rx930Proc, then keeps its calculated
		/// cash balance in CompZan. Both runs cover only the company's business date TDate.
		/// </summary>
		public bool Mx930Summary(int mode, short company, short shop, Mx920i.MailInfo mail)
		{

			BData	BData 		= new BData();
			try 
			{
				LCompany	LCompany 	= new LCompany();
				
				if (LCompany.Get(company) == false)	return Bf.Errorlog("会社情報未登録." + company + "/Mx930Summary"); 

				OnlineDefine.Console.DisplayMessage("業績集計開始 (" + Bf.SetDate(10,LCompany.F.TDate)+ ")");

				//処理対象データベースのオープン
				BData.Open();
				// Mode 3 runs only when the product-category section will be sent. Its result is
				// committed before a new transaction starts for mode 5.
				BData.BeginTransaction();
				
				Rx930s		Rx930s		= new Rx930s();
				Rx930i		Rx930i		= new Rx930i();

				if (mail.SendGGroup ==0) 
				{
					Rx930i.t.B.ExecuteMode	= 1;
					Rx930i.t.B.Transaction	= "Rx930";
					Rx930i.t.Function	= 1;
					Rx930i.t.Mode		= 3;
					Rx930i.t.Company	= company;
					Rx930i.t.Shop		= shop;
					Rx930i.t.GDateF		= LCompany.F.TDate;
					Rx930i.t.GDateT		= LCompany.F.TDate;
					Rx930i.t.TimeKbn	= 0;
							
					if (Rx930s.Rx930Proc(null, BData, Rx930i, null) == false) 
						return Bf.Errorlog("商品種類別集計でエラー." +
							"Company=" + company + 
							".Shop="   + shop + 
							"/Mx930Summary");

					BData.Commit();
					BData.BeginTransaction();
				}

				// The same request object is reused: every field is set again, and Mode 5 replaces
				// 3.
				Rx930i.t.B.ExecuteMode	= 1;
				Rx930i.t.B.Transaction	= "Rx930";
				Rx930i.t.Function	= 1;
				Rx930i.t.Mode		= 5;
				Rx930i.t.Company	= company;
				Rx930i.t.Shop		= shop;
				Rx930i.t.GDateF		= LCompany.F.TDate;
				Rx930i.t.GDateT		= LCompany.F.TDate;
				Rx930i.t.TimeKbn	= 0;
							
				if (Rx930s.Rx930Proc(null, BData, Rx930i, null) == false) 
					return Bf.Errorlog("精算方法別集計でエラー." +
						"Company=" + company + 
						".Shop="   + shop + 
						"/Mx930Summary");
				// Copied only after the mode 5 run succeeds. On failure CompZan keeps its previous
				// value.
				CompZan = Rx930s.CompZan;

				//終了
				BData.Commit();
				BData.Close();

				OnlineDefine.Console.DisplayMessage("業績集計終了 (" + Bf.SetDate(10,LCompany.F.TDate)+ ")");

				return true;
				
			}
			catch ( Exception e) 
			{
				return Bf.Errorlog(e, "Mx930Summary");
			}
			finally
			{
				// Runs on every exit path, including the early error returns.
				BData.Close();
			}

		}
		/// <summary>
		/// Builds a plain-text report in sections from order and summary tables, then sends a
		/// separate message to each non-empty address. It returns true without sending when an
		/// unchanged body is suppressed.
		/// </summary>
		public bool Mx930Send(int mode, short company, short shop, Mx920i.MailInfo mail)
		{

			BData	BData 		= new BData();
			try 
			{
				string Subject		= "";
				string Body		= "";
				string Tbl		= "";
				string Status		= "";

				if (MailMode == 0) Status = "";
				if (MailMode == 1) Status = " 開店";
				if (MailMode == 2) Status = " 閉店";
				if (MailMode == 7) Status = "";

				// The subject carries the open or close label and the current date and time.
				Subject = mail.Title
					+ " (" + Status + " "
					+ Bf.SetDate(20)
					+ " " + Bf.SetTime(20) + "現在 )";
	
				LCompany		LCompany 	= new LCompany();
				LShop			LShop 		= new LShop();
				ISummary		ISummary 	= new ISummary();
				IOrderHead		IOrderHead 	= new IOrderHead();

				if (LCompany.Get(company) == false)	return Bf.Errorlog("会社情報未登録." + company + "/Mx930Send"); 
				// The result is not checked; the shop name is taken from whatever LShop.F holds.
				LShop.Get(company,shop);
				Body += LShop.F.ShopName + "\r\n";

				int kensu=0;
				long	avgNum = 0;
				int nincount=0;
				long avgAmt=0;
				long	Total=0;

				//処理対象データベースのオープン
				//来店中情報
				if (MailMode != 2)
				{
					Tbl = "Select * From iOrderHead ";
					Tbl += " Where iOrderHead.Company="	+ company;
					Tbl += "   And iOrderHead.Shop="	+ shop;
					Tbl += "   And iOrderHead.OStatus=1";
					Tbl += "   And iOrderHead.Recid=0";
				}
				else
				{
					Tbl = "Select * From iOrderStockH ";
					Tbl += " Where iOrderStockH.Company="		+ company;
					Tbl += "   And iOrderStockH.Shop="		+ shop;
					Tbl += "   And iOrderStockH.GDate="		+ LCompany.F.TDate;
					Tbl += "   And iOrderStockH.OStatus=1";
					Tbl += "   And iOrderStockH.Recid=0";

				}
				BData.ExecuteReader(Tbl);
				while(BData.Read())
				{
					IOrderHead.F = IOrderHead.DataToStruct(BData);
					kensu++;
					// The head count is the sum of the four coming-customer fields on each order.
					nincount += IOrderHead.F.ComingAdultM + IOrderHead.F.ComingAdultW + IOrderHead.F.ComingChildM + IOrderHead.F.ComingChildW;
				}
				BData.Close();

				Body += "\r\n";
				Body += "□ 来店中\r\n";
				Body += "お客様組数 " + kensu + "組\r\n";
				Body += "お客様人数 " + nincount +"人\r\n";


				//総来店数
				kensu       = 0;
				avgNum      = 0;
				nincount    = 0;
				avgAmt      = 0;
				Total       = 0;
				//処理対象データベースのオープン
				if (MailMode != 2)
				{
					Tbl = "Select * From iOrderHead ";
					Tbl += " Where iOrderHead.Company="	+ company;
					Tbl += "   And iOrderHead.Shop="	+ shop;
					// Total visits cover every status except 9, with no Recid filter.
					Tbl += "   And iOrderHead.OStatus<>9";
				}
				else
				{
					Tbl = "Select * From iOrderStockH ";
					Tbl += " Where iOrderStockH.Company="		+ company;
					Tbl += "   And iOrderStockH.Shop="		+ shop;
					Tbl += "   And iOrderStockH.GDate="		+ LCompany.F.TDate;
					Tbl += "   And iOrderStockH.OStatus<>9";

				}
				BData.ExecuteReader(Tbl);
				while(BData.Read())
				{
					IOrderHead.F = IOrderHead.DataToStruct(BData);
					kensu++;
					nincount += IOrderHead.F.ComingAdultM + IOrderHead.F.ComingAdultW + IOrderHead.F.ComingChildM + IOrderHead.F.ComingChildW;
					Total    += IOrderHead.F.Total;
				}
				// Integer averages with guards against division by zero. For example, a Total of
				// 30000 over 4 groups and 10 people gives 7500 and 3000, with any fraction
				// truncated.
				if (kensu != 0)		avgNum = Total / kensu;
				if (nincount != 0)	avgAmt = Total / nincount;
				BData.Close();


				Body += "\r\n";
				Body += "□ 総来店数\r\n";
				Body += "お客様組数 " + kensu + "組" + "  " + Bf.SEditXR(avgNum.ToString("#,###,##0"), 9) + "円\r\n";
				Body += "お客様人数 " + nincount +"人" + "  " + Bf.SEditXR(avgAmt.ToString("#,###,##0"), 9) + "円\r\n";
				

				int Kensu=0;
				int Money=0;
				//精算方法別
				//処理対象データベースのオープン
				Tbl =  "Select * From iSummary ";
				Tbl += " Where iSummary.Company="	+ company;
				Tbl += "   And iSummary.GDate="		+ LCompany.F.TDate;
				Tbl += "   And iSummary.Shop="		+ shop;
				Tbl += "   And iSummary.Group1=5";
				Tbl += "   And iSummary.Recid=0";
				Tbl += " Order by iSummary.Field1, iSummary.Group2";
				if (MailMode == 2) Tbl = Tbl.Replace("iOrderHead", "iSummary");

				BData.ExecuteReader(Tbl);
				Body += "\r\n";
				Body += "□ 精算方法別(精算済)\r\n";
				while(BData.Read())
				{
					ISummary.F = ISummary.DataToStruct(BData);
					// The row with Group2 9999 is preceded by a separator line. The order-by
					// clause places it by Field1 and Group2.
					if (ISummary.F.Group2 == 9999) Body += "------------------------\r\n";
					Body += Bf.SEditZL(ISummary.F.GroupName, 4);
					Body += Bf.SEditXR(ISummary.F.TotalC.ToString("##0"),3)+"件";
					Body += Bf.SEditXR(ISummary.F.TotalK.ToString("#,###,##0"), 9)+"円";
					Body += "\r\n";
					Kensu += ISummary.F.TotalC;
					Money += ISummary.F.TotalK;
				}
				BData.Close();


				//商品種類別
				if (mail.SendGGroup == 0) 
				{
					Kensu=0;
					Money=0;
					//処理対象データベースのオープン
					Tbl = "Select * From iSummary ";
					Tbl += " Where iSummary.Company="	+ company;
					Tbl += "   And iSummary.GDate="		+ LCompany.F.TDate;
					Tbl += "   And iSummary.Shop="		+ shop;
					Tbl += "   And iSummary.Group1=2";
					Tbl += "   And iSummary.Recid=0";
					Tbl += " Order by iSummary.Field1, iSummary.Group2";
					if (MailMode == 2) Tbl = Tbl.Replace("iOrderHead", "iSummary");
					
					BData.ExecuteReader(Tbl);
					Body += "\r\n";
					Body += "□ 商品種類別(未清算含)\r\n";
					while(BData.Read())
					{
						ISummary.F = ISummary.DataToStruct(BData);
						Body += Bf.SEditZL(ISummary.F.GroupName, 4);
						Body += Bf.SEditXR(ISummary.F.TotalC.ToString("##0"),3)+"件";
						Body += Bf.SEditXR(ISummary.F.TotalK.ToString("#,###,##0"), 9)+"円";
						Body += "\r\n";
						Kensu += ISummary.F.TotalC;
						Money += ISummary.F.TotalK;
					}
					BData.Close();
					Body += "------------------------\r\n";
					Body += Bf.SEditZL("合　計", 4);
					Body += Bf.SEditXR(Kensu.ToString("##0"),3)+"件";
					Body += Bf.SEditXR(Money.ToString("#,###,##0"), 9)+"円";
					Body += "\r\n";
				}


				if (mail.SendGenkin == 0) 
				{
					// The cash section needs both the mail setting and shop flag Flg12 to be set.
					if (LShop.F.Flg12 == 1) 
					{
						//現金有高
						//処理対象データベースのオープン
						Tbl =  "Select * From iSummary ";
						Tbl += " Where iSummary.Company="	+ company;
						Tbl += "   And iSummary.GDate="		+ LCompany.F.TDate;
						Tbl += "   And iSummary.Shop="		+ shop;
						Tbl += "   And iSummary.Group1=7";
						Tbl += "   And iSummary.Recid=0";
						Tbl += " Order by iSummary.Group2 desc";

						BData.ExecuteReader(Tbl);
						Body += "\r\n";
						Body += "□ 現金有高\r\n";
						// Only the first row, the one with the highest Group2, is reported. Each
						// Sum element holds two denominations in C and K, as the labels show.
						if (BData.Read())
						{
							ISummary.F = ISummary.DataToStruct(BData);
							Body += "一万円"	+ Bf.SEditXR(ISummary.F.Sum[0].C.ToString("#,##0"),5) + "枚\r\n";
							Body += "五千円"	+ Bf.SEditXR(ISummary.F.Sum[0].K.ToString("#,##0"),5) + "枚\r\n";
							Body += "二千円"	+ Bf.SEditXR(ISummary.F.Sum[1].C.ToString("#,##0"),5) + "枚\r\n";
							Body += "千円札"	+ Bf.SEditXR(ISummary.F.Sum[1].K.ToString("#,##0"),5) + "枚\r\n";
							Body += "\r\n";
							Body += "五百円"	+ Bf.SEditXR(ISummary.F.Sum[2].K.ToString("#,##0"),5) + "枚\r\n";
							Body += "百円硬"	+ Bf.SEditXR(ISummary.F.Sum[3].C.ToString("#,##0"),5) + "枚\r\n";
							Body += "五十円"	+ Bf.SEditXR(ISummary.F.Sum[3].K.ToString("#,##0"),5) + "枚\r\n";
							Body += "十円硬"	+ Bf.SEditXR(ISummary.F.Sum[4].C.ToString("#,##0"),5) + "枚\r\n";
							Body += "五円硬"	+ Bf.SEditXR(ISummary.F.Sum[4].K.ToString("#,##0"),5) + "枚\r\n";
							Body += "一円硬"	+ Bf.SEditXR(ISummary.F.Sum[5].C.ToString("#,##0"),5) + "枚\r\n";
							Body += "\r\n";

							Body += "現金有高"	 + Bf.SEditXR(ISummary.F.TotalK.ToString("#,###,##0"),9) + "円";
							Body += "\r\n";
							// Difference equals counted cash minus the calculated balance. For
							// example, 50,000 counted against 49,500 calculated shows 500.
							Total = ISummary.F.TotalK - CompZan;
							Body += "計算有高"	 + Bf.SEditXR(CompZan.ToString("#,###,##0"),9) + "円";
							Body += "\r\n";
							Body += "金額差異"	 + Bf.SEditXR(Total.ToString("#,###,##0"),9) + "円";
							Body += "\r\n";

						}
						BData.Close();
					}
				}

				//前回送信と内容チェック
				if (mail.Update == 1 && (MailMode == 0 || MailMode == 7))
				{
					// Only the body is compared, because the subject always carries a fresh time.
					// Returning true lets Mx930Check still move its baseline.
					if (BeforeBody == Body)
					{
						OnlineDefine.Console.DisplayMessage(Status + ".メール送信は前回送信内容と同一なので送信を行いません。");
						return true;
					}
				}
				
				//SMTP送信準備
				string[]	MailAddress = new string[4];
				if (MailMode == 0) Status = "時間Mail";
				if (MailMode == 1) Status = "開店Mail";
				if (MailMode == 2) Status = "閉店Mail";
				if (MailMode == 7) Status = "即時Mail";

				MailAddress[0] = mail.SendAddress1;
				MailAddress[1] = mail.SendAddress2;
				MailAddress[2] = mail.SendAddress3;
				MailAddress[3] = mail.SendAddress4;

				//POP-Before-SMTP
				if (mail.POP3 !=null && mail.POP3 != "")
				{
					TcpClient tcp = new TcpClient();
					if (mail.POP3Port==0)
					{
						// Falls back to the standard POP3 port when none is set.
						mail.POP3Port=110;
					}

					//伝票入力が起動されていない場合での時間メール送信時にエラーになるが、通常は動作する為そのままとしておく
					tcp.Connect(mail.POP3,mail.POP3Port);

					using (StreamWriter sw = new StreamWriter(tcp.GetStream() ) )
					{
						// Sends the login and QUIT in one write. Disposing the writer flushes it
						// before the connection closes.
						sw.Write("USER " + mail.User.Trim() + "\n" +
							"PASS " + mail.Password.Trim() +"\n" +
							"QUIT" + "\n");
					}
					tcp.Close();
				}


				//SMTP送信メイン

				for (int i=0; i<4; i++) 
				{
					if (MailAddress[i] == null || MailAddress[i]=="") continue;

					// A new client and message are built for each address, so each recipient gets
					// an individual message.
					SmtpClient smtp = new SmtpClient();
					smtp.Timeout =MAIL_Timeout;
					smtp.Host = mail.Smtp;

					// A zero port leaves the client's default port in place.
					if (mail.SmtpPort != 0)
					{
						smtp.Port = mail.SmtpPort;
					}

					// Credentials are attached only when a user name is configured.
					if (mail.User.Trim() !="")
					{
						smtp.Credentials = new NetworkCredential(mail.User.Trim(),mail.Password.Trim());
					}

					MailMessage Msg		= new MailMessage();

					Msg.From			= new MailAddress(mail.DestAddress, mail.DestName);
					Msg.Subject			= Subject;
					Msg.Body			= Body;
					Msg.To.Add(new MailAddress(MailAddress[i]));
		
					// If this throws, the remaining addresses are skipped and BeforeBody is not
					// updated.
					smtp.Send(Msg);
					Msg.Dispose();

					OnlineDefine.Console.DisplayMessage(Status + ".Mail Send.From=" + mail.DestAddress 
						+ ".To=" + MailAddress[i]);
					
				}
				BeforeMailMode	= MailMode;
				// Recorded only after every address has been sent.
				BeforeBody	= Body;
				return true;
			}
			catch ( Exception e ) 
			{
				// The error is shown on the console and also written to the log. The method
				// returns the logger's result.
				OnlineDefine.Console.DisplayMessage("Mail Send Error=" + e.Message +".Mail=" + mail.DestAddress);
				return Bf.Errorlog(e, "Mx930s.Mx930Send");
			}
			finally
			{
				BData.Close();
			}
		}

	}
				
}
