/*
 * Handles request 0x40229 by sending a DK402 controller a command with no payload from the request
 * and returning the controller's result code to the client. ProcessMessageBag takes the device
 * from the first message item. If that device is a network controller, it locates the server
 * handler by IP; otherwise it locates it by the serial device object. It writes the device into
 * the operator log and replies from the handler's callback, echoing the request's OrderID.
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
    public class MsgHandler_40229 : BaseMessageBagProcessor
    {
        /// <summary>
        /// Request ID this processor is registered for; the matching reply ID is taken from
        /// YKTMessageID below.
        /// </summary>
        public override int MsgID
        {
            get { return 0x40229; }
        }
        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2147); }
        }
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            // Both arguments are required; with either one null the method ends without a reply.
            if (communicator != null && messageBag != null)
            {
                // Held in a local so the lambdas below and the offline path all reply under the
                // same ID.
                int rndMsgID = YKTMessageID.YKT_0x00050229;
                // Assumes item 0 is a DevBaseInfo with a non-null Device; neither is checked
                // before use.
                DevBaseInfo devBaseInfo = messageBag.MessageData[0] as DevBaseInfo;
                // Requests from a client without a login get no response at all.
                if (yktClientHandler.HasLogin)
                {
                    // The type test decides between the IP-keyed network handler and the
                    // serial-port handler.
                    if (BaseObject.IsSubclassOf(devBaseInfo.Device.ObjectType, ObjectType.MJNetDevice))
                    {
                        // The cast to MJNetDevice relies on the ObjectType test just above; only
                        // the IP is used for the lookup.
                        DK402ServerHandler dkServerHandler = DeviceServerManager.Single.GetServerHander<DK402ServerHandler>((devBaseInfo.Device as MJNetDevice).IP);
                        if (dkServerHandler != null && dkServerHandler.Device != null)
                        {
                            // Filled only when both the handler and its device exist, so an
                            // unknown device leaves the earlier log detail in place.
                            operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), dkServerHandler.Device.Name, dkServerHandler.Device.ObjectType, dkServerHandler.Device.ID);
                        }
                        if (dkServerHandler != null && dkServerHandler.IsConnect)
                        {
                            // The command is sent only to a connected handler, and the reply waits
                            // for this callback.
                            dkServerHandler.Msg0x00040229Handler((resultCode) =>
                            {
                                if (YKTResultCodeHelper.IsOK(resultCode))
                                {
                                    // A successful code is answered with an empty data list and a
                                    // trailing 0, while other codes use the overload without data.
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
                            // DeviceOffline, so the client cannot tell the two apart.
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
                        }
                    }
                    else
                    {
                        // For serial devices the lookup key is the device object; a device that is
                        // not an MJSerialPortDevice reaches the lookup as null.
                        SP_DK402ServerHandler spDKServerHandler = DeviceServerManager.Single.GetServerHander<SP_DK402ServerHandler>(devBaseInfo.Device as MJSerialPortDevice);
                        if (spDKServerHandler != null && spDKServerHandler.Device != null)
                        {
                            operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), spDKServerHandler.Device.Name, spDKServerHandler.Device.ObjectType, spDKServerHandler.Device.ID);
                        }
                        if (spDKServerHandler != null && spDKServerHandler.IsConnect)
                        {
                            // Mirrors the network branch: the reply goes out only once the serial
                            // handler reports a code.
                            spDKServerHandler.Msg0x00040229Handler((resultCode) =>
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
                            // Missing and disconnected serial handlers both produce DeviceOffline.
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
                        }
                    }
                }
            }
        }
    }
}
