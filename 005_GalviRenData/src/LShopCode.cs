/*
 * Keeps rows of the LShopCode table, keyed by Company, Shop, Key1 and Key2, in the record F, read
 * either from the database or from a static in-memory copy that Load fills. Load reads every row
 * sorted by Company, Shop, Key1, Display, Key2 into ArrayList and stores in key1Array the first
 * position of each Key1 value. GetArray and NextData scan forward from that position, and Get
 * switches to them only once ArrayUsing is true. Get and GetArray either copy the found row into F
 * and leave GetStatus true, or call StructInitialize, which blanks F around the requested keys and
 * leaves GetStatus false. StringToStruct and FieldsToString move F to and from delimited text,
 * while InsertSQL, UpdateSQL and DeleteSQL build literal SQL that Insert, Update and Delete run
 * through a caller's BData.
 */
using GalviRen.Common;

namespace GalviRen.Data
{
	/// <summary>
	/// Each instance has its own F and status fields, but the memory-table members are static, so
	/// one Load serves every instance.
	/// </summary>
	public class LShopCode
	{
		//네임 멤버
		public struct StructLShopCode
		{
			/// <summary>
			/// Get, GetName, GetArray and NextData only return rows with 0 here, while Load copies
			/// every row whatever its value.
			/// </summary>
			public short   Recid;			//계정의 사용 상태를 표시한다.  0.정상, 9.사용중지
			public short   Company;			//사업장 코드
			public short   Shop;			//사업장 코드
			/// <summary>
			/// Also used as the index into key1Array, so only values from 0 to 9998 work with Load
			/// and the memory lookups.
			/// </summary>
			public short   Key1;				//코드의 구분
			public int     Key2;			//코드 Key값
			/// <summary>
			/// Stored in the column named CName, which GetName reads and UpdateSQL writes.
			/// </summary>
			public string  Name;			//명칭
			public string  Name2;			//명칭
			public string  Namex;			//명칭
			/// <summary>
			/// NextData skips rows where this is nonzero; Get and GetArray still return them.
			/// </summary>
			public short   InputStop;		//입력금지
			/// <summary>
			/// Load sorts rows within one Key1 by this before Key2, so the memory scans meet Key2
			/// values in display order, not numeric order.
			/// </summary>
			public short   Display;			//표시순서
			public string  Color;			//코드의 색상 정보
			public string  X1;				//유니코드 XML
			public string  X2;				//유니코드 XML
			public string  X3;				//기타 첨언
			public string  X4;				//유니코드 XML
			public string  Lang1;			//다중언어
			public string  Lang2;			//다중언어
			public string  Lang3;			//다중언어
			public string  Lang4;			//다중언어
			public int     N1;				//숫자 항목
			public int     N2;				//숫자 항목
			public int     N3;				//숫자 항목
			public int     N4;				//숫자 항목
			public int     N5;				//숫자 항목
			public int     N6;				//숫자 항목
			public int     N7;				//숫자 항목
			public int     N8;				//숫자 항목
			public int     N9;				//숫자 항목
			public int     N10;				//숫자 항목
			public int     N11;				//숫자 항목
			public int     N12;				//숫자 항목
			public int     N13;				//숫자 항목
			public int     N14;				//숫자 항목
			public int     N15;				//숫자 항목
			public int     N16;				//숫자 항목
			public string  Memo;		//비고
			/// <summary>
			/// These six values are written exactly as the record holds them; nothing in this class
			/// fills in the current date, time or user.
			/// </summary>
			public int     CreateDate;	//... 등록자료의 등록일자및 사용자
			public int     CreateTime;	//... 등록자료의 등록시간및 사용자
			public int     CreateUser;	//... 등록자료의 등록시간및 사용자
			public int     UpdateDate;	//... 최종수정의 일자및 사용자
			public int     UpdateTime;	//... 최종수정의 등록시간및 사용자
			public int     UpdateUser;	//... 최종수정의 등록시간및 사용자
		}
	
		//네임 멤버
		public StructLShopCode F = new StructLShopCode();
		
		//최종 처리 상태 정보
		public bool			GetStatus		= false;	// Function의 처리상태
		/// <summary>
		/// Set by GetArray and NextData to the position their scan starts from, or to -1 when
		/// key1Array has no entry; Load resets it to -1.
		/// </summary>
		public int			LastKey1Index	= 0;		// 최종 처리 Index.
		public int			LastKey1		= 0;		// 최종 처리 Index.

		//배열 멤버
		public static StructLShopCode[] ArrayList;		//배열용 구조물
		/// <summary>
		/// Load clears this before it fills the arrays and sets it only after the last row is
		/// stored, so until then Get falls back to the database.
		/// </summary>
		public static bool		ArrayUsing = false;	//배열 사용 여부
		/// <summary>
		/// The number of rows copied into ArrayList, and the next slot Load writes to; the scans
		/// stop here rather than at ArrayList.Length.
		/// </summary>
		public static int		ArrayIndex = 0;		//배열 Index
		/// <summary>
		/// Indexed by a Key1 value, it holds the ArrayList position of the first row with that Key1
		/// over all companies and shops, or -1 if there is none; it has 9999 slots.
		/// </summary>
		public static int[]		key1Array;			//Shop Index 배열

		/// <summary>
		/// Reads one row through the caller's BData, matching all four keys and Recid 0. Returns
		/// true with the row in F, or false with F blanked by StructInitialize. The reader is
		/// closed in finally, and the BData itself is left for the caller to close.
		/// </summary>
		public bool Get(BData data,short company,short shop,short key1,int key2)
		{
			try
			{
				// The keys are numbers, so they go into the SQL as plain digits with no quoting.
				string Sql = "Select * From LShopCode"
					+ " Where " + "Company=" + company.ToString() 
					+ " And Shop=" + shop.ToString() 
					+ " And Key1=" + key1.ToString() 
					+ " And Key2=" + key2.ToString() 
								+ " And Recid=0";

				data.ExecuteReader(Sql);

				if (data.Read()) 
				{
					F = DataToStruct(data);
					GetStatus = true;
				}
				else
				{
					//데이타가 없을때 구조물 초기화
					GetStatus = StructInitialize(company,shop,key1,key2);
				}
			}
			catch(System.Exception e)
			{
				// GetStatus takes whatever Bf.Errorlog returns, and then the exception is passed
				// on to the caller.
				GetStatus = Bf.Errorlog(e);
				throw e;
			}
			finally
			{
				data.dr.Close();
			}

			return GetStatus;
		}

		/// <summary>
		/// Shortcut that uses the memory table whenever Load has completed.
		/// </summary>
		public bool Get(short company,short shop,short key1,int key2)
		{
			try
			{
				return Get(company,shop,key1,key2,true);
			}
			catch(System.Exception e)
			{
				throw e;
			}

		}

		/// <summary>
		/// Calls GetArray only when the memory table is ready and the caller allows it. Otherwise
		/// it opens its own BData, runs the database Get and closes the BData afterwards.
		/// </summary>
		public bool Get(short company,short shop,short key1,int key2, bool useMemoryTable)
		{
			try
			{
				if(ArrayUsing == true && useMemoryTable == true)
				{
					//Array 사용
					return GetArray(company,shop,key1,key2);
				}
				else
				{
					//Data사용
					BData data = new BData();
					bool result = Get(data,company,shop,key1,key2);
					data.Close();
					return result;
				}
			}
			catch(System.Exception e)
			{
				GetStatus = Bf.Errorlog(e);
				throw e;
			}
		}

		/// <summary>
		/// Fetches only the CName column for the four keys and Recid 0. Returns "" and sets
		/// GetStatus false when no row matches. F is not touched, and the memory table is never
		/// used.
		/// </summary>
		public string GetName(BData data,short company,short shop,short key1,int key2)
		{
			string returnString="";
			try
			{
				string Sql = "Select CName From LShopCode"
					+ " Where " + "Company=" + company.ToString() 
					+ " And Shop=" + shop.ToString() 
					+ " And Key1=" + key1.ToString() 
					+ " And Key2=" + key2.ToString() 
								+ " And Recid=0";

				data.ExecuteReader(Sql);

				if (data.Read()) 
				{
					returnString = data.ToString("CName");
					GetStatus = true;
				}
				else
				{
					returnString = "";
					GetStatus = false;
				}
			}
			catch(System.Exception e)
			{
				GetStatus = Bf.Errorlog(e);
				throw e;
			}
			finally
			{
				data.dr.Close();
			}
			return returnString;
		}

		/// <summary>
		/// Opens and closes its own BData around GetName.
		/// </summary>
		public string GetName(short company,short shop,short key1,int key2)
		{
			try
			{
				BData data = new BData();
				string returnString = GetName(data,company,shop,key1,key2);
				data.Close();
				return returnString;
			}
			catch(System.Exception e)
			{
				GetStatus = Bf.Errorlog(e);
				throw e;
			}
		}

		/// <summary>
		/// Delegates to the five-argument overload and returns the GetStatus it leaves.
		/// </summary>
		public bool GetArray(short company,short shop,short key1,int key2)
		{
			try
			{
				GetArray(company,shop,key1,key2,-1);
				return GetStatus;

			}
			catch(System.Exception e)
			{
				GetStatus = Bf.Errorlog(e);
				throw e;
			}
		}

		/// <summary>
		/// Scans ArrayList from key1Array[key1] for a Recid 0 row that matches all four keys. Rows
		/// are sorted by Company first, so the first row with this Key1 anywhere comes at or before
		/// every row with this Key1 under the wanted company and shop, and no row is skipped. Rows
		/// of an earlier company or shop are passed over, and a later company, a later shop or a
		/// larger Key1 ends the scan. Key2 never ends it, because rows within a Key1 are ordered by
		/// Display first. Load must have run.
		/// </summary>
		public bool GetArray(short company,short shop,short key1,int key2,int key1Index)
		{
			try
			{
				GetStatus = true;
				// Example: if the rows are (1,1,5,7), (1,2,3,4) and (1,2,5,10), then key1Array[5]
				// is 0. Looking up (1,2,5,10) starts at 0, passes the first row on its lower Shop,
				// passes the second because no branch stops it, and matches the third. A key1
				// outside 0 to 9998 throws here.
				LastKey1Index = key1Array[key1];
				// No row of any company has this Key1, so nothing can match.
				if(LastKey1Index==-1)
				{
				  LastKey1Index = -1;
					GetStatus = StructInitialize(company,shop,key1,key2);
					return GetStatus;
				}
				else
				{
					for(int i=LastKey1Index;i<ArrayIndex;i++)
					{
						if (ArrayList[i].Company == company
							&& ArrayList[i].Shop == shop
							&& ArrayList[i].Key1 == key1
							&& ArrayList[i].Key2 == key2
							&& ArrayList[i].Recid == 0
							)
						{
							F = ArrayList[i];
							return GetStatus = true;
						}
						else if( ArrayList[i].Company < company)
							continue;
						else if( ArrayList[i].Company > company)
							break;
						else if( ArrayList[i].Shop < shop)
							continue;
						else if( ArrayList[i].Shop > shop)
							break;
						else if( ArrayList[i].Key1 > key1)
							break;
						else if( ArrayList[i].Key2 > key2)
							continue;
					}
				}
				// Reached after a break or at the end of the loaded rows: there is no match, so F
				// is blanked and false is returned.
				GetStatus = StructInitialize(company,shop,key1,key2);
			}
			catch(System.Exception e)
			{
				GetStatus = Bf.Errorlog(e);
				throw e;
			}
			return GetStatus;
		}

		//다음 데이타 읽기
		public bool NextData(short company,short shop,short key1,int key2, int mode)
		{
			// Moves from key2 to a neighbouring active row (Recid 0 and InputStop 0) with the same
			// Company, Shop and Key1 in the memory table. Mode 1 takes the first such row in table
			// order whose Key2 is larger. Mode 2 overwrites F with each row whose Key2 is smaller
			// and ends on the last one in table order. Any other mode finds nothing and ends in
			// StructInitialize.
			try
			{
				// Holds the Key2 of the row mode 2 chose last, with 0 meaning none yet; a chosen
				// row whose own Key2 is 0 therefore counts as not found.
				int nextNumber = 0;
				
				LastKey1Index = key1Array[key1];
				if(LastKey1Index == -1)
				{
					// Unknown Key1: returns the GetStatus left by the previous call and leaves F
					// unchanged.
					return GetStatus;
				}

				for(int i=LastKey1Index;i<ArrayIndex;i++)
				{
					if(ArrayList[i].Company == company 
						&& ArrayList[i].Shop == shop 
						&& ArrayList[i].Key1 == key1 
						&& ArrayList[i].Recid == 0
						&& ArrayList[i].InputStop == 0)
					{
						// Example: rows for one Company, Shop and Key1 are stored as Key2 30, 10,
						// 20 by Display. Mode 1 from 10 returns 30. Mode 2 from 25 passes 10, then
						// 20, and ends with 20 in F.
						if(mode == 1 && ArrayList[i].Key2 > key2) // Next
						{
							F = ArrayList[i];
							return GetStatus = true;
						} 
						else if(mode == 2 && ArrayList[i].Key2 < key2) // Prev
						{
							nextNumber = ArrayList[i].Key2;
							F = ArrayList[i];
							GetStatus = true;
						}
					}
					
					// A larger Key1 under the same Company and Shop ends the group. No later
					// company or shop stops the loop, so without such a row it runs to the end of
					// the loaded rows.
					if(ArrayList[i].Company == company && ArrayList[i].Shop == shop && ArrayList[i].Key1 > key1)
					{
						// Mode 2 returns the row already in F.
						if(mode == 2 && nextNumber != 0)
							return true;
						
						return GetStatus = StructInitialize(company,shop,key1,key2);
					}
				}
				// The same ending applies when the loop runs out of rows.
				if(mode == 2 && nextNumber != 0)
					return true;
				GetStatus = StructInitialize(company,shop,key1,key2);
			}
			catch(System.Exception e)
			{
				GetStatus = Bf.Errorlog(e);
				throw e;
			}
			return GetStatus;
		}

		/// <summary>
		/// Fills the static memory table from the database. If the table is empty it returns false
		/// and leaves the arrays unchanged; otherwise it rebuilds key1Array and ArrayList and
		/// returns the GetStatus that DataToStruct left, which is true once a row has been read.
		/// Errors are logged and return false instead of being rethrown.
		/// </summary>
		public bool Load()
		{
			BData	data = new BData();
			//합계 변수
			int		recordCount=0;
			short   luKey1=0;
			
			try
			{
				Bf.Putfile(Bf.EventType.Information,"Memory Loading Start.(LShopCode)");
				// This count sizes ArrayList exactly. A row added between this query and the full
				// read would not fit, so its store throws into the catch and ArrayUsing stays
				// false.
				data.ExecuteReader("Select Count(*) From LShopCode");
				if (data.Read()) 
				{	
					recordCount = data.ToInt32(0);
				}
				data.Close();
				
				if(recordCount==0)
					return false;

				// Every Key1 slot starts at -1, meaning no row.
				key1Array = new int[9999];
				for(int i=0;i<key1Array.Length;i++)
					key1Array[i] = -1;
				ArrayList = new StructLShopCode[recordCount];

				// GetArray and NextData depend on this sort order; changing it breaks their early
				// stops.
				string Sql = "Select * From LShopCode"
							+ " Order By Company, Shop, Key1, Display, Key2";
								
				// Cleared before refilling, so Get uses the database while the arrays are only
				// partly built.
				ArrayUsing = false;
				ArrayIndex = 0;

				data.ExecuteReader(Sql);
				while (data.Read()) 
				{
					ArrayList[ArrayIndex] = DataToStruct(data);

					// Only the first row with each Key1 is recorded, so each entry points at the
					// earliest position over all companies and shops; a Key1 outside 0 to 9998
					// throws here.
					if(key1Array[ArrayList[ArrayIndex].Key1] == -1)
					{
						luKey1=ArrayList[ArrayIndex].Key1;
						key1Array[ArrayList[ArrayIndex].Key1] = ArrayIndex;
					}

					ArrayIndex++;
					
				}
				// Set only after every row is in place.
				ArrayUsing = true;
				LastKey1Index = -1;
				Bf.Putfile(Bf.EventType.Information,"Memory Loading Normal Terminated.(LShopCode Count=" + ArrayIndex.ToString() + ")");
				
			}
			catch(System.Exception e)
			{
				Bf.Errorlog(e);
				Bf.Putfile(Bf.EventType.Error,"Memory Loading Abnormal Terminated.(LShopCode)");
				GetStatus = false;
			}
			finally
			{
				data.Close();
			}
			return GetStatus;
		}

		/// <summary>
		/// 데이타 리이스를 구조물로 이동
		/// </summary>
		public StructLShopCode DataToStruct(BData data)
		{
			// Copies the current reader row into a new struct by column position. Each typed read
			// uses index and moves it on, so the column order of Select * on LShopCode must match
			// this sequence exactly.
			StructLShopCode returnStruct = new StructLShopCode();
			int index = 0;

			try
			{
				returnStruct.Recid		=	data.ToInt16(ref index);
				returnStruct.Company	=	data.ToInt16(ref index);
				returnStruct.Shop		=	data.ToInt16(ref index);
				returnStruct.Key1		=	data.ToInt16(ref index);
				returnStruct.Key2		=	data.ToInt32(ref index);
				returnStruct.Name		=	data.ToString(ref index);
				returnStruct.Name2		=	data.ToString(ref index);
				returnStruct.Namex		=	data.ToString(ref index);
				returnStruct.InputStop	=	data.ToInt16(ref index);
				returnStruct.Display	=	data.ToInt16(ref index);
				returnStruct.Color		=	data.ToString(ref index);
				returnStruct.X1			=	data.ToString(ref index);
				returnStruct.X2			=	data.ToString(ref index);
				returnStruct.X3			=	data.ToString(ref index);
				returnStruct.X4			=	data.ToString(ref index);
				returnStruct.Lang1		=	data.ToString(ref index);
				returnStruct.Lang2		=	data.ToString(ref index);
				returnStruct.Lang3		=	data.ToString(ref index);
				returnStruct.Lang4		=	data.ToString(ref index);
				returnStruct.N1			=	data.ToInt32(ref index);
				returnStruct.N2			=	data.ToInt32(ref index);
				returnStruct.N3			=	data.ToInt32(ref index);
				returnStruct.N4			=	data.ToInt32(ref index);
				returnStruct.N5			=	data.ToInt32(ref index);
				returnStruct.N6			=	data.ToInt32(ref index);
				returnStruct.N7			=	data.ToInt32(ref index);
				returnStruct.N8			=	data.ToInt32(ref index);
				returnStruct.N9			=	data.ToInt32(ref index);
				returnStruct.N10			=	data.ToInt32(ref index);
				returnStruct.N11			=	data.ToInt32(ref index);
				returnStruct.N12			=	data.ToInt32(ref index);
				returnStruct.N13			=	data.ToInt32(ref index);
				returnStruct.N14			=	data.ToInt32(ref index);
				returnStruct.N15			=	data.ToInt32(ref index);
				returnStruct.N16			=	data.ToInt32(ref index);
				returnStruct.Memo      = data.ToString(ref index);
				returnStruct.CreateDate = data.ToInt32(ref index);
				returnStruct.CreateTime = data.ToInt32(ref index);
				returnStruct.CreateUser = data.ToInt32(ref index);
				returnStruct.UpdateDate = data.ToInt32(ref index);
				returnStruct.UpdateTime = data.ToInt32(ref index);
				returnStruct.UpdateUser = data.ToInt32(ref index);
				
				// Each successful row leaves GetStatus true, and Load uses this as its return
				// value.
				GetStatus = true;
			}
			catch(System.Exception e)
			{
				// The log names the column at the position where reading stopped.
				GetStatus = Bf.Errorlog(e,"Data F=" + data.dr.GetName(index) + ".Index="+ index.ToString());
				throw e;
			}

			return returnStruct;

		}

		/// <summary>
		/// 레이스 자료를 구조물로 이동
		/// </summary>
		public bool StringToStruct(string response)
		{
			//구분 문자로 전문 분리
			int index=0;
			try
			{
				// Fields are taken in struct order from the tab-separated pieces, and once the
				// pieces run out each later field gets 0 or "". Example: "0\t1\t2" sets Recid 0,
				// Company 1 and Shop 2 and blanks all the rest. Pieces beyond the 42nd are
				// ignored.
				string[] responses = response.Split('\t');
	
				// The first five fields use System.Convert, which throws on text that is not a
				// number, including an empty piece.
				F.Recid		=	responses.Length==index ? (short)0 :System.Convert.ToInt16(responses[index++]);	
				F.Company	=	responses.Length==index ? (short)0 :System.Convert.ToInt16(responses[index++]);	
				F.Shop		=	responses.Length==index ? (short)0 :System.Convert.ToInt16(responses[index++]);	
				F.Key1		=	responses.Length==index ? (short)0 :System.Convert.ToInt16(responses[index++]);	
				F.Key2		=	responses.Length==index ? 0 :System.Convert.ToInt32(responses[index++]);	
				F.Name		=	responses.Length==index ? "" :System.Convert.ToString(responses[index++]) ;	
				F.Name2		=	responses.Length==index ? "" :System.Convert.ToString(responses[index++]) ;	
				F.Namex		=	responses.Length==index ? "" :System.Convert.ToString(responses[index++]) ;	
				F.InputStop	=	responses.Length==index ? (short)0 :Bf.ToInt16(responses[index++]);	
				F.Display	=	responses.Length==index ? (short)0 :Bf.ToInt16(responses[index++]);	
				F.Color		=	responses.Length==index ? "" :System.Convert.ToString(responses[index++]) ;	
				F.X1		=	responses.Length==index ? "" :System.Convert.ToString(responses[index++]) ;	
				F.X2		=	responses.Length==index ? "" :System.Convert.ToString(responses[index++]) ;	
				F.X3		=	responses.Length==index ? "" :System.Convert.ToString(responses[index++]) ;	
				F.X4		=	responses.Length==index ? "" :System.Convert.ToString(responses[index++]) ;
				F.Lang1		=	responses.Length==index ? "" :System.Convert.ToString(responses[index++]) ;	
				F.Lang2		=	responses.Length==index ? "" :System.Convert.ToString(responses[index++]) ;	
				F.Lang3		=	responses.Length==index ? "" :System.Convert.ToString(responses[index++]) ;	
				F.Lang4		=	responses.Length==index ? "" :System.Convert.ToString(responses[index++]) ;	
				F.N1		=	responses.Length==index ? 0 :Bf.ToInt32(responses[index++]);	
				F.N2		=	responses.Length==index ? 0 :Bf.ToInt32(responses[index++]);	
				F.N3		=	responses.Length==index ? 0 :Bf.ToInt32(responses[index++]);	
				F.N4		=	responses.Length==index ? 0 :Bf.ToInt32(responses[index++]);	
				F.N5		=	responses.Length==index ? 0 :Bf.ToInt32(responses[index++]);	
				F.N6		=	responses.Length==index ? 0 :Bf.ToInt32(responses[index++]);	
				F.N7		=	responses.Length==index ? 0 :Bf.ToInt32(responses[index++]);	
				F.N8		=	responses.Length==index ? 0 :Bf.ToInt32(responses[index++]);	
				F.N9		=	responses.Length==index ? 0 :Bf.ToInt32(responses[index++]);	
				F.N10		=	responses.Length==index ? 0 :Bf.ToInt32(responses[index++]);	
				F.N11		=	responses.Length==index ? 0 :Bf.ToInt32(responses[index++]);	
				F.N12		=	responses.Length==index ? 0 :Bf.ToInt32(responses[index++]);	
				F.N13		=	responses.Length==index ? 0 :Bf.ToInt32(responses[index++]);	
				F.N14		=	responses.Length==index ? 0 :Bf.ToInt32(responses[index++]);	
				F.N15		=	responses.Length==index ? 0 :Bf.ToInt32(responses[index++]);	
				F.N16		=	responses.Length==index ? 0 :Bf.ToInt32(responses[index++]);
				F.Memo		=	responses.Length==index ? "" :System.Convert.ToString(responses[index++]) ;	
				F.CreateDate =	responses.Length==index ? 0 :Bf.ToInt32(responses[index++]);	
				F.CreateTime =	responses.Length==index ? 0 :Bf.ToInt32(responses[index++]);	
				F.CreateUser =	responses.Length==index ? 0 :Bf.ToInt32(responses[index++]);	
				F.UpdateDate =	responses.Length==index ? 0 :Bf.ToInt32(responses[index++]);	
				F.UpdateTime =	responses.Length==index ? 0 :Bf.ToInt32(responses[index++]);	
				F.UpdateUser =	responses.Length==index ? 0 :Bf.ToInt32(responses[index++]);	

				return GetStatus = true;
			}
			catch(System.Exception e)
			{
				// By this point index has already moved past the piece being converted, so a bad
				// Company, at position 1, logs Index=2. Fields before the failing one have already
				// been overwritten in F.
				GetStatus = Bf.Errorlog(e,"Index=" + index.ToString());
				throw e;
			}
		}

		/// <summary>
		/// 구조물의 자료를 레이스 자료로 변환
		/// </summary>
		public System.Text.StringBuilder FieldsToString()
		{
			// Writes F's 42 fields in the order StringToStruct reads them, each followed by
			// Global.SplitChar, the last field included. A null string field adds nothing but its
			// separator.
			System.Text.StringBuilder returnString = new System.Text.StringBuilder("");
			try
			{
				returnString.Append(F.Recid.ToString()		+ GalviRen.Common.Global.SplitChar);
				returnString.Append(F.Company.ToString()	+ GalviRen.Common.Global.SplitChar);
				returnString.Append(F.Shop.ToString()		+ GalviRen.Common.Global.SplitChar);
				returnString.Append(F.Key1.ToString()		+ GalviRen.Common.Global.SplitChar);
				returnString.Append(F.Key2.ToString()		+ GalviRen.Common.Global.SplitChar);
				returnString.Append(F.Name					+ GalviRen.Common.Global.SplitChar);
				returnString.Append(F.Name2					+ GalviRen.Common.Global.SplitChar);
				returnString.Append(F.Namex					+ GalviRen.Common.Global.SplitChar);
				returnString.Append(F.InputStop.ToString()	+ GalviRen.Common.Global.SplitChar);
				returnString.Append(F.Display.ToString()	+ GalviRen.Common.Global.SplitChar);
				returnString.Append(F.Color					+ GalviRen.Common.Global.SplitChar);
				returnString.Append(F.X1					+ GalviRen.Common.Global.SplitChar);
				returnString.Append(F.X2					+ GalviRen.Common.Global.SplitChar);
				returnString.Append(F.X3					+ GalviRen.Common.Global.SplitChar);
				returnString.Append(F.X4					+ GalviRen.Common.Global.SplitChar);
				returnString.Append(F.Lang1					+ GalviRen.Common.Global.SplitChar);
				returnString.Append(F.Lang2					+ GalviRen.Common.Global.SplitChar);
				returnString.Append(F.Lang3					+ GalviRen.Common.Global.SplitChar);
				returnString.Append(F.Lang4					+ GalviRen.Common.Global.SplitChar);
				returnString.Append(F.N1.ToString()			+ GalviRen.Common.Global.SplitChar);
				returnString.Append(F.N2.ToString()			+ GalviRen.Common.Global.SplitChar);
				returnString.Append(F.N3.ToString()			+ GalviRen.Common.Global.SplitChar);
				returnString.Append(F.N4.ToString()			+ GalviRen.Common.Global.SplitChar);
				returnString.Append(F.N5.ToString()			+ GalviRen.Common.Global.SplitChar);
				returnString.Append(F.N6.ToString()			+ GalviRen.Common.Global.SplitChar);
				returnString.Append(F.N7.ToString()			+ GalviRen.Common.Global.SplitChar);
				returnString.Append(F.N8.ToString()			+ GalviRen.Common.Global.SplitChar);
				returnString.Append(F.N9.ToString()			+ GalviRen.Common.Global.SplitChar);
				returnString.Append(F.N10.ToString()		+ GalviRen.Common.Global.SplitChar);
				returnString.Append(F.N11.ToString()		+ GalviRen.Common.Global.SplitChar);
				returnString.Append(F.N12.ToString()		+ GalviRen.Common.Global.SplitChar);
				returnString.Append(F.N13.ToString()		+ GalviRen.Common.Global.SplitChar);
				returnString.Append(F.N14.ToString()		+ GalviRen.Common.Global.SplitChar);
				returnString.Append(F.N15.ToString()		+ GalviRen.Common.Global.SplitChar);
				returnString.Append(F.N16.ToString()		+ GalviRen.Common.Global.SplitChar);
				returnString.Append(F.Memo					+ GalviRen.Common.Global.SplitChar);
				returnString.Append(F.CreateDate.ToString() + GalviRen.Common.Global.SplitChar);
				returnString.Append(F.CreateTime.ToString() + GalviRen.Common.Global.SplitChar);
				returnString.Append(F.CreateUser.ToString() + GalviRen.Common.Global.SplitChar);
				returnString.Append(F.UpdateDate.ToString() + GalviRen.Common.Global.SplitChar);
				returnString.Append(F.UpdateTime.ToString() + GalviRen.Common.Global.SplitChar);
				returnString.Append(F.UpdateUser.ToString() + GalviRen.Common.Global.SplitChar);
				
				return returnString;
			}
			catch(System.Exception e)
			{
				GetStatus = Bf.Errorlog(e);
				throw e;
			}
		}

		/// <summary>
		/// 구조물의 저장용 변수를 초기화
		/// </summary>
		public bool StructInitialize(short company,short shop,short key1,int key2)
		{
			// Resets F to an empty record that carries the requested keys with Recid 0, so callers
			// can still see which keys were asked for. It always sets GetStatus to false and
			// returns it, which lets the lookups report "not found" in one step.
			try
			{
				F.Recid			=	0;
				F.Company		=	company;
				F.Shop			=	shop;
				F.Key1			=	key1;
				F.Key2			=	key2;
				F.Name			=	"";
				F.Name2			=	"";
				F.Namex			=	"";
				F.InputStop		=	0;
				F.Display		=	0;
				F.Color			=	"";
				F.X1			=	"";
				F.X2			=	"";
				F.X3			=	"";
				F.X4			=	"";
				F.Lang1			=	"";
				F.Lang2			=	"";
				F.Lang3			=	"";
				F.Lang4			=	"";
				F.N1			=	0;
				F.N2			=	0;
				F.N3			=	0;
				F.N4			=	0;
				F.N5			=	0;
				F.N6			=	0;
				F.N7			=	0;
				F.N8			=	0;
				F.N9			=	0;
				F.N10			=	0;
				F.N11			=	0;
				F.N12			=	0;
				F.N13			=	0;
				F.N14			=	0;
				F.N15			=	0;
				F.N16			=	0;
				F.Memo			=	"";
				F.CreateDate	=	0;
				F.CreateTime	=	0;
				F.CreateUser	=	0;
				F.UpdateDate	=	0;
				F.UpdateTime	=	0;
				F.UpdateUser	=	0;

				return GetStatus = false;
			}
			catch(System.Exception e)
			{
				GetStatus = Bf.Errorlog(e);
				throw e;
			}
		}

		/// <summary>
		/// 자료의 Insert SQL 문
		/// </summary>
		public bool Insert(BData data,StructLShopCode fields)
		{
			// Runs the InsertSQL text through the caller's BData and passes on its result.
			// ArrayList is not updated, so GetArray sees the new row only after Load runs again.
			try
			{
				if(data.Execute(InsertSQL(fields).ToString()))
					return true;
				else
					return false;

			}
			catch(System.Exception e)
			{
				GetStatus = Bf.Errorlog(e,"Insert");
				throw e;

			}

		}

		/// <summary>
		/// 자료의 Insert SQL 문
		/// </summary>
		public System.Text.StringBuilder InsertSQL(StructLShopCode fields)
		{

			System.Text.StringBuilder returnString = new System.Text.StringBuilder("");

			try
			{
				// Values are listed without column names, so they must follow the table's column
				// order, the same order DataToStruct reads. Numbers go in bare, and strings go in
				// single quotes after SqlText doubles any quote inside them.
				returnString.Append ("Insert into LShopCode Values (");

				returnString.Append(" " + fields.Recid.ToString());
				returnString.Append("," + fields.Company.ToString());
				returnString.Append("," + fields.Shop.ToString());
				returnString.Append("," + fields.Key1.ToString());
				returnString.Append("," + fields.Key2.ToString());
				returnString.Append(",'" + SqlText(fields.Name) + "'");
				returnString.Append(",'" + SqlText(fields.Name2) + "'");
				returnString.Append(",'" + SqlText(fields.Namex) + "'");
				returnString.Append("," + fields.InputStop.ToString());
				returnString.Append("," + fields.Display.ToString());
				returnString.Append(",'" + SqlText(fields.Color) + "'");
				returnString.Append(",'" + SqlText(fields.X1) + "'");
				returnString.Append(",'" + SqlText(fields.X2) + "'");
				returnString.Append(",'" + SqlText(fields.X3) + "'");
				returnString.Append(",'" + SqlText(fields.X4) + "'");
				returnString.Append(",'" + SqlText(fields.Lang1) + "'");
				returnString.Append(",'" + SqlText(fields.Lang2) + "'");
				returnString.Append(",'" + SqlText(fields.Lang3) + "'");
				returnString.Append(",'" + SqlText(fields.Lang4) + "'");
				returnString.Append("," + fields.N1.ToString());
				returnString.Append("," + fields.N2.ToString());
				returnString.Append("," + fields.N3.ToString());
				returnString.Append("," + fields.N4.ToString());
				returnString.Append("," + fields.N5.ToString());
				returnString.Append("," + fields.N6.ToString());
				returnString.Append("," + fields.N7.ToString());
				returnString.Append("," + fields.N8.ToString());
				returnString.Append("," + fields.N9.ToString());
				returnString.Append("," + fields.N10.ToString());
				returnString.Append("," + fields.N11.ToString());
				returnString.Append("," + fields.N12.ToString());
				returnString.Append("," + fields.N13.ToString());
				returnString.Append("," + fields.N14.ToString());
				returnString.Append("," + fields.N15.ToString());
				returnString.Append("," + fields.N16.ToString());
				returnString.Append(",'" + SqlText(fields.Memo) + "'");
				returnString.Append("," + fields.CreateDate.ToString());
				returnString.Append("," + fields.CreateTime.ToString());
				returnString.Append("," + fields.CreateUser.ToString());
				returnString.Append("," + fields.UpdateDate.ToString());
				returnString.Append("," + fields.UpdateTime.ToString());
				returnString.Append("," + fields.UpdateUser.ToString());
				returnString.Append(")");
				
				return returnString;
			}
			catch(System.Exception e)
			{
				GetStatus = Bf.Errorlog(e,"SQL="+returnString);
				throw e;
			}
		}


		/// <summary>
		/// 자료의 Update SQL 문
		/// </summary>
		public bool Update(BData data,StructLShopCode fields)
		{
			// Uses key2 0, so Key2 is left unchanged and the row is found by fields.Key2.
			try
			{
				if(data.Execute(UpdateSQL(fields,0).ToString()))
					return true;
				else
					return false;
			}
			catch(System.Exception e)
			{
				Bf.Errorlog(e,"Update");
				throw e;
			}
		}

		/// <summary>
		/// A nonzero key2 is the row's current Key2: the row it finds gets its Key2 from
		/// fields.Key2. Example: fields.Key2 20 with key2 10 produces "Key2=20" in the Set part and
		/// "Key2=10" in the Where clause.
		/// </summary>
		public bool Update(BData data,StructLShopCode fields, int key2)
		{
			try
			{
				if(data.Execute(UpdateSQL(fields,key2).ToString()))
					return true;
				else
					return false;
			}
			catch(System.Exception e)
			{
				Bf.Errorlog(e,"Update");
				throw e;
			}
		}

		/// <summary>
		/// 자료의 Update SQL 문
		/// </summary>
		public System.Text.StringBuilder UpdateSQL(StructLShopCode fields, int key2)
		{

			// Sets every column except Company, Shop and Key1, which appear only in the Where
			// clause and so can never change here.
			System.Text.StringBuilder returnString = new System.Text.StringBuilder("");

			try
			{
				returnString.Append("Update LShopCode Set");

				returnString.Append(" LShopCode.Recid=" + fields.Recid.ToString());
				// Key2 is rewritten only when a separate current key2 is given.
				if(key2!=0)
					returnString.Append(",LShopCode.Key2=" + fields.Key2.ToString());
				// The three name fields are written to the columns CName, CName2 and CNamex.
				returnString.Append(",LShopCode.CName='" + SqlText(fields.Name) + "'");
				returnString.Append(",LShopCode.CName2='" + SqlText(fields.Name2) + "'");
				returnString.Append(",LShopCode.CNamex='" + SqlText(fields.Namex) + "'");
				returnString.Append(",LShopCode.InputStop=" + fields.InputStop.ToString());
				returnString.Append(",LShopCode.Display=" + fields.Display.ToString());
				returnString.Append(",LShopCode.Color='" + SqlText(fields.Color) + "'");
				returnString.Append(",LShopCode.X1='" + SqlText(fields.X1) + "'");
				returnString.Append(",LShopCode.X2='" + SqlText(fields.X2) + "'");
				returnString.Append(",LShopCode.X3='" + SqlText(fields.X3) + "'");
				returnString.Append(",LShopCode.X4='" + SqlText(fields.X4) + "'");
				returnString.Append(",LShopCode.Lang1='" + SqlText(fields.Lang1) + "'");
				returnString.Append(",LShopCode.Lang2='" + SqlText(fields.Lang2) + "'");
				returnString.Append(",LShopCode.Lang3='" + SqlText(fields.Lang3) + "'");
				returnString.Append(",LShopCode.Lang4='" + SqlText(fields.Lang4) + "'");
				returnString.Append(",LShopCode.N1=" + fields.N1.ToString());
				returnString.Append(",LShopCode.N2=" + fields.N2.ToString());
				returnString.Append(",LShopCode.N3=" + fields.N3.ToString());
				returnString.Append(",LShopCode.N4=" + fields.N4.ToString());
				returnString.Append(",LShopCode.N5=" + fields.N5.ToString());
				returnString.Append(",LShopCode.N6=" + fields.N6.ToString());
				returnString.Append(",LShopCode.N7=" + fields.N7.ToString());
				returnString.Append(",LShopCode.N8=" + fields.N8.ToString());
				returnString.Append(",LShopCode.N9=" + fields.N9.ToString());
				returnString.Append(",LShopCode.N10=" + fields.N10.ToString());
				returnString.Append(",LShopCode.N11=" + fields.N11.ToString());
				returnString.Append(",LShopCode.N12=" + fields.N12.ToString());
				returnString.Append(",LShopCode.N13=" + fields.N13.ToString());
				returnString.Append(",LShopCode.N14=" + fields.N14.ToString());
				returnString.Append(",LShopCode.N15=" + fields.N15.ToString());
				returnString.Append(",LShopCode.N16=" + fields.N16.ToString());
				returnString.Append(",LShopCode.Memo='" + SqlText(fields.Memo) + "'");
				returnString.Append(",LShopCode.CreateDate=" + fields.CreateDate.ToString());
				returnString.Append(",LShopCode.CreateTime=" + fields.CreateTime.ToString());
				returnString.Append(",LShopCode.CreateUser=" + fields.CreateUser.ToString());
				returnString.Append(",LShopCode.UpdateDate=" + fields.UpdateDate.ToString());
				returnString.Append(",LShopCode.UpdateTime=" + fields.UpdateTime.ToString());
				returnString.Append(",LShopCode.UpdateUser=" + fields.UpdateUser.ToString());
				
				returnString.Append(" Where LShopCode.Company=" + fields.Company.ToString());
				returnString.Append(" And   LShopCode.Shop=" + fields.Shop.ToString());
				returnString.Append(" And   LShopCode.Key1=" + fields.Key1.ToString());
				// A key2 of 0 means the row is matched on the record's own Key2.
				if(key2==0)
					returnString.Append("   And LShopCode.Key2=" + fields.Key2);
				else
					returnString.Append("   And LShopCode.Key2=" + key2);

				return returnString;

			}
			catch(System.Exception e)
			{
				GetStatus = Bf.Errorlog(e,"SQL="+returnString);
				throw e;
			}
		}


		/// <summary>
		/// 자료의 Delete SQL 문
		/// </summary>
		public bool Delete(BData data,StructLShopCode fields,int mode)
		{
			try
			{
				// Builds DeleteSQL with the same mode and runs it through the caller's BData.
				if(data.Execute(DeleteSQL(fields,mode).ToString()))
					return true;
				else
					return false;
			}
			catch(System.Exception e)
			{
				GetStatus = Bf.Errorlog(e);
				throw e;
			}
		}

		/// <summary>
		/// Delete Function SQL
		/// </summary>
		public System.Text.StringBuilder DeleteSQL(StructLShopCode fields,int mode)
		{

			System.Text.StringBuilder returnString = new System.Text.StringBuilder("");

			try
			{
				returnString.Append("Delete From LShopCode");

				// Only mode 0 adds the four-key Where clause; any other mode produces a Delete
				// with no condition, which removes every row of LShopCode.
				if(mode==0)
				{
					returnString.Append(" Where LShopCode.Company=" + fields.Company);
					returnString.Append("   And LShopCode.Shop=" + fields.Shop);
					returnString.Append("   And LShopCode.Key1=" + fields.Key1);
					returnString.Append("   And LShopCode.Key2=" + fields.Key2);
				}
				return returnString;

			}
			catch(System.Exception e)
			{
				Bf.Errorlog(e,"SQL="+returnString);
				throw e;
			}
		}

		/// <summary>
		/// SQL 문자열 값의 작은따옴표 처리
		/// </summary>
		private static string SqlText(string value)
		{
			// Null becomes empty and each single quote is doubled, so it's is written as it''s
			// inside the SQL literal.
			return value == null ? "" : value.Replace("'", "''");
		}

	}
}
