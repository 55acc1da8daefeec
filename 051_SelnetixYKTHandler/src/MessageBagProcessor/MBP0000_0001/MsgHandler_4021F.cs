/*
 * Saves new communication settings to a DK402 controller for a logged-in client, taking a
 * DK402CommInfo from the request and replying with 0x0005021F. ProcessMessageBag routes the save
 * to a network server handler looked up by IP when the device type derives from MJNetDevice, or
 * otherwise to a serial-port handler looked up by the device object. The found handler's device
 * fills the operator log detail, then a connected handler's Msg0x0004021FHandler performs the save
 * and its callback sends the reply, carrying the result only on an OK code.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Selnetix.YKT.Devices;
using Selnetix.DataStructure;
using Selnetix.YKT.Protocol;
using Selnetix.Comm;
using Selnetix.Language;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    /// <summary>
    /// 保存DK402系列通讯设置
    /// </summary>
    public class MsgHandler_4021F : BaseMessageBagProcessor
    {
        /// <summary>
        /// 消息通信处理ID
        /// </summary>
        public override int MsgID
        {
            // Hex digits are case-insensitive, so 0x0004021f equals 0x0004021F; adding 0x00010000
            // gives the reply ID 0x0005021f.
            get { return 0x0004021f; }
        }

        /// <summary>
        /// 消息描述
        /// </summary>
        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2137); }
        }

        /// <summary>
        /// 消息信息被处理方法
        /// </summary>
        /// <param name="yktClientHandler">Me</param>
        /// <param name="communicator">YKT通讯协议实例</param>
        /// <param name="messageBag">通讯协议消息数据包</param>
        /// <param name="operatorLog">Check操作日志</param>
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            int rndMsgID = 0;
            // With no communicator or bag, nothing is saved and no reply is sent.
            if (communicator == null || messageBag == null)
                return;

            rndMsgID = 0x0005021f;
            // The same DK402CommInfo type as in the search request, here carrying the settings to
            // write; a different type in the first slot becomes null.
            DK402CommInfo updateDK402CommInfo = messageBag.MessageData[0] as DK402CommInfo;

            // The save runs only for a logged-in client; otherwise the request gets no answer.
            if (yktClientHandler.HasLogin)
            {
                // The transport is chosen from the device's ObjectType, so any type derived from
                // MJNetDevice goes to the IP-keyed handler.
                if (BaseObject.IsSubclassOf(updateDK402CommInfo.Device.ObjectType, ObjectType.MJNetDevice))
                {
                    DK402ServerHandler serverHander = DeviceServerManager.Single.GetServerHander<DK402ServerHandler>((updateDK402CommInfo.Device as MJNetDevice).IP);
                    // Detail is written only when the handler has a device, and ahead of any
                    // reply.
                    if (serverHander != null && serverHander.Device != null)
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989),
                            serverHander.Device.Name, serverHander.Device.ObjectType, serverHander.Device.ID);

                    // A save is attempted only on a connected handler; otherwise the client
                    // receives Unkown with no data.
                    if (serverHander != null && serverHander.IsConnect)
                    {
                        // The callback sends the save's outcome; on an OK code resultInfo is the
                        // one data element, otherwise the reply holds only the code and OrderID.
                        serverHander.Msg0x0004021FHandler(updateDK402CommInfo, (resultCode, resultInfo) =>
                        {
                            if (YKTResultCodeHelper.IsOK(resultCode))
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object>() { resultInfo });
                            else
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog);
                        });

                    }
                    else
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.Unkown, messageBag.Head.OrderID, operatorLog);
                }
                else
                {
                    // The `as` cast yields null for a non-serial device, and the lookup result
                    // then decides whether the client gets Unkown.
                    SP_DK402ServerHandler spServerHander = DeviceServerManager.Single.GetServerHander<SP_DK402ServerHandler>(updateDK402CommInfo.Device as MJSerialPortDevice);
                    // As on the network path, the log detail is filled only from a handler that
                    // has a device.
                    if (spServerHander != null && spServerHander.Device != null)
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989),
                            spServerHander.Device.Name, spServerHander.Device.ObjectType, spServerHander.Device.ID);

                    if (spServerHander != null && spServerHander.IsConnect)
                    {
                        // The serial save replies the same way: data only on an OK code.
                        spServerHander.Msg0x0004021FHandler(updateDK402CommInfo, (resultCode, resultInfo) =>
                        {
                            if (YKTResultCodeHelper.IsOK(resultCode))
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object>() { resultInfo });
                            else
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog);
                        });

                    }
                    else
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.Unkown, messageBag.Head.OrderID, operatorLog);
                }
            }
        }
    }
}
