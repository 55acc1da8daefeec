/*
 * Frames DK serial traffic at a fixed 19200 baud. InitMessagePacker hooks the packager to local
 * callbacks: HeadChecker parses the four-byte head, BodyLengthParser sizes the body from its
 * CheckLength, MessageChecker tests the two trailing check bytes, and ParseMessageBag builds the
 * bag. Finished callbacks go to the static AsyncProcessCommMethod, which posts them to the WPF
 * dispatcher.
 */
using System;
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.Communication;
using Selnetix.Communication.SerialPorts;

namespace Selnetix.Mellatro.Protocol
{
    public class DKSerialPortCommunicator : SerialPortCommunicator<MessageHead401, MessageBag401>
    {
        /// <summary>
        /// Only the port name varies between instances; the baud rate is always 19200 and auto
        /// reconnect is always switched on.
        /// </summary>
        public DKSerialPortCommunicator(string portName)
            : base(portName, 19200)
        {
            SendLock = new object();
            this.AutoReconnectEnabled = true;
        }

        object SendLock = null;

        /// <summary>
        /// Fixed at 100, against 1000 in TcpClientDK401.
        /// </summary>
        public override int TimeoutCheckInterval
        {
            get
            {
                return 100;
            }
        }

        public override int ReconnectInterval
        {
            get
            {
                return 3000;
            }
        }

        protected override void InitMessagePacker()
        {
            // The 4 matches MSG_HEAD_LENGTH and the four bytes ParseHead reads. The 2, with
            // CheckCodePosition.End, matches the two trailing bytes that MessageChecker reads as
            // [0] and [1].
            this.InitMessagePacker(4, 2, CheckCodePosition.End);

            this.MessagePackager.PackageFailed += new EventHandler<MessagePackageEventArgs>(MessagePackager_PackageFailed);

            this.MessagePackager.HeadChecker = new Func<byte[], MessageHead401>(HeadChecker);
            this.MessagePackager.BodyLengthParser = new Func<MessageHead401, int>(BodyLengthParser);
            this.MessagePackager.MessageChecker = new Func<byte[], byte[], bool>(MessageChecker);
            this.MessagePackager.ProtocolPackaging = "DK402";

            // This assigns a static, so the last communicator initialised decides the routing for
            // every instance of this class. When there is no Application.Current, as outside a WPF
            // application, the callback is dropped without running and without a log entry.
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

        /// <summary>
        /// Skips the call when either the method or the static AsyncProcessCommMethod is null.
        /// </summary>
        protected override void InvokeAsyncProcessCommMethod(Delegate method, params object[] param)
        {
            if (method != null && DKSerialPortCommunicator.AsyncProcessCommMethod != null)
            {
                DKSerialPortCommunicator.AsyncProcessCommMethod(method, param);
            }
        }

        private MessageHead401 HeadChecker(byte[] messageHeadInBytes)
        {
            return MessageHead401.ParseHead(messageHeadInBytes);
        }

        /// <summary>
        /// For CheckLength 6 the packager reads 6 - 2 = 4 body bytes. A null head, which ParseHead
        /// returns for a wrong start byte, gives 0, and so does a CheckLength of 2 or less.
        /// </summary>
        private int BodyLengthParser(MessageHead401 msgHead)
        {
            int length = 0;
            if (msgHead != null && msgHead.CheckLength > 2)
            {
                length = msgHead.CheckLength - 2;
            }
            return length;
        }

        /// <param name="messageBytes">需要校验的字节数组，即除去校验位的消息包字节数组</param>
        /// <param name="checkCodeBytes">校验位的信息</param>
        private bool MessageChecker(byte[] messageBytes, byte[] checkCodeBytes)
        {
            // Null or empty input is logged at Debug level and fails. Otherwise the XOR of the
            // message must equal checkCodeBytes[0], and the SUM of the message with the received
            // XOR byte appended must equal checkCodeBytes[1]; both must hold.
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
                // Exceptions from ToBody are swallowed, so a bag with its head set is still
                // returned, holding whatever MessageData the parser added before it failed. A null
                // result only comes from a null head.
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
