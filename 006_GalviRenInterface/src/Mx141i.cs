/*
 * Converts the Mx141 request and reply between struct form and separator-delimited text. The
 * request describes a time-division menu: a base header, mode, First, company, shop, TimeKbn with
 * a name and four language variants, a sort, then a counted list of groups. Each group carries its
 * own fields and a counted list of goods and sort items. Groups are written depth-first, so each
 * group's items follow it before the next group starts. The reader mirrors that order with one
 * running position. The reply holds a base header and a counted list of query strings.
 */
using System;
using System.Text;

using GalviRen.Common;


namespace GalviRen.Interface {
    public class Mx141i: CSInterface {
        /// <summary>
        /// One item, written as two consecutive fields: Goods then Sort.
        /// </summary>
        public struct ListStruct {
            public Int16 Goods;
            public Int16 Sort;
        }

        /// <summary>
        /// One group: twelve fixed fields, then Count, then Count items of two fields each. When
        /// writing, Count must not exceed Item.Length.
        /// </summary>
        public struct MenuStruct {
            public Int16 GGroup1;
            public Int16 GGroup2;
            public String GGroupName;
            public String GGroupLang1;
            public String GGroupLang2;
            public String GGroupLang3;
            public String GGroupLang4;
            public Int16 Sort;
            public Int16 OTerminal;
            public Int16 STerminal;
            public String ImageFile;
            public String ImageFolder;
            public Int32 Count;
            public ListStruct[] Item;
        }

        public struct Mx141t {
            public Baset B;
            public Int16 Mode;
            public Int16 First;
            public Int16 Company;
            public Int16 Shop;
            public Int16 TimeKbn;
            public String TimeKbnName;
            public String TimeKbnLang1;
            public String TimeKbnLang2;
            public String TimeKbnLang3;
            public String TimeKbnLang4;
            public Int16 Sort;
            public Int32 Count;
            public MenuStruct[] Detail;
        }

        public struct Mx141h {
            public Baseh B;
            public Int32 Count;
            public String[] Query;
        }

        /// <summary>
        /// The conversion methods assign into these fields in place, so anything a parse does not
        /// reach keeps its earlier value.
        /// </summary>
        public Mx141t t = new Mx141t();
        public Mx141h h = new Mx141h();

        /// <summary>
        /// Rejects a count that is negative or larger than the fields remaining after the count
        /// field, throwing FormatException before an array is allocated.
        /// </summary>
        private static Int32 CheckCount(Int32 count, String[] fields, Int32 position) {
            if (count < 0 || count > fields.Length - position) {
                throw new FormatException("Element count exceeds the received data.");
            }
            return count;
        }

        /// <summary>
        /// Only the top-level arrays are emptied here. A group built by a caller has a null Item
        /// array until one is assigned, which writing tolerates only while that group's Count is 0.
        /// </summary>
        public Mx141i() {
            t.Detail = new MenuStruct[0];
            h.Query = new String[0];
        }

        /// <summary>
        /// Writes the header, eleven top fields and the group count, then each group's twelve
        /// fields, its item count and its items. Example: one group with two items gives 11 + 1 +
        /// 12 + 1 + 4 = 29 fields after the base header.
        /// </summary>
        public StringBuilder Mx141tToString() {
            StringBuilder Request = new StringBuilder("");

            try {
                Request.Append(BasetToString(t.B));
                Request.Append(t.Mode.ToString() + Global.SplitChar);
                Request.Append(t.First.ToString() + Global.SplitChar);
                Request.Append(t.Company.ToString() + Global.SplitChar);
                Request.Append(t.Shop.ToString() + Global.SplitChar);
                Request.Append(t.TimeKbn.ToString() + Global.SplitChar);
                Request.Append(t.TimeKbnName + Global.SplitChar);
                Request.Append(t.TimeKbnLang1 + Global.SplitChar);
                Request.Append(t.TimeKbnLang2 + Global.SplitChar);
                Request.Append(t.TimeKbnLang3 + Global.SplitChar);
                Request.Append(t.TimeKbnLang4 + Global.SplitChar);
                Request.Append(t.Sort.ToString() + Global.SplitChar);
                Request.Append(t.Count.ToString() + Global.SplitChar);
                for (Int32 i = 0; i < t.Count; i++) {
                    Request.Append(t.Detail[i].GGroup1.ToString() + Global.SplitChar);
                    Request.Append(t.Detail[i].GGroup2.ToString() + Global.SplitChar);
                    Request.Append(t.Detail[i].GGroupName + Global.SplitChar);
                    Request.Append(t.Detail[i].GGroupLang1 + Global.SplitChar);
                    Request.Append(t.Detail[i].GGroupLang2 + Global.SplitChar);
                    Request.Append(t.Detail[i].GGroupLang3 + Global.SplitChar);
                    Request.Append(t.Detail[i].GGroupLang4 + Global.SplitChar);
                    Request.Append(t.Detail[i].Sort.ToString() + Global.SplitChar);
                    Request.Append(t.Detail[i].OTerminal.ToString() + Global.SplitChar);
                    Request.Append(t.Detail[i].STerminal.ToString() + Global.SplitChar);
                    Request.Append(t.Detail[i].ImageFile + Global.SplitChar);
                    Request.Append(t.Detail[i].ImageFolder + Global.SplitChar);
                    Request.Append(t.Detail[i].Count.ToString() + Global.SplitChar);
                    // Items are written inside their group, right after that group's count, which
                    // is where the reader expects them.
                    for(Int32 j=0; j<t.Detail[i].Count; j++){
                        Request.Append(t.Detail[i].Item[j].Goods.ToString() + Global.SplitChar);
                        Request.Append(t.Detail[i].Item[j].Sort.ToString() + Global.SplitChar);
                    }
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
        /// Reads back exactly the sequence Mx141tToString writes. Any conversion failure is logged
        /// and rethrown, and t may be left partly refilled.
        /// </summary>
        public void Mx141tToStruct(StringBuilder arrivalData) {
            try {
                String[] Response = arrivalData.ToString().Split('\t');
                Int32 position = 0;

                t.B = BasetToStruct(ref Response, ref position);
                t.Mode = (Response.Length == position) ? (Int16)0 : Convert.ToInt16(Response[position++]);
                t.First = (Response.Length == position) ? (Int16)0 : Convert.ToInt16(Response[position++]);
                t.Company = (Response.Length == position) ? (Int16)0 : Convert.ToInt16(Response[position++]);
                t.Shop = (Response.Length == position) ? (Int16)0 : Convert.ToInt16(Response[position++]);
                t.TimeKbn = (Response.Length == position) ? (Int16)0 : Convert.ToInt16(Response[position++]);
                t.TimeKbnName = (Response.Length == position) ? "" : Response[position++];
                t.TimeKbnLang1 = (Response.Length == position) ? "" : Response[position++];
                t.TimeKbnLang2 = (Response.Length == position) ? "" : Response[position++];
                t.TimeKbnLang3 = (Response.Length == position) ? "" : Response[position++];
                t.TimeKbnLang4 = (Response.Length == position) ? "" : Response[position++];
                t.Sort = (Response.Length == position) ? (Int16)0 : Convert.ToInt16(Response[position++]);
                // The bound uses the fields remaining, not the thirteen or more fields each group
                // needs. Groups cut short by the end of the tokens are filled with 0 and empty
                // strings by the guards.
                t.Count = (Response.Length == position) ? 0 : CheckCount(Convert.ToInt32(Response[position++]), Response, position);
                t.Detail = new MenuStruct[t.Count];
                for (Int32 i = 0; i < t.Count; i++) {
                    t.Detail[i].GGroup1 = (Response.Length == position) ? (Int16)0 : Convert.ToInt16(Response[position++]);
                    t.Detail[i].GGroup2 = (Response.Length == position) ? (Int16)0 : Convert.ToInt16(Response[position++]);
                    t.Detail[i].GGroupName = (Response.Length == position) ? "" : Response[position++];
                    t.Detail[i].GGroupLang1 = (Response.Length == position) ? "" : Response[position++];
                    t.Detail[i].GGroupLang2 = (Response.Length == position) ? "" : Response[position++];
                    t.Detail[i].GGroupLang3 = (Response.Length == position) ? "" : Response[position++];
                    t.Detail[i].GGroupLang4 = (Response.Length == position) ? "" : Response[position++];
                    t.Detail[i].Sort = (Response.Length == position) ? (Int16)0 : Convert.ToInt16(Response[position++]);
                    t.Detail[i].OTerminal = (Response.Length == position) ? (Int16)0 : Convert.ToInt16(Response[position++]);
                    t.Detail[i].STerminal = (Response.Length == position) ? (Int16)0 : Convert.ToInt16(Response[position++]);
                    t.Detail[i].ImageFile = (Response.Length == position) ? "" : Response[position++];
                    t.Detail[i].ImageFolder = (Response.Length == position) ? "" : Response[position++];
                    // The item count is checked against all tokens left in the message, not just
                    // those belonging to this group.
                    t.Detail[i].Count = (Response.Length == position) ? 0 : CheckCount(Convert.ToInt32(Response[position++]), Response, position);
                    // The array is allocated even when the count is 0, so parsed groups never have
                    // a null Item.
                    t.Detail[i].Item = new ListStruct[t.Detail[i].Count];
                    for (Int32 j = 0; j < t.Detail[i].Count; j++) {
                        t.Detail[i].Item[j].Goods = (Response.Length == position) ? (Int16)0 : Convert.ToInt16(Response[position++]);
                        t.Detail[i].Item[j].Sort = (Response.Length == position) ? (Int16)0 : Convert.ToInt16(Response[position++]);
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
        /// Writes the header, the query count, then that many query strings. h.Count must not
        /// exceed Query.Length.
        /// </summary>
        public StringBuilder Mx141hToString() {
            StringBuilder Request = new StringBuilder();

            try {
                Request.Append(BasehToString(h.B));
                Request.Append(h.Count.ToString() + Global.SplitChar);
                for (Int32 i = 0; i < h.Count; i++) {
                    Request.Append(h.Query[i] + Global.SplitChar);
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
        /// The list is read only when the trimmed result type is blank or "W". Otherwise Count and
        /// Query keep their earlier values, which start as 0 and the constructor's empty array.
        /// </summary>
        public Mx141h Mx141hToStruct(String response) {
            try {
                String[] Response = response.Split('\t');
                Int32 position = 0;

                h.B = BasehToStruct(ref Response, ref position);
                if (h.B.ResultType.Trim() == "" || h.B.ResultType.Trim() == "W") {
                    h.Count = (Response.Length == position) ? 0 : CheckCount(Convert.ToInt32(Response[position++]), Response, position);
                    h.Query = new String[h.Count];
                    for (Int32 i = 0; i < h.Count; i++) {
                        h.Query[i] = (Response.Length == position) ? "" : Response[position++];
                    }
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
