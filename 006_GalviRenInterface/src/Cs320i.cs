/*
 * Carries the customer lookup-and-update request and reply as tab-separated text. The request is a
 * function code, a duplicate flag and one customer record; the reply is the customer record alone.
 * ICustomer writes and reads the customer record, picking up the running field index from this
 * class.
 */
using System;
using System.Text;
using GalviRen.Common;
using GalviRen.Data;

namespace GalviRen.Interface {
	/// <summary>顧客情報照会更新の送受信用構造体</summary>
	public class Cs320i : CSInterface {
		/// <summary>送信用構造体</summary>
		public struct Cs320t {
			/// <summary>基本項目</summary>
			public CSInterface.Baset B;
			/// <summary>処理区分</summary>
			public int Function;
			/// <summary>無効区分</summary>
			public int Duplicate;
			/// <summary>顧客情報構造体</summary>
			public ICustomer.StructICustomer Data;
		}
		/// <summary>受信用構造体</summary>
		public struct Cs320h {
			/// <summary>基本項目</summary>
			public CSInterface.Baseh B;
			/// <summary>顧客情報構造体</summary>
			public ICustomer.StructICustomer Data;
		}

		public Cs320i.Cs320t t;
		public Cs320i.Cs320h h;
		public StringBuilder Cs320tToString() {
			ICustomer icustomer = new ICustomer();
			StringBuilder stringBuilder = new StringBuilder("");
			try {
				stringBuilder.Append(this.BasetToString(this.t.B));
				stringBuilder.Append(this.t.Function.ToString() + Global.SplitChar);
				stringBuilder.Append(this.t.Duplicate.ToString() + Global.SplitChar);
				// The customer block is appended directly after Duplicate, and Cs320tToStruct
				// expects it at that same position.
				stringBuilder.Append(icustomer.FieldsToString(this.t.Data));
				return stringBuilder;
			} catch(Exception e) {
				Bf.Errorlog(e);
				throw e;
			}
		}
		public void Cs320tToStruct(StringBuilder arrivalData) {
			ICustomer icustomer = new ICustomer();
			try {
				string[] array = arrivalData.ToString().Split(new char[] { '\t' });
				int n = 0;
				this.t.B = this.BasetToStruct(ref array, ref n);
				this.t.Function = ((array.Length == n) ? 0 : Convert.ToInt32(array[n++]));
				this.t.Duplicate = ((array.Length == n) ? 0 : Convert.ToInt32(array[n++]));
				// The customer parse starts at the index left after the base fields, Function and
				// Duplicate. It is given the full arrival text and only n, and re-reads that text
				// itself.
				this.t.Data = icustomer.StringToStruct(arrivalData.ToString(), ref n);
			} catch(Exception e) {
				Bf.Errorlog(e);
				throw e;
			}
		}
		public StringBuilder Cs320hToString() {
			ICustomer icustomer = new ICustomer();
			StringBuilder stringBuilder = new StringBuilder();
			try {
				stringBuilder.Append(this.BasehToString(this.h.B));
				stringBuilder.Append(icustomer.FieldsToString(this.h.Data));
				return stringBuilder;
			} catch(Exception e) {
				Bf.Errorlog(e);
				throw e;
			}
		}
		public void Cs320hToStruct(string response) {
			ICustomer icustomer = new ICustomer();
			try {
				string[] array = response.ToString().Split(new char[] { '\t' });
				int n = 0;
				this.h.B = this.BasehToStruct(ref array, ref n);
				// A result type other than blank or "W" skips the customer parse and leaves h.Data
				// unchanged.
				if (this.h.B.ResultType.Trim() == "" || this.h.B.ResultType.Trim() == "W") {
					this.h.Data = icustomer.StringToStruct(response.ToString(), ref n);
				}
			} catch(Exception e) {
				Bf.Errorlog(e);
				throw e;
			}
		}
	}
}
