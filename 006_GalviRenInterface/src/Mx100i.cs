/*
 * Converts the Mx100 request and reply between struct form and separator-delimited text. The
 * request in t holds a base header, then mode, company, shop and config, then a name with four
 * language variants. After those comes a counted list of Detail groups, each an LGListHead record
 * followed by its own counted list of LGList records. The reply in h is a base header plus one
 * query string. Each ToString method writes fields in a fixed order and the matching ToStruct
 * reads them back in that order with one running position, so a field added on one side must be
 * added at the same spot on the other. Parsing splits on tab, so text written with
 * Global.SplitChar reads back only if that separator is a tab and no value contains one.
 */
using System;
using System.Text;

using GalviRen.Common;
using GalviRen.Data;


namespace GalviRen.Interface {
    public class Mx100i: CSInterface {
        /// <summary>
        /// One group in the request: a list head record followed by Count list records. When
        /// writing, Count decides how many List entries are emitted, so it must not exceed
        /// List.Length or an IndexOutOfRangeException is raised.
        /// </summary>
        public struct Detail {
            public LGListHead.StructLGListHead Head;
            public Int32 Count;
            public LGList.StructLGList[] List;
        }

        public struct Mx100t {
            public Baset B;
            public Int32 Mode;
            public Int16 Company;
            public Int16 Shop;
            public Int32 Config;
            public String CName;
            public String CLang1;
            public String CLang2;
            public String CLang3;
            public String CLang4;
            public Int32 Count;
            public Detail[] Detail;
        }

        public struct Mx100h {
            public Baseh B;
            public String Query;
        }

        /// <summary>
        /// The conversion methods read from and assign into these instance fields in place, so any
        /// member a parse does not reach keeps whatever it held before.
        /// </summary>
        public Mx100t t = new Mx100t();
        public Mx100h h = new Mx100h();

        /// <summary>
        /// Checks a declared element count before it sizes an array, rejecting negative values or
        /// values larger than the fields still left after the count itself. Example: with 20 fields
        /// and the count at index 12, position is 13 when checked, so 7 fields remain; a count of 8
        /// throws FormatException and 7 passes. This caps the allocation by the remaining field
        /// count only; each element's fields are still read one by one.
        /// </summary>
        private static Int32 CheckCount(Int32 count, String[] fields, Int32 position) {
            if (count < 0 || count > fields.Length - position) {
                throw new FormatException("Element count exceeds the received data.");
            }
            return count;
        }

        /// <summary>
        /// Writes the base header through BasetToString, then each scalar followed by SplitChar,
        /// then t.Count. For each of the first t.Count groups it writes the head record, the
        /// group's count and that many list records, so the output nests depth-first.
        /// </summary>
        public StringBuilder Mx100tToString() {
            StringBuilder Request = new StringBuilder("");
            LGListHead locHead = new LGListHead();
            LGList locList = new LGList();
            Int32 i;

            try {
                Request.Append(BasetToString(t.B));
                Request.Append(t.Mode.ToString() + Global.SplitChar);
                Request.Append(t.Company.ToString() + Global.SplitChar);
                Request.Append(t.Shop.ToString() + Global.SplitChar);
                Request.Append(t.Config.ToString() + Global.SplitChar);
                Request.Append(t.CName + Global.SplitChar);
                Request.Append(t.CLang1 + Global.SplitChar);
                Request.Append(t.CLang2 + Global.SplitChar);
                Request.Append(t.CLang3 + Global.SplitChar);
                Request.Append(t.CLang4 + Global.SplitChar);
                Request.Append(t.Count.ToString() + Global.SplitChar);
                for (i = 0; i < t.Count; i++) {
                    Request.Append(locHead.FieldsToString(t.Detail[i].Head));
                    Request.Append(t.Detail[i].Count.ToString() + Global.SplitChar);
                    for (Int32 j = 0; j < t.Detail[i].Count; j++) {
                        Request.Append(locList.FieldsToString(t.Detail[i].List[j]));
                    }
                }

                // The returned builder always ends with a separator, because every appended field
                // carries one after it.
                return Request;
            }
            catch (Exception ex) {
                Bf.Errorlog(ex);
                // The failure is logged, then thrown again so the caller still sees it.
                throw ex;
            }
            finally {
            }
        }

        /// <summary>
        /// Scalar fields are taken from the tab-split token array, but nested records are parsed by
        /// LGListHead and LGList from the full text with the same position. Those parsers must
        /// leave position just past the last field they consumed, or every later read shifts.
        /// </summary>
        public void Mx100tToStruct(StringBuilder arrivalData) {
            LGListHead locHead = new LGListHead();
            LGList locList = new LGList();

            try {
                String[] Response = arrivalData.ToString().Split('\t');
                Int32 position = 0;

                t.B = BasetToStruct(ref Response, ref position);
                // Once position reaches the end of the tokens, each remaining scalar defaults to 0
                // or an empty string instead of throwing. Non-numeric text still throws
                // FormatException, and an out-of-range value throws OverflowException, for example
                // "40000" for the Int16 Company.
                t.Mode = (Response.Length == position) ? 0 : Convert.ToInt32(Response[position++]);
                t.Company = (Response.Length == position) ? (Int16)0 : Convert.ToInt16(Response[position++]);
                t.Shop = (Response.Length == position) ? (Int16)0 : Convert.ToInt16(Response[position++]);
                t.Config = (Response.Length == position) ? 0 : Convert.ToInt32(Response[position++]);
                t.CName = (Response.Length == position) ? "" : Response[position++];
                t.CLang1 = (Response.Length == position) ? "" : Response[position++];
                t.CLang2 = (Response.Length == position) ? "" : Response[position++];
                t.CLang3 = (Response.Length == position) ? "" : Response[position++];
                t.CLang4 = (Response.Length == position) ? "" : Response[position++];
                // C# evaluates arguments left to right, so position++ has already stepped past the
                // count field when CheckCount receives position.
                t.Count = (Response.Length == position) ? 0 : CheckCount(Convert.ToInt32(Response[position++]), Response, position);
                t.Detail = new Detail[t.Count];
                for (Int32 i = 0; i < t.Count; i++) {
                    t.Detail[i].Head = locHead.StringToFields(arrivalData.ToString(), ref position);
                    t.Detail[i].Count = (Response.Length == position) ? 0 : CheckCount(Convert.ToInt32(Response[position++]), Response, position);
                    t.Detail[i].List = new LGList.StructLGList[t.Detail[i].Count];
                    for (Int32 j = 0; j < t.Detail[i].Count; j++) {
                        t.Detail[i].List[j] = locList.StringToFields(arrivalData.ToString(), ref position);
                    }
                }
            }
            catch (Exception ex) {
                Bf.Errorlog(ex);
                throw ex;
            }
            finally {
            }
        }

        /// <summary>
        /// Writes the reply header, then the single query string with its trailing separator.
        /// </summary>
        public StringBuilder Mx100hToString() {
            StringBuilder Request = new StringBuilder();

            try {
                Request.Append(BasehToString(h.B));
                Request.Append(h.Query + Global.SplitChar);
                return Request;
            }
            catch (Exception ex) {
                Bf.Errorlog(ex);
                throw ex;
            }
            finally {
            }
        }

        /// <summary>
        /// The query is read only when the trimmed result type is blank or "W". For any other
        /// result type Query keeps its previous value, and h is still returned.
        /// </summary>
        public Mx100h Mx100hToStruct(String response) {
            try {
                String[] Response = response.Split('\t');
                Int32 position = 0;

                h.B = BasehToStruct(ref Response, ref position);
                if (h.B.ResultType.Trim() == "" || h.B.ResultType.Trim() == "W") {
                    h.Query = (Response.Length == position) ? "" : Response[position++];
                }

                return h;
            }
            catch (Exception ex) {
                Bf.Errorlog(ex);
                throw ex;
            }
            finally {
            }
        }
    }
}
