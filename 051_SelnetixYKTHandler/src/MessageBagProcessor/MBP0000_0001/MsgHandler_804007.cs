/*
 * Handles request 0x804007 for a logged-in client. It reads a unique ID string and a holiday list
 * from the message data, finds the BH804 server handler registered under that ID, and passes the
 * list to its Msg0xBL804011Handler. The 0x904007 reply is sent from that callback and carries the
 * request's OrderID. If the handler is missing or not connected, DevNotExist is sent at once; a
 * client that is not logged in gets no reply.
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
    public class MsgHandler_804007: BaseMessageBagProcessor
    {
        /// <summary>
        /// Request ID served here. Every reply uses 0x904007, which is the same value with the
        /// leading hex digit 8 raised to 9.
        /// </summary>
        public override int MsgID
        {
            get { return 0x804007; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key1995); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKT.Protocol.YKTCommunication communicator, 
            YKT.Protocol.YKTMessageBag messageBag, Selnetix.Comm.OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                int rndMsgID = 0x904007;
                // Index 0 is cast directly, so a non-string entry throws; index 1 uses as and
                // becomes null on a type mismatch.
                string uniqueID = (string)messageBag.MessageData[0];
                List<HolidayInfo> holidayList = messageBag.MessageData[1] as List<HolidayInfo>;
                if (yktClientHandler.HasLogin)
                {
                    BH804ServerHandler serverHandler = DeviceServerManager.Single.GetServerHander<BH804ServerHandler>(uniqueID);
                    // DetailContent is set only when both the handler and its device exist;
                    // otherwise the log keeps whatever it already held.
                    if (serverHandler != null && serverHandler.Device != null)
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989),
                           serverHandler.Device.Name, serverHandler.Device.ObjectType, serverHandler.Device.ID);
                    if (serverHandler != null && serverHandler.IsConnect)
                    {
                        serverHandler.Msg0xBL804011Handler(holidayList, (resultCode) =>
                        {
                            // On success the reply data is an empty list rather than null; any
                            // other code from the device is forwarded unchanged with null data.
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
