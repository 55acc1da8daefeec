/*
 * A query executer for OLE DB, created by OleDBDataBaseService.NewDBCommandExecuterCore with the
 * default flag. It supplies OleDbCommand to the base class's generic helpers.
 */
using System;
using System.Data.OleDb;

namespace Selnetix.DataBase
{
    public class OleDBQueryService : BaseQueryCmdExecuterService
    {
        public OleDBQueryService(OleDBDataBaseService databaseManager)
            : base(databaseManager) { }

        #region DBQueryCommand execute
        protected override void ExecuteDBCommand(string commandText, System.Data.Common.DbParameter[] dbParameterArray, Action<object, Exception> executeResult)
        {
            ExecuteDBCommand<OleDbCommand>(commandText, dbParameterArray, executeResult);
        }

        /// <summary>
        /// This overload also names OleDbDataAdapter, giving the base helper an adapter type to
        /// pair with the command it receives.
        /// </summary>
        protected override void ExecuteDBCommand(System.Data.Common.DbCommand dbCommand, System.Data.Common.DbParameter[] dbParameterArray,
            Action<object, Exception> executeResult)
        {
            ExecuteDBCommand<OleDbDataAdapter,OleDbCommand>(dbCommand, dbParameterArray, executeResult);
        }
        #endregion
    }
}
