/*
 * Reads and writes a fixed 32-byte message header: a 0x7E marker, a low-byte-first order number, a
 * 16-byte ASCII serial, a 4-byte password field, three command bytes and a low-byte-first body
 * length. A static table maps each integer message ID to its three command bytes. The constructor
 * looks an ID up to fill CmdType, Cmd and Param, while ParseHead reads the bytes and searches the
 * same table in reverse to recover the ID. ToBytes writes the fields back out through the shared
 * parse and format helpers. Two instance tables link five request IDs each to a pair of response
 * IDs, and each of those response IDs back to its request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnetix.Communication;
using Selnetix.Comm;
using System.IO;

namespace Selnetix.FC8864.Protocol
{
    /// <summary>
    /// Subclass of MessageBagHead. OrderID and the constructor taking a message ID come from the
    /// base class. This class overrides BodyLengthOffSet, IsSucceeded, ToBytes, FollowMsgID and
    /// FollowMsgRelation.
    /// </summary>
    public class MessageHeadFC8864 : MessageBagHead
    {
        /// <summary>
        /// Byte count of the header, equal to the sum of the reads in ParseHead: 1 marker + 4 order
        /// number + 16 serial + 4 password + 3 command bytes + 4 body length = 32.
        /// </summary>
        public const int MSG_HEAD_LENGTH = 32;

        #region 消息头

        /// <summary>
        /// The default of 16 zeros matches the 16 ASCII bytes ParseHead reads for the serial. The
        /// constructor keeps this default when it is given a blank serial.
        /// </summary>
        private string m_SN = "0000000000000000";
        public string SN { get { return m_SN; } set { m_SN = value; } }

        /// <summary>
        /// Default argument of the constructor. ParseHead also passes it when building the header,
        /// then overwrites it with the password read from the bytes. ParseHead reads 4 bytes for
        /// this field.
        /// </summary>
        public const string DefaultPasswod = "FFFFFFFF";
        private string m_Password = DefaultPasswod;
        public string Password { get { return m_Password; } set { m_Password = value; } }

        /// <summary>
        /// CmdType, Cmd and Param together form the three-byte value matched against MsgIDDic. For
        /// lettered commands the first byte is an ASCII letter, e.g. 'A' (0x41) for ID 1.
        /// </summary>
        public byte CmdType { get; set; }
        public byte Cmd { get; set; }
        public byte Param { get; set; }
        public byte CheckLength { get; set; }
        /// <summary>
        /// Held in the last four header bytes, low byte first, at the offset given by
        /// BodyLengthOffSet.
        /// </summary>
        public Int32 BodyLength { get; set; }

        /// <summary>
        /// Marker at offset 0. ToBytes writes it first, and ParseHead rejects any header whose
        /// first byte is not 0x7E.
        /// </summary>
        public const byte FIXED_HEAD = 0x7e;
        #endregion

        public ResultCodeFC8864 ResultCode { get; set; }

        public override Int32 BodyLengthOffSet
        {
            // The header is 32 bytes and the body length is its final 4-byte Int32, so it starts
            // at 32 - 4 = 28 and spans bytes 28 to 31.
            get { return MSG_HEAD_LENGTH - 4; }
        }

        /// <summary>
        /// Resolves msgID through MsgIDDic into CmdType, Cmd and Param. If the ID is missing, or
        /// its entry does not hold exactly three bytes, the command bytes stay 0. In that case the
        /// serial and password also keep their defaults, because sn and pwd are applied only inside
        /// the match.
        /// </summary>
        public MessageHeadFC8864(int msgID, string sn = "", string pwd = DefaultPasswod)
            : base(msgID)
        {
            byte[] arr;
            // TryGetValue handles unknown IDs, and the length check keeps arr[2] in range.
            // Example: msgID 3 yields CmdType 'A', Cmd 6, Param 0x00, and msgID 0x1003 yields 'Q',
            // 6, 0x00.
            if (MsgIDDic.TryGetValue(msgID, out arr) && arr.Length == 3)
            {
                CmdType = arr[0];
                Cmd = arr[1];
                Param = arr[2];
                // An empty, null or whitespace sn leaves the 16-zero default serial in place.
                if (!string.IsNullOrWhiteSpace(sn))
                {
                    SN = sn;
                }
                Password = pwd;
            }
        }

        /// <summary>
        /// Builds a header from exactly 32 bytes, or returns null. Null input, a wrong length or a
        /// first byte other than 0x7E each log an error and return null. A command triple that
        /// matches no table entry returns null without logging.
        /// </summary>
        public static MessageHeadFC8864 ParseHead(byte[] bytes)
        {
            // Single read cursor passed by ref to every helper, so each read starts where the
            // previous one stopped; the reads below must stay in header order.
            int startIndex = 0;
            MessageHeadFC8864 msgHeadFC8864 = null;
            if (bytes != null)
            {
                // Only an exact 32-byte array passes this check. A buffer that also carries the
                // body is rejected, so callers pass just the header bytes.
                if (bytes.Length == MSG_HEAD_LENGTH)
                {
                    byte fix_Head = BaseParseUtility.ReadByte(bytes, ref startIndex);
                    if (fix_Head == 0x7e)
                    {
                        // 0 is not a key in MsgIDDic, so a value still 0 after the search below
                        // means no entry matched.
                        int msgID = 0;
                        //消息流水号为低位在前，高位在后
                        int orderID = BaseParseUtility.ReadInt32Rev(bytes, ref startIndex);
                        // The serial occupies bytes 5 to 20, after the 1-byte marker (byte 0) and
                        // the 4-byte order number (bytes 1 to 4).
                        string sn = BaseParseUtility.ReadASCII(bytes, ref startIndex, 16);
                        // The password field occupies bytes 21 to 24; FormatConvertHelper turns
                        // those 4 bytes into the text form.
                        string pwd = FormatConvertHelper.BCDToPassword(bytes, ref startIndex, 4);
                        // CmdType, Cmd and Param sit at bytes 25, 26 and 27, just before the body
                        // length at 28.
                        byte cmdType = BaseParseUtility.ReadByte(bytes, ref startIndex);
                        byte cmd = BaseParseUtility.ReadByte(bytes, ref startIndex);
                        byte param = BaseParseUtility.ReadByte(bytes, ref startIndex);
                        //消息体长度为低位在前，高位在后
                        int bodyLen = BaseParseUtility.ReadInt32Rev(bytes, ref startIndex);

                        // Reverse lookup: a linear scan of MsgIDDic for the entry whose three
                        // bytes equal the ones read. The scan stops at the first match in
                        // enumeration order. Example: bytes 'Q', 6, 0x00 give msgID 0x1003.
                        foreach (var item in MsgIDDic)
                        {
                            if (item.Value[0] == cmdType && item.Value[1] == cmd && item.Value[2] == param)
                            {
                                msgID = item.Key;
                                break;
                            }
                        }
                        if (msgID != 0)
                        {
                            // The constructor sets Cmd from the table. Since that entry matched
                            // all three bytes, it already equals the cmd read, which is why Cmd is
                            // not reassigned below. The empty serial and default password passed
                            // here are overwritten by the parsed values on the next lines.
                            msgHeadFC8864 = new MessageHeadFC8864(msgID, string.Empty, DefaultPasswod);
                            // OrderID belongs to the base class and is not set by this
                            // constructor, so it must be copied from the parsed bytes.
                            msgHeadFC8864.OrderID = orderID;
                            msgHeadFC8864.SN = sn;
                            msgHeadFC8864.Password = pwd;
                            msgHeadFC8864.CmdType = cmdType;
                            msgHeadFC8864.Param = param;
                            msgHeadFC8864.BodyLength = bodyLen;
                        }
                    }
                    else
                    {
                        Log.WriteLog("打包FC8800消息头错误 不匹配！", LogLevel.Error);
                    }
                }
                else
                {
                    Log.WriteLog(string.Format("消息头组包里数据字节长度不等于消息头固有长度, 数据长度: {0}; 消息头固有长度: {1}", bytes.Length, MSG_HEAD_LENGTH), LogLevel.Error);
                }
            }
            else
            {
                Log.WriteLog("消息头组包里数据字节为空", LogLevel.Error);
            }
            return msgHeadFC8864;
        }

        public override bool IsSucceeded
        {
            // Reports success unconditionally; ResultCode is not consulted.
            get { return true; }
        }

        /// <summary>
        /// Writes, in this order: marker, SN, password, OrderID, CmdType, Cmd, Param and
        /// BodyLength, with OrderID and BodyLength going through the Rev writer. The length of the
        /// array depends on how the helpers encode SN and Password.
        /// </summary>
        public override byte[] ToBytes()
        {
            var stream = new MemoryStream();
            BaseParseUtility.WriteObject(stream, FIXED_HEAD);
            BaseParseUtility.WriteObjectASCII(stream, SN);
            FormatConvertHelper.PasswordToBCD(stream, Password);
            BaseParseUtility.WriteObjectRev(stream, OrderID);
            BaseParseUtility.WriteObject(stream, CmdType);
            BaseParseUtility.WriteObject(stream, Cmd);
            BaseParseUtility.WriteObject(stream, Param);
            BaseParseUtility.WriteObjectRev(stream, BodyLength);
            return stream.ToArray();
        }

        #region 通讯指令字典

        /// <summary>
        /// Static, so one table is shared by every instance; it is filled on first access through
        /// MsgIDDic.
        /// </summary>
        private static Dictionary<int, byte[]> m_MsgIDDic;

        /// <summary>
        /// Maps a message ID to {CmdType, Cmd, Param}. IDs 1 to 104 use first bytes 'A' to 'H', and
        /// IDs 0x1001 to 0x1069 use 'Q' to 'X', each 0x10 above its partner letter ('A' is 0x41,
        /// 'Q' is 0x51). Often a response ID is 0x1000 plus the request ID with the same Cmd and
        /// Param, e.g. 5 is 'A', 8, 0x00 and 0x1005 is 'Q', 8, 0x00.
        /// </summary>
        private static Dictionary<int, byte[]> MsgIDDic
        {
            get
            {
                // Filled once, on the first call, and the same dictionary is returned afterwards.
                // Keys must stay unique, because Dictionary.Add throws ArgumentException on a
                // duplicate key.
                if (m_MsgIDDic == null)
                {
                    m_MsgIDDic = new Dictionary<int, byte[]>();
                    m_MsgIDDic.Add(1, new byte[] { (byte)'A', 2, 0x00 });
                    m_MsgIDDic.Add(0x1001, new byte[] { (byte)'Q', 2, 0x00 });
                    m_MsgIDDic.Add(2, new byte[] { (byte)'A', 3, 0x00 });
                    m_MsgIDDic.Add(3, new byte[] { (byte)'A', 6, 0x00 });
                    m_MsgIDDic.Add(0x1003, new byte[] { (byte)'Q', 6, 0x00 });
                    m_MsgIDDic.Add(4, new byte[] { (byte)'A', 6, 0x01 });
                    m_MsgIDDic.Add(5, new byte[] { (byte)'A', 8, 0x00 });
                    m_MsgIDDic.Add(0x1005, new byte[] { (byte)'Q', 8, 0x00 });
                    m_MsgIDDic.Add(6, new byte[] { (byte)'A', 9, 0x00 });
                    m_MsgIDDic.Add(0x1006, new byte[] { (byte)'Q', 9, 0x00 });
                    m_MsgIDDic.Add(7, new byte[] { (byte)'A', 10, 0xFF });
                    m_MsgIDDic.Add(0x1007, new byte[] { (byte)'Q', 10, 0xFF });
                    m_MsgIDDic.Add(8, new byte[] { (byte)'A', 10, 0x01 });
                    m_MsgIDDic.Add(9, new byte[] { (byte)'A', 10, 0x81 });
                    m_MsgIDDic.Add(0x1009, new byte[] { (byte)'Q', 10, 0x81 });
                    m_MsgIDDic.Add(10, new byte[] { (byte)'A', 10, 0x02 });
                    m_MsgIDDic.Add(11, new byte[] { (byte)'A', 10, 0x82 });
                    m_MsgIDDic.Add(0x100B, new byte[] { (byte)'Q', 10, 0x82 });
                    m_MsgIDDic.Add(12, new byte[] { (byte)'A', 10, 0x04 });
                    m_MsgIDDic.Add(13, new byte[] { (byte)'A', 10, 0x84 });
                    m_MsgIDDic.Add(0x100D, new byte[] { (byte)'Q', 10, 0x84 });
                    m_MsgIDDic.Add(14, new byte[] { (byte)'A', 10, 0x05 });
                    m_MsgIDDic.Add(15, new byte[] { (byte)'A', 10, 0x85 });
                    m_MsgIDDic.Add(0x100F, new byte[] { (byte)'Q', 10, 0x85 });
                    m_MsgIDDic.Add(16, new byte[] { (byte)'A', 10, 0x06 });
                    m_MsgIDDic.Add(17, new byte[] { (byte)'A', 10, 0x86 });
                    m_MsgIDDic.Add(0x1011, new byte[] { (byte)'Q', 10, 0x86 });
                    m_MsgIDDic.Add(18, new byte[] { (byte)'A', 10, 0x07 });
                    m_MsgIDDic.Add(19, new byte[] { (byte)'A', 10, 0x87 });
                    m_MsgIDDic.Add(0x1013, new byte[] { (byte)'Q', 10, 0x87 });
                    m_MsgIDDic.Add(20, new byte[] { (byte)'A', 10, 0x08 });
                    m_MsgIDDic.Add(21, new byte[] { (byte)'A', 10, 0x88 });
                    m_MsgIDDic.Add(0x1015, new byte[] { (byte)'Q', 10, 0x88 });
                    m_MsgIDDic.Add(22, new byte[] { (byte)'A', 10, 0x09 });
                    m_MsgIDDic.Add(23, new byte[] { (byte)'A', 10, 0x89 });
                    m_MsgIDDic.Add(0x1017, new byte[] { (byte)'Q', 10, 0x89 });
                    m_MsgIDDic.Add(24, new byte[] { (byte)'A', 10, 0x0A });
                    m_MsgIDDic.Add(25, new byte[] { (byte)'A', 10, 0x8A });
                    m_MsgIDDic.Add(0x1019, new byte[] { (byte)'Q', 10, 0x8A });
                    m_MsgIDDic.Add(26, new byte[] { (byte)'A', 10, 0x0B });
                    m_MsgIDDic.Add(27, new byte[] { (byte)'A', 10, 0x8B });
                    m_MsgIDDic.Add(0x101B, new byte[] { (byte)'Q', 10, 0x8B });
                    m_MsgIDDic.Add(28, new byte[] { (byte)'A', 10, 0x0C });
                    m_MsgIDDic.Add(29, new byte[] { (byte)'A', 10, 0x8C });
                    m_MsgIDDic.Add(0x101D, new byte[] { (byte)'Q', 10, 0x8C });
                    m_MsgIDDic.Add(30, new byte[] { (byte)'A', 10, 0x0D });
                    m_MsgIDDic.Add(31, new byte[] { (byte)'A', 10, 0x8D });
                    m_MsgIDDic.Add(0x101F, new byte[] { (byte)'Q', 10, 0x8D });
                    m_MsgIDDic.Add(32, new byte[] { (byte)'A', 10, 0x0E });
                    m_MsgIDDic.Add(33, new byte[] { (byte)'A', 10, 0x8E });
                    m_MsgIDDic.Add(0x1021, new byte[] { (byte)'Q', 10, 0x8E });
                    m_MsgIDDic.Add(34, new byte[] { (byte)'A', 11, 0x00 });
                    m_MsgIDDic.Add(35, new byte[] { (byte)'A', 11, 0x01 });
                    m_MsgIDDic.Add(36, new byte[] { (byte)'A', 11, 0x02 });
                    m_MsgIDDic.Add(0x1024, new byte[] { (byte)'Q', 11, 0x02 });
                    m_MsgIDDic.Add(37, new byte[] { (byte)'A', 12, 0x00 });
                    m_MsgIDDic.Add(38, new byte[] { (byte)'A', 12, 0x01 });
                    m_MsgIDDic.Add(39, new byte[] { (byte)'A', 12, 0x02 });
                    m_MsgIDDic.Add(0x1027, new byte[] { (byte)'Q', 12, 0x02 });
                    m_MsgIDDic.Add(40, new byte[] { (byte)'A', 13, 0x00 });
                    m_MsgIDDic.Add(41, new byte[] { (byte)'A', 14, 0x00 });
                    m_MsgIDDic.Add(0x1029, new byte[] { (byte)'Q', 14, 0x00 });
                    m_MsgIDDic.Add(42, new byte[] { (byte)'A', 15, 0x00 });
                    m_MsgIDDic.Add(43, new byte[] { (byte)'A', 16, 0x00 });
                    m_MsgIDDic.Add(44, new byte[] { (byte)'A', 16, 0x01 });
                    m_MsgIDDic.Add(0x102C, new byte[] { (byte)'Q', 16, 0x01 });
                    m_MsgIDDic.Add(45, new byte[] { (byte)'A', 17, 0x00 });
                    m_MsgIDDic.Add(46, new byte[] { (byte)'A', 17, 0x01 });
                    m_MsgIDDic.Add(0x102E, new byte[] { (byte)'Q', 17, 0x01 });
                    m_MsgIDDic.Add(47, new byte[] { (byte)'B', 1, 0x00 });
                    m_MsgIDDic.Add(0x102F, new byte[] { (byte)'R', 1, 0x00 });
                    m_MsgIDDic.Add(48, new byte[] { (byte)'B', 2, 0x00 });
                    m_MsgIDDic.Add(49, new byte[] { (byte)'B', 3, 0x00 });
                    m_MsgIDDic.Add(0x1031, new byte[] { (byte)'R', 3, 0x00 });
                    m_MsgIDDic.Add(50, new byte[] { (byte)'B', 3, 0x01 });
                    m_MsgIDDic.Add(51, new byte[] { (byte)'C', 1, 0x00 });
                    m_MsgIDDic.Add(0x1033, new byte[] { (byte)'S', 1, 0x00 });
                    m_MsgIDDic.Add(52, new byte[] { (byte)'C', 1, 0x01 });
                    m_MsgIDDic.Add(53, new byte[] { (byte)'C', 2, 0x00 });
                    m_MsgIDDic.Add(54, new byte[] { (byte)'C', 2, 0x80 });
                    m_MsgIDDic.Add(55, new byte[] { (byte)'C', 2, 0x01 });
                    m_MsgIDDic.Add(56, new byte[] { (byte)'C', 2, 0x02 });
                    m_MsgIDDic.Add(57, new byte[] { (byte)'C', 3, 0x00 });
                    m_MsgIDDic.Add(58, new byte[] { (byte)'C', 3, 0x01 });
                    m_MsgIDDic.Add(59, new byte[] { (byte)'C', 4, 0x00 });
                    m_MsgIDDic.Add(0x103B, new byte[] { (byte)'S', 4, 0x00 });
                    m_MsgIDDic.Add(60, new byte[] { (byte)'C', 4, 0x01 });
                    m_MsgIDDic.Add(61, new byte[] { (byte)'C', 5, 0x00 });
                    m_MsgIDDic.Add(62, new byte[] { (byte)'C', 5, 0x01 });
                    m_MsgIDDic.Add(0x103E, new byte[] { (byte)'S', 5, 0x01 });
                    m_MsgIDDic.Add(63, new byte[] { (byte)'C', 6, 0x00 });
                    m_MsgIDDic.Add(0x103F, new byte[] { (byte)'S', 6, 0x00 });
                    m_MsgIDDic.Add(64, new byte[] { (byte)'C', 6, 0x01 });
                    m_MsgIDDic.Add(65, new byte[] { (byte)'C', 7, 0x00 });
                    m_MsgIDDic.Add(0x1041, new byte[] { (byte)'S', 7, 0x00 });
                    m_MsgIDDic.Add(66, new byte[] { (byte)'C', 7, 0x01 });
                    m_MsgIDDic.Add(67, new byte[] { (byte)'C', 8, 0x00 });
                    m_MsgIDDic.Add(68, new byte[] { (byte)'C', 8, 0x01 });
                    m_MsgIDDic.Add(0x1044, new byte[] { (byte)'S', 8, 0x01 });
                    m_MsgIDDic.Add(69, new byte[] { (byte)'C', 9, 0x00 });
                    m_MsgIDDic.Add(70, new byte[] { (byte)'C', 9, 0x01 });
                    m_MsgIDDic.Add(0x1046, new byte[] { (byte)'S', 9, 0x01 });
                    m_MsgIDDic.Add(71, new byte[] { (byte)'C', 10, 0x00 });
                    m_MsgIDDic.Add(72, new byte[] { (byte)'C', 10, 0x01 });
                    m_MsgIDDic.Add(0x1048, new byte[] { (byte)'S', 10, 0x01 });
                    m_MsgIDDic.Add(73, new byte[] { (byte)'C', 240, 0x00 });
                    m_MsgIDDic.Add(74, new byte[] { (byte)'D', 1, 0x00 });
                    m_MsgIDDic.Add(0x104A, new byte[] { (byte)'T', 1, 0x00 });
                    m_MsgIDDic.Add(75, new byte[] { (byte)'D', 2, 0x00 });
                    m_MsgIDDic.Add(76, new byte[] { (byte)'D', 3, 0x00 });
                    m_MsgIDDic.Add(0x104C, new byte[] { (byte)'T', 3, 0x00 });
                    // 0x104D pairs 'T', 3 with Param 0xFF. It is one of the five 0xFF variants
                    // (0x104D, 0x1052, 0x1056, 0x105B, 0x1069) that FollowMsgID flags with true.
                    m_MsgIDDic.Add(0x104D, new byte[] { (byte)'T', 3, 0xFF });
                    m_MsgIDDic.Add(77, new byte[] { (byte)'D', 4, 0x00 });
                    m_MsgIDDic.Add(78, new byte[] { (byte)'D', 4, 0x01 });
                    m_MsgIDDic.Add(79, new byte[] { (byte)'E', 1, 0x00 });
                    m_MsgIDDic.Add(0x104F, new byte[] { (byte)'U', 1, 0x00 });
                    m_MsgIDDic.Add(80, new byte[] { (byte)'E', 2, 0x00 });
                    m_MsgIDDic.Add(81, new byte[] { (byte)'E', 3, 0x00 });
                    m_MsgIDDic.Add(0x1051, new byte[] { (byte)'U', 3, 0x00 });
                    m_MsgIDDic.Add(0x1052, new byte[] { (byte)'U', 3, 0xFF });
                    m_MsgIDDic.Add(83, new byte[] { (byte)'E', 4, 0x00 });
                    m_MsgIDDic.Add(0x1053, new byte[] { (byte)'U', 4, 0xFF });
                    m_MsgIDDic.Add(84, new byte[] { (byte)'E', 5, 0x00 });
                    m_MsgIDDic.Add(85, new byte[] { (byte)'F', 1, 0x00 });
                    m_MsgIDDic.Add(86, new byte[] { (byte)'F', 2, 0x00 });
                    m_MsgIDDic.Add(0x1055, new byte[] { (byte)'V', 2, 0x00 });
                    m_MsgIDDic.Add(0x1056, new byte[] { (byte)'V', 2, 0xFF });
                    m_MsgIDDic.Add(87, new byte[] { (byte)'F', 3, 0x00 });
                    m_MsgIDDic.Add(88, new byte[] { (byte)'G', 1, 0x00 });
                    m_MsgIDDic.Add(0x1058, new byte[] { (byte)'W', 1, 0x00 });
                    m_MsgIDDic.Add(89, new byte[] { (byte)'G', 2, 0x00 });
                    m_MsgIDDic.Add(90, new byte[] { (byte)'G', 3, 0x00 });
                    m_MsgIDDic.Add(0x105A, new byte[] { (byte)'W', 3, 0x00 });
                    m_MsgIDDic.Add(0x105B, new byte[] { (byte)'W', 3, 0xFF });
                    m_MsgIDDic.Add(92, new byte[] { (byte)'G', 3, 0x01 });
                    m_MsgIDDic.Add(0x105C, new byte[] { (byte)'W', 3, 0x01 });
                    m_MsgIDDic.Add(93, new byte[] { (byte)'G', 4, 0x00 });
                    m_MsgIDDic.Add(0x105D, new byte[] { (byte)'W', 4, 0xFF });
                    m_MsgIDDic.Add(94, new byte[] { (byte)'G', 5, 0x00 });
                    m_MsgIDDic.Add(95, new byte[] { (byte)'G', 7, 0x00 });
                    m_MsgIDDic.Add(96, new byte[] { (byte)'G', 7, 0x01 });
                    m_MsgIDDic.Add(0x1061, new byte[] { (byte)'W', 7, 0xFF });
                    m_MsgIDDic.Add(98, new byte[] { (byte)'G', 7, 0x02 });
                    m_MsgIDDic.Add(99, new byte[] { (byte)'H', 1, 0x00 });
                    m_MsgIDDic.Add(0x1063, new byte[] { (byte)'X', 1, 0x00 });
                    m_MsgIDDic.Add(100, new byte[] { (byte)'H', 2, 0x00 });
                    m_MsgIDDic.Add(101, new byte[] { (byte)'H', 2, 0x01 });
                    m_MsgIDDic.Add(102, new byte[] { (byte)'H', 3, 0x00 });
                    m_MsgIDDic.Add(103, new byte[] { (byte)'H', 3, 0x01 });
                    m_MsgIDDic.Add(104, new byte[] { (byte)'H', 4, 0x00 });
                    m_MsgIDDic.Add(0x1068, new byte[] { (byte)'X', 4, 0x00 });
                    m_MsgIDDic.Add(0x1069, new byte[] { (byte)'X', 4, 0xFF });
                    // The entries from here on use numeric first bytes instead of letters. They do
                    // not follow the 0x1000-plus-request numbering.
                    m_MsgIDDic.Add(0x0FFF, new byte[] { 0x01, 0xFE, 0x00 });
                    m_MsgIDDic.Add(0x1FFF, new byte[] { 0x31, 0xFE, 0x00 });
                    m_MsgIDDic.Add(0x10FF, new byte[] { 0x21, 0x01, 0x00 });
                    m_MsgIDDic.Add(0x10FE, new byte[] { 0x21, 0x02, 0x00 });
                    m_MsgIDDic.Add(0x10FD, new byte[] { 0x21, 0x03, 0x00 });
                    m_MsgIDDic.Add(0x009C, new byte[] { 0x01, 0x07, 0x01 });
                    // 0xF001 to 0xF006 are 61441 to 61446, well within the int key range.
                    m_MsgIDDic.Add(0xF001, new byte[] { 0x19, 0x01, 0x00 });
                    m_MsgIDDic.Add(0xF002, new byte[] { 0x19, 0x02, 0x00 });
                    m_MsgIDDic.Add(0xF003, new byte[] { 0x19, 0x03, 0x00 });
                    m_MsgIDDic.Add(0xF004, new byte[] { 0x19, 0x04, 0x00 });
                    m_MsgIDDic.Add(0xF005, new byte[] { 0x19, 0x05, 0x00 });
                    m_MsgIDDic.Add(0xF006, new byte[] { 0x19, 0x06, 0x00 });
                }
                return m_MsgIDDic;
            }
        }

        #endregion

        #region 多消息通讯
        /// <summary>
        /// An instance field, unlike the static command table, so each header builds its own copy
        /// on first access.
        /// </summary>
        private Dictionary<Int32, Dictionary<Int32, bool>> m_FollowMsgID;
        /// <summary>
        /// Maps each response ID to a one-entry dictionary naming the request ID it answers. The
        /// flag is false for the variant with Param 0x00 and true for the variant with Param 0xFF.
        /// For example, 0x1055 ('V', 2, 0x00) gives {0x0056: false} and 0x1056 ('V', 2, 0xFF) gives
        /// {0x0056: true}, where 0x0056 is request 86 ('F', 2, 0x00).
        /// </summary>
        public override Dictionary<Int32, Dictionary<Int32, bool>> FollowMsgID
        {
            get
            {
                if (this.m_FollowMsgID == null)
                {
                    m_FollowMsgID = new Dictionary<int, Dictionary<int, bool>>();
                    //查日志
                    m_FollowMsgID.Add(0x1055, new Dictionary<int, bool> { { 0x0056, false } });
                    m_FollowMsgID.Add(0x1056, new Dictionary<int, bool> { { 0x0056, true } });
                    //查外扩功能模块软件版本返回
                    m_FollowMsgID.Add(0x104C, new Dictionary<int, bool> { { 0x004C, false } });
                    // 0x104d is the same value as 0x104D in FollowMsgRelation; the case of hex
                    // digits does not affect the literal.
                    m_FollowMsgID.Add(0x104d, new Dictionary<int, bool> { { 0x004C, true } });
                    //参数配置外部设备应答
                    m_FollowMsgID.Add(0x1051, new Dictionary<int, bool> { { 0x0051, false } });
                    m_FollowMsgID.Add(0x1052, new Dictionary<int, bool> { { 0x0051, true } });
                    //文件删除返回
                    m_FollowMsgID.Add(0x105A, new Dictionary<int, bool> { { 0x005A, false } });
                    m_FollowMsgID.Add(0x105B, new Dictionary<int, bool> { { 0x005A, true } });
                    //重置外设返回
                    m_FollowMsgID.Add(0x1068, new Dictionary<int, bool> { { 0x0068, false } });
                    m_FollowMsgID.Add(0x1069, new Dictionary<int, bool> { { 0x0068, true } });
                }
                return m_FollowMsgID;
            }
        }

        private Dictionary<Int32, List<Int32>> m_FollowMsgRelation;
        /// <summary>
        /// Inverse of FollowMsgID: each request ID lists its two response IDs, the 0x00 variant
        /// first and then the 0xFF variant. Both tables must list the same pairs, or the lookups in
        /// the two directions disagree. Every ID here also needs a MsgIDDic entry so ParseHead can
        /// resolve it from bytes.
        /// </summary>
        public override Dictionary<Int32, List<Int32>> FollowMsgRelation
        {
            get
            {
                if (this.m_FollowMsgRelation == null)
                {
                    m_FollowMsgRelation = new Dictionary<int, List<int>>();
                    m_FollowMsgRelation.Add(0x0056, new List<int> { 0x1055, 0x1056 });
                    // 0x004C is request 76 ('D', 3, 0x00). Its responses are 0x104C ('T', 3, 0x00)
                    // and 0x104D ('T', 3, 0xFF).
                    m_FollowMsgRelation.Add(0x004C, new List<int> { 0x104C, 0x104D });
                    m_FollowMsgRelation.Add(0x0051, new List<int> { 0x1051, 0x1052 });
                    m_FollowMsgRelation.Add(0x005A, new List<int> { 0x105A, 0x105B });
                    m_FollowMsgRelation.Add(0x0068, new List<int> { 0x1068, 0x1069 });
                }
                return this.m_FollowMsgRelation;
            }
        }
        #endregion
    }
}
