/*
 * Provides an abstract WPF radio button whose template parts (a panel, an icon element and a text
 * presenter) are arranged and sized from dependency properties. Mode picks the visible parts
 * through its change callback, and Placement orders the panel's children when the template is
 * applied. On the first Loaded the control sizes itself from its font and content and derives its
 * brushes. Every load also subscribes to the static theme event, which recomputes the brushes when
 * IsApplyTheme is true, and every unload unsubscribes. Subclasses react to ShowMode by overriding
 * ProcessShowMode.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Selnetix.Comm;
using System.Windows.Controls.Primitives;

namespace Selnetix.CustomControl
{
    /// <summary>
    /// Panel, IconCtr and Text look these parts up by name on each access. When PART_PANEL is
    /// present, OnApplyTemplate sets margins on PART_ICON and PART_TEXT without checking them, so
    /// those two parts must exist as well.
    /// </summary>
    [TemplatePart(Name = "PART_PANEL", Type = typeof(StackPanel))]
    [TemplatePart(Name = "PART_ICON", Type = typeof(FrameworkElement))]
    [TemplatePart(Name = "PART_TEXT", Type = typeof(ContentPresenter))]
    public abstract class BaseRadioButton : RadioButton
    {
        /// <summary>
        /// The Mode callback writes this property and IconVisibility. Their defaults match Mode's
        /// default of Text, because the callback runs only when Mode changes, so a button left at
        /// Text keeps these defaults.
        /// </summary>
        public static readonly DependencyProperty TextVisibilityProperty =
        DependencyProperty.Register("TextVisibility",
        typeof(Visibility), typeof(BaseRadioButton),
        new PropertyMetadata(Visibility.Visible));

        public static readonly DependencyProperty IconVisibilityProperty =
        DependencyProperty.Register("IconVisibility",
        typeof(Visibility), typeof(BaseRadioButton),
        new PropertyMetadata(Visibility.Collapsed));

        public static readonly DependencyProperty ShowBackgroundBrushProperty =
                DependencyProperty.Register("ShowBackgroundBrush", typeof(Brush), typeof(BaseRadioButton), new PropertyMetadata(null));

        public static readonly DependencyProperty ShowNoBackgroundBrushProperty =
            DependencyProperty.Register("ShowNoBackgroundBrush", typeof(Brush), typeof(BaseRadioButton), new PropertyMetadata(null));

        public static readonly DependencyProperty EnabledBrushProperty =
            DependencyProperty.Register("EnabledBrush", typeof(Brush), typeof(BaseRadioButton), new PropertyMetadata(null));


        /// <summary>
        /// When false, theme notifications leave the brushes as they are, but the subscription is
        /// still made on every load.
        /// </summary>
        public static readonly DependencyProperty IsApplyThemeProperty =
            DependencyProperty.Register("IsApplyTheme", typeof(bool), typeof(BaseRadioButton), new PropertyMetadata(true));

        /// <summary>
        /// The callback acts only when the value changes to true. At that moment the button must be
        /// outside the designer, have a template and no ToolTip, and PART_TEXT must hold a string.
        /// If any condition fails, nothing is retried until the value changes again. PlacementToTip
        /// is copied into the tip once, so later changes to it do not move an existing tip.
        /// </summary>
        public static readonly DependencyProperty IsApplyToolTipProperty =
        DependencyProperty.Register("IsApplyToolTip", typeof(bool), typeof(BaseRadioButton),
        new PropertyMetadata(false, (o, e) =>
        {
            BaseRadioButton ctr = o as BaseRadioButton;
            if ((bool)e.NewValue &&
                !DesignerProperties.GetIsInDesignMode(ctr) && ctr.Template != null &&
                ctr.ToolTip == null && ctr.Text != null && ctr.Text.Content is string &&
                ctr.IsApplyToolTip)
            {
                ToolTipEx tip = new ToolTipEx(ctr.Text.Content.ToString());

                tip.Placement = ctr.PlacementToTip;

                ctr.ToolTip = tip;
            }

        }));

        public static readonly DependencyProperty PlacementToTipProperty =
            DependencyProperty.Register("PlacementToTip", typeof(PlacementMode), typeof(BaseRadioButton), new PropertyMetadata(PlacementMode.Bottom));

        public static readonly DependencyProperty IsApplyMarginProperty =
            DependencyProperty.Register("IsApplyMargin", typeof(bool), typeof(BaseRadioButton), new PropertyMetadata(true));

        /// <summary>
        /// Text shows only the text, Icon shows only the icon, and TextIcon shows both. Any other
        /// value leaves both visibilities unchanged.
        /// </summary>
        public static readonly DependencyProperty ModeProperty =
            DependencyProperty.Register("Mode", typeof(ButtonMode), typeof(BaseRadioButton),
            new PropertyMetadata(ButtonMode.Text, (o, e) =>
            {
                BaseRadioButton ctr = o as BaseRadioButton;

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

        /// <summary>
        /// Outside the designer, the new value goes to the virtual ProcessShowMode. The callback
        /// runs only on a change, so a button that stays at the default Background never reaches
        /// ProcessShowMode.
        /// </summary>
        public static readonly DependencyProperty ShowModeProperty =
            DependencyProperty.Register("ShowMode", typeof(ShowMode), typeof(BaseRadioButton),
            new PropertyMetadata(ShowMode.Background, (o, e) =>
            {
                BaseRadioButton ctr = o as BaseRadioButton;

                if (!DesignerProperties.GetIsInDesignMode(ctr))
                {
                    ctr.ProcessShowMode((ShowMode)e.NewValue);
                }

            }));

        public static readonly DependencyProperty PlacementProperty =
    DependencyProperty.Register("Placement", typeof(IconPlacement), typeof(BaseRadioButton),
    new PropertyMetadata(IconPlacement.Left));

        public static readonly DependencyProperty CornerRadiusProperty =
    DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(BaseRadioButton),
    new PropertyMetadata(new CornerRadius(0)));

        /// <summary>
        /// 图标角度
        /// </summary>
        public static readonly DependencyProperty IconAngleProperty =
      DependencyProperty.Register("IconAngle", typeof(Double), typeof(BaseRadioButton),
    new PropertyMetadata(0.0d));

        public static readonly DependencyProperty IconWidthProperty =
    DependencyProperty.Register("IconWidth", typeof(Double), typeof(BaseRadioButton),
    new PropertyMetadata(20.0d));

        public static readonly DependencyProperty IconHeightProperty =
            DependencyProperty.Register("IconHeight", typeof(Double), typeof(BaseRadioButton),
    new PropertyMetadata(20.0d));

        #region Constructors

        /// <summary>
        /// The theme handler is subscribed to a static event while the button is loaded and
        /// removed when it is unloaded, so only loaded buttons are referenced by it; on load the
        /// brushes are recomputed in case the theme changed meanwhile.
        /// </summary>
        public BaseRadioButton()
        {
            // BaseButton_Loaded detaches itself and so runs once. The theme handlers stay attached
            // and run on every load and unload, because a control can be removed from the visual
            // tree and added back.
            Loaded += new RoutedEventHandler(BaseButton_Loaded);
            Loaded += new RoutedEventHandler(BaseButton_ThemeLoaded);
            Unloaded += new RoutedEventHandler(BaseButton_ThemeUnloaded);
        }

        private void BaseButton_ThemeLoaded(object sender, RoutedEventArgs e)
        {
            // Removing the handler before adding it keeps a single subscription even if Loaded
            // fires twice with no Unloaded between. The direct call then refreshes the brushes for
            // the current theme, passing null because the handler never reads its argument.
            ResourceDictionaryManager.ThemeValueChanged -= new ChangeThemeHandler(ResourceDictionaryManager_ThemeValueChanged);
            ResourceDictionaryManager.ThemeValueChanged += new ChangeThemeHandler(ResourceDictionaryManager_ThemeValueChanged);
            ResourceDictionaryManager_ThemeValueChanged(null);
        }

        private void BaseButton_ThemeUnloaded(object sender, RoutedEventArgs e)
        {
            ResourceDictionaryManager.ThemeValueChanged -= new ChangeThemeHandler(ResourceDictionaryManager_ThemeValueChanged);
        }

        /// <summary>
        /// The finalizer runs only once nothing else references the object; the subscription is
        /// removed on unload, so this removal is then already done.
        /// </summary>
        ~BaseRadioButton()
        {
            ResourceDictionaryManager.ThemeValueChanged -= new ChangeThemeHandler(ResourceDictionaryManager_ThemeValueChanged);
        }
        #endregion

        void BaseButton_Loaded(object sender, RoutedEventArgs e)
        {
            // Detaching here limits sizing and brush setup to the first load, so a reload does not
            // resize the button.
            Loaded -= new RoutedEventHandler(BaseButton_Loaded);
            // Icon size follows the font: FontSize 14 gives a 14 by 14 icon. This replaces the
            // default of 20 and any IconWidth or IconHeight set before loading.
            IconWidth = this.FontSize;
            IconHeight = this.FontSize;
            Init();
        }

        #region Properties


        protected StackPanel Panel
        {
            get { return CommHelper.GetWidget<StackPanel>(this, "PART_PANEL"); }
        }

        protected virtual FrameworkElement IconCtr
        {
            get { return CommHelper.GetWidget<FrameworkElement>(this, "PART_ICON"); }
        }

        protected ContentPresenter Text
        {
            get { return CommHelper.GetWidget<ContentPresenter>(this, "PART_TEXT"); }
        }

        Visibility TextVisibility
        {
            get { return (Visibility)GetValue(TextVisibilityProperty); }
            set { SetValue(TextVisibilityProperty, value); }
        }

        Visibility IconVisibility
        {
            get { return (Visibility)GetValue(IconVisibilityProperty); }
            set { SetValue(IconVisibilityProperty, value); }
        }

        protected Brush ShowBackgroundBrush
        {
            get { return (Brush)GetValue(ShowBackgroundBrushProperty); }
            set { SetValue(ShowBackgroundBrushProperty, value); }
        }

        public Brush ShowNoBackgroundBrush
        {
            get { return (Brush)GetValue(ShowNoBackgroundBrushProperty); }
            set { SetValue(ShowNoBackgroundBrushProperty, value); }
        }

        Brush EnabledBrush
        {
            get { return (Brush)GetValue(EnabledBrushProperty); }
            set { SetValue(EnabledBrushProperty, value); }
        }

        public bool IsApplyTheme
        {
            get { return (bool)GetValue(IsApplyThemeProperty); }
            set { SetValue(IsApplyThemeProperty, value); }
        }

        public bool IsApplyToolTip
        {
            get { return (bool)GetValue(IsApplyToolTipProperty); }
            set { SetValue(IsApplyToolTipProperty, value); }
        }

        public PlacementMode PlacementToTip
        {
            get { return (PlacementMode)GetValue(PlacementToTipProperty); }
            set { SetValue(PlacementToTipProperty, value); }
        }

        public bool IsApplyMargin
        {
            get { return (bool)GetValue(IsApplyMarginProperty); }
            set { SetValue(IsApplyMarginProperty, value); }
        }

        public ButtonMode Mode
        {
            get { return (ButtonMode)GetValue(ModeProperty); }
            set { SetValue(ModeProperty, value); }
        }

        public ShowMode ShowMode
        {
            get { return (ShowMode)GetValue(ShowModeProperty); }
            set { SetValue(ShowModeProperty, value); }
        }

        public IconPlacement Placement
        {
            get { return (IconPlacement)GetValue(PlacementProperty); }
            set { SetValue(PlacementProperty, value); }
        }

        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        public Double IconAngle
        {
            get { return (Double)GetValue(IconAngleProperty); }
            set { SetValue(IconAngleProperty, value); }
        }

        public Double IconWidth
        {
            get { return (Double)GetValue(IconWidthProperty); }
            set { SetValue(IconWidthProperty, value); }
        }

        public Double IconHeight
        {
            get { return (Double)GetValue(IconHeightProperty); }
            set { SetValue(IconHeightProperty, value); }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Called from the ShowMode callback with the new value. The base version does nothing.
        /// </summary>
        protected virtual void ProcessShowMode(ShowMode mode)
        {

        }

        #endregion

        /// <summary>
        /// Called once from the first Loaded. Brushes are set first. Auto-sizing runs only when
        /// Content is not null and at least one of Width or Height is NaN, and only the NaN
        /// dimension is written, so an explicit Width is kept while Height is computed.
        /// </summary>
        private void Init()
        {
            InitBrush();

            EnabledBrush = Brushes.Gray;

            if (Content != null)
            {
                if (double.IsNaN(this.Width) || double.IsNaN(this.Height))
                {
                    double width = 0;
                    double height = 0;

                    // Content is measured as text through its ToString, at the control's font size
                    // and family. This happens even in Icon mode, where the result is not used.
                    Size size = CommHelper.Measure(Content.ToString(), FontSize, FontFamily.ToString());

                    switch (Mode)
                    {
                        // Icon mode doubles the font size in both directions: FontSize 12 gives 24
                        // by 24.
                        case ButtonMode.Icon:
                            width = FontSize;
                            height = FontSize;

                            if (double.IsNaN(this.Width))
                            {
                                this.Width = width + width;
                            }

                            if (double.IsNaN(this.Height))
                            {
                                this.Height = height + height;
                            }

                            break;
                        // Text mode adds 80% to the measured width and doubles the height: a 50 by
                        // 16 measure gives 90 by 32.
                        case ButtonMode.Text:
                            width = size.Width;
                            height = size.Height;

                            if (double.IsNaN(this.Width))
                            {
                                this.Width = width + width * 0.8;
                            }

                            if (double.IsNaN(this.Height))
                            {
                                this.Height = height + height;
                            }

                            break;
                        // TextIcon adds one FontSize for the icon before the padding. With
                        // FontSize 12 and a 50 by 16 measure, width is (50+12)*1.8 = 111.6 and
                        // height is 16*1.9 = 30.4.
                        case ButtonMode.TextIcon:
                            width = size.Width + FontSize;
                            height = size.Height;

                            if (double.IsNaN(this.Width))
                            {
                                this.Width = width + width * 0.8;
                            }

                            if (double.IsNaN(this.Height))
                            {
                                this.Height = height + height * 0.9;
                            }
                            break;
                    }
                }

            }

        }

        /// <summary>
        /// Acts only when Background and Foreground are both exactly SolidColorBrush; otherwise
        /// both show brushes keep their values. It builds new brushes from the colours instead of
        /// changing the existing ones, using ChangeColor 0 for the background and -0.6 for the
        /// foreground. PathRadioButton.OnUnchecked uses the same factors to return to these values.
        /// </summary>
        protected void InitBrush()
        {
            if (Background != null && Foreground != null &&
              Background.GetType() == typeof(SolidColorBrush) && Foreground.GetType() == typeof(SolidColorBrush))
            {
                var bkBrush = Background as SolidColorBrush;
                var fontBrush = Foreground as SolidColorBrush;

                ShowBackgroundBrush = new SolidColorBrush(bkBrush.Color.ChangeColor(0));
                ShowNoBackgroundBrush = new SolidColorBrush(fontBrush.Color.ChangeColor(-0.6f));
            }
        }

        /// <summary>
        /// Runs every time a template is applied and reads Placement and Mode as they are then.
        /// Placement has no change callback, so changing it later has no effect until the template
        /// is applied again.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            if (Panel != null)
            {
                // The children are copied first because Clear empties the collection that is about
                // to be rebuilt.
                List<UIElement> uis = new List<UIElement>();

                foreach (var v in Panel.Children)
                {
                    uis.Add(v as UIElement);
                }

                Panel.Children.Clear();

                // Left keeps the template order. Right re-adds the children in reverse, so a
                // template listing icon then text shows text then icon. The 6-unit gap goes on the
                // second element: the text's left margin for Left, the icon's for Right.
                switch (Placement)
                {
                    case IconPlacement.Left:

                        for (int i = 0; i < uis.Count; i++)
                        {
                            Panel.Children.Add(uis[i]);
                        }

                        IconCtr.Margin = new Thickness(0.0);

                        Text.Margin = new Thickness(6, 0, 0, 0);

                        break;
                    case IconPlacement.Right:

                        for (int i = uis.Count - 1; i >= 0; i--)
                        {
                            Panel.Children.Add(uis[i]);
                        }

                        IconCtr.Margin = new Thickness(6, 0, 0, 0);

                        Text.Margin = new Thickness(0.0);

                        break;
                }
            }

            // In Text mode the icon is collapsed, so the gap set above would only offset the text.
            // Outside the designer it is cleared.
            switch (Mode)
            {
                case ButtonMode.Text:
                    if (!DesignerProperties.GetIsInDesignMode(this))
                    {
                        Text.Margin = new Thickness(0.0);
                    }
                    break;
            }
        }

        /// <summary>
        /// Also called directly with null on every load.
        /// </summary>
        void ResourceDictionaryManager_ThemeValueChanged(ChangeThemeArgs e)
        {
            // InitBrush replaces both show brushes when its solid-colour condition holds, so
            // brushes a subclass assigned at load or on hover are overwritten when the theme
            // changes.
            if (IsApplyTheme)
            {
                InitBrush();
            }
        }
    }
}
