namespace Selnetix.FC8800.Struct
{
    /// <summary>
    /// 继电器状态
    /// </summary>
    public enum RelayStatus
    {
        /// <summary>
        /// 常开
        /// </summary>
        COM_NC_Close,
        /// <summary>
        /// 常闭
        /// </summary>
        COM_NO_Open,

        /// <summary>
        /// 继电器状态异常 
        /// </summary>
        RelayException
    }
}
