/*
 * Loads one address row by zip code into the public struct F, either from the database through
 * BData or from a tab-separated string. Get(zip) opens its own BData and passes it to Get(data,
 * zip). That method reads the row with Recid 0, copies it through DataToStruct, and falls back to
 * StructInitialize when nothing matches. GetStatus holds the outcome of the last Get, and F keeps
 * the last loaded or reset record until another call overwrites it.
 */
using GalviRen.Common;

namespace GalviRen.Data {
    public class LAddress {
        // 構造体の定義
        public struct StructLAddress {
            public short Recid;
            public int Seq;
            public string Zip;
            public string Address1;
            public string Address2;
            public string Address3;
            public string AddressX1;
            public string AddressX2;
            public string AddressX3;
            public short Flg1;
            public short Flg2;
            public short Flg3;
            public short Flg4;
            public short UpdateFlg;
            public short UpdateFlg2;
            public int CreateDate;
            public int CreateTime;
            public int CreateUser;
            public int UpdateDate;
            public int UpdateTime;
            public int UpdateUser;
        };

        /// <summary>
        /// Working record shared by Get, StructInitialize and StringToFields; each of them
        /// overwrites it, so callers read it right after the call that filled it.
        /// </summary>
        public StructLAddress F = new StructLAddress();
        /// <summary>
        /// Set by Get: true after a row was found, false after a miss, because StructInitialize
        /// returns false.
        /// </summary>
        public bool GetStatus = false;

        /// <summary>
        /// Builds a fresh struct from the current reader row and returns it without touching the
        /// field F, which the local F shadows; Get assigns the result to the field.
        /// </summary>
        public StructLAddress DataToStruct(BData data) {
            StructLAddress F = new StructLAddress();
            // A single running column index is passed by reference to every reader call, so the
            // order of these 21 assignments must match the column order of the row returned by
            // Select *; on failure it also names the column in the log.
            int ix = 0;
            try {
                F.Recid = data.ToInt16(ref ix);
                F.Seq = data.ToInt32(ref ix);
                F.Zip = data.ToString(ref ix);
                F.Address1 = data.ToString(ref ix);
                F.Address2 = data.ToString(ref ix);
                F.Address3 = data.ToString(ref ix);
                F.AddressX1 = data.ToString(ref ix);
                F.AddressX2 = data.ToString(ref ix);
                F.AddressX3 = data.ToString(ref ix);
                F.Flg1 = data.ToInt16(ref ix);
                F.Flg2 = data.ToInt16(ref ix);
                F.Flg3 = data.ToInt16(ref ix);
                F.Flg4 = data.ToInt16(ref ix);
                F.UpdateFlg = data.ToInt16(ref ix);
                F.UpdateFlg2 = data.ToInt16(ref ix);
                F.CreateDate = data.ToInt32(ref ix);
                F.CreateTime = data.ToInt32(ref ix);
                F.CreateUser = data.ToInt32(ref ix);
                F.UpdateDate = data.ToInt32(ref ix);
                F.UpdateTime = data.ToInt32(ref ix);
                F.UpdateUser = data.ToInt32(ref ix);
            } catch (System.Exception ex) {
                Bf.Errorlog(ex, "Data F=" + data.dr.GetName(ix) + ".Index=" + ix.ToString());
                throw ex;
            }

            return F;
        }

        /// <summary>
        /// レコード初期化
        /// </summary>
        /// <param name="zip"></param>
        /// <returns></returns>
        public bool StructInitialize(string zip) {
            try {
                F.Recid = 0;
                F.Seq = 0;
                F.Zip = zip;
                F.Address1 = "";
                F.Address2 = "";
                F.Address3 = "";
                F.AddressX1 = "";
                F.AddressX2 = "";
                F.AddressX3 = "";
                F.Flg1 = 0;
                F.Flg2 = 0;
                F.Flg3 = 0;
                F.Flg4 = 0;
                F.UpdateFlg = 0;
                F.UpdateFlg2 = 0;
                F.CreateDate = 0;
                F.CreateTime = 0;
                F.CreateUser = 0;
                F.UpdateDate = 0;
                F.UpdateTime = 0;
                F.UpdateUser = 0;
                // Returns false so that Get reports a miss, while F still carries the requested
                // zip and blank or zero values everywhere else.
                return (false);
            } catch (System.Exception ex) {
                Bf.Errorlog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// /文字列を個々のフィールドに変換
        /// </summary>
        /// <param name="response"></param>
        /// <returns></returns>
        public bool StringToFields(string response) {
            int ix = 0;
            try {
                string data = response;
                // Splits on tabs and takes items in field order; when the string runs out the
                // remaining fields get "" or 0, and items beyond the 21st are ignored. For
                // "0\t12\tA1" this gives Recid 0, Seq 12, Zip "A1" and defaults for the rest.
                string[] item = data.Split('\t');

                // An empty or non-numeric item in a numeric position makes Convert throw, so the
                // catch returns the logger's result instead of true; by then ix is one past the
                // failing item, since it is incremented before Convert runs.
                F.Recid = (item.Length == ix) ? (short)0 : System.Convert.ToInt16(item[ix++]);
                F.Seq = (item.Length == ix) ? (int)0 : System.Convert.ToInt32(item[ix++]);
                F.Zip = (item.Length == ix) ? "" : System.Convert.ToString(item[ix++]);
                F.Address1 = (item.Length == ix) ? "" : System.Convert.ToString(item[ix++]);
                F.Address2 = (item.Length == ix) ? "" : System.Convert.ToString(item[ix++]);
                F.Address3 = (item.Length == ix) ? "" : System.Convert.ToString(item[ix++]);
                F.AddressX1 = (item.Length == ix) ? "" : System.Convert.ToString(item[ix++]);
                F.AddressX2 = (item.Length == ix) ? "" : System.Convert.ToString(item[ix++]);
                F.AddressX3 = (item.Length == ix) ? "" : System.Convert.ToString(item[ix++]);
                F.Flg1 = (item.Length == ix) ? (short)0 : System.Convert.ToInt16(item[ix++]);
                F.Flg2 = (item.Length == ix) ? (short)0 : System.Convert.ToInt16(item[ix++]);
                F.Flg3 = (item.Length == ix) ? (short)0 : System.Convert.ToInt16(item[ix++]);
                F.Flg4 = (item.Length == ix) ? (short)0 : System.Convert.ToInt16(item[ix++]);
                F.UpdateFlg = (item.Length == ix) ? (short)0 : System.Convert.ToInt16(item[ix++]);
                F.UpdateFlg2 = (item.Length == ix) ? (short)0 : System.Convert.ToInt16(item[ix++]);
                F.CreateDate = (item.Length == ix) ? 0 : System.Convert.ToInt32(item[ix++]);
                F.CreateTime = (item.Length == ix) ? 0 : System.Convert.ToInt32(item[ix++]);
                F.CreateUser = (item.Length == ix) ? 0 : System.Convert.ToInt32(item[ix++]);
                F.UpdateDate = (item.Length == ix) ? 0 : System.Convert.ToInt32(item[ix++]);
                F.UpdateTime = (item.Length == ix) ? 0 : System.Convert.ToInt32(item[ix++]);
                F.UpdateUser = (item.Length == ix) ? 0 : System.Convert.ToInt32(item[ix++]);
                return (true);
            } catch (System.Exception ex) {
                return Bf.Errorlog(ex, "Index=" + ix.ToString());
            }
        }

        public bool Get(BData data,string zip) {
            try {
                // Single quotes in zip are doubled so the value stays inside the string literal, a
                // null zip becomes an empty one, and only rows with Recid 0 are read.
                string sql = "Select * From LAddress Where zip='" + (zip ?? "").Replace("'", "''") + "' And Recid=0";
                data.ExecuteReader(sql);
                if (data.Read()) {
                    F = DataToStruct(data);
                    GetStatus = true;
                } else {
                    // On a miss F is reset around the requested zip, and GetStatus becomes false.
                    GetStatus = StructInitialize(zip);
                }
            }catch(System.Exception ex) {
                GetStatus = Bf.Errorlog(ex);
                throw ex;
            } finally {
                // Closes the reader even when reading fails; the BData object itself is left for
                // the caller to close.
                data.dr.Close();
            }
            return GetStatus;
        }

        /// <summary>
        /// Convenience overload that creates and closes its own BData, so callers need no
        /// connection of their own.
        /// </summary>
        public bool Get(string zip) {
            try {
                BData data = new BData();
                bool ret = Get(data, zip);
                // Reached only after the inner Get returned; an exception from it is logged and
                // rethrown instead.
                data.Close();
                return (ret);
            } catch (System.Exception ex) {
                GetStatus = Bf.Errorlog(ex);
                throw ex;
            }
        }
    }
}
