using System;

namespace Selnetix.FC8800.Struct
{
    /// <summary>
    /// 报警状态
    /// </summary>
    [Flags()]
    public enum AlarmStatus64 : byte
    {
        /// <summary>
        /// 无效卡报警
        /// </summary>
        InvalidCard = 0x01,
        /// <summary>
        /// 劫持报警
        /// </summary>
        Coerce = 0x02,
        /// <summary>
        /// 黑名单报警
        /// </summary>
        BlackList = 0x08,
        /// <summary>
        /// 消防报警(专用报警输入信号) 暂无
        /// </summary>
        Fire = 0x10,
    }
}
