using Selnetix.Comm;

namespace Selnetix.F396.Protocol
{
    /// <summary>
    /// Request IDs run from 0x0001 to 0x0011. Each response ID is RESPONSE_HEAD + request ID, for
    /// example 0x1000 + 0x0011 = 0x1011 = 4113, the last key in FollowMsgID.
    /// </summary>
    public class MessageIDF396
    {
        /// <summary>
        /// 请求命令头标识
        /// </summary>
        public const int REQUEST_HEAD = 0;

        /// <summary>
        /// 响应命令头标识
        /// </summary>
        public const int RESPONSE_HEAD = 0x1000;

        #region 命令MsgID
        
        /// <summary>
        /// 查询F396_0x00000001指令基本数据请求消息包
        /// </summary>
        public const int RST_F396_0x00000001 = 0x0001;
        /// <summary>
        /// 查询F396_0x00000001指令基本数据响应消息包
        /// </summary>
        public const int RND_F396_0x00000001 = RESPONSE_HEAD + RST_F396_0x00000001;

        /// <summary>
        /// 查询F396_0x00000002指令基本数据请求消息包
        /// </summary>
        public const int RST_F396_0x00000002 = 0x0002;
        /// <summary>
        /// 查询F396_0x00000002指令基本数据响应消息包
        /// </summary>
        public const int RND_F396_0x00000002 = RESPONSE_HEAD + RST_F396_0x00000002;

        /// <summary>
        /// 查询F396_0x00000003指令基本数据请求消息包
        /// </summary>
        public const int RST_F396_0x00000003 = 0x0003;
        /// <summary>
        /// 查询F396_0x00000003指令基本数据响应消息包
        /// </summary>
        public const int RND_F396_0x00000003 = RESPONSE_HEAD + RST_F396_0x00000003;

        /// <summary>
        /// 查询F396_0x00000004指令基本数据请求消息包
        /// </summary>
        public const int RST_F396_0x00000004 = 0x0004;
        /// <summary>
        /// 查询F396_0x00000004指令基本数据响应消息包
        /// </summary>
        public const int RND_F396_0x00000004 = RESPONSE_HEAD + RST_F396_0x00000004;

        /// <summary>
        /// 查询F396_0x00000005指令基本数据请求消息包
        /// </summary>
        public const int RST_F396_0x00000005 = 0x0005;
        /// <summary>
        /// 查询F396_0x00000005指令基本数据响应消息包
        /// </summary>
        public const int RND_F396_0x00000005 = RESPONSE_HEAD + RST_F396_0x00000005;

        /// <summary>
        /// 查询F396_0x00000006指令基本数据请求消息包
        /// </summary>
        public const int RST_F396_0x00000006 = 0x0006;
        /// <summary>
        /// 查询F396_0x00000006指令基本数据响应消息包
        /// </summary>
        public const int RND_F396_0x00000006 = RESPONSE_HEAD + RST_F396_0x00000006;

        /// <summary>
        /// 查询F396_0x00000007指令基本数据请求消息包
        /// </summary>
        public const int RST_F396_0x00000007 = 0x0007;
        /// <summary>
        /// 查询F396_0x00000007指令基本数据响应消息包
        /// </summary>
        public const int RND_F396_0x00000007 = RESPONSE_HEAD + RST_F396_0x00000007;

        /// <summary>
        /// 查询F396_0x00000008指令基本数据请求消息包
        /// </summary>
        public const int RST_F396_0x00000008 = 0x0008;
        /// <summary>
        /// 查询F396_0x00000008指令基本数据响应消息包
        /// </summary>
        public const int RND_F396_0x00000008 = RESPONSE_HEAD + RST_F396_0x00000008;

        /// <summary>
        /// 查询F396_0x00000009指令基本数据请求消息包
        /// </summary>
        public const int RST_F396_0x00000009 = 0x0009;
        /// <summary>
        /// 查询F396_0x00000009指令基本数据响应消息包
        /// </summary>
        public const int RND_F396_0x00000009 = RESPONSE_HEAD + RST_F396_0x00000009;

        /// <summary>
        /// 查询F396_0x0000000A指令基本数据请求消息包
        /// </summary>
        public const int RST_F396_0x0000000A = 0x000A;
        /// <summary>
        /// 查询F396_0x0000000A指令基本数据响应消息包
        /// </summary>
        public const int RND_F396_0x0000000A = RESPONSE_HEAD + RST_F396_0x0000000A;

        /// <summary>
        /// 查询F396_0x0000000B指令基本数据请求消息包
        /// </summary>
        public const int RST_F396_0x0000000B = 0x000B;
        /// <summary>
        /// 查询F396_0x0000000B指令基本数据响应消息包
        /// </summary>
        public const int RND_F396_0x0000000B = RESPONSE_HEAD + RST_F396_0x0000000B;

        /// <summary>
        /// 查询F396_0x0000000C指令基本数据请求消息包
        /// </summary>
        public const int RST_F396_0x0000000C = 0x000C;
        /// <summary>
        /// 查询F396_0x0000000C指令基本数据响应消息包
        /// </summary>
        public const int RND_F396_0x0000000C = RESPONSE_HEAD + RST_F396_0x0000000C;

        /// <summary>
        /// 查询F396_0x0000000D指令基本数据请求消息包
        /// </summary>
        public const int RST_F396_0x0000000D = 0x000D;
        /// <summary>
        /// 查询F396_0x0000000D指令基本数据响应消息包
        /// </summary>
        public const int RND_F396_0x0000000D = RESPONSE_HEAD + RST_F396_0x0000000D;

        /// <summary>
        /// 查询F396_0x0000000E指令基本数据请求消息包
        /// </summary>
        public const int RST_F396_0x0000000E = 0x000E;
        /// <summary>
        /// 查询F396_0x0000000E指令基本数据响应消息包
        /// </summary>
        public const int RND_F396_0x0000000E = RESPONSE_HEAD + RST_F396_0x0000000E;

        /// <summary>
        /// 查询F396_0x0000000F指令基本数据请求消息包
        /// </summary>
        public const int RST_F396_0x0000000F = 0x000F;
        /// <summary>
        /// 查询F396_0x0000000F指令基本数据响应消息包
        /// </summary>
        public const int RND_F396_0x0000000F = RESPONSE_HEAD + RST_F396_0x0000000F;

        /// <summary>
        /// 查询F396_0x00000010指令基本数据请求消息包
        /// </summary>
        public const int RST_F396_0x00000010 = 0x0010;
        /// <summary>
        /// 查询F396_0x00000010指令基本数据响应消息包
        /// </summary>
        public const int RND_F396_0x00000010 = RESPONSE_HEAD + RST_F396_0x00000010;

        /// <summary>
        /// 查询F396_0x00000011指令基本数据请求消息包
        /// </summary>
        public const int RST_F396_0x00000011 = 0x0011;
        /// <summary>
        /// 查询F396_0x00000011指令基本数据响应消息包
        /// </summary>
        public const int RND_F396_0x00000011 = RESPONSE_HEAD + RST_F396_0x00000011;

        #endregion

        #region Constructor
        /// <summary>
        /// Holds only constants; instances carry no state.
        /// </summary>
        public MessageIDF396()
        {
        }
        #endregion
    }
}
