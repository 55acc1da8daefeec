namespace Selnetix.Config
{
    /// <summary>
    /// 默认头像类型（DefaultHeadConfig 中 Item 的 Type 值）
    /// </summary>
    public enum HeadPortraitType
    {
        /// <summary>
        /// 人物
        /// </summary>
        People,
        /// <summary>
        /// 动物
        /// </summary>
        Animal
    }
}
