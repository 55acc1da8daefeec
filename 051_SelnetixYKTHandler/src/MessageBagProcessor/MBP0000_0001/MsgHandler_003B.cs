/*
 * Adds, modifies or deletes a list of CommHoliday records for a logged-in client. The CmdType in
 * slot 0 picks the action and slot 1 holds the records. Each branch walks the list with
 * CommFunction.AsynForeachList and calls the record's own Insert, Update or Delete. It calls
 * nextAction only from that call's callback, and only when the call succeeded. The completion
 * action sends OK with an empty data list under YKT_0x0001003B. A failing record logs its error
 * text and sends DBError instead.
 */
using System.Collections.Generic;
using System.Text;
using Selnetix.YKT.Protocol;
using Selnetix.YKT.Comm;
using Selnetix.Comm;
using Selnetix.Language;
using Selnetix.YKT.DBManager;
using Selnetix.YKT.Devices;
using Selnetix.DataStructure;
using Selnetix.CustomControl;
using Selnetix.YKT.Handler;
using System.Data;
using Selnetix.HCC;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    public class MsgHandler_003B : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                return 59;
            }
        }

        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key3107);
            }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null || messageBag == null) return;

            int rndMsgID = YKTMessageID.YKT_0x0001003B;

            if (!yktClientHandler.HasLogin)
            {
                return;
            }
            // A direct cast, so slot 0 must hold a boxed CmdType. holidays uses as and becomes
            // null when slot 1 holds another type.
            CmdType operationType = (CmdType)messageBag.MessageData[0];
            List<CommHoliday> holidays = messageBag.MessageData[1] as List<CommHoliday>;
            // Only Add, Modify and Delete are handled; any other CmdType leaves the switch without
            // sending a reply.
            switch (operationType)
            {
                case CmdType.Add:
                    {
                        // Records are handled one after another: the next Insert is started only
                        // through nextAction from the previous record's callback. Take three
                        // holidays where the second insert fails. The first is inserted, then the
                        // second logs and sends DBError. nextAction is not called for the second,
                        // so this code does not go on to the third.
                        CommFunction.AsynForeachList(holidays, (item, nextAction) =>
                        {
                            item.Insert((isOK, errorStr) =>
                            {
                                if (!isOK)
                                {
                                    Log.WriteLog(string.Format("添加 公共假日记录失败 原因：{0}", errorStr));
                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DBError,
                                        messageBag.Head.OrderID, operatorLog);
                                    // Returning here skips nextAction, so this item's DBError
                                    // reply is the last thing this branch does.
                                    return;
                                }
                                nextAction();
                            });
                        }, () =>
                        {
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK,
                                messageBag.Head.OrderID, operatorLog, new List<object>());
                        });
                    }
                    break;
                case CmdType.Modify:
                    {
                        // Same one-at-a-time walk as the Add branch, but each record saves itself
                        // through Update.
                        CommFunction.AsynForeachList(holidays, (item, nextAction) =>
                        {
                            item.Update((isOK, errorStr) =>
                            {
                                if (!isOK)
                                {
                                    Log.WriteLog(string.Format("修改 公共假日记录失败 原因：{0}", errorStr));
                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DBError,
                                        messageBag.Head.OrderID, operatorLog);
                                    return;
                                }
                                nextAction();
                            });
                        }, () =>
                        {
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK,
                                messageBag.Head.OrderID, operatorLog, new List<object>());
                        });
                    }
                    break;
                case CmdType.Delete:
                    {
                        // Same one-at-a-time walk as the Add branch, but each record removes
                        // itself through Delete.
                        CommFunction.AsynForeachList(holidays, (item, nextAction) =>
                        {
                            item.Delete((isOK, errorStr) =>
                            {
                                if (!isOK)
                                {
                                    Log.WriteLog(string.Format("删除 公共假日记录失败 原因：{0}", errorStr));
                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DBError,
                                        messageBag.Head.OrderID, operatorLog);
                                    return;
                                }
                                nextAction();
                            });
                        }, () =>
                        {
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK,
                                messageBag.Head.OrderID, operatorLog, new List<object>());
                        });
                    }
                    break;
            }
        }
    }
}
