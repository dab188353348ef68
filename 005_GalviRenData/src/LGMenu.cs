/*
 * Maps rows of the LGMenu table to and from a flat record struct: it reads them from the database,
 * caches them in a static array, converts them to and from delimited text, and builds Insert,
 * Update and Delete SQL. Lookups fill the instance field F and set GetStatus, and callers read the
 * result from F afterwards. A lookup first runs a SQL select through BData, or, once Load has
 * filled the static array and set ArrayUsing, scans that array instead. The field order of the
 * struct is repeated in DataToStruct, StringToFields, FieldsToString and InsertSQL, so these must
 * change together.
 */
using System;
using System.Text;
using GalviRen.Common;
using System.Data.SqlClient;
namespace GalviRen.Data
{
	/// <summary>
	///	LGMenu Table Data Class 
	/// </summary>
	public class LGMenu 
	{

		/// <summary>
		/// Shared by every instance: when true, the parameterless-connection Get answers from
		/// ArrayList instead of querying the database.
		/// </summary>
		public static bool ArrayUsing = false;
		/// <summary>
		/// Static cache filled by Load; only the first ArrayIndex entries hold loaded rows.
		/// </summary>
		public static LGMenu.StructLGMenu[] ArrayList;
		/// <summary>
		/// Count of rows stored in ArrayList, and the upper bound of the scan in GetArray.
		/// </summary>
		public static int ArrayIndex = 0;
		/// <summary>
		/// Per-instance current record; every Get, StringToFields and StructInitialize call
		/// overwrites it, and FieldsToString reads from it.
		/// </summary>
		public LGMenu.StructLGMenu F = new LGMenu.StructLGMenu();
		/// <summary>
		/// Result of the last operation on this instance; many methods also return it.
		/// </summary>
		public bool GetStatus = false;
		/// <summary>LGMenu Table Data</summary>
		public struct StructLGMenu {
			/// <summary>
			/// The seven short key columns below (Company through Goods), together with Recid = 0,
			/// select a single row in the Get and GetArray lookups.
			/// </summary>
			public short Recid;	//"Rec ID" Recid
			public short Company;	//"会社ｺｰﾄﾞ" Company
			public short Shop;	//"店舗ｺｰﾄﾞ" Shop
			public short TimeKbn;	//"時間区分" TimeKbn
			public short GGroup1;	//"ｸﾞﾙｰﾌﾟ1" GGroup1
			public short GGroup2;	//"ｸﾞﾙｰﾌﾟ2" GGroup2
			public short GGroup3;	//"ｸﾞﾙｰﾌﾟ3" GGroup3
			public short Goods;	//"商品ｺｰﾄﾞ" Goods
			public string GGroupName;	//"medium group name" GGroupName
			public string GGroupLang1;	//"medium group name Lang2" GGroupLang1
			public string GGroupLang2;	//"medium group name Lang2" GGroupLang2
			public string GGroupLang3;	//"medium group name Lang3" GGroupLang3
			public string GGroupLang4;	//"medium group name Lang4" GGroupLang4
			public short Sort;	//"ｿｰﾄ順" Sort
			public string Memo;	//"備考 " Memo
			public int Filler1;	//"FillerN1" Filler1
			public int Filler2;	//"FillerN2" Filler2
			public int Filler3;	//"FillerN3" Filler3
			public int Filler4;	//"FillerN4" Filler4
			public string FillerX1;	//"FillerX1" FillerX1
			public string FillerX2;	//"FillerX2" FillerX2
			public string FillerX3;	//"FillerX3" FillerX3
			public string FillerX4;	//"FillerX4" FillerX4
			public int CreateDate;	//"FillerN5" CreateDate
			public int CreateTime;	//"FillerN6" CreateTime
			public int CreateUser;	//"FillerN7" CreateUser
			public int UpdateDate;	//"FillerN8" UpdateDate
			public int UpdateTime;	//"FillerN9" UpdateTime
			public int UpdateUser;	//"FillerN10" UpdateUser
		}

		/// <summary>Read Data Table Using Sql DataReader</summary>
		public bool Get(BData data, short company, short shop, short timeKbn, short ggroup1, short ggroup2, short ggroup3, short goods)
		{
			try
			{
				// The key values are shorts, so they are written into the WHERE clause as plain
				// numbers; only rows with Recid 0 are matched.
				string sql = "Select * From LGMenu"
					+ " Where Company=" + company
					+ " And Shop=" + shop 
					+ " And TimeKbn=" + timeKbn 
					+ " And GGroup1=" + ggroup1
					+ " And GGroup2=" + ggroup2 
					+ " And GGroup3=" + ggroup3
					+ " And Goods=" + goods 
					+ " And Recid=0";
				data.ExecuteReader(sql);
				// Only the first row read is used; any further matching rows are ignored.
				if (data.Read())
				{
					F = DataToStruct(data);
					GetStatus = true;
				}
				else
				{
					// On a miss, F becomes a blank record that still carries the requested keys,
					// so a caller can fill it in and pass it to Insert; the method returns false.
					GetStatus = StructInitialize(company, shop, timeKbn, ggroup1, ggroup2, ggroup3,goods);
					GetStatus = false;
				}
			}
			catch (Exception Err)
			{
				GetStatus = Bf.Errorlog(Err);
				throw Err;
			}
			finally
			{
				// Closes the reader in every case, so the caller's BData can run another command
				// afterwards.
				data.dr.Close();
			}
			return GetStatus;
		}

		/// <summary>Read Data Table Using Static Memory or Sql DataReader</summary>
		public bool Get(short company, short shop, short timeKbn, short ggroup1, short ggroup2, short ggroup3, short goods)
		{
			try
			{
				// ArrayUsing is true only after Load has finished filling the cache; until then
				// each call opens its own BData connection.
				if (ArrayUsing)
				{
					return GetArray(company, shop, timeKbn, ggroup1, ggroup2, ggroup3, goods);
				}
				else
				{
					// A fresh BData is created per call and closed after the lookup.
					BData data = new BData();
					bool status = Get(data, company, shop, timeKbn, ggroup1, ggroup2, ggroup3, goods);
					data.Close();
					return status;
				}
			}
			catch (Exception Err)
			{
				GetStatus = Bf.Errorlog(Err);
				throw Err;
			}
		}
		
		/// <summary>Read Data Table Using Static Memory</summary>
		public bool GetArray(short company, short shop, short timeKbn, short ggroup1, short ggroup2, short ggroup3, short goods)
		{
			try
			{
				GetStatus = true;
				// Linear scan over the loaded entries; the first entry matching Recid 0 and all
				// seven keys is copied into F.
				for (int i = 0;i < ArrayIndex;i++)
				{
					if (ArrayList[i].Recid == 0 && ArrayList[i].Company == company && ArrayList[i].Shop == shop && ArrayList[i].TimeKbn == timeKbn && ArrayList[i].GGroup1 == ggroup1 && ArrayList[i].GGroup2 == ggroup2 && ArrayList[i].GGroup3 == ggroup3 && ArrayList[i].Goods == goods)
					{
						F = ArrayList[i];
						return (GetStatus = true);
					}
				}
				// No match: StructInitialize blanks F with the given keys and returns false, which
				// becomes the result.
				GetStatus = StructInitialize(company, shop, timeKbn, ggroup1, ggroup2, ggroup3, goods);
			}
			catch (Exception Err)
			{
				GetStatus = Bf.Errorlog(Err);
				throw Err;
			}
			return GetStatus;
		}

		/// <summary> Read Data Table Using Sql DataReader</summary>
		public bool Get(BData data, short company, short shop, string seqNo)
		{
			try
			{
				// Looks up a row by the text stored in FillerX1 instead of by the group and goods
				// keys; seqNo is quote-escaped by SqlText because it is a string.
				string sql = "Select * From LGMenu"
					+ " Where Company=" + company
					+ " And Shop=" + shop 
					+ " And FillerX1='" + SqlText(seqNo) + "'"
					+ " And Recid=0";
				data.ExecuteReader(sql);
				if (data.Read())
				{
					F = DataToStruct(data);
					GetStatus = true;
				}
				else
				{
					// On a miss F keeps only company and shop; the other key fields are set to
					// zero.
					GetStatus = StructInitialize(company, shop, 0, 0, 0, 0, 0);
					GetStatus = false;
				}
			}
			catch (Exception Err)
			{
				GetStatus = Bf.Errorlog(Err);
				throw Err;
			}
			finally
			{
				data.dr.Close();
			}
			return GetStatus;
		}

		/// <summary>Access to Data Table Using Sql DataReader</summary>
		public bool Get(short company, short shop, string seqNo)
		{
			try
			{
				// Always queries the database; unlike the seven-key Get, this lookup never
				// consults the static array.
				BData data = new BData();
				bool status = Get(data, company, shop, seqNo);
				data.Close();
				return status;
			}
			catch (Exception Err)
			{
				GetStatus = Bf.Errorlog(Err);
				throw Err;
			}
		}
		/// <summary>Loading Data Table Using Memory</summary>
		public bool Load()
		{
			BData data = new BData();
			int i = 0;
			try
			{
				Bf.Putfile(Bf.EventType.Normal,"Memory Loading Start.(LGMenu)");
				// The row count sizes the cache array before the rows are read; an empty table
				// returns false and leaves any earlier cache and ArrayUsing unchanged.
				data.ExecuteReader("Select Count(*) From LGMenu");
				if (data.Read())
				{
					i = data.ToInt32(0);
				}
				data.Close();
				if (i == 0)
				{
					return false;
				}
				ArrayList = new LGMenu.StructLGMenu[i];
				// ArrayUsing is cleared while the new array is filled, so Get goes to the database
				// in the meantime; if loading throws after this point the flag stays false.
				ArrayUsing = false;
				ArrayIndex = 0;
				// Rows are stored in key order, although GetArray still scans them linearly.
				string sql = "Select * From LGMenu Order by Company, Shop, TimeKbn, GGroup1, GGroup2, GGroup3, Goods";
				data.ExecuteReader(sql);
				// ArrayIndex is advanced after each stored row, so when the loop ends it equals
				// the number of rows loaded.
				for( ; data.Read(); ArrayIndex++)
				{
					LGMenu.StructLGMenu s = DataToStruct(data);
					ArrayList[ArrayIndex] = s;
				}
				ArrayUsing = true;
				// The success result comes from GetStatus, which DataToStruct sets to true for
				// each row it converts.
				Bf.Putfile(Bf.EventType.Normal,"Memory Loading Normal Terminated.(LGMenu Count=" + ArrayIndex.ToString() + ")");
			}
			catch (Exception Err)
			{
				Bf.Errorlog(Err);
				Bf.Putfile(Bf.EventType.Error,"Memory Loading Abnormal Terminated.(LGMenu)");
				GetStatus = false;
			}
			finally
			{
				data.Close();
			}
			return GetStatus;
		}

		/// <summary>DataReader Data Retrieval Struct Set</summary>
		public LGMenu.StructLGMenu DataToStruct(BData data)
		{
			try
			{
				int ix = 0;
				return DataToStruct(data, ref ix);
			}
			catch (Exception Err)
			{
				throw Err;
			}
		}
		/// <summary>
		/// Converts the current reader row, starting at column cx. cx is passed by ref to every
		/// converter, and the error log uses its value to name the column that failed. The read
		/// order must match the table's column order, because the callers select with Select *.
		/// </summary>
		public LGMenu.StructLGMenu DataToStruct(BData data, ref int cx)
		{
			LGMenu.StructLGMenu f = new LGMenu.StructLGMenu();
			try
			{
				f.Recid = data.ToInt16(ref cx);	// Rec ID
				f.Company = data.ToInt16(ref cx);	// Company
				f.Shop = data.ToInt16(ref cx);	// Shop
				f.TimeKbn = data.ToInt16(ref cx);	// TimeKbn
				f.GGroup1 = data.ToInt16(ref cx);	// GGroup1
				f.GGroup2 = data.ToInt16(ref cx);	// GGroup2
				f.GGroup3 = data.ToInt16(ref cx);	// GGroup3
				f.Goods = data.ToInt16(ref cx);	// Goods
				f.GGroupName = data.ToString(ref cx);	// medium group name
				f.GGroupLang1 = data.ToString(ref cx);	// medium group name Lang2
				f.GGroupLang2 = data.ToString(ref cx);	// medium group name Lang2
				f.GGroupLang3 = data.ToString(ref cx);	// medium group name Lang3
				f.GGroupLang4 = data.ToString(ref cx);	// medium group name Lang4
				f.Sort = data.ToInt16(ref cx);	// Sort
				f.Memo = data.ToString(ref cx);	// Memo 
				f.Filler1 = data.ToInt32(ref cx);	// FillerN1
				f.Filler2 = data.ToInt32(ref cx);	// FillerN2
				f.Filler3 = data.ToInt32(ref cx);	// FillerN3
				f.Filler4 = data.ToInt32(ref cx);	// FillerN4
				f.FillerX1 = data.ToString(ref cx);	// FillerX1
				f.FillerX2 = data.ToString(ref cx);	// FillerX2
				f.FillerX3 = data.ToString(ref cx);	// FillerX3
				f.FillerX4 = data.ToString(ref cx);	// FillerX4
				f.CreateDate = data.ToInt32(ref cx);	// FillerN5
				f.CreateTime = data.ToInt32(ref cx);	// FillerN6
				f.CreateUser = data.ToInt32(ref cx);	// FillerN7
				f.UpdateDate = data.ToInt32(ref cx);	// FillerN8
				f.UpdateTime = data.ToInt32(ref cx);	// FillerN9
				f.UpdateUser = data.ToInt32(ref cx);	// FillerN10
				GetStatus = true;
			}
			catch (Exception Err)
			{
				// Logs the column name and index at cx before rethrowing, which identifies the
				// column whose conversion failed.
				GetStatus = Bf.Errorlog(Err,"Data Fields=" + data.dr.GetName(cx) + ".Index=" +  cx.ToString());
				throw Err;
			}
			return f;
		}

		/// <summary>Text String of Data Conversion Struct Set</summary>
		public bool StringToFields(string response)
		{
			int ix = 0;
			try
			{
				// Each field consumes the next piece in turn. Once the pieces run out, the
				// remaining fields get 0 or "". For example "0\t5\t12" sets Recid 0, Company 5 and
				// Shop 12, and leaves everything else blank. A piece that is empty or not numeric
				// throws in Convert.ToInt16/ToInt32, and the log records the index reached.
				string[] rKey = response.Split(new char[] { '\t' });
				F.Recid = (rKey.Length == ix) ? (short)0 : Convert.ToInt16(rKey[ix++]);
				F.Company = (rKey.Length == ix) ? (short)0 : Convert.ToInt16(rKey[ix++]);
				F.Shop = (rKey.Length == ix) ? (short)0 : Convert.ToInt16(rKey[ix++]);
				F.TimeKbn = (rKey.Length == ix) ? (short)0 : Convert.ToInt16(rKey[ix++]);
				F.GGroup1 = (rKey.Length == ix) ? (short)0 : Convert.ToInt16(rKey[ix++]);
				F.GGroup2 = (rKey.Length == ix) ? (short)0 : Convert.ToInt16(rKey[ix++]);
				F.GGroup3 = (rKey.Length == ix) ? (short)0 : Convert.ToInt16(rKey[ix++]);
				F.Goods = (rKey.Length == ix) ? (short)0 : Convert.ToInt16(rKey[ix++]);
				F.GGroupName = (rKey.Length == ix) ? "" : Convert.ToString(rKey[ix++]);
				F.GGroupLang1 = (rKey.Length == ix) ? "" : Convert.ToString(rKey[ix++]);
				F.GGroupLang2 = (rKey.Length == ix) ? "" : Convert.ToString(rKey[ix++]);
				F.GGroupLang3 = (rKey.Length == ix) ? "" : Convert.ToString(rKey[ix++]);
				F.GGroupLang4 = (rKey.Length == ix) ? "" : Convert.ToString(rKey[ix++]);
				F.Sort = (rKey.Length == ix) ? (short)0 : Convert.ToInt16(rKey[ix++]);
				F.Memo = (rKey.Length == ix) ? "" : Convert.ToString(rKey[ix++]);
				F.Filler1 = (rKey.Length == ix) ? 0 : Convert.ToInt32(rKey[ix++]);
				F.Filler2 = (rKey.Length == ix) ? 0 : Convert.ToInt32(rKey[ix++]);
				F.Filler3 = (rKey.Length == ix) ? 0 : Convert.ToInt32(rKey[ix++]);
				F.Filler4 = (rKey.Length == ix) ? 0 : Convert.ToInt32(rKey[ix++]);
				F.FillerX1 = (rKey.Length == ix) ? "" : Convert.ToString(rKey[ix++]);
				F.FillerX2 = (rKey.Length == ix) ? "" : Convert.ToString(rKey[ix++]);
				F.FillerX3 = (rKey.Length == ix) ? "" : Convert.ToString(rKey[ix++]);
				F.FillerX4 = (rKey.Length == ix) ? "" : Convert.ToString(rKey[ix++]);
				F.CreateDate = (rKey.Length == ix) ? 0 : Convert.ToInt32(rKey[ix++]);
				F.CreateTime = (rKey.Length == ix) ? 0 : Convert.ToInt32(rKey[ix++]);
				F.CreateUser = (rKey.Length == ix) ? 0 : Convert.ToInt32(rKey[ix++]);
				F.UpdateDate = (rKey.Length == ix) ? 0 : Convert.ToInt32(rKey[ix++]);
				F.UpdateTime = (rKey.Length == ix) ? 0 : Convert.ToInt32(rKey[ix++]);
				F.UpdateUser = (rKey.Length == ix) ? 0 : Convert.ToInt32(rKey[ix++]);
				GetStatus = true;
			}
			catch (Exception Err)
			{
				GetStatus = Bf.Errorlog(Err,"Index=" + ix.ToString());
				throw Err;
			}
			return GetStatus;
		}

		/// <summary>Text String of Data Conversion</summary>
		public StringBuilder FieldsToString()
		{
			// All 29 fields are written in struct order, each followed by Global.SplitChar,
			// including the last one. When SplitChar is a tab, splitting the output yields one
			// extra empty piece, which StringToFields never reads.
			StringBuilder response = new StringBuilder("");
			try
			{
				response.Append(F.Recid.ToString() + Global.SplitChar);
				response.Append(F.Company.ToString() + Global.SplitChar);
				response.Append(F.Shop.ToString() + Global.SplitChar);
				response.Append(F.TimeKbn.ToString() + Global.SplitChar);
				response.Append(F.GGroup1.ToString() + Global.SplitChar);
				response.Append(F.GGroup2.ToString() + Global.SplitChar);
				response.Append(F.GGroup3.ToString() + Global.SplitChar);
				response.Append(F.Goods.ToString() + Global.SplitChar);
				response.Append(F.GGroupName + Global.SplitChar);
				response.Append(F.GGroupLang1 + Global.SplitChar);
				response.Append(F.GGroupLang2 + Global.SplitChar);
				response.Append(F.GGroupLang3 + Global.SplitChar);
				response.Append(F.GGroupLang4 + Global.SplitChar);
				response.Append(F.Sort.ToString() + Global.SplitChar);
				response.Append(F.Memo + Global.SplitChar);
				response.Append(F.Filler1.ToString() + Global.SplitChar);
				response.Append(F.Filler2.ToString() + Global.SplitChar);
				response.Append(F.Filler3.ToString() + Global.SplitChar);
				response.Append(F.Filler4.ToString() + Global.SplitChar);
				response.Append(F.FillerX1 + Global.SplitChar);
				response.Append(F.FillerX2 + Global.SplitChar);
				response.Append(F.FillerX3 + Global.SplitChar);
				response.Append(F.FillerX4 + Global.SplitChar);
				response.Append(F.CreateDate.ToString() + Global.SplitChar);
				response.Append(F.CreateTime.ToString() + Global.SplitChar);
				response.Append(F.CreateUser.ToString() + Global.SplitChar);
				response.Append(F.UpdateDate.ToString() + Global.SplitChar);
				response.Append(F.UpdateTime.ToString() + Global.SplitChar);
				response.Append(F.UpdateUser.ToString() + Global.SplitChar);
				return response;
			}
			catch (Exception Err)
			{
				GetStatus = Bf.Errorlog(Err);
				throw Err;
			}
		}

		/// <summary>LGMenu Table Initialize</summary>
		public bool StructInitialize(short company, short shop, short timeKbn, short ggroup1, short ggroup2, short ggroup3, short goods)
		{
			try
			{
				// Recid is reset to 0, the value all lookups match on, so a record built here and
				// inserted can be found again by Get.
				F.Recid = 0;	//"Rec ID" Recid
				F.Company = company;	//"会社ｺｰﾄﾞ" Company
				F.Shop = shop;	//"店舗ｺｰﾄﾞ" Shop
				F.TimeKbn = timeKbn;	//"時間区分" TimeKbn
				F.GGroup1 = ggroup1;	//"ｸﾞﾙｰﾌﾟ1" GGroup1
				F.GGroup2 = ggroup2;	//"ｸﾞﾙｰﾌﾟ2" GGroup2
				F.GGroup3 = ggroup3;	//"ｸﾞﾙｰﾌﾟ3" GGroup3
				F.Goods = goods;	//"商品ｺｰﾄﾞ" Goods
				F.GGroupName = "";	//"medium group name" GGroupName
				F.GGroupLang1 = "";	//"medium group name Lang2" GGroupLang1
				F.GGroupLang2 = "";	//"medium group name Lang2" GGroupLang2
				F.GGroupLang3 = "";	//"medium group name Lang3" GGroupLang3
				F.GGroupLang4 = "";	//"medium group name Lang4" GGroupLang4
				F.Sort = 0;	//"ｿｰﾄ順" Sort
				F.Memo = "";	//"備考 " Memo
				F.Filler1 = 0;	//"FillerN1" Filler1
				F.Filler2 = 0;	//"FillerN2" Filler2
				F.Filler3 = 0;	//"FillerN3" Filler3
				F.Filler4 = 0;	//"FillerN4" Filler4
				F.FillerX1 = "";	//"FillerX1" FillerX1
				F.FillerX2 = "";	//"FillerX2" FillerX2
				F.FillerX3 = "";	//"FillerX3" FillerX3
				F.FillerX4 = "";	//"FillerX4" FillerX4
				F.CreateDate = 0;	//"FillerN5" CreateDate
				F.CreateTime = 0;	//"FillerN6" CreateTime
				F.CreateUser = 0;	//"FillerN7" CreateUser
				F.UpdateDate = 0;	//"FillerN8" UpdateDate
				F.UpdateTime = 0;	//"FillerN9" UpdateTime
				F.UpdateUser = 0;	//"FillerN10" UpdateUser
				// Always returns false, so callers use it to reset F and report "not found" in one
				// step.
				return (GetStatus = false);
			}
			catch (Exception Err)
			{
				GetStatus = Bf.Errorlog(Err);
				throw Err;
			}
		}

		/// <summary>LGMenu TableSql Insert</summary>
		public bool Insert(BData data, LGMenu.StructLGMenu fields)
		{
			try
			{
				// Returns false when data.Execute reports failure; exceptions are logged and
				// rethrown.
				string sql = InsertSQL(fields).ToString();
				if (!data.Execute(sql))
				{
					return false;
				}
				return true;
			}
			catch (Exception Err)
			{
				GetStatus = Bf.Errorlog(Err,"Insert");
				throw Err;
			}
		}
		public StringBuilder InsertSQL(LGMenu.StructLGMenu fields)
		{
			StringBuilder sql = new StringBuilder("");
			try
			{
				// The VALUES list names no columns, so its order must match the physical column
				// order of LGMenu exactly.
				sql.Append("Insert into LGMenu Values (");
				sql.Append(" " + fields.Recid.ToString());
				sql.Append("," + fields.Company.ToString());
				sql.Append("," + fields.Shop.ToString());
				sql.Append("," + fields.TimeKbn.ToString());
				sql.Append("," + fields.GGroup1.ToString());
				sql.Append("," + fields.GGroup2.ToString());
				sql.Append("," + fields.GGroup3.ToString());
				sql.Append("," + fields.Goods.ToString());
				// String columns are quoted, and SqlText doubles any embedded quote, so "it's" is
				// written as 'it''s'.
				sql.Append(",'" + SqlText(fields.GGroupName) + "'");
				sql.Append(",'" + SqlText(fields.GGroupLang1) + "'");
				sql.Append(",'" + SqlText(fields.GGroupLang2) + "'");
				sql.Append(",'" + SqlText(fields.GGroupLang3) + "'");
				sql.Append(",'" + SqlText(fields.GGroupLang4) + "'");
				sql.Append("," + fields.Sort.ToString());
				sql.Append(",'" + SqlText(fields.Memo) + "'");
				sql.Append("," + fields.Filler1.ToString());
				sql.Append("," + fields.Filler2.ToString());
				sql.Append("," + fields.Filler3.ToString());
				sql.Append("," + fields.Filler4.ToString());
				sql.Append(",'" + SqlText(fields.FillerX1) + "'");
				sql.Append(",'" + SqlText(fields.FillerX2) + "'");
				sql.Append(",'" + SqlText(fields.FillerX3) + "'");
				sql.Append(",'" + SqlText(fields.FillerX4) + "'");
				sql.Append("," + fields.CreateDate.ToString());
				sql.Append("," + fields.CreateTime.ToString());
				sql.Append("," + fields.CreateUser.ToString());
				sql.Append("," + fields.UpdateDate.ToString());
				sql.Append("," + fields.UpdateTime.ToString());
				sql.Append("," + fields.UpdateUser.ToString());
				sql.Append(")");
				return sql;
			}
			catch (Exception Err)
			{
				GetStatus = Bf.Errorlog(Err,"SQL=" + sql);
				throw Err;
			}
		}

		/// <summary>LGMenu TableSql Update</summary>
		public bool Update(BData data, LGMenu.StructLGMenu fields)
		{
			try
			{
				string sql = UpdateSQL(fields).ToString();
				if (!data.Execute(sql))
				{
					return false;
				}
				return true;
			}
			catch (Exception Err)
			{
				Bf.Errorlog(Err,"Update");
				throw Err;
			}
		}
		/// <summary>
		/// Rewrites Recid and every non-key column. The seven key columns are only used in the
		/// WHERE clause and never change. There is no Recid condition, so every row sharing those
		/// seven keys is updated, whatever its Recid.
		/// </summary>
		public StringBuilder UpdateSQL(LGMenu.StructLGMenu fields)
		{
			StringBuilder sql = new StringBuilder("");
			try
			{
				sql.Append("Update LGMenu Set");
				sql.Append(" LGMenu.Recid=" + fields.Recid.ToString());
				sql.Append(",LGMenu.GGroupName='" + SqlText(fields.GGroupName) + "'");
				sql.Append(",LGMenu.GGroupLang1='" + SqlText(fields.GGroupLang1) + "'");
				sql.Append(",LGMenu.GGroupLang2='" + SqlText(fields.GGroupLang2) + "'");
				sql.Append(",LGMenu.GGroupLang3='" + SqlText(fields.GGroupLang3) + "'");
				sql.Append(",LGMenu.GGroupLang4='" + SqlText(fields.GGroupLang4) + "'");
				sql.Append(",LGMenu.Sort=" + fields.Sort.ToString());
				sql.Append(",LGMenu.Memo='" + SqlText(fields.Memo) + "'");
				sql.Append(",LGMenu.Filler1=" + fields.Filler1.ToString());
				sql.Append(",LGMenu.Filler2=" + fields.Filler2.ToString());
				sql.Append(",LGMenu.Filler3=" + fields.Filler3.ToString());
				sql.Append(",LGMenu.Filler4=" + fields.Filler4.ToString());
				sql.Append(",LGMenu.FillerX1='" + SqlText(fields.FillerX1) + "'");
				sql.Append(",LGMenu.FillerX2='" + SqlText(fields.FillerX2) + "'");
				sql.Append(",LGMenu.FillerX3='" + SqlText(fields.FillerX3) + "'");
				sql.Append(",LGMenu.FillerX4='" + SqlText(fields.FillerX4) + "'");
				sql.Append(",LGMenu.CreateDate=" + fields.CreateDate.ToString());
				sql.Append(",LGMenu.CreateTime=" + fields.CreateTime.ToString());
				sql.Append(",LGMenu.CreateUser=" + fields.CreateUser.ToString());
				sql.Append(",LGMenu.UpdateDate=" + fields.UpdateDate.ToString());
				sql.Append(",LGMenu.UpdateTime=" + fields.UpdateTime.ToString());
				sql.Append(",LGMenu.UpdateUser=" + fields.UpdateUser.ToString());
				// Company, Shop, TimeKbn and Goods are appended without ToString, which relies on
				// string concatenation converting them; the generated text is the same as for the
				// other keys.
				sql.Append(" Where LGMenu.Company=" + fields.Company);
				sql.Append("   And LGMenu.Shop=" + fields.Shop);
				sql.Append("   And LGMenu.TimeKbn=" + fields.TimeKbn);
				sql.Append("   And LGMenu.GGroup1=" + fields.GGroup1.ToString());
				sql.Append("   And LGMenu.GGroup2=" + fields.GGroup2.ToString());
				sql.Append("   And LGMenu.GGroup3=" + fields.GGroup3.ToString());
				sql.Append("   And LGMenu.Goods=" + fields.Goods);
				return sql;
			}
			catch (Exception Err)
			{
				Bf.Errorlog(Err,"SQL=" + sql);
				throw Err;
			}
		}

		/// <summary>LGMenu TableSql Delete</summary>
		public bool Delete(BData data, LGMenu.StructLGMenu fields)
		{
			try
			{
				// Mode 0 restricts the delete to the seven keys of fields.
				string sql = DeleteSQL(fields,0).ToString();
				if (!data.Execute(sql))
				{
					return false;
				}
				return true;
			}
			catch (Exception Err)
			{
				GetStatus = Bf.Errorlog(Err);
				throw Err;
			}
		}
		/// <summary>
		/// With mode 0 the delete is limited to rows matching the seven keys, whatever their Recid.
		/// Any other mode adds no WHERE clause, and the statement then removes every row of LGMenu.
		/// </summary>
		public StringBuilder DeleteSQL(LGMenu.StructLGMenu fields, int mode)
		{
			StringBuilder sql = new StringBuilder("");
			try
			{
				sql.Append("Delete From LGMenu");
				if (mode == 0)
				{
					sql.Append(" Where LGMenu.Company=" + fields.Company);
					sql.Append("   And LGMenu.Shop=" + fields.Shop);
					sql.Append("   And LGMenu.TimeKbn=" + fields.TimeKbn);
					sql.Append("   And LGMenu.GGroup1=" + fields.GGroup1.ToString());
					sql.Append("   And LGMenu.GGroup2=" + fields.GGroup2.ToString());
					sql.Append("   And LGMenu.GGroup3=" + fields.GGroup3.ToString());
					sql.Append("   And LGMenu.Goods=" + fields.Goods);
				}
				return sql;
			}
			catch (Exception Err)
			{
				Bf.Errorlog(Err,"SQL=" + sql);
				throw Err;
			}
		}

		/// <summary>Sql String Literal Escape</summary>
		private static string SqlText(string value)
		{
			// Null becomes an empty string; otherwise every single quote is doubled so the value
			// can sit inside a quoted SQL literal.
			return (value == null) ? "" : value.Replace("'", "''");
		}

	}
}
