/*
 * Keeps, for each object type, the highest ID used so far and hands out the next one. InitObjectID
 * loads the starting values through eight asynchronous max-ID queries. One is grouped over
 * ObjectInfo by TypeID, and seven cover single tables. Each callback stores its results under
 * IDLock. A shared countdown reports the combined outcome once all have returned. TryGetObjectID
 * then increments the stored value in memory under the same lock. DBService must be set before
 * InitObjectID runs.
 */
using Selnetix.Comm.Helper;
using Selnetix.DataBase;
using Selnetix.Language;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// 对象ID管理器
    /// </summary>
    public class ObjectIDManager
    {
        /// <summary>
        /// Created on first access to Single.
        /// </summary>
        private static ObjectIDManager m_Single;
        /// <summary>
        /// ObjectType mapped to the last ID loaded or handed out for it. It is read and written
        /// only inside lock (IDLock).
        /// </summary>
        private Dictionary<ObjectType, Int32> ObjectMaxIDDic;

        /// <summary>
        /// 单实例管理器
        /// </summary>
        public static ObjectIDManager Single
        {
            get
            {
                if (m_Single == null)
                {
                    m_Single = new ObjectIDManager();
                }
                return m_Single;
            }
        }

        /// <summary>
        /// 数据库操作服务
        /// </summary>
        public BaseDataBaseService DBService
        {
            // All of InitObjectID's queries go through this service.
            get;
            set;
        }

        /// <summary>
        /// 构造对象
        /// </summary>
        private ObjectIDManager()
        {
            ObjectMaxIDDic = new Dictionary<ObjectType, Int32>();
        }

        /// <summary>
        /// Guards ObjectMaxIDDic and the countdown state in InitObjectID, because query callbacks
        /// and ID requests can arrive on different threads.
        /// </summary>
        private Object IDLock = new Object();

        /// <summary>
        /// 初始化对象ID
        /// </summary>
        public void InitObjectID(Action<Boolean, String> resultAction)
        {
            String objectInfoSql = String.Empty;
            String operatorSql = String.Empty;
            String netDeviceSql = String.Empty;
            String doorInfo = String.Empty;
            String personnelInfo = String.Empty;
            String cardInfo = String.Empty;
            String authSql = String.Empty;
            String serialPortDevSql = String.Empty;

            // Each dialect maps the max of an empty table to 0, so the first ID handed out for
            // such a table is 1.
            switch (DBServiceHelper.CurrentDBType)
            {
                case DataBaseType.SqlServer:
                    // Here TypeID >= 0 drops negative type IDs. The grouped query gives one row
                    // per type, with the max ID in column 0 and TypeID in column 1, which
                    // ExcuteObjectIDSql depends on.
                    objectInfoSql = @"select isnull(max([ID]),0) maxID,TypeID from ObjectInfo where TypeID >= 0 group by TypeID";
                    operatorSql = @"select isnull(max([ID]),0) maxID from Operator";
                    netDeviceSql = @"select isnull(max([ID]),0) maxID from NetDevice";
                    doorInfo = @"select isnull(max([ID]),0) maxID from Door";
                    personnelInfo = @"select isnull(max([ID]),0) maxID from Personnel";
                    cardInfo = @"select isnull(max([ID]),0) maxID from CardInfo";
                    authSql = @"select isnull(max([ID]),0) maxID from CardAuthorize";
                    serialPortDevSql = @"select isnull(max([ID]),0) maxID from SPDevice";
                    break;
                case DataBaseType.MySql:
                    objectInfoSql = @"select ifnull(max(ID),0) maxID,TypeID from ObjectInfo where TypeID >= 0 group by TypeID";
                    operatorSql = @"select ifnull(max(ID),0) maxID from Operator";
                    netDeviceSql = @"select ifnull(max(ID),0) maxID from NetDevice";
                    doorInfo = @"select ifnull(max(ID),0) maxID from Door";
                    personnelInfo = @"select ifnull(max(ID),0) maxID from Personnel";
                    cardInfo = @"select ifnull(max(ID),0) maxID from CardInfo";
                    authSql = @"select ifnull(max(ID),0) maxID from CardAuthorize";
                    serialPortDevSql = @"select ifnull(max(ID),0) maxID from SPDevice";
                    break;
                case DataBaseType.Access:
                    objectInfoSql = @"select iif(isnull(max([ID])),0,max([ID])) as maxID,TypeID from ObjectInfo where TypeID >= 0 group by TypeID";
                    operatorSql = @"select iif(isnull(max([ID])),0,max([ID])) as  maxID from Operator";
                    netDeviceSql = @"select iif(isnull(max([ID])),0,max([ID])) as  maxID from NetDevice";
                    doorInfo = @"select iif(isnull(max([ID])),0,max([ID])) as  maxID from Door";
                    personnelInfo = @"select iif(isnull(max([ID])),0,max([ID])) as  maxID from Personnel";
                    cardInfo = @"select iif(isnull(max([ID])),0,max([ID])) as  maxID from CardInfo";
                    authSql = @"select iif(isnull(max([ID])),0,max([ID])) as  maxID from CardAuthorize";
                    serialPortDevSql = @"select iif(isnull(max([ID])),0,max([ID])) as  maxID from SPDevice";
                    break;
            }
            // resultAction runs once all eight queries have answered, with the first failure if
            // any, so a caller never goes on with counters that were not loaded.
            Int32 pendingCount = 8;
            Boolean allResult = true;
            String firstErrInfo = String.Empty;
            // Only the callback that brings pendingCount to zero gets past the early return. It
            // calls resultAction outside the lock, on the thread that delivered the last answer.
            Action<Boolean, String> queryResult = (result, errInfo) =>
            {
                lock (IDLock)
                {
                    if (!result && allResult)
                    {
                        allResult = false;
                        firstErrInfo = errInfo;
                    }
                    if (--pendingCount > 0)
                        return;
                }
                resultAction(allResult, firstErrInfo);
            };
            // The queries finish in no set order. If ObjectInfo and one of the tables report the
            // same ObjectType, the value stored last wins.
            ExcuteObjectIDSql(objectInfoSql, queryResult);
            ExcuteObjectIDSqlV2(operatorSql, ObjectType.Operator, queryResult);
            ExcuteObjectIDSqlV2(netDeviceSql, ObjectType.MJNetDevice, queryResult);
            ExcuteObjectIDSqlV2(doorInfo, ObjectType.Door, queryResult);
            ExcuteObjectIDSqlV2(personnelInfo, ObjectType.Personnel, queryResult);
            ExcuteObjectIDSqlV2(cardInfo, ObjectType.Card, queryResult);
            ExcuteObjectIDSqlV2(authSql, ObjectType.CardAuthorize, queryResult);
            ExcuteObjectIDSqlV2(serialPortDevSql, ObjectType.MJSerialPortDevice, queryResult);
        }

        private void ExcuteObjectIDSql(String sql, Action<Boolean, String> resultAction)
        {
            DBService.ExcuteSqlQuery(sql, (dataTable, exception) =>
            {
                Int32 maxID = 0;
                Boolean result = false;
                String errInfo = String.Empty;
                if (exception == null)
                {
                    if (dataTable.Rows.Count > 0)
                    {
                        foreach (DataRow row in dataTable.Rows)
                        {
                            // Column 0 is the maximum ID and column 1 the TypeID, cast straight to
                            // ObjectType, matching the grouped select.
                            maxID = Convert.ToInt32(row[0]);
                            ObjectType objType = (ObjectType)Convert.ToInt32(row[1]);
                            lock (IDLock)
                            {
                                // Remove followed by Add replaces any existing counter. A reload
                                // therefore resets a counter to the database value, even if it had
                                // been advanced in memory.
                                ObjectMaxIDDic.Remove(objType);
                                if (!ObjectMaxIDDic.ContainsKey(objType))
                                {
                                    ObjectMaxIDDic.Add(objType, maxID);
                                }
                            }
                        }
                    }
                    // Success holds even for zero rows, in which case no counter is stored for any
                    // type.
                    result = true;
                }
                else
                {
                    errInfo = exception.Message;
                }

                if (resultAction != null)
                {
                    resultAction(result, errInfo);
                }
            }, false);
        }

        /// <summary>
        /// Like ExcuteObjectIDSql, but the table holds a single kind of object, so the one max
        /// value is stored under the given objType.
        /// </summary>
        private void ExcuteObjectIDSqlV2(String sql, ObjectType objType, Action<Boolean, String> resultAction)
        {
            DBService.ExcuteSqlQuery(sql, (dataTable, exception) =>
            {
                Int32 maxID = 0;
                Boolean result = false;
                String errInfo = String.Empty;
                if (exception == null)
                {
                    if (dataTable.Rows.Count > 0)
                    {
                        foreach (DataRow row in dataTable.Rows)
                        {
                            maxID = Convert.ToInt32(row[0]);
                            lock (IDLock)
                            {
                                ObjectMaxIDDic.Remove(objType);
                                if (!ObjectMaxIDDic.ContainsKey(objType))
                                {
                                    ObjectMaxIDDic.Add(objType, maxID);
                                }
                            }
                        }
                    }
                    result = true;
                }
                else
                {
                    errInfo = exception.Message;
                }

                if (resultAction != null)
                {
                    resultAction(result, errInfo);
                }
            }, false);
        }

        /// <summary>
        /// 获取对象ID
        /// </summary>
        /// <param name="objType">对象类型</param>
        /// <param name="objID">对象ID</param>
        public Boolean TryGetObjectID(ObjectType objType, out Int32 objID)
        {
            // Here objID stays -1 and the result false unless a counter value of zero or more is
            // found or created.
            objID = -1;
            Boolean result = false;
            Int32 maxID = 0;
            var findTypeID = objType;
            lock (IDLock)
            {
                if (!ObjectMaxIDDic.TryGetValue(objType, out maxID))
                {
                    var keyList = ObjectMaxIDDic.Keys.ToList();
                    // With no exact key, the first key for which BaseObject.IsSubclassOf(objType,
                    // key) holds supplies the counter, and findTypeID points at it so that key is
                    // advanced.
                    var tempIndex = keyList.FindIndex(c => BaseObject.IsSubclassOf(objType, c));
                    if (tempIndex != -1)
                    {
                        maxID = ObjectMaxIDDic[keyList[tempIndex]];
                        findTypeID = keyList[tempIndex];
                    }
                    else
                    {
                        // The last fallback creates an instance and registers its ObjectType with
                        // 0 if absent, since a failed TryGetValue leaves maxID at 0. The first ID
                        // is then 1.
                        var instance = BaseObject.Create(objType);
                        if (instance != null)
                        {
                            if (!ObjectMaxIDDic.TryGetValue(instance.ObjectType, out maxID))
                            {
                                ObjectMaxIDDic.Add(instance.ObjectType, maxID);
                            }
                        }
                    }
                }
                if (maxID >= 0)
                {
                    // Example: with Door at 15, a request for Door returns 16 and stores 16, so
                    // the next call returns 17.
                    maxID = maxID + 1;
                    objID = maxID;
                    // The new value is stored only when findTypeID is a key. Otherwise objID is
                    // returned but not recorded.
                    if (ObjectMaxIDDic.ContainsKey(findTypeID))
                    {
                        ObjectMaxIDDic[findTypeID] = maxID;
                    }
                    result = true;
                }
            }
            return result;
        }
    }
}
