/*
 * Supplies the SQL hooks of a cloud object manager for the single YKTService type, kept in the
 * YKTService table. It loads all rows or one row by ID, and counts the table through
 * DBServiceHelper.DBService to build paged ID queries. Any row is mapped to an IdentityGUID of
 * type YKTService.
 */
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using System;
using System.Data;
using System.Collections.Generic;
using Selnetix.DataBase;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// 获取人员数据
    /// </summary>
    public class YKTServiceManagerCacheCloud : BaseObjectManagerCloud
    {
        public override ObjectType[] TypeIDList()
        {
            // Only one type is served, which is why none of the statements below filters by
            // TypeID.
            return new ObjectType[]{
                ObjectType.YKTService
            };
        }

        protected override string GetInitSql()
        {
            // Selects every column of every row in the table.
            return string.Format("select * from YKTService");
        }

        protected override string GetSingleSql(IdentityGUID identityGuid)
        {
            // Only the ID is used; the type carried in identityGuid is ignored.
            return string.Format("select * from YKTService where ID = {0}", identityGuid.ID);
        }

        protected override void GetAllRecordSql(ObjectType objType, Action<List<string>> resultAction)
        {
            if (resultAction == null)
            {
                return;
            }
            // objType is not used; the count covers the whole table.
            string sql = "select count(*) from YKTService";
            DBServiceHelper.DBService.ExcuteSqlQuery(sql, (dataTable, exception) =>
            {
                if (exception == null)
                {
                    List<string> objList = new List<string>();
                    int count = DBHelper.GetData<int>(dataTable.Rows[0][0]);
                    // Up to 200 rows give one statement; above that, ceil(count/200) page
                    // statements are built. For example, 650 rows give four pages, skipping 0,
                    // 200, 400 and 600 IDs.
                    if (count > 200)
                    {
                        int rest = count;
                        int page = 0;
                        while (rest > 0)
                        {
                            switch (DBServiceHelper.CurrentDBType)
                            {
                                case DataBaseType.SqlServer:
                                        // Same page form as Operator, with TOP for SQL Server.
                                        sql = string.Format(@"select top {0} u1.[ID] from YKTService u1 where u1.[ID] >= 
                                        ( select min(u2.[ID]) from YKTService u2 where u2.[ID] not in (
                                          select top {1} u3.[ID] from YKTService u3 order by u3.[ID]))", 200, 200 * page);
                                    break;
                                case DataBaseType.MySql:
                                        // MySQL wraps the inner LIMIT in a derived table, since
                                        // LIMIT is not accepted directly inside an IN subquery.
                                        sql = string.Format(@"select u1.ID from YKTService u1 where u1.ID >= 
                                        ( select min(u2.ID) from YKTService u2 where u2.ID not in (
                                          select * from (select ID from YKTService order by ID limit {1}) as u3)) limit {0}", 200, 200 * page);
                                    break;
                            }
                            objList.Add(sql);
                            page++;
                            rest -= 200;
                        }
                    }
                    else
                    {
                        objList.Add("select ID from YKTService");
                    }
                    // The list is handed back unexecuted; on a failed count the error is logged
                    // and null is passed.
                    resultAction(objList);
                }
                else
                {
                    Log.WriteLog(string.Format("生成获取所有人员的Sql语句异常, 原因: {0}", exception.Message));
                    resultAction(null);
                }
            }
            );
        }

        protected override IdentityGUID GetIdentityGUID(DataRow dataRow)
        {
            IdentityGUID guid = new IdentityGUID();
            if (dataRow != null)
            {
                // The type is fixed rather than read from the row, so only the ID column is
                // needed.
                guid = new IdentityGUID(ObjectType.YKTService, DBHelper.GetData<int>(dataRow["ID"]), 0);
            }
            return guid;
        }
    }
}
