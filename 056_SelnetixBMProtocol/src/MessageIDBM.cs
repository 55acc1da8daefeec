/*
 * Declares the BM protocol's message ids as public int constants on MessageIDBM, with no methods
 * and no state. Each name spells its own value in hexadecimal. Most ids come in pairs in which the
 * RND_BM value is the RST_BM value with the same low byte plus 0x1000; for example,
 * RST_BM_0x00000001 = 1 pairs with RND_BM_0x00001001 = 4097. The values are plain int, the same
 * type that MessageBagBM's constructor and MsgParserManagerBM.TryGetMsgParser take as a message
 * id. Because they are const, C# copies each literal into every assembly that references it, so a
 * changed value takes effect only where that assembly is rebuilt.
 */
namespace Selnetix.BM.Protocol
{
    /// <summary>
    /// Holds nothing but constants, so an instance carries no data and the ids are read through the
    /// type name. The compiler does not check that the values are distinct. The groups below are
    /// not in numeric order, so a new entry has to be compared against all of them.
    /// </summary>
    public class MessageIDBM
    {
        /// <summary>
        /// The first run covers 0x01 to 0x34 in ascending order. Only some ids have an RND_BM
        /// partner: 0x01, 0x03 and 0x05 do, while 0x02, 0x04 and 0x08 do not. Whether one half of a
        /// pair exists cannot be inferred from the other half.
        /// </summary>
        public const int RST_BM_0x00000001 = 0x00000001;
        public const int RND_BM_0x00001001 = 0x00001001;
        public const int RST_BM_0x00000002 = 0x00000002;
        public const int RST_BM_0x00000003 = 0x00000003;
        public const int RND_BM_0x00001003 = 0x00001003;
        public const int RST_BM_0x00000004 = 0x00000004;
        public const int RST_BM_0x00000005 = 0x00000005;
        public const int RND_BM_0x00001005 = 0x00001005;
        public const int RST_BM_0x00000006 = 0x00000006;
        public const int RND_BM_0x00001006 = 0x00001006;
        public const int RST_BM_0x00000007 = 0x00000007;
        public const int RND_BM_0x00001007 = 0x00001007;
        public const int RST_BM_0x00000008 = 0x00000008;
        public const int RST_BM_0x00000009 = 0x00000009;
        public const int RND_BM_0x00001009 = 0x00001009;
        /// <summary>
        /// From here on the literals use lowercase hex digits while the names keep uppercase; C#
        /// reads 0x0000000a and 0x0000000A as the same value, 10.
        /// </summary>
        public const int RST_BM_0x0000000A = 0x0000000a;
        public const int RST_BM_0x0000000B = 0x0000000b;
        public const int RND_BM_0x0000100B = 0x0000100b;
        public const int RST_BM_0x0000000C = 0x0000000c;
        public const int RST_BM_0x0000000D = 0x0000000d;
        public const int RND_BM_0x0000100D = 0x0000100d;
        public const int RST_BM_0x0000000E = 0x0000000e;
        public const int RST_BM_0x0000000F = 0x0000000f;
        public const int RND_BM_0x0000100F = 0x0000100f;
        public const int RST_BM_0x00000010 = 0x00000010;
        public const int RST_BM_0x00000011 = 0x00000011;
        public const int RND_BM_0x00001011 = 0x00001011;
        public const int RST_BM_0x00000012 = 0x00000012;
        public const int RST_BM_0x00000013 = 0x00000013;
        public const int RND_BM_0x00001013 = 0x00001013;
        public const int RST_BM_0x00000014 = 0x00000014;
        public const int RST_BM_0x00000015 = 0x00000015;
        public const int RND_BM_0x00001015 = 0x00001015;
        public const int RST_BM_0x00000016 = 0x00000016;
        public const int RST_BM_0x00000017 = 0x00000017;
        public const int RND_BM_0x00001017 = 0x00001017;
        public const int RST_BM_0x00000018 = 0x00000018;
        public const int RST_BM_0x00000019 = 0x00000019;
        public const int RND_BM_0x00001019 = 0x00001019;
        public const int RST_BM_0x0000001A = 0x0000001a;
        public const int RST_BM_0x0000001B = 0x0000001b;
        public const int RND_BM_0x0000101B = 0x0000101b;
        public const int RST_BM_0x0000001C = 0x0000001c;
        public const int RST_BM_0x0000001D = 0x0000001d;
        public const int RND_BM_0x0000101D = 0x0000101d;
        public const int RST_BM_0x0000001E = 0x0000001e;
        public const int RST_BM_0x0000001F = 0x0000001f;
        public const int RND_BM_0x0000101F = 0x0000101f;
        public const int RST_BM_0x00000020 = 0x00000020;
        public const int RST_BM_0x00000021 = 0x00000021;
        public const int RND_BM_0x00001021 = 0x00001021;
        public const int RST_BM_0x00000022 = 0x00000022;
        public const int RST_BM_0x00000023 = 0x00000023;
        public const int RND_BM_0x00001023 = 0x00001023;
        public const int RST_BM_0x00000024 = 0x00000024;
        public const int RST_BM_0x00000025 = 0x00000025;
        public const int RND_BM_0x00001025 = 0x00001025;
        /// <summary>
        /// 0x26 through 0x29 are declared without partners; the next pair is 0x2A with 0x102A.
        /// </summary>
        public const int RST_BM_0x00000026 = 0x00000026;
        public const int RST_BM_0x00000027 = 0x00000027;
        public const int RST_BM_0x00000028 = 0x00000028;
        public const int RST_BM_0x00000029 = 0x00000029;
        public const int RST_BM_0x0000002A = 0x0000002a;
        public const int RND_BM_0x0000102A = 0x0000102a;
        public const int RST_BM_0x0000002B = 0x0000002b;
        public const int RST_BM_0x0000002C = 0x0000002c;
        public const int RST_BM_0x0000002D = 0x0000002d;
        public const int RND_BM_0x0000102D = 0x0000102d;
        public const int RST_BM_0x0000002E = 0x0000002e;
        public const int RST_BM_0x0000002F = 0x0000002f;
        public const int RST_BM_0x00000030 = 0x00000030;
        public const int RND_BM_0x00001030 = 0x00001030;
        public const int RST_BM_0x00000031 = 0x00000031;
        public const int RST_BM_0x00000032 = 0x00000032;
        public const int RND_BM_0x00001032 = 0x00001032;
        public const int RST_BM_0x00000033 = 0x00000033;
        public const int RND_BM_0x00001033 = 0x00001033;
        public const int RST_BM_0x00000034 = 0x00000034;

        /// <summary>
        /// This run continues numerically from the 0x8A to 0x91 group declared further down, not
        /// from 0x34 just above, so declaration order does not follow the values.
        /// </summary>
        public const int RST_BM_0x00000092 = 0x00000092;
        public const int RST_BM_0x00000093 = 0x00000093;
        public const int RST_BM_0x00000094 = 0x00000094;
        public const int RST_BM_0x00000095 = 0x00000095;
        public const int RND_BM_0x00001095 = 0x00001095;
        public const int RST_BM_0x00000096 = 0x00000096;
        public const int RST_BM_0x00000097 = 0x00000097;
        public const int RND_BM_0x00001097 = 0x00001097;
        public const int RST_BM_0x00000098 = 0x00000098;
        public const int RST_BM_0x00000099 = 0x00000099;
        public const int RND_BM_0x00001099 = 0x00001099;
        public const int RST_BM_0x0000009A = 0x0000009a;
        public const int RST_BM_0x0000009B = 0x0000009b;
        public const int RND_BM_0x0000109B = 0x0000109b;
        /// <summary>
        /// 0x9B is followed by 0x9D here; 0x9C is declared on its own under the card group near the
        /// end of the class.
        /// </summary>
        public const int RST_BM_0x0000009D = 0x0000009d;
        public const int RND_BM_0x0000109D = 0x0000109d;
        public const int RST_BM_0x0000009E = 0x0000009e;
        public const int RND_BM_0x0000109E = 0x0000109e;
        // 基站
        public const int RST_BM_0x00000035 = 0x00000035;
        public const int RND_BM_0x00001035 = 0x00001035;
        public const int RST_BM_0x00000036 = 0x00000036;
        public const int RST_BM_0x00000037 = 0x00000037;
        public const int RST_BM_0x00000038 = 0x00000038;
        public const int RND_BM_0x00001038 = 0x00001038;
        public const int RST_BM_0x00000039 = 0x00000039;
        public const int RST_BM_0x0000003A = 0x0000003a;
        public const int RND_BM_0x0000103A = 0x0000103a;
        public const int RST_BM_0x0000003B = 0x0000003b;
        public const int RST_BM_0x0000003C = 0x0000003c;
        public const int RND_BM_0x0000103C = 0x0000103c;

        /// <summary>
        /// 0x3D through 0x43 are seven consecutive ids without RND_BM partners; pairing resumes at
        /// 0x44 with 0x1044.
        /// </summary>
        public const int RST_BM_0x0000003D = 0x0000003d;
        public const int RST_BM_0x0000003E = 0x0000003e;
        public const int RST_BM_0x0000003F = 0x0000003f;
        public const int RST_BM_0x00000040 = 0x00000040;
        public const int RST_BM_0x00000041 = 0x00000041;
        public const int RST_BM_0x00000042 = 0x00000042;
        public const int RST_BM_0x00000043 = 0x00000043;
        public const int RST_BM_0x00000044 = 0x00000044;
        public const int RND_BM_0x00001044 = 0x00001044;
        public const int RST_BM_0x00000045 = 0x00000045;
        public const int RST_BM_0x00000046 = 0x00000046;
        public const int RND_BM_0x00001046 = 0x00001046;
        public const int RST_BM_0x00000047 = 0x00000047;
        public const int RST_BM_0x00000048 = 0x00000048;
        public const int RST_BM_0x00000049 = 0x00000049;
        public const int RND_BM_0x00001049 = 0x00001049;
        public const int RST_BM_0x0000004A = 0x0000004a;
        public const int RND_BM_0x0000104A = 0x0000104a;
        public const int RST_BM_0x0000004B = 0x0000004b;
        public const int RST_BM_0x0000004C = 0x0000004c;
        public const int RND_BM_0x0000104C = 0x0000104c;
        public const int RST_BM_0x0000004D = 0x0000004d;
        public const int RST_BM_0x0000004E = 0x0000004e;
        public const int RST_BM_0x0000004F = 0x0000004f;
        public const int RND_BM_0x0000104F = 0x0000104f;
        public const int RST_BM_0x00000050 = 0x00000050;
        public const int RST_BM_0x00000051 = 0x00000051;
        public const int RND_BM_0x00001051 = 0x00001051;
        public const int RST_BM_0x00000052 = 0x00000052;
        public const int RND_BM_0x00001052 = 0x00001052;
        public const int RST_BM_0x00000053 = 0x00000053;
        public const int RST_BM_0x00000054 = 0x00000054;
        public const int RND_BM_0x00001054 = 0x00001054;
        public const int RST_BM_0x00000055 = 0x00000055;
        public const int RST_BM_0x00000056 = 0x00000056;
        public const int RND_BM_0x00001056 = 0x00001056;
        public const int RST_BM_0x00000057 = 0x00000057;
        public const int RST_BM_0x00000058 = 0x00000058;
        public const int RND_BM_0x00001058 = 0x00001058;
        public const int RST_BM_0x00000059 = 0x00000059;
        public const int RST_BM_0x0000005A = 0x0000005a;
        public const int RST_BM_0x0000005B = 0x0000005b;
        public const int RND_BM_0x0000105B = 0x0000105b;
        public const int RST_BM_0x0000005C = 0x0000005c;
        public const int RST_BM_0x0000005D = 0x0000005d;
        public const int RND_BM_0x0000105D = 0x0000105d;
        public const int RST_BM_0x0000005E = 0x0000005e;
        public const int RST_BM_0x0000005F = 0x0000005f;
        public const int RND_BM_0x0000105F = 0x0000105f;
        public const int RST_BM_0x00000060 = 0x00000060;
        public const int RST_BM_0x00000061 = 0x00000061;
        public const int RND_BM_0x00001061 = 0x00001061;
        public const int RST_BM_0x00000062 = 0x00000062;
        public const int RST_BM_0x00000063 = 0x00000063;
        public const int RND_BM_0x00001063 = 0x00001063;
        public const int RST_BM_0x00000064 = 0x00000064;
        public const int RST_BM_0x00000065 = 0x00000065;
        public const int RND_BM_0x00001065 = 0x00001065;
        public const int RST_BM_0x00000066 = 0x00000066;
        public const int RST_BM_0x00000067 = 0x00000067;
        public const int RND_BM_0x00001067 = 0x00001067;
        public const int RST_BM_0x00000068 = 0x00000068;

        /// <summary>
        /// Ids 0x8A to 0x91 sit here, between the 0x68 and 0x69 runs; this group also holds the two
        /// _1 variants.
        /// </summary>
        public const int RST_BM_0x0000008A = 0x0000008a;
        public const int RST_BM_0x0000008B = 0x0000008b;
        public const int RND_BM_0x0000108B = 0x0000108b;
        public const int RST_BM_0x0000008C = 0x0000008c;
        /// <summary>
        /// The _1 variant keeps the base id's low byte 0x8C and puts 0x08 in the second byte: 0x08
        /// * 256 + 0x8C = 2048 + 140 = 2188, which is 0x800 above 0x8C. The trailing note writes
        /// the two bytes low byte first.
        /// </summary>
        public const int RST_BM_0x0000008C_1 = 0x0000088c; // 8C 08 (2188)
        public const int RST_BM_0x0000008D = 0x0000008d;
        public const int RND_BM_0x0000108D = 0x0000108d;
        /// <summary>
        /// The same scheme applies on the RND_BM side: the second byte 0x10 of 0x108D becomes 0x18,
        /// giving 0x18 * 256 + 0x8D = 6144 + 141 = 6285, which is 0x800 above 0x108D (4237).
        /// </summary>
        public const int RND_BM_0x0000108D_1 = 0x0000188d;   // 8D 18 (6285)
        public const int RST_BM_0x0000008E = 0x0000008e;
        public const int RST_BM_0x0000008F = 0x0000008f;
        public const int RND_BM_0x0000108F = 0x0000108f;
        public const int RST_BM_0x00000090 = 0x00000090;
        public const int RST_BM_0x00000091 = 0x00000091;
        public const int RND_BM_0x00001091 = 0x00001091;

        /// <summary>
        /// This run covers 0x69 to 0x89. Several RND_BM ids here have no RST_BM id with the same
        /// low byte: 0x106C, 0x1072, 0x107B, 0x1081 and 0x1089.
        /// </summary>
        public const int RST_BM_0x00000069 = 0x00000069;
        public const int RND_BM_0x00001069 = 0x00001069;
        public const int RST_BM_0x0000006A = 0x0000006a;
        public const int RST_BM_0x0000006B = 0x0000006b;
        public const int RND_BM_0x0000106B = 0x0000106b;
        public const int RND_BM_0x0000106C = 0x0000106c;
        public const int RST_BM_0x0000006D = 0x0000006d;
        public const int RST_BM_0x0000006E = 0x0000006e;
        public const int RST_BM_0x0000006F = 0x0000006f;
        public const int RND_BM_0x0000106F = 0x0000106f;
        public const int RST_BM_0x00000070 = 0x00000070;
        public const int RST_BM_0x00000071 = 0x00000071;
        public const int RND_BM_0x00001071 = 0x00001071;
        public const int RND_BM_0x00001072 = 0x00001072;
        public const int RST_BM_0x00000073 = 0x00000073;
        public const int RND_BM_0x00001073 = 0x00001073;
        public const int RST_BM_0x00000074 = 0x00000074;
        public const int RST_BM_0x00000075 = 0x00000075;
        /// <summary>
        /// RST 0x76 is declared before RND 0x1075, so within this stretch the order is not strictly
        /// by value.
        /// </summary>
        public const int RST_BM_0x00000076 = 0x00000076;
        public const int RND_BM_0x00001075 = 0x00001075;
        public const int RND_BM_0x00001076 = 0x00001076;
        public const int RST_BM_0x00000077 = 0x00000077;
        public const int RND_BM_0x00001077 = 0x00001077;
        public const int RST_BM_0x00000078 = 0x00000078;
        public const int RND_BM_0x00001078 = 0x00001078;
        public const int RST_BM_0x00000079 = 0x00000079;
        public const int RST_BM_0x0000007A = 0x0000007a;
        public const int RND_BM_0x0000107A = 0x0000107a;
        public const int RND_BM_0x0000107B = 0x0000107b;
        public const int RST_BM_0x0000007C = 0x0000007c;
        public const int RND_BM_0x0000107C = 0x0000107c;
        public const int RST_BM_0x0000007D = 0x0000007d;
        public const int RND_BM_0x0000107D = 0x0000107d;
        public const int RST_BM_0x0000007E = 0x0000007e;
        public const int RST_BM_0x0000007F = 0x0000007f;
        public const int RST_BM_0x00000080 = 0x00000080;
        public const int RND_BM_0x00001081 = 0x00001081;
        public const int RST_BM_0x00000082 = 0x00000082;
        public const int RST_BM_0x00000083 = 0x00000083;
        public const int RND_BM_0x00001083 = 0x00001083;
        public const int RST_BM_0x00000084 = 0x00000084;
        public const int RST_BM_0x00000085 = 0x00000085;
        public const int RST_BM_0x00000086 = 0x00000086;
        public const int RST_BM_0x00000087 = 0x00000087;
        public const int RST_BM_0x00000088 = 0x00000088;
        public const int RND_BM_0x00001088 = 0x00001088;
        public const int RND_BM_0x00001089 = 0x00001089;
        // 指纹     
        public const int RND_BM_0x0000F001 = 0xF001;
        public const int RND_BM_0x0000F002 = 0xF002;
        public const int RND_BM_0x0000F003 = 0xF003;
        public const int RND_BM_0x0000F004 = 0xF004;
        public const int RND_BM_0x0000F005 = 0xF005;
        public const int RND_BM_0x0000F006 = 0xF006;
        public const int RND_BM_0x0000F007 = 0xF007;
        public const int RND_BM_0x0000F008 = 0xF008;
        // 卡片采集下发
        public const int RST_BM_0x0000009C = 0x0000009c;
        public const int RND_BM_0x000010FF = 0x000010ff;
        public const int RND_BM_0x000010FE = 0x000010fe;
        public const int RND_BM_0x000010FD = 0x000010fd;
        public const int RND_BM_0x000010FC = 0x000010fc;

        /// <summary>
        /// 0xFFF is the largest RST_BM value in the class, and 0x1FFF is that value plus 0x1000, so
        /// this last pair keeps the same offset as the ordinary pairs.
        /// </summary>
        public const int RST_BM_0x00000FFF = 0x00000FFF;
        public const int RND_BM_0x00001FFF = 0x00001FFF;


    }
}
