/*
 * Deletes the TypeEx rows whose ids a logged-in client sends as a List<int>, then replies OK or
 * DBError with no payload. On success it also calls YKTNotificationManager's NotifyPersonnelExData
 * after the reply is sent, so that notification goes out only when the delete succeeded. It
 * follows the area delete handler for 0x27 step by step, with a different table, log text and the
 * added notification.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Runtime;

using Selnetix.Language;
using Selnetix.Comm;
using Selnetix.Communication;
using Selnetix.Config;
using Selnetix.DataStructure;

using Selnetix.YKT;
using Selnetix.YKT.Comm;
using Selnetix.YKT.DBManager;

using YKTProtocol = Selnetix.YKT.Protocol;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    public class MsgHandler_002B : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return 0x2B; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2105); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTProtocol.YKTCommunication communicator, YKTProtocol.YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                // The reply ID is written as a literal here, where the other handlers in this
                // group use YKTMessageID constants. It is the request ID 0x2B plus 0x10000.
                int rndMsgID = 0x1002B;
                if (!yktClientHandler.HasLogin) { return; }
                string ids = string.Empty;

                List<int> idList = messageBag.MessageData[0] as List<int>;
                idList.ForEach(c =>
                {
                    ids += string.Format("{0},", c);
                });
                // For ids [5, 9] the loop builds "5,9," and this line trims it to "5,9". At least
                // one id must be present for the trim to work.
                ids = ids.Substring(0, ids.Length - 1);
                string sql = string.Format("delete from TypeEx where id in ({0})", ids);
                DBHandler.Single.DBService.ExcuteSqlNonQuery(sql, (count, exception) =>
                {
                    if (exception == null)
                    {
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog);

                        YKTNotificationManager.SingleInstance.NotifyPersonnelExData();
                    }
                    else
                    {
                        Log.WriteLog("删除类型失败 原因：" + exception.Message, LogLevel.Error);
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DBError, messageBag.Head.OrderID, operatorLog);
                    }
                });
            }
        }
    }
}
