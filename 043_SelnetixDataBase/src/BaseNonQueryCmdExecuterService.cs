/*
 * Queues SQL commands through the base executer and runs each as a non-query, a reader or a
 * scalar, then reports the result to an Action<object, Exception> callback. The Add methods either
 * wrap the caller's callback or record it, then hand it to AddDBCommand. When ExecuteDBCommand
 * later receives that callback, it looks it up in two locked pending-count maps to choose the
 * execution kind. These maps are the only state that the adding and executing paths share. So a
 * reader or scalar count must be recorded before its command executes, and each execution uses up
 * one count.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using Selnetix.Comm;

namespace Selnetix.DataBase
{
    /// <summary>
    /// 基于SQL(非查询)指令执行服务
    /// </summary>
    public class BaseNonQueryCmdExecuterService : BaseCmdExecuterService
    {
        /// <summary>
        /// Reader命令集合
        /// </summary>
        /// <remarks>[命令的结果回调,次数]</remarks>
        private Dictionary<Action<object, Exception>, int> m_readerCommandDic;
        /// <summary>
        /// Scalar命令集合
        /// </summary>
        /// <remarks>[命令的结果回调,次数]</remarks>
        private Dictionary<Action<object, Exception>, int> m_scalarCommandDic;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="databaseManager"></param>
        public BaseNonQueryCmdExecuterService(BaseDataBaseService databaseManager)
            :base(databaseManager)
        {
            // Both maps are keyed by the result callback queued with a command and count how many
            // queued commands with that callback should run as reader or scalar instead of as a
            // non-query, whatever their SQL text.
            m_readerCommandDic = new Dictionary<Action<object, Exception>, int>();
            // Each map is read and changed only under a lock on itself, both in the Add methods
            // and in ExecuteDBCommand.
            m_scalarCommandDic = new Dictionary<Action<object, Exception>, int>();
        }

        /// <summary>
        /// 添加数据库非查询命令
        /// </summary>
        /// <param name="commandText">Sql命令语句</param>
        /// <param name="dbParameterArray">Sql命令参数</param>
        /// <param name="executeResult">处理回调</param>
        /// <param name="executeFirst">是否优先执行</param>
        public bool AddNonQueryDBCommand(string commandText,
                                    DbParameter[] dbParameterArray,
                                    Action<int,Exception> executeResult,
                                    bool executeFirst = false)
        {
            // The caller's Action<int, Exception> is wrapped in a new closure, so this command is
            // not found in the reader or scalar maps and ExecuteDBCommand runs it with
            // ExecuteNonQuery.
            return AddDBCommand(commandText, dbParameterArray, (obj, ex) =>
                {
                    // The unboxing cast expects the int that ExecuteDBCommand passes for the
                    // non-query kind; that count is -1 when the command failed or could not run.
                    int n = (int)obj;
                    Exception exception = ex;

                    // A null caller callback is accepted, and the result is then dropped.
                    if (executeResult != null)
                    {
                        executeResult.Invoke(n,exception);
                    }
                },executeFirst);
        }

        /// <summary>
        /// 添加数据库非查询命令
        /// </summary>
        /// <param name="dbCommand">自定义DbCommand</param>
        /// <param name="dbParameterArray">Sql命令参数</param>
        /// <param name="executeResult">处理回调</param>
        /// <param name="executeFirst">是否优先执行</param>
        public bool AddNonQueryDBCommand(DbCommand dbCommand,
                                    DbParameter[] dbParameterArray,
                                    Action<int, Exception> executeResult,
                                    bool executeFirst = false)
        {
            // Same wrapping as the text overload, for a command object the caller built; only the
            // queuing call differs.
            return AddDBCommand(dbCommand,dbParameterArray,(obj,ex) =>
                {
                    int n = (int)obj;
                    Exception exception = ex;

                    if (executeResult != null)
                    {
                        executeResult.Invoke(n, exception);
                    }
                },executeFirst);
        }

        /// <summary>
        /// 向数据库添加Reader查询命令
        /// </summary>
        /// <param name="commandText">Sql命令语句</param>
        /// <param name="dbParameterArray">Sql命令参数</param>
        /// <param name="executeResult">处理回调</param>
        /// <param name="executeFirst">是否优先执行</param>
        public bool AddReaderDBCommand(string commandText,
                                     DbParameter[] dbParameterArray,
                                     Action<DbDataReader, Exception> executeResult,
                                     bool executeFirst = false)
        {
            // The wrapper converts the result with as, so the caller gets a null reader when the
            // command failed, and also when the boxed -1 of the non-query kind was passed because
            // the connection could not be used.
            Action<object, Exception> readerResult = (obj,ex) =>
                {
                    DbDataReader rd = obj as DbDataReader;
                    Exception exception = ex;

                    if(executeResult != null)
                    {
                        executeResult.Invoke(rd,exception);
                    }
                };
            // Queuing a reader bumps the pending count for its own callback, made for this
            // request alone; its execution below takes it off.
            int n = 0;
            lock (m_readerCommandDic)
            {
                if (m_readerCommandDic.TryGetValue(readerResult, out n))
                {
                    ++n;
                    m_readerCommandDic[readerResult] = n;
                }
                else
                {
                    n = 1;
                    m_readerCommandDic.Add(readerResult, n);
                }
            }

            // The count is recorded before the command is queued, so an execution that follows
            // right after queuing still finds it.
            return AddDBCommand(commandText,dbParameterArray,readerResult,executeFirst);
        }

        /// <summary>
        /// 向数据库添加Scalar命令
        /// </summary>
        /// <param name="commandText">Sql命令语句</param>
        /// <param name="dbParameterArray">Sql命令参数</param>
        /// <param name="executeResult">处理回调</param>
        /// <param name="executeFirst">是否优先执行</param>
        public bool AddScalarDBCommand(string commandText,
                                     DbParameter[] dbParameterArray,
                                     Action<object,Exception> executeResult,
                                     bool executeFirst = false)
        {
            // Same counting as for readers, by the caller's callback (a do-nothing one stands in
            // for none), kept in a separate map.
            executeResult = executeResult ?? ((obj, ex) => { });
            // Unlike the reader case, the caller's own delegate is the key. Two scalar commands
            // queued with one callback give a count of 2: the first execution with that callback
            // drops it to 1, and the second removes the entry; both run as scalars.
            int n = 0;
            lock (m_scalarCommandDic)
            {
                if (m_scalarCommandDic.TryGetValue(executeResult, out n))
                {
                    ++n;
                    m_scalarCommandDic[executeResult] = n;
                }
                else
                {
                    n = 1;
                    m_scalarCommandDic.Add(executeResult, n);
                }
            }

            // The raw callback is queued without a wrapper, so the caller gets the object
            // ExecuteScalar returned, or null if the execute call threw. If the connection could
            // not be used, it instead gets the boxed -1 of the non-query kind along with the
            // exception.
            return AddDBCommand(commandText,dbParameterArray,executeResult,executeFirst);
        }

        /// <summary>
        /// 执行DB命令
        /// </summary>
        protected void ExecuteDBCommand<TSqlCommand>(string commandText,
                                                DbParameter[] dbParameterArray,
                                                Action<object,Exception> executeResult)
            where TSqlCommand : DbCommand, new()
        {
            // The execution kind below is decided by the callback queued with the command, not by
            // its text.
            TSqlCommand dbCommand = new TSqlCommand();
            // TSqlCommand lets a provider-specific command be created with new(); only its text is
            // set here, and the override below attaches the connection and parameters.
            dbCommand.CommandText = commandText;

            ExecuteDBCommand(dbCommand, dbParameterArray, executeResult);
        }
        /// <summary>
        /// 执行DB命令
        /// </summary>
        protected override void ExecuteDBCommand(DbCommand dbCommand,
                                       DbParameter[] dbParameterArray,
                                       Action<object, Exception> executeResult)
        {
            // This stays null on success, so the callback at the end of the try block reports no
            // error.
            Exception exception = null;

            // 0 is non-query, 1 reader, 2 scalar. The value leaves 0 only after the connection
            // opened and a pending count was found, so every earlier error is reported in the
            // non-query shape.
            int executeType = 0;
            int effectCount = 0;
            object scalarResult = null;
            DbDataReader rd = null;

            //结果回调方法
            Action<Exception> callback = (e) =>
                {
                    // Each branch passes the result local for the chosen kind. An exception thrown
                    // by the receiving callback is caught and logged here, so it does not reach
                    // the outer catch and cause a second invocation.
                    try
                    {
                        switch (executeType)
                        {
                            case 0:
                                if (executeResult != null)
                                {
                                    executeResult.Invoke(effectCount, e);
                                }
                                break;
                            case 1:
                                if (executeResult != null)
                                {
                                    executeResult.Invoke(rd, e);
                                }
                                break;
                            case 2:
                                if (executeResult != null)
                                {
                                    executeResult.Invoke(scalarResult, e);
                                }
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.WriteLog(string.Format("接收Sql响应结果失败, 原因: {0}",
                                                ex.Message), LogLevel.Error);
                    }
                };

            var conn = Connection;
            // -1 marks a row count that was never produced. A non-query callback sees it when the
            // connection is missing or cannot be opened, or when the command throws.
            effectCount = -1;

            //若没有初始化数据库服务, 则直接发送错误消息
            if (conn != null)
            {
                //命令剩余待执行次数
                int nCmdCnt = -1;
                try
                {
                    // When TryOpenConnection fails, the pending reader and scalar counts are left
                    // as they are, so a later execution with the same callback consumes them.
                    if (TryOpenConnection())
                    {
                        executeType = 0;
                        // The connection is set before the parameters are added and before the
                        // kind lookup; AddRange appends the given parameters to any already on the
                        // command.
                        dbCommand.Connection = conn;

                        if (dbParameterArray != null)
                        {
                            dbCommand.Parameters.AddRange(dbParameterArray);
                        }

                        // The reader count is checked first and the scalar count second; a
                        // callback is pending in at most one of them.
                        lock (m_readerCommandDic)
                        {
                            if (m_readerCommandDic.TryGetValue(executeResult, out nCmdCnt))
                            {
                                --nCmdCnt;
                                // At zero the entry is removed, so the next command with this
                                // callback runs as a non-query unless it is queued again.
                                if (nCmdCnt > 0)
                                {
                                    m_readerCommandDic[executeResult] = nCmdCnt;
                                }
                                else
                                {
                                    m_readerCommandDic.Remove(executeResult);
                                }
                                executeType = 1;
                            }
                        }

                        // The scalar lookup runs even after a reader match; if a callback were
                        // pending in both maps, both counts would drop by one and executeType
                        // would end as 2.
                        lock (m_scalarCommandDic)
                        {
                            if (m_scalarCommandDic.TryGetValue(executeResult, out nCmdCnt))
                            {
                                --nCmdCnt;
                                if (nCmdCnt > 0)
                                {
                                    m_scalarCommandDic[executeResult] = nCmdCnt;
                                }
                                else
                                {
                                    m_scalarCommandDic.Remove(executeResult);
                                }
                                executeType = 2;
                            }
                        }

                        // Only the call for the chosen kind runs, and its result lands in the
                        // local that the callback reads.
                        switch (executeType)
                        {
                            case 0: effectCount = dbCommand.ExecuteNonQuery(); break;
                            // The reader is passed to the callback still open; this method closes
                            // neither it nor the command.
                            case 1: rd = dbCommand.ExecuteReader(); break;
                            case 2: scalarResult = dbCommand.ExecuteScalar(); break;
                        }

                        if (callback != null)
                        {
                            callback.Invoke(exception);
                        }
                    }
                    else
                    {
                        if (callback != null)
                        {
                            callback.Invoke(new InvalidOperationException("无法打开数据库连接"));
                        }
                    }
                }
                catch (Exception ex)
                {
                    // If the failure came from the execute call, the pending count has already
                    // been taken, so that slot is used up. The callback gets the exception with
                    // the shape executeType had reached: -1, a null reader or a null scalar.
                    exception = ex;
                    if (callback != null)
                    {
                        callback.Invoke(exception);
                    }

                    // The error has already gone to the callback; the SQL is logged only when the
                    // command has non-empty text.
                    if (dbCommand != null
                        && !string.IsNullOrEmpty(dbCommand.CommandText))
                    {
                        Log.WriteLog(string.Format("执行Sql命令异常, Sql: {0}, 原因: {1}",
                            dbCommand.CommandText,
                            ex.Message), LogLevel.Error);
                    }
                }
            }
            else
            {
                if (callback != null)
                {
                    // With no connection, the callback gets -1 in the non-query shape whatever
                    // kind the command was queued as, and no pending count is consumed.
                    callback.Invoke(new InvalidOperationException("数据库服务未初始化"));
                }
            }
        }
    }
}
