/*
 * Sets up dragging of the data grid's selected row onto tree nodes of floor, group, room, area or
 * building type. The base handler obtains the dragged record through the delegate assigned in the
 * constructor.
 */
using Selnetix.CustomControl;
using System.Windows;
using System.Windows.Controls.Primitives;
using Selnetix.DataStructure;
using Selnetix.Comm;
using Selnetix.YKT.Windows;

namespace Selnetix.PersonnelManager
{
    public class MovePersonnelDragDropHanlder : BaseDragDropHandler
    {
        ObjectType[] m_DropTypes = new ObjectType[] { 
            ObjectType.Floor, 
            ObjectType.Group,
            ObjectType.Room,
            ObjectType.Area,
            ObjectType.Building
        };

        public MovePersonnelDragDropHanlder(BaseDataGrid source, BaseTreeView target, string iconName)
            : base(source, target, iconName)
        {
            // The base class reads the dragged record through this delegate, so it is wired here
            // before any drag can start.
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

        public override DragDropHandlerType DragDropHandler
        {
            get
            {
                return DragDropHandlerType.PersonnelToTree;
            }
        }

        public override DragType DragType
        {
            get
            {
                return Selnetix.CustomControl.DragType.PersonnelTable;
            }
        }

        /// <summary>
        /// 获取拖动记录
        /// </summary>
        /// <param name="downPoint"></param>
        /// <returns></returns>
        BaseNotifyPropertyChanged GetDragRecordProcess(Point downPoint)
        {
            // The grid's current selection is used and downPoint is ignored, so the drag carries
            // the selected row; the cast yields null when the selection is not a
            // BaseNotifyPropertyChanged.
            BaseDataGrid dataGrid = SourceElement as BaseDataGrid;
            return dataGrid.SelectedItem as BaseNotifyPropertyChanged;
        }
    }
}
