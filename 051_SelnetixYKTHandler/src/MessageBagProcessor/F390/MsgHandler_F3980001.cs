/*
 * Handles a client's request to correct an F398 device. After checking the communicator, the
 * message and the login, it reads a device ID and two time strings from the message data and looks
 * up that device's server handler. It then records the device in the operator log and passes both
 * strings to the handler. If the device is connected, the reply is sent from the handler's
 * callback. Otherwise DeviceOffline is sent at once. Both replies carry the request's order ID, so
 * the client can pair them with its request.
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
    /// 校正设备
    /// </summary>
    public class MsgHandler_F3980001 : BaseMessageBagProcessor
    {
        /// <summary>
        /// 消息ID
        /// </summary>
        public override int MsgID
        {
            get
            {
                // The reply goes out as 0x498001, which is this ID plus 0x100000.
                return 0x398001;
            }
        }

        /// <summary>
        /// 描述
        /// </summary>
        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2464); //"校正设备";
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
            // Without a communicator or a message there is nothing to reply on, so the request is
            // dropped and no response is sent.
            if ((null == communicator) || (null == messageBag))
            {
                return;
            }
            int rndMsgID = 0x498001;//设备返回的消息ID
            //获取数据
            String deviceID = (String)messageBag.MessageData[0];
            // Items 1 and 2 are cast straight to String and passed on unchanged, so their format
            // is whatever Msg0x00000001Handler expects.
            String stdTimeStr=(String)messageBag.MessageData[1];
            String testTimeStr=(String)messageBag.MessageData[2];

            // A client that is not logged in gets no reply at all, not an error code.
            if (false == yktClientHandler.HasLogin)
            {
                return;
            }

            F398ServerHandler devHandler = DeviceServerManager.Single.GetServerHander<F398ServerHandler>(deviceID);
            //设置操作日志中的设备信息
            if ((null != devHandler) && (null != devHandler.Device))
            {
                // The detail is filled only when the device object is known. Otherwise the log
                // keeps whatever detail it already had.
                operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), devHandler.Device.Name, devHandler.Device.ObjectType, devHandler.Device.ID);
            }

            //通过设备通信句柄校正设备。
            if ((null != devHandler) && (devHandler.IsConnect))
            {
                // The reply is sent from the callback, so it may go out after this method has
                // returned. The delegate captures the communicator, order ID and log for that
                // moment.
                devHandler.Msg0x00000001Handler(stdTimeStr,testTimeStr,delegate(YKTResultCode resultCode)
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
                // This path passes a null payload list, while the connected path sends an empty
                // list.
                yktClientHandler.SendRespondMessageBag(communicator,
                                                             rndMsgID,
                                                             YKTResultCode.DeviceOffline,
                                                             messageBag.Head.OrderID,
                                                             operatorLog,
                                                             (List<object>)null
                                                        );
            }
        }
    }
}
