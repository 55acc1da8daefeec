/*
 * Handles request 0x40228 for a DK402 controller by sending it a command that takes nothing from
 * the request and relaying the controller's result code to the client. ProcessMessageBag reads the
 * target device from the first message item. It uses a network handler found by the device's IP,
 * or a serial-port handler found by the device object. It records that device in the operator log.
 * The reply is sent from the callback the handler invokes and carries the request's OrderID so the
 * client can match it to its request.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Selnetix.YKT.Protocol;
using Selnetix.YKT.DBManager;
using Selnetix.DataStructure;
using Selnetix.Communication;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Devices;
using Selnetix.Language;
using Selnetix.Comm;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    public class MsgHandler_40228 : BaseMessageBagProcessor
    {
        /// <summary>
        /// Request ID this processor answers; replies go out under the separate ID held in
        /// rndMsgID.
        /// </summary>
        public override int MsgID
        {
            get { return 0x40228; }
        }
        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2146); }
        }
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            // Without a communicator or a message there is nowhere to reply and nothing to act on,
            // so the method returns without sending anything.
            if (communicator != null && messageBag != null)
            {
                // Reply message ID, captured by the callbacks below so that every reply path,
                // including DeviceOffline, uses it.
                int rndMsgID = YKTMessageID.YKT_0x00050228;
                // Precondition: the first data item is a DevBaseInfo whose Device is set, since
                // both are dereferenced below without checks.
                DevBaseInfo devBaseInfo = messageBag.MessageData[0] as DevBaseInfo;
                // A client that has not logged in gets no reply of any kind; the request is
                // dropped here.
                if (yktClientHandler.HasLogin)
                {
                    // MJNetDevice and any subtype of it go to the network branch; every other
                    // device type falls through to the serial-port branch.
                    if (BaseObject.IsSubclassOf(devBaseInfo.Device.ObjectType, ObjectType.MJNetDevice))
                    {
                        DK402ServerHandler dkServerHandler = DeviceServerManager.Single.GetServerHander<DK402ServerHandler>((devBaseInfo.Device as MJNetDevice).IP);
                        if (dkServerHandler != null && dkServerHandler.Device != null)
                        {
                            // The log detail is written only when a handler with a device is
                            // found; otherwise DetailContent keeps whatever value it already had.
                            // The device's name, type and ID are the three format arguments.
                            operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), dkServerHandler.Device.Name, dkServerHandler.Device.ObjectType, dkServerHandler.Device.ID);
                        }
                        if (dkServerHandler != null && dkServerHandler.IsConnect)
                        {
                            // The reply is sent inside this callback, not after the call, so the
                            // client hears back only when the handler reports a result code.
                            dkServerHandler.Msg0x00040228Handler((resultCode) =>
                            {
                                if (YKTResultCodeHelper.IsOK(resultCode))
                                {
                                    // On success the reply carries an empty data list and a
                                    // trailing 0; failures use the shorter overload that sends
                                    // only the code.
                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object>(), 0);
                                }
                                else
                                {
                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog);
                                }
                            });
                        }
                        else
                        {
                            // A missing handler and a disconnected one both report
                            // DeviceOffline.
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
                        }
                    }
                    else
                    {
                        // Serial devices are looked up by the device object itself; if it is not
                        // an MJSerialPortDevice, the as-cast hands null to the lookup.
                        SP_DK402ServerHandler spDKServerHandler = DeviceServerManager.Single.GetServerHander<SP_DK402ServerHandler>(devBaseInfo.Device as MJSerialPortDevice);
                        if (spDKServerHandler != null && spDKServerHandler.Device != null)
                        {
                            operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), spDKServerHandler.Device.Name, spDKServerHandler.Device.ObjectType, spDKServerHandler.Device.ID);
                        }
                        if (spDKServerHandler != null && spDKServerHandler.IsConnect)
                        {
                            // Same reply rule as the network branch: success gets an empty data
                            // list, any other code is passed through on its own.
                            spDKServerHandler.Msg0x00040228Handler((resultCode) =>
                            {
                                if (YKTResultCodeHelper.IsOK(resultCode))
                                {
                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object>(), 0);
                                }
                                else
                                {
                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog);
                                }
                            });
                        }
                        else
                        {
                            // No serial handler, or one that is not connected, gives DeviceOffline
                            // exactly as in the network branch.
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
                        }
                    }
                }
            }
        }
    }
}
