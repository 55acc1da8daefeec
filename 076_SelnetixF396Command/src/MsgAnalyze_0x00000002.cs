/*
 * Request and response types for GetUserIdList. They differ from other commands only in their
 * MessageIDF396 constants and the command name. The caller must already have built the request
 * JSON and placed it at paramDatas[0].
 */
using Selnetix.F396.Protocol;

namespace Selnetix.F396.Command
{
    #region 获取人员编号列表 GetUserIdList
    /// <summary>获取人员编号列表 0x00000002 GetUserIdList: data { PackageId }</summary>
    class Request_0x00000002 : RequestF396
    {
        public override int MsgID
        {
            get { return MessageIDF396.RST_F396_0x00000002; }
        }

        public override string Cmd
        {
            get { return "GetUserIdList"; }
        }
    }

    /// <summary>获取人员编号列表 0x00000002 GetUserIdList: result_data RegisterUserInfo</summary>
    class Response_0x00000002 : ResponseF396
    {
        public override int MsgID
        {
            // Uses the RND_ constant that has the same number as the request's RST_ constant.
            get { return MessageIDF396.RND_F396_0x00000002; }
        }

        public override string Cmd
        {
            get { return "GetUserIdList"; }
        }
    }
    #endregion
}
