using System;
using System.Text;
namespace GalviRen.Interface
{
	/// <summary>
	/// CSInterface のBaseH, BaseTを作る
	/// </summary>
	public class CSInterface
	{
		/// <summary>
		/// BaseH 共通ヘッダー情報
		/// </summary>
		public struct Baseh
		{
			/// <summary>
			/// CSによる処理開始前と処理終了後のトランザクションを対比するためのキーを入れる
			/// </summary>
			public string Transaction;
			/// <summary>
			/// 処理結果 S:成功, W:警告, F:失敗
			/// </summary>
			public string ResultType ;
			/// <summary>
			/// 処理結果コード ０=成功、１以上失敗
			/// </summary>
			public Int16 ResultCode ;
			/// <summary>
			/// 処理結果メッセージ
			/// </summary>
			public string ResultMessage ;
		}
		/// <summary>
		/// BaseT 共通ヘッダー情報
		/// </summary>
		public struct Baset
		{
			/// <summary>
			/// CSによる処理開始前と処理終了後のトランザクションを対比するためのキーを入れる
			/// </summary>
			public string Transaction;
			/// <summary>
			/// 処理モード 処理枠内で使われるモード番号
			/// </summary>
			public Int16 ExecuteMode;
			/// <summary>
			/// 実行会社
			/// </summary>
			public Int16 ExecCompany ;
			/// <summary>
			/// 実行店舗
			/// </summary>
			public Int16 ExecShop ;
			/// <summary>
			/// 実行ユーザー
			/// </summary>
			public Int32 ExecUser ;
			/// <summary>
			/// 認証パスワード ログイン以外では、ここでの認証は行わない。
			/// </summary>
			public string ExecPassword ;
			/// <summary>
			/// 実行ファンクション
			/// </summary>
			public Int16 ExecFunction ;
			/// <summary>
			/// 拡張領域1
			/// </summary>
			public  string X1;
			/// <summary>
			/// 拡張領域2
			/// </summary>
			public  string X2;

		}
		/// <summary>
		/// Generic Baset to String
		/// </summary>
		/// <param name="baset">Baset構造体</param>
		/// <returns>string</returns>
		public StringBuilder BasetToString(Baset baset)
		{
			// Writes the nine Baset fields in a fixed order, each followed by SplitChar, so the
			// text always ends with a separator. BasetToStruct reads them back in this same order,
			// so reordering either side shifts every later field.
			StringBuilder sb=new StringBuilder("");
			try
			{
				// A value containing the separator splits into extra fields when read back and
				// shifts all later fields. A null string is written as an empty field.
				sb.Append(baset.Transaction+Common.Global.SplitChar);
				sb.Append(baset.ExecuteMode.ToString()+Common.Global.SplitChar);
				sb.Append(baset.ExecCompany.ToString()+Common.Global.SplitChar);
				sb.Append(baset.ExecShop.ToString()+Common.Global.SplitChar);
				sb.Append(baset.ExecUser.ToString()+Common.Global.SplitChar);
				sb.Append(baset.ExecPassword+Common.Global.SplitChar);
				sb.Append(baset.ExecFunction.ToString()+Common.Global.SplitChar);
				sb.Append(baset.X1+Common.Global.SplitChar);
				sb.Append(baset.X2+Common.Global.SplitChar);
				return sb;
			}
			catch(Exception ex)
			{
				throw ex;
			}

		}
		/// <summary>
		/// Generic　Baset to String String[] to Contents
		/// </summary>
		/// <param name="fields"></param>
		/// <param name="cx"></param>
		/// <returns></returns>
		public Baset BasetToStruct(ref string[] fields ,ref int cx)
		{
			// cx is shared with the caller. It starts at the first Baset field and on return
			// points just past X2, where the subclass body begins. A field gets its default only
			// when the array has run out (Length equals cx). An empty numeric field still reaches
			// Convert and throws FormatException, and a value outside Int16 range throws
			// OverflowException.
			try
			{
				Baset baset=new Baset();
				// String fields are trimmed here but not in BasehToStruct.
				baset.Transaction=(fields.Length==cx?"":fields[cx++].Trim());
				baset.ExecuteMode=(fields.Length==cx?(Int16)0:Convert.ToInt16(fields[cx++]));
				baset.ExecCompany=(fields.Length==cx?(Int16)0:Convert.ToInt16(fields[cx++]));
				baset.ExecShop=(fields.Length==cx?(Int16)0:Convert.ToInt16(fields[cx++]));
				baset.ExecUser=(fields.Length==cx?(Int32)0:Convert.ToInt32(fields[cx++]));
				baset.ExecPassword=(fields.Length==cx?"":fields[cx++].Trim());
				baset.ExecFunction=(fields.Length==cx?(Int16)0:Convert.ToInt16(fields[cx++]));
				baset.X1=(fields.Length==cx?"":fields[cx++].Trim());
				baset.X2=(fields.Length==cx?"":fields[cx++].Trim());
				return baset;
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}
		/// <summary>
		/// Generic Baseh to String
		/// </summary>
		/// <param name="baseh">Baseh構造体</param>
		/// <returns>string</returns>
		public StringBuilder BasehToString(Baseh baseh)
		{
			// Four fields in the same layout as SetResultString, which is also the order
			// BasehToStruct expects.
			StringBuilder sb=new StringBuilder();
			try
			{
				sb.Append(baseh.Transaction+Common.Global.SplitChar);
				sb.Append(baseh.ResultType+Common.Global.SplitChar);
				sb.Append(baseh.ResultCode.ToString()+Common.Global.SplitChar);
				sb.Append(baseh.ResultMessage+Common.Global.SplitChar);
				return sb;
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}
		/// <summary>
		/// Generic　Baseh to String  String[] to Contents
		/// </summary>
		/// <param name="fields"></param>
		/// <param name="cx"></param>
		/// <returns></returns>
		public Baseh BasehToStruct(ref string[] fields ,ref int cx)
		{
			try
			{
				Baseh baseh=new Baseh();
				// Not trimmed, so callers compare ResultType with Trim(). The result never holds
				// null, only the field text or an empty string.
				baseh.Transaction=(fields.Length==cx?"":fields[cx++]);
				baseh.ResultType=(fields.Length==cx?"":fields[cx++]);
				baseh.ResultCode=(fields.Length==cx?(Int16)0:Common.Bf.ToInt16(fields[cx++]));
				baseh.ResultMessage=(fields.Length==cx?"":fields[cx++]);
				return baseh;
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}
		/// <summary>
		/// Set Value to Baseh
		/// </summary>
		/// <param name="transaction">トランザクション</param>
		/// <param name="resultType">処理結果 S:成功, W:警告, F:失敗</param>
		/// <param name="resultCode">処理結果コード 成功＝０ 失敗＝９</param>
		/// <param name="resultMessage">処理結果メッセージ</param>
		/// <returns>baseh</returns>
		public Baseh SetResult(string transaction ,string resultType,Int16 resultCode ,string resultMessage)
		{
			try
			{
				Baseh baseh=new Baseh();
				baseh.Transaction = transaction;
				baseh.ResultType=resultType;
				baseh.ResultCode=resultCode;
				baseh.ResultMessage=resultMessage;
				return baseh;
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}
		/// <summary>
		/// Set Value to Baseh string
		/// </summary>
		/// <param name="transaction">トランザクション</param>
		/// <param name="resultType">処理結果 S:成功, W:警告, F:失敗</param>
		/// <param name="resultCode">処理結果コード 成功＝０ 失敗＝９</param>
		/// <param name="resultMessage">処理結果メッセージ</param>
		/// <returns>baseh</returns>
		public string SetResultString(string transaction ,string resultType,Int16 resultCode ,string resultMessage)
		{
			try
			{
				// Builds the same text BasehToString would give for these values, without creating
				// a Baseh. Keep the two layouts in step.
				string ret="";
				ret +=transaction+Common.Global.SplitChar;
				ret +=resultType+Common.Global.SplitChar;
				ret +=resultCode.ToString()+Common.Global.SplitChar;
				ret +=resultMessage+Common.Global.SplitChar;
				return ret;
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}
		/// <summary>
		/// Set Value of Header with   6 parameter
		/// </summary>
		/// <param name="id">トランザクション</param>
		/// <param name="company">実行会社</param>
		/// <param name="shop">実行店舗</param>
		/// <param name="user">実行ユーザー</param>
		/// <param name="password">認証パスワード</param>
		/// <param name="function">実行ファンクション</param>
		/// <returns>Baset</returns>
		public Baset SetHeader(string id ,Int16 company ,Int16 shop ,Int32 user ,string password ,Int16 function)
		{
			try
			{
				// Passing empty strings keeps X1 and X2 non-null in the returned struct. On the
				// wire, a null and an empty string both become an empty field.
				return SetHeader( id , company , shop , user , password , function,"","");
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}
		/// <summary>
		/// Set Value of Header with 8 parameter
		/// </summary>
		/// <param name="id">トランザクション</param>
		/// <param name="company">実行会社</param>
		/// <param name="shop">実行店舗</param>
		/// <param name="user">実行ユーザー</param>
		/// <param name="password">認証パスワード</param>
		/// <param name="function">実行ファンクション</param>
		/// <param name="x1">拡張領域１</param>
		/// <param name="x2">拡張領域２</param>
		/// <returns>baset</returns>
		public Baset SetHeader(string id ,Int16 company ,Int16 shop ,Int32 user ,string password ,Int16 function ,string x1 ,string x2 )
		{
			Baset baset = new Baset();
			try
			{
				baset.Transaction=id;
				// ExecuteMode is always 0 from SetHeader. Callers that need another mode set it on
				// the result.
				baset.ExecuteMode=0;
				baset.ExecCompany=company;
				baset.ExecShop=shop;
				baset.ExecUser=user;
				baset.ExecPassword=password;
				baset.ExecFunction=function;
				baset.X1=x1;
				baset.X2=x2;
				return baset;
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}
	}
}
