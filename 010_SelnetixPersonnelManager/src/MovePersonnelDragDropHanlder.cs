using Selnetix.CustomControl;
using System.Windows;
using System.Windows.Controls.Primitives;
using Selnetix.DataStructure;
using Selnetix.Comm;
using Selnetix.YKT.Windows;

namespace Selnetix.PersonnelManager
{
    /// <summary>
    /// Handles dragging a row from the search results grid onto the organisation tree.
    /// </summary>
    public class MovePersonnelDragDropHanlder : BaseDragDropHandler
    {
        /// <summary>
        /// Unlike the tree-to-tree handler, the stagnate finder is not a valid target here, and the
        /// entries are in a different order.
        /// </summary>
        ObjectType[] m_DropTypes = new ObjectType[] { 
            ObjectType.OBJECT_TYPE_FLOOR, 
            ObjectType.OBJECT_TYPE_DEPARTMENT,
            ObjectType.OBJECT_TYPE_POSITION,
            ObjectType.OBJECT_TYPE_AREA,
            ObjectType.OBJECT_TYPE_BUILDINGNO
        };

        public MovePersonnelDragDropHanlder(BaseDataGrid source, BaseTreeView target, string iconName)
            : base(source, target, iconName)
        {
            // The base class calls this delegate when a row drag begins, to get the record being
            // dragged.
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
                return DragDropHandlerType.SEARCH_TO_DEPARTMENT;
            }
        }

        public override DragType DragType
        {
            get
            {
                return Selnetix.CustomControl.DragType.ROW_DRAG;
            }
        }

        /// <summary>
        /// 获取拖动记录
        /// </summary>
        /// <param name="downPoint"></param>
        /// <returns></returns>
        BaseNotifyPropertyChanged GetDragRecordProcess(Point downPoint)
        {
            // The grid's selected row is used, not the row under the mouse. If nothing is
            // selected, the result is null.
            BaseDataGrid dataGrid = SourceElement as BaseDataGrid;
            return dataGrid.SelectedItem as BaseNotifyPropertyChanged;
        }
    }
}
