using System;
using System.Collections.Generic;
using System.Linq;
using Selnetix.Comm;
using System.IO;

namespace Selnetix.Communication.WrapMessage
{
    /// <summary>
    /// 消息包体, 业务实际执行的消息类型
    /// </summary>
    internal class WrapMessageBag : MessageBag<WrapMessageHead>
    {
        private static Dictionary<int, IWrapMessageBagParser> _messageBagParserMap = null;

        static WrapMessageBag()
        {
            _messageBagParserMap = new Dictionary<int, IWrapMessageBagParser>();
            var parsers = new IWrapMessageBagParser[] { new WrapMessagetBagParser(), new NormalWrapMessageBagParser() };
            parsers.ToList().ForEach(p =>
            {
                if (p.ParsingMsgIDs == null) return;
                p.ParsingMsgIDs.ToList().ForEach(q => _messageBagParserMap[q] = p);
            });
        }

        /// <summary>
        /// Construct a message bag object
        /// </summary>
        /// <param name="messageHead">Message Head Object</param>
        public WrapMessageBag(WrapMessageHead messageHead) : base(messageHead) 
        {
        }

        public WrapMessageBag(int messageID) : base(messageID)
        {
            this.MessageHead = new WrapMessageHead(this.MessageID);
        }

        /// <summary>
        /// Construct a message bag object
        /// </summary>
        /// <param name="messageType">Message Bag Type</param>
        public WrapMessageBag(MessageType messageType) : base((int)messageType) 
        {
        }

        /// <summary>
        /// Transfer message object to bytes(consited of messagehead and messagebody)
        /// </summary>
        /// <returns>Return byte array</returns>
        public override byte[] ToBytes()
        {
            if (MessageBodyStreams == null) MessageBodyStreams = new MemoryStream();
            if (Head != null && MessageData != null)
            {
                int messageID = Head.MsgID;
                if(_messageBagParserMap.ContainsKey(messageID))
                {
                    _messageBagParserMap[messageID].ToBytes(MessageBodyStreams, MessageData);
                }
            }
            return base.ToBytes();            
        }

       /// <summary>
        /// 将体缓存流按协议解析成体数据
        /// </summary>
        /// <param name="bodyByteArray">body字节数据</param>
        public override void ToBody(byte[] bodyByteArray)
        {
            if (Head != null)
            {
                int offset = 0;
                int messageID = Head.MsgID;
                if (_messageBagParserMap.ContainsKey(messageID))
                {
                    _messageBagParserMap[messageID].ToBody(MessageData, bodyByteArray, ref offset);
                }
            }
        }
    }
}
