/*
 * Builds a control whose only content is a vertically auto-scrolling area, created in the
 * constructor and exposed read-only so other code can place the user panel inside it.
 */
using System.Windows.Controls;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// 门禁控制主界面（首页）：内容是用户面板所在的滚动区，全屏时由 YKTFrameworkWindow 隐藏
    /// </summary>
    public class FirstPageTabControl : UserControl
    {
        public FirstPageTabControl()
        {
            UserScrollViewer = new ScrollViewer();
            UserScrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            Content = UserScrollViewer;
        }

        /// <summary>
        /// 用户面板滚动区
        /// </summary>
        public ScrollViewer UserScrollViewer { get; private set; }
    }
}
