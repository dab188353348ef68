/*
 * Converts the Mx140 request and reply between struct form and separator-delimited text. The
 * request holds a base header, eight Int16 fields, three strings, then a counted list of goods and
 * sort pairs. The reply holds a base header and a counted list of query strings. The constructor
 * starts both arrays empty, so a fresh instance with zero counts has no null arrays. Writing and
 * reading follow one fixed field order with a single running position, and parsing splits on tab.
 */
using System;
using System.Text;

using GalviRen.Common;


namespace GalviRen.Interface {
    public class Mx140i: CSInterface {
        /// <summary>
        /// One menu entry, written as two consecutive fields: Goods then Sort.
        /// </summary>
        public struct MenuStruct {
            public Int16 Goods;
            public Int16 Sort;
        }

        public struct Mx140t {
            public Baset B;
            public Int16 Mode;
            public Int16 Company;
            public Int16 Shop;
            public Int16 TimeKbn;
            public Int16 GGroup1;
            public Int16 GGroup2;
            public Int16 GGroup3;
            public Int16 Sort;
            public String GGroupName;
            public String Memo;
            public String ImageFile;
            public Int32 Count;
            public MenuStruct[] Detail;
        }

        public struct Mx140h {
            public Baseh B;
            public Int32 Count;
            public String[] Query;
        }

        /// <summary>
        /// Both ToStruct methods overwrite these fields in place, so members a parse skips keep
        /// their earlier values.
        /// </summary>
        public Mx140t t = new Mx140t();
        public Mx140h h = new Mx140h();

        /// <summary>
        /// Rejects a count that is negative or exceeds the fields remaining after the count field,
        /// throwing FormatException before the array is created.
        /// </summary>
        private static Int32 CheckCount(Int32 count, String[] fields, Int32 position) {
            if (count < 0 || count > fields.Length - position) {
                throw new FormatException("Element count exceeds the received data.");
            }
            return count;
        }

        /// <summary>
        /// Only the arrays need setting up; scalar members already start at zero.
        /// </summary>
        public Mx140i() {
            t.Detail = new MenuStruct[0];
            h.Query = new String[0];
        }

        /// <summary>
        /// Each detail contributes exactly two fields. Example: Count 2 with entries (5,1) and
        /// (7,2) ends the text with 2, 5, 1, 7, 2, each followed by SplitChar. The loop trusts
        /// t.Count, so it must not exceed Detail.Length.
        /// </summary>
        public StringBuilder Mx140tToString() {
            StringBuilder Request = new StringBuilder("");

            try {
                Request.Append(BasetToString(t.B));
                Request.Append(t.Mode.ToString() + Global.SplitChar);
                Request.Append(t.Company.ToString() + Global.SplitChar);
                Request.Append(t.Shop.ToString() + Global.SplitChar);
                Request.Append(t.TimeKbn.ToString() + Global.SplitChar);
                Request.Append(t.GGroup1.ToString() + Global.SplitChar);
                Request.Append(t.GGroup2.ToString() + Global.SplitChar);
                Request.Append(t.GGroup3.ToString() + Global.SplitChar);
                Request.Append(t.Sort.ToString() + Global.SplitChar);
                Request.Append(t.GGroupName + Global.SplitChar);
                Request.Append(t.Memo + Global.SplitChar);
                Request.Append(t.ImageFile + Global.SplitChar);
                Request.Append(t.Count.ToString() + Global.SplitChar);
                for (Int32 i = 0; i < t.Count; i++) {
                    Request.Append(t.Detail[i].Goods.ToString() + Global.SplitChar);
                    Request.Append(t.Detail[i].Sort.ToString() + Global.SplitChar);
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
        /// Reads fields in the order Mx140tToString writes them. Every Int16 conversion throws
        /// OverflowException outside -32768..32767, and the error is logged and rethrown.
        /// </summary>
        public void Mx140tToStruct(StringBuilder arrivalData) {
            try {
                String[] Response = arrivalData.ToString().Split('\t');
                Int32 position = 0;

                t.B = BasetToStruct(ref Response, ref position);
                t.Mode = (Response.Length == position) ? (Int16)0 : Convert.ToInt16(Response[position++]);
                t.Company = (Response.Length == position) ? (Int16)0 : Convert.ToInt16(Response[position++]);
                t.Shop = (Response.Length == position) ? (Int16)0 : Convert.ToInt16(Response[position++]);
                t.TimeKbn = (Response.Length == position) ? (Int16)0 : Convert.ToInt16(Response[position++]);
                t.GGroup1 = (Response.Length == position) ? (Int16)0 : Convert.ToInt16(Response[position++]);
                t.GGroup2 = (Response.Length == position) ? (Int16)0 : Convert.ToInt16(Response[position++]);
                t.GGroup3 = (Response.Length == position) ? (Int16)0 : Convert.ToInt16(Response[position++]);
                t.Sort = (Response.Length == position) ? (Int16)0 : Convert.ToInt16(Response[position++]);
                t.GGroupName = (Response.Length == position) ? "" : Response[position++];
                t.Memo = (Response.Length == position) ? "" : Response[position++];
                t.ImageFile = (Response.Length == position) ? "" : Response[position++];
                // The bound compares the count with the fields left, though each pair needs two.
                // If the tokens run out partway, the guards in the loop default the remaining
                // Goods and Sort values to 0.
                t.Count = (Response.Length == position) ? 0 : CheckCount(Convert.ToInt32(Response[position++]), Response, position);
                t.Detail = new MenuStruct[t.Count];
                for (Int32 i = 0; i < t.Count; i++) {
                    t.Detail[i].Goods = (Response.Length == position) ? (Int16)0 : Convert.ToInt16(Response[position++]);
                    t.Detail[i].Sort = (Response.Length == position) ? (Int16)0 : Convert.ToInt16(Response[position++]);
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
        public StringBuilder Mx140hToString() {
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
        /// The count and queries are read only when the trimmed result type is blank or "W".
        /// Otherwise Count and Query keep their earlier values, which on a fresh instance are 0 and
        /// the empty array set by the constructor.
        /// </summary>
        public Mx140h Mx140hToStruct(String response) {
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
