/*
 * Declares the ResetDevice message pair. It carries no fields of its own, only the RST_ and RND_
 * IDs for 0x0000000E and the command name that the base classes serialize around.
 */
using Selnetix.F396.Protocol;

namespace Selnetix.F396.Command
{
    #region 重置设备 ResetDevice
    /// <summary>重置设备 0x0000000E ResetDevice: data no data</summary>
    class Request_0x0000000E : RequestF396
    {
        public override int MsgID
        {
            get { return MessageIDF396.RST_F396_0x0000000E; }
        }

        public override string Cmd
        {
            // The response class below returns this same command string.
            get { return "ResetDevice"; }
        }
    }

    /// <summary>重置设备 0x0000000E ResetDevice: result_data none</summary>
    class Response_0x0000000E : ResponseF396
    {
        public override int MsgID
        {
            get { return MessageIDF396.RND_F396_0x0000000E; }
        }

        public override string Cmd
        {
            get { return "ResetDevice"; }
        }
    }
    #endregion
}
