/*
 * Loads holiday calendars from the LCalendar table, one per company, year and attribute, each
 * holding 12 month strings of 31 one-character day cells. Records come either from a direct query
 * or from a static array that Load fills once and shares across all instances. Every lookup leaves
 * its record in the instance field F, and IsHoliday queries again only when the requested key
 * differs from F. A key with no stored row gives a blank calendar in F and a false result.
 */
using System;
using System.Data.SqlClient;
using System.Collections;

using GalviRen.Common;

namespace GalviRen.Data
{
public class LCalendar
{
	/// <summary>
	/// Set true by Load only after the array is filled, so lookups never scan a half-loaded array.
	/// </summary>
	public static bool ArrayUsing = false;
	/// <summary>
	/// Number of filled slots in ArrayList; searches stop here rather than at the array length.
	/// </summary>
	public static int ArrayIndex = 0;
	public static StructLCalendar[] ArrayList;

	public struct StructLCalendar
	{
		public short Recid;
		public short Company;
		public short CYear;
		public short Attr;
		/// <summary>
		/// Indexed [month-1, day-1]; a "*" cell marks a holiday and a blank cell does not.
		/// </summary>
		public string[,] Holiday;
		public int CreateDate;
		public int CreateTime;
		public int CreateUser;
		public int UpdateDate;
		public int UpdateTime;
		public int UpdateUser;
	}
	public StructLCalendar F = new StructLCalendar();
	public bool GetStatus = false;

	public LCalendar()
	{
		// Allocated here because StructInitialize and StringToStruct write into F.Holiday without
		// creating it.
		F.Holiday = new string[12, 31];
	}

	/// <summary>
	/// Returns true when a row with Recid=0 matches the key. Otherwise F is cleared to a blank
	/// calendar for the key and false is returned.
	/// </summary>
	public bool Get(BData data, short company, short cyear, short attr)
	{
		try
		{
			string Sql = "Select * From LCalendar "
				+ "Where Company=" + company
				+ " and CYear=" + cyear
            	+ " and Attr=" + attr
				+ " and Recid=0"
                ;

			data.ExecuteReader(Sql);
			if (data.Read())
			{
				F		   = DataToStruct(data);
				GetStatus = true;
			}
			else
			{
				GetStatus = StructInitialize(company, cyear, attr);
			}
		}
		catch (Exception ex)
		{
			GetStatus = Bf.Errorlog(ex);
			throw ex;
		}
		finally
		{
			data.dr.Close();
		}

		return GetStatus;
	}
	public bool Get(short company, short year, short attr)
	{
		try
		{
			// Once Load has run, lookups use the cache and never reach the database.
			if (ArrayUsing)
			{
				return GetArray(company, year, attr);
			}
			else
			{
				BData Data = new BData();
				bool  flag = Get(Data, company, year, attr);
				Data.Close();
				return flag;
			}
		}
		catch (Exception ex)
		{
			Bf.Errorlog(ex);
			throw ex;
		}
	}
	public bool GetArray(short company, short cyear, short attr)
	{
		try
		{
			GetStatus = true;
			// Linear scan; for example, with ArrayIndex=3 and no match, all three entries are
			// checked before F is blanked.
			for (int i = 0; i < ArrayIndex; i++)
			{
				if (ArrayList[i].Company == company
				 && ArrayList[i].CYear == cyear 
				 && ArrayList[i].Attr == attr)
				{
					F		 = ArrayList[i];
					return GetStatus = true;
				}
			}
			GetStatus = StructInitialize(company, cyear, attr);
		}
		catch (Exception ex)
		{
			GetStatus = Bf.Errorlog(ex);
			throw ex;
		}
		return GetStatus;
	}
	public bool Load()
	{
		BData Data  = new BData();

		int Count = 0;
		try
		{
			Bf.Putfile(Bf.EventType.동작중이벤트, 
				"Memory Loading Start.(LCalendar)");
			// The count covers every row, while the later query reads only Recid=0 rows, so the
			// array can have more slots than are filled.
			Data.ExecuteReader("Select Count(*) From LCalendar");
			if (Data.Read())
			{
				Count = Data.ToInt32(0);
			}
			Data.Close();

			if (Count == 0) return false;

			ArrayList = new StructLCalendar[Count];
			ArrayUsing = false;
			ArrayIndex = 0;

			string Sql = "Select * From LCalendar "
                + "Where Recid=0 "
				+ "Order By Company, CYear, Attr"
				;
			Data.ExecuteReader(Sql);

			while (Data.Read())
			{
				ArrayList[ArrayIndex] = DataToStruct(Data);
				ArrayIndex++;
			}

			// A failure before this point leaves ArrayUsing false, so callers keep querying the
			// database.
			ArrayUsing = true;
			Bf.Putfile(Bf.EventType.동작중이벤트,
				"Memory Loading Normal Terminated.(LCalendar Count="
					+ ArrayIndex.ToString() + ")");
		}
		catch (Exception ex)
		{
			Bf.Errorlog(ex);
			Bf.Putfile(Bf.EventType.시스템오류, 
				"Memory Loading Abnormal Terminated.(LCalendar)");
			GetStatus = false;
		}
		finally
		{
			Data.Close();
		}

		// GetStatus becomes true only through DataToStruct, so a query that returns no rows leaves
		// it as it was.
		return GetStatus;
	}

	public StructLCalendar DataToStruct(BData data)
	{
		StructLCalendar F = new StructLCalendar();
		F.Holiday = new string[12, 31];
		// Index advances with each read, so the columns must follow the struct's order: four
		// shorts, twelve month strings and six ints.
		string Response = "";
		int    Index    = 0;
		try
		{
			F.Recid
				=	data.ToInt16(ref Index);
			F.Company
				=	data.ToInt16(ref Index);
			F.CYear
				=	data.ToInt16(ref Index);
			F.Attr
				=	data.ToInt16(ref Index);

			for (int i = 0; i < 12; i++)
			{
				Response = data.ToString(ref Index);
				for (int j = 0; j < 31; j++)
				{
					// Each month string needs at least 31 characters, or Substring throws and the
					// column name is logged.
					F.Holiday[i, j] = Response.Substring(j, 1);
				}
			}
			F.CreateDate
				=	data.ToInt32(ref Index);
			F.CreateTime
				=	data.ToInt32(ref Index);
			F.CreateUser
				=	data.ToInt32(ref Index);
			F.UpdateDate
				=	data.ToInt32(ref Index);
			F.UpdateTime
				=	data.ToInt32(ref Index);
			F.UpdateUser
				=	data.ToInt32(ref Index);

			GetStatus = true;
		}
		catch (Exception ex)
		{
			GetStatus = Bf.Errorlog(ex, "Data Fields="
				+ data.dr.GetName(Index) + ".Index=" + Index);
			throw ex;
		}
		return F;
	}
	/// <summary>
	/// Parses a tab-separated line in column order. Missing trailing fields become 0 or blank, so
	/// "0\t1\t2024" gives Company 1, CYear 2024, Attr 0 and an all-blank calendar.
	/// </summary>
	public bool StringToStruct(string response)
	{
		string Output = "";
		int    Index = 0;
		try
		{
			string[] Field = response.Split('\t');

			F.Recid
				= Field.Length == Index
				? (short)0
				: Convert.ToInt16(Field[Index++]);
			F.Company
				= Field.Length == Index
				? (short)0
				: Convert.ToInt16(Field[Index++]);
			F.CYear
				= Field.Length == Index
				? (short)0
				: Convert.ToInt16(Field[Index++]);
			F.Attr
				= Field.Length == Index
				? (short)0
				: Convert.ToInt16(Field[Index++]);

			for (int i = 0; i < 12; i++)
			{
				Output = Field.Length == Index
					? ""
					: Convert.ToString(Field[Index++]);

				for (int j = 0; j < 31; j++)
				{
					// A short month string is padded with blank cells, so "**" marks only days 1
					// and 2.
					F.Holiday[i, j] = (Output.Length > j)
						? Output.Substring(j, 1) 
						: " ";
				}
			}
			F.CreateDate
				= Field.Length == Index
				? 0
				: Convert.ToInt32(Field[Index++]);
			F.CreateTime
				= Field.Length == Index
				? 0
				: Convert.ToInt32(Field[Index++]);
			F.CreateUser
				= Field.Length == Index
				? 0
				: Convert.ToInt32(Field[Index++]);
			F.UpdateDate
				= Field.Length == Index
				? 0
				: Convert.ToInt32(Field[Index++]);
			F.UpdateTime
				= Field.Length == Index
				? 0
				: Convert.ToInt32(Field[Index++]);
			F.UpdateUser
				= Field.Length == Index
				? 0
				: Convert.ToInt32(Field[Index++]);

			return GetStatus = true;
		}
		catch (Exception ex)
		{
			GetStatus = Bf.Errorlog(ex, "Index=" + Index);
			throw ex;
		}
	}
	public bool StructInitialize(short company, short year, short attr)
	{
		try
		{
			F.Recid = 0;
			F.Company = company;
			F.CYear   = year;
			F.Attr    = attr;
			for (int i = 0; i < 12; i++)
			{
				for (int j = 0; j < 31; j++)
				{
					F.Holiday[i, j] = " ";
				}
			}
			F.CreateDate = 0;
			F.CreateTime = 0;
			F.CreateUser = 0;
			F.UpdateDate = 0;
			F.UpdateTime = 0;
			F.UpdateUser = 0;
			// Returns false so callers can tell a blank calendar from one that was found.
			return GetStatus = false;
		}
		catch (Exception ex)
		{
			GetStatus = Bf.Errorlog(ex);
			throw ex;
		}
	}
	public bool IsHoliday(short company, short attr, short year, short month, 
			short day)
	{
		try
		{
			if (year == 0)
			{
				return false;
			}
			if (month == 0)
			{
				return false;
			}
			if (day == 0)
			{
				return false;
			}

			if (month < 1 || month > 12)
			{
				return false;
			}

			if ((day < 1 || day > 31) && day != 99)
			{
				return false;
			}
			// 99:月末日
			if (day == 99)
			{
				day = (short)DateTime.DaysInMonth(year, month);
			}

			// Fetches again only when the key differs from the record already in F.
			if (F.CYear != year || F.Company != company || F.Attr != attr)
			{
				if (!ArrayUsing)
				{
					if (!Get(company, year, attr))
					{
						return false;
					}
				}
				else
				{
					if (!GetArray(company, year, attr))
					{
						return false;
					}
				}
			}
			// Day 31 of a shorter month is still read from its cell, since every month has 31
			// slots.
			if (F.Holiday[month - 1, day - 1] != "*")
			{
				return false;
			}
			return true;
		}
		catch (Exception ex)
		{
			return Bf.Errorlog(ex);
		}
	}
	public bool IsHoliday(short company, short attr, int date)
	{
		try
		{
			if (date == 0)
			{
				return false;
			}

			// The date must be yyyyMMdd; for example, 20240599 gives 2024, 5 and 99, which
			// resolves to May 31.
			string Date = date.ToString("00000000");

			short Year  = Convert.ToInt16(Date.Substring(0, 4));
			short Month = Convert.ToInt16(Date.Substring(4, 2));
			short Day   = Convert.ToInt16(Date.Substring(6, 2));

			if (Month < 1 || Month > 12)
			{
				return false;
			}

			if ((Day < 1 || Day > 31) && Day != 99)
			{
				return false;
			}

			return IsHoliday(company, attr, Year, Month, Day);
		}
		catch (Exception ex)
		{
			return Bf.Errorlog(ex);
		}
	}
}
}
