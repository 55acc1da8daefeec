/*
 * Lets nodes of the Device type, or of any type derived from it, be dragged from a device tree as
 * a move, with Device as the only declared drop type. The constructor plugs GetDragRecordProcess
 * into the base handler's GetDragRecordAction. The mouse-move override waits until the pointer has
 * left a small box around the press point and then looks up the node under that press point. It
 * hands control to the base drag logic only when that node's type passes the drag-type check.
 */
using Selnetix.Config;
using Selnetix.Controls;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Windows;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Selnetix.Comm;
using System;

namespace Selnetix.LK.DeviceManager
{
    public class MoveDeviceTreeNodeDragDropHanlder : BaseDragDropHandler
    {
        private ObjectType[] m_DropTypes = new ObjectType[]{ ObjectType.Device };
        private ObjectType[] m_DragTypes = new ObjectType[]{ ObjectType.Device };

        public MoveDeviceTreeNodeDragDropHanlder(BaseTreeView source, BaseTreeView target, string iconName) : base(source, target, iconName)
        {
            this.GetDragRecordAction = GetDragRecordProcess;

        }
        public override ObjectType[] DropTypes
        {
            get { return m_DropTypes; }
        }
        public override ObjectType[] DragTypes
        {
            get { return m_DragTypes; }
        }
        public override DragDropHandlerType DragDropHandler
        {
            get { return DragDropHandlerType.Move; }
        }
        public override DragType DragType
        {
            get { return DragType.TreeView; }
        }

        public override bool IsSubClass
        {
            get { return true; }
        }

        private BaseNotifyPropertyChanged GetDragRecordProcess(Point downPoint)
        {
            BaseTreeView source=this.SourceElement as BaseTreeView;
            BaseNotifyPropertyChanged model = null;
            // The press point is relative to the source element, so it is converted to screen
            // coordinates before the tree is hit-tested.
            var point = this.SourceElement.PointToScreen(downPoint);
            TreeViewItem item = source.GetTreeViewItem(point);
            if (item != null)
            {
                model = item.Header as BaseNotifyPropertyChanged;
                // The drag visual takes the pressed node's icon as soon as a node is found, before
                // any type check runs.
                this.DragElement.Icon = (model as BaseViewNode).Icon;
            }
            return model;
        }
        protected override void SourceElement_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (Mouse.LeftButton != MouseButtonState.Pressed)
                return;
            Point point = e.GetPosition(this.SourceElement);
            // A drag starts only after the pointer moves more than 5 units on either axis. For a
            // press at (10,10), a move to (13,16) qualifies because 6 > 5, while a move to (14,14)
            // does not.
            if (Math.Abs(point.X - DownPoint.X) > 5.0 || Math.Abs(point.Y - DownPoint.Y) > 5.0)
            {
                DragObject dragObj = new DragObject();
                // The record is looked up at the press point, not at the current point, so the
                // dragged node is the one that was originally pressed.
                var currentModel = this.GetDragRecordAction(DownPoint);
                if (this.SourceElement is BaseTreeView && currentModel is BaseViewNode)
                {
                   
                    var node = currentModel as BaseViewNode;
                    if (this.DragTypes != null)
                    {
                        // Subtypes of a drag type also count, so a node of any type derived from
                        // Device can be dragged.
                        int num = this.DragTypes.ToList().Count(c =>{ return BaseObject.IsSubclassOf((ObjectType)node.TypeID, c); });
                        if (num>0)
                        {
                            base.SourceElement_PreviewMouseMove(sender, e);
                        }
                    }
                }
            }
        }
    }
}
