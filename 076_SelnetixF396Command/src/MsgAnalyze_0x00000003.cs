/*
 * Pairs the request and the reply of the SetUserInfo command. Each class supplies only its message
 * ID from MessageIDF396 and the command name, and leaves everything else to RequestF396 and
 * ResponseF396.
 */
using Selnetix.F396.Protocol;

namespace Selnetix.F396.Command
{
    #region 设置人员信息 SetUserInfo
    /// <summary>设置人员信息 0x00000003 SetUserInfo: data SetPersonnelInfo</summary>
    class Request_0x00000003 : RequestF396
    {
        public override int MsgID
        {
            get { return MessageIDF396.RST_F396_0x00000003; }
        }

        public override string Cmd
        {
            get { return "SetUserInfo"; }
        }
    }

    /// <summary>设置人员信息 0x00000003 SetUserInfo: result_data none when the person is taken</summary>
    class Response_0x00000003 : ResponseF396
    {
        public override int MsgID
        {
            get { return MessageIDF396.RND_F396_0x00000003; }
        }

        public override string Cmd
        {
            // This is the same Cmd as the request's, so only MsgID tells the two classes apart.
            get { return "SetUserInfo"; }
        }
    }
    #endregion
}
