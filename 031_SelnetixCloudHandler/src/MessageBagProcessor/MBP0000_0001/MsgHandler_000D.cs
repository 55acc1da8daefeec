/*
 * Answers a request for the child objects of one container, optionally limited to a set of child
 * types. A first query on RelationCloud collects child IDs and groups them by type. Then, for each
 * type, a second query on ObjectCloud loads the rows and fills BaseObject instances into a
 * dictionary keyed by type. The reply is always sent from inside the asynchronous callbacks,
 * either from the completion callback of the per-type walk or directly when the first query
 * returns nothing or fails. No reply is sent when the caller is not logged in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Selnetix.Cloud.Comm;
using Selnetix.Cloud.Protocol;
using Selnetix.Config;
using Selnetix.Communication;
using Selnetix.Cloud.DBManager;
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.DataBase;
using Selnetix.DataStructure;
using Selnetix.Language;

namespace Selnetix.Cloud.Handler.MessageBagProcessor.MBP0000_0001
{
    public class MsgHandler_000D : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return CloudMessageID.Cloud_0x0000000D; }
        }

        public override string Descript
        {
            get { return ""; }
        }

        public override void ProcessMessageBag(YKTServiceHandler yktClientHandler, 
            CloudCommunication communicator, 
            CloudMessageBag messageBag, 
            OperatorLog operatorLog)
        {
            IdentityGUID identityGuid;
            HashSet<ObjectType> childTypesSet;
            string sqlStr = string.Empty;

            if (communicator != null)
            {
                #region 处理逻辑

                //构造响应消息包
                int rndMsgID = CloudMessageID.Cloud_0x0001000D;
                // The log content is set before the login check, so it is filled in even when no
                // reply follows.
                operatorLog.Content = string.Format("获取某容器的所有子对象（云对象）");

                if (yktClientHandler.HasLogin)
                {
                    // MessageData is read by position: index 0 is the container identity and index
                    // 1 is the set of child types to keep.
                    identityGuid = (IdentityGUID)messageBag.MessageData[0];
                    childTypesSet = (HashSet<ObjectType>)messageBag.MessageData[1];
                    string childTypeIDs = string.Empty;

                    // Each type is cast to its integer value with a trailing comma. For example,
                    // types with values 3 and 5 give "3,5," and the next step trims that to "3,5".
                    childTypesSet.ToList().ForEach((c) =>
                    {
                        childTypeIDs += string.Format("{0},", (int)c);
                    });

                    if (!string.IsNullOrWhiteSpace(childTypeIDs))
                    {
                        childTypeIDs = childTypeIDs.Substring(0, childTypeIDs.Length - 1);
                    }

                    // An empty type set leaves childTypeIDs empty, and the query then returns
                    // children of every type.
                    if (string.IsNullOrWhiteSpace(childTypeIDs))
                    {
                        sqlStr = string.Format(@"select 
                        ChildTypeID
                        ,ChildID  from RelationCloud 
                        where ParentTypeID = {0} and ParentID = {1}", (int)identityGuid.TypeID, identityGuid.ID);
                    }
                    else
                    {
                        sqlStr = string.Format(@"select 
                        ChildTypeID
                        ,ChildID  from RelationCloud 
                        where ParentTypeID = {0} and ParentID = {1} and ChildTypeID in ({2})", (int)identityGuid.TypeID, identityGuid.ID, childTypeIDs);
                    }

                    // childObjDic is the reply payload. It is captured by all the nested callbacks
                    // and is sent even when empty, so the client always gets a dictionary.
                    Dictionary<ObjectType, List<BaseObject>> childObjDic = new Dictionary<ObjectType, List<BaseObject>>();
                    Dictionary<ObjectType, HashSet<IdentityGUID>> childIdentityGuid = new Dictionary<ObjectType, HashSet<IdentityGUID>>();

                    DBHandler.Single.DBService.ExcuteSqlQuery(sqlStr, (dataTable, exception) =>
                    {
                        if (exception == null)
                        {
                            if (dataTable != null && dataTable.Rows != null && dataTable.Rows.Count > 0)
                            {
                                foreach (DataRow dataRow in dataTable.Rows)
                                {
                                    ObjectType childType = DBHelper.GetData<ObjectType>(dataRow["ChildTypeID"]);
                                    int childID = DBHelper.GetData<int>(dataRow["ChildID"]);

                                    // Child IDs are grouped per type in a HashSet, so a relation
                                    // row that repeats the same child adds it only once.
                                    if (!childIdentityGuid.ContainsKey(childType))
                                    {
                                        childIdentityGuid.Add(childType, new HashSet<IdentityGUID>() 
                                            { 
                                                new IdentityGUID(childType,childID) 
                                            });
                                    }
                                    else
                                    {
                                        childIdentityGuid[childType].Add(new IdentityGUID(childType, childID));
                                    }
                                }

                                List<KeyValuePair<ObjectType, HashSet<IdentityGUID>>> childkvPairs = childIdentityGuid.ToList();

                                // Each type is handled in its own callback, which gets a
                                // nextAction to call when it is done. Every path inside calls
                                // nextAction so the walk can reach the final callback, which sends
                                // the reply.
                                CommFunction.AsynForeachList(childkvPairs, (item, nextAction) =>
                                {
                                    string sqlStr2 = string.Empty;
                                    string ids = string.Empty;
                                    ObjectType currentType = item.Key;

                                    item.Value.ToList().ForEach((c) => 
                                    {
                                        ids += string.Format("{0},", c.ID);
                                    });

                                    // Every set in childIdentityGuid is created with one element,
                                    // so ids always holds at least "n," and trimming the last
                                    // character cannot fail.
                                    ids = ids.Substring(0, ids.Length - 1);

                                    sqlStr2 = string.Format("select * from ObjectCloud where ID in ({0}) and TypeID = {1}", ids, (int)currentType);

                                    if (!string.IsNullOrWhiteSpace(sqlStr2))
                                    {
                                        DBHandler.Single.DBService.ExcuteSqlQuery(sqlStr2, (dataTable2, exception2) =>
                                        {
                                            // A failed or empty second query adds no objects for
                                            // this type. nextAction is still called, so the other
                                            // types are still loaded and the reply still goes out
                                            // with code OK.
                                            if (dataTable2 != null && dataTable2.Rows != null && dataTable2.Rows.Count > 0)
                                            {
                                                foreach (DataRow dataRow2 in dataTable2.Rows)
                                                {
                                                    // A fresh object of the current type is made for
                                                    // each row. Rows that FillObject reports as not OK
                                                    // are dropped from the result.
                                                    BaseObject newObj = BaseObject.Create(currentType);
                                                    newObj.FillObject(dataRow2, (isOK, errStr) =>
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
                                        },false);
                                    }
                                    else
                                    {
                                        nextAction();
                                    }

                                }, () => 
                                {
                                    yktClientHandler.SendRespondMessageBag(communicator, 
                                        rndMsgID, 
                                        CloudResultCode.OK, 
                                        messageBag.Head.OrderID,
                                        operatorLog,
                                        new List<object>() { childObjDic }, 0);
                                });
                            }
                            else
                            {
                                // The relation query returned no rows, so the reply is OK with an
                                // empty dictionary.
                                yktClientHandler.SendRespondMessageBag(communicator,
                                        rndMsgID,
                                        CloudResultCode.OK,
                                        messageBag.Head.OrderID,
                                        operatorLog,
                                        new List<object>() { childObjDic }, 0);
                            }
                        }
                        else
                        {
                            // The relation query failed; the reply carries DBError along with the
                            // empty dictionary.
                            yktClientHandler.SendRespondMessageBag(communicator, 
                                rndMsgID, 
                                CloudResultCode.DBError, 
                                messageBag.Head.OrderID,
                                operatorLog,
                                new List<object>() { childObjDic }, 0);
                        }
                    }, false);
                }
                #endregion
            }
        }
    }
}
