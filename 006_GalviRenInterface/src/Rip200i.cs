using System;
using System.Text;
namespace GalviRen.Interface
{
	/// <summary>
	/// ファイルダウンロード 機能
	/// </summary>
	public class Rip200i:CSInterface
	{
		/// <summary>
		/// T 戻り値　を格納する構造体
		/// </summary>
		public Rip200t t = new Rip200t();
		/// <summary>
		/// H リクエスト　を格納する構造体
		/// </summary>
		public Rip200h h = new Rip200h();
		/// <summary>
		/// Rip200t 構造体
		/// </summary>
		public struct Rip200t
		{
			/// <summary>
			/// Baset　項目
			/// </summary>
			public Baset B;
			/// <summary>
			/// 処理会社
			/// </summary>
			public Int16 Company ;
			/// <summary>
			/// ファイルグループ
			/// </summary>
			public Int16 Group ;
			/// <summary>
			/// 追加キー
			/// </summary>
			public Int64 Key ;
			/// <summary>
			/// ファイル名 ファイル名を指定する場合
			/// </summary>
			public string FileName  ;
		}
		/// <summary>
		/// Rip200h 構造体
		/// </summary>
		public struct Rip200h
		{
			/// <summary>
			/// Baseh Baseh項目構造体
			/// </summary>
			public Baseh B ;
			/// <summary>
			/// 処理会社
			/// </summary>
			public Int16 Company ;
			/// <summary>
			/// ファイルグループ
			/// </summary>
			public Int16 Group ;
			/// <summary>
			/// 追加キー
			/// </summary>
			public Int64 Key ;
			/// <summary>
			/// ファイル名 ファイル名を指定する場合
			/// </summary>
			public string FileName ;
			/// <summary>
			/// ファイルの終了を｛／ＬＦ｝で指定する
			/// </summary>
			public string LF ;
			/// <summary>
			/// Written by Rip200hToString as a number padded to 15 digits, placed directly after
			/// the literal /LF.
			/// </summary>
			public Int64 Length ;
		}
		/// <summary>
		/// t構造体をStringBuilderにして返す
		/// </summary>
		/// <returns>StringBuilder</returns>
		public StringBuilder Rip200tToString()
		{
			StringBuilder sb=new StringBuilder("");
			try
			{
				// The request carries the Baset part plus Company, Group, Key and FileName, in
				// this order.
				sb.Append(BasetToString(t.B));
				sb.Append(t.Company.ToString()+Common.Global.SplitChar);
				sb.Append(t.Group.ToString()+Common.Global.SplitChar);
				sb.Append(t.Key.ToString()+Common.Global.SplitChar);
				sb.Append(t.FileName+Common.Global.SplitChar);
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
		public void Rip200tToStruct(StringBuilder arrivalData)
		{
			try
			{
				string[] fields;
				int cx;
				fields =arrivalData.ToString().Split('\t');
				cx=0;
				t.B= BasetToStruct(ref fields,ref cx);
				t.Company =(fields.Length==cx?(Int16)0:Convert.ToInt16(fields[cx++]));
				t.Group=(fields.Length==cx?(Int16)0:Convert.ToInt16(fields[cx++]));
				t.Key=(fields.Length==cx?0:Convert.ToInt64(fields[cx++]));
				t.FileName=(fields.Length==cx?"":fields[cx++]);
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
		public StringBuilder Rip200hToString()
		{
			StringBuilder sb=new StringBuilder();
			try
			{
				sb.Append(BasehToString(h.B));
				sb.Append(h.Company.ToString()+Common.Global.SplitChar);
				sb.Append(h.Group.ToString()+Common.Global.SplitChar);
				sb.Append(h.Key.ToString()+Common.Global.SplitChar);
				sb.Append(h.FileName+Common.Global.SplitChar);
				// /LF follows FileName's separator, and Length follows /LF, with nothing between
				// them. h.LF itself is not written.
				sb.Append("/LF");
				// At least 15 digits, so a Length of 52 gives /LF000000000000052 and ends the
				// text.
				sb.Append(h.Length.ToString("000000000000000"));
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
		public Rip200h Rip200hToStruct(string response)
		{
			try
			{
				string[] fields;
				int cx;
				fields = response.Split('\t');
				cx=0;
				h.B= BasehToStruct(ref fields,ref cx);
				// The body is read only for a blank or W result. Otherwise h keeps its earlier
				// body values.
				if( h.B.ResultType.Trim()=="" || h.B.ResultType.Trim()=="W")
				{
					h.Company =(fields.Length==cx?(Int16)0:Convert.ToInt16(fields[cx++]));
					h.Group=(fields.Length==cx?(Int16)0:Convert.ToInt16(fields[cx++]));
					h.Key=(fields.Length==cx?0:Convert.ToInt64(fields[cx++]));
					h.FileName=(fields.Length==cx?"":fields[cx++]);
					// LF and Length are read as two separate tab-delimited fields.
					h.LF =(fields.Length==cx?"":fields[cx++]);
					h.Length=(fields.Length==cx?0:Convert.ToInt64(fields[cx++]));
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
