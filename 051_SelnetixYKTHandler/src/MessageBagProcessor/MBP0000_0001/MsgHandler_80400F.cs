/*
 * Handles request 0x80400F for a logged-in client. It takes a device and an InterlockingInfo from
 * the message data and finds the BH804 server handler by the device's IP. It then passes the
 * interlocking settings to Msg0xBL804018Handler. The callback sends reply 0x90400F with the
 * request's OrderID: an empty list on OK, and null data with the device's code otherwise. A
 * handler that is absent or not connected yields DevNotExist immediately, and a client that is not
 * logged in gets no reply.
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
    public class MsgHandler_80400F: BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return 0x80400F; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2001); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKT.Protocol.YKTCommunication communicator, 
            YKT.Protocol.YKTMessageBag messageBag, Selnetix.Comm.OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                int rndMsgID = 0x90400F;
                MJNetDevice device = messageBag.MessageData[0] as MJNetDevice;
                // Read with as, so an entry of another type reaches the server handler as null.
                InterlockingInfo interlocking = messageBag.MessageData[1] as InterlockingInfo;
                if (yktClientHandler.HasLogin)
                {
                    // The server handler is keyed by the device's IP string.
                    BH804ServerHandler serverHandler = DeviceServerManager.Single.GetServerHander<BH804ServerHandler>(device.IP);
                    // DetailContent is set only when the handler and its device are both present;
                    // otherwise the log keeps its prior content.
                    if (serverHandler != null && serverHandler.Device != null)
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989),
                           serverHandler.Device.Name, serverHandler.Device.ObjectType, serverHandler.Device.ID);
                    // Missing and disconnected handlers share the DevNotExist answer.
                    if (serverHandler != null && serverHandler.IsConnect)
                    {
                        serverHandler.Msg0xBL804018Handler(interlocking, (resultCode) =>
                        {
                            // Success sends an empty list rather than null. A failure forwards the
                            // device's code as returned.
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
