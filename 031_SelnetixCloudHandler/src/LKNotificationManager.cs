/*
 * Builds real-time notification messages and pushes them out through
 * LKClientManager.Single.SendMessageToClients. Each public method wraps its arguments in a
 * CloudMessageBag under a fixed message ID, sets IsNotifyMsg, and adds the arguments to
 * MessageData in a set order. Most methods skip sending when their main argument is null or empty.
 * The class is reached through the lazily created SingleInstance property, and it holds no other
 * state.
 */
using System;
using Selnetix.Cloud.Comm;
using Selnetix.Cloud.Protocol;
using Selnetix.DataStructure;

namespace Selnetix.Cloud.Handler
{
    /// <summary>
    /// 通知管理类
    /// </summary>
    public class LKNotificationManager
    {
        /// <summary>
        /// Backing field for SingleInstance; it stays null until the getter first runs.
        /// </summary>
        static LKNotificationManager s_maxInfoNotificationManager;

        public static LKNotificationManager SingleInstance
        {
            get
            {
                // The instance is created on first read, and every later read returns that same
                // object.
                if (s_maxInfoNotificationManager == null)
                {
                    s_maxInfoNotificationManager = new LKNotificationManager();
                }

                return s_maxInfoNotificationManager;
            }
        }

        /// <summary>
        /// 实时添加对象通知
        /// </summary>
        public void NotifyAdded(IdentityGUID parentIdentity, BaseObject newObj)
        {
            if (newObj != null)
            {
                var notifyMsg = new CloudMessageBag(CloudMessageID.Cloud_0x0000F001);
                notifyMsg.IsNotifyMsg = true;
                // The new object goes in at index 0 and the parent identity at index 1, so anyone
                // reading MessageData sees the child before its container.
                notifyMsg.MessageData.Add(newObj);
                notifyMsg.MessageData.Add(parentIdentity);

                LKClientManager.Single.SendMessageToClients(notifyMsg);
            }
        }

        /// <summary>
        /// 实时删除对象
        /// </summary>
        public void NotifyDeleted(IdentityGUID identityGuid)
        {
            // An empty identity sends nothing.
            if (!identityGuid.IsEmpty)
            {
                var notifyMsg = new CloudMessageBag(CloudMessageID.Cloud_0x0000F002);
                notifyMsg.IsNotifyMsg = true;

                notifyMsg.MessageData.Add(identityGuid);

                LKClientManager.Single.SendMessageToClients(notifyMsg);
            }
        }

        /// <summary>
        /// 实时更新对象
        /// </summary>
        public void NotifyModified(BaseObject oldObj, BaseObject newObj)
        {
            // Only newObj is checked; oldObj may be null and is still added at index 0, ahead of
            // newObj.
            if (newObj != null)
            {
                var notifyMsg = new CloudMessageBag(CloudMessageID.Cloud_0x0000F003);
                notifyMsg.IsNotifyMsg = true;

                notifyMsg.MessageData.Add(oldObj);
                notifyMsg.MessageData.Add(newObj);

                LKClientManager.Single.SendMessageToClients(notifyMsg);
            }
        }

        /// <summary>
        /// 实时设备通讯状态
        /// </summary>
        public void NotifyDeviceState(BaseObject mjNetDevice, DeviceState state)
        {
            if (mjNetDevice != null)
            {
                var notifyMsg = new CloudMessageBag(CloudMessageID.Cloud_0x0000F004);
                notifyMsg.IsNotifyMsg = true;

                notifyMsg.MessageData.Add(mjNetDevice);
                // The state value follows the device object, at index 1.
                notifyMsg.MessageData.Add(state);

                LKClientManager.Single.SendMessageToClients(notifyMsg);
            }
        }

        /// <summary>
        /// 实时门工作状态
        /// </summary>
        public void NotifyDoorState(BaseObject mjNetDevice, DeviceStateInfo stateInfo)
        {
            if (mjNetDevice != null)
            {
                var notifyMsg = new CloudMessageBag(CloudMessageID.Cloud_0x0000F005);
                notifyMsg.IsNotifyMsg = true;

                notifyMsg.MessageData.Add(mjNetDevice);
                notifyMsg.MessageData.Add(stateInfo);

                LKClientManager.Single.SendMessageToClients(notifyMsg);
            }
        }

        /// <summary>
        /// 实时的门禁卡刷卡信息
        /// </summary>
        public void NotifyActualTimeState(System.Collections.Generic.List<SwingCardInfo> swingCardInfoList)
        {
            // A null or empty list is dropped, so no message ever carries zero swipe records.
            if (swingCardInfoList != null && swingCardInfoList.Count > 0)
            {
                var notifyMsg = new CloudMessageBag(CloudMessageID.Cloud_0x0000F006);
                notifyMsg.IsNotifyMsg = true;

                notifyMsg.MessageData.Add(swingCardInfoList);

                // This is the only method here that passes a login-type set, and the set holds
                // just CloudLoginType.LK; the other methods call the overload without such a
                // filter.
                LKClientManager.Single.SendMessageToClients(notifyMsg, new System.Collections.Generic.HashSet<CloudLoginType>() { CloudLoginType.LK });

            }
        }

        /// <summary>
        /// 通知绑定
        /// </summary>
        public void NotifyBindService(BaseObject sourceObject, BaseObject targetObject)
        {
            // This uses the same message ID as NotifyDoorState, with the source object at index 0
            // and the target at index 1. Neither argument is checked, so the message is sent even
            // when one is null.
            CloudMessageBag notifyMessageBag = new CloudMessageBag(CloudMessageID.Cloud_0x0000F005);

            notifyMessageBag.MessageData.Add(sourceObject);
            notifyMessageBag.MessageData.Add(targetObject);
            notifyMessageBag.IsNotifyMsg = true;
            LKClientManager.Single.SendMessageToClients(notifyMessageBag);
        }
    }
}
