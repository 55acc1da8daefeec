/*
 * Fetches the child objects of a given object, filtered by type. The whole lookup is delegated to
 * the static YKTClientHandler.GetObjectToChilds, using the identity from the first data item and
 * the type set from the second. Whatever result code and dictionary that call yields are placed
 * directly into the reply.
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
    /// 13-IDManage（ID管理）获取可以添加的对象子对象。
    /// </summary>
    public class MsgHandler_000D : BaseMessageBagProcessor
    {
        public override int MsgID => 0x000D;

        public override string Descript => LanguageManager.GetString(CommKey.Comm_Key2075);

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag,
            OperatorLog operatorLog)
        {
            if (communicator == null)
            {
                return;
            }

            int rndMsgID = 0x0001000D;

            // Without a login, or with fewer than two data items, the request ends with no reply;
            // the check guarantees that index 1 exists before it is read below.
            if (!yktClientHandler.HasLogin || messageBag.MessageData.Count <= 1)
            {
                return;
            }

            var identity = (IdentityGUID)messageBag.MessageData[0];
            var findTypes = messageBag.MessageData[1] as HashSet<ObjectType>;
            // The reply is sent only from this callback, so its timing follows the completion of
            // GetObjectToChilds.
            YKTClientHandler.GetObjectToChilds(identity, findTypes, (resultCode, resultDic) =>
            {
                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode,
                    messageBag.Head.OrderID, operatorLog, new List<object>() { resultDic });
            });
        }
    }
}
