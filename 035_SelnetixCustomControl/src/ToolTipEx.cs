using System.Windows.Controls;

namespace Selnetix.CustomControl
{
    /// <summary>
    /// 显示一段提示文字的工具提示
    /// </summary>
    public class ToolTipEx : ToolTip
    {
        /// <summary>
        /// 以提示文字创建
        /// </summary>
        /// <param name="text">提示文字</param>
        public ToolTipEx(string text)
        {
            Content = text;
        }
    }
}
