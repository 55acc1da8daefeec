/*
 * Moves nodes within the personnel tree by drag and drop, with the same tree as source and target
 * and Container nodes as the only drop targets. GetDragRecordProcess finds the tree item under the
 * mouse-down point, takes its header as the dragged record and puts the node's icon on the drag
 * visual. The mouse-move override starts a drag only while the left button is held, once the
 * pointer has moved more than 5 pixels on either axis, and only for nodes whose type passes the
 * DragTypes check. Only then does it hand over to the base handler.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using Selnetix.CustomControl;
using System.Windows;
using Selnetix.DataStructure;
using Selnetix.Comm;
using Selnetix.YKT.Windows;

namespace Selnetix.LK.PersonnelManager
{
    public class MovePersonnelTreeNodeDragDropHanlder : BaseDragDropHandler
    {
       /// <summary>
       /// Nodes can be dropped only onto Container nodes.
       /// </summary>
       ObjectType[] m_DropTypes = new ObjectType[] { ObjectType.Container };
       /// <summary>
       /// Checked in the mouse-move override with IsSubclassOf, so a node qualifies when its type
       /// is a subclass of BaseObject.
       /// </summary>
       ObjectType[] m_DragTypes = new ObjectType[] { ObjectType.BaseObject };

        public MovePersonnelTreeNodeDragDropHanlder(BaseTreeView source, BaseTreeView target, string iconName)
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

        public override ObjectType[] DragTypes
        {
            get
            {
                return m_DragTypes;
            }
        }

        public override DragDropHandlerType DragDropHandler
        {
            get
            {
                return DragDropHandlerType.Move;
            }
        }

        public override DragType DragType
        {
            get
            {
                return CustomControl.DragType.TreeView;
            }
        }

        public override bool IsSubClass
        {
            get
            {
                return true;
            }
        }

        private BaseNotifyPropertyChanged GetDragRecordProcess(Point downPoint)
        {
            BaseTreeView treeView = this.SourceElement as BaseTreeView;
            BaseNotifyPropertyChanged record = null;
            // The tree lookup takes a screen point, so the down point is converted first.
            Point treePoint = this.SourceElement.PointToScreen(downPoint);

            TreeViewItem item = treeView.GetTreeViewItem(treePoint);
            if (item != null)
            {
                record = item.Header as BaseNotifyPropertyChanged;
                // Shows the dragged node's own icon on the drag visual.
                this.DragElement.Icon = (record as BaseViewNode).Icon;
            }
            return record;
        }

        protected override void SourceElement_PreviewMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (System.Windows.Input.Mouse.LeftButton != System.Windows.Input.MouseButtonState.Pressed)
                return;

            Point p = e.GetPosition(this.SourceElement);
            // Movement threshold: with a down point of (10,10) and the pointer at (14,16), the Y
            // distance of 6 exceeds 5, so a drag starts. At (14,14) nothing happens.
            if (Math.Abs(p.X - DownPoint.X) > 5 || Math.Abs(p.Y - DownPoint.Y) > 5)
            {
                DragObject data = new DragObject();
                BaseNotifyPropertyChanged record = GetDragRecordAction(DownPoint);

                if (this.SourceElement is BaseTreeView && record is BaseViewNode)
                {
                    BaseViewNode node = record as BaseViewNode;
                    // The drag starts when any entry in DragTypes is a base type of the node's
                    // TypeID.
                    if (this.DragTypes != null && this.DragTypes.ToList().Count(c => BaseObject.IsSubclassOf((ObjectType)node.TypeID, c)) > 0)
                        base.SourceElement_PreviewMouseMove(sender, e);
                }
            }
        }
    }
}
