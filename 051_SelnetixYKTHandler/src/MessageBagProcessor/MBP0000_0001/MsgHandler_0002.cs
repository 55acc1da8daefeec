/*
 * Handles message 0x00000002 for a client that is logged in. It checks the name and password in
 * the request against the client's current login operator. When both match, it clears that
 * operator, resets the login type and replies OK with the name. Any mismatch replies
 * PasswordError.
 */
using Selnetix.Communication;
using Selnetix.Comm;
using Selnetix.DataStructure;
using System.Collections.Generic;
using Selnetix.YKT.Protocol;
using Selnetix.YKT.Comm;
using Selnetix.Language;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    public class MsgHandler_0002 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return 0x00000002; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2068); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null || messageBag == null) return;
            // The reply ID is the request ID plus 0x00010000, so 0x00000002 becomes 0x00010002.
            int rndMsgID = 0x00010002;
            operatorLog.Content = string.Format(LanguageManager.GetString(CommKey.Comm_Key2248));
            // A client without a login gets a HasNotLogin reply, and no credentials are compared.
            if (!yktClientHandler.HasLogin) { yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.HasNotLogin, messageBag.Head.OrderID, operatorLog); return; }
            string loginName = messageBag.MessageData[0] as string;
            string loginPassword = messageBag.MessageData[1] as string;
            Operator loginOperator = yktClientHandler.LoginOperator;
            YKTLoginType loginType = yktClientHandler.LoginType;

            // The code starts as PasswordError, so a wrong name and a wrong password give the same
            // reply; only an exact match on both sets OK.
            YKTResultCode rCode = YKTResultCode.PasswordError;

            if (loginName == yktClientHandler.LoginOperator.Name)
            {
                if (loginPassword == yktClientHandler.LoginOperator.Password)
                {
                    // Both fields are cleared before the reply is sent, so later messages on this
                    // client find no login operator.
                    yktClientHandler.LoginOperator = null;
                    yktClientHandler.LoginType = YKTLoginType.Unknown;
                    rCode = YKTResultCode.OK;
                }
            }
            List<object> outDatas = new List<object>();

            if (YKTResultCodeHelper.IsOK(rCode))
            {
                // The login name is the only reply datum and is added only on OK; any other code
                // sends an empty list.
                outDatas.Add(loginName);
            }
            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, rCode, messageBag.Head.OrderID, operatorLog, outDatas);
        }
    }
}
