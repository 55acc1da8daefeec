/*
 * Extension that turns an enum value into the text of its DescriptionAttribute, or into the
 * value's own name when the member has no such attribute.
 */
using System;
using System.ComponentModel;

namespace Selnetix.Comm
{
    /// <summary>
    /// 枚举扩展类
    /// </summary>
    public static class EnumHelper
    {
        /// <summary>
        /// 枚举扩展方法(获取枚举的描述)
        /// </summary>
        /// <param name="en">枚举</param>
        /// <returns>得到相关枚举的描述</returns>
        public static string GetEnumDes(this Enum en)
        {
            //通过反射得到相应的枚举的种类 
            Type type = en.GetType();
            // 通过枚举的名称得到成员列表  
            System.Reflection.MemberInfo[] mInfo = type.GetMember(en.ToString());
            // Combined flag values or undefined numbers format as "A, B" or as digits, match no
            // member, and fall through to the ToString result.
            if (mInfo != null && mInfo.Length > 0)
            {
                object[] attrs = mInfo[0].GetCustomAttributes(typeof(DescriptionAttribute), false);
                if (attrs != null && attrs.Length > 0)
                {
                    return ((DescriptionAttribute) attrs[0]).Description;
                }
            }
            return en.ToString();
        }
    }
}
