/*
 * Handles message 8 for a logged-in client by running the SQL text found at payload index 0
 * through DBHandler and returning the result. If the query throws, it replies at once with DBError
 * under Cloud_0x00010008 and logs the SQL together with the exception message. On success it hands
 * the DataTable to RespondSqlQueryResult on a separate task.
 */
using System;
using System.Collections.Generic;
using Selnetix.Cloud.Protocol;
using Selnetix.Cloud.Comm;
using Selnetix.Comm;
using Selnetix.Cloud.DBManager;
using Selnetix.Language;

namespace Selnetix.Cloud.Handler.MessageBagProcessor.MBP0000_0001
{
    public class MsgHandler_0008 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                return 8;
            }
        }

        public override string Descript
        {
            get
            {
                // The description is fetched from LanguageManager on every read instead of being a
                // fixed string.
                return LanguageManager.GetString(CommKey.Comm_Key1223);
            }
        }

        public override void ProcessMessageBag(YKTServiceHandler yktClientHandler, CloudCommunication communicator, CloudMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                int rndMsgID = CloudMessageID.Cloud_0x00010008;
                if (!yktClientHandler.HasLogin)
                {
                    return;
                }

                // The payload must hold a string at index 0; any other type makes this cast throw.
                string sql = (string)messageBag.MessageData[0];

                DBHandler.Single.DBService.ExcuteSqlQuery(sql, (dataTable, exception) => {
                    CloudResultCode errorCode;

                    if (exception != null)
                    {
                        errorCode = CloudResultCode.DBError;
                        // The detail text is set only on failure, joining the SQL and the
                        // exception message with a dashed separator.
                        operatorLog.DetailContent = string.Format("{0}--------{1}", sql, exception.Message);
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, errorCode,
                            messageBag.Head.OrderID, operatorLog);

                        return;
                    }
                    else
                    {
                        // The result is sent from a separate task, so the query callback returns
                        // without waiting for the table to be transmitted.
                        System.Threading.Tasks.Task.Factory.StartNew(()=>
                            {
                                yktClientHandler.RespondSqlQueryResult(communicator, dataTable, messageBag.Head.OrderID, operatorLog);
                            }
                           );
                    }
                }, false);
            }
        }
    }
}
