/*
 * Asks a CU5816A controller for door data using a CU5816A object from the request and returns the
 * result to a logged-in client. The object in slot 0 provides the IP for the handler lookup and is
 * also passed to the handler. The device details are written into the operator log. The reply is
 * DeviceOffline, OK with the returned door object as its only payload item, or the handler's
 * failure code, always with the request's order id.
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
    public class MsgHandler_5816A019 : BaseMessageBagProcessor
    {
        /// <summary>
        /// Reply id below adds 0x01000000, so 0x05816019 is answered as 0x06816019.
        /// </summary>
        public override int MsgID
        {
            get { return 0x05816019; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2010); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null || messageBag == null) return;

            int rndMsgID = 0x06816019;
            CU5816A cu5816A = messageBag.MessageData[0] as CU5816A;

            // Payload is read first; then a client that is not logged in is dropped with no
            // response.
            if (!yktClientHandler.HasLogin) return;

            CU5816AServerHandler cu5816ServerHandler = DeviceServerManager.Single.GetServerHander<CU5816AServerHandler>(cu5816A.IP);
            // The device details are logged whenever the handler has a device, even when the next
            // check reports it offline.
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

            // The callback yields a result code plus a door object; the client hears nothing until
            // it fires.
            cu5816ServerHandler.Msg0xCU5816015Handler(cu5816A, (resultCode, resultDoorObj) =>
            {
                if (YKTResultCodeHelper.IsOK(resultCode))
                {
                    // The door object is wrapped as the single payload item, and the code is
                    // normalised to OK.
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog,
                        new List<object>() { resultDoorObj });
                }
                else
                {
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog);
                }
            });
        }
    }
}
