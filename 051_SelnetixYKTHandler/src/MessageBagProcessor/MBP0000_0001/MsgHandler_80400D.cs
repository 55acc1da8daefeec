/*
 * Handles request 0x80400D, a read that takes only a device from the message data. For a logged-in
 * client it finds the BH804 server handler by the device's IP and calls Msg0xBL804010Handler. The
 * callback receives a result code and a time-interval dictionary. Reply 0x90400D is sent with the
 * request's OrderID: on OK the dictionary is the single data item, otherwise the code is returned
 * with null data. A missing or disconnected handler gets DevNotExist, and a client that is not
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
    public class MsgHandler_80400D: BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return 0x80400D; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key1999); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKT.Protocol.YKTCommunication communicator, 
            YKT.Protocol.YKTMessageBag messageBag, Selnetix.Comm.OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                int rndMsgID = 0x90400D;
                // Read with as, so a non-device entry becomes null here.
                MJNetDevice device = messageBag.MessageData[0] as MJNetDevice;
                if (yktClientHandler.HasLogin)
                {
                    // The server handler is keyed by the device's IP string.
                    BH804ServerHandler serverHandler = DeviceServerManager.Single.GetServerHander<BH804ServerHandler>(device.IP);
                    // DetailContent is filled only when both the handler and its device are known.
                    if (serverHandler != null && serverHandler.Device != null)
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989),
                           serverHandler.Device.Name, serverHandler.Device.ObjectType, serverHandler.Device.ID);
                    // Absent and disconnected handlers are both reported as DevNotExist.
                    if (serverHandler != null && serverHandler.IsConnect)
                    {
                        serverHandler.Msg0xBL804010Handler((resultCode, timeIntervalDic) =>
                        {
                            // On failure the dictionary is dropped and only the code reaches the
                            // client. On success it is wrapped as the only element of the data
                            // list.
                            if (YKTResultCodeHelper.IsOK(resultCode))
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK,
                               messageBag.Head.OrderID, operatorLog, new List<object> { timeIntervalDic }, 0);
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
