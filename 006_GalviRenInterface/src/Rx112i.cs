/*
 * Carries a request made only of the base header (t) and a response (h) holding a counted array of
 * order headers. The response is written as header fields, HeadCount, then each order header. It
 * is parsed back in the same order from a tab-split token array, with a shared cursor i that
 * IOrderHead.StringToFields advances for each header. Exceptions are rethrown without logging.
 */
using System;
using System.Text;

using GalviRen.Common;
using GalviRen.Data;

namespace GalviRen.Interface {
/// <summary>
/// Rx112i について
/// </summary>

public class Rx112i : CSInterface {
//-----< Rx112i.Rx112t returns the Rx112t value concatenated.    >-----

    public StringBuilder Rx112tToString() {
        StringBuilder argString = new StringBuilder("");

        try {
            argString.Append(BasetToString(t.B));
            return argString;
        }
        catch (Exception e) {
            throw e;
        }
    }

//-----< <Converts the character string into a CSInterface.Rx112t.   >>-----

    public void Rx112tToStruct(StringBuilder arrivalData) {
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

//-----< Rx112i.Rx112h returns the Rx112h value concatenated.    >-----

    public StringBuilder Rx112hToString() {
        StringBuilder argString = new StringBuilder();
        IOrderHead iOHd = new IOrderHead();    //m_gJHeader

        try {
            argString.Append(BasehToString(h.B));
            argString.Append(h.HeadCount.ToString() + Global.SplitChar);

            // Writes HeadCount headers, so h.Head must have at least that many entries.
            for (int i = 0; i < h.HeadCount; i++) {
                argString.Append(iOHd.FieldsToString(h.Head[i]));
            }
            return argString;
        }
        catch (Exception e) {
            throw e;
        }
    }



//-----< <Converts the character string into a Rx112i.Rx112h.   >>-----

    public Rx112h Rx112hToStruct(string response) {

        IOrderHead iOHd = new IOrderHead();    //m_gJHeader

        try {

            string[] wSplit;

            int i = 0;
            int j = 0;

            wSplit = response.ToString().Split('\t');
            i = 0;

            h.B = BasehToStruct(ref wSplit, ref i);

            //If there is an error, there is no subsequent data
            if (h.B.ResultType.Trim() == "" || h.B.ResultType.Trim() == "W") {
                // The header count is read only for blank or "W" results and defaults to 0 when
                // tokens run out.
                h.HeadCount = (wSplit.Length == i) ? 0 : Convert.ToInt32(wSplit[i++]);
                // Rejects a negative count or one above the unread tokens, e.g. 5 headers with
                // only 4 tokens left.
                if (h.HeadCount < 0 || h.HeadCount > wSplit.Length - i) {
                    throw new FormatException();
                }
                for (j = 0; j < h.HeadCount; j++) {
                    // Head grows by one per header; a count of 0 leaves any earlier array
                    // untouched.
                    Array.Resize(ref this.h.Head, j + 1);
                    h.Head[j] = iOHd.StringToFields(response, ref i);
                }
            }
            // Returns a copy of h; on a non-blank, non-"W" result only h.B has changed.
            return h;
        }
        catch (Exception e) {
            throw e;
        }
    }



public Rx112t t = new Rx112t();
        public Rx112h h = new Rx112h();


public struct Rx112t
{
    public Baset B;

}


/// <summary>
/// Response whose Head holds HeadCount order headers after a parse.
/// </summary>
public struct Rx112h
{
    public Baseh B;

    public int HeadCount;
    public IOrderHead.StructIOrderHead[] Head;

}

	}
}
