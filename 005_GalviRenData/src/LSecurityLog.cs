/*
 * Keeps one row of the LSecurityLog table in the public struct F, and checks a user's password
 * before such a row is written. F is filled by StringToFields (tab-split text) or by the Write
 * overloads, turned back into text by FieldsToString, and written by Insert as one positional
 * INSERT statement. Write either opens its own BData with a transaction it commits or rolls back,
 * or uses a BData the caller passes in and leaves the transaction to the caller. DataToStruct
 * reads the current database row into a new struct and does not touch F. Every catch block passes
 * the error to Bf.Errorlog, stores its return value in GetStatus and rethrows.
 */
using System;
using System.Text;
using GalviRen.Common;

namespace GalviRen.Data
{
	/// <summary>
	/// LSecurityLog のコードです
	/// </summary>
	public class LSecurityLog
    {
        /// <summary>
        /// Field order here is the order that DataToStruct, StringToFields, FieldsToString and
        /// Insert all rely on, so a new or moved field must be changed in all four at the same
        /// position.
        /// </summary>
        public struct StructLSecurityLog
        {
            public short    Recid;
            public short    Company;
            public short    Shop;
            public int      ADate;
            public int      ATime;
            public int      ANo;
            public int      SMode;
            public int      User;
            public short    RegiNo;
            public int      JKin;
            public int      RKin;
            public int      Oturi;
            public short    Result;
            public string   Comment;
        }
        /// <summary>
        /// Working record: StringToFields and both Write overloads fill it, and FieldsToString and
        /// Insert read it.
        /// </summary>
        public StructLSecurityLog F = new StructLSecurityLog();
        public bool     GetStatus = false;
        /// <summary>
        /// Set only when CheckUser runs its checks. It keeps the loaded user for the caller after
        /// the call, and is not refreshed when the checks are skipped.
        /// </summary>
        public LUser GetLUser;


        //*************************************************
        //* 入力チェック
        //*************************************************
        public short        CheckUser(int user,string password){
            try{
                // When Bf.GetPassword() equals Global.PasswordFix, every check is skipped and 0 is
                // returned without loading a user.
                if(Bf.GetPassword() != Global.PasswordFix){
                    GetLUser = new LUser();
		            // The checks run in a fixed order and the first failure wins: unknown user
		            // gives 9970, then a password problem gives 9971, then an expired PasswordDate
		            // gives 9972.
		            if(!GetLUser.Get(user)){
                        return 9970;
		            }
 	                // The eight-asterisk literal is rejected with 9971 before the stored password
 	                // is compared, even if it matches the stored value.
 	                if(password == "********"){
                        return 9971; 
		            }
		            if(GetLUser.F.Password != password){
                        return 9971;     // パスワードが違います
		            }
		            // Strictly less: a PasswordDate equal to Bf.SysDate() still passes.
		            if(GetLUser.F.PasswordDate < Bf.SysDate()){
                        return 9972;
		            }
                }
                return 0;
            }catch(Exception err){
				throw err;
			}
        }

        /// <summary>
        /// Reads the columns of the current row in strict order, moving index i forward on each
        /// call, so the struct's field order must match the table's column order.
        /// </summary>
        public StructLSecurityLog DataToStruct(BData data)
        {
            StructLSecurityLog _F = new StructLSecurityLog();
            int i=0;
            try{
                _F.Recid   = data.ToInt16(ref i);
                _F.Company = data.ToInt16(ref i);
                _F.Shop    = data.ToInt16(ref i);
                _F.ADate   = data.ToInt32(ref i);
                _F.ATime   = data.ToInt32(ref i);
                _F.ANo     = data.ToInt32(ref i);
                _F.SMode   = data.ToInt32(ref i);
                _F.User    = data.ToInt32(ref i);
                _F.RegiNo  = data.ToInt16(ref i);
                _F.JKin    = data.ToInt32(ref i);
                _F.RKin    = data.ToInt32(ref i);
                _F.Oturi   = data.ToInt32(ref i);
                _F.Result  = data.ToInt16(ref i);
                _F.Comment = data.ToString(ref i);
                GetStatus  = true;
            }catch(Exception err){
				// i still points at the column that failed, so the log names that column and its
				// position.
				GetStatus = Bf.Errorlog(err,"Data F="+data.dr.GetName(i) + ".Index="+i.ToString());
                throw err;
			}
            return _F;
        }
        public		bool	StringToFields(string response){
			int	i = 0;
			try{
            // Splits on tab only. If fewer pieces come back, the later fields default to 0 or "".
            // For example, "5\t2\t7" gives Recid 5, Company 2, Shop 7, all other numbers 0 and
            // Comment "". Extra pieces beyond the fourteenth are ignored. An empty response still
            // gives one empty piece, and Convert.ToInt16("") throws.
            string[]	res = response.Split('\t');
            F.Recid     = res.Length == i ?  (short)0 : Convert.ToInt16(res[i++]);
            F.Company   = res.Length == i ?  (short)0 : Convert.ToInt16(res[i++]);
            F.Shop      = res.Length == i ?  (short)0 : Convert.ToInt16(res[i++]);
            F.ADate     = res.Length == i ?  0 : Convert.ToInt32(res[i++]);
            F.ATime     = res.Length == i ?  0 : Convert.ToInt32(res[i++]);
            F.ANo       = res.Length == i ?  0 : Convert.ToInt32(res[i++]);
            F.SMode     = res.Length == i ?  0 : Convert.ToInt32(res[i++]);
            F.User      = res.Length == i ?  0 : Convert.ToInt32(res[i++]);
            F.RegiNo    = res.Length == i ?  (short)0 : Convert.ToInt16(res[i++]);
            F.JKin      = res.Length == i ?  0 : Convert.ToInt32(res[i++]);
            F.RKin      = res.Length == i ?  0 : Convert.ToInt32(res[i++]);
            F.Oturi     = res.Length == i ?  0 : Convert.ToInt32(res[i++]);
            F.Result    = res.Length == i ?  (short)0 : Convert.ToInt16(res[i++]);
            F.Comment   = res.Length == i ?  "": Convert.ToString(res[i++]);
				return GetStatus = true;
			}catch(Exception err){
				GetStatus = Bf.Errorlog(err,"Index="+i.ToString());
                throw err;
			}
		}
		/// <summary>
		/// Writes the fields in struct order and puts Global.SplitChar after every field, including
		/// the last, so the text ends with a separator.
		/// </summary>
		public		StringBuilder	FieldsToString(){
			StringBuilder		spl = new StringBuilder("");
			try{
            spl.Append(F.Recid.ToString()   + Global.SplitChar);
            spl.Append(F.Company.ToString() + Global.SplitChar);
            spl.Append(F.Shop.ToString()    + Global.SplitChar);
            spl.Append(F.ADate.ToString()   + Global.SplitChar);
            spl.Append(F.ATime.ToString()   + Global.SplitChar);
            spl.Append(F.ANo.ToString()     + Global.SplitChar);
            spl.Append(F.SMode.ToString()   + Global.SplitChar);
            spl.Append(F.User.ToString()    + Global.SplitChar);
            spl.Append(F.RegiNo.ToString()  + Global.SplitChar);
            spl.Append(F.JKin.ToString()    + Global.SplitChar);
            spl.Append(F.RKin.ToString()    + Global.SplitChar);
            spl.Append(F.Oturi.ToString()   + Global.SplitChar);
            spl.Append(F.Result.ToString()  + Global.SplitChar);
            spl.Append(F.Comment            + Global.SplitChar);
			return spl;
			}catch(Exception err){
				GetStatus = Bf.Errorlog(err);
                throw err;
			}
		}
        /// <summary>
        /// Static counter shared by all instances. Each Write takes the current value and then
        /// increments it, so the first row written in the process gets ANo 0, the next gets 1, and
        /// so on.
        /// </summary>
        public static int    ANo=0;
		public bool	Write(	short company,short shop,int sMode,int user,short regiNo,
							int jKin,int rKin,int oturi,short result,string comment,string callMethod){
			BData	data = null;
			try{
                // Recid is always written as 0.
                F.Recid       =  0;
                F.Company     = company;
                F.Shop        = shop;
                F.ADate       = Bf.SysDate();
				F.ATime       = Bf.SysTime();
                F.ANo         = ANo++;
                F.SMode       = sMode;
                F.User        = user;
                F.RegiNo      = regiNo;
                F.JKin        = jKin;
                F.RKin        = rKin;
                F.Oturi       = oturi;
                F.Result      = result;
                F.Comment     = comment;
				// This overload owns its connection: it opens the connection, runs Insert inside a
				// transaction, and commits only when Insert returns true. It closes the connection
				// on both the commit and rollback paths.
				data = new BData();
				data.Open();
				data.BeginTransaction();
				if(this.Insert(data) == false){
					data.Rollback();
					data.Close();
					return false;
				}
				data.Commit();
				data.Close();
				return true;
			}catch(Exception err){
				// Rollback and Close each sit in their own empty catch, so a failure in Rollback
				// still lets Close run, and the original error is the one that is logged and
				// rethrown.
				if(data != null){
					try{ data.Rollback(); }catch(Exception){}
					try{ data.Close(); }catch(Exception){}
				}
				GetStatus = Bf.Errorlog(err);
                throw err;
			}
		}
		/// <summary>
		/// Uses the caller's open BData and never commits, rolls back or closes it, so this row
		/// succeeds or fails together with the caller's own transaction.
		/// </summary>
		public bool	Write(BData update,
             short company,short shop,int sMode,int user,short regiNo,
							int jKin,int rKin,int oturi,short result,string comment
                            ,string callMethod){
			try{
                F.Recid       =  0;
                F.Company     = company;
                F.Shop        = shop;
                F.ADate       = Bf.SysDate();
				F.ATime       = Bf.SysTime();
                F.ANo         = ANo++;
                F.SMode       = sMode;
                F.User        = user;
                F.RegiNo      = regiNo;
                F.JKin        = jKin;
                F.RKin        = rKin;
                F.Oturi       = oturi;
                F.Result      = result;
                F.Comment     = comment;

				if(this.Insert(update) == false){
					return false;
				}
				return true;
			}catch(Exception err){
				GetStatus = Bf.Errorlog(err);
                throw err;
			}
		}
		/// <summary>
		/// The VALUES list has no column names, so the values must follow the table's column order
		/// exactly. Numbers are written unquoted.
		/// </summary>
		public bool		Insert(BData data){
			StringBuilder		sql = new StringBuilder("");
			try{
				sql.Append("Insert into LSecurityLog Values (");
		        sql.Append(" " +   F.Recid.ToString());
		        sql.Append("," +   F.Company.ToString());
		        sql.Append("," +	F.Shop.ToString());
		        sql.Append("," +	F.ADate.ToString());
		        sql.Append("," +	F.ATime.ToString());
		        sql.Append("," +	F.ANo.ToString());
				// SMode is an int but is written inside quotes as a string literal.
				sql.Append(",'" +	F.SMode.ToString() + "'");
		        sql.Append("," +	F.User.ToString());
		        sql.Append("," +	F.RegiNo.ToString());
		        sql.Append("," +	F.JKin.ToString());
		        sql.Append("," +	F.RKin.ToString());
		        sql.Append("," +	F.Oturi.ToString());
		        sql.Append("," +	F.Result.ToString());
		        // Single quotes are removed from Comment, not doubled, so "it's" is stored as
		        // "its". Comment must not be null here, because Replace is called on it directly.
		        sql.Append(",'" +	F.Comment.Replace("'","") + "'");
				sql.Append(")");
				return data.Execute(sql.ToString());
			}catch(Exception err){
				GetStatus = Bf.Errorlog(err,"SQL="+sql);
                throw err;
			}
		}
    }
}
