/*
 * The Restart command pair. Each class only reports its message ID and command string, and the
 * base classes handle the JSON in both directions.
 */
using Selnetix.F396.Protocol;

namespace Selnetix.F396.Command
{
    #region 重启设备 Restart
    /// <summary>重启设备 0x00000009 Restart: data no data</summary>
    class Request_0x00000009 : RequestF396
    {
        public override int MsgID
        {
            get { return MessageIDF396.RST_F396_0x00000009; }
        }

        public override string Cmd
        {
            // Repeated unchanged in Response_0x00000009.
            get { return "Restart"; }
        }
    }

    /// <summary>重启设备 0x00000009 Restart: result_data none</summary>
    class Response_0x00000009 : ResponseF396
    {
        public override int MsgID
        {
            get { return MessageIDF396.RND_F396_0x00000009; }
        }

        public override string Cmd
        {
            get { return "Restart"; }
        }
    }
    #endregion
}
