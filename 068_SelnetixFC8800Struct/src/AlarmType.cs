using System;

namespace Selnetix.FC8800.Struct
{
    /// <summary>
    /// 报警类型
    /// </summary>
    [Flags()]
    public enum AlarmType : ushort
    {
        /// <summary>
        /// 无效卡报警
        /// </summary>
        InvalidCard = 0x01,
        /// <summary>
        /// 门磁报警
        /// </summary>
        DoorSensor = 0x02,
        /// <summary>
        /// 劫持报警
        /// </summary>
        Coerce = 0x04,
        /// <summary>
        /// 开门超时报警
        /// </summary>
        OpenDoorTimeout = 0x08,
        /// <summary>
        /// 黑名单报警
        /// </summary>
        BlackList = 0x10,
        /// <summary>
        /// 匪警报警(控制器专用报警输入信号)
        /// </summary>
        BanditAlarm = 0x20,
        /// <summary>
        /// 主机报警(控制器专用报警输入信号)
        /// </summary>
        MainEngine = 0x40,
        /// <summary>
        /// 消防报警(专用报警输入信号)
        /// </summary>
        FireFighting = 0x80,
        /// <summary>
        /// 烟雾报警
        /// </summary>
        Smog = 0x100,
        /// <summary>
        /// 全部
        /// </summary>
        All=0x1ff
    }


    /// <summary>
    /// Not marked Flags. Its codes differ from AlarmType, where DoorSensor is 0x02 and
    /// OpenDoorTimeout is 0x08, so the two are not interchangeable.
    /// </summary>
    public enum AlarmType64 : int
    {

        /// <summary>
        /// 门磁报警
        /// </summary>
        DoorSensor = 0x01,

        /// <summary>
        /// 开门超时报警
        /// </summary>
        OpenDoorTimeout = 0x02
    }
}
