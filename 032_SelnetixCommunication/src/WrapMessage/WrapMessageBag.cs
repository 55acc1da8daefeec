/*
 * Serialises a bag whose body is a list of objects. It hands body encoding and decoding to the
 * IWrapMessageBagParser registered for the head's message ID. BodyToBytes builds a full frame of
 * head, body and a trailing check code, patching the body length into the head bytes. FromBytes
 * reads back the head and body, returning null when the data is too short, inconsistent, or fails
 * to parse.
 */
namespace Selnetix.Communication.WrapMessage
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    using Selnetix.Comm;

    using Selnetix.Communication.CheckCodeAlgorithm;

    internal partial class WrapMessageBag : MessageBag<WrapMessageHead>
    {
        public WrapMessageBag(WrapMessageHead pwMessageHead)
            : base(pwMessageHead)
        {
            MessageData = new List<Object>();
        }

        public WrapMessageBag(int messageID)
            : this(new WrapMessageHead(messageID))
        {
        }

        public List<Object> MessageData { get; set; }

        /// <summary>
        /// When IsSucceeded is false, the body is empty. When it is true, an ID with no registered
        /// parser throws ArgumentException.
        /// </summary>
        public override byte[] ToBytes()
        {
            var wrapMessageBagParserManager = WrapMessageBagParserManager.SingleInstance;
            IWrapMessageBagParser wrapMessageBagParser;
            var memoryStream = new MemoryStream();
            if (IsSucceeded)
            {
                if (wrapMessageBagParserManager.TryGetMsgParser(Head.MsgID, out wrapMessageBagParser))
                {
                    wrapMessageBagParser.ToBytes(memoryStream, MessageData);
                }
                else
                {
                    throw new ArgumentException(string.Format("没找到指定的消息解析器(0x{0:X})", Head.MsgID));
                }
            }

            return memoryStream.ToArray();
        }

        public override void ToBody(Byte[] bodyByteArray)
        {
            // Decodes into MessageData only when IsSucceeded is true. parsedLength starts at 0, so
            // the parser reads from the start of bodyByteArray.
            if (IsSucceeded)
            {
                var wrapMessageBagParserManager = WrapMessageBagParserManager.SingleInstance;
                IWrapMessageBagParser wrapMessageBagParser;
                if (wrapMessageBagParserManager.TryGetMsgParser(Head.MsgID, out wrapMessageBagParser))
                {
                    var parsedLength = 0;
                    wrapMessageBagParser.ToBody(MessageData, bodyByteArray, ref parsedLength);
                }
                else
                {
                    throw new ArgumentException(string.Format("没找到指定的消息解析器(0x{0:X})", Head.MsgID));
                }
            }
        }

        public override byte[] BodyToBytes()
        {
            var dataByteArray = ToBytes();
            var memoryStream = new MemoryStream();
            BaseParseUtility.WriteObject(memoryStream, Head.ToBytes());
            BaseParseUtility.WriteObject(memoryStream, dataByteArray);
            // The length field is patched after Head.ToBytes has been written, so an empty body
            // leaves whatever length the head already carried.
            if (dataByteArray.Length > 0)
            {
                memoryStream.Seek(Head.BodyLengthOffSet, SeekOrigin.Begin);
                BaseParseUtility.WriteObject(memoryStream, dataByteArray.Length);
                memoryStream.Seek(0, SeekOrigin.End);
            }
            // The check code covers every byte written so far, head and body together, and is
            // appended last.
            uint checkCode = CheckCodeAlgorithmHelper.Sum(new[] { memoryStream.ToArray() });
            BaseParseUtility.WriteObject(memoryStream, checkCode);
            return memoryStream.ToArray();
        }

        public static WrapMessageBag FromBytes(byte[] lcisMsgBagData)
        {
            WrapMessageBag lcisMessageBag = null;
            try
            {
                // Input shorter than 20 bytes is rejected. The first 16 bytes are parsed as the
                // head.
                if ((lcisMsgBagData != null) && (lcisMsgBagData.Length >= 20))
                {
                    var parsedLength = 0;
                    byte[] bytes = new byte[16];
                    Buffer.BlockCopy(lcisMsgBagData, parsedLength, bytes, 0, bytes.Length);
                    parsedLength += bytes.Length;
                    WrapMessageHead head = WrapMessageHead.ParseHead(bytes);
                    // Example: 30 bytes with BodyLength 10 passes, since 10 ≤ 30 − 16 = 14, and
                    // bytes 16 to 25 become the body. Any bytes after the body, such as the check
                    // code BodyToBytes appends, are not read here.
                    if (head != null && head.BodyLength >= 0 && head.BodyLength <= lcisMsgBagData.Length - parsedLength)
                    {
                        byte[] dataBytes = new byte[head.BodyLength];
                        Buffer.BlockCopy(lcisMsgBagData, parsedLength, dataBytes, 0, dataBytes.Length);
                        parsedLength += dataBytes.Length;
                        lcisMessageBag = new WrapMessageBag(head);
                        lcisMessageBag.ToBody(dataBytes);
                    }
                }
            }
            catch (Exception ex)
            {
                // Parser errors, including the ArgumentException for an unknown ID, are logged and
                // produce null.
                Log.WriteLog(String.Format("从字节数组中转换出消息失败, 原因: {0}", ex.Message), LogLevel.Error);
            }
            return lcisMessageBag;
        }
    }
}
