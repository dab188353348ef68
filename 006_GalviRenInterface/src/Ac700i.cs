/*
 * Carries one request and one reply for the payment-method aggregation setting call as flat text.
 * The request struct t and the reply struct h are public fields of the same instance. The ToString
 * methods write their fields in a fixed order after the shared base fields, and the ToStruct
 * methods read them back in that same order from a tab-split string. Any field added to one side
 * must be added at the same position on the other.
 */
using System;
using System.Text;
using GalviRen.Common;
using GalviRen.Data;

namespace GalviRen.Interface {
	/// <summary>支払方法基本集計データ区分（マルチ・リアル・トレーニング・スタンドアロン）設定</summary>
	public class Ac700i : CSInterface {
		/// <summary>
		/// Request fields, in the order that both Ac700tToString and Ac700tToStruct use on the
		/// wire.
		/// </summary>
		public struct Ac700t {
			public CSInterface.Baset B;
			public short Function;
			public short Mode;
			public short Company;
			public short Shop;
			public int SDateFrom;
			public int STimeFrom;
			public int SDateTo;
			public int STimeTo;
		}

		public struct Ac700h {
			public CSInterface.Baseh B;
			public int ACount;
			public int SCount;
			public int Percent;
			public string Message;
		}

		public Ac700i.Ac700t t;
		public Ac700i.Ac700h h;
		/// <summary>
		/// Writes the base fields, then each request field followed by Global.SplitChar, so the
		/// result ends with a trailing separator that the parser never reads.
		/// </summary>
		public StringBuilder Ac700tToString() {
			StringBuilder stringBuilder = new StringBuilder("");
			try {
				stringBuilder.Append(this.BasetToString(this.t.B));
				stringBuilder.Append(this.t.Function.ToString() + Global.SplitChar);
				stringBuilder.Append(((int)this.t.Mode).ToString() + Global.SplitChar);
				stringBuilder.Append(((int)this.t.Company).ToString() + Global.SplitChar);
				stringBuilder.Append(((int)this.t.Shop).ToString() + Global.SplitChar);
				stringBuilder.Append(this.t.SDateFrom.ToString() + Global.SplitChar);
				stringBuilder.Append(this.t.STimeFrom.ToString() + Global.SplitChar);
				stringBuilder.Append(this.t.SDateTo.ToString() + Global.SplitChar);
				stringBuilder.Append(this.t.STimeTo.ToString() + Global.SplitChar);
				return stringBuilder;
			} catch(Exception e) {
				Bf.Errorlog(e);
				throw e;
			}
		}
		public void Ac700tToStruct(StringBuilder arrivalData) {
			try {
				string[] array = arrivalData.ToString().Split(new char[] { '\t' });
				int n = 0;
				this.t.B = this.BasetToStruct(ref array, ref n);
				// Each read checks n against the array length first, so a message that stops early
				// leaves the remaining fields at 0. For example, an array holding only the base
				// fields and one more value gives Function that value and Mode through STimeTo 0.
				// An empty element still reaches Convert, which throws FormatException.
				this.t.Function = (short)((array.Length == n) ? 0 : Convert.ToInt16(array[n++]));
				// Convert.ToInt16 throws OverflowException outside -32768..32767; the catch logs
				// it and rethrows it to the caller.
				this.t.Mode = (short)((array.Length == n) ? 0 : Convert.ToInt16(array[n++]));
				this.t.Company = (short)((array.Length == n) ? 0 : Convert.ToInt16(array[n++]));
				this.t.Shop = (short)((array.Length == n) ? 0 : Convert.ToInt16(array[n++]));
				this.t.SDateFrom = ((array.Length == n) ? 0 : Convert.ToInt32(array[n++]));
				this.t.STimeFrom = ((array.Length == n) ? 0 : Convert.ToInt32(array[n++]));
				this.t.SDateTo = ((array.Length == n) ? 0 : Convert.ToInt32(array[n++]));
				this.t.STimeTo = ((array.Length == n) ? 0 : Convert.ToInt32(array[n++]));
			} catch(Exception e) {
				Bf.Errorlog(e);
				throw e;
			}
		}
		public StringBuilder Ac700hToString() {
			StringBuilder stringBuilder = new StringBuilder();
			try {
				stringBuilder.Append(this.BasehToString(this.h.B));
				stringBuilder.Append(this.h.ACount.ToString() + Global.SplitChar);
				stringBuilder.Append(this.h.SCount.ToString() + Global.SplitChar);
				stringBuilder.Append(this.h.Percent.ToString() + Global.SplitChar);
				stringBuilder.Append(this.h.Message + Global.SplitChar);
				return stringBuilder;
			} catch(Exception e) {
				Bf.Errorlog(e);
				throw e;
			}
		}
		public void Ac700hToStruct(string response) {
			try {
				string[] array = response.ToString().Split(new char[] { '\t' });
				int n = 0;
				this.h.B = this.BasehToStruct(ref array, ref n);
				// Body fields are read only for a blank or "W" result type. Any other result type
				// leaves ACount, SCount, Percent and Message as they were from an earlier parse on
				// this instance.
				if (this.h.B.ResultType.Trim() == "" || this.h.B.ResultType.Trim() == "W") {
					this.h.ACount = ((array.Length == n) ? 0 : Convert.ToInt32(array[n++]));
					this.h.SCount = ((array.Length == n) ? 0 : Convert.ToInt32(array[n++]));
					this.h.Percent = ((array.Length == n) ? 0 : Convert.ToInt32(array[n++]));
					this.h.Message = ((array.Length == n) ? "" : array[n++]);
				}
			} catch(Exception e) {
				Bf.Errorlog(e);
				throw e;
			}
		}
	}
}
