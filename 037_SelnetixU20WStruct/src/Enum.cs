/*
 * Defines the byte codes used by the card and controller structures. TimeIntervalGroup is a flags
 * set with one bit per group, so Group1 | Group3 is 0x05 and all eight together give 0xFF. Several
 * enums use 0x30 and 0x31, the ASCII codes of the characters '0' and '1', for two-way choices.
 */
using System;


namespace Selnetix.U20W.Struct
{
    /// <summary>
    /// 时段组
    /// </summary>
    [Flags]
    public enum TimeIntervalGroup
    {
        /// <summary>
        /// 时段组1
        /// </summary>
        [System.ComponentModel.Description("时段1")]
        Group1 = 0x01,

        /// <summary>
        /// 时段组2
        /// </summary>
        [System.ComponentModel.Description("时段2")]
        Group2 = 0x02,

        /// <summary>
        /// 时段组3
        /// </summary>
        [System.ComponentModel.Description("时段3")]
        Group3 = 0x04,

        /// <summary>
        /// 时段组4
        /// </summary>
        [System.ComponentModel.Description("时段4")]
        Group4 = 0x08,

        /// <summary>
        /// 时段组5
        /// </summary>
        [System.ComponentModel.Description("时段5")]
        Group5 = 0x10,

        /// <summary>
        /// 时段组6
        /// </summary>
        [System.ComponentModel.Description("时段6")]
        Group6 = 0x20,

        /// <summary>
        /// 时段组7
        /// </summary>
        [System.ComponentModel.Description("时段7")]
        Group7 = 0x40,

        /// <summary>
        /// 时段组8
        /// </summary>
        [System.ComponentModel.Description("时段8")]
        Group8 = 0x80,
    }

    /// <summary>
    /// The card writers cast this directly to one byte. ICCardInfo decodes it from the low four
    /// bits of a status byte, so values there run from 0 to 15, and only 0 to 6 have names.
    /// </summary>
    public enum CardLevel
    {
        AdvanceLevel = 0x00,
        Level1 = 0x01,
        Level2 = 0x02,
        Level3 = 0x03,
        Level4 = 0x04,
        Level5 = 0x05,
        Unknown = 0x06,

    }

    public enum UseType
    {
        No = 0x30,
        Yes = 0x31,

    }

    public enum FunctionType
    {
        Single = 0x30,
        Multi = 0x31,
    }

    public enum WiegandType
    {
        Wiegand26Byte3 = 0x30,
        Wiegand34Byte4 = 0x31
    }

    public enum OpenDoorOutputType
    {
        Hight = 0x30,
        Low = 0x31,
    }

    /// <summary>
    /// Codes run consecutively from 2 to 15, with no member for 0 or 1.
    /// </summary>
    public enum SectionType
    {
        Section2 = 0x02,
        Section3 = 0x03,
        Section4 = 0x04,
        Section5 = 0x05,
        Section6 = 0x06,
        Section7 = 0x07,
        Section8 = 0x08,
        Section9 = 0x09,
        Section10 = 0x0A,
        Section11 = 0x0B,
        Section12 = 0x0C,
        Section13 = 0x0D,
        Section14 = 0x0E,
        Section15 = 0x0F
    }

    public enum TimeCheckMode
    {
        Fast = 0x30,
        Slow = 0x31,
    }

    public enum ReadCardState
    {
        OpenClock = 0x00,
        SetCard = 0x01,
    }
}
