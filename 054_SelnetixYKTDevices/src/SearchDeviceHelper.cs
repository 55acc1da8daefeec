/*
 * Runs a network device search across several protocol handlers and collects the replies by MAC
 * address. StartSearchDevice replaces the result dictionary, asks every handler to search, and
 * starts a 2000 ms timer. Handlers report devices through ReceivedNotify, and each new MAC updates
 * ResponseTime. On each tick the search is sent again while a new device appeared within the last
 * 6000 ms; otherwise IsBusy is cleared and FinishedAction receives OK. One shared instance is
 * reached through Single.
 */
using Selnetix.Comm;
using Selnetix.Config;
using Selnetix.DataStructure;
using Selnetix.Search;
using Selnetix.YKT.Comm;
using System;
using System.Collections.Generic;
using System.Timers;

namespace Selnetix.YKT.Devices
{
    public class SearchDeviceHelper
    {
        #region 属性
        /// <summary>
        /// 实体
        /// </summary>
        private static SearchDeviceHelper m_Single;

        /// <summary>
        /// Time of the last new MAC; a replaced F397 entry does not update it.
        /// </summary>
        private DateTime ResponseTime;

        public Action<YKTResultCode> FinishedAction;
        /// <summary>
        /// 实体
        /// </summary>
        public static SearchDeviceHelper Single
        {
            get
            {
                if (m_Single == null)
                {
                    // Created on first access; the constructor builds the handler table, so every
                    // caller shares the same handlers and results.
                    m_Single = new SearchDeviceHelper();
                }
                return m_Single;
            }
        }

        public Dictionary<SearchType, BaseSearchHandler> SearchHandlerDic { get; set; }
        /// <summary>
        /// 是否正忙
        /// </summary>
        public bool IsBusy { get; private set; }

        /// <summary>
        /// 搜索设备列表
        /// </summary>
        public Dictionary<string, BaseControllerParams> SearchDeviceDic { get; private set; }


        private Timer m_Timer;

        #endregion

        #region 构造函数
        private SearchDeviceHelper()
        {
            SearchDeviceDic = new Dictionary<string, BaseControllerParams>();

            SearchHandlerDic = new Dictionary<SearchType, BaseSearchHandler>();
            // Only SearchType values with a case below get a handler; any other value adds nothing
            // to SearchHandlerDic.
            foreach (SearchType searchType in Enum.GetValues(typeof(SearchType)))
            {
                BaseSearchHandler searchObj = null;
                switch (searchType)
                {
                    case SearchType.Selnetix_BL:
                        {
                            searchObj = new BLSearchHanlder();
                            break;
                        }
                    case SearchType.Selnetix_DK:
                        {
                            searchObj = new DKSearchHanlder();
                            break;
                        }
                    case SearchType.Selnetix_F395:
                        {
                            searchObj = new F395SearchHanlder();
                            break;
                        }
                    case SearchType.Selnetix_F397:
                        {
                            searchObj = new F397SearchHanlder();
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
                if (searchObj != null)
                {
                    // Every handler reports into the same method, so replies from all protocols
                    // land in one dictionary.
                    searchObj.ReceivedNotify += searchObj_ReceivedNotify;
                    SearchHandlerDic.Add(searchType, searchObj);
                }
            }
        }

        #endregion

        public void StartSearchDevice(Action<YKTResultCode> resultAction)
        {
            // With no handlers, or with a search already running, resultAction is called at once
            // with an error code and FinishedAction is left as it was.
            if (SearchHandlerDic.Count > 0)
            {
                if (!IsBusy)
                {
                    IsBusy = true;
                    // A new dictionary rather than Clear, so a caller still holding the previous
                    // results keeps their contents.
                    SearchDeviceDic = new Dictionary<string, BaseControllerParams>();

                    foreach (KeyValuePair<SearchType, BaseSearchHandler> item in SearchHandlerDic)
                    {
                        item.Value.StartSearch();
                    }
                    StartSendTime();
                    // Stored after the timer starts; the first tick is 2000 ms away, and this
                    // action is called only when the search finishes.
                    FinishedAction = resultAction;
                }
                else
                {
                    resultAction(YKTResultCode.AlreadySearch);
                }
            }
            else
            {
                resultAction(YKTResultCode.SearchProtocolNoExist);
            }

        }


        #region 方法
        private void searchObj_ReceivedNotify(DevParamEventArgs e)
        {
            DeviceStruct device;
            if (DeviceConfig.Single.DeviceInfoDic.TryGetValue(e.ControllerParams.Model, out device))
            {
                e.ControllerParams.Descript = device.Remark;
            }
            // Upper-casing makes MACs that differ only in letter case count as one device.
            string mac = e.ControllerParams.MAC.ToUpper();
            if (!SearchDeviceDic.ContainsKey(mac))
            {
                SearchDeviceDic.Add(mac, e.ControllerParams);
                ResponseTime = DateTime.Now;
            }
            else
            {
                // A repeated MAC is ignored, except that an F397 reply whose Model differs from
                // the stored entry replaces it.
                if (e.ControllerParams is F397ControllerParams)
                {
                    if (SearchDeviceDic.ContainsKey(mac) && SearchDeviceDic[mac].Model != e.ControllerParams.Model)
                    {
                        SearchDeviceDic[mac] = e.ControllerParams;
                    }
                }
            }
        }

        /// <summary>
        /// 开始发送搜索UDP命令
        /// </summary>
        protected void StartSendTime()
        {
            try
            {
                if (m_Timer == null)
                {
                    m_Timer = new Timer();
               
                    m_Timer.Elapsed += m_Timer_Elapsed;
                }
             
                m_Timer.Interval = 2000;
                m_Timer.Start();
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("启动搜索发送UDP命令时钟异常，异常原因：{0}", ex.Message), LogLevel.Error);
            }
        }

        private void m_Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Stopped on every tick and restarted only when another round is needed, so each round
            // is one 2000 ms wait.
            StopSendTimer();
            // Example: a device first answers 0.5 s after the start; the ticks at 2, 4 and 6 s see
            // 1.5, 3.5 and 5.5 s and resend, and with no further new MAC the tick at 8 s sees 7.5
            // s and finishes. ResponseTime is not reset at the start, so the first round continues
            // only if a new MAC was recorded within 6 s of the first tick.
            if ((DateTime.Now - ResponseTime).TotalMilliseconds < 6000)
            {
                foreach (KeyValuePair<SearchType, BaseSearchHandler> item in SearchHandlerDic)
                {
                    item.Value.StartSearch();
                }
                StartSendTime();
            }
            else
            {
                // IsBusy is cleared before FinishedAction runs, so the callback can start a new
                // search.
                IsBusy = false;
                if (FinishedAction != null)
                {
                    FinishedAction(YKTResultCode.OK);
                }
            }
        }

        public void StopSendTimer()
        {
            try
            {
                m_Timer.Stop();
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("停止搜索发送UDP命令定时器时钟异常，异常原因：{0}", ex.Message), LogLevel.Error);
            }
        }
        #endregion
    }
}
