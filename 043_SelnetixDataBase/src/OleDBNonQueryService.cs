/*
 * A non-query executer for OLE DB: it binds the base class's generic ExecuteDBCommand to
 * OleDbCommand for an OleDBDataBaseService.
 */
using System;
using System.Data.OleDb;

namespace Selnetix.DataBase
{
    public class OleDBNonQueryService : BaseNonQueryCmdExecuterService
    {
        public OleDBNonQueryService(OleDBDataBaseService databaseManager)
            : base(databaseManager) { }

        protected override void ExecuteDBCommand(string commandText, System.Data.Common.DbParameter[] dbParameterArray, Action<object, Exception> executeResult)
        {
            ExecuteDBCommand<OleDbCommand>(commandText, dbParameterArray, executeResult);
        }
    }
}
