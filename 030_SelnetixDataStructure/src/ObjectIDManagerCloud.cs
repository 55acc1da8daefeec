/*
 * Hands out new object IDs from in-memory counters, one per ObjectType, seeded from the database's
 * current maxima. InitObjectID loads the maxima from ObjectCloud, Operator and YKTService through
 * DBService, which must be assigned first. TryGetObjectID then increments the matching counter and
 * returns the new value without touching the database. The instance comes from Single, and every
 * read or write of the counter dictionary happens inside IDLock.
 */
using Selnetix.DataBase;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// 获取对象的ID生成器
    /// </summary>
    public class ObjectIDManagerCloud
    {
        private static ObjectIDManagerCloud m_Single;

        /// <summary>
        /// Each value is the last ID issued for that type, or the database maximum; the next ID is
        /// this value plus one.
        /// </summary>
        private Dictionary<ObjectType, int> ObjectMaxIDDic;//对象的最大ID集合<ObjectType, 最大ID号>

        /// <summary>
        /// Created on first access and reused afterwards; the constructor is private, so this is
        /// the only way to get an instance.
        /// </summary>
        public static ObjectIDManagerCloud Single
        {
            get
            {
                if (m_Single == null)
                {
                    m_Single = new ObjectIDManagerCloud();
                }
                return m_Single;
            }
        }
        /// <summary>
        /// Both query helpers call this property directly instead of going through
        /// DBServiceHelper.DBService.
        /// </summary>
        public BaseDataBaseService DBService
        {
            get;
            set;
        }

        /// <summary>
        /// 锁
        /// </summary>
        private object IDLock = new object();

        private ObjectIDManagerCloud()
        {
            ObjectMaxIDDic = new Dictionary<ObjectType, int>();
        }

        /// <summary>
        /// 初始化最大ID集合
        /// </summary>
        public void InitObjectID(Action<bool, string> resultAction)
        {
            //获取对象整体集合最大ID的SQL
            string sqlString = string.Empty;
            string strSqlOperator = string.Empty;
            string strSqlYKTService = string.Empty;
            // Only SQL Server and MySQL get statements. For any other database type the three
            // strings stay empty and init reports failure.
            switch (DBServiceHelper.CurrentDBType)
            {
                case DataBaseType.SqlServer:
                    sqlString = "select isnull(max([ID]),0) maxID,TypeID from ObjectCloud where TypeID >= 0 group by TypeID";
                    strSqlOperator = "select isnull(max([ID]),0) maxID from Operator";
                    strSqlYKTService = "select isnull(max([ID]),0) maxID from YKTService";
                    break;
                case DataBaseType.MySql:
                    sqlString = "select ifnull(max(ID),0) maxID,TypeID from ObjectCloud where TypeID >= 0 group by TypeID";
                    strSqlOperator = "select ifnull(max(ID),0) maxID from Operator";
                    strSqlYKTService = "select ifnull(max(ID),0) maxID from YKTService";
                    
                    break;
            }
            if (string.IsNullOrEmpty(sqlString))
            {
                resultAction(false, "Unsupported database type");
                return;
            }
            //执行SQL
            // These run after the ObjectCloud query. If ObjectCloud also holds these types, the
            // later result replaces the stored value.
            // Each query runs only after the previous one succeeds; the first failure, or the
            // last query's result, reaches resultAction.
            ExcuteObjectIDSql(sqlString, (result, message) =>
            {
                if (!result)
                {
                    resultAction(false, message);
                    return;
                }
                ExcuteObjectIDSqlV2(strSqlOperator, ObjectType.Operator, (resultOperator, messageOperator) =>
                {
                    if (!resultOperator)
                    {
                        resultAction(false, messageOperator);
                        return;
                    }
                    ExcuteObjectIDSqlV2(strSqlYKTService, ObjectType.YKTService, resultAction);
                });
            });
        }

        /// <summary>
        /// 执行id的sql
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="resultAction"></param>
        private void ExcuteObjectIDSql(string sql, Action<bool, string> resultAction)
        {
            // Expects rows of (max ID, TypeID), one per type from the GROUP BY, and each row
            // overwrites that type's counter. An empty result still counts as success and leaves
            // the counters as they were.
            DBService.ExcuteSqlQuery(sql, (dataTable, exception) =>
                {
                    int maxID = 0;
                    bool result = false;
                    string strResult = string.Empty;
                    if (exception == null)
                    {
                        if (dataTable.Rows.Count > 0)
                        {
                            foreach(DataRow dataRow in dataTable.Rows)
                            {
                                //获取查询id
                                maxID = Convert.ToInt32(dataRow[0]);
                                //获取类型
                                ObjectType type = (ObjectType)Convert.ToInt32(dataRow[1]);
                                lock (IDLock)
                                {
                                    // After Remove the key is always absent, so the Add that
                                    // follows always runs; together the two calls act as an
                                    // overwrite.
                                    ObjectMaxIDDic.Remove(type);//没有则增加，有则先删除再增加，确保数据正确
                                    if (!ObjectMaxIDDic.ContainsKey(type))
                                    {
                                        ObjectMaxIDDic.Add(type, maxID);
                                    }
                                }
                            }
                        }
                        result = true;
                    }
                    else
                    {
                        strResult = exception.Message;
                    }
                    //如果事件不为空，则通知
                    if (resultAction != null)
                        resultAction(result, strResult);
                }
            );
        }
        /// <summary>
        /// 执行ID的sql
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="objType"></param>
        /// <param name="resultAction"></param>
        private void ExcuteObjectIDSqlV2(string sql, ObjectType objType, Action<bool, string> resultAction)
        {
            // Used for single-table maxima. An aggregate without GROUP BY returns one row, and
            // isnull or ifnull turns an empty table's NULL into 0. The type then gets counter 0,
            // so its first ID will be 1.
            DBService.ExcuteSqlQuery(sql, (dataTable, exception) =>
            {
                int maxID = 0;
                bool result = false;
                string strResult = string.Empty;
                if (exception == null)
                {
                    if (dataTable.Rows.Count > 0)
                    {
                        foreach (DataRow dataRow in dataTable.Rows)
                        {
                            //获取查询id
                            maxID = Convert.ToInt32(dataRow[0]);
                            lock (IDLock)
                            {
                                ObjectMaxIDDic.Remove(objType);//没有则增加，有则先删除再增加，确保数据正确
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
                    strResult = exception.Message;
                }
                //如果事件不为空，则通知
                if (resultAction != null)
                    resultAction(result, strResult);
            }
            );
        }

        /// <summary>
        /// 尝试获取指定类型的id
        /// </summary>
        /// <param name="objType"></param>
        /// <param name="objID"></param>
        /// <returns></returns>
        public bool TryGetObjectID(ObjectType objType, out int objID)
        {
            // objID stays -1 whenever the method returns false.
            objID = -1;
            var result = false;
            //内存中自增id，所有用户所有应用都走这一句
            lock (IDLock)
            {
                int maxID = 0;
                var type = objType;
                // Lookup order is an exact entry for the type, then the first stored type that
                // objType is a subclass of (whose counter is then shared), then a new entry keyed
                // by the type of an object created for objType.
                if (!ObjectMaxIDDic.TryGetValue(objType, out maxID))
                {
                    var objTypes = ObjectMaxIDDic.Keys.ToList();
                    // When several stored types match, the first one in the dictionary's key order
                    // is used.
                    var index = objTypes.FindIndex(c => BaseObject.IsSubclassOf(objType, c));
                    if (index != -1)
                    {
                        maxID = ObjectMaxIDDic[objTypes[index]];
                        type = objTypes[index];
                    }
                    else
                    {
                        var obj = BaseObject.Create(objType);
                        // If the created object's type already has an entry, maxID takes that
                        // value; otherwise that type is added with 0. If Create returns null,
                        // maxID stays 0.
                        if (obj != null && !ObjectMaxIDDic.TryGetValue(obj.ObjectType, out maxID))
                        {
                            ObjectMaxIDDic.Add(obj.ObjectType, maxID);
                        }
                    }
                }
                // maxID here is 0 or a stored counter; for a stored counter of 41 the caller gets
                // 42, and 42 is stored back.
                if (maxID >= 0)
                {
                    maxID++;
                    objID = maxID;
                    // The new value is stored only under type, which is objType or the matched
                    // base key. An entry added under the created object's type is updated here
                    // only when that type equals objType.
                    if (ObjectMaxIDDic.ContainsKey(type))
                    {
                        ObjectMaxIDDic[type] = maxID;
                    }
                    result = true;
                }
            }
            return result;
        }
    }
}
