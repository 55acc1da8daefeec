/*
 * Fills a device grid from the device tree. QueryDeviceAction clears the cached and visible lists
 * and marks the grid as loading. It then asks the tree for Device-type nodes under the focused
 * node and converts them to DeviceInfoRecord rows on a background task. Only nodes whose type
 * derives from the net or serial-port device types yield a row; every other node yields null and
 * is skipped. The finished batch is added to CacheList on the UI thread, and then the loading flag
 * is cleared and the grid refreshed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows;
using Selnetix.Comm;
using Selnetix.CustomControl;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Windows
{
    public class DevicePagingDataGrid : BasePagingDataGrid
    {
        public DevicePagingDataGrid()
        { 
            
        }

        public void QueryDeviceAction()
        {
            // Set before any work starts; it is cleared only inside the dispatched callback, after
            // the rows are cached.
            IsInProcessOfLoading = true;
            // Both lists are replaced rather than cleared, so rows from an earlier query never mix
            // with this one.
            CacheList = new List<BaseNotifyPropertyChanged>();
            RecordList = new ObservableCollection<BaseNotifyPropertyChanged>();
            BaseViewNode node = DeviceTreeHelper.Single.TreeView.FocusNode;
            // Device nodes are collected, and only those that turn out to be network or serial
            // controllers become rows.
            List<BaseViewNode> personnelNodeList = DeviceTreeHelper.Single.GetSpecifyTypeNodes(node, ObjectType.Device);

            // Conversion runs off the UI thread and only touches the local tmpList; no grid state
            // is changed here.
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                List<DeviceInfoRecord> tmpList = new List<DeviceInfoRecord>();
                personnelNodeList.ForEach(c =>
                {
                    DeviceInfoRecord record = ConvertToControllerParams(c);

                    if (record != null)
                    {
                        tmpList.Add(record);

                    }
                });


                // CacheList and Refresh are only touched on the dispatcher, and in one batch, so
                // the grid refreshes once per query rather than once per device.
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    CacheList.AddRange(tmpList);
                    IsInProcessOfLoading = false;
                    Refresh(null);
                }));

            });
        }

        /// <summary>
        /// Returns null for a null node or for a type outside both device families. The net branch
        /// is tested first, so a type matching both families is mapped as a net device.
        /// </summary>
        private DeviceInfoRecord ConvertToControllerParams(BaseViewNode node)
        {
            DeviceInfoRecord record = null;
            if (node != null)
            {
                if (BaseObject.IsSubclassOf((ObjectType)node.ObjectInfo.TypeID, ObjectType.MJNetDevice))
                {
                    record = new DeviceInfoRecord();
                    record.Name = node.Data.NodeName;
                    record.ID = node.Data.ID;
                    record.ObjectType = (ObjectType)node.Data.TypeID;
                    MJNetDevice devObj = node.ObjectInfo as MJNetDevice;
                    record.Gateway = devObj.Gateway;
                    record.IP = devObj.IP;
                    record.MAC = devObj.MAC;
                    record.Model = devObj.Model;
                    record.SerialNumber = devObj.SerialNumber;
                    // Any node state other than Online is shown as NoConnect.
                    record.State = node.NodeState == TreeNodeState.Online ? DeviceConnState.AlreadConnect : DeviceConnState.NoConnect;
                    record.SubMask = devObj.SubMask;
                }
                else if (BaseObject.IsSubclassOf((ObjectType)node.ObjectInfo.TypeID, ObjectType.MJSerialPortDevice))
                {
                    record = new DeviceInfoRecord();
                    record.Name = node.Data.NodeName;
                    record.ID = node.Data.ID;
                    record.ObjectType = (ObjectType)node.Data.TypeID;

                    MJSerialPortDevice devObj = node.ObjectInfo as MJSerialPortDevice;
                    // Serial-port devices have no gateway, IP or subnet mask, so these columns
                    // show "-" and the COM port and address are filled instead.
                    record.Gateway = "-";
                    record.IP = "-";
                    record.MAC = devObj.MAC;  //使用数据库中保存的MAC
                    record.Model = devObj.Model;
                    record.SerialNumber = devObj.SerialNumber;
                    record.State = node.NodeState == TreeNodeState.Online ? DeviceConnState.AlreadConnect : DeviceConnState.NoConnect;
                    record.SubMask = "-";                    
                    record.COM = devObj.COM;
                    record.Addr = devObj.Address;
                }
            }

            return record;
        }
    }
}
