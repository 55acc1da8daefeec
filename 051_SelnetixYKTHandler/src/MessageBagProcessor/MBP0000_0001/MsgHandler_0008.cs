/*
 * Runs the SQL text from the first data item through the database service and reports the outcome.
 * On success, the result table is handed to RespondSqlQueryResult on a newly started task, so the
 * database callback returns without waiting for the table to be sent. On failure, the log detail
 * records the SQL and the exception message, and a DBError reply is sent.
 */
using Selnetix.Comm;
using System.Threading.Tasks;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.DBManager;
using Selnetix.YKT.Protocol;
using System.Data;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    /// <summary>
    /// 8-IDManage（ID管理）执行Sql语句。
    /// </summary>
    public class MsgHandler_0008 : BaseMessageBagProcessor
    {
        public override int MsgID => 0x0008;

        public override string Descript => LanguageManager.GetString(CommKey.Comm_Key1223);

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag,
            OperatorLog operatorLog)
        {
            if (communicator == null
                || messageBag == null)
            {
                return;
            }

            int rndMsgID = 0x00010008;

            if (!yktClientHandler.HasLogin)
            {
                return;
            }

            var sql = messageBag.MessageData[0] as string;
            DBHandler.Single.DBService.ExcuteSqlQuery(sql, (dataTable, exception) =>
            {
                if (exception == null)
                {
                    // Sending the table on a separate task keeps the work of formatting and
                    // transmitting it out of the database service's callback.
                    Task.Factory.StartNew(() =>
                    {
                        yktClientHandler.RespondSqlQueryResult(communicator, dataTable,
                            messageBag.Head.OrderID, operatorLog);
                    });
                    // This return keeps the success path from falling through into the DBError
                    // reply below.
                    return;
                }
                var errorCode = YKTResultCode.DBError;
                // The detail joins the SQL and the error with a dashed separator, for example
                // "select 1--------timeout" for those two inputs.
                operatorLog.DetailContent =
                    $"{sql}--------{exception.Message}";
                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
                    errorCode, messageBag.Head.OrderID, operatorLog);
            }, false);
        }
    }
}
