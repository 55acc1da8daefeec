using System;


namespace Selnetix.FC8800.Struct
{
    /// <summary>
    /// 键盘标志
    /// </summary>
    /// <remarks>17523--键盘标志：0x00 不区分键盘device.type=="28";//(A键盘/无码盘/20键盘/无输入标志/) 其余 device.type=="30"或者"20" 例如：机身ID为1的则为21 1号键盘</remarks>
    [Flags()]
    public enum KeyboardHeadType
    {
        /// <summary>
        /// 非键盘身份标志
        /// </summary>
        None = 0x00,
        /// <summary>
        /// 标志1键盘
        /// </summary>
        Head1 = 0x01,
        /// <summary>
        /// 标志2键盘
        /// </summary>
        Head2 = 0x02,
        /// <summary>
        /// 标志3键盘
        /// </summary>
        Head3 = 0x04,
        /// <summary>
        /// 标志4键盘
        /// </summary>
        Head4 = 0x08,
        /// <summary>
        /// 标志5键盘
        /// </summary>
        Head5 = 0x10,
        /// <summary>
        /// 标志6键盘
        /// </summary>
        Head6 = 0x20,
        /// <summary>
        /// 标志7键盘
        /// </summary>
        Head7 = 0x40,
        /// <summary>
        /// 标志8键盘
        /// </summary>
        Head8 = 0x80,
    }
}
