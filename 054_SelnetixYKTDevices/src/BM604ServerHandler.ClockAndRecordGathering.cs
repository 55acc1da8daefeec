/*
 * Sends commands to the device and turns its replies into result codes: card authorization,
 * reading and setting the clock, restart, and fetching or deleting swipe records. Each handler
 * first checks IsConnect. It then builds a MessageBagBM from a command id, SN and Password, and
 * sends it through CmdHandler.SendMessageBag with a callback and a timeout. That callback maps the
 * device's head result code through ResultCodeConverter, or reports Timeout or DeviceOffline. Card
 * authorization runs in three steps: 0x007f, then one 0x0080 message per batch of ten cards sent
 * one after another, then 0x0082. The record fetch holds IsBusy and collects 0x1088 replies until
 * a 0x1089 reply ends it.
 */
using Selnetix.BM.Protocol;
using Selnetix.Comm;
using Selnetix.Communication;
using Selnetix.FC8800.Struct;
using Selnetix.YKT.Comm;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selnetix.YKT.Devices
{
    public partial class BM604ServerHandler : BH804ServerHandler
    {
        /// <summary>
        /// 下发多张卡授权信息
        /// </summary>
        /// <param name="authorizeList"></param>
        /// <param name="finishedAction">完成时的回调</param>
        public override void Msg0xBL804062HandlerV3(List<AuthorizeCardInfo> authorizeList, Action<YKTResultCode> finishedAction)
        {
            // When the device is not connected, nothing is sent and finishedAction gets
            // DeviceOffline at once.
            if (IsConnect)
            {
                var tmpAuthorizeList = new List<List<AuthorizeCardInfoBM>>();
                // Sorts the caller's list in place, ascending by card number parsed as uint, so
                // "5" comes before "12" even though "12" sorts first as text. If either number
                // does not parse, the pair compares as equal.
                authorizeList.Sort((Comparison<AuthorizeCardInfo>)
                    ((AuthorizeCardInfo a1, AuthorizeCardInfo a2) =>
                    {
                        uint a1N, a2N;
                        if (!uint.TryParse(a1.CardNo, out a1N) || !uint.TryParse(a2.CardNo, out a2N)) return 0;

                        if (a1N > a2N) return 1;
                        else if (a1N >= a2N) return 0;
                        else return -1;
                    }));
                var convAuthorizeList = new List<AuthorizeCardInfoBM>();

                int maxPageSize = 10;
                // The BM conversion runs on the sorted list, so the batches below follow that
                // order.
                convAuthorizeList = AuthorizeCardInfoBM.ConvertBMAuthorize(authorizeList);
                for (int i = 0; i < convAuthorizeList.Count; i += 10)
                {
                    List<AuthorizeCardInfoBM> convList = new List<AuthorizeCardInfoBM>();
                    // Take then Skip yields a window of ten. For 25 cards the loop runs with i =
                    // 0, 10, 20 and maxPageSize = 10, 20, 30, which gives items 0–9, 10–19 and
                    // 20–24, so the last batch holds the remainder.
                    convList = convAuthorizeList.Take(maxPageSize).Skip(i).ToList();
                    maxPageSize += 10;

                    tmpAuthorizeList.Add(convList);
                }

                // Message 0x007f opens the transfer. The batches are only sent once the device
                // answers it, and a timeout here ends the whole call with Timeout.
                var msgBag = new MessageBagBM(0x007f, SN, Password);
                CmdHandler.SendMessageBag(msgBag, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (!timeout)
                    {
                        // The running position sent with each batch starts at 1 and grows by the
                        // batch size, so batches of 10, 10 and 5 carry 1, 11 and 21.
                        int index = 1;
                        var datas = tmpAuthorizeList;
                        // AsynForeachList calls this once per batch. The next batch is only sent
                        // when nextAction is called, and every branch of the reply callback calls
                        // it, so a batch that times out does not stop the remaining batches.
                        Action<List<AuthorizeCardInfoBM>, Action> loopAction = (item10AuthorizeList, nextAction) =>
                        {
                            var errorAuthorizeList = new List<AuthorizeCardInfoBM>();

                            var updateMsgBag = new MessageBagBM(0x0080, SN, Password);
                            updateMsgBag.MessageData.Add(index);
                            updateMsgBag.MessageData.Add(item10AuthorizeList);
                            CmdHandler.SendMessageBag(updateMsgBag, (comm2, msgRnd2, msgRst2, timeout2, data2) =>
                            {
                                // The index is advanced before nextAction, so the next batch is
                                // sent with the updated position whether or not this one timed
                                // out.
                                index += item10AuthorizeList.Count;
                                if (!timeout2)
                                {
                                    if (msgRnd2 != null && msgRnd2.MessageData.Count > 0)
                                    {
                                        // On a reply (0x1081: a count, then numbers), the cards of
                                        // this batch whose numbers the device reported back.
                                        var rstList = msgRnd2.MessageData[1] as List<UInt64>;
                                        errorAuthorizeList.AddRange(item10AuthorizeList.FindAll(c => rstList.Exists(n => n.ToString() == c.CardNo)));
                                    }
                                }
                                else
                                {
                                    // On a timeout, every card of the batch is treated as failed,
                                    // because the device gave no per-card answer.
                                    errorAuthorizeList.AddRange(item10AuthorizeList);
                                }
                                nextAction();
                            }, TimeOutMillSec);
                            return;
                        };
                        // lastAction runs after the final batch. It sends 0x0082 and waits up to
                        // 5000 ms for it before reporting OK.
                        Action lastAction = () =>
                        {
                            var endMsgBag = new MessageBagBM(0x0082, SN, Password);
                            CmdHandler.SendMessageBagWait(endMsgBag, 5000, true);
                            finishedAction(YKTResultCode.OK);
                        };
                        // The batches go out strictly one after another, and lastAction runs only
                        // after the loop has passed the final batch.
                        CommFunction.AsynForeachList<List<AuthorizeCardInfoBM>>(datas, loopAction, lastAction);
                    }
                    else
                    {
                        // Only a timeout of the opening 0x007f message ends the call here, and
                        // then no batch is sent at all.
                        finishedAction(YKTResultCode.Timeout);
                    }
                }, TimeOutMillSec);
            }
            else
            {
                finishedAction(YKTResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// 获取服务器记录处理时间
        /// </summary>
        public override void Msg0xBL804063Handler(Action<YKTResultCode, DateTime> resultAction)
        {
            if (IsConnect)
            {
                // Command 0x0035 has no payload. Its reply is waited for with a fixed 2000 ms
                // timeout instead of TimeOutMillSec.
                var msgBag = new MessageBagBM(0x0035, SN, Password);
                CmdHandler.SendMessageBag(msgBag, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (!timeout)
                    {
                        if (msgRnd.MessageData.Count > 0)
                        {
                            // The reply's first data item is cast directly to DateTime. The
                            // device's result code is passed along with it.
                            var updateTime = (DateTime)msgRnd.MessageData[0];
                            resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode), updateTime);
                        }
                        else
                        {
                            // A reply with no data still reports the device's result code, paired
                            // with DateTime.MinValue.
                            resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode), DateTime.MinValue);
                        }
                    }
                    else
                    {
                        resultAction(YKTResultCode.Timeout, DateTime.MinValue);
                    }
                }, 2000);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, DateTime.MinValue);
            }
        }

        /// <summary>
        /// 同步服务器时间
        /// </summary>
        public override void Msg0xBL804064Handler(Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                var msgBag = new MessageBagBM(0x0036, SN, Password);
                // The payload is this host's local clock (DateTime.Now, not UTC), read when the
                // message is built.
                msgBag.MessageData.Add(DateTime.Now);
                CmdHandler.SendMessageBag(msgBag, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (!timeout)
                    {
                        resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                    }
                    else
                    {
                        resultAction(YKTResultCode.Timeout);
                    }
                }, TimeOutMillSec);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// 重启设备
        /// </summary>
        public override void Msg0xBL804065Handler(Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                // Restart (0x0026) carries no payload. Only the device's result code, or Timeout,
                // is reported.
                var msgBag = new MessageBagBM(0x0026, SN, Password);
                CmdHandler.SendMessageBag(msgBag, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (!timeout)
                    {
                        resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                    }
                    else
                    {
                        resultAction(YKTResultCode.Timeout);
                    }
                }, TimeOutMillSec);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// 设备请求获取待下发的记录
        /// </summary>
        public override void Msg0xBL804066Handler(Action<Selnetix.YKT.Comm.YKTResultCode, List<RecordHandleInfo>> resultAction)
        {
            if (IsConnect)
            {
                // Starting with an empty list means a timeout passes an empty list. Only the
                // offline branch passes null.
                var recordList = new List<RecordHandleInfo>();
                var msgBag = new MessageBagBM(0x0083, SN, Password);
                CmdHandler.SendMessageBag(msgBag, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (!timeout)
                    {
                        if (msgRnd.MessageData.Count > 0)
                            recordList = msgRnd.MessageData[0] as List<RecordHandleInfo>;

                        resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode), recordList);
                    }
                    else
                    {
                        resultAction(YKTResultCode.Timeout, recordList);
                    }
                }, 12000);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        /// <summary>
        /// 删除设备给的刷卡记录
        /// </summary>
        public override void Msg0xBL804067Handler(Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                // Command 0x0084 has no payload. The overload below sends 0x0085 with a module
                // type instead.
                var msgBag = new MessageBagBM(0x0084, SN, Password);
                CmdHandler.SendMessageBag(msgBag, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (!timeout)
                    {
                        resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                    }
                    else
                    {
                        resultAction(YKTResultCode.Timeout);
                    }
                }, 12000);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// Same flow as the overload without a module type, but it sends 0x0085 with the
        /// RecordModuleType as its only payload item.
        /// </summary>
        public override void Msg0xBL804067Handler(RecordModuleType moduleType, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                var msgBag = new MessageBagBM(0x0085, SN, Password);
                msgBag.MessageData.Add(moduleType);
                CmdHandler.SendMessageBag(msgBag, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (!timeout)
                    {
                        resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                    }
                    else
                    {
                        resultAction(YKTResultCode.Timeout);
                    }
                }, 12000);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// Payload order is the module type first, then handleInfo, under command 0x0086.
        /// </summary>
        public override void Msg0xBL804068Handler(RecordModuleType moduleType, RecordHandleInfoV2 handleInfo, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                var msgBag = new MessageBagBM(0x0086, SN, Password);
                msgBag.MessageData.Add(moduleType);
                msgBag.MessageData.Add(handleInfo);
                CmdHandler.SendMessageBag(msgBag, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (!timeout)
                    {
                        resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                    }
                    else
                    {
                        resultAction(YKTResultCode.Timeout);
                    }
                }, 12000);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// Like the overload above but with no module type: 0x0087 carries only handleInfo.
        /// </summary>
        public override void Msg0xBL804069Handler(RecordHandleInfoV2 handleInfo, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                var msgBag = new MessageBagBM(0x0087, SN, Password);
                msgBag.MessageData.Add(handleInfo);
                CmdHandler.SendMessageBag(msgBag, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (!timeout)
                    {
                        resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                    }
                    else
                    {
                        resultAction(YKTResultCode.Timeout);
                    }
                }, 12000);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        public override void Msg0xBL804070Handler(RecordModuleType moduleType, int order, int count, Action<Selnetix.YKT.Comm.YKTResultCode, List<BaseRecordHandle>, bool> resultAction)
        {
            if (IsConnect)
            {
                // IsBusy stays true until an end packet, a failed reply or a timeout clears it.
                // Every one of those paths, and the offline path, sets it back to false.
                IsBusy = true;
                // This flag is never changed, so each report passes true as the finished flag.
                var isReceiveFinish = true;
                var resultList = new List<BaseRecordHandle>();
                var msgBag = new MessageBagBM(0x0088, SN, Password);
                msgBag.MessageData.Add(moduleType);
                msgBag.MessageData.Add(order);
                msgBag.MessageData.Add(count);

                if (count < 0) count = order;

                CmdHandler.SendMessageBag(msgBag, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (!timeout)
                    {
                        if (msgRnd.Head.IsSucceeded)
                        {
                            // On success the reply id decides the step: 0x1088 only appends
                            // records and reports nothing, 0x1089 reports everything gathered, and
                            // any other id does nothing.
                            switch (msgRnd.Head.MsgID)
                            {
                                case 0x1088://分包
                                    if (msgRnd.MessageData.Count > 0)
                                    {
                                        var tempList = msgRnd.MessageData[0] as List<BaseRecordHandle>;
                                        // Each 0x1088 packet adds to the same resultList captured
                                        // by the callback, so records pile up across packets until
                                        // the end packet arrives.
                                        resultList.AddRange(tempList);
                                    }
                                    break;
                                case 0x1089://结束包
                                    IsBusy = false;
                                    // The end packet hands over the whole list gathered from the
                                    // earlier 0x1088 packets, with the end packet's result code.
                                    resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode), resultList, true);
                                    break;
                            }
                        }
                        else
                        {
                            IsBusy = false;
                            // A failed head discards anything gathered so far and passes null as
                            // the list.
                            resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode), null, isReceiveFinish);
                        }
                    }
                    else
                    {
                        IsBusy = false;
                        resultAction(YKTResultCode.Timeout, null, isReceiveFinish);
                    }
                }, 12000);
            }
            else
            {
                // IsBusy is reset here too, since it may still be set from an earlier call.
                IsBusy = false;
                resultAction(YKTResultCode.DeviceOffline, null, true);
            }
        }
    }
}
