/*
 * TCP counterpart of DKSerialPortCommunicator for the 401 protocol. It either connects by address
 * and port in APM socket mode or wraps an existing socket. It registers the same head, body-length
 * and XOR/SUM check callbacks with the packager, and routes callbacks onto the WPF dispatcher
 * through its own static AsyncProcessCommMethod.
 */
using System;
using System.Net.Sockets;
using Selnetix.Comm.Helper;
using Selnetix.Comm;
using Selnetix.Communication;
using Selnetix.Communication.Sockets;

namespace Selnetix.Mellatro.Protocol
{
    public class TcpClientDK401 : TcpClient<MessageHead401, MessageBag401>
    {

        /// <summary>
        /// Wraps a given socket; because it is protected, only this class and its subclasses can
        /// call it.
        /// </summary>
        protected TcpClientDK401(Socket socket)
            : base(socket)
        {
        }

        public TcpClientDK401(String ipAddress, int port)
            : base(ipAddress, port, SocketImpMode.APM)
        {

        }

        /// <summary>
        /// Fixed at 1000. Unlike the serial class, this class sets no ReconnectInterval override
        /// and does not switch on auto reconnect.
        /// </summary>
        public override int TimeoutCheckInterval
        {
            get
            {
                return 1000;
            }
        }


        protected override void InitMessagePacker()
        {
            this.InitMessagePacker(4, 2, CheckCodePosition.End);

            this.MessagePackager.PackageFailed += new EventHandler<MessagePackageEventArgs>(MessagePackager_PackageFailed);


            this.MessagePackager.HeadChecker = new Func<byte[], MessageHead401>(HeadChecker);
            this.MessagePackager.BodyLengthParser = new Func<MessageHead401, int>(BodyLengthParser);
            this.MessagePackager.MessageChecker = new Func<byte[], byte[], bool>(MessageChecker);
            // Tagged "DK401", while the serial class uses "DK402".
            this.MessagePackager.ProtocolPackaging = "DK401";


            // This sets the class's own static, separate from DKSerialPortCommunicator's, so TCP
            // and serial routing do not overwrite each other; the last TCP client initialised sets
            // it for all TCP clients. When there is no Application.Current, the callback is
            // dropped.
            AsyncProcessCommMethod = (method, args) =>
            {
                var app = global::System.Windows.Application.Current;
                if (app != null)
                {
                    app.Dispatcher.BeginInvoke(method, global::System.Windows.Threading.DispatcherPriority.Background, args);
                }

            };
        }

        void MessagePackager_PackageFailed(object sender, MessagePackageEventArgs e)
        {
            Log.WriteLog(e.PackageLog, LogLevel.Debug);
        }

        protected override bool FireMessageBagCallBackOnMainThreadWhenTimeout
        {
            get
            {
                return true;
            }
        }

        public static AsyncProcessCommCallBack AsyncProcessCommMethod
        {
            get;
            set;
        }

        protected override void InvokeAsyncProcessCommMethod(Delegate method, params object[] param)
        {
            // Skips the call when either the method or the static is null.
            if (method != null && TcpClientDK401.AsyncProcessCommMethod != null)
            {
                TcpClientDK401.AsyncProcessCommMethod(method, param);
            }
        }



        private MessageHead401 HeadChecker(byte[] messageHeadInBytes)
        {
            return MessageHead401.ParseHead(messageHeadInBytes);
        }

        private int BodyLengthParser(MessageHead401 msgHead)
        {
            int length = 0;
            // Gives the same results as the serial version: CheckLength 6 gives 4 body bytes, and
            // 2 gives 0 under both this >= 2 test and the > 2 test there. A null head gives 0.
            if (msgHead != null && msgHead.CheckLength >= 2)
            {
                length = msgHead.CheckLength - 2;
            }
            return length;
        }

        /// <param name="messageBytes">需要校验的字节数组，即除去校验位的消息包字节数组</param>
        /// <param name="checkCodeBytes">校验位的信息</param>
        private bool MessageChecker(byte[] messageBytes, byte[] checkCodeBytes)
        {
            // Null or empty input is logged and fails. Otherwise the XOR must equal
            // checkCodeBytes[0], and the SUM of the message with the received XOR byte appended
            // must equal checkCodeBytes[1].
            if (messageBytes != null && messageBytes.Length > 0
             && checkCodeBytes != null && checkCodeBytes.Length > 0)
            {
                //首先进行XOR的校验，之后再进行SUM的校验
                bool bResult = false, bResult2 = false;

                //组、校验XOR
                byte[] tempArray = new byte[messageBytes.Length + 1];
                byte sumCheckResult = CheckCodeHelper.XOR(messageBytes);
                bResult = (sumCheckResult == checkCodeBytes[0]);
                Array.Copy(messageBytes, tempArray, messageBytes.Length);
                Array.Copy(checkCodeBytes, 0, tempArray, tempArray.Length - 1, 1);
                byte chkRet = CheckCodeHelper.SUM(tempArray);

                //组、校验SUM
                bResult2 = (chkRet == checkCodeBytes[1]);

                if (bResult)
                {
                    return bResult2;
                }
                return false;
            }
            else
            {
                Log.WriteLog("401型号校验消息包失败 ，XOR与SUM不一致", LogLevel.Debug);
                return false;
            }

        }

        protected override MessageBag401 ParseMessageBag(MessageHead401 messageHead, byte[] bodyByteArray, byte[] checkCodeArray)
        {
            MessageBag401 messageBag = null;
            if (messageHead != null)
            {
                messageBag = new MessageBag401(messageHead);
                // Exceptions from ToBody are swallowed, so a bag with its head set comes back even
                // if its MessageData is only partly filled. A null result only comes from a null
                // head.
                try
                {
                    messageBag.ToBody(bodyByteArray);
                }
                catch (Exception)
                {
                }
            }
            return messageBag;
        }
    }
}
