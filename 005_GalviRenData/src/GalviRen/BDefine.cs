/*
 * Holds flat record structs that move between typed fields and separator-joined text.
 * StructTCommon (27 numbers) and StructTFields (120 strings) are read either from a BData source
 * or from a string array, through a cursor cx passed by ref, so one array can feed a StructTCommon
 * and then a StructTFields in turn. The other structs are built by ToStruct(C, D), which copies a
 * few values from the StructTCommon and converts the rest from fixed positions in D.TFields. Each
 * ToStringBuilder writes its fields in declaration order, each followed by Global.SplitChar. Every
 * catch passes the exception to Bf.Errorlog and rethrows it.
 */
using System;
using System.Text;
#region DLL IMPORTS
using GalviRen.Data;
using GalviRen.Common;
#endregion DLL IMPORTS

namespace GalviRen
{
    /// <summary>
    /// Apart from an empty constructor, the class holds only nested struct types, so an instance
    /// carries no state. Callers name the types as BDefine.StructTCommon and so on, and none of the
    /// nested structs refers to an outer instance.
    /// </summary>
    public class BDefine
    {
        #region OTHER STRUCTURE DEFINITIONS

        /// <summary>
        /// Plain holder of three strings, with no conversion methods, unlike the structs below. A
        /// default instance has all three fields null.
        /// </summary>
        public struct PFields
        {
            public string Name;
            public string FieldName;
            public string FieldValue;
        }

        #endregion OTHER STRUCTURE DEFINITIONS

        /// <summary>
        /// Empty constructor; there are no instance fields to set up, so new BDefine() gives
        /// nothing the nested structs depend on.
        /// </summary>
        public BDefine()
        {

        }

        #region DATA STRUCTURE DEFINITIONS

        /// <summary>
        /// Header record of 27 numeric fields mixing Int16 and Int32, with no strings or arrays. A
        /// default instance is therefore already all zeros, the same state StructInitialize writes.
        /// The declaration order is the position order shared by ToStringBuilder and both ToStruct
        /// overloads. Adding, removing or reordering a field means changing all three at the same
        /// position, or the text and the parsed values drift out of step.
        /// </summary>
        public struct StructTCommon
        {
            public Int16 SShop;
            public Int32 SDate;
            public Int32 STime;
            public Int32 Invoice;
            public Int16 Invoice2;
            public Int32 GDate;
            public Int32 InputUser;
            public Int16 TKbn;
            public Int16 TAttr;
            public Int16 TJTKbn;
            public Int16 TNaiyo;
            public Int16 TMedia;
            public Int16 TNo;
            public Int32 TDate;
            public Int32 TTime;
            public Int16 Status;
            public Int16 Stop;
            public Int16 KKbn;
            public Int16 KGroup;
            public Int16 SGroup;
            public Int16 Goods;
            public Int16 GGroup;
            public Int32 SUser;
            public Int16 ZaimuNo;
            public Int32 TInvoice;
            /// <summary>
            /// Filler1 and Filler2 are carried through text and parsing like any other field and
            /// hold the last two of the 27 positions, so values written in those positions reach
            /// Filler1 and Filler2.
            /// </summary>
            public Int32 Filler1;
            public Int32 Filler2;

            #region TOSTRINGBUILDER

            /// <summary>
            /// Builds one segment per field, in declaration order: the field's ToString followed by
            /// Global.SplitChar. The last field also gets a separator, so there are exactly 27
            /// separators. For example, SShop = 3 with every other field zero gives "3", a
            /// separator, then 26 times "0" and a separator.
            /// </summary>
            public StringBuilder ToStringBuilder()
            {
                try
                {
                    // A fresh builder is returned rather than a string, so a caller can keep
                    // appending, for example a StructTFields block after this header.
                    StringBuilder sb = new StringBuilder("");
                    sb.Append(this.SShop.ToString()   + Global.SplitChar);
                    sb.Append(this.SDate.ToString()   + Global.SplitChar);
                    sb.Append(this.STime.ToString()   + Global.SplitChar);
                    sb.Append(this.Invoice.ToString() + Global.SplitChar);
                    sb.Append(this.Invoice2.ToString() + Global.SplitChar);
                    sb.Append(this.GDate.ToString() + Global.SplitChar);
                    sb.Append(this.InputUser.ToString() + Global.SplitChar);
                    sb.Append(this.TKbn.ToString()    + Global.SplitChar);
                    sb.Append(this.TAttr.ToString()   + Global.SplitChar);
                    sb.Append(this.TJTKbn.ToString()  + Global.SplitChar);
                    sb.Append(this.TNaiyo.ToString()  + Global.SplitChar);
                    sb.Append(this.TMedia.ToString()  + Global.SplitChar);
                    sb.Append(this.TNo.ToString()     + Global.SplitChar);
                    sb.Append(this.TDate.ToString()   + Global.SplitChar);
                    sb.Append(this.TTime.ToString()   + Global.SplitChar);
                    sb.Append(this.Status.ToString()  + Global.SplitChar);
                    sb.Append(this.Stop.ToString()    + Global.SplitChar);
                    sb.Append(this.KKbn.ToString()    + Global.SplitChar);
                    sb.Append(this.KGroup.ToString()  + Global.SplitChar);
                    sb.Append(this.SGroup.ToString()  + Global.SplitChar);
                    sb.Append(this.Goods.ToString()   + Global.SplitChar);
                    sb.Append(this.GGroup.ToString()  + Global.SplitChar);
                    sb.Append(this.SUser.ToString()   + Global.SplitChar);
                    sb.Append(this.ZaimuNo.ToString() + Global.SplitChar);
                    sb.Append(this.TInvoice.ToString() + Global.SplitChar);
                    sb.Append(this.Filler1.ToString() + Global.SplitChar);
                    // Because of the trailing separator, splitting the finished text with
                    // String.Split on the same character yields 28 entries, the last one empty,
                    // which a parser has to allow for.
                    sb.Append(this.Filler2.ToString() + Global.SplitChar);
                    return sb;
                }
                catch (Exception er)
                {
                    // The exception is handed to Bf.Errorlog and then thrown again, so callers
                    // still see every failure.
                    Bf.Errorlog(er);
                    throw er;
                }
            }

            #endregion TOSTRINGBUILDER

            #region TOSTRUCT

            /// <summary>
            /// Returns a new struct read from data and ignores the fields of the instance it is
            /// called on. cx is passed by ref to each of the 27 reads, so the position the reads
            /// leave is visible to the caller afterwards. The read order and the Int16/Int32 choice
            /// for each position must match ToStringBuilder and the string-array overload.
            /// </summary>
            public StructTCommon ToStruct(BData data,ref int cx)
            {
                try
                {
                    // No new is used, so the compiler's definite-assignment rule requires every
                    // field to be set before return. Adding a field without a matching read here
                    // fails to compile, which keeps this method in step with the struct.
                    StructTCommon c;
                    // The first read starts at whatever cx the caller passed in, so a record can
                    // sit at any offset in the source.
                    c.SShop  = data.ToInt16(ref cx);
                    c.SDate  = data.ToInt32(ref cx);
                    c.STime  = data.ToInt32(ref cx);
                    c.Invoice = data.ToInt32(ref cx);
                    c.Invoice2 = data.ToInt16(ref cx);
                    c.GDate = data.ToInt32(ref cx);
                    c.InputUser = data.ToInt32(ref cx);
                    c.TKbn    = data.ToInt16(ref cx);
                    c.TAttr   = data.ToInt16(ref cx);
                    c.TJTKbn  = data.ToInt16(ref cx);
                    c.TNaiyo  = data.ToInt16(ref cx);
                    c.TMedia  = data.ToInt16(ref cx);
                    c.TNo     = data.ToInt16(ref cx);
                    c.TDate   = data.ToInt32(ref cx);
                    c.TTime   = data.ToInt32(ref cx);
                    c.Status  = data.ToInt16(ref cx);
                    c.Stop    = data.ToInt16(ref cx);
                    c.KKbn    = data.ToInt16(ref cx);
                    c.KGroup  = data.ToInt16(ref cx);
                    c.SGroup  = data.ToInt16(ref cx);
                    c.Goods   = data.ToInt16(ref cx);
                    c.GGroup  = data.ToInt16(ref cx);
                    c.SUser   = data.ToInt32(ref cx);
                    c.ZaimuNo = data.ToInt16(ref cx);
                    c.TInvoice = data.ToInt32(ref cx);
                    c.Filler1 = data.ToInt32(ref cx);
                    c.Filler2 = data.ToInt32(ref cx);
                    return c;
                }
                catch (Exception er)
                {
                    // The log message adds the name from data.dr.GetName(cx) and the index as cx
                    // stands when the failure reached the catch, which points at the position
                    // where reading stopped.
                    Bf.Errorlog(er,"Data Fields=" + data.dr.GetName(cx) + ".Index=" + cx.ToString());
                    throw er;
                }
            }
            /// <summary>
            /// Parses the same 27 positions from a string array starting at cx. fields is passed by
            /// ref but never reassigned. Each value taken moves cx forward by one. Once cx equals
            /// fields.Length, the remaining fields get 0 and cx stops moving, so a short array
            /// fills the tail with zeros instead of failing.
            /// </summary>
            public StructTCommon ToStruct(ref string[] fields,ref int cx)
            {
                try
                {
                    // Here the struct starts from new StructTCommon(), but every field is assigned
                    // below anyway.
                    StructTCommon c = new StructTCommon();
                    // If cx is not yet at the end, fields[cx] is converted and cx is incremented;
                    // otherwise 0 is used and cx is left alone. Example: a 5-entry array with cx =
                    // 2 fills SShop, SDate and STime from entries 2 to 4, leaves cx = 5, and zeros
                    // Invoice onward. If cx starts beyond Length, the != test passes and indexing
                    // throws IndexOutOfRangeException. Convert.ToInt16 gives 0 for a null entry,
                    // throws FormatException for "abc" and throws OverflowException for "40000".
                    c.SShop  = fields.Length != cx ? System.Convert.ToInt16(fields[cx++]) : (Int16)0;
                    c.SDate  = fields.Length != cx ? System.Convert.ToInt32(fields[cx++]) : (Int32)0;
                    c.STime  = fields.Length != cx ? System.Convert.ToInt32(fields[cx++]) : (Int32)0;
                    c.Invoice = fields.Length != cx ? System.Convert.ToInt32(fields[cx++]) : (Int32)0;
                    c.Invoice2 = fields.Length != cx ? System.Convert.ToInt16(fields[cx++]) : (Int16)0;
                    c.GDate = fields.Length != cx ? System.Convert.ToInt32(fields[cx++]) : (Int32)0;
                    c.InputUser = fields.Length != cx ? System.Convert.ToInt32(fields[cx++]) : (Int32)0;
                    c.TKbn    = fields.Length != cx ? System.Convert.ToInt16(fields[cx++]) : (Int16)0;
                    c.TAttr   = fields.Length != cx ? System.Convert.ToInt16(fields[cx++]) : (Int16)0;
                    c.TJTKbn  = fields.Length != cx ? System.Convert.ToInt16(fields[cx++]) : (Int16)0;
                    c.TNaiyo  = fields.Length != cx ? System.Convert.ToInt16(fields[cx++]) : (Int16)0;
                    c.TMedia  = fields.Length != cx ? System.Convert.ToInt16(fields[cx++]) : (Int16)0;
                    c.TNo     = fields.Length != cx ? System.Convert.ToInt16(fields[cx++]) : (Int16)0;
                    c.TDate   = fields.Length != cx ? System.Convert.ToInt32(fields[cx++]) : (Int32)0;
                    c.TTime   = fields.Length != cx ? System.Convert.ToInt32(fields[cx++]) : (Int32)0;
                    c.Status  = fields.Length != cx ? System.Convert.ToInt16(fields[cx++]) : (Int16)0;
                    c.Stop    = fields.Length != cx ? System.Convert.ToInt16(fields[cx++]) : (Int16)0;
                    c.KKbn    = fields.Length != cx ? System.Convert.ToInt16(fields[cx++]) : (Int16)0;
                    c.KGroup  = fields.Length != cx ? System.Convert.ToInt16(fields[cx++]) : (Int16)0;
                    c.SGroup  = fields.Length != cx ? System.Convert.ToInt16(fields[cx++]) : (Int16)0;
                    c.Goods   = fields.Length != cx ? System.Convert.ToInt16(fields[cx++]) : (Int16)0;
                    c.GGroup  = fields.Length != cx ? System.Convert.ToInt16(fields[cx++]) : (Int16)0;
                    c.SUser   = fields.Length != cx ? System.Convert.ToInt32(fields[cx++]) : (Int32)0;
                    c.ZaimuNo = fields.Length != cx ? System.Convert.ToInt16(fields[cx++]) : (Int16)0;
                    c.TInvoice = fields.Length != cx ? System.Convert.ToInt32(fields[cx++]) : (Int32)0;
                    c.Filler1 = fields.Length != cx ? System.Convert.ToInt32(fields[cx++]) : (Int32)0;
                    // After the last field, cx points just past Filler2, or stays at Length.
                    // Starting from 0 with at least 27 entries it ends at 27, ready for
                    // StructTFields.ToStruct on the same array.
                    c.Filler2 = fields.Length != cx ? System.Convert.ToInt32(fields[cx++]) : (Int32)0;
                    return c;
                }
                catch (Exception er)
                {
                    // Unlike the BData overload, this message carries no field position, so the
                    // failing entry can only be found from the caller's cx.
                    Bf.Errorlog(er);
                    throw er;
                }
            }
            #endregion TOSTRUCT

            #region STRUCTINIT

            /// <summary>
            /// Resets every field to zero in place, which equals default(StructTCommon). Because
            /// this is a struct, the call only has a lasting effect on a variable or array element.
            /// Called on a copy, such as a property's return value, it changes the copy alone.
            /// </summary>
            public void StructInitialize()
            {
                try
                {
                    this.SShop  = 0;
                    this.SDate  = 0;
                    this.STime  = 0;
                    this.Invoice = 0;
                    this.Invoice2 = 0;
                    this.GDate = 0;
                    this.InputUser = 0;
                    this.TKbn    = 0;
                    this.TAttr   = 0;
                    this.TJTKbn  = 0;
                    this.TNaiyo  = 0;
                    this.TMedia  = 0;
                    this.TNo     = 0;
                    this.TDate   = 0;
                    this.TTime   = 0;
                    this.Status  = 0;
                    this.Stop    = 0;
                    this.KKbn    = 0;
                    this.KGroup  = 0;
                    this.SGroup  = 0;
                    this.Goods   = 0;
                    this.GGroup  = 0;
                    this.SUser   = 0;
                    this.ZaimuNo = 0;
                    this.TInvoice = 0;
                    this.Filler1 = 0;
                    this.Filler2 = 0;
                }
                catch (Exception er)
                {
                    Bf.Errorlog(er);
                    throw er;
                }
            }

            #endregion STRUCTINIT
        }

        /// <summary>
        /// Wraps a string array that is treated as exactly 120 positional text values. The
        /// specialised structs below convert typed values out of it by fixed index. A default
        /// instance has TFields null, which only ToStringBuilder handles.
        /// </summary>
        public struct StructTFields
        {
            /// <summary>
            /// Expected to hold 120 entries. ToStringBuilder throws at index n on an array of
            /// length n below 120 and ignores entries past 119. Struct copies share the same array
            /// reference, so writing TFields[i] through one copy is seen through the others.
            /// </summary>
            public string[] TFields;

            /// <summary>
            /// Writes 120 segments whether or not TFields is set, so the block's width in the text
            /// never changes.
            /// </summary>
            public StringBuilder ToStringBuilder()
            {
                StringBuilder sb = new StringBuilder("");
                try
                {
                    int i;
                    // A null array is written as 120 empty segments, that is 120 separators with
                    // nothing between them, instead of throwing.
                    if (TFields == null)
                    {
                        for (i = 0; i < 120; i++)
                        {
                            sb.Append("" + Global.SplitChar);
                        }
                    }
                    else
                    {
                        for (i = 0; i < 120; i++)
                        {
                            // A null entry concatenated with Global.SplitChar gives just the
                            // separator, so null and "" entries produce the same text.
                            sb.Append(this.TFields[i] + Global.SplitChar);
                        }
                    }
                    return sb;
                }
                catch (Exception er)
                {
                    Bf.Errorlog(er);
                    throw er;
                }
            }

            /// <summary>
            /// Reads 120 strings from data, passing cx by ref to each read, into a new array. The
            /// instance's own array is not used or changed.
            /// </summary>
            public StructTFields ToStruct(BData data, ref int cx)
            {
                try
                {
                    // t has a single field, assigned on the next line, so definite assignment is
                    // satisfied without new.
                    StructTFields t;
                    t.TFields = new string[120];
                    for (int i = 0; i < 120; i++)
                    {
                        t.TFields[i] = data.ToString(ref cx);
                    }

                    return t;
                }
                catch (Exception er)
                {
                    // Same position-reporting message as StructTCommon's BData overload, with the
                    // column name and index at the point of failure.
                    Bf.Errorlog(er,"Data Fields=" + data.dr.GetName(cx) + ".Index=" + cx.ToString());
                    throw er;
                }
            }
            /// <summary>
            /// String-array counterpart. Once cx reaches fields.Length, the remaining slots get ""
            /// and cx stops. Example: on a 30-entry array after StructTCommon has moved cx from 0
            /// to 27, slots 0 to 2 take entries 27 to 29 and slots 3 to 119 become "".
            /// Convert.ToString on a string returns it unchanged, so a null entry stays null.
            /// </summary>
            public StructTFields ToStruct(ref string[] fields, ref int cx)
            {
                try
                {
                    StructTFields t;
                    t.TFields = new string[120];
                    for (int i = 0; i < 120; i++)
                    {
                        // The end test is != rather than <, so a cx already past Length indexes
                        // out of range and reaches the catch.
                        t.TFields[i] = fields.Length != cx ? System.Convert.ToString(fields[cx++]) : "";
                    }

                    return t;
                }
                catch (Exception er)
                {
                    Bf.Errorlog(er);
                    throw er;
                }
            }
            /// <summary>
            /// Replaces TFields with a new array of 120 empty strings instead of clearing the old
            /// one. Any other copy of the struct keeps the old array and its contents. Afterwards
            /// ToStringBuilder takes its non-null branch, but the text is the same 120 empty
            /// segments.
            /// </summary>
            public void StructInitialize()
            {
                try
                {
                    TFields = new string[120];
                    for (int i = 0; i < 120; i++)
                    {
                        TFields[i] = "";
                    }
                }
                catch (Exception er)
                {
                    Bf.Errorlog(er);
                    throw er;
                }
            }
        }

        /// <summary>
        /// Record built from a StructTCommon and a StructTFields block, with Goods, GGroup and
        /// SUser from the header and the rest from fixed block positions or constants. It holds two
        /// arrays and several strings, so a default instance is not ready for ToStringBuilder until
        /// ToStruct or the caller fills them.
        /// </summary>
        public struct StructTKeiyaku
        {
            //商品 ////////////////////////////////////////////////////////////
            public Int16 Goods;
            public Int16 GGroup;
            //入金関係 ////////////////////////////////////////////////////////
            public Int16 PayCycle;
            public Int16 PayDay;
            public Int16 PayClass;
            public Int64 PayKin;
            public Int16 PayCount;
            //ボーナス ////////////////////////////////////////////////////////
            public Int16 Bonus1;
            public Int16 Bonus2;
            public Int64 Bonus;
            //利率 ////////////////////////////////////////////////////////////
            public Decimal Ratek;
            public Decimal Ratei;
            //クレジット //////////////////////////////////////////////////////
            public Int16 CNo;
            public Int16 CClass;
            public Int16 CKbn;
            public Int32 CDate;
            public Int32 CKigen;
            public Int64 CLimit;
            //契約 ////////////////////////////////////////////////////////////
            public Int32 PlanNo;
            public Int64 RLimit;                          //約定極度
            public Int64 IKin;
            public Int64 TKin;
            public Int32 SUser;
            //極度支払い //////////////////////////////////////////////////////
            public Int32 KJDate;
            public Int64 KJKin;
            /// <summary>
            /// Five entries, filled from TFields 53 to 57 by ToStruct. ToStringBuilder reads
            /// indices 0 to 4, so a null or shorter array throws there.
            /// </summary>
            public Int64[] HCustNo;
            /// <summary>
            /// Five entries; ToStruct sets all of them to 0 and never reads them from the block.
            /// </summary>
            public Int32[] HSNo;
            //カード関係 //////////////////////////////////////////////////////
            public Int32 CardNo;
            public Int16 CardStatus;
            /// <summary>
            /// ToStruct sets this to "". ToStringBuilder calls ToString() on it, so a null value,
            /// as in a default instance, throws NullReferenceException, which is logged and
            /// rethrown.
            /// </summary>
            public string CardPassword;
            public Int16 CardCode;
            public Int32 CardNoOld;
            //前回変更 ////////////////////////////////////////////////////////
            public Int32 MDate;
            public Int16 MShop;
            public Int16 MMedia;
            public Int16 MNo;
            public Int16 KMedia;
            public Int16 KMedia2;
            public Int16 MKbn;
            //指定口座 ////////////////////////////////////////////////////////
            public Int16 SCode1;
            public Int64 SKin1;
            public Int16 SCode2;
            public Int64 SKin2;
            public Int16 SCode3;
            public Int64 SKin3;
            public Int16 SCode4;
            public Int64 SKin4;
            public Int16 SCode5;
            public Int64 SKin5;
            public Int16 SCode6;
            public Int64 SKin6;
            //通帳記入欄 //////////////////////////////////////////////////////
            public Int16 PBank;
            public string PAccount;
            public Int64 KZan;
            public Int64 KRisoku;
            public string KCreditList;

            #region TOSTRINGBUILDER

            /// <summary>
            /// Writes 64 segments in declaration order: the two arrays add five each, and the 6
            /// code/amount pairs add 12. Each segment is followed by Global.SplitChar, including
            /// the last.
            /// </summary>
            public StringBuilder ToStringBuilder()
            {
                StringBuilder sb = new StringBuilder("");
                try
                {
                    sb.Append(this.Goods.ToString()   + Global.SplitChar);
                    sb.Append(this.GGroup.ToString()  + Global.SplitChar);
                    sb.Append(this.PayCycle.ToString()   + Global.SplitChar);
                    sb.Append(this.PayDay.ToString()   + Global.SplitChar);
                    sb.Append(this.PayClass.ToString()   + Global.SplitChar);
                    sb.Append(this.PayKin.ToString()   + Global.SplitChar);
                    sb.Append(this.PayCount.ToString()   + Global.SplitChar);
                    sb.Append(this.Bonus1.ToString()   + Global.SplitChar);
                    sb.Append(this.Bonus2.ToString()   + Global.SplitChar);
                    sb.Append(this.Bonus.ToString()   + Global.SplitChar);
                    // Decimal.ToString() with no arguments uses the current culture, so the
                    // decimal separator in a rate such as 12.5 depends on the thread's culture
                    // settings.
                    sb.Append(this.Ratek.ToString()   + Global.SplitChar);
                    sb.Append(this.Ratei.ToString()   + Global.SplitChar);
                    sb.Append(this.CNo.ToString()   + Global.SplitChar);
                    sb.Append(this.CClass.ToString()   + Global.SplitChar);
                    sb.Append(this.CKbn.ToString()   + Global.SplitChar);
                    sb.Append(this.CDate.ToString()   + Global.SplitChar);
                    sb.Append(this.CKigen.ToString()   + Global.SplitChar);
                    sb.Append(this.CLimit.ToString()   + Global.SplitChar);
                    sb.Append(this.PlanNo.ToString()   + Global.SplitChar);
                    sb.Append(this.RLimit.ToString()   + Global.SplitChar);
                    sb.Append(this.IKin.ToString()   + Global.SplitChar);
                    sb.Append(this.TKin.ToString()   + Global.SplitChar);
                    sb.Append(this.SUser.ToString()   + Global.SplitChar);
                    sb.Append(this.KJDate.ToString()   + Global.SplitChar);
                    sb.Append(this.KJKin.ToString()   + Global.SplitChar);
                    // Array elements are written by fixed index, five of HCustNo and then five of
                    // HSNo, so the text width stays at 64 whatever the arrays hold.
                    sb.Append(this.HCustNo[0].ToString()   + Global.SplitChar);
                    sb.Append(this.HCustNo[1].ToString() + Global.SplitChar);
                    sb.Append(this.HCustNo[2].ToString() + Global.SplitChar);
                    sb.Append(this.HCustNo[3].ToString() + Global.SplitChar);
                    sb.Append(this.HCustNo[4].ToString() + Global.SplitChar);
                    sb.Append(this.HSNo[0].ToString() + Global.SplitChar);
                    sb.Append(this.HSNo[1].ToString() + Global.SplitChar);
                    sb.Append(this.HSNo[2].ToString() + Global.SplitChar);
                    sb.Append(this.HSNo[3].ToString() + Global.SplitChar);
                    sb.Append(this.HSNo[4].ToString() + Global.SplitChar);
                    sb.Append(this.CardNo.ToString() + Global.SplitChar);
                    sb.Append(this.CardStatus.ToString() + Global.SplitChar);
                    // The only string here appended through ToString(), so it is the one that
                    // fails on null.
                    sb.Append(this.CardPassword.ToString() + Global.SplitChar);
                    sb.Append(this.CardCode.ToString() + Global.SplitChar);
                    sb.Append(this.CardNoOld.ToString() + Global.SplitChar);
                    sb.Append(this.MDate.ToString() + Global.SplitChar);
                    sb.Append(this.MShop.ToString() + Global.SplitChar);
                    sb.Append(this.MMedia.ToString() + Global.SplitChar);
                    sb.Append(this.MNo.ToString() + Global.SplitChar);
                    sb.Append(this.KMedia.ToString() + Global.SplitChar);
                    sb.Append(this.KMedia2.ToString() + Global.SplitChar);
                    sb.Append(this.MKbn.ToString() + Global.SplitChar);
                    sb.Append(this.SCode1.ToString() + Global.SplitChar);
                    sb.Append(this.SKin1.ToString() + Global.SplitChar);
                    sb.Append(this.SCode2.ToString() + Global.SplitChar);
                    sb.Append(this.SKin2.ToString() + Global.SplitChar);
                    sb.Append(this.SCode3.ToString() + Global.SplitChar);
                    sb.Append(this.SKin3.ToString() + Global.SplitChar);
                    sb.Append(this.SCode4.ToString() + Global.SplitChar);
                    sb.Append(this.SKin4.ToString() + Global.SplitChar);
                    sb.Append(this.SCode5.ToString() + Global.SplitChar);
                    sb.Append(this.SKin5.ToString() + Global.SplitChar);
                    sb.Append(this.SCode6.ToString() + Global.SplitChar);
                    sb.Append(this.SKin6.ToString() + Global.SplitChar);
                    sb.Append(this.PBank.ToString() + Global.SplitChar);
                    // PAccount and KCreditList are concatenated directly, so null just gives an
                    // empty segment.
                    sb.Append(this.PAccount + Global.SplitChar);
                    sb.Append(this.KZan.ToString() + Global.SplitChar);
                    sb.Append(this.KRisoku.ToString() + Global.SplitChar);
                    sb.Append(this.KCreditList + Global.SplitChar);

                    return sb;
                }
                catch (Exception er)
                {
                    Bf.Errorlog(er);
                    throw er;
                }
            }

            #endregion TOSTRINGBUILDER

            #region TOSTRUCT

            /// <summary>
            /// Ignores this and builds a new record from C and D. D.TFields must have at least 119
            /// entries, since the highest index read is 118, or IndexOutOfRangeException reaches
            /// the catch. The indices are not in field order. t is not created with new, so every
            /// field, including each array element's array, must be assigned before return.
            /// </summary>
            public StructTKeiyaku ToStruct(StructTCommon C,StructTFields D)
            {
                try
                {
                    StructTKeiyaku t;
                    // Both arrays are allocated before any other field, because the element
                    // assignments further down need them to exist.
                    t.HCustNo = new Int64[5];
                    t.HSNo = new Int32[5];
                    //商品 ////////////////////////////////////////////////////
                    t.Goods    = C.Goods;
                    t.GGroup   = C.GGroup;
                    //入金関係 ////////////////////////////////////////////////
                    t.PayCycle = Bf.ToInt16(D.TFields[18]);
                    t.PayDay   = Bf.ToInt16(D.TFields[19]);
                    t.PayClass = Bf.ToInt16(D.TFields[20]);
                    t.PayKin   = Bf.ToInt64(D.TFields[21]);
                    t.PayCount = Bf.ToInt16(D.TFields[22]);
                    //ボーナス ////////////////////////////////////////////////
                    t.Bonus1   = Bf.ToInt16(D.TFields[28]);
                    t.Bonus2   = Bf.ToInt16(D.TFields[29]);
                    t.Bonus    = Bf.ToInt64(D.TFields[30]);
                    //利率 ////////////////////////////////////////////////////
                    t.Ratek    = Bf.ToDecimal(D.TFields[3]);
                    t.Ratei    = Bf.ToDecimal(D.TFields[8]);
                    //クレジット //////////////////////////////////////////////
                    t.CNo      = Bf.ToInt16(D.TFields[11]);
                    t.CClass   = Bf.ToInt16(D.TFields[12]);
                    t.CKbn     = Bf.ToInt16(D.TFields[13]);
                    t.CDate    = Bf.ToInt32(D.TFields[14]);
                    t.CKigen   = Bf.ToInt32(D.TFields[15]);
                    t.CLimit   = Bf.ToInt64(D.TFields[16]);
                    //契約 ////////////////////////////////////////////////////
                    t.PlanNo   = Bf.ToInt32(D.TFields[104]);
                    t.IKin     = Bf.ToInt64(D.TFields[40]);
                    t.TKin     = Bf.ToInt64(D.TFields[41]);
                    t.RLimit   = Bf.ToInt64(D.TFields[45]);
                    // SUser comes from the header rather than the block.
                    t.SUser    = C.SUser;
                    //極度支払い //////////////////////////////////////////////
                    t.KJDate   = Bf.ToInt32(D.TFields[65]);
                    t.KJKin    = Bf.ToInt64(D.TFields[66]);
                    //保証人 //////////////////////////////////////////////////
                    t.HCustNo[0] = Bf.ToInt64(D.TFields[53]);
                    t.HCustNo[1] = Bf.ToInt64(D.TFields[54]);
                    t.HCustNo[2] = Bf.ToInt64(D.TFields[55]);
                    t.HCustNo[3] = Bf.ToInt64(D.TFields[56]);
                    t.HCustNo[4] = Bf.ToInt64(D.TFields[57]);
                    t.HSNo[0]    = 0;
                    t.HSNo[1]    = 0;
                    t.HSNo[2]    = 0;
                    t.HSNo[3]    = 0;
                    t.HSNo[4]    = 0;
                    //カード関係 //////////////////////////////////////////////
                    t.CardNo     = Bf.ToInt32(D.TFields[59]);
                    t.CardStatus = Bf.ToInt16(D.TFields[60]);
                    t.CardPassword = "";
                    t.CardCode   = Bf.ToInt16(D.TFields[61]);
                    t.CardNoOld  = Bf.ToInt32(D.TFields[62]);
                    //前回変更 ////////////////////////////////////////////////
                    t.MDate    = Bf.ToInt32(D.TFields[87]);
                    t.MShop    = Bf.ToInt16(D.TFields[88]);
                    t.MMedia   = Bf.ToInt16(D.TFields[90]);
                    t.MNo      = Bf.ToInt16(D.TFields[91]);
                    t.KMedia   = Bf.ToInt16(D.TFields[92]);
                    t.KMedia2  = Bf.ToInt16(D.TFields[93]);
                    t.MKbn     = Bf.ToInt16(D.TFields[94]);
                    //指定口座 ////////////////////////////////////////////////
                    t.SCode1   = Bf.ToInt16(D.TFields[107]);
                    t.SKin1    = Bf.ToInt64(D.TFields[108]);
                    t.SCode2   = Bf.ToInt16(D.TFields[109]);
                    t.SKin2    = Bf.ToInt64(D.TFields[110]);
                    t.SCode3   = Bf.ToInt16(D.TFields[111]);
                    t.SKin3    = Bf.ToInt64(D.TFields[112]);
                    t.SCode4   = Bf.ToInt16(D.TFields[113]);
                    t.SKin4    = Bf.ToInt64(D.TFields[114]);
                    t.SCode5   = Bf.ToInt16(D.TFields[115]);
                    t.SKin5    = Bf.ToInt64(D.TFields[116]);
                    t.SCode6   = Bf.ToInt16(D.TFields[117]);
                    t.SKin6    = Bf.ToInt64(D.TFields[118]);
                    //通帳記入欄 //////////////////////////////////////////////
                    t.PBank = 0;
                    t.PAccount = "";
                    t.KZan = 0;
                    t.KRisoku = 0;
                    t.KCreditList = Bf.ToString(D.TFields[103]);

                    return t;
                }
                catch (Exception er)
                {
                    Bf.Errorlog(er);
                    throw er;
                }
            }

            #endregion
        }

        /// <summary>
        /// Record of 42 fields built from a header and a 120-entry block. It contains only numeric
        /// types, so a default instance serializes without failing.
        /// </summary>
        public struct StructTKasituke
        {
            public Int64 AKin;
            public Int64 AZan;
            public Int64 KKin;
            public Int64 JKKin;
            public Int16 Status;
            public Int16 Stop;
            public Int16 Flg1;
            public Int16 Flg2;
            public Decimal Ratek;
            public Decimal Ratei;
            public Int64 Zan;
            public Int64 MKin;
            public Int64 IKin;
            public Int64 TKin;
            public Int64 FKin;
            public Int64 PayKin;
            public Int64 PayKinM;
            public Int64 PayKinR;
            public Int16 PayCount;
            public Int32 RJDate;
            public Int32 JyDate;
            public Int32 CalcDate;
            public Int16 Recept;
            public Int16 ZaimuNo;
            public Int64 Kanou;
            public Int32 TFrom;
            public Int32 TTo;
            public Int32 TDays;
            public Decimal TRate;
            public Int64 TRisoku;
            public Int32 EFrom;
            public Int32 ETo;
            public Int32 EDays;
            public Decimal ERate;
            public Int64 ERisoku;
            public Int64 NextKin;
            public Int64 NextMKin;
            public Int64 NextRKinT;
            public Int64 NextRKinI;
            public Int32 NextDays;
            public Int32 HCount;
            public Int32 LastHDate;

            #region TOSTRINGBUILDER

            /// <summary>
            /// Writes 42 segments in declaration order. NextMKin comes before NextRKinT and
            /// NextRKinI here, although ToStruct reads it from a higher position than those two.
            /// </summary>
            public StringBuilder ToStringBuilder()
            {
                StringBuilder sb = new StringBuilder("");
                try
                {
                    sb.Append(this.AKin.ToString()   + Global.SplitChar);
                    sb.Append(this.AZan.ToString()   + Global.SplitChar);
                    sb.Append(this.KKin.ToString()   + Global.SplitChar);
                    sb.Append(this.JKKin.ToString()   + Global.SplitChar);
                    sb.Append(this.Status.ToString()   + Global.SplitChar);
                    sb.Append(this.Stop.ToString()   + Global.SplitChar);
                    sb.Append(this.Flg1.ToString()   + Global.SplitChar);
                    sb.Append(this.Flg2.ToString()   + Global.SplitChar);
                    sb.Append(this.Ratek.ToString()   + Global.SplitChar);
                    sb.Append(this.Ratei.ToString()   + Global.SplitChar);
                    sb.Append(this.Zan.ToString()   + Global.SplitChar);
                    sb.Append(this.MKin.ToString()   + Global.SplitChar);
                    sb.Append(this.IKin.ToString()   + Global.SplitChar);
                    sb.Append(this.TKin.ToString()   + Global.SplitChar);
                    sb.Append(this.FKin.ToString()   + Global.SplitChar);
                    sb.Append(this.PayKin.ToString()   + Global.SplitChar);
                    sb.Append(this.PayKinM.ToString()   + Global.SplitChar);
                    sb.Append(this.PayKinR.ToString()   + Global.SplitChar);
                    sb.Append(this.PayCount.ToString() + Global.SplitChar);
                    sb.Append(this.RJDate.ToString()   + Global.SplitChar);
                    sb.Append(this.JyDate.ToString()   + Global.SplitChar);
                    sb.Append(this.CalcDate.ToString() + Global.SplitChar);
                    sb.Append(this.Recept.ToString()   + Global.SplitChar);
                    sb.Append(this.ZaimuNo.ToString()  + Global.SplitChar);
                    sb.Append(this.Kanou.ToString()  + Global.SplitChar);
                    sb.Append(this.TFrom.ToString() + Global.SplitChar);
                    sb.Append(this.TTo.ToString()   + Global.SplitChar);
                    sb.Append(this.TDays.ToString()  + Global.SplitChar);
                    sb.Append(this.TRate.ToString()  + Global.SplitChar);
                    sb.Append(this.TRisoku.ToString() + Global.SplitChar);
                    sb.Append(this.EFrom.ToString()  + Global.SplitChar);
                    sb.Append(this.ETo.ToString()   + Global.SplitChar);
                    sb.Append(this.EDays.ToString()  + Global.SplitChar);
                    sb.Append(this.ERate.ToString()  + Global.SplitChar);
                    sb.Append(this.ERisoku.ToString() + Global.SplitChar);
                    sb.Append(this.NextKin.ToString() + Global.SplitChar);
                    sb.Append(this.NextMKin.ToString() + Global.SplitChar);
                    sb.Append(this.NextRKinT.ToString() + Global.SplitChar);
                    sb.Append(this.NextRKinI.ToString() + Global.SplitChar);
                    sb.Append(this.NextDays.ToString() + Global.SplitChar);
                    sb.Append(this.HCount.ToString() + Global.SplitChar);
                    sb.Append(this.LastHDate.ToString() + Global.SplitChar);

                    return sb;
                }
                catch (Exception er)
                {
                    Bf.Errorlog(er);
                    throw er;
                }
            }

            #endregion TOSTRINGBUILDER

            #region TOSTRUCT

            /// <summary>
            /// Ignores this and builds from C and D; the highest block index read is 66. Status,
            /// Stop and ZaimuNo come from the header. t is not created with new, so a field added
            /// to the struct must be assigned here or the method does not compile.
            /// </summary>
            public StructTKasituke ToStruct(StructTCommon C,StructTFields D)
            {
                try
                {
                    StructTKasituke t;
                    // The amount fields are read out of position order: AKin from 30, AZan from
                    // 43, KKin from 28 and JKKin from 29.
                    t.AKin     = Bf.ToInt64(D.TFields[30]);
                    t.AZan     = Bf.ToInt64(D.TFields[43]);
                    t.KKin     = Bf.ToInt64(D.TFields[28]);
                    t.JKKin    = Bf.ToInt64(D.TFields[29]);
                    t.Status   = C.Status;
                    t.Stop     = C.Stop;
                    t.Flg1     = Bf.ToInt16(D.TFields[23]);
                    t.Flg2     = Bf.ToInt16(D.TFields[24]);
                    // Ratek and TRate both read position 3, and Ratei and ERate both read position
                    // 8, so each pair starts equal. They remain separate fields, written
                    // separately by ToStringBuilder, so a later change to one does not reach the
                    // other.
                    t.Ratek    = Bf.ToDecimal(D.TFields[3]);
                    t.Ratei    = Bf.ToDecimal(D.TFields[8]);
                    // Zan, FKin, MKin, IKin and TKin take positions 37 to 41, the same run
                    // StructTNyukin, StructTKasidaore, StructTIkan and StructTWakai read.
                    t.Zan      = Bf.ToInt64(D.TFields[37]);
                    t.MKin     = Bf.ToInt64(D.TFields[39]);
                    t.IKin     = Bf.ToInt64(D.TFields[40]);
                    t.TKin     = Bf.ToInt64(D.TFields[41]);
                    t.FKin     = Bf.ToInt64(D.TFields[38]);
                    t.PayKin   = Bf.ToInt64(D.TFields[21]);
                    // PayKinM and PayKinR start at 0, as does Recept below; none of them is read
                    // from the block.
                    t.PayKinM  = 0;
                    t.PayKinR  = 0;
                    // Position 22 is read twice: into PayCount as Int16 here and into HCount as
                    // Int32 further down.
                    t.PayCount = Bf.ToInt16(D.TFields[22]);
                    // RJDate comes from 47 and JyDate from 60, the same positions every loan-style
                    // struct in this class uses.
                    t.RJDate   = Bf.ToInt32(D.TFields[47]);
                    t.JyDate   = Bf.ToInt32(D.TFields[60]);
                    t.CalcDate = Bf.ToInt32(D.TFields[66]);
                    t.Recept   = 0;
                    t.ZaimuNo  = C.ZaimuNo;
                    t.Kanou    = Bf.ToInt64(D.TFields[46]);
                    // TFrom to ERisoku take positions 0 to 9 in order, a run shared with
                    // StructTNyukin, StructTKasidaore and StructTWakai.
                    t.TFrom    = Bf.ToInt32(D.TFields[0]);
                    t.TTo      = Bf.ToInt32(D.TFields[1]);
                    t.TDays    = Bf.ToInt32(D.TFields[2]);
                    t.TRate    = Bf.ToDecimal(D.TFields[3]);
                    t.TRisoku  = Bf.ToInt64(D.TFields[4]);
                    t.EFrom    = Bf.ToInt32(D.TFields[5]);
                    t.ETo      = Bf.ToInt32(D.TFields[6]);
                    t.EDays    = Bf.ToInt32(D.TFields[7]);
                    t.ERate    = Bf.ToDecimal(D.TFields[8]);
                    t.ERisoku  = Bf.ToInt64(D.TFields[9]);
                    // The next-amount values take positions 61 to 65 as NextKin, NextRKinT,
                    // NextRKinI, NextMKin and NextDays, which differs from their declaration
                    // order.
                    t.NextKin  = Bf.ToInt64(D.TFields[61]);
                    t.NextRKinT = Bf.ToInt64(D.TFields[62]);
                    t.NextRKinI = Bf.ToInt64(D.TFields[63]);
                    t.NextMKin = Bf.ToInt64(D.TFields[64]);
                    t.NextDays = Bf.ToInt32(D.TFields[65]);
                    // HCount reads the same position 22 as PayCount, so both start from one source
                    // value.
                    t.HCount   = Bf.ToInt32(D.TFields[22]);
                    // LastHDate takes position 25, which no other field of this struct reads.
                    t.LastHDate  = Bf.ToInt32(D.TFields[25]);

                    return t;
                }
                catch (Exception er)
                {
                    // This catch passes a fixed label instead of a field position, so the failing
                    // index has to be found by checking the block.
                    Bf.Errorlog(er,"StructTKasituke.ToStruct");
                    throw er;
                }
            }

            #endregion
        }

        /// <summary>
        /// Record of 68 fields built from a header and a block; its ToStruct alone starts from new,
        /// so fields not set there keep their zero or null defaults.
        /// </summary>
        public struct StructTNyukin
        {
            public Int64 JKin;
            public Int64 UKin;
            public Int64 Oturi;
            public Int64 MNKin;
            public Int64 RNKin;
            public Int64 MHouki;
            public Int64 RHouki;
            public Int16 Status;
            public Int16 Stop;
            public Int64 AKin;
            public Int64 AZan;
            public Int64 Zan;
            public Int64 MKin;
            public Int64 IKin;
            public Int64 TKin;
            public Int64 FKin;
            public Int64 FKinT;
            public Int64 FKinI;
            public Int64 FKinM;
            public Int64 PayKin;
            public Int64 PayKinM;
            public Int64 PayKinR;
            public Int16 PayCount;
            public Int32 RJDate;
            public Int32 CalcDate;
            public Int32 CalcDateI;
            public Int32 JyDate;
            public Decimal JRatek;
            public Decimal JRatei;
            public Int64 JTRisoku;
            public Int64 JERisoku;
            public Int64 JFKin;
            public Int64 JMKin;
            public Int64 JIKin;
            public Int64 JTKin;
            public Int64 JMotokin;
            public Int64 JATRisoku;
            public Int64 JAERisoku;
            public Int64 JAMotokin;
            public Int16 Flg4;
            public Int16 CKbn;
            public Int16 SKbn;
            public Int16 KanKbn;
            public Int16 NStatus;
            /// <summary>
            /// NStatusText, JData and SName are concatenated directly in ToStringBuilder, so null
            /// values give empty segments rather than exceptions.
            /// </summary>
            public string NStatusText;
            public Int16 HCount;
            public string JData;
            public Int16 Recept;
            public Int16 ZaimuNo;
            public Int64 Kanou;
            public Int32 TFrom;
            public Int32 TTo;
            public Int32 TDays;
            public Decimal TRate;
            public Int64 TRisoku;
            public Int32 EFrom;
            public Int32 ETo;
            public Int32 EDays;
            public Decimal ERate;
            public Int64 ERisoku;
            public Int64 NextKin;
            public Int64 NextMKin;
            public Int64 NextRKinT;
            public Int64 NextRKinI;
            /// <summary>
            /// NextDays is Int64 here, while StructTKasituke declares it as Int32, so the two
            /// structs convert position 65 to different widths.
            /// </summary>
            public Int64 NextDays;
            public Int32 FSNo;
            public Int64 SCustNo;
            public string SName;

            #region TOSTRINGBUILDER

            /// <summary>
            /// Writes 68 segments in declaration order, each followed by Global.SplitChar.
            /// </summary>
            public StringBuilder ToStringBuilder()
            {
                StringBuilder sb = new StringBuilder("");
                try
                {
                    sb.Append(this.JKin.ToString()   + Global.SplitChar);
                    sb.Append(this.UKin.ToString()   + Global.SplitChar);
                    sb.Append(this.Oturi.ToString()  + Global.SplitChar);
                    sb.Append(this.MNKin.ToString()  + Global.SplitChar);
                    sb.Append(this.RNKin.ToString()  + Global.SplitChar);
                    sb.Append(this.MHouki.ToString() + Global.SplitChar);
                    sb.Append(this.RHouki.ToString() + Global.SplitChar);
                    sb.Append(this.Status.ToString() + Global.SplitChar);
                    sb.Append(this.Stop.ToString() + Global.SplitChar);
                    sb.Append(this.AKin.ToString() + Global.SplitChar);
                    sb.Append(this.AZan.ToString() + Global.SplitChar);
                    sb.Append(this.Zan.ToString() + Global.SplitChar);
                    sb.Append(this.MKin.ToString() + Global.SplitChar);
                    sb.Append(this.IKin.ToString() + Global.SplitChar);
                    sb.Append(this.TKin.ToString() + Global.SplitChar);
                    sb.Append(this.FKin.ToString() + Global.SplitChar);
                    sb.Append(this.FKinT.ToString() + Global.SplitChar);
                    sb.Append(this.FKinI.ToString() + Global.SplitChar);
                    sb.Append(this.FKinM.ToString() + Global.SplitChar);
                    sb.Append(this.PayKin.ToString() + Global.SplitChar);
                    sb.Append(this.PayKinM.ToString() + Global.SplitChar);
                    sb.Append(this.PayKinR.ToString() + Global.SplitChar);
                    sb.Append(this.PayCount.ToString() + Global.SplitChar);
                    sb.Append(this.RJDate.ToString() + Global.SplitChar);
                    sb.Append(this.CalcDate.ToString() + Global.SplitChar);
                    sb.Append(this.CalcDateI.ToString() + Global.SplitChar);
                    sb.Append(this.JyDate.ToString() + Global.SplitChar);
                    // JRatek and JRatei are Decimal, so their text follows the current culture's
                    // decimal separator.
                    sb.Append(this.JRatek.ToString() + Global.SplitChar);
                    sb.Append(this.JRatei.ToString() + Global.SplitChar);
                    sb.Append(this.JTRisoku.ToString() + Global.SplitChar);
                    sb.Append(this.JERisoku.ToString() + Global.SplitChar);
                    sb.Append(this.JFKin.ToString() + Global.SplitChar);
                    sb.Append(this.JMKin.ToString() + Global.SplitChar);
                    sb.Append(this.JIKin.ToString() + Global.SplitChar);
                    sb.Append(this.JTKin.ToString() + Global.SplitChar);
                    sb.Append(this.JMotokin.ToString() + Global.SplitChar);
                    sb.Append(this.JATRisoku.ToString() + Global.SplitChar);
                    sb.Append(this.JAERisoku.ToString() + Global.SplitChar);
                    sb.Append(this.JAMotokin.ToString() + Global.SplitChar);
                    sb.Append(this.Flg4.ToString() + Global.SplitChar);
                    sb.Append(this.CKbn.ToString() + Global.SplitChar);
                    sb.Append(this.SKbn.ToString() + Global.SplitChar);
                    sb.Append(this.KanKbn.ToString() + Global.SplitChar);
                    sb.Append(this.NStatus.ToString() + Global.SplitChar);
                    sb.Append(this.NStatusText + Global.SplitChar);
                    sb.Append(this.HCount.ToString() + Global.SplitChar);
                    sb.Append(this.JData + Global.SplitChar);
                    sb.Append(this.Recept.ToString() + Global.SplitChar);
                    sb.Append(this.ZaimuNo.ToString() + Global.SplitChar);
                    sb.Append(this.Kanou.ToString() + Global.SplitChar);
                    sb.Append(this.TFrom.ToString() + Global.SplitChar);
                    sb.Append(this.TTo.ToString() + Global.SplitChar);
                    sb.Append(this.TDays.ToString() + Global.SplitChar);
                    sb.Append(this.TRate.ToString() + Global.SplitChar);
                    sb.Append(this.TRisoku.ToString() + Global.SplitChar);
                    sb.Append(this.EFrom.ToString() + Global.SplitChar);
                    sb.Append(this.ETo.ToString() + Global.SplitChar);
                    sb.Append(this.EDays.ToString() + Global.SplitChar);
                    sb.Append(this.ERate.ToString() + Global.SplitChar);
                    sb.Append(this.ERisoku.ToString() + Global.SplitChar);
                    sb.Append(this.NextKin.ToString() + Global.SplitChar);
                    sb.Append(this.NextMKin.ToString() + Global.SplitChar);
                    sb.Append(this.NextRKinT.ToString() + Global.SplitChar);
                    sb.Append(this.NextRKinI.ToString() + Global.SplitChar);
                    sb.Append(this.NextDays.ToString() + Global.SplitChar);
                    sb.Append(this.FSNo.ToString() + Global.SplitChar);
                    sb.Append(this.SCustNo.ToString() + Global.SplitChar);
                    sb.Append(this.SName + Global.SplitChar);

                    return sb;
                }
                catch (Exception er)
                {
                    Bf.Errorlog(er);
                    throw er;
                }
            }

            #endregion TOSTRINGBUILDER

            #region TOSTRUCT

            /// <summary>
            /// Starts from new StructTNyukin(), so every field begins at zero or null. JTRisoku,
            /// JERisoku and JMotokin are never assigned below, so they stay 0 and ToStringBuilder
            /// writes "0" for them. Because of new, the compiler does not flag a field that is left
            /// unassigned. The highest block index read is 104.
            /// </summary>
            public StructTNyukin ToStruct(StructTCommon C,StructTFields D)
            {
                try
                {
                    StructTNyukin t = new StructTNyukin();
                    // JKin to RHouki come from the consecutive run 28 to 34.
                    t.JKin     = Bf.ToInt64(D.TFields[28]);
                    t.UKin     = Bf.ToInt64(D.TFields[29]);
                    t.Oturi    = Bf.ToInt64(D.TFields[30]);
                    t.MNKin    = Bf.ToInt64(D.TFields[31]);
                    t.RNKin    = Bf.ToInt64(D.TFields[32]);
                    t.MHouki   = Bf.ToInt64(D.TFields[33]);
                    t.RHouki   = Bf.ToInt64(D.TFields[34]);
                    t.Status   = C.Status;
                    t.Stop     = C.Stop;
                    // AKin is read from 35 here, while StructTKasituke reads its AKin from 30.
                    t.AKin     = Bf.ToInt64(D.TFields[35]);
                    t.AZan     = Bf.ToInt64(D.TFields[43]);
                    t.Zan      = Bf.ToInt64(D.TFields[37]);
                    t.MKin     = Bf.ToInt64(D.TFields[39]);
                    t.IKin     = Bf.ToInt64(D.TFields[40]);
                    t.TKin     = Bf.ToInt64(D.TFields[41]);
                    t.FKin     = Bf.ToInt64(D.TFields[38]);
                    t.FKinT   = Bf.ToInt64(D.TFields[50]);
                    t.FKinI   = Bf.ToInt64(D.TFields[49]);
                    t.FKinM   = Bf.ToInt64(D.TFields[51]);
                    t.PayKin   = Bf.ToInt64(D.TFields[21]);
                    // PayKinM and PayKinR are fixed at 0 rather than read.
                    t.PayKinM  = 0;
                    t.PayKinR  = 0;
                    t.PayCount = Bf.ToInt16(D.TFields[22]);
                    t.RJDate   = Bf.ToInt32(D.TFields[47]);
                    // CalcDate comes from 85 here, not from the 66 that StructTKasituke uses, and
                    // CalcDateI comes from 86.
                    t.CalcDate = Bf.ToInt32(D.TFields[85]);
                    t.CalcDateI = Bf.ToInt32(D.TFields[86]);
                    t.JyDate   = Bf.ToInt32(D.TFields[60]);
                    // JRatek and JRatei use positions 83 and 84, not the 3 and 8 that the T/E
                    // rates use.
                    t.JRatek   = Bf.ToDecimal(D.TFields[83]);
                    t.JRatei   = Bf.ToDecimal(D.TFields[84]);
                    // JATRisoku to JAMotokin take the consecutive run 53 to 59.
                    t.JATRisoku = Bf.ToInt64(D.TFields[53]);
                    t.JAERisoku = Bf.ToInt64(D.TFields[54]);
                    t.JFKin    = Bf.ToInt64(D.TFields[55]);
                    t.JMKin    = Bf.ToInt64(D.TFields[56]);
                    t.JIKin    = Bf.ToInt64(D.TFields[57]);
                    t.JTKin    = Bf.ToInt64(D.TFields[58]);
                    t.JAMotokin = Bf.ToInt64(D.TFields[59]);
                    t.Flg4     = Bf.ToInt16(D.TFields[26]);
                    // CKbn reuses position 13, which StructTKeiyaku reads as its own CKbn.
                    t.CKbn     = Bf.ToInt16(D.TFields[13]);
                    // The status group is read out of order: SKbn from 88, KanKbn from 87, NStatus
                    // from 89, HCount from 91 and NStatusText from 92.
                    t.SKbn     = Bf.ToInt16(D.TFields[88]);
                    t.KanKbn   = Bf.ToInt16(D.TFields[87]);
                    t.NStatus  = Bf.ToInt16(D.TFields[89]);
                    t.NStatusText = Bf.ToString(D.TFields[92]);
                    t.HCount   = Bf.ToInt16(D.TFields[91]);
                    // JData and Recept are constants here and are not read from the block.
                    t.JData    = "";
                    t.Recept   = 0;
                    t.ZaimuNo  = C.ZaimuNo;
                    t.Kanou    = Bf.ToInt64(D.TFields[46]);
                    t.TFrom    = Bf.ToInt32(D.TFields[0]);
                    t.TTo      = Bf.ToInt32(D.TFields[1]);
                    t.TDays    = Bf.ToInt32(D.TFields[2]);
                    t.TRate    = Bf.ToDecimal(D.TFields[3]);
                    t.TRisoku  = Bf.ToInt64(D.TFields[4]);
                    t.EFrom    = Bf.ToInt32(D.TFields[5]);
                    t.ETo      = Bf.ToInt32(D.TFields[6]);
                    t.EDays    = Bf.ToInt32(D.TFields[7]);
                    t.ERate    = Bf.ToDecimal(D.TFields[8]);
                    t.ERisoku  = Bf.ToInt64(D.TFields[9]);
                    t.NextKin  = Bf.ToInt64(D.TFields[61]);
                    t.NextRKinT = Bf.ToInt64(D.TFields[62]);
                    t.NextRKinI = Bf.ToInt64(D.TFields[63]);
                    t.NextMKin = Bf.ToInt64(D.TFields[64]);
                    t.NextDays = Bf.ToInt64(D.TFields[65]);
                    // FSNo takes position 90, between NStatus at 89 and HCount at 91.
                    t.FSNo = Bf.ToInt32(D.TFields[90]);
                    // SCustNo comes from 103. SName takes position 104 as-is, without Trim and
                    // without conversion, so a null entry stays null; StructTWakai trims its
                    // matching name.
                    t.SCustNo = Bf.ToInt64(D.TFields[103]);
                    t.SName = D.TFields[104];
                    
                    return t;
                }
                catch (Exception er)
                {
                    Bf.Errorlog(er);
                    throw er;
                }
            }

            #endregion
        }

        /// <summary>
        /// Holds a fixed set of 8 entries in Data plus one MRiyu string. There is no ToStruct, so
        /// callers must fill Data themselves before writing it out.
        /// </summary>
        public struct StructTMnt
        {
            public StructTMnt2[] Data;
            public string MRiyu;

            /// <summary>
            /// Writes three segments for each of the 8 entries, then MRiyu, for 25 segments. A null
            /// Data array or one shorter than 8 throws inside the loop. MRiyu goes through
            /// ToString(), so a null value throws, while null Old or New values just give empty
            /// segments.
            /// </summary>
            public StringBuilder ToStringBuilder()
            {
                StringBuilder sb = new StringBuilder("");
                try
                {
                    for (int i = 0; i < 8; i++)
                    {
                        sb.Append(this.Data[i].MKbn.ToString() + Global.SplitChar);
                        sb.Append(this.Data[i].Old + Global.SplitChar);
                        sb.Append(this.Data[i].New + Global.SplitChar);
                    }
                    sb.Append(this.MRiyu.ToString()  + Global.SplitChar);
                    return sb;
                }
                catch (Exception er)
                {
                    Bf.Errorlog(er);
                    throw er;
                }
            }
        }

        /// <summary>
        /// One element of the Data array: a numeric MKbn with Old and New text. ToStringBuilder
        /// writes each element in that order.
        /// </summary>
        public struct StructTMnt2
        {
            public Int16 MKbn;
            public string Old;
            public string New;
        }

        /// <summary>
        /// Record of 25 numeric and Decimal fields built from a header and a block, with no strings
        /// or arrays.
        /// </summary>
        public struct StructTKasidaore
        {
            public Int64 KDMKin;
            public Int64 KDRKin;
            public Int64 MHouki;
            public Int64 RHouki;
            public Int16 Status;
            public Int16 Stop;
            public Int64 Zan;
            public Int64 MKin;
            public Int64 IKin;
            public Int64 TKin;
            public Int64 FKin;
            public Int32 RJDate;
            public Int32 JyDate;
            public Int16 KDKbn;
            public Int16 ZaimuNo;
            public Int32 TFrom;
            public Int32 TTo;
            public Int32 TDays;
            public Decimal TRate;
            public Int64 TRisoku;
            public Int32 EFrom;
            public Int32 ETo;
            public Int32 EDays;
            public Decimal ERate;
            public Int64 ERisoku;

            #region TOSTRINGBUILDER

            /// <summary>
            /// Writes 25 segments in declaration order, each followed by Global.SplitChar.
            /// </summary>
            public StringBuilder ToStringBuilder()
            {
                StringBuilder sb = new StringBuilder("");
                try
                {
                    sb.Append(this.KDMKin.ToString()   + Global.SplitChar);
                    sb.Append(this.KDRKin.ToString()   + Global.SplitChar);
                    sb.Append(this.MHouki.ToString()   + Global.SplitChar);
                    sb.Append(this.RHouki.ToString()   + Global.SplitChar);
                    sb.Append(this.Status.ToString()   + Global.SplitChar);
                    sb.Append(this.Stop.ToString()   + Global.SplitChar);
                    sb.Append(this.Zan.ToString()   + Global.SplitChar);
                    sb.Append(this.MKin.ToString()   + Global.SplitChar);
                    sb.Append(this.IKin.ToString()   + Global.SplitChar);
                    sb.Append(this.TKin.ToString()   + Global.SplitChar);
                    sb.Append(this.FKin.ToString()   + Global.SplitChar);
                    sb.Append(this.RJDate.ToString()   + Global.SplitChar);
                    sb.Append(this.JyDate.ToString()   + Global.SplitChar);
                    sb.Append(this.KDKbn.ToString()   + Global.SplitChar);
                    sb.Append(this.ZaimuNo.ToString() + Global.SplitChar);
                    sb.Append(this.TFrom.ToString() + Global.SplitChar);
                    sb.Append(this.TTo.ToString()   + Global.SplitChar);
                    sb.Append(this.TDays.ToString()  + Global.SplitChar);
                    sb.Append(this.TRate.ToString()  + Global.SplitChar);
                    sb.Append(this.TRisoku.ToString() + Global.SplitChar);
                    sb.Append(this.EFrom.ToString()  + Global.SplitChar);
                    sb.Append(this.ETo.ToString()   + Global.SplitChar);
                    sb.Append(this.EDays.ToString()  + Global.SplitChar);
                    sb.Append(this.ERate.ToString()  + Global.SplitChar);
                    sb.Append(this.ERisoku.ToString() + Global.SplitChar);

                    return sb;
                }
                catch (Exception er)
                {
                    Bf.Errorlog(er);
                    throw er;
                }
            }

            #endregion TOSTRINGBUILDER

            #region TOSTRUCT

            /// <summary>
            /// Ignores this and builds from C and D; the highest block index read is 87. t is not
            /// created with new, so every field must be assigned before return.
            /// </summary>
            public StructTKasidaore ToStruct(StructTCommon C,StructTFields D)
            {
                try
                {
                    StructTKasidaore t;

                    // KDMKin to RHouki take positions 31 to 34, the same run StructTWakai reads
                    // into WMKin to WRHouki and StructTNyukin reads into MNKin to RHouki.
                    t.KDMKin   = Bf.ToInt64(D.TFields[31]);
                    t.KDRKin   = Bf.ToInt64(D.TFields[32]);
                    t.MHouki   = Bf.ToInt64(D.TFields[33]);
                    t.RHouki   = Bf.ToInt64(D.TFields[34]);
                    // Status and Stop come from the header, and ZaimuNo follows further down.
                    t.Status   = C.Status;
                    t.Stop     = C.Stop;
                    t.Zan      = Bf.ToInt64(D.TFields[37]);
                    t.MKin     = Bf.ToInt64(D.TFields[39]);
                    t.IKin     = Bf.ToInt64(D.TFields[40]);
                    t.TKin     = Bf.ToInt64(D.TFields[41]);
                    t.FKin     = Bf.ToInt64(D.TFields[38]);
                    t.RJDate   = Bf.ToInt32(D.TFields[47]);
                    t.JyDate   = Bf.ToInt32(D.TFields[60]);
                    // KDKbn takes position 87, the position StructTNyukin reads as KanKbn,
                    // StructTIkan as IKbn and StructTWakai as WKbn.
                    t.KDKbn    = Bf.ToInt16(D.TFields[87]);
                    t.ZaimuNo  = C.ZaimuNo;
                    // TFrom to ERisoku take the shared 0 to 9 run in order.
                    t.TFrom    = Bf.ToInt32(D.TFields[0]);
                    t.TTo      = Bf.ToInt32(D.TFields[1]);
                    t.TDays    = Bf.ToInt32(D.TFields[2]);
                    t.TRate    = Bf.ToDecimal(D.TFields[3]);
                    t.TRisoku  = Bf.ToInt64(D.TFields[4]);
                    t.EFrom    = Bf.ToInt32(D.TFields[5]);
                    t.ETo      = Bf.ToInt32(D.TFields[6]);
                    t.EDays    = Bf.ToInt32(D.TFields[7]);
                    t.ERate    = Bf.ToDecimal(D.TFields[8]);
                    t.ERisoku  = Bf.ToInt64(D.TFields[9]);

                    return t;
                }
                catch (Exception er)
                {
                    Bf.Errorlog(er);
                    throw er;
                }
            }

            #endregion
        }

        /// <summary>
        /// Record of 15 fields, the only loan-style struct here without the 0 to 9 run, the
        /// next-amount values or ZaimuNo.
        /// </summary>
        public struct StructTIkan
        {
            public Int16 Status;
            public Int16 Stop;
            public Int64 Zan;
            public Int64 MKin;
            public Int64 IKin;
            public Int64 TKin;
            public Int64 FKin;
            public Int64 AZan;
            public Int64 RLimit;
            public Int32 RJDate;
            public Int32 JyDate;
            public Int16 IKbn;
            public Int16 IRiyu;
            public Int16 ISShop;
            public Int16 IMShop;

            #region TOSTRINGBUILDER

            /// <summary>
            /// Writes 15 segments in declaration order, each followed by Global.SplitChar.
            /// </summary>
            public StringBuilder ToStringBuilder()
            {
                StringBuilder sb = new StringBuilder("");
                try
                {
                    sb.Append(this.Status.ToString() + Global.SplitChar);
                    sb.Append(this.Stop.ToString()   + Global.SplitChar);
                    sb.Append(this.Zan.ToString()   + Global.SplitChar);
                    sb.Append(this.MKin.ToString()   + Global.SplitChar);
                    sb.Append(this.IKin.ToString()  + Global.SplitChar);
                    sb.Append(this.TKin.ToString() + Global.SplitChar);
                    sb.Append(this.FKin.ToString() + Global.SplitChar);
                    sb.Append(this.AZan.ToString()   + Global.SplitChar);
                    sb.Append(this.RLimit.ToString()   + Global.SplitChar);
                    sb.Append(this.RJDate.ToString() + Global.SplitChar);
                    sb.Append(this.JyDate.ToString()   + Global.SplitChar);
                    sb.Append(this.IKbn.ToString()  + Global.SplitChar);
                    sb.Append(this.IRiyu.ToString() + Global.SplitChar);
                    sb.Append(this.ISShop.ToString()   + Global.SplitChar);
                    sb.Append(this.IMShop.ToString() + Global.SplitChar);

                    return sb;
                }
                catch (Exception er)
                {
                    Bf.Errorlog(er);
                    throw er;
                }
            }

            #endregion

            #region TOSTRUCT

            /// <summary>
            /// Ignores this and builds from C and D; the highest block index read is 93. t is not
            /// created with new, so all 15 fields must be assigned before return.
            /// </summary>
            public StructTIkan ToStruct(StructTCommon C,StructTFields D)
            {
                try
                {
                    StructTIkan t;
                    //ステータス //////////////////////////////////////////////
                    t.Status   = Convert.ToInt16(C.Status);
                    t.Stop     = Convert.ToInt16(C.Stop);
                    //残高 ////////////////////////////////////////////////////
                    t.Zan      = Bf.ToInt64(D.TFields[37]);
                    t.MKin     = Bf.ToInt64(D.TFields[39]);
                    t.IKin     = Bf.ToInt64(D.TFields[40]);
                    t.TKin     = Bf.ToInt64(D.TFields[41]);
                    t.FKin     = Bf.ToInt64(D.TFields[38]);
                    t.AZan     = Bf.ToInt64(D.TFields[43]);
                    t.RLimit   = Bf.ToInt64(D.TFields[45]);
                    //アレ ////////////////////////////////////////////////////
                    t.RJDate   = Bf.ToInt32(D.TFields[47]);
                    t.JyDate   = Bf.ToInt32(D.TFields[60]);
                    // IKbn from 87 and IRiyu from 88 come next in the block.
                    t.IKbn     = Bf.ToInt16(D.TFields[87]);
                    t.IRiyu    = Bf.ToInt16(D.TFields[88]);
                    // ISShop is read from 93 and IMShop from 90, the reverse of their declaration
                    // order.
                    t.ISShop   = Bf.ToInt16(D.TFields[93]);
                    t.IMShop   = Bf.ToInt16(D.TFields[90]);

                    return t;
                }
                catch (Exception er)
                {
                    Bf.Errorlog(er);
                    throw er;
                }
            }

            #endregion TOSTRUCT
        }

        /// <summary>
        /// Record of 52 fields combining the header's Goods, GGroup, Status, Stop and ZaimuNo with
        /// block values and three zero constants.
        /// </summary>
        public struct StructTWakai
        {
            public Int16 Goods;
            public Int16 GGroup;
            public Int16 PayCycle;
            public Int16 PayDay;
            public Int16 PayClass;
            public Int64 PayKin;
            public Int16 PayCount;
            public Int16 PlanMode;
            public Decimal Ratek;
            public Decimal Ratei;
            public Int64 RLimit;
            public Int64 WMKin;
            public Int64 WRKin;
            public Int64 WMHouki;
            public Int64 WRHouki;
            public Int16 Status;
            public Int16 Stop;
            public Int64 Zan;
            public Int64 MKin;
            public Int64 IKin;
            public Int64 TKin;
            public Int64 FKin;
            public Int32 RJDate;
            public Int32 JyDate;
            public Int16 Flg4;
            public Int16 Flg17;
            public Int16 WKbn;
            public Int16 WUmu;
            public Int16 WRiyu;
            public Int16 WSKbn;
            public Int64 WSCustNo;
            /// <summary>
            /// WSCustName is trimmed in ToStruct and concatenated directly in ToStringBuilder, so a
            /// null value set by a caller writes an empty segment.
            /// </summary>
            public string WSCustName;
            public Int32 WUser;
            public Int16 ZaimuNo;
            public Int32 TFrom;
            public Int32 TTo;
            public Int32 TDays;
            public Decimal TRate;
            public Int64 TRisoku;
            public Int32 EFrom;
            public Int32 ETo;
            public Int32 EDays;
            public Decimal ERate;
            public Int64 ERisoku;
            public Int64 NextKin;
            public Int64 NextMKin;
            public Int64 NextRKinT;
            public Int64 NextRKinI;
            public Int64 NextDays;
            public Int64 PayKinM;
            public Int64 PayKinR;
            public Int32 CKigen;

            #region TOSTRINGBUILDER

            /// <summary>
            /// Writes 52 segments in declaration order, each followed by Global.SplitChar.
            /// </summary>
            public StringBuilder ToStringBuilder()
            {
                StringBuilder sb = new StringBuilder("");
                try
                {
                    sb.Append(this.Goods.ToString()   + Global.SplitChar);
                    sb.Append(this.GGroup.ToString()  + Global.SplitChar);
                    sb.Append(this.PayCycle.ToString()   + Global.SplitChar);
                    sb.Append(this.PayDay.ToString()   + Global.SplitChar);
                    sb.Append(this.PayClass.ToString()   + Global.SplitChar);
                    sb.Append(this.PayKin.ToString()   + Global.SplitChar);
                    sb.Append(this.PayCount.ToString()   + Global.SplitChar);
                    sb.Append(this.PlanMode.ToString()   + Global.SplitChar);
                    sb.Append(this.Ratek.ToString()   + Global.SplitChar);
                    sb.Append(this.Ratei.ToString()   + Global.SplitChar);
                    sb.Append(this.RLimit.ToString()   + Global.SplitChar);
                    sb.Append(this.WMKin.ToString()   + Global.SplitChar);
                    sb.Append(this.WRKin.ToString()   + Global.SplitChar);
                    sb.Append(this.WMHouki.ToString()   + Global.SplitChar);
                    sb.Append(this.WRHouki.ToString()   + Global.SplitChar);
                    sb.Append(this.Status.ToString()   + Global.SplitChar);
                    sb.Append(this.Stop.ToString()   + Global.SplitChar);
                    sb.Append(this.Zan.ToString()   + Global.SplitChar);
                    sb.Append(this.MKin.ToString()   + Global.SplitChar);
                    sb.Append(this.IKin.ToString()   + Global.SplitChar);
                    sb.Append(this.TKin.ToString()   + Global.SplitChar);
                    sb.Append(this.FKin.ToString()   + Global.SplitChar);
                    sb.Append(this.RJDate.ToString()   + Global.SplitChar);
                    sb.Append(this.JyDate.ToString()   + Global.SplitChar);
                    sb.Append(this.Flg4.ToString()   + Global.SplitChar);
                    sb.Append(this.Flg17.ToString()   + Global.SplitChar);
                    sb.Append(this.WKbn.ToString()   + Global.SplitChar);
                    sb.Append(this.WUmu.ToString()   + Global.SplitChar);
                    sb.Append(this.WRiyu.ToString()   + Global.SplitChar);
                    sb.Append(this.WSKbn.ToString()   + Global.SplitChar);
                    sb.Append(this.WSCustNo.ToString()   + Global.SplitChar);
                    sb.Append(this.WSCustName + Global.SplitChar); 
                    sb.Append(this.WUser.ToString()   + Global.SplitChar);
                    sb.Append(this.ZaimuNo.ToString() + Global.SplitChar);
                    sb.Append(this.TFrom.ToString() + Global.SplitChar);
                    sb.Append(this.TTo.ToString()   + Global.SplitChar);
                    sb.Append(this.TDays.ToString()  + Global.SplitChar);
                    sb.Append(this.TRate.ToString()  + Global.SplitChar);
                    sb.Append(this.TRisoku.ToString() + Global.SplitChar);
                    sb.Append(this.EFrom.ToString()  + Global.SplitChar);
                    sb.Append(this.ETo.ToString()   + Global.SplitChar);
                    sb.Append(this.EDays.ToString()  + Global.SplitChar);
                    sb.Append(this.ERate.ToString()  + Global.SplitChar);
                    sb.Append(this.ERisoku.ToString() + Global.SplitChar);
                    sb.Append(this.NextKin.ToString() + Global.SplitChar);
                    sb.Append(this.NextMKin.ToString() + Global.SplitChar);
                    sb.Append(this.NextRKinT.ToString() + Global.SplitChar);
                    sb.Append(this.NextRKinI.ToString() + Global.SplitChar);
                    sb.Append(this.NextDays.ToString() + Global.SplitChar);
                    sb.Append(this.PayKinM.ToString() + Global.SplitChar);
                    sb.Append(this.PayKinR.ToString() + Global.SplitChar);
                    sb.Append(this.CKigen.ToString() + Global.SplitChar);

                    return sb;
                }
                catch (Exception er)
                {
                    Bf.Errorlog(er);
                    throw er;
                }
            }

            #endregion

            #region TOSTRUCT

            /// <summary>
            /// Ignores this and builds from C and D; the highest block index read is 94. t is not
            /// created with new, so a field added to the struct must be assigned here or the method
            /// does not compile.
            /// </summary>
            public StructTWakai ToStruct(StructTCommon C,StructTFields D)
            {
                try
                {
                    StructTWakai t;
                    t.Goods    = C.Goods;
                    t.GGroup   = C.GGroup;
                    // PayCycle to PayCount use positions 18 to 22 as in StructTKeiyaku, and
                    // PlanMode uses 17.
                    t.PayCycle = Bf.ToInt16(D.TFields[18]);
                    t.PayDay   = Bf.ToInt16(D.TFields[19]);
                    t.PayClass = Bf.ToInt16(D.TFields[20]);
                    t.PayKin   = Bf.ToInt64(D.TFields[21]);
                    t.PayCount = Bf.ToInt16(D.TFields[22]);
                    t.PlanMode = Bf.ToInt16(D.TFields[17]);
                    // Ratek and Ratei come from 57 and 58 here, while TRate and ERate still come
                    // from 3 and 8. So unlike StructTKasituke, the two rate pairs can differ after
                    // ToStruct.
                    t.Ratek    = Bf.ToDecimal(D.TFields[57]);
                    t.Ratei    = Bf.ToDecimal(D.TFields[58]);
                    t.RLimit   = Bf.ToInt64(D.TFields[45]);
                    // WMKin to WRHouki take the consecutive run 31 to 34.
                    t.WMKin    = Bf.ToInt64(D.TFields[31]);
                    t.WRKin    = Bf.ToInt64(D.TFields[32]);
                    t.WMHouki  = Bf.ToInt64(D.TFields[33]);
                    t.WRHouki  = Bf.ToInt64(D.TFields[34]);
                    t.Status   = C.Status;
                    t.Stop     = C.Stop;
                    t.Zan      = Bf.ToInt64(D.TFields[37]);
                    t.MKin     = Bf.ToInt64(D.TFields[39]);
                    t.IKin     = Bf.ToInt64(D.TFields[40]);
                    t.TKin     = Bf.ToInt64(D.TFields[41]);
                    t.FKin     = Bf.ToInt64(D.TFields[38]);
                    t.RJDate   = Bf.ToInt32(D.TFields[47]);
                    t.JyDate   = Bf.ToInt32(D.TFields[60]);
                    // Flg4 from 26 and Flg17 from 27 sit just before the 31 to 34 run.
                    t.Flg4     = Bf.ToInt16(D.TFields[26]);
                    t.Flg17    = Bf.ToInt16(D.TFields[27]);
                    // WKbn to WSCustNo take 87 to 91 in order.
                    t.WKbn     = Bf.ToInt16(D.TFields[87]);
                    t.WUmu     = Bf.ToInt16(D.TFields[88]);
                    t.WRiyu    = Bf.ToInt16(D.TFields[89]);
                    t.WSKbn    = Bf.ToInt16(D.TFields[90]);
                    t.WSCustNo = Bf.ToInt64(D.TFields[91]);
                    // Trim() is called directly on position 94, so a null entry throws
                    // NullReferenceException here, and it is logged and rethrown. WUser is read
                    // from 92 afterwards, out of position order.
                    t.WSCustName = D.TFields[94].Trim() ;
                    t.WUser    = Bf.ToInt32(D.TFields[92]);
                    t.ZaimuNo  = C.ZaimuNo;
                    t.TFrom    = Bf.ToInt32(D.TFields[0]);
                    t.TTo      = Bf.ToInt32(D.TFields[1]);
                    t.TDays    = Bf.ToInt32(D.TFields[2]);
                    t.TRate    = Bf.ToDecimal(D.TFields[3]);
                    t.TRisoku  = Bf.ToInt64(D.TFields[4]);
                    t.EFrom    = Bf.ToInt32(D.TFields[5]);
                    t.ETo      = Bf.ToInt32(D.TFields[6]);
                    t.EDays    = Bf.ToInt32(D.TFields[7]);
                    t.ERate    = Bf.ToDecimal(D.TFields[8]);
                    t.ERisoku  = Bf.ToInt64(D.TFields[9]);
                    // The next-amount values take positions 61 to 65 in the same scattered order
                    // as the other structs, with NextDays converted as Int64.
                    t.NextKin  = Bf.ToInt64(D.TFields[61]);
                    t.NextRKinT = Bf.ToInt64(D.TFields[62]);
                    t.NextRKinI = Bf.ToInt64(D.TFields[63]);
                    t.NextMKin = Bf.ToInt64(D.TFields[64]);
                    t.NextDays = Bf.ToInt64(D.TFields[65]);
                    // PayKinM, PayKinR and CKigen are constants here and are not read from the
                    // block.
                    t.PayKinM  = 0;
                    t.PayKinR  = 0;
                    t.CKigen   = 0;

                    return t;
                }
                catch (Exception er)
                {
                    Bf.Errorlog(er);
                    throw er;
                }
            }

            #endregion
        }

        /// <summary>
        /// Record of 21 fields taken from block positions only. Seven of them are strings, which
        /// ToStringBuilder concatenates directly.
        /// </summary>
        public struct StructContact
        {
            public Int32 Date;
            public Int32 Time;
            public Int16 CKbn;
            public Int16 Media;
            public Int16 Media2;
            public Int16 Address;
            public string Address2;
            public Int16 Who;
            public string Who2;
            public Int16 Result;
            public Int16 Result2;
            public string Memo;
            public string MemoColor;
            public string Etc;
            public Int32 YDate;
            public Int32 YTime;
            public Int64 YKin;
            public Int16 HKbn1;
            public Int16 HKbn2;
            public Int16 HKbn3;
            public string HKbnEtc;

            #region TOSTRINGBUILDER

            /// <summary>
            /// Writes 21 segments in declaration order. Null string fields give empty segments,
            /// since none of them goes through ToString().
            /// </summary>
            public StringBuilder ToStringBuilder()
            {
                StringBuilder sb = new StringBuilder("");
                try
                {
                    sb.Append(this.Date.ToString()   + Global.SplitChar);
                    sb.Append(this.Time.ToString()  + Global.SplitChar);
                    sb.Append(this.CKbn.ToString() + Global.SplitChar);
                    sb.Append(this.Media.ToString() + Global.SplitChar);
                    sb.Append(this.Media2.ToString()   + Global.SplitChar);
                    sb.Append(this.Address.ToString()   + Global.SplitChar);
                    sb.Append(this.Address2 + Global.SplitChar);
                    sb.Append(this.Who.ToString()   + Global.SplitChar);
                    sb.Append(this.Who2 + Global.SplitChar); 
                    sb.Append(this.Result.ToString() + Global.SplitChar);
                    sb.Append(this.Result2.ToString()   + Global.SplitChar);
                    sb.Append(this.Memo + Global.SplitChar);
                    sb.Append(this.MemoColor + Global.SplitChar);
                    sb.Append(this.Etc   + Global.SplitChar);
                    sb.Append(this.YDate.ToString()  + Global.SplitChar);
                    sb.Append(this.YTime.ToString() + Global.SplitChar);
                    sb.Append(this.YKin.ToString() + Global.SplitChar);
                    sb.Append(this.HKbn1.ToString() + Global.SplitChar);
                    sb.Append(this.HKbn2.ToString()  + Global.SplitChar);
                    sb.Append(this.HKbn3.ToString()  + Global.SplitChar);
                    sb.Append(this.HKbnEtc + Global.SplitChar);

                    return sb;
                }
                catch (Exception er)
                {
                    Bf.Errorlog(er);
                    throw er;
                }
            }
            #endregion

            /// <summary>
            /// Reads only D; C is accepted but never used. The highest block index read is 62. t is
            /// not created with new, so all 21 fields must be assigned.
            /// </summary>
            public StructContact ToStruct(StructTCommon C,StructTFields D)
            {
                try
                {
                    StructContact t;
                    t.Date      = Bf.ToInt32(D.TFields[31]);
                    t.Time      = Bf.ToInt32(D.TFields[32]);
                    // CKbn comes from 29, ahead of Date and Time at 31 and 32, although it is
                    // declared after them.
                    t.CKbn      = Bf.ToInt16(D.TFields[29]);
                    t.Media     = Bf.ToInt16(D.TFields[34]);
                    t.Media2    = Bf.ToInt16(D.TFields[35]);
                    t.Address   = Bf.ToInt16(D.TFields[37]);
                    // Six positions (38, 40, 43, 44, 45 and 62) are trimmed directly, so a null
                    // entry at any of them throws before the record is returned.
                    t.Address2  = D.TFields[38].Trim();
                    t.Who       = Bf.ToInt16(D.TFields[39]);
                    t.Who2      = D.TFields[40].Trim();
                    t.Result    = Bf.ToInt16(D.TFields[41]);
                    t.Result2   = Bf.ToInt16(D.TFields[42]);
                    t.Memo      = D.TFields[43].Trim();
                    t.MemoColor = D.TFields[44].Trim();
                    t.Etc       = D.TFields[45].Trim();
                    // YDate, YTime and YKin take 47 to 49, and HKbn1 to HKbn3 take 54 to 56.
                    t.YDate   = Bf.ToInt32(D.TFields[47]);
                    t.YTime   = Bf.ToInt32(D.TFields[48]);
                    t.YKin    = Bf.ToInt64(D.TFields[49]);
                    t.HKbn1   = Bf.ToInt16(D.TFields[54]);
                    t.HKbn2   = Bf.ToInt16(D.TFields[55]);
                    t.HKbn3   = Bf.ToInt16(D.TFields[56]);
                    t.HKbnEtc = D.TFields[62].Trim();

                    return t;
                }
                catch (Exception er)
                {
                    Bf.Errorlog(er);
                    throw er;
                }
            }
        }

        /// <summary>
        /// Record of 52 fields taken from block positions only. KRatek and KRatei are Double,
        /// whereas every other rate field in this class is Decimal.
        /// </summary>
        public struct StructReceipt
        {
            public Int16 Function;                 //機能
            public Int16 Status;				   //伝票状態
            public Int32 Status2;				   //伝票状態2
			public Int16 KotoF;					   //事故フラグ
			public Int16 KotoKbn;				   //事故区分
			public Int16 KotoRiyu;				   //事故理由
			public Int16 KStatus;				   //契約状態
			public string Memo;					   //メモ
            public Int16 UShop;                    //更新店
			public Int32 UDate;					   //更新日
			public Int32 UTime;					   //更新時刻
			public Int32 UUser;					   //更新者
            public Int32 MDate;                    //入力日
            public Int16 MShop;                    //入力店
            public Int16 MKbn;                     //入力区分
            public Int16 MMedia;                   //入力メディア
            public Int16 MNo;                      //入力番号
            public Int16 MGoods;                   //入力商品
            public Int64 MKin;                     //入金額
            public Int16 KMedia;                   //受付メディア
            public Int16 KMedia2;                  //受付メディア２
			public Int16 S1Shop;				   //審査結果：結果店
			public Int32 S1Date;				   //審査結果：審査日
			public Int32 S1Time;				   //審査結果：時刻
			public Int32 S1User;				   //審査結果：審査者
			public Int16 S1Fields1;				   //審査結果１：DM審査
			public Int16 S1Fields2;				   //審査結果１：住宅確認
			public Int16 S1Fields3;				   //審査結果１：人物審査
			public Int16 S1Fields4;				   //審査結果１：属性確認
			public Int16 S1Fields5;				   //審査結果１：ＲＣＢ照会
			public Int16 S1Fields6;				   //審査結果２：ＣＩＦ照会
			public Int16 S1Fields7;				   //審査結果２：自動審査
			public Int16 S1Fields8;				   //審査結果２：書類審査
			public Int16 S1Fields9;				   //審査結果２：追加審査
			public Int16 S1Fields10;			   //予備
            public string S1JMap;                  //次回審査結果：審査結果Map
			public Int16 S1JMap2;                  //次回審査結果：予備
			public string S1CMap;                  //次回審査結果：確認Map
			public Int16 S1CMap2;                  //次回審査結果：予備
            public Int16 KShop;                    //契約店
            public Int32 KDate;                    //契約日
            public Int32 KTime;                    //契約時刻
            public Int32 KUser;                    //契約者
            public Int16 KGoods;                   //契約商品
            /// <summary>
            /// Double.ToString() with no arguments uses the current culture, so the decimal
            /// separator in the text depends on the thread's culture, as it does for the Decimal
            /// rates.
            /// </summary>
            public Double KRatek;                  //金利
            public Double KRatei;                  //遅損金
            public Int64 KCLimit;                  //極度
            public Int64 KRLimit;                  //約定極度
            /// <summary>
            /// AShop is read from position 90, ahead of ADate to AUser at 92 to 94.
            /// </summary>
            public Int16 AShop;
            public Int32 ADate;                    //審査日
            public Int32 ATime;                    //審査時刻
            public Int32 AUser;                    //審査者

            #region TOSTRINGBUILDER

            /// <summary>
            /// Writes 52 segments in declaration order. Memo, S1JMap and S1CMap are concatenated
            /// directly, so null values give empty segments.
            /// </summary>
            public StringBuilder ToStringBuilder()
            {
                StringBuilder sb = new StringBuilder("");
                try
                {
                    sb.Append(this.Function.ToString()   + Global.SplitChar);
                    sb.Append(this.Status.ToString()  + Global.SplitChar);
                    sb.Append(this.Status2.ToString() + Global.SplitChar);
                    sb.Append(this.KotoF.ToString() + Global.SplitChar);
                    sb.Append(this.KotoKbn.ToString()   + Global.SplitChar);
                    sb.Append(this.KotoRiyu.ToString()   + Global.SplitChar);
                    sb.Append(this.KStatus.ToString()   + Global.SplitChar);
                    sb.Append(this.Memo + Global.SplitChar);
                    sb.Append(this.UShop.ToString() + Global.SplitChar); 
                    sb.Append(this.UDate.ToString() + Global.SplitChar);
                    sb.Append(this.UTime.ToString()   + Global.SplitChar);
                    sb.Append(this.UUser.ToString()   + Global.SplitChar);
                    sb.Append(this.MDate.ToString()   + Global.SplitChar);
                    sb.Append(this.MShop.ToString()   + Global.SplitChar);
                    sb.Append(this.MKbn.ToString()   + Global.SplitChar);
                    sb.Append(this.MMedia.ToString()   + Global.SplitChar);
                    sb.Append(this.MNo.ToString()  + Global.SplitChar);
                    sb.Append(this.MGoods.ToString() + Global.SplitChar);
                    sb.Append(this.MKin.ToString() + Global.SplitChar);
                    sb.Append(this.KMedia.ToString()  + Global.SplitChar);
                    sb.Append(this.KMedia2.ToString() + Global.SplitChar);
                    sb.Append(this.S1Shop.ToString() + Global.SplitChar);
                    sb.Append(this.S1Date.ToString()   + Global.SplitChar);
                    sb.Append(this.S1Time.ToString()  + Global.SplitChar);
                    sb.Append(this.S1User.ToString() + Global.SplitChar);
                    sb.Append(this.S1Fields1.ToString() + Global.SplitChar);
                    sb.Append(this.S1Fields2.ToString() + Global.SplitChar);
                    sb.Append(this.S1Fields3.ToString() + Global.SplitChar);
                    sb.Append(this.S1Fields4.ToString() + Global.SplitChar);
                    sb.Append(this.S1Fields5.ToString() + Global.SplitChar);
                    sb.Append(this.S1Fields6.ToString() + Global.SplitChar);
                    sb.Append(this.S1Fields7.ToString() + Global.SplitChar);
                    sb.Append(this.S1Fields8.ToString() + Global.SplitChar);
                    sb.Append(this.S1Fields9.ToString() + Global.SplitChar);
                    sb.Append(this.S1Fields10.ToString() + Global.SplitChar);
                    sb.Append(this.S1JMap + Global.SplitChar);
                    sb.Append(this.S1JMap2.ToString() + Global.SplitChar);
                    sb.Append(this.S1CMap + Global.SplitChar);
                    sb.Append(this.S1CMap2.ToString() + Global.SplitChar);
                    sb.Append(this.KShop.ToString() + Global.SplitChar);
                    sb.Append(this.KDate.ToString() + Global.SplitChar);
                    sb.Append(this.KTime.ToString()  + Global.SplitChar);
                    sb.Append(this.KUser.ToString()  + Global.SplitChar);
                    sb.Append(this.KGoods.ToString() + Global.SplitChar);
                    sb.Append(this.KRatek.ToString()  + Global.SplitChar);
                    sb.Append(this.KRatei.ToString() + Global.SplitChar);
                    sb.Append(this.KCLimit.ToString() + Global.SplitChar);
                    sb.Append(this.KRLimit.ToString()   + Global.SplitChar);
                    sb.Append(this.AShop.ToString() + Global.SplitChar);
                    sb.Append(this.ADate.ToString()   + Global.SplitChar);
                    sb.Append(this.ATime.ToString()  + Global.SplitChar);
                    sb.Append(this.AUser.ToString() + Global.SplitChar); 

                    return sb;
                }
                catch (Exception er)
                {
                    Bf.Errorlog(er);
                    throw er;
                }
            }

            #endregion

            /// <summary>
            /// Reads only D, and C is ignored; the highest block index read is 94. r is not created
            /// with new, so every field must be assigned before return. Memo, S1JMap and S1CMap are
            /// trimmed directly, so a null entry at position 9, 45 or 47 throws.
            /// </summary>
            public StructReceipt ToStruct(StructTCommon C,StructTFields D)
            {
                try
                {
                    StructReceipt r;
                    // Function to KStatus take positions 0, 1, 2 and 4 to 7; position 3 is not
                    // read by this struct.
                    r.Function = Bf.ToInt16(D.TFields[0]);
                    r.Status   = Bf.ToInt16(D.TFields[1]);
                    r.Status2  = Bf.ToInt32(D.TFields[2]);
                    r.KotoF    = Bf.ToInt16(D.TFields[4]);
                    r.KotoKbn  = Bf.ToInt16(D.TFields[5]);
                    r.KotoRiyu = Bf.ToInt16(D.TFields[6]);
                    r.KStatus  = Bf.ToInt16(D.TFields[7]);   
                    r.Memo     = D.TFields[9].Trim();
                    // UShop comes from 11 and UDate to UUser from 13 to 15, so position 12 is
                    // skipped.
                    r.UShop    = Bf.ToInt16(D.TFields[11]);
                    r.UDate    = Bf.ToInt32(D.TFields[13]);
                    r.UTime    = Bf.ToInt32(D.TFields[14]);
                    r.UUser    = Bf.ToInt32(D.TFields[15]);
                    // MDate and MShop take 16 and 17, then MKbn to MKin take 19 to 23, skipping
                    // 18. KMedia and KMedia2 take 25 and 26, skipping 24.
                    r.MDate    = Bf.ToInt32(D.TFields[16]);
                    r.MShop    = Bf.ToInt16(D.TFields[17]);
                    r.MKbn     = Bf.ToInt16(D.TFields[19]);
                    r.MMedia   = Bf.ToInt16(D.TFields[20]);
                    r.MNo      = Bf.ToInt16(D.TFields[21]);
                    r.MGoods   = Bf.ToInt16(D.TFields[22]);
                    r.MKin     = Bf.ToInt64(D.TFields[23]);
                    r.KMedia   = Bf.ToInt16(D.TFields[25]);
                    r.KMedia2  = Bf.ToInt16(D.TFields[26]);
                    // S1Shop comes from 30 and S1Date to S1User from 32 to 34, skipping 31.
                    r.S1Shop   = Bf.ToInt16(D.TFields[30]);
                    r.S1Date   = Bf.ToInt32(D.TFields[32]);
                    r.S1Time   = Bf.ToInt32(D.TFields[33]);
                    r.S1User   = Bf.ToInt32(D.TFields[34]);
                    // S1Fieldsn is read from position 34 + n. Example: S1Fields7 comes from 41 and
                    // S1Fields10 from 44.
                    r.S1Fields1= Bf.ToInt16(D.TFields[35]);
                    r.S1Fields2= Bf.ToInt16(D.TFields[36]);
                    r.S1Fields3= Bf.ToInt16(D.TFields[37]);
                    r.S1Fields4= Bf.ToInt16(D.TFields[38]);
                    r.S1Fields5= Bf.ToInt16(D.TFields[39]);
                    r.S1Fields6= Bf.ToInt16(D.TFields[40]);
                    r.S1Fields7= Bf.ToInt16(D.TFields[41]);
                    r.S1Fields8= Bf.ToInt16(D.TFields[42]);
                    r.S1Fields9= Bf.ToInt16(D.TFields[43]);
                    r.S1Fields10= Bf.ToInt16(D.TFields[44]);
                    // S1JMap to S1CMap2 take 45 to 48, alternating text and Int16 values.
                    r.S1JMap   = D.TFields[45].Trim();
                    r.S1JMap2  = Bf.ToInt16(D.TFields[46]);
                    r.S1CMap   = D.TFields[47].Trim();
                    r.S1CMap2  = Bf.ToInt16(D.TFields[48]);
                    r.KShop    = Bf.ToInt16(D.TFields[60]);
                    r.KDate    = Bf.ToInt32(D.TFields[62]);
                    r.KTime    = Bf.ToInt32(D.TFields[63]);
                    r.KUser    = Bf.ToInt32(D.TFields[64]);
                    r.KGoods   = Bf.ToInt16(D.TFields[65]);
                    r.KRatek   = Bf.ToDouble(D.TFields[66]);
                    r.KRatei   = Bf.ToDouble(D.TFields[67]);
                    r.KCLimit  = Bf.ToInt64(D.TFields[68]);
                    r.KRLimit  = Bf.ToInt64(D.TFields[69]);
                    // The last group takes AShop from 90 and ADate to AUser from 92 to 94,
                    // skipping 91.
                    r.AShop    = Bf.ToInt16(D.TFields[90]);
                    r.ADate    = Bf.ToInt32(D.TFields[92]);
                    r.ATime    = Bf.ToInt32(D.TFields[93]);
                    r.AUser    = Bf.ToInt32(D.TFields[94]);
                    return r;
                }
                catch (Exception er)
                {
                    Bf.Errorlog(er);
                    throw er;
                }
            }
        }
        #endregion DATA STRUCTURE DEFINITIONS
    }
}
