/*
 * Handles drag and drop of authorization objects between two tree views, building on
 * BaseDragDropHandler. The constructor plugs GetDragRecordProcess in as the drag-record lookup.
 * The PreviewMouseMove override starts a drag only under three conditions: the left button is
 * held, the pointer has moved past a small threshold, and the record under the press point is a
 * tree node whose type matches one of DragTypes. When all three hold, it defers to the base
 * handler.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Selnetix.DataStructure;
using Selnetix.Controls;
using Selnetix.CustomControl;
using Selnetix.Comm;
namespace Selnetix.AuthorizeManager
{
    /// <summary>
    /// 权限拖拽实现类
    /// </summary>
    public class AuthorizeDragDropHanlder : BaseDragDropHandler
    {
        MouseButtonState LastRightState;
        #region 属性
       
        /// <summary>
        /// Types accepted as drop targets; the same eight types are listed for dragging below.
        /// </summary>
        ObjectType[] m_DropTypes = new ObjectType[]
                                       {
                                           ObjectType.Service, ObjectType.DeviceServer,
                                           ObjectType.Device, ObjectType.Door,
                                           ObjectType.Personnel,
                                           ObjectType.NoDistributionGroup,
                                           ObjectType.Area,
                                           ObjectType.Organize
                                       };
        ObjectType[] m_DrapTypes = new ObjectType[]
                                       {
                                           ObjectType.Service, ObjectType.DeviceServer,
                                           ObjectType.Device, ObjectType.Door,
                                           ObjectType.Personnel,
                                           ObjectType.NoDistributionGroup,
                                           ObjectType.Area,
                                           ObjectType.Organize
                                       };
       
        public AuthorizeDragDropHanlder(BaseTreeView source, BaseTreeView target,
                                 String iconName)
            : base(source, target, iconName)
        {
            // Routes the base class's record lookup to the tree-specific hit test below, which the
            // mouse-move override calls with DownPoint.
            this.GetDragRecordAction = GetDragRecordProcess;
        }
        /// <summary>
        /// 拖拽允许类型
        /// </summary>
        public override ObjectType[] DropTypes
        {
            get { return m_DropTypes; }
        }
        /// <summary>
        /// 拖起允许类型
        /// </summary>
        public override ObjectType[] DragTypes
        {
            get { return m_DrapTypes; }
        }
        /// <summary>
        /// 叶子节点判断函数
        /// </summary>
        public override bool IsSubClass
        {
            get { return true; }
        }
        public override DragDropHandlerType DragDropHandler
        {
            get { return DragDropHandlerType.Authorize; }
        }
        public override DragType DragType
        {
            get { return DragType.TreeView; }
        }
        #endregion
        /// <summary>
        /// 获得拖拽节点的信息
        /// </summary>
        /// <param name="downPoint"></param>
        /// <returns></returns>
        BaseNotifyPropertyChanged GetDragRecordProcess(Point downPoint)
        {
            BaseTreeView source = SourceElement as BaseTreeView;
            BaseNotifyPropertyChanged dragRecord = null;
            // The press point is converted from SourceElement coordinates to screen coordinates
            // before it is passed to GetTreeViewItem.
            Point pt = SourceElement.PointToScreen(downPoint);
            TreeViewItem tvi = source.GetTreeViewItem(pt);
            // If no item lies under the point, null is returned and the mouse-move override does
            // not start a drag.
            if (tvi != null)
            {
                source.FocusNode = tvi.Header as BaseViewNode;
                // The record returned is whatever SelectedItem holds after FocusNode is assigned,
                // not the header object itself.
                dragRecord = (source.SelectedItem as BaseNotifyPropertyChanged);
                DragElement.Icon = (dragRecord as BaseViewNode).Icon;
            }

            return dragRecord;
        }

        //鼠标左键按下开始拖拽过程
        protected override void SourceElement_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            // The do/while(false) block lets each failed check leave with break.
            do
            {
                if (Mouse.LeftButton != MouseButtonState.Pressed)
                    break;
                Point mousePoint = e.GetPosition(this.SourceElement);
                // The drag starts once either axis moves more than 5 pixels from DownPoint. For
                // example, a press at (10,10) followed by a move to (16,12) starts it, since X
                // differs by 6, while a move to (14,14) does not.
                if (Math.Abs(mousePoint.X - DownPoint.X) > 5 || Math.Abs(mousePoint.Y - DownPoint.Y) > 5)
                {                 
                    //如果拖拽起的是树状对象
                    DragObject dropObj = new DragObject();              
                    BaseNotifyPropertyChanged dragRecord = GetDragRecordAction(DownPoint);       
                    //下面可以定制不同的拖拽规则，当前只是规定树状起拖
                    if ((SourceElement is BaseTreeView) 
                        && (dragRecord is BaseViewNode))
                    {
                        BaseViewNode node = dragRecord as BaseViewNode;
                        // The node qualifies if BaseObject.IsSubclassOf matches its TypeID against
                        // at least one entry in DragTypes. A null DragTypes blocks the drag.
                        if (this.DragTypes != null && this.DragTypes.ToList<ObjectType>().Count(c => BaseObject.IsSubclassOf((ObjectType)node.TypeID, c)) > 0)
                        {
                            // The base handler runs only when all earlier checks pass; any other
                            // movement is ignored.
                            base.SourceElement_PreviewMouseMove(sender, e);
                        }
                    }
                }

            } while (false);
        }
    
    }
}
