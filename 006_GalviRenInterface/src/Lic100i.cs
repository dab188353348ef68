/*
 * Converts a license request (t) and a license response (h) between their struct form and a
 * delimited string. Each ToString method appends fields in a fixed order, each followed by
 * Global.SplitChar. The matching ToStruct method splits the text on tab and reads the fields back
 * in the same order. It walks the tokens with a cursor i that the base-header helper and
 * ILicense.StringToFields advance in turn. Callers fill the public fields t or h before
 * serializing and read them after parsing.
 */
using System;
using System.Text;

using GalviRen.Common;
using GalviRen.Data;

namespace GalviRen.Interface
{
    /// <summary>
    /// Summary description for Lic100i.
    /// </summary>
    public class Lic100i : CSInterface
    {
        //-----< <Lic100i.Lic100t returns the Lic100t value concatenated.    >>-----
        public StringBuilder Lic100tToString()
        {
            StringBuilder argString = new StringBuilder("");
            ILicense ilicense = new ILicense();   //m_gLicense
            try
            {
                // Field order here must mirror Lic100tToStruct: base header, Mode, license fields,
                // then the two old numbers; reordering one side breaks the other.
                argString.Append(BasetToString(t.B));
                argString.Append(t.Mode.ToString() + Global.SplitChar);
                argString.Append(ilicense.FieldsToString(t.Data));
                argString.Append(t.OldSerialNo + Global.SplitChar);
                argString.Append(t.OldLicenseNo + Global.SplitChar);

                return argString;
            }
            catch (Exception e)
            {
                Bf.Errorlog(e);
                // Logs the exception through Bf.Errorlog, then rethrows it to the caller.
                throw e;
            }
        }


        //-----< <Converts the character string into a CSInterface.Lic100t.   >>-----
        public void Lic100tToStruct(StringBuilder arrivalData)
        {
            ILicense i_lcs = new ILicense();
            string[] wSplit;
            int i = 0;
            try
            {
                wSplit = arrivalData.ToString().Split('\t');
                i = 0;

                // The base helper reads the header tokens and leaves i on the first token after
                // them; every later read starts there.
                t.B = BasetToStruct(ref wSplit, ref i);

                // When the cursor has reached the end of the tokens, Mode defaults to 0 instead of
                // indexing past the array; otherwise the token must parse as a short, so "70000"
                // raises an OverflowException.
                t.Mode = (wSplit.Length == i) ? (short)0 : Convert.ToInt16(wSplit[i++]);

                // StringToFields receives the unsplit text plus the shared cursor by ref, so the
                // two old numbers below are read from wherever it leaves i.
                t.Data = i_lcs.StringToFields(arrivalData.ToString(), ref i);

                // Missing trailing tokens yield empty strings, so a request without the old
                // numbers still parses.
                t.OldSerialNo = (wSplit.Length == i) ? "" : wSplit[i++];
                t.OldLicenseNo = (wSplit.Length == i) ? "" : wSplit[i++];
            }
            catch (Exception e)
            {
                Bf.Errorlog(e);
                throw e;
            }
        }

        //-----< <Lic100i.Lic100h returns the Lic100h value concatenated.    >>-----
        public StringBuilder Lic100hToString()
        {
            StringBuilder argString = new StringBuilder();
            ILicense iLcs = new ILicense();   //m_gLicense
            try
            {
                argString.Append(BasehToString(h.B));
                argString.Append(h.Online.ToString() + Global.SplitChar);


                argString.Append(iLcs.FieldsToString(h.Data));

                return argString;
            }
            catch (Exception e)
            {
                Bf.Errorlog(e);
                throw e;
            }
        }



//-----< <Converts the character string into a CSInterface.Lic100h.   >>-----
public Lic100h Lic100hToStruct(string response)
{
    ILicense iLcs = new ILicense();
    try
    {
        string[] wSplit;
        int i = 0;

        wSplit = response.Split('\t');
        i = 0;

        h.B = this.BasehToStruct(ref wSplit, ref i);

        // Online is read before the result check, so it is filled even when the header reports an
        // error.
        h.Online = (wSplit.Length == i) ? 0 : Convert.ToInt32(wSplit[i++]);

        //If there is an error, there is no subsequent data
        if (h.B.ResultType.Trim() == "" || h.B.ResultType.Trim() == "W")
        {
            // Only a blank or "W" result type carries license data; for any other type h.Data
            // keeps whatever this instance held from an earlier call.
            h.Data = iLcs.StringToFields(response, ref i);
        }
        // Returns a copy of the struct field h, which also stays updated on the instance.
        return h;
    }
    catch (Exception e)
    {

        Bf.Errorlog(e);
        throw e;
    }

}

/// <summary>
/// Request state written by Lic100tToStruct and read by Lic100tToString.
/// </summary>
public Lic100t t = new Lic100t();

    public struct Lic100t
    {
        public Baset B;

        public short Mode;

        public ILicense.StructILicense Data;
        public string OldSerialNo;
        public string OldLicenseNo;

    }

    /// <summary>
    /// Response state shared by the Lic100h methods; it persists between parses.
    /// </summary>
    public Lic100h h = new Lic100h();

    public struct Lic100h
    {
        public Baseh B;

        public int Online;

        public ILicense.StructILicense Data;
    }
}

}
