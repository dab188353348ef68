/*
 * Packs t into text and reads it back, and does the same for h, whose parse also handles string
 * fields. Writers emit the base part, then each field followed by Common.Global.SplitChar. Readers
 * split on tab and let the base helper advance arrayKey. They then take items in writer order,
 * setting numbers to 0 and strings to empty once the items run out. h is an instance field that is
 * updated in place and returned by value.
 */
using System;
using System.Text;

namespace GalviRen.Interface
{
	public class Cs017i : CSInterface
	{
		#region 共通データバッファ
		/// <summary>
		/// Cs017tToStruct parses into this field in place. All four extra fields are shorts, so
		/// each is read with Convert.ToInt16.
		/// </summary>
		public Cs017t t = new Cs017t();
		public struct Cs017t
		{
			public Baset	B;					/* Base部	*/
			public short	Mode;				/* フラグ化 0:端末からのAccess 1:生Access*/
			public short	Company;			/* 企業コード */
			public short	Shop;				/* 店舗コード */
			public short	Terminal;			/* 端末No */
		};

		public Cs017h h = new Cs017h();
		public struct Cs017h
		{
			public Baseh	B;					/* Base部	*/
			public int		KeyNo;				/* 受注キー番号 */
			public string	IpAddress;			/* IPアドレス */
			public string	Port;				/* Port番号 */
			public short	Company;			/* 企業コード */
			public short	Shop;				/* 店舗コード */
			public int		User;				/* ユーザ番号 */
			public int		LoginDate;			/* ログイン日付 YYYYMMDD */
			public int		LoginTime;			/* ログイン時刻 HHMMSS */
			public int		AccessDate;			/* 最終Access日(要求発生時) YYYYMMDD */
			public int		AccessTime;			/* 最終Access時刻(処理完了時) HHMMSS */
			public string	RequestPort;		/* 要求発生時のPort番号 */
			public int		Terminal;			/* 端末No */
		};
		#endregion

		public StringBuilder Cs017tToString()
		{
			var data = new StringBuilder("");

			try
			{
				data.Append(BasetToString(t.B));
				// Field order must match Cs017tToStruct exactly, because the reader has no field
				// names and relies only on position.
				data.Append(t.Mode + Common.Global.SplitChar);
				data.Append(t.Company + Common.Global.SplitChar);
				data.Append(t.Shop + Common.Global.SplitChar);
				data.Append(t.Terminal + Common.Global.SplitChar);

				return data;
			}
			catch (Exception ex)
			{
				Common.Bf.Errorlog(ex);
				throw ex;
			}
		}

		public void Cs017tToStruct(StringBuilder arrivalData)
		{
			try
			{
				var data = arrivalData.ToString();
				var param = data.Split('\t');
				int arrayKey = 0;

				t.B = BasetToStruct(ref param, ref arrayKey);
				// Each read checks arrayKey against param.Length first, so a short message leaves
				// the trailing fields at 0 instead of throwing. An item that is present but empty
				// still throws FormatException.
				t.Mode = param.Length == arrayKey ? (short)0 : Convert.ToInt16(param[arrayKey++]);
				t.Company = param.Length == arrayKey ? (short)0 : Convert.ToInt16(param[arrayKey++]);
				t.Shop = param.Length == arrayKey ? (short)0 : Convert.ToInt16(param[arrayKey++]);
				t.Terminal = param.Length == arrayKey ? (short)0 : Convert.ToInt16(param[arrayKey++]);

				return;
			}
			catch (Exception ex)
			{
				Common.Bf.Errorlog(ex);
				throw ex;
			}
		}

		public StringBuilder Cs017hToString()
		{
			StringBuilder data = new StringBuilder();

			try
			{
				data.Append(BasehToString(h.B));
				data.Append(h.KeyNo + Common.Global.SplitChar);
				// A null IpAddress, Port or RequestPort concatenates as an empty string. It is
				// written as an empty item, which keeps later positions aligned.
				data.Append(h.IpAddress + Common.Global.SplitChar);
				data.Append(h.Port + Common.Global.SplitChar);
				data.Append(h.Company + Common.Global.SplitChar);
				data.Append(h.Shop + Common.Global.SplitChar);
				data.Append(h.User + Common.Global.SplitChar);
				data.Append(h.LoginDate + Common.Global.SplitChar);
				data.Append(h.LoginTime + Common.Global.SplitChar);
				data.Append(h.AccessDate + Common.Global.SplitChar);
				data.Append(h.AccessTime + Common.Global.SplitChar);
				data.Append(h.RequestPort + Common.Global.SplitChar);
				data.Append(h.Terminal + Common.Global.SplitChar);

				return data;
			}
			catch (Exception ex)
			{
				Common.Bf.Errorlog(ex);
				throw ex;
			}
		}

		public Cs017h Cs017hToStruct(string response)
		{
			try
			{
				var data = response.ToString();
				var param = data.Split('\t');
				int arrayKey = 0;

				h.B = BasehToStruct(ref param, ref arrayKey);
				// For any result type other than blank or W, only B is refreshed, and the
				// remaining h fields keep the values from the previous parse.
				if (h.B.ResultType.Trim() == "" || h.B.ResultType.Trim() == "W")
				{
					h.KeyNo = param.Length == arrayKey ? 0 : Convert.ToInt32(param[arrayKey++]);
					// String items are taken as they are, without Trim, so surrounding spaces
					// survive. Terminal is read as an int here, while the t side holds it as a
					// short.
					h.IpAddress = param.Length == arrayKey ? "" : param[arrayKey++];
					h.Port = param.Length == arrayKey ? "" : param[arrayKey++];
					h.Company = param.Length == arrayKey ? (short)0 : Convert.ToInt16(param[arrayKey++]);
					h.Shop = param.Length == arrayKey ? (short)0 : Convert.ToInt16(param[arrayKey++]);
					h.User = param.Length == arrayKey ? 0 : Convert.ToInt32(param[arrayKey++]);
					h.LoginDate = param.Length == arrayKey ? 0 : Convert.ToInt32(param[arrayKey++]);
					h.LoginTime = param.Length == arrayKey ? 0 : Convert.ToInt32(param[arrayKey++]);
					h.AccessDate = param.Length == arrayKey ? 0 : Convert.ToInt32(param[arrayKey++]);
					h.AccessTime = param.Length == arrayKey ? 0 : Convert.ToInt32(param[arrayKey++]);
					h.RequestPort = param.Length == arrayKey ? "" : param[arrayKey++];
					h.Terminal = param.Length == arrayKey ? 0 : Convert.ToInt32(param[arrayKey++]);
				}

				return h;
			}
			catch (Exception ex)
			{
				Common.Bf.Errorlog(ex);
				throw ex;
			}
		}
	}
}
