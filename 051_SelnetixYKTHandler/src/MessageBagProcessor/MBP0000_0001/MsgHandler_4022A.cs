/*
 * Handles request 0x4022A by passing a DK402SysInfo from the client to a DK402 controller and
 * returning the controller's result to the client. ProcessMessageBag takes that object from the
 * first message item and uses its Device to choose a network handler found by IP or a serial-port
 * handler found by device. It records the device in the operator log. Once the handler's callback
 * supplies a result code and a result object, the object is sent back as the reply data on
 * success; otherwise only the code is sent.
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
    public class MsgHandler_4022A : BaseMessageBagProcessor
    {
        /// <summary>
        /// ID of the request this processor answers; the reply uses rndMsgID instead.
        /// </summary>
        public override int MsgID
        {
            get { return 0x4022A; }
        }
        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2148); }
        }
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            // A null communicator or message makes the method return without sending any reply.
            if (communicator != null && messageBag != null)
            {
                // Reply ID captured by every response path below, including the offline one.
                int rndMsgID = YKTMessageID.YKT_0x0005022A;
                // Item 0 must be a DK402SysInfo with its Device set. It names the target
                // controller, and it is also passed whole to the handler as the command payload.
                DK402SysInfo m_DevBaseInfo = messageBag.MessageData[0] as DK402SysInfo;
                // An unauthenticated client receives no reply; nothing is sent to the controller.
                if (yktClientHandler.HasLogin)
                {
                    // Network controllers, including subtypes of MJNetDevice, are reached by IP;
                    // anything else is treated as a serial-port device.
                    if (BaseObject.IsSubclassOf(m_DevBaseInfo.Device.ObjectType, ObjectType.MJNetDevice))
                    {
                        DK402ServerHandler dkServerHandler = DeviceServerManager.Single.GetServerHander<DK402ServerHandler>((m_DevBaseInfo.Device as MJNetDevice).IP);
                        if (dkServerHandler != null && dkServerHandler.Device != null)
                        {
                            // The log detail is set only when a handler with a device exists;
                            // otherwise it keeps its earlier value.
                            operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), dkServerHandler.Device.Name, dkServerHandler.Device.ObjectType, dkServerHandler.Device.ID);
                        }
                        if (dkServerHandler != null && dkServerHandler.IsConnect)
                        {

                            // The callback supplies a result code and a result object, and the
                            // reply is sent only from inside it.
                            dkServerHandler.Msg0x0004022AHandler(m_DevBaseInfo, (resultCode, resultInfo) =>
                            {
                                if (YKTResultCodeHelper.IsOK(resultCode))
                                {
                                    // On success the single reply data item is the handler's
                                    // resultInfo, not the DK402SysInfo that was sent.
                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
                                        resultCode, messageBag.Head.OrderID, operatorLog, new List<object>() { resultInfo }, 0);
                                }
                                else
                                {
                                    // On failure the code is relayed alone, and resultInfo is not
                                    // returned.
                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
                                        resultCode, messageBag.Head.OrderID, operatorLog);
                                }
                            });
                        }
                        else
                        {
                            // A missing handler and a disconnected one both report
                            // DeviceOffline.
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
                                YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
                        }
                    }
                    else
                    {
                        // The serial lookup uses the device object; if the device is not an
                        // MJSerialPortDevice, null is passed instead.
                        SP_DK402ServerHandler spDKServerHandler = DeviceServerManager.Single.GetServerHander<SP_DK402ServerHandler>(m_DevBaseInfo.Device as MJSerialPortDevice);
                        if (spDKServerHandler != null && spDKServerHandler.Device != null)
                        {
                            operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), spDKServerHandler.Device.Name, spDKServerHandler.Device.ObjectType, spDKServerHandler.Device.ID);
                        }
                        if (spDKServerHandler != null && spDKServerHandler.IsConnect)
                        {

                            // The same payload and callback handling as the network branch, sent
                            // through the serial-port handler.
                            spDKServerHandler.Msg0x0004022AHandler(m_DevBaseInfo, (resultCode, resultInfo) =>
                            {
                                if (YKTResultCodeHelper.IsOK(resultCode))
                                {
                                    // Success again returns resultInfo as the only reply data
                                    // item.
                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
                                        resultCode, messageBag.Head.OrderID, operatorLog, new List<object>() { resultInfo }, 0);
                                }
                                else
                                {
                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
                                        resultCode, messageBag.Head.OrderID, operatorLog);
                                }
                            });
                        }
                        else
                        {
                            // A serial handler that is absent or not connected is reported as
                            // DeviceOffline.
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
                                YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
                        }
                    }
                }
            }
        }
    }
}
