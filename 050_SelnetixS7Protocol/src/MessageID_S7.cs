/*
 * Integer message codes for the S7 protocol, mostly in pairs where an RST_ name and an RND_ name
 * carry the same value. MessageHead_S7.FollowMsgID uses RND_ names as keys and RST_ names as the
 * codes listed under them, and because the values match, either name reaches the same entry. A few
 * codes exist under only one prefix: 0x24, 0x34 and 0x42 have only RST_, and 0x32, 0x61 and 0x70
 * have only RND_.
 */
namespace Selnetix.S7.Protocol
{
    /// <summary>
    /// Every value here is at most 0x75, so each one survives the byte cast MessageHead_S7 applies
    /// when it turns a message ID into CTR.
    /// </summary>
    public class MessageID_S7
    {
        /// <summary>
        /// REQUEST_HEAD and RESPONSE_HEAD share the value 0, so the two cannot be told apart by
        /// value.
        /// </summary>
        public const int REQUEST_HEAD = 0x00000000;
        public const int RESPONSE_HEAD = 0x00000000;

        /// <summary>
        /// Because each RST_/RND_ pair holds the same value, a switch cannot have case labels for
        /// both names of one code; the compiler rejects the duplicate value.
        /// </summary>
        public const int RST_S7_0x0000001C = 0x0000001C;
        public const int RND_S7_0x0000001C = 0x0000001C;

        public const int RST_S7_0x0000001D = 0x0000001D;
        public const int RND_S7_0x0000001D = 0x0000001D;

        public const int RST_S7_0x0000001E = 0x0000001E;
        public const int RND_S7_0x0000001E = 0x0000001E;

        public const int RST_S7_0x00000020 = 0x00000020;
        public const int RND_S7_0x00000020 = 0x00000020;

        public const int RST_S7_0x00000021 = 0x00000021;
        public const int RND_S7_0x00000021 = 0x00000021;

        public const int RST_S7_0x00000022 = 0x00000022;
        public const int RND_S7_0x00000022 = 0x00000022;

        /// <summary>
        /// Defined only under RST_. It appears as a listed response under several requests, never
        /// as a request key.
        /// </summary>
        public const int RST_S7_0x00000024 = 0x00000024;

        public const int RND_S7_0x00000025 = 0x00000025;
        public const int RST_S7_0x00000025 = 0x00000025;

        public const int RST_S7_0x00000028 = 0x00000028;
        public const int RND_S7_0x00000028 = 0x00000028;

        public const int RST_S7_0x00000071 = 0x00000071;
        public const int RND_S7_0x00000071 = 0x00000071;

        public const int RST_S7_0x0000002A = 0x0000002A;
        public const int RND_S7_0x0000002A = 0x0000002A;

        public const int RST_S7_0x00000030 = 0x00000030;
        public const int RND_S7_0x00000030 = 0x00000030;

        public const int RND_S7_0x00000031 = 0x00000031;
        public const int RST_S7_0x00000031 = 0x00000031;

        /// <summary>
        /// Defined only under RND_. As a request key it lists RST 0x30 and 0x31.
        /// </summary>
        public const int RND_S7_0x00000032 = 0x00000032;

        public const int RST_S7_0x00000038 = 0x00000038;
        public const int RND_S7_0x00000038 = 0x00000038;

        /// <summary>
        /// Defined only under RST_. Among the request keys, only RND 0x70 lists it.
        /// </summary>
        public const int RST_S7_0x00000034 = 0x00000034;

        public const int RST_S7_0x00000039 = 0x00000039;
        public const int RND_S7_0x00000039 = 0x00000039;

        public const int RST_S7_0x00000040 = 0x00000040;
        public const int RND_S7_0x00000040 = 0x00000040;

        public const int RST_S7_0x00000041 = 0x00000041;
        public const int RND_S7_0x00000041 = 0x00000041;

        /// <summary>
        /// Defined only under RST_. It is listed under RND 0x40 with false and under RND 0x70 with
        /// true.
        /// </summary>
        public const int RST_S7_0x00000042 = 0x00000042;

        public const int RST_S7_0x0000004B = 0x0000004B;
        public const int RND_S7_0x0000004B = 0x0000004B;

        public const int RST_S7_0x0000004C = 0x0000004C;
        public const int RND_S7_0x0000004C = 0x0000004C;

        public const int RST_S7_0x0000004D = 0x0000004D;
        public const int RND_S7_0x0000004D = 0x0000004D;

        public const int RST_S7_0x0000004E = 0x0000004E;
        public const int RND_S7_0x0000004E = 0x0000004E;

        public const int RST_S7_0x0000004F = 0x0000004F;
        public const int RND_S7_0x0000004F = 0x0000004F;

        public const int RST_S7_0x00000050 = 0x00000050;
        public const int RND_S7_0x00000050 = 0x00000050;

        public const int RST_S7_0x00000051 = 0x00000051;
        public const int RND_S7_0x00000051 = 0x00000051;

        public const int RST_S7_0x00000052 = 0x00000052;
        public const int RND_S7_0x00000052 = 0x00000052;

        public const int RST_S7_0x00000053 = 0x00000053;
        public const int RND_S7_0x00000053 = 0x00000053;

        public const int RST_S7_0x00000054 = 0x00000054;
        public const int RND_S7_0x00000054 = 0x00000054;

        public const int RST_S7_0x00000055 = 0x00000055;
        public const int RND_S7_0x00000055 = 0x00000055;

        public const int RST_S7_0x0000005A = 0x0000005A;
        public const int RND_S7_0x0000005A = 0x0000005A;

        public const int RST_S7_0x0000005B = 0x0000005B;
        public const int RND_S7_0x0000005B = 0x0000005B;

        public const int RST_S7_0x0000005E = 0x0000005E;
        public const int RND_S7_0x0000005E = 0x0000005E;

        public const int RST_S7_0x0000005F = 0x0000005F;
        public const int RND_S7_0x0000005F = 0x0000005F;

        public const int RST_S7_0x0000006A = 0x0000006A;
        public const int RND_S7_0x0000006A = 0x0000006A;


        /// <summary>
        /// Defined only under RND_. Its FollowMsgID entry holds null in place of a response table.
        /// </summary>
        public const int RND_S7_0x00000061 = 0x00000061;

        public const int RST_S7_0x00000062 = 0x00000062;
        public const int RND_S7_0x00000062 = 0x00000062;

        public const int RND_S7_0x00000073 = 0x00000073;
        /// <summary>
        /// Defined only under RND_. Its FollowMsgID entry lists 37 response codes.
        /// </summary>
        public const int RND_S7_0x00000070 = 0x00000070;

        public const int RST_S7_0x00000073 = 0x00000073;

        public const int RST_S7_0x00000074 = 0x00000074;
        public const int RND_S7_0x00000074 = 0x00000074;

        public const int RST_S7_0x00000075 = 0x00000075;
        public const int RND_S7_0x00000075 = 0x00000075;
    }
}
