/*
 * Wraps an S7 message as a header plus a list of body values, and converts it to and from bytes.
 * The body is encoded or decoded by a parser that MsgParserManagerS7 looks up by message ID.
 * Outgoing bodies use the Request parser and incoming bodies use the Response parser. ToBytes
 * encodes the body first so its length can go into the header. It then lays out header, body and
 * two trailing check bytes.
 */
using Selnetix.Communication;
using Selnetix.Comm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;


namespace Selnetix.S7.Protocol
{
    /// <summary>
    /// 消息包
    /// </summary>
    public class MessageBag_S7 : MessageBag<MessageHead_S7>
    {
        /// <summary>
        /// Leaves MessageData unset; the constructors that take a header or a message ID create an
        /// empty list.
        /// </summary>
        public MessageBag_S7()
            :base()
        {
            
        }

        public MessageBag_S7(MessageHead_S7 pwMessageHead)
            : base(pwMessageHead)
        {
            MessageData = new List<object>();

        }

        /// <summary>
        /// 前端调用 发送消息包使用改户调用
        /// </summary>
        /// <param name="messageID"></param>
        public MessageBag_S7(int messageID, byte did = 0x20, string pwd = "123456")
            : this(new MessageHead_S7(messageID, did, pwd))
        {


        }

        /// <summary>
        /// Uses 0x20 for did together with the given password.
        /// </summary>
        public MessageBag_S7(int messageID, string pwd)
            : this(messageID, 0x20, pwd)
        {

        }

        /// <summary>
        /// 消息内容
        /// </summary>
        public List<object> MessageData { get; set; }

        /// <summary>
        /// Returns an empty array when the header is not marked succeeded or no Request parser is
        /// registered for its MsgID. Otherwise the parser writes MessageData into the stream.
        /// </summary>
        public override Byte[] BodyToBytes()
        {
            var msgParserManager = MsgParserManagerS7.SingleInstance;
            IMsgAnalyze messageBagParser;
            MemoryStream pMemoryStream = new MemoryStream();
            if (base.Head.IsSucceeded && msgParserManager.TryGetMsgParser(MsgType.Request,base.Head.MsgID, out messageBagParser))
            {
                messageBagParser.ToBytes(pMemoryStream, MessageData);
            }
            return pMemoryStream.ToArray();
        }

        /// <summary>
        /// Fills MessageData using the Response parser for the header's MsgID, reading from index
        /// 0. Without a succeeded header or a registered parser, MessageData is left as it was.
        /// </summary>
        public override void ToBody(Byte[] bodyByteArray)
        {
            if (base.Head.IsSucceeded)
            {
                var msgParserManager = MsgParserManagerS7.SingleInstance;
                IMsgAnalyze messageBagParser;
                if (msgParserManager.TryGetMsgParser(MsgType.Response, base.Head.MsgID, out messageBagParser))
                {
                    int iStartIndex = 0;
                    messageBagParser.ToBody(MessageData, bodyByteArray, ref iStartIndex);
                }
            }
        }

        /// <summary>
        /// 转化成字节数组
        /// </summary>
        /// <returns></returns>
        public override byte[] ToBytes()
        {
            MemoryStream pSessionStream = null;

            var bodyBytes = BodyToBytes();
            // The (Byte) cast wraps. A 4-byte body gives 6 + 4 + 2 = 12, but a 250-byte body gives
            // 258, which is stored as 2.
            Head.CheckLength = (Byte)(6 + bodyBytes.Length + 2);//设置head的长度
            var headBytes = Head.ToBytes();

            var bagBytes = new byte[headBytes.Length + bodyBytes.Length + 2];
            Array.Copy(headBytes, bagBytes, headBytes.Length);//拷贝消息头
            Array.Copy(bodyBytes, 0, bagBytes, headBytes.Length, bodyBytes.Length);//拷贝消息体

            //获取校验码

            if (bagBytes.Length > 0)
            {
                //需要校验的是消息头和消息体 两个字节后面的校验码其实是不需要的
                byte[] checkCodes = new byte[bagBytes.Length - 1];
                // checkCodes takes every byte but the last, so it includes the still-zero XOR
                // slot, which leaves the XOR of header and body unchanged.
                Array.Copy(bagBytes, checkCodes, bagBytes.Length - 1);

                //计算对应的校验码
                bagBytes[bagBytes.Length - 2] = Comm.Helper.CheckCodeHelper.XOR(checkCodes);
                // The SUM runs over the whole frame while its own last byte is still zero, so it
                // covers header, body and the XOR byte just written. TcpClient_S7.MessageChecker
                // rebuilds and sums the same bytes.
                bagBytes[bagBytes.Length - 1] = Comm.Helper.CheckCodeHelper.SUM(bagBytes);

                pSessionStream = new MemoryStream();
                BaseParseUtility.WriteObject(pSessionStream, bagBytes);

                return pSessionStream.ToArray();
            }

            return null;
        }
    }
}
