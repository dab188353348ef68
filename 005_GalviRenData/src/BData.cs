/*
 * Wraps one database connection, either OLE DB or ODBC depending on a static product setting, runs
 * SQL text through it, journals committed statements, and reads result rows through typed
 * accessors. A caller opens the connection and may begin a transaction. It then calls Execute for
 * statements, or ExecuteReader followed by Read for queries, and finally commits or rolls back and
 * closes or disposes. While journaling is on, executed statements are buffered per instance; on
 * Commit they are copied under a shared lock into two static lists, all tagged with one shared,
 * increasing journal number. The accessor families turn each column into a .NET value, with DBNull
 * mapped to zero or an empty string; the ref-index overloads step through columns in order, and
 * string columns from an ODBC reader are read as bytes, decoded and cached per row until Read
 * moves on.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Data.Odbc;
using System.Collections.Generic;
using System.Text;
using GalviRen.Common;

namespace GalviRen.Data
{
    /// <summary>
    /// Instance fields are guarded by no lock; only Commit's update of the static journal takes
    /// SyncLock.
    /// </summary>
    public class BData   : IDisposable    
    {
        /// <summary>
        /// Created in the constructor as an OleDbConnection or OdbcConnection; Execute and
        /// ExecuteReader cast it back to the concrete type that matches DbProduct.
        /// </summary>
        public DbConnection cn;
        /// <summary>
        /// Set by BeginTransaction and attached to every command that Execute and ExecuteReader
        /// create; it stays null until the first BeginTransaction and still holds the finished
        /// transaction object after Commit or Rollback.
        /// </summary>
        public DbTransaction trn;
        /// <summary>
        /// Starts as an unconnected command from the constructor; ExecuteReader disposes whatever
        /// it holds and replaces it with the command behind the new reader.
        /// </summary>
        public DbCommand cmd;
        /// <summary>
        /// The reader from the latest ExecuteReader; Read closes it after the last row, and every
        /// accessor overload without a reader parameter reads from it.
        /// </summary>
        public DbDataReader dr;
        /// <summary>
        /// Shared counter, incremented once per journaled Commit; every entry of that transaction
        /// carries the new value, so the first commit tags its entries 1.
        /// </summary>
        static public int JournalNo;
        /// <summary>
        /// Receives journal entries only when non-null; this class never creates it, and appends
        /// happen only while SyncLock is held.
        /// </summary>
        static public List<QueryStock> JournalCenter;
        /// <summary>
        /// Receives the same entries as JournalCenter with identical QueryNo values; either list
        /// can be null independently of the other.
        /// </summary>
        static public List<QueryStock> JournalLocal;
        /// <summary>
        /// Pending journal lines for the current transaction: the marker strings BeginTransaction
        /// and Commit around each SQL text passed to Execute. Rollback discards it and
        /// BeginTransaction replaces it.
        /// </summary>
        List<string> JournalTemp = new List<string>();
        /// <summary>
        /// Rows-affected count from ExecuteNonQuery in the most recent Execute that reached it; a
        /// statement that throws leaves the previous count in place.
        /// </summary>
        public int recCnt;

        /// <summary>
        /// Static selector that the first constructor reads while it is still -1. 7 selects ODBC
        /// types and any other value OLE DB, while Execute and ExecuteReader act on the values 0, 5
        /// and 7.
        /// </summary>
        static public int DbProduct=-1;
        /// <summary>
        /// True after a successful Execute; Open, Close and BeginTransaction reset it, and Commit
        /// and Rollback leave it as it is.
        /// </summary>
        public bool Updated=false;
        /// <summary>
        /// When false, BeginTransaction, Execute and Commit record nothing, while Rollback still
        /// clears the pending list.
        /// </summary>
        public bool JournalOutput=true;
        /// <summary>
        /// Static lock, taken only in Commit around the JournalNo increment and the list appends,
        /// so commits from different instances get distinct numbers and their entries don't
        /// interleave.
        /// </summary>
        static public object SyncLock = new object();

        /// <summary>
        /// One journal line holding the SQL or marker text and its transaction number; Commit sets
        /// only Query and QueryNo, so both status fields keep their default of 0.
        /// </summary>
        public struct QueryStock
        {
            public int LocalStatus;
            public int OnlineStatus;
            public int QueryNo;
            public string Query;
        }
        /// <summary>
        /// Reads DbProduct on first use and creates a provider-specific connection and command.
        /// Because DbProduct is static, an instance relies on it keeping the same value, since
        /// later casts to OleDb or Odbc types must match the objects made here.
        /// </summary>
        public  BData()
        {
            if (DbProduct == -1)
            {
                DbProduct = Bf.GetSetting("System", "databaseproduct", 0, Bf.Systemini);
            }
            switch (DbProduct)
            {
                default:
                    cn = new OleDbConnection();
                    cmd = new OleDbCommand();
                    break;
                case 7:
                    cn = new OdbcConnection();
                    cmd = new OdbcCommand();
                    break;
            }

        }
        #region IDisposable メンバ
        /// <summary>
        /// Closes the reader and connection through Close and swallows any exception, so a using
        /// block doesn't throw on exit.
        /// </summary>
        public void Dispose()
        {
            try
            {
                Close();
            }
            catch { }
        }
        #endregion

        /// <summary>
        /// Takes the connection string from Bf.GetDBConnection; any failure is logged under the tag
        /// BData.Open and rethrown, so the true return only ever signals success.
        /// </summary>
        public bool Open()
        {

            try
            {
                cn.ConnectionString = Bf.GetDBConnection();
                cn.Open();
                Updated = false;
                return true;
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex, "BData.Open");
                throw ex;
            }
        }

        /// <summary>
        /// Same as Open but with a connection string from the caller. When ExecuteReader reopens a
        /// closed connection it goes through the parameterless Open, which replaces this string.
        /// </summary>
        public bool Open(string dbconnection)
        {

            try
            {
                cn.ConnectionString = dbconnection;
                cn.Open();
                Updated = false;
                return true;
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex, "BData.Open");
                throw ex;
            }
        }
        /// <summary>
        /// Closes the current reader if it is still open, then the connection if its state is Open.
        /// Any exception yields false instead of propagating, and trn stays assigned.
        /// </summary>
        public bool Close()
        {


            try
            {
                if (dr != null)
                {
                    if (dr.IsClosed == false)
                    {
                        dr.Close();
                    }
                }
                if (cn.State == ConnectionState.Open)
                {
                    cn.Close();
                }
                Updated = false;
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Starts a transaction on the open connection. With journaling on, it starts a fresh
        /// pending list whose first line is the BeginTransaction marker, so lines that Execute
        /// recorded outside a transaction are dropped here.
        /// </summary>
        public bool BeginTransaction()
        {


            try
            {
                trn = cn.BeginTransaction();
                Updated = false;
                if (!JournalOutput)
                {
                    return true;
                }
                JournalTemp = new List<string>();
                JournalTemp.Add("BeginTransaction");
                return true;
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex, "BData.BeginTransaction");
                throw ex;
            }
        }
        /// <summary>
        /// Commits first and journals afterwards, so only committed work reaches the lists. With
        /// two statements the pending list holds four lines, and each line is added to each
        /// non-null static list under the new JournalNo.
        /// </summary>
        public bool Commit()
        {

            try
            {
                trn.Commit();
                if (!JournalOutput)
                {
                    return true;
                }
                JournalTemp.Add("Commit");
                lock (SyncLock)
                {
                    // Incremented inside the lock even when both lists are null, so the numbering
                    // counts commits rather than stored entries.
                    JournalNo++;
                    for (int ii = 0; ii < JournalTemp.Count; ii++)
                    {
                        if (JournalCenter != null)
                        {
                            QueryStock queryStock = new QueryStock();
                            queryStock.Query = JournalTemp[ii];
                            queryStock.QueryNo = JournalNo;
                            JournalCenter.Add(queryStock);
                        }
                        if (JournalLocal != null)
                        {
                            QueryStock queryStock = new QueryStock();
                            queryStock.Query = JournalTemp[ii];
                            queryStock.QueryNo = JournalNo;
                            JournalLocal.Add(queryStock);
                        }
                    }
                }
                // Cleared after the copy, so the list starts empty for any lines that Execute
                // records before the next BeginTransaction.
                JournalTemp.Clear();
                return true;
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex, "BData.Commit");
                throw ex;
            }
        }
        /// <summary>
        /// Rolls back and discards pending journal lines whatever JournalOutput says, so nothing
        /// from the abandoned transaction reaches the static lists. Failures are logged under
        /// BData.Rollback and rethrown.
        /// </summary>
        public bool Rollback()
        {
            try
            {

                trn.Rollback();
                JournalTemp.Clear();
                return true;
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex, "BData.Rollback");
                throw ex;
            }
        }

        /// <summary>
        /// Runs the statement with a 60-second command timeout through the two-argument overload,
        /// which already sets Updated, records the journal line and logs failures.
        /// </summary>
        public bool Execute(string sql)
        {
            try
            {
                Execute(60, sql);
                Updated = true;
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //******************************
        //*  Name  : Execute
        //*  Desc  : SQL の実行
        //*  Input : SQL
        //*  Output: True or false
        //*  Note  :
        //******************************
        public bool Execute(int timeout, string sql)
        {
            try
            {
                // Tabs become spaces, and "delete * " loses its asterisk in three exact casings:
                // "DELETE * FROM t" runs as "DELETE FROM t". "dELETE * " or "Delete  *" with two
                // spaces pass through unchanged.
                string sql2 = sql.Replace("\t", " ");
                sql2 = sql2.Replace("delete * ", "delete ");
                sql2 = sql2.Replace("Delete * ", "Delete ");
                sql2 = sql2.Replace("DELETE * ", "DELETE ");
                // DbProduct picks the concrete command type. The casts of cn and trn throw
                // InvalidCastException if DbProduct no longer matches what the constructor
                // created, and that failure is logged and rethrown like any SQL error.
                switch (DbProduct)
                {
                    case 0:
                    case 5:
                        DbCommand cmdd = new OleDbCommand(sql2, (OleDbConnection)cn, (OleDbTransaction)trn);
                        cmdd.Transaction = trn;
                        // Zero leaves the command's default timeout, so Execute(0, sql) runs under
                        // the provider default rather than the unlimited wait that CommandTimeout
                        // = 0 would mean.
                        if (timeout != 0)
                        {
                            cmdd.CommandTimeout = timeout;
                        }
                        recCnt = cmdd.ExecuteNonQuery();
                        break;
                    case 7:
                        // コマンドはすぐ解放する (ファイナライザに任せると別スレッドから同じ接続に触れる)
                        using (DbCommand cmdo = new OdbcCommand(sql2, (OdbcConnection)cn, (OdbcTransaction)trn))
                        {
                            cmdo.Transaction = trn;
                            if (timeout != 0)
                            {
                                cmdo.CommandTimeout = timeout;
                            }
                            recCnt = cmdo.ExecuteNonQuery();
                        }
                        break;
                }
                // Reached only after the command succeeded, so a failing statement is not
                // journaled.
                Updated = true;
                if (JournalOutput)
                {
                    // Journals the caller's text rather than the rewritten one, so the journal
                    // still contains any tabs and "delete * " forms.
                    JournalTemp.Add(sql);
                }
                return true;
            }

            catch (Exception ex)
            {
                Updated = Bf.Errorlog(ex, "SQL=" + sql);
                throw ex;
            }
        }


        /// <summary>
        /// Leaves a new reader in dr, positioned before the first row, for the caller to loop over
        /// with Read. Whatever transaction trn holds is attached to the command.
        /// </summary>
        public bool ExecuteReader(string sql)
        {

            try
            {

                DbCommand cm;
                // Only the Closed state triggers a reopen, and that goes through Open(), which
                // resets the connection string.
                if (cn.State == ConnectionState.Closed)
                {
                    Open();
                }
                // The previous reader is closed before a new command runs on the same connection;
                // this also runs when Read has already closed it.
                if (dr != null)
                {
                    dr.Close();
                }
                cmd.Dispose();  // 前の読込のコマンドを解放 (ファイナライザに任せると別スレッドから同じ接続に触れる)
                switch (DbProduct)
                {
                    case 0:
                    case 5:

                        // Keeping the command in cmd lets the next call dispose it once its reader
                        // has been closed.
                        cmd = cm = new OleDbCommand(sql, (OleDbConnection)cn, (OleDbTransaction)trn);
                        cm.Transaction = trn;
                        dr = cm.ExecuteReader();
                        break;
                    case 7:
                        cmd = cm = new OdbcCommand(sql, (OdbcConnection)cn, (OdbcTransaction)trn);
                        cm.Transaction = trn;
                        dr = cm.ExecuteReader();
                        break;
                }
                return true;

            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex, "SQL=" + sql);
                throw ex;
            }
        }

        /// <summary>
        /// Empties textRow before advancing dr one row, because GetText caches decoded strings by
        /// column index for the current row only. When no row remains, the reader is closed and
        /// false is returned, so accessor calls on dr fail until the next ExecuteReader.
        /// </summary>
        public bool Read()
        {
            try
            {

                bool flg;
                textRow.Clear();
                flg = dr.Read();
                if (!flg)
                {
                    dr.Close();
                }
                return flg;
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex, "BData.Read");
                throw ex;
            }
        }
        /// <summary>
        /// Reads the column at index from the given reader and advances index by one, so
        /// consecutive calls walk the columns: starting at 0, a call reads column 0 and leaves
        /// index at 1. Int16 values return as they are, DBNull and null give 0, and anything else
        /// goes through Convert.ToInt16, which throws OverflowException for 40000.
        /// </summary>
        public Int16 ToInt16(DbDataReader dr, ref int index)
        {
            try
            {
                object tmp;

                tmp = dr.GetValue(index);
                index++;
                if (tmp is Int16)
                {
                    return (Int16)tmp;
                }
                if (tmp is DBNull)
                {
                    return 0;
                }
                return tmp == null ? (Int16)0 : Convert.ToInt16(tmp);
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex, dr.GetName(index) + ".Type=" + dr.GetFieldType(index).ToString());
                throw ex;
            }
        }
        /// <summary>
        /// Same stepping and conversion as the reader overload, applied to dr.
        /// </summary>
        public Int16 ToInt16(ref int index)
        {
            try
            {
                object tmp;

                tmp = dr.GetValue(index);
                index++;
                if (tmp is Int16)
                {
                    return (Int16)tmp;
                }
                if (tmp is DBNull)
                {
                    return 0;
                }
                return tmp == null ? (Int16)0 : Convert.ToInt16(tmp);
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex, dr.GetName(index) + ".Type=" + dr.GetFieldType(index).ToString());
                throw ex;
            }
        }
        /// <summary>
        /// Finds the column by name. A non-Int16 column is converted through its ToString text, so
        /// an Int32 42 yields 42, while a Double 1.5 gives the text "1.5", which Convert.ToInt16
        /// rejects with FormatException.
        /// </summary>
        public Int16 ToInt16(string fieldName)
        {

            int index = 0;
            try
            {
                index = dr.GetOrdinal(fieldName);
                Int16 result = 0;
                if (dr.GetFieldType(index) == typeof(Int16))
                {
                    result = dr.IsDBNull(index) ? (Int16)0 : dr.GetInt16(index);
                }
                else
                {
                    result = dr.IsDBNull(index) ? (Int16)0 : Convert.ToInt16(dr.GetValue(index).ToString());
                }
                return result;
            }
            catch (IndexOutOfRangeException ex)
            {
                // An IndexOutOfRangeException, such as a reader raises for a column name it cannot
                // find, is logged and answered with 0; the other name-based accessors rethrow
                // every exception.
                Bf.Errorlog(ex, "FieldName=" + fieldName);
                return 0;
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex, "FieldName=" + fieldName);
                throw ex;
            }
        }
        /// <summary>
        /// Reads dr at a fixed column without moving any index; conversions match the ref
        /// overloads.
        /// </summary>
        public Int16 ToInt16(int index)
        {
            try
            {
                object tmp;

                tmp = dr.GetValue(index);
                if (tmp is Int16)
                {
                    return (Int16)tmp;
                }
                if (tmp is DBNull)
                {
                    return 0;
                }
                return tmp == null ? (Int16)0 : Convert.ToInt16(tmp);
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex, dr.GetName(index) + ".Type=" + dr.GetFieldType(index).ToString());
                throw ex;
            }
        }

        /// <summary>
        /// Int32 passes through. Other types go through Convert.ToInt32, which parses strings such
        /// as "12" and rounds doubles to the nearest even integer on ties, so 2.5 gives 2 and 3.5
        /// gives 4.
        /// </summary>
        public Int32 ToInt32(DbDataReader dr, ref int index)
        {
            try
            {
                object tmp;

                tmp = dr.GetValue(index);
                index++;
                if (tmp is Int32)
                {
                    return (Int32)tmp;
                }
                if (tmp is DBNull)
                {
                    return 0;
                }
                return tmp == null ? 0 : Convert.ToInt32(tmp);
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex, dr.GetName(index) + ".Type=" + dr.GetFieldType(index).ToString());
                throw ex;
            }
        }
        /// <summary>
        /// Same as the reader overload but on dr; index advances before the conversion runs.
        /// </summary>
        public Int32 ToInt32(ref int index)
        {
            try
            {
                object tmp;
                tmp = dr.GetValue(index);
                index++;
                if (tmp is Int32)
                {
                    return (Int32)tmp;
                }
                if (tmp is DBNull)
                {
                    return 0;
                }
                return tmp == null ? 0 : Convert.ToInt32(tmp);
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex, dr.GetName(index) + ".Type=" + dr.GetFieldType(index).ToString());
                throw ex;
            }
        }
        /// <summary>
        /// Fixed-column form on dr; the caller's index is not changed.
        /// </summary>
        public Int32 ToInt32(int index)
        {
            try
            {
                object tmp;
                tmp = dr.GetValue(index);
                if (tmp is Int32)
                {
                    return (Int32)tmp;
                }
                if (tmp is DBNull)
                {
                    return 0;
                }
                return tmp == null ? 0 : Convert.ToInt32(tmp);
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex, dr.GetName(index) + ".Type=" + dr.GetFieldType(index).ToString());
                throw ex;
            }
        }
        /// <summary>
        /// Dispatches on the column's .NET type name and uses the matching typed getter. A type
        /// missing from the switch, such as DateTime, leaves the result 0 without an error. Boolean
        /// true becomes 1, Int64 and floating values outside the Int32 range throw
        /// OverflowException, and String columns go through Bf.ToInt32.
        /// </summary>
        public Int32 ToInt32(string fieldName)
        {

            int index = 0;
            try
            {
                index = dr.GetOrdinal(fieldName);
                Int32 result = 0;
                switch (dr.GetFieldType(index).ToString())
                {
                    case "System.Int16":
                        result = dr.IsDBNull(index) ? 0 : Convert.ToInt32(dr.GetInt16(index));
                        break;
                    case "System.Int32":
                        result = dr.IsDBNull(index) ? 0 : dr.GetInt32(index);
                        break;
                    case "System.Int64":
                        result = dr.IsDBNull(index) ? 0 : Convert.ToInt32(dr.GetInt64(index));
                        break;
                    case "System.String":
                        result = dr.IsDBNull(index) ? 0 : Bf.ToInt32(dr.GetString(index));
                        break;
                    case "System.Double":
                        result = dr.IsDBNull(index) ? 0 : Convert.ToInt32(dr.GetDouble(index));
                        break;
                    case "System.Single":
                        result = dr.IsDBNull(index) ? 0 : Convert.ToInt32(dr.GetFloat(index));
                        break;
                    case "System.Decimal":
                        result = dr.IsDBNull(index) ? 0 : Convert.ToInt32(dr.GetDecimal(index));
                        break;
                    case "System.Byte":
                        result = dr.IsDBNull(index) ? 0 : Convert.ToInt32(dr.GetByte(index));
                        break;
                    case "System.Boolean":
                        result = dr.IsDBNull(index) ? 0 : Convert.ToInt32(dr.GetBoolean(index));
                        break;
                }
                return result;
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex, "FieldName=" + fieldName + ".Type=" + dr.GetFieldType(index).ToString());
                throw ex;
            }
        }

        /// <summary>
        /// Same pattern for Int64: the exact type is returned directly, DBNull or null give 0, and
        /// anything else goes through Convert.ToInt64, so an Int32 7 becomes 7L.
        /// </summary>
        public Int64 ToInt64(DbDataReader dr, ref int index)
        {
            try
            {
                object tmp;
                tmp = dr.GetValue(index);
                index++;
                if (tmp is Int64)
                {
                    return (Int64)tmp;
                }
                if (tmp is DBNull)
                {
                    return 0;
                }
                return tmp == null ? 0 : Convert.ToInt64(tmp);
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex, dr.GetName(index) + ".Type=" + dr.GetFieldType(index).ToString());
                throw ex;
            }
        }
        /// <summary>
        /// Stepping form on dr; a failed conversion still leaves index advanced.
        /// </summary>
        public Int64 ToInt64(ref int index)
        {
            try
            {
                object tmp;
                tmp = dr.GetValue(index);
                index++;
                if (tmp is Int64)
                {
                    return (Int64)tmp;
                }
                if (tmp is DBNull)
                    return 0;

                return tmp == null ? 0 : Convert.ToInt64(tmp);
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex, dr.GetName(index) + ".Type=" + dr.GetFieldType(index).ToString());
                throw ex;
            }
        }
        /// <summary>
        /// Fixed-column form on dr.
        /// </summary>
        public Int64 ToInt64(int index)
        {
            try
            {
                object tmp;
                tmp = dr.GetValue(index);
                if (tmp is Int64)
                {
                    return (Int64)tmp;
                }
                if (tmp is DBNull)
                {
                    return 0;
                }
                return tmp == null ? 0 : Convert.ToInt64(tmp);
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex, dr.GetName(index) + ".Type=" + dr.GetFieldType(index).ToString());
                throw ex;
            }
        }
        /// <summary>
        /// Non-Int64 columns are parsed from their text: an Int32 12 yields 12, but a Decimal 12.00
        /// yields "12.00", which Convert.ToInt64 rejects with FormatException.
        /// </summary>
        public Int64 ToInt64(string fieldName)
        {

            int index = 0;
            try
            {
                index = dr.GetOrdinal(fieldName);
                Int64 result = 0;
                if (dr.GetFieldType(index) == typeof(Int64))
                {
                    result = dr.IsDBNull(index) ? 0 : dr.GetInt64(index);
                }
                else
                {
                    result = dr.IsDBNull(index) ? 0 : Convert.ToInt64(dr.GetValue(index).ToString());
                }
                return result;
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex, "FieldName=" + fieldName);
                throw ex;
            }
        }

        /// <summary>
        /// Single passes through. A Double column is narrowed by Convert.ToSingle, so 0.1 becomes
        /// the nearest float, which no longer equals the double 0.1.
        /// </summary>
        public Single ToSingle(DbDataReader dr, ref int index)
        {
            try
            {
                object tmp;
                tmp = dr.GetValue(index);
                index++;
                if (tmp is Single)
                {
                    return (Single)tmp;
                }
                if (tmp is DBNull)
                {
                    return 0;
                }
                return tmp == null ? 0 : Convert.ToSingle(tmp);
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex, dr.GetName(index) + ".Type=" + dr.GetFieldType(index).ToString());
                throw ex;
            }
        }
        /// <summary>
        /// Stepping form on dr.
        /// </summary>
        public Single ToSingle(ref int index)
        {
            try
            {
                object tmp;
                tmp = dr.GetValue(index);
                index++;
                if (tmp is Single)
                {
                    return (Single)tmp;
                }
                if (tmp is DBNull)
                {
                    return 0;
                }
                return tmp == null ? 0 : Convert.ToSingle(tmp);
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex, dr.GetName(index) + ".Type=" + dr.GetFieldType(index).ToString());
                throw ex;
            }
        }
        /// <summary>
        /// Fixed-column form on dr.
        /// </summary>
        public Single ToSingle(int index)
        {
            try
            {
                object tmp;
                tmp = dr.GetValue(index);
                if (tmp is Single)
                {
                    return (Single)tmp;
                }
                if (tmp is DBNull)
                {
                    return 0;
                }
                return tmp == null ? 0 : Convert.ToSingle(tmp);
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex, dr.GetName(index) + ".Type=" + dr.GetFieldType(index).ToString());
                throw ex;
            }
        }
        /// <summary>
        /// Single columns use GetFloat; all other types round-trip through text formatted and
        /// parsed in the current culture.
        /// </summary>
        public Single ToSingle(string fieldName)
        {

            int index = 0;
            try
            {
                index = dr.GetOrdinal(fieldName);
                Single result = (Single)0;
                if (dr.GetFieldType(index) == typeof(Single))
                {
                    result = dr.IsDBNull(index) ? (Single)0 : dr.GetFloat(index);
                }
                else
                {
                    result = dr.IsDBNull(index) ? (Single)0 : Convert.ToSingle(dr.GetValue(index).ToString());
                }
                return result;
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex, "FieldName=" + fieldName);
                throw ex;
            }
        }

        public Double ToDouble(DbDataReader dr, ref int index)
        {
            try
            {
                object tmp;
                tmp = dr.GetValue(index);
                index++;
                if (tmp is Double)
                {
                    return (Double)tmp;
                }
                if (tmp is DBNull)
                {
                    return 0;
                }
                return tmp == null ? 0 : Convert.ToDouble(tmp);
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex, dr.GetName(index) + ".Type=" + dr.GetFieldType(index).ToString());
                throw ex;
            }
        }
        public Double ToDouble(ref int index)
        {
            try
            {
                object tmp;
                tmp = dr.GetValue(index);
                index++;
                if (tmp is Double)
                {
                    return (Double)tmp;
                }
                if (tmp is DBNull)
                {
                    return 0;
                }
                return tmp == null ? 0 : Convert.ToDouble(tmp);
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex, dr.GetName(index) + ".Type=" + dr.GetFieldType(index).ToString());
                throw ex;
            }
        }
        public Double ToDouble(int index)
        {
            try
            {
                object tmp;
                tmp = dr.GetValue(index);
                if (tmp is Double)
                {
                    return (Double)tmp;
                }
                if (tmp is DBNull)
                {
                    return 0;
                }
                return tmp == null ? 0 : Convert.ToDouble(tmp);
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex, dr.GetName(index) + ".Type=" + dr.GetFieldType(index).ToString());
                throw ex;
            }
        }
        /// <summary>
        /// The text path applies to every non-Double column, including Int32 and Decimal; a
        /// DateTime column's text fails to parse, and the FormatException is logged and rethrown.
        /// </summary>
        public Double ToDouble(string fieldName)
        {

            int index = 0;
            try
            {
                index = dr.GetOrdinal(fieldName);
                Double result = 0;
                if (dr.GetFieldType(index) == typeof(Double))
                {
                    result = dr.IsDBNull(index) ? 0 : dr.GetDouble(index);
                }
                else
                {
                    result = dr.IsDBNull(index) ? 0 : Convert.ToDouble(dr.GetValue(index).ToString());
                }
                return result;
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex, "FieldName=" + fieldName);
                throw ex;
            }
        }

        /// <summary>
        /// Decimal passes through; other numerics go through Convert.ToDecimal, so a Double 0.1
        /// becomes 0.1m and DBNull or null give 0.
        /// </summary>
        public decimal ToDecimal(DbDataReader dr, ref int index)
        {
            try
            {
                object tmp;
                tmp = dr.GetValue(index);
                index++;
                if (tmp is decimal)
                {
                    return (decimal)tmp;
                }
                if (tmp is DBNull)
                {
                    return 0;
                }
                return tmp == null ? 0 : Convert.ToDecimal(tmp);
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex, dr.GetName(index) + ".Type=" + dr.GetFieldType(index).ToString());
                throw ex;
            }
        }
        public decimal ToDecimal(ref int index)
        {
            try
            {
                object tmp;
                tmp = dr.GetValue(index);
                index++;
                if (tmp is decimal)
                {
                    return (decimal)tmp;
                }
                if (tmp is DBNull)
                {
                    return 0;
                }
                return tmp == null ? 0 : Convert.ToDecimal(tmp);
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex, dr.GetName(index) + ".Type=" + dr.GetFieldType(index).ToString());
                throw ex;
            }
        }
        public decimal ToDecimal(int index)
        {
            try
            {
                object tmp;
                tmp = dr.GetValue(index);
                if (tmp is decimal)
                {
                    return (decimal)tmp;
                }
                if (tmp is DBNull)
                {
                    return 0;
                }
                return tmp == null ? 0 : Convert.ToDecimal(tmp);
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex, dr.GetName(index) + ".Type=" + dr.GetFieldType(index).ToString());
                throw ex;
            }
        }
        /// <summary>
        /// Because non-decimal columns are converted from text, a Double 0.1 is read as "0.1" and
        /// becomes exactly 0.1m.
        /// </summary>
        public decimal ToDecimal(string fieldName)
        {

            int index = 0;
            try
            {
                index = dr.GetOrdinal(fieldName);
                decimal result = 0.0m;
                if (dr.GetFieldType(index) == typeof(decimal))
                {
                    result = dr.IsDBNull(index) ? 0 : dr.GetDecimal(index);
                }
                else
                {
                    result = dr.IsDBNull(index) ? 0 : Convert.ToDecimal(dr.GetValue(index).ToString());
                }
                return result;
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex, "FieldName=" + fieldName);
                throw ex;
            }
        }

        /// <summary>
        /// Returns a whole amount: Int64 directly, Double and Decimal through Convert.ToInt64,
        /// which rounds ties to even, so 1234.5 gives 1234, 1235.5 gives 1236 and 1234.6 gives
        /// 1235. Other types use the same conversion, and DBNull or null give 0.
        /// </summary>
        public Int64 ToMoney(DbDataReader dr, ref int index)
        {
            try
            {
                object tmp;
                tmp = dr.GetValue(index);
                index++;
                if (tmp is Int64)
                {
                    return (Int64)tmp;
                }
                if (tmp is Double)
                {
                    return Convert.ToInt64(tmp);
                }

                if (tmp is decimal)
                {
                    return Convert.ToInt64(tmp);
                }
                if (tmp is DBNull)
                {
                    return 0;
                }
                return tmp == null ? 0 : Convert.ToInt64(tmp);
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex, dr.GetName(index) + ".Type=" + dr.GetFieldType(index).ToString());
                throw ex;
            }
        }
        /// <summary>
        /// Stepping form on dr with the same rounding.
        /// </summary>
        public Int64 ToMoney(ref int index)
        {
            try
            {
                object tmp;
                tmp = dr.GetValue(index);
                index++;
                if (tmp is Int64)
                {
                    return (Int64)tmp;
                }
                if (tmp is Double)
                {
                    return Convert.ToInt64(tmp);
                }

                if (tmp is decimal)
                {
                    return Convert.ToInt64(tmp);
                }
                if (tmp is DBNull)
                {
                    return 0;
                }
                return tmp == null ? 0 : Convert.ToInt64(tmp);
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex, dr.GetName(index) + ".Type=" + dr.GetFieldType(index).ToString());
                throw ex;
            }
        }
        /// <summary>
        /// Fixed-column form on dr with the same rounding.
        /// </summary>
        public Int64 ToMoney(int index)
        {
            try
            {
                object tmp;
                tmp = dr.GetValue(index);
                if (tmp is Int64)
                {
                    return (Int64)tmp;
                }
                if (tmp is Double)
                {
                    return Convert.ToInt64(tmp);
                }

                if (tmp is decimal)
                {
                    return Convert.ToInt64(tmp);
                }
                if (tmp is DBNull)
                {
                    return 0;
                }
                return tmp == null ? 0 : Convert.ToInt64(tmp);
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex, dr.GetName(index) + ".Type=" + dr.GetFieldType(index).ToString());
                throw ex;
            }
        }
        /// <summary>
        /// Unlike the index overloads, this returns a Double and does no rounding, so 1234.6 comes
        /// back as 1234.6; non-Double columns are parsed from their text.
        /// </summary>
        public Double ToMoney(string fieldName)
        {

            int index = 0;
            try
            {
                index = dr.GetOrdinal(fieldName);
                Double result = 0;
                if (dr.GetFieldType(index) == typeof(Double))
                {
                    result = dr.IsDBNull(index) ? 0 : dr.GetDouble(index);
                }
                else
                {
                    result = dr.IsDBNull(index) ? 0 : Convert.ToDouble(dr.GetValue(index).ToString());
                }
                return result;
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex, "FieldName=" + fieldName);
                throw ex;
            }
        }

        /// <summary>
        /// A first GetBytes call with a null buffer returns the field's total length, which sizes
        /// the array for a second call that copies the whole value. DBNull gives an empty array
        /// rather than null, and index advances by one either way.
        /// </summary>
        public byte[] ToBytes(DbDataReader dr, ref int index)
        {
            try
            {
                byte[] result;

                if (dr.IsDBNull(index) == false)
                {
                    long len;
                    len = dr.GetBytes(index, 0, null, 0, 0);
                    result = new byte[len];
                    dr.GetBytes(index, 0, result, 0, (int)len);
                }
                else
                {
                    result = new byte[0];
                }
                index++;
                return result;
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex, dr.GetName(index) + ".Type=" + dr.GetFieldType(index).ToString());
                throw ex;
            }
        }
        /// <summary>
        /// Copies index into a local so the reader overload advances only that copy while the
        /// caller's value stays put; it reads from dr.
        /// </summary>
        public byte[] ToBytes(int index)
        {
            try
            {
                int idx;

                idx = index;
                return ToBytes(dr, ref idx);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //******************************
        //*  Name  : GetText
        //*  Desc  : 文字列項目の読込
        //*  Note  : ODBC (MariaDB Unicode) の文字列読込は下位バイトが D8～DB の文字(ヘ,ベ,線,揚...)
        //*          があると末尾が欠けるので、バイトで読んで UTF-8 で戻す (NULL は DBNull)
        //*          バイトは一度しか読めないので、その行の値を覚えておく
        //******************************
        [ThreadStatic] static byte[] textBuffer;
        /// <summary>
        /// Decoded values of the current dr row, keyed by column index; Read empties it before each
        /// advance. The thread-static textBuffer above it is shared by all instances on one thread
        /// and is only borrowed during a decode, since GetString copies the bytes into a new
        /// string.
        /// </summary>
        Dictionary<int, object> textRow = new Dictionary<int, object>();
        /// <summary>
        /// Returns GetValue for anything but a string column of an OdbcDataReader. For such a
        /// column it serves a cached value when reading dr; otherwise it fills the thread buffer
        /// with at most its length in bytes and decodes them as UTF-8, and an InvalidCastException
        /// from GetBytes becomes DBNull. Readers other than dr are not cached, so they are read
        /// afresh on each call.
        /// </summary>
        object GetText(DbDataReader reader, int index)
        {
            object value;
            if (!(reader is OdbcDataReader) || reader.GetFieldType(index) != typeof(string))
            {
                return reader.GetValue(index);
            }
            // A hit returns the same object, so calling ToString(3) twice in one row gives the
            // first decode both times without touching the reader.
            if (reader == dr && textRow.TryGetValue(index, out value))
            {
                return value;
            }
            // Allocated the first time a thread decodes an ODBC text column, then reused for every
            // later decode on that thread.
            if (textBuffer == null)
            {
                textBuffer = new byte[262144];
            }
            try
            {
                // length is the number of bytes actually copied; decoding only that prefix keeps
                // leftover bytes from an earlier, longer value out of the result.
                long length = reader.GetBytes(index, 0, textBuffer, 0, textBuffer.Length);
                value = Encoding.UTF8.GetString(textBuffer, 0, (int)length);
            }
            catch (InvalidCastException)
            {
                value = DBNull.Value;
            }
            if (reader == dr)
            {
                textRow[index] = value;
            }
            return value;
        }
        /// <summary>
        /// Goes through GetText so that ODBC text is decoded from bytes. Strings return as they
        /// are, DBNull and null give an empty string, and other types use Convert.ToString in the
        /// current culture, so an Int32 5 gives "5"; index advances by one.
        /// </summary>
        public string ToString(DbDataReader dr, ref int index)
        {
            try
            {
                object tmp;
                tmp = GetText(dr, index);
                index++;
                if (tmp is string)
                {
                    return (string)tmp;
                }
                if (tmp is DBNull)
                {
                    return "";
                }
                return tmp == null ? "" : Convert.ToString(tmp);
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex, dr.GetName(index) + ".Type=" + dr.GetFieldType(index).ToString());
                throw ex;
            }
        }
        /// <summary>
        /// Stepping form on dr, sharing GetText's per-row cache.
        /// </summary>
        public string ToString(ref int index)
        {
            try
            {
                object tmp;
                tmp = GetText(dr, index);
                index++;
                if (tmp is string)
                {
                    return (string)tmp;
                }
                if (tmp is DBNull)
                {
                    return "";
                }
                return tmp == null ? "" : Convert.ToString(tmp);
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex, dr.GetName(index) + ".Type=" + dr.GetFieldType(index).ToString());
                throw ex;
            }
        }
        /// <summary>
        /// Fixed-column form on dr; repeated calls in one row are served from the cache for ODBC
        /// text.
        /// </summary>
        public string ToString(int index)
        {
            try
            {
                object tmp;
                tmp = GetText(dr, index);
                if (tmp is string)
                {
                    return (string)tmp;
                }
                if (tmp is DBNull)
                {
                    return "";
                }
                return tmp == null ? "" : Convert.ToString(tmp);
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex, dr.GetName(index) + ".Type=" + dr.GetFieldType(index).ToString());
                throw ex;
            }
        }
        /// <summary>
        /// Maps NULL differently by type: numeric columns give "0", while String, DateTime,
        /// TimeSpan and Boolean give an empty string. A column type outside the switch, such as a
        /// byte array, returns an empty string even when it holds data.
        /// </summary>
        public string ToString(string fieldName)
        {

            int index = 0;
            try
            {
                string result = "";
                index = dr.GetOrdinal(fieldName);
                switch (dr.GetFieldType(index).ToString())
                {
                    case "System.String":
                        // Convert.ToString turns a DBNull from GetText into an empty string.
                        result = Convert.ToString(GetText(dr, index));
                        break;
                    case "System.Int16":
                        result = dr.IsDBNull(index) ? "0" : dr.GetInt16(index).ToString();
                        break;
                    case "System.Int32":
                        result = dr.IsDBNull(index) ? "0" : dr.GetInt32(index).ToString();
                        break;
                    case "System.Int64":
                        result = dr.IsDBNull(index) ? "0" : dr.GetInt64(index).ToString();
                        break;
                    case "System.Double":
                        result = dr.IsDBNull(index) ? "0" : dr.GetDouble(index).ToString();
                        break;
                    case "System.Single":
                        result = dr.IsDBNull(index) ? "0" : dr.GetFloat(index).ToString();
                        break;
                    case "System.Decimal":
                        result = dr.IsDBNull(index) ? "0" : dr.GetDecimal(index).ToString();
                        break;
                    case "System.DateTime":
                    case "System.TimeSpan":
                    case "System.Boolean":
                        result = dr.IsDBNull(index) ? "" : dr.GetValue(index).ToString();
                        break;
                }
                return result;
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex, "FieldName=" + fieldName);
                throw ex;
            }
        }
        /// <summary>
        /// Applies the same mapping as ToString(string) for text and the six numeric types, but by
        /// index and with a fallback. Any other type, DateTime included, is passed to Bf.Putfile
        /// and returned as GetValue().ToString(), so a byte array column gives "System.Byte[]" and
        /// NULL gives an empty string.
        /// </summary>
        public string ConvString(int index)
        {
            try
            {

                switch (dr.GetFieldType(index).ToString())
                {
                    case "System.String":
                        return Convert.ToString(GetText(dr, index));

                    case "System.Int16":
                        return dr.IsDBNull(index) ? "0" : dr.GetInt16(index).ToString();

                    case "System.Int32":
                        return dr.IsDBNull(index) ? "0" : dr.GetInt32(index).ToString();

                    case "System.Int64":
                        return dr.IsDBNull(index) ? "0" : dr.GetInt64(index).ToString();

                    case "System.Double":
                        return dr.IsDBNull(index) ? "0" : dr.GetDouble(index).ToString();

                    case "System.Single":
                        return dr.IsDBNull(index) ? "0" : dr.GetFloat(index).ToString();

                    case "System.Decimal":
                        return dr.IsDBNull(index) ? "0" : dr.GetDecimal(index).ToString();
                }
                Bf.Putfile(Bf.EventType.Err, "Type Not Found.FieldName=" + dr.GetName(index) + ".Type=" + dr.GetFieldType(index));
                return dr.IsDBNull(index) ? "" : dr.GetValue(index).ToString();


            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex, ".FieldName=" + dr.GetName(index));
                throw ex;
            }
        }

        /// <summary>
        /// Joins every column of the current dr row through ConvString and puts the delimiter after
        /// each value, the last one included: columns "A", 7 and a NULL string with "," produce
        /// "A,7,,".
        /// </summary>
        public StringBuilder FieldToString(string delimitter)
        {

            try
            {
                StringBuilder result = new StringBuilder("");
                for (int ii = 0; ii < dr.FieldCount; ii++)
                {
                    result.Append(ConvString(ii) + delimitter);
                }
                return result;
            }
            catch (Exception ex)
            {
                Bf.Errorlog(ex);
                throw ex;
            }
        }
    }
}
