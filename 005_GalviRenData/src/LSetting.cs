/*
 * Reads rows of the LSetting table, keyed by company, section, key1 and key2. Each read comes
 * either straight from the database through BData or from a static in-memory copy that Load fills.
 * Load sorts every row into ArrayList and builds arrayKey, an index of where each
 * company/section/key1 group starts. It then sets ArrayUsing, so the Get overloads and GetMessage
 * switch to GetArray. GetArray and StructInitialize leave their result in the instance field F and
 * report hit or miss through the return value and GetStatus. The typed Get overloads all convert
 * the result of the string Get.
 */
using System;
using GalviRen.Common;

namespace GalviRen.Data
{
	/// <summary>
	/// Local Setting
	/// </summary>
	public class LSetting
	{
		/// <summary>
		/// One table row; DataToStruct fills it from a reader, and StructInitialize builds a
		/// default one when a lookup misses.
		/// </summary>
		public struct StructLSetting
		{
			public short Recid;
			public short SCompany;
			public string SSection;
			public string SKey1;
			public string SKey2;
			public string SValue;
			public string SValue2;
			public string SLang_1;
			public string SLang_2;
			public string SLang_3;
			public string SLang_4;
			public string SLang2_1;
			public string SLang2_2;
			public string SLang2_3;
			public string SLang2_4;
			public string Memo;
			public string UsedAP;
			public int CreateDate;
			public int CreateTime;
			public int CreateUser;
			public int UpdateDate;
			public int UpdateTime;
			public int UpdateUser;
		}
		/// <summary>
		/// Static and so shared by all instances; Load fills it in SCompany, SSection, SKey1, SKey2
		/// order, and GetArray relies on that order to scan one key group.
		/// </summary>
		public static StructLSetting[] ArrayList;
		/// <summary>
		/// Holds the last record found or defaulted by GetArray, GetStruct2 or StructInitialize;
		/// each of those calls overwrites it, so read it right after the call that filled it.
		/// </summary>
		public StructLSetting F = new StructLSetting();

		/// <summary>
		/// Set true by a cache hit or a DataToStruct read, and false by StructInitialize or by the
		/// catch in Load.
		/// </summary>
		public bool GetStatus = false;



		#region Get
		/// <summary>
		/// Uses the caller's open BData and leaves closing it to the caller. Returns the first
		/// column of the first matching row with Recid 0, or defaultValue when no row matches;
		/// errors are logged and rethrown.
		/// </summary>
		public string Get(BData data, short company, string section, string key1, string key2, string defaultValue)
		{
			string aCon = defaultValue;

			try
			{
				string aSql = "Select SValue from LSetting Where SCompany=" + company + " And SSection='" + Quote(section) + "' And Skey1='" + Quote(key1) + "' And SKey2='" + Quote(key2) + "' And Recid=0";
				data.ExecuteReader(aSql);
				if (data.dr.Read())
				{
					aCon = data.ToString(0);
				}
			}
			catch(Exception e) 
			{
				Bf.Errorlog(e);
				throw e;
			}
			return aCon;
		}
		public string Get(short company, string section, string key1, string key2, string defaultValue)
		{
			string aCon = "";

			try
			{
				if (ArrayUsing)
				{
					// On a miss GetArray calls StructInitialize, which puts defaultValue into
					// F.SValue, so both branches return F.SValue and a miss still yields the
					// default.
					if (GetArray(company,section,key1,key2, defaultValue))
					{
						aCon = F.SValue;
					}
					else
					{
						aCon = F.SValue;
					}
				}
				else
				{
					// Without the cache, each call opens its own BData and closes it after the
					// lookup.
					BData aData = new BData();
					aCon = Get(aData, company, section, key1, key2, defaultValue);
					aData.Close();
				}
				return aCon;
			}
			catch(Exception e) 
			{
				Bf.Errorlog(e);
				throw e;
			}
		}

		/// <summary>
		/// The default travels as text and is converted back. An empty stored value gives 0 rather
		/// than the default: a row holding "" with default 5 returns 0. Non-numeric text makes
		/// Convert.ToInt32 throw, which is logged and rethrown.
		/// </summary>
		public int Get(short company, string section, string key1, string key2, int defaultValue)
		{
			try
			{
				string aCon = Get(company, section, key1, key2, defaultValue.ToString());
				if (aCon == "")
				{
					return 0;
				}
				else
				{
					return Convert.ToInt32(aCon);
				}
			}
			catch(Exception e) 
			{
				Bf.Errorlog(e);
				throw e;
			}
		}

		/// <summary>
		/// Same pattern as the int overload; Convert.ToInt16 throws an OverflowException for values
		/// outside -32768..32767.
		/// </summary>
		public short Get(short company, string section, string key1, string key2, short defaultValue)
		{
			try
			{
				string aCon = Get(company, section, key1, key2, defaultValue.ToString());
				if (aCon == "")
				{
					return 0;
				}
				else
				{
					return Convert.ToInt16(aCon);
				}
			}
			catch(Exception e) 
			{
				Bf.Errorlog(e);
				throw e;
			}
		}

		/// <summary>
		/// Same pattern as the int overload; defaultValue.ToString and Convert.ToSingle both use
		/// the current culture, so the default converts back to the same number.
		/// </summary>
		public float Get(short company, string section, string key1, string key2, float defaultValue)
		{
			try
			{
				string aCon = Get(company, section, key1, key2, defaultValue.ToString());
				if (aCon == "")
				{
					return 0;
				}
				else
				{
					return Convert.ToSingle(aCon);
				}
			}
			catch(Exception e) 
			{
				Bf.Errorlog(e);
				throw e;
			}
		}

		public double Get(short company, string section, string key1, string key2, double defaultValue)
		{
			try
			{
				string aCon = Get(company, section, key1, key2, defaultValue.ToString());
				if (aCon == "")
				{
					return 0;
				}
				else
				{
					return Convert.ToDouble(aCon);
				}
			}
			catch(Exception e) 
			{
				Bf.Errorlog(e);
				throw e;
			}
		}

		/// <summary>
		/// Same pattern as the int overload, with Convert.ToDecimal.
		/// </summary>
		public decimal Get(short company, string section, string key1, string key2, decimal defaultValue)
		{
			try
			{
				string aCon = Get(company, section, key1, key2, defaultValue.ToString());
				if (aCon == "")
				{
					return 0;
				}
				else
				{
					return Convert.ToDecimal(aCon);
				}
			}
			catch(Exception e) 
			{
				Bf.Errorlog(e);
				throw e;
			}
		}
		#endregion

		#region GetStruct
		/*=======================================================
		 * Database에 있는 내용 Struct에 가져오기
		 * aSql에 Select 조회명령어는 제외하고 정의 함.
		=======================================================*/
		public StructLSetting[] GetStruct(short company, string section, string key1, string key2)
		{
			// Sizes the result with a Count(*) query, then fills it from a second query with the
			// same filter ordered by SKey2. Rows match on company, key1 and any SKey2 that starts
			// with key2, so a key2 of "" matches every SKey2.
			BData aData = new BData();

			try
			{
				aData.ExecuteReader("Select Count(*) from LSetting Where SCompany=" + company + " And Skey1='" + Quote(key1) + "' And SKey2 Like '" + Quote(key2) + "%' And Recid=0");
				// This local F shadows the instance field F, so this method leaves the field
				// untouched.
				StructLSetting[] F;
				if (aData.Read())
				{
					F = new StructLSetting[aData.ToInt32(0)];
				}
				else
				{
					// If the count cannot be read, an empty array is returned; finally still
					// closes aData.
					F = new StructLSetting[0];
					return F;
				}
				// The reader must be closed before the same BData runs the second query.
				aData.Close();
				aData.ExecuteReader("Select * from LSetting Where SCompany=" + company + " And Skey1='" + Quote(key1) + "' And SKey2 Like '" + Quote(key2) + "%' And Recid=0 Order by SKey2");
				int i = 0;
				while(aData.Read())
				{
					F[i] = DataToStruct(aData);
					i = i + 1;
				}
				return F;
			}
			catch(Exception e) 
			{
				Bf.Errorlog(e);
				throw e;
			}
			finally
			{
				aData.Close();
			}
		}
		#endregion

		#region GetStruct2
		/// <summary>
		/// Returns the first row of the GetStruct filter in SKey2 order. With no match, it defaults
		/// the field F with an empty SValue, sets GetStatus false and returns a copy of that
		/// struct.
		/// </summary>
		public StructLSetting GetStruct2(short company, string section, string key1, string key2)
		{
			BData aData = new BData();

			try
			{
				aData.ExecuteReader("Select * from LSetting Where SCompany=" + company + " And Skey1='" + Quote(key1) + "' And SKey2 Like '" + Quote(key2) + "%' And Recid=0 Order by SKey2");
				StructLSetting F;
				if (aData.Read())
				{
					F = DataToStruct(aData);
				}
				else
				{
					GetStatus = StructInitialize(company, section, key1, key2, "");
					F = this.F;
				}
				return F;
			}
			catch(Exception e) 
			{
				Bf.Errorlog(e);
				throw e;
			}
			finally
			{
				aData.Close();
			}
		}
		#endregion

		#region GetArray
		/*=======================================================
		 * 점수가 적을때 적합한 방식
		=======================================================*/
		public bool GetArray(short company, string section, string key1, string key2, string defaultValue)
		{
			try
			{
				// Starts as true; every miss path below resets it to false through
				// StructInitialize.
				GetStatus = true;

				//  For Key(Array)
				int aIndex = -1;
				// Linear scan of the group index for the company, section and key1 triple; a hit
				// gives the position of that group's first row in ArrayList.
				for(int i=0; i<arrayKeyIndex; i++)
				{
					 if (arrayKey[i].SCompany == company && arrayKey[i].SSection == section && arrayKey[i].SKey1 == key1) 
					 {
						 aIndex = arrayKey[i].Index;
						 break;
					 }
				}
				if (aIndex == -1)
				{
					return GetStatus = StructInitialize(company, section, key1, key2, defaultValue);
				}
				// Find Value
				for(int i=aIndex; i<ArrayIndex; i++)
				{
					// Scans forward from the group start. Because ArrayList is sorted, rows with
					// this key1 follow one another, and the scan stops at the first row whose
					// SKey1 differs.
					if (ArrayList[i].SCompany == company && ArrayList[i].SSection == section && ArrayList[i].SKey1 == key1 && ArrayList[i].SKey2 == key2 && ArrayList[i].Recid == 0) 
					{
						F = ArrayList[i];
						return GetStatus = true;
					}
					if (!ArrayList[i].SKey1.Equals(key1))
					{
						break;
					}
				}
				return GetStatus = StructInitialize(company, section, key1, key2, defaultValue);
			}
			catch(Exception e) 
			{
				GetStatus = Bf.Errorlog(e);
				throw e;
			}
		}
		#endregion

		#region Load
		/// <summary>
		/// While false, Get and GetMessage query the database instead of the cache.
		/// </summary>
		public static bool ArrayUsing = false;
		public static int ArrayIndex = 0;
		/// <summary>
		/// One entry per company/section/key1 group; Index is the position of that group's first
		/// row in ArrayList.
		/// </summary>
		public struct StructKey
		{
			public short SCompany;
			public string SSection;
			public string SKey1;
			public int Index;
		}
		private static StructKey[] arrayKey;
		private static int arrayKeyIndex = 0;

		/*==============================================================
		 * 프로그램 실행때 Local Setting을 파라메타를 메모리에 Loding 시킴
		 * 속도 향상을 위해서.
		==============================================================*/
		public bool Load()
		{
			BData aData = new BData();
			int index = 0;

			try
			{
				Bf.Putfile(Bf.EventType.Event, "Memory Loading Start.(LSetting)");
				aData.ExecuteReader("Select Count(*) From LSetting");
				if (aData.Read())
				{
					index = aData.ToInt32(0);
				}
				aData.Close();
				// An empty table returns false before anything is reset, so the previous cache and
				// ArrayUsing stay as they were.
				if (index == 0)
				{
					return false;
				}
				// Both arrays are sized to the row count; arrayKey never needs more, since at most
				// one entry is added per row.
				ArrayList = new StructLSetting[index];
				// ArrayUsing stays false while the arrays are rebuilt, so lookups made in the
				// meantime go to the database; it turns true only after all rows are read.
				ArrayUsing = false;
				ArrayIndex = 0;
				arrayKey = new StructKey[index];
				arrayKeyIndex = 0;
				string key1 = "";
				string aSql = "Select * From LSetting Order by SCompany, SSection, SKey1, SKey2";
				aData.ExecuteReader(aSql);
				while(aData.Read())
				{
					ArrayList[ArrayIndex] = DataToStruct(aData);
					// A new group starts when SKey1 changes, or when company or section differ
					// from the last group entry. For example, rows (1,A,x), (1,A,x), (1,B,x) give
					// two groups, at Index 0 and 2, because the third row keeps SKey1 x but
					// changes section.
					if (key1 != ArrayList[ArrayIndex].SKey1 || (arrayKeyIndex > 0 && (arrayKey[arrayKeyIndex - 1].SCompany != ArrayList[ArrayIndex].SCompany || arrayKey[arrayKeyIndex - 1].SSection != ArrayList[ArrayIndex].SSection)))
					{
						arrayKey[arrayKeyIndex].SCompany = ArrayList[ArrayIndex].SCompany;
						arrayKey[arrayKeyIndex].SSection = ArrayList[ArrayIndex].SSection;
						arrayKey[arrayKeyIndex].SKey1 = ArrayList[ArrayIndex].SKey1;
						arrayKey[arrayKeyIndex].Index = ArrayIndex;
						key1 = ArrayList[ArrayIndex].SKey1;
						arrayKeyIndex ++;
					}
					ArrayIndex ++;
				}
				ArrayUsing = true;
				Bf.Putfile(Bf.EventType.Event, "Memory Loading Normal Terminated.(LSetting Count=" + ArrayIndex.ToString() + ")");
			}
			catch(Exception e) 
			{
				// Failures are logged and swallowed, so Load returns false instead of throwing.
				Bf.Errorlog(e);
				Bf.Putfile(Bf.EventType.Exception, "Memory Loading Abnormal Terminated.(LSetting)");
				GetStatus = false;
			}
			finally
			{
				aData.Close();
			}
			// After a successful load this is the true that DataToStruct left for the rows read.
			return GetStatus;
		}

		public StructLSetting DataToStruct(BData data)
		{
			StructLSetting aData = new StructLSetting();
			// i is the column position passed by reference to each BData reader, and the catch
			// logs the column name at i. The assignments below follow the column order that Select
			// * returns for the table.
			int i = 0;

			try
			{
				aData.Recid        = data.ToInt16 (ref i);
				aData.SCompany     = data.ToInt16 (ref i);
				aData.SSection     = data.ToString(ref i);                        
				aData.SKey1        = data.ToString(ref i);                     
				aData.SKey2        = data.ToString(ref i);                     
				aData.SValue       = data.ToString(ref i);                        
				aData.SValue2      = data.ToString(ref i);                    
				aData.SLang_1      = data.ToString(ref i);                        
				aData.SLang_2      = data.ToString(ref i);                        
				aData.SLang_3      = data.ToString(ref i);                        
				aData.SLang_4      = data.ToString(ref i);                        
				aData.SLang2_1     = data.ToString(ref i);                       
				aData.SLang2_2     = data.ToString(ref i);                       
				aData.SLang2_3     = data.ToString(ref i);                       
				aData.SLang2_4     = data.ToString(ref i);                       
				aData.Memo         = data.ToString(ref i);                    
				aData.UsedAP       = data.ToString(ref i);  
				aData.CreateDate   = data.ToInt32 (ref i);                        
				aData.CreateTime   = data.ToInt32 (ref i);                        
				aData.CreateUser   = data.ToInt32 (ref i);                        
				aData.UpdateDate   = data.ToInt32 (ref i);                        
				aData.UpdateTime   = data.ToInt32 (ref i);                        
				aData.UpdateUser   = data.ToInt32 (ref i);                        
				GetStatus = true;
			}
			catch(Exception e) 
			{
				GetStatus = Bf.Errorlog(e, "Data Fields=" + data.dr.GetName(i) + ".Index=" + i.ToString());
				throw e;
			}
			return aData;
		}

		/// <summary>
		/// Fills the field F with the requested keys and defaultValue, blanks the other strings and
		/// zeros the numbers. It returns false, so GetArray can hand it back directly as a miss.
		/// </summary>
		public bool StructInitialize(short company, string section, string key1, string key2, string defaultValue)
		{
			try
			{
				F.Recid = 0;
				F.SCompany = company;
				F.SSection = section;
				F.SKey1 = key1;
				F.SKey2 = key2;
				F.SValue = defaultValue;
				F.SValue2 = "";
				F.SLang_1 = "";
				F.SLang_2 = "";
				F.SLang_3 = "";
				F.SLang_4 = "";
				F.SLang2_1 = "";
				F.SLang2_2 = "";
				F.SLang2_3 = "";
				F.SLang2_4 = "";
				F.Memo = "";
				F.UsedAP = "";
				F.CreateDate = 0;
				F.CreateTime = 0;
				F.CreateUser = 0;
				F.UpdateDate = 0;
				F.UpdateTime = 0;
				F.UpdateUser = 0;
				return GetStatus = false;
			}
			catch(Exception e) 
			{
				GetStatus = Bf.Errorlog(e);
				throw e;
			}
		}
		#endregion

		#region GetMessage
		/*======================================================
		 * Message 처리용으로 만든 메소스.
		 * ===================================================*/
		public string GetMessage(short company, string type, short code, string message)
		{
			string aCon = "";
			string tCode = "";

			try
			{
				// A blank or "*" type returns the message untouched with no lookup; the default
				// case does the same for any other unknown type.
				if (type.Trim() == "" || type.Trim() == "*")
				{
					return message;
				}
				switch (type.Trim())
				{
					case "W":
						tCode = "Warning";
	                  break;
					case "E":
						tCode = "Error";
						break;
					case "S":
						tCode = "System";
						break;
					case "U":
						tCode = "User";
						break;
					default:
						return message;
				}

				if (ArrayUsing)
				{
					// Key2 is the code padded to four digits, so 7 becomes "0007". On a miss aCon
					// stays "", since the empty default is never copied into it.
					if (GetArray(company, "Message", tCode, code.ToString("0000"), ""))
					{
						aCon = F.SValue + "\r\n" + F.Memo;
					}
				}
				else
				{
					BData aData = new BData();
					string aSql = "Select SValue, Memo from LSetting Where SCompany=" + company + " And SSection='Message' And SKey1='" + tCode + "' And SKey2='" + code.ToString("0000") + "' And Recid=0";
					aData.ExecuteReader(aSql);
					if (aData.dr.Read())
					{
						aCon = aData.ToString(0) + "\r\n" + aData.ToString(1);
					}
					aData.Close();
				}
				// A hit with SValue "Saved", Memo "" and message "x" gives "Saved\r\n\r\nx"; a
				// miss with the same message gives "\r\nx".
				if (message != "")
				{
					aCon = aCon + "\r\n" + message;
				}
				return aCon;
			}
			catch(Exception e) 
			{
				Bf.Errorlog(e);
				throw e;
			}
		}
		#endregion

		/// <summary>
		/// Doubles each single quote so the value fits inside a SQL string literal, so O'Neil
		/// becomes O''Neil; null stays null.
		/// </summary>
		private static string Quote(string value)
		{
			return value == null ? null : value.Replace("'", "''");
		}
	}
}
