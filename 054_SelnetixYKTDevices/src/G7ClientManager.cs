/*
 * Does for G7 devices what the BH manager does for BH devices. It listens on the configured G7
 * port and keeps one G7ClientHandler per connected S7 TCP client in a concurrent dictionary,
 * updated by connect and disconnect events. Callers find a client's communication handler by IP
 * address. Unlike BH clients, G7 clients are listed as soon as they connect, with model "G7" and
 * an empty serial number. StartListen must run before StopListen, which uses the listener
 * StartListen creates.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using Selnetix.Communication.Sockets;
using Selnetix.Config;
using Selnetix.S7.Protocol;
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.YKT.Handler;

namespace Selnetix.YKT.Devices
{
    public class G7ClientManager : IDeviceClientManager
    {
        /// <summary>
        /// Private; Single creates the one instance on its first read.
        /// </summary>
        private G7ClientManager()
        {
            this.G7ClientDic = new ConcurrentDictionary<TcpClient_S7, G7ClientHandler>();
        }

        public static G7ClientManager Single
        {
            get
            {
                if (m_Single == null)
                {
                    m_Single = new G7ClientManager();
                }
                return m_Single;
            }
        }
        private static G7ClientManager m_Single;
        public TcpClientManagerG7 TcpClientManagerG7 { get; private set; }
        public ConcurrentDictionary<TcpClient_S7, G7ClientHandler> G7ClientDic { get; private set; }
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

                // Every connected client is listed with no identification step. All entries share
                // the model "G7" and a blank serial, so only the IP tells them apart.
                foreach (KeyValuePair<TcpClient_S7, G7ClientHandler> keyPair in G7ClientDic)
                {
                    BaseControllerParams newController = new BaseControllerParams();
                    newController.IP = keyPair.Key.IPAddress;
                    newController.Model = "G7";
                    newController.SerialNumber = "";
                    clientList.Add(newController);
                }

                return clientList;
            }
        }

        public int ListenPort
        {
            get
            {
                return SystemSettingConfig.Single.G7ListenPort;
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
            TcpClientManagerG7 = new TcpClientManagerG7();
            this.TcpClientManagerG7.G7TcpClientConnected += new EventHandler<TcpClientConnectedEventArgs>(m_TcpClientManagerG7_TcpClientConnected);
            this.TcpClientManagerG7.G7TcpClientDisConnected += new EventHandler<TcpClientDisConnectedEventArgs>(m_TcpClientManagerG7_TcpClientDisConnected);

            string msg;
            // Binds on all interfaces; a failed bind is only logged, and the event handlers stay
            // attached.
            if (!this.TcpClientManagerG7.StartListen("0.0.0.0", SystemSettingConfig.Single.G7ListenPort, out msg, 10))
            {
                Log.WriteLog("监听BH端口失败 原因：" + msg, LogLevel.Error);
            }
        }

        public void StopListen()
        {
            string msg;
            this.TcpClientManagerG7.StopListen(out msg);
            // Any non-blank message from the listener is treated as a failure and logged.
            if (!string.IsNullOrWhiteSpace(msg))
            {
                Log.WriteLog("停止监听BH端口失败 原因：" + msg, LogLevel.Error);
            }
        }

        private void m_TcpClientManagerG7_TcpClientConnected(object sender, TcpClientConnectedEventArgs e)
        {
            lock (ClientHandlerLock)
            {
                // Checking under the lock means a repeated connect event for the same client keeps
                // its existing handler.
                if (!G7ClientDic.ContainsKey(e.TcpClient_S7))
                {
                    G7ClientHandler newClientHandler = new G7ClientHandler(e.TcpClient_S7);
                    this.G7ClientDic.TryAdd(e.TcpClient_S7, newClientHandler);
                }
            }
        }

        private void m_TcpClientManagerG7_TcpClientDisConnected(object sender, TcpClientDisConnectedEventArgs e)
        {
            lock (ClientHandlerLock)
            {
                G7ClientHandler outClientHandler;
                // The removed handler is discarded here with no further cleanup.
                this.G7ClientDic.TryRemove(e.TcpClient_S7, out outClientHandler);
            }
        }


        public ServerComHandlerS7 GetCommHandler(string ip)
        {
            if (!string.IsNullOrWhiteSpace(ip))
            {
                // Locks the dictionary object rather than ClientHandlerLock; enumerating a
                // ConcurrentDictionary tolerates concurrent adds and removes. A blank IP returns
                // null before this point.
                lock (G7ClientDic)
                {
                    foreach (KeyValuePair<TcpClient_S7, G7ClientHandler> keyPair in this.G7ClientDic)
                    {
                        // Matches on the IP string of the handler's own TCP client. The first
                        // match is returned, so with two connections from one IP the enumeration
                        // order decides.
                        if (keyPair.Value.ComHandler != null && keyPair.Value.ComHandler.TcpClient.IPAddress == ip)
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
