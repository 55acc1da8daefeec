/*
 * Builds and parses FC8864 frames: the IMsgAnalyze registered for the head's MsgID produces or
 * consumes the body, and ToBytes frames it as head, body, checksum and a 0x7E trailer before
 * byte-stuffing the result. The checksum is computed on the unescaped frame, so escaping must come
 * last, and received data must pass through DecipheringTranslate before it is split into head and
 * body. MessageData is the list of objects that the analyzer reads from and fills.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.Communication;

namespace Selnetix.FC8864.Protocol
{
    /// <summary>
    /// FC8864消息包: 消息头(32字节)、消息体、和校验(1字节)、帧尾0x7E, 发送前转译.
    /// 消息体由命令集中与消息编号对应的IMsgAnalyze读写.
    /// </summary>
    public class MessageBagFC8864 : MessageBag<MessageHeadFC8864>
    {
        public MessageBagFC8864()
        {
        }

        /// <summary>
        /// 初始化消息包
        /// </summary>
        /// <param name="messageHead">消息头</param>
        public MessageBagFC8864(MessageHeadFC8864 messageHead)
            : base(messageHead)
        {
            // Only the constructors that take a head create MessageData; a bag made with the
            // parameterless constructor has null MessageData until it is set.
            MessageData = new List<object>();
        }

        /// <summary>
        /// 通过消息编号、SN、密码构建消息包的新实例
        /// </summary>
        /// <param name="messageID">消息编号</param>
        /// <param name="sn">控制器SN</param>
        /// <param name="password">控制器通讯密码</param>
        public MessageBagFC8864(int messageID, string sn = "", string password = MessageHeadFC8864.DefaultPasswod)
            : this(new MessageHeadFC8864(messageID, sn, password))
        {
        }

        /// <summary>
        /// 消息数据列表
        /// </summary>
        public List<object> MessageData { get; set; }

        /// <summary>
        /// 消息体转化为字节数组; 没有对应解析器时消息体为空
        /// </summary>
        public override byte[] BodyToBytes()
        {
            IMsgAnalyze msgAnalyze;
            MemoryStream memoryStream = new MemoryStream();
            // Without a succeeded head, or with no analyzer registered for MsgID, the body stays
            // empty and ToBytes sends a frame with a head only.
            if (Head.IsSucceeded && MsgParserManagerFC8864.SingleInstance.TryGetMsgParser(Head.MsgID, out msgAnalyze))
            {
                msgAnalyze.ToBytes(memoryStream, MessageData);
            }
            return memoryStream.ToArray();
        }

        /// <summary>
        /// 消息体字节数组转化为消息数据
        /// </summary>
        /// <param name="bodyByteArray">消息体字节数组(不含和校验与帧尾)</param>
        public override void ToBody(byte[] bodyByteArray)
        {
            IMsgAnalyze msgAnalyze;
            if (Head.IsSucceeded && MsgParserManagerFC8864.SingleInstance.TryGetMsgParser(Head.MsgID, out msgAnalyze))
            {
                int offSet = 0;
                // The analyzer parses from offset 0 into MessageData; nothing is parsed when the
                // head failed or no analyzer is registered.
                msgAnalyze.ToBody(MessageData, bodyByteArray, ref offSet);
            }
        }

        /// <summary>
        /// 控制器消息包转化为字节数组: 消息头、消息体、和校验、帧尾0x7E, 再转译
        /// </summary>
        public override byte[] ToBytes()
        {
            byte[] bodyByteArray = BodyToBytes();
            // BodyLength must be set before Head.ToBytes so that the serialized head carries it.
            Head.BodyLength = bodyByteArray.Length;
            // This is head length plus body length minus one, cast to a byte: a 32-byte head and a
            // 10-byte body give 41, and the cast wraps once the sum passes 255.
            Head.CheckLength = (byte)(MessageHeadFC8864.MSG_HEAD_LENGTH + bodyByteArray.Length - 1);

            byte[] headByteArray = Head.ToBytes();
            // The buffer has room for the head, the body, one checksum byte and one trailer byte.
            byte[] objBuffer = new byte[headByteArray.Length + bodyByteArray.Length + 1 + 1];
            Array.Copy(headByteArray, objBuffer, headByteArray.Length);
            Array.Copy(bodyByteArray, 0, objBuffer, headByteArray.Length, bodyByteArray.Length);

            //帧尾
            objBuffer[objBuffer.Length - 1] = MessageHeadFC8864.FIXED_HEAD;

            // 和校验: 帧头之后到消息体末尾各字节之和的低8位, 在转译之前计算
            Int64 sum = 0;
            // Index 0 is the frame head byte and the last two slots are the checksum and the
            // trailer, so the sum covers the head after its first byte plus the body; for example,
            // summed bytes 0x80 and 0x90 give 0x110, stored as 0x10.
            for (int i = 1; i < objBuffer.Length - 2; i++)
            {
                sum += objBuffer[i];
            }
            objBuffer[objBuffer.Length - 2] = (byte)(sum % 256);

            // Escaping follows the checksum, so the receiver must unescape before it verifies the
            // checksum; escaping can make the frame longer.
            return EncryptTranslate(objBuffer);
        }

        /// <summary>
        /// 发送数据组帧转译, 帧头与帧尾0x7E不转译:
        /// 0x7F——〉0x7F,0x02
        /// 0x7E——〉0x7F,0x01
        /// </summary>
        public static byte[] EncryptTranslate(byte[] buf)
        {
            // Null or one-byte input is returned as the same array.
            if (buf == null || buf.Length < 2)
            {
                return buf;
            }

            // The capacity covers the worst case, in which every byte is escaped.
            MemoryStream stream = new MemoryStream(buf.Length * 2);
            stream.WriteByte(buf[0]);
            // The first and last bytes are copied unchanged, so only the inner bytes 0x7E and 0x7F
            // become two-byte pairs: inner 7E 41 7F becomes 7F 01 41 7F 02.
            for (int index = 1; index < buf.Length - 1; index++)
            {
                switch (buf[index])
                {
                    case 0x7e:
                        stream.WriteByte(0x7f);
                        stream.WriteByte(0x01);
                        break;
                    case 0x7f:
                        stream.WriteByte(0x7f);
                        stream.WriteByte(0x02);
                        break;
                    default:
                        stream.WriteByte(buf[index]);
                        break;
                }
            }
            stream.WriteByte(buf[buf.Length - 1]);
            return stream.ToArray();
        }

        /// <summary>
        /// 接收数据解帧转译, 帧头与帧尾0x7E不转译:
        /// 0x7F,0x02 ——〉0x7F
        /// 0x7F,0x01 ——〉0x7E
        /// 0x7F后跟其他字节时原样保留.
        /// </summary>
        public static byte[] DecipheringTranslate(byte[] buf)
        {
            if (buf == null || buf.Length < 2)
            {
                return buf;
            }

            MemoryStream stream = new MemoryStream(buf.Length);
            stream.WriteByte(buf[0]);
            int index = 1;
            for (; index < buf.Length - 1; index++)
            {
                // buf[index + 1] stays in range because the loop stops before the last byte; a
                // 0x7F just before the 0x7E trailer matches neither pair and is copied as it is.
                if (buf[index] == 0x7f && buf[index + 1] == 0x01)
                {
                    stream.WriteByte(0x7e);
                    // This skips the second byte of the pair, so together with the loop increment
                    // the scan moves two bytes.
                    index++;
                }
                else if (buf[index] == 0x7f && buf[index + 1] == 0x02)
                {
                    stream.WriteByte(0x7f);
                    index++;
                }
                else
                {
                    stream.WriteByte(buf[index]);
                }
            }
            // 末字节是帧尾; 被前面的0x7F作为转译对读掉时不再写
            if (index == buf.Length - 1)
            {
                stream.WriteByte(buf[index]);
            }
            return stream.ToArray();
        }
    }
}
