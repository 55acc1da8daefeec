/*
 * Runs the database side of the cloud service: choosing the SQL Server or Access backend, creating
 * and dropping SQL Server databases, running the schema scripts and keeping the stored version in
 * step with the config. Setting CurrentDBType puts the matching BaseDataBaseService singleton into
 * DBService and opens it, so that must happen before any method that goes through DBService.
 * Scripts come from DBScriptManager and run one at a time through asynchronous callbacks, and
 * failed commands are collected for one retry pass. CreateDatabase and DeleteDatabase bypass
 * DBService and open their own short-lived SqlConnection to master through Execute.
 */
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.Config;
using Selnetix.DataBase;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Threading.Tasks;

namespace Selnetix.Cloud.DBManager
{
    /// <summary>
    /// 数据库脚本回调
    /// </summary>
    /// <param name="totalCount">总数</param>
    /// <param name="currentCount">当前执行数</param>
    /// <param name="callBack">回调结果</param>
    public delegate void ExcuteScriptCallback(int totalCount, int currentCount, Action callBack);

    /// <summary>
    /// 执行数据库脚本结束返回值
    /// </summary>
    public delegate void ExcuteScriptFinishCallback();

    /// <summary>
    /// 数据库处理类   设计模式--单例模式
    /// </summary>
    public class DBHandler
    {
        #region 字段
        /// <summary>
        /// 实例
        /// </summary>
        private static DBHandler m_Single;

        /// <summary>
        /// 当前数据库类型
        /// </summary>
        private DataBaseType m_CurrentDBType;

        #endregion

        #region 单例
        /// <summary>
        /// Lazily creates the one shared instance on first read. DBService stays null until
        /// CurrentDBType is set.
        /// </summary>
        public static DBHandler Single
        {
            get
            {
                if (m_Single == null)
                {
                    m_Single = new DBHandler();
                }

                return m_Single;
            }
        }

        #endregion

        #region 公开属性
        /// <summary>
        /// 获取或设置当前数据库类型
        /// </summary>
        public DataBaseType CurrentDBType
        {
            get
            {
                return m_CurrentDBType;
            }
            set
            {
                m_CurrentDBType = value;
                // MySql and any other value leave DBService as it was, so the previous backend (or
                // null) stays in use while CurrentDBType reports the new type.
                switch (m_CurrentDBType)
                {
                    case DataBaseType.SqlServer:
                        DBService = SqlDataBaseService.Single;
                        break;
                    case DataBaseType.Access:
                        DBService = OleDBDataBaseService.Single;
                        break;
                    default:
                        break;
                }

                // A backend that is already open is not opened again, so switching back to it
                // keeps its existing connection.
                if (DBService != null && !DBService.IsOpened)
                {
                    Open();
                }
            }
        }

        /// <summary>
        /// 数据库服务
        /// </summary>
        public BaseDataBaseService DBService { get; set; }
        #endregion

        #region 实例方法处理数据库

        public bool Open()
        {
            // Branches on CloudServiceConfig.Single.CurrentDBType rather than on this object's
            // CurrentDBType. Any other configured type returns false without touching DBService.
            switch (CloudServiceConfig.Single.CurrentDBType)
            {
                case DataBaseType.SqlServer:
                    return DBService.Open(CloudServiceConfig.Single.DBServiceName,
                                        CloudServiceConfig.Single.DBName,
                                        CloudServiceConfig.Single.UserName,
                                        CloudServiceConfig.Single.Pwd,
                                        CloudServiceConfig.Single.IsUseUserName);
                case DataBaseType.Access:
                    // Access opens the same service-directory .mdb path that AccessHelper creates,
                    // using the configured password.
                    var dbFile = Path.Combine(PathHelper.GetPath(PathType.Service), CloudServiceConfig.Single.DBName + ".mdb");
                    return DBService.Open(dbFile,
                                            CloudServiceConfig.Single.Pwd);
                default:
                    return false;
            }
        }

        /// <summary>
        /// 打开数据库
        /// </summary>
        /// <param name="server">服务器名称</param>
        /// <param name="dataBaseName">数据库名称</param>
        /// <param name="userName">用户名</param>
        /// <param name="password">密码</param>
        /// <param name="shouldUseUserName">是否使用用户名登录 System.Boolean</param>
        public bool Open(string server, string dataBaseName, string userName, string password, bool shouldUseUserName)
        {
            // Forwards straight to the current backend; DBService must already have been set
            // through CurrentDBType.
            return DBService.Open(server, dataBaseName, userName, password, shouldUseUserName);
        }

        /// <summary>
        /// 创建数据库脚本
        /// </summary>
        /// <param name="procCallback">执行回调</param>
        /// <param name="finishCallback">脚本执行完成回调</param>
        public void ExcuteScript(ExcuteScriptCallback procCallback, ExcuteScriptFinishCallback finishCallback)
        {
            // curCount counts only successful commands, so when commands fail, the progress
            // reported through procCallback stops short of cmdList.Count.
            var curCount = 0;
            var cmdList = DBScriptManager.Single.GetScript(CurrentDBType);

            // With no backend selected nothing is reported and neither callback runs, so a caller
            // waiting on finishCallback is never released.
            if (DBService == null)
            {
                return;
            }

            List<string> againList = new List<string>();
            // The first procCallback call reports 0 of the total and hands over a continuation.
            // Execution starts only when the caller invokes that continuation, and each later
            // report likewise waits for the caller before the next command runs.
            procCallback(cmdList.Count, curCount, () =>
            {
                Action<List<string>, bool, Action> excuteAction = null;
                // excuteAction runs one pass over cList, one command after another through
                // AsynForeachList, and calls callback when the pass ends. isAgain only changes the
                // log text.
                excuteAction = (cList, isAgain, callback) =>
                {
                    // againList is cleared here; the retry pass iterates a copy of it while
                    // failures are appended back onto it.
                    againList.Clear();
                    CommFunction.AsynForeachList(cList, (cmd, nextAction) =>
                             {
                                 DBService.ExcuteSqlNonQuery(cmd, (erc, exception) =>
                                 {
                                     // A failed command is queued in againList and the loop moves
                                     // on without a progress report, so one bad command does not
                                     // stop the pass.
                                     if (exception != null)
                                     {
                                         againList.Add(cmd);

                                         var tipMsg = isAgain ? "再次" : "";
                                         nextAction();
                                         Log.WriteLog(string.Format("{2}执行数据库脚本失败 命令：{0} 原因：{1}", cmd, exception.Message, tipMsg));
                                         return;
                                     }
                                     curCount++;
                                     procCallback(cmdList.Count, curCount, () =>
                                     {
                                         nextAction();
                                     });
                                 }
                                 , false);
                             }, () => callback());
                };
                // Example: of 10 commands, 3 fail in the first pass. Those 3 are retried once from
                // a copy, and finishCallback runs after that pass whatever its outcome, so a
                // command that fails twice is only logged.
                excuteAction(cmdList, false, () =>
                {

                    if (againList.Count > 0)
                    {
                        excuteAction(new List<string>(againList), true, () =>
                        {
                            finishCallback();
                        });
                        return;
                    }
                    finishCallback();
                });
            });
        }


        /// <summary>
        /// 创建数据库
        /// </summary>
        /// <param name="serverName">服务器名称</param>
        /// <param name="databaseName">数据库名</param>
        /// <param name="userName">用户名</param>
        /// <param name="password">密码</param>
        /// <param name="isUseUserName">是否用用户名登录</param>
        /// <param name="errorMsg">返回消息</param>
        public bool CreateDatabase(string serverName, string databaseName, string userName, string password, bool isUseUserName, ref string errorMsg)
        {
            errorMsg = string.Empty;
            try
            {
                var connString = string.Empty;
                // isUseUserName false means Windows integrated security; true logs in with the
                // given SQL login against master.
                if (!isUseUserName)
                {
                    connString = string.Format("Data Source={0};Integrated Security=True", serverName);
                }
                else
                {
                    connString = string.Format("Data Source={0};Initial Catalog=master;Persist Security Info=True;User ID={1};Password={2}", serverName, userName, password);
                }

                // The template is a format string: {0} gets the database name, {1} the data file
                // path and {2} the log file path.
                var createScript = DBScriptManager.Single.GetCreateDBScript(CurrentDBType);
                if (string.IsNullOrEmpty(createScript))
                {
                    errorMsg = "未获取创建数据库脚本";
                    return false;
                }

                //创建数据库并且指定存放位置
                var mdfFile = Path.Combine(PathHelper.AppPath, string.Format("{0}.MDF", databaseName));
                // Example: databaseName Cloud gives Cloud.MDF and Cloudlog.LDF, both in the
                // application directory.
                var ldfFile = Path.Combine(PathHelper.AppPath, string.Format("{0}log.LDF", databaseName));
                // The script runs in master through Execute, outside DBService, so this works
                // before the target database exists.
                return Execute(connString, "master", string.Format(createScript, databaseName, mdfFile, ldfFile), ref errorMsg);
            }
            catch (Exception ex)
            {
                // Exceptions from building the script or from opening the connection in Execute
                // end up here as errorMsg with a false result.
                errorMsg = ex.Message;
            }
            return false;
        }

        /// <summary>
        /// 删除数据库
        /// </summary>
        /// <param name="serverName">服务器名称</param>
        /// <param name="databaseName">数据库名</param>
        /// <param name="userName">用户名</param>
        /// <param name="password">密码</param>
        /// <param name="errorMsg">返回消息</param>
        public bool DeleteDatabase(string serverName, string databaseName, string userName, string password, ref string errorMsg)
        {
            errorMsg = string.Empty;
            try
            {
                var connString = string.Empty;
                // Unlike CreateDatabase, the login mode here depends on whether userName is empty,
                // not on a flag.
                if (string.IsNullOrEmpty(userName))
                {
                    connString = string.Format("Data Source={0};Integrated Security=True", serverName);
                }
                else
                {
                    connString = string.Format("Data Source={0};Initial Catalog=master;Persist Security Info=True;User ID={1};Password={2}", serverName, userName, password);
                }

                // The name is escaped separately for its two contexts: as a string literal in the
                // lookup and as a bracketed identifier in DROP. Example: a]b'c becomes N'a]b''c'
                // and [a]]b'c]. A database that does not exist is not treated as an error.
                var sql = string.Format("IF EXISTS(SELECT * FROM SYSDATABASES WHERE NAME=N'{0}') DROP DATABASE [{1}]", EscapeSqlLiteral(databaseName), EscapeSqlIdentifier(databaseName));
                return Execute(connString, "master", sql, ref errorMsg);
            }
            catch (Exception ex)
            {
                errorMsg = ex.Message;
            }
            return false;
        }

        /// <summary>
        /// 更新版本号
        /// </summary>
        /// <param name="resultAction">回调结果</param>
        public void UpdateVersion(Action<int, Exception> resultAction)
        {
            // With no configured version nothing runs and resultAction is never called.
            if (!string.IsNullOrEmpty(CloudServiceConfig.Single.Version))
            {
                try
                {
                    var sql = string.Empty;
                    // Doubling single quotes is the quoting rule shared by all three SQL dialects
                    // below.
                    var version = EscapeSqlLiteral(CloudServiceConfig.Single.Version);
                    if (CurrentDBType == DataBaseType.SqlServer)
                    {
                        // SQL Server does the existence check and the update or insert in one
                        // batch, so only one round trip is made.
                        sql = string.Format(@"
                        IF EXISTS (SELECT 1 FROM System WHERE [Key] = 'Version')
                        BEGIN
                        UPDATE System set Value = '{0}' WHERE [Key] = 'Version'
                        END
                        ELSE
                        BEGIN
                        INSERT INTO System ([Key],[Value]) VALUES ('Version','{0}')
                        END", version);
                        DBService.ExcuteSqlNonQuery(sql, resultAction);
                    }
                    else if (CurrentDBType == DataBaseType.MySql)
                    {
                        // MySQL treats a backslash inside a string literal as an escape by
                        // default, so backslashes are doubled as well. Example: 1\2 is sent as the
                        // literal '1\\2' and stored as 1\2.
                        var mySqlVersion = version.Replace("\\", "\\\\");
                        sql = "select count(*) from System where `Key` = 'Version'";
                        // For MySQL and Access the existence check is a separate query. The UPDATE
                        // or INSERT is chosen inside its callback and then run, and resultAction
                        // gets the result of that second statement.
                        DBService.ExcuteSqlQuery(sql, (table, exception) =>
                        {
                            // When no table comes back, resultAction is not called.
                            if (table != null)
                            {
                                if (table.Rows != null && table.Rows.Count > 0)
                                {
                                    var count = int.Parse(table.Rows[0][0].ToString());
                                    if (count > 0)
                                    {
                                        sql = string.Format("UPDATE System set `Value` = '{0}' WHERE `Key` = 'Version'", mySqlVersion);
                                    }
                                    else
                                    {
                                        sql = string.Format("INSERT INTO System (`Key`,`Value`) VALUES ('Version','{0}')", mySqlVersion);
                                    }
                                }
                                DBService.ExcuteSqlNonQuery(sql, resultAction);
                            }
                        });
                    }
                    else
                    {
                        // The Access branch matches the MySQL one, but quotes the Key and Value
                        // column names with brackets and does not double backslashes.
                        sql = "select count(*) from System where [Key] = 'Version'";
                        DBService.ExcuteSqlQuery(sql, (table, exception) =>
                        {
                            if (table != null)
                            {
                                if (table.Rows != null && table.Rows.Count > 0)
                                {
                                    var count = int.Parse(table.Rows[0][0].ToString());
                                    if (count > 0)
                                    {
                                        sql = string.Format("UPDATE System set [Value] = '{0}' WHERE [Key] = 'Version'", version);
                                    }
                                    else
                                    {
                                        sql = string.Format("INSERT INTO System ([Key],[Value]) VALUES ('Version','{0}')", version);
                                    }
                                }
                                DBService.ExcuteSqlNonQuery(sql, resultAction);
                            }
                        });
                    }
                }
                catch (Exception ex)
                {
                    // Caught exceptions are only logged, and resultAction is not called for them.
                    Log.WriteLog(ex.Message);
                }
            }
        }

        /// <summary>
        /// 检查数据库是否完整
        /// </summary>
        /// <param name="resultAction">检查结果回调</param>
        public void CheckVersion(Action<bool, string> resultAction)
        {
            // Reads the stored Version through the shared singleton's backend. It compares the
            // value with the configured Version by exact, case-sensitive string equality.
            Single.DBService.ExcuteSqlQuery("select Value from System where [Key] = 'Version'", (table, excepction) =>
            {
                if (excepction == null)
                {
                    var result = string.Empty;
                    if (table != null && table.Rows.Count > 0)
                    {
                        // A DBNull value counts as an empty version.
                        result = table.Rows[0][0] == DBNull.Value ? string.Empty : table.Rows[0][0].ToString();
                    }
                    resultAction(result == CloudServiceConfig.Single.Version, result);
                    return;
                }
                // A failed query reports a mismatch with an empty version.
                resultAction(false, string.Empty);
            });
        }

        /// <summary>
        /// 判断指定的数据库是否存在
        /// </summary>
        /// <param name="resultAction">回调</param>
        public void IsExistByDataBase(Action<bool> resultAction)
        {
            string sql;
            // SQL Server asks the server through the open backend, while Access only checks for
            // the .mdb file on disk. Any other type never calls resultAction.
            switch (CurrentDBType)
            {
                case DataBaseType.SqlServer:
                    // DBName is escaped as a string literal; example: O'Net becomes 'O''Net'.
                    sql = string.Format("select count(*) from sys.databases where name='{0}'", EscapeSqlLiteral(CloudServiceConfig.Single.DBName));
                    Single.DBService.ExcuteSqlQuery(sql, (table, excepction) =>
                    {
                        if (excepction == null)
                        {
                            // Any count above zero means the database exists; an empty result
                            // counts as missing.
                            var result = table != null && table.Rows.Count > 0 && Convert.ToInt32(table.Rows[0][0]) > 0;
                            resultAction(result);
                            return;
                        }
                        resultAction(false);
                    });
                    break;
                case DataBaseType.Access:
                    var dbFile = Path.Combine(PathHelper.GetPath(PathType.Service), CloudServiceConfig.Single.DBName + ".mdb");
                    var isExist = File.Exists(dbFile);
                    resultAction(isExist);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 批量复制数据表到数据库
        /// </summary>
        /// <param name="sourceDataTable">源数据表</param>
        /// <param name="batchSize">每批数量</param>
        /// <param name="resultAction">回调结果</param>
        public void SqlBulkCopyByDataTable(DataTable sourceDataTable, int batchSize, Action<bool, string> resultAction)
        {
            // Runs on a thread-pool task, so the method returns at once and resultAction is
            // invoked from that background thread.
            Task.Factory.StartNew(() =>
            {
                var sqlService = DBService as SqlDataBaseService;
                // A new connection is opened from the backend's connection string instead of
                // reusing the backend's connection. UseInternalTransaction commits each batch on
                // its own, so on failure the earlier batches stay written and only the current one
                // is rolled back.
                using (var bulkCopy = new SqlBulkCopy(sqlService.Connection.ConnectionString, SqlBulkCopyOptions.UseInternalTransaction))
                {
                    try
                    {
                        // The destination table is named after the DataTable, and each column maps
                        // to a destination column of the same name, so both names must match the
                        // target schema.
                        bulkCopy.DestinationTableName = sourceDataTable.TableName;
                        bulkCopy.BatchSize = batchSize;
                        foreach (DataColumn column in sourceDataTable.Columns)
                        {
                            bulkCopy.ColumnMappings.Add(column.ColumnName, column.ColumnName);
                        }
                        bulkCopy.WriteToServer(sourceDataTable);
                        resultAction(true, string.Empty);
                    }
                    catch (Exception ex)
                    {
                        resultAction(false, ex.Message);
                        Log.WriteLog(string.Format("同步一卡通服务表：{0} 异常 原因：{1}", sourceDataTable.TableName, ex.Message));
                    }
                }
            });
        }

        #endregion

        #region 帮助方法

        /// <summary>
        /// 执行数据库
        /// </summary>
        /// <param name="conn">连接字符串</param>
        /// <param name="databaseName">数据库名</param>
        /// <param name="sql">sql</param>
        /// <param name="errorMsg">返回消息</param>
        /// <returns>成功失败</returns>
        private bool Execute(string conn, string databaseName, string sql, ref string errorMsg)
        {
            errorMsg = string.Empty;
            var connection = new SqlConnection(conn);
            var comm = new SqlCommand(sql, connection);
            // The connection is opened before the try block, so a connection failure throws to the
            // caller instead of filling errorMsg; CreateDatabase and DeleteDatabase catch it.
            comm.Connection.Open();
            // Both callers pass master, so CREATE and DROP DATABASE run without being connected to
            // the target database.
            comm.Connection.ChangeDatabase(databaseName);
            try
            {
                comm.ExecuteNonQuery();
                return true;
            }
            catch (Exception ex)
            {
                errorMsg = ex.Message;
            }
            finally
            {
                comm.Connection.Close();
            }
            return false;
        }

        /// <summary>
        /// 转义SQL字符串值
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            // Doubles single quotes so the value stays inside a '...' literal; null becomes an
            // empty string.
            return value == null ? string.Empty : value.Replace("'", "''");
        }

        /// <summary>
        /// 转义SQL标识符
        /// </summary>
        private static string EscapeSqlIdentifier(string value)
        {
            // Doubles closing brackets for use inside [...]; null becomes an empty string.
            return value == null ? string.Empty : value.Replace("]", "]]");
        }

        #endregion
    }
}
