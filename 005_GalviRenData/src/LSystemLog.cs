/*
 * Writes rows to the LSystemLog table, stamping each one with the current process id and name, a
 * rolling sequence number, and Bf.SysDate()/Bf.SysTime(). The Write overloads chain: the short one
 * fills four empty comments and mailsend 0, the next opens a BData and runs a transaction, and the
 * last fills F and calls Insert on the caller's BData. Process id and name are kept in static
 * fields shared by all instances, and SNo is a static counter shared the same way. StringToF
 * parses tab-separated text into F, FToString turns a struct back into separated text, and
 * DataToStruct reads a database row into a new struct.
 */
using System;
using System.Diagnostics;
using System.Text;
using GalviRen.Common;

namespace GalviRen.Data
{
	/// <summary>
	/// LSystemLog のコードです
	/// </summary>
	public class LSystemLog
    {
        /// <summary>
        /// Serves only as a per-instance flag that the process info has been read. It is closed and
        /// disposed at once but stays non-null, so each new instance reads the process info again,
        /// once.
        /// </summary>
        private Process _Process = null;
        /// <summary>
        /// Field order must stay the same in DataToStruct, StringToF, FToString and Insert.
        /// </summary>
        public struct StructLSystemLog
        {
            public short    Recid;
            public short    Company;
            public int      SDate;
            public int      STime;
            public int      PID;
            public int      SNo;
            public string   PName;
            public short    RId;
            public short    RStatus;
            public string   RStep;
            public string   RStepName;
            public string   Comment1;
            public string   Comment2;
            public string   Comment3;
            public string   Comment4;
            public short    ClientSend;
            public short    MailSend;
        }
        public StructLSystemLog F = new StructLSystemLog();
        public bool     GetStatus = false;
        /// <summary>
        /// Rolling sequence shared by all instances. Starting from 0, the first write stamps 1,
        /// 9999 becomes 10000, and 10000 wraps back to 1, so stamped values run from 1 to 10000.
        /// </summary>
        public static int SNo = 0;
        /// <summary>
        /// Filled from the current process on the first write of an instance, and reused for every
        /// row after that.
        /// </summary>
        private static int _pId = 0;
        private static string _pName = "";

        /// <summary>
        /// Reads the current row column by column through the advancing index i. The result is
        /// returned, not stored in F.
        /// </summary>
        public StructLSystemLog DataToStruct(BData data)
        {
            StructLSystemLog _F = new StructLSystemLog();
            int i=0;
            try{
                _F.Recid     = data.ToInt16(ref i);
                _F.Company   = data.ToInt16(ref i);
                _F.SDate     = data.ToInt32(ref i);
                _F.STime     = data.ToInt32(ref i);
                _F.PID       = data.ToInt32(ref i);
                _F.SNo       = data.ToInt32(ref i);
                _F.PName     = data.ToString(ref i);
                _F.RId       = data.ToInt16(ref i);
                _F.RStatus   = data.ToInt16(ref i);
                _F.RStep     = data.ToString(ref i);
                _F.RStepName = data.ToString(ref i);
                _F.Comment1  = data.ToString(ref i);
                _F.Comment2  = data.ToString(ref i);
                _F.Comment3  = data.ToString(ref i);
                _F.Comment4  = data.ToString(ref i);
                _F.ClientSend= data.ToInt16(ref i);
                _F.MailSend  = data.ToInt16(ref i);
                GetStatus    = true;
            }catch(Exception err){
				GetStatus = Bf.Errorlog(err,"Data F="+data.dr.GetName(i) + ".Index="+i.ToString());
                throw err;
			}
            return _F;
        }
        /// <summary>
        /// Starts parsing at the first tab-separated field and discards the final position. Errors
        /// are logged with the index where parsing stopped.
        /// </summary>
        public	 bool           StringToF(string response){
			int	i = 0;
			try{
            StringToF(response,ref i);
				return GetStatus = true;
			}catch(Exception err){
				GetStatus = Bf.Errorlog(err,"Index="+i.ToString());
                throw err;
			}
		}
		/// <summary>
		/// cx is the index of the piece to start at and is left just past the last piece used, so a
		/// caller can parse from an offset and carry on afterwards. For example, with cx 2, res[2]
		/// becomes Recid. cx must not be greater than the number of pieces, because only equality
		/// is checked before indexing.
		/// </summary>
		public bool StringToF(string response,ref int cx){
			try{
            string[]  res = response.Split('\t');
            // Missing trailing pieces give 0 or "", so a short line still parses. A piece that is
            // present but empty makes the numeric conversions throw.
            F.Recid     = res.Length == cx ? (short)0 : Convert.ToInt16(res[cx++]);
            F.Company   = res.Length == cx ? (short)0 : Convert.ToInt16(res[cx++]);
            F.SDate     = res.Length == cx ? 0 : Convert.ToInt32(res[cx++]);
            F.STime     = res.Length == cx ? 0 : Convert.ToInt32(res[cx++]);
            F.PID       = res.Length == cx ? 0 : Convert.ToInt32(res[cx++]);
            F.SNo       = res.Length == cx ? 0 : Convert.ToInt32(res[cx++]);
            F.PName     = res.Length == cx ? "": Convert.ToString(res[cx++]);
            F.RId       = res.Length == cx ? (short)0 : Convert.ToInt16(res[cx++]);
            F.RStatus   = res.Length == cx ? (short)0 : Convert.ToInt16(res[cx++]);
            F.RStep     = res.Length == cx ? "": Convert.ToString(res[cx++]);
            F.RStepName = res.Length == cx ? "": Convert.ToString(res[cx++]);
            F.Comment1  = res.Length == cx ? "": Convert.ToString(res[cx++]);
            F.Comment2  = res.Length == cx ? "": Convert.ToString(res[cx++]);
            F.Comment3  = res.Length == cx ? "": Convert.ToString(res[cx++]);
            F.Comment4  = res.Length == cx ? "": Convert.ToString(res[cx++]);
            F.ClientSend= res.Length == cx ? (short)0 : Convert.ToInt16(res[cx++]);
            F.MailSend  = res.Length == cx ? (short)0 : Convert.ToInt16(res[cx++]);
            return GetStatus = true;
            }catch(Exception err){
                GetStatus = Bf.Errorlog(err,"Index="+cx.ToString());
                throw err;
            }
		}
        public StringBuilder   FToString(){
            try{
                return FToString(F);
            }catch(Exception err){
				GetStatus = Bf.Errorlog(err);
                throw err;
			}
        }
        /// <summary>
        /// Takes the struct as a parameter, so rows returned by DataToStruct can be turned into
        /// text without copying them into F. A separator follows every field, including the last.
        /// </summary>
        public StringBuilder   FToString(StructLSystemLog f){
            StringBuilder _F = new StringBuilder("");
            try{
            _F.Append(f.Recid.ToString()     + Global.SplitChar);
            _F.Append(f.Company.ToString()   + Global.SplitChar);
            _F.Append(f.SDate.ToString()     + Global.SplitChar);
            _F.Append(f.STime.ToString()     + Global.SplitChar);
            _F.Append(f.PID.ToString()       + Global.SplitChar);
            _F.Append(f.SNo.ToString()       + Global.SplitChar);
            _F.Append(f.PName                + Global.SplitChar);
            _F.Append(f.RId.ToString()       + Global.SplitChar);
            _F.Append(f.RStatus.ToString()   + Global.SplitChar);
            _F.Append(f.RStep                + Global.SplitChar);
            _F.Append(f.RStepName            + Global.SplitChar);
            _F.Append(f.Comment1             + Global.SplitChar);
            _F.Append(f.Comment2             + Global.SplitChar);
            _F.Append(f.Comment3             + Global.SplitChar);
            _F.Append(f.Comment4             + Global.SplitChar);
            _F.Append(f.ClientSend.ToString()+ Global.SplitChar);
            _F.Append(f.MailSend.ToString()  + Global.SplitChar);
            return _F;
            }catch(Exception err){
				GetStatus = Bf.Errorlog(err);
                throw err;
			}
        }
//*************************************************
//* 登録　ログ
//*************************************************
        public bool Write(   short company,
                             short rid,short rstatus,string rstep,string rstepname
                         ){
            // Convenience form: all four comments are "" and mailsend is 0.
            return Write(        company,rid,rstatus,rstep,rstepname,
                                 "","","","",
                                 0
                        );
        }
		public bool  Write(  short company,
             short rid,short rstatus,string rstep,string rstepname,
             string comment1,string comment2,string comment3,string comment4,
             short mailsend
             ){
			BData	data = null;
			try{
				data = new BData();
				data.Open();
				data.BeginTransaction();
				// The transaction wraps only this single insert. It commits when Write returns
				// true and rolls back when it returns false, and the connection is closed either
				// way.
				bool r = Write(data
					,company,rid,rstatus,rstep,rstepname
					,comment1,comment2,comment3,comment4
					,mailsend
				);
				if(r == false){
					data.Rollback();
					data.Close();
				}else{
					data.Commit();
					data.Close();
				}
				return r;
            }catch(Exception err){
				// Cleanup steps are guarded one by one so that Close still runs after a failed
				// Rollback, and the original error is rethrown.
				if(data != null){
					try{ data.Rollback(); }catch(Exception){}
					try{ data.Close(); }catch(Exception){}
				}
				GetStatus = Bf.Errorlog(err);
                throw err;
			}
		}
		/// <summary>
		/// Does not open, commit or close the BData it is given, so the caller's transaction
		/// decides whether the row is kept.
		/// </summary>
		public bool  Write(BData update,
             short company,
             short rid,short rstatus,string rstep,string rstepname,
             string comment1,string comment2,string comment3,string comment4,
             short mailsend
             ){
			try{
                // Reads the process id and name once per instance, copies them into the static
                // fields, then releases the Process handle. Later writes use only the copied
                // values.
                if(_Process == null){
                    _Process = Process.GetCurrentProcess();
                    _pId   = _Process.Id;
                    _pName = _Process.ProcessName;
                    _Process.Close();
                    _Process.Dispose();
                }
                if(SNo > 9999){
					SNo = 1;
				}else{
					SNo ++;
				}

                F.Recid       =  0;
                F.Company     = company;
                F.SDate       = Bf.SysDate();
				F.STime       = Bf.SysTime();
                F.PID         = _pId;
                F.SNo         = SNo;
                F.PName       = _pName;
                F.RId         = rid;
                F.RStatus     = rstatus;
                F.RStep       = rstep;
                F.RStepName   = rstepname;
                F.Comment1    = comment1;
                F.Comment2    = comment2;
                F.Comment3    = comment3;
                F.Comment4    = comment4;
                // ClientSend is always written as 0, whatever the caller passes in.
                F.ClientSend  = 0;
                F.MailSend    = mailsend;
                
                return Insert(update);
            }catch(Exception err){
				GetStatus = Bf.Errorlog(err);
                throw err;
			}
		}

		/// <summary>
		/// Null becomes an empty string, and each single quote is doubled, so O'Hara is written as
		/// O''Hara. This differs from LSecurityLog, which removes single quotes instead.
		/// </summary>
		private static string Quote(string value){
			return value == null ? "" : value.Replace("'","''");
		}

		/// <summary>
		/// The statement is positional with no column list, so the values must match the table's
		/// column order. Text fields go through Quote and numbers are written unquoted.
		/// </summary>
		public bool        Insert(BData data){
			StringBuilder		sql = new StringBuilder("");
			try{
				sql.Append("Insert into LSystemLog Values (");
				sql.Append(" " + F.Recid.ToString());
				sql.Append("," + F.Company.ToString());
				sql.Append("," + F.SDate.ToString());
				sql.Append("," + F.STime.ToString());
				sql.Append("," + F.PID.ToString());
				sql.Append("," + F.SNo.ToString());
				sql.Append(",'" + Quote(F.PName) + "'");
				sql.Append("," + F.RId.ToString());
				sql.Append("," + F.RStatus.ToString());
				sql.Append(",'" + Quote(F.RStep) + "'");
				sql.Append(",'" + Quote(F.RStepName) + "'");
				sql.Append(",'" + Quote(F.Comment1) + "'");
				sql.Append(",'" + Quote(F.Comment2) + "'");
				sql.Append(",'" + Quote(F.Comment3) + "'");
				sql.Append(",'" + Quote(F.Comment4) + "'");
 				sql.Append("," + F.ClientSend.ToString());
 				sql.Append("," + F.MailSend.ToString());
				sql.Append(")");
				return data.Execute(sql.ToString());
			}catch(Exception err){
				GetStatus = Bf.Errorlog(err,"SQL="+sql);
                throw err;
			}
		}
	}
}
