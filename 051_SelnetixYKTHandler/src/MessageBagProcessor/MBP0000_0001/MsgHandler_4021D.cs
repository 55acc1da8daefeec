/*
 * Handles the DK402 controller search request for a logged-in client by passing the DK402CommInfo
 * in the request to the server handler that owns that controller, then answering with reply ID
 * 0x0005021D. ProcessMessageBag uses a network handler, found by IP, when the device type derives
 * from MJNetDevice, and otherwise a serial-port handler, found by the device object. The operator
 * log's detail text is filled from the found handler's device before any reply. A connected
 * handler's result comes back through the callback given to Msg0x0004021DHandler, which sends the
 * reply with the request's OrderID.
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
    /// 搜索DK402系列控制器
    /// </summary>
    public class MsgHandler_4021D : BaseMessageBagProcessor
    {
        /// <summary>
        /// 消息通信处理ID
        /// </summary>
        public override int MsgID
        {
            // The reply ID used in ProcessMessageBag is this value plus 0x00010000, so 0x0004021D
            // becomes 0x0005021D.
            get { return 0x0004021D; }
        }

        /// <summary>
        /// 消息描述
        /// </summary>
        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2135); }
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
            // Without a communicator or a bag there is no channel or request to answer, so
            // processing stops and no reply is sent.
            if (communicator == null || messageBag == null)
                return;

            rndMsgID = 0x0005021D;
            // Only the first MessageData entry is read; the as-cast yields null if it is not a
            // DK402CommInfo.
            DK402CommInfo commInfo = messageBag.MessageData[0] as DK402CommInfo;

            // A client that has not logged in gets no reply, because nothing below runs.
            if (yktClientHandler.HasLogin)
            {
                // The branch follows the device's ObjectType value, so any type derived from
                // MJNetDevice takes the network path.
                if (BaseObject.IsSubclassOf(commInfo.Device.ObjectType, ObjectType.MJNetDevice))
                {
                    DK402ServerHandler serverHander = DeviceServerManager.Single.GetServerHander<DK402ServerHandler>((commInfo.Device as MJNetDevice).IP);
                    // Detail text is set only when a handler with a device exists, and before any
                    // reply, so the log handed to SendRespondMessageBag already holds it.
                    if (serverHander != null && serverHander.Device != null)
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989),
                            serverHander.Device.Name, serverHander.Device.ObjectType, serverHander.Device.ID);

                    // A missing or disconnected handler produces Unkown rather than a search.
                    if (serverHander != null && serverHander.IsConnect)
                    {
                        // On an OK code resultInfo becomes the single element of the reply data;
                        // on any other code the reply carries only the code.
                        serverHander.Msg0x0004021DHandler(commInfo, (resultCode, resultInfo) =>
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
                    SP_DK402ServerHandler spServerHander = DeviceServerManager.Single.GetServerHander<SP_DK402ServerHandler>(commInfo.Device as MJSerialPortDevice);
                    if (spServerHander != null && spServerHander.Device != null)
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989),
                            spServerHander.Device.Name, spServerHander.Device.ObjectType, spServerHander.Device.ID);

                    if (spServerHander != null && spServerHander.IsConnect)
                    {
                        // Same reply rule as the network path, again echoing the request's
                        // OrderID.
                        spServerHander.Msg0x0004021DHandler(commInfo, (resultCode, resultInfo) =>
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
