namespace Selnetix.FC8800.Struct
{
    /// <summary>
    /// 从属类型
    /// </summary>
    public enum SubordinateType
    {
        /// <summary>
        /// 从机
        /// </summary>
        Sub=0x00,

        /// <summary>
        /// 主机
        /// </summary>
        Main=0x01
    }
}
