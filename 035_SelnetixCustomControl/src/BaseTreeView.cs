/*
 * Extends the WPF tree view with an active-node flag driven by input. A tunnelling mouse-down
 * marks the node under the pointer as active, and losing focus clears the flag on the selected
 * node. It also copies an icon size to its root nodes. Hit-testing helpers map a tree-relative
 * point, a screen point or the current mouse position to the row beneath it, all through
 * GetTreeViewItem(Point), which works in screen coordinates.
 */
using Selnetix.Comm;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Selnetix.CustomControl
{
    /// <summary>
    /// 左侧树控件
    /// </summary>
    [TemplatePart(Name = "PART_ScrollViewer", Type = typeof(ScrollViewer))]
    public class BaseTreeView : TreeView
    {
        /// <summary>
        /// 初始化
        /// </summary>
        public BaseTreeView()
        {
            // PreviewMouseDown tunnels, so the node is activated before the clicked item handles
            // the click, even if a child marks the bubbling MouseDown as handled.
            PreviewMouseDown += BaseTreeView_MouseDown;
            LostFocus += BaseTreeView_LostFocus;
        }

        void BaseTreeView_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Walks up from the element actually clicked, which may be a text block or border
            // inside the row, to the nearest enclosing TreeViewItem. Clicks outside any row return
            // early.
            var item = VisualUpwardSearch<TreeViewItem>(e.OriginalSource as DependencyObject) as TreeViewItem;
            if (item == null)
            {
                return;
            }

            var viewNode = item.Header as BaseViewNode;
            viewNode.IsActived = true;
        }

        private void BaseTreeView_LostFocus(object sender, RoutedEventArgs e)
        {
            // LostFocus bubbles, so this also runs when focus moves between elements inside the
            // tree. Only the current selection is cleared, and any other node left active stays
            // so.
            if (this.FocusNode != null)
            {
                this.FocusNode.IsActived = false;
            }
        }

        #region 属性

        /// <summary>
        /// 树视图当前的滚动视图
        /// </summary>
        public ScrollViewer CurrentScrollViewer
        {
            get
            {
                return CommHelper.GetWidget<ScrollViewer>(this, "PART_ScrollViewer");
            }
        }

        public BaseViewNode FocusNode
        {
            get
            {
                if (this.SelectedItem is BaseViewNode)
                {
                    return this.SelectedItem as BaseViewNode;
                }

                return null;
            }

            set
            {
                // Assigning does not change SelectedItem. It only sets the given node's active
                // flag, so the getter may still return another node.
                value.IsActived = true;
            }
        }

        /// <summary>
        /// 图标尺寸
        /// </summary>
        public double IconSize
        {
            get
            {
                return (double)GetValue(IconSizeProperty);
            }

            set
            {
                SetValue(IconSizeProperty, value);
            }
        }

        /// <summary>
        /// 图标属性定义
        /// </summary>
        public static readonly DependencyProperty IconSizeProperty =
            DependencyProperty.Register("IconSize", typeof(double), typeof(BaseTreeView), new PropertyMetadata(25.0, (o, e) =>
            {
                // The default is 25.0. On each change the new value is copied to every root item
                // in Items, but not to nested children.
                var baseTreeView = o as BaseTreeView;
                if (baseTreeView.Items != null)
                {
                    foreach (BaseViewNode node in baseTreeView.Items)
                    {
                        node.IconSize = (double)e.NewValue;
                    }
                }
            }));

        #endregion

        private DependencyObject VisualUpwardSearch<T>(DependencyObject source)
        {
            // The start element itself is tested first. The result is null when no element on the
            // chain is of type T.
            while ((source != null) && !(source is T))
            {
                source = VisualTreeHelper.GetParent(source);
            }

            return source;
        }

        /// <summary>
        /// 获取节点行
        /// </summary>
        /// <param name="treeViewPoint">树上的点</param>
        /// <returns> 节点行</returns>
        public TreeViewItem GetRelativeRow(Point treeViewPoint)
        {
            TreeViewItem returnValue;

            // The point is made absolute only because GetTreeViewItem converts screen points back
            // to tree coordinates.
            Point screenPoint = this.PointToScreen(treeViewPoint);
            returnValue = this.GetTreeViewItem(screenPoint);

            return returnValue;
        }

        /// <summary>
        /// 获取鼠标所在的TreeViewItem
        /// </summary>
        /// <returns> 树视图项</returns>
        public TreeViewItem GetTreeViewItem()
        {
            TreeViewItem result = null;

            Point position = new Point();

            // When the mouse position cannot be read, the method returns null without hit testing.
            if (MouseHelper.GetOnScreenPoint(out position))
            {
                result = this.GetTreeViewItem(position);
            }

            return result;
        }

        /// <summary>
        /// 根据屏幕坐标点获取TreeViewItem
        /// </summary>
        /// <param name="screenPoint">屏幕坐标点</param>
        /// <returns>TreeViewItem </returns>
        public TreeViewItem GetTreeViewItem(Point screenPoint)
        {
            Point pointFromTreeView = this.PointFromScreen(new Point(screenPoint.X, screenPoint.Y));
            TreeViewItem treeViewItem = null;

            VisualTreeHelper.HitTest(
                    this,
                    DependencyObject => HitTestFilterBehavior.Continue,
                    result =>
                    {
                        // Only the direct visual parent of each hit is checked, and hits arrive
                        // top-most first. The first visual sitting directly inside a TreeViewItem
                        // decides the result, and if none does, null is returned.
                        var treeViewItemTemp = VisualTreeHelper.GetParent(result.VisualHit);

                        if ((treeViewItemTemp != null) &&
                            (treeViewItemTemp is TreeViewItem))
                        {
                            treeViewItem = treeViewItemTemp as TreeViewItem;

                            return HitTestResultBehavior.Stop;
                        }
                        return HitTestResultBehavior.Continue;
                    },
                    new PointHitTestParameters(pointFromTreeView));
            return treeViewItem;
        }
    }
}
