/*
 * Converts two public buffers, t and h, to and from delimited text. Each ToString method writes
 * the shared base part from BasetToString or BasehToString, then appends every extra field
 * followed by Common.Global.SplitChar. Each ToStruct method splits on tab, lets BasetToStruct or
 * BasehToStruct consume the leading items and advance arrayKey, then reads the remaining fields by
 * position. A round trip therefore depends on SplitChar being a tab and on both sides keeping the
 * same field order.
 */
using System;
using System.Text;

namespace GalviRen.Interface
{
	public class Cs012i : CSInterface
	{
		#region 共通データバッファ

		public Cs012t t = new Cs012t();
		public struct Cs012t
		{
			public Baset	B;					/* Base部	*/
		};

		/// <summary>
		/// Kept across calls: Cs012hToStruct assigns into this field and returns a copy of the
		/// struct, so any field a later call skips keeps its earlier value.
		/// </summary>
		public Cs012h h = new Cs012h();
		public struct Cs012h
		{
			public Baseh	B;					/* Base部	*/
			public int		Date;				/* 日付 YYYYMMDD */
			public int		Time;				/* 時刻 HHMMSS */
			public short	Company;			/* 企業コード */
			public short	Shop;				/* 店舗コード */
			public int		CompanyUpdateDate;	/* 企業情報更新日 YYYYMMDD*/
			public int		CompanyUpdateTime;	/* 企業情報更新時間 HHMMSS*/
			public int		GoodsUpdateDate;	/* 商品情報更新日 YYYYMMDD*/
			public int		GoodsUpdateTime;	/* 商品情報更新時間 HHMMSS*/
			public int		CodeUpdateDate;		/* コードマスタ更新日 YYYYMMDD*/
			public int		CodeUpdateTime;		/* コードマスタ更新時間 HHMMSS*/
			public int		TableUpdateDate;	/* 各種テーブル更新日 YYYYMMDD*/
			public int		TableUpdateTime;	/* 各種テーブル更新時間 HHMMSS*/
			public int		ImageUpdateDate;	/* 画像情報更新日 YYYYMMDD*/
			public int		ImageUpdateTime;	/* 画像情報更新時間 HHMMSS*/
		};
		#endregion

		public StringBuilder Cs012tToString()
		{
			var data = new StringBuilder("");

			try
			{
				data.Append(BasetToString(t.B));

				return data;
			}
			catch (Exception ex)
			{
				Common.Bf.Errorlog(ex);
				throw ex;
			}
		}

		public void Cs012tToStruct(StringBuilder arrivalData)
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
				Common.Bf.Errorlog(ex);
				throw ex;
			}
		}

		public StringBuilder Cs012hToString()
		{
			StringBuilder data = new StringBuilder();

			try
			{
				data.Append(BasehToString(h.B));
				// This order is the read order in Cs012hToStruct. Numbers use default formatting
				// and each one is followed by the separator, so the output ends with a separator.
				data.Append(h.Date + Common.Global.SplitChar);
				data.Append(h.Time + Common.Global.SplitChar);
				data.Append(h.Company + Common.Global.SplitChar);
				data.Append(h.Shop + Common.Global.SplitChar);
				data.Append(h.CompanyUpdateDate + Common.Global.SplitChar);
				data.Append(h.CompanyUpdateTime + Common.Global.SplitChar);
				data.Append(h.GoodsUpdateDate + Common.Global.SplitChar);
				data.Append(h.GoodsUpdateTime + Common.Global.SplitChar);
				data.Append(h.CodeUpdateDate + Common.Global.SplitChar);
				data.Append(h.CodeUpdateTime + Common.Global.SplitChar);
				data.Append(h.TableUpdateDate + Common.Global.SplitChar);
				data.Append(h.TableUpdateTime + Common.Global.SplitChar);
				data.Append(h.ImageUpdateDate + Common.Global.SplitChar);
				data.Append(h.ImageUpdateTime + Common.Global.SplitChar);

				return data;
			}
			catch (Exception ex)
			{
				Common.Bf.Errorlog(ex);
				throw ex;
			}
		}

		public Cs012h Cs012hToStruct(string response)
		{
			try
			{
				var data = response.ToString();
				var param = data.Split('\t');
				int arrayKey = 0;

				h.B = BasehToStruct(ref param, ref arrayKey);
				// Body fields are parsed only when the trimmed result type is blank or W. For any
				// other result type only B changes, and the rest of h stays as it was.
				if (h.B.ResultType.Trim() == "" || h.B.ResultType.Trim() == "W")
				{
					// A field falls back to 0 only once every split item is used. For example, if
					// the base part takes k items and the array holds k+2, Date and Time are read
					// and every later field becomes 0. An empty or non-numeric item throws
					// FormatException, which is logged and rethrown.
					h.Date = param.Length == arrayKey ? 0 : Convert.ToInt32(param[arrayKey++]);
					h.Time = param.Length == arrayKey ? 0 : Convert.ToInt32(param[arrayKey++]);
					// Company and Shop go through Convert.ToInt16, so a value outside
					// -32768..32767 throws OverflowException.
					h.Company = param.Length == arrayKey ? (short)0 : Convert.ToInt16(param[arrayKey++]);
					h.Shop = param.Length == arrayKey ? (short)0 : Convert.ToInt16(param[arrayKey++]);
					h.CompanyUpdateDate = param.Length == arrayKey ? 0 : Convert.ToInt32(param[arrayKey++]);
					h.CompanyUpdateTime = param.Length == arrayKey ? 0 : Convert.ToInt32(param[arrayKey++]);
					h.GoodsUpdateDate = param.Length == arrayKey ? 0 : Convert.ToInt32(param[arrayKey++]);
					h.GoodsUpdateTime = param.Length == arrayKey ? 0 : Convert.ToInt32(param[arrayKey++]);
					h.CodeUpdateDate = param.Length == arrayKey ? 0 : Convert.ToInt32(param[arrayKey++]);
					h.CodeUpdateTime = param.Length == arrayKey ? 0 : Convert.ToInt32(param[arrayKey++]);
					h.TableUpdateDate = param.Length == arrayKey ? 0 : Convert.ToInt32(param[arrayKey++]);
					h.TableUpdateTime = param.Length == arrayKey ? 0 : Convert.ToInt32(param[arrayKey++]);
					h.ImageUpdateDate = param.Length == arrayKey ? 0 : Convert.ToInt32(param[arrayKey++]);
					h.ImageUpdateTime = param.Length == arrayKey ? 0 : Convert.ToInt32(param[arrayKey++]);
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
