/*
 * Handles request 0x398010. It reads the external device ID and a Keepalive object and hands the
 * Keepalive to the device's Msg0x00000010Handler. The callback sends reply 0x498010 with the
 * device's result code and an empty data list. A missing or disconnected device gets DeviceOffline
 * with null data at once. A null communicator or message, or a client without login, gets no
 * reply.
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
using Selnetix.F398.Struct;

namespace Selnetix.YKT.Handler.MessageBagProcessor.F390
{
    /// <summary>
    /// Holds no fields; the request and reply channel arrive as ProcessMessageBag arguments.
    /// </summary>
    public class MsgHandler_F3980010 : BaseMessageBagProcessor
    {
        /// <summary>
        /// Reply ID is this plus 0x100000: 0x398010 becomes 0x498010.
        /// </summary>
        public override int MsgID
        {
            get { return 0x398010; }/**< 消息ID */
        }

        /// <summary>
        /// Looked up from the language table with this class's key on every read.
        /// </summary>
        public override string Descript
        {
            get
            {
                return Language.LanguageManager.GetString(Language.CommKey.Comm_Key2479);
            }/**< 消息描述 */
        }

        /// <summary>
        /// The reply is left to the device callback, sent immediately as DeviceOffline, or not sent
        /// at all.
        /// </summary>
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            // Both are needed for any reply, since the head's OrderID ties the reply to the
            // request.
            if (communicator != null && messageBag != null)
            {
                //回复消息ID
                int rndMsgID = 0x498010;

                // A direct cast, so a non-string slot 0 throws before login is checked.
                string externalDeviceId = (string)(messageBag.MessageData[0]);
                // Unlike the cast above, 'as' yields null when slot 1 isn't a Keepalive. That null
                // is passed to the device handler unchanged.
                Keepalive keepalive = messageBag.MessageData[1] as Keepalive;
                // Without login nothing is sent, not even DeviceOffline.
                if (yktClientHandler.HasLogin)
                {
                    // A null result, meaning no handler for the ID, is routed to the DeviceOffline
                    // reply by the check below.
                    Selnetix.YKT.Devices.F398ServerHandler f398ServerHandler = Selnetix.YKT.Devices.DeviceServerManager.Single.GetServerHander<Selnetix.YKT.Devices.F398ServerHandler>(externalDeviceId);
                    if (f398ServerHandler != null && f398ServerHandler.Device != null)
                    {
                        // Filled in only when the device record is known.
                        operatorLog.DetailContent = string.Format(Language.LanguageManager.GetString(Language.CommKey.Comm_Key1989), f398ServerHandler.Device.Name, f398ServerHandler.Device.ObjectType, f398ServerHandler.Device.ID);
                    }

                    // A missing and a disconnected device both get DeviceOffline with null data.
                    if (f398ServerHandler != null && f398ServerHandler.IsConnect)
                    {
                        // The reply goes out from the callback with the device's result code and
                        // an empty, non-null list.
                        f398ServerHandler.Msg0x00000010Handler(keepalive ,resultCode =>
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
