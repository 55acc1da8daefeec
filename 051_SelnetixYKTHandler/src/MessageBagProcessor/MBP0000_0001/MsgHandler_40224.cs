/*
 * Sends a client's request to change a DK402 name setting through to the device handler and
 * answers the client with the result. The DK402SysInfo in the first message item names the device.
 * A DK402 subtype is served by the network handler registered under its IP, and any other type by
 * the serial-port handler registered for the device object. Once the operator log names the target
 * device, Msg0x00040224Handler runs with a callback that sends the 0x00050224 reply carrying the
 * request's OrderID. If no connected handler is found, the reply is device-offline.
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
    ///修改门禁侧听器名称
    /// </summary>
    public class MsgHandler_40224 : BaseMessageBagProcessor
    {
        /// <summary>
        /// Request ID this processor answers; a response goes out under the matching 0x0005xxxx ID, not
        /// this one.
        /// </summary>
        public override int MsgID
        {
            get { return YKTMessageID.YKT_0x00040224; }
        }

        /// <summary>
        /// Description text for this processor, resolved through LanguageManager.
        /// </summary>
        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2142); }
        }

        /// <summary>
        /// The client is answered only after the argument and login checks pass; failing either
        /// returns silently.
        /// </summary>
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null || messageBag == null)
            {
                return;
            }

            // The reply ID is fixed here so the network, serial and offline paths all answer under
            // the same ID.
            int rndMsgID = YKTMessageID.YKT_0x00050224;
            // The as cast leaves this null when the first item has a different type.
            var dk402SysInfo = messageBag.MessageData[0] as DK402SysInfo;

            // No reply is sent to a client that has not logged in.
            if (!yktClientHandler.HasLogin)
            {
                return;
            }

            //判断是否是网络设备or串口服务器
            if (BaseObject.IsSubclassOf(dk402SysInfo.Device.ObjectType, ObjectType.DK402))
            {
                // The handler for a network DK402 is keyed by the IP of the MJNetDevice.
                var deviceServer = DeviceServerManager.Single.GetServerHander<DK402ServerHandler>((dk402SysInfo.Device as MJNetDevice).IP);

                // The log detail describes the device the handler holds, using the Comm_Key1989
                // template; without a handler or device record, it is left unchanged.
                if (deviceServer != null && deviceServer.Device != null)
                {
                    operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), deviceServer.Device.Name, deviceServer.Device.ObjectType, deviceServer.Device.ID);
                }

                // IsConnect gates the device call, so a known but disconnected device is answered
                // as offline.
                if (deviceServer != null && deviceServer.IsConnect)
                {
                    // The reply is sent from inside this callback, using whatever code and info
                    // the device handler reports.
                    deviceServer.Msg0x00040224Handler(dk402SysInfo, (resultCode, resultInfo) =>
                    {
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            // Success adds resultInfo as the only payload item.
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object> { resultInfo });
                        }
                        else
                        {
                            // Failure codes are passed through to the client without data.
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog);
                        }
                    });
                }
                else
                {
                    // Having no handler is reported the same way as a disconnected one: an
                    // device-offline code.
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
                }
            }
            else
            {
                // Non-DK402 types are routed to the serial-port handler, looked up with the
                // MJSerialPortDevice itself.
                var deviceServer = DeviceServerManager.Single.GetServerHander<SP_DK402ServerHandler>(dk402SysInfo.Device as MJSerialPortDevice);

                // Same log enrichment as the network branch.
                if (deviceServer != null && deviceServer.Device != null)
                {
                    operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), deviceServer.Device.Name, deviceServer.Device.ObjectType, deviceServer.Device.ID);
                }

                if (deviceServer != null && deviceServer.IsConnect)
                {
                    // Serial devices use the same callback pattern, with the reply going out when
                    // the handler reports back.
                    deviceServer.Msg0x00040224Handler(dk402SysInfo, (resultCode, resultInfo) =>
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
                    // Offline reply when no connected serial handler exists.
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
                }
            }
        }
    }
}
