/*
 * The GetLogData request and response, defined only by ID and command name. The log query goes out
 * as the caller's JSON string, and the reply comes back as a ResultJsonF396 appended to the
 * parameter list.
 */
using Selnetix.F396.Protocol;

namespace Selnetix.F396.Command
{
    #region 获取日志信息 GetLogData
    /// <summary>获取日志信息 0x00000006 GetLogData: data GetLogDataRequest</summary>
    class Request_0x00000006 : RequestF396
    {
        public override int MsgID
        {
            get { return MessageIDF396.RST_F396_0x00000006; }
        }

        public override string Cmd
        {
            // Kept identical to the Cmd of Response_0x00000006.
            get { return "GetLogData"; }
        }
    }

    /// <summary>获取日志信息 0x00000006 GetLogData: result_data GetLogDataResponse</summary>
    class Response_0x00000006 : ResponseF396
    {
        public override int MsgID
        {
            get { return MessageIDF396.RND_F396_0x00000006; }
        }

        public override string Cmd
        {
            get { return "GetLogData"; }
        }
    }
    #endregion
}
