/*
 * Keeps business objects, their cache entries and their links in the Relation table in step when
 * objects are created, modified, fetched or deleted. Every step is asynchronous: each method
 * passes a callback to a database or cache call and reports through its own resultAction.
 * CreateObject checks for a duplicate name, allocates an id, inserts the object, adds it to its
 * parent container's Childs list, writes the Relation row and then caches the result. DeleteObject
 * by identity first detaches the object from its parent, then deletes the stored object and its
 * Relation rows and drops it from the cache. Callers share one instance through Single.
 */
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.DataBase;
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;
using Selnetix.YKT.DBManager;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selnetix.Interop.School
{
    public partial class ObjectHanlder
    {

        /// <summary>
        /// Backing field for Single, filled on the first read of the property.
        /// </summary>
        static ObjectHanlder m_Single;
        public static ObjectHanlder Single
        {
            get
            {
                // The instance is created lazily on the first access and returned on every later
                // access.
                if (m_Single == null)
                {
                    m_Single = new ObjectHanlder();
                }
                return m_Single;
            }
        }

        #region 关系
        /// <summary>
        /// Writes one Relation row linking a parent identity to a child identity, using the TypeID,
        /// ID and ServiceID of each. resultAction is optional. It receives true after a successful
        /// write and false after the error is logged.
        /// </summary>
        public void AddRelation(IdentityGUID parentGuid, IdentityGUID childGuid, Action<bool> resultAction)
        {
            string insertRelationSql = string.Empty;
            // A parent with a negative TypeID is treated as having no stored relations, so nothing
            // is written and the callback still gets true. Only the parent's TypeID is checked
            // here, not the child's.
            if (parentGuid.TypeID < 0)
            {
                if (resultAction != null)
                {
                    resultAction(true);
                }
                return;
            }
            // On SqlServer the insert is guarded by "if not exists", so repeating the same link is a
            // no-op. The MySql and Access branches insert unconditionally. Any other engine
            // leaves the SQL empty and still hands it to ExcuteSqlNonQuery.
            switch (DBHandler.Single.CurrentDBType)
            {
                case DataBaseType.SqlServer:
                    // Placeholders {0} to {2} take the parent and {3} to {5} take the child. The
                    // existence guard compares only type and id, not ServiceID, so a link that
                    // differs from an existing row only in a service id is not inserted.
                    insertRelationSql = string.Format(
                        @"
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
                        end", (int)parentGuid.TypeID, parentGuid.ID, parentGuid.ServiceID, (int)childGuid.TypeID, childGuid.ID, childGuid.ServiceID); break;
                // The MySql form quotes names with backticks and has no existence guard, so each
                // call adds a row even if the same link already exists.
                case DataBaseType.MySql:
                    insertRelationSql = string.Format(
                        @"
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
                        ,{5})", (int)parentGuid.TypeID, parentGuid.ID, parentGuid.ServiceID, (int)childGuid.TypeID, childGuid.ID, childGuid.ServiceID); break;
                // Access uses the same bracket quoting as SqlServer but, like MySql, inserts
                // without first checking for an existing row.
                case DataBaseType.Access:
                    insertRelationSql = string.Format(
                        @"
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
                        ,{5})", (int)parentGuid.TypeID, parentGuid.ID, parentGuid.ServiceID, (int)childGuid.TypeID, childGuid.ID, childGuid.ServiceID); break;
            }
            // Success is decided only by whether the exception is null, and erc is not examined.
            // An insert skipped by the SqlServer guard therefore still reports true.
            DBHandler.Single.DBService.ExcuteSqlNonQuery(insertRelationSql,
                (erc, exception) =>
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
                        // The error is logged with the exception message before false is passed
                        // on.
                        Log.WriteLog(string.Format("添加容器关系出错, 原因: {0}", exception.Message), LogLevel.Error);
                        if (resultAction != null)
                        {
                            resultAction(false);
                        }
                    }
                }, false);
        }

        /// <summary>
        /// Removes every Relation row in which the identity appears, either as the parent or as the
        /// child. This clears the object's links both to its container and to its own children. A
        /// negative TypeID short-circuits with true.
        /// </summary>
        public void RemoveRelation(IdentityGUID childGuid, Action<bool> resultAction)
        {
            if (childGuid.TypeID < 0)
            {
                if (resultAction != null)
                {
                    resultAction(true);
                }
                return;
            }
            // For example, identity (type 3, id 12, service 0) matches rows with ParentTypeID=3,
            // ParentID=12, ParentServiceID=0 and also rows with the same three values in the Child
            // columns. Matching zero rows still counts as success.
            string deleteRelationSql =
              string.Format(
              @"DELETE FROM Relation
      WHERE (ParentTypeID = {0} and ParentID = {1} and ParentServiceID={2})
      or (ChildTypeID = {0} and ChildID = {1} and ChildServiceID={2})", (int)childGuid.TypeID, childGuid.ID, childGuid.ServiceID);
            DBHandler.Single.DBService.ExcuteSqlNonQuery(deleteRelationSql,
                (erc, exception) =>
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
                }, false);
        }

        /// <summary>
        /// Removes only the one link between this parent and this child, not the other links of
        /// either object. If either TypeID is negative, the method returns true without touching
        /// the database.
        /// </summary>
        public void RemoveRelation(IdentityGUID parentGuid, IdentityGUID childGuid, Action<bool> resultAction)
        {
            if (childGuid.TypeID < 0 || parentGuid.TypeID < 0)
            {
                if (resultAction != null)
                {
                    resultAction(true);
                }
                return;
            }
            // All six columns must match, including both ServiceIDs. This is stricter than the
            // SqlServer guard in AddRelation, which ignores ServiceID.
            string deleteRelationSql =
              string.Format(
              @"
            DELETE FROM Relation
            WHERE (ParentTypeID = {0} 
            and ParentID = {1}
            and ParentServiceID = {2})
            and (ChildTypeID = {3} 
            and ChildID = {4}
            and ChildServiceID = {5})", (int)parentGuid.TypeID, parentGuid.ID, parentGuid.ServiceID,
            (int)childGuid.TypeID, childGuid.ID, childGuid.ServiceID);
            DBHandler.Single.DBService.ExcuteSqlNonQuery(deleteRelationSql,
                (erc, exception) =>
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
                }, false);
        }
        /// <summary>
        /// Adds the child to a parent container: it loads the cached parent, appends the child's
        /// identity to Childs, points the child's Parent at the parent, and then stores the parent
        /// followed by the child. On success the callback gets the converted parent container, not
        /// the child. resultAction is called without a null check, so it must be non-null.
        /// </summary>
        public void AddChildIdentity(IdentityGUID parentGuid, BaseObject childObject, Action<bool, BaseObject> resultAction)
        {
            // The parent must be of a Container subtype with a registered manager; otherwise the
            // result is false with a null object.
            if (BaseObject.IsSubclassOf(parentGuid.TypeID, ObjectType.Container))
            {
                BaseObjectManager instanceManager;
                if (BaseObjectManager.TryGetInstanceManager(parentGuid.TypeID, out instanceManager))
                {
                    instanceManager.TryGetCacheItem<ObjectType, int, BaseObject>(parentGuid.TypeID, parentGuid.ID, (result, getParentObj) =>
                    {
                        if (result && getParentObj != null)
                        {
                            (getParentObj as Container).Childs.Add(childObject.Identity);
                            // The child's Parent is set in memory here, but it is written to
                            // storage only by the second Update below, after the parent has been
                            // saved.
                            childObject.Parent = getParentObj.Identity;
                            getParentObj.Update((updateResult, errorStr) =>
                                {
                                    if (updateResult)
                                    {
                                        // The parent's cache entry is replaced by the
                                        // SaveDataAsEntity conversion rather than by the live
                                        // object that was just updated.
                                        var tmpContainer = getParentObj.SaveDataAsEntity();
                                        instanceManager.UpdateCacheItem<ObjectType, int, BaseObject>(parentGuid.TypeID, parentGuid.ID, tmpContainer, true);
                                        // The child is updated only after the parent update has
                                        // succeeded. If this second update fails, the callback
                                        // gets false and null, while the parent already lists the
                                        // child in both its stored record and its cache entry.
                                        childObject.Update((updateResult2, errorStr2) =>
                                            {
                                                if (updateResult2)
                                                {
                                                    var tmpChild = childObject.SaveDataAsEntity();
                                                    // The child's cache entry is updated through the
                                                    // manager found for the parent's type.
                                                    instanceManager.UpdateCacheItem<ObjectType, int, BaseObject>(childObject.Identity.TypeID, childObject.Identity.ID, tmpChild, true);
                                                    resultAction(updateResult2, tmpContainer);
                                                    return;
                                                }
                                                resultAction(updateResult2, null);
                                                return;
                                            });
                                    }
                                    else
                                    {
                                        resultAction(updateResult, null);
                                    }
                                });
                            return;
                        }
                        // Reached when the cache lookup fails or returns no parent object.
                        resultAction(false, null);
                    });
                    return;
                }
            }
            // Reached when the parent is not a Container subtype or has no instance manager.
            resultAction(false, null);
        }

        /// <summary>
        /// Detaches an object from its parent container by removing its identity from the parent's
        /// Childs list and storing the parent again. removeObj.Parent itself is not cleared here.
        /// On success the callback gets a SaveDataAsEntity copy of removeObj. resultAction must be
        /// non-null.
        /// </summary>
        public void RemoveChildIdentity(BaseObject removeObj, Action<bool, BaseObject> resultAction)
        {
            // An object with no parent yields false at the end of this method. This makes
            // DeleteObject by identity report RemoveChildIdentity for an object that has no
            // parent.
            if (removeObj != null && removeObj.Parent != IdentityGUID.Empty)
            {
                var parentGuid = removeObj.Parent;
                if (BaseObject.IsSubclassOf(parentGuid.TypeID, ObjectType.Container))
                {
                    BaseObjectManager instanceManager;
                    if (BaseObjectManager.TryGetInstanceManager(parentGuid.TypeID, out instanceManager))
                    {
                        instanceManager.TryGetCacheItem<ObjectType, int, BaseObject>(parentGuid.TypeID, parentGuid.ID, (result, getObj) =>
                        {
                            if (result && getObj != null)
                            {
                                var childs = (getObj as Container).Childs;
                                // If Childs is null or does not contain the identity, nothing is
                                // written and the result is true. An object that is already
                                // detached therefore does not block a delete.
                                if (childs != null && childs.Contains(removeObj.Identity))
                                {
                                    childs.Remove(removeObj.Identity);

                                    getObj.Update((updateResult, errorMsg) =>
                                    {
                                        // If storing the parent fails, the message is logged and
                                        // false is returned together with the original object.
                                        if (!updateResult)
                                        {
                                            Log.WriteLog(string.Format("删除对象时 清除父容器中的子对象失败 原因：{0}", errorMsg), LogLevel.Error);
                                            resultAction(updateResult, removeObj);
                                            return;
                                        }
                                        var tmpContainer = getObj.SaveDataAsEntity();
                                        // The parent's cache entry is refreshed only after the
                                        // stored update has succeeded.
                                        instanceManager.UpdateCacheItem<ObjectType, int, BaseObject>(parentGuid.TypeID, parentGuid.ID, tmpContainer, true);
                                        var tmpRemove = removeObj.SaveDataAsEntity();
                                        resultAction(updateResult, tmpRemove);
                                    });
                                    return;
                                }
                                resultAction(true, removeObj);
                                return;
                            }
                            // Reached when the cache lookup fails or returns a null parent, so the
                            // detach cannot be performed.
                            Log.WriteLog(string.Format("删除对象时 清除父容器中的子对象失败 原因：未获取到父对象"), LogLevel.Error);
                            resultAction(false, removeObj);
                        });
                        return;
                    }
                }
                // Reached when the parent type is not a Container subtype or has no instance
                // manager.
                resultAction(false, removeObj);
                return;
            }
            // Reached when removeObj is null or its Parent is IdentityGUID.Empty.
            resultAction(false, removeObj);
        }
        #endregion

        #region 对象处理

        //验证下级实例中是否有相同名称的实例
        void CheckCreateObj(BaseObject baseObject, Action<YKTResultCode> resultAction)
        {
            // Only Area subtypes are checked for duplicate names; every other type passes with OK.
            // The count covers all ObjectInfo rows of the listed types, not only rows under the
            // new object's container.
            if (BaseObject.IsSubclassOf(baseObject.ObjectType, ObjectType.Area))
            {
                string subTypes = string.Empty;
                HashSet<ObjectType> typeIDs = null;
                // Builds a comma-separated list of type ids for SQL IN, e.g. types 5 and 7 give
                // "5,7". If the child list can't be fetched, only Area itself is checked.
                // If the set is present but empty, subTypes stays empty and the IN list becomes
                // "()".
                if (BaseObject.TryGetChildEntityID(ObjectType.Area, out typeIDs))
                {
                    foreach (var item in typeIDs)
                    {
                        if (!string.IsNullOrEmpty(subTypes))
                        {
                            subTypes += ",";
                        }
                        subTypes += ((int)item).ToString();
                    }
                }
                else
                {
                    subTypes = ((int)ObjectType.Area).ToString();
                }
                // Single quotes are doubled so the name fits inside a SQL string literal; for
                // example, a'b becomes a''b. A null name becomes empty.
                var safeName = (baseObject.Name ?? string.Empty).Replace("'", "''");
                // MySql by default also treats a backslash as an escape character inside string
                // literals, so backslashes are doubled as well: a\b becomes a\\b.
                if (DBHandler.Single.CurrentDBType == DataBaseType.MySql)
                {
                    safeName = safeName.Replace("\\", "\\\\");
                }
                var selectExistedObjSql = string.Format("select count(*) from ObjectInfo where TypeID in ({0}) and Name = '{1}'", subTypes, safeName);
                DBHandler.Single.DBService.ExcuteSqlQuery(selectExistedObjSql, (table, seleceExc) =>
                {
                    if (seleceExc == null)
                    {
                        var objCount = 0;
                        // The count is read only when exactly one row comes back; otherwise it
                        // stays 0 and the check passes.
                        if (table != null && table.Rows.Count == 1)
                        {
                            objCount = DBHelper.GetData<int>(table.Rows[0][0]);
                        }
                        // Any positive count, for example 1 for a single existing row with the
                        // same name, yields DATADOUBLE.
                        resultAction(objCount > 0 ? YKTResultCode.DATADOUBLE : YKTResultCode.OK);
                    }
                    else
                    {
                        // A query failure yields DBError, and CreateObject passes that code
                        // straight to its caller.
                        resultAction(YKTResultCode.DBError);
                    }
                },false);
                return;
            }
            resultAction(YKTResultCode.OK);
        }


        /// <summary>
        /// Deletes the stored object, then all of its Relation rows in both directions, and then
        /// its cache entries. It does not touch the parent's Childs list, which the identity
        /// overload detaches before calling this one. On success the callback gets the original
        /// object, not a converted copy.
        /// </summary>
        internal void DeleteObject(BaseObject baseObj, Action<YKTResultCode, BaseObject> resultAction, int messageID)
        {
            baseObj.Delete((rlt, errMsg) =>
            {
                if (rlt)
                {
                    BaseObjectManager instanceManager;
                    IdentityGUID identityGuid = baseObj.Identity;
                    RemoveRelation(identityGuid, deleteResult =>
                    {
                        // If removing the relations fails, the stored object is already deleted,
                        // but DBError is reported and the cache is left as it was.
                        if (!deleteResult)
                        {
                            Log.WriteLog(string.Format("删除对象(类型: {0}; id: {1})数据库中的容器关系失败", identityGuid.TypeID, identityGuid.ID), LogLevel.Error);
                            resultAction(YKTResultCode.DBError, null);
                            return;
                        }
                        // A missing manager at this point is not reported, and the result is still
                        // OK.
                        if (BaseObjectManager.TryGetInstanceManager(baseObj.ObjectType, out instanceManager))
                        {
                            // Both DeleteCacheItem overloads are called with the same type and id;
                            // the second also receives the object itself.
                            instanceManager.DeleteCacheItem<ObjectType, int>(baseObj.ObjectType, baseObj.ID);
                            instanceManager.DeleteCacheItem<ObjectType, int, BaseObject>(baseObj.ObjectType, baseObj.ID, baseObj);
                        }
                        resultAction(YKTResultCode.OK, baseObj);
                    });
                }
                else
                {
                    // If the stored delete fails, the relations and the cache are left untouched
                    // and the result is DBError.
                    resultAction(YKTResultCode.DBError, null);
                }
            });
        }

        /// <summary>
        /// The order is: detach from the parent container, then delete. A missing cache entry is
        /// reported as OK with a null or default object, so deleting something absent is not
        /// an error. A parent detach failure aborts the delete with RemoveChildIdentity.
        /// </summary>
        internal void DeleteObject(Operator opt, IdentityGUID identityGuid, Action<YKTResultCode, BaseObject> resultAction, int messageID)
        {
            BaseObjectManager instanceManager;
            // The manager is looked up from the identity's TypeID. A missing manager ends with
            // ServiceError.
            if (BaseObjectManager.TryGetInstanceManager(identityGuid.TypeID, out instanceManager))
            {
                instanceManager.TryGetCacheItem<ObjectType, int, BaseObject>(identityGuid.TypeID, identityGuid.ID, (result, deleteObj) =>
                {
                    if (result)
                    {
                        // The object returned by the detach is not used. The deletion continues
                        // with the object that came from the cache.
                        RemoveChildIdentity(deleteObj, (removeResult, newObj) =>
                        {
                            if (removeResult)
                            {
                                // Calls the overload above, which deletes the stored record, the
                                // relations and the cache entries in that order.
                                DeleteObject(deleteObj, resultAction, messageID);
                            }
                            else
                            {
                                resultAction(YKTResultCode.RemoveChildIdentity, null);
                            }
                        });
                        return;
                    }
                    resultAction(YKTResultCode.OK, deleteObj);
                    return;
                });
                return;
            }
            // The callback runs before the error is logged.
            resultAction(YKTResultCode.ServiceError, null);
            Log.WriteLog(string.Format("删除对象(类型: {0}; id: {1})失败, 原因: 没找到对象实例管理器", identityGuid.TypeID, identityGuid.ID), LogLevel.Error);
        }

        /// <summary>
        /// Stores the caller's object over an existing cached one. On success the callback gets a
        /// converted copy of the new state and the cached old object, so callers can compare the
        /// two. Unlike CreateObject, no duplicate-name check is run. resultAction is optional.
        /// </summary>
        internal void ModifyObject(BaseObject obj, Action<YKTResultCode, BaseObject, BaseObject> resultAction, byte[] entityData = null)
        {
            // An empty or null name is rejected with NameIsNull before any cache or database
            // access.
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
                instanceManager.TryGetCacheItem<ObjectType, int, BaseObject>(obj.ObjectType, obj.ID,
                        (result, oldObject) =>
                        {
                            // The cache must already hold the object; otherwise the result is
                            // ObjectNotFound and nothing is written.
                            if (result)
                            {
                                // Since BaseObject is a class, this assignment copies only the
                                // reference, so objCopy and obj are the same instance.
                                var objCopy = obj;
                                objCopy.Update((result2, errMsg2) =>
                                {
                                    if (result2)
                                    {
                                        // The cache now holds the caller's own instance, while the
                                        // callback below gets a SaveDataAsEntity conversion of it.
                                        instanceManager.UpdateCacheItem<ObjectType, int, BaseObject>(obj.ObjectType, obj.ID, objCopy, true);
                                        if (resultAction != null)
                                        {
                                            var tmpObj = objCopy.SaveDataAsEntity();
                                            resultAction(YKTResultCode.OK, tmpObj, oldObject);
                                        }
                                    }
                                    else
                                    {
                                        // If storing fails, the cache keeps its previous entry and
                                        // the callback gets DBError with null objects.
                                        Log.WriteLog(string.Format("设置对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: {3}", obj.TypeID, objCopy.ID, objCopy.Name, errMsg2), LogLevel.Error);
                                        if (resultAction != null)
                                        {
                                            resultAction(YKTResultCode.DBError, null, null);
                                        }
                                    }
                                });
                                return;
                            }
                            Log.WriteLog(string.Format("设置对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: 对象不存在", obj.TypeID, obj.ID, obj.Name), LogLevel.Error);
                            if (resultAction != null)
                            {
                                resultAction(YKTResultCode.ObjectNotFound, null, null);
                            }
                        });
                return;
            }
            else
            {
                // Without an instance manager for the type, the result is ServiceError.
                Log.WriteLog(string.Format("设置对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: 没找到对象管理器", obj.TypeID, obj.ID, obj.Name), LogLevel.Error);
                if (resultAction != null)
                {
                    resultAction(YKTResultCode.ServiceError, null, null);
                }
            }
        }

        /// <summary>
        /// Creates an object inside a container. The steps run in order: name check, duplicate
        /// check, id allocation, insert, adding the object to the parent's Childs, adding a
        /// Relation row, and finally caching. A failure after the insert deletes the stored object
        /// again. The cache entry is added only when every step has succeeded.
        /// </summary>
        internal void CreateObject(IdentityGUID containerIdentity, BaseObject baseObject, Action<YKTResultCode, BaseObject> resultAction)
        {
            if (string.IsNullOrEmpty(baseObject.Name))
            {
                Log.WriteLog(string.Format("创建对象(类型: {0}; id: {1})失败, 原因: 对象名称为空", baseObject.TypeID, baseObject.ID), LogLevel.Error);
                if (resultAction != null)
                {
                    resultAction(YKTResultCode.NameIsNull, null);
                }
                return;
            }
            // The duplicate check runs before an id is taken, so a rejected name does not use up
            // an id.
            CheckCreateObj(baseObject, (checkResultCode) =>
            {
                if (YKTResultCodeHelper.IsOK(checkResultCode))
                {
                    BaseObjectManager instanceManager;
                    if (BaseObjectManager.TryGetInstanceManager(baseObject.ObjectType, out instanceManager))
                    {
                        int id = 0;
                        // The allocated id replaces whatever ID the caller set on baseObject.
                        if (ObjectIDManager.Single.TryGetObjectID(baseObject.ObjectType, out id))
                        {
                            baseObject.ID = id;
                            baseObject.Insert((rlt, errMsg) =>
                            {
                                if (rlt)
                                {
                                    // containerIdentity must name a cached Container. Any other
                                    // identity makes AddChildIdentity fail, which undoes the
                                    // insert.
                                    AddChildIdentity(containerIdentity, baseObject, (addChildResult, parentObj) =>
                                    {
                                        if (addChildResult)
                                        {
                                            // The child identity is built with ServiceID 0,
                                            // whatever service the object belongs to.
                                            AddRelation(containerIdentity, new IdentityGUID(baseObject.ObjectType, baseObject.ID, 0), (addResult) =>
                                            {
                                                if (addResult)
                                                {
                                                    var newObj = baseObject.SaveDataAsEntity();
                                                    instanceManager.AddCacheItem(newObj.ObjectType, newObj.ID, newObj);
                                                    if (resultAction != null)
                                                    {
                                                        resultAction(YKTResultCode.OK, newObj);
                                                    }
                                                }
                                                else
                                                {
                                                    // The rollback deletes the stored object with no
                                                    // callback, so its result is not checked. The entry
                                                    // that AddChildIdentity placed in the parent's
                                                    // Childs list is not removed here.
                                                    baseObject.Delete(null);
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
                                            // When adding the object to its parent fails, the
                                            // insert is undone in the same way, with no callback
                                            // and no check of the result.
                                            baseObject.Delete(null);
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
                                    // If the insert fails, nothing has been linked or cached yet,
                                    // so only the error is logged and reported.
                                    Log.WriteLog(string.Format("创建对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: {3}", baseObject.TypeID, baseObject.ID, baseObject.Name, errMsg), LogLevel.Error);
                                    if (resultAction != null)
                                    {
                                        resultAction(YKTResultCode.DBError, null);
                                    }
                                }
                            });
                            return;
                        }
                        // A failure to allocate an id is reported with the same
                        // ServiceError code as a missing manager.
                        Log.WriteLog(string.Format("创建对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: 无法为对象分配id", baseObject.TypeID, baseObject.ID, baseObject.Name), LogLevel.Error);
                        if (resultAction != null)
                        {
                            resultAction(YKTResultCode.ServiceError, null);
                        }
                        return;
                    }
                    Log.WriteLog(string.Format("创建对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: 没找到对象实例管理器", baseObject.TypeID, baseObject.ID, baseObject.Name), LogLevel.Error);
                    if (resultAction != null)
                    {
                        resultAction(YKTResultCode.ServiceError, null);
                    }
                }
                else
                {
                    // The code from the check, such as DATADOUBLE or DBError, is logged and passed
                    // unchanged to the caller.
                    Log.WriteLog(string.Format("创建对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: {3}", baseObject.TypeID, baseObject.ID, baseObject.Name, checkResultCode), LogLevel.Error);
                    if (resultAction != null)
                    {
                        resultAction(checkResultCode, null);
                    }
                    return;
                }
            });
        }

        /// <summary>
        /// Returns a SaveDataAsEntity conversion of the cached item rather than the cached instance
        /// itself. Any failed cache lookup maps to ObjectNotFound. resultAction must be non-null.
        /// </summary>
        internal void GetObject(IdentityGUID identityGuid, Action<YKTResultCode, BaseObject> resultAction)
        {
            BaseObjectManager instanceManager;
            // The manager is found from the identity's TypeID, and the lookup uses the identity's
            // ID.
            if (BaseObjectManager.TryGetInstanceManager(identityGuid.TypeID, out instanceManager))
            {
                instanceManager.TryGetCacheItem<ObjectType, int, BaseObject>(identityGuid.TypeID,
                                identityGuid.ID, (result, getObject) =>
                                {
                                    if (result)
                                    {
                                        resultAction(YKTResultCode.OK, getObject.SaveDataAsEntity());
                                        return;
                                    }
                                    resultAction(YKTResultCode.ObjectNotFound, null);
                                });
                return;
            }
            // A missing manager is logged and reported as ServiceError. This is distinct from
            // ObjectNotFound, which only a failed cache lookup produces.
            Log.WriteLog(string.Format("获取对象失败, 原因: 没有找到对象类型为({0})的对象实例管理器", identityGuid.TypeID), LogLevel.Error);
            resultAction(YKTResultCode.ServiceError, null);
        }
        #endregion

    }
}
