/*
 * Serializes and parses a request (t) and a response (h). The request is made of the base header,
 * Mode, DataKbn and one order header; the response holds only the base header. Rx120tToString
 * writes Mode and DataKbn before the order header, and Rx120tToStruct reads them in that order. It
 * then hands the remaining tokens to IOrderHead.StringToFields through the shared cursor i. Errors
 * are logged through Bf.Errorlog and rethrown.
 */
using System;
using System.Text;

using GalviRen.Common;
using GalviRen.Data;

namespace GalviRen.Interface
{
	/// <summary>
	/// Rx120i の概要の説明です。
	/// </summary>

public class Rx120i : CSInterface
{
public Rx120t t = new Rx120t();
        public Rx120h h = new Rx120h();


/// <summary>
/// The response carries nothing beyond the result header.
/// </summary>
public struct Rx120h
{

    public Baseh B;
}

        public struct Rx120t
        {
            public Baset B;
            public int Mode;
            public int DataKbn;
            public IOrderHead.StructIOrderHead Head;
        }

        public StringBuilder Rx120tToString()
        {

            StringBuilder argString = new StringBuilder("");

            IOrderHead iOHd = new IOrderHead();

            try
            {

                argString.Append(BasetToString(t.B));
                // Mode and DataKbn sit between the base header and the order header.
                argString.Append(t.Mode.ToString() + Global.SplitChar);
                argString.Append(t.DataKbn.ToString() + Global.SplitChar);
                argString.Append(iOHd.FieldsToString(t.Head));

                return argString;
            }
            catch (Exception e)
            {
                GalviRen.Common.Bf.Errorlog(e);
                throw e;
            }
        }

        //-----< <Converts the character string into a Rx120i.Rx120t.   >>-----
        public void Rx120tToStruct(StringBuilder arrivalData)
        {
            IOrderHead iOHd = new IOrderHead();
            string[] wSplit;
            int i = 0;


            try
            {
                wSplit = arrivalData.ToString().Split('\t');
                i = 0;

                this.t.B = BasetToStruct(ref wSplit, ref i);

                // Both values default to 0 when the tokens run out and otherwise must parse as
                // ints.
                this.t.Mode = (wSplit.Length == i) ? 0 : Convert.ToInt32(wSplit[i++]);
                this.t.DataKbn = (wSplit.Length == i) ? 0 : Convert.ToInt32(wSplit[i++]);

                // Order header parsing starts at the cursor left by the two values above.
                this.t.Head = iOHd.StringToFields(arrivalData.ToString(), ref i);

            }
            catch (Exception e)
            {
                GalviRen.Common.Bf.Errorlog(e);
                throw e;
            }
        }

        public StringBuilder Rx120hToString()
        {
            StringBuilder argString = new StringBuilder();
            try
            {
                argString.Append(BasehToString(h.B));

                return argString;
            }
            catch (Exception e)
            {
                GalviRen.Common.Bf.Errorlog(e);
                throw e;
            }
        }

        public Rx120h Rx120hToStruct(string response)
        {
            int i = 0;
            try
            {
                string[] wSplit;

                wSplit = response.Split('\t');
                i = 0;

                // Only the header is read; any tokens after it are ignored.
                h.B = BasehToStruct(ref wSplit, ref i);

                return h;
            }
            catch (Exception e)
            {
                GalviRen.Common.Bf.Errorlog(e);
                throw e;
            }

        }
	}
}
