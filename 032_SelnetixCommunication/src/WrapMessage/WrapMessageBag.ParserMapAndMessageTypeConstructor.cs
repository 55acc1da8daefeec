/*
 * Builds, once for the type, the lookup from message ID to the body parser for that ID, and adds a
 * constructor that takes a MessageType value. IDs 1 and 0x00010001 map to WrapMessagetBagParser,
 * and IDs 2 and 0x00010002 map to NormalWrapMessageBagParser.
 */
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
    internal partial class WrapMessageBag : MessageBag<WrapMessageHead>
    {
        private static Dictionary<int, IWrapMessageBagParser> _messageBagParserMap = null;

        /// <summary>
        /// The static constructor runs once, before the type is first used, so every bag shares one
        /// map.
        /// </summary>
        static WrapMessageBag()
        {
            _messageBagParserMap = new Dictionary<int, IWrapMessageBagParser>();
            var parsers = new IWrapMessageBagParser[] { new WrapMessagetBagParser(), new NormalWrapMessageBagParser() };
            parsers.ToList().ForEach(p =>
            {
                // A parser whose ID list is null registers nothing.
                if (p.ParsingMsgIDs == null) return;
                // The indexer assigns instead of calling Add, so a later parser that lists the
                // same ID replaces the earlier one and no exception is thrown.
                p.ParsingMsgIDs.ToList().ForEach(q => _messageBagParserMap[q] = p);
            });
        }

        /// <summary>
        /// Construct a message bag object
        /// </summary>
        /// <param name="messageType">Message Bag Type</param>
        public WrapMessageBag(MessageType messageType) : this((int)messageType) 
        {
        }
    }
}
