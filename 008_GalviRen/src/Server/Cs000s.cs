using System;
using System.Text;

using GalviRen.Data;
using GalviRen.Common;
using GalviRen.Interface;

namespace GalviRen.Server
{
	/// <summary>
	/// 指定テーブルの更新分のダウンロード (Cs000)
	/// 1行ごとに テーブル・削除SQL・挿入データ(全項目) を返す
	/// </summary>
	public class Cs000s
	{
		private string _currAddress = "";
		private string _currPort	= "";
		private int    _currDate	= 0;
		private int    _currTime	= 0;

		#region conctructor
		public Cs000s()
		{
			_currDate = Bf.SysDate();
			_currTime = Bf.SysTime();
		}
		#endregion

		#region Socket
		public void Cs000Socket(Sockets ssocket, StringBuilder requestData)
		{
			Cs000i				cs000i= new Cs000i();
			try
			{
				StringBuilder	responseData		= new StringBuilder("");

				_currAddress = ((System.Net.IPEndPoint)ssocket.WorkSockets.RemoteEndPoint).Address.ToString();
				_currPort	 = ((System.Net.IPEndPoint)ssocket.WorkSockets.RemoteEndPoint).Port.ToString();

				cs000i.Cs000tToStruct(requestData);
				cs000i.h.B.Transaction = cs000i.t.B.Transaction;
				cs000i.h.B.ResultType = "";
				cs000i.h.B.ResultCode = 0;
				cs000i.h.B.ResultMessage = "";
				//=== Logの最終送信時刻設定 ===
				CSLogin.Update(cs000i.t.B.X1, _currAddress,_currPort, cs000i.t.B.ExecCompany, cs000i.t.B.ExecShop, cs000i.t.B.ExecUser, OnlineDefine.RequestPort, (int)cs000i.t.B.ExecuteMode);

				bool result = Cs000Proc(ssocket, cs000i, responseData);
				if (result)
				{
					ssocket.Send(responseData, false);
				}
				else
				{
					ssocket.Send(cs000i.Cs000hToString(), false);
				}
			}
			catch(Exception err)
			{
				Bf.Errorlog(err);
				ssocket.Send(cs000i.SetResultString("Cs000","S",9999,err.Message), false);
			}
		}
		#endregion

		#region Proc
		public bool Cs000Proc(Sockets ssocket, Cs000i cs000i, StringBuilder response)
		{
			string			sql			= "";
			BData			odata		= new BData();

			try
			{
				cs000i.h.OpenMode = cs000i.t.OpenMode;
				for (int ix = 0; ix < cs000i.t.Download.Length; ix++)
				{
					string table = cs000i.t.Download[ix].Trim();
					if (table == "")
					{
						continue;
					}
					if (!IsTableName(table))
					{
						throw new ArgumentException("Invalid table name: " + table);
					}
					//OpenDate/OpenTime 以降の更新分
					sql  = "Select * From " + table;
					sql += " Where (UpdateDate>" + cs000i.t.OpenDate;
					sql += "    Or (UpdateDate=" + cs000i.t.OpenDate + " And UpdateTime>=" + cs000i.t.OpenTime + "))";
					odata.ExecuteReader(sql);

					while (odata.Read())
					{
						cs000i.h.Table  = table;
						cs000i.h.Delete = IOCommon.MakeDeleteQuery(odata, table);
						StringBuilder row = odata.FieldToString(Global.SplitChar);
						cs000i.h.Insert = row.ToString(0, row.Length - Global.SplitChar.Length);

						response.Append(cs000i.Cs000hToString() + "/LF");

						if (response.Length > 65000)
						{
							ssocket.Send(response, true);
							response.Length = 0;
						}
					}
				}
				odata.Close();

				return true;
			}
			catch(Exception err)
			{
				Bf.Errorlog(err, "SQL=" + sql);
				odata.Close();
				cs000i.h.B = cs000i.SetResult("Cs000","S",9999,err.Message);
				return false;
			}
		}

		private static bool IsTableName(string name)
		{
			foreach (char c in name)
			{
				if (!char.IsLetterOrDigit(c) && c != '_' && c != '.')
				{
					return false;
				}
			}
			return true;
		}
		#endregion
	}
}
