/*
 * Converts t and h to and from tab-split text. t is a fifteen-field record after the base part,
 * and h holds only the base part. Cs075tToString writes the fields in a fixed order, each followed
 * by Common.Global.SplitChar. Cs075tToStruct reads them back by position through arrayKey after
 * BasetToStruct has consumed the base items. The h methods only delegate to the base helpers.
 */
using System;
using System.Text;

namespace GalviRen.Interface
{
	public class Cs075i : CSInterface
	{
		#region 共通データバッファ
		/// <summary>
		/// Cs075tToStruct fills this field in place. A later parse overwrites every field, using 0
		/// or an empty string where the items have run out.
		/// </summary>
		public Cs075t t = new Cs075t();
		public struct Cs075t
		{
			public Baset	B;					/* Base部	*/
			public int		Mode;				/* フラグ化 0:発番　1:立上　2:ログオフ */
			public int		LogoffUser;			/* 強制ログオフをかけるユーザ番号 */
			public int		KeyNo;				/* 受注キー番号 */
			public string	IpAddress;			/* IPアドレス */
			public string	Port;				/* Port番号 */
			public short	Company;			/* 企業コード */
			public short	Shop;				/* 店舗コード */
			public short	Desk;				/* デスク番号 */
			public int		User;				/* ユーザ番号 */
			public int		LoginDate;			/* ログイン日付 YYYYMMDD */
			public int		LoginTime;			/* ログイン時刻 HHMMSS */
			public int		AccessDate;			/* 最終Access日(要求発生時) YYYYMMDD */
			public int		AccessTime;			/* 最終Access時刻(処理完了時) HHMMSS */
			public string	SerialNo;			/* シリアル番号 */
			public int		Terminal;			/* 端末No */
		};

		public Cs075h h = new Cs075h();
		public struct Cs075h
		{
			public Baseh	B;					/* Base部	*/
		};
		#endregion

		public StringBuilder Cs075tToString()
		{
			var data = new StringBuilder("");

			try
			{
				data.Append(BasetToString(t.B));
				data.Append(t.Mode + Common.Global.SplitChar);
				data.Append(t.LogoffUser + Common.Global.SplitChar);
				data.Append(t.KeyNo + Common.Global.SplitChar);
				// Null strings concatenate as empty, so a missing IpAddress, Port or SerialNo
				// still produces an empty item and keeps later positions aligned.
				data.Append(t.IpAddress + Common.Global.SplitChar);
				data.Append(t.Port + Common.Global.SplitChar);
				data.Append(t.Company + Common.Global.SplitChar);
				data.Append(t.Shop + Common.Global.SplitChar);
				data.Append(t.Desk + Common.Global.SplitChar);
				data.Append(t.User + Common.Global.SplitChar);
				data.Append(t.LoginDate + Common.Global.SplitChar);
				data.Append(t.LoginTime + Common.Global.SplitChar);
				data.Append(t.AccessDate + Common.Global.SplitChar);
				data.Append(t.AccessTime + Common.Global.SplitChar);
				data.Append(t.SerialNo + Common.Global.SplitChar);
				data.Append(t.Terminal + Common.Global.SplitChar);

				return data;
			}
			catch (Exception ex)
			{
				Common.Bf.Errorlog(ex);
				throw ex;
			}
		}

		/// <summary>
		/// The read order here must mirror Cs075tToString. Inserting a field on one side shifts
		/// every later item on the other.
		/// </summary>
		public void Cs075tToStruct(StringBuilder arrivalData)
		{
			try
			{
				var data = arrivalData.ToString();
				var param = data.Split('\t');
				int arrayKey = 0;

				t.B = BasetToStruct(ref param, ref arrayKey);
				// A numeric item defaults to 0 only when the split array is exhausted. An empty or
				// non-numeric item throws FormatException. Company, Shop and Desk also throw
				// OverflowException outside the short range.
				t.Mode = param.Length == arrayKey ? 0 : Convert.ToInt32(param[arrayKey++]);
				t.LogoffUser = param.Length == arrayKey ? 0 : Convert.ToInt32(param[arrayKey++]);
				t.KeyNo = param.Length == arrayKey ? 0 : Convert.ToInt32(param[arrayKey++]);
				// String items are trimmed on read, so an item of " 80 " is stored as "80", and
				// writing it back emits the trimmed value.
				t.IpAddress = param.Length == arrayKey ? "" : param[arrayKey++].Trim();
				t.Port = param.Length == arrayKey ? "" : param[arrayKey++].Trim();
				t.Company = param.Length == arrayKey ? (short)0 : Convert.ToInt16(param[arrayKey++]);
				t.Shop = param.Length == arrayKey ? (short)0 : Convert.ToInt16(param[arrayKey++]);
				t.Desk = param.Length == arrayKey ? (short)0 : Convert.ToInt16(param[arrayKey++]);
				t.User = param.Length == arrayKey ? 0 : Convert.ToInt32(param[arrayKey++]);
				t.LoginDate = param.Length == arrayKey ? 0 : Convert.ToInt32(param[arrayKey++]);
				t.LoginTime = param.Length == arrayKey ? 0 : Convert.ToInt32(param[arrayKey++]);
				t.AccessDate = param.Length == arrayKey ? 0 : Convert.ToInt32(param[arrayKey++]);
				t.AccessTime = param.Length == arrayKey ? 0 : Convert.ToInt32(param[arrayKey++]);
				t.SerialNo = param.Length == arrayKey ? "" : param[arrayKey++].Trim();
				t.Terminal = param.Length == arrayKey ? 0 : Convert.ToInt32(param[arrayKey++]);

				return;
			}
			catch (Exception ex)
			{
				Common.Bf.Errorlog(ex);
				throw ex;
			}
		}

		public StringBuilder Cs075hToString()
		{
			StringBuilder data = new StringBuilder();

			try
			{
				data.Append(BasehToString(h.B));

				return data;
			}
			catch (Exception ex)
			{
				Common.Bf.Errorlog(ex);
				throw ex;
			}
		}

		public Cs075h Cs075hToStruct(string response)
		{
			try
			{
				var data = response.ToString();
				var param = data.Split('\t');
				int arrayKey = 0;

				// h has nothing beyond B, so no result-type check follows.
				h.B = BasehToStruct(ref param, ref arrayKey);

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
