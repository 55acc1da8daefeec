/*
 * Holds the F396 message head: body length, a token, a password and twenty reserved bytes, plus
 * the command text and result code, which are not part of the head bytes. ToBytes writes the four
 * wire fields in order. ParseHead reads back only the body length from offset 0 and leaves the
 * rest at the constructor defaults. FollowMsgID pairs each response ID with the request ID it
 * answers and is built once, on first read.
 */
using System.Collections.Generic;
using System.Linq;
using Selnetix.Communication;
using Selnetix.Comm;
using System.IO;

namespace Selnetix.F396.Protocol
{
    public class MessageHeadF396 : MessageBagHead
    {
        //消息头长度

        public const int MSG_HEAD_LENGTH = 32;

        /// <summary>
        /// 消息包体长度
        /// </summary>
        public int BodyLength { get; set; }

        /// <summary>
        /// 序号
        /// </summary>
        public int Token { get; set; }

        /// <summary>
        /// 口令
        /// </summary>
        public int Password { get; set; }

        /// <summary>
        /// 保留数据
        /// </summary>
        public byte[] KeepBuff { get; set; }

        /// <summary>
        /// 返回码
        /// </summary>
        public ResultCodeF396 ResultCode { get; set; }

        /// <summary>
        /// 命令字
        /// </summary>
        public string Cmd { get; set; }

        /// <summary>
        /// Each head starts with the same fixed token, a zero password and a zeroed 20-byte
        /// reserved block; ParseHead relies on these defaults for the fields it does not read.
        /// </summary>
        public MessageHeadF396()
        {
            this.Token = 404232216;
            this.Password = 0;
            byte[] pwKeepbyte = new byte[20];
            this.KeepBuff = pwKeepbyte;
        }

        public MessageHeadF396(int msgID, string cmd)
            : this()
        {
            this.MsgID = msgID;
            this.Cmd = cmd;
        }

        /// <summary>
        /// Only BodyLength is decoded, from byte 0 as BodyLengthOffSet states; Token, Password and
        /// KeepBuff keep their constructor defaults rather than values from the bytes.
        /// </summary>
        public static MessageHeadF396 ParseHead(byte[] bytes)
        {
            int offset = 0;
            MessageHeadF396 messageHeadF396 = null;
            messageHeadF396 = new MessageHeadF396()
            {
                BodyLength = BaseParseUtility.ReadInt32(bytes, ref offset)
            };
            return messageHeadF396;
        }

        /// <summary>
        /// The field order here is the wire order: BodyLength, Token, Password, KeepBuff. If
        /// WriteObject writes each int as four bytes, that is 4 + 4 + 4 + 20 = 32 bytes, equal to
        /// MSG_HEAD_LENGTH. Cmd and ResultCode are not written.
        /// </summary>
        public override byte[] ToBytes()
        {
            MemoryStream msgHeadMemoryStream = new MemoryStream();
            BaseParseUtility.WriteObject(msgHeadMemoryStream, this.BodyLength);
            BaseParseUtility.WriteObject(msgHeadMemoryStream, this.Token);
            BaseParseUtility.WriteObject(msgHeadMemoryStream, this.Password);
            BaseParseUtility.WriteObject(msgHeadMemoryStream, this.KeepBuff);
            return msgHeadMemoryStream.ToArray();
        }


        public override int BodyLengthOffSet
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Reports success for every head, so this check never skips the body conversion in
        /// MessageBagF396.
        /// </summary>
        public override bool IsSucceeded
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Lets MessageBagF396.ToBody replace the ID with that of the Response parser it finds.
        /// </summary>
        public void SetMsgID(int msgID)
        {
            this.MsgID = msgID;
        }

        Dictionary<int, Dictionary<int, bool>> m_FollowMsgID = null;

        /// <summary>
        /// Built lazily and cached per head instance. Each key is a response ID, RESPONSE_HEAD
        /// (0x1000 = 4096) plus the request ID, so 4097 maps to request 1 and 4113 to request 17,
        /// matching the RND_ and RST_ pairs in MessageIDF396.
        /// </summary>
        public override Dictionary<int, Dictionary<int, bool>> FollowMsgID
        {
            get
            {
                if (m_FollowMsgID == null)
                {
                    m_FollowMsgID = new Dictionary<int, Dictionary<int, bool>>();

                    m_FollowMsgID.Add(4097, new Dictionary<int, bool>() { { 1, true } });
                    m_FollowMsgID.Add(4098, new Dictionary<int, bool>() { { 2, true } });
                    m_FollowMsgID.Add(4099, new Dictionary<int, bool>() { { 3, true } });
                    m_FollowMsgID.Add(4100, new Dictionary<int, bool>() { { 4, true } });
                    m_FollowMsgID.Add(4101, new Dictionary<int, bool>() { { 5, true } });
                    m_FollowMsgID.Add(4102, new Dictionary<int, bool>() { { 6, true } });
                    m_FollowMsgID.Add(4103, new Dictionary<int, bool>() { { 7, true } });
                    m_FollowMsgID.Add(4104, new Dictionary<int, bool>() { { 8, true } });
                    m_FollowMsgID.Add(4105, new Dictionary<int, bool>() { { 9, true } });
                    m_FollowMsgID.Add(4106, new Dictionary<int, bool>() { { 10, true } });
                    m_FollowMsgID.Add(4107, new Dictionary<int, bool>() { { 11, true } });
                    m_FollowMsgID.Add(4108, new Dictionary<int, bool>() { { 12, true } });
                    m_FollowMsgID.Add(4109, new Dictionary<int, bool>() { { 13, true } });
                    m_FollowMsgID.Add(4110, new Dictionary<int, bool>() { { 14, true } });
                    m_FollowMsgID.Add(4111, new Dictionary<int, bool>() { { 15, true } });
                    m_FollowMsgID.Add(4112, new Dictionary<int, bool>() { { 16, true } });
                    m_FollowMsgID.Add(4113, new Dictionary<int, bool>() { { 17, true } });
                }
                return m_FollowMsgID;
            }
        }
    }
}
