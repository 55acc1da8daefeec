/*
 * Sends every AuthorizeGroupManager record to a logged-in client. The whole table is read with one
 * query through DBHandler's shared service. In the query's callback each row is turned into an
 * AuthorizeGroupManagerObject with FillObject, and the collected list is sent with reply ID
 * 0x0001002E. A missing communicator or message, or a session that is not logged in, ends the call
 * with no reply.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Selnetix.Comm;
using Selnetix.Config;
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;
using Selnetix.Communication;
using Selnetix.YKT.DBManager;
using System.Data;
using Selnetix.Language;
using Selnetix.HCC;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    public class MsgHandler_002E : BaseMessageBagProcessor
    {
        #region BaseMessageBagProcessor 成员

        public override int MsgID
        {
            get
            {
                return 46;
            }
        }

        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2275);
            }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null || messageBag == null)
                return;

            int respondMsgID = 0x0001002E;

            if (yktClientHandler.HasLogin == false)
                return;

            string sql = string.Empty;

            // There is no ORDER BY here, so the list follows whatever row order the database
            // returns, unlike the TypeEx query, which sorts by ID.
            sql = string.Format("SELECT * FROM AuthorizeGroupManager");

            // Shared by all three reply branches: it is filled only when the query succeeds and
            // returns rows, and it stays empty otherwise.
            List<AuthorizeGroupManagerObject> authorizeGroupObjList = new List<AuthorizeGroupManagerObject>();

            DBHandler.Single.DBService.ExcuteSqlQuery(sql, (dataTable, exception) =>
            {
                if (exception == null)
                {
                    if (dataTable != null && dataTable.Rows.Count > 0)
                    {
                        AuthorizeGroupManagerObject authorizeGroupObj;
                        // A fresh object is created for each row and filled from it, so the list
                        // order matches the row order.
                        foreach (DataRow dataRow in dataTable.Rows)
                        {
                            authorizeGroupObj = new AuthorizeGroupManagerObject();
                            authorizeGroupObj.FillObject(dataRow);

                            authorizeGroupObjList.Add(authorizeGroupObj);
                        }

                        yktClientHandler.SendRespondMessageBag(communicator, respondMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>()
                        {
                            authorizeGroupObjList,
                        });
                    }
                    else
                    {
                        // Zero rows count as success.
                        yktClientHandler.SendRespondMessageBag(communicator, respondMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>()
                        {
                            authorizeGroupObjList,
                        });
                    }
                }
                else
                {
                    // On a query exception the payload is still sent, as the empty list, together
                    // with DBError.
                    yktClientHandler.SendRespondMessageBag(communicator, respondMsgID, YKTResultCode.DBError, messageBag.Head.OrderID, operatorLog, new List<object>()
                    {
                        authorizeGroupObjList,
                    });
                }
            }, false);
        }



        #endregion


    }
}
