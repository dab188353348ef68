/*
 * Determines whether a Gregorian date is a Japanese public holiday and returns its name, or an
 * empty string when it is not. FindHoliday checks, in order, the fixed-date, nth-Monday and
 * equinox rules in FindSyukujitu, then substitute holidays in IsHurikae, then days lying between
 * two holidays in IsKokumin, and finally the list of one-time holidays. The rule tables and the
 * weekday and equinox formulas are static, while day stepping and packing go through a new CSDate
 * instance in each call that needs them. Dates before 15 October 1582 are rejected with an
 * exception.
 */
using System;

namespace GalviRen.Compute
{
    /// <summary>
    ///　CsHoliday は営業日取得などに使用する祝日計算クラスです。
    /// </summary>
    public class CsHoliday
    {
        public CsHoliday()
        {
        }

        #region 定数定義

        /// <summary>
        /// グレゴリオ暦施行日
        /// </summary>
        private static int StartYear = 1582;
        /// <summary>
        /// Together with StartYear, these bound the earliest date FindHoliday accepts; an earlier
        /// year, month or day makes it throw.
        /// </summary>
        private static int StartMonth = 10;
        private static int StartDay = 15;

        #endregion

        #region 構造体定義

        /// <summary>
        ///　祝日法に定められた日付計算パターン
        /// </summary>
        private struct Syuku1
        {
            /// <summary>
            /// A holiday on a fixed month and day, applied only in years from StartYear through
            /// EndYear inclusive; an EndYear of 9999 keeps the rule in force for every later year
            /// the code can handle.
            /// </summary>
            public int StartYear;
            public int EndYear;
            public int Month;
            public int Day;
            public string Name;

            public Syuku1(int startYear, int endYear, int month, int day, string name)
            {
                StartYear = startYear;
                EndYear = endYear;
                Month = month;
                Day = day;
                Name = name;
            }
        }

        /// <summary>
        ///　祝日法に定められた日付計算パターン(月日計算タイプ)
        /// </summary>
        private struct Syuku2
        {
            public int StartYear;
            public int EndYear;
            public int Month;
            /// <summary>
            /// CountMonday is the ordinal of the Monday within Month, e.g. 2 for the second Monday.
            /// </summary>
            public int CountMonday;
            public string Name;

            public Syuku2(int startYear, int endYear, int month, int countMonday, string name)
            {
                StartYear = startYear;
                EndYear = endYear;
                Month = month;
                CountMonday = countMonday;
                Name = name;
            }
        }

        /// <summary>
        ///　１度だけ施行された祝日が格納された構造体
        /// </summary>
        private struct OnceHol
        {
            /// <summary>
            /// A holiday matched only on this exact year, month and day.
            /// </summary>
            public int Year;
            public int Month;
            public int Day;
            public string Name;

            public OnceHol(int year, int month, int day, string name)
            {
                Year = year;
                Month = month;
                Day = day;
                Name = name;
            }
        }

        #endregion

        #region 祝日オブジェクト

        /// <summary>
        /// Entries sharing a month and day, such as 29 April, have year ranges that do not overlap,
        /// so the first match found by the scan is the only one.
        /// </summary>
        private static Syuku1[] Syuku1List = new Syuku1[] {
                                                              
                new Syuku1(1948, 9999,  1,  1,   "元旦"            ), 
                new Syuku1(1948, 1999,  1, 15,   "成人の日"        ), 
                new Syuku1(1966, 9999,  2, 11,   "建国記念の日"    ), 
                new Syuku1(1948, 1988,  4, 29,   "天皇誕生日"      ),
                new Syuku1(1989, 2006,  4, 29,   "みどりの日"      ),
                new Syuku1(2007, 9999,  4, 29,   "昭和の日"        ),
                new Syuku1(1948, 9999,  5,  3,   "憲法記念日"      ),
                new Syuku1(2007, 9999,  5,  4,   "みどりの日"      ),
                new Syuku1(1948, 9999,  5,  5,   "こどもの日"      ),
                new Syuku1(1995, 2002,  7, 20,   "海の日"          ),
                new Syuku1(1966, 2002,  9, 15,   "敬老の日"        ), 
                new Syuku1(1966, 1999, 10, 10,   "体育の日"        ), 
                new Syuku1(1948, 9999, 11,  3,   "文化の日"        ), 
                new Syuku1(1948, 9999, 11, 23,   "勤労感謝の日"    ), 
                new Syuku1(1989, 9999, 12, 23,   "天皇誕生日"      )
		    };

        /// <summary>
        /// Consulted only for dates that fall on a Monday; from 2000, for example, the second
        /// Monday of January matches.
        /// </summary>
        private static Syuku2[] Syuku2List = new Syuku2[] {
              
                new Syuku2(2000, 9999,  1,  2,   "成人の日"        ), 
                new Syuku2(2003, 9999,  7,  3,   "海の日"          ), 
                new Syuku2(2003, 9999,  9,  3,   "敬老の日"        ), 
                new Syuku2(2000, 9999, 10,  2,   "体育の日"        )
            };


        /// <summary>
        /// Matched by exact year, month and day, and only after every rule-based check has failed.
        /// </summary>
        private static OnceHol[] OnceHolList = new OnceHol[] {
                
                new OnceHol(1959, 4, 10, "皇太子明仁親王の結婚の儀"), 
                new OnceHol(1989, 2, 24, "昭和天皇の大喪の礼"      ), 
                new OnceHol(1990, 11, 12, "即位礼正殿の儀"   ), 
                new OnceHol(1993, 6, 9, "皇太子徳仁親王の結婚の儀" )
            };
        #endregion

        #region メソッド

        /// <summary>
        /// 曜日インデックスを取得する
        /// </summary>
        /// <param name="year">調べる年</param>
        /// <param name="month">調べる月</param>
        /// <param name="day">調べる日</param>
        /// <returns>曜日インデックス。0が日曜から始まり、6が土曜になる。</returns>
        private static int GetDayIndexOfWeek(int year, int month, int day)
        {
            try
            {
                int cnt = 0;

                // January and February are treated as months 13 and 14 of the previous year so
                // that the leap day falls at the end of the counted year. Example: 1 January 2024
                // becomes month 13 of 2023, and 2023 + 505 - 20 + 5 + 35 + 1 = 2549, with 2549 % 7
                // = 1, a Monday.
                if (month < 3)
                {
                    year--;
                    month += 12;
                }

                cnt = (year + year / 4 - year / 100 + year / 400 + (13 * month + 8) / 5 + day) % 7;

                return cnt;
            }
            catch (Exception cEp)
            {
                throw cEp;
            }
        }

        /// <summary>
        /// 指定日付が祝日かどうか調べる。
        /// </summary>
        /// <param name="year">年の値</param>
        /// <param name="month">月の値</param>
        /// <param name="day">日の値</param>
        /// <returns>祝日の場合は祝日名を返す。なければ空欄を返す。グレゴリオ暦施行日以前が指定されると、例外が発生する。</returns>
        public string FindHoliday(Int16 year, Int16 month, Int16 day)
        {
            try
            {
                if ((year < StartYear) ||
                    (year == StartYear && month < StartMonth) ||
                    (year == StartYear && month == StartMonth && day < StartDay))
                {
                    throw (new Exception("西暦1582年10月15日金曜日(グレゴリオ暦施行日)以前は祝日の取得はできません。"));
                }

                string Wret = "";

                //祝日のチェック
                Wret = this.FindSyukujitu(year, month, day);
                if (Wret != "")
                {
                    return Wret;
                }

                // Substitute and in-between days are considered only once the date has no
                // rule-based holiday of its own, so a rule-based holiday is always reported under
                // its own name.
                if (this.IsHurikae(year, month, day))
                    return "振替休日";

                if (this.IsKokumin(year, month, day))
                    return "国民の休日";

                //一度限り施行された祝日のチェック
                for (int cnt = 0; cnt < OnceHolList.Length; cnt++)
                {
                    if (year == OnceHolList[cnt].Year && month == OnceHolList[cnt].Month && day == OnceHolList[cnt].Day)
                    {
                        return OnceHolList[cnt].Name;
                    }
                }
                return "";
            }
            catch (Exception cEp)
            {
                throw cEp;
            }

        }

        /// <summary>
        /// 指定した日が祝日かどうかを調べる。
        /// </summary>
        /// <param name="date">調べる日付</param>
        /// <returns>祝日でなければ空文字列、祝日であれば祝日名を返す</returns>
        private string FindSyukujitu(int date)
        {
            try
            {
                // Unpacks a YYYYMMDD value with CSDate.Split, so IsKokumin can pass the packed
                // neighbouring dates it gets from DaySub and DayAdd.
                CSDate wDate = new CSDate();

                Int16 year = 0, month = 0, day = 0;

                wDate.Split(date, ref year, ref month, ref day);

                return this.FindSyukujitu(year, month, day);
            }
            catch (Exception cEp)
            {
                throw cEp;
            }

        }

        /// <summary>
        /// 指定した年月日が祝日かどうかを調べる。
        /// </summary>
        /// <param name="year">年</param>
        /// <param name="month">月</param>
        /// <param name="day">日</param>
        /// <returns>祝日でなければ空文字列、祝日であれば祝日名を返す</returns>
        private string FindSyukujitu(Int16 year, Int16 month, Int16 day)
        {
            try
            {
                for (int cnt = 0; cnt < Syuku1List.Length; cnt++)
                {
                    //開始、終了年の制限
                    if (year >= Syuku1List[cnt].StartYear && year <= Syuku1List[cnt].EndYear)
                    {
                        if (month == Syuku1List[cnt].Month && day == Syuku1List[cnt].Day)
                        {
                            return Syuku1List[cnt].Name;
                        }
                    }
                }

                //第n月曜日が祝日
                if (GetDayIndexOfWeek(year, month, day) == 1) //年,月,日は月曜日
                {
                    //何回目の月曜であるかを求める
                    int num_of_monday = (day - 1) / 7 + 1;
                    // The ordinal depends on the day number alone, with days 1 to 7 as the first
                    // Monday and 8 to 14 as the second, so Monday 8 January 2024 is the second
                    // Monday and matches 成人の日 from 2000.
                    for (int cnt = 0; cnt < Syuku2List.Length; cnt++)
                    {
                        //開始、終了年の制限
                        if (year >= Syuku2List[cnt].StartYear && year <= Syuku2List[cnt].EndYear)
                        {
                            if (month == Syuku2List[cnt].Month && num_of_monday == Syuku2List[cnt].CountMonday)
                            {
                                return Syuku2List[cnt].Name;
                            }
                        }
                    }
                }

                //春分の日
                if (month == 3 && day == GetDayOfSpring(year))
                {
                    return "春分の日";
                }

                //秋分の日
                if (month == 9 && day == GetDayOfAutumn(year))
                {
                    return "秋分の日";
                }

                // Years outside the equinox formula ranges give day 0, which no real day equals,
                // so no equinox holiday is found for them.
                return "";
            }
            catch (Exception cEp)
            {
                throw cEp;
            }

        }

        /// <summary>
        /// 指定した年月日が振替休日かどうかを調べる。
        /// </summary>
        /// <param name="year">年</param>
        /// <param name="month">月</param>
        /// <param name="day">日</param>
        /// <returns>祝日振替なら true, そうでなければ false</returns>
        private bool IsHurikae(Int16 year, Int16 month, Int16 day)
        {
            try
            {
                CSDate wDate = new CSDate();

                // Subtracting the weekday index lands on the Sunday of the same week, and a Sunday
                // maps to itself; that Sunday must be a rule-based holiday for any substitute day
                // to exist.
                int wBaseDay = wDate.DaySub(year, month, day, GetDayIndexOfWeek(year, month, day));

                Int16 wYear = 0, wMonth = 0, wDay = 0;

                wDate.Split(wBaseDay, ref wYear, ref wMonth, ref wDay);

                string wSyuku = this.FindSyukujitu(wYear, wMonth, wDay);

                if (year < 2007)
                {
                    //日曜日が祝日の場合、その翌月曜日を振替休日とする
                    if (GetDayIndexOfWeek(year, month, day) == 1 && wSyuku != "")
                    {
                        return true;
                    }
                }
                else
                {
                    //日曜日が祝日の場合、その翌日から前日まで祝日が続いていれば振替休日とする
                    if (wSyuku != "")
                    {
                        // From 2007, every day from that Monday up to the day before the target
                        // must also be a holiday. Tuesday 6 May 2008 qualifies because Sunday 4
                        // May and Monday 5 May are both holidays, and a Monday target passes with
                        // no days to check. The target itself is not checked here, since
                        // FindHoliday has already ruled out a rule-based holiday on it.
                        for (int cnt = 1; cnt < GetDayIndexOfWeek(year, month, day); cnt++)
                        {
                            int wDayadd = wDate.DayAdd(wBaseDay, cnt);
                            Int16 wYearadd = 0;
                            Int16 wMonthadd = 0;
                            Int16 wDayadd2 = 0;
                            wDate.Split(wDayadd, ref wYearadd, ref wMonthadd, ref wDayadd2);

                            if (this.FindSyukujitu(wYearadd, wMonthadd, wDayadd2) == "")
                            {
                                return false;
                            }

                        }
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                return false;

            }
            catch (Exception cEp)
            {
                throw cEp;
            }

        }

        /// <summary>
        /// 指定した年月日が国民の休日かどうかを調べる。
        /// </summary>
        /// <param name="year">年</param>
        /// <param name="month">月</param>
        /// <param name="day">日</param>
        /// <returns>国民の休日なら true, そうでなければ false</returns>
        private bool IsKokumin(Int16 year, Int16 month, Int16 day)
        {
            try
            {
                CSDate wDate = new CSDate();

                // The neighbouring days are checked only against rule-based holidays from
                // FindSyukujitu, not against substitute or one-time holidays.
                int wHDay = wDate.DaySub(wDate.Join(ref year, ref month, ref day), 1);
                int wHDate = wDate.DayAdd(wDate.Join(ref year, ref month, ref day), 1);

                string wSyuku = this.FindSyukujitu(wHDay);
                string wSyukuK = this.FindSyukujitu(wHDate);

                // Before 2007 a Sunday or a substitute day cannot become an in-between holiday;
                // from 2007, both neighbours being holidays is enough. Example: 22 September 2009
                // lies between 敬老の日 on Monday the 21st and 秋分の日 on the 23rd, so it returns true.
                if (year < 2007)
                {
                    if (GetDayIndexOfWeek(year, month, day) == 0 || this.IsHurikae(year, month, day))
                        return false;

                    if (wSyuku != "" && wSyukuK != "")
                    {
                        return true;
                    }
                }
                else
                {
                    if (wSyuku != "" && wSyukuK != "")
                    {
                        return true;
                    }
                }
                return false;
            }
            catch (Exception cEp)
            {
                throw cEp;
            }

        }

        /// <summary>
        /// 指定した年の春分の日を求める。
        /// </summary>
        /// <param name="year">年</param>
        /// <returns>春分の日</returns>
        private static int GetDayOfSpring(int year)
        {
            try
            {
                // Each year range has its own constant, plus 0.242194 times the years since 1980,
                // minus an integer quarter-year count, truncated to a day of March. Example: 2024
                // gives 20.8431 + 10.656536 - 11 = 20.49..., so 20 March; years outside 1851 to
                // 2150 return 0.
                if (1851 <= year && year <= 1899)
                {
                    return (int)(19.8277 + 0.242194 * (year - 1980) - (int)((year - 1983) / 4));
                }
                else if (1900 <= year && year <= 1979)
                {
                    return (int)(20.8357 + 0.242194 * (year - 1980) - (int)((year - 1983) / 4));
                }
                else if (1980 <= year && year <= 2099)
                {
                    return (int)(20.8431 + 0.242194 * (year - 1980) - (int)((year - 1980) / 4));
                }
                else if (2100 <= year && year <= 2150)
                {
                    return (int)(21.851 + 0.242194 * (year - 1980) - (int)((year - 1980) / 4));
                }
                else
                {
                    return 0;
                }
            }
            catch (Exception cEp)
            {
                throw cEp;
            }
        }

        /// <summary>
        /// 指定した年の秋分の日を求める。
        /// </summary>
        /// <param name="year">年</param>
        /// <returns>秋分の日</returns>
        private static int GetDayOfAutumn(int year)
        {
            try
            {
                // Same shape as the spring formula with September constants: 2024 gives 23.2488 +
                // 10.656536 - 11 = 22.90..., so 22 September; years outside 1851 to 2150 return 0.
                if (1851 <= year && year <= 1899)
                {
                    return (int)(22.2588 + 0.242194 * (year - 1980) - (int)((year - 1983) / 4));

                }
                else if (1900 <= year && year <= 1979)
                {
                    return (int)(23.2588 + 0.242194 * (year - 1980) - (int)((year - 1983) / 4));
                }
                else if (1980 <= year && year <= 2099)
                {
                    return (int)(23.2488 + 0.242194 * (year - 1980) - (int)((year - 1980) / 4));
                }
                else if (2100 <= year && year <= 2150)
                {
                    return (int)(24.2488 + 0.242194 * (year - 1980) - (int)((year - 1980) / 4));
                }
                else
                {
                    return 0;
                }
            }
            catch (Exception cEp)
            {
                throw cEp;
            }
        }


        #endregion
    }
}
