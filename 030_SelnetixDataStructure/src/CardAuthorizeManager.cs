/*
 * Builds the SQL used to load card authorization records: a full-table query for registration, a
 * by-ID query for one record, and, for listing, one or more ID queries chosen after counting the
 * table. Listing runs through the database service's query callback and hands the generated
 * statements to the caller's callback, or null on failure, so callers must wait for that callback.
 * Each loaded row is turned into an IdentityGUID from its ID and ServiceID columns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.DataBase;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// 卡权限管理器
    /// </summary>
    public class CardAuthorizeManager : BaseObjectManager
    {
        /// <summary>
        /// 获取本节点支持的子节点的类型.
        /// </summary>
        /// <returns>返回本节点支持的子节点的类型.</returns>
        public override ObjectType[] TypeIDList()
        {
            // Card authorization is the only child type this manager reports.
            return new[] { ObjectType.CardAuthorize };
        }

        /// <summary>
        /// 获取在注册节点时的SQL
        /// </summary>
        /// <returns>返回SQL</returns>
        protected override string GetInitSql()
        {
            // Registration loads every column of every row in the table.
            return string.Format("select * from CardAuthorize");
        }

        /// <summary>
        /// 获取单个记录的SQL语句
        /// </summary>
        /// <param name="identityGuid">GUID</param>
        /// <returns>获取单个对象的SQL</returns>
        protected override string GetSingleSql(IdentityGUID identityGuid)
        {
            // The ID is formatted straight into the statement text.
            return string.Format("select * from CardAuthorize where ID = {0}", identityGuid.ID);
        }

        /// <summary>
        /// 获取所有记录
        /// </summary>
        /// <param name="objType">类型</param>
        /// <param name="resultAction">声明一个委托，需要的数据当作参数传入委托，此方法完成之后自动调用委托方法</param>
        protected override void GetAllRecordSql(ObjectType objType, Action<List<string>> resultAction)
        {
            // With no callback there is nowhere to deliver the result, so the count query is not
            // issued.
            if (resultAction == null) return;

            string sql = "select count(*) from CardAuthorize";
            DBServiceHelper.DBService.ExcuteSqlQuery(sql, (dataTable, exception) =>
            {
                if (exception == null)
                {
                    List<string> listString = new List<string>();
                    // The count comes back as a single cell in the first row and column.
                    int allRecordNumber = DBHelper.GetData<int>(dataTable.Rows[0][0]);
                    // Above 200 records the ID list is split into pages of 200; otherwise one
                    // statement returns all IDs.
                    if (allRecordNumber > 200)
                    {
                        int errNumber;
                        int hadGetNumber;
                        // errNumber counts records still to cover and hadGetNumber counts pages
                        // built; e.g. 450 records gives passes at errNumber 450, 250 and 50, so
                        // three statements skipping 0, 200 and 400 IDs.
                        for (errNumber = allRecordNumber, hadGetNumber = 0; errNumber > 0; errNumber -= 200 )
                        {
                            switch (DBServiceHelper.CurrentDBType)
                            {
                                case DataBaseType.SqlServer:
                                default:
                                    // Each page takes up to 200 IDs at or above the smallest ID
                                    // not among the first 200 × hadGetNumber IDs in ID order; any
                                    // database type other than MySql uses this TOP form.
                                    sql = string.Format(@"select top {0} u1.[ID] from CardAuthorize u1 where u1.[ID] >= 
                                        ( select min(u2.[ID]) from CardAuthorize u2 where u2.[ID] not in (
                                          select top {1} u3.[ID] from CardAuthorize u3 order by u3.[ID]))", 200, 200 * hadGetNumber);
                                    break;
                                case DataBaseType.MySql:
                                    // MySql gets the same paging with LIMIT; the inner ID list is
                                    // wrapped in a derived table because MySQL does not accept
                                    // LIMIT directly inside an IN subquery.
                                    sql = string.Format(@"select u1.ID from CardAuthorize u1 where u1.ID >= 
                                        ( select min(u2.ID) from CardAuthorize u2 where u2.ID not in (
                                          select * from (select ID from CardAuthorize order by ID limit {1}) as u3)) limit {0}", 200, 200 * hadGetNumber);
                                    break;
                            }
                            listString.Add(sql);
                            hadGetNumber++;
                        }
                    }
                    else
                    {
                        listString.Add("select ID from CardAuthorize");
                    }
                    resultAction(listString);
                }
                else
                {
                    Log.WriteLog(string.Format("生成获取所有卡授权的Sql语句异常, 原因: {0}", exception.Message), LogLevel.Error);
                    // On failure the callback still runs, with null, so callers must handle a null
                    // list.
                    resultAction(null);
                }
            }, false);

        }

        /// <summary>
        /// 获取节点是属于的业务中心
        /// </summary>
        /// <param name="dataRow">数据行</param> 
        /// <returns>IdentityGUID</returns>
        protected override IdentityGUID GetIdentityGUID(DataRow dataRow)
        {
            IdentityGUID retValue = default(IdentityGUID);
            if (dataRow != null)
            {
                // A null row leaves the default IdentityGUID as the result.
                retValue = new IdentityGUID(ObjectType.CardAuthorize, DBHelper.GetData<int>(dataRow["ID"]),
                                            DBHelper.GetData<int>(dataRow["ServiceID"]));
            }
            return retValue;
        }
    }
}
