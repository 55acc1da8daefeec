/*
 * Handles request 31 by removing the card authorizations tied to the identity in MessageData[0].
 * It replies OK on success; on failure it logs a warning with the reason and replies DBError.
 * Nothing is sent when the communicator or message is null or the client is not logged in.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    public class MsgHandler_001F : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                return 31;
            }
        }

        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2093);
            }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null || messageBag == null)
                return;

            int rndMsgID = YKTMessageID.YKT_0x0001001F;

            if (!yktClientHandler.HasLogin)
                return;

            var objID = (IdentityGUID)messageBag.MessageData[0];
            // The reply is sent from the completion callback, so it goes out only after the
            // removal reports its result.
            CardAuthorize.RemoveCardAuthorize(objID, (isOK, errStr) =>
            {
                if (isOK)
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>(), 0);
                else
                {
                    Selnetix.Comm.Log.WriteLog(string.Format("删除设备时删除授权失败, 原因: {0}", errStr), LogLevel.Warn);
                    // The failure reply carries an empty data list, the same shape as the success
                    // reply.
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DBError, messageBag.Head.OrderID, operatorLog, new List<object>(), 0);
                }
            });
        }
    }
}
