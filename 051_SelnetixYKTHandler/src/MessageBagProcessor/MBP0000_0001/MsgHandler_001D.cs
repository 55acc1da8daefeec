/*
 * Applies one batch command to a list of sign-card records: insert, update or delete each one in
 * the database. MessageData[0] holds the CmdType and MessageData[1] the List<SignCardRecord>. The
 * handler returns silently on a null communicator or message, or when the client has not logged
 * in. CommFunction.AsynForeachList takes two lambdas: a per-record action and a completion action.
 * The per-record database callback either advances with nextAction or stops the batch with a
 * DBError reply. The completion action sends the OK reply with the request's OrderID.
 */
using System.Collections.Generic;
using System.Text;
using Selnetix.Communication;
using Selnetix.Comm;
using Selnetix.YKT.Protocol;
using Selnetix.YKT.Comm;
using Selnetix.YKT.DBManager;
using Selnetix.DataStructure;
using Selnetix.DataBase;
using Selnetix.Language;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    /// <summary>
    /// 批量签卡记录
    /// </summary>
    public class MsgHandler_001D : BaseMessageBagProcessor
    {
        #region 构造方法
        public MsgHandler_001D()
            : base()
        {

        }
        #endregion

        #region 重载属性
        /// <summary>
        /// 消息ID
        /// </summary>
        public override int MsgID
        {
            get { return 0x1D; }
        }
        /// <summary>
        /// 描述
        /// </summary>
        public override string Descript
        {
            // The text is fetched from LanguageManager on every read of the property.
            get { return LanguageManager.GetString(CommKey.Comm_Key2091); }
        }
        #endregion

        #region 重载方法
        /// <summary>
        /// 处理消息
        /// </summary>
        /// <param name="communicator">客户端通讯器</param>
        /// <param name="messageBag">通讯消息</param>
        /// <param name="operatorLog">日志记录项</param>
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null || messageBag == null)
            {
                return;
            }
            // This reply ID equals the request ID 0x1D plus 0x10000. It is used for both the OK
            // and the DBError reply.
            int rndMsgID = 0x1001D;
            //验证登录
            if (yktClientHandler.HasLogin == false)
            {
                // The login check sends nothing back, so an unauthenticated client sees no
                // response.
                return;
            }
            // The direct cast needs MessageData[0] to hold a CmdType. The list is read with as, so
            // a wrong element type yields null instead of throwing here.
            CmdType cmdType = (CmdType)(messageBag.MessageData[0]);
            List<SignCardRecord> signCardRecordList = messageBag.MessageData[1] as List<SignCardRecord>;
            switch (cmdType)
            {
                case CmdType.Add:
                    // Each insert is started from the list walk, and the walk continues only when
                    // the insert callback reports success and calls nextAction.
                    CommFunction.AsynForeachList(signCardRecordList, (item, nextAction) =>
                    {
                        item.Insert((isOK, errorStr) =>
                        {
                            // A failed insert ends the batch without calling nextAction, so the
                            // Success reply never runs. The client gets exactly one
                            // DBError reply, and records written before the failure are
                            // kept.
                            if (!isOK)
                            {
                                Selnetix.Comm.Log.WriteLog(string.Format("添加 签卡记录失败 原因：{0}", errorStr));
                                // The DBError reply carries no data list. errorStr is written to
                                // the server log only.
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DBError, messageBag.Head.OrderID, operatorLog);
                                return;
                            }
                            nextAction();
                        });
                    }, () =>
                    {
                        // An OK reply with an empty List<object>, so the client gets the result
                        // code and no data.
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>());
                    });
                    break;
                case CmdType.Modify:
                    // Same pattern as Add, with Update and a modify-specific log message.
                    CommFunction.AsynForeachList(signCardRecordList, (item, nextAction) =>
                    {
                        // A failed update stops the batch here with one DBError reply.
                        // Records updated before it stay changed.
                        item.Update((isOK, errorStr) =>
                        {
                            if (!isOK)
                            {
                                Selnetix.Comm.Log.WriteLog(string.Format("修改 签卡记录失败 原因：{0}", errorStr));
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DBError, messageBag.Head.OrderID, operatorLog);
                                return;
                            }
                            nextAction();
                        });
                    }, () =>
                    {
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>());
                    });
                    break;
                case CmdType.Delete:
                    // Same pattern again, with Delete on each SignCardRecord in list order.
                    CommFunction.AsynForeachList(signCardRecordList, (item, nextAction) =>
                    {
                        // A failed delete stops the batch here with one DBError reply.
                        // Records deleted before it stay deleted.
                        item.Delete((isOK, errorStr) =>
                        {
                            if (!isOK)
                            {
                                Selnetix.Comm.Log.WriteLog(string.Format("删除 签卡记录失败 原因：{0}", errorStr));
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DBError, messageBag.Head.OrderID, operatorLog);
                                return;
                            }
                            nextAction();
                        });
                    }, () =>
                    {
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>());
                    });
                    break;
                // An unknown CmdType ends the handler without touching the database or replying.
                default:
                    break;
            }
        }
        #endregion
    }
}
