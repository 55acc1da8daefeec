namespace Selnetix.FC8800.Struct
{
    /// <summary>
    /// 匪警模式
    /// </summary>
    public enum AlarmMode
    {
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
    }
}
