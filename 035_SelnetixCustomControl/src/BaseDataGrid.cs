/*
 * A DataGrid subclass that numbers its rows and offers drag helpers. When a row loads,
 * OnLoadingRow hooks the row's LayoutUpdated so SetOrder writes the row's one-based index into the
 * text block of a DataGridOrderColumn cell, and both handlers are unhooked when the row unloads.
 * GetRow and GetElementFromPoint map a point to the data item under it. TransformToScreen turns a
 * point in a visual into screen pixels. Setting UseDragDrop to true subscribes to
 * QueryContinueDrag through Register.
 */
using System;
using Selnetix.Comm;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Windows.Input;
using System.Windows.Documents;
using System.Windows.Interop;
using System.Windows.Media.Effects;

namespace Selnetix.CustomControl
{
    [TemplatePart(Name = "PART_ScrollViewer", Type = typeof(ScrollViewer))]
    public class BaseDataGrid : DataGrid, IDrag
    {
        /// <summary>
        /// Changing UseDragDrop calls Register for true and UnResiter for false. The callback runs
        /// only on a real change, not for the false default, and does nothing in the designer.
        /// </summary>
        public static readonly DependencyProperty UseDragDropProperty =
            DependencyProperty.Register("UseDragDrop", typeof(bool), typeof(BaseDataGrid),
                new PropertyMetadata(false, new PropertyChangedCallback(delegate(DependencyObject o, DependencyPropertyChangedEventArgs e)
                 {
                     {
                         BaseDataGrid grid = o as BaseDataGrid;
                         if (!DesignerProperties.GetIsInDesignMode(grid))
                         {
                             if ((bool)(e.NewValue))
                             {
                                 grid.Register();
                             }
                             else
                             {
                                 grid.UnResiter();
                             }
                         }
                     }
                 })));

        public bool UseDragDrop
        {
            get { return (bool)GetValue(UseDragDropProperty); }
            set { SetValue(UseDragDropProperty, value); }
        }

        /// <summary>
        /// Looked up through CommHelper.GetWidget on each read rather than stored, so it follows
        /// the current template.
        /// </summary>
        protected ScrollViewer CurrentScrollViewer
        {
            get
            {
                return CommHelper.GetWidget<ScrollViewer>(this, "PART_ScrollViewer");
            }
        }
        public BaseDataGrid()
        {
            // Columns are never generated from the item type, so each column, including any
            // DataGridOrderColumn, has to be declared.
            AutoGenerateColumns = false;
        }
        protected override void OnLoadingRow(DataGridRowEventArgs e)
        {
            base.OnLoadingRow(e);
            // Both handler variables are declared before they are assigned so each lambda can
            // refer to them: the Unloaded handler removes itself and the LayoutUpdated handler.
            // Both read e.Row from the captured event args.
            EventHandler layoutUpdated = null;

            RoutedEventHandler rowUnloaded = null;
            rowUnloaded = delegate(object obj, RoutedEventArgs args)
            {
                DataGridRow row = e.Row;
                if (row != null)
                {
                    if (rowUnloaded != null)
                        row.Unloaded -= rowUnloaded;
                    if (layoutUpdated != null)
                        row.LayoutUpdated -= layoutUpdated;
                }
            };
            layoutUpdated = delegate(object obj, EventArgs args)
            {
                DataGridRow row = e.Row;
                if (row != null)
                {
                    SetOrder(row);
                }
            };

            // Renumbering runs on every layout pass of the row, so the number shown follows the
            // index the row holds at that moment.
            e.Row.LayoutUpdated -= layoutUpdated;
            e.Row.LayoutUpdated += layoutUpdated;
            e.Row.Unloaded -= rowUnloaded;
            e.Row.Unloaded += rowUnloaded;
        }
        /// <summary>
        /// Writes the row's one-based position into the PART_Txt text block of the first
        /// DataGridOrderColumn cell; for example, GetIndex() 0 shows 1. Only the first order cell
        /// is handled, and if its content isn't a ContentPresenter with a template, nothing is
        /// written.
        /// </summary>
        private void SetOrder(DataGridRow dataGridRow)
        {
            if (dataGridRow == null)
            {
                return;
            }

            var cells = dataGridRow.GetDataGridCells();
            if (cells == null)
            {
                return;
            }

            foreach (var cell in cells)
            {
                if (cell.Column is DataGridOrderColumn)
                {
                    ContentPresenter presenter = cell.Content as ContentPresenter;
                    if (presenter == null || presenter.ContentTemplate == null)
                    {
                        break;
                    }

                    TextBlock orderText;

                    // If the template has no TextBlock named PART_Txt, the assignment fails and
                    // the exception is swallowed, leaving the cell as it was.
                    try
                    {
                        orderText = presenter.ContentTemplate.FindName("PART_Txt", presenter) as TextBlock;
                        orderText.Text = Convert.ToString(dataGridRow.GetIndex() + 1);
                    }
                    catch
                    {
                        orderText = null;
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// sender must be an ItemsControl or the cast throws. The item at the point is returned
        /// only when it is a BaseNotifyPropertyChanged; otherwise the result is null.
        /// </summary>
        public BaseNotifyPropertyChanged GetRow(object sender, Point e)
        {
            object data = GetElementFromPoint((ItemsControl)sender, e);
            if (data != null)
            {
                return data as BaseNotifyPropertyChanged;
            }
            return null;
        }

        /// <summary>
        /// Hit-tests the point, then climbs the visual tree from the hit element until an ancestor
        /// is an item container of itemsControl, and returns that container's item. Reaching
        /// itemsControl itself, or hitting nothing under the point, gives null.
        /// </summary>
        public object GetElementFromPoint(ItemsControl itemsControl, Point point)
        {
            for (UIElement element = itemsControl.InputHitTest(point) as UIElement; element != null; element = (UIElement)VisualTreeHelper.GetParent(element))
            {
                if (element == itemsControl)
                {
                    return null;
                }

                // ItemFromContainer answers DependencyProperty.UnsetValue for elements that aren't
                // containers, so the walk continues with the parent.
                object data = itemsControl.ItemContainerGenerator.ItemFromContainer(element);
                if (!data.Equals(DependencyProperty.UnsetValue))
                {
                    return data;
                }
            }
            return null;
        }

        private void UiDataGridView_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            EventHandler layoutUpdated = null;

            RoutedEventHandler rowUnloaded = null;
            rowUnloaded = delegate(object obj, RoutedEventArgs args)
            {
                DataGridRow row = e.Row;
                if (row != null)
                {
                    if (rowUnloaded != null)
                        row.Unloaded -= rowUnloaded;
                    if (layoutUpdated != null)
                        row.LayoutUpdated -= layoutUpdated;
                }
            };
            layoutUpdated = delegate(object obj, EventArgs args)
            {
                DataGridRow row = e.Row;
                if (row != null)
                {
                    SetOrder(row);
                }
            };

            e.Row.LayoutUpdated -= layoutUpdated;
            e.Row.LayoutUpdated += layoutUpdated;
            e.Row.Unloaded -= rowUnloaded;
            e.Row.Unloaded += rowUnloaded;
        }

        #region IDrag
        public bool IsDraging = false;
        public Point DownPoint { get; private set; }

        private const int DRAG_START_DISTANCE = 5;
        /// <summary>
        /// Laid out sequentially to match the Win32 point of two ints. Being a class, it is passed
        /// by reference, so ClientToScreen writes the converted coordinates back into the same
        /// object.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class POINT
        {
            public int x;
            public int y;
            public POINT()
            {
            }
        }

        /// <summary>
        /// Win32 call that converts client-area coordinates of the given window handle to screen
        /// coordinates in place.
        /// </summary>
        [DllImport("User32", SetLastError = true, CharSet = CharSet.Auto, ExactSpelling = true)]

        private static extern int ClientToScreen(IntPtr hWnd, [In, Out] POINT pt);

        private readonly Point EmptyPoint = new Point(-1, -1);



        /// <summary>
        /// Created on first read of DragCtr. It is separate from m_DragControl, so DragCtr and
        /// GetDragEffectElementFunc hand out two different instances.
        /// </summary>
        private DragControl m_DragCtr;
        public DragControl DragCtr
        {
            get
            {
                if (m_DragCtr == null)
                {
                    m_DragCtr = new DragControl("path_device");
                }
                return m_DragCtr;
            }
        }

        public DragDropAdorner DragAdorner { get; set; }

        private BaseNotifyPropertyChanged m_DataRecord;
        public BaseNotifyPropertyChanged DataRecord
        {
            get { return m_DataRecord; }
        }

        private DragControl m_DragControl;
        /// <summary>
        /// Builds one DragControl on first call and reuses it afterwards; derived classes can
        /// override this to supply another element.
        /// </summary>
        protected virtual FrameworkElement GetDragEffectElementFunc()
        {
            if (m_DragControl == null)
            {
                m_DragControl = new DragControl("path_device");
            }
            return m_DragControl;
        }


        private AdornerLayer mAdornerLayer;

        public void Register()
        {
            this.QueryContinueDrag += new QueryContinueDragEventHandler(OnQueryContinueDrag);
        }

        public void UnResiter()
        {

        }

        /// <summary>
        /// Records the press position, relative to the grid, in DownPoint.
        /// </summary>
        private void OnDragMouseDown(object sender, MouseButtonEventArgs e)
        {
            this.DownPoint = Mouse.GetPosition(this);
        }


        private void OnQueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {


        }

        /// <summary>
        /// Converts a point in relativeTo's coordinates to screen pixels in four steps: to the
        /// window's root visual, through the root's own transform and offset, to device pixels,
        /// then through ClientToScreen. relativeTo must be shown in an HwndSource window.
        /// </summary>
        private static Point TransformToScreen(Point point, Visual relativeTo)
        {
            HwndSource hwndSource = PresentationSource.FromVisual(relativeTo) as HwndSource;

            Visual visualRoot = hwndSource.RootVisual;

            GeneralTransform xForm = relativeTo.TransformToAncestor(visualRoot);
            Point pointRelativeToRoot = xForm.Transform(point);

            Matrix visMatrix = Matrix.Identity;
            Transform transform = VisualTreeHelper.GetTransform(visualRoot);
            if (transform != null)
            {
                visMatrix = Matrix.Multiply(visMatrix, transform.Value);
            }
            Vector offset = VisualTreeHelper.GetOffset(visualRoot);
            visMatrix.Translate(offset.X, offset.Y);

            Point point1 = visMatrix.Transform(pointRelativeToRoot);

            // TransformToDevice scales device-independent units to physical pixels; for example,
            // at 120% scaling x = 100 becomes 120.
            Point point2 = hwndSource.CompositionTarget.TransformToDevice.Transform(point1);//计算机显示比例，如果计算机放大率为120%时不加这层坐标会不准确

            // Rounds half away from zero before truncating to int: 10.5 gives 11, 10.4 gives 10
            // and -2.6 gives -3.
            POINT p = new POINT() { x = point2.X > 0 ? (int)(point2.X + 0.5d) : (int)(point2.X - 0.5d), y = point2.Y > 0 ? (int)(point2.Y + 0.5d) : (int)(point2.Y - 0.5d) };
            ClientToScreen(hwndSource.Handle, p);

            return new Point(p.x, p.y);
        }
        #endregion
    }
}
