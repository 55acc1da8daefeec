/*
 * Passes an interval value to a CU5816A device for a logged-in client. Unlike the IP-based
 * processors beside it, it looks up the device handler by the CU5816A object taken from slot 0 of
 * MessageData, and reads the interval from slot 1. The operator log gets the device's name, type
 * and ID when known. The device object and the interval go to Msg0xCU5816052Handler only while the
 * handler is connected, and its result code is relayed under the request's OrderID.
 */
using Selnetix.Comm;
using Selnetix.Communication;
using Selnetix.DataBase;
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.DBManager;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Protocol;
using System;
using System.Text;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    public class MsgHandler_5816A055 : BaseMessageBagProcessor
    {


        public override int MsgID
        {
            // Message ID reported by this processor; the reply uses the separate ID in rndMsgID.
            get { return 0x5816055; }
        }
        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key157); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                int rndMsgID = YKTMessageID.YKT_0x006816055;
                CU5816A cu5816a = messageBag.MessageData[0] as CU5816A;
                // Unboxed straight to int, so slot 1 must hold a boxed int or the cast throws
                // before any reply is sent.
                int interval = (int)messageBag.MessageData[1];
                // A client that has not logged in receives no reply.
                if (yktClientHandler.HasLogin)
                {
                    CU5816AServerHandler serverHandler = DeviceServerManager.Single.GetServerHander<CU5816AServerHandler>(cu5816a);
                    if (serverHandler != null && serverHandler.Device != null)
                    {
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989),
                            serverHandler.Device.Name, serverHandler.Device.ObjectType, serverHandler.Device.ID);
                    }
                    if (serverHandler != null && serverHandler.IsConnect)
                    {
                        // The command is built from the device object the client sent as well as
                        // the interval, not from the looked-up handler's own Device record.
                        serverHandler.Msg0xCU5816052Handler(cu5816a, interval, (resultCode) =>
                        {
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog);
                        });
                    }
                    else
                    {
                        // A missing or disconnected handler answers DeviceOffline.
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
                    }
                }
            }
        }
    }
}
