/*
 * Lets a row from a device search grid be dragged onto a tree, with Group, Personnel, Device and
 * Container declared as drop types. The constructor plugs GetDragRecordProcess into the base
 * handler, so the base drag logic can ask which record sits under the press point. That lookup
 * converts the press point to screen coordinates and finds the grid row there.
 */
using Selnetix.Controls;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Windows;
using System.Windows;
using Keys = System.Windows.Forms.Keys;
using Selnetix.Comm;
namespace Selnetix.LK.DeviceManager
{
    public class SearchDeviceDragDropHanlder : BaseDragDropHandler
    {
        private ObjectType[] m_DropTypes = new ObjectType[]{ ObjectType.Group,
			ObjectType.Personnel,
         ObjectType.Device,
		ObjectType.Container };
        public SearchDeviceDragDropHanlder(BaseDataGrid source, BaseTreeView target, string iconName)
            : base(source, target, iconName)
        {
            this.GetDragRecordAction = GetDragRecordProcess;
        }
        public override ObjectType[] DropTypes
        {
            get { return m_DropTypes; }
        }
        public override DragDropHandlerType DragDropHandler
        {
            get { return DragDropHandlerType.SearchDevice; }
        }
        public override DragType DragType
        {
            get { return DragType.SearchDevice; }
        }

        private BaseNotifyPropertyChanged GetDragRecordProcess(Point downPoint)
        {
            var source=this.SourceElement as BaseDataGrid;
            BaseNotifyPropertyChanged model = null;
            var point = this.SourceElement.PointToScreen(downPoint);
            var row = source.GetRow(source, point);
            if (row!=null)
            {
                // The row under the press point becomes the grid's selection as a side effect. The
                // returned record is then read back from SelectedItem, and it stays null when no
                // row is under the point.
                source.SelectedItem = row;
                model = source.SelectedItem as BaseNotifyPropertyChanged;
            }
            return model;
        }
    }
}
