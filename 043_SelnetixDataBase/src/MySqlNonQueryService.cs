/*
 * A non-query executer for MySQL: it binds the base class's generic ExecuteDBCommand to
 * MySqlCommand, so commands run through a MySqlDataBaseService's non-query executer are
 * MySqlCommand objects.
 */
using MySql.Data.MySqlClient;
using System;

namespace Selnetix.DataBase
{
    public class MySqlNonQueryService:BaseNonQueryCmdExecuterService
    { 
	    public MySqlNonQueryService(MySqlDataBaseService databaseManager)
		    :base(databaseManager) { }
        #region DBQueryCommand execute
         protected override void ExecuteDBCommand(string commandText, System.Data.Common.DbParameter[] dbParameterArray, Action<object, Exception> executeResult)
        {
            ExecuteDBCommand<MySqlCommand>(commandText, dbParameterArray, executeResult);
        }
        #endregion
    }
}
