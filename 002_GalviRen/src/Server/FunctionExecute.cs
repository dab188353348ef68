/*
 * Routes one client request to the handler for its transaction code. ExecuteMain takes the code as
 * the text before the first Global.SplitChar in ArrivalText, trimmed and upper-cased, and rejects
 * it if it is empty or shorter than three characters. It then picks a group by the first three
 * characters and a handler class by the full code, creates a new instance and passes it Handler
 * and ArrivalText. ExecuteBinary does the same for codes starting "#RIP" and also passes
 * ArrivalBinary. An unmatched code gets an "invalid transaction" reply, and an exception is logged
 * and answered with an internal-error reply.
 */
using System;
using System.Text;
using System.Windows.Forms;


using GalviRen;
using GalviRen.Common;
using GalviRen.Server;

namespace GalviRen.Server
{
	/// <summary>処理実行</summary>
	public class FunctionExecute 
	{
		//<クライアント受信文字列>
		public GalviRen.Sockets Handler;
		/// <summary>
		/// The whole received text; only the part before the first Global.SplitChar is read here,
		/// and handlers receive the full builder unchanged.
		/// </summary>
		public StringBuilder ArrivalText;
        /// <summary>
        /// Read only by ExecuteBinary, which passes it to Rip100s together with ArrivalText.
        /// </summary>
        public byte[] ArrivalBinary;
		
		/// <summary>
		/// The parameter is never read, so callers may pass any value; Handler and ArrivalText must
		/// be set before the call.
		/// </summary>
		public void ExecuteMain(Object obj) 
		{	
			// If ArrivalText holds no Global.SplitChar, IndexOf returns -1 and Substring throws,
			// so the request ends in the catch block with the internal-error reply. For " cs010"
			// followed by the separator and data, tr becomes "CS010".
			try
			{

								
				//<トランザクションコード取得>
				string tr	= ArrivalText.ToString().Substring(0,ArrivalText.ToString().IndexOf(Global.SplitChar)).Trim().ToUpper();

				//<<パラメータチェック>>
				if(tr.Equals(""))
				{
					//<通信チェック>
					Handler.Send(Bf.SysDate() 
						+ "\t" + "トランザクションコードが指定されていません。");
					// An empty code is answered with the server date and a message rather than the
					// invalid-transaction format.
					return;
				}
				else if(tr.Length < 3)
				{
					//<通信チェック>
					Handler.Send(Bf.SysDate() 
						+ "\t" + "トランザクションコードが不正です。(桁数チェック)");
					// Codes of one or two characters stop here, which keeps tr.Substring(0,3)
					// below from throwing.
					return; 
				}

				// Two-level dispatch: a known prefix whose inner switch has no match breaks out to
				// the invalid-transaction reply. For example, "CS015" enters the "CS0" group,
				// matches nothing and falls through to that reply.
				switch(tr.Substring(0,3))
				{
					//<システム制御>
					case "SYS":
						switch(tr)
						{
							//<システム接続確認>
							case "SYSTEM TEST":
							// Fields are tab-separated: a label, two fixed texts, then the server
							// date and time.
							Handler.Send("System Test\t"
								+ "システムテスト" + "\t" + "ｼｽﾃﾑﾃｽﾄ" +"\t"
								+ Bf.SysDate() +"\t"+ Bf.SysTime()
								);
								return;
						case "SYSTEM CONNECTION":
							Handler.Send(Bf.SysDate() 
								+  "\t" + Bf.SysTime());
							return;
						case "SYSTEM TERMINATE":
							//<終了指令はサーバー自身からだけ受ける>
							if (!Handler.FromServer()) break;
							Handler.Send("Terminate Accept");
							// A blank line, the received-terminate message and another blank line
							// are written through Putfile before the application is told to exit.
							Bf.Putfile(Bf.EventType.Normal,"");
							Bf.Putfile(Bf.EventType.Normal,"終了指令を受信しました。");
							Bf.Putfile(Bf.EventType.Normal,"");
							// Application.Exit asks the Windows Forms message loops to close; the
							// acknowledgement has already been sent.
							Application.Exit();
							return;
						case "SYSTEM FORCE TERMINATE":
							if (!Handler.FromServer()) break;
							Handler.Send("Force Terminate Accept");
							// Unlike "SYSTEM TERMINATE", this path writes nothing to the log
							// before exiting.
							Application.Exit();
							return;
					}
						break;
					//<CS・基本設定>
				case "CS0":
					//<トランザクションの振分け>
					switch(tr)
					{
						case "CS000":
							Cs000s cs000s = new Cs000s();
							cs000s.Cs000Socket(Handler,ArrivalText);
								return;
						case "CS010":
							Cs010s cs010s = new Cs010s();
							cs010s.Cs010Socket(Handler,ArrivalText);
							return;
						case "CS011":
							Cs011s cs011s = new Cs011s();
							cs011s.Cs011Socket(Handler,ArrivalText);
							return;
						case "CS012":
							Cs012s cs012s = new Cs012s();
							cs012s.Cs012Socket(Handler,ArrivalText);
							return;
						case "CS017":
							Cs017s cs017s = new Cs017s();
							cs017s.Cs017Socket(Handler,ArrivalText);
							return;
						case "CS019":
							Cs019s cs019s = new Cs019s();
							cs019s.Cs019Socket(Handler,ArrivalText);
							return;
						case "CS080":
							Cs080s cs080s = new Cs080s();
							cs080s.Cs080Socket(Handler,ArrivalText);
							return;
					}
					break;
					//<CS・ｸﾚｼﾞｯﾄｶｰﾄﾞ>
				case "CS3":
					// tr is already upper-cased, so this ToUpper does not change the comparison.
					switch(tr.ToUpper())
					{
						case "CS300":
							Cs300s cs300s = new Cs300s();
							cs300s.Cs300Socket(Handler,ArrivalText);
							return;
						case "CS320":
							Cs320s cs320s = new Cs320s();
							cs320s.Cs320Socket(Handler,ArrivalText);
							return;
					}
					break;
					//<CS・ﾌﾟﾘﾍﾟｲﾄﾞｶｰﾄﾞ>
				case "CS9":
					switch(tr)
					{
						case "CS900":
							Cs900s cs900s = new Cs900s();
							cs900s.Cs900Socket(Handler,ArrivalText);
							return;
						case "CS9XX":
							Cs9xxs cs9xxs = new Cs9xxs();
							cs9xxs.Cs9xxSocket(Handler,ArrivalText);
							return;
						case "CS9ZZ":
							Cs9zzs cs9zzs = new Cs9zzs();
							cs9zzs.Cs900Socket(Handler,ArrivalText);
							return;
						case "CS910":
							Cs910s cs910s = new Cs910s();
							cs910s.Cs910Socket(Handler,ArrivalText);
							return;
						case "CS930":
							Cs930s cs930s = new Cs930s();
							cs930s.Cs930Socket(Handler,ArrivalText);
							return;
					}
					break;
					//<RX・ユーザマスタ>
				case "RX0":
					switch(tr)
					{
						case "RX030":
							Rx030s rx030s = new Rx030s();
							rx030s.Rx030Socket(Handler,ArrivalText);
							return;
						case "RX032":
							Rx032s rx032s = new Rx032s();
							rx032s.Rx030Socket(Handler,ArrivalText);
							return;
						case "RX040":
							Rx040s rx040s = new Rx040s();
							rx040s.Rx040Socket(Handler,ArrivalText);
							return;
						case "RX041":
							Rx041s rx041s = new Rx041s();
							rx041s.Rx041Socket(Handler,ArrivalText);
							return;
						case "RX042":
							Rx042s rx042s = new Rx042s();
							rx042s.Rx042Socket(Handler,ArrivalText);
							return;
					}
					break;
					//<Rx・アカウントマスタ>
				case "RX1":
					switch(tr)
					{
						case "RX100":
							Rx100s rx100s = new Rx100s();
							rx100s.Rx100Socket(Handler,ArrivalText);
							return;
						case "RX120":
							Rx120s rx120s = new Rx120s();
							rx120s.Rx120Socket(Handler,ArrivalText);
							return;
						case "RX140":
							Rx140s rx140s = new Rx140s();
							rx140s.Rx140Socket(Handler,ArrivalText);
							return;
						case "RX170":
							Rx170s rx170s = new Rx170s();
							rx170s.Rx170Socket(Handler,ArrivalText);
							return;
						case "RX172":
							Rx172s rx172s = new Rx172s();
							rx172s.Rx172Socket(Handler,ArrivalText);
							return;
					}
					break;
					//<Rx・コンテンツマスタ>
				case "RX2":
					switch(tr)
					{
						case "RX200":
							Rx200s rx200s = new Rx200s();
							rx200s.Rx200Socket(Handler,ArrivalText);
							return;
					}
					break;
					//<RX・クレジット管理>
				case "RX4":
					switch(tr)
					{
						case "RX400":
							Rx400s rx400s = new Rx400s();
							rx400s.Rx400Socket(Handler,ArrivalText);
							return;
						case "RX410":
							Rx410s rx410s = new Rx410s();
							rx410s.Rx410Socket(Handler,ArrivalText);
							return;
						case "RX420":
							Rx420s rx420s = new Rx420s();
							rx420s.Rx420Socket(Handler,ArrivalText);
							return;
						case "RX480":
							Rx480s rx480s = new Rx480s();
							rx480s.Rx480Socket(Handler,ArrivalText);
							return;
						case "RX485":
							Rx485s rx485s = new Rx485s();
							rx485s.Rx485Socket(Handler,ArrivalText);
							return;
					}
					break;
					//<RX・プリペイド管理>
				case "RX9":
					switch(tr)
					{
						case "RX900":
							Rx900s rx900s = new Rx900s();
							rx900s.Rx900Socket(Handler,ArrivalText);
							return;
						case "RX930":
							Rx930s rx930s = new Rx930s();
							rx930s.Rx930Socket(Handler,ArrivalText);
							return;
					}
					break;
					//<MX・管理ＩＤマスタ>
				case "MX1":
					switch(tr)
					{
						case "MX100":
							Mx100s mx100s = new Mx100s();
							mx100s.Mx100Socket(Handler,ArrivalText);
							return;
						case "MX110":
							Mx110s mx110s = new Mx110s();
							mx110s.Mx110Socket(Handler,ArrivalText);
							return;
						case "MX140":
							Mx140s mx140s = new Mx140s();
							mx140s.Mx140Socket(Handler,ArrivalText);
							return;
						case "MX141":
							Mx141s mx141s = new Mx141s();
							mx141s.Mx141Socket(Handler,ArrivalText);
							return;
						case "MX142":
							Mx142s mx142s = new Mx142s();
							mx142s.Mx142Socket(Handler,ArrivalText);
							return;
						case "MX160":
							Mx160s mx160s = new Mx160s();
							mx160s.Mx160Socket(Handler,ArrivalText);
							return;
						case "MX170":
							Mx170s mx170s = new Mx170s();
							mx170s.Mx170Socket(Handler,ArrivalText);
							return;
					}
					break;
					//<MX・業態マスタ>
				case "MX2":
					switch(tr)
					{
						case "MX200":
							Mx200s mx200s = new Mx200s();
							mx200s.Mx200Socket(Handler,ArrivalText);
							return;
						case "MX220":
							Mx220s mx220s = new Mx220s();
							mx220s.Mx220Socket(Handler,ArrivalText);
							return;
						case "MX230":
							Mx230s mx230s = new Mx230s();
							mx230s.Mx230Socket(Handler,ArrivalText);
							return;
					}
					break;

					//<MX・商品マスタ>
				case "MX9":
					switch(tr)
					{
						case "MX900":
							Mx900s mx900s = new Mx900s();
							mx900s.Mx900Socket(Handler,ArrivalText);
							return;
						case "MX920":
							Mx920s mx920s = new Mx920s();
							mx920s.Mx920Socket(Handler,ArrivalText);
							return;
						case "MX950":
							Mx950s mx950s = new Mx950s();
							mx950s.Mx950Socket(Handler,ArrivalText);
							return;
					}
					break;
				// These codes are six characters long. "RIP100" has no case here, so it gets the
				// invalid-transaction reply; "#RIP100" is served by ExecuteBinary.
				case "RIP":
					//<トランザクションの振分け>
					switch(tr)
					{
						case "RIP200":
							Rip200s rip200s = new Rip200s();
							rip200s.Rip200Socket(Handler,ArrivalText);
							return;
						case "RIP300":
							Rip300s rip300s = new Rip300s();
							rip300s.Rip300Socket(Handler,ArrivalText);
							return;
					}
					break;
				case "LIC":
					//<トランザクションの振分け>
					switch(tr)
					{
						case "LIC100":
							Lic100s lic100s = new Lic100s();
							lic100s.Lic100Socket(Handler,ArrivalText);
							return;
					}
					break;
				// Any other prefix leaves the switch and reaches the invalid-transaction reply,
				// whose fields are the code, "*", "0" and then the error text.
				default:
					break;
				}

				//<無効なトランザクション>
				Handler.Send(tr + "\t*\t0\t" +
							@"System:/Error:(ExecuteMain) " + "\r\n " +	
							"無効なトランザクションです。" + tr + "\r\n" +
							"(要求した機能は実装されていません。)"
						);
			}
			//<例外処理発生>
			catch (Exception ex)
			{
				// The exception is logged on the server only; the client gets a fixed message with
				// no exception detail.
				Bf.Errorlog(ex);
				Handler.Send("\t" +	@"System:/Error:(Execute.ExecuteMain) " + "\r\n " +	"システム内部エラーが発生しました。");
			}
		}

        /// <summary>
        /// The parameter is not read. This path serves requests that carry a binary payload in
        /// ArrivalBinary alongside the text.
        /// </summary>
        public void ExecuteBinary(object obj)
        {
            //<< バイナリ受信するメソッド >>
            try
            {
                string[] stArrivalText = ArrivalText.ToString().Split('\t');
				// tr is not trimmed or upper-cased here. The checks below trim only for testing,
				// and upper-casing happens at each comparison, so "#rip100" still matches.
				string tr = ArrivalText.ToString().Substring(0,ArrivalText.ToString().IndexOf(Global.SplitChar));
				if(tr.Trim().Equals(""))
				{
					//<通信チェック>
					Handler.Send(Bf.SysDate() 
						+ "\t" + "トランザクションコードが指定されていません。");
					return;
				}
				else if(tr.Trim().Length < 3)
				{
					//<通信チェック>
					Handler.Send(Bf.SysDate() 
						+ "\t" + "トランザクションコードが不正です。(桁数チェック)");
					return; 
				}
                // The first four characters include the leading '#', so "#RIP100" selects the
                // "#RIP" group.
                switch(tr.Substring(0,4).ToUpper())
                {
						//<Rip100s Comリソース管理 更新>
					case "#RIP":
						switch(tr.ToUpper())
						{
							case "#RIP100":
								Rip100s rip100s = new Rip100s();
								// The binary payload is passed as a third argument, which
								// ExecuteMain's handlers do not take.
								rip100s.Rip100Socket(Handler,ArrivalText,ArrivalBinary);
								return;
						}
						// An unmatched "#RIP" code, and any other prefix, continue to the same
						// invalid-transaction reply used by ExecuteMain.
						break;

				}


				//<無効なトランザクション>
				Handler.Send(tr + "\t*\t0\t" +
					@"System:/Error:(ExecuteMain) " + "\r\n " +	
					"無効なトランザクションです。" + tr + "\r\n" +
					"(要求した機能は実装されていません。)"
					);
			}
				//<例外処理発生>
				
            catch (Exception ex)
            {
                // This matches ExecuteMain's exception handling, but the reply names ExecuteBinary
                // so the two paths can be told apart.
                Bf.Errorlog(ex);
                Handler.Send("\t" +	@"System:/Error:(Execute.ExecuteBinary) " + "\r\n " +	"システム内部エラーが発生しました。");
            }
			
        }
	}
}
