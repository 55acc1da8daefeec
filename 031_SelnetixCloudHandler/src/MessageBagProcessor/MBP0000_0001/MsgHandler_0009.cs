/*
 * Handles message 9 for a logged-in client by listing YKT services together with the ExtraInfo
 * rows bound to them. A single query joins YKTService to ExtraInfo wherever the extra value equals
 * the service AddressCode. As a result, a service with two matching rows yields two entries, and a
 * service with none yields no entry. Each row becomes a tuple of an identity, built from the
 * ExtraInfo type and ID plus the service ID, and the service object filled from that row.
 */
using System;
using System.Collections.Generic;
using Selnetix.Cloud.Protocol;
using Selnetix.Cloud.Comm;
using Selnetix.Comm;
using Selnetix.Cloud.DBManager;
using Selnetix.DataStructure;
using Selnetix.Comm.Helper;

namespace Selnetix.Cloud.Handler.MessageBagProcessor.MBP0000_0001
{
    /// <summary>
    /// 获取所有注册到云服务上的一卡通服务
    /// </summary>
    public class MsgHandler_0009 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                return 9;
            }
        }

        public override string Descript
        {
            get
            {
                return "获取所有一卡通服务及绑定的地点";
            }
        }

        public override void ProcessMessageBag(YKTServiceHandler yktClientHandler, CloudCommunication communicator, CloudMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                int rndMsgID = CloudMessageID.Cloud_0x00010009;
                if (!yktClientHandler.HasLogin)
                {
                    // When the client is not logged in, the method returns without sending any
                    // reply.
                    return;
                }

                // The list is created before the query so that the error branch can also send it;
                // in that branch it is still empty.
                List<Tuple<IdentityGUID, YKTService>> serviceList = new List<Tuple<IdentityGUID, YKTService>>();

                // ExtraInfo's ID is read as exID, keeping it apart from the service columns that
                // s.* brings in.
                string sql = "select s.*,ex.TypeID,ex.ID as exID from YKTService as s join ExtraInfo as ex on ex.Value = s.AddressCode";

                DBHandler.Single.DBService.ExcuteSqlQuery(sql, (dataTable, exception) => {

                    if (exception == null)
                    {
                        if (dataTable != null && dataTable.Rows != null && dataTable.Rows.Count > 0)
                        {
                            foreach (System.Data.DataRow row in dataTable.Rows)
                            {
                                // Creates a fresh service object for each row, asking
                                // BaseObject.Create for the YKTService type.
                                YKTService yktService = BaseObject.Create(ObjectType.YKTService) as YKTService;
                                ObjectType typeID = DBHelper.GetData<ObjectType>(row["TypeID"]);
                                int id = DBHelper.GetData<Int32>(row["exID"]);

                                // A row is added only when FillObject reports success. Rows it
                                // rejects are left out and do not change the reply code.
                                yktService.FillObject(row, (isOK, errorStr) =>
                                    {
                                        if (isOK)
                                        {
                                            // For example, ExtraInfo type T with ID 7 and a filled
                                            // service whose ID is 12 give IdentityGUID(T, 7, 12).
                                            serviceList.Add(new Tuple<IdentityGUID, YKTService>(new IdentityGUID(typeID, id, yktService.ID), yktService));
                                        }
                                    });
                            }
                        }

                        // The list is wrapped as a single element, so the client receives the
                        // whole list at data index 0. An empty join result still replies OK.
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, CloudResultCode.OK,
                                                messageBag.Head.OrderID, operatorLog, new List<object>() { serviceList });
                    }
                    else
                    {
                        // On a query exception the reply code is DBError, but the same
                        // single-element wrapper is sent, holding the empty list.
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, CloudResultCode.DBError,
                                                messageBag.Head.OrderID, operatorLog, new List<object>() { serviceList});
                    }
                }, false);
            }
        }
    }
}
