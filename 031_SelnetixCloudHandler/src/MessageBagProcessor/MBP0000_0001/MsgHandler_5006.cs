/*
 * Answers a logged-in client's request for every stored object of one type. The type code comes
 * from the first element of the message data, and the handler queries ObjectCloud for rows with
 * that TypeID. Each row is turned into an object of that type, and the collected list is sent back
 * under the request's OrderID with an OK or DBError result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnetix.Cloud.Comm;
using Selnetix.DataStructure;

namespace Selnetix.Cloud.Handler.MessageBagProcessor.MBP0000_0001
{
    public class MsgHandler_5006 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return 327686; }
        }

        public override string Descript
        {
            get { return "获取某类型的全部对象"; }
        }
        public override void ProcessMessageBag(YKTServiceHandler yktClientHandler, Protocol.CloudCommunication communicator, 
            Protocol.CloudMessageBag messageBag, Selnetix.Comm.OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                // The reply goes out under this ID, not under the MsgID this handler answers to.
                int rndMsgID = 0x060006;
                // A client that has not logged in gets no reply at all, not even an error.
                if (!yktClientHandler.HasLogin)
                {
                    return;
                }
                List<BaseObject> resultBaseObjectList = new List<BaseObject>();
                // Only the first element of the payload is read, and any further data is ignored.
                var objType = (ObjectType)messageBag.MessageData[0];

                string sqlOrder = string.Format("select * from ObjectCloud where TypeID ={0}", (int)objType);

                DBManager.DBHandler.Single.DBService.ExcuteSqlQuery(sqlOrder, (dataTable, exception) =>
                {
                    if (exception == null)
                    {
                        if (dataTable != null && dataTable.Rows != null && dataTable.Rows.Count > 0)
                        {
                            foreach (System.Data.DataRow row in dataTable.Rows)
                            {
                                BaseObject getObject = DataStructure.BaseObject.Create(objType);
                                // A row that fails to fill is dropped without notice, and the
                                // reply still reports OK with the remaining objects.
                                getObject.FillObject(row, (isOK, errorStr) =>
                                {
                                    if (isOK)
                                    {
                                        resultBaseObjectList.Add(getObject);
                                    }
                                });
                            }
                        }
                        // A query that returns no rows still yields OK, with an empty list.
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, Comm.CloudResultCode.OK,
                            messageBag.Head.OrderID, operatorLog, new List<object>() { resultBaseObjectList });
                    }
                    else
                    {
                        // Nothing has been added when the query fails, so the client gets DBError
                        // with an empty list.
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, Comm.CloudResultCode.DBError,
                           messageBag.Head.OrderID, operatorLog, new List<object>() { resultBaseObjectList });

                    }
                }, false);
            }
        }
    }
}
