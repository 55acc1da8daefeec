namespace Selnetix.Controls
{
    /// <summary>
    /// 树控件的承载方式
    /// </summary>
    public enum TreeHolderType
    {
        /// <summary>
        /// 以树的形式承载
        /// </summary>
        Tree,
    }
}
