/*
 * Maps rows of the LGoods table, keyed by company and goods code, to and from a struct, a
 * separated text line and SQL statements. Each instance holds one current record in F, and
 * GetStatus reports whether the last lookup or conversion found or built a record. Lookups either
 * query the database through BData or, once Load has filled the static array shared by every
 * instance, scan that array in memory. The array search depends on Load storing rows in Company,
 * Goods order. The SQL builders only produce statement text, and Insert, Update and Delete pass
 * that text to the caller's BData.
 */
using System;
using GalviRen.Common;

namespace GalviRen.Data
{
    /// <summary>
    /// Instance members work on the single record in F, while the static ArrayList, ArrayUsing and
    /// ArrayIndex form one memory table shared by every instance in the process.
    /// </summary>
    public class LGoods
    {
        /// <summary>
        /// Index=Dummy,Data=LGoods
        /// </summary>
        public static StructLGoods[] ArrayList;
        /// <summary>
        /// Holds the shared array; it stays false until Load has stored every row, so Get with
        /// useMemoryTable true falls back to the database before the first load, during a reload
        /// and after a load that threw.
        /// </summary>
        public static bool        ArrayUsing = false;
        /// <summary>
        /// Number of rows actually stored in ArrayList; every scan stops here rather than at the
        /// array length.
        /// </summary>
        public static int         ArrayIndex = 0;

        /// <summary>
        /// Names for the values stored in the struct's GGroup field, which is a plain short, so a
        /// comparison needs a cast such as (short)GGroup.Set.
        /// </summary>
        public enum GGroup : short
        {
            Single         = 1,
            NotSales       = 2, 
            Drink          = 3,
            /// <summary>
            /// The numbering skips 4, so a stored 4 has no name in this enum.
            /// </summary>
            Set            = 5,
            Course         = 6,
            Free           = 7,
            Discount       = 8
        }

        /// <summary>
        /// One LGoods row; the field order here matches the column order read by DataToStruct,
        /// written by InsertSQL and FieldsToString, and parsed by StringToFields, so a new column
        /// must be added at the same position in all of them.
        /// </summary>
        public struct StructLGoods
        {
            /// <summary>
            /// Lookups through Get and NextData only accept rows whose Recid is 0.
            /// </summary>
            public short  Recid;	   // Row control code
            public short  Company;	   // Company.
            public short  Goods;	   // Goods.
            public string GoodsName;
            public string GoodsName2;
            public string GoodsNamex;
            public string GoodsLang1;
            public string GoodsLang2;
            public string GoodsLang3;
            public string GoodsLang4;
            public short  Shop;	       // Shop.
            public string OnePoint;
            public short  InputStop;
            public short  GStatus;
            public short  GGroup;
            public short  GAttr;
            public short  Tani;
            public short  Print;
            public int    TFDate;
            public int    TTDate;
            public int    LimitCount;
            public short  LimitMode;
            public short  SelectMode;
            public int    NowCount;
            public int    LimitTime;
            /// <summary>
            /// Price1 to Price6 are six price slots picked by number, 1 to 6, in GetPrice and
            /// SetPrice.
            /// </summary>
            public long   Price1;
            public long   Price2;
            public long   Price3;
            public long   Price4;
            public long   Price5;
            public long   Price6;
            public short  TaxKbn;
            public short  KCal;
            public int    ReadTime;	   // Update time from POS.
            public short  Discount;
            public short  DKbn;
            public short  DPercent;
            public long   DPrice;
            public long   DLine;
            public short  DLimitCheck;
            public int    DLimitCount;
            public int    CFlg1;
            public int    CFlg2;
            public int    CFlg3;
            public int    CFlg4;
            public string Image;
            public string Memo;
            public string Color;
            /// <summary>
            /// UpdateSQL writes DHUnit, DHMoney, Stock and StockCount to the columns Filler1 to
            /// Filler4, while InsertSQL and DataToStruct address them only by position.
            /// </summary>
            public int    DHUnit;
            public int    DHMoney;
            public int    Stock;
            public int    StockCount;
            public string FillerX1;
            public string FillerX2;
            public int    CreateDate;
            public int    CreateTime;
            public int    CreateUser;
            public int    UpdateDate;
            public int    UpdateTime;
            public int    UpdateUser;
        }

        /// <summary>
        /// The current record; because StructLGoods is a struct, assigning an array entry to F
        /// copies it, so later changes to F, for example through SetPrice, do not alter the shared
        /// array.
        /// </summary>
        public StructLGoods F            = new StructLGoods();

        /// <summary>
        /// Result of the last operation on this instance: true after a found record or a successful
        /// conversion, false after StructInitialize has blanked F for a missing key.
        /// </summary>
        public bool         GetStatus    = false;
        
        public LGoods()
		{
		}

        /// <summary>
        /// Get data from PostgreSQL, MySql.
        /// </summary>
        /// <param name="data">BData class</param>
        /// <param name="company">Company Code</param>
        public bool Get(BData data, short company, short goods)
        {
            // Reads one row straight from the database through a BData that the caller owns; only
            // the reader is closed here, so the caller still has to close data itself.
            try
            {
                // The keys are shorts, so they go into the SQL as plain integers, and the filter
                // on Recid=0 keeps rows with any other Recid from being found.
                string sql = "" +
                    "Select * From LGoods" +
                    " Where Company=" + company +
                    " And Goods=" + goods +
                    " And Recid=0";
                
                // Execute mode select.
                data.ExecuteReader(sql);
                // Only the first matching row is used; if Company and Goods are unique, there is
                // at most one.
                if (data.Read())
                {
                    // DataToStruct also sets GetStatus to true, and the next line sets it again.
                    F	 = DataToStruct(data);
                    GetStatus = true;
                }
                else
                {
                    // On a miss, F is reset to a blank record carrying the requested company and
                    // goods, and the method returns false.
                    GetStatus = StructInitialize(company, goods);
                    GetStatus = false;
                }
            }
            catch(Exception e)
            {
                GetStatus = Bf.Errorlog(e);
                throw e;
            }
            finally
            {
                // Runs on success, on a miss and when an exception is rethrown, so the reader
                // opened by ExecuteReader is always closed.
                data.dr.Close();
            }
            return GetStatus;
        } 

        /// <summary>
        /// Array search used.
        /// </summary>
        /// <param name="company">Company Code</param>
        public bool Get(short company, short goods)
        {
            try
            {
                // The short form always prefers the memory table whenever Load has completed.
                return Get(company, goods, true);
            }
            catch(Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Array search used.
        /// </summary>
        /// <param name="company">Company Code</param>
        public bool Get(short company, short goods, bool useMemoryTable)
        {
            try 
            {
                // Both the static flag and the caller's choice must allow the memory table;
                // passing false forces a fresh database read even after Load.
                if (ArrayUsing == true && useMemoryTable == true)
                {
                    return GetArray(company, goods);
                }
                else
                {
                    // This path opens its own BData and closes it after the lookup, unlike the
                    // four-argument Get, which leaves closing to the caller.
                    BData data = new BData();
                    bool status = Get(data, company, goods);
                    data.Close();
                    return status;
                }
            }
            catch(Exception e)
            {
                GetStatus = Bf.Errorlog(e);
                throw e;
            }
        }

        /// <summary>
        /// Moves F to the neighbouring goods code of the same company in the memory table: mode 1
        /// finds the next higher code and mode 2 the next lower one, skipping rows with InputStop
        /// not 0 or Recid not 0; with codes 10, 20 and 30 and goods 20, mode 1 gives 30 and mode 2
        /// gives 10.
        /// </summary>
        public bool NextData(short company, short goods, int mode)
        {
            try 
            {
                // Holds the code of the last qualifying lower row seen; with the array in
                // ascending order that is the largest code below goods, despite the name.
                short MinGoods = 0;

                // Scans only the rows that Load stored and does not check ArrayUsing, so it reads
                // whatever the array holds at the time.
                for (int i = 0; i < ArrayIndex; i++)
                {
                    if (ArrayList[i].Company == company)
                    {
                        // Because the array is sorted by Company and then Goods, the first
                        // qualifying row above goods is the closest higher code, and the method
                        // returns at once.
                        if (mode == 1)
                        {
                            if (ArrayList[i].Goods > goods && ArrayList[i].InputStop == 0 &&
                                ArrayList[i].Recid == 0)
                            {
                                F           = ArrayList[i];
                                return GetStatus = true;
                            }
                        }
                        else if (mode == 2)
                        {
                            // Every qualifying lower row overwrites F, so after the loop F holds
                            // the last one, the closest lower code.
                            if (ArrayList[i].Goods < goods && ArrayList[i].InputStop == 0 &&
                                ArrayList[i].Recid == 0)
                            {
                                MinGoods = ArrayList[i].Goods;
                                F        = ArrayList[i];
                                GetStatus = true;
                            }
                        }
                    }
                }

                // A lower neighbour whose own code is 0 leaves MinGoods at 0 and is reported as
                // not found.
                if (mode == 2 && MinGoods != 0)
                {
                    return GetStatus = true;
                }
                else
                {
                    // Reached when no neighbour was found or when mode is neither 1 nor 2; F is
                    // blanked with the given keys and false is returned.
                    return GetStatus = StructInitialize(company, goods);
                }
            }
            catch(Exception e)
            {
                GetStatus = Bf.Errorlog(e);
                throw e;
            }
        }

        /// <summary>
        /// Array search used.
        /// </summary>
        /// <param name="company">Company Code</param>
        public bool GetArray(short company, short goods)
        {
            // Finds the exact company and goods pair in the memory table; unlike NextData, it does
            // not filter on Recid or InputStop.
            try 
            {
                GetStatus = true;

                #region Pattern search
                // Starts the scan at the middle row when the wanted key is not below that row's
                // key, halving the work for keys in the upper half; for example, with 10 rows the
                // scan starts at row 5.
                int minIndex = ArrayIndex / 2;
                // If the middle row's company is larger, the wanted key can only lie before it, so
                // the scan restarts from row 0; a smaller middle company keeps the middle start.
                if (ArrayList[minIndex].Company > company)
                {
                    minIndex = 0;
                }
                else if (ArrayList[minIndex].Company == company)
                {
                    if (ArrayList[minIndex].Goods > goods)
                    {
                        minIndex = 0;
                    }
                }
                // Linear scan up to ArrayIndex that returns the first row whose company and goods
                // both match.
                for (int i = minIndex; i < ArrayIndex; i++)
                {
                    if (ArrayList[i].Company == company && 
                        ArrayList[i].Goods == goods)
                    {
                        F    = ArrayList[i];
                        return GetStatus = true;
                    }
                }
                #endregion

                // No match: F becomes a blank record with the wanted keys, and GetStatus and the
                // return value are false.
                GetStatus = StructInitialize(company, goods);
            }
            catch(Exception e)
            {
                GetStatus = Bf.Errorlog(e);
                throw e;
            }
            return GetStatus;
        }

        /// <summary>
        /// Load data on memory.
        /// </summary>
		public	bool Load()
		{
            // Rebuilds the shared memory table from the whole LGoods table, so every instance sees
            // the new rows once ArrayUsing turns true again.
            BData data  = new BData();
            int size    = 0;

            try
			{
                // 初期化
                Bf.Putfile(Bf.EventType.Normal, "Memory Loading Start.(LGoods)");

                // 元データの件数を取得する
                data.ExecuteReader("Select Count(*) From LGoods");
                // The row count sizes the array exactly; the reader is closed before the same
                // BData runs the second query.
                if(data.Read())         {size    = data.ToInt32(0);}
                data.Close();
                // An empty table returns false before anything is reset, so a previously loaded
                // array and ArrayUsing stay as they were.
                if(size == 0)           {return false;}

                // 配列を初期化
                ArrayList                = new StructLGoods[size];
                // The flag is cleared before the array is filled so that Get does not scan a
                // half-loaded table, and ArrayIndex restarts at 0 to count the rows stored.
                ArrayUsing               = false;
                ArrayIndex               = 0;
                
                // 元データの読み込みとメモリテーブルへのロード
                string sql          = "Select * From LGoods Order by Company, Goods";
                // The Order by Company, Goods clause gives the sorted order that GetArray's middle
                // start and NextData's neighbour logic depend on.
                data.ExecuteReader(sql);
                while(data.Read())
                {
                    // Each row is converted with DataToStruct from column 0 and stored at the next
                    // free slot.
                    ArrayList[ArrayIndex]= DataToStruct(data);
                    ++ArrayIndex;
                }
                
                // Memory Table Loading Terminate.
                ArrayUsing               = true;
                // The log message reports ArrayIndex, the number of rows actually stored.
                Bf.Putfile(Bf.EventType.Normal, "Memory Loading Normal Terminated.(LGoods Count=" + ArrayIndex + ")");
            }
			catch(Exception e)
			{
                // A failure is logged and the method returns false, with ArrayUsing left false so
                // lookups use the database.
                Bf.Errorlog(e);
                Bf.Putfile(Bf.EventType.Error, "Memory Loading Abnormal Terminated.(LGoods)");
                GetStatus			     = false;
            }
            finally
            {
                data.Close();
            }
            // On success, GetStatus is true because DataToStruct set it for each stored row.
            return GetStatus;
		}

        /// <summary>
        /// Convert from Db data to Struct.
        /// </summary>
        /// <param name="data">BData</param>
        public StructLGoods DataToStruct(BData data)
        {
            // Starts reading at the first column, which suits a plain Select * From LGoods.
            int cx = 0;
            return DataToStruct(data, ref cx);
        }

        /// <summary>
        /// Convert from Db data to Struct.
        /// </summary>
        /// <param name="data">BData</param>
        public StructLGoods DataToStruct(BData data, ref int cx)
        {
            // The ref cx lets a caller start at a later column and learn afterwards where the
            // LGoods columns ended; each BData read takes the column at cx and moves cx on.
            StructLGoods f = new StructLGoods();
            try 
            {
                // The reads must follow the table's column order exactly, because Select * returns
                // columns by position.
                f.Recid        = data.ToInt16(ref cx);           // Row control code
                f.Company      = data.ToInt16(ref cx);           // Company.
                f.Goods        = data.ToInt16(ref cx);           // Goods.
                // The name and language fields pass through Bf.CharPack with false; OnePoint,
                // Image, Memo, Color and the FillerX strings are stored as read.
                f.GoodsName    = Bf.CharPack(data.ToString(ref cx), false);
                f.GoodsName2   = Bf.CharPack(data.ToString(ref cx), false);
                f.GoodsNamex   = Bf.CharPack(data.ToString(ref cx), false);
                f.GoodsLang1   = Bf.CharPack(data.ToString(ref cx), false);
                f.GoodsLang2   = Bf.CharPack(data.ToString(ref cx), false);
                f.GoodsLang3   = Bf.CharPack(data.ToString(ref cx), false);
                f.GoodsLang4   = Bf.CharPack(data.ToString(ref cx), false);
                f.Shop         = data.ToInt16(ref cx);           // Shop.
                f.OnePoint     = data.ToString(ref cx);
                f.InputStop    = data.ToInt16(ref cx);
                f.GStatus      = data.ToInt16(ref cx);
                f.GGroup       = data.ToInt16(ref cx);
                f.GAttr        = data.ToInt16(ref cx);
                f.Tani         = data.ToInt16(ref cx);
                f.Print        = data.ToInt16(ref cx);
                f.TFDate       = data.ToInt32(ref cx);
                f.TTDate       = data.ToInt32(ref cx);
                f.LimitCount   = data.ToInt32(ref cx);
                f.LimitMode    = data.ToInt16(ref cx);
                f.SelectMode   = data.ToInt16(ref cx);
                f.NowCount     = data.ToInt32(ref cx);
                f.LimitTime    = data.ToInt32(ref cx);
                f.Price1       = data.ToInt64(ref cx);
                f.Price2       = data.ToInt64(ref cx);
                f.Price3       = data.ToInt64(ref cx);
                f.Price4       = data.ToInt64(ref cx);
                f.Price5       = data.ToInt64(ref cx);
                f.Price6       = data.ToInt64(ref cx);
                f.TaxKbn       = data.ToInt16(ref cx);
                f.KCal         = data.ToInt16(ref cx);
                f.ReadTime     = data.ToInt32(ref cx);           // Update time from POS.
                f.Discount     = data.ToInt16(ref cx);
                f.DKbn         = data.ToInt16(ref cx);
                f.DPercent     = data.ToInt16(ref cx);
                f.DPrice       = data.ToInt64(ref cx);
                f.DLine        = data.ToInt64(ref cx);
                f.DLimitCheck  = data.ToInt16(ref cx);
                f.DLimitCount  = data.ToInt32(ref cx);
                f.CFlg1        = data.ToInt32(ref cx);
                f.CFlg2        = data.ToInt32(ref cx);
                f.CFlg3        = data.ToInt32(ref cx);
                f.CFlg4        = data.ToInt32(ref cx);
                f.Image        = data.ToString(ref cx);
                f.Memo         = data.ToString(ref cx);
                f.Color        = data.ToString(ref cx);
                f.DHUnit       = data.ToInt32(ref cx);
                f.DHMoney      = data.ToInt32(ref cx);
                f.Stock        = data.ToInt32(ref cx);
                f.StockCount   = data.ToInt32(ref cx);
                f.FillerX1     = data.ToString(ref cx);
                f.FillerX2     = data.ToString(ref cx);
                f.CreateDate   = data.ToInt32(ref cx);
                f.CreateTime   = data.ToInt32(ref cx);
                f.CreateUser   = data.ToInt32(ref cx);
                f.UpdateDate   = data.ToInt32(ref cx);
                f.UpdateTime   = data.ToInt32(ref cx);
                f.UpdateUser   = data.ToInt32(ref cx);

                GetStatus = true;
            }
            catch (Exception e)
            {
                // The log message names the column at cx when the conversion failed, which points
                // to the field whose type or position no longer matches.
                GetStatus = Bf.Errorlog(e, "Data Fields=" + data.dr.GetName(cx) + ".Index=" + cx);
                throw e;
            }

            return f;
        }

        /// <summary>
        /// String analize to Struct data.
        /// </summary>
        /// <param name="response">String data</param>
        public StructLGoods StringToFields(String response, ref int cx)
        {
            StructLGoods f = new StructLGoods();
            try
            {
                // Splits on tab characters; each field takes the next piece and moves cx on, and
                // once cx equals the number of pieces every remaining field gets 0 or "".
                string[]  s = response.Split('\t');
                // For example, "0\t1\t5" gives Recid 0, Company 1 and Goods 5, and every later
                // field its default; a piece that is not a number makes Convert throw, which is
                // logged with the index and rethrown.
                f.Recid         = ((s.Length == cx) ? (short)0 : Convert.ToInt16(s[cx++]));             // Row control code
                f.Company       = ((s.Length == cx) ? (short)0 : Convert.ToInt16(s[cx++]));
                f.Goods         = ((s.Length == cx) ? (short)0 : Convert.ToInt16(s[cx++]));
                f.GoodsName     = ((s.Length == cx) ? ""       :         s[cx++]);
                f.GoodsName2    = ((s.Length == cx) ? ""       :         s[cx++]);
                f.GoodsNamex    = ((s.Length == cx) ? ""       :         s[cx++]);
                f.GoodsLang1    = ((s.Length == cx) ? ""       :         s[cx++]);
                f.GoodsLang2    = ((s.Length == cx) ? ""       :         s[cx++]);
                f.GoodsLang3    = ((s.Length == cx) ? ""       :         s[cx++]);
                f.GoodsLang4    = ((s.Length == cx) ? ""       :         s[cx++]);
                f.Shop          = ((s.Length == cx) ? (short)0 : Convert.ToInt16(s[cx++]));
                f.OnePoint      = ((s.Length == cx) ? ""       :         s[cx++]);
                f.InputStop     = ((s.Length == cx) ? (short)0 : Convert.ToInt16(s[cx++]));
                f.GStatus       = ((s.Length == cx) ? (short)0 : Convert.ToInt16(s[cx++]));
                f.GGroup        = ((s.Length == cx) ? (short)0 : Convert.ToInt16(s[cx++]));
                f.GAttr         = ((s.Length == cx) ? (short)0 : Convert.ToInt16(s[cx++]));
                f.Tani          = ((s.Length == cx) ? (short)0 : Convert.ToInt16(s[cx++]));
                f.Print         = ((s.Length == cx) ? (short)0 : Convert.ToInt16(s[cx++]));
                f.TFDate        = ((s.Length == cx) ? 0        : Convert.ToInt32(s[cx++]));
                f.TTDate        = ((s.Length == cx) ? 0        : Convert.ToInt32(s[cx++]));
                f.LimitCount    = ((s.Length == cx) ? 0        : Convert.ToInt32(s[cx++]));
                f.LimitMode     = ((s.Length == cx) ? (short)0 : Convert.ToInt16(s[cx++]));
                f.SelectMode    = ((s.Length == cx) ? (short)0 : Convert.ToInt16(s[cx++]));
                f.NowCount      = ((s.Length == cx) ? 0        : Convert.ToInt32(s[cx++]));
                f.LimitTime     = ((s.Length == cx) ? 0        : Convert.ToInt32(s[cx++]));
                f.Price1        = ((s.Length == cx) ? 0        : Convert.ToInt64(s[cx++]));
                f.Price2        = ((s.Length == cx) ? 0        : Convert.ToInt64(s[cx++]));
                f.Price3        = ((s.Length == cx) ? 0        : Convert.ToInt64(s[cx++]));
                f.Price4        = ((s.Length == cx) ? 0        : Convert.ToInt64(s[cx++]));
                f.Price5        = ((s.Length == cx) ? 0        : Convert.ToInt64(s[cx++]));
                f.Price6        = ((s.Length == cx) ? 0        : Convert.ToInt64(s[cx++]));
                f.TaxKbn        = ((s.Length == cx) ? (short)0 : Convert.ToInt16(s[cx++]));
                f.KCal          = ((s.Length == cx) ? (short)0 : Convert.ToInt16(s[cx++]));
                f.ReadTime      = ((s.Length == cx) ? 0        : Convert.ToInt32(s[cx++]));
                f.Discount      = ((s.Length == cx) ? (short)0 : Convert.ToInt16(s[cx++]));
                f.DKbn          = ((s.Length == cx) ? (short)0 : Convert.ToInt16(s[cx++]));
                f.DPercent      = ((s.Length == cx) ? (short)0 : Convert.ToInt16(s[cx++]));
                f.DPrice        = ((s.Length == cx) ? 0        : Convert.ToInt64(s[cx++]));
                f.DLine         = ((s.Length == cx) ? 0        : Convert.ToInt64(s[cx++]));
                f.DLimitCheck   = ((s.Length == cx) ? (short)0 : Convert.ToInt16(s[cx++]));
                f.DLimitCount   = ((s.Length == cx) ? 0        : Convert.ToInt32(s[cx++]));
                f.CFlg1         = ((s.Length == cx) ? 0        : Convert.ToInt32(s[cx++]));
                f.CFlg2         = ((s.Length == cx) ? 0        : Convert.ToInt32(s[cx++]));
                f.CFlg3         = ((s.Length == cx) ? 0        : Convert.ToInt32(s[cx++]));
                f.CFlg4         = ((s.Length == cx) ? 0        : Convert.ToInt32(s[cx++]));
                f.Image         = ((s.Length == cx) ? ""       :         s[cx++]);
                f.Memo          = ((s.Length == cx) ? ""       :         s[cx++]);
                f.Color         = ((s.Length == cx) ? ""       :         s[cx++]);
                f.DHUnit        = ((s.Length == cx) ? 0        : Convert.ToInt32(s[cx++]));
                f.DHMoney       = ((s.Length == cx) ? 0        : Convert.ToInt32(s[cx++]));
                f.Stock         = ((s.Length == cx) ? 0        : Convert.ToInt32(s[cx++]));
                f.StockCount    = ((s.Length == cx) ? 0        : Convert.ToInt32(s[cx++]));
                f.FillerX1      = ((s.Length == cx) ? ""       :         s[cx++]);
                f.FillerX2      = ((s.Length == cx) ? ""       :         s[cx++]);
                f.CreateDate    = ((s.Length == cx) ? 0        : Convert.ToInt32(s[cx++]));
                f.CreateTime    = ((s.Length == cx) ? 0        : Convert.ToInt32(s[cx++]));
                f.CreateUser    = ((s.Length == cx) ? 0        : Convert.ToInt32(s[cx++]));
                f.UpdateDate    = ((s.Length == cx) ? 0        : Convert.ToInt32(s[cx++]));
                f.UpdateTime    = ((s.Length == cx) ? 0        : Convert.ToInt32(s[cx++]));
                f.UpdateUser    = ((s.Length == cx) ? 0        : Convert.ToInt32(s[cx++]));

                // Only reached when all fields were assigned without an exception.
                GetStatus = true;
            }
            catch (Exception e)
            {
                GetStatus = Bf.Errorlog(e, "Index=" + cx);
                throw e;
            }
            
            return f;
        }

        public bool StringToFields(String response)
        {
            try
            {
                // Parses from the first piece, replaces F with the result and returns GetStatus,
                // which the parse has set to true.
                int cx = 0;
                F = StringToFields(response, ref cx);

                return GetStatus;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Convert from Struct data to string.
        /// </summary>
        /// <param name="fields">StructLGoods</param>
        public System.Text.StringBuilder FieldsToString(StructLGoods fields)
        {
            // Writes the same fields, in the same order, that StringToFields reads, each followed
            // by Global.SplitChar, including the last one.
            System.Text.StringBuilder buf = new System.Text.StringBuilder("");
            try
            {
                buf.Append(fields.Recid         + Global.SplitChar);
                buf.Append(fields.Company       + Global.SplitChar);
                buf.Append(fields.Goods         + Global.SplitChar);
                // Text fields are appended as they are, so a text value that contains the
                // separator would shift every later field when the line is split again.
                buf.Append(fields.GoodsName     + Global.SplitChar);
                buf.Append(fields.GoodsName2    + Global.SplitChar);
                buf.Append(fields.GoodsNamex    + Global.SplitChar);
                buf.Append(fields.GoodsLang1    + Global.SplitChar);
                buf.Append(fields.GoodsLang2    + Global.SplitChar);
                buf.Append(fields.GoodsLang3    + Global.SplitChar);
                buf.Append(fields.GoodsLang4    + Global.SplitChar);
                buf.Append(fields.Shop          + Global.SplitChar);
                buf.Append(fields.OnePoint      + Global.SplitChar);
                buf.Append(fields.InputStop     + Global.SplitChar);
                buf.Append(fields.GStatus       + Global.SplitChar);
                buf.Append(fields.GGroup        + Global.SplitChar);
                buf.Append(fields.GAttr         + Global.SplitChar);
                buf.Append(fields.Tani          + Global.SplitChar);
                buf.Append(fields.Print         + Global.SplitChar);
                buf.Append(fields.TFDate        + Global.SplitChar);
                buf.Append(fields.TTDate        + Global.SplitChar);
                buf.Append(fields.LimitCount    + Global.SplitChar);
                buf.Append(fields.LimitMode     + Global.SplitChar);
                buf.Append(fields.SelectMode    + Global.SplitChar);
                buf.Append(fields.NowCount      + Global.SplitChar);
                buf.Append(fields.LimitTime     + Global.SplitChar);
                buf.Append(fields.Price1        + Global.SplitChar);
                buf.Append(fields.Price2        + Global.SplitChar);
                buf.Append(fields.Price3        + Global.SplitChar);
                buf.Append(fields.Price4        + Global.SplitChar);
                buf.Append(fields.Price5        + Global.SplitChar);
                buf.Append(fields.Price6        + Global.SplitChar);
                buf.Append(fields.TaxKbn        + Global.SplitChar);
                buf.Append(fields.KCal          + Global.SplitChar);
                buf.Append(fields.ReadTime      + Global.SplitChar);
                buf.Append(fields.Discount      + Global.SplitChar);
                buf.Append(fields.DKbn          + Global.SplitChar);
                buf.Append(fields.DPercent      + Global.SplitChar);
                buf.Append(fields.DPrice        + Global.SplitChar);
                buf.Append(fields.DLine         + Global.SplitChar);
                buf.Append(fields.DLimitCheck   + Global.SplitChar);
                buf.Append(fields.DLimitCount   + Global.SplitChar);
                buf.Append(fields.CFlg1         + Global.SplitChar);
                buf.Append(fields.CFlg2         + Global.SplitChar);
                buf.Append(fields.CFlg3         + Global.SplitChar);
                buf.Append(fields.CFlg4         + Global.SplitChar);
                buf.Append(fields.Image         + Global.SplitChar);
                buf.Append(fields.Memo          + Global.SplitChar);
                buf.Append(fields.Color         + Global.SplitChar);
                buf.Append(fields.DHUnit        + Global.SplitChar);
                buf.Append(fields.DHMoney       + Global.SplitChar);
                buf.Append(fields.Stock         + Global.SplitChar);
                buf.Append(fields.StockCount    + Global.SplitChar);
                buf.Append(fields.FillerX1      + Global.SplitChar);
                buf.Append(fields.FillerX2      + Global.SplitChar);
                buf.Append(fields.CreateDate    + Global.SplitChar);
                buf.Append(fields.CreateTime    + Global.SplitChar);
                buf.Append(fields.CreateUser    + Global.SplitChar);
                buf.Append(fields.UpdateDate    + Global.SplitChar);
                buf.Append(fields.UpdateTime    + Global.SplitChar);
                buf.Append(fields.UpdateUser    + Global.SplitChar);

                return buf;
            }
            catch(Exception e)
            {
                GetStatus = Bf.Errorlog(e);
                throw e;
            }
        }

        public System.Text.StringBuilder FieldsToString()
        {
            // Serialises the current record F.
            return FieldsToString(F);
        }

        #region リコード初期化
        /// <summary>
        /// structを初期化する
        /// </summary>
        public bool StructInitialize(short company, short goods)
        {
            // Blanks the current record but keeps the requested keys, so after a miss a caller can
            // still see which company and goods was asked for.
            try
            {
                F.Recid             = 0;               // Row control code
                // Company and Goods keep the requested keys, while every other field is set to 0
                // or an empty string.
                F.Company           = company;
                F.Goods             = goods;
                F.GoodsName         = "";
                F.GoodsName2        = "";
                F.GoodsNamex        = "";
                F.GoodsLang1        = "";
                F.GoodsLang2        = "";
                F.GoodsLang3        = "";
                F.GoodsLang4        = "";
                F.Shop              = 0;
                F.OnePoint          = "";
                F.InputStop         = 0;
                F.GStatus           = 0;
                F.GGroup            = 0;
                F.GAttr             = 0;
                F.Tani              = 0;
                F.Print             = 0;
                F.TFDate            = 0;
                F.TTDate            = 0;
                F.LimitCount        = 0;
                F.LimitMode         = 0;
                F.SelectMode        = 0;
                F.NowCount          = 0;
                F.LimitTime         = 0;
                F.Price1            = 0;
                F.Price2            = 0;
                F.Price3            = 0;
                F.Price4            = 0;
                F.Price5            = 0;
                F.Price6            = 0;
                F.TaxKbn            = 0;
                F.KCal              = 0;
                F.ReadTime          = 0;
                F.Discount          = 0;
                F.DKbn              = 0;
                F.DPercent          = 0;
                F.DPrice            = 0;
                F.DLine             = 0;
                F.DLimitCheck       = 0;
                F.DLimitCount       = 0;
                F.CFlg1             = 0;
                F.CFlg2             = 0;
                F.CFlg3             = 0;
                F.CFlg4             = 0;
                F.Image             = "";
                F.Memo              = "";
                F.Color             = "";
                F.DHUnit            = 0;
                F.DHMoney           = 0;
                F.Stock             = 0;
                F.StockCount        = 0;
                F.FillerX1          = "";
                F.FillerX2          = "";
                F.CreateDate        = 0;
                F.CreateTime        = 0;
                F.CreateUser        = 0;
                F.UpdateDate        = 0;
                F.UpdateTime        = 0;
                F.UpdateUser        = 0;
                // Sets GetStatus and returns false, letting callers write return GetStatus =
                // StructInitialize(...) to report a miss in one step.
                return GetStatus = false;
            }
            catch(Exception e)
            {
                GetStatus = Bf.Errorlog(e);
                throw e;
            }
        }
		#endregion

        /// <summary>
        /// Insert data.
        /// </summary>
        /// <param name="data">BData</param>
        /// <returns>true:normal,false:abnormal</returns>
        public bool Insert(BData data, StructLGoods fields)
        {
            try
            {
                // Returns BData.Execute's result; exceptions are logged with the word Insert and
                // rethrown to the caller.
                if (!data.Execute(InsertSQL(fields).ToString()))
                    return false;
                else
                    return true;
            }
            catch(Exception e)
            {
                GetStatus = Bf.Errorlog(e, "Insert");
                throw e;
            }
        }

        /// <summary>
        /// SQl insert data.
        /// </summary>
        /// <param name="fields">StructLGoods</param>
        public System.Text.StringBuilder InsertSQL(StructLGoods fields)
        {
            System.Text.StringBuilder buf = new System.Text.StringBuilder("");
            try
            {
                // Uses a Values list without column names, so the values must follow the table's
                // column order exactly.
                buf.Append("Insert into LGoods Values (");
                buf.Append(" " + fields.Recid);
                buf.Append("," + fields.Company);
                buf.Append("," + fields.Goods);
                // Text values are wrapped in single quotes after SqlText doubles any quote inside
                // them, so Tea's becomes 'Tea''s'.
                buf.Append(",'" + SqlText(fields.GoodsName) + "'");
                buf.Append(",'" + SqlText(fields.GoodsName2) + "'");
                buf.Append(",'" + SqlText(fields.GoodsNamex) + "'");
                buf.Append(",'" + SqlText(fields.GoodsLang1) + "'");
                buf.Append(",'" + SqlText(fields.GoodsLang2) + "'");
                buf.Append(",'" + SqlText(fields.GoodsLang3) + "'");
                buf.Append(",'" + SqlText(fields.GoodsLang4) + "'");
                buf.Append("," + fields.Shop);
                buf.Append(",'" + SqlText(fields.OnePoint) + "'");
                buf.Append("," + fields.InputStop);
                buf.Append("," + fields.GStatus);
                buf.Append("," + fields.GGroup);
                buf.Append("," + fields.GAttr);
                buf.Append("," + fields.Tani);
                buf.Append("," + fields.Print);
                buf.Append("," + fields.TFDate);
                buf.Append("," + fields.TTDate);
                buf.Append("," + fields.LimitCount);
                buf.Append("," + fields.LimitMode);
                buf.Append("," + fields.SelectMode);
                buf.Append("," + fields.NowCount);
                buf.Append("," + fields.LimitTime);
                buf.Append("," + fields.Price1);
                buf.Append("," + fields.Price2);
                buf.Append("," + fields.Price3);
                buf.Append("," + fields.Price4);
                buf.Append("," + fields.Price5);
                buf.Append("," + fields.Price6);
                buf.Append("," + fields.TaxKbn);
                buf.Append("," + fields.KCal);
                buf.Append("," + fields.ReadTime);
                buf.Append("," + fields.Discount);
                buf.Append("," + fields.DKbn);
                buf.Append("," + fields.DPercent);
                buf.Append("," + fields.DPrice);
                buf.Append("," + fields.DLine);
                buf.Append("," + fields.DLimitCheck);
                buf.Append("," + fields.DLimitCount);
                buf.Append("," + fields.CFlg1);
                buf.Append("," + fields.CFlg2);
                buf.Append("," + fields.CFlg3);
                buf.Append("," + fields.CFlg4);
                buf.Append(",'" + SqlText(fields.Image) + "'");
                buf.Append(",'" + SqlText(fields.Memo) + "'");
                buf.Append(",'" + SqlText(fields.Color) + "'");
                buf.Append("," + fields.DHUnit);
                buf.Append("," + fields.DHMoney);
                buf.Append("," + fields.Stock);
                buf.Append("," + fields.StockCount);
                buf.Append(",'" + SqlText(fields.FillerX1) + "'");
                buf.Append(",'" + SqlText(fields.FillerX2) + "'");
                buf.Append("," + fields.CreateDate);
                buf.Append("," + fields.CreateTime);
                buf.Append("," + fields.CreateUser);
                buf.Append("," + fields.UpdateDate);
                buf.Append("," + fields.UpdateTime);
                buf.Append("," + fields.UpdateUser);
                // The finished statement is returned as a StringBuilder; nothing is executed here.
                buf.Append(")");

                return buf;
            }
            catch(Exception e)
            {
                GetStatus = Bf.Errorlog(e, "SQL=" + buf);
                throw e;
            }
        }

        /// <summary>
        /// Update data.
        /// </summary>
        /// <param name="data">BData</param>
        /// <returns>true:normal,false:abnormal</returns>
        public bool Update(BData data, StructLGoods fields)
        {
            try
            {
                // Passing 0 as goods builds an update that leaves the Goods column alone and finds
                // the row by fields.Goods.
                if (!data.Execute(UpdateSQL(fields, 0).ToString()))
                    return false;
                else
                    return true;
            }
            catch(Exception e)
            {
                Bf.Errorlog(e, "Update");
                throw e;
            }
        }

        /// <summary>
        /// Update data.
        /// </summary>
        /// <param name="data">BData</param>
        /// <param name="fields">Struct</param>
        /// <param name="goods">PK key goods</param>
        /// <returns>true:normal,false:abnormal</returns>
        public bool Update(BData data, StructLGoods fields, short goods)
        {
            try
            {
                // A non-zero goods is the existing key of the row, which lets the row be moved to
                // the new code held in fields.Goods.
                if (!data.Execute(UpdateSQL(fields, goods).ToString()))
                    return false;
                else
                    return true;
            }
            catch(Exception e)
            {
                Bf.Errorlog(e, "Update");
                throw e;
            }
        }

        /// <summary>
        /// Sql update data.
        /// </summary>
        /// <param name="fields">StructLGoods</param>
        public System.Text.StringBuilder UpdateSQL(StructLGoods fields, short goods)
        {
            System.Text.StringBuilder buf = new System.Text.StringBuilder("");
            try
            {
                // Every column except Company is written, so the caller must pass a complete
                // record, not only the changed fields.
                buf.Append("Update LGoods Set");
                buf.Append(" LGoods.Recid=" + fields.Recid);
                // Goods is rewritten only when an old key is supplied; for example, goods 5 with
                // fields.Goods 8 gives Set LGoods.Goods=8 ... Where ... LGoods.Goods=5.
                if (goods != 0)
                {
                    buf.Append(",LGoods.Goods=" + fields.Goods);
                }
                buf.Append(",LGoods.GoodsName='" + SqlText(fields.GoodsName) + "'");
                buf.Append(",LGoods.GoodsName2='" + SqlText(fields.GoodsName2) + "'");
                // The column is written as GoodsNameX here, while the struct field is GoodsNamex.
                buf.Append(",LGoods.GoodsNameX='" + SqlText(fields.GoodsNamex) + "'");
                buf.Append(",LGoods.GoodsLang1='" + SqlText(fields.GoodsLang1) + "'");
                buf.Append(",LGoods.GoodsLang2='" + SqlText(fields.GoodsLang2) + "'");
                buf.Append(",LGoods.GoodsLang3='" + SqlText(fields.GoodsLang3) + "'");
                buf.Append(",LGoods.GoodsLang4='" + SqlText(fields.GoodsLang4) + "'");
                buf.Append(",LGoods.Shop=" + fields.Shop);
                buf.Append(",LGoods.OnePoint='" + SqlText(fields.OnePoint) + "'");
                buf.Append(",LGoods.InputStop=" + fields.InputStop);
                buf.Append(",LGoods.GStatus=" + fields.GStatus);
                buf.Append(",LGoods.GGroup=" + fields.GGroup);
                buf.Append(",LGoods.GAttr=" + fields.GAttr);
                buf.Append(",LGoods.Tani=" + fields.Tani);
                buf.Append(",LGoods.Print=" + fields.Print);
                buf.Append(",LGoods.TFDate=" + fields.TFDate);
                buf.Append(",LGoods.TTDate=" + fields.TTDate);
                buf.Append(",LGoods.LimitCount=" + fields.LimitCount);
                buf.Append(",LGoods.LimitMode=" + fields.LimitMode);
                buf.Append(",LGoods.SelectMode=" + fields.SelectMode);
                buf.Append(",LGoods.NowCount=" + fields.NowCount);
                buf.Append(",LGoods.LimitTime=" + fields.LimitTime);
                buf.Append(",LGoods.Price1=" + fields.Price1);
                buf.Append(",LGoods.Price2=" + fields.Price2);
                buf.Append(",LGoods.Price3=" + fields.Price3);
                buf.Append(",LGoods.Price4=" + fields.Price4);
                buf.Append(",LGoods.Price5=" + fields.Price5);
                buf.Append(",LGoods.Price6=" + fields.Price6);
                buf.Append(",LGoods.TaxKbn=" + fields.TaxKbn);
                buf.Append(",LGoods.KCal=" + fields.KCal);
                buf.Append(",LGoods.ReadTime=" + fields.ReadTime);
                buf.Append(",LGoods.Discount=" + fields.Discount);
                buf.Append(",LGoods.DKbn=" + fields.DKbn);
                buf.Append(",LGoods.DPercent=" + fields.DPercent);
                buf.Append(",LGoods.DPrice=" + fields.DPrice);
                buf.Append(",LGoods.DLine=" + fields.DLine);
                buf.Append(",LGoods.DLimitCheck=" + fields.DLimitCheck);
                buf.Append(",LGoods.DLimitCount=" + fields.DLimitCount);
                buf.Append(",LGoods.CFlg1=" + fields.CFlg1);
                buf.Append(",LGoods.CFlg2=" + fields.CFlg2);
                buf.Append(",LGoods.CFlg3=" + fields.CFlg3);
                buf.Append(",LGoods.CFlg4=" + fields.CFlg4);
                buf.Append(",LGoods.Image='" + SqlText(fields.Image) + "'");
                buf.Append(",LGoods.Memo='" + SqlText(fields.Memo) + "'");
                buf.Append(",LGoods.Color='" + SqlText(fields.Color) + "'");
                // These four struct fields go to columns named Filler1 to Filler4.
                buf.Append(",LGoods.Filler1=" + fields.DHUnit);
                buf.Append(",LGoods.Filler2=" + fields.DHMoney);
                buf.Append(",LGoods.Filler3=" + fields.Stock);
                buf.Append(",LGoods.Filler4=" + fields.StockCount);
                buf.Append(",LGoods.FillerX1='" + SqlText(fields.FillerX1) + "'");
                buf.Append(",LGoods.FillerX2='" + SqlText(fields.FillerX2) + "'");
                buf.Append(",LGoods.CreateDate=" + fields.CreateDate);
                buf.Append(",LGoods.CreateTime=" + fields.CreateTime);
                buf.Append(",LGoods.CreateUser=" + fields.CreateUser);
                buf.Append(",LGoods.UpdateDate=" + fields.UpdateDate);
                buf.Append(",LGoods.UpdateTime=" + fields.UpdateTime);
                buf.Append(",LGoods.UpdateUser=" + fields.UpdateUser);
                buf.Append(" Where LGoods.Company=" + fields.Company);
                // The row is found by fields.Company together with fields.Goods, or with the old
                // key goods when one was given.
                if (goods == 0)
                {
                    buf.Append("   And LGoods.Goods=" + fields.Goods);
                }
                else
                {
                    buf.Append("   And LGoods.Goods=" + goods);
                }
                return buf;
            }
            catch(Exception e)
            {
                Bf.Errorlog(e, "SQL=" + buf);
                throw e;
            }
        }

        /// <summary>
        /// Delete data.
        /// </summary>
        /// <param name="data">BData</param>
        /// <param name="mode">0:Delete
        ///                    1:Terminate statement(No delete)</param>
        /// <returns>true:normal,false:abnormal</returns>
        public bool Delete(BData data, StructLGoods fields, int mode)
        {
            try
            {
                if (!data.Execute(DeleteSQL(fields, mode).ToString()))
                    return false;
                else
                    return true;
            }
            catch(Exception e)
            {
                GetStatus = Bf.Errorlog(e);
                throw e;
            }
        }

        /// <summary>
        /// Sql delete data.
        /// </summary>
        /// <param name="fields">StructLGoods</param>
        public System.Text.StringBuilder DeleteSQL(StructLGoods fields, int mode)
        {
            System.Text.StringBuilder buf = new System.Text.StringBuilder("");
            try
            {
                // Only builds the text; Delete runs it through BData.Execute.
                buf.Append("Delete From LGoods");
                // Only mode 0 adds the key filter; any other mode returns Delete From LGoods with
                // no Where clause, which removes every row of the table when it runs.
                if (mode == 0)
                {
                    buf.Append(" Where LGoods.Company=" + fields.Company);
                    buf.Append("   And LGoods.Goods=" + fields.Goods);
                }
                return buf;
            }
            catch(Exception e)
            {
                Bf.Errorlog(e, "SQL=" + buf);
                throw e;
            }
        }

        /// <summary>
        /// Text value as the body of an SQL string literal.
        /// </summary>
        private static string SqlText(string value)
        {
            // Turns null into an empty string and doubles each single quote so the value can sit
            // inside a quoted SQL literal.
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// Goods price by specifix time
        /// </summary>
        /// <param name="timeKbn">time kbn</param>
        /// <param name="zeroCheck">Quote range(zero is do not allow)</param>
        public long GetPrice(short timeKbn, bool zeroCheck)
        {
            try
            {
                long ret = 0;
                // timeKbn 1 to 6 picks Price1 to Price6 of the current record F; any other value
                // falls through and returns 0.
                switch(timeKbn)
                {
                    case 1: ret = F.Price1; break;
                    case 2: ret = F.Price2; break;
                    case 3: ret = F.Price3; break;
                    case 4: ret = F.Price4; break;
                    case 5: ret = F.Price5; break;
                    case 6: ret = F.Price6; break;
                }
                return ret;
            }
            catch(Exception e)
            {
                Bf.Errorlog(e, "GetPrice");
                throw e;
            }
        }

        /// <summary>
        /// Goods price by specifix time
        /// </summary>
        /// <param name="timeKbn">time kbn</param>
        /// <param name="price">Price</param>
        public void SetPrice(short timeKbn, long price)
        {
            try
            {
                // timeKbn 1 to 6 sets Price1 to Price6 of F only, not the shared array entry F was
                // copied from; any other value changes nothing.
                switch(timeKbn)
                {
                    case 1: F.Price1 = price; break;
                    case 2: F.Price2 = price; break;
                    case 3: F.Price3 = price; break;
                    case 4: F.Price4 = price; break;
                    case 5: F.Price5 = price; break;
                    case 6: F.Price6 = price; break;
                }
            }
            catch(Exception e)
            {
                Bf.Errorlog(e, "SetPrice");
                throw e;
            }
        }
    }
}
