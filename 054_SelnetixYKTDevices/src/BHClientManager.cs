/*
 * Accepts TCP connections from BH devices on the configured BH port, keeps one BHClientHandler per
 * connected client, and lets callers find a device's communication handler by serial number.
 * StartListen creates the listener and subscribes to its connect and disconnect events. Those
 * events add and remove entries in the shared concurrent dictionary under ClientHandlerLock. A
 * client counts as identified only once its handler has taken a model and serial from a device
 * message, so DeviceClientList and GetCommHandler pass over clients that have not reported one.
 * StartListen must run before StopListen.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using Selnetix.Communication.Sockets;
using Selnetix.Config;
using Selnetix.BM.Protocol;
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.YKT.Handler;

namespace Selnetix.YKT.Devices
{
    public class BHClientManager : IDeviceClientManager
    {
        /// <summary>
        /// Private, so the only instance comes from Single; the dictionary exists from
        /// construction, so listing or lookup before StartListen gives empty results.
        /// </summary>
        private BHClientManager()
        {
            this.BHClientDic = new ConcurrentDictionary<TcpClientBM, BHClientHandler>();
        }

        /// <summary>
        /// The instance is created on the first read of Single and reused on later reads.
        /// </summary>
        public static BHClientManager Single
        {
            get
            {
                if (m_Single == null)
                {
                    m_Single = new BHClientManager();
                }
                return m_Single;
            }
        }
        private static BHClientManager m_Single;
        public TcpClientManagerBM TcpClientManagerBM { get; private set; }
        public ConcurrentDictionary<TcpClientBM, BHClientHandler> BHClientDic { get; private set; }
        /// <summary>
        /// Taken by the connect and disconnect handlers so that the check-then-add and the remove
        /// do not interleave.
        /// </summary>
        public object ClientHandlerLock = new object();
        /// <summary>
        /// 获取连接列表
        /// </summary>
        public HashSet<BaseControllerParams> DeviceClientList
        {
            get
            {
                HashSet<BaseControllerParams> clientList = new HashSet<BaseControllerParams>();

                // Builds a new set on every read; each entry is a new BaseControllerParams, so
                // whether two entries collapse in the set depends on how that type defines
                // equality.
                foreach (KeyValuePair<TcpClientBM, BHClientHandler> keyPair in BHClientDic)
                {
                    // A client whose handler has not yet accepted a serial-number message still
                    // has null Model and SN and is left out.
                    if (!string.IsNullOrWhiteSpace(keyPair.Value.Model) && !string.IsNullOrWhiteSpace(keyPair.Value.SN))
                    {
                        BaseControllerParams newController = new BaseControllerParams();
                        newController.IP = keyPair.Key.IPAddress;
                        newController.Model = keyPair.Value.Model;
                        newController.SerialNumber = keyPair.Value.SN;
                        clientList.Add(newController);
                    }
                }

                return clientList;
            }
        }

        public int ListenPort
        {
            get
            {
                return SystemSettingConfig.Single.BHListenPort;
            }
        }

        public DeviceClientType ClientType
        {
            get
            {
                return DeviceClientType.BH;
            }
        }

        public void StartListen()
        {
            TcpClientManagerBM = new TcpClientManagerBM();
            this.TcpClientManagerBM.BHTcpClientConnected += new EventHandler<TcpClientConnectedEventArgsBM>(m_TcpClientManagerFC8800_BHTcpClientConnected);
            this.TcpClientManagerBM.BHTcpClientDisConnected += new EventHandler<TcpClientDisConnectedEventArgsBM>(m_TcpClientManagerFC8800_BHTcpClientDisConnected);

            string msg;
            // Binds on all interfaces; a failed bind is only logged, and the event handlers stay
            // attached to the non-listening manager.
            if (!this.TcpClientManagerBM.StartListen("0.0.0.0", SystemSettingConfig.Single.BHListenPort, out msg, 10))
            {
                Log.WriteLog("监听BH端口失败 原因：" + msg, LogLevel.Error);
            }
        }

        public void StopListen()
        {
            string msg;
            // Throws if StartListen was never called, since TcpClientManagerBM is only created
            // there.
            this.TcpClientManagerBM.StopListen(out msg);
            // Any non-blank message returned by the listener is treated as a failure and logged.
            if (!string.IsNullOrWhiteSpace(msg))
            {
                Log.WriteLog("停止监听BH端口失败 原因：" + msg, LogLevel.Error);
            }
        }

        private void m_TcpClientManagerFC8800_BHTcpClientConnected(object sender, TcpClientConnectedEventArgsBM e)
        {
            lock (ClientHandlerLock)
            {
                // Checking under the lock means a repeated connect event for the same client keeps
                // its existing handler instead of creating a second one that would also subscribe
                // to that client's messages.
                if (!BHClientDic.ContainsKey(e.TcpClientBM))
                {
                    BHClientHandler newClientHandler = new BHClientHandler(e.TcpClientBM);
                    this.BHClientDic.TryAdd(e.TcpClientBM, newClientHandler);
                }
            }
        }

        private void m_TcpClientManagerFC8800_BHTcpClientDisConnected(object sender, TcpClientDisConnectedEventArgsBM e)
        {
            lock (ClientHandlerLock)
            {
                BHClientHandler outClientHandler;
                // The removed handler is discarded here with no further cleanup.
                this.BHClientDic.TryRemove(e.TcpClientBM, out outClientHandler);
            }
        }

        public ServerComHandlerBM GetCommHandler(string sn)
        {

            // A blank serial skips the search and returns null.
            if (!string.IsNullOrWhiteSpace(sn))
            {
                // This locks the dictionary object, not ClientHandlerLock, so it does not wait for
                // connect or disconnect handling; enumerating a ConcurrentDictionary tolerates
                // changes made during the loop.
                lock (BHClientDic)
                {
                    foreach (KeyValuePair<TcpClientBM, BHClientHandler> keyPair in this.BHClientDic)
                    {
                        // Compares against the last 8 characters that BHClientHandler kept from
                        // the 16-character head SN. The first matching client wins, so if two
                        // connections report the same serial, enumeration order decides which one
                        // is returned.
                        if (keyPair.Value.SN == sn)
                        {
                            return keyPair.Value.ComHandler;
                        }
                    }
                }
            }
            return null;
        }
    }
}
