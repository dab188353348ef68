/*
 * Carries a request made only of the base header (t) and a response (h) holding a counted array of
 * order details. The response is written as header fields, DetailCount, then each detail. It is
 * parsed back in the same order from one tab-split token array, with the cursor i shared between
 * the base-header helper and IOrderDetail.StringToFields. Exceptions are rethrown without logging.
 */
using System;
using System.Text;

using GalviRen.Common;
using GalviRen.Data;

namespace GalviRen.Interface {
/// <summary>
/// Rx114i について
/// </summary>

public class Rx114i : CSInterface {
//-----< Rx114i.Rx114t returns the Rx114t value concatenated.    >-----

    public StringBuilder Rx114tToString() {
        StringBuilder argString = new StringBuilder("");

        try {
            argString.Append(BasetToString(t.B));
            return argString;
        }
        catch (Exception e) {
            throw e;
        }
    }

//-----< <Converts the character string into a CSInterface.Rx114t.   >>-----

    public void Rx114tToStruct(StringBuilder arrivalData) {
        string[] wSplit;
        int i = 0;

        try {
            wSplit =   arrivalData.ToString().Split('\t');
            i = 0;

            t.B = BasetToStruct(ref wSplit, ref i);
        }
        catch (Exception e) {
            throw e;
        }
    }

//-----< Rx114i.Rx114h returns the Rx114h value concatenated.    >-----

    public StringBuilder Rx114hToString() {
        StringBuilder argString = new StringBuilder();
        IOrderDetail iODt = new IOrderDetail();    //m_gJLine

        try {
            argString.Append(BasehToString(h.B));
            argString.Append(h.DetailCount.ToString() + Global.SplitChar);

            // Writes DetailCount details, so h.Detail must hold at least that many entries.
            for (int i = 0; i < h.DetailCount; i++) {
                argString.Append(iODt.FieldsToString(h.Detail[i]));
            }
            return argString;
        }
        catch (Exception e) {
            throw e;
        }
    }



//-----< <Converts the character string into a Rx114i.Rx114h.   >>-----

    public Rx114h Rx114hToStruct(string response) {

        IOrderDetail iODt = new IOrderDetail();    //m_gJLine

        try {

            string[] wSplit;

            int i = 0;
            int j = 0;

            wSplit = response.ToString().Split('\t');
            i = 0;

            h.B = BasehToStruct(ref wSplit, ref i);

            //If there is an error, there is no subsequent data
            if (h.B.ResultType.Trim() == "" || h.B.ResultType.Trim() == "W") {
                // The detail count is read only for blank or "W" results and defaults to 0 when
                // tokens run out.
                h.DetailCount = (wSplit.Length == i) ? 0 : Convert.ToInt32(wSplit[i++]);
                // A negative count, or one above the unread tokens, throws FormatException; 3
                // details with 2 tokens left fail.
                if (h.DetailCount < 0 || h.DetailCount > wSplit.Length - i) {
                    throw new FormatException();
                }
                for (j = 0; j < h.DetailCount; j++) {
                    // Detail grows by one per record; a count of 0 leaves any earlier array
                    // untouched.
                    Array.Resize(ref this.h.Detail, j + 1);
                    h.Detail[j] = iODt.StringToFields(response, ref i);
                }
            }
            // Returns a copy of h; the instance field keeps the same values.
            return h;
        }
        catch (Exception e) {
            throw e;
        }
    }



public Rx114t t = new Rx114t();
        public Rx114h h = new Rx114h();


public struct Rx114t
{
    public Baset B;

}


/// <summary>
/// Response whose Detail holds DetailCount records after a parse.
/// </summary>
public struct Rx114h
{
    public Baseh B;

    public int DetailCount;
    public IOrderDetail.StructIOrderDetail[] Detail;

}

	}
}
