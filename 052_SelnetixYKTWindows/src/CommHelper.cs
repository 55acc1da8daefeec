/*
 * Static helpers that turn enum values, numbers and week days into localized text for display. The
 * Fill methods walk the values of an enum, look up each one's text with LanguageManager.GetString,
 * and return an ObservableCollection of value-text pairs ready for binding. GetEnumType reverses
 * that lookup. NumberToChinese, NumberToDate and the two week-day methods map a leading digit or a
 * DayOfWeek to a fixed string or CommKey text. IsChineseSimple checks the current thread's culture
 * name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Collections.ObjectModel;
using Selnetix.Language;

namespace Selnetix.YKT.Windows
{
   public  class CommHelper
    {
        /// <summary>
        /// 返回枚举值与对应语言描述的集合，排除指定的枚举值
        /// </summary>
        /// <typeparam name="Key1"></typeparam>
        /// <param name="uncludeList"></param>
        /// <returns></returns>
        public static ObservableCollection<KeyValuePair<Key1, string>> Fill<Key1>(params Key1[] uncludeList) where Key1 : struct
        {
            // Key1 must be an enum, because Enum.GetValues throws ArgumentException otherwise and
            // the struct constraint does not ensure this. Values come in the order Enum.GetValues
            // returns them.
            ObservableCollection<KeyValuePair<Key1, string>> list = new ObservableCollection<KeyValuePair<Key1, string>>();
            foreach (Key1 item in Enum.GetValues(typeof(Key1)))
            {
                // A params array that is passed an explicit null arrives as null rather than
                // empty, which is how the parameterless overload skips the filter.
                if ((uncludeList == null || !uncludeList.Contains(item)))
                {
                    list.Add(new KeyValuePair<Key1, string>(item,LanguageManager.GetString(item as Enum)));
                }
            }

            return list;
        }
        /// <summary>
        /// 返回枚举值与对应语言描述的集合
        /// </summary>
        /// <typeparam name="Key1"></typeparam>
        /// <returns></returns>
        public static ObservableCollection<KeyValuePair<Key1, string>> Fill<Key1>() where Key1 : struct
        {
            // The null literal binds to the params array itself, so no value is excluded.
            return CommHelper.Fill<Key1>(null);
        }

        /// <summary>
        /// 返回枚举值与对应语言描述的集合 key的类型为int
        /// </summary>
        /// <typeparam name="Key1"></typeparam>
        /// <returns></returns>
        public static ObservableCollection<KeyValuePair<int, string>> FillV2<Key1>() where Key1 : struct
        {
            ObservableCollection<KeyValuePair<int, string>> list = new ObservableCollection<KeyValuePair<int, string>>();
            foreach (var item in Enum.GetValues(typeof(Key1)))
            {
                // Unboxing with (int) works only when the enum's underlying type is int; an enum
                // based on byte or long throws InvalidCastException here.
                list.Add(new KeyValuePair<int, string>((int)item, LanguageManager.GetString(item as Enum)));
            }
            return list;
        }

        /// <summary>
        /// 根据语言中对应的值与枚举的值 查找到枚举的具体类型
        /// </summary>
        /// <typeparam name="Key1"></typeparam>
        /// <returns></returns>
        public static Enum GetEnumType<Key1>(string enumDes) where Key1 : struct
        {
            // Returns the first value, in Enum.GetValues order, whose localized text exactly
            // equals enumDes, or null when none does. If two values share a text, the one listed
            // first wins.
            Enum result = null;
            foreach (Key1 item in Enum.GetValues(typeof(Key1)))
            {
                if ((LanguageManager.GetString(item as Enum) == enumDes))
                {
                    result = item as Enum;
                    break;
                }
            }
            return result;
        }
       
       public static string NumberToChinese(int number)
       {
           string result = string.Empty;        
           string numStr = number.ToString();        
           // Only the first character of the decimal text is used, with 10 as the one two-digit
           // exception. For example, 3 and 35 both give "三", 10 gives "十", and 0 or any negative
           // number (first character "-") falls through to the default.
           string firstStr = number == 10 ? numStr : numStr.Substring(0, 1);        
           switch (firstStr)
           {           
               case "1":             
                   result = "一";         
                   break;          
               case "2":             
                   result = "二";              
                   break;          
               case "3":             
                   result = "三";             
                   break;           
               case "4":             
                   result = "四";              
                   break;         
               case "5":              
                   result = "五";              
                   break;         
               case "6":              
                   result = "六";             
                   break;        
               case "7":            
                   result = "七";              
                   break;          
               case "8":            
                   result = "八";             
                   break;          
               case "9":             
                   result = "九";             
                   break;         
               case "10":           
                   result = "十";              
                   break;       
               default:               
                   result = "零";              
                   break;     
           }      
           return result;    
       }

       public static string NumberToDate(int number)
       {
           string result = string.Empty;
           string numStr = number.ToString();
           // Maps a first digit of 1 to 7 onto CommKey.Comm_Key1403 to Comm_Key1409, the same keys
           // WeekToChinese uses for Monday to Sunday, so 1 reads like Monday and 12 does too. Any
           // other leading character, such as 0, 8, 9 or a minus sign, leaves the result empty.
           string firstStr = numStr.Substring(0, 1);
           switch (firstStr)
           {
               case "1":
                   result = LanguageManager.GetString(CommKey.Comm_Key1403);
                   break;
               case "2":
                   result = LanguageManager.GetString(CommKey.Comm_Key1404);
                   break;
               case "3":
                   result = LanguageManager.GetString(CommKey.Comm_Key1405);
                   break;
               case "4":
                   result = LanguageManager.GetString(CommKey.Comm_Key1406);
                   break;
               case "5":
                   result = LanguageManager.GetString(CommKey.Comm_Key1407);
                   break;
               case "6":
                   result = LanguageManager.GetString(CommKey.Comm_Key1408);
                   break;
               case "7":
                   result = LanguageManager.GetString(CommKey.Comm_Key1409);
                   break;
           }
           return result;
       }

       public static string WeekToChinese(DayOfWeek week)
       {
           string result = string.Empty;

           // Uses a Monday-first order, so Sunday gets the last key even though DayOfWeek.Sunday
           // is 0.
           switch (week)
           {
               case DayOfWeek.Monday:
                   result = LanguageManager.GetString(CommKey.Comm_Key1403);
                   break;
               case DayOfWeek.Tuesday:
                   result = LanguageManager.GetString(CommKey.Comm_Key1404);
                   break;
               case DayOfWeek.Wednesday:
                   result = LanguageManager.GetString(CommKey.Comm_Key1405);
                   break;
               case DayOfWeek.Thursday:
                   result = LanguageManager.GetString(CommKey.Comm_Key1406);
                   break;
               case DayOfWeek.Friday:
                   result = LanguageManager.GetString(CommKey.Comm_Key1407);
                   break;
               case DayOfWeek.Saturday:
                   result = LanguageManager.GetString(CommKey.Comm_Key1408);
                   break;
               case DayOfWeek.Sunday:
                   result = LanguageManager.GetString(CommKey.Comm_Key1409);
                   break;
           }

           return result;
       }


       public static string WeekToChineseV2(DayOfWeek week)
       {
           string result = string.Empty;

           // Same Monday-first mapping as WeekToChinese, but drawing on a second key range,
           // Comm_Key2926 to Comm_Key2932.
           switch (week)
           {
               case DayOfWeek.Monday:
                   result = LanguageManager.GetString(CommKey.Comm_Key2926);
                   break;
               case DayOfWeek.Tuesday:
                   result = LanguageManager.GetString(CommKey.Comm_Key2927);
                   break;
               case DayOfWeek.Wednesday:
                   result = LanguageManager.GetString(CommKey.Comm_Key2928);
                   break;
               case DayOfWeek.Thursday:
                   result = LanguageManager.GetString(CommKey.Comm_Key2929);
                   break;
               case DayOfWeek.Friday:
                   result = LanguageManager.GetString(CommKey.Comm_Key2930);
                   break;
               case DayOfWeek.Saturday:
                   result = LanguageManager.GetString(CommKey.Comm_Key2931);
                   break;
               case DayOfWeek.Sunday:
                   result = LanguageManager.GetString(CommKey.Comm_Key2932);
                   break;
           }

           return result;
       }

	   public static bool IsChineseSimple()
       {
            string  lanType = System.Threading.Thread.CurrentThread.CurrentCulture.Name;
            // Reads CurrentCulture, the formatting culture, not CurrentUICulture. Any name
            // containing "zh", such as zh-CN or zh-TW, gives true, and the invariant culture's
            // empty name gives false.
            return lanType.Contains("zh");
       }
    }
}
