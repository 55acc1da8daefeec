/*
 * Supplies the SQL hooks of a cloud object manager for operator and administrator accounts, all
 * kept in the Operator table. It names the three account types it serves and loads every row, or a
 * single row by ID and TypeID. It also builds paged ID queries after counting the table through
 * DBServiceHelper.DBService, and turns a row's TypeID and ID into an IdentityGUID.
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
    public class OperatorManagerCloud : BaseObjectManagerCloud
    {
        /// <summary>
        /// 获取支持类型
        /// </summary>
        /// <returns></returns>
        public override ObjectType[] TypeIDList()
        {
            return new ObjectType[]{
                ObjectType.Operator,
                ObjectType.SuperAdministrator,
                ObjectType.Administrator
            };
        }

        /// <summary>
        /// 获取对象初始化语句
        /// </summary>
        /// <returns></returns>
        protected override string GetInitSql()
        {
            // The always-true condition makes this select every row of Operator.
            return string.Format("select * from Operator where 1 = 1");
        }

        /// <summary>
        /// 获取单独对象的Sql语句
        /// </summary>
        /// <param name="identityGuid"></param>
        /// <returns></returns>
        protected override string GetSingleSql(IdentityGUID identityGuid)
        {
            // Matches on both ID and TypeID, so an ID stored under a different account type is not
            // returned.
            return string.Format("select * from Operator where ID = {0} and TypeID = {1}", identityGuid.ID, (int)identityGuid.TypeID);
        }

        /// <summary>
        /// 获取所有对象的Sql语句
        /// </summary>
        /// <param name="objType"></param>
        /// <param name="resultAction"></param>
        protected override void GetAllRecordSql(ObjectType objType, Action<List<string>> resultAction)
        {
            if (resultAction == null)
            {
                return;
            }
            // objType is not used: the count and the page statements cover the whole Operator
            // table, whichever of the three types was asked for.
            string sql = "select count(*) from Operator";
            DBServiceHelper.DBService.ExcuteSqlQuery(sql, (dataTable, exception) =>
            {
                if (exception == null)
                {
                    List<string> objList = new List<string>();
                    int count = DBHelper.GetData<int>(dataTable.Rows[0][0]);
                    // Up to 200 rows give one unpaged statement; otherwise one statement is built
                    // per 200 IDs. For example, 201 rows give two statements, skipping 0 and then
                    // 200 IDs.
                    if (count > 200)
                    {
                        int rest = count;
                        int page = 0;
                        while (rest > 0)
                        {
                            switch (DBServiceHelper.CurrentDBType)
                            {
                                case DataBaseType.SqlServer:
                                        // Page statements select only the ID column.
                                        sql = string.Format(@"select top {0} u1.[ID] from Operator u1 where u1.[ID] >= 
                                ( select min(u2.[ID]) from Operator u2 where u2.[ID] not in (
                                  select top {1} u3.[ID] from Operator u3 order by u3.[ID]))", 200, 200 * page);
                                    break;
                                case DataBaseType.MySql:
                                        sql = string.Format(@"select u1.ID from Operator u1 where u1.ID >= 
                                        ( select min(u2.ID) from Operator u2 where u2.ID not in (
                                          select * from (select ID from Operator order by ID limit {1}) as u3)) limit {0}", 200, 200 * page);
                                    break;
                            }
                            objList.Add(sql);
                            page++;
                            rest -= 200;
                        }
                    }
                    else
                    {
                        objList.Add("select ID from Operator");
                    }
                    // Only statements are produced here; on a failed count the error is logged and
                    // null is passed instead.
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

        /// <summary>
        /// 获取组件id
        /// </summary>
        /// <param name="dataRow"></param>
        /// <returns></returns>
        protected override IdentityGUID GetIdentityGUID(DataRow dataRow)
        {
            IdentityGUID guid = new IdentityGUID();
            if (dataRow != null)
            {
                // TypeID is read as an int and cast to ObjectType, so the row must carry both the
                // TypeID and ID columns.
                guid = new IdentityGUID((ObjectType)DBHelper.GetData<int>(dataRow["TypeID"]), DBHelper.GetData<int>(dataRow["ID"]), 0);
            }
            return guid;
        }
    }
}
