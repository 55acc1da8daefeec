/*
 * Defines the fixed 28-byte head of a YKT message as seven 4-byte fields: marker, version, message
 * order, order ID, message ID, result code and body length. ToBytes writes them in that order and
 * ParseHead reads them back in the same order, rejecting input that has the wrong length or an
 * unexpected marker. The result code drives IsSucceeded, and bit 31 of the message order signals
 * that another message follows.
 */
using System;
using System.IO;
using Selnetix.Comm;
using Selnetix.Communication;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Protocol
{
    public class YKTMessageHead : MessageBagHead
    {
        /// <summary>
        /// Expected first field of every head; ParseHead rejects any head that does not start with
        /// it.
        /// </summary>
        public const int FIX_HEAD = 0x0CDCDEEF;
        /// <summary>
        /// Seven 4-byte fields: 7 × 4 = 28.
        /// </summary>
        public const int MSG_HEAD_LENGTH = 28;
        public const int CHECK_CODE_LENGTH = 4;
        /// <summary>
        /// ToBytes always writes this constant as the version, while a parsed head's Version keeps
        /// the received value.
        /// </summary>
        public const float VERSION = 1.0F;


        #region Ext Field

        public YKTResultCode ResultCode { get; set; }

        public override bool HasFollowMsg
        {
            get
            {
                // Bit 31 of MsgOrder marks a following message, so 0x80000003 gives true and
                // 0x00000003 gives false; the setter discards any value.
                return (this.MsgOrder & (1L << 31)) == (1L << 31);
            }
            set { }
        }

        public YKTMessageHead(int messageID)
            : base(messageID)
        {
            ResultCode = YKTResultCode.OK;
        }

        public override int BodyLengthOffSet
        {
            // Six 4-byte fields come before the body length, so it starts at byte 24.
            get { return 24; }
        }

        public override bool IsSucceeded
        {
            get { return YKTResultCodeHelper.IsOK(ResultCode); }
        }

        #endregion

        #region Parse
        public override byte[] ToBytes()
        {
            MemoryStream ms = new MemoryStream();
            //FixHead
            BaseParseUtility.WriteObject(ms, FIX_HEAD);
            //Version
            BaseParseUtility.WriteObject(ms, VERSION);
            // Field order here must match the read order in ParseHead, or parsing would place
            // values in the wrong fields.
            BaseParseUtility.WriteObject(ms, this.MsgOrder);
            BaseParseUtility.WriteObject(ms, this.OrderID);
            BaseParseUtility.WriteObject(ms, this.MsgID);
            BaseParseUtility.WriteObject(ms, (int)ResultCode);
            BaseParseUtility.WriteObject(ms, this.BodyLength);
            return ms.ToArray();
        }

        public static YKTMessageHead ParseHead(byte[] bytes)
        {
            YKTMessageHead rMessageHead = null;
            if (bytes != null)
            {
                // Only an array of exactly 28 bytes is accepted; null input, a wrong length or a
                // wrong marker is logged and yields null.
                if (bytes.Length == MSG_HEAD_LENGTH)
                {
                    int pos = 0;
                    //FixHead 
                    int fixHead = BaseParseUtility.ReadInt32(bytes, ref pos);
                    if (fixHead == FIX_HEAD)
                    {
                        float version = BaseParseUtility.ReadSingle(bytes, ref pos);
                        int msgOrder = BaseParseUtility.ReadInt32(bytes, ref pos);
                        int orderID = BaseParseUtility.ReadInt32(bytes, ref pos);
                        int msgID = BaseParseUtility.ReadInt32(bytes, ref pos);
                        int resultCode = BaseParseUtility.ReadInt32(bytes, ref pos);
                        int bodyLength = BaseParseUtility.ReadInt32(bytes, ref pos);
                        rMessageHead = new YKTMessageHead(msgID) { Version = version, MsgOrder = msgOrder, OrderID = orderID, ResultCode = (YKTResultCode)resultCode, BodyLength = bodyLength };
                    }
                    else
                    {
                        Log.WriteLog(string.Format("消息协议头不正确, 收到的协议头: {0:X}", fixHead), LogLevel.Error);
                    }
                }
                else
                {
                    Log.WriteLog(string.Format("消息头组包里数据字节长度不等于消息头固有长度, 数据长度: {0}; 消息头固有长度: {1}", bytes.Length, MSG_HEAD_LENGTH),LogLevel.Error);
                }
            }
            else
            {
                Log.WriteLog("消息头组包里数据字节为空", LogLevel.Error);
            }
            return rMessageHead;
        }

        public override string ToString()
        {
            return string.Format("消息头: {0}; 消息ID: 0x{1:X}", FIX_HEAD, this.MsgID);
        }
        #endregion
    }
}
