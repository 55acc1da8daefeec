/*
 * Adds, modifies or deletes a batch of trip records in the database, as one client request. The
 * command comes from MessageData[0] and the records from MessageData[1]. If the communicator or
 * message is null, or the client has not logged in, nothing happens and no reply is sent. Each
 * record's Insert, Update or Delete callback either calls nextAction to move the batch on through
 * CommFunction.AsynForeachList, or ends it with a DBError reply. The closing lambda sends the OK
 * reply, tagged with the request's OrderID.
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
    /// 批量出差记录
    /// </summary>
    public class MsgHandler_001C : BaseMessageBagProcessor
    {
        #region 构造方法
        public MsgHandler_001C()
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
            get { return 0x1C; }
        }
        /// <summary>
        /// 描述
        /// </summary>
        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2090); }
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
            // Every reply here, OK or DBError, uses this ID. It is the request ID 0x1C plus
            // 0x10000.
            int rndMsgID = 0x1001C;
            //验证登录
            if (yktClientHandler.HasLogin == false)
            {
                // A client that is not logged in gets no reply at all, not an error code.
                return;
            }
            // MessageData[0] is cast directly, so it must hold a CmdType value. MessageData[1] is
            // read with as, so a list of any other element type comes out null.
            CmdType cmdType = (CmdType)(messageBag.MessageData[0]);
            List<TripRecord> tripRecordList = messageBag.MessageData[1] as List<TripRecord>;
            // Only Add, Modify and Delete are handled. Any other CmdType leaves the switch with no
            // database call and no reply.
            switch (cmdType)
            {
                case CmdType.Add:
                    // The batch moves to the next record only through nextAction inside the Insert
                    // callback, after the previous insert has reported its result.
                    CommFunction.AsynForeachList(tripRecordList, (item, nextAction) =>
                    {
                        item.Insert((isOK, errorStr) =>
                        {
                            // On failure, nextAction is never called, so the batch stops and the
                            // Success reply is skipped. The client gets one DBError reply,
                            // and earlier inserts are not rolled back.
                            if (!isOK)
                            {
                                Selnetix.Comm.Log.WriteLog(string.Format("添加 出差记录失败 原因：{0}", errorStr));
                                // The failure reason goes only to the local log. The client's
                                // DBError reply has no payload list, unlike the OK reply.
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DBError, messageBag.Head.OrderID, operatorLog);
                                return;
                            }
                            nextAction();
                        });
                    }, () =>
                    {
                        // The empty List<object> makes this an OK reply with no data items.
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>());
                    });
                    break;
                // Modify follows the same chain as Add, with Update instead of Insert and its own
                // log text.
                case CmdType.Modify:
                    CommFunction.AsynForeachList(tripRecordList, (item, nextAction) =>
                    {
                        // A failed update ends the batch with one DBError reply. Earlier
                        // updates remain in place.
                        item.Update((isOK, errorStr) =>
                        {
                            if (!isOK)
                            {
                                Selnetix.Comm.Log.WriteLog(string.Format("修改 出差记录失败 原因：{0}", errorStr));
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
                // Delete follows the same chain, calling Delete on each record object in list
                // order.
                case CmdType.Delete:
                    CommFunction.AsynForeachList(tripRecordList, (item, nextAction) =>
                    {
                        // A failed delete ends the batch with one DBError reply. Earlier
                        // deletions remain in place.
                        item.Delete((isOK, errorStr) =>
                        {
                            if (!isOK)
                            {
                                Selnetix.Comm.Log.WriteLog(string.Format("删除 出差记录失败 原因：{0}", errorStr));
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
            }
        }
        #endregion
    }
}
