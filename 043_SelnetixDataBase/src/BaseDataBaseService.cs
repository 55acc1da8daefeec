/*
 * Queues SQL work onto executers that are kept in DBCommandExecuterDic by ID. Callers get results
 * only through callbacks, which run later on the executer's worker thread. The constructor creates
 * one query executer for DataTable results and one non-query executer for row counts, readers and
 * scalars, and the short overloads route to these two. Connection handling, transactions and the
 * transactional overloads are empty or return defaults here; subclasses fill them in and create
 * executers through NewDBCommandExecuterCore. A list of statements is chained so that each one is
 * queued only after the previous one reports success, optionally inside one transaction.
 */
using System;
using System.Collections.Generic;

using System.Data;
using Selnetix.Comm;
using Selnetix.DataBase;
using System.Data.Common;

namespace Selnetix.DataBase
{
    /// <summary>
    /// 数据库基本访问方法类
    /// 原则
    ///         1.不处理异常，异常继续向外抛
    ///         2.只返回查询语句执行结果，其他语句成功与否返回布尔型
    /// </summary>
    public class BaseDataBaseService
    {
        /// <summary>
        /// Default executer IDs. They are -1 until InitDefaultDBCommandExecuter runs, and 0 if no
        /// executer was created. Executer IDs start at 1, so either value finds no entry, and
        /// requests sent to it are dropped without any callback.
        /// </summary>
        private int m_defaultQueryDBCommandExecuteID;
        private int m_defaultNonQueryDBCommandExecuteID;

        /// <summary>
        /// 构造函数
        /// </summary>
        protected BaseDataBaseService()
        {
            ObjectTag = GetHashCode();

            m_defaultQueryDBCommandExecuteID = -1;
            m_defaultNonQueryDBCommandExecuteID = -1;
            DBCommandExecuterDic = new Dictionary<int, BaseCmdExecuterService>();

            // This is a virtual call from the constructor. A subclass override of this method or
            // of NewDBCommandExecuterCore runs before the subclass constructor body, so it can
            // rely only on that subclass's field initializers. With the base factory, both default
            // IDs become 0.
            InitDefaultDBCommandExecuter();
        }

        //event
        public delegate void ConnectionHandler(DbConnection connection);
        internal event ConnectionHandler ConnectionChanged;
        /// <summary>
        /// 连接更改时发生(开启,关闭,断开)
        /// </summary>
        internal void OnConnectionChanged(DbConnection e)
        {
            // Each subscribed executer responds by closing its connection and opening a fresh
            // copy; with no subscribers nothing happens.
            if (ConnectionChanged != null)
            {
                ConnectionChanged(e);
            }
        }

        /// <summary>
        /// Keyed by executer ID and filled only by NewDBCommandExecuter; every routing method looks
        /// executers up here.
        /// </summary>
        internal Dictionary<int, BaseCmdExecuterService> DBCommandExecuterDic { get; private set; }
        public int ObjectTag { get; private set; }

        /// <summary>
        /// 数据库是否是开启状态
        /// </summary>
        public virtual bool IsOpened
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// 当前数据库状态,在非<see cref="System.Data.ConnectionState.Closed"/>状态下不允许执行Open方法
        /// </summary>
        public virtual ConnectionState State
        {
            get
            {
                return ConnectionState.Closed;
            }
        }



        /// <summary>
        /// 打开数据库连接,如果之前有已成功打开的连接资源就释放
        /// </summary>
        public virtual bool Open(string server, string dataBaseName, string userName, string password, bool shouldUseUserName)
        {
            // The base Open and Close overloads do nothing and report false; subclasses supply the
            // real connection handling.
            return false;
        }

        /// <summary>
        /// 打开数据库连接,如果之前有已成功打开的连接资源就释放
        /// </summary>
        public virtual bool Open(string server, string dataBaseName, string userName, string password, int port, bool shouldUseUserName)
        {
            return false;
        }

        /// <summary>
        /// 打开数据库连接,如果之前有已成功打开的连接资源就释放
        /// </summary>
        public virtual bool Open()
        {
            return false;
        }

        /// <summary>
        /// 打开数据库连接,如果之前有已成功打开的连接资源就释放
        /// 打开SQLite数据库
        /// </summary>
        public virtual bool Open(string filePath, string pwd)
        {
            return false;
        }

        /// <summary>
        /// 打开数据库连接,如果之前有已成功打开的连接资源就释放
        /// </summary>
        public virtual bool Open(string connectionString)
        {
            return false;
        }

        /// <summary>
        /// 关闭数据库连接
        /// </summary>
        public virtual bool Close()
        {
            return false;
        }

        #region Singleton Command

        /// <summary>
        /// Source of each executer's private connection. The base returns null, which leaves
        /// executers without a connection.
        /// </summary>
        internal virtual DbConnection CopyConnection()
        {
            return null;
        }

        /// <summary>
        /// 执行SQL内容
        /// </summary>
        public void ExcuteSqlNonQuery(string commandText, Action<int, Exception> executeResult, bool executeFirst = false)
        {
            // The short overloads pass null parameters and route to a default executer; the only
            // difference between them is the parameter array.
            DbParameter[] dbParameterArray = null;
            ExcuteSqlNonQuery(commandText, dbParameterArray, executeResult, executeFirst);
        }

        /// <summary>
        /// 执行SQL内容
        /// </summary>
        public void ExcuteSqlNonQuery(string commandText,DbParameter[] dbParameterArray, Action<int, Exception> executeResult, bool executeFirst = false)
        {
            //默认查询，因为它可以减少对数据链接的争夺和竞争
            ExcuteSqlNonQuery(m_defaultNonQueryDBCommandExecuteID, commandText, dbParameterArray, executeResult, executeFirst);
        }

        /// <param name="executeResult">执行结果指示的是每条命令的影响记录数</param>
        /// <param name="useTransaction">用事务</param>
        public void ExcuteSqlNonQuery(List<String> commandTextList, Action<string, int, Exception> executeResult, Action finalResult, bool useTransaction = true, bool executeFirst = false)
        {
            DbTransaction dbTransaction = null;
            if (useTransaction)
            {
                // BeginTransaction returns null in the base. With a null transaction the
                // statements run through the default non-query executer instead of the
                // transactional overload.
                dbTransaction = BeginTransaction();
            }
            ExcuteSqlNonQuery(commandTextList, dbTransaction, 
                (commandText, effectRecordCount, exception) =>
                {
                    if (executeResult != null)
                    {
                        executeResult(commandText, effectRecordCount, exception);
                    }
                    // The first failure rolls back. The chain also stops at that statement, so the
                    // commit and finalResult below are never reached.
                    if (exception != null)
                    {
                        //出错回滚
                        if (dbTransaction != null)
                        {
                            dbTransaction.Rollback();
                        }
                    }
                }, 
                () =>
                {
                    // Reached only after every statement succeeded. For a null or empty list it is
                    // reached at once, which commits an empty transaction.
                    if (dbTransaction != null)
                    {
                        dbTransaction.Commit();
                    }
                    if (finalResult != null)
                    {
                        finalResult();
                    }
                }, executeFirst);
        }
        /// <summary>
        /// Consumes the caller's list: each call removes the first statement and queues it, and
        /// that statement's callback queues the next only after a success. Example with ["A","B"]:
        /// A is removed and queued. When A reports (A, 3, null), B is removed and queued. When B
        /// reports, the list is empty and finalResult runs. If A reports an exception instead, B
        /// stays in the list and finalResult is never called.
        /// </summary>
        private void ExcuteSqlNonQuery(List<String> commandTextList, DbTransaction dbTransaction, Action<string, int, Exception> executeResult, Action finalResult, bool executeFirst = false)
        {
            if (commandTextList != null && commandTextList.Count > 0)
            {
                var commandText = commandTextList[0];
                commandTextList.RemoveAt(0);
                // Captures this statement's text, so the callback reports the right command after
                // the list has moved on.
                Action<int, Exception> statementResult = (effectRecordCount, exception) =>
                {
                    if (executeResult != null)
                    {
                        executeResult(commandText, effectRecordCount, exception);
                    }

                    if (exception == null)
                    {
                        if (commandTextList.Count > 0)
                        {
                            ExcuteSqlNonQuery(commandTextList, dbTransaction, executeResult, finalResult, executeFirst);
                        }
                        else
                        {
                            if (finalResult != null)
                            {
                                finalResult();
                            }
                        }
                    }
                };
                // Inside a transaction each statement runs on the transaction's connection.
                if (dbTransaction != null)
                {
                    ExcuteSqlNonQuery(commandText, dbTransaction, statementResult, executeFirst);
                }
                else
                {
                    ExcuteSqlNonQuery(commandText, statementResult, executeFirst);
                }
            }
            else
            {
                if (finalResult != null)
                {
                    finalResult();
                }
            }
        }

        /// <summary>
        /// 执行SQL内容
        /// </summary>
        public void ExcuteSqlQuery(string commandText, Action<DataTable,Exception> executeResult, bool executeFirst = false)
        {
            DbParameter[] dbParameterArray = null;
            ExcuteSqlQuery(commandText, dbParameterArray, executeResult, executeFirst);
        }

        /// <summary>
        /// 执行SQL内容
        /// </summary>
        public void ExcuteSqlQuery(string commandText, DbParameter[] dbParameterArray, Action<DataTable,Exception> executeResult, bool executeFirst = false)
        {
            //默认查询，因为它可以减少对数据链接的争夺和竞争
            ExcuteSqlQuery(m_defaultQueryDBCommandExecuteID, commandText, dbParameterArray, executeResult, executeFirst);
        }

        /// <summary>
        /// 执行SQL内容
        /// </summary>
        public void ExcuteSqlNonQuery(int dbCommandExecuterID, string commandText, DbParameter[] dbParameterArray, Action<int, Exception> executeResult, bool executeFirst = false)
        {
            // Queues only when the ID names a non-query executer. An unknown ID, or an ID that
            // names a query executer, drops the request silently, and executeResult is never
            // invoked.
            BaseCmdExecuterService dbService;
            if (DBCommandExecuterDic.TryGetValue(dbCommandExecuterID, out dbService))
            {
                BaseNonQueryCmdExecuterService nonQueryService = dbService as BaseNonQueryCmdExecuterService;
                if (nonQueryService != null)
                {
                    nonQueryService.AddNonQueryDBCommand(commandText, dbParameterArray, executeResult, executeFirst);
                }
            }
        }

        /// <summary>
        /// 执行SQL内容
        /// </summary>
        public void ExcuteReader(string commandText, Action<DbDataReader,Exception> executeResult, bool executeFirst = false)
        {
            DbParameter[] dbParameterArray = null;
            ExcuteReader(commandText, dbParameterArray, executeResult, executeFirst);
        }

        /// <summary>
        /// 执行SQL内容
        /// </summary>
        public void ExcuteReader(string commandText, DbParameter[] dbParameterArray, Action<DbDataReader, Exception> executeResult, bool executeFirst = false)
        {
            //默认查询， 因为它可以减少对数据链接的争夺和竞争
            ExcuteReader(m_defaultNonQueryDBCommandExecuteID,commandText, dbParameterArray, executeResult, executeFirst);
        }

        /// <summary>
        /// Readers, like scalars below, go to a non-query executer. The short overloads use the
        /// default non-query executer, not the query one.
        /// </summary>
        public void ExcuteReader(int dbCommandExecuterID, string commandText, DbParameter[] dbParameterArray, Action<DbDataReader, Exception> executeResult, bool executeFirst = false)
        {
            BaseCmdExecuterService dbService;
            if (DBCommandExecuterDic.TryGetValue(dbCommandExecuterID, out dbService))
            {
                BaseNonQueryCmdExecuterService nonQueryService = dbService as BaseNonQueryCmdExecuterService;
                if (nonQueryService != null)
                {
                    nonQueryService.AddReaderDBCommand(commandText, dbParameterArray, executeResult, executeFirst);
                }
            }
        }

        /// <summary>
        /// 执行SQL内容
        /// </summary>
        public void ExecuteScalar(string commandText, Action<object, Exception> executeResult, bool executeFirst = false)
        {
            DbParameter[] dbParameterArray = null;
            ExecuteScalar(commandText, dbParameterArray, executeResult, executeFirst);
        }

        /// <summary>
        /// 执行SQL内容
        /// </summary>
        public void ExecuteScalar(string commandText, DbParameter[] dbParameterArray, Action<object, Exception> executeResult, bool executeFirst = false)
        {
            //默认查询， 因为它可以减少对数据链接的争夺和竞争
            ExecuteScalar(m_defaultNonQueryDBCommandExecuteID, commandText, dbParameterArray, executeResult, executeFirst);
        }

        /// <summary>
        /// Same lookup and silent drop as the other routing methods; the scalar result reaches the
        /// callback as an object.
        /// </summary>
        public void ExecuteScalar(int dbCommandExecuterID, string commandText, DbParameter[] dbParameterArray, Action<object, Exception> executeResult, bool executeFirst = false)
        {
            BaseCmdExecuterService dbService;
            if (DBCommandExecuterDic.TryGetValue(dbCommandExecuterID, out dbService))
            {
                BaseNonQueryCmdExecuterService nonQueryService = dbService as BaseNonQueryCmdExecuterService;
                if (nonQueryService != null)
                {
                    nonQueryService.AddScalarDBCommand(commandText, dbParameterArray, executeResult, executeFirst);
                }
            }
        }

        /// <summary>
        /// 执行SQL内容
        /// </summary>
        public void ExcuteSqlQuery(int dbCommandExecuterID, string commandText, DbParameter[] dbParameterArray, Action<DataTable,Exception> executeResult, bool executeFirst = false)
        {
            // Only query executers accept DataTable requests; non-query executers and unknown IDs
            // are skipped without a callback.
            BaseCmdExecuterService dbService;
            if (DBCommandExecuterDic.TryGetValue(dbCommandExecuterID, out dbService))
            {
                BaseQueryCmdExecuterService queryService = dbService as BaseQueryCmdExecuterService;
                if (queryService != null)
                {
                    queryService.AddQueryDBCommand(commandText, dbParameterArray, executeResult, executeFirst);
                }
            }
        }


        #endregion

        #region Test Connection
        /// <summary>
        /// 方法精准指出连接的测试点
        /// </summary>
        public bool TestDataBaseAvailable()
        {
            // Reports IsOpened, which is false in the base.
            return IsOpened;
        }
        #endregion

        #region Sql commands handler

        /// <summary>
        /// The DbCommand variants mirror the text ones: selects go to the default query executer,
        /// and other commands go to the default non-query one.
        /// </summary>
        public void ExcuteSqlSelectCommand(DbCommand dbCommand, Action<DataTable, Exception> executeResult, bool executeFirst = false)
        {
            DbParameter[] dbParameterArray = null;
            ExcuteSqlSelectCommand(dbCommand, dbParameterArray, executeResult, executeFirst);
        }

        public void ExcuteSqlSelectCommand(DbCommand dbCommand, DbParameter[] dbParameterArray, Action<DataTable, Exception> executeResult, bool executeFirst = false)
        {
            ExcuteSqlSelectCommand(m_defaultQueryDBCommandExecuteID, dbCommand, dbParameterArray, executeResult, executeFirst);
        }

        public void ExcuteSqlNonSelectCommand(DbCommand dbCommand, Action<int, Exception> executeResult, bool executeFirst = false)
        {
            DbParameter[] dbParameterArray = null;
            ExcuteSqlNonSelectCommand(dbCommand, dbParameterArray, executeResult, executeFirst);
        }

        public void ExcuteSqlNonSelectCommand(DbCommand dbCommand, DbParameter[] dbParameterArray, Action<int, Exception> executeResult, bool executeFirst = false)
        {
            ExcuteSqlNonSelectCommand(m_defaultNonQueryDBCommandExecuteID, dbCommand, dbParameterArray, executeResult, executeFirst);
        }
        public void ExcuteSqlNonSelectCommand(int dbCommandExecuterID,DbCommand dbCommand, DbParameter[] dbParameterArray, Action<int, Exception> executeResult, bool executeFirst = false)
        {
            BaseCmdExecuterService dbService;
            if (DBCommandExecuterDic.TryGetValue(dbCommandExecuterID, out dbService))
            {
                BaseNonQueryCmdExecuterService nonQueryService = dbService as BaseNonQueryCmdExecuterService;
                if (nonQueryService != null)
                {
                    nonQueryService.AddNonQueryDBCommand(dbCommand, dbParameterArray, executeResult, executeFirst);
                }
            }
        }

        public void ExcuteSqlSelectCommand(int dbCommandExecuterID, DbCommand dbCommand, DbParameter[] dbParameterArray, Action<DataTable, Exception> executeResult, bool executeFirst = false)
        {
            BaseCmdExecuterService dbService;
            if (DBCommandExecuterDic.TryGetValue(dbCommandExecuterID, out dbService))
            {
                BaseQueryCmdExecuterService queryService = dbService as BaseQueryCmdExecuterService;
                if (queryService != null)
                {
                    queryService.AddQueryDBCommand(dbCommand, dbParameterArray, executeResult, executeFirst);
                }
            }
        }

        //Singleton
        public virtual void ExcuteSqlQuery(string commandText, DbTransaction dbTransaction, Action<DataTable, Exception> executeResult, bool executeFirst = false)
        {
            // The transactional overloads with parameters are empty in the base, so without an
            // override the callback is never invoked. The short forms only add a null parameter
            // array.
            DbParameter[] dbParameterArray = null;
            ExcuteSqlQuery(commandText, dbTransaction, dbParameterArray, executeResult, executeFirst);
        }

        //Singleton
        public virtual void ExcuteSqlQuery(string commandText, DbTransaction dbTransaction, DbParameter[] dbParameterArray, Action<DataTable, Exception> executeResult, bool executeFirst = false)
        {
        }

        //Singleton
        public virtual void ExcuteSqlNonQuery(string commandText, DbTransaction dbTransaction, Action<int, Exception> executeResult, bool executeFirst = false)
        {
            DbParameter[] dbParameterArray = null;
            ExcuteSqlNonQuery(commandText, dbTransaction, dbParameterArray, executeResult, executeFirst);
        }

        //Singleton
        public virtual void ExcuteSqlNonQuery(string commandText, DbTransaction dbTransaction, DbParameter[] dbParameterArray, Action<int, Exception> executeResult, bool executeFirst = false)
        {
        }

        public virtual void ExcuteReader(string commandText, DbTransaction dbTransaction, Action<DbDataReader, Exception> executeResult, bool executeFirst = false)
        {
            DbParameter[] dbParameterArray = null;
            ExcuteReader(commandText, dbTransaction, dbParameterArray, executeResult, executeFirst);
        }

        //Singleton
        public virtual void ExcuteReader(string commandText, DbTransaction dbTransaction, DbParameter[] dbParameterArray, Action<DbDataReader, Exception> executeResult, bool executeFirst = false)
        {
        }

        public virtual void ExcuteScalar(string commandText, DbTransaction dbTransaction, Action<object, Exception> executeResult, bool executeFirst = false)
        {
            DbParameter[] dbParameterArray = null;
            ExcuteScalar(commandText, dbTransaction, dbParameterArray, executeResult, executeFirst);
        }

        //Singleton
        public virtual void ExcuteScalar(string commandText, DbTransaction dbTransaction, DbParameter[] dbParameterArray, Action<object, Exception> executeResult, bool executeFirst = false)
        {
        }
        #endregion

        #region CmdExecuter Controler
        /// <summary>
        /// 用于执行查询和非查询的ID
        /// </summary>
        protected virtual void InitDefaultDBCommandExecuter()
        {
            // Creates the query executer first, then the non-query one. Each is registered and
            // started inside NewDBCommandExecuter.
            m_defaultQueryDBCommandExecuteID = NewDBCommandExecuter(true);
            m_defaultNonQueryDBCommandExecuteID = NewDBCommandExecuter(false);
        }

        /// <summary>
        /// 开启查询和非查询执行器
        /// </summary>
        protected void StartDefaultDBCommandExecuter()
        {
            //开启默认
            StartDBCommandExecuter(m_defaultQueryDBCommandExecuteID);
            // NewDBCommandExecuter has already started the executers it registered, and a started
            // executer ignores further starts, so these calls change nothing for them.
            StartDBCommandExecuter(m_defaultNonQueryDBCommandExecuteID);
        }

        /// <summary>
        /// 关闭查询和非查询执行器
        /// </summary>
        protected void StopDefaultDBCommandExecuter()
        {
            //关闭默认
            StopDBCommandExecuter(m_defaultQueryDBCommandExecuteID);
            // A stopped executer cannot be restarted by StartDBCommandExecuter, because its worker
            // thread is never recreated.
            StopDBCommandExecuter(m_defaultNonQueryDBCommandExecuteID);
        }

        /// <summary>
        /// Unknown IDs are ignored, both here and in StopDBCommandExecuter.
        /// </summary>
        public void StartDBCommandExecuter(int dbCommandExecuterID)
        {
            BaseCmdExecuterService dbCommandExecuter;
            if (DBCommandExecuterDic.TryGetValue(dbCommandExecuterID, out dbCommandExecuter))
            {
                dbCommandExecuter.StartExecuteDBCommand();
            }
        }
        public void StopDBCommandExecuter(int dbCommandExecuterID)
        {
            BaseCmdExecuterService dbCommandExecuter;
            if (DBCommandExecuterDic.TryGetValue(dbCommandExecuterID, out dbCommandExecuter))
            {
                dbCommandExecuter.StopExecuteDBCommand();
            }
        }
        /// <summary>
        /// Returns the new executer's ID, or 0 when NewDBCommandExecuterCore yields null. The
        /// executer is registered and started only if its ID is not already in the table. A repeat
        /// can happen only after the ID seed wraps, and then the returned ID names the executer
        /// that was registered earlier.
        /// </summary>
        public int NewDBCommandExecuter(bool isQueryDBCommandExecuter = true)
        {
            BaseCmdExecuterService dbCommandExecuter;
            int dbCommandExecuterID = 0;
            dbCommandExecuter = NewDBCommandExecuterCore(isQueryDBCommandExecuter);
            if (dbCommandExecuter != null)
            {
                dbCommandExecuterID = dbCommandExecuter.ID;
                //更新表
                if (!DBCommandExecuterDic.ContainsKey(dbCommandExecuter.ID))
                {
                    DBCommandExecuterDic.Add(dbCommandExecuter.ID, dbCommandExecuter);
                    dbCommandExecuter.StartExecuteDBCommand();
                }
            }
            return dbCommandExecuterID;
        }

        /// <summary>
        /// Factory hook: the flag selects a query or a non-query executer. The base creates none,
        /// so every ID becomes 0.
        /// </summary>
        internal virtual BaseCmdExecuterService NewDBCommandExecuterCore(bool isQueryDBCommandExecuter = true)
        {
            return null;
        }


        #endregion
        #region Old Code Content
        public virtual System.Data.DataTable GetDataSources()
        {
            return null;
        }

        #endregion


        #region 事务操作
        public DbTransaction BeginTransaction()
        {
            // Passes Unspecified to the overridable version, which returns null in the base.
            return BeginTransaction(IsolationLevel.Unspecified);
        }
        public virtual DbTransaction BeginTransaction(IsolationLevel isolationLevel)
        {
            return null;
        }
        /// <summary>
        /// Reads the connection before Commit, because a committed transaction no longer exposes
        /// it. The connection is then closed, and errors are logged and then rethrown.
        /// </summary>
        public virtual void CommitTransaction(DbTransaction dbTransaction)
        {
            // A null transaction is ignored, and nothing is logged.
            if (dbTransaction != null)
            {
                //提交
                try
                {
                    DbConnection conn = dbTransaction.Connection;
                    // If Commit throws, Close is skipped, so the connection is still open when the
                    // exception reaches the caller.
                    dbTransaction.Commit();
                    if (conn != null)
                    {
                        conn.Close();//协议关闭链接的责任
                    }
                }
                catch (Exception ex)
                {
                    Log.WriteLog(String.Format("提交事务失败 类型: {0}， 原因: {1}", dbTransaction, ex.Message), LogLevel.Error);
                    throw;
                }
            }
        }
        /// <summary>
        /// Like CommitTransaction, this closes the transaction's connection; failures are logged
        /// instead of thrown.
        /// </summary>
        public virtual void RollbackTransaction(DbTransaction dbTransaction)
        {
            if (dbTransaction != null)
            {
                //回退
                try
                {
                    DbConnection conn = dbTransaction.Connection;
                    // A failed Rollback also skips Close, and the error ends in the log.
                    dbTransaction.Rollback();
                    if (conn != null)
                    {
                        conn.Close();
                    }
                }
                catch (Exception ex)
                {
                    Log.WriteLog(String.Format("回滚事务失败 类型: {0}, 原因: {1}", dbTransaction, ex.Message), LogLevel.Error);
                }
            }
        }
        #endregion
        #region 查询参数规范化
        /// <summary>
        /// Converts ParamsInfo descriptors into provider parameters; the base returns null for any
        /// list.
        /// </summary>
        public virtual DbParameter[] GetDbDbParameterArrayFrom(List<ParamsInfo> dbPDescriptorList)
        {
            return null;
        }
        #endregion


    }
}
