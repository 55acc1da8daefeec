/*
 * Popup window base whose title bar takes a string icon name or file path, a title alignment and a
 * maximize-box switch as dependency properties for its style to bind. A HookHelper is created with
 * the window, registered once on the first Loaded event and logged out when the window closes, so
 * the hook lives only while the window is shown.
 */
using System;
using System.Windows;

namespace Selnetix.CustomControl
{
    /// <summary>
    /// 弹出窗口基类：标题栏带图标，显示时由鼠标钩子把它置于打开它的窗口之前
    /// </summary>
    public class BasePopupWindow : BaseWindow
    {
        /// <summary>
        /// 标题栏图标（路径图标资源名，如 path_hint）
        /// </summary>
        public static new readonly DependencyProperty IconProperty =
            DependencyProperty.Register("Icon", typeof(string), typeof(BasePopupWindow), new PropertyMetadata(string.Empty));

        /// <summary>
        /// 标题栏图标文件地址
        /// </summary>
        public static readonly DependencyProperty IconUriProperty =
            DependencyProperty.Register("IconUri", typeof(string), typeof(BasePopupWindow), new PropertyMetadata(string.Empty));

        /// <summary>
        /// 标题对齐方式
        /// </summary>
        public static readonly DependencyProperty TitleAlignmentProperty =
            DependencyProperty.Register("TitleAlignment", typeof(HorizontalAlignment), typeof(BasePopupWindow), new PropertyMetadata(HorizontalAlignment.Left));

        /// <summary>
        /// 是否显示最大化按钮
        /// </summary>
        public static readonly DependencyProperty ShowMaximizeBoxProperty =
            DependencyProperty.Register("ShowMaximizeBox", typeof(bool), typeof(BasePopupWindow), new PropertyMetadata(true));

        /// <summary>
        /// BaseWindow's constructor runs first and already calls LoadStyle, so the style is set
        /// before the hook helper exists.
        /// </summary>
        public BasePopupWindow()
        {
            CurrentHookHelper = new HookHelper();
            Loaded += BasePopupWindow_Loaded;
        }

        /// <summary>
        /// 本窗口的鼠标钩子（载入时注册，关闭时注销）
        /// </summary>
        protected HookHelper CurrentHookHelper
        {
            get;
            private set;
        }

        /// <summary>
        /// 标题栏图标（路径图标资源名）
        /// </summary>
        public new string Icon
        {
            // This Icon hides Window.Icon, which holds an ImageSource; this one holds only a
            // resource name, and code that sees the object as a Window still reaches the base
            // property.
            get { return (string)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }

        /// <summary>
        /// 标题栏图标文件地址
        /// </summary>
        public string IconUri
        {
            get { return (string)GetValue(IconUriProperty); }
            set { SetValue(IconUriProperty, value); }
        }

        /// <summary>
        /// 标题对齐方式
        /// </summary>
        public HorizontalAlignment TitleAlignment
        {
            get { return (HorizontalAlignment)GetValue(TitleAlignmentProperty); }
            set { SetValue(TitleAlignmentProperty, value); }
        }

        /// <summary>
        /// 是否显示最大化按钮
        /// </summary>
        public bool ShowMaximizeBox
        {
            get { return (bool)GetValue(ShowMaximizeBoxProperty); }
            set { SetValue(ShowMaximizeBoxProperty, value); }
        }

        private void BasePopupWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Detached before registering because Loaded can fire again when the window is
            // re-added to a tree; this keeps one registration per window.
            Loaded -= BasePopupWindow_Loaded;
            CurrentHookHelper.RegisterHook();
        }

        protected override void OnClosed(EventArgs e)
        {
            // Logged out before base.OnClosed, which in BaseWindow invokes the dialog result
            // callback, so the hook is already gone when that callback runs.
            CurrentHookHelper.LogoutHook();
            base.OnClosed(e);
        }

        /// <summary>
        /// 使用资源字典中的样式
        /// </summary>
        protected override void LoadStyle()
        {
            Style = ResourceDictionaryManager.GetResource<Style>("BasePopupWindowStyle");
        }
    }
}
