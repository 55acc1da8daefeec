/*
 * Handles message 0x0004, which deletes the object whose identity is in the request, acting for
 * the client's login operator. The callback passed to DeleteObject sends the reply. On success it
 * also builds the log summary from the deleted object's type and name.
 */
using Selnetix.Communication;
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.YKT.Protocol;
using Selnetix.YKT.Comm;
using Selnetix.Language;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    public class MsgHandler_0004 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return 0x0004; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key455); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null || messageBag == null) return;
            int rndMsgID = 0x00010004;
            // A client without a login gets no reply.
            if (!yktClientHandler.HasLogin) return;
            IdentityGUID deleteIdentity = (IdentityGUID)messageBag.MessageData[0];
            operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key2243), deleteIdentity.TypeID, deleteIdentity.ID);

            // The request head's MsgID is passed as the last DeleteObject argument; the reply
            // still uses the head's OrderID.
            int currentOrderID = messageBag.Head.MsgID;
            yktClientHandler.DeleteObject(yktClientHandler.LoginOperator, deleteIdentity,
                delegate(YKTResultCode deleteResultCode, BaseObject deleteObj)
                {
                    if (YKTResultCodeHelper.IsOK(deleteResultCode))
                    {
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, deleteResultCode, messageBag.Head.OrderID, operatorLog);
                        // On OK with a null deleteObj, Content stays unset; the reply is the same
                        // either way.
                        if (deleteObj != null)
                        {
                            operatorLog.Content = string.Format(LanguageManager.GetString(CommKey.Comm_Key2250), LanguageManager.GetString(deleteObj.ObjectType), deleteObj.Name);
                        }
                    }
                    else
                    {
                        // A failure replies with DeleteObject's code unchanged and no data.
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, deleteResultCode, messageBag.Head.OrderID, operatorLog);
                    }
                },
            currentOrderID);
        }
    }
}
