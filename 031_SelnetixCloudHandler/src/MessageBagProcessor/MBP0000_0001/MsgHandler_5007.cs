/*
 * Returns every child object of a given parent, grouped by object type. A first query reads child
 * type and ID pairs from RelationCloud for the parent's type and ID, and the pairs are grouped per
 * type. CommFunction.AsynForeachList then visits the groups; each visit runs a second query on
 * ObjectCloud for that type and calls nextAction to advance. The completion callback sends
 * childObjDic, so every branch of a visit must reach nextAction for the reply to go out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Selnetix.Cloud.Comm;
using Selnetix.Cloud.DBManager;
using Selnetix.DataStructure;
using Selnetix.Comm.Helper;
using Selnetix.Comm;

namespace Selnetix.Cloud.Handler.MessageBagProcessor.MBP0000_0001
{
    public class MsgHandler_5007 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return 327687; }
        }

        public override string Descript
        {
            get { return "获取容器下的全部子对象"; }
        }

        public override void ProcessMessageBag(YKTServiceHandler yktClientHandler, Protocol.CloudCommunication communicator,
            Protocol.CloudMessageBag messageBag, Selnetix.Comm.OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                int rndMsgID = 0x060007;
                operatorLog.Content = string.Format("获取某容器的所有子对象");
                // Unlike the failure paths below, a caller that is not logged in gets no reply.
                if (yktClientHandler.HasLogin)
                {
                    // Only the parent's TypeID, as an int, and its ID are formatted into the query
                    // text.
                    IdentityGUID parentGuid = (IdentityGUID)messageBag.MessageData[0];
                    string sql = string.Format(@"select 
                        ChildTypeID
                        ,ChildID
                        from RelationCloud 
                        where ParentTypeID = {0} and ParentID = {1}", (int)parentGuid.TypeID, parentGuid.ID);

                    DBHandler.Single.DBService.ExcuteSqlQuery(sql, (dataTable, exception) =>
                    {
                        // Both dictionaries are created inside the query callback and captured by
                        // the nested callbacks, so the final reply sends whatever the per-type
                        // visits added.
                        Dictionary<ObjectType, List<BaseObject>> childObjDic = new Dictionary<ObjectType, List<BaseObject>>();
                        Dictionary<ObjectType, HashSet<IdentityGUID>> childIdentityGuid = new Dictionary<ObjectType, HashSet<IdentityGUID>>();
                        if (exception == null)
                        {
                            if (dataTable != null && dataTable.Rows != null && dataTable.Rows.Count > 0)
                            {
                                foreach (DataRow row in dataTable.Rows)
                                {
                                    ObjectType childType = DBHelper.GetData<ObjectType>(row["ChildTypeID"]);
                                    int childID = DBHelper.GetData<int>(row["ChildID"]);
                                    // Children are bucketed by type so each type needs only one IN
                                    // query; every IdentityGUID built here has its third argument
                                    // fixed at 0.
                                    if (!childIdentityGuid.ContainsKey(childType))
                                    {
                                        childIdentityGuid.Add(childType, new HashSet<IdentityGUID>() { new IdentityGUID(childType, childID, 0) });
                                    }
                                    else
                                    {
                                        childIdentityGuid[childType].Add(new IdentityGUID(childType, childID, 0));
                                    }
                                }
                                // The grouped buckets are copied into a list, which is what
                                // AsynForeachList walks.
                                List<KeyValuePair<ObjectType, HashSet<IdentityGUID>>> childIdentityGuidList = childIdentityGuid.ToList();
                                CommFunction.AsynForeachList(childIdentityGuidList, (item, nextAction) =>
                                {
                                    string sql2 = string.Empty;
                                    string ids = string.Empty;
                                    var currentType = item.Key;
                                    // Builds a comma list of IDs: IDs 3 and 7 give "3,7,", and the
                                    // Substring drops the trailing comma to leave "3,7". Each
                                    // bucket is created with one entry, so ids is never empty
                                    // here.
                                    item.Value.ToList().ForEach(c =>
                                    {
                                        ids += string.Format("{0},", c.ID);
                                    });
                                    ids = ids.Substring(0, ids.Length - 1);
                                    BaseObjectManagerCloud objectManager = null;

                                    // Only types whose registered manager is an
                                    // ObjectDataManagerCloud are read from ObjectCloud; any other
                                    // type leaves sql2 empty and is skipped without adding an
                                    // entry.
                                    if (BaseObjectManagerCloud.TryGetInstanceManager(item.Key, out objectManager) && objectManager is ObjectDataManagerCloud)
                                    {
                                        // The bucket's first TypeID equals item.Key, because every
                                        // entry was built with its bucket's type.
                                        sql2 = string.Format("select * from ObjectCloud where ID in ({0}) and TypeID = {1}", ids, (int)item.Value.First().TypeID);
                                    }

                                    if (!string.IsNullOrWhiteSpace(sql2))
                                    {
                                        DBHandler.Single.DBService.ExcuteSqlQuery(sql2, (dataTable2, exception2) =>
                                        {
                                            // A failed or empty second query adds nothing for this
                                            // type but still advances, so one bad type does not
                                            // hold back the reply.
                                            if (dataTable2 != null && dataTable2.Rows != null && dataTable2.Rows.Count > 0)
                                            {
                                                foreach (System.Data.DataRow row in dataTable2.Rows)
                                                {
                                                    // Each row becomes a new object of the bucket's
                                                    // type; only rows that FillObject reports as OK are
                                                    // added to childObjDic.
                                                    BaseObject newObj = DataStructure.BaseObject.Create(currentType);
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
                                                    }
                                                    );
                                                }
                                            }
                                            nextAction();
                                        }, false);
                                    }
                                    else
                                    {
                                        nextAction();
                                    }
                                }, () =>
                                    {
                                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, Comm.CloudResultCode.OK,
                                            messageBag.Head.OrderID, operatorLog, new List<object>() { childObjDic });
                                    });
                            }
                            else
                            {
                                // The parent has no children: reply OK with an empty dictionary.
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, Comm.CloudResultCode.OK,
                                            messageBag.Head.OrderID, operatorLog, new List<object>() { childObjDic });
                            }
                        }
                        else
                        {
                            // The first query failed: reply DBError, still carrying the empty
                            // dictionary so the data list has the same shape as on success.
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, Comm.CloudResultCode.DBError,
                                            messageBag.Head.OrderID, operatorLog, new List<object>() { childObjDic });
                        }
                    }, false);
                }
            }
        }
    }
}
