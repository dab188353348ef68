/*
 * Carries one exchange as two structs. The outgoing message A is held in the public field t: a
 * shared header followed by tax, nine named time windows, order times, comments, store, user and
 * terminal identity, flags, and language and print settings. The reply B is held in field h and
 * contains only a shared header. Mx900tToString flattens t into one delimited line in a fixed
 * field order, and Mx900tToStruct reads the same order back from tab-split text, filling t in
 * place. Mx900hToString and Mx900hToStruct do the same for h through the base class header
 * helpers, and each method logs any exception through Bf.Errorlog before rethrowing it.
 */
using System;
using System.Linq;
using System.Text;
using GalviRen.Common;
using GalviRen.Data;

namespace GalviRen.Interface
{
    /// <summary>
    /// Builds on CSInterface, whose BasetToString/BasetToStruct and BasehToString/BasehToStruct
    /// handle the header of each message; this class adds only the body fields and the order they
    /// travel in.
    /// </summary>
    public class Mx900i : CSInterface
    {
        //
        // Message Definitions
        //
        // Message A(38) structure
        public struct Mx900t
        {
            /// <summary>
            /// The header is written first and read first; how many items it spans is decided by
            /// the base class helpers, so the body always starts wherever BasetToStruct leaves the
            /// cursor.
            /// </summary>
            public CSInterface.Baset B;

            /// <summary>
            /// The order of fields in this struct is not what sets the wire order; that comes from
            /// the Append calls in Mx900tToString and the reads in Mx900tToStruct, and those two
            /// sequences must stay identical.
            /// </summary>
            public int Tax;                 // Terminal Tax rate
            public int TaxMode;             // Terminal Tax Calculation Method 
            public int Insi;                // Limit Insertion Site
            public int LimitStart;          // Limit Start Time
            /// <summary>
            /// This is the first of nine from/to/name triples, each written and read as from, to,
            /// name; adding a slot means inserting three fields at the same position in both
            /// methods.
            /// </summary>
            public int TimeF1;              // Time 1 from 
            public int TimeT1;              // Time 1 to
            public String TimeName1;            // Time Name 1
            public int TimeF2;              // Time 2 from 
            public int TimeT2;              // Time 2 to
            public String TimeName2;            // Time Name 2
            public int TimeF3;              // Time 3 from 
            public int TimeT3;              // Time 3 to
            public String TimeName3;            // Time Name 3
            public int TimeF4;              // Time 4 from 
            public int TimeT4;              // Time 4 to
            public String TimeName4;            // Time Name 4
            public int TimeF5;              // Time 5 from 
            public int TimeT5;              // Time 5 to
            public String TimeName5;            // Time Name 5
            public int TimeF6;              // Time 6 from 
            public int TimeT6;              // Time 6 to
            public String TimeName6;            // Time Name 6
            public int TimeF7;              // Time 7 from 
            public int TimeT7;              // Time 7 to
            public String TimeName7;            // Time Name 7
            public int TimeF8;              // Time 8 from 
            public int TimeT8;              // Time 8 to
            public String TimeName8;            // Time Name 8
            public int TimeF9;              // Time 9 from 
            public int TimeT9;              // Time 9 to
            public String TimeName9;            // Time Name 9
            public int Order1;              // Control time (Current Order): First print start time
            public int Order2;              // Control time (Current Order): First print end time
            /// <summary>
            /// Short fields are parsed with Bf.ToInt16 and int fields with Bf.ToInt32, so changing
            /// a field's type here also means changing its parse call.
            /// </summary>
            public short RCancelTime;       // After the master item declared at the time of cancellation prohibited
            public short RLimitCode;        // Henbo table item alone product management setting
            public String Comment1;             // Comment 1
            public String Comment2;             // Comment 2
            public String Comment3;             // Comment 3
            public String Comment4;             // Comment 4
            public String Comment5;             // Comment 5
            public String Comment6;             // Comment 6
            public short Shop;              // Store number
            public int User;                // User number
            public String Password;             // Password
            public String TermId;               // Terminal Id.
            public short Register;          // Cash register number
            public short MainSub;           // Connection mode
            public short Flg1;              // flag 1
            public short Flg3;              // flag 3
            public short Flg6;              // flag 6
            public short Flg8;              // flag 8
            public short ShopFlg6;          // Store flag 6
            public short ShopFlg7;          // Store flag 7
            public short ShopFlg9;          // Store flag 9
            public short ShopFlg11;         // Store flag 11
            public short ShopFlg12;         // Store flag 12
            public int Lang1;               // Language declaration 1st
            public int Lang2;               // Language declaration 2nd
            public int Lang3;               // Language declaration 3rd
            public int Lang4;               // Language declaration 4th
            public short SFormat;           // "Reserve" / "Reserve cancellation" printing format
            public short DFormat;           // "Cancel of Goods" printing format
            public short OFormat;           // Printing format of "Estimated Order"
            public short KReset;            // Kitchen baby reset flag
            public short SPrint;            // Automatic printing flag of "Reserve"
            public short SStatus;           // Ticket of "Reserve" output instructions status
            public short OPrint;            // Automatic printing flag of "Estimated Order"
            public short DPrint2;           // Automatic printing flag 2 for "Goods Cancel"
            public short Preparation;       // Preparation setting(Necessity: 1, No necessity: 0)
            /// <summary>
            /// The three fillers are carried as plain text and are the last items read; anything
            /// after FillerX4 in the incoming text is ignored.
            /// </summary>
            public String FillerX2;
            public String FillerX3;
            public String FillerX4;
        }

        // Message B(8000) structure
        public struct Mx900h
        {
            /// <summary>
            /// The reply body has no fields beyond the header, so both B-message methods only
            /// delegate to the base class.
            /// </summary>
            public CSInterface.Baseh B;

        }

        //
        // Send message A(38) structure
        //
        public Mx900t t = new Mx900t();

        //
        // Send message B(8000) structure
        //
        public Mx900h h = new Mx900h();
        /// <summary>
        /// There is nothing to set up: t and h start as default structs, with numbers at 0 and
        /// strings null until they are filled.
        /// </summary>
        public Mx900i()
        {

        }

        //
        // Convert message message A(38) structure to string
        //
        public  StringBuilder Mx900tToString() 
        { 
            // Every field, including the last, is followed by Global.SplitChar, so the output ends
            // with a separator; for example, Tax 8 and TaxMode 1 give "8", SplitChar, "1",
            // SplitChar right after the header.
            StringBuilder buff = new StringBuilder(""); 
            try 
            { 
                buff.Append(this.BasetToString(t.B)); 
                buff.Append(t.Tax.ToString() + Global.SplitChar); 
                buff.Append(t.TaxMode.ToString() + Global.SplitChar); 
                buff.Append(t.Insi.ToString() + Global.SplitChar); 
                buff.Append(t.LimitStart.ToString() + Global.SplitChar); 
                buff.Append(t.TimeF1.ToString() + Global.SplitChar); 
                buff.Append(t.TimeT1.ToString() + Global.SplitChar); 
                // Concatenating a null string with the separator yields just the separator, so an
                // unset TimeName writes an empty field instead of throwing; a name that contains
                // the separator would shift every later field when it is read back.
                buff.Append(t.TimeName1 + Global.SplitChar); 
                buff.Append(t.TimeF2.ToString() + Global.SplitChar); 
                buff.Append(t.TimeT2.ToString() + Global.SplitChar); 
                buff.Append(t.TimeName2 + Global.SplitChar); 
                buff.Append(t.TimeF3.ToString() + Global.SplitChar); 
                buff.Append(t.TimeT3.ToString() + Global.SplitChar); 
                buff.Append(t.TimeName3 + Global.SplitChar); 
                buff.Append(t.TimeF4.ToString() + Global.SplitChar); 
                buff.Append(t.TimeT4.ToString() + Global.SplitChar); 
                buff.Append(t.TimeName4 + Global.SplitChar); 
                buff.Append(t.TimeF5.ToString() + Global.SplitChar); 
                buff.Append(t.TimeT5.ToString() + Global.SplitChar); 
                buff.Append(t.TimeName5 + Global.SplitChar); 
                buff.Append(t.TimeF6.ToString() + Global.SplitChar); 
                buff.Append(t.TimeT6.ToString() + Global.SplitChar); 
                buff.Append(t.TimeName6 + Global.SplitChar); 
                buff.Append(t.TimeF7.ToString() + Global.SplitChar); 
                buff.Append(t.TimeT7.ToString() + Global.SplitChar); 
                buff.Append(t.TimeName7 + Global.SplitChar); 
                buff.Append(t.TimeF8.ToString() + Global.SplitChar); 
                buff.Append(t.TimeT8.ToString() + Global.SplitChar); 
                buff.Append(t.TimeName8 + Global.SplitChar); 
                buff.Append(t.TimeF9.ToString() + Global.SplitChar); 
                buff.Append(t.TimeT9.ToString() + Global.SplitChar); 
                buff.Append(t.TimeName9 + Global.SplitChar); 
                buff.Append(t.Order1.ToString() + Global.SplitChar); 
                buff.Append(t.Order2.ToString() + Global.SplitChar); 
                buff.Append(t.RCancelTime.ToString() + Global.SplitChar); 
                buff.Append(t.RLimitCode.ToString() + Global.SplitChar); 
                buff.Append(t.Comment1 + Global.SplitChar); 
                buff.Append(t.Comment2 + Global.SplitChar); 
                buff.Append(t.Comment3 + Global.SplitChar); 
                buff.Append(t.Comment4 + Global.SplitChar); 
                buff.Append(t.Comment5 + Global.SplitChar); 
                buff.Append(t.Comment6 + Global.SplitChar); 
                // Shop, User, Password and TermId go out in that order; Password and TermId are
                // written unchanged, with no escaping.
                buff.Append(t.Shop.ToString() + Global.SplitChar); 
                buff.Append(t.User.ToString() + Global.SplitChar); 
                buff.Append(t.Password + Global.SplitChar); 
                buff.Append(t.TermId + Global.SplitChar); 
                // Register and MainSub are appended through string concatenation without ToString,
                // which produces the same decimal text as the other short fields.
                buff.Append(t.Register + Global.SplitChar); 
                buff.Append(t.MainSub + Global.SplitChar); 
                buff.Append(t.Flg1.ToString() + Global.SplitChar); 
                buff.Append(t.Flg3.ToString() + Global.SplitChar); 
                buff.Append(t.Flg6.ToString() + Global.SplitChar); 
                buff.Append(t.Flg8.ToString() + Global.SplitChar); 
                buff.Append(t.ShopFlg6.ToString() + Global.SplitChar); 
                buff.Append(t.ShopFlg7.ToString() + Global.SplitChar); 
                buff.Append(t.ShopFlg9.ToString() + Global.SplitChar); 
                buff.Append(t.ShopFlg11.ToString() + Global.SplitChar); 
                buff.Append(t.ShopFlg12.ToString() + Global.SplitChar); 
                buff.Append(t.Lang1.ToString() + Global.SplitChar); 
                buff.Append(t.Lang2.ToString() + Global.SplitChar); 
                buff.Append(t.Lang3.ToString() + Global.SplitChar); 
                buff.Append(t.Lang4.ToString() + Global.SplitChar); 
                buff.Append(t.SFormat.ToString() + Global.SplitChar); 
                buff.Append(t.DFormat.ToString() + Global.SplitChar); 
                buff.Append(t.OFormat.ToString() + Global.SplitChar); 
                buff.Append(t.KReset.ToString() + Global.SplitChar); 
                buff.Append(t.SPrint.ToString() + Global.SplitChar); 
                buff.Append(t.SStatus.ToString() + Global.SplitChar); 
                buff.Append(t.OPrint.ToString() + Global.SplitChar); 
                buff.Append(t.DPrint2.ToString() + Global.SplitChar); 
                buff.Append(t.Preparation.ToString() + Global.SplitChar); 
                buff.Append(t.FillerX2 + Global.SplitChar); 
                buff.Append(t.FillerX3 + Global.SplitChar); 
                buff.Append(t.FillerX4 + Global.SplitChar); 
                // The builder itself is returned, so the caller can keep appending before the text
                // is sent.
                return buff; 
            } 
            catch (Exception ex) 
            { 
                // Logs the exception and rethrows it, so a failure anywhere in the sequence
                // produces no partial string for the caller.
                Bf.Errorlog(ex);
                throw ex; 
            } 
        }

        /// <summary>
        /// Reads text in the same order Mx900tToString writes it, overwriting every field of t; it
        /// returns nothing, so callers read the result from t.
        /// </summary>
        public  void Mx900tToStruct
            (
            StringBuilder arrivalData
            )
        {
            try
            {
                String message = arrivalData.ToString();
                // Splits on a tab only, so text produced by Mx900tToString reads back field for
                // field only when Global.SplitChar is a tab; the trailing separator leaves one
                // extra empty item that is never read.
                String[] items = message.Split('\t');
                // i is the shared cursor: BasetToStruct advances it past the header through ref,
                // and each body read below post-increments it by one.
                int i = 0;
                t.B = this.BasetToStruct(ref items, ref i);
                // Once the items run out, each remaining field takes 0 or an empty string instead
                // of indexing past the array; for example, a message that stops after TimeName1
                // leaves TimeF2 through FillerX4 at defaults. An empty item that is present is
                // still passed to Bf.ToInt32, so its result depends on that helper.
                t.Tax = (items.Length == i) ? 0 : Bf.ToInt32(items[i++]);
                t.TaxMode = (items.Length == i) ? 0 : Bf.ToInt32(items[i++]);
                t.Insi = (items.Length == i) ? 0 : Bf.ToInt32(items[i++]);
                t.LimitStart = (items.Length == i) ? 0 : Bf.ToInt32(items[i++]);
                t.TimeF1 = (items.Length == i) ? 0 : Bf.ToInt32(items[i++]);
                t.TimeT1 = (items.Length == i) ? 0 : Bf.ToInt32(items[i++]);
                // Text fields are copied as they arrive, with no trimming or conversion.
                t.TimeName1 = (items.Length == i) ? "" : items[i++];
                t.TimeF2 = (items.Length == i) ? 0 : Bf.ToInt32(items[i++]);
                t.TimeT2 = (items.Length == i) ? 0 : Bf.ToInt32(items[i++]);
                t.TimeName2 = (items.Length == i) ? "" : items[i++];
                t.TimeF3 = (items.Length == i) ? 0 : Bf.ToInt32(items[i++]);
                t.TimeT3 = (items.Length == i) ? 0 : Bf.ToInt32(items[i++]);
                t.TimeName3 = (items.Length == i) ? "" : items[i++];
                t.TimeF4 = (items.Length == i) ? 0 : Bf.ToInt32(items[i++]);
                t.TimeT4 = (items.Length == i) ? 0 : Bf.ToInt32(items[i++]);
                t.TimeName4 = (items.Length == i) ? "" : items[i++];
                t.TimeF5 = (items.Length == i) ? 0 : Bf.ToInt32(items[i++]);
                t.TimeT5 = (items.Length == i) ? 0 : Bf.ToInt32(items[i++]);
                t.TimeName5 = (items.Length == i) ? "" : items[i++];
                t.TimeF6 = (items.Length == i) ? 0 : Bf.ToInt32(items[i++]);
                t.TimeT6 = (items.Length == i) ? 0 : Bf.ToInt32(items[i++]);
                t.TimeName6 = (items.Length == i) ? "" : items[i++];
                t.TimeF7 = (items.Length == i) ? 0 : Bf.ToInt32(items[i++]);
                t.TimeT7 = (items.Length == i) ? 0 : Bf.ToInt32(items[i++]);
                t.TimeName7 = (items.Length == i) ? "" : items[i++];
                t.TimeF8 = (items.Length == i) ? 0 : Bf.ToInt32(items[i++]);
                t.TimeT8 = (items.Length == i) ? 0 : Bf.ToInt32(items[i++]);
                t.TimeName8 = (items.Length == i) ? "" : items[i++];
                t.TimeF9 = (items.Length == i) ? 0 : Bf.ToInt32(items[i++]);
                t.TimeT9 = (items.Length == i) ? 0 : Bf.ToInt32(items[i++]);
                t.TimeName9 = (items.Length == i) ? "" : items[i++];
                t.Order1 = (items.Length == i) ? 0 : Bf.ToInt32(items[i++]);
                t.Order2 = (items.Length == i) ? 0 : Bf.ToInt32(items[i++]);
                // The (Int16)0 cast makes both branches of the conditional short, so the result
                // can be assigned straight to the short field.
                t.RCancelTime = (items.Length == i) ? (Int16)0 : Bf.ToInt16(items[i++]);
                t.RLimitCode = (items.Length == i) ? (Int16)0 : Bf.ToInt16(items[i++]);
                t.Comment1 = (items.Length == i) ? "" : items[i++];
                t.Comment2 = (items.Length == i) ? "" : items[i++];
                t.Comment3 = (items.Length == i) ? "" : items[i++];
                t.Comment4 = (items.Length == i) ? "" : items[i++];
                t.Comment5 = (items.Length == i) ? "" : items[i++];
                t.Comment6 = (items.Length == i) ? "" : items[i++];
                t.Shop = (items.Length == i) ? (Int16)0 : Bf.ToInt16(items[i++]);
                // User is an int even though it sits among short fields, so it is read with
                // Bf.ToInt32; swapping the parse call would change its accepted range.
                t.User = (items.Length == i) ? 0 : Bf.ToInt32(items[i++]);
                t.Password = (items.Length == i) ? "" : items[i++];
                t.TermId = (items.Length == i) ? "" : items[i++];
                t.Register = (items.Length == i) ? (Int16)0 : Bf.ToInt16(items[i++]);
                t.MainSub = (items.Length == i) ? (Int16)0 : Bf.ToInt16(items[i++]);
                t.Flg1 = (items.Length == i) ? (Int16)0 : Bf.ToInt16(items[i++]);
                t.Flg3 = (items.Length == i) ? (Int16)0 : Bf.ToInt16(items[i++]);
                t.Flg6 = (items.Length == i) ? (Int16)0 : Bf.ToInt16(items[i++]);
                t.Flg8 = (items.Length == i) ? (Int16)0 : Bf.ToInt16(items[i++]);
                t.ShopFlg6 = (items.Length == i) ? (Int16)0 : Bf.ToInt16(items[i++]);
                t.ShopFlg7 = (items.Length == i) ? (Int16)0 : Bf.ToInt16(items[i++]);
                t.ShopFlg9 = (items.Length == i) ? (Int16)0 : Bf.ToInt16(items[i++]);
                t.ShopFlg11 = (items.Length == i) ? (Int16)0 : Bf.ToInt16(items[i++]);
                t.ShopFlg12 = (items.Length == i) ? (Int16)0 : Bf.ToInt16(items[i++]);
                t.Lang1 = (items.Length == i) ? 0 : Bf.ToInt32(items[i++]);
                t.Lang2 = (items.Length == i) ? 0 : Bf.ToInt32(items[i++]);
                t.Lang3 = (items.Length == i) ? 0 : Bf.ToInt32(items[i++]);
                t.Lang4 = (items.Length == i) ? 0 : Bf.ToInt32(items[i++]);
                t.SFormat = (items.Length == i) ? (Int16)0 : Bf.ToInt16(items[i++]);
                t.DFormat = (items.Length == i) ? (Int16)0 : Bf.ToInt16(items[i++]);
                t.OFormat = (items.Length == i) ? (Int16)0 : Bf.ToInt16(items[i++]);
                t.KReset = (items.Length == i) ? (Int16)0 : Bf.ToInt16(items[i++]);
                t.SPrint = (items.Length == i) ? (Int16)0 : Bf.ToInt16(items[i++]);
                t.SStatus = (items.Length == i) ? (Int16)0 : Bf.ToInt16(items[i++]);
                t.OPrint = (items.Length == i) ? (Int16)0 : Bf.ToInt16(items[i++]);
                t.DPrint2 = (items.Length == i) ? (Int16)0 : Bf.ToInt16(items[i++]);
                t.Preparation = (items.Length == i) ? (Int16)0 : Bf.ToInt16(items[i++]);
                t.FillerX2 = (items.Length == i) ? "" : items[i++];
                t.FillerX3 = (items.Length == i) ? "" : items[i++];
                t.FillerX4 = (items.Length == i) ? "" : items[i++];
            }
            catch (Exception ex)
            {
                // Because fields are assigned one by one, a failed conversion leaves t partly
                // overwritten: the fields set before the failure keep their new values and the
                // rest keep their old ones, and the exception is then logged and rethrown.
                Bf.Errorlog(ex);
                throw ex;
            }
        }

        //
        // Convert message message B(8000) structure to string
        //
        public  StringBuilder Mx900hToString() 
        { 
            // The reply body is header only, so its text is exactly what BasehToString returns.
            StringBuilder buff = new StringBuilder(); 
            try 
            { 
                buff.Append(this.BasehToString(h.B));
                return buff; 
            } 
            catch (Exception ex) 
            { 
                Bf.Errorlog(ex);
                throw ex; 
            } 
        } 

        //
        // Get response message B(8000) structure
        //
        public Mx900h Mx900hToStruct
            (
            String response
            )
        {
            IReserve rsv = new IReserve();
            try
            {

                // Unlike Mx900tToStruct, this takes a plain string and returns the parsed struct,
                // while also storing it in field h.
                String message = response;
                // Only the header is read from the split items, so any items after it are ignored.
                String[] items = message.Split('\t');
                int i = 0;
                // BasehToStruct advances i past the header fields; i is not used after this point.
                h.B = this.BasehToStruct(ref items, ref i);

                if ((h.B.ResultType.Trim() == "") || (h.B.ResultType.Trim() == "W"))
                {
                }
                // h is a struct, so the caller receives a copy, and changes made to the returned
                // value do not reach this object's h.
                return h;

            }
            catch (Exception ex)
            {
                // If the failure comes from BasehToStruct, h keeps its previous value; the
                // exception is logged and passed on to the caller.
                Bf.Errorlog(ex);
                throw ex;
            }
        }
    }
}
