/*
 * Lets nodes be dragged within one tree and dropped onto other nodes of the same tree. With the
 * left button held, once the mouse moves more than 5 units from the press point, the node under
 * the press point is fetched through the delegate wired in the constructor. The base drag logic
 * then runs only if IsSubclassOf accepts the node's type against one of the drag types.
 * NoDistributionGroup can receive drops but is not a drag type, and Personnel can be dragged but
 * is not a drop type.
 */
using System;
using System.Linq;
using Selnetix.CustomControl;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using Selnetix.DataStructure;
using Selnetix.Comm;
using Selnetix.YKT.Windows;

namespace Selnetix.PersonnelManager
{
    /// <summary>
    /// 人员树拖拽处理
    /// </summary>
    public class MovePersonnelTreeNodeDragDropHanlder : BaseDragDropHandler
    {

        /// <summary>
        /// Personnel is not among these types, while NoDistributionGroup is; the drag list below is
        /// the reverse.
        /// </summary>
        ObjectType[] m_DropTypes = new ObjectType[] { 
            ObjectType.Group, 
            ObjectType.Room,
            ObjectType.Area,
            ObjectType.Building,
            ObjectType.Floor,
            ObjectType.NoDistributionGroup,
        };

        /// <summary>
        /// Checked in SourceElement_PreviewMouseMove through IsSubclassOf, so types related to
        /// these can also qualify.
        /// </summary>
        ObjectType[] m_DragTypes = new ObjectType[] { 
            ObjectType.Group, 
            ObjectType.Room,
            ObjectType.Area,
            ObjectType.Building,
            ObjectType.Floor,
            ObjectType.Personnel
        };

        public MovePersonnelTreeNodeDragDropHanlder(BaseTreeView source, BaseTreeView target, string iconName)
            : base(source, target, iconName)
        {
            base.GetDragRecordAction = GetDragRecordProcess;
        }

        /// <summary>
        /// 允许放置的类型
        /// </summary>
        public override ObjectType[] DropTypes
        {
            get
            {
                return m_DropTypes;
            }
        }

        /// <summary>
        /// 允许拖动的类型
        /// </summary>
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
                return Selnetix.CustomControl.DragType.TreeView;
            }
        }

        /// <summary>
        /// 子树拖动
        /// </summary>
        public override bool IsSubClass
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// 获取拖动记录
        /// </summary>
        /// <param name="downPoint"></param>
        /// <returns></returns>
        BaseNotifyPropertyChanged GetDragRecordProcess(Point downPoint)
        {
            BaseTreeView tree = SourceElement as BaseTreeView;
            BaseNotifyPropertyChanged selectItem = null;

            // downPoint is relative to SourceElement; it is converted to screen coordinates before
            // being passed to GetTreeViewItem.
            Point pointPoint = SourceElement.PointToScreen(downPoint);
            TreeViewItem selectedNode = tree.GetTreeViewItem(pointPoint);

            if (selectedNode != null)
            {
                selectItem = selectedNode.Header as BaseNotifyPropertyChanged;
                // The header is cast to BaseViewNode so the drag visual shows that node's icon.
                DragElement.Icon = (selectItem as BaseViewNode).Icon;
            }

            // Null when no tree item lies under the press point.
            return selectItem;
        }

        /// <summary>
        /// 控制只允许下面类型中的类型进行拖拽
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void SourceElement_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            // Moves without the left button pressed never start a drag.
            if (Mouse.LeftButton != MouseButtonState.Pressed)
            {
                return;
            }
            Point mousePoint = e.GetPosition(SourceElement);
            // Example: a press at (10,10) followed by a move to (14,16) differs by 6 in Y, which
            // exceeds 5, so the checks proceed; a move to (14,14) does not.
            if (Math.Abs(mousePoint.X - DownPoint.X) > 5 || Math.Abs(mousePoint.Y - DownPoint.Y) > 5)
            {
                DragObject dragObject = new DragObject();

                // 获取拖动记录
                BaseNotifyPropertyChanged dragRecord = GetDragRecordAction(DownPoint);

                // A null record, or one that is not a BaseViewNode, fails this test, and the event
                // is not passed on to the base handler.
                if (SourceElement is BaseTreeView && dragRecord is BaseViewNode)
                {
                    BaseViewNode node = dragRecord as BaseViewNode;
                    if (DragTypes != null)
                    {
                        // count is how many listed drag types IsSubclassOf accepts for the node's
                        // TypeID; only a nonzero count hands the event to the base handler to
                        // begin the drag.
                        int count = DragTypes.ToList().Count(c => BaseObject.IsSubclassOf((ObjectType)node.TypeID, c));

                        if (count > 0)
                        {
                            base.SourceElement_PreviewMouseMove(sender, e);
                        }
                    }
                }
            }
        }

    }
}
