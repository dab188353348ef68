/*
 * Provides date arithmetic on dates packed as YYYYMMDD integers, where many methods treat 0 as an
 * unset date and return early. Split and Join convert between the packed integer and its parts.
 * DayMax supplies month lengths, which DayAdd, DaySub, DaySum, MonthAdd and MonthSub use as they
 * walk month by month instead of using DateTime. DayChange and DaySum2 step day by day and ask an
 * LCalendar instance, with Global.Company, whether each day is a holiday. ComputeUruu splits a
 * period ending at a base date into leap-year and other-year portions and reports rejection
 * through the shared Status and StatusMessage fields; DaySpan mode 1 also leaves its result in
 * Age.
 */
using System;
using System.Windows.Forms;
using GalviRen.Data;
using GalviRen.Common;

namespace GalviRen.Compute
{
    #region 日付演算クラス(CSDate)

    /// <summary>
    ///　日付演算に関するクラスです。
    /// </summary>
    public class CSDate
    {

        public CSDate()
        {
        }

        #region パブリックメソッド

        /// <summary>
        ///　年月日をパックした8桁の数字を切り崩して年・月・日で返します。
        /// </summary>
        /// <param name="date">YYYYMMDD形式の整数値</param>
        /// <param name="year">年</param>
        /// <param name="month">月</param>
        /// <param name="day">日</param>
        public void Split(int date, ref Int16 year, ref Int16 month, ref Int16 day)
        {
            try
            {
                // A date of 0 returns at once and leaves year, month and day holding whatever the
                // caller passed in, so callers that start them at 0 get 0, 0 and 0 back.
                if (date == 0)
                {
                    return;
                }
                // The value is zero-padded to eight characters and cut at fixed positions:
                // 20240305 becomes "20240305", giving year 2024, month 3 and day 5.
                string wYM = date.ToString("00000000");
                year = Convert.ToInt16(wYM.Substring(0, 4));
                month = Convert.ToInt16(wYM.Substring(4, 2));
                day = Convert.ToInt16(wYM.Substring(6, 2));
            }
            catch (Exception cEp)
            {
                throw cEp;
            }
        }


        /// <summary>
        ///　年月日をパックした8桁の数字を切り崩して年・月・日で返します。
        /// </summary>
        /// <param name="date">YYYYMMDD形式の整数値</param>
        /// <param name="year">年</param>
        /// <param name="month">月</param>
        /// <param name="day">日</param>
        public void Split(int date, ref int year, ref int month, ref int day)
        {
            try
            {
                // Same fixed-position cut as the Int16 overload, converted with Convert.ToInt32; a
                // 0 date again leaves the ref arguments untouched.
                if (date == 0)
                {
                    return;
                }
                string wYM = date.ToString("00000000");
                year = Convert.ToInt32(wYM.Substring(0, 4));
                month = Convert.ToInt32(wYM.Substring(4, 2));
                day = Convert.ToInt32(wYM.Substring(6, 2));
            }
            catch (Exception cEp)
            {
                throw cEp;
            }
        }


        /// <summary>
        /// 年月日をパックした8桁の数字を切り崩して年と月日(MMDD)として返します。
        /// </summary>
        /// <param name="date">YYYYMMDD形式の整数値</param>
        /// <param name="year">年</param>
        /// <param name="monthday">月日(MMDD)</param>
        public void Split(int date, ref Int16 year, ref Int16 monthday)
        {
            try
            {
                if (date == 0)
                {
                    return;
                }
                // The last four digits become one number, so 20240305 yields year 2024 and
                // monthday 305; comparing two such values orders dates within a year, which
                // DaySpan and YearSpan rely on.
                string wYMD = date.ToString("00000000");
                year = Convert.ToInt16(wYMD.Substring(0, 4));
                monthday = Convert.ToInt16(wYMD.Substring(4, 4));
            }
            catch (Exception cEp)
            {
                throw cEp;
            }
        }

        /// <summary>
        /// 年月日をパックした8桁の数字を切り崩して年と月日(MMDD)として返します。
        /// </summary>
        /// <param name="date">YYYYMMDD形式の整数値</param>
        /// <param name="year">年</param>
        /// <param name="monthday">月日(MMDD)</param>
        public void Split(int date, ref int year, ref int monthday)
        {
            try
            {
                if (date == 0)
                {
                    return;
                }
                // Int32 form of the year and MMDD split; a 0 date leaves both ref arguments as
                // passed.
                string wYMD = date.ToString("00000000");
                year = Convert.ToInt32(wYMD.Substring(0, 4));
                monthday = Convert.ToInt32(wYMD.Substring(4, 4));
            }
            catch (Exception cEp)
            {
                throw cEp;
            }
        }

        /// <summary>
        /// 指定年月日から一か月分の最大値を返します。
        /// </summary>
        /// <param name="date">YYYYMMDD形式の整数値</param>
        public Int16 DayMax(int date)
        {
            Int16 wYear = 0;
            Int16 wMonth = 0;
            Int16 wDay = 0;

            try
            {
                // Only the year and month of the date are used; a 0 date leaves both at 0, and
                // month 0 falls to the default of 30 in the two-argument overload.
                Split(date , ref wYear, ref wMonth, ref wDay);
                return DayMax(wYear, wMonth);

            }
            catch (Exception cEp)
            {
                throw cEp;
            }
        }

        /// <summary>
        /// 年と月から一か月分の最大値を返します。
        /// </summary>
        /// <param name="year">年</param>
        /// <param name="month">月</param>
        public Int16 DayMax(Int16 year, Int16 month)
        {
            try
            {
                // February gives 29 when the year divides by 4 and 28 otherwise, e.g. 2024 gives
                // 29 and 2023 gives 28.
                if (month == 2)
                {
                    if (year % 4 == 0)
                    {
                        return 29;
                    }
                    else
                    {
                        return 28;
                    }
                }
                else
                {
                    // Months 1, 3, 5, 7, 8, 10 and 12 give 31; every other value, including
                    // out-of-range months such as 0 or 13, falls to the default of 30.
                    switch (month)
                    {
                        case 1:
                        case 3:
                        case 5:
                        case 7:
                        case 8:
                        case 10:
                        case 12:
                            {
                                return 31;
                            }

                        default:
                            {
                                return 30;
                            }

                    }
                }
            }
            catch (Exception cEp)
            {
                throw cEp;
            }
        }

        /// <summary>
        ///　年月日をパックした8桁の数字を生成します。
        /// </summary>
        /// <param name="year">年</param>
        /// <param name="month">月</param>
        /// <param name="day">日</param>
        public int Join(ref Int16 year, ref Int16 month, ref Int16 day)
        {
            try
            {
                // Each part is zero-padded and concatenated before parsing, so 2024, 3, 5 becomes
                // "20240305" and then 20240305; the ref arguments are only read, never assigned.
                return Convert.ToInt32(year.ToString("0000") + month.ToString("00") + day.ToString("00"));
            }
            catch (Exception cEp)
            {
                throw cEp;
            }
        }


        /// <summary>
        ///　年月日をパックした8桁の数字を生成します。
        /// </summary>
        /// <param name="year">年</param>
        /// <param name="month">月</param>
        /// <param name="day">日</param>
        public int Join(ref int year, ref int month, ref int day)
        {
            try
            {
                // Same padding and concatenation as the Int16 ref overload; ref here only passes
                // the values in.
                return Convert.ToInt32(year.ToString("0000") + month.ToString("00") + day.ToString("00"));
            }
            catch (Exception cEp)
            {
                throw cEp;
            }
        }


        /// <summary>
        /// 年月日をパックした8桁の数字を生成します。
        /// </summary>
        /// <param name="year">年</param>
        /// <param name="month">月</param>
        /// <param name="day">日</param>
        public int Join(Int16 year, Int16 month, Int16 day)
        {
            try
            {
                // By-value form of the same packing, used where callers have no variables to pass
                // by ref.
                return Convert.ToInt32(year.ToString("0000") + month.ToString("00") + day.ToString("00"));
            }
            catch (Exception cEp)
            {
                throw cEp;
            }
        }


        /// <summary>
        /// 年月日をパックした8桁の数字を生成します。
        /// </summary>
        /// <param name="year">年</param>
        /// <param name="month">月</param>
        /// <param name="day">日</param>
        public int Join(int year, int month, int day)
        {
            try
            {
                return Convert.ToInt32(year.ToString("0000") + month.ToString("00") + day.ToString("00"));
            }
            catch (Exception cEp)
            {
                throw cEp;
            }
        }

        /// <summary>
        /// Returns the time between two date and time pairs, with dates as YYYYMMDD and times as
        /// HHMMSS integers; Result is set true on each path that returns.
        /// </summary>
        public StructElaps ComputeElapsTime(int fromDate, int fromTime, int toDate, int toTime)
        {
            try
            {
                StructElaps wReturn = new StructElaps();
                // If either date is 0, the result is all zeros with an empty Display and no
                // parsing is attempted.
                if (fromDate == 0 || toDate == 0)
                {
                    wReturn.Days = 0;
                    wReturn.HH = 0;
                    wReturn.MM = 0;
                    wReturn.SS = 0;
                    wReturn.Display = "";
                    wReturn.Result = true;
                    return wReturn;
                }

                // The date is formatted with the literal pattern "0000/00/00" (20240105 becomes
                // "2024/01/05"). The time is padded to six digits, of which only hours and minutes
                // are used, so 83000 gives "08:30" and the seconds digits are dropped.
                DateTime wFrom = DateTime.Parse(fromDate.ToString("0000/00/00") + " " + fromTime.ToString("000000").Substring(0, 2) + ":" + fromTime.ToString("000000").Substring(2, 2));
                DateTime wTo = DateTime.Parse(toDate.ToString("0000/00/00") + " " + toTime.ToString("000000").Substring(0, 2) + ":" + toTime.ToString("000000").Substring(2, 2));

                // Both parsed values carry zero seconds, so the span's Seconds, and therefore SS,
                // is 0.
                TimeSpan wSpan = wTo - wFrom;
                wReturn.Days = wSpan.Days;
                wReturn.HH = wSpan.Hours;
                wReturn.MM = wSpan.Minutes;
                wReturn.SS = wSpan.Seconds;
                // Display folds whole days into hours, followed by unpadded minutes: 20240101
                // 083000 to 20240102 104500 is 1 day 2 hours 15 minutes, shown as "26:15".
                wReturn.Display = (wReturn.Days * 24 + wReturn.HH).ToString("##,##0") + ":" + wReturn.MM.ToString("#0");

                wReturn.Result = true;
                return wReturn;

            }
            catch (Exception cEp)
            {
                throw cEp;
            }
        }

        /// <summary>
        /// 年月日をパックした8桁の数字が表す日の年を取得します。
        /// </summary>
        /// <param name="date">YYYYMMDD形式の整数値</param>
        public Int16 GetYear(int date)
        {
            try
            {
                // The date is zero-padded to eight characters and its first four characters are
                // passed to Bf.ToInt16; ComputeUruu compares these years to tell whether two dates
                // share a year.
                return Bf.ToInt16(date.ToString("00000000").Substring(0, 4));
            }
            catch (Exception cEp)
            {
                throw cEp;
            }
        }

        /// <summary>
        /// 溯り・先払い計算
        /// </summary>
        /// <param name="baseDate">基準日</param>
        /// <param name="tDays">通常日数</param>
        /// <param name="eDays">違約課金日数</param>
        /// <param name="leap">返却値を格納する構造体(閏年期間・閏年以外期間日数)</param>
        /// <returns>成功:true 失敗:false</returns>
        public bool ComputeUruu(int baseDate, int tDays, int eDays, ref StructLeap leap)
        {

            try
            {
                // The output structure and the Status fields are reset first, so each call reports
                // only its own outcome, even when it returns false.
                leap.NTDays = 0;
                leap.NEDays = 0;
                leap.UTDays = 0;
                leap.UEDays = 0;

                Status = true;
                StatusMessage = "";

                int wTDays = tDays;
                int wEDays = eDays;

                // A period of zero length, or a missing base date, is rejected with false and a
                // reason in StatusMessage, leaving every field of leap at 0.
                if (wTDays == 0 && wEDays == 0)
                {
                    Status = false;
                    StatusMessage = "通常日数・違約日数未設定";
                    return false;
                }

                if (baseDate == 0)
                {
                    Status = false;
                    StatusMessage = "基準日未設定";
                    return false;
                }

                int wBase = baseDate;
                int wHDay = 0;
                bool wIsUruu = false;


                // wHDay is the day just before the period: counting back tDays + eDays from the
                // base date, the period covers the days after wHDay up to and including the base
                // date. Convert.ToInt16 throws OverflowException when the sum exceeds 32767.
                wHDay = DaySub(wBase, System.Convert.ToInt16(wTDays + wEDays));


                //同一年かどうかの判定
                if (GetYear(wBase) == GetYear(wHDay))
                {
                    //同じ年の場合
                    if (IsUruu(wBase))
                    {
                        wIsUruu = true;
                    }

                    // When the whole period lies in one year, all of it goes to the leap-year
                    // fields or all of it to the other-year fields, keeping the normal and
                    // penalty-charge counts exactly as given.
                    if (wIsUruu)
                    {
                        leap.UTDays = wTDays;
                        leap.UEDays = wEDays;
                    }
                    else
                    {
                        leap.NTDays = wTDays;
                        leap.NEDays = wEDays;
                    }
                }
                else
                {
                    //年が違う場合
                    int wChainDay = wBase; //ループ内で使用
                    int wSubDays = 0;
                    int wSubCnt = 0;

                    //無限ループ対策として99回で強制的に抜ける
                    for (; wSubCnt < 99 && leap.UTDays + leap.UEDays + leap.NTDays + leap.NEDays < tDays + eDays; wSubCnt++)
                    {
                        // Subtracting 10000 from a packed date moves it back one year with the
                        // same month and day. Pass 0 handles the base year, pass 1 the year
                        // before, and so on, until the four totals reach tDays + eDays.
                        wChainDay = wBase - wSubCnt * 10000;

                        if (IsUruu(wChainDay))
                        {
                            wIsUruu = true;
                        }
                        else
                        {
                            wIsUruu = false;
                        }

                        if (GetYear(wChainDay) == GetYear(wBase))
                        {
                            // In the base year the period runs from 1 January through the base
                            // date inclusive, hence the +1 on the DaySum difference.
                            wSubDays = DaySum(Convert.ToInt32(GetYear(wChainDay) + "0101"), wChainDay) + 1;
                        }
                        else
                        {
                            if (GetYear(wChainDay) > GetYear(wHDay))
                            {
                                // Years lying wholly between the two ends contribute every day
                                // from 1 January to 31 December, inclusive of both.
                                wSubDays = DaySum(Convert.ToInt32(GetYear(wChainDay) + "0101"), Convert.ToInt32(GetYear(wChainDay) + "1231")) + 1;
                            }
                            else
                            {
                                // In wHDay's year only the days after wHDay through 31 December
                                // count, so there is no +1 here, since wHDay itself lies outside
                                // the period.
                                wSubDays = DaySum(wHDay, Convert.ToInt32(GetYear(wChainDay) + "1231"));
                            }
                        }

                        // Penalty-charge days are taken from the most recent years first: while
                        // wEDays remains, a year's days go to the E fields, and once it runs out
                        // the rest go to the T fields. Example: base 20240110 with tDays 20 and
                        // eDays 5 gives wHDay 20231216. 2024 contributes 10 days, split 5 to
                        // UEDays and 5 to UTDays, then 2023 contributes 15 to NTDays, ending with
                        // UT 5, UE 5, NT 15 and NE 0.
                        if (wIsUruu)
                        {
                            if (wEDays == 0)
                            {
                                leap.UTDays = leap.UTDays + wSubDays;
                                leap.UEDays = leap.UEDays;
                                wTDays = wTDays - wSubDays;
                                wEDays = wEDays;
                            }
                            else
                            {
                                // If the remaining penalty days are fewer than this year's days,
                                // all of them are placed here and the rest of the year counts as
                                // normal days; otherwise the whole year counts as penalty days and
                                // wEDays shrinks by it.
                                if (wEDays < wSubDays)
                                {
                                    leap.UTDays = leap.UTDays + (wSubDays - wEDays);
                                    leap.UEDays = leap.UEDays + wEDays;
                                    wTDays = wTDays - (wSubDays - wEDays);
                                    wEDays = wEDays - wEDays;
                                }
                                else
                                {
                                    leap.UTDays = leap.UTDays;
                                    leap.UEDays = leap.UEDays + wSubDays;
                                    wTDays = wTDays;
                                    wEDays = wEDays - wSubDays;
                                }
                            }

                        }
                        else
                        {
                            if (wEDays == 0)
                            {
                                leap.NTDays = leap.NTDays + wSubDays;
                                leap.NEDays = leap.NEDays;
                                wTDays = wTDays - wSubDays;
                                wEDays = wEDays;
                            }
                            else
                            {
                                // Same split for non-leap years. With <= an exact match puts the
                                // whole year in NEDays and zeroes wEDays, the same outcome the
                                // leap branch reaches through its else path.
                                if (wEDays <= wSubDays)
                                {
                                    leap.NTDays = leap.NTDays + (wSubDays - wEDays);
                                    leap.NEDays = leap.NEDays + wEDays;
                                    wTDays = wTDays - (wSubDays - wEDays);
                                    wEDays = wEDays - wEDays;
                                }
                                else
                                {
                                    leap.NTDays = leap.NTDays;
                                    leap.NEDays = leap.NEDays + wSubDays;
                                    wTDays = wTDays;
                                    wEDays = wEDays - wSubDays;
                                }
                            }
                        }
                    }
                }

                // true is returned whenever the inputs pass the checks, including when the loop
                // reaches its pass limit before the totals are filled.
                return true;

            }
            catch (Exception cEp)
            {
                throw cEp;
            }

        }

        /// <summary>
        /// 閏年判定
        /// </summary>
        /// <param name="date">YYYYMMDD形式の整数値</param>
        /// <returns>成功:true 失敗:false</returns>
        public bool IsUruu(int date)
        {
            try
            {
                Int16 wYear = 0;
                Int16 wMonth = 0;
                Int16 wDay = 0;

                Split(date, ref wYear, ref wMonth, ref wDay);
                // Applies the full Gregorian rule to the year part: divisible by 4 and not by 100
                // unless also by 400. So 2024 and 2000 are leap years, 1900 and 2023 are not, and
                // a 0 date splits to year 0, which counts as leap.
                return !((wYear % 4 != 0) || ((wYear % 100 == 0) && (wYear % 400 != 0)));
            }
            catch (Exception cEp)
            {
                throw cEp;
            }

        }

        /// <summary>
        ///　指定日付を指定日数分加算します。
        /// </summary>
        /// <param name="date">YYYYMMDD形式の整数値</param>
        /// <param name="days">加える日数。負数は不可</param>
        public int DayAdd(int date, int days)
        {
            try
            {
                Int16 wYear = 0;
                Int16 wMonth = 0;
                Int16 wDay = 0;
                Split(date, ref wYear, ref wMonth, ref wDay);
                // Splits the packed date and defers to the part-based overload, so the result is
                // again a packed YYYYMMDD value.
                return DayAdd(wYear, wMonth, wDay, days);
            }
            catch (Exception cEp)
            {
                throw cEp;
            }
        }

        /// <summary>
        ///　指定日付を指定日数分加算します。
        /// </summary>
        /// <param name="year">年</param>
        /// <param name="month">月</param>
        /// <param name="day">日</param>
        /// <param name="days">加える日数。負数は不可</param>
        public int DayAdd(Int16 year, Int16 month, Int16 day, int days)
        {
            try
            {
                Int16 wMonthMax = 0;

                Int16 wXyear = year;
                Int16 wXmonth = month;
                Int16 wXday = day;


                // The day of the month and the days to add are combined, then whole months are
                // peeled off until the remainder fits in the current month: 20240130 plus 5 gives
                // 35, and after January's 31 that leaves 4 in February, so 20240204.
                int wDays = days + day;

                for (; ; )
                {
                    wMonthMax = DayMax(wXyear, wXmonth);

                    if (wDays <= wMonthMax)
                    {
                        return Convert.ToInt32(wXyear.ToString("0000") + wXmonth.ToString("00") + wDays.ToString("00"));
                    }

                    wDays = (short)(wDays - wMonthMax);

                    // Passing December rolls over to January of the next year before the next
                    // month length is taken.
                    if (wXmonth == 12)
                    {
                        wXyear = (short)(wXyear + 1);
                        wXmonth = 1;
                    }
                    else
                    {
                        wXmonth = (short)(wXmonth + 1);
                    }

                }

            }
            catch (Exception cEp)
            {
                throw cEp;
            }
        }

        /// <summary>
        ///　指定日付が休日の場合、休日でない日まで前後に移動した日付を返します。
        /// </summary>
        /// <param name="year">年</param>
        /// <param name="month">月</param>
        /// <param name="day">日</param>
        /// <param name="mode">0,2:翌日方向 1,3:前日方向</param>
        public int DayChange(Int16 year, Int16 month, Int16 day, Int16 mode)
        {
            try
            {
                // Packs the parts with Join and defers to the packed-date overload, so both
                // overloads share one search loop.
                return DayChange(Join(ref year, ref month, ref day), mode);
            }
            catch (Exception cEp)
            {
                throw cEp;
            }
        }

        /// <summary>
        ///　指定日付が休日の場合、休日でない日まで前後に移動した日付を返します。
        /// </summary>
        /// <param name="date">YYYYMMDD形式の整数値</param>
        /// <param name="mode">0,2:翌日方向 1,3:前日方向</param>
        public int DayChange(int date, Int16 mode)
        {
            try
            {
                int wDate = date;
                Int16 wKind = 0;
                LCalendar wKL;

                // Modes 0 and 1 query calendar kind 0 and modes 2 and 3 query kind 1; the
                // direction of travel is chosen separately in the switch below.
                if (mode == 0 || mode == 1)
                {
                    wKind = 0;
                }
                else
                {
                    wKind = 1;
                }

                // One LCalendar instance is reused for every step of the search.
                wKL = new LCalendar();
                for (; ; )
                {
                    // The date is returned as soon as LCalendar reports it is not a holiday for
                    // Global.Company, so a non-holiday input comes back unchanged; otherwise the
                    // date moves one day forward for modes 0 and 2, or back for 1 and 3, and is
                    // checked again.
                    if (wKL.IsHoliday(Global.Company, wKind, wDate) == false)
                    {
                        return wDate;
                    }

                    switch (mode)
                    {
                        case 0:
                        case 2:
                            {
                                wDate = DayAdd(wDate, 1);
                                break;
                            }
                        case 1:
                        case 3:
                            {
                                wDate = DaySub(wDate, 1);
                                break;
                            }
                    }
                }
            }
            catch (Exception cEp)
            {
                throw cEp;
            }
        }

        /// <summary>
        ///　指定日付から指定日数分減算します。
        /// </summary>
        /// <param name="date">YYYYMMDD形式の整数値</param>
        /// <param name="days">減じる日数。負数は不可</param>
        public int DaySub(int date, int days)
        {
            try
            {
                Int16 wYear = 0;
                Int16 wMonth = 0;
                Int16 wDay = 0;
                Split(date, ref wYear, ref wMonth, ref wDay);
                // Splits the packed date and defers to the part-based overload.
                return DaySub(wYear, wMonth, wDay, days);
            }
            catch (Exception cEp)
            {
                throw cEp;
            }
        }

        /// <summary>
        ///　指定日付から指定日数分減算します。
        /// </summary>
        /// <param name="year">年</param>
        /// <param name="month">月</param>
        /// <param name="day">日</param>
        /// <param name="days">減じる日数。負数は不可</param>
        public int DaySub(Int16 year, Int16 month, Int16 day, int days)
        {
            try
            {
                Int16 wXyear = year;
                Int16 wXmonth = month;
                int wXday = day;
                int wDays = days;

                for (; ; )
                {
                    // The parameter days itself is the running count. Days are taken from the
                    // current month while fewer remain than the current day number; when the day
                    // would reach 0, the walk moves to the previous month's end instead. Example:
                    // 20240305 minus 5: 5 is not greater than 5, so days becomes 0, February gives
                    // 29, and 20240229 is returned.
                    if (wXday > days)
                    {
                        wXday = wXday - days;
                        return Convert.ToInt32(wXyear.ToString("0000") + wXmonth.ToString("00") + wXday.ToString("00"));
                    }

                    days = days - wXday;

                    if (wXmonth == 1)
                    {
                        wXyear = (short)(wXyear - 1);
                        wXmonth = 12;
                    }
                    else
                    {
                        wXmonth = (short)(wXmonth - 1);
                    }

                    // After moving back a month, the current day becomes that month's length from
                    // DayMax, and January steps back to December of the previous year.
                    wXday = (short)DayMax(wXyear, wXmonth);
                }
            }
            catch (Exception cEp)
            {
                throw cEp;
            }
        }

        /// <summary>
        ///　指定日付から指定日付まで何日になるかを返します。
        /// </summary>
        /// <param name="fromDate">YYYYMMDD形式の整数値</param>
        /// <param name="toDate">YYYYMMDD形式の整数値</param>
        /// <returns>1日経過していれば1</returns>
        public int DaySum(int fromDate, int toDate)
        {
            Int16 wFyear = 0, wFmonth = 0, wFday = 0;
            Int16 wTyear = 0, wTmonth = 0, wTday = 0;
            Int32 wSumDay = 0;

            try
            {
                // A 0 on either side gives 0 instead of a span.
                if (fromDate == 0 || toDate == 0)
                {
                    return 0;                   
                }

                //開始と終了の高低チェック
                if (fromDate > toDate)
                {
                    // The earlier date always goes into the wF parts and the later one into wT, so
                    // the month walk below always runs forward; the sign is restored at the end.
                    Split(toDate, ref wFyear, ref wFmonth, ref wFday);
                    Split(fromDate, ref wTyear, ref wTmonth, ref wTday);
                }
                else
                {
                    Split(fromDate, ref wFyear, ref wFmonth, ref wFday);
                    Split(toDate, ref wTyear, ref wTmonth, ref wTday);
                }

                //ループ回避対策
                for (; ; )
                {
                    // Whole month lengths are added from the earlier date's month up to, but not
                    // including, the later date's month, so dates in the same month add nothing
                    // here.
                    if (wFyear == wTyear && wFmonth == wTmonth)
                    {
                        break;
                    }

                    //単月処理前にOverflow対策
                    if (wSumDay > 32000)
                    {
                        //Overflowしたら抜けて結果として無限扱いにする
                        break;
                    }

                    wSumDay = wSumDay + DayMax(wFyear, wFmonth);

                    if (wFmonth == 12)
                    {
                        wFyear++;
                        wFmonth = 1;
                    }
                    else
                    {
                        wFmonth++;
                    }
                }

                if (fromDate > toDate)
                {
                    // Adding the later day and subtracting the earlier day turns the month total
                    // into a day difference. For 20240130 to 20240305, January's 31 plus
                    // February's 29 gives 60, then 60 + 5 - 30 = 35; the reversed order returns
                    // -35, and equal dates give 0.
                    wSumDay = (wSumDay + wTday - wFday) * -1;
                }
                else
                {
                    wSumDay = (wSumDay + wTday - wFday);
                }

                return wSumDay;

            }
            catch (Exception cEp)
            {
                throw cEp;
            }
        }


        /// <summary>
        ///　指定日付から指定営業日まで何営業日になるかを返します。
        /// </summary>
        /// <param name="fromDate">YYYYMMDD形式の整数値</param>
        /// <param name="toDate">YYYYMMDD形式の整数値</param>
        /// <returns>1営業日経過していれば1</returns>
        public int DaySum2(int fromDate, int toDate)
        {
            // Counts the calendar days from fromDate through toDate, both inclusive, for which
            // LCalendar with kind 0 reports no holiday.
            LCalendar wKL = new LCalendar();
            int wUseDay = 0;

            try
            {
                if (fromDate == 0 || toDate == 0)
                {
                    return 0;
                }
                else
                {
                    //ループ回避対策
                    for (; ; )
                    {
                        //単月処理前にOverflow対策
                        if (wUseDay > 32000)
                        {
                            //Overflowしたら抜けて結果として無限扱いにする
                            break;
                        }

                        if (wKL.IsHoliday(Global.Company, 0, fromDate) == false)
                        {
                            wUseDay++;
                        }

                        // The date is checked before it is advanced, and the loop stops only after
                        // passing toDate, so toDate itself is counted; when fromDate is already
                        // later than toDate, only fromDate is checked and the result is 0 or 1.
                        fromDate = DayAdd(fromDate, 1);

                        if (fromDate > toDate)
                        {
                            break;
                        }
                    }
                }

                return wUseDay;
            }
            catch (Exception cEp)
            {
                throw cEp;
            }
        }

        /// <summary>
        ///　年月日をパックした8桁の数字に指定月数を加算した年月日を取得します。
        /// </summary>
        /// <param name="date">YYYYMMDD形式の整数値</param>
        /// <param name="monthAdd">加える月数</param>
        /// <param name="mode">0:同日 1:月初 2:月末 3:前日 4:翌日</param>
        /// <returns>年月日をパックした8桁の数字</returns>
        public int MonthAdd(int date, int monthAdd, int mode)
        {
            try
            {
                Int16 wYear = 0;
                Int16 wMonth = 0;
                Int16 wDay = 0;
                Int16 wCount = 0;

                // A 0 date or a zero month count comes back unchanged, without any mode being
                // applied.
                if (date == 0)
                {
                    return date;
                }

                if (monthAdd == 0)
                {
                    return date;
                }

                Split(date, ref wYear, ref wMonth, ref wDay);
                // The month advances one step per pass, with December rolling into January of the
                // next year, and the mode is applied only after exactly monthAdd steps.
                for (; ; )
                {
                    wMonth++;
                    if (wMonth > 12)
                    {
                        wYear++;
                        wMonth = 1;
                    }

                    wCount++;

                    if (wCount == monthAdd)
                    {

                        switch (mode)
                        {
                            case 0:
                                {
                                    // Mode 0 keeps the day but clamps it to the new month's
                                    // length, so 20240131 plus one month gives 20240229.
                                    if (wDay > DayMax(wYear, wMonth)) wDay = DayMax(wYear, wMonth);
                                    return Convert.ToInt32(wYear.ToString("0000") + wMonth.ToString("00") + wDay.ToString("00"));
                                }
                            case 1:
                                {
                                    return Convert.ToInt32(wYear.ToString("0000") + wMonth.ToString("00") + "01");
                                }
                            case 2:
                                {
                                    // Mode 2 takes the month end from DayMax, so 20240115 plus one
                                    // month gives 20240229.
                                    return Convert.ToInt32(wYear.ToString("0000") + wMonth.ToString("00") + DayMax(wYear, wMonth).ToString("00"));
                                }
                            case 3:
                                {
                                    // Modes 3 and 4 step one day from the original day number
                                    // within the target month, using the part-based DaySub and
                                    // DayAdd overloads.
                                    return DaySub(wYear, wMonth, wDay, 1);
                                }
                            case 4:
                                {
                                    return DayAdd(wYear, wMonth, wDay, 1);
                                }
                            default :
                                {
                                    return Convert.ToInt32(wYear.ToString("0000") + wMonth.ToString("00") + wDay.ToString("00"));
                                }
                        }
                    }
                }

            }
            catch (Exception cEp)
            {
                throw cEp;
            }
        }


        /// <summary>
        ///　年月日をパックした8桁の数字から指定月数を減算した年月日を取得します。
        /// </summary>
        /// <param name="date">YYYYMMDD形式の整数値</param>
        /// <param name="monthSub">減じる月数</param>
        /// <param name="mode">0:同日 1:月初 2:月末 3:前日 4:翌日</param>
        /// <returns>年月日をパックした8桁の数字</returns>
        public int MonthSub(int date, int monthSub, Int16 mode)
        {
            try
            {
                Int16 wYear = 0;
                Int16 wMonth = 0;
                Int16 wDay = 0;
                Int16 wCount = 0;

                if (date == 0)
                {
                    return date;
                }

                if (monthSub == 0)
                {
                    return date;
                }


                Split(date, ref wYear, ref wMonth, ref wDay);
                for (; ; )
                {
                    // Mirror of MonthAdd, stepping back one month per pass with January rolling to
                    // December of the previous year; for example 20240331 minus one month in mode
                    // 0 gives 20240229.
                    wMonth--;
                    if (wMonth == 0)
                    {
                        wYear--;
                        wMonth = 12;
                    }

                    wCount++;

                    if (wCount == monthSub)
                    {
                        switch (mode)
                        {
                            case 0:
                                {
                                    if (wDay > DayMax(wYear, wMonth)) wDay = DayMax(wYear, wMonth);
                                    return Convert.ToInt32(wYear.ToString("0000") + wMonth.ToString("00") + wDay.ToString("00"));
                                }
                            case 1:
                                {
                                    return Convert.ToInt32(wYear.ToString("0000") + wMonth.ToString("00") + "01");
                                }
                            case 2:
                                {
                                    return Convert.ToInt32(wYear.ToString("0000") + wMonth.ToString("00") + DayMax(wYear,wMonth).ToString("00"));
                                }
                            case 3:
                                {
                                    return DaySub(wYear,wMonth,wDay,1);
                                }
                            case 4:
                                {
                                    return DayAdd(wYear, wMonth, wDay, 1);
                                }

                            default :
                                {
                                    return Convert.ToInt32(wYear.ToString("0000") + wMonth.ToString("00") + wDay.ToString("00"));
                                }
                        }
                    }
                }

            }
            catch (Exception cEp)
            {
                throw cEp;
            }
        }


        /// <summary>
        ///　年月日を8桁に変換した数が表す月の月初の年月日を取得します。
        /// </summary>
        /// <param name="date">YYYYMMDD形式の整数値</param>
        /// <returns>月初の年月日をパックした8桁の数字</returns>
        public int MonthFirst(int date)
        {
            Int16 wYear = 0;
            Int16 wMonth = 0;
            Int16 wDay = 0;

            try
            {
                Split(date, ref wYear, ref wMonth, ref wDay);
                // A 0 date splits to zeros, so the result is the integer 1 parsed from "00000001".
                return Convert.ToInt32(wYear.ToString("0000") + wMonth.ToString("00") + "01");
            }
            catch (Exception cEp)
            {
                throw cEp;
            }
        }

        /// <summary>
        /// 年月日を8桁に変換した数が表す月の月末の年月日を取得
        /// </summary>
        /// <param name="date">YYYYMMDD形式の整数値</param>
        /// <returns>月末の年月日をパックした8桁の数字</returns>
        public int MonthLast(int date)
        {
            Int16 wYear = 0;
            Int16 wMonth = 0;
            Int16 wDay = 0;

            try
            {
                Split(date, ref wYear, ref wMonth, ref wDay);
                // The day is replaced by DayMax of the same date, so 20240215 gives 20240229.
                return Convert.ToInt32(wYear.ToString("0000") + wMonth.ToString("00") + DayMax(date).ToString("00"));
            }
            catch (Exception cEp)
            {
                throw cEp;
            }
        }

        /// <summary>
        /// 対象日と基準日の年齢等を求める
        /// </summary>
        /// <param name="mode">モード 1:年齢(YY歳) 2:年数(YY年)  3:年月(YY年MM月) 8:ヶ月(MM月) 9:年数(YY) 10:ヶ月(MM)</param>
        /// <param name="date">YYYYMMDD形式の整数値</param>
        /// <param name="basedate">YYYYMMDD形式の整数値</param>
        public string DaySpan(Int16 mode, int date, int basedate)
        {
            try
            {
                int wSpan = 0;

                if (date == 0 || basedate == 0)
                {
                    return "";
                }

                // The two dates are swapped when needed so that date is never later than basedate,
                // and spans are measured forward from the earlier date regardless of argument
                // order.
                if (basedate < date)
                {
                    wSpan = date;
                    date = basedate;
                    basedate = wSpan;
                }

                Int16 wAge = 0;
                Int16 wYear = 0;
                Int16 wMonthDay = 0;
                Int16 wMonth = 0;
                Int16 wDay = 0;

                Int16 wByear = 0;
                Int16 wBmonthDay = 0;
                Int16 wBmonth = 0;
                Int16 wBday = 0;

                // For the whole-year modes, each date is split into a year and an MMDD value, so
                // one comparison tells whether the anniversary has been reached.
                Split(date, ref wYear, ref wMonthDay);
                Split(basedate, ref wByear, ref wBmonthDay);
                switch (mode)
                {
                    case 1:
                        {
                            // A year is taken off when basedate's MMDD falls before date's: date
                            // 19900415 with basedate 20240414 gives 34 - 1 = 33, while basedate
                            // 20240415 gives 34.
                            wAge = (short)(wByear - wYear);
                            if (wBmonthDay < wMonthDay)
                            {
                                wAge = (short)(wAge - 1);
                            }

                            // Of all the modes, only mode 1 stores its figure in the public Age
                            // field.
                            Age = wAge;
                            if (wAge == 0)
                            {
                                return "0 歳";
                            }
                            else
                            {
                                return wAge.ToString() + " 歳";
                            }

                        }

                    case 2:
                        {
                            // Same whole-year count as mode 1, with a year suffix and without
                            // updating Age.
                            wAge = (short)(wByear - wYear);
                            if (wBmonthDay < wMonthDay)
                            {
                                wAge = (short)(wAge - 1);
                            }

                            return wAge.ToString() + " 年";
                        }

                    case 3:
                        {
                            Split(date, ref wYear, ref wMonth, ref wDay);
                            Split(basedate, ref wByear, ref wBmonth, ref wBday);

                            // Months are counted with wDay = base day - (start day - 1): a
                            // negative value borrows one month, and a month count below zero
                            // borrows a year. Example: date 20230120 with basedate 20240318 gives
                            // 1 year 2 months, then wDay 18 - 19 = -1, so 1 year 1 month; basedate
                            // 20230219 gives wDay 0 and already counts a full month.
                            wYear = (short)(wByear - wYear);
                            wMonth = (short)(wBmonth - wMonth);
                            wDay = (short)(wBday - (wDay - 1));

                            if (wDay < 0)
                            {
                                wMonth--;
                            }

                            if (wMonth < 0)
                            {
                                wYear--;
                                wMonth = (short)(wMonth + 12);
                            }

                            return wYear.ToString() + " 年 " + wMonth.ToString() + " ヶ月";
                        }

                    case 8:
                        {
                            Split(date, ref wYear, ref wMonth, ref wDay);
                            Split(basedate, ref wByear, ref wBmonth, ref wBday);

                            wYear = (short)(wByear - wYear);
                            wMonth = (short)(wBmonth - wMonth);
                            wDay = (short)(wBday - (wDay - 1));

                            if (wDay < 0)
                            {
                                wMonth--;
                            }

                            if (wMonth < 0)
                            {
                                wYear--;
                                wMonth = (short)(wMonth + 12);
                            }

                            // Mode 8 returns the same span in total months, so 1 year 1 month
                            // becomes "13 ヶ月".
                            return Convert.ToString((wYear * 12) + wMonth) + " ヶ月";
                        }

                    case 9:
                        {
                            // Mode 9 is the whole-year count of mode 2 with no suffix.
                            wAge = (short)(wByear - wYear);
                            if (wBmonthDay < wMonthDay)
                            {
                                wAge = (short)(wAge - 1);
                            }

                            return wAge.ToString();
                        }

                    case 10:
                        {
                            Split(date, ref wYear, ref wMonth, ref wDay);
                            Split(basedate, ref wByear, ref wBmonth, ref wBday);

                            wYear = (short)(wByear - wYear);
                            wMonth = (short)(wBmonth - wMonth);
                            wDay = (short)(wBday - (wDay - 1));

                            if (wDay < 0)
                            {
                                wMonth--;
                            }

                            if (wMonth < 0)
                            {
                                wYear--;
                                wMonth = (short)(wMonth + 12);
                            }

                            // Mode 10 is the month total of mode 8 with no suffix.
                            return Convert.ToString((wYear * 12) + wMonth);
                        }

                    default:
                        {
                            // Unknown modes return an empty string, as does a 0 date on either
                            // side.
                            return "";
                        }
                }


            }
            catch (Exception cEp)
            {
                throw cEp;
            }
        }

        /// <summary>
        /// 対象日と基準日の年数を求める
        /// </summary>
        /// <param name="date">YYYYMMDD形式の整数値</param>
        /// <param name="basedate">YYYYMMDD形式の整数値</param>
        public int YearSpan(int date, int basedate)
        {
            try
            {
                int wSpan = 0;

                if (date == 0 || basedate == 0)
                {
                    return 0;
                }

                // Uses the same ordering and anniversary rule as DaySpan modes 1, 2 and 9,
                // returning the count as a number; a 0 date on either side gives 0.
                if (basedate < date)
                {
                    wSpan = date;
                    date = basedate;
                    basedate = wSpan;
                }

                Int16 wYear = 0;
                Int16 wMonthDay = 0;

                Int16 wByear = 0;
                Int16 wBmonthDay = 0;

                Split(date, ref wYear, ref wMonthDay);
                Split(basedate, ref wByear, ref wBmonthDay);

                wYear = (short)(wByear - wYear);

                if (wBmonthDay < wMonthDay)
                {
                    wYear = (short)(wYear - 1);
                }

                if (wYear == 0)
                {
                    return 0;
                }

                return wYear;

            }
            catch (Exception cEp)
            {
                throw cEp;
            }
        }

        #endregion

        /// <summary>
        /// Set only by DaySpan mode 1, and otherwise left at its last value.
        /// </summary>
        public Int16 Age = 0;
        /// <summary>
        /// Status and StatusMessage are written only by ComputeUruu: reset to true and empty at its
        /// start, then set to false with a reason when its inputs are rejected.
        /// </summary>
        public bool Status = true;
        public string StatusMessage = "";

        #region Structure
        /// <summary>
        /// Result of ComputeElapsTime: the span split into days, hours, minutes and seconds, a
        /// total-hours:minutes Display string, and Result set true when the method returns.
        /// </summary>
        public struct StructElaps
        {
            public int Days;
            public int HH;
            public int MM;
            public int SS;
            public string Display;
            public bool Result;
        }

        /// <summary>
        /// Filled by ComputeUruu: NTDays and NEDays hold the normal and penalty-charge days falling
        /// in non-leap years, and UTDays and UEDays hold the same for leap years.
        /// </summary>
        public struct StructLeap
        {
            public int NTDays;
            public int NEDays;
            public int UTDays;
            public int UEDays;
        }

        #endregion
    }
    #endregion
}
