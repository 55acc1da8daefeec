/*
 * Deletes authorize groups by ID for a logged-in client with a single DELETE statement. The IDs
 * arrive as a List<int> in the first message item and are joined into an IN list. The statement
 * runs through DBHandler's shared service, and its callback answers with reply ID 0x00010031,
 * either OK or DBError.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Selnetix.Comm;
using Selnetix.Config;
using Selnetix.DataStructure;
using Selnetix.DataBase;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;
using Selnetix.Communication;
using Selnetix.YKT.DBManager;
using Selnetix.Language;
using Selnetix.HCC;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001 
{
    public class MsgHandler_0031 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                return 49;
            }
        }

        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2278);
            }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null || messageBag == null)
                return;

            int respondMsgID = 0x00010031;

            if (yktClientHandler.HasLogin == false)
                return;

            string ids = string.Empty;

            var idList = messageBag.MessageData[0] as List<int>;

            // Example: IDs 3, 7 and 12 give "3,7,12,", and the Substring below drops the last
            // comma to leave "3,7,12" for the IN list.
            idList.ForEach(c => ids += string.Format("{0},", c));

            // The list must hold at least one ID: with none, ids is empty and Substring gets a
            // length of -1, which throws.
            ids = ids.Substring(0, ids.Length - 1);

            var sql = string.Format("delete from AuthorizeGroupManager where id in ({0})", ids);

            DBHandler.Single.DBService.ExcuteSqlNonQuery(sql, (count, exception) =>
            {
                if (exception == null)
                {
                    // The affected row count is not checked, so IDs that match no row still give
                    // OK.
                    yktClientHandler.SendRespondMessageBag(communicator, respondMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog);
                }
                else
                {
                    Log.WriteLog("删除授权组失败 原因：" + exception.Message, LogLevel.Error);
                    yktClientHandler.SendRespondMessageBag(communicator, respondMsgID, YKTResultCode.DBError, messageBag.Head.OrderID, operatorLog);
                }
            }, false);
        }
    }
}
