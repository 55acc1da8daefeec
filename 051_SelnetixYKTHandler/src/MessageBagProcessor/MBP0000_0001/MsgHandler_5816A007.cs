/*
 * Pushes a list of HolidayInfo records to a CU5816A device chosen by IP and answers the client
 * with the device's result. The IP string is read from MessageData[0] and the list from
 * MessageData[1]. For a logged-in client, the device's server handler is looked up and its details
 * go into the operator log. The list is then handed to Msg0xCU5816007Handler, whose callback sends
 * the reply. A missing or unconnected handler gets an immediate DeviceOffline reply, and a client
 * that has not logged in gets no reply.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Selnetix.Comm;
using Selnetix.YKT.Protocol;
using Selnetix.YKT.Devices;
using Selnetix.FC8800.Struct;
using Selnetix.Communication;
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;
using Selnetix.Config;
using Selnetix.YKT.DBManager;
using Selnetix.DataBase;
using Selnetix.Language;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    /// <summary>
    /// A007 下发假日&特殊时段
    /// </summary>
    public class MsgHandler_5816A007 : BaseMessageBagProcessor
    {
        /// <summary>
        /// Request ID routed to this processor; the reply ID 0x06816007 differs from it only in the
        /// top byte.
        /// </summary>
        public override int MsgID
        {
            get
            {
                return 0x05816007;
            }
        }
        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key1995);
            }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            // Without a communicator there is no channel to answer on, and without a message bag
            // there is no OrderID, so processing stops with no reply.
            if (communicator == null || messageBag == null)
            {
                return;
            }
            int rndMsgID = 0x06816007;
            // Direct cast: a first item of another type throws InvalidCastException here, before
            // the login check.
            string ip = (string)messageBag.MessageData[0];
            // The as-cast yields null for a wrong type, and that null is passed on to the device
            // handler unchanged.
            List<HolidayInfo> holidayInfos = messageBag.MessageData[1] as List<HolidayInfo>;
            if (yktClientHandler.HasLogin)
            {
                CU5816AServerHandler handler = DeviceServerManager.Single.GetServerHander<CU5816AServerHandler>(ip);
                if (handler != null && handler.Device != null)
                {
                    // Set before any reply is sent, so the operatorLog passed with the reply names
                    // the device; skipped when the handler or its Device is null.
                    operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989),
                                                    handler.Device.Name,
                                                    handler.Device.ObjectType,
                                                    handler.Device.ID);
                }

                if (handler != null && handler.IsConnect)
                {
                    // The reply goes out only when the handler invokes this callback with a result
                    // code; rndMsgID, messageBag and operatorLog are captured for that moment.
                    handler.Msg0xCU5816007Handler(holidayInfos, (resultCode) =>
                    {
                        if (resultCode.IsOK())
                        {
                            yktClientHandler.SendRespondMessageBag(communicator,
                                                                        rndMsgID,
                                                                        YKTResultCode.OK,
                                                                        messageBag.Head.OrderID,
                                                                        operatorLog,
                                                                        new List<object>(),
                                                                        0);
                        }
                        else
                        {
                            // A non-OK code is forwarded as is, through the overload that sends no
                            // data list.
                            yktClientHandler.SendRespondMessageBag(communicator,
                                                                        rndMsgID,
                                                                       resultCode,
                                                                        messageBag.Head.OrderID,
                                                                        operatorLog);
                        }
                    });
                }
                else
                {
                    yktClientHandler.SendRespondMessageBag(communicator,
                                                                rndMsgID,
                                                                YKTResultCode.DeviceOffline,
                                                                messageBag.Head.OrderID,
                                                                operatorLog);
                }
            }
        }
    }
}
