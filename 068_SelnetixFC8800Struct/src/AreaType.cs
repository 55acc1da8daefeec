namespace Selnetix.FC8800.Struct
{
    /// <summary>
    /// 区域类型
    /// </summary>
    public enum AreaType
    {
        /// <summary>
        /// 首卡开门区
        /// </summary>
        SortCard = 1,

        /// <summary>
        /// 非首卡开门区
        /// </summary>
        NoSortCard = 2,
        /// <summary>
        /// 首非首卡开门区
        /// </summary>
        All = 3,
    }
}
