/*
 * Connects to an FC8864 device over TCP through the generic TcpClient and sets up how its byte
 * stream is cut into messages. InitMessagePacker configures the shared packager with the head
 * length, the fixed head byte, the head parser, the body length rule, the translator and failure
 * logging. Each framed message then reaches ParseMessageBag, which builds a MessageBagFC8864 from
 * its head and body. Asynchronous callbacks go through the static AsyncProcessCommMethod, which
 * InitMessagePacker points at the WPF dispatcher.
 */
using System;
using System.Net.Sockets;
using System.Windows.Threading;
using Selnetix.Comm;
using Selnetix.Communication;
using Selnetix.Communication.Sockets;

namespace Selnetix.FC8864.Protocol
{
    /// <summary>
    /// FC8864的TCP客户端
    /// </summary>
    public class TcpClientFC8864 : TcpClient<MessageHeadFC8864, MessageBagFC8864>
    {
        /// <summary>
        /// 包装已有的socket
        /// </summary>
        protected TcpClientFC8864(Socket socket)
            : base(socket)
        {
        }

        /// <summary>
        /// 连接到指定地址(异步socket模式)
        /// </summary>
        public TcpClientFC8864(string ipAddress, int port)
            : base(ipAddress, port, SocketImpMode.APM)
        {
        }

        #region 超时检测相关

        /// <summary>
        /// 超时检测间隔
        /// </summary>
        public override int TimeoutCheckInterval
        {
            get { return 5000; }
        }

        /// <summary>
        /// 断线重连时间隔
        /// </summary>
        public override int ReconnectInterval
        {
            get { return 1500; }
        }

        #endregion

        #region 消息打包器初始化
        protected override void InitMessagePacker()
        {
            // 消息体后跟2字节: 和校验与帧尾0x7E; BodyLengthParser同样加2
            base.InitMessagePacker(MessageHeadFC8864.MSG_HEAD_LENGTH, 2, CheckCodePosition.End);
            MessagePackager.PackageFailed += MessagePackager_PackageFailed;
            MessagePackager.HeadChecker = MessageHeadFC8864.ParseHead;
            // A head with BodyLength 10 makes the packager take 12 bytes after the head: the body,
            // then the two trailing bytes.
            MessagePackager.BodyLengthParser = msgHead => msgHead.BodyLength + 2;
            // 与FC8800一样不核对和校验
            MessagePackager.MessageChecker = (messageBytes, checkCodeBytes) => true;
            MessagePackager.MessageTranslate = MessageBagFC8864.DecipheringTranslate;
            MessagePackager.ProtocolPackaging = "FC8864";
            MessagePackager.FixedHead = new byte[] { MessageHeadFC8864.FIXED_HEAD };

            //异步通讯处理方法: 在WPF界面线程上排队执行, 没有WPF Application时丢弃
            AsyncProcessCommMethod = ((method, args) =>
            {
                System.Windows.Application app = System.Windows.Application.Current;
                if (app != null)
                {
                    // BeginInvoke returns at once; the method runs later on the UI thread at
                    // Background priority, below input and rendering.
                    app.Dispatcher.BeginInvoke(method, DispatcherPriority.Background, args);
                }
            });
        }

        void MessagePackager_PackageFailed(object sender, MessagePackageEventArgs e)
        {
            // Failures are only logged; the packager's own handling of the bad bytes decides what
            // is read next.
            Log.WriteLog(e.PackageLog, LogLevel.Error);
        }

        #endregion

        #region 通讯回调事件相关方法

        /// <summary>
        /// Static, so every client's InitMessagePacker replaces it for all FC8864 clients, and the
        /// last assignment wins.
        /// </summary>
        public static AsyncProcessCommCallBack AsyncProcessCommMethod { get; set; }

        protected override void InvokeAsyncProcessCommMethod(Delegate method, params object[] param)
        {
            // A null method or an unset handler skips the call without an error.
            if (method != null && AsyncProcessCommMethod != null)
            {
                AsyncProcessCommMethod(method, param);
            }
        }

        #endregion

        /// <summary>
        /// 由消息头和消息体构建消息包; 消息头为null时返回null, 消息体解析失败时只带消息头
        /// </summary>
        protected override MessageBagFC8864 ParseMessageBag(MessageHeadFC8864 messageHead,
            byte[] bodyByteArray, byte[] checkCodeArray)
        {
            MessageBagFC8864 messageBag = null;
            if (messageHead != null)
            {
                messageBag = new MessageBagFC8864(messageHead);
                try
                {
                    // A null or empty body leaves the bag with only its head, and ToBody is not
                    // called.
                    if (bodyByteArray != null && bodyByteArray.Length > 0)
                    {
                        messageBag.ToBody(bodyByteArray);
                    }
                }
                catch (Exception ex)
                {
                    // The bag is still returned with its head, so a bad body does not drop the
                    // message.
                    Log.WriteLog(string.Format("FC8864消息体解析失败, 消息编号: {0}, 原因: {1}", messageHead.MsgID, ex.Message), LogLevel.Error);
                }
            }
            // Null only when messageHead was null.
            return messageBag;
        }
    }
}
