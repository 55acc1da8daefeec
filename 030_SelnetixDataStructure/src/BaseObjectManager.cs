/*
 * Keeps a static registry that maps each ObjectType to the manager that loads and caches entities
 * of that type, and seeds the database with default records. The static constructor registers a
 * fixed set of managers under the type IDs each one reports, and InitInstanceManagers then loads
 * every distinct manager one after another, each filling the inherited cache, which is keyed by
 * type and entity ID, from its own SQL. The Init* helpers each look up a manager, query for an
 * existing record and insert defaults only when none is found, reporting through a (success,
 * message) callback. GetAllEntity returns cached objects for the rows its queries find, and
 * RefreshCacheItem reloads a single entity into the cache. Database calls here report through
 * callbacks rather than return values, so results and failures surface inside nested lambdas.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using Selnetix.DataBase;
using Selnetix.Comm;
using Selnetix.Language;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// 基础对象管理类
    /// </summary>
    public class BaseObjectManager : BaseCacheManager
    {
        #region 常量
        /// <summary>
        /// 分页加载的数据量
        /// </summary>
        public const int PAGE_RECORD_COUNT = 200;
        #endregion

        #region 静态成员
        /// <summary>
        /// 对象管理器缓存字典
        /// </summary>
        private static Dictionary<ObjectType, BaseObjectManager> cacheObjectManagerDic = null;

        /// <summary>
        /// 字典锁对象
        /// </summary>
        private static object s_DicLock = null;

        /// <summary>
        /// 构造函数
        /// </summary>
        static BaseObjectManager()
        {
            //建立用于创建对象的字典
            s_DicLock = new object();
            // Maps each type ID to the manager that owns it; one manager instance can sit under
            // several keys when its TypeIDList returns several IDs, which is why later code
            // deduplicates by instance.
            cacheObjectManagerDic = new Dictionary<ObjectType, BaseObjectManager>();
            //注册实体管理对象
            RegisterInstanceManager(new ObjectInfoManager());
            // Registration order decides ownership when two managers report the same type ID,
            // because RegisterInstanceManager keeps the first entry; ObjectInfoManager, registered
            // just above, therefore takes precedence over every manager listed after it.
            RegisterInstanceManager(new PersonnelManager());
            RegisterInstanceManager(new OperatorManager());
            RegisterInstanceManager(new CardInfoManager());
            RegisterInstanceManager(new NetDeviceManager());
            RegisterInstanceManager(new SPDeviceManager());
            RegisterInstanceManager(new DoorManager());
            RegisterInstanceManager(new YKTServiceManagerCache());
        }
        
        /// <summary>
        /// 返回所有类型的id列表
        /// </summary>
        /// <returns></returns>
        public virtual ObjectType[] TypeIDList()
        {
            // The base list is empty, so a manager that does not override this registers under no
            // key and can never be found by TryGetInstanceManager or initialised by
            // InitInstanceManagers.
            return new ObjectType[]{};
        }
        #endregion

        #region 构造与析构函数
        /// <summary>
        /// 构造函数
        /// </summary>
        protected BaseObjectManager()
        {
        }
        #endregion

        #region 公共方法
        /// <summary>
        /// 初始化实体管理类的数据
        /// </summary>
        /// <param name="resultAction">结果回调</param>
        /// 思路: 一个manager支持多种子类, 只加载一类即可
        public static void InitInstanceManagers(Action<bool, string> resultAction)
        {
            // The list keeps dictionary order while the set removes repeats, so a manager
            // registered under, for example, three type IDs is initialised once rather than three
            // times.
            List<BaseObjectManager> entityInstanceManagerList = new List<BaseObjectManager>();
            HashSet<BaseObjectManager> objSet = new HashSet<BaseObjectManager>();
            // The distinct managers are copied out under the lock so that the asynchronous
            // initialisation below runs without holding it; callbacks that later call
            // TryGetInstanceManager can take the lock freely.
            lock (s_DicLock)
            {
                foreach (var pair in cacheObjectManagerDic)
                {
                    var instanceMrg = pair.Value;
                    if (!objSet.Contains(instanceMrg))
                    {
                        objSet.Add(instanceMrg);
                        entityInstanceManagerList.Add(instanceMrg);
                    }
                }
            }
            // Declared as null first so the lambda assigned next can refer to itself and start the
            // next manager from inside the previous manager's completion callback.
            Action<List<BaseObjectManager>, Action<bool, string>, Action> initEntityInstanceManagerAction = null;
            initEntityInstanceManagerAction = (entityInstanceManagerListParam, resultActionParam, finalActionParam) =>
            {
                // An empty or null list goes straight to the final action, so with no registered
                // managers the caller still receives (true, "").
                if (entityInstanceManagerListParam != null && entityInstanceManagerListParam.Count > 0)
                {
                    // Taking the head and removing it shrinks the shared list, so each recursive
                    // call starts the next manager and the Count checks below see how many remain.
                    var tempInstanceMgr = entityInstanceManagerListParam[0];
                    entityInstanceManagerListParam.RemoveAt(0);
                    // Managers are started strictly one after another: the next one begins only
                    // inside this callback, after the current manager has reported its result.
                    tempInstanceMgr.InitInstanceManager((result, errMsg) =>
                    {
                        if (resultActionParam != null)
                        {
                            resultActionParam(result, errMsg);
                        }
                        // On failure neither the next manager nor the final action is started, so
                        // the chain stops at the first manager that reports false and the
                        // remaining ones stay unloaded.
                        if (result)
                        {
                            if (entityInstanceManagerListParam.Count > 0)
                            {
                                initEntityInstanceManagerAction(entityInstanceManagerListParam, resultActionParam, finalActionParam);
                            }
                            else
                            {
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
                    if (finalActionParam != null)
                    {
                        finalActionParam();
                    }
                }
            };
            // This wrapper forwards only failures to the caller; successes of single managers are
            // swallowed, and overall success is reported once by the final action. Example: with
            // managers A, B and C, if B fails the caller gets (false, B's message) once, and C
            // never starts.
            initEntityInstanceManagerAction(entityInstanceManagerList, (result, errMsg) =>
            {
                if (!result)
                {
                    if (resultAction != null)
                    {
                        resultAction(result, errMsg);
                    }
                }
            }, () =>
            {
                // Reached only after the last manager succeeded or when there was nothing to load,
                // so the caller sees exactly one (true, "") on the success path.
                if (resultAction != null)
                {
                    resultAction(true, "");
                }
            });
        }

        /// <summary>
        /// 注册实体对象的管理器
        /// </summary>
        /// <param name="objInstanceManager">对象实例管理类</param>
        private static void RegisterInstanceManager(BaseObjectManager objInstanceManager)
        {
            // A null manager or a null type list registers nothing; each reported type ID is added
            // separately, each under its own short lock.
            if (objInstanceManager != null)
            {
                var typeIDList = objInstanceManager.TypeIDList();
                if (typeIDList != null)
                {
                    foreach (var objTypeId in typeIDList)
                    {
                        lock (s_DicLock)
                        {
                            // Existing keys are left untouched, so a duplicate type ID is silently
                            // ignored rather than throwing on Dictionary.Add.
                            if (!cacheObjectManagerDic.ContainsKey(objTypeId))
                            {
                                cacheObjectManagerDic.Add(objTypeId, objInstanceManager);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 尝试获取实体实例管理器
        /// </summary>
        /// <param name="objTypeID">对象类型ID</param>
        /// <param name="entityInstanceManager">具体实体类的实例管理器</param>
        /// <returns>是否获取成功</returns>
        public static bool TryGetInstanceManager(ObjectType objTypeID, out BaseObjectManager entityInstanceManager)
        {
            // Resolution happens in two steps under the lock: an exact key match first, then a
            // fallback that lets any Device subclass without its own entry share the manager
            // registered under ObjectType.Device.
            lock (s_DicLock)
            {
                //如果传进来objTypeID自己就是管理类的Key, 可直接返回管理类
                if (cacheObjectManagerDic.TryGetValue(objTypeID, out entityInstanceManager))
                {
                    return true;
                }
                //如果传进来objTypeID是Device的子类的其中一个
                if (cacheObjectManagerDic.ContainsKey(ObjectType.Device) && BaseObject.IsSubclassOf(objTypeID, ObjectType.Device))
                {
                    // Example: a type that IsSubclassOf reports as derived from Device, with no
                    // key of its own, returns the Device manager here and true.
                    if (cacheObjectManagerDic.TryGetValue(ObjectType.Device, out entityInstanceManager))
                    {
                        return true;
                    }
                }
            }
            // On this path the out value is null, because each failed TryGetValue above leaves its
            // default in entityInstanceManager.
            return false;
        }

        /// <summary>
        /// 初始化超级管理员
        /// </summary>
        /// <param name="service">一卡通服务</param>
        /// <param name="resultAction">获取结果回调</param>
        public static void InitSuperAdministrator(YKTService service, Action<bool, string> resultAction)
        {
            BaseObjectManager instanceMgr;    
            // The manager is only checked for existence; it is not used further, but without a
            // registered SuperAdministrator manager no administrator is created and the caller
            // receives false.
            if (TryGetInstanceManager(ObjectType.SuperAdministrator, out instanceMgr))
            {
                string fullName = "admin";
                // The callback distinguishes a failed lookup (foundResult false) from a successful
                // lookup that found nothing (admin null); only the second case leads to creating
                // the account.
                Operator.GetOperatorByFullName(fullName, (foundResult, admin) =>
                {
                    if (foundResult)
                    {
                        // A null result means no operator with this full name exists yet, so the
                        // default super administrator is built and inserted.
                        if (admin == null)
                        {
                            int objectID;
                            // The new ID is drawn from the Operator ID sequence, so the super
                            // administrator shares its numbering with ordinary operators; if no ID
                            // can be obtained, nothing is inserted and the caller gets false.
                            if (ObjectIDManager.Single.TryGetObjectID(ObjectType.Operator, out objectID))
                            {
                                var superAdmin = BaseObject.Create(ObjectType.SuperAdministrator) as SuperAdministrator;
                                superAdmin.ID = objectID;
                                superAdmin.Name = "admin";
                                superAdmin.Password = "admin";
                                // Without a service the account is stored with ServiceID 0.
                                if (service != null)
                                {
                                    superAdmin.ServiceID = service.ID;
                                }
                                else
                                {
                                    superAdmin.ServiceID = 0;
                                }
                                // The caller's result depends only on the insert; a failed insert
                                // is reported with a fixed message and the insert's own errMsg is
                                // not passed on.
                                superAdmin.Insert((insertResult, errMsg) =>
                                {
                                    if (insertResult)
                                    {
                                        if (resultAction != null)
                                        {
                                            resultAction(true, "");
                                        }
                                    }
                                    else
                                    {
                                        if (resultAction != null)
                                        {
                                            resultAction(false, "创建管理员失败");
                                        }
                                    }
                                });
                            }
                            else
                            {
                                if (resultAction != null)
                                {
                                    resultAction(false, "生成管理员ID失败");
                                }
                            }
                        }
                        else
                        {
                            // An existing operator with that name counts as success, so running
                            // this on every start creates the account only once.
                            if (resultAction != null)
                            {
                                resultAction(true, "");
                            }
                        }
                    }
                    else
                    {
                        if (resultAction != null)
                        {
                            resultAction(false, "查找管理员操作员异常");
                        }
                    }
                });
            }
            else
            {
                if (resultAction != null)
                {
                    resultAction(false, "没找到管理员相关的实例管理器");
                }
            }
        }


        /// <summary>
        /// 上次一卡通服务端管理员信息
        /// </summary>
        /// <param name="service">上云服务</param>
        /// <param name="resultAction">获取结果回调</param>
        public static void InitAdministratorToCloud(YKTService service, Action<bool, string> resultAction)
        {
            BaseObjectManager instanceMgr;
            // Works like InitSuperAdministrator, but requires the Administrator manager and looks
            // up the operator by service rather than by a fixed name.
            if (TryGetInstanceManager(ObjectType.Administrator, out instanceMgr))
            {
                YKTService serviceTemp = service;
                // A found operator ends with success and nothing is changed; a failed lookup is
                // reported as false.
                Operator.GetOperatorByServiceID(serviceTemp, (foundResult, admin) =>
                {
                    if (foundResult)
                    {
                        if (admin == null)
                        {
                            int objectID;
                            if (ObjectIDManager.Single.TryGetObjectID(ObjectType.Operator, out objectID))
                            {
                                // When no operator exists for the service, a new Administrator
                                // takes its ID from the Operator sequence and its name and
                                // ServiceID from the service.
                                var adminTemp = BaseObject.Create(ObjectType.Administrator) as Administrator;
                                adminTemp.ID = objectID;
                                // service.Name and service.ID are read without a null check on
                                // this path, so the caller must pass a service whenever no
                                // administrator exists yet.
                                adminTemp.Name = service.Name;
                                adminTemp.Password = "admin";
                                adminTemp.ServiceID = service.ID;
                                adminTemp.Insert((insertResult, errMsg) =>
                                {
                                    if (insertResult)
                                    {
                                        if (resultAction != null)
                                        {
                                            resultAction(true, "");
                                        }
                                    }
                                    else
                                    {
                                        if (resultAction != null)
                                        {
                                            resultAction(false, "创建一卡通服务管理员失败");
                                        }
                                    }
                                });
                            }
                            else
                            {
                                if (resultAction != null)
                                {
                                    resultAction(false, "生成一卡通服务管理员ID失败");
                                }
                            }
                        }
                        else
                        {
                            if (resultAction != null)
                            {
                                resultAction(true, "");
                            }
                        }
                    }
                    else
                    {
                        if (resultAction != null)
                        {
                            resultAction(false, "查找一卡通服务管理员操作员异常");
                        }
                    }
                });
            }
            else
            {
                if (resultAction != null)
                {
                    resultAction(false, "没找到一卡通服务管理员相关的实例管理器");
                }
            }
        }

        
        /// <summary>
        /// 初始化服务器器对象
        /// </summary>
        /// <param name="service">一卡通服务</param>
        /// <param name="resultAction">获取结果回调</param>
        public static void InitServiceObject(YKTService service, Action<bool, string> resultAction)
        {
            BaseObjectManager instanceMgr;
            // Needs a DeviceServer manager registered under that exact key or, through the Device
            // fallback in TryGetInstanceManager, one registered under ObjectType.Device.
            if (TryGetInstanceManager( ObjectType.DeviceServer, out instanceMgr))
            {
                DeviceServer.GetService((foundResult, serviceObj) =>
                {
                    if (foundResult)
                    {
                        if (serviceObj == null)
                        {
                            // The server object always gets ID 1, because only one server record
                            // is expected and it is created only when GetService reports none.
                            var server = BaseObject.Create(ObjectType.DeviceServer) as DeviceServer;
                            server.ID = 1;
                            if (service != null)
                            {
                                server.Name = service.Name;
                                server.ServiceID = service.ID;
                            }
                            else
                            {
                                // Without a service, the name comes from the localized string for
                                // Comm_Key1777 and ServiceID is 0; the same key supplies the
                                // default organisation name in InitOrganizeObject.
                                server.Name = LanguageManager.GetString(CommKey.Comm_Key1777);
                                server.ServiceID = 0;
                            }
                            server.Insert((insertResult, errMsg) =>
                            {
                                if (insertResult)
                                {
                                    if (resultAction != null)
                                    {
                                        resultAction(true, "");
                                    }
                                }
                                else
                                {
                                    if (resultAction != null)
                                    {
                                        resultAction(false, "创建服务器对象失败");
                                    }
                                }
                            });
                        }
                        else
                        {
                            if (resultAction != null)
                            {
                                resultAction(true, "");
                            }
                        }
                    }
                    else
                    {
                        if (resultAction != null)
                        {
                            resultAction(false, "查找服务器对象异常");
                        }
                    }
                });
            }
            else
            {
                if (resultAction != null)
                {
                    resultAction(false, "没找到服务器对象处理器");
                }
            }
        }

        /// <summary>
        /// 初始化组织对象
        /// </summary>
        /// <param name="service">一卡通服务</param>
        /// <param name="resultAction">获取结果回调</param>
        public static void InitOrganizeObject(YKTService service, Action<bool, string> resultAction)
        {
            BaseObjectManager instanceMgr;
            // Seeds the default organisation tree only once: if GetOrganize returns an existing
            // organisation, the callback reports success without writing anything.
            if (TryGetInstanceManager(ObjectType.Organize, out instanceMgr))
            {
                Organize.GetOrganize((foundResult, serviceObj) =>
                {
                    if (foundResult)
                    {
                        // No organisation exists yet, so the root, its five children and their
                        // relations are built and stored below.
                        if (serviceObj == null)
                        {
                            //生成权限
                            var privilegeDic = new Dictionary<PrivilegeType, PrivilegeTag>();
                            // Every PrivilegeType value gets an entry: UserManager is set to None
                            // and every other value to Browse, Add, Delete and Modify combined, so
                            // a new PrivilegeType value is granted full rights here automatically.
                            foreach (PrivilegeType privilegeType in Enum.GetValues(typeof(PrivilegeType)))
                            {
                                if (privilegeType == PrivilegeType.UserManager)
                                {
                                    privilegeDic.Add(privilegeType, PrivilegeTag.None);
                                }
                                else
                                {
                                    privilegeDic.Add(privilegeType, PrivilegeTag.Browse | PrivilegeTag.Add | PrivilegeTag.Delete | PrivilegeTag.Modify);
                                }
                            }

                            // The organisation name and ServiceID default to the localized string
                            // and 0, and are replaced by the service's name and ID when a service
                            // is passed; all children below reuse organizeServiceID.
                            var organizeName = LanguageManager.GetString(CommKey.Comm_Key1777);
                            int organizeServiceID = 0;
                            if (service != null)
                            {
                                organizeName = service.Name; //获取一卡通服务的名字作为组织结构的名字
                                organizeServiceID = service.ID;
                            }
                            var organize = BaseObject.Create(ObjectType.Organize) as Organize;
                            organize.ID = 1;
                            organize.Name = organizeName;
                            organize.ServiceID = organizeServiceID;

                            // Each child object has ID 1 and Parent set to the organisation's
                            // Identity; the Relation rows inserted later record the same
                            // parent-child links in the Relation table.
                            var cardManager = BaseObject.Create(ObjectType.CardManager) as CardManager;
                            cardManager.ID = 1;
                            cardManager.Name = LanguageManager.GetString(CommKey.Comm_Key1778);
                            cardManager.Parent = organize.Identity;
                            cardManager.ServiceID = organizeServiceID;

                            var noDistributionGroup = BaseObject.Create(ObjectType.NoDistributionGroup) as NoDistributionGroup;
                            noDistributionGroup.ID = 1;
                            noDistributionGroup.Name = LanguageManager.GetString(CommKey.Comm_Key1779);
                            noDistributionGroup.Parent = organize.Identity;
                            noDistributionGroup.ServiceID = organizeServiceID;

                            var privilege = BaseObject.Create(ObjectType.PrivilegeObject) as PrivilegeObject;
                            privilege.ID = 1;
                            privilege.Name = LanguageManager.GetString(CommKey.Comm_Key1834);
                            privilege.PrivilegeDic = privilegeDic;
                            privilege.Parent = organize.Identity;
                            privilege.Remark = LanguageManager.GetString(CommKey.Comm_Key1220);
                            privilege.ServiceID = organizeServiceID;

                            var attendanceRule = BaseObject.Create(ObjectType.AttendanceRule) as AttendanceRule;
                            attendanceRule.ID = 1;
                            attendanceRule.Name = LanguageManager.GetString(CommKey.Comm_Key1835);
                            attendanceRule.Parent = organize.Identity;
                            attendanceRule.ServiceID = organizeServiceID;

                            var defaultClasses = BaseObject.Create(ObjectType.AttendanceClasses) as AttendanceClasses;
                            defaultClasses.ID = 1;
                            defaultClasses.ServiceID = organizeServiceID;
                            defaultClasses.Name = LanguageManager.GetString(CommKey.Comm_Key1836);
                            defaultClasses.BindRuleID = 1;
                            defaultClasses.RuleName = LanguageManager.GetString(CommKey.Comm_Key1834);
                            defaultClasses.HolidayColorG = 0xff;
                            // One default time interval is added; its six boundaries share the
                            // same date part and rise in order, so they compare purely by time of
                            // day.
                            defaultClasses.TimeList.Add(new ClassesTimeInterval() 
                            { 
                                BeginOnDutyTime = new DateTime(2000, 01, 01, 07, 00, 0), 
                                OnDutyTime = new DateTime(2000, 01, 01, 09, 0, 0), 
                                EndOnDutyTime = new DateTime(2000, 01, 01, 12, 30, 0),
                                BeginOffDutyTime = new DateTime(2000, 01, 01, 12, 35, 0),
                                OffDutyTime = new DateTime(2000, 01, 01, 18, 0, 0),
                                EndOffDutyTime = new DateTime(2000, 01, 01, 23, 0, 0),
                                Mode = AttendanceBrushCardMode.All,
                                IsWorkOvertime = 0
                            });
                            defaultClasses.Parent = organize.Identity;

                            // The organisation lists the five children in the same order as the
                            // Relation statements concatenated later.
                            organize.Childs.Add(cardManager.Identity);
                            organize.Childs.Add(noDistributionGroup.Identity);
                            organize.Childs.Add(attendanceRule.Identity);
                            organize.Childs.Add(defaultClasses.Identity);
                            organize.Childs.Add(privilege.Identity);

                            //插入数据库操作
                            Action<BaseObject> saveAction = (baseObject) =>
                            {
                                // Each insert's failure is only written to the log; it does not
                                // reach resultAction, so the caller's final result cannot show
                                // that one of these six objects was not stored.
                                if (baseObject != null)
                                {
                                    baseObject.Insert((insertResult, errMsg) =>
                                    {
                                        if (!insertResult)
                                        {
                                            Log.WriteLog(string.Format("预设数据库数据失败 原因：{0}", errMsg), LogLevel.Error);
                                        }
                                    });
                                }
                            };
                            //SQL文本转义单引号
                            Func<string, string> escapeSqlText = (text) => text == null ? text : text.Replace("'", "''");
                            //插入班次类型类型相关数据
                            string typeExSql = string.Empty;
                            // Any database type other than MySql, including unrecognised ones,
                            // falls through to the SQL Server syntax with bracketed identifiers.
                            switch (DBServiceHelper.CurrentDBType)
                            {
                                case DataBaseType.SqlServer:
                                default:
                                    // Type 1 receives two names and type 2 receives five; MSSQL
                                    // uses bracket quoting, and MySQL below uses
                                    // backticks with the same rows.
                                    typeExSql = string.Format(@"INSERT INTO TypeEx ([Type] ,[Name]) VALUES (1 ,'{0}');
                                                                                  INSERT INTO TypeEx ([Type] ,[Name]) VALUES (1 ,'{1}');
                                                                                  INSERT INTO TypeEx ([Type] ,[Name]) VALUES (2 ,'{2}');
                                                                                  INSERT INTO TypeEx ([Type] ,[Name]) VALUES (2 ,'{3}');
                                                                                  INSERT INTO TypeEx ([Type] ,[Name]) VALUES (2 ,'{4}');
                                                                                  INSERT INTO TypeEx ([Type] ,[Name]) VALUES (2 ,'{5}');
                                                                                  INSERT INTO TypeEx ([Type] ,[Name]) VALUES (2 ,'{6}');"
                                                                                  , escapeSqlText(LanguageManager.GetString(CommKey.Comm_Key1837))
                                                                                  , escapeSqlText(LanguageManager.GetString(CommKey.Comm_Key1838))
                                                                                  , escapeSqlText(LanguageManager.GetString(CommKey.Comm_Key1839))
                                                                                  , escapeSqlText(LanguageManager.GetString(CommKey.Comm_Key1840))
                                                                                  , escapeSqlText(LanguageManager.GetString(CommKey.Comm_Key1841))
                                                                                  , escapeSqlText(LanguageManager.GetString(CommKey.Comm_Key1842))
                                                                                  , escapeSqlText(LanguageManager.GetString(CommKey.Comm_Key1843)));
                                    break;
                                case DataBaseType.MySql:
                                    typeExSql = string.Format(@"INSERT INTO `TypeEx` (`Type` ,`Name`) VALUES (1 ,'{0}');
                                                                                  INSERT INTO `TypeEx` (`Type` ,`Name`) VALUES (1 ,'{1}');
                                                                                  INSERT INTO `TypeEx` (`Type` ,`Name`) VALUES (2 ,'{2}');
                                                                                  INSERT INTO `TypeEx` (`Type` ,`Name`) VALUES (2 ,'{3}');
                                                                                  INSERT INTO `TypeEx` (`Type` ,`Name`) VALUES (2 ,'{4}');
                                                                                  INSERT INTO `TypeEx` (`Type` ,`Name`) VALUES (2 ,'{5}');
                                                                                  INSERT INTO `TypeEx` (`Type` ,`Name`) VALUES (2 ,'{6}');"
                                                                                  , escapeSqlText(LanguageManager.GetString(CommKey.Comm_Key1837))
                                                                                  , escapeSqlText(LanguageManager.GetString(CommKey.Comm_Key1838))
                                                                                  , escapeSqlText(LanguageManager.GetString(CommKey.Comm_Key1839))
                                                                                  , escapeSqlText(LanguageManager.GetString(CommKey.Comm_Key1840))
                                                                                  , escapeSqlText(LanguageManager.GetString(CommKey.Comm_Key1841))
                                                                                  , escapeSqlText(LanguageManager.GetString(CommKey.Comm_Key1842))
                                                                                  , escapeSqlText(LanguageManager.GetString(CommKey.Comm_Key1843)));
                                    break;
                            }

                            // The six inserts are started here and this code continues without
                            // waiting for their callbacks before building and running the relation
                            // batch.
                            saveAction(organize);
                            saveAction(cardManager);
                            saveAction(noDistributionGroup);
                            saveAction(privilege);
                            saveAction(attendanceRule);
                            saveAction(defaultClasses);
                            
         
                            //插入组织结构关系
                            string cardManagerRelationSql = string.Empty;
                            string noDistributionGroupRelationSql = string.Empty;
                            string attendanceRuleRelationSql = string.Empty;
                            string defaultClassesRelationSql = string.Empty;
                            string privilegeRelationSql = string.Empty;
                            switch (DBServiceHelper.CurrentDBType)
                            {
                                case DataBaseType.SqlServer:
                                default:
                                    // Each statement writes one Relation row with the organisation
                                    // as parent, taking type ID, ID and ServiceID of parent and
                                    // child from the objects built above; the values are numbers,
                                    // so nothing in them needs escaping.
                                    cardManagerRelationSql = string.Format(@"INSERT INTO [Relation]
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
                                                                               ,{5});", organize.TypeID, organize.ID, organize.ServiceID, cardManager.TypeID, cardManager.ID, cardManager.ServiceID);

                                    noDistributionGroupRelationSql = string.Format(@"INSERT INTO [Relation]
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
                                                                               ,{5});", organize.TypeID, organize.ID, organize.ServiceID, noDistributionGroup.TypeID, noDistributionGroup.ID, noDistributionGroup.ServiceID);

                                    attendanceRuleRelationSql = string.Format(@"INSERT INTO [Relation]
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
                                                                               ,{5});", organize.TypeID, organize.ID, organize.ServiceID, attendanceRule.TypeID, attendanceRule.ID, attendanceRule.ServiceID);

                                    defaultClassesRelationSql = string.Format(@"INSERT INTO [Relation]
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
                                                                               ,{5});", organize.TypeID, organize.ID, organize.ServiceID, defaultClasses.TypeID, defaultClasses.ID, attendanceRule.ServiceID);

                                    privilegeRelationSql = string.Format(@"INSERT INTO [Relation]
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
                                                                               ,{5});", organize.TypeID, organize.ID, organize.ServiceID, privilege.TypeID, privilege.ID, privilege.ServiceID);
                                    break;
                                case DataBaseType.MySql:
                                    cardManagerRelationSql = string.Format(@"INSERT INTO `Relation`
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
                                                                               ,{5});", organize.TypeID, organize.ID, organize.ServiceID, cardManager.TypeID, cardManager.ID, cardManager.ServiceID);

                                    noDistributionGroupRelationSql = string.Format(@"INSERT INTO `Relation`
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
                                                                               ,{5});", organize.TypeID, organize.ID, organize.ServiceID, noDistributionGroup.TypeID, noDistributionGroup.ID, noDistributionGroup.ServiceID);

                                    attendanceRuleRelationSql = string.Format(@"INSERT INTO `Relation`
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
                                                                               ,{5});", organize.TypeID, organize.ID, organize.ServiceID, attendanceRule.TypeID, attendanceRule.ID, attendanceRule.ServiceID);

                                    defaultClassesRelationSql = string.Format(@"INSERT INTO `Relation`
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
                                                                               ,{5});", organize.TypeID, organize.ID, organize.ServiceID, defaultClasses.TypeID, defaultClasses.ID, attendanceRule.ServiceID);

                                    privilegeRelationSql = string.Format(@"INSERT INTO `Relation`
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
                                                                               ,{5});", organize.TypeID, organize.ID, organize.ServiceID, privilege.TypeID, privilege.ID, privilege.ServiceID);
                                    break;
                            }
   
                            // Five relation inserts and the seven TypeEx inserts run as one batch
                            // string in a single call, and resultAction reports only this batch:
                            // (true, "") when no exception occurs, otherwise (false, exception
                            // message).
                            DBServiceHelper.DBService.ExcuteSqlNonQuery(cardManagerRelationSql + noDistributionGroupRelationSql + attendanceRuleRelationSql + defaultClassesRelationSql + privilegeRelationSql + typeExSql, (count, exception2) =>
                            {
                                if (resultAction != null)
                                {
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
                        else
                        {
                            // An existing organisation counts as success, so repeated starts do
                            // not duplicate the default tree.
                            if (resultAction != null)
                            {
                                resultAction(true, "");
                            }
                        }
                    }
                    else
                    {
                        if (resultAction != null)
                        {
                            resultAction(false, "查找组织对象异常");
                        }
                    }
                });
            }
            else
            {
                if (resultAction != null)
                {
                    resultAction(false, "没找到组织对象处理器");
                }
            }
        }
        #endregion

        #region 实体管理器对外提供方法
        /// <summary>
        /// 根据类型ID获取初始化实例的Sql
        /// </summary>
        /// <returns></returns>
        protected virtual string GetInitSql()
        {
            //默认值
            return "";
        }

        /// <summary>
        /// 根据类型ID和实例ID获取单体实例的初始化Sql
        /// </summary>
        /// <param name="identityGuid">类型ID和实例ID</param>
        /// <returns></returns>
        protected virtual string GetSingleSql(IdentityGUID identityGuid)
        {
            // An empty string makes RefreshCacheItem log an error and call back without reloading
            // anything.
            return "";
        }

        /// <summary>
        /// 获取IdentityGUID
        /// </summary>
        /// <param name="dataRow">数据行</param>
        /// <returns>IdentityGUID</returns>
        protected virtual IdentityGUID GetIdentityGUID(DataRow dataRow)
        {
            // The base returns IdentityGUID.Empty; managers override this to read type ID and
            // entity ID from their own row layout.
            return IdentityGUID.Empty;
        }
        #endregion

        #region 实体管理器内部处理方法
        /// <summary>
        /// 初始化处理过程
        /// </summary>
        /// <param name="resultAction">初始化结果处理</param>
        protected virtual void InitInstanceManager(Action<bool, string> resultAction)
        {
            //设置初始语句
            var sql = GetInitSql();
            // A manager that returns no SQL from GetInitSql fails its initialisation, and through
            // InitInstanceManagers that failure stops every manager after it.
            if (string.IsNullOrEmpty(sql))
            {
                Log.WriteLog(string.Format("实例管理器({0})初始化失败, 原因: 初始化实例sql语句为空!", this), LogLevel.Error);
                if (resultAction != null)
                {
                    resultAction(false, "初始化实例sql语句为空!");
                }
            }
            else
            {
                // The cache is cleared inside this callback before the exception check, so it is
                // cleared on both outcomes, and after a failed query the manager holds no
                // entities.
                DBServiceHelper.DBService.ExcuteSqlQuery(sql, (dataTable, exception) =>
                {
                    //刷新所有的实例记录
                    base.ClearCacheItem();

                    if (exception == null)
                    {
                        // The rows are copied into a List so they can be passed to ForeachDataRow,
                        // which takes a List<DataRow>.
                        List<DataRow> dataRowList = new List<DataRow>();
                        foreach (DataRow dataRow in dataTable.Rows)
                        {
                            dataRowList.Add(dataRow);
                        }
                        //循环外定义变量, 减少GC.Collect()
                        IdentityGUID identityGuid;
                        // identityGuid and baseObj are shared by all rows; each callback reads
                        // them before nextAction is called, so the next row cannot overwrite them
                        // while rows are handled one after another.
                        BaseObject baseObj;
                        ForeachDataRow(dataRowList, (dataRow, nextAction) =>
                        {
                            Action doNextAction;
                            //获取实体类
                            #region 创建实体对象
                            identityGuid = GetIdentityGUID(dataRow);
                            // The object's concrete class comes from the type ID in the row's
                            // GUID, so one manager's query can return rows of several types and
                            // each becomes the matching subclass.
                            baseObj = BaseObject.Create(identityGuid.TypeID);
                            if (baseObj != null)
                            {
                                // Filling is wrapped in an action and run at once, so the row is
                                // filled and cached before nextAction moves on to the following
                                // row.
                                doNextAction = () =>
                                {
                                    //再用实体类，填充数据
                                    baseObj.FillObject(dataRow, (result, errMsg) =>
                                    {
                                        // Successful objects are cached under their ObjectType and
                                        // ID, the two keys of the nested dictionary that
                                        // GetSolidCacheItemContainer creates.
                                        if (result)
                                        {
                                            //缓存实体对象
                                            base.AddCacheItem(baseObj.ObjectType, baseObj.ID, baseObj);
                                            //如果有嵌套, 通过回调, 接着做下一步
                                            if (nextAction != null)
                                            {
                                                nextAction();
                                            }
                                        }
                                        else
                                        {
                                            // A fill failure reports its own message and does not
                                            // call nextAction, so no further row is handed on from
                                            // here and the objects cached so far stay in the
                                            // cache.
                                            if (resultAction != null)
                                            {
                                                resultAction(result, errMsg);
                                            }
                                        }
                                    });
                                };
                                doNextAction();
                            }
                            else
                            {
                                // Create returned null for the row's type ID; the failure names
                                // that type, and nextAction is not called for this row.
                                if (resultAction != null)
                                {
                                    resultAction(false, string.Format("无法创建类型为({0})的对象实例", identityGuid.TypeID));
                                }
                            }
                            #endregion
                        }, () =>
                            {
                                //浏览完后的处理
                                if (resultAction != null)
                                {
                                    // Runs once every row has been passed on through nextAction,
                                    // so (true, "") means each row was created, filled and cached.
                                    resultAction(true, "");
                                }
                            });
                    }
                    else
                    {
                        //抛出异常, 防止关键数据丢失
                        if (resultAction != null)
                        {
                            // The exception's message goes to the caller, and through
                            // InitInstanceManagers it stops the managers that would follow.
                            resultAction(false, exception.Message);
                        }
                    }
                }, false);
            }
        }
        #endregion

        #region 用于获取所有记录使用的方法
        /// <summary>
        /// 获取所有的sql语句的列表
        /// </summary>
        /// <param name="objTypeID">对象类型ID</param>
        /// <param name="resultAction">完成后的回调函数</param>
        protected virtual void GetAllRecordSql(ObjectType objTypeID, Action<List<string>> resultAction)
        {
            // The base supplies a null list, which GetAllEntity treats as a failure for that type
            // ID.
            if (resultAction != null)
            {
                resultAction(null);
            }
        }

        /// <summary>
        /// 获取所有的实体类型
        /// </summary>
        /// <param name="typeID">typeID</param>
        /// <param name="resultAction">操作结果回调</param>
        /// <param name="includeChildObj">包含子类型对象</param> 
        public virtual void GetAllEntity(ObjectType typeID, Action<bool, List<BaseObject>> resultAction, bool includeChildObj)
        {
            HashSet<ObjectType> tempEntityIDSet;
            // Child types are used only when requested and when TryGetChildEntityID returns a
            // non-empty set; otherwise the query covers typeID alone.
            if (!includeChildObj || !BaseObject.TryGetChildEntityID(typeID, out tempEntityIDSet) || tempEntityIDSet == null || tempEntityIDSet.Count == 0)
            {
                tempEntityIDSet = new HashSet<ObjectType>() { typeID };
            }

            // entityIDCount counts the type IDs that are not yet finished and feeds the flag
            // passed to resultAction below.
            List<BaseObject> objectList = new List<BaseObject>();
            int entityIDCount = tempEntityIDSet.Count;
            // Type IDs are handled one at a time; the next one starts only when nextActionX is
            // called after all of the current type's SQL statements have run.
            tempEntityIDSet.ToList().AsynForeachList((tempEntityID, nextActionX) =>
            {
                GetAllRecordSql(tempEntityID, (sqlList) =>
                {
                    // A null list reports false with an empty list, and nextActionX is not called,
                    // so the type IDs after this one are not queried.
                    if (sqlList == null)
                    {
                        Log.WriteLog(string.Format("获取所有(TypeID: {0})信息失败, 原因: 获取所有实例的Sql语句为空!", tempEntityID), LogLevel.Error);
                        if (resultAction != null)
                        {
                            resultAction(false, new List<BaseObject>());
                        }
                    }
                    else
                    {
                        // sqlTotalCount counts the statements still outstanding for the current
                        // type ID and is decremented once each statement's rows have been handled.
                        int sqlTotalCount = sqlList.Count;
                        sqlList.AsynForeachList((sql, nextSqlAction) =>
                        {
                            DBServiceHelper.DBService.ExcuteSqlQuery(sql, (dataTable, exception) =>
                            {
                                if (exception == null)
                                {
                                    List<DataRow> dataRowList = new List<DataRow>();
                                    foreach (DataRow dataRow in dataTable.Rows)
                                    {
                                        dataRowList.Add(dataRow);
                                    }
                                    // A new list is made for each statement, so every resultAction
                                    // call below carries only the objects found by that one query.
                                    objectList = new List<BaseObject>();

                                    //循环外声明，不然每一次调用ForeachDataRow方法都会进行声明。gc消耗比较大
                                    int tmpTypeID;
                                    dataRowList.AsynForeachList((dataRow, nextAction) =>
                                    {
                                        var identityGuid = GetIdentityGUID(dataRow);
                                        // tmpTypeID receives the entity ID from the row's GUID,
                                        // which is used with tempEntityID as the two cache keys.
                                        tmpTypeID = identityGuid.ID;
                                        //获取实体对象
                                        base.TryGetCacheItem<ObjectType, int, BaseObject>(tempEntityID, tmpTypeID, (result, entity) =>
                                        {
                                            // Only objects already in the cache are returned; a
                                            // row whose entity has not been loaded into the cache
                                            // is skipped without querying it separately.
                                            if (result)
                                            {
                                                objectList.Add(entity);
                                            }
                                            nextAction();
                                        });
                                    }, () =>
                                    {
                                        sqlTotalCount--;
                                        if (resultAction != null)
                                        {
                                            // The flag is true while statements or type IDs
                                            // remain. Example: two type IDs, the first with two
                                            // statements: after statement one it is 1 > 0, true;
                                            // after statement two 0, but entityIDCount is 2, true;
                                            // the second type's only statement gives 0 and 1 > 1,
                                            // false.
                                            resultAction(sqlTotalCount > 0 || entityIDCount > 1, objectList);
                                        }
                                        nextSqlAction();
                                    });
                                }
                                else
                                {
                                    // A failed query reports (false, null) and does not call
                                    // nextSqlAction, so no further statements or type IDs are run
                                    // for this request.
                                    Log.WriteLog(string.Format("获取所有{1}失败, 原因: {0}", exception.Message,tempEntityID), LogLevel.Error);
                                    if (resultAction != null)
                                    {
                                        resultAction(false,null);
                                    }
                                }
                            }, false);
                        }, () =>
                        {
                            // Decremented once all of the current type ID's statements have
                            // finished, before the next type ID starts, so the flag above sees how
                            // many types remain.
                            entityIDCount--;
                            nextActionX();
                        });
                    }
                });
            }, null);
        }

        /// <summary>
        /// 获取指定容器的关联信息
        /// </summary>
        /// <param name="containerGuid">IdentityGUID</param>
        /// <param name="resultAction">返回委派容器的关联信息</param>
        public virtual void GetReletion(IdentityGUID containerGuid, Action<HashSet<IdentityGUID>> resultAction)
        {

        }
        #endregion

        #region 实体类容器独有的功能
        /// <summary>
        /// 实现基类的方法, 获取实体实例缓存内存
        /// </summary>
        /// <returns></returns>
        public override object GetSolidCacheItemContainer()
        {
            //使用字典来缓存实体实例
            return new Dictionary<ObjectType, Dictionary<int, CacheRecord<BaseObject>>>();
        }

        /// <summary>
        /// 更新数据库中的实体对象记录
        /// </summary>
        /// <typeparam name="TKey1">objTypeID的类型</typeparam>
        /// <typeparam name="TKey2">entityID的类型</typeparam>
        /// <param name="tKey1">类型ID值</param>
        /// <param name="tKey2">实体对象ID值</param>
        /// <param name="resultAction">操作完成后回调</param>
        public override void RefreshCacheItem<TKey1, TKey2>(TKey1 tKey1, TKey2 tKey2, Action<TKey1, TKey2> resultAction)
        {
            // The generic keys are converted to ObjectType and an int, matching the keys of the
            // nested dictionary returned by GetSolidCacheItemContainer.
            ObjectType typeID = ConvertType<TKey1, ObjectType>(tKey1);
            int entityID = ConvertType<TKey2, Int32>(tKey2);

            // Only type ID and entity ID are known here, so the third GUID value is passed as 0.
            string sql = GetSingleSql(new IdentityGUID(typeID, entityID, 0));
            if (string.IsNullOrEmpty(sql))
            {
                Log.WriteLog(string.Format("刷新(TypeID: {0}; ID: {1})信息失败, 原因: 获取单体实例的Sql语句为空!", typeID, entityID), LogLevel.Error);
                if (resultAction!=null)
                {
                    resultAction(tKey1, tKey2);
                }
            }
            else
            {
                DBServiceHelper.DBService.ExcuteSqlQuery(sql, (dataTable, exception) =>
                {
                    // The cache is updated only when the query succeeds and returns exactly one
                    // row; an error, zero rows or several rows all go to the callback at the end
                    // without touching the cache.
                    if (exception == null && dataTable.Rows.Count == 1)
                    {
                        //创建实体对象
                        var dataRow = dataTable.Rows[0];

                        //获取实体类
                        var getObject = BaseObject.Create(typeID);
                        if (getObject != null)
                        {
                            //从数据库中加载数据到实体对象中
                            getObject.FillObject(dataRow, (result, errMsg) =>
                            {
                                if (result)
                                {
                                    // A failed fill leaves the previous cache entry in place,
                                    // while a successful one stores the new object under the
                                    // original keys; the callback fires in both cases.
                                    base.AddCacheItem(tKey1, tKey2, getObject);
                                }
                                if (resultAction!=null)
                                {
                                    resultAction(tKey1, tKey2);
                                }
                            });
                            // Returning here stops the shared callback below from running as well,
                            // since the callback inside FillObject already reports this case.
                            return;
                        }
                    }
                    // Reached on query errors, on a row count other than one and when Create
                    // returns null; the caller is given back its keys without any indication of
                    // which case occurred.
                    if (resultAction != null)
                    {
                        resultAction(tKey1, tKey2);
                    }
                }, false);
            }
        }

        /// <summary>
        /// 遍历所有来载入数据库的所有实体对象的dataRow
        /// </summary>
        /// <param name="dataRowList">实例数据源</param>
        /// <param name="dataRowAction">每个实体对象的dataRow的处理过程</param>
        /// <param name="finalAction">所有实体对象的dataRow处理完毕的处理过程</param>
        protected void ForeachDataRow(List<DataRow> dataRowList, Action<DataRow, Action> dataRowAction, Action finalAction)
        {
            // Passes the row handler and the final action straight to AsynForeachList; each row's
            // handler receives an action that moves on to the next row.
            dataRowList.AsynForeachList<DataRow>(dataRowAction, finalAction);
        }
        #endregion
    }
}
