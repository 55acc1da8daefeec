/*
 * Handles request 0x39800C. It finds the F398 device handler for the external device ID in slot 0
 * and passes it HttpServerHelper.Single.Url. Non-F398 devices also get two flags taken from slots
 * 2 and 3. Which device method runs depends on the handler's DeviceType: ObjectType.F398 takes
 * only the address, any other type takes the address plus both flags as 1 or 0. Replies go out as
 * 0x49800C: the device's result code with an empty data list, or DeviceOffline with null data when
 * the device is missing or disconnected. A client that hasn't logged in gets nothing.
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
using Selnetix.Http;

namespace Selnetix.YKT.Handler.MessageBagProcessor.F390
{
    /// <summary>
    /// Holds no fields; everything comes in through ProcessMessageBag's arguments.
    /// </summary>
    public class MsgHandler_F398000C : BaseMessageBagProcessor
    {
        /// <summary>
        /// The reply ID is this value plus 0x100000: 0x39800C becomes 0x49800C.
        /// </summary>
        public override int MsgID
        {
            get { return 0x39800C; }/**< 消息ID */
        }

        /// <summary>
        /// Read fresh from the language table with this class's key on every access.
        /// </summary>
        public override string Descript
        {
            get
            {
                return Language.LanguageManager.GetString(Language.CommKey.Comm_Key2475);
            }/**< 消息描述 */
        }

        /// <summary>
        /// The reply is either left to a device callback or sent immediately as DeviceOffline.
        /// Nothing is sent when the communicator or message is null or the client isn't logged in.
        /// </summary>
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            // Without the communicator or the request head's OrderID no reply can be addressed, so
            // the method simply returns.
            if (communicator != null && messageBag != null)
            {
                //回复消息ID
                int rndMsgID = 0x49800C;

                // Slot 0 is the external device ID used for the handler lookup.
                string externalDeviceId = (string)(messageBag.MessageData[0]);
                string uploadUrl = (string)(messageBag.MessageData[1]);
                // Slots 2 and 3 are unboxed straight to bool, so a null or non-bool value throws
                // here, before the login check.
                bool uploadPhoto = (bool)(messageBag.MessageData[2]);
                bool retainUploaded = (bool)(messageBag.MessageData[3]);

                // Not being logged in skips everything, including the DeviceOffline reply.
                if (yktClientHandler.HasLogin)
                {                 
                    // A null result means no F398 handler was found for the ID and leads to the
                    // DeviceOffline reply.
                    Selnetix.YKT.Devices.F398ServerHandler f398ServerHandler = Selnetix.YKT.Devices.DeviceServerManager.Single.GetServerHander<Selnetix.YKT.Devices.F398ServerHandler>(externalDeviceId);
                    if (f398ServerHandler != null && f398ServerHandler.Device != null)
                    {
                        // The operator log detail is set only when the device record exists.
                        operatorLog.DetailContent = string.Format(Language.LanguageManager.GetString(Language.CommKey.Comm_Key1989), f398ServerHandler.Device.Name, f398ServerHandler.Device.ObjectType, f398ServerHandler.Device.ID);
                    }

                    // Covers both a missing handler and a disconnected one, which get the same
                    // DeviceOffline reply with null data.
                    if (f398ServerHandler != null && f398ServerHandler.IsConnect)
                    {
                        // The variable holds the handler's DeviceType, not an address; only the
                        // comparison below uses it.
                        var url = f398ServerHandler.DeviceType;
                        // Only ObjectType.F398 takes the address-only call; every other device
                        // type goes to the F395 variant with flags.
                        if (url == ObjectType.F398)
                        {
                            // The reply is sent from the callback with an empty, non-null data
                            // list, so the client gets a result code and no values.
                            f398ServerHandler.Msg0x0000000CHandler(HttpServerHelper.Single.Url, resultCode =>
                            {
                                //发送回复消息总包
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
                                resultCode,//结果代码
                                messageBag.Head.OrderID,
                                operatorLog,
                                new List<object>(),
                                msgOrderNO: 0);
                            });
                        }
                        else
                        {
                            // The booleans become ints for the device call: uploadPhoto true gives
                            // 1, retainUploaded false gives 0.
                            f398ServerHandler.Msg0x0000000CHandlerF395(HttpServerHelper.Single.Url, uploadPhoto ? 1 : 0, retainUploaded ? 1 : 0, resultCode =>
                            {
                                //发送回复消息总包
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
                                resultCode,//结果代码
                                messageBag.Head.OrderID,
                                operatorLog,
                                new List<object>(),
                                msgOrderNO: 0);
                            });
                        }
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
