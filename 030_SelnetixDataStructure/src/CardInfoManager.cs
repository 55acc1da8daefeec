/*
 * Loads card records from the CardInfo table for the base object manager: the full-table query,
 * the single-row query by ID, batched ID queries for fetching every card, and building an identity
 * from a row. For the batched path it first counts the rows asynchronously, then builds one query
 * per 200 IDs in the SQL dialect of the current database, and hands the list (or null on error) to
 * the caller's callback. Identities always carry the Card type, since this table has no type
 * column.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnetix.Comm;
using System.Data;
using Selnetix.Comm.Helper;

namespace Selnetix.DataStructure
{
    public class CardInfoManager : BaseObjectManager
    {
        /// <summary>
        /// Only the Card type is claimed by this manager.
        /// </summary>
        public override ObjectType[] TypeIDList()
        {
            return new ObjectType[] { ObjectType.Card };
        }

        protected override string GetInitSql()
        {
            return string.Format("select * from CardInfo");
        }

        /// <summary>
        /// Filters on ID alone; the type is not part of the key for cards.
        /// </summary>
        protected override string GetSingleSql(IdentityGUID identityGuid)
        {
            return string.Format("select * from CardInfo where ID = {0}", identityGuid.ID);
        }

        /// <summary>
        /// Produces its result through resultAction, not a return value, because it first has to
        /// run the count query; with no callback nothing is queried at all.
        /// </summary>
        protected override void GetAllRecordSql(ObjectType objType, Action<List<string>> resultAction)
        {
            if (resultAction == null)
            {
                return;
            }
            /* 这里需要一个一个的查询 */
            string sql = "select count(*) from CardInfo";
            // The batch list is built inside this callback, after the count comes back.
            DBServiceHelper.DBService.ExcuteSqlQuery(sql, (dataTable, exception) =>
            {
                if (exception == null)
                {
                    List<string> list = new List<string>();
                    // The first cell of the first row holds the row count from the query above.
                    int count = DBHelper.GetData<int>(dataTable.Rows[0][0]);
                    // Up to 200 rows are fetched with one plain query; beyond that the IDs are
                    // paged in blocks of 200.
                    if (count > 200)
                    {
                        // One query is made per block: for count 450, i goes 450, 250, 50 with j
                        // 0, 1, 2, giving three queries that skip 0, 200 and 400 IDs.
                        for (int i = count, j = 0; i > 0; i = i - 200, j++)
                        {
                            //生成语句
                            switch (DBServiceHelper.CurrentDBType)
                            {
                                case DataBase.DataBaseType.MySql:
                                    // MySQL form: find the smallest ID not among the first 200*j
                                    // IDs, then take up to 200 IDs from there; the inner select is
                                    // wrapped in a derived table so that limit can be used inside
                                    // the not-in list.
                                    sql = string.Format(@"select u1.ID from CardInfo u1 where u1.ID >= 
                                        ( select min(u2.ID) from CardInfo u2 where u2.ID not in (
                                          select * from (select ID from CardInfo order by ID limit {1}) as u3)) limit {0}", 200, 200 * j);
                                    break;
                                case DataBase.DataBaseType.Access:
                                case DataBase.DataBaseType.SqlServer:
                                default:
                                    // Access, SQL Server and any other type use this top-based
                                    // form; for j = 0 the top 0 subquery is empty, so the start is
                                    // the table's smallest ID.
                                    sql = string.Format(@"select top {0} u1.[ID] from CardInfo u1 where u1.[ID] >= 
                            ( select min(u2.[ID]) from CardInfo u2 where u2.[ID] not in (
                                select top {1} u3.[ID] from CardInfo u3 order by u3.[ID]))", 200, 200 * j);
                                    break;
                            }

                            list.Add(sql);
                        }
                    }
                    else
                    {
                        // With 200 rows or fewer, which includes an empty table, a single query
                        // returns all IDs.
                        list.Add("select ID from CardInfo");
                    }
                    resultAction(list);
                }
                else
                {
                    Log.WriteLog(string.Format("生成获取所有卡的Sql语句异常, 原因: {0}", exception.Message), LogLevel.Error);
                    // On a failed count the error is logged and the callback still runs, receiving
                    // null instead of a list.
                    resultAction(null);
                }

            }, false);


        }

        /// <summary>
        /// Returns a default identity when dataRow is null; otherwise type is fixed to Card and ID
        /// and ServiceID come from the row.
        /// </summary>
        protected override IdentityGUID GetIdentityGUID(DataRow dataRow)
        {
            IdentityGUID guid = new IdentityGUID();
            if (dataRow != null)
            {
                guid = new IdentityGUID(ObjectType.Card, DBHelper.GetData<int>(dataRow["ID"]),
                      DBHelper.GetData<int>(dataRow["ServiceID"]));
            }
            return guid;
        }
    }
}
