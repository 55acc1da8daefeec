/*
 * Declares ClearManager as a request and response pair keyed by the RST_ and RND_ constants for
 * 0x0000000A. All body handling comes from RequestF396 and ResponseF396.
 */
using Selnetix.F396.Protocol;

namespace Selnetix.F396.Command
{
    #region 清除管理员 ClearManager
    /// <summary>清除管理员 0x0000000A ClearManager: data no data</summary>
    class Request_0x0000000A : RequestF396
    {
        public override int MsgID
        {
            get { return MessageIDF396.RST_F396_0x0000000A; }
        }

        public override string Cmd
        {
            // The response class uses this identical command string.
            get { return "ClearManager"; }
        }
    }

    /// <summary>清除管理员 0x0000000A ClearManager: result_data none</summary>
    class Response_0x0000000A : ResponseF396
    {
        public override int MsgID
        {
            get { return MessageIDF396.RND_F396_0x0000000A; }
        }

        public override string Cmd
        {
            get { return "ClearManager"; }
        }
    }
    #endregion
}
