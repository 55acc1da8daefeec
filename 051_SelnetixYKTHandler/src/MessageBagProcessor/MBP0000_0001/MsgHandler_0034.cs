/*
 * Applies an add, modify or delete request to a batch of PatrolPlan records and answers with a
 * single reply. MessageData holds the command type first and the list second. The records are
 * written strictly one after another through CommFunction.AsynForeachList, each callback advancing
 * the walk by calling nextAction. The first write that reports failure logs its error, replies
 * DBError and stops. Completing the list replies OK with an empty object list.
 */
using System.Collections.Generic;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.Language;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    public class MsgHandler_0034 : BaseMessageBagProcessor
    {
        /// <summary>
        /// Request ID handled here. Replies go out under YKT_0x00010034 instead.
        /// </summary>
        public override int MsgID { get { return YKTMessageID.YKT_0x00000034; } }

        /// <summary>
        /// Localized description looked up by key.
        /// </summary>
        public override string Descript { get { return LanguageManager.GetString(CommKey.Comm_Key2317); } }

        /// <summary>
        /// Sends nothing when communicator or messageBag is null, when the client is not logged in,
        /// or when the command is none of the three handled cases. yktClientHandler is used without
        /// a null check, so callers must supply it.
        /// </summary>
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                // Response ID shared by the OK and DBError replies. Both also echo the request's
                // OrderID.
                int rndMsgID = YKTMessageID.YKT_0x00010034;
                // The login check comes before MessageData is read, so an unauthenticated request
                // causes no database access.
                if (!yktClientHandler.HasLogin) return;
                var cmdType = (CmdType)messageBag.MessageData[0];
                // Becomes null if the second entry is not a List<PatrolPlan>.
                var items = messageBag.MessageData[1] as List<PatrolPlan>;
                switch (cmdType)
                {
                    case CmdType.Add:
                        {
                            CommFunction.AsynForeachList(items, (item, nextAction) =>
                            {
                                item.Insert((isOK, errorStr) =>
                                {
                                    // Not calling nextAction halts the batch at this item. Plans
                                    // written before it keep their changes, since no step here
                                    // reverts them. Example: with items A, B and C where B fails,
                                    // A is stored, DBError is sent and C is skipped.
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
                                // Runs only once every item has succeeded and called nextAction.
                                // The payload is an empty list.
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>());
                            });
                        }
                        break;
                    case CmdType.Modify:
                        {
                            // Modify uses the same one-at-a-time chain, calling Update on each
                            // plan.
                            CommFunction.AsynForeachList(items, (item, nextAction) =>
                            {
                                item.Update((isOK, errorStr) =>
                                {
                                    if (!isOK)
                                    {
                                        // The error text from Update is logged before the DBError
                                        // reply is sent.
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
                            // Delete follows the same order and stops at the first failure.
                            CommFunction.AsynForeachList(items, (item, nextAction) =>
                            {
                                item.Delete((isOK, errorStr) =>
                                {
                                    if (!isOK)
                                    {
                                        // Plans deleted before the failing one stay deleted.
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
