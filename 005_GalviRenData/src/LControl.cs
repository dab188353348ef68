/*
 * Reads and writes rows of the LControl table, either straight from the database or from a static
 * in-memory copy. Each instance holds one current record in F: Get, GetArray, StringToFields and
 * StructInitialize fill it, while FieldsToString, Insert and Update read from it. Load must run
 * before the cache is used; it copies the whole table into ArrayList and only then sets
 * ArrayUsing, which makes Get(company, key1, key2) search memory instead of the database. A
 * database row is mapped onto StructLControl by column order, and the tab-split text form and the
 * Insert statement follow the same field order.
 */
using System.Data.SqlClient;
using System.Text;
using System;
using GalviRen.Common;

namespace GalviRen.Data
{
	/// <summary>
	/// Every data method works on the single record F, so a caller loads or fills F first and then
	/// saves or serializes it.
	/// </summary>
	public class LControl
	{
		#region Load, Initialize, DataToStruct, StringToFields, FieldsToString

		/// <summary>
		/// Current record, shared by all instance methods; a failed lookup leaves it reset to the
		/// searched keys with every other field zero or empty.
		/// </summary>
		public LControl.StructLControl F = new LControl.StructLControl();
		/// <summary>
		/// Result of the last operation; lookups set it true only when a row was found.
		/// </summary>
		public bool GetStatus = false;

		public LControl()
		{
		}

		/// <summary>
		/// Doubles each single quote so the value can sit inside a quoted SQL literal, e.g. O'Neil
		/// becomes O''Neil; null becomes an empty string.
		/// </summary>
		private static string SqlText(string value)
		{
			return value == null ? "" : value.Replace("'", "''");
		}

		/// <summary>
		/// Looks up one row by Company, Key1 and Key2 on the caller's open connection, only among
		/// rows whose Recid is 0.
		/// </summary>
		public bool Get(BData data
			, short company
			, short key1
			, string key2
			)
		{
			try
			{
				string Sql = "Select * From LControl"
					+ " Where Company=" + company
					+ " and Key1=" + key1
					+ " and Key2='" + SqlText(key2) + "'"
					+ " and Recid=0"
					;
				// Only the first returned row is read; any further matches are ignored.
				data.ExecuteReader(Sql);
				if (data.Read())
				{
					F = DataToStruct(data);
					GetStatus = true;
				}
				else
				{
					// On a miss F is reset so it holds the searched keys, ready to be filled in
					// and passed to Insert.
					GetStatus = StructInitialize(company, key1, key2);
					GetStatus = false;
				}
			}
			catch (Exception ex)
			{
				GetStatus = Bf.Errorlog(ex);
				throw ex;
			}
			finally
			{
				// The reader is closed on every path, but the connection stays open because the
				// caller owns it.
				data.dr.Close();
			}
			return (GetStatus);
		}

		/// <summary>
		/// Chooses the source: the static cache once Load has finished, otherwise a connection of
		/// its own that is closed after the lookup.
		/// </summary>
		public bool Get(short company
			, short key1
			, string key2
			)
		{
			try
			{
				if (ArrayUsing == true)
				{
					return (GetArray(company, key1, key2));
				}

				BData data = new BData();

				bool Status = Get(data, company, key1, key2);
				data.Close();
				return Status;

			}
			catch (Exception ex)
			{
				GetStatus = Bf.Errorlog(ex);
				throw ex;
			}
		}

		/// <summary>
		/// Linear scan of the first ArrayIndex cached rows. Company and Key1 must match exactly,
		/// while Key2 is compared after upper-casing both sides, so "abc" finds a cached "ABC". The
		/// database lookup compares Key2 in SQL instead.
		/// </summary>
		public bool GetArray(short company
			, short key1
			, string key2
			)
		{

			try
			{
				GetStatus = true;

				// Only the first ArrayIndex slots are searched, since they are the ones Load
				// actually filled.
				for (int i = 0; i < ArrayIndex; i++)
				{
					if (ArrayList[i].Company == company
						&& ArrayList[i].Key1 == key1
						&& ArrayList[i].Key2.ToUpper() == key2.ToUpper()
						)
					{
						F = ArrayList[i];
						return (GetStatus = true);
					}
				}
				// No match resets F to the searched keys and returns false, the same as a database
				// miss.
				GetStatus = StructInitialize(company, key1, key2);
			}
			catch (Exception ex)
			{
				GetStatus = Bf.Errorlog(ex);
				throw ex;
			}

			return (GetStatus);
		}

		/// <summary>
		/// Static cache shared by every instance, sized to the row count Load read.
		/// </summary>
		public static StructLControl[] ArrayList = null;
		/// <summary>
		/// True only after Load has filled the cache completely; Get(company, key1, key2) branches
		/// on it.
		/// </summary>
		static public bool ArrayUsing = false;
		/// <summary>
		/// Number of rows Load stored, and so the search bound for GetArray.
		/// </summary>
		static public int ArrayIndex = 0;
		/// <summary>
		/// Copies the whole table into the static cache. It first counts the rows to size the
		/// array, then reads them ordered by Company, Key1 and Key2. An empty table returns false
		/// and leaves any earlier cache unchanged. The return value is GetStatus, which
		/// DataToStruct sets true for each row it reads.
		/// </summary>
		public bool Load()
		{

			BData data = new BData();
			int ArrayCount = 0;
			try
			{
				Bf.Putfile(Bf.EventType.Status, "Memory Loading Start.(LControl)");
				// The count is read on a first query and the connection closed before the row
				// query reuses the same BData object.
				data.ExecuteReader("Select Count(*) From LControl");
				if (data.Read()) ArrayCount = data.ToInt32(0);
				data.Close();

				if (ArrayCount == 0)
				{
					return false;
				}
				ArrayList = new StructLControl[ArrayCount];
				// Lookups fall back to the database while the array is being refilled, because
				// ArrayUsing stays false until every row is stored.
				ArrayUsing = false;
				ArrayIndex = 0;
				
				string Sql = "Select * From LControl"
					+ " Order by Company, Key1, Key2"
					;
				data.ExecuteReader(Sql);
				while (data.Read())
				{
					ArrayList[ArrayIndex] = DataToStruct(data);
					ArrayIndex++;
				}
				ArrayUsing = true;
				Bf.Putfile(Bf.EventType.Status, "Memory Loading Normal Terminated.(LControl Count=" + ArrayIndex.ToString() + ")");
			}
			catch (Exception ex)
			{
				// A failure is logged rather than rethrown, and ArrayUsing stays false, so later
				// lookups keep using the database.
				Bf.Errorlog(ex);
				Bf.Putfile(Bf.EventType.Abnormal, "Memory Loading Abnormal Terminated.(LControl)");
				GetStatus = false;
			}
			finally
			{
				data.Close();
			}
			return GetStatus;
		}
		
		/// <summary>
		/// Maps the reader's current row onto a new struct and returns it; the local F shadows the
		/// field, so the instance's current record is not changed here.
		/// </summary>
		public StructLControl DataToStruct(BData data)
		{
			StructLControl F = new StructLControl();
			// Column position shared by every reader call. Because the query is Select *, the
			// assignment order below must follow the table's column order.
			int num = 0;

			try
			{
				F.Recid = data.ToInt16(ref num);
				F.Company = data.ToInt16(ref num);
				F.Key1 = data.ToInt16(ref num);
				F.Key2 = data.ToString(ref num);
				F.Memo = data.ToString(ref num);
				F.Data1 = data.ToInt32(ref num);
				F.Data2 = data.ToInt32(ref num);
				F.Data3 = data.ToInt32(ref num);
				F.Data4 = data.ToInt32(ref num);
				F.Data5 = data.ToInt32(ref num);
				F.Data6 = data.ToInt32(ref num);
				F.Data7 = data.ToInt32(ref num);
				F.Data8 = data.ToInt32(ref num);
				F.Data9 = data.ToInt32(ref num);
				F.Data10 = data.ToInt32(ref num);
				F.Data11 = data.ToInt32(ref num);
				F.Data12 = data.ToInt32(ref num);
				F.Data13 = data.ToInt32(ref num);
				F.Data14 = data.ToInt32(ref num);
				F.Data15 = data.ToInt32(ref num);
				F.Data16 = data.ToInt32(ref num);
				F.Data17 = data.ToInt32(ref num);
				F.Data18 = data.ToInt32(ref num);
				F.Data19 = data.ToInt32(ref num);
				F.Data20 = data.ToInt32(ref num);
				F.Data21 = data.ToInt32(ref num);
				F.Data22 = data.ToInt32(ref num);
				F.Data23 = data.ToInt32(ref num);
				F.Data24 = data.ToInt32(ref num);
				F.CreateDate = data.ToInt32(ref num);
				F.CreateTime = data.ToInt32(ref num);
				F.CreateUser = data.ToInt32(ref num);
				F.UpdateDate = data.ToInt32(ref num);
				F.UpdateTime = data.ToInt32(ref num);
				F.UpdateUser = data.ToInt32(ref num);
				GetStatus = true;
			}
			catch (Exception ex)
			{
				// The log names the column at position num, which points near the column whose
				// conversion failed.
				GetStatus = Bf.Errorlog(ex, "Data F=" + data.dr.GetName(num) + ".Index=" + num.ToString());
				throw ex;
			}
			return F;
		}

		/// <summary>
		/// Fills F from tab-separated text in the same field order as the struct. Missing trailing
		/// fields default to 0 or an empty string, e.g. "5\t1\t2" sets Recid 5, Company 1 and Key1
		/// 2 and clears everything else. A non-numeric field throws a conversion error, and so does
		/// an empty response, because its single empty element is converted as Recid.
		/// </summary>
		public bool StringToFields(string response)
		{
			int index = 0;
			try
			{
				string[] stringArray = response.Split('\t');
				// index moves forward only when a field exists, so once the array runs out every
				// later field takes its default. Because index++ happens before the conversion
				// runs, a failing field is logged with an index one past its own position.
				F.Recid = (stringArray.Length == index ? (short)0 : Convert.ToInt16(stringArray[index++]));
				F.Company = (stringArray.Length == index ? (short)0 : Convert.ToInt16(stringArray[index++]));
				F.Key1 = (stringArray.Length == index ? (short)0 : Convert.ToInt16(stringArray[index++]));
				F.Key2 = (stringArray.Length == index ? "" : Convert.ToString(stringArray[index++].ToString()));
				F.Memo = (stringArray.Length == index ? "" : Convert.ToString(stringArray[index++].ToString()));
				F.Data1 = (stringArray.Length == index ? 0 : Convert.ToInt32(stringArray[index++]));
				F.Data2 = (stringArray.Length == index ? 0 : Convert.ToInt32(stringArray[index++]));
				F.Data3 = (stringArray.Length == index ? 0 : Convert.ToInt32(stringArray[index++]));
				F.Data4 = (stringArray.Length == index ? 0 : Convert.ToInt32(stringArray[index++]));
				F.Data5 = (stringArray.Length == index ? 0 : Convert.ToInt32(stringArray[index++]));
				F.Data6 = (stringArray.Length == index ? 0 : Convert.ToInt32(stringArray[index++]));
				F.Data7 = (stringArray.Length == index ? 0 : Convert.ToInt32(stringArray[index++]));
				F.Data8 = (stringArray.Length == index ? 0 : Convert.ToInt32(stringArray[index++]));
				F.Data9 = (stringArray.Length == index ? 0 : Convert.ToInt32(stringArray[index++]));
				F.Data10 = (stringArray.Length == index ? 0 : Convert.ToInt32(stringArray[index++]));
				F.Data11 = (stringArray.Length == index ? 0 : Convert.ToInt32(stringArray[index++]));
				F.Data12 = (stringArray.Length == index ? 0 : Convert.ToInt32(stringArray[index++]));
				F.Data13 = (stringArray.Length == index ? 0 : Convert.ToInt32(stringArray[index++]));
				F.Data14 = (stringArray.Length == index ? 0 : Convert.ToInt32(stringArray[index++]));
				F.Data15 = (stringArray.Length == index ? 0 : Convert.ToInt32(stringArray[index++]));
				F.Data16 = (stringArray.Length == index ? 0 : Convert.ToInt32(stringArray[index++]));
				F.Data17 = (stringArray.Length == index ? 0 : Convert.ToInt32(stringArray[index++]));
				F.Data18 = (stringArray.Length == index ? 0 : Convert.ToInt32(stringArray[index++]));
				F.Data19 = (stringArray.Length == index ? 0 : Convert.ToInt32(stringArray[index++]));
				F.Data20 = (stringArray.Length == index ? 0 : Convert.ToInt32(stringArray[index++]));
				F.Data21 = (stringArray.Length == index ? 0 : Convert.ToInt32(stringArray[index++]));
				F.Data22 = (stringArray.Length == index ? 0 : Convert.ToInt32(stringArray[index++]));
				F.Data23 = (stringArray.Length == index ? 0 : Convert.ToInt32(stringArray[index++]));
				F.Data24 = (stringArray.Length == index ? 0 : Convert.ToInt32(stringArray[index++]));
				F.CreateDate = (stringArray.Length == index ? 0 : Convert.ToInt32(stringArray[index++]));
				F.CreateTime = (stringArray.Length == index ? 0 : Convert.ToInt32(stringArray[index++]));
				F.CreateUser = (stringArray.Length == index ? 0 : Convert.ToInt32(stringArray[index++]));
				F.UpdateDate = (stringArray.Length == index ? 0 : Convert.ToInt32(stringArray[index++]));
				F.UpdateTime = (stringArray.Length == index ? 0 : Convert.ToInt32(stringArray[index++]));
				F.UpdateUser = (stringArray.Length == index ? 0 : Convert.ToInt32(stringArray[index++]));
				return (GetStatus = true);
			}
			catch (Exception ex)
			{
				GetStatus = Bf.Errorlog(ex, "Index=" + index.ToString());
				throw ex;
			}
		}

		/// <summary>
		/// One LControl row: Recid, the three key parts, a memo, twenty-four integer data slots,
		/// and create and update stamps stored as integers.
		/// </summary>
		public struct StructLControl
		{
			public short Recid;
			public short Company;
			public short Key1;
			public string Key2;
			public string Memo;
			public int Data1;
			public int Data2;
			public int Data3;
			public int Data4;
			public int Data5;
			public int Data6;
			public int Data7;
			public int Data8;
			public int Data9;
			public int Data10;
			public int Data11;
			public int Data12;
			public int Data13;
			public int Data14;
			public int Data15;
			public int Data16;
			public int Data17;
			public int Data18;
			public int Data19;
			public int Data20;
			public int Data21;
			public int Data22;
			public int Data23;
			public int Data24;
			public int CreateDate;
			public int CreateTime;
			public int CreateUser;
			public int UpdateDate;
			public int UpdateTime;
			public int UpdateUser;
		}

		/// <summary>
		/// Serializes F in struct order, with Global.SplitChar appended after every field,
		/// including the last one.
		/// </summary>
		public StringBuilder FieldsToString()
		{
			StringBuilder strBuilder = new StringBuilder("");
			try
			{
				strBuilder.Append(F.Recid.ToString() + Global.SplitChar);
				strBuilder.Append(F.Company.ToString() + Global.SplitChar);
				strBuilder.Append(F.Key1.ToString() + Global.SplitChar);
				strBuilder.Append(F.Key2 + Global.SplitChar);
				strBuilder.Append(F.Memo + Global.SplitChar);
				strBuilder.Append(F.Data1.ToString() + Global.SplitChar);
				strBuilder.Append(F.Data2.ToString() + Global.SplitChar);
				strBuilder.Append(F.Data3.ToString() + Global.SplitChar);
				strBuilder.Append(F.Data4.ToString() + Global.SplitChar);
				strBuilder.Append(F.Data5.ToString() + Global.SplitChar);
				strBuilder.Append(F.Data6.ToString() + Global.SplitChar);
				strBuilder.Append(F.Data7.ToString() + Global.SplitChar);
				strBuilder.Append(F.Data8.ToString() + Global.SplitChar);
				strBuilder.Append(F.Data9.ToString() + Global.SplitChar);
				strBuilder.Append(F.Data10.ToString() + Global.SplitChar);
				strBuilder.Append(F.Data11.ToString() + Global.SplitChar);
				strBuilder.Append(F.Data12.ToString() + Global.SplitChar);
				strBuilder.Append(F.Data13.ToString() + Global.SplitChar);
				strBuilder.Append(F.Data14.ToString() + Global.SplitChar);
				strBuilder.Append(F.Data15.ToString() + Global.SplitChar);
				strBuilder.Append(F.Data16.ToString() + Global.SplitChar);
				strBuilder.Append(F.Data17.ToString() + Global.SplitChar);
				strBuilder.Append(F.Data18.ToString() + Global.SplitChar);
				strBuilder.Append(F.Data19.ToString() + Global.SplitChar);
				strBuilder.Append(F.Data20.ToString() + Global.SplitChar);
				strBuilder.Append(F.Data21.ToString() + Global.SplitChar);
				strBuilder.Append(F.Data22.ToString() + Global.SplitChar);
				strBuilder.Append(F.Data23.ToString() + Global.SplitChar);
				strBuilder.Append(F.Data24.ToString() + Global.SplitChar);
				strBuilder.Append(F.CreateDate.ToString() + Global.SplitChar);
				strBuilder.Append(F.CreateTime.ToString() + Global.SplitChar);
				strBuilder.Append(F.CreateUser.ToString() + Global.SplitChar);
				strBuilder.Append(F.UpdateDate.ToString() + Global.SplitChar);
				strBuilder.Append(F.UpdateTime.ToString() + Global.SplitChar);
				strBuilder.Append(F.UpdateUser.ToString() + Global.SplitChar);
				return strBuilder;
			}
			catch (Exception ex)
			{
				GetStatus = Bf.Errorlog(ex);
				throw ex;

			}
		}

		/// <summary>
		/// Resets F to the given keys and zero or empty values. It always returns false and sets
		/// GetStatus false, so callers can use its result as the not-found status.
		/// </summary>
		public bool StructInitialize(short company
			, short key1
			, string key2
			)
		{
			try
			{
				F.Recid = 0;
				F.Company = company;
				F.Key1 = key1;
				F.Key2 = key2;
				F.Memo = "";
				F.Data1 = 0;
				F.Data2 = 0;
				F.Data3 = 0;
				F.Data4 = 0;
				F.Data5 = 0;
				F.Data6 = 0;
				F.Data7 = 0;
				F.Data8 = 0;
				F.Data9 = 0;
				F.Data10 = 0;
				F.Data11 = 0;
				F.Data12 = 0;
				F.Data13 = 0;
				F.Data14 = 0;
				F.Data15 = 0;
				F.Data16 = 0;
				F.Data17 = 0;
				F.Data18 = 0;
				F.Data19 = 0;
				F.Data20 = 0;
				F.Data21 = 0;
				F.Data22 = 0;
				F.Data23 = 0;
				F.Data24 = 0;
				F.CreateDate = 0;
				F.CreateTime = 0;
				F.CreateUser = 0;
				F.UpdateDate = 0;
				F.UpdateTime = 0;
				F.UpdateUser = 0;

				return GetStatus = false;
			}

			catch (Exception ex)
			{
				GetStatus = Bf.Errorlog(ex);
				throw ex;
			}
		}
		#endregion Load

        #region Insert, Update

        /// <summary>
        /// Builds a positional Insert, so the value order must match the table's column order, the
        /// same order DataToStruct reads. The text fields are escaped with SqlText, and the result
        /// of data.Execute is returned.
        /// </summary>
        public bool Insert(BData data)
        {
            StringBuilder strSql = new StringBuilder("");
            try
            {
                strSql.Append("Insert into LControl Values (");
                strSql.Append(" " + F.Recid.ToString());
                strSql.Append("," + F.Company.ToString());
                strSql.Append("," + F.Key1.ToString());
                strSql.Append(",'" + SqlText(F.Key2) + "'");
                strSql.Append(",'" + SqlText(F.Memo) + "'");
                strSql.Append("," + F.Data1.ToString());
                strSql.Append("," + F.Data2.ToString());
                strSql.Append("," + F.Data3.ToString());
                strSql.Append("," + F.Data4.ToString());
                strSql.Append("," + F.Data5.ToString());
                strSql.Append("," + F.Data6.ToString());
                strSql.Append("," + F.Data7.ToString());
                strSql.Append("," + F.Data8.ToString());
                strSql.Append("," + F.Data9.ToString());
                strSql.Append("," + F.Data10.ToString());
                strSql.Append("," + F.Data11.ToString());
                strSql.Append("," + F.Data12.ToString());
                strSql.Append("," + F.Data13.ToString());
                strSql.Append("," + F.Data14.ToString());
                strSql.Append("," + F.Data15.ToString());
                strSql.Append("," + F.Data16.ToString());
                strSql.Append("," + F.Data17.ToString());
                strSql.Append("," + F.Data18.ToString());
                strSql.Append("," + F.Data19.ToString());
                strSql.Append("," + F.Data20.ToString());
                strSql.Append("," + F.Data21.ToString());
                strSql.Append("," + F.Data22.ToString());
                strSql.Append("," + F.Data23.ToString());
                strSql.Append("," + F.Data24.ToString());
                strSql.Append("," + F.CreateDate.ToString());
                strSql.Append("," + F.CreateTime.ToString());
                strSql.Append("," + F.CreateUser.ToString());
                strSql.Append("," + F.UpdateDate.ToString());
                strSql.Append("," + F.UpdateTime.ToString());
                strSql.Append("," + F.UpdateUser.ToString());
                strSql.Append(")");
                return data.Execute(strSql.ToString());
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex, "SQL=" + strSql);
                throw ex;
            }
        }


        /// <summary>
        /// Rewrites every non-key column of the row that matches F's Company, Key1 and Key2; the
        /// key columns appear only in the Where clause and are never changed. The result of
        /// data.Execute is returned unchanged.
        /// </summary>
        public bool Update(BData data)
        {
            StringBuilder strSql = new StringBuilder("");
            try
            {
                strSql.Append("Update LControl Set");
                // Recid is overwritten along with the data fields, so a record read with Get keeps
                // the value it was loaded with.
                strSql.Append(" LControl.Recid=" + F.Recid.ToString());
                strSql.Append(",LControl.Memo='" + SqlText(F.Memo) + "'");
                strSql.Append(",LControl.Data1=" + F.Data1.ToString());
                strSql.Append(",LControl.Data2=" + F.Data2.ToString());
                strSql.Append(",LControl.Data3=" + F.Data3.ToString());
                strSql.Append(",LControl.Data4=" + F.Data4.ToString());
                strSql.Append(",LControl.Data5=" + F.Data5.ToString());
                strSql.Append(",LControl.Data6=" + F.Data6.ToString());
                strSql.Append(",LControl.Data7=" + F.Data7.ToString());
                strSql.Append(",LControl.Data8=" + F.Data8.ToString());
                strSql.Append(",LControl.Data9=" + F.Data9.ToString());
                strSql.Append(",LControl.Data10=" + F.Data10.ToString());
                strSql.Append(",LControl.Data11=" + F.Data11.ToString());
                strSql.Append(",LControl.Data12=" + F.Data12.ToString());
                strSql.Append(",LControl.Data13=" + F.Data13.ToString());
                strSql.Append(",LControl.Data14=" + F.Data14.ToString());
                strSql.Append(",LControl.Data15=" + F.Data15.ToString());
                strSql.Append(",LControl.Data16=" + F.Data16.ToString());
                strSql.Append(",LControl.Data17=" + F.Data17.ToString());
                strSql.Append(",LControl.Data18=" + F.Data18.ToString());
                strSql.Append(",LControl.Data19=" + F.Data19.ToString());
                strSql.Append(",LControl.Data20=" + F.Data20.ToString());
                strSql.Append(",LControl.Data21=" + F.Data21.ToString());
                strSql.Append(",LControl.Data22=" + F.Data22.ToString());
                strSql.Append(",LControl.Data23=" + F.Data23.ToString());
                strSql.Append(",LControl.Data24=" + F.Data24.ToString());
                strSql.Append(",LControl.CreateDate=" + F.CreateDate.ToString());
                strSql.Append(",LControl.CreateTime=" + F.CreateTime.ToString());
                strSql.Append(",LControl.CreateUser=" + F.CreateUser.ToString());
                strSql.Append(",LControl.UpdateDate=" + F.UpdateDate.ToString());
                strSql.Append(",LControl.UpdateTime=" + F.UpdateTime.ToString());
                strSql.Append(",LControl.UpdateUser=" + F.UpdateUser.ToString());
                // Unlike Get, the Where clause does not filter on Recid, so it matches every row
                // with these keys.
                strSql.Append(" Where LControl.Company=" + F.Company
                    + " And LControl.Key1=" + F.Key1
                    + " And LControl.Key2='" + SqlText(F.Key2) + "'"
                    );

                if ((data.Execute(strSql.ToString()) == false))
                {
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex, "SQL=" + strSql);
                throw ex;
            }
        }
        #endregion Insert, Update
	}
}
