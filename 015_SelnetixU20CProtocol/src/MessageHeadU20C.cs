/*
 * Builds and reads the five-byte frame head of the U20C protocol, and lists its message IDs.
 * ToBytes writes the request marker A4 19, then the check-length, type and sequence bytes.
 * ParseHead reads the same layout but accepts only the response marker A9 16. The sequence byte is
 * taken from the message ID given to the constructor, which is also passed to the base class.
 * FollowMsgID returns a table keyed by those IDs, built on first use and cached per instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Selnetix.Comm;
using Selnetix.Communication;

namespace Selnetix.U20C.Protocol
{
    /// <summary>
    /// 消息体头
    /// 中间投币机协议规定消息头固定为A4 19, ack消息头固定为A9 16
    /// </summary>
    public class MessageHeadU20C : MessageBagHead
    {
        /// <summary>
        /// 消息头固定字节长度
        /// </summary>
        public const int MSG_HEAD_LENGTH = 5;
        
        /// <summary>
        /// 请求消息头
        /// </summary>
        public static byte[] FIXED_HEAD = new byte[] { 0xa4, 0x19 };

        /// <summary>
        /// 响应消息头
        /// </summary>
        public static byte[] RND_HEAD = new byte[] { 0xa9, 0x16 };

        public MessageHeadU20C(int msgID)
            : base(msgID)
        {
            // The cast keeps only the low eight bits, so an ID such as 0x120 would give CTR 0x20;
            // every ID in MessageIDU20C fits in one byte.
            CTR = (byte)msgID;
        }

        /// <summary>
        /// 校验和字节数 1 byte
        /// </summary>
        public byte CheckLength { get; set; }
        /// <summary>
        /// 消息类型 1 byte
        /// </summary>
        public byte Type = 0x9d;
         /// <summary>
        /// 消息序列号 1 byte
        /// </summary>
        public byte CTR
        {
            get;
            set;
        }
     
        /// <summary>
        /// ParseHead never assigns this, so a parsed head keeps the enum default,
        /// ResultCode_U20C.OK.
        /// </summary>
        public ResultCode_U20C ResultCode
        {
            get;
            set;
        }

        /// <summary>
        /// Reads the five head bytes from the start of bytes in wire order. It returns null when
        /// the first two are not A9 16, so frames starting with the request marker A4 19 are
        /// rejected. All reads happen before the marker check.
        /// </summary>
        public static MessageHeadU20C ParseHead(byte[] bytes)
        {
            int offset = 0;
            MessageHeadU20C head = null;
            byte[] readFixedHeadBytes = BaseParseUtility.ReadByteArray(bytes, ref offset, FIXED_HEAD.Length);
            byte checkLength = BaseParseUtility.ReadByte(bytes, ref offset);
            byte type = BaseParseUtility.ReadByte(bytes, ref offset);
            byte ctr = BaseParseUtility.ReadByte(bytes, ref offset);
            if (readFixedHeadBytes[0] != RND_HEAD[0] || readFixedHeadBytes[1] != RND_HEAD[1])
            {
                return null;
            }

            // The constructor copies ctr into CTR, so the sequence byte also becomes the message
            // ID; the next lines replace the 0x9d Type default with the byte read.
            head = new MessageHeadU20C(ctr);
            head.CheckLength = checkLength;
            head.Type = type;
            return head;
        }

        /// <summary>
        /// Always writes the request marker A4 19, never the response marker, followed by the other
        /// three head bytes.
        /// </summary>
        public override byte[] ToBytes()
        {
            MemoryStream ms = new MemoryStream();
            BaseParseUtility.WriteObject(ms, FIXED_HEAD);
            BaseParseUtility.WriteObject(ms, this.CheckLength);
            BaseParseUtility.WriteObject(ms, this.Type);
            BaseParseUtility.WriteObject(ms, this.CTR);

            return ms.ToArray();
        }

        public override int BodyLengthOffSet
        {
            // Returns zero whatever the head holds.
            get { return 0; }
        }

        public override bool IsSucceeded
        {
            get
            {
                // Reports success in every case; ResultCode is not consulted.
                return true;
            }
        }
        /// <summary>
        /// Filled on the first read of FollowMsgID and reused by the same instance afterwards.
        /// </summary>
        Dictionary<int, Dictionary<int, bool>> m_FollowMsgID = null;
        public override Dictionary<int, Dictionary<int, bool>> FollowMsgID
        {
            get 
            {
                if (m_FollowMsgID == null)
                {
                    m_FollowMsgID = new Dictionary<int, Dictionary<int, bool>>();
                    // Keys are the decimal forms of the MessageIDU20C constants, e.g. 32 is 0x20
                    // and 63 is 0x3F; most entries map an ID to a one-entry set holding that same
                    // ID.
                    m_FollowMsgID.Add(32, new Dictionary<int, bool>() { { 32, true } });
                    m_FollowMsgID.Add(33, new Dictionary<int, bool>() { { 33, true } });
                    m_FollowMsgID.Add(34, new Dictionary<int, bool>() { { 34, true } });
                    m_FollowMsgID.Add(48, new Dictionary<int, bool>() { { 48, true } });
                    m_FollowMsgID.Add(49, new Dictionary<int, bool>() { { 49, true } });
                    m_FollowMsgID.Add(50, new Dictionary<int, bool>() { { 50, true } });
                    m_FollowMsgID.Add(54, new Dictionary<int, bool>() { { 54, true } });
                    m_FollowMsgID.Add(55, new Dictionary<int, bool>() { { 55, true } });
                    m_FollowMsgID.Add(56, new Dictionary<int, bool>() { { 56, true } });
                    m_FollowMsgID.Add(63, new Dictionary<int, bool>() { { 63, true } });
                    m_FollowMsgID.Add(96, new Dictionary<int, bool>() { { 96, true } });
                    // ID 0x61 maps to eight IDs: 0x20, 0x21, 0x30, 0x31, 0x32, 0x36, 0x37 and
                    // 0x38.
                    m_FollowMsgID.Add(97, new Dictionary<int, bool>() { { 32, true }, { 33, true }, { 48, true }, { 49, true }, { 50, true }, { 54, true }, { 55, true }, { 56, true } });
                    // ID 0x63 is present with a null value, so a lookup of 99 finds the key but
                    // yields null rather than a set.
                    m_FollowMsgID.Add(99, null);
                    
                }

                return m_FollowMsgID;
            }
        }

    }

    /// <summary>
    /// Each request (RST) name and its response (RND) name share one numeric value, and both head
    /// constants are zero; 0x61 and 0x63 exist only as RND names.
    /// </summary>
    public class MessageIDU20C
    {
        public const int REQUEST_HEAD = 0x00;
        public const int RESPONSE_HEAD = 0x00;
        public const int RST_U20C_0x00000020 = 0x00000020;
        public const int RND_U20C_0x00000020 = 0x00000020;
        public const int RST_U20C_0x00000021 = 0x00000021;
        public const int RND_U20C_0x00000021 = 0x00000021;
        public const int RST_U20C_0x00000022 = 0x00000022;
        public const int RND_U20C_0x00000022 = 0x00000022;
        public const int RST_U20C_0x00000030 = 0x00000030;
        public const int RND_U20C_0x00000030 = 0x00000030;
        public const int RST_U20C_0x00000031 = 0x00000031;
        public const int RND_U20C_0x00000031 = 0x00000031;
        public const int RST_U20C_0x00000032 = 0x00000032;
        public const int RND_U20C_0x00000032 = 0x00000032;
        public const int RST_U20C_0x00000036 = 0x00000036;
        public const int RND_U20C_0x00000036 = 0x00000036;
        public const int RST_U20C_0x00000037 = 0x00000037;
        public const int RND_U20C_0x00000037 = 0x00000037;
        public const int RST_U20C_0x00000038 = 0x00000038;
        public const int RND_U20C_0x00000038 = 0x00000038;
        public const int RST_U20C_0x0000003F = 0x0000003F;
        public const int RND_U20C_0x0000003F = 0x0000003F;
        public const int RST_U20C_0x00000060 = 0x00000060;
        public const int RND_U20C_0x00000060 = 0x00000060;
        public const int RND_U20C_0x00000061 = 0x00000061;
        public const int RND_U20C_0x00000063 = 0x00000063;
    }
}
