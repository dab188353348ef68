/*
 * Carries the login exchange: t holds the outgoing request after the shared Baset prefix, and h
 * holds the reply after the shared Baseh prefix. Each ToString method writes every field followed
 * by Common.Global.SplitChar. The matching ToStruct method splits on tab and moves one cursor, cx,
 * first through the inherited header parser and then through the login fields in the same order.
 * The reply's extra fields are read only when the result type is blank or W. The rest of the reply
 * is then handed, together with cx, to the user record's StringToFields.
 */
using System;
using System.Text;
using GalviRen.Common;
namespace GalviRen.Interface
{
	/// <summary>
	/// ログイン
	/// </summary>
	public class Cs010i:CSInterface
	{
		/// <summary>
		/// T 戻り値　を格納する構造体
		/// </summary>
		public Cs010t t = new Cs010t();
		/// <summary>
		/// H リクエスト　を格納する構造体
		/// </summary>
		public Cs010h h = new Cs010h();

		/// <summary>
		/// Cs010t構造体
		/// </summary>
		public struct Cs010t
		{
			/// <summary>
			/// Baseh Baset項目構造体
			/// </summary>
			public Baset B ;
			/// <summary>
			/// ログイン ０＝企業ログイン
			/// </summary>
			public Int32 Login ;
			/// <summary>
			/// ユーザー　企業ログイン＝に企業、他は端末番号
			/// </summary>
			public Int32 User ;
			/// <summary>
			/// パスワード
			/// </summary>
			public string Password ;
			/// <summary>
			/// 旧ユーザー　User以外が指定された場合に変更前ユーザー
			/// </summary>
			public Int32 OldUser;
			/// <summary>
			/// リクエストポート＝ルール上使われていない　
			/// </summary>
			public string RequestPort ;
			/// <summary>
			/// バージョン　使う場合					
			/// </summary>
			public string Version ;
		}
		/// <summary>
		/// Cs010h構造体
		/// </summary>
		public struct Cs010h
		{
			/// <summary>
			/// Baseh Baseh項目構造体
			/// </summary>
			public Baseh B ;
			/// <summary>
			/// 許可されたリクエスト ０＝ポートリクエストのみ
			/// </summary>
			public Int32 Request ;
			/// <summary>
			/// Declaration order here does not matter; the wire order is Request, the three FTP
			/// strings, SystemDate, then SystemTime, as fixed by Cs010hToString and Cs010hToStruct.
			/// </summary>
			public Int32 SystemDate ;
			public Int32 SystemTime ;
			public string FTPAddress ;
			public string FTPUser ;
			public string FTPPassword ;
			/// <summary>
			/// LUser.StructLUserのフィールド
			/// </summary>
			public Data.LUser.StructLUser Data;
		}
		/// <summary>
		/// t構造体をStringBuilderにして返す
		/// </summary>
		/// <returns>StringBuilder</returns>
		public StringBuilder Cs010tToString()
		{
			StringBuilder sb=new StringBuilder("");
			try
			{
				// The nine Baset fields go first, so BasetToStruct on the reading side moves cx
				// past exactly nine fields before Login is read.
				sb.Append(BasetToString(t.B));
				sb.Append(t.Login.ToString()+Common.Global.SplitChar);
				sb.Append(t.User.ToString()+Common.Global.SplitChar);
				sb.Append(t.Password+Common.Global.SplitChar);
				sb.Append(t.OldUser.ToString()+Common.Global.SplitChar);
				sb.Append(t.RequestPort+Common.Global.SplitChar);
				sb.Append(t.Version+Common.Global.SplitChar);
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
		public void Cs010tToStruct(StringBuilder arrivalData)
		{
			try
			{
				string[] fields;
				int cx;
				// Each read checks fields.Length==cx before indexing, so a message cut short
				// leaves 0 or an empty string in the missing fields instead of failing.
				fields = arrivalData.ToString().Split('\t');
				cx = 0;
				t.B = BasetToStruct(ref fields,ref cx);
				// A numeric field that is present but empty makes Convert.ToInt32 throw, and the
				// catch logs and rethrows it; text fields are trimmed, numbers are not.
				t.Login=	(fields.Length==cx ? 0:Convert.ToInt32(fields[cx++]));
				t.User=	(fields.Length==cx ? 0:Convert.ToInt32(fields[cx++]));
				t.Password=	(fields.Length==cx ? "":fields[cx++].Trim());
				t.OldUser=	(fields.Length==cx ? 0:Convert.ToInt32(fields[cx++]));
				t.RequestPort=	(fields.Length==cx ? "":fields[cx++].Trim()); 
				t.Version=	(fields.Length==cx ? "":fields[cx++].Trim());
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
		public StringBuilder Cs010hToString()
		{
			StringBuilder sb=new StringBuilder();
			try
			{
				sb.Append(BasehToString(h.B));
				sb.Append(h.Request.ToString()+Common.Global.SplitChar);
				sb.Append(h.FTPAddress+Common.Global.SplitChar);
				sb.Append(h.FTPUser+Common.Global.SplitChar);
				sb.Append(h.FTPPassword+Common.Global.SplitChar);
				sb.Append(h.SystemDate.ToString()+Common.Global.SplitChar);
				sb.Append(h.SystemTime.ToString()+Common.Global.SplitChar);
				// Data writes its fields last, so any new reply field must be placed before this
				// line and read before StringToFields to keep both sides in step.
				sb.Append(h.Data.FieldsToString());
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
		public Cs010h Cs010hToStruct(string response)
		{
			try
			{
				string[] fields;
				int cx;
				fields = response.Split('\t');
				cx=0;
				h.B= BasehToStruct(ref fields,ref cx);
				// For any other result type, such as F, cx stops after the header and the fields
				// in h keep their earlier values.
				if(h.B.ResultType.Trim()=="" || h.B.ResultType.Trim()=="W")
				{
					h.Request=(fields.Length==cx?0:Convert.ToInt32(fields[cx++]));
					h.FTPAddress=(fields.Length==cx?"":fields[cx++]);
					h.FTPUser=(fields.Length==cx?"":fields[cx++]);
					h.FTPPassword=(fields.Length==cx?"":fields[cx++]);
					h.SystemDate=(fields.Length==cx?0:Convert.ToInt32(fields[cx++]));
					h.SystemTime=(fields.Length==cx?0:Convert.ToInt32(fields[cx++]));
					// Here cx points just past SystemTime; the record receives the whole response
					// string and this index by reference.
					h.Data.StringToFields(response,ref cx);
					}
				// Cs010h is a struct, so the caller gets a copy, and the field h keeps the same
				// values.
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
