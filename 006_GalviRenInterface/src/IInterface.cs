/*
 * Converts the request and response records of four message types between struct fields and
 * delimited text. Each class keeps one request struct in t and one response struct in h. The
 * ...ToString methods append the base block from CSInterface, then each field followed by
 * Global.SplitChar. The ...ToStruct methods split incoming text on tabs and read the fields back
 * in the same order, passing one cursor index by ref through the base and nested-record parsers; a
 * field missing at the end of the text becomes 0 or "". Any exception is logged through
 * Bf.Errorlog and rethrown.
 */
namespace GalviRen.Interface
{
	using System;
	using System.Text;
	using GalviRen.Common;
	using GalviRen.Data;

	/// <summary>
	/// The request holds Function and a GDateF/GDateT pair; the response holds one ISummary record
	/// and two name strings. t and h are instance fields, so each parse overwrites what an earlier
	/// call left in them.
	/// </summary>
	public class Rx172i : CSInterface {
		public Rx172t t = new Rx172t();
		public Rx172h h = new Rx172h();
		public struct Rx172t{
			public Baset B;
			public int Function;
			public int GDateF;
			public int GDateT;
		}
		public struct Rx172h{
			public Baseh B;
			public ISummary.StructISummary Data;
				//有資料才下面
			public string PName;
			public string PNamex;
		}
		public Rx172i(){
		}
		/// <summary>
		/// The output order Base, Function, GDateF, GDateT must match the positions Rx172tToStruct
		/// reads. Inserting a field in one method means inserting it at the same place in the
		/// other.
		/// </summary>
		public StringBuilder Rx172tToString(){
			ICustomer ic = new ICustomer();
			StringBuilder Srtn = new StringBuilder("");
			try {
				Srtn.Append(BasetToString(t.B));
				Srtn.Append(t.Function.ToString()+Global.SplitChar);
				Srtn.Append(t.GDateF.ToString()+Global.SplitChar);
				Srtn.Append(t.GDateT.ToString()+Global.SplitChar);
				return 	Srtn;
			}
			catch(Exception ex){
				Bf.Errorlog(ex);
				throw ex;
			}
		}
		public void Rx172tToStruct(StringBuilder arrivalData){
			ICustomer ic = new ICustomer();
			try {
				string subString = arrivalData.ToString();
				string []c=subString.Split('\t');
				int i = 0;
				// BasetToStruct consumes the base fields and leaves i at the first field of this
				// message.
				t.B = BasetToStruct( ref c, ref i );
				// Each field reads c[i] and advances i, or becomes 0 when the cursor already sits
				// at the end of the array. For example, text that stops after the base block and
				// "5" yields Function 5, GDateF 0 and GDateT 0. A non-numeric field makes
				// Convert.ToInt32 throw, and the catch logs and rethrows it.
				t.Function = (c.Length == i) ? 0:Convert.ToInt32(c[i++]);
				t.GDateF = (c.Length == i) ? 0:Convert.ToInt32(c[i++]);
				t.GDateT = (c.Length == i) ? 0:Convert.ToInt32(c[i++]);
			}catch(Exception ex){
				Bf.Errorlog(ex);
				throw ex;
			}
		}
		public StringBuilder Rx172hToString(){
			ISummary iss = new ISummary();
			StringBuilder Srtn = new StringBuilder();
			try {
				// Data is written whatever the ResultType is, while Rx172hToStruct reads it back
				// only for a blank or "W" ResultType.
				Srtn.Append(BasehToString(h.B));
				Srtn.Append(iss.FieldsToString(h.Data));
				Srtn.Append(h.PName+Global.SplitChar);	
				Srtn.Append(h.PNamex+Global.SplitChar);
				return 	Srtn;
			}catch(Exception ex){
				Bf.Errorlog(ex);
				throw ex;
			}
		}
		public void Rx172hToStruct(string response) {
			ISummary iss = new ISummary();
			try {
				string subString = response.ToString();
				string []b=subString.Split('\t');
				int j = 0;
				h.B = BasehToStruct( ref b, ref j );
				// The payload is parsed only when the trimmed ResultType is blank or "W". For any
				// other ResultType, Data, PName and PNamex keep whatever values h held before this
				// call.
				if( h.B.ResultType.Trim()=="" || h.B.ResultType.Trim()=="W"){
					// StringToFields receives the whole response text plus the shared cursor by
					// ref. The reads of b that follow continue from the index it leaves in j.
					h.Data = iss.StringToFields( response.ToString(), ref j );						
					h.PName = (b.Length == j) ? "":b[j++];		
					h.PNamex = (b.Length == j) ? "":b[j++];
				}
			}catch(Exception ex){
				Bf.Errorlog(ex);
				throw ex;
			}
		}
	}
	/// <summary>
	/// The request carries a counted list of ITable records, and the response holds only the base
	/// block.
	/// </summary>
	public class Mx200i : CSInterface {
		public Mx200t t = new Mx200t();
		public Mx200h h = new Mx200h();
		public struct Mx200t{
			public Baset B;
			public int Count;
			public ITable.StructITable[] Detail;
		}
		public struct Mx200h{
			public Baseh B;
		}
		public Mx200i(){
		}
		public StringBuilder Mx200tToString(){
			StringBuilder Srtn = new StringBuilder("");
			ITable it = new ITable();
			try {
				Srtn.Append(BasetToString(t.B));
				// Count is written before the records and drives the loop, so Detail must hold at
				// least Count entries or indexing throws IndexOutOfRangeException.
				Srtn.Append((t.Count).ToString()+Global.SplitChar);
				for(int i=0;i<t.Count;i++){
					Srtn.Append(it.FieldsToString(t.Detail[i]));
				}
				return 	Srtn;
			}
			catch(Exception ex){
				Bf.Errorlog(ex);
				throw ex;
			}
		}
		public void Mx200tToStruct(StringBuilder arrivalData){
			ITable it = new ITable();
			try {
				string subString = arrivalData.ToString();
				string []b=subString.Split('\t');
				int i = 0;
				t.B = BasetToStruct( ref b, ref i );
				t.Count = (b.Length == i) ? 0:Convert.ToInt32(b[i++]);
				// A negative Count, or one larger than the number of fields left, is rejected
				// before the array is allocated. For example, with 8 fields and the cursor at 6
				// after reading Count, a Count of 3 exceeds the 2 remaining fields and throws
				// FormatException. The guard assumes each record takes at least one field.
				if(t.Count < 0 || t.Count > b.Length - i){
					throw new FormatException("Count does not match the number of fields in the message.");
				}
				t.Detail = new ITable.StructITable[t.Count];
				for(int j=0;j<t.Count;j++)
				{
					// Each record parse starts from the full arrivalData text but advances the
					// shared i, so the records are read back to back.
					t.Detail[j] = it.StringToFields(arrivalData.ToString(), ref i);
				}
			}catch(Exception ex){
				Bf.Errorlog(ex);
				throw ex;
			}
		}
		public StringBuilder Mx200hToString(){
			StringBuilder Srtn = new StringBuilder();
			try {
				Srtn.Append(BasehToString(h.B));		
				return 	Srtn;
			}catch(Exception ex){
				Bf.Errorlog(ex);
				throw ex;
			}
		}
		/// <summary>
		/// Nothing follows the base block in this response, so only h.B changes. The method returns
		/// a copy of h, because Mx200h is a struct.
		/// </summary>
		public Mx200h Mx200hToStruct(string response) {
			try {
				string subString = response;
				string []c=subString.Split('\t');
				int i = 0;
				h.B = BasehToStruct( ref c, ref i );
				if( h.B.ResultType.Trim()=="" || h.B.ResultType.Trim()=="W"){
				}
			}catch(Exception ex){
				Bf.Errorlog(ex);
				throw ex;
			}
			return h;
		}
	}
	/// <summary>
	/// The request carries table, order, reservation, arrival-count and time-limit fields. The
	/// response carries a counted list of Query strings, followed by the old and new floor and
	/// table positions.
	/// </summary>
	public class Mx220i : CSInterface {
		public Mx220t t = new Mx220t();
		public Mx220h h = new Mx220h();
		public struct Mx220t{
			public Baset B;
			public short Mode;
			public short Company;
			public short Shop;
			public short FloorNo;
			public string TableNo;
			public short Status;
			public int OrderNo;
			public int ReserveNo;
			public int ReserveDate;
			public int ReserveTime;
			public int ComingDate;
			public int ComingTime;
			public short ComingAdultM;
			public short ComingAdultW;
			public short ComingChildM;
			public short ComingChildW;
			public short Age;
			public short Client;
			public int LimitDate;
			public int LimitTime;
			public short OldFloorNo;
			public string OldTableNo;
			public short OldUsing;
		}
		public struct Mx220h{
			public Baseh B;
			public int Count;
			public string[] Query;
				//有資料才下面
			public short Company;
			public short Shop;
			public int OrderNo;
			public short OldFloorNo;
			public string OldTableNo;
			public short NewFloorNo;
			public string NewTableNo;
			public int NewAreaNo;
		}
		public Mx220i(){
		}
		/// <summary>
		/// Writes 23 fields after the base block, in the exact order Mx220tToStruct reads them.
		/// </summary>
		public StringBuilder Mx220tToString(){
			StringBuilder Srtn = new StringBuilder("");
			ITable it = new ITable();
			try {
				Srtn.Append(BasetToString(t.B));
				Srtn.Append(t.Mode.ToString()+Global.SplitChar);
				Srtn.Append(t.Company.ToString()+Global.SplitChar);
				Srtn.Append(t.Shop.ToString()+Global.SplitChar);
				Srtn.Append(t.FloorNo.ToString()+Global.SplitChar);
				Srtn.Append(t.TableNo+Global.SplitChar);
				Srtn.Append(t.Status.ToString()+Global.SplitChar);
				Srtn.Append(t.OrderNo.ToString()+Global.SplitChar);
				Srtn.Append(t.ReserveNo.ToString()+Global.SplitChar);
				Srtn.Append(t.ReserveDate.ToString()+Global.SplitChar);
				Srtn.Append(t.ReserveTime.ToString()+Global.SplitChar);
				Srtn.Append(t.ComingDate.ToString()+Global.SplitChar);
				Srtn.Append(t.ComingTime.ToString()+Global.SplitChar);
				Srtn.Append(t.ComingAdultM.ToString()+Global.SplitChar);
				Srtn.Append(t.ComingAdultW.ToString()+Global.SplitChar);
				Srtn.Append(t.ComingChildM.ToString()+Global.SplitChar);
				Srtn.Append(t.ComingChildW.ToString()+Global.SplitChar);
				Srtn.Append(t.Age.ToString()+Global.SplitChar);
				Srtn.Append(t.Client.ToString()+Global.SplitChar);
				Srtn.Append(t.LimitDate.ToString()+Global.SplitChar);
				Srtn.Append(t.LimitTime.ToString()+Global.SplitChar);
				Srtn.Append(t.OldFloorNo.ToString()+Global.SplitChar);
				Srtn.Append(t.OldTableNo+Global.SplitChar);
				Srtn.Append(t.OldUsing.ToString()+Global.SplitChar);
				return 	Srtn;
			}
			catch(Exception ex){
				Bf.Errorlog(ex);
				throw ex;
			}
		}
		public void Mx220tToStruct(StringBuilder arrivalData){
			ITable it = new ITable();
			try {
				string subString = arrivalData.ToString();
				string []c=subString.Split('\t');
				int i = 0;
				t.B = BasetToStruct( ref c, ref i );
				// The short fields go through Convert.ToInt16, which throws OverflowException
				// outside -32768..32767; the catch logs and rethrows it. TableNo and OldTableNo
				// are kept as raw strings and become "" when missing.
				t.Mode = (c.Length == i) ? (short)0:Convert.ToInt16(c[i++]);
				t.Company = (c.Length == i) ? (short)0:Convert.ToInt16(c[i++]);
				t.Shop = (c.Length == i) ? (short)0:Convert.ToInt16(c[i++]);
				t.FloorNo = (c.Length == i) ? (short)0:Convert.ToInt16(c[i++]);
				t.TableNo = (c.Length == i) ? "":c[i++];
				t.Status = (c.Length == i) ? (short)0:Convert.ToInt16(c[i++]);
				t.OrderNo = (c.Length == i) ? 0:Convert.ToInt32(c[i++]);
				t.ReserveNo = (c.Length == i) ? 0:Convert.ToInt32(c[i++]);
				t.ReserveDate = (c.Length == i) ? 0:Convert.ToInt32(c[i++]);
				t.ReserveTime = (c.Length == i) ? 0:Convert.ToInt32(c[i++]);
				t.ComingDate = (c.Length == i) ? 0:Convert.ToInt32(c[i++]);
				t.ComingTime = (c.Length == i) ? 0:Convert.ToInt32(c[i++]);
				t.ComingAdultM = (c.Length == i) ? (short)0:Convert.ToInt16(c[i++]);
				t.ComingAdultW = (c.Length == i) ? (short)0:Convert.ToInt16(c[i++]);
				t.ComingChildM = (c.Length == i) ? (short)0:Convert.ToInt16(c[i++]);
				t.ComingChildW = (c.Length == i) ? (short)0:Convert.ToInt16(c[i++]);
				t.Age = (c.Length == i) ? (short)0:Convert.ToInt16(c[i++]);
				t.Client = (c.Length == i) ? (short)0:Convert.ToInt16(c[i++]);
				t.LimitDate = (c.Length == i) ? 0:Convert.ToInt32(c[i++]);
				t.LimitTime = (c.Length == i) ? 0:Convert.ToInt32(c[i++]);
				t.OldFloorNo = (c.Length == i) ? (short)0:Convert.ToInt16(c[i++]);
				t.OldTableNo = (c.Length == i) ? "":c[i++];
				t.OldUsing = (c.Length == i) ? (short)0:Convert.ToInt16(c[i++]);
			}catch(Exception ex){
				Bf.Errorlog(ex);
				throw ex;
			}
		}
		public StringBuilder Mx220hToString(){
			StringBuilder Srtn = new StringBuilder();
			ITable it = new ITable();
			try {
				Srtn.Append(BasehToString(h.B));
				// Query must hold at least Count strings. With Count 0 the loop never touches
				// Query, so it may be null.
				Srtn.Append(h.Count.ToString()+Global.SplitChar);
				for(int i=0;i<h.Count;i++){
					Srtn.Append(h.Query[i]+Global.SplitChar);
				}
				Srtn.Append(h.Company.ToString()+Global.SplitChar);
				Srtn.Append(h.Shop.ToString()+Global.SplitChar);
				Srtn.Append(h.OrderNo.ToString()+Global.SplitChar);
				Srtn.Append(h.OldFloorNo.ToString()+Global.SplitChar);
				Srtn.Append(h.OldTableNo+Global.SplitChar);
				Srtn.Append(h.NewFloorNo.ToString()+Global.SplitChar);
				Srtn.Append(h.NewTableNo+Global.SplitChar);
				Srtn.Append(h.NewAreaNo.ToString()+Global.SplitChar);
				return 	Srtn;
			}
			catch(Exception ex){
				Bf.Errorlog(ex);
				throw ex;
			}
		}
		public Mx220h Mx220hToStruct(string response) {
			ITable it = new ITable();
			try {
				string subString = response;
				string []b=subString.Split('\t');
				int i = 0;
				h.B = BasehToStruct( ref b, ref i );
				// For a ResultType other than blank or "W", Count, Query and the position fields
				// keep the values h held from earlier.
				if( h.B.ResultType.Trim()=="" || h.B.ResultType.Trim()=="W"){
					h.Count = (b.Length == i) ? 0:Convert.ToInt32(b[i++]);
					// Because this guard keeps Count within the remaining fields, the "" fallback
					// inside the Query loop is never reached. The fields after the list still fall
					// back to 0 or "" when the text ends early.
					if(h.Count < 0 || h.Count > b.Length - i){
						throw new FormatException("Count does not match the number of fields in the message.");
					}
					h.Query = new string[h.Count];
					for(int j=0;j<h.Count;j++){
						h.Query[j] = (b.Length == i) ? "":b[i++];
					}		
					h.Company = (b.Length == i) ? (short)0:Convert.ToInt16(b[i++]);
					h.Shop = (b.Length == i) ? (short)0:Convert.ToInt16(b[i++]);
					h.OrderNo = (b.Length == i) ? 0:Convert.ToInt32(b[i++]);
					h.OldFloorNo = (b.Length == i) ? (short)0:Convert.ToInt16(b[i++]);
					h.OldTableNo = (b.Length == i) ? "":b[i++];
					h.NewFloorNo = (b.Length == i) ? (short)0:Convert.ToInt16(b[i++]);
					h.NewTableNo = (b.Length == i) ? "":b[i++];
					h.NewAreaNo = (b.Length == i) ? 0:Convert.ToInt32(b[i++]);
				}
				// The parsed values stay in h and are also returned as a struct copy.
				return h;
			}catch(Exception ex){
				Bf.Errorlog(ex);
				throw ex;
			}
		}
	}
	/// <summary>
	/// The request and the response share one layout after their base blocks: Mode, Company, Shop
	/// and FloorNo, followed by a TableCount-prefixed list of integer table numbers.
	/// </summary>
	public class Mx230i : CSInterface {
		public Mx230t t = new Mx230t();
		public Mx230h h = new Mx230h();
		public struct Mx230t{
			public Baset B;
			public short Mode;
			public short Company;
			public short Shop;
			public short FloorNo;
			public int TableCount;
			public int[] TableNo;
		}
		public struct Mx230h{
			public Baseh B;
			public short Mode;
			public short Company;
			public short Shop;
			public short FloorNo;
			public int TableCount;
			public int[] TableNo;
		}
		public Mx230i(){
		}
		public StringBuilder Mx230tToString(){
			StringBuilder Srtn = new StringBuilder("");
			ITable it = new ITable();
			try {
				Srtn.Append(BasetToString(t.B));
				Srtn.Append(t.Mode.ToString()+Global.SplitChar);
				Srtn.Append(t.Company.ToString()+Global.SplitChar);
				Srtn.Append(t.Shop.ToString()+Global.SplitChar);
				Srtn.Append(t.FloorNo.ToString()+Global.SplitChar);
				Srtn.Append(t.TableCount.ToString()+Global.SplitChar);
				// TableNo must hold at least TableCount entries. A TableCount of 0 writes the
				// count alone.
				for(int i=0;i<t.TableCount;i++){
					Srtn.Append(t.TableNo[i].ToString()+Global.SplitChar);
				}
				return 	Srtn;
			}
			catch(Exception ex){
				Bf.Errorlog(ex);
				throw ex;
			}
		}
		public void Mx230tToStruct(StringBuilder arrivalData){
			ITable it = new ITable();
			try {
				string subString = arrivalData.ToString();
				string []c=subString.Split('\t');
				int i = 0;
				t.B = BasetToStruct( ref c, ref i );
				t.Mode = (c.Length == i) ? (short)0:Convert.ToInt16(c[i++]);
				t.Company = (c.Length == i) ? (short)0:Convert.ToInt16(c[i++]);
				t.Shop = (c.Length == i) ? (short)0:Convert.ToInt16(c[i++]);
				t.FloorNo = (c.Length == i) ? (short)0:Convert.ToInt16(c[i++]);
				t.TableCount = (c.Length == i) ? 0:Convert.ToInt32(c[i++]);
				// For example, with 10 fields and the cursor at 9 after reading TableCount, a
				// count of 2 exceeds the single remaining field and throws FormatException. A
				// count of 1 passes and reads index 9.
				if(t.TableCount < 0 || t.TableCount > c.Length - i){
					throw new FormatException("TableCount does not match the number of fields in the message.");
				}
				t.TableNo = new int[t.TableCount];
				for(int j=0;j<t.TableCount;j++){
					// The guard above keeps the cursor short of the array end inside this loop, so
					// each entry is converted from text and the 0 fallback does not apply.
					t.TableNo[j] = (c.Length == i) ? 0:Convert.ToInt32(c[i++]);
				}
			}catch(Exception ex){
				Bf.Errorlog(ex);
				throw ex;
			}
		}
		public StringBuilder Mx230hToString(){
			StringBuilder Srtn = new StringBuilder();
			ITable it = new ITable();
			try {
				Srtn.Append(BasehToString(h.B));
				Srtn.Append(h.Mode.ToString()+Global.SplitChar);
				Srtn.Append(h.Company.ToString()+Global.SplitChar);
				Srtn.Append(h.Shop.ToString()+Global.SplitChar);
				Srtn.Append(h.FloorNo.ToString()+Global.SplitChar);
				Srtn.Append(h.TableCount.ToString()+Global.SplitChar);
				for(int i=0;i<h.TableCount;i++){
					Srtn.Append(h.TableNo[i].ToString()+Global.SplitChar);
				}
				return 	Srtn;
			}
			catch(Exception ex){
				Bf.Errorlog(ex);
				throw ex;
			}
		}
		public Mx230h Mx230hToStruct(string response) {
			ITable it = new ITable();
			try {
				string subString = response;
				string []b=subString.Split('\t');
				int i = 0;
				h.B = BasehToStruct( ref b, ref i );
				// Mode through TableNo are read only for a blank or "W" ResultType; otherwise they
				// keep earlier values.
				if( h.B.ResultType.Trim()=="" || h.B.ResultType.Trim()=="W"){
					h.Mode = (b.Length == i) ? (short)0:Convert.ToInt16(b[i++]);
					h.Company = (b.Length == i) ? (short)0:Convert.ToInt16(b[i++]);
					h.Shop = (b.Length == i) ? (short)0:Convert.ToInt16(b[i++]);
					h.FloorNo = (b.Length == i) ? (short)0:Convert.ToInt16(b[i++]);
					h.TableCount = (b.Length == i) ? 0:Convert.ToInt32(b[i++]);
					// The same range check as in the request parser. It also rejects a negative
					// count before new int[] would throw on it.
					if(h.TableCount < 0 || h.TableCount > b.Length - i){
						throw new FormatException("TableCount does not match the number of fields in the message.");
					}
					h.TableNo = new int[h.TableCount];
					for(int j=0;j<h.TableCount;j++){
						h.TableNo[j] = (b.Length == i) ? 0:Convert.ToInt32(b[i++]);
					}
				}
				// Returns a copy of h, which keeps the parsed values for later calls such as
				// Mx230hToString.
				return h;
			}catch(Exception ex){
				Bf.Errorlog(ex);
				throw ex;
			}
		}
	}
}
