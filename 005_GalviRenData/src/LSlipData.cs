/*
 * Maps one record of a table keyed by Company, SDate, Invoice and Invoice2. It converts the record
 * between the database, the StructLSlipData value type and separator-delimited text. Get runs a
 * Select through a BData object. It either fills the public field F from the row via DataToStruct
 * or, when no row exists, lets StructInitialize seed F with the key and zero or empty values.
 * FieldsToString and StringToFields convert a struct to and from text, while Insert, Update and
 * Delete build SQL text from a struct passed in and run it through BData. Methods with a catch
 * block log through Bf.Errorlog and rethrow.
 */
using System;
using GalviRen.Common;
using System.Text;
namespace GalviRen.Data
{
	/// <summary>
	/// Class LSlipData の概要の説明です。
	/// </summary>
	public class LSlipData
	{
		/// <summary>
		/// データベース操作機能の定義
		/// </summary>
		private string tableName="LSlipData";
		/// <summary>
		/// Holds the record last loaded by Get or seeded by StructInitialize; because
		/// StructLSlipData is a struct, copying F into a variable gives the caller a separate copy,
		/// and StructInitialize writes straight into this field.
		/// </summary>
		public  StructLSlipData F;				//フィールド（レコード定義）

		/// <summary>
		/// ステータス
		/// </summary>
		public bool				GetStatus=false;		//実行ステータス ( true=成功 false=失敗 )

		/// <summary>
		/// コンストラクタ
		/// <param name="table">テーブル名</param>
		/// </summary>
		public LSlipData()
		{
			// The field initializer already holds this same name, so this assignment leaves
			// tableName unchanged.
			tableName="LSlipData";
		}
		/// <summary>
		/// The given name is spliced as-is into every SQL statement built below, and the positional
		/// reads and the Values list expect that table to have the same column order.
		/// </summary>
		public LSlipData(string table)
		{
			tableName=table;
		}
		#region == 取得 ==
		/// <summary>
		/// 一時エリアにフィールド情報を取得する ( fields へ値を格納する )
		/// <param name="data">データオブジェクト</param>
		/// <param name="company"></param>
		/// <param name="sDate"></param>
		/// <param name="invoice"></param>
		/// <param name="invoice2"></param>
		/// ( true=成功 false=失敗 )
		/// </summary>
		public bool Get(BData data,Int16 company,int sDate,int invoice,int invoice2)
		{
			try
			{
				// The four keys are numeric, so they go into the Where clause unquoted; e.g.
				// company 1, sDate 20, invoice 300, invoice2 2 gives Where Company=1 and SDate=20
				// And Invoice=300 And Invoice2=2.
				string strSql="Select * "
					+" From "+tableName
					+" Where Company="+company
					+" and SDate="+sDate
					+" And Invoice="+invoice
					+" And Invoice2="+invoice2;
				data.ExecuteReader(strSql);
				// Only the first row is read; if several rows match the key, the rest are ignored.
				if (data.Read())		{
					F=DataToStruct(data);
					GetStatus=true;
				}
				else
				{
					// When no row matches, F is reset to the requested key with zero and empty
					// values, and StructInitialize returns false, so Get reports not-found as
					// false while F still carries the key.
					GetStatus=StructInitialize(company,sDate,invoice,invoice2);
				}
			}
			catch ( Exception e )
			{
				// The return value of the log call becomes GetStatus before the same exception is
				// rethrown to the caller.
				GetStatus=Bf.Errorlog(e);
				throw e;
			}
			finally
			{
				// Runs after a found row, a missing row or an exception, so the reader is closed
				// before control leaves Get.
				data.dr.Close();
			}
			return GetStatus;
		}
		/// <summary>
		/// 一時エリアにフィールド情報を取得する ( fields へ値を格納する )
		/// <param name="company"></param>
		/// <param name="sDate"></param>
		/// <param name="invoice"></param>
		/// <param name="invoice2"></param>
		/// ( true=成功 false=失敗 )
		/// </summary>
		public bool Get(Int16 company,int sDate,int invoice,int invoice2)
		{
			try
			{
				// Opens its own BData for this single lookup and closes it after the inner Get,
				// which has already closed the reader in its finally block.
				BData data=new BData();
				bool isGetStatus=Get(data,company,sDate,invoice,invoice2);
				data.Close();
				return isGetStatus;
			}
			catch ( Exception e )
			{
				// An exception from the inner Get has already gone through Errorlog there, so it
				// is logged a second time when it reaches this catch.
				GetStatus=Bf.Errorlog(e);
				throw e;
			}
		}

		///	<summary>
		///	データを構造体データへ変換する
		///	data：構造体へ変換するオブジェクト変数
		///	</summary>
		public StructLSlipData DataToStruct( BData data )
		{
			// This local F hides the class field F, so the field changes only when a caller
			// assigns the result, as Get does.
			StructLSlipData F=new StructLSlipData();
			// One ref index is shared by every read below, and the 44 reads run in a fixed
			// sequence whose order and types must match the columns that Select * returns.
			int index=0;
			try
			{
				// Each read method follows the struct field's type: Int16 for fields such as Recid
				// and Company, Int32 for dates and codes, Int64 for Kin, CustNo and CreditNo, and
				// strings for names and remarks.
				F.Recid=data.ToInt16(ref index);
				F.Company=data.ToInt16(ref index);
				F.SDate=data.ToInt32(ref index);
				F.Invoice=data.ToInt32(ref index);
				F.Invoice2=data.ToInt32(ref index);
				F.IDate=data.ToInt32(ref index);
				F.SShop=data.ToInt16(ref index);
				F.SAttr=data.ToInt16(ref index);
				F.SKbn=data.ToInt16(ref index);
				F.DDep=data.ToInt32(ref index);
				F.DCode=data.ToInt32(ref index);
				F.DSub=data.ToInt32(ref index);
				F.DSubCode=data.ToInt32(ref index);
				F.DName=data.ToString(ref index);
				F.DSubName=data.ToString(ref index);
				F.DSum1=data.ToInt16(ref index);
				F.DSum2=data.ToInt16(ref index);
				F.CDep=data.ToInt32(ref index);
				F.CCode=data.ToInt32(ref index);
				F.CSub=data.ToInt32(ref index);
				F.CSubCode=data.ToInt32(ref index);
				F.CName=data.ToString(ref index);
				F.CSubName=data.ToString(ref index);
				F.CSum1=data.ToInt16(ref index);
				F.CSum2=data.ToInt16(ref index);
				F.Kin=data.ToInt64(ref index);
				F.Remarks1=data.ToString(ref index);
				F.Remarks2=data.ToString(ref index);
				F.CustNo=data.ToInt64(ref index);
				F.CreditShop=data.ToInt16(ref index);
				F.CreditNo=data.ToInt64(ref index);
				F.SendFlg=data.ToInt16(ref index);
				F.TInvoice=data.ToInt32(ref index);
				F.Goods=data.ToInt16(ref index);
				F.Filler1=data.ToInt32(ref index);
				F.Filler2=data.ToInt32(ref index);
				F.FillerX1=data.ToString(ref index);
				F.FillerX2=data.ToString(ref index);
				F.CreateDate=data.ToInt32(ref index);
				F.CreateTime=data.ToInt32(ref index);
				F.CreateUser=data.ToInt32(ref index);
				F.UpdateDate=data.ToInt32(ref index);
				F.UpdateTime=data.ToInt32(ref index);
				F.UpdateUser=data.ToInt32(ref index);
				// Reached only after all 44 reads succeed.
				GetStatus=true;
			}
			catch ( Exception e )
			{
				// The log message adds the column name and the position held in index at the
				// moment the read failed.
				GetStatus=Bf.Errorlog(e,"Data Fields="+data.dr.GetName(index)+".Index="+index.ToString());
				throw e;
			}
			return	F;
		}

		///	<summary>
		///	受け渡された文字列をフィールドに変換する
		///	response ：タブ区切りの文字列
		///	</summary>
		public StructLSlipData StringToFields( string response )
		{
			// Starts at the first element and discards the position reached.
			int cx=0;
			return StringToFields(response,ref cx) ;
		}

		/// <summary>
		/// cx is both the start position and, on return, the position just after the last element
		/// consumed; the whole response is split again on every call, so a caller can pass the same
		/// text with cx carried forward.
		/// </summary>
		public StructLSlipData StringToFields( string response,ref int cx )
		{
			StructLSlipData F=new StructLSlipData();
			// An empty response still splits into one empty element, and Convert.ToInt16 of an
			// empty string throws FormatException; any non-numeric element, or a number too large
			// for its field type, also throws.
			try
			{
				//　パラメタの分割
				string[] resdata=response.Split('\t');
				// Each field takes the next element while elements remain; once cx equals the
				// element count, that field and all later ones get 0 or an empty string. E.g.
				// 3<tab>5<tab>100 splits into 3 elements: Recid=3, Company=5, SDate=100, cx ends
				// at 3, and Invoice onward keep defaults.
				F.Recid=((resdata.Length!=cx)?System.Convert.ToInt16(resdata[cx++]):(Int16)0);
				F.Company=((resdata.Length!=cx)?System.Convert.ToInt16(resdata[cx++]):(Int16)0);
				F.SDate=((resdata.Length!=cx)?System.Convert.ToInt32(resdata[cx++]):(int)0);
				F.Invoice=((resdata.Length!=cx)?System.Convert.ToInt32(resdata[cx++]):(int)0);
				F.Invoice2=((resdata.Length!=cx)?System.Convert.ToInt32(resdata[cx++]):(int)0);
				F.IDate=((resdata.Length!=cx)?System.Convert.ToInt32(resdata[cx++]):(int)0);
				F.SShop=((resdata.Length!=cx)?System.Convert.ToInt16(resdata[cx++]):(Int16)0);
				F.SAttr=((resdata.Length!=cx)?System.Convert.ToInt16(resdata[cx++]):(Int16)0);
				F.SKbn=((resdata.Length!=cx)?System.Convert.ToInt16(resdata[cx++]):(Int16)0);
				F.DDep=((resdata.Length!=cx)?System.Convert.ToInt32(resdata[cx++]):(int)0);
				F.DCode=((resdata.Length!=cx)?System.Convert.ToInt32(resdata[cx++]):(int)0);
				F.DSub=((resdata.Length!=cx)?System.Convert.ToInt32(resdata[cx++]):(int)0);
				F.DSubCode=((resdata.Length!=cx)?System.Convert.ToInt32(resdata[cx++]):(int)0);
				// String fields take the element text unchanged; a value that held a tab before it
				// was joined would have been cut at the tab, shifting every later field.
				F.DName=((resdata.Length!=cx)?System.Convert.ToString(resdata[cx++]):(string)"");
				F.DSubName=((resdata.Length!=cx)?System.Convert.ToString(resdata[cx++]):(string)"");
				F.DSum1=((resdata.Length!=cx)?System.Convert.ToInt16(resdata[cx++]):(Int16)0);
				F.DSum2=((resdata.Length!=cx)?System.Convert.ToInt16(resdata[cx++]):(Int16)0);
				F.CDep=((resdata.Length!=cx)?System.Convert.ToInt32(resdata[cx++]):(int)0);
				F.CCode=((resdata.Length!=cx)?System.Convert.ToInt32(resdata[cx++]):(int)0);
				F.CSub=((resdata.Length!=cx)?System.Convert.ToInt32(resdata[cx++]):(int)0);
				F.CSubCode=((resdata.Length!=cx)?System.Convert.ToInt32(resdata[cx++]):(int)0);
				F.CName=((resdata.Length!=cx)?System.Convert.ToString(resdata[cx++]):(string)"");
				F.CSubName=((resdata.Length!=cx)?System.Convert.ToString(resdata[cx++]):(string)"");
				F.CSum1=((resdata.Length!=cx)?System.Convert.ToInt16(resdata[cx++]):(Int16)0);
				F.CSum2=((resdata.Length!=cx)?System.Convert.ToInt16(resdata[cx++]):(Int16)0);
				// Kin is parsed as Int64, as are CustNo and CreditNo below, so their text may
				// exceed the Int32 range.
				F.Kin=((resdata.Length!=cx)?System.Convert.ToInt64(resdata[cx++]):(Int64)0);
				F.Remarks1=((resdata.Length!=cx)?System.Convert.ToString(resdata[cx++]):(string)"");
				F.Remarks2=((resdata.Length!=cx)?System.Convert.ToString(resdata[cx++]):(string)"");
				F.CustNo=((resdata.Length!=cx)?System.Convert.ToInt64(resdata[cx++]):(Int64)0);
				F.CreditShop=((resdata.Length!=cx)?System.Convert.ToInt16(resdata[cx++]):(Int16)0);
				F.CreditNo=((resdata.Length!=cx)?System.Convert.ToInt64(resdata[cx++]):(Int64)0);
				F.SendFlg=((resdata.Length!=cx)?System.Convert.ToInt16(resdata[cx++]):(Int16)0);
				F.TInvoice=((resdata.Length!=cx)?System.Convert.ToInt32(resdata[cx++]):(int)0);
				F.Goods=((resdata.Length!=cx)?System.Convert.ToInt16(resdata[cx++]):(Int16)0);
				F.Filler1=((resdata.Length!=cx)?System.Convert.ToInt32(resdata[cx++]):(int)0);
				F.Filler2=((resdata.Length!=cx)?System.Convert.ToInt32(resdata[cx++]):(int)0);
				F.FillerX1=((resdata.Length!=cx)?System.Convert.ToString(resdata[cx++]):(string)"");
				F.FillerX2=((resdata.Length!=cx)?System.Convert.ToString(resdata[cx++]):(string)"");
				F.CreateDate=((resdata.Length!=cx)?System.Convert.ToInt32(resdata[cx++]):(int)0);
				F.CreateTime=((resdata.Length!=cx)?System.Convert.ToInt32(resdata[cx++]):(int)0);
				F.CreateUser=((resdata.Length!=cx)?System.Convert.ToInt32(resdata[cx++]):(int)0);
				F.UpdateDate=((resdata.Length!=cx)?System.Convert.ToInt32(resdata[cx++]):(int)0);
				F.UpdateTime=((resdata.Length!=cx)?System.Convert.ToInt32(resdata[cx++]):(int)0);
				F.UpdateUser=((resdata.Length!=cx)?System.Convert.ToInt32(resdata[cx++]):(int)0);
				GetStatus=true;
			} catch (Exception e) {
				// cx in the log is one past the failing element, because the post-increment runs
				// before Convert is called; e.g. a bad SDate at element 2 logs Index=3.
				GetStatus = Bf.Errorlog(e,"Index="+cx.ToString());
				throw(e);
			}
			return	F;
		}

		///	<summary>
		///	フィールドデータの情報を文字列に変換する
		///	fields：フィールド定義
		///	</summary>
		public System.Text.StringBuilder FieldsToString( StructLSlipData fields ) {
			// Every field, including the last, is followed by Global.SplitChar, so the 44 values
			// produce 44 separators and the text ends with one.
			System.Text.StringBuilder response=new System.Text.StringBuilder("");
			try {
				response.Append(fields.Recid.ToString()+Global.SplitChar);
				response.Append(fields.Company.ToString()+Global.SplitChar);
				response.Append(fields.SDate.ToString()+Global.SplitChar);
				response.Append(fields.Invoice.ToString()+Global.SplitChar);
				response.Append(fields.Invoice2.ToString()+Global.SplitChar);
				response.Append(fields.IDate.ToString()+Global.SplitChar);
				response.Append(fields.SShop.ToString()+Global.SplitChar);
				response.Append(fields.SAttr.ToString()+Global.SplitChar);
				response.Append(fields.SKbn.ToString()+Global.SplitChar);
				response.Append(fields.DDep.ToString()+Global.SplitChar);
				response.Append(fields.DCode.ToString()+Global.SplitChar);
				response.Append(fields.DSub.ToString()+Global.SplitChar);
				response.Append(fields.DSubCode.ToString()+Global.SplitChar);
				// Strings are appended as they are: a null string adds nothing, and a string
				// containing the separator shifts every later field when the text is split again.
				response.Append(fields.DName+Global.SplitChar);
				response.Append(fields.DSubName+Global.SplitChar);
				response.Append(fields.DSum1.ToString()+Global.SplitChar);
				response.Append(fields.DSum2.ToString()+Global.SplitChar);
				response.Append(fields.CDep.ToString()+Global.SplitChar);
				response.Append(fields.CCode.ToString()+Global.SplitChar);
				response.Append(fields.CSub.ToString()+Global.SplitChar);
				response.Append(fields.CSubCode.ToString()+Global.SplitChar);
				response.Append(fields.CName+Global.SplitChar);
				response.Append(fields.CSubName+Global.SplitChar);
				response.Append(fields.CSum1.ToString()+Global.SplitChar);
				response.Append(fields.CSum2.ToString()+Global.SplitChar);
				response.Append(fields.Kin.ToString()+Global.SplitChar);
				response.Append(fields.Remarks1+Global.SplitChar);
				response.Append(fields.Remarks2+Global.SplitChar);
				response.Append(fields.CustNo.ToString()+Global.SplitChar);
				response.Append(fields.CreditShop.ToString()+Global.SplitChar);
				response.Append(fields.CreditNo.ToString()+Global.SplitChar);
				response.Append(fields.SendFlg.ToString()+Global.SplitChar);
				response.Append(fields.TInvoice.ToString()+Global.SplitChar);
				response.Append(fields.Goods.ToString()+Global.SplitChar);
				response.Append(fields.Filler1.ToString()+Global.SplitChar);
				response.Append(fields.Filler2.ToString()+Global.SplitChar);
				response.Append(fields.FillerX1+Global.SplitChar);
				response.Append(fields.FillerX2+Global.SplitChar);
				response.Append(fields.CreateDate.ToString()+Global.SplitChar);
				response.Append(fields.CreateTime.ToString()+Global.SplitChar);
				response.Append(fields.CreateUser.ToString()+Global.SplitChar);
				response.Append(fields.UpdateDate.ToString()+Global.SplitChar);
				response.Append(fields.UpdateTime.ToString()+Global.SplitChar);
				response.Append(fields.UpdateUser.ToString()+Global.SplitChar);
				// Returns the builder rather than a string, so a caller can append further text
				// before converting it.
				return	response;
			} catch (Exception e) {
				GetStatus = Bf.Errorlog(e);
				throw(e);
			}
		}
		#endregion

		#region == 初期化 ==
		/// <summary>
		/// 一時エリアに初期値をセットする
		/// </summary>
		public bool StructInitialize (Int16 company,int sDate,int invoice,int invoice2)
		{
			// Unlike DataToStruct and StringToFields, which return a new struct, this writes
			// directly into the field F.
			try
			{
		//	レコードクラス (LSlipData) の初期化

			F.Recid = 0;									// [int16 / 元帳区分]
			// Only the four key columns take caller values; every other number becomes 0 and every
			// string becomes empty rather than null, so FieldsToString, Insert and Update later
			// see empty text.
			F.Company = company;							// [int16 / 会社コード]
			F.SDate = sDate;								// [int32 / 処理日]
			F.Invoice = invoice;							// [int32 / 元帳ＩＤ]
			F.Invoice2 = invoice2;							// [int32 / 行数]
			F.IDate = 0;									// [int32 / 起票日]
			F.SShop = 0;									// [int16 / 起票場所]
			F.SAttr = 0;									// [int16 / 起票者区分]
			F.SKbn = 0;										// [int16 / 元帳仕訳区分]
			F.DDep = 0;										// [int32 / 借方部門コード]
			F.DCode = 0;									// [int32 / 借方科目コード]
			F.DSub = 0;										// [int32 / 借方補助区分]
			F.DSubCode = 0;									// [int32 / 借方補助コード]
			F.DName = "";									// [string / 借方名称]
			F.DSubName = "";								// [string / 借方補助名称]
			F.DSum1 = 0;									// [int16 / 借方課税区分]
			F.DSum2 = 0;									// [int16 / 借方課税取引区分]
			F.CDep = 0;										// [int32 / 貸方部門コード]
			F.CCode = 0;									// [int32 / 貸方科目コード]
			F.CSub = 0;										// [int32 / 貸方補助区分]
			F.CSubCode = 0;									// [int32 / 貸方補助コード]
			F.CName = "";									// [string / 貸方名称]
			F.CSubName = "";								// [string / 貸方補助名称]
			F.CSum1 = 0;									// [int16 / 貸方課税区分]
			F.CSum2 = 0;									// [int16 / 貸方課税取引区分]
			F.Kin = 0;										// [int64 / 取引金額]
			F.Remarks1 = "";								// [string / 摘要]
			F.Remarks2 = "";								// [string / 摘要]
			F.CustNo = 0;									// [int64 / カスタマNo]
			F.CreditShop = 0;								// [int16 / クレジット店]
			F.CreditNo = 0;									// [int64 / クレジットNo]
			F.SendFlg = 0;									// [int16 / 送信済区分]
			F.TInvoice = 0;									// [int32 / 伝票番号]
			F.Goods = 0;									// [int16 / 商品発送区分]
			F.Filler1 = 0;									// [int32 / Filler]
			F.Filler2 = 0;									// [int32 / Filler]
			F.FillerX1 = "";								// [string / Filler]
			F.FillerX2 = "";								// [string / Filler]
			F.CreateDate = 0;								// [int32 / 資料作成日]
			F.CreateTime = 0;								// [int32 / 資料作成時]
			F.CreateUser = 0;								// [int32 / 資料作成者]
			F.UpdateDate = 0;								// [int32 / 資料更新日]
			F.UpdateTime = 0;								// [int32 / 資料更新時]
			F.UpdateUser = 0;								// [int32 / 資料更新者]
				// Get passes this false back when no row matched, so changing it changes how
				// callers tell a loaded record from a newly seeded one.
				GetStatus = false;	// この行を消さないように！
			} catch (Exception e) {
				GetStatus = Bf.Errorlog(e);
				throw(e);
			}
			return	GetStatus;
		}
		#endregion

		#region == 操作 ==
		///	<summary>
		///	SQL 文字列リテラル用に引用符をエスケープする
		///	</summary>
		private static string SqlText(string value)
		{
			// Doubles each single quote so the value can sit inside a quoted SQL literal; e.g.
			// it's becomes it''s. Null turns into an empty literal.
			return (value==null) ? "" : value.Replace("'","''");
		}
		///	<summary>
		///	データレコードを挿入する
		///	data	：データオブジェクト
		///	fields	：フィールド定義
		///	</summary>
		public bool Insert (BData data, StructLSlipData fields) {
			// Declared outside the try so the catch can log whatever SQL text was built before the
			// failure.
			StringBuilder strSql=new StringBuilder("");
			try
			{
				// No column list is given, so the 44 values are matched to the table's columns by
				// position and must stay in the table's column order.
				strSql.Append("Insert into " + tableName + " Values (");
				// Numeric fields are written unquoted with their ToString text.
				strSql.Append(" "+fields.Recid.ToString());
				strSql.Append(","+fields.Company.ToString());
				strSql.Append(","+fields.SDate.ToString());
				strSql.Append(","+fields.Invoice.ToString());
				strSql.Append(","+fields.Invoice2.ToString());
				strSql.Append(","+fields.IDate.ToString());
				strSql.Append(","+fields.SShop.ToString());
				strSql.Append(","+fields.SAttr.ToString());
				strSql.Append(","+fields.SKbn.ToString());
				strSql.Append(","+fields.DDep.ToString());
				strSql.Append(","+fields.DCode.ToString());
				strSql.Append(","+fields.DSub.ToString());
				strSql.Append(","+fields.DSubCode.ToString());
				// String fields are escaped by SqlText and then wrapped in single quotes.
				strSql.Append(",'"+SqlText(fields.DName)+"'");
				strSql.Append(",'"+SqlText(fields.DSubName)+"'");
				strSql.Append(","+fields.DSum1.ToString());
				strSql.Append(","+fields.DSum2.ToString());
				strSql.Append(","+fields.CDep.ToString());
				strSql.Append(","+fields.CCode.ToString());
				strSql.Append(","+fields.CSub.ToString());
				strSql.Append(","+fields.CSubCode.ToString());
				strSql.Append(",'"+SqlText(fields.CName)+"'");
				strSql.Append(",'"+SqlText(fields.CSubName)+"'");
				strSql.Append(","+fields.CSum1.ToString());
				strSql.Append(","+fields.CSum2.ToString());
				strSql.Append(","+fields.Kin.ToString());
				strSql.Append(",'"+SqlText(fields.Remarks1)+"'");
				strSql.Append(",'"+SqlText(fields.Remarks2)+"'");
				strSql.Append(","+fields.CustNo.ToString());
				strSql.Append(","+fields.CreditShop.ToString());
				strSql.Append(","+fields.CreditNo.ToString());
				strSql.Append(","+fields.SendFlg.ToString());
				strSql.Append(","+fields.TInvoice.ToString());
				strSql.Append(","+fields.Goods.ToString());
				strSql.Append(","+fields.Filler1.ToString());
				strSql.Append(","+fields.Filler2.ToString());
				strSql.Append(",'"+SqlText(fields.FillerX1)+"'");
				strSql.Append(",'"+SqlText(fields.FillerX2)+"'");
				strSql.Append(","+fields.CreateDate.ToString());
				strSql.Append(","+fields.CreateTime.ToString());
				strSql.Append(","+fields.CreateUser.ToString());
				strSql.Append(","+fields.UpdateDate.ToString());
				strSql.Append(","+fields.UpdateTime.ToString());
				strSql.Append(","+fields.UpdateUser.ToString());
				strSql.Append(")");

				// Returns the result BData.Execute reports; the number of affected rows is not
				// checked here.
				return data.Execute(strSql.ToString());
			} catch (Exception e) {
				// Logs the SQL text built so far; concatenating the StringBuilder uses its
				// ToString.
				GetStatus = Bf.Errorlog(e,"SQL=" + strSql);
				throw(e);
			}
		}
		///	<summary>
		///	データレコードを更新する
		///	data	：データオブジェクト
		///	fields	：フィールド定義
		///	</summary>
		public bool Update (BData data, StructLSlipData fields) {
			StringBuilder strSql=new StringBuilder("");
			try
			{
				// Every column is assigned, the key columns included, each qualified with the
				// table name.
				strSql.Append("Update " + tableName + " Set");
				strSql.Append(" "+tableName+".Recid="+fields.Recid.ToString());
				strSql.Append(","+tableName+".Company="+fields.Company.ToString());
				strSql.Append(","+tableName+".SDate="+fields.SDate.ToString());
				strSql.Append(","+tableName+".Invoice="+fields.Invoice.ToString());
				strSql.Append(","+tableName+".Invoice2="+fields.Invoice2.ToString());
				strSql.Append(","+tableName+".IDate="+fields.IDate.ToString());
				strSql.Append(","+tableName+".SShop="+fields.SShop.ToString());
				strSql.Append(","+tableName+".SAttr="+fields.SAttr.ToString());
				strSql.Append(","+tableName+".SKbn="+fields.SKbn.ToString());
				strSql.Append(","+tableName+".DDep="+fields.DDep.ToString());
				strSql.Append(","+tableName+".DCode="+fields.DCode.ToString());
				strSql.Append(","+tableName+".DSub="+fields.DSub.ToString());
				strSql.Append(","+tableName+".DSubCode="+fields.DSubCode.ToString());
				strSql.Append(","+tableName+".DName='"+SqlText(fields.DName)+"'");
				strSql.Append(","+tableName+".DSubName='"+SqlText(fields.DSubName)+"'");
				strSql.Append(","+tableName+".DSum1="+fields.DSum1.ToString());
				strSql.Append(","+tableName+".DSum2="+fields.DSum2.ToString());
				strSql.Append(","+tableName+".CDep="+fields.CDep.ToString());
				strSql.Append(","+tableName+".CCode="+fields.CCode.ToString());
				strSql.Append(","+tableName+".CSub="+fields.CSub.ToString());
				strSql.Append(","+tableName+".CSubCode="+fields.CSubCode.ToString());
				strSql.Append(","+tableName+".CName='"+SqlText(fields.CName)+"'");
				strSql.Append(","+tableName+".CSubName='"+SqlText(fields.CSubName)+"'");
				strSql.Append(","+tableName+".CSum1="+fields.CSum1.ToString());
				strSql.Append(","+tableName+".CSum2="+fields.CSum2.ToString());
				strSql.Append(","+tableName+".Kin="+fields.Kin.ToString());
				strSql.Append(","+tableName+".Remarks1='"+SqlText(fields.Remarks1)+"'");
				strSql.Append(","+tableName+".Remarks2='"+SqlText(fields.Remarks2)+"'");
				strSql.Append(","+tableName+".CustNo="+fields.CustNo.ToString());
				strSql.Append(","+tableName+".CreditShop="+fields.CreditShop.ToString());
				strSql.Append(","+tableName+".CreditNo="+fields.CreditNo.ToString());
				strSql.Append(","+tableName+".SendFlg="+fields.SendFlg.ToString());
				strSql.Append(","+tableName+".TInvoice="+fields.TInvoice.ToString());
				strSql.Append(","+tableName+".Goods="+fields.Goods.ToString());
				strSql.Append(","+tableName+".Filler1="+fields.Filler1.ToString());
				strSql.Append(","+tableName+".Filler2="+fields.Filler2.ToString());
				strSql.Append(","+tableName+".FillerX1='"+SqlText(fields.FillerX1)+"'");
				strSql.Append(","+tableName+".FillerX2='"+SqlText(fields.FillerX2)+"'");
				strSql.Append(","+tableName+".CreateDate="+fields.CreateDate.ToString());
				strSql.Append(","+tableName+".CreateTime="+fields.CreateTime.ToString());
				strSql.Append(","+tableName+".CreateUser="+fields.CreateUser.ToString());
				strSql.Append(","+tableName+".UpdateDate="+fields.UpdateDate.ToString());
				strSql.Append(","+tableName+".UpdateTime="+fields.UpdateTime.ToString());
				strSql.Append(","+tableName+".UpdateUser="+fields.UpdateUser.ToString());
				// The Where clause takes its key from the same struct, so the key columns are
				// rewritten with their own values; a struct whose key was changed targets the row
				// holding the new key, not the old one.
				strSql.Append(" Where "+tableName+".Company=" + fields.Company);
				strSql.Append("   And "+tableName+".SDate=" + fields.SDate);
				strSql.Append("   And "+tableName+".Invoice=" + fields.Invoice);
				strSql.Append("   And "+tableName+".Invoice2=" + fields.Invoice2);

				// Passes on the result of Execute.
				if(data.Execute(strSql.ToString()))
					return true;
				else
					return false;
			} catch (Exception e) {
				// Unlike the other catch blocks, this one leaves GetStatus unchanged.
				Bf.Errorlog(e,"SQL=" + strSql);
				throw(e);
			}
		}
		///	<summary>
		///	データレコードを削除する
		///	data	：データオブジェクト
		///	fields	：フィールド定義
		///	</summary>
		public bool Delete (BData data, StructLSlipData fields,int mode) {
			StringBuilder strSql=new StringBuilder("");
			try
			{
				strSql.Append("Delete From " + tableName + " ");
				// Mode 0 limits the delete to the row with this key; any other mode appends no
				// Where clause, so the statement applies to every row of the table and fields is
				// not read.
				if ( mode == 0 )	{
					strSql.Append(" Where "+tableName+".Company=" + fields.Company);
					strSql.Append("   And "+tableName+".SDate=" + fields.SDate);
					strSql.Append("   And "+tableName+".Invoice=" + fields.Invoice);
					strSql.Append("   And "+tableName+".Invoice2=" + fields.Invoice2);
				}
				if(data.Execute(strSql.ToString()))
					return true;
				else
					return false;
			} catch (Exception e) {
				// Logs without the SQL text, unlike Insert and Update.
				GetStatus = Bf.Errorlog(e);
				throw(e);
			}
		}
		#endregion

		#region == レコード定義 ==
		/// <summary>
		/// A value type holding one record in 44 public fields, in the order used by every read,
		/// write and string conversion above; a default instance leaves the strings null until
		/// StructInitialize replaces them with empty text.
		/// </summary>
		public struct StructLSlipData {		// 売掛帳

			/// <summary>
			/// 内容説明：元帳区分
			/// </summary>
			public Int16 Recid;

			/// <summary>
			/// 内容説明：会社コード
			/// </summary>
			public Int16 Company;

			/// <summary>
			/// 内容説明：処理日
			/// </summary>
			public int SDate;

			/// <summary>
			/// 内容説明：元帳ＩＤ
			/// </summary>
			public int Invoice;

			/// <summary>
			/// 内容説明：行数
			/// </summary>
			public int Invoice2;

			/// <summary>
			/// 内容説明：起票日
			/// </summary>
			public int IDate;

			/// <summary>
			/// 内容説明：起票場所
			/// </summary>
			public Int16 SShop;

			/// <summary>
			/// 内容説明：起票者区分
			/// </summary>
			public Int16 SAttr;

			/// <summary>
			/// 内容説明：元帳仕訳区分
			/// </summary>
			public Int16 SKbn;

			/// <summary>
			/// 内容説明：借方部門コード
			/// </summary>
			public int DDep;

			/// <summary>
			/// 内容説明：借方科目コード
			/// </summary>
			public int DCode;

			/// <summary>
			/// 内容説明：借方補助区分
			/// </summary>
			public int DSub;

			/// <summary>
			/// 内容説明：借方補助コード
			/// </summary>
			public int DSubCode;

			/// <summary>
			/// 内容説明：借方名称
			/// </summary>
			public string DName;

			/// <summary>
			/// 内容説明：借方補助名称
			/// </summary>
			public string DSubName;

			/// <summary>
			/// 内容説明：借方課税区分
			/// </summary>
			public Int16 DSum1;

			/// <summary>
			/// 内容説明：借方課税取引区分
			/// </summary>
			public Int16 DSum2;

			/// <summary>
			/// 内容説明：貸方部門コード
			/// </summary>
			public int CDep;

			/// <summary>
			/// 内容説明：貸方科目コード
			/// </summary>
			public int CCode;

			/// <summary>
			/// 内容説明：貸方補助区分
			/// </summary>
			public int CSub;

			/// <summary>
			/// 内容説明：貸方補助コード
			/// </summary>
			public int CSubCode;

			/// <summary>
			/// 内容説明：貸方名称
			/// </summary>
			public string CName;

			/// <summary>
			/// 内容説明：貸方補助名称
			/// </summary>
			public string CSubName;

			/// <summary>
			/// 内容説明：貸方課税区分
			/// </summary>
			public Int16 CSum1;

			/// <summary>
			/// 内容説明：貸方課税取引区分
			/// </summary>
			public Int16 CSum2;

			/// <summary>
			/// 内容説明：取引金額
			/// </summary>
			public Int64 Kin;

			/// <summary>
			/// 内容説明：摘要
			/// </summary>
			public string Remarks1;

			/// <summary>
			/// 内容説明：摘要
			/// </summary>
			public string Remarks2;

			/// <summary>
			/// 内容説明：カスタマNo
			/// </summary>
			public Int64 CustNo;

			/// <summary>
			/// 内容説明：クレジット店
			/// </summary>
			public Int16 CreditShop;

			/// <summary>
			/// 内容説明：クレジットNo
			/// </summary>
			public Int64 CreditNo;

			/// <summary>
			/// 内容説明：送信済区分
			/// </summary>
			public Int16 SendFlg;

			/// <summary>
			/// 内容説明：伝票番号
			/// </summary>
			public int TInvoice;

			/// <summary>
			/// 内容説明：商品発送区分
			/// </summary>
			public Int16 Goods;

			/// <summary>
			/// 内容説明：Filler
			/// </summary>
			public int Filler1;

			/// <summary>
			/// 内容説明：Filler
			/// </summary>
			public int Filler2;

			/// <summary>
			/// 内容説明：Filler
			/// </summary>
			public string FillerX1;

			/// <summary>
			/// 内容説明：Filler
			/// </summary>
			public string FillerX2;

			/// <summary>
			/// 内容説明：資料作成日
			/// </summary>
			public int CreateDate;

			/// <summary>
			/// 内容説明：資料作成時
			/// </summary>
			public int CreateTime;

			/// <summary>
			/// 内容説明：資料作成者
			/// </summary>
			public int CreateUser;

			/// <summary>
			/// 内容説明：資料更新日
			/// </summary>
			public int UpdateDate;

			/// <summary>
			/// 内容説明：資料更新時
			/// </summary>
			public int UpdateTime;

			/// <summary>
			/// 内容説明：資料更新者
			/// </summary>
			public int UpdateUser;

		}
		#endregion

	}
}
