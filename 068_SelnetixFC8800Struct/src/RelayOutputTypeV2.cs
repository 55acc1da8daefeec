namespace Selnetix.FC8800.Struct
{
    /// <summary>
    /// 二代继电器输出模式
    /// </summary>
    public enum RelayOutputTypeV2
    {
        /// <summary>
        /// 不可断续输出开门开关
        /// </summary>
        NoOutput = 0x00,

        /// <summary>
        /// 可断续输出开门开关
        /// </summary>
        Output = 0x01,
    }
}
