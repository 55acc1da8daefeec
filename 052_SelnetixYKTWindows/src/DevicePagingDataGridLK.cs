/*
 * Lists network devices in a paging grid and filters them by text. QueryPersonnelAction rebuilds
 * CacheList from the device tree's focused node, turning each MJNetDevice node into a
 * DeviceInfoRecord and then calling Refresh. OnSearchClick later rebuilds IncludeList from
 * CacheList, keeping only the records that match SearchText in the field chosen from
 * FilterFieldList. CacheList, IncludeList and RecordList are inherited state that both paths
 * write, so a search finds nothing until QueryPersonnelAction has filled CacheList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;

namespace Selnetix.YKT.Windows
{
    public class DevicePagingDataGridLK : BasePagingDataGridLK
    {
        #region 构造函数

        public DevicePagingDataGridLK()
        {
            UseFilter = true;
        }

        #endregion

        #region 重写父类的方法

        /// <summary>
        /// The getter builds a new collection on every read. Each DBField string here must match a
        /// case label in GetIncludeList, or choosing that field includes nothing.
        /// </summary>
        public override System.Collections.ObjectModel.ObservableCollection<FilterItem> FilterFieldList
        {
            get
            {
                return new System.Collections.ObjectModel.ObservableCollection<FilterItem>()
                    {
                         new FilterItem("Name",LanguageManager.GetString(CommKey.Comm_Key126),FilterType.Text),
                          new FilterItem("Location",LanguageManager.GetString(CommKey.Comm_Key693),FilterType.Text),
                         new FilterItem("SerialNumber",LanguageManager.GetString(CommKey.Comm_Key128),FilterType.Text),
                         new FilterItem("Model",LanguageManager.GetString(CommKey.Comm_Key127),FilterType.Text)
                    };
            }
        }

        public override void OnSearchClick()
        {
            // IncludeList is rebuilt before Refresh so the refreshed page reflects the current
            // search.
            GetIncludeList();
            Refresh(null);
        }

        #endregion

        #region 公共方法

        public void GetIncludeList()
        {
            // The list is replaced, not cleared. It stays empty when CacheList or
            // SelectedFilterField is null, when SearchText is blank or whitespace, or when DBField
            // matches no case.
            IncludeList = new List<Selnetix.Comm.BaseNotifyPropertyChanged>();

            if (CacheList != null && SelectedFilterField != null)
            {
                switch (SelectedFilterField.Type)
                {
                    case FilterType.Text:
                        CacheList.ForEach((c) =>
                            {
                                // Every cached item is expected to be a DeviceInfoRecord, which is
                                // what QueryPersonnelAction puts in CacheList.
                                DeviceInfoRecord record = c as DeviceInfoRecord;

                                bool isInclude = false;

                                if (!string.IsNullOrWhiteSpace(SearchText))
                                {
                                    switch (SelectedFilterField.DBField)
                                    {
                                        case "Name":
                                            // string.Contains is an ordinal, case-sensitive match.
                                            // For a name of "Gate-01", "ate" matches but "gate"
                                            // does not.
                                            isInclude = record.Name.Contains(SearchText);
                                            break;
                                        case "Location":
                                            isInclude = record.Location.Contains(SearchText);
                                            break;
                                        case "SerialNumber":
                                            isInclude = record.SerialNumber.Contains(SearchText);
                                            break;
                                        case "Model":
                                            isInclude = record.Model.Contains(SearchText);
                                            break;
                                    }

                                    if (isInclude)
                                    {
                                        IncludeList.Add(record);
                                    }
                                }
                            });
                        break;
                }
            }
        }


        public void QueryPersonnelAction(Selnetix.CustomControl.BaseViewNode node)
        {
            if (node == null)
                return;
            // Init runs and all three lists are replaced before any lookup, so a selection that
            // yields no devices leaves the grid empty.
            Init();
            CacheList = new List<Selnetix.Comm.BaseNotifyPropertyChanged>();
            IncludeList = new List<Selnetix.Comm.BaseNotifyPropertyChanged>();
            RecordList = new System.Collections.ObjectModel.ObservableCollection<Selnetix.Comm.BaseNotifyPropertyChanged>();

            // Only a null check is made on node. The nodes that are actually listed come from the
            // tree's FocusNode.
            BaseViewNode viewNode = LKDeviceTreeHelper.Single.TreeView.FocusNode;

            //点击的是某台设备
            if (viewNode.ObjectInfo.ServiceID > 0)
            {
                // A focused node with a positive ServiceID is asked directly for its MJNetDevice
                // nodes.
                List<BaseViewNode> rePersonnelNodes = LKDeviceTreeHelper.Single.GetSpecifyTypeNodes(viewNode, ObjectType.MJNetDevice);

                rePersonnelNodes.ForEach((c) =>
                    {
                        DeviceInfoRecord info = ConvertToControllerParams(c);
                        this.CacheList.Add(info);
                    });
            }
            else
            {
                // The HashSet removes repeats. If two descendants both report ServiceID 5, the
                // lookup gets 5 once.
                HashSet<int> serviceIDList = new HashSet<int>();

                //点击的是目录节点  
                if (viewNode != null)
                {
                    viewNode.Foreach(viewNode, (getNode) =>
                    {
                        if (getNode.ObjectInfo.ServiceID > 0 )
                        {
                            serviceIDList.Add(getNode.ObjectInfo.ServiceID);
                        }
                    });
                }
                // When no descendant has a positive ServiceID, CacheList stays empty and Refresh
                // shows no rows.
                if (serviceIDList.Count > 0)
                {
                    List<BaseViewNode> rePersonnelNodes = LKDeviceTreeHelper.Single.GetSpecifyTypeNodes(serviceIDList, ObjectType.MJNetDevice);

                    rePersonnelNodes.ForEach((c) =>
                        {
                            DeviceInfoRecord info = ConvertToControllerParams(c);
                            this.CacheList.Add(info);
                        });
                }
            }

            Refresh(null);

        }

        #endregion

        #region 私有方法

        /// <summary>
        /// Returns null for a null node. Otherwise the name, ID and type come from node.Data,
        /// Location comes from the node, and the network fields come from ObjectInfo read as an
        /// MJNetDevice. State is AlreadConnect only when NodeState is Online and NoConnect for
        /// every other state.
        /// </summary>
        private DeviceInfoRecord ConvertToControllerParams(BaseViewNode node)
        {
            DeviceInfoRecord record = null;

            if (node != null)
            {
                record = new DeviceInfoRecord();

                MJNetDevice device = node.ObjectInfo as MJNetDevice;

                record.ID = node.Data.ID;
                record.ObjectType = (ObjectType)node.Data.TypeID;
                record.Name = node.Data.NodeName;
                record.Gateway = device.Gateway;
                record.IP = device.IP;
                record.MAC = device.MAC;
                record.Model = device.Model;
                record.SerialNumber = device.SerialNumber;
                record.State = node.NodeState == CustomControl.TreeNodeState.Online ?  DeviceConnState.AlreadConnect :  DeviceConnState.NoConnect;
                record.SubMask = device.SubMask;
                record.Location = node.Location;
            }

            return record;
        }

        #endregion

    }
}
