/*
 * Gives SetTime its request and response IDs and its command name. How the Time value is encoded
 * is left to whoever builds the request JSON, since RequestF396 writes that string as given.
 */
using Selnetix.F396.Protocol;

namespace Selnetix.F396.Command
{
    #region 设置时间 SetTime
    /// <summary>设置时间 0x00000008 SetTime: data { Time }</summary>
    class Request_0x00000008 : RequestF396
    {
        public override int MsgID
        {
            get { return MessageIDF396.RST_F396_0x00000008; }
        }

        public override string Cmd
        {
            // Must stay equal to the response's Cmd below.
            get { return "SetTime"; }
        }
    }

    /// <summary>设置时间 0x00000008 SetTime: result_data none</summary>
    class Response_0x00000008 : ResponseF396
    {
        public override int MsgID
        {
            get { return MessageIDF396.RND_F396_0x00000008; }
        }

        public override string Cmd
        {
            get { return "SetTime"; }
        }
    }
    #endregion
}
