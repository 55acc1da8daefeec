/*
 * Formats dates as Chinese lunisolar text using the framework's ChineseLunisolarCalendar, held in
 * one shared static instance. GetChineseDateTime reads the year, month and day from that calendar
 * and removes the leap-month offset from the month number. It then joins the outputs of GetYear,
 * GetMonth and GetDay. The DateTime overloads of GetMonth and GetDay do the same lookup for a
 * single part. The int overloads map numbers onto fixed name tables, and when a number is out of
 * range they log an error and return an empty string.
 */
using System;
using System.Text;
using System.Globalization;
using Selnetix.Language;
using Selnetix.Comm;

namespace Selnetix.CustomControl
{
  public static class ChineseCalendarHelper
  {
    static ChineseLunisolarCalendar ChineseCalendar = new ChineseLunisolarCalendar();
    
    static string[] tg = new string[] { "甲", "乙", "丙", "丁", "戊", "己", "庚", "辛", "壬", "癸" }; 
    static string[] dz = new string[] { "子", "丑", "寅", "卯", "辰", "巳", "午", "未", "申", "酉", "戌", "亥" }; 
    static string[] sx = new string[] { "鼠", "牛", "虎", "兔", "龙", "蛇", "马", "羊", "猴", "鸡", "狗", "猪" };
    static string[] months = new string[] { "正", LanguageManager.GetString(CommKey.Comm_Key1404), LanguageManager.GetString(CommKey.Comm_Key1405), LanguageManager.GetString(CommKey.Comm_Key1406), LanguageManager.GetString(CommKey.Comm_Key1407), LanguageManager.GetString(CommKey.Comm_Key1408), "七", "八", "九", "十", "十一", "十二(腊)" };
    static string[] dayPrefixes = new string[] { "初", "十", "廿", LanguageManager.GetString(CommKey.Comm_Key1405) };
    static string[] days = new string[] { "一", "二", "三", "四", "五", "六", "七", "八", "九", "十" };

    /// <summary>
    /// MinValue and MaxValue expose the calendar's supported range; the calendar methods used below
    /// throw ArgumentOutOfRangeException for dates outside it.
    /// </summary>
    public static DateTime MinValue { get { return ChineseCalendar.MinSupportedDateTime; } }
    public static DateTime MaxValue { get { return ChineseCalendar.MaxSupportedDateTime; } }
    public static string GetYear(int year)
    {
      if (year > 3)
      {
        // Both cycles are counted from year 4, so year 4 gives index 0 in both tables. For 2024,
        // (2024-4)%10 is 0 and (2024-4)%12 is 8, and the zodiac table shares the branch index.
        int tgi = (year - 4) % 10;
        int dzi = (year - 4) % 12;
        return tg[tgi] + dz[dzi] + "[" + sx[dzi] + "]";  
      }
      else
      {
        Log.WriteLog("无效的年份!", LogLevel.Error);
        return string.Empty;
      }
    }

    public static string GetMonth(int month)
    {
      if (month > 0 && month < 13)
      {
        return months[month - 1];
      }
      else
      {
        Log.WriteLog("无效的月份!", LogLevel.Error);
        return string.Empty;
      }
    }

    public static string GetMonth(DateTime datetime)
    {
      int month = ChineseCalendar.GetMonth(datetime);
      int leapMonth = ChineseCalendar.GetLeapMonth(ChineseCalendar.GetYear(datetime));
      // In a leap year the calendar numbers the months 1 to 13, and GetLeapMonth gives the number
      // of the inserted month, so every month from there on shifts down one. With leapMonth 5,
      // months 5 and 6 become 4 and 5.
      if (leapMonth > 0 && month >= leapMonth)
        month--;
      return ChineseCalendarHelper.GetMonth(month);
    }

    public static string GetDay(int day)
    {
      if (day > 0 && day < 32)
      {
        // Days 1-10 take prefix 0, 11-19 take prefix 1, 21-29 take prefix 2 and 31 takes prefix 3;
        // day 15 gives dayPrefixes[1] + days[4]. Days 20 and 30 instead put days[1] or days[2]
        // before dayPrefixes[1].
        if (day != 20 && day != 30)
          return dayPrefixes[(day - 1) / 10] + days[(day - 1) % 10]; 
        else 
          return days[((day - 1) / 10)] + dayPrefixes[1];
      }
      else
      {
        Log.WriteLog("无效的日!", LogLevel.Error);
        return string.Empty;
      }
    }

    public static string GetDay(DateTime datetime)
    {
      try
      {
        // Years up to 1960 yield an empty string, and any exception from the calendar is also
        // turned into an empty string.
        if (datetime.Year > 1960)
        {
          int day = ChineseCalendar.GetDayOfMonth(datetime);
          return ChineseCalendarHelper.GetDay(day);
        }
        else
          return string.Empty;
      }
      catch { return string.Empty; }
    }

    public static string GetChineseDateTime(DateTime datetime)
    {
      int year = ChineseCalendar.GetYear(datetime);
      int month = ChineseCalendar.GetMonth(datetime);
      int day = ChineseCalendar.GetDayOfMonth(datetime);
      int leapMonth = ChineseCalendar.GetLeapMonth(year);
      bool IsLeapMonth = false;
      if (leapMonth > 0)
      {
        if (leapMonth == month)
        {
          IsLeapMonth = true;
          // A leap month gets the leap marker and the number of the month it repeats.
          month--;
        }
        else if (month > leapMonth)
        {
          month--;
        }
      }
      return GetYear(year) + "年" + (IsLeapMonth ? "闰" : string.Empty) + GetMonth(month) + "月" + GetDay(day);
    }
  }
}
