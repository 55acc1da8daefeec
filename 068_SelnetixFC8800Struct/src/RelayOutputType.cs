namespace Selnetix.FC8800.Struct
{
    /// <summary>
    /// 继电器输出模式
    /// </summary>
    public enum RelayOutputType
    {
        /// <summary>
        /// 未知
        /// </summary>
        Unknown=0x00,

        /// <summary>
        /// 不可断续输出开门开关
        /// </summary>
        NoOutput = 0x01,

        /// <summary>
        /// 可断续输出开门开关
        /// </summary>
        Output = 0x02,

        /// <summary>
        /// 常开输出门锁开/关
        /// </summary>
        ChangingOver=0x03
    }
}
