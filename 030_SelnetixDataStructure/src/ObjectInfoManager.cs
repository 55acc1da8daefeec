/*
 * As overrides of BaseObjectManager, the manager supplies SQL text for objects stored in the
 * ObjectInfo table, for a fixed list of object types, and reads their child links from the
 * Relation table. GetInitSql selects all listed types in one query. GetSingleSql fetches one
 * object by type and ID. GetAllRecordSql produces either a single query or pages of 200 rows for
 * one type. GetIdentityGUID builds an IdentityGUID from a row's TypeID, ID and ServiceID columns,
 * and GetReletion uses it for child rows. Queries run through DBServiceHelper.DBService, and
 * results come back by callback.
 */
using System.Collections.Generic;
using System.Data;
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.DataBase;
using System;

namespace Selnetix.DataStructure
{
    public class ObjectInfoManager : BaseObjectManager
    {
        #region 通用操作
        /// <summary>
        /// 类型ID列表
        /// </summary>
        /// <returns></returns>
        public override ObjectType[] TypeIDList()
        {
            // GetInitSql builds its filter from this array, so an object type missing here is left
            // out of the initial query.
            return new ObjectType[]{//服务
                                        ObjectType.DeviceServer,
                                        
                                        //容器
                                        ObjectType.Organize,
                                        ObjectType.CardManager,
                                        ObjectType.NoDistributionGroup,
                                        ObjectType.Area,
                                        ObjectType.Group,
                                        ObjectType.Building,
                                        ObjectType.Floor,
                                        ObjectType.Room,
                                        
                                        //规则
                                        ObjectType.Video,
                                        ObjectType.LED,
                                        ObjectType.AttendanceRule,
                                        ObjectType.AttendanceClasses,
                                        
                                        //权限
                                        ObjectType.PrivilegeObject};
        }
        protected override string GetInitSql()
        {
            // Builds a comma-separated list of the types' integer values, adding the comma before
            // every item except the first. For two types valued 3 and 5 the clause becomes TypeID
            // in (3,5).
            string whereIN = string.Empty;
            foreach (var item in this.TypeIDList())
            {
                if (!string.IsNullOrEmpty(whereIN))
                {
                    whereIN += ",";
                }
                whereIN += ((int)item).ToString();
            }
            // TypeID, ID and ServiceID are the columns GetIdentityGUID reads, and Data is selected
            // alongside them.
            return string.Format("select TypeID,ID,ServiceID,Data from ObjectInfo where TypeID in ({0})", whereIN);
        }
        protected override string GetSingleSql(IdentityGUID identityGuid)
        {
            // The placeholders are swapped relative to argument order: {1} takes the type and {0}
            // the ID.
            return string.Format("select * from ObjectInfo where TypeID = {1} and ID = {0}", identityGuid.ID, (int)identityGuid.TypeID);
        }
        protected override void GetAllRecordSql(ObjectType objType, Action<List<string>> resultAction)
        {
            // Without a callback there is nowhere to send the result, so no query is run.
            if (resultAction == null)
            {
                return;
            }
            string sql = string.Format("select count(*) from ObjectInfo where TypeID = {0}", (int)objType);
            DBServiceHelper.DBService.ExcuteSqlQuery(sql, (dataTable, exception) =>
            {
                if (exception == null)
                {
                    List<string> tempList = new List<string>();
                    // count(*) returns exactly one row, so row 0 exists even when the type has no
                    // objects.
                    int count = dataTable.Rows[0][0].GetData<Int32>();
                    // More than 200 objects are split into pages of 200. For a count of 450 the
                    // loop runs with newCount at 450, 250 and 50. That produces three queries,
                    // which skip 0, 200 and 400 IDs.
                    if (count > 200)
                    {
                        int newCount = count;
                        int times = 0;
                        while (newCount > 0)
                        {
                            switch (DBServiceHelper.CurrentDBType)
                            {
                                case DataBaseType.SqlServer:
                                default:
                                    // Each page finds the smallest ID of this type that is not
                                    // among the first 200 × times IDs in ID order. It then takes
                                    // up to 200 rows of the type from that ID upward.
                                    sql = string.Format(@"select top {0} u1.[TypeID],u1.[ID],u1.[ServiceID] from ObjectInfo u1 where u1.[ID] >= 
                                ( select min(u2.[ID]) from ObjectInfo u2 where u2.[ID] not in (
                                  select top {1} u3.[ID] from ObjectInfo u3 where u3.TypeID = {2} order by u3.[ID])
                                  and u2.TypeID = {2}) and u1.TypeID = {2}", 200, 200 * times, (int)objType);
                                    break;

                                // The inner LIMIT sits inside a derived table because MySQL does
                                // not accept LIMIT directly in an IN subquery. The outer ORDER BY
                                // and LIMIT hold each page to 200 rows in ID order.
                                case DataBaseType.MySql:
                                    // The MySQL form filters by TypeID and selects TypeID, ID and ServiceID,
                                    // matching the batches and columns of the SQL Server form.
                                    sql = string.Format(@"select u1.TypeID,u1.ID,u1.ServiceID from ObjectInfo u1 where u1.ID >= 
                                        ( select min(u2.ID) from ObjectInfo u2 where u2.ID not in (
                                          select * from (select ID from ObjectInfo where TypeID = {2} order by ID limit {1}) as u3)
                                          and u2.TypeID = {2}) and u1.TypeID = {2} order by u1.ID limit {0}", 200, 200 * times, (int)objType);
                                    break;
                            }
                            tempList.Add(sql);
                            times++;
                            newCount = newCount - 200;
                        }
                    }
                    else
                    {
                        // A count of 200 or fewer, including zero, gets a single query without
                        // paging.
                        tempList.Add(string.Format("select TypeID,ID,ServiceID from ObjectInfo where TypeID = {0}", (int)objType));
                    }
                    resultAction.Invoke(tempList);
                }
                else
                {
                    // On a failed count the error is logged, and the callback gets null instead of
                    // a list, so callers can tell failure apart from a type with few records.
                    Log.WriteLog(string.Format("生成获取所有对象的Sql语句异常, 原因: {0}", exception.Message), LogLevel.Info);
                    resultAction.Invoke(null);
                }
            });
        }
        protected override IdentityGUID GetIdentityGUID(DataRow dataRow)
        {
            // A null row yields a default IdentityGUID instead of throwing.
            IdentityGUID guid = new IdentityGUID();
            if (dataRow != null)
            {
                guid = new IdentityGUID(dataRow["TypeID"].GetData<ObjectType>(), dataRow["ID"].GetData<Int32>(), dataRow["ServiceID"].GetData<Int32>());
            }
            return guid;
        }

        #endregion

        #region 关系操作

        public override void GetReletion(IdentityGUID containerGuid, Action<HashSet<IdentityGUID>> resultAction)
        {
            // The child columns are named as GetIdentityGUID reads them: TypeID, ID and ServiceID.
            string sqlStr = string.Format("select ChildTypeID as TypeID,ChildID as ID,ChildServiceID as ServiceID from Relation where ParentTypeID ={0} and ParentID = {1}", (int)containerGuid.TypeID, containerGuid.ID);
            DBServiceHelper.DBService.ExcuteSqlQuery(sqlStr, (dataTable, exception) =>
            {
                // The set stays null if the query failed. The callback therefore gets null on
                // error and a possibly empty set on success.
                HashSet<IdentityGUID> identityGuidSet = null;
                if (exception == null)
                {
                    identityGuidSet = new HashSet<IdentityGUID>();
                    foreach (DataRow row in dataTable.Rows)
                    {
                        IdentityGUID guid = this.GetIdentityGUID(row);
                        // Rows that map to IdentityGUID.Empty are skipped. The HashSet keeps a
                        // single entry for children that are equal under IdentityGUID's equality.
                        if (guid != IdentityGUID.Empty)
                        {
                            identityGuidSet.Add(guid);
                        }
                    }
                }
                resultAction.Invoke(identityGuidSet);
            });
        }

        #endregion
    }
}
