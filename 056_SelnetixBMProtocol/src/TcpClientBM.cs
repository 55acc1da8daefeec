/*
 * Specializes the generic TcpClient for BM messages by configuring its message packager and
 * building a MessageBagBM from each frame. The packager is given 0x7e as its fixed head,
 * MessageHeadBM.ParseHead for heads and BodyLength + 2 from the body-length callback. It also
 * receives MessageBagBM.DecipheringTranslate for whole messages and a checker that accepts
 * everything. ParseMessageBag then builds the bag from the head and body bytes. Asynchronous
 * callbacks are posted to the WPF dispatcher through a static hook shared by all instances.
 */
using System;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Threading;
using Selnetix.Comm;
using Selnetix.Communication;
using Selnetix.Communication.Sockets;

namespace Selnetix.BM.Protocol
{
    /// <summary>
    /// FC8800的TCP客户端
    /// </summary>
    public class TcpClientBM : TcpClient<MessageHeadBM, MessageBagBM>
    {
        protected TcpClientBM(Socket socket)
            : base(socket)
        {
        }
        /// <summary>
        /// The outgoing connection constructor; the socket runs in SocketImpMode.APM.
        /// </summary>
        public TcpClientBM(string ipAddress, int port)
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
            base.InitMessagePacker(32, 2, CheckCodePosition.End);
            MessagePackager.PackageFailed += MessagePackager_PackageFailed;
            MessagePackager.HeadChecker = HeadChecker;
            MessagePackager.BodyLengthParser = BodyLengthParser;
            MessagePackager.MessageChecker = MessageChecker;
            MessagePackager.MessageTranslate = MessageTranslate;
            MessagePackager.ProtocolPackaging = "FC8800";
            MessagePackager.FixedHead = new byte[]{0x7e};

            //异步通讯处理方法
            AsyncProcessCommMethod = ((method2, args2) =>
            {
                System.Windows.Application app = System.Windows.Application.Current;
                if (app != null)
                {
                    app.Dispatcher.BeginInvoke(method2, DispatcherPriority.Background, args2);
                }
            });
        }

        void MessagePackager_PackageFailed(object sender, MessagePackageEventArgs e)
        {
            Log.WriteLog(e.PackageLog, LogLevel.Error);
        }

        #endregion

        #region 通讯回调事件相关方法

        protected override bool FireMessageBagCallBackOnMainThreadWhenTimeout
        {
            get { return true; }
        }

        public static AsyncProcessCommCallBack AsyncProcessCommMethod { get; set; }

        protected override void InvokeAsyncProcessCommMethod(Delegate method, params object[] param)
        {
            // Does nothing if either the method or the static dispatcher hook is null.
            if (method != null && AsyncProcessCommMethod != null)
            {
                AsyncProcessCommMethod(method, param);
            }
        }
        #endregion
        #region 私有函数
        private MessageHeadBM HeadChecker(byte[] messageHeadInBytes)
        {
            return MessageHeadBM.ParseHead(messageHeadInBytes);
        }
        private int BodyLengthParser(MessageHeadBM msgHead)
        {
            // For a head with BodyLength 10 this returns 12.
            return msgHead.BodyLength + 2;
        }
        private bool MessageChecker(byte[] messageBytes, byte[] checkCodeBytes)
        {
            // Accepts every message; the check-code bytes are not examined.
            return true;
        }
        private byte[] MessageTranslate(byte[] allMessageBytes)
        {
            return MessageBagBM.DecipheringTranslate(allMessageBytes);
        }

        protected override MessageBagBM ParseMessageBag(MessageHeadBM messageHead,
            byte[] bodyByteArray, byte[] checkCodeArray)
        {
            MessageBagBM messageBag = null;
            // A null head gives a null bag.
            if (messageHead != null)
            {
                messageBag = new MessageBagBM(messageHead);
                try
                {
                    // A missing or empty body yields a bag built from the head alone. An exception
                    // from ToBody is swallowed, so a body that fails to parse still returns the
                    // bag as far as ToBody got.
                    if (bodyByteArray != null && bodyByteArray.Length > 0)
                    {
                        messageBag.ToBody(bodyByteArray);
                    }
                }
                catch (Exception)
                {

                }
            }
            return messageBag;
        }
        #endregion
    }
}
