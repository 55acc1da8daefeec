/*
 * Implements the shared request and reply layer for a message connection whose transport is
 * supplied by subclasses through SendDataToRemote, CloseCore and IsOpen. Outgoing bags get an
 * order ID and are serialized, optionally inside the wrap protocol. When a callback is given, the
 * bag is also registered in a pending table. Incoming bytes pass through the wrap handler and the
 * MessagePackager, are parsed into bags, matched against that table by follow-message ID or order
 * ID, then handed to callbacks and to the MessageBagReceived event. Three self-rearming timers
 * share the object: one times out pending requests, one sends keep-alives, and one reconnects
 * after a close that was not requested. IsManualClosed, set by Close, stops all three and drops
 * further input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnetix.Comm;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using Selnetix.Communication.WrapMessage;
using Selnetix.Communication.CheckCodeAlgorithm;
namespace Selnetix.Communication
{
    /// <summary>
    /// 通信类，基类(本类不据有发送数据的功能)
    /// </summary>
    /// <typeparam name="TMessageBagHead"></typeparam>
    /// <typeparam name="TMessageBag"></typeparam>
    public abstract partial class Communicator<TMessageBagHead, TMessageBag>
        where TMessageBagHead : MessageBagHead
        where TMessageBag : MessageBag<TMessageBagHead>, new()
    {
        /// <summary>
        /// 超时检查间隔
        /// </summary>
        protected const int TIMEOUT_CHECK_INTERVAL = 6500;
        /// <summary>
        /// KeepAlive检查间隔
        /// </summary>
        protected const int KEEPALIVE_CHECK_INTERVAL = 10000;
        /// <summary>
        /// 发重连间隔
        /// </summary>
        private const int RECONNECT_INTERVAL = 6000;

        /// <summary>
        /// 唯一ID：用于标识事务
        /// </summary>
        private int m_orderID;

        /// <summary>
        /// 消息回调数据字典(存储待接收消息的回调数据，消息接收到后根据事务号置回调)
        /// </summary>
        private Dictionary<int, MessageBagInteractiveData<TMessageBagHead, TMessageBag>> m_messageBagInteractiveDataDic;

        /// <summary>
        /// 消息解析器
        /// </summary>
        private MessagePackager<TMessageBagHead> m_messagePackager;

        /// <summary>
        /// 包装协议处理类
        /// </summary>
        private WrapMessageHandler<TMessageBagHead, TMessageBag> m_wrapMessageHandler;

        /// <summary>
        /// 超时消息包计算(超时多少次将断开连接)
        /// </summary>
        private int m_timeoutMsgBagCount;

        #region 超时检查
        /// <summary>
        /// 超时检查器
        /// </summary>
        private System.Timers.Timer m_timeoutChecker;
        /// <summary>
        /// KeepAlive检查器
        /// </summary>
        private System.Timers.Timer m_keepAliveChecker;
        #endregion

        #region Reconnect
        /// <summary>
        /// 重连定时器
        /// </summary>
        private System.Timers.Timer m_reconnecter;
        #endregion

        /// <summary>
        /// Guards m_messageBagInteractiveDataDic. Every read or write of the pending-request table
        /// in this class takes it, and callbacks for received replies are fired while it is held.
        /// </summary>
        private object m_msgBagCallbackLock;

        /// <summary>
        /// 最后发送消息包的时间
        /// </summary>
        private DateTime m_lastSendMessageBagTime;

        /// <summary>
        /// Pending消息(如果在引发消息包接收事件时没有接收器，会将消息包参数缓存到此处)
        /// </summary>
        private List<MessageBagEventArgs<TMessageBagHead, TMessageBag>> m_pendingMsgEventArgsList;
        /// <summary>
        /// Guards m_pendingMsgEventArgsList and m_isProcessingPendingMsg.
        /// </summary>
        private object m_pendingMsgEventArgsListLock;
        /// <summary>
        /// Set true the first time OnMessageBagReceived finds no subscriber; nothing in this class
        /// sets it back to false.
        /// </summary>
        private bool m_isProcessingPendingMsg;
        /// <summary>
        /// 回调委托列表
        /// </summary>
        private Dictionary<int, List<Action>> m_responseCallbackDic;

        #region 消息序列化
        /// <summary>
        /// 解析消息头
        /// </summary>
        /// <param name="data">消息头字节数组</param>
        /// <returns>解析后消息头</returns>
        protected virtual TMessageBagHead ParseHead(byte[] data)
        {
            // The default yields no head, so HeadChecker returns null and BodyLengthParser reports
            // 0. A subclass with MsgHeadLength above 0 overrides this to decode its header.
            return null;
        }

        /// <summary>
        /// 根据消息头返回消息包实例(手动逐个解析时)
        /// </summary>
        /// <param name="messageBagHead"></param>
        /// <returns></returns>
        protected virtual TMessageBag MessageBagByMsgHead(TMessageBagHead messageBagHead)
        {
            // Used by ParseMessageBag(head, body, checkCode) to choose the bag type. Returning
            // null makes PackageSucceeded fall back to ParseMessageBag(byte[]).
            return null;
        }

        /// <summary>
        /// 对消息包进行序列化的方法
        /// </summary>
        /// <param name="messageBag">要序列化的消息包 </param>
        /// <returns>序列后字节数组</returns>
        protected virtual byte[] SerializeMessageBag(TMessageBag messageBag)
        {
            byte[] messageBagBytes = null;
            // Either wrap flag makes the bag go through the wrap handler first. The result stays
            // null if TryWrapTMessageBag fails, so callers must handle a null array. This is the
            // same branching as SendMessageBagCore.
            if (ShouldUseWrapMessageBagKeepAlive || ShouldUseWrapMessageBag)
            {
                WrapMessageBag wrapMessageBag;
                if (m_wrapMessageHandler.TryWrapTMessageBag(messageBag, out wrapMessageBag))
                {
                    messageBagBytes = wrapMessageBag.ToBytes();
                }
            }
            else
            {
                messageBagBytes = messageBag.ToBytes();
            }
            return messageBagBytes;
        }
        #endregion

        public virtual void Set()
        {
        }


        /// <summary>
        /// Serializes GetAvailableOrderID so two threads sending at once never receive the same ID.
        /// </summary>
        private object m_orderLock = new object();
        private object m_receiveDataLock = new object();
        /// <summary>
        /// Number of timeouts, counted since the last real reply, at which FireResponseCallBack
        /// closes the transport through CloseCore.
        /// </summary>
        private int MAX_TIMEOUT_MSGBAG_COUNT = 10;
        /// <summary>
        /// 唯一ID，用于标识事务
        /// </summary>
        /// <returns></returns>
        private int GetAvailableOrderID()
        {
            int result = 0;
            lock (m_orderLock)
            {
                // In this mode, IDs run -1 down to -65535, then wrap, so they never meet the
                // other side's positive IDs.
                if (UseLittleOrderID)
                {
                    // Resets to 0 before the decrement when the counter is at the bottom, or when
                    // it is positive (for example after UseLittleOrderID was switched on while
                    // running), so the next ID is -1.
                    if (m_orderID <= -65535 || m_orderID > 0)
                    {
                        m_orderID = 0;
                    }
                    result = --m_orderID;
                }
                else
                {
                    // Mirror of the negative case: IDs run 1 to 65535, and after 65535 the counter
                    // resets so the next ID is 1. A generated order ID is therefore never 0, the
                    // value notify bags carry.
                    if (m_orderID >= 65535 || m_orderID < 0)
                    {
                        m_orderID = 0;
                    }
                    result = ++m_orderID;
                }
            }
            return result;
        }

        /// <summary>
        /// 以异步线程让UI去操作方法
        /// </summary>
        /// <param name="method"></param>
        /// <param name="param"></param>
        protected virtual void InvokeAsyncProcessCommMethod(Delegate method, params object[] param)
        {
            // A null method is ignored without logging.
            if (method != null)
            {
                // When CommunicatorHelper.AsyncProcessCommMethod is not set, the call is only
                // logged and the method never runs. Any callback routed to the main thread is then
                // lost.
                if (CommunicatorHelper.AsyncProcessCommMethod != null)
                {
                    try
                    {
                        // Exceptions thrown synchronously by the marshaling delegate are logged
                        // and swallowed. When the method actually runs, and what happens to its
                        // errors, is left to that delegate.
                        CommunicatorHelper.AsyncProcessCommMethod(method, param);
                    }
                    catch (System.Exception ex)
                    {
                        Selnetix.Comm.Log.WriteLog(string.Format("在主线程上回调了消息委托异常, 原因: {0}", ex.Message), LogLevel.Error);
                    }
                }
                else
                {
                    Selnetix.Comm.Log.WriteLog(string.Format("在主线程上回调方法时既没有重写InvokeAsyncProcessCommMethod方法也没有设置CommunicatorHelper.AsyncProcessCommMethod委托, 连接类型({0})", this.GetType()), LogLevel.Error);
                }
            }
        }

        /// <summary>
        /// 连接重置
        /// </summary>
        protected virtual void Reconnect()
        {
            // The base has no transport to reopen, so reconnect timers still fire and end here
            // unless a subclass overrides this.
            Log.WriteLog("重连方法未在子类中重写, 所以不支持自动重连!", LogLevel.Error);
        }

        #region Reconnect
        private object m_reconnectLock = new object();
        private void StartReconnecter()
        {
            // Any previous timer is torn down first, so at most one reconnect timer exists.
            StopReconnecter();
            // Requires AutoReconnectEnabled, which is false after construction and settable only
            // by subclasses, and a positive ReconnectInterval (6000 ms by default). Otherwise no
            // retry is scheduled.
            if (this.ReconnectInterval > 0 && AutoReconnectEnabled)
            {
                lock (m_reconnectLock)
                {
                    m_reconnecter = new System.Timers.Timer();
                    m_reconnecter.Interval = ReconnectInterval;
                    m_reconnecter.Elapsed += new System.Timers.ElapsedEventHandler(m_reconnecter_Elapsed);
                    // Acts once: the Elapsed handler stops and disposes the timer before calling
                    // Reconnect.
                    m_reconnecter.Start();
                }
            }
        }
        private void StopReconnecter()
        {
            lock (m_reconnectLock)
            {
                if (m_reconnecter != null)
                {
                    m_reconnecter.Elapsed -= m_reconnecter_Elapsed;
                    m_reconnecter.Stop();
                    m_reconnecter.Dispose();
                    m_reconnecter = null;
                }
            }
        }
        void m_reconnecter_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Stops itself first, so one tick gives one Reconnect attempt. Another attempt is
            // scheduled only when Closed is raised again while IsManualClosed is false.
            StopReconnecter();
            // A Close between scheduling and firing cancels the attempt.
            if (!IsManualClosed)
            {
                Reconnect();
            } 
        }
        #endregion
        #region MessagePacker
        /// <summary>
        /// 初始化消息解析器
        /// </summary>
        /// <param name="messageBagHeadLength"></param>
        /// <param name="checkCodeLength"></param>
        /// <param name="checkCodePosition"></param>
        protected void InitMessagePacker(int messageBagHeadLength, int checkCodeLength = 0, CheckCodePosition checkCodePosition = CheckCodePosition.End)
        {
            m_messagePackager = new MessagePackager<TMessageBagHead>(messageBagHeadLength, checkCodeLength, checkCodePosition);

            // These two events are the only route from packaged frames into this class. Close
            // detaches them so frames stop being parsed after a manual close.
            m_messagePackager.PackageFailed += new EventHandler<MessagePackageEventArgs>(m_messagePackager_PackageFailed);
            m_messagePackager.PackageSucceeded += new EventHandler<MessagePackagSuceededEventArgs<TMessageBagHead>>(m_messagePackager_PackageSucceeded);
        }
        /// <summary>
        /// 初始化消息解析器
        /// </summary>
        protected virtual void InitMessagePacker()
        {
            // Called from the base constructor, so overrides of MsgHeadLength, CheckCodeLength and
            // CheckCodePosition are read before any derived constructor body has run.
            if (MsgHeadLength > 0)
            {
                InitMessagePacker(MsgHeadLength, this.CheckCodeLength, this.CheckCodePosition);
                // The three callbacks let the packager decode the head, learn how many bytes
                // follow it and verify the checksum, all through this class's virtual hooks.
                m_messagePackager.HeadChecker = new Func<byte[], TMessageBagHead>(HeadChecker);
                m_messagePackager.BodyLengthParser = new Func<TMessageBagHead, int>(BodyLengthParser);
                m_messagePackager.MessageChecker = new Func<byte[], byte[], bool>(MessageChecker);
            }
        }

        private TMessageBagHead HeadChecker(byte[] messageHeadInBytes)
        {
            return ParseHead(messageHeadInBytes);
        }
        private int BodyLengthParser(TMessageBagHead msgHead)
        {
            int bodyLength = 0;
            if (msgHead != null)
            {
                // Adds the fixed 4-byte check code: a head reporting BodyLength 20 yields 24.
                bodyLength = msgHead.BodyLength + this.CheckCodeLength;
            }
            return bodyLength;
        }
        private bool MessageChecker(byte[] messageBytes, byte[] checkCodeBytes)
        {
            bool result = false;
            // Rejects frames shorter than the head, and check codes that are not exactly
            // CheckCodeLength (4) bytes long.
            if (messageBytes != null && messageBytes.Length >= this.MsgHeadLength && checkCodeBytes != null && checkCodeBytes.Length == this.CheckCodeLength)
            {
                int startPos = 0;
                // The expected value is the sum helper applied to the message bytes passed in. The
                // received value is read as a UInt32 from the 4 check-code bytes, and the frame
                // passes only on an exact match.
                uint checkCode0 = CheckCodeAlgorithm.CheckCodeAlgorithmHelper.Sum(new byte[][] { messageBytes });
                uint checkCode1 = BaseParseUtility.ReadUInt32(checkCodeBytes, ref startPos);
                if (checkCode0 == checkCode1)
                {
                    result = true;
                }
            }
            return result;
        }
        #endregion

        #region 超时检查
        /// <summary>
        /// 消息解析器
        /// </summary>
        public MessagePackager<TMessageBagHead> MessagePackager
        {
            get
            {
                // Null when MsgHeadLength is 0 or below.
                return m_messagePackager;
            }
        }

        /// <summary>
        /// Set true by Close and never reset in this class. Once it is true, the timers,
        /// ReceiveDataFromRemote and the reconnect path all stop acting.
        /// </summary>
        public bool IsManualClosed { get; protected set; }
        /// <summary>
        /// 自动重连(用于自动断开连接时重连)
        /// </summary>
        public bool AutoReconnectEnabled { get; protected set; }

        /// <summary>
        /// 超时检查间隔
        /// </summary>
        public virtual int TimeoutCheckInterval
        {
            get
            {
                // Milliseconds between sweeps of pending requests. A request can be reported up to
                // one sweep after its own TimeOutInterval ends. For example, a 6500 ms request
                // sent just after a sweep is only 6499 ms old at the next sweep, so it is reported
                // at the one after, about 13000 ms after sending.
                return TIMEOUT_CHECK_INTERVAL;
            }
        }

        /// <summary>
        /// KeepAlive检查间隔
        /// </summary>
        public virtual int KeepAliveCheckInterval
        {
            get
            {
                // Milliseconds between keep-alive checks. A keep-alive is only sent when 30
                // seconds have passed since the last send.
                return KEEPALIVE_CHECK_INTERVAL;
            }
        }

        /// <summary>
        /// 发重连间隔
        /// </summary>
        public virtual int ReconnectInterval
        {
            get
            {
                // Delay before a reconnect attempt. It is also the default wait in
                // SendMessageBag<T> and SendMessageBagWait.
                return RECONNECT_INTERVAL;
            }
        }
        /// <summary>
        /// 是否使用时超时自动关闭连接
        /// </summary>
        protected virtual bool UseTimeoutAutoClose
        {
            get
            {
                // When true, MAX_TIMEOUT_MSGBAG_COUNT timeouts with no reply in between close the
                // transport.
                return true;
            }
        }
        /// <summary>
        /// 数据序列化和反序列化时消息包头的字节数
        /// </summary>
        public virtual int MsgHeadLength
        {
            get
            {
                // A value of 0 means InitMessagePacker creates no packager.
                return 0;
            }
        }
        /// <summary>
        /// 顺序ID是否较小(该变量用于处理和OPC通讯时逆序顺序ID)
        /// </summary>
        public bool UseLittleOrderID { get; set; }

        /// <summary>
        ///数据序列化和反序列化时消息校验字节数
        /// </summary>
        public int CheckCodeLength
        {
            // Fixed at 4 and not virtual: MessageChecker reads exactly one UInt32, and
            // BodyLengthParser always adds 4.
            get { return 4; }
        }
        /// <summary>
        /// 数据序列化和反序列化时消息校验码位置，是放消息前还是消息尾部 (end,begin)
        /// </summary>
        public virtual CheckCodePosition CheckCodePosition
        {
            get
            {
                // Passed through to the packager, which decides where the 4 check-code bytes are
                // placed.
                return Selnetix.Communication.CheckCodePosition.End;
            }
        }
        /// <summary>
        /// 超时检查标识(默认检查超时，子类可以重写)
        /// </summary>
        protected virtual bool ShouldCheckTimeout
        {
            get
            {
                // Read when the timeout timer is started, first from the base constructor.
                return true;
            }
        }
        #endregion

        /// <summary>
        /// 最后成功连接的时间
        /// </summary>
        public DateTime LoginTime { get; set; }

        /// <summary>
        /// 通信启动后立即开始等待接收数据和发送数据队列的探测
        /// </summary>
        protected Communicator()
        {
            IsManualClosed = false;
            AutoReconnectEnabled = false;
            UseLittleOrderID = false;
            m_timeoutMsgBagCount = 0;
            m_orderID = 0;//初始化为0,接收时要从非0开始
            m_messageBagInteractiveDataDic = new Dictionary<int, MessageBagInteractiveData<TMessageBagHead, TMessageBag>>();
            m_msgBagCallbackLock = new object();

            // Both timers are started here, before the connection opens. The virtual members they
            // read (ShouldCheckTimeout, TimeoutCheckInterval, ShouldUseWrapMessageBagKeepAlive,
            // KeepAliveCheckInterval) are evaluated before any derived constructor body runs.
            StartTimeoutCheck();
            StartWrapKeepAlive();

            // Closed schedules a reconnect unless the close was manual; Opened cancels a pending
            // one.
            Closed += new EventHandler<EventArgs>(Communicator_Closed);
            Opened += new EventHandler<EventArgs>(Communicator_Opened);

            m_responseCallbackDic = new Dictionary<int, List<Action>>();

            m_pendingMsgEventArgsList = new List<MessageBagEventArgs<TMessageBagHead, TMessageBag>>();
            m_pendingMsgEventArgsListLock = new object();

            m_lastSendMessageBagTime = DateTime.MinValue;
            m_wrapMessageHandler = new WrapMessageHandler<TMessageBagHead, TMessageBag>();
            // The wrap handler feeds unwrapped bytes back into ReceiveTDataFromRemote and reports
            // parse failures, which drop the transport.
            m_wrapMessageHandler.MessageBagReceived += new EventHandler<MessageBagEventArgs<WrapMessageHead, WrapMessageBag>>(m_wrapMessageHandler_MessageBagReceived);
            m_wrapMessageHandler.MessageBagParsedFailed += new EventHandler<EventArgs>(m_wrapMessageHandler_MessageBagParsedFailed);

            // The packager exists only when MsgHeadLength is positive. With no packager,
            // ReceiveTDataFromRemote discards all data, and Close has no events to remove.
            InitMessagePacker();
        }
        void m_wrapMessageHandler_MessageBagParsedFailed(object sender, EventArgs e)
        {
            Log.WriteLog(string.Format("连接({0})解析包装协议失败", this.ToString()), LogLevel.Error);
            // Uses CloseCore, not Close: IsManualClosed stays false, so the timers keep running,
            // and a Closed event, if raised, schedules a reconnect.
            this.CloseCore();
        }

        void m_wrapMessageHandler_MessageBagReceived(object sender, MessageBagEventArgs<WrapMessageHead, WrapMessageBag> e)
        {
            WrapMessageBag wrapMessageBag = e.MessageBag;
            byte[] unWrapData;
            // Wrap bags that do not unwrap into payload bytes are ignored.
            if (m_wrapMessageHandler.TryUnwrapTMessageBag(wrapMessageBag, out unWrapData))
            {
                ReceiveTDataFromRemote(unWrapData);
            }
        }
        void Communicator_Closed(object sender, EventArgs e)
        {
            // Only closes that were not requested start the reconnect timer.
            if (!IsManualClosed)
            {
                StartReconnecter();
            }
        }
        void Communicator_Opened(object sender, EventArgs e)
        {
            StopReconnecter();
        }

        #region Timeout
        private object m_timeoutLock = new object();
        private void StartTimeoutCheck()
        {
            // When ShouldCheckTimeout is false no timer exists. Pending requests then end only by
            // a final reply, RemoveCallback or Close.
            if (ShouldCheckTimeout)
            {
                StopTimeoutCheck();
                int interval = TimeoutCheckInterval;
                if (interval > 0)
                {
                    lock (m_timeoutLock)
                    {
                        // Re-created on every tick instead of repeating, so a slow sweep never
                        // overlaps the next one.
                        m_timeoutChecker = new System.Timers.Timer();
                        m_timeoutChecker.Interval = interval;
                        m_timeoutChecker.Elapsed += new System.Timers.ElapsedEventHandler(m_timeoutChecker_Elapsed);
                        m_timeoutChecker.Start();
                    }
                }
            }
        }
        void m_timeoutChecker_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Stops before sweeping. The finally block re-arms it, so the interval counts from the
            // end of each sweep.
            StopTimeoutCheck();
            if (!IsManualClosed)
            {
                try
                {
                    // Sweeps only expired requests. Their callbacks run on this timer thread or
                    // are marshaled, as FireResponseCallBack decides.
                    TriggerCallbackTimeout(false);
                }
                catch (System.Exception ex)
                {
                    Log.WriteLog(string.Format("触发超时回调委托异常, 原因: {0}", ex.Message), LogLevel.Error);
                }
                finally
                {
                    //不在finally中启动的话未考虑底层客户端断开而此类主动断开时，不会执行检测超时
                    if (!IsManualClosed)
                    {
                        StartTimeoutCheck();
                    }
                }
            }
        }
        private void StopTimeoutCheck()
        {
            lock (m_timeoutLock)
            {
                if (m_timeoutChecker != null)
                {
                    m_timeoutChecker.Stop();
                    m_timeoutChecker.Elapsed -= m_timeoutChecker_Elapsed;
                    m_timeoutChecker.Dispose();
                    m_timeoutChecker = null;
                }
            }
        }
        /// <summary>
        /// 引发超时回调: 已超过超时时长的请求(或isAll为true时全部待回调请求)以超时方式回调;
        /// IsRemoveCallback为false的请求超时后保留回调并重新计时(isAll时一律移除)
        /// </summary>
        /// <param name="isAll">是否将全部待回调请求视为超时(关闭连接时)</param>
        private void TriggerCallbackTimeout(bool isAll)
        {
            // Expired entries are collected under the lock, and their callbacks are fired after
            // releasing it, so callbacks run without holding the table lock.
            var timeoutList = new List<MessageBagInteractiveData<TMessageBagHead, TMessageBag>>();
            lock (m_msgBagCallbackLock)
            {
                DateTime now = DateTime.Now;
                // A snapshot of the keys lets entries be removed inside the loop.
                foreach (var key in m_messageBagInteractiveDataDic.Keys.ToList())
                {
                    var data = m_messageBagInteractiveDataDic[key];
                    // Entries with ApplyTimeOut false (sent with timeOutInterval 0 or below)
                    // expire only when isAll is true. Example: TimeOutInterval 6500 and
                    // RequestTime 10:00:00.000, swept at 10:00:06.600, gives 6600 ≥ 6500, so the
                    // entry has expired.
                    if (isAll || (data.ApplyTimeOut && (now - data.RequestTime).TotalMilliseconds >= data.TimeOutInterval))
                    {
                        if (isAll || data.IsRemoveCallback)
                        {
                            m_messageBagInteractiveDataDic.Remove(key);
                        }
                        else
                        {
                            // Kept entries restart their clock. Their callback then fires as a
                            // timeout once per interval until a final reply, RemoveCallback or
                            // Close removes them.
                            data.RequestTime = now;
                        }
                        timeoutList.Add(data);
                    }
                }
            }
            foreach (var data in timeoutList)
            {
                // Timeout callbacks receive a null response and isTimeout true.
                if (data.ResponseCallback != null)
                {
                    FireResponseCallBack(data.ResponseCallback, data.MessageBagRequester, null, data.RequestMessageBag, true, data.UserData);
                }
            }
        }
        /// <summary>
        /// 结束请求: 之后它不再接收后续应答, 也不再超时回调(供由应答内容判断读取完结的请求使用)
        /// </summary>
        /// <param name="requestMessageBag">请求的消息包</param>
        public void RemoveCallback(TMessageBag requestMessageBag)
        {
            lock (m_msgBagCallbackLock)
            {
                // Matches by reference. Every entry holding this bag is removed, whether it is
                // keyed by order ID or by MsgID.
                foreach (var key in m_messageBagInteractiveDataDic.Where(d => d.Value.RequestMessageBag == requestMessageBag).Select(d => d.Key).ToList())
                {
                    m_messageBagInteractiveDataDic.Remove(key);
                }
            }
        }
        #endregion

        #region 通用方法
        /// <summary>
        /// 关闭通信通道
        /// </summary>
        public void Close()
        {
            // Set before anything else, so timer handlers and incoming data already in flight see
            // it and stop re-arming or parsing.
            IsManualClosed = true;
            StopReconnecter();
            StopTimeoutCheck();
            StopWrapKeepAlive();
            // Only the packager's handlers are detached. The wrap handler stays subscribed, but
            // ReceiveDataFromRemote returns early once IsManualClosed is set.
            if (m_messagePackager != null)
            {
                m_messagePackager.PackageFailed -= new EventHandler<MessagePackageEventArgs>(m_messagePackager_PackageFailed);
                m_messagePackager.PackageSucceeded -= new EventHandler<MessagePackagSuceededEventArgs<TMessageBagHead>>(m_messagePackager_PackageSucceeded);
            }
            CloseCore();
            // Every pending request, expired or not, is answered as a timeout on a background task
            // after CloseCore. If IsOpen is false by then, these timeouts do not add to the
            // timeout counter.
            Task.Factory.StartNew(() =>
            {
                TriggerCallbackTimeout(true);
            });
        }
        /// <summary>
        /// 关闭通信通道的具体实现(供继承者实现)
        /// </summary>
        protected abstract void CloseCore();

        #region KeepAlive
        /// <summary>
        /// 是否使用包装协议
        /// </summary>
        protected virtual bool ShouldUseWrapMessageBag
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// 是否使用连接时心跳检测(包装协议中有keepalive,且和wrapmessagehead不一样时设置为true)
        /// </summary>
        protected virtual bool ShouldUseWrapMessageBagKeepAlive
        {
            get
            {
                return false;
            }
        }

        private object m_keepAliveLock = new object();
        private void StartWrapKeepAlive()
        {
            // Keep-alives run only when ShouldUseWrapMessageBagKeepAlive is true.
            // ShouldUseWrapMessageBag alone wraps traffic but sends no keep-alives.
            if (ShouldUseWrapMessageBagKeepAlive)
            {
                StopWrapKeepAlive();

                int interval = KeepAliveCheckInterval;
                if (interval > 0)
                {
                    lock (m_keepAliveLock)
                    {
                        m_keepAliveChecker = new System.Timers.Timer();
                        m_keepAliveChecker.Interval = interval;
                        m_keepAliveChecker.Elapsed += new System.Timers.ElapsedEventHandler(m_keepAliveChecker_Elapsed);
                        m_keepAliveChecker.Start();

                    }
                }
            }
        }
        void m_keepAliveChecker_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Same one-shot re-arm pattern as the timeout checker, so ticks never overlap.
            StopWrapKeepAlive();
            try
            {
                if (ShouldUseWrapMessageBagKeepAlive)
                {
                    if (IsOpen)
                    {
                        if (m_wrapMessageHandler != null)
                        {
                            DateTime now = DateTime.Now;
                            // With the default 10000 ms check and a last send at 0 s, the ticks at
                            // 10 s and 20 s do nothing and the tick at 30 s sends. Any
                            // SendMessageBagCore call in between pushes this back.
                            // DateTime.MinValue means nothing was sent yet, so the first tick
                            // while open sends.
                            if ((now - m_lastSendMessageBagTime).TotalSeconds >= 30 || m_lastSendMessageBagTime == DateTime.MinValue)
                            {
                                // Stamped before sending, so a send that throws still counts as
                                // the last send, and the next try waits another 30 s.
                                m_lastSendMessageBagTime = now;
                                WrapMessageBag alvieWrapMessageBag = m_wrapMessageHandler.NewAlvieWrapMessageBag();
                                byte[] alvieBytes = alvieWrapMessageBag.ToBytes();
                                SendDataToRemote(alvieBytes);
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                Log.WriteLog(string.Format("心跳包异常, 原因: {0}", ex.Message), LogLevel.Error);
            }
            finally
            {
                // Re-armed even after a failure; only a manual close stops it.
                if (!IsManualClosed)
                {
                    StartWrapKeepAlive();
                }
            }
        }
        private void StopWrapKeepAlive()
        {
            lock (m_keepAliveLock)
            {
                if (m_keepAliveChecker != null)
                {
                    m_keepAliveChecker.Stop();
                    m_keepAliveChecker.Elapsed -= m_keepAliveChecker_Elapsed;
                    m_keepAliveChecker.Dispose();
                    m_keepAliveChecker = null;
                }
            }
        }
        #endregion
        #endregion


        #region 发送消息
        /// <summary>
        /// 以指定事务号发送应答消息
        /// </summary>
        /// <param name="messageBag"></param>
        /// <param name="orderID">事务号</param>
        public virtual void SendResponseMessageBag(TMessageBag messageBag, int orderID)
        {
            if (messageBag != null)
            {
                // Marking the bag as a response makes SendMessageBagCore skip order-ID assignment
                // and callback registration, and return 0.
                messageBag.IsResponseMsg = true;
                messageBag.Head.OrderID = orderID;

                SendMessageBagCore(messageBag);
            }
        }
        /// <summary>
        /// 发送主动消息
        /// </summary>
        /// <param name="messageBag">消息包</param>
        public virtual void SendNotifyMessageBag(TMessageBag messageBag)
        {
            if (messageBag != null)
            {
                // Notify bags go out with order ID 0 and are never assigned a fresh ID.
                messageBag.IsNotifyMsg = true;
                SendMessageBagCore(messageBag);
            }
        }

        /// <summary>
        /// 发送消息包并分配事务顺序号
        /// </summary>
        /// <param name="messageBag"></param>
        /// <returns>分配的事务顺序号</returns>
        public virtual int SendMessageBag(TMessageBag messageBag, MessageBagResponseCallback<TMessageBagHead, TMessageBag> responseCallback = null, int timeOutInterval = Communicator<TMessageBagHead, TMessageBag>.TIMEOUT_CHECK_INTERVAL, object userData = null)
        {
            // Returns the assigned order ID. It returns 0 for notify, response and forward bags,
            // and when serialization fails.
            return SendMessageBagCore(messageBag, responseCallback, timeOutInterval, userData);
        }
        /// <summary>
        /// SendMessageBag的核心实现
        /// </summary>
        /// <param name="messageBag"></param>
        /// <param name="responseCallback"></param>
        /// <param name="timeOutInterval"></param>
        /// <param name="userData"></param>
        /// <returns></returns>
        protected int SendMessageBagCore(TMessageBag messageBag, MessageBagResponseCallback<TMessageBagHead, TMessageBag> responseCallback = null, int timeOutInterval = Communicator<TMessageBagHead, TMessageBag>.TIMEOUT_CHECK_INTERVAL, object userData = null)
        {
            int orderID = 0;
            if (messageBag != null)
            {
                // Order-ID rules: notify bags get 0, response and forward bags keep the ID they
                // already carry, and anything else gets a fresh ID from GetAvailableOrderID.
                if (messageBag.IsNotifyMsg)
                {
                    messageBag.OrderID = 0;
                }
                else if (!messageBag.IsResponseMsg && !messageBag.IsForwardMsg)
                {
                    orderID = GetAvailableOrderID();//获取序列号
                    messageBag.OrderID = orderID;
                }

                byte[] messageBodyBytes = null;
                // Wrapped when either wrap flag is on. A failed wrap leaves the bytes null and
                // ends in the error branch below.
                if (this.ShouldUseWrapMessageBagKeepAlive || ShouldUseWrapMessageBag)
                {
                    WrapMessageBag wrapMessageBag;
                    if (m_wrapMessageHandler.TryWrapTMessageBag(messageBag, out wrapMessageBag))
                    {
                        messageBodyBytes = wrapMessageBag.ToBytes();
                    }
                }
                else
                {
                    messageBodyBytes = messageBag.ToBytes();
                }

                if (messageBodyBytes != null && messageBodyBytes.Length > 0)
                {
                    MessageBagInteractiveData<TMessageBagHead, TMessageBag> messageBagInteractiveData;
                    lock (m_msgBagCallbackLock)
                    {
                        // Only non-response bags sent with a callback are tracked. Bags sent
                        // without a callback get no entry and no timeout.
                        if (!messageBag.IsResponseMsg)
                        {
                            if (responseCallback != null)//注册超时委托
                            {
                                // A second request whose order ID is already pending is still sent
                                // but not tracked. A reply carrying that ID is matched to the
                                // existing entry.
                                if (!m_messageBagInteractiveDataDic.ContainsKey(messageBag.OrderID))
                                {
                                    messageBagInteractiveData = new MessageBagInteractiveData<TMessageBagHead, TMessageBag>();
                                    // A timeOutInterval of 0 or below turns timeouts off for this
                                    // entry, leaving only a final reply, RemoveCallback or Close
                                    // to end it.
                                    messageBagInteractiveData.ApplyTimeOut = timeOutInterval > 0;
                                    messageBagInteractiveData.TimeOutInterval = timeOutInterval;
                                    messageBagInteractiveData.MessageBagRequester = this;
                                    messageBagInteractiveData.RequestTime = DateTime.Now;

                                    messageBagInteractiveData.RequestMessageBag = messageBag;
                                    // Copied from the bag. When it is false, a timed-out entry
                                    // stays in the table and is reported again at every sweep.
                                    messageBagInteractiveData.IsRemoveCallback = messageBag.IsRemoveCallback;
                                    messageBagInteractiveData.ResponseCallback = responseCallback;
                                    messageBagInteractiveData.UserData = userData;
                                    // Requests that a follow-up entry names are keyed by MsgID
                                    // instead of order ID, so the follow-up table can find them
                                    // when replies come in. If that MsgID is already taken and the
                                    // head lists this MsgID as a relation, the entry falls back to
                                    // the order ID key. Without a relation, a second request with
                                    // the same MsgID is not registered at all.
                                    if (messageBag.Head.FollowMsgID != null && messageBag.Head.FollowMsgID.Values.Any(f => f != null && f.ContainsKey(messageBag.Head.MsgID)))
                                    {
                                        if (messageBag.Head.FollowMsgRelation != null
                                            && messageBag.Head.FollowMsgRelation.Count > 0
                                            && messageBag.Head.FollowMsgRelation.ContainsKey(messageBag.Head.MsgID))
                                        {
                                            if (!m_messageBagInteractiveDataDic.ContainsKey(messageBag.Head.MsgID))
                                            {
                                                m_messageBagInteractiveDataDic.Add(messageBag.Head.MsgID, messageBagInteractiveData);
                                            }
                                            else
                                            {
                                                m_messageBagInteractiveDataDic.Add(messageBag.OrderID, messageBagInteractiveData);
                                            }
                                        }
                                        else
                                        {
                                            if (!m_messageBagInteractiveDataDic.ContainsKey(messageBag.Head.MsgID))
                                            {
                                                m_messageBagInteractiveDataDic.Add(messageBag.Head.MsgID, messageBagInteractiveData);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Ordinary requests are keyed by their order ID.
                                        // PackageSucceeded looks that ID up when no follow table
                                        // applies.
                                        m_messageBagInteractiveDataDic.Add(messageBag.OrderID, messageBagInteractiveData);
                                    }
                                }
                            }
                        }
                    }
                    // Registration happens before the bytes leave, so a reply handled on another
                    // thread right after sending already finds its entry.
                    SendDataToRemote(messageBodyBytes, userData);
                    if (ShouldUseWrapMessageBagKeepAlive)
                    {
                        // Any real send postpones the next keep-alive.
                        m_lastSendMessageBagTime = DateTime.Now;
                    }
                }
                else
                {
                    // Any order ID taken above is discarded. Callers see 0 as failure, and nothing
                    // is registered or sent.
                    orderID = 0;
                    Log.WriteLog(string.Format("解析消息包{0}出错, 解析出的字节数组为空或长度为0", messageBag), LogLevel.Error);
                }
            }
            return orderID;
        }


        /// <summary>
        /// 发送消息包对象(主动关闭后的发送等处理)
        /// </summary>
        /// <param name="bag"></param>
        /// <param name="callback"></param>
        /// <param name="errorCallback"></param>
        /// <param name="timeoutValue"></param>
        public int SendMessageBag<T>(TMessageBag bag,
            SendBagCallback<T, TMessageBagHead, TMessageBag> callback,
            SendBagErrorCallback<T, TMessageBagHead, TMessageBag> errorCallback,
            int timeoutValue = Communicator<TMessageBagHead, TMessageBag>.RECONNECT_INTERVAL) where T : Communicator<TMessageBagHead, TMessageBag>
        {
            int orderId = 0;
            // While closed, the callback runs synchronously on this thread with a new empty bag as
            // the response, and 0 is returned. Nothing is sent and errorCallback is not used.
            if (IsOpen == false)
            {
                if (callback != null && bag != null)
                {
                    var data = new TMessageBag();
                    callback(this as T, data, bag);
                }
            }
            else
            {
                // The wrapper adapts the five-argument response callback to the callback and
                // errorCallback pair.
                orderId = this.SendMessageBag(bag, (comm, msgRnd, msgRst, isTimeout, userData) =>
                {
                    if (isTimeout)
                    {
                        // On timeout, errorCallback receives a fresh empty bag and null for the
                        // exception. callback is used instead only when no errorCallback was
                        // given.
                        TMessageBag result = new TMessageBag();
                        if (errorCallback != null)
                        {
                            errorCallback(this as T, result, bag, null);
                        }
                        else
                        {
                            if (callback != null)
                            {
                                callback(this as T, result, bag);
                            }
                        }
                    }
                    else
                    {
                        if (callback != null)
                        {
                            // Every reply, including follow-up replies to the same request,
                            // reaches callback.
                            callback(this as T, msgRnd, bag);
                        }
                    }
                }, timeoutValue);
            }
            return orderId;
        }

        /// <summary>
        /// Wait发送
        /// </summary>
        /// <param name="bag"></param>
        /// <returns></returns>
        public TMessageBag SendMessageBagWait(TMessageBag bag)
        {
            // Waits with a 6000 ms timeout and returns null on timeout instead of throwing.
            return SendMessageBagWait(bag, RECONNECT_INTERVAL, true);
        }

        /// <summary>
        /// Wait发送
        /// </summary>
        /// <param name="bag"></param>
        /// <param name="timeout"></param>
        /// <param name="isIgnoreException"></param>
        /// <returns></returns>
        public TMessageBag SendMessageBagWait(TMessageBag bag, int timeout, bool isIgnoreException)
        {
            TMessageBag responseBag;
            bool isFinished = false;
            responseBag = null;
            Exception exception = null;
            // Blocks the caller until a final reply, a timeout or the connection closing. The
            // lambdas may run on other threads and share state with this method only through these
            // locals.
            SendMessageBag<Communicator<TMessageBagHead, TMessageBag>>(bag, (c, rBag, sBag) =>
                {
                    // Only the first reply is kept. Later follow-up replies only decide when the
                    // wait ends.
                    if (responseBag == null)
                    {
                        responseBag = rBag;
                    }
                    // A reply whose head reports no follow message ends the wait. A reply without
                    // a head never ends it; only the IsOpen check in the loop does.
                    if (rBag.Head != null)
                    {
                        if (!rBag.Head.HasFollowMsg)
                        {
                            isFinished = true;
                        }
                    }
                },
                (c, rBag, sBag, ex) =>
                {
                    // A timeout discards any partial reply and records a TimeoutException for the
                    // caller.
                    responseBag = null;
                    exception = new TimeoutException();
                    isFinished = true;
                }, timeout);
            // Polls every 10 ms and calls DoEvents each time, so a UI thread calling this keeps
            // processing its messages.
            while (!isFinished)
            {
                DoEvents();
                if (!IsOpen)
                {
                    // A closed connection returns null at once, without throwing any recorded
                    // exception.
                    return null;
                }
                Thread.Sleep(10);
            }
            if (!isIgnoreException && exception != null)
            {
                // Only a timeout sets exception, and it is thrown only when isIgnoreException is
                // false.
                throw exception;
            }
            return responseBag;
        }

        /// <summary>
        /// 处理界面消息的回调
        /// </summary>
        public static Action DoEventsCallback { get; set; }

        /// <summary>
        /// 处理界面消息
        /// </summary>
        protected virtual void DoEvents()
        {
            // DoEventsCallback is static, so one setting serves every instance of the same closed
            // generic Communicator type.
            if (Communicator<TMessageBagHead, TMessageBag>.DoEventsCallback != null)
            {
                Communicator<TMessageBagHead, TMessageBag>.DoEventsCallback();
            }
        }

        /// <summary>
        /// 按顺序发送消息(发送一个待接收到一个响应消息包才继续发下一个)
        /// </summary>
        /// <param name="messageBagList"></param>
        public void SendMessageBagInSequence(List<TMessageBag> messageBagList, MessageBagResponseCallback<TMessageBagHead, TMessageBag> callback = null, object userData = null, bool stopWhenFail = false, Delegate sendCompeletedCallback = null, params object[] args)
        {
            SendMessageBagInSequenceCancelable(messageBagList, callback, userData, stopWhenFail, null, null, sendCompeletedCallback, args);
        }
        /// <summary>
        /// 按顺序发送消息(发送一个待接收到一个响应消息包才继续发下一个)-附加中断操作检测,退出时触发一个委托
        /// </summary>
        /// <param name="messageBagList"></param>
        /// <param name="callback"></param>
        /// <param name="userData"></param>
        /// <param name="stopWhenFail"></param>
        /// <param name="tcpComCancelToken"></param>
        /// <param name="cancelAction"></param>
        /// <param name="sendCompeletedCallback"></param>
        /// <param name="args"></param>
        public void SendMessageBagInSequenceCancelable(List<TMessageBag> messageBagList, MessageBagResponseCallback<TMessageBagHead, TMessageBag> callback = null, object userData = null, bool stopWhenFail = false, ComCancelToken tcpComCancelToken = null, Action<Communicator<TMessageBagHead, TMessageBag>, ComCancelToken> cancelAction = null, Delegate sendCompeletedCallback = null, params object[] args)
        {
            // A null or empty list does nothing, and sendCompeletedCallback is not invoked for it.
            if (messageBagList != null && messageBagList.Count > 0)//继续下一个消息包
            {
                if (callback != null)
                {
                    // With a callback, only the first bag is sent now. The next bag is sent from
                    // inside this reply callback, so bags go out strictly one at a time. The list
                    // passed in is consumed: items are removed from it as they complete.
                    SendMessageBag(messageBagList[0], new MessageBagResponseCallback<TMessageBagHead, TMessageBag>//递归顺序发送
                            (
                            (Communicator<TMessageBagHead, TMessageBag> comm, TMessageBag msgRnd, TMessageBag msgRst, bool isTimeout, object userDataParam) =>
                            {
                                if (callback != null)
                                {
                                    callback(comm, msgRnd, msgRst, isTimeout, userDataParam);
                                }

                                // Advances when a reply is final (no follow message) and either
                                // succeeded or stopWhenFail is false, or on a timeout when
                                // stopWhenFail is false. With stopWhenFail true, a failed reply or
                                // a timeout leaves the list unchanged, and the chain stops without
                                // calling sendCompeletedCallback.
                                if ((msgRnd != null && (msgRnd.IsSucceeded || !stopWhenFail) && !msgRnd.HasFollowMsg) || (isTimeout && !stopWhenFail))//每次消息包处理完后处理
                                {

                                    // If the connection closed meanwhile, the chain stops and the
                                    // remaining bags stay in the list.
                                    if (comm.IsOpen)
                                    {
                                        messageBagList.RemoveAt(0);
                                        if (messageBagList.Count > 0)
                                        {
                                            if (tcpComCancelToken == null//不是可中断
                                                || !tcpComCancelToken.IsCancel)//未设置中断
                                            {
                                                // Recurses with the shortened list and the same
                                                // callback, userData, stopWhenFail and completion
                                                // arguments.
                                                comm.SendMessageBagInSequence(messageBagList, callback, userData, stopWhenFail, sendCompeletedCallback, args);
                                            }
                                            else//中断
                                            {
                                                if (cancelAction != null)
                                                {
                                                    // On cancel, the remaining bags stay in the list and
                                                    // cancelAction runs instead of
                                                    // sendCompeletedCallback.
                                                    cancelAction(comm, tcpComCancelToken);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            if (sendCompeletedCallback != null)
                                            {
                                                try
                                                {
                                                    // Invoked with args through reflection. If args do
                                                    // not fit the delegate's parameters, the call lands
                                                    // in the catch and is only logged.
                                                    sendCompeletedCallback.DynamicInvoke(args);
                                                }
                                                catch (Exception ex)
                                                {
                                                    Log.WriteLog(string.Format("调用消息完成委托出现错误，原因：{0}", ex.Message), LogLevel.Error);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            ),
                        Communicator<TMessageBagHead, TMessageBag>.TIMEOUT_CHECK_INTERVAL,
                        userData);
                }
                else
                {
                    // Without a callback nothing waits for replies. Every bag is sent back to
                    // back, 10 ms apart, no entry is registered, and sendCompeletedCallback is not
                    // called on this path.
                    foreach (TMessageBag msg in messageBagList)
                    {
                        SendMessageBag(msg, null, Communicator<TMessageBagHead, TMessageBag>.TIMEOUT_CHECK_INTERVAL, userData);
                        Thread.Sleep(10);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// 回调委托
        /// </summary>
        /// <param name="responseCallback"></param>
        /// <param name="communicator"></param>
        /// <param name="msgResponse"></param>
        /// <param name="msgRequest"></param>
        /// <param name="isTimeout"></param>
        /// <param name="userData"></param>
        private void FireResponseCallBack(MessageBagResponseCallback<TMessageBagHead, TMessageBag> responseCallback, Communicator<TMessageBagHead, TMessageBag> communicator, TMessageBag msgResponse, TMessageBag msgRequest, bool isTimeout, object userData)
        {
            if (isTimeout)
            {
                if (msgRequest == null)
                {
                    Selnetix.Comm.Log.WriteLog("引发超时回调委托", LogLevel.Error);
                }
                else
                {
                    Selnetix.Comm.Log.WriteLog(string.Format("引发超时回调委托消息(事务号: {0}, 命令号: 0x{1:X}, 类型: {2})", msgRequest.OrderID, msgRequest.Head.MsgID, msgRequest.GetType()), LogLevel.Error);
                }
                // Timeouts are counted only while open. With UseTimeoutAutoClose true, the 10th
                // timeout since the last reply calls CloseCore.
                if (IsOpen)
                {
                    m_timeoutMsgBagCount++;
                    // Calls CloseCore rather than Close, so IsManualClosed stays false and the
                    // counter is not reset. Each further timeout while IsOpen is still true calls
                    // CloseCore again.
                    if (UseTimeoutAutoClose && m_timeoutMsgBagCount >= MAX_TIMEOUT_MSGBAG_COUNT)
                    {
                        Selnetix.Comm.Log.WriteLog(string.Format("超时的消息己超时过最大的{0}包, 将断开连接", MAX_TIMEOUT_MSGBAG_COUNT), LogLevel.Error);
                        //OPC通讯不需要关闭底层通道,机器人及运控系统要关闭
                        CloseCore();
                    }
                }
            }
            else
            {
                // Any real reply resets the count, so only an unbroken run of timeouts closes the
                // connection.
                m_timeoutMsgBagCount = 0;
            }

            // Dispatch order: a request flagged ShouldInvokeCallbackAtWorkThread runs off the main
            // thread. Otherwise, timeouts are marshaled when
            // FireMessageBagCallBackOnMainThreadWhenTimeout is true. After that, replies whose
            // MsgID the ShouldFireMessageBagCallBackOnMainThread predicate accepts are marshaled.
            // Everything else runs on a worker.
            if (msgRequest != null && msgRequest.ShouldInvokeCallbackAtWorkThread)
            {
                Action action = () =>
                {
                    try
                    {
                        responseCallback(communicator, msgResponse, msgRequest, isTimeout, userData);
                    }
                    catch (System.Exception ex)
                    {
                        Log.WriteLog(string.Format("在工作线程上回调了消息委托异常1, 原因: {0}", ex.Message), LogLevel.Error);
                        Log.WriteLog(string.Format("在工作线程上回调了消息委托异常1, 堆栈: {0}", ex.StackTrace), LogLevel.Error);
                    }
                };
                // Timeout callbacks run inline on the calling thread (the timeout timer or the
                // Close task). Replies are queued per order ID instead.
                if (isTimeout)
                {
                    action();
                }
                else
                {
                    // Queued by the response's order ID, so replies to one request run one after
                    // another, in arrival order.
                    FireResponseCallBackOnWorkThread(msgResponse.OrderID, action);
                }
            }
            else if (isTimeout
                    && FireMessageBagCallBackOnMainThreadWhenTimeout)
            {
                // Goes through InvokeAsyncProcessCommMethod, so it runs only if
                // CommunicatorHelper.AsyncProcessCommMethod is set.
                InvokeAsyncProcessCommMethod(responseCallback, communicator, msgResponse, msgRequest, isTimeout, userData);
            }
            else if (ShouldFireMessageBagCallBackOnMainThread != null
                && ShouldFireMessageBagCallBackOnMainThread(msgResponse.Head.MsgID))
            {
                InvokeAsyncProcessCommMethod(responseCallback, communicator, msgResponse, msgRequest, isTimeout, userData);
            }
            else
            {
                // Same wrapper as the work-thread path above, used when no main-thread rule
                // applies.
                Action action = () =>
                {
                    try
                    {
                        responseCallback(communicator, msgResponse, msgRequest, isTimeout, userData);
                    }
                    catch (System.Exception ex)
                    {
                        Log.WriteLog(string.Format("在工作线程上回调了消息委托异常2, 原因: {0}", ex.Message), LogLevel.Error);
                        Log.WriteLog(string.Format("在工作线程上回调了消息委托异常2, 堆栈: {0}", ex.StackTrace), LogLevel.Error);
                    }
                };
                if (isTimeout)
                {
                    action();
                }
                else
                {
                    FireResponseCallBackOnWorkThread(msgResponse.OrderID, action);
                }
            }
        }
        private void FireResponseCallBackOnWorkThread(int orderID, Action responseAction)
        {
            if (responseAction != null)
            {
                List<Action> responseCallbackList;
                // The dictionary itself is the lock object, shared with
                // FireResponseCallBackOnWorkThreadNext and the tasks it starts.
                lock (m_responseCallbackDic)
                {
                    if (!m_responseCallbackDic.TryGetValue(orderID, out responseCallbackList))
                    {
                        responseCallbackList = new List<Action>();
                        m_responseCallbackDic.Add(orderID, responseCallbackList);
                    }
                    responseCallbackList.Add(responseAction);
                    // A count of 1 means no task is running for this order ID, so one is started.
                    // Otherwise the running task picks this action up when it finishes. Next is
                    // called while the lock is held, which works because Monitor locks are
                    // re-entrant.
                    if (responseCallbackList.Count == 1)
                    {
                        FireResponseCallBackOnWorkThreadNext(orderID);
                    }
                }
            }
        }
        private void FireResponseCallBackOnWorkThreadNext(int orderID)
        {
            lock (m_responseCallbackDic)
            {
                List<Action> responseCallbackList;
                if (m_responseCallbackDic.TryGetValue(orderID, out responseCallbackList))
                {
                    if (responseCallbackList.Count > 0)
                    {
                        var responseAction = responseCallbackList[0];
                        // The head entry stays in the list until its action has run. While the list
                        // is not empty, a new arrival for the same order ID only appends and does
                        // not start a second task, so actions for one order ID run one at a time,
                        // in arrival order.
                        Task.Factory.StartNew(() =>
                        {
                            try
                            {
                                // If the connection has closed by the time an action comes up, it
                                // is skipped but still dequeued, so the queue keeps draining.
                                if (IsOpen)
                                {
                                    if (responseAction != null)
                                    {
                                        try
                                        {
                                            responseAction();
                                        }
                                        catch (System.Exception ex)
                                        {
                                            Log.WriteLog(string.Format("引发消息回调异常, 原因: {0}", ex.Message), LogLevel.Error);
                                        }
                                    }
                                }
                                lock (m_responseCallbackDic)
                                {
                                    if (m_responseCallbackDic.TryGetValue(orderID, out responseCallbackList))
                                    {
                                        // The finished head entry is removed only now, after its
                                        // action has run.
                                        responseCallbackList.RemoveAt(0);
                                        if (responseCallbackList.Count == 0)
                                        {
                                            m_responseCallbackDic.Remove(orderID);
                                        }
                                    }
                                    // This check runs after the list may have been removed from
                                    // the dictionary. The list still holds its last count, so the
                                    // next queued action starts, once this one has run, only while
                                    // entries remain for this order ID.
                                    if (responseCallbackList.Count > 0)
                                    {
                                        FireResponseCallBackOnWorkThreadNext(orderID);
                                    }
                                }
                            }
                            catch (System.Exception ex)
                            {
                                Log.WriteLog(string.Format("引发消息回调异常2, 原因: {0}", ex.Message), LogLevel.Error);
                            }
                        });
                    }
                }
            }
        }

        #region MessagePackager
        void m_messagePackager_PackageFailed(object sender, MessagePackageEventArgs e)
        {
            // Packaging failures are only logged; the packager decides what happens to those
            // bytes.
            Log.WriteLog(e.PackageLog, LogLevel.Error);
        }
        void m_messagePackager_PackageSucceeded(object sender, MessagePackagSuceededEventArgs<TMessageBagHead> e)
        {
            // Typed parsing through MessageBagByMsgHead is tried first. A null result falls back
            // to parsing the whole frame.
            TMessageBag messageBag = ParseMessageBag(e.MessageHead, e.BodyByteArray, e.CheckCodeArray);
            if (messageBag == null)
            {
                messageBag = ParseMessageBag(e.MessageDataArray);
            }

            // The hook sees every result, including null when neither parser produced a bag.
            MessageBagParsed(messageBag);
            if (messageBag != null)
            {
                //消息回调
                MessageBagInteractiveData<TMessageBagHead, TMessageBag> messageBagInteractiveData;
                lock (m_msgBagCallbackLock)
                {
                    Dictionary<int, bool> followMsgIDResult;
                    // Follow-message matching: the received head maps its MsgID to pending keys,
                    // each with a flag that marks the reply as final. Example: with FollowMsgID
                    // {0x21: {0x20: false}, 0x22: {0x20: true}} and a request pending under key
                    // 0x20, a 0x21 reply calls back and restarts the request's timeout, while a
                    // 0x22 reply calls back and removes the entry.
                    if (messageBag.Head.FollowMsgID != null
                        && messageBag.Head.FollowMsgID.Count > 0
                        && messageBag.Head.FollowMsgID.TryGetValue(messageBag.Head.MsgID, out followMsgIDResult))
                    {
                        if (followMsgIDResult != null)
                        {
                            foreach (var frd in followMsgIDResult)
                            {
                                // The first pending key wins. If no key is pending, the reply is
                                // left unmatched and the order-ID lookup below is not tried
                                // either.
                                if (m_messageBagInteractiveDataDic.TryGetValue(frd.Key, out messageBagInteractiveData))
                                {
                                    messageBag.IsCallbackMsg = true;
                                    messageBag.HasFollowMsg = true;
                                    // A true flag marks the final reply. HasFollowMsg is cleared
                                    // so callers such as SendMessageBagInSequence see the request
                                    // as complete.
                                    if (frd.Value)
                                    {
                                        messageBag.HasFollowMsg = false;
                                        m_messageBagInteractiveDataDic.Remove(frd.Key);
                                    }
                                    else
                                    {
                                        // Restarting RequestTime gives the next follow-up reply a
                                        // full TimeOutInterval.
                                        messageBagInteractiveData.RequestTime = DateTime.Now;
                                    }

                                    if (messageBagInteractiveData.ResponseCallback != null)
                                    {
                                        try
                                        {
                                            // Fired while m_msgBagCallbackLock is held.
                                            // Work-thread callbacks are only queued here, but a
                                            // marshaling delegate that runs synchronously would
                                            // run the callback under the lock.
                                            FireResponseCallBack(messageBagInteractiveData.ResponseCallback, messageBagInteractiveData.MessageBagRequester, messageBag, messageBagInteractiveData.RequestMessageBag, false, messageBagInteractiveData.UserData);
                                        }
                                        catch (Exception ex)
                                        {
                                            Log.WriteLog(string.Format("引发消息包回调出错, 原因: {0}", ex.Message), LogLevel.Error);
                                        }
                                    }
                                    break;
                                }
                            }
                        }
                    }
                    else if (m_messageBagInteractiveDataDic.TryGetValue(messageBag.OrderID, out messageBagInteractiveData))
                    {
                        messageBag.IsCallbackMsg = true;
                        // For plain replies, HasFollowMsg as parsed decides whether the entry is
                        // removed, or kept with a restarted clock for more replies.
                        if (!messageBag.HasFollowMsg)
                        {
                            m_messageBagInteractiveDataDic.Remove(messageBag.OrderID);
                        }
                        else
                        {
                            messageBagInteractiveData.RequestTime = DateTime.Now;
                        }

                        if (messageBagInteractiveData.ResponseCallback != null)
                        {
                            try
                            {
                                FireResponseCallBack(messageBagInteractiveData.ResponseCallback, messageBagInteractiveData.MessageBagRequester, messageBag, messageBagInteractiveData.RequestMessageBag, false, messageBagInteractiveData.UserData);
                            }
                            catch (Exception ex)
                            {
                                Log.WriteLog(string.Format("引发消息包回调出错, 原因: {0}", ex.Message), LogLevel.Error);
                            }
                        }
                    }
                }
                try
                {
                    // The receive event is raised for every parsed bag, whether or not it matched
                    // a request. The predicate chooses main-thread marshaling by MsgID.
                    if (ShouldFireMessageBagReceivedOnMainThread != null
                        && ShouldFireMessageBagReceivedOnMainThread(messageBag.Head.MsgID))
                    {
                        InvokeAsyncProcessCommMethod(new Action<MessageBagEventArgs<TMessageBagHead, TMessageBag>>(OnMessageBagReceived), new MessageBagEventArgs<TMessageBagHead, TMessageBag>(messageBag));
                    }
                    else
                    {
                        OnMessageBagReceived(new MessageBagEventArgs<TMessageBagHead, TMessageBag>(messageBag));
                    }
                }
                catch (Exception ex)
                {
                    Log.WriteLog(string.Format("引发消息包(类型: {1}; 消息ID: 0x{2:X})接收事件出错, 原因: {0}", ex.StackTrace, messageBag, messageBag.Head.MsgID), LogLevel.Error);
                }
            }
        }
        #endregion

        /// <summary>
        /// 供子类重写
        /// </summary>
        /// <param name="messageBag"></param>
        protected virtual void MessageBagParsed(TMessageBag messageBag)
        {
        }
        /// <summary>
        /// 供子类重写
        /// </summary>
        /// <param name="messageHead"></param>
        /// <param name="bodyByteArray"></param>
        /// <param name="checkCodeArray"></param>
        /// <returns></returns>
        protected virtual TMessageBag ParseMessageBag(TMessageBagHead messageHead, byte[] bodyByteArray, byte[] checkCodeArray)
        {
            TMessageBag messageBag = null;
            if (messageHead != null)
            {
                // A null head, or a null bag from MessageBagByMsgHead, gives null, which triggers
                // the whole-frame fallback.
                messageBag = MessageBagByMsgHead(messageHead);
                if (messageBag != null)
                {
                    // ToBody receives only the body bytes; the check-code array is not used here.
                    messageBag.ToBody(bodyByteArray);
                }
            }
            return messageBag;
        }
        /// <summary>
        /// 供子类继承(手动解析消息包)
        /// </summary>
        /// <param name="messageDataArray"></param>
        /// <returns></returns>
        protected virtual TMessageBag ParseMessageBag(byte[] messageDataArray)
        {
            // The default means there is no fallback parser. A frame that fails typed parsing then
            // yields a null bag, with no callback and no event.
            return null;
        }

        #region 接收数据
        /// <summary>
        /// 接收来自底层的数据(解析成消息包对象)
        /// </summary>
        /// <param name="data"></param>
        protected void ReceiveDataFromRemote(byte[] data)
        {
            // Input is dropped after Close.
            if (IsManualClosed)
            {
                return;
            }
            // With either wrap flag set, bytes go to the wrap handler first. Its
            // MessageBagReceived handler passes unwrapped payloads on to ReceiveTDataFromRemote.
            if (ShouldUseWrapMessageBagKeepAlive || ShouldUseWrapMessageBag)
            {
                m_wrapMessageHandler.ReceiveDataFromRemote(data);
            }
            else
            {
                ReceiveTDataFromRemote(data);
            }
        }
        protected void ReceiveTDataFromRemote(byte[] data)
        {
            if (m_messagePackager != null)
            {
                // A chunk of exactly 15 bytes equal to the ASCII text "TCP Connect OK" followed by
                // a NUL is taken as a connection notice and is not packaged. Any other chunk is
                // packaged, including one with that text plus more bytes.
                if (data.Length == 15)
                {
                    int startPos = 0;
                    byte[] reserved = new byte[15];
                    Array.Copy(data, reserved, 15);
                    string reservedString = BaseParseUtility.ReadASCII(reserved, ref startPos, reserved.Length);
                    if (reservedString == "TCP Connect OK\0")
                    {
                        return;
                    }
                }
                // Frames the packager completes come back through
                // m_messagePackager_PackageSucceeded or m_messagePackager_PackageFailed.
                m_messagePackager.PackageMessage(data, true);
            }
        }
        #endregion
        #region MessageBagReceived

        /// <summary>
        /// 消息包接收事件
        /// </summary>
        public event EventHandler<MessageBagEventArgs<TMessageBagHead, TMessageBag>> MessageBagReceived;
        /// <summary>
        /// 消息包接收事件触发
        /// </summary>
        /// <param name="e"></param>
        private void OnMessageBagReceived(MessageBagEventArgs<TMessageBagHead, TMessageBag> e)
        {
            // The raising thread's context is captured for replaying parked events. With none, a
            // default SynchronizationContext is used, whose Send runs the callback directly on the
            // calling thread.
            SynchronizationContext synchronizationContext = SynchronizationContext.Current;
            if (synchronizationContext == null)
            {
                synchronizationContext = new SynchronizationContext();
            }
            if (MessageBagReceived != null)
            {
                // Handlers are invoked one at a time, so an exception in one is logged and the
                // rest still run.
                Delegate[] invocationList = MessageBagReceived.GetInvocationList();
                if (invocationList != null && invocationList.Length > 0)
                {
                    foreach (Delegate handler in invocationList)
                    {
                        try
                        {
                            handler.DynamicInvoke(new object[] { this, e });
                        }
                        catch (Exception ex)
                        {
                            TMessageBag messageBag = e.MessageBag;
                            Log.WriteLog(string.Format("({0})处理消息(类型: {1}消息ID: 0x{2:X}, 事务号: {3}, 处理方法类类型: {4}, 方法: {5})发生异常: {6}", this, messageBag.GetType(), messageBag.Head.MsgID, messageBag.Head.OrderID, handler.Method.DeclaringType, handler.Method, ex.Message), LogLevel.Error);
                        }
                    }
                }
            }
            else
            {
                // With no subscriber and the connection open, the event args are parked and a
                // background task waits for a subscriber. When the connection is closed, the event
                // is dropped.
                if (IsOpen)
                {
                    Log.WriteLog(string.Format("引发消息包接收事件时没有监听器, HashCode: {0}", GetHashCode()), LogLevel.Error);
                    lock (m_pendingMsgEventArgsListLock)
                    {
                        // Contains keeps an args object that is already parked from being added
                        // again.
                        if (!m_pendingMsgEventArgsList.Contains(e))
                        {
                            m_pendingMsgEventArgsList.Add(e);
                        }
                    }

                    // Ten polls 10 ms apart, so a subscriber must attach within about 100 ms of
                    // this call.
                    int reTryTime = 10;
                    bool processingPendingMsg = false;
                    lock (m_pendingMsgEventArgsListLock)
                    {
                        if (!m_isProcessingPendingMsg)
                        {
                            m_isProcessingPendingMsg = true;
                        }
                        processingPendingMsg = m_isProcessingPendingMsg;
                    }
                    if (processingPendingMsg)
                    {
                        // processingPendingMsg is true after the block above, so a polling task
                        // starts for each event raised with no subscriber.
                        Task.Factory.StartNew(() =>
                            {
                                
                                while (reTryTime > 0)
                                {
                                    Thread.Sleep(10);
                                    if (MessageBagReceived != null)
                                    {
                                        lock (m_pendingMsgEventArgsListLock)
                                        {
                                            if (m_pendingMsgEventArgsList.Count > 0)
                                            {
                                                Log.WriteLog(string.Format("引发Pending消息包接收事件, HashCode: {0}", GetHashCode()), LogLevel.Error);
                                                foreach (var arg in m_pendingMsgEventArgsList)
                                                {
                                                    // Replayed synchronously through the captured
                                                    // context while the pending lock is held. The list
                                                    // is cleared only after every item has been sent.
                                                    synchronizationContext.Send(state =>
                                                    {
                                                        OnMessageBagReceived(state as MessageBagEventArgs<TMessageBagHead, TMessageBag>);
                                                    }, arg);
                                                }
                                                m_pendingMsgEventArgsList.Clear();
                                            }
                                        }
                                        break;
                                    }
                                    else
                                    {
                                        reTryTime--;
                                    }
                                }
                        
                                // If no subscriber came in time, the args stay parked and are
                                // replayed by a later polling task.
                                if (processingPendingMsg && m_pendingMsgEventArgsList.Count > 0)
                                {
                                    Selnetix.Comm.Log.WriteLog(string.Format("Pending消息包没有被处理, HashCode: {0}", GetHashCode()), LogLevel.Error);
                                }
                            });
                    }
                }
            }
        }
        #endregion

        #region Closed & Opend
        /// <summary>
        /// 连接关闭事件
        /// </summary>
        public event EventHandler<EventArgs> Closed;
        /// <summary>
        /// 处理连接关闭事件
        /// </summary>
        /// <param name="e"></param>
        protected void OnClosed(EventArgs e)
        {
            if (Closed != null)
            {
                // Closed includes this class's own handler from the constructor. This path
                // therefore logs the disconnect and also runs the reconnect check.
                string connectDescription = this.StringFormat;
                if (!string.IsNullOrEmpty(connectDescription))
                {
                    Selnetix.Comm.Log.WriteLog(string.Format("{0}断开连接", connectDescription), LogLevel.Error);
                }
                // Raising Closed runs Communicator_Closed, which schedules a reconnect unless the
                // close was manual.
                Closed(this, e);
            }
        }
        /// <summary>
        /// 连接打开事件
        /// </summary>
        public event EventHandler<EventArgs> Opened;

        /// <summary>
        /// 处理连接打开事件
        /// </summary>
        /// <param name="e"></param>
        protected void OnOpened(EventArgs e)
        {
            if (Opened != null)
            {
                // Opened includes Communicator_Opened, which cancels any pending reconnect timer.
                Opened(this, e);
            }
        }
        /// <summary>
        /// 提供给外部打印字符串
        /// </summary>
        public virtual string StringFormat
        {
            get
            {
                // Used in the disconnect log; an override returning an empty string suppresses
                // that log line.
                return this.ToString();
            }
        }
        /// <summary>
        /// 通信是否处于打开状态
        /// </summary>
        public abstract bool IsOpen { get; }

        /// <summary>
        /// 发送数据(由子类实现向底层发送数据的方)
        /// </summary>
        /// <param name="data">要发送数据</param>
        protected abstract void SendDataToRemote(byte[] data, object userData = null);
        #endregion

        /// <summary>
        /// True by default: timeout callbacks are marshaled through InvokeAsyncProcessCommMethod
        /// unless the request asked for a work thread.
        /// </summary>
        protected virtual bool FireMessageBagCallBackOnMainThreadWhenTimeout { get { return true; } }

        /// <summary>
        /// Called with each received bag's MsgID. True routes the MessageBagReceived event through
        /// InvokeAsyncProcessCommMethod; a null predicate or false raises the event on the
        /// receiving thread.
        /// </summary>
        public Func<int, bool> ShouldFireMessageBagReceivedOnMainThread { get; set; }
        /// <summary>
        /// Called with a reply's MsgID in FireResponseCallBack. True marshals that reply's
        /// callback; a null predicate or false queues it on a worker.
        /// </summary>
        public Func<int, bool> ShouldFireMessageBagCallBackOnMainThread { get; set; }
    }
}
