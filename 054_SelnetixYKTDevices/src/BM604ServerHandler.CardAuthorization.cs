/*
 * Sends card authorization commands to a connected device through CmdHandler and reports the
 * outcome through callbacks, not return values. Each public method first checks IsConnect and
 * answers DeviceOffline at once when not connected. Otherwise it builds a MessageBagBM from SN and
 * Password and waits up to TimeOutMillSec for the reply. The bulk methods convert the cards with
 * ConvertBMAuthorize, cut them into batches of at most ten, and send one batch at a time through
 * AsynForeachList, where each reply callback calls nextAction to move on. Cards the device reports
 * back, and cards in batches that time out, are gathered into an error list that is converted back
 * with ConvertBHAuthorize for the caller.
 */
using Selnetix.BM.Protocol;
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
        /// Looks up one card by sending message 124 with the card number. The caller gets the
        /// reply's mapped result code and the result of Copy() on the first reply data item. If the
        /// reply has no data, or its first item is not an AuthorizeCardInfoBM, the card argument is
        /// null.
        /// </summary>
        public override void Msg0xBL804059Handler(string cardNo, Action<YKTResultCode, AuthorizeCardInfo> resultAction)
        {
            if (IsConnect)
            {
                MessageBagBM msg = new MessageBagBM(124, SN, Password);
                msg.MessageData.Add(cardNo);
                // resultAction is called only from this reply callback, once, with either the
                // mapped device code or Timeout.
                CmdHandler.SendMessageBag(msg, (comm, msgRnd, msgRst, timeout, data) =>
                        {
                            if (!timeout)
                            {
                                AuthorizeCardInfoBM cardAuthInfo = msgRnd.MessageData.Count > 0 ? msgRnd.MessageData[0] as AuthorizeCardInfoBM : null;
                                resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode), cardAuthInfo != null ? cardAuthInfo.Copy() : null);
                            }
                            else
                            {
                                resultAction(YKTResultCode.Timeout, null);
                            }
                        }, TimeOutMillSec);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        /// <summary>
        /// Authorizes a card list in batches of ten and reports each batch through resultAction as
        /// soon as its reply or timeout arrives. finishedAction is called once after the last
        /// batch, or at once with DeviceOffline.
        /// </summary>
        public override void Msg0xBL804060HandlerV2(List<Selnetix.DataStructure.CardAuthorize> sourceList, List<FC8800.Struct.AuthorizeCardInfo> authorizeList, Action<YKTResultCode, List<FC8800.Struct.AuthorizeCardInfo>, List<FC8800.Struct.AuthorizeCardInfo>> resultAction, Action<YKTResultCode, List<FC8800.Struct.AuthorizeCardInfo>> finishedAction)
        {
            if (IsConnect)
            {
                List<List<AuthorizeCardInfoBM>> item10AuthorizeListForeach = new List<List<AuthorizeCardInfoBM>>();
                List<AuthorizeCardInfoBM> allList = new List<AuthorizeCardInfoBM>();
                List<AuthorizeCardInfoBM> errorList = new List<AuthorizeCardInfoBM>();
                // i is the Take end and j the Skip start, so each pass keeps items j to i-1. With
                // 25 cards the passes take items 0-9, 10-19 and then 20-24, because Take(30) stops
                // at the list's end; the last batch is therefore shorter than ten.
                int i = 10;
                allList = AuthorizeCardInfoBM.ConvertBMAuthorize(authorizeList);
                for (int j = 0; j < allList.Count; j = j + 10)
                {
                    List<AuthorizeCardInfoBM> item10AuthorizeList = new List<AuthorizeCardInfoBM>();
                    item10AuthorizeList = allList.Take(i).Skip(j).ToList();
                    i = i + 10;
                    item10AuthorizeListForeach.Add(item10AuthorizeList);
                }
                // errorList is shared by every batch callback, so it grows across the whole run
                // rather than being reset per batch.
                Selnetix.Comm.CommFunction.AsynForeachList<List<AuthorizeCardInfoBM>>(item10AuthorizeListForeach, (item10AuthorizeList, nextAction) =>
                {
                    MessageBagBM msg = new MessageBagBM(125, SN, Password);
                    msg.MessageData.Add(item10AuthorizeList);
                    CmdHandler.SendMessageBag(msg, (comm, msgRnd, msgRst, timeout, data) =>
                    {
                        // Holds the reply callback for 50 ms before it handles the batch and calls
                        // nextAction, which puts a gap before the next batch is sent.
                        System.Threading.Thread.Sleep(50);
                        if (!timeout)
                        {
                            if (msgRnd != null)
                            {
                                List<AuthorizeCardInfoBM> temperrorList = null;
                                if (msgRnd.MessageData.Count > 0)
                                {
                                    temperrorList = msgRnd.MessageData[1] as List<AuthorizeCardInfoBM>;
                                    // Cards the device rejects come back as the second item (after the count) of the
                                    // reply data. If the reply carries no data, this batch adds
                                    // nothing to the error list.
                                    errorList.AddRange(temperrorList);
                                }
                                List<Selnetix.DataStructure.CardAuthorize> successtList = new List<Selnetix.DataStructure.CardAuthorize>();
                                item10AuthorizeList.ForEach((c) =>
                                {
                                    List<Selnetix.DataStructure.CardAuthorize> source = sourceList.FindAll((d) =>
                                    {
                                        return d.CardNo == c.CardNo;
                                    });
                                    if (source != null)
                                    {
                                        successtList.AddRange(source);
                                    }
                                });
                                // resultAction gets this batch's cards plus the error list
                                // gathered so far over all earlier batches, not only this batch's
                                // failures.
                                resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode), AuthorizeCardInfoBM.ConvertBHAuthorize(item10AuthorizeList),
                                    AuthorizeCardInfoBM.ConvertBHAuthorize(errorList));
                                nextAction();
                            }
                            else
                            {
                                // A callback with no timeout but no reply message goes on to the
                                // next batch without calling resultAction and without counting the
                                // batch as failed.
                                nextAction();
                            }

                        }
                        else
                        {
                            // On timeout the whole batch is counted as failed. The log shows
                            // errorList.Count, which is the running total over all batches so far,
                            // not this batch's size.
                            errorList.AddRange(item10AuthorizeList);
                            Selnetix.Comm.Log.WriteLog(string.Format("授权失败个数 {0}", errorList.Count), Selnetix.Comm.LogLevel.Info);
                            resultAction(YKTResultCode.Timeout, AuthorizeCardInfoBM.ConvertBHAuthorize(item10AuthorizeList), AuthorizeCardInfoBM.ConvertBHAuthorize(errorList));
                            nextAction();
                        }
                    }, TimeOutMillSec);
                }, () =>
                {
                    // This reports OK even when some cards failed. Callers must look at
                    // the returned list to find the cards that were rejected or timed out.
                    finishedAction(YKTResultCode.OK, AuthorizeCardInfoBM.ConvertBHAuthorize(errorList));
                });
            }
            else
            {
                finishedAction(YKTResultCode.DeviceOffline, null);
            }
        }

        /// <summary>
        /// Uses the same batching, sending and error gathering as Msg0xBL804060HandlerV2 but makes
        /// no report per batch. The caller hears only once, through finishedAction, after the last
        /// batch.
        /// </summary>
        public override void Msg0xBL804060HandlerV3(List<Selnetix.DataStructure.CardAuthorize> sourceList, List<FC8800.Struct.AuthorizeCardInfo> authorizeList, Action<YKTResultCode, List<FC8800.Struct.AuthorizeCardInfo>> finishedAction)
        {
            if (IsConnect)
            {
                List<List<AuthorizeCardInfoBM>> item10AuthorizeListForeach = new List<List<AuthorizeCardInfoBM>>();
                List<AuthorizeCardInfoBM> allList = new List<AuthorizeCardInfoBM>();
                List<AuthorizeCardInfoBM> errorList = new List<AuthorizeCardInfoBM>();
                int i = 10;
                allList = AuthorizeCardInfoBM.ConvertBMAuthorize(authorizeList);
                for (int j = 0; j < allList.Count; j = j + 10)
                {
                    List<AuthorizeCardInfoBM> item10AuthorizeList = new List<AuthorizeCardInfoBM>();
                    item10AuthorizeList = allList.Take(i).Skip(j).ToList();
                    i = i + 10;
                    item10AuthorizeListForeach.Add(item10AuthorizeList);
                }
                Selnetix.Comm.CommFunction.AsynForeachList<List<AuthorizeCardInfoBM>>(item10AuthorizeListForeach, (item10AuthorizeList, nextAction) =>
                {
                    MessageBagBM msg = new MessageBagBM(125, SN, Password);
                    msg.MessageData.Add(item10AuthorizeList);
                    CmdHandler.SendMessageBag(msg, (comm, msgRnd, msgRst, timeout, data) =>
                    {
                        System.Threading.Thread.Sleep(50);
                        if (!timeout)
                        {
                            if (msgRnd != null)
                            {
                                List<AuthorizeCardInfoBM> temperrorList = null;
                                if (msgRnd.MessageData.Count > 0)
                                {
                                    temperrorList = msgRnd.MessageData[1] as List<AuthorizeCardInfoBM>;
                                    errorList.AddRange(temperrorList);
                                }
                                List<Selnetix.DataStructure.CardAuthorize> successtList = new List<Selnetix.DataStructure.CardAuthorize>();
                                item10AuthorizeList.ForEach((c) =>
                                {
                                    List<Selnetix.DataStructure.CardAuthorize> source = sourceList.FindAll((d) =>
                                    {
                                        return d.CardNo == c.CardNo;
                                    });
                                    if (source != null)
                                    {
                                        successtList.AddRange(source);
                                    }
                                });
                                // There is no per-batch callback here, so a successful reply only
                                // moves the loop on to the next batch.
                                nextAction();
                            }
                            else
                            {
                                nextAction();
                            }

                        }
                        else
                        {
                            // A batch with no reply in time adds all of its cards to the failures,
                            // and the running total is logged.
                            errorList.AddRange(item10AuthorizeList);
                            Selnetix.Comm.Log.WriteLog(string.Format("授权失败个数 {0}", errorList.Count), Selnetix.Comm.LogLevel.Info);
                            nextAction();
                        }
                    }, TimeOutMillSec);
                }, () =>
                {
                    // The list passed here holds both the cards the device rejected and the cards
                    // from batches that timed out.
                    finishedAction(YKTResultCode.OK, AuthorizeCardInfoBM.ConvertBHAuthorize(errorList));
                });
            }
            else
            {
                // When offline the list argument is null rather than empty, so callers must test
                // for null before reading it.
                finishedAction(YKTResultCode.DeviceOffline, null);
            }
        }

        /// <summary>
        /// Authorizes cards in batches of ten with a single callback at the end that carries the
        /// gathered failures.
        /// </summary>
        public override void Msg0xBL804060Handler(List<FC8800.Struct.AuthorizeCardInfo> authorizeList, Action<YKTResultCode, List<FC8800.Struct.AuthorizeCardInfo>> resultAction)
        {
            if (IsConnect)
            {
                List<AuthorizeCardInfoBM> errorList = new List<AuthorizeCardInfoBM>();
                List<List<AuthorizeCardInfoBM>> item10AuthorizeListForeach = new List<List<AuthorizeCardInfoBM>>();
                List<AuthorizeCardInfoBM> allList = new List<AuthorizeCardInfoBM>();
                int i = 10;
                allList = AuthorizeCardInfoBM.ConvertBMAuthorize(authorizeList);
                for (int j = 0; j < allList.Count; j = j + 10)
                {
                    List<AuthorizeCardInfoBM> item10AuthorizeList = new List<AuthorizeCardInfoBM>();
                    item10AuthorizeList = allList.Take(i).Skip(j).ToList();
                    i = i + 10;
                    item10AuthorizeListForeach.Add(item10AuthorizeList);
                }

                Selnetix.Comm.CommFunction.AsynForeachList<List<AuthorizeCardInfoBM>>(item10AuthorizeListForeach, (authorizeCardInfoList, nextAction) =>
                {
                    MessageBagBM msg = new MessageBagBM(125, SN, Password);
                    msg.MessageData.Add(authorizeCardInfoList);
                    CmdHandler.SendMessageBag(msg, (comm, msgRnd, msgRst, timeout, data) =>
                    {
                        System.Threading.Thread.Sleep(50);
                        if (!timeout)
                        {
                            // Each batch list is emptied once its reply arrives, so
                            // item10AuthorizeListForeach holds no cards after the run.
                            authorizeCardInfoList.Clear();
                            if (msgRnd != null)
                            {
                                if (msgRnd.MessageData.Count > 0)
                                {
                                    List<AuthorizeCardInfoBM> error = msgRnd.MessageData[1] as List<AuthorizeCardInfoBM>;
                                    errorList.AddRange(error);
                                }
                            }
                            nextAction();
                        }
                        else
                        {
                            // The cards are copied into errorList before the batch list is
                            // cleared. Swapping these two steps would drop the timed-out cards
                            // from the result.
                            errorList.AddRange(authorizeCardInfoList);
                            authorizeCardInfoList.Clear();
                            Selnetix.Comm.Log.WriteLog(string.Format("授权失败个数 {0}", errorList.Count), Selnetix.Comm.LogLevel.Info);
                            nextAction();
                        }

                    }, TimeOutMillSec);
                }, () =>
                {
                    // This reports OK whatever the batch outcomes were; failed cards are
                    // given only through the list.
                    resultAction(YKTResultCode.OK, AuthorizeCardInfoBM.ConvertBHAuthorize(errorList));
                });
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        /// <summary>
        /// Removes cards by sending the whole card list in one message 126, without batching. Only
        /// the mapped result code, Timeout or DeviceOffline comes back.
        /// </summary>
        public override void Msg0xBL804061Handler(List<string> cardList, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                MessageBagBM msg = new MessageBagBM(126, SN, Password);
                msg.MessageData.Add(cardList);
                CmdHandler.SendMessageBag(msg, (comm, msgRnd, msgRst, timeout, data) =>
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
        /// Sends message 127 first and waits for its reply. It then sends the cards, sorted by
        /// number, in batches of ten as message 128 with a running position, and sends message 130
        /// after the last batch. resultAction reports each batch and finishedAction reports the
        /// whole run.
        /// </summary>
        public override void Msg0xBL804062Handler(List<AuthorizeCardInfo> authorizeList, Action<YKTResultCode, List<AuthorizeCardInfo>, List<AuthorizeCardInfo>> resultAction, Action<YKTResultCode> finishedAction)
        {
            if (IsConnect)
            {
                List<List<AuthorizeCardInfoBM>> tmpAuthorizeList = new List<List<AuthorizeCardInfoBM>>();

                // List.Sort works in place, so the caller's authorizeList is reordered. When
                // either card number does not parse as UInt32, the pair compares as equal, so such
                // cards keep no defined place among the numeric ones.
                authorizeList.Sort((a1, a2) =>
                {
                    UInt32 a1CardNo;
                    UInt32 a2CardNo;
                    int result = 0;
                    if (!UInt32.TryParse(a1.CardNo, out a1CardNo) || !UInt32.TryParse(a2.CardNo, out a2CardNo))
                    {
                        return result;
                    }
                    else
                    {
                        if (a1CardNo > a2CardNo)
                        {
                            result = 1;
                        }
                        else if (a1CardNo < a2CardNo)
                        {
                            result = -1;
                        }
                        return result;
                    }
                });
                // Conversion happens after the sort, so the batches and their positions follow
                // ascending card numbers.
                List<AuthorizeCardInfoBM> allList = new List<AuthorizeCardInfoBM>();
                int i = 10;
                allList = AuthorizeCardInfoBM.ConvertBMAuthorize(authorizeList);
                for (int j = 0; j < allList.Count; j = j + 10)
                {
                    List<AuthorizeCardInfoBM> item10AuthorizeList = new List<AuthorizeCardInfoBM>();
                    item10AuthorizeList = allList.Take(i).Skip(j).ToList();
                    i = i + 10;
                    tmpAuthorizeList.Add(item10AuthorizeList);
                }

                MessageBagBM msg1 = new MessageBagBM(127, SN, Password);
                // The batches are started only from inside this reply callback, so message 127
                // must be answered before any message 128 goes out. If it times out, no cards are
                // sent.
                CmdHandler.SendMessageBag(msg1, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (!timeout)
                    {
                        // index is the position carried by each batch. It starts at 1 and grows by
                        // each batch's size, so 25 cards go out at positions 1, 11 and 21.
                        int index = 1;

                        Selnetix.Comm.CommFunction.AsynForeachList<List<AuthorizeCardInfoBM>>(tmpAuthorizeList, (item10AuthorizeList, nextAction) =>
                        {
                            // This list is created anew for each batch, so resultAction reports
                            // only this batch's failures. Msg0xBL804060HandlerV2 instead passes
                            // the running total.
                            List<AuthorizeCardInfoBM> errorAuthorizeList = new List<AuthorizeCardInfoBM>();
                            MessageBagBM msg = new MessageBagBM(128, SN, Password);
                            msg.MessageData.Add(index);
                            msg.MessageData.Add(item10AuthorizeList);
                            CmdHandler.SendMessageBag(msg, (comm2, msgRnd2, msgRst2, timeout2, data2) =>
                            {
                                // index is raised before the timeout check and before nextAction.
                                // A timed-out batch therefore still moves the position on, and the
                                // next batch's message, built after nextAction, carries the
                                // updated value.
                                index += item10AuthorizeList.Count;
                                if (!timeout2)
                                {
                                    if (msgRnd2 != null)
                                    {
                                        if (msgRnd2.MessageData.Count > 0)
                                        {
                                            // 0x1081 gives a count, then the numbers of the
                                            // cards the device rejected.
                                            List<UInt64> error = msgRnd2.MessageData[1] as List<UInt64>;
                                            // Rejected numbers are matched by comparing their
                                            // decimal text with CardNo. A CardNo written with
                                            // leading zeros, such as "00123", does not match 123
                                            // and is not counted as failed.
                                            errorAuthorizeList.AddRange(item10AuthorizeList.FindAll(c => error.Exists(n => n.ToString() == c.CardNo)));
                                        }
                                    }
                                }
                                else
                                {
                                    // With no reply in time, every card in the batch is reported
                                    // as failed.
                                    errorAuthorizeList.AddRange(item10AuthorizeList);
                                }
                                // The result code passed here comes from this batch's reply; a
                                // batch with no reply in time is reported as Timeout.
                                resultAction(timeout2 ? YKTResultCode.Timeout : ResultCodeConverter.ToYKTResultCode(msgRnd2.Head.ResultCode),
                                    AuthorizeCardInfoBM.ConvertBHAuthorize(item10AuthorizeList), AuthorizeCardInfoBM.ConvertBHAuthorize(errorAuthorizeList));
                                nextAction();
                            }, TimeOutMillSec);
                        }, () =>
                        {
                            // After the last batch, message 130 is sent with SendMessageBagWait
                            // and a 5000 argument. finishedAction then reports OK whatever the
                            // batch outcomes were, since failures reach the caller only through
                            // resultAction.
                            MessageBagBM msg3 = new MessageBagBM(130, SN, Password);
                            CmdHandler.SendMessageBagWait(msg3, 5000, true);
                            finishedAction(YKTResultCode.OK);
                        });
                    }
                    else
                    {
                        // If message 127 gets no reply in time, the run ends here and resultAction
                        // is never called.
                        finishedAction(YKTResultCode.Timeout);
                    }
                }, TimeOutMillSec);
            }
            else
            {
                // When offline, only finishedAction is called, and resultAction is never invoked.
                finishedAction(YKTResultCode.DeviceOffline);
            }
        }
    }
}
