/*
 * Pairs a request (t) that carries only the base header with a response (h). The response holds an
 * order header, a counted list of order details, two update values, a Trans string and a counted
 * list of query strings. Rx110hToString and Rx110hToStruct share one order: header fields,
 * DetailCount, order header, details, TableUpdate, ReserveUpdate, Trans, QueryCount, queries. The
 * parser walks one tab-split token array with cursor i, which the order-header and detail parsers
 * advance as they read.
 */
using System;
using System.Text;

using GalviRen.Common;
using GalviRen.Data;

namespace GalviRen.Interface {
/// <summary>
/// Rx110i について
/// </summary>

public class Rx110i : CSInterface {
//-----< Rx110i.Rx110t returns the Rx110t value concatenated.    >-----

    public StringBuilder Rx110tToString() {
        StringBuilder argString = new StringBuilder("");

        try {
            argString.Append(BasetToString(t.B));
            return argString;
        }
        catch (Exception e) {
            throw e;
        }
    }

//-----< <Converts the character string into a CSInterface.Rx110t.   >>-----

    public void Rx110tToStruct(StringBuilder arrivalData) {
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

//-----< Rx110i.Rx110h returns the Rx110h value concatenated.    >-----

    public StringBuilder Rx110hToString() {
        StringBuilder argString = new StringBuilder();
        IOrderHead iOHd = new IOrderHead();    //m_gJHeader
        IOrderDetail iODt = new IOrderDetail();    //m_gJLine

        try {
            argString.Append(BasehToString(h.B));
            // DetailCount is written ahead of the order header, and the parser reads it in that
            // same place.
            argString.Append(h.DetailCount.ToString() + Global.SplitChar);

            argString.Append(iOHd.FieldsToString(h.Head));
            for (int i = 0; i < h.DetailCount; i++) {
                argString.Append(iODt.FieldsToString(h.Detail[i]));
            }

            argString.Append(h.TableUpdate.ToString() + Global.SplitChar);
            argString.Append(h.ReserveUpdate.ToString() + Global.SplitChar);

            // Trans is appended as is; a null value becomes an empty token.
            argString.Append(h.Trans + Global.SplitChar);

            argString.Append(h.QueryCount.ToString() + Global.SplitChar);

            for (int i = 0; i < h.QueryCount; i++) {
                argString.Append(h.Query[i] + Global.SplitChar);
            }
            return argString;
        }
        catch (Exception e) {
            throw e;
        }
    }



//-----< <Converts the character string into a Rx110i.Rx110h.   >>-----

    public Rx110h Rx110hToStruct(string response) {

        IOrderHead iOHd = new IOrderHead();    //m_gJHeader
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
                // Only blank or "W" results carry a body; DetailCount defaults to 0 when the
                // tokens are exhausted.
                h.DetailCount = (wSplit.Length == i) ? 0 : Convert.ToInt32(wSplit[i++]);
                // The count is checked against the tokens left, including those the order header
                // still has to consume.
                if (h.DetailCount < 0 || h.DetailCount > wSplit.Length - i) {
                    throw new FormatException();
                }

                h.Head = iOHd.StringToFields(response, ref i);

                for (j = 0; j < h.DetailCount; j++) {
                    // Array.Resize grows Detail one slot per pass, ending at DetailCount entries;
                    // with a count of 0 the loop is skipped and Detail keeps its earlier contents.
                    Array.Resize(ref this.h.Detail, j + 1);
                    h.Detail[j] = iODt.StringToFields(response, ref i);
                }


                h.TableUpdate = (wSplit.Length == i) ? 0 : Convert.ToInt32(wSplit[i++]);
                h.ReserveUpdate = (wSplit.Length == i) ? 0 : Convert.ToInt32(wSplit[i++]);

                // A missing Trans token becomes an empty string.
                h.Trans = (wSplit.Length == i) ? "" : wSplit[i++];

                h.QueryCount = (wSplit.Length == i) ? 0 : Convert.ToInt32(wSplit[i++]);
                // Same bound check for the query list: 3 queries need at least 3 unread tokens.
                if (h.QueryCount < 0 || h.QueryCount > wSplit.Length - i) {
                    throw new FormatException();
                }
                for (j = 0; j < h.QueryCount; j++) {
                    Array.Resize(ref this.h.Query, j + 1);
                    // Each query is one raw token, taken as text without conversion.
                    h.Query[j] = (wSplit.Length == i) ? "" : wSplit[i++];
                }
            }
            // Returns a copy of h; the instance field also holds the parsed values.
            return h;
        }
        catch (Exception e) {
            throw e;
        }
    }



public Rx110t t = new Rx110t();
        public Rx110h h = new Rx110h();


public struct Rx110t
{
    public Baset B;

}


/// <summary>
/// Response layout; Detail and Query lengths follow DetailCount and QueryCount after a parse.
/// </summary>
public struct Rx110h
{
    public Baseh B;

    public int DetailCount;
    public IOrderHead.StructIOrderHead Head;
    public IOrderDetail.StructIOrderDetail[] Detail;

    public int TableUpdate;
    public int ReserveUpdate;
    public string Trans;

    public int QueryCount;
    public string[] Query;

}

	}
}
