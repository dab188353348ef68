/*
 * Maps rows of the LCompany table to a struct and back, with a process-wide cache of the whole
 * table. Get fills the instance's F from the database or from the static array that Load fills.
 * When no row matches, StructInitialize resets F and reports false. DataToStruct, StringToStruct,
 * FieldsToString and StructInitialize all walk the same fixed field sequence, so any new column
 * has to be added to each of them in the same position. UpdateCustNo and UpdateLastSNo increment
 * counters in the database and then re-read the row to return the new value.
 */
using System;
using System.Data.SqlClient;
using System.Text;
using GalviRen.Common;

namespace GalviRen.Data
{
	public class LCompany 
	{
		/// <summary>
		/// One company row. The Comment, Message, LastSNo and Flg arrays hold 6, 4, 4 and 8 slots,
		/// and every reader and writer below loops with those counts.
		/// </summary>
		public struct StructLCompany
		{
			public short Recid;
			public short Company;
			public string CompanyName;
			public short InputStop;
			public short HShop;
			public short AShop;
			public short GCode;
			public short GGroup;
			public short User;
			public short KGroup;
			public string Zip;
			public string Address1;
			public string Address2;
			public string TelD;
			public string TelC;
			public string Fax;
			public string DYaku;
			public string DName;
			public string[] Comment;
			public string[] Message;
			public string URLHomePage;
			public string EMailSupport;
			public string EMailContact;
			public string EMailEtc;
			public int LastCustNo;
			public int[] LastSNo;
			public short[] Flg;
			public string Memo;
			public string Color;
			public int Filler1;
			public int Filler2;
			public int Filler3;
			public int Filler4;
			public string FillerX1;
			public string FillerX2;
			public string FillerX3;
			public string FillerX4;
			public int KDate;
			public int MDate;
			public int YDate;
			public int ZDate;
			public int ZMonth;
			public int TDate;
			public int TMonth;
			public int NDate;
			public int CreateDate;
			public int CreateTime;
			public int CreateUser;
			public int UpdateDate;
			public int UpdateTime;
			public int UpdateUser;
		}
		/// <summary>
		/// Working record that every lookup overwrites. Assigning a cached struct to it copies the
		/// array references, so F's arrays are then the same objects as the cached entry's.
		/// </summary>
		public StructLCompany F = new StructLCompany();
		/// <summary>
		/// Outcome of the last call on this instance. Most methods also return it.
		/// </summary>
		public bool GetStatus = false;

		/// <summary>
		/// Shared by all instances and filled only by Load. It holds every table row, ordered by
		/// Company.
		/// </summary>
		public static StructLCompany[] ArrayList;
		/// <summary>
		/// Only true after Load has finished reading the rows; while it is false, Get goes to the
		/// database instead.
		/// </summary>
		public static bool ArrayUsing=false;
		/// <summary>
		/// Number of filled slots in ArrayList. Searches stop here, not at the array length.
		/// </summary>
		public static int ArrayIndex=0;

		/// <summary>
		/// Allocates the array fields of F so that StructInitialize and StringToStruct can write
		/// into them by index.
		/// </summary>
		public LCompany()
		{
			F.Comment  = new string[6];
			F.Message  = new string[4];
			F.LastSNo  = new int[4];
			F.Flg      = new short[8];
		}
		/// <summary>
		/// Reads the Recid 0 row for one company using a caller-owned connection. The finally block
		/// closes only the reader, so the caller must still close data. A missing row resets F
		/// through StructInitialize and returns false. Errors are logged and rethrown.
		/// </summary>
		public bool Get(BData data,short company)
		{
			try
			{
				string sql="Select * From LCompany Where Company="+company+" and Recid=0";
				data.ExecuteReader(sql);
				if(data.Read())
				{
					F=DataToStruct(data);
					GetStatus=true;
				}
				else
				{
					GetStatus=StructInitialize(company);
				}
			}
			catch (Exception ex)
			{
				GetStatus=GalviRen.Common.Bf.Errorlog(ex);
				throw ex;
			}
			finally
			{
				data.dr.Close();
			}
			return GetStatus;
		}
		/// <summary>
		/// Shortcut that lets the cache answer if Load has filled it.
		/// </summary>
		public bool Get(short company)
		{
			try
			{
				return Get(company,true);
			}
			catch (Exception e)
			{
				throw e;
			}
		}
		/// <summary>
		/// Serves from the static cache when it is loaded and the caller allows it. Otherwise it
		/// opens a private BData, reads the row, and closes the connection.
		/// </summary>
		public bool Get(short company,bool useMemoryTable)
		{
			try
			{
				if(ArrayUsing && useMemoryTable)
				{
					return GetArray(company);
				}
				else
				{
					BData data=new BData();
					bool status=Get(data,company);
					data.Close();
					return status;
				}
			}
			catch (Exception ex)
			{
				GetStatus=GalviRen.Common.Bf.Errorlog(ex);
				throw ex;
			}
		}
		/// <summary>
		/// Scans the cache in order and matches on Company only; Recid is not checked here. For
		/// companies 1, 3, 5 and a request for 3, F becomes the second entry. No match resets F and
		/// returns false.
		/// </summary>
		public bool GetArray(short company)
		{
			try
			{
				GetStatus=true;
				for (int i=0;i<ArrayIndex;i++)
				{
					if(ArrayList[i].Company==company)
					{
						F=ArrayList[i];
						return GetStatus=true;
					}
				}
				GetStatus=StructInitialize(company);
			}
			catch (Exception ex)
			{
				GetStatus=GalviRen.Common.Bf.Errorlog(ex);
				throw ex;
			}
			return GetStatus;
		}
		/// <summary>
		/// Steps through the cache to a neighbouring company, skipping entries whose InputStop is
		/// not zero or whose Recid is not zero. Mode 1 returns the first qualifying entry with a
		/// larger Company; because Load orders by Company, that is the next one up. Mode 2 keeps
		/// overwriting F with every qualifying smaller Company, so the last one wins. For 1, 3, 5
		/// and company 5 that is 3. Any other mode, or no hit, resets F and returns false.
		/// </summary>
		public bool NextData(short company,int mode)
		{
			try
			{
				short nowCompany=0;
				int i=0;
				for(;i<ArrayIndex;i++)
				{
					if(mode==1 
						&& ArrayList[i].Company > company
						&& ArrayList[i].InputStop == 0
						&& ArrayList[i].Recid == 0)
					{
						F=ArrayList[i];
						return GetStatus=true;
					}
					if(mode==2 
						&& ArrayList[i].Company < company
						&& ArrayList[i].InputStop == 0
						&& ArrayList[i].Recid == 0)
					{
						nowCompany=ArrayList[i].Company;
						F= ArrayList[i];
						GetStatus=true;
					}
				}
				// A qualifying company numbered 0 sets nowCompany back to 0, so in that case the
				// method reports not found even though F was copied.
				if(mode==2 && nowCompany!=0)
				{
					return GetStatus=true;
				}
				else
				{
					return GetStatus=StructInitialize(company);
				}
			}
			catch (Exception e)
			{
				GetStatus=GalviRen.Common.Bf.Errorlog(e);
				throw e;
			}	
		}
		/// <summary>
		/// Counts Recid 0 rows by reading every row of the result. Only the loop counter is used;
		/// no SQL count is run.
		/// </summary>
		public int GetCompanyCount()
		{
			BData data=new BData();
			int cnt=0;
			try 
			{
				data.ExecuteReader("Select Company From LCompany Where Recid=0");
				while(data.Read()) 
				{
					cnt++;
				}
				return cnt;
			}
			catch (Exception ex)
			{
				GetStatus=GalviRen.Common.Bf.Errorlog(ex);
				throw ex;
			}
			finally
			{
				data.Close();
			}
		}
		/// <summary>
		/// Rebuilds the static cache. A Count(*) over all rows sizes the array; then every row, of
		/// any Recid, is read in Company order. If the table is empty it returns false before the
		/// array is touched, so an existing cache is left as it was.
		/// </summary>
		public bool Load()
		{
			BData data=new BData();
			int cnt=0;
			try 
			{
				GalviRen.Common.Bf.Putfile(Bf.EventType.NORMAL,"Memory Loading Start.(LCompany)");
				data.ExecuteReader("Select Count(*) From LCompany");
				if(data.Read())
				{
					cnt=data.ToInt32(0);
				}
				// The same BData is closed after the count query so that it can run the second
				// query.
				data.Close();
				if(cnt==0)
				{
					return false;
				}
				ArrayList =new StructLCompany[cnt];
				// Turns off cache lookups until the array is full, so other callers read from the
				// database in the meantime.
				ArrayUsing=false;
				ArrayIndex=0;
				string sql="Select * From LCompany Order by Company";
				data.ExecuteReader(sql);
				while(data.Read()) 
				{
					ArrayList[ArrayIndex]=DataToStruct(data);
					ArrayIndex++;
				}
				ArrayUsing=true;
				GalviRen.Common.Bf.Putfile(Bf.EventType.NORMAL,"Memory Loading Normal Terminated.(LCompany Count="+ArrayIndex.ToString()+")");
			}
			catch (Exception ex)
			{
				GalviRen.Common.Bf.Errorlog(ex);
				GalviRen.Common.Bf.Putfile(Bf.EventType.EXCEPTION,"Memory Loading Abnormal Terminated.(LCompany)");
				GetStatus=false;	
			}
			finally
			{
				data.Close();
			}
			// On success the value comes from the last DataToStruct call, which sets it true.
			// After an exception it is false.
			return GetStatus;
		}
		/// <summary>
		/// Copies the current reader row into a new struct with fresh arrays, so cached entries
		/// never share arrays with each other. Column index i is passed by ref through each reader
		/// call, so the order of these reads must match the column order returned by Select *. On
		/// failure the log names the column at the current index.
		/// </summary>
		public  StructLCompany DataToStruct(BData data)
		{
			StructLCompany rc=new StructLCompany();
			rc.Comment = new string[6];
			rc.Message = new string[4];
			rc.LastSNo = new int[4];
			rc.Flg     = new short[8];
			int i = 0;
			try
			{
				rc.Recid      = data.ToInt16(ref i);
				rc.Company    = data.ToInt16(ref i);
				rc.CompanyName = data.ToString(ref i);
				rc.InputStop  = data.ToInt16(ref i);
				rc.HShop      = data.ToInt16(ref i);
				rc.AShop      = data.ToInt16(ref i);
				rc.GCode      = data.ToInt16(ref i);
				rc.GGroup     = data.ToInt16(ref i);
				rc.User       = data.ToInt16(ref i);
				rc.KGroup     = data.ToInt16(ref i);
				rc.Zip        = data.ToString(ref i);
				rc.Address1   = data.ToString(ref i);
				rc.Address2   = data.ToString(ref i);
				rc.TelD       = data.ToString(ref i);
				rc.TelC       = data.ToString(ref i);
				rc.Fax        = data.ToString(ref i);
				rc.DYaku      = data.ToString(ref i);
				rc.DName      = data.ToString(ref i);        
				for(int j=0;j<6;j++)
				{
					rc.Comment[j]  = data.ToString(ref i);
				}
				for(int j=0;j<4;j++)
				{
					rc.Message[j]  = data.ToString(ref i);
				}
				rc.URLHomePage        = data.ToString(ref i);
				rc.EMailSupport        = data.ToString(ref i);
				rc.EMailContact        = data.ToString(ref i);
				rc.EMailEtc        = data.ToString(ref i);
				rc.LastCustNo = data.ToInt32(ref i);
				for(int j=0;j<4;j++)
				{
					rc.LastSNo[j] = data.ToInt32(ref i);
				}
				for(int j=0;j<8;j++)
				{
					rc.Flg[j] = data.ToInt16(ref i);
				}
				rc.Memo        = data.ToString(ref i);
				rc.Color       = data.ToString(ref i);
				rc.Filler1    = data.ToInt32(ref i);
				rc.Filler2    = data.ToInt32(ref i);
				rc.Filler3    = data.ToInt32(ref i);
				rc.Filler4    = data.ToInt32(ref i);
				rc.FillerX1   = data.ToString(ref i);
				rc.FillerX2   = data.ToString(ref i);
				rc.FillerX3   = data.ToString(ref i);
				rc.FillerX4   = data.ToString(ref i);
				rc.KDate      = data.ToInt32(ref i);
				rc.MDate      = data.ToInt32(ref i);
				rc.YDate      = data.ToInt32(ref i);
				rc.ZDate      = data.ToInt32(ref i);
				rc.ZMonth     = data.ToInt32(ref i);
				rc.TDate      = data.ToInt32(ref i);
				rc.TMonth     = data.ToInt32(ref i);
				rc.NDate      = data.ToInt32(ref i);
				rc.CreateDate = data.ToInt32(ref i);
				rc.CreateTime = data.ToInt32(ref i);
				rc.CreateUser = data.ToInt32(ref i);
				rc.UpdateDate = data.ToInt32(ref i);
				rc.UpdateTime = data.ToInt32(ref i);
				rc.UpdateUser = data.ToInt32(ref i);
				GetStatus=true;
			}
			catch (Exception ex)
			{
				GetStatus=GalviRen.Common.Bf.Errorlog(ex,"Data F="+data.dr.GetName(i)+".Index="+i.ToString());
				throw ex;
			}
			return rc;
		}
		
		/// <summary>
		/// Fills F from a string split on tab characters, in the same field order that
		/// FieldsToString writes. Fields missing from the end become 0 or an empty string; for
		/// example, a string of only two values sets Recid and Company and resets everything else.
		/// Extra pieces are ignored. A piece that is not a number throws, and the log records its
		/// index.
		/// </summary>
		public bool StringToStruct(string  response)
		{
			int i = 0;
			try
			{
				// Splitting keeps empty pieces. An empty text field therefore still takes up its
				// position, and the fields after it stay aligned.
				string[] lines = response.Split(new char[]{'\t'});
				F.Recid      = (lines.Length <= i) ? (short)0: Convert.ToInt16( lines[i++] );
				F.Company    = (lines.Length <= i) ? (short)0: Convert.ToInt16( lines[i++] );
				F.CompanyName= (lines.Length <= i) ? "": Convert.ToString( lines[i++] );
				F.InputStop  = (lines.Length <= i) ? (short)0: Convert.ToInt16( lines[i++] );
				F.HShop      = (lines.Length <= i) ? (short)0: Convert.ToInt16( lines[i++] );
				F.AShop      = (lines.Length <= i) ? (short)0: Convert.ToInt16( lines[i++] );
				F.GCode      = (lines.Length <= i) ? (short)0: Convert.ToInt16( lines[i++] );
				F.GGroup     = (lines.Length <= i) ? (short)0: Convert.ToInt16( lines[i++] );
				F.User       = (lines.Length <= i) ? (short)0: Convert.ToInt16( lines[i++] );
				F.KGroup     = (lines.Length <= i) ? (short)0: Convert.ToInt16( lines[i++] );
				F.Zip        = (lines.Length <= i) ? "": Convert.ToString( lines[i++] );
				F.Address1   = (lines.Length <= i) ? "": Convert.ToString( lines[i++] );
				F.Address2   = (lines.Length <= i) ? "": Convert.ToString( lines[i++] );
				F.TelD       = (lines.Length <= i) ? "": Convert.ToString( lines[i++] );
				F.TelC       = (lines.Length <= i) ? "": Convert.ToString( lines[i++] );
				F.Fax        = (lines.Length <= i) ? "": Convert.ToString( lines[i++] );
				F.DYaku      = (lines.Length <= i) ? "": Convert.ToString( lines[i++] );
				F.DName      = (lines.Length <= i) ? "": Convert.ToString( lines[i++] );
				for(int j=0;j<6;j++)
				{
					// These writes go into F's existing arrays. If F was last copied from the
					// cache, the cached entry changes as well.
					F.Comment[j]  = (lines.Length <= i) ? "": Convert.ToString( lines[i++] );
				}
				for(int j=0;j<4;j++)
				{
                    F.Message[j]  =(lines.Length <= i) ? "": Convert.ToString( lines[i++] );
				}
				F.URLHomePage     =(lines.Length <= i) ? "": Convert.ToString( lines[i++] );
				F.EMailSupport    =(lines.Length <= i) ? "": Convert.ToString( lines[i++] );
				F.EMailContact    =(lines.Length <= i) ? "": Convert.ToString( lines[i++] );
				F.EMailEtc        =(lines.Length <= i) ? "": Convert.ToString( lines[i++] );
				F.LastCustNo = (lines.Length <= i) ? 0: Convert.ToInt32( lines[i++] );
				for(int j=0;j<4;j++)
				{
					F.LastSNo[j] = (lines.Length <= i) ? 0: Convert.ToInt32( lines[i++] );
				}
				for(int j=0;j<8;j++)
				{
					F.Flg[j] = (lines.Length <= i) ? (short )0: Convert.ToInt16( lines[i++] );
				}
				F.Memo        =(lines.Length <= i) ? "": Convert.ToString( lines[i++] );
				F.Color       =(lines.Length <= i) ? "": Convert.ToString( lines[i++] );
				F.Filler1     = (lines.Length <= i) ? 0: Convert.ToInt32( lines[i++] );
				F.Filler2    = (lines.Length <= i) ? 0: Convert.ToInt32( lines[i++] );
				F.Filler3    = (lines.Length <= i) ? 0: Convert.ToInt32( lines[i++] );
				F.Filler4    = (lines.Length <= i) ? 0: Convert.ToInt32( lines[i++] );
				F.FillerX1   =(lines.Length <= i) ? "": Convert.ToString( lines[i++] );
				F.FillerX2   =(lines.Length <= i) ? "": Convert.ToString( lines[i++] );
				F.FillerX3   =(lines.Length <= i) ? "": Convert.ToString( lines[i++] );
				F.FillerX4   =(lines.Length <= i) ? "": Convert.ToString( lines[i++] );
				F.KDate      =(lines.Length <= i) ? 0: Convert.ToInt32( lines[i++] );
				F.MDate      =(lines.Length <= i) ? 0: Convert.ToInt32( lines[i++] );
				F.YDate      =(lines.Length <= i) ? 0: Convert.ToInt32( lines[i++] );
				F.ZDate      =(lines.Length <= i) ? 0: Convert.ToInt32( lines[i++] );
				F.ZMonth     =(lines.Length <= i) ? 0: Convert.ToInt32( lines[i++] );
				F.TDate      =(lines.Length <= i) ? 0: Convert.ToInt32( lines[i++] );
				F.TMonth     =(lines.Length <= i) ? 0: Convert.ToInt32( lines[i++] );
				F.NDate      =(lines.Length <= i) ? 0: Convert.ToInt32( lines[i++] );
				F.CreateDate =(lines.Length <= i) ? 0: Convert.ToInt32( lines[i++] );
				F.CreateTime =(lines.Length <= i) ? 0: Convert.ToInt32( lines[i++] );
				F.CreateUser =(lines.Length <= i) ? 0: Convert.ToInt32( lines[i++] );
				F.UpdateDate =(lines.Length <= i) ? 0: Convert.ToInt32( lines[i++] );
				F.UpdateTime =(lines.Length <= i) ? 0: Convert.ToInt32( lines[i++] );
				F.UpdateUser =(lines.Length <= i) ? 0: Convert.ToInt32( lines[i++] );
				return GetStatus =true;
			}
			catch (Exception ex)
			{
				GetStatus=GalviRen.Common.Bf.Errorlog(ex,"Index="+i.ToString());
				throw ex;
			}
		}
		/// <summary>
		/// Writes every field of F in the fixed order, each followed by Global.SplitChar, including
		/// the last field. It reads from F only and does not query the database.
		/// </summary>
		public StringBuilder FieldsToString()
		{
			StringBuilder response=new StringBuilder("");
			try
			{	
				response.Append(F.Recid.ToString()+GalviRen.Common.Global.SplitChar);
				response.Append(F.Company.ToString()+GalviRen.Common.Global.SplitChar);
				response.Append(F.CompanyName+GalviRen.Common.Global.SplitChar);
				response.Append(F.InputStop.ToString()+GalviRen.Common.Global.SplitChar);
				response.Append(F.HShop.ToString()+GalviRen.Common.Global.SplitChar);
				response.Append(F.AShop.ToString()+GalviRen.Common.Global.SplitChar);
				response.Append(F.GCode.ToString()+GalviRen.Common.Global.SplitChar);
				response.Append(F.GGroup.ToString()+GalviRen.Common.Global.SplitChar);
				response.Append(F.User.ToString()+GalviRen.Common.Global.SplitChar);
				response.Append(F.KGroup.ToString()+GalviRen.Common.Global.SplitChar);
				response.Append(F.Zip+GalviRen.Common.Global.SplitChar);
				response.Append(F.Address1+GalviRen.Common.Global.SplitChar);
				response.Append(F.Address2+GalviRen.Common.Global.SplitChar);
				response.Append(F.TelD+GalviRen.Common.Global.SplitChar);
				response.Append(F.TelC+GalviRen.Common.Global.SplitChar);
				response.Append(F.Fax+GalviRen.Common.Global.SplitChar);
				response.Append(F.DYaku+GalviRen.Common.Global.SplitChar);
				response.Append(F.DName+GalviRen.Common.Global.SplitChar);        
				for(int j=0;j<6;j++)
				{
					response.Append(F.Comment[j]+GalviRen.Common.Global.SplitChar);
				}
				for(int j=0;j<4;j++)
				{
					response.Append(F.Message[j]+GalviRen.Common.Global.SplitChar);
				}
				response.Append(F.URLHomePage+GalviRen.Common.Global.SplitChar);
				response.Append(F.EMailSupport+GalviRen.Common.Global.SplitChar);
				response.Append(F.EMailContact+GalviRen.Common.Global.SplitChar);
				response.Append(F.EMailEtc+GalviRen.Common.Global.SplitChar);
				response.Append(F.LastCustNo.ToString()+GalviRen.Common.Global.SplitChar);
				for(int j=0;j<4;j++)
				{
					response.Append(F.LastSNo[j].ToString()+GalviRen.Common.Global.SplitChar);
				}
				for(int j=0;j<8;j++)
				{
					response.Append(F.Flg[j].ToString()+GalviRen.Common.Global.SplitChar);
				}
				response.Append(F.Memo+GalviRen.Common.Global.SplitChar);
				response.Append(F.Color+GalviRen.Common.Global.SplitChar);
				response.Append(F.Filler1.ToString()+GalviRen.Common.Global.SplitChar);
				response.Append(F.Filler2.ToString()+GalviRen.Common.Global.SplitChar);
				response.Append(F.Filler3.ToString()+GalviRen.Common.Global.SplitChar);
				response.Append(F.Filler4.ToString()+GalviRen.Common.Global.SplitChar);
				response.Append(F.FillerX1+GalviRen.Common.Global.SplitChar);
				response.Append(F.FillerX2+GalviRen.Common.Global.SplitChar);
				response.Append(F.FillerX3+GalviRen.Common.Global.SplitChar);
				response.Append(F.FillerX4+GalviRen.Common.Global.SplitChar);
				response.Append(F.KDate.ToString()+GalviRen.Common.Global.SplitChar);
				response.Append(F.MDate.ToString()+GalviRen.Common.Global.SplitChar);
				response.Append(F.YDate.ToString()+GalviRen.Common.Global.SplitChar);
				response.Append(F.ZDate.ToString()+GalviRen.Common.Global.SplitChar);
				response.Append(F.ZMonth.ToString()+GalviRen.Common.Global.SplitChar);
				response.Append(F.TDate.ToString()+GalviRen.Common.Global.SplitChar);
				response.Append(F.TMonth.ToString()+GalviRen.Common.Global.SplitChar);
				response.Append(F.NDate.ToString()+GalviRen.Common.Global.SplitChar);
				response.Append(F.CreateDate.ToString()+GalviRen.Common.Global.SplitChar);
				response.Append(F.CreateTime.ToString()+GalviRen.Common.Global.SplitChar);
				response.Append(F.CreateUser.ToString()+GalviRen.Common.Global.SplitChar);
				response.Append(F.UpdateDate.ToString()+GalviRen.Common.Global.SplitChar);
				response.Append(F.UpdateTime.ToString()+GalviRen.Common.Global.SplitChar);
				response.Append(F.UpdateUser.ToString()+GalviRen.Common.Global.SplitChar);
				return response;
			}
			catch (Exception ex)
			{
				GetStatus=GalviRen.Common.Bf.Errorlog(ex);
				throw ex;
			}
		}
		/// <summary>
		/// Sets F to an empty record that keeps the requested company number. It returns false on
		/// purpose, so lookups can return its result directly as "not found".
		/// </summary>
		public bool StructInitialize(short company)
		{
			try
			{
				F.Recid     =0;
				F.Company   =company;
				F.CompanyName="";
				F.InputStop =0;
				F.HShop     =0;
				F.AShop     =0;
				F.GCode     =0;
				F.GGroup    =0;
				F.User      =0;
				F.KGroup    =0;
				F.Zip       ="";
				F.Address1  ="";
				F.Address2  ="";
				F.TelD      ="";
				F.TelC      ="";
				F.Fax       ="";
				F.DYaku     ="";
				F.DName     ="";
				for(int j=0;j<6;j++)
				{
					// Clears the existing array objects instead of replacing them. After a cache
					// hit, this also clears the cached entry's arrays.
					F.Comment[j]   ="";
				}
				for(int j=0;j<4;j++)
				{
					F.Message[j]   ="";
				}
				F.URLHomePage    ="";
				F.EMailSupport    ="";
				F.EMailContact    ="";
				F.EMailEtc    ="";
				F.LastCustNo=0;
				for(int j=0;j<4;j++)
				{
					F.LastSNo[j]=0;
				}
				for(int j=0;j<8;j++)
				{
					F.Flg[j]=0;
				}
				F.Memo       ="";
				F.Color      ="";
				F.Filler1   =0;
				F.Filler2   =0;
				F.Filler3   =0;
				F.Filler4   =0;
				F.FillerX1  ="";
				F.FillerX2  ="";
				F.FillerX3  ="";
				F.FillerX4  ="";
				F.KDate     =0;
				F.MDate     =0;
				F.YDate     =0;
				F.ZDate     =0;
				F.ZMonth    =0;
				F.TDate     =0;
				F.TMonth    =0;
				F.NDate     =0;
				F.CreateDate=0;
				F.CreateTime=0;
				F.CreateUser=0;
				F.UpdateDate=0;
				F.UpdateTime=0;
				F.UpdateUser=0;
				return GetStatus=false;
			}
			catch (Exception ex)
			{
				GetStatus=GalviRen.Common.Bf.Errorlog(ex);
				throw ex;
			}
		}
		/// <summary>
		/// Reads TDate through the cache-aware Get. Any failure, thrown or not found, is logged and
		/// gives 0, so callers cannot tell a missing company from a real zero.
		/// </summary>
		public int GetTDate(short company)
		{
			try
			{
				if(!Get(company))
				{
					GalviRen.Common.Bf.Putfile(Bf.EventType.EXCEPTION,"LCompany.GetTDate:LCompany Get Error.Company="+company);
					return 0;
				}
				return F.TDate;
			}
			catch (Exception ex)
			{
				GalviRen.Common.Bf.Errorlog(ex);
				return 0;
			}
		}
		/// <summary>
		/// Same pattern as GetTDate, but returns ZDate.
		/// </summary>
		public int GetZDate(short company)
		{
			try
			{
				if(!Get(company))
				{
					GalviRen.Common.Bf.Putfile(Bf.EventType.EXCEPTION,"LCompany.GetZDate:LCompany Get Error.Company="+company);
					return 0;
				}
				return F.ZDate;
			}
			catch (Exception ex)
			{
				GalviRen.Common.Bf.Errorlog(ex);
				return 0;
			}
		}
		/// <summary>
		/// Allocates the next customer number on the caller's connection. It first checks that the
		/// row exists, then increments LastCustNo in SQL, then re-reads the row to pick up the
		/// stored value. For example, 41 becomes 42, which goes out through custNo. The update has
		/// no Recid filter, so it applies to every row with that Company.
		/// </summary>
		public bool UpdateCustNo(BData data, short company , ref int custNo)
		{
			StringBuilder sql=new StringBuilder("");
			try
			{
				if(!Get(data,company))
				{
					GalviRen.Common.Bf.Putfile(Bf.EventType.EXCEPTION,"LCompany.UpdateCustNo:LCompany Get Error.company="+company);
					return false;
				}
				sql.Append("Update LCompany Set");
				sql.Append(" LCompany.LastCustNo=LCompany.LastCustNo + 1");
				sql.Append(" Where LCompany.Company="+F.Company);
				if(!data.Execute(sql.ToString()))
				{
					return false;
				}
				if(!Get(data,company))
				{
					GalviRen.Common.Bf.Putfile(Bf.EventType.EXCEPTION,"LCompany.UpdateCustNo:LCompany Get Error.company="+company);
					return false;
				}
				custNo     = F.LastCustNo;
				return true; 
			}
			catch (Exception ex)
			{
				GalviRen.Common.Bf.Errorlog(ex,"SQL="+sql);
				throw ex;
			}
		}
		/// <summary>
		/// Allocates the next number from one of four counters. Index 1 to 4 selects column
		/// LastSNo1 to LastSNo4 and array slot index-1; for example, index 2 means column LastSNo2
		/// and F.LastSNo[1]. Any other index is logged and returns false without touching the
		/// database.
		/// </summary>
		public bool UpdateLastSNo(BData data,short company, int index, ref int lastSNo)
		{
			StringBuilder sql=new StringBuilder("");
			try
			{
				if(index <1 || index>4)
				{
					GalviRen.Common.Bf.Putfile(Bf.EventType.EXCEPTION,"LCompany.UpdateLastSNo:LCompany Get Error.(index="+index.ToString()+")");
					return false;
				}
				string lastSNoType="LastSNo"+index.ToString();
				sql.Append("Update LCompany Set LCompany."+lastSNoType+"=LCompany."+lastSNoType+" + 1");
				sql.Append(" Where LCompany.Company="+company);
				if(!data.Execute(sql.ToString()))
				{
					return false;
				}
				if(!Get(data,company))
				{
					GalviRen.Common.Bf.Putfile(Bf.EventType.EXCEPTION,"LCompany.UpdateLastSNo:LCompany Get Error.Company="+company);
					return false;
				}
				// Wraps the counter after it is re-read. If it reaches 100000000, both F and the
				// stored column are reset to 1, so the number returned never has more than eight
				// digits.
				if(F.LastSNo[index-1] > 99999999)
				{
					F.LastSNo[index-1]=1;
					sql=new StringBuilder("Update LCompany Set LCompany."+lastSNoType+"=1");
					sql.Append(" Where LCompany.Company="+company);
					if(!data.Execute(sql.ToString()))
					{
						return false;
					}
				}
				lastSNo       =F.LastSNo[index-1];
				return true; 
			}
			catch (Exception ex)
			{
				GalviRen.Common.Bf.Errorlog(ex,"SQL="+sql);
				throw ex;
			}
		}
	}
}
