/*
 * Adapts the generic TCP client to F396 framing: a head of MSG_HEAD_LENGTH bytes, a body whose
 * length the head gives, and check bytes at the end. The packager gets HeadChecker to decode and
 * vet the head, BodyLengthParser to size the body and MessageChecker to verify the check bytes.
 * ParseMessageBag then builds a MessageBagF396 from the head and body. Callbacks are sent to the
 * WPF dispatcher through a static delegate.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using System.Net.NetworkInformation;
using Selnetix.Communication;
using Selnetix.Communication.Sockets;
using Selnetix.Comm.Helper;
using Selnetix.Comm;

namespace Selnetix.F396.Protocol
{
    public class TcpClientF396 : TcpClient<MessageHeadF396, MessageBagF396>
    {
        protected TcpClientF396(System.Net.Sockets.Socket socket) : base(socket)
        {
        }

        public TcpClientF396(string ipAddress, int port) : base(ipAddress, port, SocketImpMode.APM)
        {
        }

        /// <summary>
        /// Fixed values that the base class reads; the reconnect interval below is also fixed.
        /// </summary>
        public override int TimeoutCheckInterval
        {
            get
                  {
                return 6000;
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
            // The head length comes from MessageHeadF396, and the check code sits at the end of
            // each frame, where MessageChecker receives it.
            this.InitMessagePacker(MessageHeadF396.MSG_HEAD_LENGTH, 0, CheckCodePosition.End);
            this.MessagePackager.PackageFailed += MessagePackager_PackageFailed;
            this.MessagePackager.HeadChecker = HeadChecker;
            this.MessagePackager.BodyLengthParser = BodyLengthParser;
            this.MessagePackager.MessageChecker = MessageChecker;
            this.MessagePackager.ProtocolPackaging = "F396";          
            //将异步回调函数注册到AsyncProcessCommMethod，用来处理响应或者数据到来时，异步回调函数
            AsyncProcessCommMethod = new AsyncProcessCommCallBack((method, args) =>
            {
                // The delegate is static, so each client initialized here overwrites one shared
                // value. Without a WPF Application, such as in a console host, the callback is
                // dropped and never runs.
                Application app = Application.Current;
                if (app != null)
                {
                    //UI线程异步发送
                    app.Dispatcher.BeginInvoke(method, DispatcherPriority.Background, args);
                }
            });
        }

        private void MessagePackager_PackageFailed(object sender, MessagePackageEventArgs e)
        {
            Log.WriteLog(e.PackageLog, LogLevel.Error);
        }

        protected override bool FireMessageBagCallBackOnMainThreadWhenTimeout
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// 异步处理方式：用来处理响应或者数据到来时，异步回调函数
        /// </summary>
        public static AsyncProcessCommCallBack AsyncProcessCommMethod
        {
            set;
            get;
        }

        /// <summary>
        /// Nothing runs when the method is null or no dispatcher delegate has been set; the call
        /// does not fall back to the current thread.
        /// </summary>
        protected override void InvokeAsyncProcessCommMethod(Delegate method, params object[] param)
        {
            if (method != null)
            {
                if (AsyncProcessCommMethod != null)
                {
                    AsyncProcessCommMethod(method, param);//严格按照指定线程回调
                }
            }
        }

        /// <summary>
        /// 检验函数传入解析后的消息包校验部分
        /// </summary>
        /// <param name="messageHeadInBytes"></param>
        /// <returns></returns>
        private MessageHeadF396 HeadChecker(byte[] messageHeadInBytes)
        {
            // ParseHead reads only the length, so the one check is that it is not negative;
            // returning null rejects the head.
            MessageHeadF396 messageHead = MessageHeadF396.ParseHead(messageHeadInBytes);
            if (messageHead != null && messageHead.BodyLength < 0)
            {
                Log.WriteLog(string.Format("消息头包体长度无效：{0}", messageHead.BodyLength), LogLevel.Error);
                return null;
            }
            return messageHead;
        }

        /// <summary>
        /// A null head yields a body length of 0.
        /// </summary>
        private int BodyLengthParser(MessageHeadF396 msgHead)
        {
            int pwMessageBodyLenth = 0;
            if (msgHead != null)
            {
                pwMessageBodyLenth = msgHead.BodyLength; 
            }
            return pwMessageBodyLenth;
        }

        /// <summary>
        /// 检验函数传入解析后的消息包校验部分
        /// </summary>
        /// <param name="checkCodeBytes"></param>
        /// <param name="messageBytes"></param>
        /// <returns></returns>
        private bool MessageChecker(byte[] messageBytes, byte[] checkCodeBytes)
        {           
            // Both arrays must be non-empty. checkCodeBytes[0] must equal the XOR of the message,
            // and checkCodeBytes[1] the SUM of the message with that check byte appended. For
            // example, with message {1, 2} and check bytes {x, y}, the sum covers {1, 2, x}.
            if(messageBytes != null && messageBytes.Length > 0 && checkCodeBytes != null && checkCodeBytes.Length > 0)
            {
                bool pwIsXORCheckResult;
                bool pwIsSumCheckResult;

                byte[] pwResultByte = new byte[messageBytes.Length + 1];

                byte pwXORResult = CheckCodeHelper.XOR(messageBytes);

                pwIsXORCheckResult = pwXORResult == checkCodeBytes[0];

                Array.Copy(messageBytes, pwResultByte, messageBytes.Length);

                Array.Copy(checkCodeBytes, 0, pwResultByte, pwResultByte.Length - 1, 1);

                byte pwSumResult = CheckCodeHelper.SUM(pwResultByte);

                pwIsSumCheckResult = pwSumResult == checkCodeBytes[1];

                // Both checks must pass; a failed XOR returns false whatever the sum result.
                if (pwIsXORCheckResult)
                {
                    return pwIsSumCheckResult;
                }
                return false;
            }
            else
            {
                Log.WriteLog("401型号校验消息包失败 ，XOR与SUM不一致", LogLevel.Error);
                return false;
            }
        }

        /// <summary>
        /// 重写消息包解析
        /// </summary>
        /// <param name="messageHead"></param>
        /// <param name="bodyByteArray"></param>
        /// <param name="checkCodeArray"></param>
        /// <returns></returns>
        protected override MessageBagF396 ParseMessageBag(MessageHeadF396 messageHead, byte[] bodyByteArray, byte[] checkCodeArray)
        {
            // A null head gives null. Otherwise the bag is returned even when ToBody throws,
            // keeping whatever head fields and MessageData it held at that point.
            MessageBagF396 suMessageBagF396 = null;

            if (messageHead != null)
            {
                suMessageBagF396 = new MessageBagF396(messageHead);
               
                try
                {
                    suMessageBagF396.ToBody(bodyByteArray);
                }
                catch (Exception)
                {

                }
            }
            return suMessageBagF396;
        }
    }    
}
