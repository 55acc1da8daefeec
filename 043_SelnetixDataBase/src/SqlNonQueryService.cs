/*
 * Binds the non-query executer to SQL Server by passing SqlCommand as the command type to the base
 * generic ExecuteDBCommand, with the owning SqlDataBaseService handed to the base constructor.
 */
using System;
using System.Data.Common;
using System.Data.SqlClient;
using Selnetix.Comm;

namespace Selnetix.DataBase
{
    public class SqlNonQueryService : BaseNonQueryCmdExecuterService
    {
        public SqlNonQueryService(SqlDataBaseService databaseManager) : base(databaseManager) { }

        protected override void ExecuteDBCommand(string commandText, DbParameter[] dbParameterArray, Action<Object, Exception> executeResult)
        {
            ExecuteDBCommand<SqlCommand>(commandText, dbParameterArray, executeResult);
        }
    }
}
