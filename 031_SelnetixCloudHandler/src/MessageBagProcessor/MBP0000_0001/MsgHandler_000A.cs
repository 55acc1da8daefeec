/*
 * Handles message 0x000A by returning every stored object of one type that belongs to a set of
 * services. Once the sender is logged in, it reads an object type and a comma-separated service ID
 * string from the message data. It builds a query on ObjectInfo, turns each returned row into an
 * object of that type, and sends the list back. The reply carries result OK or DBError and echoes
 * the request's OrderID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

using Selnetix.Cloud.Protocol;
using Selnetix.Cloud.Comm;
using Selnetix.DataStructure;
using Selnetix.Cloud.DBManager;

namespace Selnetix.Cloud.Handler.MessageBagProcessor.MBP0000_0001
{
    /// <summary>
    /// 获取指定服务下某类型的全部对象
    /// </summary>
    public class MsgHandler_000A : BaseMessageBagProcessor
    {
        /// <summary>
        /// 消息号
        /// </summary>
        public override int MsgID
        {
            // Request ID; replies use CloudMessageID.Cloud_0x0001000A instead.
            get { return 0x000A; }
        }

        /// <summary>
        /// 描述
        /// </summary>
        public override string Descript
        {
            get { return ""; }
        }

        /// <summary>
        /// 处理消息
        /// </summary>
        /// <param name="communicator"></param>
        /// <param name="messageBag"></param>
        public override void ProcessMessageBag(YKTServiceHandler yktClientHandler, CloudCommunication communicator, CloudMessageBag messageBag, Selnetix.Comm.OperatorLog operatorLog = null)
        {
            if (communicator != null && messageBag != null)
            {
                int rndMsgID = CloudMessageID.Cloud_0x0001000A;
                // Callers that have not logged in get no reply at all.
                if (!yktClientHandler.HasLogin)
                {
                    return;
                }

                List<BaseObject> serviceList = new List<BaseObject>();

                // MessageData[0] must be an ObjectType and MessageData[1] a string, or the casts
                // throw.
                ObjectType objType = (ObjectType)messageBag.MessageData[0];

                string serviceIDs = (string)messageBag.MessageData[1];

                List<string> safeServiceIDs = new List<string>();
                // A null ID string becomes empty, so no IDs are collected; parts that do not parse
                // as int are dropped, e.g. " 3, x,12" yields "3" and "12".
                foreach (string part in (serviceIDs ?? string.Empty).Split(','))
                {
                    int serviceID;
                    if (int.TryParse(part.Trim(), out serviceID))
                    {
                        // Only the re-formatted integer, not the raw text, goes into the SQL.
                        safeServiceIDs.Add(serviceID.ToString());
                    }
                }

                // For type 5 and IDs 3,12 the query reads "select * from ObjectInfo where TypeID
                // =5 and ServiceID in (3,12)".
                string sql = string.Format("select * from ObjectInfo where TypeID ={0} and ServiceID in ({1})", (int)objType, string.Join(",", safeServiceIDs));
                DBHandler.Single.DBService.ExcuteSqlQuery(sql, (dataTable, exception) =>
                {
                    if (exception == null)
                    {
                        // With no rows, an OK reply still goes out with an empty list.
                        if (dataTable != null && dataTable.Rows != null && dataTable.Rows.Count > 0)
                        {
                            foreach (DataRow row in dataTable.Rows)
                            {
                                // Each row gets a fresh object of the requested type.
                                BaseObject getObject = BaseObject.Create(objType);
                                getObject.FillObject(row, (isOK, errorStr) =>
                                {
                                    if (isOK)
                                    {
                                        // Rows whose FillObject reports failure are left out
                                        // without any error.
                                        serviceList.Add(getObject);
                                    }
                                });
                            }
                        }
                        yktClientHandler.SendRespondMessageBag(communicator,
                                rndMsgID,
                                CloudResultCode.OK,
                                messageBag.Head.OrderID,
                                operatorLog,
                            new List<object>() { serviceList });
                    }
                    else
                    {
                        // A query exception answers DBError, carrying the list that is still
                        // empty.
                        yktClientHandler.SendRespondMessageBag(communicator,
                                rndMsgID,
                                CloudResultCode.DBError,
                                messageBag.Head.OrderID,
                                operatorLog,
                            new List<object>() { serviceList });
                    }
                }, false);
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public MsgHandler_000A()
        {

        }
    }
}
