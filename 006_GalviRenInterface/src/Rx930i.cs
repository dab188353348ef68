/*
 * Carries the register-closing information request and its reply as tab-separated text. The
 * request gives a function, mode, store, date range, time division and register number. The reply
 * returns an attribute, a message with its color, and a sales summary. ISummary writes and reads
 * that summary, starting at the index this class has reached.
 */
using System;
using System.Text;
using GalviRen.Common;
using GalviRen.Data;

namespace GalviRen.Interface {
	/// <summary>レジ締め情報画面呼出しの送受信用構造体</summary>
	public class Rx930i : CSInterface {
		/// <summary>送信用構造体</summary>
		public struct Rx930t { 
			/// <summary>基本項目</summary>
			public CSInterface.Baset B;
			/// <summary>処理区分</summary>
			public short Function;
			public short Mode;
			public short Company;
			public short Shop;
			public int GDateF;
			public int GDateT;
			public short TimeKbn;
			public short RegisterNo;
		}
		/// <summary>送信用構造体</summary>
		public Rx930i.Rx930t t;
		/// <summary>受信用構造体</summary>
		public struct Rx930h { 
			/// <summary>基本項目</summary>
			public CSInterface.Baseh B;
			public int Attr;
			/// <summary>メッセージ</summary>
			public string Message;
			/// <summary>文字色</summary>
			public string Color;
			/// <summary>売上集計構造体</summary>
			public ISummary.StructISummary Summary;
		}
		/// <summary> レジ締め情報(rx930)構造体</summary>
		public Rx930i.Rx930h h;
		/// <summary>コンストラクタ</summary>
		public Rx930i() {
			// Gives the summary's Sum array eight entries when the object is built, so h.Summary
			// has an array before any reply is parsed or formatted. Rx930hToStruct later replaces
			// the whole Summary with what StringToFields returns.
			this.h.Summary.Sum = new ISummary.StructSum[8];
		}
		/// <summary>To String</summary>
		public StringBuilder Rx930tToString() {
			StringBuilder stringBuilder = new StringBuilder("");
			try {
				stringBuilder.Append(this.BasetToString(this.t.B));
				stringBuilder.Append(this.t.Function.ToString() + Global.SplitChar);
				stringBuilder.Append(((int)this.t.Mode).ToString() + Global.SplitChar);
				stringBuilder.Append(((int)this.t.Company).ToString() + Global.SplitChar);
				stringBuilder.Append(((int)this.t.Shop).ToString() + Global.SplitChar);
				stringBuilder.Append(this.t.GDateF.ToString() + Global.SplitChar);
				stringBuilder.Append(this.t.GDateT.ToString() + Global.SplitChar);
				stringBuilder.Append(((int)this.t.TimeKbn).ToString() + Global.SplitChar);
				stringBuilder.Append(((int)this.t.RegisterNo).ToString() + Global.SplitChar);
				return stringBuilder;
			} catch(Exception e) {
				Bf.Errorlog(e);
				throw e;
			}
		}
		/// <summary>To Structure</summary>
		public void Rx930tToStruct(StringBuilder arrivalData) {
			try {
				string[] array = arrivalData.ToString().Split(new char[] { '\t' });
				int n = 0;
				this.t.B = this.BasetToStruct(ref array, ref n);
				// The explicit (short)0 keeps both branches short. A missing element yields 0, and
				// a value outside -32768..32767 throws OverflowException.
				this.t.Function = ((array.Length == n) ? (short)0 : Convert.ToInt16(array[n++]));
				this.t.Mode = ((array.Length == n) ? (short)0 : Convert.ToInt16(array[n++]));
				this.t.Company = ((array.Length == n) ? (short)0 : Convert.ToInt16(array[n++]));
				this.t.Shop = ((array.Length == n) ? (short)0 : Convert.ToInt16(array[n++]));
				this.t.GDateF = ((array.Length == n) ? 0 : Convert.ToInt32(array[n++]));
				this.t.GDateT = ((array.Length == n) ? 0 : Convert.ToInt32(array[n++]));
				this.t.TimeKbn = ((array.Length == n) ? (short)0 : Convert.ToInt16(array[n++]));
				this.t.RegisterNo = ((array.Length == n) ? (short)0 : Convert.ToInt16(array[n++]));
			} catch(Exception e) {
				Bf.Errorlog(e);
				throw e;
			}
		}
		/// <summary>To String</summary>
		public StringBuilder Rx930hToString() {
			StringBuilder stringBuilder = new StringBuilder();
			ISummary iSummary = new ISummary();
			try {
				stringBuilder.Append(this.BasehToString(this.h.B));
				stringBuilder.Append(this.h.Attr.ToString() + Global.SplitChar);
				stringBuilder.Append(this.h.Message + Global.SplitChar);
				stringBuilder.Append(this.h.Color + Global.SplitChar);
				// The summary text is followed by one more Global.SplitChar; Rx930hToStruct reads
				// nothing after the summary, so that trailing element is ignored.
				stringBuilder.Append(iSummary.FieldsToString(this.h.Summary) + Global.SplitChar);
				return stringBuilder;
			} catch(Exception e) {
				Bf.Errorlog(e);
				throw e;
			}
		}
		/// <summary>To Structure</summary>
		public void Rx930hToStruct(string response) {
			ISummary iSummary = new ISummary();
			try {
				string[] array = response.ToString().Split(new char[] { '\t' });
				int n = 0;
				this.h.B = this.BasehToStruct(ref array, ref n);
				// Blank or "W" result type only; otherwise Attr, Message, Color and Summary keep
				// their earlier values.
				if (this.h.B.ResultType.Trim() == "" || this.h.B.ResultType.Trim() == "W") {
					this.h.Attr = ((array.Length == n) ? 0 : Convert.ToInt32(array[n++]));
					this.h.Message = ((array.Length == n) ? "" : array[n++]);
					this.h.Color = ((array.Length == n) ? "" : array[n++]);
					// StringToFields gets the untouched response and n, which at this point sits
					// just past Color, so the summary fields must start exactly there.
					this.h.Summary = iSummary.StringToFields(response, ref n);
				}
			} catch(Exception e) {
				Bf.Errorlog(e);
				throw e;
			}
		}
	}
}
