/*
 * Maps one ILicense table row between a fixed-layout struct, a BData reader, a delimited text
 * line, and Insert, Update and Delete statements built as strings. An instance holds one current
 * record in F. Get, StringToFields(String) and StructInitialize overwrite F, and the parameterless
 * FieldsToString reads it; the other converters work on a struct passed in or returned. Every
 * mapping walks the fields in the same fixed order, with the three arrays expanded in place, so
 * adding or moving a field means changing each method and the table together. GetStatus records
 * whether the last read or parse filled a record.
 */
using System;
using System.Text;
using GalviRen.Common;

namespace GalviRen.Data
{
  /// <summary>
  /// Each instance carries one current record and a status flag, both public and reused across
  /// calls. Assigning a new struct to F replaces every scalar, but struct copies taken earlier
  /// still share the array objects they held.
  /// </summary>
  public class ILicense
  {
    /// <summary>
    /// The field order here is the order used by DataToStruct, StringToFields, FieldsToString and
    /// InsertSQL. The table's column order, as returned by Select * and expected by the positional
    /// Insert, has to follow it too.
    /// </summary>
    public struct StructILicense
    {
      public System.Int16  Recid              ;
      public System.String License            ;
      public System.String SerialNo           ;
      public System.Int16  Company            ;
      public System.Int16  Shop               ;
      public System.Int16  Status             ;
      public System.String UserName           ;
      public System.String DYaku              ;
      public System.String DName              ;
      public System.String Zip                ;
      public System.String Address1           ;
      public System.String Address2           ;
      public System.String TelD               ;
      public System.String TelR               ;
      public System.String Fax                ;
      public System.String EMail              ;
      public System.String SystemName         ;
      public System.String Version            ;
      public System.String Domain             ;
      public System.String IPAddress          ;
      public System.Int32  AccessCount        ;
      public System.Int32  AccessDate         ;
      public System.Int32  AccessTime         ;
      public System.String ComputerName       ;
      public System.String Os                 ;
      public System.String Framework          ;
      public System.Int16  CType              ;
      public System.Int32  CDate              ;
      public System.Int32  CLimit             ;
      /// <summary>
      /// Holds one value per OptionN column; UpdateSQL1 names them Option1 upward from the array
      /// length, which every loop reads rather than a constant.
      /// </summary>
      public System.Int16[] Option            ;
      public System.Int32  StartDate          ;
      public System.Int32  FinalDate          ;
      public System.Int32  LimitDate          ;
      public System.Int32  LimitPC            ;
      public System.Int32  LimitHTerm         ;
      public System.Int32  LimitSOrder        ;
      public System.Int32  Limit4             ;
      public System.Int32  Limit5             ;
      public System.Int32  Limit6             ;
      public System.Int32  Limit7             ;
      public System.Int32  Limit8             ;
      /// <summary>
      /// Thirty-two entries wherever this class allocates it, mapped by UpdateSQL1 to columns
      /// SirialNoH1 to SirialNoH32.
      /// </summary>
      public System.String[]SirialNoH         ;
      /// <summary>
      /// Ninety-six entries wherever this class allocates it, mapped to SirialNoS1 to SirialNoS96
      /// and written on update only by UpdateSQL2.
      /// </summary>
      public System.String[]SirialNoS         ;
      public System.String Memo               ;
      public System.Int32  Filler1            ;
      public System.Int32  Filler2            ;
      public System.Int32  Filler3            ;
      public System.Int32  Filler4            ;
      public System.String FillerX1           ;
      public System.String FillerX2           ;
      public System.String FillerX3           ;
      public System.String FillerX4           ;
      public System.Int32  CreateDate         ;
      public System.Int32  CreateTime         ;
      public System.Int32  CreateUser         ;
      public System.Int32  UpdateDate         ;
      public System.Int32  UpdateTime         ;
      public System.Int32  UpdateUser         ;
    }

    /// <summary>
    /// A freshly created StructILicense has null arrays, so the constructor allocates them before
    /// anything loops over F.
    /// </summary>
    public StructILicense F = new StructILicense();

    /// <summary>
    /// Set true by DataToStruct, StringToFields and Ver0StringToFields on success, and set false by
    /// StructInitialize, which Get uses on a miss. The catch blocks that assign it store
    /// Bf.Errorlog's result here before rethrowing.
    /// </summary>
    public bool GetStatus = false;

    /// <summary>
    /// The sizes 10, 32 and 96 fix how many values every conversion handles for the arrays. A
    /// serialised record therefore holds 193 values: 29 scalars up to CLimit, 10 options, 11 date
    /// and limit values, 32 plus 96 serials, Memo, 8 fillers and 6 create and update values.
    /// </summary>
    public ILicense()
    {
      F.Option      = new Int16 [10];
      F.SirialNoH   = new String[32];
      F.SirialNoS   = new String[96];
    }

    //-------------------------------------------------------------------------
    private static String Escape(String value)
    //-------------------------------------------------------------------------
    {
      // Doubles each single quote so the value can sit inside a quoted SQL literal; for example
      // it's becomes it''s. Null comes back as null, and concatenating null into a statement gives
      // the empty literal ''.
      return (value == null) ? value : value.Replace("'", "''");
    }

    //-------------------------------------------------------------------------
    // Get Recordset
    //-------------------------------------------------------------------------
    //-------------------------------------------------------------------------
    public bool Get(BData data,String license)
    //-------------------------------------------------------------------------
    {
      // Looks up the row whose License equals the argument, using the caller's open BData. It
      // fills F from the first row and returns true; if nothing matches, F is reset with only
      // License kept and false is returned.
      try
      {
        // The key passes through Escape, so a license containing a quote still forms one literal
        // in the Where clause.
        String sql  = "Select * From ILicense Where License='" + Escape(license) + "'";

        data.ExecuteReader(sql);
 
        // Only the first row read is used; any further rows with the same License are left unread.
        if(data.Read())
        {
          // DataToStruct returns a new struct, so F gets new array objects and no values carry
          // over from the previous record.
          F  = DataToStruct(data);
          GetStatus = true;
        }
        else
        {
          // StructInitialize rewrites every field of F, so after a miss nothing from an earlier
          // record remains except what the caller passed as license.
          GetStatus    = StructInitialize(license);
          GetStatus    = false;
        }
        return GetStatus;
      }
      catch(Exception ex)
      {
        // After logging, the exception is rethrown, so callers see a failed query as an exception
        // rather than a false return.
        GetStatus = Bf.Errorlog(ex);
        throw  ex;
      }
      finally
      {
        // The reader is closed whether the row was found, missing or the read threw, so the same
        // BData can run another statement afterwards.
        data.dr.Close();
      }
    }

    //-------------------------------------------------------------------------
    public bool Get(String license)
    //-------------------------------------------------------------------------
    {
      // Opens its own BData for a single lookup, delegates to Get(BData, String) and closes the
      // connection after it returns; the result and the effect on F are the same as that overload.
      try
      {
        BData data    = new BData();
        bool  status  = Get(data,license);
        // By this point Get's finally block has already closed the reader, so only the connection
        // itself remains open.
        data.Close();
        return status;
      }
      catch(Exception ex)
      {
        GetStatus = Bf.Errorlog(ex);
        throw  ex;
      }
    }

    //-------------------------------------------------------------------------
    public StructILicense DataToStruct(BData data)
    //-------------------------------------------------------------------------
    {
      // Builds a new struct from the current reader row without touching F; Get is the caller that
      // assigns the result to F.
      StructILicense fields = new StructILicense();
      
      // The arrays are allocated here so their lengths drive the loops below and the returned
      // struct shares no arrays with F.
      fields.Option      = new Int16 [10];
      fields.SirialNoH   = new String[32];
      fields.SirialNoS   = new String[96];

      // Every read below shares index by reference. The order of these calls therefore decides
      // which column feeds which field and must follow the table's column order exactly.
      int index=0;
      try
      {
        // Recid is read as Int16 and several later fields as Int32, so each column's type must
        // convert to the type requested here.
        fields.Recid              = data.ToInt16(ref index);
        fields.License            = data.ToString(ref index);
        fields.SerialNo           = data.ToString(ref index);
        fields.Company            = data.ToInt16(ref index);
        fields.Shop               = data.ToInt16(ref index);
        fields.Status             = data.ToInt16(ref index);
        fields.UserName           = data.ToString(ref index);
        fields.DYaku              = data.ToString(ref index);
        fields.DName              = data.ToString(ref index);
        fields.Zip                = data.ToString(ref index);
        fields.Address1           = data.ToString(ref index);
        fields.Address2           = data.ToString(ref index);
        fields.TelD               = data.ToString(ref index);
        fields.TelR               = data.ToString(ref index);
        fields.Fax                = data.ToString(ref index);
        fields.EMail              = data.ToString(ref index);
        fields.SystemName         = data.ToString(ref index);
        fields.Version            = data.ToString(ref index);
        fields.Domain             = data.ToString(ref index);
        fields.IPAddress          = data.ToString(ref index);
        fields.AccessCount        = data.ToInt32(ref index);
        fields.AccessDate         = data.ToInt32(ref index);
        fields.AccessTime         = data.ToInt32(ref index);
        fields.ComputerName       = data.ToString(ref index);
        fields.Os                 = data.ToString(ref index);
        fields.Framework          = data.ToString(ref index);
        fields.CType              = data.ToInt16(ref index);
        fields.CDate              = data.ToInt32(ref index);
        fields.CLimit             = data.ToInt32(ref index);
        // The ten columns that follow CLimit fill Option[0] through Option[9] in order.
        for (int loop=0; loop<fields.Option.Length; loop++)
        {
          fields.Option[loop]     = data.ToInt16(ref index);
        }
        fields.StartDate          = data.ToInt32(ref index);
        fields.FinalDate          = data.ToInt32(ref index);
        fields.LimitDate          = data.ToInt32(ref index);
        fields.LimitPC            = data.ToInt32(ref index);
        fields.LimitHTerm         = data.ToInt32(ref index);
        fields.LimitSOrder        = data.ToInt32(ref index);
        fields.Limit4             = data.ToInt32(ref index);
        fields.Limit5             = data.ToInt32(ref index);
        fields.Limit6             = data.ToInt32(ref index);
        fields.Limit7             = data.ToInt32(ref index);
        fields.Limit8             = data.ToInt32(ref index);
        // The next 32 string columns fill SirialNoH in order.
        for (int loop=0; loop<fields.SirialNoH.Length; loop++)
        {
          fields.SirialNoH[loop]  = data.ToString(ref index);
        }
        // The next 96 string columns fill SirialNoS; together with the previous loop that is 128
        // consecutive serial columns.
        for (int loop=0; loop<fields.SirialNoS.Length; loop++)
        {
          fields.SirialNoS[loop]  = data.ToString(ref index);
        }
        // Memo follows immediately after the last SirialNoS column.
        fields.Memo               = data.ToString(ref index);
        fields.Filler1            = data.ToInt32(ref index);
        fields.Filler2            = data.ToInt32(ref index);
        fields.Filler3            = data.ToInt32(ref index);
        fields.Filler4            = data.ToInt32(ref index);
        fields.FillerX1           = data.ToString(ref index);
        fields.FillerX2           = data.ToString(ref index);
        fields.FillerX3           = data.ToString(ref index);
        fields.FillerX4           = data.ToString(ref index);
        fields.CreateDate         = data.ToInt32(ref index);
        fields.CreateTime         = data.ToInt32(ref index);
        fields.CreateUser         = data.ToInt32(ref index);
        fields.UpdateDate         = data.ToInt32(ref index);
        fields.UpdateTime         = data.ToInt32(ref index);
        fields.UpdateUser         = data.ToInt32(ref index);

        // GetStatus is set here even though F itself is only updated once the caller assigns the
        // result.
        GetStatus = true;
        return fields;
      }
      catch(Exception ex)
      {
        // The log message gives the column name and position at the shared index when reading
        // stopped, which helps locate a field whose type or position disagrees with the table.
        GetStatus = Bf.Errorlog(ex, "Data Fields=" + data.dr.GetName(index) + ".Index=" + index.ToString());
        throw ex;
      }
    }

    //-------------------------------------------------------------------------
    // StringToStructure
    //-------------------------------------------------------------------------
    //-------------------------------------------------------------------------
    public StructILicense StringToFields(String response, ref int cx)
    //-------------------------------------------------------------------------
    {
      // Parses a tab-separated line starting at element cx and leaves cx just past the last
      // element consumed; because cx is by reference, the caller sees that end position. Each
      // field takes the next element while any remain. Once cx equals the element count, every
      // remaining field gets 0 or "".
      StructILicense fields = new StructILicense();
      fields.Option      = new Int16 [10];
      fields.SirialNoH   = new String[32];
      fields.SirialNoS   = new String[96];
      
      try
      {
        // Splits on the tab character only. FieldsToString joins with Global.SplitChar, so its
        // output parses back field for field only when that separator is a tab, and a value
        // containing a tab shifts every later field.
        string[] k = response.Split('\t');
        // Worked example: response "5\tAB\tS1" with cx 0 gives three elements, so Recid is 5,
        // License is "AB", SerialNo is "S1" and cx becomes 3. Every later test then sees k.Length
        // equal to cx, so the rest stay zero or empty.
        fields.Recid              = (k.Length != cx) ? Convert.ToInt16(k[cx++]) : (Int16)0         ;
        fields.License            = (k.Length != cx) ? Convert.ToString(k[cx++]): ""               ;
        fields.SerialNo           = (k.Length != cx) ? Convert.ToString(k[cx++]): ""               ;
        fields.Company            = (k.Length != cx) ? Convert.ToInt16(k[cx++]) : (Int16)0         ;
        fields.Shop               = (k.Length != cx) ? Convert.ToInt16(k[cx++]) : (Int16)0         ;
        fields.Status             = (k.Length != cx) ? Convert.ToInt16(k[cx++]) : (Int16)0         ;
        fields.UserName           = (k.Length != cx) ? Convert.ToString(k[cx++]): ""               ;
        fields.DYaku              = (k.Length != cx) ? Convert.ToString(k[cx++]): ""               ;
        fields.DName              = (k.Length != cx) ? Convert.ToString(k[cx++]): ""               ;
        fields.Zip                = (k.Length != cx) ? Convert.ToString(k[cx++]): ""               ;
        fields.Address1           = (k.Length != cx) ? Convert.ToString(k[cx++]): ""               ;
        fields.Address2           = (k.Length != cx) ? Convert.ToString(k[cx++]): ""               ;
        fields.TelD               = (k.Length != cx) ? Convert.ToString(k[cx++]): ""               ;
        fields.TelR               = (k.Length != cx) ? Convert.ToString(k[cx++]): ""               ;
        fields.Fax                = (k.Length != cx) ? Convert.ToString(k[cx++]): ""               ;
        fields.EMail              = (k.Length != cx) ? Convert.ToString(k[cx++]): ""               ;
        fields.SystemName         = (k.Length != cx) ? Convert.ToString(k[cx++]): ""               ;
        fields.Version            = (k.Length != cx) ? Convert.ToString(k[cx++]): ""               ;
        fields.Domain             = (k.Length != cx) ? Convert.ToString(k[cx++]): ""               ;
        fields.IPAddress          = (k.Length != cx) ? Convert.ToString(k[cx++]): ""               ;
        // Numeric positions go through Convert.ToInt16 or ToInt32, so an empty or non-numeric
        // element there throws FormatException and reaches the catch below.
        fields.AccessCount        = (k.Length != cx) ? Convert.ToInt32(k[cx++]) : 0                ;
        fields.AccessDate         = (k.Length != cx) ? Convert.ToInt32(k[cx++]) : 0                ;
        fields.AccessTime         = (k.Length != cx) ? Convert.ToInt32(k[cx++]) : 0                ;
        fields.ComputerName       = (k.Length != cx) ? Convert.ToString(k[cx++]): ""               ;
        fields.Os                 = (k.Length != cx) ? Convert.ToString(k[cx++]): ""               ;
        fields.Framework          = (k.Length != cx) ? Convert.ToString(k[cx++]): ""               ;
        fields.CType              = (k.Length != cx) ? Convert.ToInt16(k[cx++]) : (Int16)0         ;
        fields.CDate              = (k.Length != cx) ? Convert.ToInt32(k[cx++]) : 0                ;
        fields.CLimit             = (k.Length != cx) ? Convert.ToInt32(k[cx++]) : 0                ;
        for (int loop=0; loop<fields.Option.Length; loop++)
        {
        // Each of the ten options consumes one element in turn, so a line cut short inside the
        // options leaves the remaining options at zero.
        fields.Option[loop]       = (k.Length != cx) ? Convert.ToInt16(k[cx++]) : (Int16)0         ;
        }
        fields.StartDate          = (k.Length != cx) ? Convert.ToInt32(k[cx++]) : 0                ;
        fields.FinalDate          = (k.Length != cx) ? Convert.ToInt32(k[cx++]) : 0                ;
        fields.LimitDate          = (k.Length != cx) ? Convert.ToInt32(k[cx++]) : 0                ;
        fields.LimitPC            = (k.Length != cx) ? Convert.ToInt32(k[cx++]) : 0                ;
        fields.LimitHTerm         = (k.Length != cx) ? Convert.ToInt32(k[cx++]) : 0                ;
        fields.LimitSOrder        = (k.Length != cx) ? Convert.ToInt32(k[cx++]) : 0                ;
        fields.Limit4             = (k.Length != cx) ? Convert.ToInt32(k[cx++]) : 0                ;
        fields.Limit5             = (k.Length != cx) ? Convert.ToInt32(k[cx++]) : 0                ;
        fields.Limit6             = (k.Length != cx) ? Convert.ToInt32(k[cx++]) : 0                ;
        fields.Limit7             = (k.Length != cx) ? Convert.ToInt32(k[cx++]) : 0                ;
        fields.Limit8             = (k.Length != cx) ? Convert.ToInt32(k[cx++]) : 0                ;
        for (int loop=0; loop<fields.SirialNoH.Length; loop++)
        {
        // Thirty-two consecutive elements fill SirialNoH.
        fields.SirialNoH[loop]    = (k.Length != cx) ? Convert.ToString(k[cx++]): ""               ;
        }
        for (int loop=0; loop<fields.SirialNoS.Length; loop++)
        {
        // Ninety-six consecutive elements fill SirialNoS.
        fields.SirialNoS[loop]    = (k.Length != cx) ? Convert.ToString(k[cx++]): ""               ;
        }
        // Memo and every later field are filled only if the line still has elements after all 128
        // serials.
        fields.Memo               = (k.Length != cx) ? Convert.ToString(k[cx++]): ""               ;
        fields.Filler1            = (k.Length != cx) ? Convert.ToInt32(k[cx++]) : 0                ;
        fields.Filler2            = (k.Length != cx) ? Convert.ToInt32(k[cx++]) : 0                ;
        fields.Filler3            = (k.Length != cx) ? Convert.ToInt32(k[cx++]) : 0                ;
        fields.Filler4            = (k.Length != cx) ? Convert.ToInt32(k[cx++]) : 0                ;
        fields.FillerX1           = (k.Length != cx) ? Convert.ToString(k[cx++]): ""               ;
        fields.FillerX2           = (k.Length != cx) ? Convert.ToString(k[cx++]): ""               ;
        fields.FillerX3           = (k.Length != cx) ? Convert.ToString(k[cx++]): ""               ;
        fields.FillerX4           = (k.Length != cx) ? Convert.ToString(k[cx++]): ""               ;
        fields.CreateDate         = (k.Length != cx) ? Convert.ToInt32(k[cx++]) : 0                ;
        fields.CreateTime         = (k.Length != cx) ? Convert.ToInt32(k[cx++]) : 0                ;
        fields.CreateUser         = (k.Length != cx) ? Convert.ToInt32(k[cx++]) : 0                ;
        fields.UpdateDate         = (k.Length != cx) ? Convert.ToInt32(k[cx++]) : 0                ;
        fields.UpdateTime         = (k.Length != cx) ? Convert.ToInt32(k[cx++]) : 0                ;
        fields.UpdateUser         = (k.Length != cx) ? Convert.ToInt32(k[cx++]) : 0                ;

        // A full line from FieldsToString, split on tabs, gives 194 elements: 193 values and an
        // empty one after the final separator. Parsing stops after 193, so cx ends at 193 and that
        // trailing empty element is never read.
        GetStatus = true;
        return fields;
      }
      catch(Exception ex)
      {
        // cx++ runs while the argument is evaluated, before Convert is called, so when a
        // conversion throws, the failing element is k[cx-1]. The caller's cx has advanced to that
        // point as well.
        GetStatus = Bf.Errorlog(ex, "Index=" + cx.ToString());
        throw ex;
      }
    }

    //-------------------------------------------------------------------------
    public bool StringToFields(String response)
    //-------------------------------------------------------------------------
    {
      // Parses a whole line from element 0 into F and returns GetStatus, which the inner method
      // set true. Failures are logged by the inner method and only rethrown here.
      try
      {
        int index = 0;
        // F is assigned only after the parse returns, so if parsing throws, F keeps its earlier
        // contents.
        F = StringToFields(response, ref index);

        return GetStatus;
      }
      catch(Exception ex)
      {
        throw ex;
      }
    }

    //-------------------------------------------------------------------------
    public StringBuilder FieldsToString(StructILicense fields)
    //-------------------------------------------------------------------------
    {
      // Writes every field of the given struct in the fixed order, each followed by
      // Global.SplitChar, including the last, so the text ends with a separator. A null string
      // field adds only its separator, which keeps later positions aligned. The arrays must be
      // allocated because their lengths drive the loops.
      StringBuilder ret = new StringBuilder("");
      try
      {
        // Numbers use their default ToString form, which Convert.ToInt16 and ToInt32 in
        // StringToFields read back.
        ret.Append(fields.Recid.ToString()    +Global.SplitChar);
        ret.Append(fields.License             +Global.SplitChar);
        ret.Append(fields.SerialNo            +Global.SplitChar);
        ret.Append(fields.Company.ToString()  +Global.SplitChar);
        ret.Append(fields.Shop.ToString()     +Global.SplitChar);
        ret.Append(fields.Status.ToString()   +Global.SplitChar);
        ret.Append(fields.UserName            +Global.SplitChar);
        ret.Append(fields.DYaku               +Global.SplitChar);
        ret.Append(fields.DName               +Global.SplitChar);
        ret.Append(fields.Zip                 +Global.SplitChar);
        ret.Append(fields.Address1            +Global.SplitChar);
        ret.Append(fields.Address2            +Global.SplitChar);
        ret.Append(fields.TelD                +Global.SplitChar);
        ret.Append(fields.TelR                +Global.SplitChar);
        ret.Append(fields.Fax                 +Global.SplitChar);
        ret.Append(fields.EMail               +Global.SplitChar);
        ret.Append(fields.SystemName          +Global.SplitChar);
        ret.Append(fields.Version             +Global.SplitChar);
        ret.Append(fields.Domain              +Global.SplitChar);
        ret.Append(fields.IPAddress           +Global.SplitChar);
        ret.Append(fields.AccessCount.ToString()        +Global.SplitChar);
        ret.Append(fields.AccessDate.ToString()         +Global.SplitChar);
        ret.Append(fields.AccessTime.ToString()         +Global.SplitChar);
        ret.Append(fields.ComputerName        +Global.SplitChar);
        ret.Append(fields.Os                  +Global.SplitChar);
        ret.Append(fields.Framework           +Global.SplitChar);
        ret.Append(fields.CType.ToString()    +Global.SplitChar);
        ret.Append(fields.CDate.ToString()    +Global.SplitChar);
        ret.Append(fields.CLimit.ToString()   +Global.SplitChar);
        for (int loop=0; loop<fields.Option.Length; loop++)
        {
          // Each option is appended and then followed by its own separator, matching one element
          // per option on the parsing side.
          ret.Append(fields.Option[loop].ToString());
          ret.Append(Global.SplitChar);
        }
        ret.Append(fields.StartDate.ToString()   +Global.SplitChar);
        ret.Append(fields.FinalDate.ToString()   +Global.SplitChar);
        ret.Append(fields.LimitDate.ToString()   +Global.SplitChar);
        ret.Append(fields.LimitPC.ToString()     +Global.SplitChar);
        ret.Append(fields.LimitHTerm.ToString()  +Global.SplitChar);
        ret.Append(fields.LimitSOrder.ToString() +Global.SplitChar);
        ret.Append(fields.Limit4.ToString()      +Global.SplitChar);
        ret.Append(fields.Limit5.ToString()      +Global.SplitChar);
        ret.Append(fields.Limit6.ToString()      +Global.SplitChar);
        ret.Append(fields.Limit7.ToString()      +Global.SplitChar);
        ret.Append(fields.Limit8.ToString()      +Global.SplitChar);
        for (int loop=0; loop<fields.SirialNoH.Length; loop++)
        {
          // StringBuilder.Append with a null string adds nothing, so an unset serial becomes an
          // empty element rather than shifting later values.
          ret.Append(fields.SirialNoH[loop]);
          ret.Append(Global.SplitChar);
        }
        for (int loop=0; loop<fields.SirialNoS.Length; loop++)
        {
          ret.Append(fields.SirialNoS[loop]);
          ret.Append(Global.SplitChar);
        }
        // The order from Memo to UpdateUser must stay identical to StringToFields and InsertSQL
        // for round trips and inserts to line up.
        ret.Append(fields.Memo                   +Global.SplitChar);
        ret.Append(fields.Filler1.ToString()     +Global.SplitChar);
        ret.Append(fields.Filler2.ToString()     +Global.SplitChar);
        ret.Append(fields.Filler3.ToString()     +Global.SplitChar);
        ret.Append(fields.Filler4.ToString()     +Global.SplitChar);
        ret.Append(fields.FillerX1               +Global.SplitChar);
        ret.Append(fields.FillerX2               +Global.SplitChar);
        ret.Append(fields.FillerX3               +Global.SplitChar);
        ret.Append(fields.FillerX4               +Global.SplitChar);
        ret.Append(fields.CreateDate.ToString()  +Global.SplitChar);
        ret.Append(fields.CreateTime.ToString()  +Global.SplitChar);
        ret.Append(fields.CreateUser.ToString()  +Global.SplitChar);
        ret.Append(fields.UpdateDate.ToString()  +Global.SplitChar);
        ret.Append(fields.UpdateTime.ToString()  +Global.SplitChar);
        ret.Append(fields.UpdateUser.ToString()  +Global.SplitChar);

        // The builder itself is returned, so callers can append further text before calling
        // ToString.
        return ret;
      }
      catch(Exception ex)
      {
        GetStatus = Bf.Errorlog(ex);
        throw ex;
      }
    }

    //-------------------------------------------------------------------------
    public StringBuilder FieldsToString()
    //-------------------------------------------------------------------------
    {
      // Same layout as FieldsToString(StructILicense) but reads the instance's F. The two field
      // lists must stay identical for text from either one to parse back through StringToFields.
      StringBuilder ret = new StringBuilder("");
      try
      {
        ret.Append(F.Recid.ToString()    +Global.SplitChar);
        ret.Append(F.License             +Global.SplitChar);
        ret.Append(F.SerialNo            +Global.SplitChar);
        ret.Append(F.Company.ToString()  +Global.SplitChar);
        ret.Append(F.Shop.ToString()     +Global.SplitChar);
        ret.Append(F.Status.ToString()   +Global.SplitChar);
        ret.Append(F.UserName            +Global.SplitChar);
        ret.Append(F.DYaku               +Global.SplitChar);
        ret.Append(F.DName               +Global.SplitChar);
        ret.Append(F.Zip                 +Global.SplitChar);
        ret.Append(F.Address1            +Global.SplitChar);
        ret.Append(F.Address2            +Global.SplitChar);
        ret.Append(F.TelD                +Global.SplitChar);
        ret.Append(F.TelR                +Global.SplitChar);
        ret.Append(F.Fax                 +Global.SplitChar);
        ret.Append(F.EMail               +Global.SplitChar);
        ret.Append(F.SystemName          +Global.SplitChar);
        ret.Append(F.Version             +Global.SplitChar);
        ret.Append(F.Domain              +Global.SplitChar);
        ret.Append(F.IPAddress           +Global.SplitChar);
        ret.Append(F.AccessCount.ToString()        +Global.SplitChar);
        ret.Append(F.AccessDate.ToString()         +Global.SplitChar);
        ret.Append(F.AccessTime.ToString()         +Global.SplitChar);
        ret.Append(F.ComputerName        +Global.SplitChar);
        ret.Append(F.Os                  +Global.SplitChar);
        ret.Append(F.Framework           +Global.SplitChar);
        ret.Append(F.CType.ToString()    +Global.SplitChar);
        ret.Append(F.CDate.ToString()    +Global.SplitChar);
        ret.Append(F.CLimit.ToString()   +Global.SplitChar);
        // F.Option must be non-null here; the constructor, Get, DataToStruct,
        // StringToFields(String) and StructInitialize all leave F with allocated arrays.
        for (int loop=0; loop<F.Option.Length; loop++)
        {
          ret.Append(F.Option[loop].ToString());
          ret.Append(Global.SplitChar);
        }
        ret.Append(F.StartDate.ToString()   +Global.SplitChar);
        ret.Append(F.FinalDate.ToString()   +Global.SplitChar);
        ret.Append(F.LimitDate.ToString()   +Global.SplitChar);
        ret.Append(F.LimitPC.ToString()     +Global.SplitChar);
        ret.Append(F.LimitHTerm.ToString()  +Global.SplitChar);
        ret.Append(F.LimitSOrder.ToString() +Global.SplitChar);
        ret.Append(F.Limit4.ToString()      +Global.SplitChar);
        ret.Append(F.Limit5.ToString()      +Global.SplitChar);
        ret.Append(F.Limit6.ToString()      +Global.SplitChar);
        ret.Append(F.Limit7.ToString()      +Global.SplitChar);
        ret.Append(F.Limit8.ToString()      +Global.SplitChar);
        for (int loop=0; loop<F.SirialNoH.Length; loop++)
        {
          ret.Append(F.SirialNoH[loop]);
          ret.Append(Global.SplitChar);
        }
        for (int loop=0; loop<F.SirialNoS.Length; loop++)
        {
          ret.Append(F.SirialNoS[loop]);
          ret.Append(Global.SplitChar);
        }
        ret.Append(F.Memo                   +Global.SplitChar);
        ret.Append(F.Filler1.ToString()     +Global.SplitChar);
        ret.Append(F.Filler2.ToString()     +Global.SplitChar);
        ret.Append(F.Filler3.ToString()     +Global.SplitChar);
        ret.Append(F.Filler4.ToString()     +Global.SplitChar);
        ret.Append(F.FillerX1               +Global.SplitChar);
        ret.Append(F.FillerX2               +Global.SplitChar);
        ret.Append(F.FillerX3               +Global.SplitChar);
        ret.Append(F.FillerX4               +Global.SplitChar);
        ret.Append(F.CreateDate.ToString()  +Global.SplitChar);
        ret.Append(F.CreateTime.ToString()  +Global.SplitChar);
        ret.Append(F.CreateUser.ToString()  +Global.SplitChar);
        ret.Append(F.UpdateDate.ToString()  +Global.SplitChar);
        ret.Append(F.UpdateTime.ToString()  +Global.SplitChar);
        ret.Append(F.UpdateUser.ToString()  +Global.SplitChar);

        return ret;
      }
      catch(Exception ex)
      {
        GetStatus = Bf.Errorlog(ex);
        throw ex;
      }
    }

    //-------------------------------------------------------------------------
    // Clear structure
    //-------------------------------------------------------------------------
    //-------------------------------------------------------------------------
    public bool StructInitialize(String license)
    //-------------------------------------------------------------------------
    {
      // Resets F to an empty record for the given license: numbers become 0, strings "", and array
      // entries 0 or "". It sets GetStatus false and returns false, which Get relies on to report
      // a miss.
      try
      {
        // New arrays are allocated rather than cleared in place, so a struct copied from F earlier
        // keeps its old array contents instead of seeing them wiped.
        F.Option              = new Int16 [10];
        F.SirialNoH           = new String[32];
        F.SirialNoS           = new String[96];
     
        F.Recid               = 0        ;
        // License is the only value kept from the caller, so inserting F after a miss writes a row
        // under this key with every other column empty or zero.
        F.License             = license  ;
        F.SerialNo            = ""    ;
        F.Company             = 0        ;
        F.Shop                = 0        ;
        F.Status              = 0        ;
        F.UserName            = ""    ;
        F.DYaku               = ""    ;
        F.DName               = ""    ;
        F.Zip                 = ""    ;
        F.Address1            = ""    ;
        F.Address2            = ""    ;
        F.TelD                = ""    ;
        F.TelR                = ""    ;
        F.Fax                 = ""    ;
        F.EMail               = ""    ;
        F.SystemName          = ""    ;
        F.Version             = ""    ;
        F.Domain              = ""    ;
        F.IPAddress           = ""    ;
        F.AccessCount         = 0        ;
        F.AccessDate          = 0        ;
        F.AccessTime          = 0        ;
        F.ComputerName        = ""    ;
        F.Os                  = ""    ;
        F.Framework           = ""    ;
        F.CType               = 0        ;
        F.CDate               = 0        ;
        F.CLimit              = 0        ;
        // Redundant with the fresh Int16 array, but it keeps every element explicitly zero before
        // the record is used.
        for (int loop=0; loop<F.Option.Length; loop++)
        {
          F.Option[loop]      = 0        ;
        }
        F.StartDate           = 0        ;
        F.FinalDate           = 0        ;
        F.LimitDate           = 0        ;
        F.LimitPC             = 0        ;
        F.LimitHTerm          = 0        ;
        F.LimitSOrder         = 0        ;
        F.Limit4              = 0        ;
        F.Limit5              = 0        ;
        F.Limit6              = 0        ;
        F.Limit7              = 0        ;
        F.Limit8              = 0        ;
        // Serial entries are set to "" rather than left null, so they insert and serialise as
        // empty text.
        for (int loop=0; loop<F.SirialNoH.Length; loop++)
        {
          F.SirialNoH[loop]   = "";
        }
        for (int loop=0; loop<F.SirialNoS.Length; loop++)
        {
          F.SirialNoS[loop]   = "";
        }
        F.Memo                = ""    ;
        F.Filler1             = 0        ;
        F.Filler2             = 0        ;
        F.Filler3             = 0        ;
        F.Filler4             = 0        ;
        F.FillerX1            = ""    ;
        F.FillerX2            = ""    ;
        F.FillerX3            = ""    ;
        F.FillerX4            = ""    ;
        F.CreateDate          = 0        ;
        F.CreateTime          = 0        ;
        F.CreateUser          = 0        ;
        F.UpdateDate          = 0        ;
        F.UpdateTime          = 0        ;
        F.UpdateUser          = 0        ;

        // The assignment both clears GetStatus and supplies the return value false.
        return   GetStatus    = false;
      }
      catch(Exception ex)
      {
        GetStatus = Bf.Errorlog(ex);
        throw ex;
      }
    }

    //-------------------------------------------------------------------------
    // Insert
    //-------------------------------------------------------------------------
    //-------------------------------------------------------------------------
    public bool Insert(BData data, StructILicense fields)
    //-------------------------------------------------------------------------
    {
      // Runs the statement from InsertSQL on the caller's BData and returns data.Execute's result;
      // exceptions are logged with the tag "Insert" and rethrown.
      try
      {
        if (!data.Execute(InsertSQL(fields).ToString())) return false;
        return true;
      }
      catch(Exception ex)
      {
        GetStatus = Bf.Errorlog(ex, "Insert");
        throw ex;
      }
    }

    //-------------------------------------------------------------------------
    public StringBuilder InsertSQL(StructILicense fields)
    //-------------------------------------------------------------------------
    {
      // Builds a positional Insert with no column list, so the value order below must match the
      // table's column order. With the default array sizes it writes 193 values.
      StringBuilder SQL = new StringBuilder("");
      try
      {
          SQL.Append("Insert into ILicense Values (");
          // Recid comes first and unquoted; each later value is prefixed with a comma, so none
          // needs a trailing separator.
          SQL.Append(" "  + fields.Recid.ToString()                              );
          // Every string value goes through Escape and sits between single quotes; numeric values
          // are appended bare.
          SQL.Append(",'" + Escape(fields.License)                 + "'"         );
          SQL.Append(",'" + Escape(fields.SerialNo)                + "'"         );
          SQL.Append("," + fields.Company.ToString()                             );
          SQL.Append("," + fields.Shop.ToString()                                );
          SQL.Append("," + fields.Status.ToString()                              );
          SQL.Append(",'" + Escape(fields.UserName)                + "'"         );
          SQL.Append(",'" + Escape(fields.DYaku)                   + "'"         );
          SQL.Append(",'" + Escape(fields.DName)                   + "'"         );
          SQL.Append(",'" + Escape(fields.Zip)                     + "'"         );
          SQL.Append(",'" + Escape(fields.Address1)                + "'"         );
          SQL.Append(",'" + Escape(fields.Address2)                + "'"         );
          SQL.Append(",'" + Escape(fields.TelD)                    + "'"         );
          SQL.Append(",'" + Escape(fields.TelR)                    + "'"         );
          SQL.Append(",'" + Escape(fields.Fax)                     + "'"         );
          SQL.Append(",'" + Escape(fields.EMail)                   + "'"         );
          SQL.Append(",'" + Escape(fields.SystemName)              + "'"         );
          SQL.Append(",'" + Escape(fields.Version)                 + "'"         );
          SQL.Append(",'" + Escape(fields.Domain)                  + "'"         );
          SQL.Append(",'" + Escape(fields.IPAddress)               + "'"         );
          SQL.Append("," + fields.AccessCount.ToString()                         );
          SQL.Append("," + fields.AccessDate.ToString()                          );
          SQL.Append("," + fields.AccessTime.ToString()                          );
          SQL.Append(",'" + Escape(fields.ComputerName)            + "'"         );
          SQL.Append(",'" + Escape(fields.Os)                      + "'"         );
          SQL.Append(",'" + Escape(fields.Framework)               + "'"         );
          SQL.Append("," + fields.CType.ToString()                               );
          SQL.Append("," + fields.CDate.ToString()                               );
          SQL.Append("," + fields.CLimit.ToString()                              );
          // The options go in as ten consecutive bare numbers, one per OptionN column.
          for (int loop=0; loop<fields.Option.Length; loop++)
          {
            SQL.Append("," + fields.Option[loop].ToString()                      );
          }
          SQL.Append("," + fields.StartDate.ToString()                           );
          SQL.Append("," + fields.FinalDate.ToString()                           );
          SQL.Append("," + fields.LimitDate.ToString()                           );
          SQL.Append("," + fields.LimitPC.ToString()                             );
          SQL.Append("," + fields.LimitHTerm.ToString()                          );
          SQL.Append("," + fields.LimitSOrder.ToString()                         );
          SQL.Append("," + fields.Limit4.ToString()                              );
          SQL.Append("," + fields.Limit5.ToString()                              );
          SQL.Append("," + fields.Limit6.ToString()                              );
          SQL.Append("," + fields.Limit7.ToString()                              );
          SQL.Append("," + fields.Limit8.ToString()                              );
          for (int loop=0; loop<fields.SirialNoH.Length; loop++)
          {
            // Each serial is quoted separately, so 32 SirialNoH values and then 96 SirialNoS
            // values follow in order.
            SQL.Append(",'" + Escape(fields.SirialNoH[loop])      + "'"          );
          }
          for (int loop=0; loop<fields.SirialNoS.Length; loop++)
          {
            SQL.Append(",'" + Escape(fields.SirialNoS[loop])      + "'"          );
          }
          SQL.Append(",'" + Escape(fields.Memo)                    + "'"         );
          SQL.Append("," + fields.Filler1.ToString()                             );
          SQL.Append("," + fields.Filler2.ToString()                             );
          SQL.Append("," + fields.Filler3.ToString()                             );
          SQL.Append("," + fields.Filler4.ToString()                             );
          SQL.Append(",'" + Escape(fields.FillerX1)                + "'"         );
          SQL.Append(",'" + Escape(fields.FillerX2)                + "'"         );
          SQL.Append(",'" + Escape(fields.FillerX3)                + "'"         );
          SQL.Append(",'" + Escape(fields.FillerX4)                + "'"         );
          SQL.Append("," + fields.CreateDate.ToString()                          );
          SQL.Append("," + fields.CreateTime.ToString()                          );
          SQL.Append("," + fields.CreateUser.ToString()                          );
          SQL.Append("," + fields.UpdateDate.ToString()                          );
          SQL.Append("," + fields.UpdateTime.ToString()                          );
          SQL.Append("," + fields.UpdateUser.ToString()                          );
          // The closing parenthesis ends the value list; nothing is added after it.
          SQL.Append(")"                                                         );

        return SQL;
      }
      catch(Exception ex)
      {
        // On failure the partial statement built so far is logged, showing how far construction
        // got.
        GetStatus = Bf.Errorlog(ex, "SQL=" + SQL);
        throw ex;
      }
    }

    //-------------------------------------------------------------------------
    // Update
    //-------------------------------------------------------------------------
    //-------------------------------------------------------------------------
    public bool Update(BData data, StructILicense fields)
    //-------------------------------------------------------------------------
    {
      // Updates the rows whose License equals fields.License with two statements run in order:
      // columns through SirialNoH first, then SirialNoS onward. If the first Execute returns
      // false, false is returned and the second statement is not run. Unlike the other catch
      // blocks, this one leaves GetStatus as it was.
      try
      {
        if (!data.Execute(UpdateSQL1(fields).ToString())) return false;
        if (!data.Execute(UpdateSQL2(fields).ToString())) return false;
        return true;
      }
      catch(Exception ex)
      {
        Bf.Errorlog(ex, "Update");
        throw ex;
      }
    }

    //-------------------------------------------------------------------------
    public StringBuilder UpdateSQL1(StructILicense fields)
    //-------------------------------------------------------------------------
    {
      // Sets every column from Recid through SirialNoH32 by name. License appears only in the
      // Where clause, so an update never changes a record's key.
      StringBuilder SQL = new StringBuilder("");
      try
      {
          SQL.Append("Update ILicense Set");
          // The first assignment has no leading comma; every later one begins with one.
          SQL.Append(" ILicense.Recid="        +    fields.Recid.ToString()   );
          SQL.Append(",ILicense.SerialNo=\'"   +    Escape(fields.SerialNo)   + "\'"  );
          SQL.Append(",ILicense.Company="      +    fields.Company.ToString());
          SQL.Append(",ILicense.Shop="         +    fields.Shop.ToString()   );
          SQL.Append(",ILicense.Status="       +    fields.Status.ToString() );
          SQL.Append(",ILicense.UserName=\'"   +    Escape(fields.UserName)   + "\'"  );
          SQL.Append(",ILicense.DYaku=\'"      +    Escape(fields.DYaku)      + "\'"  );
          SQL.Append(",ILicense.DName=\'"      +    Escape(fields.DName)      + "\'"  );
          SQL.Append(",ILicense.Zip=\'"        +    Escape(fields.Zip)        + "\'"  );
          SQL.Append(",ILicense.Address1=\'"   +    Escape(fields.Address1)   + "\'"  );
          SQL.Append(",ILicense.Address2=\'"   +    Escape(fields.Address2)   + "\'"  );
          SQL.Append(",ILicense.TelD=\'"       +    Escape(fields.TelD)       + "\'"  );
          SQL.Append(",ILicense.TelR=\'"       +    Escape(fields.TelR)       + "\'"  );
          SQL.Append(",ILicense.Fax=\'"        +    Escape(fields.Fax)        + "\'"  );
          SQL.Append(",ILicense.EMail=\'"      +    Escape(fields.EMail)      + "\'"  );
          SQL.Append(",ILicense.SystemName=\'" +    Escape(fields.SystemName) + "\'"  );
          SQL.Append(",ILicense.Version=\'"    +    Escape(fields.Version)    + "\'"  );
          SQL.Append(",ILicense.Domain=\'"     +    Escape(fields.Domain)     + "\'"  );
          SQL.Append(",ILicense.IPAddress=\'"  +    Escape(fields.IPAddress)  + "\'"  );
          SQL.Append(",ILicense.AccessCount="  +    fields.AccessCount.ToString());
          SQL.Append(",ILicense.AccessDate="   +    fields.AccessDate.ToString() );
          SQL.Append(",ILicense.AccessTime="   +    fields.AccessTime.ToString() );
          SQL.Append(",ILicense.ComputerName=\'"+   Escape(fields.ComputerName)   + "\'");
          SQL.Append(",ILicense.Os=\'"         +    Escape(fields.Os)         + "\'"  );
          SQL.Append(",ILicense.Framework=\'"  +    Escape(fields.Framework)  + "\'"  );
          SQL.Append(",ILicense.CType="        +    fields.CType.ToString()  );
          SQL.Append(",ILicense.CDate="        +    fields.CDate.ToString()  );
          SQL.Append(",ILicense.CLimit="       +    fields.CLimit.ToString() );
          for (int loop=0; loop<fields.Option.Length; loop++)
          {
            // Column names come from 1-based positions: Option[0] goes to Option1 and Option[9] to
            // Option10.
            SQL.Append(",ILicense.Option"      +(loop+1)+"="+   fields.Option[loop].ToString());
          }
          SQL.Append(",ILicense.StartDate="    +    fields.StartDate.ToString() );
          SQL.Append(",ILicense.FinalDate="    +    fields.FinalDate.ToString() );
          SQL.Append(",ILicense.LimitDate="    +    fields.LimitDate.ToString() );
          SQL.Append(",ILicense.LimitPC="      +    fields.LimitPC.ToString()   );
          SQL.Append(",ILicense.LimitHTerm="   +    fields.LimitHTerm.ToString());
          SQL.Append(",ILicense.LimitSOrder="  +    fields.LimitSOrder.ToString());
          SQL.Append(",ILicense.Limit4="       +    fields.Limit4.ToString()    );
          SQL.Append(",ILicense.Limit5="       +    fields.Limit5.ToString()    );
          SQL.Append(",ILicense.Limit6="       +    fields.Limit6.ToString()    );
          SQL.Append(",ILicense.Limit7="       +    fields.Limit7.ToString()    );
          SQL.Append(",ILicense.Limit8="       +    fields.Limit8.ToString()    );
          for (int loop=0; loop<fields.SirialNoH.Length; loop++)
          {
            // The same 1-based numbering maps SirialNoH[0] to SirialNoH1 and SirialNoH[31] to
            // SirialNoH32.
            SQL.Append(",ILicense.SirialNoH"   +(loop+1)+"=\'"   +    Escape(fields.SirialNoH[loop])+ "\'");
          }
          // The match is on License alone, so every row sharing that value receives the same
          // assignments.
          SQL.Append(" Where ILicense.License=\'" + Escape(fields.License) + "\'"                    );

        return SQL;
      }
      catch(Exception ex)
      {
        Bf.Errorlog(ex, "SQL=" + SQL);
        throw ex;
      }
    }

    //-------------------------------------------------------------------------
    public StringBuilder UpdateSQL2(StructILicense fields)
    //-------------------------------------------------------------------------
    {
      // Sets the remaining columns, SirialNoS1 through UpdateUser, for the same License as
      // UpdateSQL1.
      StringBuilder SQL = new StringBuilder("");
      try
      {
          SQL.Append("Update ILicense Set");
          // Recid is assigned again to open the Set list, so each following assignment can start
          // with a comma.
          SQL.Append(" ILicense.Recid="        +    fields.Recid.ToString()       );
          for (int loop=0; loop<fields.SirialNoS.Length; loop++)
          {
            // SirialNoS[0] through SirialNoS[95] map to columns SirialNoS1 through SirialNoS96.
            SQL.Append(",ILicense.SirialNoS"   +(loop+1)+"=\'"   +    Escape(fields.SirialNoS[loop])+ "\'");
          }
          // The Create and Update columns are written from the struct as given, so keeping or
          // stamping those values is up to the caller.
          SQL.Append(",ILicense.Memo=\'"       +    Escape(fields.Memo)       + "\'"      );
          SQL.Append(",ILicense.Filler1="      +    fields.Filler1.ToString()     );
          SQL.Append(",ILicense.Filler2="      +    fields.Filler2.ToString()     );
          SQL.Append(",ILicense.Filler3="      +    fields.Filler3.ToString()     );
          SQL.Append(",ILicense.Filler4="      +    fields.Filler4.ToString()     );
          SQL.Append(",ILicense.FillerX1=\'"   +    Escape(fields.FillerX1)   + "\'"      );
          SQL.Append(",ILicense.FillerX2=\'"   +    Escape(fields.FillerX2)   + "\'"      );
          SQL.Append(",ILicense.FillerX3=\'"   +    Escape(fields.FillerX3)   + "\'"      );
          SQL.Append(",ILicense.FillerX4=\'"   +    Escape(fields.FillerX4)   + "\'"      );
          SQL.Append(",ILicense.CreateDate="   +    fields.CreateDate.ToString()  );
          SQL.Append(",ILicense.CreateTime="   +    fields.CreateTime.ToString()  );
          SQL.Append(",ILicense.CreateUser="   +    fields.CreateUser.ToString()  );
          SQL.Append(",ILicense.UpdateDate="   +    fields.UpdateDate.ToString()  );
          SQL.Append(",ILicense.UpdateTime="   +    fields.UpdateTime.ToString()  );
          SQL.Append(",ILicense.UpdateUser="   +    fields.UpdateUser.ToString()  );
          // Uses the same Escape-quoted License match as UpdateSQL1, so both statements address
          // the same rows.
          SQL.Append(" Where ILicense.License=\'" +  Escape(fields.License)    + "\'"       );

        return SQL;
      }
      catch(Exception ex)
      {
        Bf.Errorlog(ex, "SQL=" + SQL);
        throw ex;
      }
    }

    //-------------------------------------------------------------------------
    // Delete
    //-------------------------------------------------------------------------
    //-------------------------------------------------------------------------
    public bool Delete(BData data, StructILicense fields, int mode)
    //-------------------------------------------------------------------------
    {
      // Runs the statement from DeleteSQL on the caller's BData and returns data.Execute's result;
      // exceptions are logged and rethrown.
      try
      {
        if (!data.Execute(DeleteSQL(fields, mode).ToString())) return false;
        return true;
      }
      catch(Exception ex)
      {
        GetStatus = Bf.Errorlog(ex);
        throw ex;
      }
    }

    //-------------------------------------------------------------------------
    public StringBuilder DeleteSQL(StructILicense fields, int mode)
    //-------------------------------------------------------------------------
    {
      // With mode 0 the delete is limited to rows whose License equals fields.License. Any other
      // mode produces Delete From ILicense with no Where clause, which removes every row in the
      // table.
      StringBuilder SQL = new StringBuilder("");
      try
      {
          SQL.Append("Delete From ILicense");
          // For example, mode 0 with License "AB" gives Delete From ILicense Where
          // ILicense.License='AB', while mode 1 gives just Delete From ILicense.
          if (mode == 0)
          {
            SQL.Append(" Where ILicense.License='"   + Escape(fields.License) + "'"         );
          }

        return SQL;
      }
      catch(Exception ex)
      {
        Bf.Errorlog(ex, "SQL=" + SQL);
        throw ex;
      }
    }

    /// <summary>
    /// A separate layout read only by Ver0StringToFields. It has Password where the main struct has
    /// SerialNo, and no AccessCount, SystemName, ComputerName or Framework. It also stores Os as a
    /// number, stops at Limit5 and has 32 SirialNoS entries instead of 96. Nothing here writes it
    /// back to the table or to text.
    /// </summary>
    public struct StructILicenseVer0
    {
        public System.Int16   Recid    ;
        public System.String  License  ;
        public System.String  Password ;
        public System.Int16   Company  ;
        public System.Int16   Shop     ;
        public System.Int16   Status   ;
        public System.String  UserName ;
        public System.String  DYaku    ;
        public System.String  DName    ;
        public System.String  Zip      ;
        public System.String  Address1 ;
        public System.String  Address2 ;
        public System.String  TelD     ;
        public System.String  TelR     ;
        public System.String  Fax      ;
        public System.String  EMail    ;
        public System.String  Version  ;
        public System.String  Domain   ;
        public System.String  IPAddress;
        public System.Int32   AccessDate;
        public System.Int32   AccessTime;
        public System.Int32   Os        ;
        public System.Int16   CType     ;
        public System.Int32   CDate     ;
        public System.Int32   CLimit    ;
        /// <summary>
        /// Ver0StringToFields allocates ten entries here, the same as the main struct.
        /// </summary>
        public System.Int16[] Option    ;
        public System.Int32   StartDate ;
        public System.Int32  FinalDate ;
        public System.Int32  LimitDate ;
        public System.Int32  LimitPC   ;
        public System.Int32  LimitHTerm;
        public System.Int32  LimitSOrder;
        public System.Int32   Limit4    ;
        public System.Int32   Limit5    ;
        public System.String[]SirialNoH ;
        public System.String[]SirialNoS ;
        public System.String  Memo      ;
        public System.Int32   Filler1   ;
        public System.Int32   Filler2   ;
        public System.Int32   Filler3   ;
        public System.Int32   Filler4   ;
        public System.String  FillerX1  ;
        public System.String  FillerX2  ;
        public System.String  FillerX3  ;
        public System.String  FillerX4  ;
        public System.Int32   CreateDate;
        public System.Int32   CreateTime;
        public System.Int32   CreateUser;
        public System.Int32   UpdateDate;
        public System.Int32   UpdateTime;
        public System.Int32   UpdateUser;
    }

      //-------------------------------------------------------------------------
      // StringToStructure
      //-------------------------------------------------------------------------
      //-------------------------------------------------------------------------
      public StructILicenseVer0 Ver0StringToFields(String response)
      //-------------------------------------------------------------------------
      {
          // Parses a tab-separated line in the Ver0 layout from element 0. It takes no start
          // offset and reports no end position, and it does not touch F. The guard is written as
          // k.Length == index with the same effect as StringToFields: values are taken while
          // elements remain, and 0 or "" fill the rest.
          StructILicenseVer0 fields = new StructILicenseVer0();
          fields.Option    = new Int16 [10];
          fields.SirialNoH = new String[32];
          // With only 32 SirialNoS entries, a complete Ver0 line holds 122 values: 25 scalars up
          // to CLimit, 10 options, 8 date and limit values, 32 plus 32 serials, Memo, 8 fillers
          // and 6 create and update values.
          fields.SirialNoS = new String[32];

          int index   = 0;
          try
          {
              string[] k = response.Split('\t');
              // For example, a line with just two elements sets Recid and License, gives Password
              // "", and leaves every later field zero or empty.
              fields.Recid      = (k.Length == index) ? (Int16)0       : Convert.ToInt16(k[index++])  ;
              fields.License    = (k.Length == index) ? ""             : Convert.ToString(k[index++]);
              fields.Password   = (k.Length == index) ? ""             : Convert.ToString(k[index++]);
              fields.Company    = (k.Length == index) ? (Int16)0       : Convert.ToInt16(k[index++])  ;
              fields.Shop       = (k.Length == index) ? (Int16)0       : Convert.ToInt16(k[index++])  ;
              fields.Status     = (k.Length == index) ? (Int16)0       : Convert.ToInt16(k[index++])  ;
              fields.UserName   = (k.Length == index) ? ""             : Convert.ToString(k[index++]);
              fields.DYaku      = (k.Length == index) ? ""             : Convert.ToString(k[index++]);
              fields.DName      = (k.Length == index) ? ""             : Convert.ToString(k[index++]);
              fields.Zip        = (k.Length == index) ? ""             : Convert.ToString(k[index++]);
              fields.Address1   = (k.Length == index) ? ""             : Convert.ToString(k[index++]);
              fields.Address2   = (k.Length == index) ? ""             : Convert.ToString(k[index++]);
              fields.TelD       = (k.Length == index) ? ""             : Convert.ToString(k[index++]);
              fields.TelR       = (k.Length == index) ? ""             : Convert.ToString(k[index++]);
              fields.Fax        = (k.Length == index) ? ""             : Convert.ToString(k[index++]);
              fields.EMail      = (k.Length == index) ? ""             : Convert.ToString(k[index++]);
              fields.Version    = (k.Length == index) ? ""             : Convert.ToString(k[index++]);
              fields.Domain     = (k.Length == index) ? ""             : Convert.ToString(k[index++]);
              fields.IPAddress  = (k.Length == index) ? ""             : Convert.ToString(k[index++]);
              fields.AccessDate = (k.Length == index) ? 0              : Convert.ToInt32(k[index++]) ;
              fields.AccessTime = (k.Length == index) ? 0              : Convert.ToInt32(k[index++]) ;
              // Os is converted as Int32 in this layout, so a non-numeric value at this position
              // throws FormatException.
              fields.Os         = (k.Length == index) ? 0              : Convert.ToInt32(k[index++]) ;
              fields.CType      = (k.Length == index) ? (Int16)0       : Convert.ToInt16(k[index++])  ;
              fields.CDate      = (k.Length == index) ? 0              : Convert.ToInt32(k[index++]) ;
              fields.CLimit     = (k.Length == index) ? 0              : Convert.ToInt32(k[index++]) ;
              for (int loop = 0; loop < fields.Option.Length; loop++)
              {
                  fields.Option[loop] = (k.Length == index) ? (Int16)0 : Convert.ToInt16(k[index++]);
              }
              fields.StartDate  = (k.Length == index) ? 0              : Convert.ToInt32(k[index++]) ;
              fields.FinalDate  = (k.Length == index) ? 0              : Convert.ToInt32(k[index++]) ;
              fields.LimitDate  = (k.Length == index) ? 0              : Convert.ToInt32(k[index++]) ;
              fields.LimitPC    = (k.Length == index) ? 0              : Convert.ToInt32(k[index++]) ;
              fields.LimitHTerm = (k.Length == index) ? 0              : Convert.ToInt32(k[index++]) ;
              fields.LimitSOrder= (k.Length == index) ? 0              : Convert.ToInt32(k[index++]) ;
              fields.Limit4     = (k.Length == index) ? 0              : Convert.ToInt32(k[index++]) ;
              fields.Limit5     = (k.Length == index) ? 0              : Convert.ToInt32(k[index++]) ;
              // After the 8 date and limit values, 32 elements fill SirialNoH and the next 32 fill
              // SirialNoS.
              for (int loop = 0; loop < fields.SirialNoH.Length; loop++)
              {
                  fields.SirialNoH[loop] = (k.Length == index) ? "" : Convert.ToString(k[index++]);
              }
              for (int loop = 0; loop < fields.SirialNoS.Length; loop++)
              {
                  fields.SirialNoS[loop] = (k.Length == index) ? "" : Convert.ToString(k[index++]);
              }
              fields.Memo       = (k.Length == index) ? ""             : Convert.ToString(k[index++]);
              fields.Filler1    = (k.Length == index) ? 0              : Convert.ToInt32(k[index++]) ;
              fields.Filler2    = (k.Length == index) ? 0              : Convert.ToInt32(k[index++]) ;
              fields.Filler3    = (k.Length == index) ? 0              : Convert.ToInt32(k[index++]) ;
              fields.Filler4    = (k.Length == index) ? 0              : Convert.ToInt32(k[index++]) ;
              fields.FillerX1   = (k.Length == index) ? ""             : Convert.ToString(k[index++]);
              fields.FillerX2   = (k.Length == index) ? ""             : Convert.ToString(k[index++]);
              fields.FillerX3   = (k.Length == index) ? ""             : Convert.ToString(k[index++]);
              fields.FillerX4   = (k.Length == index) ? ""             : Convert.ToString(k[index++]);
              fields.CreateDate = (k.Length == index) ? 0              : Convert.ToInt32(k[index++]) ;
              fields.CreateTime = (k.Length == index) ? 0              : Convert.ToInt32(k[index++]) ;
              fields.CreateUser = (k.Length == index) ? 0              : Convert.ToInt32(k[index++]) ;
              fields.UpdateDate = (k.Length == index) ? 0              : Convert.ToInt32(k[index++]) ;
              fields.UpdateTime = (k.Length == index) ? 0              : Convert.ToInt32(k[index++]) ;
              fields.UpdateUser = (k.Length == index) ? 0              : Convert.ToInt32(k[index++]) ;

              // GetStatus reports this parse, even though the result goes only to the caller and F
              // is unchanged.
              GetStatus = true;
              return fields;
          }
          catch (Exception ex)
          {
              // As in StringToFields, index has already moved past the element that failed to
              // convert when it is logged.
              GetStatus = Bf.Errorlog(ex, "Index=" + index.ToString());
              throw ex;
          }
      }
  }
}
