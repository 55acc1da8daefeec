/*
 * Gives SetUsersTimeGroups its message IDs and command name. The UsersId and TimeGroups values are
 * written as part of the caller's JSON, and the reply is read back through ResponseF396.
 */
using Selnetix.F396.Protocol;

namespace Selnetix.F396.Command
{
    #region 设置人员权限 SetUsersTimeGroups
    /// <summary>设置人员权限 0x00000011 SetUsersTimeGroups: data { UsersId, TimeGroups }</summary>
    class Request_0x00000011 : RequestF396
    {
        public override int MsgID
        {
            get { return MessageIDF396.RST_F396_0x00000011; }
        }

        public override string Cmd
        {
            // Both the request and the response return this same command string.
            get { return "SetUsersTimeGroups"; }
        }
    }

    /// <summary>设置人员权限 0x00000011 SetUsersTimeGroups: result_data none</summary>
    class Response_0x00000011 : ResponseF396
    {
        public override int MsgID
        {
            get { return MessageIDF396.RND_F396_0x00000011; }
        }

        public override string Cmd
        {
            get { return "SetUsersTimeGroups"; }
        }
    }
    #endregion
}
