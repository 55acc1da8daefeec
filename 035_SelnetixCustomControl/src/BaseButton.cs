/*
 * Provides an abstract WPF button whose template parts (a panel, an icon element and a text
 * presenter) are laid out and shown according to dependency properties, with hover brushes derived
 * from its own colors. Mode's change callback switches the TextVisibility and IconVisibility
 * values, and ShowMode's callback hands the new mode to the virtual ProcessShowMode for subclasses
 * to act on. On the first Loaded the icon is sized to FontSize, the hover brushes are derived from
 * a solid Background and Foreground, and any unset Width or Height is computed from the measured
 * Content. OnApplyTemplate orders the panel's children for Placement, sets the gap between icon
 * and text, and creates the tooltip. A theme-change subscription, held only while the button is
 * loaded, re-derives the brushes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using Selnetix.Comm;

namespace Selnetix.CustomControl
{
    /// <summary>
    /// 定义四种按钮显示模式
    /// </summary>
    public enum ButtonMode
    {
        Text,           // 显示文字
        Icon,           // 显示图标
        TextIcon,       // 显示文字和图标
        BackgroundIcon  // 背景图标
    }

    /// <summary>
    /// 定义六种显示模式
    /// </summary>
    public enum ShowMode
    {
        Background,             // 鼠标进入后显示背景
        NoBackground,           // 鼠标进入后前景变化
        Border,                 // 鼠标进入后显示边框
        MouseBorder,            // 鼠标进入后显示边框，鼠标离开后显示背景
        MouseBackground,        // 鼠标进入后前景变化，鼠标离开显示背景
        MouseBorderBackground   // 鼠标进入后显示边框，鼠标离开后显示边框和背景
    }

    /// <summary>
    /// This class defines the base button class.
    /// </summary>
    [TemplatePart(Name = "PART_TEXT", Type = typeof(ContentPresenter))]
    [TemplatePart(Name = "PART_PANEL", Type = typeof(StackPanel))]
    [TemplatePart(Name = "PART_ICON", Type = typeof(FrameworkElement))]
    public abstract class BaseButton : Button
    {
        // 定义显示相关依存属性
        public static readonly DependencyProperty TextVisibilityProperty =
            DependencyProperty.Register("TextVisibility", typeof(Visibility), typeof(BaseButton), new PropertyMetadata(Visibility.Visible));
        public static readonly DependencyProperty IconVisibilityProperty =
            DependencyProperty.Register("IconVisibility", typeof(Visibility), typeof(BaseButton), new PropertyMetadata(Visibility.Collapsed));
        public static readonly DependencyProperty ShowBackgroundBrushProperty =
            DependencyProperty.Register("ShowBackgroundBrush", typeof(Brush), typeof(BaseButton), new PropertyMetadata(null));
        public static readonly DependencyProperty ShowNoBackgroundBrushProperty =
            DependencyProperty.Register("ShowNoBackgroundBrush", typeof(Brush), typeof(BaseButton), new PropertyMetadata(null));
        public static readonly DependencyProperty EnabledBrushProperty =
            DependencyProperty.Register("EnabledBrush", typeof(Brush), typeof(BaseButton), new PropertyMetadata(null));

        // 获取或设置是否跟随主题改变
        public static readonly DependencyProperty IsApplyThemeProperty =
            DependencyProperty.Register("IsApplyTheme", typeof(bool), typeof(BaseButton), new PropertyMetadata(true));

        // 获取或设置是否需要增加提示文字
        public static readonly DependencyProperty IsApplyToolTipProperty =
            DependencyProperty.Register("IsApplyToolTip", typeof(bool), typeof(BaseButton), new PropertyMetadata(false,
                delegate(DependencyObject o, DependencyPropertyChangedEventArgs e)
                {
                    // The callback runs only when the value changes and before the template may
                    // exist, so with IsApplyToolTip set in markup before the template is applied,
                    // Template or Text can still be null and OnApplyTemplate makes the tooltip; the check of
                    // IsApplyToolTip repeats the new value, and an existing ToolTip is never
                    // replaced.
                    (o as BaseButton).ApplyToolTip();
                }));

        /// <summary>
        /// Creates the tooltip only outside the designer, once a template exists, when no ToolTip
        /// is set yet and the PART_TEXT presenter holds string Content; that string becomes the tip
        /// text, and PlacementToTip is read only here, so changing it afterwards does not move an
        /// existing tip.
        /// </summary>
        private void ApplyToolTip()
        {
            if (IsApplyToolTip && !DesignerProperties.GetIsInDesignMode(this)
                && Template != null && ToolTip == null && Text != null && Text.Content is string)
            {
                ToolTipEx toolTip = new ToolTipEx(Text.Content.ToString());
                toolTip.Placement = PlacementToTip;
                ToolTip = toolTip;
            }
        }

        // 获取或设置提示文字显示的位置
        public static readonly DependencyProperty PlacementToTipProperty =
            DependencyProperty.Register("PlacementToTip", typeof(PlacementMode), typeof(BaseButton), new PropertyMetadata(PlacementMode.Bottom));

        // 获取或设置是否应用外边距
        public static readonly DependencyProperty IsApplyMarginProperty =
            DependencyProperty.Register("IsApplyMargin", typeof(bool), typeof(BaseButton), new PropertyMetadata(true));
        
        // 获取或设置Button显示模式
        public static readonly DependencyProperty ModeProperty =
            DependencyProperty.Register("Mode", typeof(ButtonMode), typeof(BaseButton), new PropertyMetadata(ButtonMode.Text,
                delegate(DependencyObject o, DependencyPropertyChangedEventArgs e)
                {
                    // Runs only when Mode changes, so the default Text relies on the registered
                    // defaults (text Visible, icon Collapsed), which already match it;
                    // BackgroundIcon has no case and leaves both visibilities as they were.
                    BaseButton ctr = o as BaseButton;
                    switch ((ButtonMode)e.NewValue)
                    {
                        case ButtonMode.Text:
                            ctr.TextVisibility = Visibility.Visible;
                            ctr.IconVisibility = Visibility.Collapsed;
                            break;
                        case ButtonMode.Icon:
                            ctr.IconVisibility = Visibility.Visible;
                            ctr.TextVisibility = Visibility.Collapsed;
                            break;
                        case ButtonMode.TextIcon:
                            ctr.IconVisibility = Visibility.Visible;
                            ctr.TextVisibility = Visibility.Visible;
                            break;
                    }
                }));
        
        // 获取或设置Button显示模式
        public static readonly DependencyProperty ShowModeProperty =
            DependencyProperty.Register("ShowMode", typeof(ShowMode), typeof(BaseButton), new PropertyMetadata(ShowMode.Background,
                delegate(DependencyObject o, DependencyPropertyChangedEventArgs e)
                {
                    // Skipped in the designer; because the callback fires only on a change, a
                    // button left at the default Background never reaches ProcessShowMode.
                    BaseButton ctr = o as BaseButton;
                    if (!DesignerProperties.GetIsInDesignMode(ctr))
                        ctr.ProcessShowMode((ShowMode)e.NewValue);
                }));

        // 获取或设置背景图标和文字的相对位置
        public static readonly DependencyProperty PlacementProperty =
            DependencyProperty.Register("Placement", typeof(IconPlacement), typeof(BaseButton), new PropertyMetadata(IconPlacement.Left));

        // 获取或设置图标四角度
        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(BaseButton), new PropertyMetadata(new CornerRadius(0)));

        // 获取或设置图标旋转角度
        public static readonly DependencyProperty IconAngleProperty =
            DependencyProperty.Register("IconAngle", typeof(double), typeof(BaseButton), new PropertyMetadata((double)0));

        // 获取或设置图标宽
        public static readonly DependencyProperty IconWidthProperty =
            DependencyProperty.Register("IconWidth", typeof(double), typeof(BaseButton), new PropertyMetadata((double)20));

        // 获取或设置图标高
        public static readonly DependencyProperty IconHeightProperty =
            DependencyProperty.Register("IconHeight", typeof(double), typeof(BaseButton), new PropertyMetadata((double)20));

        public BaseButton()
        {
            // These handlers are added before any subclass constructor runs, so BaseButton's
            // Loaded work happens ahead of Loaded handlers that subclasses add.
            Loaded += new RoutedEventHandler(BaseButton_Loaded);
            // The theme handler is attached to the static event while the button is loaded and
            // detached when it is unloaded, so the static event does not keep the button reachable;
            // on load the brushes are recomputed in case the theme changed meanwhile.
            Loaded += new RoutedEventHandler(BaseButton_ThemeLoaded);
            Unloaded += new RoutedEventHandler(BaseButton_ThemeUnloaded);
        }

        private void BaseButton_ThemeLoaded(object sender, RoutedEventArgs e)
        {
            // Removing first keeps a repeated Loaded, after an unload and reload, from leaving two
            // subscriptions on the static event.
            ResourceDictionaryManager.ThemeValueChanged -= ResourceDictionaryManager_ThemeValueChanged;
            ResourceDictionaryManager.ThemeValueChanged += new ChangeThemeHandler(ResourceDictionaryManager_ThemeValueChanged);
            ResourceDictionaryManager_ThemeValueChanged(null);
        }

        private void BaseButton_ThemeUnloaded(object sender, RoutedEventArgs e)
        {
            ResourceDictionaryManager.ThemeValueChanged -= ResourceDictionaryManager_ThemeValueChanged;
        }

        ~BaseButton()
        {
            ResourceDictionaryManager.ThemeValueChanged -= ResourceDictionaryManager_ThemeValueChanged;
        }

        /// <summary>
        /// Detaches itself, so the icon sizing and Init run once per instance even if the button is
        /// loaded again; setting IconWidth and IconHeight here replaces both the registered 20 and
        /// any value given in markup.
        /// </summary>
        private void BaseButton_Loaded(object sender, RoutedEventArgs e)
        {
            Loaded -= BaseButton_Loaded;
            IconWidth = this.FontSize;  // 设置图标宽为字体大小
            IconHeight = this.FontSize; // 设置图标高为字体大小
            Init(); // 初始化
        }

        // 定义内嵌面板属性
        protected StackPanel Panel
        {
            get
            {
                // Each access looks the part up again by name through CommHelper.GetWidget rather
                // than caching it; OnApplyTemplate checks Panel for null before using it.
                return CommHelper.GetWidget<StackPanel>(this, "PART_PANEL");
            }
        }

        // 定义图标属性
        protected virtual FrameworkElement IconCtr
        {
            get
            {
                // Virtual so a subclass can return a different element; OnApplyTemplate sets this
                // element's margin for the chosen Placement.
                return CommHelper.GetWidget<FrameworkElement>(this, "PART_ICON");
            }
        }

        // 定义文本属性
        protected System.Windows.Controls.ContentPresenter Text
        {
            get
            {
                // Also read by ApplyToolTip, which takes the tooltip text from this presenter's
                // string Content.
                return CommHelper.GetWidget<ContentPresenter>(this, "PART_TEXT");
            }
        }

        // 定义文本显示属性
        private Visibility TextVisibility
        {
            get { return (Visibility)GetValue(TextVisibilityProperty); }
            set { SetValue(TextVisibilityProperty, value); }
        }
        // 定义图标显示属性
        private Visibility IconVisibility
        {
            get { return (Visibility)GetValue(IconVisibilityProperty); }
            set { SetValue(IconVisibilityProperty, value); }
        }
        // 定义鼠标进入背景色属性
        protected Brush ShowBackgroundBrush
        {
            get { return (Brush)GetValue(ShowBackgroundBrushProperty); }
            set { SetValue(ShowBackgroundBrushProperty, value); }
        }
        // 定义鼠标进入前景色属性
        public Brush ShowNoBackgroundBrush
        {
            get { return (Brush)GetValue(ShowNoBackgroundBrushProperty); }
            set { SetValue(ShowNoBackgroundBrushProperty, value); }
        }
        // 定义按钮无效时的前景色属性
        private Brush EnabledBrush
        {
            get { return (Brush)GetValue(EnabledBrushProperty); }
            set { SetValue(EnabledBrushProperty, value); }
        }

        // 定义是否跟随主题改变依存属性
        public bool IsApplyTheme
        {
            get { return (bool)GetValue(IsApplyThemeProperty); }
            set { SetValue(IsApplyThemeProperty, value); }
        }

        // 定义是否需要增加提示文字依存属性
        public bool IsApplyToolTip
        {
            get { return (bool)GetValue(IsApplyToolTipProperty); }
            set { SetValue(IsApplyToolTipProperty, value); }
        }

        // 定义提示文字显示的位置依存属性
        public PlacementMode PlacementToTip
        {
            get { return (PlacementMode)GetValue(PlacementToTipProperty); }
            set { SetValue(PlacementToTipProperty, value); }
        }

        // 定义是否应用外边距依存属性
        public bool IsApplyMargin
        {
            get { return (bool)GetValue(IsApplyMarginProperty); }
            set { SetValue(IsApplyMarginProperty, value); }
        }
        
        // 定义按钮模式依存属性
        public ButtonMode Mode
        {
            get { return (ButtonMode)GetValue(ModeProperty); }
            set { SetValue(ModeProperty, value); }
        }
        
        // 定义按钮显示模式依存属性
        public ShowMode ShowMode
        {
            get { return (ShowMode)GetValue(ShowModeProperty); }
            set { SetValue(ShowModeProperty, value); }
        }
        
        // 定义按钮文字和图标相对位置依存属性
        public IconPlacement Placement
        {
            get { return (IconPlacement)GetValue(PlacementProperty); }
            set { SetValue(PlacementProperty, value); }
        }

        // 获取或设置图标四角度
        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        // 获取或设置图标旋转角度
        public double IconAngle
        {
            get { return (double)GetValue(IconAngleProperty); }
            set { SetValue(IconAngleProperty, value); }
        }

        // 获取或设置图标宽
        public double IconWidth
        {
            get { return (double)GetValue(IconWidthProperty); }
            set { SetValue(IconWidthProperty, value); }
        }

        // 获取或设置图标高
        public double IconHeight
        {
            get { return (double)GetValue(IconHeightProperty); }
            set { SetValue(IconHeightProperty, value); }
        }

        // 根据显示模式处理
        protected virtual void ProcessShowMode(ShowMode mode)
        {

        }

        // 初始化函数
        private void Init()
        {
            // 创建鼠标进入前景色和鼠标进入背景色
            InitBrush();

            // A fixed gray set once on first load; theme changes do not touch it, because
            // InitBrush leaves it alone.
            EnabledBrush = Brushes.Gray;

            // 根据文字计算按钮大小，如果是空文字，则不自动增加大小
            if (Content != null)
            {
                // Only a dimension that is still NaN (unset) is filled in, so a button with an
                // explicit Width keeps it and can still get a computed Height; Content's ToString
                // is measured for every mode, although the Icon case ignores the result.
                if (double.IsNaN(Width) || double.IsNaN(Height))
                {// 当控件的宽高有任意一个没有初始化时重置控件的宽高
                    double w = 0;
                    double h = 0;
                    Size size = CommHelper.Measure(Content.ToString(), FontSize,FontFamily.ToString());                    
                    // With FontSize 12 and a measured text of 40 by 16: Icon gives 24 by 24; Text
                    // gives 40 + 32 = 72 wide by 32 high; TextIcon adds FontSize for the icon, so
                    // 52 + 41.6 = 93.6 wide by 16 + 14.4 = 30.4 high. BackgroundIcon matches no
                    // case and leaves the size unset.
                    switch (Mode)
                    {
                        case ButtonMode.Icon:
                            w = FontSize;
                            h = FontSize;
                            if (double.IsNaN(Width))
                            {
                                Width = w + w;              // 增加宽度
                            }
                            if (double.IsNaN(Height))
                            {
                                Height = h + h;       // 增加高度
                            }
                            break;
                        case ButtonMode.Text:
                            w = size.Width;
                            h = size.Height;
                            if (double.IsNaN(Width))
                            {
                                Width = w + w * 0.8 ;            // 增加宽度
                            }
                            if (double.IsNaN(Height))
                            {
                                Height = h + h;      // 增加高度
                            }
                            break;
                        case ButtonMode.TextIcon:
                            w = size.Width + FontSize;
                            h = size.Height;
                            if (double.IsNaN(Width))
                            {
                                Width = w + w * 0.8;     // 增加宽度
                            }
                            if (double.IsNaN(Height))
                            {
                                Height = h + h * 0.9;      // 增加高度
                            }
                            break;
                    }


                }
            }
        }

        // 创建鼠标进入时元素的前景色和背景色
        protected void InitBrush()
        {
            // Brushes are derived only when both are exactly SolidColorBrush (a gradient or a
            // subclass of SolidColorBrush is skipped, and earlier values stay); the factors 0 and
            // -0.6 are the same ones PathButton.OnMouseUp uses to restore these brushes after a
            // press.
            if (Background != null && Foreground != null &&
                Background.GetType() == typeof(SolidColorBrush) && Foreground.GetType() == typeof(SolidColorBrush))
            {
                SolidColorBrush background = Background as SolidColorBrush;
                SolidColorBrush foreground = Foreground as SolidColorBrush;
                // 创建鼠标进入时的前景色和背景色
                ShowBackgroundBrush = new SolidColorBrush(ColorHelper.ChangeColor(background.Color, 0f));
                ShowNoBackgroundBrush = new SolidColorBrush(ColorHelper.ChangeColor(foreground.Color, -0.6f));
            }
        }

        public override void OnApplyTemplate()
        {
            // The base call comes first so the template parts exist before ApplyToolTip and the
            // part lookups below read them.
            base.OnApplyTemplate();
            ApplyToolTip();
            if (Panel != null)
            {
                // 将元素调换位置              
                List<UIElement> children = new List<UIElement>();
                // Children are copied out before Clear so they can be re-added afterwards: in
                // template order for Left, reversed for Right.
                foreach (UIElement element in Panel.Children) children.Add(element);
                Panel.Children.Clear();

                switch (Placement)
                {
                    case IconPlacement.Left:
                        for (int i = 0; i < children.Count; i++)
                        {
                            Panel.Children.Add(children[i]);
                        }
                        // The 6-unit left gap goes on the text here and on the icon in the Right
                        // case, to match the reversed order.
                        IconCtr.Margin = new Thickness(0);
                        Text.Margin = new Thickness(6, 0, 0, 0);
                        break;
                    case IconPlacement.Right:
                        for (int i = children.Count - 1; i >= 0; i--)
                        {
                            Panel.Children.Add(children[i]);
                        }
                        IconCtr.Margin = new Thickness(6, 0, 0, 0);
                        Text.Margin = new Thickness(0);
                        break;
                }
            }

            // When Mode is Text then set margin = 0
            switch (this.Mode)
            {
                // Runs after the placement block, so in Text mode it overrides the 6-unit text
                // margin set there; in the designer the placement margin stays.
                case ButtonMode.Text:
                    if (!DesignerProperties.GetIsInDesignMode(this))
                    {
                        if (this.Text != null)
                        {
                            this.Text.Margin = new Thickness(0);
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        void ResourceDictionaryManager_ThemeValueChanged(ChangeThemeArgs e)
        {
            // Called with null from BaseButton_ThemeLoaded, and the argument is never read; with
            // IsApplyTheme false, a theme change leaves the hover brushes as they were.
            if (IsApplyTheme)
            {
                InitBrush();
            }
        }
    }
}
