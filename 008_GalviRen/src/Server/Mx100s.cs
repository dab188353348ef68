/*
 * Handles one configuration-registration request received over a socket. Mx100Socket parses the
 * request, updates the caller's login record and runs Mx100Proc inside a single database
 * transaction. On success it sends back the collected query messages; on failure it sends an error
 * header. Mx100Proc can assign the configuration number, rebuilds the configuration's
 * LGListHead/LGList rows (or only deletes them in mode 9) and maintains its LShopCode row. It then
 * repeats the rebuild for every LGoods row whose CFlg2 points at the configuration. The date and
 * time fields are shared by both methods, and Mx100Socket refreshes them for each request.
 */
namespace GalviRen.Server
{
	using GalviRen.Common;
	using GalviRen.Compute;
	using GalviRen.Data;
	using GalviRen.Interface;
	using System;
	using System.Net;
	using System.Text;

	/// <summary>
	/// 構成登録のサーバー処理クラス - Mx100s
	/// <para>
	/// Mx100を制御するためのクラス．
	/// </para>
	/// 
	/// <para>
	/// <c>&lt; 更新履歴 &gt;</c>
	/// <list type="table">
	///		<listheader>
	///			<term>日付</term>
	///			<description>更新内容</description>
	///		</listheader>
	///		<item>
	///			<term>2008.2.15</term>
	///			<description>Net移行</description>
	///		</item>
	/// </list>
	/// 
	/// </para>
	/// </summary>
	public class Mx100s
	{
		//アドレス
		/// <summary>接続相手のアドレス</summary>
		private string _currAddress = "";

		/// <summary>接続相手のポート</summary>
		private string _currPort = "";

		//システム日付/時刻
		/// <summary>システム日付</summary>
		private int _currDate = 0;

		/// <summary>システム時刻</summary>
		private int _currTime = 0;


		/// <summary>
		/// 初期処理
		/// <para>
		/// システム日付/時刻を取得して，メンバー変数に格納する．
		/// </para>
		/// </summary>
		public Mx100s() {
			// The date and time captured here are overwritten again at the start of Mx100Socket,
			// so rows are stamped with the time the request started rather than when the object
			// was built.
			_currDate = Bf.SysDate();
			_currTime = Bf.SysTime();
		}


		/// <summary>
		/// Mx100登録
		/// <para>
		/// 受信したソケットとリクエストデータを使用して与えられた構成を登録する
		/// </para>
		/// </summary>
		/// <param name="ssocket">ソケット</param>
		/// <param name="requestData">リクエストデータ</param>
		public void Mx100Socket(Sockets ssocket, StringBuilder requestData) {

			//クラスの生成
			BData update = new BData();
			LSecurityLog securityLog = new LSecurityLog();	//セキュリティログ
			Mx100i mx100i = new Mx100i();					//Mx100用インターフェース

			// Any exception from address lookup, parsing, the login update or processing ends in
			// the catch below, which replies with result code 9999 instead of the normal response.
			try {
				// Mx100Proc fills this buffer only on success; on failure it is ignored and the
				// header message is sent instead.
				StringBuilder responseData = new StringBuilder("");

				//システム日付/時刻取得
				_currDate = Bf.SysDate();
				_currTime = Bf.SysTime();

				//相手IPアドレス取得
				_currAddress = ((IPEndPoint)ssocket.WorkSockets.RemoteEndPoint).Address.ToString();
				// The remote address and port are kept as strings because they are used in log
				// text, in CSLogin.Update and later in send.Execute.
				_currPort = ((IPEndPoint)ssocket.WorkSockets.RemoteEndPoint).Port.ToString();

				OnlineDefine.Console.Display("Mx100.Proc Start   .IP=" + _currAddress + ".Port=" + _currPort);
				Bf.Putfile(Bf.EventType.Information, "Mx100.Proc Start   .IP=" + _currAddress + ".Port=" + _currPort);

				//電文を構造体に編集
				mx100i.Mx100tToStruct(requestData);

				//電文のヘッダ部に受信した(JavaVMで生成された)トランザクションを
				//設定して，再度電文へ戻す
				mx100i.h.B.Transaction = mx100i.t.B.Transaction;	// T <-> H

				//応答電文の編集
				mx100i.h.B.ResultType = "";
				// The result fields are cleared, so a successful header carries an empty type,
				// code 0 and no message; Mx100Proc overwrites h.B through SetResult only when a
				// step fails.
				mx100i.h.B.ResultCode = 0;
				mx100i.h.B.ResultMessage = "";


				//ログイン情報(CSLogin)の更新
				CSLogin.Update(mx100i.t.B.X1, _currAddress, _currPort, mx100i.t.B.ExecCompany,
										mx100i.t.B.ExecShop, mx100i.t.B.ExecUser,
										OnlineDefine.RequestPort, (int)mx100i.t.B.ExecuteMode);


				//処理を開始
				update.Open();
				// Every delete and insert in Mx100Proc runs on update inside this one transaction,
				// so a false return from any step rolls back all changes made for the request,
				// including the earlier deletes.
				update.BeginTransaction();
				bool rc = Mx100Proc(ssocket, update, mx100i, responseData);
				if (rc == true) {
					update.Commit();
					// Close is called in both branches; if Commit or Rollback throws, Close is
					// skipped and the catch sends the 9999 reply.
					update.Close();
				} else
				{
					update.Rollback();
					update.Close();
				}


				//正常処理が終了した場合は
				//端末にレスポンスデータをバイト配列または文字列で送信する．
				//
				//異常処理になった場合は
				//端末にエラー結果をJava電文で送信する．
				if (rc == true) {
					// Sends whatever remains in responseData; in terminal mode, earlier chunks
					// over 65000 characters were already sent by Mx100Proc.
					ssocket.Send(responseData, false);
				} else {
					// On failure the reply is only the header message, whose result fields were
					// set by the step that failed.
					ssocket.Send(mx100i.Mx100hToString(), false);
				}

				OnlineDefine.Console.Display("Mx100.Proc Complete.IP=" + _currAddress + ".Port=" + _currPort);
				Bf.Putfile(Bf.EventType.Information, "Mx100.Proc Complete.IP=" + _currAddress + ".Port=" + _currPort);
			}
			catch (Exception ex)
			{
				Bf.Errorlog(ex);
				// The error reply is built from mx100i even if parsing did not finish, using code
				// 9999 and the exception text.
				ssocket.Send(mx100i.SetResultString("Mx100", "S", 9999, ex.Message), false);
			}
		}


		/// <summary>
		/// Mx100登録
		/// <para>
		/// 引数の電文に格納された構成データを使用して登録する
		/// </para>
		/// </summary>
		/// <param name="ssocket">ソケット</param>
		/// <param name="update">オブジェクト</param>
		/// <param name="mx100i">Mx100電文</param>
		/// <param name="response">レスポンスタグ</param>
		/// <returns>true:成功 false:失敗</returns>
		public bool Mx100Proc(Sockets ssocket, BData update, Mx100i mx100i, StringBuilder response) {
			// rc carries each step's result; a false from a write step returns at once, after
			// SetResult has filled h.B.
			bool rc = true;
			LShopCode shopCode = new LShopCode();
			LGListHead gListHead = new LGListHead();
			LGList gList = new LGList();
			LGoods goods = new LGoods();
			// select is used only for numbering and select2 only for the LGoods scan; both are
			// closed in finally, even on an early return.
			BData select = new BData();
			BData select2 = new BData();
			string command = "";
			// send collects the text of each statement that succeeded, in execution order. The
			// text is later returned to the caller as query messages and passed on by
			// send.Execute.
			Cs970Send send = new Cs970Send();

			try {
				//構成店の自動採番
				if (mx100i.t.Mode == 1) {
					// Mode 1 assigns the configuration number: it takes the highest Key2 among
					// this company and shop's Key1=118 rows and adds one. For example, a highest
					// Key2 of 9905 gives Config 9906; with no rows, Config starts at 9901.
					command  = "Select Key2 From LShopCode ";
					command += " Where Company=" + mx100i.t.Company;
					command += " And   Shop="    + mx100i.t.Shop;
					command += " And   Key1=118";
					command += " Order By Key2 desc";
					select.ExecuteReader(command);

					if (select.Read() == true) {
						mx100i.t.Config = select.ToInt32(0) + 1;
					}else {
						mx100i.t.Config = 9901;
					}
					// The new number is copied, as a short, into every detail Head and List row so
					// that the inserts below use it.
					select.Close();

					//親のConfig設定されているので，子の部分もConfigを設定する
					for (int i = 0; i < mx100i.t.Detail.Length; i++) {
						//商品Head部に格納
						mx100i.t.Detail[i].Head.Goods = (short)mx100i.t.Config;
						//商品List部に格納
						for (int j = 0; j < mx100i.t.Detail[i].List.Length; j++) {
							//商品List部に格納
							mx100i.t.Detail[i].List[j].Goods = (short)mx100i.t.Config;
						}
					}
				}


				//LGListHeadの削除
				command = "Delete From LGListHead ";
				// Existing LGListHead and LGList rows for the configuration are deleted first in
				// every mode. Create, change and delete therefore all start from an empty set, and
				// the inserts below rebuild it completely.
				command += " Where Company=" + mx100i.t.Company;
				command += " And   Goods="   + mx100i.t.Config;

				rc = update.Execute(command);
				if (rc == false) {
					// SetResult records the error code and a tagged message naming the table and
					// configuration; returning false makes Mx100Socket roll back and send this
					// header.
					mx100i.h.B = mx100i.SetResult("Mx100", "S", 583, "(Mx100Proc:1) ( " + "構成:LGListHead-" + mx100i.t.Config + " )");
					return rc = false;
				}else {
					send.AddQuery(command);
				}


				//LGListの削除
				command = "Delete From LGList ";
				command += " Where Company=" + mx100i.t.Company;
				command += " And   Goods="   + mx100i.t.Config;

				rc = update.Execute(command);
				if (rc == false) {
					mx100i.h.B = mx100i.SetResult("Mx100", "S", 593, "(Mx100Proc:2) ( " + "構成:LGList-" + mx100i.t.Config + " )");
					return rc = false;
				}else {
					send.AddQuery(command);
				}


				// Mode 9 removes the configuration; any other mode creates or changes it.
				if (mx100i.t.Mode == 9) {
					//削除

					rc = shopCode.Get(mx100i.t.Company, mx100i.t.Shop, 118, mx100i.t.Config);
					// The LShopCode row is deleted only if Get finds it; Get also loads the row
					// into shopCode.F for Delete.
					if (rc == true) {
						rc = shopCode.Delete(update, shopCode.F, 0);
						if (rc == false) {
							mx100i.h.B = mx100i.SetResult("Mx100", "S", 232, "(Mx100Proc:3) ( " + "構成:LShopCode-118-" + mx100i.t.Config + " )");
							return rc = false;
						}else {
							// DeleteSQL rebuilds the same statement as text with the same
							// arguments, so that it can be recorded in send.
							send.AddQuery(shopCode.DeleteSQL(shopCode.F, 0).ToString());
						}
					}

				}else {
					//作成/変更
					
					//LShopCodeの作成または変更
					rc = shopCode.Get(mx100i.t.Company, mx100i.t.Shop, 118, mx100i.t.Config);
					// Get decides between change and create. When the row is found, shopCode.F
					// holds it, so fields not set below, including the create stamps, keep their
					// stored values.
					if (rc == true) {
						//変更
						shopCode.F.Name    = mx100i.t.CName;
						shopCode.F.Lang1   = mx100i.t.CLang1;
						shopCode.F.Lang2   = mx100i.t.CLang2;
						shopCode.F.Lang3   = mx100i.t.CLang3;
						shopCode.F.Lang4   = mx100i.t.CLang4;
						shopCode.F.UpdateDate = _currDate;
						shopCode.F.UpdateTime = _currTime;
						shopCode.F.UpdateUser = mx100i.t.B.ExecUser;
						rc = shopCode.Update(update, shopCode.F);
						if (rc == false) {
							mx100i.h.B = mx100i.SetResult("Mx100", "S", 232, "(Mx100Proc:4) ( " + "構成:LShopCode-118-" + mx100i.t.Config + " )");
							return rc = false;
						}else {
							send.AddQuery(shopCode.UpdateSQL(shopCode.F, mx100i.t.Config).ToString());
						}
					}else {
						//作成設定
						shopCode.F.Name    = mx100i.t.CName;
						shopCode.F.Lang1   = mx100i.t.CLang1;
						shopCode.F.Lang2   = mx100i.t.CLang2;
						shopCode.F.Lang3   = mx100i.t.CLang3;
						shopCode.F.Lang4   = mx100i.t.CLang4;
						// A new row gets the request's date, time and user for both its create and
						// update stamps.
						shopCode.F.CreateDate = _currDate;
						shopCode.F.CreateTime = _currTime;
						shopCode.F.CreateUser = mx100i.t.B.ExecUser;
						shopCode.F.UpdateDate = _currDate;
						shopCode.F.UpdateTime = _currTime;
						shopCode.F.UpdateUser = mx100i.t.B.ExecUser;
						rc = shopCode.Insert(update, shopCode.F);
						if (rc == false) {
							mx100i.h.B = mx100i.SetResult("Mx100", "S", 231, "(Mx100Proc:5) ( " + "構成:LShopCode-118-" + mx100i.t.Config + " )");
							return rc = false;
						}else {
							send.AddQuery(shopCode.InsertSQL(shopCode.F).ToString());
						}
					}


					//LGListHead/LGListの作成
					for (int i = 0; i < mx100i.t.Detail.Length; i++) {
						//LGListHeadの作成
						mx100i.t.Detail[i].Head.CreateDate = _currDate;
						// Each detail Head is inserted with fresh create and update stamps, since
						// the earlier delete removed any previous row.
						mx100i.t.Detail[i].Head.CreateTime = _currTime;
						mx100i.t.Detail[i].Head.CreateUser = mx100i.t.B.ExecUser;
						mx100i.t.Detail[i].Head.UpdateDate = _currDate;
						mx100i.t.Detail[i].Head.UpdateTime = _currTime;
						mx100i.t.Detail[i].Head.UpdateUser = mx100i.t.B.ExecUser;
						mx100i.t.Detail[i].Head.UpdateUser = mx100i.t.B.ExecUser;
						rc = gListHead.Insert(update, mx100i.t.Detail[i].Head);
						if (rc == false) {
							mx100i.h.B = mx100i.SetResult("Mx100", "S", 581, "(Mx100Proc:6) ( " + "商品:" + mx100i.t.Detail[i].Head.Goods.ToString(Global.EditGoods) + " )");
							return rc = false;
						}else {
							send.AddQuery(gListHead.InsertSQL(mx100i.t.Detail[i].Head).ToString());
						}


						//LGListの作成
						for (int j = 0; j< mx100i.t.Detail[i].List.Length; j++) {
							//商品コードが０の場合は，スキップする．
							if (mx100i.t.Detail[i].List[j].Attr == 0) {
								// A List row with Attr 0 is skipped and not inserted.
								continue;
							}

							// Rows with Goods or SubGoods equal to 0 are skipped as well. For
							// example, Attr 1, Goods 9901 and SubGoods 0 is not inserted.
							if (mx100i.t.Detail[i].List[j].Goods == 0  ||
								mx100i.t.Detail[i].List[j].SubGoods == 0) {
								continue;
							}

							mx100i.t.Detail[i].List[j].CreateDate = _currDate;
							mx100i.t.Detail[i].List[j].CreateTime = _currTime;
							mx100i.t.Detail[i].List[j].CreateUser = mx100i.t.B.ExecUser;
							mx100i.t.Detail[i].List[j].UpdateDate = _currDate;
							mx100i.t.Detail[i].List[j].UpdateTime = _currTime;
							mx100i.t.Detail[i].List[j].UpdateUser = mx100i.t.B.ExecUser;
							rc = gList.Insert(update, mx100i.t.Detail[i].List[j]);
							if (rc == false) {
								// The error message names the goods and sub-goods codes formatted
								// with Global.EditGoods.
								mx100i.h.B = mx100i.SetResult("Mx100", "S", 591, "(Mx100Proc:7) ( " + "商品:" + mx100i.t.Detail[i].List[j].Goods.ToString(Global.EditGoods) + "-" + mx100i.t.Detail[i].List[j].SubGoods.ToString(Global.EditGoods) + " )");
								return rc = false;
							}else {
								send.AddQuery(gList.InsertSQL(mx100i.t.Detail[i].List[j]).ToString());
							}
						}
					}

				}



				//商品登録(para)の優先
				command   = "Select * From LGoods ";
				// Each LGoods row whose CFlg2 equals Config gets its own copy of the
				// configuration: its lists are deleted and, unless the mode is 9, rebuilt from the
				// same detail rows.
				command  += " Where Company=" + mx100i.t.Company;
				command  += " And   CFlg2="   + mx100i.t.Config;
				select2.ExecuteReader(command);
				while (select2.Read() == true) {
					//商品情報取得
					goods.F = goods.DataToStruct(select2);

					//LGListHeadの削除
					command  = "Delete From LGListHead ";
					// DataToStruct has loaded the current row into goods.F, and its Company and
					// Goods select the rows to delete.
					command += " Where Company=" + goods.F.Company;
					command += " And   Goods="   + goods.F.Goods;

					rc = update.Execute(command);
					if (rc == false) {
						mx100i.h.B = mx100i.SetResult("Mx100", "S", 583, "(Mx100Proc:8) ( " + "商品:" + goods.F.Goods + " )");
						return rc = false;
					}else {
						send.AddQuery(command);
					}


					//LGListの削除
					command  = "Delete From LGList ";
					command += " Where Company=" + goods.F.Company;
					command += " And   Goods="   + goods.F.Goods;

					rc = update.Execute(command);
					if (rc == false) {
						mx100i.h.B = mx100i.SetResult("Mx100", "S", 593, "(Mx100Proc:9) ( " + "商品:" + goods.F.Goods + " )");
						return rc = false;
					}else {
						send.AddQuery(command);
					}


					// In mode 9 the goods' lists are only deleted, not rebuilt.
					if (mx100i.t.Mode != 9) {
						//作成/変更

						//LGListHead/LGListの作成
						for (int i = 0; i < mx100i.t.Detail.Length; i++) {
							//商品CodeをLGoodsの商品Codeを設定する
							mx100i.t.Detail[i].Head.Company = goods.F.Company;
							// The detail structs are overwritten in place with this goods' Company
							// and Goods. After the first pass they no longer hold the
							// configuration number, and each later pass overwrites them again.
							mx100i.t.Detail[i].Head.Goods = goods.F.Goods;

							//LGListHeadの作成
							mx100i.t.Detail[i].Head.CreateDate = _currDate;
							mx100i.t.Detail[i].Head.CreateTime = _currTime;
							mx100i.t.Detail[i].Head.CreateUser = mx100i.t.B.ExecUser;
							mx100i.t.Detail[i].Head.UpdateDate = _currDate;
							mx100i.t.Detail[i].Head.UpdateTime = _currTime;
							mx100i.t.Detail[i].Head.UpdateUser = mx100i.t.B.ExecUser;
							mx100i.t.Detail[i].Head.UpdateUser = mx100i.t.B.ExecUser;
							rc = gListHead.Insert(update, mx100i.t.Detail[i].Head);
							if (rc == false) {
								mx100i.h.B = mx100i.SetResult("Mx100", "S", 581, "(Mx100Proc:10) ( " + "商品:" + goods.F.Goods.ToString(Global.EditGoods) + " )");
								return rc = false;
							}else {
								send.AddQuery(gListHead.InsertSQL(mx100i.t.Detail[i].Head).ToString());
							}


							//LGListの作成
							for (int j = 0; j< mx100i.t.Detail[i].List.Length; j++) {
								//商品コードが０の場合は，スキップする．
								if (mx100i.t.Detail[i].List[j].Attr == 0) {
									continue;
								}

								if (mx100i.t.Detail[i].List[j].Goods == 0  ||
									mx100i.t.Detail[i].List[j].SubGoods == 0) {
									continue;
								}

								// Company and Goods are set only after the skip checks, so skipped
								// rows keep their previous values.
								mx100i.t.Detail[i].List[j].Company = goods.F.Company;
								mx100i.t.Detail[i].List[j].Goods = goods.F.Goods;
								mx100i.t.Detail[i].List[j].CreateDate = _currDate;
								mx100i.t.Detail[i].List[j].CreateTime = _currTime;
								mx100i.t.Detail[i].List[j].CreateUser = mx100i.t.B.ExecUser;
								mx100i.t.Detail[i].List[j].UpdateDate = _currDate;
								mx100i.t.Detail[i].List[j].UpdateTime = _currTime;
								mx100i.t.Detail[i].List[j].UpdateUser = mx100i.t.B.ExecUser;
								rc = gList.Insert(update, mx100i.t.Detail[i].List[j]);
								if (rc == false) {
									mx100i.h.B = mx100i.SetResult("Mx100", "S", 591, "(Mx100Proc:11) ( " + "商品:" + goods.F.Goods.ToString(Global.EditGoods) + "-" + mx100i.t.Detail[i].List[j].SubGoods.ToString(Global.EditGoods) + " )");
									return rc = false;
								}else {
									send.AddQuery(gList.InsertSQL(mx100i.t.Detail[i].List[j]).ToString());
								}
							}
						}				
					}
				}


				//送信クエリ群
				for (int i = 0; i < send.Query.Length; i++) {

					//Java電文の編集
					mx100i.h.Query = send.Query[i];
					// Each recorded statement becomes one header message with Query set to it,
					// followed by the split character and "/LF".
					response.Append(mx100i.Mx100hToString());

					//区切りコードを付加する(java通信の場合のみ)
					response.Append(Global.SplitChar + "/LF");

					//端末が登録処理している場合は，端末にレスポンスデータを途中送信する．
					//(性能向上のため，65000以下は送信しない．)
					if (mx100i.t.B.ExecuteMode == Global.ExecuteMode.Terminal) {
						// In terminal execute mode, the buffer is sent and cleared once it passes
						// 65000 characters. These partial sends happen before the transaction is
						// committed; the remainder is sent by Mx100Socket.
						if (response.Length > 65000) {
							ssocket.Send(response, true);
							response.Length = 0;
						}
					}
				}


				//更新日を設定する
				CommonEx.UpdateDate = _currDate;
				// The general and LGoods update stamps are both set to the request time and saved
				// in Bf.Optionini under the "Update" section.
				CommonEx.UpdateTime = _currTime;
				CommonEx.LGoods_UpdateDate = _currDate;
				CommonEx.LGoods_UpdateTime = _currTime;
				//更新日時をファイルに格納する．
				Bf.PutSetting("Update", "UpdateDate",        CommonEx.UpdateDate, Bf.Optionini);
				Bf.PutSetting("Update", "UpdateTime",        CommonEx.UpdateTime, Bf.Optionini);
				Bf.PutSetting("Update", "LGoods_UpdateDate", CommonEx.LGoods_UpdateDate, Bf.Optionini);
				Bf.PutSetting("Update", "LGoods_UpdateTime", CommonEx.LGoods_UpdateTime, Bf.Optionini);

				//端末に更新を通知する
				OrderCompute.Loading = false;
				// Loading, Load and Table are set just before send.Execute, which also receives
				// the caller's address.
				send.Load  = 2;

				//端末への転送は，マスターはうまくいかないから
				//やはり，リアルタイムではやならければならず
				//問題も解決できなければ，商品選択リロードにしています．
				send.Table = (short)90;
				send.Execute(1, _currAddress);

				return rc;

			}
			catch (Exception ex)
			{
				Bf.Errorlog(ex);
				mx100i.h.B = mx100i.SetResult("Mx100", "S", 9999, ex.Message);
				// Exceptions are logged, reported in the header with code 9999 and returned as
				// false, so Mx100Socket rolls back.
				return rc = false;
			}
			finally
			{
				// The readers are closed on every path; in mode 1, select was already closed after
				// numbering, so it is closed twice there.
				select.Close();
				select2.Close();
			}
		}
	}
}
