/*
 * Adds, modifies or deletes a batch of PatrolRouteLine records for a logged-in client, as chosen
 * by the CmdType in the first message item; the lines are the second item. For each command, the
 * lines are walked through CommFunction.AsynForeachList. Each line's Insert, Update or Delete
 * callback either starts the next line by calling nextAction or, on failure, logs the reason and
 * replies DBError. When the walk finishes, the final action replies OK with reply ID 0x00010032
 * and an empty object list.
 */
using System.Collections.Generic;
using System.Text;
using Selnetix.Comm;
using Selnetix.Config;
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;
using Selnetix.Communication;
using Selnetix.Language;
using Selnetix.HCC;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    public class MsgHandler_0032 : BaseMessageBagProcessor
    {
        #region BaseMessageBagProcessor 成员

        public override int MsgID
        {
            get
            {
                return 50;
            }
        }

        public override string Descript
        {
            get
            {
                return  LanguageManager.GetString(CommKey.Comm_Key2315);
            }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null || messageBag == null)
                return;
            int respondMsgID = 0x00010032;

            if (yktClientHandler.HasLogin == false)
                return;

            CmdType cmdType = (CmdType)(messageBag.MessageData[0]);
            List<PatrolRouteLine> patrolRouteLineList = messageBag.MessageData[1] as List<PatrolRouteLine>;

            // A CmdType other than Add, Modify or Delete matches no case, so the method returns
            // without any reply.
            switch (cmdType)
            {

                case CmdType.Add:
                    // Lines are handled one at a time: the next database call starts only from
                    // inside the previous call's callback, through nextAction.
                    CommFunction.AsynForeachList(patrolRouteLineList, (item, nextAction) =>
                    {
                        item.Insert((isOK, errorStr) =>
                        {
                            if (isOK == false)
                            {
                                Log.WriteLog(string.Format("添加 巡更路线记录失败 原因：{0}", errorStr), LogLevel.Error);

                                // Lines inserted before the failing one are not undone here, so
                                // the table may keep part of the batch.
                                yktClientHandler.SendRespondMessageBag(communicator, respondMsgID, YKTResultCode.DBError, messageBag.Head.OrderID, operatorLog);
                                // Returning without calling nextAction ends the walk here, so the
                                // OK action never runs and the client gets exactly one reply.
                                return;
                            }

                            nextAction();
                        });
                    }, () =>
                    {
                        // The OK reply carries an empty object list rather than no list, unlike
                        // the failure reply.
                        yktClientHandler.SendRespondMessageBag(communicator, respondMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>());
                    });

                    break;
                case CmdType.Modify:
                    CommFunction.AsynForeachList(patrolRouteLineList, (item, nextAction) =>
                    {
                        item.Update((isOK, errorStr) =>
                        {
                            if (isOK == false)
                            {
                                Log.WriteLog(string.Format("修改 巡更路线记录失败 原因：{0}", errorStr), LogLevel.Error);

                                // Same stop-on-first-failure rule as for adding: one DBError
                                // reply, remaining lines skipped.
                                yktClientHandler.SendRespondMessageBag(communicator, respondMsgID, YKTResultCode.DBError, messageBag.Head.OrderID, operatorLog);
                                return;
                            }

                            nextAction();
                        });
                    }, () =>
                    {
                        // Reached only when every line's Update has reported success.
                        yktClientHandler.SendRespondMessageBag(communicator, respondMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>());
                    });

                    break;
                case CmdType.Delete:
                    CommFunction.AsynForeachList(patrolRouteLineList, (item, nextAction) =>
                    {
                        // Deletion is driven by the line objects themselves, not by an ID list as
                        // in the authorize-group delete.
                        item.Delete((isOK, errorStr) =>
                        {
                            if (isOK == false)
                            {
                                Log.WriteLog(string.Format("删除 巡更路线记录失败 原因：{0}", errorStr), LogLevel.Error);

                                // Same stop-on-first-failure rule: one DBError reply,
                                // remaining lines skipped.
                                yktClientHandler.SendRespondMessageBag(communicator, respondMsgID, YKTResultCode.DBError, messageBag.Head.OrderID, operatorLog);
                                return;
                            }

                            nextAction();
                        });
                    }, () =>
                    {
                        // Reached only when every line's Delete has reported success; lines
                        // deleted before a failure stay deleted.
                        yktClientHandler.SendRespondMessageBag(communicator, respondMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>());
                    });

                    break;

            }

        }



        #endregion
    }
}
