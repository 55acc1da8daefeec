namespace Selnetix.Config
{
    /// <summary>
    /// 皮肤类型（SkinManagerConfig.SkinManagerDic 的第一层键）
    /// </summary>
    public enum SkinType
    {
        /// <summary>
        /// 纯色
        /// </summary>
        SolidColor,
        /// <summary>
        /// 图片
        /// </summary>
        Image,
        /// <summary>
        /// 固定颜色组（节假日显示用）
        /// </summary>
        FixColors,
        /// <summary>
        /// DK402 颜色组（节假日显示用）
        /// </summary>
        DK402
    }
}
