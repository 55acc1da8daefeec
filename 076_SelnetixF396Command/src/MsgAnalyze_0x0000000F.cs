/*
 * Request and response types for SetDoorStatus. The DoorStatus value is carried in the JSON string
 * supplied at paramDatas[0], and the reply is parsed into a ResultJsonF396.
 */
using Selnetix.F396.Protocol;

namespace Selnetix.F396.Command
{
    #region 设置门状态 SetDoorStatus
    /// <summary>设置门状态 0x0000000F SetDoorStatus: data { DoorStatus }</summary>
    class Request_0x0000000F : RequestF396
    {
        public override int MsgID
        {
            get { return MessageIDF396.RST_F396_0x0000000F; }
        }

        public override string Cmd
        {
            // Identical to the Cmd of Response_0x0000000F.
            get { return "SetDoorStatus"; }
        }
    }

    /// <summary>设置门状态 0x0000000F SetDoorStatus: result_data none</summary>
    class Response_0x0000000F : ResponseF396
    {
        public override int MsgID
        {
            get { return MessageIDF396.RND_F396_0x0000000F; }
        }

        public override string Cmd
        {
            get { return "SetDoorStatus"; }
        }
    }
    #endregion
}
