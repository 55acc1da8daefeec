/*
 * Defines the integer IDs that tag messages, each built by OR-ing a 16-bit message code into a
 * fixed head value. There are three groups: cloud request and response pairs on heads 0 and
 * 0x10000, LK request and response pairs on heads 0x50000 and 0x60000, and app message codes
 * written as plain literals. Each constant's name spells its own value in eight hex digits, so
 * Cloud_0x00010005 equals 0x10005. All members are compile-time consts, so callers read them
 * without creating an instance.
 */
namespace Selnetix.Cloud.Comm
{
    public class CloudMessageID
    {
        /// <summary>
        /// REQUEST_HEAD is zero, so OR-ing it in leaves the code unchanged; Cloud_0x00000003 is
        /// simply 3.
        /// </summary>
        public const int REQUEST_HEAD = 0x0000;				// 请求消息的头标
        /// <summary>
        /// A cloud response differs from its request only in bit 16 (0x10000). A response ID is
        /// therefore request | RESPONSE_HEAD, and &amp; 0xFFFF recovers the bare code: code 0x0004
        /// gives request 0x4 and response 0x10004.
        /// </summary>
        public const int RESPONSE_HEAD = 0x10000;			// 响应消息的头标
        /// <summary>
        /// LK_REQUEST_HEAD has bit 16 set (0x50000 = 0x40000 | 0x10000), but LK_RESPONSE_HEAD
        /// (0x60000) does not. The RESPONSE_HEAD bit test therefore does not separate LK requests
        /// from LK responses.
        /// </summary>
        public const int LK_REQUEST_HEAD = 0x50000;			// 中间层端发给入侵防御系统的协议头
        public const int LK_RESPONSE_HEAD = 0x60000;			// 防御系统发给中间层的协议头


        // 云平台请求
        public const int Cloud_0x00000001 = REQUEST_HEAD | 0x0001;
        /// <summary>
        /// Each pair shares its low 16-bit code, and every code here is below 0x10000, so the OR
        /// never changes the head bits.
        /// </summary>
        public const int Cloud_0x00010001 = RESPONSE_HEAD | 0x0001;

        public const int Cloud_0x00000002 = REQUEST_HEAD | 0x0002;
        public const int Cloud_0x00010002 = RESPONSE_HEAD | 0x0002;

        public const int Cloud_0x00000003 = REQUEST_HEAD | 0x0003;
        public const int Cloud_0x00010003 = RESPONSE_HEAD | 0x0003;

        public const int Cloud_0x00000004 = REQUEST_HEAD | 0x0004;
        public const int Cloud_0x00010004 = RESPONSE_HEAD | 0x0004;

        public const int Cloud_0x00000005 = REQUEST_HEAD | 0x0005;
        public const int Cloud_0x00010005 = RESPONSE_HEAD | 0x0005;

        public const int Cloud_0x00000006 = REQUEST_HEAD | 0x0006;
        public const int Cloud_0x00010006 = RESPONSE_HEAD | 0x0006;

        public const int Cloud_0x00000007 = REQUEST_HEAD | 0x0007;
        public const int Cloud_0x00010007 = RESPONSE_HEAD | 0x0007;

        public const int Cloud_0x00000008 = REQUEST_HEAD | 0x0008;
        public const int Cloud_0x00010008 = RESPONSE_HEAD | 0x0008;

        public const int Cloud_0x00000009 = REQUEST_HEAD | 0x0009;
        public const int Cloud_0x00010009 = RESPONSE_HEAD | 0x0009;

        public const int Cloud_0x0000000A = REQUEST_HEAD | 0x000A;
        public const int Cloud_0x0001000A = RESPONSE_HEAD | 0x000A;

        public const int Cloud_0x0000000B = REQUEST_HEAD | 0x000B;
        public const int Cloud_0x0001000B = RESPONSE_HEAD | 0x000B;

        public const int Cloud_0x0000000C = REQUEST_HEAD | 0x000C;
        public const int Cloud_0x0001000C = RESPONSE_HEAD | 0x000C;

        public const int Cloud_0x0000000D = REQUEST_HEAD | 0x000D;
        public const int Cloud_0x0001000D = RESPONSE_HEAD | 0x000D;

        public const int Cloud_0x0000000E = REQUEST_HEAD | 0x000E;
        public const int Cloud_0x0001000E = RESPONSE_HEAD | 0x000E;

        public const int Cloud_0x0000000F = REQUEST_HEAD | 0x000F;
        public const int Cloud_0x0001000F = RESPONSE_HEAD | 0x000F;

        public const int Cloud_0x00000010 = REQUEST_HEAD | 0x0010;
        public const int Cloud_0x00010010 = RESPONSE_HEAD | 0x0010;

        public const int Cloud_0x00000011 = REQUEST_HEAD | 0x0011;
        public const int Cloud_0x00010011 = RESPONSE_HEAD | 0x0011;

        public const int Cloud_0x00000012 = REQUEST_HEAD | 0x0012;
        public const int Cloud_0x00010012 = RESPONSE_HEAD | 0x0012;

        public const int Cloud_0x00000013 = REQUEST_HEAD | 0x0013;
        public const int Cloud_0x00010013 = RESPONSE_HEAD | 0x0013;

        public const int Cloud_0x00000014 = REQUEST_HEAD | 0x0014;
        public const int Cloud_0x00010014 = RESPONSE_HEAD | 0x0014;

        public const int Cloud_0x00000015 = REQUEST_HEAD | 0x0015;
        public const int Cloud_0x00010015 = RESPONSE_HEAD | 0x0015;

        public const int Cloud_0x00000016 = REQUEST_HEAD | 0x0016;
        public const int Cloud_0x00010016 = RESPONSE_HEAD | 0x0016;

        public const int Cloud_0x00000017 = REQUEST_HEAD | 0x0017;
        public const int Cloud_0x00010017 = RESPONSE_HEAD | 0x0017;

        public const int Cloud_0x00000018 = REQUEST_HEAD | 0x0018;
        public const int Cloud_0x00010018 = RESPONSE_HEAD | 0x0018;

        public const int Cloud_0x00000019 = REQUEST_HEAD | 0x0019;
        public const int Cloud_0x00010019 = RESPONSE_HEAD | 0x0019;

        /// <summary>
        /// This is written as a bare literal, but because REQUEST_HEAD is zero it has the same
        /// value as REQUEST_HEAD | 0xFF.
        /// </summary>
        public const int Cloud_0x000000FF = 0x000000FF;
        /// <summary>
        /// Pairs with the ID above as 0x100FF, following the same bit-16 rule as the numbered cloud
        /// pairs.
        /// </summary>
        public const int Cloud_0x000100FF = RESPONSE_HEAD | 0x000000FF;

        // LK间通信请求消息ID
        public const int Cloud_0x00050001 = LK_REQUEST_HEAD | 0x0001;
        /// <summary>
        /// The LK response for code 1 is 0x60001. OR-ing RESPONSE_HEAD into the request 0x50001
        /// would leave it unchanged, so moving between an LK request and its response means
        /// swapping the head.
        /// </summary>
        public const int Cloud_0x00060001 = LK_RESPONSE_HEAD | 0x0001;

        public const int Cloud_0x00050002 = LK_REQUEST_HEAD | 0x0002;
        public const int Cloud_0x00060002 = LK_RESPONSE_HEAD | 0x0002;

        public const int Cloud_0x00050003 = LK_REQUEST_HEAD | 0x0003;
        public const int Cloud_0x00060003 = LK_RESPONSE_HEAD | 0x0003;

        public const int Cloud_0x00050004 = LK_REQUEST_HEAD | 0x0004;
        public const int Cloud_0x00060004 = LK_RESPONSE_HEAD | 0x0004;

        public const int Cloud_0x00050005 = LK_REQUEST_HEAD | 0x0005;
        public const int Cloud_0x00060005 = LK_RESPONSE_HEAD | 0x0005;

        public const int Cloud_0x00050006 = LK_REQUEST_HEAD | 0x0006;
        public const int Cloud_0x00060006 = LK_RESPONSE_HEAD | 0x0006;

        public const int Cloud_0x00050007 = LK_REQUEST_HEAD | 0x0007;
        public const int Cloud_0x00060007 = LK_RESPONSE_HEAD | 0x0007;

        public const int Cloud_0x00050008 = LK_REQUEST_HEAD | 0x0008;
        public const int Cloud_0x00060008 = LK_RESPONSE_HEAD | 0x0008;

        public const int Cloud_0x00050009 = LK_REQUEST_HEAD | 0x0009;
        public const int Cloud_0x00060009 = LK_RESPONSE_HEAD | 0x0009;

        public const int Cloud_0x0005000A = LK_REQUEST_HEAD | 0x000A;
        public const int Cloud_0x0006000A = LK_RESPONSE_HEAD | 0x000A;

        public const int Cloud_0x0005000B = LK_REQUEST_HEAD | 0x000B;
        public const int Cloud_0x0006000B = LK_RESPONSE_HEAD | 0x000B;

        public const int Cloud_0x0005000C = LK_REQUEST_HEAD | 0x000C;
        public const int Cloud_0x0006000C = LK_RESPONSE_HEAD | 0x000C;

        public const int Cloud_0x0005000D = LK_REQUEST_HEAD | 0x000D;
        public const int Cloud_0x0006000D = LK_RESPONSE_HEAD | 0x000D;

        // 手机APP端消息ID
        public const int Cloud_0x0000F001 = 0x0000F001;     // 客户端登录
        /// <summary>
        /// The app IDs 0xF001 to 0xF00A have no response counterparts in this class. They are all
        /// below 0x10000, so they share the numeric range of cloud requests but do not collide with
        /// the cloud codes 0x01 to 0x19 or 0xFF.
        /// </summary>
        public const int Cloud_0x0000F002 = 0x0000F002;     // 客户端注销登录
        public const int Cloud_0x0000F003 = 0x0000F003;     // 获取孩子的防守卡
        public const int Cloud_0x0000F004 = 0x0000F004;     // 获取防守卡
        public const int Cloud_0x0000F005 = 0x0000F005;     // 获取防守卡细节信息
        public const int Cloud_0x0000F006 = 0x0000F006;     // 塞守卡防御启用状态改变
        public const int Cloud_0x0000F007 = 0x0000F007;     // 获取历史告警
        public const int Cloud_0x0000F008 = 0x0000F008;     // 获取最新告警消息
        public const int Cloud_0x0000F009 = 0x0000F009;     // 远程一键防护开关
        public const int Cloud_0x0000F00A = 0x0000F00A;     // 获取当前防护状态

    }
}
