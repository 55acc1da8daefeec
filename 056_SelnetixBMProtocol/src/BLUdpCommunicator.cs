/*
 * Adapts the generic UDP communicator to BM frames by wiring parsing callbacks into the base
 * message packager and turning each assembled head and body into a MessageBagUdpBM. Received bytes
 * are unescaped through MessageBagUdpBM.DecipheringTranslate. The head is parsed by
 * MessageHeadBM.ParseHead, and its BodyLength tells the packager how many more bytes belong to the
 * frame.
 */
using System;
using Selnetix.Communication.Sockets;
using Selnetix.Communication;
using System.Windows;

namespace Selnetix.BM.Protocol
{
   public class BLUdpCommunicator:UdpCommunicator<MessageHeadBM, MessageBagUdpBM>
    {
       public BLUdpCommunicator(int listenPort) : base(listenPort) { }
       public BLUdpCommunicator(string ipAddress, int listenPort) : base(ipAddress,listenPort) { }
       public override int TimeoutCheckInterval
       {
           get
           {
               return 5000;
           }
       }
       protected override void InitMessagePacker()
        {
           // The 32 here matches the head size that MessageBagUdpBM.ToBytes uses when it fills
           // CheckLength.
           base.InitMessagePacker(32, 2, CheckCodePosition.End);
            this.MessagePackager.PackageFailed += MessagePackager_PackageFailed;
            this.MessagePackager.HeadChecker = this.HeadChecker;
            this.MessagePackager.BodyLengthParser = this.BodyLengthParser;
            this.MessagePackager.MessageChecker = this.MessageChecker;
            this.MessagePackager.MessageTranslate = this.MessageTranslate;

            this.MessagePackager.ProtocolPackaging = "FC8800";
            this.MessagePackager.FixedHead = new byte[] { 0x7E };

            // This is a static hook on TcpClientBM, so it applies to every user of that type and
            // not just this communicator. Work is queued on the WPF dispatcher at Background
            // priority, and it is silently dropped when no Application exists.
            TcpClientBM.AsyncProcessCommMethod = (method2, args2) =>
            {
                Application app = Application.Current;
                if (app != null)
                    app.Dispatcher.BeginInvoke(method2, System.Windows.Threading.DispatcherPriority.Background, args2);
            };
        }

        /// <summary>
        /// A failed package is only logged at Error level; nothing is rethrown to the caller.
        /// </summary>
        void MessagePackager_PackageFailed(object sender, MessagePackageEventArgs e)
        {
            Selnetix.Comm.Log.WriteLog(e.PackageLog, Selnetix.Comm.LogLevel.Error);
        }
       
        private MessageHeadBM HeadChecker(byte[] messageHeadInBytes)
        {
            return MessageHeadBM.ParseHead(messageHeadInBytes);
        }

        /// <summary>
        /// Example: a head with BodyLength 10 makes the packager expect 12 further bytes.
        /// </summary>
        private int BodyLengthParser(MessageHeadBM msgHead)
        {
            return msgHead.BodyLength + 2;//校验和与终止字节各占一个字节
        }

        /// <summary>
        /// Every frame is reported as valid; neither array is read.
        /// </summary>
        private bool MessageChecker(byte[] messageBytes, byte[] checkCodeBytes)
        {
            return true;
        }

        private byte[] MessageTranslate( byte[] allMessageBytes )
        {
            return MessageBagUdpBM.DecipheringTranslate( allMessageBytes );
        }

        /// <summary>
        /// A null head yields null. If ToBody throws, the exception is discarded and the bag is
        /// still returned holding whatever MessageData was filled before the failure.
        /// </summary>
        protected override MessageBagUdpBM ParseMessageBag(MessageHeadBM messageHead, byte[] bodyByteArray, byte[] checkCodeArray)
        {
            MessageBagUdpBM messageBag = null;
            if (messageHead != null)
            {
                messageBag = new MessageBagUdpBM(messageHead);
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
