/*
 * Maps one customer record of the ICustomer table between database rows, a delimited text form and
 * literal SQL statements. Get selects the row for a company and customer number with Recid 0 and
 * copies it into the instance's F struct through DataToStruct, or blanks F through
 * StructInitialize when no row exists; GetStatus and the return value tell callers which happened.
 * FieldsToString and StringToStruct turn a struct into and out of a separated string, while
 * InsertSQL, UpdateSQL and DeleteSQL build statements that Insert, Update and Delete run on a
 * caller-supplied BData. The per-field methods all walk the columns in one shared order, so adding
 * or moving a column means changing each of them together. UpdateTNo advances the stored LastTNo
 * counter in place and hands back a number that wraps once the stored value passes 999999.
 */
using System;
using System.Text;
using GalviRen.Common;

namespace GalviRen.Data
{
	/// <summary>
	/// ICustomer Class
	/// </summary>
	public class ICustomer
	{
		/// <summary>
		/// ICustomer Structure declaration
		/// </summary>
		public StructICustomer F = new StructICustomer();
		/// <summary>
		/// Records the outcome of the last lookup or conversion. Get and DataToStruct set it true
		/// once a row has been copied, and StructInitialize sets it false when Get finds no row.
		/// Several error handlers store whatever Bf.Errorlog returns before rethrowing. It is
		/// shared instance state, so it reflects whichever of those methods ran last, not
		/// necessarily Get.
		/// </summary>
		public bool GetStatus = false;
		/// <summary>
		/// One field per ICustomer column, declared in the order the converters below read and
		/// write them; for DataToStruct and InsertSQL that order must be the table's column order.
		/// The instance keeps its current record in F, which Get and StructInitialize fill, while
		/// the SQL builders and the FieldsToString overload take a struct argument and can
		/// serialize any record. As a struct it is copied on assignment and when passed by value,
		/// so edits to such a copy do not reach F.
		/// </summary>
		public struct StructICustomer
		{
			/// <summary>
			/// Get loads only rows whose Recid is 0, but UpdateSQL writes this value, and neither
			/// UpdateSQL, DeleteSQL nor UpdateTNo filter on it.
			/// </summary>
			public	short		Recid	;
			/// <summary>
			/// Company and CustNo together form the condition in every Where clause built here;
			/// UpdateSQL uses them only in the condition and never assigns them.
			/// </summary>
			public	short		Company	;
			public	int			CustNo	;
			public	short		Shop	;
			public	short		HKKbn	;
			public	short		Attr	;
			public	short		Status	;
			public	string		PName	;
			public	string		PNamex	;
			public	string		PNamexx	;
			public	int			Birthday;
			public	short		Sex		;
			public	string		JZip	;
			public	string		JAddress1;
			public	string		JAddress2;
			public	string		JAddressx1;
			public	string		JAddressx2;
			public	string		JTel	;
			public	string		JTelX	;
			public	string		PTel	;
			public	string		PTelX	;
			public	string		EMail	;
			public	string		EMailx	;
			public	int			EMailSend;
			public	int			Renraku	;
			public	string		CName	;
			public	string		CNamex	;
			public	string		CNamexx	;
			public	string		CName2	;
			public	short		CType	;
			public	short		CDisplay;
			public	string		CZip	;
			public	string		CAddress1;
			public	string		CAddress2;
			public	string		CAddressx1;
			public	string		CAddressx2;
			public	string		CTel	;
			public	string		CTelX	;
			public	string		Fax		;
			public	string		FaxX	;
			public	string		Map		;
			public	string		MapUrl	;
			public	int			EntryDate;
			public	int			Rank	;
			public	string		CMemo1	;
			public	string		CMemo2	;
			public	string		CMemo3	;
			public	string		CMemo4	;
			public	string		CMemo5	;
			public	string		CMemo6	;
			public	string		CMemo7	;
			public	string		CMemo8	;
			public	int			TotalKin;
			public	int			PointDateF;
			public	int			PointDateT;
			public	int			PointCount;
			public	string		PointX1	;
			public	string		PointX2	;
			public	string		PointX3	;
			public	string		PointX4	;
			/// <summary>
			/// Counter that UpdateTNo increments directly in the table; the copy held in F is only
			/// as current as the last Get.
			/// </summary>
			public	int			LastTNo	;
			public	int			Flg1	;
			public	int			Flg2	;
			public	int			Flg3	;
			public	int			Flg4	;
			public	int			Flg5	;
			public	int			Flg6	;
			public	int			Flg7	;
			public	int			Flg8	;
			public	int			Date1	;
			public	int			Date2	;
			public	int			Date3	;
			public	int			Date4	;
			public	int			Date5	;
			public	int			Date6	;
			public	int			Date7	;
			public	int			Date8	;
			public	string		Memo	;
			public	int			Filler1	;
			public	int			Filler2	;
			public	int			Filler3	;
			public	int			Filler4	;
			public	string		FillerX1;
			public	string		FillerX2;
			public	string		FillerX3;
			public	string		FillerX4;
			/// <summary>
			/// Creation and update stamps are plain integers; UpdateTNo writes UpdateDate and
			/// UpdateTime from Bf.SysDate and Bf.SysTime, while Insert and Update store whatever
			/// the struct holds.
			/// </summary>
			public	int			CreateDate;
			public	int			CreateTime;
			public	int			CreateUser;
			public	int			UpdateDate;
			public	int			UpdateTime;
			public	int			UpdateUser;
		}

		/// <summary>
		/// Get Function
		/// </summary>
		/// <param name="data"></param>
		/// <param name="company"></param>
		/// <param name="custNo"></param>
		/// <returns></returns>
		public bool Get(BData data, short company, int custNo)
		{
			string SQL;
			try
			{
				// Numbers are concatenated straight into the statement: company 3 and custNo 1205
				// give ...Where Company=3 And CustNo=1205 And Recid=0.
				SQL= "Select * From ICustomer Where Company=" + company + " And CustNo=" + custNo + " And Recid=0";
				// The reader opened here stays on data.dr and is closed in the finally block
				// whichever path the method takes afterwards.
				data.ExecuteReader(SQL);
				// Only the first returned row is read; any further rows with the same key and
				// Recid 0 are ignored.
				if (data.Read())
				{
					// DataToStruct returns a new struct that replaces F as a whole, so no field
					// from an earlier record survives.
					F = this.DataToStruct(data);
					GetStatus = true;
				}
				else
				{
					// No row: F is blanked but keeps the requested company and customer number,
					// and StructInitialize returns false, which becomes the method's result.
					GetStatus = StructInitialize(company, custNo);
				}
			}
			catch(System.Exception er)
			{
				// The exception goes to Bf.Errorlog and is then rethrown, so callers see the
				// failure rather than a false return.
				GetStatus = GalviRen.Common.Bf.Errorlog(er);
				throw er;
			}
			finally
			{
				// Runs on success, on the not-found path and on error, so the reader is closed
				// before Get returns or the exception propagates.
				data.dr.Close();
			}
			return GetStatus;
		}
		/// <summary>
		/// Get Function
		/// </summary>
		/// <param name="company"></param>
		/// <param name="custNo"></param>
		/// <returns></returns>
		public bool Get(short company, int custNo)
		{
			try
			{
				// Opens its own BData for a single lookup; the other overload runs the lookup on a
				// BData the caller already holds.
				BData data = new BData();
				bool status = this.Get(data, company, custNo);
				// Reached only when the inner Get returns normally; when it throws, control goes
				// straight to the catch below.
				data.Close();
				return status;
			}
			catch(System.Exception er)
			{
				// An exception from the inner Get has already been logged there and is logged a
				// second time here before being rethrown.
				GetStatus = GalviRen.Common.Bf.Errorlog(er);
				throw er;
			}
		}
		/// <summary>
		/// Table to struct
		/// </summary>
		/// <param name="data">BData Instance</param>
		/// <returns>StructICustomer</returns>
		public StructICustomer DataToStruct(BData data)
		{
			// Starts from a default struct; F is not touched here, so a failure part-way leaves
			// the instance's record as it was and the partly filled copy is dropped.
			StructICustomer fields= new StructICustomer();
			// Column position shared by every read below. Each call receives it by reference and
			// the reads rely on it moving forward one column at a time, so the assignment order
			// must match the column order that Select * returns.
			int ix = 0;
			try
			{
            // ICustomer
            fields.Recid = data.ToInt16(ref ix);
            fields.Company = data.ToInt16(ref ix);
            fields.CustNo = data.ToInt32(ref ix);
            fields.Shop = data.ToInt16(ref ix);
            fields.HKKbn = data.ToInt16(ref ix);
            fields.Attr = data.ToInt16(ref ix);
            fields.Status = data.ToInt16(ref ix);
            // Text columns go through data.ToString, numeric ones through ToInt16 or ToInt32,
            // matching the short and int types declared in the struct.
            fields.PName = data.ToString(ref ix);
            fields.PNamex = data.ToString(ref ix);
            fields.PNamexx = data.ToString(ref ix);
            fields.Birthday = data.ToInt32(ref ix);
            fields.Sex = data.ToInt16(ref ix);
            fields.JZip = data.ToString(ref ix);
            fields.JAddress1 = data.ToString(ref ix);
            fields.JAddress2 = data.ToString(ref ix);
            fields.JAddressx1 = data.ToString(ref ix);
            fields.JAddressx2 = data.ToString(ref ix);
            fields.JTel = data.ToString(ref ix);
            fields.JTelX = data.ToString(ref ix);
            fields.PTel = data.ToString(ref ix);
            fields.PTelX = data.ToString(ref ix);
            fields.EMail = data.ToString(ref ix);
            fields.EMailx = data.ToString(ref ix);
            fields.EMailSend = data.ToInt32(ref ix);
            fields.Renraku = data.ToInt32(ref ix);
            fields.CName = data.ToString(ref ix);
            fields.CNamex = data.ToString(ref ix);
            fields.CNamexx = data.ToString(ref ix);
            fields.CName2 = data.ToString(ref ix);
            fields.CType = data.ToInt16(ref ix);
            fields.CDisplay = data.ToInt16(ref ix);
            fields.CZip = data.ToString(ref ix);
            fields.CAddress1 = data.ToString(ref ix);
            fields.CAddress2 = data.ToString(ref ix);
            fields.CAddressx1 = data.ToString(ref ix);
            fields.CAddressx2 = data.ToString(ref ix);
            fields.CTel = data.ToString(ref ix);
            fields.CTelX = data.ToString(ref ix);
            fields.Fax = data.ToString(ref ix);
            fields.FaxX = data.ToString(ref ix);
            fields.Map = data.ToString(ref ix);
            fields.MapUrl = data.ToString(ref ix);
            fields.EntryDate = data.ToInt32(ref ix);
            fields.Rank = data.ToInt32(ref ix);
            fields.CMemo1 = data.ToString(ref ix);
            fields.CMemo2 = data.ToString(ref ix);
            fields.CMemo3 = data.ToString(ref ix);
            fields.CMemo4 = data.ToString(ref ix);
            fields.CMemo5 = data.ToString(ref ix);
            fields.CMemo6 = data.ToString(ref ix);
            fields.CMemo7 = data.ToString(ref ix);
            fields.CMemo8 = data.ToString(ref ix);
            fields.TotalKin = data.ToInt32(ref ix);
            fields.PointDateF = data.ToInt32(ref ix);
            fields.PointDateT = data.ToInt32(ref ix);
            fields.PointCount = data.ToInt32(ref ix);
            fields.PointX1 = data.ToString(ref ix);
            fields.PointX2 = data.ToString(ref ix);
            fields.PointX3 = data.ToString(ref ix);
            fields.PointX4 = data.ToString(ref ix);
            fields.LastTNo = data.ToInt32(ref ix);
            fields.Flg1 = data.ToInt32(ref ix);
            fields.Flg2 = data.ToInt32(ref ix);
            fields.Flg3 = data.ToInt32(ref ix);
            fields.Flg4 = data.ToInt32(ref ix);
            fields.Flg5 = data.ToInt32(ref ix);
            fields.Flg6 = data.ToInt32(ref ix);
            fields.Flg7 = data.ToInt32(ref ix);
            fields.Flg8 = data.ToInt32(ref ix);
            fields.Date1 = data.ToInt32(ref ix);
            fields.Date2 = data.ToInt32(ref ix);
            fields.Date3 = data.ToInt32(ref ix);
            fields.Date4 = data.ToInt32(ref ix);
            fields.Date5 = data.ToInt32(ref ix);
            fields.Date6 = data.ToInt32(ref ix);
            fields.Date7 = data.ToInt32(ref ix);
            fields.Date8 = data.ToInt32(ref ix);
            fields.Memo = data.ToString(ref ix);
            fields.Filler1 = data.ToInt32(ref ix);
            fields.Filler2 = data.ToInt32(ref ix);
            fields.Filler3 = data.ToInt32(ref ix);
            fields.Filler4 = data.ToInt32(ref ix);
            fields.FillerX1 = data.ToString(ref ix);
            fields.FillerX2 = data.ToString(ref ix);
            fields.FillerX3 = data.ToString(ref ix);
            fields.FillerX4 = data.ToString(ref ix);
            fields.CreateDate = data.ToInt32(ref ix);
            fields.CreateTime = data.ToInt32(ref ix);
            fields.CreateUser = data.ToInt32(ref ix);
            fields.UpdateDate = data.ToInt32(ref ix);
            fields.UpdateTime = data.ToInt32(ref ix);
            fields.UpdateUser = data.ToInt32(ref ix);
				// Reached only when every column converted without an exception.
				GetStatus = true;
			}
			catch(System.Exception er)
			{
				// The message names the column at the index the reads had reached, which points at
				// where a type or position mismatch stopped the mapping.
				GetStatus = GalviRen.Common.Bf.Errorlog(er,"Data F=" + data.dr.GetName(ix) + ".Index=" + ix.ToString());
				throw er;
			}
			return fields;
		}
		/// <summary>
		/// StringToStruct(for Server) Function
		/// </summary>
		/// <param name="response">data</param>
		/// <returns>StructICustomer</returns>
		public StructICustomer StringToStruct(string response)
		{
			try
			{
				// Decoding always starts at the first element; the position the ref overload
				// leaves in cx is discarded here.
				int cx = 0;
				return StringToStruct(response,ref cx);
			}
			catch(Exception er)
			{
				throw er;
			}
		}
		/// <summary>
		/// StringToStruct(for Server) Function
		/// </summary>
		/// <param name="response">data</param>
		/// <param name="cx">index</param>
		/// <returns>StructICustomer</returns>
		public StructICustomer StringToStruct(string response,ref int cx)
		{
			StructICustomer fields= new StructICustomer();
			try
			{
				// The whole response is split on each call, and cx selects where in the resulting
				// array this record begins. On return cx points just past the last element
				// consumed, so a further record in the same string can be read by passing cx back
				// in.
				string[] res = response.Split('\t');
				// ICustomer
				fields.Recid = (res.Length == cx) ? (short)0 :	Convert.ToInt16(res[cx++]);
				// Numeric elements go through Convert.ToInt16 or ToInt32, which throw on an empty
				// element, on non-numeric text and on a number outside the field's range. An empty
				// response still splits into one empty element, so it fails at Recid.
				fields.Company = (res.Length == cx) ? (short)0 :				Convert.ToInt16(res[cx++]);
				fields.CustNo = (res.Length == cx) ? (int)0 :				Convert.ToInt32(res[cx++]);
				fields.Shop = (res.Length == cx) ? (short)0 :				Convert.ToInt16(res[cx++]);
				fields.HKKbn = (res.Length == cx) ? (short)0 :				Convert.ToInt16(res[cx++]);
				fields.Attr = (res.Length == cx) ? (short)0 :				Convert.ToInt16(res[cx++]);
				fields.Status = (res.Length == cx) ? (short)0 :			Convert.ToInt16(res[cx++]);
				// Text elements are copied as they are; a text value that itself contained a tab
				// would split into two elements and shift every later field by one.
				fields.PName = (res.Length == cx) ? "" : Convert.ToString(res[cx++]);
				fields.PNamex = (res.Length == cx) ? "" : Convert.ToString(res[cx++]);
				fields.PNamexx = (res.Length == cx) ? "" : Convert.ToString(res[cx++]);
				fields.Birthday = (res.Length == cx) ? (int)0 :				Convert.ToInt32(res[cx++]);
				fields.Sex = (res.Length == cx) ? (short)0 :				Convert.ToInt16(res[cx++]);
				fields.JZip = (res.Length == cx) ? "" : Convert.ToString(res[cx++]);
				fields.JAddress1 = (res.Length == cx) ? "" : Convert.ToString(res[cx++]);
				fields.JAddress2 = (res.Length == cx) ? "" : Convert.ToString(res[cx++]);
				fields.JAddressx1 = (res.Length == cx) ? "" : Convert.ToString(res[cx++]);
				fields.JAddressx2 = (res.Length == cx) ? "" : Convert.ToString(res[cx++]);
				fields.JTel = (res.Length == cx) ? "" : Convert.ToString(res[cx++]);
				fields.JTelX = (res.Length == cx) ? "" : Convert.ToString(res[cx++]);
				fields.PTel = (res.Length == cx) ? "" : Convert.ToString(res[cx++]);
				fields.PTelX = (res.Length == cx) ? "" : Convert.ToString(res[cx++]);
				fields.EMail = (res.Length == cx) ? "" : Convert.ToString(res[cx++]);
				fields.EMailx = (res.Length == cx) ? "" : Convert.ToString(res[cx++]);
				fields.EMailSend = (res.Length == cx) ? (int)0 :			Convert.ToInt32(res[cx++]);
				fields.Renraku = (res.Length == cx) ? (int)0 :				Convert.ToInt32(res[cx++]);
				fields.CName = (res.Length == cx) ? "" : Convert.ToString(res[cx++]);
				fields.CNamex = (res.Length == cx) ? "" : Convert.ToString(res[cx++]);
				fields.CNamexx = (res.Length == cx) ? "" : Convert.ToString(res[cx++]);
				fields.CName2 = (res.Length == cx) ? "" : Convert.ToString(res[cx++]);
				fields.CType = (res.Length == cx) ? (short)0 :				Convert.ToInt16(res[cx++]);
				fields.CDisplay = (res.Length == cx) ? (short)0 :			Convert.ToInt16(res[cx++]);
				fields.CZip = (res.Length == cx) ? "" : Convert.ToString(res[cx++]);
				fields.CAddress1 = (res.Length == cx) ? "" : Convert.ToString(res[cx++]);
				fields.CAddress2 = (res.Length == cx) ? "" : Convert.ToString(res[cx++]);
				fields.CAddressx1 = (res.Length == cx) ? "" : Convert.ToString(res[cx++]);
				fields.CAddressx2 = (res.Length == cx) ? "" : Convert.ToString(res[cx++]);
				fields.CTel = (res.Length == cx) ? "" : Convert.ToString(res[cx++]);
				fields.CTelX = (res.Length == cx) ? "" : Convert.ToString(res[cx++]);
				fields.Fax = (res.Length == cx) ? "" : Convert.ToString(res[cx++]);
				fields.FaxX = (res.Length == cx) ? "" : Convert.ToString(res[cx++]);
				fields.Map = (res.Length == cx) ? "" : Convert.ToString(res[cx++]);
				fields.MapUrl = (res.Length == cx) ? "" : Convert.ToString(res[cx++]);
				fields.EntryDate = (res.Length == cx) ? (int)0 :			Convert.ToInt32(res[cx++]);
				fields.Rank = (res.Length == cx) ? (int)0 :				Convert.ToInt32(res[cx++]);
				fields.CMemo1 = (res.Length == cx) ? "" : Convert.ToString(res[cx++]);
				fields.CMemo2 = (res.Length == cx) ? "" : Convert.ToString(res[cx++]);
				fields.CMemo3 = (res.Length == cx) ? "" : Convert.ToString(res[cx++]);
				fields.CMemo4 = (res.Length == cx) ? "" : Convert.ToString(res[cx++]);
				fields.CMemo5 = (res.Length == cx) ? "" : Convert.ToString(res[cx++]);
				fields.CMemo6 = (res.Length == cx) ? "" : Convert.ToString(res[cx++]);
				fields.CMemo7 = (res.Length == cx) ? "" : Convert.ToString(res[cx++]);
				fields.CMemo8 = (res.Length == cx) ? "" : Convert.ToString(res[cx++]);
				fields.TotalKin = (res.Length == cx) ? (int)0 :			Convert.ToInt32(res[cx++]);
				fields.PointDateF = (res.Length == cx) ? (int)0 :			Convert.ToInt32(res[cx++]);
				fields.PointDateT = (res.Length == cx) ? (int)0 :			Convert.ToInt32(res[cx++]);
				fields.PointCount = (res.Length == cx) ? (int)0 :			Convert.ToInt32(res[cx++]);
				fields.PointX1 = (res.Length == cx) ? "" : Convert.ToString(res[cx++]);
				fields.PointX2 = (res.Length == cx) ? "" : Convert.ToString(res[cx++]);
				fields.PointX3 = (res.Length == cx) ? "" : Convert.ToString(res[cx++]);
				fields.PointX4 = (res.Length == cx) ? "" : Convert.ToString(res[cx++]);
				fields.LastTNo = (res.Length == cx) ? (int)0 :				Convert.ToInt32(res[cx++]);
				fields.Flg1 = (res.Length == cx) ? (int)0 :				Convert.ToInt32(res[cx++]);
				fields.Flg2 = (res.Length == cx) ? (int)0 :				Convert.ToInt32(res[cx++]);
				fields.Flg3 = (res.Length == cx) ? (int)0 :				Convert.ToInt32(res[cx++]);
				fields.Flg4 = (res.Length == cx) ? (int)0 :				Convert.ToInt32(res[cx++]);
				fields.Flg5 = (res.Length == cx) ? (int)0 :				Convert.ToInt32(res[cx++]);
				fields.Flg6 = (res.Length == cx) ? (int)0 :				Convert.ToInt32(res[cx++]);
				fields.Flg7 = (res.Length == cx) ? (int)0 :				Convert.ToInt32(res[cx++]);
				fields.Flg8 = (res.Length == cx) ? (int)0 :				Convert.ToInt32(res[cx++]);
				fields.Date1 = (res.Length == cx) ? (int)0 :				Convert.ToInt32(res[cx++]);
				fields.Date2 = (res.Length == cx) ? (int)0 :				Convert.ToInt32(res[cx++]);
				fields.Date3 = (res.Length == cx) ? (int)0 :				Convert.ToInt32(res[cx++]);
				fields.Date4 = (res.Length == cx) ? (int)0 :				Convert.ToInt32(res[cx++]);
				fields.Date5 = (res.Length == cx) ? (int)0 :				Convert.ToInt32(res[cx++]);
				fields.Date6 = (res.Length == cx) ? (int)0 :				Convert.ToInt32(res[cx++]);
				fields.Date7 = (res.Length == cx) ? (int)0 :				Convert.ToInt32(res[cx++]);
				fields.Date8 = (res.Length == cx) ? (int)0 :				Convert.ToInt32(res[cx++]);
				fields.Memo = (res.Length == cx) ? "" : Convert.ToString(res[cx++]);
				fields.Filler1 = (res.Length == cx) ? (int)0 :			Convert.ToInt32(res[cx++]);
				fields.Filler2 = (res.Length == cx) ? (int)0 :			Convert.ToInt32(res[cx++]);
				fields.Filler3 = (res.Length == cx) ? (int)0 :			Convert.ToInt32(res[cx++]);
				fields.Filler4 = (res.Length == cx) ? (int)0 :			Convert.ToInt32(res[cx++]);
				fields.FillerX1 = (res.Length == cx) ? "" : Convert.ToString(res[cx++]);
				fields.FillerX2 = (res.Length == cx) ? "" : Convert.ToString(res[cx++]);
				fields.FillerX3 = (res.Length == cx) ? "" : Convert.ToString(res[cx++]);
				fields.FillerX4 = (res.Length == cx) ? "" : Convert.ToString(res[cx++]);
				fields.CreateDate = (res.Length == cx) ? (int)0 :			Convert.ToInt32(res[cx++]);
				fields.CreateTime = (res.Length == cx) ? (int)0 :			Convert.ToInt32(res[cx++]);
				fields.CreateUser = (res.Length == cx) ? (int)0 :			Convert.ToInt32(res[cx++]);
				fields.UpdateDate = (res.Length == cx) ? (int)0 :			Convert.ToInt32(res[cx++]);
				fields.UpdateTime = (res.Length == cx) ? (int)0 :			Convert.ToInt32(res[cx++]);
				fields.UpdateUser = (res.Length == cx) ? (int)0 :			Convert.ToInt32(res[cx++]);
				// When there are more elements than fields, the extra ones stay unread and cx
				// points at the first of them.
				return fields;
			}
			catch(System.Exception er)
			{
				// Because cx++ runs before the conversion, the logged index is one past the
				// element that failed: a bad Birthday at element 10 is reported as Index=11. Since
				// cx is passed by reference, the caller sees the same advanced value after the
				// exception.
				GetStatus = GalviRen.Common.Bf.Errorlog(er,"Index=" + cx.ToString());
				throw er;
			}
		}
		/// <summary>
		/// FieldsToString Function
		/// </summary>
		public StringBuilder FieldsToString()
		{
			try
			{
				// Serializes the instance's current record F; the overload serializes any other
				// struct.
				return FieldsToString(this.F);
			}
			catch(System.Exception er)
			{
				throw er;
			}
		}
		/// <summary>
		/// FieldsToString(for Server) Function
		/// </summary>
		/// <param name="fields">StructICustomer</param>
		/// <returns>data</returns>
		public StringBuilder FieldsToString(StructICustomer fields)
		{
			StringBuilder res = new StringBuilder("");
			try
			{
				// Every field, the last included, is followed by Global.SplitChar, so the output
				// ends with a separator. Split on that character, it yields one more element than
				// there are fields, and StringToStruct leaves that trailing element unread.
				// StringToStruct splits on a tab, so the round trip holds only when
				// Global.SplitChar is a tab.
				res.Append(fields.Recid.ToString() + Global.SplitChar);
				res.Append(fields.Company.ToString() + Global.SplitChar);
				res.Append(fields.CustNo.ToString() + Global.SplitChar);
				res.Append(fields.Shop.ToString() + Global.SplitChar);
				res.Append(fields.HKKbn.ToString() + Global.SplitChar);
				res.Append(fields.Attr.ToString() + Global.SplitChar);
				res.Append(fields.Status.ToString() + Global.SplitChar);
				// A null text field concatenates as nothing, so it is written as an empty element
				// and comes back from StringToStruct as an empty string, not null.
				res.Append(fields.PName + Global.SplitChar);
				res.Append(fields.PNamex + Global.SplitChar);
				res.Append(fields.PNamexx + Global.SplitChar);
				res.Append(fields.Birthday.ToString() + Global.SplitChar);
				res.Append(fields.Sex.ToString() + Global.SplitChar);
				res.Append(fields.JZip + Global.SplitChar);
				res.Append(fields.JAddress1 + Global.SplitChar);
				res.Append(fields.JAddress2 + Global.SplitChar);
				res.Append(fields.JAddressx1 + Global.SplitChar);
				res.Append(fields.JAddressx2 + Global.SplitChar);
				res.Append(fields.JTel + Global.SplitChar);
				res.Append(fields.JTelX + Global.SplitChar);
				res.Append(fields.PTel + Global.SplitChar);
				res.Append(fields.PTelX + Global.SplitChar);
				res.Append(fields.EMail + Global.SplitChar);
				res.Append(fields.EMailx + Global.SplitChar);
				res.Append(fields.EMailSend.ToString() + Global.SplitChar);
				res.Append(fields.Renraku.ToString() + Global.SplitChar);
				res.Append(fields.CName + Global.SplitChar);
				res.Append(fields.CNamex + Global.SplitChar);
				res.Append(fields.CNamexx + Global.SplitChar);
				res.Append(fields.CName2 + Global.SplitChar);
				res.Append(fields.CType.ToString() + Global.SplitChar);
				res.Append(fields.CDisplay.ToString() + Global.SplitChar);
				res.Append(fields.CZip + Global.SplitChar);
				res.Append(fields.CAddress1 + Global.SplitChar);
				res.Append(fields.CAddress2 + Global.SplitChar);
				res.Append(fields.CAddressx1 + Global.SplitChar);
				res.Append(fields.CAddressx2 + Global.SplitChar);
				res.Append(fields.CTel + Global.SplitChar);
				res.Append(fields.CTelX + Global.SplitChar);
				res.Append(fields.Fax + Global.SplitChar);
				res.Append(fields.FaxX + Global.SplitChar);
				res.Append(fields.Map + Global.SplitChar);
				res.Append(fields.MapUrl + Global.SplitChar);
				res.Append(fields.EntryDate.ToString() + Global.SplitChar);
				res.Append(fields.Rank.ToString() + Global.SplitChar);
				res.Append(fields.CMemo1 + Global.SplitChar);
				res.Append(fields.CMemo2 + Global.SplitChar);
				res.Append(fields.CMemo3 + Global.SplitChar);
				res.Append(fields.CMemo4 + Global.SplitChar);
				res.Append(fields.CMemo5 + Global.SplitChar);
				res.Append(fields.CMemo6 + Global.SplitChar);
				res.Append(fields.CMemo7 + Global.SplitChar);
				res.Append(fields.CMemo8 + Global.SplitChar);
				res.Append(fields.TotalKin.ToString() + Global.SplitChar);
				res.Append(fields.PointDateF.ToString() + Global.SplitChar);
				res.Append(fields.PointDateT.ToString() + Global.SplitChar);
				res.Append(fields.PointCount.ToString() + Global.SplitChar);
				res.Append(fields.PointX1 + Global.SplitChar);
				res.Append(fields.PointX2 + Global.SplitChar);
				res.Append(fields.PointX3 + Global.SplitChar);
				res.Append(fields.PointX4 + Global.SplitChar);
				res.Append(fields.LastTNo.ToString() + Global.SplitChar);
				res.Append(fields.Flg1.ToString() + Global.SplitChar);
				res.Append(fields.Flg2.ToString() + Global.SplitChar);
				res.Append(fields.Flg3.ToString() + Global.SplitChar);
				res.Append(fields.Flg4.ToString() + Global.SplitChar);
				res.Append(fields.Flg5.ToString() + Global.SplitChar);
				res.Append(fields.Flg6.ToString() + Global.SplitChar);
				res.Append(fields.Flg7.ToString() + Global.SplitChar);
				res.Append(fields.Flg8.ToString() + Global.SplitChar);
				res.Append(fields.Date1.ToString() + Global.SplitChar);
				res.Append(fields.Date2.ToString() + Global.SplitChar);
				res.Append(fields.Date3.ToString() + Global.SplitChar);
				res.Append(fields.Date4.ToString() + Global.SplitChar);
				res.Append(fields.Date5.ToString() + Global.SplitChar);
				res.Append(fields.Date6.ToString() + Global.SplitChar);
				res.Append(fields.Date7.ToString() + Global.SplitChar);
				res.Append(fields.Date8.ToString() + Global.SplitChar);
				res.Append(fields.Memo + Global.SplitChar);
				res.Append(fields.Filler1.ToString() + Global.SplitChar);
				res.Append(fields.Filler2.ToString() + Global.SplitChar);
				res.Append(fields.Filler3.ToString() + Global.SplitChar);
				res.Append(fields.Filler4.ToString() + Global.SplitChar);
				res.Append(fields.FillerX1 + Global.SplitChar);
				res.Append(fields.FillerX2 + Global.SplitChar);
				res.Append(fields.FillerX3 + Global.SplitChar);
				res.Append(fields.FillerX4 + Global.SplitChar);
				res.Append(fields.CreateDate.ToString() + Global.SplitChar);
				res.Append(fields.CreateTime.ToString() + Global.SplitChar);
				res.Append(fields.CreateUser.ToString() + Global.SplitChar);
				res.Append(fields.UpdateDate.ToString() + Global.SplitChar);
				res.Append(fields.UpdateTime.ToString() + Global.SplitChar);
				res.Append(fields.UpdateUser.ToString() + Global.SplitChar);
				// Returns the builder rather than a string, leaving the caller to decide when to
				// call ToString.
				return res;
			}
			catch(System.Exception er)
			{
				GetStatus = GalviRen.Common.Bf.Errorlog(er);
				throw er;
			}
		}
		/// <summary>
		/// StructInitialize Function
		/// </summary>
		/// <returns>bool result</returns>
		public bool StructInitialize(short company,int custNo)
		{
			try
			{
				// Every field is assigned explicitly, with text fields set to empty strings rather
				// than null, so callers can read any field of a blank record without null checks.
				this.F.Recid= 0;
				// The requested key is kept, so F can be filled in and passed to Insert for the
				// same company and customer number.
				this.F.Company=company;
				this.F.CustNo=custNo;
				this.F.Shop= 0;
				this.F.HKKbn= 0;
				this.F.Attr= 0;
				this.F.Status= 0;
				this.F.PName= "";
				this.F.PNamex= "";
				this.F.PNamexx= "";
				this.F.Birthday= 0;
				this.F.Sex= 0;
				this.F.JZip= "";
				this.F.JAddress1= "";
				this.F.JAddress2= "";
				this.F.JAddressx1= "";
				this.F.JAddressx2= "";
				this.F.JTel= "";
				this.F.JTelX= "";
				this.F.PTel= "";
				this.F.PTelX= "";
				this.F.EMail= "";
				this.F.EMailx= "";
				this.F.EMailSend= 0;
				this.F.Renraku= 0;
				this.F.CName= "";
				this.F.CNamex= "";
				this.F.CNamexx= "";
				this.F.CName2= "";
				this.F.CType= 0;
				this.F.CDisplay= 0;
				this.F.CZip= "";
				this.F.CAddress1= "";
				this.F.CAddress2= "";
				this.F.CAddressx1= "";
				this.F.CAddressx2= "";
				this.F.CTel= "";
				this.F.CTelX= "";
				this.F.Fax= "";
				this.F.FaxX= "";
				this.F.Map= "";
				this.F.MapUrl= "";
				this.F.EntryDate= 0;
				this.F.Rank= 0;
				this.F.CMemo1= "";
				this.F.CMemo2= "";
				this.F.CMemo3= "";
				this.F.CMemo4= "";
				this.F.CMemo5= "";
				this.F.CMemo6= "";
				this.F.CMemo7= "";
				this.F.CMemo8= "";
				this.F.TotalKin= 0;
				this.F.PointDateF= 0;
				this.F.PointDateT= 0;
				this.F.PointCount= 0;
				this.F.PointX1= "";
				this.F.PointX2= "";
				this.F.PointX3= "";
				this.F.PointX4= "";
				this.F.LastTNo= 0;
				this.F.Flg1= 0;
				this.F.Flg2= 0;
				this.F.Flg3= 0;
				this.F.Flg4= 0;
				this.F.Flg5= 0;
				this.F.Flg6= 0;
				this.F.Flg7= 0;
				this.F.Flg8= 0;
				this.F.Date1= 0;
				this.F.Date2= 0;
				this.F.Date3= 0;
				this.F.Date4= 0;
				this.F.Date5= 0;
				this.F.Date6= 0;
				this.F.Date7= 0;
				this.F.Date8= 0;
				this.F.Memo= "";
				this.F.Filler1= 0;
				this.F.Filler2= 0;
				this.F.Filler3= 0;
				this.F.Filler4= 0;
				this.F.FillerX1= "";
				this.F.FillerX2= "";
				this.F.FillerX3= "";
				this.F.FillerX4= "";
				this.F.CreateDate= 0;
				this.F.CreateTime= 0;
				this.F.CreateUser= 0;
				this.F.UpdateDate= 0;
				this.F.UpdateTime= 0;
				this.F.UpdateUser= 0;
				// The success path returns false and also stores it in GetStatus; Get passes this
				// value on as its result, so false means F now holds a blank record rather than a
				// stored one.
				return GetStatus= false;
			}
			catch(System.Exception er)
			{
				GetStatus = GalviRen.Common.Bf.Errorlog(er);
				throw er;
			}
		}
		/// <summary>
		/// Insert function
		/// </summary>
		/// <param name="data">BData connecter</param>
		/// <param name="fields">StructICustomer structure</param>
		/// <returns>bool result</returns>
		public bool Insert(BData data, StructICustomer fields)
		{
			string SQL;
			try
			{
				SQL = this.InsertSQL(fields).ToString();
				// The result is whatever data.Execute reports; an exception while building or
				// running the statement is logged with the tag Insert and rethrown.
				if (!data.Execute(SQL))
					return false;
				return true;
			}
			catch(System.Exception er)
			{
				GetStatus = GalviRen.Common.Bf.Errorlog(er,"Insert");
				throw er;
			}
		}
		/// <summary>
		/// InsertSQL function
		/// </summary>
		/// <param name="fields">StructICustomer structure</param>
		/// <returns>SQL String</returns>
		public StringBuilder InsertSQL(StructICustomer fields)
		{
			StringBuilder SQL = new StringBuilder("");
			try
			{
				// Values are listed without column names, so they bind by position. The sequence
				// below must match the table's column order exactly, and a column added to the
				// table needs a value here in the same place.
				SQL.Append("Insert into ICustomer Values (");
				// Numbers go in unquoted. Text values are wrapped in single quotes after Quote
				// doubles any apostrophe inside them, so a value A'B is written as 'A''B'.
				SQL.Append(" " + fields.Recid.ToString() );
				SQL.Append("," + fields.Company.ToString() );
				SQL.Append("," + fields.CustNo.ToString() );
				SQL.Append("," + fields.Shop.ToString() );
				SQL.Append("," + fields.HKKbn.ToString() );
				SQL.Append("," + fields.Attr.ToString() );
				SQL.Append("," + fields.Status.ToString() );
				SQL.Append(",'" + Quote(fields.PName) + "'" );
				SQL.Append(",'" + Quote(fields.PNamex) + "'" );
				SQL.Append(",'" + Quote(fields.PNamexx) + "'" );
				SQL.Append("," + fields.Birthday.ToString() );
				SQL.Append("," + fields.Sex.ToString() );
				SQL.Append(",'" + Quote(fields.JZip) + "'" );
				SQL.Append(",'" + Quote(fields.JAddress1) + "'" );
				SQL.Append(",'" + Quote(fields.JAddress2) + "'" );
				SQL.Append(",'" + Quote(fields.JAddressx1) + "'" );
				SQL.Append(",'" + Quote(fields.JAddressx2) + "'" );
				SQL.Append(",'" + Quote(fields.JTel) + "'" );
				SQL.Append(",'" + Quote(fields.JTelX) + "'" );
				SQL.Append(",'" + Quote(fields.PTel) + "'" );
				SQL.Append(",'" + Quote(fields.PTelX) + "'" );
				SQL.Append(",'" + Quote(fields.EMail) + "'" );
				SQL.Append(",'" + Quote(fields.EMailx) + "'" );
				SQL.Append("," + fields.EMailSend.ToString() );
				SQL.Append("," + fields.Renraku.ToString() );
				SQL.Append(",'" + Quote(fields.CName) + "'" );
				SQL.Append(",'" + Quote(fields.CNamex) + "'" );
				SQL.Append(",'" + Quote(fields.CNamexx) + "'" );
				SQL.Append(",'" + Quote(fields.CName2) + "'" );
				SQL.Append("," + fields.CType.ToString() );
				SQL.Append("," + fields.CDisplay.ToString() );
				SQL.Append(",'" + Quote(fields.CZip) + "'" );
				SQL.Append(",'" + Quote(fields.CAddress1) + "'" );
				SQL.Append(",'" + Quote(fields.CAddress2) + "'" );
				SQL.Append(",'" + Quote(fields.CAddressx1) + "'" );
				SQL.Append(",'" + Quote(fields.CAddressx2) + "'" );
				SQL.Append(",'" + Quote(fields.CTel) + "'" );
				SQL.Append(",'" + Quote(fields.CTelX) + "'" );
				SQL.Append(",'" + Quote(fields.Fax) + "'" );
				SQL.Append(",'" + Quote(fields.FaxX) + "'" );
				SQL.Append(",'" + Quote(fields.Map) + "'" );
				SQL.Append(",'" + Quote(fields.MapUrl) + "'" );
				SQL.Append("," + fields.EntryDate.ToString() );
				SQL.Append("," + fields.Rank.ToString() );
				SQL.Append(",'" + Quote(fields.CMemo1) + "'" );
				SQL.Append(",'" + Quote(fields.CMemo2) + "'" );
				SQL.Append(",'" + Quote(fields.CMemo3) + "'" );
				SQL.Append(",'" + Quote(fields.CMemo4) + "'" );
				SQL.Append(",'" + Quote(fields.CMemo5) + "'" );
				SQL.Append(",'" + Quote(fields.CMemo6) + "'" );
				SQL.Append(",'" + Quote(fields.CMemo7) + "'" );
				SQL.Append(",'" + Quote(fields.CMemo8) + "'" );
				SQL.Append("," + fields.TotalKin.ToString() );
				SQL.Append("," + fields.PointDateF.ToString() );
				SQL.Append("," + fields.PointDateT.ToString() );
				SQL.Append("," + fields.PointCount.ToString() );
				SQL.Append(",'" + Quote(fields.PointX1) + "'" );
				SQL.Append(",'" + Quote(fields.PointX2) + "'" );
				SQL.Append(",'" + Quote(fields.PointX3) + "'" );
				SQL.Append(",'" + Quote(fields.PointX4) + "'" );
				SQL.Append("," + fields.LastTNo.ToString() );
				SQL.Append("," + fields.Flg1.ToString() );
				SQL.Append("," + fields.Flg2.ToString() );
				SQL.Append("," + fields.Flg3.ToString() );
				SQL.Append("," + fields.Flg4.ToString() );
				SQL.Append("," + fields.Flg5.ToString() );
				SQL.Append("," + fields.Flg6.ToString() );
				SQL.Append("," + fields.Flg7.ToString() );
				SQL.Append("," + fields.Flg8.ToString() );
				SQL.Append("," + fields.Date1.ToString() );
				SQL.Append("," + fields.Date2.ToString() );
				SQL.Append("," + fields.Date3.ToString() );
				SQL.Append("," + fields.Date4.ToString() );
				SQL.Append("," + fields.Date5.ToString() );
				SQL.Append("," + fields.Date6.ToString() );
				SQL.Append("," + fields.Date7.ToString() );
				SQL.Append("," + fields.Date8.ToString() );
				SQL.Append(",'" + Quote(fields.Memo) + "'" );
				SQL.Append("," + fields.Filler1.ToString() );
				SQL.Append("," + fields.Filler2.ToString() );
				SQL.Append("," + fields.Filler3.ToString() );
				SQL.Append("," + fields.Filler4.ToString() );
				SQL.Append(",'" + Quote(fields.FillerX1) + "'" );
				SQL.Append(",'" + Quote(fields.FillerX2) + "'" );
				SQL.Append(",'" + Quote(fields.FillerX3) + "'" );
				SQL.Append(",'" + Quote(fields.FillerX4) + "'" );
				SQL.Append("," + fields.CreateDate.ToString() );
				SQL.Append("," + fields.CreateTime.ToString() );
				SQL.Append("," + fields.CreateUser.ToString() );
				SQL.Append("," + fields.UpdateDate.ToString() );
				SQL.Append("," + fields.UpdateTime.ToString() );
				SQL.Append("," + fields.UpdateUser.ToString() );
				SQL.Append(")");
				return SQL;
			}
			catch(System.Exception er)
			{
				// Logs the statement text built up to the point of failure.
				GetStatus = GalviRen.Common.Bf.Errorlog(er,"SQL=" + SQL);
				throw er;
			}
}		
		/// <summary>
		/// Update function
		/// </summary>
		/// <param name="data">BData connecter</param>
		/// <param name="fields">StructICustomer structure</param>
		/// <returns>bool result</returns>
		public bool Update(BData data,StructICustomer fields)
		{
			try
			{
				// True when data.Execute reports success. This catch logs with the tag Update but,
				// unlike Insert, leaves GetStatus as it was.
				if (data.Execute(this.UpdateSQL(fields).ToString()))
					return true;
				return false;
			}
			catch(System.Exception er)
			{
				GalviRen.Common.Bf.Errorlog(er,"Update");
				throw er;
			}
		}
		/// <summary>
		/// UpdateSQL function
		/// </summary>
		/// <param name="fields">StructICustomer structure</param>
		/// <returns>SQL String</returns>
		public StringBuilder UpdateSQL(StructICustomer fields)
		{
			StringBuilder SQL = new StringBuilder("");
			try
			{
				// Assigns every column except Company and CustNo, which appear only in the Where
				// clause, so an update cannot move a record to another key.
				SQL.Append("Update ICustomer Set");
				// Recid is overwritten from the struct but is not part of the condition, so the
				// statement applies to every row with this company and customer number whatever
				// its Recid.
				SQL.Append(" ICustomer.Recid=" + fields.Recid.ToString());
				SQL.Append(",ICustomer.Shop=" + fields.Shop.ToString());
				SQL.Append(",ICustomer.HKKbn=" + fields.HKKbn.ToString());
				SQL.Append(",ICustomer.Attr=" + fields.Attr.ToString());
				SQL.Append(",ICustomer.Status=" + fields.Status.ToString());
				SQL.Append(",ICustomer.PName='" + Quote(fields.PName) + "'");
				SQL.Append(",ICustomer.PNamex='" + Quote(fields.PNamex) + "'");
				SQL.Append(",ICustomer.PNamexx='" + Quote(fields.PNamexx) + "'");
				SQL.Append(",ICustomer.Birthday=" + fields.Birthday.ToString());
				SQL.Append(",ICustomer.Sex=" + fields.Sex.ToString());
				SQL.Append(",ICustomer.JZip='" + Quote(fields.JZip) + "'");
				SQL.Append(",ICustomer.JAddress1='" + Quote(fields.JAddress1) + "'");
				SQL.Append(",ICustomer.JAddress2='" + Quote(fields.JAddress2) + "'");
				SQL.Append(",ICustomer.JAddressx1='" + Quote(fields.JAddressx1) + "'");
				SQL.Append(",ICustomer.JAddressx2='" + Quote(fields.JAddressx2) + "'");
				SQL.Append(",ICustomer.JTel='" + Quote(fields.JTel) + "'");
				SQL.Append(",ICustomer.JTelX='" + Quote(fields.JTelX) + "'");
				SQL.Append(",ICustomer.PTel='" + Quote(fields.PTel) + "'");
				SQL.Append(",ICustomer.PTelX='" + Quote(fields.PTelX) + "'");
				SQL.Append(",ICustomer.EMail='" + Quote(fields.EMail) + "'");
				SQL.Append(",ICustomer.EMailx='" + Quote(fields.EMailx) + "'");
				SQL.Append(",ICustomer.EMailSend=" + fields.EMailSend.ToString());
				SQL.Append(",ICustomer.Renraku=" + fields.Renraku.ToString());
				SQL.Append(",ICustomer.CName='" + Quote(fields.CName) + "'");
				SQL.Append(",ICustomer.CNamex='" + Quote(fields.CNamex) + "'");
				SQL.Append(",ICustomer.CNamexx='" + Quote(fields.CNamexx) + "'");
				SQL.Append(",ICustomer.CName2='" + Quote(fields.CName2) + "'");
				SQL.Append(",ICustomer.CType=" + fields.CType.ToString());
				SQL.Append(",ICustomer.CDisplay=" + fields.CDisplay.ToString());
				SQL.Append(",ICustomer.CZip='" + Quote(fields.CZip) + "'");
				SQL.Append(",ICustomer.CAddress1='" + Quote(fields.CAddress1) + "'");
				SQL.Append(",ICustomer.CAddress2='" + Quote(fields.CAddress2) + "'");
				SQL.Append(",ICustomer.CAddressx1='" + Quote(fields.CAddressx1) + "'");
				SQL.Append(",ICustomer.CAddressx2='" + Quote(fields.CAddressx2) + "'");
				SQL.Append(",ICustomer.CTel='" + Quote(fields.CTel) + "'");
				SQL.Append(",ICustomer.CTelX='" + Quote(fields.CTelX) + "'");
				SQL.Append(",ICustomer.Fax='" + Quote(fields.Fax) + "'");
				SQL.Append(",ICustomer.FaxX='" + Quote(fields.FaxX) + "'");
				SQL.Append(",ICustomer.Map='" + Quote(fields.Map) + "'");
				SQL.Append(",ICustomer.MapUrl='" + Quote(fields.MapUrl) + "'");
				SQL.Append(",ICustomer.EntryDate=" + fields.EntryDate.ToString());
				SQL.Append(",ICustomer.Rank=" + fields.Rank.ToString());
				SQL.Append(",ICustomer.CMemo1='" + Quote(fields.CMemo1) + "'");
				SQL.Append(",ICustomer.CMemo2='" + Quote(fields.CMemo2) + "'");
				SQL.Append(",ICustomer.CMemo3='" + Quote(fields.CMemo3) + "'");
				SQL.Append(",ICustomer.CMemo4='" + Quote(fields.CMemo4) + "'");
				SQL.Append(",ICustomer.CMemo5='" + Quote(fields.CMemo5) + "'");
				SQL.Append(",ICustomer.CMemo6='" + Quote(fields.CMemo6) + "'");
				SQL.Append(",ICustomer.CMemo7='" + Quote(fields.CMemo7) + "'");
				SQL.Append(",ICustomer.CMemo8='" + Quote(fields.CMemo8) + "'");
				SQL.Append(",ICustomer.TotalKin=" + fields.TotalKin.ToString());
				SQL.Append(",ICustomer.PointDateF=" + fields.PointDateF.ToString());
				SQL.Append(",ICustomer.PointDateT=" + fields.PointDateT.ToString());
				SQL.Append(",ICustomer.PointCount=" + fields.PointCount.ToString());
				SQL.Append(",ICustomer.PointX1='" + Quote(fields.PointX1) + "'");
				SQL.Append(",ICustomer.PointX2='" + Quote(fields.PointX2) + "'");
				SQL.Append(",ICustomer.PointX3='" + Quote(fields.PointX3) + "'");
				SQL.Append(",ICustomer.PointX4='" + Quote(fields.PointX4) + "'");
				SQL.Append(",ICustomer.LastTNo=" + fields.LastTNo.ToString());
				SQL.Append(",ICustomer.Flg1=" + fields.Flg1.ToString());
				SQL.Append(",ICustomer.Flg2=" + fields.Flg2.ToString());
				SQL.Append(",ICustomer.Flg3=" + fields.Flg3.ToString());
				SQL.Append(",ICustomer.Flg4=" + fields.Flg4.ToString());
				SQL.Append(",ICustomer.Flg5=" + fields.Flg5.ToString());
				SQL.Append(",ICustomer.Flg6=" + fields.Flg6.ToString());
				SQL.Append(",ICustomer.Flg7=" + fields.Flg7.ToString());
				SQL.Append(",ICustomer.Flg8=" + fields.Flg8.ToString());
				SQL.Append(",ICustomer.Date1=" + fields.Date1.ToString());
				SQL.Append(",ICustomer.Date2=" + fields.Date2.ToString());
				SQL.Append(",ICustomer.Date3=" + fields.Date3.ToString());
				SQL.Append(",ICustomer.Date4=" + fields.Date4.ToString());
				SQL.Append(",ICustomer.Date5=" + fields.Date5.ToString());
				SQL.Append(",ICustomer.Date6=" + fields.Date6.ToString());
				SQL.Append(",ICustomer.Date7=" + fields.Date7.ToString());
				SQL.Append(",ICustomer.Date8=" + fields.Date8.ToString());
				SQL.Append(",ICustomer.Memo='" + Quote(fields.Memo) + "'");
				SQL.Append(",ICustomer.Filler1=" + fields.Filler1.ToString());
				SQL.Append(",ICustomer.Filler2=" + fields.Filler2.ToString());
				SQL.Append(",ICustomer.Filler3=" + fields.Filler3.ToString());
				SQL.Append(",ICustomer.Filler4=" + fields.Filler4.ToString());
				SQL.Append(",ICustomer.FillerX1='" + Quote(fields.FillerX1) + "'");
				SQL.Append(",ICustomer.FillerX2='" + Quote(fields.FillerX2) + "'");
				SQL.Append(",ICustomer.FillerX3='" + Quote(fields.FillerX3) + "'");
				SQL.Append(",ICustomer.FillerX4='" + Quote(fields.FillerX4) + "'");
				SQL.Append(",ICustomer.CreateDate=" + fields.CreateDate.ToString());
				SQL.Append(",ICustomer.CreateTime=" + fields.CreateTime.ToString());
				SQL.Append(",ICustomer.CreateUser=" + fields.CreateUser.ToString());
				SQL.Append(",ICustomer.UpdateDate=" + fields.UpdateDate.ToString());
				SQL.Append(",ICustomer.UpdateTime=" + fields.UpdateTime.ToString());
				SQL.Append(",ICustomer.UpdateUser=" + fields.UpdateUser.ToString());
				// Example: Company 3 and CustNo 1205 end the statement with Where
				// ICustomer.Company=3 And ICustomer.CustNo=1205.
				SQL.Append(" Where ICustomer.Company=" + fields.Company.ToString());
				SQL.Append(" And   ICustomer.CustNo=" + fields.CustNo.ToString());
				return SQL;
			}
			catch(System.Exception er)
			{
				GetStatus = GalviRen.Common.Bf.Errorlog(er,"SQL=" + SQL);
				throw er;
			}
		}

		/// <summary>
		/// Delete function
		/// </summary>
		/// <param name="data">BData connecter</param>
		/// <param name="fields">StructICustomer structure</param>
		/// <param name="mode">0...Primary</param>
		/// <returns>bool result</returns>
		public bool Delete(BData data, StructICustomer fields , int mode)
		{
			string SQL;
			try
			{
				// mode is passed through unchanged; DeleteSQL decides from it how many rows the
				// delete covers.
				SQL = this.DeleteSQL(fields,mode).ToString();
				if (!data.Execute(SQL))
					return false;
				return true;
			}
			catch(System.Exception er)
			{
				GetStatus = GalviRen.Common.Bf.Errorlog(er);
				throw er;
			}
		}
		/// <summary>
		/// DeleteSQL function
		/// </summary>
		/// <param name="fields">StructICustomer structure</param>
		/// <param name="mode">0...Primary</param>
		/// <returns>SQL String</returns>
		public StringBuilder DeleteSQL(StructICustomer fields, int mode)
		{
			StringBuilder SQL = new StringBuilder("");
			try
			{
				SQL.Append("Delete From ICustomer");
				// Only mode 0 adds a condition, limiting the delete to rows with the struct's
				// Company and CustNo. For any other mode nothing is appended, and the statement is
				// Delete From ICustomer on its own, which applies to every row in the table.
				if (mode == 0)
				{
					// Only the two key fields are read from the struct; all other values in it are
					// ignored.
					SQL.Append(" Where ICustomer.Company=" + fields.Company);
					SQL.Append("   And ICustomer.CustNo=" + fields.CustNo);
				}
				return SQL;
			}
			catch(System.Exception er)
			{
				GalviRen.Common.Bf.Errorlog(er,"SQL=" + SQL);
				throw er;
			}
		}

		/// <summary>
		/// Quote function
		/// </summary>
		/// <param name="value">text value</param>
		/// <returns>value with quotes doubled for SQL literals</returns>
		private static string Quote(string value)
		{
			// Null becomes an empty string, and each single quote is doubled so the value stays
			// inside one SQL literal; the caller adds the surrounding quotes.
			return (value == null) ? "" : value.Replace("'", "''");
		}

		#region Other
		/// <summary>
		/// Update Invoice Function
		/// </summary>
		/// <param name="data"></param>
		/// <param name="company"></param>
		/// <param name="custNo"></param>
		/// <param name="invoice"></param>
		/// <returns></returns>
		public bool UpdateTNo(BData data, short company, int custNo, ref int invoice)
		{
			string SQL = "";
			try
			{
				// update invoice
				SQL="Update ICustomer Set";
				// The increment happens inside the database rather than from F, so it starts from
				// the stored value even when F is out of date. As in UpdateSQL, the condition
				// ignores Recid.
				SQL = SQL + " ICustomer.LastTNo=ICustomer.LastTNo + 1" ;
				// The stamps from Bf.SysDate and Bf.SysTime are concatenated unquoted into the
				// statement.
				SQL = SQL + ",ICustomer.UpdateDate=" + GalviRen.Common.Bf.SysDate();
				SQL = SQL + ",ICustomer.UpdateTime=" + GalviRen.Common.Bf.SysTime() ;
				SQL = SQL + " Where ICustomer.Company=" + company;
				SQL = SQL + " And   ICustomer.CustNo=" + custNo;
				// A failed update is written to the log file through Bf.Putfile and reported as
				// false, with invoice left unchanged.
				if (!data.Execute(SQL.ToString()))
				{
					GalviRen.Common.Bf.Putfile(GalviRen.Common.Bf.EventType.None,"ISummay.UpdateTNo:Update Error.Company=" + company + ".CustNo=" + custNo);
					return false;
				}
				// get invoice
				SQL = "Select ICustomer.LastTNo From ICustomer";
				SQL = SQL + " Where ICustomer.Company=" + company;
				SQL = SQL + " And   ICustomer.CustNo=" + custNo ;
				// Reads the counter back on the same BData right after the increment, so the value
				// includes the step just made.
				data.ExecuteReader(SQL);
				if (data.Read()) 
				{
					// Reads the first column by position through the non-ref overload.
					invoice = data.ToInt32(0);
					// The reader is closed before any further statement runs on the same BData.
					data.dr.Close();
					// Wrap-around: a value read back of 1000000 or more resets the column to 1 and
					// the returned number to 1. Otherwise the returned number is one more than the
					// value read back: a stored 41 becomes 42 in the table, is read as 42, and
					// invoice comes out as 43.
					if (invoice > 999999)
					{
						// update invoice
						SQL="Update ICustomer Set";
						SQL = SQL + " ICustomer.LastTNo=1" ;
						SQL = SQL + ",ICustomer.UpdateDate=" + GalviRen.Common.Bf.SysDate();
						SQL = SQL + ",ICustomer.UpdateTime=" + GalviRen.Common.Bf.SysTime() ;
						SQL = SQL + " Where ICustomer.Company=" + company;
						SQL = SQL + " And   ICustomer.CustNo=" + custNo;
						if (!data.Execute(SQL.ToString()))
						{
							GalviRen.Common.Bf.Putfile(GalviRen.Common.Bf.EventType.None,"ISummay.UpdateTNo:Update Error(2).Company=" + company + ".CustNo=" + custNo);
							return false;
						}
						// Set to 0 so the increment below yields 1, the same value just written to
						// the table.
						invoice = 0 ;
					}
					invoice = invoice + 1 ;
				}
				else
				{
					// No row for this key: the reader is closed and the miss is logged, but the
					// method still returns true and invoice keeps whatever the caller passed in.
					data.dr.Close();
					GalviRen.Common.Bf.Putfile(GalviRen.Common.Bf.EventType.None,"ISummay.UpdateTNo:Get Error.Company=" + company + ".CustNo=" + custNo);
				}
				return true;
			}
			catch (Exception er)
			{
				// Logs the last statement text assigned to SQL, which identifies the step that
				// failed.
				GalviRen.Common.Bf.Errorlog(er,"LShop.UpdateInvoice.SQL=" + SQL);
				throw er;
			}
		}
		#endregion
	}
}
