using System;
using System.Text;
using GalviRen.Common;
namespace GalviRen.Interface
{
	/// <summary>
	/// ログアウト
	/// </summary>
	public class Cs011i:CSInterface
	{
		/// <summary>
		/// T 戻り値　を格納する構造体
		/// </summary>
		public Cs011t t = new Cs011t();
		/// <summary>
		/// H リクエスト　を格納する構造体
		/// </summary>
		public Cs011h h = new Cs011h();

		/// <summary>
		/// Cs011t構造体
		/// </summary>
		public struct Cs011t
		{
			/// <summary>
			/// Baseh Baset項目構造体
			/// </summary>
			public Baset B ;
			/// <summary>
			/// ユーザー　企業ログイン＝に企業、他は端末番号
			/// </summary>
			public Int32 User ;
			/// <summary>
			/// 作業ファンクション番号
			/// </summary>
			public Int16 Function;
/// <summary>
			/// パスワード
			/// </summary>
			public string Password ;
			/// <summary>
			/// パスワード変更日　(ログイン時に％%処理）
			/// </summary>
			public Int32 PasswordDate ;
			/// <summary>
			/// この引数はシステム利用時に始めて意味を持つ。それまではログイン時と同じ値を入れる。
			/// </summary>
			public Int16 Company ;
			/// <summary>
			/// このコールの時点での会社
			/// </summary>
			public Int16 Shop ;
			public Int16 Desk ;
			/// <summary>
			/// フィルター１     
			/// </summary>
			public Int16 Flg1 ;
			/// <summary>
			/// フィルター２
			/// </summary>
			public Int16 Flg2 ;
			/// <summary>
			/// フィルター３
			/// </summary>
			public Int16 Flg3 ;
			/// <summary>
			/// フィルター４
			/// </summary>
			public Int16 Flg4 ;
			/// <summary>
			/// フィルター５
			/// </summary>
			public Int16 Flg5 ;
			/// <summary>
			/// フィルター６
			/// </summary>
			public Int16 Flg6 ;
			/// <summary>
			/// フィルター７
			/// </summary>
			public Int16 Flg7 ;
			/// <summary>
			/// フィルター８
			/// </summary>
			public Int16 Flg8 ;
			/// <summary>
			/// リクエストポート＝ルール上使われていない　
			/// </summary>
			public string RequestPort ;
		}
		/// <summary>
		/// Cs011h構造体
		/// </summary>
		public struct Cs011h
		{
			/// <summary>
			/// Baseh Baseh項目構造体
			/// </summary>
			public Baseh B ;
		}
		/// <summary>
		/// t構造体をStringBuilderにして返す
		/// </summary>
		/// <returns>StringBuilder</returns>
		public StringBuilder Cs011tToString()
		{
			StringBuilder sb=new StringBuilder("");
			try
			{
				// Sixteen body fields follow the Baset part, in the order Cs011tToStruct reads
				// them.
				sb.Append(BasetToString(t.B));
				sb.Append(t.User.ToString()+Common.Global.SplitChar);
				sb.Append(t.Function.ToString()+Common.Global.SplitChar);
				sb.Append(t.Password+Common.Global.SplitChar);
				sb.Append(t.PasswordDate.ToString()+Common.Global.SplitChar);
				sb.Append(t.Company.ToString()+Common.Global.SplitChar);
				sb.Append(t.Shop.ToString()+Common.Global.SplitChar);
				sb.Append(t.Desk.ToString()+Common.Global.SplitChar);
				sb.Append(t.Flg1.ToString()+Common.Global.SplitChar);
				sb.Append(t.Flg2.ToString()+Common.Global.SplitChar);
				sb.Append(t.Flg3.ToString()+Common.Global.SplitChar);
				sb.Append(t.Flg4.ToString()+Common.Global.SplitChar);
				sb.Append(t.Flg5.ToString()+Common.Global.SplitChar);
				sb.Append(t.Flg6.ToString()+Common.Global.SplitChar);
				sb.Append(t.Flg7.ToString()+Common.Global.SplitChar);
				sb.Append(t.Flg8.ToString()+Common.Global.SplitChar);
				sb.Append(t.RequestPort+Common.Global.SplitChar);
				return sb;
			}
			catch(Exception ex)
			{
				Common.Bf.Errorlog(ex);
				throw ex;
			}

		}
		/// <summary>
		/// StringBuilder => t構造体 へセット
		/// </summary>
		/// <param name="arrivalData">t構造体(StringBuilder)</param>
		public void Cs011tToStruct(StringBuilder arrivalData)
		{
			try
			{
				string[] fields;
				int cx;
				// Split on a tab, which must match the SplitChar used by Cs011tToString.
				fields = arrivalData.ToString().Split('\t');
				cx = 0;
				t.B = BasetToStruct(ref fields,ref cx);
				// Each field defaults only when the array has run out. An empty or out-of-range
				// numeric field throws in Convert.
				t.User=(fields.Length==cx?0:Convert.ToInt32(fields[cx++]));
				t.Function=(fields.Length==cx?(Int16)0:Convert.ToInt16(fields[cx++]));
				t.Password=(fields.Length==cx?"":fields[cx++].Trim());
				t.PasswordDate=(fields.Length==cx?0:Convert.ToInt32(fields[cx++]));
				t.Company=(fields.Length==cx?(Int16)0:Convert.ToInt16(fields[cx++]));
				t.Shop=(fields.Length==cx?(Int16)0:Convert.ToInt16(fields[cx++]));
				t.Desk=(fields.Length==cx?(Int16)0:Convert.ToInt16(fields[cx++]));
				// The eight flags go through Bf.ToInt16, while Function through Desk above use
				// Convert.ToInt16. Keep that split when fields are added or moved.
				t.Flg1=(fields.Length==cx?(Int16)0:Bf.ToInt16(fields[cx++]));
				t.Flg2=(fields.Length==cx?(Int16)0:Bf.ToInt16(fields[cx++]));
				t.Flg3=(fields.Length==cx?(Int16)0:Bf.ToInt16(fields[cx++]));
				t.Flg4=(fields.Length==cx?(Int16)0:Bf.ToInt16(fields[cx++]));
				t.Flg5=(fields.Length==cx?(Int16)0:Bf.ToInt16(fields[cx++]));
				t.Flg6=(fields.Length==cx?(Int16)0:Bf.ToInt16(fields[cx++]));
				t.Flg7=(fields.Length==cx?(Int16)0:Bf.ToInt16(fields[cx++]));
				t.Flg8=(fields.Length==cx?(Int16)0:Bf.ToInt16(fields[cx++]));
				t.RequestPort=(fields.Length==cx?"":fields[cx++].Trim());
			}
			catch(Exception ex)
			{
				Common.Bf.Errorlog(ex);
				throw ex;
			}

		}
		/// <summary>
		/// h構造体をStringBuilderにして返す
		/// </summary>
		/// <returns>StringBuilder</returns>
		public StringBuilder Cs011hToString()
		{
			// The reply carries only the Baseh part.
			StringBuilder sb=new StringBuilder();
			try
			{
				sb.Append(BasehToString(h.B));
				return sb;
			}
			catch(Exception ex)
			{
				Common.Bf.Errorlog(ex);
				throw ex;
			}
		}
		/// <summary>
		///  受信データをStringBuilder => h構造体 へセット
		/// </summary>
		/// <param name="response">h構造体(StringBuilder)</param>
		/// <returns>h k構造体　を返します</returns>
		public Cs011h Cs011hToStruct(string response)
		{
			try
			{
				string[] fields;
				int cx;
				fields = response.ToString().Split('\t');
				cx=0;
				// There is no body after Baseh, so no ResultType check is needed before returning.
				h.B= BasehToStruct(ref fields,ref cx);
				return h;
			}
			catch(Exception ex)
			{
				Common.Bf.Errorlog(ex);
				throw ex;
			}
		}
	}
}
