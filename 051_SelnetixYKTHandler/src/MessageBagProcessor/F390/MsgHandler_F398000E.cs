/*
 * Handles request 0x39800E, whose payload holds only the external device ID. A connected F398
 * handler runs Msg0x0000000EHandler. Its callback sends reply 0x49800E with the device's result
 * code and an empty data list. A device that can't be found or isn't connected gets DeviceOffline
 * with null data straight away. A null communicator or message, or a client without login, gets no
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

namespace Selnetix.YKT.Handler.MessageBagProcessor.F390
{
    /// <summary>
    /// Holds no fields; all state arrives through ProcessMessageBag's arguments.
    /// </summary>
    public class MsgHandler_F398000E : BaseMessageBagProcessor
    {
        /// <summary>
        /// Reply ID is this plus 0x100000: 0x39800E becomes 0x49800E.
        /// </summary>
        public override int MsgID
        {
            get { return 0x39800E; }/**< 消息ID */
        }

        /// <summary>
        /// Fetched from the language table with this class's key on every read.
        /// </summary>
        public override string Descript
        {
            get
            {
                return Language.LanguageManager.GetString(Language.CommKey.Comm_Key2477);
            }/**< 消息描述 */
        }

        /// <summary>
        /// The outcome is a callback reply, an immediate DeviceOffline reply, or nothing.
        /// </summary>
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            // A reply needs the channel and the request head's OrderID; without either the method
            // returns without a word.
            if (communicator != null && messageBag != null)
            {
                //回复消息ID
                int rndMsgID = 0x49800E;

                // A non-string value in slot 0 throws on this cast, before login is checked.
                string externalDeviceId = (string)(messageBag.MessageData[0]);

                // Without login nothing is sent, not even DeviceOffline.
                if (yktClientHandler.HasLogin)
                {
                    // No handler found leaves this null, which the IsConnect test below treats as
                    // offline.
                    Selnetix.YKT.Devices.F398ServerHandler f398ServerHandler = Selnetix.YKT.Devices.DeviceServerManager.Single.GetServerHander<Selnetix.YKT.Devices.F398ServerHandler>(externalDeviceId);
                    if (f398ServerHandler != null && f398ServerHandler.Device != null)
                    {
                        // Set only when the device record is known; otherwise the log detail is
                        // left as it was.
                        operatorLog.DetailContent = string.Format(Language.LanguageManager.GetString(Language.CommKey.Comm_Key1989), f398ServerHandler.Device.Name, f398ServerHandler.Device.ObjectType, f398ServerHandler.Device.ID);
                    }

                    // Both the null and the disconnected case fall to the DeviceOffline reply,
                    // which passes null data rather than an empty list.
                    if (f398ServerHandler != null && f398ServerHandler.IsConnect)
                    {
                        // The reply goes out only from inside this callback, with whatever result
                        // code the device handler passes in.
                        f398ServerHandler.Msg0x0000000EHandler(resultCode =>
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
