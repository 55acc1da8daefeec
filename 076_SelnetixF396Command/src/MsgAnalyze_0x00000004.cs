/*
 * Declares the GetUserInfo message pair. Neither class adds fields or logic, so the JSON written
 * by RequestF396.ToBytes and the ResultJsonF396 parsed by ResponseF396.ToBody make up the whole
 * payload.
 */
using Selnetix.F396.Protocol;

namespace Selnetix.F396.Command
{
    #region 获取人员信息 GetUserInfo
    /// <summary>获取人员信息 0x00000004 GetUserInfo: data GetPersonnelInfo</summary>
    class Request_0x00000004 : RequestF396
    {
        public override int MsgID
        {
            get { return MessageIDF396.RST_F396_0x00000004; }
        }

        public override string Cmd
        {
            // The response class repeats this exact string.
            get { return "GetUserInfo"; }
        }
    }

    /// <summary>获取人员信息 0x00000004 GetUserInfo: result_data GetUserInfoInfoRespone</summary>
    class Response_0x00000004 : ResponseF396
    {
        public override int MsgID
        {
            get { return MessageIDF396.RND_F396_0x00000004; }
        }

        public override string Cmd
        {
            get { return "GetUserInfo"; }
        }
    }
    #endregion
}
