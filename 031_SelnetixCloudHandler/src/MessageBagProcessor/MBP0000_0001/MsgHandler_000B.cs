/*
 * Answers a request for every child of one container whose type is in a requested set, grouped by
 * type. It loads the container through the handler's GetObject, takes its child identities, and
 * passes them to AsynForeachList. The per-child step fetches only children of a wanted type. The
 * finish step sends one OK response carrying the grouped dictionary. If the container lookup
 * fails, that result code is sent with an empty dictionary, and a client that is not logged in
 * gets no reply.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Selnetix.Cloud.Protocol;
using Selnetix.Cloud.DBManager;
using Selnetix.DataStructure;
using Selnetix.Cloud.Comm;

namespace Selnetix.Cloud.Handler.MessageBagProcessor.MBP0000_0001
{
    /// <summary>
    /// 获取某容器下某些类型的全部对象
    /// </summary>
    public class MsgHandler_000B : BaseMessageBagProcessor
    {
        /// <summary>
        /// 消息号
        /// </summary>
        public override int MsgID
        {
            get { return 0x000B; }
        }

        /// <summary>
        /// 描述
        /// </summary>
        public override string Descript
        {
            get { return "获取某容器下某些类型的全部对象"; }
        }

        /// <summary>
        /// 处理消息
        /// </summary>
        /// <param name="communicator"></param>
        /// <param name="messageBag"></param>
        public override void ProcessMessageBag(YKTServiceHandler yktClientHandler, CloudCommunication communicator, CloudMessageBag messageBag, Selnetix.Comm.OperatorLog operatorLog = null)
        {
            if (communicator != null && messageBag != null)
            {
                // Every reply from this handler uses this response ID, not MsgID.
                int rndMsgID = CloudMessageID.Cloud_0x0001000B;

                if (yktClientHandler.HasLogin)
                {
                    // The request payload must hold the container identity at index 0 and a
                    // HashSet of wanted types at index 1; other shapes fail at these casts.
                    IdentityGUID guid = (IdentityGUID)messageBag.MessageData[0];
                    HashSet<ObjectType> findTypes = (HashSet<ObjectType>)messageBag.MessageData[1];

                    operatorLog.DetailContent = string.Format("父类型：{0} 父ID：{1}", guid.TypeID, guid.ID);
                    // All callbacks below fill this one dictionary, and it is sent on both the
                    // success and the failure path.
                    Dictionary<ObjectType, List<BaseObject>> resultDic = new Dictionary<ObjectType, List<BaseObject>>();

                    yktClientHandler.GetObject(guid, (resultCode, getObj) =>
                    {
                        if (resultCode.IsOK())
                        {
                            Container container = getObj as Container;

                            // If the loaded object is not a Container, the child list is empty and
                            // nothing is collected.
                            List<IdentityGUID> subObjs = container != null ? container.Childs.ToList() : new List<IdentityGUID>();

                            // Children of unwanted types are skipped without a fetch; every branch
                            // calls nextAction, which the walk needs in order to move to the next
                            // child.
                            Action<IdentityGUID, Action> forAction = (item, nextAction) =>
                                {
                                    if (findTypes.Contains(item.TypeID))
                                    {
                                        yktClientHandler.GetObject(item, (resultCode2, getObj2) =>
                                        {
                                            // A child that comes back null is dropped whatever
                                            // resultCode2 says, and the walk still continues.
                                            if (getObj2 != null)
                                            {
                                                // Results are grouped by the child's TypeID, so two
                                                // Door children and one Card child give two keys,
                                                // holding two objects and one object.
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
                                    }
                                    else
                                    {
                                        nextAction();
                                    }
                                };

                            // Sends OK with the dictionary as the only payload element, whatever
                            // subset of the wanted children was actually found.
                            Action finishAction = () =>
                               {
                                   yktClientHandler.SendRespondMessageBag(communicator,
                                       rndMsgID,
                                       CloudResultCode.OK,
                                       messageBag.Head.OrderID,
                                       operatorLog,
                                       new List<object>() { resultDic });
                               };

                            Selnetix.Comm.CommFunction.AsynForeachList<IdentityGUID>(subObjs, forAction, finishAction);
                        }
                        else
                        {
                            // The container lookup failed, so its own result code is forwarded
                            // together with the still-empty dictionary.
                            yktClientHandler.SendRespondMessageBag(communicator,
                                rndMsgID,
                                resultCode,
                                messageBag.Head.OrderID,
                                operatorLog,
                                new List<object>() { resultDic });

                        }
                    });
                }
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public MsgHandler_000B()
        {

        }
    }
}
