/*
 * Maps rows of the ICustLog table to and from StructICustLog, which is keyed by Company, CustNo,
 * Attr and TNo. Get runs a Select for one key through a BData reader and loads the current record
 * F through DataToStruct; when no row matches, StructInitialize blanks F to that key instead.
 * StringToStruct and FieldsToString turn a record into delimited text and back. InsertSQL,
 * UpdateSQL and DeleteSQL build SQL text that Insert, Update and Delete pass to BData.Execute. F
 * and GetStatus are shared instance state that most methods read or overwrite, so one instance
 * holds one current record at a time.
 */
using GalviRen.Common;
using System;
using System.Text;

namespace GalviRen.Data
{
  public class ICustLog
  {
    /// <summary>
    /// The current record, filled by Get or StructInitialize and serialized by the parameterless
    /// FieldsToString.
    /// </summary>
    public StructICustLog F = new StructICustLog();
    /// <summary>
    /// True after a row was read, false after StructInitialize ran because no row matched,
    /// otherwise whatever Bf.Errorlog returned on the last logged error.
    /// </summary>
    public bool GetStatus = false;

    public ICustLog() { }

    /// <summary>
    /// The field order here is used in every mapping method below: column reads, text parsing, text
    /// output and Insert values all walk it from Recid to UpdateUser.
    /// </summary>
    public struct StructICustLog
    {
      public Int16 Recid;
      public Int16 Company;
      public Int32 CustNo;
      public Int32 Attr;
      public Int32 TNo;
      public Int32 Shop;
      public Int32 People;
      public Int32 TDate;
      public Int32 TKin;
      public Int32 Version;
      public string Data1;
      public string Data2;
      public string Data3;
      public string Data4;
      public Int32 Filler1;
      public Int32 Filler2;
      public Int32 Filler3;
      public Int32 Filler4;
      public string FillerX1;
      public string FillerX2;
      public string FillerX3;
      public string FillerX4;
      public Int32 CreateDate;
      public Int32 CreateTime;
      public Int32 CreateUser;
      public Int32 UpdateDate;
      public Int32 UpdateTime;
      public Int32 UpdateUser;
    }

    /// <summary>
    /// Returns true and loads F when a row exists for the four keys; otherwise it returns false and
    /// leaves F holding only the keys, so callers can fill F and then Insert it. The caller
    /// supplies and keeps ownership of the BData connection.
    /// </summary>
    public bool Get(BData data, Int16 company, Int32 custNo, Int32 attr, Int32 tNo)
    {
      try
      {
        // The key values are all numeric, so they are concatenated without quotes.
        string cmdText = "Select * From ICustLog Where Company=" + company;
        cmdText += " And CustNo=" + custNo;
        cmdText += " And Attr=" + attr;
        cmdText += " And TNo=" + tNo;
        data.ExecuteReader(cmdText);
        // Only the first row is read, because the four key columns are expected to select one
        // record.
        if (data.Read())
        {
          F = DataToStruct(data);
          GetStatus = true;
        }
        else
        {
          // No match: F is reset to defaults carrying these keys, and StructInitialize returns
          // false.
          GetStatus = StructInitialize(company, custNo, attr, tNo);
          return GetStatus;
        }
      }
      catch (Exception ex)
      {
        GetStatus = Bf.Errorlog(ex);
        throw ex;
      }
      finally { data.dr.Close(); }

      return GetStatus;
    }

    /// <summary>
    /// Convenience form that opens its own BData, delegates to the overload above and closes the
    /// connection before returning that result.
    /// </summary>
    public bool Get(Int16 company, Int32 custNo, Int32 attr, Int32 tNo)
    {
      try
      {
        BData data = new BData();
        bool returnValue = Get(data, company, custNo, attr, tNo);
        data.Close();
        return returnValue;
      }
      catch (Exception ex)
      {
        GetStatus = Bf.Errorlog(ex);
        throw ex;
      }
    }

    /// <summary>
    /// Builds a record from the reader's current row. Every read shares one index passed by ref, so
    /// the assignment order must follow the column order that Select * returns from the table;
    /// reordering lines here shifts every later field onto the wrong column.
    /// </summary>
    public StructICustLog DataToStruct(BData data)
    {
      StructICustLog fields = new StructICustLog();
      int index = 0;
      try
      {
        fields.Recid = data.ToInt16(ref index);
        fields.Company = data.ToInt16(ref index);
        fields.CustNo = data.ToInt32(ref index);
        fields.Attr = data.ToInt32(ref index);
        fields.TNo = data.ToInt32(ref index);
        fields.Shop = data.ToInt32(ref index);
        fields.People = data.ToInt32(ref index);
        fields.TDate = data.ToInt32(ref index);
        fields.TKin = data.ToInt32(ref index);
        fields.Version = data.ToInt32(ref index);
        fields.Data1 = data.ToString(ref index);
        fields.Data2 = data.ToString(ref index);
        fields.Data3 = data.ToString(ref index);
        fields.Data4 = data.ToString(ref index);
        fields.Filler1 = data.ToInt32(ref index);
        fields.Filler2 = data.ToInt32(ref index);
        fields.Filler3 = data.ToInt32(ref index);
        fields.Filler4 = data.ToInt32(ref index);
        fields.FillerX1 = data.ToString(ref index);
        fields.FillerX2 = data.ToString(ref index);
        fields.FillerX3 = data.ToString(ref index);
        fields.FillerX4 = data.ToString(ref index);
        fields.CreateDate = data.ToInt32(ref index);
        fields.CreateTime = data.ToInt32(ref index);
        fields.CreateUser = data.ToInt32(ref index);
        fields.UpdateDate = data.ToInt32(ref index);
        fields.UpdateTime = data.ToInt32(ref index);
        fields.UpdateUser = data.ToInt32(ref index);
        // Marks the read as successful for callers that check GetStatus after mapping.
        GetStatus = true;
        return fields;
      }
      catch (Exception ex)
      {
        // The log entry names the column at the current index, which identifies the field whose
        // conversion failed.
        GetStatus = Bf.Errorlog(ex, "Data F=" + data.dr.GetName(index) + ".Index=" + index);
        throw ex;
      }
    }

    /// <summary>
    /// Parses from the first element; the ref overload below lets a caller start at a given
    /// position and learn where parsing stopped.
    /// </summary>
    public StructICustLog StringToStruct(string response)
    {
      try
      {
        int cx = 0;
        return StringToStruct(response, ref cx);
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }

    /// <summary>
    /// Splits on tab and consumes elements in struct order, advancing cx once per consumed element.
    /// When cx reaches the element count, each remaining field gets 0 or an empty string instead of
    /// throwing. Example: "1\t2\t300" with cx 0 sets Recid 1, Company 2 and CustNo 300, zeroes or
    /// blanks the rest, and leaves cx at 3.
    /// </summary>
    public StructICustLog StringToStruct(string response, ref int cx)
    {
      StructICustLog fields = new StructICustLog();
      try
      {
        // An empty response still splits into one empty element, so Convert.ToInt16 on it throws a
        // FormatException, which is logged with the index and rethrown.
        string[] value = response.Split('\t');
        fields.Recid = (cx != value.Length) ? Convert.ToInt16(value[cx++]) : (Int16)0;
        fields.Company = (cx != value.Length) ? Convert.ToInt16(value[cx++]) : (Int16)0;
        fields.CustNo = (cx != value.Length) ? Convert.ToInt32(value[cx++]) : (Int32)0;
        fields.Attr = (cx != value.Length) ? Convert.ToInt32(value[cx++]) : (Int32)0;
        fields.TNo = (cx != value.Length) ? Convert.ToInt32(value[cx++]) : (Int32)0;
        fields.Shop = (cx != value.Length) ? Convert.ToInt32(value[cx++]) : (Int32)0;
        fields.People = (cx != value.Length) ? Convert.ToInt32(value[cx++]) : (Int32)0;
        fields.TDate = (cx != value.Length) ? Convert.ToInt32(value[cx++]) : (Int32)0;
        fields.TKin = (cx != value.Length) ? Convert.ToInt32(value[cx++]) : (Int32)0;
        fields.Version = (cx != value.Length) ? Convert.ToInt32(value[cx++]) : (Int32)0;
        // Text fields are taken as they are, so an empty element yields an empty string rather
        // than a default.
        fields.Data1 = (cx != value.Length) ? Convert.ToString(value[cx++]) : "";
        fields.Data2 = (cx != value.Length) ? Convert.ToString(value[cx++]) : "";
        fields.Data3 = (cx != value.Length) ? Convert.ToString(value[cx++]) : "";
        fields.Data4 = (cx != value.Length) ? Convert.ToString(value[cx++]) : "";
        fields.Filler1 = (cx != value.Length) ? Convert.ToInt32(value[cx++]) : (Int32)0;
        fields.Filler2 = (cx != value.Length) ? Convert.ToInt32(value[cx++]) : (Int32)0;
        fields.Filler3 = (cx != value.Length) ? Convert.ToInt32(value[cx++]) : (Int32)0;
        fields.Filler4 = (cx != value.Length) ? Convert.ToInt32(value[cx++]) : (Int32)0;
        fields.FillerX1 = (cx != value.Length) ? Convert.ToString(value[cx++]) : "";
        fields.FillerX2 = (cx != value.Length) ? Convert.ToString(value[cx++]) : "";
        fields.FillerX3 = (cx != value.Length) ? Convert.ToString(value[cx++]) : "";
        fields.FillerX4 = (cx != value.Length) ? Convert.ToString(value[cx++]) : "";
        fields.CreateDate = (cx != value.Length) ? Convert.ToInt32(value[cx++]) : (Int32)0;
        fields.CreateTime = (cx != value.Length) ? Convert.ToInt32(value[cx++]) : (Int32)0;
        fields.CreateUser = (cx != value.Length) ? Convert.ToInt32(value[cx++]) : (Int32)0;
        fields.UpdateDate = (cx != value.Length) ? Convert.ToInt32(value[cx++]) : (Int32)0;
        fields.UpdateTime = (cx != value.Length) ? Convert.ToInt32(value[cx++]) : (Int32)0;
        fields.UpdateUser = (cx != value.Length) ? Convert.ToInt32(value[cx++]) : (Int32)0;
        return fields;
      }
      catch (Exception ex)
      {
        GetStatus = Bf.Errorlog(ex, "Index=" + cx);
        throw ex;
      }
    }

    /// <summary>
    /// Serializes the current record F.
    /// </summary>
    public StringBuilder FieldsToString()
    {
      try
      {
        return FieldsToString(F);
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }

    /// <summary>
    /// Writes every field in struct order, each followed by Global.SplitChar, so the result ends
    /// with a separator after UpdateUser. Null string fields append nothing before their separator.
    /// </summary>
    public StringBuilder FieldsToString(StructICustLog fields)
    {
      StringBuilder returnValue = new StringBuilder("");
      try
      {
        returnValue.Append(fields.Recid.ToString() + Global.SplitChar);
        returnValue.Append(fields.Company.ToString() + Global.SplitChar);
        returnValue.Append(fields.CustNo.ToString() + Global.SplitChar);
        returnValue.Append(fields.Attr.ToString() + Global.SplitChar);
        returnValue.Append(fields.TNo.ToString() + Global.SplitChar);
        returnValue.Append(fields.Shop.ToString() + Global.SplitChar);
        returnValue.Append(fields.People.ToString() + Global.SplitChar);
        returnValue.Append(fields.TDate.ToString() + Global.SplitChar);
        returnValue.Append(fields.TKin.ToString() + Global.SplitChar);
        returnValue.Append(fields.Version.ToString() + Global.SplitChar);
        returnValue.Append(fields.Data1 + Global.SplitChar);
        returnValue.Append(fields.Data2 + Global.SplitChar);
        returnValue.Append(fields.Data3 + Global.SplitChar);
        returnValue.Append(fields.Data4 + Global.SplitChar);
        returnValue.Append(fields.Filler1.ToString() + Global.SplitChar);
        returnValue.Append(fields.Filler2.ToString() + Global.SplitChar);
        returnValue.Append(fields.Filler3.ToString() + Global.SplitChar);
        returnValue.Append(fields.Filler4.ToString() + Global.SplitChar);
        returnValue.Append(fields.FillerX1 + Global.SplitChar);
        returnValue.Append(fields.FillerX2 + Global.SplitChar);
        returnValue.Append(fields.FillerX3 + Global.SplitChar);
        returnValue.Append(fields.FillerX4 + Global.SplitChar);
        returnValue.Append(fields.CreateDate.ToString() + Global.SplitChar);
        returnValue.Append(fields.CreateTime.ToString() + Global.SplitChar);
        returnValue.Append(fields.CreateUser.ToString() + Global.SplitChar);
        returnValue.Append(fields.UpdateDate.ToString() + Global.SplitChar);
        returnValue.Append(fields.UpdateTime.ToString() + Global.SplitChar);
        returnValue.Append(fields.UpdateUser.ToString() + Global.SplitChar);

        return returnValue;
      }
      catch (Exception ex)
      {
        GetStatus = Bf.Errorlog(ex);
        throw ex;
      }
    }

    /// <summary>
    /// Overwrites F so that it holds only the four key values, with zeros and empty strings in
    /// every other field. It always returns false and sets GetStatus to false, which is why Get can
    /// return its result directly for the not-found case.
    /// </summary>
    public bool StructInitialize(Int16 company, Int32 custNo, Int32 attr, Int32 tNo)
    {
      try
      {
        F.Recid = 0;
        F.Company = company;
        F.CustNo = custNo;
        F.Attr = attr;
        F.TNo = tNo;
        F.Shop = 0;
        F.People = 0;
        F.TDate = 0;
        F.TKin = 0;
        F.Version = 0;
        F.Data1 = "";
        F.Data2 = "";
        F.Data3 = "";
        F.Data4 = "";
        F.Filler1 = 0;
        F.Filler2 = 0;
        F.Filler3 = 0;
        F.Filler4 = 0;
        F.FillerX1 = "";
        F.FillerX2 = "";
        F.FillerX3 = "";
        F.FillerX4 = "";
        F.CreateDate = 0;
        F.CreateTime = 0;
        F.CreateUser = 0;
        F.UpdateDate = 0;
        F.UpdateTime = 0;
        F.UpdateUser = 0;

        return GetStatus = false;
      }
      catch (Exception ex)
      {
        GetStatus = Bf.Errorlog(ex);
        throw ex;
      }
    }

    /// <summary>
    /// Returns the result of BData.Execute for the generated Insert statement; any exception is
    /// logged and rethrown.
    /// </summary>
    public bool Insert(BData data, StructICustLog fields)
    {
      try
      {
        if (!data.Execute(InsertSQL(fields).ToString()))
        {
          return false;
        }
        else
        {
          return true;
        }
      }
      catch (Exception ex)
      {
        GetStatus = Bf.Errorlog(ex, "Insert");
        throw ex;
      }
    }

    /// <summary>
    /// Doubles each apostrophe so the value fits inside a single-quoted SQL literal, and turns null
    /// into an empty literal. Example: it's becomes it''s.
    /// </summary>
    private static string SqlText(string value)
    {
      return value == null ? "" : value.Replace("'", "''");
    }

    /// <summary>
    /// The Values list has no column names, so values are matched to table columns by position; the
    /// append order here must follow the table's column order. Numbers are written unquoted, and
    /// text goes through SqlText inside single quotes.
    /// </summary>
    public StringBuilder InsertSQL(StructICustLog fields)
    {
      StringBuilder returnValue = new StringBuilder("");
      try
      {
        returnValue.Append("Insert into ICustLog Values (");
        returnValue.Append(" " + fields.Recid);
        returnValue.Append("," + fields.Company);
        returnValue.Append("," + fields.CustNo);
        returnValue.Append("," + fields.Attr);
        returnValue.Append("," + fields.TNo);
        returnValue.Append("," + fields.Shop);
        returnValue.Append("," + fields.People);
        returnValue.Append("," + fields.TDate);
        returnValue.Append("," + fields.TKin);
        returnValue.Append("," + fields.Version);
        returnValue.Append(",'" + SqlText(fields.Data1) + "'");
        returnValue.Append(",'" + SqlText(fields.Data2) + "'");
        returnValue.Append(",'" + SqlText(fields.Data3) + "'");
        returnValue.Append(",'" + SqlText(fields.Data4) + "'");
        returnValue.Append("," + fields.Filler1);
        returnValue.Append("," + fields.Filler2);
        returnValue.Append("," + fields.Filler3);
        returnValue.Append("," + fields.Filler4);
        returnValue.Append(",'" + SqlText(fields.FillerX1) + "'");
        returnValue.Append(",'" + SqlText(fields.FillerX2) + "'");
        returnValue.Append(",'" + SqlText(fields.FillerX3) + "'");
        returnValue.Append(",'" + SqlText(fields.FillerX4) + "'");
        returnValue.Append("," + fields.CreateDate);
        returnValue.Append("," + fields.CreateTime);
        returnValue.Append("," + fields.CreateUser);
        returnValue.Append("," + fields.UpdateDate);
        returnValue.Append("," + fields.UpdateTime);
        returnValue.Append("," + fields.UpdateUser);
        returnValue.Append(")");
        return returnValue;
      }
      catch (Exception ex)
      {
        GetStatus = Bf.Errorlog(ex, "SQL=" + returnValue);
        throw ex;
      }
    }

    /// <summary>
    /// Returns the result of BData.Execute for the generated Update statement; the error is logged,
    /// but GetStatus is not changed here.
    /// </summary>
    public bool Update(BData data, StructICustLog fields)
    {
      try
      {
        if (!data.Execute(UpdateSQL(fields).ToString()))
        {
          return false;
        }
        else
        {
          return true;
        }
      }
      catch (Exception ex)
      {
        Bf.Errorlog(ex, "Update");
        throw ex;
      }
    }

    /// <summary>
    /// Sets every non-key column except the Create and Update stamp columns, which keep their
    /// stored values. The four keys are used only in the Where clause, so an update never moves a
    /// record to another key.
    /// </summary>
    public StringBuilder UpdateSQL(StructICustLog fields)
    {
      StringBuilder returnValue = new StringBuilder("");
      try
      {
        returnValue.Append("Update ICustLog Set");
        returnValue.Append(" ICustLog.Recid=" + fields.Recid);
        returnValue.Append(",ICustLog.Shop=" + fields.Shop);
        returnValue.Append(",ICustLog.People=" + fields.People);
        returnValue.Append(",ICustLog.TDate=" + fields.TDate);
        returnValue.Append(",ICustLog.TKin=" + fields.TKin);
        returnValue.Append(",ICustLog.Version=" + fields.Version);
        returnValue.Append(",ICustLog.Data1='" + SqlText(fields.Data1) + "'");
        returnValue.Append(",ICustLog.Data2='" + SqlText(fields.Data2) + "'");
        returnValue.Append(",ICustLog.Data3='" + SqlText(fields.Data3) + "'");
        returnValue.Append(",ICustLog.Data4='" + SqlText(fields.Data4) + "'");
        returnValue.Append(",ICustLog.Filler1=" + fields.Filler1);
        returnValue.Append(",ICustLog.Filler2=" + fields.Filler2);
        returnValue.Append(",ICustLog.Filler3=" + fields.Filler3);
        returnValue.Append(",ICustLog.Filler4=" + fields.Filler4);
        returnValue.Append(",ICustLog.FillerX1='" + SqlText(fields.FillerX1) + "'");
        returnValue.Append(",ICustLog.FillerX2='" + SqlText(fields.FillerX2) + "'");
        returnValue.Append(",ICustLog.FillerX3='" + SqlText(fields.FillerX3) + "'");
        returnValue.Append(",ICustLog.FillerX4='" + SqlText(fields.FillerX4) + "'");
        returnValue.Append(" Where ICustLog.Company=" + fields.Company);
        returnValue.Append(" And   ICustLog.CustNo=" + fields.CustNo);
        returnValue.Append(" And   ICustLog.Attr=" + fields.Attr);
        returnValue.Append(" And   ICustLog.TNo=" + fields.TNo);
        return returnValue;
      }
      catch (Exception ex)
      {
        GetStatus = Bf.Errorlog(ex, "SQL=" + returnValue);
        throw ex;
      }
    }

    /// <summary>
    /// Returns the result of BData.Execute for the statement DeleteSQL builds for the given mode.
    /// </summary>
    public bool Delete(BData data, StructICustLog fields, int mode)
    {
      try
      {
        if (!data.Execute(DeleteSQL(fields, mode).ToString()))
        {
          return false;
        }
        else
        {
          return true;
        }
      }
      catch (Exception ex)
      {
        GetStatus = Bf.Errorlog(ex);
        throw ex;
      }
    }

    /// <summary>
    /// Mode 0 deletes the one record matching the four keys of fields. Any other mode appends no
    /// Where clause, so the statement removes every row of ICustLog.
    /// </summary>
    public StringBuilder DeleteSQL(StructICustLog fields, int mode)
    {
      StringBuilder returnValue = new StringBuilder("");
      try
      {
        returnValue.Append("Delete From ICustLog");
        if (mode == 0)
        {
          returnValue.Append(" Where ICustLog.Company=" + fields.Company);
          returnValue.Append("   And ICustLog.CustNo=" + fields.CustNo);
          returnValue.Append("   And ICustLog.Attr=" + fields.Attr);
          returnValue.Append("   And ICustLog.TNo=" + fields.TNo);
        }
        return returnValue;
      }
      catch (Exception ex)
      {
        Bf.Errorlog(ex,"SQL=" + returnValue);
        throw ex;
      }
    }
  }
}
