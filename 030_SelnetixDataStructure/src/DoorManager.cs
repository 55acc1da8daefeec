/*
 * Loads door records from the Door table for the base object manager, covering several door types
 * in one table. It supplies the full-table query, a single-row query keyed by both ID and type,
 * batched ID queries for fetching every door, and identity building from a row. The batched path
 * counts rows first, then builds one query per 200 IDs in the current database's dialect and
 * passes the list, or null on error, to the caller's callback. Each identity takes its type from
 * the row's TypeID column.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Selnetix.Comm;
using Selnetix.Comm.Helper;

namespace Selnetix.DataStructure
{
    public class DoorManager : BaseObjectManager
    {
        /// <summary>
        /// All these door types share the Door table, which is why lookups and identities use the
        /// stored TypeID.
        /// </summary>
        public override ObjectType[] TypeIDList()
        {
            return new ObjectType[] { ObjectType.Door,ObjectType.DK402Door,ObjectType.DK808Door,
                ObjectType.S7Door,ObjectType.BHCommDoor,ObjectType.F390CommDoor,ObjectType.F398CommDoor,
                ObjectType.F396Door};
        }

        protected override string GetInitSql()
        {
            return string.Format("select * from Door");
        }

        protected override string GetSingleSql(IdentityGUID identityGuid)
        {
           // Both ID and TypeID must match, since the type is part of a door's key here.
           return string.Format("select * from Door where ID = {0} and TypeID = {1}", identityGuid.ID, (int)identityGuid.TypeID);
        }

        /// <summary>
        /// Result comes back through resultAction once the asynchronous count finishes; a null
        /// callback skips the query entirely.
        /// </summary>
        protected override void GetAllRecordSql(ObjectType objType, Action<List<string>> resultAction)
        {
            if (resultAction == null)
            {
                return;
            }
            /* 这里需要一个一个的查询 */
            string sql = "select count(*) from Door";
            DBServiceHelper.DBService.ExcuteSqlQuery(sql, (dataTable, exception) =>
            {
                if (exception == null)
                {
                    List<string> list = new List<string>();
                    int count = DBHelper.GetData<int>(dataTable.Rows[0][0]);
                    if (count > 200)
                    {
                        // For 650 doors, i runs 650, 450, 250, 50, producing four queries that
                        // skip 0, 200, 400 and 600 IDs.
                        for (int i = count, j = 0; i > 0; i = i - 200, j++)
                        {
                            //生成语句
                            switch (DBServiceHelper.CurrentDBType)
                            {
                                case DataBase.DataBaseType.MySql:
                                    // MySQL form: start at the smallest ID not in the first 200*j,
                                    // sort by ID and take up to 200.
                                    sql = string.Format(@"select u1.ID from Door u1 where u1.ID >= 
                                        ( select min(u2.ID) from Door u2 where u2.ID not in (
                                          select * from (select ID from Door order by ID limit {1}) as u3)) order by u1.ID limit {0}", 200, 200 * j);
                                    break;
                                case DataBase.DataBaseType.Access:
                                case DataBase.DataBaseType.SqlServer:
                                default:
                                    // Top-based form for Access, SQL Server and the default;
                                    // sorting by ID keeps each block contiguous with the next.
                                    sql = string.Format(@"select top {0} u1.[ID] from Door u1 where u1.[ID] >= 
                                    ( select min(u2.[ID]) from Door u2 where u2.[ID] not in (
                                      select top {1} u3.[ID] from Door u3 order by u3.[ID])) order by u1.[ID]", 200, 200 * j);
                                    break;
                            }

                            list.Add(sql);
                        }
                    }
                    else
                    {
                        list.Add("select ID from Door");
                    }
                    resultAction(list);
                }
                else
                {
                    Log.WriteLog(string.Format("生成获取所有门的Sql语句异常, 原因: {0}", exception.Message), LogLevel.Error);
                    // A failed count is logged and reported to the caller as a null list.
                    resultAction(null);
                }

            }, false);

        }

        protected override IdentityGUID GetIdentityGUID(DataRow dataRow)
        {
            IdentityGUID guid = new IdentityGUID();
            if (dataRow != null)
            {
                // TypeID is cast straight to ObjectType, so the stored number has to match an enum
                // value to mean a known door type.
                guid = new IdentityGUID((ObjectType)(DBHelper.GetData<int>(dataRow["TypeID"])),
                    DBHelper.GetData<int>(dataRow["ID"]), DBHelper.GetData<int>(dataRow["ServiceID"]));
            }
            return guid;
        }
    }
}
