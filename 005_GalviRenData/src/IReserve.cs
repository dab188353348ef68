/*
 * Maps one reservation row of the IReserve table to an in-memory record and back, in three forms:
 * database reader rows, delimited text, and SQL statements. Get runs a select by company, shop and
 * reserve number and hands the open reader to DataToStruct, which fills the shared F record column
 * by column; on a miss, F is reset through StructInitialize instead. StringToFields and
 * FieldsToString turn the same record into and out of text, while InsertSQL, UpdateSQL and
 * DeleteSQL build statements that Insert, Update and Delete run through BData. Each form walks the
 * fields in one fixed order with 16 goods pairs in the middle, so a column change has to be made
 * in all of them together. GetStatus is set as a side effect by many of these methods.
 */
using System;
using System.Data.SqlClient;
using System.Text;
using GalviRen.Common;
namespace GalviRen.Data
{
    using System;
    using System.Data.SqlClient;
	/// <summary>
	/// Holds one reservation record (F) and converts it to and from reader rows, text and SQL. The
	/// record layout is 23 leading fields, 16 goods/count pairs, then 11 trailing fields, 66 values
	/// in all.
	/// </summary>
	public class IReserve
	{
		/// <summary>
		/// Current record shared by Get, StringToFields(string), FieldsToString() and
		/// StructInitialize. Because it is a struct, assigning a new record to it copies the
		/// scalars, but the List array is still one shared reference.
		/// </summary>
		public 	StructIReserve			F				= new StructIReserve();
		/// <summary>
		/// Outcome flag of the last read or parse: true after a successful DataToStruct or
		/// StringToFields, false after a miss in Get or after StructInitialize.
		/// </summary>
		public	bool					GetStatus		= false;

		/// <summary>
		/// One line item of a reservation, a goods code and its count. Both are short, so values
		/// are limited to the Int16 range.
		/// </summary>
		public struct StructGoods
		{
			public	short Goods;
			public	short Count;
		}

		/// <summary>
		/// Flat image of an IReserve row. Declaration order matches the positional column order
		/// that DataToStruct and InsertSQL depend on, so fields must not be reordered without
		/// changing the table to match.
		/// </summary>
		public struct StructIReserve
		{
			public	short Recid;
			public	short Company;
			public	short Shop;
			public	int ReserveNo;
			public	int ReserveDate;
			public	int ReserveTime;
			public	short TimeKbn;
			public	int CustNo;
			public	string CustName;
			public	short RAdultM;
			public	short RAdultW;
			public	short RChildM;
			public	short RChildW;
			public	int RUser;
			public	int OrderNo;
			public	int ComingDate;
			public	int ComingTime;
			public	short Smoking;
			public	short Floor;
			public	string TableNo;
			public	short LimitCode;
			public	int LimitDate;
			public	int LimitTime;

			/// <summary>
			/// Always sized to 16 by the constructor and by every method that builds a record.
			/// UpdateSQL maps slot i to columns Goods(i+1) and Count(i+1).
			/// </summary>
			public	StructGoods[] List;

			public	string Memo;
			public	int Filler1;
			public	int Filler2;
			public	string FillerX1;
			public	string FillerX2;
			public	int CreateDate;
			public	int CreateTime;
			public	int CreateUser;
			public	int UpdateDate;
			public	int UpdateTime;
			public	int UpdateUser;
		}

	    public IReserve()
		{
			// Only List needs setting up here. The other value fields default to zero and the
			// strings stay null until Get, StringToFields or StructInitialize fills them.
			F.List 				= new StructGoods[16];
		}

		/// <summary>
		/// Loads one reservation into F using a caller-supplied BData and returns whether a row was
		/// found. Only the first row returned is used.
		/// </summary>
		public bool Get(BData data, short company,short shop,int reserveNo)
		{
			try
			{
				// All three keys are numeric, so they go straight into the text; the reservation
				// is identified by the company, shop and reserve number together.
				string cmd = "Select * From IReserve Where Company="+company+" And Shop="+shop+" And ReserveNo="+reserveNo;
				data.ExecuteReader(cmd);
				if (data.Read())
				{
					this.F = DataToStruct(data);
					this.GetStatus = true;
				}
				else
				{
					// With no matching row, F is reset to blanks that keep the requested company
					// and shop but leave ReserveNo at 0, and the call returns false.
					this.GetStatus = this.StructInitialize(company,shop,reserveNo);
					this.GetStatus = false;
				}
			}
			catch(Exception ex)
			{
			    this.GetStatus = Bf.Errorlog(ex);
				throw ex;
			}
			finally
			{
				// Runs on success, on a miss and on an exception, so the reader is closed before
				// the BData can be reused or closed.
				data.dr.Close();
			}
			return this.GetStatus;
		}

		/// <summary>
		/// Convenience overload that opens its own BData, runs the main Get on it, and closes it
		/// after a normal return.
		/// </summary>
		public bool Get(short company,short shop,int reserveNo)
		{
			try
			{
				BData	data = new BData();
				bool	sts = Get(data,company,shop,reserveNo);
				data.Close();
				return sts;
			}
			catch(Exception ex)
			{
			    this.GetStatus = Bf.Errorlog(ex);
				throw ex;
			}
		}

		/// <summary>
		/// Builds a fresh record from the current reader row by column position, not by column
		/// name. The reader must already be positioned on a row, as Get does after Read.
		/// </summary>
		public StructIReserve DataToStruct(BData data)
		{
			StructIReserve fields = new StructIReserve();
			fields.List 				= new StructGoods[16];
			// The same index is passed by reference to every read, so each call works from the
			// position the previous one left. The catch block uses it to name the column that
			// failed.
			int index = 0;
			try
			{
				fields.Recid				= data.ToInt16(ref index);
				fields.Company				= data.ToInt16(ref index);
				fields.Shop					= data.ToInt16(ref index);
				fields.ReserveNo			= data.ToInt32(ref index);
				fields.ReserveDate			= data.ToInt32(ref index);
				fields.ReserveTime			= data.ToInt32(ref index);
				fields.TimeKbn				= data.ToInt16(ref index);
				fields.CustNo				= data.ToInt32(ref index);
				fields.CustName				= data.ToString(ref index);
				fields.RAdultM				= data.ToInt16(ref index);
				fields.RAdultW				= data.ToInt16(ref index);
				fields.RChildM				= data.ToInt16(ref index);
				fields.RChildW				= data.ToInt16(ref index);
				fields.RUser				= data.ToInt32(ref index);
				fields.OrderNo				= data.ToInt32(ref index);
				fields.ComingDate			= data.ToInt32(ref index);
				fields.ComingTime			= data.ToInt32(ref index);
				fields.Smoking				= data.ToInt16(ref index);
				fields.Floor				= data.ToInt16(ref index);
				fields.TableNo				= data.ToString(ref index);
				fields.LimitCode			= data.ToInt16(ref index);
				fields.LimitDate			= data.ToInt32(ref index);
				fields.LimitTime			= data.ToInt32(ref index);

				// Columns 23 through 54 (zero-based) are read as alternating goods and count
				// values: slot 0 takes 23 and 24, slot 15 takes 53 and 54.
				for (int i = 0; i < fields.List.Length; i++)
				{
					fields.List[i].Goods			= data.ToInt16(ref index);
					fields.List[i].Count			= data.ToInt16(ref index);
				}

				fields.Memo					= data.ToString(ref index);
				fields.Filler1				= data.ToInt32(ref index);
				fields.Filler2				= data.ToInt32(ref index);
				fields.FillerX1				= data.ToString(ref index);
				fields.FillerX2				= data.ToString(ref index);
				fields.CreateDate			= data.ToInt32(ref index);
				fields.CreateTime			= data.ToInt32(ref index);
				fields.CreateUser			= data.ToInt32(ref index);
				fields.UpdateDate			= data.ToInt32(ref index);
				fields.UpdateTime			= data.ToInt32(ref index);
				fields.UpdateUser			= data.ToInt32(ref index);
				GetStatus = true;
			}
			catch(Exception ex)
			{
				// Logs the column name and position at the failure point before rethrowing, so a
				// type mismatch between table and struct can be traced to one column.
				GetStatus = Bf.Errorlog(ex,"Data Fields="+data.dr.GetName(index)+".Index="+index.ToString());
				throw ex;
			}
			return fields;
		}

		/// <summary>
		/// Parses a tab-separated string into a record, starting at token cx and advancing cx past
		/// every token it consumes. On return, cx points just after the record, so a caller can
		/// continue reading what follows in the same string.
		/// </summary>
		public StructIReserve StringToFields(string response,ref int cx)
		{
			StructIReserve fields = new StructIReserve();
			fields.List 				= new StructGoods[16];
			string[] wk;
			try
			{
                // Splits on the tab character. The text must use tabs between values to line up
                // with the field order below.
                wk                              = response.Split('\t');
				// Each field takes the next token while any remain. Once cx reaches the token
				// count, this and all later fields fall back to 0 or an empty string. For example,
				// a string with only 3 tokens fills Recid, Company and Shop, and leaves everything
				// else blank.
				fields.Recid					= wk.Length!=cx ? Bf.ToInt16(wk[cx++])   : (short)0;
				fields.Company					= wk.Length!=cx ? Bf.ToInt16(wk[cx++])   : (short)0;
				fields.Shop 					= wk.Length!=cx ? Bf.ToInt16(wk[cx++])   : (short)0;
				fields.ReserveNo 				= wk.Length!=cx ? Bf.ToInt32(wk[cx++])   : 0;
				fields.ReserveDate				= wk.Length!=cx ? Bf.ToInt32(wk[cx++])   : 0;
				fields.ReserveTime				= wk.Length!=cx ? Bf.ToInt32(wk[cx++])   : 0;
				fields.TimeKbn					= wk.Length!=cx ? Bf.ToInt16(wk[cx++])   : (short)0;
				fields.CustNo					= wk.Length!=cx ? Bf.ToInt32(wk[cx++])   : 0;
				fields.CustName					= wk.Length!=cx ? Bf.ToString(wk[cx++])  : "";
				fields.RAdultM					= wk.Length!=cx ? Bf.ToInt16(wk[cx++])   : (short)0;
				fields.RAdultW					= wk.Length!=cx ? Bf.ToInt16(wk[cx++])   : (short)0;
				fields.RChildM					= wk.Length!=cx ? Bf.ToInt16(wk[cx++])   : (short)0;
				fields.RChildW					= wk.Length!=cx ? Bf.ToInt16(wk[cx++])   : (short)0;
				fields.RUser					= wk.Length!=cx ? Bf.ToInt32(wk[cx++])   : 0;
				fields.OrderNo					= wk.Length!=cx ? Bf.ToInt32(wk[cx++])   : 0;
				fields.ComingDate				= wk.Length!=cx ? Bf.ToInt32(wk[cx++])   : 0;
				fields.ComingTime				= wk.Length!=cx ? Bf.ToInt32(wk[cx++])   : 0;
				fields.Smoking					= wk.Length!=cx ? Bf.ToInt16(wk[cx++])   : (short)0;
				fields.Floor					= wk.Length!=cx ? Bf.ToInt16(wk[cx++])   : (short)0;
				fields.TableNo					= wk.Length!=cx ? Bf.ToString(wk[cx++])  : "";
				fields.LimitCode				= wk.Length!=cx ? Bf.ToInt16(wk[cx++])   : (short)0;
				fields.LimitDate				= wk.Length!=cx ? Bf.ToInt32(wk[cx++])   : 0;
				fields.LimitTime				= wk.Length!=cx ? Bf.ToInt32(wk[cx++])   : 0;

				// The goods pairs take 32 consecutive tokens in goods, count, goods, count order,
				// mirroring FieldsToString.
				for (int i = 0; i < fields.List.Length; i++)
				{
					fields.List[i].Goods			= wk.Length!=cx ? Bf.ToInt16(wk[cx++])   : (short)0;
					fields.List[i].Count			= wk.Length!=cx ? Bf.ToInt16(wk[cx++])   : (short)0;
				}

				fields.Memo						= wk.Length!=cx ? Bf.ToString(wk[cx++])  : "";
				fields.Filler1					= wk.Length!=cx ? Bf.ToInt32(wk[cx++])   : 0;
				fields.Filler2					= wk.Length!=cx ? Bf.ToInt32(wk[cx++])   : 0;
				fields.FillerX1					= wk.Length!=cx ? Bf.ToString(wk[cx++])  : "";
				fields.FillerX2					= wk.Length!=cx ? Bf.ToString(wk[cx++])  : "";
				fields.CreateDate				= wk.Length!=cx ? Bf.ToInt32(wk[cx++])   : 0;
				fields.CreateTime				= wk.Length!=cx ? Bf.ToInt32(wk[cx++])   : 0;
				fields.CreateUser				= wk.Length!=cx ? Bf.ToInt32(wk[cx++])   : 0;
				fields.UpdateDate				= wk.Length!=cx ? Bf.ToInt32(wk[cx++])   : 0;
				fields.UpdateTime				= wk.Length!=cx ? Bf.ToInt32(wk[cx++])   : 0;
				fields.UpdateUser				= wk.Length!=cx ? Bf.ToInt32(wk[cx++])   : 0;
				GetStatus = true;
			}
			catch(Exception ex)
			{
				GetStatus = Bf.Errorlog(ex,"Index="+cx.ToString());
                throw ex;
			}
			return fields;
		}

		/// <summary>
		/// Parses from the first token into F and returns GetStatus, which the inner call sets to
		/// true once every field has been assigned.
		/// </summary>
		public bool StringToFields(string response)
		{
			try
			{
				int index = 0;
				F = StringToFields(response,ref index);
				return GetStatus;
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Writes a given record as text, appending Global.SplitChar after every value including
		/// the last. Values come out in the same order that StringToFields reads them.
		/// </summary>
		public StringBuilder FieldsToString(StructIReserve fields)
		{
			StringBuilder sb = new StringBuilder("");
			try
			{
				sb.Append(fields.Recid.ToString()				+GalviRen.Common.Global.SplitChar);
				sb.Append(fields.Company.ToString()				+GalviRen.Common.Global.SplitChar);
				sb.Append(fields.Shop.ToString()					+GalviRen.Common.Global.SplitChar);
				sb.Append(fields.ReserveNo.ToString()			+GalviRen.Common.Global.SplitChar);
				sb.Append(fields.ReserveDate.ToString()			+GalviRen.Common.Global.SplitChar);
				sb.Append(fields.ReserveTime.ToString()			+GalviRen.Common.Global.SplitChar);
				sb.Append(fields.TimeKbn.ToString()				+GalviRen.Common.Global.SplitChar);
				sb.Append(fields.CustNo.ToString()				+GalviRen.Common.Global.SplitChar);
				// String fields are appended without ToString. A null CustName, TableNo, Memo or
				// filler text yields just the separator, because string concatenation treats null
				// as empty.
				sb.Append(fields.CustName							+GalviRen.Common.Global.SplitChar);
				sb.Append(fields.RAdultM.ToString()				+GalviRen.Common.Global.SplitChar);
				sb.Append(fields.RAdultW.ToString()				+GalviRen.Common.Global.SplitChar);
				sb.Append(fields.RChildM.ToString()				+GalviRen.Common.Global.SplitChar);
				sb.Append(fields.RChildW.ToString()				+GalviRen.Common.Global.SplitChar);
				sb.Append(fields.RUser.ToString()				+GalviRen.Common.Global.SplitChar);
				sb.Append(fields.OrderNo.ToString()				+GalviRen.Common.Global.SplitChar);
				sb.Append(fields.ComingDate.ToString()			+GalviRen.Common.Global.SplitChar);
				sb.Append(fields.ComingTime.ToString()			+GalviRen.Common.Global.SplitChar);
				sb.Append(fields.Smoking.ToString()				+GalviRen.Common.Global.SplitChar);
				sb.Append(fields.Floor.ToString()				+GalviRen.Common.Global.SplitChar);
				sb.Append(fields.TableNo							+GalviRen.Common.Global.SplitChar);
				sb.Append(fields.LimitCode.ToString()			+GalviRen.Common.Global.SplitChar);
				sb.Append(fields.LimitDate.ToString()			+GalviRen.Common.Global.SplitChar);
				sb.Append(fields.LimitTime.ToString()			+GalviRen.Common.Global.SplitChar);

				// Writes all 16 goods pairs, including empty ones, so the position of every later
				// field stays fixed.
				for (int i = 0; i < fields.List.Length; i++)
				{
					sb.Append(fields.List[i].Goods.ToString()			+GalviRen.Common.Global.SplitChar);
					sb.Append(fields.List[i].Count.ToString()			+GalviRen.Common.Global.SplitChar);
				}

				sb.Append(fields.Memo								+GalviRen.Common.Global.SplitChar);
				sb.Append(fields.Filler1.ToString()				+GalviRen.Common.Global.SplitChar);
				sb.Append(fields.Filler2.ToString()				+GalviRen.Common.Global.SplitChar);
				sb.Append(fields.FillerX1							+GalviRen.Common.Global.SplitChar);
				sb.Append(fields.FillerX2							+GalviRen.Common.Global.SplitChar);
				sb.Append(fields.CreateDate.ToString()			+GalviRen.Common.Global.SplitChar);
				sb.Append(fields.CreateTime.ToString()			+GalviRen.Common.Global.SplitChar);
				sb.Append(fields.CreateUser.ToString()			+GalviRen.Common.Global.SplitChar);
				sb.Append(fields.UpdateDate.ToString()			+GalviRen.Common.Global.SplitChar);
				sb.Append(fields.UpdateTime.ToString()			+GalviRen.Common.Global.SplitChar);
				sb.Append(fields.UpdateUser.ToString()			+GalviRen.Common.Global.SplitChar);
				return sb;
			}
			catch(Exception ex)
			{
				GetStatus = Bf.Errorlog(ex);
				throw ex;
			}
		}

		/// <summary>
		/// Same output as FieldsToString(fields), but taken from the shared F record.
		/// </summary>
		public StringBuilder FieldsToString()
		{
			StringBuilder sb = new StringBuilder("");
			try
			{
				sb.Append(F.Recid.ToString()				+GalviRen.Common.Global.SplitChar);
				sb.Append(F.Company.ToString()				+GalviRen.Common.Global.SplitChar);
				sb.Append(F.Shop.ToString()					+GalviRen.Common.Global.SplitChar);
				sb.Append(F.ReserveNo.ToString()			+GalviRen.Common.Global.SplitChar);
				sb.Append(F.ReserveDate.ToString()			+GalviRen.Common.Global.SplitChar);
				sb.Append(F.ReserveTime.ToString()			+GalviRen.Common.Global.SplitChar);
				sb.Append(F.TimeKbn.ToString()				+GalviRen.Common.Global.SplitChar);
				sb.Append(F.CustNo.ToString()				+GalviRen.Common.Global.SplitChar);
				sb.Append(F.CustName						+GalviRen.Common.Global.SplitChar);
				sb.Append(F.RAdultM.ToString()				+GalviRen.Common.Global.SplitChar);
				sb.Append(F.RAdultW.ToString()				+GalviRen.Common.Global.SplitChar);
				sb.Append(F.RChildM.ToString()				+GalviRen.Common.Global.SplitChar);
				sb.Append(F.RChildW.ToString()				+GalviRen.Common.Global.SplitChar);
				sb.Append(F.RUser.ToString()				+GalviRen.Common.Global.SplitChar);
				sb.Append(F.OrderNo.ToString()				+GalviRen.Common.Global.SplitChar);
				sb.Append(F.ComingDate.ToString()			+GalviRen.Common.Global.SplitChar);
				sb.Append(F.ComingTime.ToString()			+GalviRen.Common.Global.SplitChar);
				sb.Append(F.Smoking.ToString()				+GalviRen.Common.Global.SplitChar);
				sb.Append(F.Floor.ToString()				+GalviRen.Common.Global.SplitChar);
				sb.Append(F.TableNo							+GalviRen.Common.Global.SplitChar);
				sb.Append(F.LimitCode.ToString()			+GalviRen.Common.Global.SplitChar);
				sb.Append(F.LimitDate.ToString()			+GalviRen.Common.Global.SplitChar);
				sb.Append(F.LimitTime.ToString()			+GalviRen.Common.Global.SplitChar);

				for (int i = 0; i < F.List.Length; i++)
				{
						sb.Append(F.List[i].Goods.ToString()			+GalviRen.Common.Global.SplitChar);
						sb.Append(F.List[i].Count.ToString()			+GalviRen.Common.Global.SplitChar);
				}

				sb.Append(F.Memo								+GalviRen.Common.Global.SplitChar);
				sb.Append(F.Filler1.ToString()				+GalviRen.Common.Global.SplitChar);
				sb.Append(F.Filler2.ToString()				+GalviRen.Common.Global.SplitChar);
				sb.Append(F.FillerX1							+GalviRen.Common.Global.SplitChar);
				sb.Append(F.FillerX2							+GalviRen.Common.Global.SplitChar);
				sb.Append(F.CreateDate.ToString()			+GalviRen.Common.Global.SplitChar);
				sb.Append(F.CreateTime.ToString()			+GalviRen.Common.Global.SplitChar);
				sb.Append(F.CreateUser.ToString()			+GalviRen.Common.Global.SplitChar);
				sb.Append(F.UpdateDate.ToString()			+GalviRen.Common.Global.SplitChar);
				sb.Append(F.UpdateTime.ToString()			+GalviRen.Common.Global.SplitChar);
				sb.Append(F.UpdateUser.ToString()			+GalviRen.Common.Global.SplitChar);
				return sb;
			}
			catch(Exception ex)
			{
				GetStatus = Bf.Errorlog(ex);
				throw ex;
			}
		}

		/// <summary>
		/// Resets F to an empty record that carries only the given company and shop. The reserveNo
		/// argument is not stored.
		/// </summary>
		public bool StructInitialize(short company,short shop,int reserveNo)
		{
			try
			{
				F.Recid					= 0;
				F.Company				= company;
				F.Shop					= shop;
				F.ReserveNo				= 0;
				F.ReserveDate			= 0;
				F.ReserveTime			= 0;
				F.TimeKbn				= 0;
				F.CustNo				= 0;
				F.CustName				= "";
				F.RAdultM				= 0;
				F.RAdultW				= 0;
				F.RChildM				= 0;
				F.RChildW				= 0;
				F.RUser					= 0;
				F.OrderNo				= 0;
				F.ComingDate			= 0;
				F.ComingTime			= 0;
				F.Smoking				= 0;
				F.Floor					= 0;
				F.TableNo				= "";
				F.LimitCode				= 0;
				F.LimitDate				= 0;
				F.LimitTime				= 0;
				for (int i = 0; i < F.List.Length; i++)
				{
					F.List[i].Goods			= 0;
					F.List[i].Count			= 0;
				}
				F.Memo					= "";
				F.Filler1				= 0;
				F.Filler2				= 0;
				F.FillerX1				= "";
				F.FillerX2				= "";
				F.CreateDate			= 0;
				F.CreateTime			= 0;
				F.CreateUser			= 0;
				F.UpdateDate			= 0;
				F.UpdateTime			= 0;
				F.UpdateUser			= 0;
				// Sets and returns false, so a record produced this way reads as not loaded.
				return GetStatus = false;
			}
			catch(Exception ex)
			{
				GetStatus = Bf.Errorlog(ex);
				throw ex;
			}
		}

		/// <summary>
		/// Runs the statement from InsertSQL through BData. It returns false when Execute reports
		/// failure, and logs and rethrows if an exception is thrown.
		/// </summary>
		public bool Insert(BData data,StructIReserve fields)
		{
			try
			{
				if (!data.Execute(InsertSQL(fields).ToString()))
				{
					return false;
				}
				return true;
			}
			catch(Exception ex)
			{
			    GetStatus = Bf.Errorlog(ex,"Insert");
				throw ex;
			}
		}

		/// <summary>
		/// Builds a positional Insert with no column list, so the values must match the table's
		/// column count and order exactly. Text fields are quoted and escaped with SqlText; numbers
		/// are written bare.
		/// </summary>
		public StringBuilder InsertSQL(StructIReserve fields)
		{
			StringBuilder sb = new StringBuilder("");
			try
			{
				// The opening space before Recid pairs with the comma prefix used by every later
				// value, so the list has no leading comma.
				sb.Append("Insert into IReserve Values (");
				sb.Append(" "+fields.Recid.ToString());
				sb.Append(","+fields.Company.ToString());
				sb.Append(","+fields.Shop.ToString());
				sb.Append(","+fields.ReserveNo.ToString());
				sb.Append(","+fields.ReserveDate.ToString());
				sb.Append(","+fields.ReserveTime.ToString());
				sb.Append(","+fields.TimeKbn.ToString());
				sb.Append(","+fields.CustNo.ToString());
				// CustName, TableNo, Memo, FillerX1 and FillerX2 are the only quoted values. A
				// null one becomes an empty string literal.
				sb.Append(",'"+SqlText(fields.CustName)+"'");
				sb.Append(","+fields.RAdultM.ToString());
				sb.Append(","+fields.RAdultW.ToString());
				sb.Append(","+fields.RChildM.ToString());
				sb.Append(","+fields.RChildW.ToString());
				sb.Append(","+fields.RUser.ToString());
				sb.Append(","+fields.OrderNo.ToString());
				sb.Append(","+fields.ComingDate.ToString());
				sb.Append(","+fields.ComingTime.ToString());
				sb.Append(","+fields.Smoking.ToString());
				sb.Append(","+fields.Floor.ToString());
				sb.Append(",'"+SqlText(fields.TableNo)+"'");
				sb.Append(","+fields.LimitCode.ToString());
				sb.Append(","+fields.LimitDate.ToString());
				sb.Append(","+fields.LimitTime.ToString());

				// Appends the 16 goods and count values in slot order between LimitTime and Memo.
				for (int i = 0; i < F.List.Length; i++)
				{
					sb.Append(","+fields.List[i].Goods.ToString());
					sb.Append(","+fields.List[i].Count.ToString());
				}

				sb.Append(",'"+SqlText(fields.Memo)+"'");
				sb.Append(","+fields.Filler1.ToString());
				sb.Append(","+fields.Filler2.ToString());
				sb.Append(",'"+SqlText(fields.FillerX1)+"'");
				sb.Append(",'"+SqlText(fields.FillerX2)+"'");
				sb.Append(","+fields.CreateDate.ToString());
				sb.Append(","+fields.CreateTime.ToString());
				sb.Append(","+fields.CreateUser.ToString());
				sb.Append(","+fields.UpdateDate.ToString());
				sb.Append(","+fields.UpdateTime.ToString());
				sb.Append(","+fields.UpdateUser.ToString());
				sb.Append(")");
				return sb;
			}
			catch(Exception ex)
			{
				GetStatus = Bf.Errorlog(ex,"SQL="+sb);
				throw ex;
			}
		}

		/// <summary>
		/// Runs the statement from UpdateSQL and returns false when Execute reports failure. Unlike
		/// Insert, the catch path leaves GetStatus untouched.
		/// </summary>
		public bool Update(BData data,StructIReserve fields)
		{
			try
			{
				if (!data.Execute(UpdateSQL(fields).ToString()))
				{
					return false;
				}
				return true;
			}
			catch(Exception ex)
			{
			    Bf.Errorlog(ex,"Update");
				throw ex;
			}
		}

		/// <summary>
		/// Builds an Update that rewrites every column except the three key columns, which appear
		/// only in the Where clause. To move a reservation to another key, you would need a delete
		/// and insert instead.
		/// </summary>
		public StringBuilder UpdateSQL(StructIReserve fields)
		{
			StringBuilder sb = new StringBuilder("");
			try
			{
				sb.Append("Update IReserve Set");
				// Recid is rewritten like any other value column; it is not part of the row key.
				sb.Append(" IReserve.Recid="				+fields.Recid.ToString());
				sb.Append(",IReserve.ReserveDate="			+fields.ReserveDate.ToString());
				sb.Append(",IReserve.ReserveTime="			+fields.ReserveTime.ToString());
				sb.Append(",IReserve.TimeKbn="				+fields.TimeKbn.ToString());
				sb.Append(",IReserve.CustNo="				+fields.CustNo.ToString());
				sb.Append(",IReserve.CustName='"			+SqlText(fields.CustName)+"'");
				sb.Append(",IReserve.RAdultM="				+fields.RAdultM.ToString());
				sb.Append(",IReserve.RAdultW="				+fields.RAdultW.ToString());
				sb.Append(",IReserve.RChildM="				+fields.RChildM.ToString());
				sb.Append(",IReserve.RChildW="				+fields.RChildW.ToString());
				sb.Append(",IReserve.RUser="				+fields.RUser.ToString());
				sb.Append(",IReserve.OrderNo="				+fields.OrderNo.ToString());
				sb.Append(",IReserve.ComingDate="			+fields.ComingDate.ToString());
				sb.Append(",IReserve.ComingTime="			+fields.ComingTime.ToString());
				sb.Append(",IReserve.Smoking="				+fields.Smoking.ToString());
				sb.Append(",IReserve.Floor="				+fields.Floor.ToString());
				sb.Append(",IReserve.TableNo='"				+SqlText(fields.TableNo)+"'");
				sb.Append(",IReserve.LimitCode="			+fields.LimitCode.ToString());
				sb.Append(",IReserve.LimitDate="			+fields.LimitDate.ToString());
				sb.Append(",IReserve.LimitTime="			+fields.LimitTime.ToString());

				for (int i = 0; i < fields.List.Length; i++)
				{
					// Column names are derived from the slot number. For example, i = 0 writes
					// Goods1 and Count1, and i = 15 writes Goods16 and Count16.
					sb.Append(",IReserve.Goods"+(i+1)+"="				+fields.List[i].Goods.ToString());
					sb.Append(",IReserve.Count"+(i+1)+"="				+fields.List[i].Count.ToString());
				}

				sb.Append(",IReserve.Memo='"				+SqlText(fields.Memo)+"'");
				sb.Append(",IReserve.Filler1="				+fields.Filler1.ToString());
				sb.Append(",IReserve.Filler2="				+fields.Filler2.ToString());
				sb.Append(",IReserve.FillerX1='"			+SqlText(fields.FillerX1)+"'");
				sb.Append(",IReserve.FillerX2='"			+SqlText(fields.FillerX2)+"'");
				sb.Append(",IReserve.CreateDate="			+fields.CreateDate.ToString());
				sb.Append(",IReserve.CreateTime="			+fields.CreateTime.ToString());
				sb.Append(",IReserve.CreateUser="			+fields.CreateUser.ToString());
				sb.Append(",IReserve.UpdateDate="			+fields.UpdateDate.ToString());
				sb.Append(",IReserve.UpdateTime="			+fields.UpdateTime.ToString());
				sb.Append(",IReserve.UpdateUser="			+fields.UpdateUser.ToString());
				// The same key as Get: company, shop and reserve number. The update touches only
				// the row with that exact key.
				sb.Append(" Where IReserve.Company="		+fields.Company);
				sb.Append("   And IReserve.Shop="			+fields.Shop);
				sb.Append("   And IReserve.ReserveNo="		+fields.ReserveNo.ToString());
				return sb;
			}
			catch(Exception ex)
			{
				Bf.Errorlog(ex,"SQL="+sb);
				throw ex;
			}
		}

		/// <summary>
		/// Runs the statement from DeleteSQL for the given mode and returns false when Execute
		/// reports failure.
		/// </summary>
		public bool Delete(BData data,StructIReserve fields,int mode)
		{
			try
			{
				if (!data.Execute(DeleteSQL(fields,mode).ToString()))
				{
					return false;
				}
				return true;
			}
			catch(Exception ex)
			{
				GetStatus = Bf.Errorlog(ex);
				throw ex;
			}
		}

		/// <summary>
		/// Builds a Delete on IReserve. Only the key fields of the passed record are used.
		/// </summary>
		public StringBuilder DeleteSQL(StructIReserve fields,int mode)
		{
			StringBuilder sb = new StringBuilder("");
			try
			{
				sb.Append("Delete From IReserve");
				// Mode 0 limits the delete to one reservation key. Any other mode leaves the
				// statement with no Where clause, so it applies to the whole table.
				if (mode == 0)
				{
					sb.Append(" Where IReserve.Company="		+fields.Company);
					sb.Append("   And IReserve.Shop="			+fields.Shop);
					sb.Append("   And IReserve.ReserveNo="		+fields.ReserveNo.ToString());
				}
				return sb;
			}
			catch(Exception ex)
			{
				Bf.Errorlog(ex,"SQL="+sb);
				throw ex;
			}
		}

		/// <summary>
		/// Prepares text for a quoted SQL literal by doubling each single quote, so it's becomes
		/// it''s. A null value becomes an empty string.
		/// </summary>
		private static string SqlText(string value)
		{
			return value == null ? "" : value.Replace("'", "''");
		}

 	}
}
