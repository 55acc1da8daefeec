/*
 * Handles request 0x804046 for a logged-in client. The BH804ServerHandler registered for the MAC
 * in element 0 runs Msg0xBL804011Handler. Its callback returns a result code and two ushort
 * counts, maxCount and curCount, which are sent back in that order under reply ID 0x904046. An
 * unknown or offline device gets DevNotExist, and a client without a login gets no reply.
 */
namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    using Selnetix.Comm;
    using Selnetix.Communication;
    using Selnetix.YKT.Comm;
    using Selnetix.YKT.Devices;
    using Selnetix.YKT.Protocol;
    using System;
    using System.Collections.Generic;

    public class MsgHandler_804046 : BaseMessageBagProcessor
    {
        public static int Count;

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if ((communicator != null) && (messageBag != null))
            {
                int iRndMsgID = 0x904046;
                string mac = (string) messageBag.MessageData[0];
                // Login is checked only after the MAC is read, and failing the check ends the
                // method without any reply.
                if (yktClientHandler.HasLogin)
                {
                    BH804ServerHandler handler = DeviceServerManager.Single.GetServerHander<BH804ServerHandler>(mac);
                    // A registered but disconnected device still fills DetailContent before the
                    // DevNotExist reply.
                    if ((handler != null) && (handler.Device != null))
                    {
                        operatorLog.DetailContent = string.Format(Selnetix.Language.LanguageManager.GetString(Selnetix.Language.CommKey.Comm_Key1989), handler.Device.Name, handler.Device.ObjectType, handler.Device.ID);
                    }
                    if ((handler != null) && handler.IsConnect)
                    {
                        handler.Msg0xBL804011Handler(delegate (YKTResultCode resultCode, ushort maxCount, ushort curCount) {
                            // The payload order is fixed as maxCount then curCount, and both go
                            // into the list as boxed ushort values.
                            yktClientHandler.SendRespondMessageBag(communicator, iRndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object> { maxCount, curCount }, 0);
                        });
                    }
                    else
                    {
                        // A missing or disconnected device gets DevNotExist with an empty
                        // payload.
                        yktClientHandler.SendRespondMessageBag(communicator, iRndMsgID, YKTResultCode.DevNotExist, messageBag.Head.OrderID, operatorLog, new List<object>(), 0);
                    }
                }
            }
        }

        public override string Descript =>
            Selnetix.Language.LanguageManager.GetString(Selnetix.Language.CommKey.Comm_Key2052);

        public override int MsgID =>
            0x804046;
    }
}
