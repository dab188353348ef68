/*
 * Serializes and parses an order request (t) and an order response (h). The request holds a header
 * and a counted list of order details; the response holds a header and a counted list of
 * four-number goods entries. Each count is written just before its list. The parsers read the
 * count first, check it against the tokens still unread, then read exactly that many entries with
 * the shared cursor i. Parsing splits on tab while writing appends Global.SplitChar after each
 * value, so the round trip relies on that separator being the tab.
 */
using System;
using System.Text;

using GalviRen.Common;
using GalviRen.Data;

namespace GalviRen.Interface
{
	/// <summary>
	/// Rx100i の概要の説明です。
	/// </summary>

public class Rx100i : CSInterface
{
/// <summary>
/// Request and response state read by the ToString methods and overwritten by the ToStruct methods.
/// </summary>
public Rx100t t = new Rx100t();
        public Rx100h h = new Rx100h();


public struct Rx100h
{

    public Baseh B;
    public IOrderHead.StructIOrderHead Head;
    public int KGoodsCount;
    /// <summary>
    /// Holds KGoodsCount entries after a successful parse; Rx100hToString indexes it up to
    /// KGoodsCount, so the two must agree.
    /// </summary>
    public KGoodsList[] KList;
}
        public StringBuilder Rx100tToString()
        {

            StringBuilder argString = new StringBuilder("");

            IOrderHead iOHd = new IOrderHead();
            IOrderDetail iODt = new IOrderDetail();

            try
            {

                argString.Append(BasetToString(t.B));
                // Update and Mode precede the order header, matching the read order in
                // Rx100tToStruct.
                argString.Append(t.Update.ToString() + Global.SplitChar);
                argString.Append(t.Mode.ToString() + Global.SplitChar);
                argString.Append(iOHd.FieldsToString(t.Head));

                argString.Append(t.Count.ToString() + Global.SplitChar);
                // Writes t.Count details, so t.Detail must hold at least that many entries or
                // indexing throws.
                for (int i = 0; i < t.Count; i++)
                {
                    argString.Append(iODt.FieldsToString(t.Detail[i]));
                }

                return argString;
            }
            catch (Exception e)
            {
                // Logs the exception, then rethrows it to the caller.
                GalviRen.Common.Bf.Errorlog(e);
                throw e;
            }
        }

        //-----< <Converts the character string into a Rx100i.Rx100t.   >>-----
        public void Rx100tToStruct(StringBuilder arrivalData)
        {
            IOrderHead argIHdr = new IOrderHead();
            IOrderDetail argIOdt = new IOrderDetail();
            string[] wSplit;
            int i = 0;
            try
            {
                wSplit = arrivalData.ToString().Split('\t');
                i = 0;

                this.t.B = this.BasetToStruct(ref wSplit, ref i);

                // Both values default to 0 when the tokens run out and otherwise must parse as
                // ints.
                this.t.Update = (wSplit.Length == i) ? 0 : Convert.ToInt32(wSplit[i++]);
                this.t.Mode = (wSplit.Length == i) ? 0 : Convert.ToInt32(wSplit[i++]);

                // The order header parser takes the full text and the cursor by ref, so Count is
                // read from where it stops.
                this.t.Head = argIHdr.StringToFields(arrivalData.ToString(), ref i);

                this.t.Count = (wSplit.Length == i) ? 0 : Convert.ToInt32(wSplit[i++]);
                // Rejects a negative count or one larger than the tokens left, which bounds the
                // array allocated next; with 10 tokens and i at 7, a count of 4 throws
                // FormatException while 3 passes.
                if (this.t.Count < 0 || this.t.Count > wSplit.Length - i)
                {
                    throw new FormatException();
                }
                this.t.Detail = new IOrderDetail.StructIOrderDetail[this.t.Count];

                for (int j = 0; j < this.t.Count; j++)
                {
                    // Each detail consumes its own tokens and advances i, so details are read
                    // strictly in sequence.
                    this.t.Detail[j] = argIOdt.StringToFields(arrivalData.ToString(), ref i);
                }
            }

            catch (Exception e)
            {
                Bf.Errorlog(e);
                throw e;
            }
        }

        public StringBuilder Rx100hToString()
        {
            StringBuilder argString = new StringBuilder();
            IOrderHead iOHd = new IOrderHead();//m_gJHeader

            try
            {
                argString.Append(BasehToString(h.B));

                argString.Append(iOHd.FieldsToString(h.Head));

                // The goods count is written before the entries so the parser knows how many
                // groups of four to read.
                argString.Append(h.KGoodsCount.ToString() + Global.SplitChar);

                for (int i = 0; i < h.KGoodsCount; i++)
                {
                    argString.Append(h.KList[i].OrderNo2.ToString() + Global.SplitChar);
                    argString.Append(h.KList[i].OrderNo3.ToString() + Global.SplitChar);
                    argString.Append(h.KList[i].Goods.ToString() + Global.SplitChar);
                    argString.Append(h.KList[i].ZCount.ToString() + Global.SplitChar);
                }


                return argString;
            }
            catch (Exception e)
            {
                Bf.Errorlog(e);
                throw e;
            }
        }

        public Rx100h Rx100hToStruct(string response)
        {
            IOrderHead io = new IOrderHead();
            try
            {
                string[] wSplit;
                int i = 0;

                wSplit = response.Split('\t');
                i = 0;

                h.B = this.BasehToStruct(ref wSplit, ref i);

                //If there is an error, there is no subsequent data
                if (h.B.ResultType.Trim() == "" || h.B.ResultType.Trim() == "W")
                {
                    // Header and goods list are parsed only for a blank or "W" result; other
                    // result types leave Head, KGoodsCount and KList as they were.
                    h.Head = io.StringToFields(response, ref i);

                    h.KGoodsCount = (wSplit.Length == i) ? 0 : Convert.ToInt32(wSplit[i++]);
                    // Same bound as the request side: a count above the unread tokens, or below
                    // zero, throws FormatException before any allocation.
                    if (h.KGoodsCount < 0 || h.KGoodsCount > wSplit.Length - i)
                    {
                        throw new FormatException();
                    }

                    h.KList = new KGoodsList[h.KGoodsCount];
                    // All work happens in the loop's iterator clause. After each j < KGoodsCount
                    // test it reads OrderNo2, OrderNo3 and Goods as shorts and ZCount as an int,
                    // each defaulting to 0 once tokens run out, then increments j. With
                    // KGoodsCount 2 it consumes eight tokens.
                    for (int j = 0; j < h.KGoodsCount; h.KList[j].OrderNo2 = (wSplit.Length == i) ? (short)0 : Convert.ToInt16(wSplit[i++]), h.KList[j].OrderNo3 = (wSplit.Length == i) ? (short)0 : Convert.ToInt16(wSplit[i++]), h.KList[j].Goods = (wSplit.Length == i) ? (short)0 : Convert.ToInt16(wSplit[i++]), h.KList[j].ZCount = (wSplit.Length == i) ? 0 : Convert.ToInt32(wSplit[i++]), j++) ;
                }

                return h;
            }
            catch (Exception e)
            {
                Bf.Errorlog(e);
                throw e;
            }
        }

        /// <summary>
        /// Request layout: base header, Update, Mode, order header, Count, then Count details.
        /// </summary>
        public struct Rx100t
        {
            public Baset B;
            public int Update;

            public int Mode;
            public IOrderHead.StructIOrderHead Head;
            public int Count;
            public IOrderDetail.StructIOrderDetail[] Detail;

        }

        /// <summary>
        /// One goods entry, serialized as four consecutive tokens.
        /// </summary>
        public struct KGoodsList
        {
            public short OrderNo2;
            public short OrderNo3;
            public short Goods;
            public int ZCount;
        }


	}
}
