/*
 * Defines the integer message IDs used to tag requests and replies, grouped by service or
 * card-reader family. Each family has a request head and a response head, and each command ID is
 * formed by ORing a small command number into the head, so the low bits select the command and the
 * high bits select the family and direction. A request and its reply carry the same command
 * number, which is how the paired constants line up. The class holds only const fields, so there
 * is no state, no method and no call order to respect.
 */
using System;

namespace Selnetix.YKT.Comm
{
    /// <summary>
    /// Every member is a C# const, so each value is copied into calling code when that code is
    /// compiled; a changed number reaches another assembly only after that assembly is rebuilt. The
    /// same property lets these names be used directly as case labels in a switch over a received
    /// ID. The value ranges of the families do not overlap: generic requests use 0x0001–0x00FF and
    /// 0xF001–0xF00E, SDK 0x1001–0x2F05, LED 0x3001–0x4005, U20C 0x5001–0x6008, DK402
    /// 0x40201–0x502FF, S7 0x60201–0x70225, and the F390, F396, F398, BH804 and CU5816A families
    /// lie higher still.
    /// </summary>
    public class YKTMessageID
    {

        #region 消息头标识定义

        /// <summary>
        /// 0x00000000  Request
        /// </summary>
        public const int REQUEST_HEAD = 0x00000000;
        /// <summary>
        /// 0x00010000  Respose
        /// </summary>
        public const int RESPONSE_HEAD = 0x00010000;

        /// <summary>
        /// 4096 0x00001000  SDK Request
        /// </summary>
        public const int REQUEST_SDK_HEAD = 0x00001000;
        /// <summary>
        /// 8192  0x00002000  SDK Respose
        /// </summary>
        public const int RESPONSE_SDK_HEAD = 0x00002000;

        /// <summary>
        /// 262656 0x00040200  DK402 Request
        /// </summary>
        public const int REQUEST_DK402_HEAD = 0x00040200;
        /// <summary>
        /// 328192 0x00050200  DK402 Respose
        /// </summary>
        public const int RESPONSE_DK402_HEAD = 0x00050200;

        /// <summary>
        /// 393728  0x00060200  S7 Request
        /// </summary>
        public const int REQUEST_S7_HEAD = 0x00060200;
        /// <summary>
        /// 459264  0x00070200  S7 Respose
        /// </summary>
        public const int RESPONSE_S7_HEAD = 0x00070200;

        /// <summary>
        /// 饭卡 0x00804000  BH804 Request
        /// </summary>
        public const int REQUEST_BH804_HEAD = 0x00804000;
        /// <summary>
        /// 饭卡 0x00904000  BH804 Respose
        /// </summary>
        public const int RESPONSE_BH804_HEAD = 0x00904000;

        /// <summary>
        /// 92364800  0x05816000  CU5816A Request
        /// </summary>
        public const int REQUEST_CU5816A_HEAD = 0x05816000;
        /// <summary>
        /// 109142016  0x06816000  CU5816A Respose
        /// </summary>
        public const int RESPONSE_CU5816A_HEAD = 0x06816000;

        /// <summary>
        /// 3735552  0x00390000  F390 Request
        /// </summary>
        public const int REQUEST_F390_HEAD = 0x00390000;
        /// <summary>
        /// 4784128  0x00490000  F390 Respose
        /// </summary>
        public const int RESPONSE_F390_HEAD = 0x00490000;

        /// <summary>
        ///  0x00398000  F398 Request
        /// </summary>
        public const int REQUEST_F398_HEAD = 0x00398000;
        /// <summary>
        ///  0x00498000  F398 Respose
        /// </summary>
        public const int RESPONSE_F398_HEAD = 0x00498000;

        /// <summary>
        ///  0x00396000  F396 Request
        /// </summary>
        public const int REQUEST_F396_HEAD = 0x00396000;
        /// <summary>
        ///  0x00496000  F396 Respose
        /// </summary>
        public const int RESPONSE_F396_HEAD = 0x00496000;

        /// <summary>
        /// 0x00003000  LED Request
        /// </summary>
        public const int REQUEST_LED_HEAD = 0x00003000;
        /// <summary>
        /// 0x00004000  LED Respose
        /// </summary>
        public const int RESPONSE_LED_HEAD = 0x00004000;

        /// <summary>
        /// 0x00005000  U20C Request
        /// </summary>
        public const int REQUEST_U20C_HEAD = 0x00005000;
        /// <summary>
        /// 0x00006000  U20C Respose
        /// </summary>
        public const int RESPONSE_U20C_HEAD = 0x00006000;
        #endregion

        #region 一卡通系统提供数据服务的消息Id
        /// <summary>
        /// 读当前文件版本(SubVersion)
        /// </summary>
        public const int YKT_0x00000001 = REQUEST_HEAD | 0x0001 ;
        /// <summary>
        /// The generic service IDs use REQUEST_HEAD, which is zero, so a request equals its bare
        /// command number (0x00000001 here). The reply ORs in RESPONSE_HEAD, giving 0x00010001.
        /// Because ORing with zero changes nothing, request and reply in this block differ only in
        /// bit 0x00010000: clearing that bit on a reply gives back its request.
        /// </summary>
        public const int YKT_0x00010001 = RESPONSE_HEAD | 0x0001;

        /// <summary>
        /// 读下一区块
        /// </summary>
        public const int YKT_0x00000002 = REQUEST_HEAD | 0x0002;
        /// <summary>
        /// Reply to the read-next-block request: 0x00010000 | 0x0002 = 0x00010002. Command 0x0001
        /// reads the current SubVersion and 0x0002 steps to the next block, so both sides of the
        /// exchange can be told apart by the low word alone.
        /// </summary>
        public const int YKT_0x00010002 = RESPONSE_HEAD | 0x0002;

        /// <summary>
        /// 请求文件数据
        /// </summary>
        public const int YKT_0x00000003 = REQUEST_HEAD | 0x0003;
        /// <summary>
        /// File-data request 0x00000003 and reply 0x00010003. The command number sits in the low 16
        /// bits and has to stay below 0x10000 for this scheme to work: a number of 0x10000 or more
        /// would set the response bit itself and make a request look like a reply.
        /// </summary>
        public const int YKT_0x00010003 = RESPONSE_HEAD | 0x0003;

        /// <summary>
        /// 读File文件原始YDT
        /// </summary>
        public const int YKT_0x00000004 = REQUEST_HEAD | 0x0004;
        /// <summary>
        /// Raw file read is 0x0004 here and the matching raw file write is 0x000B further down, so
        /// their replies, 0x00010004 and 0x0001000B, differ in the low word even though both move
        /// the same kind of raw file data.
        /// </summary>
        public const int YKT_0x00010004 = RESPONSE_HEAD | 0x0004;

        /// <summary>
        /// 读文件版本(FileType)
        /// </summary>
        public const int YKT_0x00000005 = REQUEST_HEAD | 0x0005;
        /// <summary>
        /// Reads the version by FileType: request 0x00000005, reply 0x00010005. This is a separate
        /// command from 0x0001, which reads the SubVersion, and from 0x000A, which sets a file
        /// version; the three differ only in their command number.
        /// </summary>
        public const int YKT_0x00010005 = RESPONSE_HEAD | 0x0005;

        /// <summary>
        /// 升级文件
        /// </summary>
        public const int YKT_0x00000006 = REQUEST_HEAD | 0x0006;
        /// <summary>
        /// File upgrade request 0x00000006 and reply 0x00010006, the last of the file-handling
        /// commands that start at 0x0001; the push commands follow at 0x0007.
        /// </summary>
        public const int YKT_0x00010006 = RESPONSE_HEAD | 0x0006;

        /// <summary>
        /// 订阅主动报文推送 
        /// </summary>
        public const int YKT_0x00000007 = REQUEST_HEAD | 0x0007;
        /// <summary>
        /// Subscribing to pushed messages (0x0007), the pushed message itself (0x0008) and the push
        /// acknowledgement (0x0009) are three consecutive command numbers, each with its own
        /// request and reply ID; this pair is 0x00000007 and 0x00010007.
        /// </summary>
        public const int YKT_0x00010007 = RESPONSE_HEAD | 0x0007;


        /// <summary>
        /// 一卡通主动报文推送
        /// </summary>
        public const int YKT_0x00000008 = REQUEST_HEAD | 0x0008;
        /// <summary>
        /// The pushed message is still declared with REQUEST_HEAD like every other generic request,
        /// so its value is 0x00000008 and its reply 0x00010008; the direction bit alone separates
        /// the two.
        /// </summary>
        public const int YKT_0x00010008 = RESPONSE_HEAD | 0x0008;

        /// <summary>
        /// 报文推送确认
        /// </summary>
        public const int YKT_0x00000009 = REQUEST_HEAD | 0x0009;
        /// <summary>
        /// Acknowledgement of a pushed message: request 0x00000009, reply 0x00010009. Its command
        /// number comes directly after the push itself (0x0008).
        /// </summary>
        public const int YKT_0x00010009 = RESPONSE_HEAD | 0x0009;

        /// <summary>
        /// 设置文件版本
        /// </summary>
        public const int YKT_0x0000000A = REQUEST_HEAD | 0x000A;
        /// <summary>
        /// Setting a file version is 0x000A, so request 0x0000000A and reply 0x0001000A; the names
        /// spell the value in hex, so the letter A stands for ten and is not part of a word.
        /// </summary>
        public const int YKT_0x0001000A = RESPONSE_HEAD | 0x000A;

        /// <summary>
        /// 写File文件原始YDT
        /// </summary>
        public const int YKT_0x0000000B = REQUEST_HEAD | 0x000B;
        /// <summary>
        /// Raw file write: request 0x0000000B, reply 0x0001000B. It is the write counterpart of
        /// command 0x0004 and keeps its own command number, so replies to reads and writes never
        /// share an ID.
        /// </summary>
        public const int YKT_0x0001000B = RESPONSE_HEAD | 0x000B;

        /// <summary>
        /// 读BatchNum请求授权
        /// </summary>
        public const int YKT_0x0000000C = REQUEST_HEAD | 0x000C;
        /// <summary>
        /// BatchNum authorization request 0x0000000C and reply 0x0001000C.
        /// </summary>
        public const int YKT_0x0001000C = RESPONSE_HEAD | 0x000C;

        /// <summary>
        /// Command numbers 0x000D to 0x000F carry no description; they follow the same pattern,
        /// giving requests 0x0000000D–0x0000000F and replies 0x0001000D–0x0001000F, and they keep
        /// the run of generic numbers unbroken up to 0x0010.
        /// </summary>
        public const int YKT_0x0000000D = REQUEST_HEAD | 0x000D;
        public const int YKT_0x0001000D = RESPONSE_HEAD | 0x000D;
        public const int YKT_0x0000000E = REQUEST_HEAD | 0x000E;
        public const int YKT_0x0001000E = RESPONSE_HEAD | 0x000E;
        public const int YKT_0x0000000F = REQUEST_HEAD | 0x000F;
        public const int YKT_0x0001000F = RESPONSE_HEAD | 0x000F;

        /// <summary>
        /// 下载参数
        /// </summary>
        public const int YKT_0x00000010 = REQUEST_HEAD | 0x0010;
        /// <summary>
        /// Hex 0x10 is decimal 16, so this parameter download is the sixteenth generic command;
        /// request 0x00000010, reply 0x00010010. All names in this block spell their value in hex
        /// digits.
        /// </summary>
        public const int YKT_0x00010010 = RESPONSE_HEAD | 0x0010;

        /// <summary>
        /// 读帐户信息
        /// </summary>
        public const int YKT_0x00000011 = REQUEST_HEAD | 0x0011;
        /// <summary>
        /// Account information read: request 0x00000011, reply 0x00010011. The account commands run
        /// from here through 0x0019 with consecutive numbers.
        /// </summary>
        public const int YKT_0x00010011 = RESPONSE_HEAD | 0x0011;

        /// <summary>
        /// 帐户充值
        /// </summary>
        public const int YKT_0x00000012 = REQUEST_HEAD | 0x0012;
        /// <summary>
        /// Account recharge, 0x00000012 and 0x00010012. Its reversal is a separate command, 0x0013,
        /// declared right below.
        /// </summary>
        public const int YKT_0x00010012 = RESPONSE_HEAD | 0x0012;

        /// <summary>
        /// 帐户冲正
        /// </summary>
        public const int YKT_0x00000013 = REQUEST_HEAD | 0x0013;
        /// <summary>
        /// Account reversal, 0x00000013 and 0x00010013, numbered directly after the recharge it
        /// reverses.
        /// </summary>
        public const int YKT_0x00010013 = RESPONSE_HEAD | 0x0013;

        /// <summary>
        /// 帐户消费
        /// </summary>
        public const int YKT_0x00000014 = REQUEST_HEAD | 0x0014;
        /// <summary>
        /// Account consumption is 0x0014 (request 0x00000014, reply 0x00010014); cancelling a
        /// consumption is a separate command, 0x0017.
        /// </summary>
        public const int YKT_0x00010014 = RESPONSE_HEAD | 0x0014;

        /// <summary>
        /// 日清处理
        /// </summary>
        public const int YKT_0x00000015 = REQUEST_HEAD | 0x0015;
        /// <summary>
        /// Daily settlement: request 0x00000015, reply 0x00010015. The on-site daily settlement
        /// further down uses its own number, 0x0024.
        /// </summary>
        public const int YKT_0x00010015 = RESPONSE_HEAD | 0x0015;

        /// <summary>
        /// 账户补贴
        /// </summary>
        public const int YKT_0x00000016 = REQUEST_HEAD | 0x0016;
        /// <summary>
        /// Account subsidy is 0x0016 and the subsidy cancellation is 0x0019, so each has its own
        /// request/reply pair: here 0x00000016 and 0x00010016.
        /// </summary>
        public const int YKT_0x00010016 = RESPONSE_HEAD | 0x0016;

        /// <summary>
        /// 消费撤消
        /// </summary>
        public const int YKT_0x00000017 = REQUEST_HEAD | 0x0017;
        /// <summary>
        /// Consumption cancellation, 0x00000017 and 0x00010017; it undoes command 0x0014.
        /// </summary>
        public const int YKT_0x00010017 = RESPONSE_HEAD | 0x0017;

        /// <summary>
        /// 读帐户余额
        /// </summary>
        public const int YKT_0x00000018 = REQUEST_HEAD | 0x0018;
        /// <summary>
        /// Balance read: request 0x00000018, reply 0x00010018. The cash-wallet balance has its own
        /// command, 0x003A.
        /// </summary>
        public const int YKT_0x00010018 = RESPONSE_HEAD | 0x0018;

        /// <summary>
        /// 补贴撤销
        /// </summary>
        public const int YKT_0x00000019 = REQUEST_HEAD | 0x0019;
        /// <summary>
        /// Subsidy cancellation, 0x00000019 and 0x00010019; it pairs with the subsidy command
        /// 0x0016.
        /// </summary>
        public const int YKT_0x00010019 = RESPONSE_HEAD | 0x0019;

        /// <summary>
        /// 现金消费/GTJ
        /// </summary>
        public const int YKT_0x0000001A = REQUEST_HEAD | 0x001A;
        /// <summary>
        /// Cash consumption: request 0x0000001A, reply 0x0001001A.
        /// </summary>
        public const int YKT_0x0001001A = RESPONSE_HEAD | 0x001A;

        /// <summary>
        /// 读终端/Reader信息
        /// </summary>
        public const int YKT_0x0000001B = REQUEST_HEAD | 0x001B;
        /// <summary>
        /// Terminal/Reader information read is 0x001B and the matching write is 0x001C; this read
        /// pair is 0x0000001B and 0x0001001B.
        /// </summary>
        public const int YKT_0x0001001B = RESPONSE_HEAD | 0x001B;

        /// <summary>
        /// 写终端/Reader信息
        /// </summary>
        public const int YKT_0x0000001C = REQUEST_HEAD | 0x001C;
        /// <summary>
        /// Terminal/Reader information write: 0x0000001C and 0x0001001C, one above the read.
        /// </summary>
        public const int YKT_0x0001001C = RESPONSE_HEAD | 0x001C;

        /// <summary>
        /// 读随机数
        /// </summary>
        public const int YKT_0x0000001D = REQUEST_HEAD | 0x001D;
        /// <summary>
        /// Random number read is 0x001D and write is 0x001E; the read pair is 0x0000001D and
        /// 0x0001001D.
        /// </summary>
        public const int YKT_0x0001001D = RESPONSE_HEAD | 0x001D;

        /// <summary>
        /// 写随机数
        /// </summary>
        public const int YKT_0x0000001E = REQUEST_HEAD | 0x001E;
        /// <summary>
        /// Random number write: request 0x0000001E, reply 0x0001001E.
        /// </summary>
        public const int YKT_0x0001001E = RESPONSE_HEAD | 0x001E;

        /// <summary>
        /// 强制写卡处理
        /// </summary>
        public const int YKT_0x0000001F = REQUEST_HEAD | 0x001F;
        /// <summary>
        /// Forced card write, 0x0000001F and 0x0001001F, the last command before the 0x0020
        /// loss-report group.
        /// </summary>
        public const int YKT_0x0001001F = RESPONSE_HEAD | 0x001F;

        /// <summary>
        /// 卡挂失
        /// </summary>
        public const int YKT_0x00000020 = REQUEST_HEAD | 0x0020;
        /// <summary>
        /// Card loss report is 0x0020 and unlock is 0x0021, two separate commands; 0x0036 further
        /// down handles both in one command. This pair is 0x00000020 and 0x00010020.
        /// </summary>
        public const int YKT_0x00010020 = RESPONSE_HEAD | 0x0020;

        /// <summary>
        /// 卡解挂
        /// </summary>
        public const int YKT_0x00000021 = REQUEST_HEAD | 0x0021;
        /// <summary>
        /// Card unlock, 0x00000021 and 0x00010021.
        /// </summary>
        public const int YKT_0x00010021 = RESPONSE_HEAD | 0x0021;

        /// <summary>
        /// 读采集端主备模式
        /// </summary>
        public const int YKT_0x00000022 = REQUEST_HEAD | 0x0022;
        /// <summary>
        /// Reads the collector's master/backup mode: 0x00000022 and 0x00010022. The SDK block
        /// declares the same operation as 0x00001006/0x00002006; the two pairs share no value.
        /// </summary>
        public const int YKT_0x00010022 = RESPONSE_HEAD | 0x0022;

        /// <summary>
        /// 写采集端主备模式 
        /// </summary>
        public const int YKT_0x00000023 = REQUEST_HEAD | 0x0023;
        /// <summary>
        /// Writes the collector's master/backup mode: 0x00000023 and 0x00010023; the SDK equivalent
        /// is 0x00001007/0x00002007.
        /// </summary>
        public const int YKT_0x00010023 = RESPONSE_HEAD | 0x0023;

        /// <summary>
        /// 现场日清 
        /// </summary>
        public const int YKT_0x00000024 = REQUEST_HEAD | 0x0024;
        /// <summary>
        /// On-site daily settlement, request 0x00000024 and reply 0x00010024, separate from the
        /// daily settlement command 0x0015.
        /// </summary>
        public const int YKT_0x00010024 = RESPONSE_HEAD | 0x0024;

        /// <summary>
        /// 带通讯参数的卡类型命令 
        /// </summary>
        public const int YKT_0x00000025 = REQUEST_HEAD | 0x0025;
        /// <summary>
        /// Card type command that carries communication parameters: 0x00000025 and 0x00010025.
        /// </summary>
        public const int YKT_0x00010025 = RESPONSE_HEAD | 0x0025;

        /// <summary>
        /// 条形码收集器收集消费统计数据接口 
        /// </summary>
        public const int YKT_0x00000026 = REQUEST_HEAD | 0x0026;
        /// <summary>
        /// Consumption statistics from the barcode collector: request 0x00000026, reply 0x00010026.
        /// </summary>
        public const int YKT_0x00010026 = RESPONSE_HEAD | 0x0026;

        /// <summary>
        /// 物品流通转帐 
        /// </summary>
        public const int YKT_0x00000027 = REQUEST_HEAD | 0x0027;
        /// <summary>
        /// Goods circulation transfer is 0x0027; its statistics query is the separate command
        /// 0x0029. This pair is 0x00000027 and 0x00010027.
        /// </summary>
        public const int YKT_0x00010027 = RESPONSE_HEAD | 0x0027;

        /// <summary>
        /// 查询交互机餐次统计 
        /// </summary>
        public const int YKT_0x00000028 = REQUEST_HEAD | 0x0028;
        /// <summary>
        /// Meal-period statistics query on the interaction machine: 0x00000028 and 0x00010028.
        /// </summary>
        public const int YKT_0x00010028 = RESPONSE_HEAD | 0x0028;

        /// <summary>
        /// 查询物品流通统计信息 
        /// </summary>
        public const int YKT_0x00000029 = REQUEST_HEAD | 0x0029;
        /// <summary>
        /// Goods circulation statistics query: 0x00000029 and 0x00010029.
        /// </summary>
        public const int YKT_0x00010029 = RESPONSE_HEAD | 0x0029;

        /// <summary>
        /// 商户现金存款 
        /// </summary>
        public const int YKT_0x0000002A = REQUEST_HEAD | 0x002A;
        /// <summary>
        /// Merchant cash deposit: 0x0000002A and 0x0001002A.
        /// </summary>
        public const int YKT_0x0001002A = RESPONSE_HEAD | 0x002A;

        /// <summary>
        /// 钱包转账 
        /// </summary>
        public const int YKT_0x0000002B = REQUEST_HEAD | 0x002B;
        /// <summary>
        /// Wallet-to-wallet transfer: 0x0000002B and 0x0001002B.
        /// </summary>
        public const int YKT_0x0001002B = RESPONSE_HEAD | 0x002B;

        /// <summary>
        /// 客户收集器初始化 
        /// </summary>
        public const int YKT_0x0000002C = REQUEST_HEAD | 0x002C;
        /// <summary>
        /// The customer collector commands start here at 0x002C (initialization) and continue
        /// through 0x002F; this pair is 0x0000002C and 0x0001002C.
        /// </summary>
        public const int YKT_0x0001002C = RESPONSE_HEAD | 0x002C;

        /// <summary>
        /// 客户收集器发送菜单 
        /// </summary>
        public const int YKT_0x0000002D = REQUEST_HEAD | 0x002D;
        /// <summary>
        /// Sends a menu to the customer collector: 0x0000002D and 0x0001002D. The menu query is a
        /// separate command, 0x0030.
        /// </summary>
        public const int YKT_0x0001002D = RESPONSE_HEAD | 0x002D;

        /// <summary>
        /// 客户收集器测试联机 
        /// </summary>
        public const int YKT_0x0000002E = REQUEST_HEAD | 0x002E;
        /// <summary>
        /// Online test of the customer collector: 0x0000002E and 0x0001002E.
        /// </summary>
        public const int YKT_0x0001002E = RESPONSE_HEAD | 0x002E;

        /// <summary>
        /// 客户收集器制收 
        /// setCasherTime 客户收集器设置时间 
        /// </summary>
        public const int YKT_0x0000002F = REQUEST_HEAD | 0x002F;
        /// <summary>
        /// One command number, 0x002F, carries both summaries shown above, including setting the
        /// collector's time; request 0x0000002F and reply 0x0001002F are the only IDs for it.
        /// </summary>
        public const int YKT_0x0001002F = RESPONSE_HEAD | 0x002F;

        /// <summary>
        /// 查询菜单 
        /// </summary>
        public const int YKT_0x00000030 = REQUEST_HEAD | 0x0030;
        /// <summary>
        /// Menu query: 0x00000030 and 0x00010030.
        /// </summary>
        public const int YKT_0x00010030 = RESPONSE_HEAD | 0x0030;

        /// <summary>
        /// 查询收集器收集的消费明细 
        /// </summary>
        public const int YKT_0x00000031 = REQUEST_HEAD | 0x0031;
        /// <summary>
        /// Query of consumption details gathered by the collector: 0x00000031 and 0x00010031.
        /// </summary>
        public const int YKT_0x00010031 = RESPONSE_HEAD | 0x0031;

        /// <summary>
        /// 客户收集器复合消费 
        /// </summary>
        public const int YKT_0x00000032 = REQUEST_HEAD | 0x0032;
        /// <summary>
        /// Compound consumption through the customer collector: 0x00000032 and 0x00010032.
        /// </summary>
        public const int YKT_0x00010032 = RESPONSE_HEAD | 0x0032;

        /// <summary>
        /// 读取持卡人个人状态 
        /// </summary>
        public const int YKT_0x00000033 = REQUEST_HEAD | 0x0033;
        /// <summary>
        /// Cardholder personal status read: 0x00000033 and 0x00010033.
        /// </summary>
        public const int YKT_0x00010033 = RESPONSE_HEAD | 0x0033;

        /// <summary>
        /// 读取金额无关的钱包信息 
        /// </summary>
        public const int YKT_0x00000034 = REQUEST_HEAD | 0x0034;
        /// <summary>
        /// Wallet information that excludes amounts: 0x00000034 and 0x00010034. The amount-bearing
        /// reads are 0x0018 and 0x003A.
        /// </summary>
        public const int YKT_0x00010034 = RESPONSE_HEAD | 0x0034;

        /// <summary>
        /// 用户钱包密码验证 
        /// </summary>
        public const int YKT_0x00000035 = REQUEST_HEAD | 0x0035;
        /// <summary>
        /// Wallet password check: 0x00000035 and 0x00010035.
        /// </summary>
        public const int YKT_0x00010035 = RESPONSE_HEAD | 0x0035;

        /// <summary>
        /// 卡挂失与解挂 
        /// </summary>
        public const int YKT_0x00000036 = REQUEST_HEAD | 0x0036;
        /// <summary>
        /// A single command, 0x0036, for both card loss report and unlock, besides the separate
        /// commands 0x0020 and 0x0021; values 0x00000036 and 0x00010036.
        /// </summary>
        public const int YKT_0x00010036 = RESPONSE_HEAD | 0x0036;

        /// <summary>
        /// 代理商户现金消费 
        /// </summary>
        public const int YKT_0x00000037 = REQUEST_HEAD | 0x0037;
        /// <summary>
        /// Agent merchant cash consumption: 0x00000037 and 0x00010037. The agent daily settlement
        /// follows as 0x0038.
        /// </summary>
        public const int YKT_0x00010037 = RESPONSE_HEAD | 0x0037;

        /// <summary>
        /// 代理商户日清 
        /// </summary>
        public const int YKT_0x00000038 = REQUEST_HEAD | 0x0038;
        /// <summary>
        /// Agent merchant daily settlement: 0x00000038 and 0x00010038.
        /// </summary>
        public const int YKT_0x00010038 = RESPONSE_HEAD | 0x0038;

        /// <summary>
        /// 查询商户代理第三方消费统计值 
        /// </summary>
        public const int YKT_0x00000039 = REQUEST_HEAD | 0x0039;
        /// <summary>
        /// Third-party consumption statistics kept by the agent merchant: 0x00000039 and
        /// 0x00010039.
        /// </summary>
        public const int YKT_0x00010039 = RESPONSE_HEAD | 0x0039;

        /// <summary>
        /// 读现金钱包余额 
        /// </summary>
        public const int YKT_0x0000003A = REQUEST_HEAD | 0x003A;
        /// <summary>
        /// Cash wallet balance read: 0x0000003A and 0x0001003A.
        /// </summary>
        public const int YKT_0x0001003A = RESPONSE_HEAD | 0x003A;

        /// <summary>
        /// 系统参数 
        /// </summary>
        public const int YKT_0x0000003B = REQUEST_HEAD | 0x003B;
        /// <summary>
        /// System parameters, 0x0000003B and 0x0001003B, the highest command number in the service
        /// block; the collector block below starts at 0x00FD.
        /// </summary>
        public const int YKT_0x0001003B = RESPONSE_HEAD | 0x003B;
        #endregion

        #region 一卡通系统采集通讯端消息Id(0x000000FD - 0x000000FF)
        /// <summary>
        /// 读注册表图标
        /// </summary>
        public const int YKT_0x000000FD = 0x000000FD;
        /// <summary>
        /// These three requests are written as plain literals without REQUEST_HEAD. Since
        /// REQUEST_HEAD is zero the result is the same, so the request is 0x000000FD and the reply
        /// RESPONSE_HEAD | 0xFD is 0x000100FD. They sit at the top of the low byte, far above the
        /// service commands that end at 0x003B.
        /// </summary>
        public const int YKT_0x000100FD = RESPONSE_HEAD | 0x000000FD;

        /// <summary>
        /// 卡类型观察端认证
        /// </summary>
        public const int YKT_0x000000FE = 0x000000FE;
        /// <summary>
        /// Card type observer authentication: request 0x000000FE, reply 0x000100FE.
        /// </summary>
        public const int YKT_0x000100FE = RESPONSE_HEAD | 0x000000FE;

        /// <summary>
        /// 登陆
        /// </summary>
        public const int YKT_0x000000FF = 0x000000FF;
        /// <summary>
        /// Login uses the largest value in the low byte: request 0x000000FF, reply 0x000100FF. A
        /// service command numbered 0xFD, 0xFE or 0xFF would have the same value as one of these
        /// three IDs.
        /// </summary>
        public const int YKT_0x000100FF = RESPONSE_HEAD | 0x000000FF;
        #endregion

        #region SDK(0x00001000-0x000010FF)
        /// <summary>
        /// 获取授权码  GetAuthCode
        /// </summary>
        public const int SDK_0x00000001 = 0x00001001;
        /// <summary>
        /// SDK IDs are written as full literals. Requests are REQUEST_SDK_HEAD plus the command
        /// (0x00001001 for GetAuthCode) and replies are RESPONSE_SDK_HEAD plus the same command
        /// (0x00002001), so an SDK reply is its request plus 0x1000. The names follow the pattern
        /// of the generic block, but the values are the ones shown.
        /// </summary>
        public const int SDK_0x00010001 = 0x00002001;

        /// <summary>
        /// 注销    Logout
        /// </summary>
        public const int SDK_0x00000002 = 0x00001002;
        /// <summary>
        /// Logout: request 0x00001002, reply 0x00002002.
        /// </summary>
        public const int SDK_0x00010002 = 0x00002002;

        /// <summary>
        /// 自动授权更新 ProAutoUpdate
        /// </summary>
        public const int SDK_0x00000003 = 0x00001003;
        /// <summary>
        /// Automatic authorization update: 0x00001003 and 0x00002003.
        /// </summary>
        public const int SDK_0x00010003 = 0x00002003;

        /// <summary>
        /// 静态DLL调用 ProCallDll
        /// </summary>
        public const int SDK_0x00000004 = 0x00001004;
        /// <summary>
        /// Static DLL call, 0x00001004 and 0x00002004. The result of a DLL call is sent back under
        /// its own command, 0x00001013.
        /// </summary>
        public const int SDK_0x00010004 = 0x00002004;

        /// <summary>
        /// 获取客户端列表 GetClientList
        /// </summary>
        public const int SDK_0x00000005 = 0x00001005;
        /// <summary>
        /// Client list retrieval: 0x00001005 and 0x00002005.
        /// </summary>
        public const int SDK_0x00010005 = 0x00002005;

        /// <summary>
        /// 读采集端主备模式 ReadLocalModel
        /// </summary>
        public const int SDK_0x00000006 = 0x00001006;
        /// <summary>
        /// Reads the collector's master/backup mode through the SDK: 0x00001006 and 0x00002006. The
        /// generic block has its own pair for this operation, 0x00000022/0x00010022.
        /// </summary>
        public const int SDK_0x00010006 = 0x00002006;

        /// <summary>
        /// 写采集端主备模式 WriteLocalModel
        /// </summary>
        public const int SDK_0x00000007 = 0x00001007;
        /// <summary>
        /// Writes the collector's master/backup mode through the SDK: 0x00001007 and 0x00002007.
        /// </summary>
        public const int SDK_0x00010007 = 0x00002007;

        /// <summary>
        /// 读一卡通上标识节点的序列号 FirstReadReaderNo
        /// </summary>
        public const int SDK_0x00000008 = 0x00001008;
        /// <summary>
        /// Reads the serial number of the node marked on the card system: 0x00001008 and
        /// 0x00002008.
        /// </summary>
        public const int SDK_0x00010008 = 0x00002008;

        /// <summary>
        /// 校园一卡通接口DLL调用 CsysYDTInterface
        /// </summary>
        public const int SDK_0x00000009 = 0x00001009;
        /// <summary>
        /// Both this command and 0x000A carry the interface name CsysYDTInterface in their
        /// summaries, but their values differ: 0x00001009/0x00002009 here and 0x0000100A/0x0000200A
        /// below.
        /// </summary>
        public const int SDK_0x00010009 = 0x00002009;

        /// <summary>
        /// 扩展接口DLL调用 CsysYDTInterface
        /// </summary>
        public const int SDK_0x0000000A = 0x0000100A;
        /// <summary>
        /// Extension interface DLL call: 0x0000100A and 0x0000200A.
        /// </summary>
        public const int SDK_0x0001000A = 0x0000200A;

        /// <summary>
        /// 脱机写卡更新报文
        /// </summary>
        public const int SDK_0x0000000B = 0x0000100B;
        /// <summary>
        /// Offline card-write update message: 0x0000100B and 0x0000200B.
        /// </summary>
        public const int SDK_0x0001000B = 0x0000200B;
        /// <summary>
        /// Command numbers 0x000C to 0x000F have no description; their values continue the
        /// sequence, 0x0000100C–0x0000100F for requests and 0x0000200C–0x0000200F for replies.
        /// </summary>
        public const int SDK_0x0000000C = 0x0000100C;
        public const int SDK_0x0001000C = 0x0000200C;
        public const int SDK_0x0000000D = 0x0000100D;
        public const int SDK_0x0001000D = 0x0000200D;
        public const int SDK_0x0000000E = 0x0000100E;
        public const int SDK_0x0001000E = 0x0000200E;
        public const int SDK_0x0000000F = 0x0000100F;
        public const int SDK_0x0001000F = 0x0000200F;

        /// <summary>
        /// 申请加入
        /// </summary>
        public const int SDK_0x00000010 = 0x00001010;
        /// <summary>
        /// Join application: 0x00001010 and 0x00002010. Withdrawing the application is the next
        /// number, 0x0011.
        /// </summary>
        public const int SDK_0x00010010 = 0x00002010;

        /// <summary>
        /// 取消申请加入
        /// </summary>
        public const int SDK_0x00000011 = 0x00001011;
        /// <summary>
        /// Withdraws a join application: 0x00001011 and 0x00002011.
        /// </summary>
        public const int SDK_0x00010011 = 0x00002011;

        /// <summary>
        /// 确认报警处理
        /// </summary>
        public const int SDK_0x00000012 = 0x00001012;
        /// <summary>
        /// Alarm handling confirmation: 0x00001012 and 0x00002012.
        /// </summary>
        public const int SDK_0x00010012 = 0x00002012;

        /// <summary>
        /// DLL调用结果回发    SDKCallDllResult
        /// </summary>
        public const int SDK_0x00000013 = 0x00001013;
        /// <summary>
        /// Sends back the result of a DLL call: 0x00001013 and 0x00002013.
        /// </summary>
        public const int SDK_0x00010013 = 0x00002013;

        /// <summary>
        /// 用户名修改    ChangePassword
        /// </summary>
        public const int SDK_0x00000014 = 0x00001014;
        /// <summary>
        /// ChangePassword: request 0x00001014, reply 0x00002014.
        /// </summary>
        public const int SDK_0x00010014 = 0x00002014;

        /// <summary>
        /// 添加用户
        /// </summary>
        public const int SDK_0x00000015 = 0x00001015;
        /// <summary>
        /// Adds a user: 0x00001015 and 0x00002015, the highest numbered SDK request/reply pair.
        /// </summary>
        public const int SDK_0x00010015 = 0x00002015;

        /// <summary>
        /// 内存数据库命令
        /// </summary>
        public const int SDK_0x00000F01 = 0x00002F01;
        /// <summary>
        /// The in-memory database commands take the values 0x00002F01 to 0x00002F05, inside the
        /// 0x00002xxx range marked by RESPONSE_SDK_HEAD. Each is declared as a single constant, not
        /// as a request/reply pair.
        /// </summary>
        public const int SDK_0x00000F02 = 0x00002F02;
        public const int SDK_0x00000F03 = 0x00002F03;
        public const int SDK_0x00000F04 = 0x00002F04;
        public const int SDK_0x00000F05 = 0x00002F05;
        #endregion

        #region 高尔特DK402卡读写器模块对应卡上标识节点的请求指令消息头标识定义
        /// <summary>
        /// 读卡片内信息
        /// </summary>
        public const int YKT_0x00040201 = REQUEST_DK402_HEAD | 0x0001;
        /// <summary>
        /// DK402 reader commands: REQUEST_DK402_HEAD 0x00040200 OR 0x0001 gives 0x00040201, and the
        /// reply is 0x00050201. The reply head is the request head plus RESPONSE_HEAD's bit
        /// 0x00010000. The head's low byte is zero, so command numbers 0x00 to 0xFF fit without
        /// touching the head.
        /// </summary>
        public const int YKT_0x00050201 = RESPONSE_DK402_HEAD | 0x0001;

        /// <summary>
        /// 发卡初始化
        /// </summary>
        public const int YKT_0x00040202 = REQUEST_DK402_HEAD | 0x0002;
        /// <summary>
        /// Card issue initialization: 0x00040202 and 0x00050202.
        /// </summary>
        public const int YKT_0x00050202 = RESPONSE_DK402_HEAD | 0x0002;

        /// <summary>
        /// 金额初始化
        /// </summary>
        public const int YKT_0x00040203 = REQUEST_DK402_HEAD | 0x0003;
        /// <summary>
        /// Amount initialization: 0x00040203 and 0x00050203.
        /// </summary>
        public const int YKT_0x00050203 = RESPONSE_DK402_HEAD | 0x0003;

        /// <summary>
        /// 读金额
        /// </summary>
        public const int YKT_0x00040204 = REQUEST_DK402_HEAD | 0x0004;
        /// <summary>
        /// Amount read: 0x00040204 and 0x00050204.
        /// </summary>
        public const int YKT_0x00050204 = RESPONSE_DK402_HEAD | 0x0004;

        /// <summary>
        /// 扣款
        /// </summary>
        public const int YKT_0x00040205 = REQUEST_DK402_HEAD | 0x0005;
        /// <summary>
        /// Deduction: 0x00040205 and 0x00050205.
        /// </summary>
        public const int YKT_0x00050205 = RESPONSE_DK402_HEAD | 0x0005;

        /// <summary>
        /// 写卡片内信息
        /// </summary>
        public const int YKT_0x00040206 = REQUEST_DK402_HEAD | 0x0006;
        /// <summary>
        /// Write of on-card information: 0x00040206 and 0x00050206. Command 0x0010 below carries
        /// the same summary but has its own values, 0x00040210/0x00050210.
        /// </summary>
        public const int YKT_0x00050206 = RESPONSE_DK402_HEAD | 0x0006;

        /// <summary>
        /// 写卡客户信息
        /// </summary>
        public const int YKT_0x00040207 = REQUEST_DK402_HEAD | 0x0007;
        /// <summary>
        /// Write of customer information to the card: 0x00040207 and 0x00050207.
        /// </summary>
        public const int YKT_0x00050207 = RESPONSE_DK402_HEAD | 0x0007;

        /// <summary>
        /// 初始化授权扇区(算法标识FFFF/2231)
        /// </summary>
        public const int YKT_0x00040208 = REQUEST_DK402_HEAD | 0x0008;
        /// <summary>
        /// Authorization sector initialization: 0x00040208 and 0x00050208.
        /// </summary>
        public const int YKT_0x00050208 = RESPONSE_DK402_HEAD | 0x0008;

        /// <summary>
        /// 读终端信息
        /// </summary>
        public const int YKT_0x00040209 = REQUEST_DK402_HEAD | 0x0009;
        /// <summary>
        /// Terminal information: the read is 0x0009 and the write is 0x000A, giving
        /// 0x00040209/0x00050209 for the read.
        /// </summary>
        public const int YKT_0x00050209 = RESPONSE_DK402_HEAD | 0x0009;

        /// <summary>
        /// 写终端终端信息
        /// </summary>
        public const int YKT_0x0004020A = REQUEST_DK402_HEAD | 0x000A;
        /// <summary>
        /// Terminal information write: 0x0004020A and 0x0005020A.
        /// </summary>
        public const int YKT_0x0005020A = RESPONSE_DK402_HEAD | 0x000A;

        /// <summary>
        /// 读唯一的终端设备的特殊标示信息(CSUPTID)
        /// </summary>
        public const int YKT_0x0004020B = REQUEST_DK402_HEAD | 0x000B;
        /// <summary>
        /// Reads the terminal's unique identifier: 0x0004020B and 0x0005020B.
        /// </summary>
        public const int YKT_0x0005020B = RESPONSE_DK402_HEAD | 0x000B;

        /// <summary>
        /// 写卡系统参数区 u20c-4020B
        /// </summary>
        public const int YKT_0x0004020C = REQUEST_DK402_HEAD | 0x000C;
        /// <summary>
        /// The card system parameter area is written with 0x000C and read with 0x000D, the reverse
        /// of the terminal pair just above, where the read comes first. This write pair is
        /// 0x0004020C and 0x0005020C.
        /// </summary>
        public const int YKT_0x0005020C = RESPONSE_DK402_HEAD | 0x000C;

        /// <summary>
        /// 读卡系统参数区 u20c-4020B
        /// </summary>
        public const int YKT_0x0004020D = REQUEST_DK402_HEAD | 0x000D;
        /// <summary>
        /// Read of the card system parameter area: 0x0004020D and 0x0005020D.
        /// </summary>
        public const int YKT_0x0005020D = RESPONSE_DK402_HEAD | 0x000D;

        /// <summary>
        /// 写卡标识
        /// </summary>
        public const int YKT_0x0004020E = REQUEST_DK402_HEAD | 0x000E;
        /// <summary>
        /// Card flag write: 0x0004020E and 0x0005020E.
        /// </summary>
        public const int YKT_0x0005020E = RESPONSE_DK402_HEAD | 0x000E;

        /// <summary>
        /// 读卡片控制字 
        /// </summary>
        public const int YKT_0x0004020F = REQUEST_DK402_HEAD | 0x000F;
        /// <summary>
        /// Card control word read: 0x0004020F and 0x0005020F.
        /// </summary>
        public const int YKT_0x0005020F = RESPONSE_DK402_HEAD | 0x000F;

        /// <summary>
        /// 写卡片内信息
        /// </summary>
        public const int YKT_0x00040210 = REQUEST_DK402_HEAD | 0x0010;
        /// <summary>
        /// Same summary as command 0x0006, but the values 0x00040210/0x00050210 differ from
        /// 0x00040206/0x00050206, so only the constant, not the description, tells the two apart.
        /// </summary>
        public const int YKT_0x00050210 = RESPONSE_DK402_HEAD | 0x0010;

        /// <summary>
        /// 初始化钱包区(FAT+流水+消费统计)
        /// </summary>
        public const int YKT_0x00040211 = REQUEST_DK402_HEAD | 0x0011;
        /// <summary>
        /// Wallet area initialization: 0x00040211 and 0x00050211.
        /// </summary>
        public const int YKT_0x00050211 = RESPONSE_DK402_HEAD | 0x0011;

        /// <summary>
        /// 读卡内钱包信息
        /// </summary>
        public const int YKT_0x00040212 = REQUEST_DK402_HEAD | 0x0012;
        /// <summary>
        /// Read of the on-card wallet: 0x00040212 and 0x00050212.
        /// </summary>
        public const int YKT_0x00050212 = RESPONSE_DK402_HEAD | 0x0012;

        /// <summary>
        /// 拷贝钱包
        /// </summary>
        public const int YKT_0x00040213 = REQUEST_DK402_HEAD | 0x0013;
        /// <summary>
        /// Wallet copy: 0x00040213 and 0x00050213. Command 0x0024 below is also a wallet copy, with
        /// values 0x00040224/0x00050224.
        /// </summary>
        public const int YKT_0x00050213 = RESPONSE_DK402_HEAD | 0x0013;

        /// <summary>
        /// 写黄卡
        /// </summary>
        public const int YKT_0x00040214 = REQUEST_DK402_HEAD | 0x0014;
        /// <summary>
        /// Yellow card write: 0x00040214 and 0x00050214.
        /// </summary>
        public const int YKT_0x00050214 = RESPONSE_DK402_HEAD | 0x0014;

        /// <summary>
        /// 库存加减
        /// </summary>
        public const int YKT_0x00040215 = REQUEST_DK402_HEAD | 0x0015;
        /// <summary>
        /// Inventory add/subtract: 0x00040215 and 0x00050215.
        /// </summary>
        public const int YKT_0x00050215 = RESPONSE_DK402_HEAD | 0x0015;

        /// <summary>
        /// 卡片自定义命令
        /// </summary>
        public const int YKT_0x00040217 = REQUEST_DK402_HEAD | 0x0017;
        /// <summary>
        /// Command 0x0016 has no constant in this block, so the custom card command follows
        /// inventory as 0x0017: request 0x00040217, reply 0x00050217.
        /// </summary>
        public const int YKT_0x00050217 = RESPONSE_DK402_HEAD | 0x0017;

        /// <summary>
        /// 初始化老卡(CU7630+LMHC7638)
        /// </summary>
        public const int YKT_0x00040218 = REQUEST_DK402_HEAD | 0x0018;
        /// <summary>
        /// Old-card initialization: 0x00040218 and 0x00050218. The old-card commands run through
        /// 0x001F.
        /// </summary>
        public const int YKT_0x00050218 = RESPONSE_DK402_HEAD | 0x0018;

        /// <summary>
        /// 写卡芯片信息(CU7630)
        /// </summary>
        public const int YKT_0x00040219 = REQUEST_DK402_HEAD | 0x0019;
        /// <summary>
        /// Chip information write: 0x00040219 and 0x00050219.
        /// </summary>
        public const int YKT_0x00050219 = RESPONSE_DK402_HEAD | 0x0019;

        /// <summary>
        /// 写卡芯片参数(LMHC7638)
        /// </summary>
        public const int YKT_0x0004021A = REQUEST_DK402_HEAD | 0x001A;
        /// <summary>
        /// Chip parameter write: 0x0004021A and 0x0005021A.
        /// </summary>
        public const int YKT_0x0005021A = RESPONSE_DK402_HEAD | 0x001A;

        /// <summary>
        /// 写卡芯片钱包区(LMHC3498)
        /// </summary>
        public const int YKT_0x0004021B = REQUEST_DK402_HEAD | 0x001B;
        /// <summary>
        /// Chip wallet area write: 0x0004021B and 0x0005021B.
        /// </summary>
        public const int YKT_0x0005021B = RESPONSE_DK402_HEAD | 0x001B;

        /// <summary>
        /// 读卡片钱包金额信息(老卡)
        /// </summary>
        public const int YKT_0x0004021C = REQUEST_DK402_HEAD | 0x001C;
        /// <summary>
        /// Old-card wallet amount read: 0x0004021C and 0x0005021C.
        /// </summary>
        public const int YKT_0x0005021C = RESPONSE_DK402_HEAD | 0x001C;

        /// <summary>
        /// 读卡片内存储信息(老卡) 7E84 4063
        /// </summary>
        public const int YKT_0x0004021D = REQUEST_DK402_HEAD | 0x001D;
        /// <summary>
        /// Old-card stored information read: 0x0004021D and 0x0005021D.
        /// </summary>
        public const int YKT_0x0005021D = RESPONSE_DK402_HEAD | 0x001D;

        /// <summary>
        /// 写卡片内信息(老卡)
        /// </summary>
        public const int YKT_0x0004021E = REQUEST_DK402_HEAD | 0x001E;
        /// <summary>
        /// Old-card information write: 0x0004021E and 0x0005021E.
        /// </summary>
        public const int YKT_0x0005021E = RESPONSE_DK402_HEAD | 0x001E;

        /// <summary>
        /// 写卡片钱包区(老卡)
        /// </summary>
        public const int YKT_0x0004021F = REQUEST_DK402_HEAD | 0x001F;
        /// <summary>
        /// Old-card wallet area write: 0x0004021F and 0x0005021F, the last of the old-card group.
        /// </summary>
        public const int YKT_0x0005021F = RESPONSE_DK402_HEAD | 0x001F;

        /// <summary>
        /// 初始化4442模块
        /// </summary>
        public const int YKT_0x00040220 = REQUEST_DK402_HEAD | 0x0020;
        /// <summary>
        /// The 4442 module commands run from 0x0020 to 0x0023; initialization is 0x00040220 and
        /// 0x00050220.
        /// </summary>
        public const int YKT_0x00050220 = RESPONSE_DK402_HEAD | 0x0020;

        /// <summary>
        /// 读4442模块信息
        /// </summary>
        public const int YKT_0x00040221 = REQUEST_DK402_HEAD | 0x0021;
        /// <summary>
        /// 4442 module information read: 0x00040221 and 0x00050221.
        /// </summary>
        public const int YKT_0x00050221 = RESPONSE_DK402_HEAD | 0x0021;

        /// <summary>
        /// 增减4442钱包余额
        /// </summary>
        public const int YKT_0x00040222 = REQUEST_DK402_HEAD | 0x0022;
        /// <summary>
        /// Raises or lowers the 4442 wallet balance: 0x00040222 and 0x00050222.
        /// </summary>
        public const int YKT_0x00050222 = RESPONSE_DK402_HEAD | 0x0022;

        /// <summary>
        /// 4442模块消费
        /// </summary>
        public const int YKT_0x00040223 = REQUEST_DK402_HEAD | 0x0023;
        /// <summary>
        /// 4442 module consumption: 0x00040223 and 0x00050223.
        /// </summary>
        public const int YKT_0x00050223 = RESPONSE_DK402_HEAD | 0x0023;

        /// <summary>
        /// 钱包拷贝
        /// </summary>
        public const int YKT_0x00040224 = REQUEST_DK402_HEAD | 0x0024;
        /// <summary>
        /// Wallet copy, with values 0x00040224/0x00050224, distinct from command 0x0013.
        /// </summary>
        public const int YKT_0x00050224 = RESPONSE_DK402_HEAD | 0x0024;

        /// <summary>
        /// 复位卡片内钱包号
        /// </summary>
        public const int YKT_0x00040225 = REQUEST_DK402_HEAD | 0x0025;
        /// <summary>
        /// Resets the wallet number on the card: 0x00040225 and 0x00050225.
        /// </summary>
        public const int YKT_0x00050225 = RESPONSE_DK402_HEAD | 0x0025;

        /// <summary>
        /// 快速初始化对象(0x0800/3003)
        /// </summary>
        public const int YKT_0x00040226 = REQUEST_DK402_HEAD | 0x0026;
        /// <summary>
        /// Quick object initialization: 0x00040226 and 0x00050226.
        /// </summary>
        public const int YKT_0x00050226 = RESPONSE_DK402_HEAD | 0x0026;

        /// <summary>
        /// 钱包存款(0x0600/3003)
        /// </summary>
        public const int YKT_0x00040227 = REQUEST_DK402_HEAD | 0x0027;
        /// <summary>
        /// Wallet deposit: 0x00040227 and 0x00050227.
        /// </summary>
        public const int YKT_0x00050227 = RESPONSE_DK402_HEAD | 0x0027;

        /// <summary>
        /// 钱包透支余额转补贴(0x0400/3003)
        /// </summary>
        public const int YKT_0x00040228 = REQUEST_DK402_HEAD | 0x0028;
        /// <summary>
        /// Moves an overdrawn wallet balance into subsidy: 0x00040228 and 0x00050228.
        /// </summary>
        public const int YKT_0x00050228 = RESPONSE_DK402_HEAD | 0x0028;

        /// <summary>
        /// 钱包消费统计(0x0900/3003)
        /// </summary>
        public const int YKT_0x00040229 = REQUEST_DK402_HEAD | 0x0029;
        /// <summary>
        /// Wallet consumption statistics: 0x00040229 and 0x00050229.
        /// </summary>
        public const int YKT_0x00050229 = RESPONSE_DK402_HEAD | 0x0029;

        /// <summary>
        /// 恢复消费流水
        /// </summary>
        public const int YKT_0x0004022A = REQUEST_DK402_HEAD | 0x002A;
        /// <summary>
        /// Restores consumption records: 0x0004022A and 0x0005022A.
        /// </summary>
        public const int YKT_0x0005022A = RESPONSE_DK402_HEAD | 0x002A;

        /// <summary>
        /// 读取六钱包流水信息
        /// </summary>
        public const int YKT_0x0004022B = REQUEST_DK402_HEAD | 0x002B;
        /// <summary>
        /// Reads the records of the six wallets: 0x0004022B and 0x0005022B.
        /// </summary>
        public const int YKT_0x0005022B = RESPONSE_DK402_HEAD | 0x002B;

        /// <summary>
        /// 核对卡内现金余额钱包的账目
        /// </summary>
        public const int YKT_0x0004022C = REQUEST_DK402_HEAD | 0x002C;
        /// <summary>
        /// Checks the accounts of the cash balance wallet on the card: 0x0004022C and 0x0005022C.
        /// </summary>
        public const int YKT_0x0005022C = RESPONSE_DK402_HEAD | 0x002C;

        /// <summary>
        /// 查询卡内消费流水
        /// </summary>
        public const int YKT_0x0004022D = REQUEST_DK402_HEAD | 0x002D;
        /// <summary>
        /// On-card consumption record query: 0x0004022D and 0x0005022D.
        /// </summary>
        public const int YKT_0x0005022D = RESPONSE_DK402_HEAD | 0x002D;

        /// <summary>
        /// 设置电子钱包交易记录有效位
        /// </summary>
        public const int YKT_0x0004022E = REQUEST_DK402_HEAD | 0x002E;
        /// <summary>
        /// Sets the valid bit of electronic wallet transaction records: 0x0004022E and 0x0005022E.
        /// </summary>
        public const int YKT_0x0005022E = RESPONSE_DK402_HEAD | 0x002E;

        /// <summary>
        /// 消费更新通用钱包FAT表
        /// </summary>
        public const int YKT_0x0004022F = REQUEST_DK402_HEAD | 0x002F;
        /// <summary>
        /// Updates the common wallet FAT table on consumption: 0x0004022F and 0x0005022F.
        /// </summary>
        public const int YKT_0x0005022F = RESPONSE_DK402_HEAD | 0x002F;

        /// <summary>
        /// 补正非卡片FAT类型
        /// </summary>
        public const int YKT_0x00040230 = REQUEST_DK402_HEAD | 0x0030;
        /// <summary>
        /// Corrects a non-card FAT type: 0x00040230 and 0x00050230, the highest numbered DK402
        /// command before the 0xFE/0xFF pair.
        /// </summary>
        public const int YKT_0x00050230 = RESPONSE_DK402_HEAD | 0x0030;

        /// <summary>
        /// 用户自定义接口 
        /// </summary>
        public const int YKT_0x000402FE = REQUEST_DK402_HEAD | 0x00FE;
        /// <summary>
        /// Numbers 0xFE and 0xFF fill the rest of the low byte. A number of 0x0100 or more would
        /// reach the head's own bits: 0x00040200 | 0x0201 is still 0x00040201, the same as command
        /// 0x0001. This pair is 0x000402FE and 0x000502FE.
        /// </summary>
        public const int YKT_0x000502FE = RESPONSE_DK402_HEAD | 0x00FE;

        /// <summary>
        /// 物理卡复位,激活,返回卡的物理卡号等信息
        /// </summary>
        public const int YKT_0x000402FF = REQUEST_DK402_HEAD | 0x00FF;
        /// <summary>
        /// Physical card reset and activation: 0x000402FF and 0x000502FF.
        /// </summary>
        public const int YKT_0x000502FF = RESPONSE_DK402_HEAD | 0x00FF;
        #endregion

        #region 明华S7卡读写器模块对应卡上标识节点的请求指令消息头标识定义

        /// <summary>
        /// 读卡片内存储信息  0x7E80 0x4064
        /// </summary>
        public const int YKT_0x000S7001 = REQUEST_S7_HEAD | 0x0001;
        /// <summary>
        /// S7 reader commands use REQUEST_S7_HEAD 0x00060200, so this first request is 0x00060201
        /// and its reply, built on 0x00070200, is 0x00070201. As with DK402, the reply head is the
        /// request head plus 0x00010000, and the two families differ only in the 0x00040000 and
        /// 0x00060000 bits.
        /// </summary>
        public const int YKT_0x000S7101 = RESPONSE_S7_HEAD | 0x0001;

        /// <summary>
        /// 初始化钱包区
        /// </summary>
        public const int YKT_0x000S7002 = REQUEST_S7_HEAD | 0x0002;
        /// <summary>
        /// Wallet area initialization: 0x00060202 and 0x00070202.
        /// </summary>
        public const int YKT_0x000S7102 = RESPONSE_S7_HEAD | 0x0002;

        /// <summary>
        /// 读钱包金额
        /// </summary>
        public const int YKT_0x000S7003 = REQUEST_S7_HEAD | 0x0003;
        /// <summary>
        /// Wallet amount read: 0x00060203 and 0x00070203.
        /// </summary>
        public const int YKT_0x000S7103 = RESPONSE_S7_HEAD | 0x0003;

        /// <summary>
        /// 扣款
        /// </summary>
        public const int YKT_0x000S7004 = REQUEST_S7_HEAD | 0x0004;
        /// <summary>
        /// Deduction: 0x00060204 and 0x00070204.
        /// </summary>
        public const int YKT_0x000S7104 = RESPONSE_S7_HEAD | 0x0004;

        /// <summary>
        /// 写卡片内存储信息
        /// </summary>
        public const int YKT_0x000S7005 = REQUEST_S7_HEAD | 0x0005;
        /// <summary>
        /// Write of on-card stored information: 0x00060205 and 0x00070205.
        /// </summary>
        public const int YKT_0x000S7105 = RESPONSE_S7_HEAD | 0x0005;

        /// <summary>
        /// 修改密钥(根据卡类型)
        /// </summary>
        public const int YKT_0x000S7006 = REQUEST_S7_HEAD | 0x0006;
        /// <summary>
        /// Key change by card type: 0x00060206 and 0x00070206.
        /// </summary>
        public const int YKT_0x000S7106 = RESPONSE_S7_HEAD | 0x0006;

        /// <summary>
        /// 熔断系统区
        /// </summary>
        public const int YKT_0x000S7007 = REQUEST_S7_HEAD | 0x0007;
        /// <summary>
        /// System area fuse: 0x00060207 and 0x00070207.
        /// </summary>
        public const int YKT_0x000S7107 = RESPONSE_S7_HEAD | 0x0007;

        /// <summary>
        /// 复位卡片内钱包号
        /// </summary>
        public const int YKT_0x000S7008 = REQUEST_S7_HEAD | 0x0008;
        /// <summary>
        /// Resets the wallet number on the card: 0x00060208 and 0x00070208.
        /// </summary>
        public const int YKT_0x000S7108 = RESPONSE_S7_HEAD | 0x0008;

        /// <summary>
        /// 锁定/解锁卡片钱包(钱包中的状态位)
        /// </summary>
        public const int YKT_0x000S7009 = REQUEST_S7_HEAD | 0x0009;
        /// <summary>
        /// Locks or unlocks the card wallet through its status bit: 0x00060209 and 0x00070209.
        /// </summary>
        public const int YKT_0x000S7109 = RESPONSE_S7_HEAD | 0x0009;

        /// <summary>
        /// 卡的物理卡号
        /// </summary>
        public const int YKT_0x000S700A = REQUEST_S7_HEAD | 0x000A;
        /// <summary>
        /// Physical card number: 0x0006020A and 0x0007020A.
        /// </summary>
        public const int YKT_0x000S710A = RESPONSE_S7_HEAD | 0x000A;

        /// <summary>
        /// 设备自检
        /// </summary>
        public const int YKT_0x000S700B = REQUEST_S7_HEAD | 0x000B;
        /// <summary>
        /// Device self-test: 0x0006020B and 0x0007020B.
        /// </summary>
        public const int YKT_0x000S710B = RESPONSE_S7_HEAD | 0x000B;

        /// <summary>
        /// 写M1卡黄区
        /// </summary>
        public const int YKT_0x000S700C = REQUEST_S7_HEAD | 0x000C;
        /// <summary>
        /// M1 yellow area: the write is 0x000C and the read 0x000D, so this write pair is
        /// 0x0006020C and 0x0007020C.
        /// </summary>
        public const int YKT_0x000S710C = RESPONSE_S7_HEAD | 0x000C;

        /// <summary>
        /// 读M1卡黄区
        /// </summary>
        public const int YKT_0x000S700D = REQUEST_S7_HEAD | 0x000D;
        /// <summary>
        /// M1 yellow area read: 0x0006020D and 0x0007020D.
        /// </summary>
        public const int YKT_0x000S710D = RESPONSE_S7_HEAD | 0x000D;

        /// <summary>
        /// 写CPU卡密钥信息
        /// </summary>
        public const int YKT_0x000S700E = REQUEST_S7_HEAD | 0x000E;
        /// <summary>
        /// CPU card key information write: 0x0006020E and 0x0007020E; its initialization is the
        /// next number, 0x000F.
        /// </summary>
        public const int YKT_0x000S710E = RESPONSE_S7_HEAD | 0x000E;

        /// <summary>
        /// 初始化CPU卡密钥信息
        /// </summary>
        public const int YKT_0x000S700F = REQUEST_S7_HEAD | 0x000F;
        /// <summary>
        /// CPU card key initialization: 0x0006020F and 0x0007020F.
        /// </summary>
        public const int YKT_0x000S710F = RESPONSE_S7_HEAD | 0x000F;

        /// <summary>
        /// 信息清零锁定
        /// </summary>
        public const int YKT_0x000S7010 = REQUEST_S7_HEAD | 0x0010;
        /// <summary>
        /// Clears and locks information: 0x00060210 and 0x00070210.
        /// </summary>
        public const int YKT_0x000S7110 = RESPONSE_S7_HEAD | 0x0010;

        /// <summary>
        /// 设置三代卡比次值
        /// </summary>
        public const int YKT_0x000S7011 = REQUEST_S7_HEAD | 0x0011;
        /// <summary>
        /// Third-generation card ratio setting: 0x00060211 and 0x00070211.
        /// </summary>
        public const int YKT_0x000S7111 = RESPONSE_S7_HEAD | 0x0011;

        /// <summary>
        /// 写三代卡密钥字
        /// </summary>
        public const int YKT_0x000S7012 = REQUEST_S7_HEAD | 0x0012;
        /// <summary>
        /// Third-generation key word write: 0x00060212 and 0x00070212.
        /// </summary>
        public const int YKT_0x000S7112 = RESPONSE_S7_HEAD | 0x0012;

        /// <summary>
        /// 初始化三代卡密钥字
        /// </summary>
        public const int YKT_0x000S7013 = REQUEST_S7_HEAD | 0x0013;
        /// <summary>
        /// Third-generation key word initialization: 0x00060213 and 0x00070213.
        /// </summary>
        public const int YKT_0x000S7113 = RESPONSE_S7_HEAD | 0x0013;

        /// <summary>
        /// 发卡初始化()
        /// </summary>
        public const int YKT_0x000S7014 = REQUEST_S7_HEAD | 0x0014;
        /// <summary>
        /// Card issue initialization: 0x00060214 and 0x00070214.
        /// </summary>
        public const int YKT_0x000S7114 = RESPONSE_S7_HEAD | 0x0014;

        /// <summary>
        /// 读卡系统参数区
        /// </summary>
        public const int YKT_0x000S7015 = REQUEST_S7_HEAD | 0x0015;
        /// <summary>
        /// The system parameter area is read with 0x0015 and written with 0x0016; this read pair is
        /// 0x00060215 and 0x00070215.
        /// </summary>
        public const int YKT_0x000S7115 = RESPONSE_S7_HEAD | 0x0015;

        /// <summary>
        /// 写卡系统参数区
        /// </summary>
        public const int YKT_0x000S7016 = REQUEST_S7_HEAD | 0x0016;
        /// <summary>
        /// System parameter area write: 0x00060216 and 0x00070216.
        /// </summary>
        public const int YKT_0x000S7116 = RESPONSE_S7_HEAD | 0x0016;

        /// <summary>
        /// 写宿舍电费卡信息
        /// </summary>
        public const int YKT_0x000S7017 = REQUEST_S7_HEAD | 0x0017;
        /// <summary>
        /// Dormitory electricity card information: write 0x0017 and read 0x0018; the write pair is
        /// 0x00060217 and 0x00070217.
        /// </summary>
        public const int YKT_0x000S7117 = RESPONSE_S7_HEAD | 0x0017;

        /// <summary>
        /// 读取宿舍电费卡信息
        /// </summary>
        public const int YKT_0x000S7018 = REQUEST_S7_HEAD | 0x0018;
        /// <summary>
        /// Dormitory electricity card information read: 0x00060218 and 0x00070218.
        /// </summary>
        public const int YKT_0x000S7118 = RESPONSE_S7_HEAD | 0x0018;

        /// <summary>
        /// 写卡片内通讯参数
        /// </summary>
        public const int YKT_0x000S7019 = REQUEST_S7_HEAD | 0x0019;
        /// <summary>
        /// Write of communication parameters on the card: 0x00060219 and 0x00070219.
        /// </summary>
        public const int YKT_0x000S7119 = RESPONSE_S7_HEAD | 0x0019;
        /// <summary>
        /// Commands 0x001A to 0x001E have no description; their requests run 0x0006021A–0x0006021E
        /// and replies 0x0007021A–0x0007021E. Number 0x001F has no constant, and the next
        /// documented command, card loss report, is 0x0020.
        /// </summary>
        public const int YKT_0x000S701A = REQUEST_S7_HEAD | 0x001A;
        public const int YKT_0x000S711A = RESPONSE_S7_HEAD | 0x001A;
        public const int YKT_0x000S701B = REQUEST_S7_HEAD | 0x001B;
        public const int YKT_0x000S711B = RESPONSE_S7_HEAD | 0x001B;
        public const int YKT_0x000S701C = REQUEST_S7_HEAD | 0x001C;
        public const int YKT_0x000S711C = RESPONSE_S7_HEAD | 0x001C;
        public const int YKT_0x000S701D = REQUEST_S7_HEAD | 0x001D;
        public const int YKT_0x000S711D = RESPONSE_S7_HEAD | 0x001D;
        public const int YKT_0x000S701E = REQUEST_S7_HEAD | 0x001E;
        public const int YKT_0x000S711E = RESPONSE_S7_HEAD | 0x001E;

        /// <summary>
        /// 卡挂失
        /// </summary>
        public const int YKT_0x000S7020 = REQUEST_S7_HEAD | 0x0020;
        /// <summary>
        /// Card loss report: 0x00060220 and 0x00070220; unlock follows as 0x0021.
        /// </summary>
        public const int YKT_0x000S7120 = RESPONSE_S7_HEAD | 0x0020;

        /// <summary>
        /// 卡解挂
        /// </summary>
        public const int YKT_0x000S7021 = REQUEST_S7_HEAD | 0x0021;
        /// <summary>
        /// Card unlock: 0x00060221 and 0x00070221.
        /// </summary>
        public const int YKT_0x000S7121 = RESPONSE_S7_HEAD | 0x0021;

        /// <summary>
        /// 卡初始化验证
        /// </summary>
        public const int YKT_0x000S7022 = REQUEST_S7_HEAD | 0x0022;
        /// <summary>
        /// Card initialization check: 0x00060222 and 0x00070222.
        /// </summary>
        public const int YKT_0x000S7122 = RESPONSE_S7_HEAD | 0x0022;

        /// <summary>
        /// 卡密码认证1(卡内口令与输入口令规则相同)
        /// </summary>
        public const int YKT_0x000S7023 = REQUEST_S7_HEAD | 0x0023;
        /// <summary>
        /// The three password checks are separate commands 0x0023, 0x0024 and 0x0025, one per way
        /// the password is stored; this first one is 0x00060223 and 0x00070223.
        /// </summary>
        public const int YKT_0x000S7123 = RESPONSE_S7_HEAD | 0x0023;

        /// <summary>
        /// 密码认证2(卡中只记录口令的MD5编码)
        /// </summary>
        public const int YKT_0x000S7024 = REQUEST_S7_HEAD | 0x0024;
        /// <summary>
        /// Second password check, where the card holds only the MD5 of the password: 0x00060224 and
        /// 0x00070224.
        /// </summary>
        public const int YKT_0x000S7124 = RESPONSE_S7_HEAD | 0x0024;

        /// <summary>
        /// 卡密码认证3(CPU卡 废除码)
        /// </summary>
        public const int YKT_0x000S7025 = REQUEST_S7_HEAD | 0x0025;
        /// <summary>
        /// Third password check, for CPU cards: 0x00060225 and 0x00070225, the highest numbered S7
        /// command.
        /// </summary>
        public const int YKT_0x000S7125 = RESPONSE_S7_HEAD | 0x0025;
        #endregion

        #region 苏州宝鼎BH804卡读写器消息头定义
        /// <summary>
        /// 读1块数据 请求
        /// </summary>
        public const int YKT_0x00804001 = REQUEST_BH804_HEAD | 0x0001;
        /// <summary>
        /// 读1块数据 应答
        /// </summary>
        public const int YKT_0x00904001 = RESPONSE_BH804_HEAD | 0x0001;

        /// <summary>
        /// 读5块数据 请求
        /// </summary>
        public const int YKT_0x00804002 = REQUEST_BH804_HEAD | 0x0002;
        /// <summary>
        /// 读5块数据 应答
        /// </summary>
        public const int YKT_0x00904002 = RESPONSE_BH804_HEAD | 0x0002;

        /// <summary>
        /// 读8块数据 请求
        /// </summary>
        public const int YKT_0x00804003 = REQUEST_BH804_HEAD | 0x0003;
        /// <summary>
        /// 读8块数据 应答
        /// </summary>
        public const int YKT_0x00904003 = RESPONSE_BH804_HEAD | 0x0003;

        /// <summary>
        /// 修改密码 请求
        /// </summary>
        public const int YKT_0x00804004 = REQUEST_BH804_HEAD | 0x0004;
        /// <summary>
        /// 修改密码 应答
        /// </summary>
        public const int YKT_0x00904004 = RESPONSE_BH804_HEAD | 0x0004;

        /// <summary>
        /// 卡挂失 请求
        /// </summary>
        public const int YKT_0x00804005 = REQUEST_BH804_HEAD | 0x0005;
        /// <summary>
        /// 卡挂失 应答
        /// </summary>
        public const int YKT_0x00904005 = RESPONSE_BH804_HEAD | 0x0005;

        /// <summary>
        /// 卡解挂 请求
        /// </summary>
        public const int YKT_0x00804006 = REQUEST_BH804_HEAD | 0x0006;
        /// <summary>
        /// 卡解挂 应答
        /// </summary>
        public const int YKT_0x00904006 = RESPONSE_BH804_HEAD | 0x0006;

        /// <summary>
        /// 复位卡密码 请求
        /// </summary>
        public const int YKT_0x00804007 = REQUEST_BH804_HEAD | 0x0007;
        /// <summary>
        /// 复位卡密码 应答
        /// </summary>
        public const int YKT_0x00904007 = RESPONSE_BH804_HEAD | 0x0007;

        /// <summary>
        /// 验卡初始化锁定卡 请求
        /// </summary>
        public const int YKT_0x00804008 = REQUEST_BH804_HEAD | 0x0008;
        /// <summary>
        /// 验卡初始化锁定卡 应答
        /// </summary>
        public const int YKT_0x00904008 = RESPONSE_BH804_HEAD | 0x0008;

        /// <summary>
        /// 验卡老卡多帐户 请求
        /// </summary>
        public const int YKT_0x00804009 = REQUEST_BH804_HEAD | 0x0009;
        /// <summary>
        /// 验卡老卡多帐户 应答
        /// </summary>
        public const int YKT_0x00904009 = RESPONSE_BH804_HEAD | 0x0009;

        /// <summary>
        /// 调试/读取卡内密钥序号 请求
        /// </summary>
        public const int YKT_0x0080400A = REQUEST_BH804_HEAD | 0x000A;
        /// <summary>
        /// 调试/读取卡内密钥序号 应答
        /// </summary>
        public const int YKT_0x0090400A = RESPONSE_BH804_HEAD | 0x000A;

        /// <summary>
        /// 读指定密钥序号的卡内密钥 请求
        /// </summary>
        public const int YKT_0x0080400B = REQUEST_BH804_HEAD | 0x000B;
        /// <summary>
        /// 读指定密钥序号的卡内密钥 应答
        /// </summary>
        public const int YKT_0x0090400B = RESPONSE_BH804_HEAD | 0x000B;

        /// <summary>
        /// 验卡初始化锁定卡(服务器加密密钥) 请求
        /// </summary>
        public const int YKT_0x0080400C = REQUEST_BH804_HEAD | 0x000C;
        /// <summary>
        /// 验卡初始化锁定卡(服务器加密密钥) 应答
        /// </summary>
        public const int YKT_0x0090400C = RESPONSE_BH804_HEAD | 0x000C;

        /// <summary>
        /// 恢复密钥到初始状态 0x80B0
        /// </summary>
        public const int YKT_0x0080400D = REQUEST_BH804_HEAD | 0x000D;
        /// <summary>
        /// 恢复密钥到初始状态 0x40B0
        /// </summary>
        public const int YKT_0x0090400D = RESPONSE_BH804_HEAD | 0x000D;

        /// <summary>
        /// 需验证前卡初始化 请求
        /// </summary>
        public const int YKT_0x0080400E = REQUEST_BH804_HEAD | 0x000E;
        /// <summary>
        /// 需验证前卡初始化 应答
        /// </summary>
        public const int YKT_0x0090400E = RESPONSE_BH804_HEAD | 0x000E;

        /// <summary>
        /// 初始化指定序号的授权密钥集0x83A1 此命令要求已做验卡，且必须上传该用户的卡密码
        /// </summary>
        public const int YKT_0x0080400F = REQUEST_BH804_HEAD | 0x000F;
        /// <summary>
        /// BH804 commands: REQUEST_BH804_HEAD 0x00804000 OR 0x000F gives 0x0080400F, and
        /// RESPONSE_BH804_HEAD gives 0x0090400F. Here a reply differs from its request by
        /// 0x00100000, not by the 0x00010000 of the generic, DK402 and S7 blocks, so no single bit
        /// maps a request to its reply across all families.
        /// </summary>
        public const int YKT_0x0090400F = RESPONSE_BH804_HEAD | 0x000F;

        /// <summary>
        /// 读博盛三合一卡标识信息 3f154000
        /// </summary>
        public const int YKT_0x00804010 = REQUEST_BH804_HEAD | 0x0010;
        /// <summary>
        /// Reads tri-card identity information: 0x00804010 and 0x00904010. Command 0x0011 carries
        /// the same description with different values.
        /// </summary>
        public const int YKT_0x00904010 = RESPONSE_BH804_HEAD | 0x0010;

        /// <summary>
        /// 读博盛三合一卡标识信息 b3154000
        /// </summary>
        public const int YKT_0x00804011 = REQUEST_BH804_HEAD | 0x0011;
        /// <summary>
        /// Second identity read: 0x00804011 and 0x00904011.
        /// </summary>
        public const int YKT_0x00904011 = RESPONSE_BH804_HEAD | 0x0011;

        /// <summary>
        /// 初始化博盛三合一卡标识信息 5A154000
        /// </summary>
        public const int YKT_0x00804012 = REQUEST_BH804_HEAD | 0x0012;
        /// <summary>
        /// Initializes the tri-card identity information: 0x00804012 and 0x00904012.
        /// </summary>
        public const int YKT_0x00904012 = RESPONSE_BH804_HEAD | 0x0012;

        /// <summary>
        /// 发卡初始化 14154000
        /// </summary>
        public const int YKT_0x00804013 = REQUEST_BH804_HEAD | 0x0013;
        /// <summary>
        /// Card issue initialization: 0x00804013 and 0x00904013. Commands 0x0045 and the V2
        /// constant further down are also issue initializations, each with its own values.
        /// </summary>
        public const int YKT_0x00904013 = RESPONSE_BH804_HEAD | 0x0013;

        /// <summary>
        /// 读博盛三合一卡钱包区金额 3C154000
        /// </summary>
        public const int YKT_0x00804014 = REQUEST_BH804_HEAD | 0x0014;
        /// <summary>
        /// Reads the tri-card wallet area amount: 0x00804014 and 0x00904014.
        /// </summary>
        public const int YKT_0x00904014 = RESPONSE_BH804_HEAD | 0x0014;

        /// <summary>
        /// 初始化博盛三合一卡钱包区 5C154000
        /// </summary>
        public const int YKT_0x00804015 = REQUEST_BH804_HEAD | 0x0015;
        /// <summary>
        /// Initializes the tri-card wallet area: 0x00804015 and 0x00904015.
        /// </summary>
        public const int YKT_0x00904015 = RESPONSE_BH804_HEAD | 0x0015;

        /// <summary>
        /// 博盛3合1卡复位 252F4000
        /// </summary>
        public const int YKT_0x00804016 = REQUEST_BH804_HEAD | 0x0016;
        /// <summary>
        /// Tri-card reset: 0x00804016 and 0x00904016.
        /// </summary>
        public const int YKT_0x00904016 = RESPONSE_BH804_HEAD | 0x0016;

        /// <summary>
        /// 博盛3合1卡钱包扇区减钱
        /// </summary>
        public const int YKT_0x00804017 = REQUEST_BH804_HEAD | 0x0017;
        /// <summary>
        /// Wallet sector debit is 0x0017 and credit is 0x0018; the debit pair is 0x00804017 and
        /// 0x00904017.
        /// </summary>
        public const int YKT_0x00904017 = RESPONSE_BH804_HEAD | 0x0017;

        /// <summary>
        /// 博盛3合1卡钱包扇区加钱
        /// </summary>
        public const int YKT_0x00804018 = REQUEST_BH804_HEAD | 0x0018;
        /// <summary>
        /// Wallet sector credit: 0x00804018 and 0x00904018.
        /// </summary>
        public const int YKT_0x00904018 = RESPONSE_BH804_HEAD | 0x0018;

        /// <summary>
        /// 博盛3合1卡钱包扇区读钱(读余额FEAT和消费统计)
        /// </summary>
        public const int YKT_0x00804019 = REQUEST_BH804_HEAD | 0x0019;
        /// <summary>
        /// Wallet sector read of balance and consumption statistics: 0x00804019 and 0x00904019.
        /// </summary>
        public const int YKT_0x00904019 = RESPONSE_BH804_HEAD | 0x0019;

        /// <summary>
        /// 博盛3合1卡更改授权密钥集
        /// </summary>
        public const int YKT_0x0080401A = REQUEST_BH804_HEAD | 0x001A;
        /// <summary>
        /// Changes the authorization key set: 0x0080401A and 0x0090401A.
        /// </summary>
        public const int YKT_0x0090401A = RESPONSE_BH804_HEAD | 0x001A;

        /// <summary>
        /// 博盛3合1卡传钱过程中扇区单独写钱
        /// </summary>
        public const int YKT_0x0080401B = REQUEST_BH804_HEAD | 0x001B;
        /// <summary>
        /// Writes money to a single sector during a transfer: 0x0080401B and 0x0090401B.
        /// </summary>
        public const int YKT_0x0090401B = RESPONSE_BH804_HEAD | 0x001B;

        /// <summary>
        /// 博盛3合1卡钱包初始化将鉴权密钥改为默认
        /// </summary>
        public const int YKT_0x0080401C = REQUEST_BH804_HEAD | 0x001C;
        /// <summary>
        /// Resets the authentication key to default during wallet initialization: 0x0080401C and
        /// 0x0090401C.
        /// </summary>
        public const int YKT_0x0090401C = RESPONSE_BH804_HEAD | 0x001C;

        /// <summary>
        /// 博盛3合1读卡流水
        /// </summary>
        public const int YKT_0x0080401D = REQUEST_BH804_HEAD | 0x001D;
        /// <summary>
        /// Card record read: 0x0080401D and 0x0090401D.
        /// </summary>
        public const int YKT_0x0090401D = RESPONSE_BH804_HEAD | 0x001D;

        /// <summary>
        /// 空气开关智能控制卡
        /// </summary>
        public const int YKT_0x0080401E = REQUEST_BH804_HEAD | 0x001E;
        /// <summary>
        /// Air switch control card: 0x0080401E and 0x0090401E.
        /// </summary>
        public const int YKT_0x0090401E = RESPONSE_BH804_HEAD | 0x001E;

        /// <summary>
        /// 博盛3合1读电量信息
        /// </summary>
        public const int YKT_0x0080401F = REQUEST_BH804_HEAD | 0x001F;
        /// <summary>
        /// Electricity information read is 0x001F and the electricity record read is 0x0020; this
        /// pair is 0x0080401F and 0x0090401F.
        /// </summary>
        public const int YKT_0x0090401F = RESPONSE_BH804_HEAD | 0x001F;

        /// <summary>
        /// 博盛3合1读电量流水信息
        /// </summary>
        public const int YKT_0x00804020 = REQUEST_BH804_HEAD | 0x0020;
        /// <summary>
        /// Electricity record read: 0x00804020 and 0x00904020.
        /// </summary>
        public const int YKT_0x00904020 = RESPONSE_BH804_HEAD | 0x0020;

        /// <summary>
        /// 博盛3合1修改用户密码
        /// </summary>
        public const int YKT_0x00804021 = REQUEST_BH804_HEAD | 0x0021;
        /// <summary>
        /// User password change: 0x00804021 and 0x00904021.
        /// </summary>
        public const int YKT_0x00904021 = RESPONSE_BH804_HEAD | 0x0021;

        /// <summary>
        /// 博盛3合1钱包转电量
        /// </summary>
        public const int YKT_0x00804022 = REQUEST_BH804_HEAD | 0x0022;
        /// <summary>
        /// Moves wallet money into electricity: 0x00804022 and 0x00904022.
        /// </summary>
        public const int YKT_0x00904022 = RESPONSE_BH804_HEAD | 0x0022;

        /// <summary>
        /// 博盛3合1清卡
        /// </summary>
        public const int YKT_0x00804023 = REQUEST_BH804_HEAD | 0x0023;
        /// <summary>
        /// Card clearing: 0x00804023 and 0x00904023.
        /// </summary>
        public const int YKT_0x00904023 = RESPONSE_BH804_HEAD | 0x0023;

        /// <summary>
        /// 博盛3合1读取运动实时数据
        /// </summary>
        public const int YKT_0x00804024 = REQUEST_BH804_HEAD | 0x0024;
        /// <summary>
        /// Real-time exercise data read is 0x0024 and exercise record read is 0x0025; this pair is
        /// 0x00804024 and 0x00904024.
        /// </summary>
        public const int YKT_0x00904024 = RESPONSE_BH804_HEAD | 0x0024;

        /// <summary>
        /// 博盛3合1读取运动流水
        /// </summary>
        public const int YKT_0x00804025 = REQUEST_BH804_HEAD | 0x0025;
        /// <summary>
        /// Exercise record read: 0x00804025 and 0x00904025.
        /// </summary>
        public const int YKT_0x00904025 = RESPONSE_BH804_HEAD | 0x0025;

        /// <summary>
        /// 博盛3合1修改第二帐户
        /// </summary>
        public const int YKT_0x00804026 = REQUEST_BH804_HEAD | 0x0026;
        /// <summary>
        /// The second-account commands run from 0x0026 to 0x002A; this change command is 0x00804026
        /// and 0x00904026.
        /// </summary>
        public const int YKT_0x00904026 = RESPONSE_BH804_HEAD | 0x0026;

        /// <summary>
        /// 博盛3合1进行校验第二帐户
        /// </summary>
        public const int YKT_0x00804027 = REQUEST_BH804_HEAD | 0x0027;
        /// <summary>
        /// Second-account check: 0x00804027 and 0x00904027.
        /// </summary>
        public const int YKT_0x00904027 = RESPONSE_BH804_HEAD | 0x0027;

        /// <summary>
        /// 博盛3合1对第二帐户充值
        /// </summary>
        public const int YKT_0x00804028 = REQUEST_BH804_HEAD | 0x0028;
        /// <summary>
        /// Second-account recharge: 0x00804028 and 0x00904028.
        /// </summary>
        public const int YKT_0x00904028 = RESPONSE_BH804_HEAD | 0x0028;

        /// <summary>
        /// 博盛3合1对第二帐户消费
        /// </summary>
        public const int YKT_0x00804029 = REQUEST_BH804_HEAD | 0x0029;
        /// <summary>
        /// Second-account consumption: 0x00804029 and 0x00904029.
        /// </summary>
        public const int YKT_0x00904029 = RESPONSE_BH804_HEAD | 0x0029;

        /// <summary>
        /// 博盛3合1查询第二帐户余额
        /// </summary>
        public const int YKT_0x0080402A = REQUEST_BH804_HEAD | 0x002A;
        /// <summary>
        /// Second-account balance query: 0x0080402A and 0x0090402A.
        /// </summary>
        public const int YKT_0x0090402A = RESPONSE_BH804_HEAD | 0x002A;

        /// <summary>
        /// 博盛3合1脉冲量转金额
        /// </summary>
        public const int YKT_0x0080402B = REQUEST_BH804_HEAD | 0x002B;
        /// <summary>
        /// Converts pulse count to money: 0x0080402B and 0x0090402B.
        /// </summary>
        public const int YKT_0x0090402B = RESPONSE_BH804_HEAD | 0x002B;

        /// <summary>
        /// 博盛3合1 改变平衡电表转IC卡电表功能
        /// </summary>
        public const int YKT_0x0080402C = REQUEST_BH804_HEAD | 0x002C;
        /// <summary>
        /// Switches a balance meter to an IC-card meter: 0x0080402C and 0x0090402C.
        /// </summary>
        public const int YKT_0x0090402C = RESPONSE_BH804_HEAD | 0x002C;

        /// <summary>
        /// 博盛3合1 空气开关自检功能
        /// </summary>
        public const int YKT_0x0080402D = REQUEST_BH804_HEAD | 0x002D;
        /// <summary>
        /// Air switch self-test: 0x0080402D and 0x0090402D.
        /// </summary>
        public const int YKT_0x0090402D = RESPONSE_BH804_HEAD | 0x002D;

        /// <summary>
        /// 博盛3合1 扇区读钱
        /// </summary>
        public const int YKT_0x0080402E = REQUEST_BH804_HEAD | 0x002E;
        /// <summary>
        /// Sector money read: 0x0080402E and 0x0090402E.
        /// </summary>
        public const int YKT_0x0090402E = RESPONSE_BH804_HEAD | 0x002E;

        /// <summary>
        /// 博盛3合1 多功能表电量异常处理
        /// </summary>
        public const int YKT_0x0080402F = REQUEST_BH804_HEAD | 0x002F;
        /// <summary>
        /// Handles abnormal electricity values of a multi-function meter: 0x0080402F and
        /// 0x0090402F.
        /// </summary>
        public const int YKT_0x0090402F = RESPONSE_BH804_HEAD | 0x002F;

        /// <summary>
        /// 博盛3合1喷灌机卡
        /// </summary>
        public const int YKT_0x00804030 = REQUEST_BH804_HEAD | 0x0030;
        /// <summary>
        /// Sprinkler card: 0x00804030 and 0x00904030.
        /// </summary>
        public const int YKT_0x00904030 = RESPONSE_BH804_HEAD | 0x0030;

        /// <summary>
        /// 博盛3合1写授权卡张开密钥组
        /// </summary>
        public const int YKT_0x00804031 = REQUEST_BH804_HEAD | 0x0031;
        /// <summary>
        /// Key group write for the authorization card: 0x00804031 and 0x00904031.
        /// </summary>
        public const int YKT_0x00904031 = RESPONSE_BH804_HEAD | 0x0031;
        /// <summary>
        /// Commands 0x0032 through 0x003F have no description; each request is 0x00804000 OR the
        /// number, for example 0x0080403F, and each reply is 0x00904000 OR the same number,
        /// 0x0090403F.
        /// </summary>
        public const int YKT_0x00804032 = REQUEST_BH804_HEAD | 0x0032;
        public const int YKT_0x00904032 = RESPONSE_BH804_HEAD | 0x0032;
        public const int YKT_0x00804033 = REQUEST_BH804_HEAD | 0x0033;
        public const int YKT_0x00904033 = RESPONSE_BH804_HEAD | 0x0033;
        public const int YKT_0x00804034 = REQUEST_BH804_HEAD | 0x0034;
        public const int YKT_0x00904034 = RESPONSE_BH804_HEAD | 0x0034;
        public const int YKT_0x00804035 = REQUEST_BH804_HEAD | 0x0035;
        public const int YKT_0x00904035 = RESPONSE_BH804_HEAD | 0x0035;
        public const int YKT_0x00804036 = REQUEST_BH804_HEAD | 0x0036;
        public const int YKT_0x00904036 = RESPONSE_BH804_HEAD | 0x0036;
        public const int YKT_0x00804037 = REQUEST_BH804_HEAD | 0x0037;
        public const int YKT_0x00904037 = RESPONSE_BH804_HEAD | 0x0037;
        public const int YKT_0x00804038 = REQUEST_BH804_HEAD | 0x0038;
        public const int YKT_0x00904038 = RESPONSE_BH804_HEAD | 0x0038;
        public const int YKT_0x00804039 = REQUEST_BH804_HEAD | 0x0039;
        public const int YKT_0x00904039 = RESPONSE_BH804_HEAD | 0x0039;
        public const int YKT_0x0080403A = REQUEST_BH804_HEAD | 0x003A;
        public const int YKT_0x0090403A = RESPONSE_BH804_HEAD | 0x003A;
        public const int YKT_0x0080403B = REQUEST_BH804_HEAD | 0x003B;
        public const int YKT_0x0090403B = RESPONSE_BH804_HEAD | 0x003B;
        public const int YKT_0x0080403C = REQUEST_BH804_HEAD | 0x003C;
        public const int YKT_0x0090403C = RESPONSE_BH804_HEAD | 0x003C;
        public const int YKT_0x0080403D = REQUEST_BH804_HEAD | 0x003D;
        public const int YKT_0x0090403D = RESPONSE_BH804_HEAD | 0x003D;
        public const int YKT_0x0080403E = REQUEST_BH804_HEAD | 0x003E;
        public const int YKT_0x0090403E = RESPONSE_BH804_HEAD | 0x003E;
        public const int YKT_0x0080403F = REQUEST_BH804_HEAD | 0x003F;
        public const int YKT_0x0090403F = RESPONSE_BH804_HEAD | 0x003F;

        /// <summary>
        /// 博盛3合1写远传单价设置卡
        /// </summary>
        public const int YKT_0x00804040 = REQUEST_BH804_HEAD | 0x0040;
        /// <summary>
        /// Remote unit-price setting card: the write is 0x0040 and the read 0x0041; this write pair
        /// is 0x00804040 and 0x00904040.
        /// </summary>
        public const int YKT_0x00904040 = RESPONSE_BH804_HEAD | 0x0040;

        /// <summary>
        /// 博盛3合1读远传单价设置卡
        /// </summary>
        public const int YKT_0x00804041 = REQUEST_BH804_HEAD | 0x0041;
        /// <summary>
        /// Remote unit-price setting card read: 0x00804041 and 0x00904041.
        /// </summary>
        public const int YKT_0x00904041 = RESPONSE_BH804_HEAD | 0x0041;

        /// <summary>
        /// 博盛3合1读指定扇区钱包信息0x5B18
        /// </summary>
        public const int YKT_0x00804042 = REQUEST_BH804_HEAD | 0x0042;
        /// <summary>
        /// Reads the wallet information of a given sector: 0x00804042 and 0x00904042.
        /// </summary>
        public const int YKT_0x00904042 = RESPONSE_BH804_HEAD | 0x0042;

        /// <summary>
        /// 博盛3合1远传参数LED表
        /// </summary>
        public const int YKT_0x00804043 = REQUEST_BH804_HEAD | 0x0043;
        /// <summary>
        /// LED meter remote parameters: 0x00804043 and 0x00904043.
        /// </summary>
        public const int YKT_0x00904043 = RESPONSE_BH804_HEAD | 0x0043;

        /// <summary>
        /// 博盛3合1强制写卡
        /// </summary>
        public const int YKT_0x00804044 = REQUEST_BH804_HEAD | 0x0044;
        /// <summary>
        /// Forced card write: 0x00804044 and 0x00904044.
        /// </summary>
        public const int YKT_0x00904044 = RESPONSE_BH804_HEAD | 0x0044;

        /// <summary>
        /// 博盛3合1发卡初始化
        /// </summary>
        public const int YKT_0x00804045 = REQUEST_BH804_HEAD | 0x0045;
        /// <summary>
        /// Card issue initialization: 0x00804045 and 0x00904045.
        /// </summary>
        public const int YKT_0x00904045 = RESPONSE_BH804_HEAD | 0x0045;
        /// <summary>
        /// 博盛3合1发卡初始化(3代水控的新公式 公式1/公式2)
        /// </summary>
        public const int YKT_0x00804045V2 = REQUEST_BH804_HEAD | 0x0455;
        /// <summary>
        /// The V2 constants OR in 0x0455, not 0x0045: 0x00804000 | 0x0455 = 0x00804455 and
        /// 0x00904000 | 0x0455 = 0x00904455. These values sit above the 0x0001–0x0054 run of the
        /// other BH804 commands, so they never equal any of them, including the 0x0045 pair.
        /// </summary>
        public const int YKT_0x00904045V2 = RESPONSE_BH804_HEAD | 0x0455;

        /// <summary>
        /// Commands 0x0046 to 0x0054 are declared without descriptions, running from
        /// 0x00804046/0x00904046 up to 0x00804054/0x00904054.
        /// </summary>
        public const int YKT_0x00804046 = REQUEST_BH804_HEAD | 0x0046;
        public const int YKT_0x00904046 = RESPONSE_BH804_HEAD | 0x0046;
        public const int YKT_0x00804047 = REQUEST_BH804_HEAD | 0x0047;
        public const int YKT_0x00904047 = RESPONSE_BH804_HEAD | 0x0047;
        public const int YKT_0x00804048 = REQUEST_BH804_HEAD | 0x0048;
        public const int YKT_0x00904048 = RESPONSE_BH804_HEAD | 0x0048;
        public const int YKT_0x00804049 = REQUEST_BH804_HEAD | 0x0049;
        public const int YKT_0x00904049 = RESPONSE_BH804_HEAD | 0x0049;
        public const int YKT_0x0080404A = REQUEST_BH804_HEAD | 0x004A;
        public const int YKT_0x0090404A = RESPONSE_BH804_HEAD | 0x004A;
        public const int YKT_0x0080404B = REQUEST_BH804_HEAD | 0x004B;
        public const int YKT_0x0090404B = RESPONSE_BH804_HEAD | 0x004B;
        public const int YKT_0x0080404C = REQUEST_BH804_HEAD | 0x004C;
        public const int YKT_0x0090404C = RESPONSE_BH804_HEAD | 0x004C;
        public const int YKT_0x0080404D = REQUEST_BH804_HEAD | 0x004D;
        public const int YKT_0x0090404D = RESPONSE_BH804_HEAD | 0x004D;
        public const int YKT_0x0080404E = REQUEST_BH804_HEAD | 0x004E;
        public const int YKT_0x0090404E = RESPONSE_BH804_HEAD | 0x004E;
        public const int YKT_0x0080404F = REQUEST_BH804_HEAD | 0x004F;
        public const int YKT_0x0090404F = RESPONSE_BH804_HEAD | 0x004F;
        public const int YKT_0x00804050 = REQUEST_BH804_HEAD | 0x0050;
        public const int YKT_0x00904050 = RESPONSE_BH804_HEAD | 0x0050;
        public const int YKT_0x00804051 = REQUEST_BH804_HEAD | 0x0051;
        public const int YKT_0x00904051 = RESPONSE_BH804_HEAD | 0x0051;
        public const int YKT_0x00804052 = REQUEST_BH804_HEAD | 0x0052;
        public const int YKT_0x00904052 = RESPONSE_BH804_HEAD | 0x0052;
        public const int YKT_0x00804053 = REQUEST_BH804_HEAD | 0x0053;
        public const int YKT_0x00904053 = RESPONSE_BH804_HEAD | 0x0053;
        public const int YKT_0x00804054 = REQUEST_BH804_HEAD | 0x0054;
        public const int YKT_0x00904054 = RESPONSE_BH804_HEAD | 0x0054;
        #endregion

        #region 科创CU5816A卡读写器模块对应卡上标识节点的请求指令消息头标识定义
        /// <summary>
        /// 读卡片内存储信息  0x3F15
        /// </summary>
        public const int YKT_0x005816001 = REQUEST_CU5816A_HEAD | 0x0001;
        /// <summary>
        /// CU5816A commands: REQUEST_CU5816A_HEAD 0x05816000 OR 0x0001 gives 0x05816001, and the
        /// reply is 0x06816001; a reply differs from its request by 0x01000000. The head's low 12
        /// bits are zero, so command numbers up to 0x0FFF fit without touching it.
        /// </summary>
        public const int YKT_0x006816001 = RESPONSE_CU5816A_HEAD | 0x0001;

        /// <summary>
        /// 写卡片内存储信息  0xBF15
        /// </summary>
        public const int YKT_0x005816002 = REQUEST_CU5816A_HEAD | 0x0002;
        /// <summary>
        /// Write of on-card stored information: 0x05816002 and 0x06816002.
        /// </summary>
        public const int YKT_0x006816002 = RESPONSE_CU5816A_HEAD | 0x0002;

        /// <summary>
        /// 读钱包信息
        /// </summary>
        public const int YKT_0x005816003 = REQUEST_CU5816A_HEAD | 0x0003;
        /// <summary>
        /// Wallet information read: 0x05816003 and 0x06816003.
        /// </summary>
        public const int YKT_0x006816003 = RESPONSE_CU5816A_HEAD | 0x0003;

        /// <summary>
        /// 扣款
        /// </summary>
        public const int YKT_0x005816004 = REQUEST_CU5816A_HEAD | 0x0004;
        /// <summary>
        /// Deduction: 0x05816004 and 0x06816004.
        /// </summary>
        public const int YKT_0x006816004 = RESPONSE_CU5816A_HEAD | 0x0004;

        /// <summary>
        /// 初始化钱包区
        /// </summary>
        public const int YKT_0x005816005 = REQUEST_CU5816A_HEAD | 0x0005;
        /// <summary>
        /// Wallet area initialization: 0x05816005 and 0x06816005. Command 0x0034 below has the same
        /// summary and the values 0x05816034/0x06816034.
        /// </summary>
        public const int YKT_0x006816005 = RESPONSE_CU5816A_HEAD | 0x0005;

        /// <summary>
        /// 发卡初始化
        /// </summary>
        public const int YKT_0x005816006 = REQUEST_CU5816A_HEAD | 0x0006;
        /// <summary>
        /// Card issue initialization: 0x05816006 and 0x06816006.
        /// </summary>
        public const int YKT_0x006816006 = RESPONSE_CU5816A_HEAD | 0x0006;

        /// <summary>
        /// 钱包初始化
        /// </summary>
        public const int YKT_0x005816007 = REQUEST_CU5816A_HEAD | 0x0007;
        /// <summary>
        /// Wallet initialization: 0x05816007 and 0x06816007.
        /// </summary>
        public const int YKT_0x006816007 = RESPONSE_CU5816A_HEAD | 0x0007;

        /// <summary>
        /// 卡片复位(初始化)
        /// </summary>
        public const int YKT_0x005816008 = REQUEST_CU5816A_HEAD | 0x0008;
        /// <summary>
        /// Card reset: 0x05816008 and 0x06816008.
        /// </summary>
        public const int YKT_0x006816008 = RESPONSE_CU5816A_HEAD | 0x0008;

        /// <summary>
        /// 锁定/解锁卡片钱包
        /// </summary>
        public const int YKT_0x005816009 = REQUEST_CU5816A_HEAD | 0x0009;
        /// <summary>
        /// Locks or unlocks the card wallet: 0x05816009 and 0x06816009.
        /// </summary>
        public const int YKT_0x006816009 = RESPONSE_CU5816A_HEAD | 0x0009;

        /// <summary>
        /// 写卡系统参数区
        /// </summary>
        public const int YKT_0x00581600A = REQUEST_CU5816A_HEAD | 0x000A;
        /// <summary>
        /// System parameter area write is 0x000A and read is 0x000B; this write pair is 0x0581600A
        /// and 0x0681600A.
        /// </summary>
        public const int YKT_0x00681600A = RESPONSE_CU5816A_HEAD | 0x000A;

        /// <summary>
        /// 读卡系统参数区
        /// </summary>
        public const int YKT_0x00581600B = REQUEST_CU5816A_HEAD | 0x000B;
        /// <summary>
        /// System parameter area read: 0x0581600B and 0x0681600B.
        /// </summary>
        public const int YKT_0x00681600B = RESPONSE_CU5816A_HEAD | 0x000B;

        /// <summary>
        /// 修改密钥
        /// </summary>
        public const int YKT_0x00581600C = REQUEST_CU5816A_HEAD | 0x000C;
        /// <summary>
        /// Key change: 0x0581600C and 0x0681600C.
        /// </summary>
        public const int YKT_0x00681600C = RESPONSE_CU5816A_HEAD | 0x000C;

        /// <summary>
        /// 熔断系统区
        /// </summary>
        public const int YKT_0x00581600D = REQUEST_CU5816A_HEAD | 0x000D;
        /// <summary>
        /// System area fuse: 0x0581600D and 0x0681600D.
        /// </summary>
        public const int YKT_0x00681600D = RESPONSE_CU5816A_HEAD | 0x000D;

        /// <summary>
        /// 复位卡内钱包号
        /// </summary>
        public const int YKT_0x00581600E = REQUEST_CU5816A_HEAD | 0x000E;
        /// <summary>
        /// Resets the wallet number on the card: 0x0581600E and 0x0681600E. Numbers 0x000F to
        /// 0x0011 have no constant here, and the register commands start at 0x0012.
        /// </summary>
        public const int YKT_0x00681600E = RESPONSE_CU5816A_HEAD | 0x000E;

        /// <summary>
        /// 寄存器控制 - 读寄存器
        /// </summary>
        public const int YKT_0x005816012 = REQUEST_CU5816A_HEAD | 0x0012;
        /// <summary>
        /// Register read: 0x05816012 and 0x06816012.
        /// </summary>
        public const int YKT_0x006816012 = RESPONSE_CU5816A_HEAD | 0x0012;

        /// <summary>
        /// 寄存器控制 - 写寄存器
        /// </summary>
        public const int YKT_0x005816013 = REQUEST_CU5816A_HEAD | 0x0013;
        /// <summary>
        /// Register write: 0x05816013 and 0x06816013.
        /// </summary>
        public const int YKT_0x006816013 = RESPONSE_CU5816A_HEAD | 0x0013;

        /// <summary>
        /// ISO14443A协议命令 - 读卡序列号
        /// </summary>
        public const int YKT_0x005816014 = REQUEST_CU5816A_HEAD | 0x0014;
        /// <summary>
        /// The ISO14443A commands run from 0x0014 to 0x001A; the serial number read is 0x05816014
        /// and 0x06816014.
        /// </summary>
        public const int YKT_0x006816014 = RESPONSE_CU5816A_HEAD | 0x0014;

        /// <summary>
        /// ISO14443A协议命令 - 把卡片置于空闲状态
        /// </summary>
        public const int YKT_0x005816015 = REQUEST_CU5816A_HEAD | 0x0015;
        /// <summary>
        /// Puts the card into the idle state: 0x05816015 and 0x06816015.
        /// </summary>
        public const int YKT_0x006816015 = RESPONSE_CU5816A_HEAD | 0x0015;

        /// <summary>
        /// ISO14443A协议命令 - 激活所有卡片进入READY状态
        /// </summary>
        public const int YKT_0x005816016 = REQUEST_CU5816A_HEAD | 0x0016;
        /// <summary>
        /// Brings all cards into READY: 0x05816016 and 0x06816016.
        /// </summary>
        public const int YKT_0x006816016 = RESPONSE_CU5816A_HEAD | 0x0016;

        /// <summary>
        /// ISO14443A协议命令 - 用ALL命令重置卡片到CARD_READY状态
        /// </summary>
        public const int YKT_0x005816017 = REQUEST_CU5816A_HEAD | 0x0017;
        /// <summary>
        /// Resets cards to CARD_READY with the ALL command: 0x05816017 and 0x06816017.
        /// </summary>
        public const int YKT_0x006816017 = RESPONSE_CU5816A_HEAD | 0x0017;

        /// <summary>
        /// ISO14443A协议命令 - 卡片选择
        /// </summary>
        public const int YKT_0x005816018 = REQUEST_CU5816A_HEAD | 0x0018;
        /// <summary>
        /// Card selection: 0x05816018 and 0x06816018.
        /// </summary>
        public const int YKT_0x006816018 = RESPONSE_CU5816A_HEAD | 0x0018;

        /// <summary>
        /// MIFARE-1/Ultralight等命令 - Request Type A
        /// </summary>
        public const int YKT_0x005816019 = REQUEST_CU5816A_HEAD | 0x0019;
        /// <summary>
        /// Request Type A: 0x05816019 and 0x06816019.
        /// </summary>
        public const int YKT_0x006816019 = RESPONSE_CU5816A_HEAD | 0x0019;

        /// <summary>
        /// ISO14443A协议命令 - 挂起当前激活卡片
        /// </summary>
        public const int YKT_0x00581601A = REQUEST_CU5816A_HEAD | 0x001A;
        /// <summary>
        /// Halts the currently active card: 0x0581601A and 0x0681601A.
        /// </summary>
        public const int YKT_0x00681601A = RESPONSE_CU5816A_HEAD | 0x001A;

        /// <summary>
        /// MIFARE-1密钥验证命令
        /// </summary>
        public const int YKT_0x00581601B = REQUEST_CU5816A_HEAD | 0x001B;
        /// <summary>
        /// MIFARE-1 key check: 0x0581601B and 0x0681601B.
        /// </summary>
        public const int YKT_0x00681601B = RESPONSE_CU5816A_HEAD | 0x001B;

        /// <summary>
        /// Commands 0x001C to 0x0021 have no description: requests 0x0581601C–0x05816021, replies
        /// 0x0681601C–0x06816021. Numbers 0x0022 and 0x0023 have no constant here.
        /// </summary>
        public const int YKT_0x00581601C = REQUEST_CU5816A_HEAD | 0x001C;
        public const int YKT_0x00681601C = RESPONSE_CU5816A_HEAD | 0x001C;
        public const int YKT_0x00581601D = REQUEST_CU5816A_HEAD | 0x001D;
        public const int YKT_0x00681601D = RESPONSE_CU5816A_HEAD | 0x001D;
        public const int YKT_0x00581601E = REQUEST_CU5816A_HEAD | 0x001E;
        public const int YKT_0x00681601E = RESPONSE_CU5816A_HEAD | 0x001E;
        public const int YKT_0x00581601F = REQUEST_CU5816A_HEAD | 0x001F;
        public const int YKT_0x00681601F = RESPONSE_CU5816A_HEAD | 0x001F;
        public const int YKT_0x005816020 = REQUEST_CU5816A_HEAD | 0x0020;
        public const int YKT_0x006816020 = RESPONSE_CU5816A_HEAD | 0x0020;
        public const int YKT_0x005816021 = REQUEST_CU5816A_HEAD | 0x0021;
        public const int YKT_0x006816021 = RESPONSE_CU5816A_HEAD | 0x0021;

        /// <summary>
        /// MIFARE S50/S70卡指定扇区写4块数据
        /// </summary>
        public const int YKT_0x005816024 = REQUEST_CU5816A_HEAD | 0x0024;
        /// <summary>
        /// Writes four blocks to a given S50/S70 sector: 0x05816024 and 0x06816024; the matching
        /// four-block read is 0x0025.
        /// </summary>
        public const int YKT_0x006816024 = RESPONSE_CU5816A_HEAD | 0x0024;

        /// <summary>
        /// MIFARE S50/S70卡读指定扇区4块数据
        /// </summary>
        public const int YKT_0x005816025 = REQUEST_CU5816A_HEAD | 0x0025;
        /// <summary>
        /// Reads four blocks from a given sector: 0x05816025 and 0x06816025.
        /// </summary>
        public const int YKT_0x006816025 = RESPONSE_CU5816A_HEAD | 0x0025;

        /// <summary>
        /// MIFARE S50/S70卡扇区密钥B验证
        /// </summary>
        public const int YKT_0x005816026 = REQUEST_CU5816A_HEAD | 0x0026;
        /// <summary>
        /// Sector key B check: 0x05816026 and 0x06816026.
        /// </summary>
        public const int YKT_0x006816026 = RESPONSE_CU5816A_HEAD | 0x0026;

        /// <summary>
        /// MIFARE S50/S70卡电子钱包指定扇区钱包增值
        /// </summary>
        public const int YKT_0x005816027 = REQUEST_CU5816A_HEAD | 0x0027;
        /// <summary>
        /// Wallet value increase in a given sector: 0x05816027 and 0x06816027.
        /// </summary>
        public const int YKT_0x006816027 = RESPONSE_CU5816A_HEAD | 0x0027;

        /// <summary>
        /// MIFARE S50/S70卡-指定扇区读钱包金额
        /// </summary>
        public const int YKT_0x005816028 = REQUEST_CU5816A_HEAD | 0x0028;
        /// <summary>
        /// Wallet amount read from a given sector: 0x05816028 and 0x06816028.
        /// </summary>
        public const int YKT_0x006816028 = RESPONSE_CU5816A_HEAD | 0x0028;

        /// <summary>
        /// Commands 0x002A and 0x002B have no description: 0x0581602A/0x0681602A and
        /// 0x0581602B/0x0681602B. Number 0x0029 has no constant here.
        /// </summary>
        public const int YKT_0x00581602A = REQUEST_CU5816A_HEAD | 0x002A;
        public const int YKT_0x00681602A = RESPONSE_CU5816A_HEAD | 0x002A;
        public const int YKT_0x00581602B = REQUEST_CU5816A_HEAD | 0x002B;
        public const int YKT_0x00681602B = RESPONSE_CU5816A_HEAD | 0x002B;

        /// <summary>
        /// 卡解挂
        /// </summary>
        public const int YKT_0x005816030 = REQUEST_CU5816A_HEAD | 0x0030;
        /// <summary>
        /// In this block the unlock takes the lower number, 0x0030, and the loss report 0x0031, the
        /// reverse of the order used in the generic, S7 and F396 blocks. Values 0x05816030 and
        /// 0x06816030.
        /// </summary>
        public const int YKT_0x006816030 = RESPONSE_CU5816A_HEAD | 0x0030;

        /// <summary>
        /// 卡挂失
        /// </summary>
        public const int YKT_0x005816031 = REQUEST_CU5816A_HEAD | 0x0031;
        /// <summary>
        /// Card loss report: 0x05816031 and 0x06816031.
        /// </summary>
        public const int YKT_0x006816031 = RESPONSE_CU5816A_HEAD | 0x0031;

        /// <summary>
        /// 卡初始化HASH
        /// </summary>
        public const int YKT_0x005816032 = REQUEST_CU5816A_HEAD | 0x0032;
        /// <summary>
        /// HASH initialization: 0x05816032 and 0x06816032.
        /// </summary>
        public const int YKT_0x006816032 = RESPONSE_CU5816A_HEAD | 0x0032;

        /// <summary>
        /// 密码验证
        /// </summary>
        public const int YKT_0x005816033 = REQUEST_CU5816A_HEAD | 0x0033;
        /// <summary>
        /// Password check: 0x05816033 and 0x06816033. The old M1 card has its own password check,
        /// 0x0051.
        /// </summary>
        public const int YKT_0x006816033 = RESPONSE_CU5816A_HEAD | 0x0033;

        /// <summary>
        /// 初始化钱包区
        /// </summary>
        public const int YKT_0x005816034 = REQUEST_CU5816A_HEAD | 0x0034;
        /// <summary>
        /// Same summary as command 0x0005, but the values are 0x05816034 and 0x06816034.
        /// </summary>
        public const int YKT_0x006816034 = RESPONSE_CU5816A_HEAD | 0x0034;

        /// <summary>
        /// Commands 0x0035 to 0x003F have no description, running from 0x05816035/0x06816035 to
        /// 0x0581603F/0x0681603F.
        /// </summary>
        public const int YKT_0x005816035 = REQUEST_CU5816A_HEAD | 0x0035;
        public const int YKT_0x006816035 = RESPONSE_CU5816A_HEAD | 0x0035;
        public const int YKT_0x005816036 = REQUEST_CU5816A_HEAD | 0x0036;
        public const int YKT_0x006816036 = RESPONSE_CU5816A_HEAD | 0x0036;
        public const int YKT_0x005816037 = REQUEST_CU5816A_HEAD | 0x0037;
        public const int YKT_0x006816037 = RESPONSE_CU5816A_HEAD | 0x0037;
        public const int YKT_0x005816038 = REQUEST_CU5816A_HEAD | 0x0038;
        public const int YKT_0x006816038 = RESPONSE_CU5816A_HEAD | 0x0038;
        public const int YKT_0x005816039 = REQUEST_CU5816A_HEAD | 0x0039;
        public const int YKT_0x006816039 = RESPONSE_CU5816A_HEAD | 0x0039;
        public const int YKT_0x00581603A = REQUEST_CU5816A_HEAD | 0x003A;
        public const int YKT_0x00681603A = RESPONSE_CU5816A_HEAD | 0x003A;
        public const int YKT_0x00581603B = REQUEST_CU5816A_HEAD | 0x003B;
        public const int YKT_0x00681603B = RESPONSE_CU5816A_HEAD | 0x003B;
        public const int YKT_0x00581603C = REQUEST_CU5816A_HEAD | 0x003C;
        public const int YKT_0x00681603C = RESPONSE_CU5816A_HEAD | 0x003C;
        public const int YKT_0x00581603D = REQUEST_CU5816A_HEAD | 0x003D;
        public const int YKT_0x00681603D = RESPONSE_CU5816A_HEAD | 0x003D;
        public const int YKT_0x00581603E = REQUEST_CU5816A_HEAD | 0x003E;
        public const int YKT_0x00681603E = RESPONSE_CU5816A_HEAD | 0x003E;
        public const int YKT_0x00581603F = REQUEST_CU5816A_HEAD | 0x003F;
        public const int YKT_0x00681603F = RESPONSE_CU5816A_HEAD | 0x003F;

        /// <summary>
        /// 读卡片内钱包金额信息(老卡)
        /// </summary>
        public const int YKT_0x005816040 = REQUEST_CU5816A_HEAD | 0x0040;
        /// <summary>
        /// The old-card commands run from 0x0040 to 0x0043; the wallet amount read is 0x05816040
        /// and 0x06816040.
        /// </summary>
        public const int YKT_0x006816040 = RESPONSE_CU5816A_HEAD | 0x0040;

        /// <summary>
        /// 读卡片内存储信息(老卡)
        /// </summary>
        public const int YKT_0x005816041 = REQUEST_CU5816A_HEAD | 0x0041;
        /// <summary>
        /// Old-card stored information read: 0x05816041 and 0x06816041.
        /// </summary>
        public const int YKT_0x006816041 = RESPONSE_CU5816A_HEAD | 0x0041;

        /// <summary>
        /// 写卡片内存储信息(老卡)
        /// </summary>
        public const int YKT_0x005816042 = REQUEST_CU5816A_HEAD | 0x0042;
        /// <summary>
        /// Old-card stored information write: 0x05816042 and 0x06816042.
        /// </summary>
        public const int YKT_0x006816042 = RESPONSE_CU5816A_HEAD | 0x0042;

        /// <summary>
        /// 写卡片钱包信息(老卡)
        /// </summary>
        public const int YKT_0x005816043 = REQUEST_CU5816A_HEAD | 0x0043;
        /// <summary>
        /// Old-card wallet information write: 0x05816043 and 0x06816043.
        /// </summary>
        public const int YKT_0x006816043 = RESPONSE_CU5816A_HEAD | 0x0043;

        /// <summary>
        /// 初始化4442模块
        /// </summary>
        public const int YKT_0x005816044 = REQUEST_CU5816A_HEAD | 0x0044;
        /// <summary>
        /// The 4442 module commands run from 0x0044 to 0x0047; initialization is 0x05816044 and
        /// 0x06816044.
        /// </summary>
        public const int YKT_0x006816044 = RESPONSE_CU5816A_HEAD | 0x0044;

        /// <summary>
        /// 读4442模块信息
        /// </summary>
        public const int YKT_0x005816045 = REQUEST_CU5816A_HEAD | 0x0045;
        /// <summary>
        /// 4442 module information read: 0x05816045 and 0x06816045.
        /// </summary>
        public const int YKT_0x006816045 = RESPONSE_CU5816A_HEAD | 0x0045;

        /// <summary>
        /// 增减4442钱包余额
        /// </summary>
        public const int YKT_0x005816046 = REQUEST_CU5816A_HEAD | 0x0046;
        /// <summary>
        /// Raises or lowers the 4442 wallet balance: 0x05816046 and 0x06816046.
        /// </summary>
        public const int YKT_0x006816046 = RESPONSE_CU5816A_HEAD | 0x0046;

        /// <summary>
        /// 4442模块消费
        /// </summary>
        public const int YKT_0x005816047 = REQUEST_CU5816A_HEAD | 0x0047;
        /// <summary>
        /// 4442 module consumption: 0x05816047 and 0x06816047.
        /// </summary>
        public const int YKT_0x006816047 = RESPONSE_CU5816A_HEAD | 0x0047;

        /// <summary>
        /// 钱包拷贝
        /// </summary>
        public const int YKT_0x005816048 = REQUEST_CU5816A_HEAD | 0x0048;
        /// <summary>
        /// Wallet copy: 0x05816048 and 0x06816048.
        /// </summary>
        public const int YKT_0x006816048 = RESPONSE_CU5816A_HEAD | 0x0048;

        /// <summary>
        /// 复位卡片内钱包号
        /// </summary>
        public const int YKT_0x005816049 = REQUEST_CU5816A_HEAD | 0x0049;
        /// <summary>
        /// Resets the wallet number on the card: 0x05816049 and 0x06816049, a separate number from
        /// the 0x000E reset above.
        /// </summary>
        public const int YKT_0x006816049 = RESPONSE_CU5816A_HEAD | 0x0049;

        /// <summary>
        /// 卡类别识别
        /// </summary>
        public const int YKT_0x00581604A = REQUEST_CU5816A_HEAD | 0x004A;
        /// <summary>
        /// Card category recognition: 0x0581604A and 0x0681604A. Numbers 0x004B to 0x004E have no
        /// constant.
        /// </summary>
        public const int YKT_0x00681604A = RESPONSE_CU5816A_HEAD | 0x004A;

        /// <summary>
        /// 物理卡复位,激活,返回卡的物理卡号等信息
        /// </summary>
        public const int YKT_0x00581604F = REQUEST_CU5816A_HEAD | 0x004F;
        /// <summary>
        /// Physical card reset and activation: 0x0581604F and 0x0681604F.
        /// </summary>
        public const int YKT_0x00681604F = RESPONSE_CU5816A_HEAD | 0x004F;
        /// <summary>
        /// 用户自定义接口
        /// </summary>
        public const int YKT_0x005816050 = REQUEST_CU5816A_HEAD | 0x0050;
        /// <summary>
        /// User-defined interface: 0x05816050 and 0x06816050.
        /// </summary>
        public const int YKT_0x006816050 = RESPONSE_CU5816A_HEAD | 0x0050;

        /// <summary>
        /// 密码验证(M1老卡)
        /// </summary>
        public const int YKT_0x005816051 = REQUEST_CU5816A_HEAD | 0x0051;
        /// <summary>
        /// The old M1 card commands run from 0x0051 to 0x0054; the password check is 0x05816051 and
        /// 0x06816051.
        /// </summary>
        public const int YKT_0x006816051 = RESPONSE_CU5816A_HEAD | 0x0051;

        /// <summary>
        /// 扇区读钱(M1老卡)
        /// </summary>
        public const int YKT_0x005816052 = REQUEST_CU5816A_HEAD | 0x0052;
        /// <summary>
        /// Sector money read on the old M1 card: 0x05816052 and 0x06816052.
        /// </summary>
        public const int YKT_0x006816052 = RESPONSE_CU5816A_HEAD | 0x0052;

        /// <summary>
        /// 初始化老系统的多个工作扇区(M1老卡)
        /// </summary>
        public const int YKT_0x005816053 = REQUEST_CU5816A_HEAD | 0x0053;
        /// <summary>
        /// Initializes the working sectors of the old system: 0x05816053 and 0x06816053.
        /// </summary>
        public const int YKT_0x006816053 = RESPONSE_CU5816A_HEAD | 0x0053;

        /// <summary>
        /// 钱包上传值(M1老卡)
        /// </summary>
        public const int YKT_0x005816054 = REQUEST_CU5816A_HEAD | 0x0054;
        /// <summary>
        /// Wallet upload on the old M1 card: 0x05816054 and 0x06816054.
        /// </summary>
        public const int YKT_0x006816054 = RESPONSE_CU5816A_HEAD | 0x0054;

        /// <summary>
        /// Commands 0x0055 to 0x0059 have no description: requests 0x05816055–0x05816059, replies
        /// 0x06816055–0x06816059, the highest values in this block.
        /// </summary>
        public const int YKT_0x005816055 = REQUEST_CU5816A_HEAD | 0x0055;
        public const int YKT_0x006816055 = RESPONSE_CU5816A_HEAD | 0x0055;
        public const int YKT_0x005816056 = REQUEST_CU5816A_HEAD | 0x0056;
        public const int YKT_0x006816056 = RESPONSE_CU5816A_HEAD | 0x0056;
        public const int YKT_0x005816057 = REQUEST_CU5816A_HEAD | 0x0057;
        public const int YKT_0x006816057 = RESPONSE_CU5816A_HEAD | 0x0057;
        public const int YKT_0x005816058 = REQUEST_CU5816A_HEAD | 0x0058;
        public const int YKT_0x006816058 = RESPONSE_CU5816A_HEAD | 0x0058;
        public const int YKT_0x005816059 = REQUEST_CU5816A_HEAD | 0x0059;
        public const int YKT_0x006816059 = RESPONSE_CU5816A_HEAD | 0x0059;
        #endregion

        #region 高尔特DK402模块对应接触式卡的请求指令消息头标识定义
        /// <summary>
        /// CPU卡位发卡初始化 0x6af6/3003
        /// </summary>
        public const int YKT_0x03900001 = REQUEST_F390_HEAD | 0x0001;
        /// <summary>
        /// REQUEST_F390_HEAD 0x00390000 OR 0x0001 gives 0x00390001 and the reply, built on
        /// 0x00490000, is 0x00490001; request and reply differ by 0x00100000. The head's low 16
        /// bits are zero, so the command number occupies them alone.
        /// </summary>
        public const int YKT_0x04900001 = RESPONSE_F390_HEAD | 0x0001;

        /// <summary>
        /// 初始化授权扇区 0x4070/2231
        /// </summary>
        public const int YKT_0x03900002 = REQUEST_F390_HEAD | 0x0002;
        /// <summary>
        /// Authorization sector initialization: 0x00390002 and 0x00490002.
        /// </summary>
        public const int YKT_0x04900002 = RESPONSE_F390_HEAD | 0x0002;

        /// <summary>
        /// 读卡片内信息 0x7E80/3003
        /// </summary>
        public const int YKT_0x03900003 = REQUEST_F390_HEAD | 0x0003;
        /// <summary>
        /// On-card information read is 0x0003 and write is 0x0004; the read pair is 0x00390003 and
        /// 0x00490003.
        /// </summary>
        public const int YKT_0x04900003 = RESPONSE_F390_HEAD | 0x0003;

        /// <summary>
        /// 写卡片内信息 0x7E81/3003
        /// </summary>
        public const int YKT_0x03900004 = REQUEST_F390_HEAD | 0x0004;
        /// <summary>
        /// On-card information write: 0x00390004 and 0x00490004.
        /// </summary>
        public const int YKT_0x04900004 = RESPONSE_F390_HEAD | 0x0004;

        /// <summary>
        /// 初始化钱包区 0x3932/3003
        /// </summary>
        public const int YKT_0x03900005 = REQUEST_F390_HEAD | 0x0005;
        /// <summary>
        /// Wallet area initialization: 0x00390005 and 0x00490005. Command 0x000D carries the same
        /// summary and the values 0x0039000D/0x0049000D.
        /// </summary>
        public const int YKT_0x04900005 = RESPONSE_F390_HEAD | 0x0005;

        /// <summary>
        /// 读卡片金额信息 0xD94F/3003
        /// </summary>
        public const int YKT_0x03900006 = REQUEST_F390_HEAD | 0x0006;
        /// <summary>
        /// Card amount read: 0x00390006 and 0x00490006.
        /// </summary>
        public const int YKT_0x04900006 = RESPONSE_F390_HEAD | 0x0006;

        /// <summary>
        /// 扣款 0x5934/3003
        /// </summary>
        public const int YKT_0x03900007 = REQUEST_F390_HEAD | 0x0007;
        /// <summary>
        /// Deduction: 0x00390007 and 0x00490007.
        /// </summary>
        public const int YKT_0x04900007 = RESPONSE_F390_HEAD | 0x0007;

        /// <summary>
        /// 修改密钥 0x2958/3003
        /// </summary>
        public const int YKT_0x03900008 = REQUEST_F390_HEAD | 0x0008;
        /// <summary>
        /// Key change: 0x00390008 and 0x00490008.
        /// </summary>
        public const int YKT_0x04900008 = RESPONSE_F390_HEAD | 0x0008;

        /// <summary>
        /// 熔断系统区 0x4905/3003
        /// </summary>
        public const int YKT_0x03900009 = REQUEST_F390_HEAD | 0x0009;
        /// <summary>
        /// System area fuse: 0x00390009 and 0x00490009.
        /// </summary>
        public const int YKT_0x04900009 = RESPONSE_F390_HEAD | 0x0009;

        /// <summary>
        /// 释放卡内钱包号 0x3E84/3003
        /// </summary>
        public const int YKT_0x0390000A = REQUEST_F390_HEAD | 0x000A;
        /// <summary>
        /// Frees the wallet number on the card: 0x0039000A and 0x0049000A.
        /// </summary>
        public const int YKT_0x0490000A = RESPONSE_F390_HEAD | 0x000A;

        /// <summary>
        /// 读卡片钱包锁定金额信息 0x4F54/3003
        /// </summary>
        public const int YKT_0x0390000B = REQUEST_F390_HEAD | 0x000B;
        /// <summary>
        /// Locked wallet amount read: 0x0039000B and 0x0049000B.
        /// </summary>
        public const int YKT_0x0490000B = RESPONSE_F390_HEAD | 0x000B;

        /// <summary>
        /// 设备自检 0x697A/3003
        /// </summary>
        public const int YKT_0x0390000C = REQUEST_F390_HEAD | 0x000C;
        /// <summary>
        /// Device self-test: 0x0039000C and 0x0049000C.
        /// </summary>
        public const int YKT_0x0490000C = RESPONSE_F390_HEAD | 0x000C;

        /// <summary>
        /// 初始化钱包区 0x3932/3003
        /// </summary>
        public const int YKT_0x0390000D = REQUEST_F390_HEAD | 0x000D;
        /// <summary>
        /// Same summary as command 0x0005; values 0x0039000D and 0x0049000D.
        /// </summary>
        public const int YKT_0x0490000D = RESPONSE_F390_HEAD | 0x000D;

        /// <summary>
        /// Command 0x000E has no description: 0x0039000E and 0x0049000E. Number 0x000F has no
        /// constant, and the parameter-area write follows at 0x0010.
        /// </summary>
        public const int YKT_0x0390000E = REQUEST_F390_HEAD | 0x000E;
        public const int YKT_0x0490000E = RESPONSE_F390_HEAD | 0x000E;

        /// <summary>
        /// 写卡系统参数区 0x2938/3003
        /// </summary>
        public const int YKT_0x03900010 = REQUEST_F390_HEAD | 0x0010;
        /// <summary>
        /// System parameter area write: 0x00390010 and 0x00490010.
        /// </summary>
        public const int YKT_0x04900010 = RESPONSE_F390_HEAD | 0x0010;

        /// <summary>
        /// 读卡系统参数区 0xD948/3003
        /// </summary>
        public const int YKT_0x03900011 = REQUEST_F390_HEAD | 0x0011;
        /// <summary>
        /// System parameter area read: 0x00390011 and 0x00490011.
        /// </summary>
        public const int YKT_0x04900011 = RESPONSE_F390_HEAD | 0x0011;


        /// <summary>
        /// CPU卡位指定扇区写数据 0x6016/4003
        /// </summary>
        public const int YKT_0x03900012 = REQUEST_F390_HEAD | 0x0012;
        /// <summary>
        /// Sector data write on the CPU card slot: 0x00390012 and 0x00490012; the matching read is
        /// 0x0013.
        /// </summary>
        public const int YKT_0x04900012 = RESPONSE_F390_HEAD | 0x0012;

        /// <summary>
        /// CPU卡位指定扇区读数据 0xE015/4003
        /// </summary>
        public const int YKT_0x03900013 = REQUEST_F390_HEAD | 0x0013;
        /// <summary>
        /// Sector data read: 0x00390013 and 0x00490013.
        /// </summary>
        public const int YKT_0x04900013 = RESPONSE_F390_HEAD | 0x0013;

        /// <summary>
        /// CPU卡位指定扇区钱包充值 0x4020/3003
        /// </summary>
        public const int YKT_0x03900014 = REQUEST_F390_HEAD | 0x0014;
        /// <summary>
        /// Wallet recharge in a given sector: 0x00390014 and 0x00490014.
        /// </summary>
        public const int YKT_0x04900014 = RESPONSE_F390_HEAD | 0x0014;

        /// <summary>
        /// CPU卡位指定扇区读钱包金额 0xA93F/3003
        /// </summary>
        public const int YKT_0x03900015 = REQUEST_F390_HEAD | 0x0015;
        /// <summary>
        /// Wallet amount read from a given sector: 0x00390015 and 0x00490015.
        /// </summary>
        public const int YKT_0x04900015 = RESPONSE_F390_HEAD | 0x0015;

        /// <summary>
        /// Commands 0x0016 to 0x0019 have no description: 0x00390016–0x00390019 and
        /// 0x00490016–0x00490019.
        /// </summary>
        public const int YKT_0x03900016 = REQUEST_F390_HEAD | 0x0016;
        public const int YKT_0x04900016 = RESPONSE_F390_HEAD | 0x0016;
        public const int YKT_0x03900017 = REQUEST_F390_HEAD | 0x0017;
        public const int YKT_0x04900017 = RESPONSE_F390_HEAD | 0x0017;
        public const int YKT_0x03900018 = REQUEST_F390_HEAD | 0x0018;
        public const int YKT_0x04900018 = RESPONSE_F390_HEAD | 0x0018;
        public const int YKT_0x03900019 = REQUEST_F390_HEAD | 0x0019;
        public const int YKT_0x04900019 = RESPONSE_F390_HEAD | 0x0019;

        /// <summary>
        /// 卡挂失
        /// </summary>
        public const int YKT_0x0390001A = REQUEST_F390_HEAD | 0x001A;
        /// <summary>
        /// Card loss report: 0x0039001A and 0x0049001A. Command 0x001B below carries the same
        /// summary with the values 0x0039001B/0x0049001B.
        /// </summary>
        public const int YKT_0x0490001A = RESPONSE_F390_HEAD | 0x001A;


        /// <summary>
        /// 卡挂失
        /// </summary>
        public const int YKT_0x0390001B = REQUEST_F390_HEAD | 0x001B;
        /// <summary>
        /// Same summary as command 0x001A; values 0x0039001B and 0x0049001B.
        /// </summary>
        public const int YKT_0x0490001B = RESPONSE_F390_HEAD | 0x001B;

        /// <summary>
        /// 卡解挂
        /// </summary>
        public const int YKT_0x0390001C = REQUEST_F390_HEAD | 0x001C;
        /// <summary>
        /// Card unlock: 0x0039001C and 0x0049001C.
        /// </summary>
        public const int YKT_0x0490001C = RESPONSE_F390_HEAD | 0x001C;

        /// <summary>
        /// 初始化HASH/三代水控
        /// </summary>
        public const int YKT_0x0390001D = REQUEST_F390_HEAD | 0x001D;
        /// <summary>
        /// The third-generation water-control commands run through 0x0022; HASH initialization is
        /// 0x0039001D and 0x0049001D.
        /// </summary>
        public const int YKT_0x0490001D = RESPONSE_F390_HEAD | 0x001D;

        /// <summary>
        /// 验证卡HASH
        /// </summary>
        public const int YKT_0x0390001E = REQUEST_F390_HEAD | 0x001E;
        /// <summary>
        /// Card HASH check: 0x0039001E and 0x0049001E.
        /// </summary>
        public const int YKT_0x0490001E = RESPONSE_F390_HEAD | 0x001E;

        /// <summary>
        /// 钱包增值/三代水控
        /// </summary>
        public const int YKT_0x0390001F = REQUEST_F390_HEAD | 0x001F;
        /// <summary>
        /// Wallet value increase: 0x0039001F and 0x0049001F.
        /// </summary>
        public const int YKT_0x0490001F = RESPONSE_F390_HEAD | 0x001F;

        /// <summary>
        /// 扣款/三代水控
        /// </summary>
        public const int YKT_0x03900020 = REQUEST_F390_HEAD | 0x0020;
        /// <summary>
        /// Deduction: 0x00390020 and 0x00490020.
        /// </summary>
        public const int YKT_0x04900020 = RESPONSE_F390_HEAD | 0x0020;

        /// <summary>
        /// 读钱包信息/三代水控
        /// </summary>
        public const int YKT_0x03900021 = REQUEST_F390_HEAD | 0x0021;
        /// <summary>
        /// Wallet information read: 0x00390021 and 0x00490021.
        /// </summary>
        public const int YKT_0x04900021 = RESPONSE_F390_HEAD | 0x0021;

        /// <summary>
        /// 恢复消费流水/三代
        /// </summary>
        public const int YKT_0x03900022 = REQUEST_F390_HEAD | 0x0022;
        /// <summary>
        /// Restores consumption records: 0x00390022 and 0x00490022.
        /// </summary>
        public const int YKT_0x04900022 = RESPONSE_F390_HEAD | 0x0022;

        /// <summary>
        /// 读取六钱包流水信息
        /// </summary>
        public const int YKT_0x03900023 = REQUEST_F390_HEAD | 0x0023;
        /// <summary>
        /// Reads the records of the six wallets: 0x00390023 and 0x00490023.
        /// </summary>
        public const int YKT_0x04900023 = RESPONSE_F390_HEAD | 0x0023;

        /// <summary>
        /// 用户卡内外钱包账目核对
        /// </summary>
        public const int YKT_0x03900024 = REQUEST_F390_HEAD | 0x0024;
        /// <summary>
        /// Reconciles wallet accounts inside and outside the card: 0x00390024 and 0x00490024.
        /// </summary>
        public const int YKT_0x04900024 = RESPONSE_F390_HEAD | 0x0024;

        /// <summary>
        /// 查询卡内消费流水
        /// </summary>
        public const int YKT_0x03900025 = REQUEST_F390_HEAD | 0x0025;
        /// <summary>
        /// On-card consumption record query: 0x00390025 and 0x00490025.
        /// </summary>
        public const int YKT_0x04900025 = RESPONSE_F390_HEAD | 0x0025;

        /// <summary>
        /// 设置电子钱包交易记录有效位
        /// </summary>
        public const int YKT_0x03900026 = REQUEST_F390_HEAD | 0x0026;
        /// <summary>
        /// Sets the valid bit of wallet transaction records: 0x00390026 and 0x00490026.
        /// </summary>
        public const int YKT_0x04900026 = RESPONSE_F390_HEAD | 0x0026;

        /// <summary>
        /// 消费更新通用钱包FAT表
        /// </summary>
        public const int YKT_0x03900027 = REQUEST_F390_HEAD | 0x0027;
        /// <summary>
        /// Updates the common wallet FAT table on consumption: 0x00390027 and 0x00490027.
        /// </summary>
        public const int YKT_0x04900027 = RESPONSE_F390_HEAD | 0x0027;

        /// <summary>
        /// 补正非卡片FAT类型
        /// </summary>
        public const int YKT_0x03900028 = REQUEST_F390_HEAD | 0x0028;
        /// <summary>
        /// Corrects a non-card FAT type: 0x00390028 and 0x00490028.
        /// </summary>
        public const int YKT_0x04900028 = RESPONSE_F390_HEAD | 0x0028;

        /// <summary>
        /// 用户密码验证
        /// </summary>
        public const int YKT_0x03900029 = REQUEST_F390_HEAD | 0x0029;
        /// <summary>
        /// User password check: 0x00390029 and 0x00490029.
        /// </summary>
        public const int YKT_0x04900029 = RESPONSE_F390_HEAD | 0x0029;

        /// <summary>
        /// 高尔特三合一卡挂失
        /// </summary>
        public const int YKT_0x0390002A = REQUEST_F390_HEAD | 0x002A;
        /// <summary>
        /// Tri-card loss report: 0x0039002A and 0x0049002A; unlock follows as 0x002B.
        /// </summary>
        public const int YKT_0x0490002A = RESPONSE_F390_HEAD | 0x002A;

        /// <summary>
        /// 高尔特三合一卡解挂
        /// </summary>
        public const int YKT_0x0390002B = REQUEST_F390_HEAD | 0x002B;
        /// <summary>
        /// Tri-card unlock: 0x0039002B and 0x0049002B.
        /// </summary>
        public const int YKT_0x0490002B = RESPONSE_F390_HEAD | 0x002B;

        /// <summary>
        /// The V2 constants take the next free numbers, 0x002C and 0x002D, not 0x0019 and 0x0027.
        /// So YKT_0x03900019V2 is 0x0039002C, unlike YKT_0x03900019 at 0x00390019, and
        /// YKT_0x03900027V2 is 0x0039002D, with replies 0x0049002C and 0x0049002D.
        /// </summary>
        public const int YKT_0x03900019V2 = REQUEST_F390_HEAD | 0x002C;
        public const int YKT_0x04900019V2 = RESPONSE_F390_HEAD | 0x002C;
        public const int YKT_0x03900027V2 = REQUEST_F390_HEAD | 0x002D;
        public const int YKT_0x04900027V2 = RESPONSE_F390_HEAD | 0x002D;
        #endregion

        #region 高尔特DK402卡读写器对应接触式卡的请求指令消息标识定义
        /// <summary>
        /// 初始化授权扇区0x4030/2231(QT515、DK402、BH804)
        /// </summary>
        public const int YKT_0x00398001 = REQUEST_F398_HEAD | 0x0001;
        /// <summary>
        /// REQUEST_F398_HEAD 0x00398000 OR 0x0001 gives 0x00398001 and the reply, from 0x00498000,
        /// is 0x00498001. The head already sets bit 0x8000, so only command numbers below 0x8000
        /// stay clear of it.
        /// </summary>
        public const int YKT_0x00498001 = RESPONSE_F398_HEAD | 0x0001;

        /// <summary>
        /// 发卡初始化0xE130/4003(QT515、DK402)
        /// </summary>
        public const int YKT_0x00398002 = REQUEST_F398_HEAD | 0x0002;
        /// <summary>
        /// Card issue initialization: 0x00398002 and 0x00498002.
        /// </summary>
        public const int YKT_0x00498002 = RESPONSE_F398_HEAD | 0x0002;

        /// <summary>
        ///  金额初始化0x4F30/4003(QT515、DK402、BH804)
        /// </summary>
        public const int YKT_0x00398003 = REQUEST_F398_HEAD | 0x0003;
        /// <summary>
        /// Amount initialization: 0x00398003 and 0x00498003.
        /// </summary>
        public const int YKT_0x00498003 = RESPONSE_F398_HEAD | 0x0003;

        /// <summary>
        /// 读金额0x6A31/4003(QT515、DK402、BH804)
        /// </summary>
        public const int YKT_0x00398004 = REQUEST_F398_HEAD | 0x0004;
        /// <summary>
        /// Amount read: 0x00398004 and 0x00498004.
        /// </summary>
        public const int YKT_0x00498004 = RESPONSE_F398_HEAD | 0x0004;

        /// <summary>
        /// 扣款0x5C31/4003(QT515、DK402、BH804)
        /// </summary>
        public const int YKT_0x00398005 = REQUEST_F398_HEAD | 0x0005;
        /// <summary>
        /// Deduction: 0x00398005 and 0x00498005.
        /// </summary>
        public const int YKT_0x00498005 = RESPONSE_F398_HEAD | 0x0005;

        /// <summary>
        /// 修改密钥0x2E58/4003(QT515、DK402、BH804)
        /// </summary>
        public const int YKT_0x00398006 = REQUEST_F398_HEAD | 0x0006;
        /// <summary>
        /// Key change: 0x00398006 and 0x00498006.
        /// </summary>
        public const int YKT_0x00498006 = RESPONSE_F398_HEAD | 0x0006;

        /// <summary>
        /// 熔断系统区0x2F58/4003(QT515、DK402、BH804)
        /// </summary>
        public const int YKT_0x00398007 = REQUEST_F398_HEAD | 0x0007;
        /// <summary>
        /// System area fuse: 0x00398007 and 0x00498007.
        /// </summary>
        public const int YKT_0x00498007 = RESPONSE_F398_HEAD | 0x0007;

        /// <summary>
        /// 复位卡片内钱包号0x3084/4003 釋放卡內錢包號(QT515、DK402、BH804)
        /// </summary>
        public const int YKT_0x00398008 = REQUEST_F398_HEAD | 0x0008;
        /// <summary>
        /// Resets or frees the wallet number on the card: 0x00398008 and 0x00498008.
        /// </summary>
        public const int YKT_0x00498008 = RESPONSE_F398_HEAD | 0x0008;

        /// <summary>
        /// 钱包锁定(QT515、DK402、BH804)
        /// </summary>
        public const int YKT_0x00398009 = REQUEST_F398_HEAD | 0x0009;
        /// <summary>
        /// Wallet lock: 0x00398009 and 0x00498009.
        /// </summary>
        public const int YKT_0x00498009 = RESPONSE_F398_HEAD | 0x0009;

        /// <summary>
        /// 卡的物理卡号(QT515、DK402、BH804)
        /// </summary>
        public const int YKT_0x0039800A = REQUEST_F398_HEAD | 0x000A;
        /// <summary>
        /// Physical card number: 0x0039800A and 0x0049800A.
        /// </summary>
        public const int YKT_0x0049800A = RESPONSE_F398_HEAD | 0x000A;

        /// <summary>
        /// 设备自检0x697A/3003(QT515、DK402、BH804)
        /// </summary>
        public const int YKT_0x0039800B = REQUEST_F398_HEAD | 0x000B;
        /// <summary>
        /// Device self-test: 0x0039800B and 0x0049800B.
        /// </summary>
        public const int YKT_0x0049800B = RESPONSE_F398_HEAD | 0x000B;

        /// <summary>
        /// 初始化一代卡密钥字(QT515、DK402、BH804)
        /// </summary>
        public const int YKT_0x0039800C = REQUEST_F398_HEAD | 0x000C;
        /// <summary>
        /// First-generation key word initialization is 0x000C and third-generation is 0x000D; this
        /// pair is 0x0039800C and 0x0049800C.
        /// </summary>
        public const int YKT_0x0049800C = RESPONSE_F398_HEAD | 0x000C;

        /// <summary>
        /// 初始化三代卡密钥字(QT515、DK402、BH804)
        /// </summary>
        public const int YKT_0x0039800D = REQUEST_F398_HEAD | 0x000D;
        /// <summary>
        /// Third-generation key word initialization: 0x0039800D and 0x0049800D.
        /// </summary>
        public const int YKT_0x0049800D = RESPONSE_F398_HEAD | 0x000D;

        /// <summary>
        /// QT515/DK402/BH804的发卡初始化
        /// </summary>
        public const int YKT_0x0039800E = REQUEST_F398_HEAD | 0x000E;
        /// <summary>
        /// A second card issue initialization beside 0x0002: 0x0039800E and 0x0049800E.
        /// </summary>
        public const int YKT_0x0049800E = RESPONSE_F398_HEAD | 0x000E;

        /// <summary>
        /// QT515/DK402/BH804的读卡系统参数区
        /// </summary>
        public const int YKT_0x0039800F = REQUEST_F398_HEAD | 0x000F;
        /// <summary>
        /// System parameter area read: 0x0039800F and 0x0049800F; the write follows as 0x0010.
        /// </summary>
        public const int YKT_0x0049800F = RESPONSE_F398_HEAD | 0x000F;

        /// <summary>
        /// QT515/DK402/BH804的写卡系统参数区
        /// </summary>
        public const int YKT_0x00398010 = REQUEST_F398_HEAD | 0x0010;
        /// <summary>
        /// System parameter area write: 0x00398010 and 0x00498010.
        /// </summary>
        public const int YKT_0x00498010 = RESPONSE_F398_HEAD | 0x0010;

        /// <summary>
        /// 写宿舍电费卡信息(QT515/DK402/BH804)
        /// </summary>
        public const int YKT_0x00398011 = REQUEST_F398_HEAD | 0x0011;
        /// <summary>
        /// Dormitory electricity card write: 0x00398011 and 0x00498011; the read is 0x0012.
        /// </summary>
        public const int YKT_0x00498011 = RESPONSE_F398_HEAD | 0x0011;

        /// <summary>
        /// 读取宿舍电费卡信息(QT515/DK402/BH804)
        /// </summary>
        public const int YKT_0x00398012 = REQUEST_F398_HEAD | 0x0012;
        /// <summary>
        /// Dormitory electricity card read: 0x00398012 and 0x00498012.
        /// </summary>
        public const int YKT_0x00498012 = RESPONSE_F398_HEAD | 0x0012;

        /// <summary>
        /// 写卡片内通讯参数(QT515/DK402/BH804)
        /// </summary>
        public const int YKT_0x00398013 = REQUEST_F398_HEAD | 0x0013;
        /// <summary>
        /// Communication parameter write: 0x00398013 and 0x00498013.
        /// </summary>
        public const int YKT_0x00498013 = RESPONSE_F398_HEAD | 0x0013;
        /// <summary>
        /// Commands 0x0014 to 0x0018 have no description: 0x00398014–0x00398018 and
        /// 0x00498014–0x00498018.
        /// </summary>
        public const int YKT_0x00398014 = REQUEST_F398_HEAD | 0x0014;
        public const int YKT_0x00498014 = RESPONSE_F398_HEAD | 0x0014;
        public const int YKT_0x00398015 = REQUEST_F398_HEAD | 0x0015;
        public const int YKT_0x00498015 = RESPONSE_F398_HEAD | 0x0015;
        public const int YKT_0x00398016 = REQUEST_F398_HEAD | 0x0016;
        public const int YKT_0x00498016 = RESPONSE_F398_HEAD | 0x0016;
        public const int YKT_0x00398017 = REQUEST_F398_HEAD | 0x0017;
        public const int YKT_0x00498017 = RESPONSE_F398_HEAD | 0x0017;
        public const int YKT_0x00398018 = REQUEST_F398_HEAD | 0x0018;
        public const int YKT_0x00498018 = RESPONSE_F398_HEAD | 0x0018;

        /// <summary>
        /// 高尔特核心三合一卡挂失(QT515/DK402/BH804)
        /// </summary>
        public const int YKT_0x00398019 = REQUEST_F398_HEAD | 0x0019;
        /// <summary>
        /// Tri-card loss report: 0x00398019 and 0x00498019.
        /// </summary>
        public const int YKT_0x00498019 = RESPONSE_F398_HEAD | 0x0019;

        /// <summary>
        /// 高尔特核心三合一卡解挂(QT515/DK402/BH804)
        /// </summary>
        public const int YKT_0x0039801A = REQUEST_F398_HEAD | 0x001A;
        /// <summary>
        /// Tri-card unlock: 0x0039801A and 0x0049801A.
        /// </summary>
        public const int YKT_0x0049801A = RESPONSE_F398_HEAD | 0x001A;

        /// <summary>
        /// 卡初始化HASH(QT515/DK402/BH804)
        /// </summary>
        public const int YKT_0x0039801B = REQUEST_F398_HEAD | 0x001B;
        /// <summary>
        /// HASH initialization: 0x0039801B and 0x0049801B; the HASH check follows as 0x001C.
        /// </summary>
        public const int YKT_0x0049801B = RESPONSE_F398_HEAD | 0x001B;

        /// <summary>
        /// 验证卡HASH(QT515/DK402/BH804)
        /// </summary>
        public const int YKT_0x0039801C = REQUEST_F398_HEAD | 0x001C;
        /// <summary>
        /// Card HASH check: 0x0039801C and 0x0049801C.
        /// </summary>
        public const int YKT_0x0049801C = RESPONSE_F398_HEAD | 0x001C;

        /// <summary>
        /// 钱包充值(QT515/DK402/BH804)
        /// </summary>
        public const int YKT_0x0039801D = REQUEST_F398_HEAD | 0x001D;
        /// <summary>
        /// Wallet recharge: 0x0039801D and 0x0049801D, the highest numbered command in this block.
        /// </summary>
        public const int YKT_0x0049801D = RESPONSE_F398_HEAD | 0x001D;
        #endregion

        #region 科创CU5816A卡读写器对应接触式卡的请求指令消息标识定义
        /// <summary>
        /// CPU卡位发卡初始化  0xF020 /03  cpu卡发卡初始化
        /// </summary>
        public const int YKT_0x00003001 = REQUEST_LED_HEAD | 0x0001;
        /// <summary>
        /// These commands are built on REQUEST_LED_HEAD 0x00003000 and RESPONSE_LED_HEAD
        /// 0x00004000, so this first pair is 0x00003001 and 0x00004001 and a reply is its request
        /// plus 0x1000. The LED heads sit between the SDK heads (0x1000/0x2000) and the U20C heads
        /// (0x5000/0x6000).
        /// </summary>
        public const int YKT_0x00004001 = RESPONSE_LED_HEAD | 0x0001;

        /// <summary>
        ///  初始化授权扇区 0x3020 / 03
        /// </summary>
        public const int YKT_0x00003002 = REQUEST_LED_HEAD | 0x0002;
        /// <summary>
        /// Authorization sector initialization: 0x00003002 and 0x00004002.
        /// </summary>
        public const int YKT_0x00004002 = RESPONSE_LED_HEAD | 0x0002;

        /// <summary>
        ///  读卡片内信息 0x7E80 / 03
        /// </summary>
        public const int YKT_0x00003003 = REQUEST_LED_HEAD | 0x0003;
        /// <summary>
        /// On-card information read: 0x00003003 and 0x00004003.
        /// </summary>
        public const int YKT_0x00004003 = RESPONSE_LED_HEAD | 0x0003;

        /// <summary>
        ///  写卡片内信息 0x7E81 / 03
        /// </summary>
        public const int YKT_0x00003004 = REQUEST_LED_HEAD | 0x0004;
        /// <summary>
        /// On-card information write: 0x00003004 and 0x00004004.
        /// </summary>
        public const int YKT_0x00004004 = RESPONSE_LED_HEAD | 0x0004;

        /// <summary>
        ///  初始化钱包区 0x3932 / 03
        /// </summary>
        public const int YKT_0x00003005 = REQUEST_LED_HEAD | 0x0005;
        /// <summary>
        /// Wallet area initialization: 0x00003005 and 0x00004005, the last of the five commands in
        /// this block.
        /// </summary>
        public const int YKT_0x00004005 = RESPONSE_LED_HEAD | 0x0005;
        #endregion

        #region 友捷U20C卡读写器对应接触式卡的请求指令消息标识定义
        /// <summary>
        /// 卡复位
        /// </summary>
        public const int YKT_0x0U20C501 = REQUEST_U20C_HEAD | 0x0001;
        /// <summary>
        /// U20C commands are built on 0x00005000 and 0x00006000, so card reset is 0x00005001 and
        /// its reply 0x00006001; as in the LED block, a reply is its request plus 0x1000.
        /// </summary>
        public const int YKT_0x0U20C601 = RESPONSE_U20C_HEAD | 0x0001;

        /// <summary>
        /// CPU卡密钥等检查
        /// </summary>
        public const int YKT_0x0U20C502 = REQUEST_U20C_HEAD | 0x0002;
        /// <summary>
        /// CPU card key checks: 0x00005002 and 0x00006002.
        /// </summary>
        public const int YKT_0x0U20C602 = RESPONSE_U20C_HEAD | 0x0002;

        /// <summary>
        /// CPU卡钱包区激活
        /// </summary>
        public const int YKT_0x0U20C503 = REQUEST_U20C_HEAD | 0x0003;
        /// <summary>
        /// CPU card wallet area activation: 0x00005003 and 0x00006003.
        /// </summary>
        public const int YKT_0x0U20C603 = RESPONSE_U20C_HEAD | 0x0003;

        /// <summary>
        /// CPU卡钱包余额读取
        /// </summary>
        public const int YKT_0x0U20C504 = REQUEST_U20C_HEAD | 0x0004;
        /// <summary>
        /// CPU card wallet balance read: 0x00005004 and 0x00006004.
        /// </summary>
        public const int YKT_0x0U20C604 = RESPONSE_U20C_HEAD | 0x0004;

        /// <summary>
        /// CPU卡钱包减钱
        /// </summary>
        public const int YKT_0x0U20C505 = REQUEST_U20C_HEAD | 0x0005;
        /// <summary>
        /// CPU card wallet debit: 0x00005005 and 0x00006005.
        /// </summary>
        public const int YKT_0x0U20C605 = RESPONSE_U20C_HEAD | 0x0005;

        /// <summary>
        /// CPU卡钱包区钱包全量化转入，将整个钱包去掉数值量化的保护
        /// </summary>
        public const int YKT_0x0U20C506 = REQUEST_U20C_HEAD | 0x0006;
        /// <summary>
        /// Full transfer into the wallet area, which removes the wallet's value quantization
        /// protection: 0x00005006 and 0x00006006.
        /// </summary>
        public const int YKT_0x0U20C606 = RESPONSE_U20C_HEAD | 0x0006;

        /// <summary>
        /// CPU卡钱包区钱包更新转入 ，钱包更新不用钱包激活，直接操作临时文件。
        /// </summary>
        public const int YKT_0x0U20C507 = REQUEST_U20C_HEAD | 0x0007;
        /// <summary>
        /// Wallet update transfer, which works on the temporary file without a prior activation:
        /// 0x00005007 and 0x00006007.
        /// </summary>
        public const int YKT_0x0U20C607 = RESPONSE_U20C_HEAD | 0x0007;

        /// <summary>
        /// CPU卡复位、设置波特率和通讯协议。
        /// </summary>
        public const int YKT_0x0U20C508 = REQUEST_U20C_HEAD | 0x0008;
        /// <summary>
        /// CPU card reset with baud rate and protocol setting: 0x00005008 and 0x00006008, the
        /// highest values in this block.
        /// </summary>
        public const int YKT_0x0U20C608 = RESPONSE_U20C_HEAD | 0x0008;
        #endregion

        #region 友捷RW-U20芯片模块对应卡上标识节点的请求指令消息头标识定义
        /// <summary>
        /// 加载卡片用户自定义密文(APDU)报文
        /// </summary>
        public const int YKT_0x00396001 = REQUEST_F396_HEAD | 0x0001;
        /// <summary>
        /// REQUEST_F396_HEAD 0x00396000 OR 0x0001 gives 0x00396001 and the reply, from 0x00496000,
        /// is 0x00496001; as in the F390 and F398 blocks, request and reply differ by 0x00100000.
        /// </summary>
        public const int YKT_0x00496001 = RESPONSE_F396_HEAD | 0x0001;

        /// <summary>
        /// 读用户自读文件内信息
        /// </summary>
        public const int YKT_0x00396002 = REQUEST_F396_HEAD | 0x0002;
        /// <summary>
        /// Read of the user file: 0x00396002 and 0x00496002; the write follows as 0x0003.
        /// </summary>
        public const int YKT_0x00496002 = RESPONSE_F396_HEAD | 0x0002;

        /// <summary>
        ///  写用户自读文件内信息
        /// </summary>
        public const int YKT_0x00396003 = REQUEST_F396_HEAD | 0x0003;
        /// <summary>
        /// Write of the user file: 0x00396003 and 0x00496003.
        /// </summary>
        public const int YKT_0x00496003 = RESPONSE_F396_HEAD | 0x0003;

        /// <summary>
        ///  读钱包信息
        /// </summary>
        public const int YKT_0x00396004 = REQUEST_F396_HEAD | 0x0004;
        /// <summary>
        /// Wallet information read: 0x00396004 and 0x00496004.
        /// </summary>
        public const int YKT_0x00496004 = RESPONSE_F396_HEAD | 0x0004;

        /// <summary>
        ///  扣款(钱包)
        /// </summary>
        public const int YKT_0x00396005 = REQUEST_F396_HEAD | 0x0005;
        /// <summary>
        /// Wallet deduction: 0x00396005 and 0x00496005. The matching recharge is the last command
        /// of the block, 0x0014.
        /// </summary>
        public const int YKT_0x00496005 = RESPONSE_F396_HEAD | 0x0005;

        /// <summary>
        ///  初始化授权扇区
        /// </summary>
        public const int YKT_0x00396006 = REQUEST_F396_HEAD | 0x0006;
        /// <summary>
        /// Authorization sector initialization: 0x00396006 and 0x00496006.
        /// </summary>
        public const int YKT_0x00496006 = RESPONSE_F396_HEAD | 0x0006;

        /// <summary>
        ///  发卡初始化
        /// </summary>
        public const int YKT_0x00396007 = REQUEST_F396_HEAD | 0x0007;
        /// <summary>
        /// Card issue initialization: 0x00396007 and 0x00496007.
        /// </summary>
        public const int YKT_0x00496007 = RESPONSE_F396_HEAD | 0x0007;

        /// <summary>
        ///  写卡系统参数
        /// </summary>
        public const int YKT_0x00396008 = REQUEST_F396_HEAD | 0x0008;
        /// <summary>
        /// System parameter write is 0x0008 and read is 0x0009; this write pair is 0x00396008 and
        /// 0x00496008.
        /// </summary>
        public const int YKT_0x00496008 = RESPONSE_F396_HEAD | 0x0008;

        /// <summary>
        ///  读卡系统参数
        /// </summary>
        public const int YKT_0x00396009 = REQUEST_F396_HEAD | 0x0009;
        /// <summary>
        /// System parameter read: 0x00396009 and 0x00496009.
        /// </summary>
        public const int YKT_0x00496009 = RESPONSE_F396_HEAD | 0x0009;

        /// <summary>
        ///  修改密钥
        /// </summary>
        public const int YKT_0x0039600A = REQUEST_F396_HEAD | 0x000A;
        /// <summary>
        /// Key change: 0x0039600A and 0x0049600A.
        /// </summary>
        public const int YKT_0x0049600A = RESPONSE_F396_HEAD | 0x000A;

        /// <summary>
        ///  熔断系统区
        /// </summary>
        public const int YKT_0x0039600B = REQUEST_F396_HEAD | 0x000B;
        /// <summary>
        /// System area fuse: 0x0039600B and 0x0049600B.
        /// </summary>
        public const int YKT_0x0049600B = RESPONSE_F396_HEAD | 0x000B;

        /// <summary>
        /// 释放卡内钱包号
        /// </summary>
        public const int YKT_0x0039600C = REQUEST_F396_HEAD | 0x000C;
        /// <summary>
        /// Frees the wallet number on the card: 0x0039600C and 0x0049600C.
        /// </summary>
        public const int YKT_0x0049600C = RESPONSE_F396_HEAD | 0x000C;

        /// <summary>
        ///  读取卡物理ID
        /// </summary>
        public const int YKT_0x0039600D = REQUEST_F396_HEAD | 0x000D;
        /// <summary>
        /// Physical card ID read: 0x0039600D and 0x0049600D.
        /// </summary>
        public const int YKT_0x0049600D = RESPONSE_F396_HEAD | 0x000D;

        /// <summary>
        ///  初始化一代卡密钥
        /// </summary>
        public const int YKT_0x0039600E = REQUEST_F396_HEAD | 0x000E;
        /// <summary>
        /// First-generation key initialization: 0x0039600E and 0x0049600E; third generation is
        /// 0x000F.
        /// </summary>
        public const int YKT_0x0049600E = RESPONSE_F396_HEAD | 0x000E;

        /// <summary>
        ///  初始化三代卡密钥
        /// </summary>
        public const int YKT_0x0039600F = REQUEST_F396_HEAD | 0x000F;
        /// <summary>
        /// Third-generation key initialization: 0x0039600F and 0x0049600F.
        /// </summary>
        public const int YKT_0x0049600F = RESPONSE_F396_HEAD | 0x000F;

        /// <summary>
        ///  卡挂失
        /// </summary>
        public const int YKT_0x00396010 = REQUEST_F396_HEAD | 0x0010;
        /// <summary>
        /// Card loss report: 0x00396010 and 0x00496010; unlock follows as 0x0011.
        /// </summary>
        public const int YKT_0x00496010 = RESPONSE_F396_HEAD | 0x0010;

        /// <summary>
        ///  卡解挂
        /// </summary>
        public const int YKT_0x00396011 = REQUEST_F396_HEAD | 0x0011;
        /// <summary>
        /// Card unlock: 0x00396011 and 0x00496011.
        /// </summary>
        public const int YKT_0x00496011 = RESPONSE_F396_HEAD | 0x0011;

        /// <summary>
        ///  初始化HASH
        /// </summary>
        public const int YKT_0x00396012 = REQUEST_F396_HEAD | 0x0012;
        /// <summary>
        /// HASH initialization: 0x00396012 and 0x00496012.
        /// </summary>
        public const int YKT_0x00496012 = RESPONSE_F396_HEAD | 0x0012;

        /// <summary>
        ///  验证卡HASH
        /// </summary>
        public const int YKT_0x00396013 = REQUEST_F396_HEAD | 0x0013;
        /// <summary>
        /// Card HASH check: 0x00396013 and 0x00496013.
        /// </summary>
        public const int YKT_0x00496013 = RESPONSE_F396_HEAD | 0x0013;

        /// <summary>
        ///  卡片充值(钱包)
        /// </summary>
        public const int YKT_0x00396014 = REQUEST_F396_HEAD | 0x0014;
        /// <summary>
        /// Wallet recharge, 0x00396014 and 0x00496014, the highest F396 values. The block that
        /// follows builds its requests on REQUEST_HEAD alone, so each equals its low word, for
        /// example 0xf001 giving 0x0000F001.
        /// </summary>
        public const int YKT_0x00496014 = RESPONSE_F396_HEAD | 0x0014;
        #endregion

        #region 喜玛拉雅龙标准协议
        /// <summary>
        /// ADPU
        /// </summary>
        public const int YKT_0x0000F001 = REQUEST_HEAD | 0xf001;
        /// <summary>
        ///  发卡区初始化
        /// </summary>
        public const int YKT_0x0000F002 = REQUEST_HEAD | 0xf002;
        /// <summary>
        ///  建立钱包
        /// </summary>
        public const int YKT_0x0000F003 = REQUEST_HEAD | 0xf003;
        /// <summary>
        ///  授权码(扇区B)
        /// </summary>
        public const int YKT_0x0000F004 = REQUEST_HEAD | 0xf004;
        /// <summary>
        /// 卡基本信息区
        /// </summary>
        public const int YKT_0x0000F005 = REQUEST_HEAD | 0xf005;
        /// <summary>
        ///  钱包区初始化
        /// </summary>
        public const int YKT_0x0000F006 = REQUEST_HEAD | 0xf006;
        /// <summary>
        ///  余额消费
        /// </summary>
        public const int YKT_0x0000F007 = REQUEST_HEAD | 0xf007;
        /// <summary>
        /// 订餐卡制卡和添加
        /// </summary>
        public const int YKT_0x0000F008 = REQUEST_HEAD | 0xf008;
        /// <summary>
        /// 订餐卡消费
        /// </summary>
        public const int YKT_0x0000F009 = REQUEST_HEAD | 0xf009;
        /// <summary>
        /// 补贴信息
        /// </summary>
        public const int YKT_0x0000F00A = REQUEST_HEAD | 0xf00a;
        /// <summary>
        /// 补贴消费
        /// </summary>
        public const int YKT_0x0000F00B = REQUEST_HEAD | 0xf00b;
        /// <summary>
        /// 帐户信息
        /// </summary>
        public const int YKT_0x0000F00C = REQUEST_HEAD | 0xf00c;
        /// <summary>
        /// 卡挂失/解挂
        /// </summary>
        public const int YKT_0x0000F00D = REQUEST_HEAD | 0xf00d;
        /// <summary>
        /// 卡查询
        /// </summary>
        public const int YKT_0x0000F00E = REQUEST_HEAD | 0xf00e;
        #endregion
    }
}
