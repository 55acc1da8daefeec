/*
 * Computes three labels for a single Gregorian day, all at once in the constructor. The Gregorian
 * holiday is looked up by month and day. The solar term is found by stepping a fixed number of
 * minutes per year from a base term. The lunar holiday comes from the lunar month and day given by
 * ChineseLunisolarCalendar. Each label is an empty string when the day has none.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Selnetix.CustomControl
{
    /// <summary>
    /// 某一公历日期的节日与节气：公历节日、二十四节气、农历节日；该日没有时为空串
    /// </summary>
    public class ChineseCalendarHelperV2
    {
        /// <summary>
        /// One calendar instance shared by all helpers for the lunar conversions.
        /// </summary>
        static ChineseLunisolarCalendar ChineseCalendar = new ChineseLunisolarCalendar();

        //二十四节气，从小寒开始
        static string[] twentyFourDays = new string[] { "小寒", "大寒", "立春", "雨水", "惊蛰", "春分", "清明", "谷雨", "立夏", "小满", "芒种", "夏至", "小暑", "大暑", "立秋", "处暑", "白露", "秋分", "寒露", "霜降", "立冬", "小雪", "大雪", "冬至" };
        //各节气距一年起点的分钟数（起点 1900-01-06 02:05 为小寒，回归年按 525948.76 分钟计）
        static int[] termMinutes = new int[] { 0, 21208, 42467, 63836, 85337, 107014, 128867, 150921, 173149, 195551, 218072, 240693, 263343, 285989, 308563, 331033, 353350, 375494, 397447, 419210, 440795, 462224, 483532, 504758 };
        static DateTime termBase = new DateTime(1900, 1, 6, 2, 5, 0);

        //公历节日，键为 月*100+日
        static Dictionary<int, string> dateHolidays = new Dictionary<int, string>()
        {
            { 101, "元旦" }, { 214, "情人节" }, { 308, "妇女节" }, { 312, "植树节" }, { 401, "愚人节" },
            { 501, "劳动节" }, { 504, "青年节" }, { 601, "儿童节" }, { 701, "建党节" }, { 801, "建军节" },
            { 910, "教师节" }, { 1001, "国庆节" }, { 1225, "圣诞节" }
        };

        //农历节日，键为 月*100+日（闰月不算）
        static Dictionary<int, string> chineseHolidays = new Dictionary<int, string>()
        {
            { 101, "春节" }, { 115, "元宵节" }, { 505, "端午节" }, { 707, "七夕" }, { 715, "中元节" },
            { 815, "中秋节" }, { 909, "重阳节" }, { 1208, "腊八节" }, { 1223, "小年" }
        };

        /// <summary>
        /// 计算指定日期的节日与节气
        /// </summary>
        /// <param name="date">公历日期</param>
        /// <exception cref="ChineseCalendarException">日期不在农历可换算的范围内</exception>
        public ChineseCalendarHelperV2(DateTime date)
        {
            date = date.Date;
            // The next day must also be in range, because the New Year's Eve check reads the lunar
            // month and day of date.AddDays(1).
            if (date < ChineseCalendar.MinSupportedDateTime || date.AddDays(1) > ChineseCalendar.MaxSupportedDateTime)
            {
                throw new ChineseCalendarException(string.Format("日期超出农历范围：{0:yyyy-MM-dd}", date));
            }

            string holiday;
            // Key is month*100+day; for example, 1 October gives 1001.
            DateHoliday = dateHolidays.TryGetValue(date.Month * 100 + date.Day, out holiday) ? holiday : string.Empty;

            ChineseTwentyFourDay = string.Empty;
            // 节气落在当年：从该年小寒起逐个推算
            for (int i = 0; i < termMinutes.Length; i++)
            {
                // For a date in 2024 the offset is 525948.76*124 = 65217646.24 minutes plus
                // termMinutes[i]. Only the calendar day of the result is compared, and the first
                // match ends the loop.
                DateTime termDate = termBase.AddMinutes(525948.76 * (date.Year - 1900) + termMinutes[i]);
                if (termDate.Date == date)
                {
                    ChineseTwentyFourDay = twentyFourDays[i];
                    break;
                }
            }

            ChineseCalendarHoliday = string.Empty;
            // The leap month is looked up for the lunar year of the date, which for January or
            // February dates can be the previous Gregorian year.
            int year = ChineseCalendar.GetYear(date);
            int month = ChineseCalendar.GetMonth(date);
            int day = ChineseCalendar.GetDayOfMonth(date);
            int leapMonth = ChineseCalendar.GetLeapMonth(year);
            // 有闰月的年份，闰月及其后的月份序号比月名大一
            if (leapMonth > 0 && month >= leapMonth)
            {
                if (month == leapMonth)
                {
                    // A day inside the leap month gets no lunar holiday, so ChineseCalendarHoliday
                    // stays empty. Example: with leapMonth 5, month 5 returns here, while month 6
                    // becomes 5, so its fifth day matches key 505.
                    return;
                }
                month--;
            }
            // When no key matches, the day is labelled 除夕 if the next day is lunar month 1, day 1.
            if (chineseHolidays.TryGetValue(month * 100 + day, out holiday))
            {
                ChineseCalendarHoliday = holiday;
            }
            else if (ChineseCalendar.GetMonth(date.AddDays(1)) == 1 && ChineseCalendar.GetDayOfMonth(date.AddDays(1)) == 1)
            {
                // 春节前一天
                ChineseCalendarHoliday = "除夕";
            }
        }

        /// <summary>
        /// 公历节日
        /// </summary>
        public string DateHoliday { get; private set; }

        /// <summary>
        /// 二十四节气
        /// </summary>
        public string ChineseTwentyFourDay { get; private set; }

        /// <summary>
        /// 农历节日
        /// </summary>
        public string ChineseCalendarHoliday { get; private set; }
    }
}
