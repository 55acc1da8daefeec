/*
 * Two cache managers built on BaseObjectManager each supply the table-specific pieces for one
 * database table: SPDevice, which holds several device types told apart by its TypeID column, and
 * YKTService, which holds a single type. Each override lists the object types it handles, builds
 * SQL to load all rows or one row, and maps a DataRow to an IdentityGUID. GetAllRecordSql first
 * runs a count query, then hands its callback either one plain ID query or a list of 200-row batch
 * queries. The batch SQL dialect is chosen from DBServiceHelper.CurrentDBType.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.DataBase;
using System.Collections.Concurrent;


namespace Selnetix.DataStructure
{
    # region 联网设备管理类

    /// <summary>
    /// 联网设备管理类
    /// </summary>
    public class SPDeviceManager : BaseObjectManager
    {
        /// <summary>
        /// All five types live in the one SPDevice table, which is why the single-row and batch
        /// queries below also filter on TypeID.
        /// </summary>
        public override ObjectType[] TypeIDList()
        {
            return new ObjectType[]
                {
                ObjectType.Device,
                ObjectType.MJSerialPortDevice,
                ObjectType.DK402_SP,
                ObjectType.U20C,
                ObjectType.U20W
            };
        }

        /// <summary>
        /// 生成加载初始化所有ID的Sql语句
        /// </summary>
        /// <returns>Sql语句</returns>
        protected override string GetInitSql()
        {
            // Loads every row of every device type, with no TypeID filter.
            return string.Format("select * from SPDevice");
        }

        /// <summary>
        /// 生成获取单条记录Sql
        /// </summary>
        /// <param name="identityGuid">对象ID</param>
        /// <returns>Sql语句</returns>
        protected override string GetSingleSql(IdentityGUID identityGuid)
        {
            // ID alone is not enough here because rows of different device types share the table,
            // so TypeID is matched as well.
            return string.Format("select * from SPDevice where ID = {0} and TypeID = {1}",
                                 identityGuid.ID,
                                 (int)identityGuid.TypeID);
        }

        /// <summary>
        /// 生成查询所有记录的Sql语句
        /// </summary>
        /// <param name="objType">对象类型</param>
        /// <param name="resultAction">查询结果回调方法</param>
        protected override void GetAllRecordSql(ObjectType objType, Action<List<string>> resultAction)
        {
            // Without a callback there is nowhere to deliver the result, so the count query is
            // never issued.
            if (resultAction == null)
            {
                return;
            }

            // The count is limited to the requested type, so the batches built from it cover only
            // that type's rows.
            var sql = string.Format("select count(*) from SPDevice where TypeID = {0}", (int)objType);

            // The SQL list is built inside the query callback, so resultAction is invoked only
            // after the count is known, once with a list or once with null.
            DBServiceHelper.DBService.ExcuteSqlQuery(sql,
                 (dataTable, exception) =>
                 {
                     if (exception == null)
                     {
                         List<string> sqlList = new List<string>();
                         // The count query returns a single row with a single column holding the
                         // count.
                         var maxRecordCount = DBHelper.GetData<int>(dataTable.Rows[0][0]);

                         //大于200 则划分200条进行分批查询, 各数据库 分批语句如下
                         #region if (Count > 200)
                         if (maxRecordCount > 200)
                         {
                             // For example, a count of 450 loops with remainCount at 450, 250 and
                             // 50, giving three batches that skip 0, 200 and 400 IDs.
                             int remainCount = maxRecordCount;
                             int counter = 0;
                             while (remainCount > 0)
                             {
                                 switch (DBServiceHelper.CurrentDBType)
                                 {
                                     //SqlServer 与 Access 分页方式一致
                                     case DataBaseType.SqlServer:
                                     case DataBaseType.Access:
                                     // Any database type not matched below falls through to this
                                     // TOP-based syntax.
                                     default:
                                         {
                                             // Skips the 200*counter lowest IDs of the type, takes
                                             // the smallest remaining ID, and returns up to 200
                                             // IDs of the type from there; on the first pass "top
                                             // 0" yields an empty set, so the start is the type's
                                             // lowest ID.
                                             sql = string.Format(@"select top {0} u1.[ID] from SPDevice u1 where u1.[ID] >= 
                                    ( select min(u2.[ID]) from SPDevice u2 where u2.[TypeID] = {2} and u2.[ID] not in (
                                      select top {1} u3.[ID] from SPDevice u3 where u3.[TypeID] = {2} order by u3.[ID])) and u1.[TypeID] = {2}",
                                                 200, 200 * counter, (int)objType);
                                             break;
                                         }
                                     //Mysql 分页方式不同
                                     case DataBaseType.MySql:
                                         {
                                             // The same scheme in MySQL uses LIMIT; the limited
                                             // inner select is wrapped in the derived table u3
                                             // because MySQL does not accept LIMIT directly inside
                                             // an IN subquery.
                                             sql = string.Format(@"select u1.ID from SPDevice u1 where u1.ID >= 
                                        ( select min(u2.ID) from SPDevice u2 where u2.TypeID = {2} and u2.ID not in (
                                          select * from (select ID from SPDevice where TypeID = {2} order by ID limit {1}) as u3)) and u1.TypeID = {2} limit {0}",
                                                 200, 200 * counter, (int)objType);
                                             break;
                                         }
                                 }

                                 sqlList.Add(sql);
                                 counter++;
                                 remainCount -= 200;
                             }
                         }
                         #endregion
                             //小于等于 200 则直接查询
                         else
                         {
                             // A count of exactly 200 or fewer, including zero, still yields one
                             // query returning all IDs of the type.
                             sqlList.Add(string.Format("select ID from SPDevice where TypeID = {0}", (int)objType));
                         }

                         resultAction(sqlList);
                     }
                     else
                     {
                         Log.WriteLog(string.Format("生成获取所有联网设备的Sql语句异常, 原因: {0}", exception.Message), LogLevel.Error);

                         // On a failed count the callback receives null rather than an empty list,
                         // so callers must handle both.
                         resultAction(null);
                     }
                 },
                 false);

        }

        /// <summary>
        /// 根据DataRow获得类的标示字段
        /// </summary>
        /// <param name="dataRow">记录</param>
        /// <returns>类的标示字段</returns>
        protected override IdentityGUID GetIdentityGUID(DataRow dataRow)
        {
            // A null row yields the default-constructed identity instead of throwing.
            var result = new IdentityGUID();

            if (dataRow != null)
            {
                // The type is read from the row, so one manager produces identities for all five
                // device types, each carrying its ServiceID.
                result = new IdentityGUID((ObjectType)DBHelper.GetData<int>(dataRow["TypeID"]),
                                          DBHelper.GetData<int>(dataRow["ID"]),
                                          DBHelper.GetData<int>(dataRow["ServiceID"]));
            }

            return result;
        }
    }

    # endregion

    #region 用寕通服务器管理类

    /// <summary>
    /// 用寕通服务器管理类
    /// </summary>
    public class YKTServiceManagerCache : BaseObjectManager
    {
        /// <summary>
        /// Only one type is served, so the YKTService queries never filter by type.
        /// </summary>
        public override ObjectType[] TypeIDList()
        {
            return new[]
                {
                ObjectType.YKTService
                };
        }

        /// <summary>
        /// 生成加载初始化所有ID的Sql语句
        /// </summary>
        /// <returns>Sql语句</returns>
        protected override string GetInitSql()
        {
            return string.Format("select * from YKTService");
        }

        /// <summary>
        /// 生成获取单条记录Sql
        /// </summary>
        /// <param name="identityGuid">对象ID</param>
        /// <returns>Sql语句</returns>
        protected override string GetSingleSql(IdentityGUID identityGuid)
        {
            // The table holds a single type, so ID alone identifies a row.
            return string.Format("select * from YKTService where ID = {0}",
                                 identityGuid.ID);
        }

        /// <summary>
        /// 生成查询所有记录的Sql语句
        /// </summary>
        /// <param name="objType">对象类型</param>
        /// <param name="resultAction">查询结果回调方法</param>
        protected override void GetAllRecordSql(ObjectType objType, Action<List<string>> resultAction)
        {
            if (resultAction == null)
            {
                return;
            }

            // objType is not used in this SQL; the count covers the whole table.
            var sql = "select count(*) from YKTService";

            DBServiceHelper.DBService.ExcuteSqlQuery(sql,
                 (dataTable, exception) =>
                 {
                     if (exception == null)
                     {
                         List<string> sqlList = new List<string>();
                         var maxRecordCount = DBHelper.GetData<int>(dataTable.Rows[0][0]);

                         //大于200 则划分200条进行分批查询, 各数据库 分批语句如下
                         #region if (Count > 200)
                         if (maxRecordCount > 200)
                         {
                             int remainCount = maxRecordCount;
                             int counter = 0;
                             while (remainCount > 0)
                             {
                                 switch (DBServiceHelper.CurrentDBType)
                                 {
                                     //SqlServer 与 Access 分页方式一致
                                     case DataBaseType.SqlServer:
                                     case DataBaseType.Access:
                                     default:
                                         {
                                             // Same skip-then-take paging as for devices, but over
                                             // every row in the table with no TypeID condition.
                                             sql = string.Format(@"select top {0} u1.[ID] from YKTService u1 where u1.[ID] >= 
                                ( select min(u2.[ID]) from YKTService u2 where u2.[ID] not in (
                                  select top {1} u3.[ID] from YKTService u3 order by u3.[ID]))",
                                                 200, 200 * counter);
                                             break;
                                         }
                                     //Mysql 分页方式不同
                                     case DataBaseType.MySql:
                                         {
                                             // MySQL form of the same paging, again wrapping the
                                             // limited select in a derived table.
                                             sql = string.Format(@"select u1.ID from YKTService u1 where u1.ID >= 
                                        ( select min(u2.ID) from YKTService u2 where u2.ID not in (
                                          select * from (select ID from YKTService order by ID limit {1}) as u3)) limit {0}",
                                                 200, 200 * counter);
                                             break;
                                         }
                                 }

                                 sqlList.Add(sql);
                                 counter++;
                                 remainCount -= 200;
                             }
                         }
                         #endregion
                         //小于等于 200 则直接查询
                         else
                         {
                             // Used when there are 200 rows or fewer, including an empty table.
                             sqlList.Add("select ID from YKTService");
                         }

                         resultAction(sqlList);
                     }
                     else
                     {
                         Log.WriteLog(string.Format("生成获取所有人员的Sql语句异常, 原因: {0}", exception.Message), LogLevel.Error);
                         // As with devices, failure is signalled by passing null to the callback.
                         resultAction(null);
                     }
                 },
                 false);

        }

        /// <summary>
        /// 根据DataRow获得类的标示字段
        /// </summary>
        /// <param name="dataRow">记录</param>
        /// <returns>类的标示字段</returns>
        protected override IdentityGUID GetIdentityGUID(DataRow dataRow)
        {
            var result = new IdentityGUID();

            if (dataRow != null)
            {
                // Type is fixed and the service ID is always 0, since this table is not read for
                // either.
                result = new IdentityGUID(ObjectType.YKTService,
                                          DBHelper.GetData<int>(dataRow["ID"]),
                                          0);
            }

            return result;
        }
    }

    #endregion
}
