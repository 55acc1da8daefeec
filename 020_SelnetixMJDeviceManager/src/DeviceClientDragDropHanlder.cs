using Selnetix.CustomControl;
using Selnetix.DataStructure;
using System.Windows;
using Selnetix.Comm;

namespace Selnetix.MJDeviceManager
{
    /// <summary>
    /// Starts a drag from a row of the device client grid and drops it onto the device tree, where
    /// DeviceTreeHelper adds the client as a device (DragDropHandlerType.DeviceClient).
    /// </summary>
    public class DeviceClientDragDropHanlder : BaseDragDropHandler
    {
        private ObjectType[] m_DropTypes = new ObjectType[] { ObjectType.Group, ObjectType.Device, ObjectType.Container };

        public DeviceClientDragDropHanlder(BaseDataGrid source, BaseTreeView target, string iconName)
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
            get { return DragDropHandlerType.DeviceClient; }
        }

        public override DragType DragType
        {
            get { return DragType.SearchDevice; }
        }

        /// <summary>
        /// The row under the press point is selected and dragged; null (no row) cancels the drag.
        /// </summary>
        private BaseNotifyPropertyChanged GetDragRecordProcess(Point downPoint)
        {
            var source = this.SourceElement as BaseDataGrid;
            BaseNotifyPropertyChanged model = null;
            var point = this.SourceElement.PointToScreen(downPoint);
            var row = source.GetRow(source, point);
            if (row != null)
            {
                source.SelectedItem = row;
                model = source.SelectedItem as BaseNotifyPropertyChanged;
            }
            return model;
        }
    }
}
