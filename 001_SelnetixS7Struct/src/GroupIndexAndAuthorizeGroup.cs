/*
 * Gives two ways to pick from eight slots. GroupIndex names one group by a code counting up from
 * 48, while AuthorizeGroup is a bit set in which each period owns one bit.
 */
using System;
using System.ComponentModel;

namespace Selnetix.S7.Struct
{
    /// <summary>
    /// 组
    /// </summary>
    public enum GroupIndex
    {
        [Description("组1")] Group1 = 48,
        [Description("组2")] Group2 = 49,
        [Description("组3")] Group3 = 50,
        [Description("组4")] Group4 = 51,
        [Description("组5")] Group5 = 52,
        [Description("组6")] Group6 = 53,
        [Description("组7")] Group7 = 54,
        [Description("组8")] Group8 = 55,
    }

    /// <summary>
    /// 授权时段
    /// </summary>
    [Flags]
    public enum AuthorizeGroup
    {
        /// <summary>
        /// Periods combine with |: periods 1 and 3 give 0x05, and all eight give 0xFF, which fits
        /// in one byte.
        /// </summary>
        [Description("时段1")] Group1 = 0x01,
        [Description("时段2")] Group2 = 0x02,
        [Description("时段3")] Group3 = 0x04,
        [Description("时段4")] Group4 = 0x08,
        [Description("时段5")] Group5 = 0x10,
        [Description("时段6")] Group6 = 0x20,
        [Description("时段7")] Group7 = 0x40,
        [Description("时段8")] Group8 = 0x80,
    }
}
