/*
 * Forwards a list of DevToPersonnelRecord and a FeatureType to the connected F390ServerHandler for
 * the given device id. The handler reports back item by item through a callback. Each callback
 * call sends its own YKT_0x04900019 reply holding machinePerID, resultCode and isFinished. The
 * replies are tagged with a sequence number from a counter that all callback calls share. A
 * missing or disconnected device gets one DeviceOffline reply, and a client that has not logged in
 * gets none.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Selnetix.YKT.DBManager;
using Selnetix.YKT.Protocol;
using Selnetix.Comm;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Devices;
using Selnetix.DataStructure;
using Selnetix.F370_390.SDK;

namespace Selnetix.YKT.Handler.MessageBagProcessor.F390
{
    public class MsgHandler_F3900019 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                return YKTMessageID.YKT_0x03900019;
            }
        }

        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2177);
            }
        }

        /// <summary>
        /// 处理MessageBag
        /// </summary>
        /// <param name="yktClientHandler"></param>
        /// <param name="communicator"></param>
        /// <param name="messageBag"></param>
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (null != communicator && null != messageBag)
            {
                int rndMsgID = YKTMessageID.YKT_0x04900019;
                string id = (string)messageBag.MessageData[0];
                // This is a direct cast, so a null item passes through unchanged, but a list of
                // any other element type throws.
                List<DevToPersonnelRecord> ret = (List<DevToPersonnelRecord>)messageBag.MessageData[1];
                FeatureType featureType = (FeatureType)messageBag.MessageData[2];
                if (yktClientHandler.HasLogin)
                {
                    F390ServerHandler mHander = DeviceServerManager.Single
                        .GetServerHander<F390ServerHandler>(id);
                    if (null != mHander && null != mHander.Device)
                    {
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), mHander.Device.Name, mHander.Device.ObjectType, mHander.Device.ID);
                    }
                    if (null != mHander && mHander.IsConnect)
                    {
                        // Every call of the callback below shares this counter. It belongs to this
                        // request only, so each new request starts again from 0.
                        int orderID = 0;
                        // The callback may run many times for one request, and each run produces a
                        // separate reply that reuses the request's OrderID.
                        mHander.Msg0x00000019Handler(ret, featureType, (machinePerID, resultCode, isFinished) =>
                            {
                                // The counter is incremented before the finished check, so the
                                // first reply is tagged 1, not 0.
                                orderID++;
                                // On the finishing call the counter is reset before sending, so
                                // the last reply carries tag 0. Example: isFinished false, false,
                                // true gives tags (int)0x80000001, (int)0x80000002 and then 0. The
                                // OR below yields a long because 0x80000000 is a uint literal, and
                                // the int cast turns it into a negative value. For example, a
                                // counter of 3 becomes -2147483645.
                                if (isFinished)
                                {
                                    orderID = 0;
                                }
                                // The outer code is always OK; the real per-person result
                                // is the second list item. Earlier replies carry
                                // counter|0x80000000, so the third reply is 0x80000003.
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
                                    YKTResultCode.OK, messageBag.Head.OrderID, operatorLog,
                                    new List<Object> { machinePerID, resultCode, isFinished }, orderID > 0 ? (int)(orderID | 0x80000000) : orderID);
                            });
                    }
                    else
                    {
                        // 设备未连接
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
                    }
                }
            }
        }
    }
}
