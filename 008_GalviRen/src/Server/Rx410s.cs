/*
 * Recomputes the amounts of one stored order and writes the changed prices back inside a single
 * database transaction. Rx410Socket parses the request, updates the login record, opens bdUpdate
 * and begins a transaction, then calls Rx410Proc with that same object; true commits, false rolls
 * back, and in both cases the reply header is sent. Rx410Proc loads the head through the
 * transaction object, reads every detail with a separate reader and runs OrderCompute.Compute over
 * head and details. It then updates only details whose DPrice or DTotal changed, updates the head
 * and returns it in the reply.
 */
using System;
using System.Text;

using GalviRen.Common;

using GalviRen.Data;
using GalviRen.Interface;


namespace GalviRen.Server
{
	public class Rx410s
	{
		#region "共通宣言"
		
		/// <summary>
		/// thisLock
		/// </summary>
		public static Object thisLock = new Object();

		string _currAddress = "";
		string _currPort = "";
		int _currDate = 0;
		int _currTime = 0;

		#endregion

		// 【店内注文システム→RALNONO】注文登録
		public GalviRen.Data.IOrderDetail.StructIOrderDetail[] wDetail;

		public Rx410s()
		{
			_currDate = Bf.SysDate();
			_currTime = Bf.SysTime();
		}
		/// <summary>
		/// Rx410Socket
		/// 【店内注文システム→RALNONO】注文登録
		/// </summary>
		/// <param name="ssocket"></param>
		/// <param name="requestData"></param>
		public void Rx410Socket(Sockets ssocket, StringBuilder requestData)
		{
			// DB更新は、BData類で実装し、必ず同じデータアクセスオブジェクトを使用すること。
			// 違うデータアクセスオブジェクトでアクセスするとロックエラー(4060)となる。
			BData bdUpdate = new BData();
			LSecurityLog mLSecurityLog = new LSecurityLog();
			Rx410i rx410i = new Rx410i();

			try
			{

				// 通信データを解析する。
				StringBuilder response = new StringBuilder("");
				_currDate = Bf.SysDate();
				_currTime = Bf.SysTime();
				_currAddress = ((System.Net.IPEndPoint)ssocket.WorkSockets.RemoteEndPoint).Address.ToString();
				_currPort = ((System.Net.IPEndPoint)ssocket.WorkSockets.RemoteEndPoint).Port.ToString();

				rx410i.Rx410tToStruct(requestData);
				rx410i.h.B.Transaction = rx410i.t.B.Transaction;
				rx410i.h.B.ResultType = "";
				rx410i.h.B.ResultCode = 0;
				rx410i.h.B.ResultMessage = "";

				OnlineDefine.Console.Display("Rx410.Proc Start   .IP=" + _currAddress + ".Port=" + _currPort);
				Bf.Putfile(Bf.EventType.Info, "Rx410.Proc Start   .IP=" + _currAddress + ".Port=" + _currPort);

				// [店内注文⇔RALNONO]接続情報の更新
				CSLogin.Update(rx410i.t.B.X1, _currAddress, _currPort, rx410i.t.B.ExecCompany, rx410i.t.B.ExecShop, rx410i.t.B.ExecUser, OnlineDefine.RequestPort, (int)rx410i.t.B.ExecuteMode);

				// TRANSACTION 開始
				bdUpdate.Open();
				// The transaction is begun before Rx410Proc so that the detail and head updates it
				// makes commit or roll back together.
				bdUpdate.BeginTransaction();

				// リクエスト処理データ取り出し
				// →wResponse(戻る通信データ用)
				bool locRetProc = Rx410Proc(ssocket, bdUpdate, rx410i);

				// The reply is sent only after the commit or rollback has run.
				if (locRetProc == true)
				{
					// TRANSACTION コミット
					bdUpdate.Commit();
					bdUpdate.Close();
				}
				else
				{
					// TRANSACTION ロールバック
					bdUpdate.Rollback();
					bdUpdate.Close();
				}

				// 送信する
				ssocket.Send(rx410i.Rx410hToString(), false);
				OnlineDefine.Console.Display("Rx410.Proc Complete.IP=" + _currAddress + ".Port=" + _currPort + ".OrderNo=" + rx410i.t.OrderNo);
				Bf.Putfile(Bf.EventType.Info, "Rx410.Proc Complete.IP=" + _currAddress + ".Port=" + _currPort + ".OrderNo=" + rx410i.t.OrderNo);


			}
			catch (Exception err)
			{
				// An exception escaping here is logged and answered with a single "S"/9999 result
				// carrying its message.
				Bf.Errorlog(err);
				ssocket.Send(rx410i.SetResultString("Rx410", "S", 9999, err.Message), false);
			}
		}
		/// <summary>
		/// Rx410Proc
		/// 【店内注文システム→RALNONO】注文登録
		/// </summary>
		/// <param name="update"></param>
		/// <param name="rx410i"></param>
		public bool Rx410Proc(Sockets ssocket, BData update, Rx410i rx410i)
		{
			bool wRetBool = true;

			GalviRen.Data.BData dsData = new BData();

			IOrderHead IOrderHead = new IOrderHead();
			IOrderDetail IOrderDetail = new IOrderDetail();
			LGoods LGoods = new LGoods();

			string wSql = "";

			try
			{
				// Emptied first so that after an early false return it holds no rows from an
				// earlier call; it is filled with the recomputed details further down.
				this.wDetail = new IOrderDetail.StructIOrderDetail[0];

				// 注文データ取得
				if (!IOrderHead.Get(update, rx410i.t.Company, rx410i.t.Shop, rx410i.t.OrderNo))
				{
					// When IOrderHead.Get returns false the result is code 10 with the order
					// number from DispOrderNo, and the caller rolls back.
					rx410i.h.B = rx410i.SetResult("Rx410", "S", 10, "(Rx410Proc:2) ( 注文番号:" + IOrderHead.DispOrderNo(rx410i.t.OrderNo) + " )");
					return wRetBool = false;
				}


				IOrderDetail.StructIOrderDetail[] wIOrderDetail = new IOrderDetail.StructIOrderDetail[0];
				IOrderDetail.StructIOrderDetail[] wIOrderDetailOld = new IOrderDetail.StructIOrderDetail[0];

				wSql = "Select IOrderDetail.* From IOrderDetail";
				wSql = wSql + " Where IOrderDetail.Company=" + IOrderHead.F.Company;
				wSql = wSql + "   And IOrderDetail.Shop=" + IOrderHead.F.Shop;
				wSql = wSql + "   And IOrderDetail.OrderNo=" + IOrderHead.F.OrderNo;
				wSql = wSql + "   And IOrderDetail.Recid=" + 0;
				wSql = wSql + " Order By OrderNo2, OrderNo3";
				// Details are read through dsData rather than the transaction object, sorted by
				// OrderNo2 then OrderNo3, and Memo is cleared on each row before it is stored.
				dsData.ExecuteReader(wSql);
				while (dsData.Read())
				{
					IOrderDetail.F = IOrderDetail.DataToStruct(dsData);
					IOrderDetail.F.Memo = "";

					// Both arrays grow by one per row and keep equal lengths, so the same index
					// refers to the same detail; wIOrderDetailOld keeps the values as read, for
					// the comparison after Compute.
					Array.Resize(ref wIOrderDetail, wIOrderDetail.Length + 1);
					Array.Resize(ref wIOrderDetailOld, wIOrderDetailOld.Length + 1);

					wIOrderDetail[wIOrderDetail.Length - 1] = IOrderDetail.F;
					wIOrderDetailOld[wIOrderDetail.Length - 1] = IOrderDetail.F;
				}
				dsData.Close();

				// 金額計算
				OrderCompute OrderCompute = new OrderCompute();
				// Compute takes head and details by ref, and its totals are then copied into the
				// head, with NKin set to 0.
				OrderCompute.ComputeStruct wRes = OrderCompute.Compute(ref IOrderHead.F, ref wIOrderDetail);

				IOrderHead.F.NKin = 0;
				IOrderHead.F.UKin = wRes.UKin;
				IOrderHead.F.UTax = wRes.UTax;
				IOrderHead.F.SKin = wRes.SKin;
				IOrderHead.F.STax = wRes.STax;
				IOrderHead.F.HKin = wRes.HKin;
				IOrderHead.F.Total = wRes.GrandTotal;

				// ResultCode 2 sets a "W" result and 9 an "E" result, each with code 0; neither
				// stops the updates, so the method can still return true and commit.
				if (wRes.ResultCode == 2)
				{
					rx410i.h.B = rx410i.SetResult("Rx410", "W", 0, wRes.ResultMessage);
				}
				if (wRes.ResultCode == 9)
				{
					rx410i.h.B = rx410i.SetResult("Rx410", "E", 0, wRes.ResultMessage);
				}

				Array.Resize(ref this.wDetail, wIOrderDetail.Length);
				for (int i = 0; i < wIOrderDetail.Length; i++)
				{
					this.wDetail[i] = wIOrderDetail[i];

					// A detail whose DPrice and DTotal equal the values read before Compute is
					// skipped, so only changed rows are written back.
					if (wIOrderDetailOld[i].DPrice == wIOrderDetail[i].DPrice
						&& wIOrderDetailOld[i].DTotal == wIOrderDetail[i].DTotal)
					{
						continue;
					}

					// 明細更新
					if (!IOrderDetail.Update(update, wIOrderDetail[i]))
					{
						// A failed detail update returns false with code 22, and the caller's
						// rollback undoes any rows already updated.
						rx410i.h.B = rx410i.SetResult("Rx410", "S", 22, "(Rx410Proc:3) ( 注文番号:" + IOrderHead.DispOrderNo() + " )");
						return wRetBool = false;
					}
				}

				// 注文更新
				if (!IOrderHead.Update(update, IOrderHead.F))
				{
					// A failed head update returns false with code 12.
					rx410i.h.B = rx410i.SetResult("Rx410", "S", 12, "(Rx410Proc:4) ( 注文番号:" + IOrderHead.DispOrderNo() + " )");
					return wRetBool = false;
				}

				// 更新された 注文をセットしてください
				rx410i.h.Head = IOrderHead.F;

				// On success the reply header carries the updated head in h.Head.
				return wRetBool;
			}
			catch (Exception err)
			{
				Bf.Errorlog(err, "Rx410s.Rx410Proc");
				rx410i.h.B = rx410i.SetResult("Rx410", "S", 9999, err.Message);
				return false;
			}
			finally
			{
				dsData.Close();
			}
		}
	}
}
