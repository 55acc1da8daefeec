using System;


namespace Selnetix.FC8800.Struct
{
    /// <summary>
    /// 设备警报类型
    /// </summary>
    [Flags()]
    public enum DeviceAlarmType
    {
        /// <summary>
        /// 无
        /// </summary>
        None=0,
        /// <summary>
        /// 匪警报警(控制器专用报警输入信号)
        /// </summary>
        BanditAlarm = 0x01,
        /// <summary>
        /// 主机报警(控制器专用报警输入信号)
        /// </summary>
        MainEngine = 0x02,
        /// <summary>
        /// 消防报警(专用报警输入信号)
        /// </summary>
        FireFighting = 0x04,
        /// <summary>
        /// 烟雾报警
        /// </summary>
        Smog = 0x08,
        /// <summary>
        /// 消防报警通(消防联动)
        /// </summary>
        FireFightingNotify = 0x10,
    }
}
