/*
 * Replaces one table's rows for the calling service with a DataTable sent by the client. It first
 * deletes the rows tied to communicator.ServiceID, and only if that succeeds does it bulk-copy the
 * supplied table into the database. The reply is OK with an empty list, or DBError if either step
 * fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Selnetix.Cloud.Comm;
using Selnetix.Cloud.Protocol;
using Selnetix.Config;
using Selnetix.Communication;
using Selnetix.Cloud.DBManager;
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.DataBase;
using Selnetix.DataStructure;
using Selnetix.Language;

namespace Selnetix.Cloud.Handler.MessageBagProcessor.MBP0000_0001
{
    public class MsgHandler_0016 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return CloudMessageID.Cloud_0x00000016; }
        }

        public override string Descript
        {
            get { return "同步一卡通服务数据库（单个表）"; }
        }

        public override void ProcessMessageBag(YKTServiceHandler yktClientHandler, 
            CloudCommunication communicator, 
            CloudMessageBag messageBag, 
            OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                #region 处理逻辑
                int rndMsgID = CloudMessageID.Cloud_0x00010016;

                if (!yktClientHandler.HasLogin)
                {
                    return;
                }

                // Index 0 of MessageData must be a DataTable; its TableName picks the target
                // table.
                DataTable dataTable = (DataTable)messageBag.MessageData[0];

                // The name is wrapped in brackets and any "]" in it is doubled. For example, "a]b"
                // becomes "[a]]b]", so the name stays one identifier.
                string quotedTableName = "[" + dataTable.TableName.Replace("]", "]]") + "]";

                string sqlStrObject = string.Format("delete from {0} where ServiceID = {1}", quotedTableName, communicator.ServiceID);
                // For the Relation table, rows are matched on both ParentServiceID and
                // ChildServiceID equal to this service; all other tables match on ServiceID.
                string sqlStrRelation = string.Format("delete from {0} where ParentServiceID = {1} and ChildServiceID = {1}", quotedTableName, communicator.ServiceID);

                // The choice compares the raw TableName, not the bracketed one, so only the exact
                // name "Relation" takes the relation delete.
                string sqlStr = dataTable.TableName == "Relation" ? sqlStrRelation : sqlStrObject;

                DBHandler.Single.DBService.ExcuteSqlNonQuery(sqlStr, (count, exception) =>
                {
                    if (exception == null)
                    {
                        // The copy starts only inside the delete's success branch; a failed delete
                        // replies DBError and copies nothing.
                        DBHandler.Single.SqlBulkCopyByDataTable(dataTable, 100000, (isOK, errStr) =>
                        {
                            if (isOK)
                            {
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, CloudResultCode.OK, messageBag.Head.OrderID,
                                    operatorLog, new List<object>(), 0);
                            }
                            else
                            {
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, CloudResultCode.DBError, messageBag.Head.OrderID,
                                    operatorLog, null, 0);
                            }
                        });
                    }
                    else
                    {
                        yktClientHandler.SendRespondMessageBag(communicator,
                            rndMsgID, CloudResultCode.DBError, messageBag.Head.OrderID, operatorLog, null, 0);
                    }
                }, false);
                #endregion
            }
        }
    }
}
