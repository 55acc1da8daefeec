/*
 * Answers a client request that carries a device and a password string by passing the password to
 * the server handler registered for that device's IP and replying with the outcome. The reply is
 * sent from the handler's callback when the device is connected, or straight away with an offline
 * code otherwise. Requests from a client that has not logged in get no reply.
 */
using System;
using System.Collections.Generic;
using Selnetix.Cloud.Protocol;
using Selnetix.Comm;
using Selnetix.DataBase;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.DBManager;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Protocol;
using Newtonsoft.Json;
using Selnetix.FC8800.Struct;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    public class MsgHandler_5816A036 : BaseMessageBagProcessor
    {
        public override int MsgID { get { return 0x5816036; } }
        public override string Descript { get { return LanguageManager.GetString(CommKey.Comm_Key2036); } }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                // The same response ID is used for the success, failure and offline replies.
                var rndMsgID = 0x6816036;
                // The payload is positional: slot 0 holds the device and slot 1 holds the
                // password.
                var device = messageBag.MessageData[0] as MJNetDevice;
                var md5Pwd = (string)messageBag.MessageData[1];
                if (yktClientHandler.HasLogin)
                {
                    var cu = DeviceServerManager.Single.GetServerHander<CU5816AServerHandler>(device.IP);
                    // The log detail is filled before the connection check, so offline replies
                    // carry it too.
                    if (cu != null && cu.Device != null) operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), cu.Device.Name, cu.Device.ObjectType, cu.Device.ID);

                    if (cu != null && cu.IsConnect)
                    {
                        cu.Msg0xCU5816035Handler(md5Pwd, (resultCode, authorize) =>
                        {
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                // The authorize value is attached only on success.
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object> { authorize });
                            }
                            else
                            {
                                // The device's failure code is passed back unchanged.
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog);
                            }
                        });
                    }
                    else
                    {
                        // This reply covers both a missing handler and one that is not connected.
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
                    }
                }
            }
        }
    }
}
