/*
 * A ComboBox that shows a placeholder, Mask, while it has no items, or while the editable text box
 * is empty. It exposes icon, corner and mode settings as dependency properties for its template. A
 * DeleteCommand bound on the control forwards its command parameter to the DeleteAction callback.
 * When the control is editable, typing in the template's text box updates Text and the
 * placeholder's visibility, and item or selection changes also switch the placeholder on or off.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Selnetix.Comm;
using System.Windows.Media.Effects;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Selnetix.Language;

namespace Selnetix.CustomControl
{
    [TemplatePart(Name = "PART_EditableTextBox", Type = typeof(TextBox))]
    [TemplatePart(Name = "PART_Grid", Type = typeof(Grid))]
    [TemplatePart(Name = "PART_BTN", Type = typeof(TPathButton))]
    public class PathComboBox : ComboBox
    {
        public PathComboBox()
        {
            // The binding lives on the control, so a DeleteCommand raised by an element inside its
            // template or items routes up to DeleteClick together with its CommandParameter.
            CommandBindings.Add(new CommandBinding(DeleteCommand, DeleteClick));
        }
        #region UI Widgets
        /// <summary>
        /// Template parts are looked up through CommHelper.GetWidget on every access, not stored.
        /// </summary>
        protected Grid Panel
        {
            get
            {
                return CommHelper.GetWidget<Grid>(this, "PART_Grid");
            }
        }

        /// <summary>
        /// Path button
        /// </summary>
        protected TPathButton Button
        {
            get
            {
                return CommHelper.GetWidget<TPathButton>(this, "PART_BTN");
            }
        }
        protected TextBox TextBoxCtr
        {
            get
            {
                return CommHelper.GetWidget<TextBox>(this, "PART_EditableTextBox");

            }
        }
        #endregion
        #region Public Event
        /// <summary>
        /// Handlers go through the routed event system, so listeners can also attach to
        /// TextChangedEvent higher in the tree, because it bubbles.
        /// </summary>
        public event RoutedEventHandler TextChanged
        {
            add
            {
                this.AddHandler(TextChangedEvent, value);
            }
            remove
            {
                this.RemoveHandler(TextChangedEvent, value);
            }
        }

        /// <summary>
        /// It is registered with the TextChangedEventHandler delegate type, so handlers attached
        /// with AddHandler must match that signature.
        /// </summary>
        public static readonly RoutedEvent TextChangedEvent = EventManager.RegisterRoutedEvent("TextChanged"
                                                       , RoutingStrategy.Bubble, typeof(System.Windows.Controls.TextChangedEventHandler), typeof(PathComboBox));

        /// <summary>
        /// 删除按钮事件
        /// </summary>
        public Action<BaseNotifyPropertyChanged> DeleteAction { get; set; }

        /// <summary>
        /// The display text is looked up once, when the static field is initialized, so it keeps
        /// the language active at that moment.
        /// </summary>
        public static RoutedUICommand DeleteCommand = new RoutedUICommand(LanguageManager.GetString(CommKey.Comm_Key455), "DeleteCommand",
                                                                                                            typeof(PathComboBox));

        /// <summary>
        /// Nothing happens when no DeleteAction is assigned; a parameter that is not a
        /// BaseNotifyPropertyChanged reaches the action as null.
        /// </summary>
        private void DeleteClick(object sender, ExecutedRoutedEventArgs e)
        {
            if (DeleteAction != null)
            {
                DeleteAction(e.Parameter as BaseNotifyPropertyChanged);
            }
        }

        #endregion
        #region "   Dependency Property"
        public static readonly DependencyProperty MaskProperty =
                                      DependencyProperty.Register("Mask", typeof(string), typeof(PathComboBox), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty IconProperty = DependencyProperty.Register("Icon", typeof(string), typeof(PathComboBox), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(PathComboBox), new PropertyMetadata(new CornerRadius(0)));
        /// <summary>
        /// The icon defaults to 20 by 20, the placeholder starts visible and the button part starts
        /// collapsed.
        /// </summary>
        public static readonly DependencyProperty IconWidthProperty = DependencyProperty.Register("IconWidth", typeof(double), typeof(PathComboBox), new PropertyMetadata(20d));
        public static readonly DependencyProperty IconHeightProperty = DependencyProperty.Register("IconHeight", typeof(double), typeof(PathComboBox), new PropertyMetadata(20d));
        public static readonly DependencyProperty ModeProperty = DependencyProperty.Register("Mode", typeof(TextMode), typeof(PathComboBox), new PropertyMetadata(TextMode.Text));
        public static readonly DependencyProperty ShowModeProperty = DependencyProperty.Register("ShowMode", typeof(ShowMode), typeof(PathComboBox), new PropertyMetadata(ShowMode.Background));
        public static readonly DependencyProperty ValidataModeProperty = DependencyProperty.Register("ValidataMode", typeof(ValidataType), typeof(PathComboBox), new PropertyMetadata(ValidataType.None));
        /// <summary>
        /// MaskVisibility and ButtonVisibility have public dependency properties but private CLR
        /// wrappers, so outside code can only reach them through the property identifiers, for
        /// example in bindings or setters.
        /// </summary>
        public static readonly DependencyProperty MaskVisibilityProperty = DependencyProperty.Register("MaskVisibility", typeof(Visibility), typeof(PathComboBox), new PropertyMetadata(Visibility.Visible));
        public static readonly DependencyProperty ButtonVisibilityProperty = DependencyProperty.Register("ButtonVisibility", typeof(Visibility), typeof(PathComboBox), new PropertyMetadata(Visibility.Collapsed));
        #endregion
        #region "   CLR Property"
        /// <summary>
        /// 化妆之前的文本
        /// </summary>
        public string Mask
        {
            get
            {
                return (string)this.GetValue(MaskProperty);
            }
            set
            {
                this.SetValue(MaskProperty, value);
            }
        }
        /// <summary>
        /// 图标
        /// </summary>
        public string Icon
        {
            get
            {
                return (string)this.GetValue(IconProperty);
            }
            set
            {
                this.SetValue(IconProperty, value);
            }
        }
        /// <summary>
        /// 圆弧度
        /// </summary>
        public CornerRadius CornerRadius
        {
            get
            {
                return (CornerRadius)this.GetValue(CornerRadiusProperty);
            }
            set
            {
                this.SetValue(CornerRadiusProperty, value);
            }
        }
        /// <summary>
        /// 图标大小
        /// </summary>
        public double IconWidth
        {
            get
            {
                return (double)this.GetValue(IconWidthProperty);
            }
            set
            {
                this.SetValue(IconWidthProperty, value);
            }
        }
        public double IconHeight
        {
            get
            {
                return (double)this.GetValue(IconHeightProperty);
            }
            set
            {
                this.SetValue(IconHeightProperty, value);
            }
        }
        /// <summary>
        /// 模式
        /// </summary>
        public TextMode Mode
        {
            get
            {
                return (TextMode)this.GetValue(ModeProperty);
            }
            set
            {
                this.SetValue(ModeProperty, value);
            }
        }
        /// <summary>
        /// 展示mode
        /// </summary>
        public ShowMode ShowMode
        {
            get
            {
                return (ShowMode)this.GetValue(ShowModeProperty);
            }
            set
            {
                this.SetValue(ShowModeProperty, value);
            }
        }
        /// <summary>
        /// 验证类型
        /// </summary>
        public ValidataType ValidataMode
        {
            get
            {
                return (ValidataType)this.GetValue(ValidataModeProperty);
            }
            set
            {
                this.SetValue(ValidataModeProperty, value);
            }
        }
        /// <summary>
        /// mask可见性
        /// </summary>
        Visibility MaskVisibility
        {
            get
            {
                return (Visibility)this.GetValue(MaskVisibilityProperty);
            }
            set
            {
                this.SetValue(MaskVisibilityProperty, value);
            }
        }
        /// <summary>
        /// button可见性
        /// </summary>
        Visibility ButtonVisibility
        {
            get
            {
                return (Visibility)this.GetValue(ButtonVisibilityProperty);
            }
            set
            {
                this.SetValue(ButtonVisibilityProperty, value);
            }
        }

        #endregion
        #region Overrides
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The handler is attached only if the control is editable when the template is
            // applied. Removing it before adding it keeps a reapplied template from subscribing
            // twice.
            if (IsEditable && TextBoxCtr != null)
            {
                TextBoxCtr.TextChanged -= TextBoxCtr_TextChanged;
                TextBoxCtr.TextChanged += TextBoxCtr_TextChanged;

            }



        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            // After any selection change the placeholder depends only on the item count: with 0
            // items it stays visible, and with 3 items it is hidden.
            MaskVisibility = this.Items.Count > 0 ? Visibility.Collapsed : Visibility.Visible;

            base.OnSelectionChanged(e);
        }

        protected override void OnItemsChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {

            // This only turns the placeholder on when the list becomes empty; it stays hidden
            // after items are added only once a selection change or typing hides it.
            if (this.Items == null || this.Items.Count == 0)
            {
                MaskVisibility = Visibility.Visible;
            }
            base.OnItemsChanged(e);
        }
        #endregion

        #region Private Func

        void TextBoxCtr_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The typed text is copied into the ComboBox's Text, and the placeholder shows only
            // while that text is empty.
            Text = TextBoxCtr.Text;
            MaskVisibility = TextBoxCtr.Text.Length > 0 ? Visibility.Collapsed : Visibility.Visible;
        }
        #endregion
    }
}
