/*
 * Handles a request for a number of stored card records from one device. The serial number, record
 * module, start index and count come from the first four message data slots, the matching server
 * handler is looked up by serial number, and when it is connected the query runs with a callback
 * that answers the client. A logged-out client gets no reply; a missing or disconnected device
 * gets DeviceOffline.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Selnetix.Language;
using Selnetix.DataStructure;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;
using Selnetix.YKT.Devices;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    public class MsgHandler_804455 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return 8406101; }
        }
        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2051); }
        }
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                int rndMsgID = YKTMessageID.YKT_0x00904045V2;

                //获取指定条数的卡记录值请求
                string sn = (string)messageBag.MessageData[0];
                // These casts are unchecked and run before the login test, so a message whose
                // slots hold other types throws InvalidCastException before any reply is sent,
                // even for a client that has not logged in.
                RecordModuleType recordModule = (RecordModuleType)messageBag.MessageData[1];
                int index = (int)messageBag.MessageData[2];
                int count = (int)messageBag.MessageData[3];
                if (yktClientHandler.HasLogin)
                {
                    BH804ServerHandler bh804ServerHandler = DeviceServerManager.Single.GetServerHander<BH804ServerHandler>(sn);
                    // The log detail is filled whenever the device is known, even if it is
                    // disconnected, so the log names the device in both outcomes.
                    if (null != bh804ServerHandler && null != bh804ServerHandler.Device)
                    {
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989),
                            bh804ServerHandler.Device.Name, bh804ServerHandler.Device.ObjectType, bh804ServerHandler.Device.ID);
                    }

                    if (null != bh804ServerHandler && bh804ServerHandler.IsConnect)
                    {
                        // orderID lives in the closure and counts callback invocations across this
                        // one query.
                        int orderID = 0;
                        Action<YKTResultCode, List<BaseRecordHandle>, bool> queryRecordHandleAction = (resultCode, resultHandleList, isFinish) =>
                        {
                            //有结果时，将结果上发，序号参数表示：总共已发送的记录次数，总共的记录次数（未知用置0），单次上送的记录个数，最后一次上送（0否，1是）
                            //【整个进程对同一个消息码只能使用同一个单次上送记录个数】
                            orderID++;
                            // Only the final callback sends a reply, carrying that call's result
                            // code and record list plus the finish flag; earlier callbacks just
                            // raise the counter.
                            if (isFinish)
                            {
                                orderID = 0;
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog,
                                  new List<object>() { resultHandleList, isFinish }, (orderID > 0) ? (int)(orderID | 0x80000000) : orderID);
                            }
                        };
                        bh804ServerHandler.Msg0xBL804070Handler(recordModule, index, count, queryRecordHandleAction);
                    }
                    else
                    {
                        // A missing or disconnected device is reported as DeviceOffline with an
                        // empty data list.
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline,
                            messageBag.Head.OrderID, operatorLog, new List<object>());
                    }
                }
            }
        }
    }
}
