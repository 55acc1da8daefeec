/*
 * Saves the door-open and door-close button enable settings of a DK402 controller for a logged-in
 * client, from the DK402SysInfo carried in the request, and replies with 0x00050220.
 * ProcessMessageBag sends the settings to a network server handler found by IP when the device
 * type derives from MJNetDevice, otherwise to a serial-port handler found by the device object.
 * Before replying, it writes the handler's device details into the operator log. A connected
 * handler's Msg0x00040220Handler does the work and its callback sends the reply with the request's
 * OrderID.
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
    /// 保存DK402系列开关门按钮使能设置
    /// </summary>
    public class MsgHandler_40220 : BaseMessageBagProcessor
    {
        /// <summary>
        /// 消息通信处理ID
        /// </summary>
        public override int MsgID
        {
            // Reply ID is this value plus 0x00010000: 0x00040220 becomes 0x00050220.
            get { return 0x00040220; }
        }

        /// <summary>
        /// 消息描述
        /// </summary>
        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2138); }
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
            // A null communicator or bag means there is nothing to answer, so the call returns
            // with no reply.
            if (communicator == null || messageBag == null)
                return;

            rndMsgID = 0x00050220;
            // The settings arrive as a DK402SysInfo in the first MessageData slot; the as-cast
            // gives null for any other type.
            DK402SysInfo sysInfo = messageBag.MessageData[0] as DK402SysInfo;

            // Without a login, no save is attempted and no reply is sent.
            if (yktClientHandler.HasLogin)
            {
                // Only ObjectType values derived from MJNetDevice take the IP lookup; every other
                // type goes to the serial branch.
                if (BaseObject.IsSubclassOf(sysInfo.Device.ObjectType, ObjectType.MJNetDevice))
                {
                    DK402ServerHandler serverHander = DeviceServerManager.Single.GetServerHander<DK402ServerHandler>((sysInfo.Device as MJNetDevice).IP);
                    // Log detail comes from the handler's own device and is set before any reply
                    // is sent.
                    if (serverHander != null && serverHander.Device != null)
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989),
                            serverHander.Device.Name, serverHander.Device.ObjectType, serverHander.Device.ID);

                    // An absent or disconnected handler is answered at once with Unkown
                    // instead of being queued.
                    if (serverHander != null && serverHander.IsConnect)
                    {
                        // On an OK code resultInfo is sent as the single data element; any other
                        // code sends the code alone with the request's OrderID.
                        serverHander.Msg0x00040220Handler(sysInfo, (resultCode, resultInfo) =>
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
                    // The serial lookup takes the device object itself; a non-serial device
                    // becomes null here and leads to the Unkown reply.
                    SP_DK402ServerHandler spServerHander = DeviceServerManager.Single.GetServerHander<SP_DK402ServerHandler>(sysInfo.Device as MJSerialPortDevice);
                    // Detail is filled only when the serial handler and its device both exist.
                    if (spServerHander != null && spServerHander.Device != null)
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989),
                            spServerHander.Device.Name, spServerHander.Device.ObjectType, spServerHander.Device.ID);

                    if (spServerHander != null && spServerHander.IsConnect)
                    {
                        // Same reply rule as the network path: the result is attached only when
                        // the code is OK.
                        spServerHander.Msg0x00040220Handler(sysInfo, (resultCode, resultInfo) =>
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
