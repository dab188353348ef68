/*
 * Holds one LTerminal record in the public struct F and moves it between a database row, SQL
 * statement text and a tab-separated string. Get reads the Recid 0 row for a terminal id into F
 * through DataToStruct. When no row exists it fills F with defaults through StructInitialize, and
 * GetStatus records which of the two happened. DataToStruct, InsertSQL, FieldsToString and
 * StringToFields all walk the same 28 fields in one fixed order, so adding or moving a column
 * means changing each of them together with StructLTerminal and UpdateSQL. SetTNo reuses Get
 * inside a transaction to advance a per-terminal counter kept in Filler1.
 */
namespace GalviRen.Data
{
    using GalviRen.Common;
    using System;
    using System.Text;

    public class LTerminal
    {
        /// <summary>
        /// The current record. Get, DataToStruct, StringToFields and StructInitialize overwrite it,
        /// and FieldsToString and SetTNo read it. Insert and Update write the struct passed to them
        /// rather than F.
        /// </summary>
        public LTerminal.StructLTerminal F = new LTerminal.StructLTerminal();
        /// <summary>
        /// True after a row or a string has been loaded into F and false after StructInitialize. In
        /// the catch blocks it takes whatever Bf.Errorlog returns before the exception is rethrown.
        /// </summary>
        public bool GetStatus = false;

        /// <summary>
        /// Copies the reader's current row into F column by column. The assignment order is the
        /// column order of the row, because Get selects with *. num is passed by reference to every
        /// read, and on failure the log names the column at index num through dr.GetName(num).
        /// </summary>
        public bool DataToStruct(BData data)
        {
            int num = 0;
            try
            {
                this.F.Recid = data.ToInt16(ref num);
                this.F.TermId = data.ToString(ref num);
                this.F.TName = data.ToString(ref num);
                this.F.Attr = data.ToInt16(ref num);
                this.F.Address = data.ToString(ref num);
                this.F.MainSub = data.ToInt16(ref num);
                this.F.TNo = data.ToInt16(ref num);
                this.F.Printer = data.ToString(ref num);
                this.F.Memo = data.ToString(ref num);
                this.F.Company = data.ToInt16(ref num);
                this.F.Shop = data.ToInt16(ref num);
                this.F.User = data.ToInt32(ref num);
                this.F.Password = data.ToString(ref num);
                this.F.OnlineStatus = data.ToInt16(ref num);
                this.F.OpenDate = data.ToInt32(ref num);
                this.F.OpenTime = data.ToInt32(ref num);
                this.F.ClosDate = data.ToInt32(ref num);
                this.F.ClosTime = data.ToInt32(ref num);
                this.F.Filler1 = data.ToInt32(ref num);
                this.F.Filler2 = data.ToInt32(ref num);
                this.F.FillerX1 = data.ToString(ref num);
                this.F.FillerX2 = data.ToString(ref num);
                this.F.CreateDate = data.ToInt32(ref num);
                this.F.CreateTime = data.ToInt32(ref num);
                this.F.CreateUser = data.ToInt32(ref num);
                this.F.UpdateDate = data.ToInt32(ref num);
                this.F.UpdateTime = data.ToInt32(ref num);
                this.F.UpdateUser = data.ToInt32(ref num);
                this.GetStatus = true;
            }
            catch (Exception exception)
            {
                this.GetStatus = Bf.Errorlog(exception, "Data Fields=" + data.dr.GetName(num) + ".Index=" + num.ToString());
                throw exception;
            }
            return this.GetStatus;
        }

        /// <summary>
        /// Loads the row whose Termid matches and whose Recid is 0, reading only the first matching
        /// row. When a row is found it fills F and returns true. Otherwise F is reset to defaults
        /// carrying termId and the result is false, so false means not found; errors are rethrown
        /// instead. The finally closes only the reader, so a caller that passed data still owns it
        /// and must close it.
        /// </summary>
        public bool Get(BData data, string termId)
        {
            try
            {
                // The id is quote-escaped before it is embedded in the literal.
                string str = "Select * From LTerminal Where Termid='" + IOCommon.EscapeQuote(termId) + "' and Recid=0";
                data.ExecuteReader(str);
                if (data.Read())
                {
                    this.GetStatus = this.DataToStruct(data);
                }
                else
                {
                    this.GetStatus = this.StructInitialize(termId);
                }
            }
            catch (Exception exception)
            {
                this.GetStatus = Bf.Errorlog(exception);
                throw exception;
            }
            finally
            {
                data.dr.Close();
            }
            return this.GetStatus;
        }

        /// <summary>
        /// Runs the same lookup on a BData created for this call alone and closed in the finally,
        /// so it cannot share a transaction with other work.
        /// </summary>
        public bool Get(string termId)
        {
            BData data = new BData();
            try
            {
                return this.Get(data, termId);
            }
            catch (Exception exception)
            {
                this.GetStatus = Bf.Errorlog(exception);
                throw exception;
            }
            finally
            {
                data.Close();
            }
        }

        /// <summary>
        /// Runs the statement from InsertSQL on data and returns the Execute result. The fields
        /// argument is written as given and F is not touched. Exceptions are logged with "Insert"
        /// and rethrown.
        /// </summary>
        public bool Insert(BData data, LTerminal.StructLTerminal fields)
        {
            bool flag;
            try
            {
                if (!data.Execute(this.InsertSQL(fields).ToString()))
                {
                    flag = false;
                }
                else
                {
                    flag = true;
                }
            }
            catch (Exception exception)
            {
                this.GetStatus = Bf.Errorlog(exception, "Insert");
                throw exception;
            }
            return flag;
        }

        /// <summary>
        /// Builds a positional Insert with no column list, so the value order must match the
        /// table's physical column order. Text values are escaped and quoted. A null string gives
        /// '' because EscapeQuote returns null and concatenation treats null as empty. For example,
        /// Recid 0 and TermId T1 start the text as: Insert into LTerminal Values ( 0,'T1',
        /// </summary>
        public StringBuilder InsertSQL(LTerminal.StructLTerminal fields)
        {
            StringBuilder builder = new StringBuilder("");
            try
            {
                builder.Append("Insert into LTerminal Values (");
                builder.Append(" " + fields.Recid);
                builder.Append(",'" + IOCommon.EscapeQuote(fields.TermId) + "'");
                builder.Append(",'" + IOCommon.EscapeQuote(fields.TName) + "'");
                builder.Append("," + fields.Attr);
                builder.Append(",'" + IOCommon.EscapeQuote(fields.Address) + "'");
                builder.Append("," + fields.MainSub);
                builder.Append("," + fields.TNo);
                builder.Append(",'" + IOCommon.EscapeQuote(fields.Printer) + "'");
                builder.Append(",'" + IOCommon.EscapeQuote(fields.Memo) + "'");
                builder.Append("," + fields.Company);
                builder.Append("," + fields.Shop);
                builder.Append("," + fields.User);
                builder.Append(",'" + IOCommon.EscapeQuote(fields.Password) + "'");
                builder.Append("," + fields.OnlineStatus);
                builder.Append("," + fields.OpenDate);
                builder.Append("," + fields.OpenTime);
                builder.Append("," + fields.ClosDate);
                builder.Append("," + fields.ClosTime);
                builder.Append("," + fields.Filler1);
                builder.Append("," + fields.Filler2);
                builder.Append(",'" + IOCommon.EscapeQuote(fields.FillerX1) + "'");
                builder.Append(",'" + IOCommon.EscapeQuote(fields.FillerX2) + "'");
                builder.Append("," + fields.CreateDate);
                builder.Append("," + fields.CreateTime);
                builder.Append("," + fields.CreateUser);
                builder.Append("," + fields.UpdateDate);
                builder.Append("," + fields.UpdateTime);
                builder.Append("," + fields.UpdateUser);
                builder.Append(")");
                return builder;
            }
            catch (Exception exception)
            {
                this.GetStatus = Bf.Errorlog(exception, "SQL=Insert LTerminal.TermId=" + fields.TermId);
                throw exception;
            }
        }

        /// <summary>
        /// Serialises F, not a parameter, and writes Global.SplitChar after every field including
        /// the last, so 28 fields give 28 separators. Null strings are written as nothing.
        /// StringToFields splits on a tab, so the two round-trip only when Global.SplitChar is a
        /// tab. In that case the empty element after the trailing separator is the 29th and is
        /// ignored, because only 28 are read.
        /// </summary>
        public StringBuilder FieldsToString()
        {
            StringBuilder builder = new StringBuilder("");
            try
            {
                builder.Append(this.F.Recid.ToString() + Global.SplitChar);
                builder.Append(this.F.TermId + Global.SplitChar);
                builder.Append(this.F.TName + Global.SplitChar);
                builder.Append(this.F.Attr.ToString() + Global.SplitChar);
                builder.Append(this.F.Address + Global.SplitChar);
                builder.Append(this.F.MainSub.ToString() + Global.SplitChar);
                builder.Append(this.F.TNo.ToString() + Global.SplitChar);
                builder.Append(this.F.Printer + Global.SplitChar);
                builder.Append(this.F.Memo + Global.SplitChar);
                builder.Append(this.F.Company.ToString() + Global.SplitChar);
                builder.Append(this.F.Shop.ToString() + Global.SplitChar);
                builder.Append(this.F.User.ToString() + Global.SplitChar);
                builder.Append(this.F.Password + Global.SplitChar);
                builder.Append(this.F.OnlineStatus.ToString() + Global.SplitChar);
                builder.Append(this.F.OpenDate.ToString() + Global.SplitChar);
                builder.Append(this.F.OpenTime.ToString() + Global.SplitChar);
                builder.Append(this.F.ClosDate.ToString() + Global.SplitChar);
                builder.Append(this.F.ClosTime.ToString() + Global.SplitChar);
                builder.Append(this.F.Filler1.ToString() + Global.SplitChar);
                builder.Append(this.F.Filler2.ToString() + Global.SplitChar);
                builder.Append(this.F.FillerX1 + Global.SplitChar);
                builder.Append(this.F.FillerX2 + Global.SplitChar);
                builder.Append(this.F.CreateDate.ToString() + Global.SplitChar);
                builder.Append(this.F.CreateTime.ToString() + Global.SplitChar);
                builder.Append(this.F.CreateUser.ToString() + Global.SplitChar);
                builder.Append(this.F.UpdateDate.ToString() + Global.SplitChar);
                builder.Append(this.F.UpdateTime.ToString() + Global.SplitChar);
                builder.Append(this.F.UpdateUser.ToString() + Global.SplitChar);
                return builder;
            }
            catch (Exception exception)
            {
                this.GetStatus = Bf.Errorlog(exception);
                throw exception;
            }
        }

        /// <summary>
        /// Advances the counter kept in Filler1 for one terminal and returns its new value. The
        /// read and the update run on one BData inside a transaction that is committed only after
        /// the update succeeds. It returns 0 after logging through Bf.Putfile when the terminal row
        /// is missing or when Execute reports failure.
        /// </summary>
        public int SetTNo(string termid)
        {
            BData data = new BData();
            string sQL = "";
            try
            {
                data.Open();
                data.BeginTransaction();
                // A false result from Get means no Recid 0 row was found, and F now holds
                // defaults.
                if (!this.Get(data, termid))
                {
                    Bf.Putfile(Bf.EventType.Err, "LTerminal Not Found.Terminal=" + termid);
                    return 0;
                }
                // The counter cycles from 1 to 9999 and then back to 0. For example, 9998 becomes
                // 9999, while 9999 becomes 10000, which is over the limit and is reset to 0.
                this.F.Filler1++;
                if (this.F.Filler1 > 0x270f)
                {
                    this.F.Filler1 = 0;
                }
                // Only Filler1 is changed, and the Where clause matches on Termid alone.
                sQL = "Update LTerminal Set ";
                sQL = sQL + " Filler1=" + this.F.Filler1;
                sQL = sQL + " Where Termid='" + IOCommon.EscapeQuote(termid) + "'";
                if (!data.Execute(sQL))
                {
                    Bf.Putfile(Bf.EventType.Err, "LTerminal Update Error.Terminal=" + termid);
                    return 0;
                }
                // Close is called here and again in the finally, which also runs on the early
                // returns and on exceptions.
                data.Commit();
                data.Close();
                return this.F.Filler1;
            }
            catch (Exception exception)
            {
                Bf.Errorlog(exception, "LTerminal.SetTNo.SQL=" + sQL);
                throw exception;
            }
            finally
            {
                data.Close();
            }
        }

        /// <summary>
        /// Fills F from a tab-separated string in the same field order that FieldsToString writes.
        /// num counts the elements consumed, and each field takes the next element while one
        /// remains, falling back to 0 or "" once the array is used up. For example, 0, T1 and Front
        /// joined by tabs set Recid 0, TermId T1 and TName Front and default the other 25. A
        /// numeric element that is present but empty, non-numeric or too large is not defaulted:
        /// Convert throws, and the log records num. An empty response therefore throws on Recid.
        /// </summary>
        public bool StringToFields(string response)
        {
            int num = 0;
            try
            {
                string[] strArray = response.Split(new char[] { '\t' });
                this.F.Recid = (strArray.Length == num) ? ((short) 0) : Convert.ToInt16(strArray[num++]);
                this.F.TermId = (strArray.Length == num) ? "" : Convert.ToString(strArray[num++]);
                this.F.TName = (strArray.Length == num) ? "" : Convert.ToString(strArray[num++]);
                this.F.Attr = (strArray.Length == num) ? ((short) 0) : Convert.ToInt16(strArray[num++]);
                this.F.Address = (strArray.Length == num) ? "" : Convert.ToString(strArray[num++]);
                this.F.MainSub = (strArray.Length == num) ? ((short) 0) : Convert.ToInt16(strArray[num++]);
                this.F.TNo = (strArray.Length == num) ? ((short) 0) : Convert.ToInt16(strArray[num++]);
                this.F.Printer = (strArray.Length == num) ? "" : Convert.ToString(strArray[num++]);
                this.F.Memo = (strArray.Length == num) ? "" : Convert.ToString(strArray[num++]);
                this.F.Company = (strArray.Length == num) ? ((short) 0) : Convert.ToInt16(strArray[num++]);
                this.F.Shop = (strArray.Length == num) ? ((short) 0) : Convert.ToInt16(strArray[num++]);
                this.F.User = (strArray.Length == num) ? 0 : Convert.ToInt32(strArray[num++]);
                this.F.Password = (strArray.Length == num) ? "" : Convert.ToString(strArray[num++]);
                this.F.OnlineStatus = (strArray.Length == num) ? ((short) 0) : Convert.ToInt16(strArray[num++]);
                this.F.OpenDate = (strArray.Length == num) ? 0 : Convert.ToInt32(strArray[num++]);
                this.F.OpenTime = (strArray.Length == num) ? 0 : Convert.ToInt32(strArray[num++]);
                this.F.ClosDate = (strArray.Length == num) ? 0 : Convert.ToInt32(strArray[num++]);
                this.F.ClosTime = (strArray.Length == num) ? 0 : Convert.ToInt32(strArray[num++]);
                this.F.Filler1 = (strArray.Length == num) ? 0 : Convert.ToInt32(strArray[num++]);
                this.F.Filler2 = (strArray.Length == num) ? 0 : Convert.ToInt32(strArray[num++]);
                this.F.FillerX1 = (strArray.Length == num) ? "" : Convert.ToString(strArray[num++]);
                this.F.FillerX2 = (strArray.Length == num) ? "" : Convert.ToString(strArray[num++]);
                this.F.CreateDate = (strArray.Length == num) ? 0 : Convert.ToInt32(strArray[num++]);
                this.F.CreateTime = (strArray.Length == num) ? 0 : Convert.ToInt32(strArray[num++]);
                this.F.CreateUser = (strArray.Length == num) ? 0 : Convert.ToInt32(strArray[num++]);
                this.F.UpdateDate = (strArray.Length == num) ? 0 : Convert.ToInt32(strArray[num++]);
                this.F.UpdateTime = (strArray.Length == num) ? 0 : Convert.ToInt32(strArray[num++]);
                this.F.UpdateUser = (strArray.Length == num) ? 0 : Convert.ToInt32(strArray[num++]);
                return (this.GetStatus = true);
            }
            catch (Exception exception)
            {
                this.GetStatus = Bf.Errorlog(exception, "Index=" + num.ToString());
                throw exception;
            }
        }

        /// <summary>
        /// Resets F to a blank record that keeps only termId, with zeros for numbers and "" for
        /// text. It returns false so Get can report not found from the same call, and it writes
        /// nothing to the database.
        /// </summary>
        public bool StructInitialize(string termId)
        {
            try
            {
                this.F.Recid = 0;
                this.F.TermId = termId;
                this.F.TName = "";
                this.F.Attr = 0;
                this.F.Address = "";
                this.F.MainSub = 0;
                this.F.TNo = 0;
                this.F.Printer = "";
                this.F.Memo = "";
                this.F.Company = 0;
                this.F.Shop = 0;
                this.F.User = 0;
                this.F.Password = "";
                this.F.OnlineStatus = 0;
                this.F.OpenDate = 0;
                this.F.OpenTime = 0;
                this.F.ClosDate = 0;
                this.F.ClosTime = 0;
                this.F.Filler1 = 0;
                this.F.Filler2 = 0;
                this.F.FillerX1 = "";
                this.F.FillerX2 = "";
                this.F.CreateDate = 0;
                this.F.CreateTime = 0;
                this.F.CreateUser = 0;
                this.F.UpdateDate = 0;
                this.F.UpdateTime = 0;
                this.F.UpdateUser = 0;
                return (this.GetStatus = false);
            }
            catch (Exception exception)
            {
                this.GetStatus = Bf.Errorlog(exception);
                throw exception;
            }
        }

        /// <summary>
        /// Runs the statement from UpdateSQL and returns the Execute result; unlike Insert, its
        /// catch leaves GetStatus unchanged.
        /// </summary>
        public bool Update(BData data, LTerminal.StructLTerminal fields)
        {
            bool flag;
            try
            {
                if (!data.Execute(this.UpdateSQL(fields).ToString()))
                {
                    flag = false;
                }
                else
                {
                    flag = true;
                }
            }
            catch (Exception exception)
            {
                Bf.Errorlog(exception, "Update");
                throw exception;
            }
            return flag;
        }

        /// <summary>
        /// Sets every column except TermId, which appears only in the Where clause and so cannot be
        /// changed through this method. The Where clause is on TermId alone, so every row with that
        /// id receives the same values. The struct's User field is written to the column named
        /// UserCode.
        /// </summary>
        public StringBuilder UpdateSQL(LTerminal.StructLTerminal fields)
        {
            StringBuilder builder = new StringBuilder("");
            try
            {
                builder.Append("Update LTerminal Set");
                builder.Append(" LTerminal.Recid=" + fields.Recid);
                builder.Append(",LTerminal.TName='" + IOCommon.EscapeQuote(fields.TName) + "'");
                builder.Append(",LTerminal.Attr=" + fields.Attr);
                builder.Append(",LTerminal.Address='" + IOCommon.EscapeQuote(fields.Address) + "'");
                builder.Append(",LTerminal.MainSub=" + fields.MainSub);
                builder.Append(",LTerminal.TNo=" + fields.TNo);
                builder.Append(",LTerminal.Printer='" + IOCommon.EscapeQuote(fields.Printer) + "'");
                builder.Append(",LTerminal.Memo='" + IOCommon.EscapeQuote(fields.Memo) + "'");
                builder.Append(",LTerminal.Company=" + fields.Company);
                builder.Append(",LTerminal.Shop=" + fields.Shop);
                builder.Append(",LTerminal.UserCode=" + fields.User);
                builder.Append(",LTerminal.Password='" + IOCommon.EscapeQuote(fields.Password) + "'");
                builder.Append(",LTerminal.OnlineStatus=" + fields.OnlineStatus);
                builder.Append(",LTerminal.OpenDate=" + fields.OpenDate);
                builder.Append(",LTerminal.OpenTime=" + fields.OpenTime);
                builder.Append(",LTerminal.ClosDate=" + fields.ClosDate);
                builder.Append(",LTerminal.ClosTime=" + fields.ClosTime);
                builder.Append(",LTerminal.Filler1=" + fields.Filler1);
                builder.Append(",LTerminal.Filler2=" + fields.Filler2);
                builder.Append(",LTerminal.FillerX1='" + IOCommon.EscapeQuote(fields.FillerX1) + "'");
                builder.Append(",LTerminal.FillerX2='" + IOCommon.EscapeQuote(fields.FillerX2) + "'");
                builder.Append(",LTerminal.CreateDate=" + fields.CreateDate);
                builder.Append(",LTerminal.CreateTime=" + fields.CreateTime);
                builder.Append(",LTerminal.CreateUser=" + fields.CreateUser);
                builder.Append(",LTerminal.UpdateDate=" + fields.UpdateDate);
                builder.Append(",LTerminal.UpdateTime=" + fields.UpdateTime);
                builder.Append(",LTerminal.UpdateUser=" + fields.UpdateUser);
                builder.Append(" Where LTerminal.TermId='" + IOCommon.EscapeQuote(fields.TermId) + "'");
                return builder;
            }
            catch (Exception exception)
            {
                Bf.Errorlog(exception, "SQL=Update LTerminal.TermId=" + fields.TermId);
                throw exception;
            }
        }

        /// <summary>
        /// Field order matches the order in which DataToStruct and StringToFields read and
        /// InsertSQL and FieldsToString write. Each number is short or int to match the BData
        /// reader used for its column.
        /// </summary>
        public struct StructLTerminal
        {
            public short Recid;
            public string TermId;
            public string TName;
            public short Attr;
            public string Address;
            public short MainSub;
            public short TNo;
            public string Printer;
            public string Memo;
            public short Company;
            public short Shop;
            public int User;
            public string Password;
            public short OnlineStatus;
            public int OpenDate;
            public int OpenTime;
            public int ClosDate;
            public int ClosTime;
            /// <summary>
            /// Holds the counter that SetTNo advances and wraps.
            /// </summary>
            public int Filler1;
            public int Filler2;
            public string FillerX1;
            public string FillerX2;
            public int CreateDate;
            public int CreateTime;
            public int CreateUser;
            public int UpdateDate;
            public int UpdateTime;
            public int UpdateUser;
        }
    }
}
