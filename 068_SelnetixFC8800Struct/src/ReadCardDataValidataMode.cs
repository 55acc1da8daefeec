namespace Selnetix.FC8800.Struct
{
    /// <summary>
    /// 密码开门模式
    /// </summary>
    public enum ReadCardDataValidataMode
    {
        /// <summary>
        /// 二代明文模式
        /// </summary>
        Close=0x00,
        /// <summary>
        /// 二代复合模式 
        /// </summary>
        Open=0x01,
        /// <summary>
        /// 二代秘文模式
        /// </summary>
        Validata=0x02,
    }
}
