/*
 * Carries the customer search request and its reply as tab-separated text. The request t holds
 * search keys such as name, phone and range pairs, plus sort and count settings. The reply h holds
 * one customer record through ICustomer, plus filler values. Writing and reading walk the fields
 * in the same fixed order behind the base fields. The reply's customer block is handed to
 * ICustomer, which shares the running field index with this class.
 */
using System;
using System.Text;
using GalviRen.Common;
using GalviRen.Data;

namespace GalviRen.Interface {
	/// <summary>顧客情報検索の送受信用構造体</summary>
	public class Cs300i : CSInterface {
		/// <summary>送信用構造体</summary>
		public struct Cs300t {
			/// <summary>基本項目</summary>
			public CSInterface.Baset B;
			/// <summary>顧客名寄カナ</summary>
			public string PNamex;
			/// <summary>電話番号</summary>
			public string Tel;
			/// <summary>郵便番号</summary>
			public string Zip;
			/// <summary>漢字名称</summary>
			public string CNamex;
			/// <summary>Ｅ－Ｍａｉｌアドレス</summary>
			public string EMail;
			/// <summary>生年月日・西暦FROM</summary>
			public int BirthdayF;
			/// <summary>生年月日・西暦TO</summary>
			public int BirthdayT;
			/// <summary>属性区分</summary>
			public int Attr;
			/// <summary>顧客コードFROM</summary>
			public int CustNoF;
			/// <summary>顧客コードTO</summary>
			public int CustNoT;
			/// <summary>ランク</summary>
			public int Rank;
			/// <summary>購入金額FROM</summary>
			public int TotalKinF;
			/// <summary>購入金額TO</summary>
			public int TotalKinT;
			/// <summary>フィラー１</summary>
			public int Filler1;
			/// <summary>フィラー２</summary>
			public int Filler2;
			/// <summary>フィラー文字１</summary>
			public string FillerX1;
			/// <summary>フィラー文字２</summary>
			public string FillerX2;
			/// <summary>店別区分</summary>
			public int Shop;
			/// <summary>ソート区分</summary>
			public int Sort;
			/// <summary>asのリターン区分</summary>
			public int ASKbn;
			/// <summary>読込み件数</summary>
			public int MaxCount;
		}
		/// <summary>受信用構造体</summary>
		public struct Cs300h {
			/// <summary>基本項目</summary>
			public CSInterface.Baseh B;
			/// <summary>顧客情報構造体</summary>
			public ICustomer.StructICustomer Data;
			/// <summary>フィラー１</summary>
			public int Filler1;
			/// <summary>フィラー２</summary>
			public int Filler2;
			/// <summary>フィラー３</summary>
			public int Filler3;
			/// <summary>フィラー４</summary>
			public int Filler4;
			/// <summary>フィラー文字１</summary>
			public string FillerX1;
			/// <summary>フィラー文字２</summary>
			public string FillerX2;
		}

		public Cs300i.Cs300t t;
		public Cs300i.Cs300h h;

		/// <summary>
		/// Writes the base fields, then the five text keys, the numeric ranges, the fillers, Shop,
		/// Sort, ASKbn and MaxCount, each followed by Global.SplitChar. A null string field is
		/// appended as empty text, so it reads back as "" rather than null.
		/// </summary>
		public StringBuilder Cs300tToString() {
			StringBuilder stringBuilder = new StringBuilder("");
			try {
				stringBuilder.Append(this.BasetToString(this.t.B));
				// A text key that contains a tab splits into two elements in Cs300tToStruct and
				// shifts every later field by one.
				stringBuilder.Append(this.t.PNamex + Global.SplitChar);
				stringBuilder.Append(this.t.Tel + Global.SplitChar);
				stringBuilder.Append(this.t.Zip + Global.SplitChar);
				stringBuilder.Append(this.t.CNamex + Global.SplitChar);
				stringBuilder.Append(this.t.EMail + Global.SplitChar);
				stringBuilder.Append(this.t.BirthdayF.ToString() + Global.SplitChar);
				stringBuilder.Append(this.t.BirthdayT.ToString() + Global.SplitChar);
				stringBuilder.Append(this.t.Attr.ToString() + Global.SplitChar);
				stringBuilder.Append(this.t.CustNoF.ToString() + Global.SplitChar);
				stringBuilder.Append(this.t.CustNoT.ToString() + Global.SplitChar);
				stringBuilder.Append(this.t.Rank.ToString() + Global.SplitChar);
				stringBuilder.Append(this.t.TotalKinF.ToString() + Global.SplitChar);
				stringBuilder.Append(this.t.TotalKinT.ToString() + Global.SplitChar);
				stringBuilder.Append(this.t.Filler1.ToString() + Global.SplitChar);
				stringBuilder.Append(this.t.Filler2.ToString() + Global.SplitChar);
				stringBuilder.Append(this.t.FillerX1 + Global.SplitChar);
				stringBuilder.Append(this.t.FillerX2 + Global.SplitChar);
				stringBuilder.Append(((int)this.t.Shop).ToString() + Global.SplitChar);
				stringBuilder.Append(this.t.Sort.ToString() + Global.SplitChar);
				stringBuilder.Append(this.t.ASKbn.ToString() + Global.SplitChar);
				stringBuilder.Append(this.t.MaxCount.ToString() + Global.SplitChar);
				return stringBuilder;
			} catch(Exception e) {
				Bf.Errorlog(e);
				throw e;
			}
		}
		public void Cs300tToStruct(StringBuilder arrivalData) {
			try {
				string[] array = arrivalData.ToString().Split(new char[] { '\t' });
				int n = 0;
				this.t.B = this.BasetToStruct(ref array, ref n);
				// Text fields are taken as they are from the split array, empty strings included;
				// only an array that has run out yields "".
				this.t.PNamex = ((array.Length == n) ? "" : array[n++]);
				this.t.Tel = ((array.Length == n) ? "" : array[n++]);
				this.t.Zip = ((array.Length == n) ? "" : array[n++]);
				this.t.CNamex = ((array.Length == n) ? "" : array[n++]);
				this.t.EMail = ((array.Length == n) ? "" : array[n++]);
				// Numeric fields use Convert.ToInt32, so an empty element from two adjacent tabs
				// throws FormatException rather than defaulting to 0.
				this.t.BirthdayF = ((array.Length == n) ? 0 : Convert.ToInt32(array[n++]));
				this.t.BirthdayT = ((array.Length == n) ? 0 : Convert.ToInt32(array[n++]));
				this.t.Attr = ((array.Length == n) ? 0 : Convert.ToInt32(array[n++]));
				this.t.CustNoF = ((array.Length == n) ? 0 : Convert.ToInt32(array[n++]));
				this.t.CustNoT = ((array.Length == n) ? 0 : Convert.ToInt32(array[n++]));
				this.t.Rank = ((array.Length == n) ? 0 : Convert.ToInt32(array[n++]));
				this.t.TotalKinF = ((array.Length == n) ? 0 : Convert.ToInt32(array[n++]));
				this.t.TotalKinT = ((array.Length == n) ? 0 : Convert.ToInt32(array[n++]));
				this.t.Filler1 = ((array.Length == n) ? 0 : Convert.ToInt32(array[n++]));
				this.t.Filler2 = ((array.Length == n) ? 0 : Convert.ToInt32(array[n++]));
				this.t.FillerX1 = ((array.Length == n) ? "" : array[n++]);
				this.t.FillerX2 = ((array.Length == n) ? "" : array[n++]);
				// Shop is declared int but is read through Convert.ToInt16. A value outside
				// -32768..32767 therefore throws OverflowException here, even though
				// Cs300tToString writes it as a full int.
				this.t.Shop = (short)((array.Length == n) ? 0 : Convert.ToInt16(array[n++]));
				this.t.Sort = ((array.Length == n) ? 0 : Convert.ToInt32(array[n++]));
				this.t.ASKbn = ((array.Length == n) ? 0 : Convert.ToInt32(array[n++]));
				this.t.MaxCount = ((array.Length == n) ? 0 : Convert.ToInt32(array[n++]));
			} catch(Exception e) {
				Bf.Errorlog(e);
				throw e;
			}
		}
		/// <summary>
		/// A new ICustomer is made on each call just to format h.Data; its text sits between the
		/// base fields and the four numeric fillers.
		/// </summary>
		public StringBuilder Cs300hToString() {
			ICustomer icustomer = new ICustomer();
			StringBuilder stringBuilder = new StringBuilder();
			try {
				stringBuilder.Append(this.BasehToString(this.h.B));
				stringBuilder.Append(icustomer.FieldsToString(this.h.Data));
				stringBuilder.Append(this.h.Filler1.ToString() + Global.SplitChar);
				stringBuilder.Append(this.h.Filler2.ToString() + Global.SplitChar);
				stringBuilder.Append(this.h.Filler3.ToString() + Global.SplitChar);
				stringBuilder.Append(this.h.Filler4.ToString() + Global.SplitChar);
				stringBuilder.Append(this.h.FillerX1 + Global.SplitChar);
				stringBuilder.Append(this.h.FillerX2 + Global.SplitChar);
				return stringBuilder;
			} catch(Exception e) {
				Bf.Errorlog(e);
				throw e;
			}
		}
		public void Cs300hToStruct(string response) {
			ICustomer icustomer = new ICustomer();
			try {
				string[] array = response.ToString().Split(new char[] { '\t' });
				int n = 0;
				this.h.B = this.BasehToStruct(ref array, ref n);
				// Only a blank or "W" result type carries a body; otherwise Data and the fillers
				// keep whatever this instance held before.
				if (this.h.B.ResultType.Trim() == "" || this.h.B.ResultType.Trim() == "W") {
					// StringToStruct gets the whole response text and the index n by reference.
					// The filler reads below start from wherever it leaves n, so it must move n
					// past exactly the customer fields that FieldsToString wrote.
					this.h.Data = icustomer.StringToStruct(response.ToString(), ref n);
					// If the customer block runs to the end of the array, the four numeric fillers
					// become 0 and the two text fillers become "".
					this.h.Filler1 = ((array.Length == n) ? 0 : Convert.ToInt32(array[n++]));
					this.h.Filler2 = ((array.Length == n) ? 0 : Convert.ToInt32(array[n++]));
					this.h.Filler3 = ((array.Length == n) ? 0 : Convert.ToInt32(array[n++]));
					this.h.Filler4 = ((array.Length == n) ? 0 : Convert.ToInt32(array[n++]));
					this.h.FillerX1 = ((array.Length == n) ? "" : array[n++]);
					this.h.FillerX2 = ((array.Length == n) ? "" : array[n++]);
				}
			} catch(Exception e) {
				Bf.Errorlog(e);
				throw e;
			}
		}
	}
}
