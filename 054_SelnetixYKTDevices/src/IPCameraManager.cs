/*
 * Keeps one network-camera handler per IP address and passes their connection and state changes on
 * through its own events. Connect picks a handler by brand, registers it in IPCameraManagerDic
 * under ServerHandlerLock, and then asks it to connect. DisConnect asks the handler to disconnect
 * and drops the entry only when that succeeds. Init registers all cached objects whose type
 * derives from Video, and AddDevice, ModifyDevice and DeleteDevice apply later edits. A
 * five-second timer starts when the singleton is first built; on each tick it reconnects
 * registered cameras that are offline and answer a ping.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Net.Sockets;
using Selnetix.Config;

using Selnetix.DataStructure;
using Selnetix.Comm;
using System.Timers;

namespace Selnetix.YKT.Devices
{
    /// <summary>
    /// Only one instance exists per process; it is reached through Single because the constructor
    /// is private.
    /// </summary>
    public class IPCameraManager
    {
        /// <summary>
        /// 定义Ping频率（5秒ping一次）
        /// </summary>
        public const int CheckPintMillSec = 5000;
        /// <summary>
        /// Created lazily on the first read of Single and kept for the life of the process.
        /// </summary>
        private static IPCameraManager m_Single;

        /// <summary>
        /// Holds the current reconnect timer; it is null while stopped, and StartPingTime replaces
        /// it with a new instance each time.
        /// </summary>
        private System.Timers.Timer m_PingTime;

        /// <summary>
        /// Guards every change to IPCameraManagerDic and the reconnect loop over it; it is public,
        /// so outside code that holds it also blocks those steps.
        /// </summary>
        public object ServerHandlerLock = new object();

        /// <summary>
        /// Building the instance starts the reconnect timer at once, so ticks run even before Init
        /// has registered any camera.
        /// </summary>
        private IPCameraManager()
        {
            this.IPCameraManagerDic = new Dictionary<string, BaseIPCameraHandler>();
            this.StartPingTime();
        }

        public static IPCameraManager Single
        {
            get
            {
                // The first read creates the instance, which also starts the timer.
                if (m_Single == null)
                {
                    m_Single = new IPCameraManager();
                }
                return m_Single;
            }
        }

        /// <summary>
        /// Keyed by camera IP; registering the same IP again replaces the earlier handler.
        /// </summary>
        public Dictionary<string, BaseIPCameraHandler> IPCameraManagerDic
        {
            get;
            private set;
        }

        /// <summary>
        /// Walks the object cache and connects each object whose type derives from Video; unlike
        /// AddDevice, it does not check the IP first.
        /// </summary>
        public void Init()
        {
            BaseObjectManager baseObjMgr = null;
            if (BaseObjectManager.TryGetInstanceManager(ObjectType.Video, out baseObjMgr))
            {
                baseObjMgr.ForeachCacheItem(getObject =>
                {
                    // The cache item must map each object type to records keyed by id; any other
                    // shape, or an empty map, ends the callback without connecting anything.
                    Dictionary<ObjectType, Dictionary<int, CacheRecord<BaseObject>>> objMappings = getObject as Dictionary<ObjectType, Dictionary<int, CacheRecord<BaseObject>>>;
                    if (objMappings == null || objMappings.Count <= 0)
                    {
                        return;
                    }
                    // Keeps only entries whose type is Video or derives from it, so other device
                    // types in the same cache are skipped.
                    List<KeyValuePair<ObjectType, Dictionary<int, CacheRecord<BaseObject>>>> itemType = objMappings.Where(c => BaseObject.IsSubclassOf(c.Key, ObjectType.Video)).ToList();
                    if (itemType == null || itemType.Count == 0)
                    {
                        return;
                    }
                    // Flattens the records of all matching types into one list of objects.
                    List<BaseObject> items = itemType.SelectMany(c => c.Value.Values).Select(c => c.CacheItem).ToList();
                    if (items == null || items.Count == 0)
                    {
                        return;
                    }
                    foreach (var item in items)
                    {
                        Connect(item);
                    }
                });
            }
        }

        /// <summary>
        /// 添加设备
        /// </summary>
        /// <param name="device"></param>
        public void AddDevice(Video device)
        {
            // A null device or an invalid IP is ignored without any report.
            if (device != null && NetHelper.CheckIP(device.IP))
            {
                Connect(device);
            }
        }

        /// <summary>
        /// 修改设备
        /// </summary>
        /// <param name="oldDevice"></param>
        /// <param name="newDevice"></param>
        public void ModifyDevice(Video oldDevice, Video newDevice)
        {
            // Acts only when both IPs are valid and differ; an edit that keeps the same IP leaves
            // the registered handler and its Video object unchanged.
            if (oldDevice != null && NetHelper.CheckIP(oldDevice.IP) && newDevice != null && NetHelper.CheckIP(newDevice.IP) && oldDevice.IP != newDevice.IP)
            {                
                // Connect(newDevice) runs only from this callback, and DisConnect invokes the
                // callback only when the old IP has a registered handler.
                DisConnect(oldDevice,(result)=>
                {
                    Connect(newDevice);
                });
            }
        }

        /// <summary>
        /// 删除设备
        /// </summary>
        /// <param name="device"></param>
        public void DeleteDevice(Video device)
        {
            if (device != null)
            {
                // There is no IP check here; DisConnect ignores an IP that has no handler.
                DisConnect(device);
            }
        }

        #region private

        /// <summary>
        /// 连接
        /// </summary>
        /// <param name="video"></param>
        /// <param name="resultAction"></param>
        private void Connect(BaseObject video, Action<bool> resultAction = null)
        {
            // Builds a new handler, wires its events to this manager, registers it by IP and then
            // starts its connection. resultAction receives the handler's connect result, or false
            // for an unsupported brand.
            BaseIPCameraHandler m_BaseIPCameraHandler = null;

            var mjObject = video as Video;

            // Only MELNONEX and HIK_VISON brands get a handler. Any other brand is never registered
            // and the callback receives false.
            switch (mjObject.Brand)
            {
                case VideoBrand.MELNONEX:
                    {
                        m_BaseIPCameraHandler = new DHIPCameraHandler(mjObject);
                        break;
                    }
                case VideoBrand.HIK_VISON:
                    {
                        m_BaseIPCameraHandler = new HIKIPCameraHandler(mjObject);
                        break;
                    }
            }

            if (m_BaseIPCameraHandler != null)
            {
                // Removing each forwarder before adding it keeps it attached only once to this
                // handler.
                m_BaseIPCameraHandler.VideoConnect -= new VideoStatetHandler(m_BaseDeviceServerHandler_VideoConnect);
                m_BaseIPCameraHandler.VideoDisConnect -= new VideoStatetHandler(m_BaseDeviceServerHandler_VideoDisConnect);
                m_BaseIPCameraHandler.VideoState -= new VideoStatetHandler(m_BaseDeviceServerHandler_VideoState);

                m_BaseIPCameraHandler.VideoConnect += new VideoStatetHandler(m_BaseDeviceServerHandler_VideoConnect);
                m_BaseIPCameraHandler.VideoDisConnect += new VideoStatetHandler(m_BaseDeviceServerHandler_VideoDisConnect);
                m_BaseIPCameraHandler.VideoState += new VideoStatetHandler(m_BaseDeviceServerHandler_VideoState);

                // The entry is registered before the connection attempt, so the reconnect timer
                // and GetDeviceState see the camera while it is still connecting and after a
                // failed attempt.
                lock (ServerHandlerLock)
                {
                    // The old entry is removed first because Dictionary.Add throws on a duplicate
                    // key.
                    if (IPCameraManagerDic.ContainsKey(mjObject.IP))
                    {
                        IPCameraManagerDic.Remove(mjObject.IP);
                    }
                    IPCameraManagerDic.Add(mjObject.IP, m_BaseIPCameraHandler);
                }
                // The handler reports its outcome through this callback, and the result is passed
                // to resultAction unchanged.
                m_BaseIPCameraHandler.Connect((result) =>
                {
                    if (resultAction != null)
                    {
                        resultAction(result);
                    }
                });
            }
            else
            {
                if (resultAction != null)
                {
                    resultAction(false);
                }
            }
        }

        /// <summary>
        /// 断开
        /// </summary>
        /// <param name="mjObject"></param>
        /// <param name="resultAction"></param>
        private void DisConnect(Video mjObject, Action<bool> resultAction = null)
        {
            // A null object or an IP with no handler does nothing, and resultAction is then never
            // called.
            BaseIPCameraHandler m_BaseIPCameraHandler = null;
            if (mjObject != null && IPCameraManagerDic.TryGetValue(mjObject.IP, out m_BaseIPCameraHandler))
            {
                // The entry is removed only when the handler reports a successful disconnect; on
                // failure it stays registered.
                m_BaseIPCameraHandler.DisConnect((result) =>
                {
                    if (result)
                    {
                        lock (ServerHandlerLock)
                        {
                            IPCameraManagerDic.Remove(mjObject.IP);
                        }
                    }
                    // The handler is disposed whatever the result, and only after that does
                    // resultAction run.
                    m_BaseIPCameraHandler.Dispose();
                    if (resultAction != null)
                    {
                        resultAction(result);
                    }
                });
            }
        }

        /// <summary>
        /// Returns the StateInfo for each requested IP that has a registered handler and leaves out
        /// unknown IPs. A null set or an empty registry gives an empty dictionary. For example,
        /// asking for two IPs when only one is registered yields a one-entry result.
        /// </summary>
        public Dictionary<string, VideoStateInfo> GetDeviceState(HashSet<string> ipSet)
        {
            Dictionary<string, VideoStateInfo> dic = new Dictionary<string, VideoStateInfo>();
            if (ipSet != null && IPCameraManagerDic != null && IPCameraManagerDic.Count > 0)
            {
                BaseIPCameraHandler m_Handler;
                foreach (string item in ipSet)
                {
                    if (IPCameraManagerDic.TryGetValue(item, out m_Handler))
                    {
                        if (!dic.ContainsKey(item))
                        {
                            dic.Add(item, m_Handler.StateInfo);
                        }
                    }
                }
            }
            return dic;
        }

        /// <summary>
        /// 设备状态信息——连接
        /// </summary>
        /// <param name="e"></param>
        private void m_BaseDeviceServerHandler_VideoConnect(VideoEventArgs e)
        {
            // Passes a handler's connect event on to this manager's VideoConnect subscribers.
            OnVideoConnect(e);
        }

        /// <summary>
        /// 设备状态信息——断开
        /// </summary>
        /// <param name="e"></param>
        private void m_BaseDeviceServerHandler_VideoDisConnect(VideoEventArgs e)
        {
            // Passes a handler's disconnect event on to VideoDisConnect subscribers.
            OnVideoDisConnect(e);
        }

        /// <summary>
        /// 设备状态信息
        /// </summary>
        /// <param name="e"></param>
        private void m_BaseDeviceServerHandler_VideoState(VideoEventArgs e)
        {
            // Passes a handler's state event on to VideoState subscribers.
            OnVideoState(e);
        }

        #endregion

        #region KeepAliveTime

        /// <summary>
        /// 开始Ping时间
        /// </summary>
        public void StartPingTime()
        {
            // Stopping first means that repeated calls never leave two timers running.
            this.StopPingTime();
            m_PingTime = new System.Timers.Timer();
            m_PingTime.Interval = CheckPintMillSec;
            m_PingTime.Elapsed += new ElapsedEventHandler(m_Ping_Elapsed);
            m_PingTime.Start();
        }
        /// <summary>
        /// 停止Ping时间
        /// </summary>
        public void StopPingTime()
        {
            if (m_PingTime != null)
            {
                m_PingTime.Stop();
                // Unhooking the handler drops the timer's reference to this manager before the
                // timer is discarded.
                m_PingTime.Elapsed -= m_Ping_Elapsed;
                m_PingTime = null;
            }
        }

        /// <summary>
        /// Ping时间
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_Ping_Elapsed(object sender, ElapsedEventArgs e)
        {
            // The timer is stopped for the whole check so that a slow ping loop never overlaps the
            // next tick. Because finally restarts it, each check begins five seconds after the
            // previous one ended.
            StopPingTime();
            try
            {
                // The lock keeps Connect and DisConnect from changing the dictionary while it is
                // enumerated.
                lock (ServerHandlerLock)
                {
                    if (IPCameraManagerDic != null && IPCameraManagerDic.Count > 0)
                    {
                        foreach (KeyValuePair<string, BaseIPCameraHandler> item in IPCameraManagerDic)
                        {
                            // Only cameras in the Offline state with a valid, reachable IP
                            // are reconnected.
                            if (item.Value.State == DeviceState.Offline && NetHelper.CheckIP(item.Value.CurrentVideo.IP) && NetHelper.Ping(item.Value.CurrentVideo.IP))
                            {
                                // Called with no result callback; this manager learns the outcome
                                // only through the handler's State and its events.
                                item.Value.Connect();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure ends the loop for this tick. StartPingTime stops any timer it finds,
                // so calling it here and again in finally still leaves a single timer running.
                Log.WriteLog(string.Format("网络摄像头心跳包接收异常 原因:{0}", ex.Message), LogLevel.Error);
                this.StartPingTime();
            }
            finally
            {
                this.StartPingTime();
            }
        }

        #endregion

        #region 声明事件
        /// <summary>
        /// Backing delegate for VideoConnect; it is null while nobody is subscribed.
        /// </summary>
        VideoStatetHandler m_VideoConnect;
        /// <summary>
        /// 连接
        /// </summary>
        public event VideoStatetHandler VideoConnect
        {
            add
            {
                // Lock-free subscribe: the new list is stored only if the field still holds the
                // list just read. If another thread changed the field in between, CompareExchange
                // returns that newer list, which differs from eh2, so the loop rebuilds from it.
                VideoStatetHandler eh = m_VideoConnect;
                VideoStatetHandler eh2;
                do
                {
                    eh2 = eh;
                    VideoStatetHandler eh3 = (VideoStatetHandler)Delegate.Combine(eh2, value);
                    eh = Interlocked.CompareExchange<VideoStatetHandler>(ref m_VideoConnect, eh3, eh2);
                }
                while (eh != eh2);
            }
            remove
            {
                // Uses the same retry loop with Delegate.Remove; removing a delegate that was
                // never subscribed leaves the list unchanged.
                VideoStatetHandler eh = m_VideoConnect;
                VideoStatetHandler eh2;
                do
                {
                    eh2 = eh;
                    VideoStatetHandler eh3 = (VideoStatetHandler)Delegate.Remove(eh2, value);
                    eh = Interlocked.CompareExchange<VideoStatetHandler>(ref m_VideoConnect, eh3, eh2);
                }
                while (eh != eh2);
            }
        }

        /// <summary>
        /// Backing delegate for VideoDisConnect, updated with the same compare-and-swap loops as
        /// VideoConnect.
        /// </summary>
        VideoStatetHandler m_VideoDisConnect;
        /// <summary>
        /// 断开
        /// </summary>
        public event VideoStatetHandler VideoDisConnect
        {
            add
            {
                VideoStatetHandler eh = m_VideoDisConnect;
                VideoStatetHandler eh2;
                do
                {
                    eh2 = eh;
                    VideoStatetHandler eh3 = (VideoStatetHandler)Delegate.Combine(eh2, value);
                    eh = Interlocked.CompareExchange<VideoStatetHandler>(ref m_VideoDisConnect, eh3, eh2);
                }
                while (eh != eh2);
            }
            remove
            {
                VideoStatetHandler eh = m_VideoDisConnect;
                VideoStatetHandler eh2;
                do
                {
                    eh2 = eh;
                    VideoStatetHandler eh3 = (VideoStatetHandler)Delegate.Remove(eh2, value);
                    eh = Interlocked.CompareExchange<VideoStatetHandler>(ref m_VideoDisConnect, eh3, eh2);
                }
                while (eh != eh2);
            }
        }

        /// <summary>
        /// Backing delegate for VideoState, updated with the same compare-and-swap loops as
        /// VideoConnect.
        /// </summary>
        VideoStatetHandler m_VideoState;
        /// <summary>
        /// 设备状态
        /// </summary>
        public event VideoStatetHandler VideoState
        {
            add
            {
                VideoStatetHandler eh = m_VideoState;
                VideoStatetHandler eh2;
                do
                {
                    eh2 = eh;
                    VideoStatetHandler eh3 = (VideoStatetHandler)Delegate.Combine(eh2, value);
                    eh = Interlocked.CompareExchange<VideoStatetHandler>(ref m_VideoState, eh3, eh2);
                }
                while (eh != eh2);
            }
            remove
            {
                VideoStatetHandler eh = m_VideoState;
                VideoStatetHandler eh2;
                do
                {
                    eh2 = eh;
                    VideoStatetHandler eh3 = (VideoStatetHandler)Delegate.Remove(eh2, value);
                    eh = Interlocked.CompareExchange<VideoStatetHandler>(ref m_VideoState, eh3, eh2);
                }
                while (eh != eh2);
            }
        }

        /// <summary>
        /// Raises VideoConnect and does nothing when there are no subscribers; it is public, so
        /// code outside the handlers can raise it as well.
        /// </summary>
        public void OnVideoConnect(VideoEventArgs e)
        {
            if (m_VideoConnect != null)
            {
                m_VideoConnect(e);
            }
        }

        /// <summary>
        /// Raises VideoDisConnect when there are subscribers.
        /// </summary>
        public void OnVideoDisConnect(VideoEventArgs e)
        {
            if (m_VideoDisConnect != null)
            {
                m_VideoDisConnect(e);
            }
        }

        /// <summary>
        /// Raises VideoState when there are subscribers.
        /// </summary>
        public void OnVideoState(VideoEventArgs e)
        {
            if (m_VideoState != null)
            {
                m_VideoState(e);
            }
        }

        #endregion
    }
}
