/*
 * Carries the nightly register-closing request and its progress reply as tab-separated text. The
 * request t sends store and date keys, a backup flag, eight execution counters, the printed and
 * computed totals with their difference, a count for each denomination and a reason code. The
 * reply h returns received and sent counts, a remaining percentage, a message with its color, and
 * an executed query text. The ToString and ToStruct pairs share one fixed field order, so moving a
 * field on one side misaligns every later field on the other.
 */
using System;
using System.Text;
using GalviRen.Common;
using GalviRen.Data;

namespace GalviRen.Interface {
	/// <summary>夜間レジ締め処理の送受信用構造体</summary>
	public class Rx900i : CSInterface {
		/// <summary>送信用構造体</summary>
		public struct Rx900t {
			/// <summary>基本項目</summary>
			public CSInterface.Baset B;
			/// <summary>処理区分</summary>
			public short Mode;
			/// <summary>会社区分</summary>
			public short Company;
			/// <summary>店コード</summary>
			public short Shop;
			/// <summary>データ生成日付</summary>
			public int GDate;
			/// <summary>バックアップ済フラグ</summary>
			public string Backup;
			/// <summary>１番の実行回数</summary>
			public int Exec1;
			/// <summary>２番の実行回数</summary>
			public int Exec2;
			/// <summary>３番の実行回数</summary>
			public int Exec3;
			/// <summary>４番の実行回数</summary>
			public int Exec4;
			/// <summary>５番の実行回数</summary>
			public int Exec5;
			/// <summary>６番の実行回数</summary>
			public int Exec6;
			/// <summary>７番の実行回数</summary>
			public int Exec7;
			/// <summary>８番の実行回数</summary>
			public int Exec8;
			/// <summary>印字合計金額</summary>
			public int Total;
			/// <summary>算出合計金額</summary>
			public int Compute;
			/// <summary>差異</summary>
			public int Balance;
			/// <summary>１００００円玉の枚数</summary>
			public int C10000;
			/// <summary>５０００円玉の枚数</summary>
			public int C5000;
			/// <summary>２０００円玉の枚数</summary>
			public int C2000;
			/// <summary>１０００円玉の枚数</summary>
			public int C1000;
			/// <summary>５００円玉の枚数</summary>
			public int C500;
			/// <summary>１００円玉の枚数</summary>
			public int C100;
			/// <summary>５０円玉の枚数</summary>
			public int C50;
			/// <summary>１０円玉の枚数</summary>
			public int C10;
			/// <summary>５円玉の枚数</summary>
			public int C5;
			/// <summary>１円玉の枚数</summary>
			public int C1;
			/// <summary>理由コード</summary>
			public int Riyu;
		}
		/// <summary>受信用構造体</summary>
		public struct Rx900h {
			/// <summary>基本項目</summary>
			public CSInterface.Baseh B;
			/// <summary>受信データカウント数</summary>
			public int ACount;
			/// <summary>送信データカウント数</summary>
			public int SCount;
			/// <summary>送信残データ率</summary>
			public int Percent;
			/// <summary>メッセージ</summary>
			public string Message;
			/// <summary>文字色</summary>
			public string Color;
			/// <summary>実行SQL等</summary>
			public string Query;
		}

		/// <summary>
		/// Request state: Rx900tToString reads it and Rx900tToStruct overwrites it field by field.
		/// </summary>
		public Rx900i.Rx900t t;
		/// <summary>
		/// Reply state: Rx900hToStruct fills it, but only the base part when the result type is not
		/// blank or "W".
		/// </summary>
		public Rx900i.Rx900h h;
		/// <summary>
		/// Writes the base fields, then all 27 request fields in their declared order, each
		/// followed by Global.SplitChar.
		/// </summary>
		public StringBuilder Rx900tToString() {
			StringBuilder stringBuilder = new StringBuilder("");
			try {
				stringBuilder.Append(this.BasetToString(this.t.B));
				// The short fields are widened to int before formatting; the digits written are
				// the same as the short's own.
				stringBuilder.Append(((int)this.t.Mode).ToString() + Global.SplitChar);
				stringBuilder.Append(((int)this.t.Company).ToString() + Global.SplitChar);
				stringBuilder.Append(((int)this.t.Shop).ToString() + Global.SplitChar);
				stringBuilder.Append(this.t.GDate.ToString() + Global.SplitChar);
				// Backup is the only text field in the request, and a null value is written as
				// empty text.
				stringBuilder.Append(this.t.Backup + Global.SplitChar);
				stringBuilder.Append(this.t.Exec1.ToString() + Global.SplitChar);
				stringBuilder.Append(this.t.Exec2.ToString() + Global.SplitChar);
				stringBuilder.Append(this.t.Exec3.ToString() + Global.SplitChar);
				stringBuilder.Append(this.t.Exec4.ToString() + Global.SplitChar);
				stringBuilder.Append(this.t.Exec5.ToString() + Global.SplitChar);
				stringBuilder.Append(this.t.Exec6.ToString() + Global.SplitChar);
				stringBuilder.Append(this.t.Exec7.ToString() + Global.SplitChar);
				stringBuilder.Append(this.t.Exec8.ToString() + Global.SplitChar);
				// Total, Compute and Balance are sent as given; nothing here works out Balance
				// from the other two.
				stringBuilder.Append(this.t.Total.ToString() + Global.SplitChar);
				stringBuilder.Append(this.t.Compute.ToString() + Global.SplitChar);
				stringBuilder.Append(this.t.Balance.ToString() + Global.SplitChar);
				// The denomination counts run from largest to smallest, and Rx900tToStruct reads
				// them back in that same order.
				stringBuilder.Append(this.t.C10000.ToString() + Global.SplitChar);
				stringBuilder.Append(this.t.C5000.ToString() + Global.SplitChar);
				stringBuilder.Append(this.t.C2000.ToString() + Global.SplitChar);
				stringBuilder.Append(this.t.C1000.ToString() + Global.SplitChar);
				stringBuilder.Append(this.t.C500.ToString() + Global.SplitChar);
				stringBuilder.Append(this.t.C100.ToString() + Global.SplitChar);
				stringBuilder.Append(this.t.C50.ToString() + Global.SplitChar);
				stringBuilder.Append(this.t.C10.ToString() + Global.SplitChar);
				stringBuilder.Append(this.t.C5.ToString() + Global.SplitChar);
				stringBuilder.Append(this.t.C1.ToString() + Global.SplitChar);
				stringBuilder.Append(this.t.Riyu.ToString() + Global.SplitChar);
				return stringBuilder;
			} catch(Exception e) {
				Bf.Errorlog(e);
				throw e;
			}
		}
		public void Rx900tToStruct(StringBuilder arrivalData) {
			try {
				string[] array = arrivalData.ToString().Split(new char[] { '\t' });
				int n = 0;
				this.t.B = this.BasetToStruct(ref array, ref n);
				// Mode, Company and Shop are parsed as 16-bit values, so text outside
				// -32768..32767 throws OverflowException, which the catch logs and rethrows.
				this.t.Mode = (short)((array.Length == n) ? 0 : Convert.ToInt16(array[n++]));
				this.t.Company = (short)((array.Length == n) ? 0 : Convert.ToInt16(array[n++]));
				this.t.Shop = (short)((array.Length == n) ? 0 : Convert.ToInt16(array[n++]));
				this.t.GDate = ((array.Length == n) ? 0 : Convert.ToInt32(array[n++]));
				// An empty Backup element stays ""; a missing element also defaults to "".
				this.t.Backup = ((array.Length == n) ? "" : array[n++]);
				// From here each count is parsed with Convert.ToInt32. An array that ends early
				// gives 0 for every remaining field; for example, a message that stops after Exec3
				// leaves Exec4 through Riyu at 0.
				this.t.Exec1 = ((array.Length == n) ? 0 : Convert.ToInt32(array[n++]));
				this.t.Exec2 = ((array.Length == n) ? 0 : Convert.ToInt32(array[n++]));
				this.t.Exec3 = ((array.Length == n) ? 0 : Convert.ToInt32(array[n++]));
				this.t.Exec4 = ((array.Length == n) ? 0 : Convert.ToInt32(array[n++]));
				this.t.Exec5 = ((array.Length == n) ? 0 : Convert.ToInt32(array[n++]));
				this.t.Exec6 = ((array.Length == n) ? 0 : Convert.ToInt32(array[n++]));
				this.t.Exec7 = ((array.Length == n) ? 0 : Convert.ToInt32(array[n++]));
				this.t.Exec8 = ((array.Length == n) ? 0 : Convert.ToInt32(array[n++]));
				this.t.Total = ((array.Length == n) ? 0 : Convert.ToInt32(array[n++]));
				this.t.Compute = ((array.Length == n) ? 0 : Convert.ToInt32(array[n++]));
				this.t.Balance = ((array.Length == n) ? 0 : Convert.ToInt32(array[n++]));
				this.t.C10000 = ((array.Length == n) ? 0 : Convert.ToInt32(array[n++]));
				this.t.C5000 = ((array.Length == n) ? 0 : Convert.ToInt32(array[n++]));
				this.t.C2000 = ((array.Length == n) ? 0 : Convert.ToInt32(array[n++]));
				this.t.C1000 = ((array.Length == n) ? 0 : Convert.ToInt32(array[n++]));
				this.t.C500 = ((array.Length == n) ? 0 : Convert.ToInt32(array[n++]));
				this.t.C100 = ((array.Length == n) ? 0 : Convert.ToInt32(array[n++]));
				this.t.C50 = ((array.Length == n) ? 0 : Convert.ToInt32(array[n++]));
				this.t.C10 = ((array.Length == n) ? 0 : Convert.ToInt32(array[n++]));
				this.t.C5 = ((array.Length == n) ? 0 : Convert.ToInt32(array[n++]));
				this.t.C1 = ((array.Length == n) ? 0 : Convert.ToInt32(array[n++]));
				this.t.Riyu = ((array.Length == n) ? 0 : Convert.ToInt32(array[n++]));
			} catch(Exception e) {
				Bf.Errorlog(e);
				throw e;
			}
		}
		public StringBuilder Rx900hToString() {
			StringBuilder stringBuilder = new StringBuilder();
			try {
				stringBuilder.Append(this.BasehToString(this.h.B));
				stringBuilder.Append(this.h.ACount.ToString() + Global.SplitChar);
				stringBuilder.Append(this.h.SCount.ToString() + Global.SplitChar);
				stringBuilder.Append(this.h.Percent.ToString() + Global.SplitChar);
				stringBuilder.Append(this.h.Message + Global.SplitChar);
				stringBuilder.Append(this.h.Color + Global.SplitChar);
				stringBuilder.Append(this.h.Query + Global.SplitChar);
				return stringBuilder;
			} catch(Exception e) {
				Bf.Errorlog(e);
				throw e;
			}
		}
		public void Rx900hToStruct(string response) {
			try {
				string[] array = response.ToString().Split(new char[] { '\t' });
				int n = 0;
				this.h.B = this.BasehToStruct(ref array, ref n);
				// Body fields follow only for a blank or "W" result type. Any other value leaves
				// the earlier counts, Message, Color and Query on this instance untouched.
				if (this.h.B.ResultType.Trim() == "" || this.h.B.ResultType.Trim() == "W") {
					this.h.ACount = ((array.Length == n) ? 0 : Convert.ToInt32(array[n++]));
					this.h.SCount = ((array.Length == n) ? 0 : Convert.ToInt32(array[n++]));
					this.h.Percent = ((array.Length == n) ? 0 : Convert.ToInt32(array[n++]));
					// Message, Color and Query are the last three elements read. A Query that
					// contains a tab keeps only the text before the first tab, because nothing is
					// read past this field.
					this.h.Message = ((array.Length == n) ? "" : array[n++]);
					this.h.Color = ((array.Length == n) ? "" : array[n++]);
					this.h.Query = ((array.Length == n) ? "" : array[n++]);
				}
			} catch(Exception e) {
				Bf.Errorlog(e);
				throw e;
			}
		}
	}
}
