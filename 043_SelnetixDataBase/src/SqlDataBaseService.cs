/*
 * Wraps SQL Server access around one stored SqlConnection that is built from server and login
 * settings, and creates query or non-query executers bound to this service. Transactions each get
 * their own opened copy of that connection, and the Excute methods run commands on a transaction's
 * connection. They report through a callback that receives either a result or the caught
 * exception. Database creation is a separate static path: it walks a script folder tree and runs
 * each .sql file batch by batch, splitting on GO lines. Open(server, ...) must succeed before
 * BeginTransaction or CopyConnection can produce anything, since both depend on the stored
 * connection string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.Common;
using System.Data;
using System.Data.SqlClient;
using System.Data.Sql;
using Selnetix.Comm;
using System.IO;
using System.Text.RegularExpressions;

namespace Selnetix.DataBase
{
    public class SqlDataBaseService : BaseDataBaseService
    {
        /// <summary>
        /// Set by Open(server, ...) and read by State, Connection and CopyConnection; it is null
        /// before the first Open and after a failed rebuild.
        /// </summary>
        private SqlConnection m_sqlConnection = null;
        /// <summary>
        /// Executer most recently created by NewDBCommandExecuterCore; IsOpened checks this
        /// executer's connection, not m_sqlConnection.
        /// </summary>
        private BaseCmdExecuterService dbCommandExecuter;
        private static SqlDataBaseService m_Single = null;
        /// <summary>
        /// Shared instance, created on the first read of Single; NewInstance gives separate
        /// instances, each with its own stored connection.
        /// </summary>
        public static SqlDataBaseService Single
        {
            get
            {
                if (m_Single == null)
                {
                    m_Single = new SqlDataBaseService();
                }
                return m_Single;
            }
        }
        /// <summary>
        /// 创建新的服务实例
        /// </summary>
        /// <returns></returns>
        public static SqlDataBaseService NewInstance()
        {
            return new SqlDataBaseService();
        }

        //获取sqlConnection
        public SqlConnection Connection
        {
            get
            {
                return m_sqlConnection;
            }
        }

        #region 数据库状态属性相关
        //判断数据库是否打开
        public override bool IsOpened
        {
            get
            {
                // Stays false while no executer has been created or while its connection is null.
                Boolean bIsOpened = false;
                if (dbCommandExecuter != null)
                {
                    if (dbCommandExecuter.Connection != null)
                    {
                        bIsOpened = dbCommandExecuter.Connection.State == ConnectionState.Open;
                    }
                }
                return bIsOpened;
            }
        }

        //获取数据库链接状态
        public override ConnectionState State
        {
            get
            {
                // Reports Closed when no connection has been set, so callers never receive a
                // missing state.
                ConnectionState result = ConnectionState.Closed;
                if (m_sqlConnection != null)
                {
                    result = m_sqlConnection.State;
                }
                return result;
            }
        }
        #endregion

        #region 创建数据库
        /// <summary>
        /// 根据脚本路径创建sql server数据库
        /// </summary>
        /// <param name="serverName">服务器名称</param>
        /// <param name="userName">登陆用户名</param>
        /// <param name="password">密码</param>
        /// <param name="path">数据库脚本路径</param>
        /// <param name="errMsg">返回错误信息</param>
        /// <returns>0:成功 else 失败</returns>
        public static Int32 CreateDatabase(string serverName, string userName, string password, string path, out string errMsg, string scriptDir = "")
        {
            errMsg = null;
            SqlConnection conn = null;
            int nRet = -1;
            try
            {
                // With an empty user name the login uses Windows credentials; a null user name is
                // not equal to an empty string, so it takes the user id/password branch.
                string connString = string.Format(@"data source={0}", serverName);
                if (userName != @"")
                {
                    connString += string.Format(@";user id={0};password={1}", userName, password);
                }
                else
                {
                    connString += @";Trusted_Connection=true";
                }
                if (string.IsNullOrEmpty(scriptDir))
                {
                    scriptDir = "Script";
                }
                // With path C:\app and no scriptDir, scripts are read from C:\app\Script\DabaBase,
                // then C:\app\Script\DataTable, then C:\app\Script\OTher, in that order.
                scriptDir = Path.Combine(path, scriptDir);
                string createDataBase = Path.Combine(scriptDir, "DabaBase");
                string createTableOther = Path.Combine(scriptDir, "DataTable");
                string createView = Path.Combine(scriptDir, "OTher");
                // Only DabaBase and DataTable are checked here; a missing OTher folder makes the
                // last ExecuteCreateSql call return -1 instead of 0.
                if (Directory.Exists(createDataBase) && Directory.Exists(createTableOther))
                {
                    conn = new SqlConnection(connString);
                    conn.Open();
                    // The database folder runs without a transaction, because SQL Server does not
                    // allow CREATE DATABASE inside a user transaction; its batches stay applied
                    // even if a later step fails.
                    int nRetInfo = ExecuteCreateSql(conn, new DirectoryInfo(createDataBase), false, out errMsg);
                    nRet = nRetInfo;
                    // 创建数据是表、视图
                    //2146232060 不能得到该服务器操作的锁
                    if (nRetInfo == 0 || nRet == -2146232060)
                    {
                        // Tables run only after the database step, and the OTher folder only if
                        // the tables step returned 0, so nRet ends as the first non-zero code or
                        // 0.
                        if ((nRet = ExecuteCreateSql(conn, new DirectoryInfo(createTableOther), true, out errMsg)) == 0)
                        {
                            nRet = ExecuteCreateSql(conn, new DirectoryInfo(createView), true, out errMsg);
                        }
                    }
                }
                else
                {
                    errMsg = @"数据库脚本不存在";
                }
            }
            catch (SqlException ex)
            {
                errMsg = ex.Message;
                // ErrorCode is the exception's HRESULT-style code, so SQL failures come back as
                // negative numbers while 0 still means success.
                nRet = ex.ErrorCode;
            }
            catch (Exception ex)
            {
                // Other exceptions leave nRet at its last value, which is -1 if no step had run.
                errMsg = ex.Message;
            }
            finally
            {
                // The connection is closed on both the success and the failure path.
                if (conn != null && conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
            }
            return nRet;
        }

        /// <summary>
        /// 根据sql脚本文件夹创建数据库
        /// </summary>
        /// <param name="sqlConnection"></param>
        /// <param name="directoryInfo"></param>
        /// <param name="useTransaction"></param>
        /// <param name="errMsg"></param>
        /// <returns>0:成功 else 失败</returns>
        private static Int32 ExecuteCreateSql(SqlConnection sqlConnection, DirectoryInfo directoryInfo, bool useTransaction, out string errMsg)
        {
            string sCommandSql;
            FileStream fs;
            FileInfo[] fileInfoArray;
            bool retValue = false;

            // Returns 0 when every file in this folder and its subfolders ran, and -1 when the
            // connection or folder is missing or a non-SQL exception occurs. A SqlException gives
            // its code, and the first failing subfolder's code is passed straight up.
            int nRet = -1;
            errMsg = @"";
            SqlTransaction dbTransaction = null;
            if (sqlConnection != null && directoryInfo != null && directoryInfo.Exists)
            {
                SqlCommand dbCommand = null;
                try
                {
                    // An already open connection is reused as it is, which lets CreateDatabase
                    // share one connection across all folders.
                    if (sqlConnection.State != ConnectionState.Open)
                    {
                        sqlConnection.Open();
                    }
                    dbCommand = new SqlCommand();
                    dbCommand.Connection = sqlConnection;
                    // Each folder gets its own transaction, so a failure rolls back only the
                    // statements from this folder's files.
                    if (useTransaction)
                    {
                        dbTransaction = sqlConnection.BeginTransaction();
                        dbCommand.Transaction = dbTransaction;
                    }

                    retValue = true;

                    //执行数据库脚本
                    fileInfoArray = directoryInfo.GetFiles(@"*.sql");
                    foreach (FileInfo sqlFile in fileInfoArray)
                    {
                        using (fs = sqlFile.Open(FileMode.Open, FileAccess.Read, FileShare.Read))
                        {
                            byte[] bytes = new byte[fs.Length];
                            fs.Read(bytes, 0, bytes.Length);
                            // Bytes are decoded with Encoding.Default, which depends on the
                            // runtime and system settings, so the script files must match that
                            // encoding.
                            sCommandSql = Encoding.Default.GetString(bytes);
                            //增补对 GO 的判断支持 忽略大小写
                            foreach (string sBatch in Regex.Split(sCommandSql, @"^\s*go\s*$", RegexOptions.IgnoreCase | RegexOptions.Multiline))
                            {
                                // Blank pieces, such as the text after a trailing GO, are skipped
                                // because an empty CommandText cannot be executed.
                                if (sBatch.Trim().Length > 0)
                                {
                                    dbCommand.CommandText = sBatch;
                                    dbCommand.ExecuteNonQuery();
                                }
                            }
                        }

                    }
                    //提交事务
                    if (useTransaction)
                    {
                        // This commit happens before the subfolders run in their own transactions. A failing
                        // subfolder therefore does not roll back the files already run here.
                        dbTransaction.Commit();
                        // Clearing the reference keeps the catch blocks from rolling back a
                        // transaction that has already been committed.
                        dbTransaction = null;
                    }

                    //执行该文件夹下子文件夹
                    DirectoryInfo[] driectoryInfoArray = directoryInfo.GetDirectories();
                    foreach (DirectoryInfo driectory in driectoryInfoArray)
                    {
                        // Subfolders reuse the same connection and transaction mode, and the loop
                        // stops at the first non-zero result.
                        if ((nRet = ExecuteCreateSql(sqlConnection, driectory, useTransaction, out errMsg)) != 0)
                        {
                            retValue = false;
                            break;//跳出
                        }
                    }
                    //执行结果
                    if (retValue)
                    {
                        // Reached only when no subfolder failed; a folder with no .sql files and
                        // no subfolders also returns 0.
                        nRet = 0;
                    }

                }
                catch (SqlException sqlEx)
                {
                    // In non-transaction mode nothing is undone here, so batches already executed
                    // remain in the database.
                    if (dbTransaction != null)
                    {
                        dbTransaction.Rollback();
                    }
                    errMsg = sqlEx.Message;
                    nRet = sqlEx.ErrorCode;
                }
                catch (Exception ex)
                {
                    if (dbTransaction != null)
                    {
                        dbTransaction.Rollback();
                    }
                    errMsg = ex.Message;
                }
            }
            return nRet;
        }
        #endregion

        #region 创建数据库操作对象

        /// <summary>
        /// 根据链接创建数据库操作对象
        /// </summary>
        /// <param name="isQueryDBCommandExecuter"></param>
        /// <returns></returns>
        internal override BaseCmdExecuterService NewDBCommandExecuterCore(bool isQueryDBCommandExecuter = true)
        {
            // True, the default, gives the query executer and false gives the non-query one; both
            // receive this service as their owner.
            if (isQueryDBCommandExecuter)
            {
                dbCommandExecuter = new SqlQueryService(this);
            }
            else
            {
                dbCommandExecuter = new SqlNonQueryService(this);
            }
            return dbCommandExecuter;
        }

        /// <summary>
        /// 拷贝链接
        /// </summary>
        /// <returns></returns>
        internal override DbConnection CopyConnection()
        {
            // Returns a new, unopened connection with the same connection string, or null when no
            // connection is set or its string is empty; the caller opens and closes it.
            SqlConnection copyDBConnection = null;
            if (m_sqlConnection != null && !String.IsNullOrEmpty(m_sqlConnection.ConnectionString))
            {
                copyDBConnection = new SqlConnection();
                copyDBConnection.ConnectionString = m_sqlConnection.ConnectionString;
            }
            return copyDBConnection;
        }
        #endregion

        #region 打开数据库相关
        /// <summary>
        /// 打开数据库
        /// </summary>
        /// <param name="server">服务器名称</param>
        /// <param name="dataBaseName">数据库名字</param>
        /// <param name="userName">用户名称</param>
        /// <param name="password">密码</param>
        /// <param name="shouldUseUserName">是否用户验证</param>
        /// <returns>打开是否成功</returns>
        public override bool Open(String server, String dataBaseName, String userName, String password, bool shouldUseUserName)
        {
            // True is returned without rebuilding when the existing connection is not closed and
            // already uses the same connection string.
            bool bIsSuccess = true;
            String strConn;
            if (!shouldUseUserName)
            {
                // Integrated security keeps the default pooling setting, while the SQL login form
                // turns pooling off.
                strConn = String.Format(@"data source={0};initial catalog={1};Integrated Security=SSPI"
                    , server, dataBaseName);
            }
            else
            {
                strConn = String.Format(@"data source={0};initial catalog={1};user id={2};password={3};pooling=false"
                    , server, dataBaseName, userName, password);
            }

            // This method builds the connection object without opening it, so its State is Closed
            // afterwards. A repeat call with the same arguments therefore rebuilds the object and
            // raises OnConnectionChanged again.
            if (m_sqlConnection == null || m_sqlConnection.State == ConnectionState.Closed
                || m_sqlConnection.ConnectionString != strConn)
            {
                bIsSuccess = false;
                try
                {
                    // The old connection is closed before it is replaced, so it is not left open.
                    Close();
                    m_sqlConnection = new SqlConnection();
                    m_sqlConnection.ConnectionString = strConn;
                    bIsSuccess = true;
                    // Listeners are notified only after the new connection string is in place.
                    OnConnectionChanged(m_sqlConnection);
                }
                catch (Exception ex)
                {
                    // A malformed connection string makes the ConnectionString assignment throw;
                    // the connection is then cleared and false is returned.
                    m_sqlConnection = null;
                    Log.WriteLog(String.Format("连接数据库失败 服务器：{0} 库：{1} 失败原因：{2}", server, dataBaseName, ex.Message), LogLevel.Error);
                }
            }
            return bIsSuccess;


        }
        /// <summary>
        /// 打开数据库链接
        /// </summary>
        /// <returns>是否成功</returns>
        public override bool Open()
        {
            // Returns true when IsOpened is already true, or when a connection object exists in
            // the Closed or Broken state; with no connection object it returns false.
            bool bIsSuccess = true;
            if (!IsOpened)
            {
                bIsSuccess = false;
                if (m_sqlConnection != null
                    && (m_sqlConnection.State == ConnectionState.Closed || m_sqlConnection.State == ConnectionState.Broken))
                {
                    try
                    {
                        bIsSuccess = true;
                    }
                    catch (Exception ex)
                    {
                        m_sqlConnection = null;
                        Log.WriteLog(String.Format("打开数据库连接失败, 原因: {0}", ex.Message), LogLevel.Error);
                    }
                }
            }
            return bIsSuccess;
        }
        #endregion

        #region 关闭数据库相关
        //关闭数据库
        public override bool Close()
        {
            // Returns true when there is no connection or it is already closed; a failure while
            // closing is logged and returns false.
            Boolean bIsSuccess = true;
            try
            {
                if (m_sqlConnection != null && m_sqlConnection.State != ConnectionState.Closed)
                {
                    m_sqlConnection.Close();
                }
            }
            catch (Exception ex)
            {
                bIsSuccess = false;
                Log.WriteLog(String.Format("关闭数据库失败, 原因: {0}", ex.Message), LogLevel.Error);
            }
            return bIsSuccess;

        }
        #endregion

        #region 获取数据库信息相关
        public override DataTable GetDataSources()
        {
            // Lists the SQL Server instances found on the local network, one row per instance; the
            // result does not depend on this service's connection.
            SqlDataSourceEnumerator enumerator = SqlDataSourceEnumerator.Instance;
            return enumerator.GetDataSources();
        }
        #endregion

        #region 数据库事务相关
        //打开数据库事务
        public override DbTransaction BeginTransaction(IsolationLevel isolationLevel)
        {
            // Returns null, after logging, when no connection is set, when TestDataBaseAvailable
            // or opening the copy throws, or when no copy can be made.
            SqlTransaction sqlTransaction = null;
            if (Connection != null)
            {
                try
                {
                    TestDataBaseAvailable();
                    // Each transaction runs on its own opened copy of the connection, leaving
                    // m_sqlConnection untouched. This method does not close the copy, which stays
                    // reachable through the transaction's Connection.
                    SqlConnection sqlNewConnection = CopyConnection() as SqlConnection;
                    if (sqlNewConnection != null)
                    {
                        sqlNewConnection.Open();

                        // Unspecified leaves the isolation level to the provider default.
                        if (isolationLevel == IsolationLevel.Unspecified)
                        {
                            sqlTransaction = sqlNewConnection.BeginTransaction();
                        }
                        else
                        {
                            sqlTransaction = sqlNewConnection.BeginTransaction(isolationLevel);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.WriteLog(String.Format("开启sql数据库事失败, 原因: {0}", ex.Message), LogLevel.Error);
                }
            }
            return sqlTransaction;
        }

        #endregion

        #region 执行sql相关
        //执行SQL 返回查询数据
        public override void ExcuteSqlQuery(string commandText, DbTransaction dbTransaction, DbParameter[] dbParameterArray, Action<DataTable, Exception> executeResult, bool executeFirst = false)
        {

            // Results go to executeResult rather than a return value: a table on success, or null
            // together with the exception on failure.
            SqlCommand sqlCommand = null;

            SqlTransaction sqlTransaction;
            // Commands with no text, or with a transaction that is not a SqlTransaction, are
            // rejected before anything runs, and an ArgumentException is handed to the callback.
            if(!String.IsNullOrEmpty(commandText) && (sqlTransaction = dbTransaction as SqlTransaction) != null)
            {
                try
                {
                    sqlCommand = new SqlCommand();
                    sqlCommand.CommandText = commandText;
                    sqlCommand.Connection = sqlTransaction.Connection;
                    sqlCommand.Transaction = sqlTransaction;
                    if (dbParameterArray != null)
                    {
                        // A SqlParameter can belong to only one parameter collection, so passing
                        // the same array to a second command throws.
                        sqlCommand.Parameters.AddRange(dbParameterArray);
                    }
                    SqlDataAdapter sqlDataAdapter;
                    DataTable dataTable = new DataTable();
                    dataTable.TableName = @"dataTable1";
                    sqlDataAdapter = new SqlDataAdapter();
                    sqlDataAdapter.SelectCommand = sqlCommand;
                    // The result table is always named dataTable1; Fill runs on the transaction's
                    // already open connection.
                    sqlDataAdapter.Fill(dataTable);

                    sqlDataAdapter.Dispose();

                    if (executeResult != null)
                    {
                        // If the callback throws here, the catch below calls it a second time with
                        // that exception.
                        executeResult(dataTable, null);
                    }
                }
                catch (Exception ex)
                {
                    if (executeResult != null)
                    {
                        executeResult(null, ex);
                    }
                    // The failing statement is logged with its text only, not with its parameter
                    // values.
                    if (sqlCommand != null && !string.IsNullOrEmpty(sqlCommand.CommandText) && ex != null)
                    {
                        Log.WriteLog(String.Format("执行Sql异常, 语句: {0}, 原因: {1}", sqlCommand.CommandText, ex.Message), LogLevel.Error);
                    }
                }

            }
            else
            {
                if (executeResult != null)
                {
                    executeResult(null, new ArgumentException("Sql命令为空或事务类型非SqlServer"));
                }
            }

        }
        //执行SQL 返回执行状态
        public override void ExcuteSqlNonQuery(string commandText, DbTransaction dbTransaction, DbParameter[] dbParameterArray, Action<int, Exception> executeResult, bool executeFirst = false)
        {
            SqlCommand sqlCommand = null;

            SqlTransaction sqlTransaction;
            if (!String.IsNullOrEmpty(commandText) && (sqlTransaction = dbTransaction as SqlTransaction) != null)
            {
                try
                {
                    sqlCommand = new SqlCommand();
                    sqlCommand.CommandText = commandText;
                    sqlCommand.Connection = sqlTransaction.Connection;
                    sqlCommand.Transaction = sqlTransaction;
                    if (dbParameterArray != null)
                    {
                        sqlCommand.Parameters.AddRange(dbParameterArray);
                    }
                    
                    // The callback receives the affected row count, or 0 together with the
                    // exception on failure, so callers should check the exception rather than the
                    // count.
                    int executeResultInt = sqlCommand.ExecuteNonQuery();

                    if (executeResult != null)
                    {
                        executeResult(executeResultInt, null);
                    }
                }
                catch (Exception ex)
                {
                    if (executeResult != null)
                    {
                        executeResult(0, ex);
                    }
                    if (sqlCommand != null && !string.IsNullOrEmpty(sqlCommand.CommandText) && ex != null)
                    {
                        Log.WriteLog(String.Format("执行Sql异常, 语句: {0}, 原因: {1}", sqlCommand.CommandText, ex.Message), LogLevel.Error);
                    }
                }

            }
            else
            {
                if (executeResult != null)
                {
                    executeResult(0, new ArgumentException("Sql命令为空或事务类型非SqlServer"));
                }
            }
        }
        //执行SQL 返回数据
        public override void ExcuteReader(string commandText, DbTransaction dbTransaction, DbParameter[] dbParameterArray, Action<DbDataReader, Exception> executeResult, bool executeFirst = false)
        {
            SqlCommand sqlCommand = null;

            SqlTransaction sqlTransaction;
            if (!String.IsNullOrEmpty(commandText) && (sqlTransaction = dbTransaction as SqlTransaction) != null)
            {
                try
                {
                    sqlCommand = new SqlCommand();
                    sqlCommand.CommandText = commandText;
                    sqlCommand.Connection = sqlTransaction.Connection;
                    sqlCommand.Transaction = sqlTransaction;
                    if (dbParameterArray != null)
                    {
                        sqlCommand.Parameters.AddRange(dbParameterArray);
                    }
                    // The reader is handed over open and is not closed here; the callback must
                    // close it before another command runs on the same connection without MARS.
                    DbDataReader executeResultReader = sqlCommand.ExecuteReader();

                    if (executeResult != null)
                    {
                        executeResult(executeResultReader, null);
                    }
                }
                catch (Exception ex)
                {
                    if (executeResult != null)
                    {
                        executeResult(null, ex);
                    }
                    if (sqlCommand != null && !string.IsNullOrEmpty(sqlCommand.CommandText) && ex != null)
                    {
                        Log.WriteLog(String.Format("执行Sql异常, 语句: {0}, 原因: {1}", sqlCommand.CommandText, ex.Message), LogLevel.Error);
                    }
                }

            }
            else
            {
                if (executeResult != null)
                {
                    executeResult(null, new ArgumentException("Sql命令为空或事务类型非SqlServer"));
                }
            }
        }
        //执行SQL 返回值
        public override void ExcuteScalar(string commandText, DbTransaction dbTransaction, DbParameter[] dbParameterArray, Action<Object, Exception> executeResult, bool executeFirst = false)
        {
            SqlCommand sqlCommand = null;

            SqlTransaction sqlTransaction;
            if (!String.IsNullOrEmpty(commandText) && (sqlTransaction = dbTransaction as SqlTransaction) != null)
            {
                try
                {
                    sqlCommand = new SqlCommand();
                    sqlCommand.CommandText = commandText;
                    sqlCommand.Connection = sqlTransaction.Connection;
                    sqlCommand.Transaction = sqlTransaction;

                    if (dbParameterArray != null)
                    {
                        sqlCommand.Parameters.AddRange(dbParameterArray);
                    }
                    // ExecuteScalar returns the first column of the first row, null for an empty
                    // result and DBNull.Value for a SQL NULL.
                    Object executeResultObj = sqlCommand.ExecuteScalar();

                    if (executeResult != null)
                    {
                        executeResult(executeResultObj, null);
                    }
                }
                catch (Exception ex)
                {
                    if (executeResult != null)
                    {
                        executeResult(null, ex);
                    }
                    if (sqlCommand != null && !string.IsNullOrEmpty(sqlCommand.CommandText) && ex != null)
                    {
                        Log.WriteLog(String.Format("执行Sql异常, 语句: {0}, 原因: {1}", sqlCommand.CommandText, ex.Message), LogLevel.Error);
                    }
                }

            }
            else
            {
                if (executeResult != null)
                {
                    executeResult(null, new ArgumentException("Sql命令为空或事务类型非SqlServer"));
                }
            }
        }

        public override DbParameter[] GetDbDbParameterArrayFrom(List<ParamsInfo> dbPDescriptorList)
        {
            SqlParameter[] results = null;

            int nCount;

            // A null or empty list returns null rather than an empty array, which the Excute
            // methods accept because they skip a null parameter array.
            if (dbPDescriptorList != null && (nCount = dbPDescriptorList.Count) > 0)
            {
                results = new SqlParameter[nCount];

                for (int n = 0; n < nCount; n++)
                {
                    ParamsInfo dbPDescriptor = dbPDescriptorList[n];
                    SqlParameter dbP = new SqlParameter(dbPDescriptor.Name, dbPDescriptor.Value);
                    // Type -1 lets SqlParameter infer the type from Value; any other number is
                    // cast to SqlDbType, so Type 8 gives SqlDbType.Int.
                    if (dbPDescriptor.Type != -1)
                    {
                        dbP.SqlDbType = (SqlDbType)(dbPDescriptor.Type);
                    }
                    // The output keeps the order of the input list.
                    results[n] = dbP;
                }
            }

            return results;
        }

        #endregion

    }
}
