namespace SyleFen
{
    /// <summary>
    /// 同步的表类型
    /// </summary>
    public enum TableType
    {
        /// <summary>
        /// 卡片表
        /// </summary>
        Card,

        /// <summary>
        /// 操作员表
        /// </summary>
        Operator,

        /// <summary>
        /// 人员位置（部门）表
        /// </summary>
        PerLocation,

        /// <summary>
        /// 设备位置表
        /// </summary>
        DevLocation,

        /// <summary>
        /// 设备表
        /// </summary>
        Device,

        /// <summary>
        /// 人员表
        /// </summary>
        Personnel
    }
}
