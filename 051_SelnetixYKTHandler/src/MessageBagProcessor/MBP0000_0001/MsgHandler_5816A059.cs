/*
 * Asks a CU5816A device chosen by IP for port data and returns what the handler delivers to the
 * client. Only MessageData[0], the IP string, is read; the request carries no further input to the
 * device. For a logged-in client, the server handler is fetched, its device details are logged,
 * and Msg0xCU5816048Handler is called with just a callback. That callback receives a result code
 * plus portInfo and timeList, and sends them back on success. A missing or disconnected handler
 * gives DeviceOffline.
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
    /// A059 读取端口信息
    /// </summary>
    public class MsgHandler_5816A059 : BaseMessageBagProcessor
    {
        /// <summary>
        /// Request ID; answers are sent as 0x06816059.
        /// </summary>
        public override int MsgID
        {
            get
            {
                return 0x05816059;
            }
        }
        public override string Descript
        {
            get
            {
                // The description is read from the language table under Comm_Key2968.
                return LanguageManager.GetString(CommKey.Comm_Key2968);
            }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null || messageBag == null)
            {
                return;
            }
            int rndMsgID = 0x06816059;

            // A first item that is not a string throws InvalidCastException before the login
            // check.
            string ip = (string)messageBag.MessageData[0];

            // A client that has not logged in receives no reply.
            if (yktClientHandler.HasLogin)
            {
                CU5816AServerHandler handler = DeviceServerManager.Single.GetServerHander<CU5816AServerHandler>(ip);
                if (handler != null && handler.Device != null)
                {
                    // Recorded before the reply so the operatorLog sent with it names the device;
                    // skipped if no handler or device is present.
                    operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989),
                                                    handler.Device.Name,
                                                    handler.Device.ObjectType,
                                                    handler.Device.ID);
                }

                if (handler != null && handler.IsConnect)
                {
                    // The handler gets only a callback; the reply is sent when it calls back with
                    // a code and the two result values.
                    handler.Msg0xCU5816048Handler( (resultCode, portInfo, timeList) =>
                    {
                        if (resultCode.IsOK())
                        {
                            // On success, portInfo and then timeList form the data list, sent with
                            // the original OrderID and 0.
                            yktClientHandler.SendRespondMessageBag(communicator,
                                                                        rndMsgID,
                                                                        YKTResultCode.OK,
                                                                        messageBag.Head.OrderID,
                                                                        operatorLog,
                                                                        new List<object>() { portInfo, timeList },
                                                                        0);
                        }
                        else
                        {
                            // On failure neither portInfo nor timeList is sent; only the result
                            // code goes back.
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
