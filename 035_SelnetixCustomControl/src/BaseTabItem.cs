using System.Windows.Controls;

namespace Selnetix.CustomControl
{
    /// <summary>
    /// 选项卡项（模块页、地址选择页的标签）
    /// </summary>
    public class BaseTabItem : TabItem
    {
    }
}
