/*
 * Configures an S7 TCP client: how the incoming byte stream is framed, how each frame is checked,
 * and how a frame becomes a MessageBag_S7. The base packager is given HeadChecker to parse a
 * header, BodyLengthParser for the body size, and MessageChecker for the two trailing check bytes.
 * ParseMessageBag turns a parsed header and body into a bag. Calls the base class routes through
 * InvokeAsyncProcessCommMethod go to a static delegate that posts them to the WPF application's
 * dispatcher.
 */
using Selnetix.Communication;
using Selnetix.Communication.Sockets;
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using System;
using System.Net.Sockets;


namespace Selnetix.S7.Protocol
{
    public class TcpClient_S7 : TcpClient<MessageHead_S7, MessageBag_S7>
    {
        /// <summary>
        /// Wraps an existing socket; being protected, only subclasses can reach it.
        /// </summary>
        protected TcpClient_S7(Socket socket)
            : base(socket)
        {

        }

        /// <summary>
        /// Outgoing connection in the APM socket mode.
        /// </summary>
        public TcpClient_S7(String ipAddress, Int32 port)
            : base(ipAddress, port, SocketImpMode.APM)
        {

        }

        /// <summary>
        /// Fixed at 3000 for every client, just as ReconnectInterval is fixed at 1500.
        /// </summary>
        public override Int32 TimeoutCheckInterval
        {
            get
            {
                return 3000;
            }
        }

        public override Int32 ReconnectInterval
        {
            get
            {
                return 1500;
            }
        }

        /// <summary>
        /// 初始化消息 分解器
        /// </summary>
        protected override void InitMessagePacker()
        {
            // The 2 matches the two check bytes MessageBag_S7.ToBytes appends, and
            // CheckCodePosition.End places them after the body.
            base.InitMessagePacker(6, 2, CheckCodePosition.End);
            base.MessagePackager.PackageFailed += MessagePackager_PackageFailed;
            base.MessagePackager.HeadChecker = HeadChecker;
            base.MessagePackager.BodyLengthParser = BodyLengthParser;
            base.MessagePackager.MessageChecker = MessageChecker;
            // 设置分包标识
            base.MessagePackager.ProtocolPackaging = "OS-S7";

            // 异步调用接口
            AsyncProcessCommMethod = (method, args) =>
            {
                // The delegate is static, so each client that initializes reassigns the one shared
                // by all clients. With no WPF Application, calls are dropped. Otherwise they are
                // queued at Background priority and run later on the dispatcher's thread.
                var app = System.Windows.Application.Current;
                if (app != null)
                {
                    app.Dispatcher.BeginInvoke(method, System.Windows.Threading.DispatcherPriority.Background, args);
                }

            };
        }
        /// <summary>
        /// 消息处理失败
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void MessagePackager_PackageFailed(object sender, MessagePackageEventArgs e)
        {
            // A failed frame is only logged here.
            Log.WriteLog(e.PackageLog, LogLevel.Error);
        }

        #region 重写消息解析相关方法

        /// <summary>
        /// 超时是否在主线程执行CALLBACK
        /// </summary>
        /// <remarks>兼容旧消息类型-Notification解析</remarks>
        protected override Boolean FireMessageBagCallBackOnMainThreadWhenTimeout
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// C#异步接口方法
        /// </summary>
        public static AsyncProcessCommCallBack AsyncProcessCommMethod { get; set; }

        protected override void InvokeAsyncProcessCommMethod(Delegate method, params Object[] param)
        {
            // Nothing runs when either the method or the static delegate is null.
            if (method != null && AsyncProcessCommMethod != null)
            {
                AsyncProcessCommMethod(method, param);
            }

        }

        #region 802可用消息校验  

        /// <summary>
        /// 消息校验头验证
        /// </summary>
        /// <param name="messageHeadInBytes">消息头字节信息</param>
        /// <returns>正确则返回消息头对象，没有则返回 null</returns>
        private MessageHead_S7 HeadChecker(Byte[] messageHeadInBytes)
        {
            // Adds no checks of its own; whatever ParseHead returns, including null, is passed to
            // the packager.
            var messageHead = MessageHead_S7.ParseHead(messageHeadInBytes);

            return messageHead;
        }

        /// <summary>
        /// 消息校验长度
        /// </summary>
        /// <param name="msgHead">消息</param>
        /// <returns>消息体长度</returns>
        private Int32 BodyLengthParser(MessageHead_S7 msgHead)
        {
            var bodyLenth = 0;
            // Subtracts 3 from CheckLength, so 12 gives a 9-byte body. A null head or a value
            // below 3 gives 0 instead of a negative length.
            if (msgHead != null && msgHead.CheckLength >= 3)
            {
                bodyLenth = msgHead.CheckLength - 3;
            }

            return bodyLenth;
        }

        /// <summary>
        /// 信息校验
        /// </summary>
        /// <param name="messageBytes"></param>
        /// <param name="checkCodeBytes"></param>
        /// <returns></returns>
        /// <ps>根据最新的协议文档 2个校验码都需要验证，但其中一个是消息头和消息体连接在一起做的校验</ps>
        private bool MessageChecker(byte[] messageBytes, byte[] checkCodeBytes)
        {
            // Both flags are overwritten in the branch below and the other branch returns early,
            // so the result rests only on the two comparisons.
            var isXORChecked = true;
            var isSUMChecked = false;

            // Expects the XOR code first and the SUM code second in checkCodeBytes; null or empty
            // input is logged and rejected.
            if (messageBytes != null && messageBytes.Length > 0 && checkCodeBytes != null && checkCodeBytes.Length > 0)
            {
                var lastByte = CheckCodeHelper.XOR(messageBytes);
                isXORChecked = (lastByte == checkCodeBytes[0]);

                // 根据通讯协议  这个SUM校验 规则为   获取0x41 Len bytes0 bytes1 byte2...bodylen0 bodylen1 bodylen2...
                byte[] sumBytes = new byte[messageBytes.Length + 1];
                // The SUM input is header and body followed by the received XOR byte, the same
                // bytes MessageBag_S7.ToBytes sums before writing its last byte.
                Array.Copy(messageBytes, sumBytes, messageBytes.Length);//拷贝消息头和消息体
                Array.Copy(checkCodeBytes, 0, sumBytes, sumBytes.Length - 1, 1);//拷贝第一个XOR校验码校验码
                var lastSUMByte = CheckCodeHelper.SUM(sumBytes);
                isSUMChecked = (lastSUMByte == checkCodeBytes[1]);
            }
            else
            {
                Log.WriteLog("401型号校验消息包失败 ，XOR与SUM不一致", LogLevel.Error);
                return false;
            }
            // A frame passes only when both codes match.
            return isXORChecked && isSUMChecked;
        }

        #endregion

        #region 802可用消息解析

        protected override MessageBag_S7 ParseMessageBag(MessageHead_S7 messageHead, Byte[] bodyByteArray, Byte[] checkCodeArray)
        {
            MessageBag_S7 messageBag = null;

            if (messageHead != null)
            {
                // A bag is built from any non-null header, even one whose body fails to decode.
                messageBag = new MessageBag_S7(messageHead);

                try
                {
                    // Decode errors are swallowed, so the bag is returned with whatever
                    // MessageData holds when the parser stopped.
                    messageBag.ToBody(bodyByteArray);
                }
                catch (Exception)
                {
                }
            }

            // Null only when the header is null.
            return messageBag;
        }

        #endregion

        #endregion
    }
}
