namespace Selnetix.AttendanceManager
{
    /// <summary>
    /// 考勤班次类型 (the choices ArrangeTheClassesControl offers in its shift-type list)
    /// </summary>
    public enum AttendancePageType
    {
        /// <summary>
        /// 普通班次
        /// </summary>
        General = 0,
        /// <summary>
        /// 首次进末次出
        /// </summary>
        FirstInLastOut = 1,
        /// <summary>
        /// 按状态
        /// </summary>
        Status = 2,
    }

    /// <summary>
    /// 班次使用类型 (AttendanceClassesTypeToVisibilityConverterV2: parameter 1 shows User, 2 shows System)
    /// </summary>
    public enum ClassesUseType
    {
        /// <summary>
        /// 用户定义
        /// </summary>
        User = 1,
        /// <summary>
        /// 系统
        /// </summary>
        System = 2,
    }
}
