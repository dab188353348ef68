using System;
using System.Text;
namespace GalviRen.Interface
{
	/// <summary>
	/// ファイルアップロード 機能
	/// </summary>
	public class Rip100i:CSInterface
	{
		/// <summary>
		/// T 戻り値　を格納する構造体
		/// </summary>
		public Rip100t t = new Rip100t();
		/// <summary>
		/// H リクエスト　を格納する構造体
		/// </summary>
		public Rip100h h = new Rip100h();
		/// <summary>
		/// Rip100t 構造体
		/// </summary>
		public struct Rip100t
		{
			/// <summary>
			/// Baset　項目
			/// </summary>
			public Baset B;
			/// <summary>
			/// 処理会社
			/// </summary>
			public Int16  Company;
			/// <summary>
			/// 処理店舗
			/// </summary>
			public Int16  Shop ;
			/// <summary>
			/// ファイルグループ
			/// </summary>
			public Int16  Group ;
			/// <summary>
			/// 追加キー
			/// </summary>
			public Int64  Key;
			/// <summary>
			/// ファイル名 ファイル名を指定する場合
			/// </summary>
			public string FileName ;
			/// <summary>
			/// モードを指定する場合
			/// </summary>
			public Int32 Mode ;
			/// <summary>
			/// ファイルの終了を｛／ＬＦ｝で指定する
			/// </summary>
			public string LF;
			/// <summary>
			/// Ｌｅｎｇｔｈ：　指定した場合
			/// </summary>
			public  Int64 Length ;
		}
		/// <summary>
		/// Rip100h 構造体
		/// </summary>
		public struct Rip100h
		{
			/// <summary>
			/// Baseh Baseh項目構造体
			/// </summary>
			public Baseh B ;
			/// <summary>
			/// 更新結果
			/// </summary>
			public  string Query;
		}

		/// <summary>
		/// t構造体をStringBuilderにして返す
		/// </summary>
		/// <returns>StringBuilder</returns>
		public StringBuilder Rip100tToString()
		{
			StringBuilder sb=new StringBuilder("");
			try
			{
				sb.Append(BasetToString(t.B));
				sb.Append(t.Company.ToString()+Common.Global.SplitChar);
				sb.Append(t.Shop.ToString()+Common.Global.SplitChar);
				sb.Append(t.Group.ToString()+Common.Global.SplitChar);
				sb.Append(t.Key.ToString()+Common.Global.SplitChar);
				sb.Append(t.FileName+Common.Global.SplitChar);
				sb.Append(t.Mode.ToString()+Common.Global.SplitChar);
				// Mode is followed by the literal /LF with no separator, and the LF field itself
				// is never written. Length comes right after it and ends the text without a
				// trailing separator.
				sb.Append("/LF");
				// Zero-padded to at least 15 digits, so 1234 gives /LF000000000001234. Longer
				// values print in full.
				sb.Append(t.Length.ToString("000000000000000"));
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
		public void Rip100tToStruct(StringBuilder arrivalData)
		{
			try
			{
				string[] fields;
				int cx;
				fields =arrivalData.ToString().Split('\t');
				cx=0;
				t.B= BasetToStruct(ref fields,ref cx);
				t.Company =(fields.Length==cx?(Int16)0:Convert.ToInt16(fields[cx++]));
				t.Shop=(fields.Length==cx?(Int16)0:Convert.ToInt16(fields[cx++]));
				t.Group=(fields.Length==cx?(Int16)0:Convert.ToInt16(fields[cx++]));
				t.Key=(fields.Length==cx?0:Convert.ToInt64(fields[cx++]));
				t.FileName=(fields.Length==cx?"":fields[cx++]);
				t.Mode=(fields.Length==cx?0:Convert.ToInt32(fields[cx++]));
				// LF and Length are read as two separate tab-delimited fields.
				t.LF =(fields.Length==cx?"":fields[cx++]);
				t.Length=(fields.Length==cx?0:Convert.ToInt64(fields[cx++]));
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
		public StringBuilder Rip100hToString()
		{
			StringBuilder sb=new StringBuilder();
			try
			{
				sb.Append(BasehToString(h.B));
				sb.Append(h.Query+Common.Global.SplitChar);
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
		public Rip100h Rip100hToStruct(string response)
		{
			try
			{
				string[] fields;
				int cx;
				fields = response.Split('\t');
				cx=0;
				h.B= BasehToStruct(ref fields,ref cx);
				// Query is read only for a blank or W result. Otherwise it keeps its earlier
				// value.
				if( h.B.ResultType.Trim()=="" || h.B.ResultType.Trim()=="W")
				{
					h.Query = (fields.Length==cx?"":fields[cx++]);
				}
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
