/*
 * Requests a result list from the connected device handler through Msg0x00000024Handler and turns
 * each OK callback into one reply carrying that batch and its finish flag. Replies are numbered by
 * a counter shared by the callbacks. The device is chosen by the IP of the request's S7CommInfo,
 * whose Device must be an MJNetDevice. A missing or disconnected handler gives one DeviceOffline
 * reply, and a client that has not logged in gets none.
 */
using Selnetix.Comm;
using Selnetix.Communication;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.S7.Struct;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Protocol;
using System;
using System.Collections.Generic;
using System.Text;

namespace Selnetix.YKT.Handler.MessageBagProcessor.S7
{
    /// <summary>
    /// 获取最新刷卡记录
    /// </summary>
    public class MsgHandler_0005:BaseMessageBagProcessor
    {
        /// <summary>
        /// 消息ID
        /// </summary>
        public override int MsgID
        {
            get
            {
                return  0x00060205;
            }
        }

        /// <summary>
        /// 描述
        /// </summary>
        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2202);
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
                // Every reply of this exchange, streamed or not, uses this ID and the request's
                // Head.OrderID.
                int rndMsgID = 0x00070205;

                S7CommInfo s7Comm = messageBag.MessageData[0] as S7CommInfo;
                if (yktClientHandler.HasLogin)
                {
                    // The callback captures this counter, so it counts OK callbacks across the
                    // whole exchange instead of starting again on each invocation.
                    int orderID = 0;
                    OS_S7ServerHandler s7Hander = DeviceServerManager.Single.GetServerHander<OS_S7ServerHandler>((s7Comm.Device as MJNetDevice).IP);
                    if (s7Hander != null && s7Hander.Device != null)
                    {
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989),
                                                                s7Hander.Device.Name, s7Hander.Device.ObjectType, s7Hander.Device.ID);
                    }

                    if (s7Hander != null && s7Hander.IsConnect )
                    {
                        s7Hander.Msg0x00000024Handler(s7Comm, (resultCode, resultList, isFinish) =>
                        {
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                // Worked sequence: two non-final batches and then a final one send
                                // 1|int.MinValue = -2147483647, then 2|int.MinValue = -2147483646,
                                // then 0. The high bit is set exactly on non-final replies. The
                                // final reply, and a first batch that is already final, go out
                                // with 0.
                                orderID++;
                                if (isFinish)
                                {
                                    orderID = 0;
                                }
                                // The payload carries the batch and the finish flag as two
                                // separate items, in that order.
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, 
                                    new List<object> { resultList ,isFinish}, orderID > 0 ? (orderID | int.MinValue) : orderID);
                            }
                            else
                            {
                                // An error reply is numbered 0 but leaves the counter as it was,
                                // so a later OK batch continues from the previous count.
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
