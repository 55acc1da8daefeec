/*
 * Request and response for the EnterEnroll command. The UserId and Feature payload travels inside
 * the caller's JSON string, which RequestF396 writes out unchanged from paramDatas[0].
 */
using Selnetix.F396.Protocol;

namespace Selnetix.F396.Command
{
    #region 设置管理员 EnterEnroll
    /// <summary>设置管理员 0x0000000B EnterEnroll: data { UserId, Feature }</summary>
    class Request_0x0000000B : RequestF396
    {
        public override int MsgID
        {
            get { return MessageIDF396.RST_F396_0x0000000B; }
        }

        public override string Cmd
        {
            // Both classes in this file return this same value.
            get { return "EnterEnroll"; }
        }
    }

    /// <summary>设置管理员 0x0000000B EnterEnroll: result_data none</summary>
    class Response_0x0000000B : ResponseF396
    {
        public override int MsgID
        {
            get { return MessageIDF396.RND_F396_0x0000000B; }
        }

        public override string Cmd
        {
            get { return "EnterEnroll"; }
        }
    }
    #endregion
}
