/*
 * Binds the query executer to SQL Server. Command text goes to the base generic ExecuteDBCommand
 * with SqlCommand, and a prebuilt DbCommand goes to the adapter overload with SqlDataAdapter and
 * SqlCommand.
 */
using System;
using System.Data.Common;
using System.Data.SqlClient;
using Selnetix.Comm;

namespace Selnetix.DataBase
{
    public class SqlQueryService : BaseQueryCmdExecuterService
    {
        public SqlQueryService(SqlDataBaseService databaseManager) : base(databaseManager) { }

        protected override void ExecuteDBCommand(string commandText, DbParameter[] dbParameterArray, Action<Object, Exception> executeResult)
        {
            ExecuteDBCommand<SqlCommand>(commandText, dbParameterArray, executeResult);
        }

        protected override void ExecuteDBCommand(DbCommand dbCommand, DbParameter[] dbParameterArray, Action<Object, Exception> executeResult)
        {
            ExecuteDBCommand<SqlDataAdapter, SqlCommand>(dbCommand, dbParameterArray, executeResult);
        }
    }
}
