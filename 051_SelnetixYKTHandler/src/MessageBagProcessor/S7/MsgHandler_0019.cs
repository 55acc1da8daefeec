/*
 * Relays an S7SysInfo request from a logged-in client to the matching S7 server handler's
 * Msg0x0000005AHandler and reports the outcome back. The handler is chosen by the IP of the
 * MJNetDevice carried in the payload. Every reply reuses the request's OrderID and response ID
 * YKT_0x000S7119; only the result code and payload differ between success, failure and offline.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.S7.Struct;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Protocol;
using System;
using System.Collections.Generic;

namespace Selnetix.YKT.Handler.MessageBagProcessor.S7
{
    public class MsgHandler_0019 : BaseMessageBagProcessor
    {
        /// <summary>
        /// S7CPU低优先级增量更新身份
        /// </summary>
        public override int MsgID
        {
            // Fixed message ID; the sibling processors shown here each return their own value.
            get { return 393753; }
        }

        public override string Descript
        {
            // The caption is looked up by key on each read, so it follows the current language.
            get { return LanguageManager.GetString(CommKey.Comm_Key2221); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            // With no communicator or message bag there is no one to answer, so the method stops.
            if (communicator == null || messageBag == null)
            {
                return;
            }

            int rndMsgID = YKTMessageID.YKT_0x000S7119;
            S7SysInfo s7SysInfo = messageBag.MessageData[0] as S7SysInfo;
            // Unauthenticated clients are dropped without any response.
            if (yktClientHandler.HasLogin == false)
            {
                return;
            }
            else
            {
                //获取
                OS_S7ServerHandler s7ServerHandler = DeviceServerManager.Single.GetServerHander<OS_S7ServerHandler>((s7SysInfo.Device as MJNetDevice).IP);                if (s7ServerHandler != null && s7ServerHandler.Device != null)
                {
                    // The log detail comes from the server handler's device record, not from the
                    // request payload, and is set only when both the handler and its Device exist.
                    operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), s7ServerHandler.Device.Name, s7ServerHandler.Device.ObjectType, s7ServerHandler.Device.ID);
                }
                // Only a connected handler receives the command; otherwise the client is told the
                // device is offline.
                if (s7ServerHandler != null && s7ServerHandler.IsConnect)
                {                    s7ServerHandler.Msg0x0000005AHandler(s7SysInfo,                        (YKTResultCode resultCode, S7SysInfo resultInfo) =>
                        {                            if (YKTResultCodeHelper.IsOK(resultCode))                            {                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode,                                    messageBag.Head.OrderID, operatorLog, new List<object>(), 0);                            }                            else                            {                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode,                                    messageBag.Head.OrderID, operatorLog, null, 0);                            }                        });
                }
                else
                {
                    // Immediate reply with no payload, sent without contacting the device.
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline,
                        messageBag.Head.OrderID, operatorLog, null, 0);
                }
            }
        }
    }
}
