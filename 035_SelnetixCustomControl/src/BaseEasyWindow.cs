/*
 * Window base that only supplies the BaseEasyWindowStyle resource; BaseWindow's constructor calls
 * LoadStyle, so the style applies during construction.
 */
using System.Windows;

namespace Selnetix.CustomControl
{
    /// <summary>
    /// 简易窗口基类：只有标题栏与关闭按钮的窗口（如关于、图片浏览）
    /// </summary>
    public class BaseEasyWindow : BaseWindow
    {
        /// <summary>
        /// 使用资源字典中的样式
        /// </summary>
        protected override void LoadStyle()
        {
            Style = ResourceDictionaryManager.GetResource<Style>("BaseEasyWindowStyle");
        }
    }
}
