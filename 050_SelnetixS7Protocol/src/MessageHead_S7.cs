/*
 * Builds and reads the fixed head of an S7 message, and tells the shared communication layer which
 * response IDs may follow each request ID. ToBytes writes FIXED_HEAD, the length byte, Type, DID,
 * the password encoded by FormatConvertHelper.PasswordToBCD, and CTR. ParseHead instead reads a
 * six-byte layout that starts with RND_HEAD and has no password field. The message ID given to the
 * constructor also serves as the counter byte, so a parsed head is rebuilt with its CTR as its ID.
 * FollowMsgID builds its lookup table once per instance and returns that same dictionary on every
 * later read.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Selnetix.Communication;
using Selnetix.Comm;

namespace Selnetix.S7.Protocol
{
    public class MessageHead_S7 : MessageBagHead
    {
        /// <summary>
        /// Size of the parsed head: 2 head bytes plus one byte each for CheckLength, Type, DID and
        /// CTR, so 2+1+1+1+1 = 6. The head that ToBytes writes also carries the encoded password
        /// between DID and CTR, and this count does not include it.
        /// </summary>
        public const int MSG_HEAD_LENGTH = 6;

        /// <summary>
        /// 报文长度，报文体+MessageHead.MSG_HEAD_LENGTH
        /// </summary>
        public byte CheckLength { get; set; }

        /// <summary>
        /// 表示服务里始终为0x74
        /// </summary>
        public byte Type = 0x74;

        /// <summary>
        /// 设备死号
        /// </summary>
        public byte DID { get; set; }

        /// <summary>
        /// 系统密码
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// 计数器，唯一报文id
        /// </summary>
        public byte CTR { get; set; }

        /// <summary>
        /// 结果码
        /// </summary>
        public ResultCode_S7 ResultCode { get; set; }

        /// <summary>
        /// 首部固定的fixed_head前2位
        /// </summary>
        public static byte[] FIXED_HEAD = new byte[2] { 0xa4, 0x19 };//164,25
        /// <summary>
        /// ParseHead requires received data to start with these two bytes, while outgoing heads
        /// written by ToBytes start with FIXED_HEAD.
        /// </summary>
        public static byte[] RND_HEAD = new byte[2] { 0xa9, 0x16 };//169,22

        /// <summary>
        /// The message ID goes to the base class and is also truncated into the one-byte counter.
        /// For example, msgID 0x11D gives CTR 0x1D, and msgID 29 gives CTR 29.
        /// </summary>
        public MessageHead_S7(int msgID, byte did=0x20, string pwd="123456"):base(msgID)
        {
            this.DID = did;
            this.Password = pwd;
            this.CTR = (byte)msgID;
        }

        /// <summary>
        /// Returns null unless the first two bytes equal RND_HEAD, so callers must check the result
        /// before using it. The password is not part of this layout, so a parsed head always gets
        /// "123456".
        /// </summary>
        public static MessageHead_S7 ParseHead(byte[] bytes)
        {
            int offset = 0;
            MessageHead_S7 msgHead = null;

            // The reads advance offset in wire order: bytes 0-1 are the head, byte 2 the length, 3
            // Type, 4 DID and 5 CTR.
            byte[] Head = BaseParseUtility.ReadByteArray(bytes, ref offset, 2);
            byte CheckLength = BaseParseUtility.ReadByte(bytes, ref offset);
            byte Type = BaseParseUtility.ReadByte(bytes, ref offset);
            byte DID = BaseParseUtility.ReadByte(bytes, ref offset);
            byte CTR = BaseParseUtility.ReadByte(bytes, ref offset);

            // The check runs only after all six reads. A head that starts with FIXED_HEAD, as
            // ToBytes writes it, is rejected here.
            if (Head[0] != RND_HEAD[0] || Head[1] != RND_HEAD[1]) return null;
            // CTR becomes the message ID, so a response whose counter is 0x1D is handled under ID
            // 29. The constructor then stores that same value back into CTR.
            msgHead = new MessageHead_S7((int)CTR, DID, "123456");
            msgHead.CheckLength = CheckLength;
            // Overwrites the 0x74 default with the received byte, so a parsed head keeps whatever
            // Type value arrived.
            msgHead.Type = Type;

            return msgHead;
        }

        /// <summary>
        /// Uses a new stream on each call, so repeated calls return independent arrays. CheckLength
        /// is written as it stands (0 unless a caller set it) and is not computed here. ResultCode
        /// is not written.
        /// </summary>
        public override byte[] ToBytes()
        {
            MemoryStream ms = new MemoryStream();

            // 序列化报文头
            BaseParseUtility.WriteObject(ms, MessageHead_S7.FIXED_HEAD);
            BaseParseUtility.WriteObject(ms, CheckLength);
            BaseParseUtility.WriteObject(ms, Type);
            BaseParseUtility.WriteObject(ms, DID);
            // The password is encoded between DID and CTR, a field that ParseHead does not read
            // back.
            FormatConvertHelper.PasswordToBCD(ms, Password, 3);
            BaseParseUtility.WriteObject(ms, CTR);

            return ms.ToArray();
        }

        /// <summary>
        /// With a zero offset and a constant true, this head reports success for every message
        /// whatever ResultCode holds.
        /// </summary>
        public override int BodyLengthOffSet { get { return 0; } }

        public override bool IsSucceeded { get { return true; } }

        /// <summary>
        /// Backing field for FollowMsgID. It stays null until the first get, and after that each
        /// head instance holds its own table.
        /// </summary>
        Dictionary<int, Dictionary<int, bool>> m_FollowMsgID;
        public override Dictionary<int, Dictionary<int, bool>> FollowMsgID
        {
            get
            {
                // The table is built once, on first access, and then reused. Each key is a request
                // ID that maps to the response IDs listed after it, each with a flag.
                // Dictionary.Add throws on a repeated key, so a new request key must not duplicate
                // an existing one. RND 0x70 lists 37 response codes, all flagged true: every RST_
                // code in MessageID_S7 except 0x30 and 0x39. RND 0x61 maps to null rather than to
                // an inner dictionary, so readers must check the value before enumerating it.
                if (m_FollowMsgID == null)
                {
                    m_FollowMsgID = new Dictionary<int, Dictionary<int, bool>>();

                    //2 No callback
                    m_FollowMsgID.Add(MessageID_S7.RND_S7_0x0000001D, new Dictionary<int, bool>() { { MessageID_S7.RST_S7_0x0000001C, true }, { MessageID_S7.RST_S7_0x0000001D, true } });

                    //3 Have callback & not processer
                    m_FollowMsgID.Add(MessageID_S7.RND_S7_0x0000001E, new Dictionary<int, bool>() { { MessageID_S7.RST_S7_0x0000001E, true } });
                    // Several requests list RST 0x24 with false next to their own response with
                    // true. For example, RND 0x20 maps to {0x20: true, 0x24: false}, while RND
                    // 0x25 lists 0x24 as true.
                    m_FollowMsgID.Add(MessageID_S7.RND_S7_0x00000020, new Dictionary<int, bool>() { { MessageID_S7.RST_S7_0x00000020, true }, { MessageID_S7.RST_S7_0x00000024, false } });
                    m_FollowMsgID.Add(MessageID_S7.RND_S7_0x00000021, new Dictionary<int, bool>() { { MessageID_S7.RST_S7_0x00000021, true }, { MessageID_S7.RST_S7_0x00000024, false } });
                    m_FollowMsgID.Add(MessageID_S7.RND_S7_0x00000022, new Dictionary<int, bool>() { { MessageID_S7.RST_S7_0x00000022, true }, { MessageID_S7.RST_S7_0x00000024, false } });
                    m_FollowMsgID.Add(MessageID_S7.RND_S7_0x00000025, new Dictionary<int, bool>() { { MessageID_S7.RST_S7_0x00000024, true }, { MessageID_S7.RST_S7_0x00000025, true } });
                    m_FollowMsgID.Add(MessageID_S7.RND_S7_0x00000028, new Dictionary<int, bool>() { { MessageID_S7.RST_S7_0x00000028, true } });
                    m_FollowMsgID.Add(MessageID_S7.RND_S7_0x00000071, new Dictionary<int, bool>() { { MessageID_S7.RST_S7_0x00000071, true } });
                    m_FollowMsgID.Add(MessageID_S7.RND_S7_0x0000002A, new Dictionary<int, bool>() { { MessageID_S7.RST_S7_0x0000002A, true } });
                    // RND 0x30 and 0x31 list their responses only with false, while RND 0x32 lists
                    // the same responses, 0x30 and 0x31, with true.
                    m_FollowMsgID.Add(MessageID_S7.RND_S7_0x00000030, new Dictionary<int, bool>() { { MessageID_S7.RST_S7_0x00000030, false }, { MessageID_S7.RST_S7_0x00000031, false } });
                    m_FollowMsgID.Add(MessageID_S7.RND_S7_0x00000031, new Dictionary<int, bool>() { { MessageID_S7.RST_S7_0x00000030, false } });
                    m_FollowMsgID.Add(MessageID_S7.RND_S7_0x00000032, new Dictionary<int, bool>() { { MessageID_S7.RST_S7_0x00000030, true }, { MessageID_S7.RST_S7_0x00000031, true } });
                    // RND 0x38 and 0x39 each list RST 0x71 in addition to the response with their
                    // own code.
                    m_FollowMsgID.Add(MessageID_S7.RND_S7_0x00000038, new Dictionary<int, bool>() { { MessageID_S7.RST_S7_0x00000071, true }, { MessageID_S7.RST_S7_0x00000038, true } });
                    m_FollowMsgID.Add(MessageID_S7.RND_S7_0x00000039, new Dictionary<int, bool>() { { MessageID_S7.RST_S7_0x00000071, true }, { MessageID_S7.RST_S7_0x00000039, true } });
                    m_FollowMsgID.Add(MessageID_S7.RND_S7_0x00000040, new Dictionary<int, bool>() { { MessageID_S7.RST_S7_0x00000040, true }, { MessageID_S7.RST_S7_0x00000042, false } });
                    m_FollowMsgID.Add(MessageID_S7.RND_S7_0x00000041, new Dictionary<int, bool>() { { MessageID_S7.RST_S7_0x00000041, true } });
                    m_FollowMsgID.Add(MessageID_S7.RND_S7_0x0000004B, new Dictionary<int, bool>() { { MessageID_S7.RST_S7_0x0000004B, true } });
                    m_FollowMsgID.Add(MessageID_S7.RND_S7_0x0000004C, new Dictionary<int, bool>() { { MessageID_S7.RST_S7_0x0000004C, true } });
                    m_FollowMsgID.Add(MessageID_S7.RND_S7_0x0000004D, new Dictionary<int, bool>() { { MessageID_S7.RST_S7_0x0000004D, true } });
                    // RND 0x4E is one of the request keys whose only listed response is flagged
                    // false.
                    m_FollowMsgID.Add(MessageID_S7.RND_S7_0x0000004E, new Dictionary<int, bool>() { { MessageID_S7.RST_S7_0x0000004E, false } });
                    m_FollowMsgID.Add(MessageID_S7.RND_S7_0x0000004F, new Dictionary<int, bool>() { { MessageID_S7.RST_S7_0x0000004F, true } });
                    m_FollowMsgID.Add(MessageID_S7.RND_S7_0x00000050, new Dictionary<int, bool>() { { MessageID_S7.RST_S7_0x00000050, true } });
                    m_FollowMsgID.Add(MessageID_S7.RND_S7_0x00000051, new Dictionary<int, bool>() { { MessageID_S7.RST_S7_0x00000051, true } });
                    m_FollowMsgID.Add(MessageID_S7.RND_S7_0x00000052, new Dictionary<int, bool>() { { MessageID_S7.RST_S7_0x00000052, true } });
                    m_FollowMsgID.Add(MessageID_S7.RND_S7_0x00000053, new Dictionary<int, bool>() { { MessageID_S7.RST_S7_0x00000053, true } });
                    m_FollowMsgID.Add(MessageID_S7.RND_S7_0x00000054, new Dictionary<int, bool>() { { MessageID_S7.RST_S7_0x00000054, true } });
                    m_FollowMsgID.Add(MessageID_S7.RND_S7_0x00000055, new Dictionary<int, bool>() { { MessageID_S7.RST_S7_0x00000055, true } });
                    m_FollowMsgID.Add(MessageID_S7.RND_S7_0x0000005A, new Dictionary<int, bool>() { { MessageID_S7.RST_S7_0x0000005A, true } });
                    m_FollowMsgID.Add(MessageID_S7.RND_S7_0x0000005B, new Dictionary<int, bool>() { { MessageID_S7.RST_S7_0x0000005B, true } });
                    m_FollowMsgID.Add(MessageID_S7.RND_S7_0x0000005E, new Dictionary<int, bool>() { { MessageID_S7.RST_S7_0x0000005E, true } });
                    m_FollowMsgID.Add(MessageID_S7.RND_S7_0x0000005F, new Dictionary<int, bool>() { { MessageID_S7.RST_S7_0x0000005F, true } });
                    m_FollowMsgID.Add(MessageID_S7.RND_S7_0x0000006A, new Dictionary<int, bool>() { { MessageID_S7.RST_S7_0x0000006A, true } });
                    m_FollowMsgID.Add(MessageID_S7.RND_S7_0x00000062, new Dictionary<int, bool>() { { MessageID_S7.RST_S7_0x00000062, true } });
                    m_FollowMsgID.Add(MessageID_S7.RND_S7_0x00000073, new Dictionary<int, bool>() { { MessageID_S7.RST_S7_0x00000073, true } });
                    m_FollowMsgID.Add(MessageID_S7.RND_S7_0x00000074, new Dictionary<int, bool>() { { MessageID_S7.RST_S7_0x00000074, true } });
                    m_FollowMsgID.Add(MessageID_S7.RND_S7_0x00000075, new Dictionary<int, bool>() { { MessageID_S7.RST_S7_0x00000075, true } });

                    //4 Use callback prossessor
                    m_FollowMsgID.Add(MessageID_S7.RND_S7_0x00000070, new Dictionary<int, bool>() {
                        { MessageID_S7.RST_S7_0x0000001C, true },
                        { MessageID_S7.RST_S7_0x0000001D, true },
                        { MessageID_S7.RST_S7_0x0000001E, true },
                        { MessageID_S7.RST_S7_0x00000020, true },
                        { MessageID_S7.RST_S7_0x00000021, true },
                        { MessageID_S7.RST_S7_0x00000022, true },
                        { MessageID_S7.RST_S7_0x00000024, true },
                        { MessageID_S7.RST_S7_0x00000025, true },
                        { MessageID_S7.RST_S7_0x00000028, true },
                        { MessageID_S7.RST_S7_0x0000002A, true },
                        { MessageID_S7.RST_S7_0x00000031, true },
                        { MessageID_S7.RST_S7_0x00000034, true },
                        { MessageID_S7.RST_S7_0x00000038, true },
                        { MessageID_S7.RST_S7_0x00000040, true },
                        { MessageID_S7.RST_S7_0x00000041, true },
                        { MessageID_S7.RST_S7_0x00000042, true },
                        { MessageID_S7.RST_S7_0x0000004B, true },
                        { MessageID_S7.RST_S7_0x0000004C, true },
                        { MessageID_S7.RST_S7_0x0000004D, true },
                        { MessageID_S7.RST_S7_0x0000004E, true },
                        { MessageID_S7.RST_S7_0x0000004F, true },
                        { MessageID_S7.RST_S7_0x00000050, true },
                        { MessageID_S7.RST_S7_0x00000051, true },
                        { MessageID_S7.RST_S7_0x00000052, true },
                        { MessageID_S7.RST_S7_0x00000053, true },
                        { MessageID_S7.RST_S7_0x00000054, true },
                        { MessageID_S7.RST_S7_0x00000055, true },
                        { MessageID_S7.RST_S7_0x0000005A, true },
                        { MessageID_S7.RST_S7_0x0000005B, true },
                        { MessageID_S7.RST_S7_0x0000005E, true },
                        { MessageID_S7.RST_S7_0x0000005F, true },
                        { MessageID_S7.RST_S7_0x00000062, true },
                        { MessageID_S7.RST_S7_0x0000006A, true },
                        { MessageID_S7.RST_S7_0x00000071, true },
                        { MessageID_S7.RST_S7_0x00000073, true },
                        { MessageID_S7.RST_S7_0x00000074, true },
                        { MessageID_S7.RST_S7_0x00000075, true }
                    });

                    //5 Have callback & not timer checker
                    m_FollowMsgID.Add(MessageID_S7.RND_S7_0x00000061, null);
                }
                // Returns the cached instance, so any change a caller makes to the returned
                // dictionaries stays visible to later reads on this head.
                return m_FollowMsgID;
            }
        }
    }
}
