/*
 * Handles a client's request to read the DeviceInfo stored on an F398 device. After the
 * communicator, message and login checks, it takes the device ID from item 0 and finds that
 * device's server handler. It records the device in the operator log. If the device is connected,
 * Msg0x00000003Handler is asked for the data, and its callback replies with the result code and
 * the returned DeviceInfo. Otherwise DeviceOffline is sent with no payload.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Selnetix.YKT.Comm;
using Selnetix.Comm;
using Selnetix.YKT.Protocol;
using Selnetix.Language;
using Selnetix.YKT.Devices;
using Selnetix.DataStructure;
using Selnetix.SmartSite.Struct;
using Selnetix.Communication;
using Selnetix.FC8800.Struct;
using Selnetix.F398.Struct;

namespace Selnetix.YKT.Handler.MessageBagProcessor.F390
{
    /// <summary>
    /// 查询设备信息
    /// </summary>
    public class MsgHandler_F3980003 : BaseMessageBagProcessor
    {
        /// <summary>
        /// 消息ID
        /// </summary>
        public override int MsgID
        {
            get
            {
                // The reply ID is 0x498003, which is this value plus 0x100000.
                return 0x398003;
            }
        }

        /// <summary>
        /// 描述
        /// </summary>
        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2466); //"查询设备信息";
            }
        }

        /// <summary>
        /// 响应客户端消息
        /// </summary>
        /// <param name="yktClientHandler">客户端对象</param>
        /// <param name="communicator">通讯对象</param>
        /// <param name="messageBag">具体的消息内容对象</param>
        /// <param name="operatorLog">操作日志对象</param>
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            // With no communicator or message, nothing is sent back.
            if ((null == communicator) || (null == messageBag))
            {
                return;
            }
            int rndMsgID = 0x498003;//设备返回的消息ID
            //获取数据
            String deviceID = (String)messageBag.MessageData[0];

            // A client that is not logged in gets no reply.
            if (false == yktClientHandler.HasLogin)
            {
                return;
            }

            F398ServerHandler devHandler = DeviceServerManager.Single.GetServerHander<F398ServerHandler>(deviceID);
            //设置操作日志中的设备信息
            if ((null != devHandler) && (null != devHandler.Device))
            {
                operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), devHandler.Device.Name, devHandler.Device.ObjectType, devHandler.Device.ID);
            }

            //通过设备通信句柄查询设备信息。
            if ((null != devHandler) && (devHandler.IsConnect))
            {
                // The handler returns both a result code and a DeviceInfo. The info becomes the
                // only payload item, so a null DeviceInfo still yields a one-item list holding
                // null.
                devHandler.Msg0x00000003Handler(
                    delegate(YKTResultCode resultCode, DeviceInfo devInfo)
                    {
                        yktClientHandler.SendRespondMessageBag(communicator,
                                                                    rndMsgID,
                                                                    resultCode,
                                                                    messageBag.Head.OrderID,
                                                                    operatorLog,
                                                                    new List<Object>() { devInfo }
                                                                );
                    }
                 );
            }
            else
            {
                // A missing handler and a disconnected device both land here, with no payload.
                yktClientHandler.SendRespondMessageBag(communicator,
                                                             rndMsgID,
                                                             YKTResultCode.DeviceOffline,
                                                             messageBag.Head.OrderID,
                                                             operatorLog
                                                        );
            }
        }
    }
}
