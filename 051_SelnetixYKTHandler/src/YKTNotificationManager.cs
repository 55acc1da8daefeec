/*
 * Turns server-side events into notification message bags and broadcasts them to every connected
 * client through YKTClientManager. Each method builds a YKTMessageBag with a client message ID,
 * marks it IsNotifyMsg and appends a payload whose order the receiver reads by index. The add,
 * delete, modify and move notices first update DeviceTree and PersonnelTree, so the server's own
 * trees change before clients are told. The remaining notices only broadcast, and some of them
 * skip a null subject while others send without any check.
 */
using Selnetix.DataStructure;
using Selnetix.YKT.Devices;
using System;

namespace Selnetix.YKT.Handler
{
    /// <summary>
    /// 维护系统与客户端的通知
    /// </summary>
    public class YKTNotificationManager
    {
        /// <summary>
        /// 单件实例
        /// </summary>
        private static YKTNotificationManager s_maxInfoNotificationManager;

        /// <summary>
        ///  单件实例
        /// </summary>
        public static YKTNotificationManager SingleInstance
        {
            get
            {
                // Created on the first read of SingleInstance and reused afterwards.
                if (s_maxInfoNotificationManager == null)
                {
                    s_maxInfoNotificationManager = new YKTNotificationManager();
                }
                return s_maxInfoNotificationManager;
            }
        }


        /// <summary>
        /// 当对象新添加时通知所有客户端
        /// </summary>
        /// <param name="parentObj"></param>
        /// <param name="newObj"></param>
        public void NotifyAdded(BaseObject parentObj, BaseObject newObj)
        {
            // A null new object sends nothing and leaves the trees untouched. A null parent is
            // still added to the payload.
            if (newObj != null)
            {
                YKT.Protocol.YKTMessageBag notifyMsg = new Protocol.YKTMessageBag((int)YKT.Comm.YKTMessageBagID_Client.AllNewly);
                notifyMsg.IsNotifyMsg = true;
                // Payload order is new object at index 0 and parent at index 1, the reverse of the
                // parameter order.
                notifyMsg.MessageData.Add(newObj);
                notifyMsg.MessageData.Add(parentObj);
                // Both trees are updated before the broadcast, so the server's view already holds
                // the new node when clients receive the message.
                DeviceTree.Single.AddNotifyHandler(newObj, parentObj);
                PersonnelTree.Single.AddNotifyHandler(newObj, parentObj);
                YKTClientManager.Single.SendMessageToClients(notifyMsg);
            }
        }

        /// <summary>
        /// 当对象被删除时通知所有客户端
        /// </summary>
        /// <param name="identityGuid"></param>
        public void NotifyDeleted(IdentityGUID identityGuid)
        {
            // An empty identity is ignored, with no tree change and no message.
            if (!identityGuid.IsEmpty)
            {
                YKT.Protocol.YKTMessageBag notifyMsg = new Protocol.YKTMessageBag((int)YKT.Comm.YKTMessageBagID_Client.AllDeleted);
                notifyMsg.IsNotifyMsg = true;
                // The payload carries only the identity; receivers must find the object by it.
                notifyMsg.MessageData.Add(identityGuid);
                DeviceTree.Single.RemoveNotifyHandler(identityGuid);
                PersonnelTree.Single.RemoveNotifyHandler(identityGuid);
                YKTClientManager.Single.SendMessageToClients(notifyMsg);
            }
        }

        /// <summary>
        /// 当对象被修改时通知所有客户端
        /// </summary>
        /// <param name="oldObj"></param>
        /// <param name="newObj"></param>
        public void NotifyModified(BaseObject oldObj, BaseObject newObj)
        {
            // Only the new object is checked; a null old object is still sent at index 0.
            if (newObj != null)
            {
                YKT.Protocol.YKTMessageBag notifyMsg = new Protocol.YKTMessageBag((int)YKT.Comm.YKTMessageBagID_Client.AllModified);
                notifyMsg.IsNotifyMsg = true;
                // Old object at index 0, new at index 1, matching the parameter order.
                notifyMsg.MessageData.Add(oldObj);
                notifyMsg.MessageData.Add(newObj);
                DeviceTree.Single.ChangedNotifyHandler(oldObj, newObj);
                PersonnelTree.Single.ChangedNotifyHandler(oldObj, newObj);
                YKTClientManager.Single.SendMessageToClients(notifyMsg);
            }
        }

        /// <summary>
        /// 当设备通讯状态改变时通知客户端
        /// </summary>
        /// <param name="mjNetDevice"></param>
        /// <param name="state"></param>
        public void NotifyDeviceState(BaseObject mjNetDevice, DeviceState state)
        {
            // Device state notices only broadcast and do not touch the trees.
            if (mjNetDevice != null)
            {
                YKT.Protocol.YKTMessageBag notifyMsg = new Protocol.YKTMessageBag((int)YKT.Comm.YKTMessageBagID_Client.DeviceState);
                notifyMsg.IsNotifyMsg = true;
                notifyMsg.MessageData.Add(mjNetDevice);
                notifyMsg.MessageData.Add(state);
                YKTClientManager.Single.SendMessageToClients(notifyMsg);
            }
        }

        /// <summary>
        /// 当门的授权状态改变时通知客户端
        /// </summary>
        /// <param name="mjNetDevice"></param>
        /// <param name="stateInfo"></param>
        public void NotifyDoorState(BaseObject mjNetDevice, DeviceStateInfo stateInfo)
        {
            if (mjNetDevice != null)
            {
                YKT.Protocol.YKTMessageBag notifyMsg = new Protocol.YKTMessageBag((int)YKT.Comm.YKTMessageBagID_Client.DoorState);
                notifyMsg.IsNotifyMsg = true;
                // Payload is the device at index 0 and the state info at index 1.
                notifyMsg.MessageData.Add(mjNetDevice);
                notifyMsg.MessageData.Add(stateInfo);
                YKTClientManager.Single.SendMessageToClients(notifyMsg);
            }
        }

        /// <summary>
        /// 通知添加实时进出状态
        /// </summary>
        /// <param name="mjNetDevice"></param>
        /// <param name="doorGuid"></param>
        /// <param name="swingCardInfo"></param>
        public void NotifyActualTimeState(BaseObject mjNetDevice, IdentityGUID doorGuid, SwingCardInfo swingCardInfo)
        {
            if (mjNetDevice != null)
            {
                // Payload order is device, swipe info, door identity, which differs from the
                // parameter order (door identity comes second there).
                YKT.Protocol.YKTMessageBag notifyMsg = new Protocol.YKTMessageBag((int)YKT.Comm.YKTMessageBagID_Client.ActualTimeState);
                notifyMsg.IsNotifyMsg = true;
                notifyMsg.MessageData.Add(mjNetDevice);
                notifyMsg.MessageData.Add(swingCardInfo);
                notifyMsg.MessageData.Add(doorGuid);
                YKTClientManager.Single.SendMessageToClients(notifyMsg);
            }
        }

        /// <summary>
        /// 当视频在线状态改变时通知客户端
        /// </summary>
        /// <param name="videoDevice"></param>
        /// <param name="stateInfo"></param>
        public void NotifyIPCState(BaseObject videoDevice, VideoStateInfo stateInfo)
        {
            // A null video device sends nothing.
            if (videoDevice != null)
            {
                YKT.Protocol.YKTMessageBag notifyMsg = new Protocol.YKTMessageBag((int)YKT.Comm.YKTMessageBagID_Client.IPCState);
                notifyMsg.IsNotifyMsg = true;
                notifyMsg.MessageData.Add(videoDevice);
                notifyMsg.MessageData.Add(stateInfo);
                YKTClientManager.Single.SendMessageToClients(notifyMsg);
            }
        }


        /// <summary>
        /// 通知客户端保存照片
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="dirname"></param>
        public void NotifyCapture(string fileName, string dirname)
        {
            // No null check: the names are sent even if null or empty. File name is at index 0 and
            // directory name at index 1.
            YKT.Protocol.YKTMessageBag notifyMsg = new Protocol.YKTMessageBag((int)YKT.Comm.YKTMessageBagID_Client.CaptureNotifyMsg);
            notifyMsg.MessageData.Add(fileName);
            notifyMsg.MessageData.Add(dirname);
            notifyMsg.IsNotifyMsg = true;
            YKTClientManager.Single.SendMessageToClients(notifyMsg);
        }

        /// <summary>
        /// 移动节点
        /// </summary>
        /// <param name="sourceObject"></param>
        /// <param name="targetObject"></param>
        /// <param name="sourceType"></param>
        public void NotifyMoveObject(BaseObject sourceObject, BaseObject targetObject, ObjectType sourceType)
        {
            // No null check. The trees apply the move before clients are told, with payload order
            // source, target, source type.
            YKT.Protocol.YKTMessageBag notifyMsg = new Protocol.YKTMessageBag((int)YKT.Comm.YKTMessageBagID_Client.AllMove);
            notifyMsg.MessageData.Add(sourceObject);
            notifyMsg.MessageData.Add(targetObject);
            notifyMsg.MessageData.Add(sourceType);
            notifyMsg.IsNotifyMsg = true;
            DeviceTree.Single.MoveNotifyHandler(sourceObject, targetObject, sourceType);
            PersonnelTree.Single.MoveNotifyHandler(sourceObject, targetObject, sourceType);
            YKTClientManager.Single.SendMessageToClients(notifyMsg);
        }


        /// <summary>
        /// 当指示灯状态改变时通知客户端
        /// </summary>
        /// <param name="ledDevice"></param>
        /// <param name="state"></param>
        public void NotifyLEDState(BaseObject ledDevice, DeviceState state)
        {
            // LED state uses the same two-item payload as the device state notice: object first,
            // then state.
            if (ledDevice != null)
            {
                YKT.Protocol.YKTMessageBag notifyMsg = new Protocol.YKTMessageBag((int)YKT.Comm.YKTMessageBagID_Client.LEDState);
                notifyMsg.IsNotifyMsg = true;
                notifyMsg.MessageData.Add(ledDevice);
                notifyMsg.MessageData.Add(state);
                YKTClientManager.Single.SendMessageToClients(notifyMsg);
            }
        }

        /// <summary>
        /// 当人脸事件报过来时通知
        /// </summary>
        /// <param name="m_FaceDetectionInfo"></param>
        public void NotifyFaceDetectionState(FaceDetectionInfo m_FaceDetectionInfo)
        {
            // A null detection info sends nothing; otherwise it is the only payload item.
            if (m_FaceDetectionInfo != null)
            {
                YKT.Protocol.YKTMessageBag notifyMsg = new Protocol.YKTMessageBag((int)YKT.Comm.YKTMessageBagID_Client.FaceDetectionMsg);
                notifyMsg.IsNotifyMsg = true;
                notifyMsg.MessageData.Add(m_FaceDetectionInfo);
                YKTClientManager.Single.SendMessageToClients(notifyMsg);
            }
        }

        /// <summary>
        /// 当前人员扩展表改变发送消息通知
        /// </summary>
        public void NotifyPersonnelExData()
        {
            // Sent with an empty payload; the message ID alone is the signal.
            YKT.Protocol.YKTMessageBag notifyMsg = new Protocol.YKTMessageBag((int)YKT.Comm.YKTMessageBagID_Client.PersonnelExDate);
            notifyMsg.IsNotifyMsg = true;
            YKTClientManager.Single.SendMessageToClients(notifyMsg);
        }


        /// <summary>
        /// 读卡报文通知
        /// </summary>
        /// <param name="e"></param>
        public void NotifyReadCard(ReadCardEventArgs e)
        {
            // The event argument is read directly, so it must not be null; only the card number is
            // sent.
            YKT.Protocol.YKTMessageBag notifyMsg = new Protocol.YKTMessageBag((int)YKT.Comm.YKTMessageBagID_Client.ReadCard);
            notifyMsg.IsNotifyMsg = true;
            notifyMsg.MessageData.Add(e.CardNo);
            YKTClientManager.Single.SendMessageToClients(notifyMsg);
        }

        /// <summary>
        /// 监门控报文上传
        /// </summary>
        /// <param name="devIdentity"></param>
        /// <param name="doorGuid"></param>
        /// <param name="swingCardInfo"></param>
        public void NotifyMonitorState(IdentityGUID devIdentity, IdentityGUID doorGuid, SwingCardInfo swingCardInfo)
        {
            // The payload carries only the swipe info at index 0; the two identity parameters are
            // not included.
            YKT.Protocol.YKTMessageBag notifyMsg = new Protocol.YKTMessageBag((int)YKT.Comm.YKTMessageBagID_Client.DoorMonitorState);
            notifyMsg.IsNotifyMsg = true;
            notifyMsg.MessageData.Add(swingCardInfo);
            YKTClientManager.Single.SendMessageToClients(notifyMsg);
        }

        /// <summary>
        /// 门状态上传
        /// </summary>
        /// <param name="identityGUID"></param>
        /// <param name="stateInfo"></param>
        public void NotifyDoorStateSDK(IdentityGUID identityGUID, DeviceStateInfo stateInfo)
        {
            // No null check: the identity goes at index 0 and the state info at index 1, even when
            // the state info is null.
            YKT.Protocol.YKTMessageBag notifyMsg = new Protocol.YKTMessageBag((int)YKT.Comm.YKTMessageBagID_Client.DoorStateSDK);
            notifyMsg.IsNotifyMsg = true;
            notifyMsg.MessageData.Add(identityGUID);
            notifyMsg.MessageData.Add(stateInfo);
            YKTClientManager.Single.SendMessageToClients(notifyMsg);
        }

    }
}
