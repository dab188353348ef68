/*
 * Serializes t, which adds Function, Flg15 and Flg16 after the base part, and h, which holds only
 * the base part, to and from tab-split text through the shared base helpers. Failures are logged
 * with Common.Bf.Errorlog and rethrown.
 */
using System;
using System.Text;

namespace GalviRen.Interface
{
	public class Cs080i : CSInterface
	{
		#region 共通データバッファ
		public Cs080t t = new Cs080t();
		public struct Cs080t
		{
			public Baset	B;					/* Base部	*/
			public int		Function;			/* 機能番号 */
			public short	Flg15;				/* 予備15 */
			public short	Flg16;				/* 予備16 */
		};

		public Cs080h h = new Cs080h();
		public struct Cs080h
		{
			public Baseh	B;					/* Base部	*/
		};
		#endregion

		public StringBuilder Cs080tToString()
		{
			var data = new StringBuilder("");

			try
			{
				data.Append(BasetToString(t.B));
				data.Append(t.Function + Common.Global.SplitChar);
				data.Append(t.Flg15 + Common.Global.SplitChar);
				data.Append(t.Flg16 + Common.Global.SplitChar);

				return data;
			}
			catch (Exception ex)
			{
				Common.Bf.Errorlog(ex);
				throw ex;
			}
		}

		public void Cs080tToStruct(StringBuilder arrivalData)
		{
			try
			{
				var data = arrivalData.ToString();
				var param = data.Split('\t');
				int arrayKey = 0;

				t.B = BasetToStruct(ref param, ref arrayKey);
				// Function is read as an int and both flags as shorts, in the order Cs080tToString
				// writes them. Any item missing at the end defaults to 0. An empty or out-of-range
				// item throws, and the exception is logged.
				t.Function = param.Length == arrayKey ? 0 : Convert.ToInt32(param[arrayKey++]);
				t.Flg15 = param.Length == arrayKey ? (short)0 : Convert.ToInt16(param[arrayKey++]);
				t.Flg16 = param.Length == arrayKey ? (short)0 : Convert.ToInt16(param[arrayKey++]);

				return;
			}
			catch (Exception ex)
			{
				Common.Bf.Errorlog(ex);
				throw ex;
			}
		}

		public StringBuilder Cs080hToString()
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

		public Cs080h Cs080hToStruct(string response)
		{
			try
			{
				var data = response.ToString();
				var param = data.Split('\t');
				int arrayKey = 0;

				// Only the base part is parsed, and the returned value is a copy of h.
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
