/*
 * Converts an order request and reply between struct form and separator-delimited text. The
 * request holds a base header and four scalars: First, DStatus, Open and Sort. The reply holds a
 * base header, one IOrderHead record and one IOrderDetail record. Those records are written and
 * read by their own classes, which share the running position with the header parse, so their
 * order in the writer and the reader must match.
 */
using System;
using System.Text;

using GalviRen.Common;
using GalviRen.Data;


namespace GalviRen.Interface {
    public class Rx032i: CSInterface {
        public struct Rx030t {
            public Baset B;
            public Int16 First;
            public Int16 DStatus;
            public Int32 Open;
            public Int32 Sort;
        }

        public struct Rx030h {
            public Baseh B;
            public IOrderHead.StructIOrderHead Head;
            public IOrderDetail.StructIOrderDetail Detail;
        }

        public Rx030t t = new Rx030t();
        public Rx030h h = new Rx030h();

        /// <summary>
        /// Writes the base header, then First, DStatus, Open and Sort in that order, each followed
        /// by SplitChar.
        /// </summary>
        public StringBuilder Rx030tToString() {
            StringBuilder Request = new StringBuilder("");

            try {
                Request.Append(BasetToString(t.B));
                Request.Append(t.First.ToString() + Global.SplitChar);
                Request.Append(t.DStatus.ToString() + Global.SplitChar);
                Request.Append(t.Open.ToString() + Global.SplitChar);
                Request.Append(t.Sort.ToString() + Global.SplitChar);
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
        /// Reads the four scalars in write order. Any field missing at the end of the tokens
        /// defaults to 0.
        /// </summary>
        public void Rx030tToStruct(StringBuilder arrivalData) {
            try {
                String[] Response = arrivalData.ToString().Split('\t');
                Int32 position = 0;

                t.B = BasetToStruct(ref Response, ref position);
                t.First = (Response.Length == position) ? (Int16)0 : Convert.ToInt16(Response[position++]);
                t.DStatus = (Response.Length == position) ? (Int16)0 : Convert.ToInt16(Response[position++]);
                t.Open = (Response.Length == position) ? 0 : Convert.ToInt32(Response[position++]);
                t.Sort = (Response.Length == position) ? 0 : Convert.ToInt32(Response[position++]);
            }
            catch (Exception ex) {
                Bf.Errorlog(ex);
                throw ex;
            }
            finally {
            }
        }

        /// <summary>
        /// The head record is written before the detail record, which is the order Rx030hToStruct
        /// reads them.
        /// </summary>
        public StringBuilder Rx030hToString() {
            StringBuilder Request = new StringBuilder();
            IOrderHead locHead = new IOrderHead();
            IOrderDetail locDetail = new IOrderDetail();

            try {
                Request.Append(BasehToString(h.B));
                Request.Append(locHead.FieldsToString(h.Head));
                Request.Append(locDetail.FieldsToString(h.Detail));
                return Request;
            }
            catch (Exception ex) {
                Bf.Errorlog(ex);
                throw ex;
            }
            finally {
            }
        }

        public Rx030h Rx030hToStruct(String response) {
            IOrderHead locHead = new IOrderHead();
            IOrderDetail locDetail = new IOrderDetail();

            try {
                String[] Response = response.Split('\t');
                Int32 position = 0;

                h.B = BasehToStruct(ref Response, ref position);
                // Head and detail are parsed only when the trimmed result type is blank or "W".
                // For other results they keep their earlier values and h is still returned.
                if (h.B.ResultType.Trim() == "" || h.B.ResultType.Trim() == "W") {
                    // The raw response text and the shared position go to the record parsers. Each
                    // must leave position after its own fields so the detail starts at the right
                    // token.
                    h.Head = locHead.StringToFields(response, ref position);
                    h.Detail = locDetail.StringToFields(response, ref position);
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
