/*
 * Serializes t, which adds a User number after the base part, and h, which holds only the base
 * part, to and from tab-split text through the shared base helpers.
 */
using System;
using System.Text;

namespace GalviRen.Interface
{
	public class Cs019i : CSInterface
	{
		#region 共通データバッファ

		public Cs019t t = new Cs019t();
		public struct Cs019t
		{
			public Baset	B;					/* Base部	*/
			public int		User;				/* ユーザ番号 */
		};

		public Cs019h h = new Cs019h();
		public struct Cs019h
		{
			public Baseh	B;					/* Base部	*/
		};
		#endregion

		public StringBuilder Cs019tToString()
		{
			var data = new StringBuilder("");

			try
			{
				data.Append(BasetToString(t.B));
				data.Append(t.User + Common.Global.SplitChar);

				return data;
			}
			catch (Exception ex)
			{
				Common.Bf.Errorlog(ex);
				throw ex;
			}
		}

		public void Cs019tToStruct(StringBuilder arrivalData)
		{
			try
			{
				var data = arrivalData.ToString();
				var param = data.Split('\t');
				int arrayKey = 0;

				t.B = BasetToStruct(ref param, ref arrayKey);
				// User defaults to 0 only when no item remains after the base part. A non-numeric
				// item throws FormatException, which is logged and rethrown.
				t.User = param.Length == arrayKey ? 0 : Convert.ToInt32(param[arrayKey++]);

				return;
			}
			catch (Exception ex)
			{
				Common.Bf.Errorlog(ex);
				throw ex;
			}
		}

		public StringBuilder Cs019hToString()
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

		public Cs019h Cs019hToStruct(string response)
		{
			try
			{
				var data = response.ToString();
				var param = data.Split('\t');
				int arrayKey = 0;
				// No result-type check follows because h has no fields beyond B. The method
				// returns a copy of the struct.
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
