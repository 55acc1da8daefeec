namespace Selnetix.FC8800.Struct
{
    /// <summary>
    /// 开关门权限
    /// </summary>
    public enum AuthorizePrivilege
    {
        /// <summary>
        /// 通常
        /// </summary>
        Normal,
        /// <summary>
        /// 首卡限制开门
        /// </summary>
        FirstCard,
        /// <summary>
        /// 门常开强行打开
        /// </summary>
        NormallyOpen,
        /// <summary>
        /// 巡更卡
        /// </summary>
        Patrol,
        /// <summary>
        /// 防区布防设防卡
        /// </summary>
        FDSetCard,
        /// <summary>
        /// 管理卡(系统管理员卡)
        /// </summary>
        Manager,
    }
}
