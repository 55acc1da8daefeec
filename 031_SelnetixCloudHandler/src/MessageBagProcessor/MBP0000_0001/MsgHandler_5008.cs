/*
 * Returns the child objects of one parent object, optionally limited to a set of child types. A
 * first query on RelationCloud yields (ChildTypeID, ChildID) pairs, which are grouped into
 * per-type ID sets. CommFunction.AsynForeachList then steps through the groups: for each type
 * whose manager is an ObjectDataManagerCloud, a second query on ObjectCloud loads the rows, and
 * each row is turned into a filled BaseObject. The reply under 0x60008 carries a dictionary from
 * type to object list. It is OK whether or not children exist, and DBError if the relation query
 * fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnetix.Cloud.Protocol;
using Selnetix.Cloud.Handler;
using Selnetix.DataStructure;
using Selnetix.Cloud.DBManager;
using Selnetix.DataBase;
using System.Data;
using Selnetix.Cloud.Comm;
using Selnetix.Comm.Helper;
using Selnetix.Comm;
namespace Selnetix.Cloud.Handler.MessageBagProcessor.MBP0000_0001
{
    public class MsgHandler_5008 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                return 0x50008;
            }
        }

        public override string Descript
        {
            get
            {
                return "获取某容器下的某些类型子对象";
            }
        }

        public override void ProcessMessageBag(YKTServiceHandler yktClientHandler, CloudCommunication communicator, CloudMessageBag messageBag, Selnetix.Comm.OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                int rndMsgID = 0x60008;

                operatorLog.Content = string.Format("获取某容器的所有子对象");

                if (!yktClientHandler.HasLogin)
                {
                    return;
                }

                // Expected layout is MessageData[0] = parent identity and MessageData[1] = set of
                // wanted child types; an empty set means no type filter.
                IdentityGUID identity = (IdentityGUID)messageBag.MessageData[0];
                HashSet<ObjectType> set = (HashSet<ObjectType>)messageBag.MessageData[1];

                string queryStr = string.Empty;

                string childTypeIDs = string.Empty;
                // Builds a comma list of enum values, e.g. {3, 7} gives "3,7,", which is trimmed
                // to "3,7" below.
                set.ToList().ForEach(c => 
                {
                    childTypeIDs += string.Format("{0},", (int)c);
                });

                // Only a non-empty list adds the ChildTypeID IN filter; with an empty set the else
                // branch returns every child relation of the parent.
                if (!string.IsNullOrWhiteSpace(childTypeIDs))
                {
                    childTypeIDs = childTypeIDs.Substring(0, childTypeIDs.Length - 1);
                    queryStr = string.Format(@"select 
                        ChildTypeID
                        ,ChildID
                        from RelationCloud 
                        where ParentTypeID = {0} and ParentID = {1} and ChildTypeID in ({2})",
                                    (int)identity.TypeID, identity.ID, childTypeIDs);
                }
                else
                {
                    queryStr = string.Format(@"select 
                        ChildTypeID
                        ,ChildID
                        from RelationCloud 
                        where ParentTypeID = {0} and ParentID = {1}", (int)identity.TypeID, identity.ID);
                }

                // childObjDic is the reply payload, filled from nested query callbacks;
                // childIdentityGuid groups the relation rows' child IDs by type.
                Dictionary<ObjectType, List<BaseObject>> childObjDic = new Dictionary<ObjectType, List<BaseObject>>();
                Dictionary<ObjectType, HashSet<IdentityGUID>> childIdentityGuid
                    = new Dictionary<ObjectType, HashSet<IdentityGUID>>();
                
                DBHandler.Single.DBService.ExcuteSqlQuery(queryStr, (dataTable, exception) =>
                {
                    if (exception == null)
                    {
                        // No relation rows is not an error: the else branch replies OK with the
                        // empty dictionary.
                        if (dataTable != null 
                            && dataTable.Rows != null 
                            && dataTable.Rows.Count > 0)
                        {
                            
                            foreach (DataRow dataRow in dataTable.Rows)
                            {
                                var keyObjType = DBHelper.GetData<ObjectType>(dataRow["ChildTypeID"]);
                                int keyObjID = DBHelper.GetData<int>(dataRow["ChildID"]);

                                // Grouping example: rows (5,10), (5,11) and (7,2) give {5: {10,
                                // 11}, 7: {2}}.
                                if (!childIdentityGuid.ContainsKey(keyObjType))
                                {
                                    childIdentityGuid.Add(keyObjType,
                                        new HashSet<IdentityGUID>() { new IdentityGUID(keyObjType, keyObjID) });
                                }
                                else
                                {
                                    childIdentityGuid[keyObjType].Add(new IdentityGUID(keyObjType, keyObjID));
                                }
                            }

                            // Each branch of this per-item step ends by calling nextAction; the
                            // final callback sends the reply with whatever childObjDic holds at
                            // that point.
                            CommFunction.AsynForeachList(childIdentityGuid.ToList(), (item, nextAction) => 
                            {
                                string queryDetailStr = string.Empty;
                                string tmpIds = string.Empty;
                                // The key type is copied to a local so the nested query and fill
                                // callbacks use this item's type.
                                var tmpItemKeyType = item.Key;

                                item.Value.ToList().ForEach(c => 
                                {
                                    tmpIds += string.Format("{0},", c.ID);
                                });

                                // Every group was created holding one identity, so tmpIds is never
                                // empty here and dropping the last comma leaves at least one ID.
                                tmpIds = tmpIds.Substring(0, tmpIds.Length - 1);
                                BaseObjectManagerCloud currentInstanceManager;
                                // Only types with a registered manager that is an
                                // ObjectDataManagerCloud get a detail query; any other type leaves
                                // queryDetailStr empty, is skipped and does not appear in the
                                // reply.
                                if (BaseObjectManagerCloud.TryGetInstanceManager(item.Key, out currentInstanceManager))
                                {
                                    if (currentInstanceManager is ObjectDataManagerCloud)
                                    {
                                        // item.Value.First().TypeID equals item.Key, because every
                                        // identity in a group was built with that group's key
                                        // type.
                                        queryDetailStr = string.Format(@"select * from ObjectCloud where ID in ({0}) and TypeID = {1}",
                                                            tmpIds, (int)item.Value.First().TypeID);
                                    }
                                    
                                }

                                if(!string.IsNullOrWhiteSpace(queryDetailStr))
                                {
                                    DBHandler.Single.DBService.ExcuteSqlQuery(queryDetailStr, (dataTable2, exception2) =>
                                    {
                                        // When the detail query returns no rows, the type is left
                                        // out of the result and the loop moves on; exception2 is
                                        // not consulted.
                                        if (dataTable2 != null
                                            && dataTable2.Rows != null
                                            && dataTable2.Rows.Count > 0)
                                        {
                                            foreach (DataRow dataRow2 in dataTable2.Rows)
                                            {
                                                // One object is created per detail row for the
                                                // group's type; only rows that FillObject reports as
                                                // OK are added, and failed fills are dropped without
                                                // a message.
                                                BaseObject newObj = BaseObject.Create(tmpItemKeyType);
                                                newObj.FillObject(dataRow2, (isOK, errStr) =>
                                                {
                                                    if (isOK)
                                                    {
                                                        if (!childObjDic.ContainsKey(tmpItemKeyType))
                                                        {
                                                            childObjDic.Add(tmpItemKeyType,
                                                                new List<BaseObject>() { newObj });
                                                        }
                                                        else
                                                        {
                                                            childObjDic[tmpItemKeyType].Add(newObj);
                                                        }
                                                    }
                                                });
                                            }
                                        }
                                        // nextAction runs once, after every row has been handed to
                                        // FillObject.
                                        nextAction();
                                        
                                    }, false);
                                }
                                else
                                {
                                    nextAction();
                                }

                            }, () => 
                            {
                                // A normal finish replies OK with the dictionary as the single
                                // payload item.
                                yktClientHandler.SendRespondMessageBag(communicator,
                                                               rndMsgID,
                                                               CloudResultCode.OK,
                                                               messageBag.Head.OrderID,
                                                               operatorLog,
                                                               new List<object>() { childObjDic });
                            });
                        }
                        else
                        {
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
                        // A relation query exception gives DBError, still sending the dictionary,
                        // which is empty at this point.
                        yktClientHandler.SendRespondMessageBag(communicator,
                                                               rndMsgID,
                                                               CloudResultCode.DBError,
                                                               messageBag.Head.OrderID,
                                                               operatorLog,
                                                               new List<object>() { childObjDic });
                    }
                },false);
            }
        }
    }
}
