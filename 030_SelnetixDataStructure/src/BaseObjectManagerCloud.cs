/*
 * Keeps a static registry from ObjectType to a BaseObjectManagerCloud subclass instance, filled
 * once by the static constructor. The registry is used in three ways: InitInstanceManagers loads
 * each distinct manager's cache in turn, TryGetInstanceManager finds the manager for a type, and
 * the seeding methods create default operator, server, cloud service and organisation records when
 * they are absent. Subclasses supply SQL and row-to-identity mapping through the protected virtual
 * hooks. The base class uses those hooks to fill the (ObjectType, ID) cache, stream cached objects
 * back per SQL batch in GetAllEntity, and reload one object in RefreshCacheItem. All database and
 * object calls report back through callbacks, so each step starts the next one from inside the
 * previous step's callback.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Selnetix.Comm;
using Selnetix.DataBase;
using Selnetix.Language;
using Selnetix.F396.Struct;
using Selnetix.F398.Struct;
using Selnetix.FC8800.Struct;
using Selnetix.U20C.Struct;
using Selnetix.Config;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// 具体子类对象实例管理基类
    /// </summary>
    public class BaseObjectManagerCloud : BaseCacheManager
    {
        #region 定义

        public const int PAGE_RECORD_COUNT = 200; // 分页记录的数量
        #endregion

        #region 变量
        /// <summary>
        /// 对象管理类字典
        /// </summary>
        static Dictionary<ObjectType, BaseObjectManagerCloud> cacheObjectManagerDic = new Dictionary<ObjectType, BaseObjectManagerCloud>();
        /// <summary>
        /// 对象管理类字典锁
        /// </summary>
        static object s_DicLock = new object();

        #endregion

        #region 虚方法

        /// <summary>
        /// 实体类型ID列表
        /// </summary>
        /// <returns></returns>
        public virtual ObjectType[] TypeIDList()
        {
            // The base manager claims no types, so registering a bare instance adds nothing to the
            // registry. Subclasses override this to list every ObjectType they serve, and each
            // listed type is mapped to that one instance.
            return new ObjectType[0];
        }

        #endregion


        #region 实体管理类实例初始化

        /// <summary>
        /// 初始化对象实例(静态构造方法 程序开始时执行一次)
        /// </summary>
        static BaseObjectManagerCloud()
        {
            //1.注册基本对象
            RegisterInstanceManager(new ObjectDataManagerCloud());
            // Registration order matters because RegisterInstanceManager keeps the first manager
            // added for a type and ignores later ones that list the same type.
            RegisterInstanceManager(new OperatorManagerCloud());
            RegisterInstanceManager(new YKTServiceManagerCacheCloud());
        }

        /// <summary>
        /// 构造方法(受保护 只允许子类进行实例化)
        /// </summary>
        protected BaseObjectManagerCloud()
        {
        }

        /// <summary>
        /// 递归方式初始化实体管理类实例(使用递归来消除回调中参数传递在闭包中造成不一致的现象)
        /// </summary>
        public static void InitInstanceManagers(Action<bool, string> resultAction)
        {
            // The list is built under the lock as a snapshot of the registry, and initialisation
            // then runs outside the lock. Managers added to the registry after this point are not
            // initialised by this call.
            List<BaseObjectManagerCloud> entityInstanceManagerList;
            lock (s_DicLock)
            {
                entityInstanceManagerList = new List<BaseObjectManagerCloud>();
                // One manager can be registered under several ObjectTypes, so it can appear
                // several times among the dictionary values. The set keeps it to one entry, in
                // first-seen order, so its cache is loaded only once.
                HashSet<BaseObjectManagerCloud> repeatHSet = new HashSet<BaseObjectManagerCloud>();
                foreach (var kvp in cacheObjectManagerDic)
                {
                    BaseObjectManagerCloud objInstanceManager = kvp.Value;
                    if (!repeatHSet.Contains(objInstanceManager))
                    {
                        repeatHSet.Add(objInstanceManager);
                        entityInstanceManagerList.Add(objInstanceManager);
                    }
                }
            }

            // 序列化 异步 初始化实体管理类实例
            Action<List<BaseObjectManagerCloud>, Action<bool, string>, Action> initEntityInstanceManagerAction = null;
            // The lambda is declared as null first so it can call itself from inside the
            // completion callback. Each pass takes the head of the list and initialises that
            // manager, and the next pass only starts after the callback reports success, which
            // makes the managers load one after another rather than all at once.
            initEntityInstanceManagerAction = (entityInstanceManagerListParam, resultActionParam, finalActionParam) =>
                {
                    // An empty or null list goes straight to the final action. So with no managers
                    // registered, the caller still gets (true, "").
                    if (entityInstanceManagerListParam != null && entityInstanceManagerListParam.Count > 0)
                    {
                        var entityInstanceManager = entityInstanceManagerListParam[0];
                        // The list is consumed in place. The same list instance is passed into the
                        // next recursion, so its shrinking Count is what ends the chain.
                        entityInstanceManagerListParam.RemoveAt(0);
                        entityInstanceManager.InitInstanceManager((result, errMsg) =>
                            {
                                // Every per-manager result is passed to the wrapper given at the
                                // outer call. That wrapper only forwards failures, so the caller
                                // never sees the intermediate successes.
                                if (resultActionParam != null)
                                {
                                    resultActionParam(result, errMsg);
                                }

                                // A failed manager stops the chain: no further managers are
                                // initialised and the final action is skipped. The caller
                                // therefore receives exactly one (false, errMsg) and never a later
                                // (true, "").
                                if (result)
                                {
                                    // 递归初始化
                                    if (entityInstanceManagerListParam.Count > 0)
                                    {
                                        // Recursing with the same three arguments avoids capturing
                                        // loop variables in the closure. Each callback works on
                                        // the shared list and does not rely on a copied index.
                                        initEntityInstanceManagerAction(entityInstanceManagerListParam, resultActionParam, finalActionParam);
                                    }
                                    else
                                    {
                                        // Reached only after the last manager has reported
                                        // success. For example, with three distinct managers, this
                                        // runs after the third success, and then
                                        // resultAction(true, "") fires once.
                                        if (finalActionParam != null)
                                        {
                                            finalActionParam();
                                        }
                                    }
                                }
                            });
                    }
                    else
                    {
                        // Empty-list path, taken only when the registry held no managers at the
                        // start.
                        if (finalActionParam != null)
                        {
                            finalActionParam();
                        }
                    }
                };

            // This is the outer call. The per-manager wrapper forwards only failures, and the
            // final action turns a fully successful chain into a single (true, "").
            initEntityInstanceManagerAction(entityInstanceManagerList, (result, errMsg) =>
            {
                // Successful intermediate results are dropped here so the caller is not told
                // "true" once per manager.
                if (!result)
                {
                    if (resultAction != null)
                    {
                        resultAction(result, errMsg);
                    }
                }
            }, () =>
                {
                    // The overall success signal, sent once after every manager has loaded its
                    // cache.
                    if (resultAction != null)
                    {
                        resultAction(true, "");
                    }
                });
        }

        /// <summary>
        /// 注册对象管理实例
        /// </summary>
        /// <param name="objInstanceManager"></param>
        static void RegisterInstanceManager(BaseObjectManagerCloud objInstanceManager)
        {
            // A null manager is ignored without error.
            if (objInstanceManager == null)
                return;

            // The type list comes from the virtual TypeIDList, so a subclass controls which keys
            // point at it. A null list registers nothing.
            ObjectType[] typeIDList = objInstanceManager.TypeIDList();
            if (typeIDList != null)
            {
                foreach (var objTypeID in typeIDList)
                {
                    // The lock is taken per type ID. A concurrent lookup may therefore see some of
                    // a manager's types registered before the rest are.
                    lock (s_DicLock)
                    {
                        // The first registration for a type wins. A later manager that lists an
                        // already mapped type does not replace the earlier one for that key.
                        if (!cacheObjectManagerDic.ContainsKey(objTypeID))
                        {
                            cacheObjectManagerDic.Add(objTypeID, objInstanceManager);
                        }
                    }
                }
            }
        }

        #endregion

        #region 获取实例方法

        /// <summary>
        /// On failure the out parameter is left as TryGetValue set it, which is null for this
        /// reference type.
        /// </summary>
        public static bool TryGetInstanceManager(ObjectType objTypeID, out BaseObjectManagerCloud entityInstanceManager)
        {
            lock (s_DicLock)
            {
                // 尝试直接获取
                if (cacheObjectManagerDic.TryGetValue(objTypeID, out entityInstanceManager))
                {
                    // An exact registration takes priority over the Device fallback below.
                    return true;
                }
                // 尝试通过父级获取
                else if (cacheObjectManagerDic.ContainsKey(ObjectType.Device)
                       && BaseObject.IsSubclassOf(objTypeID, ObjectType.Device)
                       && cacheObjectManagerDic.TryGetValue(ObjectType.Device, out entityInstanceManager))
                {
                    // Fallback for device subtypes: a type with no manager of its own, but which
                    // BaseObject.IsSubclassOf reports as derived from ObjectType.Device, is served
                    // by the Device manager. Any other unregistered type returns false.
                    return true;
                }
            }
            // Reached only when neither the exact type nor the Device fallback matched.
            return false;
        }

        #endregion

        /// <summary>
        /// 初始化管理员信息到服务楼宇服务器
        /// </summary>
        /// <param name="service"></param>
        /// <param name="resultAction"></param>
        public static void InitAdministratorToCloud(YKTService service, System.Action<bool, string> resultAction)
        {
            // The manager lookup only serves as a gate here. The operator itself is read and
            // written through the Operator and Administrator objects.
            BaseObjectManagerCloud objectManager;
            // 找ObjectManager
            if (TryGetInstanceManager(ObjectType.Administrator, out objectManager))
            {
                // 根据姓名查找Operator
                Operator.GetOperatorByServiceID(service, (foundResult, admin) =>
                {
                    // foundResult reports whether the lookup itself worked. A successful lookup
                    // that found nothing comes back as foundResult true with admin null, and only
                    // that case creates a record.
                    if (foundResult)
                    {
                        // 有怎返回true
                        if (admin == null)
                        {
                            // 没有则要根据一卡通的名称 insert 一个Operator对象
                            int administratorID;
                            // The new administrator takes its ID from the ObjectType.Operator
                            // sequence even though the object is created as
                            // ObjectType.Administrator, so administrators and other operators draw
                            // IDs from the same series.
                            if (ObjectIDManagerCloud.Single.TryGetObjectID(ObjectType.Operator, out administratorID))
                            {
                                // The result of BaseObject.Create is cast with "as" and used
                                // directly. The code relies on the factory returning an
                                // Administrator for this type.
                                Administrator administrator = BaseObject.Create(ObjectType.Administrator) as Administrator;
                                administrator.ID = administratorID;
                                administrator.Name = service.Name;
                                administrator.Password = "123456";
                                administrator.ServiceID = service.ID;
                                // resultAction is called only inside this callback, so the caller
                                // is not told of success until the insert has completed.
                                administrator.Insert((insertResult, errMsg) =>
                                {
                                    if (insertResult)
                                    {
                                        if (resultAction != null) 
                                            resultAction(true, "");
                                    }
                                    else
                                    {
                                        if (resultAction != null)
                                            resultAction(false, "创建一卡通服务管理员失败");
                                    }
                                });
                            }
                            else
                            {
                                if (resultAction != null)
                                    resultAction(false, "生成一卡通服务管理员ID失败");
                            }
                        }
                        else
                        {
                            // An operator already linked to this service counts as success. Its
                            // fields are left untouched.
                            if (resultAction != null)
                                resultAction(true, "");
                        }
                    }
                    else
                    {
                        // Lookup failures are reported with a fixed message. Details of the
                        // underlying error are not passed on.
                        if (resultAction != null)
                            resultAction(false, "查找一卡通服务管理员操作员异常");
                    }
                });
            }
            else
            {
                // Without an Administrator manager registered, nothing is read or written.
                if (resultAction != null)
                    resultAction(false, "没找到一卡通服务管理员相关的实例管理器");
            }
        }

        /// <summary>
        /// 初始化SuperAdminstrator
        /// </summary>
        /// <param name="resultAction"></param>
        public static void InitSuperAdministrator(Action<bool, string> resultAction)
        {
            // This gate uses BaseObjectManager's registry rather than this class's
            // cacheObjectManagerDic. The SuperAdministrator type must therefore be registered
            // there for the method to go on.
            BaseObjectManager objectManager;
            // 找ObjectManager
            if (BaseObjectManager.TryGetInstanceManager(ObjectType.SuperAdministrator, out objectManager))
            {
                // 根据姓名查找Operator
                string fullName = "admin";
                // The default operator is identified by the full name "admin". An existing
                // operator with that name, of whatever kind, satisfies the check, and no insert
                // happens.
                Operator.GetOperatorByFullName(fullName, (foundResult, admin) =>
                {
                    if (foundResult)
                    {
                        // 有怎返回true
                        if (admin == null)
                        {
                            // 没有则 insert 一个默认管理员对象
                            int administratorID;
                            // As with the service administrator, the ID is drawn from the
                            // ObjectType.Operator sequence.
                            if (ObjectIDManagerCloud.Single.TryGetObjectID(ObjectType.Operator, out administratorID))
                            {
                                SuperAdministrator administrator = BaseObject.Create(ObjectType.SuperAdministrator) as SuperAdministrator;
                                administrator.ID = administratorID;
                                administrator.Name = "admin";
                                administrator.Password = "admin";
                                administrator.Insert((insertResult, errMsg) =>
                                {
                                    if (insertResult)
                                    {
                                        if (resultAction != null)
                                            resultAction(true, "");
                                    }
                                    else
                                    {
                                        if (resultAction != null)
                                            resultAction(false, "创建管理员失败");
                                    }
                                });
                            }
                            else
                            {
                                if (resultAction != null)
                                    resultAction(false, "生成管理员ID失败");
                            }
                        }
                        else
                        {
                            // Calling this again after a successful run takes this branch, so
                            // repeated calls do not create duplicates as long as the name lookup
                            // finds the first record.
                            if (resultAction != null)
                                resultAction(true, "");
                        }
                    }
                    else
                    {
                        if (resultAction != null)
                            resultAction(false, "查找管理员操作员异常");
                    }
                });
            }
            else
            {
                if (resultAction != null)
                    resultAction(false, "没找到管理员相关的实例管理器");
            }
        }
        /// <summary>
        /// 初始化服务器服务信息
        /// </summary>
        /// <returns></returns>
        public static void InitServiceObject(YKTService service, Action<bool, string> resultAction)
        {
            // Unlike the other seeding methods, this one makes no existence check and no manager
            // lookup. It always builds a DeviceServer with fixed ID 1 and inserts it, tying it to
            // the service through Name and ServiceID.
            DeviceServer deviceServer = BaseObject.Create(ObjectType.DeviceServer) as DeviceServer;
            deviceServer.ID = 1;
            deviceServer.Name = service.Name;
            deviceServer.ServiceID = service.ID;
            // The insert's own error message is replaced with a fixed text in the failure
            // callback.
            deviceServer.Insert((insertResult, errMsg) =>
            {
                if (insertResult)
                {
                    if (resultAction != null)
                        resultAction(true, "");
                }
                else
                {
                    if (resultAction != null)
                        resultAction(false, "创建服务器对象失败");
                }
            });
        }
        /// <summary>
        /// 保存服务器服务信息
        /// </summary>
        /// <param name="resultAction"></param>
        public static void InitServiceObjectToCloud(Action<bool, string> resultAction)
        {
            // 找ObjectManager
            BaseObjectManagerCloud objectManager;
            // Runs only when a manager is registered for ObjectType.CloudService.
            if (TryGetInstanceManager(ObjectType.CloudService, out objectManager))
            {
                // 查找服务器对象
                CloudServer.GetService((foundResult, serviceObj) =>
                {
                    if (foundResult)
                    {
                        if (serviceObj == null)
                        {
                            // When CloudServer.GetService succeeds but finds no service object, a
                            // default one is created with fixed ID 1. Unlike the other seeded
                            // objects, it is written through InsertCloud rather than Insert.
                            CloudServer cloudServer = BaseObject.Create(ObjectType.CloudService) as CloudServer;
                            cloudServer.ID = 1;
                            cloudServer.Name = "示例云服务";
                            // The outcome of InsertCloud becomes this method's result. On failure,
                            // the insert's own error message is replaced by a fixed text.
                            cloudServer.InsertCloud((insertResult, errMsg) =>
                                {
                                    if (insertResult)
                                    {
                                        if (resultAction != null)
                                            resultAction(true, "");
                                    }
                                    else
                                    {
                                        if (resultAction != null)
                                            resultAction(false, "创建服务器对象失败");
                                    }
                                });
                        }
                        else
                        {
                            // An existing cloud service object is left unchanged and reported as
                            // success.
                            if (resultAction != null)
                                resultAction(true, "");
                        }
                    }
                    else
                    {
                        if (resultAction != null)
                            resultAction(false, "查找服务器对象异常");
                    }
                });
            }
            else
            {
                if (resultAction != null) 
                    resultAction(false, "没找到服务器对象处理器");
            }
        }
        /// <summary>
        /// 初始化架构服务信息
        /// </summary>
        /// <returns></returns>
        public static void InitOrganizeObject(YKTService service, Action<bool, string> resultAction)
        {
            // 创建楼宇容器
            BaseObject containerObj = BaseObject.Create(ObjectType.Organize) as Organize;
            // The container, the card manager and the group below each get fixed ID 1 and the
            // service's ID. The relation rows built later are keyed on these TypeID/ID/ServiceID
            // triples.
            containerObj.ID = 1;
            containerObj.Name = service.Name;
            containerObj.ServiceID = service.ID;

            // 创建第一个卡管理器
            BaseObject cardmanagerObj = BaseObject.Create(ObjectType.CardManager) as CardManager;
            cardmanagerObj.ID = 1;
            cardmanagerObj.Name = LanguageManager.GetString(CommKey.Comm_Key1778);// "卡管理器001";
            // Parent and Childs use the objects' Identity values. This links the tree in memory
            // before anything is written, so the objects are not reloaded from the database to
            // link them.
            cardmanagerObj.Parent = containerObj.Identity;
            cardmanagerObj.ServiceID = service.ID;

            // 创建第一个未分配的组
            BaseObject groupObj = BaseObject.Create(ObjectType.NoDistributionGroup) as NoDistributionGroup;
            groupObj.ID = 1;
            groupObj.Name = LanguageManager.GetString(CommKey.Comm_Key1779);//"未分配的人员组";
            groupObj.Parent = containerObj.Identity;
            groupObj.ServiceID = service.ID;
            
            // 初始化子集
            (containerObj as Organize).Childs.Add(cardmanagerObj.Identity);
            (containerObj as Organize).Childs.Add(groupObj.Identity);

            // The insert helper is fire-and-forget: a failed insert is only logged, and
            // resultAction is not told of it.
            Action<BaseObject> insertAction = (baseObject) =>
                {
                    if (baseObject != null)
                    {
                        // Null objects are skipped. This covers a case where Create did not return
                        // the expected type and the "as" cast yielded null.
                        baseObject.Insert((insertResult, errMsg) =>
                            {
                                if (!insertResult)
                                {
                                    Log.WriteLog(string.Format("预设数据库数据失败 原因：{0}", errMsg), LogLevel.Error);
                                }
                            });
                    }
                };
            // 向数据库插入记录
            insertAction(containerObj);
            // All three inserts are started one after another without waiting for their callbacks.
            // The relation SQL below is sent right after them, whatever those inserts end up
            // reporting.
            insertAction(cardmanagerObj);
            insertAction(groupObj);

            // 向数据库插入对象关系记录
            string insertRelationCardManSql;
            string insertRelationGroupSql;
            // Only the identifier quoting differs by database. MySql gets backticks, while
            // SqlServer, Access and any other value take the bracket form through the default
            // branch.
            switch (DBServiceHelper.CurrentDBType)
            {
                case DataBaseType.SqlServer:
                case DataBaseType.Access:
                default:
                    // Two INSERT statements, container to card manager and container to group, are
                    // formatted with the objects' TypeID, ID and ServiceID values and later sent
                    // together as one batch.
                    insertRelationCardManSql = string.Format(
                                        @"INSERT INTO [Relation]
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
                                               ,{5});",
                                        containerObj.TypeID, containerObj.ID, containerObj.ServiceID,
                                        cardmanagerObj.TypeID, cardmanagerObj.ID, cardmanagerObj.ServiceID);

                    insertRelationGroupSql = string.Format(
                                        @"INSERT INTO [Relation]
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
                                               ,{5});",
                                        containerObj.TypeID, containerObj.ID, containerObj.ServiceID,
                                        groupObj.TypeID, groupObj.ID, groupObj.ServiceID);

                    break;
                // Same two relation rows as the bracket branch, written with MySQL-style backtick
                // identifiers.
                case DataBaseType.MySql:
                    insertRelationCardManSql = string.Format(
                                        @"INSERT INTO `Relation`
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
                                               ,{5});",
                                        containerObj.TypeID, containerObj.ID, containerObj.ServiceID,
                                        cardmanagerObj.TypeID, cardmanagerObj.ID, cardmanagerObj.ServiceID);

                    insertRelationGroupSql = string.Format(
                                        @"INSERT INTO `Relation`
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
                                               ,{5});",
                                        containerObj.TypeID, containerObj.ID, containerObj.ServiceID,
                                        groupObj.TypeID, groupObj.ID, groupObj.ServiceID);

                    break;
            }

            // The two statements are concatenated and run in one call, so one callback reports on
            // both relation rows together.
            DBServiceHelper.DBService.ExcuteSqlNonQuery(insertRelationCardManSql + insertRelationGroupSql, (ert2, exception2) =>
                {
                    if (resultAction != null)
                    {
                        // Only the relation batch decides the result. A null exception means
                        // success even if one of the earlier object inserts had failed and was
                        // only logged.
                        if (exception2 == null)
                        {
                            resultAction(true, "");
                        }
                        else
                        {
                            resultAction(false, exception2.Message);
                        }
                    }
                }, false);
        }

        #region 虚方法

        /// <summary>
        /// Subclasses return the query that loads every object they manage. The base returns an
        /// empty string, which InitInstanceManager treats as an error.
        /// </summary>
        protected virtual string GetInitSql()
        {
            return "";
        }

        /// <summary>
        /// Subclasses return the query for one object. RefreshCacheItem treats an empty result as a
        /// failure to refresh.
        /// </summary>
        protected virtual string GetSingleSql(IdentityGUID identityGuid)
        {
            return "";
        }

        /// <summary>
        /// Subclasses map a result row to the object's identity. The TypeID chooses which class
        /// BaseObject.Create builds, and the ID becomes the cache key.
        /// </summary>
        protected virtual IdentityGUID GetIdentityGUID(DataRow dataRow)
        {
            return IdentityGUID.Empty;
        }

        /// <summary>
        /// 初始化实体管理类实例
        /// </summary>
        protected virtual void InitInstanceManager(Action<bool, string> resultAction)
        {
            // A subclass that does not override GetInitSql fails here. The failure is reported,
            // not thrown.
            string initEntitySql = GetInitSql();
            if (string.IsNullOrEmpty(initEntitySql))
            {
                Log.WriteLog(string.Format("实例管理器({0})初始化失败, 原因: 初始化实例sql语句为空!", this), LogLevel.Error);

                if (resultAction != null)
                {
                    resultAction(false, "初始化实例sql语句为空!");
                }
                return;
            }


            // Cache loading happens entirely inside the query callback. The caller learns of
            // completion only through resultAction.
            DBServiceHelper.DBService.ExcuteSqlQuery(initEntitySql, (dataTable, exception) =>
            {
                // 先清空本管理器包含的所有对象
                base.ClearCacheItem();
                // The cache is cleared before the exception check. A failed query therefore leaves
                // this manager with an empty cache rather than the previous contents.
                if (exception == null)
                {
                    // The rows are copied into a List so they can be walked with the
                    // callback-driven AsynForeachList, one row at a time.
                    List<DataRow> dataRowList = new List<DataRow>();
                    foreach (DataRow dataRow in dataTable.Rows)
                    {
                        dataRowList.Add(dataRow);
                    }

                    // Each row must call nextAction before the next row is handled. A row that
                    // fails never calls it, so the loop stops and the final success callback is
                    // not reached.
                    ForeachDataRow(dataRowList, (dataRow, nextAction) =>
                        {
                            // 遍历数据行
                            IdentityGUID identityGuid = GetIdentityGUID(dataRow);
                            // The row's TypeID picks the concrete class, so one query can return
                            // mixed subtypes and each row becomes its own type.
                            BaseObject baseObj = BaseObject.Create(identityGuid.TypeID);
                            if (baseObj != null)
                            {
                                // Filling the object may itself be asynchronous. The object is
                                // cached and iteration continues only after FillObject reports
                                // success.
                                baseObj.FillObject(dataRow, (result, errMsg) =>
                                {
                                    if (result)
                                    {
                                        // Cache key is (ObjectType, ID). This matches the nested
                                        // container returned by GetSolidCacheItemContainer and the
                                        // keys used by GetAllEntity and RefreshCacheItem.
                                        base.AddCacheItem<ObjectType, int, BaseObject>(baseObj.ObjectType, baseObj.ID, baseObj);
                                        if (nextAction != null)
                                            nextAction();
                                    }
                                    else
                                    {
                                        // A fill failure reports false and stops the loop. Objects
                                        // cached before this row stay in the cache.
                                        if (resultAction != null)
                                        {
                                            resultAction(result, errMsg);
                                        }
                                    }
                                });
                            }
                            else
                            {
                                // If no class exists for the row's TypeID, loading stops with a
                                // message naming that TypeID.
                                if (resultAction != null)
                                {
                                    resultAction(false, string.Format("无法创建类型为({0})的对象实例", identityGuid.TypeID));
                                }
                            }
                        }, () =>
                        {
                            // Reached after every row has been cached. With zero rows this still
                            // reports (true, ""), leaving an empty but valid cache.
                            if (resultAction != null)
                            {
                                resultAction(true, "");
                            }
                        });
                }
                else
                {
                    if (resultAction != null)
                    {
                        resultAction(false, exception.Message);
                    }
                }
            }, false);
        }

        /// <summary>
        /// 获取当前管理的对象都是所有实例加载到缓存的sql脚本(只限简单查询,如连表查询不能使用这种方式)
        /// </summary>
        /// <returns></returns>
        protected virtual void GetAllRecordSql(ObjectType objTypeID, Action<List<string>> resultAction)
        {
            // The base hands back null, which GetAllEntity logs and reports as failure for that
            // type. Subclasses return one or more SQL strings, each loading a slice of the
            // records.
            if (resultAction != null)
            {
                resultAction(null);
            }
        }

        public virtual void GetAllEntity(ObjectType typeID, Action<bool, List<BaseObject>> resultAction, bool includeChildObj)
        {
            // 获取当前对象类型的所有子对象类型ID
            HashSet<ObjectType> entityIDHSet;
            // Only the requested type is used when children are not wanted or none are known. For
            // example, with includeChildObj false and typeID T, the set is just {T}.
            if (!includeChildObj || !BaseObject.TryGetChildEntityID(typeID, out entityIDHSet) || entityIDHSet == null || entityIDHSet.Count <= 0)
            {
                entityIDHSet = new HashSet<ObjectType>() { typeID };
            }

            // 挨个读取子对象数据
            List<BaseObject> objectList = new List<BaseObject>();
            // Counts types not yet finished. It is decremented only after a type's last SQL batch,
            // and it feeds the "more to come" flag below.
            int entityIDCount = entityIDHSet.Count;
            // Types are processed one after another. The outer loop's final action is null, so
            // after the last type nothing further is sent beyond that type's last batch callback.
            entityIDHSet.ToList().AsynForeachList((tempEntityID, nextActionX) =>
            {
                // The SQL list for each type comes from the subclass. A type may need several
                // queries so that no single query loads all its rows at once.
                GetAllRecordSql(tempEntityID, (sqlList) =>
                {
                    if (sqlList != null)
                    {
                        // Counts this type's SQL batches still to run. It is decremented once per
                        // completed batch.
                        int sqlTotalCount = sqlList.Count;
                        // Each SQL runs only after the previous batch's results have been handed
                        // to the caller through resultAction.
                        sqlList.AsynForeachList((sql, nextSqlAction) =>
                            {
                                // 挨着遍历每个读取当前对象类型的sql语句,以取得一次加载完所有同类型对象数据量过大的内存问题
                                DBServiceHelper.DBService.ExcuteSqlQuery(sql,
                                 (dataTable, exception) =>
                                 {
                                     if (exception == null)
                                     {
                                         List<DataRow> dataRowList = new List<DataRow>();
                                         foreach (DataRow dataRow in dataTable.Rows)
                                         {
                                             dataRowList.Add(dataRow);
                                         }
                                         // objectList is replaced for every SQL batch, so each
                                         // resultAction call carries only that batch's objects and
                                         // not a running total.
                                         objectList = new List<BaseObject>();

                                         dataRowList.AsynForeachList((dataRow, nextAction) =>
                                         {
                                             // 遍历数据行
                                             IdentityGUID identityGuid = GetIdentityGUID(dataRow);
                                             // tmpTypeID holds identityGuid.ID, the object's ID.
                                             // It is used with the loop's own tempEntityID as the
                                             // (ObjectType, ID) cache key.
                                             int tmpTypeID = identityGuid.ID;
                                             // Rows are only used to find keys. The objects come
                                             // from the cache filled by InitInstanceManager, and a
                                             // row with no cached object is skipped without error.
                                             base.TryGetCacheItem<ObjectType, int, BaseObject>(tempEntityID, tmpTypeID, (result, entity) =>
                                             {
                                                 if (result)
                                                 {
                                                     objectList.Add(entity);
                                                 }
                                                 // nextAction is called whether or not the object was
                                                 // found, so one missing cache entry does not stall
                                                 // the row loop.
                                                 nextAction();
                                             });

                                         }, () =>
                                         {
                                             // Decremented before the callback so that the flag
                                             // below reflects the batches still left for this
                                             // type.
                                             sqlTotalCount--;
                                             if (resultAction != null)
                                             {
                                                 // The bool means "more batches follow", not plain
                                                 // success. For example, with two types and three
                                                 // SQLs for the first, the first type's batches send
                                                 // true, true, true (entityIDCount is still 2). The
                                                 // second type, with two SQLs, then sends true and
                                                 // finally false, which marks the last batch.
                                                 resultAction((sqlTotalCount > 0 || entityIDCount > 1), objectList);
                                             }
                                             nextSqlAction();
                                         });
                                     }
                                     else
                                     {
                                         // A query error sends (false, null) and does not advance
                                         // the loop. The null list lets a caller tell this apart
                                         // from the normal last batch, which carries a list.
                                         Log.WriteLog(string.Format("获取所有{1}失败, 原因: {0}", exception.Message, tempEntityID), LogLevel.Error);
                                         if (resultAction != null)
                                         {
                                             resultAction(false, null);
                                         }
                                     }
                                 }, false);
                            }, () =>
                            {
                                // Marks this type as finished before moving on. This is what lets
                                // the last type's final batch report false.
                                entityIDCount--;
                                nextActionX();
                            });
                    }
                    else
                    {
                        // A missing SQL list sends (false, empty list) and does not call
                        // nextActionX, so any remaining types are not read.
                        Log.WriteLog(string.Format("获取所有(TypeID: {0})信息失败, 原因: 获取所有实例的Sql语句为空!", tempEntityID), LogLevel.Error);
                        if (resultAction != null)
                        {
                            resultAction(false, new List<BaseObject>());
                        }
                    }
                });
            }, null);
        }

        /// <summary>
        /// 获取当前管理对象的关系(主要用于构建上下级关系)
        /// </summary>
        /// <param name="containerGuid">key:子对象的IdentityGuid</param>
        /// <returns></returns>
        public virtual void GetReletion(IdentityGUID containerGuid, Action<HashSet<IdentityGUID>> resultAction)
        {
        }

        /// <summary>
        /// 获取实例记录为空的容器
        /// </summary>
        /// <returns></returns>
        public override object GetSolidCacheItemContainer()
        {
            // Returns an empty two-level container, ObjectType then ID to CacheRecord<BaseObject>.
            // It matches the (ObjectType, int) keys used with AddCacheItem in this class.
            return new Dictionary<ObjectType, Dictionary<int, CacheRecord<BaseObject>>>();
        }

        /// <summary>
        /// 刷新指定子项
        /// </summary>
        /// <typeparam name="TKey1"></typeparam>
        /// <typeparam name="TKey2"></typeparam>
        /// <param name="tKey1"></param>
        /// <param name="tKey2"></param>
        /// <param name="resultAction"></param>
        public override void RefreshCacheItem<TKey1, TKey2>(TKey1 tKey1, TKey2 tKey2, Action<TKey1, TKey2> resultAction)
        {
            // The generic keys are converted to this manager's key types. tKey1 must convert to an
            // ObjectType and tKey2 to an int ID.
            ObjectType typeID = ConvertType<TKey1, ObjectType>(tKey1);
            int id = ConvertType<TKey2, int>(tKey2);

            // The identity is built with 0 as its third argument, and the subclass's GetSingleSql
            // turns it into a one-object query.
            string sql = GetSingleSql(new IdentityGUID(typeID, id, 0));
            // Without single-object SQL nothing is refreshed. The callback still fires with the
            // original keys, so callers are not left waiting.
            if (string.IsNullOrEmpty(sql))
            {
                Log.WriteLog(string.Format("刷新(TypeID: {0}; ID: {1};)信息失败, 原因: 获取单体实例的Sql语句为空!", typeID, id), LogLevel.Error);
                if (resultAction != null)
                {
                    resultAction(tKey1, tKey2);
                }
                return;
            }


            // The callback always receives the keys it was given and no success flag. The caller
            // cannot tell from it whether the cache entry was replaced.
            DBServiceHelper.DBService.ExcuteSqlQuery(sql, (dataTable, exception) =>
                {
                    // Only exactly one row counts as a hit. Zero rows, several rows or a query
                    // error leave the cache entry as it was.
                    if (exception == null && dataTable.Rows.Count == 1)
                    {
                        var dataRow = dataTable.Rows[0];

                        // 直接生成低级对象
                        var getObject = BaseObject.Create(typeID);
                        // The object is created from the requested typeID, not from a TypeID read
                        // out of the row.
                        if (getObject != null)
                        {
                            getObject.FillObject(dataRow, (result, errMsg) =>
                            {
                                if (result)
                                {
                                    // The freshly filled object is stored under the original
                                    // generic keys. These are the same (ObjectType, ID) pair that
                                    // InitInstanceManager uses.
                                    AddCacheItem<TKey1, TKey2, BaseObject>(tKey1, tKey2, getObject);
                                }

                                // Called whether FillObject succeeded or not. On failure the old
                                // cached object, if any, is kept.
                                if (resultAction != null)
                                {
                                    resultAction(tKey1, tKey2);
                                }
                            });
                        }
                        else
                        {
                            if (resultAction != null)
                            {
                                resultAction(tKey1, tKey2);
                            }
                        }
                    }
                    else
                    {
                        // No-hit path: the cache is left unchanged and the caller is notified with
                        // the same keys.
                        if (resultAction != null)
                        {
                            resultAction(tKey1, tKey2);
                        }
                    }
                }, false);
        }

        #endregion
        #region 内部方法

        protected void ForeachDataRow(List<DataRow> dataRowList, Action<DataRow, Action> dataRowAction, Action finalAction)
        {
            // Thin wrapper over the AsynForeachList extension. dataRowAction receives each row and
            // a continuation that must be called to reach the next row, and finalAction runs after
            // the last one.
            dataRowList.AsynForeachList(dataRowAction, finalAction);
        }

        #endregion
    }
}
