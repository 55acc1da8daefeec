/*
 * Returns all children of a container, loaded and grouped by type, read straight from the
 * database. A first query on the Relation table finds the child identities whose parent matches
 * the container's type, ID and service ID, and groups them by child type. AsynForeachList then
 * visits each type group. For each group it picks a table from the type hierarchy, loads the rows
 * in one IN query, and builds objects with BaseObject.Create and FillObject into the shared
 * childObjDic. One response follows: OK with the objects, OK with an empty dictionary when there
 * are no relations, or DBError if the first query fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

using Selnetix.Comm.Helper;
using Selnetix.Cloud.Protocol;
using Selnetix.Cloud.Comm;
using Selnetix.Cloud.DBManager;
using Selnetix.DataStructure;

namespace Selnetix.Cloud.Handler.MessageBagProcessor.MBP0000_0001
{
    /// <summary>
    /// 获取某容器的所有子对象
    /// </summary>
    public class MsgHandler_000C : BaseMessageBagProcessor
    {
        /// <summary>
        /// 消息号
        /// </summary>
        public override int MsgID
        {
            get { return 0x000C; }
        }

        /// <summary>
        /// 描述
        /// </summary>
        public override string Descript
        {
            get { return ""; }
        }

        /// <summary>
        /// 处理消息
        /// </summary>
        /// <param name="communicator"></param>
        /// <param name="messageBag"></param>
        public override void ProcessMessageBag(YKTServiceHandler yktClientHandler, CloudCommunication communicator, CloudMessageBag messageBag, Selnetix.Comm.OperatorLog operatorLog = null)
        {
            if (communicator != null)
            {
                // All replies from this handler use this response ID.
                int rndMsgID = CloudMessageID.Cloud_0x0001000C;

                operatorLog.Content = string.Format("获取某容器的所有子对象");

                // The log content is set before this check, but a client that is not logged in
                // gets no reply.
                if (yktClientHandler.HasLogin)
                {
                    // The request payload must hold the container identity at index 0.
                    IdentityGUID containerGUID = (IdentityGUID)messageBag.MessageData[0];
                    // The enum TypeID is cast to int so that its numeric value is what appears in
                    // the SQL text.
                    string sql = string.Format(@"select 
                        ChildTypeID
                        ,ChildID
                        ,ChildServiceID from Relation 
                        where ParentTypeID = {0} and ParentID = {1} and ParentServiceID = {2}",
                            (int)containerGUID.TypeID,
                            containerGUID.ID,
                            containerGUID.ServiceID
                        );
                    DBHandler.Single.DBService.ExcuteSqlQuery(sql, (dataTable, exception) =>
                    {
                        // A fresh dictionary is built inside the callback and sent in every
                        // response; on a query error it is still empty.
                        Dictionary<ObjectType, List<BaseObject>> childObjDic = new Dictionary<ObjectType, List<BaseObject>>();
                        if (exception == null)
                        {
                            // Child identities are grouped by child type so that each type can be
                            // loaded later with one query.
                            Dictionary<ObjectType, HashSet<IdentityGUID>> childIdentityGuidDic = new Dictionary<ObjectType, HashSet<IdentityGUID>>();

                            // A null or empty result skips the per-type walk and goes to the
                            // branch that replies OK with an empty dictionary.
                            if (dataTable != null && dataTable.Rows != null && dataTable.Rows.Count > 0)
                            {
                                foreach (DataRow row in dataTable.Rows)
                                {
                                    ObjectType childTypeID = DBHelper.GetData<ObjectType>(row["ChildTypeID"]);
                                    int childID = DBHelper.GetData<int>(row["ChildID"]);
                                    int childServiceID = DBHelper.GetData<int>(row["ChildServiceID"]);

                                    if (!childIdentityGuidDic.ContainsKey(childTypeID))
                                    {
                                        childIdentityGuidDic.Add(childTypeID, new HashSet<IdentityGUID>() { new IdentityGUID(childTypeID, childID, childServiceID) });
                                    }
                                    else
                                    {
                                        childIdentityGuidDic[childTypeID].Add(new IdentityGUID(childTypeID, childID, childServiceID));
                                    }
                                }

                                // Runs once per type group and must call nextAction on every path
                                // so the walk can advance to the next group.
                                Action<KeyValuePair<ObjectType, HashSet<IdentityGUID>>, Action> forItemAction = (item, nextAction) =>
                                {
                                    string sqlItem = string.Empty;
                                    string ids = string.Empty;

                                    ObjectType currentType = item.Key;
                                    // IDs are joined with a trailing comma, which is then cut off:
                                    // IDs 3 and 7 give "3,7," and then "3,7". Each set is created
                                    // with one element, so the string is never empty here.
                                    item.Value.ToList().ForEach(c => ids += string.Format("{0},", c.ID));
                                    ids = ids.Substring(0, ids.Length - 1);

                                    // The first matching branch wins, so the order of these checks
                                    // decides the table. The group's service ID is taken from its
                                    // first element and used for every ID in the IN list.
                                    if (BaseObject.IsSubclassOf(item.Key, ObjectType.Personnel))
                                    {
                                        sqlItem = string.Format("select * from Personnel where ID in ({0}) and serviceID = {1}",ids, item.Value.First().ServiceID);
                                    }
                                    else if (BaseObject.IsSubclassOf(item.Key, ObjectType.Card))
                                    {
                                        sqlItem = string.Format("select * from CardInfo where ID in ({0}) and serviceID = {1}", ids, item.Value.First().ServiceID);
                                    }
                                    else if (BaseObject.IsSubclassOf(item.Key, ObjectType.MJNetDevice))
                                    {
                                        // NetDevice and Door queries also filter on TypeID, while
                                        // the Personnel and Card queries do not.
                                        sqlItem = string.Format("select * from NetDevice where ID in ({0}) and serviceID = {1} and TypeID = {2}", ids, item.Value.First().ServiceID, (int)item.Value.First().TypeID);
                                    }
                                    else if (BaseObject.IsSubclassOf(item.Key, ObjectType.Door))
                                    {
                                        sqlItem = string.Format("select * from Door where ID in ({0}) and serviceID = {1} and TypeID = {2}", ids, item.Value.First().ServiceID, (int)item.Value.First().TypeID);
                                    }
                                    else if (BaseObjectManagerCloud.TryGetInstanceManager(item.Key, out BaseObjectManagerCloud baseObjectManager))
                                    {
                                        if (baseObjectManager is ObjectDataManagerCloud)
                                        {
                                            sqlItem = string.Format("select * from ObjectInfo where ID in ({0}) and serviceID = {1} and TypeID = {2}", ids, item.Value.First().ServiceID, (int)item.Value.First().TypeID);

                                        }
                                    }
                                    else if (BaseObject.IsSubclassOf(item.Key, ObjectType.Container))
                                    {
                                        sqlItem = string.Format("select * from ObjectInfo where ID in ({0}) and serviceID = {1} and TypeID = {2}", ids, item.Value.First().ServiceID, (int)item.Value.First().TypeID);
                                    }

                                    // A type that matched no table gets no query and is simply
                                    // passed over.
                                    if(!string.IsNullOrWhiteSpace(sqlItem))
                                    {
                                        DBHandler.Single.DBService.ExcuteSqlQuery(sqlItem, (dataTable2, exception2) =>
                                        {
                                            // Rows are read only when a non-empty table comes
                                            // back; in either case the walk is advanced
                                            // afterwards.
                                            if (dataTable2 != null && dataTable2.Rows != null && dataTable2.Rows.Count > 0)
                                            {
                                                foreach (DataRow row in dataTable2.Rows)
                                                {
                                                    // Each row becomes a new object of the group's type,
                                                    // and it is added to childObjDic only if FillObject
                                                    // reports success.
                                                    BaseObject newObj = BaseObject.Create(currentType);
                                                    newObj.FillObject(row, (isOK, errStr) =>
                                                    {
                                                        if (isOK)
                                                        {
                                                            if (!childObjDic.ContainsKey(currentType))
                                                            {
                                                                childObjDic.Add(currentType, new List<BaseObject>() { newObj });
                                                            }
                                                            else
                                                            {
                                                                childObjDic[currentType].Add(newObj);
                                                            }
                                                        }
                                                    });
                                                }
                                            }

                                            nextAction();

                                        }, false);
                                    }
                                    else
                                    {
                                        nextAction();
                                    }
                                };

                                // Sends OK with whatever objects were filled; types that matched
                                // no table or returned no rows are absent from the dictionary.
                                Action finishAction = () =>
                                    {
                                        yktClientHandler.SendRespondMessageBag(communicator,
                                            rndMsgID,
                                            CloudResultCode.OK,
                                            messageBag.Head.OrderID,
                                            operatorLog,
                                            new List<object>() { childObjDic });
                                    };

                                // The type groups are visited in the dictionary's enumeration
                                // order, one KeyValuePair per group.
                                Selnetix.Comm.CommFunction.AsynForeachList(childIdentityGuidDic.ToList(), forItemAction, finishAction);
                            }
                            else
                            {
                                // The container has no relation rows, so the reply is OK with an
                                // empty dictionary.
                                yktClientHandler.SendRespondMessageBag(communicator,
                                    rndMsgID,
                                    CloudResultCode.OK,
                                    messageBag.Head.OrderID,
                                    operatorLog,
                                    new List<object>() { childObjDic });
                            }
                        }
                        else
                        {
                            // The Relation query raised an exception, so the reply is DBError with
                            // an empty dictionary.
                            yktClientHandler.SendRespondMessageBag(communicator,
                                        rndMsgID,
                                        CloudResultCode.DBError,
                                        messageBag.Head.OrderID,
                                        operatorLog,
                                    new List<object>() { childObjDic });
                        }
                    }, false);
                }
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public MsgHandler_000C()
        {

        }
    }
}
