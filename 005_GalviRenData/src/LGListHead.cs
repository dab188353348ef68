/*
 * Maps rows of the LGListHead table to a fixed-layout struct and back: it reads rows by Company,
 * Goods and Attr, builds Insert, Update and Delete SQL text, and converts the struct to and from a
 * delimited string. The current record lives in the instance field F, which Get, GetArray,
 * StructInitialize and StringToFields overwrite and FieldsToString() reads. Load can copy the
 * whole table into a static array shared by every instance. Once it finishes, the three-key Get
 * that opens its own connection answers from that array instead of the database. A lookup that
 * finds nothing leaves F reset to defaults carrying the requested keys and returns false.
 */
#region Using Directives

using GalviRen.Common;

using System;
using System.Text;

using System.Collections;
#endregion

namespace GalviRen.Data
{
  /// <summary>
  /// 商品リスト一覧表データクラス
  /// </summary>
  public class LGListHead
  {
    /// <summary>
    /// Shared by all instances. It is true only after Load has filled ArrayList completely, and it
    /// switches the Get overload without a BData argument over to the in-memory search.
    /// </summary>
    public static bool ArrayUsing = false;
    /// <summary>
    /// Number of filled entries in ArrayList. GetArray scans only indexes below this, and Load uses
    /// it as the write position while filling.
    /// </summary>
    public static int ArrayIndex = 0;
    /// <summary>
    /// Table copy built by Load, sized from a Count(*) query and filled in Company, Goods, Attr
    /// order.
    /// </summary>
    public static StructLGListHead[] ArrayList;

    /// <summary>
    /// Current record of this instance. Get, GetArray, StructInitialize and StringToFields replace
    /// it, and FieldsToString() serializes it.
    /// </summary>
    public StructLGListHead F = new StructLGListHead();

    /// <summary>
    /// One LGListHead row. The field order is the column order that DataToStruct reads, that
    /// InsertSQL writes positionally, and that FieldsToString and StringToFields use for the
    /// delimited text, so a new column must be added at the same place in all of them.
    /// </summary>
    public struct StructLGListHead
    {
      public System.Int16 Recid;
      public System.Int16 Company;
      public System.Int16 Goods;
      public System.Int16 Attr;
      public System.String ListName;
      public System.String ListLang1;
      public System.String ListLang2;
      public System.String ListLang3;
      public System.String ListLang4;
      public System.Int16 SeqNo;
      public System.Int16 LimitMode;
      public System.Int32 LimitCode;
      public System.Int32 LimitCount;
      public System.Int32 NowCount;
      public System.Int16 Discount;
      public System.Int16 DKbn;
      public System.Int16 DPercent;
      public System.Int64 DPrice;
      public System.Int64 DLine;
      public System.Int32 DFDate;
      public System.Int32 DTDate;
      public System.Int16 DLimitCheck;
      public System.Int32 DLimitCount;
      public System.Int32 DFreeBase;
      public System.Int16 DFreeMode;
      public System.Int32 DFree;
      public System.Int16 DFreeDiscount;
      public System.Int16 DFreePercent;
      public System.Int64 DFreePrice;
      public System.Int32 Filler1;
      public System.Int32 Filler2;
      public System.Int32 Filler3;
      public System.Int32 Filler4;
      public System.String DefaultGoods;
      public System.String FillerX2;
      public System.Int32 CreateDate;
      public System.Int32 CreateTime;
      public System.Int32 CreateUser;
      public System.Int32 UpdateDate;
      public System.Int32 UpdateTime;
      public System.Int32 UpdateUser;
    }

    #region "LGListHeadパブリック定義"

    /// <summary>
    /// Result of the last operation on this instance. It is true after a row was found or converted
    /// and false after StructInitialize; several catch blocks also assign the value returned by
    /// Bf.Errorlog.
    /// </summary>
    public bool GetStatus = false;			//get の ステータス

    #endregion

    //コンストラクタ
    public LGListHead()
    {
    }


    #region "メソッド"

    /// <summary>
    /// 指定したレコードを抽出し、フィールド部に取り込みます
    /// </summary>
    public bool Get(BData data, System.Int16 company, System.Int16 goods, System.Int16 attr)
    {
      try
      {
        string S;
        // Key values are numeric and are concatenated directly into the SQL text, and Recid=0
        // limits the match to rows whose Recid is zero. Example: company 1, goods 20, attr 3 gives
        // Where Company=1 And Goods=20 And Attr=3 And Recid=0.
        S = "Select * From LGListHead Where"
          + " Company=" + company
          + " And Goods=" + goods
          + " And Attr=" + attr
          + " And Recid=0"
          ;
        data.ExecuteReader(S);
        // Only the first returned row is used.
        if (data.Read())
        {
          F = DataToStruct(data);
          GetStatus = true;
        }
        else
        {
          // With no row, F is reset to defaults carrying the requested keys, so callers still see
          // Company, Goods and Attr, and the method reports false.
          GetStatus = StructInitialize(company, goods, attr);
          GetStatus = false;
        }
      }
      catch (Exception e)
      {
        // The error is logged and rethrown, so the caller sees the exception while the finally
        // block still closes the reader.
        GetStatus = Bf.Errorlog(e);
        throw e;
      }
      finally
      {
        // The reader is closed whether the read succeeded or threw. The connection itself stays
        // open for the caller that owns data.
        data.dr.Close();
      }
      return GetStatus;
    }

    /// <summary>
    /// Select with Primary-key without transaction
    /// </summary>
    /// <param name="company"></param>
    /// <param name="goods"></param>
    public bool Get(System.Int16 company, System.Int16 goods, System.Int16 attr)
    {
      try
      {
        // After Load has completed, lookups come from the shared array and do not query the
        // database.
        if (ArrayUsing)
          return GetArray(company, goods, attr);

        // Opens its own BData for this single read and closes it afterwards, so no transaction of
        // a caller is involved.
        BData data = new BData();
        bool rtn = Get(data, company, goods, attr);
        data.Close();
        return rtn;
      }
      catch (Exception e)
      {
        GetStatus = Bf.Errorlog(e);
        throw e;
      }
    }

    /// <summary>
    /// Linear search of the first ArrayIndex entries of ArrayList for an exact Company, Goods and
    /// Attr match. The first match is copied into F and true is returned. Unlike the database Get,
    /// it does not filter on Recid. With no match, F is reset by StructInitialize and false is
    /// returned.
    /// </summary>
    public bool GetArray(System.Int16 company, System.Int16 goods, System.Int16 attr)
    {
      try
      {
        GetStatus = true;
        for (int cx = 0; cx < ArrayIndex; cx++)
        {
          if (ArrayList[cx].Company == company && ArrayList[cx].Goods == goods && ArrayList[cx].Attr == attr)
          {
            F = ArrayList[cx];
            return GetStatus = true;
          }
        }
        GetStatus = StructInitialize(company, goods, attr);
      }
      catch (Exception e)
      {
        GetStatus = Bf.Errorlog(e);
        throw e;
      }
      return GetStatus;
    }

    /// <summary>
    /// Load to Memory
    /// </summary>
    public bool Load()
    {
      // Loads the whole table into the shared static array in two passes on one BData: a Count(*)
      // to size the array, then a full ordered Select to fill it.
      BData data = new BData();
      int IdxCount = 0;
      try
      {
        Bf.Putfile(Bf.EventType.PG, "Memory Loading Start.(LGListHead)");
        data.ExecuteReader("Select Count(*) From LGListHead");
        if (data.Read())
          IdxCount = data.ToInt32(0);
        data.Close();

        // An empty table leaves ArrayUsing and the array as they were and returns false.
        if (IdxCount == 0)
          return false;

        // ArrayUsing is cleared before filling, so while the array is partly written, Get goes to
        // the database instead of searching incomplete data.
        ArrayList = new StructLGListHead[IdxCount];
        ArrayUsing = false;
        ArrayIndex = 0;
        string SQL = "Select * From LGListHead Order by Company, Goods, Attr";
        data.ExecuteReader(SQL);
        while (data.Read())
        {
          // Each row is written at ArrayIndex, which then points at the next free slot. If the
          // table holds more rows than the earlier count, writing past the array end raises an
          // exception, handled below as an abnormal load.
          ArrayList[ArrayIndex] = DataToStruct(data);
          ArrayIndex++;
        }
        // Set only after every row is in place. An exception before this point leaves ArrayUsing
        // false.
        ArrayUsing = true;
        Bf.Putfile(Bf.EventType.PG, "Memory Loading Normal Terminated.(LGListHead Count=" + ArrayIndex.ToString() + ")");
      }
      catch (Exception e)
      {
        Bf.Errorlog(e);
        Bf.Putfile(Bf.EventType.ER, "Memory Loading Abnormal Terminated.(LGListHead)");
        GetStatus = false;
      }
      finally
      {
        data.Close();
      }
      // After a load that converted rows, this is the true left by DataToStruct. After an
      // exception it is false.
      return GetStatus;
    }

    /// <summary>
    /// BDataをFieldsに変換
    /// </summary>
    public StructLGListHead DataToStruct(BData data)
    {
      // Starts reading at column 0 of the current row.
      int	cx = 0;
      return DataToStruct(data, ref cx);
    }

    /// <summary>
    /// BDataをFieldsに変換
    /// </summary>
    public StructLGListHead DataToStruct(BData data, ref int cx)
    {
      // The current reader row is read column by column. Each data.To... call receives cx by
      // reference, and the catch block uses cx with data.dr.GetName to name the failing column, so
      // the reads must stay in the table's column order.
      StructLGListHead S = new StructLGListHead();

      try
      {
        S.Recid = data.ToInt16(ref cx);
        S.Company = data.ToInt16(ref cx);
        S.Goods = data.ToInt16(ref cx);
        S.Attr = data.ToInt16(ref cx);
        S.ListName = data.ToString(ref cx);
        S.ListLang1 = data.ToString(ref cx);
        S.ListLang2 = data.ToString(ref cx);
        S.ListLang3 = data.ToString(ref cx);
        S.ListLang4 = data.ToString(ref cx);
        S.SeqNo = data.ToInt16(ref cx);
        S.LimitMode = data.ToInt16(ref cx);
        S.LimitCode = data.ToInt16(ref cx);
        S.LimitCount = data.ToInt32(ref cx);
        S.NowCount = data.ToInt32(ref cx);
        S.Discount = data.ToInt16(ref cx);
        S.DKbn = data.ToInt16(ref cx);
        S.DPercent = data.ToInt16(ref cx);
        S.DPrice = data.ToInt64(ref cx);
        S.DLine = data.ToInt64(ref cx);
        S.DFDate = data.ToInt32(ref cx);
        S.DTDate = data.ToInt32(ref cx);
        S.DLimitCheck = data.ToInt16(ref cx);
        S.DLimitCount = data.ToInt32(ref cx);
        S.DFreeBase = data.ToInt32(ref cx);
        S.DFreeMode = data.ToInt16(ref cx);
        S.DFree = data.ToInt32(ref cx);
        S.DFreeDiscount = data.ToInt16(ref cx);
        S.DFreePercent = data.ToInt16(ref cx);
        S.DFreePrice = data.ToInt64(ref cx);
        S.Filler1 = data.ToInt32(ref cx);
        S.Filler2 = data.ToInt32(ref cx);
        S.Filler3 = data.ToInt32(ref cx);
        S.Filler4 = data.ToInt32(ref cx);
        S.DefaultGoods = data.ToString(ref cx);
        S.FillerX2 = data.ToString(ref cx);
        S.CreateDate = data.ToInt32(ref cx);
        S.CreateTime = data.ToInt32(ref cx);
        S.CreateUser = data.ToInt32(ref cx);
        S.UpdateDate = data.ToInt32(ref cx);
        S.UpdateTime = data.ToInt32(ref cx);
        S.UpdateUser = data.ToInt32(ref cx);
        // Marks a successful conversion, which Load relies on for its return value.
        GetStatus = true;
      }
      catch (Exception e)
      {
        GetStatus = Bf.Errorlog(e, "Data Fields=" + data.dr.GetName(cx) + ".Index=" + cx);
        throw e;
      }
      return S;
    }

    /// <summary>
    /// リクエストをFieldsに変換
    /// </summary>
    public StructLGListHead StringToFields(string response)
    {
      // Parsing starts at the first delimited element.
      int strCount = 0;

      try
      {
        return StringToFields(response, ref strCount);
      }
      catch (Exception e)
      {
        throw e;
      }
    }

    /// <summary>
    /// リクエストをFieldsに変換
    /// </summary>
    public StructLGListHead StringToFields(string response, ref int cx)
    {
      try
      {
        // The whole string is split on tab at every call, and cx selects where reading starts. A
        // caller can therefore skip leading elements, and on return cx holds the index after the
        // last element consumed.
        string[] S = response.Split('\t');
        // Each field takes the next element while any remain. Once cx reaches the element count,
        // the remaining fields become 0 or empty. Example: the four elements 0, 1, 20 and 3 fill
        // Recid 0, Company 1, Goods 20 and Attr 3 and leave every later field at its default. A
        // non-numeric element in a numeric position makes Convert throw.
        F.Recid = (S.Length != cx) ? System.Convert.ToInt16(S[cx++]) : (short)0;
        F.Company = (S.Length != cx) ? System.Convert.ToInt16(S[cx++]) : (short)0;
        F.Goods = (S.Length != cx) ? System.Convert.ToInt16(S[cx++]) : (short)0;
        F.Attr = (S.Length != cx) ? System.Convert.ToInt16(S[cx++]) : (short)0;
        F.ListName = (S.Length != cx) ? System.Convert.ToString(S[cx++]) : "";
        F.ListLang1 = (S.Length != cx) ? System.Convert.ToString(S[cx++]) : "";
        F.ListLang2 = (S.Length != cx) ? System.Convert.ToString(S[cx++]) : "";
        F.ListLang3 = (S.Length != cx) ? System.Convert.ToString(S[cx++]) : "";
        F.ListLang4 = (S.Length != cx) ? System.Convert.ToString(S[cx++]) : "";
        F.SeqNo = (S.Length != cx) ? System.Convert.ToInt16(S[cx++]) : (short)0;
        F.LimitMode = (S.Length != cx) ? System.Convert.ToInt16(S[cx++]) : (short)0;
        F.LimitCode = (S.Length != cx) ? System.Convert.ToInt16(S[cx++]) : (int)0;
        F.LimitCount = (S.Length != cx) ? System.Convert.ToInt32(S[cx++]) : (int)0;
        F.NowCount = (S.Length != cx) ? System.Convert.ToInt32(S[cx++]) : (int)0;
        F.Discount = (S.Length != cx) ? System.Convert.ToInt16(S[cx++]) : (short)0;
        F.DKbn = (S.Length != cx) ? System.Convert.ToInt16(S[cx++]) : (short)0;
        F.DPercent = (S.Length != cx) ? System.Convert.ToInt16(S[cx++]) : (short)0;
        F.DPrice = (S.Length != cx) ? System.Convert.ToInt64(S[cx++]) : (long)0;
        F.DLine = (S.Length != cx) ? System.Convert.ToInt64(S[cx++]) : (long)0;
        F.DFDate = (S.Length != cx) ? System.Convert.ToInt32(S[cx++]) : (int)0;
        F.DTDate = (S.Length != cx) ? System.Convert.ToInt32(S[cx++]) : (int)0;
        F.DLimitCheck = (S.Length != cx) ? System.Convert.ToInt16(S[cx++]) : (short)0;
        F.DLimitCount = (S.Length != cx) ? System.Convert.ToInt32(S[cx++]) : (int)0;
        F.DFreeBase = (S.Length != cx) ? System.Convert.ToInt32(S[cx++]) : (int)0;
        F.DFreeMode = (S.Length != cx) ? System.Convert.ToInt16(S[cx++]) : (short)0;
        F.DFree = (S.Length != cx) ? System.Convert.ToInt32(S[cx++]) : (int)0;
        F.DFreeDiscount = (S.Length != cx) ? System.Convert.ToInt16(S[cx++]) : (short)0;
        F.DFreePercent = (S.Length != cx) ? System.Convert.ToInt16(S[cx++]) : (short)0;
        F.DFreePrice = (S.Length != cx) ? System.Convert.ToInt64(S[cx++]) : (long)0;
        F.Filler1 = (S.Length != cx) ? System.Convert.ToInt32(S[cx++]) : (int)0;
        F.Filler2 = (S.Length != cx) ? System.Convert.ToInt32(S[cx++]) : (int)0;
        F.Filler3 = (S.Length != cx) ? System.Convert.ToInt32(S[cx++]) : (int)0;
        F.Filler4 = (S.Length != cx) ? System.Convert.ToInt32(S[cx++]) : (int)0;
        F.DefaultGoods = (S.Length != cx) ? System.Convert.ToString(S[cx++]) : "";
        F.FillerX2 = (S.Length != cx) ? System.Convert.ToString(S[cx++]) : "";
        F.CreateDate = (S.Length != cx) ? System.Convert.ToInt32(S[cx++]) : (int)0;
        F.CreateTime = (S.Length != cx) ? System.Convert.ToInt32(S[cx++]) : (int)0;
        F.CreateUser = (S.Length != cx) ? System.Convert.ToInt32(S[cx++]) : (int)0;
        F.UpdateDate = (S.Length != cx) ? System.Convert.ToInt32(S[cx++]) : (int)0;
        F.UpdateTime = (S.Length != cx) ? System.Convert.ToInt32(S[cx++]) : (int)0;
        F.UpdateUser = (S.Length != cx) ? System.Convert.ToInt32(S[cx++]) : (int)0;
      }
      catch (Exception e)
      {
        GetStatus = Bf.Errorlog(e, "Index=" + cx);
        throw e;
      }
      // The parsed values are written into F as well as returned.
      return F;
    }

    /// <summary>
    /// Structの値をStringに変換
    /// </summary>
    public System.Text.StringBuilder FieldsToString()
    {
      try
      {
        // Serializes the current record F.
        return FieldsToString(F);
      }
      catch (Exception e)
      {
        throw e;
      }
    }

    /// <summary>
    ///	fields=文字列レスポンスを返す .
    /// </summary>
    public System.Text.StringBuilder FieldsToString(StructLGListHead fields)
    {

      // Writes every field in struct order, each followed by Global.SplitChar, including the last,
      // so the text ends with a separator. A null string field contributes only its separator.
      System.Text.StringBuilder SB = new System.Text.StringBuilder("");
      try
      {
        SB.Append(fields.Recid.ToString() + Global.SplitChar);
        SB.Append(fields.Company.ToString() + Global.SplitChar);
        SB.Append(fields.Goods.ToString() + Global.SplitChar);
        SB.Append(fields.Attr.ToString() + Global.SplitChar);
        SB.Append(fields.ListName + Global.SplitChar);
        SB.Append(fields.ListLang1 + Global.SplitChar);
        SB.Append(fields.ListLang2 + Global.SplitChar);
        SB.Append(fields.ListLang3 + Global.SplitChar);
        SB.Append(fields.ListLang4 + Global.SplitChar);
        SB.Append(fields.SeqNo.ToString() + Global.SplitChar);
        SB.Append(fields.LimitMode.ToString() + Global.SplitChar);
        SB.Append(fields.LimitCode.ToString() + Global.SplitChar);
        SB.Append(fields.LimitCount.ToString() + Global.SplitChar);
        SB.Append(fields.NowCount.ToString() + Global.SplitChar);
        SB.Append(fields.Discount.ToString() + Global.SplitChar);
        SB.Append(fields.DKbn.ToString() + Global.SplitChar);
        SB.Append(fields.DPercent.ToString() + Global.SplitChar);
        SB.Append(fields.DPrice.ToString() + Global.SplitChar);
        SB.Append(fields.DLine.ToString() + Global.SplitChar);
        SB.Append(fields.DFDate.ToString() + Global.SplitChar);
        SB.Append(fields.DTDate.ToString() + Global.SplitChar);
        SB.Append(fields.DLimitCheck.ToString() + Global.SplitChar);
        SB.Append(fields.DLimitCount.ToString() + Global.SplitChar);
        SB.Append(fields.DFreeBase.ToString() + Global.SplitChar);
        SB.Append(fields.DFreeMode.ToString() + Global.SplitChar);
        SB.Append(fields.DFree.ToString() + Global.SplitChar);
        SB.Append(fields.DFreeDiscount.ToString() + Global.SplitChar);
        SB.Append(fields.DFreePercent.ToString() + Global.SplitChar);
        SB.Append(fields.DFreePrice.ToString() + Global.SplitChar);
        SB.Append(fields.Filler1.ToString() + Global.SplitChar);
        SB.Append(fields.Filler2.ToString() + Global.SplitChar);
        SB.Append(fields.Filler3.ToString() + Global.SplitChar);
        SB.Append(fields.Filler4.ToString() + Global.SplitChar);
        SB.Append(fields.DefaultGoods + Global.SplitChar);
        SB.Append(fields.FillerX2 + Global.SplitChar);
        SB.Append(fields.CreateDate.ToString() + Global.SplitChar);
        SB.Append(fields.CreateTime.ToString() + Global.SplitChar);
        SB.Append(fields.CreateUser.ToString() + Global.SplitChar);
        SB.Append(fields.UpdateDate.ToString() + Global.SplitChar);
        SB.Append(fields.UpdateTime.ToString() + Global.SplitChar);
        SB.Append(fields.UpdateUser.ToString() + Global.SplitChar);
        return SB;
      }
      catch (Exception e)
      {
        GetStatus = Bf.Errorlog(e);
        throw e;
      }
    }

    /// <summary>
    ///	Initialize .
    /// </summary>
    public bool StructInitialize(System.Int16 company, System.Int16 goods, System.Int16 attr)
    {
      try
      {
        // Clears every field to 0 or empty while keeping the requested Company, Goods and Attr.
        F.Recid = 0;
        F.Company = company;
        F.Goods = goods;
        F.Attr = attr;
        F.ListName = "";
        F.ListLang1 = "";
        F.ListLang2 = "";
        F.ListLang3 = "";
        F.ListLang4 = "";
        // SeqNo starts equal to attr rather than 0.
        F.SeqNo = attr;
        F.LimitMode = 0;
        F.LimitCode = 0;
        F.LimitCount = 0;
        F.NowCount = 0;
        F.Discount = 0;
        F.DKbn = 0;
        F.DPercent = 0;
        F.DPrice = 0;
        F.DLine = 0;
        F.DFDate = 0;
        F.DTDate = 0;
        F.DLimitCheck = 0;
        F.DLimitCount = 0;
        F.DFreeBase = 0;
        F.DFreeMode = 0;
        F.DFree = 0;
        F.DFreeDiscount = 0;
        F.DFreePercent = 0;
        F.DFreePrice = 0;
        F.Filler1 = 0;
        F.Filler2 = 0;
        F.Filler3 = 0;
        F.Filler4 = 0;
        F.DefaultGoods = "";
        F.FillerX2 = "";
        F.CreateDate = 0;
        F.CreateTime = 0;
        F.CreateUser = 0;
        F.UpdateDate = 0;
        F.UpdateTime = 0;
        F.UpdateUser = 0;
        // Always reports false, which Get and GetArray pass on as the not-found result.
        return GetStatus = false;
      }
      catch (Exception e)
      {
        GetStatus = Bf.Errorlog(e);
        throw e;
      }
    }

    /// <summary>
    /// Insert
    /// </summary>
    public bool Insert(BData data, StructLGListHead fields)
    {
      try
      {
        // Returns what data.Execute reports for the generated statement. The statement runs on the
        // caller's BData, so any transaction belongs to the caller.
        if (data.Execute(InsertSQL(fields).ToString()))
          return true;

        return false;
      }
      catch (Exception e)
      {
        GetStatus = Bf.Errorlog(e, "Insert");
        throw e;
      }
    }

    /// <summary>
    ///	SQL文字列リテラル用にシングルクォートをエスケープ .
    /// </summary>
    private static string Quote(string value)
    {
      // Doubles each single quote so the value can sit inside a quoted SQL literal, and turns null
      // into an empty string. Example: it's becomes it''s.
      return value == null ? "" : value.Replace("'", "''");
    }

    /// <summary>
    ///	Insert-SQl-Make .
    /// </summary>
    public System.Text.StringBuilder InsertSQL(StructLGListHead fields)
    {

      System.Text.StringBuilder SB = new System.Text.StringBuilder("");

      try
      {
        // No column list is given, so values must follow the table's column order exactly. Numbers
        // are written bare, and the text fields pass through Quote inside single quotes.
        SB.Append("Insert into LGListHead Values (");
        SB.Append(" " + fields.Recid.ToString());
        SB.Append("," + fields.Company.ToString());
        SB.Append("," + fields.Goods.ToString());
        SB.Append("," + fields.Attr.ToString());
        SB.Append(",'" + Quote(fields.ListName) + "'");
        SB.Append(",'" + Quote(fields.ListLang1) + "'");
        SB.Append(",'" + Quote(fields.ListLang2) + "'");
        SB.Append(",'" + Quote(fields.ListLang3) + "'");
        SB.Append(",'" + Quote(fields.ListLang4) + "'");
        SB.Append("," + fields.SeqNo.ToString());
        SB.Append("," + fields.LimitMode.ToString());
        SB.Append("," + fields.LimitCode.ToString());
        SB.Append("," + fields.LimitCount.ToString());
        SB.Append("," + fields.NowCount.ToString());
        SB.Append("," + fields.Discount.ToString());
        SB.Append("," + fields.DKbn.ToString());
        SB.Append("," + fields.DPercent.ToString());
        SB.Append("," + fields.DPrice.ToString());
        SB.Append("," + fields.DLine.ToString());
        SB.Append("," + fields.DFDate.ToString());
        SB.Append("," + fields.DTDate.ToString());
        SB.Append("," + fields.DLimitCheck.ToString());
        SB.Append("," + fields.DLimitCount.ToString());
        SB.Append("," + fields.DFreeBase.ToString());
        SB.Append("," + fields.DFreeMode.ToString());
        SB.Append("," + fields.DFree.ToString());
        SB.Append("," + fields.DFreeDiscount.ToString());
        SB.Append("," + fields.DFreePercent.ToString());
        SB.Append("," + fields.DFreePrice.ToString());
        SB.Append("," + fields.Filler1.ToString());
        SB.Append("," + fields.Filler2.ToString());
        SB.Append("," + fields.Filler3.ToString());
        SB.Append("," + fields.Filler4.ToString());
        SB.Append(",'" + Quote(fields.DefaultGoods) + "'");
        SB.Append(",'" + Quote(fields.FillerX2) + "'");
        SB.Append("," + fields.CreateDate.ToString());
        SB.Append("," + fields.CreateTime.ToString());
        SB.Append("," + fields.CreateUser.ToString());
        SB.Append("," + fields.UpdateDate.ToString());
        SB.Append("," + fields.UpdateTime.ToString());
        SB.Append("," + fields.UpdateUser.ToString());
        SB.Append(")");

        return SB;
      }
      catch (Exception e)
      {
        GetStatus = Bf.Errorlog(e, "SQL=" + SB);
        throw e;
      }
    }

    /// <summary>
    /// Update
    /// </summary>
    public bool Update(BData data, StructLGListHead fields)
    {
      try
      {
        // True only when data.Execute reports success. Failures from building or running the SQL
        // are logged with the label Update and rethrown.
        if (data.Execute(UpdateSQL(fields).ToString()))
          return true;

        return false;
      }
      catch (Exception e)
      {
        Bf.Errorlog(e, "Update");
        throw e;
      }
    }

    /// <summary>
    ///	Update-SQl-Make .
    /// </summary>
    public System.Text.StringBuilder UpdateSQL(StructLGListHead fields)
    {
      System.Text.StringBuilder SB = new System.Text.StringBuilder("");
      try
      {
        // Rewrites Recid and the non-key data columns but not the Create and Update date, time and
        // user columns. The row is chosen by Company, Goods and Attr only, so the Recid=0
        // condition used by Get does not apply here.
        SB.Append("Update LGListHead Set");

        SB.Append(" LGListHead.Recid=" + fields.Recid.ToString());
        SB.Append(",LGListHead.ListName='" + Quote(fields.ListName) + "'");
        SB.Append(",LGListHead.ListLang1='" + Quote(fields.ListLang1) + "'");
        SB.Append(",LGListHead.ListLang2='" + Quote(fields.ListLang2) + "'");
        SB.Append(",LGListHead.ListLang3='" + Quote(fields.ListLang3) + "'");
        SB.Append(",LGListHead.ListLang4='" + Quote(fields.ListLang4) + "'");
        SB.Append(",LGListHead.SeqNo=" + fields.SeqNo.ToString());
        SB.Append(",LGListHead.LimitMode=" + fields.LimitMode.ToString());
        SB.Append(",LGListHead.LimitCode=" + fields.LimitCode.ToString());
        SB.Append(",LGListHead.LimitCount=" + fields.LimitCount.ToString());
        SB.Append(",LGListHead.NowCount=" + fields.NowCount.ToString());
        SB.Append(",LGListHead.Discount=" + fields.Discount.ToString());
        SB.Append(",LGListHead.DKbn=" + fields.DKbn.ToString());
        SB.Append(",LGListHead.DPercent=" + fields.DPercent.ToString());
        SB.Append(",LGListHead.DPrice=" + fields.DPrice.ToString());
        SB.Append(",LGListHead.DLine=" + fields.DLine.ToString());
        SB.Append(",LGListHead.DFDate=" + fields.DFDate.ToString());
        SB.Append(",LGListHead.DTDate=" + fields.DTDate.ToString());
        SB.Append(",LGListHead.DLimitCheck=" + fields.DLimitCheck.ToString());
        SB.Append(",LGListHead.DLimitCount=" + fields.DLimitCount.ToString());
        SB.Append(",LGListHead.DFreeBase=" + fields.DFreeBase.ToString());
        SB.Append(",LGListHead.DFreeMode=" + fields.DFreeMode.ToString());
        SB.Append(",LGListHead.DFree=" + fields.DFree.ToString());
        SB.Append(",LGListHead.DFreeDiscount=" + fields.DFreeDiscount.ToString());
        SB.Append(",LGListHead.DFreePercent=" + fields.DFreePercent.ToString());
        SB.Append(",LGListHead.DFreePrice=" + fields.DFreePrice.ToString());
        SB.Append(",LGListHead.Filler1=" + fields.Filler1.ToString());
        SB.Append(",LGListHead.Filler2=" + fields.Filler2.ToString());
        SB.Append(",LGListHead.Filler3=" + fields.Filler3.ToString());
        SB.Append(",LGListHead.Filler4=" + fields.Filler4.ToString());
        SB.Append(",LGListHead.FillerX1='" + Quote(fields.DefaultGoods) + "'");
        SB.Append(",LGListHead.FillerX2='" + Quote(fields.FillerX2) + "'");

        // Key values come from fields, and every row matching all three keys is updated.
        SB.Append(" Where LGListHead.Company=" + fields.Company);
        SB.Append("   And LGListHead.Goods=" + fields.Goods);
        SB.Append("   And LGListHead.Attr=" + fields.Attr);

        return SB;
      }
      catch (Exception e)
      {
        Bf.Errorlog(e, "SQL=" + SB);
        throw e;
      }
    }

    /// <summary>
    /// Delete
    /// </summary>
    public bool Delete(BData data, StructLGListHead fields, int mode)
    {
      try
      {
        // mode is passed through to DeleteSQL, which decides whether the key filter is applied.
        if (data.Execute(DeleteSQL(fields, mode).ToString()))
          return true;

        return false;
      }
      catch (Exception e)
      {
        GetStatus = Bf.Errorlog(e);
        throw e;
      }
    }

    /// <summary>
    ///	Delete-SQl-Make .
    /// </summary>
    public System.Text.StringBuilder DeleteSQL(StructLGListHead fields, int mode)
    {
      System.Text.StringBuilder SB = new System.Text.StringBuilder("");

      try
      {
        SB.Append("Delete From LGListHead");
        // Mode 0 deletes by Company, Goods and Attr. Any other mode leaves out the Where clause,
        // so the statement removes every row of the table.
        if (mode == 0)
        {
          SB.Append(" Where LGListHead.Company=" + fields.Company);
          SB.Append("   And LGListHead.Goods=" + fields.Goods);
          SB.Append("   And LGListHead.Attr=" + fields.Attr);
        }
        return SB;
      }
      catch (Exception e)
      {
        Bf.Errorlog(e, "SQL=" + SB);
        throw e;
      }
    }

    #endregion
  }
}
