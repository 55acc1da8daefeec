/*
 * Reads and writes key/value configuration rows in a database table named System, through
 * DBServiceHelper calls that report their results via callbacks. InitSystemConfig loads all rows
 * into this instance's SystemConfigDic, while the static InsertOrUpdate and GetValueByKey work
 * directly against the table for one key. SQL text is built by string formatting, with values
 * passed through EscapeSqlValue. Identifier quoting and the upsert strategy depend on
 * DBServiceHelper.CurrentDBType, with separate paths for SQL Server and MySQL.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.DataBase;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// 用于保存系统配置的实体
    /// </summary>
    [Serializable]
    public class SystemTable
    {
        #region 属性

        /// <summary>
        /// 存储key,value的字典集合
        /// </summary>
        public Dictionary<string, string> SystemConfigDic
        {
            // Only this class can replace the dictionary, but callers can still add, change or
            // remove its entries.
            get; private set;
        }

        #endregion

        #region 构造方法

        public SystemTable()
        {
            SystemConfigDic = new Dictionary<string, string>();
        }

        #endregion

        #region 方法

        /// <summary>
        /// 初始化系统配置
        /// </summary>
        /// <param name="resultAction"></param>
        public void InitSystemConfig(Action<bool, string> resultAction)
        {
            string sql = string.Format("select * from System");

            DBServiceHelper.DBService.ExcuteSqlQuery(sql, (dataTable, exception) =>
            {
                if (exception == null)
                {
                    // An empty table still counts as success: the callback gets true and an empty
                    // message, and nothing is added.
                    if (dataTable.Rows.Count > 0)
                    {
                        foreach (DataRow row in dataTable.Rows)
                        {
                            string key = DBHelper.GetData<string>(row["Key"]);

                            string value = DBHelper.GetData<string>(row["Value"]);

                            // Keeps the first value seen for a key, so a repeated key is skipped
                            // instead of making Dictionary.Add throw. Entries from an earlier call
                            // are kept as well, so calling this again does not refresh values that
                            // changed in the table.
                            if (!SystemConfigDic.ContainsKey(key))
                            {
                                SystemConfigDic.Add(key, value);
                            }
                        }

                        resultAction(true, string.Empty);

                    }
                    else
                    {
                        resultAction(true, string.Empty);
                    }
                }
                else
                {
                    //报错
                    resultAction(false, exception.Message);
                }
            });
        }

        /// <summary>
        /// 插入或更新系统配置表
        /// </summary>
        /// <param name="key"></param>
        /// <param name="_value"></param>
        /// <param name="resultAction"></param>
        public static void InsertOrUpdate(string key, string _value, Action<bool> resultAction)
        {
            string sql = string.Empty;

            // On SQL Server the existence check and the update or insert run as one batch, so a
            // single non-query call is enough. Key is bracketed because KEY is a reserved word
            // there.
            if (DBServiceHelper.CurrentDBType == DataBaseType.SqlServer)
            {
                sql = string.Format(@"
                        IF EXISTS (SELECT 1 FROM System WHERE [Key] = '{0}')
                        BEGIN
                        UPDATE System set Value = '{1}' WHERE [Key] = '{0}'
                        END
                        ELSE
                        BEGIN
                        INSERT INTO System ([Key],[Value]) VALUES ('{0}','{1}')
                        END", EscapeSqlValue(key, false), EscapeSqlValue(_value, false));

                DBServiceHelper.DBService.ExcuteSqlNonQuery(sql, (count, exception) =>
                {
                    if (exception == null)
                    {
                        resultAction(true);
                    }
                    else
                    {
                        Log.WriteLog("插入或更新System表异常 原因：" + exception.Message, LogLevel.Error);

                        resultAction(false);
                    }
                });
            }
            else if (DBServiceHelper.CurrentDBType == DataBaseType.MySql)
            {
                // MySQL takes two round trips: a count query for the key, then an UPDATE or INSERT
                // chosen from that count. Key is backtick-quoted because KEY is reserved in MySQL.
                sql = string.Format("select count(*) from System where `Key` = '{0}'", EscapeSqlValue(key, true));

                //先查询数据库是否存在该key
                DBServiceHelper.DBService.ExcuteSqlQuery(sql, (table, exception) =>
                {
                    // If the count query returns no table, the failure is logged and reported as false.
                    if (table != null)
                    {
                        if (table.Rows != null && table.Rows.Count > 0)
                        {
                            // The count comes back as the first column of the first row; for
                            // example, 1 selects the UPDATE statement and 0 selects the INSERT.
                            int count = int.Parse(table.Rows[0][0].ToString());
                            if (count > 0)
                            {
                                sql = string.Format("UPDATE System set `Value` = '{1}' WHERE `Key` = '{0}'", EscapeSqlValue(key, true), EscapeSqlValue(_value, true));
                            }
                            else
                            {
                                sql = string.Format("INSERT INTO System (`Key`,`Value`) VALUES ('{0}','{1}')", EscapeSqlValue(key, true), EscapeSqlValue(_value, true));
                            }
                        }

                        // resultAction is called from this inner callback, so callers learn the
                        // outcome of the write itself rather than of the count query.
                        DBServiceHelper.DBService.ExcuteSqlNonQuery(sql, (count, exception2) =>
                        {
                            if (exception2 == null)
                            {
                                resultAction(true);
                            }
                            else
                            {
                                Log.WriteLog("插入或更新System表异常 原因：" + exception2.Message, LogLevel.Error);

                                resultAction(false);
                            }
                        });
                    }
                    else
                    {
                        Log.WriteLog("插入或更新System表异常 原因：" + (exception != null ? exception.Message : string.Empty), LogLevel.Error);

                        resultAction(false);
                    }
                });
            }
            else
            {
                // Any database type other than SqlServer or MySql fails at once, without touching
                // the database.
                Log.WriteLog("插入或更新System表异常 原因：不支持的数据库", LogLevel.Error);

                resultAction(false);
            }
        }


        /// <summary>
        /// 通过Key获取对应的Value
        /// </summary>
        /// <param name="key"></param>
        /// <param name="resultAction"></param>
        public static void GetValueByKey(string key, Action<bool, string> resultAction)
        {
            string sql = string.Empty;

            // Only the identifier quoting differs between the two databases, and backslashes are
            // doubled only for MySql.
            switch (DBServiceHelper.CurrentDBType)
            {
                case DataBaseType.SqlServer:
                    sql = string.Format("select * from System where [Key] = '{0}'", EscapeSqlValue(key, false));
                    break;
                case DataBaseType.MySql:
                    sql = string.Format("select * from System where `Key` = '{0}'", EscapeSqlValue(key, true));
                    break;
            }

            DBServiceHelper.DBService.ExcuteSqlQuery(sql, (dataTable, exception) =>
            {
                var value = string.Empty;

                if (exception == null)
                {
                    // If several rows match, only the first row's Value is returned. No match
                    // still reports success with an empty string, so callers cannot tell a missing
                    // key from an empty value.
                    if (dataTable.Rows.Count > 0)
                    {
                        value = DBHelper.GetData<string>(dataTable.Rows[0]["Value"]);
                    }

                    resultAction(true, value);
                }
                else
                {
                    // On failure the callback still receives a string, which is always empty here.
                    resultAction(false, value);
                }
            });
        }

        /// <summary>
        /// 转义SQL字符串常量中的特殊字符
        /// </summary>
        /// <param name="value"></param>
        /// <param name="escapeBackslash">是否转义反斜杠（MySql）</param>
        /// <returns></returns>
        private static string EscapeSqlValue(string value, bool escapeBackslash)
        {
            // A null input stays null, and string.Format renders a null argument as an empty
            // string, so a null key or value becomes '' in the SQL.
            if (value == null)
            {
                return null;
            }

            // Backslashes are doubled only for MySQL, whose string literals treat a backslash as
            // an escape character; SQL Server treats it as an ordinary character.
            if (escapeBackslash)
            {
                value = value.Replace("\\", "\\\\");
            }

            // Doubling a single quote keeps it inside the literal; for example, with
            // escapeBackslash true, a'b\c becomes a''b\\c.
            return value.Replace("'", "''");
        }

        #endregion
    }
}
