/*
 * A Border that carries the visual state of a data grid column header as dependency properties:
 * hover, clickability, pressed state, sort direction, and the separator's brush and visibility. It
 * draws nothing of its own and registers no change callbacks. Any effect of these values therefore
 * comes from styles, triggers or bindings that read them.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.ComponentModel;

namespace Selnetix.CustomControl
{
    //数据表格头部列的样式
    public class BaseDataGridHeaderBorder : Border
    {
        /// <summary>
        /// False unless set or bound; nothing in this class changes it.
        /// </summary>
        public bool IsHovered
        {
            get
            {
                return (bool)this.GetValue(BaseDataGridHeaderBorder.IsHoveredProperty);
            }
            set
            {
                this.SetValue(BaseDataGridHeaderBorder.IsHoveredProperty, value);
            }
        }

        /// <summary>
        /// Defaults to false and changes only through outside code or bindings.
        /// </summary>
        public bool IsClickable
        {
            get
            {
                return (bool)this.GetValue(BaseDataGridHeaderBorder.IsClickableProperty);
            }
            set
            {
                this.SetValue(BaseDataGridHeaderBorder.IsClickableProperty, value);
            }
        }

        /// <summary>
        /// Defaults to false and, like the other flags, is only stored here and never acted on.
        /// </summary>
        public bool IsPressed
        {
            get
            {
                return (bool)this.GetValue(BaseDataGridHeaderBorder.IsPressedProperty);
            }
            set
            {
                this.SetValue(BaseDataGridHeaderBorder.IsPressedProperty, value);
            }
        }

        /// <summary>
        /// Null, the registered default, means no sort direction; otherwise the value is Ascending
        /// or Descending.
        /// </summary>
        public ListSortDirection? SortDirection
        {
            get
            {
                return (ListSortDirection?)this.GetValue(BaseDataGridHeaderBorder.SortDirectionProperty);
            }
            set
            {
                this.SetValue(BaseDataGridHeaderBorder.SortDirectionProperty, value);
            }
        }

        /// <summary>
        /// Has no default brush, so a separator has no brush until one is set.
        /// </summary>
        public Brush SeparatorBrush
        {
            get
            {
                return (Brush)this.GetValue(BaseDataGridHeaderBorder.SeparatorBrushProperty);
            }
            set
            {
                this.SetValue(BaseDataGridHeaderBorder.SeparatorBrushProperty, value);
            }
        }

        /// <summary>
        /// Defaults to Visible, unlike the boolean flags, which default to false.
        /// </summary>
        public Visibility SeparatorVisibility
        {
            get
            {
                return (Visibility)this.GetValue(BaseDataGridHeaderBorder.SeparatorVisibilityProperty);
            }
            set
            {
                this.SetValue(BaseDataGridHeaderBorder.SeparatorVisibilityProperty, value);
            }
        }


        public static readonly DependencyProperty IsHoveredProperty;
        public static readonly DependencyProperty IsClickableProperty;
        public static readonly DependencyProperty IsPressedProperty;
        public static readonly DependencyProperty SortDirectionProperty;
        public static readonly DependencyProperty SeparatorBrushProperty;
        public static readonly DependencyProperty SeparatorVisibilityProperty;

        /// <summary>
        /// Registers all six properties before any instance exists. The getters cast the stored
        /// value, so each default matches its type: false for the flags, null for the nullable sort
        /// direction and the brush, and Visible for the separator.
        /// </summary>
        static BaseDataGridHeaderBorder()
        {
            BaseDataGridHeaderBorder.IsHoveredProperty = DependencyProperty.Register("IsHovered", typeof(bool), typeof(BaseDataGridHeaderBorder), new UIPropertyMetadata(false));
            BaseDataGridHeaderBorder.IsClickableProperty = DependencyProperty.Register("IsClickable", typeof(bool), typeof(BaseDataGridHeaderBorder), new UIPropertyMetadata(false));
            BaseDataGridHeaderBorder.IsPressedProperty = DependencyProperty.Register("IsPressed", typeof(bool), typeof(BaseDataGridHeaderBorder), new UIPropertyMetadata(false));
            BaseDataGridHeaderBorder.SortDirectionProperty = DependencyProperty.Register("SortDirection", typeof(ListSortDirection?), typeof(BaseDataGridHeaderBorder), new UIPropertyMetadata((PropertyChangedCallback)null));
            BaseDataGridHeaderBorder.SeparatorBrushProperty = DependencyProperty.Register("SeparatorBrush", typeof(Brush), typeof(BaseDataGridHeaderBorder), new UIPropertyMetadata((PropertyChangedCallback)null));
            BaseDataGridHeaderBorder.SeparatorVisibilityProperty = DependencyProperty.Register("SeparatorVisibility", typeof(Visibility), typeof(BaseDataGridHeaderBorder), new UIPropertyMetadata(Visibility.Visible));
        }
    }
}
