/*
 * The message pair for ClearLogData. The request takes its JSON from paramDatas[0] like every
 * RequestF396, and the response is parsed into a ResultJsonF396 that covers the entire body.
 */
using Selnetix.F396.Protocol;

namespace Selnetix.F396.Command
{
    #region 清除日志信息 ClearLogData
    /// <summary>清除日志信息 0x00000007 ClearLogData: data no data</summary>
    class Request_0x00000007 : RequestF396
    {
        public override int MsgID
        {
            get { return MessageIDF396.RST_F396_0x00000007; }
        }

        public override string Cmd
        {
            // The same string is returned by the matching response class.
            get { return "ClearLogData"; }
        }
    }

    /// <summary>清除日志信息 0x00000007 ClearLogData: result_data none</summary>
    class Response_0x00000007 : ResponseF396
    {
        public override int MsgID
        {
            get { return MessageIDF396.RND_F396_0x00000007; }
        }

        public override string Cmd
        {
            get { return "ClearLogData"; }
        }
    }
    #endregion
}
