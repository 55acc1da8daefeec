/*
 * Builds and parses the framed cloud message: a 28-byte header from CloudMessageHead, a body
 * produced or consumed by the parser that CloudMsgAnalyzeManager holds for the message ID, and a
 * trailing 4-byte checksum. ToBytes serializes the body first through BodyToBytes, then the
 * header. It then patches the body length into the header at BodyLengthOffSet and appends a
 * checksum over everything written. ParseMessageBag runs the reverse: it parses the header, checks
 * the declared body length against the buffer and verifies the checksum, and only then hands the
 * body to ToBody. Both directions skip the body when the header's result code is not OK.
 */
namespace Selnetix.Cloud.Protocol
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using Selnetix.Cloud.Comm;
    using Selnetix.Comm;
    using Selnetix.Communication;
    using Selnetix.Communication.CheckCodeAlgorithm;

    /// <summary>
    /// pw报文包类
    /// </summary>
    public class CloudMessageBag : MessageBag<CloudMessageHead>
    {
        /// <summary>
        /// 构造方法
        /// </summary>
        public CloudMessageBag ( )
        {
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="pwMessageHead">消息头</param>
        public CloudMessageBag ( CloudMessageHead pwMessageHead )
            : base( pwMessageHead )
        {
            // Only the head-taking constructor and the message-ID constructor that chains here
            // create the list; the parameterless constructor leaves MessageData null until a
            // caller assigns it.
            this.MessageData = new List<object>();
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="messageID">消息ID</param>
        public CloudMessageBag ( int messageID )
            : this( new CloudMessageHead( messageID ) )
        {
        }

        /// <summary>
        /// 消息体中保存的就是消息体
        /// 每个消息体是一个参数
        /// </summary>
        public List<object> MessageData { get; set; }

        /// <summary>
        /// 获取消息体数据
        /// </summary>
        /// <returns>消息体数据流</returns>
        public override byte[] BodyToBytes ( )
        {
            var sAnalyzeMgr = CloudMsgAnalyzeManager.SingleInstance;
            var messageParser = default( IMsgAnalyze );
            var bodyStream = new MemoryStream();

            // A non-OK result code sends an empty body, so error replies carry only the header and
            // checksum.
            if (this.Head.ResultCode.IsOK())
            {
                if (sAnalyzeMgr.TryGetMsgParser( this.Head.MsgID, out messageParser ))
                {
                    // The parser chosen by MsgID writes MessageData into bodyStream, and the body
                    // layout is defined entirely by that parser.
                    messageParser.ToBytes( bodyStream, this.MessageData );
                }
                else
                {
                    Log.WriteLog( string.Format( "没找到指定的消息解析器(0x{0:X})", this.Head.MsgID ), LogLevel.Error );
                    // Changing the code here makes the header written afterwards by ToBytes carry
                    // MsgUnsupported with a zero-length body.
                    this.Head.ResultCode = CloudResultCode.MsgUnsupported;
                }
            }

            // Empty when the result is not OK or no parser exists, which ToBytes uses to decide
            // whether to patch the length field.
            return bodyStream.ToArray();
        }

        /// <summary>
        /// 实例化消息体
        /// </summary>
        /// <param name="bodyByteArray">消息体二进制组</param>
        public override void ToBody ( byte[] bodyByteArray )
        {
            // Bodies of non-OK messages are ignored and MessageData is left untouched.
            if (this.Head.ResultCode.IsOK())
            {
                var sAnalyzeMgr = CloudMsgAnalyzeManager.SingleInstance;
                var messageParser = default( IMsgAnalyze );

                if (sAnalyzeMgr.TryGetMsgParser( this.Head.MsgID, out messageParser ))
                {
                    // The array passed in holds only the body, so reading starts at offset 0
                    // rather than after the header.
                    var readIndex = 0;
                    messageParser.ToBody( this.MessageData, bodyByteArray, ref readIndex );
                }
                else
                {
                    Log.WriteLog( string.Format( "没找到指定的消息解析器(0x{0:X})", this.Head.MsgID ), LogLevel.Error );
                    this.Head.ResultCode = CloudResultCode.MsgUnsupported;
                }
            }
        }

        /// <summary>
        /// 实例化整个消息体
        /// </summary>
        /// <returns>整个消息体的二进制数组</returns>
        public override byte[] ToBytes ( )
        {
            byte[] bodyArray = this.BodyToBytes();
            var bodyStream = new MemoryStream();

            // 写入消息头
            bodyStream.WriteObject( this.Head.ToBytes() );

            // 写入消息体
            bodyStream.WriteObject( bodyArray );

            // 先添加消息体长度, 再计算头加体的累加和
            if (bodyArray.Length > 0)
            {
                // 定位到消息头中记录消息体长度的位置
                bodyStream.Seek( this.Head.BodyLengthOffSet, SeekOrigin.Begin );

                // 写入消息体长度
                bodyStream.WriteObject( bodyArray.Length );

                // Returning to the end keeps the checksum after the body instead of overwriting
                // header bytes; with an empty body no seek happens and the length field stays as
                // Head.ToBytes wrote it.
                bodyStream.Seek( 0, SeekOrigin.End );
            }

            // 计算消息头与消息体累计和Low 32位
            var uiCheckCode = CheckCodeAlgorithmHelper.Sum( new byte[][] { bodyStream.ToArray() } );
            // The checksum covers the header, including the patched length, plus the body, and
            // forms the last four bytes; an 8-byte body gives 28 + 8 + 4 = 40 bytes in total.
            bodyStream.WriteObject( uiCheckCode );

            return bodyStream.ToArray();
        }

        /// <summary>
        /// 解析消息列表
        /// </summary>
        /// <param name="messageFullBytes">消息列表</param>
        /// <returns>如果消息格式有效, 则返回消息包; 否则返回null</returns>
        public static CloudMessageBag ParseMessageBag ( byte[] messageFullBytes )
        {
            CloudMessageBag pwMessageBagResult = null;

            // The shortest accepted frame is 32 bytes, a header plus checksum with an empty body;
            // null or shorter input returns null at once.
            if (messageFullBytes != null && messageFullBytes.Length >= ( CloudMessageHead.MSG_HEAD_LENGTH + CloudMessageHead.CHECK_CODE_LENGTH ))
            {
                var pwMessageBag = default( CloudMessageBag );
                var pwMessageHead = default( CloudMessageHead );
                var readIndex = 0;
                var messageHeadBytes = new byte[CloudMessageHead.MSG_HEAD_LENGTH];
                var messageBodyBytes = default( byte[] );
                var checkCodeBytes = new byte[CloudMessageHead.CHECK_CODE_LENGTH];

                // 消息头
                Buffer.BlockCopy( messageFullBytes, readIndex, messageHeadBytes, 0, messageHeadBytes.Length );
                readIndex += messageHeadBytes.Length;

                pwMessageHead = CloudMessageHead.ParseHead( messageHeadBytes );

                // Rejects a declared body that cannot fit before the checksum: for a 40-byte
                // buffer the limit is 40 - 28 - 4 = 8, so BodyLength 8 passes and 9 is logged and
                // rejected.
                if (pwMessageHead != null && pwMessageHead.BodyLength > messageFullBytes.Length - CloudMessageHead.MSG_HEAD_LENGTH - CloudMessageHead.CHECK_CODE_LENGTH)
                {
                    Log.WriteLog( string.Format( "消息体长度超出消息数据长度, 消息体长度: {0}; 消息数据长度: {1}", pwMessageHead.BodyLength, messageFullBytes.Length ), LogLevel.Error );
                    pwMessageHead = null;
                }

                if (pwMessageHead != null)
                {
                    // 消息体
                    messageBodyBytes = new byte[0];

                    // A BodyLength of zero or below keeps the empty body, so the checksum is read
                    // directly after the header.
                    if (pwMessageHead.BodyLength > 0)
                    {
                        messageBodyBytes = new byte[pwMessageHead.BodyLength];
                        Buffer.BlockCopy( messageFullBytes, readIndex, messageBodyBytes, 0, messageBodyBytes.Length );
                        readIndex += messageBodyBytes.Length;
                    }

                    // 校验码
                    Buffer.BlockCopy( messageFullBytes, readIndex, checkCodeBytes, 0, checkCodeBytes.Length );
                    readIndex += checkCodeBytes.Length;

                    // 计算校验码
                    var nChecksumCount = 0;
                    // Recomputes the sum over the received header and body in the same order
                    // ToBytes wrote them; any bytes after the checksum are never read.
                    var uiComputedChecksum = CheckCodeAlgorithmHelper.Sum( new byte[][] { messageHeadBytes, messageBodyBytes } );
                    var uiOriginChecksum = checkCodeBytes.ReadUInt32( ref nChecksumCount );

                    // A mismatch returns null without logging, unlike the header and length
                    // failures.
                    if (uiComputedChecksum == uiOriginChecksum)
                    {
                        pwMessageBag = new CloudMessageBag( pwMessageHead );

                        try
                        {
                            // Parser exceptions are caught, so a message that passes the checksum
                            // always returns a bag, possibly marked MsgUnsupported.
                            pwMessageBag.ToBody( messageBodyBytes );
                        }
                        catch (Exception ex)
                        {
                            Log.WriteLog( string.Format( "从完整的消息数据中解析消息包出错, 原因: {0}", ex.Message ), LogLevel.Error );
                            
                            pwMessageHead.ResultCode = CloudResultCode.MsgUnsupported;
                        }

                        pwMessageBagResult = pwMessageBag;
                    }
                }
            }

            // Null means the input was too short, had a bad header, declared an oversized body or
            // failed the checksum.
            return pwMessageBagResult;
        }

    }
}
