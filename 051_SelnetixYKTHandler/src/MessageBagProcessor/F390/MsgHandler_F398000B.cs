/*
 * Handles request 0x39800B. It reads an external device ID and a DateTime from the payload, finds
 * the F398 device handler for that ID, and passes the time to Msg0x0000000BHandler. A connected
 * device answers through a callback, and the client gets reply 0x49800B with the device's result
 * code and the time echoed back. A missing or disconnected device gets an immediate DeviceOffline
 * reply. A null communicator or message, or a client that hasn't logged in, gets no reply.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Selnetix.Comm;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;
using Selnetix.Communication;
using Selnetix.YKT.DBManager;
using Selnetix.DataStructure;
using Selnetix.DataBase;
using Selnetix.YKT.Devices;

namespace Selnetix.YKT.Handler.MessageBagProcessor.F390
{
    /// <summary>
    /// Holds no fields; all state comes in through ProcessMessageBag's arguments.
    /// </summary>
    public class MsgHandler_F398000B : BaseMessageBagProcessor
    {
        /// <summary>
        /// The reply ID used below is this value plus 0x100000: 0x39800B + 0x100000 = 0x49800B.
        /// </summary>
        public override int MsgID
        {
            get { return 0x39800B; }/**< 消息ID */
        }

        /// <summary>
        /// Looked up from the language table with this class's own key on every read.
        /// </summary>
        public override string Descript
        {
            get
            {
                return Language.LanguageManager.GetString(Language.CommKey.Comm_Key2474);
            }/**< 消息描述 */
        }

        /// <summary>
        /// Ends one of three ways: the reply is left to the device callback, a DeviceOffline reply
        /// goes out at once, or nothing is sent.
        /// </summary>
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            // A reply needs both the channel and the request head's OrderID, so without either the
            // method returns silently.
            if (communicator != null && messageBag != null)
            {
                //回复消息ID
                int rndMsgID = 0x49800B;

                // The payload is positional: slot 0 is the device ID and slot 1 the time. Both
                // casts run before the login check.
                string externalDeviceId = (string)(messageBag.MessageData[0]);
                // Unboxing to DateTime throws if slot 1 is null or holds another type.
                DateTime dtime = (DateTime)messageBag.MessageData[1];

                // A client that hasn't logged in gets no reply at all, not even an error code.
                if (yktClientHandler.HasLogin)
                {
                    // A null result is handled like a disconnected device by the IsConnect test
                    // below.
                    Selnetix.YKT.Devices.F398ServerHandler f398ServerHandler = Selnetix.YKT.Devices.DeviceServerManager.Single.GetServerHander<Selnetix.YKT.Devices.F398ServerHandler>(externalDeviceId);
                    if (f398ServerHandler != null && f398ServerHandler.Device != null)
                    {
                        // The log detail is filled in only when the device record is known;
                        // otherwise the operator log keeps whatever detail it already had.
                        operatorLog.DetailContent = string.Format(Language.LanguageManager.GetString(Language.CommKey.Comm_Key1989), f398ServerHandler.Device.Name, f398ServerHandler.Device.ObjectType, f398ServerHandler.Device.ID);
                    }

                    // Both a missing handler and a disconnected one fall to the else branch. That
                    // branch replies DeviceOffline with null data, not an empty list.
                    if (f398ServerHandler != null && f398ServerHandler.IsConnect)
                    {
                        // This branch sends its reply only from inside the callback, so the result
                        // code is whatever the device handler reports. The closure captures dtime,
                        // communicator, messageBag and operatorLog for that later send.
                        f398ServerHandler.Msg0x0000000BHandler(dtime, (resultCode) =>
                            {
                                //发送回复消息总包
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
                                resultCode,//结果代码
                                messageBag.Head.OrderID,
                                operatorLog,
                                new List<object>() { dtime },
                                msgOrderNO: 0);
                            });
                    }
                    else
                    {
                        //发送回复消息总包
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
                        YKTResultCode.DeviceOffline,//结果代码
                        messageBag.Head.OrderID,
                        operatorLog,
                        null,
                        msgOrderNO: 0);
                    }
                }
            }
        }
    }
}
