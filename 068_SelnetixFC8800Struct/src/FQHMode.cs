namespace Selnetix.FC8800.Struct
{
    /// <summary>
    /// None is 0, so a default value disables the mode.
    /// </summary>
    public enum FQHMode
    {
        /// <summary>
        /// 不启用防潜模式
        /// </summary>
        None,
        /// <summary>
        /// 模式一 （第一防潜楼层刷卡）
        /// </summary>
        Mode1,
        /// <summary>
        /// 模式二 （第一楼层进，上两层刷卡）
        /// </summary>
        Mode2,
    }
}
