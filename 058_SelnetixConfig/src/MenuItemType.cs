namespace Selnetix.Config
{
    /// <summary>
    /// 菜单项类型（菜单配置中 Item 的 Type 值）
    /// </summary>
    public enum MenuItemType
    {
        /// <summary>
        /// 菜单项
        /// </summary>
        MenuItem,
        /// <summary>
        /// 分隔线
        /// </summary>
        MenuSeparator,
        /// <summary>
        /// 自定义菜单项（点击时调用菜单处理类中与 Click 同名的方法）
        /// </summary>
        Custom
    }
}
