/*
 * Converts the Mx142 request, a base header plus one Int16 mode, and the reply, which carries only
 * a base header. It uses the same write-in-order, read-in-order text form as the other interface
 * classes, and parsing splits on tab.
 */
using System;
using System.Text;

using GalviRen.Common;


namespace GalviRen.Interface {
    public class Mx142i: CSInterface {
        public struct Mx142t {
            public Baset B;
            public Int16 Mode;
        }

        public struct Mx142h {
            public Baseh B;
        }

        public Mx142t t = new Mx142t();
        public Mx142h h = new Mx142h();

        public StringBuilder Mx142tToString() {
            StringBuilder Request = new StringBuilder("");

            try {
                Request.Append(BasetToString(t.B));
                Request.Append(t.Mode.ToString() + Global.SplitChar);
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
        /// Mode defaults to 0 when the tokens end right after the header. Non-numeric or
        /// out-of-range text throws, and the error is logged and rethrown.
        /// </summary>
        public void Mx142tToStruct(StringBuilder arrivalData) {
            try {
                String[] Response = arrivalData.ToString().Split('\t');
                Int32 position = 0;

                t.B = BasetToStruct(ref Response, ref position);
                t.Mode = (Response.Length == position) ? (Int16)0 : Convert.ToInt16(Response[position++]);
            }
            catch (Exception ex) {
                Bf.Errorlog(ex);
                throw ex;
            }
            finally {
            }
        }

        public StringBuilder Mx142hToString() {
            StringBuilder Request = new StringBuilder();

            try {
                Request.Append(BasehToString(h.B));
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
        /// With no payload, no result-type check is made. The returned h is a copy of the instance
        /// field as updated here.
        /// </summary>
        public Mx142h Mx142hToStruct(String response) {
            try {
                String[] Response = response.Split('\t');
                Int32 position = 0;

                h.B = BasehToStruct(ref Response, ref position);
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
