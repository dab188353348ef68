/*
 * Maps rows of the ISummary table, keyed by Company, GDate, Shop, Group1 and Group2, to and from
 * StructISummary, a flat record of counters, eight C/K pairs and audit values. Get reads one row
 * through BData into the shared field F, or resets F to the requested keys with zeroed values when
 * no row matches, and GetStatus tells the caller which happened. The same record travels as a
 * separator-joined text line through FieldsToString and StringToFields. It is written back with
 * SQL text built by InsertSQL, UpdateSQL and DeleteSQL, which Insert, Update and Delete pass to
 * BData.Execute. Every reader and writer walks the fields in one fixed order, so a new column must
 * be added to each of them in step, and failures are logged through Bf.Errorlog and rethrown.
 */
using System;
using System.Text;
using GalviRen.Common;

namespace GalviRen.Data
{
	public class ISummary
	{
		/// <summary>
		/// Field order here is the order every method reads and writes: 13 leading values, 8 C/K
		/// pairs (16 values), 4 fillers and 6 audit values, 39 in all.
		/// </summary>
		public struct StructISummary
		{
			public Int16 Recid;
			public Int16 Company;
			public Int32 GDate;
			public Int16 Shop;
			public Int16 Group1;		//사원
			public Int32 Group2;		//상품
			public string GroupName;	//GroupName
			public Int32 Field1;		//수량
			public Int32 Field2;		//금액
			public Int32 Field3;		//갯수
			public Int32 Field4;		//출력물생성 Ok
			public Int32 TotalC;	//전체 매수
			public Int32 TotalK;	//총액
			/// <summary>
			/// Sum is an array, so copying the struct copies only the reference; copies of F share
			/// the same pairs until DataToStruct or StringToFields assigns a new array.
			/// </summary>
			public StructSum[] Sum;
			public Int32 Filler1;
			public Int32 Filler2;
			public string FillerX1;
			public string FillerX2;
			public int CreateDate;
			public int CreateTime;
			public int CreateUser;
			public int UpdateDate;
			public int UpdateTime;
			public int UpdateUser;
		}

		public struct StructSum
		{
			public Int32 C;			//Color
			public Int32 K;
		}

		/// <summary>
		/// Current record shared by Get, StructInitialize, the parameterless FieldsToString and
		/// StringToFields(string); each of these overwrites or reads it in place.
		/// </summary>
		public ISummary.StructISummary F = new StructISummary();
		/// <summary>
		/// Outcome of the last operation: true after a row was read or a line parsed, false after
		/// StructInitialize or a missed lookup, and whatever Bf.Errorlog returns after a failure.
		/// </summary>
		public bool GetStatus = false;

		/// <summary>
		/// Construct
		/// </summary>
		public ISummary()
		{
			// Allocated here so StructInitialize and FieldsToString() can loop over eight pairs
			// before any Get has filled F.
			F.Sum = new StructSum[8];
		}

		/// <summary>
		/// ISummary - Buffer요청
		/// </summary>
		/// <param name="data"></param>
		/// <param name="company"></param>
		/// <param name="gDate"></param>
		/// <param name="shop"></param>
		/// <param name="group1"></param>
		/// <param name="group2"></param>
		/// <returns></returns>
		public bool Get(BData data, Int16 company, Int32 gDate, Int16 shop, Int16 group1, Int32 group2)
		{
			string sql;

			try
			{
				// All five keys are numeric, so they go into the text unquoted; the lookup targets
				// exactly one key combination.
				sql = "Select * From ISummary"
					+ " Where Company=" + company
					+ " And GDate=" + gDate
					+ " And Shop=" + shop
					+ " And Group1=" + group1
					+ " And Group2=" + group2;

				data.ExecuteReader(sql);

				//Data Question
				if (data.Read())
				{
					// Only the first returned row is used; any further rows matching the same keys
					// are ignored.
					F = DataToStruct(data);

					GetStatus = true;
				}
				else
				{
					// The missed key is kept in F with all other values zeroed, so the caller can
					// fill F and Insert it; GetStatus ends false either way.
					GetStatus = StructInitialize(company, gDate, shop, group1, group2);

					GetStatus = false;
				}
			}
			catch (Exception e)
			{
				GetStatus = Bf.Errorlog(e);
				throw e;
			}
			finally
			{
				// Runs on a hit, a miss or an exception, so the reader opened by ExecuteReader is
				// closed before control returns to the caller.
				data.dr.Close();
			}

			return GetStatus;

		}

		/// <summary>
		/// ISummary - Data직접 요청
		/// </summary>
		/// <param name="company"></param>
		/// <param name="gDate"></param>
		/// <param name="shop"></param>
		/// <param name="group1"></param>
		/// <param name="group2"></param>
		/// <returns></returns>
		public bool Get(Int16 company, Int32 gDate, Int16 shop, Int16 group1, Int32 group2)
		{
			try
			{
				// Opens a BData of its own for a single lookup and closes it after the result is
				// known, for callers that hold no connection.
				BData data = new BData();
				bool status = Get(data, company, gDate, shop, group1, group2);
				data.Close();
				return status;
			}
			catch (Exception e)
			{
				GetStatus = Bf.Errorlog(e);
				throw e;
			}
		}

		/// <summary>
		/// ISummary Data To Structure
		/// </summary>
		/// <param name="data"></param>
		/// <returns></returns>
		public StructISummary DataToStruct(BData data)
		{
			StructISummary fields = new StructISummary();
			fields.Sum = new StructSum[8];

			// Column cursor; each ToInt16, ToInt32 or ToString call reads the column at index and
			// advances it, so the struct order must match the column order of Select *.
			int index = 0;

			try
			{
					fields.Recid = data.ToInt16(ref index);		//소스코드 입력
					fields.Company = data.ToInt16(ref index);		//C/O
					fields.GDate = data.ToInt32(ref index);		//Settlement Day
					fields.Shop = data.ToInt16(ref index);		//Shop
					fields.Group1 = data.ToInt16(ref index);		//Emp(사원)
					fields.Group2 = data.ToInt32(ref index);		//ProdKey(상품)
					fields.GroupName = data.ToString(ref index);	//Name(상품명,사원명,일자)
					fields.Field1 = data.ToInt32(ref index);		//수량
					fields.Field2 = data.ToInt32(ref index);		//금액
					fields.Field3 = data.ToInt32(ref index);		//1:후불
					fields.Field4 = data.ToInt32(ref index);		//1:KitchenPrinterOk
					fields.TotalC = data.ToInt32(ref index);	//Total C/T
					fields.TotalK = data.ToInt32(ref index);	//Total Original Amount
					// Reads the eight pairs as alternating C and K columns, so pair i takes the
					// columns at positions 13+2i and 14+2i.
					for (int i = 0; i < fields.Sum.Length; i++)
					{
						fields.Sum[i].C = data.ToInt32(ref index);			//Color
						fields.Sum[i].K = data.ToInt32(ref index);
					}
					fields.Filler1 = data.ToInt32(ref index);
					fields.Filler2 = data.ToInt32(ref index);
					fields.FillerX1 = data.ToString(ref index);
					fields.FillerX2 = data.ToString(ref index);
					fields.CreateDate = data.ToInt32(ref index);
					fields.CreateTime = data.ToInt32(ref index);
					fields.CreateUser = data.ToInt32(ref index);
					fields.UpdateDate = data.ToInt32(ref index);
					fields.UpdateTime = data.ToInt32(ref index);
					fields.UpdateUser = data.ToInt32(ref index);

				GetStatus = true;
			}
			catch (Exception e)
			{
				// index still points at the column that failed to convert, so the log names that
				// column and its position.
				GetStatus = Bf.Errorlog(e, "Data Fields=" + data.dr.GetName(index) + ".Index=" + index.ToString());
				throw e;
			}

			return fields;

		}

		/// <summary>
		/// ISummary Convert String Fields
		/// </summary>
		/// <param name="response"></param>
		/// <param name="cx">위치(경계값 0 체크)</param>
		/// <returns></returns>
		public StructISummary StringToFields(string response, ref int cx)
		{
			StructISummary fields = new StructISummary();
			fields.Sum = new StructSum[8];

			try
			{
				// Splits on tab regardless of Global.SplitChar, so FieldsToString output parses
				// back only when that separator is a tab.
				string[] Data = response.Split('\t');

				// A field is converted only while cx has not reached the token count; once cx
				// equals Data.Length every remaining field takes its default. For "5\t1" Recid is
				// 5, Company is 1 and all others are 0 or "". A cx past the end throws, and an
				// empty or non-numeric token throws FormatException.
				fields.Recid = Data.Length != cx ? Convert.ToInt16(Data[cx++]) : (short)0;
				fields.Company = Data.Length != cx ? Convert.ToInt16(Data[cx++]) : (short)0;
				fields.GDate = Data.Length != cx ? Convert.ToInt32(Data[cx++]) : 0;
				fields.Shop = Data.Length != cx ? Convert.ToInt16(Data[cx++]) : (short)0;
				fields.Group1 = Data.Length != cx ? Convert.ToInt16(Data[cx++]) : (short)0;
				fields.Group2 = Data.Length != cx ? Convert.ToInt32(Data[cx++]) : 0;
				fields.GroupName = Data.Length != cx ? Convert.ToString(Data[cx++]) : "";
				fields.Field1 = Data.Length != cx ? Convert.ToInt32(Data[cx++]) : 0;
				fields.Field2 = Data.Length != cx ? Convert.ToInt32(Data[cx++]) : 0;
				fields.Field3 = Data.Length != cx ? Convert.ToInt32(Data[cx++]) : 0;
				fields.Field4 = Data.Length != cx ? Convert.ToInt32(Data[cx++]) : 0;
				fields.TotalC = Data.Length != cx ? Convert.ToInt32(Data[cx++]) : 0;
				fields.TotalK = Data.Length != cx ? Convert.ToInt32(Data[cx++]) : 0;
				// Pairs are read in the same C-then-K order that FieldsToString writes, so a
				// record survives the round trip.
				for (int i = 0; i < fields.Sum.Length; i++)
				{
					fields.Sum[i].C = Data.Length != cx ? Convert.ToInt32(Data[cx++]) : 0;
					fields.Sum[i].K = Data.Length != cx ? Convert.ToInt32(Data[cx++]) : 0;
				}
				fields.Filler1 = Data.Length != cx ? Convert.ToInt32(Data[cx++]) : 0;
				fields.Filler2 = Data.Length != cx ? Convert.ToInt32(Data[cx++]) : 0;
				fields.FillerX1 = Data.Length != cx ? Convert.ToString(Data[cx++]) : "";
				fields.FillerX2 = Data.Length != cx ? Convert.ToString(Data[cx++]) : "";
				fields.CreateDate = Data.Length != cx ? Convert.ToInt32(Data[cx++]) :0;
				fields.CreateTime = Data.Length != cx ? Convert.ToInt32(Data[cx++]) :0;
				fields.CreateUser = Data.Length != cx ? Convert.ToInt32(Data[cx++]) :0;
				fields.UpdateDate = Data.Length != cx ? Convert.ToInt32(Data[cx++]) :0;
				fields.UpdateTime = Data.Length != cx ? Convert.ToInt32(Data[cx++]) :0;
				fields.UpdateUser = Data.Length != cx ? Convert.ToInt32(Data[cx++]) :0;

				GetStatus = true;
			}
			catch (Exception e)
			{
				GetStatus = Bf.Errorlog(e, "Index=" + cx.ToString());
				throw e;
			}

			return fields;

		}

		/// <summary>
		/// ISummary Convert String Fields
		/// </summary>
		/// <param name="response"></param>
		/// <returns></returns>
		public bool StringToFields(string response)
		{
			try
			{
				// Starts at the first token and stores the parsed record in F; the position
				// reached is discarded.
				int index = 0;
				F = StringToFields(response, ref index);
				return GetStatus;
			}
			catch (Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// ISummary Fields To String
		/// </summary>
		/// <param name="fields"></param>
		/// <returns></returns>
		public StringBuilder FieldsToString(StructISummary fields)
		{
			// Each of the 39 values is followed by Global.SplitChar, including the last, so the
			// line ends with a separator. Two such lines joined can be read back one after the
			// other by StringToFields(string, ref int), since cx is left at 39 after the first
			// record.
			StringBuilder response = new StringBuilder("");

			try
			{
				// Int16 values such as Recid are written as plain decimal text; reading back a
				// value outside the Int16 range, e.g. 40000, throws OverflowException in
				// Convert.ToInt16.
				response.Append(fields.Recid.ToString() + Global.SplitChar);
				response.Append(fields.Company.ToString() + Global.SplitChar);
				response.Append(fields.GDate.ToString() + Global.SplitChar);
				response.Append(fields.Shop.ToString() + Global.SplitChar);
				response.Append(fields.Group1.ToString() + Global.SplitChar);
				response.Append(fields.Group2.ToString() + Global.SplitChar);
				response.Append(fields.GroupName + Global.SplitChar);
				response.Append(fields.Field1.ToString() + Global.SplitChar);
				response.Append(fields.Field2.ToString() + Global.SplitChar);
				response.Append(fields.Field3.ToString() + Global.SplitChar);
				response.Append(fields.Field4.ToString() + Global.SplitChar);
				response.Append(fields.TotalC.ToString() + Global.SplitChar);
				response.Append(fields.TotalK.ToString() + Global.SplitChar);
				for (int i = 0; i < fields.Sum.Length; i++)
				{
					response.Append(fields.Sum[i].C.ToString() + Global.SplitChar);
					response.Append(fields.Sum[i].K.ToString() + Global.SplitChar);
				}
				response.Append(fields.Filler1.ToString() + Global.SplitChar);
				response.Append(fields.Filler2.ToString() + Global.SplitChar);
				response.Append(fields.FillerX1 + Global.SplitChar);
				response.Append(fields.FillerX2 + Global.SplitChar);
				response.Append(fields.CreateDate.ToString() + Global.SplitChar);
				response.Append(fields.CreateTime.ToString() + Global.SplitChar);
				response.Append(fields.CreateUser.ToString() + Global.SplitChar);
				response.Append(fields.UpdateDate.ToString() + Global.SplitChar);
				response.Append(fields.UpdateTime.ToString() + Global.SplitChar);
				response.Append(fields.UpdateUser.ToString() + Global.SplitChar);

				return response;
			}
			catch (Exception e)
			{
				GetStatus = Bf.Errorlog(e);
				throw e;
			}
		}

		/// <summary>
		/// ISummary Fields To String Self
		/// </summary>
		/// <returns></returns>
		public StringBuilder FieldsToString()
		{
			// Same layout as FieldsToString(StructISummary), but reads the shared record F instead
			// of an argument.
			StringBuilder response = new StringBuilder("");

			try
			{
				response.Append(F.Recid.ToString() + Global.SplitChar);
				response.Append(F.Company.ToString() + Global.SplitChar);
				response.Append(F.GDate.ToString() + Global.SplitChar);
				response.Append(F.Shop.ToString() + Global.SplitChar);
				response.Append(F.Group1.ToString() + Global.SplitChar);
				response.Append(F.Group2.ToString() + Global.SplitChar);
				response.Append(F.GroupName + Global.SplitChar);
				response.Append(F.Field1.ToString() + Global.SplitChar);
				response.Append(F.Field2.ToString() + Global.SplitChar);
				response.Append(F.Field3.ToString() + Global.SplitChar);
				response.Append(F.Field4.ToString() + Global.SplitChar);
				response.Append(F.TotalC.ToString() + Global.SplitChar);
				response.Append(F.TotalK.ToString() + Global.SplitChar);
				for (int i = 0; i < F.Sum.Length; i++)
				{
					response.Append(F.Sum[i].C.ToString() + Global.SplitChar);
					response.Append(F.Sum[i].K.ToString() + Global.SplitChar);
				}
				response.Append(F.Filler1.ToString() + Global.SplitChar);
				response.Append(F.Filler2.ToString() + Global.SplitChar);
				response.Append(F.FillerX1 + Global.SplitChar);
				response.Append(F.FillerX2 + Global.SplitChar);
				response.Append(F.CreateDate.ToString() + Global.SplitChar);
				response.Append(F.CreateTime.ToString() + Global.SplitChar);
				response.Append(F.CreateUser.ToString() + Global.SplitChar);
				response.Append(F.UpdateDate.ToString() + Global.SplitChar);
				response.Append(F.UpdateTime.ToString() + Global.SplitChar);
				response.Append(F.UpdateUser.ToString() + Global.SplitChar);

				return response;
			}
			catch (Exception e)
			{
				GetStatus = Bf.Errorlog(e);
				throw e;
			}
		}

		/// <summary>
		/// ISummary Initialize
		/// </summary>
		/// <param name="company"></param>
		/// <param name="gDate"></param>
		/// <param name="shop"></param>
		/// <param name="group1"></param>
		/// <param name="group2"></param>
		/// <returns></returns>
		public bool StructInitialize(Int16 company, Int32 gDate, Int16 shop, Int16 group1, Int32 group2)
		{
			try
			{
				// The five keys come from the arguments; everything else is reset so no values
				// remain from an earlier lookup.
				F.Recid = 0;
				F.Company = company;
				F.GDate = gDate;
				F.Shop = shop;
				F.Group1 = group1;
				F.Group2 = group2;
				F.GroupName = "";
				F.Field1 = 0;
				F.Field2 = 0;
				F.Field3 = 0;
				F.Field4 = 0;
				F.TotalC = 0;
				F.TotalK = 0;
				// Zeroes the existing Sum array in place, so any earlier copy of F that shares
				// this array sees the zeros as well.
				for (int i = 0; i < F.Sum.Length; i++)
				{
					F.Sum[i].C = 0;
					F.Sum[i].K = 0;
				}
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

				// Assigns and returns false, marking that F now holds a blank record and not a
				// stored row.
				return GetStatus = false;
			}
			catch (Exception e)
			{
				GetStatus = Bf.Errorlog(e);
				throw e;
			}
		}

		/// <summary>
		/// ISummary Record Insert
		/// </summary>
		/// <param name="data"></param>
		/// <param name="fields"></param>
		/// <returns></returns>
		public bool Insert(BData data, StructISummary fields)
		{
			try
			{
				// Returns false when data.Execute reports false; exceptions are logged with the
				// tag "Insert" and rethrown.
				if (!data.Execute(InsertSQL(fields).ToString())) { return false; }

				return true;
			}
			catch (Exception e)
			{
				GetStatus = Bf.Errorlog(e, "Insert");
				throw e;
			}
		}

		/// <summary>
		/// SQL 문자열 값 이스케이프
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		private static string Quote(string value)
		{
			// Null becomes an empty SQL string and each single quote is doubled, so it's is
			// written as it''s inside the quoted value.
			return value == null ? "" : value.Replace("'", "''");
		}

		/// <summary>
		/// ISummary Insert SQLString
		/// </summary>
		/// <param name="fields"></param>
		/// <returns></returns>
		public StringBuilder InsertSQL(StructISummary fields)
		{
			StringBuilder sql = new StringBuilder("");

			try
			{
				// Values are positional with no column list, so the table's column order must
				// match the 39 values appended below.
				sql.Append("Insert into ISummary Values (");
				sql.Append(" " + fields.Recid.ToString());
				sql.Append("," + fields.Company.ToString());
				sql.Append("," + fields.GDate.ToString());
				sql.Append("," + fields.Shop.ToString());
				sql.Append("," + fields.Group1.ToString());
				sql.Append("," + fields.Group2.ToString());
				sql.Append(",'" + Quote(fields.GroupName) + "'");
				sql.Append("," + fields.Field1.ToString());
				sql.Append("," + fields.Field2.ToString());
				sql.Append("," + fields.Field3.ToString());
				sql.Append("," + fields.Field4.ToString());
				sql.Append("," + fields.TotalC.ToString());
				sql.Append("," + fields.TotalK.ToString());
				// The loop count comes from F.Sum, which holds eight pairs from the constructor
				// on, while the values come from fields.Sum.
				for (int i = 0; i < F.Sum.Length; i++)
				{
					sql.Append("," + fields.Sum[i].C.ToString());
					sql.Append("," + fields.Sum[i].K.ToString());
				}
				sql.Append("," + fields.Filler1.ToString());
				sql.Append("," + fields.Filler2.ToString());
				sql.Append(",'" + Quote(fields.FillerX1) + "'");
				sql.Append(",'" + Quote(fields.FillerX2) + "'");
				sql.Append("," + fields.CreateDate.ToString());
				sql.Append("," + fields.CreateTime.ToString());
				sql.Append("," + fields.CreateUser.ToString());
				sql.Append("," + fields.UpdateDate.ToString());
				sql.Append("," + fields.UpdateTime.ToString());
				sql.Append("," + fields.UpdateUser.ToString());
				sql.Append(")");

				return sql;
			}
			catch (Exception e)
			{
				GetStatus = Bf.Errorlog(e, "SQL=" + sql);
				throw e;
			}
		}

		/// <summary>
		/// ISummary Record Update
		/// </summary>
		/// <param name="data"></param>
		/// <param name="fields"></param>
		/// <returns></returns>
		public bool Update(BData data, StructISummary fields)
		{
			try
			{
				if (!data.Execute(UpdateSQL(fields).ToString())) { return false; }

				return true;
			}
			catch (Exception e)
			{
				Bf.Errorlog(e, "Update");
				throw e;
			}
		}

		/// <summary>
		/// ISummary Update SQLString
		/// </summary>
		/// <param name="fields"></param>
		/// <returns></returns>
		public StringBuilder UpdateSQL(StructISummary fields)
		{
			StringBuilder sql = new StringBuilder("");

			try
			{
				sql.Append("Update ISummary Set");
				// Updates Recid and every non-key column; Company, GDate, Shop, Group1 and Group2
				// are used only in the Where clause.
				sql.Append(" ISummary.Recid=" + fields.Recid.ToString());
				sql.Append(",ISummary.GroupName='" + Quote(fields.GroupName) + "'");
				sql.Append(",ISummary.Field1=" + fields.Field1.ToString());
				sql.Append(",ISummary.Field2=" + fields.Field2.ToString());
				sql.Append(",ISummary.Field3=" + fields.Field3.ToString());
				sql.Append(",ISummary.Field4=" + fields.Field4.ToString());
				sql.Append(",ISummary.TotalC=" + fields.TotalC.ToString());
				sql.Append(",ISummary.TotalK=" + fields.TotalK.ToString());
				for (int i = 0; i < fields.Sum.Length; i++)
				{
					// Pair columns are numbered from one: i = 0 writes C1 and K1, i = 7 writes C8
					// and K8.
					sql.Append(",ISummary.C" + (i + 1) + "=" + fields.Sum[i].C.ToString());
					sql.Append(",ISummary.K" + (i + 1) + "=" + fields.Sum[i].K.ToString());
				}
				sql.Append(",ISummary.Filler1=" + fields.Filler1.ToString());
				sql.Append(",ISummary.Filler2=" + fields.Filler2.ToString());
				sql.Append(",ISummary.FillerX1='" + Quote(fields.FillerX1) + "'");
				sql.Append(",ISummary.FillerX2='" + Quote(fields.FillerX2) + "'");
				sql.Append(",ISummary.CreateDate=" + fields.CreateDate.ToString());
				sql.Append(",ISummary.CreateTime=" + fields.CreateTime.ToString());
				sql.Append(",ISummary.CreateUser=" + fields.CreateUser.ToString());
				sql.Append(",ISummary.UpdateDate=" + fields.UpdateDate.ToString());
				sql.Append(",ISummary.UpdateTime=" + fields.UpdateTime.ToString());
				sql.Append(",ISummary.UpdateUser=" + fields.UpdateUser.ToString());
				// The Where clause uses all five keys, so an update touches at most the rows of
				// one key combination.
				sql.Append(" Where ISummary.Company=" + fields.Company);
				sql.Append("   And ISummary.GDate=" + fields.GDate.ToString());
				sql.Append("   And ISummary.Shop=" + fields.Shop);
				sql.Append("   And ISummary.Group1=" + fields.Group1.ToString());
				sql.Append("   And ISummary.Group2=" + fields.Group2.ToString());

				return sql;
			}
			catch (Exception e)
			{
				Bf.Errorlog(e, "SQL=" + sql);
				throw e;
			}
		}

		/// <summary>
		/// ISummary Record Delete
		/// </summary>
		/// <param name="data"></param>
		/// <param name="fields"></param>
		/// <param name="mode"></param>
		/// <returns></returns>
		public bool Delete(BData data, StructISummary fields, int mode)
		{
			try
			{
				if (!data.Execute(DeleteSQL(fields, mode).ToString())) { return false; }

				return true;
			}
			catch (Exception e)
			{
				GetStatus = Bf.Errorlog(e);
				throw e;
			}
		}

		/// <summary>
		/// ISummary Delete SQLString
		/// </summary>
		/// <param name="fields"></param>
		/// <param name="mode"></param>
		/// <returns></returns>
		public StringBuilder DeleteSQL(StructISummary fields, int mode)
		{
			StringBuilder sql = new StringBuilder("");

			try
			{
				sql.Append("Delete From ISummary");
				// Mode 0 removes the single key combination given by all five keys.
				if (mode == 0)
				{
					sql.Append(" Where ISummary.Company=" + fields.Company);
					sql.Append("   And ISummary.GDate=" + fields.GDate.ToString());
					sql.Append("   And ISummary.Shop=" + fields.Shop);
					sql.Append("   And ISummary.Group1=" + fields.Group1.ToString());
					sql.Append("   And ISummary.Group2=" + fields.Group2.ToString());
				}
				// Mode 9 leaves out Group2, so it removes every row for that Company, GDate, Shop
				// and Group1.
				if (mode == 9)
				{
					sql.Append(" Where ISummary.Company=" + fields.Company);
					sql.Append("   And ISummary.GDate=" + fields.GDate.ToString());
					sql.Append("   And ISummary.Shop=" + fields.Shop);
					sql.Append("   And ISummary.Group1=" + fields.Group1.ToString());
				}

				// For any mode other than 0 or 9 no Where clause is added, and the statement
				// deletes every row of ISummary.
				return sql;
			}
			catch (Exception e)
			{
				Bf.Errorlog(e, "SQL=" + sql);
				throw e;
			}
		}
	}
}
