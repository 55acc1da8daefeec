/*
 * Lets a row dragged out of a data grid be dropped onto a tree, where only Personnel nodes are
 * accepted as targets, and reports itself as the card-binding handler for the personnel table. The
 * constructor plugs GetDragRecordProcess into the base class's GetDragRecordAction. That method
 * turns the mouse-down point into screen coordinates, finds the row under it, selects that row and
 * returns it as the dragged record, or returns null when no row is hit.
 */
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Comm;
using System.Windows;

namespace Selnetix.PersonnelManager
{
    /// <summary>
    /// Drag handler for binding cards to people; only Personnel is accepted as a drop target
    /// type.
    /// </summary>
    public class CardInfoDragDropHanlder : BaseDragDropHandler
    {
        private ObjectType[] m_DropTypes = new ObjectType[] { ObjectType.Personnel };

        public CardInfoDragDropHanlder(BaseDataGrid source, BaseTreeView target, string iconName)
            : base(source, target, iconName)
        {
            this.GetDragRecordAction = this.GetDragRecordProcess;
        }

        public override ObjectType[] DropTypes { get { return m_DropTypes; } }

        public override DragDropHandlerType DragDropHandler { get { return DragDropHandlerType.BindCardInfo; } }

        public override DragType DragType { get { return DragType.PersonnelTable; } }

        

        private BaseNotifyPropertyChanged GetDragRecordProcess(Point downPoint)
        {
            BaseDataGrid sourceElement = SourceElement as BaseDataGrid;
            BaseNotifyPropertyChanged dragRecord = null;
            Point p = this.SourceElement.PointToScreen(downPoint);
            var record = sourceElement.GetRow(sourceElement,p);
            if (record != null)
            {
                // The row is selected before it is returned, so the grid's highlighted row is the
                // record being dragged.
                sourceElement.SelectedItem = record;
                dragRecord = sourceElement.SelectedItem as BaseNotifyPropertyChanged;
            }
            return dragRecord;
        }
    }
}
