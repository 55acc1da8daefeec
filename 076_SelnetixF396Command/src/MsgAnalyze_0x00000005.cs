/*
 * Maps DeleteUserInfo to request ID RST_F396_0x00000005 and response ID RND_F396_0x00000005. The
 * outcome reaches the caller only as the ResultJsonF396 that ResponseF396 parses.
 */
using Selnetix.F396.Protocol;

namespace Selnetix.F396.Command
{
    #region 删除人员 DeleteUserInfo
    /// <summary>删除人员 0x00000005 DeleteUserInfo: data DeletePersonnel</summary>
    class Request_0x00000005 : RequestF396
    {
        public override int MsgID
        {
            get { return MessageIDF396.RST_F396_0x00000005; }
        }

        public override string Cmd
        {
            // The request and the response both name this command with the same string.
            get { return "DeleteUserInfo"; }
        }
    }

    /// <summary>删除人员 0x00000005 DeleteUserInfo: result_data none</summary>
    class Response_0x00000005 : ResponseF396
    {
        public override int MsgID
        {
            get { return MessageIDF396.RND_F396_0x00000005; }
        }

        public override string Cmd
        {
            get { return "DeleteUserInfo"; }
        }
    }
    #endregion
}
