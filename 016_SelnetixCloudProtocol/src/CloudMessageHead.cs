/*
 * Defines the fixed 28-byte header: a marker, protocol version, message order, order ID, message
 * ID, result code and body length, each four bytes. ToBytes writes these fields and ParseHead
 * reads them back in the same order. ParseHead returns null unless the input is exactly 28 bytes
 * and starts with the marker, so callers treat null as a rejected frame. The body-length field
 * comes last, at offset 24, where CloudMessageBag patches it after building the body.
 */
namespace Selnetix.Cloud.Protocol
{
    using System.IO;
    using Selnetix.Cloud.Comm;
    using Selnetix.Comm;
    using Selnetix.Communication;

    /// <summary>
    /// pw报文头类
    /// </summary>
    public class CloudMessageHead : MessageBagHead
    {
        /// <summary>
        /// underline固有消息头0：消息头固有长度
        /// </summary>
        public const int MSG_HEAD_LENGTH = 28;

        /// <summary>
        /// underline固有消息头0：校验位固有长度
        /// </summary>
        public const int CHECK_CODE_LENGTH = 4;

        /// <summary>
        /// underline固有消息头0：消息头识别码
        /// </summary>
        public const int FIX_HEAD = 0x0CDCDEEF;

        /// <summary>
        /// underline消息使用的协议版本 1.00
        /// </summary>
        public const float VERSION = 1.00f;

        /// <summary>
        /// 命令返回值
        /// </summary>
        public CloudResultCode ResultCode { get; set; }

        /// <summary>
        /// 消息包中的订单是否包含了后续消息包
        /// </summary>
        public override bool HasFollowMsg
        {
            get
            {
                // Bit 31 of MsgOrder flags a follow-on message, so any MsgOrder with that bit set
                // reports true; the setter discards assignments, leaving MsgOrder as the only
                // source of the flag.
                return ( this.MsgOrder & 0x80000000 ) == 0x80000000;
            }
            set { }
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="messageID">消息ID</param>
        public CloudMessageHead ( int messageID )
            : base( messageID )
        {
            // New heads start as OK, so BodyToBytes serializes the body unless the result code is
            // changed first.
            this.ResultCode = CloudResultCode.OK;
        }

        /// <summary>
        /// 获取消息体长度在消息头的二进制中的偏移量
        /// </summary>
        public override int BodyLengthOffSet
        {
            get
            {
                // BodyLength is the seventh four-byte field written by ToBytes, so it starts at 6
                // × 4 = 24 and fills the last four bytes of the header.
                return 24;
            }
        }

        /// <summary>
        /// 是否执行成功
        /// </summary>
        public override bool IsSucceeded
        {
            get
            {
                return this.ResultCode.IsOK();
            }
        }

        /// <summary>
        /// 写入消息头
        /// </summary>
        /// <returns>消息头在通信中传输的二进制数</returns>
        public override byte[] ToBytes ( )
        {
            var tempStream = new MemoryStream();

            // The field order here must match the reads in ParseHead and the offset given by
            // BodyLengthOffSet.
            tempStream.WriteObject( FIX_HEAD );
            // Always the constant VERSION, whatever Version a parsed head holds.
            tempStream.WriteObject( VERSION );
            tempStream.WriteObject( this.MsgOrder );
            tempStream.WriteObject( this.OrderID );
            tempStream.WriteObject( this.MsgID );
            tempStream.WriteObject( ( int )this.ResultCode );
            // CloudMessageBag.ToBytes overwrites this field with the real body length when the
            // body is not empty.
            tempStream.WriteObject( this.BodyLength );

            return tempStream.ToArray();
        }

        /// <summary>
        /// 解析消息头
        /// </summary>
        /// <param name="bytes">消息头的二进制数据</param>
        public static CloudMessageHead ParseHead ( byte[] bytes )
        {
            var head = default( CloudMessageHead );

            if (bytes != null)
            {
                // Only an exact 28-byte array is accepted, so callers must split the header off
                // the frame before calling.
                if (bytes.Length == MSG_HEAD_LENGTH)
                {
                    var readIndex = 0;
                    var fixHead = bytes.ReadInt32( ref readIndex );

                    // The marker check rejects data that does not start a frame before any other
                    // field is read.
                    if (fixHead == FIX_HEAD)
                    {
                        var version = bytes.ReadSingle( ref readIndex );
                        var msgOrder = bytes.ReadInt32( ref readIndex );
                        var orderID = bytes.ReadInt32( ref readIndex );
                        var msgID = bytes.ReadInt32( ref readIndex );
                        var resultCode = bytes.ReadInt32( ref readIndex );
                        var bodyLength = bytes.ReadInt32( ref readIndex );

                        // The result code is cast to the enum without a range check, so unknown
                        // numbers pass through unchanged.
                        head = new CloudMessageHead( msgID ) { Version = version, MsgOrder = msgOrder, OrderID = orderID, ResultCode = ( CloudResultCode )resultCode, BodyLength = bodyLength };
                    }
                    else
                    {
                        Log.WriteLog( string.Format( "消息协议头不正确, 收到的协议头: {0:X}", fixHead ), LogLevel.Error );
                    }
                }
                else
                {
                    Log.WriteLog( string.Format( "消息头组包里数据字节长度不等于消息头固有长度, 数据长度: {0}; 消息头固有长度: {1}", bytes.Length, MSG_HEAD_LENGTH ), LogLevel.Error );
                }
            }
            else
            {
                Log.WriteLog( string.Format( "消息头组包里数据字节为空" ), LogLevel.Error );
            }

            // Null on each failure path, and each of those paths writes a log entry.
            return head;
        }

        /// <summary>
        /// 重写输出字符串
        /// </summary>
        /// <returns>字符串</returns>
        public override string ToString ( )
        {
            return string.Format( "消息头: {0}; 消息ID: 0x{1:X}", FIX_HEAD, this.MsgID );
        }
    }
}
