/*
 * Collects the children of a container object whose types are in a requested set. The first data
 * item is the container's IdentityGUID and the second is a HashSet<ObjectType>. The handler
 * fetches the container, walks its child identities through CommFunction.AsynForeachList, fetches
 * each matching child, and groups the fetched objects by type in resultDic. The reply is sent from
 * the loop's completion callback, after the children have been visited.
 */
using System.Collections.Generic;
using System.Linq;
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    /// <summary>
    /// 11-IDManage（ID管理）获取对象存储结构。
    /// </summary>
    public class MsgHandler_000B : BaseMessageBagProcessor
    {
        public override int MsgID => 0x000B;

        public override string Descript => LanguageManager.GetString(CommKey.Comm_Key2073);

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag,
            OperatorLog operatorLog)
        {
            if (communicator == null
                || messageBag == null)
            {
                return;
            }

            int rndMsgID = 0x0001000B;

            if (!yktClientHandler.HasLogin)
            {
                return;
            }

            var objIdentity = (IdentityGUID)messageBag.MessageData[0];
            var findTypes = messageBag.MessageData[1] as HashSet<ObjectType>;
            operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key2243),
                objIdentity.TypeID, objIdentity.ID);
            // Shared by every callback below. Two children of type T and one of type U end up as
            // {T: [a, b], U: [c]}.
            var resultDic = new Dictionary<ObjectType, List<BaseObject>>();
            yktClientHandler.GetObject(objIdentity, (resultCode, getObj) =>
            {
                if (resultCode.IsOK())
                {
                    var container = getObj as Container;
                    // ToList copies the child identities, so the walk runs over the children
                    // present at this moment.
                    var childList = container.Childs.ToList();

                    // Each child's step calls nextAction once. For a matching type it does so only
                    // inside that child's fetch callback, after the result has been recorded;
                    // otherwise it calls it immediately.
                    CommFunction.AsynForeachList(childList, (item, nextAction) =>
                    {
                        if (findTypes.Contains(item.TypeID))
                        {
                            yktClientHandler.GetObject(item, (resultCode2, getObj2) =>
                            {
                                // Inclusion depends on the fetched object being non-null, not on
                                // resultCode2; a null result simply advances to the next child.
                                if (getObj2 != null)
                                {
                                    // The first object of a type creates that type's list, and
                                    // later objects of the same type are appended to it.
                                    if (!resultDic.ContainsKey(item.TypeID))
                                    {
                                        resultDic.Add(item.TypeID, new List<BaseObject>() { getObj2 });
                                    }
                                    else
                                    {
                                        resultDic[item.TypeID].Add(getObj2);
                                    }
                                }
                                nextAction();
                            });

                            // Returning here prevents the non-matching nextAction below from also
                            // running for a matching child.
                            return;
                        }
                        nextAction();
                    },
                    () =>
                    {
                        // The reply is OK even when no child matched, in which case the dictionary
                        // is empty.
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK,
                            messageBag.Head.OrderID, operatorLog, new List<object>() { resultDic });
                    });
                    return;
                }
                // If the container fetch fails, its result code is forwarded together with the
                // still-empty dictionary.
                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode,
                    messageBag.Head.OrderID, operatorLog, new List<object>() { resultDic });
            });
        }
    }
}
