/*
 * Relays a client's change to the DK402 open-door setting to the handler for that device and
 * reports the device's answer. The DK402SysInfo in the first data item is routed by object type.
 * Network DK402 subtypes use a handler found by IP, and other devices use a serial-port handler
 * found by the device object. The operator log is filled from the handler's device record before
 * Msg0x00040223Handler is called. The callback then sends the 0x00050223 reply with the request's
 * OrderID; an absent or disconnected handler gets a device-offline reply instead.
 */
using System.Collections.Generic;

using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Protocol;


namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    /// <summary>
    /// 修改开门设置
    /// </summary>
    public class MsgHandler_40223 : BaseMessageBagProcessor
    {
        /// <summary>
        /// Request ID this processor is registered for; the answer is sent as 0x00050223.
        /// </summary>
        public override int MsgID
        {
            get { return YKTMessageID.YKT_0x00040223; }
        }

        /// <summary>
        /// Localized label for this processor.
        /// </summary>
        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2141); }
        }

        /// <summary>
        /// Returning on null arguments or on a client that is not logged in sends nothing back.
        /// </summary>
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null || messageBag == null)
            {
                return;
            }

            // Reply ID used by all three reply calls below.
            int rndMsgID = YKTMessageID.YKT_0x00050223;
            // Only the first item of MessageData is read; it is expected to hold the DK402SysInfo.
            var dk402SysInfo = messageBag.MessageData[0] as DK402SysInfo;

            if (!yktClientHandler.HasLogin)
            {
                return;
            }

            //判断是否是网络设备or串口服务器
            if (BaseObject.IsSubclassOf(dk402SysInfo.Device.ObjectType, ObjectType.DK402))
            {
                // For DK402 subtypes, the device is taken as an MJNetDevice, and the handler
                // registry is searched by its IP.
                var deviceServer = DeviceServerManager.Single.GetServerHander<DK402ServerHandler>((dk402SysInfo.Device as MJNetDevice).IP);

                // Name, object type and ID of the handler's device go into the log through the
                // Comm_Key1989 format string.
                if (deviceServer != null && deviceServer.Device != null)
                {
                    operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), deviceServer.Device.Name, deviceServer.Device.ObjectType, deviceServer.Device.ID);
                }

                // Both a missing handler and one whose IsConnect is false skip the device call.
                if (deviceServer != null && deviceServer.IsConnect)
                {
                    // The response is sent from this callback once the device handler supplies a
                    // result code and result info.
                    deviceServer.Msg0x00040223Handler(dk402SysInfo, (resultCode, resultInfo) =>
                    {
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            // A code accepted by IsOK sends resultInfo as a one-item payload;
                            // other codes are sent with no payload.
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object> { resultInfo });
                        }
                        else
                        {
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog);
                        }
                    });
                }
                else
                {
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
                }
            }
            else
            {
                // Devices that are not DK402 subtypes are handled as serial-port devices, with the
                // handler located by the device object.
                var deviceServer = DeviceServerManager.Single.GetServerHander<SP_DK402ServerHandler>(dk402SysInfo.Device as MJSerialPortDevice);

                if (deviceServer != null && deviceServer.Device != null)
                {
                    operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), deviceServer.Device.Name, deviceServer.Device.ObjectType, deviceServer.Device.ID);
                }

                // This mirrors the network branch: the handler is called only when it exists and
                // is connected.
                if (deviceServer != null && deviceServer.IsConnect)
                {
                    deviceServer.Msg0x00040223Handler(dk402SysInfo, (resultCode, resultInfo) =>
                    {
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object> { resultInfo });
                        }
                        else
                        {
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog);
                        }
                    });
                }
                else
                {
                    // Device-offline reply for the serial case.
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
                }
            }
        }
    }
}
