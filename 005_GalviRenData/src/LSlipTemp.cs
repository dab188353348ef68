/*
 * Maps one slip row, keyed by Company, SDate, SKbn, Invoice and Invoice2, between a SQL table, a
 * 29-field struct and a line of delimited text. Get selects the row by key. When a row is found,
 * Get copies it into the public F through DataToStruct; otherwise StructInitialize resets F to the
 * key with zeros and empty strings, and GetStatus records which case happened. Insert, Update and
 * Delete build SQL text from a struct they are given and return BData.Execute's result.
 * FieldsToString and StringToFields write and parse the same field order. Every caught exception
 * is passed to Bf.Errorlog and rethrown.
 */
using System;
using System.Data.SqlClient;
using GalviRen.Common;
using System.Text;

namespace GalviRen.Data
{
    public class LSlipTemp
    {

        /// <summary>
        /// Field order here is the order DataToStruct reads columns, FieldsToString writes values,
        /// StringToFields parses them and Insert lists values, so adding or moving a field means
        /// changing all four together. SKbn, TAttr and TJTKbn are Int32 here but are read and
        /// parsed as Int16, so values outside the Int16 range fail on the way in.
        /// </summary>
        public struct StructLSlipTemp
        {
            public Int16 Recid;
            public Int16 Company;
            public Int32 SDate;
            public Int32 SKbn;
            public Int32 Invoice;
            public Int32 Invoice2;
            public Int32 TAttr;
            public Int32 TJTKbn;
            public Int32 IDate;
            public Int16 SShop;
            public Int32 DDep;
            public Int32 DCode;
            public Int32 DSub;
            public Int32 DSubCode;
            public string DName;
            public string DSubName;
            public Int32 CDep;
            public Int32 CCode;
            public Int32 CSub;
            public Int32 CSubCode;
            public string CName;
            public string CSubName;
            public Int64 Kin;
            public string Remarks1;
            public string Remarks2;
            public Int64 CustNo;
            public Int16 CreditShop;
            public Int64 CreditNo;
            public Int16 Goods;
            
            
        }
        
        /// <summary>
        /// Table named in every generated statement; it is concatenated straight into the SQL text,
        /// so it must be a valid table identifier.
        /// </summary>
        private string tableName = "LSlipTemp";

        /// <summary>
        /// Record filled by Get or reset by StructInitialize; Insert, Update and Delete take their
        /// own struct argument and do not read F.
        /// </summary>
        public LSlipTemp.StructLSlipTemp F = new LSlipTemp.StructLSlipTemp();
        /// <summary>
        /// True after a row was found or a conversion finished, false after StructInitialize; after
        /// a logged exception it holds whatever Bf.Errorlog returned.
        /// </summary>
        public Boolean GetStatus = false;

        public LSlipTemp()
        {
            tableName = "LSlipTemp";
        }
        /// <summary>
        /// Lets the same field layout and statements target another table with the same columns.
        /// </summary>
        public LSlipTemp(string table)
        {
            tableName = table;
        }

        /// <summary>
        /// Prepares text for a single-quoted SQL literal by doubling each apostrophe, e.g. O'Hara
        /// becomes O''Hara; null becomes an empty string, so a null text field is stored as ''
        /// rather than NULL.
        /// </summary>
        private static string SqlQuote(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// Looks up the row whose five key columns equal the arguments, using the caller's open
        /// BData. The reader is closed in finally on both the found and not-found paths, so data
        /// can be reused afterwards. When no row matches, F is reset to the given key with TAttr
        /// and TJTKbn 0 and false is returned, leaving F ready to fill and pass to Insert.
        /// </summary>
        public Boolean Get(BData data, Int16 company, Int32 sDate, Int16 sKbn, Int32 invoice, Int32 invoice2)
        {
            try
            {

                // Key values are integers formatted with ToString, so they need no quoting; only
                // the first matching row is read.
                string sql = "Select * From "+tableName+" Where Company="+company.ToString()+" and SDate="+sDate.ToString()+" And SKbn="+sKbn+" And Invoice=" + invoice.ToString() + " And Invoice2=" + invoice2.ToString() + "";
                data.ExecuteReader(sql);
                if (data.Read())
                {
                    this.F = DataToStruct(data);
                    this.GetStatus = true;
                }
                else
                {
                    this.GetStatus = StructInitialize(company, sDate, sKbn, 0, 0, invoice, invoice2);
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and rethrown, so callers see the exception rather than a
                // false return.
                this.GetStatus = Bf.Errorlog(ex);
                throw ex;
            }
            finally
            {
                data.dr.Close();
            }
            return this.GetStatus;
        }
        /// <summary>
        /// Opens its own BData, delegates to the overload above and closes the connection before
        /// returning the same result.
        /// </summary>
        public Boolean Get(Int16 company, Int32 sDate, Int16 sKbn, Int32 invoice, Int32 invoice2)
        {
            try
            {
                BData data = new BData();
                Boolean rtn = Get(data, company, sDate, sKbn, invoice, invoice2);
                data.Close();
                return rtn;
            }
            catch (Exception ex)
            {
                this.GetStatus = Bf.Errorlog(ex);
                throw ex;
            }
        }
        /// <summary>
        /// Copies the current reader row into a new struct by column position, starting at index 0.
        /// The same idx is passed by reference to every reader call, and on failure the column name
        /// at idx is logged alongside it to locate the column being read. Because the query is
        /// Select *, the table's column order must match the struct order. This sets GetStatus but
        /// leaves F alone; Get does the assignment.
        /// </summary>
        public LSlipTemp.StructLSlipTemp DataToStruct(BData data)
        {
            LSlipTemp.StructLSlipTemp fields = new LSlipTemp.StructLSlipTemp();
            Int32 idx = 0  ;
            try
            {
                fields.Recid = data.ToInt16(ref idx);
                fields.Company = data.ToInt16(ref idx);
                fields.SDate = data.ToInt32(ref idx);
                // SKbn, TAttr and TJTKbn are read as Int16 and widened into the Int32 fields.
                fields.SKbn = data.ToInt16(ref idx);
                fields.Invoice = data.ToInt32(ref idx);
                fields.Invoice2 = data.ToInt32(ref idx);
                fields.TAttr = data.ToInt16(ref idx);
                fields.TJTKbn = data.ToInt16(ref idx);
                fields.IDate = data.ToInt32(ref idx);
                fields.SShop = data.ToInt16(ref idx);
                fields.DDep = data.ToInt32(ref idx);
                fields.DCode = data.ToInt32(ref idx);
                fields.DSub = data.ToInt32(ref idx);
                fields.DSubCode = data.ToInt32(ref idx);
                fields.DName = data.ToString(ref idx);
                fields.DSubName = data.ToString(ref idx);
                fields.CDep = data.ToInt32(ref idx);
                fields.CCode = data.ToInt32(ref idx);
                fields.CSub = data.ToInt32(ref idx);
                fields.CSubCode = data.ToInt32(ref idx);
                fields.CName = data.ToString(ref idx);
                fields.CSubName = data.ToString(ref idx);
                fields.Kin = data.ToInt64(ref idx);
                fields.Remarks1 = data.ToString(ref idx);
                fields.Remarks2 = data.ToString(ref idx);
                fields.CustNo = data.ToInt64(ref idx);
                fields.CreditShop = data.ToInt16(ref idx);
                fields.CreditNo = data.ToInt64(ref idx);
                fields.Goods = data.ToInt16(ref idx);
                
                this.GetStatus = true;
            }
            catch (Exception ex) {
                this.GetStatus = Bf.Errorlog(ex,"Data Fields="+data.dr.GetName(idx)+".Index="+idx.ToString());
                throw ex;
            }
            return fields;
        }

        /// <summary>
        /// Parses one record from the start of response and discards the end position.
        /// </summary>
        public LSlipTemp.StructLSlipTemp StringToFields(string response)
        {
            int idx = 0;
            return StringToFields(response,ref idx);
        }

        /// <summary>
        /// Splits response on tab and parses fields from element cx onward, advancing cx past each
        /// value consumed. After a full record starting at 0, cx is 29, so a caller can continue
        /// with a following record in the same string. When elements run out, the remaining fields
        /// get 0 or an empty string; for example "5\t1" gives Recid 5, Company 1, defaults for the
        /// rest and cx 2.
        /// </summary>
        public LSlipTemp.StructLSlipTemp StringToFields(string response, ref Int32 cx)
        {
            LSlipTemp.StructLSlipTemp fields = new LSlipTemp.StructLSlipTemp();
            try
            {
                // An empty response splits into one empty element, so converting Recid throws
                // FormatException. Because cx++ runs before Convert, the logged Index is 1, one
                // past the failing element; any non-numeric value in a numeric position is
                // reported the same way. A tab inside a text value would shift every later field.
                string[] data = (response).Split(new char[] { '\t' });
                fields.Recid = (Int16)((data.Length != cx) ? Convert.ToInt16(data[cx++]) : 0);
                fields.Company = (Int16)((data.Length != cx) ? Convert.ToInt16(data[cx++]) : 0);
                fields.SDate = (Int32)((data.Length != cx) ? Convert.ToInt32(data[cx++]) : 0);
                fields.SKbn = (Int16)((data.Length != cx) ? Convert.ToInt16(data[cx++]) : 0);
                fields.Invoice = (Int32)((data.Length != cx) ? Convert.ToInt32(data[cx++]) : 0);
                fields.Invoice2 = (Int32)((data.Length != cx) ? Convert.ToInt32(data[cx++]) : 0);
                fields.TAttr = (Int32)((data.Length != cx) ? Convert.ToInt16(data[cx++]) : 0);
                fields.TJTKbn = (Int32)((data.Length != cx) ? Convert.ToInt16(data[cx++]) : 0);
                fields.IDate = (Int32)((data.Length != cx) ? Convert.ToInt32(data[cx++]) : 0);
                fields.SShop = (Int16)((data.Length != cx) ? Convert.ToInt16(data[cx++]) : 0);
                fields.DDep = (Int32)((data.Length != cx) ? Convert.ToInt32(data[cx++]) : 0);
                fields.DCode = (Int32)((data.Length != cx) ? Convert.ToInt32(data[cx++]) : 0);
                fields.DSub = (Int32)((data.Length != cx) ? Convert.ToInt32(data[cx++]) : 0);
                fields.DSubCode = (Int32)((data.Length != cx) ? Convert.ToInt32(data[cx++]) : 0);
                fields.DName = (string)((data.Length != cx) ? Convert.ToString(data[cx++]) : "");
                fields.DSubName = (string)((data.Length != cx) ? Convert.ToString(data[cx++]) : "");
                fields.CDep = (Int32)((data.Length != cx) ? Convert.ToInt32(data[cx++]) : 0);
                fields.CCode = (Int32)((data.Length != cx) ? Convert.ToInt32(data[cx++]) : 0);
                fields.CSub = (Int32)((data.Length != cx) ? Convert.ToInt32(data[cx++]) : 0);
                fields.CSubCode = (Int32)((data.Length != cx) ? Convert.ToInt32(data[cx++]) : 0);
                fields.CName = (string)((data.Length != cx) ? Convert.ToString(data[cx++]) : "");
                fields.CSubName = (string)((data.Length != cx) ? Convert.ToString(data[cx++]) : "");
                fields.Kin = (Int64)((data.Length != cx) ? Convert.ToInt64(data[cx++]) : 0);
                fields.Remarks1 = (string)((data.Length != cx) ? Convert.ToString(data[cx++]) : "");
                fields.Remarks2 = (string)((data.Length != cx) ? Convert.ToString(data[cx++]) : "");
                fields.CustNo = (Int64)((data.Length != cx) ? Convert.ToInt64(data[cx++]) : 0);
                fields.CreditShop = (Int16)((data.Length != cx) ? Convert.ToInt16(data[cx++]) : 0);
                fields.CreditNo = (Int64)((data.Length != cx) ? Convert.ToInt64(data[cx++]) : 0);
                fields.Goods = (Int16)((data.Length != cx) ? Convert.ToInt16(data[cx++]) : 0);
                this.GetStatus = true;
            }
            catch (Exception ex)
            {
                this.GetStatus = Bf.Errorlog(ex, "Index=" + cx.ToString());
                throw ex;
            }
            return fields;
        }

        /// <summary>
        /// Writes all 29 values in struct order, each followed by Global.SplitChar, so the result
        /// ends with a trailing separator. Text fields are appended as they are: a null string adds
        /// nothing, and a value containing the separator would split when read back.
        /// </summary>
        public StringBuilder FieldsToString(LSlipTemp.StructLSlipTemp fields)
        {
            StringBuilder sb = new StringBuilder("");
            try
            {
                sb.Append(fields.Recid.ToString() + Global.SplitChar);
                sb.Append(fields.Company.ToString() + Global.SplitChar);
                sb.Append(fields.SDate.ToString() + Global.SplitChar);
                sb.Append(fields.SKbn.ToString() + Global.SplitChar);
                sb.Append(fields.Invoice.ToString() + Global.SplitChar);
                sb.Append(fields.Invoice2.ToString() + Global.SplitChar);
                sb.Append(fields.TAttr.ToString() + Global.SplitChar);
                sb.Append(fields.TJTKbn.ToString() + Global.SplitChar);
                sb.Append(fields.IDate.ToString() + Global.SplitChar);
                sb.Append(fields.SShop.ToString() + Global.SplitChar);
                sb.Append(fields.DDep.ToString() + Global.SplitChar);
                sb.Append(fields.DCode.ToString() + Global.SplitChar);
                sb.Append(fields.DSub.ToString() + Global.SplitChar);
                sb.Append(fields.DSubCode.ToString() + Global.SplitChar);
                sb.Append(fields.DName + Global.SplitChar);
                sb.Append(fields.DSubName + Global.SplitChar);
                sb.Append(fields.CDep.ToString() + Global.SplitChar);
                sb.Append(fields.CCode.ToString() + Global.SplitChar);
                sb.Append(fields.CSub.ToString() + Global.SplitChar);
                sb.Append(fields.CSubCode.ToString() + Global.SplitChar);
                sb.Append(fields.CName + Global.SplitChar);
                sb.Append(fields.CSubName + Global.SplitChar);
                sb.Append(fields.Kin.ToString() + Global.SplitChar);
                sb.Append(fields.Remarks1 + Global.SplitChar);
                sb.Append(fields.Remarks2 + Global.SplitChar);
                sb.Append(fields.CustNo.ToString() + Global.SplitChar);
                sb.Append(fields.CreditShop.ToString() + Global.SplitChar);
                sb.Append(fields.CreditNo.ToString() + Global.SplitChar);
                sb.Append(fields.Goods.ToString() + Global.SplitChar);
              
                return sb;
            }
            catch (Exception ex)
            {
                this.GetStatus = Bf.Errorlog(ex);
                throw ex;
            }
        }
        
        /// <summary>
        /// Resets F in place to an empty record carrying the given key, TAttr and TJTKbn. Every
        /// other number is set to 0 and every string to empty rather than null, so FieldsToString
        /// and Insert can use F directly. It returns false and sets GetStatus false, which is how
        /// Get reports not found.
        /// </summary>
        public Boolean StructInitialize(
            Int16 company, Int32 sDate, Int16 sKbn, Int16 tAttr, Int16 tJTKbn, Int32 invoice, Int32 invoice2
            )
        {
            try
            {
                this.F.Recid = 0;
                this.F.Company = company;
                this.F.SDate = sDate;
                this.F.SKbn = sKbn;
                this.F.Invoice = invoice;
                this.F.Invoice2 = invoice2;
                this.F.TAttr = tAttr;
                this.F.TJTKbn = tJTKbn;
                this.F.IDate = 0;
                this.F.SShop = 0;
                this.F.DDep = 0;
                this.F.DCode = 0;
                this.F.DSub = 0;
                this.F.DSubCode = 0;
                this.F.DName = "";
                this.F.DSubName = "";
                this.F.CDep = 0;
                this.F.CCode = 0;
                this.F.CSub = 0;
                this.F.CSubCode = 0;
                this.F.CName = "";
                this.F.CSubName = "";
                this.F.Kin = 0;
                this.F.Remarks1 = "";
                this.F.Remarks2 = "";
                this.F.CustNo = 0;
                this.F.CreditShop = 0;
                this.F.CreditNo = 0;
                this.F.Goods = 0;
                return (this.GetStatus = false);

            }
            catch (Exception ex)
            {
                this.GetStatus = Bf.Errorlog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Builds a positional Insert with no column list, so the values must follow the table's
        /// column order exactly; Recid is sent as given, including the 0 set by StructInitialize.
        /// Text fields pass through SqlQuote and are wrapped in quotes, while numbers are written
        /// bare. A false from data.Execute is returned without logging; exceptions are logged with
        /// the SQL built so far and rethrown.
        /// </summary>
        public Boolean Insert(BData data, LSlipTemp.StructLSlipTemp fields)
        {
            StringBuilder sb = new StringBuilder("");
            try
            {
                sb.Append("Insert into "+this.tableName+" Values (");
                sb.Append(" "+fields.Recid.ToString());
                sb.Append("," + fields.Company.ToString());
                sb.Append("," + fields.SDate.ToString());
                sb.Append("," + fields.SKbn.ToString());
                sb.Append("," + fields.Invoice.ToString());
                sb.Append("," + fields.Invoice2.ToString());
                sb.Append("," + fields.TAttr.ToString());
                sb.Append("," + fields.TJTKbn.ToString());
                sb.Append("," + fields.IDate.ToString());
                sb.Append("," + fields.SShop.ToString());
                sb.Append("," + fields.DDep.ToString());
                sb.Append("," + fields.DCode.ToString());
                sb.Append("," + fields.DSub.ToString());
                sb.Append("," + fields.DSubCode.ToString());
                sb.Append(",'" + SqlQuote(fields.DName)+"'");
                sb.Append(",'" + SqlQuote(fields.DSubName) + "'");
                sb.Append("," + fields.CDep.ToString());
                sb.Append("," + fields.CCode.ToString());
                sb.Append("," + fields.CSub.ToString());
                sb.Append("," + fields.CSubCode.ToString());
                sb.Append(",'" + SqlQuote(fields.CName) + "'");
                sb.Append(",'" + SqlQuote(fields.CSubName) + "'");
                sb.Append("," + fields.Kin.ToString());
                sb.Append(",'" + SqlQuote(fields.Remarks1) + "'");
                sb.Append(",'" + SqlQuote(fields.Remarks2) + "'");
                sb.Append("," + fields.CustNo.ToString());
                sb.Append("," + fields.CreditShop.ToString());
                sb.Append("," + fields.CreditNo.ToString());
                sb.Append("," + fields.Goods.ToString());
                sb.Append(")");
                if (!data.Execute(sb.ToString()))
                {
                    return false;
                }

                    return true;
            }
            catch (Exception ex)
            {
                this.GetStatus = Bf.Errorlog(ex, "SQL="+sb);
                throw ex;
            }
        }
        /// <summary>
        /// Aliases the table as LSlipData and sets every column from fields, including Recid and
        /// the five key columns. The Where clause uses the same key values from fields, so the key
        /// columns are rewritten with their existing values and this method cannot move a row to a
        /// different key; that takes Delete followed by Insert. If no row matches, nothing changes
        /// and the return value comes only from data.Execute.
        /// </summary>
        public Boolean Update(BData data, LSlipTemp.StructLSlipTemp fields)
        {
            StringBuilder sb = new StringBuilder("");
            try
            {
                sb.Append("Update "+this.tableName+" LSlipData Set");
                sb.Append(" LSlipData.Recid=" + fields.Recid.ToString());
                sb.Append(",LSlipData.Company=" + fields.Company.ToString());
                sb.Append(",LSlipData.SDate=" + fields.SDate.ToString());
                sb.Append(",LSlipData.SKbn=" + fields.SKbn.ToString());
                sb.Append(",LSlipData.Invoice=" + fields.Invoice.ToString());
                sb.Append(",LSlipData.Invoice2=" + fields.Invoice2.ToString());
                sb.Append(",LSlipData.TAttr=" + fields.TAttr.ToString());
                sb.Append(",LSlipData.TJTKbn=" + fields.TJTKbn.ToString());
                sb.Append(",LSlipData.IDate=" + fields.IDate.ToString());
                sb.Append(",LSlipData.SShop=" + fields.SShop.ToString());
                sb.Append(",LSlipData.DDep=" + fields.DDep.ToString());
                sb.Append(",LSlipData.DCode=" + fields.DCode.ToString());
                sb.Append(",LSlipData.DSub=" + fields.DSub.ToString());
                sb.Append(",LSlipData.DSubCode=" + fields.DSubCode.ToString());
                sb.Append(",LSlipData.DName='" + SqlQuote(fields.DName) + "'");
                sb.Append(",LSlipData.DSubName='" + SqlQuote(fields.DSubName) + "'");
                sb.Append(",LSlipData.CDep=" + fields.CDep.ToString());
                sb.Append(",LSlipData.CCode=" + fields.CCode.ToString());
                sb.Append(",LSlipData.CSub=" + fields.CSub.ToString());
                sb.Append(",LSlipData.CSubCode=" + fields.CSubCode.ToString());
                sb.Append(",LSlipData.CName='" + SqlQuote(fields.CName) + "'");
                sb.Append(",LSlipData.CSubName='" + SqlQuote(fields.CSubName) + "'");
                sb.Append(",LSlipData.Kin=" + fields.Kin.ToString());
                sb.Append(",LSlipData.Remarks1='" + SqlQuote(fields.Remarks1) + "'");
                sb.Append(",LSlipData.Remarks2='" + SqlQuote(fields.Remarks2) + "'");
                sb.Append(",LSlipData.CustNo=" + fields.CustNo.ToString());
                sb.Append(",LSlipData.CreditShop=" + fields.CreditShop.ToString());
                sb.Append(",LSlipData.CreditNo=" + fields.CreditNo.ToString());
                sb.Append(",LSlipData.Goods=" + fields.Goods.ToString());

                sb.Append(" Where LSlipData.Company=" + fields.Company);
                sb.Append("   And LSlipData.SDate=" + fields.SDate);
                sb.Append("   And LSlipData.SKbn=" + fields.SKbn.ToString());
                sb.Append("   And LSlipData.Invoice=" + fields.Invoice);
                sb.Append("   And LSlipData.Invoice2=" + fields.Invoice2);

                if (!data.Execute(sb.ToString()))
                {
                    return false;
                }
                    return true;
            }
            catch (Exception ex)
            {
                // Unlike the other handlers, this catch leaves GetStatus unchanged.
                Bf.Errorlog(ex, "SQL="+sb);
                throw ex;
            }
        }
        /// <summary>
        /// Uses the Delete alias From form so the alias LSlipData can appear in the Where clause.
        /// Only mode 0 appends a filter, limiting the delete to the row whose five key columns
        /// match fields; for any other mode the statement is sent with no Where clause.
        /// </summary>
        public Boolean Delete(BData data, LSlipTemp.StructLSlipTemp fields, Int32 mode)
        {
            StringBuilder sb = new StringBuilder("");
            try
            {

                sb.Append("Delete LSlipData From " + tableName + " LSlipData ");

                if (mode == 0)
                {
                    sb.Append(" Where LSlipData.Company=" + fields.Company);
                    sb.Append("   And LSlipData.SDate=" + fields.SDate);
                    sb.Append("   And LSlipData.SKbn=" + fields.SKbn.ToString());
                    sb.Append("   And LSlipData.Invoice=" + fields.Invoice);
                    sb.Append("   And LSlipData.Invoice2=" + fields.Invoice2);
                }

                if (!data.Execute(sb.ToString()))
                {
                    return false;
                }
                    return true;
            }
            catch (Exception ex)
            {
                // The exception is logged without the SQL text, unlike Insert and Update, and is
                // rethrown.
                this.GetStatus = Bf.Errorlog(ex);
                throw ex;
            }
        }

    }
}
