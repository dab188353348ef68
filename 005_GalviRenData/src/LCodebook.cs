/*
 * Keeps rows of the LCodebook table, keyed by Company, Key1 and Key2, in a struct and moves them
 * between the database, an in-memory array and a delimited text form. Reads go through Get, which
 * uses the static array filled by Load when ArrayUsing is set, and otherwise runs a query for the
 * row with Recid 0. Each read leaves its result in the instance field F and its outcome in
 * GetStatus. A miss fills F with the requested keys and blank values rather than leaving the last
 * record there. Insert, Update and Delete build SQL text from a struct and run it on a BData
 * connection supplied by the caller.
 */
using System;
using GalviRen.Data;
using GalviRen.Common;
using System.Text;

namespace GalviRen.Data
{
    /// <summary>
    /// LCodebook Data Class
    /// ★Table Description
    /// Codebook code
    /// LCodebook
    /// </summary>
    public class LCodebook
    {
        /// <summary>
        /// Current record, written by every Get, GetArray, NextData, StringToStruct and
        /// StructInitialize call and read by FieldsToString. Each lookup overwrites it, so callers
        /// must copy out what they need before the next call.
        /// </summary>
        public LCodebook.StructLCodebook F = new LCodebook.StructLCodebook();
        /// <summary>
        /// Outcome of the last read or parse on this instance: true when a row was found or parsed,
        /// false after StructInitialize.
        /// </summary>
        public bool GetStatus = false;
        /// <summary>
        /// Array position where the last GetArray or NextData scan began, taken from key1Array.
        /// </summary>
        public int LastKey1Index = 0;
        public int LastKey1 = 0;

        #region Get
        /// <summary>
        /// Reads one row on the caller's open connection and copies it into F. Returns true if a
        /// row was found, otherwise false with F reset to the keys and blank values.
        /// </summary>
        public bool Get(BData data, short company, short key1, int key2)
        {
            try
            {
                // Only rows with Recid 0 are read here. Rows with other Recid values under the
                // same keys are never returned by Get.
                string sqlstatement = "Select * From LCodebook Where Company=" + company.ToString()
                    + " And Key1=" + key1.ToString()
                    + " And Key2=" + key2.ToString()
                    + " And Recid=0";
                data.ExecuteReader(sqlstatement);
                if (data.Read())
                {
                    F = DataToStruct(data);
                    GetStatus = true;
                }
                else
                {
                    // On a miss F still carries company, key1 and key2, so callers can fill in the
                    // remaining fields and insert the record.
                    GetStatus = StructInitialize(company, key1, key2);
                }
            }
            catch (Exception e)
            {
                GetStatus = Bf.Errorlog(e);
                throw e;
            }
            finally
            {
                // The reader is closed on success, on a miss and after an exception. The
                // connection itself stays open for the caller.
                data.dr.Close();
            }
            return GetStatus;
        }

        /// <summary>
        /// Uses the memory table by default whenever Load has completed.
        /// </summary>
        public bool Get(short company, short key1, int key2)
        {
            try
            {
                return Get(company, key1, key2, true);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Passing useMemoryTable false forces a database read even when the memory table is
        /// loaded, for example to see rows written after Load ran.
        /// </summary>
        public bool Get(short company, short key1, int key2, bool useMemoryTable)
        {
            try
            {
                // ArrayUsing is set only at the end of a Load that got through every row, so a
                // partly filled array is never searched.
                if (ArrayUsing && useMemoryTable)
                {
                    return GetArray(company, key1, key2);
                }
                // Opens its own connection for this single read and closes it after the lookup.
                BData data = new BData();
                bool status = Get(data, company, key1, key2);
                data.Close();
                return status;
            }
            catch (Exception e)
            {
                GetStatus = Bf.Errorlog(e);
                throw e;
            }
        }
        #endregion

        #region Get Name
        /// <summary>
        /// Reads only the name column for the keys, with Recid 0, and leaves F untouched. Returns
        /// an empty string and sets GetStatus false when no row matches.
        /// </summary>
        public string GetName(BData data, short company, short key1, int key2)
        {
            string name = "";
            try
            {
                // The Name field of the struct is stored in the CName column, as UpdateSQL also
                // shows.
                string sqlstatement = "Select CName From LCodebook Where Company=" + company.ToString()
                    + " and Key1=" + key1.ToString()
                    + " and Key2=" + key2.ToString()
                    + " and Recid=0";
                data.ExecuteReader(sqlstatement);
                if (data.Read())
                {
                    name = data.ToString("CName");
                    GetStatus = true;
                }
                else
                {
                    name = "";
                    GetStatus = false;
                }
            }
            catch (Exception e)
            {
                GetStatus = Bf.Errorlog(e);
                throw e;
            }
            finally
            {
                data.dr.Close();
            }
            return name;
        }

        /// <summary>
        /// Same as the overload above, but opens and closes its own connection.
        /// </summary>
        public string GetName(short company, short key1, int key2)
        {
            try
            {
                BData data = new BData();
                string name = GetName(data, company, key1, key2);
                data.Close();
                return name;
            }
            catch (Exception e)
            {
                GetStatus = Bf.Errorlog(e);
                throw e;
            }
        }
        #endregion

        #region Memory Table
        /// <summary>
        /// Copy of the whole table in the order Company, Key1, Display, Key2. It is static, so all
        /// instances share it, and Load replaces it.
        /// </summary>
        public static LCodebook.StructLCodebook[] ArrayList;
        /// <summary>
        /// Indexed by Key1 value alone, not by company, and holds the array position where a scan
        /// for that Key1 starts. Load sizes it at 9999, so a Key1 outside 0 to 9998 throws
        /// IndexOutOfRangeException on lookup.
        /// </summary>
        public static int[] key1Array;

        /// <summary>
        /// Set true by a completed Load. While false, Get goes to the database.
        /// </summary>
        public static bool ArrayUsing = false; //memory by table 
        /// <summary>
        /// Number of rows Load stored in ArrayList. Every scan stops before this index.
        /// </summary>
        public static int ArrayIndex = 0;

        /// <summary>
        /// Same lookup as the four-argument overload below. The result is in F and GetStatus.
        /// </summary>
        public bool GetArray(short company, short key1, int key2)
        {
            try
            {
                GetArray(company, key1, key2, -1);
                return GetStatus;
            }
            catch (Exception e)
            {
                GetStatus = Bf.Errorlog(e);
                throw e;
            }
        }

        /// <summary>
        /// Scans the shared array from the position stored for key1. It returns the first row
        /// matching company, key1, key2 with Recid 0, and stops early once the sort order passes
        /// the requested company and key1.
        /// </summary>
        public bool GetArray(short company, short key1, int key2, int key1Index)
        {
            try
            {
                GetStatus = true;
                // A key1 never seen by Load still has 0 here, so its scan starts at the first row.
                LastKey1Index = key1Array[key1];
                if (LastKey1Index != -1)
                {
                    for (int index = LastKey1Index; index < ArrayIndex; index++)
                    {
                        // Recid 0 is required, the same rule the database Get uses.
                        if (ArrayList[index].Company == company && ArrayList[index].Key1 == key1 && ArrayList[index].Key2 == key2 && ArrayList[index].Recid == 0)
                        {
                            // StructLCodebook is a struct, so this assignment copies the row.
                            // Changing F does not change ArrayList.
                            F = ArrayList[index];
                            GetStatus = true;
                            return GetStatus;
                        }
                        // Rows are sorted by Company then Key1, so no match can follow. Example:
                        // the array holds Company 1 Key1 5 at positions 0 to 2 and Company 1 Key1
                        // 7 at 3 to 4. A search for Company 1 Key1 3 starts at 0, sees Key1 5 > 3
                        // and stops at once.
                        if (ArrayList[index].Company > company || (ArrayList[index].Company == company && ArrayList[index].Key1 > key1))
                        {
                            break;
                        }
                    }
                    // Reached when the group ended or the array ran out without a match. F gets
                    // the keys with blank values and GetStatus becomes false.
                    GetStatus = StructInitialize(company, key1, key2);
                }
                else
                {
                    LastKey1Index = -1;
                    GetStatus = StructInitialize(company, key1, key2);
                }
            }
            catch (Exception e)
            {
                GetStatus = Bf.Errorlog(e);
                throw e;
            }
            return GetStatus;
        }

        /// <summary>
        /// Next (mode=1) or previous (mode=2) code in memory
        /// </summary>
        public bool NextData(short company, short key1, int key2, int mode)
        {
            try
            {
                // Key2 of the last candidate kept in mode 2. Zero means none has been kept yet.
                int previousKey2 = 0;
                LastKey1Index = key1Array[key1];
                if (LastKey1Index != -1)
                {
                    for (int index = LastKey1Index; index < ArrayIndex; index++)
                    {
                        // Only rows with Recid 0 and InputStop 0 are candidates, so stopped codes
                        // are skipped in both directions.
                        if (ArrayList[index].Company == company && ArrayList[index].Key1 == key1 && ArrayList[index].Recid == 0 && ArrayList[index].InputStop == 0)
                        {
                            // Returns the first row in load order within the group whose Key2
                            // exceeds key2. The load order sorts by Display before Key2, so this
                            // is the next row in display order. That row is not always the one
                            // with the smallest larger Key2.
                            if (mode == 1 && ArrayList[index].Key2 > key2)
                            {
                                F = ArrayList[index];
                                GetStatus = true;
                                return GetStatus;
                            }
                            // Does not return here. F keeps being replaced, so it ends on the last
                            // row in load order with a smaller Key2. Example: group Key2 values
                            // 10, 20, 30 and key2 = 30 leave F on 20.
                            if (mode == 2 && ArrayList[index].Key2 < key2)
                            {
                                previousKey2 = ArrayList[index].Key2;
                                F = ArrayList[index];
                                GetStatus = true;
                            }
                        }
                        // End of this company and Key1 group. Mode 2 returns the last candidate it
                        // kept, if there was one. Otherwise F is reset and the result is false.
                        if (ArrayList[index].Company > company || (ArrayList[index].Company == company && ArrayList[index].Key1 > key1))
                        {
                            if (mode == 2 && previousKey2 != 0)
                            {
                                return true;
                            }
                            GetStatus = StructInitialize(company, key1, key2);
                            return GetStatus;
                        }
                    }
                    if (mode == 2 && previousKey2 != 0)
                    {
                        return true;
                    }
                    GetStatus = StructInitialize(company, key1, key2);
                }
            }
            catch (Exception e)
            {
                GetStatus = Bf.Errorlog(e);
                throw e;
            }
            return GetStatus;
        }

        /// <summary>
        /// LCodebook Memory
        /// </summary>
        /// <returns></returns>
        public bool Load()
        {
            // Loads every LCodebook row into the static memory table in one pass.
            BData data = new BData();
            int maxIndex = 0;
            short key1 = 0;

            try
            {
                Bf.Putfile(Bf.EventType.Information, "Memory Loading Start.(LCodebook)");
                // The row count sizes ArrayList exactly before the rows are read.
                data.ExecuteReader("Select Count(*) From LCodebook");
                if (data.Read())
                {
                    maxIndex = data.ToInt32(0);
                }
                data.Close();
                // An empty table returns false and leaves any earlier memory table and ArrayUsing
                // as they were.
                if (maxIndex == 0)
                {
                    return false;
                }
                // 9999 slots, one per possible Key1 value from 0 to 9998.
                key1Array = new int[9999];
                ArrayList = new StructLCodebook[maxIndex];
                
                // Lookups use the database while the new array is being filled.
                ArrayUsing = false;
                ArrayIndex = 0;
                // This sort order is what lets GetArray and NextData stop as soon as Company or
                // Key1 passes the target.
                string sqlstatement = "Select * From LCodebook Order By Company, Key1, Display, Key2";
                data.ExecuteReader(sqlstatement);
                while (data.Read())
                {
                    ArrayList[ArrayIndex] = DataToStruct(data);
                    // Records the first position of each Key1 the first time it appears. Example:
                    // Company 1 Key1 5 at 0 to 2, Company 1 Key1 7 at 3 to 4, Company 2 Key1 5 at
                    // 5 to 6 gives key1Array[7] = 3. key1Array[5] stays 0 because row 0 already
                    // has Key1 5, so a Company 2 search scans from 0 and passes Company 1 rows
                    // before it reaches position 5.
                    if (key1 != ArrayList[ArrayIndex].Key1)
                    {
                        key1 = ArrayList[ArrayIndex].Key1;
                        if (key1Array[ArrayList[ArrayIndex].Key1] == 0 && ArrayList[0].Key1 != ArrayList[ArrayIndex].Key1)
                        {
                            key1Array[ArrayList[ArrayIndex].Key1] = ArrayIndex;
                        }
                    }

                    ArrayIndex++;
                }
                // The memory table is switched on only after every row has been stored.
                ArrayUsing = true;
                LastKey1Index = -1;

                Bf.Putfile(Bf.EventType.Information, "Memory Loading Normal Terminated.(LCodebook Count=" + ArrayIndex.ToString() + ")");
            }
            catch (Exception e)
            {
                // Unlike the other methods, a failure here is logged and not rethrown.
                Bf.Errorlog(e);
                Bf.Putfile(Bf.EventType.Error, "Memory Loading Abnormal Terminated.(LCodebook)");
                GetStatus = false;
            }
            finally
            {
                data.Close();
            }
            return GetStatus;
        }
        #endregion

        #region Data to Struct
        /// <summary>
        /// Copies the current reader row into a new struct by reading columns in order. The table's
        /// column order must therefore match the field order of StructLCodebook.
        /// </summary>
        public LCodebook.StructLCodebook DataToStruct(BData data) {
            // This local F hides the instance field, so the instance's current record is not
            // changed. Only GetStatus is set.
            LCodebook.StructLCodebook F = new LCodebook.StructLCodebook();
            int index = 0;
            try
            {
                // The shared index moves forward by one column on each call, so adding or
                // reordering a column shifts every field after it.
                F.Recid = data.ToInt16(ref index);
                F.Company = data.ToInt16(ref index);
                F.Key1 = data.ToInt16(ref index);
                F.Key2 = data.ToInt32(ref index);
                F.Name = data.ToString(ref index);
                F.Name2 = data.ToString(ref index);
                F.Namex = data.ToString(ref index);
                F.InputStop = data.ToInt16(ref index);
                F.Display = data.ToInt16(ref index);
                F.Color = data.ToString(ref index);
                F.X1 = data.ToString(ref index);
                F.X2 = data.ToString(ref index);
                F.X3 = data.ToString(ref index);
                F.X4 = data.ToString(ref index);
                F.Lang1 = data.ToString(ref index);
                F.Lang2 = data.ToString(ref index);
                F.Lang3 = data.ToString(ref index);
                F.Lang4 = data.ToString(ref index);
                F.N1 = data.ToInt32(ref index);
                F.N2 = data.ToInt32(ref index);
                F.N3 = data.ToInt32(ref index);
                F.N4 = data.ToInt32(ref index);
                F.N5 = data.ToInt32(ref index);
                F.N6 = data.ToInt32(ref index);
                F.N7 = data.ToInt32(ref index);
                F.N8 = data.ToInt32(ref index);
                F.N9 = data.ToInt32(ref index);
                F.N10 = data.ToInt32(ref index);
                F.N11 = data.ToInt32(ref index);
                F.N12 = data.ToInt32(ref index);
                F.N13 = data.ToInt32(ref index);
                F.N14 = data.ToInt32(ref index);
                F.N15 = data.ToInt32(ref index);
                F.N16 = data.ToInt32(ref index);
                F.Memo = data.ToString(ref index);
                F.CreateDate = data.ToInt32(ref index);
                F.CreateTime = data.ToInt32(ref index);
                F.CreateUser = data.ToInt32(ref index);
                F.UpdateDate = data.ToInt32(ref index);
                F.UpdateTime = data.ToInt32(ref index);
                F.UpdateUser = data.ToInt32(ref index);
                
                GetStatus = true;
                return F;
            }
            catch (Exception e)
            {
                // Logs the name of the column at which reading failed, along with its position.
                GetStatus = Bf.Errorlog(e, "Data F=" + data.dr.GetName(index) + ".Index=" + index.ToString());
                throw e;
            }
        }
        #endregion

        #region Response to Struct
        /// <summary>
        /// Fills F from one tab-separated line in struct field order. Fields missing at the end get
        /// 0 or an empty string, so "0\t1\t5" sets Recid 0, Company 1, Key1 5 and blanks the rest.
        /// </summary>
        public bool StringToStruct(string response)
        {
            int index = 0;
            try
            {
                // Splitting on tab means a tab inside a text field shifts every later field.
                string[] str = response.Split(new char[] { '\t' });
                // Each field checks whether the parts have run out before it consumes the next
                // one, so a short line never reads past the array.
                F.Recid = (str.Length == index) ? (short)0 : Bf.ToInt16(str[index++]);
                F.Company = (str.Length == index) ? (short)0 : Bf.ToInt16(str[index++]);
                F.Key1 = (str.Length == index) ? (short)0 : Bf.ToInt16(str[index++]);
                F.Key2 = (str.Length == index) ? 0 : Bf.ToInt32(str[index++]);
                F.Name = (str.Length == index) ? "" : Convert.ToString(str[index++]);
                F.Name2 = (str.Length == index) ? "" : Convert.ToString(str[index++]);
                F.Namex = (str.Length == index) ? "" : Convert.ToString(str[index++]);
                F.InputStop = (str.Length == index) ? (short)0 : Bf.ToInt16(str[index++]);
                F.Display = (str.Length == index) ? (short)0 : Bf.ToInt16(str[index++]);
                F.Color = (str.Length == index) ? "" : Convert.ToString(str[index++]);
                F.X1 = (str.Length == index) ? "" : Convert.ToString(str[index++]);
                F.X2 = (str.Length == index) ? "" : Convert.ToString(str[index++]);
                F.X3 = (str.Length == index) ? "" : Convert.ToString(str[index++]);
                F.X4 = (str.Length == index) ? "" : Convert.ToString(str[index++]);
                F.Lang1 = (str.Length == index) ? "" : Convert.ToString(str[index++]);
                F.Lang2 = (str.Length == index) ? "" : Convert.ToString(str[index++]);
                F.Lang3 = (str.Length == index) ? "" : Convert.ToString(str[index++]);
                F.Lang4 = (str.Length == index) ? "" : Convert.ToString(str[index++]);
                F.N1 = (str.Length == index) ? 0 : Bf.ToInt32(str[index++]);
                F.N2 = (str.Length == index) ? 0 : Bf.ToInt32(str[index++]);
                F.N3 = (str.Length == index) ? 0 : Bf.ToInt32(str[index++]);
                F.N4 = (str.Length == index) ? 0 : Bf.ToInt32(str[index++]);
                F.N5 = (str.Length == index) ? 0 : Bf.ToInt32(str[index++]);
                F.N6 = (str.Length == index) ? 0 : Bf.ToInt32(str[index++]);
                F.N7 = (str.Length == index) ? 0 : Bf.ToInt32(str[index++]);
                F.N8 = (str.Length == index) ? 0 : Bf.ToInt32(str[index++]);
                F.N9 = (str.Length == index) ? 0 : Bf.ToInt32(str[index++]);
                F.N10 = (str.Length == index) ? 0 : Bf.ToInt32(str[index++]);
                F.N11 = (str.Length == index) ? 0 : Bf.ToInt32(str[index++]);
                F.N12 = (str.Length == index) ? 0 : Bf.ToInt32(str[index++]);
                F.N13 = (str.Length == index) ? 0 : Bf.ToInt32(str[index++]);
                F.N14 = (str.Length == index) ? 0 : Bf.ToInt32(str[index++]);
                F.N15 = (str.Length == index) ? 0 : Bf.ToInt32(str[index++]);
                F.N16 = (str.Length == index) ? 0 : Bf.ToInt32(str[index++]);
                F.Memo = (str.Length == index) ? "" : Convert.ToString(str[index++]);
                F.CreateDate = (str.Length == index) ? 0 : Bf.ToInt32(str[index++]);
                F.CreateTime = (str.Length == index) ? 0 : Bf.ToInt32(str[index++]);
                F.CreateUser = (str.Length == index) ? 0 : Bf.ToInt32(str[index++]);
                F.UpdateDate = (str.Length == index) ? 0 : Bf.ToInt32(str[index++]);
                F.UpdateTime = (str.Length == index) ? 0 : Bf.ToInt32(str[index++]);
                F.UpdateUser = (str.Length == index) ? 0 : Bf.ToInt32(str[index++]);
                GetStatus = true;
                return GetStatus;
            }
            catch (Exception e)
            {
                GetStatus = Bf.Errorlog(e, "Index=" + index.ToString());
                throw e;
            }
        }
        #endregion

        #region Field to String
        /// <summary>
        /// Writes F as text in the same field order StringToStruct reads.
        /// </summary>
        public StringBuilder FieldsToString()
        {
            StringBuilder result = new StringBuilder("");
            try
            {
                // Every field is followed by Global.SplitChar, the last one included, so the
                // result ends with the separator.
                result.Append(F.Recid.ToString() + Global.SplitChar);
                result.Append(F.Company.ToString() + Global.SplitChar);
                result.Append(F.Key1.ToString() + Global.SplitChar);
                result.Append(F.Key2.ToString() + Global.SplitChar);
                result.Append(F.Name + Global.SplitChar);
                result.Append(F.Name2 + Global.SplitChar);
                result.Append(F.Namex + Global.SplitChar);
                result.Append(F.InputStop.ToString() + Global.SplitChar);
                result.Append(F.Display.ToString() + Global.SplitChar);
                result.Append(F.Color + Global.SplitChar);
                result.Append(F.X1 + Global.SplitChar);
                result.Append(F.X2 + Global.SplitChar);
                result.Append(F.X3 + Global.SplitChar);
                result.Append(F.X4 + Global.SplitChar);
                result.Append(F.Lang1 + Global.SplitChar);
                result.Append(F.Lang2 + Global.SplitChar);
                result.Append(F.Lang3 + Global.SplitChar);
                result.Append(F.Lang4 + Global.SplitChar);
                result.Append(F.N1.ToString() + Global.SplitChar);
                result.Append(F.N2.ToString() + Global.SplitChar);
                result.Append(F.N3.ToString() + Global.SplitChar);
                result.Append(F.N4.ToString() + Global.SplitChar);
                result.Append(F.N5.ToString() + Global.SplitChar);
                result.Append(F.N6.ToString() + Global.SplitChar);
                result.Append(F.N7.ToString() + Global.SplitChar);
                result.Append(F.N8.ToString() + Global.SplitChar);
                result.Append(F.N9.ToString() + Global.SplitChar);
                result.Append(F.N10.ToString() + Global.SplitChar);
                result.Append(F.N11.ToString() + Global.SplitChar);
                result.Append(F.N12.ToString() + Global.SplitChar);
                result.Append(F.N13.ToString() + Global.SplitChar);
                result.Append(F.N14.ToString() + Global.SplitChar);
                result.Append(F.N15.ToString() + Global.SplitChar);
                result.Append(F.N16.ToString() + Global.SplitChar);
                result.Append(F.Memo + Global.SplitChar);
                result.Append(F.CreateDate.ToString() + Global.SplitChar);
                result.Append(F.CreateTime.ToString() + Global.SplitChar);
                result.Append(F.CreateUser.ToString() + Global.SplitChar);
                result.Append(F.UpdateDate.ToString() + Global.SplitChar);
                result.Append(F.UpdateTime.ToString() + Global.SplitChar);
                result.Append(F.UpdateUser.ToString() + Global.SplitChar);
                return result;
            }
            catch (Exception e)
            {
                GetStatus = Bf.Errorlog(e);
                throw e;
            }
        }
        #endregion

        #region Struct Initialize
        /// <summary>
        /// Overwrites F with the given keys and zeros or empty strings. It always returns false,
        /// and callers store that in GetStatus to mean not found.
        /// </summary>
        public bool StructInitialize(short company, short key1, int key2)
        {
            try
            {
                F.Recid = 0;
                F.Company = company;
                F.Key1 = key1;
                F.Key2 = key2;
                F.Name = "";
                F.Name2 = "";
                F.Namex = "";
                F.InputStop = 0;
                F.Display = 0;
                F.Color = "";
                F.X1 = "";
                F.X2 = "";
                F.X3 = "";
                F.X4 = "";
                F.Lang1 = "";
                F.Lang2 = "";
                F.Lang3 = "";
                F.Lang4 = "";
                F.N1 = 0;
                F.N2 = 0;
                F.N3 = 0;
                F.N4 = 0;
                F.N5 = 0;
                F.N6 = 0;
                F.N7 = 0;
                F.N8 = 0;
                F.N9 = 0;
                F.N10 = 0;
                F.N11 = 0;
                F.N12 = 0;
                F.N13 = 0;
                F.N14 = 0;
                F.N15 = 0;
                F.N16 = 0;
                F.Memo = "";
                F.CreateDate = 0;
                F.CreateTime = 0;
                F.CreateUser = 0;
                F.UpdateDate = 0;
                F.UpdateTime = 0;
                F.UpdateUser = 0;
                
                // The false result is what marks a miss in Get, GetArray and NextData.
                GetStatus = false;
                return GetStatus;
            }
            catch (Exception e)
            {
                GetStatus = Bf.Errorlog(e);
                throw e;
            }
        }
        #endregion

        #region SQL Text
        /// <summary>
        /// Doubles each single quote so a value can sit inside a quoted SQL literal, for example
        /// it's becomes it''s. Null becomes an empty string.
        /// </summary>
        private static string SqlText(string value)
        {
            return (value == null) ? "" : value.Replace("'", "''");
        }
        #endregion

        #region Insert
        /// <summary>
        /// Runs the insert on the caller's connection and returns false if Execute reports failure.
        /// </summary>
        public bool Insert(BData data, LCodebook.StructLCodebook fields)
        {
            try
            {
                // Exceptions are logged and rethrown. Only a false result from Execute is turned
                // into a false return.
                if (!data.Execute(InsertSQL(fields).ToString()))
                {
                    return false;
                }
                return true;
            }
            catch (Exception e)
            {
                GetStatus = Bf.Errorlog(e, "Insert");
                throw e;
            }
        }

        /// <summary>
        /// Builds an insert with no column list, so values must be in the table's column order, the
        /// same order DataToStruct reads.
        /// </summary>
        public StringBuilder InsertSQL(LCodebook.StructLCodebook fields)
        {
            StringBuilder result = new StringBuilder("");
            try
            {
                // Numbers go in unquoted. Text fields are quoted and passed through SqlText.
                result.Append("Insert into LCodebook Values (");
                result.Append(" " + fields.Recid.ToString());
                result.Append("," + fields.Company.ToString());
                result.Append("," + fields.Key1.ToString());
                result.Append("," + fields.Key2.ToString());
                result.Append(",'" + SqlText(fields.Name) + "'");
                result.Append(",'" + SqlText(fields.Name2) + "'");
                result.Append(",'" + SqlText(fields.Namex) + "'");
                result.Append("," + fields.InputStop.ToString());
                result.Append("," + fields.Display.ToString());
                result.Append(",'" + SqlText(fields.Color) + "'");
                result.Append(",'" + SqlText(fields.X1) + "'");
                result.Append(",'" + SqlText(fields.X2) + "'");
                result.Append(",'" + SqlText(fields.X3) + "'");
                result.Append(",'" + SqlText(fields.X4) + "'");
                result.Append(",'" + SqlText(fields.Lang1) + "'");
                result.Append(",'" + SqlText(fields.Lang2) + "'");
                result.Append(",'" + SqlText(fields.Lang3) + "'");
                result.Append(",'" + SqlText(fields.Lang4) + "'");
                result.Append("," + fields.N1.ToString());
                result.Append("," + fields.N2.ToString());
                result.Append("," + fields.N3.ToString());
                result.Append("," + fields.N4.ToString());
                result.Append("," + fields.N5.ToString());
                result.Append("," + fields.N6.ToString());
                result.Append("," + fields.N7.ToString());
                result.Append("," + fields.N8.ToString());
                result.Append("," + fields.N9.ToString());
                result.Append("," + fields.N10.ToString());
                result.Append("," + fields.N11.ToString());
                result.Append("," + fields.N12.ToString());
                result.Append("," + fields.N13.ToString());
                result.Append("," + fields.N14.ToString());
                result.Append("," + fields.N15.ToString());
                result.Append("," + fields.N16.ToString());
                result.Append(",'" + SqlText(fields.Memo) + "'");
                result.Append("," + fields.CreateDate.ToString());
                result.Append("," + fields.CreateTime.ToString());
                result.Append("," + fields.CreateUser.ToString());
                result.Append("," + fields.UpdateDate.ToString());
                result.Append("," + fields.UpdateTime.ToString());
                result.Append("," + fields.UpdateUser.ToString());
                result.Append(")");
                return result;
            }
            catch (Exception e)
            {
                GetStatus = Bf.Errorlog(e, "SQL=" + result.ToString());
                throw e;
            }
        }
        #endregion

        #region Update
        /// <summary>
        /// Updates the row identified by fields.Company, Key1 and Key2, leaving Key2 unchanged.
        /// </summary>
        public bool Update(BData data, LCodebook.StructLCodebook fields)
        {
            try
            {
                if (!data.Execute(UpdateSQL(fields, 0).ToString()))
                {
                    return false;
                }
                return true;
            }
            catch (Exception e)
            {
                Bf.Errorlog(e, "Update");
                throw e;
            }
        }

        /// <summary>
        /// With a nonzero key2, the row whose Key2 equals key2 is moved to fields.Key2.
        /// </summary>
        public bool Update(BData data, LCodebook.StructLCodebook fields, int key2)
        {
            try
            {
                if (!data.Execute(UpdateSQL(fields, key2).ToString()))
                {
                    return false;
                }
                return true;
            }
            catch (Exception e)
            {
                Bf.Errorlog(e, "Update");
                throw e;
            }
        }

        /// <summary>
        /// key2 = 0 : update by fields.Key2, otherwise change Key2 of the row with key2
        /// </summary>
        public StringBuilder UpdateSQL(LCodebook.StructLCodebook fields, int key2)
        {
            // Example: key2 = 10 with fields.Key2 = 12 gives "Key2=12 ... Where ... Key2=10", so
            // code 10 is renumbered to 12. With key2 = 0, Key2 is not set and the Where clause
            // uses fields.Key2.
            StringBuilder result = new StringBuilder("");
            try
            {
                result.Append("Update LCodebook Set");
                result.Append(" LCodebook.Recid=" + fields.Recid.ToString());
                result.Append(",LCodebook.Company=" + fields.Company.ToString());
                result.Append(",LCodebook.Key1=" + fields.Key1.ToString());
                // The Key2 column is only rewritten when a separate old key is given, because the
                // Where clause then no longer depends on fields.Key2.
                if (key2 != 0)
                {
                    result.Append(",LCodebook.Key2=" + fields.Key2.ToString());
                }
                // Text fields are mapped to columns named with a C prefix. The other columns share
                // the field names.
                result.Append(",LCodebook.CName='" + SqlText(fields.Name) + "'");
                result.Append(",LCodebook.CName2='" + SqlText(fields.Name2) + "'");
                result.Append(",LCodebook.CNamex='" + SqlText(fields.Namex) + "'");
                result.Append(",LCodebook.InputStop=" + fields.InputStop.ToString());
                result.Append(",LCodebook.Display=" + fields.Display.ToString());
                result.Append(",LCodebook.Color='" + SqlText(fields.Color) + "'");
                result.Append(",LCodebook.X1='" + SqlText(fields.X1) + "'");
                result.Append(",LCodebook.X2='" + SqlText(fields.X2) + "'");
                result.Append(",LCodebook.X3='" + SqlText(fields.X3) + "'");
                result.Append(",LCodebook.X4='" + SqlText(fields.X4) + "'");
                result.Append(",LCodebook.Lang1='" + SqlText(fields.Lang1) + "'");
                result.Append(",LCodebook.Lang2='" + SqlText(fields.Lang2) + "'");
                result.Append(",LCodebook.Lang3='" + SqlText(fields.Lang3) + "'");
                result.Append(",LCodebook.Lang4='" + SqlText(fields.Lang4) + "'");
                result.Append(",LCodebook.N1=" + fields.N1.ToString());
                result.Append(",LCodebook.N2=" + fields.N2.ToString());
                result.Append(",LCodebook.N3=" + fields.N3.ToString());
                result.Append(",LCodebook.N4=" + fields.N4.ToString());
                result.Append(",LCodebook.N5=" + fields.N5.ToString());
                result.Append(",LCodebook.N6=" + fields.N6.ToString());
                result.Append(",LCodebook.N7=" + fields.N7.ToString());
                result.Append(",LCodebook.N8=" + fields.N8.ToString());
                result.Append(",LCodebook.N9=" + fields.N9.ToString());
                result.Append(",LCodebook.N10=" + fields.N10.ToString());
                result.Append(",LCodebook.N11=" + fields.N11.ToString());
                result.Append(",LCodebook.N12=" + fields.N12.ToString());
                result.Append(",LCodebook.N13=" + fields.N13.ToString());
                result.Append(",LCodebook.N14=" + fields.N14.ToString());
                result.Append(",LCodebook.N15=" + fields.N15.ToString());
                result.Append(",LCodebook.N16=" + fields.N16.ToString());
                result.Append(",LCodebook.Memo='" + SqlText(fields.Memo) + "'");
                result.Append(",LCodebook.CreateDate=" + fields.CreateDate.ToString());
                result.Append(",LCodebook.CreateTime=" + fields.CreateTime.ToString());
                result.Append(",LCodebook.CreateUser=" + fields.CreateUser.ToString());
                result.Append(",LCodebook.UpdateDate=" + fields.UpdateDate.ToString());
                result.Append(",LCodebook.UpdateTime=" + fields.UpdateTime.ToString());
                result.Append(",LCodebook.UpdateUser=" + fields.UpdateUser.ToString());
                // Recid is not part of the condition, so every row with these keys is updated,
                // whatever its Recid.
                result.Append(" Where LCodebook.Company=" + fields.Company.ToString());
                result.Append(" And   LCodebook.Key1=" + fields.Key1.ToString());
                // key2 = 0 means the row is located by fields.Key2, and any other value means the
                // row is located by key2.
                if (key2 == 0)
                {
                    result.Append("   And LCodebook.Key2=" + fields.Key2.ToString());
                }
                else
                {
                    result.Append("   And LCodebook.Key2=" + key2.ToString());
                }
                return result;
            }
            catch (Exception e)
            {
                GetStatus = Bf.Errorlog(e, "SQL=" + result.ToString());
                throw e;
            }
        }
        #endregion

        #region Delete
        /// <summary>
        /// Runs the SQL from DeleteSQL on the caller's connection. Mode 0 removes one code, and any
        /// other mode removes the whole table.
        /// </summary>
        public bool Delete(BData data, LCodebook.StructLCodebook fields, int mode)
        {
            try
            {
                if (!data.Execute(DeleteSQL(fields, mode).ToString()))
                {
                    return false;
                }
                return true;
            }
            catch (Exception e)
            {
                GetStatus = Bf.Errorlog(e);
                throw e;
            }
        }

        /// <summary>
        /// mode = 0 : delete one code, otherwise delete all rows
        /// </summary>
        public StringBuilder DeleteSQL(LCodebook.StructLCodebook fields, int mode)
        {
            // Only Company, Key1 and Key2 are read from fields, and only in mode 0.
            StringBuilder result = new StringBuilder("");
            try
            {
                result.Append("Delete From LCodebook");
                // Any nonzero mode adds no Where clause, so the statement removes every row in
                // LCodebook, across all companies.
                if (mode == 0)
                {
                    result.Append(" Where LCodebook.Company=" + fields.Company.ToString());
                    result.Append("   And LCodebook.Key1=" + fields.Key1.ToString());
                    result.Append("   And LCodebook.Key2=" + fields.Key2.ToString());
                }
                return result;
            }
            catch (Exception e)
            {
                Bf.Errorlog(e, "SQL=" + result.ToString());
                throw e;
            }
        }
        #endregion

        #region Struct
        /// <summary>
        /// One row of LCodebook. The field order matches the column order that DataToStruct,
        /// InsertSQL, StringToStruct and FieldsToString all depend on.
        /// </summary>
        public struct StructLCodebook
        {
            /// <summary>
            /// Lookups and NextData only accept rows where this is 0.
            /// </summary>
            public short Recid;
            public short Company;
            public short Key1;
            public int Key2;
            public string Name;
            public string Name2;
            public string Namex;
            /// <summary>
            /// A nonzero value keeps the row out of NextData stepping. Get and GetArray still
            /// return it.
            /// </summary>
            public short InputStop;
            /// <summary>
            /// Sort key used after Key1 when Load orders the memory table. It sets the order that
            /// NextData walks through.
            /// </summary>
            public short Display;
            public string Color;
            public string X1;
            public string X2;
            public string X3;
            public string X4;
            public string Lang1;
            public string Lang2;
            public string Lang3;
            public string Lang4;
            public int N1;
            public int N2;
            public int N3;
            public int N4;
            public int N5;
            public int N6;
            public int N7;
            public int N8;
            public int N9;
            public int N10;
            public int N11;
            public int N12;
            public int N13;
            public int N14;
            public int N15;
            public int N16;
            public string Memo;
            public int CreateDate;
            public int CreateTime;
            public int CreateUser;
            public int UpdateDate;
            public int UpdateTime;
            public int UpdateUser;
        }
        #endregion
    }
}
