/*
 * Converts a request (t) listing a company, a shop and a counted set of order numbers, and a
 * response (h) with a Kubun value and a free Data string. The request is written as base header,
 * Company, Shop, Count and then Count order numbers. Rx140tToStruct reads the same order from a
 * tab-split token array with cursor i. The response parser keeps every token after Kubun,
 * rejoining them with Global.SplitChar into Data.
 */
using System;
using System.Text;

using GalviRen.Common;
using GalviRen.Data;

namespace GalviRen.Interface 
{
	/// <summary>
	/// Rx140i の概要の説明です。
	/// </summary>

	public class Rx140i : CSInterface
	{
        public Rx140t t = new Rx140t();
        public Rx140h h = new Rx140h();
        
        
        	public struct Rx140h
			{
				public Baseh B;
				public int Kubun;
				public string Data;

				
			}

        
        public StringBuilder Rx140tToString()
        {

			StringBuilder argString = new StringBuilder("");
				IOrderHead iOHd     = new IOrderHead();   
			try
			{

				argString.Append(BasetToString(t.B));
				// Company and Shop are shorts, so the parser reads them back with Convert.ToInt16.
				argString.Append(t.Company.ToString() + Global.SplitChar);
				argString.Append(t.Shop.ToString() + Global.SplitChar);
				argString.Append(t.Count.ToString() + Global.SplitChar);
				// Writes t.Count order numbers; t.OrderNo must hold at least that many.
				for(int i = 0; i < t.Count; i++ ){
					argString.Append(t.OrderNo[i].ToString() + Global.SplitChar);
				}
				
								return argString;
			}
			catch (Exception e)
			{
				GalviRen.Common.Bf.Errorlog(e);
				throw e;
			}
        }



        //-----< <Converts the character string into a Rx140i.Rx140t.   >>-----
        public void Rx140tToStruct(StringBuilder arrivalData)
        {
			IOrderHead iOHd = new IOrderHead();
			string[] wSplit;
			int i = 0;

			try
			{
				wSplit = arrivalData.ToString().Split('\t');
				i = 0;

				this.t.B = BasetToStruct(ref wSplit, ref i);
	
				this.t.Company =  (wSplit.Length == i) ?  (short)0 : Convert.ToInt16(wSplit[i++]);
				this.t.Shop    =  (wSplit.Length == i) ?  (short)0 : Convert.ToInt16(wSplit[i++]);
			
				this.t.Count = (wSplit.Length == i) ? 0 : Convert.ToInt32(wSplit[i++]);
				// Count must be non-negative and no larger than the tokens left, which bounds the
				// int array made next.
				if (this.t.Count < 0 || this.t.Count > wSplit.Length - i)
				{
					throw new FormatException();
				}
				this.t.OrderNo = new int[this.t.Count];
				for(int j =  0; j < this.t.Count; j++)
				{
					// Each order number is one int token, defaulting to 0 if the tokens run out.
					this.t.OrderNo[j] = (wSplit.Length == i) ? 0 : Convert.ToInt32(wSplit[i++]);

				}
				
				
			}

			catch (Exception e)
			{
				GalviRen.Common.Bf.Errorlog(e);
				throw e;
			}
		}
		
		public StringBuilder Rx140hToString()
		{
			StringBuilder argString = new StringBuilder();
			IOrderHead iOHd = new IOrderHead();

			try
			{
				argString.Append(BasehToString(h.B));
				argString.Append(h.Kubun.ToString() + Global.SplitChar);
				// Data is written as one field even if it already contains separators.
				argString.Append(h.Data + Global.SplitChar);
				
				return argString;
			}
			catch(Exception e)
			{
				GalviRen.Common.Bf.Errorlog(e);
				throw e;
			}
		}

		public Rx140h Rx140hToStruct(string response)
		{
			IOrderHead iOHd	= new IOrderHead();      
			try
			{
				string[] wSplit;
				int i = 0;

				wSplit = response.Split('\t');
				i = 0;

				h.B = BasehToStruct(ref wSplit,ref i);

                //If there is an error, there is no subsequent data
                if (h.B.ResultType.Trim() == "" || h.B.ResultType.Trim() == "W")
                {
									// Kubun and Data are filled only for a blank or "W" result.
									h.Kubun = (wSplit.Length == i) ? 0 : Convert.ToInt32(wSplit[i++]);
					string data = "";
					// Copies every remaining token into Data, each followed by Global.SplitChar;
					// with tokens "a" and "b" left, Data becomes "a", separator, "b", separator. j
					// only counts the passes, while i does the indexing.
					for(int j = i; j < wSplit.Length; j++)
					{
						data = data + wSplit[i++] + GalviRen.Common.Global.SplitChar;
					}
					h.Data = data;
				}
				return h;
			}
			catch(Exception e)
			{
				GalviRen.Common.Bf.Errorlog(e);
				throw e;
			}
		}

        /// <summary>
        /// Request layout in wire order; OrderNo holds Count entries after a parse.
        /// </summary>
        public struct Rx140t
        {
            public Baset B;

            public short Company;
            public short Shop;
            public int Count;
            public int[] OrderNo;
        }
	}
}
