/*
 * Returns the reception status of open orders as one header-style line per order. Rx420Socket
 * parses the request, records the client endpoint, loads company and shop settings and updates the
 * login record, then calls Rx420Proc. Rx420Proc selects a fixed list of head columns for orders
 * with OStatus 1 or 3 and looks up the first qualifying detail of each to get its DDateTime. It
 * fills the reply header from each row and serializes it with Rx420hToString into the shared
 * StringBuilder, flushing past 32000 characters. On success the remaining buffer is sent,
 * otherwise only the result header.
 */
using System;
using System.Text;
using System.Diagnostics;

using GalviRen.Common;

using GalviRen.Data;
using GalviRen.Interface;


namespace GalviRen.Server
{
	public class Rx420s
	{
		string _currAddress = "";
		string _currPort = "";
		int _currDate = 0;
		int _currTime = 0;
		/// <summary>
		/// Created per request only when OnlineDefine.DebugWatch is on, and stays null otherwise.
		/// </summary>
		Stopwatch _sw = null;

		public Rx420s()
		{
			_currDate = Bf.SysDate();
			_currTime = Bf.SysTime();
		}

		/// <summary>
		/// Rx420Socket
		/// 【店内注文システム→RALNONO】受付状況取得
		/// </summary>
		/// <param name="ssocket"></param>
		/// <param name="requestData"></param>
		public void Rx420Socket(Sockets ssocket, StringBuilder requestData)
		{
			// DB更新は、BData類で実装し、必ず同じデータアクセスオブジェクトを使用すること。
			// 違うデータアクセスオブジェクトでアクセスするとロックエラー(4060)となる。
			BData bdUpdate = new BData();
			// Holds the request (t) and the reply header (h); Rx420Proc reuses h for every order,
			// overwriting its fields row by row before serializing it.
			Rx420i rx420i = new Rx420i();

			try
			{
				if (OnlineDefine.DebugWatch)
                {
					_sw = new Stopwatch();
					_sw.Start();
				}

				// 通信データを解析する。
				StringBuilder response = new StringBuilder("");

				_currDate = Bf.SysDate();
				_currTime = Bf.SysTime();
				_currAddress = ((System.Net.IPEndPoint)ssocket.WorkSockets.RemoteEndPoint).Address.ToString();
				_currPort = ((System.Net.IPEndPoint)ssocket.WorkSockets.RemoteEndPoint).Port.ToString();

				OnlineDefine.Console.Display("Rx420.Proc Start   .IP=" + _currAddress + ".Port=" + _currPort);
				Bf.Putfile(Bf.EventType.Info, "Rx420.Proc Start   .IP=" + _currAddress + ".Port=" + _currPort);

				rx420i.Rx420tToStruct(requestData);
				// The header is reset to the request's Transaction with an empty, zero result
				// before processing.
				rx420i.h.B.Transaction = rx420i.t.B.Transaction;
				rx420i.h.B.ResultType = "";
				rx420i.h.B.ResultCode = 0;
				rx420i.h.B.ResultMessage = "";

				// [店内注文⇔RALNONO]接続情報の更新
				CommonEx.GetCompany(rx420i.t.B.ExecCompany);
				// Shop Flg16 and Flg15 and company TDate loaded by these calls are copied into
				// every row by Rx420Proc, so the lookups come before it.
				CommonEx.GetShop(rx420i.t.B.ExecCompany, rx420i.t.B.ExecShop);
				CSLogin.Update(rx420i.t.B.X1, _currAddress, _currPort, rx420i.t.B.ExecCompany, rx420i.t.B.ExecShop, rx420i.t.B.ExecUser, OnlineDefine.RequestPort, (int)rx420i.t.B.ExecuteMode);


				// リクエスト処理データ取り出し
				// →response(戻る通信データ用)
				bool locRetProc = Rx420Proc(ssocket, bdUpdate, rx420i, response);

				// 正常時は取得データ、エラー時(DB部分等)は結果を送信
				if(locRetProc == true)
				{
					// 送信する
					ssocket.Send(response, false);
				}
				else
				{
					// 送信する
					ssocket.Send(rx420i.Rx420hToString(), false);
				}

				// ログを書く
				string strElaps = "";
				// Guarded by the same flag as Start, since _sw exists only when DebugWatch is on.
				if (OnlineDefine.DebugWatch)
				{
					_sw.Stop();
					strElaps = "/Elaps(mmSec) = " + _sw.ElapsedMilliseconds;
				}
				OnlineDefine.Console.Display("Rx420.Proc Complete.IP=" + _currAddress + ".Port=" + _currPort + strElaps);
				Bf.Putfile(Bf.EventType.Info, "Rx420.Proc Complete.IP=" + _currAddress + ".Port=" + _currPort + strElaps);

			}
			catch (Exception err)
			{
				// An exception here is answered with a single "S"/9999 result carrying its
				// message.
				Bf.Errorlog(err);
				ssocket.Send(rx420i.SetResultString("Rx420", "S", 9999, err.Message), false);
			}
		}
		/// <summary>
		/// Rx420Proc
		/// 伝票ヘッダ送信
		/// </summary>
		public bool Rx420Proc(Sockets ssocket, BData update, Rx420i rx420i, StringBuilder response)
		{
			//変数定義

			bool wRetBool = true;

			// 注文ヘッダ
			string wSql = "";
			// wData reads the heads and wData2 the first qualifying detail of each; both are
			// closed in finally.
			BData wData = new BData();

			// 注文ヘッダ,最新注文番号
			BData wData2 = new BData();

			IOrderHead wHead = new IOrderHead();
			IOrderDetail wDetail = new IOrderDetail();

			try
			{
				// 注文の取得
				// SELECT時に指定する項目数が多いとタイムアウトの恐れあり
				wSql = "Select IOrderHead.OrderNo, IOrderHead.Floor, IOrderHead.TableNo";
				// The column order here fixes the reader indices used below: 0 OrderNo, 1 Floor, 2
				// TableNo, 3 to 6 the four Coming counts, 7 Weather, 8 Temp, 9 Age, 10 Client, 11
				// to 13 the Limit fields, 14 and 15 ComingDate and ComingTime, 16 to 18 the
				// Reserve fields; adding or moving a column shifts them all.
				wSql += ", IOrderHead.ComingAdultM, IOrderHead.ComingAdultW, IOrderHead.ComingChildM, IOrderHead.ComingChildW";
				wSql += ", IOrderHead.Weather, IOrderHead.Temp, IOrderHead.Age, IOrderHead.Client";
				wSql += ", IOrderHead.LimitCount, IOrderHead.LimitDate, IOrderHead.LimitTime";
				wSql += ", IOrderHead.ComingDate, IOrderHead.ComingTime, IOrderHead.ReserveNo, IOrderHead.ReserveDate, IOrderHead.ReserveTime";
				wSql += " From IOrderHead";

				wSql = wSql + " Where IOrderHead.Company=" + rx420i.t.Company;
				wSql = wSql + "   And IOrderHead.Shop=" + rx420i.t.Shop;
				
				// 注文番号が"0"の場合には、条件として設定しない。
				if (rx420i.t.OrderNo != 0)
				{
					wSql = wSql + "   And IOrderHead.OrderNo=" + rx420i.t.OrderNo;
				}

				// 調理中のみの時も注文未入力の伝票も送信する
				wSql += "   And(IOrderHead.OStatus In (1, 3))";

				wSql = wSql + "   And IOrderHead.Recid=" + 0;
				// Orders go out in ascending OrderNo.
				wSql = wSql + " Order By IOrderHead.OrderNo";

				wData.ExecuteReader(wSql);

				while (wData.Read())
				{
					// 注文明細の取得
					wSql = "Select IOrderDetail.DDateTime From IOrderDetail";
					wSql = wSql + " Where IOrderDetail.Company=" + rx420i.t.Company;
					wSql = wSql + "   And IOrderDetail.Shop=" + rx420i.t.Shop;
					// The detail lookup takes the order number from column 0 of the current head
					// row, together with the request's company and shop.
					wSql = wSql + "   And IOrderDetail.OrderNo=" + wData.ToInt32(0);
					// 明細状態が1,2,3,8のもののみ
					wSql = wSql + "   And(IOrderDetail.DStatus In(1, 2, 3, 8))";
					// セットは除く
					wSql = wSql + "   And(IOrderDetail.GGroup<>7)";
					wSql = wSql + "   And IOrderDetail.Recid=" + 0;
					// Ascending order with LIMIT 1 takes the detail with the lowest OrderNo2, then
					// OrderNo3, that passes the filters; only its DDateTime is read.
					wSql = wSql + " Order By OrderNo2 , OrderNo3 LIMIT 1";
					
					wData2.ExecuteReader(wSql); 

					if (wData2.Read())
					{
						// The result fields are reset for each order because Rx420hToString
						// serializes the whole header, including them.
						rx420i.h.B.Transaction = rx420i.t.B.Transaction;
						rx420i.h.B.ResultType = "";
						rx420i.h.B.ResultCode = 0;
						rx420i.h.B.ResultMessage = "";

						rx420i.h.StatusOrder = CommonEx.Shop.F.Flg16;				// ShopのF16(char型)+.. // [idx:1]
						rx420i.h.StatusTimeKbn = CommonEx.Shop.F.Flg15;			// ShopのF15(char型)+.. // [idx:2]
						rx420i.h.StatusTDate = CommonEx.Company.F.TDate;			// y+m+d(yyyymmdd 8桁)+.. // [idx:3]
						rx420i.h.Status1 = 0;										// 未定+.. // [idx:4]
						rx420i.h.Status2 = 0;										// 未定+.. // [idx:5]
						rx420i.h.Result = 0;										// 未定+.. // [idx:6]

						rx420i.h.OrderNo = wData.ToInt32(0);
						rx420i.h.Floor = wData.ToInt16(1);
						// Area is always 0 in this reply.
						rx420i.h.Area = 0;
						rx420i.h.TableNo = wData.ToString(2);
						// Coming is the sum of the four count columns; counts of 2, 1, 0 and 1
						// give 4.
						rx420i.h.Coming = wData.ToInt16(3) + wData.ToInt16(4) + wData.ToInt16(5) + wData.ToInt16(6);
						rx420i.h.ComingAdultM = wData.ToInt16(3);
						rx420i.h.ComingAdultW = wData.ToInt16(4);
						rx420i.h.ComingChildM = wData.ToInt16(5);
						rx420i.h.ComingChildW = wData.ToInt16(6);
						rx420i.h.Weather = wData.ToInt16(7);
						rx420i.h.Temp = wData.ToInt16(8);
						rx420i.h.Age = wData.ToInt16(9);
						rx420i.h.Client = wData.ToInt16(10);
						rx420i.h.LimitCount = wData.ToInt32(11);
						rx420i.h.LimitDate = wData.ToInt32(12);
						rx420i.h.LimitTime = wData.ToInt32(13);
						// 最新注文
						rx420i.h.DDateTime = wData2.ToInt64(0);
						rx420i.h.DZCount1 = 0;
						rx420i.h.DZCount2 = 0;

						rx420i.h.ComingDate = wData.ToInt32(14);
						rx420i.h.ComingTime = wData.ToInt32(15);
						rx420i.h.ReserveNo = wData.ToInt32(16);
						rx420i.h.ReserveDate = wData.ToInt32(17);
						rx420i.h.ReserveTime = wData.ToInt32(18);

						//  戻る通信データ
						response.Append(rx420i.Rx420hToString().ToString());
						// Each order becomes one Rx420hToString line ended by "/LF".
						response.Append("/LF");

						// Past 32000 characters, half the limit used in Rx400s, the buffer is sent
						// with true and emptied; the last part is sent by Rx420Socket with false.
						if (response.Length > 32000) { ssocket.Send(response, true); response.Remove(0, response.Length); }
					}
					else //明細なし
					{
						// An order with no qualifying detail is still sent with the same fields,
						// except that DDateTime is 0.
						rx420i.h.B.Transaction = rx420i.t.B.Transaction;
						rx420i.h.B.ResultType = "";
						rx420i.h.B.ResultCode = 0;
						rx420i.h.B.ResultMessage = "";

						rx420i.h.StatusOrder = CommonEx.Shop.F.Flg16;				// ShopのF16(char型)+.. // [idx:1]
						rx420i.h.StatusTimeKbn = CommonEx.Shop.F.Flg15;			// ShopのF15(char型)+.. // [idx:2]
						rx420i.h.StatusTDate = CommonEx.Company.F.TDate;			// y+m+d(yyyymmdd 8桁)+.. // [idx:3]
						rx420i.h.Status1 = 0;										// 未定+.. // [idx:4]
						rx420i.h.Status2 = 0;										// 未定+.. // [idx:5]
						rx420i.h.Result = 0;										// 未定+.. // [idx:6]

						rx420i.h.OrderNo = wData.ToInt32(0);
						rx420i.h.Floor = wData.ToInt16(1);
						rx420i.h.Area = 0;
						rx420i.h.TableNo = wData.ToString(2);
						rx420i.h.Coming = wData.ToInt16(3) + wData.ToInt16(4) + wData.ToInt16(5) + wData.ToInt16(6);
						rx420i.h.ComingAdultM = wData.ToInt16(3);
						rx420i.h.ComingAdultW = wData.ToInt16(4);
						rx420i.h.ComingChildM = wData.ToInt16(5);
						rx420i.h.ComingChildW = wData.ToInt16(6);
						rx420i.h.Weather = wData.ToInt16(7);
						rx420i.h.Temp = wData.ToInt16(8);
						rx420i.h.Age = wData.ToInt16(9);
						rx420i.h.Client = wData.ToInt16(10);
						rx420i.h.LimitCount = wData.ToInt32(11);
						rx420i.h.LimitDate = wData.ToInt32(12);
						rx420i.h.LimitTime = wData.ToInt32(13);
						// 最新注文
						rx420i.h.DDateTime = 0;
						rx420i.h.DZCount1 = 0;
						rx420i.h.DZCount2 = 0;

						rx420i.h.ComingDate = wData.ToInt32(14);
						rx420i.h.ComingTime = wData.ToInt32(15);
						rx420i.h.ReserveNo = wData.ToInt32(16);
						rx420i.h.ReserveDate = wData.ToInt32(17);
						rx420i.h.ReserveTime = wData.ToInt32(18);

						//  戻る通信データ
						response.Append(rx420i.Rx420hToString().ToString());
						response.Append("/LF");

						if (response.Length > 32000) { ssocket.Send(response, true); response.Remove(0, response.Length); }
					}
				}
				// If no head matches, this returns true with an empty buffer, which Rx420Socket
				// still sends.
				return wRetBool;
			}
			catch (Exception err)
			{
				Bf.Errorlog(err);
				rx420i.h.B = rx420i.SetResult("Rx420", "S", 9999, err.Message);
				return false;
			}
			finally
			{
				wData.Close();
				wData2.Close();
			}
		}
	}
}
