/*
 * Supplies the drag-and-drop handler for attendance binding, working on tree views. Its
 * constructor hands GetDragRecordProcess to the base class as GetDragRecordAction. That delegate
 * turns a mouse-down point into the dragged object and sets the drag icon. Only device, door,
 * area, device-server and service objects are listed as drop types.
 */
using System.Windows;
using System.Windows.Controls;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.YKT.Windows;
using Selnetix.Comm;

namespace Selnetix.AttendanceManager
{
    public class BindingDeviceDragDropHanlder : BaseDragDropHandler
    {
        private ObjectType[] m_DropTypes = new ObjectType[] { ObjectType.Device, ObjectType.Door,
                ObjectType.Area, ObjectType.DeviceServer,  ObjectType.Service };

        public BindingDeviceDragDropHanlder(BaseTreeView source, BaseTreeView target, string iconName)
            : base(source, target, iconName)
        {
            this.GetDragRecordAction = GetDragRecordProcess;
        }

        public override ObjectType[] DropTypes
        {
            get
            {
                return m_DropTypes;
            }
        }



        public override bool IsSubClass
        {
            get { return true; }
        }

        public override DragDropHandlerType DragDropHandler
        {
            get { return DragDropHandlerType.AttendanceBind; }
        }

        public override DragType DragType
        {
            get { return DragType.TreeView; }
        }

        /// <summary>
        /// Returns null when no tree item lies under the point. Otherwise that item becomes the
        /// tree's focus node, and the tree's SelectedItem is returned.
        /// </summary>
        private BaseNotifyPropertyChanged GetDragRecordProcess(Point downPoint)
        {
            BaseTreeView source = this.SourceElement as BaseTreeView;

            BaseNotifyPropertyChanged dragObj = null;
            // The point is relative to the source element, but GetTreeViewItem is given screen
            // coordinates, so it is converted first.
            Point absolutePoint = this.SourceElement.PointToScreen(downPoint);
            TreeViewItem downItem = source.GetTreeViewItem(absolutePoint);
            if (downItem != null)
            {
                source.FocusNode = downItem.Header as BaseViewNode;
                dragObj = source.SelectedItem as BaseNotifyPropertyChanged;
                // The drag visual shows the same icon as the node being dragged.
                this.DragElement.Icon = (dragObj as BaseViewNode).Icon;
            }
            return dragObj;
        }
    }
}
