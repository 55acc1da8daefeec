/*
 * Answers a client request to set allowed time-period configuration for a batch of doors on one
 * CU5816A device. ProcessMessageBag unpacks four positional values, finds the device's server
 * handler by IP and logs which device was addressed. A connected device gets the door list and
 * both flags through Msg0xCU5816020Handler. The handler's callback then sends the reply, while a
 * missing or disconnected device is answered DeviceOffline immediately.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.Communication;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Protocol;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    /// <summary>
    /// 设置一批门设备允许时间段配置信息，应答消息处理类
    /// </summary>
    public class MsgHandler_5816A01E : BaseMessageBagProcessor
    {
        /// <summary>
        /// Request ID matched by this processor; replies use rndMsgID.
        /// </summary>
        public override int MsgID
        {
            get
            {
                return YKTMessageID.YKT_0x00581601E;
            }
        }

        /// <summary>
        /// Re-read from LanguageManager each time, so it follows language changes.
        /// </summary>
        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2015);
            }
        }

        /// <summary>
        /// 消息处理
        /// </summary>
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            // Null communicator or message bag: no work, no reply.
            if (communicator != null && messageBag != null)
            {
                int rndMsgID = YKTMessageID.YKT_0x00681601E;
                // Slot order here is IP, first flag, second flag, then the door list in slot 3;
                // shifting any slot breaks the casts.
                string deviceIP = (string)messageBag.MessageData[0];
                bool isDownProse = (bool)messageBag.MessageData[1];
                bool isCoverTheBaseConfiguration = (bool)messageBag.MessageData[2];
                List<CU5816ADoor> doorObjList = messageBag.MessageData[3] as List<CU5816ADoor>;

                // Not logged in means the request is silently ignored.
                if (yktClientHandler.HasLogin)
                {
                    CU5816AServerHandler cU5816AServerHandler =
                        DeviceServerManager.Single.GetServerHander<CU5816AServerHandler>(deviceIP);
                    if (cU5816AServerHandler != null && cU5816AServerHandler.Device != null)
                    {
                        // Written before replying, so every reply path sends a log that names the
                        // device, when one was found.
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989),
                            cU5816AServerHandler.Device.Name, cU5816AServerHandler.Device.ObjectType, cU5816AServerHandler.Device.ID);
                    }

                    // Both a lookup miss and a lost connection lead to the DeviceOffline answer
                    // below.
                    if (cU5816AServerHandler != null && cU5816AServerHandler.IsConnect)
                    {
                        // Both flags are passed through unchanged, in the order the handler
                        // expects.
                        cU5816AServerHandler.Msg0xCU5816020Handler(doorObjList, isDownProse, isCoverTheBaseConfiguration,
                            (YKTResultCode resultCode, Dictionary<int, YKTResultCode> resultDic) =>
                            {
                                if (YKTResultCodeHelper.IsOK(resultCode))
                                {
                                    // Success answers OK and puts the per-entry result dictionary
                                    // from the handler in the payload.
                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK,
                                        messageBag.Head.OrderID, operatorLog, new List<object> { resultDic });
                                }
                                else
                                {
                                    // Non-OK codes are forwarded as they are, without payload.
                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode,
                                        messageBag.Head.OrderID, operatorLog);
                                }
                            });
                    }
                    else
                    {
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline,
                            messageBag.Head.OrderID, operatorLog);
                    }
                }
            }
        }
    }
}
