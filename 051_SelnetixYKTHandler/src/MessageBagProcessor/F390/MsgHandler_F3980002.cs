/*
 * Handles a client's request to write a DeviceInfo to an F398 device. It reads the device ID and
 * the DeviceInfo from the message data, after the communicator and message checks. A client that
 * is not logged in gets no reply. It then finds the device's server handler and records the device
 * in the operator log. If the device is connected, the DeviceInfo goes to Msg0x00000002Handler,
 * whose callback sends the client a reply with the device's result code and an empty payload.
 * Otherwise the reply is DeviceOffline with no payload.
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
    /// 设置设备信息
    /// </summary>
    public class MsgHandler_F3980002 : BaseMessageBagProcessor
    {
        /// <summary>
        /// 消息ID
        /// </summary>
        public override int MsgID
        {
            get
            {
                // The reply ID is 0x498002, which is this value plus 0x100000.
                return 0x398002;
            }
        }

        /// <summary>
        /// 描述
        /// </summary>
        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2465); //"设置设备信息";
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
            // A null communicator or message ends the request with no response, because there is
            // nothing to reply on.
            if ((null == communicator) || (null == messageBag))
            {
                return;
            }
            int rndMsgID = 0x498002;//设备返回的消息ID
            //获取数据
            String deviceID = (String)messageBag.MessageData[0];
            // The "as" cast yields null when item 1 is not a DeviceInfo, and that null is still
            // passed on to the device handler unchecked.
            DeviceInfo devInfo=messageBag.MessageData[1] as DeviceInfo;

            // Login is checked after the message data has been read. A client that is not logged
            // in gets no reply.
            if (false == yktClientHandler.HasLogin)
            {
                return;
            }

            // The handler is looked up by the client-supplied ID. A null result leads to
            // DeviceOffline.
            F398ServerHandler devHandler = DeviceServerManager.Single.GetServerHander<F398ServerHandler>(deviceID);
            //设置操作日志中的设备信息
            if ((null != devHandler) && (null != devHandler.Device))
            {
                // The device's name, type and ID fill the operator log's format string.
                operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), devHandler.Device.Name, devHandler.Device.ObjectType, devHandler.Device.ID);
            }

            //通过设备通信句柄设置设备信息。
            if ((null != devHandler) && (devHandler.IsConnect))
            {
                // The reply waits for the device's answer and is sent from this callback, carrying
                // whatever result code the handler reports.
                devHandler.Msg0x00000002Handler(devInfo,delegate(YKTResultCode resultCode)
                                                                 {
                                                                     yktClientHandler.SendRespondMessageBag(communicator,
                                                                                                                  rndMsgID,
                                                                                                                  resultCode,
                                                                                                                  messageBag.Head.OrderID,
                                                                                                                  operatorLog,
                                                                                                                  new List<Object>());
                                                                 }
                                                               );
            }
            else
            {
                // This overload is called without a payload argument, unlike the connected path,
                // which sends an empty list.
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
