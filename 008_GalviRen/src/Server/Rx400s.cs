/*
 * Answers a request for the current in-shop order status by reading order heads and details and
 * streaming them back over the socket as tab-separated rows. Rx400Socket parses the request,
 * records the client endpoint, loads company and shop settings and updates the login record, then
 * calls Rx400Proc. Rx400Proc picks Rx400Proc1 or Rx400Proc2 by the request's Mode. Both readers
 * append one row per head into the caller's StringBuilder and flush it whenever it passes 65000
 * characters, and the caller sends what remains. On failure the result header is filled with code
 * 9999 and sent instead of the rows.
 */
using System;
using System.Text;
using System.Diagnostics;

using GalviRen.Common;

using GalviRen.Data;
using GalviRen.Interface;


namespace GalviRen.Server
{
	public class Rx400s
	{
		/// <summary>
		/// Remote address and port of the current request, set on each call and used in the start
		/// and completion log lines.
		/// </summary>
		string _currAddress = "";
		string _currPort = "";
		/// <summary>
		/// System date and time from Bf, taken at construction and again at the start of each
		/// request.
		/// </summary>
		int _currDate = 0;
		int _currTime = 0;
		/// <summary>
		/// Created per request only when OnlineDefine.DebugWatch is on, and stays null otherwise;
		/// the elapsed time is appended to the completion log.
		/// </summary>
		Stopwatch _sw = null;

		public Rx400s()
		{
			_currDate = Bf.SysDate();
			_currTime = Bf.SysTime();
		}

		/// <summary>
		/// Rx400Socket
		/// 【店内注文システム→】現在の注文現況を取得する。
		/// </summary>
		/// <param name="ssocket"></param>
		/// <param name="requestData"></param>
		public void Rx400Socket(Sockets ssocket, StringBuilder requestData)
		{
			// DB更新は、BData類で実装し、必ず同じデータアクセスオブジェクトを使用すること。
			// 違うデータアクセスオブジェクトでアクセスするとロックエラー(4060)となる。
			BData bdUpdate = new BData();
			// Holds both the parsed request (t) and the reply header (h); the catch block below
			// uses it to build the error reply, so it is created before the try.
			Rx400i Rx400i = new Rx400i();

			try
			{
				if (OnlineDefine.DebugWatch)
                {
					_sw = new Stopwatch();
					_sw.Start();
				}

				// 通信データを解析する。
				StringBuilder wErrorMessage = new StringBuilder("");

				_currDate = Bf.SysDate();
				_currTime = Bf.SysTime();
				_currAddress = ((System.Net.IPEndPoint)ssocket.WorkSockets.RemoteEndPoint).Address.ToString();
				_currPort = ((System.Net.IPEndPoint)ssocket.WorkSockets.RemoteEndPoint).Port.ToString();

				OnlineDefine.Console.Display("Rx400.Proc Start   .IP=" + _currAddress + ".Port=" + _currPort);
				Bf.Putfile(Bf.EventType.Info, "Rx400.Proc Start   .IP=" + _currAddress + ".Port=" + _currPort);

				Rx400i.Rx400tToStruct(requestData);
				// The reply header starts as a copy of the request's Transaction with an empty,
				// zero result; the Proc methods overwrite it only on error.
				Rx400i.h.B.Transaction = Rx400i.t.B.Transaction;
				Rx400i.h.B.ResultType = "";
				Rx400i.h.B.ResultCode = 0;
				Rx400i.h.B.ResultMessage = "";

				// [店内注文⇔RALNONO]接続情報の更新
				CommonEx.GetCompany(Rx400i.t.B.ExecCompany);
				// The rows built later read Flg16, Flg15 and TDate from CommonEx.Shop and
				// CommonEx.Company, so these lookups by the request's ExecCompany and ExecShop
				// come before Rx400Proc.
				CommonEx.GetShop(Rx400i.t.B.ExecCompany, Rx400i.t.B.ExecShop);
				// Next, Rx400Proc fills wErrorMessage with the reply rows; on true that buffer is
				// sent, on false the header from Rx400hToString is sent instead.
				CSLogin.Update(Rx400i.t.B.X1, _currAddress, _currPort, Rx400i.t.B.ExecCompany, Rx400i.t.B.ExecShop, Rx400i.t.B.ExecUser, OnlineDefine.RequestPort, (int)Rx400i.t.B.ExecuteMode);

				// リクエスト処理データ取り出し
				// →wResponse(戻る通信データ用)
				bool locRetProc = Rx400Proc(ssocket, bdUpdate, Rx400i, wErrorMessage);

				// 正常時は取得データ、エラー時(DB部分等)は結果を送信
				if(locRetProc == true)
				{
					// 送信する
					ssocket.Send(wErrorMessage, false);
				}
				else
				{
					// 送信する
					ssocket.Send(Rx400i.Rx400hToString(), false);
				}

				// ログを書く
				string strElaps = "";
				if (OnlineDefine.DebugWatch)
				{
					// Stop is guarded by the same flag as Start, since _sw is only created when
					// DebugWatch is on.
					_sw.Stop();
					strElaps = "/Elaps(mmSec) = " + _sw.ElapsedMilliseconds;
				}
				OnlineDefine.Console.Display("Rx400.Proc Complete.IP=" + _currAddress + ".Port=" + _currPort + strElaps);
				Bf.Putfile(Bf.EventType.Info, "Rx400.Proc Complete.IP=" + _currAddress + ".Port=" + _currPort + strElaps);


			}
			catch (Exception err)
			{
				// An exception here is logged and answered with a single "S"/9999 result string
				// carrying the exception message.
				Bf.Errorlog(err);
				ssocket.Send(Rx400i.SetResultString("Rx400", "S", 9999, err.Message), false);
			}
		}
		/// <summary>
		/// Rx400Proc
		/// 注文状況データ送信
		/// </summary>
		public bool Rx400Proc(Sockets ssocket, BData update, Rx400i rx400i, StringBuilder response)
		{
			// Mode 1 reads every head and Mode 2 only heads and details in the listed status
			// codes; any other Mode returns false with the header untouched, so the caller sends
			// the empty, zero result header.
			try
			{
				// 店内注文現況（すべて取得）
				if (rx400i.t.Mode == 1)
				{
					return Rx400Proc1(ssocket, update, rx400i, response);
				}
				// 店内注文現況（調理中のみ取得）
				else if (rx400i.t.Mode == 2)
				{
					return Rx400Proc2(ssocket, update, rx400i, response);
				}
				else
				{
					return false;
				}
			}
			catch (Exception err)
			{
				Bf.Errorlog(err);
				rx400i.h.B = rx400i.SetResult("Rx400", "S", 9999, err.Message);
				return false;
			}
		}
		/// <summary>
		/// Rx400Proc1
		/// 注文状況データ送信
		/// </summary>
		public bool Rx400Proc1(Sockets ssocket, BData update, Rx400i rx400i, StringBuilder response)
		{
			//変数定義

			bool wRetBool = true;

			// すべて
			string wSql = "";
			// wData reads the heads while wData2 runs one detail query per head, so two readers
			// are open at the same time.
			BData wData = new BData();
			IOrderHead wHead = new IOrderHead();

			// 明細
			BData wData2 = new BData();
			IOrderDetail wDetail = new IOrderDetail();

			try
			{
				// 注文の取得
				wSql = "Select IOrderHead.* From IOrderHead";
				// Company, Shop and OrderNo come from the parsed request and are concatenated
				// straight into the SQL text.
				wSql = wSql + " Where IOrderHead.Company=" + rx400i.t.Company;
				wSql = wSql + "   And IOrderHead.Shop=" + rx400i.t.Shop;
				
				// 注文番号が"0"の場合には、条件として設定しない。
				if (rx400i.t.OrderNo != 0)
				{
					wSql = wSql + "   And IOrderHead.OrderNo=" + rx400i.t.OrderNo;
				}
				wSql = wSql + "   And IOrderHead.Recid=" + 0;
			
				wData.ExecuteReader(wSql);
				// The head query has no ORDER BY, so rows come back in the database's order,
				// unlike Rx400Proc2.
				while (wData.Read())
				{
					wHead.F = wHead.DataToStruct(wData);
					// 注文明細の取得
					wSql = "Select IOrderDetail.* From IOrderDetail";
					wSql = wSql + " Where IOrderDetail.Company=" + wHead.F.Company;
					wSql = wSql + "   And IOrderDetail.Shop=" + wHead.F.Shop;
					wSql = wSql + "   And IOrderDetail.OrderNo=" + wHead.F.OrderNo;
					wSql = wSql + "   And IOrderDetail.Recid=" + 0;
					// Sorted descending, so the single Read below takes the detail with the
					// highest OrderNo2, then OrderNo3; the order's other details are not sent.
					wSql += " Order By OrderNo2 desc, OrderNo3 desc";
					wData2.ExecuteReader(wSql);
					if (wData2.Read())
					{
						wDetail.F = wDetail.DataToStruct(wData2);
						// Each row is "Rx400", an empty field, "0", an empty field, shop Flg16 and
						// Flg15, company TDate and three zeros, then the head fields and the
						// detail fields, ended by "/LF".
						response.Append("Rx400" + "\t");
						response.Append("" + "\t");
						response.Append("0" + "\t");
						response.Append("" + "\t");
						response.Append(CommonEx.Shop.F.Flg16 + "\t");
						response.Append(CommonEx.Shop.F.Flg15 + "\t");
						response.Append(CommonEx.Company.F.TDate + "\t");
						response.Append("0" + "\t");
						response.Append("0" + "\t");
						response.Append("0" + "\t");
						response.Append(wHead.FieldsToString());
						response.Append(wDetail.FieldsToString());
						response.Append("/LF");

						// Past 65000 characters the buffer is sent with true and emptied; the last
						// part is sent by Rx400Socket with false. With 700-character rows, for
						// example, the flush happens after the 93rd row at 65100.
						if (response.Length > 65000) { ssocket.Send(response, true); response.Length = 0; }
					}
					else //明細なし
					{
						// A head with no matching detail still yields a row, with detail fields
						// reset by StructInitialize(0, 0, 0, 0, 0).
						wDetail.StructInitialize(0, 0, 0, 0, 0);
						response.Append("Rx400" + "\t");
						response.Append("" + "\t");
						response.Append("0" + "\t");
						response.Append("" + "\t");
						response.Append(CommonEx.Shop.F.Flg16 + "\t");
						response.Append(CommonEx.Shop.F.Flg15 + "\t");
						response.Append(CommonEx.Company.F.TDate + "\t");
						response.Append("0" + "\t");
						response.Append("0" + "\t");
						response.Append("0" + "\t");
						response.Append(wHead.FieldsToString());
						response.Append(wDetail.FieldsToString());
						response.Append("/LF");

						if (response.Length > 65000) { ssocket.Send(response, true); response.Length = 0; }
					}
					// Closing the detail reader on each pass lets wData2 run the next head's
					// query.
					wData2.Close();
				}
				return wRetBool;
			}
			catch (Exception err)
			{
				Bf.Errorlog(err);
				rx400i.h.B = rx400i.SetResult("Rx400", "S", 9999, err.Message);
				return false;
			}
			finally
			{
				// Closing both readers again here covers the paths where an exception leaves
				// either one open.
				wData.Close();
				wData2.Close();
			}
		}

		// 注文状況（調理中のみ）
		public bool Rx400Proc2(Sockets ssocket, BData update, Rx400i rx400i, StringBuilder response)
		{
			//変数定義
			bool wRetBool = true;

			// すべて
			string wSql = "";
			BData wData = new BData();
			IOrderHead wHead = new IOrderHead();

			// 明細
			BData wData2 = new BData();
			IOrderDetail wDetail = new IOrderDetail();
	
			try
			{
				// 注文の取得
				wSql = "Select IOrderHead.* From IOrderHead";
				wSql = wSql + " Where IOrderHead.Company=" + rx400i.t.Company;
				wSql = wSql + "   And IOrderHead.Shop=" + rx400i.t.Shop;
				
				// 注文番号が"0"の場合には、条件として設定しない。
				if (rx400i.t.OrderNo != 0)
				{
					wSql = wSql + "   And IOrderHead.OrderNo=" + rx400i.t.OrderNo;
				}

				// 調理中のみの場合も未入力注文を送信する
				wSql = wSql + "   And(IOrderHead.OStatus In (1, 3))";
				wSql = wSql + "   And IOrderHead.Recid=" + 0;
				// Heads are ordered by OrderNo, so rows go out in ascending order number.
				wSql = wSql + " Order By IOrderHead.OrderNo";
				
				wData.ExecuteReader(wSql);

				while (wData.Read())
				{
					wHead.F = wHead.DataToStruct(wData);
					// 注文明細の取得
					wSql = "Select IOrderDetail.* From IOrderDetail";
					wSql = wSql + " Where IOrderDetail.Company=" + wHead.F.Company;
					wSql = wSql + "   And IOrderDetail.Shop=" + wHead.F.Shop;
					wSql = wSql + "   And IOrderDetail.OrderNo=" + wHead.F.OrderNo;
					// 明細状態が1,2,3,8のもののみ
					wSql = wSql + "   And(IOrderDetail.DStatus In(1, 2, 3, 8))";
					// セットは除く
					wSql = wSql + "   And(IOrderDetail.GGroup<>7)";
					wSql = wSql + "   And IOrderDetail.Recid=" + 0;
					// Ascending order with LIMIT 1 picks the detail with the lowest OrderNo2, then
					// OrderNo3, among those passing the status and GGroup filters, the opposite
					// end from Rx400Proc1's choice.
					wSql = wSql + " Order By OrderNo2 , OrderNo3 LIMIT 1";
					wData2.ExecuteReader(wSql);
					if (wData2.Read())
					{
						wDetail.F = wDetail.DataToStruct(wData2);
						response.Append("Rx400" + "\t");
						response.Append("" + "\t");
						response.Append("0" + "\t");
						response.Append("" + "\t");
						response.Append(CommonEx.Shop.F.Flg16 + "\t");
						response.Append(CommonEx.Shop.F.Flg15 + "\t");
						response.Append(CommonEx.Company.F.TDate + "\t");
						response.Append("0" + "\t");
						response.Append("0" + "\t");
						response.Append("0" + "\t");
						response.Append(wHead.FieldsToString());
						response.Append(wDetail.FieldsToString());
						response.Append("/LF");

						// Same 65000-character flush as Rx400Proc1; Remove(0, Length) empties the
						// builder just as setting Length to 0 does.
						if (response.Length > 65000) { ssocket.Send(response, true); response.Remove(0, response.Length); }
					}
					else //明細なし
					{
						// A head whose details all fail the filters is still sent, with zeroed
						// detail fields.
						wDetail.StructInitialize(0, 0, 0, 0, 0);
						response.Append("Rx400" + "\t");
						response.Append("" + "\t");
						response.Append("0" + "\t");
						response.Append("" + "\t");
						response.Append(CommonEx.Shop.F.Flg16 + "\t");
						response.Append(CommonEx.Shop.F.Flg15 + "\t");
						response.Append(CommonEx.Company.F.TDate + "\t");
						response.Append("0" + "\t");
						response.Append("0" + "\t");
						response.Append("0" + "\t");
						response.Append(wHead.FieldsToString());
						response.Append(wDetail.FieldsToString());
						response.Append("/LF");

						if (response.Length > 65000) { ssocket.Send(response, true); response.Remove(0, response.Length); }
					}
					wData2.Close();
				}
				return wRetBool;
			}
			catch (Exception err)
			{
				Bf.Errorlog(err);
				rx400i.h.B = rx400i.SetResult("Rx400", "S", 9999, err.Message);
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
