/*
 * Builds and parses the 12-byte text header that comes before every body: the fixed marker 5A6B
 * followed by the body length as eight decimal digits, all encoded as GB2312. DHMessageBag writes
 * it through ToBytes after measuring the body and reads it through ParseHead, which returns null
 * instead of a head when the length or the marker is wrong. The head also carries the ResultCode
 * that DHMessageBag checks before touching a body.
 */
using System;
using System.Text;
using Selnetix.Comm;
using Selnetix.Communication;
using Selnetix.Comm.Helper;
using Selnetix.MelnoNex.Cmd;

namespace Selnetix.MelnoNex.Protocol
{
    /// <summary>
    /// 消息头
    /// </summary>
    public class DHMessageHead : MessageBagHead
    {
        #region 固有数据
        public const string FIX_HEAD = "5A6B";
        /// <summary>
        /// Four marker characters plus eight length digits; ParseHead accepts only arrays of
        /// exactly this length.
        /// </summary>
        public const int MSG_HEAD_LENGTH = 12;
        public const int CHECK_CODE_LENGTH = 0;
        #endregion 固有数据

        /// <summary>
        /// 错误码
        /// </summary>
        public DHResultCode ResultCode { get; set; }

        /// <summary>
        /// 是否有后续包
        /// </summary>
        public override bool HasFollowMsg { get { return (MsgOrder & 0x80000000) == 0x80000000; } set { } }

        #region 构造函数

        public DHMessageHead(int messageID)
            : base(messageID)
        {
            // Only heads built from a message ID start as OK; ParseHead uses the parameterless
            // constructor and sets only BodyLength.
            ResultCode = DHResultCode.OK;
        }

        public DHMessageHead()
        {
        }
        #endregion 构造函数

        #region OffSet
        public override int BodyLengthOffSet
        {
            // The length digits start right after the four marker characters.
            get { return 4; }
        }
        #endregion

        #region 判断处理结果方法
        /// <summary>
        /// 通过判断错误码判断处理结果
        /// </summary>
        public override bool IsSucceeded
        {
            get
            {
                return DHResultCodeHelper.IsOK(this.ResultCode);
            }
        }
        #endregion 判断处理结果方法

        #region 转换为字节数组方法
        public override byte[] ToBytes()
        {
            // Example: a 345-byte body gives 5A6B00000345. PadLeft never truncates, so the header
            // stays 12 bytes only for lengths up to 99,999,999.
            string _head = FIX_HEAD + this.BodyLength.ToString().PadLeft(8, '0');

            return System.Text.Encoding.GetEncoding("gb2312").GetBytes(_head);
        }
        #endregion 转换为字节数组方法

        #region 通过字节数组解析成消息头方法
        /// <summary>
        /// 通过字节数组解析成消息头
        /// </summary>
        /// <param name="bytes">字节数组</param>
        /// <returns>解析后的消息头</returns>
        public new static DHMessageHead ParseHead(byte[] bytes)
        {
            DHMessageHead _messageHead = null;

            if (bytes != null)
            {
                if (bytes.Length == MSG_HEAD_LENGTH)
                {
                    string _head = System.Text.Encoding.GetEncoding("gb2312").GetString(bytes, 0, 4);

                    if (_head == FIX_HEAD)
                    {
                        // Int32.Parse throws on text that is not digits; ParseHead does not catch
                        // that exception, so it reaches the caller.
                        int _bodyLength = System.Int32.Parse(System.Text.Encoding.GetEncoding("gb2312").GetString(bytes,
                                                                                                                  4, 8));

                        _messageHead = new DHMessageHead();

                        _messageHead.BodyLength = _bodyLength;
                    }
                    else
                    {
                        Log.WriteLog(string.Format("消息协议头不正确, 收到的协议头: {0:X}", _head), LogLevel.Info);
                    }
                }
                else
                {
                    Log.WriteLog(string.Format("消息头组包里数据字节长度不等于消息头固有长度, 数据长度: {0}; 消息头固有长度: {1}",
                                               bytes.Length, MSG_HEAD_LENGTH), LogLevel.Info);
                }
            }
            else
            {
                Log.WriteLog("消息头组包里数据字节为空", LogLevel.Info);
            }

            return _messageHead;
        }
        #endregion 通过字节数组解析成消息头方法

        #region ToString
        public override string ToString()
        {
            return string.Format("消息头: {0}; 消息ID: 0x{1:X}", FIX_HEAD, MsgID);
        }
        #endregion ToString

        #region SetMsgID
        /// <summary>
        /// DHMessageBag.ToBody uses this to set the ID it derives from the parsed command text.
        /// </summary>
        public void SetMsgID(int msgID)
        {
            this.MsgID = msgID;
        }
        #endregion SetMsgID
    }
}
