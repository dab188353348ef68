using System;
using System.Text;
namespace GalviRen.Interface
{
	/// <summary>
	/// アプリケーションマニュアル
	/// </summary>
	public class Cs000i:CSInterface
	{
		/// <summary>
		/// DownloadのArray
		/// </summary>
		private const int DownloadArray =24;
		/// <summary>
		/// T 戻り値　を格納する構造体
		/// </summary>
		public Cs000t t = new Cs000t();
		/// <summary>
		/// H リクエスト　を格納する構造体
		/// </summary>
		public Cs000h h = new Cs000h();
		/// <summary>
		/// コンストラクター
		/// </summary>
		public Cs000i()
		{
			// Download always has 24 entries. Cs000tToString writes all of them and Cs000tToStruct
			// fills exactly that many, so the count must match on both ends. Entries start as
			// empty strings rather than null.
			t.Download = new string[DownloadArray];
			for(int ix=0;ix<t.Download.Length;ix++)
			{
				t.Download[ix]="";
			}
		}
		/// <summary>
		/// Cs000t 構造体
		/// </summary>
		public struct Cs000t
		{
			/// <summary>
			/// Baset　項目
			/// </summary>
			public Baset  B;
			/// <summary>
			/// 開くモード
			/// </summary>
			public Int32 OpenMode;
			/// <summary>
			/// 開く日付
			/// </summary>
			public Int32 OpenDate;
			/// <summary>
			/// 開く時刻
			/// </summary>
			public Int32 OpenTime;
			/// <summary>
			/// 受取想定テーブル
			/// </summary>
			public string[] Download ;
		}
		/// <summary>
		/// Cs000h 構造体
		/// </summary>
		public struct Cs000h
		{
			/// <summary>
			/// Baseh Baseh項目構造体
			/// </summary>
			public  Baseh B;
			/// <summary>
			/// モード
			/// </summary>
			public Int32 OpenMode ;
			/// <summary>
			/// テーブル
			/// </summary>
			public string Table ;
			/// <summary>
			/// 削除Index
			/// </summary>
			public string Delete ;
			/// <summary>
			/// 挿入Index
			/// </summary>
			public string Insert ;
		}
		/// <summary>
		/// t構造体をStringBuilderにして返す
		/// </summary>
		/// <returns>StringBuilder</returns>
		public StringBuilder Cs000tToString()
		{
			StringBuilder sb=new StringBuilder("");
			try
			{
				sb.Append(BasetToString(t.B));
				sb.Append(t.OpenMode.ToString()+Common.Global.SplitChar);
				sb.Append(t.OpenDate.ToString()+Common.Global.SplitChar);
				sb.Append(t.OpenTime.ToString()+Common.Global.SplitChar);
				// Every entry is written, empty ones included, so the field count stays fixed.
				for(int ix=0;ix<t.Download.Length;ix++)
				{
					sb.Append(t.Download[ix]+Common.Global.SplitChar);
				}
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
		public void Cs000tToStruct(StringBuilder arrivalData)
		{
			try
			{
				string[] fields;
				int cx,ix;
				// Parsing splits on a tab, so this only round-trips while Common.Global.SplitChar
				// is a tab.
				fields = arrivalData.ToString().Split('\t');
				cx = 0;
				t.B = BasetToStruct(ref fields,ref cx);
				t.OpenMode=(fields.Length==cx?0:Convert.ToInt32(fields[cx++]));
				t.OpenDate=(fields.Length==cx?0:Convert.ToInt32(fields[cx++]));
				t.OpenTime=(fields.Length==cx?0:Convert.ToInt32(fields[cx++]));
				// Relies on Download having been allocated by the constructor. Missing trailing
				// fields become empty strings.
				for(ix=0;ix<t.Download.Length;ix++)
				{
					t.Download[ix]=(fields.Length==cx?"":fields[cx++]);
				}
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
		public StringBuilder Cs000hToString()
		{
			StringBuilder sb=new StringBuilder();
			try
			{
				sb.Append(BasehToString(h.B));
				sb.Append(h.OpenMode.ToString()+Common.Global.SplitChar);
				sb.Append(h.Table+Common.Global.SplitChar);
				sb.Append(h.Delete+Common.Global.SplitChar);
				sb.Append(h.Insert+Common.Global.SplitChar);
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
		public void Cs000hToStruct(string response)
		{
			try
			{
				string[] fields;
				int cx;
				fields = response.Split('\t');
				cx=0;
				h.B= BasehToStruct(ref fields,ref cx);
				// Body fields are read only when ResultType is blank or W. Any other value leaves
				// OpenMode, Table, Delete and Insert holding what they had before.
				if(h.B.ResultType.Trim()=="" || h.B.ResultType.Trim()=="W")
				{
					h.OpenMode=(fields.Length==cx?0:Convert.ToInt32(fields[cx++]));
					h.Table=(fields.Length==cx ? "":fields[cx++]);
					h.Delete=(fields.Length==cx ? "":fields[cx++]);
					h.Insert=(fields.Length==cx ? "":fields[cx++]);
				}
			}
			catch(Exception ex)
			{
				Common.Bf.Errorlog(ex);
				throw ex;
			}
		}
	}
}
