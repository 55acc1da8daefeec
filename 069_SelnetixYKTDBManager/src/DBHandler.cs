/*
 * Handles database upkeep for SQL Server, MySQL and Access through one shared BaseDataBaseService,
 * which CurrentDBType chooses. Setting CurrentDBType picks the matching service singleton and
 * opens it from YKTServiceConfig if it is not yet open; most other methods then work through that
 * DBService and report results by callback. ExcuteScript feeds the commands from DBScriptManager
 * one at a time, reports progress through a caller callback that must be continued, and retries
 * failed commands once. Other methods create or drop a database with direct ADO.NET commands,
 * check whether it exists, and read or write the schema version in the System table against
 * Version.ini.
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
using System.Linq;
using System.Threading.Tasks;
using MySql.Data.MySqlClient;

namespace Selnetix.YKT.DBManager
{
    public class DBHandler
    {
        private static DBHandler m_Single;

        public static DBHandler Single
        {
            get
            {
                if (null == m_Single)
                {
                    m_Single = new DBHandler();
                }

                return m_Single;
            }
        }

        /// <summary>
        /// Backing field for CurrentDBType; it is written only in the setter, so DBService stays in
        /// step with it.
        /// </summary>
        private DataBaseType m_CurrentDBType;

        public DataBaseType CurrentDBType
        {
            get
            {
                return m_CurrentDBType;
            }

            // Assigning a type swaps DBService to that type's service singleton; a type the switch
            // does not handle leaves DBService as it was.
            set
            {
                m_CurrentDBType = value;

                switch (m_CurrentDBType)
                {
                    case DataBaseType.SqlServer:

                        DBService = SqlDataBaseService.Single;

                        break;

                    case DataBaseType.Access:

                        DBService = OleDBDataBaseService.Single;

                        break;
                    case DataBaseType.MySql:
                        DBService = MySqlDataBaseService.Single;

                        break;
                }

                // Opening only when the service is not open means reassigning the same type does
                // not reconnect. Open reads the type from YKTServiceConfig rather than from this
                // property, so the configured type must match the one assigned here for the right
                // connection arguments to be used.
                if (null != DBService && !DBService.IsOpened)
                {
                    Open();
                }
            }
        }

        /// <summary>
        /// 全局数据库服务
        /// </summary>
        public BaseDataBaseService DBService { get; set; }

        /// <summary>
        /// Connects DBService with values from YKTServiceConfig, shaped for each service's Open:
        /// the server name for SQL Server, the IP for MySQL, and for Access the .mdb path in the
        /// service folder plus only the password. Exceptions are logged and not rethrown, so this
        /// method gives the caller no sign of failure.
        /// </summary>
        public void Open()
        {
            try
            {
                switch (YKTServiceConfig.Single.CurrentDBType)
                {
                    case DataBaseType.SqlServer:

                        this.DBService.Open(YKTServiceConfig.Single.DBServiceName, YKTServiceConfig.Single.DBName, YKTServiceConfig.Single.UserName
                        , YKTServiceConfig.Single.Pwd, YKTServiceConfig.Single.IsUseUserName);

                        break;
                    case DataBaseType.MySql:
                        this.DBService.Open(YKTServiceConfig.Single.IP, YKTServiceConfig.Single.DBName, YKTServiceConfig.Single.UserName,
                            YKTServiceConfig.Single.Pwd, YKTServiceConfig.Single.IsUseUserName);
                        break;
                    case DataBaseType.Access:

                        this.DBService.Open(Path.Combine(PathHelper.GetPath(PathType.Service), $"{YKTServiceConfig.Single.DBName}.mdb"), YKTServiceConfig.Single.Pwd);

                        break;
                    // Any other configured type opens nothing.
                    default:

                        break;
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog($"打开数据库异常 原因：{ex.Message}", LogLevel.Error);
            }
        }

        /// <summary>
        /// Opens DBService with explicit arguments in place of the configured ones and returns its
        /// result; DBService must already be set through CurrentDBType.
        /// </summary>
        public bool Open(string server, string dataBaseName, string userName,
            string password, bool shouldUseUserName)
        {
            return this.DBService.Open(server, dataBaseName, userName, password, shouldUseUserName);
        }

        //脚本操作
        /// <summary>
        /// 执行脚本
        /// </summary>
        /// <param name="procCallback"></param>
        public void ExcuteScript(ExcuteScriptCallback procCallback, ExcuteScriptFinishCallback finishCallback)
        {
            // curCount counts every finished command, failures and retries included, and is never
            // reset between passes. With 10 commands of which 2 fail, the first pass ends at 10
            // and the retry pass at 12, while totalCount stays 10.
            int curCount = 0;

            // The command list comes from DBScriptManager for CurrentDBType; when DBService is
            // null the method returns before any callback, so finishCallback is not called.
            List<string> cmdList = DBScriptManager.Single.GetScript(CurrentDBType);

            if (null == this.DBService) return;

            List<string> againList = new List<string>();
           
            // The first progress call reports 0 done, and no command runs until the caller invokes
            // the continuation passed to it.
            procCallback.Invoke(cmdList.Count, curCount, () =>
                {
                    // excuteAction hands cList to CommFunction.AsynForeachList with a per-command
                    // action and an end action that runs callback; each command's result decides
                    // when nextAction is invoked.
                    Action<List<string>, bool, Action> excuteAction = (cList, isAgain, callback) =>
                    {
                        // againList is cleared here; the retry pass walks a copy of it while its
                        // own failures are appended back onto it.
                        againList.Clear();

                        CommFunction.AsynForeachList<string>(cList, (cmd, nextAction) =>
                            {
                                DBService.ExcuteSqlNonQuery(cmd, (erc, exception) =>
                                {
                                    curCount++;

                                    // A failed command is queued for the retry pass and the walk
                                    // moves on at once, without a progress report, so the progress
                                    // callback sees only successes.
                                    if (null != exception)
                                    {
                                        againList.Add(cmd);

                                        var againFlag = isAgain ? "再次" : "";

                                        nextAction.Invoke();
                                        Log.WriteLog($"{againFlag}执行数据库脚本失败 命令：{cmd} 原因：{exception.Message}", LogLevel.Error);
                                    }
                                    else
                                    {
                                        //更新进度条
                                       
                                        procCallback.Invoke(cmdList.Count, curCount,()=>
                                        {
                                            // On success the next command starts only after the
                                            // caller's progress callback invokes this
                                            // continuation.
                                            nextAction.Invoke();
                                        });
                                    }
                                });
                            }, () =>
                            {
                                callback.Invoke();
                            });
                    };

                    // The first pass runs the full list; if any command failed, one more pass runs
                    // over those commands, and finishCallback fires after whichever pass is last.
                    // Failures in the retry pass are logged but not tried again.
                    excuteAction.Invoke(cmdList, false, () =>
                        {
                            //处理失败的再次执行 
                            if (againList.Count > 0)
                            {
                                excuteAction.Invoke(new List<string>(againList), true, () =>
                                {
                                    //执行完成的回调   
                                    finishCallback.Invoke();
                                });
                            }
                            else
                            {
                                finishCallback.Invoke();
                            }
                        });
                });
        }

        /// <summary>
        /// 创建SqlServer数据库
        /// </summary>
        /// <param name="serverName">服务器名称</param>
        /// <param name="databaseName">数据库名</param>
        /// <param name="userName">用户名</param>
        /// <param name="password">密码</param>
        /// <param name="isUseUserName">是否用户登陆</param>
        /// <param name="errorMsg">错误信息</param>
        /// <returns></returns>
        public bool CreateSqlDatabase(string serverName, string databaseName, string userName, string password, bool isUseUserName, ref string errorMsg)
        {
            // Connects with Windows authentication when isUseUserName is false and with an SQL
            // login against master otherwise, then runs the create script built below.
            errorMsg = string.Empty;

            try
            {
                string conn = string.Empty;

                if (!isUseUserName)
                {
                    conn = $"Data Source={serverName};Integrated Security=True";
                }
                else
                {
                    conn = $"Data Source={serverName};Initial Catalog=master;Persist Security Info=True;User ID={userName};Password={password}";
                }

                // The script is fetched for CurrentDBType, so that type must be SqlServer here;
                // for Access it is empty and the method returns false with a message.
                string createDBSql = DBScriptManager.Single.GetCreateDBScript(CurrentDBType);

                // The built-in database name token inside the script becomes the configured name
                // before the last word is swapped for databaseName below.
                createDBSql = createDBSql.Replace("SelnetixYKT", YKTServiceConfig.Single.DBName);

                if (string.IsNullOrEmpty(createDBSql))
                {
                    errorMsg = "未获取创建数据库脚本";

                    return false;
                }

                // Everything from the last space onward is dropped, and databaseName is appended.
                // For example, "... USE SelnetixYKT" becomes "... USE Campus". A script with no
                // space throws here, and the catch returns false.
                createDBSql = createDBSql.Substring(0, createDBSql.LastIndexOf(" "));

                createDBSql = createDBSql + " " + databaseName;

                // The script is formatted with {0} as databaseName, {1} as the data file path and
                // {2} as the log file path, both in the application folder. For databaseName
                // School the files are School.MDF and Schoollog.LDF; a brace in the script that is
                // not one of these placeholders makes string.Format throw, which the catch turns
                // into false.
                string dbPath = Path.Combine(PathHelper.AppPath, $"{databaseName}.MDF");

                string logPath = Path.Combine(PathHelper.AppPath, $"{databaseName}log.LDF");

                // ExecuteSqlCmd opens its own connection and switches to master before running the
                // script.
                return ExecuteSqlCmd(conn, "master", string.Format(createDBSql, databaseName, dbPath, logPath), ref errorMsg);
            }
            catch (Exception ex)
            {
                errorMsg = ex.Message;
            }

            return false;
        }

        public bool CreateMySqlDatabase(string serverName, string databaseName, string userName, string password, bool isUseUserName, ref string errorMsg)
        {
            errorMsg = string.Empty;

            try
            {
                // The connection uses the given user id and password with the utf8 charset, and
                // the whole create script is sent as a single command.
                string conn = $"Data Source={serverName};Persist Security Info=yes;UserId={userName}; PWD={password};Charset=utf8";
       

                string createDBSql = DBScriptManager.Single.GetCreateDBScript(CurrentDBType);

                createDBSql = createDBSql.Replace("SelnetixYKT", YKTServiceConfig.Single.DBName);

                // Unlike the SQL Server path, the script is not cut or formatted with
                // databaseName; only the token replacement above adapts it.
                return ExecuteMySqlCmd(conn, createDBSql, ref errorMsg);
            }
            catch (Exception ex)
            {
                errorMsg = ex.Message;
            }

            return false;
        }


        /// <summary>
        /// 删除SqlServer数据库
        /// </summary>
        /// <param name="serverName">服务器名称</param>
        /// <param name="databaseName">数据库名</param>
        /// <param name="userName">用户名</param>
        /// <param name="password">密码</param>
        /// <param name="errorMsg">错误信息</param>
        /// <returns></returns>
        public bool DeleteDatabase(string serverName, string databaseName, string userName, string password, ref string errorMsg)
        {
            // Drops the named SQL Server database if it exists, so a missing database still counts
            // as success. An empty or null userName selects Windows authentication.
            errorMsg = string.Empty;

            try
            {
                string conn = string.Empty;

                if (string.IsNullOrEmpty(userName))
                {
                    conn = string.Format("Data Source={0};Integrated Security=True", serverName);
                }
                else
                {
                    conn = string.Format("Data Source={0};Initial Catalog=master;Persist Security Info=True;User ID={1};Password={2}"
                            , serverName, userName, password);
                }

                // The name is escaped in two ways for its two places: quotes are doubled inside
                // the N'...' literal and closing brackets are doubled inside [...]. For a name
                // ab'c]d that gives N'ab''c]d' and [ab'c]]d].
                string delDBSql = string.Format("IF EXISTS(SELECT * FROM SYSDATABASES WHERE NAME=N'{0}') DROP DATABASE [{1}]",
                    EscapeSqlValue(databaseName), databaseName?.Replace("]", "]]"));

                return ExecuteSqlCmd(conn, "master", delDBSql, ref errorMsg);
            }
            catch (Exception ex)
            {
                errorMsg = ex.Message;
            }

            return false;
        }   

        //更新版本号
        public void UpdateVersion(Action<int, Exception> resultAction)
        {
            //获取版本号
            string fileBVersion = INIHelper.IniReadValue("VersionInfo", "DBVersion",
                 Path.Combine(PathHelper.GetPath(PathType.ExecutingPath), "Version.ini"));

            // Does nothing when Version.ini has no DBVersion, and resultAction is then never
            // called.
            if (!string.IsNullOrEmpty(fileBVersion))
            {
                try
                {
                    // The version is quote-escaped once and used in every branch below.
                    string safeVersion = EscapeSqlValue(fileBVersion);

                    string sql = string.Empty;

                    switch (this.CurrentDBType)
                    {
                        case DataBaseType.SqlServer:
                            {
                                // SQL Server decides between update and insert inside a single
                                // batch, so one call writes the value.
                                sql = $@"
                        IF EXISTS (SELECT 1 FROM System WHERE [Key] = 'Version')
                        BEGIN
                        UPDATE System set Value = '{safeVersion}' WHERE [Key] = 'Version'
                        END
                        ELSE
                        BEGIN
                        INSERT INTO System ([Key],[Value]) VALUES ('Version','{safeVersion}')
                        END";
                                DBService.ExcuteSqlNonQuery(sql, resultAction);
                            }
                            break;
                        case DataBaseType.MySql:
                            {
                                sql = "select count(*) from System where `Key` = 'Version'";
                                // MySQL first counts the Version row, then picks UPDATE or INSERT
                                // in the callback and runs it, so resultAction reports only that
                                // second statement.
                                this.DBService.ExcuteSqlQuery(sql, (DataTable table, Exception exception) =>
                                {
                                    // When the count query gives no table, no write runs and
                                    // resultAction is not called.
                                    if (table != null)
                                    {
                                        if (table.Rows != null && table.Rows.Count > 0)
                                        {
                                            // The count is read as text from the first cell; a
                                            // value of 1 or more means the row exists.
                                            int count = int.Parse(table.Rows[0][0].ToString());

                                            if (count > 0)
                                            {
                                                sql = $"UPDATE System set `Value` = '{safeVersion}' WHERE `Key` = 'Version'";
                                            }
                                            else
                                            {
                                                sql = $"INSERT INTO System (`Key`,`Value`) VALUES ('Version','{safeVersion}')";
                                            }
                                        }

                                        DBService.ExcuteSqlNonQuery(sql, resultAction);
                                    }
                                });
                            }
                            break;
                        // The default branch serves Access and any other type, and it differs from
                        // the MySQL branch only in bracket quoting.
                        default:
                            {
                                // Access uses bracketed names, as Key is a reserved word there.
                                sql = "select count(*) from System where [Key] = 'Version'";
                                this.DBService.ExcuteSqlQuery(sql, (DataTable table, Exception exception) =>
                                {
                                    if (table != null)
                                    {
                                        if (table.Rows != null && table.Rows.Count > 0)
                                        {
                                            int count = int.Parse(table.Rows[0][0].ToString());

                                            if (count > 0)
                                            {
                                                sql = $"UPDATE System set [Value] = '{safeVersion}' WHERE [Key] = 'Version'";
                                            }
                                            else
                                            {
                                                sql = $"INSERT INTO System ([Key],[Value]) VALUES ('Version','{safeVersion}')";
                                            }
                                        }

                                        DBService.ExcuteSqlNonQuery(sql, resultAction);
                                    }
                                });
                            }
                            break;
                    }
                }
                catch (Exception ex)
                {
                    // Only exceptions thrown while the statements are set up land here; anything
                    // thrown inside the query callbacks is not caught by this block.
                    Log.WriteLog(ex.Message, LogLevel.Error);
                }
            }
        }

        /// <summary>
        /// Compares the DBVersion in Version.ini with the Value of the Version row in the System
        /// table as exact strings, and reports the match and the stored value. For example, 1.2 in
        /// the file and 1.2 stored gives true, while 1.2.0 stored gives false.
        /// </summary>
        public void CheckVersion(Action<bool, string> resultAction)
        {
            try
            {
                string fileBVersion = INIHelper.IniReadValue("VersionInfo", "DBVersion",
                    Path.Combine(PathHelper.GetPath(PathType.ExecutingPath), "Version.ini"));

                string sql = string.Empty;

                // Every type but MySQL uses bracket quoting for Key, so the default label shares
                // the SQL Server and Access query.
                switch (this.CurrentDBType)
                {
                    case DataBaseType.SqlServer:
                    case DataBaseType.Access:
                    default:
                        sql = "select Value from System where [Key] = 'Version'";
                        break;
                    case DataBaseType.MySql:
                        sql = "select Value from System where `Key` = 'Version'";
                        break;
                }

                Single.DBService.ExcuteSqlQuery(sql, (table, excepction) =>
                {
                    if (null == excepction)
                    {
                        var versionValue = string.Empty;

                        if (null != table && table.Rows.Count > 0)
                        {
                            // A missing row and a DB null both become an empty string, so they
                            // match only an empty file version.
                            versionValue = table.Rows[0][0] == DBNull.Value ? string.Empty : table.Rows[0][0].ToString();
                        }

                        resultAction.Invoke(versionValue == fileBVersion, versionValue);
                    }
                    else
                    {
                        // A failed query reports no match and an empty stored version.
                        resultAction.Invoke(false, string.Empty);
                    }
                });
            }
            catch (Exception ex)
            {
                Log.WriteLog($"检查数据库版本异常 原因：{ex.Message}", LogLevel.Error);

                // On a synchronous exception the second argument carries a message in place of a
                // version.
                resultAction.Invoke(false, "检查数据库版本时发生异常");
            }
        }

        /// <summary>
        /// 判断数据库是否存在
        /// </summary>
        /// <param name="resultAction"></param>
        public void IsExistByDataBase(Action<bool> resultAction)
        {
            // A type outside these three cases never invokes resultAction.
            switch (CurrentDBType)
            {
                case DataBaseType.SqlServer:
                    // The SQL Server branch counts matching databases; it exists when the count is above 0.
                    string sql = $"select count(*) from sys.databases where name='{EscapeSqlValue(YKTServiceConfig.Single.DBName)}'";
                    Single.DBService.ExcuteSqlQuery(sql, (table, excepction) =>
                    {
                        if (null == excepction)
                        {
                            bool result = table != null && table.Rows.Count > 0 && Convert.ToInt32(table.Rows[0][0]) > 0;

                            resultAction.Invoke(result);
                        }
                        else
                        {
                            resultAction.Invoke(false);
                        }
                    });
                    break;
                case DataBaseType.Access:

                    // Access needs no query: the database exists when the .mdb file is present in
                    // the service folder, and resultAction runs before this method returns.
                    string dbPath = Path.Combine(PathHelper.GetPath(PathType.Service), $"{YKTServiceConfig.Single.DBName}.mdb");

                    var isDBExist = File.Exists(dbPath);

                    resultAction.Invoke(isDBExist);

                    break;
                case DataBaseType.MySql:
                    // Any returned row means a database matched the name pattern.
                    sql = $"show databases like '{EscapeSqlValue(YKTServiceConfig.Single.DBName)}';";
                    Single.DBService.ExcuteSqlQuery(sql, (table, excepction) =>
                    {
                        if (null == excepction)
                        {
                            bool result = table != null && table.Rows.Count > 0;

                            resultAction.Invoke(result);
                        }
                        else
                        {
                            resultAction.Invoke(false);
                        }
                    });
                    break;
            }
        }

        /// <summary>
        /// 同步服务数据
        /// </summary>
        /// <param name="sourceDataTable"></param>
        /// <param name="batchSize"></param>
        /// <param name="resultAction"></param>
        public void SqlBulkCopyByDataTable(DataTable sourceDataTable, int batchSize, Action<bool, string> resultAction)
        {
            // The copy runs on a background task and this method returns at once; resultAction is
            // called from that task with success or the exception message.
            Task.Factory.StartNew(() =>
            {
                // DBService must be the SQL Server service, whose connection string is used to
                // open a separate bulk-copy connection.
                var sqlDbService = this.DBService as SqlDataBaseService;

                // CheckConstraints makes the server check the destination table's constraints on
                // the rows written.
                using (SqlBulkCopy bulkCopy = new SqlBulkCopy(sqlDbService.Connection.ConnectionString,
                    SqlBulkCopyOptions.CheckConstraints))
                {
                    try
                    {
                        // The destination is the DataTable's TableName, and each source column is
                        // mapped to a destination column of the same name, so the target needs
                        // every source column by name.
                        bulkCopy.DestinationTableName = sourceDataTable.TableName;

                        // BatchSize sets how many rows go to the server per batch; 0 sends them
                        // all in one batch.
                        bulkCopy.BatchSize = batchSize;

                        for (int i = 0; i < sourceDataTable.Columns.Count; i++)
                        {
                            bulkCopy.ColumnMappings.Add(sourceDataTable.Columns[i].ColumnName, sourceDataTable.Columns[i].ColumnName);
                        }

                        bulkCopy.WriteToServer(sourceDataTable);

                        resultAction(true, string.Empty);
                    }
                    catch (Exception ex)
                    {
                        resultAction(false, ex.Message);
                        Log.WriteLog($"同步一卡通服务表：{sourceDataTable.TableName} 异常 原因：{ex.Message}", LogLevel.Error);
                    }
                }
            });
        }

        public void UpdateDataBase()
        {
            CheckVersion((isSame, version) =>
            {
            });
        }

        #region private

        /// <summary>
        /// Runs one SQL Server command on a fresh connection and reports command failure through
        /// errorMsg. Open and ChangeDatabase come before the try, so their exceptions reach the
        /// caller instead of errorMsg; the finally closes the connection whether the command
        /// succeeds or fails.
        /// </summary>
        private bool ExecuteSqlCmd(string conn, string databaseName, string sql, ref string errorMsg)
        {
            errorMsg = string.Empty;

            SqlConnection con = new SqlConnection(conn);

            SqlCommand cmd = new SqlCommand(sql, con);

            cmd.Connection.Open();

            cmd.Connection.ChangeDatabase(databaseName);

            try
            {
                cmd.ExecuteNonQuery();

                return true;
            }
            catch (Exception ex)
            {
                errorMsg = ex.Message;
            }
            finally
            {
                cmd.Connection.Close();
            }

            return false;
        }

        /// <summary>
        /// Same pattern for MySQL without a database switch; an open failure goes up to the caller,
        /// whose catch fills errorMsg.
        /// </summary>
        private bool ExecuteMySqlCmd(string conn, string createSql, ref string errorMsg)
        {

            errorMsg = string.Empty;

            MySqlConnection con = new MySqlConnection(conn);

            MySqlCommand cmd = new MySqlCommand(createSql, con);

            cmd.Connection.Open();

            try
            {
                cmd.ExecuteNonQuery();

                return true;
            }
            catch (Exception ex)
            {
                errorMsg = ex.Message;
            }
            finally
            {
                cmd.Connection.Close();
            }

            return false;
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a '...' literal, e.g. it's becomes
        /// it''s; null stays null.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value?.Replace("'", "''");
        }
        #endregion
    }

    /// <summary>
    /// 脚本执行进度回调
    /// 回调是执行异步操作，需要回调执行完成的回调完成后继续执行 否则按顺序进行执行
    /// </summary>
    /// <param name="totalCount">执行脚本总数</param>
    /// <param name="currentCount">当前完成数</param>
    /// <param name="callBack">结果回调</param>
    public delegate void ExcuteScriptCallback(int totalCount, int currentCount, Action callBack);

    /// <summary>
    /// Called when ExcuteScript's last pass ends.
    /// </summary>
    public delegate void ExcuteScriptFinishCallback();
}
