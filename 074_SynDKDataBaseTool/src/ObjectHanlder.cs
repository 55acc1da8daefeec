/*
 * Creates, modifies and reads objects in the new database through BaseObject's Insert, Update and
 * Delete callbacks, and keeps each type's BaseObjectManager cache in step with those writes. Every
 * public method reports through a callback with a YKTResultCode. The steps are chained inside
 * callbacks, so each one starts only after the previous one has called back with success.
 * CreateObject runs ID allocation, insert, container link, relation row and cache insert in that
 * order, and CreateObjectV2 builds on it to add a device's doors one after another. Callers
 * receive the result of SaveDataAsEntity, not the object they passed in.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.OleDb;
using Selnetix.Comm;
using Selnetix.DataBase;
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;
using Selnetix.YKT.DBManager;

namespace SynDKDataBaseTool
{
    /// <summary>
    /// 在新版一卡通数据库（DBHandler）中创建、修改、获取对象，并维护对象缓存
    /// </summary>
    public class ObjectHanlder
    {
        private static ObjectHanlder m_Single;
        /// <summary>
        /// Created lazily on first access, with a parameterless constructor.
        /// </summary>
        public static ObjectHanlder Single
        {
            get
            {
                if (m_Single == null)
                {
                    m_Single = new ObjectHanlder();
                }
                return m_Single;
            }
        }

        /// <summary>
        /// 获取对象（缓存中的副本）
        /// </summary>
        public void GetObject(IdentityGUID identityGuid, Action<YKTResultCode, BaseObject> resultAction)
        {
            BaseObjectManager instanceManager;
            // The manager is looked up by the identity's type; an unknown type gives
            // ObjectNotFound without touching the cache.
            if (!BaseObjectManager.TryGetInstanceManager(identityGuid.TypeID, out instanceManager))
            {
                resultAction(YKTResultCode.ObjectNotFound, null);
                return;
            }
            instanceManager.TryGetCacheItem<ObjectType, int, BaseObject>(identityGuid.TypeID, identityGuid.ID, (result, getObject) =>
            {
                // On a cache miss getObject is not used, and null is passed with ObjectNotFound.
                resultAction(result ? YKTResultCode.OK : YKTResultCode.ObjectNotFound, result ? getObject.SaveDataAsEntity() : null);
            });
        }

        /// <summary>
        /// 修改对象：写库后更新缓存，回调新对象与修改前的对象
        /// </summary>
        public void ModifyObject(BaseObject obj, Action<YKTResultCode, BaseObject, BaseObject> resultAction)
        {
            BaseObjectManager instanceManager;
            // Checked first, so an object without a name fails with NameIsNull before any lookup
            // or write.
            if (string.IsNullOrEmpty(obj.Name))
            {
                resultAction(YKTResultCode.NameIsNull, null, null);
                return;
            }
            if (!BaseObjectManager.TryGetInstanceManager(obj.ObjectType, out instanceManager))
            {
                resultAction(YKTResultCode.ObjectNotFound, null, null);
                return;
            }
            // The object must already be cached under its type and ID. oldObject is that cached
            // item, returned as the third callback argument so the caller can compare old and new.
            instanceManager.TryGetCacheItem<ObjectType, int, BaseObject>(obj.ObjectType, obj.ID, (result, oldObject) =>
            {
                if (!result)
                {
                    resultAction(YKTResultCode.ObjectNotFound, null, null);
                    return;
                }
                obj.Update((updateResult, errMsg) =>
                {
                    if (updateResult)
                    {
                        // The cache is replaced only after the database update succeeds, so a
                        // failed update leaves the cache as it was.
                        instanceManager.UpdateCacheItem<ObjectType, int, BaseObject>(obj.ObjectType, obj.ID, obj.SaveDataAsEntity(), true);
                        resultAction(YKTResultCode.OK, obj.SaveDataAsEntity(), oldObject);
                    }
                    else
                    {
                        Log.WriteLog(string.Format("修改对象(类型: {0}; id: {1})失败, 原因: {2}", obj.TypeID, obj.ID, errMsg), LogLevel.Warn);
                        // The database error text goes only to the log; the caller sees DBError.
                        resultAction(YKTResultCode.DBError, null, null);
                    }
                });
            });
        }

        /// <summary>
        /// 在容器下创建对象：分配ID、写库、加入容器、写容器关系、加入缓存
        /// </summary>
        public void CreateObject(IdentityGUID containerIdentity, BaseObject baseObject, Action<YKTResultCode, BaseObject> resultAction)
        {
            BaseObjectManager instanceManager;
            int id;
            if (string.IsNullOrEmpty(baseObject.Name))
            {
                resultAction(YKTResultCode.NameIsNull, null);
                return;
            }
            // The ID is taken only if the manager was found, and nothing is written if either step
            // fails.
            if (!BaseObjectManager.TryGetInstanceManager(baseObject.ObjectType, out instanceManager)
                || !ObjectIDManager.Single.TryGetObjectID(baseObject.ObjectType, out id))
            {
                resultAction(YKTResultCode.ObjectNotFound, null);
                return;
            }
            // The ID is set before Insert so the inserted row and the later container and relation
            // steps all use it.
            baseObject.ID = id;
            baseObject.Insert((insertResult, errMsg) =>
            {
                if (!insertResult)
                {
                    Log.WriteLog(string.Format("创建对象(类型: {0}; 名称: {1})失败, 原因: {2}", baseObject.TypeID, baseObject.Name, errMsg), LogLevel.Warn);
                    resultAction(YKTResultCode.DBError, null);
                    return;
                }
                // From here on the row exists, so each failure below deletes it again with
                // Delete(null) before reporting.
                AddChildIdentity(containerIdentity, baseObject, (addChildResult) =>
                {
                    if (!addChildResult)
                    {
                        baseObject.Delete(null);
                        resultAction(YKTResultCode.AddChildIdentityError, null);
                        return;
                    }
                    // The relation row is written only after the container holds the child.
                    AddRelation(containerIdentity, baseObject.Identity, (addResult) =>
                    {
                        if (!addResult)
                        {
                            baseObject.Delete(null);
                            resultAction(YKTResultCode.AddRelationError, null);
                            return;
                        }
                        // Added to the cache only when every database step above has succeeded.
                        instanceManager.AddCacheItem<ObjectType, int, BaseObject>(baseObject.ObjectType, baseObject.ID, baseObject.SaveDataAsEntity());
                        resultAction(YKTResultCode.OK, baseObject.SaveDataAsEntity());
                    });
                });
            });
        }

        /// <summary>
        /// 创建设备，再按老库的门信息（按端口号）在设备下创建门
        /// </summary>
        public void CreateObjectV2(IdentityGUID containerIdentity, BaseObject baseObject, List<DoorInfo> doorInfo, Action<YKTResultCode, BaseObject> resultAction)
        {
            // Creates the device first. Doors are attempted only when that succeeded, a door list
            // was given and the device class has a known door type.
            CreateObject(containerIdentity, baseObject, (resultCode, newObject) =>
            {
                // Only MJNetDevice and MJSerialPortDevice supply a DoorType; any other object gets
                // Unknown and is created without doors.
                ObjectType doorType = baseObject is MJNetDevice ? (baseObject as MJNetDevice).DoorType
                    : baseObject is MJSerialPortDevice ? (baseObject as MJSerialPortDevice).DoorType : ObjectType.Unknown;
                if (!resultCode.IsOK() || doorInfo == null || doorType == ObjectType.Unknown)
                {
                    resultAction(resultCode, newObject);
                    return;
                }
                // Doors are created one at a time. nextAction starts the next door only after the
                // previous CreateObject calls back, whatever its result, so a door that fails is
                // skipped and the caller gets the device's own result code.
                CommFunction.AsynForeachList(doorInfo, (item, nextAction) =>
                {
                    var door = BaseObject.Create(doorType) as Door;
                    door.Name = item.Name;
                    // Tag holds the old port number, so a device with rows for ports 1 and 2 gets
                    // two doors tagged 1 and 2.
                    door.Tag = item.PortNum;
                    door.ServiceID = newObject.ServiceID;
                    // Each door becomes a child of the new device, so the device type must derive
                    // from Container for AddChildIdentity to accept it.
                    CreateObject(newObject.Identity, door, (doorResult, newDoor) =>
                    {
                        nextAction();
                    });
                }, () =>
                {
                    resultAction(resultCode, newObject);
                });
            });
        }

        /// <summary>
        /// 把子对象加入容器（容器须在缓存中），更新两者的数据库记录与缓存
        /// </summary>
        private void AddChildIdentity(IdentityGUID parentGuid, BaseObject childObject, Action<bool> resultAction)
        {
            BaseObjectManager instanceManager;
            // The parent's type must derive from Container and the parent must be in its manager's
            // cache; otherwise the result is false with nothing changed.
            if (!BaseObject.IsSubclassOf(parentGuid.TypeID, ObjectType.Container) || !BaseObjectManager.TryGetInstanceManager(parentGuid.TypeID, out instanceManager))
            {
                resultAction(false);
                return;
            }
            instanceManager.TryGetCacheItem<ObjectType, int, BaseObject>(parentGuid.TypeID, parentGuid.ID, (result, parentObj) =>
            {
                if (!result || parentObj == null)
                {
                    resultAction(false);
                    return;
                }
                (parentObj as Container).Childs.Add(childObject.Identity);
                // Both links are set in memory before any write: the container gets the child's
                // identity and the child gets the parent's.
                childObject.Parent = parentObj.Identity;
                // The container row is written first and its cache refreshed. The child's Update
                // then stores the Parent link, and its result becomes the overall result.
                parentObj.Update((updateResult, errorStr) =>
                {
                    if (!updateResult)
                    {
                        resultAction(false);
                        return;
                    }
                    instanceManager.UpdateCacheItem<ObjectType, int, BaseObject>(parentGuid.TypeID, parentGuid.ID, parentObj.SaveDataAsEntity(), true);
                    childObject.Update((updateResult2, errorStr2) =>
                    {
                        resultAction(updateResult2);
                    });
                });
            });
        }

        /// <summary>
        /// 写入容器关系
        /// </summary>
        private void AddRelation(IdentityGUID parentGuid, IdentityGUID childGuid, Action<bool> resultAction)
        {
            var dbService = DBHandler.Single.DBService;
            // Adds one Relation row, with named parameters for the type, ID and service ID of both
            // identities.
            string sql = @"INSERT INTO Relation (ParentTypeID, ParentID, ParentServiceID, ChildTypeID, ChildID, ChildServiceID)
                VALUES (@ParentTypeID, @ParentID, @ParentServiceID, @ChildTypeID, @ChildID, @ChildServiceID)";
            var paramsList = new List<ParamsInfo>()
            {
                new ParamsInfo("@ParentTypeID", (int)parentGuid.TypeID),
                new ParamsInfo("@ParentID", parentGuid.ID),
                new ParamsInfo("@ParentServiceID", parentGuid.ServiceID),
                new ParamsInfo("@ChildTypeID", (int)childGuid.TypeID),
                new ParamsInfo("@ChildID", childGuid.ID),
                new ParamsInfo("@ChildServiceID", childGuid.ServiceID),
            };
            // OleDB（Access）的服务不生成参数，按位置传入 OleDbParameter
            var parameters = dbService.GetDbDbParameterArrayFrom(paramsList)
                ?? paramsList.ConvertAll(p => (DbParameter)new OleDbParameter(p.Name, p.Value)).ToArray();
            dbService.ExcuteSqlNonQuery(sql, parameters, (count, exception) =>
            {
                if (exception != null)
                {
                    Log.WriteLog(string.Format("添加容器关系出错, 原因: {0}", exception.Message), LogLevel.Warn);
                }
                // Any exception makes the result false; the affected-row count is not checked.
                resultAction(exception == null);
            });
        }
    }
}
