/*
 * Extension method that turns a database field value into T. Null and DBNull give default(T), and
 * a value that is already a T is cast directly. Otherwise the target is the underlying type when T
 * is Nullable; strings come from ToString, enums from Enum.ToObject, and any other type from
 * Convert.ChangeType.
 */
namespace Selnetix.Comm.Helper
{
    using System;

    /// <summary>
    /// 数据库取值帮助类
    /// </summary>
    public static class DBHelper
    {
        /// <summary>
        /// 把数据库字段值转为指定类型, 空值(null、DBNull)返回类型默认值
        /// </summary>
        public static T GetData<T>(this object value)
        {
            if (value == null || value == DBNull.Value) return default(T);
            if (value is T) return (T)value;
            Type type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (type == typeof(string)) return (T)(object)value.ToString();
            if (type.IsEnum) return (T)Enum.ToObject(type, value);
            return (T)Convert.ChangeType(value, type);
        }
    }
}
