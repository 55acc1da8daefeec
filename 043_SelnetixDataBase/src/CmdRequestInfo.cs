/*
 * Holds one queued request: either SQL text or a DbCommand, optional parameters, and a callback
 * that receives the result object or the exception. IsExecutingCommandText chooses the text path
 * whenever CommandText is non-empty, and the DbCommand path otherwise.
 */
using System;

namespace Selnetix.DataBase
{
    public class CmdRequestInfo
    {
        private CmdRequestInfo(Action<object, Exception> executeAction)
        {
            ExecuteAction = executeAction;
        }

        public CmdRequestInfo(string commandText, Action<object, Exception> executeResult) : this(executeResult)
        {
            CommandText = commandText;
        }

        public CmdRequestInfo(System.Data.Common.DbCommand dbCommand, Action<object, Exception> executeResult)
            : this(executeResult)
        {
            DbCommand = dbCommand;
        }

        public string CommandText { get; set; }
        public System.Data.Common.DbCommand DbCommand { get; set; }
        public System.Data.Common.DbParameter[] DbParameterArray { get; set; }
        public Action<object, Exception> ExecuteAction { get; set; }

        public bool IsExecutingCommandText
        {
            get
            {
                return !string.IsNullOrEmpty(CommandText);
            }
        }
    }
}
