/*
 * Builds notification message bags for object, device, door, camera, swipe-card, capture and move
 * events, and hands each one to the YKTServiceManager singleton for sending to clients. Every
 * method creates a new bag with its own fixed message ID, marks it with IsNotifyMsg and appends
 * its arguments to MessageData in a fixed order, so the position of each item is part of the
 * message format. Most methods send nothing when their key argument is null or empty, but the
 * capture and move notices send unconditionally. Only the swipe-card notice passes a login-type
 * filter.
 */
using Selnetix.Cloud.Comm;
using Selnetix.Cloud.Protocol;
using Selnetix.DataStructure;
using System;
using System.Collections.Generic;

namespace Selnetix.Cloud.Handler
{
    /// <summary>
    /// 消息通知管理器
    /// </summary>
    public class YKTNotificationManager
    {
        /// <summary>
        /// The instance is created on the first read of SingleInstance. It holds no other state, so
        /// each call builds a fresh bag.
        /// </summary>
        private static YKTNotificationManager s_maxInfoNotificationManager;
        public static YKTNotificationManager SingleInstance
        {
            get
            {
                if (s_maxInfoNotificationManager == null)
                {
                    s_maxInfoNotificationManager = new YKTNotificationManager();
                }
                return s_maxInfoNotificationManager;
            }
        }

        /// <summary>
        /// 向所有UI通知客户端信息新增
        /// </summary>
        /// <param name="parentObj"></param>
        /// <param name="newObj"></param>
        public void NotifyAdded(BaseObject parentObj, BaseObject newObj)
        {
            // Only newObj is checked; parentObj may be null and is still added as the second item.
            if (newObj != null)
            {
                CloudMessageBag messageBag = new CloudMessageBag(CloudMessageID.Cloud_0x0000F001);
                messageBag.IsNotifyMsg = true;
                messageBag.MessageData.Add(newObj);
                messageBag.MessageData.Add(parentObj);

                YKTServiceManager.Single.SendMessageToClients(messageBag);
            }
        }

        /// <summary>
        /// 向所有UI通知信息删除
        /// </summary>
        /// <param name="identityGuid"></param>
        public void NotifyDeleted(IdentityGUID identityGuid)
        {
            // An empty identity sends nothing. Otherwise the identity is the only payload item.
            if (!identityGuid.IsEmpty)
            {
                CloudMessageBag messageBag = new CloudMessageBag(CloudMessageID.Cloud_0x0000F002);
                messageBag.IsNotifyMsg = true;
                messageBag.MessageData.Add(identityGuid);

                YKTServiceManager.Single.SendMessageToClients(messageBag);
            }
        }

        /// <summary>
        /// 向所有UI通知客户端信息改变
        /// </summary>
        /// <param name="oldObj"></param>
        /// <param name="newObj"></param>
        public void NotifyModified(BaseObject oldObj, BaseObject newObj)
        {
            // The item order differs from NotifyAdded: the old object comes first and the new one
            // second. oldObj is not checked and may be sent as null.
            if (newObj != null)
            {
                CloudMessageBag messageBag = new CloudMessageBag(CloudMessageID.Cloud_0x0000F003);
                messageBag.IsNotifyMsg = true;
                messageBag.MessageData.Add(oldObj);
                messageBag.MessageData.Add(newObj);

                YKTServiceManager.Single.SendMessageToClients(messageBag);
            }
        }

        /// <summary>
        /// 向所有UI通知厂家设备状态信息
        /// </summary>
        /// <param name="mjNetDevice"></param>
        /// <param name="state"></param>
        public void NotifyDeviceState(BaseObject mjNetDevice, DeviceState state)
        {
            // The payload is the device followed by its state; a null device suppresses the
            // notice.
            if (mjNetDevice != null)
            {
                CloudMessageBag messageBag = new CloudMessageBag(CloudMessageID.Cloud_0x0000F004);
                messageBag.IsNotifyMsg = true;
                messageBag.MessageData.Add(mjNetDevice);
                messageBag.MessageData.Add(state);

                YKTServiceManager.Single.SendMessageToClients(messageBag);
            }
        }

        /// <summary>
        /// 向所有UI通知门禁状态信息
        /// </summary>
        /// <param name="mjNetDevice"></param>
        /// <param name="stateInfo"></param>
        public void NotifyDoorState(BaseObject mjNetDevice, DeviceStateInfo stateInfo)
        {
            // This has the same shape as NotifyDeviceState, but uses a different message ID and
            // carries a DeviceStateInfo as the second item.
            if (mjNetDevice != null)
            {
                CloudMessageBag messageBag = new CloudMessageBag(CloudMessageID.Cloud_0x0000F005);
                messageBag.IsNotifyMsg = true;
                messageBag.MessageData.Add(mjNetDevice);
                messageBag.MessageData.Add(stateInfo);

                YKTServiceManager.Single.SendMessageToClients(messageBag);
            }
        }

        /// <summary>
        /// 向所有的实时考勤UI客户端发刷卡消息
        /// </summary>
        /// <param name="swingCardInfoList"></param>
        public void NotifyActualTimeState(List<SwingCardInfo> swingCardInfoList)
        {
            // Both null and empty lists are skipped, so no empty swipe batch is sent. The whole
            // list goes as a single MessageData item.
            if (swingCardInfoList != null && swingCardInfoList.Count > 0)
            {
                CloudMessageBag messageBag = new CloudMessageBag(CloudMessageID.Cloud_0x0000F006);
                messageBag.IsNotifyMsg = true;
                messageBag.MessageData.Add(swingCardInfoList);
                // The login-type set limits delivery to clients logged in as LK, unlike the other
                // notices, which pass no filter.
                YKTServiceManager.Single.SendMessageToClients(messageBag, new HashSet<CloudLoginType> { CloudLoginType.LK });
            }
        }

        /// <summary>
        /// 发送视频IPC的状态信息(开,关,在线,离线,正在播放)
        /// </summary>
        /// <param name="videoDevice"></param>
        /// <param name="stateInfo"></param>
        public void NotifyIPCState(BaseObject videoDevice, VideoStateInfo stateInfo)
        {
            // Only the device is checked; a null stateInfo is still sent as the second item.
            if (videoDevice != null)
            {
                CloudMessageBag messageBag = new CloudMessageBag(CloudMessageID.Cloud_0x0000F007);
                messageBag.IsNotifyMsg = true;
                messageBag.MessageData.Add(videoDevice);
                messageBag.MessageData.Add(stateInfo);

                YKTServiceManager.Single.SendMessageToClients(messageBag);
            }
        }

        /// <summary>
        /// 向所有UI通知抓拍信息
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="dirname"></param>
        public void NotifyCapture(string fileName, string dirname)
        {
            // No argument is checked here, so null names are added and sent as they are.
            CloudMessageBag messageBag = new CloudMessageBag(CloudMessageID.Cloud_0x0000F008);
            messageBag.MessageData.Add(fileName);
            messageBag.MessageData.Add(dirname);
            // Setting the flag after the payload has the same effect as setting it before, because
            // the bag is not sent until the next call.
            messageBag.IsNotifyMsg = true;

            YKTServiceManager.Single.SendMessageToClients(messageBag);
        }

        /// <summary>
        /// 向所有UI通知Move节点
        /// </summary>
        /// <param name="sourceObject"></param>
        /// <param name="targetObject"></param>
        /// <param name="sourceType"></param>
        public void NotifyMoveObject(BaseObject sourceObject, BaseObject targetObject, ObjectType sourceType)
        {
            // The bag carries three positional items: source, target, then the source's
            // ObjectType. None of them is checked for null.
            CloudMessageBag messageBag = new CloudMessageBag(CloudMessageID.Cloud_0x0000F009);
            messageBag.MessageData.Add(sourceObject);
            messageBag.MessageData.Add(targetObject);
            messageBag.MessageData.Add(sourceType);
            messageBag.IsNotifyMsg = true;

            YKTServiceManager.Single.SendMessageToClients(messageBag);
        }
    }
}
