/*
 * Requests a result list from the connected device handler through Msg0x00000025Handler and sends
 * one reply per OK callback, each holding only that batch. The batches are told apart by an order
 * number kept in a counter the callbacks share. The handler is looked up by the IP of the
 * request's S7CommInfo device, which must be an MJNetDevice. A missing or disconnected handler
 * gets one DeviceOffline reply, and a client that has not logged in gets no reply.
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
    /// 获取事件日志
    /// </summary>
    public class MsgHandler_0006:BaseMessageBagProcessor
    {
        /// <summary>
        /// 消息ID
        /// </summary>
        public override int MsgID
        {
            get
            {
                return  0x00060206;
            }
        }

        /// <summary>
        /// 描述
        /// </summary>
        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2203);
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
                // This ID and the request's Head.OrderID are used on every reply, including the
                // error and offline ones.
                int rndMsgID = 0x00070206;

                S7CommInfo s7Comm = messageBag.MessageData[0] as S7CommInfo;
                if (yktClientHandler.HasLogin)
                {
                    // The callback captures this variable, so its value persists between callback
                    // invocations for this request.
                    int orderID = 0;
                    OS_S7ServerHandler s7Hander = DeviceServerManager.Single.GetServerHander<OS_S7ServerHandler>((s7Comm.Device as MJNetDevice).IP);
                    if (s7Hander != null && s7Hander.Device != null)
                    {
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989),
                                                                s7Hander.Device.Name, s7Hander.Device.ObjectType, s7Hander.Device.ID);
                    }

                    if (s7Hander != null && s7Hander.IsConnect )
                    {
                        s7Hander.Msg0x00000025Handler(s7Comm, (resultCode, resultList, isFinish) =>
                        {
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                // Example: a first batch that is not final sends -2147483647 (1
                                // with the sign bit set) and a second non-final batch sends
                                // -2147483646. The final batch resets the counter and sends 0. A
                                // request answered by one final batch therefore sends only 0.
                                orderID++;
                                if (isFinish)
                                {
                                    orderID = 0;
                                }
                                // Only the batch is sent, so a receiver can tell the last reply
                                // only from its order number being 0.
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, 
                                    new List<object> { resultList }, orderID > 0 ? (orderID | int.MinValue) : orderID);
                            }
                            else
                            {
                                // This reply uses order number 0 without resetting the counter, so
                                // a following OK batch keeps counting from where the stream was.
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, null, 0);
                            }
                        });
                    }
                    else
                    {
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
