/*
 * Deletes the AreaManager rows whose ids a logged-in client sends as a List<int>, using a single
 * DELETE with an IN list. It replies OK or DBError, with no payload, from the query callback. On
 * failure, the exception message is logged.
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
    public class MsgHandler_0027 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return 0x27; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2101); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTProtocol.YKTCommunication communicator, YKTProtocol.YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                int rndMsgID = YKTMessageID.YKT_0x00010027;
                if (!yktClientHandler.HasLogin) { return; }
                string ids = string.Empty;

                // The ids are joined into a comma list. For example, [3, 7, 12] builds "3,7,12,"
                // and the last character is then cut to give "3,7,12". The cut relies on at least
                // one id having been appended.
                List<int> idList = messageBag.MessageData[0] as List<int>;
                idList.ForEach(c =>
                {
                    ids += string.Format("{0},", c);
                });
                ids = ids.Substring(0, ids.Length - 1);
                // All ids go into one statement, so they are removed together by a single database
                // call.
                string sql = string.Format("delete from AreaManager where id in ({0})", ids);
                // The affected row count is ignored, so ids that match no row still give OK.
                DBHandler.Single.DBService.ExcuteSqlNonQuery(sql, (count, exception) =>
                {
                    if (exception == null)
                    {
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog);
                    }
                    else
                    {
                        Log.WriteLog("删除区域管理失败 原因：" + exception.Message, LogLevel.Error);
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DBError, messageBag.Head.OrderID, operatorLog);
                    }
                });
            }
        }
    }
}
