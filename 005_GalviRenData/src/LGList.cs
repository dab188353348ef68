/*
 * Moves rows of the LGList table between the database, an in-memory record and tab-separated text,
 * and builds the Insert, Update and Delete statements for it. Each instance keeps its current
 * record in F and the outcome of its last lookup in GetStatus, while the static ArrayList,
 * ArrayIndex and ArrayUsing form a cache shared by every instance. After Load fills that cache,
 * the Get overload without a BData answers from memory through GetArray; until then it opens its
 * own BData and queries the table. A lookup that finds nothing still leaves F holding the
 * requested key with the other fields zeroed or empty, through StructInitialize.
 */
using System;
using System.Text;

namespace GalviRen.Data
{
    public class LGList
    {
        /// <summary>
        /// Field order is the column order: DataToStruct reads and InsertSQL writes by position. A
        /// column change must be made here and in DataToStruct, StringToFields, FieldsToString and
        /// InsertSQL together.
        /// </summary>
        public struct StructLGList
        {
            public System.Int16 Recid;
            public System.Int16 Company;
            public System.Int16 Goods;
            public System.Int16 Attr;
            public System.Int16 SubGoods;
            public System.Int16 SeqNo;
            public System.Int32 Filler1;
            public System.Int32 Filler2;
            public string FillerX1;
            public string FillerX2;
            public System.Int32 CreateDate;
            public System.Int32 CreateTime;
            public System.Int32 CreateUser;
            public System.Int32 UpdateDate;
            public System.Int32 UpdateTime;
            public System.Int32 UpdateUser;

        }

        /// <summary>
        /// Current record of this instance, overwritten by Get, GetArray, StringToFields and
        /// StructInitialize.
        /// </summary>
        public StructLGList F = new StructLGList();
        /// <summary>
        /// True after a found record or a successful DataToStruct, false after a miss; on errors it
        /// takes whatever Errorlog returns.
        /// </summary>
        public bool GetStatus = false;
        /// <summary>
        /// Sized to the row count at Load and filled in key order; only the first ArrayIndex
        /// entries hold data.
        /// </summary>
        public static StructLGList[] ArrayList;
        /// <summary>
        /// Kept false while Load rebuilds the array, so Get queries the database instead of
        /// scanning a half-filled cache.
        /// </summary>
        public static Boolean ArrayUsing = false;
        public static int ArrayIndex = 0;

        public LGList()
        {
        }

        /// <summary>
        /// Looks up one row by the four key values with Recid 0 on the caller's connection; the
        /// Int16 values are written straight into the SQL text, and only the first row returned is
        /// used.
        /// </summary>
        public bool Get(BData data, Int16 company, Int16 goods, Int16 attr, Int16 subGoods)
        {
            try
            {
                string str_sql;
                str_sql = "Select * From LGList"
                    + " Where Company=" + company
                    + " And Goods=" + goods
                    + " And Attr=" + attr
                    + " And SubGoods=" + subGoods
                    + " And Recid=0";
                data.ExecuteReader(str_sql);
                if (data.Read())
                {
                    this.F = this.DataToStruct(data);
                    GetStatus = true;
                }
                else
                {
                    // No row: F is reset to the requested key with zeroed fields so a caller can
                    // fill it in and insert it; the result is false either way.
                    GetStatus = StructInitialize(company, goods, attr, subGoods);
                    GetStatus = false;
                };
            }
            catch (Exception er)
            {
                GetStatus = Common.Bf.Errorlog(er);
                throw er;
            }
            finally
            {
                // Closes the reader even when the query or the conversion throws; the connection
                // itself stays open for the caller.
                data.dr.Close();
            };

            return GetStatus;
        }

        /// <summary>
        /// Uses the shared cache once Load has completed; otherwise opens a private BData for this
        /// one lookup and closes it afterwards.
        /// </summary>
        public bool Get(Int16 company, Int16 goods, Int16 attr, Int16 subGoods)
        {
            try
            {
                if (ArrayUsing)
                {
                    return GetArray(company, goods, attr, subGoods);
                }
                else
                {
                    BData B = new BData();
                    Boolean res;
                    res = Get(B, company, goods, attr, subGoods);
                    B.Close();
                    return res;
                };
            }
            catch (Exception er)
            {
                GetStatus = Common.Bf.Errorlog(er);
                throw er;
            }
        }

        /// <summary>
        /// Linear scan of the loaded entries; the first entry in key order whose four key fields
        /// match and whose Recid is 0 wins. If Load never ran, ArrayIndex is 0, so the loop never
        /// touches the null array and the call reports a miss.
        /// </summary>
        public bool GetArray(Int16 company, Int16 goods, Int16 attr, Int16 subGoods)
        {
            try
            {
                GetStatus = true;
                for (int rx = 0; rx < ArrayIndex; rx++)
                {
                    if (ArrayList[rx].Company == company
                        && ArrayList[rx].Goods == goods
                        && ArrayList[rx].Attr == attr
                        && ArrayList[rx].SubGoods == subGoods
                        && ArrayList[rx].Recid == 0)
                    {
                        // Struct assignment copies the entry, so later edits to F do not change
                        // the cached row.
                        this.F = ArrayList[rx];
                        return GetStatus = true;
                    };
                };
                GetStatus = StructInitialize(company, goods, attr, subGoods);
            }
            catch (Exception er)
            {
                GetStatus = Common.Bf.Errorlog(er);
                throw er;
            }
            return GetStatus;
        }

        /// <summary>
        /// Counts the rows, sizes the array to that count, then reads every row sorted by Company,
        /// Goods, Attr and SubGoods. On success the result is GetStatus as left by DataToStruct for
        /// the last row, which is true. Insert, Update and Delete never touch this array, so the
        /// cache shows the table as of the last Load.
        /// </summary>
        public bool Load()
        {
            BData B = new BData();
            int rCount = 0;

            try
            {
                Common.Bf.Putfile(Common.Bf.EventType.Normal, "Memory Loading Start.(LGList)");
                //[Get Records Count]
                B.ExecuteReader("Select Count(*) From LGList");
                if (B.Read())
                {
                    rCount = B.ToInt32(0);
                }
                else
                {
                    rCount = 0;
                };
                B.Close();
                // An empty table returns false before the static fields are touched, so an earlier
                // cache and ArrayUsing stay as they were.
                if (rCount == 0)
                {
                    return false;
                };
                ArrayList = new StructLGList[rCount];
                // Cleared before the refill, so a read that throws leaves Get falling back to the
                // database.
                ArrayUsing = false;
                ArrayIndex = 0;

                string str_sql;
                //[Insert Records In the Array]
                str_sql = "Select * From LGList Order by Company, Goods, Attr, SubGoods";
                B.ExecuteReader(str_sql);
                while (B.Read())
                {
                    ArrayList[ArrayIndex] = this.DataToStruct(B);
                    ArrayIndex++;
                };
                ArrayUsing = true;
                Common.Bf.Putfile(Common.Bf.EventType.Normal, "Memory Loading Normal Terminated.(LGList Count=" + ArrayIndex.ToString() + ")");
            }
            catch (Exception er)
            {
                Common.Bf.Errorlog(er);
                Common.Bf.Putfile(Common.Bf.EventType.File, "Memory Loading Abnormal Terminated.(LGList)");
                GetStatus = false;
            }
            finally
            {
                B.Close();
            };
            return GetStatus;
        }

        public StructLGList DataToStruct(BData data)
        {
            Int32 cx = 0;
            return DataToStruct(data, ref cx);
        }

        /// <summary>
        /// Reads the columns by position in struct order, passing cx by reference to each reader
        /// call. Because the query is Select *, the table's column order must match this sequence.
        /// On failure the log names the column at position cx through GetName.
        /// </summary>
        public StructLGList DataToStruct(BData data, ref Int32 cx)
        {
            StructLGList t;
            t = new StructLGList();
            {
                try
                {
                    t.Recid = data.ToInt16(ref cx);
                    t.Company = data.ToInt16(ref cx);
                    t.Goods = data.ToInt16(ref cx);
                    t.Attr = data.ToInt16(ref cx);
                    t.SubGoods = data.ToInt16(ref cx);
                    t.SeqNo = data.ToInt16(ref cx);
                    t.Filler1 = data.ToInt32(ref cx);
                    t.Filler2 = data.ToInt32(ref cx);
                    t.FillerX1 = data.ToString(ref cx);
                    t.FillerX2 = data.ToString(ref cx);
                    t.CreateDate = data.ToInt32(ref cx);
                    t.CreateTime = data.ToInt32(ref cx);
                    t.CreateUser = data.ToInt32(ref cx);
                    t.UpdateDate = data.ToInt32(ref cx);
                    t.UpdateTime = data.ToInt32(ref cx);
                    t.UpdateUser = data.ToInt32(ref cx);
                    GetStatus = true;
                }
                catch (Exception er)
                {
                    GetStatus = Common.Bf.Errorlog(er, "Data Fields=" + data.dr.GetName(cx) + ".Index=" + cx.ToString());
                    throw er;
                }
            }
            return t;
        }

        public StructLGList StringToFields(string response)
        {
            Int32 cx = 0;
            try
            {
                return StringToFields(response, ref cx);
            }
            catch (Exception er)
            {
                throw er;
            }
        }

        /// <summary>
        /// Splits on tab and assigns tokens in struct order starting at token cx. Once the tokens
        /// run out, the remaining fields become 0 or "". For example, "0\t7\t12" gives Recid 0,
        /// Company 7 and Goods 12, leaves cx at 3, and zeroes Attr onward. An empty or non-numeric
        /// token, or a number outside Int16 range, makes Convert throw; that is logged with the
        /// index and rethrown. The result is written into F, and a copy of F is returned.
        /// </summary>
        public StructLGList StringToFields(string response, ref Int32 cx)
        {
            try
            {
                string[] pToken;
                pToken = response.Split(new char[] { '\t' });
                {
                    this.F.Recid = (pToken.Length != cx) ? Convert.ToInt16(pToken[cx++]) : (System.Int16)0;
                    this.F.Company = (pToken.Length != cx) ? Convert.ToInt16(pToken[cx++]) : (System.Int16)0;
                    this.F.Goods = (pToken.Length != cx) ? Convert.ToInt16(pToken[cx++]) : (System.Int16)0;
                    this.F.Attr = (pToken.Length != cx) ? Convert.ToInt16(pToken[cx++]) : (System.Int16)0;
                    this.F.SubGoods = (pToken.Length != cx) ? Convert.ToInt16(pToken[cx++]) : (System.Int16)0;
                    this.F.SeqNo = (pToken.Length != cx) ? Convert.ToInt16(pToken[cx++]) : (System.Int16)0;
                    this.F.Filler1 = (pToken.Length != cx) ? Convert.ToInt32(pToken[cx++]) : 0;
                    this.F.Filler2 = (pToken.Length != cx) ? Convert.ToInt32(pToken[cx++]) : 0;
                    this.F.FillerX1 = (pToken.Length != cx) ? Convert.ToString(pToken[cx++]) : "";
                    this.F.FillerX2 = (pToken.Length != cx) ? Convert.ToString(pToken[cx++]) : "";
                    this.F.CreateDate = (pToken.Length != cx) ? Convert.ToInt32(pToken[cx++]) : 0;
                    this.F.CreateTime = (pToken.Length != cx) ? Convert.ToInt32(pToken[cx++]) : 0;
                    this.F.CreateUser = (pToken.Length != cx) ? Convert.ToInt32(pToken[cx++]) : 0;
                    this.F.UpdateDate = (pToken.Length != cx) ? Convert.ToInt32(pToken[cx++]) : 0;
                    this.F.UpdateTime = (pToken.Length != cx) ? Convert.ToInt32(pToken[cx++]) : 0;
                    this.F.UpdateUser = (pToken.Length != cx) ? Convert.ToInt32(pToken[cx++]) : 0;
                }
                return F;
            }
            catch (Exception er)
            {
                GetStatus = Common.Bf.Errorlog(er, "Index=" + cx.ToString());
                throw er;
            }
        }

        public StringBuilder FieldsToString()
        {
            try
            {
                return FieldsToString(F);
            }
            catch (Exception er)
            {
                throw er;
            }
        }

        /// <summary>
        /// Writes the sixteen fields in struct order, each followed by Common.Global.SplitChar, so
        /// the text also ends with a separator. A null FillerX1 or FillerX2 adds only the
        /// separator.
        /// </summary>
        public StringBuilder FieldsToString(StructLGList fields)
        {
            StringBuilder str = new StringBuilder("");

            try
            {
                str.Append(fields.Recid.ToString() + Common.Global.SplitChar);
                str.Append(fields.Company.ToString() + Common.Global.SplitChar);
                str.Append(fields.Goods.ToString() + Common.Global.SplitChar);
                str.Append(fields.Attr.ToString() + Common.Global.SplitChar);
                str.Append(fields.SubGoods.ToString() + Common.Global.SplitChar);
                str.Append(fields.SeqNo.ToString() + Common.Global.SplitChar);
                str.Append(fields.Filler1.ToString() + Common.Global.SplitChar);
                str.Append(fields.Filler2.ToString() + Common.Global.SplitChar);
                str.Append(fields.FillerX1 + Common.Global.SplitChar);
                str.Append(fields.FillerX2 + Common.Global.SplitChar);
                str.Append(fields.CreateDate.ToString() + Common.Global.SplitChar);
                str.Append(fields.CreateTime.ToString() + Common.Global.SplitChar);
                str.Append(fields.CreateUser.ToString() + Common.Global.SplitChar);
                str.Append(fields.UpdateDate.ToString() + Common.Global.SplitChar);
                str.Append(fields.UpdateTime.ToString() + Common.Global.SplitChar);
                str.Append(fields.UpdateUser.ToString() + Common.Global.SplitChar);
                return str;
            }
            catch (Exception er)
            {
                GetStatus = Common.Bf.Errorlog(er);
                throw er;
            }
        }

        #region Record Structure Initialize

        /// <summary>
        /// Resets F to the given key with every other field zeroed or empty, and reports false so
        /// that a caller can return it as the result of a miss.
        /// </summary>
        public bool StructInitialize(Int16 company, Int16 goods, Int16 attr, Int16 subGoods)
        {
            try
            {
                this.F.Recid = 0;
                this.F.Company = company;
                this.F.Goods = goods;
                this.F.Attr = attr;
                this.F.SubGoods = subGoods;
                this.F.SeqNo = 0;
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
                return GetStatus = false;
            }
            catch (Exception er)
            {
                GetStatus = Common.Bf.Errorlog(er);
                throw er;
            }
        }
        #endregion

        #region Insert

        /// <summary>
        /// Returns false when Execute reports failure; exceptions are logged under "Insert" and
        /// rethrown.
        /// </summary>
        public bool Insert(BData data, StructLGList fields)
        {
            try
            {
                if (!data.Execute(InsertSQL(fields).ToString()))
                {
                    return false;
                };
            }
            catch (Exception er)
            {
                GetStatus = Common.Bf.Errorlog(er, "Insert");
                throw er;
            }
            return true;
        }

        /// <summary>
        /// Values are listed without column names, so they must follow the table's column order.
        /// Numbers go in unquoted, and the two text fields are quoted after passing through
        /// SqlText.
        /// </summary>
        public StringBuilder InsertSQL(StructLGList fields)
        {
            StringBuilder cCmd = new StringBuilder("");
            try
            {
                cCmd.Append("Insert into LGList Values (");
                cCmd.Append(" " + fields.Recid.ToString());
                cCmd.Append("," + fields.Company.ToString());
                cCmd.Append("," + fields.Goods.ToString());
                cCmd.Append("," + fields.Attr.ToString());
                cCmd.Append("," + fields.SubGoods.ToString());
                cCmd.Append("," + fields.SeqNo.ToString());
                cCmd.Append("," + fields.Filler1.ToString());
                cCmd.Append("," + fields.Filler2.ToString());
                cCmd.Append(",'" + SqlText(fields.FillerX1) + "'");
                cCmd.Append(",'" + SqlText(fields.FillerX2) + "'");
                cCmd.Append("," + fields.CreateDate.ToString());
                cCmd.Append("," + fields.CreateTime.ToString());
                cCmd.Append("," + fields.CreateUser.ToString());
                cCmd.Append("," + fields.UpdateDate.ToString());
                cCmd.Append("," + fields.UpdateTime.ToString());
                cCmd.Append("," + fields.UpdateUser.ToString());
                cCmd.Append(")");
                return cCmd;
            }
            catch (Exception er)
            {
                GetStatus = Common.Bf.Errorlog(er, "SQL=" + cCmd);
                throw er;
            }
        }

        private static string SqlText(string value)
        {
            // Doubles single quotes so a value ends the SQL string only where intended: it's
            // becomes 'it''s'. Null becomes an empty string.
            return (value == null) ? "" : value.Replace("'", "''");
        }
        #endregion

        #region Update

        /// <summary>
        /// Returns false when Execute reports failure; the error is logged under "Update" and
        /// rethrown, but GetStatus is left unchanged.
        /// </summary>
        public bool Update(BData data, StructLGList fields)
        {
            try
            {
                if (!data.Execute(UpdateSQL(fields).ToString()))
                {
                    return false;
                };
            }
            catch (Exception er)
            {
                Common.Bf.Errorlog(er, "Update");
                throw er;
            }
            return true;
        }

        /// <summary>
        /// Changes only Recid and SeqNo. The Where clause matches the four key fields but not
        /// Recid, so every row sharing that key is updated. For example, with Company 1, Goods 5,
        /// Attr 0 and SubGoods 2, all such rows get the new Recid and SeqNo.
        /// </summary>
        public StringBuilder UpdateSQL(StructLGList fields)
        {
            StringBuilder cCmd = new StringBuilder("");
            try
            {
                cCmd.Append("Update LGList Set");
                cCmd.Append(" LGList.Recid=" + fields.Recid.ToString());
                cCmd.Append(",LGList.SeqNo=" + fields.SeqNo.ToString());
                cCmd.Append(" Where LGList.Company=" + fields.Company);
                cCmd.Append("   And LGList.Goods=" + fields.Goods);
                cCmd.Append("   And LGList.Attr=" + fields.Attr);
                cCmd.Append("   And LGList.SubGoods=" + fields.SubGoods);
                return cCmd;
            }
            catch (Exception er)
            {
                Common.Bf.Errorlog(er, "SQL=" + cCmd);
                throw er;
            }
        }
        #endregion

        #region Delete

        /// <summary>
        /// Builds the statement from DeleteSQL with the same mode, and returns false when Execute
        /// reports failure.
        /// </summary>
        public bool Delete(BData data, StructLGList fields, int mode)
        {
            try
            {
                if (!data.Execute(DeleteSQL(fields, mode).ToString()))
                {
                    return false;
                };
            }
            catch (Exception er)
            {
                GetStatus = Common.Bf.Errorlog(er);
                throw er;
            }
            return true;
        }

        /// <summary>
        /// Mode 0 limits the delete to rows matching the four key fields. Any other mode adds no
        /// Where clause, so every row in LGList is deleted.
        /// </summary>
        public StringBuilder DeleteSQL(StructLGList fields, int mode)
        {
            StringBuilder cCmd = new StringBuilder("");
            try
            {
                cCmd.Append("Delete From LGList");
                if (mode == 0)
                {
                    cCmd.Append(" Where LGList.Company=" + fields.Company);
                    cCmd.Append("   And LGList.Goods=" + fields.Goods);
                    cCmd.Append("   And LGList.Attr=" + fields.Attr);
                    cCmd.Append("   And LGList.SubGoods=" + fields.SubGoods);
                }
                return cCmd;
            }
            catch (Exception er)
            {
                Common.Bf.Errorlog(er, "SQL=" + cCmd);
                throw er;
            }
        }
        #endregion
    }
}
