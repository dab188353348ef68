/*
 * Turns codes, records and numbers into display strings for the forms: customer names, numbers,
 * companies, goods, shops, code-book names, users, terminals and birth-date signs. Most lookups
 * load a record into one of the shared Login holders (SCompany, SGoods, SCodebook, SShopCode,
 * SShop, SUser) and copy its F.Color into the static DispColor. Every such lookup overwrites
 * DispColor, so a caller that wants the color must read it right after the call it belongs to,
 * before any other Disp call. Most methods catch any exception, log it through Bf.Errorlog and
 * return "" or the text built so far. The non-double DispNumeric overloads have no catch of their
 * own.
 */
using System;
using GalviRen.Common;
using GalviRen.Compute;

namespace GalviRen.Forms
{
        /// <summary>
        /// 表示の色を取得後にセットするからSFormType.HideAll等してはいけない
        /// </summary>
        internal class Be
        {
                /// <summary>
                /// Holds the return of the last Get that stored it. Only DispCompany, goods modes 1
                /// and 9, and the control and desk DispShop overloads store it. After any other
                /// call it can still hold an earlier lookup's value.
                /// </summary>
                public static bool Result = true;
                /// <summary>
                /// Color code of the record read most recently by any lookup here. Callers such as
                /// the Label overload of DispName turn it into a fore color.
                /// </summary>
                public static string DispColor = "";

                /// <summary>
                /// hkKbn 0 builds a personal line: namex, then name, then a sex label from
                /// code-book group 201, then a date span from birthday. Any other hkKbn builds a
                /// company line from cNamex and cName, a type from group 210, and name shown as the
                /// representative. DispColor is left at the color of the last DispName call made
                /// here.
                /// </summary>
                public static string DispCustName(short company, short hkKbn, string name, string namex, int birthday, short sex, string cName, string cNamex, string cName2, short cType, short cDisplay)
                {
                        // Starts empty so that the catch block can return whatever text was
                        // assembled before the failure.
                        string functionReturnValue = "";

                        try
                        {
                                if (hkKbn == 0)
                                {
                                        CSDate cate = new CSDate();

                                        functionReturnValue = (Bf.CharPack(namex, false));
                                        // A CRLF separates the two names only when namex is
                                        // non-empty. For example, namex "" and name "A" give "A",
                                        // while namex "B" gives "B\r\nA".
                                        if (namex == "")
                                        {
                                                functionReturnValue += Bf.CharPack(name, false);
                                        }
                                        else
                                        {
                                                functionReturnValue += "\r\n" + Bf.CharPack(name, false);
                                        }
                                        // A sex of 0 adds nothing. Any other value appends two
                                        // spaces and the group-201 name for that code.
                                        if (sex != 0)
                                        {
                                                functionReturnValue = functionReturnValue + "  " + DispName(company, 201, sex);
                                        }
                                        // A birthday of 0 adds nothing. Otherwise the result of
                                        // CSDate.DaySpan in mode 1, from birthday to Bf.SysDate,
                                        // follows one space.
                                        if (birthday != 0)
                                        {
                                                functionReturnValue = functionReturnValue + " " + cate.DaySpan(1, birthday, Bf.SysDate());
                                        }
                                }
                                else
                                {
                                        // The type is looked up even when cName is empty, so
                                        // DispColor changes here either way. An empty cName then
                                        // means the type is not shown at all.
                                        string type = DispName(company, 210, cType);

                                        functionReturnValue = (Bf.CharPack(cNamex, false));
                                        if (cName != "")
                                        {
                                                // With cDisplay 1, cName "X" and type "T", the text
                                                // is "T  X". Any other cDisplay gives "X  T", and
                                                // the whole string is packed on the lines below.
                                                if (cDisplay == 1)
                                                {
                                                        cName = type + "  " + Bf.CharPack(cName, false);
                                                }
                                                else
                                                {
                                                        cName = cName + "  " + type;
                                                }
                                        }
                                        // This follows the same separator rule as the personal
                                        // branch: the company name starts the text when cNamex is
                                        // empty, and otherwise goes on a new line.
                                        if (cNamex == "")
                                        {
                                                functionReturnValue += Bf.CharPack(cName, false);
                                        }
                                        else
                                        {
                                                functionReturnValue += "\r\n" + Bf.CharPack(cName, false);
                                        }
                                        // If no company text was built, name is shown bare.
                                        // Otherwise it goes on its own line, wrapped in the
                                        // representative marker and parentheses.
                                        if (name != "")
                                        {
                                                if (functionReturnValue == "")
                                                {
                                                        functionReturnValue += Bf.CharPack(name, false);
                                                }
                                                else
                                                {
                                                        functionReturnValue = functionReturnValue + "\r\n" + "( 代表者 : " + Bf.CharPack(name, false) + " )";
                                                }
                                        }
                                }

                                return functionReturnValue;
                        }
                        catch (Exception e)
                        {
                                // The caller gets the partial string built before the exception,
                                // not an empty one.
                                Bf.Errorlog(e);
                                return functionReturnValue;
                        }
                }

                /// <summary>
                /// 番号の表示。
                /// ０なら表示しない
                /// </summary>
                /// <param name="ufunction"></param>
                /// <param name="usno"></param>
                /// <returns></returns>
                public static string DispUNo(short ufunction, int usno)
                {
                        try
                        {
                                // A usno of 0 means there is no number to show, so the result is
                                // empty whatever ufunction is.
                                if (usno == 0)
                                {
                                        return "";
                                }

                                // The result is ufunction, a hyphen, then usno formatted with
                                // Global.EditUNo. For example, ufunction 3 gives "3-" followed by
                                // the formatted usno.
                                return ufunction + "-" + usno.ToString(Global.EditUNo);
                        }
                        catch (Exception e)
                        {
                                Bf.Errorlog(e);
                                return "";
                        }
                }

                /// <summary>
                /// 会社テーブルを読み、指定番号の用語記入欄を出力する。
                /// </summary>
                /// <param name="company"></param>
                /// <returns></returns>
                public static string DispCompany(short company, int mode)
                {
                        try
                        {
                                // The Get return is kept in Result, but the F fields below are
                                // read whatever it returned.
                                Result = Login.SCompany.Get(company);
                                DispColor = Login.SCompany.F.Color;

                                // Mode 0 and any unlisted mode give the name alone. Mode 1 gives
                                // "code : name" and mode 2 puts that in parentheses. The code uses
                                // the Global.EditShop format.
                                switch (mode)
                                {
                                        case 0:
                                                return Login.SCompany.F.CompanyName;
                                        case 1:
                                                return Login.SCompany.F.Company.ToString(Global.EditShop) + " : " + Login.SCompany.F.CompanyName;
                                        case 2:
                                                return "( " + Login.SCompany.F.Company.ToString(Global.EditShop) + " : " + Login.SCompany.F.CompanyName + " )";
                                        default:
                                                return Login.SCompany.F.CompanyName;
                                }
                        }
                        catch (Exception e)
                        {
                                Bf.Errorlog(e);
                                return "";
                        }
                }

                public static string DispDecimal(decimal value, string format)
                {
                        try
                        {
                                // Two more characters are added to the format and the last two
                                // output characters are cut off. For example, 1.29 with format
                                // "0.0" becomes "1.290" and then "1.2", whereas "0.0" alone would
                                // give "1.3".
                                string store = format + "00";
                                string buffer = value.ToString(store);

                                // Output shorter than two characters makes Substring throw below.
                                // The catch turns that into "".
                                if (buffer == "")
                                {
                                        return "";
                                }
                                else
                                {
                                        return buffer.Substring(0, buffer.Length - 2);
                                }
                        }
                        catch (Exception e)
                        {
                                Bf.Errorlog(e);
                                return "";
                        }
                }

                public static string DispGoods(short mode, short company, short goods)
                {
                        try
                        {
                                // Only modes 1 and 9 read the goods record, so only they update
                                // Result and DispColor. Mode 2 and any other mode return the
                                // formatted code and leave DispColor as it was.
                                switch (mode)
                                {
                                        case 1:
                                                Result = Login.SGoods.Get(company, goods);
                                                DispColor = Login.SGoods.F.Color;
                                                return Login.SGoods.F.GoodsName;
                                        case 2:
                                                return goods.ToString(Global.EditGoods);
                                        case 9:
                                                Result = Login.SGoods.Get(company, goods);
                                                DispColor = Login.SGoods.F.Color;
                                                // Mode 9 joins the formatted code and the goods name
                                                // with "/".
                                                return goods.ToString(Global.EditGoods) + "/" + Login.SGoods.F.GoodsName;
                                        default:
                                                return goods.ToString(Global.EditGoods);
                                }
                        }
                        catch (Exception e)
                        {
                                Bf.Errorlog(e);
                                return "";
                        }
                }

                /// <summary>  
                /// 語句名称テーブルを読み、指定番号での表示名称を出力する。
                /// </summary>
                /// <param name="company"></param>
                /// <param name="key1"></param>
                /// <param name="key2"></param>
                /// <returns></returns>
                public static string DispName(short company, short key1, int key2)
                {
                        // Unlike DispCompany, the Get return is discarded here and Result is not
                        // changed.
                        try
                        {
                                Login.SCodebook.Get(company, key1, key2);
                                DispColor = Login.SCodebook.F.Color;
                                return Login.SCodebook.F.Name;
                        }
                        catch (Exception e)
                        {
                                Bf.Errorlog(e);
                                return "";
                        }
                }

                public static string DispName(short company, short key1, string key2)
                {
                        try
                        {
                                // The string key is converted with Bf.ToInt32 and then used
                                // exactly as in the int overload.
                                Login.SCodebook.Get(company, key1, Bf.ToInt32(key2));
                                DispColor = Login.SCodebook.F.Color;
                                return Login.SCodebook.F.Name;
                        }
                        catch (Exception e)
                        {
                                Bf.Errorlog(e);
                                return "";
                        }
                }

                /// <summary>
                /// 語句名称テーブルを読み、指定番号での表示名称(Name2)を出力する。
                /// </summary>
                /// <param name="company"></param>
                /// <param name="key1"></param>
                /// <param name="key2"></param>
                /// <returns></returns>
                public static string DispName2(short company, short key1, int key2)
                {
                        try
                        {
                                Login.SCodebook.Get(company, key1, key2);
                                DispColor = Login.SCodebook.F.Color;
                                // This matches DispName except that it returns the record's second
                                // name field, Name2.
                                return Login.SCodebook.F.Name2;
                        }
                        catch (Exception e)
                        {
                                Bf.Errorlog(e);
                                return "";
                        }
                }

                /// <summary>
                /// This writes straight into the label instead of returning text. The label gets
                /// the code-book name and a fore color made from the record's color code.
                /// </summary>
                public static void DispName(System.Windows.Forms.Label label, short company, short key1, int key2)
                {
                        try
                        {
                                Login.SCodebook.Get(company, key1, key2);
                                DispColor = Login.SCodebook.F.Color;
                                label.Text = Login.SCodebook.F.Name;
                                label.ForeColor = Bf.SetForeColor(DispColor);
                        }
                        catch (Exception e)
                        {
                                // An exception after the Text assignment leaves the label with the
                                // new text but its old color.
                                Bf.Errorlog(e);
                        }
                }

                /// <summary>
                /// 店毎の語句名称テーブルを読み、指定番号での表示名称を出力する。
                /// </summary>
                /// <param name="company"></param>
                /// <param name="shop"></param>
                /// <param name="key1"></param>
                /// <param name="key2"></param>
                /// <returns></returns>
                public static string DispNameS(short company, short shop, short key1, int key2)
                {
                        try
                        {
                                // The lookup is keyed by shop as well as company, so the same
                                // key1/key2 pair can show different names per shop.
                                Login.SShopCode.Get(company, shop, key1, key2);
                                DispColor = Login.SShopCode.F.Color;
                                return Login.SShopCode.F.Name;
                        }
                        catch (Exception e)
                        {
                                Bf.Errorlog(e);
                                return "";
                        }
                }

                /// <summary>
                /// 店毎語句名称テーブルを読み、指定番号での表示名称(Name2)を出力する。
                /// </summary>
                /// <param name="company"></param>
                /// <param name="shop"></param>
                /// <param name="key1"></param>
                /// <param name="key2"></param>
                /// <returns></returns>
                public static string DispName2S(short company, short shop, short key1, int key2)
                {
                        try
                        {
                                Login.SShopCode.Get(company, shop, key1, key2);
                                DispColor = Login.SShopCode.F.Color;
                                // This is the per-shop form of DispName2 and returns Name2.
                                return Login.SShopCode.F.Name2;
                        }
                        catch (Exception e)
                        {
                                Bf.Errorlog(e);
                                return "";
                        }
                }

                public static string DispNumeric(short mode, double numeric)
                {
                        try
                        {
                                // None of the formats has a decimal point, so fractions are
                                // rounded to whole numbers; mode 1 shows 1234.6 as "1,235".
                                // Formats made only of '#' print no digits for zero, while those
                                // ending in '0' print "0".
                                switch (mode)
                                {
                                        case 0:		//  9(15) : 3桁カンマ整数+小数の有無
                                                // Because every placeholder is '#', a value of 0
                                                // gives "". This also applies to the default branch.
                                                return numeric.ToString("###,###,###,###,###");
                                        case 1:		//  9(15) : 3桁カンマ整数+小数の有無
                                                // This differs from mode 0 only in the final '0',
                                                // which makes zero print as "0".
                                                return numeric.ToString("###,###,###,###,##0");
                                        case 2:		//  a(15) : 整数+小数の有無
                                                return numeric.ToString("###############");
                                        case 3:		//  a(15) : 整数+小数の有無
                                                return numeric.ToString("##############0");
                                        case 10:	//  3桁カンマ-15桁 円
                                                // Zero is caught before formatting because the
                                                // format would give " 円". A non-zero value that
                                                // rounds to 0, such as 0.4, still yields " 円".
                                                if (numeric == 0)
                                                {
                                                        return "";
                                                }
                                                return numeric.ToString("###,###,###,###,### 円");
                                        case 11:	//  3桁カンマ-15桁 回
                                                if (numeric == 0)
                                                {
                                                        return "";
                                                }
                                                return numeric.ToString("###,###,###,###,### 回");
                                        case 12:	//  3桁カンマ-15桁 日
                                                if (numeric == 0)
                                                {
                                                        return "";
                                                }
                                                // The group separator repeats past the digits shown
                                                // in the format, so 1234567 prints as "1,234,567 日".
                                                return numeric.ToString("###,### 日");
                                        case 13:	//  3桁カンマ-15桁 件+小数の有無
                                                if (numeric == 0)
                                                {
                                                        return "";
                                                }
                                                return numeric.ToString("###,### 件");
                                        case 20:	//  3桁カンマ-15桁 円
                                                if (numeric == 0)
                                                {
                                                        // Modes 20 to 24 show zero explicitly with its unit,
                                                        // where modes 10 to 13 show it as "".
                                                        return "0 円";
                                                }
                                                // This is the only unit format ending in '0'. The
                                                // other unit formats here print just " 万円", " 日" and
                                                // so on for non-zero values under 0.5.
                                                return numeric.ToString("###,###,###,###,##0 円");
                                        case 21:	//  3桁カンマ-15桁 万円
                                                if (numeric == 0)
                                                {
                                                        return "0 万円";
                                                }
                                                return numeric.ToString("###,###,###,###,### 万円");
                                        case 22:	//  3桁カンマ-15桁 日
                                                if (numeric == 0)
                                                {
                                                        return "0 日";
                                                }
                                                return numeric.ToString("###,### 日");
                                        case 23:	//  3桁カンマ-15桁 件
                                                if (numeric == 0)
                                                {
                                                        return "0 件";
                                                }
                                                return numeric.ToString("###,### 件");
                                        case 24:	//  3桁カンマ-15桁 千円
                                                if (numeric == 0)
                                                {
                                                        return "0 千円";
                                                }
                                                return numeric.ToString("###,###,###,###,### 千円");
                                        default:
                                                return numeric.ToString("###,###,###,###,###");
                                }
                        }
                        catch (Exception e)
                        {
                                Bf.Errorlog(e);
                                return "";
                        }
                }
                public static string DispNumeric(short mode, decimal numeric)
                {
                        // A decimal is converted to double first, so digits beyond double
                        // precision are lost before formatting.
                        return Be.DispNumeric(mode, (double)numeric);
                }
                public static string DispNumeric(short mode, long numeric)
                {
                        return Be.DispNumeric(mode, (double)numeric);
                }
                public static string DispNumeric(short mode, int numeric)
                {
                        return Be.DispNumeric(mode, (double)numeric);
                }
                public static string DispNumeric(short mode, short numeric)
                {
                        return Be.DispNumeric(mode, (double)numeric);
                }
                public static string DispNumeric(short mode, float numeric)
                {
                        return Be.DispNumeric(mode, (double)numeric);
                }
                /// <summary>
                /// This overload has no try block, so conversion errors reach the caller.
                /// </summary>
                public static string DispNumeric(short mode, string numeric)
                {
                        // An empty string is formatted as 0, so the mode decides between "" and a
                        // "0 unit" text.
                        if (numeric == "")
                        {
                                return DispNumeric(mode, 0.0);
                        }
                        else
                        {
                                // The conversion uses the current culture. A null string gives 0,
                                // and a non-numeric string throws to the caller.
                                return DispNumeric(mode, System.Convert.ToDouble(numeric));
                        }
                }

                public static string DispShop(short company, short shop, string shopName, int mode)
                {
                        try
                        {
                                // A shop of 0 returns "" in every mode, even when a name was
                                // passed.
                                if (shop == 0)
                                {
                                        return "";
                                }

                                // Mode 0 and any unlisted mode give the name. Mode 1 gives "code :
                                // name" and mode 2 wraps it in parentheses. Mode 3 drops the
                                // spaces around the colon, and mode 9 gives the code only.
                                switch (mode)
                                {
                                        case 0:
                                                return shopName;
                                        case 1:
                                                return shop.ToString(Global.EditShop) + " : " + shopName;
                                        case 2:
                                                return "( " + shop.ToString(Global.EditShop) + " : " + shopName + " )";
                                        case 3:
                                                return shop.ToString(Global.EditShop) + ":" + shopName;
                                        case 9:
                                                return shop.ToString(Global.EditShop);
                                        default:
                                                return shopName;
                                }
                        }
                        catch (Exception e)
                        {
                                Bf.Errorlog(e);
                                return "";
                        }
                }

                /// <summary>
                /// 書店テーブルを読み、指定番号の名称を出力する。
                /// </summary>
                /// <param name="company"></param>
                /// <param name="shop"></param>
                /// <param name="mode">0=名称のみ, 1=shop+name, 2=(shop+name)</param>
                /// <returns></returns>
                public static string DispShop(short company, short shop, int mode)
                {
                        try
                        {
                                // The Get return is not kept in Result.
                                Login.SShop.Get(company, shop);
                                DispColor = Login.SShop.F.Color;
                                // The shop number passed on is the loaded record's own, so the
                                // zero check applies to what SShop.F holds after Get.
                                return Be.DispShop(Login.SShop.F.Company, Login.SShop.F.Shop, Login.SShop.F.ShopName, mode);
                        }
                        catch (Exception e)
                        {
                                Bf.Errorlog(e);
                                return "";
                        }
                }

                /// <summary>
                /// コントロールに書店を表示、Colorプロパティも変更する
                /// </summary>
                /// <param name="objectControl"></param>
                /// <param name="company"></param>
                /// <param name="shop"></param>
                /// <param name="mode"></param>
                public static void DispShop(System.Windows.Forms.Control objectControl, short company, short shop, int mode)
                {
                        try
                        {
                                Result = Login.SShop.Get(company, shop);
                                DispColor = Login.SShop.F.Color;

                                // The inner call always uses mode 1, so the text is always "( code
                                // : name )". If the loaded record's shop is 0, the inner call
                                // returns "" and the text becomes "(  )".
                                string buffer = Be.DispShop(Login.SShop.F.Company, Login.SShop.F.Shop, Login.SShop.F.ShopName, 1);
                                buffer = "( " + buffer + " )";

                                // The control is given the text together with the shop record's
                                // color code.
                                Bf.SetForeColor(objectControl, DispColor, buffer);
                        }
                        catch (Exception e)
                        {
                                Bf.Errorlog(e);
                        }
                }

                public static void DispShop(System.Windows.Forms.Control objectControl, short company, short shop, short desk, int mode)
                {
                        try
                        {
                                string buffer = "";

                                Result = Login.SShop.Get(company, shop);
                                // DispColor is still updated from the shop record, even though the
                                // control is handed the fixed color code "W" below.
                                DispColor = Login.SShop.F.Color;

                                buffer = Be.DispShop(Login.SShop.F.Company, Login.SShop.F.Shop, Login.SShop.F.ShopName, 1);
                                buffer = "( " + buffer + " )";

                                Bf.SetForeColor(objectControl, "W", buffer);
                        }
                        catch (Exception e)
                        {
                                Bf.Errorlog(e);
                        }
                }

                public static string DispShop(short company, short shop, short desk, int mode)
                {
                        try
                        {
                                string desk1 = "";
                                // A desk of 0 adds no suffix. Otherwise " / " and the code-book
                                // group-146 name are placed inside the parentheses.
                                if (desk != 0)
                                {
                                        desk1 = " / " + DispName(company, 146, desk);
                                }
                                string buffer = "";

                                // The shop is read after the desk lookup, so DispColor ends up as
                                // the shop's color, not the desk's.
                                Result = Login.SShop.Get(company, shop);
                                DispColor = Login.SShop.F.Color;

                                buffer = Be.DispShop(Login.SShop.F.Company, Login.SShop.F.Shop, Login.SShop.F.ShopName, 1);
                                // With a desk, the text takes the form "( code : name / desk )".
                                buffer = "( " + buffer + desk1 + " )";

                                return buffer;
                        }
                        catch (Exception e)
                        {
                                Bf.Errorlog(e);
                                return "";
                        }
                }

                /// <summary>
                /// 価格帯の表示名称の取得
                /// </summary>
                /// <param name="rank"></param>
                /// <returns></returns>
                public static string DispRank(int rank)
                {
                        try
                        {
                                // Company 1 and group 104 are fixed here, so the rank name does
                                // not vary with the caller's company.
                                return DispName(1, 104, rank);
                        }
                        catch (Exception e)
                        {
                                Bf.Errorlog(e);
                                return "";
                        }
                }

                public static string DispUser(int user)
                {
                        try
                        {
                                // Only the number is formatted, using Global.EditUser. No record
                                // is read, so DispColor is left unchanged.
                                return user.ToString(Global.EditUser);
                        }
                        catch (Exception e)
                        {
                                Bf.Errorlog(e);
                                return "";
                        }
                }

                public static string DispUserName(int user)
                {
                        try
                        {
                                Login.SUser.Get(user);
                                DispColor = Login.SUser.F.Color;
                                return Login.SUser.F.Name;
                        }
                        catch (Exception e)
                        {
                                Bf.Errorlog(e);
                                return "";
                        }
                }

                public static string DispUserName2(int user)
                {
                        try
                        {
                                Login.SUser.Get(user);
                                DispColor = Login.SUser.F.Color;
                                // This matches DispUserName except that it returns the user
                                // record's Name2.
                                return Login.SUser.F.Name2;
                        }
                        catch (Exception e)
                        {
                                Bf.Errorlog(e);
                                return "";
                        }
                }

                public static string DispTerminal(string terminal)
                {
                        try
                        {
                                // A new terminal holder is created on each call and loaded by
                                // Login.SerialNo. DispColor is not touched.
                                GalviRen.Data.LTerminal Terminal = new GalviRen.Data.LTerminal();
                                Terminal.Get(Login.SerialNo);
                                return Terminal.F.TName;
                        }
                        catch (Exception e)
                        {
                                Bf.Errorlog(e);
                                return "";
                        }
                }

                /// <summary>
                /// 干支(えと)の取得
                /// </summary>
                /// <param name="date"></param>
                /// <returns></returns>
                public static string DispEto(int date)
                {
                        try
                        {
                                if (date == 0)
                                {
                                        return "";
                                }

                                // The int is read as yyyymmdd, padded to eight digits, and its
                                // first four characters become the year.
                                string d = date.ToString("00000000");
                                short year = Convert.ToInt16(d.Substring(0, 4));

                                // The remainder counts from 1900. For example, 19840101 gives
                                // (1984 - 1900) % 12 = 0, which maps to 子. For years before 1900,
                                // C# gives a negative remainder, which falls to the default and
                                // returns "".
                                switch ((year - 1900) % 12)
                                {
                                        case 0: return "子";
                                        case 1: return "丑";
                                        case 2: return "寅";
                                        case 3: return "卯";
                                        case 4: return "辰";
                                        case 5: return "巳";
                                        case 6: return "午";
                                        case 7: return "未";
                                        case 8: return "申";
                                        case 9: return "酉";
                                        case 10: return "戌";
                                        case 11: return "亥";
                                        default: return "";
                                }
                        }
                        catch (Exception e)
                        {
                                Bf.Errorlog(e);
                                return "";
                        }
                }

                /// <summary>
                /// 星座
                /// </summary>
                /// <param name="date"></param>
                /// <returns></returns>
                public static string DispAstrology(int date)
                {
                        try
                        {
                                if (date == 0)
                                {
                                        return "";
                                }

                                string d = date.ToString("00000000");
                                // The last four characters form MMDD as a number. For example,
                                // 19840325 gives 325, which falls in the 321–419 range below.
                                short dd = Convert.ToInt16(d.Substring(4, 4));

                                if (dd >= 321 && dd <= 419) return "牡羊";
                                if (dd >= 420 && dd <= 520) return "牡牛";
                                if (dd >= 521 && dd <= 621) return "双子";
                                if (dd >= 622 && dd <= 722) return "蟹";
                                if (dd >= 723 && dd <= 822) return "獅子";
                                if (dd >= 823 && dd <= 922) return "乙女";
                                if (dd >= 923 && dd <= 1023) return "天秤";
                                if (dd >= 1024 && dd <= 1121) return "蠍";
                                if (dd >= 1122 && dd <= 1221) return "射手";
                                // This range wraps over the year end, so it tests with "or": late
                                // December (1222 and up) and early January (119 and below) both
                                // match.
                                if (dd >= 1222 || dd <= 119) return "山羊";
                                if (dd >= 120 && dd <= 218) return "水瓶";
                                if (dd >= 219 && dd <= 320) return "魚";

                                return "";
                        }
                        catch (Exception e)
                        {
                                Bf.Errorlog(e);
                                return "";
                        }
                }
        }
}
