/*
 * Thin wrappers over Json.NET: one serializer and deserializers taking UTF-8 bytes, a string, or a
 * string plus a cast target. Each catches its own exceptions, logs the message at Debug level and
 * returns an empty string or null. Callers therefore cannot tell a failed parse from empty input.
 */
using System;
using Newtonsoft.Json;
using System.Text;

namespace Selnetix.Comm
{
    public class JsonHelper
    {
        /// <summary>
        ///  序列化为Json字符串
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static string ToJson(object obj)
        {
            try
            {

                // Json.NET writes a null argument as the text null rather than failing.
                return JsonConvert.SerializeObject(obj);
 
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("序列化对象Json字符串失败 原因:{0}", ex.Message), LogLevel.Debug);
                return string.Empty;
            }
        }

        /// <summary>
        /// 转换Json字符串到指定类型的对象
        /// </summary>
        /// <param name="jsonByte">Json字符串字节数组</param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static object ToObject(byte[] jsonByte, Type type)
        {
            try
            {
                if (jsonByte != null && jsonByte.Length > 0)
                {
                    // Bytes are decoded as UTF-8 before parsing, so other encodings must be
                    // converted by the caller.
                    var json = System.Text.Encoding.UTF8.GetString(jsonByte);

                    // A JSON literal null also deserializes to null here.
                    return JsonConvert.DeserializeObject(json, type);
                }
                return null;
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("反序列化Json字符串转换成对象时失败 原因:{0}", ex.Message), LogLevel.Debug);
                return null;
            }
        }

        /// <summary>
        /// 转换Json格式字符串到指定类型的对象
        /// </summary>
        /// <param name="jsonStr">Json格式字符串</param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static object ToObject(string jsonStr, Type type)
        {
            try
            {
                // Whitespace-only input returns null without logging, while malformed JSON is
                // logged and also yields null.
                if (!string.IsNullOrWhiteSpace(jsonStr))
                {
                    return JsonConvert.DeserializeObject(jsonStr, type);
                }
                return null;
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("反序列化Json字符串转换成对象时失败 原因:{0}", ex.Message), LogLevel.Debug);
                return null;
            }
        }

        /// <summary>
        /// 转换Json字符串到指定类型的对象,返回作用类型T
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="jsonStr"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static T ToObject<T>(string jsonStr, Type type) where T : class
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(jsonStr))
                {
                    // Deserializing uses the runtime type argument, not T; T only drives the cast
                    // below.
                    object obj = JsonConvert.DeserializeObject(jsonStr, type);
                    if (obj != null)
                    {
                        // The as cast gives null when the object is not a T, e.g. type Foo with T
                        // Bar, and nothing is logged in that case.
                        return obj as T;
                    }
                    return null;
                }
                return null;
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("反序列化Json字符串转换成对象时失败 原因:{0}", ex.Message), LogLevel.Debug);
                return null;
            }
        }
    }
}
