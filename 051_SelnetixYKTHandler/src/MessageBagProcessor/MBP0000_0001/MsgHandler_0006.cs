/*
 * Answers a request for a single object by its identity. After the null and login checks, it reads
 * an IdentityGUID from the first data item and writes its type ID and ID into the operator log. It
 * then asks the client handler to fetch the object on behalf of the logged-in operator. The reply
 * is sent from the fetch callback, so it goes out only once the lookup has completed.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;
using System.Collections.Generic;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    /// <summary>
    /// 6-IDManage（ID管理）获取对象。
    /// </summary>
    public class MsgHandler_0006 : BaseMessageBagProcessor
    {
        public override int MsgID => 0x0006;

        public override string Descript => LanguageManager.GetString(CommKey.Comm_Key2069);

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null
                || messageBag == null)
            {
                return;
            }

            // Reply message ID is the request ID 0x0006 with 0x0001 placed in the upper 16 bits,
            // giving 0x00010006; the other handlers here follow the same pattern.
            int rndMsgID = 0x00010006;

            // A request from a client that has not logged in ends here without any reply.
            if (!yktClientHandler.HasLogin)
            {
                return;
            }
            var objIdentity = (IdentityGUID)messageBag.MessageData[0];
            operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key2243),
                objIdentity.TypeID, objIdentity.ID);
            yktClientHandler.GetObject(yktClientHandler.LoginOperator,
                objIdentity, (getResult, entity) =>
                {
                    List<object> objList = null;
                    // On failure the reply carries the failing result code with a null object
                    // list; on success the list holds only the fetched entity.
                    if (getResult.IsOK())
                    {
                        objList = new List<object>();
                        objList.Add(entity);
                    }
                    yktClientHandler.SendRespondMessageBag(
                        communicator, rndMsgID, getResult,
                        messageBag.Head.OrderID, operatorLog, objList);
                });
        }
    }
}
