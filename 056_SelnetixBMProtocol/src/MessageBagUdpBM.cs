/*
 * Builds and parses BM message bags for UDP. A bag pairs a MessageHeadBM with a list of body
 * objects, and MsgParserManagerBM supplies the parser for each message ID. That parser fills
 * MessageData from body bytes in ToBody, or writes MessageData back out in BodyToBytes. ToBytes
 * assembles the head, the body, an additive checksum and a 0x7E end byte, then escapes the frame
 * with EncryptTranslate. DecipheringTranslate reverses that escaping for received data.
 */
using Selnetix.Comm;
using Selnetix.Communication;
using Selnetix.Communication.Sockets;
using Selnetix.FC8800.Protocol;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Selnetix.BM.Protocol
{
    public class MessageBagUdpBM : UdpMessageBag<MessageHeadBM>
    {
        /// <summary>
        /// This constructor leaves MessageData null; only the head-based constructor creates the
        /// list.
        /// </summary>
        public MessageBagUdpBM()
        {
        }
        public MessageBagUdpBM(MessageHeadBM pwMessageHead)
            : base(pwMessageHead)
        {
            this.MessageData = new List<Object>();
        }
        public MessageBagUdpBM(int messageID, string sn = "", string password = "FFFFFFFF")
            : this(new MessageHeadBM(messageID, sn, password)) { }


        public List<Object> MessageData { set; get; }

        public override byte[] BodyToBytes()
        {
            MsgParserManagerBM parserManager = MsgParserManagerBM.SingleInstance;
            IMsgAnalyze msgParser;
            MemoryStream m_bodyStream = new MemoryStream();
            // If the head is not succeeded, or its ID has no registered parser, the body is empty.
            if (this.Head.IsSucceeded && parserManager.TryGetMsgParser(Head.MsgID, out msgParser))
            {
                msgParser.ToBytes(m_bodyStream, MessageData);
            }
            return m_bodyStream.ToArray();
        }

        public override void ToBody(byte[] bodyByteArray)
        {
            if (this.Head.IsSucceeded)
            {
                MsgParserManagerBM parserManager = MsgParserManagerBM.SingleInstance;
                IMsgAnalyze msgParser;
                if (parserManager.TryGetMsgParser(Head.MsgID, out msgParser))
                {
                    int position = 0;
                    // IDs 0x10EE, 0x10ED and 0x10EC all get the same ResultCode before their body
                    // is parsed. Other IDs keep the ResultCode the head already had.
                    switch (Head.MsgID)
                    {
                        case 0x10EE:
                            this.Head.ResultCode = ResultCodeFC8800.OffLineMsgDeal_MenjWaitToRegiste;
                            break;
                        case 0x10ED:
                            this.Head.ResultCode = ResultCodeFC8800.OffLineMsgDeal_MenjWaitToRegiste;
                            break;
                        case 0x10EC:
                            this.Head.ResultCode = ResultCodeFC8800.OffLineMsgDeal_MenjWaitToRegiste;
                            break;
                    }

                    // The parser appends into MessageData, starting at body offset 0.
                    msgParser.ToBody(this.MessageData, bodyByteArray, ref position);
                }
            }
        }

        /// <summary>
        /// 返回该消息转换之后的字节
        /// </summary>
        /// <returns>消息转换之后的字节</returns>
        public override byte[] ToBytes()
        {
            MemoryStream wMessageBytes = null;
            byte[] bodyBytes = this.BodyToBytes();
            this.Head.BodyLength = bodyBytes.Length;
            // Example: a 10-byte body gives CheckLength 41. The byte cast wraps once 32 + length -
            // 1 exceeds 255.
            this.Head.CheckLength = (byte)(32 + bodyBytes.Length - 1);
            
            byte[] messageHeadByteArray = this.Head.ToBytes();

            // The two extra bytes hold the checksum and the 0x7E end byte.
            byte[] sourceMessageByteArray = new byte[messageHeadByteArray.Length + bodyBytes.Length + 1 + 1];
            Array.Copy(messageHeadByteArray, sourceMessageByteArray, messageHeadByteArray.Length);
            Array.Copy(bodyBytes, 0, sourceMessageByteArray, messageHeadByteArray.Length, bodyBytes.Length);
            if (sourceMessageByteArray.Length > 0)
            {
                long checkCode = 0;
                
                // The sum covers every byte except the first one, the checksum slot and the end
                // byte. Example: with a 32-byte head and an empty body the frame is 34 bytes, and
                // indices 1 to 31 are added.
                byte[] sumBytes = new byte[sourceMessageByteArray.Length - 3];
                Array.Copy(sourceMessageByteArray, 1, sumBytes, 0, sourceMessageByteArray.Length - 3);//去掉起始字节
                for (int index = 0; index < sumBytes.Length; index++)
                {
                    checkCode = checkCode + sumBytes[index];
                }
                // Only the low 8 bits of the sum are kept; for example, a sum of 0x1A3 stores
                // 0xA3.
                sourceMessageByteArray[sourceMessageByteArray.Length - 2] = (byte)(checkCode % 256);
                sourceMessageByteArray[sourceMessageByteArray.Length - 1] = 0x7E;
                wMessageBytes = new MemoryStream();
                BaseParseUtility.WriteObject(wMessageBytes, sourceMessageByteArray);
                byte[] sourceBytes = wMessageBytes.ToArray();
                return MessageBagUdpBM.EncryptTranslate(sourceBytes);
            }
            else
            {
                return null;
            }
        }



        /// <summary>
        /// 根据校验标志对原始字节数组加密
        /// </summary>
        /// <param name="buf">原始字节数组</param>
        /// <returns>加密之后的字节数组</returns>
        public static byte[] EncryptTranslate(byte[] buf)
        {
            // The first and last bytes are copied unchanged. Inner 0x7E becomes 7F 01 and inner
            // 0x7F becomes 7F 02. Example: 7E 11 7E 7F 7E becomes 7E 11 7F 01 7F 02 7E.
            if (buf == null || (buf.Length == 0) || (buf.Length == 1))
            {
                return buf;
            }
            int len = 1;
            // Sized for the worst case, where every byte expands to two.
            byte[] array = new byte[buf.Length * 2 + 1];
            array[0] = buf[0];
            int indexMax = buf.Length - 2;
            int index = 1;
            //从第二个字节开始，到倒数第二个字节，根据情况转义
            for (; index <= indexMax; index++)
            {
                switch (buf[index])
                {
                    case 0x7E:
                        array[len] = 0x7F;
                        len++;
                        array[len] = 0x01;
                        len++;
                        continue;
                    case 0x7F:
                        array[len] = 0x7F;
                        len++;
                        array[len] = 0x02;
                        len++;
                        continue;

                }
                array[len] = buf[index];
                len++;
            }
            //最后一个字节不转义，直接添加到末尾
            array[len] = buf[index];
            byte[] result = new byte[len + 1];
            Array.Copy(array, result, len + 1);
            return result;
        }

        public static byte[] DecipheringTranslate(byte[] buf)
    {
        // Reverses EncryptTranslate: 7F 01 becomes 0x7E and 7F 02 becomes 0x7F, while 0x7F
        // followed by any other byte is kept as is. The first and last bytes are not touched.
        // Example: 7E 11 7F 01 7F 02 7E gives 7E 11 7E 7F 7E.
        if (buf == null || buf.Length == 0 || buf.Length == 1) // 若消息体为Null返回消息体自身
            return buf;

        int index = 1;
        byte[] temp = new byte[buf.Length * 2 + 1];

        temp[0] = buf[0];

        int indexMax = buf.Length - 2;
        int i = 1;
//从第二个字节开始，到倒数第二个字节，根据情况转义
        for (; i <= indexMax; ++i)
        {
            byte b = buf[i];
            if (b == 0x7F)
            {
                if (buf[i + 1] == 0x01)
                {
                    temp[index] = 0x7E;
                    ++index;
                    ++i;
                }
                else if (buf[i + 1] == 0x02)
                {
                    temp[index] = 0x7F;
                    ++index;
                    ++i;
                }
                else
                {
                    temp[index] = buf[i];
                    ++index;
                }
            }
            else
            {
                temp[index] = buf[i];
                ++index;
            }
        }
        //最后一个字节不转义，直接添加到末尾
        temp[index] = buf[i];
        ++index;

        byte[] result = new byte[index];
        Array.Copy(temp, result, index);
        return result;
    }
    }
}
