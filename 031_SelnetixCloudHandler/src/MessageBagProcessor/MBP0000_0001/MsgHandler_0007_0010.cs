/*
 * Two read-only request processors. Request 7 fetches one cloud object by its type and ID and
 * returns it. Request 0x10 lists every YKTService row, each paired with an identity for its Police
 * parent. Both reply through SendRespondMessageBag with the request's OrderID once the
 * asynchronous lookup or query calls back.
 */
using Selnetix.Cloud.Comm;
using Selnetix.Cloud.DBManager;
using Selnetix.Cloud.Protocol;
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.DataStructure;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selnetix.Cloud.Handler.MessageBagProcessor.MBP0000_0001
{
    /// <summary>
    /// Processor for request ID 7; it returns a single cloud object identified by an IdentityGUID.
    /// </summary>
    public class MsgHandler_0007 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return 7; }
        }

        public override string Descript
        {
            get { return "获取对象（云对象）"; }
        }

        public override void ProcessMessageBag(YKTServiceHandler yktClientHandler, CloudCommunication communicator, CloudMessageBag messageBag, Selnetix.Comm.OperatorLog operatorLog)
        {
            //用户客户端发过来的消息
            if (communicator != null && messageBag != null)
            {
                int rndMsgID = CloudMessageID.Cloud_0x00010007;
                // The first message data item must be an IdentityGUID; it is cast directly, not
                // with as.
                var identity = (IdentityGUID)messageBag.MessageData[0];
                operatorLog.DetailContent = string.Format("类型：{0}，ID：{1}", identity.TypeID, identity.ID);
                yktClientHandler.GetObjectCloud(identity, (CloudResultCode getResult, BaseObject entity) =>
                    {
                        // msgData stays null on failure, so an error reply carries only the result
                        // code, and a successful reply carries the object.
                        List<object> msgData = null;
                        if (getResult.IsOK())
                        {
                            msgData = new List<object>();
                            msgData.Add(entity);
                        }
                        // The result code from GetObjectCloud is passed through unchanged to the
                        // client.
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, getResult, messageBag.Head.OrderID, operatorLog, msgData);
                    });
            }
        }
    }

    /// <summary>
    /// 获取所有一卡通服务
    /// </summary>
    public class MsgHandler_0010 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            // Hex 0x0010 is 16 in decimal, so this handler answers request 16, not 10.
            get { return 0x0010; }
        }

        public override string Descript
        {
            get { return "获取所有一卡通服务及绑定的派出所"; }
        }

        public override void ProcessMessageBag(YKTServiceHandler yktClientHandler, CloudCommunication communicator, CloudMessageBag messageBag, OperatorLog operatorLog)
        {
            //用户客户端发过来的消息
            if (communicator != null && messageBag != null)
            {
                int rndMsgID = CloudMessageID.Cloud_0x00010010;
                // A connection that is not logged in gets no reply at all.
                if (!yktClientHandler.HasLogin)
                    return;
                var serviceList = new List<Tuple<IdentityGUID, YKTService>>();

                // Because this is a left join, a service whose ParentID matches no Police object
                // still yields a row, with no values from ObjectCloud in TypeID and exID.
                string sql = string.Format(@"select s.*,obj.TypeID,obj.ID as exID from YKTService as s left join ObjectCloud as obj on obj.ID = s.ParentID and obj.TypeID = {0}", (int)ObjectType.Police);

                DBHandler.Single.DBService.ExcuteSqlQuery(sql, (System.Data.DataTable dataTable, Exception exception) =>
                {
                    if (exception == null)
                    {
                        if (dataTable != null && dataTable.Rows != null && dataTable.Rows.Count > 0)
                        {
                            foreach (System.Data.DataRow row in dataTable.Rows)
                            {
                                // A fresh YKTService is created for each row and filled from that
                                // row's columns.
                                var yktService = BaseObject.Create(ObjectType.YKTService) as YKTService;
                                var typeID = DBHelper.GetData<ObjectType>(row["TypeID"]);
                                var id = DBHelper.GetData<int>(row["exID"]);
                                // Rows whose fill reports failure are left out silently. The reply
                                // is sent right after the loop, so the list holds only the rows
                                // whose callback has already run by then.
                                yktService.FillObject(row, (bool isOK, string errorStr) =>
                                    {
                                        if (isOK)
                                            serviceList.Add(new Tuple<IdentityGUID, YKTService>(new IdentityGUID(typeID, id, yktService.ID), yktService));
                                    });
                            }
                        }
                        // OK is sent even when the query returns no rows; the client then receives
                        // an empty list. The DBError branch below sends the same empty list.
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, CloudResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>() { serviceList });
                    }
                    else
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, CloudResultCode.DBError, messageBag.Head.OrderID, operatorLog, new List<object>() { serviceList });

                }, false);

            }

        }
    }
}
