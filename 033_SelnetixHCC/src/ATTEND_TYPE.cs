namespace Selnetix.HCC
{
    /// <summary>
    /// 住建委考勤记录的考勤方式（ATTEND_TYPE 字段）
    /// </summary>
    public enum ATTEND_TYPE
    {
        /// <summary>
        /// 其他
        /// </summary>
        OTHER,

        /// <summary>
        /// 刷卡（卡类控制器、仅刷卡验证）
        /// </summary>
        BOSHI,

        /// <summary>
        /// 指纹
        /// </summary>
        FINGERPRINT,

        /// <summary>
        /// 门禁系统（其他验证方式）
        /// </summary>
        GUARD_SYSTEM,
    }
}
