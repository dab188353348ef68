/*
 * Serializes t and h to and from tab-split text. t carries Mode, Company, Shop and OrderNo after
 * the base part, and h carries a Result integer followed by an order head. IOrderHead from
 * GalviRen.Data writes and reads the head section.
 */
using System;
using System.Text;
using GalviRen.Data;
namespace GalviRen.Interface
{
	public class Rx410i : CSInterface
	{
		#region 共通データバッファ
		public Rx410t t = new Rx410t();
		public struct Rx410t
		{
			public Baset	B;					/* Base部	*/
			public int		Mode;				/* 修正モード(外部からの要求は検索のみ。追加、削除、属性変更、切替はなし) */	//0:検索のみ
			public short	Company;			/* 企業コード */
			public short	Shop;				/* 店舗コード */
			public int		OrderNo;			/* 表示用受注番号 0:新発番 */
		};

		public Rx410h h = new Rx410h();
		public struct Rx410h
		{
			public Baseh		B;				/* Base部	*/
			public int			Result;			/* 結果情報 */
			public IOrderHead.StructIOrderHead	Head;			// 受注ヘッダ
		};
		#endregion

		public StringBuilder Rx410tToString()
		{
			var data = new StringBuilder("");

			try
			{
				data.Append(BasetToString(t.B));
				data.Append(t.Mode + Common.Global.SplitChar);
				data.Append(t.Company + Common.Global.SplitChar);
				data.Append(t.Shop + Common.Global.SplitChar);
				data.Append(t.OrderNo + Common.Global.SplitChar);

				return data;
			}
			catch (Exception ex)
			{
				Common.Bf.Errorlog(ex);
				throw ex;
			}
		}

		public void Rx410tToStruct(StringBuilder arrivalData)
		{
			try
			{
				var data = arrivalData.ToString();
				var param = data.Split('\t');
				int arrayKey = 0;

				t.B = BasetToStruct(ref param, ref arrayKey);
				// Items are read by position in the order Rx410tToString writes them. Once the
				// array runs out, the remaining fields become 0.
				t.Mode = param.Length == arrayKey ? 0 : Convert.ToInt32(param[arrayKey++]);
				t.Company = param.Length == arrayKey ? (short)0 : Convert.ToInt16(param[arrayKey++]);
				t.Shop = param.Length == arrayKey ? (short)0 : Convert.ToInt16(param[arrayKey++]);
				t.OrderNo = param.Length == arrayKey ? 0 : Convert.ToInt32(param[arrayKey++]);

				return;
			}
			catch (Exception ex)
			{
				Common.Bf.Errorlog(ex);
				throw ex;
			}
		}

		public StringBuilder Rx410hToString()
		{
			StringBuilder data = new StringBuilder();
			IOrderHead dataHead = new IOrderHead();

			try
			{
				data.Append(BasehToString(h.B));
				data.Append(h.Result + Common.Global.SplitChar);
				// The head text directly follows the separator after Result; nothing is added
				// between them here.
				data.Append(dataHead.FieldsToString(h.Head));

				return data;
			}
			catch (Exception ex)
			{
				Common.Bf.Errorlog(ex);
				throw ex;
			}
		}

		public Rx410h Rx410hToStruct(string response)
		{
			IOrderHead dataHead = new IOrderHead();

			try
			{
				var data = response;
				var param = data.Split('\t');
				int arrayKey = 0;

				h.B = BasehToStruct(ref param, ref arrayKey);
				// Result and Head are read only when the trimmed result type is blank or W.
				// Otherwise they keep the values from the previous parse.
				if (h.B.ResultType.Trim() == "" || h.B.ResultType.Trim() == "W")
				{
					h.Result = param.Length == arrayKey ? 0 : Convert.ToInt32(param[arrayKey++]);
					// IOrderHead.StringToFields receives the whole response and arrayKey by ref,
					// so it sees the index just past Result. Reading Result first is what puts
					// arrayKey there.
					h.Head = dataHead.StringToFields(response, ref arrayKey);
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
