/*
 * Serial-port transport for the same U20C framing as the TCP client, reconnecting automatically
 * every 3000 ms and checking timeouts every 1500 ms. It supplies the head parser, body-length rule
 * and check-byte test to the base packager. It then decodes each checked frame into a
 * MessageBagU20C through the Response parsers. Its AsyncProcessCommMethod is a separate static
 * from the TCP client's and is set only once an instance initialises its packager.
 */
using System;
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.Communication;
using Selnetix.Communication.SerialPorts;
using Selnetix.Communication.Sockets;
using Selnetix.Communication;
using Selnetix.Communication.SerialPorts;

namespace Selnetix.U20C.Protocol
{
    /// <summary>
    /// Serial-port communicator for the U20C protocol at 38400 baud; frames have a 5-byte head and
    /// 2 check bytes placed after the body.
    /// </summary>
    public class U20CSerialPortCommunicator : SerialPortCommunicator<MessageHeadU20C, MessageBagU20C>
    {
        public U20CSerialPortCommunicator(String portName)
            : base(portName, 38400)
        {
            SendLock = new object();
            AutoReconnectEnabled = true;
        }

        // targetComHandler.SendMessageBag时不能多线程进入，应该同步处理
        private object SendLock;

        /// <summary>
        /// 继承者实现的属性 超时异常检查间隔 默认为1500毫秒
        /// </summary>
        public override int TimeoutCheckInterval
        {
            get { return 1500; }
        }

        /// <summary>
        /// 串口通讯器的重连间隔
        /// </summary>
        public override int ReconnectInterval
        {
            get
            {
                return 3000;
            }
        }


        /// <summary>
        /// 报文超时的时候是否主线程触发回调方法
        /// </summary>
        protected override bool FireMessageBagCallBackOnMainThreadWhenTimeout
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// 401数据通讯的异步调用方法
        /// </summary>
        public static AsyncProcessCommCallBack AsyncProcessCommMethod { get; set; }

        /// <summary>
        /// 设置消息之间的分隔方式
        /// </summary>
        /// 功能号+数据域 之间校验 每次校验结果都通过串口回传
        protected override void InitMessagePacker()
        {
            base.InitMessagePacker(5, 2, CheckCodePosition.End);
            MessagePackager.PackageFailed += new EventHandler<MessagePackageEventArgs>(MessagePackager_PackageFailed);
            MessagePackager.HeadChecker = HeadChecker;
            MessagePackager.BodyLengthParser = BodyLengthParser;
            MessagePackager.MessageChecker = MessageChecker;
            MessagePackager.ProtocolPackaging = "K58";

            // Each instance overwrites the shared static delegate. Without a WPF Application it
            // posts nothing, so in a console host the methods routed through it do not run.
            AsyncProcessCommMethod = new AsyncProcessCommCallBack(delegate(Delegate method, object[] args)
            {
                System.Windows.Application c = System.Windows.Application.Current;
                if (c != null) // is not Console Application
                {
                    //异步调用其他线程处理，不影响发送方SendMessageBag调用返回
                    c.Dispatcher.BeginInvoke(method, System.Windows.Threading.DispatcherPriority.Background, args);
                }
            });
        }
        protected void MessagePackager_PackageFailed(object sender, MessagePackageEventArgs e)
        {
            Log.WriteLog(e.PackageLog, LogLevel.Debug);
        }
        protected override void InvokeAsyncProcessCommMethod(Delegate method, params object[] param)
        {
            // Invokes only when both the method and the shared delegate are set.
            if ((method != null) && (AsyncProcessCommMethod != null))

                AsyncProcessCommMethod(method, param);
        }
        private MessageHeadU20C HeadChecker(byte[] messageHeadInBytes)
        {
            return MessageHeadU20C.ParseHead(messageHeadInBytes);
        }

        private int BodyLengthParser(MessageHeadU20C msgHead)
        {
            int msgBodylength = 0;
            if (msgHead != null)
            {
                // Unlike the TCP client, the body length here is the length byte minus 2. A length
                // of 7 gives a 5-byte body, one byte more than over TCP, and values of 2 or less
                // give an empty body.
                if (msgHead.CheckLength > 2) //长度最少是功能码+错误码+校验
                {
                    //包头长度+数据域长度+包尾长度
                    msgBodylength = msgHead.CheckLength - 2;
                }
            }
            return msgBodylength;
        }
        private bool MessageChecker(byte[] messageBytes, byte[] checkCodeBytes)
        {
            // The first check byte must equal the XOR of the message bytes. The sum over the
            // message bytes followed by the received XOR byte must equal the second check byte.
            // Null or empty input is logged and rejected.
            if ((messageBytes != null) && (messageBytes.Length > 0) && (checkCodeBytes != null) && (checkCodeBytes.Length > 0))
            {
                byte[] testMsg = new byte[messageBytes.Length + 1];
                byte checkXor = CheckCodeHelper.XOR(messageBytes);
                bool checkXorRes = (checkXor == checkCodeBytes[0]);

                Array.Copy(messageBytes, testMsg, messageBytes.Length);

                Array.Copy(checkCodeBytes, 0, testMsg, testMsg.Length - 1, 1);    //SUM校验尾不校验，否则与401通讯会校验错误

                byte checkSum = CheckCodeHelper.SUM(testMsg);

                bool checkSumRes = (checkSum == checkCodeBytes[1]);
                if (checkXorRes)
                    return checkSumRes;
                else
                {
                    return false;
                }
            }
            else
            {

                Log.WriteLog("K58校验消息包失败 ，XOR与SUM不一致", LogLevel.Debug);
                return false;
            }


        }
        /// <summary>
        /// 串口数据返回对象映射
        /// </summary>
        /// <param name="messageHead"></param>
        /// <param name="bodyByteArray"></param>
        /// <param name="checkCodeArray"></param>
        /// <returns></returns>
        protected override MessageBagU20C ParseMessageBag(MessageHeadU20C messageHead, byte[] bodyByteArray, byte[] checkCodeArray)
        {
            // A null head gives null. A body decoding exception is swallowed, and the bag is still
            // returned with whatever values were appended before the failure.
            MessageBagU20C messageBag = null;
            if (messageHead != null)
            {
                messageBag = new MessageBagU20C(messageHead);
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
