/*
 * Binds the GetDeviceInfo command to its two message IDs. The request returns the RST_ constant
 * and the response the RND_ constant for 0x00000001. All serialization stays in the RequestF396
 * and ResponseF396 base classes.
 */
using Selnetix.F396.Protocol;

namespace Selnetix.F396.Command
{
    #region 获取设备信息 GetDeviceInfo
    /// <summary>获取设备信息 0x00000001 GetDeviceInfo: data no data</summary>
    class Request_0x00000001 : RequestF396
    {
        public override int MsgID
        {
            get { return MessageIDF396.RST_F396_0x00000001; }
        }

        public override string Cmd
        {
            // The response class below returns this same command string.
            get { return "GetDeviceInfo"; }
        }
    }

    /// <summary>获取设备信息 0x00000001 GetDeviceInfo: result_data DeviceBaseInfo (read as DevBaseInfoRecordF396)</summary>
    class Response_0x00000001 : ResponseF396
    {
        public override int MsgID
        {
            get { return MessageIDF396.RND_F396_0x00000001; }
        }

        public override string Cmd
        {
            get { return "GetDeviceInfo"; }
        }
    }
    #endregion
}
