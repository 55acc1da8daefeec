/*
 * Passes a whole CU5816A object from the request to the matching controller handler and tells a
 * logged-in client whether it succeeded. The object in slot 0 supplies the IP used to find the
 * handler and is itself forwarded. The handler's device details are written into the operator log.
 * Replies are DeviceOffline, OK with an empty payload, or the handler's failure code, each tagged
 * with the request's order id.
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
    public class MsgHandler_5816A018 : BaseMessageBagProcessor
    {
        /// <summary>
        /// Reply id below is this plus 0x01000000: 0x05816018 gives 0x06816018.
        /// </summary>
        public override int MsgID
        {
            get { return 0x05816018; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2009); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null || messageBag == null) return;

            int rndMsgID = 0x06816018;
            // The same object serves as the lookup key, through its IP, and as the data handed to
            // the handler.
            CU5816A cu5816A = messageBag.MessageData[0] as CU5816A;

            // An unauthenticated client gets no reply.
            if (!yktClientHandler.HasLogin) return;

            CU5816AServerHandler cu5816ServerHandler = DeviceServerManager.Single.GetServerHander<CU5816AServerHandler>(cu5816A.IP);
            // Logged before the connection check, so offline replies still record which device was
            // targeted.
            if (cu5816ServerHandler != null && cu5816ServerHandler.Device != null)
            {
                operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989),
                    cu5816ServerHandler.Device.Name, cu5816ServerHandler.Device.ObjectType, cu5816ServerHandler.Device.ID);
            }
            if (cu5816ServerHandler == null || !cu5816ServerHandler.IsConnect)
            {
                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
                return;
            }

            // The callback reports only a result code; the reply is sent from inside it.
            cu5816ServerHandler.Msg0xCU5816014Handler(cu5816A, (resultCode) =>
            {
                if (YKTResultCodeHelper.IsOK(resultCode))
                {
                    // Success sends OK with an empty list; failure below sends the handler's code
                    // without a payload.
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog,
                        new List<object>());
                }
                else
                {
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog);
                }

            });
        }
    }
}
