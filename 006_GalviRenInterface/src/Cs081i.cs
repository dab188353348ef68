/*
 * Converts t and h to and from tab-split text. t holds only the base part, and h adds company,
 * shop, two flags and four open/close integers. Unlike the other interfaces in this set, these
 * catch blocks rethrow without calling Common.Bf.Errorlog, so nothing is logged here.
 */
using System;
using System.Text;

namespace GalviRen.Interface
{
	public class Cs081i : CSInterface
	{
		#region 共通データバッファ
		public Cx081t t = new Cx081t();
		public struct Cx081t
		{
			public Baset	B;						/* Base部	*/
		};


		public Cx081h h = new Cx081h();
		public struct Cx081h
		{
			public Baseh	B;						/* Base部	*/
			public short	Company;				/* 企業コード */
			public short	Shop;					/* 店舗コード */
			public short	Flg15;					/* 予備15 */
			public short	Flg16;					/* 予備16 */
			public int		OpenDate;				/* 型用	*/
			public int		OpenTime;				/* 型用	*/
			public int		CloseDate;				/* 型用	*/
			public int		CloseTime;				/* 型用	*/
		};
		#endregion

		public StringBuilder Cx081tToString()
		{
			var data = new StringBuilder("");

			try
			{
				data.Append(BasetToString(t.B));

				return data;
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		public void Cs081tToStruct(StringBuilder arrivalData)
		{
			try
			{
				var data = arrivalData.ToString();
				var param = data.Split('\t');
				int arrayKey = 0;

				t.B = BasetToStruct(ref param, ref arrayKey);

				return;
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		public StringBuilder Cs081hToString()
		{
			var data = new StringBuilder();

			try
			{
				data.Append(BasehToString(h.B));
				// The write order is Company, Shop, Flg15, Flg16, then the four open/close ints.
				// It must match the reads in Cs081hToStruct.
				data.Append(h.Company + Common.Global.SplitChar);
				data.Append(h.Shop + Common.Global.SplitChar);
				data.Append(h.Flg15 + Common.Global.SplitChar);
				data.Append(h.Flg16 + Common.Global.SplitChar);
				data.Append(h.OpenDate + Common.Global.SplitChar);
				data.Append(h.OpenTime + Common.Global.SplitChar);
				data.Append(h.CloseDate + Common.Global.SplitChar);
				data.Append(h.CloseTime + Common.Global.SplitChar);

				return data;
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		public Cx081h Cs081hToStruct(string response)
		{
			try
			{
				var data = response.ToString();
				var param = data.Split('\t');
				int arrayKey = 0;

				h.B = BasehToStruct(ref param, ref arrayKey);
				// Body fields are read only for a blank or W result type. Otherwise h keeps its
				// previous Company, Shop, flag and open/close values.
				if (h.B.ResultType.Trim() == "" || h.B.ResultType.Trim() == "W")
				{
					// The first four items use Convert.ToInt16 and the last four use
					// Convert.ToInt32. Each defaults to 0 only when the array is exhausted, so a
					// reply of the base items plus two yields Company and Shop and leaves every
					// other field at 0.
					h.Company = param.Length == arrayKey ? (short)0 : Convert.ToInt16(param[arrayKey++]);
					h.Shop = param.Length == arrayKey ? (short)0 : Convert.ToInt16(param[arrayKey++]);
					h.Flg15 = param.Length == arrayKey ? (short)0 : Convert.ToInt16(param[arrayKey++]);
					h.Flg16 = param.Length == arrayKey ? (short)0 : Convert.ToInt16(param[arrayKey++]);
					h.OpenDate = param.Length == arrayKey ? 0 : Convert.ToInt32(param[arrayKey++]);
					h.OpenTime = param.Length == arrayKey ? 0 : Convert.ToInt32(param[arrayKey++]);
					h.CloseDate = param.Length == arrayKey ? 0 : Convert.ToInt32(param[arrayKey++]);
					h.CloseTime = param.Length == arrayKey ? 0 : Convert.ToInt32(param[arrayKey++]);
				}

				return h;
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}
	}
}
