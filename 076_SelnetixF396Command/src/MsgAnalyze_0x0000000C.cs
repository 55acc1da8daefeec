/*
 * Pairs SetDeviceSetting with its message IDs. The device parameters go out inside the
 * caller-built JSON, and the device's reply is deserialized by ResponseF396 into a ResultJsonF396.
 */
using Selnetix.F396.Protocol;

namespace Selnetix.F396.Command
{
    #region 设置门禁参数 SetDeviceSetting
    /// <summary>设置门禁参数 0x0000000C SetDeviceSetting: data DeviceParamsInfo</summary>
    class Request_0x0000000C : RequestF396
    {
        public override int MsgID
        {
            get { return MessageIDF396.RST_F396_0x0000000C; }
        }

        public override string Cmd
        {
            // Matches the Cmd returned by Response_0x0000000C.
            get { return "SetDeviceSetting"; }
        }
    }

    /// <summary>设置门禁参数 0x0000000C SetDeviceSetting: result_data none</summary>
    class Response_0x0000000C : ResponseF396
    {
        public override int MsgID
        {
            get { return MessageIDF396.RND_F396_0x0000000C; }
        }

        public override string Cmd
        {
            get { return "SetDeviceSetting"; }
        }
    }
    #endregion
}
