/*
 * Processes a request that inserts, updates or deletes a list of PatrolSignCard records and
 * returns one reply to the client. The handler reads the command type from MessageData[0] and the
 * records from MessageData[1]. It then chains the writes through CommFunction.AsynForeachList, so
 * each record is handled only after the previous one succeeded and invoked nextAction. The first
 * failure logs the reason, replies DBError and ends processing. Success for the whole list replies
 * OK with an empty payload.
 */
using System.Collections.Generic;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.Language;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    public class MsgHandler_0035 : BaseMessageBagProcessor
    {
        /// <summary>
        /// Incoming request ID. The matching response ID is YKT_0x00010035.
        /// </summary>
        public override int MsgID { get { return YKTMessageID.YKT_0x00000035; } }

        /// <summary>
        /// Description text resolved through LanguageManager.
        /// </summary>
        public override string Descript { get { return LanguageManager.GetString(CommKey.Comm_Key2358); } }

        /// <summary>
        /// No reply is sent for a null communicator or messageBag, an unauthenticated client, or an
        /// unhandled command type. yktClientHandler is dereferenced unchecked.
        /// </summary>
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                // Every reply from this handler uses this ID together with the request's
                // Head.OrderID.
                int rndMsgID = YKTMessageID.YKT_0x00010035;
                if (!yktClientHandler.HasLogin) return;
                var cmdType = (CmdType)messageBag.MessageData[0];
                // An entry of another type makes items null through the as cast.
                var items = messageBag.MessageData[1] as List<PatrolSignCard>;
                switch (cmdType)
                {
                    case CmdType.Add:
                        {
                            CommFunction.AsynForeachList(items, (item, nextAction) =>
                            {
                                item.Insert((isOK, errorStr) =>
                                {
                                    // Returning here without nextAction leaves the remaining cards
                                    // unwritten. Cards inserted earlier are kept, as this handler
                                    // has no undo step. Example: with four cards and the third
                                    // failing, two are inserted, DBError is sent and the fourth is
                                    // not attempted.
                                    if (!isOK)
                                    {
                                        Log.WriteLog(string.Format("添加 巡更签到记录失败 原因：{0}", errorStr), LogLevel.Error);
                                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DBError, messageBag.Head.OrderID, operatorLog);
                                        return;
                                    }
                                    nextAction.Invoke();
                                });
                            },
                            () =>
                            {
                                // Sent only after the final card succeeds. The reply payload is an
                                // empty object list.
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>());
                            });
                        }
                        break;
                    case CmdType.Modify:
                        {
                            // Updates follow the same one-after-another chain as inserts.
                            CommFunction.AsynForeachList(items, (item, nextAction) =>
                            {
                                item.Update((isOK, errorStr) =>
                                {
                                    if (!isOK)
                                    {
                                        // The logged message includes errorStr from Update. The
                                        // DBError reply itself carries no data.
                                        Log.WriteLog(string.Format("修改 巡更签到记录失败 原因：{0}", errorStr), LogLevel.Error);
                                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DBError, messageBag.Head.OrderID, operatorLog);
                                        return;
                                    }
                                    nextAction.Invoke();
                                });
                            },
                            () =>
                            {
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>());
                            });
                        }
                        break;

                    case CmdType.Delete:
                        {
                            // Deletes proceed in list order and stop at the first failure.
                            CommFunction.AsynForeachList(items, (item, nextAction) =>
                            {
                                item.Delete((isOK, errorStr) =>
                                {
                                    if (!isOK)
                                    {
                                        // Cards removed before the failure stay removed.
                                        Log.WriteLog(string.Format("删除 巡更签到记录失败 原因：{0}", errorStr), LogLevel.Error);
                                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DBError, messageBag.Head.OrderID, operatorLog);
                                        return;
                                    }
                                    nextAction.Invoke();
                                });
                            },
                            () =>
                            {
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>());
                            });
                        }
                        break;
                }
            }
        }
    }
}
