/*
 * Keeps a tree of objects whose parent-child links are stored in two places: each container's
 * Childs set, cached by a per-type instance manager, and rows of a Relation table. Creating an
 * object runs a chain of asynchronous callbacks: a name and duplicate check, ID allocation, the
 * insert, linking into the parent container, the relation row, and then per-type caching,
 * notification and device-manager registration. A failure after the insert deletes the inserted
 * row again. Deleting detaches the object from its parent before removing its row, relation rows
 * and cache entry, while modifying and reading go through the same cached instance managers. Every
 * operation reports through a callback instead of a return value, and identities are stamped with
 * the current cloud service ID whenever that service is set.
 */
using Selnetix.CustomControl;
using Selnetix.Comm;
using Selnetix.DataBase;
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;
using Selnetix.YKT.DBManager;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Selnetix.YKT.Devices;

namespace Selnetix.YKT.Handler
{
    public partial class BaseObjectTree
    {
        protected object NodeDicLock = new object();

        public ServiceViewNode ServiceNode { get; set; }

        /// <summary>
        /// 是否加载完成
        /// </summary>
        public bool IsFinished { get; protected set; }

        #region 关系表 crud
        /// <summary>
        /// 添加关系
        /// </summary>
        /// <param name="parentGuid"></param>
        /// <param name="childGuid"></param>
        /// <param name="resultAction"></param>
        public void AddRelation(IdentityGUID parentGuid, IdentityGUID childGuid, Action<bool> resultAction)
        {
            // Writes one parent-child row to the Relation table and reports true or false through
            // resultAction, which may be null; the SQL text is built per database type and run
            // asynchronously.
            string sql = string.Empty;
            // Identities with a negative type ID never get relation rows, so the call succeeds at
            // once without touching the database; RemoveRelation skips them the same way.
            if ((int)parentGuid.TypeID < 0)
            {
                if (resultAction != null)
                {
                    resultAction.Invoke(true);
                }
                return;
            }

            // Both identities are stamped before the SQL is built, so the row always carries the
            // current service ID. For example, CreateObject passes a child identity with ServiceID
            // 0, and that row is written with the service's ID whenever a service is set.
            if (CloudServiceManager.Single.Service != null)
            {
                parentGuid.ServiceID = CloudServiceManager.Single.Service.ID;
                childGuid.ServiceID = CloudServiceManager.Single.Service.ID;
            }

            // The three variants write the same six columns in the order parent type, parent ID,
            // parent service, child type, child ID, child service; they differ in identifier
            // quoting and in the existence guard.
            switch (DBHandler.Single.CurrentDBType)
            {
                case DataBaseType.Access:
                    // This variant inserts only when no row with the same parent and child type
                    // and ID exists already. The guard compares type and ID only, not the service
                    // IDs.
                    sql = string.Format(@"
                        if not exists (select 1 from Relation where ParentTypeID={0} and ParentID={1} and ChildTypeID={2} and ChildID={3})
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
                        end",
                            (int)parentGuid.TypeID, parentGuid.ID,parentGuid.ServiceID, (int)childGuid.TypeID, childGuid.ID, childGuid.ServiceID);
                    break;
                // Unlike the bracketed variant above, this text has no existence check, so calling
                // it twice for the same pair asks for two inserts.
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
                        ,{5})",
                            (int)parentGuid.TypeID, parentGuid.ID, parentGuid.ServiceID, (int)childGuid.TypeID, childGuid.ID, childGuid.ServiceID);
                    break;
                case DataBaseType.SqlServer:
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
                        ,{5})",
                            (int)parentGuid.TypeID, parentGuid.ID, parentGuid.ServiceID, (int)childGuid.TypeID, childGuid.ID, childGuid.ServiceID);
                    break;
            }
            // The callback's first argument is not used; only the exception decides the result. A
            // null exception maps to true, and any exception is logged and maps to false.
            DBHandler.Single.DBService.ExcuteSqlNonQuery(sql, (erc, exception) =>
            {
                if (exception == null)
                {
                    if (resultAction != null)
                    {
                        resultAction.Invoke(true);
                    }
                }
                else
                {
                    Log.WriteLog(string.Format("添加容器关系出错, 原因: {0}", exception.Message), LogLevel.Error);
                    if (resultAction != null)
                    {
                        resultAction.Invoke(false);
                    }
                }
            });
        }

        /// <summary>
        /// 移除关系
        /// </summary>
        /// <param name="childGuid"></param>
        /// <param name="resultAction"></param>
        public void RemoveRelation(IdentityGUID childGuid, Action<bool> resultAction)
        {
            // Deletes every relation row in which the identity appears, as parent or as child;
            // DeleteObject uses it to clear an object's links in both directions.
            if ((int)childGuid.TypeID < 0)
            {
                if (resultAction != null)
                {
                    resultAction.Invoke(true);
                }
                return;
            }

            if (CloudServiceManager.Single.Service != null)
            {
                childGuid.ServiceID = CloudServiceManager.Single.Service.ID;
            }
            // The same three values fill both halves of the WHERE clause. For identity type 5, ID
            // 12, service 3, the statement removes rows whose parent is (5, 12, 3), meaning the
            // object's links to its children, and rows whose child is (5, 12, 3), meaning its link
            // to its parent.
            string sql = string.Format(@"DELETE FROM Relation
      WHERE (ParentTypeID = {0} and ParentID = {1} and ParentServiceID={2})
      or (ChildTypeID = {0} and ChildID = {1} and ChildServiceID={2})",
(int)childGuid.TypeID, childGuid.ID,childGuid.ServiceID);
            // The result is mapped the same way as in AddRelation: success on a null exception,
            // otherwise a log entry and false.
            DBHandler.Single.DBService.ExcuteSqlNonQuery(sql, (erc, exception) =>
            {
                if (exception == null)
                {
                    if (resultAction != null)
                    {
                        resultAction.Invoke(true);
                    }
                }
                else
                {
                    Log.WriteLog(string.Format("移除容器关系出错, 原因: {0}", exception.Message), LogLevel.Error);
                    if (resultAction != null)
                    {
                        resultAction.Invoke(false);
                    }
                }
            });
        }

        /// <summary>
        /// 移除关系
        /// </summary>
        /// <param name="parentGuid"></param>
        /// <param name="childGuid"></param>
        /// <param name="resultAction"></param>
        public void RemoveRelation(IdentityGUID parentGuid, IdentityGUID childGuid, Action<bool> resultAction)
        {
            // If either side has a negative type ID, no row can exist for the pair, so the call
            // reports success without a query.
            if ((int)childGuid.TypeID < 0 || (int)parentGuid.TypeID < 0)
            {
                if (resultAction != null)
                {
                    resultAction.Invoke(true);
                }
                return;
            }

            if (CloudServiceManager.Single.Service != null)
            {
                parentGuid.ServiceID = CloudServiceManager.Single.Service.ID;
                childGuid.ServiceID = CloudServiceManager.Single.Service.ID;
            }
            // Unlike the single-identity overload, this removes only the rows linking exactly this
            // parent to exactly this child. For parent (2, 7, 3) and child (5, 12, 3), a row from
            // parent (2, 7, 3) to another child stays in place.
            string sql = string.Format(@"
            DELETE FROM Relation
            WHERE (ParentTypeID = {0} 
            and ParentID = {1}
            and ParentServiceID = {2})
            and (ChildTypeID = {3} 
            and ChildID = {4}
            and ChildServiceID = {5})", (int)parentGuid.TypeID, parentGuid.ID, parentGuid.ServiceID,
(int)childGuid.TypeID, childGuid.ID, childGuid.ServiceID);
            // Reports true on a null exception; otherwise it logs the message and reports false.
            DBHandler.Single.DBService.ExcuteSqlNonQuery(sql, (erc, exception) =>
            {
                if (exception == null)
                {
                    if (resultAction != null)
                    {
                        resultAction.Invoke(true);
                    }
                }
                else
                {
                    Log.WriteLog(string.Format("移除容器关系出错, 原因: {0}", exception.Message), LogLevel.Error);
                    if (resultAction != null)
                    {
                        resultAction.Invoke(false);
                    }
                }
            });
        }
        #endregion

        #region 添加对象
        /// <summary>
        /// 给父节点添加子节点身份
        /// </summary>
        /// <param name="parentGuid"></param>
        /// <param name="childObject"></param>
        /// <param name="resultAction"></param>
        public void AddChildIdentity(IdentityGUID parentGuid, BaseObject childObject, Action<bool, BaseObject> resultAction)
        {
            // Links a child into a container in memory and in storage. The parent must have a type
            // that derives from Container and a registered instance manager, otherwise the result
            // is false. resultAction is invoked without a null check, so callers must pass one.
            BaseObjectManager instanceManager;
            if (BaseObject.IsSubclassOf(parentGuid.TypeID, ObjectType.Container) == true &&
                BaseObjectManager.TryGetInstanceManager(parentGuid.TypeID, out instanceManager) == true)
            {
                // The parent is fetched from its manager's cache. On a hit the callback gets the
                // cached instance, so the Childs change below applies to the object the cache
                // holds.
                instanceManager.TryGetCacheItem(parentGuid.TypeID, parentGuid.ID, (result, parentObj) =>
                {
                    if (result == true && parentObj != null)
                    {
                        (parentObj as Container).Childs.Add(childObject.Identity);
                        // Both directions of the link are set before anything is persisted.
                        // Because Childs is a HashSet, adding an identity that is already listed
                        // leaves the set unchanged.
                        childObject.Parent = parentObj.Identity;
                        //先更新parent容器数据库
                        parentObj.Update((updateResult, errorStr) =>
                        {
                            // The parent is persisted first and the child second. The child's
                            // Update only runs after the parent's list has been saved.
                            if (updateResult == true)
                            {
                                BaseObject tmpContainer = parentObj.SaveDataAsEntity();
                                // After the parent is saved, its cache entry is replaced with the
                                // entity form, which is also what the caller receives on success.
                                instanceManager.UpdateCacheItem(parentGuid.TypeID, parentGuid.ID, tmpContainer, true);
                                // The child's Update writes its new Parent value. Only when that
                                // succeeds is the child's cache entry refreshed.
                                childObject.Update((updateResult2, errorStr2) =>
                                {
                                    if (updateResult2 == true)
                                    {
                                        BaseObject newItem = childObject.SaveDataAsEntity();
                                        instanceManager.UpdateCacheItem(childObject.Identity.TypeID, childObject.Identity.ID, newItem, true);
                                        // The caller gets the parent's entity form; CreateObject
                                        // passes it to NotifyAdded as the parent of the new
                                        // object.
                                        resultAction.Invoke(updateResult2, tmpContainer);
                                    }
                                    else
                                    {
                                        (parentObj as Container).Childs.Remove(childObject.Identity);
                                        // When the child cannot be saved, the identity is taken
                                        // out of the parent's list and the parent is saved again.
                                        // The cache is refreshed only if this second save
                                        // succeeds, otherwise the failure is logged; in both cases
                                        // the caller gets false with no parent.
                                        parentObj.Update((updateResult3, errorStr3) =>
                                        {
                                            if (updateResult3 == false)
                                            {
                                                Log.WriteLog(string.Format("回滚父节点：{0} 的子对象标识：{1}，原因：{2}", parentObj.ToString(), childObject.ToString(), errorStr3), LogLevel.Error);
                                            }
                                            else
                                            {
                                                BaseObject newItem = parentObj.SaveDataAsEntity();
                                                instanceManager.UpdateCacheItem(parentGuid.TypeID, parentGuid.ID, newItem, true);
                                            }
                                            resultAction.Invoke(updateResult2, null);
                                        });
                                    }
                                });
                            }
                            else
                            {
                                // When the parent cannot be saved, the child's Update is never
                                // attempted and the caller gets false with no parent.
                                resultAction.Invoke(updateResult, null);
                            }
                        });
                    }
                    else
                    {
                        // A cache miss for the parent, or a null parent, ends with false before
                        // anything is changed.
                        resultAction.Invoke(false, null);
                    }
                });

            }
            else
            {
                // This branch is reached when the parent's type is not a Container subtype or has
                // no instance manager.
                resultAction.Invoke(false, null);
            }
        }
        #endregion

        #region 删除对象

        /// <summary>
        /// 移除子节点身份
        /// </summary>
        /// <param name="childObj"></param>
        /// <param name="resultAction"></param>
        public void RemoveChildIdentity(BaseObject childObj, Action<bool, BaseObject> resultAction)
        {
            // Detaches an object from its parent container. The outcomes are false for a null
            // object, true when there is no parent or the parent does not list the object, and
            // otherwise the result of saving the parent.
            if (childObj != null)
            {
                // An object whose Parent is the empty identity has nothing to detach, so this
                // counts as success and the object is returned unchanged.
                if (childObj.Parent != IdentityGUID.Empty)
                {
                    IdentityGUID parentGuid = childObj.Parent;
                    BaseObjectManager instanceManager;
                    // Only container parents with a registered manager can be edited; any other
                    // parent type gives false with the object passed back.
                    if (BaseObject.IsSubclassOf(parentGuid.TypeID, ObjectType.Container) == true &&
                        BaseObjectManager.TryGetInstanceManager(parentGuid.TypeID, out instanceManager) == true)
                    {
                        instanceManager.TryGetCacheItem(parentGuid.TypeID, parentGuid.ID, (result, parentObj) =>
                        {
                            if (result == true && parentObj != null)
                            {
                                HashSet<IdentityGUID> childs = (parentObj as Container).Childs;
                                // If the parent's list is null or does not contain the child,
                                // nothing is written and the call reports success. This lets a
                                // delete go ahead for an object that was never linked in the list.
                                if (childs != null && childs.Contains(childObj.Identity))
                                {
                                    childs.Remove(childObj.Identity);
                                    // The identity is removed from the cached parent's set before
                                    // the save. If the save fails, the caller gets false and the
                                    // original child object.
                                    parentObj.Update((updateResult, errorMsg) =>
                                    {
                                        if (updateResult == false)
                                        {
                                            Log.WriteLog(string.Format("删除对象时 清除父容器中的子对象失败 原因：{0}", errorMsg), LogLevel.Error);
                                            resultAction.Invoke(updateResult, childObj);
                                        }
                                        else
                                        {
                                            // On success the parent's cache entry is replaced with
                                            // its entity form, and the caller gets the child's
                                            // entity form rather than the passed instance.
                                            BaseObject newObject = parentObj.SaveDataAsEntity();
                                            instanceManager.UpdateCacheItem(parentGuid.TypeID, parentGuid.ID, newObject, true);
                                            BaseObject delItem = childObj.SaveDataAsEntity();
                                            resultAction.Invoke(updateResult, delItem);
                                        }
                                    });
                                }
                                else
                                {
                                    resultAction.Invoke(true, childObj);
                                }

                            }
                            else
                            {
                                // A parent that is named but cannot be loaded from the cache
                                // counts as a failure, unlike a parent that is loaded but does not
                                // list the child.
                                Log.WriteLog(string.Format("删除对象时 清除父容器中的子对象失败 原因：未获取到父对象"), LogLevel.Error);
                                resultAction.Invoke(false, childObj);
                            }
                        });

                    }
                    else
                    {
                        resultAction.Invoke(false, childObj);
                    }
                }
                else
                {
                    resultAction.Invoke(true, childObj);
                }
            }
            else
            {
                // A null object is passed back as null together with false.
                resultAction.Invoke(false, childObj);
            }
        }

        #endregion

        private void CheckCreateObj(BaseObject baseObject, Action<YKTResultCode> resultAction)
        {
            // Only Container subtypes are checked for duplicate names; every other object passes
            // with OK. The check spans all container types at once, so two containers of different
            // subtypes still cannot share a name.
            if (BaseObject.IsSubclassOf(baseObject.ObjectType, ObjectType.Container))
            {
                string TypeId = string.Empty;
                HashSet<ObjectType> temp_changeTypes = null;
                // TypeId becomes a comma-separated list for the SQL IN clause. For example, a set
                // holding types with values 10 and 11 gives "10,11": the comma is added before
                // every item except the first. If no set is returned, the Container type's own
                // value is used alone.
                if (BaseObject.TryGetChildEntityID(ObjectType.Container, out temp_changeTypes))
                {
                    foreach (var item in temp_changeTypes)
                    {
                        if (!string.IsNullOrEmpty(TypeId))
                        {
                            TypeId += ",";
                        }
                        TypeId += ((int)item).ToString();
                    }
                }
                else
                {
                    TypeId = ((int)ObjectType.Container).ToString();
                }

                // Single quotes in the name are doubled before it is placed in the literal, so a
                // name like A'B is matched as 'A''B'. A null name is compared as an empty string.
                string sql = string.Format("select count(*) from ObjectInfo where TypeID in ({0}) and Name = '{1}'", TypeId, (baseObject.Name ?? string.Empty).Replace("'", "''"));
                DBHandler.Single.DBService.ExcuteSqlQuery(sql, (table, seleceExc) =>
                {
                    if (seleceExc == null)
                    {
                        int count = 0;
                        // The count is read only when the query returns exactly one row. A null
                        // table or any other row count leaves it at 0, which is reported as OK.
                        if (table != null && table.Rows.Count == 1)
                        {
                            count = Selnetix.Comm.Helper.DBHelper.GetData<int>(table.Rows[0][0]);
                        }
                        // Any match gives DATADOUBLE, and CreateObject passes that code straight
                        // back to its caller.
                        resultAction.Invoke(count > 0 ? YKTResultCode.DATADOUBLE : YKTResultCode.OK);
                    }
                    else
                    {
                        // A query exception gives DBError, and the caller creates nothing.
                        resultAction.Invoke(YKTResultCode.DBError);
                    }

                });
            }
            else
            {
                // Non-container objects skip the database check and succeed at once.
                resultAction.Invoke(YKTResultCode.OK);
            }
        }

        internal void DeleteObject(BaseObject baseObj, Action<YKTResultCode, BaseObject> resultAction, int messageID)
        {
            // Deletes one already loaded object. The order is: the database delete, the observer
            // notification, the device-manager removal, the relation rows, the cache entry, and
            // then the callback. Nothing after the first step runs unless the delete succeeds.
            // messageID is not read here.
            baseObj.Delete((rlt, errMsg) =>
             {
                 if (rlt)
                 {
                     // The identity is captured once and used by the notification, the relation
                     // cleanup and its error log.
                     IdentityGUID identityGuid = baseObj.Identity;
                     //通知所有观察单删除了对象
                     YKTNotificationManager.SingleInstance.NotifyDeleted(identityGuid);

                     //gateway add
                     if (BaseObject.IsSubclassOf(baseObj.ObjectType, ObjectType.MJNetDevice))
                     {
                         // Only the first matching type in this chain is handed to a device
                         // manager, and objects that match none of the four types skip this step.
                         DeviceServerManager.Single.DeleteDevice(baseObj as MJNetDevice);
                     }
                     else if (BaseObject.IsSubclassOf(baseObj.ObjectType, ObjectType.MJSerialPortDevice))
                     {
                         DeviceServerManager.Single.DeleteDevice(baseObj as MJSerialPortDevice);
                     }
                     else if (BaseObject.IsSubclassOf(baseObj.ObjectType, ObjectType.Video))
                     {
                         IPCameraManager.Single.DeleteDevice(baseObj as Video);
                     }
                     else if (BaseObject.IsSubclassOf(baseObj.ObjectType, ObjectType.LED))
                     {
                         LEDManager.Single.DeleteDevice(baseObj as LED);
                     }
                     //end

                     //移除关系表数据
                     RemoveRelation(identityGuid, deleteResult =>
                     {
                         // A failed relation cleanup is reported as DBError. By then the row is
                         // already deleted and observers have been told, so this code does not
                         // mean the object still exists.
                         if (deleteResult == false)
                         {
                             Log.WriteLog(string.Format("删除对象(类型: {0}; id: {1})数据库中的容器关系失败", identityGuid.TypeID, identityGuid.ID), LogLevel.Error);
                             // The cache entry is left in place on this path, because the return
                             // comes before the cache removal.
                             resultAction.Invoke(YKTResultCode.DBError, null);
                             return;
                         }
                         BaseObjectManager instanceManager;
                         // Both DeleteCacheItem overloads are called: one by type and ID, and one
                         // that also receives the object. If no manager is registered for the
                         // type, the cache step is skipped and the result is still OK.
                         if (BaseObjectManager.TryGetInstanceManager(baseObj.ObjectType, out instanceManager))
                         {
                             instanceManager.DeleteCacheItem(baseObj.ObjectType, baseObj.ID);
                             instanceManager.DeleteCacheItem(baseObj.ObjectType, baseObj.ID, baseObj);
                         }
                         // On success the caller gets the deleted instance itself, not an entity
                         // form.
                         resultAction.Invoke(YKTResultCode.OK, baseObj);
                     });

                 }
                 else
                 {
                     resultAction.Invoke(YKTResultCode.DBError, null);
                 }
             });
        }

        internal void DeleteObject(Operator opt, IdentityGUID identityGuid, Action<YKTResultCode, BaseObject> resultAction, int messageID)
        {
            BaseObjectManager instanceManager;
            // Deletes by identity. It loads the cached object, detaches it from its parent, and
            // then runs the object overload above. A missing manager gives ServiceError before any
            // lookup. The opt and messageID arguments are only passed along or ignored here.
            if (BaseObjectManager.TryGetInstanceManager(identityGuid.TypeID, out instanceManager))
            {
                instanceManager.TryGetCacheItem(identityGuid.TypeID, identityGuid.ID,
                    (result, deleteObj) =>
                    {
                        // The service ID is set before the result is checked, only when an
                        // object was returned.
                        if (CloudServiceManager.Single.Service != null && deleteObj != null)
                        {
                            deleteObj.ServiceID = CloudServiceManager.Single.Service.ID;
                        }
                        // Detaching from the parent comes before the row delete, so a parent that
                        // still lists the object is never left pointing at a deleted row when
                        // detaching fails.
                        if (result == true)
                        {
                            RemoveChildIdentity(deleteObj, (removeResult, newObj) =>
                            {
                                if (removeResult == true)
                                {
                                    this.DeleteObject(deleteObj, resultAction, messageID);
                                }
                                else
                                {
                                    // Any failure to detach, whether the parent is missing or its
                                    // save failed, is reported as ObjectDataInvalid, and the
                                    // object itself is not deleted.
                                    resultAction(YKTResultCode.ObjectDataInvalid, null);
                                }
                            });
                        }
                        else
                        {
                            //如果从缓存中没有获取到就直接返回成功
                            resultAction.Invoke(YKTResultCode.OK, deleteObj);
                        }
                    });
            }
            else
            {
                // The callback runs before the error is logged, so a caller reacting to
                // ServiceError may see this before the log entry exists.
                resultAction.Invoke(YKTResultCode.ServiceError, null);
                Log.WriteLog(string.Format("删除对象(类型: {0}; id: {1})失败, 原因: 没找到对象实例管理器", identityGuid.TypeID, identityGuid.ID), LogLevel.Error);
            }
        }

        /// <summary>
        /// 设置对象
        /// </summary>
        /// <param name="obj"></param>
        internal void ModifyObject(Operator opt, BaseObject obj, Action<YKTResultCode, BaseObject, BaseObject> resultAction, byte[] entityData = null)
        {
            // Saves a changed object and refreshes its cache entry. The checks come first:
            // operator, object, name, manager, and an existing cached version. The save follows,
            // then the callback, then observers and device managers with both the old and the new
            // state. entityData is not read here.
            if (opt == null || obj == null)
            {
                Log.WriteLog(string.Format("设置对象失败, 原因: 操作员为空({0}); 对象为空({1})", opt == null, obj == null), LogLevel.Error);
                if (resultAction != null)
                {
                    resultAction.Invoke(YKTResultCode.ServiceError, null, null);
                }
                return;
            }

            // An empty name is refused before the object is stamped with a service ID or touched
            // in storage.
            if (string.IsNullOrEmpty(obj.Name) == true)//名称不能为空
            {
                Log.WriteLog(string.Format("设置对象(类型: {0}; id: {1})失败, 原因: 对象名称为空", obj.TypeID, obj.ID), LogLevel.Error);
                if (resultAction != null)
                {
                    resultAction.Invoke(YKTResultCode.NameIsNull, null, null);
                }
                return;
            }
            // The service ID is stamped before the cache lookup, so the later Update writes the
            // current service's ID.
            if (CloudServiceManager.Single.Service != null)
            {
                obj.ServiceID = CloudServiceManager.Single.Service.ID;
            }
            BaseObjectManager instanceManager;
            if (BaseObjectManager.TryGetInstanceManager(obj.ObjectType, out instanceManager))
            {
                // The old cached object is fetched first. It is required twice later: as the
                // before-state in NotifyModified and as the first argument to each device
                // manager's ModifyDevice. A miss gives ObjectNotFound and the object is not saved.
                instanceManager.TryGetCacheItem(obj.ObjectType, obj.ID, (result, oldObject) =>
                {
                    if (result == true) //是否获取旧对象成功
                    {
                        BaseObject objCopy = obj;
                        //更新之前我更新防止被拖动时修改了值
                        objCopy.Update((result2, errMsg2) =>
                        {
                            // objCopy refers to the same instance as obj. After a successful
                            // Update that instance replaces the cached entry.
                            if (result2 == true)
                            {
                                //先更新
                                instanceManager.UpdateCacheItem(obj.ObjectType, obj.ID, objCopy, true);
                                // The notification and device-manager updates sit inside the null
                                // check on resultAction, so a call without a callback saves the
                                // object and refreshes the cache but sends no notification.
                                if (resultAction != null)
                                {

                                    //在 复制一份返回如果数据
                                    BaseObject newObject = objCopy.SaveDataAsEntity();
                                    // The caller's callback runs before observers are notified,
                                    // with the entity form of the saved object first and the
                                    // previously cached object second.
                                    resultAction.Invoke(YKTResultCode.OK, newObject, oldObject);
                                    YKTNotificationManager.SingleInstance.NotifyModified(oldObject, newObject);
                                    //gateway add
                                    if (BaseObject.IsSubclassOf(oldObject.ObjectType, ObjectType.MJNetDevice))
                                    {
                                        // The device type is taken from the old object, and only
                                        // the first matching type in the chain is forwarded with
                                        // its old and new versions.
                                        DeviceServerManager.Single.ModifyDevice(oldObject as MJNetDevice, newObject as MJNetDevice);
                                    }
                                    else if (BaseObject.IsSubclassOf(oldObject.ObjectType, ObjectType.Video))
                                    {
                                        IPCameraManager.Single.ModifyDevice(oldObject as Video, newObject as Video);
                                    }
                                    else if (BaseObject.IsSubclassOf(oldObject.ObjectType, ObjectType.LED))
                                    {
                                        LEDManager.Single.ModifyDevice(oldObject as LED, newObject as LED);
                                    }
                                    //end
                                }
                            }
                            else
                            {
                                // A failed save leaves the cache unchanged and gives DBError.
                                Log.WriteLog(string.Format("设置对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: {3}", obj.TypeID, objCopy.ID, objCopy.Name, errMsg2), LogLevel.Error);
                                if (resultAction != null)
                                {
                                    resultAction.Invoke(YKTResultCode.DBError, null, null);
                                }
                            }
                        });
                    }
                    else
                    {
                        // The object has to exist in the cache already; this method never creates
                        // one.
                        Log.WriteLog(string.Format("设置对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: 对象不存在", obj.TypeID, obj.ID, obj.Name), LogLevel.Error);
                        if (resultAction != null)
                        {
                            resultAction.Invoke(YKTResultCode.ObjectNotFound, null, null);
                        }
                    }
                });
            }
            else
            {
                // A type with no registered instance manager gives ServiceError.
                Log.WriteLog(string.Format("设置对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: 没找到对象管理器", obj.TypeID, obj.ID, obj.Name), LogLevel.Error);
                if (resultAction != null)
                {
                    resultAction.Invoke(YKTResultCode.ServiceError, null, null);
                }
            }
        }
        /// <summary>
        /// Does the same as the overload above without an operator. It has no null check on obj, so
        /// a null object fails when Name is read, and entityData is not read either.
        /// </summary>
        internal void ModifyObject(BaseObject obj, Action<YKTResultCode, BaseObject, BaseObject> resultAction, byte[] entityData = null)
        {
            //名称不能为空
            if (string.IsNullOrEmpty(obj.Name) == true)
            {
                Log.WriteLog(string.Format("设置对象(类型: {0}; id: {1})失败, 原因: 对象名称为空", obj.TypeID, obj.ID), LogLevel.Error);
                if (resultAction != null)
                {
                    resultAction.Invoke(YKTResultCode.NameIsNull, null, null);
                }
                return;
            }
            // The service ID is stamped before the lookup and save, as in the overload above.
            if (CloudServiceManager.Single.Service != null)
            {
                obj.ServiceID = CloudServiceManager.Single.Service.ID;
            }
            BaseObjectManager instanceManager;
            if (BaseObjectManager.TryGetInstanceManager(obj.ObjectType, out instanceManager))
            {
                // A cache miss gives ObjectNotFound; a hit supplies the old state used for
                // NotifyModified and device updates.
                instanceManager.TryGetCacheItem(obj.ObjectType, obj.ID, (result, oldObject) =>
                {
                    if (result == true) //是否获取旧对象成功
                    {
                        BaseObject objCopy = obj;
                        //更新之前我更新防止被拖动时修改了值
                        objCopy.Update((result2, errMsg2) =>
                        {
                            if (result2 == true)
                            {
                                //先更新
                                instanceManager.UpdateCacheItem(obj.ObjectType, obj.ID, objCopy, true);
                                // As above, notifications and device updates run only when a
                                // callback was passed.
                                if (resultAction != null)
                                {
                                    //在 复制一份返回如果数据
                                    BaseObject newObject = objCopy.SaveDataAsEntity();
                                    resultAction.Invoke(YKTResultCode.OK, newObject, oldObject);
                                    // Observers get the old cached object and the new entity form,
                                    // after the caller's callback has run.
                                    YKTNotificationManager.SingleInstance.NotifyModified(oldObject, newObject);
                                    //gateway add
                                    if (BaseObject.IsSubclassOf(oldObject.ObjectType, ObjectType.MJNetDevice))
                                    {
                                        DeviceServerManager.Single.ModifyDevice(oldObject as MJNetDevice, newObject as MJNetDevice);
                                    }
                                    else if (BaseObject.IsSubclassOf(oldObject.ObjectType, ObjectType.Video))
                                    {
                                        IPCameraManager.Single.ModifyDevice(oldObject as Video, newObject as Video);
                                    }
                                    else if (BaseObject.IsSubclassOf(oldObject.ObjectType, ObjectType.LED))
                                    {
                                        LEDManager.Single.ModifyDevice(oldObject as LED, newObject as LED);
                                    }
                                    //end
                                }
                            }
                            else
                            {
                                // A save failure gives DBError and leaves the cached entry as it
                                // was.
                                Log.WriteLog(string.Format("设置对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: {3}", obj.TypeID, objCopy.ID, objCopy.Name, errMsg2), LogLevel.Error);
                                if (resultAction != null)
                                {
                                    resultAction.Invoke(YKTResultCode.DBError, null, null);
                                }
                            }
                        });
                    }
                    else
                    {
                        Log.WriteLog(string.Format("设置对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: 对象不存在", obj.TypeID, obj.ID, obj.Name), LogLevel.Error);
                        if (resultAction != null)
                        {
                            resultAction.Invoke(YKTResultCode.ObjectNotFound, null, null);
                        }
                    }
                });
            }
            else
            {
                Log.WriteLog(string.Format("设置对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: 没找到对象管理器", obj.TypeID, obj.ID, obj.Name), LogLevel.Error);
                if (resultAction != null)
                {
                    resultAction.Invoke(YKTResultCode.ServiceError, null, null);
                }
            }
        }

        /// <summary>
        /// Creates an object under a container as a chain of asynchronous steps: name check,
        /// duplicate-name check, manager lookup, ID allocation, insert, AddChildIdentity,
        /// AddRelation, and then type-specific finishing. Each failure reports its own result code.
        /// Failures after the insert delete the inserted row again before reporting.
        /// </summary>
        internal void CreateObject(IdentityGUID containerIdentity, BaseObject baseObject, Action<YKTResultCode, BaseObject> resultAction)
        {
            // An empty name gives NameIsNull before any database access or ID allocation.
            if (string.IsNullOrEmpty(baseObject.Name) == true)//名称不能为空
            {
                Log.WriteLog(string.Format("创建对象(类型: {0}; id: {1})失败, 原因: 对象名称为空", baseObject.TypeID, baseObject.ID), LogLevel.Error);
                if (resultAction != null)
                {
                    resultAction.Invoke(YKTResultCode.NameIsNull, null);
                }
                return;
            }

            // For containers this queries for a duplicate name first. Any code other than OK, such
            // as DATADOUBLE or DBError, is logged and passed back unchanged.
            CheckCreateObj(baseObject, checkResultCode =>
            {
                if (YKTResultCodeHelper.IsOK(checkResultCode) == true)
                {
                    //获取对象的实例管理器
                    BaseObjectManager instanceManager;
                    // The manager is looked up before an ID is taken, so a type without a manager
                    // uses up no ID.
                    if (BaseObjectManager.TryGetInstanceManager(baseObject.ObjectType, out instanceManager))
                    {
                        //从对象标识管理器中获取一个合适对象的新id
                        int id;
                        // The new ID replaces whatever ID the object came with, and the failure
                        // logs later in this method show this allocated ID.
                        if (ObjectIDManager.Single.TryGetObjectID(baseObject.ObjectType, out id))
                        {
                            //将新的id赋值
                            baseObject.ID = id;

                            // The service ID is stamped before the insert so the stored row
                            // carries it.
                            if (CloudServiceManager.Single.Service != null)
                            {
                                baseObject.ServiceID = CloudServiceManager.Single.Service.ID;
                            }

                            //插入对象
                            baseObject.Insert((rlt, errMsg) =>
                            {
                                // An insert failure needs no cleanup, because nothing else has
                                // been written yet.
                                if (rlt == true)
                                {
                                    //添加子对象
                                    AddChildIdentity(containerIdentity, baseObject, (addChildResult, parentObj) =>
                                    {
                                        // Success here means the parent container now lists the
                                        // new object and has been saved. parentObj is the parent's
                                        // entity form, used below as the parent in NotifyAdded.
                                        if (addChildResult == true)
                                        {
                                            //添加关系
                                            AddRelation(containerIdentity, new IdentityGUID(baseObject.ObjectType, baseObject.ID,0),addResult =>
                                            {
                                                // The identity given to AddRelation carries service
                                                // ID 0; AddRelation replaces it with the current
                                                // service's ID whenever one is set.
                                                if (addResult == true)
                                                {
                                                    // This entity form is what the default branch caches
                                                    // and returns. The device branches instead cache and
                                                    // return the baseObject instance itself.
                                                    BaseObject tmpBaseObject = baseObject.SaveDataAsEntity();

                                                    // gateway
                                                    if (BaseObject.IsSubclassOf(baseObject.ObjectType, ObjectType.MJNetDevice))
                                                    {
                                                        var tmpMj = baseObject as MJNetDevice;
                                                        // The network door controller's doors are created as
                                                        // separate objects with this device as their
                                                        // container. A null or empty door list takes the
                                                        // branch below, which gives the device an empty
                                                        // child list.
                                                        var doorList = DeviceServerManager.Single.CreateDoorList(tmpMj);
                                                        if (doorList != null && doorList.Count > 0)
                                                        {
                                                            var identityList = new HashSet<IdentityGUID>();
                                                            var doorObjList = new List<BaseObject>();
                                                            // Doors are created one after another. The next door
                                                            // starts only when nextAction is called from the
                                                            // previous door's callback, and the final lambda
                                                            // runs after the last one. Each door goes through
                                                            // this same method, including AddChildIdentity with
                                                            // the device as parent, so it attaches only when the
                                                            // device's type counts as a Container subtype there.
                                                            CommFunction.AsynForeachList(doorList, (doorItem, nextAction) =>
                                                            {
                                                                // The result code of a door's creation is not
                                                                // checked; a failed door's null object is skipped
                                                                // and the loop goes on to the next one.
                                                                CreateObject(tmpMj.Identity, doorItem, (resultCode, newObject) =>
                                                               {
                                                                   if (newObject != null)
                                                                   {
                                                                       doorObjList.Add(newObject);
                                                                       identityList.Add(newObject.Identity);
                                                                       instanceManager.AddCacheItem(newObject.ObjectType, newObject.ID, newObject);
                                                                   }
                                                                   nextAction();
                                                               });
                                                            }, () =>
                                                                {
                                                                    // The collected door identities replace the device's
                                                                    // Childs set, so only doors that were actually
                                                                    // created are listed.
                                                                    tmpMj.Childs = identityList;
                                                                    instanceManager.AddCacheItem(tmpMj.ObjectType, tmpMj.ID, tmpMj);
                                                                    // Observers learn about the device under its parent
                                                                    // first, and then about each door under the device,
                                                                    // in creation order.
                                                                    YKTNotificationManager.SingleInstance.NotifyAdded(parentObj, tmpMj);
                                                                    doorObjList.ForEach(c =>
                                                                        {
                                                                            YKTNotificationManager.SingleInstance.NotifyAdded(tmpMj, c);
                                                                        });
                                                                    if (resultAction != null)
                                                                    {
                                                                        // The caller is answered before the device is handed
                                                                        // to DeviceServerManager. The second argument of
                                                                        // AddDevice is null here, so no completion is
                                                                        // awaited.
                                                                        resultAction(YKTResultCode.OK, tmpMj);
                                                                    }
                                                                    DeviceServerManager.Single.AddDevice(tmpMj, null);
                                                                }
                                                            );
                                                        }
                                                        else
                                                        {
                                                            // With no doors, the device is cached and announced
                                                            // with an empty child set, so Childs is never left
                                                            // null on this path.
                                                            var identityList = new HashSet<IdentityGUID>();
                                                            tmpMj.Childs = identityList;
                                                            instanceManager.AddCacheItem(tmpMj.ObjectType, tmpMj.ID, tmpMj);
                                                            YKTNotificationManager.SingleInstance.NotifyAdded(parentObj, tmpMj);
                                                            if (resultAction != null)
                                                            {
                                                                resultAction(YKTResultCode.OK, tmpMj);
                                                            }
                                                            DeviceServerManager.Single.AddDevice(tmpMj, null);
                                                        }
                                                    }
                                                    else if (BaseObject.IsSubclassOf(baseObject.ObjectType, ObjectType.MJSerialPortDevice))
                                                    {
                                                        // The serial-port device follows the same pattern as
                                                        // the network device above, using the
                                                        // single-argument AddDevice. Here the door list is
                                                        // used without a null check.
                                                        var tmpMj = baseObject as MJSerialPortDevice;
                                                        var doorList = DeviceServerManager.Single.CreateDoorList(tmpMj);
                                                        // A non-empty list starts the same sequential door
                                                        // creation as for the network device.
                                                        if (doorList.Count > 0)
                                                        {
                                                            var identityList = new HashSet<IdentityGUID>();
                                                            var doorObjList = new List<BaseObject>();
                                                            CommFunction.AsynForeachList(doorList, (doorItem, nextAction) =>
                                                            {
                                                                CreateObject(tmpMj.Identity, doorItem, (resultCode, newObject) =>
                                                                {
                                                                    if (newObject != null)
                                                                    {
                                                                        doorObjList.Add(newObject);
                                                                        identityList.Add(newObject.Identity);
                                                                        instanceManager.AddCacheItem(newObject.ObjectType, newObject.ID, newObject);
                                                                    }
                                                                    nextAction();
                                                                });
                                                            }, () =>
                                                            {
                                                                // As with the network device, the created doors
                                                                // become the device's complete child list before it
                                                                // is cached and announced.
                                                                tmpMj.Childs = identityList;
                                                                instanceManager.AddCacheItem(tmpMj.ObjectType, tmpMj.ID, tmpMj);
                                                                YKTNotificationManager.SingleInstance.NotifyAdded(parentObj, tmpMj);
                                                                doorObjList.ForEach(c =>
                                                                {
                                                                    YKTNotificationManager.SingleInstance.NotifyAdded(tmpMj, c);
                                                                });
                                                                if (resultAction != null)
                                                                {
                                                                    resultAction(YKTResultCode.OK, tmpMj);
                                                                }
                                                                DeviceServerManager.Single.AddDevice(tmpMj);
                                                            }
                                                        );
                                                        }
                                                        else
                                                        {
                                                            // The empty case still caches, announces and
                                                            // registers the device.
                                                            var identityList = new HashSet<IdentityGUID>();
                                                            tmpMj.Childs = identityList;
                                                            instanceManager.AddCacheItem(tmpMj.ObjectType, tmpMj.ID, tmpMj);
                                                            YKTNotificationManager.SingleInstance.NotifyAdded(parentObj, tmpMj);
                                                            if (resultAction != null)
                                                            {
                                                                resultAction(YKTResultCode.OK, tmpMj);
                                                            }
                                                            DeviceServerManager.Single.AddDevice(tmpMj);
                                                        }
                                                    }
                                                    else if (BaseObject.IsSubclassOf(baseObject.ObjectType, ObjectType.Video))
                                                    {
                                                        // Cameras are registered with IPCameraManager before
                                                        // they are cached and announced. The cache holds the
                                                        // live instance, keyed by the type and ID from the
                                                        // entity form.
                                                        var video = baseObject as Video;
                                                        IPCameraManager.Single.AddDevice(video);
                                                        instanceManager.AddCacheItem(tmpBaseObject.ObjectType, tmpBaseObject.ID, video);
                                                        YKTNotificationManager.SingleInstance.NotifyAdded(parentObj, video);
                                                        if (resultAction != null)
                                                        {
                                                            resultAction(YKTResultCode.OK, video);
                                                        }
                                                    }
                                                    else if (BaseObject.IsSubclassOf(baseObject.ObjectType, ObjectType.LED))
                                                    {
                                                        // LED objects are handled the same way as cameras,
                                                        // using LEDManager.
                                                        var led = baseObject as LED;
                                                        LEDManager.Single.AddDevice(led);
                                                        instanceManager.AddCacheItem(tmpBaseObject.ObjectType, tmpBaseObject.ID, led);
                                                        YKTNotificationManager.SingleInstance.NotifyAdded(parentObj, led);
                                                        if (resultAction != null)
                                                        {
                                                            resultAction(YKTResultCode.OK, led);
                                                        }
                                                    }

                                                    //end
                                                    else
                                                    {
                                                        //添加对象到相应实例管理器
                                                        instanceManager.AddCacheItem(tmpBaseObject.ObjectType, tmpBaseObject.ID, tmpBaseObject);
                                                        // Every other type is cached and announced in its
                                                        // entity form, which is also what the caller
                                                        // receives.
                                                        YKTNotificationManager.SingleInstance.NotifyAdded(parentObj, tmpBaseObject);

                                                        if (resultAction != null)
                                                        {
                                                            resultAction(YKTResultCode.OK, tmpBaseObject);
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    // 回退
                                                    baseObject.Delete(null);
                                                    // If the relation row cannot be written, the
                                                    // inserted row is deleted again without waiting for
                                                    // the result. The parent's Childs entry added by
                                                    // AddChildIdentity stays in place.
                                                    Log.WriteLog(string.Format("创建对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: 添加容器关系数据库失败", baseObject.TypeID, baseObject.ID, baseObject.Name), LogLevel.Error);
                                                    if (resultAction != null)
                                                    {
                                                        resultAction.Invoke(YKTResultCode.DBError, null);
                                                    }
                                                }
                                            });
                                        }
                                        else
                                        {
                                            // 回退
                                            baseObject.Delete(null);
                                            // If the object cannot be linked into its parent, the
                                            // inserted row is deleted again and the caller gets
                                            // DBError.
                                            Log.WriteLog(string.Format("创建对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: 添加子对象失败", baseObject.TypeID, baseObject.ID, baseObject.Name), LogLevel.Error);
                                            if (resultAction != null)
                                            {
                                                resultAction.Invoke(YKTResultCode.DBError, null);
                                            }
                                        }
                                    });
                                }
                                else
                                {
                                    // Nothing was written, so the insert's error message is only
                                    // logged and the caller gets DBError.
                                    Log.WriteLog(string.Format("创建对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: {3}", baseObject.TypeID, baseObject.ID, baseObject.Name, errMsg), LogLevel.Error);
                                    if (resultAction != null)
                                    {
                                        resultAction.Invoke(YKTResultCode.DBError, null);
                                    }
                                }
                            });
                        }
                        else
                        {
                            // A failed ID allocation is reported as ServiceError, the
                            // same code as a missing manager.
                            Log.WriteLog(string.Format("创建对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: 无法为对象分配id", baseObject.TypeID, baseObject.ID, baseObject.Name), LogLevel.Error);
                            // The object keeps the ID it came with, and that ID appears in this
                            // log line.
                            if (resultAction != null)
                            {
                                resultAction.Invoke(YKTResultCode.ServiceError, null);
                            }
                        }
                    }
                    else
                    {
                        // This is reached after a successful duplicate check, but before any ID
                        // allocation or write.
                        Log.WriteLog(string.Format("创建对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: 没找到对象实例管理器", baseObject.TypeID, baseObject.ID, baseObject.Name), LogLevel.Error);
                        if (resultAction != null)
                        {
                            resultAction.Invoke(YKTResultCode.ServiceError, null);
                        }
                    }

                }
                else
                {
                    // The code from CheckCreateObj, for example DATADOUBLE for a duplicate
                    // container name, appears in the log and is passed to the caller unchanged.
                    Log.WriteLog(string.Format("创建对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: {3}", baseObject.TypeID, baseObject.ID, baseObject.Name, checkResultCode), LogLevel.Error);
                    if (resultAction != null)
                    {
                        resultAction(checkResultCode, null);
                    }
                }
            });
        }

        //bh
        internal void CreateObjectForBHDevice(IdentityGUID containerIdentity, BHCommDevice baseObject, BLInitDeviceInfo bLInitDeviceInfo, Action<YKTResultCode, BaseObject> resultAction)
        {
            // Follows the CreateObject chain for a BHCommDevice, but always builds doors from the
            // given init info. It answers the caller only after the device manager has added the
            // device. This path does not stamp ServiceID on the object itself.
            if (string.IsNullOrEmpty(baseObject.Name) == true)//名称不能为空
            {
                Log.WriteLog(string.Format("创建对象(类型: {0}; id: {1})失败, 原因: 对象名称为空", baseObject.TypeID, baseObject.ID), LogLevel.Error);
                if (resultAction != null)
                {
                    resultAction.Invoke(YKTResultCode.NameIsNull, null);
                }
                return;
            }

            // For containers, the same duplicate-name check runs as in CreateObject.
            CheckCreateObj(baseObject, checkResultCode =>
            {
                if (YKTResultCodeHelper.IsOK(checkResultCode) == true)
                {
                    //获取对象的实例管理器
                    BaseObjectManager instanceManager;
                    if (BaseObjectManager.TryGetInstanceManager(baseObject.ObjectType, out instanceManager))
                    {
                        //从对象标识管理器中获取一个合适对象的新id
                        int id;
                        // A new ID is always allocated; the object's incoming ID is overwritten.
                        if (ObjectIDManager.Single.TryGetObjectID(baseObject.ObjectType, out id))
                        {
                            baseObject.ID = id;
                            //插入对象
                            baseObject.Insert((rlt, errMsg) =>
                            {
                                // Failures after this point delete the inserted row again, as in
                                // CreateObject.
                                if (rlt == true)
                                {
                                    //添加子对象
                                    AddChildIdentity(containerIdentity, baseObject, (addChildResult, parentObj) =>
                                    {
                                        if (addChildResult == true)
                                        {
                                            //添加关系
                                            AddRelation(containerIdentity, new IdentityGUID(baseObject.ObjectType, baseObject.ID, 0), addResult =>
                                            {
                                                if (addResult == true)
                                                {
                                                    // The return value is not kept, and the live device
                                                    // instance is cached and announced below.
                                                    baseObject.SaveDataAsEntity();
                                                    // BHCommDevice is assignable to MJNetDevice, so the
                                                    // network-device overloads of CreateDoorList and
                                                    // AddDevice serve it.
                                                    MJNetDevice tmpMj = baseObject;
                                                    // The init info decides which doors are created for
                                                    // this device.
                                                    var doorList = DeviceServerManager.Single.CreateDoorList(tmpMj, bLInitDeviceInfo);
                                                    var identityList = new HashSet<IdentityGUID>();
                                                    var doorObjList = new List<BaseObject>();
                                                    // Doors are created one at a time through
                                                    // CreateObject, with the device as container. Failed
                                                    // doors return a null object and are left out of the
                                                    // list.
                                                    CommFunction.AsynForeachList(doorList, (doorItem, nextAction) =>
                                                    {
                                                        CreateObject(tmpMj.Identity, doorItem, (resultCode, newObject) =>
                                                        {
                                                            if (newObject != null)
                                                            {
                                                                doorObjList.Add(newObject);
                                                                identityList.Add(newObject.Identity);
                                                                instanceManager.AddCacheItem(newObject.ObjectType, newObject.ID, newObject);
                                                            }
                                                            nextAction();
                                                        });
                                                    }, () =>
                                                        {
                                                            // Only doors that were created successfully become
                                                            // the device's children before it is cached and
                                                            // announced.
                                                            tmpMj.Childs = identityList;
                                                            instanceManager.AddCacheItem(tmpMj.ObjectType, tmpMj.ID, tmpMj);
                                                            YKTNotificationManager.SingleInstance.NotifyAdded(parentObj, tmpMj);
                                                            doorObjList.ForEach(c =>
                                                            {
                                                                YKTNotificationManager.SingleInstance.NotifyAdded(tmpMj, c);
                                                            });

                                                            //bh 添加设备并连接
                                                            DeviceServerManager.Single.AddDevice(tmpMj, isOK =>
                                                            {
                                                                // Unlike the network-device path in CreateObject,
                                                                // the caller is answered only after AddDevice
                                                                // reports back. The isOK flag is not checked, so the
                                                                // result is OK either way.
                                                                if (resultAction != null)
                                                                {
                                                                    resultAction(YKTResultCode.OK, tmpMj);
                                                                }
                                                            });
                                                        }
                                                    );
                                                }
                                                else
                                                {
                                                    // 回退
                                                    baseObject.Delete(null);
                                                    // The rollback deletes the inserted row and reports
                                                    // DBError.
                                                    Log.WriteLog(string.Format("创建对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: 添加容器关系数据库失败", baseObject.TypeID, baseObject.ID, baseObject.Name), LogLevel.Error);
                                                    if (resultAction != null)
                                                    {
                                                        resultAction.Invoke(YKTResultCode.DBError, null);
                                                    }
                                                }
                                            });
                                        }
                                        else
                                        {
                                            // 回退
                                            baseObject.Delete(null);
                                            // If the object cannot be linked into its parent, the
                                            // inserted row is deleted again and the caller gets
                                            // DBError.
                                            Log.WriteLog(string.Format("创建对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: 添加子对象失败", baseObject.TypeID, baseObject.ID, baseObject.Name), LogLevel.Error);
                                            if (resultAction != null)
                                            {
                                                resultAction.Invoke(YKTResultCode.DBError, null);
                                            }
                                        }
                                    });
                                }
                                else
                                {
                                    // The insert failed, so nothing is rolled back.
                                    Log.WriteLog(string.Format("创建对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: {3}", baseObject.TypeID, baseObject.ID, baseObject.Name, errMsg), LogLevel.Error);
                                    if (resultAction != null)
                                    {
                                        resultAction.Invoke(YKTResultCode.DBError, null);
                                    }
                                }
                            });
                        }
                        else
                        {
                            Log.WriteLog(string.Format("创建对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: 无法为对象分配id", baseObject.TypeID, baseObject.ID, baseObject.Name), LogLevel.Error);
                            if (resultAction != null)
                            {
                                resultAction.Invoke(YKTResultCode.ServiceError, null);
                            }
                        }
                    }
                    else
                    {
                        Log.WriteLog(string.Format("创建对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: 没找到对象实例管理器", baseObject.TypeID, baseObject.ID, baseObject.Name), LogLevel.Error);
                        if (resultAction != null)
                        {
                            resultAction.Invoke(YKTResultCode.ServiceError, null);
                        }
                    }

                }
                else
                {
                    Log.WriteLog(string.Format("创建对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: {3}", baseObject.TypeID, baseObject.ID, baseObject.Name, checkResultCode), LogLevel.Error);
                    if (resultAction != null)
                    {
                        resultAction(checkResultCode, null);
                    }
                }
            });
        }

        /// <summary>
        /// Creates a CU5816A device through the same chain as CreateObject. It creates no doors:
        /// the device is cached with an empty child set, announced, reported to the caller, and
        /// only then added to DeviceServerManager. The init info argument is not read in this
        /// method.
        /// </summary>
        internal void CreateObjectForCU5816ADevice(IdentityGUID containerIdentity, CU5816A baseObject, CU5816InitDeviceInfo cu5816InitDeviceInfo, Action<YKTResultCode, BaseObject> resultAction)
        {
            if (string.IsNullOrEmpty(baseObject.Name) == true)//名称不能为空
            {
                Log.WriteLog(string.Format("创建对象(类型: {0}; id: {1})失败, 原因: 对象名称为空", baseObject.TypeID, baseObject.ID), LogLevel.Error);
                if (resultAction != null)
                {
                    resultAction.Invoke(YKTResultCode.NameIsNull, null);
                }
                return;
            }

            CheckCreateObj(baseObject, checkResultCode =>
            {
                // A duplicate-name result or a query error is passed straight back to the caller.
                if (YKTResultCodeHelper.IsOK(checkResultCode) == true)
                {
                    //获取对象的实例管理器
                    BaseObjectManager instanceManager;
                    if (BaseObjectManager.TryGetInstanceManager(baseObject.ObjectType, out instanceManager))
                    {
                        //从对象标识管理器中获取一个合适对象的新id
                        int id;
                        // ID allocation replaces any incoming ID before the insert.
                        if (ObjectIDManager.Single.TryGetObjectID(baseObject.ObjectType, out id))
                        {
                            baseObject.ID = id;
                            //插入对象
                            baseObject.Insert((rlt, errMsg) =>
                            {
                                if (rlt == true)
                                {
                                    //添加子对象
                                    AddChildIdentity(containerIdentity, baseObject, (addChildResult, parentObj) =>
                                    {
                                        if (addChildResult == true)
                                        {
                                            //添加关系
                                            AddRelation(containerIdentity, new IdentityGUID(baseObject.ObjectType, baseObject.ID, 0), addResult =>
                                            {
                                                if (addResult == true)
                                                {
                                                    // The return value is not kept; the live instance is
                                                    // what gets cached and returned.
                                                    baseObject.SaveDataAsEntity();
                                                    var identityList = new HashSet<IdentityGUID>();
                                                    var doorObjList = new List<BaseObject>();
                                                    // CU5816A is assignable to MJNetDevice, so it is
                                                    // cached and registered through the network-device
                                                    // path with an empty Childs set.
                                                    MJNetDevice tmpMj = baseObject;
                                                    tmpMj.Childs = identityList;
                                                    instanceManager.AddCacheItem(tmpMj.ObjectType, tmpMj.ID, tmpMj);
                                                    YKTNotificationManager.SingleInstance.NotifyAdded(parentObj, tmpMj);
                                                    // doorObjList is never filled here, so no door
                                                    // notifications are sent.
                                                    doorObjList.ForEach(c =>
                                                    {
                                                        YKTNotificationManager.SingleInstance.NotifyAdded(tmpMj, c);
                                                    });

                                                    if (resultAction != null)
                                                    {
                                                        resultAction(YKTResultCode.OK, tmpMj);
                                                    }

                                                    // The null second argument means no completion
                                                    // callback is awaited, and the caller has already
                                                    // been answered.
                                                    DeviceServerManager.Single.AddDevice(tmpMj, null);
                                                }
                                                else
                                                {
                                                    // 回退
                                                    baseObject.Delete(null);
                                                    // If the relation row cannot be written, the
                                                    // inserted row is deleted again and the caller gets
                                                    // DBError.
                                                    Log.WriteLog(string.Format("创建对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: 添加容器关系数据库失败", baseObject.TypeID, baseObject.ID, baseObject.Name), LogLevel.Error);
                                                    if (resultAction != null)
                                                    {
                                                        resultAction.Invoke(YKTResultCode.DBError, null);
                                                    }
                                                }
                                            });
                                        }
                                        else
                                        {
                                            // 回退
                                            baseObject.Delete(null);
                                            // If the parent cannot be updated, the inserted row is
                                            // deleted again and the caller gets DBError.
                                            Log.WriteLog(string.Format("创建对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: 添加子对象失败", baseObject.TypeID, baseObject.ID, baseObject.Name), LogLevel.Error);
                                            if (resultAction != null)
                                            {
                                                resultAction.Invoke(YKTResultCode.DBError, null);
                                            }
                                        }
                                    });
                                }
                                else
                                {
                                    Log.WriteLog(string.Format("创建对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: {3}", baseObject.TypeID, baseObject.ID, baseObject.Name, errMsg), LogLevel.Error);
                                    if (resultAction != null)
                                    {
                                        resultAction.Invoke(YKTResultCode.DBError, null);
                                    }
                                }
                            });
                        }
                        else
                        {
                            Log.WriteLog(string.Format("创建对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: 无法为对象分配id", baseObject.TypeID, baseObject.ID, baseObject.Name), LogLevel.Error);
                            if (resultAction != null)
                            {
                                resultAction.Invoke(YKTResultCode.ServiceError, null);
                            }
                        }
                    }
                    else
                    {
                        Log.WriteLog(string.Format("创建对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: 没找到对象实例管理器", baseObject.TypeID, baseObject.ID, baseObject.Name), LogLevel.Error);
                        if (resultAction != null)
                        {
                            resultAction.Invoke(YKTResultCode.ServiceError, null);
                        }
                    }

                }
                else
                {
                    Log.WriteLog(string.Format("创建对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: {3}", baseObject.TypeID, baseObject.ID, baseObject.Name, checkResultCode), LogLevel.Error);
                    if (resultAction != null)
                    {
                        resultAction(checkResultCode, null);
                    }
                }
            });
        }

        internal void GetObject(Operator opt, IdentityGUID identityGuid, Action<YKTResultCode, BaseObject> resultAction)
        {
            // Without a callback there is no way to report a result, so the call returns without
            // any lookup.
            if (resultAction == null)
            {
                return;
            }

            if (opt == null)
            {
                // A missing operator gives AccountNotFound before the cache is touched.
                resultAction.Invoke(YKTResultCode.AccountNotFound, null);
                return;
            }

            //从相关的容器中获取对象
            GetObject(identityGuid, resultAction);
        }

        public void GetObject(IdentityGUID identity, Action<YKTResultCode, BaseObject> resultAction)
        {
            BaseObjectManager instanceManager;
            // The manager is chosen by the identity's type. An unknown type is logged and gives
            // ServiceError.
            if (BaseObjectManager.TryGetInstanceManager(identity.TypeID, out instanceManager))
            {
                instanceManager.TryGetCacheItem(identity.TypeID, identity.ID, (result, getObject) =>
                {
                    if (result == true)
                    {
                        // On a hit the caller gets the entity form produced by SaveDataAsEntity,
                        // not the cached instance. A miss gives ObjectNotFound and no log entry.
                        resultAction.Invoke(YKTResultCode.OK, getObject.SaveDataAsEntity());
                    }
                    else
                    {
                        resultAction.Invoke(YKTResultCode.ObjectNotFound, null);
                    }
                });
            }
            else
            {
                Log.WriteLog(string.Format("获取对象失败, 原因: 没有找到对象类型为({0})的对象实例管理器", identity.TypeID), LogLevel.Error);
                // The log line records only the type ID, because no object was loaded.
                resultAction.Invoke(YKTResultCode.ServiceError, null);
            }
        }


        /// <summary>
        /// 加载开始
        /// </summary>
        public event EventHandler BeginLoading;

        /// <summary>
        /// 加载开始--触发事件
        /// </summary>
        protected virtual void OnBeginLoading()
        {
            // The null check skips raising the event when there are no subscribers; the sender is
            // this tree and the arguments carry no data.
            if (BeginLoading != null)
            {
                BeginLoading(this, new EventArgs());
            }
        }

        /// <summary>
        /// 加载结束
        /// </summary>
        public event EventHandler EndLoading;
        /// <summary>
        /// 加载结束--触发事件
        /// </summary>
        protected virtual void OnEndLoading()
        {
            // Raised in the same way as BeginLoading: only when at least one handler is attached,
            // with empty event arguments.
            if (EndLoading != null)
            {
                EndLoading(this, new EventArgs());
            }
        }
    }
}
