/*
 * Wraps a U20C message head and a list of body values, and converts them to wire bytes and back.
 * Body encoding and decoding go to the parser registered in MsgParserManagerU20C for the head's
 * message ID: Request parsers when sending, Response parsers when receiving. ToBytes builds the
 * body first so the head's length byte can be set from it, then writes the head, then adds two
 * check bytes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.Communication;

namespace Selnetix.U20C.Protocol
{
    public class MessageBagU20C : MessageBag<MessageHeadU20C>
    {
        public MessageBagU20C()
        {
        }

        /// <summary>
        /// Only this constructor, and the ID constructor that chains to it, creates the empty
        /// MessageData list. The parameterless constructor leaves MessageData null, and that null
        /// is what the parsers would receive.
        /// </summary>
        public MessageBagU20C(MessageHeadU20C pwMessageHead)
            : base(pwMessageHead)
        {
            this.MessageData = new List<object>();
        }

        public MessageBagU20C(int messageID)
            : this(new MessageHeadU20C(messageID))
        {

        }
        /// <summary>
        /// 消息主题数据
        /// </summary>
        public List<object> MessageData { get; set; }

        public override byte[] BodyToBytes()
        {
            var parseManager = MsgParserManagerU20C.SingleInstance;
            Selnetix.Comm.IMsgAnalyze msgParser;
            MemoryStream bodyStream = new MemoryStream();
            // Outgoing bodies use Request parsers. A failed head or an unknown ID gives an
            // empty body.
            if (this.Head.IsSucceeded &&
                parseManager.TryGetMsgParser(Comm.MsgType.Request, this.Head.MsgID, out msgParser))
            {

                msgParser.ToBytes(bodyStream, this.MessageData);
            }
            return bodyStream.ToArray();
        }

        public override void ToBody(byte[] bodyByteArray)
        {
            // Incoming bodies use Response parsers, reading from position 0 and appending to
            // MessageData.
            if (this.Head.IsSucceeded)
            {
                var parseManager = MsgParserManagerU20C.SingleInstance;
                Selnetix.Comm.IMsgAnalyze msgParser;
                if (parseManager.TryGetMsgParser(Comm.MsgType.Response, this.Head.MsgID, out msgParser))
                {
                    int pos = 0;
                    msgParser.ToBody(this.MessageData, bodyByteArray, ref pos);
                }
            }
        }

        public override byte[] ToBytes()
        {
            MemoryStream desMemoryStream = null;
            //消息内容
            byte[] bodyBytes = this.BodyToBytes();
            //获得长度
            this.Head.CheckLength = (byte)((5 + bodyBytes.Length - 1));
            //消息头
            byte[] headInBytes = this.Head.ToBytes();
            //总消息
            byte[] bytesArrayLineSum = new byte[headInBytes.Length + bodyBytes.Length + 2];
            Array.Copy(headInBytes, bytesArrayLineSum, headInBytes.Length);
            Array.Copy(bodyBytes, 0, bytesArrayLineSum, headInBytes.Length, bodyBytes.Length);

            if (bytesArrayLineSum.Length > 0)
            {
                // The XOR is taken over every byte except the last, and the XOR slot is still zero
                // at that point. The sum is then taken over the whole array while its own last
                // slot is still zero. MessageChecker on the receiving side rebuilds the sum input
                // as the message bytes followed by the XOR byte.
                byte[] bytesXorSum = new byte[bytesArrayLineSum.Length - 1];
                //从准备XOR的字节在的字节组成XorSum
                Array.Copy(bytesArrayLineSum, bytesXorSum, bytesArrayLineSum.Length - 1);
                //赋值给待发送的数组
                bytesArrayLineSum[bytesArrayLineSum.Length - 2] = CheckCodeHelper.XOR(bytesXorSum);
                bytesArrayLineSum[bytesArrayLineSum.Length - 1] = CheckCodeHelper.SUM(bytesArrayLineSum);

                desMemoryStream = new MemoryStream();
                Selnetix.Comm.BaseParseUtility.WriteObject(desMemoryStream, bytesArrayLineSum);
                return desMemoryStream.ToArray();
            }

            return null;
        }
    }
}
