/*
 * Answers a client request to set basic configuration for a batch of doors on one CU5816A device.
 * ProcessMessageBag reads the device IP and door list from the request and finds the server
 * handler registered for that IP. It records the device in operatorLog and hands the list to
 * Msg0xCU5816019Handler when the device is connected. Otherwise it answers DeviceOffline straight
 * away, and connected requests are answered from the handler's callback.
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
    /// 设置一批门设备基本配置信息，应答消息处理类
    /// </summary>
    public class MsgHandler_5816A01D : BaseMessageBagProcessor
    {
        /// <summary>
        /// Incoming request ID; the matching reply ID is rndMsgID below.
        /// </summary>
        public override int MsgID
        {
            get
            {
                return YKTMessageID.YKT_0x00581601D;
            }
        }

        /// <summary>
        /// Localized text fetched on each read.
        /// </summary>
        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2014);
            }
        }

        /// <summary>
        /// 消息处理
        /// </summary>
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            // Without a communicator or message bag, nothing is sent back.
            if (communicator != null && messageBag != null)
            {
                int rndMsgID = YKTMessageID.YKT_0x00681601D;
                string deviceIP = (string)messageBag.MessageData[0];
                // Unlike the batch set with a flag, slot 1 holds the list directly; a value that
                // is not a List<CU5816ADoor> becomes null here.
                List<CU5816ADoor> doorObjList = messageBag.MessageData[1] as List<CU5816ADoor>;
                // Requests from a client that has not logged in are dropped without a reply.
                if (yktClientHandler.HasLogin)
                {
                    CU5816AServerHandler cU5816AServerHandler =
                        DeviceServerManager.Single.GetServerHander<CU5816AServerHandler>(deviceIP);
                    if (cU5816AServerHandler != null && cU5816AServerHandler.Device != null)
                    {
                        // Done before the connection check, so offline replies are logged with the
                        // device's name, type and ID too.
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989),
                            cU5816AServerHandler.Device.Name, cU5816AServerHandler.Device.ObjectType, cU5816AServerHandler.Device.ID);
                    }

                    // A null handler and a disconnected one are both reported as DeviceOffline.
                    if (cU5816AServerHandler != null && cU5816AServerHandler.IsConnect)
                    {
                        // The callback captures the request's OrderID and operatorLog, so the
                        // reply matches the request whenever the handler calls back.
                        cU5816AServerHandler.Msg0xCU5816019Handler(doorObjList,
                            (YKTResultCode resultCode, List<CU5816ADoor> resultDoorObjList) =>
                            {
                                if (YKTResultCodeHelper.IsOK(resultCode))
                                {
                                    // On success, the door list returned by the handler is the
                                    // single payload element, and the code sent is normalised to
                                    // OK.
                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK,
                                        messageBag.Head.OrderID, operatorLog,
                                        new List<object> { resultDoorObjList });
                                }
                                else
                                {
                                    // Failure replies carry the handler's code and no payload.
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
