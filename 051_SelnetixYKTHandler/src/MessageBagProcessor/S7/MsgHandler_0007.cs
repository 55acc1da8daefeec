/*
 * Forwards one S7SysInfo to the handler of the device at its MJNetDevice IP through
 * Msg0x0000002AHandler and sends a single reply. An OK reply carries an empty payload list, and
 * any other code carries no payload. A handler that cannot be used yields DeviceOffline, and a
 * client that has not logged in gets no reply.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Selnetix.Comm;
using Selnetix.Communication;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.S7.Struct;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Protocol;

namespace Selnetix.YKT.Handler.MessageBagProcessor.S7
{
    /// <summary>
    /// 写门禁时表参数
    /// </summary>
    public class MsgHandler_0007:BaseMessageBagProcessor
    {
        /// <summary>
        /// 消息ID
        /// </summary>
        public override int MsgID
        {
            get
            {
                return  0x00060207;
            }
        }

        /// <summary>
        /// 描述
        /// </summary>
        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2204);
            }
        }

        /// <summary>
        /// 处理消息
        /// </summary>
        /// <param name="yktClientHandler"></param>
        /// <param name="communicator"></param>
        /// <param name="messageBag"></param>
        /// <param name="operatorLog"></param>
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                // All reply paths use this ID, the request's Head.OrderID and order number 0.
                int rndMsgID = 0x00070207;

                // The first data item must be an S7SysInfo whose Device is an MJNetDevice, because
                // its IP picks the handler.
                S7SysInfo s7Comm = messageBag.MessageData[0] as S7SysInfo;
                if (yktClientHandler.HasLogin)
                {
                    OS_S7ServerHandler s7Hander = DeviceServerManager.Single.GetServerHander<OS_S7ServerHandler>((s7Comm.Device as MJNetDevice).IP);
                    // The log detail is filled only when a handler with a device is found;
                    // otherwise it keeps its earlier value.
                    if (s7Hander != null && s7Hander.Device != null)
                    {
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989),
                                                                s7Hander.Device.Name, s7Hander.Device.ObjectType, s7Hander.Device.ID);
                    }

                    if (s7Hander != null && s7Hander.IsConnect )
                    {
                        // resultInfo from the callback is not used; only the code decides which
                        // reply is sent.
                        s7Hander.Msg0x0000002AHandler(s7Comm, (resultCode, resultInfo) =>
                           {
                               if (YKTResultCodeHelper.IsOK(resultCode))
                               {
                                   // An empty list rather than null, so OK replies differ from
                                   // error replies by payload as well as by code.
                                   yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object>(), 0);
                               }
                               else
                               {
                                   // The device's code is passed through unchanged.
                                   yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, null, 0);
                               }
                           });
                    }
                    else
                    {
                        // This covers both an unknown IP and a known handler that is offline; both
                        // get DeviceOffline.
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
                                                YKTResultCode.DeviceOffline,
                                                messageBag.Head.OrderID,
                                                operatorLog,
                                                null, 0);
                    }

                }
            }
        }
    }
}
