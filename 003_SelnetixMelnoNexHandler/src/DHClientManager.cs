/*
 * Keeps one DHClientHandler per open DHCommunication and relays device events to
 * DHNotificationManager. The ClientCommunicationOpened and ClientCommunicaitionClosed overrides
 * add and remove the entries. The constructor subscribes to DeviceServerManager for swipe states,
 * connects and disconnects. Only devices whose type derives from MJNetDevice are passed on.
 */
using Selnetix.Comm;
using Selnetix.Communication;
using Selnetix.Config;
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;
using Selnetix.YKT.DBManager;
using Selnetix.YKT.Devices;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Collections.Concurrent;
using Selnetix.MelnoNex.Protocol;
using Selnetix.MelnoNex.Cmd;

namespace Selnetix.MelnoNex.Handler
{
    public class DHClientManager : ClientManager
    {
        private ConcurrentDictionary<DHCommunication, DHClientHandler> m_DHClientHandlerDic;

        /// <summary>
        /// Created on the first read of Single, which also subscribes to the device events; later
        /// reads reuse it.
        /// </summary>
        private static DHClientManager m_Single;
        private DeviceServerManager DevServerManager;

        public static DHClientManager Single
        {
            get
            {
                if (m_Single == null)
                {
                    m_Single = new DHClientManager();
                }
                return m_Single;
            }
        }

        private DHClientManager()
        {
            m_DHClientHandlerDic = new ConcurrentDictionary<DHCommunication, DHClientHandler>();
            DevServerManager = DeviceServerManager.Single;
            DevServerManager.ActualTimeState += DevServerManager_ActualTimeState;
            DevServerManager.DeviceConnect += DevServerManager_DeviceState;
            // Connect and disconnect share one handler, which reports the handler's current State
            // rather than which event fired.
            DevServerManager.DeviceDisConnect += DevServerManager_DeviceState;
        }

        

        #region//System.Communicaotr 回调事件两侧的方法

        protected override void ClientCommunicationOpened(DHCommunication communicator)
        {


            if (communicator != null)
            {
                // Checking first avoids building a second handler for a known communicator. TryAdd
                // alone would reject the duplicate, but only after the new handler had already
                // subscribed to Closed.
                if (!m_DHClientHandlerDic.ContainsKey(communicator))
                {
                    DHClientHandler maxClientHandler = new DHClientHandler(communicator);
                    m_DHClientHandlerDic.TryAdd(communicator, maxClientHandler);
                }
            }
        }

        protected override void ClientCommunicaitionClosed(DHCommunication communicator)
        {
            if (communicator != null)
            {
                DHClientHandler clientHandler;
                // Removing a communicator that is not in the map does nothing.
                m_DHClientHandlerDic.TryRemove(communicator, out clientHandler);
            }
        }


        /// <summary>
        /// Hands every connected handler, together with finalAction, to
        /// CommFunction.AsynForeachList; the Action passed to selectClientHandlerAction is its way
        /// to move on. With a null selectClientHandlerAction nothing runs, not even finalAction.
        /// </summary>
        public void ForeachMAXInfoClientHandler(Action<DHClientHandler, Action> selectClientHandlerAction, Action finalAction)
        {
            if (selectClientHandlerAction != null)
            {
                List<DHClientHandler> clientHandlerList;
                lock (m_DHClientHandlerDic)
                {
                    // The handlers are copied under the lock, so the asynchronous walk sees a
                    // fixed set even if connections open or close in the meantime.
                    clientHandlerList = (from keyValuePair in m_DHClientHandlerDic select keyValuePair.Value).ToList();
                }

                CommFunction.AsynForeachList<DHClientHandler>(clientHandlerList, selectClientHandlerAction, finalAction);
            }
        }

          //设备实时刷卡状态
        private void DevServerManager_ActualTimeState(SwingCardEventArgs e)
        {
            // Only MJNetDevice-derived devices produce notices. Events from other device types are
            // ignored.
            if (BaseObject.IsSubclassOf(e.ServerHandler.Device.ObjectType, ObjectType.MJNetDevice))
            {
                DHNotificationManager.SingleInstance.NotifyActualTimeState(e.ServerHandler.Device, e.ActualTimeState.DoorGuid, e.ActualTimeState);
            }
        }

        private void DevServerManager_DeviceState(DeviceEventArgs e)
        {
            if (BaseObject.IsSubclassOf(e.ServerHandler.Device.ObjectType, ObjectType.MJNetDevice))
            {
                // Forwards the device's connection state; DHNotificationManager turns it into one
                // notice per door.
                DHNotificationManager.SingleInstance.NotifyActualTimeState(e.ServerHandler.Device, e.ServerHandler.State);
            }
        }


        private void DevServerManager_DoorState(DeviceEventArgs e)
        {
            if (BaseObject.IsSubclassOf(e.ServerHandler.Device.ObjectType, ObjectType.MJNetDevice))
            {
                // Same filter as the handler above, but reports ServerHandler.StateInfo.State
                // instead of ServerHandler.State.
                DHNotificationManager.SingleInstance.NotifyActualTimeState(e.ServerHandler.Device, e.ServerHandler.StateInfo.State);
            }
        }


        #endregion
    }
}
