/*
 * A CheckBox subclass that adds three dependency properties for its control template to bind to:
 * an Icon string, a ColorNormal brush that defaults to gray and a ColorPressed brush that defaults
 * to lime. The class itself neither draws these nor reacts when they change.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using Selnetix.Comm;

namespace Selnetix.CustomControl
{
	/// <summary>
	/// 带图标和常规、选中颜色的复选按钮
	/// </summary>
    public class CheckButton : CheckBox
    {
        public CheckButton()
        {
            Loaded += CheckButton_Loaded;
        }

        private void CheckButton_Loaded(object sender, RoutedEventArgs e)
        {
            // The handler removes itself on its first run, so it fires at most once per instance,
            // and it does nothing else.
            Loaded -= CheckButton_Loaded;
        }

        /// <summary>
        /// 图标
        /// </summary>
        public static readonly DependencyProperty IconProperty
            = DependencyProperty.Register("Icon", typeof(string), typeof(CheckButton), new PropertyMetadata(string.Empty));

        public string Icon
        {
            get { return (string)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }

        /// <summary>
        /// 常规
        /// </summary>
        public static readonly DependencyProperty ColorNormalProperty
            = DependencyProperty.Register("ColorNormal", typeof(SolidColorBrush), typeof(CheckButton), new PropertyMetadata(Brushes.Gray));

        /// <summary>
        /// The property is registered as SolidColorBrush, so assigning any other brush type, such
        /// as a gradient, is rejected by SetValue.
        /// </summary>
        public SolidColorBrush ColorNormal
        {
            get { return (SolidColorBrush)GetValue(ColorNormalProperty); }
            set { SetValue(ColorNormalProperty, value); }
        }

        /// <summary>
        /// 选中
        /// </summary>
        public static readonly DependencyProperty ColorPressedProperty
            = DependencyProperty.Register("ColorPressed", typeof(SolidColorBrush), typeof(CheckButton), new PropertyMetadata(Brushes.Lime));

        public SolidColorBrush ColorPressed
        {
            get { return (SolidColorBrush)GetValue(ColorPressedProperty); }
            set { SetValue(ColorPressedProperty, value); }
        }
    }
}
