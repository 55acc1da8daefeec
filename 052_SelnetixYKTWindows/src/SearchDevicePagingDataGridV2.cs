/*
 * Finds devices by running several search handlers and gathering their replies into a grid. The
 * constructor creates a handler for each supported SearchType and subscribes to its replies. A
 * refresh resets the collections, starts every handler and arms a 2-second timer. Replies are
 * deduplicated by MAC, and each new MAC moves ResponseTime forward. Each timer tick repeats the
 * search while a new device was seen in the last 6 seconds; otherwise it clears IsBusy and
 * IsInProcessOfLoading, which ends the round.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Net.Sockets;
using System.Text;
using System.Timers;
using Selnetix.Comm;
using Selnetix.Config;
using Selnetix.CustomControl;
using Selnetix.Language;
using Selnetix.Search;
using Selnetix.DataStructure;
using System.Windows;

namespace Selnetix.YKT.Windows
{
    public class SearchDevicePagingDataGridV2 : BasePagingDataGrid
    {
        /// <summary>
        /// 搜索
        /// </summary>
        private Dictionary<string, BaseControllerParams> searchDic;
        /// <summary> 
        /// 实例化一个记录搜索响应时间的变量
        /// </summary>
        private DateTime ResponseTime;
        /// <summary>
        /// Created on first use and reused in every later round.
        /// </summary>
        private System.Timers.Timer m_Timer;
        public SearchDevicePagingDataGridV2()
        {
            this.searchDic = new Dictionary<string, BaseControllerParams>();
            this.CacheList = new List<BaseNotifyPropertyChanged>();
            this.SearchHandlerDic = new Dictionary<SearchType, BaseSearchHandler>();
            BaseSearchHandler searchObj;
            // Only the three SearchType values matched below get a handler; any other value is
            // skipped.
            foreach(SearchType sType in Enum.GetValues(typeof(SearchType)))
            {
                searchObj = null;
                switch(sType)
                {
                    case SearchType.Selnetix_BL:
                        searchObj = new BLSearchHanlder();
                        break;
                    case SearchType.Selnetix_DK:
                        searchObj = new DKSearchHanlder();
                        break;
                    case SearchType.Selnetix_F395:
                        searchObj = new F395SearchHanlder();
                        break;
                }
                if (searchObj != null)
                {
                    // All handlers share one reply handler, so replies of every search type land
                    // in the same dictionary and list.
                    searchObj.ReceivedNotify += new ReceivedParamHandler(searchObj_ReceivedNotify);
                    this.SearchHandlerDic.Add(sType,searchObj);
                }
            }
        }

        public Dictionary<SearchType, BaseSearchHandler> SearchHandlerDic { get; set; }
        public bool IsBusy { get;private set; }

        /// <summary>
        /// 刷新
        /// </summary>
        public override void OnFreshenClick()
        {
            if (SearchHandlerDic.Count > 0)
            {
                // IsBusy blocks a second round while one is running; a click during a round shows
                // a message instead.
                if (!IsBusy)
                {
                    IsBusy = true;
                    IsInProcessOfLoading = true;
                    // Fresh collections each round, so a device found earlier appears again if it
                    // still answers.
                    this.searchDic = new Dictionary<string, BaseControllerParams>();
                    this.CacheList = new List<BaseNotifyPropertyChanged>();
                    this.RecordList = new System.Collections.ObjectModel.ObservableCollection<BaseNotifyPropertyChanged>();

                    foreach (var item in SearchHandlerDic)
                    {
                        item.Value.StartSearch();
                    }
                    StartSendTime();
                }
                else
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1014));
                }
            }
        }

        void searchObj_ReceivedNotify(DevParamEventArgs e)
        {
            #region 初始化一些必要的信息
            // Each reply gets its state and remark before the duplicate check, even when its MAC
            // is already known.
            e.ControllerParams.State = DeviceTreeHelper.Single.GetSearchDevState(e.ControllerParams);

            DeviceStruct devIns;
            if (DeviceConfig.Single.DeviceInfoDic.TryGetValue(e.ControllerParams.Model, out devIns))
            {
                e.ControllerParams.Descript = devIns.Remark;
            }
            #endregion

            
            // Only the first reply for each MAC is stored and extends the search window.
            if (!searchDic.ContainsKey(e.ControllerParams.MAC))
            {
                searchDic.Add(e.ControllerParams.MAC, e.ControllerParams);
                CacheList.Add(e.ControllerParams);
                ResponseTime = DateTime.Now;
            }
            // Refresh is queued through the control's Dispatcher onto its UI thread, and this
            // happens for duplicate replies as well.
            this.Dispatcher.BeginInvoke(new Action(() => 
            {
                Refresh(null);
            }));
        }
        private DeviceInfoRecord ConvertToControllerParams(BaseViewNode node)
        {
            // Returns null for a null node, or for a node that is neither a network device nor a
            // serial-port device.
            DeviceInfoRecord tmpNewDevice = null;
            if (node != null)
            {
                if (BaseObject.IsSubclassOf((ObjectType)node.ObjectInfo.TypeID, ObjectType.MJNetDevice))
                {
                    tmpNewDevice = new DeviceInfoRecord();
                    tmpNewDevice.Name = node.Data.NodeName;
                    tmpNewDevice.ID = node.Data.ID;
                    tmpNewDevice.ObjectType = (ObjectType)node.Data.TypeID;
                    #region 网络设备
                    MJNetDevice tmpDevice = node.ObjectInfo as MJNetDevice;
                    tmpNewDevice.Gateway = tmpDevice.Gateway;
                    tmpNewDevice.IP = tmpDevice.IP;
                    tmpNewDevice.MAC = tmpDevice.MAC;
                    tmpNewDevice.Model = tmpDevice.Model;
                    tmpNewDevice.SerialNumber = tmpDevice.SerialNumber;
                    // Connection state comes only from the tree node: Online maps to AlreadConnect
                    // and anything else to NoConnect.
                    tmpNewDevice.State = (node.NodeState == TreeNodeState.Online) ? DeviceConnState.AlreadConnect : DeviceConnState.NoConnect;
                    tmpNewDevice.SubMask = tmpDevice.SubMask;
                    #endregion
                }
                else if (BaseObject.IsSubclassOf((ObjectType)node.ObjectInfo.TypeID, ObjectType.MJSerialPortDevice))
                {
                    tmpNewDevice = new DeviceInfoRecord();
                    tmpNewDevice.Name = node.Data.NodeName;
                    tmpNewDevice.ID = node.Data.ID;
                    tmpNewDevice.ObjectType = (ObjectType)node.Data.TypeID;
                    #region 串口设备
                    MJSerialPortDevice tmpDevice = node.ObjectInfo as MJSerialPortDevice;
                    // Serial-port devices show "-" for gateway, IP and mask, and fill COM port and
                    // address instead.
                    tmpNewDevice.Gateway = "-";
                    tmpNewDevice.IP = "-";
                    tmpNewDevice.MAC = tmpDevice.MAC;
                    tmpNewDevice.Model = tmpDevice.Model;
                    tmpNewDevice.SerialNumber = tmpDevice.SerialNumber;
                    tmpNewDevice.State = (node.NodeState == TreeNodeState.Online) ? DeviceConnState.AlreadConnect : DeviceConnState.NoConnect;
                    tmpNewDevice.SubMask = "-";
                    tmpNewDevice.COM = tmpDevice.COM;
                    tmpNewDevice.Addr = tmpDevice.Address; 
                    #endregion
                }
            }
            return tmpNewDevice;
        }
        /// <summary>
        /// 开启定时发送
        /// </summary>
        protected void StartSendTime()
        {
            try
            {
                if (m_Timer == null)
                {
                    m_Timer = new System.Timers.Timer();
                    m_Timer.Elapsed += new ElapsedEventHandler(m_Timer_Elapsed);
                }
                // The interval is 2 seconds. The timer is stopped on every tick and restarted
                // here, so ticks do not overlap.
                m_Timer.Interval = 2000.0;
                m_Timer.Start();
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("启动搜索发送UDP命令时钟异常，异常原因：{0}", ex.Message), LogLevel.Error);
            }
        }
        private void m_Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Stopping first means that a tick which ends the round leaves the timer off.
            this.StopSendTimer();
            Debug.Print("正在执行发送UDP命令");
            // Example: with the last new device found 4 s ago, the search is sent again. Once 6 s
            // pass with no new MAC, the next tick ends the round.
            if ((DateTime.Now - ResponseTime).TotalMilliseconds < 6000)
            {
                foreach (var item in SearchHandlerDic)
                {
                    item.Value.StartSearch();
                }
                StartSendTime();
            }
            else
            {
                // The flags are cleared through the Dispatcher because Elapsed runs on a
                // thread-pool thread. Until then, OnFreshenClick refuses a new round.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.IsInProcessOfLoading = false;
                    IsBusy = false;
                }));
            }
        }
        public void StopSendTimer() 
        {
            try
            {
                // Only stops the timer; IsBusy and IsInProcessOfLoading are left as they are.
                m_Timer.Stop();
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("停止搜索发送UDP命令定时器时钟异常，异常原因：{0}", ex.Message), LogLevel.Error);
            }
        
        }
    }
}
