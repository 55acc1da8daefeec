/*
 * Answers a client request to read the configuration of a single door device. The request's
 * CU5816A object supplies the IP used to find the server handler, and the device found is recorded
 * in operatorLog. A connected device is queried through Msg0xCU5816023Handler, whose callback
 * returns the device object read back. An unknown or disconnected device is answered DeviceOffline
 * immediately.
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
    /// 读取单个门设备配置信息，应答消息处理类
    /// </summary>
    public class MsgHandler_5816A021 : BaseMessageBagProcessor
    {
        /// <summary>
        /// Request ID this processor answers; the reply uses rndMsgID.
        /// </summary>
        public override int MsgID
        {
            get
            {
                return YKTMessageID.YKT_0x005816021;
            }
        }

        /// <summary>
        /// Localized description fetched per read.
        /// </summary>
        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2018);
            }
        }

        /// <summary>
        /// 消息处理
        /// </summary>
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            // With no communicator or message bag there is nothing to reply on.
            if (communicator != null && messageBag != null)
            {
                int rndMsgID = YKTMessageID.YKT_0x006816021;

                // Slot 0 holds the device object whose IP picks the handler; a value of another
                // type becomes null through as.
                CU5816A cU5816A00CObj = messageBag.MessageData[0] as CU5816A;

                // Unauthenticated clients are ignored without a reply.
                if (yktClientHandler.HasLogin)
                {
                    CU5816AServerHandler cU5816AServerHandler =
                        DeviceServerManager.Single.GetServerHander<CU5816AServerHandler>(cU5816A00CObj.IP);
                    if (cU5816AServerHandler != null && cU5816AServerHandler.Device != null)
                    {
                        // Written before replying, so every reply path sends a log that names the
                        // device, when one was found.
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989),
                            cU5816AServerHandler.Device.Name, cU5816AServerHandler.Device.ObjectType, cU5816AServerHandler.Device.ID);
                    }

                    // Handler missing or disconnected: answered as DeviceOffline.
                    if (cU5816AServerHandler != null && cU5816AServerHandler.IsConnect)
                    {
                        // The callback captures the request's OrderID, so the reply pairs with
                        // this request whenever the read completes.
                        cU5816AServerHandler.Msg0xCU5816023Handler(cU5816A00CObj,
                            (YKTResultCode resultCode, CU5816A resultDoorObj) =>
                            {
                                if (YKTResultCodeHelper.IsOK(resultCode))
                                {
                                    // The device object returned by the handler becomes the only
                                    // payload element, under an OK code.
                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK,
                                        messageBag.Head.OrderID, operatorLog,
                                        new List<object> { resultDoorObj });
                                }
                                else
                                {
                                    // Failures carry the handler's code and nothing else.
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
