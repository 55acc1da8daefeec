/*
 * Turns received bytes into WrapMessageBag objects and wraps outgoing message bags. The
 * constructor creates a MessagePackager for a 16-byte head followed by a 4-byte check code at the
 * end. It sets HeadChecker, BodyLengthParser and MessageChecker as the packager's callbacks and
 * subscribes to its success and failure events. ReceiveDataFromRemote feeds raw bytes to that
 * packager. On success the body is parsed into a WrapMessageBag and passed on through
 * MessageBagReceived. On failure the error is logged and MessageBagParsedFailed is raised.
 * TryWrapTMessageBag and TryUnwrapTMessageBag move an inner bag's bytes into and out of a wrap
 * message, and NewAlvieWrapMessageBag builds a heartbeat.
 */
using System;
using Selnetix.Comm;

namespace Selnetix.Communication.WrapMessage
{
    /// <summary>
    /// 消息处理类
    /// </summary>
    /// <typeparam name="TMessageBagHead"></typeparam>
    /// <typeparam name="TMessageBag"></typeparam>
    internal class WrapMessageHandler<TMessageBagHead, TMessageBag>
        where TMessageBagHead : MessageBagHead
        where TMessageBag : MessageBag<TMessageBagHead>
    {
        /// <summary>
        /// The packager is created only in the constructor, and ReceiveDataFromRemote does nothing
        /// while it is null.
        /// </summary>
        private MessagePackager<WrapMessageHead> m_messagePackager;

        public WrapMessageHandler()
        {
            // The layout is head (16) | body | check code (4), with the check code placed after
            // the body.
            InitMessagePacker(WrapMessageHead.MSG_HEAD_LENGTH, WrapMessageHead.CHECK_CODE_LENGTH, CheckCodePosition.End);
        }

        /// <summary>
        /// Raised once for each bag parsed from a successful package. When it has no subscriber,
        /// OnMessageBagReceived logs an error and the bag is dropped.
        /// </summary>
        public event EventHandler<MessageBagEventArgs<WrapMessageHead, WrapMessageBag>> MessageBagReceived;

        /// <summary>
        /// Raised after every package failure. Having no subscriber here is not logged.
        /// </summary>
        public event EventHandler<EventArgs> MessageBagParsedFailed;

        /// <summary>
        /// 初始化消息包封包对象
        /// </summary>
        /// <param name="messageBagHeadLength"></param>
        /// <param name="checkCodeLength"></param>
        /// <param name="checkCodePosition"></param>
        private void InitMessagePacker(int messageBagHeadLength, int checkCodeLength = 0, CheckCodePosition checkCodePosition = CheckCodePosition.End)
        {
            m_messagePackager = new MessagePackager<WrapMessageHead>(messageBagHeadLength, checkCodeLength, checkCodePosition);
            m_messagePackager.ProtocolPackaging = "包装消息协议";
            m_messagePackager.HeadChecker = this.HeadChecker;
            m_messagePackager.BodyLengthParser = this.BodyLengthParser;
            m_messagePackager.MessageChecker = this.MessageChecker;
            // The subscriptions are made once, because InitMessagePacker is called only from the
            // constructor.
            m_messagePackager.PackageFailed += new EventHandler<MessagePackageEventArgs>(m_messagePackager_PackageFailed);
            m_messagePackager.PackageSucceeded += new EventHandler<MessagePackagSuceededEventArgs<WrapMessageHead>>(m_messagePackager_PackageSucceeded);
        }

        /// <summary>
        /// 消息组包成功事件
        /// </summary>
        /// <param name="sender">事件发出者</param>
        /// <param name="e">组包成功传出的消息头和包体字节</param>
        private void m_messagePackager_PackageSucceeded(object sender, MessagePackagSuceededEventArgs<WrapMessageHead> e)
        {
            // ParseMessageBag returns null when the head is null, and in that case no event is
            // raised.
            WrapMessageBag wrapMessageBag = ParseMessageBag(e.MessageHead, e.BodyByteArray, e.CheckCodeArray);
            if (wrapMessageBag != null)
            {
                try
                {
                    // Exceptions thrown by subscribers are caught here, so they go no further than
                    // this handler. The log records the stack trace, the bag and its ID in hex.
                    OnMessageBagReceived(new MessageBagEventArgs<WrapMessageHead, WrapMessageBag>(wrapMessageBag));
                }
                catch (Exception ex)
                {
                    Log.WriteLog(string.Format("引发消息包(类型: {1}; 消息ID: 0x{2:X})接收事件出错, 原因: {0}", ex.StackTrace, wrapMessageBag, wrapMessageBag.Head.MsgID), LogLevel.Error);
                }
            }
        }

        /// <summary>
        /// 消息组包失败事件
        /// </summary>
        /// <param name="sender">事件发出者</param>
        /// <param name="e"></param>
        private void m_messagePackager_PackageFailed(object sender, MessagePackageEventArgs e)
        {
            Log.WriteLog(string.Format("解析包装消息协议失败, 原因: {0}", e.PackageLog), LogLevel.Error);
            OnMessageBagParsedFailed(new EventArgs());
        }        
        
        /// <summary>
        /// Following the rules to analyze the message packing memory, and construct a Message Head
        /// Follows:
        /// FIX_HEAD(4 Byte)|VERSION(4 Byte)|MsgID(4 Byte)|BodyLength(4 Byte)
        /// </summary>
        /// <param name="messageHeadInBytes">Byte array including message head information</param>
        /// <returns>Message Head object</returns>
        private WrapMessageHead HeadChecker(byte[] messageHeadInBytes)
        {
            // Returns null for any head that ParseHead rejects: wrong length, wrong marker or a
            // bad body length.
            return WrapMessageHead.ParseHead(messageHeadInBytes);
        }

        /// <summary>
        /// Follow up the message header to analyze the number of incoming memory bytes again
        /// </summary>
        /// <param name="msgHead">Message Head object</param>
        /// <returns>Number of incoming bytes of data body</returns>
        private int BodyLengthParser(WrapMessageHead msgHead)
        {
            int bodyLength = 0;
            if (msgHead != null)
            {
                // Adds the 4 check-code bytes to the body length from the head. For example, a
                // BodyLength of 20 gives 24 bytes to collect after the head. A null head gives 0.
                bodyLength = msgHead.BodyLength + 4;
            }
            return bodyLength;
        }

        /// <summary>
        /// Message check, to check CRC
        /// </summary>
        /// <param name="messageBytes">Complete Message Byte, including MessageHead and MessageBody</param>
        /// <param name="checkCodeBytes">CheckCode Byte, four bytes</param>
        /// <returns>Return to check result</returns>
        private bool MessageChecker(byte[] messageBytes, byte[] checkCodeBytes)
        {
            // The result is false when messageBytes is null or shorter than the 16-byte head, or
            // when the check code is not exactly 4 bytes.
            bool check = false;
            if (messageBytes != null
                && messageBytes.Length >= WrapMessageHead.MSG_HEAD_LENGTH
                && checkCodeBytes != null
                && checkCodeBytes.Length == WrapMessageHead.CHECK_CODE_LENGTH)
            {
                var offSet = 0;
                // The computed sum over messageBytes is compared with the check code read as an
                // unsigned 32-bit value from the four check-code bytes. Any mismatch returns
                // false.
                var calCheckCode = CheckCodeAlgorithm.CheckCodeAlgorithmHelper.Sum(new[] { messageBytes });
                var checkCode = BaseParseUtility.ReadUInt32(checkCodeBytes, ref offSet);
                check = calCheckCode == checkCode;
            }
            return check;
        }

        /// <summary>
        /// 消息解析
        /// </summary>
        /// <param name="messageHead"></param>
        /// <param name="bodyByteArray"></param>
        /// <param name="checkCodeArray"></param>
        /// <returns></returns>
        protected WrapMessageBag ParseMessageBag(WrapMessageHead messageHead, byte[] bodyByteArray, byte[] checkCodeArray)
        {
            WrapMessageBag messageBag = null;
            if (messageHead != null)
            {
                messageBag = new WrapMessageBag(messageHead);
                if (messageBag != null) messageBag.ToBody(bodyByteArray);
            }
            return messageBag;
        }

        /// <summary>
        /// 判断是否能解包TMessageBag
        /// </summary>
        /// <param name="wrapMessageBag"></param>
        /// <param name="tMessageBagData"></param>
        /// <returns></returns>
        public bool TryUnwrapTMessageBag(WrapMessageBag wrapMessageBag, out byte[] tMessageBagData)
        {
            bool result = false;
            tMessageBagData = null;
            if (wrapMessageBag != null)
            {
                // ID 1 and 65537 (0x00010001) are the wrap request and response. ID 2 and 65538
                // (0x00010002) are the heartbeat request and response, matching the constants in
                // WrapMessageID.
                int msgType = wrapMessageBag.Head.MsgID;
                switch (msgType)
                {
                    case 1//Request
                    :
                    case 65537://Response
                    {
                        // The first data item carries the inner bag's bytes, which is where
                        // TryWrapTMessageBag places them.
                        tMessageBagData = wrapMessageBag.MessageData[0] as byte[];
                        result = true;
                        break;
                    }
                    case 2://Alive 请求
                    case 65538://Alive 恢复
                    {
                        // A heartbeat never yields inner data and always leaves the result false.
                        // Only the time is recorded, at most once every 10 minutes. Because the
                        // field starts at MinValue, the first heartbeat always passes this check.
                        DateTime now = DateTime.Now;
                        if ((now - m_lastKeepAliveLogTime).TotalMinutes >= 10 || m_lastKeepAliveLogTime == DateTime.MinValue)
                        {
                            m_lastKeepAliveLogTime = now;
                            DateTime araliveTime = (DateTime)wrapMessageBag.MessageData[0];
                        }
                        break;
                    }  
                    // Any other ID also returns false with null data.
                    default:
                    break;
                }          
            }
            return result;
        }

        /// <summary>
        /// The field starts at MinValue, so the first heartbeat passes the 10-minute check in
        /// TryUnwrapTMessageBag.
        /// </summary>
        private DateTime m_lastKeepAliveLogTime = DateTime.MinValue;
        /// <summary>
        /// 判断是否能封包TMessageBag
        /// </summary>
        /// <param name="tMessageBag"></param>
        /// <param name="wrapMessageBag"></param>
        /// <returns></returns>
        public bool TryWrapTMessageBag(TMessageBag tMessageBag, out WrapMessageBag wrapMessageBag)
        {
            bool result = false;
            wrapMessageBag = null;
            if (tMessageBag != null)
            {
                // The inner bag's serialized bytes become the only data item of a wrap message
                // with ID 1, the request ID WM_0x00000001, even when the inner bag is a response.
                byte[] tMessageBagData = tMessageBag.ToBytes();
                wrapMessageBag = new WrapMessageBag(1);
                wrapMessageBag.MessageData.Add(tMessageBagData);
                result = true;
            }
            return result;
        }

        /// <summary>
        /// 生成新的心跳
        /// </summary>
        /// <returns></returns>
        public WrapMessageBag NewAlvieWrapMessageBag()
        { 
            // ID 2 is the heartbeat request, and its only data item is the current local time.
            WrapMessageBag wrapMessageBag = new WrapMessageBag(2);
            wrapMessageBag.MessageData.Add(DateTime.Now);
            return wrapMessageBag; 
        }

        /// <summary>
        /// Parsing message received from remote
        /// </summary>
        /// <param name="data">Received data</param>
        public void ReceiveDataFromRemote(byte[] data)
        {
            if (m_messagePackager != null)
            {
                // Passes each received chunk to the packager, whose callbacks and events set up in
                // InitMessagePacker do the rest of the work.
                m_messagePackager.PackageMessage(data, true);
            }
        }

        /// <summary>
        /// Trigger Receive Event
        /// </summary>
        /// <param name="e">MessageBag Data</param>
        private void OnMessageBagReceived(MessageBagEventArgs<WrapMessageHead, WrapMessageBag> e)
        {
            // When nothing listens, the bag is dropped and an error is logged.
            if (MessageBagReceived != null) MessageBagReceived(this, e);
            else Log.WriteLog("引发消息包接收事件时没有监听器", LogLevel.Error);
        }

        private void OnMessageBagParsedFailed(EventArgs e)
        {
            // Unlike OnMessageBagReceived, having no listener here is silently ignored.
            if (MessageBagParsedFailed != null) MessageBagParsedFailed(this, e);
        }
    }
}
