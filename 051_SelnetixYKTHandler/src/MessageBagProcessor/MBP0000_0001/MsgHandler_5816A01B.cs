/*
 * Reads the normally-open or normally-closed state of chosen doors from a CU5816A controller for a
 * logged-in client. Payload slot 0 is a string used directly as the handler lookup key, and slot 1
 * is the door list. The device details are written into the operator log. The method replies
 * DeviceOffline, or forwards the door list and replies from the callback with the returned door
 * list, or with the handler's failure code.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Protocol;
using System;
using System.Collections.Generic;
using System.Text;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    /// <summary>
    /// 读取门禁常闭常开 0x5816A01B
    /// </summary>
    public class MsgHandler_5816A01B : BaseMessageBagProcessor
    {
        /// <summary>
        /// Reply id below adds 0x01000000, so requests with 0x0581601B are answered with
        /// 0x0681601B.
        /// </summary>
        public override int MsgID
        {
            get { return 0x0581601B; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2012); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null || messageBag == null) return;

            int rndMsgID = 0x0681601B;
            // A direct string cast: a non-string in slot 0 throws, while null passes through to
            // the lookup.
            string controllerSN = (string)messageBag.MessageData[0];
            List<CU5816ADoor> doorList = messageBag.MessageData[1] as List<CU5816ADoor>;

            // Runs after payload extraction; a client that is not logged in gets no answer.
            if (!yktClientHandler.HasLogin) return;

            // Whatever string slot 0 holds is the key passed to GetServerHander; no IP is taken
            // from a device object here.
            CU5816AServerHandler cu5816ServerHandler = DeviceServerManager.Single.GetServerHander<CU5816AServerHandler>(controllerSN);
            if (cu5816ServerHandler != null && cu5816ServerHandler.Device != null)
            {
                operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989),
                    cu5816ServerHandler.Device.Name, cu5816ServerHandler.Device.ObjectType, cu5816ServerHandler.Device.ID);
            }
            // Both an unknown key and a disconnected handler are answered with DeviceOffline.
            if (cu5816ServerHandler == null || !cu5816ServerHandler.IsConnect)
            {
                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
                return;
            }

            // The callback carries the result code and the door objects read back; the reply goes
            // out from inside it.
            cu5816ServerHandler.Msg0xCU5816017Handler(doorList, (resultCode, resultDoorObjList) =>
            {
                if (YKTResultCodeHelper.IsOK(resultCode))
                {
                    // The returned door list is sent as one payload item, not spread across
                    // several items.
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog,
                        new List<object>() { resultDoorObjList });
                }
                else
                {
                    // Failure replies carry the handler's code and no payload.
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog);
                }
            });
        }
    }
}
