/*
 * TextBox with a watermark (Mask) shown only while empty and an optional icon column placed left
 * or right of the text. OnApplyTemplate reorders the PART_Grid children to match Placement. On the
 * first Loaded, the control sets IconVisibility, the two column widths and the Column1/Column2
 * indices from Mode and Placement. The icon column gets a fixed width equal to the control's
 * ActualHeight. A static FilterChar helper keeps the first run of allowed characters from a
 * string.
 */
using Selnetix.Comm;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Selnetix.CustomControl
{
    [TemplatePart(Name = "PART_Grid", Type = typeof(Grid))]
    [TemplatePart(Name = "PART_BTN", Type = typeof(TPathButton))]
    public class BaseTextBox : TextBox
    {
        //水印
        public static readonly DependencyProperty MaskProperty = DependencyProperty.Register("Mask", typeof(string), typeof(BaseTextBox), new PropertyMetadata(String.Empty));
        /// <summary>
        /// The default watermark brush is white.
        /// </summary>
        public static readonly DependencyProperty MaskForegroundProperty = DependencyProperty.Register("MaskForeground", typeof(Brush), typeof(BaseTextBox), new PropertyMetadata(new SolidColorBrush(Colors.White)));

        //图标
        public static readonly DependencyProperty IconProperty = DependencyProperty.Register("Icon", typeof(string), typeof(BaseTextBox), new PropertyMetadata(String.Empty));

        public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(BaseTextBox), new PropertyMetadata(null));
        /// <summary>
        /// Mode decides whether the non-star column gets any width: TextIcon sizes it to
        /// ActualHeight, and Text gives it zero.
        /// </summary>
        public static readonly DependencyProperty ModeProperty = DependencyProperty.Register("Mode", typeof(TextMode), typeof(BaseTextBox), new PropertyMetadata(TextMode.Text));
        public static readonly DependencyProperty PlacementProperty = DependencyProperty.Register("Placement", typeof(IconPlacement), typeof(BaseTextBox), new PropertyMetadata(IconPlacement.Right));

        public static readonly DependencyProperty MaskVisibilityProperty = DependencyProperty.Register("MaskVisibility", typeof(Visibility), typeof(BaseTextBox), new PropertyMetadata(Visibility.Visible));
        public static readonly DependencyProperty IconVisibilityProperty = DependencyProperty.Register("IconVisibility", typeof(Visibility), typeof(BaseTextBox), new PropertyMetadata(Visibility.Collapsed));

        /// <summary>
        /// Column1 and Column2 are grid column indices; the defaults 0 and 1 match the Right
        /// placement.
        /// </summary>
        public static readonly DependencyProperty Column1Property = DependencyProperty.Register("Column1", typeof(int), typeof(BaseTextBox), new PropertyMetadata(0));
        public static readonly DependencyProperty Column2Property = DependencyProperty.Register("Column2", typeof(int), typeof(BaseTextBox), new PropertyMetadata(1));

        /// <summary>
        /// The defaults (star and zero) match the Text mode with Right placement, before Loaded
        /// recomputes them.
        /// </summary>
        public static readonly DependencyProperty ColumnWidth1Property = DependencyProperty.Register("ColumnWidth1", typeof(GridLength), typeof(BaseTextBox), new PropertyMetadata(new GridLength(1, GridUnitType.Star)));
        public static readonly DependencyProperty ColumnWidth2Property = DependencyProperty.Register("ColumnWidth2", typeof(GridLength), typeof(BaseTextBox), new PropertyMetadata(new GridLength(0)));

        public BaseTextBox()
        {
            Loaded += BaseTextBox_Loaded;
            // Assigned in the constructor, so a MaxLength set in markup or by a style still
            // overrides this limit of 20.
            MaxLength = 20;
        }

        void BaseTextBox_Loaded(object sender, RoutedEventArgs e)
        {
            Loaded -= BaseTextBox_Loaded;
            // Computed only once here, so a later change to Mode does not update IconVisibility.
            IconVisibility = Mode == TextMode.TextIcon ? Visibility.Visible : Visibility.Collapsed;
            // Example: Right with TextIcon and ActualHeight 24 gives ColumnWidth1 = 1*,
            // ColumnWidth2 = 24px, Column1 = 0 and Column2 = 1. Left mirrors this, swapping both
            // the widths and the indices. All of this runs once at Loaded, so later changes to
            // Placement, Mode or height are not reflected.
            switch (Placement)
            {
                case IconPlacement.Left:
                    switch (Mode)
                    {
                        case TextMode.TextIcon:
                            ColumnWidth1 = new GridLength(ActualHeight, GridUnitType.Pixel);
                            ColumnWidth2 = new GridLength(1, GridUnitType.Star);
                            break;
                        case TextMode.Text:
                            ColumnWidth1 = new GridLength(0);
                            ColumnWidth2 = new GridLength(1, GridUnitType.Star);
                            break;
                    }
                    Column1 = 1;
                    Column2 = 0;
                    break;
                case IconPlacement.Right:
                    switch (Mode)
                    {
                        case TextMode.TextIcon:
                            ColumnWidth1 = new GridLength(1, GridUnitType.Star);
                            ColumnWidth2 = new GridLength(ActualHeight, GridUnitType.Pixel);
                            break;
                        case TextMode.Text:
                            ColumnWidth1 = new GridLength(1, GridUnitType.Star);
                            ColumnWidth2 = new GridLength(0);
                            break;
                    }
                    Column1 = 0;
                    Column2 = 1;
                    break;
            }
        }

        protected Grid Panel
        {
            get
            {
                // Re-queried from the template on every access, so OnApplyTemplate performs
                // several lookups.
                return CommHelper.GetWidget<Grid>(this, "PART_Grid");
            }
        }

        protected TPathButton Button
        {
            get
            {
                return CommHelper.GetWidget<TPathButton>(this, "PART_BTN");
            }
        }

        public string Mask
        {
            get { return (string)GetValue(MaskProperty); }
            set { SetValue(MaskProperty, value); }
        }

        public Brush MaskForeground
        {
            get { return (Brush)GetValue(MaskForegroundProperty); }
            set { SetValue(MaskForegroundProperty, value); }
        }

        public string Icon
        {
            get { return (string)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }

        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        public TextMode Mode
        {
            get { return (TextMode)GetValue(ModeProperty); }
            set { SetValue(ModeProperty, value); }
        }

        public IconPlacement Placement
        {
            get { return (IconPlacement)GetValue(PlacementProperty); }
            set { SetValue(PlacementProperty, value); }
        }

        /// <summary>
        /// Although protected, it is still a registered dependency property, so the template can
        /// bind to it.
        /// </summary>
        protected Visibility MaskVisibility
        {
            get { return (Visibility)GetValue(MaskVisibilityProperty); }
            set { SetValue(MaskVisibilityProperty, value); }
        }

        public Visibility IconVisibility
        {
            get { return (Visibility)GetValue(IconVisibilityProperty); }
            set { SetValue(IconVisibilityProperty, value); }
        }

        public int Column1
        {
            get { return (int)GetValue(Column1Property); }
            set { SetValue(Column1Property, value); }
        }

        public int Column2
        {
            get { return (int)GetValue(Column2Property); }
            set { SetValue(Column2Property, value); }
        }

        GridLength ColumnWidth1
        {
            get { return (GridLength)GetValue(ColumnWidth1Property); }
            set { SetValue(ColumnWidth1Property, value); }
        }

        public GridLength ColumnWidth2
        {
            get { return (GridLength)GetValue(ColumnWidth2Property); }
            set { SetValue(ColumnWidth2Property, value); }
        }

        protected override void OnTextChanged(System.Windows.Controls.TextChangedEventArgs e)
        {
            // Any character, whitespace included, hides the watermark. Because it is set before
            // base.OnTextChanged, TextChanged subscribers already see the updated value.
            MaskVisibility = Text.Length > 0 ? Visibility.Collapsed : Visibility.Visible;
            base.OnTextChanged(e);
        }

        public override void OnApplyTemplate()
        {
            if (Panel != null)
            {
                // The children are copied out before Clear, because Clear would otherwise empty
                // the collection being read.
                List<UIElement> elements = new List<UIElement>();
                foreach (UIElement e in Panel.Children)
                {
                    elements.Add(e);
                }
                Panel.Children.Clear();
                // Left re-adds the children in their original order, and Right re-adds them
                // reversed; for example, [A, B] becomes [B, A]. In a Grid, child order sets
                // drawing order, while cells come from the Grid.Row and Grid.Column attached
                // properties.
                switch (Placement)
                {
                    case IconPlacement.Left:
                        for (int i = 0; i < elements.Count; i++)
                        {
                            Panel.Children.Add(elements[i]);
                        }
                        break;
                    case IconPlacement.Right:
                        for (int i = elements.Count - 1; i >= 0; i--)
                        {
                            Panel.Children.Add(elements[i]);
                        }
                        break;
                }
            }
            base.OnApplyTemplate();
        }

        /// <summary>
        /// Returns only the first run of ASCII letters, digits, CJK ideographs in the 一-龥 range, or
        /// hyphens; the final '-' in the class is literal. For example, "ab#cd" gives "ab", "#x-1
        /// y" gives "x-1", and "##" gives "".
        /// </summary>
        public static String FilterChar(String inputValue)
        {
            if (System.Text.RegularExpressions.Regex.IsMatch(inputValue, @"[A-Za-z0-9一-龥-]+"))
            {
                return System.Text.RegularExpressions.Regex.Match(inputValue, @"[A-Za-z0-9一-龥-]+").Value;
            }
            else
            {
                return "";
            }
        }
    }
}
