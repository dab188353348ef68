/*
 * Reads, caches, writes back and serializes rows of the LUser table as StructLUser values. Each
 * instance holds one record in F and the outcome of the last call in GetStatus. The Get overloads
 * fill F from a BData query, or from a static array that Load fills from the whole table; once
 * Load succeeds, Get(int) on every instance reads from that array. DataToStruct turns the current
 * reader row into a struct by column position, and Update writes F back, keyed by its user code.
 * The struct can also flatten itself to a delimited string and rebuild itself from a tab-split
 * one.
 */
using System;
using GalviRen.Data;
using System.Text;
using GalviRen.Common;
/************************
LUser.DLL
利用者情報
------------------------
制　作：2009/12/25
修　正：2010/12/23(D)
修　正：
Visual Studio 2019用に修正
-------------------------
01.ArrayList
	メモリー常駐テーブル
	static StructLUser[] ArrayList;
-------------------------
02.メソッド
bool Get int user
bool Get BData data,int user
bool Get int user,bool useMemoryTable
bool GetArray int user
bool Load



 ************************/
namespace GalviRen.Data
{
    /// <summary>
    /// ArrayList, ArrayUsing and ArrayIndex are static, so all instances share them. ArrayIndex
    /// counts the filled slots of ArrayList, and ArrayUsing becomes true only at the end of a Load
    /// that gets through every row. F and GetStatus belong to each instance, and every Get call
    /// overwrites them. Errors are logged through Bf.Errorlog and then rethrown, except in Load,
    /// which logs them and returns false.
    /// </summary>
    public class LUser
    {
        //メモリー常駐テーブル退避
        public static StructLUser[] ArrayList;
        //データ欄退避
        public StructLUser F = new StructLUser();
        //成立状況
        public bool GetStatus = false;
        //メモリー常駐処理状態
        public static bool ArrayUsing = false;
        //メモリー常駐処理行数
        public static int ArrayIndex = 0;
        /// <summary>
        /// Copies the first row whose UserCode matches and whose Recid is 0 into F. When no row
        /// matches, F is blanked except for the user code, and the method returns false. For
        /// example, Get(data, 1234) with no such row leaves F.User = 1234, with empty strings and
        /// zeros elsewhere. The caller owns data: only its reader is closed here, in finally, and
        /// data itself is left for the caller to close, as the other overloads do.
        /// </summary>
        public bool Get(BData data, int user)
        {
            try
            {
                // user is an int, so the concatenation adds only its decimal digits to the
                // statement.
                string SQL = "Select * From LUser Where UserCode="
                           + user + " and Recid=0";
                data.ExecuteReader(SQL);
                if (data.Read())
                {
                    F = DataToStruct(data);
                    GetStatus = true;
                }
                else
                {
                    // StructInitialize always returns false, so this records "not found" while F
                    // still carries the requested code.
                    GetStatus = F.StructInitialize(user);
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
            return(GetStatus);
        }
        /// <summary>
        /// Uses the in-memory table whenever a Load has completed. Otherwise it opens a BData for
        /// this one lookup and closes it once the query returns.
        /// </summary>
        public bool Get(int user)
        {
            try
            {
                if(ArrayUsing)
                {
                    return(GetArray(user));
                }
                else
                {
                    BData data = new BData();
                    bool sts = Get(data,user);
                    data.Close();
                    return(sts);
                }
            }
            catch (Exception ex)
            {
                GetStatus = Bf.Errorlog(ex);
                throw ex;
            }
        }
        /// <summary>
        /// Same as Get(int), but passing false for useMemoryTable forces a database read even while
        /// the table is loaded. This is the way to see rows changed after Load, since Update does
        /// not touch the cached array.
        /// </summary>
        public bool Get(int user,bool useMemoryTable)
        {
            try
            {
                if(ArrayUsing && useMemoryTable)
                {
                    return(GetArray(user));
                }
                else
                {
                    BData data = new BData();
                    bool sts = Get(data,user);
                    data.Close();
                    return(sts);
                }
            }
            catch (Exception ex)
            {
                GetStatus = Bf.Errorlog(ex);
                throw ex;
            }
        }
        //メモリー常駐ファイルから取得
        public bool GetArray(int user)
        {
            // Scans the first ArrayIndex slots in order and takes the first entry whose User
            // matches. The array is sorted by Company and then UserCode, so the first match in
            // that order wins. Load reads rows of every Recid, unlike the Recid=0 query in
            // Get(BData,int). A miss blanks F around the user code and returns false, as the
            // database path does.
            try
            {
                GetStatus = true;
                for (int cx = 0; cx < ArrayIndex; cx++)
                {
                    if(ArrayList[cx].User == user)
                    {
                        // StructLUser is a struct, so this copies the cached entry, and later
                        // changes to F do not alter ArrayList.
                        F = ArrayList[cx];
                        return(GetStatus = true);
                    }
                }
                GetStatus = F.StructInitialize(user);
            }
            catch (Exception ex)
            {
                GetStatus = Bf.Errorlog(ex);
                throw ex;
            }
            return(GetStatus);
        }
        //メモリー常駐ファイル作成
        public bool Load()
        {
            // Builds the shared table in two passes. A Count(*) query sizes ArrayList, then every
            // row, ordered by Company and UserCode, is read into it through DataToStruct.
            // ArrayUsing is cleared before filling and set only after the last row, so Get(int)
            // keeps going to the database while the array is incomplete or a load has failed.
            BData data = new BData();
            int maxc = 0;
            try
            {
                Bf.Putfile(Bf.EventType.Information,"Memory Loading Start.(LUser)");
                //件数取得
                data.ExecuteReader("Select Count(*) From LUser");
                if (data.Read())
                {
                    // Column 0 of the count query holds the row total.
                    maxc = data.ToInt32(0);
                }
                data.Close();
                // An empty table returns false before any static field is touched, so an array
                // from an earlier successful Load stays in use.
                if(maxc == 0)
                {
                    return(false);
                }
                //メモリー常駐テーブル領域設定
                ArrayList = new StructLUser[maxc];
                //常駐テーブル未稼動スイッチ
                ArrayUsing = false;
                //常駐テーブル件数項目初期化
                ArrayIndex = 0;
                //LUserレコード取得
                string SQL = "Select * From LUser Order by Company, UserCode";
                data.ExecuteReader(SQL);
                // The loop's increment step counts rows as they are stored. With 3 rows, slots 0
                // to 2 are filled and ArrayIndex ends at 3, which GetArray then uses as its scan
                // limit.
                for( ; data.Read() ; ArrayIndex++)
                {
                    ArrayList[ArrayIndex] = DataToStruct(data);
                }
                //常駐テーブル稼動スイッチ
                ArrayUsing = true;
                Bf.Putfile(Bf.EventType.Information,"Memory Loading Normal Terminated.(LUser Count=" + ArrayIndex.ToString() + ")");
            }
            catch (Exception ex)
            {
                // Unlike the other methods, Load does not rethrow: a failure is logged, a critical
                // event is written and false is returned.
                Bf.Errorlog(ex);
                Bf.Putfile(Bf.EventType.Critical,"Memory Loading Abnormal Terminated.(LUser)");
                GetStatus = false;
            }
            finally
            {
                data.Close();
            }
            // On the normal path GetStatus was last set to true by DataToStruct for the final row
            // read.
            return(GetStatus);
        }
        /// <summary>
        /// Maps the current reader row into a new struct by position. Index starts at 0 and is
        /// passed by ref to each typed read, so the order of these assignments must follow the
        /// column order that Select * returns for LUser. Adding or moving a column means changing
        /// this sequence together with Update, StringToFields and FieldsToString. On failure, the
        /// log names the column at the current Index. As a side effect, GetStatus is set to true
        /// for this instance.
        /// </summary>
        public StructLUser DataToStruct(BData data)
        {
            StructLUser WF;

            WF = new StructLUser();
            int Index = 0;
            try
            {
                WF.Recid = data.ToInt16(ref Index);
                WF.User = data.ToInt32(ref Index);
                WF.Name = data.ToString(ref Index);
                WF.Name2 = data.ToString(ref Index);
                WF.Company = data.ToInt16(ref Index);
                WF.Shop = data.ToInt16(ref Index);
                WF.Desk = data.ToInt16(ref Index);
                WF.Tel = data.ToString(ref Index);
                WF.Mail = data.ToString(ref Index);
                WF.Password = data.ToString(ref Index);
                WF.PasswordDate = data.ToInt32(ref Index);
                WF.Menuid = data.ToString(ref Index);
                WF.InputStop = data.ToInt16(ref Index);
                WF.Rank = data.ToInt16(ref Index);
                WF.AllCompany = data.ToInt16(ref Index);
                WF.AllShop = data.ToInt16(ref Index);
                WF.OtherShop = data.ToInt16(ref Index);
                WF.InqShop = data.ToInt16(ref Index);
                WF.Sys = data.ToInt16(ref Index);
                WF.Special = data.ToInt16(ref Index);
                WF.Color = data.ToString(ref Index);
                WF.Exec1 = data.ToInt16(ref Index);
                WF.Exec2 = data.ToInt16(ref Index);
                WF.Exec3 = data.ToInt16(ref Index);
                WF.Exec4 = data.ToInt16(ref Index);
                WF.Exec5 = data.ToInt16(ref Index);
                WF.Exec6 = data.ToInt16(ref Index);
                WF.Exec7 = data.ToInt16(ref Index);
                WF.Exec8 = data.ToInt16(ref Index);
                WF.Flg1 = data.ToInt16(ref Index);
                WF.Flg2 = data.ToInt16(ref Index);
                WF.Flg3 = data.ToInt16(ref Index);
                WF.Flg4 = data.ToInt16(ref Index);
                WF.Flg5 = data.ToInt16(ref Index);
                WF.Flg6 = data.ToInt16(ref Index);
                WF.Flg7 = data.ToInt16(ref Index);
                WF.Flg8 = data.ToInt16(ref Index);
                WF.Memo = data.ToString(ref Index);
                WF.Filler1 = data.ToInt16(ref Index);
                WF.Filler2 = data.ToInt16(ref Index);
                WF.FillerX1 = data.ToString(ref Index);
                WF.FillerX2 = data.ToString(ref Index);
                WF.LastDate = data.ToInt32(ref Index);
                WF.LastTime = data.ToInt32(ref Index);
                WF.LastAddress = data.ToString(ref Index);
                WF.BeforeDate = data.ToInt32(ref Index);
                WF.BeforeTime = data.ToInt32(ref Index);
                WF.BeforeAddress = data.ToString(ref Index);
                WF.CreateDate = data.ToInt32(ref Index);
                WF.CreateTime = data.ToInt32(ref Index);
                WF.CreateUser = data.ToInt32(ref Index);
                WF.UpdateDate = data.ToInt32(ref Index);
                WF.UpdateTime = data.ToInt32(ref Index);
                WF.UpdateUser = data.ToInt32(ref Index);
                GetStatus = true;
            }
            catch (Exception ex)
            {
                GetStatus = Bf.Errorlog(ex,"Data Fields=" + data.dr.GetName(Index) + ".Index=" + Index.ToString());
                throw ex;
            }
            return(WF);
        }
        //SQL文字列用に引用符をエスケープ
        private static string SqlText(string value)
        {
            // Doubles each single quote and turns null into an empty string, so text values fit
            // inside the quoted literals that Update builds. For example, it's becomes it''s.
            return (value == null ? "" : value.Replace("'", "''"));
        }
        /// <summary>
        /// Builds one UPDATE statement that sets every column from F and targets the row whose
        /// UserCode equals F.User, so F must already be loaded or have its User set. String fields
        /// pass through SqlText, and numeric fields are written with ToString. The result is
        /// Execute's result. The static cached array is not changed, so GetArray keeps returning
        /// the old values until Load runs again.
        /// </summary>
        public bool Update(BData data)
        {
            StringBuilder SQL = new StringBuilder("");
            try
            {
                SQL.Append("Update LUser Set");
                SQL.Append(" LUser.Recid=" + F.Recid.ToString());
                SQL.Append(",LUser.Name='" + SqlText(F.Name) + "'");
                SQL.Append(",LUser.Name2='" + SqlText(F.Name2) + "'");
                SQL.Append(",LUser.Company=" + F.Company.ToString());
                SQL.Append(",LUser.Shop=" + F.Shop.ToString());
                SQL.Append(",LUser.Desk=" + F.Desk.ToString());
                SQL.Append(",LUser.Tel='" + SqlText(F.Tel) + "'");
                SQL.Append(",LUser.Mail='" + SqlText(F.Mail) + "'");
                SQL.Append(",LUser.Password='" + SqlText(F.Password) + "'");
                SQL.Append(",LUser.PasswordDate=" + F.PasswordDate.ToString());
                SQL.Append(",LUser.Menuid='" + SqlText(F.Menuid) + "'");
                SQL.Append(",LUser.InputStop=" + F.InputStop.ToString());
                SQL.Append(",LUser.Rank=" + F.Rank.ToString());
                SQL.Append(",LUser.AllCompany=" + F.AllCompany.ToString());
                SQL.Append(",LUser.AllShop=" + F.AllShop.ToString());
                SQL.Append(",LUser.OtherShop=" + F.OtherShop.ToString());
                SQL.Append(",LUser.InqShop=" + F.InqShop.ToString());
                SQL.Append(",LUser.Sys=" + F.Sys.ToString());
                SQL.Append(",LUser.Special=" + F.Special.ToString());
                SQL.Append(",LUser.Color='" + SqlText(F.Color) + "'");
                SQL.Append(",Exec1=" + F.Exec1.ToString());
                SQL.Append(",Exec2=" + F.Exec2.ToString());
                SQL.Append(",Exec3=" + F.Exec3.ToString());
                SQL.Append(",Exec4=" + F.Exec4.ToString());
                SQL.Append(",Exec5=" + F.Exec5.ToString());
                SQL.Append(",Exec6=" + F.Exec6.ToString());
                SQL.Append(",Exec7=" + F.Exec7.ToString());
                SQL.Append(",Exec8=" + F.Exec8.ToString());
                SQL.Append(",Flg1=" + F.Flg1.ToString());
                SQL.Append(",Flg2=" + F.Flg2.ToString());
                SQL.Append(",Flg3=" + F.Flg3.ToString());
                SQL.Append(",Flg4=" + F.Flg4.ToString());
                SQL.Append(",Flg5=" + F.Flg5.ToString());
                SQL.Append(",Flg6=" + F.Flg6.ToString());
                SQL.Append(",Flg7=" + F.Flg7.ToString());
                SQL.Append(",Flg8=" + F.Flg8.ToString());
                SQL.Append(",LUser.Memo='" + SqlText(F.Memo) + "'");
                SQL.Append(",LUser.Filler1=" + F.Filler1.ToString());
                SQL.Append(",LUser.Filler2=" + F.Filler2.ToString());
                SQL.Append(",LUser.FillerX1='" + SqlText(F.FillerX1) + "'");
                SQL.Append(",LUser.FillerX2='" + SqlText(F.FillerX2) + "'");
                SQL.Append(",LUser.LastDate=" + F.LastDate.ToString());
                SQL.Append(",LUser.LastTime=" + F.LastTime.ToString());
                SQL.Append(",LUser.LastAddress='" + SqlText(F.LastAddress) + "'");
                SQL.Append(",LUser.BeforeDate=" + F.BeforeDate.ToString());
                SQL.Append(",LUser.BeforeTime=" + F.BeforeTime.ToString());
                SQL.Append(",LUser.BeforeAddress='" + SqlText(F.BeforeAddress) + "'");
                SQL.Append(",LUser.CreateDate=" + F.CreateDate.ToString());
                SQL.Append(",LUser.CreateTime=" + F.CreateTime.ToString());
                SQL.Append(",LUser.CreateUser=" + F.CreateUser.ToString());
                SQL.Append(",LUser.UpdateDate=" + F.UpdateDate.ToString());
                SQL.Append(",LUser.UpdateTime=" + F.UpdateTime.ToString());
                SQL.Append(",LUser.UpdateUser=" + F.UpdateUser.ToString());
                // F.User appears only in this Where clause: the key column is matched but never
                // assigned.
                SQL.Append(" Where LUser.UserCode=" + F.User);
                if(!data.Execute(SQL.ToString()))
                {
                    return(false);
                }
                return (true);
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex,"Update LUser UserCode=" + F.User);
                throw ex;
            }
        }
        //利用者情報データ欄
        public struct StructLUser
        {
            /// <summary>
            /// These members are listed in the column order that DataToStruct reads, and
            /// StringToFields and FieldsToString use the same sequence.
            /// </summary>
            public short Recid;
            public int User;
            public string Name;
            public string Name2;
            public short Company;
            public short Shop;
            public short Desk;
            public string Tel;
            public string Mail;
            public string Password;
            public int PasswordDate;
            public string Menuid;
            public short InputStop;
            public short Rank;
            public short AllCompany;
            public short AllShop;
            public short OtherShop;
            public short InqShop;
            public short Sys;
            public short Special;
            public string Color;
            public short Exec1;
            public short Exec2;
            public short Exec3;
            public short Exec4;
            public short Exec5;
            public short Exec6;
            public short Exec7;
            public short Exec8;
            public short Flg1;
            public short Flg2;
            public short Flg3;
            public short Flg4;
            public short Flg5;
            public short Flg6;
            public short Flg7;
            public short Flg8;
            public string Memo;
            public short Filler1;
            public short Filler2;
            public string FillerX1;
            public string FillerX2;
            public int LastDate;
            public int LastTime;
            public string LastAddress;
            public int BeforeDate;
            public int BeforeTime;
            public string BeforeAddress;
            public int CreateDate;
            public int CreateTime;
            public int CreateUser;
            public int UpdateDate;
            public int UpdateTime;
            public int UpdateUser;
            //データ欄初期化
            public bool StructInitialize(int user)
            {
                try
                {
                    // Strings are reset to empty and numbers to 0, except User, which keeps the
                    // requested code so callers still know which user was looked up.
                    Recid = 0;
                    User = user;
                    Name = "";
                    Name2 = "";
                    Company = 0;
                    Shop = 0;
                    Desk = 0;
                    Tel = "";
                    Mail = "";
                    Password = "";
                    PasswordDate = 0;
                    Menuid = "";
                    InputStop = 0;
                    Rank = 0;
                    AllCompany = 0;
                    AllShop = 0;
                    OtherShop = 0;
                    InqShop = 0;
                    Sys = 0;
                    Special = 0;
                    Color = "";
                    Exec1 = 0;
                    Exec2 = 0;
                    Exec3 = 0;
                    Exec4 = 0;
                    Exec5 = 0;
                    Exec6 = 0;
                    Exec7 = 0;
                    Exec8 = 0;
                    Flg1 = 0;
                    Flg2 = 0;
                    Flg3 = 0;
                    Flg4 = 0;
                    Flg5 = 0;
                    Flg6 = 0;
                    Flg7 = 0;
                    Flg8 = 0;
                    Memo = "";
                    Filler1 = 0;
                    Filler2 = 0;
                    FillerX1 = "";
                    FillerX2 = "";
                    LastDate = 0;
                    LastTime = 0;
                    LastAddress = "";
                    BeforeDate = 0;
                    BeforeTime = 0;
                    BeforeAddress = "";
                    CreateDate = 0;
                    CreateTime = 0;
                    CreateUser = 0;
                    UpdateDate = 0;
                    UpdateTime = 0;
                    UpdateUser = 0;
                    // This is the only return, so the method always yields false, and Get and
                    // GetArray can assign it straight to GetStatus as the not-found result.
                    return(false);
                }
                catch (Exception ex)
                {
                    Bf.Errorlog(ex);
                    throw ex;
                }
            }
            //タブ区切り文字列からデータ欄へ展開
            public void StringToFields(string response, ref int cx)
            {
                try
                {
                    // Reads fields in member order, starting at position cx, and advances cx by
                    // one for each field it consumes. Because cx is passed by ref, the caller
                    // learns where the next unread field in the same string begins. Once cx equals
                    // the field count, every remaining member gets 0 or "". For example,
                    // "0\t1234\tA" with cx 0 sets Recid 0, User 1234 and Name "A", leaves cx at 3
                    // and blanks the rest. Numeric text that Convert cannot parse, including an
                    // empty field, throws, and the log records cx.
                    string[] fields = response.Split(new char[] { '\t' });
                    Recid = (fields.Length != cx) ? Convert.ToInt16(fields[cx++]) : (short)0;
                    User = (fields.Length != cx) ? Convert.ToInt32(fields[cx++]) : 0;
                    Name = (fields.Length != cx) ? Convert.ToString(fields[cx++]) : "";
                    Name2 = (fields.Length != cx) ? Convert.ToString(fields[cx++]) : "";
                    Company = (fields.Length != cx) ? Convert.ToInt16(fields[cx++]) : (short)0;
                    Shop = (fields.Length != cx) ? Convert.ToInt16(fields[cx++]) : (short)0;
                    Desk = (fields.Length != cx) ? Convert.ToInt16(fields[cx++]) : (short)0;
                    Tel = (fields.Length != cx) ? Convert.ToString(fields[cx++]) : "";
                    Mail = (fields.Length != cx) ? Convert.ToString(fields[cx++]) : "";
                    Password = (fields.Length != cx) ? Convert.ToString(fields[cx++]) : "";
                    PasswordDate = (fields.Length != cx) ? Convert.ToInt32(fields[cx++]) : 0;
                    Menuid = (fields.Length != cx) ? Convert.ToString(fields[cx++]) : "";
                    InputStop = (fields.Length != cx) ? Convert.ToInt16(fields[cx++]) : (short)0;
                    Rank = (fields.Length != cx) ? Convert.ToInt16(fields[cx++]) : (short)0;
                    AllCompany = (fields.Length != cx) ? Convert.ToInt16(fields[cx++]) : (short)0;
                    AllShop = (fields.Length != cx) ? Convert.ToInt16(fields[cx++]) : (short)0;
                    OtherShop = (fields.Length != cx) ? Convert.ToInt16(fields[cx++]) : (short)0;
                    InqShop = (fields.Length != cx) ? Convert.ToInt16(fields[cx++]) : (short)0;
                    Sys = (fields.Length != cx) ? Convert.ToInt16(fields[cx++]) : (short)0;
                    Special = (fields.Length != cx) ? Convert.ToInt16(fields[cx++]) : (short)0;
                    Color = (fields.Length != cx) ? Convert.ToString(fields[cx++]) : "";
                    Exec1 = (fields.Length != cx) ? Convert.ToInt16(fields[cx++]) : (short)0;
                    Exec2 = (fields.Length != cx) ? Convert.ToInt16(fields[cx++]) : (short)0;
                    Exec3 = (fields.Length != cx) ? Convert.ToInt16(fields[cx++]) : (short)0;
                    Exec4 = (fields.Length != cx) ? Convert.ToInt16(fields[cx++]) : (short)0;
                    Exec5 = (fields.Length != cx) ? Convert.ToInt16(fields[cx++]) : (short)0;
                    Exec6 = (fields.Length != cx) ? Convert.ToInt16(fields[cx++]) : (short)0;
                    Exec7 = (fields.Length != cx) ? Convert.ToInt16(fields[cx++]) : (short)0;
                    Exec8 = (fields.Length != cx) ? Convert.ToInt16(fields[cx++]) : (short)0;
                    Flg1 = (fields.Length != cx) ? Convert.ToInt16(fields[cx++]) : (short)0;
                    Flg2 = (fields.Length != cx) ? Convert.ToInt16(fields[cx++]) : (short)0;
                    Flg3 = (fields.Length != cx) ? Convert.ToInt16(fields[cx++]) : (short)0;
                    Flg4 = (fields.Length != cx) ? Convert.ToInt16(fields[cx++]) : (short)0;
                    Flg5 = (fields.Length != cx) ? Convert.ToInt16(fields[cx++]) : (short)0;
                    Flg6 = (fields.Length != cx) ? Convert.ToInt16(fields[cx++]) : (short)0;
                    Flg7 = (fields.Length != cx) ? Convert.ToInt16(fields[cx++]) : (short)0;
                    Flg8 = (fields.Length != cx) ? Convert.ToInt16(fields[cx++]) : (short)0;
                    Memo = (fields.Length != cx) ? Convert.ToString(fields[cx++]) : "";
                    Filler1 = (fields.Length != cx) ? Convert.ToInt16(fields[cx++]) : (short)0;
                    Filler2 = (fields.Length != cx) ? Convert.ToInt16(fields[cx++]) : (short)0;
                    FillerX1 = (fields.Length != cx) ? Convert.ToString(fields[cx++]) : "";
                    FillerX2 = (fields.Length != cx) ? Convert.ToString(fields[cx++]) : "";
                    LastDate = (fields.Length != cx) ? Convert.ToInt32(fields[cx++]) : 0;
                    LastTime = (fields.Length != cx) ? Convert.ToInt32(fields[cx++]) : 0;
                    LastAddress = (fields.Length != cx) ? Convert.ToString(fields[cx++]) : "";
                    BeforeDate = (fields.Length != cx) ? Convert.ToInt32(fields[cx++]) : 0;
                    BeforeTime = (fields.Length != cx) ? Convert.ToInt32(fields[cx++]) : 0;
                    BeforeAddress = (fields.Length != cx) ? Convert.ToString(fields[cx++]) : "";
                    CreateDate = (fields.Length != cx) ? Convert.ToInt32(fields[cx++]) : 0;
                    CreateTime = (fields.Length != cx) ? Convert.ToInt32(fields[cx++]) : 0;
                    CreateUser = (fields.Length != cx) ? Convert.ToInt32(fields[cx++]) : 0;
                    UpdateDate = (fields.Length != cx) ? Convert.ToInt32(fields[cx++]) : 0;
                    UpdateTime = (fields.Length != cx) ? Convert.ToInt32(fields[cx++]) : 0;
                    UpdateUser = (fields.Length != cx) ? Convert.ToInt32(fields[cx++]) : 0;
                }
                catch (Exception ex)
                {
                    Bf.Errorlog(ex,"Index=" + cx.ToString());
                    throw ex;
                }
            }
            //データ欄から区切り文字列を作成
            public StringBuilder FieldsToString()
            {
                // Appends each member in the same order, each followed by Global.SplitChar,
                // including the last, so the result always ends with a separator. String members
                // are appended as they are, and a null one contributes nothing but its separator.
                // The builder is returned rather than a string so callers can keep appending to
                // it.
                StringBuilder SB = new StringBuilder("");
                try
                {
                    SB.Append(Recid.ToString() + Global.SplitChar);
                    SB.Append(User.ToString() + Global.SplitChar);
                    SB.Append(Name + Global.SplitChar);
                    SB.Append(Name2 + Global.SplitChar);
                    SB.Append(Company.ToString() + Global.SplitChar);
                    SB.Append(Shop.ToString() + Global.SplitChar);
                    SB.Append(Desk.ToString() + Global.SplitChar);
                    SB.Append(Tel + Global.SplitChar);
                    SB.Append(Mail + Global.SplitChar);
                    SB.Append(Password + Global.SplitChar);
                    SB.Append(PasswordDate.ToString() + Global.SplitChar);
                    SB.Append(Menuid + Global.SplitChar);
                    SB.Append(InputStop.ToString() + Global.SplitChar);
                    SB.Append(Rank.ToString() + Global.SplitChar);
                    SB.Append(AllCompany.ToString() + Global.SplitChar);
                    SB.Append(AllShop.ToString() + Global.SplitChar);
                    SB.Append(OtherShop.ToString() + Global.SplitChar);
                    SB.Append(InqShop.ToString() + Global.SplitChar);
                    SB.Append(Sys.ToString() + Global.SplitChar);
                    SB.Append(Special.ToString() + Global.SplitChar);
                    SB.Append(Color + Global.SplitChar);
                    SB.Append(Exec1.ToString() + Global.SplitChar);
                    SB.Append(Exec2.ToString() + Global.SplitChar);
                    SB.Append(Exec3.ToString() + Global.SplitChar);
                    SB.Append(Exec4.ToString() + Global.SplitChar);
                    SB.Append(Exec5.ToString() + Global.SplitChar);
                    SB.Append(Exec6.ToString() + Global.SplitChar);
                    SB.Append(Exec7.ToString() + Global.SplitChar);
                    SB.Append(Exec8.ToString() + Global.SplitChar);
                    SB.Append(Flg1.ToString() + Global.SplitChar);
                    SB.Append(Flg2.ToString() + Global.SplitChar);
                    SB.Append(Flg3.ToString() + Global.SplitChar);
                    SB.Append(Flg4.ToString() + Global.SplitChar);
                    SB.Append(Flg5.ToString() + Global.SplitChar);
                    SB.Append(Flg6.ToString() + Global.SplitChar);
                    SB.Append(Flg7.ToString() + Global.SplitChar);
                    SB.Append(Flg8.ToString() + Global.SplitChar);
                    SB.Append(Memo + Global.SplitChar);
                    SB.Append(Filler1.ToString() + Global.SplitChar);
                    SB.Append(Filler2.ToString() + Global.SplitChar);
                    SB.Append(FillerX1 + Global.SplitChar);
                    SB.Append(FillerX2 + Global.SplitChar);
                    SB.Append(LastDate.ToString() + Global.SplitChar);
                    SB.Append(LastTime.ToString() + Global.SplitChar);
                    SB.Append(LastAddress + Global.SplitChar);
                    SB.Append(BeforeDate.ToString() + Global.SplitChar);
                    SB.Append(BeforeTime.ToString() + Global.SplitChar);
                    SB.Append(BeforeAddress + Global.SplitChar);
                    SB.Append(CreateDate.ToString() + Global.SplitChar);
                    SB.Append(CreateTime.ToString() + Global.SplitChar);
                    SB.Append(CreateUser.ToString() + Global.SplitChar);
                    SB.Append(UpdateDate.ToString() + Global.SplitChar);
                    SB.Append(UpdateTime.ToString() + Global.SplitChar);
                    SB.Append(UpdateUser.ToString() + Global.SplitChar);
                    return(SB);
                }
                catch (Exception ex)
                {
                    Bf.Errorlog(ex);
                    throw ex;
                }
            }
        }
    }
}
