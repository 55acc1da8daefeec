/*
 * Lets a row be dragged from a data grid onto a tree, accepting drops only on Personnel nodes and
 * tagging the operation as card-info binding. The constructor plugs GetDragRecordProcess into the
 * base handler's record-lookup hook, and the base handler uses it to find the row under the
 * mouse-down point.
 */
using Selnetix.CustomControl;
using Selnetix.Comm;
using System.Windows;
using Selnetix.DataStructure;
using System.Windows.Controls;
using Selnetix.YKT.Windows;
using System.Windows.Controls.Primitives;

namespace Selnetix.LK.PersonnelManager
{
    public class CardInfoDragDropHanlder : BaseDragDropHandler
    {
        /// <summary>
        /// Drops are accepted only on nodes of type Personnel.
        /// </summary>
        ObjectType[] m_DropTypes = new ObjectType[] { ObjectType.Personnel };

        public CardInfoDragDropHanlder(BaseDataGrid source, BaseTreeView target, string iconName)
            : base(source, target, iconName)
        {
            // The base handler calls this hook with the mouse-down point to get the record being
            // dragged.
            this.GetDragRecordAction = GetDragRecordProcess;
        }

        public override ObjectType[] DropTypes
        {
            get
            {
                return m_DropTypes;
            }
        }

        public override CustomControl.DragDropHandlerType DragDropHandler
        {
            get
            {
                return CustomControl.DragDropHandlerType.BindCardInfo;
            }
        }


        public override CustomControl.DragType DragType
        {
            get
            {
                return Selnetix.CustomControl.DragType.PersonnelTable;
            }
        }


        private BaseNotifyPropertyChanged GetDragRecordProcess(Point downPoint)
        {
            BaseDataGrid dataGrid = this.SourceElement as BaseDataGrid;
            BaseNotifyPropertyChanged record = null;
            // The down point is relative to the source element; GetRow is given it in screen
            // coordinates.
            Point dataGridDownPoint = this.SourceElement.PointToScreen(downPoint);
            BaseNotifyPropertyChanged row = dataGrid.GetRow(dataGrid, dataGridDownPoint);
            if (row != null)
            {
                // The row under the pointer is selected, and the record is read back from
                // SelectedItem.
                dataGrid.SelectedItem = row;
                record = dataGrid.SelectedItem as BaseNotifyPropertyChanged;
            }
            // Null when no row lies under the point, so nothing is dragged.
            return record;
        }
    }
}
