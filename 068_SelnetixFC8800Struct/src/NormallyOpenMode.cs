namespace Selnetix.FC8800.Struct
{
    /// <summary>
    /// 门常开时间
    /// </summary>
    public enum NormallyOpenMode
    {
        /// <summary>
        /// 必须刷管理卡
        /// </summary>
        Mode1=0x01,

        /// <summary>
        /// 时间段设定
        /// </summary>
        Mode2 = 0x02,

        /// <summary>
        /// 立即开门 (二代)
        /// </summary>
        Mode3 = 0x03
    }
}
