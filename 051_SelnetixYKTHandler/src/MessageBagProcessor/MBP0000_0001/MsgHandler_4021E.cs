/*
 * Answers a logged-in client's query for a DK402 controller's communication settings, described by
 * a DevBaseInfo in the request, and sends reply 0x0005021E. ProcessMessageBag picks the server
 * handler by transport: a network handler keyed by IP when the device type derives from
 * MJNetDevice, otherwise a serial-port handler keyed by the device object. It records the
 * handler's device in the operator log first. A connected handler then runs Msg0x0004021EHandler,
 * whose callback builds the reply from the result code and list.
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
    /// 查询DK402系列通讯设置
    /// </summary>
    public class MsgHandler_4021E : BaseMessageBagProcessor
    {
        /// <summary>
        /// 消息通信处理ID
        /// </summary>
        public override int MsgID
        {
            // Reply ID is this value plus 0x00010000: 0x0004021E becomes 0x0005021E.
            get { return 0x0004021E; }
        }

        /// <summary>
        /// 消息描述
        /// </summary>
        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2136); }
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
            // Null communicator or bag ends the call silently, with no reply.
            if (communicator == null || messageBag == null)
                return;

            rndMsgID = 0x0005021E;
            // The query reads a DevBaseInfo, not a DK402CommInfo; any other object in the first
            // slot becomes null through the as-cast.
            DevBaseInfo searchDevInfo = messageBag.MessageData[0] as DevBaseInfo;

            // Requests from a client that is not logged in are dropped without any reply.
            if (yktClientHandler.HasLogin)
            {
                // ObjectType decides the transport; only types derived from MJNetDevice are looked
                // up by IP.
                if (BaseObject.IsSubclassOf(searchDevInfo.Device.ObjectType, ObjectType.MJNetDevice))
                {
                    DK402ServerHandler serverHander = DeviceServerManager.Single.GetServerHander<DK402ServerHandler>((searchDevInfo.Device as MJNetDevice).IP);
                    // The log detail names the device the handler serves, and it is set before the
                    // reply goes out.
                    if (serverHander != null && serverHander.Device != null)
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989),
                            serverHander.Device.Name, serverHander.Device.ObjectType, serverHander.Device.ID);

                    // With no connected handler the query fails immediately with Unkown.
                    if (serverHander != null && serverHander.IsConnect)
                    {
                        // On an OK code resultList is placed whole as the single element of the
                        // reply data, not spread into it; other codes send no data.
                        serverHander.Msg0x0004021EHandler(searchDevInfo, (resultCode, resultList) =>
                        {
                            if (YKTResultCodeHelper.IsOK(resultCode))
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object>() { resultList });
                            else
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog);
                        });

                    }
                    else
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.Unkown, messageBag.Head.OrderID, operatorLog);
                }
                else
                {
                    // Every device type not derived from MJNetDevice is looked up here as a
                    // serial-port device.
                    SP_DK402ServerHandler spServerHander = DeviceServerManager.Single.GetServerHander<SP_DK402ServerHandler>(searchDevInfo.Device as MJSerialPortDevice);
                    if (spServerHander != null && spServerHander.Device != null)
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989),
                            spServerHander.Device.Name, spServerHander.Device.ObjectType, spServerHander.Device.ID);

                    if (spServerHander != null && spServerHander.IsConnect)
                    {
                        // Serial path with the same reply rule: data only on an OK code, with the
                        // request's OrderID echoed.
                        spServerHander.Msg0x0004021EHandler(searchDevInfo, (resultCode, resultList) =>
                        {
                            if (YKTResultCodeHelper.IsOK(resultCode))
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object>() { resultList });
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
