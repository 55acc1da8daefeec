/*
 * Handles message 0x00040225 by passing the DK402SysInfo from the request to the server handler
 * for its device, then relaying that handler's result as the reply. Network devices (MJNetDevice
 * or a subclass) are looked up by IP as a DK402ServerHandler. Every other device is looked up as
 * an SP_DK402ServerHandler. Both branches take the same steps: fill the log detail when the
 * handler has a device, reply DeviceOffline when there is no handler or it is not connected, and
 * otherwise forward the call, replying with the result info on OK.
 */
using System;
using Selnetix.Communication;
using Selnetix.Comm;
using Selnetix.DataStructure;
using System.Collections.Generic;
using Selnetix.YKT.Protocol;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Devices;
using Selnetix.Language;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    public class MsgHandler_40225 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return 0x00040225; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2143); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null || messageBag == null) return;
            // The reply ID is the request ID plus 0x00010000, so 0x00040225 becomes 0x00050225.
            int rndMsgID = 0x00050225;
            DK402SysInfo dkSysInfo = messageBag.MessageData[0] as DK402SysInfo;
            // A client without a login gets no reply.
            if (!yktClientHandler.HasLogin) return;
            // The subclass test accepts MJNetDevice and any type derived from it; those devices
            // are found by their IP.
            if (BaseObject.IsSubclassOf(dkSysInfo.Device.ObjectType, ObjectType.MJNetDevice))
            {
                DK402ServerHandler serverHandler = DeviceServerManager.Single.GetServerHander<DK402ServerHandler>((dkSysInfo.Device as MJNetDevice).IP);
                // The log detail is set whatever the connection state, so an offline device is
                // still named in the log.
                if (serverHandler != null && serverHandler.Device != null)
                {
                    operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), serverHandler.Device.Name, serverHandler.Device.ObjectType, serverHandler.Device.ID);
                }

                // A missing handler and a disconnected handler both reply DeviceOffline; the
                // request reaches the device only when the handler is connected.
                if (serverHandler != null && serverHandler.IsConnect)
                {
                    serverHandler.Msg0x00040225Handler(dkSysInfo,
                        (resultCode, resultInfo) =>
                        {
                            // Only an OK reply carries resultInfo; any other code from the device
                            // handler is passed back unchanged with no data.
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object>() { resultInfo });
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
                // The serial branch looks up its handler by the device object itself, not by IP.
                SP_DK402ServerHandler serverHandler = DeviceServerManager.Single.GetServerHander<SP_DK402ServerHandler>(dkSysInfo.Device as MJSerialPortDevice);
                if (serverHandler != null && serverHandler.Device != null)
                {
                    operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), serverHandler.Device.Name, serverHandler.Device.ObjectType, serverHandler.Device.ID);
                }

                // The same offline rule as the network branch applies: no handler, or one that is
                // not connected, replies DeviceOffline.
                if (serverHandler != null && serverHandler.IsConnect)
                {
                    serverHandler.Msg0x00040225Handler(dkSysInfo,
                        (resultCode, resultInfo) =>
                        {
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object>() { resultInfo });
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
        }
    }
}
