/*
 * Supplies the SQL hooks of a cloud object manager for general objects kept as rows of the
 * ObjectCloud table, and reads parent–child relations from RelationCloud. The overrides give the
 * supported types and the statements that load all rows or a single row. They build paged ID
 * queries for one type after counting its rows, and map a row's TypeID and ID to an IdentityGUID.
 * Counting and relation lookups run through DBServiceHelper.DBService and report their results
 * through callbacks.
 */
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.DataBase;
using System;
using System.Collections.Generic;
using System.Data;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// 获取对象数据
    /// </summary>
    public class ObjectDataManagerCloud : BaseObjectManagerCloud
    {
        /// <summary>
        /// 获取支持类型
        /// </summary>
        /// <returns></returns>
        public override ObjectType[] TypeIDList()
        {
            // The types served from ObjectCloud; GetInitSql builds its IN list from this array.
            return new ObjectType[]{
                ObjectType.CloudService,
                ObjectType.Area,
                ObjectType.Group,
                ObjectType.Building,
                ObjectType.Floor,
                ObjectType.Room,
                ObjectType.Police,
                ObjectType.LocalPolice,
                ObjectType.PrivilegeObject
            };
        }

        /// <summary>
        /// 获取对象初始化语句
        /// </summary>
        /// <returns></returns>
        protected override string GetInitSql()
        {
            string strTemp = string.Empty;
            foreach (var objType in TypeIDList())
            {
                // The comma goes before every value except the first; for example, two types with
                // values 3 and 7 give "TypeID in (3,7)".
                if (!string.IsNullOrEmpty(strTemp))
                {
                    strTemp += ",";
                }
                strTemp += ((int)objType).ToString();
            }
            return string.Format("select TypeID,ID,Data from ObjectCloud where TypeID in ({0})", strTemp);
        }

        /// <summary>
        /// 获取单独对象的Sql语句
        /// </summary>
        /// <param name="identityGuid"></param>
        /// <returns></returns>
        protected override string GetSingleSql(IdentityGUID identityGuid)
        {
            // The placeholders are in swapped order: {1} takes the type value and {0} the ID.
            return string.Format("select * from ObjectCloud where TypeID = {1} and ID = {0}", identityGuid.ID, (int)identityGuid.TypeID);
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
            string sql = string.Format("select count(*) from ObjectCloud where TypeID = {0}", (int)objType);
            DBServiceHelper.DBService.ExcuteSqlQuery(sql, (dataTable, exception) =>
                {
                    if (exception == null)
                    {
                        List<string> objList = new List<string>();
                        // The count query returns a single row, read here as the number of rows of
                        // this type.
                        int count = DBHelper.GetData<int>(dataTable.Rows[0][0]);
                        // Up to 200 rows are fetched by one statement; above that, one statement
                        // is built for each 200-row page, ceil(count/200) in all. For 450 rows the
                        // loop runs with rest 450, 250, 50 and page 0, 1, 2, giving statements
                        // that skip 0, 200 and 400 IDs.
                        if (count > 200)
                        {
                            int rest = count;
                            int page = 0;
                            while (rest > 0)
                            {
                                switch (DBServiceHelper.CurrentDBType)
                                {
                                    case DataBaseType.SqlServer:
                                        // Each page skips the first 200*page IDs of this type in
                                        // ID order and then takes 200 rows from the smallest
                                        // remaining ID.
                                        sql = string.Format(@"select top {0} u1.[TypeID],u1.[ID] from ObjectCloud u1 where u1.[ID] >= 
                                ( select min(u2.[ID]) from ObjectCloud u2 where u2.[ID] not in (
                                  select top {1} u3.[ID] from ObjectCloud u3 where u3.TypeID = {2} order by u3.[ID])
                                  and u2.TypeID = {2}) and u1.TypeID = {2}", 200, 200 * page, (int)objType);
                                        break;
                                    case DataBaseType.MySql:
                                        // MySQL gets the same page form with LIMIT. The inner
                                        // LIMIT is wrapped in a derived table because MySQL does
                                        // not accept LIMIT directly inside an IN subquery.
                                        sql = string.Format(@"select u1.TypeID,u1.ID from ObjectCloud u1 where u1.ID >= 
                                        ( select min(u2.ID) from ObjectCloud u2 where u2.ID not in (
                                          select * from (select ID from ObjectCloud where TypeID = {2} order by ID limit {1}) as u3) and u2.TypeID = {2}) and u1.TypeID = {2} limit {0}", 200, 200 * page, (int)objType);
                                        break;
                                }
                                objList.Add(sql);
                                page++;
                                rest -= 200;
                            }
                        }
                        else
                        {
                            objList.Add(string.Format("select TypeID,ID from ObjectCloud where TypeID = {0}", (int)objType));
                        }
                        // Statements are only built here, not run; the callback gets the list, or
                        // null if the count failed.
                        resultAction(objList);
                    }
                    else
                    {
                        Log.WriteLog(string.Format("生成获取所有对象的Sql语句异常, 原因: {0}", exception.Message));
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
            // A null row yields the default IdentityGUID; otherwise TypeID is converted straight
            // to ObjectType.
            IdentityGUID guid = new IdentityGUID();
            if (dataRow != null)
            {
                guid = new IdentityGUID(DBHelper.GetData<ObjectType>(dataRow["TypeID"]), DBHelper.GetData<int>(dataRow["ID"]), 0);
            }
            return guid;
        }

        /// <summary>
        /// 获取关系，获取指定type，id的对象的直接子节点
        /// </summary>
        /// <param name="containerGuid"></param>
        /// <param name="resultAction"></param>
        public override void GetReletion(IdentityGUID containerGuid, Action<HashSet<IdentityGUID>> resultAction)
        {
            // Child columns are aliased to TypeID and ID so that GetIdentityGUID can read these
            // rows.
            string sqlRelation = string.Format(@"select ChildTypeID as TypeID,ChildID as ID from RelationCloud where ParentTypeID ={0} and ParentID = {1}"
                                              , (int)containerGuid.TypeID, containerGuid.ID);
            DBServiceHelper.DBService.ExcuteSqlQuery(sqlRelation, (dataTable, exception) =>
            {
                // Stays null on a query error, so the callback can tell failure (null) apart from
                // no children (an empty set).
                HashSet<IdentityGUID> identityGuidSet = null;
                if (exception == null)
                {
                    identityGuidSet = new HashSet<IdentityGUID>();
                    foreach (DataRow dataRow in dataTable.Rows)
                    {
                        IdentityGUID flik = GetIdentityGUID(dataRow);
                        // Rows that map to IdentityGUID.Empty are skipped, and the set drops
                        // duplicate children.
                        if (flik != IdentityGUID.Empty)
                        {
                            identityGuidSet.Add(flik);
                        }
                    }
                }
                resultAction(identityGuidSet);
            }
            );
        }
    }
}
