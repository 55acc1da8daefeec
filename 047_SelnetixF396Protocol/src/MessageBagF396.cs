/*
 * Wraps an F396 message as a head plus a list of parameters and converts it to and from bytes.
 * When sending, ToBytes first serializes the body with the Request parser that the shared
 * MsgParserManagerF396 holds for Head.Cmd. It then stores that length in the head and joins head
 * and body. When receiving, ToBody reads a JSON result to learn the command and result code. It
 * then hands the raw body to the matching Response parser, which fills MessageData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnetix.Communication;
using Selnetix.Comm;
using System.IO;
using Selnetix.F396.Struct;

namespace Selnetix.F396.Protocol
{
    public class MessageBagF396 : MessageBag<MessageHeadF396>
    {
        /// <summary>
        /// 消息参数集合
        /// </summary>
        public List<object> MessageData { get; set; }

        public MessageBagF396()
        {
        }

        /// <summary>
        /// Only this constructor, and the ones that chain to it, create MessageData; a bag built
        /// with the parameterless constructor has a null list until a caller sets one.
        /// </summary>
        public MessageBagF396(MessageHeadF396 pwMessageHead)
            :base(pwMessageHead)
        {
            this.MessageData = new List<object>();
        }

        public MessageBagF396(int messageID, string cmd)
            :this(new MessageHeadF396(messageID,cmd))
        {

        }

        public override byte[] BodyToBytes()
        {
            MsgParserManagerF396 msgParserManagerF396 = MsgParserManagerF396.SingleInstance;

            IMsgAnalyzeV2 iMAMessageBagParser;

            System.IO.MemoryStream pwMemoryStream = new System.IO.MemoryStream();
            // With no Request parser for the command, the body is empty, so ToBytes sends a head
            // whose BodyLength is 0.
            if (Head.IsSucceeded && msgParserManagerF396.TryGetMsgParser(MsgType.Request, Head.Cmd, out iMAMessageBagParser))
            {
                iMAMessageBagParser.ToBytes(pwMemoryStream, MessageData);
            }
            return pwMemoryStream.ToArray();
        }

        /// <summary>
        /// 根据内容解析消息包
        /// </summary>
        /// <param name="bodyByteArray"></param>
        public override void ToBody(byte[] bodyByteArray)
        {
            if (Head.IsSucceeded)
            {
                MsgParserManagerF396 msgParserManagerF396 = MsgParserManagerF396.SingleInstance;

                IMsgAnalyzeV2 iMAMessageBagParser;

                int offset = 0;

                string byteStr = BaseParseUtility.ReadJson(bodyByteArray);
                ResultJsonF396 resultJson = JsonHelper.ToObject(byteStr, typeof(ResultJsonF396)) as ResultJsonF396;

                // Cmd and ResultCode come from the JSON and replace what the head held. The
                // Response parser is then looked up by this Cmd, and its MsgID overwrites the
                // head's, so an incoming reply is identified by its command text.
                Head.Cmd = resultJson.cmd;
                Head.ResultCode = (ResultCodeF396)resultJson.result_code;

                if (msgParserManagerF396.TryGetMsgParser(MsgType.Response, Head.Cmd, out iMAMessageBagParser))
                {
                    Head.SetMsgID(iMAMessageBagParser.MsgID);

                    offset = 0;
                    // The parser reads the whole body again from offset 0, apart from the JSON
                    // read above.
                    iMAMessageBagParser.ToBody(MessageData, bodyByteArray, ref offset);
                }
            }
        }

        public override byte[] ToBytes()
        {
            MemoryStream messageBagMemoryStream = null;

            //Body解析
            byte[] pwMessageBodyByteArray = this.BodyToBytes();
            // The body is built first because the head serializes BodyLength; setting it
            // afterwards would send a stale length.
            this.Head.BodyLength =  pwMessageBodyByteArray.Length;
            byte[] pwHeadByteArray = this.Head.ToBytes();
            byte[] pwMessageBagByteArray = new byte[pwHeadByteArray.Length + pwMessageBodyByteArray.Length];

            Array.Copy(pwHeadByteArray, pwMessageBagByteArray, pwHeadByteArray.Length);
            Array.Copy(pwMessageBodyByteArray, 0, pwMessageBagByteArray, pwHeadByteArray.Length, pwMessageBodyByteArray.Length);

            messageBagMemoryStream = new MemoryStream();
            BaseParseUtility.WriteObject(messageBagMemoryStream, pwMessageBagByteArray);
            return messageBagMemoryStream.ToArray();
        }
    }
}
