/*
 * TCP transport for the U20C protocol. It tells the base packager how to cut the incoming byte
 * stream into frames and turns each complete frame into a MessageBagU20C. A frame is a 5-byte
 * head, a body whose length comes from the head's length byte, and two trailing check bytes (XOR,
 * then sum). MessageChecker verifies the check bytes before ParseMessageBag decodes the body
 * through the Response parsers. Work handed to the async method is posted to the WPF dispatcher
 * when a WPF application is running.
 */
using System;
using System.Net.Sockets;
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.Communication;
using Selnetix.Communication.Sockets;
using Selnetix.Communication;
using Selnetix.Communication.Sockets;

namespace Selnetix.U20C.Protocol
{
    /// <summary>
    /// U型系列密码锁与上位机通讯的发送和接受消息的通讯类基础实现
    /// </summary>
    public class TcpClient_U20C : TcpClient<MessageHeadU20C, MessageBagU20C>
    {
        protected TcpClient_U20C(Socket socket)
            : base(socket)
        {

        }

        /// <summary>
        /// 连接指定IP地址的TCP链路
        /// 同步连接，连接失败会抛出异常
        /// </summary>
        /// <param name="ipAddress">远端IP地址</param>
        /// <param name="port">端口号</param>
        /// <returns>连接后的通讯连接对象</returns>
        public TcpClient_U20C(string ipAddress, int port)
            : base(ipAddress, port, SocketImpMode.APM)
        {

        }


        public override int TimeoutCheckInterval
        {
            get { return 1000; }
        }

        /// <summary>
        /// 初始化消息组合分解器
        /// </summary>
        protected override void InitMessagePacker()
        {
            // The framing matches the serial communicator: a 5-byte head and 2 check bytes placed
            // after the body.
            base.InitMessagePacker(5, 2, CheckCodePosition.End);
            // Frames that fail to package are only logged at Debug level.
            MessagePackager.PackageFailed += new EventHandler<MessagePackageEventArgs>(MessagePackager_PackageFailed);
            MessagePackager.HeadChecker = HeadChecker;
            MessagePackager.BodyLengthParser = BodyLengthParser;
            MessagePackager.MessageChecker = MessageChecker;
            MessagePackager.ProtocolPackaging = "CU-K58";
            //异步调用其他线程处理，不影响发送方SendMessageBag调用返回
            AsyncProcessCommMethod = new AsyncProcessCommCallBack(delegate(Delegate method, object[] args)
            {
                // The static AsyncProcessCommMethod is replaced by every instance that initialises
                // its packager, so all TCP clients share the last delegate set. When no WPF
                // Application exists, as in a console host, the delegate posts nothing and the
                // method is never run.
                System.Windows.Application c = System.Windows.Application.Current;
                if (c != null) //is not Console Application
                {
                    c.Dispatcher.BeginInvoke(method, System.Windows.Threading.DispatcherPriority.Background, args);

                 }


            });
        }

        private void MessagePackager_PackageFailed(object sender, MessagePackageEventArgs e)
        {
            Log.WriteLog(e.PackageLog, LogLevel.Debug);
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
        /// 异步处理器方法
        /// </summary>
        /// <param name="method"></param>
        /// <param name="param"></param>
        protected override void InvokeAsyncProcessCommMethod(Delegate method, params object[] param)
        {
            // Runs nothing unless both the method and the shared dispatcher delegate exist.
            if ((method != null) && (AsyncProcessCommMethod != null))

                AsyncProcessCommMethod(method, param);
        }

        /// <summary>
        /// 根据包头字节解析消息头对象
        /// </summary>
        /// <param name="messageHeadInBytes">消息头的字节</param>
        /// <returns>解析出的消息头</returns>
        private MessageHeadU20C HeadChecker(byte[] messageHeadInBytes)
        {
            return MessageHeadU20C.ParseHead(messageHeadInBytes);
        }

        private int BodyLengthParser(MessageHeadU20C msgHead)
        {
            int msgBodylength = 0;
            if (msgHead != null)
            {
                // The body length is the head's length byte minus 3; a length of 7 gives a 4-byte
                // body, and values below 3 give an empty body.
                if (msgHead.CheckLength >= 3)   //长度最少是功能码+错误码+校验
                {
                    //包头长度+数据域长度+包尾长度
                    msgBodylength = msgHead.CheckLength - 3;
                }
            }
            return msgBodylength;
        }
        private bool MessageChecker(byte[] messageBytes, byte[] checkCodeBytes)
        {
            // Null or empty message or check bytes are logged and rejected.
            if ((messageBytes != null) && (messageBytes.Length > 0) && (checkCodeBytes != null) && (checkCodeBytes.Length > 0))
            {
                // The first check byte must equal the XOR of the message bytes. The sum is rebuilt
                // over the message bytes followed by the received XOR byte and must equal the
                // second check byte. The frame passes only when both match.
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
                Log.WriteLog("401型号校验消息包失败 ，XOR与SUM不一致", LogLevel.Debug);
                return false;
            }
        }

        /// <summary>
        /// Tcp数据返回对象映射
        /// </summary>
        /// <param name="messageHead"></param>
        /// <param name="bodyByteArray"></param>
        /// <param name="checkCodeArray"></param>
        /// <returns></returns>
        protected override MessageBagU20C ParseMessageBag(MessageHeadU20C messageHead, byte[] bodyByteArray, byte[] checkCodeArray)
        {
            // A null head gives null. Exceptions from body decoding are swallowed, so a frame
            // whose body fails to parse still yields a bag, holding whatever values the parser
            // appended before it failed.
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
