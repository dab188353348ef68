/*
 * Looks up a bank and branch record in the LBank table by bank and shop codes and keeps it in the
 * public struct F. Get loads a whole row through DataToStruct and, on a miss, resets F with
 * StructInitialize while keeping the requested codes. GetName fetches only the four name columns
 * and leaves the other fields of F as they were. StringToFields fills F from a tab-separated
 * string instead. Each lookup opens and closes its own BData, so the methods need no call order,
 * but every call overwrites part or all of F.
 */
using GalviRen.Common;

namespace GalviRen.Data {
    /// <summary>
    /// クラスの概要説明です。
    /// </summary>
    public class LBank {
        /// <summary>
        /// データベース構造体
        /// </summary>
        public struct StructLBank {
            public short Recid;
            public short Bank;
            public short Shop;
            public string BankNamex;
            public string BankName;
            public string ShopNamex;
            public string ShopName;
            public string Zip;
            public string Address;
            public string Tel;
            public short TNo;
            public short Sort;
            public short Update;
            public string UpdateMemo;
            public int Filler1;
            public int Filler2;
            public string Fillerx1;
            public string Fillerx2;
            public int CreateDate;
            public int CreateTime;
            public int CreateUser;
            public int UpdateDate;
            public int UpdateTime;
            public int UpdateUser;
        };

        /// <summary>
        /// Shared record filled by Get, GetName, StructInitialize and StringToFields; callers read
        /// it right after the call that filled it.
        /// </summary>
        public StructLBank F = new StructLBank();

        /// <summary>
        /// 金融機関を取得する
        /// </summary>
        /// <param name="bank"></param>
        /// <param name="shop"></param>
        /// <returns></returns>
        public bool Get(short bank, int shop) {
            bool ret = true;
            try {
                BData data = new BData();

                // Both codes are numeric and are joined into the SQL text as digits; there is no
                // Recid filter, so the first row the reader returns is the one used.
                string sql = "Select * From LBank Where Bank=" + bank + " and Shop=" + shop;
                data.ExecuteReader(sql);
                if (data.Read()) {
                    F = DataToStruct(data);
                    ret = true;
                } else {
                    // On a miss StructInitialize keeps bank and shop in F, blanks everything else
                    // and returns false, so Get returns false.
                    ret = StructInitialize(bank, shop);
                }
                data.Close();
                return (ret);
            } catch (System.Exception ex) {
                Bf.Errorlog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Fills only Bank, Shop and the four name fields of F; address, phone, audit and other
        /// fields keep whatever an earlier call left there.
        /// </summary>
        public bool GetName(short bank, int shop) {
            bool ret = true;
            try {
                // Bank 0 with shop 0 is answered without a query: the names are cleared and the
                // result is true, unlike an unknown code, which also clears them but returns
                // false.
                if (bank == 0 && shop == 0) {
                    F.Bank = 0;
                    F.Shop = 0;
                    F.BankName = "";
                    F.ShopName = "";
                    F.BankNamex = "";
                    F.ShopNamex = "";
                    return true;
                }

                BData data = new BData();

                // Selects only the name columns, so the row is read by position below rather than
                // through DataToStruct.
                string sql = "Select BankNamex,BankName,ShopNamex,ShopName From LBank Where Bank=" + bank + " and Shop=" + shop;
                data.ExecuteReader(sql);
                if (data.Read()) {
                    F.Bank = bank;
                    // shop arrives as an int but the struct field is short, so it is narrowed
                    // here, as in StructInitialize.
                    F.Shop = (short)shop;
                    // Indexes 0 to 3 follow the order of the select list above; reordering that
                    // list requires changing these indexes too.
                    F.BankNamex = data.ToString(0);
                    F.BankName = data.ToString(1);
                    F.ShopNamex = data.ToString(2);
                    F.ShopName = data.ToString(3);
                    ret = true;
                } else {
                    // An unknown code clears the codes and names, so F shows no leftover names
                    // from an earlier lookup.
                    F.Bank = 0;
                    F.Shop = 0;
                    F.BankNamex = "";
                    F.BankName = "";
                    F.ShopNamex = "";
                    F.ShopName = "";
                    ret = false;
                }
                data.Close();
                return (ret);
            } catch (System.Exception ex) {
                Bf.Errorlog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Returns a new struct for the current reader row; the local F shadows the field, which
        /// Get assigns from the result.
        /// </summary>
        public StructLBank DataToStruct(BData data) {
            StructLBank F = new StructLBank();
            // Running column index shared by reference with the reader calls; these 24 reads must
            // stay in the column order of the LBank row, and on failure ix names the column in the
            // log.
            int ix = 0;
            try {
                F.Recid = data.ToInt16(ref ix);
                F.Bank = data.ToInt16(ref ix);
                F.Shop = data.ToInt16(ref ix);
                F.BankNamex = data.ToString(ref ix);
                F.BankName = data.ToString(ref ix);
                F.ShopNamex = data.ToString(ref ix);
                F.ShopName = data.ToString(ref ix);
                F.Zip = data.ToString(ref ix);
                F.Address = data.ToString(ref ix);
                F.Tel = data.ToString(ref ix);
                F.TNo = data.ToInt16(ref ix);
                F.Sort = data.ToInt16(ref ix);
                F.Update = data.ToInt16(ref ix);
                F.UpdateMemo = data.ToString(ref ix);
                F.Filler1 = data.ToInt32(ref ix);
                F.Filler2 = data.ToInt32(ref ix);
                F.Fillerx1 = data.ToString(ref ix);
                F.Fillerx2 = data.ToString(ref ix);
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
        /// <param name="bank"></param>
        /// <param name="shop"></param>
        /// <returns></returns>
        public bool StructInitialize(short bank, int shop) {
            try {
                F.Recid = 0;
                F.Bank = bank;
                // Keeps the requested codes, so after a miss the caller still sees which bank and
                // shop were asked for.
                F.Shop = (short)shop;
                F.BankNamex = "";
                F.BankName = "";
                F.ShopNamex = "";
                F.ShopName = "";
                F.Zip = "";
                F.Address = "";
                F.Tel = "";
                F.TNo = 0;
                F.Sort = 0;
                F.Update = 0;
                F.UpdateMemo = "";
                F.Filler1 = 0;
                F.Filler2 = 0;
                F.Fillerx1 = "";
                F.Fillerx2 = "";
                F.CreateDate = 0;
                F.CreateTime = 0;
                F.CreateUser = 0;
                F.UpdateDate = 0;
                F.UpdateTime = 0;
                F.UpdateUser = 0;
                // false marks the record as not found, and Get passes it on as its own result.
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
                // Items are taken in the order of the 24 fields; when the string runs out the
                // remaining fields become "" or 0, and extra items are ignored. For "0\t1\t2" this
                // yields Recid 0, Bank 1, Shop 2 and defaults after that.
                string[] item = data.Split('\t');

                F.Recid = (item.Length == ix) ? (short)0 : System.Convert.ToInt16(item[ix++]);
                F.Bank = (item.Length == ix) ? (short)0 : System.Convert.ToInt16(item[ix++]);
                F.Shop = (item.Length == ix) ? (short)0 : System.Convert.ToInt16(item[ix++]);
                F.BankNamex = (item.Length == ix) ? "" : System.Convert.ToString(item[ix++]);
                F.BankName = (item.Length == ix) ? "" : System.Convert.ToString(item[ix++]);
                F.ShopNamex = (item.Length == ix) ? "" : System.Convert.ToString(item[ix++]);
                F.ShopName = (item.Length == ix) ? "" : System.Convert.ToString(item[ix++]);
                F.Zip = (item.Length == ix) ? "" : System.Convert.ToString(item[ix++]);
                F.Address = (item.Length == ix) ? "" : System.Convert.ToString(item[ix++]);
                F.Tel = (item.Length == ix) ? "" : System.Convert.ToString(item[ix++]);
                F.TNo = (item.Length == ix) ? (short)0 : System.Convert.ToInt16(item[ix++]);
                F.Sort = (item.Length == ix) ? (short)0 : System.Convert.ToInt16(item[ix++]);
                F.Update = (item.Length == ix) ? (short)0 : System.Convert.ToInt16(item[ix++]);
                F.UpdateMemo = (item.Length == ix) ? "" : System.Convert.ToString(item[ix++]);
                F.Filler1 = (item.Length == ix) ? 0 : System.Convert.ToInt32(item[ix++]);
                F.Filler2 = (item.Length == ix) ? 0 : System.Convert.ToInt32(item[ix++]);
                F.Fillerx1 = (item.Length == ix) ? "" : System.Convert.ToString(item[ix++]);
                F.Fillerx2 = (item.Length == ix) ? "" : System.Convert.ToString(item[ix++]);
                F.CreateDate = (item.Length == ix) ? 0 : System.Convert.ToInt32(item[ix++]);
                F.CreateTime = (item.Length == ix) ? 0 : System.Convert.ToInt32(item[ix++]);
                F.CreateUser = (item.Length == ix) ? 0 : System.Convert.ToInt32(item[ix++]);
                F.UpdateDate = (item.Length == ix) ? 0 : System.Convert.ToInt32(item[ix++]);
                F.UpdateTime = (item.Length == ix) ? 0 : System.Convert.ToInt32(item[ix++]);
                F.UpdateUser = (item.Length == ix) ? 0 : System.Convert.ToInt32(item[ix++]);
                return (true);
            } catch (System.Exception ex) {
                // A numeric item that fails to convert, including an empty one, lands here, and
                // the method returns the logger's result; ix is then one past the failing item,
                // since it is incremented before Convert runs.
                return Bf.Errorlog(ex, "Index=" + ix.ToString());
            }
        }
    }
}
