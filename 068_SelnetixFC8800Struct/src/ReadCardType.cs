namespace Selnetix.FC8800.Struct
{
    /// <summary>
    /// 读卡类型
    /// </summary>
    public enum ReadCardType
    {
        /// <summary>
        /// 韦根26bit码-3字节
        /// </summary>
        Wiegand26Byte3 = 0x01,
        /// <summary>
        /// 韦根34bit码-4字节
        /// </summary>
        Wiegand34Byte4 = 0x02,
        /// <summary>
        /// 韦根26bit码-2字节
        /// </summary>
        Wiegand26Byte2 = 0x03,
        /// <summary>
        /// 不可用
        /// </summary>
        Enabled = 0x04
    }
}
