/*
 * Builds and reads the fixed 32-byte header of BM protocol messages, translating between an
 * integer message ID and the three command bytes (command type, command, parameter) carried on the
 * wire. The static table behind MsgIDDic drives both directions. The constructor looks up an ID to
 * fill the three bytes, and ParseHead scans the same table to turn a received triple back into an
 * ID before building the header through that constructor. ParseHead reads a start byte, an order
 * ID, 16 ASCII serial characters, a 4-byte BCD password, the triple and a 4-byte body length, and
 * ToBytes writes the same set of fields from the object's properties. FollowMsgID and
 * FollowMsgRelation hold two mirrored per-instance tables that tie a message ID to the reply IDs
 * related to it.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Selnetix.Comm;
using Selnetix.Communication;
using Selnetix.FC8800.Protocol;

namespace Selnetix.BM.Protocol
{
    /// <summary>
    /// 表示BM通用协议消息头的类
    /// </summary>
    public class MessageHeadBM : MessageBagHead
    {
        /// <summary>
        /// 消息头固有字节
        /// </summary>
        public const byte FIXED_HEAD = 0x7e;
        /// <summary>
        /// 默认的设备访问密码
        /// </summary>
        public const string DefaultPasswod = "FFFFFFFF";

        /// <summary>
        /// 消息头固有为32个字节
        /// </summary>
        public const int MSG_HEAD_LENGTH = 32;

        /// <summary>
        /// MsgID和报文的三个字段关系字典
        /// </summary>
        private static Dictionary<int, byte[]> m_MsgIDDic = null;

        /// <summary>
        /// 消息与跟此消息相关的消息的关系
        /// </summary>
        private Dictionary<int, Dictionary<int, bool>> m_FollowMsgID;

        /// <summary>
        /// 消息的关系MSGID指定重传消息
        /// </summary>
        private Dictionary<int, List<int>> m_FollowMsgRelation;

        /// <summary>
        /// 设备ID号
        /// </summary>
        public string SN
        {
            // Starts as sixteen '0' characters. The constructor replaces it only with a non-blank
            // argument, while a successful ParseHead overwrites it with whatever 16 characters it
            // read.
            get { return m_SN; }
            set { m_SN = value; }
        }
        /// <summary>
        /// 设备验证密码
        /// </summary>
        public string Password 
        {
            // Starts as DefaultPasswod, eight 'F' characters, which fill the 4 BCD bytes. ToBytes
            // hands this string to PasswordToBCD, and ParseHead fills it from the 4 BCD bytes it
            // reads.
            get { return m_Password; }
            set { m_Password = value; }
        }
        /// <summary>
        /// 命令类型
        /// </summary>
        public byte CmdType { get; set; }
        /// <summary>
        /// 命令
        /// </summary>
        public byte Cmd { get; set; }
        /// <summary>
        /// 参数
        /// </summary>
        public byte Param { get; set; }
        /// <summary>
        /// 长度校验位
        /// </summary>
        public byte CheckLength { get; set; }
        /// <summary>
        /// 消息长度
        /// </summary>
        public int BodyLength { get; set; }
        /// <summary>
        /// 报文中获取的结果码
        /// </summary>
        public ResultCodeFC8800 ResultCode { get; set; }
        /// <summary>
        /// 消息长度在消息头中的偏移
        /// </summary>
        public override int BodyLengthOffSet
        {
            // 28 is the sum of the fields that precede the length in ParseHead's layout: 1 start
            // byte + 4 order ID + 16 serial + 4 password + 3 command bytes. The 4-byte length then
            // ends the header exactly at MSG_HEAD_LENGTH (32).
            get { return 28; }
        }
        /// <summary>
        /// 序列号
        /// </summary>
        private string m_SN = "0000000000000000";
        /// <summary>
        /// 设备访问密码
        /// </summary>
        private string m_Password = DefaultPasswod;

        /// <summary>
        /// 初始化<see cref="MessageHeadBM"/>类的新实例
        /// </summary>
        /// <param name="msgID">消息ID</param>
        /// <param name="sn"><see cref="SN"/></param>
        /// <param name="pwd"><see cref="Password"/></param>
        public MessageHeadBM(int msgID, string sn = "", string pwd = DefaultPasswod)
            : base(msgID)
        {
            // Only an ID present in MsgIDDic with a three-byte entry fills the command fields. For
            // any other ID the three bytes stay 0 and both sn and pwd are ignored, so SN and
            // Password keep their field defaults.
            byte[] mb = null;
            // On a miss TryGetValue leaves mb null, and && stops before Length is read, so an
            // unknown ID cannot throw here.
            if (MsgIDDic.TryGetValue(msgID, out mb)
                && mb.Length == 3)
            {
                // Example: msgID 93 maps to {0x03, 0x12, 0x03}, giving CmdType 0x03, Cmd 0x12 and
                // Param 0x03.
                this.CmdType = mb[0];
                this.Cmd = mb[1];
                this.Param = mb[2];

                // A null, empty or whitespace sn keeps the sixteen-zero default. ParseHead relies
                // on this when it calls with no sn and assigns SN afterwards.
                if (!string.IsNullOrWhiteSpace(sn))
                {
                    this.SN = sn;
                }
                // Unlike sn, pwd is stored as given, so an explicit null or empty password
                // replaces the default here rather than being skipped.
                this.Password = pwd;
            }
        }
        /// <summary>
        /// 解析为消息头
        /// </summary>
        /// <param name="bytes">字节数组</param>
        /// <returns><see cref="MessageHeadBM"/>对象</returns>
        public static MessageHeadBM ParseHead(byte[] bytes)
        {
            // offset is advanced by every Read call, so the reads below must stay in this order to
            // land on the right bytes. Each rejection returns null: null input, a wrong length and
            // a wrong start byte are logged, while an unknown command triple is not.
            int offset = 0;
            MessageHeadBM mb = null;
            if (bytes != null)
            {
                // Only an array of exactly 32 bytes is parsed. A buffer that also carries the body
                // is rejected, so the header must be cut to its own 32 bytes before this call.
                if (bytes.Length == MSG_HEAD_LENGTH)
                {
                    // The first byte must equal FIXED_HEAD (0x7e). Any other value is logged and
                    // the method returns null without reading further.
                    byte fixedHead = bytes.ReadByte(ref offset);
                    if (fixedHead == FIXED_HEAD) // 固有消息头.
                    {
                        // 设备ID：可为全0或与设备存储设备ID相同;
                        int orderID = bytes.ReadInt32Rev(ref offset);
                        // 序列号
                        string sn = bytes.ReadASCII(ref offset, 16);
                        // 访问密码：下位机发送的密码可以全F或与设备存储密码相同.
                        string password = FormatConvertHelper.BCDToPassword(bytes, ref offset, 4);
                        // 命令类型
                        byte cmdType = bytes.ReadByte(ref offset);
                        // 命令参数
                        byte cmd = bytes.ReadByte(ref offset);
                        // 参数
                        byte param = bytes.ReadByte(ref offset);
                        // Walking the offsets: start byte 0, order ID 1–4, serial 5–20, password
                        // 21–24, type 25, command 26 and parameter 27. This length is therefore
                        // read from bytes 28–31, which matches BodyLengthOffSet.
                        int bodyLength = bytes.ReadInt32Rev(ref offset);

                        // 0 serves as the no-match value. No key in MsgIDDic is 0, so it cannot be
                        // mistaken for a real ID.
                        int msgID = 0;
                        #region 消息格式转MsgID
                        // Reverse lookup from a received command triple to a message ID by linear
                        // search over the whole table. The first entry whose three bytes match
                        // wins. If two IDs share a triple, the ID returned
                        // depends on dictionary enumeration order, not on the numbers.
                        foreach (var tmpKV in MsgIDDic)
                        {
                            // Each entry is indexed at 0, 1 and 2 without a length check. This
                            // holds because every entry added in MsgIDDic has exactly three bytes,
                            // and a shorter one would throw IndexOutOfRangeException here.
                            if (tmpKV.Value[0] == cmdType
                                && tmpKV.Value[1] == cmd
                                && tmpKV.Value[2] == param)
                            {
                                msgID = tmpKV.Key;
                                break;
                            }
                        } 
                        #endregion
                        // An unknown triple leaves msgID at 0, and the method falls through to
                        // return null with nothing logged.
                        if (msgID != 0)
                        {
                            // Building through the constructor sets Cmd from the matched table
                            // entry. Cmd is not reassigned below because that entry's middle byte
                            // already equals the received cmd.
                            mb = new MessageHeadBM(msgID);
                            mb.OrderID = orderID;
                            // These replace the constructor's defaults with the received serial
                            // and password. That includes a whitespace-only serial, which the
                            // constructor's own check would have skipped.
                            mb.SN = sn;
                            mb.Password = password;

                            // CmdType and Param already hold these values from the constructor,
                            // since the entry matched on them, so reassigning them leaves the
                            // result unchanged.
                            mb.CmdType = cmdType;
                            mb.Param = param;
                            mb.BodyLength = bodyLength;
                        }
                    }
                    else
                    {
                        Log.WriteLog("打包FC8800消息头错误 不匹配！");
                    }
                }
                else
                {
                    // Both lengths go into the log; for example, a 40-byte buffer logs 40 against
                    // the fixed 32.
                    Log.WriteLog(string.Format("消息头组包里数据字节长度不等于消息头固有长度, 数据长度: {0}; 消息头固有长度: {1}", bytes.Length, MSG_HEAD_LENGTH));
                }
            }
            else
            {
                Log.WriteLog("消息头组包里数据字节为空");
            }
            return mb;
        }

        #region IMessageHead 成员

        /// <summary>
        /// 获取一个值指示来自终端的信息是否表示操作成功
        /// </summary>
        public override bool IsSucceeded
        {
            // Always reports success, whatever ResultCode holds. Nothing in the header is checked
            // to decide it.
            get { return true; }
        }

        /// <summary>
        /// 转换为字节数组. 
        /// </summary>
        /// <returns>当前对象的字节数组</returns>
        public override byte[] ToBytes()
        {
            // No field is validated before writing. An instance built with an ID absent from
            // MsgIDDic still writes CmdType, Cmd and Param as 0, and SN and Password are encoded
            // from whatever strings they hold at call time.
            MemoryStream ms = new MemoryStream();
            ms.WriteObject(FIXED_HEAD);
            ms.WriteObjectASCII(SN);
            ms.PasswordToBCD(Password);
            ms.WriteObjectRev(OrderID);
            ms.WriteObject(CmdType);
            ms.WriteObject(Cmd);
            ms.WriteObject(Param);
            ms.WriteObjectRev(BodyLength);          

            // ToArray copies the written bytes into a new array, so the caller's array does not
            // share storage with the stream.
            return ms.ToArray();
        }

        #endregion

        /// <summary>
        /// 获取MsgID和报文的三个字段关系字典
        /// </summary>
        static Dictionary<int, byte[]> MsgIDDic
        {
            get 
            {
                // Built once on first read and then reused. Because the backing field is static,
                // every instance and every ParseHead call share this one table.
                if (m_MsgIDDic == null)
                {
                    // Dictionary.Add throws ArgumentException on a repeated key, so a duplicated
                    // ID would make the first access to MsgIDDic fail. A repeated triple is not
                    // rejected here; only ParseHead's first-match scan is affected by it.
                    m_MsgIDDic = new Dictionary<int, byte[]>();
                    // ---------------------------------01服务器到密文本------------------
                    m_MsgIDDic.Add(1, new byte[] { 1, 2, 0x00 });
                    // Many IDs at or above 4096 pair with the ID exactly 4096 lower that has the
                    // same command and parameter, with the command type raised by 0x30. Examples
                    // are 1 {0x01, 2, 0} with 4097 {0x31, 2, 0}, and 93 with 4189. The pairing is
                    // not universal: 4204 has no ID 108 beside it, and 4213 differs from 117 in
                    // its command byte.
                    m_MsgIDDic.Add(4097, new byte[] { 0x31, 2, 0x00 });
                    m_MsgIDDic.Add(2, new byte[] { 1, 3, 0x00 });
                    m_MsgIDDic.Add(3, new byte[] { 1, 6, 0x00 });
                    m_MsgIDDic.Add(4099, new byte[] { 0x31, 6, 0x00 });
                    m_MsgIDDic.Add(4, new byte[] { 0x01, 0x06, 0x01 });
                    m_MsgIDDic.Add(5, new byte[] { 1, 8, 0x00 });
                    m_MsgIDDic.Add(4101, new byte[] { 0x31, 8, 0x00 });
                    m_MsgIDDic.Add(6, new byte[] { 0x01, 0x09, 0x00 });
                    m_MsgIDDic.Add(4102, new byte[] { 0x31, 9, 0x00 });
                    // 0A-终端信息
                    m_MsgIDDic.Add(7, new byte[] { 0x01, 0x0a, 0xff });
                    m_MsgIDDic.Add(4103, new byte[] { 0x31, 10, 0xff });
                    // Within command 0x0a the parameters shown come in pairs, a low value and the
                    // same value with the top bit set, for example 8 {0x01, 0x0a, 0x01} and 9
                    // {0x01, 0x0a, 0x81}. Only the high-bit member, here 4105, also has a 0x31
                    // entry.
                    m_MsgIDDic.Add(8, new byte[] { 0x01, 0x0a, 0x01 });
                    m_MsgIDDic.Add(9, new byte[] { 0x01, 0x0a, 0x81 });
                    m_MsgIDDic.Add(4105, new byte[] { 0x31, 0x0a, 0x81 });
                    m_MsgIDDic.Add(10, new byte[] { 0x01, 0x0a, 0x02 });
                    m_MsgIDDic.Add(11, new byte[] { 0x01, 0x0a, 0x82 });
                    m_MsgIDDic.Add(4107, new byte[] { 0x31, 0x0a, 0x82 });
                    m_MsgIDDic.Add(12, new byte[] { 0x01, 0x0a, 0x04 });
                    m_MsgIDDic.Add(13, new byte[] { 0x01, 0x0a, 0x84 });
                    m_MsgIDDic.Add(4109, new byte[] { 0x31, 0x0a, 0x84 });
                    m_MsgIDDic.Add(14, new byte[] { 0x01, 0x0a, 0x05 });
                    m_MsgIDDic.Add(15, new byte[] { 0x01, 0x0a, 0x85 });
                    m_MsgIDDic.Add(4111, new byte[] { 0x31, 0x0a, 0x85 });
                    m_MsgIDDic.Add(16, new byte[] { 0x01, 0x0a, 0x06 });
                    m_MsgIDDic.Add(17, new byte[] { 0x01, 0x0a, 0x86 });
                    m_MsgIDDic.Add(4113, new byte[] { 0x31, 0x0a, 0x86 });
                    m_MsgIDDic.Add(18, new byte[] { 0x01, 0x0a, 0x07 });
                    m_MsgIDDic.Add(19, new byte[] { 0x01, 0x0a, 0x87 });
                    m_MsgIDDic.Add(4115, new byte[] { 0x31, 0x0a, 0x87 });
                    m_MsgIDDic.Add(20, new byte[] { 0x01, 0x0a, 0x08 });
                    m_MsgIDDic.Add(21, new byte[] { 0x01, 0x0a, 0x88 });
                    m_MsgIDDic.Add(4117, new byte[] { 0x31, 0x0a, 0x88 });
                    m_MsgIDDic.Add(22, new byte[] { 0x01, 0x0a, 0x09 });
                    m_MsgIDDic.Add(23, new byte[] { 0x01, 0x0a, 0x89 });
                    m_MsgIDDic.Add(4119, new byte[] { 0x31, 0x0a, 0x89 });
                    m_MsgIDDic.Add(24, new byte[] { 0x01, 0x0a, 0x0A });
                    m_MsgIDDic.Add(25, new byte[] { 0x01, 0x0a, 0x8A });
                    m_MsgIDDic.Add(4121, new byte[] { 0x31, 0x0a, 0x8A });
                    m_MsgIDDic.Add(26, new byte[] { 0x01, 0x0a, 0x0B });
                    m_MsgIDDic.Add(27, new byte[] { 0x01, 0x0a, 0x8B });
                    m_MsgIDDic.Add(4123, new byte[] { 0x31, 0x0a, 0x8B });
                    m_MsgIDDic.Add(28, new byte[] { 0x01, 0x0a, 0x0C });
                    m_MsgIDDic.Add(29, new byte[] { 0x01, 0x0a, 0x8C });
                    m_MsgIDDic.Add(4125, new byte[] { 0x31, 0x0a, 0x8C });
                    m_MsgIDDic.Add(30, new byte[] { 0x01, 0x0a, 0x0E });
                    m_MsgIDDic.Add(31, new byte[] { 0x01, 0x0a, 0x8E });
                    m_MsgIDDic.Add(4127, new byte[] { 0x31, 0x0a, 0x8E });
                    m_MsgIDDic.Add(32, new byte[] { 0x01, 0x0a, 0x0f });
                    m_MsgIDDic.Add(33, new byte[] { 0x01, 0x0a, 0x8f });
                    m_MsgIDDic.Add(4129, new byte[] { 0x31, 0x0a, 0x8F });
                    m_MsgIDDic.Add(34, new byte[] { 0x01, 0x0a, 0x10 });
                    m_MsgIDDic.Add(35, new byte[] { 0x01, 0x0a, 0x90 });
                    m_MsgIDDic.Add(4131, new byte[] { 0x31, 0x0a, 0x90 });
                    m_MsgIDDic.Add(36, new byte[] { 0x01, 0x0a, 0x11 });
                    m_MsgIDDic.Add(37, new byte[] { 0x01, 0x0a, 0x91 });
                    m_MsgIDDic.Add(4133, new byte[] { 0x31, 0x0a, 0x91 });
                    // 0B-电源管理
                    m_MsgIDDic.Add(38, new byte[] { 0x01, 0x0b, 0x00 });
                    m_MsgIDDic.Add(39, new byte[] { 0x01, 0x0b, 0x10 });
                    m_MsgIDDic.Add(40, new byte[] { 0x01, 0x0b, 0x01 });
                    m_MsgIDDic.Add(41, new byte[] { 0x01, 0x0b, 0x11 });
                    m_MsgIDDic.Add(42, new byte[] { 0x01, 0x0b, 0x02 });
                    m_MsgIDDic.Add(4138, new byte[] { 0x31, 0x0b, 0x02 });
                    // 0C-系统复位
                    m_MsgIDDic.Add(43, new byte[] { 0x01, 0x0c, 0x00 });
                    m_MsgIDDic.Add(44, new byte[] { 0x01, 0x0c, 0x01 });
                    m_MsgIDDic.Add(45, new byte[] { 0x01, 0x0c, 0x02 });
                    m_MsgIDDic.Add(4141, new byte[] { 0x31, 0x0c, 0x02 });
                    m_MsgIDDic.Add(46, new byte[] { 0x01, 0x0c, 0x10 });
                    m_MsgIDDic.Add(47, new byte[] { 0x01, 0x0c, 0x11 });
                    m_MsgIDDic.Add(48, new byte[] { 0x01, 0x0c, 0x12 });
                    m_MsgIDDic.Add(4144, new byte[] { 0x31, 0x0c, 0x12 });
                    m_MsgIDDic.Add(49, new byte[] { 0x01, 0x0d, 0x00 });
                    // ---------------------------------02终端FM音频------------------
                    m_MsgIDDic.Add(50, new byte[] { 0x01, 0x0e, 0x00 });
                    m_MsgIDDic.Add(4146, new byte[] { 0x31, 0x0e, 0x00 });
                    m_MsgIDDic.Add(51, new byte[] { 0x01, 0x0e, 0x01 });
                    m_MsgIDDic.Add(4147, new byte[] { 0x31, 0x0e, 0x01 });
                    m_MsgIDDic.Add(52, new byte[] { 0x01, 0x0f, 0x00 });
                    m_MsgIDDic.Add(53, new byte[] { 0x02, 0x01, 0x00 });
                    m_MsgIDDic.Add(4149, new byte[] { 0x32, 0x01, 0x00 });
                    m_MsgIDDic.Add(54, new byte[] { 0x02, 0x02, 0x00 });
                    m_MsgIDDic.Add(55, new byte[] { 0x02, 0x02, 0x01 });
                    m_MsgIDDic.Add(56, new byte[] { 0x02, 0x03, 0x00 });
                    m_MsgIDDic.Add(4152, new byte[] { 0x32, 0x03, 0x00 });
                    m_MsgIDDic.Add(57, new byte[] { 0x02, 0x03, 0x01 });
                    // -------------------------------- 03终端上下行音频-------------
                    m_MsgIDDic.Add(58, new byte[] { 0x03, 0x01, 0x00 });
                    m_MsgIDDic.Add(4154, new byte[] { 0x33, 1, 0x00 });
                    m_MsgIDDic.Add(59, new byte[] { 0x03, 0x01, 0x01 });
                    m_MsgIDDic.Add(60, new byte[] { 0x03, 0x02, 0x00 });
                    m_MsgIDDic.Add(4156, new byte[] { 0x33, 0x02, 0x00 });
                    m_MsgIDDic.Add(61, new byte[] { 0x03, 0x02, 0x01 });
                    m_MsgIDDic.Add(62, new byte[] { 0x03, 0x03, 0x00 });
                    m_MsgIDDic.Add(63, new byte[] { 0x03, 0x03, 0x80 });
                    m_MsgIDDic.Add(64, new byte[] { 0x03, 0x03, 0x01 });
                    m_MsgIDDic.Add(65, new byte[] { 0x03, 0x03, 0x02 });
                    m_MsgIDDic.Add(66, new byte[] { 0x03, 0x04, 0x00 });
                    m_MsgIDDic.Add(67, new byte[] { 0x03, 0x04, 0x01 });
                    m_MsgIDDic.Add(68, new byte[] { 0x03, 0x05, 0x00 });
                    m_MsgIDDic.Add(4164, new byte[] { 0x33, 0x05, 0x00 });
                    m_MsgIDDic.Add(69, new byte[] { 0x03, 0x05, 0x01 });
                    m_MsgIDDic.Add(70, new byte[] { 0x03, 0x06, 0x00 });
                    m_MsgIDDic.Add(4166, new byte[] { 0x33, 0x06, 0x00 });
                    m_MsgIDDic.Add(71, new byte[] { 0x03, 0x06, 0x01 });
                    m_MsgIDDic.Add(72, new byte[] { 0x03, 0x07, 0x00 });
                    m_MsgIDDic.Add(73, new byte[] { 0x03, 0x07, 0x01 });
                    m_MsgIDDic.Add(4169, new byte[] { 0x33, 0x07, 0x01 });
                    m_MsgIDDic.Add(74, new byte[] { 0x03, 0x08, 0x00 });
                    m_MsgIDDic.Add(4170, new byte[] { 0x33, 0x08, 0x00 });
                    m_MsgIDDic.Add(75, new byte[] { 0x03, 0x08, 0x01 });
                    m_MsgIDDic.Add(76, new byte[] { 0x03, 0x09, 0x00 });
                    m_MsgIDDic.Add(4172, new byte[] { 0x33, 0x09, 0x00 });
                    m_MsgIDDic.Add(77, new byte[] { 0x03, 0x09, 0x01 });
                    m_MsgIDDic.Add(78, new byte[] { 0x03, 0x0a, 0x00 });
                    m_MsgIDDic.Add(79, new byte[] { 0x03, 0x0a, 0x01 });
                    m_MsgIDDic.Add(4175, new byte[] { 0x33, 0x0a, 0x01 });
                    m_MsgIDDic.Add(80, new byte[] { 0x03, 0x0b, 0x00 });
                    m_MsgIDDic.Add(81, new byte[] { 0x03, 0x0b, 0x01 });
                    m_MsgIDDic.Add(4177, new byte[] { 0x33, 0x0b, 0x01 });
                    m_MsgIDDic.Add(82, new byte[] { 0x03, 0x0c, 0x00 });
                    m_MsgIDDic.Add(4178, new byte[] { 0x33, 0x0c, 0x00 });
                    m_MsgIDDic.Add(83, new byte[] { 0x03, 0x0c, 0x01 });
                    m_MsgIDDic.Add(84, new byte[] { 0x03, 0x0e, 0x00 });
                    m_MsgIDDic.Add(4180, new byte[] { 0x33, 0x0e, 0x00 });
                    m_MsgIDDic.Add(85, new byte[] { 0x03, 0x0e, 0x01 });
                    m_MsgIDDic.Add(86, new byte[] { 0x03, 0x0f, 0x00 });
                    m_MsgIDDic.Add(4182, new byte[] { 0x33, 0x0f, 0x00 });
                    m_MsgIDDic.Add(87, new byte[] { 0x03, 0x0f, 0x01 });
                    m_MsgIDDic.Add(88, new byte[] { 0x03, 0x10, 0x00 });
                    m_MsgIDDic.Add(4184, new byte[] { 0x33, 0x10, 0x00 });
                    m_MsgIDDic.Add(89, new byte[] { 0x03, 0x10, 0x01 });
                    m_MsgIDDic.Add(90, new byte[] { 0x03, 0x11, 0x00 });
                    m_MsgIDDic.Add(91, new byte[] { 0x03, 0x11, 0x01 });
                    m_MsgIDDic.Add(4187, new byte[] { 0x33, 0x11, 0x01 });
                    // 30~32A、B段当前D8,D9,D10中值
                    m_MsgIDDic.Add(92, new byte[] { 0x3, 0x12, 0x02 });
                    m_MsgIDDic.Add(93, new byte[] { 0x3, 0x12, 0x03 });
                    m_MsgIDDic.Add(4189, new byte[] { 0x33, 0x12, 0x03 });
                    m_MsgIDDic.Add(94, new byte[] { 0x03, 0x13, 0x00 });
                    m_MsgIDDic.Add(95, new byte[] { 0x03, 0x13, 0x01 });
                    m_MsgIDDic.Add(4191, new byte[] { 0x33, 0x13, 0x01 });
                    m_MsgIDDic.Add(96, new byte[] { 0x03, 0x14, 0x00 });
                    m_MsgIDDic.Add(97, new byte[] { 0x03, 0x14, 0x01 });
                    m_MsgIDDic.Add(4193, new byte[] { 0x33, 0x14, 0x01 });
                    m_MsgIDDic.Add(98, new byte[] { 0x03, 0x15, 0x00 });
                    m_MsgIDDic.Add(99, new byte[] { 0x03, 0x15, 0x01 });
                    m_MsgIDDic.Add(4195, new byte[] { 0x33, 0x15, 0x01 });
                    m_MsgIDDic.Add(100, new byte[] { 0x03, 0x15, 0x02 });
                    m_MsgIDDic.Add(101, new byte[] { 0x03, 0x15, 0x03 });
                    m_MsgIDDic.Add(102, new byte[] { 0x03, 0x16, 0x00 });
                    m_MsgIDDic.Add(103, new byte[] { 0x03, 0x16, 0x01 });
                    m_MsgIDDic.Add(4199, new byte[] { 0x33, 0x16, 0x01 });
                    m_MsgIDDic.Add(104, new byte[] { 0x03, 0x17, 0x00 });
                    // -------------------------------04 终端FSK-----------
                    m_MsgIDDic.Add(105, new byte[] { 0x04, 0x01, 0x00 });
                    m_MsgIDDic.Add(4201, new byte[] { 0x34, 0x01, 0x00 });
                    m_MsgIDDic.Add(106, new byte[] { 0x04, 0x02, 0x00 });
                    m_MsgIDDic.Add(107, new byte[] { 0x04, 0x03, 0x00 });
                    m_MsgIDDic.Add(4203, new byte[] { 0x34, 0x03, 0x00 });
                    m_MsgIDDic.Add(4204, new byte[] { 0x34, 0x03, 0xff });
                    m_MsgIDDic.Add(109, new byte[] { 0x04, 0x04, 0x00 });
                    m_MsgIDDic.Add(110, new byte[] { 0x04, 0x04, 0x01 });
                    // -------------------------------05 终端LoRa-----------
                    m_MsgIDDic.Add(111, new byte[] { 0x05, 0x01, 0x00 });
                    m_MsgIDDic.Add(4207, new byte[] { 0x35, 0x01, 0x00 });
                    m_MsgIDDic.Add(112, new byte[] { 0x05, 0x02, 0x00 });
                    m_MsgIDDic.Add(113, new byte[] { 0x05, 0x03, 0x00 });
                    m_MsgIDDic.Add(4209, new byte[] { 0x35, 0x03, 0x00 });
                    m_MsgIDDic.Add(4210, new byte[] { 0x35, 0x03, 0xff });
                    m_MsgIDDic.Add(115, new byte[] { 0x05, 0x04, 0x00 });
                    m_MsgIDDic.Add(4211, new byte[] { 0x35, 0x04, 0xff });
                    m_MsgIDDic.Add(116, new byte[] { 0x05, 0x05, 0x00 });
                    // -------------------------------------06 NFC-------------
                    m_MsgIDDic.Add(117, new byte[] { 0x06, 0x01, 0x00 });
                    m_MsgIDDic.Add(4213, new byte[] { 0x36, 0x02, 0x00 });
                    m_MsgIDDic.Add(118, new byte[] { 0x06, 0x02, 0x00 });
                    m_MsgIDDic.Add(4214, new byte[] { 0x36, 0x02, 0xff });
                    m_MsgIDDic.Add(119, new byte[] { 0x06, 0x03, 0x00 });
                    // -------------------------------------07 安全检查-------------
                    m_MsgIDDic.Add(120, new byte[] { 0x07, 0x01, 0x00 });
                    m_MsgIDDic.Add(4216, new byte[] { 0x37, 0x01, 0x00 });
                    m_MsgIDDic.Add(121, new byte[] { 0x07, 0x02, 0x00 });
                    m_MsgIDDic.Add(122, new byte[] { 0x07, 0x03, 0x00 });
                    m_MsgIDDic.Add(4218, new byte[] { 0x37, 0x03, 0x00 });
                    m_MsgIDDic.Add(4219, new byte[] { 0x37, 0x03, 0xff });
                    m_MsgIDDic.Add(124, new byte[] { 0x07, 0x03, 0x01 });
                    m_MsgIDDic.Add(4220, new byte[] { 0x37, 0x03, 0x01 });
                    m_MsgIDDic.Add(125, new byte[] { 0x07, 0x04, 0x00 });
                    m_MsgIDDic.Add(4221, new byte[] { 0x37, 0x04, 0xff });
                    m_MsgIDDic.Add(126, new byte[] { 0x07, 0x05, 0x00 });
                    m_MsgIDDic.Add(127, new byte[] { 0x07, 0x07, 0x00 });
                    m_MsgIDDic.Add(128, new byte[] { 0x07, 0x07, 0x01 });
                    m_MsgIDDic.Add(4225, new byte[] { 0x37, 0x07, 0xff });
                    m_MsgIDDic.Add(130, new byte[] { 0x07, 0x07, 0x02 });
                    // -------------------------------------08 蓝牙-------------
                    m_MsgIDDic.Add(131, new byte[] { 0x08, 0x01, 0x00 });
                    m_MsgIDDic.Add(4227, new byte[] { 0x38, 0x01, 0x00 });
                    m_MsgIDDic.Add(132, new byte[] { 0x08, 0x02, 0x00 });
                    m_MsgIDDic.Add(133, new byte[] { 0x08, 0x02, 0x01 });
                    m_MsgIDDic.Add(134, new byte[] { 0x08, 0x03, 0x00 });
                    m_MsgIDDic.Add(135, new byte[] { 0x08, 0x03, 0x01 });
                    m_MsgIDDic.Add(136, new byte[] { 0x08, 0x04, 0x00 });
                    m_MsgIDDic.Add(4232, new byte[] { 0x38, 0x04, 0x00 });
                    m_MsgIDDic.Add(4233, new byte[] { 0x38, 0x04, 0xff });
                    // 24 ~243设置发送端模式
                    m_MsgIDDic.Add(138, new byte[] { 3, 24, 0x00 });
                    m_MsgIDDic.Add(139, new byte[] { 0x03, 0x18, 0x01 });
                    m_MsgIDDic.Add(4235, new byte[] { 0x33, 0x18, 0x01 });
                    m_MsgIDDic.Add(140, new byte[] { 0x03, 0x18, 0x02 });
                    // 2188 is 2048 above 140, and its parameter 0x52 is 0x50 above 140's 0x02.
                    // 6285 applies both offsets to 141 (141 + 4096 + 2048, command type 0x33,
                    // parameter 0x53) and appears as the true entry in FollowMsgID.
                    m_MsgIDDic.Add(2188, new byte[] { 0x03, 0x18, 0x52 });
                    m_MsgIDDic.Add(141, new byte[] { 0x03, 0x18, 0x03 });
                    m_MsgIDDic.Add(4237, new byte[] { 0x33, 0x18, 0x03 });
                    m_MsgIDDic.Add(6285, new byte[] { 0x33, 0x18, 0x53 });
                    m_MsgIDDic.Add(142, new byte[] { 0x03, 0x19, 0x00 });
                    m_MsgIDDic.Add(143, new byte[] { 0x03, 0x19, 0x01 });
                    m_MsgIDDic.Add(4239, new byte[] { 0x33, 0x19, 0x01 });
                    m_MsgIDDic.Add(144, new byte[] { 0x03, 0x19, 0x02 });
                    m_MsgIDDic.Add(145, new byte[] { 0x03, 0x19, 0x03 });
                    m_MsgIDDic.Add(4241, new byte[] { 0x33, 0x19, 0x03 });
                    // UI部分
                    m_MsgIDDic.Add(157, new byte[] { 0x01, 0xf0, 0x02 });
                    m_MsgIDDic.Add(158, new byte[] { 0x01, 0xf0, 0x03 });
                    m_MsgIDDic.Add(4254, new byte[] { 0x31, 0xf0, 0x03 });
                    // These hexadecimal keys lie outside the sequential decimal range. 0xfff and
                    // 0x1fff still differ by 4096, with command types 0x01 and 0x31.
                    m_MsgIDDic.Add(0xfff, new byte[] { 0x01, 0xfe, 0x00 });
                    m_MsgIDDic.Add(0x1fff, new byte[] { 0x31, 0xfe, 0x00 });
                    m_MsgIDDic.Add(0x10ff, new byte[] { 0x21, 0x1, 0x00 });
                    m_MsgIDDic.Add(0x10fe, new byte[] { 0x21, 0x2, 0x00 });
                    m_MsgIDDic.Add(0x10fd, new byte[] { 0x21, 0x3, 0x00 });
                    m_MsgIDDic.Add(0x10fc, new byte[] { 0x21, 0x4, 0x00 });
                    m_MsgIDDic.Add(146, new byte[] { 0x01, 0x11, 0x01 });
                    m_MsgIDDic.Add(147, new byte[] { 0x01, 0x11, 0x02 });
                    m_MsgIDDic.Add(148, new byte[] { 0x01, 0x12, 0x00 });
                    m_MsgIDDic.Add(149, new byte[] { 0x01, 0x12, 0x01 });
                    m_MsgIDDic.Add(4245, new byte[] { 0x31, 0x12, 0x01 });
                    m_MsgIDDic.Add(150, new byte[] { 0x01, 0x12, 0x02 });
                    m_MsgIDDic.Add(151, new byte[] { 0x01, 0x12, 0x03 });
                    m_MsgIDDic.Add(4247, new byte[] { 0x31, 0x12, 0x03 });
                    m_MsgIDDic.Add(152, new byte[] { 0x01, 0x13, 0x00 });
                    m_MsgIDDic.Add(153, new byte[] { 0x01, 0x13, 0x01 });
                    m_MsgIDDic.Add(4249, new byte[] { 0x31, 0x13, 0x01 });
                    m_MsgIDDic.Add(154, new byte[] { 0x01, 0x15, 0x00 });
                    m_MsgIDDic.Add(155, new byte[] { 0x01, 0x15, 0x01 });
                    m_MsgIDDic.Add(4251, new byte[] { 0x31, 0x15, 0x01 });
                    m_MsgIDDic.Add(156, new byte[] { 0x01, 0x07, 0x01 });
                    // All eight 0xF00x keys use command type 0x19 with parameter 0. Their command
                    // bytes run 0x01 to 0x06 and then 0x23 and 0x22, so the key order does not
                    // follow the command byte at the end.
                    m_MsgIDDic.Add(0xF001, new byte[] { 0x19, 0x01, 0x00});
                    m_MsgIDDic.Add(0xf002, new byte[] { 0x19, 0x02, 0x00});
                    m_MsgIDDic.Add(0xf003, new byte[] { 0x19, 0x03, 0x00});
                    m_MsgIDDic.Add(0xf004, new byte[] { 0x19, 0x04, 0x00});
                    m_MsgIDDic.Add(0xf005, new byte[] { 0x19, 0x05, 0x00});
                    m_MsgIDDic.Add(0xf006, new byte[] { 0x19, 0x06, 0x00});
                    m_MsgIDDic.Add(0xf007, new byte[] { 0x19, 0x23, 0x00});
                    m_MsgIDDic.Add(0xf008, new byte[] { 0x19, 0x22, 0x00});
                }
                return m_MsgIDDic; 
            }
        }

        #region 重写基类接口IMessageHead
        /// <summary>
        /// 消息与跟此消息相关的消息的关系
        /// 如果一个重传消息有多个回复消息，需要在此加入回复消息映射
        /// </summary>
        public override Dictionary<int, Dictionary<int, bool>> FollowMsgID
        {
            get
            {
                // Built lazily per instance, unlike the shared MsgIDDic. Each outer key is a reply
                // ID and its inner key is the message that reply relates to. Where a message has
                // two replies, the first maps to false and the second to true, for example 4213 →
                // {118: false} and 4214 → {118: true}.
                if (m_FollowMsgID == null)
                {
                    m_FollowMsgID = new Dictionary<int, Dictionary<int, bool>>();
                    // 4189 is the only reply with no true partner, because message 93 has just
                    // this one entry.
                    m_FollowMsgID.Add(4189, new Dictionary<int, bool>() { { 93, false } }); // 设置终端A段的当前FM频点
                    m_FollowMsgID.Add(4213, new Dictionary<int, bool>() { { 118, false } }); // NFC状态读取
                    m_FollowMsgID.Add(4214, new Dictionary<int, bool>() { { 118, true } }); // NFC状态设置
                    m_FollowMsgID.Add(4203, new Dictionary<int, bool>() { { 107, false } }); // FSK设置
                    m_FollowMsgID.Add(4204, new Dictionary<int, bool>() { { 107, true } }); // FSK回复
                    m_FollowMsgID.Add(4209, new Dictionary<int, bool>() { { 113, false } });//  LoRa状态设置
                    m_FollowMsgID.Add(4210, new Dictionary<int, bool>() { { 113, true } });//  LoRa状态回复
                    m_FollowMsgID.Add(4218, new Dictionary<int, bool>() { { 122, false } }); // 终端睡眠参数
                    m_FollowMsgID.Add(4219, new Dictionary<int, bool>() { { 122, true } }); // 终端睡眠参数回复
                    m_FollowMsgID.Add(4232, new Dictionary<int, bool>() { { 136, false } });// 蓝牙模式读取
                    m_FollowMsgID.Add(4233, new Dictionary<int, bool>() { { 136, true } }); // 蓝牙模式回复
                    // 0x8D (141) is answered by its header 4237, then closed by its cards 6285.
                    m_FollowMsgID.Add(4237, new Dictionary<int, bool>() { { 141, false } });
                    m_FollowMsgID.Add(6285, new Dictionary<int, bool>() { { 141, true } });// 收到终端会话密钥  
                }
                return m_FollowMsgID;
            }
        }
        /// <summary>
        /// 消息的关系MSGID指定重传消息
        /// </summary>
        public override Dictionary<int, List<int>> FollowMsgRelation
        {
            get
            {
                // Holds the inverse of FollowMsgID: each key here is an inner key there, and its
                // list names the reply IDs in order, false entry first, then true entry. Changing
                // a pair in one table without the other leaves the two disagreeing.
                if (m_FollowMsgRelation == null)
                {
                    m_FollowMsgRelation = new Dictionary<int, List<int>>();
                    // 93 lists only 4189, matching the single false entry that FollowMsgID holds
                    // for it.
                    m_FollowMsgRelation.Add(93, new List<int>() { 4189 });               
                    m_FollowMsgRelation.Add(118, new List<int>() { 4213, 4214 }); //  NFC状态读取--0x4213  NFC状态设置--0x4214
                    m_FollowMsgRelation.Add(107, new List<int>() { 4203, 4204 }); //  FSK设置--0x4203   FSK回复--0x4204
                    m_FollowMsgRelation.Add(113, new List<int>() { 4209, 4210 }); //  LoRa状态设置--0x4209 LoRa状态回复--0x4210 
                    m_FollowMsgRelation.Add(122, new List<int>() { 4218, 4219 }); // 终端睡眠参数--0x4218  终端睡眠参数回复--0x4219
                    m_FollowMsgRelation.Add(136, new List<int>() { 4232, 4233 }); // 蓝牙模式读取--0x4232 蓝牙模式回复--0x4233
                    // 141 lists 4237 and then 6285, the same order as their false and true entries
                    // in FollowMsgID.
                    m_FollowMsgRelation.Add(141, new List<int>() { 4237, 6285 }); // 待机模式设置--0x4237  收到终端会话密钥--0x6285   
                }
                return m_FollowMsgRelation;
            }
        }
        #endregion

    }
}
