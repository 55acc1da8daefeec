/*
 * The GetDeviceSetting request and response. Their bodies mirror SetDeviceSetting's data, but here
 * the values come back in result_data, and the caller converts them after ResponseF396 parses the
 * outer JSON.
 */
using Selnetix.F396.Protocol;

namespace Selnetix.F396.Command
{
    #region 获取门禁参数 GetDeviceSetting
    /// <summary>获取门禁参数 0x0000000D GetDeviceSetting: data no data</summary>
    class Request_0x0000000D : RequestF396
    {
        public override int MsgID
        {
            get { return MessageIDF396.RST_F396_0x0000000D; }
        }

        public override string Cmd
        {
            // Returned unchanged by the response class as well.
            get { return "GetDeviceSetting"; }
        }
    }

    /// <summary>获取门禁参数 0x0000000D GetDeviceSetting: result_data DeviceParamsInfo</summary>
    class Response_0x0000000D : ResponseF396
    {
        public override int MsgID
        {
            get { return MessageIDF396.RND_F396_0x0000000D; }
        }

        public override string Cmd
        {
            get { return "GetDeviceSetting"; }
        }
    }
    #endregion
}
