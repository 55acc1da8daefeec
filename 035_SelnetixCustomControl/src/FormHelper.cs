/*
 * Attached property that makes Esc close a window: turning it on hooks the window's
 * PreviewKeyDown, and turning it off unhooks it.
 */
using System.Windows;
using System.Windows.Input;

namespace Selnetix.CustomControl.Function
{
    /// <summary>
    /// 窗体附加属性
    /// </summary>
    public static class FormHelper
    {
        /// <summary>
        /// 为 true 时，在窗体上按 Esc 关闭该窗体
        /// </summary>
        public static readonly DependencyProperty AllowEscapeKeyDownProperty =
            DependencyProperty.RegisterAttached("AllowEscapeKeyDown", typeof(bool), typeof(FormHelper), new PropertyMetadata(false, OnAllowEscapeKeyDownChanged));

        public static bool GetAllowEscapeKeyDown(DependencyObject obj)
        {
            return (bool)obj.GetValue(AllowEscapeKeyDownProperty);
        }

        public static void SetAllowEscapeKeyDown(DependencyObject obj, bool value)
        {
            obj.SetValue(AllowEscapeKeyDownProperty, value);
        }

        private static void OnAllowEscapeKeyDownChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            // Set on anything other than a Window, the property is stored but has no effect.
            Window window = o as Window;
            if (window != null)
            {
                // Always detached first, so setting true twice leaves a single handler and setting
                // false leaves none.
                window.PreviewKeyDown -= Window_PreviewKeyDown;
                if ((bool)e.NewValue)
                {
                    window.PreviewKeyDown += Window_PreviewKeyDown;
                }
            }
        }

        private static void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // PreviewKeyDown tunnels from the window down, so marking it handled stops Esc
                // from reaching the focused control before the window closes.
                e.Handled = true;
                ((Window)sender).Close();
            }
        }
    }
}
