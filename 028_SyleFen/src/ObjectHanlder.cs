/*
 * Creates, modifies, deletes and reads objects arranged in a tree of containers, keeping three
 * stores in step: each object's own database record (through its Insert, Update and Delete), rows
 * of the Relation table that link a parent to a child, and the per-type caches held by
 * BaseObjectManager instance managers. Creation runs name check, name-uniqueness check, ID
 * allocation, insert, attach to the container, relation row, then a type-specific finish that can
 * create door children by calling CreateObject again. Deletion runs the other way: fetch from
 * cache, detach from the container, delete the record, delete relation rows, drop the cache entry.
 * Every step is asynchronous, and each next step starts inside the previous step's callback. All
 * methods go through the lazily built shared instance, the database in DBHandler.Single and the
 * shared instance managers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnetix.YKT.DBManager;
using System.Data;
using Selnetix.DataStructure;
using Selnetix.DataBase;
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.Config;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Protocol;

namespace SyleFen
{
    public partial class ObjectHanlder
    {
        /// <summary>
        /// Backing field for Single. It starts null and is set the first time Single is read.
        /// </summary>
        private static ObjectHanlder m_Single;

        /// <summary>
        /// 单例
        /// </summary>
        public static ObjectHanlder Single
        {
            get
            {
                // The instance is built on the first read of Single, and later reads return that
                // same object. No ObjectHanlder exists before the first read.
                if (m_Single == null)
                {
                    m_Single = new ObjectHanlder();
                }

                return m_Single;
            }
        }

        /// <summary>
        /// 添加容器关系
        /// </summary>
        /// <param name="parentGuid"></param>
        /// <param name="childGuid"></param>
        /// <param name="resultAction"></param>
        public void AddRelation(IdentityGUID parentGuid, IdentityGUID childGuid, Action<bool> resultAction)
        {
            // Writes one Relation row that links parent to child. The row stores the type number,
            // ID and ServiceID of each side, and the SQL text is chosen by
            // DBHandler.Single.CurrentDBType. Values are formatted straight into the statement,
            // and each TypeID is cast to int so the enum goes in as its number. resultAction, if
            // given, gets true when the statement runs without an exception and false otherwise,
            // and a failure is also logged.
            string sql = string.Empty;
            // A negative parent type number means there is no container to link to. No row is
            // written, and success is reported at once without touching the database.
            if (parentGuid.TypeID < 0)
            {
                if (resultAction != null)
                {
                    resultAction(true);
                }

                return;
            }

            switch (DBHandler.Single.CurrentDBType)
            {
                // The SqlServer branch skips the insert when an identical parent/child row already
                // exists, so repeated calls leave one row. The MySql and Access branches have no
                // such guard, and a repeated call there adds a duplicate row.
                case DataBaseType.SqlServer:
                    sql = string.Format(@"
                        if not exists (select 1 from Relation where ParentTypeID={0} and ParentID={1} and ChildTypeID={3} and ChildID={4})
                        begin
                        INSERT INTO [Relation]
                        ([ParentTypeID]
                        ,[ParentID]
                        ,[ParentServiceID]
                        ,[ChildTypeID]
                        ,[ChildID]
                        ,[ChildServiceID])
                        VALUES
                        ({0}
                        ,{1}
                        ,{2}
                        ,{3}
                        ,{4}
                        ,{5})
                        end", (int)parentGuid.TypeID, parentGuid.ID, parentGuid.ServiceID, (int)childGuid.TypeID, childGuid.ID, childGuid.ServiceID);
                    break;

                // MySQL quotes identifiers with backticks instead of square brackets. Placeholders
                // 0 to 5 keep the same meaning as in the SqlServer branch: parent type, ID and
                // service, then child type, ID and service.
                case DataBaseType.MySql:
                    sql = string.Format(@"
                        INSERT INTO `Relation`
                        (`ParentTypeID`
                        ,`ParentID`
                        ,`ParentServiceID`
                        ,`ChildTypeID`
                        ,`ChildID`
                        ,`ChildServiceID`)
                        VALUES
                        ({0}
                        ,{1}
                        ,{2}
                        ,{3}
                        ,{4}
                        ,{5})", (int)parentGuid.TypeID, parentGuid.ID, parentGuid.ServiceID, (int)childGuid.TypeID, childGuid.ID, childGuid.ServiceID);
                    break;
                // Access takes the same bracketed syntax as SqlServer but without the
                // if-not-exists wrapper.
                case DataBaseType.Access:
                    sql = string.Format(@"
                        INSERT INTO [Relation]
                        ([ParentTypeID]
                        ,[ParentID]
                        ,[ParentServiceID]
                        ,[ChildTypeID]
                        ,[ChildID]
                        ,[ChildServiceID])
                        VALUES
                        ({0}
                        ,{1}
                        ,{2}
                        ,{3}
                        ,{4}
                        ,{5})", (int)parentGuid.TypeID, parentGuid.ID, parentGuid.ServiceID, (int)childGuid.TypeID, childGuid.ID, childGuid.ServiceID);
                    break;
               default:
                    break;
            }

            // The callback receives an error code and an exception, and only the exception decides
            // the result. A null exception counts as success whatever the code holds.
            DBHandler.Single.DBService.ExcuteSqlNonQuery(sql, (erc, exception) =>
            {
                if (exception == null)
                {
                    if (resultAction != null)
                    {
                        resultAction(true);
                    }
                }
                else
                {
                    Log.WriteLog(string.Format("添加容器关系出错, 原因: {0}", exception.Message), LogLevel.Error); 
                    if (resultAction != null)
                    {
                        resultAction(false);
                    }
                }
            });
        }

        /// <summary>
        /// 移除容器关系
        /// </summary>
        /// <param name="childGuid"></param>
        /// <param name="resultAction"></param>
        public void RemoveRelation(IdentityGUID childGuid, Action<bool> resultAction)
        {
            // Deletes every Relation row where the given identity appears on either side, as
            // parent or as child, matching type, ID and ServiceID together. This removes the
            // object's link to its own container and also any links to objects it contains, which
            // is why DeleteObject calls this overload. A negative type number skips the database
            // and reports true.
            if (childGuid.TypeID < 0)
            {
                if (resultAction != null)
                {
                    resultAction(true);
                }

                return;
            }

            // Placeholders 0 to 2 are each used twice, once against the parent columns and once
            // against the child columns, and the two groups are joined by OR. For example,
            // identity type 7, ID 12, service 0 removes rows whose parent is (7,12,0) and rows
            // whose child is (7,12,0).
            string sql = string.Format(@"DELETE FROM Relation
      WHERE (ParentTypeID = {0} and ParentID = {1} and ParentServiceID={2})
      or (ChildTypeID = {0} and ChildID = {1} and ChildServiceID={2})"
                , (int)childGuid.TypeID, childGuid.ID, childGuid.ServiceID);

            // True means only that the statement ran without an exception. A delete that matched
            // zero rows still reports true.
            DBHandler.Single.DBService.ExcuteSqlNonQuery(sql, (erc, exception) =>
            {
                if (exception == null)
                {
                    if (resultAction != null)
                    {
                        resultAction(true);
                    }
                }
                else
                {
                    Log.WriteLog(string.Format("移除容器关系出错, 原因: {0}", exception.Message), LogLevel.Error);
                    if (resultAction != null)
                    {
                        resultAction(false);
                    }
                }
            });
        }

        /// <summary>
        /// 移除容器关系
        /// </summary>
        /// <param name="parentGuid"></param>
        /// <param name="childGuid"></param>
        /// <param name="resultAction"></param>
        public void RemoveRelation(IdentityGUID parentGuid, IdentityGUID childGuid, Action<bool> resultAction)
        {
            // Deletes only the single link between this parent and this child, so any other links
            // of either object stay in place. If either identity has a negative type number,
            // nothing is deleted and true is reported.
            if (childGuid.TypeID < 0 || parentGuid.TypeID < 0)
            {
                if (resultAction != null)
                {
                    resultAction(true);
                }

                return;
            }

            // The parent group and the child group are joined with AND, so a row is deleted only
            // when all six columns match.
            string sql = string.Format(@"
            DELETE FROM Relation
            WHERE (ParentTypeID = {0} 
            and ParentID = {1}
            and ParentServiceID = {2})
            and (ChildTypeID = {3} 
            and ChildID = {4}
            and ChildServiceID = {5})", (int)parentGuid.TypeID, parentGuid.ID, parentGuid.ServiceID, (int)childGuid.TypeID, childGuid.ID, childGuid.ServiceID);

            DBHandler.Single.DBService.ExcuteSqlNonQuery(sql, (erc, exception) =>
            {
                if (exception == null)
                {
                    if (resultAction != null)
                    {
                        resultAction(true);
                    }
                }
                else
                {
                    Log.WriteLog(string.Format("移除容器关系出错, 原因: {0}", exception.Message), LogLevel.Error);
                    if (resultAction != null)
                    {
                        resultAction(false);
                    }
                }
            });
        }

        /// <summary>
        /// 向容器(可能为空)添加子对象
        /// </summary>
        /// <param name="parentGuid"></param>
        /// <param name="childObject"></param>
        public void AddChildIdentity(IdentityGUID parentGuid, BaseObject childObject, Action<bool, BaseObject> resultAction)
        {
            // Attaches childObject to the container named by parentGuid. First the child's
            // identity goes into the container's Childs and the child's Parent is set. Then the
            // container is written with Update and re-cached, and after that the child is written
            // and re-cached. resultAction is called without a null check, so callers must pass
            // one. On full success it gets true with a SaveDataAsEntity copy of the container, and
            // otherwise false with null.
            BaseObjectManager instanceManager;
            // 设置容器中的子项为当前子对象信息
            if (BaseObject.IsSubclassOf(parentGuid.TypeID, ObjectType.Container) && BaseObjectManager.TryGetInstanceManager(parentGuid.TypeID, out instanceManager))
            {
                // The container is fetched through the instance manager of the container's type.
                // That same manager object later receives the child's cache entry, keyed by the
                // child's own type and ID.
                instanceManager.TryGetCacheItem<ObjectType, int, BaseObject>(parentGuid.TypeID, parentGuid.ID, (result, getParentObj) =>
                {
                    if (result && getParentObj != null)
                    {
                        (getParentObj as Container).Childs.Add(childObject.Identity);
                        // Both sides of the link are set in memory before either Update runs, so
                        // both later writes see the link.
                        childObject.Parent = getParentObj.Identity;

                        // The container is written first. If its Update fails, the child is not
                        // written and false is reported. The Childs entry and the child's Parent
                        // set above are not undone.
                        getParentObj.Update((updateResult, errorStr) =>
                        {
                            if (updateResult)
                            {
                                var tmpContainer = getParentObj.SaveDataAsEntity();
                                // The cache receives a fresh SaveDataAsEntity copy of the
                                // container rather than the instance edited above, and the last
                                // argument is passed as true.
                                instanceManager.UpdateCacheItem<ObjectType, int, BaseObject>(parentGuid.TypeID, parentGuid.ID, tmpContainer, true); 

                                // The child is written only after the container write succeeded.
                                // If this second Update fails, the container's new Childs entry is
                                // already stored and cached, and false with null is still
                                // reported.
                                childObject.Update((updateResult2, errorStr2) =>
                                {
                                    if (updateResult2)
                                    {
                                        var newBaseEntity = childObject.SaveDataAsEntity();
                                        instanceManager.UpdateCacheItem<ObjectType, int, BaseObject>(childObject.Identity.TypeID, childObject.Identity.ID, newBaseEntity, true);
                                        // On success the caller gets the container copy, not the
                                        // child.
                                        resultAction(updateResult2, tmpContainer);
                                    }
                                    else
                                    {
                                        resultAction(updateResult2, null);
                                    }
                                });
                            }
                            else
                            {
                                resultAction(updateResult, null);
                            }
                        });
                    }
                    else
                    {
                        resultAction(false, null);
                    }
                });

                return;
            }

            // Reached when the parent type is not a Container subtype or has no instance manager.
            // Nothing is changed, and false is reported straight away.
            resultAction(false, null);
        }

        /// <summary>
        /// 从父容器中移除子对象
        /// </summary>
        /// <param name="removeObj">被移除对象</param>
        /// <param name="resultAction"></param>
        public void RemoveChildIdentity(BaseObject removeObj, Action<bool, BaseObject> resultAction)
        {
            // Detaches removeObj from its parent container. The object's identity is taken out of
            // the cached container's Childs set, the container is written with Update and then
            // re-cached as a copy. An object already missing from Childs counts as success with no
            // write. A null object, one whose Parent is IdentityGUID.Empty, a parent that is not a
            // Container, and a parent that cannot be fetched all report false. removeObj's own
            // Parent field is left unchanged here.
            if (removeObj != null && removeObj.Parent != IdentityGUID.Empty)
            {
                BaseObjectManager instanceManager;
                var parentGuid = removeObj.Parent;
                
                // 设置容器中的子项为当前子对象信息
                if (BaseObject.IsSubclassOf(parentGuid.TypeID, ObjectType.Container) && BaseObjectManager.TryGetInstanceManager(parentGuid.TypeID, out instanceManager))
                {
                    instanceManager.TryGetCacheItem<ObjectType, int, BaseObject>(parentGuid.TypeID, parentGuid.ID, (result, getObj) =>
                    {
                        if (result && getObj != null)
                        {
                            // Childs is read from the container returned by the lookup, and Remove
                            // below edits that set before Update writes it.
                            var hashSet = (getObj as Container).Childs;
                            // A null set or a missing entry means the link is already gone. That
                            // case goes to the else branch and reports true with the original
                            // object.
                            if (hashSet != null && hashSet.Contains(removeObj.Identity))
                            {
                                hashSet.Remove(removeObj.Identity);
                                getObj.Update((updateResult, errorMsg) =>
                                {
                                    if (!updateResult)
                                    {
                                        Log.WriteLog(string.Format("删除对象时 清除父容器中的子对象失败 原因：{0}", errorMsg), LogLevel.Error);
                                        // On a failed write the entry has already been removed
                                        // from the set, and the caller gets false with the
                                        // unchanged removeObj.
                                        resultAction(updateResult, removeObj);
                                    }
                                    else
                                    {
                                        var newObj = getObj.SaveDataAsEntity();
                                        instanceManager.UpdateCacheItem<ObjectType, int, BaseObject>(parentGuid.TypeID, parentGuid.ID,
                                            newObj, true);
                                        // On success the caller gets a SaveDataAsEntity copy of
                                        // the removed object instead of the instance it passed in.
                                        var newRemoveObj = removeObj.SaveDataAsEntity();
                                        resultAction(updateResult, newRemoveObj);
                                    }
                                });
                            }
                            else
                            {
                                resultAction(true, removeObj);
                            }
                        }
                        else
                        {
                            Log.WriteLog(string.Format("删除对象时 清除父容器中的子对象失败 原因：未获取到父对象"), LogLevel.Error);
                            resultAction(false, removeObj);
                        }
                    });
                    return;
                }
            }

            // Covers a null object, an object without a parent, and a parent whose type is not a
            // Container or has no instance manager.
            resultAction(false, removeObj);
        }

        /// <summary>
        /// 检查能否创建对象
        /// </summary>
        /// <param name="baseObject"></param>
        /// <param name="resultAction"></param>
        void CheckCreateObj(BaseObject baseObject, Action<YKTResultCode> resultAction)
        {
            // Name uniqueness is enforced only for Area types, and only against the
            // Area type and its child entity types. Every other type goes straight to OK.
            if (BaseObject.IsSubclassOf(baseObject.ObjectType, ObjectType.Area))
            {
                // The IN list below holds the type numbers to search. The query then counts
                // ObjectInfo rows of those types that carry the same name.
                var childTypeStr = string.Empty;
                HashSet<ObjectType> childList = null;
                // Builds a comma-separated list of type numbers for the IN clause. Child types 3
                // and 5 give "3,5". If no child list is registered, the Area type number
                // alone is used.
                if (BaseObject.TryGetChildEntityID(ObjectType.Area, out childList))
                {
                    foreach (var item in childList)
                    {
                        if (!string.IsNullOrEmpty(childTypeStr))
                        {
                            childTypeStr += ",";
                        }

                        childTypeStr += ((int)item).ToString();
                    }
                }
                else
                {
                    childTypeStr = ((int)(ObjectType.Area)).ToString();
                }
                // Single quotes are doubled so the name stays inside the quoted SQL literal, for
                // example a'b becomes a''b. A null name is searched as the empty string.
                var safeName = (baseObject.Name ?? string.Empty).Replace("'", "''");
                // MySQL by default also treats backslash as an escape character inside string
                // literals, so each backslash is doubled: a\b becomes a\\b. Other database types
                // keep backslashes as written.
                if (DBHandler.Single.CurrentDBType == DataBaseType.MySql)
                {
                    safeName = safeName.Replace("\\", "\\\\");
                }
                var sql = string.Format("select count(*) from ObjectInfo where TypeID in ({0}) and Name = '{1}'", childTypeStr, safeName);
                DBHandler.Single.DBService.ExcuteSqlQuery(sql,
                (table, seleceExc) =>
                {
                    if (seleceExc == null)
                    {
                        var tmpCount = 0;
                        // Any result other than exactly one row leaves the count at 0, and the
                        // check then reports OK.
                        if (table != null && table.Rows.Count == 1)
                        {
                            tmpCount = DBHelper.GetData<int>(table.Rows[0][0]);
                        }

                        // At least one row with this name gives DATADOUBLE, and none gives OK. A
                        // query exception gives DBError instead.
                        resultAction(tmpCount > 0 ? YKTResultCode.DATADOUBLE : YKTResultCode.OK);
                    }
                    else
                    {
                        resultAction(YKTResultCode.DBError);
                    }
                });
            }
            else
            {
                resultAction(YKTResultCode.OK);
            }
        }  
 
        /// <summary>
        /// 删除对象
        /// </summary>
        /// <param name="baseObj"></param>
        internal void DeleteObject(BaseObject baseObj, Action<YKTResultCode, BaseObject> resultAction, int messageID)
        {
            // The order is: delete the record, then the relation rows, then the cache. If relation
            // removal fails, the record is already gone but the cache entry remains, and DBError
            // is returned.
            baseObj.Delete((rlt, errMsg) =>
            {
                // baseObj.Delete reports through this callback. A false result stops the chain
                // with DBError and null, leaving relations and cache untouched.
                if (rlt)
                {
                    // 从数据库和服务器中删除对象与容器的关系, 方便以后加载数据
                    var identityGuid = baseObj.Identity;

                    // The single-identity overload removes the links where this object is either
                    // parent or child, so both its link to its container and its links to its
                    // contents are cleared.
                    RemoveRelation(identityGuid, (deleteResult) =>
                    {
                        if (!deleteResult)
                        {
                            Log.WriteLog(string.Format("删除对象(类型: {0}; id: {1})数据库中的容器关系失败", identityGuid.TypeID, identityGuid.ID), LogLevel.Error);
                            resultAction(YKTResultCode.DBError, null);
                        }
                        else
                        {
                            BaseObjectManager instanceManager;
                            // Without an instance manager the cache step is skipped, but OK is
                            // still reported because the record and relation rows are already
                            // gone.
                            if (BaseObjectManager.TryGetInstanceManager(baseObj.ObjectType, out instanceManager))
                            {
                                // Two DeleteCacheItem overloads are called in turn: one keyed by
                                // type and ID alone, and one that is also given the object.
                                instanceManager.DeleteCacheItem<ObjectType, int>(baseObj.ObjectType, baseObj.ID);
                                instanceManager.DeleteCacheItem<ObjectType, int, BaseObject>(baseObj.ObjectType, baseObj.ID, baseObj);
                            }

                            // The caller receives the same instance that was deleted, not a
                            // SaveDataAsEntity copy.
                            resultAction(YKTResultCode.OK, baseObj);
                        }
                    });
                }
                else
                {
                    resultAction(YKTResultCode.DBError, null);
                }
            });
        }

        /// <summary>
        /// 删除对象
        /// </summary>
        /// <param name="identityGuid"></param>
        internal void DeleteObject(Operator opt, IdentityGUID identityGuid, Action<YKTResultCode, BaseObject> resultAction, int messageID)
        {
            // Deletes by identity. It fetches the object through its type's instance manager,
            // detaches it from its parent with RemoveChildIdentity, and then passes it to the
            // other DeleteObject overload, which removes the record, the relation rows and the
            // cache entry. messageID is passed through to that overload.
            BaseObjectManager instanceManager;
            if (BaseObjectManager.TryGetInstanceManager(identityGuid.TypeID, out instanceManager))
            {
                // 获取对象
                instanceManager.TryGetCacheItem<ObjectType, int, BaseObject>(identityGuid.TypeID, identityGuid.ID, (result, deleteObj) =>
                {
                    // A failed lookup is treated as already deleted. OK is reported together with
                    // whatever the lookup returned, and nothing is removed.
                    if (result)
                    {
                        // 向上级容器中删除该对象
                        this.RemoveChildIdentity(deleteObj, (removeResult, newObj) =>
                        {
                            if (removeResult)
                            {
                                // 删除对象
                                this.DeleteObject(deleteObj, resultAction, messageID);
                            }
                            else
                            {
                                resultAction(YKTResultCode.RemoveChildIdentity, null);
                            }
                        });
                    }
                    else
                    {
                        resultAction(YKTResultCode.OK, deleteObj);
                    }
                });
            }
            else
            {
                // An unknown type gives ServiceError. The callback runs before the error is
                // logged.
                resultAction(YKTResultCode.ServiceError, null);
                Log.WriteLog(string.Format("删除对象(类型: {0}; id: {1})失败, 原因: 没找到对象实例管理器", identityGuid.TypeID, identityGuid.ID), LogLevel.Error); 
            }
        }

        /// <summary>
        /// 设置对象
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="resultAction"></param>
        internal void ModifyObject(BaseObject obj, Action<YKTResultCode, BaseObject, BaseObject> resultAction, byte[] entityData = null)
        {
            // Stores obj as the new state of an existing object. The object must be found through
            // its type's instance manager first. obj is then written with Update and put into the
            // cache. The caller receives a SaveDataAsEntity copy of the new state plus the object
            // the lookup returned before the change. Every call to resultAction is guarded, so
            // null is allowed here. An empty or null name is rejected with NameIsNull before any
            // lookup or write.
            if (string.IsNullOrEmpty(obj.Name))
            {
                Log.WriteLog(string.Format("设置对象(类型: {0}; id: {1})失败, 原因: 对象名称为空", obj.TypeID, obj.ID), LogLevel.Error);

                if (resultAction != null)
                {
                    resultAction(YKTResultCode.NameIsNull, null, null);
                }

                return;
            }

            BaseObjectManager instanceManager;
            if (BaseObjectManager.TryGetInstanceManager(obj.ObjectType, out instanceManager))
            {
                // The lookup only confirms that the object exists and captures its previous state
                // for the caller. What gets written is obj itself, not oldObject.
                instanceManager.TryGetCacheItem<ObjectType, int, BaseObject>(obj.ObjectType, obj.ID, (result, oldObject) =>
                {
                    if (result)
                    {
                        // objCopy refers to the same instance as obj, because BaseObject is a
                        // class. No copy is made until SaveDataAsEntity below.
                        var objCopy = obj;

                        // 设置数据库中的记录
                        objCopy.Update((result2, errMsg2) =>
                        {
                            if (result2)
                            {
                                // 设置缓存
                                instanceManager.UpdateCacheItem<ObjectType, int, BaseObject>(obj.ObjectType, obj.ID, objCopy, true);

                                if (resultAction != null)
                                {
                                    var newObj = objCopy.SaveDataAsEntity();
                                    resultAction(YKTResultCode.OK, newObj, oldObject);
                                }
                            }
                            else
                            {
                                Log.WriteLog(string.Format("设置对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: {3}", obj.TypeID, objCopy.ID, objCopy.Name, errMsg2), LogLevel.Error);

                                if (resultAction != null)
                                {
                                    // A failed write returns DBError with both objects null, and
                                    // the cache step above was not reached.
                                    resultAction(YKTResultCode.DBError, null, null);
                                }
                            }
                        });
                    }
                    else
                    {
                        Log.WriteLog(string.Format("设置对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: 对象不存在", obj.TypeID, obj.ID, obj.Name), LogLevel.Error);
                        if (resultAction != null)
                        {
                            // A failed lookup gives ObjectNotFound, and obj is not written.
                            resultAction(YKTResultCode.ObjectNotFound, null, null);
                        }
                    }
                });
            }
            else
            {
                Log.WriteLog(string.Format("设置对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: 没找到对象管理器", obj.TypeID, obj.ID, obj.Name), LogLevel.Error);
                if (resultAction != null)
                {
                    resultAction(YKTResultCode.ServiceError, null, null);
                }
            }
        }

        /// <summary>
        /// 创建对象
        /// </summary>
        /// <param name="containerIdentity"></param>
        /// <param name="baseObject"></param>
        /// <param name="resultAction"> 返回了GUID</param>
        internal void CreateObject(IdentityGUID containerIdentity, BaseObject baseObject, Action<YKTResultCode, BaseObject> resultAction)
        {
            // Creates an object under containerIdentity through a chain of callbacks in which each
            // step runs only if the previous one succeeded: name check, CheckCreateObj, instance
            // manager lookup, a new ID from ObjectIDManager, database Insert, AddChildIdentity
            // into the container, AddRelation, and a type-specific finish that caches the object
            // and reports OK with a SaveDataAsEntity copy. Door controllers also get one Door
            // child for each entry that DeviceServerManager builds, each made by calling this
            // method again. A failure after Insert deletes the record with Delete(null) and
            // reports DBError.
            if (string.IsNullOrEmpty(baseObject.Name))
            {
                Log.WriteLog(string.Format("创建对象(类型: {0}; id: {1})失败, 原因: 对象名称为空", baseObject.TypeID, baseObject.ID), LogLevel.Error);

                if (resultAction != null)
                {
                    resultAction(YKTResultCode.NameIsNull, null);
                }

                return;
            }

            // 先检查对象是否能创建
            CheckCreateObj(baseObject, (checkResultCode) =>
            {
                if (checkResultCode.IsOK())
                {
                    BaseObjectManager instanceManager;
                    if (BaseObjectManager.TryGetInstanceManager(baseObject.ObjectType, out instanceManager))
                    {
                        int id;
                        // The new ID is assigned here, before Insert, and replaces any ID the
                        // caller had set. Log lines after this point show the new ID.
                        if (ObjectIDManager.Single.TryGetObjectID(baseObject.ObjectType, out id))
                        {
                            baseObject.ID = id;

                            // 将对象加入到数据库
                            baseObject.Insert((rlt, errMsg) =>
                            {
                                if (rlt)
                                {
                                    // 将对象添加到容器中
                                    this.AddChildIdentity(containerIdentity, baseObject, (addChildResult, parentObj) =>
                                    {                                       
                                        if (addChildResult)
                                        {
                                            // 将容器关系加入数据库
                                            this.AddRelation(containerIdentity, new IdentityGUID(baseObject.ObjectType, baseObject.ID, 0), (addResult) =>
                                                {
                                                    if (addResult)
                                                    {
                                                        // The copy returned to the caller is taken now,
                                                        // before any door children exist.
                                                        BaseObject newObj = baseObject.SaveDataAsEntity();
                                                        if (BaseObject.IsSubclassOf(baseObject.ObjectType,ObjectType.MJNetDevice))
                                                        {
                                                            HashSet<IdentityGUID> identityList = new HashSet<IdentityGUID>();
                                                            List<BaseObject> doorObjList = new List<BaseObject>();
                                                            var tmpMj = baseObject as MJNetDevice;
                                                            // DeviceServerManager supplies the Door objects.
                                                            // Each one is created through this same method with
                                                            // the device as its container, so every door gets
                                                            // its own ID, record, container link and Relation
                                                            // row.
                                                            var doorList = DeviceServerManager.Single.CreateDoorList(tmpMj);
                                                            // Each door's callback calls nextAction once that
                                                            // door's CreateObject has finished. The second
                                                            // lambda is the completion action that publishes the
                                                            // device after the door list is done.
                                                            CommFunction.AsynForeachList(doorList, (doorItem, nextAction) =>
                                                             {
                                                                 this.CreateObject(tmpMj.Identity, doorItem,
                                                                     (resultCode, newObject) =>
                                                                     {
                                                                         // The door callback runs on failure too, with a null
                                                                         // newObject. In that case the door is skipped and
                                                                         // the next one is created.
                                                                         if (newObject != null)
                                                                         {
                                                                             doorObjList.Add(newObject);
                                                                             identityList.Add(newObject.Identity);
                                                                             instanceManager.AddCacheItem<ObjectType, int, BaseObject>(
                                                                                 newObject.ObjectType, newObject.ID, newObject);
                                                                         }
                                                                         nextAction();        
                                                                     });
                                                            }, () =>
                                                            {
                                                                // Childs is replaced by the identities of the doors
                                                                // that were created. A failed door is simply absent,
                                                                // so with three doors and one failure the set holds
                                                                // two.
                                                                tmpMj.Childs = identityList;
                                                                // The device is cached as the edited instance tmpMj,
                                                                // with its new Childs, while the caller receives the
                                                                // earlier newObj copy.
                                                                instanceManager.AddCacheItem<ObjectType, int, MJNetDevice>(tmpMj.ObjectType, tmpMj.ID, tmpMj);
                                                                if (resultAction != null)
                                                                {
                                                                    resultAction(YKTResultCode.OK,
                                                                 newObj);
                                                                }
                                                            });

                                                        }
                                                        else if (BaseObject.IsSubclassOf(baseObject.ObjectType,ObjectType.MJSerialPortDevice))
                                                        {
                                                            HashSet<IdentityGUID> identityList = new HashSet<IdentityGUID>();
                                                            List<BaseObject> doorObjList = new List<BaseObject>();
                                                            var tmpMj = baseObject as MJSerialPortDevice; 
                                                            var doorList = DeviceServerManager.Single.CreateDoorList(tmpMj);
                                                            // Unlike the network-device branch, this branch
                                                            // registers the serial device with
                                                            // DeviceServerManager.AddDevice before its doors are
                                                            // created.
                                                            DeviceServerManager.Single.AddDevice(tmpMj);
                                                            CommFunction.AsynForeachList(doorList, (doorItem, nextAction) =>
                                                            {
                                                                this.CreateObject(tmpMj.Identity, doorItem,
                                                                    (resultCode, newObject) =>
                                                                    {
                                                                        if (newObject != null)
                                                                        {
                                                                            doorObjList.Add(newObject);
                                                                            identityList.Add(newObject.Identity);
                                                                            instanceManager.AddCacheItem<ObjectType, int, BaseObject>(
                                                                                newObject.ObjectType, newObject.ID, newObject);
                                                                        }
                                                                        nextAction();
                                                                    });
                                                            }, () =>
                                                            {
                                                                // As in the network branch, Childs holds only the
                                                                // doors whose creation returned an object.
                                                                tmpMj.Childs = identityList;
                                                                instanceManager.AddCacheItem<ObjectType, int, MJSerialPortDevice>(tmpMj.ObjectType, tmpMj.ID, tmpMj);
                                                                if (resultAction != null)
                                                                {
                                                                    resultAction(YKTResultCode.OK,
                                                                 newObj);
                                                                }
                                                            });
                                                        }
                                                        else if (BaseObject.IsSubclassOf(baseObject.ObjectType, ObjectType.Video))
                                                        {
                                                            var tmpMj = baseObject as Video;
                                                            // Cameras are registered with IPCameraManager before
                                                            // being cached, and no child objects are created for
                                                            // them.
                                                            IPCameraManager.Single.AddDevice(tmpMj);
                                                            instanceManager.AddCacheItem<ObjectType, int, BaseObject>(
                                                                            newObj.ObjectType, newObj.ID, newObj);
                                                            if (resultAction != null)
                                                            {
                                                                resultAction(YKTResultCode.OK,
                                                                newObj);
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // Any other type is cached as the newObj copy and
                                                            // reported OK straight away.
                                                            instanceManager.AddCacheItem<ObjectType, int, BaseObject>(
                                                                newObj.ObjectType, newObj.ID, newObj);
                                                            if (resultAction != null)
                                                            {
                                                                resultAction(YKTResultCode.OK,
                                                                newObj);
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // 回滚数据库和缓存
                                                        baseObject.Delete(null);

                                                        // AddRelation failed. The inserted record has been
                                                        // given a Delete with a null callback, and this log
                                                        // line and DBError follow without waiting for that
                                                        // delete.
                                                        Log.WriteLog(string.Format("创建对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: 添加容器关系数据库失败", baseObject.TypeID, baseObject.ID, baseObject.Name), LogLevel.Error);
                                                        if (resultAction != null)
                                                        {
                                                            resultAction(YKTResultCode.DBError, null);
                                                        }
                                                    }
                                                });
                                        }
                                        else
                                        {
                                            // 将数据从数据中删除
                                            baseObject.Delete(null);

                                            // AddChildIdentity failed, so the record inserted
                                            // above is deleted again, with no callback, before
                                            // DBError is reported.
                                            Log.WriteLog(string.Format("创建对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: 添加子对象失败", baseObject.TypeID, baseObject.ID, baseObject.Name), LogLevel.Error);
                                            if (resultAction != null)
                                            {
                                                resultAction(YKTResultCode.DBError, null);
                                            }
                                        }
                                    });                        
                                }
                                else
                                {
                                    // Insert failed, so no record, link or cache entry was
                                    // written. The ID allocated above has already been set on
                                    // baseObject.
                                    Log.WriteLog(string.Format("创建对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: {3}", baseObject.TypeID, baseObject.ID, baseObject.Name, errMsg), LogLevel.Error);
                                    if (resultAction != null)
                                    {
                                        resultAction(YKTResultCode.DBError, null);
                                    }
                                }
                            });                     
                        }
                        else
                        {
                            // No ID could be allocated, so nothing has been written.
                            Log.WriteLog(string.Format("创建对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: 无法为对象分配id", baseObject.TypeID, baseObject.ID, baseObject.Name), LogLevel.Error);

                            if (resultAction != null)
                            {
                                resultAction(YKTResultCode.ServiceError, null);
                            }
                        }
                    }
                    else
                    {
                        // The type has no instance manager, so the chain stops before an ID is
                        // taken.
                        Log.WriteLog(string.Format("创建对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: 没找到对象实例管理器", baseObject.TypeID, baseObject.ID, baseObject.Name), LogLevel.Error);

                        if (resultAction != null)
                        {
                            resultAction(YKTResultCode.ServiceError, null);
                        }
                    }
                }
                else
                {
                    // A failed uniqueness check passes its own code straight to the caller:
                    // DATADOUBLE for a duplicate name or DBError for a failed query.
                    Log.WriteLog(string.Format("创建对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: {3}", baseObject.TypeID, baseObject.ID,
                            baseObject.Name, checkResultCode), LogLevel.Error);

                    if (resultAction != null)
                    {
                        resultAction(checkResultCode, null);
                    }
                }
            });            
        }

        /// <summary>
        /// 创建对象V2版本,前置机使用 加门名
        /// </summary>
        /// <param name="containerIdentity"></param>
        /// <param name="baseObject"></param>
        /// <param name="resultAction"> 返回了GUID</param>
        internal void CreateObjectV2(IdentityGUID containerIdentity, BaseObject baseObject, List<DoorInfo> doorInfo, Action<YKTResultCode, BaseObject> resultAction)
        {
            // Follows the same sequence as CreateObject with one difference: a network door
            // controller's doors come from the local CreateDoorList, which names them from
            // doorInfo by port number. Serial devices still take their doors from
            // DeviceServerManager, and other types do not use doorInfo. The doors themselves are
            // created through CreateObject, not through this method.
            if (string.IsNullOrEmpty(baseObject.Name))
            {
                Log.WriteLog(string.Format("创建对象(类型: {0}; id: {1})失败, 原因: 对象名称为空", baseObject.TypeID, baseObject.ID), LogLevel.Error);

                if (resultAction != null)
                {
                    resultAction(YKTResultCode.NameIsNull, null);
                }

                return;
            }

            // 先检查对象是否能创建
            CheckCreateObj(baseObject, (checkResultCode) =>
            {
                if (checkResultCode.IsOK())
                {
                    BaseObjectManager instanceManager;
                    if (BaseObjectManager.TryGetInstanceManager(baseObject.ObjectType, out instanceManager))
                    {
                        int id;
                        if (ObjectIDManager.Single.TryGetObjectID(baseObject.ObjectType, out id))
                        {
                            baseObject.ID = id;

                            // 将对象加入到数据库
                            baseObject.Insert((rlt, errMsg) =>
                            {
                                if (rlt)
                                {
                                    // 将对象添加到容器中
                                    this.AddChildIdentity(containerIdentity, baseObject, (addChildResult, parentObj) =>
                                    {
                                        if (addChildResult)
                                        {
                                            // 将容器关系加入数据库
                                            this.AddRelation(containerIdentity, new IdentityGUID(baseObject.ObjectType, baseObject.ID, 0), (addResult) =>
                                            {
                                                if (addResult)
                                                {
                                                    BaseObject newObj = baseObject.SaveDataAsEntity();
                                                    if (BaseObject.IsSubclassOf(baseObject.ObjectType, ObjectType.MJNetDevice))
                                                    {
                                                        HashSet<IdentityGUID> identityList = new HashSet<IdentityGUID>();
                                                        List<BaseObject> doorObjList = new List<BaseObject>();
                                                        var tmpMj = baseObject as MJNetDevice;
                                                        // Door names and port tags come from doorInfo. An
                                                        // empty doorInfo gives an empty door list.
                                                        var doorList = this.CreateDoorList(tmpMj, doorInfo);
                                                        CommFunction.AsynForeachList(doorList, (doorItem, nextAction) =>
                                                        {
                                                            this.CreateObject(tmpMj.Identity, doorItem,
                                                                (resultCode, newObject) =>
                                                                {
                                                                    if (newObject != null)
                                                                    {
                                                                        doorObjList.Add(newObject);
                                                                        identityList.Add(newObject.Identity);
                                                                        instanceManager.AddCacheItem<ObjectType, int, BaseObject>(
                                                                            newObject.ObjectType, newObject.ID, newObject);
                                                                    }
                                                                    nextAction();
                                                                });
                                                        }, () =>
                                                        {
                                                            // Childs becomes the set of doors actually created,
                                                            // and any door whose creation failed is left out.
                                                            tmpMj.Childs = identityList;
                                                            instanceManager.AddCacheItem<ObjectType, int, MJNetDevice>(tmpMj.ObjectType, tmpMj.ID, tmpMj);
                                                            if (resultAction != null)
                                                            {
                                                                resultAction(YKTResultCode.OK,
                                                             newObj);
                                                            }
                                                        });

                                                    }
                                                    else if (BaseObject.IsSubclassOf(baseObject.ObjectType, ObjectType.MJSerialPortDevice))
                                                    {
                                                        HashSet<IdentityGUID> identityList = new HashSet<IdentityGUID>();
                                                        List<BaseObject> doorObjList = new List<BaseObject>();
                                                        var tmpMj = baseObject as MJSerialPortDevice;
                                                        // This branch does not read doorInfo. Its doors come
                                                        // from DeviceServerManager exactly as in
                                                        // CreateObject.
                                                        var doorList = DeviceServerManager.Single.CreateDoorList(tmpMj);
                                                        DeviceServerManager.Single.AddDevice(tmpMj);
                                                        CommFunction.AsynForeachList(doorList, (doorItem, nextAction) =>
                                                        {
                                                            this.CreateObject(tmpMj.Identity, doorItem,
                                                                (resultCode, newObject) =>
                                                                {
                                                                    if (newObject != null)
                                                                    {
                                                                        doorObjList.Add(newObject);
                                                                        identityList.Add(newObject.Identity);
                                                                        instanceManager.AddCacheItem<ObjectType, int, BaseObject>(
                                                                            newObject.ObjectType, newObject.ID, newObject);
                                                                    }
                                                                    nextAction();
                                                                });
                                                        }, () =>
                                                        {
                                                            tmpMj.Childs = identityList;
                                                            instanceManager.AddCacheItem<ObjectType, int, MJSerialPortDevice>(tmpMj.ObjectType, tmpMj.ID, tmpMj);
                                                            if (resultAction != null)
                                                            {
                                                                resultAction(YKTResultCode.OK,
                                                             newObj);
                                                            }
                                                        });
                                                    }
                                                    else if (BaseObject.IsSubclassOf(baseObject.ObjectType, ObjectType.Video))
                                                    {
                                                        var tmpMj = baseObject as Video;
                                                        IPCameraManager.Single.AddDevice(tmpMj);
                                                        instanceManager.AddCacheItem<ObjectType, int, BaseObject>(
                                                                        newObj.ObjectType, newObj.ID, newObj);
                                                        if (resultAction != null)
                                                        {
                                                            resultAction(YKTResultCode.OK,
                                                            newObj);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        instanceManager.AddCacheItem<ObjectType, int, BaseObject>(
                                                            newObj.ObjectType, newObj.ID, newObj);
                                                        if (resultAction != null)
                                                        {
                                                            resultAction(YKTResultCode.OK,
                                                            newObj);
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    // 回滚数据库和缓存
                                                    baseObject.Delete(null);

                                                    // Rollback as in CreateObject: the inserted record
                                                    // has been deleted with a null callback, and DBError
                                                    // is reported.
                                                    Log.WriteLog(string.Format("创建对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: 添加容器关系数据库失败", baseObject.TypeID, baseObject.ID, baseObject.Name), LogLevel.Error);
                                                    if (resultAction != null)
                                                    {
                                                        resultAction(YKTResultCode.DBError, null);
                                                    }
                                                }
                                            });
                                        }
                                        else
                                        {
                                            // 将数据从数据中删除
                                            baseObject.Delete(null);

                                            // AddChildIdentity failed, so the inserted record is
                                            // deleted again before DBError is reported.
                                            Log.WriteLog(string.Format("创建对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: 添加子对象失败", baseObject.TypeID, baseObject.ID, baseObject.Name), LogLevel.Error);
                                            if (resultAction != null)
                                            {
                                                resultAction(YKTResultCode.DBError, null);
                                            }
                                        }
                                    });
                                }
                                else
                                {
                                    Log.WriteLog(string.Format("创建对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: {3}", baseObject.TypeID, baseObject.ID, baseObject.Name, errMsg), LogLevel.Error);
                                    if (resultAction != null)
                                    {
                                        resultAction(YKTResultCode.DBError, null);
                                    }
                                }
                            });
                        }
                        else
                        {
                            Log.WriteLog(string.Format("创建对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: 无法为对象分配id", baseObject.TypeID, baseObject.ID, baseObject.Name), LogLevel.Error);

                            if (resultAction != null)
                            {
                                resultAction(YKTResultCode.ServiceError, null);
                            }
                        }
                    }
                    else
                    {
                        Log.WriteLog(string.Format("创建对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: 没找到对象实例管理器", baseObject.TypeID, baseObject.ID, baseObject.Name), LogLevel.Error);

                        if (resultAction != null)
                        {
                            resultAction(YKTResultCode.ServiceError, null);
                        }
                    }
                }
                else
                {
                    Log.WriteLog(string.Format("创建对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: {3}", baseObject.TypeID, baseObject.ID,
                            baseObject.Name, checkResultCode), LogLevel.Error);

                    if (resultAction != null)
                    {
                        resultAction(checkResultCode, null);
                    }
                }
            });
        }

        /// <summary>
        /// 通过设备创建门列表 (V2版本使用)
        /// </summary>
        /// <param name="device"></param>
        /// <param name="doorInfos"></param>
        /// <returns></returns>
        public List<BaseObject> CreateDoorList(MJNetDevice device, List<DoorInfo> doorInfos)
        {
            // Builds one Door for each port 1..N, where N is doorInfos.Count. Only entries whose
            // PortNum falls in that range are used. For example, with two entries on ports 1 and
            // 4, only port 1 gives a door. Duplicate port numbers give one door, from the first
            // match.
            List<BaseObject> doorList = new List<BaseObject>();
            var struct1 = DeviceConfig.Single.GetDeviceStruct(device.TypeID);
            // The loop runs once for each list entry and each time searches the whole list for
            // port i + 1. The cost is one full scan per port, and ports above the count are never
            // reached.
            for (int i = 0; i < doorInfos.Count; i++)
            {
                // Find returns the first entry with this port number, or null when no entry has
                // it.
                DoorInfo door = doorInfos.Find(c => c.PortNum == i + 1);
                if (door != null)
                {
                    // Each door takes its type from the device's DoorType and inherits the
                    // device's ServiceID. Parent is set to the device here, and AddChildIdentity
                    // sets it again when the door is created.
                    Door doorObj = BaseObject.Create(device.DoorType) as Door;
                    doorObj.Name = door.Name;
                    doorObj.Parent = device.Identity;
                    // Tag stores the 1-based port number taken from the matching DoorInfo entry.
                    doorObj.Tag = door.PortNum;
                    doorObj.ServiceID = device.ServiceID;
                    doorList.Add(doorObj);
                }
            }
            // The doors have no IDs yet. CreateObject assigns them as each door is created.
            return doorList;
        }

        /// <summary>
        /// 获取对象
        /// </summary>
        /// <param name="identityGuid"></param>
        internal void GetObject(IdentityGUID identityGuid, Action<YKTResultCode, BaseObject> resultAction)
        {
            // Looks the object up through its type's instance manager. An unknown type gives
            // ServiceError, and a failed lookup gives ObjectNotFound. resultAction is called
            // without a null check, so callers must pass one.
            BaseObjectManager instanceManager;
            if (BaseObjectManager.TryGetInstanceManager(identityGuid.TypeID, out instanceManager))
            {
                // 获取对象
                instanceManager.TryGetCacheItem<ObjectType, int, BaseObject>(identityGuid.TypeID, identityGuid.ID, (result, getObject) =>
                {
                    if (result)
                    {
                        // The caller gets a copy made by SaveDataAsEntity, not the cached
                        // instance, so changes to it do not reach the cache until ModifyObject is
                        // called.
                        resultAction(YKTResultCode.OK, getObject.SaveDataAsEntity());
                    }
                    else
                    {
                        resultAction(YKTResultCode.ObjectNotFound, null);
                    }
                });
            }
            else
            {
                Log.WriteLog(string.Format("获取对象失败, 原因: 没有找到对象类型为({0})的对象实例管理器", identityGuid.TypeID), LogLevel.Error); 

                resultAction(YKTResultCode.ServiceError, null);
            }
        }
    }
}
