/*
 * Converts the Mx110 request and reply between struct form and separator-delimited text. The
 * request holds a base header, mode, company and shop, one LGoods record, OldGoods, one LGListHead
 * record and a counted list of LGList records. The reply is a base header plus one query string.
 * The writer and reader walk the same sequence. Nested records are delegated to their own classes,
 * which share the running position with the scalar reads, so the order of calls in each method
 * defines the wire layout.
 */
using System;
using System.Text;

using GalviRen.Common;
using GalviRen.Data;


namespace GalviRen.Interface {
    public class Mx110i: CSInterface {
        public struct Mx110t {
            public Baset B;
            public Int32 Mode;
            public Int16 Company;
            public Int16 Shop;
            public LGoods.StructLGoods Data;
            public Int16 OldGoods;
            public LGListHead.StructLGListHead Head;
            public Int32 Count;
            public LGList.StructLGList[] List;
        }

        public struct Mx110h {
            public Baseh B;
            public String Query;
        }

        public Mx110t t = new Mx110t();
        public Mx110h h = new Mx110h();

        /// <summary>
        /// Accepts a count only from zero up to the number of fields left after the count field;
        /// anything else throws FormatException before an array is sized.
        /// </summary>
        private static Int32 CheckCount(Int32 count, String[] fields, Int32 position) {
            if (count < 0 || count > fields.Length - position) {
                throw new FormatException("Element count exceeds the received data.");
            }
            return count;
        }

        /// <summary>
        /// Data and Head are structs, so they are always written even when empty. The loop trusts
        /// t.Count, so it must not exceed List.Length.
        /// </summary>
        public StringBuilder Mx110tToString() {
            StringBuilder Request = new StringBuilder("");
            LGoods locData = new LGoods();
            LGListHead locHead = new LGListHead();
            LGList locList = new LGList();

            try {
                Request.Append(BasetToString(t.B));
                Request.Append(t.Mode.ToString() + Global.SplitChar);
                Request.Append(t.Company.ToString() + Global.SplitChar);
                Request.Append(t.Shop.ToString() + Global.SplitChar);
                Request.Append(locData.FieldsToString(t.Data));
                Request.Append(t.OldGoods.ToString() + Global.SplitChar);
                Request.Append(locHead.FieldsToString(t.Head));
                Request.Append(t.Count.ToString() + Global.SplitChar);
                for (Int32 i = 0; i < t.Count; i++) {
                    Request.Append(locList.FieldsToString(t.List[i]));
                }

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
        /// Parses the whole request in write order, refilling t. On any exception the error is
        /// logged and rethrown, and t may be left partly updated.
        /// </summary>
        public void Mx110tToStruct(StringBuilder arrivalData) {
            LGoods locData = new LGoods();
            LGListHead locHead = new LGListHead();
            LGList locList = new LGList();

            try {
                String[] Response = arrivalData.ToString().Split('\t');
                Int32 position = 0;

                t.B = BasetToStruct(ref Response, ref position);
                t.Mode = (Response.Length == position) ? 0 : Convert.ToInt32(Response[position++]);
                t.Company = (Response.Length == position) ? (Int16)0 : Convert.ToInt16(Response[position++]);
                t.Shop = (Response.Length == position) ? (Int16)0 : Convert.ToInt16(Response[position++]);
                // The goods record is parsed from the full raw text, not the token array, with the
                // shared position. LGoods.StringToFields must split the same way and stop right
                // after its last field, or OldGoods reads the wrong token.
                t.Data = locData.StringToFields(arrivalData.ToString(), ref position);
                t.OldGoods = (Response.Length == position) ? (Int16)0 : Convert.ToInt16(Response[position++]);
                t.Head = locHead.StringToFields(arrivalData.ToString(), ref position);
                // If 3 tokens remain after the count field, a declared count of 4 throws here
                // before the list array is allocated.
                t.Count = (Response.Length == position) ? 0 : CheckCount(Convert.ToInt32(Response[position++]), Response, position);
                t.List = new LGList.StructLGList[t.Count];
                for (Int32 i = 0; i < t.Count; i++) {
                    t.List[i] = locList.StringToFields(arrivalData.ToString(), ref position);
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
        /// Writes the reply header, then the query string with its trailing separator.
        /// </summary>
        public StringBuilder Mx110hToString() {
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
        /// The query is read only when the trimmed result type is blank or "W". Otherwise h.Query
        /// keeps its previous value and h is still returned.
        /// </summary>
        public Mx110h Mx110hToStruct(String response) {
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
