/*
 * Applies a client request that adds, modifies or deletes a batch of PatrolUserGroup records, then
 * sends one reply under the paired response ID. The command type and the record list arrive as the
 * first two entries of MessageData. CommFunction.AsynForeachList walks the list, and each database
 * write starts only after the previous write has called nextAction. The first failed write logs
 * its error text, replies DBError and ends the chain. A run that reaches the end replies OK with
 * an empty payload.
 */
using System.Collections.Generic;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.Language;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    public class MsgHandler_0033 : BaseMessageBagProcessor
    {
        /// <summary>
        /// Request ID this processor is registered for. The reply uses the separate YKT_0x00010033
        /// ID held in rndMsgID.
        /// </summary>
        public override int MsgID { get { return YKTMessageID.YKT_0x00000033; } }

        /// <summary>
        /// Localized description text, fetched from LanguageManager by key.
        /// </summary>
        public override string Descript { get { return LanguageManager.GetString(CommKey.Comm_Key2316); } }

        /// <summary>
        /// communicator and messageBag are checked for null, but yktClientHandler must be non-null
        /// because HasLogin is read from it without a check. Three paths send no reply at all: a
        /// null argument, a client that is not logged in, or a command type other than Add, Modify
        /// or Delete.
        /// </summary>
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                // Every reply, OK or DBError, uses this response ID and echoes
                // messageBag.Head.OrderID.
                int rndMsgID = YKTMessageID.YKT_0x00010033;
                // A client that is not logged in gets no reply and causes no database write.
                if (!yktClientHandler.HasLogin) return;
                CmdType cmdType = (CmdType)messageBag.MessageData[0];
                // The as cast yields null when the second entry is not a List<PatrolUserGroup>.
                List<PatrolUserGroup> items = messageBag.MessageData[1] as List<PatrolUserGroup>;
                switch (cmdType)
                {
                    case CmdType.Add:
                        {
                            CommFunction.AsynForeachList(items, (item, nextAction) =>
                            {
                                item.Insert((isOK, errorStr) =>
                                {
                                    // On failure nextAction is skipped, so no later item is
                                    // inserted. Rows saved earlier in the batch stay saved,
                                    // because nothing here removes them. Example: with three items
                                    // where the second fails, the first is inserted, a DBError
                                    // reply goes out and the third is never tried.
                                    if (!isOK)
                                    {
                                        Log.WriteLog(string.Format("添加 巡更路线记录失败 原因：{0}", errorStr), LogLevel.Error);
                                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DBError, messageBag.Head.OrderID, operatorLog);
                                        return;
                                    }
                                    nextAction.Invoke();
                                });
                            },
                            () =>
                            {
                                // Reached after the last item has called nextAction. The OK reply
                                // carries an empty object list, not the saved records.
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>());
                            });
                        }
                        break;
                    case CmdType.Modify:
                        {
                            // Same sequential chain as Add, but each record is updated in place.
                            CommFunction.AsynForeachList(items, (item, nextAction) =>
                            {
                                item.Update((isOK, errorStr) =>
                                {
                                    if (!isOK)
                                    {
                                        // A failed update ends the batch. Earlier updates remain
                                        // applied.
                                        Log.WriteLog(string.Format("修改 巡更路线记录失败 原因：{0}", errorStr), LogLevel.Error);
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
                            // Deletes run one by one in list order, each after the previous one
                            // succeeds.
                            CommFunction.AsynForeachList(items, (item, nextAction) =>
                            {
                                item.Delete((isOK, errorStr) =>
                                {
                                    if (!isOK)
                                    {
                                        // A failed delete leaves the records already deleted
                                        // removed and the rest untouched.
                                        Log.WriteLog(string.Format("删除 巡更路线记录失败 原因：{0}", errorStr), LogLevel.Error);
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
