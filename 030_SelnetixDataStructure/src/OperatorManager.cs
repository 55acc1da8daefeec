/*
 * Loads operator records from the Operator table, one of the managers derived from
 * BaseObjectManager. It supplies the SQL for loading all rows or one row by ID and TypeID. It also
 * supplies the ID-paging queries and how a row maps to an IdentityGUID. It covers three object
 * types, which all share that table.
 */
using Selnetix.Comm.Helper;
using Selnetix.DataBase;
using Selnetix.Language;
using System;
using System.Collections.Generic;
using System.Data;
namespace Selnetix.DataStructure
{
    public class OperatorManager : BaseObjectManager
    {
        public override ObjectType[] TypeIDList()
        {
            // Operators, super administrators and administrators are all kept in the Operator
            // table.
            return new ObjectType[] {ObjectType.Operator, ObjectType.SuperAdministrator, ObjectType.Administrator};
        }

        protected override String GetInitSql()
        {
            return String.Format(@"select * from Operator where 1 = 1");
        }

        protected override string GetSingleSql(IdentityGUID identityGuid)
        {
            // A row is selected by both ID and TypeID, so an ID held under a different operator
            // type does not match.
            return String.Format(@"select * from Operator where ID = {0} and TypeID = {1}", identityGuid.ID, (Int32)identityGuid.TypeID);
        }

        protected override void GetAllRecordSql(ObjectType objType, Action<List<String>> resultAction)
        {
            // With no callback, nothing is queried.
            if (resultAction == null)
            {
                return;
            }

            String sql = "select count(*) from Operator";
            DBServiceHelper.DBService.ExcuteSqlQuery(sql, (dataTable, exception) =>
            {
                if (exception == null)
                {
                    List<String> resultList = new List<String>();

                    var personnelCount = dataTable.Rows[0][0].GetData<Int32>();

                    // Up to 200 rows are fetched by one plain query. More rows are split into
                    // pages of 200 IDs each.
                    if (personnelCount > 200)
                    {
                        Int32 count = personnelCount;
                        Int32 index = 0;

                        // Example: 450 rows gives count 450, 250 and 50, so three queries skip 0,
                        // 200 and 400 IDs.
                        while (count > 0)
                        {
                            switch (DBServiceHelper.CurrentDBType)
                            {
                                default:
                                    // Used for every database type except MySql. Each page takes
                                    // the top 200 IDs starting at the smallest ID not among the
                                    // first 200*index IDs, ordered by ID.
                                    sql = String.Format(@"select top {0} u1.[ID] from Operator u1 where u1.[ID] >= 
                                        ( select min(u2.[ID]) from Operator u2 where u2.[ID] not in (
                                          select top {1} u3.[ID] from Operator u3 order by u3.[ID]))", 200, 200 * index);
                                    break;
                                case DataBaseType.MySql:
                                    // MySql has no top, so limit is used. The skipped IDs are
                                    // wrapped in a derived table because MySql rejects limit
                                    // directly inside a not in subquery.
                                    sql = String.Format(@"select u1.ID from Operator u1 where u1.ID >= 
                                        ( select min(u2.ID) from Operator u2 where u2.ID not in (
                                          select * from (select ID from Operator order by ID limit {1}) as u3)) limit {0}", 200, 200 * index);
                                    break;
                            }
                            resultList.Add(sql);
                            index++;
                            count = count - 200;
                        }
                    }
                    else
                    {
                        resultList.Add("select ID from Operator");
                    }
                    resultAction(resultList);
                }
                else
                {
                    Selnetix.Comm.Log.WriteLog(String.Format("生成获取所有人员的Sql语句异常, 原因: {0}", exception.Message), Comm.LogLevel.Error);
                    // On a query failure the callback gets null instead of a list, after the error
                    // is logged.
                    resultAction(null);
                }
            }, false);
        }

        protected override IdentityGUID GetIdentityGUID(DataRow dataRow)
        {
            IdentityGUID deviceInfo = new IdentityGUID();
            // A null row gives a default IdentityGUID. Otherwise TypeID, ID and ServiceID are read
            // from the row.
            if (dataRow != null)
            {
                deviceInfo = new IdentityGUID((ObjectType)dataRow["TypeID"].GetData<Int32>(), dataRow["ID"].GetData<Int32>(), dataRow["ServiceID"].GetData<Int32>());
            }
            return deviceInfo;
        }
    }
}
