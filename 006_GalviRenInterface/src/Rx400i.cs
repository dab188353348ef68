/*
 * Serializes t and h to and from text. t carries Mode, Company, Shop and OrderNo after the base
 * part. h carries status integers followed by an order head and an order detail. The scalar fields
 * use the same position-based, tab-split format as the other interfaces. The head and detail
 * sections are handed to IOrderHead and IOrderDetail from GalviRen.Data: they are written after
 * the scalars and read using the shared arrayKey.
 */
using System;
using System.Text;
using GalviRen.Data;
namespace GalviRen.Interface
{
	public class Rx400i : CSInterface
	{
		#region 共通データバッファ

		public Rx400t t = new Rx400t();
		public struct Rx400t
		{
			public Baset	B;					/* Base部	*/
			public int		Mode;				/* 取消フラグ 0:通常 1:受注キャンセル 2:印字Short 4:未積のみ強制Short 8:出荷検品完了受注に対するShort */
			public short	Company;			/* 企業コード */
			public short	Shop;				/* 店舗コード */
			public int		OrderNo;			/* 表示用受注番号 0:新発番 */
		};

		public Rx400h h = new Rx400h();
		public struct Rx400h
		{
			public Baseh		B;				/* Base部	*/
			public int			StatusOrder;	/* 0:確認画面未保存受注 1:処理完了済受注 */
			public int			StatusTimeKbn;	/* 0:営業時間帯中の受注 1:夜間処理時間帯中の受注 */
			public int			StatusTDate;	/* 処理実施日(本来処理実施日と異なる場合) YYYYMMDD */
			public int			Status1;		/* 受注データ状態フラグ1 */
			public int			Status2;		/* 受注データ状態フラグ2 */
			public int			Result;			/* 結果情報 */
			public IOrderHead.StructIOrderHead		Head;			// 受注ヘッダ
			public IOrderDetail.StructIOrderDetail	Detail;			// 受注明細
		};
		#endregion

		public StringBuilder Rx400tToString()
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

		public void Rx400tToStruct(StringBuilder arrivalData)
		{
			try
			{
				var data = arrivalData.ToString();
				var param = data.Split('\t');
				int arrayKey = 0;

				t.B = BasetToStruct(ref param, ref arrayKey);
				// Mode, Company, Shop and OrderNo are read in write order, and a missing item
				// becomes 0. Company or Shop beyond the short range throws OverflowException.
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

		public StringBuilder Rx400hToString()
		{
			StringBuilder data = new StringBuilder();
			// New helper instances are created on each call and used only for their FieldsToString
			// methods.
			IOrderHead dataHead = new IOrderHead();
			IOrderDetail dataDetail = new IOrderDetail();

			try
			{
				data.Append(BasehToString(h.B));
				data.Append(h.StatusOrder + Common.Global.SplitChar);
				data.Append(h.StatusTimeKbn + Common.Global.SplitChar);
				data.Append(h.StatusTDate + Common.Global.SplitChar);
				data.Append(h.Status1 + Common.Global.SplitChar);
				data.Append(h.Status2 + Common.Global.SplitChar);
				data.Append(h.Result + Common.Global.SplitChar);
				// No separator is added here between the scalars, the head and the detail. The
				// trailing separator after Result is the only one this method places before the
				// head text.
				data.Append(dataHead.FieldsToString(h.Head));
				data.Append(dataDetail.FieldsToString(h.Detail));

				return data;
			}
			catch (Exception ex)
			{
				Common.Bf.Errorlog(ex);
				throw ex;
			}
		}

		public Rx400h Rx400hToStruct(string response)
		{
			IOrderHead dataHead = new IOrderHead();
			IOrderDetail dataDetail = new IOrderDetail();

			try
			{
				var data = response;
				var param = data.Split('\t');
				int arrayKey = 0;

				h.B = BasehToStruct(ref param, ref arrayKey);
				// For any result type other than blank or W, the status fields, Head and Detail
				// keep whatever the previous parse left in h.
				if (h.B.ResultType.Trim() == "" || h.B.ResultType.Trim() == "W")
				{
					h.StatusOrder = param.Length == arrayKey ? 0 : Convert.ToInt32(param[arrayKey++]);
					h.StatusTimeKbn = param.Length == arrayKey ? 0 : Convert.ToInt32(param[arrayKey++]);
					h.StatusTDate = param.Length == arrayKey ? 0 : Convert.ToInt32(param[arrayKey++]);
					h.Status1 = param.Length == arrayKey ? 0 : Convert.ToInt32(param[arrayKey++]);
					h.Status2 = param.Length == arrayKey ? 0 : Convert.ToInt32(param[arrayKey++]);
					h.Result = param.Length == arrayKey ? 0 : Convert.ToInt32(param[arrayKey++]);
					// The head and detail readers receive the whole response string, not the split
					// array, plus arrayKey by ref. The detail read starts at whatever index the
					// head read leaves, so their order must match Rx400hToString.
					h.Head = dataHead.StringToFields(response, ref arrayKey);
					h.Detail = dataDetail.StringToFields(response, ref arrayKey);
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
