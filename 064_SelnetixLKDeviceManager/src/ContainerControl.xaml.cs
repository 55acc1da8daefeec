/*
 * Hosts a paging grid that is filled from the device tree's focused node, and exposes that grid to
 * its host through IBindingControl. The host calls Init to reload: the bound DeviceList is
 * emptied, and the paging grid is asked to query for the focused node of the shared
 * LKDeviceTreeHelper.Single tree. DeviceList is a dependency property so XAML can bind to it.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;


using Selnetix.YKT.Windows;
using Selnetix.CustomControl;
using Selnetix.Comm;
using Selnetix.Language;
using Selnetix.Controls;

using Selnetix.DataStructure;
namespace Selnetix.LK.DeviceManager
{
    /// <summary>
    /// Interaction logic for ContainerControl.xaml
    /// </summary>
    public partial class ContainerControl : UserControl, IBindingControl
    {
        public ContainerControl()
        {
            InitializeComponent();
            // Init calls Clear without a null check, and the property's registered default is
            // null, so each instance is given its own collection here.
            this.DeviceList = new ObservableCollection<BaseNotifyPropertyChanged>();
        }
        /// <summary>
        /// Always reports Container, whatever the focused node is.
        /// </summary>
        public ObjectType TreeType
        {
            get { return ObjectType.Container; }
        }

        #region IBindingControl成员
        public void Init()
        {
            // Cleared first, so that when there is no tree or no focused node the list is left
            // empty rather than keeping earlier contents.
            this.DeviceList.Clear();
			if (LKDeviceTreeHelper.Single.TreeView != null && LKDeviceTreeHelper.Single.TreeView.FocusNode != null)
            {
				this.pagingDataGrid.QueryPersonnelAction(LKDeviceTreeHelper.Single.TreeView.FocusNode);
            }
        }
        #endregion
        public void Exit()
        {
            
        }
        public BaseDataGrid DataGrid
        {
			get { return pagingDataGrid.CurrentDataGrid; }
        }

        public ObservableCollection<BaseNotifyPropertyChanged> DeviceList
        {
            get { return (ObservableCollection<BaseNotifyPropertyChanged>)this.GetValue(DeviceListProperty); }
            set { this.SetValue(DeviceListProperty, value); }
        }
        /// <summary>
        /// Builds a record from a tree node. ID, type and name come from the node's data, the
        /// network fields come from its ObjectInfo read as MJNetDevice, and Location comes from the
        /// node itself. A null node gives null.
        /// </summary>
        private DeviceInfoRecord ConvertToControllerParams(BaseViewNode node)
        {
            DeviceInfoRecord ctrlParm = null;
            if (node != null)
            {
                ctrlParm = new DeviceInfoRecord();
                var device = node.ObjectInfo as MJNetDevice;
                ctrlParm.ID = node.Data.ID;
                ctrlParm.ObjectType = (ObjectType)node.Data.TypeID;
                ctrlParm.Name = node.Data.NodeName;
                ctrlParm.Gateway = device.Gateway;
                ctrlParm.IP = device.IP;
                ctrlParm.MAC = device.MAC;
                ctrlParm.Model = device.Model;
                ctrlParm.SerialNumber = device.SerialNumber;
                // Only Online maps to AlreadConnect; every other node state becomes NoConnect.
                ctrlParm.State = node.NodeState == TreeNodeState.Online ? DeviceConnState.AlreadConnect : DeviceConnState.NoConnect;
                ctrlParm.SubMask = device.SubMask;
                ctrlParm.Location = node.Location;
            }
            return ctrlParm;
        }

        public static readonly DependencyProperty DeviceListProperty = DependencyProperty.Register("DeviceList", typeof(ObservableCollection<BaseNotifyPropertyChanged>), typeof(ContainerControl), new PropertyMetadata(null));
    }
}
