/*
 * A query executer for MySQL, created by MySqlDataBaseService.NewDBCommandExecuterCore with the
 * default flag. It supplies the MySQL command type to the base class's generic execution helpers.
 */
using MySql.Data.MySqlClient;
using System;

namespace Selnetix.DataBase
{
    public class MySqlQueryService : BaseQueryCmdExecuterService
    {
        public MySqlQueryService(MySqlDataBaseService databaseManager)
            : base(databaseManager) { }

        #region DBQueryCommand execute
        protected override void ExecuteDBCommand(string commandText, System.Data.Common.DbParameter[] dbParameterArray, Action<object, Exception> executeResult)
        {
            ExecuteDBCommand<MySqlCommand>(commandText, dbParameterArray, executeResult);
        }

        /// <summary>
        /// This overload also names MySqlDataAdapter, giving the base helper an adapter type to
        /// pair with the command it receives.
        /// </summary>
        protected override void ExecuteDBCommand(System.Data.Common.DbCommand dbCommand, System.Data.Common.DbParameter[] dbParameterArray,
            Action<object, Exception> executeResult)
        {
            ExecuteDBCommand<MySqlDataAdapter,MySqlCommand>(dbCommand, dbParameterArray, executeResult);
        }
        #endregion
    }
}
