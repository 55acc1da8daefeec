/*
 * Helpers that present enum values and numbers as display text for binding. The Fill methods pair
 * each enum value with its LanguageManager text, GetEnumType does the reverse lookup from text to
 * value, and the remaining methods map numbers or weekdays to Chinese characters or localized day
 * names.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections.ObjectModel;
using Selnetix.Language;

namespace Selnetix.YKT.Service
{
    public class EnumHelper
    {
        /// <summary>
        /// Pairs are added in Enum.GetValues order, which sorts by underlying value, so bound lists
        /// follow numeric order rather than declaration order.
        /// </summary>
        public static ObservableCollection<KeyValuePair<Key1, string>> Fill<Key1>() where Key1 : struct
        {
            ObservableCollection<KeyValuePair<Key1, string>> ocollection = new ObservableCollection<KeyValuePair<Key1, string>>();
            foreach (Key1 item in Enum.GetValues(typeof(Key1)))
            {
                ocollection.Add(new KeyValuePair<Key1, string>(item, LanguageManager.GetString(item as Enum)));
            }
            return ocollection;
        }

        /// <summary>
        /// The key is the enum value unboxed to int. That works only when Key1's underlying type is
        /// int; any other underlying type throws InvalidCastException.
        /// </summary>
        public static ObservableCollection<KeyValuePair<int, string>> FillV2<Key1>() where Key1 : struct
        {
            ObservableCollection<KeyValuePair<int, string>> ocollection = new ObservableCollection<KeyValuePair<int, string>>();
            foreach (var item in Enum.GetValues(typeof(Key1)))
            {
                ocollection.Add(new KeyValuePair<int, string>((int)item, LanguageManager.GetString(item as Enum)));
            }
            return ocollection;
        }

        /// <summary>
        /// Performs a linear search that compares each value's localized text in the current
        /// language. It returns the first match, or null when no text matches, including text from
        /// another language.
        /// </summary>
        public static Enum GetEnumType<Key1>(string enumDes) where Key1 : struct
        {
            Enum enumResult = null;
            foreach (Key1 item in Enum.GetValues(typeof(Key1)))
            {
                if (LanguageManager.GetString(item as Enum) == enumDes)
                {
                    enumResult = item as Enum;
                    break;
                }
            }
            return enumResult;
        }

        /// <summary>
        /// Only the first character of the number is used, with 10 as the one two-digit exception.
        /// For example, 25 gives "2" and so 二, 11 gives 一, 10 gives 十, and 0 or a negative number
        /// (first character "-") gives 零.
        /// </summary>
        public static string NumberToChinese(int number)
        {
            string chinese = string.Empty;
            string numStr = number.ToString();
            string result = number == 10 ? numStr : numStr.Substring(0, 1);
            switch (result)
            {
                case "1":
                    chinese = "一";
                    break;
                case "2":
                    chinese = "二";
                    break;
                case "3":
                    chinese = "三";
                    break;
                case "4":
                    chinese = "四";
                    break;
                case "5":
                    chinese = "五";
                    break;
                case "6":
                    chinese = "六";
                    break;
                case "7":
                    chinese = "七";
                    break;
                case "8":
                    chinese = "八";
                    break;
                case "9":
                    chinese = "九";
                    break;
                case "10":
                    chinese = "十";
                    break;
                default:
                    chinese = "零";
                    break;
            }
            return chinese;
        }

        /// <summary>
        /// Also looks only at the first character: 1 to 6 map to numerals and 7 maps to 日. Any
        /// other first character, such as 0, 8 or "-", returns an empty string, since there is no
        /// default case.
        /// </summary>
        public static string NumberToDate(int number)
        {
            string chinese = string.Empty;
            string numStr = number.ToString();
            string result = numStr.Substring(0, 1);
            switch (result)
            {
                case "1":
                    chinese = "一";
                    break;
                case "2":
                    chinese = "二";
                    break;
                case "3":
                    chinese = "三";
                    break;
                case "4":
                    chinese = "四";
                    break;
                case "5":
                    chinese = "五";
                    break;
                case "6":
                    chinese = "六";
                    break;
                case "7":
                    chinese = "日";
                    break;

            }
            return chinese;
        }

        /// <summary>
        /// Each DayOfWeek member maps to its own localized key; a value outside the seven members
        /// returns an empty string.
        /// </summary>
        public static string WeekToChinese(DayOfWeek week)
        {
            string dateInfo = string.Empty;
            switch (week)
            {
                case DayOfWeek.Monday:
                    dateInfo = LanguageManager.GetString(CommKey.Comm_Key1403);
                    break;
                case DayOfWeek.Tuesday:
                    dateInfo = LanguageManager.GetString(CommKey.Comm_Key1404);
                    break;
                case DayOfWeek.Wednesday:
                    dateInfo = LanguageManager.GetString(CommKey.Comm_Key1405);
                    break;
                case DayOfWeek.Thursday:
                    dateInfo = LanguageManager.GetString(CommKey.Comm_Key1406);
                    break;
                case DayOfWeek.Friday:
                    dateInfo = LanguageManager.GetString(CommKey.Comm_Key1407);
                    break;
                case DayOfWeek.Saturday:
                    dateInfo = LanguageManager.GetString(CommKey.Comm_Key1408);
                    break;
                case DayOfWeek.Sunday:
                    dateInfo = LanguageManager.GetString(CommKey.Comm_Key1409);
                    break;
            }
            return dateInfo;
        }
    }
}
