/*
 * Handles a client's request to open a door remotely through an F398 device. After the
 * communicator and message checks it reads the device ID and a DateTime from the message data.
 * Then it checks the login, finds the device's server handler and records the device in the
 * operator log. If the device is connected, the DateTime goes to Msg0x00000004Handler, whose
 * callback replies with the device's result code. Otherwise DeviceOffline is sent at once.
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

namespace Selnetix.YKT.Handler.MessageBagProcessor.F390
{
    /// <summary>
    /// 远程开门
    /// </summary>
    public class MsgHandler_F3980004 : BaseMessageBagProcessor
    {
        /// <summary>
        /// 消息ID
        /// </summary>
        public override int MsgID
        {
            get
            {
                // The reply ID is 0x498004, which is this value plus 0x100000.
                return 0x398004;
            }
        }

        /// <summary>
        /// 描述
        /// </summary>
        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2467); //"远程开门";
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
            // A null communicator or message ends the request silently.
            if ((null == communicator) || (null == messageBag))
            {
                return;
            }
            int rndMsgID = 0x498004;//设备返回的消息ID
            //获取数据
            String deviceID = (String)messageBag.MessageData[0];
            // This is an unboxing cast. It throws if item 1 is null or is not a boxed DateTime,
            // and that happens before the login check.
            DateTime dt = (DateTime)messageBag.MessageData[1];


            // A client that is not logged in gets no response.
            if (false == yktClientHandler.HasLogin)
            {
                return;
            }


            // A null result means no F398 handler is registered under this device ID, and that
            // case falls through to DeviceOffline below.
            F398ServerHandler devHandler = DeviceServerManager.Single.GetServerHander<F398ServerHandler>(deviceID);
            //设置操作日志中的设备信息
            if ((null != devHandler) && (null != devHandler.Device))
            {
                // The device's name, type and ID fill the operator log's format string. The log is
                // left untouched when the device is unknown.
                operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), devHandler.Device.Name, devHandler.Device.ObjectType, devHandler.Device.ID);
            }

            //通过设备通信句柄远程开门。
            if ((null != devHandler) && (devHandler.IsConnect))
            {
                // The client is answered only when this callback runs, with an empty payload and
                // the result code the device handler reports.
                devHandler.Msg0x00000004Handler(dt, (YKTResultCode resultCode) =>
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
                // An unknown device and a disconnected one both give DeviceOffline, so the
                // client cannot tell them apart.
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
