/*
 * Handles a request that carries a DK402CommInfo and a CardAuthorize, forwards it to the target
 * controller's server handler, and answers the client under reply id 0x00050203. When the device
 * type derives from MJNetDevice, the controller is reached through a network handler looked up by
 * IP. Any other type goes through a serial handler looked up by the MJSerialPortDevice object, and
 * the two branches are otherwise the same. Replies are sent from inside the handler's callback: a
 * failing result code is passed straight back, while an OK result evicts the cached CardAuthorize
 * and deletes the record before answering OK or DBError. Nothing is sent when the client is not
 * logged in, or when communicator or messageBag is null.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Protocol;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    //下发卡授权请求
    public class MsgHandler_40203 : BaseMessageBagProcessor
    {
        /// <summary>
        /// Message id of this processor; the reply id in ProcessMessageBag is the same value with
        /// the 0x0004 prefix changed to 0x0005.
        /// </summary>
        public override int MsgID
        {
            get { return 0x00040203; }
        }

        public override string Descript
        {
            // The localized text is read from the language resources on every get, not cached.
            get { return LanguageManager.GetString(CommKey.Comm_Key2110); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                //根据协议常量 转为lan口，232口
                const int rndMsgID = 0x00050203;

                // MessageData is read by position: index 0 must hold the DK402CommInfo and index 1
                // the CardAuthorize. A list shorter than two throws ArgumentOutOfRangeException,
                // and an entry of another type becomes null through the as casts.
                List<object> messageDataList = messageBag.MessageData;
                DK402CommInfo info = messageDataList[0] as DK402CommInfo;
                CardAuthorize m_CardAuthorize = messageDataList[1] as CardAuthorize;

                // Without login no reply of any kind is sent, and the request is dropped.
                if (yktClientHandler.HasLogin)
                {
                    // Any device type deriving from MJNetDevice takes the network path; every
                    // other type falls through to the serial path below.
                    if (BaseObject.IsSubclassOf(info.Device.ObjectType, ObjectType.MJNetDevice))
                    {
                        // The lookup receives only the IP string, so the network handler is chosen
                        // by address alone.
                        var handler = DeviceServerManager.Single.GetServerHander<DK402ServerHandler>((info.Device as MJNetDevice).IP);

                        if (handler != null && handler.Device != null)
                        {
                            // The log detail is filled in whenever a handler exists, before the
                            // connection check, so even a DeviceOffline reply for a known but
                            // disconnected device is logged with its name, type and ID.
                            operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989),
                                handler.Device.Name, handler.Device.ObjectType, handler.Device.ID);
                        }

                        // A missing or disconnected handler is reported to the client as
                        // DeviceOffline.
                        if (handler != null && handler.IsConnect)
                        {
                            //根据业务逻辑接着处理并构造回复消息体
                            handler.Msg0x00040203Handler(info, (resultCode) =>
                            {
                                // The client's answer is sent from inside this callback, so it
                                // depends on the controller calling back. A non-OK code skips all
                                // local storage work and is forwarded unchanged in the else
                                // branch.
                                if (YKTResultCodeHelper.IsOK(resultCode))
                                {
                                    #region 存储数据
                                    // The lookup is by the door and card pair. getObject is not
                                    // used; only isGet decides whether a cache entry is evicted.
                                    CardAuthorize.GetCardAuthorize(m_CardAuthorize.DoorGuid, m_CardAuthorize.CardID, (isGet, getObject) =>
                                    {
                                        BaseObjectManager instanceManager;
                                        // If no instance manager exists for the object type,
                                        // neither the cache step nor the delete runs, and no reply
                                        // is sent from this path.
                                        if (BaseObjectManager.TryGetInstanceManager(m_CardAuthorize.ObjectType, out instanceManager))
                                        {
                                            if (isGet)
                                            {
                                                // Eviction uses m_CardAuthorize's own type and ID,
                                                // not the fetched object. Because it runs before
                                                // Delete, the cache entry is gone whether the delete
                                                // then succeeds or fails.
                                                instanceManager.DeleteCacheItem(m_CardAuthorize.ObjectType, m_CardAuthorize.ID, m_CardAuthorize);
                                            }
                                            // Delete runs whether or not the lookup found a
                                            // record.
                                            m_CardAuthorize.Delete((isDelete, errorStr) =>
                                            {
                                                if (isDelete)
                                                {
                                                    // On success the CardAuthorize from the request is
                                                    // echoed back as the only payload item, with the
                                                    // request's OrderID as in every reply here.
                                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object> { m_CardAuthorize });
                                                }
                                                else
                                                {
                                                    // The controller has already accepted the permission
                                                    // here. Only the local delete failed, and that is
                                                    // reported as DBError.
                                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DBError, messageBag.Head.OrderID, operatorLog);
                                                }
                                            });
                                        }
                                    });
                                    #endregion 存储数据
                                }
                                else
                                {
                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog);
                                }
                            });
                        }
                        else
                        {
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
                        }
                    }
                    else//串口设备
                    {
                        //232口向下级设备要信息
                        var handler = DeviceServerManager.Single.GetServerHander<SP_DK402ServerHandler>(info.Device as MJSerialPortDevice);

                        if (handler != null && handler.Device != null)
                        {
                            operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989),
                                handler.Device.Name, handler.Device.ObjectType, handler.Device.ID);
                        }

                        // A missing or disconnected handler is reported to the client as
                        // DeviceOffline.
                        if (handler != null && handler.IsConnect)
                        {
                            //根据业务逻辑接着处理并构造回复消息体
                            handler.Msg0x00040203Handler(info, (resultCode) =>
                            {
                                if (YKTResultCodeHelper.IsOK(resultCode))
                                {
                                    #region 存储数据
                                    // Same storage sequence as the network branch: lookup, cache
                                    // eviction when found, then delete.
                                    CardAuthorize.GetCardAuthorize(m_CardAuthorize.DoorGuid, m_CardAuthorize.CardID, (isGet, getObject) =>
                                    {
                                        BaseObjectManager instanceManager;
                                        if (BaseObjectManager.TryGetInstanceManager(m_CardAuthorize.ObjectType, out instanceManager))
                                        {
                                            if (isGet)
                                            {
                                                instanceManager.DeleteCacheItem(m_CardAuthorize.ObjectType, m_CardAuthorize.ID, m_CardAuthorize);
                                            }
                                            m_CardAuthorize.Delete((isDelete, errorStr) =>
                                            {
                                                if (isDelete)
                                                {
                                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object> { m_CardAuthorize });
                                                }
                                                else
                                                {
                                                    // Same rule as the network branch: a failed local
                                                    // delete after the controller accepted yields
                                                    // DBError and no payload.
                                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DBError, messageBag.Head.OrderID, operatorLog);
                                                }
                                            });
                                        }
                                    });
                                    #endregion 存储数据
                                }
                                else
                                {
                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog);
                                }
                            });
                        }
                        else
                        {
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
                        }
                    }
                }
            }
        }
    }
}
