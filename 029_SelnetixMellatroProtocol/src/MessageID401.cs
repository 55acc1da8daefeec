using System;

namespace Selnetix.Mellatro.Protocol
{
    /// <summary>
    /// Message ID constants. RST and RND names with the same number hold the same value, so they
    /// cannot both be keys in one dictionary.
    /// </summary>
    public class MessageID401
    {
        #region 消息头
        /// <summary>
        /// Request ID = 0x00
        /// </summary>
        public const int REQUEST_HEAD = 0x00;
        /// <summary>
        /// Response ID = 0x00
        /// </summary>
        public const int RESPONSE_HEAD = 0x00;
        #endregion

        /////////////////////////////////Answer@SU_BA
        #region
        //Command Reply
        //Answer
        public const int RST_401_0x00000011 = 0x11;

        //Confirmed Reply,指示已经收到命令并开始执行
        public const int RST_401_0x00000018 = 0x18;

        //Reply,执行完成
        public const int RST_401_0x00000020 = 0x20;
        //Reply,执行完成
        public const int RND_401_0x00000020 = 0x20;

        //For D0 Confirmed Reply,指示已经收到命令并开始执行
        public const int RST_401_0x00000021 = 0x21;
        /// <summary>
        /// Same value as RST_401_0x0000002D, which is used as a reply to 0x2E.
        /// </summary>
        public const int RND_401_0x0000002D = 0x2D;

        //For D1,收到命令
        public const int RND_401_0x00000021 = 0x21;


        //For Vend-Request Reply,
        public const int RST_401_0x00000023 = 0x23;

        //For Vend-Request 重发 Reply,
        public const int RND_401_0x00000022 = 0x22;

        //For Vend-Request重发 Reply,
        public const int RND_401_0x00000023 = 0x23;
        //For Negative-Unlock-Request Reply
        public const int RND_401_0x00000024 = 0x24;
        //For Last-Sale Reply
        public const int RND_401_0x00000026 = 0x26;
        //For Last-Sale重发 Reply
        public const int RND_401_0x00000025 = 0x25;

        //for C9  after request can return state[Vend is off];
        public const int RST_401_0x00000027 = 0x27;
        public const int RND_401_0x00000027 = 0x27;

        //for CA  after request can return state[Vend is on];
        public const int RST_401_0x00000028 = 0x28;
        public const int RND_401_0x00000028 = 0x28;

        //for CB  after request can return state[Vend is Cancelled]
        public const int RST_401_0x00000029 = 0x29;
        public const int RND_401_0x00000029 = 0x29;

        //Vend-Request Reply
        public const int RND_401_0x0000002A = 0x2A;
        //Negative-Unlock-Request Reply
        public const int RST_401_0x0000002B = 0x2B;

        public const int RND_401_0x0000002B = 0x2B;

        public const int RND_401_0x0000002C = 0x2C;

        //Vend-Cancel-Request Reply
        public const int RST_401_0x0000002D = 0x2D;

        //Reader-Config-Data Reply,设备适应软件响应数据433D
        public const int RST_401_0x0000002E = 0x2E;
        public const int RND_401_0x0000002E = 0x2E;

        /// <summary>
        /// RST and RND 0x31 are the same value; FollowMsgID keys 0x31 under the RST name.
        /// </summary>
        public const int RST_401_0x00000031 = 0x31;
        //Reader-ID-Request Reply
        public const int RST_401_0x00000036 = 0x36;

        //Reader-Enable Reply
        public const int RST_401_0x00000037 = 0x37;

        //Reader-Config-Data Reply 序列号响应数据 4730
        public const int RND_401_0x00000030 = 0x30;

        //Reader-Disable Reply
        public const int RND_401_0x00000031 = 0x31;
        public const int RND_401_0x00000033 = 0x33;
        public const int RND_401_0x00000018 = 0x18;

        //Reader-ID-Request Reply
        public const int RST_401_0x00000032 = 0x32;
        public const int RND_401_0x00000032 = 0x32;

        //Reader-Enable Reply
        public const int RST_401_0x00000034 = 0x34;


        //Reader-Software-Version Reply
        public const int RST_401_0x00000038 = 0x38;
        public const int RND_401_0x00000038 = 0x38;

        //SHOW16  Display 命令的答复
        public const int RST_401_0x0000003A = 0x3A;
        public const int RND_401_0x0000003A = 0x3A;

        //Cold-Rest Reply
        public const int RST_401_0x00000040 = 0x40;
        public const int RND_401_0x00000040 = 0x40;

        //Output-Line-Reset Reply
        public const int RST_401_0x00000041 = 0x41;
        public const int RND_401_0x00000041 = 0x41;

        //53 00 01 00 3B01 0102
        public const int RST_401_0x00000042 = 0x42;

        //Output-Line-Set
        public const int RST_401_0x00000044 = 0x44;
        public const int RND_401_0x00000044 = 0x44;

        //Output-Line-Pulse
        public const int RST_401_0x00000045 = 0x45;
        public const int RND_401_0x00000045 = 0x45;

        //Output-Line-Read Reply
        public const int RST_401_0x00000046 = 0x46;

        //Output-Line-LED-Control Reply
        public const int RST_401_0x00000047 = 0x47;
        public const int RND_401_0x00000047 = 0x47;

        //SetBaudRate Reply, D6D0B0CA301B
        public const int RST_401_0x00000048 = 0x48;
        public const int RND_401_0x00000048 = 0x48;

        //Encyrption-Key Reply
        public const int RST_401_0x00000049 = 0x49;

        //Microcontroller-Type Reply
        public const int RST_401_0x00000057 = 0x57;
        public const int RND_401_0x00000057 = 0x57;

        //Device-Config-Set Reply
        public const int RST_401_0x00000058 = 0x58;
        public const int RND_401_0x00000058 = 0x58;

        //
        public const int RST_401_0x00000059 = 0x59;
        public const int RND_401_0x00000059 = 0x59;

        //Request for Microcontroller ROM check Reply
        public const int RST_401_0x0000005B = 0x5B;
        public const int RND_401_0x0000005B = 0x5B;

        //Request for Microcontroller RAM check Reply
        public const int RST_401_0x0000005C = 0x5C;
        public const int RND_401_0x0000005C = 0x5C;

        //Request for Microcontroller RAM check(失败) Reply
        public const int RST_401_0x0000005D = 0x5D;

        //D3
        public const int RST_401_0x0000004A = 0x4A;
        public const int RND_401_0x0000004A = 0x4A;

        //Status-Request Reply
        public const int RST_401_0x0000004C = 0x4C;
        public const int RND_401_0x0000004C = 0x4C;

        //Read-Buffered-Stastistic Reply
        public const int RST_401_0x0000004D = 0x4D;
        public const int RND_401_0x0000004D = 0x4D;

        //Read-Card-Data Reply
        public const int RST_401_0x0000004E = 0x4E;
        public const int RND_401_0x0000004E = 0x4E;

        //Software No.11/0F Reply
        public const int RST_401_0x0000004F = 0x4F;
        public const int RND_401_0x0000004F = 0x4F;

        //Software No.11E/10 Reply
        public const int RST_401_0x00000051 = 0x51;
        public const int RND_401_0x00000051 = 0x51;

        //Software No.11D Reply
        public const int RST_401_0x00000052 = 0x52;
        public const int RND_401_0x00000052 = 0x52;

        //BCR Reply
        public const int RST_401_0x00000053 = 0x53;
        public const int RND_401_0x00000053 = 0x53;

        // RST_0x00000054  A9 00 06 00 5400160001
        public const int RST_401_0x00000054 = 0x54;
        public const int RND_401_0x00000054 = 0x54;

        //Software No.50 Reply
        public const int RST_401_0x00000055 = 0x55;
        public const int RND_401_0x00000055 = 0x55;

        //Maintenance menu Reply
        public const int RST_401_0x0000005A = 0x5A;
        public const int RND_401_0x0000005A = 0x5A;

        //Reset-Microcontroller Reply
        public const int RST_401_0x0000005E = 0x5E;
        public const int RND_401_0x0000005E = 0x5E;

        public const int RST_401_0x0000005F = 0x5F;

        //Coin-Request Reply pc uplink coin
        public const int RND_401_0x00000060 = 0x60;

        //Notes-Request
        public const int RND_401_0x00000061 = 0x61;

        //Advanced-Bill-Request
        public const int RND_401_0x00000064 = 0x64;

        //iButton-Key-Request Reply
        public const int RND_401_0x00000065 = 0x65;

        //IButton-Read
        public const int RND_401_0x0000006E = 0x6E;

        //Item-Reqeust
        public const int RST_401_0x00000074 = 0x74;
        public const int RND_401_0x00000074 = 0x74;

        //Cash-Request
        public const int RST_401_0x00000078 = 0x78;
        public const int RND_401_0x00000078 = 0x78;

        //Cash-Request 重发 没有使用
        public const int RST_401_0x00000079 = 0x79;
        public const int RND_401_0x00000079 = 0x79;

        //Cash Request 2nd
        public const int RST_401_0x0000007A = 0x7A;
        public const int RND_401_0x0000007A = 0x7A;

        //Software No.76
        public const int RST_401_0x00000076 = 0x76;
        public const int RND_401_0x00000076 = 0x76;



        /// <summary>
        /// D5 Node 1(读EEPROM)里面的内容 指令 ：PC->401 D5 00 02 02 0001636304 
        /// 401->PC    A90006005000000161 会重发 A900060050000001610D
        /// 在PC内部 5500160040000100 PC->401 5500160040000101 
        /// 401->PC A9 00 06 00 53 00 16 00 40 00 01 00 6104 Response
        /// 401->PC A9 00 06 00 5400160040000100 Confirm Reply            
        /// </summary>
        public const int RST_401_0x0000000A = 0x0A;//10


        /// <summary>
        /// 发牌机 6A00 6400016D04  A90007006A000064000464B1
        /// RND 6A00 640010000AFD02A4A1  un seen 
        /// </summary>
        public const int RND_401_0x0000006A = 0x6A;//106

        #endregion



        /// <summary>
        /// D1 SEND 与 COMFIRM REQUEST "A4 0004 00 D1 19" 错误地返回了 A90006004800000000，正确的：A9 00 06 00 48 00 00 00 88
        /// </summary>
        public const int RST_401_0x00000006 = 0x06; //6


        /// <summary>
        /// 发牌机 A4 00 04 00 10 0A B9
        /// </summary>
        public const int RND_401_0x0000000A = 0x0A;

        /// <summary>
        /// Holds only constants; instances carry no state.
        /// </summary>
        public MessageID401()
        {

        }
    }
}
