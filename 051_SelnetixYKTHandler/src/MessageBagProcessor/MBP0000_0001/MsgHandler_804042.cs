/*
 * Handles request 0x804042 for a logged-in client. The BH804ServerHandler found by the MAC in
 * element 0 runs the Msg0xBL804067Handler overload that takes a RecordModuleType from element 1.
 * Its callback answers with reply ID 0x904042, the request's OrderID and an empty payload.
 * Requests for unknown or offline devices are answered with DevNotExist, and requests from clients
 * without a login get nothing.
 */
namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    using Selnetix.Comm;
    using Selnetix.Communication;
    using Selnetix.FC8800.Struct;
    using Selnetix.YKT.Comm;
    using Selnetix.YKT.Devices;
    using Selnetix.YKT.Protocol;
    using System;
    using System.Collections.Generic;

    public class MsgHandler_804042 : BaseMessageBagProcessor
    {
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if ((communicator != null) && (messageBag != null))
            {
                int iRndMsgID = 0x904042;
                string mac = (string) messageBag.MessageData[0];
                // This is an unboxing cast, so element 1 must hold a boxed RecordModuleType or its
                // exact underlying type, otherwise InvalidCastException is thrown; this happens
                // before the login check.
                RecordModuleType moduleType = (RecordModuleType) messageBag.MessageData[1];
                if (yktClientHandler.HasLogin)
                {
                    BH804ServerHandler handler = DeviceServerManager.Single.GetServerHander<BH804ServerHandler>(mac);
                    if ((handler != null) && (handler.Device != null))
                    {
                        // This is set as soon as the device is found, so the log names it even
                        // when the DevNotExist branch is taken.
                        operatorLog.DetailContent = string.Format(Selnetix.Language.LanguageManager.GetString(Selnetix.Language.CommKey.Comm_Key1989), handler.Device.Name, handler.Device.ObjectType, handler.Device.ID);
                    }
                    if ((handler != null) && handler.IsConnect)
                    {
                        handler.Msg0xBL804067Handler(moduleType, delegate (YKTResultCode resultCode) {
                            yktClientHandler.SendRespondMessageBag(communicator, iRndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object>(), 0);
                        });
                    }
                    else
                    {
                        // DevNotExist is sent when the device is not registered or not
                        // connected.
                        yktClientHandler.SendRespondMessageBag(communicator, iRndMsgID, YKTResultCode.DevNotExist, messageBag.Head.OrderID, operatorLog, new List<object>(), 0);
                    }
                }
            }
        }

        public override string Descript =>
            Selnetix.Language.LanguageManager.GetString(Selnetix.Language.CommKey.Comm_Key2048);

        public override int MsgID =>
            0x804042;
    }
}
