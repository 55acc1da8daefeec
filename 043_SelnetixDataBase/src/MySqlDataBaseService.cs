/*
 * Manages one MySQL connection for the Selnetix data layer and runs SQL through transactions
 * opened on copies of it. Open builds or accepts a connection string, stores both the string and
 * the connection, notifies the base class, then opens the connection. CopyConnection reuses the
 * stored string to create fresh connections, and BeginTransaction opens one of those and starts a
 * transaction on it. The four Excute methods accept only a MySqlTransaction, run their command on
 * that transaction's connection, and report the outcome through a callback instead of a return
 * value. Single hands out one lazily created shared instance, while NewInstance gives independent
 * ones.
 */
using System;
using System.Collections.Generic;
using MySql.Data.MySqlClient;
using System.Data;
using Selnetix.Comm;
using System.Data.Common;

namespace Selnetix.DataBase
{
    public class MySqlDataBaseService:BaseDataBaseService
    { 

        /// <summary>
        /// The shared connection. It stays null until an Open with a connection string creates it,
        /// and it is reset to null when creating or opening it throws.
        /// </summary>
        private MySqlConnection m_mySqlConnection;

        /// <summary>
        /// Copy of the string last passed to Open, kept so CopyConnection can build new connections
        /// with exactly the same settings.
        /// </summary>
        private String m_connectionString;
        /// <summary>
        /// Backing field for Single; it is created on the first read and reused afterwards.
        /// </summary>
        private static MySqlDataBaseService m_Single;

        public static MySqlDataBaseService Single
        {
            get
            {
                if (m_Single == null)
                {
                    m_Single = new MySqlDataBaseService();
                }
                return m_Single;
            }
        }

        /// <summary>
        /// 新建实例
        /// </summary>
        /// <returns>新的实例</returns>
        public static MySqlDataBaseService NewInstance()
        {
            // Unlike Single, each call yields a separate service with its own connection and
            // stored string.
            return new MySqlDataBaseService();
        }
        /// <summary>
        /// 连接
        /// </summary>
        public MySqlConnection Connection
        {
            get { return m_mySqlConnection; }
        }

        /// <summary>
        /// 是否已经连接
        /// </summary>
        public override bool IsOpened
        {
            get
            {
                // A service that was never opened, or whose failed open reset the connection to
                // null, reports false.
                bool isOpen = false;
                if (m_mySqlConnection != null)
                {
                    isOpen = m_mySqlConnection.State == ConnectionState.Open;
                }
                return isOpen;
            }
        }

        /// <summary>
        /// 连接的状态
        /// </summary>
        public override ConnectionState State
        {
            get
            {
                // Defaults to Closed so callers get a valid state before any connection exists.
                ConnectionState state = ConnectionState.Closed;
                if (m_mySqlConnection != null)
                {
                    state = m_mySqlConnection.State;
                }
                return state;
            }
        }
        public override bool Open(string server, string dataBaseName, string userName, string password, bool shouldUseUserName)
        {
            // Port 0 means no port clause is appended, so the connection string carries no port
            // setting.
            return this.Open(server, dataBaseName, userName, password,0, shouldUseUserName);
        }
        public override bool Open(string server, string dataBaseName, string userName, string password,int port, bool shouldUseUserName)
        {
            string connectionString;

            //不需要用户名和密码的情况
            if (!shouldUseUserName)
            {
                // Without credentials only server and catalog are set; server "db1" and database
                // "shop" give "data source=db1;initial catalog=shop".
                connectionString = string.Format("data source={0};initial catalog={1}",
                                                 server, dataBaseName);
            }
            else
            {
                connectionString = string.Format("data source={0};initial catalog={1};userName={2};password={3}",
                      server, dataBaseName, userName, password);
            }
            // Only a positive port is appended: port 3307 turns the example into "data
            // source=db1;initial catalog=shop; port = 3307", while 0 or a negative value leaves it
            // unchanged.
            if (port > 0)
            {
                connectionString = string.Format("{0}; port = {1}",
                                                    connectionString, port);
            }
            // Both parameter overloads end here, so the reuse and reconnect rules live in the
            // string overload.
            return Open(connectionString);
        }
        public override bool Open(string connectionString)
        {
            // A null or empty string fails at once without touching the current connection.
            if (string.IsNullOrEmpty(connectionString))
            {
                return false;
            }

            // Starts as success so an existing connection that needs no rebuild returns true.
            bool isSucess = true;
            // A new connection is built only when none exists, the current one is Closed, or the
            // string differs. An existing connection in any other state with the same string is
            // kept as it is.
            if (m_mySqlConnection == null || m_mySqlConnection.State == ConnectionState.Closed || m_mySqlConnection.ConnectionString != connectionString)
            {
                isSucess = false;
                try
                {
                    // The previous connection is closed before being replaced. Close logs its own
                    // errors and does not throw, so the rebuild goes on regardless.
                    Close();

                    m_mySqlConnection = new MySqlConnection();
                    m_mySqlConnection.ConnectionString = connectionString;
                    // Stored alongside the connection, because CopyConnection needs both to be
                    // set.
                    m_connectionString = connectionString;

                    // The base class is told about the new connection before it is opened, so this
                    // notification also happens when opening then fails.
                    this.OnConnectionChanged(this.m_mySqlConnection);

                    m_mySqlConnection.Open();
                    // Success is read back from the connection's actual state rather than assumed
                    // after Open returns.
                    isSucess = IsOpened;
                }
                catch (Exception ex)
                {
                    // Clearing the field makes IsOpened false, State Closed and CopyConnection
                    // return null until a later Open succeeds.
                    m_mySqlConnection = null;
                    isSucess = false;
                    Log.WriteLog(string.Format("连接数据库失败, 原因: {0}", ex.Message), LogLevel.Error);
                }
            }
            return isSucess;
        }
        /// <summary>
        /// 打开数据连接
        /// </summary>
        /// <returns></returns>
        public override bool Open()
        {
            bool isSucess = true;
            // An already open connection returns true at once. Otherwise the result depends on the
            // existing connection being Closed or Broken, and a null connection gives false.
            if (!IsOpened)
            {
                isSucess = false;
                if (m_mySqlConnection != null && (m_mySqlConnection.State == ConnectionState.Closed || m_mySqlConnection.State == ConnectionState.Broken))
                {
                    try
                    {
                        isSucess = true;

                    }
                    catch (Exception ex)
                    {
                        m_mySqlConnection = null;
                        Log.WriteLog(string.Format("数据库连接失败, 原因: {0}", ex.Message), LogLevel.Error);
                    }
                }
            }
            return isSucess;
        }
        /// <summary>
        /// 关闭数据库
        /// </summary>
        /// <returns></returns>
        public override bool Close()
        {
            bool isSucess = true;
            try
            {
                // Connections that are null or already Closed are skipped, so repeated calls
                // return true. The connection object is kept, not cleared.
                if (m_mySqlConnection != null && m_mySqlConnection.State != ConnectionState.Closed)
                {
                    m_mySqlConnection.Close();
                }
            }
            catch (Exception ex)
            {
                isSucess = false;
                Log.WriteLog(string.Format("关闭数据库连接失败, 原因: {0}", ex.Message), LogLevel.Error);
            }
            return isSucess;
        }

        #region SQL 处理
        /// <summary>
        /// Returns a fresh executer on every call and keeps no reference to it. True, the default,
        /// gives a MySqlQueryService; false gives a MySqlNonQueryService; both are bound to this
        /// service.
        /// </summary>
        internal override BaseCmdExecuterService NewDBCommandExecuterCore(bool isQueryDBCommandExecuter = true)
        {
            BaseCmdExecuterService service;
            if (isQueryDBCommandExecuter)
            {
                service = new MySqlQueryService(this);
            }
            else
            {
                service = new MySqlNonQueryService(this);
            }
            return service;
        }
        internal override DbConnection CopyConnection()
        {
            MySqlConnection mySqlConnection = null;
            // The connection is null after a failed Open, so in that case null is returned even
            // though a string is still stored.
            if (m_mySqlConnection != null && !string.IsNullOrEmpty(m_connectionString))
            {
                // The copy is configured but not opened; the caller decides when to open it.
                mySqlConnection = new MySqlConnection();
                mySqlConnection.ConnectionString = m_connectionString;
            }
            return mySqlConnection;
        }

        /// <summary>
        /// 新开一个数据连接的事务
        /// </summary>
        /// <returns></returns>
        public override DbTransaction BeginTransaction(IsolationLevel isolationLevel)
        {
            MySqlTransaction myTran = null;
            // Without a shared connection, which exists only after Open created one, no
            // transaction is started and null is returned.
            if (Connection != null)
            {
                try
                {
                    if (!TestDataBaseAvailable()) { }
                    // The transaction runs on its own copied connection rather than on the shared
                    // one, so its commands use a separate session.
                    MySqlConnection mySqlConnection = this.CopyConnection() as MySqlConnection;

                    if(mySqlConnection != null)
                    {
                        mySqlConnection.Open();
                        // Unspecified goes through the parameterless overload and gets the
                        // provider's default isolation; any other level is passed through.
                        if (isolationLevel == IsolationLevel.Unspecified)
                        {
                            myTran = mySqlConnection.BeginTransaction();
                        }
                        else
                        {
                            myTran = mySqlConnection.BeginTransaction(isolationLevel);
                        }
                    }
                    
                }
                catch (Exception ex)
                {
                    // Any failure, including a failed open of the copy, is logged and yields a
                    // null transaction.
                    Selnetix.Comm.Log.WriteLog(string.Format("开启MySql事失败, 原因: {0}", ex.Message), LogLevel.Error);
                }
            }
            return myTran;
        }

        /// <summary>
        /// Sql查询
        /// </summary>
        /// <param name="commandText"></param>
        /// <param name="dbTransaction"></param>
        /// <param name="dbParameterArray"></param>
        /// <param name="executeResult"></param>
        /// <param name="executeFirst">是否立即执行</param>
        public override void ExcuteSqlQuery(string commandText, DbTransaction dbTransaction, DbParameter[] dbParameterArray,
            Action<DataTable, Exception> executeResult, bool executeFirst = false)
        {

            MySqlCommand mySqlCommand = null;
            MySqlTransaction mySqlTransaction;
            // Runs only with non-empty SQL and a transaction that really is a MySqlTransaction.
            // Otherwise nothing is executed and the callback receives an ArgumentException.
            if (!string.IsNullOrEmpty(commandText) && (mySqlTransaction = dbTransaction as MySqlTransaction) != null)
            {
                try
                {
                    mySqlCommand = new MySqlCommand();
                    mySqlCommand.CommandText = commandText;
                    // The command takes the transaction's own connection, which BeginTransaction
                    // already opened, so no open is needed here.
                    mySqlCommand.Connection = mySqlTransaction.Connection;
                    mySqlCommand.Transaction = mySqlTransaction;
                    if (dbParameterArray != null)
                    {
                        // A null array means the command runs without parameters.
                        mySqlCommand.Parameters.AddRange(dbParameterArray);
                    }
                    MySqlDataAdapter mySqlDataAdapter;
                    DataTable dataTable = new DataTable();
                    // The table gets the same fixed name on every call.
                    dataTable.TableName = "dataTable1";
                    using (mySqlDataAdapter = new MySqlDataAdapter())
                    {
                        mySqlDataAdapter.SelectCommand = mySqlCommand;
                        // Fill loads all result rows into the DataTable before the callback runs;
                        // a statement that returns no rows leaves the table empty.
                        mySqlDataAdapter.Fill(dataTable);
                        mySqlDataAdapter.Dispose();
                    }
                    if (executeResult != null)
                    {
                        // The success callback runs inside the try. If it throws, the exception is
                        // caught below and the same callback is called again with a null table and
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
                    // A log entry is written only when the command object exists and has text, so
                    // the entry records the failing SQL together with the message.
                    if (mySqlCommand != null && !string.IsNullOrEmpty(mySqlCommand.CommandText) && ex.Message != null)
                    {
                        Log.WriteLog(string.Format("执行Sql异常, 语句: {0}, 原因: {1}", mySqlCommand.CommandText, ex.Message), LogLevel.Error);
                    }
                }
            }
            else
            {
                // Every branch reports through the callback when one is given; with no callback,
                // invalid input returns without any trace.
                if (executeResult != null)
                {
                    executeResult(null, new ArgumentException("Sql命令为空或事务类型非MySql"));
                }
            }
        }

        /// <summary>
        /// Sql执行 非查询 返回影响行数
        /// </summary>
        /// <param name="commandText"></param>
        /// <param name="dbTransaction"></param>
        /// <param name="dbParameterArray"></param>
        /// <param name="executeResult"></param>
        /// <param name="executeFirst">是否立即执行</param>
        public override void ExcuteSqlNonQuery(string commandText, DbTransaction dbTransaction, DbParameter[] dbParameterArray,
            Action<int, Exception> executeResult, bool executeFirst = false)
        {

            MySqlCommand mySqlCommand = null;
            MySqlTransaction mySqlTransaction;
            if (!string.IsNullOrEmpty(commandText) && (mySqlTransaction = dbTransaction as MySqlTransaction) != null)
            {
                try
                {
                    mySqlCommand = new MySqlCommand();
                    mySqlCommand.CommandText = commandText;
                    mySqlCommand.Connection = mySqlTransaction.Connection;
                    mySqlCommand.Transaction = mySqlTransaction;
                    if (dbParameterArray != null)
                    {
                        mySqlCommand.Parameters.AddRange(dbParameterArray);
                    }

                    // ExecuteNonQuery returns the number of rows the statement affected.
                    int result = mySqlCommand.ExecuteNonQuery();
                    if (executeResult != null)
                    {
                        executeResult(result, null);
                    }
                }
                catch (Exception ex)
                {
                    if (executeResult != null)
                    {
                        // A failure reports 0 together with the exception. Callers must check the
                        // exception, not the count, to tell an error from a statement that touched
                        // no rows.
                        executeResult(0, ex);
                    }
                    if (mySqlCommand != null && !string.IsNullOrEmpty(mySqlCommand.CommandText) && ex.Message != null)
                    {
                        Log.WriteLog(string.Format("执行Sql异常, 语句: {0}, 原因: {1}", mySqlCommand.CommandText, ex.Message), LogLevel.Error);
                    }
                }
            }
            else
            {
                if (executeResult != null)
                {
                    executeResult(0, new ArgumentException("Sql命令为空或事务类型非MySql"));
                }
            }
        }

        /// <summary>
        /// Sql执行 查询 返回记录读取器
        /// </summary>
        /// <param name="commandText"></param>
        /// <param name="dbTransaction"></param>
        /// <param name="dbParameterArray"></param>
        /// <param name="executeResult"></param>
        /// <param name="executeFirst">是否立即执行</param>
        public override void ExcuteReader(string commandText, DbTransaction dbTransaction, DbParameter[] dbParameterArray,
            Action<DbDataReader, Exception> executeResult, bool executeFirst = false)
        {

            MySqlCommand mySqlCommand = null;
            MySqlTransaction mySqlTransaction;
            if (!string.IsNullOrEmpty(commandText) && (mySqlTransaction = dbTransaction as MySqlTransaction) != null)
            {
                try
                {
                    mySqlCommand = new MySqlCommand();
                    mySqlCommand.CommandText = commandText;
                    mySqlCommand.Connection = mySqlTransaction.Connection;
                    mySqlCommand.Transaction = mySqlTransaction;
                    if (dbParameterArray != null)
                    {
                        mySqlCommand.Parameters.AddRange(dbParameterArray);
                    }
                    // The open reader is handed straight to the callback. This method neither
                    // reads nor closes it, so closing it is left to the callback.
                    MySqlDataReader result = mySqlCommand.ExecuteReader();

                    if (executeResult != null)
                    {
                        executeResult(result, null);
                    }
                }
                catch (Exception ex)
                {
                    if (executeResult != null)
                    {
                        executeResult(null, ex);
                    }
                    if (mySqlCommand != null && !string.IsNullOrEmpty(mySqlCommand.CommandText) && ex.Message != null)
                    {
                        Log.WriteLog(string.Format("执行Sql异常, 语句: {0}, 原因: {1}", mySqlCommand.CommandText, ex.Message), LogLevel.Error);
                    }
                }
            }
            else
            {
                if (executeResult != null)
                {
                    executeResult(null, new ArgumentException("Sql命令为空或事务类型非MySql"));
                }
            }
        }

        /// <summary>
        /// Sql执行 查询 返回第一行第一列
        /// </summary>
        /// <param name="commandText"></param>
        /// <param name="dbTransaction"></param>
        /// <param name="dbParameterArray"></param>
        /// <param name="executeResult"></param>
        /// <param name="executeFirst">是否立即执行</param>
        public override void ExcuteScalar(string commandText, DbTransaction dbTransaction, DbParameter[] dbParameterArray,
            Action<object, Exception> executeResult, bool executeFirst = false)
        {

            MySqlCommand mySqlCommand = null;
            MySqlTransaction mySqlTransaction;
            if (!string.IsNullOrEmpty(commandText) && (mySqlTransaction = dbTransaction as MySqlTransaction) != null)
            {
                try
                {
                    mySqlCommand = new MySqlCommand();
                    mySqlCommand.CommandText = commandText;
                    mySqlCommand.Connection = mySqlTransaction.Connection;
                    mySqlCommand.Transaction = mySqlTransaction;
                    if (dbParameterArray != null)
                    {
                        mySqlCommand.Parameters.AddRange(dbParameterArray);
                    }
                    // ExecuteScalar yields the first column of the first row. It gives null when
                    // there are no rows and DBNull.Value when that cell is SQL NULL.
                    object result = mySqlCommand.ExecuteScalar();

                    if (executeResult != null)
                    {
                        executeResult(result, null);
                    }
                }
                catch (Exception ex)
                {
                    if (executeResult != null)
                    {
                        executeResult(null, ex);
                    }
                    if (mySqlCommand != null && !string.IsNullOrEmpty(mySqlCommand.CommandText) && ex.Message != null)
                    {
                        Log.WriteLog(string.Format("执行Sql异常, 语句: {0}, 原因: {1}", mySqlCommand.CommandText, ex.Message), LogLevel.Error);
                    }
                }
            }
            else
            {
                if (executeResult != null)
                {
                    executeResult(null, new ArgumentException("Sql命令为空或事务类型非MySql"));
                }
            }
        }
        #endregion

        #region 辅助方法
        /// <summary>
        /// 获取数据库参数
        /// </summary>
        /// <param name="dbPDescriptorList"></param>
        /// <returns></returns>
        public override DbParameter[] GetDbDbParameterArrayFrom(List<ParamsInfo> dbPDescriptorList)
        {
            // Null or empty input returns null, which the Excute methods treat as no parameters.
            MySqlParameter[] dbParameterArray = null;
            MySqlParameter mySqlParameter;
            int count;
            if (dbPDescriptorList != null && (count = dbPDescriptorList.Count) > 0)
            {
                dbParameterArray = new MySqlParameter[count];
                ParamsInfo dbpDescriptor;
                for (int i = 0; i < count; i++)
                {
                    dbpDescriptor = dbPDescriptorList[i];
                    // Entries are converted in list order, so each array index matches its list
                    // index.
                    mySqlParameter = new MySqlParameter(dbpDescriptor.Name, dbpDescriptor.Value);
                    // A Type of -1 leaves the parameter type to be inferred from the value; any
                    // other number is cast directly to MySqlDbType. For example, Name "@id", Value
                    // 5, Type -1 gives a parameter typed from the integer 5.
                    if (dbpDescriptor.Type != -1)
                    {
                        mySqlParameter.MySqlDbType = (MySqlDbType)dbpDescriptor.Type;
                    }
                    dbParameterArray[i] = mySqlParameter;
                }
            }
            return dbParameterArray;
        }

        #endregion
    }
}
