namespace Selnetix.MJDeviceManager
{
    /// <summary>
    /// LED 行内容中可插入的特殊内容（插入为 #...# 占位符，由发送端替换）
    /// </summary>
    public enum LEDSpecialType
    {
        /// <summary>
        /// 已用数
        /// </summary>
        UseCount,

        /// <summary>
        /// 部门人数
        /// </summary>
        DepartmentCount,

        /// <summary>
        /// 时分秒
        /// </summary>
        HMS,

        /// <summary>
        /// 进入人数
        /// </summary>
        InCount,

        /// <summary>
        /// 离开人数
        /// </summary>
        OutCount,

        /// <summary>
        /// 星期
        /// </summary>
        Week,

        /// <summary>
        /// 年月日
        /// </summary>
        YMD
    }
}
