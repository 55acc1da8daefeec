/*
 * Four-byte head of the 401 protocol: a start byte, CheckLength, destination DID and command CTR,
 * which also serves as the message ID. ParseHead reads an incoming head and accepts only the 0xA9
 * start byte, while ToBytes always writes 0xA4, so ParseHead refuses a head that ToBytes wrote.
 * FollowMsgID supplies the table of which response IDs may follow each request ID. IsSucceeded is
 * always true, so MessageBag401 never skips body encoding or decoding because of this head.
 */
using System.Collections.Generic;
using System.Linq;
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.Communication;
using System.IO;

namespace Selnetix.Mellatro.Protocol
{
    public class MessageHead401 : MessageBagHead
    {

        /// <summary>
        /// ToBytes writes this as the first byte of every outgoing head; ParseHead never accepts
        /// it.
        /// </summary>
        public const byte FIXED_HEAD = 0xA4;
        /// <summary>
        /// This is the only start byte ParseHead accepts; any other value makes it return null.
        /// </summary>
        public const byte RND_HEAD = 0xA9;
        /// <summary>
        /// MessageBag401.ToBytes adds this to the body length to get CheckLength. It also equals
        /// the head size the communicators pass to InitMessagePacker.
        /// </summary>
        public const int MSG_HEAD_LENGTH = 4;

        /// <summary>
        /// This is an instance field, so each head builds its own copy of the table the first time
        /// FollowMsgID is read and reuses it afterwards.
        /// </summary>
        private Dictionary<int, Dictionary<int, bool>> m_FollowMsgID;

        /// <summary>
        /// For outgoing messages, MessageBag401.ToBytes sets this to 4 plus the body length. For
        /// incoming ones, ParseHead copies the second byte here and the communicators read
        /// CheckLength - 2 body bytes.
        /// </summary>
        public byte CheckLength
        {
            get;
            set;
        }

        //Destination id
        public byte DID
        {
            get;
            set;
        }

        //Command id
        /// <summary>
        /// Command 应该等于MessageId
        /// </summary>
        public byte CTR
        {
            get;
            set;
        }


        /// <summary>
        /// 对接收信息的验证结果,401型号设备特有
        /// </summary>
        public ResultCodeDK401 ResultCode
        {
            get; set;
        }






        /// <summary>
        /// CTR keeps only the low byte of msgID, so an ID above 0xFF is cut down in the sent head;
        /// for example 0x1A2 goes out as 0xA2. DID defaults to 0x20.
        /// </summary>
        public MessageHead401(int msgID, byte did = 0x20)
            : base(msgID)
        {
            this.DID = did;
            this.CTR = (byte)msgID;
        }

        /// <summary>
        /// Reads the start byte, length, DID and CTR in that order from index 0. It returns null
        /// unless the start byte is RND_HEAD, and the communicators turn that null into a zero body
        /// length and no bag. Because ctr goes through the constructor, MsgID becomes the CTR
        /// value.
        /// </summary>
        public static MessageHead401 ParseHead(byte[] bytes)
        {
            int idx = 0;
            MessageHead401 msgHeadBwSU = null;

            byte head = BaseParseUtility.ReadByte(bytes, ref idx);
            byte len = BaseParseUtility.ReadByte(bytes, ref idx);
            byte did = BaseParseUtility.ReadByte(bytes, ref idx);//  Destination目的地
            byte ctr = BaseParseUtility.ReadByte(bytes, ref idx);//  命令号

            if (head == MessageHead401.RND_HEAD)
            {
                msgHeadBwSU = new MessageHead401(ctr, did);
                msgHeadBwSU.CheckLength = len;
            }

            return msgHeadBwSU;
        }

        /// <summary>
        /// Fixed at 0; the communicators' BodyLengthParser derives the body length from CheckLength
        /// instead.
        /// </summary>
        public override int BodyLengthOffSet
        {
            get { return 0; }
        }

        #region 验证RequestMsgId和ResponseMsgId是否匹配 定义依存关系

        /// <summary>
        /// key=RequestMsgID,value=Dictionary{key=AnswerMsgID;value=IsEqual,value}
        /// 对于一个RequestMsgID,有三种情况：
        ///    1、ResponseMsgID是一个，并且相同
        ///    2、ResponseMsgID = RequestMsgID+1
        ///    3、ResponseMsgID是一个，并且不相同
        /// </summary>
        public override Dictionary<int, Dictionary<int, bool>> FollowMsgID
        {
            get
            {
                // Built once per instance on first read. Keys are request IDs, and each value maps
                // the allowed response IDs to a flag. A request may allow several responses, as
                // 0x25 allows 0x23, 0x27 and 0x28, or only a different ID, as 0x22 allows 0x23.
                // Keys are plain ints, so adding a constant whose value is already a key, such as
                // RND_401_0x00000021 next to RST_401_0x00000021, makes Dictionary.Add throw on
                // first access.
                if (m_FollowMsgID == null)
                {
                    m_FollowMsgID = new Dictionary<int, Dictionary<int, bool>>();

                    m_FollowMsgID.Add(MessageID401.RST_401_0x00000018, new Dictionary<int, bool>() { { MessageID401.RST_401_0x00000011, true }, { MessageID401.RST_401_0x00000018, true } });
                    m_FollowMsgID.Add(MessageID401.RST_401_0x00000020, new Dictionary<int, bool>() { { MessageID401.RST_401_0x00000020, true } });
                    m_FollowMsgID.Add(MessageID401.RST_401_0x00000021, new Dictionary<int, bool>() { { MessageID401.RST_401_0x00000021, true } });
                    m_FollowMsgID.Add(MessageID401.RND_401_0x0000002D, new Dictionary<int, bool>() { { MessageID401.RST_401_0x00000021, true } });
                    m_FollowMsgID.Add(MessageID401.RND_401_0x00000022, new Dictionary<int, bool>() { { MessageID401.RST_401_0x00000023, false } });
                    m_FollowMsgID.Add(MessageID401.RST_401_0x00000023, new Dictionary<int, bool>() { { MessageID401.RST_401_0x00000023, false } });
                    m_FollowMsgID.Add(MessageID401.RND_401_0x00000024, new Dictionary<int, bool>() { { MessageID401.RST_401_0x00000023, false } });
                    m_FollowMsgID.Add(MessageID401.RND_401_0x00000025, new Dictionary<int, bool>() { { MessageID401.RST_401_0x00000023, true }, { MessageID401.RST_401_0x00000027, true }, { MessageID401.RST_401_0x00000028, true } });
                    m_FollowMsgID.Add(MessageID401.RND_401_0x00000026, new Dictionary<int, bool>() { { MessageID401.RST_401_0x00000023, false } });
                    m_FollowMsgID.Add(MessageID401.RST_401_0x00000027, new Dictionary<int, bool>() { { MessageID401.RST_401_0x00000027, false } });
                    m_FollowMsgID.Add(MessageID401.RST_401_0x00000028, new Dictionary<int, bool>() { { MessageID401.RST_401_0x00000028, false } });
                    m_FollowMsgID.Add(MessageID401.RST_401_0x00000029, new Dictionary<int, bool>() { { MessageID401.RST_401_0x00000029, true } });
                    m_FollowMsgID.Add(MessageID401.RND_401_0x0000002A, new Dictionary<int, bool>() { { MessageID401.RST_401_0x00000029, true } });
                    m_FollowMsgID.Add(MessageID401.RST_401_0x0000002B, new Dictionary<int, bool>() { { MessageID401.RST_401_0x0000002B, true } });
                    m_FollowMsgID.Add(MessageID401.RND_401_0x0000002C, new Dictionary<int, bool>() { { MessageID401.RST_401_0x0000002B, true } });
                    m_FollowMsgID.Add(MessageID401.RST_401_0x0000002E, new Dictionary<int, bool>() { { MessageID401.RST_401_0x0000002D, true }, { MessageID401.RST_401_0x0000002E, true } });
                    m_FollowMsgID.Add(MessageID401.RND_401_0x00000030, new Dictionary<int, bool>() { { MessageID401.RST_401_0x00000031, false }, { MessageID401.RST_401_0x00000032, false }, { MessageID401.RST_401_0x00000034, false } });
                    m_FollowMsgID.Add(MessageID401.RST_401_0x00000031, new Dictionary<int, bool>() { { MessageID401.RST_401_0x00000031, true }, { MessageID401.RST_401_0x00000032, true }, { MessageID401.RST_401_0x00000034, true } });
                    m_FollowMsgID.Add(MessageID401.RND_401_0x00000033, new Dictionary<int, bool>() { { MessageID401.RST_401_0x00000031, false }, { MessageID401.RST_401_0x00000032, false }, { MessageID401.RST_401_0x00000034, false } });
                    m_FollowMsgID.Add(MessageID401.RST_401_0x00000038, new Dictionary<int, bool>() { { MessageID401.RST_401_0x00000038, true } });
                    m_FollowMsgID.Add(MessageID401.RST_401_0x0000003A, new Dictionary<int, bool>() { { MessageID401.RST_401_0x0000003A, true } });
                    // Some entries pair a true flag for the request's own ID with a false flag for
                    // another ID, as here, where 0x40 pairs with 0x42.
                    m_FollowMsgID.Add(MessageID401.RST_401_0x00000040, new Dictionary<int, bool>() { { MessageID401.RST_401_0x00000040, true }, { MessageID401.RST_401_0x00000042, false } });
                    m_FollowMsgID.Add(MessageID401.RST_401_0x00000041, new Dictionary<int, bool>() { { MessageID401.RST_401_0x00000041, true } });
                    m_FollowMsgID.Add(MessageID401.RST_401_0x00000044, new Dictionary<int, bool>() { { MessageID401.RST_401_0x00000044, true }, { MessageID401.RST_401_0x00000046, false } });
                    m_FollowMsgID.Add(MessageID401.RST_401_0x00000045, new Dictionary<int, bool>() { { MessageID401.RST_401_0x00000045, true } });
                    m_FollowMsgID.Add(MessageID401.RST_401_0x00000047, new Dictionary<int, bool>() { { MessageID401.RST_401_0x00000047, true }, { MessageID401.RST_401_0x00000049, false } });
                    m_FollowMsgID.Add(MessageID401.RST_401_0x00000048, new Dictionary<int, bool>() { { MessageID401.RST_401_0x00000048, true } });
                    m_FollowMsgID.Add(MessageID401.RST_401_0x00000057, new Dictionary<int, bool>() { { MessageID401.RST_401_0x00000057, true }, { MessageID401.RST_401_0x00000059, true } });
                    m_FollowMsgID.Add(MessageID401.RST_401_0x00000058, new Dictionary<int, bool>() { { MessageID401.RST_401_0x00000058, true } });
                    m_FollowMsgID.Add(MessageID401.RST_401_0x0000005B, new Dictionary<int, bool>() { { MessageID401.RST_401_0x0000005B, true }, { MessageID401.RST_401_0x0000005D, true } });
                    m_FollowMsgID.Add(MessageID401.RST_401_0x0000005C, new Dictionary<int, bool>() { { MessageID401.RST_401_0x0000005C, true } });
                    m_FollowMsgID.Add(MessageID401.RST_401_0x0000004A, new Dictionary<int, bool>() { { MessageID401.RST_401_0x0000004A, true } });
                    m_FollowMsgID.Add(MessageID401.RST_401_0x0000004C, new Dictionary<int, bool>() { { MessageID401.RST_401_0x0000004C, true } });
                    m_FollowMsgID.Add(MessageID401.RST_401_0x0000004D, new Dictionary<int, bool>() { { MessageID401.RST_401_0x0000004D, true } });
                    m_FollowMsgID.Add(MessageID401.RST_401_0x0000004E, new Dictionary<int, bool>() { { MessageID401.RST_401_0x0000004E, false } });
                    m_FollowMsgID.Add(MessageID401.RST_401_0x0000004F, new Dictionary<int, bool>() { { MessageID401.RST_401_0x0000004F, true } });
                    m_FollowMsgID.Add(MessageID401.RST_401_0x00000051, new Dictionary<int, bool>() { { MessageID401.RST_401_0x00000051, true } });
                    m_FollowMsgID.Add(MessageID401.RST_401_0x00000052, new Dictionary<int, bool>() { { MessageID401.RST_401_0x00000052, true } });
                    m_FollowMsgID.Add(MessageID401.RST_401_0x00000053, new Dictionary<int, bool>() { { MessageID401.RST_401_0x00000053, true } });
                    m_FollowMsgID.Add(MessageID401.RST_401_0x00000054, new Dictionary<int, bool>() { { MessageID401.RST_401_0x00000054, true } });
                    m_FollowMsgID.Add(MessageID401.RST_401_0x00000055, new Dictionary<int, bool>() { { MessageID401.RST_401_0x00000055, true } });
                    m_FollowMsgID.Add(MessageID401.RST_401_0x0000005A, new Dictionary<int, bool>() { { MessageID401.RST_401_0x0000005A, true } });
                    m_FollowMsgID.Add(MessageID401.RST_401_0x0000005E, new Dictionary<int, bool>() { { MessageID401.RST_401_0x0000005E, true } });
                    m_FollowMsgID.Add(MessageID401.RST_401_0x00000074, new Dictionary<int, bool>() { { MessageID401.RST_401_0x00000074, true } });
                    m_FollowMsgID.Add(MessageID401.RST_401_0x00000078, new Dictionary<int, bool>() { { MessageID401.RST_401_0x00000078, true } });
                    m_FollowMsgID.Add(MessageID401.RST_401_0x00000079, new Dictionary<int, bool>() { { MessageID401.RST_401_0x00000079, true } });
                    m_FollowMsgID.Add(MessageID401.RST_401_0x0000007A, new Dictionary<int, bool>() { { MessageID401.RST_401_0x0000007A, true } });
                    m_FollowMsgID.Add(MessageID401.RST_401_0x00000076, new Dictionary<int, bool>() { { MessageID401.RST_401_0x00000076, true } });
                    // Entries can chain: 0x6A allows 0x0A, and 0x0A, keyed as a request on the
                    // next line, allows 0x06.
                    m_FollowMsgID.Add(MessageID401.RND_401_0x0000006A, new Dictionary<int, bool>() { { MessageID401.RST_401_0x0000000A, true } });
                    m_FollowMsgID.Add(MessageID401.RST_401_0x0000000A, new Dictionary<int, bool>() { { MessageID401.RST_401_0x00000006, true } });

                    // These IDs are registered with a null value rather than an empty map.
                    // ContainsKey is true for them, but a reader must check the value for null
                    // before enumerating it.
                    m_FollowMsgID.Add(MessageID401.RND_401_0x00000060, null);
                    m_FollowMsgID.Add(MessageID401.RND_401_0x00000061, null);
                    m_FollowMsgID.Add(MessageID401.RND_401_0x00000064, null);
                    m_FollowMsgID.Add(MessageID401.RND_401_0x00000065, null);
                    m_FollowMsgID.Add(MessageID401.RND_401_0x0000006E, null);
                }
                return m_FollowMsgID;
            }
        }
        #endregion


        /// <summary>
        /// Always true. BodyToBytes and ToBody in MessageBag401 test this, so they never skip work
        /// because of this head.
        /// </summary>
        public override bool IsSucceeded
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Writes FIXED_HEAD, CheckLength, DID and CTR in that order. CheckLength must already be
        /// set, and MessageBag401.ToBytes sets it just before calling this.
        /// </summary>
        public override byte[] ToBytes()
        {
            MemoryStream memStream = new MemoryStream();
            BaseParseUtility.WriteObject(memStream, MessageHead401.FIXED_HEAD);
            BaseParseUtility.WriteObject(memStream, this.CheckLength);
            BaseParseUtility.WriteObject(memStream, this.DID);
            BaseParseUtility.WriteObject(memStream, this.CTR);

            return memStream.ToArray();
        }


    }


}
