/*
 * Handles request 0x804010 for a logged-in client. It reads a device and a PersonnelCountInfo from
 * the message data and finds the BH804 server handler by the device's IP. The personnel-count
 * settings go to Msg0xBL804019Handler, whose callback sends reply 0x904010 with the request's
 * OrderID. OK carries an empty list, and other codes carry null data. A missing or disconnected
 * handler gets DevNotExist at once, and a client that is not logged in gets no reply.
 */
using System;
using System.Collections.Generic;
using Selnetix.Communication;
using Selnetix.Comm;
using Selnetix.Language;
using Selnetix.Config;
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;
using Selnetix.YKT.Devices;
using Selnetix.FC8800.Struct;
namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    public class MsgHandler_804010: BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return 0x804010; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2002); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKT.Protocol.YKTCommunication communicator, 
            YKT.Protocol.YKTMessageBag messageBag, Selnetix.Comm.OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                int rndMsgID = 0x904010;
                MJNetDevice device = messageBag.MessageData[0] as MJNetDevice;
                // Both entries use as, so a mismatched type becomes null instead of throwing at
                // this point.
                PersonnelCountInfo personnelCount = messageBag.MessageData[1] as PersonnelCountInfo;
                if (yktClientHandler.HasLogin)
                {
                    // The lookup uses the device IP from index 0 as the key.
                    BH804ServerHandler serverHandler = DeviceServerManager.Single.GetServerHander<BH804ServerHandler>(device.IP);
                    // The log detail is written only when the handler and its device object both
                    // exist.
                    if (serverHandler != null && serverHandler.Device != null)
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989),
                           serverHandler.Device.Name, serverHandler.Device.ObjectType, serverHandler.Device.ID);
                    // A null handler and a disconnected one both fall through to DevNotExist.
                    if (serverHandler != null && serverHandler.IsConnect)
                    {
                        serverHandler.Msg0xBL804019Handler(personnelCount, (resultCode) =>
                        {
                            // OK replies with an empty list; any other code is forwarded unchanged
                            // with null data.
                            if (YKTResultCodeHelper.IsOK(resultCode))
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK,
                               messageBag.Head.OrderID, operatorLog, new List<object> { }, 0);
                            else
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode,
                                messageBag.Head.OrderID, operatorLog, null, 0);
                        });
                    }
                    else
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DevNotExist
                       , messageBag.Head.OrderID, operatorLog, null, 0);
                }
            }
        }
    }
}
