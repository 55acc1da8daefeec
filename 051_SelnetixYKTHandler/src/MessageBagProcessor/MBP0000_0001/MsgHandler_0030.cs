/*
 * Updates the AuthorizeGroupManagerObject carried in a logged-in client's message and answers with
 * reply ID 0x00010030 (request 48). The reply is OK or DBError depending on the update's callback.
 * It mirrors the authorize-group insert handler, calling Update instead of Insert, and like that
 * handler it sends no notification afterwards.
 */
using System.Collections.Generic;
using System.Text;
using Selnetix.Comm;
using Selnetix.Config;
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;
using Selnetix.Communication;
using Selnetix.Language;
using Selnetix.HCC;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    public class MsgHandler_0030 : BaseMessageBagProcessor
    {
        #region BaseMessageBagProcessor 成员

        public override int MsgID
        {
            get
            {
                return 48;
            }
        }

        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2277);
            }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null || messageBag == null)
                return;

            int respondMsgID = 0x00010030;

            if (yktClientHandler.HasLogin == false)
                return;

            // Precondition: MessageData[0] must be an AuthorizeGroupManagerObject describing the
            // group to change, because the as cast gives null for other types and the result is
            // used unchecked.
            var authorizeGroupManager = messageBag.MessageData[0] as AuthorizeGroupManagerObject;

            authorizeGroupManager.Update((isOK, errStr) =>
            {
                if (isOK)
                {
                    // Success returns only the result code; the client is not sent the updated
                    // record.
                    yktClientHandler.SendRespondMessageBag(communicator, respondMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog);
                }
                else
                {
                    // The failure reason is only logged; the client sees just DBError.
                    Log.WriteLog("修改授权组失败 原因：" + errStr, LogLevel.Error);
                    yktClientHandler.SendRespondMessageBag(communicator, respondMsgID, YKTResultCode.DBError, messageBag.Head.OrderID, operatorLog);
                }
            });
        }



        #endregion
    }
}
