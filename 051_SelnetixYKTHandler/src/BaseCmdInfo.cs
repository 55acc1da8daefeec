/*
 * Provides the shared base for YKT command handlers. Subclasses supply a key, parse their input in
 * Analyze and run in ExcuteCmd, and they use the helpers here to read, create and delete objects
 * held in per-type cache managers and in the database. The object helpers report through
 * callbacks, and each stage of a multi-step operation starts only inside the previous stage's
 * callback. Creation inserts the object row, links it into its parent container, writes a Relation
 * row, then caches it, registers devices and sends added notifications. Deletion unlinks the
 * object from its parent, deletes its row, detaches devices, removes Relation rows and drops the
 * cache entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnetix.YKT.Comm;
using Selnetix.DataStructure;
using Selnetix.Comm;
using Selnetix.DataBase;
using Selnetix.YKT.DBManager;
using Selnetix.YKT.Devices;

namespace Selnetix.YKT.Handler
{
    public abstract partial class BaseCmdInfo
    {
        /// <summary>
        /// 命令的标识
        /// </summary>
        public abstract PublicCmdKey Key { get; }

        /// <summary>
        /// 解析对象
        /// </summary>
        /// <param name="value">对象数据</param>
        public abstract void Analyze(string value); 

        /// <summary>
        /// 命令的执行接口
        /// </summary>
        public abstract void ExcuteCmd(Action<YKTResultCode> resultAction);

        /// <summary>
        /// 构造方法
        /// </summary>
        public BaseCmdInfo(CmdInfo info)
        {
            // Stores the command data for subclasses without any validation, so a null info is
            // kept as null; the setter is public, so it can also be replaced after construction.
            Info = info;
        }

        /// <summary>
        /// 命令信息
        /// </summary>
        public CmdInfo Info { get; set; }

        /// <summary>
        /// 获取指定id的对象
        /// </summary>
        protected void GetObject(IdentityGUID identityGuid,Action<YKTResultCode, BaseObject> resultAction)
        {
            // An unknown TypeID fails with ServiceError. A cache miss for a known type
            // fails with DBError.
            BaseObjectManager instanceManager;
            // The manager is chosen by the type part of the identity alone; the ID is used only in
            // the cache lookup below.
            if (!BaseObjectManager.TryGetInstanceManager(identityGuid.TypeID, out instanceManager))
            {
                Log.WriteLog(string.Format("获取对象失败, 原因: 没有找到对象类型为({0})的对象实例管理器", identityGuid.TypeID), LogLevel.Error);
                resultAction(YKTResultCode.ServiceError, null);
                return;
            }
            // The cache lookup is keyed by the identity's type and ID; ServiceID takes no part in
            // it.
            instanceManager.TryGetCacheItem(identityGuid.TypeID, identityGuid.ID, new Action<bool, BaseObject>((result,getObject) =>
                {
                    if (result)
                    {
                        // The caller receives the result of SaveDataAsEntity on the cached item
                        // rather than the cached instance itself.
                        resultAction(YKTResultCode.OK, getObject.SaveDataAsEntity());
                    }
                    else
                    {
                        // A failed lookup hands back null, never a partly read object.
                        resultAction(YKTResultCode.DBError, null);
                    }
                }));
        }

        /// <summary>
        /// 获取指定设备(类型与ID)的通讯句柄, 网络设备与串口设备都查找; 设备未加载或类型不符时返回null
        /// </summary>
        protected T GetDevServiceHandler<T>(IdentityGUID deviceGuid) where T : BaseDeviceServerHandler
        {
            // Candidates from both device registries are gathered into one list, so a single
            // search covers network and serial devices.
            var handlers = new List<BaseDeviceServerHandler>();
            if (DeviceServerManager.Single.DeviceServerManagerDic != null)
            {
                handlers.AddRange(DeviceServerManager.Single.DeviceServerManagerDic.Values);
            }
            if (DeviceServerManager.Single.SerialDeviceServerManagerDic != null)
            {
                // The values of the serial registry are themselves dictionaries; SelectMany
                // flattens them so every inner handler is searched as well.
                handlers.AddRange(DeviceServerManager.Single.SerialDeviceServerManagerDic.Values.SelectMany(comDic => comDic.Values));
            }
            // A handler matches only when its Device's ObjectType and ID both equal the
            // identity's, and handlers without a Device are passed over. For example, for
            // (MJNetDevice, 7) a serial device of another type with ID 7 is not returned. When
            // several handlers match, the first in list order wins, so network handlers come
            // before serial ones.
            var findHandler = handlers.FirstOrDefault(handler => handler != null && handler.Device != null
                && handler.Device.ObjectType == deviceGuid.TypeID && handler.Device.ID == deviceGuid.ID);
            return findHandler as T;
        }

        #region Container

        /// <summary>
        /// Links childObject under the container named by parentGuid. It adds the child's identity
        /// to the container's Childs set, sets the child's Parent, writes the container and then
        /// the child, and refreshes both cache entries. On success resultAction receives the
        /// container snapshot, not the child; any failure yields (false, null).
        /// </summary>
        public void AddChildIdentity(IdentityGUID parentGuid, BaseObject childObject, Action<bool,BaseObject>resultAction)
        {
            BaseObjectManager instanceManager;
            // The parent must be a Container subtype with a registered manager, otherwise false is
            // reported at once and the child is left untouched. The manager chosen by the parent's
            // type is also used later for the child's cache entry.
            if (BaseObject.IsSubclassOf(parentGuid.TypeID, ObjectType.Container) && BaseObjectManager.TryGetInstanceManager(parentGuid.TypeID, out instanceManager))
            {
                instanceManager.TryGetCacheItem(parentGuid.TypeID, parentGuid.ID, new Action<bool, BaseObject>((result, getParentObj) =>
                    {
                        // A cache miss or a null parent ends with false before anything is
                        // changed.
                        if (result && getParentObj != null)
                        {
                            (getParentObj as Container).Childs.Add(childObject.Identity);
                            // Both links are set in memory first; the container's Update below
                            // writes the new Childs set, and the child's Update that follows
                            // writes its Parent.
                            childObject.Parent = getParentObj.Identity;
                            // The child is written only after the container write has succeeded.
                            getParentObj.Update(new Action<bool, string>((updateResult, errorStr) =>
                                {
                                    if (updateResult)
                                    {
                                        // The cache is refreshed with a SaveDataAsEntity result
                                        // rather than the live container, and this same snapshot
                                        // is what the caller finally receives.
                                        var tmpContainer = getParentObj.SaveDataAsEntity();
                                        instanceManager.UpdateCacheItem(parentGuid.TypeID, parentGuid.ID, tmpContainer);
                                        childObject.Update(new Action<bool, string>((updateResult2, errorStr2) =>
                                            {
                                                if (updateResult2)
                                                {
                                                    var tmpChild = childObject.SaveDataAsEntity();
                                                    // The child's cache entry is updated through the
                                                    // parent's manager but keyed by the child's own type
                                                    // and ID.
                                                    instanceManager.UpdateCacheItem(childObject.Identity.TypeID, childObject.Identity.ID, tmpChild);
                                                    resultAction(updateResult2, tmpContainer);
                                                }
                                                else
                                                {
                                                    resultAction(updateResult2, null);
                                                }
                                            }));
                                    }
                                    else
                                    {
                                        resultAction(updateResult, null);
                                    }
                                }));
                        }
                        else
                        {
                            resultAction(false, null);
                        }
                    }));
                // Returning here leaves the reply to the callback above; falling through would
                // call resultAction a second time with false.
                return;
            }
            resultAction(false, null);
        }

        /// <summary>
        /// Writes one Relation row linking parent to child in the current database's dialect. It
        /// reports true when the statement raised no exception and false when it did, and a null
        /// resultAction is allowed.
        /// </summary>
        public void AddRelation(IdentityGUID parentGuid, IdentityGUID childGuid,Action<bool> resultAction)
        {
            string cmd = string.Empty;
            // A negative parent type ID skips the database entirely and reports success. Only the
            // parent's type is checked here.
            if ((int)parentGuid.TypeID < 0)
            {
                if (resultAction != null)
                {
                    resultAction(true);
                }
                return;
            }
            // When a cloud service is present, both identities are stamped with its ID, overriding
            // whatever ServiceID the caller passed.
            if (CloudServiceManager.Single.Service != null)
            {
                parentGuid.ServiceID = CloudServiceManager.Single.Service.ID;
                childGuid.ServiceID = CloudServiceManager.Single.Service.ID;
            }
            
            switch (DBHandler.Single.CurrentDBType)
            {
                // The SqlServer batch inserts only when no row already pairs the same parent type
                // and ID with the same child type and ID; ServiceID is not part of that check.
                // Placeholders {0} to {5} are parent type, parent ID, parent service ID, child
                // type, child ID and child service ID, with the type enums cast to int.
                case DataBaseType.SqlServer:
                    cmd = string.Format(@"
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
                case DataBaseType.MySql:
                    // Same columns and placeholder order, with MySql backtick quoting in place of
                    // brackets and no existence check.
                    cmd = string.Format(@"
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
                        ,{5})", (int)parentGuid.TypeID, parentGuid.ID,  parentGuid.ServiceID, (int)childGuid.TypeID, childGuid.ID, childGuid.ServiceID);
                    break;
                case DataBaseType.Access:
                    // Access uses the bracketed form of the SqlServer text without the if not
                    // exists batch around it.
                    cmd = string.Format(@"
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

            // The affected-row count is ignored, so success means only that no exception came
            // back. An insert skipped by the SqlServer existence check therefore still reports
            // true.
            DBHandler.Single.DBService.ExcuteSqlNonQuery(cmd, new Action<int, Exception>((erc, exception) =>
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
                }), false);
        }

        /// <summary>
        /// Creates baseObject under containerIdentity as a chain in which each step runs in the
        /// previous step's callback: name check, manager lookup, ID allocation, insert, container
        /// link, Relation row, then caching, device registration and notifications. Failures map to
        /// NameIsNull, ServiceError (no manager or no ID) or DBError (insert, link or relation). A
        /// null resultAction is tolerated on every path.
        /// </summary>
        internal void CreateObject(IdentityGUID containerIdentity, BaseObject baseObject,Action<YKTResultCode, BaseObject> resultAction)
        {
            // A null or empty name is rejected before any manager lookup or ID request.
            if (string.IsNullOrEmpty(baseObject.Name))
            {
                Log.WriteLog(string.Format("创建对象(类型: {0}; id: {1})失败, 原因: 对象名称为空", baseObject.TypeID, baseObject.ID), LogLevel.Error);
                if (resultAction != null)
                {
                    resultAction(YKTResultCode.NameIsNull, null);
                }
                return;
            }
            BaseObjectManager instanceManager;
            if (BaseObjectManager.TryGetInstanceManager(baseObject.ObjectType, out instanceManager))
            {
                int newID;
                // The new ID comes from ObjectIDManager for the object's ObjectType and overwrites
                // any ID the object already had.
                if (ObjectIDManager.Single.TryGetObjectID(baseObject.ObjectType, out newID))
                {
                    baseObject.ID = newID;
                    // Without a cloud service the object keeps the ServiceID it arrived with.
                    if (CloudServiceManager.Single.Service != null)
                    {
                        baseObject.ServiceID = CloudServiceManager.Single.Service.ID;
                    }
                    // An Insert failure is reported as DBError with the logged error message and,
                    // unlike the later failures, calls no Delete.
                    baseObject.Insert(new Action<bool, string>((rlt, errMsg) =>
                        {
                            if (rlt)
                            {
                                // Linking to the container starts only after the row exists. If it
                                // fails, the inserted row is removed again with Delete(null),
                                // which takes no callback, so the outcome of that delete is not
                                // checked.
                                AddChildIdentity(containerIdentity, baseObject, new Action<bool, BaseObject>((addChildResult, parentObj) =>
                                {
                                    if (addChildResult)
                                    {
                                        // The Relation row is built from the object's ObjectType
                                        // and newly assigned ID, under the same container identity
                                        // used for the link.
                                        AddRelation(containerIdentity, new IdentityGUID(baseObject.ObjectType, baseObject.ID, 0), new Action<bool>((addResult) =>
                                            {
                                                if (addResult)
                                                {

                                                    // newObject is a SaveDataAsEntity snapshot taken
                                                    // after all database steps succeeded. Only the last
                                                    // branch caches and returns it; the device branches
                                                    // cache and return the live baseObject.
                                                    BaseObject newObject = baseObject.SaveDataAsEntity();
                                                    // MJNetDevice objects get door objects from
                                                    // DeviceServerManager.CreateDoorList, and the device
                                                    // is registered with DeviceServerManager before any
                                                    // door is created.
                                                    if (BaseObject.IsSubclassOf(baseObject.ObjectType, ObjectType.MJNetDevice))
                                                    {
                                                        List<BaseObject> doorObjList = new List<BaseObject>();
                                                        MJNetDevice tmpMj = baseObject as MJNetDevice;
                                                        List<BaseObject> doorList = DeviceServerManager.Single.CreateDoorList(tmpMj);
                                                        DeviceServerManager.Single.AddDevice(tmpMj);
                                                        HashSet<IdentityGUID> identityList = new HashSet<IdentityGUID>();

                                                        // Each door is created by a recursive CreateObject
                                                        // under the device's identity. nextAction is called
                                                        // after every door's callback, whether it succeeded
                                                        // or not, so one failed door does not stop the
                                                        // others. Only doors that came back non-null are
                                                        // cached, collected and later announced.
                                                        CommFunction.AsynForeachList(doorList, (doorItem, nextAction) =>
                                                            {
                                                                CreateObject(tmpMj.Identity, doorItem, new Action<YKTResultCode, BaseObject>((resultCode, doorObject) =>
                                                                    {
                                                                        if (doorObject != null)
                                                                        {
                                                                            doorObjList.Add(doorObject);
                                                                            identityList.Add(doorObject.Identity);
                                                                            instanceManager.AddCacheItem(doorObject.ObjectType, doorObject.ID, doorObject);
                                                                        }
                                                                        nextAction();
                                                                    }));
                                                            }, () =>
                                                            {
                                                                // Childs is replaced by the set of created door
                                                                // identities; for example, three doors with one
                                                                // failure leave the device with two children. The
                                                                // device is cached only after its doors.
                                                                tmpMj.Childs = identityList;
                                                                instanceManager.AddCacheItem(tmpMj.ObjectType, tmpMj.ID, tmpMj);
                                                                // parentObj is the container snapshot passed back by
                                                                // AddChildIdentity. The device is announced before
                                                                // any of its doors.
                                                                YKTNotificationManager.SingleInstance.NotifyAdded(parentObj, tmpMj);
                                                                doorObjList.ForEach(c => YKTNotificationManager.SingleInstance.NotifyAdded(tmpMj, c));
                                                                if (resultAction != null)
                                                                {
                                                                    resultAction(YKTResultCode.OK, tmpMj);
                                                                }
                                                            });
                                                    }
                                                    else if (BaseObject.IsSubclassOf(baseObject.ObjectType, ObjectType.MJSerialPortDevice))
                                                    {
                                                        // The serial branch repeats the network steps with
                                                        // an MJSerialPortDevice; a change to either branch
                                                        // usually belongs in both.
                                                        List<BaseObject> doorObjList = new List<BaseObject>();
                                                        MJSerialPortDevice tmpMj = baseObject as MJSerialPortDevice;
                                                        List<BaseObject> doorList = DeviceServerManager.Single.CreateDoorList(tmpMj);
                                                        DeviceServerManager.Single.AddDevice(tmpMj);
                                                        HashSet<IdentityGUID> identityList = new HashSet<IdentityGUID>();
                                                        CommFunction.AsynForeachList(doorList, (doorItem, nextAction) =>
                                                        {
                                                            CreateObject(tmpMj.Identity, doorItem, new Action<YKTResultCode, BaseObject>((resultCode, doorObject) =>
                                                            {
                                                                if (doorObject != null)
                                                                {
                                                                    doorObjList.Add(doorObject);
                                                                    identityList.Add(doorObject.Identity);
                                                                    instanceManager.AddCacheItem(doorObject.ObjectType, doorObject.ID, doorObject);
                                                                }
                                                                nextAction();
                                                            }));
                                                        }, () =>
                                                        {
                                                            tmpMj.Childs = identityList;
                                                            instanceManager.AddCacheItem(tmpMj.ObjectType, tmpMj.ID, tmpMj);

                                                            YKTNotificationManager.SingleInstance.NotifyAdded(parentObj, tmpMj);
                                                            doorObjList.ForEach(c => YKTNotificationManager.SingleInstance.NotifyAdded(tmpMj, c));
                                                            if (resultAction != null)
                                                            {
                                                                resultAction(YKTResultCode.OK, tmpMj);
                                                            }
                                                        });
                                                    }
                                                    else if (BaseObject.IsSubclassOf(baseObject.ObjectType, ObjectType.Video))
                                                    {
                                                        // Video objects are registered with IPCameraManager
                                                        // and have no child objects; the live instance is
                                                        // cached under the snapshot's type and ID.
                                                        Video tmpMj = baseObject as Video;
                                                        IPCameraManager.Single.AddDevice(tmpMj);

                                                        instanceManager.AddCacheItem(newObject.ObjectType, newObject.ID, tmpMj);

                                                        YKTNotificationManager.SingleInstance.NotifyAdded(parentObj, tmpMj);
                                                        if (resultAction != null)
                                                        {
                                                            resultAction(YKTResultCode.OK, tmpMj);
                                                        }
                                                    }
                                                    else if (BaseObject.IsSubclassOf(baseObject.ObjectType, ObjectType.LED))
                                                    {
                                                        // LED follows the Video path, with LEDManager in
                                                        // place of IPCameraManager.
                                                        LED tmpMj = baseObject as LED;
                                                        LEDManager.Single.AddDevice(tmpMj);

                                                        instanceManager.AddCacheItem(newObject.ObjectType, newObject.ID, tmpMj);

                                                        YKTNotificationManager.SingleInstance.NotifyAdded(parentObj, tmpMj);
                                                        if (resultAction != null)
                                                        {
                                                            resultAction(YKTResultCode.OK, tmpMj);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // Any other type is cached and announced as the
                                                        // newObject snapshot, and that snapshot is what the
                                                        // caller receives.
                                                        instanceManager.AddCacheItem(newObject.ObjectType, newObject.ID, newObject);

                                                        YKTNotificationManager.SingleInstance.NotifyAdded(parentObj, newObject);
                                                        if (resultAction != null)
                                                        {
                                                            resultAction(YKTResultCode.OK, newObject);
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    // The Relation step failed after the row and the
                                                    // container link were written; the row is deleted
                                                    // again before DBError is reported.
                                                    baseObject.Delete(null);
                                                    Log.WriteLog(string.Format("创建对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: 添加容器关系数据库失败", baseObject.TypeID, baseObject.ID, baseObject.Name), LogLevel.Error);
                                                    if (resultAction != null)
                                                    {
                                                        resultAction(YKTResultCode.DBError, null);
                                                    }
                                                }
                                            }));
                                    }
                                    else
                                    {
                                        baseObject.Delete(null);
                                        Log.WriteLog(string.Format("创建对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: 添加子对象失败", baseObject.TypeID, baseObject.ID, baseObject.Name), LogLevel.Error);
                                        if (resultAction != null)
                                        {
                                            resultAction(YKTResultCode.DBError, null);
                                        }
                                    }
                                }));
                            }
                            else
                            {
                                Log.WriteLog(string.Format("创建对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: {3}", baseObject.TypeID, baseObject.ID, baseObject.Name, errMsg), LogLevel.Error);
                                if (resultAction != null)
                                {
                                    resultAction(YKTResultCode.DBError, null);
                                }
                            }
                        }));
                }
                else
                {
                    // ID allocation fails before any write, so there is nothing to delete on this
                    // path.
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

        /// <summary>
        /// Deletes the object's row first. Only on success does it announce the deletion, detach
        /// the device from its manager, remove every Relation row naming the object and drop it
        /// from the cache. The caller receives OK with the same instance, or DBError with null.
        /// </summary>
        internal void DeleteObject(BaseObject baseObj, Action<YKTResultCode, BaseObject> resultAction)
        {
            baseObj.Delete(new Action<bool, string>((rlt, errMsg) =>
                {
                    if (rlt)
                    {
                        BaseObjectManager instanceManager;
                        IdentityGUID identityGuid = baseObj.Identity;
                        // The deleted notification goes out right after the row delete, before the
                        // Relation rows are removed, so it is sent even if that later step fails.
                        YKTNotificationManager.SingleInstance.NotifyDeleted(identityGuid);
                        // Device types are detached by the same IsSubclassOf checks that
                        // CreateObject uses to register them; other types skip this step.
                        if (BaseObject.IsSubclassOf(baseObj.ObjectType, ObjectType.MJNetDevice))
                        {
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
                        // The single-identity overload removes rows where the object is either
                        // parent or child, so its link to its container and the links to its own
                        // children go together.
                        RemoveRelation(identityGuid, new Action<bool>((deleteResult) =>
                        {
                            if (!deleteResult)
                            {
                                Log.WriteLog(string.Format("删除对象(类型: {0}; id: {1})数据库中的容器关系失败", identityGuid.TypeID, identityGuid.ID), LogLevel.Error);
                                resultAction(YKTResultCode.DBError, null);
                            }
                            else
                            {
                                // The cache entry is dropped only after the Relation removal has
                                // succeeded.
                                if (BaseObjectManager.TryGetInstanceManager(baseObj.ObjectType, out instanceManager))
                                {
                                    instanceManager.DeleteCacheItem(baseObj.ObjectType, baseObj.ID);
                                    instanceManager.DeleteCacheItem(baseObj.ObjectType, baseObj.ID, baseObj);
                                }

                                resultAction(YKTResultCode.OK, baseObj);
                            }
                        }));                        
                    }
                    else
                    {
                        resultAction(YKTResultCode.DBError, null);
                    }
                }));
        }
        /// <summary>
        /// Looks the object up in its type's cache, unlinks it from its parent container, then
        /// passes it to the overload that deletes its row, relations and cache entry.
        /// </summary>
        internal void DeleteObject(IdentityGUID identityGuid,Action<YKTResultCode, BaseObject> resultAction)
        {
            BaseObjectManager instanceManager;
            if (!BaseObjectManager.TryGetInstanceManager(identityGuid.TypeID, out instanceManager))
            {
                // An unknown type fails as ServiceError before any cache or database access.
                resultAction(YKTResultCode.ServiceError, null);
                Log.WriteLog(string.Format("删除对象(类型: {0}; id: {1})失败, 原因: 没找到对象实例管理器", identityGuid.TypeID, identityGuid.ID), LogLevel.Error);
                return;
            }
            instanceManager.TryGetCacheItem(identityGuid.TypeID, identityGuid.ID, new Action<bool, BaseObject>((result, deleteObj) =>
                {
                    // The ServiceID is set before the result is checked, so it applies whenever
                    // the lookup returned an object.
                    if (CloudServiceManager.Single.Service != null && deleteObj != null)
                    {
                        deleteObj.ServiceID = CloudServiceManager.Single.Service.ID;
                    }
                    if (result)
                    {
                        // The object is unlinked from its parent container before its own row is
                        // deleted. An object whose Parent is empty makes RemoveChildIdentity
                        // report false, so such an object ends with DBError.
                        RemoveChildIdentity(deleteObj, new Action<bool, BaseObject>((removeResult, newObj)=>
                        {
                            if (removeResult)
                            {
                                DeleteObject(deleteObj, resultAction);
                            }
                            else
                            {
                                resultAction(YKTResultCode.DBError, null);
                            }
                        }));    
                    }
                    else
                    {
                        // A cache miss is reported as OK along with whatever the lookup returned,
                        // so deleting an identity that is not cached touches no database rows.
                        resultAction(YKTResultCode.OK, deleteObj);
                    }
                }));
        }
        /// <summary>
        /// Removes removeObj's identity from its parent container's Childs set and writes the
        /// container. It reports false when the object is null or has no parent, when the parent is
        /// not a Container or has no manager, when the parent is not cached, or when the write
        /// fails.
        /// </summary>
        public void RemoveChildIdentity(BaseObject removeObj, Action<bool, BaseObject> resultAction)
        {
            if (removeObj != null && removeObj.Parent != IdentityGUID.Empty)
            {
                BaseObjectManager instanceManager;
                IdentityGUID parentGuid = removeObj.Parent;
                if (BaseObject.IsSubclassOf(parentGuid.TypeID, ObjectType.Container) && BaseObjectManager.TryGetInstanceManager(parentGuid.TypeID, out instanceManager))
                {
                    instanceManager.TryGetCacheItem(parentGuid.TypeID, parentGuid.ID, new Action<bool, BaseObject>((result, getObj) =>
                        {
                            if (result && getObj != null)
                            {
                                HashSet<IdentityGUID> tmpIDs = (getObj as Container).Childs;
                                // A null Childs set, or a set that does not list the child, counts
                                // as already unlinked and reports true without writing.
                                if (tmpIDs != null && tmpIDs.Contains(removeObj.Identity))
                                {
                                    tmpIDs.Remove(removeObj.Identity);
                                    getObj.Update(new Action<bool, string>((updateResult, errorMsg) =>
                                        {
                                            if (updateResult)
                                            {
                                                // On success the parent's cache entry is replaced by
                                                // a snapshot and the caller gets a snapshot of the
                                                // child; on a failed write the original instance
                                                // comes back instead.
                                                var tmpContainer = getObj.SaveDataAsEntity();
                                                instanceManager.UpdateCacheItem(parentGuid.TypeID, parentGuid.ID, tmpContainer);

                                                var newObj = removeObj.SaveDataAsEntity();
                                                resultAction(updateResult, newObj);
                                            }
                                            else
                                            {
                                                Log.WriteLog(string.Format("删除对象时 清除父容器中的子对象失败 原因：{0}", errorMsg), LogLevel.Error);
                                                resultAction(updateResult, removeObj);
                                            }
                                        }));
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
                        }));
                    // Returning here keeps resultAction to a single call; the two calls below
                    // cover the not-a-Container case and the no-parent case.
                    return;
                }
                resultAction(false,removeObj);
                return;
            }
            resultAction(false, removeObj);
        }

        /// <summary>
        /// Deletes every Relation row in which the identity appears as parent or as child, matching
        /// type, ID and service ID. For example, type 5, ID 12, service 3 removes rows whose parent
        /// columns are (5, 12, 3) and rows whose child columns are (5, 12, 3).
        /// </summary>
        public void RemoveRelation(IdentityGUID childGuid, Action<bool> resultAction)
        {
            // A negative type ID reports success without running any SQL.
            if ((int)childGuid.TypeID < 0)
            {
                if (resultAction != null)
                {
                    resultAction(true);
                }
                return;
            }
            // The service ID comes from the cloud service when one exists, and otherwise from the
            // identity as passed.
            if (CloudServiceManager.Single.Service != null)
            {
                childGuid.ServiceID = CloudServiceManager.Single.Service.ID;
            }
            string cmd = string.Format(@"DELETE FROM Relation
      WHERE (ParentTypeID = {0} and ParentID = {1} and ParentServiceID={2})
      or (ChildTypeID = {0} and ChildID = {1} and ChildServiceID={2})", (int)childGuid.TypeID, childGuid.ID, childGuid.ServiceID);
            // As in AddRelation, zero deleted rows still counts as success; only an exception
            // reports false.
            DBHandler.Single.DBService.ExcuteSqlNonQuery(cmd, new Action<int, Exception>((erc, exception) =>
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
                }), false);
        }

        /// <summary>
        /// Deletes only the row pairing this parent with this child, with type, ID and service ID
        /// matching on both sides. A negative type ID on either side reports success without SQL.
        /// </summary>
        public void RemoveRelation(IdentityGUID parentGuid, IdentityGUID childGuid,Action<bool> resultAction)
        {
            if ((int)childGuid.TypeID < 0 || (int)parentGuid.TypeID < 0)
            {
                if (resultAction != null)
                {
                    resultAction(true);
                }
                return;
            }
            // Both sides are stamped with the cloud service ID under the same condition
            // AddRelation uses, so the match looks for the service ID that AddRelation would have
            // written.
            if (CloudServiceManager.Single.Service != null)
            {
                parentGuid.ServiceID = CloudServiceManager.Single.Service.ID;
                childGuid.ServiceID = CloudServiceManager.Single.Service.ID;
            }
            string cmd = string.Format(@"
            DELETE FROM Relation
            WHERE (ParentTypeID = {0} 
            and ParentID = {1}
            and ParentServiceID = {2})
            and (ChildTypeID = {3} 
            and ChildID = {4}
            and ChildServiceID = {5})", (int)parentGuid.TypeID, parentGuid.ID, parentGuid.ServiceID, (int)childGuid.TypeID, childGuid.ID, childGuid.ServiceID);
            DBHandler.Single.DBService.ExcuteSqlNonQuery(cmd, new Action<int, Exception>((erc, exception) =>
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
                }), false);
        }
        #endregion
        #region Service

        private static IEnumerable<BaseDeviceServerHandler> GetDeviceServerHandler<TServerHanlder>(Dictionary<int, BaseDeviceServerHandler> c) where TServerHanlder : BaseDeviceServerHandler
        {
            return c.Values.ToList();
        } 
        #endregion
    }
}
