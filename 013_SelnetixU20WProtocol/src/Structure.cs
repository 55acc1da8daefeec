/*
 * Defines the command codes, the five-byte frame header, the table that matches requests to
 * responses, and the result codes for a card-device protocol. Outgoing headers come from
 * MessageHeadU20W.ToBytes and start with FIXED_HEAD. ParseHead accepts incoming bytes only when
 * they start with RND_HEAD, and it rebuilds a header whose message ID is the CTR byte. FollowMsgID
 * says which incoming command codes answer a given outgoing code. ResultCode_U20W and its IsOK and
 * IsError extensions report outcomes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnetix.Comm;
using Selnetix.Communication;
using System.IO;

/// <summary>
/// 标准通用 device协议
/// </summary>
namespace Selnetix.U20W.Protocol
{
    #region Const
    /// <summary>
    /// Holds the command codes as int constants, mostly in RST_ and RND_ pairs with equal values.
    /// The final region has only RND_ names for the parameter and status commands 0x61 to 0x63.
    /// </summary>
    public class MessageIDU20W
    {
        #region 协议标准通用规范 (公共消息0x1c-0x31)
        /// <summary>
        /// 协议规范 请求
        /// </summary>
        public const int REQUEST_HEAD = 0x00;
        /// <summary>
        /// Both head constants are 0x00. ToBytes and ParseHead use the FIXED_HEAD and RND_HEAD byte
        /// arrays as frame markers, not these.
        /// </summary>
        public const int RESPONSE_HEAD = 0x00;
        /// <summary>
        /// 设备状态信息
        /// </summary>
        public const int RST_U20W_0x0000001C = 0x1C;
        public const int RND_U20W_0x0000001C = 0x1C;
 
        /// <summary>
        /// 读取设备版本信息
        /// </summary>
        public const int RST_U20W_0x0000001D = 0x1D;
        public const int RND_U20W_0x0000001D = 0x1D;

        /// <summary>
        /// 读取设备序列号
        /// </summary>
        public const int RST_U20W_0x0000001E = 0x1E;
        public const int RND_U20W_0x0000001E = 0x1E;

        /// <summary>
        /// 读取时间
        /// </summary>
        public const int RST_U20W_0x00000050 = 0x50;
        public const int RND_U20W_0x00000050 = 0x50;

        /// <summary>
        /// 设置时间
        /// </summary>
        public const int RST_U20W_0x00000051 = 0x51;
        public const int RND_U20W_0x00000051 = 0x51;

        /// <summary>
        /// 响音指示
        /// </summary>
        public const int RST_U20W_0x00000053 = 0x53;
        public const int RND_U20W_0x00000053 = 0x53;

        /// <summary>
        /// 强制刷新，防止设备异常后立即断电无法存储数据
        /// </summary>
        public const int RST_U20W_0x0000005A = 0x5A;
        public const int RND_U20W_0x0000005A = 0x5A;
 
        /// <summary>
        /// 升级准备，该命令升级前应先执行
        /// </summary>
        public const int RST_U20W_0x00000074 = 0x74;
        public const int RND_U20W_0x00000074 = 0x74;
        #endregion

       #region 协议标准通用规范 (5.3 公共用户卡操作)
        /// <summary>
        /// 搜寻用户卡
        /// </summary>
        public const int RST_U20W_0x0000001F = 0x1F;
        public const int RND_U20W_0x0000001F = 0x1F;

        /// <summary>
        /// 寻找A卡
        /// </summary>
        public const int RST_U20W_0x00000020 = 0x20;
        public const int RND_U20W_0x00000020 = 0x20;

        /// <summary>
        /// 发送S50管理密钥
        /// </summary>
        public const int RST_U20W_0x00000021 = 0x21;
        public const int RND_U20W_0x00000021 = 0x21;

        /// <summary>
        /// S50块读操作
        /// </summary>
        public const int RST_U20W_0x00000022 = 0x22;
        public const int RND_U20W_0x00000022 = 0x22;


        /// <summary>
        /// S50块写操作
        /// </summary>
        public const int RST_U20W_0x00000023 = 0x23;
        /// <summary>
        /// This is the only pair whose RND_ value (0x28) differs from its RST_ value (0x23).
        /// FollowMsgID keys 0x28 and accepts 0x23 for it, so changing either number means updating
        /// that entry.
        /// </summary>
        public const int RND_U20W_0x00000028 = 0x28;

        /// <summary>
        /// S70管理密钥
        /// </summary>
        public const int RST_U20W_0x00000024 = 0x24;
        public const int RND_U20W_0x00000024 = 0x24;


        /// <summary>
        /// S70块读写操作
        /// </summary>
        public const int RST_U20W_0x00000025 = 0x25;
        public const int RND_U20W_0x00000025 = 0x25;

        /// <summary>
        /// CPU卡复位
        /// </summary>
        public const int RST_U20W_0x0000002E = 0x2E;
        public const int RND_U20W_0x0000002E = 0x2E;

        /// <summary>
        /// 设置CPU卡通讯速率
        /// </summary>
        public const int RST_U20W_0x00000030 = 0x30;
        public const int RND_U20W_0x00000030 = 0x30;

        /// <summary>
        /// CPU APDU操作
        /// </summary>
        public const int RST_U20W_0x00000026 = 0x26;
        public const int RND_U20W_0x00000026 = 0x26;

        /// <summary>
        /// 其他CPU卡操作
        /// </summary>
        public const int RST_U20W_0x0000002F = 0x2F;
        public const int RND_U20W_0x0000002F = 0x2F;

        /// <summary>
        /// 获取点赞信息
        /// </summary>
        public const int RST_U20W_0x00000052 = 0x52;
        public const int RND_U20W_0x00000052 = 0x52;

        /// <summary>
        /// 寻找M1卡(所有状态)
        /// </summary>
        public const int RST_U20W_0x0000005B = 0x5B;
        public const int RND_U20W_0x0000005B = 0x5B;
        #endregion

        #region 协议规范非标准通用
        /// <summary>
        /// 设置参数
        /// </summary>
        public const int RND_U20W_0x00000061 = 0x61;

        /// <summary>
        /// 获取参数
        /// </summary>
        public const int RND_U20W_0x00000062 = 0x62;

        /// <summary>
        /// SET利环状态
        /// </summary>
        public const int RND_U20W_0x00000063 = 0x63;
        #endregion
    }
    #endregion

    #region SUProtocolHead
    /// <summary>
    /// Protocol header: a two-byte marker, a length byte, a type byte and a CTR byte that carries
    /// the command code. It is serialized by ToBytes, parsed by ParseHead, and supplies the
    /// request-to-response table through FollowMsgID.
    /// </summary>
    public class MessageHeadU20W : MessageBagHead
    {
        #region Members
        /// <summary>
        /// Two marker bytes plus CheckLength, Type and CTR add up to five bytes. ToBytes writes
        /// them in that order and ParseHead reads them in the same order.
        /// </summary>
        public const int MSG_HEAD_LENGTH = 5;
         /// <summary>
        /// 固定报文头
        /// </summary>
        public static byte[] FIXED_HEAD = new byte[] { 0xA4,0x19 };
        /// <summary>
        /// 随机化报文头
        /// </summary>
        public static byte[] RND_HEAD = new byte[] { 0xA9, 0x16 };
        /// <summary>
        /// 获取或设置内容长度
        /// </summary>
        public byte CheckLength { get; set; }

        /// <summary>
        /// Defaults to ASCII 'X' (0x58) until it is overwritten, for example by ParseHead.
        /// </summary>
        public byte Type = (byte)'X';

        /// <summary>
        /// Holds the low byte of the message ID. The constructor fills it, and ToBytes writes it as
        /// the last header byte.
        /// </summary>
        public byte CTR { get; set; }

        /// <summary>
        /// Neither the constructor nor ParseHead sets this. It therefore keeps the enum default 0,
        /// which equals OK because both fix constants are zero.
        /// </summary>
        public ResultCode_U20W ResultCode { get; set; }

        #endregion

        /// <summary>
        /// Cache for FollowMsgID. It stays null until the property is first read.
        /// </summary>
        private Dictionary<int, Dictionary<int, bool>> m_FollowMsgID;

        #region 构造函数

        /// <summary>
        /// The full ID goes to the base class, but CTR keeps only the low byte. For example, 0x11C
        /// gives a CTR of 0x1C.
        /// </summary>
        public MessageHeadU20W(int msgID):base(msgID)
        {
            this.CTR = (byte)(msgID);
        }

        /// <summary>
        /// 从消息包中解析出协议头对象
        /// </summary>
        /// <param name="bytes">字节数据</param>
        /// <returns>协议头对象</returns>
        public static MessageHeadU20W ParseHead(byte[] bytes)
        {
            // Each read advances startIndex, so the five fields are taken from offsets 0-1, 2, 3
            // and 4.
            int startIndex = 0;
            MessageHeadU20W msgHead = null;
            //顺序按照记录长度-报文类型-CTR
            byte[] header = BaseParseUtility.ReadByteArray(bytes, ref startIndex,2);

            // The three single bytes are read before the marker test. A buffer shorter than five
            // bytes therefore reaches these reads before it can be rejected.
            byte check_length = BaseParseUtility.ReadByte(bytes, ref startIndex);
            byte type = BaseParseUtility.ReadByte(bytes, ref startIndex);
            byte ctr = BaseParseUtility.ReadByte(bytes, ref startIndex);
           
            //判断固定包头
            if (header[0] != RND_HEAD[0] || header[1] != RND_HEAD[1])
            {
                // Returns null when the first two bytes differ from RND_HEAD. A buffer starting
                // with FIXED_HEAD, as ToBytes produces, is rejected here.
                return null;
            }
            // The CTR byte becomes the message ID. For example, bytes A9 16 05 58 1D yield ID
            // 0x1D, CheckLength 5 and Type 'X'.
            msgHead = new MessageHeadU20W(ctr);
            msgHead.CheckLength = check_length;
            msgHead.Type = type;
            return msgHead;
        }

        public override int  BodyLengthOffSet 
        {
            // Zero for every header.
            get { return 0; }
        }

        /// <summary>
        /// Writes the fields in the order ParseHead reads them, but uses FIXED_HEAD as the marker
        /// instead of RND_HEAD.
        /// </summary>
        public override byte[] ToBytes()
        {
            MemoryStream msStream = new MemoryStream();
            BaseParseUtility.WriteObject(msStream, FIXED_HEAD);
            BaseParseUtility.WriteObject(msStream, CheckLength);
            BaseParseUtility.WriteObject(msStream, Type);
            BaseParseUtility.WriteObject(msStream,CTR);

            return msStream.ToArray();
        }
        /// <summary>
        /// 获得消息依赖基
        /// </summary>
        /// <remarks>
        /// 依赖基格式键:请求命令
        /// 依赖基格式值:应答命令
        /// </remarks>
        public override Dictionary<int, Dictionary<int, bool>> FollowMsgID
        {
            get
            {
                // The table is built on the first read and the same instance is returned after
                // that. Because it uses Dictionary.Add, adding a duplicate outer key here would
                // throw on that first read.
                if (m_FollowMsgID == null)
                {
                    m_FollowMsgID = new Dictionary<int, Dictionary<int, bool>>();
                    //公共
                    m_FollowMsgID.Add(0x1D, new Dictionary<int, bool>(new Dictionary<int, bool> { { 0x1C,true }, { 0x1D,true } }));
                    m_FollowMsgID.Add(0x1E, new Dictionary<int, bool>(new Dictionary<int, bool> { { 0x1E,true } }));
                    m_FollowMsgID.Add(0x1F, new Dictionary<int, bool>(new Dictionary<int, bool> { { 0x1F,true } }));
                    m_FollowMsgID.Add(0x20, new Dictionary<int, bool>(new Dictionary<int, bool> { { 0x20,true } }));
                    m_FollowMsgID.Add(0x21, new Dictionary<int, bool>(new Dictionary<int, bool> { { 0x21,true } }));
                    m_FollowMsgID.Add(0x22, new Dictionary<int, bool>(new Dictionary<int, bool> { { 0x22,true } }));
                    // Among the entries that accept a single code, this is the only one whose
                    // accepted code (0x23) differs from its key (0x28).
                    m_FollowMsgID.Add(0x28, new Dictionary<int, bool>(new Dictionary<int, bool> { { 0x23,true } }));
                    m_FollowMsgID.Add(0x24, new Dictionary<int, bool>(new Dictionary<int, bool> { { 0x24,true } }));
                    m_FollowMsgID.Add(0x25, new Dictionary<int, bool>(new Dictionary<int, bool> { { 0x25,true } }));
                    m_FollowMsgID.Add(0x26, new Dictionary<int, bool>(new Dictionary<int, bool> { { 0x26,true } }));
                    m_FollowMsgID.Add(0x2E, new Dictionary<int, bool>(new Dictionary<int, bool> { { 0x2E,true } }));
                    m_FollowMsgID.Add(0x2F, new Dictionary<int, bool>(new Dictionary<int, bool> { { 0x2F,true } }));
                    m_FollowMsgID.Add(0x30, new Dictionary<int, bool>(new Dictionary<int, bool> { { 0x30,true } }));
                    m_FollowMsgID.Add(0x50, new Dictionary<int, bool>(new Dictionary<int, bool> { { 0x50,true } }));
                    m_FollowMsgID.Add(0x51, new Dictionary<int, bool>(new Dictionary<int, bool> { { 0x51,true } }));
                    m_FollowMsgID.Add(0x52, new Dictionary<int, bool>(new Dictionary<int, bool> { { 0x52,true } }));
                    m_FollowMsgID.Add(0x53, new Dictionary<int, bool>(new Dictionary<int, bool> { { 0x53,true } }));
                    m_FollowMsgID.Add(0x5A, new Dictionary<int, bool>(new Dictionary<int, bool> { { 0x5A,true } }));
                    m_FollowMsgID.Add(0x5B, new Dictionary<int, bool>(new Dictionary<int, bool> { { 0x5B,true } }));
                    // Command 0x61 accepts any of eight response codes: 0x20 through 0x26, and
                    // 0x30.
                    m_FollowMsgID.Add(0x61, new Dictionary<int, bool>(new Dictionary<int, bool> { {0x20, true }, {0x21, true },{ 0x22,true },{ 0x23,true },{ 0x24,true },{ 0x25,true },{ 0x26,true } ,{ 0x30,true }}));
                   
                    m_FollowMsgID.Add(0x74, new Dictionary<int, bool>(new Dictionary<int, bool> { { 0x74,true } }));
                    // Keys 0x62 and 0x63 map to null, not to an empty dictionary, so code that
                    // reads these values gets null.
                    m_FollowMsgID.Add(0x62, null);
                    m_FollowMsgID.Add(0x63, null);
                }
                return m_FollowMsgID;
            }
        }
        #endregion

        public override bool IsSucceeded
        {
            // Returns true for every header, whatever ResultCode holds.
            get { return true; }
        }
    }
    #endregion

    #region ResultCode
    /// <summary>
    /// Operation outcomes. Both fix constants are zero, so the values are the plain offsets: OK is
    /// 0, Timeout is -1, and the other errors are 1 to 9 and 49 to 56, with gaps. Some members
    /// carry their display text in a LanguageText attribute instead of a summary.
    /// </summary>
    public enum ResultCode_U20W
    {
        /// <summary>
        /// 操作成功
        /// </summary>
        OK              = (0 + SUResultCodeHelper.OK_FIX),
        /// <summary>
        /// 超时
        /// </summary>
        Timeout         = -1 + SUResultCodeHelper.ERROR_FIX,
        /// <summary>
        /// 无权限
        /// </summary>
        NOPrivilege     = (1 + SUResultCodeHelper.ERROR_FIX),
        /// <summary>
        /// 没有可用的连接
        /// </summary>
        NOAvailableConnection = (2 + SUResultCodeHelper.ERROR_FIX),
        /// <summary>
        /// 不支持的操作类型
        /// </summary>
        MsgUnsupported  = (3 + SUResultCodeHelper.ERROR_FIX),
        /// <summary>
        /// 消息错误
        /// </summary>
        MsgError        = (5 + SUResultCodeHelper.ERROR_FIX),
        /// <summary>
        /// 未连接物理层
        /// </summary>
        ConnectNotOpen  = (7 + SUResultCodeHelper.ERROR_FIX),
        /// <summary>
        /// 设备离线
        /// </summary>
        DeviceOffline   = (8 + SUResultCodeHelper.ERROR_FIX),
        /// <summary>
        /// 没有系统卡
        /// </summary>
        NotFoundCard   = (9 + SUResultCodeHelper.ERROR_FIX),

        [LanguageText("请放卡")]
        PleasePutInACard = (49 + SUResultCodeHelper.ERROR_FIX),

        [LanguageText("操作超时,操作失败")]
        TimeoutOperationFailed = (50 + SUResultCodeHelper.ERROR_FIX),

        [LanguageText("请更换卡片")]
        PleaseChangeACard = (51 + SUResultCodeHelper.ERROR_FIX),

        /// <summary>
        /// 参数未设置
        /// </summary>
        ParameterNotSet = (52 + SUResultCodeHelper.ERROR_FIX),
        /// <summary>
        /// 操作失败
        /// </summary>
        OperationFailure = (53 + SUResultCodeHelper.ERROR_FIX),
        /// <summary>
        /// 指令无意义
        /// </summary>
        InstructionIgnore = (54 + SUResultCodeHelper.ERROR_FIX),

        [LanguageText("录入数据错误")]
        DataError = (55 + SUResultCodeHelper.ERROR_FIX),
        [LanguageText("版本验证错误")]
        VersionError = (56 + SUResultCodeHelper.ERROR_FIX),
    }
    #endregion

    /// <summary>
    /// Extension methods that classify ResultCode_U20W values as success or failure, plus the
    /// offsets the enum members are built from.
    /// </summary>
    public static class SUResultCodeHelper
    {
        public const int OK_FIX = 0x0000;
        /// <summary>
        /// Equal to OK_FIX. Error codes stay distinct from OK only because no error offset is 0.
        /// </summary>
        public const int ERROR_FIX = 0x0000;
        /// <summary>
        /// 判断是否操作成功
        /// </summary>
        /// <param name="pwResultCode">结果码</param>
        /// <returns>true表示操作成功</returns>
        public static bool IsOK(this ResultCode_U20W pwResultCode)
        {
            // Only the exact OK value, 0, counts as success.
            return pwResultCode == ResultCode_U20W.OK;
        }
        /// <summary>
        /// 判断是否操作失败
        /// </summary>
        /// <param name="pwResultCode">结果码</param>
        /// <returns>true表示操作失败</returns>
        public static bool IsError(this ResultCode_U20W pwResultCode)
        {
            // Any value other than OK counts as an error. This includes an integer cast to the
            // enum that matches no named member.
            return !pwResultCode.IsOK();
        }
    }
}
