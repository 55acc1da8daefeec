/*
 * Forwards a client's request to change the valid state of a DK402 door-state sensor to the
 * handler serving that device, and relays the device's answer back to the client.
 * ProcessMessageBag reads the settings from the first message item and picks a network or
 * serial-port handler by the device's object type. It then notes the device in the operator log
 * and calls the handler with a callback. The reply goes out from that callback under the request's
 * OrderID; with no connected handler, a device-offline reply is sent at once.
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
    /// 修改门状态传感器有效状态
    /// </summary>
    public class MsgHandler_40221 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            // Request ID for the door-sensor valid state; 0x00050221 is the reply ID.
            get { return YKTMessageID.YKT_0x00040221; }
        }

        /// <summary>
        /// Localized description of this processor, looked up in the language table by key.
        /// </summary>
        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2139); }//修改门状态有效驱动
        }

        /// <summary>
        /// A null communicator or message bag, or a client that has not logged in, ends the call
        /// with no reply; every other path ends in a SendRespondMessageBag call, either directly or
        /// from the callback.
        /// </summary>
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null || messageBag == null)
            {
                return;
            }

            int rndMsgID = YKTMessageID.YKT_0x00050221;
            // The as cast gives null instead of throwing when the first item is not a
            // DK402SysInfo.
            var dk402SysInfo = messageBag.MessageData[0] as DK402SysInfo;

            if (!yktClientHandler.HasLogin)
            {
                return;
            }

            //判断是否是网络设备or串口服务器
            if (BaseObject.IsSubclassOf(dk402SysInfo.Device.ObjectType, ObjectType.DK402))
            {
                // DK402 subtypes are treated as network devices, so the handler is looked up by
                // the MJNetDevice's IP address.
                var deviceServer = DeviceServerManager.Single.GetServerHander<DK402ServerHandler>((dk402SysInfo.Device as MJNetDevice).IP);

                // The log detail comes from the handler's own device record, formatted with the
                // Comm_Key1989 template; if no handler is found, the log keeps whatever it held
                // before.
                if (deviceServer != null && deviceServer.Device != null)
                {
                    operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), deviceServer.Device.Name, deviceServer.Device.ObjectType, deviceServer.Device.ID);
                }

                if (deviceServer != null && deviceServer.IsConnect)
                {
                    // The reply is built inside this callback, so resultCode and resultInfo come
                    // from the device side rather than from this method.
                    deviceServer.Msg0x00040221Handler(dk402SysInfo, (resultCode, resultInfo) =>
                    {
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            // A successful result carries resultInfo as the single payload item; a
                            // failure sends the code alone.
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
                    // Both a missing and a disconnected handler reply with the offline
                    // code.
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
                }
            }
            else
            {
                // Any device that is not a DK402 subtype goes to the serial-port handler, which is
                // looked up by the device object itself instead of an IP.
                var deviceServer = DeviceServerManager.Single.GetServerHander<SP_DK402ServerHandler>(dk402SysInfo.Device as MJSerialPortDevice);

                if (deviceServer != null && deviceServer.Device != null)
                {
                    operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), deviceServer.Device.Name, deviceServer.Device.ObjectType, deviceServer.Device.ID);
                }

                if (deviceServer != null && deviceServer.IsConnect)
                {
                    deviceServer.Msg0x00040221Handler(dk402SysInfo, (resultCode, resultInfo) =>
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
                    // The serial branch gives the same offline answer as the network branch.
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
                }
            }
        }
    }
}
