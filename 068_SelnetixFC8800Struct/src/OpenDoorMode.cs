namespace Selnetix.FC8800.Struct
{
    /// <summary>
    /// Codes start at 1; a default zero is not a named mode.
    /// </summary>
    public enum OpenDoorMode
    {
        /// <summary>
        /// 普通开门
        /// </summary>
        Normal=0x01,
        /// <summary>
        /// 多卡开门 从 17796开始
        /// </summary>
        MutilCard = 0x02,
        /// <summary>
        /// 首卡开门
        /// </summary>
        FirstCard = 0x03,
        /// <summary>
        /// 门常开
        /// </summary>
        NormallyOpen = 0x04
    }
}
