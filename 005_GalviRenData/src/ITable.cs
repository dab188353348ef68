using System;
using System.Text;
using GalviRen.Common;

namespace GalviRen.Data
{
    /// <summary>
    /// İş yeri masa kat bilgisi
    /// </summary>
    public class ITable
    {
        /// <summary>
        /// Bir ileşyeri masa kat tablosundan bir talo bilgisi okunur okunan bilgiye özel bir
        /// nesneye yüklenir
        /// </summary>
        /// <param name="data">
        /// Veri iletişim nesnesi. Aktif olarak açık olmalıdır.
        /// </param>
        /// <param name="company">
        /// {tr=Şirket}
        /// </param>
        /// <param name="shop">
        /// {tr=İş yeri}
        /// </param>
        /// <param name="floorNo">
        /// {tr=Kat numarası}
        /// </param>
        /// <param name="tableNo">
        /// {tr=Masa numarası}
        /// </param>
        /// <returns>
        /// {tr=true=>Masa bilgisi bulundu. false=hata veya bazı sebeplerden dolayı masa
        /// bilgisi okunamadı}
        /// </returns>
        public bool Get(BData data, Int16 company, Int16 shop,
                        Int16 floorNo, Int16 tableNo)
        {
            try
            {
                // The four keys are Int16, so each is appended as a plain integer. The query is
                // expected to match at most one row, and only the first row returned is read.
                string SQL = "Select * From ITable Where Company=" + company 
                           + " And Shop=" + shop + " And FloorNo=" + floorNo 
                           + " And tableNo=" + tableNo;

                // The reader opened here is closed in the finally block whether a row is found,
                // none is found, or an exception is thrown.
                data.ExecuteReader(SQL);

                if (data.Read())
                {
                    F = DataToStruct(data);

                    this.GetStatus = true;
                }
                else
                {
                    // With no row, F is reset to the requested keys and blank values, so it never
                    // keeps another table's data from an earlier call. The method then reports
                    // false.
                    this.GetStatus = StructInitialize(company,shop,
                                                      floorNo,tableNo);
                    this.GetStatus = false;
                }
            }
            catch (Exception err)
            {
                this.GetStatus = Bf.Errorlog(err);

                throw err;
            }
            finally
            {
                // The reader is closed before the same BData can run another command. The
                // connection itself is left open for the caller.
                data.dr.Close();
            }

            return GetStatus;
        }

        /// <summary>
        /// Bir ileşyeri masa kat tablosundan bir talo bilgisi okunur okunan bilgiye özel bir
        /// nesneye yüklenir
        /// </summary>
        /// <param name="company">
        /// {tr=Şirket}
        /// </param>
        /// <param name="shop">
        /// {tr=İş yeri}
        /// </param>
        /// <param name="floorNo">
        /// {tr=Kat numarası}
        /// </param>
        /// <param name="tableNo">
        /// {tr=Masa numarası}
        /// </param>
        /// <returns>
        /// {tr=true=>Masa bilgisi bulundu. false=hata veya bazı sebeplerden dolayı masa
        /// bilgisi okunamadı}
        /// </returns>
        public bool Get(Int16 company, Int16 shop,
                        Int16 floorNo, Int16 tableNo)
        {
            try
            {
                // This overload owns its BData: it creates one for a single lookup and closes it
                // after the read.
                BData data = new BData();

                bool res = Get(data,company,shop,floorNo,tableNo);

                data.Close();

                return res;
            }
            catch (Exception err)
            {
                this.GetStatus = Bf.Errorlog(err);

                throw err;
            }
        }

        /// <summary>
        /// Okunan veri satırını masa kat bilgisi nesnesine aktarır
        /// </summary>
        /// <param name="data">
        /// Veri iletişim nesnesi. Okunmuş bir satırda olmalıdır.
        /// </param>
        /// <returns>
        /// {tr=Donderilen masa kat bilgisi nesnesi}
        /// </returns>
        public StructITable DataToStruct(BData data)
        {
            StructITable fields = new StructITable();
            // cx is the column position, and each ToXxx call advances it. Because the query uses
            // Select *, these calls must follow the column order of ITable exactly.
            // StringToFields, FieldsToString and InsertSQL use the same 34-field order, so a
            // column change means changing all of them together.
            int cx = 0;

            try
            {
                fields.Recid = data.ToInt16(ref cx);
                fields.Company = data.ToInt16(ref cx);
                fields.Shop = data.ToInt16(ref cx);
                fields.FloorNo = data.ToInt16(ref cx);
                fields.TableNo = data.ToInt16(ref cx);
                fields.Area = data.ToInt16(ref cx);
                fields.TableName = data.ToString(ref cx);
                fields.Caption = data.ToString(ref cx);
                fields.CaptionForeColor = data.ToString(ref cx);
                fields.CaptionBackColor = data.ToString(ref cx);
                fields.Smoking = data.ToInt16(ref cx);
                fields.Status = data.ToInt16(ref cx);
                fields.SeatUsing = data.ToString(ref cx);
                fields.SeatCount = data.ToInt16(ref cx);
                fields.SeatLocation = data.ToInt16(ref cx);
                fields.SeatX = data.ToInt16(ref cx);
                fields.SeatY = data.ToInt16(ref cx);
                fields.X = data.ToInt32(ref cx);
                fields.Y = data.ToInt32(ref cx);
                fields.Height = data.ToInt32(ref cx);
                fields.Width = data.ToInt32(ref cx);
                fields.ImagePath = data.ToString(ref cx);
                fields.Memo = data.ToString(ref cx);
                fields.Color = data.ToString(ref cx);
                fields.MultiUse = data.ToInt32(ref cx);
                fields.Preparation = data.ToInt32(ref cx);
                fields.Usage = data.ToString(ref cx);
                fields.FillerX2 = data.ToString(ref cx);
                fields.CreateDate = data.ToInt32(ref cx);
                fields.CreateTime = data.ToInt32(ref cx);
                fields.CreateUser = data.ToInt32(ref cx);
                fields.UpdateDate = data.ToInt32(ref cx);
                fields.UpdateTime = data.ToInt32(ref cx);
                fields.UpdateUser = data.ToInt32(ref cx);

                this.GetStatus = true;
            }
            catch (Exception err)
            {
                // cx gives the column the reader had reached when the conversion failed, so the
                // log shows which field stopped the read.
                this.GetStatus = Bf.Errorlog(err, "Data Fields=" + data.dr.GetName(cx)
                                                + ".Index=" + cx);
                throw err;
            }

            return fields;
        }

        /// <summary>
        /// Tab ile ayrılmış bir string dizisini masa kat bilgisi nesnesine aktarır
        /// </summary>
        /// <param name="response">
        /// {tr=Bir masa kat bilgisi}
        /// </param>
        /// <param name="cx">
        /// {tr=Okumaya başlanacak index}
        /// </param>
        /// <returns>
        /// {tr=Donderilen masa kat bilgisi nesnesi}
        /// </returns>
        public StructITable StringToFields(string response,ref int cx)
        {
            // cx is left just past the last field read, so records written one after another can
            // be read by repeated calls. Two FieldsToString outputs joined with a tab separator
            // give 69 elements, because each record ends with a separator. The first call moves cx
            // from 0 to 34, the second from 34 to 68, and the trailing empty element is never
            // parsed.
            StructITable fields = new StructITable();

            try
            {
                // The input is split on tab only. The output of FieldsToString splits back into
                // the same fields only when Global.SplitChar is a tab.
                string[] xa = response.Split('\t');

                // A field is read only while cx is below the element count; once the input runs
                // out, every remaining field takes 0 or "". For example, "5\t1\t2" with cx=0 gives
                // Recid 5, Company 1, Shop 2, everything else zero or empty, and cx ends at 3. cx
                // must not start above xa.Length, or the index throws. An empty element in a
                // numeric position throws a FormatException rather than defaulting, and a number
                // outside the Int16 or Int32 range throws an OverflowException.
                fields.Recid = (xa.Length != cx) ? Convert.ToInt16(xa[cx++]) : (Int16)0;
                fields.Company = (xa.Length != cx)
                               ? Convert.ToInt16(xa[cx++]) : (Int16)0;
                fields.Shop = (xa.Length != cx) ? Convert.ToInt16(xa[cx++]) : (Int16)0;
                fields.FloorNo = (xa.Length != cx) ? Convert.ToInt16(xa[cx++]) : (Int16)0;
                fields.TableNo = (xa.Length != cx) ? Convert.ToInt16(xa[cx++]) : (Int16)0;
                fields.Area = (xa.Length != cx) ? Convert.ToInt16(xa[cx++]) : (Int16)0;
                fields.TableName = (xa.Length != cx) ? Convert.ToString(xa[cx++]) : "";
                fields.Caption = (xa.Length != cx) ? Convert.ToString(xa[cx++]) : "";
                fields.CaptionForeColor = (xa.Length != cx)
                                        ? Convert.ToString(xa[cx++]) : "";
                fields.CaptionBackColor = (xa.Length != cx) 
                                        ? Convert.ToString(xa[cx++]) : "";
                fields.Smoking = (xa.Length != cx) ? Convert.ToInt16(xa[cx++]) : (Int16)0;
                fields.Status = (xa.Length != cx) ? Convert.ToInt16(xa[cx++]) : (Int16)0;
                fields.SeatUsing = (xa.Length != cx) ? Convert.ToString(xa[cx++]) : "";
                fields.SeatCount = (xa.Length != cx) 
                                 ? Convert.ToInt16(xa[cx++]) : (Int16)0;
                fields.SeatLocation = (xa.Length != cx)
                                   ? Convert.ToInt16(xa[cx++]) : (Int16)0;
                fields.SeatX = (xa.Length != cx) ? Convert.ToInt16(xa[cx++]) : (Int16)0;
                fields.SeatY = (xa.Length != cx) ? Convert.ToInt16(xa[cx++]) : (Int16)0;
                fields.X = (xa.Length != cx) ? Convert.ToInt32(xa[cx++]) : 0;
                fields.Y = (xa.Length != cx) ? Convert.ToInt32(xa[cx++]) : 0;
                fields.Height = (xa.Length != cx) ? Convert.ToInt32(xa[cx++]) : 0;
                fields.Width = (xa.Length != cx) ? Convert.ToInt32(xa[cx++]) : 0;
                fields.ImagePath = (xa.Length != cx) ? Convert.ToString(xa[cx++]) : "";
                fields.Memo = (xa.Length != cx) ? Convert.ToString(xa[cx++]) : "";
                fields.Color = (xa.Length != cx) ? Convert.ToString(xa[cx++]) : "";
                fields.MultiUse = (xa.Length != cx) ? Convert.ToInt32(xa[cx++]) : 0;
                fields.Preparation = (xa.Length != cx) ? Convert.ToInt32(xa[cx++]) : 0;
                fields.Usage = (xa.Length != cx) ? Convert.ToString(xa[cx++]) : "";
                fields.FillerX2 = (xa.Length != cx) ? Convert.ToString(xa[cx++]) : "";
                fields.CreateDate = (xa.Length != cx) ? Convert.ToInt32(xa[cx++]) : 0;
                fields.CreateTime = (xa.Length != cx) ? Convert.ToInt32(xa[cx++]) : 0;
                fields.CreateUser = (xa.Length != cx) ? Convert.ToInt32(xa[cx++]) : 0;
                fields.UpdateDate = (xa.Length != cx) ? Convert.ToInt32(xa[cx++]) : 0;
                fields.UpdateTime = (xa.Length != cx) ? Convert.ToInt32(xa[cx++]) : 0;
                fields.UpdateUser = (xa.Length != cx) ? Convert.ToInt32(xa[cx++]) : 0;

                this.GetStatus = true;
            }
            catch (Exception err)
            {
                // xa[cx++] advances cx before the conversion runs, so the logged Index is one past
                // the failing element. A bad Shop value at element 2 logs Index=3.
                this.GetStatus = Bf.Errorlog(err, "Index=" + cx);
                throw err;
            }

            return fields;
        }


        /// <summary>
        /// Tab ile ayrılmış string dizisini masa kat alanlarına aktarır
        /// </summary>
        /// <param name="response">
        /// {tr=Bir masa kat bilgisi}
        /// </param>
        /// <returns>
        /// {tr=İşlem sonucu}
        /// </returns>
        public bool StringToFields(string response)
        {
            try
            {
                int cx = 0;
                // Reading starts at element 0, so the string must begin with a record's first
                // field. The result replaces F, and GetStatus reports the parse.
                F = StringToFields(response, ref cx);
            }
            catch (Exception err)
            {
                throw err;
            }

            return GetStatus;
        }

        /// <summary>
        /// Masa kat bilgisi nesnesini tab ile ayrılmış bir stringe aktarır
        /// </summary>
        /// <param name="fields">
        /// {tr=Bir masa kat bilgisi nesnesi}
        /// </param>
        /// <returns>
        /// {tr=Masa kat bilgileri ayrılmış bir string olarak döndürülür}
        /// </returns>
        public StringBuilder FieldsToString(StructITable fields)
        {
            StringBuilder response = new StringBuilder("");
            try
            {
                // Every value, including the last, is followed by Global.SplitChar, so the result
                // always ends with a separator. With a tab separator, the 34 values split into 35
                // elements, the last one empty. The order here must stay aligned with
                // StringToFields and DataToStruct.
                response.Append(fields.Recid + Global.SplitChar);
                response.Append(fields.Company + Global.SplitChar);
                response.Append(fields.Shop + Global.SplitChar);
                response.Append(fields.FloorNo + Global.SplitChar);
                response.Append(fields.TableNo + Global.SplitChar);
                response.Append(fields.Area + Global.SplitChar);
                response.Append(fields.TableName + Global.SplitChar);
                response.Append(fields.Caption + Global.SplitChar);
                response.Append(fields.CaptionForeColor + Global.SplitChar);
                response.Append(fields.CaptionBackColor + Global.SplitChar);
                response.Append(fields.Smoking + Global.SplitChar);
                response.Append(fields.Status + Global.SplitChar);
                response.Append(fields.SeatUsing + Global.SplitChar);
                response.Append(fields.SeatCount + Global.SplitChar);
                response.Append(fields.SeatLocation + Global.SplitChar);
                response.Append(fields.SeatX + Global.SplitChar);
                response.Append(fields.SeatY + Global.SplitChar);
                response.Append(fields.X + Global.SplitChar);
                response.Append(fields.Y + Global.SplitChar);
                response.Append(fields.Height + Global.SplitChar);
                response.Append(fields.Width + Global.SplitChar);
                response.Append(fields.ImagePath + Global.SplitChar);
                response.Append(fields.Memo + Global.SplitChar);
                response.Append(fields.Color + Global.SplitChar);
                response.Append(fields.MultiUse + Global.SplitChar);
                response.Append(fields.Preparation + Global.SplitChar);
                response.Append(fields.Usage + Global.SplitChar);
                response.Append(fields.FillerX2 + Global.SplitChar);
                response.Append(fields.CreateDate + Global.SplitChar);
                response.Append(fields.CreateTime + Global.SplitChar);
                response.Append(fields.CreateUser + Global.SplitChar);
                response.Append(fields.UpdateDate + Global.SplitChar);
                response.Append(fields.UpdateTime + Global.SplitChar);
                response.Append(fields.UpdateUser + Global.SplitChar);

                return response;
            }
            catch (Exception err)
            {
                GetStatus = Bf.Errorlog(err);

                throw err;
            }
        }

        /// <summary>
        /// ITable Structerından sonuç stringi oluşturur
        /// </summary>
        /// <returns></returns>
        public StringBuilder FieldsToString()
        {
            StringBuilder response = new StringBuilder("");
            try
            {
                // This uses the same layout as FieldsToString(StructITable) but reads from F, so
                // the two must be kept in step.
                response.Append(F.Recid + Global.SplitChar);
                response.Append(F.Company +  Global.SplitChar);
                response.Append(F.Shop + Global.SplitChar);
                response.Append(F.FloorNo + Global.SplitChar);
                response.Append(F.TableNo +  Global.SplitChar);
                response.Append(F.Area + Global.SplitChar);
                response.Append(F.TableName + Global.SplitChar);
                response.Append(F.Caption + Global.SplitChar);
                response.Append(F.CaptionForeColor + Global.SplitChar);
                response.Append(F.CaptionBackColor + Global.SplitChar);
                response.Append(F.Smoking + Global.SplitChar);
                response.Append(F.Status + Global.SplitChar);
                response.Append(F.SeatUsing + Global.SplitChar);
                response.Append(F.SeatCount + Global.SplitChar);
                response.Append(F.SeatLocation + Global.SplitChar);
                response.Append(F.SeatX + Global.SplitChar);
                response.Append(F.SeatY + Global.SplitChar);
                response.Append(F.X + Global.SplitChar);
                response.Append(F.Y + Global.SplitChar);
                response.Append(F.Height + Global.SplitChar);
                response.Append(F.Width + Global.SplitChar);
                response.Append(F.ImagePath + Global.SplitChar);
                response.Append(F.Memo + Global.SplitChar);
                response.Append(F.Color + Global.SplitChar);
                response.Append(F.MultiUse + Global.SplitChar);
                response.Append(F.Preparation + Global.SplitChar);
                response.Append(F.Usage + Global.SplitChar);
                response.Append(F.FillerX2 + Global.SplitChar);
                response.Append(F.CreateDate + Global.SplitChar);
                response.Append(F.CreateTime + Global.SplitChar);
                response.Append(F.CreateUser + Global.SplitChar);
                response.Append(F.UpdateDate + Global.SplitChar);
                response.Append(F.UpdateTime + Global.SplitChar);
                response.Append(F.UpdateUser + Global.SplitChar);

                return response;
            }
            catch (Exception err)
            {
                GetStatus = Bf.Errorlog(err);

                throw err;
            }
        }

        /// <summary>
        /// Structure Initialize eder
        /// </summary>
        /// <param name="company">
        /// {tr=Firma}
        /// </param>
        /// <param name="shop">
        /// {tr=İş yeri}
        /// </param>
        /// <param name="floorNo">
        /// {tr=Kat numarası}
        /// </param>
        /// <param name="tableNo">
        /// {tr=Masa numarası}
        /// </param>
        /// <returns>
        /// {tr=Her zaman false döner}
        /// </returns>
        public bool StructInitialize(Int16 company, Int16 shop,
                                     Int16 floorNo, Int16 tableNo)
        {
            try
            {
                // Only the four key fields keep a value. Everything else is zeroed or set to "",
                // never null, so the string and SQL builders receive empty text. GetStatus always
                // ends as false here.
                F.Recid = 0;
                F.Company = company;
                F.Shop = shop;
                F.FloorNo = floorNo;
                F.TableNo = tableNo;
                F.Area = 0;
                F.TableName = "";
                F.Caption = "";
                F.CaptionForeColor = "";
                F.CaptionBackColor = "";
                F.Smoking = 0;
                F.Status = 0;
                F.SeatUsing = "";
                F.SeatCount = 0;
                F.SeatLocation = 0;
                F.SeatX = 0;
                F.SeatY = 0;
                F.X = 0;
                F.Y = 0;
                F.Height = 0;
                F.Width = 0;
                F.ImagePath = "";
                F.Memo = "";
                F.Color = "";
                F.MultiUse = 0;
                F.Preparation = 0;
                F.Usage = "";
                F.FillerX2 = "";
                F.CreateDate = 0;
                F.CreateTime = 0;
                F.CreateUser = 0;
                F.UpdateDate = 0;
                F.UpdateTime = 0;
                F.UpdateUser = 0;

                GetStatus = false;
            }
            catch (Exception err)
            {
                GetStatus = Bf.Errorlog(err);
                throw err;
            }

            return GetStatus;
        }

        /// <summary>
        /// ITable Structerını veri tabanına ekler
        /// </summary>
        /// <param name="data">
        /// Veri iletişim nesnesi. Aktif olarak açık olmalıdır
        /// </param>
        /// <param name="fields">
        /// ITable nesnesi
        /// </param>
        /// <returns>
        /// true=Her şey yolunda gitti,false=Ekleme'de hata var
        /// </returns>
        public bool Insert(BData data, StructITable fields)
        {
            try
            {
                // A false result from Execute is returned as false without logging; only
                // exceptions are logged and rethrown.
                if (!data.Execute(InsertSQL(fields).ToString()))
                {
                    return false;
                }
            }
            catch (Exception err)
            {
                GetStatus = Bf.Errorlog(err, "Insert");

                throw err;
            }

            return true;
        }

        /// <summary>
        /// Structer alanlarını kulanarak 
        /// veri tabanına kayıt girmek içim bir SQL stringi üretir
        /// </summary>
        /// <param name="fields">
        /// ITable nesnesi
        /// </param>
        /// <returns>
        /// {tr=Oluşturulan Insert SQL stringi}
        /// </returns>
        public StringBuilder InsertSQL(StructITable fields)
        {
            StringBuilder SQL = new StringBuilder("");  // SQL statement
            try
            {
                // No column list is given, so the 34 values must match the column count and order
                // of ITable exactly. Recid is inserted as given rather than generated here. Text
                // values go through SqlText and are quoted; numeric values are written bare.
                SQL.Append("Insert into ITable Values (");
                SQL.Append(" " + fields.Recid);
                SQL.Append("," + fields.Company);
                SQL.Append("," + fields.Shop);
                SQL.Append("," + fields.FloorNo);
                SQL.Append("," + fields.TableNo);
                SQL.Append("," + fields.Area);
                SQL.Append(",'" + SqlText(fields.TableName) + "'");
                SQL.Append(",'" + SqlText(fields.Caption) + "'");
                SQL.Append(",'" + SqlText(fields.CaptionForeColor) + "'");
                SQL.Append(",'" + SqlText(fields.CaptionBackColor) + "'");
                SQL.Append("," + fields.Smoking);
                SQL.Append("," + fields.Status);
                SQL.Append(",'" + SqlText(fields.SeatUsing) + "'");
                SQL.Append("," + fields.SeatCount);
                SQL.Append("," + fields.SeatLocation);
                SQL.Append("," + fields.SeatX);
                SQL.Append("," + fields.SeatY);
                SQL.Append("," + fields.X);
                SQL.Append("," + fields.Y);
                SQL.Append("," + fields.Height);
                SQL.Append("," + fields.Width);
                SQL.Append(",'" + SqlText(fields.ImagePath) + "'");
                SQL.Append(",'" + SqlText(fields.Memo) + "'");
                SQL.Append(",'" + SqlText(fields.Color) + "'");
                SQL.Append("," + fields.MultiUse);
                SQL.Append("," + fields.Preparation);
                SQL.Append(",'" + SqlText(fields.Usage) + "'");
                SQL.Append(",'" + SqlText(fields.FillerX2) + "'");
                SQL.Append("," + fields.CreateDate);
                SQL.Append("," + fields.CreateTime);
                SQL.Append("," + fields.CreateUser);
                SQL.Append("," + fields.UpdateDate);
                SQL.Append("," + fields.UpdateTime);
                SQL.Append("," + fields.UpdateUser);
                SQL.Append(")");

                return SQL;
            }
            catch (Exception err)
            {
                GetStatus = Bf.Errorlog(err, "SQL=" + SQL);
                throw err;
            }
        }

        /// <summary>
        /// ITable Structerını veri tabanında günceller
        /// </summary>
        /// <param name="data">
        /// Veri iletişim nesnesi. Aktif olarak açık olmalıdır
        /// </param>
        /// <param name="fields">
        /// ITable nesnesi
        /// </param>
        /// <returns>
        /// true=Her şey yolunda gitti,false=Güncelleme'de hata var
        /// </returns>
        public bool Update(BData data, StructITable fields)
        {
            try
            {
                // As with Insert, a false result from Execute is returned as false without
                // logging.
                if (!data.Execute(UpdateSQL(fields).ToString()))
                {
                    return false;
                }
            }
            catch (Exception err)
            {
                Bf.Errorlog(err, "Update" );

                throw err;
            }

            return true;
        }

        /// <summary>
        /// Structer alanlarını kulanarak 
        /// veri tabanındaki kaydı güncellemek için bir SQL stringi üretir
        /// </summary>
        /// <param name="fields">
        /// ITable nesnesi
        /// </param>
        /// <returns>
        /// {tr=Oluşturulan Update SQL stringi}
        /// </returns>
        public StringBuilder UpdateSQL(StructITable fields)
        {
            StringBuilder SQL = new StringBuilder("");  // SQL statement
            try
            {
                // The four key fields identify the row in the Where clause and are not in the Set
                // list, so an update cannot move a record to another company, shop, floor or table
                // number. Recid is overwritten with the struct value.
                SQL.Append("Update ITable Set");
                SQL.Append(" ITable.Recid=" + fields.Recid);
                SQL.Append(",ITable.Attr=" + fields.Area);
                SQL.Append(",ITable.TableName='" + SqlText(fields.TableName) + "'");
                SQL.Append(",ITable.Caption='" + SqlText(fields.Caption) + "'");
                SQL.Append(",ITable.CaptionForeColor='" + SqlText(fields.CaptionForeColor) + "'");
                SQL.Append(",ITable.CaptionBackColor='" + SqlText(fields.CaptionBackColor) + "'");
                SQL.Append(",ITable.Smoking=" + fields.Smoking);
                SQL.Append(",ITable.Status=" + fields.Status);
                SQL.Append(",ITable.SeatUsing='" + SqlText(fields.SeatUsing) + "'");
                SQL.Append(",ITable.SeatCount=" + fields.SeatCount);
                SQL.Append(",ITable.SeatLocation=" + fields.SeatLocation);
                SQL.Append(",ITable.SeatX=" + fields.SeatX);
                SQL.Append(",ITable.SeatY=" + fields.SeatY);
                SQL.Append(",ITable.X=" + fields.X);
                SQL.Append(",ITable.Y=" + fields.Y);
                SQL.Append(",ITable.Height=" + fields.Height);
                SQL.Append(",ITable.Width=" + fields.Width);
                SQL.Append(",ITable.ImagePath='" + SqlText(fields.ImagePath) + "'");
                SQL.Append(",ITable.Memo='" + SqlText(fields.Memo) + "'");
                SQL.Append(",ITable.Color='" + SqlText(fields.Color) + "'");
                // Struct field names differ from the column names here: MultiUse is stored in
                // Filler1, Preparation in Filler2, and Usage in FillerX1.
                SQL.Append(",ITable.Filler1=" + fields.MultiUse);
                SQL.Append(",ITable.Filler2=" + fields.Preparation);
                SQL.Append(",ITable.FillerX1='" + SqlText(fields.Usage) + "'");
                SQL.Append(",ITable.FillerX2='" + SqlText(fields.FillerX2) + "'");
                SQL.Append(",ITable.CreateDate=" + fields.CreateDate);
                SQL.Append(",ITable.CreateTime=" + fields.CreateTime);
                SQL.Append(",ITable.CreateUser=" + fields.CreateUser);
                SQL.Append(",ITable.UpdateDate=" + fields.UpdateDate);
                SQL.Append(",ITable.UpdateTime=" + fields.UpdateTime);
                SQL.Append(",ITable.UpdateUser=" + fields.UpdateUser);
                SQL.Append(" Where ITable.Company=" + fields.Company);
                SQL.Append("   And ITable.Shop=" + fields.Shop);
                SQL.Append("   And ITable.FloorNo=" + fields.FloorNo);
                SQL.Append("   And ITable.TableNo=" + fields.TableNo);

                return SQL;
            }
            catch (Exception err)
            {
                Bf.Errorlog(err, "SQL=" + SQL);
                throw err;
            }
        }


        /// <summary>
        /// Bu masayı silmek için kullanılır
        /// </summary>
        /// <param name="data">
        /// {tr=Veri tabanı nesnesi}
        /// </param>
        /// <param name="fields">
        /// {tr=Yapı alanları}
        /// </param>
        /// <returns>
        /// {tr=isleme sonucu true latın false olarak gönderilir}
        /// </returns>
        public bool Delete(BData data, StructITable fields,int mode)
        {
            try
            {
                if (!data.Execute(DeleteSQL(fields,mode).ToString()))
                {
                    return false;
                }
            }
            catch (Exception err)
            {
                this.GetStatus = Bf.Errorlog(err);

                throw err;
            }

            return true;
        }

        /// <summary>
        /// Bu tableı silmek için kullanılır
        /// </summary>
        /// <param name="fields">
        /// {tr=Yapı alanları}
        /// </param>
        /// <returns>
        /// {tr=Oluşturulan Delete SQL stringi}
        /// </returns>
        public StringBuilder DeleteSQL(StructITable fields,int mode)
        {
            // SQL satımentı oluşturulur.
            StringBuilder SQL = new StringBuilder("");

            try
            {
                SQL.Append("Delete From ITable");
                // Mode 0 deletes only the row matching the four keys. Any other mode produces a
                // Delete with no Where clause, which removes every row of ITable.
                if (mode == 0)
                {
                    SQL.Append(" Where ITable.Company=" + fields.Company);
                    SQL.Append("   And ITable.Shop=" + fields.Shop);
                    SQL.Append("   And ITable.FloorNo=" + fields.FloorNo);
                    SQL.Append("   And ITable.TableNo=" + fields.TableNo);
                }
                return SQL;
            }
            catch (Exception err)
            {
                Bf.Errorlog(err, "SQL=" + SQL);

                throw err;
            }
        }

        /// <summary>
        /// SQL içine yazılacak metindeki tek tırnakları çiftler
        /// </summary>
        private static string SqlText(string value)
        {
            // Null becomes empty text, and each single quote is doubled so the value stays inside
            // its quoted SQL literal: it's becomes it''s.
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// Masa üzerinde seçilen koltuk numaralarını SeatUsing bilgisine ekler veya çıkarır
        /// </summary>
        /// <param name="add">
        /// {tr=true=>Ekle, false=>Çıkar}
        /// </param>
        /// <param name="seat">
        /// {tr=Masa üzerinde seçilen koltuk numaralarının bilgisi}
        /// </param>
        /// <returns>
        /// {tr=Kullanılmakta olan koltukların bilgisi dökülür}
        /// </returns>
        public string SetSeatUsing(bool add,short[] seat)
        {
            try
            {
                // A null or empty selection returns the current SeatUsing unchanged. The method
                // only returns the new list and never writes F.SeatUsing, so the caller must store
                // the result.
                if (seat == null || seat.Length == 0)
                {
                    return this.F.SeatUsing;
                }

                // SeatUsing is a comma-separated list of seat numbers such as "1,3". Each entry
                // must parse as Int16, or a FormatException is thrown.
                string[] zStr = new string[0];
                if (this.F.SeatUsing != "")
                {
                    zStr = this.F.SeatUsing.Split(new char[] { ',' });
                }

                short[] left = new Int16[zStr.Length];

                bool found = false;
                for (int i = 0; i < zStr.Length; i++)
                {
                    left[i] = Convert.ToInt16(zStr[i].Trim());
                }

                for (int i = 0; i < seat.Length; i++)
                {
                    found = false;
                    for (int j = 0; j < left.Length; j++)
                    {
                        if (seat[i] == left[j])
                        {
                            found = true;
                            if (!add)
                            {
                                // Removal marks the entry with 0 instead of shrinking the array,
                                // and zeros are skipped when the result is built. As a result,
                                // seat number 0 is never kept in the list.
                                left[j] = 0;
                            }
                            break;
                        }
                    }

                    if (!found)
                    {
                        // A seat already in the list is not added twice. This also holds for a
                        // number repeated within seat itself, because the newly appended value is
                        // found on the next pass.
                        if (add)
                        {
                            Array.Resize(ref left, left.Length + 1);
                            left[left.Length - 1] = seat[i];
                        }
                    }
                }
                // For example, with SeatUsing "1,3", adding {3,5} returns "1,3,5" and removing {3}
                // returns "1". Existing seats come first, followed by new ones in the order given.
                string res = "";
                for (int i = 0; i < left.Length; i++)
                {
                    if (left[i] == 0) continue;
 
                    if (res != "") res += ",";
                    res += left[i].ToString();
                }

                return res;

            }
            catch (Exception err)
            {
                throw err;
            }

        }

        /// <summary>
        /// Seçilen koltukları verir
        /// </summary>
        /// <returns>
        /// {tr=Seçilen koltukların numaraları}
        /// </returns>

        public Int16[] GetSeat()
        {
            try
            {
                Int16[] left = new Int16[0];

                // A blank or whitespace-only SeatUsing yields an empty array rather than a single
                // zero entry. Spaces around entries are trimmed, so "1, 3" gives {1, 3}.
                if (this.F.SeatUsing.Trim() == "")
                {
                    return left;
                }

                string[] zStr = this.F.SeatUsing.Split(new char[]{','});
                left = new Int16[zStr.Length];
                for (int i = 0; i < zStr.Length; i++)
                {
                    left[i] = Convert.ToInt16(zStr[i].Trim());
                }
                return left;
            }
            catch (Exception err)
            {
                throw err;
            }
        }

        /// <summary>
        /// ITable tablosu veri yapısı
        /// </summary>
        public struct StructITable
        {
            /// <summary>
            /// {tr=Record ındeksi}
            /// </summary>
            public Int16 Recid;

            /// <summary>
            /// {tr=Firma}
            /// </summary>
            public Int16 Company;

            /// <summary>
            /// {tr=İş yeri}
            /// </summary>
            public Int16 Shop;

            /// <summary>
            /// {tr=Kat numarası}
            /// </summary>
            public Int16 FloorNo;

            /// <summary>
            /// {tr=Masa numarası }
            /// </summary>
            public Int16 TableNo;

            /// <summary>
            /// {tr=Masa alanı}
            /// </summary>
            public Int16 Area;

            /// <summary>
            /// {tr=Masa adı}
            /// </summary>
            public string TableName;

            /// <summary>
            /// {tr=Başlık}
            /// </summary>
            public string Caption;

            /// <summary>
            /// {tr=Başlık ön renk}
            /// </summary>
            public string CaptionForeColor;

            /// <summary>
            /// {tr=Başlık Arka renk}
            /// </summary>
            public string CaptionBackColor;

            /// <summary>
            /// {tr=Sigara içilebilir mi?(0)H,(1)E}
            /// </summary>
            public Int16 Smoking;

            /// <summary>
            /// {tr=Masa ne durumda.(0)=Boş,(1)=Doluysa,(2)=Hesap alındı,(3)=Özel üyeye kapalı}
            /// </summary>
            public Int16 Status;

            /// <summary>
            /// {tr=Kolton Kullanım Bilgisi}
            /// </summary>
            public string SeatUsing;

            /// <summary>
            /// {tr=Koltuk sayısı (0=bilinmez)}
            /// </summary>
            public Int16 SeatCount;

            /// <summary>
            /// {tr=Koltuk yerleşim (seçenekler countSeatLocGrp de açıklandı)}
            /// </summary>
            public Int16 SeatLocation;

            /// <summary>
            /// {tr=Koltuk var ise X yönünden adedi}
            /// </summary>
            public Int16 SeatX;

            /// <summary>
            /// {tr=Koltuk var ise Y yönünden adedi}
            /// </summary>
            public Int16 SeatY;

            /// <summary>
            /// {tr=Ekran üzerindeki yatay konum}
            /// </summary>
            public Int32 X;

            /// <summary>
            /// {tr=Ekran üzerindeki düşey konum}
            /// </summary>
            public Int32 Y;

            /// <summary>
            /// {tr=Yükseklik}
            /// </summary>
            public Int32 Height;

            /// <summary>
            /// {tr=Genişlik}
            /// </summary>
            public Int32 Width;

            /// <summary>
            /// {tr=Image için alanlar}
            /// </summary>
            public string ImagePath;

            /// <summary>
            /// {tr=Not}
            /// </summary>
            public string Memo;

            /// <summary>
            /// {tr=Renk}
            /// </summary>
            public string Color;

            /// <summary>
            /// {tr=Çoklu recete kullanabilir mi? (0)Hayır,(1)Evet}
            /// </summary>
            public Int32 MultiUse;

            /// <summary>
            /// {tr=Reçete ismini tutarken Reçetelerde Tablo.No numaralarını tutar}
            /// </summary>
            public Int32 Preparation;

            /// <summary>
            /// {tr=Bu alanı reçete objelerine özel olarak kullanır}
            /// </summary>
            public string Usage;

            /// <summary>
            /// {tr=Bu alan Color ve ImagePath alanlarının bilgilerini birleştirerek bellekte tutar}
            /// </summary>
            public string FillerX2;

            /// <summary>
            /// {tr=Oluşturma tarihi YYYYMMDD}
            /// </summary>
            public Int32 CreateDate;

            /// <summary>
            /// {tr=Oluşturma saati HHMMSS}
            /// </summary>
            public Int32 CreateTime;

            /// <summary>
            /// {tr=Oluşturan kullanıcı}
            /// </summary>
            public Int32 CreateUser;

            /// <summary>
            /// {tr=Güncelleme tarihi YYYYMMDD}
            /// </summary>
            public Int32 UpdateDate;

            /// <summary>
            /// {tr=Güncelleme saati HHMMSS}
            /// </summary>
            public Int32 UpdateTime;

            /// <summary>
            /// {tr=Güncelleyen kullanıcı}
            /// </summary>
            public Int32 UpdateUser;
        }

        /// <summary>
        /// {tr=ITable tablosunun verisi}
        /// </summary>
        public StructITable F = new StructITable();

        /// <summary>
        /// {tr=Veri okunmase ve işlenmesindeki başarı/hata bilgisi
        /// False=>Hatalıdır
        /// True==>Doğrudur}
        /// </summary>
        public bool GetStatus = false;

    } //   public class
} //  namespace
