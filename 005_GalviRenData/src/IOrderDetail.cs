/*
 * Maps one order-detail row between three forms: the public struct held in F, a database row read
 * through BData, and a delimited text line. Get builds a Select filtered on a five-part key and
 * reads the first row into F through DataToStruct. When no row exists, it fills F with the key and
 * zero values through StructInitialize instead. InsertSQL, UpdateSQL and DeleteSQL build SQL text
 * from a struct, which the Insert, Update and Delete methods pass to BData.Execute. DataToStruct,
 * both StringToFields overloads, FieldsToString, InsertSQL and StructInitialize walk the 60 fields
 * in struct order, so adding or moving a column means changing each of them together. GetStatus is
 * shared state that most methods overwrite.
 */
using System;

namespace GalviRen.Data
{
    /// <summary>
    /// Holds one current record in F and a table name chosen at construction, and every SQL string
    /// it builds targets that name. Catch blocks hand the exception to Bf.Errorlog and rethrow it,
    /// except in the two DispOrderNo methods, which return an empty string instead.
    /// </summary>
    public class IOrderDetail
    {
        /// <summary>
        /// One row of the order-detail table as 60 public fields. Because it is a struct, assigning
        /// it or passing it to Insert, Update or Delete copies every field, so later changes to F
        /// do not alter a value already handed to one of those calls.
        /// </summary>
        public struct StructIOrderDetail
        {
            /// <summary>
            /// Recid is read, parsed, inserted and updated like any other column; nothing here
            /// generates or increments it, so callers set it themselves before Insert.
            /// </summary>
            public Int16 Recid;                                                         //01Recid
            /// <summary>
            /// Company, Shop, OrderNo, OrderNo2 and OrderNo3 together form the key that Get,
            /// UpdateSQL and DeleteSQL put in their Where clause. UpdateSQL never assigns them, so
            /// changing a key field in the struct moves the Where target instead of renaming the
            /// row.
            /// </summary>
            public Int16 Company;                                                       //02会社
            public Int16 Shop;                                                          //03店
            public int OrderNo;                                                         //04伝票番号
            public Int16 OrderNo2;                                                      //05伝票番号２
            public Int16 OrderNo3;                                                      //06伝票番号３
            public Int16 DStatus;                                                       //07ステータス
            public Int16 DMedia;                                                        //08媒体Flag
            public int DDate;                                                           //09売上日付
            public int DTime;                                                           //10売上時刻
            public Int64 DDateTime;                                                     //11日時
            public int DUser;                                                           //12係員
            public Int16 DGoods;                                                        //13商品Code
            /// <summary>
            /// The seven String fields (DGoodsName, DGoodsName2, TableNo, Memo, Color, FillerX1,
            /// FillerX2) are the only ones quoted and passed through EscapeSql in SQL.
            /// StringToFields and StructInitialize give them "" when absent, while a freshly
            /// constructed struct leaves them null.
            /// </summary>
            public String DGoodsName;                                                   //14商品名称                                                
            public String DGoodsName2;                                                  //15商品名称２
            public int DCount;                                                          //16数量
            public Int16 SelectMode;                                                    //17セットMode
            public int SelectValue;                                                     //18セット値
            public Int16 Floor;                                                         //19階層
            public String TableNo;                                                      //20テーブル
            public int GDate;                                                           //21発生日
            public Int16 GGroup;                                                        //22小計グループ
            public Int16 GAttr;                                                         //23小計属性
            public Int16 TimeKbn;                                                       //24営業時間内
            /// <summary>
            /// DFixedPrice, DPrice, DTotal and NTotal are 64-bit. They are written into SQL as
            /// plain integer text with no quotes or decimal point, so any fractional amount must
            /// already be scaled into an integer by the caller.
            /// </summary>
            public Int64 DFixedPrice;                                                   //25商品定価
            public Int64 DPrice;                                                        //26商品単価
            public Int64 DTotal;                                                        //27金額
            public int NCount;                                                          //28人数
            public Int64 NTotal;                                                        //29人数金額
            public Int16 TaxKbn;                                                        //30税区分
            public Int16 SGoods;                                                        //31サービス料対象
            public Int16 SGGroup;                                                       //32サービス料対象グループ
            public Int16 SKbn;                                                          //33特別扱い区分
            public int PrintDate;                                                       //34印刷日
            public int PrintTime;                                                       //35印刷時刻
            public int CompDate;                                                        //36完了日
            public int CompTime;                                                        //37完了時刻
            public Int64 CompDateTime;                                                  //38完了日付
            public int CCompDate;                                                       //39スルー完了日
            public int CCompTime;                                                       //40スルー完了時刻 
            public int FCompDate;                                                       //41召し上がり完了日
            public int FCompTime;                                                       //42召し上がり完了時刻
            public Int16 SeqNo;                                                         //43管理用シーケンス
            public Int16 Attr;                                                          //44属性
            public int SFlg1;                                                           //45サービス料対象フラグ1
            public int SFlg2;                                                           //46サービス料対象フラグ2
            public int SFlg3;                                                           //47サービス料対象フラグ3   
            public int SFlg4;                                                           //48サービス料対象フラグ4   
            public String Memo;                                                         //49メモ
            public String Color;                                                        //50色
            public int Filler1;                                                         //51予備
            public int Filler2;                                                         //52予備
            public String FillerX1;                                                     //53予備
            public String FillerX2;                                                     //54予備
            public int CreateDate;                                                      // 55作成日
            public int CreateTime;                                                      // 56作成時刻
            public int CreateUser;                                                      // 57作成者
            public int UpdateDate;                                                      // 58更新日
            public int UpdateTime;                                                      // 59更新時刻
            public int UpdateUser;                                                      // 60更新者
        } // データベース情報

     #region M−変数の宣言
        /// <summary>
        /// F is the record that Get, StringToFields(String) and StructInitialize fill, and that
        /// FieldsToString() and DispOrderNo() read. Insert, Update and Delete take their struct as
        /// a parameter instead, so a caller passes F explicitly to write the current record.
        /// </summary>
        public StructIOrderDetail F; //データベース情報
        /// <summary>
        /// Overwritten by nearly every method: true after a successful read or parse, false when
        /// Get finds no row or StructInitialize runs, and in most catch blocks whatever Bf.Errorlog
        /// returns. Read it right after the call that set it, since the next call may replace it.
        /// </summary>
        public bool GetStatus;
     #endregion


        /// <summary>
        /// Used verbatim in every Select, Insert, Update and Delete string, and also as the column
        /// qualifier inside UpdateSQL.
        /// </summary>
        private String _tableName = "iOrderDetail";


        #region コンストラクターの定義
        /// <summary>
        /// Table指定がない場合のConstructor
        /// </summary>
        public IOrderDetail()
        {
            _tableName = "iOrderDetail";
        }

        /// <summary>
        /// Table指定がある場合のConstructor
        /// </summary>
        /// <param name="taleName"></param>
        public IOrderDetail(String taleName)
        {
            // The given name goes into SQL text unchanged. That table must have the same column
            // layout, because InsertSQL supplies values by position and DataToStruct reads columns
            // in struct order.
            _tableName = taleName;
        }
        #endregion

        #region Getのメソッド
        /// <summary>
        /// ＤＢからデータを取り出す
        /// </summary>
        /// <param name="data">ＤＢのHandle</param>
        /// <param name="company">会社</param>
        /// <param name="shop">店</param>
        /// <param name="orderNo">伝票番号</param>
        /// <param name="orderNo2">伝票番号２</param>
        /// <param name="orderNo3">伝票番号３</param>
        /// <returns>(true=正常 / false=異常)</returns>
        public bool Get(BData data, Int16 company, Int16 shop, Int32 orderNo, Int16 orderNo2, Int16 orderNo3)
        {
            // The Where clause is built from the numeric key values without quotes. For example,
            // company 1, shop 2, orderNo 345, orderNo2 0 and orderNo3 0 give "Where Company=1 And
            // Shop=2 And OrderNo=345 And OrderNo2=0 And OrderNo3=0". Only the first row returned
            // is read, so if several rows share that key, the rest are ignored.
            try
            {
                // SQLの作成
                var sql = "Select * From " + _tableName +
                          " Where Company="+ company +
                          " And Shop=" + shop +
                          " And OrderNo=" + orderNo +
                          " And OrderNo2=" + orderNo2 +
                          " And OrderNo3=" + orderNo3 +
                          "";
                
                // ＤＢからデータを取り出す
                data.ExecuteReader(sql);


                // 読込が正常に行われた時は、構造体へデータセットを行う
                if (data.Read())
                {
                    // DataToStruct is started at column 0, so the Select * column order must match
                    // the struct's field order for each value to land in the right field.
                    F = DataToStruct(data);
                    GetStatus = true;
                }

                // 読込が正常に行われない時は、初期時をセットを行う
                else
                {
                    // No row found: StructInitialize resets F to the requested key with zero and
                    // empty values, so F never keeps an earlier record after a miss. GetStatus
                    // ends as false, which is what the method returns.
                    GetStatus = StructInitialize(company, shop, orderNo, orderNo2, orderNo3);
                    GetStatus = false;
                }
            }
            catch (Exception ex)
            {
                // Logs through Bf.Errorlog and rethrows, so a failed query reaches the caller as
                // an exception rather than as a false result.
                GetStatus = GalviRen.Common.Bf.Errorlog(ex);
                throw ex;
            }
            finally
            {
                // Runs on a hit, a miss and an exception alike, closing the reader on data.dr that
                // ExecuteReader left on the handle.
                data.dr.Close();
            }

            // True only when a row was read. False means the row did not exist and F now holds the
            // initialized record for the requested key.
            return GetStatus;
        }/// <summary>
         ///【旧】 ＤＢからデータを取り出す
         /// </summary>
         /// <param name="company">会社</param>
         /// <param name="shop">店</param>
         /// <param name="orderNo">伝票番号</param>
         /// <param name="orderNo2">伝票番号２</param>
         /// <param name="orderNo3">伝票番号３</param>
         /// <returns>(true=正常 / false=異常)</returns>
        public bool Get(Int16 company, Int16 shop, Int32 orderNo, Int16 orderNo2, Int16 orderNo3)
        {
            // Opens its own BData handle, delegates to the handle-taking Get, then closes the
            // handle and returns that call's status. F and GetStatus end up exactly as the inner
            // call left them.
            try
            {
                var data = new BData();
                var status = Get(data, company, shop, orderNo, orderNo2, orderNo3);
                // DB Close
                data.Close();
                return status;
            }
            catch (Exception ex)
            {
                // Logs and rethrows anything from opening the handle or from the inner Get, which
                // has already logged its own failures once.
                GetStatus = GalviRen.Common.Bf.Errorlog(ex);
                throw ex;
            }
        }
        #endregion

        #region データ構造体　変換
        /// <summary>
        /// 読み込んだデータを構造体にセットする
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public StructIOrderDetail DataToStruct(BData data)
        {
            try
            {
                // Starts the read at column 0 and discards the final position, for callers that
                // only need the struct.
                var cx = 0;
                return DataToStruct(data, ref cx); // cxがいらない時
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 読み込んだデータを構造体にセットする
        /// </summary>
        /// <param name="data">ＤＢから取り出したデータ</param>
        /// <param name="cx">データ開始位置</param>
        /// <returns>指定データまでの構造体</returns>
        public StructIOrderDetail DataToStruct(BData data, ref int cx)
        {
            // Starts from default values (zeros and null strings); every field is then assigned in
            // turn, so a completed call leaves no default behind.
            var fields = new StructIOrderDetail();
            try
            {
                // Each read shares cx by reference, and the failure log reports the column name
                // and index taken from cx. The order of these calls must therefore follow the
                // column order of the row being read. The cx passed in is handed unchanged to the
                // first read.
                fields.Recid = data.ToInt16(ref cx);
                fields.Company = data.ToInt16(ref cx);
                fields.Shop = data.ToInt16(ref cx);
                fields.OrderNo = data.ToInt32(ref cx);
                fields.OrderNo2 = data.ToInt16(ref cx);
                fields.OrderNo3 = data.ToInt16(ref cx);
                fields.DStatus = data.ToInt16(ref cx);
                fields.DMedia = data.ToInt16(ref cx);
                fields.DDate = data.ToInt32(ref cx);
                fields.DTime = data.ToInt32(ref cx);
                fields.DDateTime = data.ToInt64(ref cx);
                fields.DUser = data.ToInt32(ref cx);
                fields.DGoods = data.ToInt16(ref cx);
                fields.DGoodsName = data.ToString(ref cx);
                fields.DGoodsName2 = data.ToString(ref cx);
                fields.DCount = data.ToInt32(ref cx);
                fields.SelectMode = data.ToInt16(ref cx);
                fields.SelectValue = data.ToInt32(ref cx);
                fields.Floor = data.ToInt16(ref cx);
                fields.TableNo = data.ToString(ref cx);
                fields.GDate = data.ToInt32(ref cx);
                fields.GGroup = data.ToInt16(ref cx);
                fields.GAttr = data.ToInt16(ref cx);
                fields.TimeKbn = data.ToInt16(ref cx);
                fields.DFixedPrice = data.ToInt64(ref cx);
                fields.DPrice = data.ToInt64(ref cx);
                fields.DTotal = data.ToInt64(ref cx);
                fields.NCount = data.ToInt32(ref cx);
                fields.NTotal = data.ToInt64(ref cx);
                fields.TaxKbn = data.ToInt16(ref cx);
                fields.SGoods = data.ToInt16(ref cx);
                fields.SGGroup = data.ToInt16(ref cx);
                fields.SKbn = data.ToInt16(ref cx);
                fields.PrintDate = data.ToInt32(ref cx);
                fields.PrintTime = data.ToInt32(ref cx);
                fields.CompDate = data.ToInt32(ref cx);
                fields.CompTime = data.ToInt32(ref cx);
                fields.CompDateTime = data.ToInt64(ref cx);
                fields.CCompDate = data.ToInt32(ref cx);
                fields.CCompTime = data.ToInt32(ref cx);
                fields.FCompDate = data.ToInt32(ref cx);
                fields.FCompTime = data.ToInt32(ref cx);
                fields.SeqNo = data.ToInt16(ref cx);
                fields.Attr = data.ToInt16(ref cx);
                fields.SFlg1 = data.ToInt32(ref cx);
                fields.SFlg2 = data.ToInt32(ref cx);
                fields.SFlg3 = data.ToInt32(ref cx);
                fields.SFlg4 = data.ToInt32(ref cx);
                fields.Memo = data.ToString(ref cx);
                fields.Color = data.ToString(ref cx);
                fields.Filler1 = data.ToInt32(ref cx);
                fields.Filler2 = data.ToInt32(ref cx);
                fields.FillerX1 = data.ToString(ref cx);
                fields.FillerX2 = data.ToString(ref cx);
                fields.CreateDate = data.ToInt32(ref cx);
                fields.CreateTime = data.ToInt32(ref cx);
                fields.CreateUser = data.ToInt32(ref cx);
                fields.UpdateDate = data.ToInt32(ref cx);
                fields.UpdateTime = data.ToInt32(ref cx);
                fields.UpdateUser = data.ToInt32(ref cx);
                GetStatus = true;

            }
            catch (Exception ex)
            {
                // The log names the column at the current cx and its index, so a type mismatch can
                // be traced to a column. The exception is rethrown and no partial struct is
                // returned.
                GetStatus = GalviRen.Common.Bf.Errorlog(ex, "Data Fields=" + data.dr.GetName(cx) + ".Index=" + cx);
                throw ex;
            }
            return fields;
        }

        /// <summary>
        /// データ文字列を構造体にセットする
        /// </summary>
        /// <param name="response">データ文字列</param>
        /// <returns>true=正常 false=異常</returns>
        public bool StringToFields(String response)
        {
            // Counts the tab-separated items consumed. It is declared outside the try so the catch
            // block can log how far parsing got.
            var cx = 0;
            try
            {
                // Splits on the tab character only, and empty items are kept. Two adjacent tabs
                // therefore give an empty item: a string field accepts it as "", but
                // Convert.ToInt16 and the other numeric conversions throw on it.
                var sp = response.Split('\t');

                // Each field takes the next item if any remain, otherwise a zero or "" default. A
                // short line fills the leading fields and clears the rest: "5\t1\t2" sets Recid 5,
                // Company 1 and Shop 2, and every later field to 0 or "". Items beyond the 60th
                // are ignored.
                F.Recid = (sp.Length == cx) ? (Int16)0 : Convert.ToInt16(sp[cx++]);
                F.Company = (sp.Length == cx) ? (Int16)0 : Convert.ToInt16(sp[cx++]);
                F.Shop = (sp.Length == cx) ? (Int16)0 : Convert.ToInt16(sp[cx++]);
                F.OrderNo = (sp.Length == cx) ? 0 : Convert.ToInt32(sp[cx++]);
                F.OrderNo2 = (sp.Length == cx) ? (Int16)0 : Convert.ToInt16(sp[cx++]);
                F.OrderNo3 = (sp.Length == cx) ? (Int16)0 : Convert.ToInt16(sp[cx++]);
                F.DStatus = (sp.Length == cx) ? (Int16)0 : Convert.ToInt16(sp[cx++]);
                F.DMedia = (sp.Length == cx) ? (Int16)0 : Convert.ToInt16(sp[cx++]);
                F.DDate = (sp.Length == cx) ? 0 : Convert.ToInt32(sp[cx++]);
                F.DTime = (sp.Length == cx) ? 0 : Convert.ToInt32(sp[cx++]);
                F.DDateTime = (sp.Length == cx) ? 0 : Convert.ToInt64(sp[cx++]);
                F.DUser = (sp.Length == cx) ? 0 : Convert.ToInt32(sp[cx++]);
                F.DGoods = (sp.Length == cx) ? (Int16)0 : Convert.ToInt16(sp[cx++]);
                F.DGoodsName = (sp.Length == cx) ? "" : Convert.ToString(sp[cx++]);
                F.DGoodsName2 = (sp.Length == cx) ? "" : Convert.ToString(sp[cx++]);
                F.DCount = (sp.Length == cx) ? 0 : Convert.ToInt32(sp[cx++]);
                F.SelectMode = (sp.Length == cx) ? (Int16)0 : Convert.ToInt16(sp[cx++]);
                F.SelectValue = (sp.Length == cx) ? 0 : Convert.ToInt32(sp[cx++]);
                F.Floor = (sp.Length == cx) ? (Int16)0 : Convert.ToInt16(sp[cx++]);
                F.TableNo = (sp.Length == cx) ? "" : Convert.ToString(sp[cx++]);
                F.GDate = (sp.Length == cx) ? 0 : Convert.ToInt32(sp[cx++]);
                F.GGroup = (sp.Length == cx) ? (Int16)0 : Convert.ToInt16(sp[cx++]);
                F.GAttr = (sp.Length == cx) ? (Int16)0 : Convert.ToInt16(sp[cx++]);
                F.TimeKbn = (sp.Length == cx) ? (Int16)0 : Convert.ToInt16(sp[cx++]);
                F.DFixedPrice = (sp.Length == cx) ? 0 : Convert.ToInt64(sp[cx++]);
                F.DPrice = (sp.Length == cx) ? 0 : Convert.ToInt64(sp[cx++]);
                F.DTotal = (sp.Length == cx) ? 0 : Convert.ToInt64(sp[cx++]);
                F.NCount = (sp.Length == cx) ? 0 : Convert.ToInt32(sp[cx++]);
                F.NTotal = (sp.Length == cx) ? 0 : Convert.ToInt64(sp[cx++]);
                F.TaxKbn = (sp.Length == cx) ? (Int16)0 : Convert.ToInt16(sp[cx++]);
                F.SGoods = (sp.Length == cx) ? (Int16)0 : Convert.ToInt16(sp[cx++]);
                F.SGGroup = (sp.Length == cx) ? (Int16)0 : Convert.ToInt16(sp[cx++]);
                F.SKbn = (sp.Length == cx) ? (Int16)0 : Convert.ToInt16(sp[cx++]);
                F.PrintDate = (sp.Length == cx) ? 0 : Convert.ToInt32(sp[cx++]);
                F.PrintTime = (sp.Length == cx) ? 0 : Convert.ToInt32(sp[cx++]);
                F.CompDate = (sp.Length == cx) ? 0 : Convert.ToInt32(sp[cx++]);
                F.CompTime = (sp.Length == cx) ? 0 : Convert.ToInt32(sp[cx++]);
                F.CompDateTime = (sp.Length == cx) ? 0 : Convert.ToInt64(sp[cx++]);
                F.CCompDate = (sp.Length == cx) ? 0 : Convert.ToInt32(sp[cx++]);
                F.CCompTime = (sp.Length == cx) ? 0 : Convert.ToInt32(sp[cx++]);
                F.FCompDate = (sp.Length == cx) ? 0 : Convert.ToInt32(sp[cx++]);
                F.FCompTime = (sp.Length == cx) ? 0 : Convert.ToInt32(sp[cx++]);
                F.SeqNo = (sp.Length == cx) ? (Int16)0 : Convert.ToInt16(sp[cx++]);
                F.Attr = (sp.Length == cx) ? (Int16)0 : Convert.ToInt16(sp[cx++]);
                F.SFlg1 = (sp.Length == cx) ? 0 : Convert.ToInt32(sp[cx++]);
                F.SFlg2 = (sp.Length == cx) ? 0 : Convert.ToInt32(sp[cx++]);
                F.SFlg3 = (sp.Length == cx) ? 0 : Convert.ToInt32(sp[cx++]);
                F.SFlg4 = (sp.Length == cx) ? 0 : Convert.ToInt32(sp[cx++]);
                F.Memo = (sp.Length == cx) ? "" : Convert.ToString(sp[cx++]);
                F.Color = (sp.Length == cx) ? "" : Convert.ToString(sp[cx++]);
                F.Filler1 = (sp.Length == cx) ? 0 : Convert.ToInt32(sp[cx++]);
                F.Filler2 = (sp.Length == cx) ? 0 : Convert.ToInt32(sp[cx++]);
                F.FillerX1 = (sp.Length == cx) ? "" : Convert.ToString(sp[cx++]);
                F.FillerX2 = (sp.Length == cx) ? "" : Convert.ToString(sp[cx++]);
                F.CreateDate = (sp.Length == cx) ? 0 : Convert.ToInt32(sp[cx++]);
                F.CreateTime = (sp.Length == cx) ? 0 : Convert.ToInt32(sp[cx++]);
                F.CreateUser = (sp.Length == cx) ? 0 : Convert.ToInt32(sp[cx++]);
                F.UpdateDate = (sp.Length == cx) ? 0 : Convert.ToInt32(sp[cx++]);
                F.UpdateTime = (sp.Length == cx) ? 0 : Convert.ToInt32(sp[cx++]);
                F.UpdateUser = (sp.Length == cx) ? 0 : Convert.ToInt32(sp[cx++]);
                GetStatus = true;
            }
            catch (Exception ex)
            {
                // On a parse failure F is left partly overwritten: fields before the bad item hold
                // new values and the rest keep their old ones. cx is already past the bad item,
                // because sp[cx++] increments before Convert runs, so a failing OrderNo (item 3)
                // is logged as "Index=4".
                GetStatus = GalviRen.Common.Bf.Errorlog(ex, "Index=" + cx);
                throw ex;
            }
            // Success always returns true; a malformed item throws instead of returning false.
            return true;
        }

        /// <summary>
        /// データ文字列を構造体にセットする
        /// </summary>
        /// <param name="response">データ文字列</param>
        /// <param name="cx">データ開始位置</param>
        /// <returns>指定データまでの構造体</returns>
        public StructIOrderDetail StringToFields(String response, ref int cx)
        {
            // Works like the single-argument form, but fills a new struct, leaves F untouched and
            // starts at item cx of the split line.
            var fields = new StructIOrderDetail();
            try
            {
                // The whole string is split again on every call; cx only selects where reading
                // begins within the resulting array.
                var sp = response.Split('\t');

                // The end check tests equality only. A cx exactly at the item count yields an
                // all-default record, while a cx beyond it makes sp[cx++] throw. After return, cx
                // has advanced by the number of items consumed, up to 60, so consecutive records
                // in one line can be read by calling again with the same cx.
                fields.Recid = (sp.Length == cx) ? (Int16)0 : Convert.ToInt16(sp[cx++]);
                fields.Company = (sp.Length == cx) ? (Int16)0 : Convert.ToInt16(sp[cx++]);
                fields.Shop = (sp.Length == cx) ? (Int16)0 : Convert.ToInt16(sp[cx++]);
                fields.OrderNo = (sp.Length == cx) ? 0 : Convert.ToInt32(sp[cx++]);
                fields.OrderNo2 = (sp.Length == cx) ? (Int16)0 : Convert.ToInt16(sp[cx++]);
                fields.OrderNo3 = (sp.Length == cx) ? (Int16)0 : Convert.ToInt16(sp[cx++]);
                fields.DStatus = (sp.Length == cx) ? (Int16)0 : Convert.ToInt16(sp[cx++]);
                fields.DMedia = (sp.Length == cx) ? (Int16)0 : Convert.ToInt16(sp[cx++]);
                fields.DDate = (sp.Length == cx) ? 0 : Convert.ToInt32(sp[cx++]);
                fields.DTime = (sp.Length == cx) ? 0 : Convert.ToInt32(sp[cx++]);
                fields.DDateTime = (sp.Length == cx) ? 0 : Convert.ToInt64(sp[cx++]);
                fields.DUser = (sp.Length == cx) ? 0 : Convert.ToInt32(sp[cx++]);
                fields.DGoods = (sp.Length == cx) ? (Int16)0 : Convert.ToInt16(sp[cx++]);
                fields.DGoodsName = (sp.Length == cx) ? "" : Convert.ToString(sp[cx++]);
                fields.DGoodsName2 = (sp.Length == cx) ? "" : Convert.ToString(sp[cx++]);
                fields.DCount = (sp.Length == cx) ? 0 : Convert.ToInt32(sp[cx++]);
                fields.SelectMode = (sp.Length == cx) ? (Int16)0 : Convert.ToInt16(sp[cx++]);
                fields.SelectValue = (sp.Length == cx) ? 0 : Convert.ToInt32(sp[cx++]);
                fields.Floor = (sp.Length == cx) ? (Int16)0 : Convert.ToInt16(sp[cx++]);
                fields.TableNo = (sp.Length == cx) ? "" : Convert.ToString(sp[cx++]);
                fields.GDate = (sp.Length == cx) ? 0 : Convert.ToInt32(sp[cx++]);
                fields.GGroup = (sp.Length == cx) ? (Int16)0 : Convert.ToInt16(sp[cx++]);
                fields.GAttr = (sp.Length == cx) ? (Int16)0 : Convert.ToInt16(sp[cx++]);
                fields.TimeKbn = (sp.Length == cx) ? (Int16)0 : Convert.ToInt16(sp[cx++]);
                fields.DFixedPrice = (sp.Length == cx) ? 0 : Convert.ToInt64(sp[cx++]);
                fields.DPrice = (sp.Length == cx) ? 0 : Convert.ToInt64(sp[cx++]);
                fields.DTotal = (sp.Length == cx) ? 0 : Convert.ToInt64(sp[cx++]);
                fields.NCount = (sp.Length == cx) ? 0 : Convert.ToInt32(sp[cx++]);
                fields.NTotal = (sp.Length == cx) ? 0 : Convert.ToInt64(sp[cx++]);
                fields.TaxKbn = (sp.Length == cx) ? (Int16)0 : Convert.ToInt16(sp[cx++]);
                fields.SGoods = (sp.Length == cx) ? (Int16)0 : Convert.ToInt16(sp[cx++]);
                fields.SGGroup = (sp.Length == cx) ? (Int16)0 : Convert.ToInt16(sp[cx++]);
                fields.SKbn = (sp.Length == cx) ? (Int16)0 : Convert.ToInt16(sp[cx++]);
                fields.PrintDate = (sp.Length == cx) ? 0 : Convert.ToInt32(sp[cx++]);
                fields.PrintTime = (sp.Length == cx) ? 0 : Convert.ToInt32(sp[cx++]);
                fields.CompDate = (sp.Length == cx) ? 0 : Convert.ToInt32(sp[cx++]);
                fields.CompTime = (sp.Length == cx) ? 0 : Convert.ToInt32(sp[cx++]);
                fields.CompDateTime = (sp.Length == cx) ? 0 : Convert.ToInt64(sp[cx++]);
                fields.CCompDate = (sp.Length == cx) ? 0 : Convert.ToInt32(sp[cx++]);
                fields.CCompTime = (sp.Length == cx) ? 0 : Convert.ToInt32(sp[cx++]);
                fields.FCompDate = (sp.Length == cx) ? 0 : Convert.ToInt32(sp[cx++]);
                fields.FCompTime = (sp.Length == cx) ? 0 : Convert.ToInt32(sp[cx++]);
                fields.SeqNo = (sp.Length == cx) ? (Int16)0 : Convert.ToInt16(sp[cx++]);
                fields.Attr = (sp.Length == cx) ? (Int16)0 : Convert.ToInt16(sp[cx++]);
                fields.SFlg1 = (sp.Length == cx) ? 0 : Convert.ToInt32(sp[cx++]);
                fields.SFlg2 = (sp.Length == cx) ? 0 : Convert.ToInt32(sp[cx++]);
                fields.SFlg3 = (sp.Length == cx) ? 0 : Convert.ToInt32(sp[cx++]);
                fields.SFlg4 = (sp.Length == cx) ? 0 : Convert.ToInt32(sp[cx++]);
                fields.Memo = (sp.Length == cx) ? "" : Convert.ToString(sp[cx++]);
                fields.Color = (sp.Length == cx) ? "" : Convert.ToString(sp[cx++]);
                fields.Filler1 = (sp.Length == cx) ? 0 : Convert.ToInt32(sp[cx++]);
                fields.Filler2 = (sp.Length == cx) ? 0 : Convert.ToInt32(sp[cx++]);
                fields.FillerX1 = (sp.Length == cx) ? "" : Convert.ToString(sp[cx++]);
                fields.FillerX2 = (sp.Length == cx) ? "" : Convert.ToString(sp[cx++]);
                fields.CreateDate = (sp.Length == cx) ? 0 : Convert.ToInt32(sp[cx++]);
                fields.CreateTime = (sp.Length == cx) ? 0 : Convert.ToInt32(sp[cx++]);
                fields.CreateUser = (sp.Length == cx) ? 0 : Convert.ToInt32(sp[cx++]);
                fields.UpdateDate = (sp.Length == cx) ? 0 : Convert.ToInt32(sp[cx++]);
                fields.UpdateTime = (sp.Length == cx) ? 0 : Convert.ToInt32(sp[cx++]);
                fields.UpdateUser = (sp.Length == cx) ? 0 : Convert.ToInt32(sp[cx++]);
                GetStatus = true;
            }
            catch (Exception ex)
            {
                // The caller's cx, passed by reference, has also moved past the failing item when
                // the exception is rethrown, so it cannot be reused as a resume point without
                // adjusting.
                GetStatus = GalviRen.Common.Bf.Errorlog(ex, "Index=" + cx);
                throw ex;
            }
            return fields;
        }
        #endregion

        #region 構造体データを文字列変換
        /// <summary>
        /// 構造体データを文字列変換
        /// </summary>
        /// <returns>フィールド文字列</returns>
        public System.Text.StringBuilder FieldsToString()
        {
            // Serializes the current F through the overload that takes a struct.
            var sb = new System.Text.StringBuilder("");
            try
            {
                return FieldsToString(F);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 構造体データを文字列変換
        /// </summary>
        /// <returns>フィールド文字列</returns>
        public System.Text.StringBuilder FieldsToString(StructIOrderDetail fields)
        {
            // Writes the 60 fields in struct order, the same order StringToFields reads them in.
            // Each value, including the last, is followed by Global.SplitChar, so the result ends
            // with a separator. Numbers use default ToString, and a null string field appends
            // nothing, leaving an empty slot.
            System.Text.StringBuilder sb = new System.Text.StringBuilder("");
            try
            {
                sb.Append(fields.Recid.ToString() + GalviRen.Common.Global.SplitChar);
                sb.Append(fields.Company.ToString() + GalviRen.Common.Global.SplitChar);
                sb.Append(fields.Shop.ToString() + GalviRen.Common.Global.SplitChar);
                sb.Append(fields.OrderNo.ToString() + GalviRen.Common.Global.SplitChar);
                sb.Append(fields.OrderNo2.ToString() + GalviRen.Common.Global.SplitChar);
                sb.Append(fields.OrderNo3.ToString() + GalviRen.Common.Global.SplitChar);
                sb.Append(fields.DStatus.ToString() + GalviRen.Common.Global.SplitChar);
                sb.Append(fields.DMedia.ToString() + GalviRen.Common.Global.SplitChar);
                sb.Append(fields.DDate.ToString() + GalviRen.Common.Global.SplitChar);
                sb.Append(fields.DTime.ToString() + GalviRen.Common.Global.SplitChar);
                sb.Append(fields.DDateTime.ToString() + GalviRen.Common.Global.SplitChar);
                sb.Append(fields.DUser.ToString() + GalviRen.Common.Global.SplitChar);
                sb.Append(fields.DGoods.ToString() + GalviRen.Common.Global.SplitChar);
                sb.Append(fields.DGoodsName + GalviRen.Common.Global.SplitChar);
                sb.Append(fields.DGoodsName2 + GalviRen.Common.Global.SplitChar);
                sb.Append(fields.DCount.ToString() + GalviRen.Common.Global.SplitChar);
                sb.Append(fields.SelectMode.ToString() + GalviRen.Common.Global.SplitChar);
                sb.Append(fields.SelectValue.ToString() + GalviRen.Common.Global.SplitChar);
                sb.Append(fields.Floor.ToString() + GalviRen.Common.Global.SplitChar);
                sb.Append(fields.TableNo + GalviRen.Common.Global.SplitChar);
                sb.Append(fields.GDate.ToString() + GalviRen.Common.Global.SplitChar);
                sb.Append(fields.GGroup.ToString() + GalviRen.Common.Global.SplitChar);
                sb.Append(fields.GAttr.ToString() + GalviRen.Common.Global.SplitChar);
                sb.Append(fields.TimeKbn.ToString() + GalviRen.Common.Global.SplitChar);
                sb.Append(fields.DFixedPrice.ToString() + GalviRen.Common.Global.SplitChar);
                sb.Append(fields.DPrice.ToString() + GalviRen.Common.Global.SplitChar);
                sb.Append(fields.DTotal.ToString() + GalviRen.Common.Global.SplitChar);
                sb.Append(fields.NCount.ToString() + GalviRen.Common.Global.SplitChar);
                sb.Append(fields.NTotal.ToString() + GalviRen.Common.Global.SplitChar);
                sb.Append(fields.TaxKbn.ToString() + GalviRen.Common.Global.SplitChar);
                sb.Append(fields.SGoods.ToString() + GalviRen.Common.Global.SplitChar);
                sb.Append(fields.SGGroup.ToString() + GalviRen.Common.Global.SplitChar);
                sb.Append(fields.SKbn.ToString() + GalviRen.Common.Global.SplitChar);
                sb.Append(fields.PrintDate.ToString() + GalviRen.Common.Global.SplitChar);
                sb.Append(fields.PrintTime.ToString() + GalviRen.Common.Global.SplitChar);
                sb.Append(fields.CompDate.ToString() + GalviRen.Common.Global.SplitChar);
                sb.Append(fields.CompTime.ToString() + GalviRen.Common.Global.SplitChar);
                sb.Append(fields.CompDateTime.ToString() + GalviRen.Common.Global.SplitChar);
                sb.Append(fields.CCompDate.ToString() + GalviRen.Common.Global.SplitChar);
                sb.Append(fields.CCompTime.ToString() + GalviRen.Common.Global.SplitChar);
                sb.Append(fields.FCompDate.ToString() + GalviRen.Common.Global.SplitChar);
                sb.Append(fields.FCompTime.ToString() + GalviRen.Common.Global.SplitChar);
                sb.Append(fields.SeqNo.ToString() + GalviRen.Common.Global.SplitChar);
                sb.Append(fields.Attr.ToString() + GalviRen.Common.Global.SplitChar);
                sb.Append(fields.SFlg1.ToString() + GalviRen.Common.Global.SplitChar);
                sb.Append(fields.SFlg2.ToString() + GalviRen.Common.Global.SplitChar);
                sb.Append(fields.SFlg3.ToString() + GalviRen.Common.Global.SplitChar);
                sb.Append(fields.SFlg4.ToString() + GalviRen.Common.Global.SplitChar);
                sb.Append(fields.Memo + GalviRen.Common.Global.SplitChar);
                sb.Append(fields.Color + GalviRen.Common.Global.SplitChar);
                sb.Append(fields.Filler1.ToString() + GalviRen.Common.Global.SplitChar);
                sb.Append(fields.Filler2.ToString() + GalviRen.Common.Global.SplitChar);
                sb.Append(fields.FillerX1 + GalviRen.Common.Global.SplitChar);
                sb.Append(fields.FillerX2 + GalviRen.Common.Global.SplitChar);
                sb.Append(fields.CreateDate.ToString() + GalviRen.Common.Global.SplitChar);
                sb.Append(fields.CreateTime.ToString() + GalviRen.Common.Global.SplitChar);
                sb.Append(fields.CreateUser.ToString() + GalviRen.Common.Global.SplitChar);
                sb.Append(fields.UpdateDate.ToString() + GalviRen.Common.Global.SplitChar);
                sb.Append(fields.UpdateTime.ToString() + GalviRen.Common.Global.SplitChar);
                sb.Append(fields.UpdateUser.ToString() + GalviRen.Common.Global.SplitChar);
                return sb;
            }
            catch (Exception ex)
            {
                // Logs and rethrows; the partly built builder is discarded.
                GetStatus = GalviRen.Common.Bf.Errorlog(ex);
                throw ex;
            }
        }
        #endregion

        #region データの初期化
        /// <summary>
        /// 構造体データを初期化する
        /// </summary>
        /// <param name="company">会社</param>
        /// <param name="shop">店</param>
        /// <param name="orderNo">伝票番号</param>
        /// <param name="orderNo2">伝票番号２</param>
        /// <param name="orderNo3">伝票番号３</param>
        /// <returns>常にfalse</returns>
        public bool StructInitialize(Int16 company, Int16 shop, Int32 orderNo, short orderNo2, Int16 orderNo3)
        {
            // Sets the five key fields from the arguments and every other field to 0 or "",
            // leaving a record whose only content is its key. No string field is left null.
            try
            {
                F.Recid = 0;
                F.Company = company;
                F.Shop = shop;
                F.OrderNo = orderNo;
                F.OrderNo2 = orderNo2;
                F.OrderNo3 = orderNo3;
                F.DStatus = 0;
                F.DMedia = 0;
                F.DDate = 0;
                F.DTime = 0;
                F.DDateTime = 0;
                F.DUser = 0;
                F.DGoods = 0;
                F.DGoodsName = "";
                F.DGoodsName2 = "";
                F.DCount = 0;
                F.SelectMode = 0;
                F.SelectValue = 0;
                F.Floor = 0;
                F.TableNo = "";
                F.GDate = 0;
                F.GGroup = 0;
                F.GAttr = 0;
                F.TimeKbn = 0;
                F.DFixedPrice = 0;
                F.DPrice = 0;
                F.DTotal = 0;
                F.NCount = 0;
                F.NTotal = 0;
                F.TaxKbn = 0;
                F.SGoods = 0;
                F.SGGroup = 0;
                F.SKbn = 0;
                F.PrintDate = 0;
                F.PrintTime = 0;
                F.CompDate = 0;
                F.CompTime = 0;
                F.CompDateTime = 0;
                F.CCompDate = 0;
                F.CCompTime = 0;
                F.FCompDate = 0;
                F.FCompTime = 0;
                F.SeqNo = 0;
                F.Attr = 0;
                F.SFlg1 = 0;
                F.SFlg2 = 0;
                F.SFlg3 = 0;
                F.SFlg4 = 0;
                F.Memo = "";
                F.Color = "";
                F.Filler1 = 0;
                F.Filler2 = 0;
                F.FillerX1 = "";
                F.FillerX2 = "";
                F.CreateDate = 0;
                F.CreateTime = 0;
                F.CreateUser = 0;
                F.UpdateDate = 0;
                F.UpdateTime = 0;
                F.UpdateUser = 0;
                // Always sets GetStatus to false and returns false, which is the value Get reports
                // after a miss.
                return GetStatus = false;
            }
            catch (Exception ex)
            {
                // Logs and rethrows; F may then be partly reset.
                GetStatus = GalviRen.Common.Bf.Errorlog(ex);
                throw ex;
            }
        }
        #endregion

        #region SQL文字列
        /// <summary>
        /// SQL文字列リテラル用に引用符をエスケープする
        /// </summary>
        /// <param name="value">文字列</param>
        /// <returns>エスケープ後の文字列</returns>
        private static String EscapeSql(String value)
        {
            // Doubles each single quote so a value stays inside its '...' literal: it's becomes
            // it''s. Null passes through as null, and concatenating null into the SQL text yields
            // '', an empty string literal. Only quote characters are changed.
            return value == null ? null : value.Replace("'", "''");
        }
        #endregion

        #region  InsertAction
        /// <summary>
        /// 指定データの追加を行う
        /// 注意：キー項目は構造体にセットしておくこと
        /// </summary>
        /// <param name="data">ＤＢのHandle</param>
        /// <param name="fields">SetするデータファイルStructure</param>
        /// <returns>true=正常 / false=異常</returns>
        public bool Insert(BData data, StructIOrderDetail fields)
        {
            try
            {

                // Returns whatever data.Execute reports for the generated statement. An exception
                // from building or running it is logged with the tag "Insert" and rethrown.
                if (!data.Execute(InsertSQL(fields).ToString()))
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                GetStatus = GalviRen.Common.Bf.Errorlog(ex, "Insert");
                throw ex;
            }
        }

        /// <summary>
        /// SQL Command編集	Insert文を作る
        /// </summary>
        /// <param name="fields">Insertデータを含むフィールド</param>
        /// <returns>SQL="Insert文"</returns> 
        public System.Text.StringBuilder InsertSQL(StructIOrderDetail fields)
        {
            var sb = new System.Text.StringBuilder("");
            try
            {
                // The Values list is positional with no column names. It must match the table's
                // column count and order, which here are the 60 struct fields from Recid to
                // UpdateUser.
                sb.Append("Insert into " + _tableName + " Values (");
                // Numbers are appended by string concatenation, so Recid 0 and Company 1 begin the
                // list as "Values ( 0,1". Only the seven string fields are wrapped in quotes after
                // EscapeSql.
                sb.Append(" " + fields.Recid);
                sb.Append("," + fields.Company);
                sb.Append("," + fields.Shop);
                sb.Append("," + fields.OrderNo);
                sb.Append("," + fields.OrderNo2);
                sb.Append("," + fields.OrderNo3);
                sb.Append("," + fields.DStatus);
                sb.Append("," + fields.DMedia);
                sb.Append("," + fields.DDate);
                sb.Append("," + fields.DTime);
                sb.Append("," + fields.DDateTime);
                sb.Append("," + fields.DUser);
                sb.Append("," + fields.DGoods);
                sb.Append(",'" + EscapeSql(fields.DGoodsName) + "'");
                sb.Append(",'" + EscapeSql(fields.DGoodsName2) + "'");
                sb.Append("," + fields.DCount);
                sb.Append("," + fields.SelectMode);
                sb.Append("," + fields.SelectValue);
                sb.Append("," + fields.Floor);
                sb.Append(",'" + EscapeSql(fields.TableNo) + "'");
                sb.Append("," + fields.GDate);
                sb.Append("," + fields.GGroup);
                sb.Append("," + fields.GAttr);
                sb.Append("," + fields.TimeKbn);
                sb.Append("," + fields.DFixedPrice);
                sb.Append("," + fields.DPrice);
                sb.Append("," + fields.DTotal);
                sb.Append("," + fields.NCount);
                sb.Append("," + fields.NTotal);
                sb.Append("," + fields.TaxKbn);
                sb.Append("," + fields.SGoods);
                sb.Append("," + fields.SGGroup);
                sb.Append("," + fields.SKbn);
                sb.Append("," + fields.PrintDate);
                sb.Append("," + fields.PrintTime);
                sb.Append("," + fields.CompDate);
                sb.Append("," + fields.CompTime);
                sb.Append("," + fields.CompDateTime);
                sb.Append("," + fields.CCompDate);
                sb.Append("," + fields.CCompTime);
                sb.Append("," + fields.FCompDate);
                sb.Append("," + fields.FCompTime);
                sb.Append("," + fields.SeqNo);
                sb.Append("," + fields.Attr);
                sb.Append("," + fields.SFlg1);
                sb.Append("," + fields.SFlg2);
                sb.Append("," + fields.SFlg3);
                sb.Append("," + fields.SFlg4);
                sb.Append(",'" + EscapeSql(fields.Memo) + "'");
                sb.Append(",'" + EscapeSql(fields.Color) + "'");
                sb.Append("," + fields.Filler1);
                sb.Append("," + fields.Filler2);
                sb.Append(",'" + EscapeSql(fields.FillerX1) + "'");
                sb.Append(",'" + EscapeSql(fields.FillerX2) + "'");
                sb.Append("," + fields.CreateDate);
                sb.Append("," + fields.CreateTime);
                sb.Append("," + fields.CreateUser);
                sb.Append("," + fields.UpdateDate);
                sb.Append("," + fields.UpdateTime);
                sb.Append("," + fields.UpdateUser);
                sb.Append(")");
                return sb;
            }
            catch (Exception ex)
            {
                // The log includes whatever part of the statement was built before the failure,
                // then the exception is rethrown.
                GetStatus = GalviRen.Common.Bf.Errorlog(ex, "SQL=" + sb);
                throw ex;
            }
        }
        #endregion

        #region Updateメソッド
        /// <summary>
        /// 指定データの更新を行う
        /// 注意：キー項目は構造体にセットしておくこと
        /// </summary>
        /// <param name="data">ＤＢのHandle</param>
        /// <param name="fields">SetするデータファイルStructure</param>
        /// <returns>true=正常 / false=異常</returns>
        public bool Update(BData data, StructIOrderDetail fields)
        {
            try
            {
                // Returns Execute's result for the generated Update.
                if (!data.Execute(UpdateSQL(fields).ToString()))
                {
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                // Unlike Insert and Delete, this catch leaves GetStatus unchanged.
                GalviRen.Common.Bf.Errorlog(ex, "Update");
                throw ex;
            }
        }

        /// <summary>
        /// SQL Command編集	Update文を作る
        /// </summary>
        /// <param name="fields">更新データー</param>
        /// <returns>SQL="Update文"</returns>
        public System.Text.StringBuilder UpdateSQL(StructIOrderDetail fields)
        {
            var sb = new System.Text.StringBuilder("");
            try
            {
                // Sets every column except the five key columns, including Recid and the Create
                // fields, each qualified with the table name. A caller must carry the stored
                // creation values in fields, or they are overwritten with whatever the struct
                // holds.
                sb.Append("Update " + _tableName + " Set");
                sb.Append(" " + _tableName + ".Recid=" + fields.Recid);
                sb.Append("," + _tableName + ".DStatus=" + fields.DStatus);
                sb.Append("," + _tableName + ".DMedia=" + fields.DMedia);
                sb.Append("," + _tableName + ".DDate=" + fields.DDate);
                sb.Append("," + _tableName + ".DTime=" + fields.DTime);
                sb.Append("," + _tableName + ".DDateTime=" + fields.DDateTime);
                sb.Append("," + _tableName + ".DUser=" + fields.DUser);
                sb.Append("," + _tableName + ".DGoods=" + fields.DGoods);
                sb.Append("," + _tableName + ".DGoodsName='" + EscapeSql(fields.DGoodsName) + "'");
                sb.Append("," + _tableName + ".DGoodsName2='" + EscapeSql(fields.DGoodsName2) + "'");
                sb.Append("," + _tableName + ".DCount=" + fields.DCount);
                sb.Append("," + _tableName + ".SelectMode=" + fields.SelectMode);
                sb.Append("," + _tableName + ".SelectValue=" + fields.SelectValue);
                sb.Append("," + _tableName + ".Floor=" + fields.Floor);
                sb.Append("," + _tableName + ".TableNo='" + EscapeSql(fields.TableNo) + "'");
                sb.Append("," + _tableName + ".GDate=" + fields.GDate);
                sb.Append("," + _tableName + ".DFixedPrice=" + fields.DFixedPrice);
                sb.Append("," + _tableName + ".GGroup=" + fields.GGroup);
                sb.Append("," + _tableName + ".GAttr=" + fields.GAttr);
                sb.Append("," + _tableName + ".TimeKbn=" + fields.TimeKbn);
                sb.Append("," + _tableName + ".DPrice=" + fields.DPrice);
                sb.Append("," + _tableName + ".DTotal=" + fields.DTotal);
                sb.Append("," + _tableName + ".NCount=" + fields.NCount);
                sb.Append("," + _tableName + ".NTotal=" + fields.NTotal);
                sb.Append("," + _tableName + ".TaxKbn=" + fields.TaxKbn);
                sb.Append("," + _tableName + ".SGoods=" + fields.SGoods);
                sb.Append("," + _tableName + ".SGGroup=" + fields.SGGroup);
                sb.Append("," + _tableName + ".SKbn=" + fields.SKbn);
                sb.Append("," + _tableName + ".PrintDate=" + fields.PrintDate);
                sb.Append("," + _tableName + ".PrintTime=" + fields.PrintTime);
                sb.Append("," + _tableName + ".CompDate=" + fields.CompDate);
                sb.Append("," + _tableName + ".CompTime=" + fields.CompTime);
                sb.Append("," + _tableName + ".CompDateTime=" + fields.CompDateTime);
                sb.Append("," + _tableName + ".CCompDate=" + fields.CCompDate);
                sb.Append("," + _tableName + ".CCompTime=" + fields.CCompTime);
                sb.Append("," + _tableName + ".FCompDate=" + fields.FCompDate);
                sb.Append("," + _tableName + ".FCompTime=" + fields.FCompTime);
                sb.Append("," + _tableName + ".SeqNo=" + fields.SeqNo);
                sb.Append("," + _tableName + ".Attr=" + fields.Attr);
                sb.Append("," + _tableName + ".SFlg1=" + fields.SFlg1);
                sb.Append("," + _tableName + ".SFlg2=" + fields.SFlg2);
                sb.Append("," + _tableName + ".SFlg3=" + fields.SFlg3);
                sb.Append("," + _tableName + ".SFlg4=" + fields.SFlg4);
                sb.Append("," + _tableName + ".Memo='" + EscapeSql(fields.Memo) + "'");
                sb.Append("," + _tableName + ".Color='" + EscapeSql(fields.Color) + "'");
                sb.Append("," + _tableName + ".Filler1=" + fields.Filler1);
                sb.Append("," + _tableName + ".Filler2=" + fields.Filler2);
                sb.Append("," + _tableName + ".FillerX1='" + EscapeSql(fields.FillerX1) + "'");
                sb.Append("," + _tableName + ".FillerX2='" + EscapeSql(fields.FillerX2) + "'");
                sb.Append("," + _tableName + ".CreateDate=" + fields.CreateDate);
                sb.Append("," + _tableName + ".CreateTime=" + fields.CreateTime);
                sb.Append("," + _tableName + ".CreateUser=" + fields.CreateUser);
                sb.Append("," + _tableName + ".UpdateDate=" + fields.UpdateDate);
                sb.Append("," + _tableName + ".UpdateTime=" + fields.UpdateTime);
                sb.Append("," + _tableName + ".UpdateUser=" + fields.UpdateUser);
                // Matches on all five key columns, so every row with that key is updated.
                sb.Append(" Where " + _tableName + ".Company=" + fields.Company);
                sb.Append("   And " + _tableName + ".Shop=" + fields.Shop);
                sb.Append( "   And " + _tableName + ".OrderNo=" + fields.OrderNo );
                sb.Append("   And " + _tableName + ".OrderNo2=" + fields.OrderNo2);
                sb.Append("   And " + _tableName + ".OrderNo3=" + fields.OrderNo3);
                return sb;
            }
            catch (Exception ex)
            {
                // Logs the partial SQL and rethrows without touching GetStatus.
                GalviRen.Common.Bf.Errorlog(ex, "SQL=" + sb);
                throw ex;
            }
        }
        #endregion

        #region 削除のメソッド
        /// <summary>
        /// 指定データを削除を行う
        /// 注意：キー項目は構造体にセットしておくこと
        ///       又は、Fにセットため、Data.Fを指定してもよい
        /// </summary>
        /// <param name="data">ＤＢのHandle</param>
        /// <param name="fields">SetするデータファイルStructure</param>
        /// <returns>true=正常 / false=異常</returns>
        /// <param name="mode">0=キー指定 / 0以外=条件なし</param>
        public bool Delete(BData data, StructIOrderDetail fields, int mode)
        {
            try
            {
                // Only the key fields of the struct are used. Mode 0 targets the rows for that
                // key, and any other mode empties the whole table. Returns Execute's result.
                if (!data.Execute(DeleteSQL(fields, mode).ToString()))
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                // Logs and rethrows, storing Errorlog's result in GetStatus.
                GetStatus = GalviRen.Common.Bf.Errorlog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// SQL Command編集	Deleteを作る
        /// 
        /// 注意：キー項目は構造体にセットしておくこと
        ///       又は、Fにセットため、Data.Fを指定してもよい
        /// </summary>
        /// <param name="fields">Deleteデータを含むフィールド</param>
        /// <param name="mode">0=キー指定 / 0以外=条件なし</param>
        /// <returns>SQL="Delete文"</returns>
        public System.Text.StringBuilder DeleteSQL(StructIOrderDetail fields,int mode)
        {
            var sb = new System.Text.StringBuilder("");
            try
            {
                sb.Append("Delete From " + _tableName);
                // With mode 0 and key 1, 2, 345, 0, 0 on the default table, the statement is
                // "Delete From iOrderDetail Where Company=1 And Shop=2 And OrderNo=345 And
                // OrderNo2=0 And OrderNo3=0". Any non-zero mode, negatives included, skips the
                // Where clause entirely.
                if (mode == 0)
                {
                    sb.Append(" Where Company=" + fields.Company);
                    sb.Append("   And Shop=" + fields.Shop);
                    sb.Append("   And OrderNo=" + fields.OrderNo);
                    sb.Append("   And OrderNo2=" + fields.OrderNo2);
                    sb.Append("   And OrderNo3=" + fields.OrderNo3);
                }
                return sb;
            }
            catch (Exception ex)
            {
                // Logs the partial SQL and rethrows without touching GetStatus.
                GalviRen.Common.Bf.Errorlog(ex, "SQL=" + sb);
                throw ex;
            }
        }
        #endregion

        #region 表示
        /// <summary>
        /// 指定した番号を表示する
        /// </summary>
        /// <param name="orderNo">オーダーNo</param>
        /// <param name="orderNo2">オーダーNo2</param>
        /// <param name="orderNo3">オーダーNo3</param>
        /// <returns></returns>
        public string DispOrderNo(int orderNo,  Int16 orderNo2,  Int16 orderNo3)
        {
            // Returns "" only when all three parts are zero. If any part is non-zero, for example
            // 0, 1, 0, all three are formatted and joined with hyphens.
            try
            {
                // 未処理は表示しない
                if (orderNo == 0 && orderNo2 == 0 && orderNo3 == 0)
                {
                    return "";
                }

                // Each part uses its own format string from Global (EditOrderNo, EditOrderNo2,
                // EditOrderNo3), so padding and width are controlled there.
                return orderNo.ToString(GalviRen.Common.Global.EditOrderNo) + "-" +
                       orderNo2.ToString(GalviRen.Common.Global.EditOrderNo2) + "-" +
                       orderNo3.ToString(GalviRen.Common.Global.EditOrderNo3);
            }
            catch (Exception ex)
            {
                // A formatting error is logged and swallowed. It returns "" just like the all-zero
                // case, so callers cannot tell the two apart.
                GalviRen.Common.Bf.Errorlog(ex);
                return "";
            }
        }


        /// <summary>
        /// 指定した番号を表示する
        /// </summary>
        /// <returns></returns>
        public string DispOrderNo()
        {
            // Same as the overload above, but reads the key from F, so it shows whatever record
            // Get, StringToFields or StructInitialize last left there.
            try
            {
                // 未処理は表示しない
                if (F.OrderNo == 0 && F.OrderNo2 == 0 && F.OrderNo3 == 0)
                {
                    return "";
                }
                return F.OrderNo.ToString(GalviRen.Common.Global.EditOrderNo) + "-" +
                       F.OrderNo2.ToString(GalviRen.Common.Global.EditOrderNo2) + "-" +
                       F.OrderNo3.ToString(GalviRen.Common.Global.EditOrderNo3);
            }
            catch (Exception ex)
            {
                // Errors are logged and an empty string is returned rather than rethrown, as in
                // the overload above.
                GalviRen.Common.Bf.Errorlog(ex);
                return "";
            }
        }
        #endregion
    }
}
