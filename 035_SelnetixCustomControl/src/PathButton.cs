/*
 * Gives the path button its hover and press behavior: for each ShowMode it swaps Background,
 * BorderThickness, BorderBrush and the base class's two hover brushes as the mouse enters, leaves,
 * presses and releases. A one-time Loaded handler sets the starting transparent brushes for the
 * chosen mode, and ProcessShowMode sets the border and style when ShowMode changes. The press
 * handler shades brushes that the release handler then restores, so the two work as a pair.
 * PathToggleButton keeps the pressed look as a checked state by skipping hover and release
 * handling while checked, and it unchecks when focus is lost.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Input;
using Selnetix.Comm;

namespace Selnetix.CustomControl
{
    /// <summary>
    /// 定义图标相对位置
    /// </summary>
    public enum IconPlacement
    {
        Left,       // 左边
        Right       // 右边
    }

    /// <summary>
    /// This class defines the Path button class inherit BaseButton class.
    /// </summary>
    public class PathButton : BaseButton
    {
        // 定义Icon依存属性
        public static readonly DependencyProperty IconProperty =
            DependencyProperty.Register("Icon", typeof(string), typeof(PathButton), new PropertyMetadata(null));

        public PathButton()
        {
            Loaded += new RoutedEventHandler(PathButton_Loaded);
        }

        /// <summary>
        /// Added after BaseButton's Loaded handlers, so InitBrush has already derived the hover
        /// brushes from the original Background before this replaces them; it detaches itself to
        /// run once, and the Background mode keeps its brushes untouched.
        /// </summary>
        private void PathButton_Loaded(object sender, RoutedEventArgs e)
        {
            Loaded -= PathButton_Loaded;
            switch (ShowMode)
            {
                case ShowMode.NoBackground:
                case ShowMode.Border:
                case ShowMode.MouseBorder:
                case ShowMode.MouseBorderBackground:
                    Background = Brushes.Transparent;
                    ShowBackgroundBrush = Brushes.Transparent;
                    break;
                case ShowMode.MouseBackground:
                    // Foreground is copied into the hover foreground so no color change shows
                    // until OnMouseEnter switches it to white.
                    ShowNoBackgroundBrush = Foreground; 
                    Background = Brushes.Transparent;             
                    break;
            }
        }

        // 获取或设置图标
        public string Icon
        {
            get { return (string)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }

        // 根据显示模式处理
        protected override void ProcessShowMode(ShowMode mode)
        {
            // Border thickness and any local BorderBrush (such as one set by OnMouseDown) are
            // reset first, so switching from a bordered mode to a borderless one drops the border;
            // the switch reads the ShowMode property, which already holds the new mode when the
            // change callback calls this.
            BorderThickness = new Thickness(0);
            ClearValue(BorderBrushProperty);
            switch (ShowMode)
            {
                case ShowMode.Background:
                    break;
                case ShowMode.Border:
                case ShowMode.MouseBorderBackground:
                    BorderThickness = new Thickness(1);
                    // The style is looked up by key and applied only if found, replacing whatever
                    // Style the button had; the Background mode leaves the style as it is.
                    Style style = ResourceDictionaryManager.GetResource<Style>("ForegroundPathButton");
                    if (style != null)
                    {
                        Style = style;
                    }
                    break;
                case ShowMode.NoBackground:
                case ShowMode.MouseBorder:
                case ShowMode.MouseBackground:
                    style = ResourceDictionaryManager.GetResource<Style>("ForegroundPathButton");
                    if (style != null)
                    {
                        Style = style;
                    }
                    break;
            }
        }

        // 鼠标进入
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            switch (ShowMode)
            {
                case ShowMode.MouseBorder:
                    BorderThickness = new Thickness(1);
                    break;
                case ShowMode.MouseBackground:
                    // A solid non-white foreground becomes the hover background; a white or
                    // non-solid one falls back to the theme's BackgroundBrush when IsApplyTheme is
                    // set, and otherwise the previous ShowBackgroundBrush stays. The hover
                    // foreground is white in every branch.
                    if (Foreground is SolidColorBrush && (Foreground as SolidColorBrush).Color != Colors.White)
                    {
                        ShowBackgroundBrush = Foreground;
                    }
                    else if (IsApplyTheme)
                    {
                        ShowBackgroundBrush = ResourceDictionaryManager.GetResource<SolidColorBrush>(ThemeResource.BackgroundBrush);

                    }
                    ShowNoBackgroundBrush = Brushes.White;
                    break;
                case ShowMode.MouseBorderBackground:
                    BorderThickness = new Thickness(0);
                    ShowBackgroundBrush = Foreground;
                    ShowNoBackgroundBrush = Brushes.White;
                    break;
            }
            base.OnMouseEnter(e);
        }

        // 鼠标离开
        protected override void OnMouseLeave(MouseEventArgs e)
        {
            // Undoes OnMouseEnter: MouseBorder hides its border again, MouseBackground also resets
            // Background (which OnMouseDown sets to the hover brush), and MouseBorderBackground
            // restores the border and clears both backgrounds to transparent.
            switch (ShowMode)
            {

                case ShowMode.MouseBorder:
                    BorderThickness = new Thickness(0);
                    break;
                case ShowMode.MouseBackground:
                    ShowNoBackgroundBrush = Foreground;
                    Background = Brushes.Transparent;
                    break;
                case ShowMode.MouseBorderBackground:
                    BorderThickness = new Thickness(1);
                    ShowNoBackgroundBrush = Brushes.White;
                    ShowBackgroundBrush = Brushes.Transparent;
                    Background = Brushes.Transparent;
                    break;
            }
            base.OnMouseLeave(e);
        }

        // 鼠标按下
        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            // Both brushes must be exactly SolidColorBrush; the Brushes.Transparent set on load is
            // one, so the transparent modes pass too. Each case shades with ChangeColor factor
            // 0.2, and OnMouseUp reverses the change.
            if (Background != null && Foreground != null && 
                Background.GetType() == typeof(SolidColorBrush) && Foreground.GetType() == typeof(SolidColorBrush))
            {
                SolidColorBrush background = Background as SolidColorBrush;
                SolidColorBrush foreground = Foreground as SolidColorBrush;
                switch (ShowMode)
                {
                    case ShowMode.Background:
                        ShowBackgroundBrush = new SolidColorBrush(ColorHelper.ChangeColor(background.Color, 0.2f));
                        break;
                    case ShowMode.NoBackground:
                        ShowNoBackgroundBrush = new SolidColorBrush(ColorHelper.ChangeColor(foreground.Color, 0.2f));
                        break;
                    case ShowMode.Border:
                        BorderBrush = new SolidColorBrush(ColorHelper.ChangeColor(foreground.Color, 0.2f));
                        ShowNoBackgroundBrush = new SolidColorBrush(ColorHelper.ChangeColor(foreground.Color, 0.2f));
                        break;
                    case ShowMode.MouseBorder:
                        BorderThickness = new Thickness(0);
                        BorderBrush = new SolidColorBrush(ColorHelper.ChangeColor(foreground.Color, 0.2f));
                        ShowBackgroundBrush = Foreground;
                        ShowNoBackgroundBrush = Brushes.White;
                        break;
                    case ShowMode.MouseBackground:
                    case ShowMode.MouseBorderBackground:
                        // The current hover brush becomes Background, then the hover brush itself
                        // is shaded; OnMouseUp copies Background back. For example, hover brush B
                        // gives Background B and a shaded hover brush while pressed, then hover
                        // brush B again on release.
                        Background = ShowBackgroundBrush;
                        if (ShowBackgroundBrush != null)
                        {
                            ShowBackgroundBrush = new SolidColorBrush(ColorHelper.ChangeColor((ShowBackgroundBrush as SolidColorBrush).Color, 0.2f));
                        }
                        break;
                }

            }
            base.OnMouseDown(e);
        }

        // 鼠标弹起
        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            if (Background != null && Foreground != null &&
                Background.GetType() == typeof(SolidColorBrush) && Foreground.GetType() == typeof(SolidColorBrush))
            {
                SolidColorBrush background = Background as SolidColorBrush;
                SolidColorBrush foreground = Foreground as SolidColorBrush;
                switch (ShowMode)
                {
                    // Recomputed from the current colors with InitBrush's factors 0 and -0.6,
                    // which returns the Background and NoBackground hover brushes to their
                    // load-time form.
                    case ShowMode.Background:
                        ShowBackgroundBrush = new SolidColorBrush(ColorHelper.ChangeColor(background.Color, 0f));
                        break;
                    case ShowMode.NoBackground:
                        ShowNoBackgroundBrush = new SolidColorBrush(ColorHelper.ChangeColor(foreground.Color, -0.6f));
                        break;
                    case ShowMode.Border:
                        BorderBrush = new SolidColorBrush(ColorHelper.ChangeColor(foreground.Color, -0.6f));
                        ShowNoBackgroundBrush = new SolidColorBrush(ColorHelper.ChangeColor(foreground.Color, -0.6f));
                        break;
                    case ShowMode.MouseBorder:
                        // Restores the border; the hover foreground takes the Foreground brush
                        // that the press put in ShowBackgroundBrush, and the hover background is
                        // cleared to transparent.
                        BorderThickness = new Thickness(1);
                        BorderBrush = new SolidColorBrush(ColorHelper.ChangeColor(foreground.Color, 0.2f));
                        ShowNoBackgroundBrush = ShowBackgroundBrush;
                        ShowBackgroundBrush = Brushes.Transparent;
                        break;
                    case ShowMode.MouseBackground:
                    case ShowMode.MouseBorderBackground:
                        ShowBackgroundBrush = Background;
                        break;
                }
            }
            base.OnMouseUp(e);
        }
    }

    /// <summary>
    /// This class defines the Login button class.
    /// </summary>
    public class LoginButton : PathButton  
    {
        /// <summary>
        /// Adds no members and behaves exactly as a PathButton.
        /// </summary>
        public LoginButton()
        {
        }
    }

    /// <summary>
    /// This class defines the Path toggle button class.
    /// </summary>
    public class PathToggleButton : PathButton
    {
        // Background before the last check, and the shaded brush that check put in its place
        private Brush _uncheckedBackground;
        private Brush _checkedBackground;

        public PathToggleButton()
        {
            // Losing focus unchecks the button, so the checked state lasts only while the button
            // keeps focus.
            LostFocus += PathToggleButton_LostFocus;
        }

        // 定义IsChecked依存属性
        public static readonly DependencyProperty IsCheckedProperty =
            DependencyProperty.Register("IsChecked", typeof(bool), typeof(PathToggleButton), new PropertyMetadata(false));

        // 获取或设置IsChecked
        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        private void PathToggleButton_LostFocus(object sender, RoutedEventArgs e)
        {
            // IsChecked is cleared first so that the OnMouseLeave override below passes through to
            // PathButton's leave handling and restores the unhovered brushes.
            IsChecked = false;
            OnMouseLeave(null);
        }

        /// <summary>
        /// Lets outside code apply the same uncheck and brush reset without a focus change.
        /// </summary>
        public void LostFocusAction()
        {
            PathToggleButton_LostFocus(null, null);
        }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            // While the button is checked, hover changes are suppressed so they cannot overwrite
            // the checked brushes.
            if (!IsChecked)
            {
                base.OnMouseEnter(e);
            }
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            if (!IsChecked)
            {
                base.OnMouseLeave(e);
            }
        }

        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            // A click that unchecks changes only IsChecked here; the brushes are left for the
            // leave handling.
            IsChecked = !IsChecked;
            if (IsChecked)
            {
                // If Background is still the brush the previous check put there, the pre-check
                // background is restored first, so the saved background is never the shaded one.
                if (_checkedBackground != null && Background == _checkedBackground)
                {
                    Background = _uncheckedBackground;
                }
                _uncheckedBackground = Background;
                // PathButton's press handling shades the hover brush, which then becomes
                // Background and is remembered as the checked brush.
                base.OnMouseDown(e);
                Background = ShowBackgroundBrush;
                _checkedBackground = Background;
            }
        }

        /// <summary>
        /// Left empty so PathButton's release restore never runs, and the pressed brushes stay in
        /// place while the button is checked.
        /// </summary>
        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
        }
    }
}
