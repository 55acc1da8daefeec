/*
 * Runs queued database requests on one background worker per executer. Callers queue command text
 * or DbCommand objects with a result callback, and the worker drains the queue every 20 ms,
 * handing each request to the overridable ExecuteDBCommand. Each executer keeps its own connection
 * copied from the owning BaseDataBaseService and swaps in a fresh copy whenever that manager
 * raises ConnectionChanged. IDs come from a static seed, so executers of different managers do not
 * share IDs until the seed wraps. Requests are only processed after StartExecuteDBCommand has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Selnetix.Comm;
using System.Data.Common;
using System.Data;

namespace Selnetix.DataBase
{
    public class BaseCmdExecuterService
    {
        private BaseDataBaseService m_databaseManager;
        private Thread m_commandExecuteThread;
        /// <summary>
        /// Pending requests; read and written only under CmdRstLock, both by the adders and by the
        /// worker when it takes its snapshot.
        /// </summary>
        private List<CmdRequestInfo> m_dbCommandRequestList;
        private readonly object CmdRstLock = new object();
        /// <summary>
        /// Static, so IDs are distinct across every manager; it is guarded by the static
        /// IDSeedLock, not by CmdRstLock.
        /// </summary>
        private static int s_executerIDSeed = 1;


        protected BaseCmdExecuterService(BaseDataBaseService databaseManager)
        {
            m_databaseManager = databaseManager;
            m_dbCommandRequestList = new List<CmdRequestInfo>();
            m_shouldExecuteCommand = true;

            lock (IDSeedLock)
            {
                // Keeps IDs in 1..Int32.MaxValue-1: the seed restarts at 1 before use once it
                // reaches MaxValue, so seed++ never overflows. Example: a seed of MaxValue-1 gives
                // that ID and leaves MaxValue, so the next executer gets ID 1.
                if (s_executerIDSeed >= Int32.MaxValue)
                {
                    s_executerIDSeed = 1;
                }
                ID = s_executerIDSeed++;
            }

            UpdateConnection(m_databaseManager.CopyConnection());//复制链接,不移交所有权，当前只有查询处理用到。
            //数据库连接更新
            if (m_databaseManager != null)
            {
                // Each later connection change on the manager closes this executer's connection
                // and opens a fresh copy.
                m_databaseManager.ConnectionChanged += new BaseDataBaseService.ConnectionHandler(m_databaseManager_ConnectionChanged);
            }
        }

        /// <summary>
        /// 实行命令的服务ID
        /// </summary>
        public int ID { get; private set; }
        /// <summary>
        /// 当前服务使用的连接(共享当前数据库管理器的连接)
        /// </summary>
        public DbConnection Connection { get; private set; }

        /// <summary>
        /// Closes the current connection without disposing it, then stores and opens a new copy
        /// taken from the manager. If Open throws, the unopened copy is still kept, so
        /// TryOpenConnection can retry it. If the manager yields no copy, Connection ends up null.
        /// </summary>
        private void UpdateConnection(DbConnection dbConnection)
        {
            //关闭原连接
            try
            {
                if (Connection != null && Connection.State == ConnectionState.Open)
                {
                    Connection.Close();//这里不释放，由其他管理者释放
                }
                Connection = null;
            }
            catch (Exception ex)
            {
                Log.WriteLog(String.Format("关闭数据库连接失败, 原因: {0}", ex.Message), LogLevel.Error);
            }

            if (m_databaseManager != null)
            {
                dbConnection = m_databaseManager.CopyConnection();
                if (dbConnection != null)
                {
                    try
                    {
                        Connection = dbConnection; //复制链接不移交所有权，Executer关闭不释放，由其他管理者释放
                        Connection.Open();
                    }
                    catch (Exception ex)
                    {
                        Log.WriteLog(String.Format("打开数据库连接失败, 原因: {0}", ex.Message), LogLevel.Error);
                    }
                }
            }
        }

       
        private static object IDSeedLock = new object();
        private bool m_shouldExecuteCommand;
        internal void StartExecuteDBCommand()
        {
            // The thread is created once and the field is never reset, so later calls do nothing,
            // even after StopExecuteDBCommand.
            if (m_commandExecuteThread == null)
            {
                m_commandExecuteThread = new Thread(() =>
                    {
                        while (m_shouldExecuteCommand)
                        {
                            List<CmdRequestInfo> dbCommandRequestList;
                            // Copies and empties the queue under the lock, then runs the copy
                            // outside it, so callers adding commands are not blocked while the
                            // database works.
                            lock (CmdRstLock)
                            {
                                dbCommandRequestList = m_dbCommandRequestList.ToList();
                                m_dbCommandRequestList.Clear();
                            }
                            foreach (CmdRequestInfo commandRequest in dbCommandRequestList)
                            {
                                // Non-empty text takes the text overload; everything else takes
                                // the DbCommand overload. A failing request is logged, and the
                                // loop moves on to the next one.
                                if (commandRequest.IsExecutingCommandText)
                                {
                                    try
                                    {
                                        ExecuteDBCommand(commandRequest.CommandText, commandRequest.DbParameterArray, commandRequest.ExecuteAction);
                                    }
                                    catch (Exception ex)
                                    {
                                        Log.WriteLog(String.Format("执行Sql命令失败, 原因: {0}", ex.Message), LogLevel.Error);
                                    }
                                }
                                else
                                {
                                    try
                                    {
                                        ExecuteDBCommand(commandRequest.DbCommand,  commandRequest.DbParameterArray, commandRequest.ExecuteAction);
                                    }
                                    catch (Exception ex)
                                    {
                                        Log.WriteLog(String.Format("执行Sql命令失败, 原因: {0}", ex.Message), LogLevel.Error);
                                    }
                                }
                            }
                            Thread.Sleep(20);
                        }
                    });

                m_commandExecuteThread.IsBackground = true;

                m_commandExecuteThread.Start();
            }
        }

        internal void StopExecuteDBCommand()
        {
            // The worker sees this at its next loop test, so the batch in progress still finishes
            // and anything left in the queue is never run.
            m_shouldExecuteCommand = false;
        }

        /// <summary>
        /// Reopens only a Closed or Broken connection, closing a Broken one first, and leaves busy
        /// states alone. Returns true only if the state ends as Open. A null connection or any
        /// exception gives false, and the exception is also logged.
        /// </summary>
        protected bool TryOpenConnection()
        {
            bool status = false;
            try
            {
                if (Connection != null)
                {
                    if (Connection.State == ConnectionState.Closed ||
                        Connection.State == ConnectionState.Broken)
                    {
                        if (Connection.State == ConnectionState.Broken)
                        {
                            Connection.Close();
                        }
                        Connection.Open();
                    }
                    status = Connection.State == ConnectionState.Open;
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(String.Format("尝试连接数据库失败, 原因: {0}", ex.Message), LogLevel.Error);
            }
            return status;
        }

        /// <summary>
        /// Validation and insertion share the worker's lock. Returns false and queues nothing when
        /// IsValidDBCommand rejects the text. Front insertions run newest first: adding A, then B
        /// and C with executeFirst, runs C, B, A in the next batch.
        /// </summary>
        protected bool AddDBCommand(string commandText, DbParameter[] dbParameterArray, Action<object, Exception> executeResult, bool executeFirst = false)
        {
            bool isCanAdd;
            lock (CmdRstLock)
            {
                isCanAdd = IsValidDBCommand(commandText);
                if (isCanAdd)
                {
                    CmdRequestInfo cmdRequestInfo = new CmdRequestInfo(commandText, executeResult);
                    cmdRequestInfo.DbParameterArray = dbParameterArray;
                    if (executeFirst)
                    {
                        m_dbCommandRequestList.Insert(0, cmdRequestInfo);
                    }
                    else
                    {
                        m_dbCommandRequestList.Add(cmdRequestInfo);
                    }
                }
            }
            return isCanAdd;
        }

        /// <summary>
        /// The request's CommandText stays null, which sends it down the DbCommand path in the
        /// worker.
        /// </summary>
        protected bool AddDBCommand(DbCommand dbCommand,  DbParameter[] dbParameterArray, Action<object, Exception> executeResult, bool executeFirst = false)
        {
            bool isCanAdd;
            lock (CmdRstLock)
            {
                isCanAdd = IsValidDBCommand(dbCommand);
                if (isCanAdd)
                {
                    CmdRequestInfo cmdRequestInfo = new CmdRequestInfo(dbCommand, executeResult);
                    cmdRequestInfo.DbParameterArray = dbParameterArray;
                    if (executeFirst)
                    {
                        m_dbCommandRequestList.Insert(0, cmdRequestInfo);
                    }
                    else
                    {
                        m_dbCommandRequestList.Add(cmdRequestInfo);
                    }
                }
            }
            return isCanAdd;
        }


        protected virtual bool IsValidDBCommand(string commandText)
        {
            return !String.IsNullOrEmpty(commandText);
        }
        protected virtual bool IsValidDBCommand(DbCommand dbCommand)
        {
            return dbCommand != null;
        }

        /// <summary>
        /// Empty in the base; subclasses do the work and report through executeResult. Anything
        /// thrown here is caught and logged by the worker.
        /// </summary>
        protected virtual void ExecuteDBCommand(string commandText,DbParameter[] dbParameterArray, Action<object, Exception> executeResult)
        {
        }
        protected virtual void ExecuteDBCommand(DbCommand dbCommand, DbParameter[] dbParameterArray, Action<object, Exception> executeResult)
        {
        }

        private void m_databaseManager_ConnectionChanged(DbConnection connection)
        {
            UpdateConnection(connection);
        }
    }
}
