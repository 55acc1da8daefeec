/*
 * Forwards a DK402CommInfo to the target controller and relays what the controller returns to the
 * client under reply id 0x00050204. The device type chooses between the network server handler,
 * found by IP, and the serial one, found by the serial device object; the two branches differ only
 * in that lookup. No local data is read or changed. An OK result sends resultInfo as the only
 * payload item, and any other code is returned without payload. Nothing is sent for a client that
 * is not logged in, or when communicator or messageBag is null.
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
    //获取删除门禁卡权限信息
    public class MsgHandler_40204 : BaseMessageBagProcessor
    {
        /// <summary>
        /// The reply id in ProcessMessageBag is this value with the 0x0004 prefix changed to
        /// 0x0005.
        /// </summary>
        public override int MsgID
        {
            get { return 0x00040204; }
        }

        public override string Descript
        {
            // The localized text is read on every get.
            get { return LanguageManager.GetString(CommKey.Comm_Key2111); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                //根据协议常量 转为lan口，232口
                const int rndMsgID = 0x00050204;

                // Only index 0 of MessageData is used, and it must be a DK402CommInfo, which
                // m_CardAuthorize holds. An empty list throws, and an entry of another type
                // becomes null.
                var info = messageBag.MessageData;
                DK402CommInfo m_CardAuthorize = info[0] as DK402CommInfo;
                if (yktClientHandler.HasLogin)
                {
                    // Device is cast to Device only to read ObjectType. MJNetDevice and its
                    // subtypes go to the network path; everything else goes to the serial path.
                    if (BaseObject.IsSubclassOf((m_CardAuthorize.Device as Device).ObjectType, ObjectType.MJNetDevice))
                    {
                        // The info is viewed as DevBaseInfo to read Device, which is then cast to
                        // MJNetDevice to get the IP used as the lookup key.
                        var handler = DeviceServerManager.Single.GetServerHander<DK402ServerHandler>((((DevBaseInfo)m_CardAuthorize).Device as MJNetDevice).IP);

                        if (handler != null && handler.Device != null)
                        {
                            // Detail is logged before the connection check, so an offline reply
                            // for a known device still records its name, type and ID.
                            operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989),
                                handler.Device.Name, handler.Device.ObjectType, handler.Device.ID);
                        }

                        // A missing or disconnected handler is reported as DeviceOffline.
                        if (handler != null && handler.IsConnect)
                        {
                            //根据业务逻辑接着处理并构造回复消息体
                            handler.Msg0x00040204Handler(m_CardAuthorize, (resultCode, resultInfo) =>
                            {
                                // resultInfo is forwarded as the callback supplies it; its content
                                // is decided by the server handler.
                                if (YKTResultCodeHelper.IsOK(resultCode))
                                {
                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object> { resultInfo });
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
                        var handler = DeviceServerManager.Single.GetServerHander<SP_DK402ServerHandler>((((DevBaseInfo)m_CardAuthorize).Device as MJSerialPortDevice));

                        if (handler != null && handler.Device != null)
                        {
                            operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989),
                                handler.Device.Name, handler.Device.ObjectType, handler.Device.ID);
                        }

                        // A missing or disconnected handler is reported as DeviceOffline.
                        if (handler != null && handler.IsConnect)
                        {
                            //根据业务逻辑接着处理并构造回复消息体
                            handler.Msg0x00040204Handler(m_CardAuthorize, (resultCode, resultInfo) =>
                            {
                                // Same reply rule as the network branch: OK carries resultInfo,
                                // and any other code carries no payload.
                                if (YKTResultCodeHelper.IsOK(resultCode))
                                {
                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object> { resultInfo });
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
