using System;
using System.Text;
namespace GalviRen.Interface
{
	/// <summary>
	/// ファイル属性訂正
	/// </summary>
	public class Rip300i:CSInterface
	{
		/// <summary>
		/// T 戻り値　を格納する構造体
		/// </summary>
		public Rip300t t = new Rip300t();
		/// <summary>
		/// H リクエスト　を格納する構造体
		/// </summary>
		public Rip300h h = new Rip300h();
		/// <summary>
		/// Rip300t 構造体
		/// </summary>
		public struct Rip300t
		{
			/// <summary>
			/// Baset　項目
			/// </summary>
			public Baset B;
			/// <summary>
			/// 会社
			/// </summary>
			public Int16 Company ;
			/// <summary>
			/// グループ
			/// </summary>
			public Int16 Group ;
			/// <summary>
			/// キー
			/// </summary>
			public Int64 Key ;
			/// <summary>
			/// 新しい属性
			/// </summary>
			public Int32 Attr  ;
		}
		/// <summary>
		/// Rip300h 構造体
		/// </summary>
		public struct Rip300h
		{
			/// <summary>
			/// Baseh Baseh項目構造体
			/// </summary>
			public Baseh B ;
			/// <summary>
			/// 会社
			/// </summary>
			public Int16 Company ;
			/// <summary>
			/// グループ
			/// </summary>
			public Int16 Group ;
			/// <summary>
			/// キー
			/// </summary>
			public Int64 Key ;
			/// <summary>
			/// ファイル名
			/// </summary>
			public string FileName  ;
		}
		/// <summary>
		/// t構造体をStringBuilderにして返す
		/// </summary>
		/// <returns>StringBuilder</returns>
		public StringBuilder Rip300tToString()
		{
			StringBuilder sb=new StringBuilder("");
			try
			{
				// Attr is sent last in the request. The reply has no Attr and returns FileName in
				// its place.
				sb.Append(BasetToString(t.B));
				sb.Append(t.Company.ToString()+Common.Global.SplitChar);
				sb.Append(t.Group.ToString()+Common.Global.SplitChar);
				sb.Append(t.Key.ToString()+Common.Global.SplitChar);
				sb.Append(t.Attr.ToString()+Common.Global.SplitChar);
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
		public void Rip300tToStruct(StringBuilder arrivalData)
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
				// A missing field defaults to 0. An empty or non-numeric field throws in Convert.
				t.Attr=(fields.Length==cx?0:Convert.ToInt32(fields[cx++]));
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
		public StringBuilder Rip300hToString()
		{
			StringBuilder sb=new StringBuilder();
			try
			{
				sb.Append(BasehToString(h.B));
				sb.Append(h.Company.ToString()+Common.Global.SplitChar);
				sb.Append(h.Group.ToString()+Common.Global.SplitChar);
				sb.Append(h.Key.ToString()+Common.Global.SplitChar);
				// FileName is the last field and, unlike every other field here, gets no trailing
				// separator, so the split text has no empty element after it.
				sb.Append(h.FileName);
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
		public Rip300h Rip300hToStruct(string response)
		{
			try
			{
				string[] fields;
				int cx;
				fields = response.Split('\t');
				cx=0;
				h.B= BasehToStruct(ref fields,ref cx);
				// Company, Group, Key and FileName are read only for a blank or W result.
				// Otherwise they keep their earlier values.
				if( h.B.ResultType.Trim()=="" || h.B.ResultType.Trim()=="W")
				{
					h.Company =(fields.Length==cx?(Int16)0:Convert.ToInt16(fields[cx++]));
					h.Group=(fields.Length==cx?(Int16)0:Convert.ToInt16(fields[cx++]));
					h.Key=(fields.Length==cx?0:Convert.ToInt64(fields[cx++]));
					h.FileName=(fields.Length==cx?"":fields[cx++]);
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
