namespace Selnetix.FC8800.Struct
{
    /// <summary>
    /// 首卡开门权限
    /// </summary>
    public enum FirstCardMode1
    {
        /// <summary>
        /// 立即开门
        /// </summary>
        Mode1 = 0x00,
        /// <summary>
        /// 工作时间段开门
        /// </summary>
        OK=0x01
    }
}
