namespace Selnetix.FC8800.Struct
{
    /// <summary>
    /// 权限状态
    /// </summary>
    public enum AuthorizeStatus
    {
        /// <summary>
        /// 正常
        /// </summary>
        Normal,

        /// <summary>
        /// 挂失
        /// </summary>
        LossOf,

        /// <summary>
        /// 黑名单
        /// </summary>
        BlackList
    }
}
