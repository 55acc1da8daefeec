/*
 * Queues SQL queries and fills each result into a DataTable that is passed to a result callback.
 * The two AddQueryDBCommand overloads wrap the caller's Action<DataTable, Exception> in an
 * object-typed callback and pass it to AddDBCommand. The generic ExecuteDBCommand methods later
 * build or receive the command, attach the shared connection and parameters, and run a
 * provider-specific data adapter. Each branch of the two-type method ends by invoking the
 * callback, with either a table, null or an exception.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Selnetix.Comm;

namespace Selnetix.DataBase
{
    /// <summary>
    /// 基于SQL(查询)指令执行服务
    /// </summary>
    public class BaseQueryCmdExecuterService : BaseCmdExecuterService
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="databaseManager"></param>
        public BaseQueryCmdExecuterService(BaseDataBaseService databaseManager)
            :base(databaseManager)
        {
        }

        /// <summary>
        /// 添加数据库查询命令
        /// </summary>
        /// <param name="commandText">Sql命令语句</param>
        /// <param name="dbParameterArray">Sql命令参数</param>
        /// <param name="executeResult">处理回调</param>
        /// <param name="executeFirst">是否优先执行</param>
        public bool AddQueryDBCommand(string commandText,
                                    DbParameter[] dbParameterArray,
                                    Action<DataTable,Exception> executeResult,
                                    bool executeFirst = false)
        {
            // The wrapper converts with as, so the caller gets a null table whenever the executer
            // passes null or something other than a DataTable.
            return AddDBCommand(commandText, dbParameterArray, (obj, ex) =>
                {
                    DataTable dt = obj as DataTable;
                    Exception exception = ex;

                    // A null caller callback is accepted, and the result is then dropped.
                    if(executeResult != null)
                    {
                        executeResult.Invoke(dt,exception);
                    }
                },executeFirst);
        }

        /// <summary>
        /// 添加数据库查询命令
        /// </summary>
        /// <param name="dbCommand">自定义DbCommand</param>
        /// <param name="dbParameterArray">Sql命令参数</param>
        /// <param name="executeResult">处理回调</param>
        /// <param name="executeFirst">是否优先执行</param>
        public bool AddQueryDBCommand(DbCommand dbCommand,
                                    DbParameter[] dbParameterArray,
                                    Action<DataTable,Exception> executeResult,
                                    bool executeFirst = false)
        {
            // Same wrapping as the text overload, for a command object the caller built.
            return AddDBCommand(dbCommand, dbParameterArray, (obj, ex) =>
                {
                    DataTable dt = obj as DataTable;
                    Exception exception = ex;

                    if (executeResult != null)
                    {
                        executeResult.Invoke(dt, exception);
                    }
                }, executeFirst);
        }

        /// <summary>
        /// 执行数据库指令
        /// </summary>
        protected void ExecuteDBCommand<TSqlCommand>(string commandText,
                                            DbParameter[] dbParameterArray,
                                            Action<object,Exception> executeResult)
            where TSqlCommand : DbCommand, new()
        {
            // Only the command text is set here. The call below resolves to the inherited
            // DbCommand overload, not the two-type adapter method, because that method's type
            // arguments cannot be inferred.
            TSqlCommand dbCommand = new TSqlCommand();
            dbCommand.CommandText = commandText;

            ExecuteDBCommand(dbCommand, dbParameterArray, executeResult);
        }

        /// <summary>
        /// 执行数据库指令
        /// </summary>
        protected void ExecuteDBCommand<TSqlDataAdapter, TSqlCommand>(DbCommand dbCommand,
                                    DbParameter[] dbParameterArray,
                                    Action<object, Exception> executeResult)
            where TSqlDataAdapter : DbDataAdapter, new()
            where TSqlCommand : DbCommand, new()
        {
            //结果回调方法
            Action<object, Exception> callback = (obj, e) =>
                {
                    // Exceptions thrown by the caller's callback are caught and logged here, so
                    // they do not reach the outer catch and cause a second invocation.
                    try
                    {
                        if (executeResult != null)
                        {
                            executeResult.Invoke(obj, e);
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.WriteLog(string.Format("接收Sql响应结果失败, 原因: {0}",
                                                ex.Message), LogLevel.Error);
                    }
                };

            // The connection is read once; when it is null, the callback gets a null table because
            // none has been created yet.
            var conn = Connection;
            DataTable dataTable = null;
            if (conn != null)
            {
                // The command must be of the type given as TSqlCommand. A command of any other
                // type is rejected with an InvalidOperationException and a null table, and the
                // connection is left alone.
                TSqlCommand sqlCmd = dbCommand as TSqlCommand;
                if (sqlCmd != null)
                {
                    // The table is created before execution, so the open-failure and error paths
                    // pass a table object rather than null.
                    dataTable = new DataTable();
                    dataTable.TableName = "dataTable1";
                    Exception exception = null;

                    try
                    {
                        if (TryOpenConnection())
                        {
                            sqlCmd.Connection = conn;

                            if (dbParameterArray != null)
                            {
                                sqlCmd.Parameters.AddRange(dbParameterArray);
                            }

                            // A new adapter is made for each call and given the command as its
                            // SelectCommand. Fill adds the result rows and columns to dataTable,
                            // and the adapter is disposed before the callback runs.
                            TSqlDataAdapter sqlDataAdapter = new TSqlDataAdapter();
                            sqlDataAdapter.SelectCommand = sqlCmd;
                            sqlDataAdapter.Fill(dataTable);
                            sqlDataAdapter.Dispose();
                            if (callback != null)
                            {
                                callback.Invoke(dataTable, null);
                            }
                        }
                        else
                        {
                            if (callback != null)
                            {
                                // When the connection cannot be opened, the caller gets the still
                                // empty table together with the error.
                                callback.Invoke(dataTable,
                                    new InvalidOperationException("重新打开数据库失败"));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        exception = ex;
                        if (callback != null)
                        {
                            // The same table object comes with the exception, so a caller has to
                            // check the exception before using its contents.
                            callback.Invoke(dataTable, exception);
                        }

                        if (dbCommand != null
                            && !string.IsNullOrEmpty(dbCommand.CommandText))
                        {
                            Log.WriteLog(string.Format("执行Sql异常, 语句: {0}, 原因: {1}",
                                dbCommand.CommandText,
                                ex.Message), LogLevel.Error);
                        }                        
                    }
                }
                else
                {
                    if (callback != null)
                    {
                        callback.Invoke(dataTable,
                            new InvalidOperationException("不是Sql查询命令"));
                    }
                }
            }
            else
            {
                if (callback != null)
                {
                    // The connection is checked before the command type, so with no connection the
                    // table is always null.
                    callback.Invoke(dataTable,
                        new InvalidOperationException("未初始化数据库管理器"));
                }
            }              
        }
    }
}
