/*
 * Resolves the parent objects of a set of child identities. For each child it reads the parent
 * type and ID pairs from RelationCloud and groups the parent IDs by type. For each type whose
 * manager is an ObjectDataManagerCloud, it loads those rows from ObjectCloud into childObjDic,
 * which is shared across all children and keeps one object per identity within a type. Two nested
 * CommFunction.AsynForeachList loops move on only when an item calls its next action. The outer
 * loop's completion callback sends the OK reply with the dictionary.
 */
using Selnetix.Cloud.Comm;
using Selnetix.Cloud.DBManager;
using Selnetix.Cloud.Protocol;
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.DataBase;
using Selnetix.DataStructure;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Selnetix.Cloud.Handler.MessageBagProcessor.MBP0000_0001
{
    /// <summary>
    /// 通过绑定的服务点获取所有父对象
    /// </summary>
    public class MsgHandler_500D : BaseMessageBagProcessor
    {
        /// <summary>
        /// Request 0x5000D; replies are sent as 0x6000D.
        /// </summary>
        public override int MsgID
        {
            get { return 0x5000D; }
        }

        public override string Descript
        {
            get { return "通过绑定的服务点获取所有父对象"; }
        }

        /// <summary>
        /// Returns with no reply when communicator or messageBag is null.
        /// </summary>
        public override void ProcessMessageBag(YKTServiceHandler yktClientHandler, CloudCommunication communicator, CloudMessageBag messageBag, Selnetix.Comm.OperatorLog operatorLog)
        {
            //用户客户端发过来的消息
            if (communicator == null || messageBag == null)
                return;
            // Result map from object type to loaded parent objects. Every child's iteration adds
            // to it, and it is sent in both the OK reply and the DBError reply.
            var childObjDic = new Dictionary<ObjectType, List<BaseObject>>();
            int rndMsgID = 0x6000D;
            operatorLog.Content = string.Format("通过绑定的服务点获取所有父对象");

            // A connection that is not logged in gets no reply.
            if (yktClientHandler.HasLogin)
            {
                // The first message data item must be a HashSet of child identities; it is turned
                // into a list so it can be iterated asynchronously.
                var childIdentityHash = (HashSet<IdentityGUID>)messageBag.MessageData[0];

                var childIdentityList = childIdentityHash.ToList<IdentityGUID>();

                // Outer loop over the children; nextAction3 must be called to move on to the next
                // child.
                CommFunction.AsynForeachList<IdentityGUID>(childIdentityList, (IdentityGUID childItem, Action nextAction3) =>
                {
                    // Child type and ID are formatted directly into the SQL text as numbers.
                    string sql = string.Format(@"select 
                        ParentTypeID
                        ,ParentID
                        from RelationCloud 
                        where ChildTypeID = {0} and ChildID = {1}", (int)childItem.TypeID, childItem.ID);
                    // Parent identities of this child only, grouped by parent type. The third
                    // identity value is always 0 here because only type and ID matter for the next
                    // query.
                    var childIdentityGuid = new Dictionary<ObjectType, HashSet<IdentityGUID>>();
                    DBHandler.Single.DBService.ExcuteSqlQuery(sql, (System.Data.DataTable dataTable, Exception exception) =>
                    {
                        if (exception == null)
                        {
                            if (dataTable != null && dataTable.Rows != null && dataTable.Rows.Count > 0)
                            {

                                foreach (DataRow row in dataTable.Rows)
                                {
                                    var parentTypeID = DBHelper.GetData<ObjectType>(row["ParentTypeID"]);
                                    var parentID = DBHelper.GetData<int>(row["ParentID"]);

                                    if (!childIdentityGuid.ContainsKey(parentTypeID))
                                    {
                                        childIdentityGuid.Add(parentTypeID, new HashSet<IdentityGUID> { new IdentityGUID(parentTypeID, parentID, 0) });
                                    }
                                    else
                                    {
                                        childIdentityGuid[parentTypeID].Add(new IdentityGUID(parentTypeID, parentID, 0));
                                    }
                                }
                                // Snapshot of the grouping so the inner asynchronous loop can walk
                                // one type at a time.
                                var currentTypeAndIdentityList = childIdentityGuid.ToList();
                                // Inner loop over parent types; nextAction must be called for each
                                // type, including skipped ones, or the child never finishes.
                                CommFunction.AsynForeachList<KeyValuePair<ObjectType, HashSet<IdentityGUID>>>(currentTypeAndIdentityList, (KeyValuePair<ObjectType, HashSet<IdentityGUID>> item, Action nextAction) =>
                                {
                                    string sql2 = string.Empty;
                                    string ids = string.Empty;
                                    var currentType = item.Key;
                                    // Builds a comma-separated ID list. For example, IDs 3 and 8
                                    // give "3,8," and the trim on the next line yields "3,8". Each
                                    // set holds at least one entry because it was created with
                                    // one, so the trim never runs on an empty string.
                                    item.Value.ToList().ForEach(c => ids += string.Format("{0},", c.ID));
                                    ids = ids.Substring(0, ids.Length - 1);
                                    BaseObjectManagerCloud instanceManager;
                                    // Only types whose manager is an ObjectDataManagerCloud get a
                                    // query. Any other type leaves sql2 empty and is skipped at
                                    // the else branch, so its parents never appear in the reply.
                                    if (BaseObjectManagerCloud.TryGetInstanceManager(item.Key, out instanceManager) && instanceManager is ObjectDataManagerCloud)
                                    {
                                        // The TypeID from the first entry equals the dictionary
                                        // key, since every entry in a set was built with that
                                        // key's type.
                                        sql2 = string.Format("select * from ObjectCloud where ID in ({0}) and TypeID = {1}", ids, (int)item.Value.First().TypeID);
                                    }

                                    if (!string.IsNullOrWhiteSpace(sql2))
                                    {
                                        DBHandler.Single.DBService.ExcuteSqlQuery(sql2, (System.Data.DataTable dataTable2, Exception exception2) =>
                                        {
                                            // An empty or missing table just moves on to the next
                                            // type.
                                            if (dataTable2 != null && dataTable2.Rows != null && dataTable2.Rows.Count > 0)
                                            {
                                                foreach (DataRow row2 in dataTable2.Rows)
                                                {
                                                    // A new object of the current parent type is created
                                                    // for each returned row.
                                                    var newObj = BaseObject.Create(currentType);
                                                    newObj.FillObject(row2, (bool isOK, string errStr) =>
                                                    {
                                                        if (isOK)
                                                        {
                                                            if (!childObjDic.ContainsKey(currentType))
                                                            {
                                                                childObjDic.Add(currentType, new List<BaseObject>() { newObj });
                                                            }
                                                            else
                                                            {
                                                                // Duplicates are dropped by Identity, so a parent
                                                                // shared by several children appears once in its
                                                                // type's list.
                                                                var find = childObjDic[currentType].Find(c => c.Identity == newObj.Identity);
                                                                if (find == null)
                                                                    childObjDic[currentType].Add(newObj);
                                                            }
                                                        }

                                                    });
                                                }
                                            }
                                            // Advances to the next parent type after this type's
                                            // rows have been handled.
                                            nextAction();
                                        }, false);
                                    }
                                    else
                                    {
                                        nextAction();
                                    }
                                }, () =>
                                {
                                    // All parent types of this child are done; move on to the next
                                    // child.
                                    nextAction3();
                                });
                            }
                            else
                            {
                                // A child with no relation rows contributes nothing and the loop
                                // moves on.
                                nextAction3();
                            }
                        }
                        else
                        {
                            // A failed relation query replies DBError with whatever has been
                            // collected so far. It does not call nextAction3, so the remaining
                            // children are not processed.
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, CloudResultCode.DBError, messageBag.Head.OrderID, operatorLog, new List<object>() { childObjDic });
                        }
                    }, false);
                }, () =>
                {
                    // Runs after every child has called nextAction3 and replies OK with all
                    // collected parents.
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, CloudResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>() { childObjDic });
                });
            }
        }
    }
}
