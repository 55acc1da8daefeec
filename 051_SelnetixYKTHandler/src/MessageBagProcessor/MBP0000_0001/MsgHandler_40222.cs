/*
 * Passes a client's change to the DK402 exit setting on to the device handler and returns the
 * device's result to the client. The request's first data item holds the DK402SysInfo. Its
 * device's object type decides whether the network handler, keyed by IP, or the serial-port
 * handler, keyed by the device object, is used. After the operator log records which device was
 * targeted, Msg0x00040222Handler runs with a callback that sends the 0x00050222 reply echoing the
 * request's OrderID. A missing or unconnected handler produces a device-offline reply.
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
    /// 修改出门设置
    /// </summary>
    public class MsgHandler_40222 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            // Request ID for the exit-button setting; 0x00050222 is the reply ID.
            get { return YKTMessageID.YKT_0x00040222; }
        }

        /// <summary>
        /// Text shown for this processor, taken from the language table so it follows the current
        /// UI language.
        /// </summary>
        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2140); }
        }

        /// <summary>
        /// The argument checks and the login check return without sending anything, so the client
        /// gets no answer in those cases.
        /// </summary>
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null || messageBag == null)
            {
                return;
            }

            // Every reply in this method, whether success, failure or offline, uses this ID rather
            // than MsgID.
            int rndMsgID = YKTMessageID.YKT_0x00050222;
            var dk402SysInfo = messageBag.MessageData[0] as DK402SysInfo;

            if (!yktClientHandler.HasLogin)
            {
                return;
            }

            //判断是否是网络设备or串口服务器
            if (BaseObject.IsSubclassOf(dk402SysInfo.Device.ObjectType, ObjectType.DK402))
            {
                // Network branch: the device is read as an MJNetDevice and its IP selects the
                // handler.
                var deviceServer = DeviceServerManager.Single.GetServerHander<DK402ServerHandler>((dk402SysInfo.Device as MJNetDevice).IP);

                // The log is only enriched when a handler with a device record exists; the values
                // come from the handler's record, not from the request.
                if (deviceServer != null && deviceServer.Device != null)
                {
                    operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), deviceServer.Device.Name, deviceServer.Device.ObjectType, deviceServer.Device.ID);
                }

                // A handler that is registered but not connected is not called; it falls through
                // to the offline reply.
                if (deviceServer != null && deviceServer.IsConnect)
                {
                    // Sending is deferred to this callback, which receives the device's result
                    // code and any result data.
                    deviceServer.Msg0x00040222Handler(dk402SysInfo, (resultCode, resultInfo) =>
                    {
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            // On success, resultInfo is wrapped as the single payload item; on
                            // failure, the code is sent without data.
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
                // Serial branch, for devices outside the DK402 subtype tree: the handler is found
                // from the MJSerialPortDevice object.
                var deviceServer = DeviceServerManager.Single.GetServerHander<SP_DK402ServerHandler>(dk402SysInfo.Device as MJSerialPortDevice);

                if (deviceServer != null && deviceServer.Device != null)
                {
                    operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), deviceServer.Device.Name, deviceServer.Device.ObjectType, deviceServer.Device.ID);
                }

                // Same connection check and callback handling as the network branch.
                if (deviceServer != null && deviceServer.IsConnect)
                {
                    deviceServer.Msg0x00040222Handler(dk402SysInfo, (resultCode, resultInfo) =>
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
                    // Offline reply for a serial device with no handler or no connection.
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
                }
            }
        }
    }
}
