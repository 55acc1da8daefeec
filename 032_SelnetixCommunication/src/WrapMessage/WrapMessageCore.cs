/*
 * Defines the fixed 16-byte head of the wrap protocol and the contract that body parsers
 * implement. WrapMessageHead.ToBytes writes four Int32 fields, in this order: marker, version,
 * message ID and body length. ParseHead reads them back in the same order. ParseHead logs an error
 * and returns null when the input is null, is not 16 bytes long, has the wrong marker or has a
 * body length out of range. Each IWrapMessageBagParser names the message IDs whose bodies it
 * handles.
 */
using System;
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;

namespace Selnetix.Communication.WrapMessage
{
    /// <summary>
    /// Message Head
    /// </summary>
    internal class WrapMessageHead : MessageBagHead
    {
        /// <summary>
        /// The first four bytes of every head must hold this marker, and ParseHead rejects a head
        /// whose first Int32 differs.
        /// </summary>
        public const int FIX_HEAD = 0x0EFF0EFF;
        /// <summary>
        /// 16 bytes is four Int32 fields of 4 bytes each.
        /// </summary>
        public const int MSG_HEAD_LENGTH = 16;
        /// <summary>
        /// This is the size of the check code that follows the body, the same 4 that
        /// BodyLengthParser in WrapMessageHandler adds to the body length.
        /// </summary>
        public const int CHECK_CODE_LENGTH = 4;

        public const int VERSION = 1;

        /// <summary>
        /// 消息头中包体长度的位置
        /// </summary>
        public override int BodyLengthOffSet
        {
            // The body length is the fourth Int32, after the marker, version and ID, so it starts
            // at byte 12 (bytes 12 to 15).
            get { return 12; }
        }

        public override bool IsSucceeded
        {
            get
            {
                // The head has no status field, so it always reports success.
                return true;
            }
        }

        public WrapMessageHead(int messageID) : base(messageID) { }

        /// <summary>
        /// Transfer message object to bytes
        /// </summary>
        /// <returns>Return byte array</returns>
        public override byte[] ToBytes()
        {
            // The field order here must match the read order in ParseHead, or a head written by
            // one side will not parse on the other.
            MemoryStream stream = new MemoryStream();
            BaseParseUtility.WriteObject(stream, FIX_HEAD);
            BaseParseUtility.WriteObject(stream, VERSION);
            BaseParseUtility.WriteObject(stream, MsgID);
            BaseParseUtility.WriteObject(stream, BodyLength);
            return stream.ToArray();
        }

        /// <summary>
        /// 解析包头
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static WrapMessageHead ParseHead(byte[] bytes)
        {
            WrapMessageHead messageHead = null;
            if (bytes != null)
            {
                if (bytes.Length == MSG_HEAD_LENGTH)
                {
                    var offSet = 0;
                    int fixHead = BaseParseUtility.ReadInt32(bytes, ref offSet);
                    if (fixHead == FIX_HEAD)
                    {
                        var version = BaseParseUtility.ReadInt32(bytes, ref offSet);
                        var msgID = BaseParseUtility.ReadInt32(bytes, ref offSet);
                        var bodyLength = BaseParseUtility.ReadInt32(bytes, ref offSet);
                        // The upper bound keeps BodyLength + 4 within Int32 when the handler adds
                        // the check code. The allowed range is 0 to 2147483643, and a value of
                        // int.MaxValue would overflow once the 4 is added.
                        if (bodyLength >= 0 && bodyLength <= int.MaxValue - CHECK_CODE_LENGTH)
                        {
                            // The version that was read is stored but not compared with VERSION.
                            messageHead = new WrapMessageHead(msgID)
                            {
                                Version = version,
                                BodyLength = bodyLength
                            };
                        }
                        else
                        {
                            Log.WriteLog(string.Format("消息头中的包体长度不正确, 包体长度: {0}", bodyLength), LogLevel.Error);
                        }
                    }
                    else
                    {
                        Log.WriteLog(string.Format("消息协议头(类型: {1})不正确, 收到的协议头: {0:X}", fixHead, typeof(WrapMessageHead)), LogLevel.Error);
                    }
                }
                else
                {
                    Log.WriteLog(string.Format("消息头组包里数据字节长度不等于消息头固有长度, 数据长度: {0}; 消息头固有长度: {1}", 
                        bytes.Length, MSG_HEAD_LENGTH), LogLevel.Error);
                }
            }
            else
            {
                Log.WriteLog("消息头组包里数据字节为空", LogLevel.Error);
            }
            // The result is null on every failure path, so callers must check for null.
            return messageHead;
        }
    }

    /// <summary>
    /// 每一个消息体分析对象需继承此接口
    /// </summary>
    public interface IWrapMessageBagParser
    {
        /// <summary>
        /// These are the IDs this parser handles. WrapMessageBag's static map sends each listed ID
        /// to this parser, and a null list registers none.
        /// </summary>
        int[] ParsingMsgIDs { get; }

        /// <summary>
        /// 将消息体对象分析成字节流
        /// </summary>
        /// <param name="stream">字节流对象</param>
        /// <param name="pwMessageBagData">传送的消息体数据</param>
        void ToBytes(Stream stream, List<object> pwMessageBagData);

        /// <summary>
        /// 将消息体字节流分析成消息体对象
        /// </summary>
        /// <param name="pwMessageBagData">解析出的消息体数据</param>
        /// <param name="bodyByteArray">承载数据的字节流, 已经包括校验码</param>
        /// <param name="offSet">指示当前校验的偏移地址, 返回时的偏移量</param>
        void ToBody(List<object> pwMessageBagData, byte[] bodyByteArray, ref int offSet);
    }
}
