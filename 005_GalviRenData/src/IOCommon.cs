/*
 * Builds SQL DELETE statement text for a fixed set of tables. Each key value is taken from the
 * current row of a BData search, so the statement removes the row that was read. EscapeQuote
 * doubles single quotes so text keys can sit inside quoted SQL literals, and LTerminal also uses
 * it when it writes its own statements. A caller positions the search on a row, calls
 * MakeDeleteQuery with the table name and runs the returned text itself. An empty result means the
 * table is not known here and nothing should be run.
 */
namespace GalviRen.Data
{
    using System;

    public class IOCommon
    {
        /// <summary>
        /// Doubles each single quote so the value can be wrapped in '...' as one SQL literal; for
        /// example it's becomes it''s. A null value stays null, and when a caller concatenates it
        /// between two quotes the result is the empty literal ''.
        /// </summary>
        internal static string EscapeQuote(string value)
        {
            return (value == null) ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Shorthand for the three-argument form with allDelete false, so the statement always
        /// carries a Where clause built from the row's key columns.
        /// </summary>
        public static string MakeDeleteQuery(BData search, string tableName)
        {
            return MakeDeleteQuery(search, tableName, false);
        }

        /// <summary>
        /// Returns the statement text without running it. When allDelete is true the result is
        /// "Delete From " plus the table name with no Where clause, which removes every row and
        /// never reads search. Otherwise the table name selects which key columns are read, by
        /// ordinal, from the current row of search. The search must therefore already be positioned
        /// on a row of that same table.
        /// </summary>
        public static string MakeDeleteQuery(BData search, string tableName, bool allDelete)
        {
            try
            {
                string str = "";
                str = str + "Delete From " + tableName;
                if (allDelete)
                {
                    return str;
                }
                str = str + " Where ";
                // Only the match is upper-cased and trimmed; the Delete From part keeps tableName
                // exactly as passed. A null tableName throws here because ToUpper is called on it.
                switch (tableName.ToUpper().Trim())
                {
                    // Every case reads its keys starting at column ordinal 1, so ordinal 0 is
                    // never part of a key. Numeric keys are written bare and joined with "  And ".
                    // For example, tableName "LCard" on a row with Company 1 and CardNo 42 gives:
                    // Delete From LCard Where Company=1  And CardNo=42.
                    case "LALOG":
                    case "LELOG":
                        str = str + "Company=" + search.ToInt16(1) + "  And ";
                        str = str + "CustNo=" + search.ToInt64(2) + "  And ";
                        str = str + "CreditShop=" + search.ToInt16(3) + "  And ";
                        str = str + "CreditNo=" + search.ToInt64(4) + "  And ";
                        str = str + "SNo=" + search.ToInt32(5) + "  And ";
                        str = str + "SNo2=" + search.ToInt16(6);
                        break;

                    case "LATRAN":
                    case "LETRAN":
                        str = str + "Company=" + search.ToInt16(1) + "  And ";
                        str = str + "KeyShop=" + search.ToInt16(2) + "  And ";
                        str = str + "SShop=" + search.ToInt16(3) + "  And ";
                        str = str + "SDate=" + search.ToInt32(4) + "  And ";
                        str = str + "STime=" + search.ToInt32(5) + "  And ";
                        str = str + "Invoice=" + search.ToInt32(6) + "  And ";
                        str = str + "Invoice2=" + search.ToInt16(7);
                        break;

                    case "LCALENDAR":
                        str = str + "Company=" + search.ToInt16(1) + "  And ";
                        str = str + "CYear=" + search.ToInt16(2) + "  And ";
                        str = str + "Attr=" + search.ToInt16(3);
                        break;

                    case "LCARD":
                        str = str + "Company=" + search.ToInt16(1) + "  And ";
                        str = str + "CardNo=" + search.ToInt32(2);
                        break;

                    case "LCODEBOOK":
                        str = str + "Company=" + search.ToInt16(1) + "  And ";
                        str = str + "Key1=" + search.ToInt16(2) + "  And ";
                        str = str + "Key2=" + search.ToInt32(3);
                        break;

                    case "LCOMPANY":
                        str = str + "Company=" + search.ToInt16(1);
                        break;

                    case "LCONTROL":
                        str = str + "Company=" + search.ToInt16(1) + "  And ";
                        str = str + "Key1=" + search.ToInt16(2) + "  And ";
                        // Text keys are read with dr.GetString at their ordinal, escaped, and
                        // wrapped in single quotes; numeric keys use the ToInt16/ToInt32/ToInt64
                        // readers instead.
                        str = str + "Key2='" + EscapeQuote(search.dr.GetString(3)) + "'";
                        break;

                    case "LGOODS":
                        str = str + "Company=" + search.ToInt16(1) + "  And ";
                        str = str + "Goods=" + search.ToInt16(2);
                        break;

                    case "LGMENU":
                        str = str + "Company=" + search.ToInt16(1) + "  And ";
                        str = str + "Shop=" + search.ToInt16(2) + "  And ";
                        str = str + "TimeKbn=" + search.ToInt16(3) + "  And ";
                        str = str + "GGroup1=" + search.ToInt16(4) + "  And ";
                        str = str + "GGroup2=" + search.ToInt16(5) + "  And ";
                        str = str + "GGroup3=" + search.ToInt16(6) + "  And ";
                        str = str + "Goods=" + search.ToInt16(7);
                        break;

                    case "LGLISTHEAD":
                        str = str + "Company=" + search.ToInt16(1) + "  And ";
                        str = str + "Goods=" + search.ToInt16(2) + "  And ";
                        str = str + "Attr=" + search.ToInt16(3);
                        break;

                    case "LGLIST":
                        str = str + "Company=" + search.ToInt16(1) + "  And ";
                        str = str + "Goods=" + search.ToInt16(2) + "  And ";
                        str = str + "Attr=" + search.ToInt16(3) + "  And ";
                        str = str + "SubGoods=" + search.ToInt16(4);
                        break;

                    case "ITABLE":
                        str = str + "Company=" + search.ToInt16(1) + "  And ";
                        str = str + "Shop=" + search.ToInt16(2) + "  And ";
                        str = str + "FLoorNo=" + search.ToInt16(3) + "  And ";
                        str = str + "TableNo=" + search.ToInt16(4);
                        break;

                    case "LMENU":
                        str = str + "Company=" + search.ToInt16(1) + "  And ";
                        str = str + "Menuid='" + EscapeQuote(search.dr.GetString(2)) + "' And ";
                        str = str + "MenuPage=" + search.ToInt16(3) + "  And ";
                        str = str + "MenuSeq=" + search.ToInt16(4);
                        break;

                    case "LSETTING":
                        str = str + "SCompany=" + search.ToInt16(1) + "  And ";
                        str = str + "SSection='" + EscapeQuote(search.dr.GetString(2)) + "' And ";
                        str = str + "SKey1='" + EscapeQuote(search.dr.GetString(3)) + "' And ";
                        str = str + "SKey2='" + EscapeQuote(search.dr.GetString(4)) + "'";
                        break;

                    case "LSHOP":
                        str = str + "Company=" + search.ToInt16(1) + "  And ";
                        str = str + "Shop=" + search.ToInt16(2);
                        break;

                    case "LSHOPCODE":
                        str = str + "Company=" + search.ToInt16(1) + "  And ";
                        str = str + "Shop=" + search.ToInt16(2) + "  And ";
                        str = str + "Key1=" + search.ToInt16(3) + "  And ";
                        str = str + "Key2=" + search.ToInt32(4);
                        break;

                    case "LSLIDE":
                        str = str + "Company=" + search.ToInt16(1) + "  And ";
                        str = str + "SlideNo=" + search.ToInt16(2);
                        break;

                    // LSUMA and LSUMS read GDate at ordinal 1 and Company at 2, unlike the tables
                    // where Company comes first. The ordinals must follow each table's own column
                    // order.
                    case "LSUMA":
                        str = str + "GDate=" + search.ToInt32(1) + "  And ";
                        str = str + "Company=" + search.ToInt16(2) + "  And ";
                        str = str + "Id=" + search.ToInt16(3) + "  And ";
                        str = str + "Shop=" + search.ToInt16(4) + "  And ";
                        str = str + "Code=" + search.ToInt16(5) + "  And ";
                        str = str + "DType=" + search.ToInt16(6);
                        break;

                    case "LSUMS":
                        str = str + "GDate=" + search.ToInt32(1) + "  And ";
                        str = str + "Company=" + search.ToInt16(2) + "  And ";
                        str = str + "Id=" + search.ToInt16(3) + "  And ";
                        str = str + "Shop=" + search.ToInt16(4) + "  And ";
                        str = str + "Account=" + search.ToInt16(5);
                        break;

                    case "LTERMINAL":
                        // Keyed by Termid alone, so every row with that Termid matches, whatever
                        // its Recid.
                        str = str + "Termid='" + EscapeQuote(search.dr.GetString(1)) + "'";
                        break;

                    case "LUSER":
                        str = str + "UserCode=" + search.ToInt32(1);
                        break;

                    // An unrecognised table name gives an empty string rather than an exception,
                    // so a caller must check for "" before running the result.
                    default:
                        return "";
                }
                return str;
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }
    }
}
