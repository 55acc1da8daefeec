/*
 * Handles request 0x804008 for a logged-in client. It takes a device and a holiday list from the
 * message data, finds the BH804 server handler keyed by the device's IP, and hands the list to
 * Msg0xBL804012Handler. The callback sends reply 0x904008 with the request's OrderID: OK gives
 * empty data, and any failure code is passed through with null data. A missing or disconnected
 * handler yields DevNotExist immediately, and a client that is not logged in gets no reply.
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
    public class MsgHandler_804008: BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return 0x804008; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key1996); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKT.Protocol.YKTCommunication communicator, 
            YKT.Protocol.YKTMessageBag messageBag, Selnetix.Comm.OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                int rndMsgID = 0x904008;
                // Both entries use as, so an entry of the wrong type becomes null instead of
                // throwing at this step.
                MJNetDevice device = messageBag.MessageData[0] as MJNetDevice;
                List<HolidayInfo> holidayList = messageBag.MessageData[1] as List<HolidayInfo>;
                if (yktClientHandler.HasLogin)
                {
                    // The lookup key is the device IP string, not a separate unique ID.
                    BH804ServerHandler serverHandler = DeviceServerManager.Single.GetServerHander<BH804ServerHandler>(device.IP);
                    // The log detail is filled only when the handler and its device are both
                    // found.
                    if (serverHandler != null && serverHandler.Device != null)
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989),
                           serverHandler.Device.Name, serverHandler.Device.ObjectType, serverHandler.Device.ID);
                    // A handler that is absent and one that is not connected get the same
                    // DevNotExist answer.
                    if (serverHandler != null && serverHandler.IsConnect)
                    {
                        serverHandler.Msg0xBL804012Handler(holidayList, (resultCode) =>
                        {
                            // OK replies carry an empty list; failures carry null data and the
                            // device's own result code.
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
