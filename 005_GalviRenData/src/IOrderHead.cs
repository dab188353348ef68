/*
 * Maps one order-header row, keyed by Company, Shop and OrderNo, between the database table named
 * in _tableName (iOrderHead by default) and the 83-field StructIOrderHead. Rows come in through
 * Get and DataToStruct, and go out as Insert, Update and Delete statements built by the matching
 * SQL methods. Records can also be turned into separator-joined text and parsed back from
 * tab-split text. The public field F holds the current record and GetStatus the outcome of the
 * last read or conversion; Get fills F, or resets it through StructInitialize when no row matches.
 * Every conversion walks the struct in declaration order, and most failures are passed to
 * Bf.Errorlog and rethrown.
 */
using System;
using System.Text;
using GalviRen.Common;

namespace GalviRen.Data
{
	/// <summary>
	/// 伝票ヘッダのデータアクセス
	/// </summary>
	public class IOrderHead
	{
		/// <summary>
		/// Current record for this instance. Get fills it from a found row, or on a miss resets it
		/// to defaults that keep the requested key; StringToFields(string) and StructInitialize
		/// also write it. The parameterless FieldsToString and DispOrderNo read it. Because it is a
		/// struct, copying F into a local gives an independent copy, and changes to that copy do
		/// not reach F.
		/// </summary>
		public StructIOrderHead F = new StructIOrderHead();
		/// <summary>
		/// True after a successful Get, DataToStruct or StringToFields. False after Get finds no
		/// row or StructInitialize runs. Catch blocks overwrite it with whatever Bf.Errorlog
		/// returns before rethrowing.
		/// </summary>
		public bool GetStatus = false;
		/// <summary>
		/// Table name pasted unquoted into every SQL statement this class builds. The initializer
		/// and the default constructor both set the same default.
		/// </summary>
		private string _tableName = "iOrderHead";
		/// <summary>
		/// Field order is the contract for the whole class. DataToStruct, StringToFields,
		/// FieldsToString, the parameterless FieldsToString, StructInitialize, InsertSQL and
		/// UpdateSQL all walk these fields in this exact order, so a new field must be added at the
		/// same position in each of them. The six string fields (CustName, TableNo, Memo, Color,
		/// FillerX1, FillerX2) are the only ones quoted and escaped in SQL.
		/// </summary>
		public struct StructIOrderHead
		{
			public short Recid;
			public short Company;
			public short Shop;
			public int OrderNo;
			public short OStatus;
			public int GDate;
			public int ComingNo;
			public int ComingDate;
			public int ComingTime;
			public short ComingAdultM;
			public short ComingAdultW;
			public short ComingChildM;
			public short ComingChildW;
			public int ComingUser;
			public int ReserveNo;
			public int ReserveDate;
			public int ReserveTime;
			public int CustNo;
			public string CustName;
			public short Floor;
			public string TableNo;
		    public short Weather;
		    public short Temp;
		    public short Age;
		    public short Client;
		    public int FOrderDate;
		    public int FOrderTime;
		    public int FDeliveryDate;
		    public int FDeliveryTime;
		    public int UDeliveryDate;
		    public int UDeliveryTime;
		    public int OrderDate;
		    public int OrderTime;
		    public short TimeKbn;
		    public int LimitCount;
		    public int LimitDate;
		    public int LimitTime;
		    public short RegisterNo;
		    public int AdjustDate;
		    public int AdjustTime;
		    public short AdjustKbn;
		    public long AdjustKin;
		    public int AdjustUser;
		    public long NKin;
		    public short TaxKbn;
		    public long UKin;
		    public long UTax;
		    public long SKin;
		    public long STax;
		    public long HKin;
		    public long Total;
		    public long AcceptKin;
		    public long ReceiptKin;
		    public int ReceiptDate;
		    public int ReceiptTime;
		    public int ReceiptUser;
		    public short ReceiptCount;
		    public short ReceiptCode;
		    public int DetailDate;
		    public int DetailTime;
		    public int DetailUser;
		    public short DetailCount;
            public long Oturi;
            public int SFlg1;
            public int SFlg2;
            /// <summary>
            /// Sits in the sequence between SFlg2 and SFlg4. Positional readers and InsertSQL treat
            /// it by position only, while UpdateSQL writes it to the column named SFlg3.
            /// </summary>
            public int Test;
            public int SFlg4;
            public int SFlg5;
            public int SFlg6;
            public int SFlg7;
            public int SFlg8;
			public string Memo;
			public string Color;
			public int Filler1;
			public int Filler2;
			public string FillerX1;
			public string FillerX2;
			public int CreateDate;
			public int CreateTime;
			public int CreateUser;
			public int UpdateDate;
			public int UpdateTime;
			public int UpdateUser;
		}

		/// <summary>
		/// コンストラクター
		/// </summary>
		public IOrderHead()
		{
			// Same default as the field initializer, so a plain instance always targets
			// iOrderHead.
			_tableName = "iOrderHead";
		}

		/// <summary>
		/// Lets the same mapping run against another table with the identical column layout. The
		/// name goes into SQL as-is, so it must be a plain table identifier.
		/// </summary>
		public IOrderHead(string taleName)
		{
			_tableName = taleName;
		}

		/// <summary>
		/// 伝票ヘッダ取得
		/// </summary>
		/// <param name="data">BData</param>
		/// <param name="company">会社CD</param>
		/// <param name="shop">店CD</param>
		/// <param name="orderNo">伝票No.</param>
		/// <returns>true:該当データあり、false:データなし</returns>
		public bool Get(BData data,short company,short shop,int orderNo)
		{
			// Holds the select statement; the key values are numeric, so they are concatenated
			// without quotes.
			string mySql;
			
			try
			{
				// Example: company 1, shop 2 and orderNo 100 give "Select * From iOrderHead Where
				// Company=1 And Shop=2 And OrderNo=100". Select * returns columns in table order,
				// which DataToStruct relies on.
				mySql = "Select * From " + _tableName;
				mySql = mySql + " Where Company=" + company;
				mySql = mySql + " And Shop=" + shop;
				mySql = mySql +	" And OrderNo=" + orderNo;
				
				// The reader opened here stays open through data.Read and DataToStruct until the
				// finally block closes it.
				data.ExecuteReader(mySql);
				
				// Only the first returned row is read; any further rows with the same key are
				// ignored.
				if (data.Read() == true)
				{
					// DataToStruct also sets GetStatus to true, so the assignment that follows
					// restates that value.
					F = DataToStruct(data);
					GetStatus = true;
				}
				else
				{
					// On a miss, F is cleared but keeps company, shop and orderNo, so a caller can
					// fill the other fields and pass F to Insert. StructInitialize already returns
					// false, and the next assignment makes the false result explicit either way.
					GetStatus = StructInitialize(company, shop, orderNo);
					GetStatus = false;
				}
				
				return GetStatus;
			}
			catch(Exception ex)
			{
				// Logging happens before the rethrow; the finally block still runs after it.
				GetStatus=Bf.Errorlog(ex);
				throw ex;
			}
			finally
			{
				// Runs on found, not-found and error paths alike, so the reader on the caller's
				// BData is closed before that connection is used again.
				data.dr.Close();
			}
		}

		/// <summary>
		/// 伝票ヘッダ取得
		/// </summary>
		/// <param name="company">会社CD</param>
		/// <param name="shop">店CD</param>
		/// <param name="orderNo">伝票No.</param>
		/// <returns>true:該当データあり、false:データなし</returns>
		public bool Get(short company, short shop, int orderNo)
		{
			try
			{
				// Convenience overload for a single lookup: it opens its own BData instead of
				// sharing a caller's connection. F and GetStatus are set by the inner Get.
				BData dataBase = new BData();
				bool ret = Get(dataBase, company, shop, orderNo);
				// The connection opened above is closed before the inner Get's result is returned.
				dataBase.Close();
				return ret;
			}
			catch(Exception ex)
			{
				GetStatus=Bf.Errorlog(ex);
				throw ex;
			}
		}

		/// <summary>
		/// BDATAから構造体へデータ転送
		/// </summary>
		/// <param name="data">BData</param>
		/// <returns>構造体</returns>
		public StructIOrderHead DataToStruct(BData data)
		{
			try
			{
				// Starts at column 0, so the row's first column must be Recid. The updated index
				// is discarded; callers that need to start elsewhere or see the index afterwards
				// use the ref overload.
				int cx = 0;
				return DataToStruct(data,ref cx);
			}
			catch(Exception ex)
			{
				// Rethrows as-is; logging for conversion errors already happened inside the ref
				// overload.
				throw ex;
			}
		}
		
		/// <summary>
		/// BDATAから構造体へデータ転送
		/// </summary>
		/// <param name="data">BData</param>
		/// <param name="cx">INDEX</param>
		/// <returns>構造体</returns>
		public StructIOrderHead DataToStruct(BData data,ref int cx)
		{			
			// A fresh struct is built and returned, and F is not touched here. Get is what assigns
			// the result to F.
			StructIOrderHead retValues = new StructIOrderHead();

			try
			{
				// Each reader call receives cx by reference and is picked to match the field's
				// width: ToInt16 for short, ToInt32 for int, ToInt64 for long, ToString for text.
				// The calls must follow the struct's declaration order, which must also be the
				// table's column order for a Select * row.
				retValues.Recid = data.ToInt16(ref cx);
				retValues.Company = data.ToInt16(ref cx);
				retValues.Shop = data.ToInt16(ref cx);
				retValues.OrderNo = data.ToInt32(ref cx);
				retValues.OStatus = data.ToInt16(ref cx);
				retValues.GDate = data.ToInt32(ref cx);
				retValues.ComingNo = data.ToInt32(ref cx);
				retValues.ComingDate = data.ToInt32(ref cx);
				retValues.ComingTime = data.ToInt32(ref cx);
				retValues.ComingAdultM = data.ToInt16(ref cx);
				retValues.ComingAdultW = data.ToInt16(ref cx);
				retValues.ComingChildM = data.ToInt16(ref cx);
				retValues.ComingChildW = data.ToInt16(ref cx);
				retValues.ComingUser = data.ToInt32(ref cx);
				retValues.ReserveNo = data.ToInt32(ref cx);
				retValues.ReserveDate = data.ToInt32(ref cx);
				retValues.ReserveTime = data.ToInt32(ref cx);
				retValues.CustNo = data.ToInt32(ref cx);
				retValues.CustName = data.ToString(ref cx);
				retValues.Floor = data.ToInt16(ref cx);
				retValues.TableNo = data.ToString(ref cx);
			    retValues.Weather = data.ToInt16(ref cx);
			    retValues.Temp = data.ToInt16(ref cx);
			    retValues.Age = data.ToInt16(ref cx);
			    retValues.Client = data.ToInt16(ref cx);
			    retValues.FOrderDate = data.ToInt32(ref cx);
			    retValues.FOrderTime = data.ToInt32(ref cx);
			    retValues.FDeliveryDate = data.ToInt32(ref cx);
			    retValues.FDeliveryTime = data.ToInt32(ref cx);
			    retValues.UDeliveryDate = data.ToInt32(ref cx);
			    retValues.UDeliveryTime = data.ToInt32(ref cx);
			    retValues.OrderDate = data.ToInt32(ref cx);
			    retValues.OrderTime = data.ToInt32(ref cx);
			    retValues.TimeKbn = data.ToInt16(ref cx);
			    retValues.LimitCount = data.ToInt32(ref cx);
			    retValues.LimitDate = data.ToInt32(ref cx);
			    retValues.LimitTime = data.ToInt32(ref cx);
			    retValues.RegisterNo = data.ToInt16(ref cx);
			    retValues.AdjustDate = data.ToInt32(ref cx);
			    retValues.AdjustTime = data.ToInt32(ref cx);
			    retValues.AdjustKbn = data.ToInt16(ref cx);
			    retValues.AdjustKin = data.ToInt64(ref cx);
			    retValues.AdjustUser = data.ToInt32(ref cx);
			    retValues.NKin = data.ToInt64(ref cx);
			    retValues.TaxKbn = data.ToInt16(ref cx);
			    retValues.UKin = data.ToInt64(ref cx);
			    retValues.UTax = data.ToInt64(ref cx);
			    retValues.SKin = data.ToInt64(ref cx);
			    retValues.STax = data.ToInt64(ref cx);
			    retValues.HKin = data.ToInt64(ref cx);
			    retValues.Total = data.ToInt64(ref cx);
			    retValues.AcceptKin = data.ToInt64(ref cx);
			    retValues.ReceiptKin = data.ToInt64(ref cx);
			    retValues.ReceiptDate = data.ToInt32(ref cx);
			    retValues.ReceiptTime = data.ToInt32(ref cx);
			    retValues.ReceiptUser = data.ToInt32(ref cx);
			    retValues.ReceiptCount = data.ToInt16(ref cx);
			    retValues.ReceiptCode = data.ToInt16(ref cx);
			    retValues.DetailDate = data.ToInt32(ref cx);
			    retValues.DetailTime = data.ToInt32(ref cx);
			    retValues.DetailUser = data.ToInt32(ref cx);
			    retValues.DetailCount = data.ToInt16(ref cx);
                retValues.Oturi = data.ToInt64(ref cx);
                retValues.SFlg1 = data.ToInt32(ref cx);
                retValues.SFlg2 = data.ToInt32(ref cx);
                retValues.Test = data.ToInt32(ref cx);
                retValues.SFlg4 = data.ToInt32(ref cx);
                retValues.SFlg5 = data.ToInt32(ref cx);
                retValues.SFlg6 = data.ToInt32(ref cx);
                retValues.SFlg7 = data.ToInt32(ref cx);
                retValues.SFlg8 = data.ToInt32(ref cx);
				retValues.Memo = data.ToString(ref cx);
				retValues.Color = data.ToString(ref cx);
				retValues.Filler1 = data.ToInt32(ref cx);
				retValues.Filler2 = data.ToInt32(ref cx);
				retValues.FillerX1 = data.ToString(ref cx);
				retValues.FillerX2 = data.ToString(ref cx);
				retValues.CreateDate = data.ToInt32(ref cx);
				retValues.CreateTime = data.ToInt32(ref cx);
				retValues.CreateUser = data.ToInt32(ref cx);
				retValues.UpdateDate = data.ToInt32(ref cx);
				retValues.UpdateTime = data.ToInt32(ref cx);
				retValues.UpdateUser = data.ToInt32(ref cx);

				// Set even when this method is called directly rather than from Get.
				GetStatus = true;
			}
			catch(Exception ex)
			{
				// The log message names the column at the current cx, which identifies where in
				// the row the conversion stopped.
				GetStatus=Bf.Errorlog(ex,"Data Fields=" + data.dr.GetName(cx) + ".Index=" + cx.ToString());
				throw ex;
			}          
			return retValues;
		}

		/// <summary>
		/// 文字列から構造体へデータ転送
		/// </summary>
		/// <param name="response">文字列</param>
		/// <param name="cx">INDEX</param>
		/// <returns>構造体</returns>
		public StructIOrderHead StringToFields(string response, ref int cx)
		{
			// A fresh struct is returned, and F is only changed by the single-argument overload.
			// Parsing starts at the caller's cx, so one string can hold several records read one
			// after another with the same index.
			StructIOrderHead retValues = new StructIOrderHead();

			try
			{
				string stt = response;
				// Splits only on the tab character. A text field that itself contains a tab
				// therefore shifts every later field by one position.
				string[] sttAryData = stt.Split('\t');

				// Every field follows the same pattern. If cx has not reached the array length,
				// the element at cx is converted and cx moves on; otherwise the field gets 0 or
				// "". For example, "5\t1\t2" gives Recid 5, Company 1 and Shop 2, leaves cx at 3,
				// and sets every later field to 0 or "". An empty or non-numeric element makes
				// Convert throw a FormatException. A value too large for the field, such as 40000
				// for a short, throws an OverflowException. A starting cx beyond the array length
				// fails on the index.
				if (sttAryData.Length != cx)
					retValues.Recid = Convert.ToInt16(sttAryData[cx++]); 
				else
					retValues.Recid = 0;
				
				if (sttAryData.Length != cx)
					retValues.Company = Convert.ToInt16(sttAryData[cx++]); 
				else
					retValues.Company = 0;
				
				if (sttAryData.Length != cx)
					retValues.Shop = Convert.ToInt16(sttAryData[cx++]); 
				else
					retValues.Shop = 0;
				
				// OrderNo is an int, so any value up to int.MaxValue parses here, unlike the short
				// key fields above.
				if (sttAryData.Length != cx)
					retValues.OrderNo = Convert.ToInt32(sttAryData[cx++]); 
				else
					retValues.OrderNo = 0;
				
				if (sttAryData.Length != cx)
					retValues.OStatus = Convert.ToInt16(sttAryData[cx++]); 
				else
					retValues.OStatus = 0;
				
				if (sttAryData.Length != cx)
					retValues.GDate = Convert.ToInt32(sttAryData[cx++]); 
				else
					retValues.GDate = 0;
				
				if (sttAryData.Length != cx)
					retValues.ComingNo = Convert.ToInt32(sttAryData[cx++]); 
				else
					retValues.ComingNo = 0;
				
				if (sttAryData.Length != cx)
					retValues.ComingDate = Convert.ToInt32(sttAryData[cx++]); 
				else
					retValues.ComingDate = 0;
				
				if (sttAryData.Length != cx)
					retValues.ComingTime = Convert.ToInt32(sttAryData[cx++]); 
				else
					retValues.ComingTime = 0;
				
				if (sttAryData.Length != cx)
					retValues.ComingAdultM = Convert.ToInt16(sttAryData[cx++]); 
				else
					retValues.ComingAdultM = 0;
				
				if (sttAryData.Length != cx)
					retValues.ComingAdultW = Convert.ToInt16(sttAryData[cx++]); 
				else
					retValues.ComingAdultW = 0;
				
				if (sttAryData.Length != cx)
					retValues.ComingChildM = Convert.ToInt16(sttAryData[cx++]); 
				else
					retValues.ComingChildM = 0;
				
				if (sttAryData.Length != cx)
					retValues.ComingChildW = Convert.ToInt16(sttAryData[cx++]); 
				else
					retValues.ComingChildW = 0;
				
				if (sttAryData.Length != cx)
					retValues.ComingUser = Convert.ToInt32(sttAryData[cx++]); 
				else
					retValues.ComingUser = 0;
				
				if (sttAryData.Length != cx)
					retValues.ReserveNo = Convert.ToInt32(sttAryData[cx++]); 
				else
					retValues.ReserveNo = 0;

				if (sttAryData.Length != cx)
					retValues.ReserveDate = Convert.ToInt32(sttAryData[cx++]); 
				else
					retValues.ReserveDate = 0;

				if (sttAryData.Length != cx)
					retValues.ReserveTime = Convert.ToInt32(sttAryData[cx++]); 
				else
					retValues.ReserveTime = 0;

				if (sttAryData.Length != cx)
					retValues.CustNo = Convert.ToInt32(sttAryData[cx++]); 
				else
					retValues.CustNo = 0;

				// Text is taken as-is, so an empty element gives an empty string here rather than
				// an error; only the numeric fields reject empty input.
				if (sttAryData.Length != cx)
					retValues.CustName = Convert.ToString(sttAryData[cx++]); 
				else
					retValues.CustName = "";

				if (sttAryData.Length != cx)
					retValues.Floor = Convert.ToInt16(sttAryData[cx++]); 
				else
					retValues.Floor = 0;

				if (sttAryData.Length != cx)
					retValues.TableNo = Convert.ToString(sttAryData[cx++]); 
				else
					retValues.TableNo = "";

				if (sttAryData.Length != cx)
					retValues.Weather = Convert.ToInt16(sttAryData[cx++]); 
				else
					retValues.Weather = 0;

				if (sttAryData.Length != cx)
					retValues.Temp = Convert.ToInt16(sttAryData[cx++]); 
				else
					retValues.Temp = 0;

				if (sttAryData.Length != cx)
					retValues.Age = Convert.ToInt16(sttAryData[cx++]); 
				else
					retValues.Age = 0;

				if (sttAryData.Length != cx)
					retValues.Client = Convert.ToInt16(sttAryData[cx++]); 
				else
					retValues.Client = 0;

				if (sttAryData.Length != cx)
					retValues.FOrderDate = Convert.ToInt32(sttAryData[cx++]); 
				else
					retValues.FOrderDate = 0;

				if (sttAryData.Length != cx)
					retValues.FOrderTime = Convert.ToInt32(sttAryData[cx++]); 
				else
					retValues.FOrderTime = 0;

				if (sttAryData.Length != cx)
					retValues.FDeliveryDate = Convert.ToInt32(sttAryData[cx++]); 
				else
					retValues.FDeliveryDate = 0;

				if (sttAryData.Length != cx)
					retValues.FDeliveryTime = Convert.ToInt32(sttAryData[cx++]); 
				else
					retValues.FDeliveryTime = 0;

				if (sttAryData.Length != cx)
					retValues.UDeliveryDate = Convert.ToInt32(sttAryData[cx++]); 
				else
					retValues.UDeliveryDate = 0;

				if (sttAryData.Length != cx)
					retValues.UDeliveryTime = Convert.ToInt32(sttAryData[cx++]); 
				else
					retValues.UDeliveryTime = 0;

				if (sttAryData.Length != cx)
					retValues.OrderDate = Convert.ToInt32(sttAryData[cx++]); 
				else
					retValues.OrderDate = 0;

				if (sttAryData.Length != cx)
					retValues.OrderTime = Convert.ToInt32(sttAryData[cx++]); 
				else
					retValues.OrderTime = 0;

				if (sttAryData.Length != cx)
					retValues.TimeKbn = Convert.ToInt16(sttAryData[cx++]); 
				else
					retValues.TimeKbn = 0;

				if (sttAryData.Length != cx)
					retValues.LimitCount = Convert.ToInt32(sttAryData[cx++]); 
				else
					retValues.LimitCount = 0;

				if (sttAryData.Length != cx)
					retValues.LimitDate = Convert.ToInt32(sttAryData[cx++]); 
				else
					retValues.LimitDate = 0;

				if (sttAryData.Length != cx)
					retValues.LimitTime = Convert.ToInt32(sttAryData[cx++]); 
				else
					retValues.LimitTime = 0;

				if (sttAryData.Length != cx)
					retValues.RegisterNo = Convert.ToInt16(sttAryData[cx++]); 
				else
					retValues.RegisterNo = 0;

				if (sttAryData.Length != cx)
					retValues.AdjustDate = Convert.ToInt32(sttAryData[cx++]); 
				else
					retValues.AdjustDate = 0;

				if (sttAryData.Length != cx)
					retValues.AdjustTime = Convert.ToInt32(sttAryData[cx++]); 
				else
					retValues.AdjustTime = 0;

				if (sttAryData.Length != cx)
					retValues.AdjustKbn = Convert.ToInt16(sttAryData[cx++]); 
				else
					retValues.AdjustKbn = 0;

				// The long fields use Convert.ToInt64, so values beyond the int range parse here
				// without overflow.
				if (sttAryData.Length != cx)
					retValues.AdjustKin = Convert.ToInt64(sttAryData[cx++]); 
				else
					retValues.AdjustKin = 0;

				if (sttAryData.Length != cx)
					retValues.AdjustUser = Convert.ToInt32(sttAryData[cx++]); 
				else
					retValues.AdjustUser = 0;

				if (sttAryData.Length != cx)
					retValues.NKin = Convert.ToInt64(sttAryData[cx++]); 
				else
					retValues.NKin = 0;

				if (sttAryData.Length != cx)
					retValues.TaxKbn = Convert.ToInt16(sttAryData[cx++]); 
				else
					retValues.TaxKbn = 0;

				if (sttAryData.Length != cx)
					retValues.UKin = Convert.ToInt64(sttAryData[cx++]); 
				else
					retValues.UKin = 0;

				if (sttAryData.Length != cx)
					retValues.UTax = Convert.ToInt64(sttAryData[cx++]); 
				else
					retValues.UTax = 0;

				if (sttAryData.Length != cx)
					retValues.SKin = Convert.ToInt64(sttAryData[cx++]); 
				else
					retValues.SKin = 0;

				if (sttAryData.Length != cx)
					retValues.STax = Convert.ToInt64(sttAryData[cx++]); 
				else
					retValues.STax = 0;

				if (sttAryData.Length != cx)
					retValues.HKin = Convert.ToInt64(sttAryData[cx++]); 
				else
					retValues.HKin = 0;

				if (sttAryData.Length != cx)
					retValues.Total = Convert.ToInt64(sttAryData[cx++]); 
				else
					retValues.Total = 0;

				if (sttAryData.Length != cx)
					retValues.AcceptKin = Convert.ToInt64(sttAryData[cx++]); 
				else
					retValues.AcceptKin = 0;

				if (sttAryData.Length != cx)
					retValues.ReceiptKin = Convert.ToInt64(sttAryData[cx++]); 
				else
					retValues.ReceiptKin = 0;

				if (sttAryData.Length != cx)
					retValues.ReceiptDate = Convert.ToInt32(sttAryData[cx++]); 
				else
					retValues.ReceiptDate = 0;

				if (sttAryData.Length != cx)
					retValues.ReceiptTime = Convert.ToInt32(sttAryData[cx++]); 
				else
					retValues.ReceiptTime = 0;

				if (sttAryData.Length != cx)
					retValues.ReceiptUser = Convert.ToInt32(sttAryData[cx++]); 
				else
					retValues.ReceiptUser = 0;

				if (sttAryData.Length != cx)
					retValues.ReceiptCount = Convert.ToInt16(sttAryData[cx++]); 
				else
					retValues.ReceiptCount = 0;

				if (sttAryData.Length != cx)
					retValues.ReceiptCode = Convert.ToInt16(sttAryData[cx++]); 
				else
					retValues.ReceiptCode = 0;

				if (sttAryData.Length != cx)
					retValues.DetailDate = Convert.ToInt32(sttAryData[cx++]); 
				else
					retValues.DetailDate = 0;

				if (sttAryData.Length != cx)
					retValues.DetailTime = Convert.ToInt32(sttAryData[cx++]); 
				else
					retValues.DetailTime = 0;

				if (sttAryData.Length != cx)
					retValues.DetailUser = Convert.ToInt32(sttAryData[cx++]); 
				else
					retValues.DetailUser = 0;

				if (sttAryData.Length != cx)
					retValues.DetailCount = Convert.ToInt16(sttAryData[cx++]); 
				else
					retValues.DetailCount = 0;

				if (sttAryData.Length != cx)
					retValues.Oturi = Convert.ToInt64(sttAryData[cx++]); 
				else
					retValues.Oturi = 0;

                if (sttAryData.Length != cx)
                    retValues.SFlg1 = Convert.ToInt32(sttAryData[cx++]);
                else
                    retValues.SFlg1 = 0;

                if (sttAryData.Length != cx)
                    retValues.SFlg2 = Convert.ToInt32(sttAryData[cx++]);
                else
                    retValues.SFlg2 = 0;

                // Read by position like the SFlg fields around it.
                if (sttAryData.Length != cx)
                    retValues.Test = Convert.ToInt32(sttAryData[cx++]);
                else
                    retValues.Test = 0;

                if (sttAryData.Length != cx)
                    retValues.SFlg4 = Convert.ToInt32(sttAryData[cx++]);
                else
                    retValues.SFlg4 = 0;

                if (sttAryData.Length != cx)
                    retValues.SFlg5 = Convert.ToInt32(sttAryData[cx++]);
                else
                    retValues.SFlg5 = 0;

                if (sttAryData.Length != cx)
                    retValues.SFlg6 = Convert.ToInt32(sttAryData[cx++]);
                else
                    retValues.SFlg6 = 0;

                if (sttAryData.Length != cx)
                    retValues.SFlg7 = Convert.ToInt32(sttAryData[cx++]);
                else
                    retValues.SFlg7 = 0;

                if (sttAryData.Length != cx)
                    retValues.SFlg8 = Convert.ToInt32(sttAryData[cx++]);
                else
                    retValues.SFlg8 = 0;

				// Once all elements are consumed, remaining text fields become "" rather than
				// null, matching what StructInitialize sets.
				if (sttAryData.Length != cx)
					retValues.Memo = Convert.ToString(sttAryData[cx++]); 
				else
					retValues.Memo = "";

				if (sttAryData.Length != cx)
					retValues.Color = Convert.ToString(sttAryData[cx++]); 
				else
					retValues.Color = "";

				if (sttAryData.Length != cx)
					retValues.Filler1 = Convert.ToInt32(sttAryData[cx++]); 
				else
					retValues.Filler1 = 0;

				if (sttAryData.Length != cx)
					retValues.Filler2 = Convert.ToInt32(sttAryData[cx++]); 
				else
					retValues.Filler2 = 0;

				if (sttAryData.Length != cx)
					retValues.FillerX1 = Convert.ToString(sttAryData[cx++]); 
				else
					retValues.FillerX1 = "";

				if (sttAryData.Length != cx)
					retValues.FillerX2 = Convert.ToString(sttAryData[cx++]); 
				else
					retValues.FillerX2 = "";

				if (sttAryData.Length != cx)
					retValues.CreateDate = Convert.ToInt32(sttAryData[cx++]); 
				else
					retValues.CreateDate = 0;

				if (sttAryData.Length != cx)
					retValues.CreateTime = Convert.ToInt32(sttAryData[cx++]); 
				else
					retValues.CreateTime = 0;

				if (sttAryData.Length != cx)
					retValues.CreateUser = Convert.ToInt32(sttAryData[cx++]); 
				else
					retValues.CreateUser = 0;

				if (sttAryData.Length != cx)
					retValues.UpdateDate = Convert.ToInt32(sttAryData[cx++]); 
				else
					retValues.UpdateDate = 0;

				if (sttAryData.Length != cx)
					retValues.UpdateTime = Convert.ToInt32(sttAryData[cx++]); 
				else
					retValues.UpdateTime = 0;

				if (sttAryData.Length != cx)
					retValues.UpdateUser = Convert.ToInt32(sttAryData[cx++]); 
				else
					retValues.UpdateUser = 0;

				// Reached only when every field either parsed or was defaulted, so a line with
				// only a few elements still reports success.
				GetStatus = true;
			}
			catch(Exception ex)
			{
				// Because cx++ runs before Convert is called, cx is already one past the element
				// that failed. A bad Company value in element 1 therefore logs Index=2, and the
				// caller's ref cx is left at 2 as well.
				GetStatus=Bf.Errorlog(ex,"Index=" + cx.ToString());
				throw ex;
			}
			return retValues;
		}

		/// <summary>
		/// 文字列から構造体へデータ転送
		/// </summary>
		/// <param name="response">文字列</param>
		public bool StringToFields(string response)
		{
			try
			{
				// Parses from the first element and stores the result in F. If parsing throws, the
				// assignment never happens and F keeps its previous value.
				int cx = 0;
				F = StringToFields(response, ref cx);
				// The inner parse sets GetStatus to true on success, so this returns true whenever
				// no exception was thrown.
				return GetStatus;
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}
		
		/// <summary>
		/// 構造体から文字列へ変換
		/// </summary>
		/// <param name="fields">構造体</param>
		/// <returns>文字列</returns>
		public StringBuilder FieldsToString(StructIOrderHead fields)
		{
			// Joins the fields of the given struct, not F, in declaration order.
			StringBuilder sb = new StringBuilder("");

			try
			{
				// Every value, including the last, is followed by Global.SplitChar, so the text
				// ends with a separator. StringToFields splits only on '\t', so this text parses
				// back only when Global.SplitChar is a tab. In that case the trailing separator
				// yields one extra empty element, which is never read because parsing stops after
				// 83 fields.
				sb.Append(fields.Recid.ToString() + Global.SplitChar);
				sb.Append(fields.Company.ToString() + Global.SplitChar);
				sb.Append(fields.Shop.ToString() + Global.SplitChar);
				sb.Append(fields.OrderNo.ToString() + Global.SplitChar);
				sb.Append(fields.OStatus.ToString() + Global.SplitChar);
				sb.Append(fields.GDate.ToString() + Global.SplitChar);
				sb.Append(fields.ComingNo.ToString() + Global.SplitChar);
				sb.Append(fields.ComingDate.ToString() + Global.SplitChar);
				sb.Append(fields.ComingTime.ToString() + Global.SplitChar);
				sb.Append(fields.ComingAdultM.ToString() + Global.SplitChar);
				sb.Append(fields.ComingAdultW.ToString() + Global.SplitChar);
				sb.Append(fields.ComingChildM.ToString() + Global.SplitChar);
				sb.Append(fields.ComingChildW.ToString() + Global.SplitChar);
				sb.Append(fields.ComingUser.ToString() + Global.SplitChar);
				sb.Append(fields.ReserveNo.ToString() + Global.SplitChar);
				sb.Append(fields.ReserveDate.ToString() + Global.SplitChar);
				sb.Append(fields.ReserveTime.ToString() + Global.SplitChar);
				sb.Append(fields.CustNo.ToString() + Global.SplitChar);
				// Text fields are appended raw. A null string concatenates as empty, so null and
				// "" produce the same output.
				sb.Append(fields.CustName + Global.SplitChar);
				sb.Append(fields.Floor.ToString() + Global.SplitChar);
				sb.Append(fields.TableNo + Global.SplitChar);
				sb.Append(fields.Weather.ToString() + Global.SplitChar);
				sb.Append(fields.Temp.ToString() + Global.SplitChar);
				sb.Append(fields.Age.ToString() + Global.SplitChar);
				sb.Append(fields.Client.ToString() + Global.SplitChar);
				sb.Append(fields.FOrderDate.ToString() + Global.SplitChar);
				sb.Append(fields.FOrderTime.ToString() + Global.SplitChar);
				sb.Append(fields.FDeliveryDate.ToString() + Global.SplitChar);
				sb.Append(fields.FDeliveryTime.ToString() + Global.SplitChar);
				sb.Append(fields.UDeliveryDate.ToString() + Global.SplitChar);
				sb.Append(fields.UDeliveryTime.ToString() + Global.SplitChar);
				sb.Append(fields.OrderDate.ToString() + Global.SplitChar);
				sb.Append(fields.OrderTime.ToString() + Global.SplitChar);
				sb.Append(fields.TimeKbn.ToString() + Global.SplitChar);
				sb.Append(fields.LimitCount.ToString() + Global.SplitChar);
				sb.Append(fields.LimitDate.ToString() + Global.SplitChar);
				sb.Append(fields.LimitTime.ToString() + Global.SplitChar);
				sb.Append(fields.RegisterNo.ToString() + Global.SplitChar);
				sb.Append(fields.AdjustDate.ToString() + Global.SplitChar);
				sb.Append(fields.AdjustTime.ToString() + Global.SplitChar);
				sb.Append(fields.AdjustKbn.ToString() + Global.SplitChar);
				sb.Append(fields.AdjustKin.ToString() + Global.SplitChar);
				sb.Append(fields.AdjustUser.ToString() + Global.SplitChar);
				sb.Append(fields.NKin.ToString() + Global.SplitChar);
				sb.Append(fields.TaxKbn.ToString() + Global.SplitChar);
				sb.Append(fields.UKin.ToString() + Global.SplitChar);
				sb.Append(fields.UTax.ToString() + Global.SplitChar);
				sb.Append(fields.SKin.ToString() + Global.SplitChar);
				sb.Append(fields.STax.ToString() + Global.SplitChar);
				sb.Append(fields.HKin.ToString() + Global.SplitChar);
				sb.Append(fields.Total.ToString() + Global.SplitChar);
				sb.Append(fields.AcceptKin.ToString() + Global.SplitChar);
				sb.Append(fields.ReceiptKin.ToString() + Global.SplitChar);
				sb.Append(fields.ReceiptDate.ToString() + Global.SplitChar);
				sb.Append(fields.ReceiptTime.ToString() + Global.SplitChar);
				sb.Append(fields.ReceiptUser.ToString() + Global.SplitChar);
				sb.Append(fields.ReceiptCount.ToString() + Global.SplitChar);
				sb.Append(fields.ReceiptCode.ToString() + Global.SplitChar);
				sb.Append(fields.DetailDate.ToString() + Global.SplitChar);
				sb.Append(fields.DetailTime.ToString() + Global.SplitChar);
				sb.Append(fields.DetailUser.ToString() + Global.SplitChar);
				sb.Append(fields.DetailCount.ToString() + Global.SplitChar);
				sb.Append(fields.Oturi.ToString() + Global.SplitChar);
                sb.Append(fields.SFlg1.ToString() + Global.SplitChar);
                sb.Append(fields.SFlg2.ToString() + Global.SplitChar);
                sb.Append(fields.Test.ToString() + Global.SplitChar);
                sb.Append(fields.SFlg4.ToString() + Global.SplitChar);
                sb.Append(fields.SFlg5.ToString() + Global.SplitChar);
                sb.Append(fields.SFlg6.ToString() + Global.SplitChar);
                sb.Append(fields.SFlg7.ToString() + Global.SplitChar);
                sb.Append(fields.SFlg8.ToString() + Global.SplitChar);
				sb.Append(fields.Memo + Global.SplitChar);
				sb.Append(fields.Color + Global.SplitChar);
				sb.Append(fields.Filler1.ToString() + Global.SplitChar);
				sb.Append(fields.Filler2.ToString() + Global.SplitChar);
				sb.Append(fields.FillerX1 + Global.SplitChar);
				sb.Append(fields.FillerX2 + Global.SplitChar);
				sb.Append(fields.CreateDate.ToString() + Global.SplitChar);
				sb.Append(fields.CreateTime.ToString() + Global.SplitChar);
				sb.Append(fields.CreateUser.ToString() + Global.SplitChar);
				sb.Append(fields.UpdateDate.ToString() + Global.SplitChar);
				sb.Append(fields.UpdateTime.ToString() + Global.SplitChar);
				sb.Append(fields.UpdateUser.ToString() + Global.SplitChar);

				// The builder is returned rather than a string, so callers can append more records
				// before converting.
				return sb;
			}
			catch(Exception ex)
			{
				GetStatus=Bf.Errorlog(ex);
				throw ex;
			}
		}

		/// <summary>
		/// 構造体から文字列へ変換
		/// </summary>
		/// <returns>文字列</returns>
		public StringBuilder FieldsToString()
		{
			// Same output as the overload that takes a struct, but built from F. The two lists
			// must be kept in step by hand.
			StringBuilder sb = new StringBuilder("");

			try
			{
				// Each line appends one field and a separator, so the field order matches
				// StringToFields' parse order.
				sb.Append(F.Recid.ToString() + Global.SplitChar);
				sb.Append(F.Company.ToString() + Global.SplitChar);
				sb.Append(F.Shop.ToString() + Global.SplitChar);
				sb.Append(F.OrderNo.ToString() + Global.SplitChar);
				sb.Append(F.OStatus.ToString() + Global.SplitChar);
				sb.Append(F.GDate.ToString() + Global.SplitChar);
				sb.Append(F.ComingNo.ToString() + Global.SplitChar);
				sb.Append(F.ComingDate.ToString() + Global.SplitChar);
				sb.Append(F.ComingTime.ToString() + Global.SplitChar);
				sb.Append(F.ComingAdultM.ToString() + Global.SplitChar);
				sb.Append(F.ComingAdultW.ToString() + Global.SplitChar);
				sb.Append(F.ComingChildM.ToString() + Global.SplitChar);
				sb.Append(F.ComingChildW.ToString() + Global.SplitChar);
				sb.Append(F.ComingUser.ToString() + Global.SplitChar);
				sb.Append(F.ReserveNo.ToString() + Global.SplitChar);
				sb.Append(F.ReserveDate.ToString() + Global.SplitChar);
				sb.Append(F.ReserveTime.ToString() + Global.SplitChar);
				sb.Append(F.CustNo.ToString() + Global.SplitChar);
				sb.Append(F.CustName + Global.SplitChar);
				sb.Append(F.Floor.ToString() + Global.SplitChar);
				sb.Append(F.TableNo + Global.SplitChar);
				sb.Append(F.Weather.ToString() + Global.SplitChar);
				sb.Append(F.Temp.ToString() + Global.SplitChar);
				sb.Append(F.Age.ToString() + Global.SplitChar);
				sb.Append(F.Client.ToString() + Global.SplitChar);
				sb.Append(F.FOrderDate.ToString() + Global.SplitChar);
				sb.Append(F.FOrderTime.ToString() + Global.SplitChar);
				sb.Append(F.FDeliveryDate.ToString() + Global.SplitChar);
				sb.Append(F.FDeliveryTime.ToString() + Global.SplitChar);
				sb.Append(F.UDeliveryDate.ToString() + Global.SplitChar);
				sb.Append(F.UDeliveryTime.ToString() + Global.SplitChar);
				sb.Append(F.OrderDate.ToString() + Global.SplitChar);
				sb.Append(F.OrderTime.ToString() + Global.SplitChar);
				sb.Append(F.TimeKbn.ToString() + Global.SplitChar);
				sb.Append(F.LimitCount.ToString() + Global.SplitChar);
				sb.Append(F.LimitDate.ToString() + Global.SplitChar);
				sb.Append(F.LimitTime.ToString() + Global.SplitChar);
				sb.Append(F.RegisterNo.ToString() + Global.SplitChar);
				sb.Append(F.AdjustDate.ToString() + Global.SplitChar);
				sb.Append(F.AdjustTime.ToString() + Global.SplitChar);
				sb.Append(F.AdjustKbn.ToString() + Global.SplitChar);
				sb.Append(F.AdjustKin.ToString() + Global.SplitChar);
				sb.Append(F.AdjustUser.ToString() + Global.SplitChar);
				sb.Append(F.NKin.ToString() + Global.SplitChar);
				sb.Append(F.TaxKbn.ToString() + Global.SplitChar);
				sb.Append(F.UKin.ToString() + Global.SplitChar);
				sb.Append(F.UTax.ToString() + Global.SplitChar);
				sb.Append(F.SKin.ToString() + Global.SplitChar);
				sb.Append(F.STax.ToString() + Global.SplitChar);
				sb.Append(F.HKin.ToString() + Global.SplitChar);
				sb.Append(F.Total.ToString() + Global.SplitChar);
				sb.Append(F.AcceptKin.ToString() + Global.SplitChar);
				sb.Append(F.ReceiptKin.ToString() + Global.SplitChar);
				sb.Append(F.ReceiptDate.ToString() + Global.SplitChar);
				sb.Append(F.ReceiptTime.ToString() + Global.SplitChar);
				sb.Append(F.ReceiptUser.ToString() + Global.SplitChar);
				sb.Append(F.ReceiptCount.ToString() + Global.SplitChar);
				sb.Append(F.ReceiptCode.ToString() + Global.SplitChar);
				sb.Append(F.DetailDate.ToString() + Global.SplitChar);
				sb.Append(F.DetailTime.ToString() + Global.SplitChar);
				sb.Append(F.DetailUser.ToString() + Global.SplitChar);
				sb.Append(F.DetailCount.ToString() + Global.SplitChar);
				sb.Append(F.Oturi.ToString() + Global.SplitChar);
                sb.Append(F.SFlg1.ToString() + Global.SplitChar);
                sb.Append(F.SFlg2.ToString() + Global.SplitChar);
                sb.Append(F.Test.ToString() + Global.SplitChar);
                sb.Append(F.SFlg4.ToString() + Global.SplitChar);
                sb.Append(F.SFlg5.ToString() + Global.SplitChar);
                sb.Append(F.SFlg6.ToString() + Global.SplitChar);
                sb.Append(F.SFlg7.ToString() + Global.SplitChar);
                sb.Append(F.SFlg8.ToString() + Global.SplitChar);
				sb.Append(F.Memo + Global.SplitChar);
				sb.Append(F.Color + Global.SplitChar);
				sb.Append(F.Filler1.ToString() + Global.SplitChar);
				sb.Append(F.Filler2.ToString() + Global.SplitChar);
				sb.Append(F.FillerX1 + Global.SplitChar);
				sb.Append(F.FillerX2 + Global.SplitChar);
				sb.Append(F.CreateDate.ToString() + Global.SplitChar);
				sb.Append(F.CreateTime.ToString() + Global.SplitChar);
				sb.Append(F.CreateUser.ToString() + Global.SplitChar);
				sb.Append(F.UpdateDate.ToString() + Global.SplitChar);
				sb.Append(F.UpdateTime.ToString() + Global.SplitChar);
				sb.Append(F.UpdateUser.ToString() + Global.SplitChar);

				return sb;
			}
			catch(Exception ex)
			{
				GetStatus=Bf.Errorlog(ex);
				throw ex;
			}
		}

		/// <summary>
		/// 構造体のイニシャライズ
		/// </summary>
		/// <param name="company">会社CD</param>
		/// <param name="shop">店CD</param>
		/// <param name="orderNo">伝票No.</param>
		/// <returns>常にfalse</returns>
		public bool StructInitialize(short company, short shop, int orderNo)
		{
			try
			{
				// Every field of F is reset, keeping only the key passed in. Strings are set to ""
				// rather than null, so later SQL building and text output see empty text.
				F.Recid = 0;
				F.Company = company;
				F.Shop = shop;
				F.OrderNo = orderNo;
				F.OStatus = 0;
				F.GDate = 0;
				F.ComingNo = 0;
				F.ComingDate = 0;
				F.ComingTime = 0;
				F.ComingAdultM = 0;
				F.ComingAdultW = 0;
				F.ComingChildM = 0;
				F.ComingChildW = 0;
				F.ComingUser = 0;
				F.ReserveNo = 0;
				F.ReserveDate = 0;
				F.ReserveTime = 0;
				F.CustNo = 0;
				// CustName is one of the six text fields; all six are reset to "" in this method.
				F.CustName = "";
				F.Floor = 0;
				F.TableNo = "";
				F.Weather = 0;
				F.Temp = 0;
				F.Age = 0;
				F.Client = 0;
				F.FOrderDate = 0;
				F.FOrderTime = 0;
				F.FDeliveryDate = 0;
				F.FDeliveryTime = 0;
				F.UDeliveryDate = 0;
				F.UDeliveryTime = 0;
				F.OrderDate = 0;
				F.OrderTime = 0;
				F.TimeKbn = 0;
				F.LimitCount = 0;
				F.LimitDate = 0;
				F.LimitTime = 0;
				F.RegisterNo = 0;
				F.AdjustDate = 0;
				F.AdjustTime = 0;
				F.AdjustKbn = 0;
				F.AdjustKin = 0;
				F.AdjustUser = 0;
				F.NKin = 0;
				F.TaxKbn = 0;
				F.UKin = 0;
				F.UTax = 0;
				F.SKin = 0;
				F.STax = 0;
				F.HKin = 0;
				F.Total = 0;
				F.AcceptKin = 0;
				F.ReceiptKin = 0;
				F.ReceiptDate = 0;
				F.ReceiptTime = 0;
				F.ReceiptUser = 0;
				F.ReceiptCount = 0;
				F.ReceiptCode = 0;
				F.DetailDate = 0;
				F.DetailTime = 0;
				F.DetailUser = 0;
				F.DetailCount = 0;
				F.Oturi = 0;
                F.SFlg1 = 0;
                F.SFlg2 = 0;
                F.Test = 0;
                F.SFlg4 = 0;
                F.SFlg5 = 0;
                F.SFlg6 = 0;
                F.SFlg7 = 0;
                F.SFlg8 = 0;
				F.Memo = "";
				F.Color = "";
				F.Filler1 = 0;
				F.Filler2 = 0;
				F.FillerX1 = "";
				F.FillerX2 = "";
				F.CreateDate = 0;
				F.CreateTime = 0;
				F.CreateUser = 0;
				F.UpdateDate = 0;
				F.UpdateTime = 0;
				F.UpdateUser = 0;

				// The assignment sets GetStatus to false and also yields false as the return
				// value, which is why Get can assign this call's result directly.
				return GetStatus = false;
			}
			catch(Exception ex)
			{
				// Any exception here is logged and passed on; there is no partial-reset recovery.
				GetStatus=Bf.Errorlog(ex);
				throw ex;
			}
		}

		/// <summary>
		/// 伝票ヘッダ追加
		/// </summary>
		/// <param name = "data">BData</param>
		/// <param name = "fields">構造体</param>
		/// <returns>true:成功、false:失敗</returns>
		public bool Insert(BData data, StructIOrderHead fields)
		{
			try
			{
				// A false from Execute is passed straight through without an exception or a log
				// entry; only thrown exceptions are logged, tagged "Insert". The caller's BData is
				// used, so the caller controls the connection and any transaction around it.
				if (data.Execute(InsertSQL(fields).ToString())==false)
				{
					return false;
				}
				return true;
			}
			catch(Exception ex)
			{
				GetStatus=Bf.Errorlog(ex, "Insert");
				throw ex;
			}                   
		}
      
		/// <summary>
		/// 伝票ヘッダ追加用SQL生成
		/// </summary>
		/// <param name="fields">構造体</param>
		/// <returns>生成したSQL</returns>
		public StringBuilder InsertSQL(StructIOrderHead fields)
		{
			StringBuilder sb = new StringBuilder("");

			try
			{
				// The Values list has no column names, so the table must have exactly these 83
				// columns in struct order. Adding a column to the table or reordering the struct
				// changes which value lands in which column.
				sb.Append("Insert into " + _tableName + " Values (");
				// Numbers are written unquoted. The leading space keeps "(" apart from the first
				// value, and every later value is preceded by a comma.
				sb.Append(" " + fields.Recid.ToString());
				sb.Append("," + fields.Company.ToString());
				sb.Append("," + fields.Shop.ToString());
				sb.Append("," + fields.OrderNo.ToString());
				sb.Append("," + fields.OStatus.ToString());
				sb.Append("," + fields.GDate.ToString());
				sb.Append("," + fields.ComingNo.ToString());
				sb.Append("," + fields.ComingDate.ToString());
				sb.Append("," + fields.ComingTime.ToString());
				sb.Append("," + fields.ComingAdultM.ToString());
				sb.Append("," + fields.ComingAdultW.ToString());
				sb.Append("," + fields.ComingChildM.ToString());
				sb.Append("," + fields.ComingChildW.ToString());
				sb.Append("," + fields.ComingUser.ToString());
				sb.Append("," + fields.ReserveNo.ToString());
				sb.Append("," + fields.ReserveDate.ToString());
				sb.Append("," + fields.ReserveTime.ToString());
				sb.Append("," + fields.CustNo.ToString());
				// Text is wrapped in single quotes after SqlText escaping, so "it's" is written as
				// 'it''s' and null as ''.
				sb.Append(",'" + SqlText(fields.CustName) + "'");
				sb.Append("," + fields.Floor.ToString());
				sb.Append(",'" + SqlText(fields.TableNo) + "'");
				sb.Append("," + fields.Weather.ToString());
				sb.Append("," + fields.Temp.ToString());
				sb.Append("," + fields.Age.ToString());
				sb.Append("," + fields.Client.ToString());
				sb.Append("," + fields.FOrderDate.ToString());
				sb.Append("," + fields.FOrderTime.ToString());
				sb.Append("," + fields.FDeliveryDate.ToString());
				sb.Append("," + fields.FDeliveryTime.ToString());
				sb.Append("," + fields.UDeliveryDate.ToString());
				sb.Append("," + fields.UDeliveryTime.ToString());
				sb.Append("," + fields.OrderDate.ToString());
				sb.Append("," + fields.OrderTime.ToString());
				sb.Append("," + fields.TimeKbn.ToString());
				sb.Append("," + fields.LimitCount.ToString());
				sb.Append("," + fields.LimitDate.ToString());
				sb.Append("," + fields.LimitTime.ToString());
				sb.Append("," + fields.RegisterNo.ToString());
				sb.Append("," + fields.AdjustDate.ToString());
				sb.Append("," + fields.AdjustTime.ToString());
				sb.Append("," + fields.AdjustKbn.ToString());
				sb.Append("," + fields.AdjustKin.ToString());
				sb.Append("," + fields.AdjustUser.ToString());
				sb.Append("," + fields.NKin.ToString());
				sb.Append("," + fields.TaxKbn.ToString());
				sb.Append("," + fields.UKin.ToString());
				sb.Append("," + fields.UTax.ToString());
				sb.Append("," + fields.SKin.ToString());
				sb.Append("," + fields.STax.ToString());
				sb.Append("," + fields.HKin.ToString());
				sb.Append("," + fields.Total.ToString());
				sb.Append("," + fields.AcceptKin.ToString());
				sb.Append("," + fields.ReceiptKin.ToString());
				sb.Append("," + fields.ReceiptDate.ToString());
				sb.Append("," + fields.ReceiptTime.ToString());
				sb.Append("," + fields.ReceiptUser.ToString());
				sb.Append("," + fields.ReceiptCount.ToString());
				sb.Append("," + fields.ReceiptCode.ToString());
				sb.Append("," + fields.DetailDate.ToString());
				sb.Append("," + fields.DetailTime.ToString());
				sb.Append("," + fields.DetailUser.ToString());
				sb.Append("," + fields.DetailCount.ToString());
				sb.Append("," + fields.Oturi.ToString());
				// The flag fields and Test are inserted by position, so Test lands in whatever
				// column sits third among them.
				sb.Append("," + fields.SFlg1.ToString());
                sb.Append("," + fields.SFlg2.ToString());
                sb.Append("," + fields.Test.ToString());
                sb.Append("," + fields.SFlg4.ToString());
                sb.Append("," + fields.SFlg5.ToString());
                sb.Append("," + fields.SFlg6.ToString());
                sb.Append("," + fields.SFlg7.ToString());
                sb.Append("," + fields.SFlg8.ToString());
				sb.Append(",'" + SqlText(fields.Memo) + "'");
				sb.Append(",'" + SqlText(fields.Color) + "'");
				sb.Append("," + fields.Filler1.ToString());
				sb.Append("," + fields.Filler2.ToString());
				sb.Append(",'" + SqlText(fields.FillerX1) + "'");
				sb.Append(",'" + SqlText(fields.FillerX2) + "'");
				sb.Append("," + fields.CreateDate.ToString());
				sb.Append("," + fields.CreateTime.ToString());
				sb.Append("," + fields.CreateUser.ToString());
				sb.Append("," + fields.UpdateDate.ToString());
				sb.Append("," + fields.UpdateTime.ToString());
				sb.Append("," + fields.UpdateUser.ToString());
				// Closes the Values list started with the opening parenthesis.
				sb.Append(")");

				return sb;
			}
			catch(Exception ex)
			{
				// The log includes as much of the statement as was built before the failure.
				GetStatus=Bf.Errorlog(ex, "SQL=" + sb);
				throw ex;
			}
		}

		/// <summary>
		/// 伝票ヘッダ更新
		/// </summary>
		/// <param name="data">BData</param>
		/// <param name="fields">構造体</param>
		/// <returns>true:成功、false:失敗</returns>
		public bool Update(BData data, StructIOrderHead fields)
		{
			try
			{
				// Works like Insert: a false from Execute is returned quietly, while exceptions
				// are logged with the tag "Update" and rethrown. Unlike Insert, this catch does
				// not overwrite GetStatus.
				if (data.Execute(UpdateSQL(fields).ToString())==false)
				{
					return false;
				}
				return true;
			}
			catch(Exception ex)
			{
				Bf.Errorlog(ex, "Update");
				throw ex;
			}                   
		}
      
		/// <summary>
		/// 伝票ヘッダ更新用SQL生成
		/// </summary>
		/// <param name="fields">構造体</param>
		/// <returns>生成したSQL</returns>
		public StringBuilder UpdateSQL(StructIOrderHead fields)
		{
			StringBuilder sb = new StringBuilder("");

			try
			{
				// Every column except Company, Shop and OrderNo is overwritten, including Recid,
				// so fields left at defaults in the struct blank out stored values. Each column is
				// qualified with the table name.
				sb.Append("Update " + _tableName + "  Set");
				sb.Append(" " + _tableName + ".Recid=" + fields.Recid.ToString());
				sb.Append("," + _tableName + ".OStatus=" + fields.OStatus.ToString());
				sb.Append("," + _tableName + ".GDate=" + fields.GDate.ToString());
				sb.Append("," + _tableName + ".ComingNo=" + fields.ComingNo.ToString());
				sb.Append("," + _tableName + ".ComingDate=" + fields.ComingDate.ToString());
				sb.Append("," + _tableName + ".ComingTime=" + fields.ComingTime.ToString());
				sb.Append("," + _tableName + ".ComingAdultM=" + fields.ComingAdultM.ToString());
				sb.Append("," + _tableName + ".ComingAdultW=" + fields.ComingAdultW.ToString());
				sb.Append("," + _tableName + ".ComingChildM=" + fields.ComingChildM.ToString());
				sb.Append("," + _tableName + ".ComingChildW=" + fields.ComingChildW.ToString());
				sb.Append("," + _tableName + ".ComingUser=" + fields.ComingUser.ToString());
				sb.Append("," + _tableName + ".ReserveNo=" + fields.ReserveNo.ToString());
				sb.Append("," + _tableName + ".ReserveDate=" + fields.ReserveDate.ToString());
				sb.Append("," + _tableName + ".ReserveTime=" + fields.ReserveTime.ToString());
				sb.Append("," + _tableName + ".CustNo=" + fields.CustNo.ToString());
				// Text values go through SqlText so an embedded quote cannot end the literal
				// early.
				sb.Append("," + _tableName + ".CustName='" + SqlText(fields.CustName) + "'");
				sb.Append("," + _tableName + ".Floor=" + fields.Floor.ToString());
				sb.Append("," + _tableName + ".TableNo='" + SqlText(fields.TableNo) + "'");
				sb.Append("," + _tableName + ".Weather=" + fields.Weather.ToString());
				sb.Append("," + _tableName + ".Temp=" + fields.Temp.ToString());
				sb.Append("," + _tableName + ".Age=" + fields.Age.ToString());
				sb.Append("," + _tableName + ".Client=" + fields.Client.ToString());
				sb.Append("," + _tableName + ".FOrderDate=" + fields.FOrderDate.ToString());
				sb.Append("," + _tableName + ".FOrderTime=" + fields.FOrderTime.ToString());
				sb.Append("," + _tableName + ".FDeliveryDate=" + fields.FDeliveryDate.ToString());
				sb.Append("," + _tableName + ".FDeliveryTime=" + fields.FDeliveryTime.ToString());
				sb.Append("," + _tableName + ".UDeliveryDate=" + fields.UDeliveryDate.ToString());
				sb.Append("," + _tableName + ".UDeliveryTime=" + fields.UDeliveryTime.ToString());
				sb.Append("," + _tableName + ".OrderDate=" + fields.OrderDate.ToString());
				sb.Append("," + _tableName + ".OrderTime=" + fields.OrderTime.ToString());
				sb.Append("," + _tableName + ".TimeKbn=" + fields.TimeKbn.ToString());
				sb.Append("," + _tableName + ".LimitCount=" + fields.LimitCount.ToString());
				sb.Append("," + _tableName + ".LimitDate=" + fields.LimitDate.ToString());
				sb.Append("," + _tableName + ".LimitTime=" + fields.LimitTime.ToString());
				sb.Append("," + _tableName + ".RegisterNo=" + fields.RegisterNo.ToString());
				sb.Append("," + _tableName + ".AdjustDate=" + fields.AdjustDate.ToString());
				sb.Append("," + _tableName + ".AdjustTime=" + fields.AdjustTime.ToString());
				sb.Append("," + _tableName + ".AdjustKbn=" + fields.AdjustKbn.ToString());
				sb.Append("," + _tableName + ".AdjustKin=" + fields.AdjustKin.ToString());
				sb.Append("," + _tableName + ".AdjustUser=" + fields.AdjustUser.ToString());
				sb.Append("," + _tableName + ".NKin=" + fields.NKin.ToString());
				sb.Append("," + _tableName + ".TaxKbn=" + fields.TaxKbn.ToString());
				sb.Append("," + _tableName + ".UKin=" + fields.UKin.ToString());
				sb.Append("," + _tableName + ".UTax=" + fields.UTax.ToString());
				sb.Append("," + _tableName + ".SKin=" + fields.SKin.ToString());
				sb.Append("," + _tableName + ".STax=" + fields.STax.ToString());
				sb.Append("," + _tableName + ".HKin=" + fields.HKin.ToString());
				sb.Append("," + _tableName + ".Total=" + fields.Total.ToString());
				sb.Append("," + _tableName + ".AcceptKin=" + fields.AcceptKin.ToString());
				sb.Append("," + _tableName + ".ReceiptKin=" + fields.ReceiptKin.ToString());
				sb.Append("," + _tableName + ".ReceiptDate=" + fields.ReceiptDate.ToString());
				sb.Append("," + _tableName + ".ReceiptTime=" + fields.ReceiptTime.ToString());
				sb.Append("," + _tableName + ".ReceiptUser=" + fields.ReceiptUser.ToString());
				sb.Append("," + _tableName + ".ReceiptCount=" + fields.ReceiptCount.ToString());
				sb.Append("," + _tableName + ".ReceiptCode=" + fields.ReceiptCode.ToString());
				sb.Append("," + _tableName + ".DetailDate=" + fields.DetailDate.ToString());
				sb.Append("," + _tableName + ".DetailTime=" + fields.DetailTime.ToString());
				sb.Append("," + _tableName + ".DetailUser=" + fields.DetailUser.ToString());
				sb.Append("," + _tableName + ".DetailCount=" + fields.DetailCount.ToString());
				sb.Append("," + _tableName + ".Oturi=" + fields.Oturi.ToString());
                sb.Append("," + _tableName + ".SFlg1=" + fields.SFlg1.ToString());
                sb.Append("," + _tableName + ".SFlg2=" + fields.SFlg2.ToString());
                // Column SFlg3 takes its value from the Test field.
                sb.Append("," + _tableName + ".SFlg3=" + fields.Test.ToString());
                sb.Append("," + _tableName + ".SFlg4=" + fields.SFlg4.ToString());
                sb.Append("," + _tableName + ".SFlg5=" + fields.SFlg5.ToString());
                sb.Append("," + _tableName + ".SFlg6=" + fields.SFlg6.ToString());
                sb.Append("," + _tableName + ".SFlg7=" + fields.SFlg7.ToString());
                sb.Append("," + _tableName + ".SFlg8=" + fields.SFlg8.ToString());
				sb.Append("," + _tableName + ".Memo='" + SqlText(fields.Memo) + "'");
				sb.Append("," + _tableName + ".Color='" + SqlText(fields.Color) + "'");
				sb.Append("," + _tableName + ".Filler1=" + fields.Filler1.ToString());
				sb.Append("," + _tableName + ".Filler2=" + fields.Filler2.ToString());
				sb.Append("," + _tableName + ".FillerX1='" + SqlText(fields.FillerX1) + "'");
				sb.Append("," + _tableName + ".FillerX2='" + SqlText(fields.FillerX2) + "'");
				sb.Append("," + _tableName + ".CreateDate=" + fields.CreateDate.ToString());
				sb.Append("," + _tableName + ".CreateTime=" + fields.CreateTime.ToString());
				sb.Append("," + _tableName + ".CreateUser=" + fields.CreateUser.ToString());
				sb.Append("," + _tableName + ".UpdateDate=" + fields.UpdateDate.ToString());
				sb.Append("," + _tableName + ".UpdateTime=" + fields.UpdateTime.ToString());
				sb.Append("," + _tableName + ".UpdateUser=" + fields.UpdateUser.ToString());
				// The key fields select the row and are never updated. To change an order's key,
				// the record has to be deleted and inserted again.
				sb.Append(" Where " + _tableName + ".Company=" + fields.Company);
				sb.Append("   And " + _tableName + ".Shop=" + fields.Shop);
				sb.Append("   And " + _tableName + ".OrderNo=" + fields.OrderNo.ToString());

				// The statement contains the full column list and key, ready for Execute.
				return sb;
			}
			catch(Exception ex)
			{
				Bf.Errorlog(ex, "SQL=" + sb);
				throw ex;
			}
		}

		/// <summary>
		/// 伝票ヘッダ削除
		/// </summary>
		/// <param name="data">bdata</param>
		/// <param name="fields">構造体</param>
		/// <param name="mode">0:主キー</param>
		/// <returns>true:成功、false:失敗</returns>
		public bool Delete(BData data, StructIOrderHead fields,int mode)
		{
			try
			{
				// A false from Execute is returned without logging; exceptions are logged and
				// rethrown.
				if (data.Execute(DeleteSQL(fields,mode).ToString())==false)
				{
					return false;
				}
				return true;
			}
			catch(Exception ex)
			{
				GetStatus=Bf.Errorlog(ex);
				throw ex;
			}                   
		}

		/// <summary>
		/// 伝票ヘッダ削除用SQL生成
		/// </summary>
		/// <param name="fields">構造体</param>
		/// <param name="mode">0:主キー</param>
		/// <returns>生成したSQL</returns>
		public StringBuilder DeleteSQL(StructIOrderHead fields,int mode)
		{
			StringBuilder sb = new StringBuilder("");

			try
			{
				// Only the key fields of the struct are used; the other fields play no part in the
				// delete.
				sb.Append("Delete From " + _tableName);
				// Mode 0 adds the key condition. Any other mode leaves the statement as "Delete
				// From" the table with no Where clause, which applies to every row.
				if (mode == 0)
				{
					sb.Append(" Where Company=" + fields.Company);
					sb.Append("   And Shop=" + fields.Shop);
					sb.Append("   And OrderNo=" + fields.OrderNo.ToString());
				}

				return sb;
			}
			catch(Exception ex)
			{
				Bf.Errorlog(ex, "SQL=" + sb);
				throw ex;
			}
		}

        /// <summary>
        /// 伝票Noの表示形式を整えて返す
        /// 10桁の受注No対応
        /// </summary>
        /// <param name="orderNo">伝票No.</param>
        /// <returns>表示用伝票No.（0の場合は空文字）</returns>
        public string DispOrderNo(int orderNo)
        {
            try
            {
                // An order number of 0 is shown as empty text rather than formatted.
                if (orderNo == 0)
                {
                    return "";
                }
                else
                {
                    // The display shape comes from the numeric format string in
                    // Global.EditOrderNo.
                    return orderNo.ToString(Global.EditOrderNo);
                }
            }
            catch(Exception ex)
            {
                // Formatting errors are logged and turned into empty text, so display code never
                // sees an exception from this method.
                Bf.Errorlog(ex);
                return "";
            }
        }

        /// <summary>
        /// 構造体の伝票Noの表示形式を整えて返す
        /// 10桁の受注No対応
        /// </summary>
        /// <returns>表示用伝票No.（0の場合は空文字）</returns>
        public string DispOrderNo()
        {
            try
            {
                // Same rule as the overload that takes a number, applied to the current record in
                // F.
                if (F.OrderNo == 0)
                {
                    return "";
                }
                else
                {
                    return F.OrderNo.ToString(Global.EditOrderNo);
                }
            }
            catch(Exception ex)
            {
                Bf.Errorlog(ex);
                // On failure an empty string is returned, as with a zero order number.
                return "";
            }
        }

		/// <summary>
		/// SQL文字列リテラル用に単一引用符をエスケープ
		/// </summary>
		/// <param name="value">文字列</param>
		/// <returns>エスケープ後の文字列</returns>
		private static string SqlText(string value)
		{
			// Doubling each single quote keeps it inside an SQL string literal: "it's" becomes
			// "it''s". Null becomes "", so the caller's surrounding quotes produce ''.
			return value == null ? "" : value.Replace("'", "''");
		}
	}
}
