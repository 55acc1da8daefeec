/*
 * Specialises the base radio button for a path icon. Border thickness, border brush, Background
 * and the two show brushes follow ShowMode as the button loads, is hovered, and is checked or
 * unchecked. CacheBrush carries the fill across a check so OnUnchecked can restore it. Hover
 * effects apply only while the button is unchecked. OnChecked and OnUnchecked act only when
 * Background and Foreground are both solid colour brushes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Selnetix.Comm;

namespace Selnetix.CustomControl
{
    public class PathRadioButton : BaseRadioButton
    {
        public static readonly DependencyProperty IconProperty =
    DependencyProperty.Register("Icon", typeof(string), typeof(PathRadioButton),
    new PropertyMetadata(null));

        #region Constructors

        public PathRadioButton()
        {
            // This handler is attached after the base constructor's handlers, so it runs after the
            // base first-load sizing and InitBrush and overrides the brushes they set.
            Loaded += new RoutedEventHandler(PathButton_Loaded);
        }

        private void PathButton_Loaded(object sender, RoutedEventArgs e)
        {
            Loaded -= new RoutedEventHandler(PathButton_Loaded);

            // The listed modes start with a transparent fill. MouseBackground also keeps
            // Foreground as the content brush and, when IsApplyTheme is true, takes its hover fill
            // from the theme's background brush.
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
                    ShowNoBackgroundBrush = Foreground;
                    Background = Brushes.Transparent;

                    if (IsApplyTheme)
                    {
                        ShowBackgroundBrush = ResourceDictionaryManager.GetResource<SolidColorBrush>(ThemeResource.BackgroundBrush);
                    }
                    break;
            }

            // Records the starting fill, so CacheBrush has a value before the first check.
            CacheBrush = ShowBackgroundBrush;
        }

        #endregion

        /// <summary>
        /// 缓存背景色
        /// </summary>
        public Brush CacheBrush { get; set; }

        #region Properties

        public string Icon
        {
            get { return (string)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Reads the ShowMode property, not the mode argument; when called from the property
        /// callback, both hold the new value. The border is reset first, so only Border and
        /// MouseBorderBackground end with a 1-unit border. The listed modes switch to the
        /// ForegroundPathRadioButton style when the resource exists and keep the current style when
        /// it does not.
        /// </summary>
        protected override void ProcessShowMode(ShowMode mode)
        {
            BorderThickness = new Thickness(0);
            ClearValue(BorderBrushProperty);

            switch (ShowMode)
            {
                case ShowMode.Border:
                case ShowMode.MouseBorderBackground:
                    BorderThickness = new Thickness(1);
                    var dv = ResourceDictionaryManager.GetResource<Style>("ForegroundPathRadioButton");
                    if (dv != null)
                    {
                        this.Style = dv;
                    }
                    break;
                case ShowMode.NoBackground:
                case ShowMode.MouseBorder:
                case ShowMode.MouseBackground:
                    dv = ResourceDictionaryManager.GetResource<Style>("ForegroundPathRadioButton");
                    if (dv != null)
                    {
                        this.Style = dv;
                    }
                    break;
            }
        }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            // IsChecked == false rules out both the checked state and the null indeterminate
            // state, so a checked button keeps its checked look while hovered.
            if (IsChecked == false)
            {
                switch (ShowMode)
                {
                    case ShowMode.MouseBorder:
                        BorderThickness = new Thickness(1);
                        break;
                    case ShowMode.MouseBackground:

                        // A Foreground that is not a SolidColorBrush is used as is. A white foreground falls
                        // back to the theme background, since white text on a white fill would
                        // vanish.
                        if (!(Foreground is SolidColorBrush) || ((SolidColorBrush)Foreground).Color != Colors.White)
                        {
                            ShowBackgroundBrush = Foreground;
                        }
                        else if (IsApplyTheme)
                        {
                            ShowBackgroundBrush = ResourceDictionaryManager.GetResource<SolidColorBrush>(ThemeResource.BackgroundBrush);
                        }

                        ShowNoBackgroundBrush = Brushes.White;
                        break;
                    // Trades the resting border for a fill: the border is removed, Foreground
                    // becomes the fill and the content turns white. OnMouseLeave reverses each of
                    // these.
                    case ShowMode.MouseBorderBackground:
                        BorderThickness = new Thickness(0);
                        ShowBackgroundBrush = Foreground;
                        ShowNoBackgroundBrush = Brushes.White;
                        break;
                }

                base.OnMouseEnter(e);
            }
        }

        /// <summary>
        /// Undoes OnMouseEnter for the same modes, again only while unchecked. MouseBackground
        /// clears Background, not ShowBackgroundBrush, so the hover fill chosen on entry stays
        /// available to OnChecked.
        /// </summary>
        protected override void OnMouseLeave(MouseEventArgs e)
        {
            if (IsChecked == false)
            {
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
        }

        /// <summary>
        /// Brushes.Transparent, set at load for most modes, is a SolidColorBrush, so those modes
        /// meet this condition.
        /// </summary>
        protected override void OnChecked(RoutedEventArgs e)
        {
            if (Background != null
                && Background.GetType() == typeof(SolidColorBrush)
                && Foreground.GetType() == typeof(SolidColorBrush))
            {
                var bkBrush = Background as SolidColorBrush;
                var fontBrush = Foreground as SolidColorBrush;

                // Checked brushes use ChangeColor 0.2. OnUnchecked uses 0 or -0.6, the InitBrush
                // factors, to go back.
                switch (ShowMode)
                {
                    case ShowMode.Background:
                        ShowBackgroundBrush = new SolidColorBrush(bkBrush.Color.ChangeColor(0.2f));
                        break;
                    case ShowMode.NoBackground:
                        ShowNoBackgroundBrush = new SolidColorBrush(fontBrush.Color.ChangeColor(0.2f));
                        break;
                    case ShowMode.Border:
                        BorderBrush = new SolidColorBrush(fontBrush.Color.ChangeColor(0.2f));
                        ShowNoBackgroundBrush = new SolidColorBrush(fontBrush.Color.ChangeColor(0.2f));
                        break;
                    case ShowMode.MouseBorder:
                        BorderThickness = new Thickness(0);
                        BorderBrush = new SolidColorBrush(fontBrush.Color.ChangeColor(0.2f));
                        ShowBackgroundBrush = Foreground;
                        ShowNoBackgroundBrush = Brushes.White;
                        break;
                    // With a hover fill F: Background becomes F and ShowBackgroundBrush becomes F
                    // changed by 0.2. CacheBrush then takes F and Background takes the changed
                    // brush, and OnUnchecked puts F back into ShowBackgroundBrush.
                    case ShowMode.MouseBackground:
                    case ShowMode.MouseBorderBackground:
                        Background = ShowBackgroundBrush;
                        if (ShowBackgroundBrush != null)
                        {
                            ShowBackgroundBrush = new SolidColorBrush((ShowBackgroundBrush as SolidColorBrush).Color.ChangeColor(0.2f));
                        }
                        break;
                }

                // CacheBrush keeps the fill from before the last assignment. Only the two
                // mouse-background modes read it back on uncheck.
                CacheBrush = Background;
                Background = ShowBackgroundBrush;
            }

            base.OnChecked(e);
        }

        /// <summary>
        /// Uses the same solid-brush condition as OnChecked. Unlike OnChecked, it does not end by
        /// copying ShowBackgroundBrush into Background. In Background mode the fill is recomputed
        /// only into ShowBackgroundBrush, from the Background set on check.
        /// </summary>
        protected override void OnUnchecked(RoutedEventArgs e)
        {
            if (Background != null
                && Background.GetType() == typeof(SolidColorBrush)
                && Foreground.GetType() == typeof(SolidColorBrush))
            {
                var bkBrush = Background as SolidColorBrush;
                var fontBrush = Foreground as SolidColorBrush;

                switch (ShowMode)
                {
                    case ShowMode.Background:
                        ShowBackgroundBrush = new SolidColorBrush(bkBrush.Color.ChangeColor(0));
                        break;
                    case ShowMode.NoBackground:
                        ShowNoBackgroundBrush = new SolidColorBrush(fontBrush.Color.ChangeColor(-0.6f));
                        break;
                    case ShowMode.Border:
                        BorderBrush = new SolidColorBrush(fontBrush.Color.ChangeColor(-0.6f));
                        ShowNoBackgroundBrush = new SolidColorBrush(fontBrush.Color.ChangeColor(-0.6f));
                        break;
                    // ShowBackgroundBrush still holds the Foreground set on check, so it moves
                    // into the content brush before the fill is cleared.
                    case ShowMode.MouseBorder:
                        BorderThickness = new Thickness(1);
                        BorderBrush = new SolidColorBrush(fontBrush.Color.ChangeColor(0.2f));
                        ShowNoBackgroundBrush = ShowBackgroundBrush;
                        ShowBackgroundBrush = Brushes.Transparent;
                        break;
                    case ShowMode.MouseBackground:
                    case ShowMode.MouseBorderBackground:
                        ShowBackgroundBrush = CacheBrush;
                        Background = Brushes.Transparent;
                        // Only MouseBackground restores Foreground as the content brush;
                        // MouseBorderBackground keeps its current one.
                        if (ShowMode == ShowMode.MouseBackground)
                        {
                            ShowNoBackgroundBrush = Foreground;
                        }
                        break;
                }
            }

            base.OnUnchecked(e);
        }

        #endregion
    }
}
