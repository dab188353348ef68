/*
 * Answers one socket request for open order lines of a company and shop. Rx030Socket parses the
 * request into an Rx030i, clears its result header, updates the login record and calls Rx030Proc.
 * Rx030Proc builds a join of IOrderDetail and IOrderHead from the request's First, DStatus and
 * Sort values and turns each row into one tab-separated record ending in "/LF". It sends the
 * buffer in blocks once it passes 65000 characters. The caller sends whatever remains, or, if
 * Rx030Proc failed, the result header instead.
 */
using System;
using System.Text;

using GalviRen.Data;
using GalviRen.Common;
using GalviRen.Interface;
using System.Diagnostics;

namespace GalviRen.Server
{
	/// <summary>
	///検索条件指定で販売ﾃﾞｰﾀの受信
	/// </summary>
	public class Rx030s
	{
		/// <summary>
		/// Client endpoint and time of the current request, overwritten on every call and used in
		/// the trace lines.
		/// </summary>
		private string _currAddress = "";
		private string _currPort	= "";
		private int    _currDate	= 0;
		private int    _currTime	= 0;

		#region conctructor
		public Rx030s()
		{
			_currDate = Bf.SysDate();
			_currTime = Bf.SysTime();
		}
		#endregion
		
		#region Socket
		public void Rx030Socket(Sockets ssocket, StringBuilder requestData)
		{
			BData				odata = new BData();
			LSecurityLog        olog  = new LSecurityLog();
			Rx030i				rx030i= new Rx030i();
			try
			{
				StringBuilder	responseData		= new StringBuilder("");

				_currDate = Bf.SysDate();
				_currTime = Bf.SysTime();
				// RemoteEndPoint is cast to IPEndPoint to split the client address and port.
				_currAddress = ((System.Net.IPEndPoint)ssocket.WorkSockets.RemoteEndPoint).Address.ToString();
				_currPort	 = ((System.Net.IPEndPoint)ssocket.WorkSockets.RemoteEndPoint).Port.ToString();

				OnlineDefine.Console.Display("Rx030.Proc Start   .IP=" + _currAddress + ".Port=" + _currPort);		
				Bf.Putfile(Bf.EventType.Trace,"Rx030.Proc Start   .IP=" + _currAddress + ".Port=" + _currPort);		

				rx030i.Rx030tToStruct(requestData);
				// The reply header reuses the request's transaction name with an empty result, so
				// a success reply carries no error.
				rx030i.h.B.Transaction = rx030i.t.B.Transaction;
				rx030i.h.B.ResultType = "";
				rx030i.h.B.ResultCode = 0;
				rx030i.h.B.ResultMessage = "";
				//=== Logの最終送信時刻設定 ===
				CSLogin.Update(rx030i.t.B.X1, _currAddress,_currPort, rx030i.t.B.ExecCompany, rx030i.t.B.ExecShop, rx030i.t.B.ExecUser, OnlineDefine.RequestPort, (int)rx030i.t.B.ExecuteMode);
			
				bool result = Rx030Proc(ssocket, odata, rx030i, responseData);
				if (result)
				{
					// Full blocks were already sent with true inside Rx030Proc; the remainder goes
					// here with false. With zero rows this sends an empty builder.
					ssocket.Send(responseData, false);
				}
				else
				{
					ssocket.Send(rx030i.Rx030hToString(), false);
				}

				OnlineDefine.Console.Display("Rx030.Proc Complete.IP=" + _currAddress + ".Port=" + _currPort);		
				Bf.Putfile(Bf.EventType.Trace,"Rx030.Proc Complete.IP=" + _currAddress + ".Port=" + _currPort);		
			}
			catch(Exception err)
			{
				Bf.Errorlog(err);
				// Errors thrown outside Rx030Proc still get a reply: type "S", code 9999 and the
				// exception message.
				ssocket.Send(rx030i.SetResultString("Rx030","S",9999,err.Message), false);
			}
		}
		#endregion

		#region Proc
		public bool Rx030Proc(Sockets ssocket, BData update, Rx030i rx030i, StringBuilder response)
		{
			bool			res			= true;
			string			sql			= "";
			BData			odata		= new BData();
			IOrderDetail	wtdt		= new IOrderDetail();
			
			try
			{
				#region "select文の作成"
				sql  = "Select IOrderDetail.*, IOrderHead.* From IOrderDetail, IOrderHead";
				sql += " Where IOrderDetail.Company=" + rx030i.t.B.ExecCompany;
				sql += "   And IOrderDetail.Shop="    + rx030i.t.B.ExecShop;

				//1:有効のｵｰﾀﾞｰを対象とする
				if (rx030i.t.First == 1)
				{
					sql += "   And(IOrderDetail.DStatus=1 or IOrderDetail.DStatus=2 or IOrderDetail.DStatus=3 or IOrderDetail.DStatus=8)";	//通常は1/3を対象とする。02/05/23に2も。02/05/31に8
					sql += "   And(IOrderDetail.GGroup<8)";		//ｷｬﾝｾﾙ伝票を除く
				
					sql += "   And IOrderDetail.OrderNo=IOrderHead.OrderNo";
					sql += "   And IOrderHead.OStatus<7";		//未確定
				}
				//-1:全てのｵｰﾀﾞｰを対象（ｷｬﾝｾﾙ伝票は除く）
				else
				{
					if (rx030i.t.DStatus != 0 )
					{
						// With a non-zero DStatus, no GGroup filter is added, so GGroup 8 and
						// above can appear.
						sql += "   And IOrderDetail.DStatus=" + rx030i.t.DStatus;
					}
					else
					{
						sql += "   And(IOrderDetail.GGroup<8)";		//ｷｬﾝｾﾙ伝票を除く
					}
				
					sql += "   And IOrderDetail.OrderNo=IOrderHead.OrderNo";
					sql += "   And IOrderHead.OStatus<7";		//未確定

					if (rx030i.t.Sort == 1)		//商品名順
					{
						// 2002/08/19 出力を追加
						sql += " Order By IOrderDetail.DGoodsName, IOrderDetail.DDate, IOrderDetail.DTime, IOrderDetail.OrderNo, IOrderDetail.OrderNo2, IOrderDetail.OrderNo3";
					}
					if (rx030i.t.Sort == 2)		//ﾃｰﾌﾞﾙ番号順
					{
						// 2002/08/19 出力を追加
						sql += " Order By IOrderDetail.TableNo, IOrderDetail.DDate, IOrderDetail.DTime, IOrderDetail.OrderNo, IOrderDetail.OrderNo2, IOrderDetail.OrderNo3";
					}
					if (rx030i.t.Sort == 3)		//伝票番号順
					{
						sql += " Order By IOrderDetail.OrderNo, IOrderDetail.OrderNo2, IOrderDetail.OrderNo3";
					}
				}
				#endregion
				odata.ExecuteReader(sql);
				
				//reader処理
				while(odata.Read())
				{
					#region DataをStructure処理
					// Only the detail fields are serialised per row, although the SELECT also
					// returns the head columns.
					wtdt.F   = wtdt.DataToStruct(odata);
					#endregion
						#region 送信ﾃﾞｰﾀ作成

					// Every record starts with four tab-terminated fields: transaction name,
					// empty, "0", empty.
					response.Append("Rx030" + "\t");
					response.Append("" + "\t");
					response.Append("0" + "\t");
					response.Append("" + "\t");

					response.Append( wtdt.FieldsToString() + "/LF" );
					#endregion
					// Rows are never split across blocks. Example: a row that brings the length to
					// 65120 triggers a send of all 65120 characters, and the buffer restarts at
					// zero.
					if (response.Length > 65000)
					{
						ssocket.Send(response, true);
						response.Length = 0;
					}
				}
				odata.Close();

				return(res);
			}
			catch(Exception err)
			{
				Bf.Errorlog(err);
				// Returning false makes the caller send only this header; blocks sent before the
				// failure have already gone out.
				rx030i.h.B = rx030i.SetResult("Rx030","S",9999,err.Message);
				return false;
			}
		}
		#endregion

		private static object thisLock = new Object();
	}
}
