/*
 * Converts a customer request (t) and response (h) between structs and delimited text. The request
 * carries the base header, four int flags, a customer record, and a block of S-prefixed values
 * plus filler fields. The response carries the base header, a customer record and SNo. Each
 * ToString method appends fields in the order its ToStruct counterpart reads them from a tab-split
 * token array, with ICustomer handling the customer record through the shared cursor i. Failures
 * are logged through Bf.Errorlog and rethrown.
 */
using System;
using System.Text;

using GalviRen.Common;
using GalviRen.Data;

namespace GalviRen.Interface
{
	/// <summary>
	/// Rx170i の概要の説明です。
	/// </summary>

public class Rx170i : CSInterface
{
public Rx170t t = new Rx170t();
        public Rx170h h = new Rx170h();


/// <summary>
/// Response layout: base header, customer record, SNo.
/// </summary>
public struct Rx170h
{

    public Baseh B;
    public ICustomer.StructICustomer Data;
    public int SNo;
}

        /// <summary>
        /// Request layout in wire order; every field after the customer record is read
        /// positionally, so adding or moving one changes the format on both sides.
        /// </summary>
        public struct Rx170t
        {
            public Baset B;

            public int Function;
            public int Duplicate;

            public int CUpdate;
            public int SUpdate;

            public ICustomer.StructICustomer Data;

            public int  SNo;
            public int  SDate;
            public int  STime;
            public int  SKin;
            public int  STaxKbn;
            public int  STax;
            public int  SUser;
            public string SMemo;
            public int Filler1;
            public int Filler2;
            public string FillerX1;
            public string FillerX2;
        }
        public StringBuilder Rx170tToString()
        {
            ICustomer argICus = new ICustomer();
            //m_gCustomerではないので扱うな

            StringBuilder argString = new StringBuilder("");

            try
            {

                argString.Append(BasetToString(t.B));
                // The four int flags precede the customer record on the wire.
                argString.Append(t.Function.ToString() + Global.SplitChar);
                argString.Append(t.Duplicate.ToString() + Global.SplitChar);

                argString.Append(t.CUpdate.ToString() + Global.SplitChar);
                argString.Append(t.SUpdate.ToString() + Global.SplitChar);
                argString.Append(argICus.FieldsToString(t.Data));

                // Fields after the customer record must follow the same sequence as the reads in
                // Rx170tToStruct.
                argString.Append(t.SNo.ToString() + Global.SplitChar);
                argString.Append(t.SDate.ToString() + Global.SplitChar);
                argString.Append(t.STime.ToString() + Global.SplitChar);
                argString.Append(t.SKin.ToString() + Global.SplitChar);
                argString.Append(t.STaxKbn.ToString() + Global.SplitChar);
                argString.Append(t.STax.ToString() + Global.SplitChar);
                argString.Append(t.SUser.ToString() + Global.SplitChar);
                // String fields are appended directly; a null value becomes an empty token.
                argString.Append(t.SMemo + Global.SplitChar);
                argString.Append(t.Filler1.ToString() + Global.SplitChar);
                argString.Append(t.Filler2.ToString() + Global.SplitChar);
                argString.Append(t.FillerX1 + Global.SplitChar);
                argString.Append(t.FillerX2 + Global.SplitChar);

                return argString;
            }
            catch (Exception e)
            {
                GalviRen.Common.Bf.Errorlog(e);
                throw e;
            }
        }


        //-----< <Converts the character string into a Rx170i.Rx170t.   >>-----
        public void Rx170tToStruct(StringBuilder arrivalData)
        {
            ICustomer argICus = new ICustomer();
            string[] wSplit;
            int i = 0;
            try
            {
                wSplit = arrivalData.ToString().Split('\t');
                i = 0;

                t.B = BasetToStruct(ref wSplit, ref i);

                // Each missing token defaults to 0 or an empty string, so a shorter request still
                // parses up to the end of the text.
                t.Function = (wSplit.Length == i) ? 0 : Convert.ToInt32(wSplit[i++]);
                t.Duplicate = (wSplit.Length == i) ? 0 : Convert.ToInt32(wSplit[i++]);
                t.CUpdate = (wSplit.Length == i) ? 0 : Convert.ToInt32(wSplit[i++]);
                t.SUpdate = (wSplit.Length == i) ? 0 : Convert.ToInt32(wSplit[i++]);

                // ICustomer.StringToStruct parses the customer record from the full text,
                // advancing i past its fields.
                t.Data = argICus.StringToStruct(arrivalData.ToString(), ref i);

                t.SNo = (wSplit.Length == i) ? 0 : Convert.ToInt32(wSplit[i++]);
                t.SDate = (wSplit.Length == i) ? 0 : Convert.ToInt32(wSplit[i++]);
                t.STime = (wSplit.Length == i) ? 0 : Convert.ToInt32(wSplit[i++]);
                t.SKin = (wSplit.Length == i) ? 0 : Convert.ToInt32(wSplit[i++]);
                t.STaxKbn = (wSplit.Length == i) ? 0 : Convert.ToInt32(wSplit[i++]);
                t.STax = (wSplit.Length == i) ? 0 : Convert.ToInt32(wSplit[i++]);
                t.SUser = (wSplit.Length == i) ? 0 : Convert.ToInt32(wSplit[i++]);
                // SMemo and the two text fillers are taken as raw tokens without conversion.
                t.SMemo = (wSplit.Length == i) ? "" : wSplit[i++];
                t.Filler1 = (wSplit.Length == i) ? 0 : Convert.ToInt32(wSplit[i++]);
                t.Filler2 = (wSplit.Length == i) ? 0 : Convert.ToInt32(wSplit[i++]);
                t.FillerX1 = (wSplit.Length == i) ? "" : wSplit[i++];
                t.FillerX2 = (wSplit.Length == i) ? "" : wSplit[i++];

            }
            catch (Exception e)
            {
                GalviRen.Common.Bf.Errorlog(e);
                throw e;
            }

        }

        public StringBuilder Rx170hToString()
        {
            ICustomer argICus = new ICustomer();
            StringBuilder argString = new StringBuilder();

            try
            {
                argString.Append(BasehToString(h.B));
                argString.Append(argICus.FieldsToString(h.Data));

                // SNo is the last response field.
                argString.Append(h.SNo.ToString() + Global.SplitChar);

                return argString;
            }
            catch (Exception e)
            {
                GalviRen.Common.Bf.Errorlog(e);
                throw e;
            }
        }

        //-----< Converts the character string into a Rx170i.Rx170h.         >>-----
        public void Rx170hToStruct(string response)
        {
            ICustomer argICus = new ICustomer();
            try
            {
                string[] wSplit;
                int i = 0;
                wSplit = response.ToString().Split('\t');
                i = 0;

                // Unlike the other response parsers, this one returns nothing; callers read the
                // parsed values from h.
                h.B = BasehToStruct(ref wSplit, ref i);

                //If there is an error, there is no subsequent data
                if (h.B.ResultType.Trim() == "" || h.B.ResultType.Trim() == "W")
                {
                    // The customer record and SNo are read only for a blank or "W" result;
                    // otherwise they keep their earlier values.
                    h.Data = argICus.StringToStruct(response.ToString(), ref i);
                    h.SNo = (wSplit.Length == i) ? 0 : Convert.ToInt32(wSplit[i++]);
                }
            }
            catch (Exception e)
            {
                GalviRen.Common.Bf.Errorlog(e);
                throw e;
            }
        }
    }
}
