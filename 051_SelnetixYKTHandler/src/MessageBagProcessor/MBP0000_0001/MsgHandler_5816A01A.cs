/*
 * Sets normally-open or normally-closed behaviour on chosen doors of a CU5816A controller for a
 * logged-in client. Five payload slots supply the controller IP, the open flag, the open mode, the
 * normally-open mode and the door list, in that order. The handler is found by that IP string, and
 * the device details are written into the operator log. The method then replies DeviceOffline, or
 * forwards all four settings and replies from the callback with the request's order id.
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
    /// 设置门禁常闭常开 0x5816A01A
    /// </summary>
    public class MsgHandler_5816A01A : BaseMessageBagProcessor
    {
        /// <summary>
        /// Reply id below is this plus 0x01000000: 0x0581601A maps to 0x0681601A.
        /// </summary>
        public override int MsgID
        {
            get { return 0x0581601A; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2011); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null || messageBag == null) return;

            int rndMsgID = 0x0681601A;
            // Slots 0 to 3 use unboxing or reference casts that throw on a null or mismatched
            // value; slot 4 uses `as` and yields null on a mismatch. A request with fewer than
            // five items fails here, before the login check.
            string ip = (string)messageBag.MessageData[0];
            bool isNormallyOpen = (bool)messageBag.MessageData[1];
            OpenDoorMode openMode = (OpenDoorMode)messageBag.MessageData[2];
            NormallyOpenMode normallyOpenMode = (NormallyOpenMode)messageBag.MessageData[3];
            List<CU5816ADoor> doorList = messageBag.MessageData[4] as List<CU5816ADoor>;

            // No reply is sent to a client that is not logged in.
            if (!yktClientHandler.HasLogin) return;

            // The lookup key is the raw IP string from slot 0, not a device object.
            CU5816AServerHandler cu5816ServerHandler = DeviceServerManager.Single.GetServerHander<CU5816AServerHandler>(ip);
            if (cu5816ServerHandler != null && cu5816ServerHandler.Device != null)
            {
                operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989),
                    cu5816ServerHandler.Device.Name, cu5816ServerHandler.Device.ObjectType, cu5816ServerHandler.Device.ID);
            }
            // A missing or disconnected handler produces DeviceOffline, and the door list is never
            // sent.
            if (cu5816ServerHandler == null || !cu5816ServerHandler.IsConnect)
            {
                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
                return;
            }

            // The argument order differs from the payload order: doors first, then flag, open mode
            // and normally-open mode.
            cu5816ServerHandler.Msg0xCU5816016Handler(doorList, isNormallyOpen, openMode, normallyOpenMode, (resultCode, resultDic) =>
            {
                if (YKTResultCodeHelper.IsOK(resultCode))
                {
                    // On success the per-door result dictionary is the only payload item, and the
                    // code sent is OK.
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog,
                        new List<object>() { resultDic });
                }
                else
                {
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog);
                }
            });
        }
    }
}
