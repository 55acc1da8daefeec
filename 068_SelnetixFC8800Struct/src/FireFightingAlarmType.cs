namespace Selnetix.FC8800.Struct
{
    /// <summary>
    /// 消防报警模式
    /// </summary>
    public enum FireFightingAlarmType
    {
        /// <summary>
        /// 不触发消防报警
        /// </summary>
        Close=0x00,
        /// <summary>
        /// 读卡报警(任何时间)
        /// </summary>
        Mode1 = 0x01,
        /// <summary>
        /// 密码报警
        /// </summary>
        Mode2 = 0x02,
        /// <summary>
        /// 读卡或密码报警
        /// </summary>
        Mode3 = 0x03,

        /// <summary>
        /// 上电自动触发
        /// </summary>
        Mode4 = 0x04
    }
}
