/*
 * Fills a grid with the devices found by the Cmd0x00FD search command. OnFreshenClick resets both
 * lists, marks the grid as loading and sends the command. For an OK result, its callback annotates
 * each found device with a state taken from the device tree and a remark looked up by model in
 * DeviceConfig. Each device is then added to CacheList and the grid refreshed on the UI thread. A
 * failed result shows the localized message for the result code. ConvertToControllerParams maps a
 * tree node to a DeviceInfoRecord in the same way as the device grid does.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using Selnetix.Comm;
using Selnetix.Config;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;
using Selnetix.Language;


namespace Selnetix.YKT.Windows
{
    public class SearchDevicePagingDataGrid : BasePagingDataGrid
    {
        public SearchDevicePagingDataGrid()
        {

        }
        public override void OnFreshenClick()
        {

            // Both lists are replaced before the search, so an earlier result set is dropped at
            // once.
            IsInProcessOfLoading = true;
            CacheList = new List<BaseNotifyPropertyChanged>();
            RecordList = new ObservableCollection<BaseNotifyPropertyChanged>();

            YKTCmdHelper.Cmd0x00FD((resultCode, resultDic) =>
            {
                // The callback may run off the UI thread, so this flag, CacheList and Refresh are
                // all updated through the dispatcher.
                Dispatcher.BeginInvoke(new Action(() => IsInProcessOfLoading = false));
                // The loading flag is cleared whether or not the search succeeded.
                if (YKTResultCodeHelper.IsOK(resultCode))
                {
                    foreach (var dicItem in resultDic)
                    {
                        //添加节点状态
                        dicItem.Value.State = DeviceTreeHelper.Single.GetSearchDevState(dicItem.Value);
                        //添加备注
                        DeviceStruct devStruct;
                        // Devices whose model has no entry in DeviceConfig keep whatever Descript
                        // they arrived with.
                        if (DeviceConfig.Single.DeviceInfoDic.TryGetValue(dicItem.Value.Model, out devStruct))
                        {
                            dicItem.Value.Descript = devStruct.Remark;
                        }
                        // Each loop pass copies the device into its own local, so each queued
                        // action adds its own device rather than a shared loop variable.
                        var foundDevice = dicItem.Value;
                        // One dispatch per device: the grid refreshes after each device is added,
                        // not once at the end.
                        Dispatcher.BeginInvoke(new Action(() =>
                        {
                            CacheList.Add(foundDevice);
                            Refresh(null);
                        }));
                    }
                }
                else
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(resultCode));
            });
        }

        /// <summary>
        /// Returns null for a null node or for a type outside both device families. Net devices are
        /// checked first, and serial-port devices show "-" for gateway, IP and mask but carry COM
        /// and Addr.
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
                    // Any node state other than Online maps to NoConnect.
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
                    record.Gateway = "-";
                    record.IP = "-";
                    record.MAC = devObj.MAC; //使用数据库中保存的MAC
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
