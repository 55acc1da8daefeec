/*
 * Sends card authorizations, card deletions, and clock reads and writes to a controller through
 * CmdHandler, and reports every outcome through callbacks. Every method first checks IsConnect
 * and, when it is false, calls its callback with DeviceOffline without sending anything.
 * Authorization lists are cut into batches of at most ten cards. CommFunction.AsynForeachList then
 * gets the batches, a per-batch action whose reply callback calls nextAction on every path, and a
 * closing action that reports the overall outcome. The 0x7F, 0x80 and 0x82 variants open an
 * exchange, send numbered batches only after the opening reply arrives, and then send a closing
 * 0x82 command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnetix.Communication;
using Selnetix.Comm;
using Selnetix.BM.Protocol;
using Selnetix.FC8800.Struct;
using Selnetix.YKT.Comm;
using Selnetix.DataStructure;
using System.Threading;

namespace Selnetix.YKT.Devices
{
    public partial class BH804ServerHandler : BaseDeviceServerHandler
    {
        /// <summary>
        /// 脱网授权(10条分包)-灵动门禁授权
        /// </summary>
        public virtual void Msg0xBL804060HandlerV2(List<CardAuthorize> sourceList, List<AuthorizeCardInfo> authorizeList, Action<YKTResultCode, List<AuthorizeCardInfo>, List<AuthorizeCardInfo>> resultAction, Action<YKTResultCode, List<AuthorizeCardInfo>> finishedAction)
        {
            // A device that is not connected gets no command at all; finishedAction then gets
            // DeviceOffline and a null list, so callers must handle null in that case.
            if (IsConnect)
            {
                // Each inner list built below is sent as its own 0x7D message.
                List<List<AuthorizeCardInfo>> tmpAuthorizeList = new List<List<AuthorizeCardInfo>>();
                // Collects rejected and timed-out cards from every batch; all reply callbacks
                // share it and finishedAction receives it at the end.
                List<AuthorizeCardInfo> errorList = new List<AuthorizeCardInfo>();

                // i is the start of a batch and index its exclusive end, so Take(index).Skip(i)
                // yields items i to index-1. For 23 cards this gives batches 0-9, 10-19 and 20-22,
                // that is 10, 10 and 3 cards; an empty list gives no batches.
                for (int i = 0, index = 10; i < authorizeList.Count; i += 10, index += 10)
                {
                    List<AuthorizeCardInfo> authorizeItemList = new List<AuthorizeCardInfo>();
                    authorizeItemList = authorizeList.Take(index).Skip(i).ToList();
                    tmpAuthorizeList.Add(authorizeItemList);
                }

                CommFunction.AsynForeachList(tmpAuthorizeList, (item10AuthorizeList, nextAction) =>
                {
                    // The 0x7D message carries SN and Password, plus the batch converted to the BM
                    // form as its single data item.
                    MessageBagBM authorizeMsg = new MessageBagBM(0x7D, SN, Password);
                    authorizeMsg.MessageData.Add(AuthorizeCardInfoBM.ConvertBMAuthorize(item10AuthorizeList));
                    CmdHandler.SendMessageBag(authorizeMsg, (comm, msgRnd, msgRst, timeout, data) =>
                    {
                        // Pauses the callback thread for 50 ms on every reply or timeout, before
                        // the reply is read and the next batch is started.
                        Thread.Sleep(50);
                        if (!timeout)
                        {
                            if (msgRnd != null)
                            {
                                if (msgRnd.MessageData.Count > 0)
                                {
                                    // The reply's second data item, after its count, is the
                                    // list of cards the controller rejected. The errors collect across all batches,
                                    // so each resultAction call receives the running total, not
                                    // only this batch's failures.
                                    List<AuthorizeCardInfo> errorItemList = AuthorizeCardInfoBM.ConvertBHAuthorize(msgRnd.MessageData[1] as List<AuthorizeCardInfoBM>);
                                    errorList.AddRange(errorItemList);
                                }

                                List<CardAuthorize> successtList = new List<CardAuthorize>();
                                item10AuthorizeList.ForEach(c =>
                                {
                                    List<CardAuthorize> source = sourceList.FindAll(d => d.CardNo == c.CardNo);
                                    if (source != null)
                                    {
                                        successtList.AddRange(source);
                                    }
                                });

                                // The code comes from this batch's reply header; the callback
                                // receives the batch that was sent and the running error list.
                                resultAction(ResultCodeConverter.ToYKTResultCode(((MessageBag<MessageHeadBM>)msgRnd).Head.ResultCode), item10AuthorizeList, errorList);
                                nextAction();
                            }
                            else
                            {
                                // A callback with neither a timeout nor a reply moves on to the
                                // next batch without calling resultAction and without counting the
                                // batch as failed.
                                nextAction();
                            }
                        }
                        else
                        {
                            // Without a reply in time, every card of the batch counts as failed;
                            // the log shows the running total, e.g. 10 after a first full batch
                            // times out, and resultAction gets Timeout.
                            errorList.AddRange(item10AuthorizeList);
                            Log.WriteLog(String.Format("授权失败个数 {0}", errorList.Count), LogLevel.Error);
                            resultAction(YKTResultCode.Timeout, item10AuthorizeList, errorList);
                            nextAction();
                        }
                    }, TimeOutMillSec);
                }, () =>
                {
                    // Reports OK even when batches failed or timed out; the failures show only in
                    // errorList.
                    finishedAction(YKTResultCode.OK, errorList);
                });
            }
            else
            {
                finishedAction(YKTResultCode.DeviceOffline, null);
            }
        }
        /// <summary>
        /// 脱网授权(10条分包): the V3 send without source records; resultAction gets the final
        /// code and the cards the controller rejected.
        /// </summary>
        public virtual void Msg0xBL804060Handler(List<AuthorizeCardInfo> authorizeList, Action<YKTResultCode, List<AuthorizeCardInfo>> resultAction)
        {
            // Passes an empty source list into the V3 flow, so only the final outcome reaches
            // resultAction and no per-batch reports are made.
            Msg0xBL804060HandlerV3(new List<CardAuthorize>(), authorizeList, resultAction);
        }

        /// <summary>
        /// Sends the same ten-card 0x7D batches as Msg0xBL804060HandlerV2 but has no per-batch
        /// callback. finishedAction runs once, with OK and the accumulated rejected and timed-out
        /// cards, or with DeviceOffline and null when the device is not connected.
        /// </summary>
        public virtual void Msg0xBL804060HandlerV3(List<CardAuthorize> sourceList, List<AuthorizeCardInfo> authorizeList, Action<YKTResultCode, List<AuthorizeCardInfo>> finishedAction)
        {
            if (IsConnect)
            {
                List<List<AuthorizeCardInfo>> tmpAuthorizeList = new List<List<AuthorizeCardInfo>>();
                List<AuthorizeCardInfo> errorList = new List<AuthorizeCardInfo>();

                // Same batching as in V2: for 25 cards the batches are 0-9, 10-19 and 20-24.
                for (int i = 0, index = 10; i < authorizeList.Count; i += 10, index += 10)
                {
                    List<AuthorizeCardInfo> authorizeItemList = new List<AuthorizeCardInfo>();
                    authorizeItemList = authorizeList.Take(index).Skip(i).ToList();
                    tmpAuthorizeList.Add(authorizeItemList);
                }

                CommFunction.AsynForeachList(tmpAuthorizeList, (item10AuthorizeList, nextAction) =>
                {
                    MessageBagBM authorizeMsg = new MessageBagBM(0x7D, SN, Password);
                    authorizeMsg.MessageData.Add(AuthorizeCardInfoBM.ConvertBMAuthorize(item10AuthorizeList));
                    CmdHandler.SendMessageBag(authorizeMsg, (comm, msgRnd, msgRst, timeout, data) =>
                    {
                        Thread.Sleep(50);
                        if (!timeout)
                        {
                            if (msgRnd != null)
                            {
                                if (msgRnd.MessageData.Count > 0)
                                {
                                    // As in V2, the reply's second data item is read as the list
                                    // of rejected cards and appended to the shared errorList.
                                    List<AuthorizeCardInfo> errorItemList = AuthorizeCardInfoBM.ConvertBHAuthorize(msgRnd.MessageData[1] as List<AuthorizeCardInfoBM>);
                                    errorList.AddRange(errorItemList);
                                }

                                List<CardAuthorize> successtList = new List<CardAuthorize>();
                                item10AuthorizeList.ForEach(c =>
                                {
                                    List<CardAuthorize> source = sourceList.FindAll(d => d.CardNo == c.CardNo);
                                    if (source != null)
                                    {
                                        successtList.AddRange(source);
                                    }
                                });

                                // Nothing is reported per batch here; the reply header's result
                                // code is not read.
                                nextAction();
                            }
                            else
                            {
                                // A missing reply without a timeout advances to the next batch
                                // without recording any failure.
                                nextAction();
                            }
                        }
                        else
                        {
                            // A timed-out batch is added whole to errorList, and the log shows the
                            // count so far.
                            errorList.AddRange(item10AuthorizeList);
                            Log.WriteLog(String.Format("授权失败个数 {0}", errorList.Count), LogLevel.Error);
                            nextAction();
                        }
                    }, TimeOutMillSec);
                }, () =>
                {
                    // OK is reported no matter how many cards ended in errorList.
                    finishedAction(YKTResultCode.OK, errorList);
                });
            }
            else
            {
                finishedAction(YKTResultCode.DeviceOffline, null);
            }
        }

        /// <summary>
        /// 脱网删除卡片
        /// </summary>
        public virtual void Msg0xBL804061Handler(List<String> cardList, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                // The 0x7E message carries the whole list of card number strings as one data item,
                // with no batching, so every card goes in a single message.
                MessageBagBM authorizeMsg = new MessageBagBM(0x7E, SN, Password);
                authorizeMsg.MessageData.Add(cardList);
                CmdHandler.SendMessageBag(authorizeMsg, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (!timeout)
                    {
                        // The reply header's result code is mapped to YKTResultCode; the reply
                        // data is not read.
                        resultAction(ResultCodeConverter.ToYKTResultCode(((MessageBag<MessageHeadBM>)msgRnd).Head.ResultCode));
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
        /// 脱机授权 服务与主机交互,将灵动门禁卡授权以文件的形式下发给主机 此命令可以多次下发
        /// </summary>
        public virtual void Msg0xBL804062Handler(List<AuthorizeCardInfo> authorizeList, Action<YKTResultCode, List<AuthorizeCardInfo>, List<AuthorizeCardInfo>> resultAction, Action<YKTResultCode> finishedAction)
        {
            if (IsConnect)
            {
                List<List<AuthorizeCardInfo>> tmpAuthorizeList = new List<List<AuthorizeCardInfo>>();
                // Sorts the caller's list in place, ascending by card number parsed as UInt32, so
                // the caller sees the new order afterwards. Numeric order puts "12" before "100",
                // unlike string order. If either card number fails to parse (non-digits, or a
                // value above 4294967295), the pair compares as equal.
                authorizeList.Sort((a1, a2) =>
                {
                    UInt32 auth1 = 0;
                    UInt32 auth2 = 0;
                    if (!UInt32.TryParse(a1.CardNo, out auth1) || !UInt32.TryParse(a2.CardNo, out auth2))
                    { return 0; }

                    return (auth1 > auth2) ? 1 : ((auth1 == auth2) ? 0 : -1);
                });
                // Batching runs on the sorted list, so each batch holds ten cards in ascending
                // number order; 23 cards give batches of 10, 10 and 3.
                for (int i = 0, index = 10; i < authorizeList.Count; i += 10, index += 10)
                {
                    List<AuthorizeCardInfo> authorizeItemList = new List<AuthorizeCardInfo>();
                    authorizeItemList = authorizeList.Take(index).Skip(i).ToList();//分批次10条
                    tmpAuthorizeList.Add(authorizeItemList);
                }

                // The opening 0x7F message has no data; only whether its reply arrived before the
                // timeout is checked, not its contents.
                MessageBagBM bagPartOne = new MessageBagBM(0x7F, SN, Password);
                CmdHandler.SendMessageBag(bagPartOne, (comm, msgRnd, msgRst, timeout, data) =>
                    {
                        if (!timeout)
                        {
                            //第二部分 发送列表
                            int index = 1;
                            CommFunction.AsynForeachList(tmpAuthorizeList, (item10AuthorizeList, nextAction) =>
                            {
                                // A new list for each batch, so resultAction gets only this
                                // batch's rejections, unlike the running list in
                                // Msg0xBL804060HandlerV2.
                                List<AuthorizeCardInfo> errorAuthorizeList = new List<AuthorizeCardInfo>();
                                MessageBagBM bagPartTwo = new MessageBagBM(0x80, SN, Password);
                                // index starts at 1 and is the 1-based position of this batch's
                                // first card in the sorted list; with batches of 10, 10 and 3 the
                                // values sent are 1, 11 and 21.
                                bagPartTwo.MessageData.Add(index);
                                bagPartTwo.MessageData.Add(AuthorizeCardInfoBM.ConvertBMAuthorize(item10AuthorizeList));
                                CmdHandler.SendMessageBag(bagPartTwo, (comm2, msgRnd2, msgRst2, timeout2, data2) =>
                                {
                                    // Advanced as soon as a reply or timeout arrives and before
                                    // the timeout check, so a timed-out batch still moves the
                                    // position on and later batches keep their places.
                                    index += item10AuthorizeList.Count;

                                    if (!timeout2)
                                    {
                                        if (msgRnd2 != null && msgRnd2.MessageData.Count > 0)
                                        {
                                            // 0x1081 gives a count, then the numbers of the
                                            // cards the device rejected.
                                            List<UInt64> errorNoList = msgRnd2.MessageData[1] as List<UInt64>;
                                            // Rejections are matched by comparing each returned
                                            // number's decimal string with CardNo. A CardNo with
                                            // leading zeros or spaces, such as "0012", never
                                            // equals "12" and so is not reported.
                                            errorAuthorizeList.AddRange(item10AuthorizeList.FindAll(c => errorNoList.Exists(n => n.ToString() == c.CardNo)));
                                        }
                                    }
                                    else
                                    {
                                        // With no reply in time, all cards of the batch count as
                                        // rejected.
                                        errorAuthorizeList.AddRange(item10AuthorizeList);
                                    }

                                    // The result code comes from this batch's reply (msgRnd2);
                                    // a batch with no reply in time is reported as Timeout.
                                    resultAction(timeout2 ? YKTResultCode.Timeout : ResultCodeConverter.ToYKTResultCode(((MessageBag<MessageHeadBM>)msgRnd2).Head.ResultCode), item10AuthorizeList, errorAuthorizeList);

                                    nextAction();
                                }, TimeOutMillSec);
                            }, () =>
                            {
                                //第三部分 转储
                                MessageBagBM bagPartThree = new MessageBagBM(0x82, SN, Password);
                                // The closing 0x82 message goes out once the batch loop has
                                // finished, with a 5000 ms limit. Its outcome is not inspected,
                                // and finishedAction reports OK even after failed batches.
                                CmdHandler.SendMessageBagWait(bagPartThree, 5000, true);
                                finishedAction(YKTResultCode.OK);
                            });
                        }
                        else
                        {
                            // If the opening 0x7F gets no reply in time, no batch is sent and
                            // resultAction is never called.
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
        /// Runs the same 0x7F, numbered 0x80 batches and 0x82 sequence as Msg0xBL804062Handler,
        /// including the in-place numeric sort of authorizeList, but with no per-batch callback.
        /// finishedAction gets OK after the closing command, Timeout if the opening message gets no
        /// reply, or DeviceOffline.
        /// </summary>
        public virtual void Msg0xBL804062HandlerV3(List<AuthorizeCardInfo> authorizeList, Action<YKTResultCode> finishedAction)
        {
            if (IsConnect)
            {
                List<List<AuthorizeCardInfo>> tmpAuthorizeList = new List<List<AuthorizeCardInfo>>();
                // Same in-place sort: card numbers that fail UInt32 parsing compare as equal to
                // any other card.
                authorizeList.Sort((a1, a2) =>
                {
                    UInt32 auth1 = 0;
                    UInt32 auth2 = 0;
                    if (!UInt32.TryParse(a1.CardNo, out auth1) || !UInt32.TryParse(a2.CardNo, out auth2))
                    { return 0; }

                    return (auth1 > auth2) ? 1 : ((auth1 == auth2) ? 0 : -1);
                });
                for (int i = 0, index = 10; i < authorizeList.Count; i += 10, index += 10)
                {
                    List<AuthorizeCardInfo> authorizeItemList = new List<AuthorizeCardInfo>();
                    authorizeItemList = authorizeList.Take(index).Skip(i).ToList();//分批次10条
                    tmpAuthorizeList.Add(authorizeItemList);
                }

                MessageBagBM bagPartOne = new MessageBagBM(0x7F, SN, Password);
                CmdHandler.SendMessageBag(bagPartOne, (comm, msgRnd, msgRst, timeout, data) =>
                    {
                        if (!timeout)
                        {
                            //第二部分 发送列表
                            int index = 1;
                            CommFunction.AsynForeachList(tmpAuthorizeList, (item10AuthorizeList, nextAction) =>
                            {
                                List<AuthorizeCardInfo> errorAuthorizeList = new List<AuthorizeCardInfo>();
                                MessageBagBM bagPartTwo = new MessageBagBM(0x80, SN, Password);
                                // The position follows the same rule as above: 1, 11 and 21 for
                                // batches of 10, 10 and 3.
                                bagPartTwo.MessageData.Add(index);
                                bagPartTwo.MessageData.Add(AuthorizeCardInfoBM.ConvertBMAuthorize(item10AuthorizeList));
                                CmdHandler.SendMessageBag(bagPartTwo, (comm2, msgRnd2, msgRst2, timeout2, data2) =>
                                {
                                    // Advanced before the timeout check, so timed-out batches
                                    // still move the position on.
                                    index += item10AuthorizeList.Count;

                                    if (!timeout2)
                                    {
                                        if (msgRnd2 != null && msgRnd2.MessageData.Count > 0)
                                        {
                                            // 0x1081 gives a count, then the numbers of the
                                            // cards the device rejected.
                                            List<UInt64> errorNoList = msgRnd2.MessageData[1] as List<UInt64>;
                                            // Matching uses the same decimal-string comparison
                                            // with CardNo, so padded card numbers do not match.
                                            errorAuthorizeList.AddRange(item10AuthorizeList.FindAll(c => errorNoList.Exists(n => n.ToString() == c.CardNo)));
                                        }
                                    }
                                    else
                                    {
                                        errorAuthorizeList.AddRange(item10AuthorizeList);
                                    }

                                    nextAction();
                                }, TimeOutMillSec);
                            }, () =>
                            {
                                //第三部分 转储
                                MessageBagBM bagPartThree = new MessageBagBM(0x82, SN, Password);
                                // The closing 0x82 goes out after the batch loop; its result is
                                // ignored and OK follows.
                                CmdHandler.SendMessageBagWait(bagPartThree, 5000, true);
                                finishedAction(YKTResultCode.OK);
                            });
                        }
                        else
                        {
                            // A timeout on the opening 0x7F stops the exchange before any batch is
                            // sent.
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
        /// 获取设备时间
        /// </summary>
        public virtual void Msg0xBL804063Handler(Action<YKTResultCode, DateTime> resultAction)
        {
            if (IsConnect)
            {
                // The 0x35 request carries no data; the device time is read from the first data
                // item of the reply.
                MessageBagBM authorizeMsg = new MessageBagBM(0x35, SN, Password);
                // This request uses a fixed 2000 ms timeout rather than TimeOutMillSec.
                CmdHandler.SendMessageBag(authorizeMsg, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (!timeout)
                    {
                        if (msgRnd.MessageData.Count > 0)
                        {
                            // The first data item is cast directly to DateTime and passed on with
                            // the header's result code.
                            DateTime dt = (DateTime)msgRnd.MessageData[0];
                            resultAction(ResultCodeConverter.ToYKTResultCode(((MessageBag<MessageHeadBM>)msgRnd).Head.ResultCode), dt);
                        }
                        else
                        {
                            // A reply without data still reports its header code, with
                            // DateTime.MinValue as the time. Timeout and offline use the same
                            // value, so callers must check the code before trusting the time.
                            resultAction(ResultCodeConverter.ToYKTResultCode(((MessageBag<MessageHeadBM>)msgRnd).Head.ResultCode), DateTime.MinValue);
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
        /// 设置设备时间
        /// </summary>
        public virtual void Msg0xBL804064Handler(Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                MessageBagBM authorizeMsg = new MessageBagBM(0x36, SN, Password);
                // Sends the host's local DateTime.Now, taken when the message is built and not in
                // UTC, so the device clock is set to the server's local time.
                authorizeMsg.MessageData.Add(System.DateTime.Now);
                CmdHandler.SendMessageBag(authorizeMsg, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (!timeout)
                    {
                        // The reply header's result code is mapped and passed on; nothing else in
                        // the reply is read.
                        resultAction(ResultCodeConverter.ToYKTResultCode(((MessageBag<MessageHeadBM>)msgRnd).Head.ResultCode));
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
    }
}
