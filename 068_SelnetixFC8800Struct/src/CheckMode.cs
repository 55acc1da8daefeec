namespace Selnetix.FC8800.Struct
{
    /// <summary>
    /// 校验模式
    /// </summary>
    /// <remarks>17526</remarks>
    public enum CheckMode
    {
        /// <summary>
        /// Check mode codes start at 1; zero is not a member.
        /// </summary>
        Mode1=0x01,

        Mode2=0x02,

        Mode3=0x03
    }
}
