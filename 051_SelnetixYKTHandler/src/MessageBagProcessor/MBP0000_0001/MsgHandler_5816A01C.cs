/*
 * Answers a client request to set configuration for a batch of doors on one CU5816A device, chosen
 * by IP. ProcessMessageBag unpacks the request, finds the device's server handler through
 * DeviceServerManager.Single and writes the device into operatorLog. It then either passes the
 * door list to Msg0xCU5816018Handler or replies DeviceOffline at once. For a connected device, the
 * reply is sent from the callback.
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
    /// 设置一批门设备配置信息，应答消息处理类
    /// </summary>
    public class MsgHandler_5816A01C : BaseMessageBagProcessor
    {
        /// <summary>
        /// ID of the request this processor answers; replies go out under the separate ID held in
        /// rndMsgID.
        /// </summary>
        public override int MsgID
        {
            get
            {
                return YKTMessageID.YKT_0x00581601C;
            }
        }

        /// <summary>
        /// Looked up on every read, so the label follows the current LanguageManager language.
        /// </summary>
        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2013);
            }
        }

        /// <summary>
        /// 消息处理
        /// </summary>
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            // A null communicator or message bag ends processing with no reply.
            if (communicator != null && messageBag != null)
            {
                int rndMsgID = YKTMessageID.YKT_0x00681601C;

                // MessageData is positional: slot 0 is the IP, slot 1 the flag, slot 2 the door
                // list, and a slot 2 value of another type becomes null through as.
                string deviceIP = (string)messageBag.MessageData[0];
                bool isDownProse = (bool)messageBag.MessageData[1];
                List<CU5816ADoor> doorObjList = messageBag.MessageData[2] as List<CU5816ADoor>;

                // A client that has not logged in gets no reply at all.
                if (yktClientHandler.HasLogin)
                {
                    CU5816AServerHandler cU5816AServerHandler =
                        DeviceServerManager.Single.GetServerHander<CU5816AServerHandler>(deviceIP);
                    if (cU5816AServerHandler != null && cU5816AServerHandler.Device != null)
                    {
                        // Set before any reply is sent, so the log names the device even when the
                        // answer is DeviceOffline.
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989),
                            cU5816AServerHandler.Device.Name, cU5816AServerHandler.Device.ObjectType, cU5816AServerHandler.Device.ID);
                    }

                    // A handler that is missing and one that is disconnected both produce
                    // DeviceOffline.
                    if (cU5816AServerHandler != null && cU5816AServerHandler.IsConnect)
                    {
                        cU5816AServerHandler.Msg0xCU5816018Handler(doorObjList, isDownProse,
                            (YKTResultCode resultCode, Dictionary<int, YKTResultCode> resultDic) =>
                            {
                                if (YKTResultCodeHelper.IsOK(resultCode))
                                {
                                    // Sends YKTResultCode.OK, not resultCode, so every code IsOK
                                    // accepts reaches the client as OK, with resultDic as the only
                                    // payload element.
                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK,
                                        messageBag.Head.OrderID, operatorLog,
                                        new List<object> { resultDic });
                                }
                                else
                                {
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
