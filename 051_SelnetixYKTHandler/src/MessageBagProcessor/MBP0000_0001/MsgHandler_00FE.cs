/*
 * Takes a list of personnel IDs from the request, calls Personnel.GetPersonnelHeadByID with it,
 * and returns the resulting dictionary in an OK reply.
 */
using System.Collections.Generic;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.Language;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    public class MsgHandler_00FE : BaseMessageBagProcessor
    {
        public override int MsgID { get { return YKTMessageID.YKT_0x000000FE; } }

        public override string Descript { get { return LanguageManager.GetString(CommKey.Comm_Key2601); } }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                int rndMsgID = YKTMessageID.YKT_0x000100FE;
                if (!yktClientHandler.HasLogin) return;
                // This is a direct cast, so a first entry that is neither null nor a List<int>
                // throws InvalidCastException.
                var personnelIDList = (List<int>)messageBag.MessageData[0];

                Personnel.GetPersonnelHeadByID(personnelIDList, (resultDic) =>
                {
                    // The callback supplies only resultDic, so the reply code is OK whatever the
                    // lookup returned.
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>() { resultDic });
                });
            }

        }
    }
}
