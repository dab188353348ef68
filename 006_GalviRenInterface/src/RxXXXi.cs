/*
 * Carries a screen-collision check. The request holds only the shared base fields, and the reply
 * adds a single Mode value after the base reply fields.
 */
using System;
using System.Text;
using GalviRen.Common;
using GalviRen.Data;

namespace GalviRen.Interface {
	/// <summary>画面衝突防止の送受信用構造体</summary>
	public class RxXXXi : CSInterface {
		/// <summary>送信用構造体</summary>
		public struct RxXXXt {
			/// <summary>基本項目</summary>
			public CSInterface.Baset B;
		}
		/// <summary>受信用構造体</summary>
		public struct RxXXXh {
			/// <summary>基本項目</summary>
			public CSInterface.Baseh B;
			public int Mode;
		}

		public RxXXXi.RxXXXt t;
		public RxXXXi.RxXXXh h;
		public StringBuilder RxXXXtToString() {
			StringBuilder stringBuilder = new StringBuilder("");
			try {
				stringBuilder.Append(this.BasetToString(this.t.B));
				return stringBuilder;
			} catch(Exception e) {
				Bf.Errorlog(e);
				throw e;
			}
		}
		public void RxXXXtToStruct(StringBuilder arrivalData) {
			try {
				string[] array = arrivalData.ToString().Split(new char[] { '\t' });
				int n = 0;
				// Nothing is read after the base fields, so any extra elements in the arrival text
				// are ignored.
				this.t.B = this.BasetToStruct(ref array, ref n);
			} catch(Exception e) {
				Bf.Errorlog(e);
				throw e;
			}
		}
		public StringBuilder RxXXXhToString() {
			StringBuilder stringBuilder = new StringBuilder();
			try {
				stringBuilder.Append(this.BasehToString(this.h.B));
				stringBuilder.Append(this.h.Mode.ToString() + Global.SplitChar);
				return stringBuilder;
			} catch(Exception e) {
				Bf.Errorlog(e);
				throw e;
			}
		}
		public void RxXXXhToStruct(string response) {
			try {
				string[] array = response.ToString().Split(new char[] { '\t' });
				int n = 0;
				this.h.B = this.BasehToStruct(ref array, ref n);
				if (this.h.B.ResultType.Trim() == "" || this.h.B.ResultType.Trim() == "W") {
					// Mode is read only for a blank or "W" result type and is 0 when the reply
					// ends right after the base fields; otherwise it keeps its previous value.
					this.h.Mode = ((array.Length == n) ? 0 : Convert.ToInt32(array[n++]));
				}
			} catch(Exception e) {
				Bf.Errorlog(e);
				throw e;
			}
		}
	}
}
