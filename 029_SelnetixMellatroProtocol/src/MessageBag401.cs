/*
 * Message bag for the 401 protocol. MessageData holds the decoded field values, and the parser
 * registered for the head's MsgID turns them into body bytes or reads them back. ToBytes frames an
 * outgoing message as head, then body, then two check bytes, XOR first and SUM second.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using System.IO;
using Selnetix.Communication;

namespace Selnetix.Mellatro.Protocol
{
    public class MessageBag401 : MessageBag<MessageHead401>
    {
        /// <summary>
        /// Leaves MessageData null; only the head-based constructors create the list.
        /// </summary>
        public MessageBag401()
        {
        }

        public MessageBag401(MessageHead401 pwMessageHead)
            : base(pwMessageHead)
        {
            this.MessageData = new List<object>();

        }

        public MessageBag401(int messageID, byte did = 0x20)
            : this(new MessageHead401(messageID, did))
        {
        }

        public List<Object> MessageData
        {
            get;
            set;
        }



        /// <summary>
        /// Uses the Request parser. With none registered for MsgID the body is empty, and ToBytes
        /// then sends only a head and the check bytes.
        /// </summary>
        public override byte[] BodyToBytes()
        {
            //序列化消息体字段
            MsgParserManager401 manager = MsgParserManager401.SingleInstance;
            IMsgAnalyze iParser;
            MemoryStream stream = new MemoryStream();
            if (this.Head.IsSucceeded && manager.TryGetMsgParser(MsgType.Request, this.Head.MsgID, out iParser))
            {
                iParser.ToBytes(stream, this.MessageData);
            }
            return stream.ToArray();
        }

        public override void ToBody(byte[] bodyByteArray)
        {
            if (this.Head.IsSucceeded)
            {
                //校验码是附属在消息体后面的，具体的checkcode校验程序单独实现

                //反序列化消息体字段
                MsgParserManager401 manager = MsgParserManager401.SingleInstance;
                IMsgAnalyze iParser;

                // Uses the Response parser and appends to the existing MessageData, reading from
                // offset 0. With none registered, MessageData stays as it was.
                if (manager.TryGetMsgParser(MsgType.Response, this.Head.MsgID, out iParser))
                {
                    int startIndex = 0;
                    iParser.ToBody(this.MessageData, bodyByteArray, ref startIndex);
                }
            }
        }



        public override byte[] ToBytes()
        {
            MemoryStream msgStream = null;
            byte[] arrBody = this.BodyToBytes();

            // Set before Head.ToBytes so that the header carries it. It is the head length 4 plus
            // the body length, so a 2-byte body gives 6; the byte cast wraps any total above 255.
            this.Head.CheckLength = (byte)(MessageHead401.MSG_HEAD_LENGTH + arrBody.Length);
            //发送消息的头信息
            byte[] headByteArray = this.Head.ToBytes();

            //发送消息的头信息及属性值 加上 发送消息的校验码
            byte[] totalArray = new byte[headByteArray.Length + arrBody.Length + 2];
            Array.Copy(headByteArray, totalArray, headByteArray.Length);
            Array.Copy(arrBody, 0, totalArray, headByteArray.Length, arrBody.Length);

            //对发送的消息包进行计算并赋值校验码
            if (totalArray.Length > 0)
            {
                //组、校验XOR
                byte[] arrNotCheck = new byte[totalArray.Length - 1];
                Array.Copy(totalArray, arrNotCheck, totalArray.Length - 1);
                // The XOR covers every byte but the last, including its own slot, which is still
                // zero at this point. The SUM then covers the whole array while its own last slot
                // is still zero.
                totalArray[totalArray.Length - 2] = CheckCodeHelper.XOR(arrNotCheck);
                totalArray[totalArray.Length - 1] = CheckCodeHelper.SUM(totalArray);

                //组、校验SUM
                msgStream = new MemoryStream();
                BaseParseUtility.WriteObject(msgStream, totalArray);

                return msgStream.ToArray();
            }
            else
            {
                return null;
            }
        }
    }

}
