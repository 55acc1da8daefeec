/*
 * Handles request 0x39800D, which carries only the external device ID. The reply 0x49800D returns
 * an address string and two booleans read back from the device. For an ObjectType.F398 handler,
 * the callback supplies only the result code and address, and the two booleans come from the
 * handler's CurrentDevice. For any other type, the callback supplies all three values, with the
 * integer flags turned into booleans by a greater-than-zero test. A missing or disconnected device
 * gets DeviceOffline with null data, and a client that hasn't logged in gets no reply.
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
    /// Holds no fields; all inputs arrive as ProcessMessageBag arguments.
    /// </summary>
    public class MsgHandler_F398000D : BaseMessageBagProcessor
    {
        /// <summary>
        /// Reply ID is this plus 0x100000: 0x39800D becomes 0x49800D.
        /// </summary>
        public override int MsgID
        {
            get { return 0x39800D; }/**< 消息ID */
        }

        /// <summary>
        /// Looked up from the language table with this class's key each time it is read.
        /// </summary>
        public override string Descript
        {
            get
            {
                return Language.LanguageManager.GetString(Language.CommKey.Comm_Key2476);
            }/**< 消息描述 */
        }

        /// <summary>
        /// The reply is either produced inside a device callback or sent at once as DeviceOffline.
        /// It is skipped entirely on a null communicator or message, or without login.
        /// </summary>
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            // Both are needed to send a reply: the channel to send on and the head's OrderID to
            // match the request.
            if (communicator != null && messageBag != null)
            {
                //回复消息ID
                int rndMsgID = 0x49800D;

                // This request has a single payload slot; a non-string value there throws on the
                // cast.
                string externalDeviceId = (string)(messageBag.MessageData[0]);

                // No login means no reply of any kind.
                if (yktClientHandler.HasLogin)
                {                  
                    // A null lookup result is treated as offline by the IsConnect test below.
                    Selnetix.YKT.Devices.F398ServerHandler f398ServerHandler = Selnetix.YKT.Devices.DeviceServerManager.Single.GetServerHander<Selnetix.YKT.Devices.F398ServerHandler>(externalDeviceId);
                    if (f398ServerHandler != null && f398ServerHandler.Device != null)
                    {
                        // Filled in only when the handler and its device record both exist.
                        operatorLog.DetailContent = string.Format(Language.LanguageManager.GetString(Language.CommKey.Comm_Key1989), f398ServerHandler.Device.Name, f398ServerHandler.Device.ObjectType, f398ServerHandler.Device.ID);
                    }

                    // A missing handler and a disconnected one get the same DeviceOffline reply
                    // with null data.
                    if (f398ServerHandler != null && f398ServerHandler.IsConnect)
                    {
                        // Both branches build the reply list in the same order (address, then two
                        // booleans), so the client can read it by position whichever path ran.
                        var type = f398ServerHandler.DeviceType;

                        // Mdu terminals report just the address; the two flags go out as the
                        // device's saved ones, so the client keeps what it shows.
                        if (type == ObjectType.F398)
                        {
                            // CurrentDevice is read when the callback runs, not when the request
                            // arrives, so the two flags reflect the handler's state at reply time.
                            f398ServerHandler.Msg0x0000000DHandler((resultCode, resultUrl) =>
                            {
                                //发送回复消息总包
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
                                resultCode,//结果代码
                                messageBag.Head.OrderID,
                                operatorLog,
                                new List<object>() { resultUrl, f398ServerHandler.CurrentDevice.UseCaptureHead, f398ServerHandler.CurrentDevice.UseOfflineRecord },
                                msgOrderNO: 0);
                            });
                        }
                        else
                        {
                            // The flags arrive as ints and any positive value maps to true, so 2
                            // gives true and 0 or -1 gives false.
                            f398ServerHandler.Msg0x0000000DHandlerF395((resultCode, resultUrl, uploadPhoto, retainUploaded) =>
                            {
                                //发送回复消息总包
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
                                resultCode,//结果代码
                                messageBag.Head.OrderID,
                                operatorLog,
                                new List<object>() { resultUrl, uploadPhoto > 0, retainUploaded > 0 },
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
