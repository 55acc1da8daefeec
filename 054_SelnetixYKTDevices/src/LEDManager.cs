/*
 * Keeps one LED screen handler per IP address and passes their state events on through LEDState.
 * Connect builds a handler for any LED, registers it in LEDManagerDic under ServerHandlerLock,
 * starts its keep-alive and reports success at once. DisConnect stops the handler and drops its
 * entry. Init registers all cached objects whose type derives from LED, and AddDevice,
 * ModifyDevice and DeleteDevice apply later edits. This manager runs no timer of its own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Net.Sockets;
using Selnetix.Config;

using Selnetix.DataStructure;
using Selnetix.Comm;

namespace Selnetix.YKT.Devices
{
    public class LEDManager
    {
        /// <summary>
        /// 定义Ping频率（5秒ping一次）
        /// </summary>
        public const int CheckPintMillSec = 5000;
        /// <summary>
        /// Created lazily on the first read of Single.
        /// </summary>
        private static LEDManager m_Single;

        /// <summary>
        /// Guards every change to LEDManagerDic; it is public, so outside code holding it also
        /// blocks those changes.
        /// </summary>
        public object ServerHandlerLock = new object();

        /// <summary>
        /// No timer is started here; upkeep begins per handler when Connect calls
        /// StartKeepAliveTime.
        /// </summary>
        private LEDManager()
        {
            this.LEDManagerDic = new Dictionary<string, LEDHandler>();
        }


        public static LEDManager Single
        {
            get
            {
                if (m_Single == null)
                {
                    m_Single = new LEDManager();
                }
                return m_Single;
            }
        }
        
        /// <summary>
        /// Keyed by LED IP; registering the same IP again replaces the earlier handler.
        /// </summary>
        public Dictionary<string, LEDHandler> LEDManagerDic
        {
            get;
            private set;
        }


        /// <summary>
        /// Connects each cached object whose type is LED or derives from it, without the IP check
        /// that AddDevice applies.
        /// </summary>
        public void Init()
        {
            BaseObjectManager baseObjMgr = null;
            if (BaseObjectManager.TryGetInstanceManager(ObjectType.LED, out baseObjMgr))
            {
                baseObjMgr.ForeachCacheItem(getObject =>
                {
                    // The cache item must map each object type to records keyed by id; any other
                    // shape, or an empty map, ends the callback.
                    Dictionary<ObjectType, Dictionary<int, CacheRecord<BaseObject>>> objMappings = getObject as Dictionary<ObjectType, Dictionary<int, CacheRecord<BaseObject>>>;
                    if (objMappings == null || objMappings.Count <= 0)
                    {
                        return;
                    }
                    List<KeyValuePair<ObjectType, Dictionary<int, CacheRecord<BaseObject>>>> itemType = objMappings.Where(c => BaseObject.IsSubclassOf(c.Key, ObjectType.LED)).ToList();
                    if (itemType == null || itemType.Count == 0)
                    {
                        return;
                    }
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
        /// <param name="led"></param>
        public void AddDevice(LED led)
        {
            if (led != null && NetHelper.CheckIP(led.IP))
            {
                Connect(led);
            }
        }

        /// <summary>
        /// 修改设备
        /// </summary>
        /// <param name="oldDevice"></param>
        /// <param name="newDevice"></param>
        public void ModifyDevice(LED oldDevice, LED newDevice)
        {
            // When both IPs are valid and differ, the old screen is disconnected and the new one
            // is registered at its own IP.
            if (oldDevice != null && NetHelper.CheckIP(oldDevice.IP) && newDevice != null && NetHelper.CheckIP(newDevice.IP) && oldDevice.IP != newDevice.IP)
            {
                // The new device is connected only from the disconnect callback, which runs
                // whether or not the old IP was registered.
                DisConnect(oldDevice, (result) =>
                {
                    Connect(newDevice, (result2) =>
                    {
                        // Once connected, the handler stored at the new IP is pointed at newDevice
                        // under the lock.
                        lock (ServerHandlerLock)
                        {
                            if (LEDManagerDic.ContainsKey(newDevice.IP))
                            {
                                LEDManagerDic[newDevice.IP].CurrentLED = newDevice;
                            }
                        }
                    });
                });
            }
            else
            {
                // With the same IP, or an invalid one, nothing reconnects. The running handler at
                // newDevice.IP simply takes the new LED object, so an edit that keeps the address
                // applies without restarting the keep-alive.
                lock (ServerHandlerLock)
                {
                    if (LEDManagerDic.ContainsKey(newDevice.IP))
                    {
                        LEDManagerDic[newDevice.IP].CurrentLED = newDevice;
                    }
                }
            }
        }

        /// <summary>
        /// 删除设备
        /// </summary>
        /// <param name="device"></param>
        public void DeleteDevice(LED device)
        {
            if (device != null)
            {
                // No callback is passed, so an IP with no handler is ignored.
                DisConnect(device);
            }
        }

        #region private

        /// <summary>
        /// 连接
        /// </summary>
        /// <param name="led"></param>
        /// <param name="resultAction"></param>
        private void Connect(BaseObject led, Action<bool> resultAction = null)
        {
            LEDHandler m_LEDHandler = null;

            var mjObject = led as LED;

            // Every LED gets a handler; there is no choice by brand here.
            m_LEDHandler = new LEDHandler(mjObject);

            // Removing the forwarder before adding it keeps it attached only once.
            m_LEDHandler.LEDState -= new LEDStatetHandler(m_LEDHandler_LEDState);
            m_LEDHandler.LEDState += new LEDStatetHandler(m_LEDHandler_LEDState);

            lock (ServerHandlerLock)
            {
                // Replace rather than Add, because Dictionary.Add throws on a duplicate key. The
                // previous handler's keep-alive is stopped before it is dropped.
                if (LEDManagerDic.ContainsKey(mjObject.IP))
                {
                    LEDManagerDic[mjObject.IP].DisConnect();
                    LEDManagerDic.Remove(mjObject.IP);
                }
                // Registered before the keep-alive starts, so the entry already exists when the
                // handler begins its work.
                LEDManagerDic.Add(mjObject.IP, m_LEDHandler);
            }
            m_LEDHandler.StartKeepAliveTime();
            // resultAction always receives true; the outcome of the connection itself is not
            // awaited here.
            if (resultAction != null)
            {
                resultAction(true);
            }
        }

        /// <summary>
        /// 断开
        /// </summary>
        /// <param name="mjObject"></param>
        /// <param name="resultAction"></param>
        private void DisConnect(LED mjObject, Action<bool> resultAction = null)
        {
            LEDHandler m_LEDHandler = null;
            // If the IP is not registered, nothing is removed and resultAction is called with false.
            if (mjObject != null && LEDManagerDic.TryGetValue(mjObject.IP, out m_LEDHandler))
            {
                // The handler is stopped outside the lock, and then its entry is removed under it.
                m_LEDHandler.DisConnect();
                lock (ServerHandlerLock)
                {
                    LEDManagerDic.Remove(mjObject.IP);
                }
                if (resultAction != null)
                {
                    resultAction(true);
                }
            }
            else if (resultAction != null)
            {
                resultAction(false);
            }
        }

        /// <summary>
        /// LED屏状态
        /// </summary>
        /// <param name="e"></param>
        private void m_LEDHandler_LEDState(LEDEventArgs e)
        {
            // Passes a handler's state event on to LEDState subscribers.
            OnLEDState(e);
        }
        #endregion

        #region 声明事件
        /// <summary>
        /// Backing delegate for LEDState; it is null while nobody is subscribed.
        /// </summary>
        LEDStatetHandler m_LEDState;
        public event LEDStatetHandler LEDState
        {
            add
            {
                // Lock-free subscribe: the combined list is stored only if the field still holds
                // the list just read, otherwise the loop retries from the newer list that
                // CompareExchange returned.
                LEDStatetHandler eh = m_LEDState;
                LEDStatetHandler eh2;
                do
                {
                    eh2 = eh;
                    LEDStatetHandler eh3 = (LEDStatetHandler)Delegate.Combine(eh2, value);
                    eh = Interlocked.CompareExchange<LEDStatetHandler>(ref m_LEDState, eh3, eh2);
                }
                while (eh != eh2);
            }
            remove
            {
                // Uses the same retry loop with Delegate.Remove; removing a delegate that is not
                // subscribed changes nothing.
                LEDStatetHandler eh = m_LEDState;
                LEDStatetHandler eh2;
                do
                {
                    eh2 = eh;
                    LEDStatetHandler eh3 = (LEDStatetHandler)Delegate.Remove(eh2, value);
                    eh = Interlocked.CompareExchange<LEDStatetHandler>(ref m_LEDState, eh3, eh2);
                }
                while (eh != eh2);
            }
        }

        /// <summary>
        /// Raises LEDState and does nothing when there are no subscribers.
        /// </summary>
        public void OnLEDState(LEDEventArgs e)
        {
            if (m_LEDState != null)
            {
                m_LEDState(e);
            }
        }

        #endregion
    }
}
